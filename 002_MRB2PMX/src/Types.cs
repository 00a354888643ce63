/*
 * Declares the shared enums, constant groups and plain structs for models, bones, motions,
 * vertices and hair data; it holds no logic. Several enums and constant groups are numbered to
 * match combo box items or array slots. Reordering their members therefore shifts every value
 * after the change.
 */
using System;
using System.Windows.Forms;
using SharpDX;
using SharpDX.Direct3D9;
using System.IO;


namespace MRB2PMX
{
    public enum ModelType { Floor, Wall, RidePartner, Main, Partner }
    /// <summary>
    /// Members from ALL on count up from 0 without gaps, e.g. ACCESORY_FACE is 1 and AXE is 7, so
    /// inserting a member renumbers all that follow; only NOTHING is negative.
    /// </summary>
    public enum EquiTypeName
    {
        NOTHING = -1, ALL = 0, ACCESORY_FACE, ACCESORY_FINGER, ACCESORY_HEAD, ACCESORY_NECK,
        ARMOR_LOWER, ARMOR_UPPER, AXE, BACKPACK, BACK_DEMON, BODYSUIT, BOOK, BOOTS, BOW, CARD, CLAW,
        COSTUME, DUALGUN, EQ_ALLSLOT, ETC_WEAPON, EXGUN, EXSWORD, FACEBODYSUIT, FULLFACE, GUN, HALFBOOTS,
        HAMMER, HANDBAG, HEARSTYLE, HELM, JOINT_SYMBOL, LEFT_HANDBAG, LONGBOOTS, ONEPIECE, OVERALLS,
        PARTNER, RAPIER, RIDE_PET_ROBOT, RIFLE, ROPE, SHIELD, SHOES, SHORT_SWORD, SLACKS, SOCKS, SPEAR,
        STAFF, STRINGS, SWORD, THROW, WEDDING, RIDE_PARTNER, EFFECT, PARTS_HEAD, PARTS_BODY, PARTS_LEG,
        PARTS_BLOW, PARTS_SLASH, PARTS_STAB, PARTS_LONGRANGE, PARTS_BACK,
        SETPARTS_BLOW, SETPARTS_STAB, SETPARTS_SLASH, SETPARTS_LONGRANGE
    };
    /// <summary>
    /// Members without a value continue from the previous one, so その他 is 13 and DEM足 is 7. The DEM
    /// names reuse existing values (DEM頭 = 頭, DEM体 = 上半身, DEM足 = 下半身, DEM背中 = 背中, DEM腕 = 右手), so
    /// turning such a value back into a name can give either alias.
    /// </summary>
    public enum 装備箇所
    {
        頭 = 0, 顔, 胸, 右手, 背中, 左手, 上半身, 下半身, 靴, 靴下, パートナー, エフェクト, 髪型, その他, 該当なし = -1,
        DEM頭 = 0, DEM体 = 6, DEM足, DEM背中 = 4, DEM腕 = 3
    }
    /// <summary>
    /// 表情 continues from 種族 as 5, up to 頭頂 at 11.
    /// </summary>
    public enum 装備箇所2
    {
        顔面 = 0, 目の色 = 1, 髪の色 = 2, 性別 = 3, 種族 = 4, 表情, 上位転生の輪, 上位転生の羽, 上位転生の羽の色, 上位転生の尻尾, 髪式, 頭頂
    }
    /// <summary>
    /// Its only member has the same value as 装備箇所2.髪の色.
    /// </summary>
    public enum HearParts { 髪の色 = 2 }
    /// <summary>
    /// Values 0 to 7 line up with the ModelTypeName constants, e.g. npc and NPC are both 3.
    /// </summary>
    public enum TypeIndexName { chara, monster, furniture, npc, dem, map, mapobj, その他 }
    /// <summary>
    /// The list types, numbered as the TypeComboBox items (TypeIndexName).
    /// </summary>
    static class ModelTypeName
    {
        public const int PC = 0, MONS = 1, FURNITURE = 2, NPC = 3, DEM = 4, NPCMAP = 5, NPCPARTNER = 6, OTHER = 7;
    }
    /// <summary>
    /// The races, numbered as the 種族ComboBox items.
    /// </summary>
    static class TribeName
    {
        public const int HUM = 0, MITHRA = 1, ELVAAN = 2, GALKA = 3;
    }
    /// <summary>
    /// A robot partner stands in the rider's place; a normal one stands beside.
    /// </summary>
    public enum PartnerType { Robot = 0, Normal = 1 }
    /// <summary>
    /// Slots of the 40-slot attribute array. Parts in slots 5 to 32 are placed at the body bone
    /// "sNN" (NN = slot - 5); the colour slots 33 to 35 are parameters, not parts.
    /// </summary>
    static class ModelAttrClass
    {
        /// <summary>
        /// E.g. HD (5) is placed at bone "s00" and EAT (32) at "s27"; NpcDataClass leaves slots 0
        /// and 1 empty, so SKELTON is always empty for NPC records.
        /// </summary>
        public const int SKELTON = 1, HR = 2, HD = 5, HM = 6, FE = 7, KND = 10, MST = 11, TNS_F = 12, W_SET = 13, TL = 14,
            H_ATCD1 = 23, H_ATCD2 = 24, HD_PNT = 28, LHD_PNT = 29, EAT = 32,
            COLOR_LANG = 33, COLOR_BEASTATACK = 34, COLOR_EMITTERATACK = 35;
    }

