using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace MRB2PMX
{
    struct EquiData
    {
        public string TypeName;
        public string TypeNameJp;
        public EquiTypeName EquiType;
        public 装備箇所 EquiNum;
        public 装備箇所[] EquiNumSub;
        public 装備箇所[] EquiNumExc;
        public bool DemPartsFlag;
        public TypeIndexName[] Type;
        public int[] Atari;
    }

    class ClassComboBoxItem
    {
        public string[] TypeName;
        public string[] TypeNameJp;
        public int[] Atari;
    }

    public class EcoChara
    {
        private EquiData[] EquiData;

        private EcoCharaData ed;
        private EcoCharaData2 ed2;
        private const int SavedMax = 100;
        private int SavedNow = -1;
        private List<EcoCharaData> Saved;

        public EcoChara()
        {
            ed = new EcoCharaData();
            ed2 = new EcoCharaData2();
            Saved = new List<EcoCharaData>();

            SetEquiData();
        }

        public string GetEqui(int num)
        {
            // An index outside ItemId gives an empty id instead of an exception.
            try { return ed.ItemId[num]; }
            catch (IndexOutOfRangeException) { return ""; }
        }

        public string GetEqui(装備箇所 equiNum)
        {
            // A sub slot reports the id stored in its main slot. Only one level of Root is
            // followed.
            if (ed.Root[(int)equiNum] != 装備箇所.該当なし)
                return ed.ItemId[(int)ed.Root[(int)equiNum]];
            else
                return ed.ItemId[(int)equiNum];
        }

        /// <summary>
        /// True only for a main slot that holds an item. Sub slots and empty slots give false.
        /// </summary>
        public bool GetEquiRoot(装備箇所 equiNum)
        {
            if (ed.Root[(int)equiNum] != 装備箇所.該当なし)
                return false;
            else
            {
                if (ed.ItemId[(int)equiNum] == "")
                    return false;
                else
                    return true;
            }
        }

        public string GetEquiName(装備箇所 equiNum)
        {
            // A sub slot shows the main slot's name wrapped as "→(name)", so it is clear the item
            // is borrowed.
            if (ed.Root[(int)equiNum] != 装備箇所.該当なし)
                return "→(" + ed.ItemName[(int)ed.Root[(int)equiNum]] + ")";
            else
                return ed.ItemName[(int)equiNum];
        }

        private void ClearEquiType(EquiTypeName equiType)
        {
            if (equiType != EquiTypeName.NOTHING)
            {
                if (EquiData[(int)equiType].EquiNumSub != null)
                {
                    for (int i = 0; i < EquiData[(int)equiType].EquiNumSub.Length; i++)
                    {
                        ClearEquiNum(EquiData[(int)equiType].EquiNumSub[i]);
                    }
                }
            }
            ClearEquiNum(EquiData[(int)equiType].EquiNum);
        }

        private void ClearEquiNum(装備箇所 equiNum)
        {
            // A slot with a Root belongs to an item whose main slot is Root. Clearing it clears
            // from that main slot first, so removing any part of a multi-slot item removes the
            // whole item.
            if (ed.Root[(int)equiNum] != 装備箇所.該当なし)
                ClearEquiNum(ed.Root[(int)equiNum]);

            // The type is read after the root recursion. For a sub slot, that recursion has
            // already reset this slot, and its type is now NOTHING.
            EquiTypeName equiType = ed.EquiType[(int)equiNum];

            if (equiType != EquiTypeName.NOTHING)
            {
                if (EquiData[(int)equiType].EquiNumSub != null)
                {
                    for (int i = 0; i < EquiData[(int)equiType].EquiNumSub.Length; i++)
                    {
                        // Every extra slot the item's type occupies is cleared too. This keeps no
                        // sub slot pointing at a main slot that is now empty.
                        ClearEquiData(EquiData[(int)equiType].EquiNumSub[i]);
                    }
                }
            }

            // A two-hand item also fills 左手, so that slot is cleared with it.
            if (ed.GetIsTwoHand(equiNum))
            {
                ClearEquiData(装備箇所.左手);
            }
            ClearEquiData(equiNum);
        }

        public void ClearEquiButton(装備箇所 equiNum)
        {
            // Only a main slot that holds an item is cleared here. Sub slots and empty slots are
            // ignored, and no history entry is added for them.
            if (ed.EquiType[(int)equiNum] != EquiTypeName.NOTHING && ed.Root[(int)equiNum] == 装備箇所.該当なし)
            {
                ClearEquiNum(equiNum);
                AddSavedEquiData();
            }
        }

        private void ClearEquiData(装備箇所 equiNum)
        {
            // Resets a slot to empty. The id is "", the name is "-", the type is NOTHING, the
            // two-hand flag is off, and there is no Root.
            ed.ItemId[(int)equiNum] = "";
            ed.ItemName[(int)equiNum] = "-";
            ed.EquiType[(int)equiNum] = EquiTypeName.NOTHING;
            ed.SetIsTwoHand(equiNum, false);
            ed.Root[(int)equiNum] = 装備箇所.該当なし;
        }

        /// <summary>
        /// Each listed slot is cleared through ClearEquiNum, so multi-slot items are also removed
        /// from their sub slots. No history entry is added.
        /// </summary>
        public void ClearEquiAll()
        {
            ClearEquiNum(装備箇所.頭);
            ClearEquiNum(装備箇所.顔);
            ClearEquiNum(装備箇所.胸);
            ClearEquiNum(装備箇所.右手);
            ClearEquiNum(装備箇所.背中);
            ClearEquiNum(装備箇所.左手);
            ClearEquiNum(装備箇所.上半身);
            ClearEquiNum(装備箇所.下半身);
            ClearEquiNum(装備箇所.靴);
            ClearEquiNum(装備箇所.頭);
            ClearEquiNum(装備箇所.靴下);
            ClearEquiNum(装備箇所.パートナー);
            ClearEquiNum(装備箇所.エフェクト);
            ClearEquiNum(装備箇所.髪型);
            ClearEquiNum(装備箇所.その他);
        }

        /// <summary>
        /// Writes one slot with no side effects on other slots and no history entry.
        /// </summary>
        private void SetEquiData(装備箇所 equiNum, string id, string name, EquiTypeName equiType, bool isTwoHand, 装備箇所 root)
        {
            ed.ItemId[(int)equiNum] = id;
            ed.ItemName[(int)equiNum] = name;
            ed.EquiType[(int)equiNum] = equiType;
            ed.SetIsTwoHand(equiNum, isTwoHand);
            ed.Root[(int)equiNum] = root;
        }

        public void SetEqui(装備箇所 equiNum, string id, string name, EquiTypeName equiType, bool isTwoHand)
        {
            // Clears whatever currently fills the slots this type needs before anything is
            // written, so the new item does not overlap an old one.
            if (equiType != EquiTypeName.NOTHING)
                ClearEquiType(equiType);

            SetEquiMain(equiNum, id, name, equiType, isTwoHand, 装備箇所.該当なし);

            // A two-hand item is written a second time into 左手, with Root set to 右手. Reads of 左手
            // then resolve to the right-hand item.
            if (isTwoHand)
            {
                SetEquiMain(装備箇所.左手, id, name, equiType, isTwoHand, 装備箇所.右手);
            }
            // Putting something on 下半身 removes HALFBOOTS from 靴. HALFBOOTS lists 下半身 as excluded,
            // so this keeps the rule in both directions.
            if (equiNum == 装備箇所.下半身)
            {
                if (GetEquiType(装備箇所.靴) == EquiTypeName.HALFBOOTS)
                        ClearEquiNum(装備箇所.靴);
            }

            // Setting NOTHING adds no history step.
            if (equiType != EquiTypeName.NOTHING)
                AddSavedEquiData();
        }

        public void SetEqui2(装備箇所2 equiNum , int data, string name)
        {
            ed2.Equi[(int)equiNum] = data;
            ed2.EquiName[(int)equiNum] = name;
        }

        public int GetEqui2(装備箇所2 equiNum)
        {
            return ed2.Equi[(int)equiNum];
        }

        private void SetEquiMain(装備箇所 equiNum, string id, string name, EquiTypeName equiType, bool isTwoHand, 装備箇所 root)
        {
            if (equiType != EquiTypeName.NOTHING)
            {
                if (EquiData[(int)equiType].EquiNumExc != null)
                {
                    for (int i = 0; i < EquiData[(int)equiType].EquiNumExc.Length; i++)
                    {
                        // Excluded slots are emptied through ClearEquiButton, which adds its own
                        // history entry. One SetEqui can therefore push more than one undo step.
                        ClearEquiButton(EquiData[(int)equiType].EquiNumExc[i]);
                    }
                }
            }

            // The main slot is written with the caller's root. Sub slots are then written with
            // Root pointing at this main slot.
            SetEquiData(equiNum, id, name, equiType, isTwoHand, root);

            if (equiType != EquiTypeName.NOTHING)
            {
                if (EquiData[(int)equiType].EquiNumSub != null)
                {
                    for (int i = 0; i < EquiData[(int)equiType].EquiNumSub.Length; i++)
                    {
                        // Each sub slot gets the same id, name and type as the main slot, plus a
                        // Root back to it. GetEqui and GetEquiName follow that Root.
                        SetEquiData(EquiData[(int)equiType].EquiNumSub[i], id, name, equiType, isTwoHand, equiNum);
                    }
                }
            }
        }

        public void SaveEqui(string fileName)
        {
            SavedData sd = new SavedData();
            sd.ed = ed;
            sd.ed2 = ed2;
            // The file holds both ed and ed2 in one SavedData element, so a save and a load always
            // move them together.
            XmlSerializer xs = new XmlSerializer(typeof(SavedData));
            FileStream fs = new FileStream(fileName, FileMode.Create);
            xs.Serialize(fs, sd);
            fs.Close();
        }

        public bool LoadEqui(string fileName)
        {
            SavedData sd;
            XmlSerializer xs = new XmlSerializer(typeof(SavedData));
            // The file is opened before the try, so a missing or locked file throws to the caller
            // instead of showing the message box.
            FileStream fs = new FileStream(fileName, FileMode.Open);
            try
            {
                sd = (SavedData)xs.Deserialize(fs);
                fs.Close();
            }
            catch (InvalidOperationException)
            {
                MessageBox.Show("ファイルが違います " + Path.GetFileName(fileName), "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                fs.Close();
                return false;
            }
            // A successful load replaces both data sets and becomes a new undo step, so the load
            // itself can be undone.
            ed = sd.ed;
            ed2 = sd.ed2;
            AddSavedEquiData();
            return true;
        }

        /// <summary>
        /// Records the current state as a new undo step. Each public change calls this after it
        /// finishes, so Saved[SavedNow] always matches ed.
        /// </summary>
        public void AddSavedEquiData()
        {
            //巻き戻しが出来る個数を超えている場合は、先頭を削除する
            if(SavedNow == Saved.Count -1 && SavedNow == SavedMax)
            {
                // The history holds at most SavedMax + 1 snapshots. With SavedMax = 100, the list
                // is full at 101 entries with SavedNow = 100, so the oldest entry is dropped
                // before the new one is added and the count stays at 101.
                Saved.RemoveAt(0);
                SavedNow--;
            }

            //進み先が無い場合
            if(SavedNow == Saved.Count -1)
            {
                // The end-of-history case just appends the current state and moves SavedNow onto
                // it, so SavedNow always indexes the newest snapshot after this call.
                EcoCharaData sd = ed.Clone();
                Saved.Add(sd);
                SavedNow++;
            }
            else
            {
                // When SavedNow is not at the end because an undo was done, every snapshot after
                // SavedNow is discarded before the new state is added. After this, redo cannot
                // return to those states.
                Saved.RemoveRange(SavedNow + 1, Saved.Count - SavedNow - 1);
                EcoCharaData sd = ed.Clone();
                Saved.Add(sd);
                SavedNow++;
            }
        }

        public void ClearSavedEquiData()
        {
            if (Saved.Count > 0)
            {
                // Keeps only the first snapshot as the new base and points at it. An empty history
                // is left as it is, with SavedNow unchanged.
                Saved.RemoveRange(1, Saved.Count - 1);
                SavedNow = 0;
            }
        }

        public bool BackSavedEquiData()
        {
            // Index 0 is the oldest state, so undo stops there and returns false without changing
            // ed.
            if (SavedNow > 0)
            {
                // The stored snapshot is read through Clone rather than assigned directly. Later
                // edits to ed therefore start from the result of Clone.
                ed = Saved[SavedNow - 1].Clone();
                SavedNow--;
                return true;
            }
            else
                return false;
        }

        public bool ForwardSavedEquiData()
        {
            // Redo is only possible while snapshots remain after SavedNow, which is after an undo
            // with no new change since.
            if (SavedNow < Saved.Count - 1)
            {
                ed = Saved[SavedNow + 1].Clone();
                SavedNow++;
                return true;
            }
            else
                return false;
        }

        public bool IsBacked()
        {
            if (SavedNow > 0)
                return true;
            else
                return false;
        }

        public bool IsForward()
        {
            if (SavedNow < Saved.Count - 1)
                return true;
            else
                return false;
        }

        private void SetEquiData()
        {
            // The table is one shorter than EquiTypeName because NOTHING has no entry. Index 0
            // holds ALL, the filter that matches every category.
            EquiData = new EquiData[Enum.GetNames(typeof(EquiTypeName)).Length - 1];

            EquiData[0].TypeName = EquiTypeName.ALL.ToString();
            EquiData[0].TypeNameJp = "(すべて)";
            EquiData[0].EquiType = EquiTypeName.ALL;
            EquiData[0].EquiNum = 装備箇所.該当なし;
            // ALL is listed under every TypeIndexName, so it appears in every category's combo
            // box.
            EquiData[0].Type = new TypeIndexName[] { TypeIndexName.chara, TypeIndexName.monster, TypeIndexName.furniture, TypeIndexName.npc, TypeIndexName.dem, TypeIndexName.map, TypeIndexName.mapobj, TypeIndexName.その他 };

            EquiData[1].TypeName = EquiTypeName.ACCESORY_FACE.ToString();
            EquiData[1].TypeNameJp = "顔装飾品";
            EquiData[1].EquiType = EquiTypeName.ACCESORY_FACE;
            EquiData[1].EquiNum = 装備箇所.顔;
            EquiData[1].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[2].TypeName = "ACCESORY_FINGER";
            EquiData[2].TypeNameJp = "左手飾り";
            EquiData[2].EquiType = EquiTypeName.ACCESORY_FINGER;
            EquiData[2].EquiNum = 装備箇所.左手;
            EquiData[2].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[3].TypeName = "ACCESORY_HEAD";
            EquiData[3].TypeNameJp = "頭部装飾品";
            EquiData[3].EquiType = EquiTypeName.ACCESORY_HEAD;
            EquiData[3].EquiNum = 装備箇所.頭;
            EquiData[3].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[4].TypeName = "ACCESORY_NECK";
            EquiData[4].TypeNameJp = "胸部装飾品";
            EquiData[4].EquiType = EquiTypeName.ACCESORY_NECK;
            EquiData[4].EquiNum = 装備箇所.胸;
            EquiData[4].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[5].TypeName = "ARMOR_LOWER";
            EquiData[5].TypeNameJp = "下半身防具";
            EquiData[5].EquiType = EquiTypeName.ARMOR_LOWER;
            EquiData[5].EquiNum = 装備箇所.下半身;
            EquiData[5].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[6].TypeName = "ARMOR_UPPER";
            EquiData[6].TypeNameJp = "上半身防具";
            EquiData[6].EquiType = EquiTypeName.ARMOR_UPPER;
            EquiData[6].EquiNum = 装備箇所.上半身;
            EquiData[6].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[7].TypeName = "AXE";
            EquiData[7].TypeNameJp = "斧";
            EquiData[7].EquiType = EquiTypeName.AXE;
            EquiData[7].EquiNum = 装備箇所.右手;
            EquiData[7].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[8].TypeName = "BACKPACK";
            EquiData[8].TypeNameJp = "背負い袋";
            EquiData[8].EquiType = EquiTypeName.BACKPACK;
            EquiData[8].EquiNum = 装備箇所.背中;
            EquiData[8].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[9].TypeName = "BACK_DEMON";
            EquiData[9].TypeNameJp = "背負い魔";
            EquiData[9].EquiType = EquiTypeName.BACK_DEMON;
            EquiData[9].EquiNum = 装備箇所.背中;
            EquiData[9].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[10].TypeName = "BODYSUIT";
            EquiData[10].TypeNameJp = "ボディスーツ";
            EquiData[10].EquiType = EquiTypeName.BODYSUIT;
            EquiData[10].EquiNum = 装備箇所.上半身;
            EquiData[10].EquiNumSub = new 装備箇所[] { 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[10].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[11].TypeName = "BOOK";
            EquiData[11].TypeNameJp = "本";
            EquiData[11].EquiType = EquiTypeName.BOOK;
            EquiData[11].EquiNum = 装備箇所.右手;
            EquiData[11].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[12].TypeName = "BOOTS";
            EquiData[12].TypeNameJp = "ブーツ";
            EquiData[12].EquiType = EquiTypeName.BOOTS;
            EquiData[12].EquiNum = 装備箇所.靴;
            EquiData[12].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[13].TypeName = "BOW";
            EquiData[13].TypeNameJp = "弓";
            EquiData[13].EquiType = EquiTypeName.BOW;
            EquiData[13].EquiNum = 装備箇所.左手;
            EquiData[13].EquiNumSub = new 装備箇所[] { 装備箇所.右手 };
            EquiData[13].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[14].TypeName = "CARD";
            EquiData[14].TypeNameJp = "カード";
            EquiData[14].EquiType = EquiTypeName.CARD;
            EquiData[14].EquiNum = 装備箇所.右手;
            EquiData[14].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[15].TypeName = "CLAW";
            EquiData[15].TypeNameJp = "爪";
            EquiData[15].EquiType = EquiTypeName.CLAW;
            EquiData[15].EquiNum = 装備箇所.右手;
            EquiData[15].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[16].TypeName = "COSTUME";
            EquiData[16].TypeNameJp = "コスチューム";
            EquiData[16].EquiType = EquiTypeName.COSTUME;
            EquiData[16].EquiNum = 装備箇所.上半身;
            EquiData[16].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.顔, 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[16].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[17].TypeName = "DUALGUN";
            EquiData[17].TypeNameJp = "二丁拳銃";
            EquiData[17].EquiType = EquiTypeName.DUALGUN;
            EquiData[17].EquiNum = 装備箇所.右手;
            EquiData[17].EquiNumSub = new 装備箇所[] { 装備箇所.左手 };
            EquiData[17].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[18].TypeName = "EQ_ALLSLOT";
            EquiData[18].TypeNameJp = "？？？";
            EquiData[18].EquiType = EquiTypeName.EQ_ALLSLOT;
            EquiData[18].EquiNum = 装備箇所.上半身;
            EquiData[18].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.顔, 装備箇所.胸, 装備箇所.右手, 装備箇所.背中, 装備箇所.左手, 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[18].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[19].TypeName = "ETC_WEAPON";
            EquiData[19].TypeNameJp = "他の武器";
            EquiData[19].EquiType = EquiTypeName.ETC_WEAPON;
            EquiData[19].EquiNum = 装備箇所.右手;
            EquiData[19].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[20].TypeName = "EXGUN";
            EquiData[20].TypeNameJp = "EXGUN";
            EquiData[20].EquiType = EquiTypeName.EXGUN;
            EquiData[20].EquiNum = 装備箇所.右手;
            EquiData[20].EquiNumSub = new 装備箇所[] { 装備箇所.左手, 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[20].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[21].TypeName = "EXSWORD";
            EquiData[21].TypeNameJp = "EXSWORD";
            EquiData[21].EquiType = EquiTypeName.EXSWORD;
            EquiData[21].EquiNum = 装備箇所.右手;
            EquiData[21].EquiNumSub = new 装備箇所[] { 装備箇所.左手, 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[21].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[22].TypeName = "FACEBODYSUIT";
            EquiData[22].TypeNameJp = "フェイルボディスーツ";
            EquiData[22].EquiType = EquiTypeName.FACEBODYSUIT;
            EquiData[22].EquiNum = 装備箇所.上半身;
            EquiData[22].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.顔, 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[22].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[23].TypeName = "FULLFACE";
            EquiData[23].TypeNameJp = "フルフェイス";
            EquiData[23].EquiType = EquiTypeName.FULLFACE;
            EquiData[23].EquiNum = 装備箇所.頭;
            EquiData[23].EquiNumSub = new 装備箇所[] { 装備箇所.顔 };
            EquiData[23].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[24].TypeName = "GUN";
            EquiData[24].TypeNameJp = "銃";
            EquiData[24].EquiType = EquiTypeName.GUN;
            EquiData[24].EquiNum = 装備箇所.右手;
            EquiData[24].EquiNumSub = new 装備箇所[] { 装備箇所.左手 };
            EquiData[24].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[25].TypeName = "HALFBOOTS";
            EquiData[25].TypeNameJp = "ハーフブーツ";
            EquiData[25].EquiType = EquiTypeName.HALFBOOTS;
            EquiData[25].EquiNum = 装備箇所.靴;
            // HALFBOOTS cannot be worn together with 下半身. Equipping it empties that slot.
            EquiData[25].EquiNumExc = new 装備箇所[] { 装備箇所.下半身 };
            EquiData[25].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[26].TypeName = "HAMMER";
            EquiData[26].TypeNameJp = "ハンマー";
            EquiData[26].EquiType = EquiTypeName.HAMMER;
            EquiData[26].EquiNum = 装備箇所.右手;
            EquiData[26].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[27].TypeName = "HANDBAG";
            EquiData[27].TypeNameJp = "ハンドバッグ";
            EquiData[27].EquiType = EquiTypeName.HANDBAG;
            EquiData[27].EquiNum = 装備箇所.右手;
            EquiData[27].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[29].TypeName = "HELM";
            EquiData[29].TypeNameJp = "頭部防具";
            EquiData[29].EquiType = EquiTypeName.HELM;
            EquiData[29].EquiNum = 装備箇所.頭;
            EquiData[29].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[30].TypeName = "JOINT_SYMBOL";
            EquiData[30].TypeNameJp = "シンボル";
            EquiData[30].EquiType = EquiTypeName.JOINT_SYMBOL;
            EquiData[30].EquiNum = 装備箇所.胸;
            EquiData[30].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[31].TypeName = "LEFT_HANDBAG";
            EquiData[31].TypeNameJp = "左手用ハンドバッグ";
            EquiData[31].EquiType = EquiTypeName.LEFT_HANDBAG;
            EquiData[31].EquiNum = 装備箇所.左手;
            EquiData[31].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[32].TypeName = "LONGBOOTS";
            EquiData[32].TypeNameJp = "ロングブーツ";
            EquiData[32].EquiType = EquiTypeName.LONGBOOTS;
            EquiData[32].EquiNum = 装備箇所.靴;
            EquiData[32].EquiNumSub = new 装備箇所[] { 装備箇所.下半身 };
            EquiData[32].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[33].TypeName = "ONEPIECE";
            EquiData[33].TypeNameJp = "ワンピース";
            EquiData[33].EquiType = EquiTypeName.ONEPIECE;
            EquiData[33].EquiNum = 装備箇所.上半身;
            EquiData[33].EquiNumSub = new 装備箇所[] { 装備箇所.下半身 };
            EquiData[33].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[34].TypeName = "OVERALLS";
            EquiData[34].TypeNameJp = "つなぎ";
            EquiData[34].EquiType = EquiTypeName.OVERALLS;
            EquiData[34].EquiNum = 装備箇所.上半身;
            EquiData[34].EquiNumSub = new 装備箇所[] { 装備箇所.下半身 };
            // OVERALLS fills 下半身 and also forces 靴 empty.
            EquiData[34].EquiNumExc = new 装備箇所[] { 装備箇所.靴 };
            EquiData[34].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[36].TypeName = "RAPIER";
            EquiData[36].TypeNameJp = "レイピア";
            EquiData[36].EquiType = EquiTypeName.RAPIER;
            EquiData[36].EquiNum = 装備箇所.右手;
            EquiData[36].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[37].TypeName = "RIDE_PET_ROBOT";
            EquiData[37].TypeNameJp = "パートナー";
            EquiData[37].EquiType = EquiTypeName.RIDE_PET_ROBOT;
            EquiData[37].EquiNum = 装備箇所.パートナー;
            EquiData[37].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[38].TypeName = "RIFLE";
            EquiData[38].TypeNameJp = "ライフル";
            EquiData[38].EquiType = EquiTypeName.RIFLE;
            EquiData[38].EquiNum = 装備箇所.右手;
            EquiData[38].EquiNumSub = new 装備箇所[] { 装備箇所.左手 };
            EquiData[38].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[39].TypeName = "ROPE";
            EquiData[39].TypeNameJp = "鞭";
            EquiData[39].EquiType = EquiTypeName.ROPE;
            EquiData[39].EquiNum = 装備箇所.右手;
            EquiData[39].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[40].TypeName = "SHIELD";
            EquiData[40].TypeNameJp = "盾";
            EquiData[40].EquiType = EquiTypeName.SHIELD;
            EquiData[40].EquiNum = 装備箇所.左手;
            EquiData[40].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[41].TypeName = "SHOES";
            EquiData[41].TypeNameJp = "シューズ";
            EquiData[41].EquiType = EquiTypeName.SHOES;
            EquiData[41].EquiNum = 装備箇所.靴;
            EquiData[41].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[42].TypeName = "SHORT_SWORD";
            EquiData[42].TypeNameJp = "短剣";
            EquiData[42].EquiType = EquiTypeName.SHORT_SWORD;
            EquiData[42].EquiNum = 装備箇所.右手;
            EquiData[42].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[43].TypeName = "SLACKS";
            EquiData[43].TypeNameJp = "スラックス";
            EquiData[43].EquiType = EquiTypeName.SLACKS;
            EquiData[43].EquiNum = 装備箇所.下半身;
            EquiData[43].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[44].TypeName = "SOCKS";
            EquiData[44].TypeNameJp = "靴下";
            EquiData[44].EquiType = EquiTypeName.SOCKS;
            EquiData[44].EquiNum = 装備箇所.靴下;
            EquiData[44].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[45].TypeName = "SPEAR";
            EquiData[45].TypeNameJp = "槍";
            EquiData[45].EquiType = EquiTypeName.SPEAR;
            EquiData[45].EquiNum = 装備箇所.右手;
            EquiData[45].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[46].TypeName = "STAFF";
            EquiData[46].TypeNameJp = "杖";
            EquiData[46].EquiType = EquiTypeName.STAFF;
            EquiData[46].EquiNum = 装備箇所.右手;
            EquiData[46].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[47].TypeName = "STRINGS";
            EquiData[47].TypeNameJp = "弦楽器";
            EquiData[47].EquiType = EquiTypeName.STRINGS;
            EquiData[47].EquiNum = 装備箇所.右手;
            EquiData[47].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[48].TypeName = "SWORD";
            EquiData[48].TypeNameJp = "剣";
            EquiData[48].EquiType = EquiTypeName.SWORD;
            EquiData[48].EquiNum = 装備箇所.右手;
            EquiData[48].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[49].TypeName = "THROW";
            EquiData[49].TypeNameJp = "投擲";
            EquiData[49].EquiType = EquiTypeName.THROW;
            EquiData[49].EquiNum = 装備箇所.右手;
            EquiData[49].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[50].TypeName = "WEDDING";
            EquiData[50].TypeNameJp = "ウェディング";
            EquiData[50].EquiType = EquiTypeName.WEDDING;
            EquiData[50].EquiNum = 装備箇所.上半身;
            EquiData[50].EquiNumSub = new 装備箇所[] { 装備箇所.右手, 装備箇所.左手, 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[50].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[51].TypeName = "RIDE_PARTNER";
            EquiData[51].TypeNameJp = "騎乗パートナー";
            EquiData[51].EquiType = EquiTypeName.RIDE_PARTNER;
            EquiData[51].EquiNum = 装備箇所.パートナー;
            EquiData[51].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[35].TypeName = "PARTNER";
            EquiData[35].TypeNameJp = "パートナー";
            EquiData[35].EquiType = EquiTypeName.PARTNER;
            EquiData[35].EquiNum = 装備箇所.パートナー;
            EquiData[35].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[52].TypeName = "EFFECT";
            EquiData[52].TypeNameJp = "エフェクト";
            EquiData[52].EquiType = EquiTypeName.EFFECT;
            EquiData[52].EquiNum = 装備箇所.エフェクト;
            EquiData[52].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[28].TypeName = "HEARSTYLE";
            EquiData[28].TypeNameJp = "紹介状";
            EquiData[28].EquiType = EquiTypeName.HEARSTYLE;
            EquiData[28].EquiNum = 装備箇所.髪型;
            EquiData[28].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[53].TypeName = "PARTS_HEAD";
            EquiData[53].TypeNameJp = "ＤＥＭヘッドパーツ";
            EquiData[53].EquiType = EquiTypeName.PARTS_HEAD;
            EquiData[53].EquiNum = 装備箇所.頭;
            // DEM parts are flagged so GetEquiNum returns a slot for them only when the caller
            // asks with dem set to true.
            EquiData[53].DemPartsFlag = true;
            EquiData[53].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[54].TypeName = "PARTS_BODY";
            EquiData[54].TypeNameJp = "ＤＥＭボディパーツ";
            EquiData[54].EquiType = EquiTypeName.PARTS_BODY;
            EquiData[54].EquiNum = 装備箇所.上半身;
            EquiData[54].DemPartsFlag = true;
            EquiData[54].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[55].TypeName = "PARTS_LEG";
            EquiData[55].TypeNameJp = "ＤＥＭレッグパーツ";
            EquiData[55].EquiType = EquiTypeName.PARTS_LEG;
            EquiData[55].EquiNum = 装備箇所.下半身;
            EquiData[55].DemPartsFlag = true;
            EquiData[55].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[56].TypeName = "PARTS_BLOW";
            EquiData[56].TypeNameJp = "ＤＥＭアームパーツ（叩）";
            EquiData[56].EquiType = EquiTypeName.PARTS_BLOW;
            EquiData[56].EquiNum = 装備箇所.右手;
            EquiData[56].DemPartsFlag = true;
            EquiData[56].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[57].TypeName = "PARTS_SLASH";
            EquiData[57].TypeNameJp = "ＤＥＭアームパーツ（斬）";
            EquiData[57].EquiType = EquiTypeName.PARTS_SLASH;
            EquiData[57].EquiNum = 装備箇所.右手;
            EquiData[57].DemPartsFlag = true;
            EquiData[57].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[58].TypeName = "PARTS_STAB";
            EquiData[58].TypeNameJp = "ＤＥＭアームパーツ（突）";
            EquiData[58].EquiType = EquiTypeName.PARTS_STAB;
            EquiData[58].EquiNum = 装備箇所.右手;
            EquiData[58].DemPartsFlag = true;
            EquiData[58].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[59].TypeName = "PARTS_LONGRANGE";
            EquiData[59].TypeNameJp = "ＤＥＭアームパーツ（遠距離）";
            EquiData[59].EquiType = EquiTypeName.PARTS_LONGRANGE;
            EquiData[59].EquiNum = 装備箇所.右手;
            EquiData[59].DemPartsFlag = true;
            EquiData[59].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[60].TypeName = "PARTS_BACK";
            EquiData[60].TypeNameJp = "ＤＥＭバックパーツ";
            EquiData[60].EquiType = EquiTypeName.PARTS_BACK;
            EquiData[60].EquiNum = 装備箇所.背中;
            EquiData[60].DemPartsFlag = true;
            EquiData[60].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[61].TypeName = "SETPARTS_BLOW";
            EquiData[61].TypeNameJp = "ＤＥＭセットパーツ（叩）";
            EquiData[61].EquiType = EquiTypeName.SETPARTS_BLOW;
            EquiData[61].EquiNum = 装備箇所.上半身;
            EquiData[61].DemPartsFlag = true;
            EquiData[61].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.下半身, 装備箇所.背中, 装備箇所.右手 };
            EquiData[61].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[62].TypeName = "SETPARTS_STAB";
            EquiData[62].TypeNameJp = "ＤＥＭセットパーツ（突）";
            EquiData[62].EquiType = EquiTypeName.SETPARTS_STAB;
            EquiData[62].EquiNum = 装備箇所.上半身;
            EquiData[62].DemPartsFlag = true;
            EquiData[62].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.下半身, 装備箇所.背中, 装備箇所.右手 };
            EquiData[62].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[63].TypeName = "SETPARTS_SLASH";
            EquiData[63].TypeNameJp = "ＤＥＭセットパーツ（斬）";
            EquiData[63].EquiType = EquiTypeName.SETPARTS_SLASH;
            EquiData[63].EquiNum = 装備箇所.上半身;
            EquiData[63].DemPartsFlag = true;
            EquiData[63].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.下半身, 装備箇所.背中, 装備箇所.右手 };
            EquiData[63].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[64].TypeName = "SETPARTS_LONGRANGE";
            EquiData[64].TypeNameJp = "ＤＥＭセットパーツ（遠距離）";
            EquiData[64].EquiType = EquiTypeName.SETPARTS_LONGRANGE;
            EquiData[64].EquiNum = 装備箇所.上半身;
            EquiData[64].DemPartsFlag = true;
            EquiData[64].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.下半身, 装備箇所.背中, 装備箇所.右手 };
            EquiData[64].Type = new TypeIndexName[] { TypeIndexName.dem };


            EquiNum = new Dictionary<string, EquiData>();
            // Keyed by TypeName. If two entries shared a name, the later one would replace the
            // earlier.
            for (int i = 0; i < EquiData.Length; i++)
            {
                EquiNum[EquiData[i].TypeName] = EquiData[i];
            }

            // One combo box list is built per TypeIndexName member. Here i is compared with each
            // entry's Type by numeric value.
            int atariMax = Enum.GetNames(typeof(TypeIndexName)).Length;
            ClassComboBoxItemData = new ClassComboBoxItem[atariMax];

            for (int i = 0; i < atariMax; i++)
            {
                ClassComboBoxItemData[i] = new ClassComboBoxItem();

                List<string> typeName = new List<string>();
                List<string> typeNameJp = new List<string>();

                for (int j = 0; j < EquiData.Length; j++)
                {
                    for (int k = 0; k < EquiData[j].Type.Length; k++)
                    {
                        // An entry is added once for each matching Type. Its position in the list
                        // is the num that GetTypeName expects.
                        if ((int)EquiData[j].Type[k] == i)
                        {
                            typeName.Add(EquiData[j].TypeName);
                            typeNameJp.Add(EquiData[j].TypeNameJp);
                        }
                    }
                }
                ClassComboBoxItemData[i].TypeName = typeName.ToArray();
                ClassComboBoxItemData[i].TypeNameJp = typeNameJp.ToArray();
            }
        }

        private ClassComboBoxItem[] ClassComboBoxItemData;

        public string GetTypeName(int typeIndex, int num)
        {
            // The num must be a position in the list built for typeIndex, not an EquiTypeName
            // value.
            return ClassComboBoxItemData[typeIndex].TypeName[num];
        }

        public string[] GetTypeNameJps(int typeIndex)
        {
            return ClassComboBoxItemData[typeIndex].TypeNameJp;
        }

        private Dictionary<string ,EquiData> EquiNum;

        public string GetTypeNameJp(string name)
        {
            EquiData data;
            if (EquiNum.TryGetValue(name, out data))
            {
                return data.TypeNameJp;
            }
            // An unknown name gives an empty string.
            return "";
        }

        public 装備箇所 GetEquiNum(string name ,bool dem = false)
        {
            EquiData data;
            if (EquiNum.TryGetValue(name, out data))
            {
                // The name must exist and its DEM flag must equal the dem argument. Otherwise the
                // result is 該当なし.
                if (dem == data.DemPartsFlag)
                {
                    return data.EquiNum;
                }
                return 装備箇所.該当なし;
            }
            return 装備箇所.該当なし;
        }

        public EquiTypeName GetEquiType(装備箇所 equiNum)
        {
            return ed.EquiType[(int)equiNum];
        }

        public string GetEquiTypeName(装備箇所 equiNum)
        {
            if (ed.Root[(int)equiNum] != 装備箇所.該当なし)
            {
                // An occupied sub slot shows its type in parentheses. Main slots and empty slots
                // show the plain type name.
                if (ed.ItemId[(int)equiNum] != "")
                {
                    return "(" + ed.EquiType[(int)equiNum].ToString() + ")";
                }
            }
            return ed.EquiType[(int)equiNum].ToString();
        }

        public EquiTypeName GetEquiType(string name)
        {
            EquiData data;
            if (EquiNum.TryGetValue(name, out data))
            {
                return data.EquiType;
            }
            // An unknown name maps to NOTHING, which SetEqui treats as "no type": nothing is
            // cleared and no history entry is added.
            return EquiTypeName.NOTHING;
        }
    }
}