    /// <summary>
    /// Being a struct, assigning an MrbModel copies its fields, but the copy shares the same arrays
    /// with the source.
    /// </summary>
    public struct MrbModel
    {
        public string MrbName;
        public string Path;
        public int DataType;
        public int DataFlag;
        public string ObjName;
        public string ctName;
        public string texName;
        public Material material;
        public CtData Ct;

        public int startCount;
        public int texNum;

        public Matrix[] inttMat;
        public Matrix[] boneMat;

        public int VertexNum;
        public Vector3[] V;
        public int NormalNum;
        public Vector3[] N;
        public MrbBoneWeight[] Anc;
        public int FaceNum;
        public int[,] FaceIndex;
        public int NormalFaceNum;
        public int[,] NormalIndex;
        public int UvNum;
        public Uv[] uv;
        public int UvFaceNum;
        public int[,] UvIndex;
        public Rgba[] Color;
        public int[,] ColorIndex;

        public int DNum;
        public float Dx;
        public float Dy;
        public float Dz;
        public int BoneNum;
        public string[] BoneName;
        public int[] Alpha;
        public int[,] AlphaIndex;
    }
    struct HairColor
    {
        public string Name;
        public string Num;
        public int Sex;
    }
    struct HairData
    {
        public string Id;
        public int Sex;
        public string Name;
        public string HairStyle;
        public string Option;
        public string Propety;
    }

    public struct VertexEco //頂点用
    {
        public Vector3 V;
        public Vector3 Normal;
        public Uv Uv;
        public Rgba Color;
        public int Alpha;
        public int Index;//ウエイトに使うインデックス
    }
    public struct Uv
    {
        public float u;
        public float v;
    }




    /// <summary>
    /// Weights and names pair by their digit, Weight0 with Name0 and so on.
    /// </summary>
    public struct MrbBoneWeight
    {
        public float Weight0, Weight1, Weight2, Weight3;
        public string Name0, Name1, Name2, Name3;
    }
    public struct MrbMotion
    {
        public string motionName;
        public int boneNum;
        public Bone[] bone;
        public int keyframeNum;
        public int[] keyframe;
        public int vectorNum;
        public Vector3[] vector;
        public int quaternionNum;
        public Quaternion[] quaternion;
        public int scalingNum;
        public Vector3[] scaling;
        public int keyIndexNum;
        public KeyIndex[] keyIndex;
    }
    public struct Bone
    {
        public string name;
        public int index;
    }
    /// <summary>
    /// The three arrays are null until assigned, including in each element of a newly created
    /// KeyIndex[] array.
    /// </summary>
    public struct KeyIndex
    {
        public int[] vectorIndex;
        public int[] quaternionIndex;
        public int[] scalingIndex;
    }
    public struct MrbBone
    {
        public int Flag;
        public int No;
        public int ParentNo;
        public string ParentName;
        public int ChildNo;
        public string ChildName;
        public int SiblingNo;
        public string SiblingName;
        public Vector3 V;
        public Vector3 Org_V;
        public Quaternion Q;
        public Vector3 S;
        public string mrbBoneName;
    }

    public struct Motion
    {
        public string motion;
        public string subName;
    }

        /// <summary>
        /// EncodeType, the only member, has the value 0.
        /// </summary>
        internal enum ByteDataIndex
    {
        EncodeType
    }
}
