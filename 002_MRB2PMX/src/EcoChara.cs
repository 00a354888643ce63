/*
 * Keeps a character's equipment slots, puts items on and takes them off under per-type slot rules,
 * and records each change in an undo/redo history. The EquiData table, built once by the
 * constructor, says for each equipment type which slot it sits in, which further slots it also
 * fills, which slots it empties and which category lists show it. Setting an item writes its id,
 * name and type into its main slot and into each extra slot, whose Root points back at the main
 * slot so that clears and lookups can find the owner. The live state sits in ed, plus a separate
 * ed2 table; AddSavedEquiData pushes clones of ed onto Saved, and the Back/Forward methods move a
 * cursor through them. SaveEqui and LoadEqui write and read ed and ed2 together as one XML
 * document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace MRB2PMX
{
    /// <summary>
    /// One row of the equipment-type table: EquiNum is the main slot, EquiNumSub lists the extra
    /// slots the item also fills, EquiNumExc lists slots emptied when the type is set, and Type
    /// lists the categories whose selection list offers it.
    /// </summary>
    struct EquiData
    {
        /// <summary>
        /// Internal type key, used as the key of the EquiNum dictionary and returned by
        /// GetTypeName.
        /// </summary>
        public string TypeName;
        /// <summary>
        /// Display name returned in the category lists and by GetTypeNameJp.
        /// </summary>
        public string TypeNameJp;
        public EquiTypeName EquiType;
        /// <summary>
        /// Main slot written by SetEquiMain; 該当なし for the ALL row.
        /// </summary>
        public 装備箇所 EquiNum;
        /// <summary>
        /// Null when the type fills only its main slot; each loop over it checks for null first.
        /// </summary>
        public 装備箇所[] EquiNumSub;
        /// <summary>
        /// Null unless the type forces other slots empty; SetEquiMain runs ClearEquiButton on each
        /// listed slot before writing.
        /// </summary>
        public 装備箇所[] EquiNumExc;
        /// <summary>
        /// GetEquiNum resolves a name only when its dem argument equals this flag, so DEM parts and
        /// regular gear resolve only for their own kind.
        /// </summary>
        public bool DemPartsFlag;
        /// <summary>
        /// TypeIndexName categories whose list includes this row; every filled row sets it, because
        /// SetEquiData reads its Length for each element.
        /// </summary>
        public TypeIndexName[] Type;
        public int[] Atari;
    }

    /// <summary>
    /// Per-category lists; TypeName and TypeNameJp are filled in the same loop, so one index
    /// selects both the internal name and its display name.
    /// </summary>
    class ClassComboBoxItem
    {
        public string[] TypeName;
        public string[] TypeNameJp;
        public int[] Atari;
    }

    /// <summary>
    /// Each slot in ed is empty, a main slot (Root == 該当なし) holding an item, or an extra slot whose
    /// Root names the main slot of the item that covers it.
    /// </summary>
    public class EcoChara
    {
        /// <summary>
        /// Indexed by (int)EquiTypeName and filled once by the parameterless SetEquiData.
        /// </summary>
        private EquiData[] EquiData;

        /// <summary>
        /// Current slot state; only this object is cloned into the undo history.
        /// </summary>
        private EcoCharaData ed;
        /// <summary>
        /// Set through SetEqui2 and saved and loaded with ed, but never cloned into Saved, so undo
        /// and redo leave it as it is.
        /// </summary>
        private EcoCharaData2 ed2;
        /// <summary>
        /// Cursor value at which the oldest snapshot is dropped; with the cursor at the end this
        /// holds Saved to at most 101 entries.
        /// </summary>
        private const int SavedMax = 100;
        /// <summary>
        /// Index in Saved of the snapshot matching ed; -1 means nothing has been recorded yet.
        /// </summary>
        private int SavedNow = -1;
        private List<EcoCharaData> Saved;

        /// <summary>
        /// History starts empty, so the first AddSavedEquiData stores entry 0, the oldest state
        /// BackSavedEquiData can return to.
        /// </summary>
        public EcoChara()
        {
            ed = new EcoCharaData();
            ed2 = new EcoCharaData2();
            Saved = new List<EcoCharaData>();

            // Has to run before any lookup or set/clear, since all of them read EquiData, EquiNum
            // or ClassComboBoxItemData.
            SetEquiData();
        }

        /// <summary>
        /// Reads the slot by raw index without following Root; an index for which ItemId throws
        /// IndexOutOfRangeException, such as -1, gives "" instead.
        /// </summary>
        public string GetEqui(int num)
        {
            try { return ed.ItemId[num]; }
            catch (IndexOutOfRangeException) { return ""; }
        }

        /// <summary>
        /// An extra slot returns the id held by its main slot, following Root one step; e.g. 右手
        /// under a BOW, whose main slot is 左手, returns the 左手 id.
        /// </summary>
        public string GetEqui(装備箇所 equiNum)
        {
            if (ed.Root[(int)equiNum] != 装備箇所.該当なし)
                return ed.ItemId[(int)ed.Root[(int)equiNum]];
            else
                return ed.ItemId[(int)equiNum];
        }

        /// <summary>
        /// True only for a main slot with a non-empty id; an extra slot gives false even though it
        /// holds the same id.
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

        /// <summary>
        /// Extra slots show the owner's name wrapped as "→(name)"; a cleared slot holds "-".
        /// </summary>
        public string GetEquiName(装備箇所 equiNum)
        {
            if (ed.Root[(int)equiNum] != 装備箇所.該当なし)
                return "→(" + ed.ItemName[(int)ed.Root[(int)equiNum]] + ")";
            else
                return ed.ItemName[(int)equiNum];
        }

        /// <summary>
        /// Empties every slot a new item of this type will occupy, extra slots first and then the
        /// main slot; each goes through ClearEquiNum, which also removes the rest of whatever item
        /// covered that slot.
        /// </summary>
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

        /// <summary>
        /// Removes the whole item covering a slot. For an extra slot it first recurses into the
        /// main slot, which wipes the owner and its extra slots; then it wipes the extra slots of
        /// this slot's own type, 左手 if the slot is two-handed, and last the slot itself. Example:
        /// BOW fills 左手 with 右手 as extra; clearing 右手 recurses into 左手, which clears 右手 and then
        /// 左手, and the later steps here find 右手 already empty.
        /// </summary>
        private void ClearEquiNum(装備箇所 equiNum)
        {
            if (ed.Root[(int)equiNum] != 装備箇所.該当なし)
                ClearEquiNum(ed.Root[(int)equiNum]);

            // Read after the recursion, so when the main slot's clear already reached this slot it
            // is NOTHING and the loop below is skipped.
            EquiTypeName equiType = ed.EquiType[(int)equiNum];

            if (equiType != EquiTypeName.NOTHING)
            {
                if (EquiData[(int)equiType].EquiNumSub != null)
                {
                    for (int i = 0; i < EquiData[(int)equiType].EquiNumSub.Length; i++)
                    {
                        ClearEquiData(EquiData[(int)equiType].EquiNumSub[i]);
                    }
                }
            }

            // A two-handed item keeps a copy in 左手 rooted at 右手, which has to go with it.
            if (ed.GetIsTwoHand(equiNum))
            {
                ClearEquiData(装備箇所.左手);
            }
            ClearEquiData(equiNum);
        }

        /// <summary>
        /// Does nothing for an empty slot or for an extra slot, which can only be cleared through
        /// its main slot. Each clear it does pushes one undo snapshot.
        /// </summary>
        public void ClearEquiButton(装備箇所 equiNum)
        {
            if (ed.EquiType[(int)equiNum] != EquiTypeName.NOTHING && ed.Root[(int)equiNum] == 装備箇所.該当なし)
            {
                ClearEquiNum(equiNum);
                AddSavedEquiData();
            }
        }

        /// <summary>
        /// Resets a single slot to the empty state: id "", name "-", type NOTHING, not two-handed,
        /// no root. Slots whose Root points at it are left as they are.
        /// </summary>
        private void ClearEquiData(装備箇所 equiNum)
        {
            ed.ItemId[(int)equiNum] = "";
            ed.ItemName[(int)equiNum] = "-";
            ed.EquiType[(int)equiNum] = EquiTypeName.NOTHING;
            ed.SetIsTwoHand(equiNum, false);
            ed.Root[(int)equiNum] = 装備箇所.該当なし;
        }

        /// <summary>
        /// Each listed slot is cleared with its linked slots. Unlike ClearEquiButton this records
        /// no undo snapshot, so a caller that wants one has to call AddSavedEquiData.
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
        /// Writes the five fields of one slot as given, without clearing anything that was there.
        /// </summary>
        private void SetEquiData(装備箇所 equiNum, string id, string name, EquiTypeName equiType, bool isTwoHand, 装備箇所 root)
        {
            ed.ItemId[(int)equiNum] = id;
            ed.ItemName[(int)equiNum] = name;
            ed.EquiType[(int)equiNum] = equiType;
            ed.SetIsTwoHand(equiNum, isTwoHand);
            ed.Root[(int)equiNum] = root;
        }

        /// <summary>
        /// The steps run in order: slots the new type will use are emptied first so no old item
        /// keeps a stale Root, then the main and extra slots are written, then the cross-slot rules
        /// run, and the snapshot comes last so it holds the finished state.
        /// </summary>
        public void SetEqui(装備箇所 equiNum, string id, string name, EquiTypeName equiType, bool isTwoHand)
        {
            // With type NOTHING nothing is cleared beforehand and no snapshot is taken, yet the
            // slot below is still written.
            if (equiType != EquiTypeName.NOTHING)
                ClearEquiType(equiType);

            SetEquiMain(equiNum, id, name, equiType, isTwoHand, 装備箇所.該当なし);

            // A two-handed item also fills 左手 with Root set to 右手, which GetEqui and GetEquiName
            // then follow back.
            if (isTwoHand)
            {
                SetEquiMain(装備箇所.左手, id, name, equiType, isTwoHand, 装備箇所.右手);
            }
            // Reverse of the HALFBOOTS row's exclusion: HALFBOOTS empties 下半身 when set, and
            // setting 下半身 here clears HALFBOOTS from 靴.
            if (equiNum == 装備箇所.下半身)
            {
                if (GetEquiType(装備箇所.靴) == EquiTypeName.HALFBOOTS)
                        ClearEquiNum(装備箇所.靴);
            }

            if (equiType != EquiTypeName.NOTHING)
                AddSavedEquiData();
        }

        /// <summary>
        /// Writes ed2 directly, with no slot rules and no snapshot.
        /// </summary>
        public void SetEqui2(装備箇所2 equiNum , int data, string name)
        {
            ed2.Equi[(int)equiNum] = data;
            ed2.EquiName[(int)equiNum] = name;
        }

        /// <summary>
        /// Reads ed2 by slot; the value is whatever SetEqui2 or LoadEqui stored there.
        /// </summary>
        public int GetEqui2(装備箇所2 equiNum)
        {
            return ed2.Equi[(int)equiNum];
        }

        /// <summary>
        /// Writes one item into its main slot and into each extra slot of its type. Exclusion slots
        /// are emptied first through ClearEquiButton, which skips slots that are only extra slots
        /// of another item and pushes its own snapshot when it does clear one. Example: setting
        /// OVERALLS while 靴 holds SHOES clears 靴 and records that state, then writes 上半身 and 下半身;
        /// SetEqui then records a second snapshot.
        /// </summary>
        private void SetEquiMain(装備箇所 equiNum, string id, string name, EquiTypeName equiType, bool isTwoHand, 装備箇所 root)
        {
            if (equiType != EquiTypeName.NOTHING)
            {
                if (EquiData[(int)equiType].EquiNumExc != null)
                {
                    for (int i = 0; i < EquiData[(int)equiType].EquiNumExc.Length; i++)
                    {
                        ClearEquiButton(EquiData[(int)equiType].EquiNumExc[i]);
                    }
                }
            }

            SetEquiData(equiNum, id, name, equiType, isTwoHand, root);

            if (equiType != EquiTypeName.NOTHING)
            {
                if (EquiData[(int)equiType].EquiNumSub != null)
                {
                    for (int i = 0; i < EquiData[(int)equiType].EquiNumSub.Length; i++)
                    {
                        // Extra slots get the same id, name, type and two-hand flag as the main
                        // slot and differ from it only by Root = equiNum.
                        SetEquiData(EquiData[(int)equiType].EquiNumSub[i], id, name, equiType, isTwoHand, equiNum);
                    }
                }
            }
        }

        /// <summary>
        /// Writes ed and ed2 as one SavedData document; FileMode.Create replaces an existing file.
        /// The undo history is not written.
        /// </summary>
        public void SaveEqui(string fileName)
        {
            SavedData sd = new SavedData();
            sd.ed = ed;
            sd.ed2 = ed2;
            XmlSerializer xs = new XmlSerializer(typeof(SavedData));
            FileStream fs = new FileStream(fileName, FileMode.Create);
            xs.Serialize(fs, sd);
            fs.Close();
        }

        /// <summary>
        /// When the content does not deserialize as SavedData, shows a message box, closes the
        /// stream and returns false with the current state untouched; exceptions from opening the
        /// file are not caught here.
        /// </summary>
        public bool LoadEqui(string fileName)
        {
            SavedData sd;
            XmlSerializer xs = new XmlSerializer(typeof(SavedData));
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
            // ed and ed2 are replaced before the snapshot is pushed, so the load becomes one
            // undoable step, though undo restores only ed.
            ed = sd.ed;
            ed2 = sd.ed2;
            AddSavedEquiData();
            return true;
        }

        /// <summary>
        /// Appends a clone of ed after the cursor, which then points at it. From the starting state
        /// (SavedNow -1, empty list) the first call stores entry 0 and sets SavedNow to 0.
        /// </summary>
        public void AddSavedEquiData()
        {
            //巻き戻しが出来る個数を超えている場合は、先頭を削除する
            if(SavedNow == Saved.Count -1 && SavedNow == SavedMax)
            {
                // Reached only with 101 entries and the cursor on the last: dropping entry 0 and
                // stepping the cursor back to 99 lets the add below bring it to 100 again, so the
                // count stays at 101.
                Saved.RemoveAt(0);
                SavedNow--;
            }

            //進み先が無い場合
            if(SavedNow == Saved.Count -1)
            {
                // The clone keeps the stored entry apart from the ed object that later edits
                // modify.
                EcoCharaData sd = ed.Clone();
                Saved.Add(sd);
                SavedNow++;
            }
            else
            {
                // After undo, the redo entries past the cursor are dropped before appending; e.g.
                // with 5 entries and SavedNow 2, RemoveRange(3, 2) leaves 3, the add makes 4 and
                // SavedNow becomes 3.
                Saved.RemoveRange(SavedNow + 1, Saved.Count - SavedNow - 1);
                EcoCharaData sd = ed.Clone();
                Saved.Add(sd);
                SavedNow++;
            }
        }

        /// <summary>
        /// Keeps only the oldest snapshot and puts the cursor on it; ed itself is not changed, so
        /// it may differ from Saved[0]. With an empty history it does nothing and SavedNow stays
        /// -1.
        /// </summary>
        public void ClearSavedEquiData()
        {
            if (Saved.Count > 0)
            {
                Saved.RemoveRange(1, Saved.Count - 1);
                SavedNow = 0;
            }
        }

        /// <summary>
        /// Undo: puts a clone of the previous snapshot into ed rather than the stored object.
        /// Returns false at entry 0 or when nothing has been recorded.
        /// </summary>
        public bool BackSavedEquiData()
        {
            if (SavedNow > 0)
            {
                ed = Saved[SavedNow - 1].Clone();
                SavedNow--;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Redo: moves to the next snapshot, which exists only after an undo that no
        /// AddSavedEquiData has since cut off.
        /// </summary>
        public bool ForwardSavedEquiData()
        {
            if (SavedNow < Saved.Count - 1)
            {
                ed = Saved[SavedNow + 1].Clone();
                SavedNow++;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Same test as BackSavedEquiData without changing any state.
        /// </summary>
        public bool IsBacked()
        {
            if (SavedNow > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same test as ForwardSavedEquiData without changing any state.
        /// </summary>
        public bool IsForward()
        {
            if (SavedNow < Saved.Count - 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Builds the type table, the name lookup and the category lists. The array is one shorter
        /// than the number of EquiTypeName names and is indexed by each member's int value, so
        /// every member given a row below must have a value below that length. Every element has to
        /// be filled here, because the loops at the end read TypeName and Type of each one.
        /// </summary>
        private void SetEquiData()
        {
            EquiData = new EquiData[Enum.GetNames(typeof(EquiTypeName)).Length - 1];

            // The ALL row has no slot and is listed under these eight categories, so each of their
            // lists offers it.
            EquiData[(int)EquiTypeName.ALL].TypeName = EquiTypeName.ALL.ToString();
            EquiData[(int)EquiTypeName.ALL].TypeNameJp = "(すべて)";
            EquiData[(int)EquiTypeName.ALL].EquiType = EquiTypeName.ALL;
            EquiData[(int)EquiTypeName.ALL].EquiNum = 装備箇所.該当なし;
            EquiData[(int)EquiTypeName.ALL].Type = new TypeIndexName[] { TypeIndexName.chara, TypeIndexName.monster, TypeIndexName.furniture, TypeIndexName.npc, TypeIndexName.dem, TypeIndexName.map, TypeIndexName.mapobj, TypeIndexName.その他 };

            EquiData[(int)EquiTypeName.ACCESORY_FACE].TypeName = EquiTypeName.ACCESORY_FACE.ToString();
            EquiData[(int)EquiTypeName.ACCESORY_FACE].TypeNameJp = "顔装飾品";
            EquiData[(int)EquiTypeName.ACCESORY_FACE].EquiType = EquiTypeName.ACCESORY_FACE;
            EquiData[(int)EquiTypeName.ACCESORY_FACE].EquiNum = 装備箇所.顔;
            EquiData[(int)EquiTypeName.ACCESORY_FACE].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.ACCESORY_FINGER].TypeName = "ACCESORY_FINGER";
            EquiData[(int)EquiTypeName.ACCESORY_FINGER].TypeNameJp = "左手飾り";
            EquiData[(int)EquiTypeName.ACCESORY_FINGER].EquiType = EquiTypeName.ACCESORY_FINGER;
            EquiData[(int)EquiTypeName.ACCESORY_FINGER].EquiNum = 装備箇所.左手;
            EquiData[(int)EquiTypeName.ACCESORY_FINGER].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.ACCESORY_HEAD].TypeName = "ACCESORY_HEAD";
            EquiData[(int)EquiTypeName.ACCESORY_HEAD].TypeNameJp = "頭部装飾品";
            EquiData[(int)EquiTypeName.ACCESORY_HEAD].EquiType = EquiTypeName.ACCESORY_HEAD;
            EquiData[(int)EquiTypeName.ACCESORY_HEAD].EquiNum = 装備箇所.頭;
            EquiData[(int)EquiTypeName.ACCESORY_HEAD].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.ACCESORY_NECK].TypeName = "ACCESORY_NECK";
            EquiData[(int)EquiTypeName.ACCESORY_NECK].TypeNameJp = "胸部装飾品";
            EquiData[(int)EquiTypeName.ACCESORY_NECK].EquiType = EquiTypeName.ACCESORY_NECK;
            EquiData[(int)EquiTypeName.ACCESORY_NECK].EquiNum = 装備箇所.胸;
            EquiData[(int)EquiTypeName.ACCESORY_NECK].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.ARMOR_LOWER].TypeName = "ARMOR_LOWER";
            EquiData[(int)EquiTypeName.ARMOR_LOWER].TypeNameJp = "下半身防具";
            EquiData[(int)EquiTypeName.ARMOR_LOWER].EquiType = EquiTypeName.ARMOR_LOWER;
            EquiData[(int)EquiTypeName.ARMOR_LOWER].EquiNum = 装備箇所.下半身;
            EquiData[(int)EquiTypeName.ARMOR_LOWER].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.ARMOR_UPPER].TypeName = "ARMOR_UPPER";
            EquiData[(int)EquiTypeName.ARMOR_UPPER].TypeNameJp = "上半身防具";
            EquiData[(int)EquiTypeName.ARMOR_UPPER].EquiType = EquiTypeName.ARMOR_UPPER;
            EquiData[(int)EquiTypeName.ARMOR_UPPER].EquiNum = 装備箇所.上半身;
            EquiData[(int)EquiTypeName.ARMOR_UPPER].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.AXE].TypeName = "AXE";
            EquiData[(int)EquiTypeName.AXE].TypeNameJp = "斧";
            EquiData[(int)EquiTypeName.AXE].EquiType = EquiTypeName.AXE;
            EquiData[(int)EquiTypeName.AXE].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.AXE].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.BACKPACK].TypeName = "BACKPACK";
            EquiData[(int)EquiTypeName.BACKPACK].TypeNameJp = "背負い袋";
            EquiData[(int)EquiTypeName.BACKPACK].EquiType = EquiTypeName.BACKPACK;
            EquiData[(int)EquiTypeName.BACKPACK].EquiNum = 装備箇所.背中;
            EquiData[(int)EquiTypeName.BACKPACK].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.BACK_DEMON].TypeName = "BACK_DEMON";
            EquiData[(int)EquiTypeName.BACK_DEMON].TypeNameJp = "背負い魔";
            EquiData[(int)EquiTypeName.BACK_DEMON].EquiType = EquiTypeName.BACK_DEMON;
            EquiData[(int)EquiTypeName.BACK_DEMON].EquiNum = 装備箇所.背中;
            EquiData[(int)EquiTypeName.BACK_DEMON].Type = new TypeIndexName[] { TypeIndexName.chara };

            // Also fills 下半身, 靴 and 靴下, so setting it empties those slots and clearing any of them
            // removes the whole suit.
            EquiData[(int)EquiTypeName.BODYSUIT].TypeName = "BODYSUIT";
            EquiData[(int)EquiTypeName.BODYSUIT].TypeNameJp = "ボディスーツ";
            EquiData[(int)EquiTypeName.BODYSUIT].EquiType = EquiTypeName.BODYSUIT;
            EquiData[(int)EquiTypeName.BODYSUIT].EquiNum = 装備箇所.上半身;
            EquiData[(int)EquiTypeName.BODYSUIT].EquiNumSub = new 装備箇所[] { 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[(int)EquiTypeName.BODYSUIT].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.BOOK].TypeName = "BOOK";
            EquiData[(int)EquiTypeName.BOOK].TypeNameJp = "本";
            EquiData[(int)EquiTypeName.BOOK].EquiType = EquiTypeName.BOOK;
            EquiData[(int)EquiTypeName.BOOK].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.BOOK].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.BOOTS].TypeName = "BOOTS";
            EquiData[(int)EquiTypeName.BOOTS].TypeNameJp = "ブーツ";
            EquiData[(int)EquiTypeName.BOOTS].EquiType = EquiTypeName.BOOTS;
            EquiData[(int)EquiTypeName.BOOTS].EquiNum = 装備箇所.靴;
            EquiData[(int)EquiTypeName.BOOTS].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.BOW].TypeName = "BOW";
            EquiData[(int)EquiTypeName.BOW].TypeNameJp = "弓";
            EquiData[(int)EquiTypeName.BOW].EquiType = EquiTypeName.BOW;
            EquiData[(int)EquiTypeName.BOW].EquiNum = 装備箇所.左手;
            // BOW takes 左手 as its main slot and 右手 as an extra slot, the reverse of GUN and RIFLE.
            EquiData[(int)EquiTypeName.BOW].EquiNumSub = new 装備箇所[] { 装備箇所.右手 };
            EquiData[(int)EquiTypeName.BOW].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.CARD].TypeName = "CARD";
            EquiData[(int)EquiTypeName.CARD].TypeNameJp = "カード";
            EquiData[(int)EquiTypeName.CARD].EquiType = EquiTypeName.CARD;
            EquiData[(int)EquiTypeName.CARD].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.CARD].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.CLAW].TypeName = "CLAW";
            EquiData[(int)EquiTypeName.CLAW].TypeNameJp = "爪";
            EquiData[(int)EquiTypeName.CLAW].EquiType = EquiTypeName.CLAW;
            EquiData[(int)EquiTypeName.CLAW].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.CLAW].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.COSTUME].TypeName = "COSTUME";
            EquiData[(int)EquiTypeName.COSTUME].TypeNameJp = "コスチューム";
            EquiData[(int)EquiTypeName.COSTUME].EquiType = EquiTypeName.COSTUME;
            EquiData[(int)EquiTypeName.COSTUME].EquiNum = 装備箇所.上半身;
            // Covers 上半身 plus head, face, lower body, shoes and socks, so GetEquiName shows
            // "→(name)" in all five extra slots.
            EquiData[(int)EquiTypeName.COSTUME].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.顔, 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[(int)EquiTypeName.COSTUME].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.DUALGUN].TypeName = "DUALGUN";
            EquiData[(int)EquiTypeName.DUALGUN].TypeNameJp = "二丁拳銃";
            EquiData[(int)EquiTypeName.DUALGUN].EquiType = EquiTypeName.DUALGUN;
            EquiData[(int)EquiTypeName.DUALGUN].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.DUALGUN].EquiNumSub = new 装備箇所[] { 装備箇所.左手 };
            EquiData[(int)EquiTypeName.DUALGUN].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.EQ_ALLSLOT].TypeName = "EQ_ALLSLOT";
            EquiData[(int)EquiTypeName.EQ_ALLSLOT].TypeNameJp = "？？？";
            EquiData[(int)EquiTypeName.EQ_ALLSLOT].EquiType = EquiTypeName.EQ_ALLSLOT;
            EquiData[(int)EquiTypeName.EQ_ALLSLOT].EquiNum = 装備箇所.上半身;
            // Fills 上半身 and nine extra slots, leaving only パートナー, エフェクト, 髪型 and その他 untouched.
            EquiData[(int)EquiTypeName.EQ_ALLSLOT].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.顔, 装備箇所.胸, 装備箇所.右手, 装備箇所.背中, 装備箇所.左手, 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[(int)EquiTypeName.EQ_ALLSLOT].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.ETC_WEAPON].TypeName = "ETC_WEAPON";
            EquiData[(int)EquiTypeName.ETC_WEAPON].TypeNameJp = "他の武器";
            EquiData[(int)EquiTypeName.ETC_WEAPON].EquiType = EquiTypeName.ETC_WEAPON;
            EquiData[(int)EquiTypeName.ETC_WEAPON].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.ETC_WEAPON].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.EXGUN].TypeName = "EXGUN";
            EquiData[(int)EquiTypeName.EXGUN].TypeNameJp = "EXGUN";
            EquiData[(int)EquiTypeName.EXGUN].EquiType = EquiTypeName.EXGUN;
            EquiData[(int)EquiTypeName.EXGUN].EquiNum = 装備箇所.右手;
            // Holds the right hand as main slot and also takes 左手, 下半身, 靴 and 靴下; EXSWORD below
            // uses the same layout.
            EquiData[(int)EquiTypeName.EXGUN].EquiNumSub = new 装備箇所[] { 装備箇所.左手, 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[(int)EquiTypeName.EXGUN].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.EXSWORD].TypeName = "EXSWORD";
            EquiData[(int)EquiTypeName.EXSWORD].TypeNameJp = "EXSWORD";
            EquiData[(int)EquiTypeName.EXSWORD].EquiType = EquiTypeName.EXSWORD;
            EquiData[(int)EquiTypeName.EXSWORD].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.EXSWORD].EquiNumSub = new 装備箇所[] { 装備箇所.左手, 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[(int)EquiTypeName.EXSWORD].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.FACEBODYSUIT].TypeName = "FACEBODYSUIT";
            EquiData[(int)EquiTypeName.FACEBODYSUIT].TypeNameJp = "フェイルボディスーツ";
            EquiData[(int)EquiTypeName.FACEBODYSUIT].EquiType = EquiTypeName.FACEBODYSUIT;
            EquiData[(int)EquiTypeName.FACEBODYSUIT].EquiNum = 装備箇所.上半身;
            EquiData[(int)EquiTypeName.FACEBODYSUIT].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.顔, 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[(int)EquiTypeName.FACEBODYSUIT].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.FULLFACE].TypeName = "FULLFACE";
            EquiData[(int)EquiTypeName.FULLFACE].TypeNameJp = "フルフェイス";
            EquiData[(int)EquiTypeName.FULLFACE].EquiType = EquiTypeName.FULLFACE;
            EquiData[(int)EquiTypeName.FULLFACE].EquiNum = 装備箇所.頭;
            // Also fills 顔, so a FULLFACE item empties the face slot when set.
            EquiData[(int)EquiTypeName.FULLFACE].EquiNumSub = new 装備箇所[] { 装備箇所.顔 };
            EquiData[(int)EquiTypeName.FULLFACE].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.GUN].TypeName = "GUN";
            EquiData[(int)EquiTypeName.GUN].TypeNameJp = "銃";
            EquiData[(int)EquiTypeName.GUN].EquiType = EquiTypeName.GUN;
            EquiData[(int)EquiTypeName.GUN].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.GUN].EquiNumSub = new 装備箇所[] { 装備箇所.左手 };
            EquiData[(int)EquiTypeName.GUN].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.HALFBOOTS].TypeName = "HALFBOOTS";
            EquiData[(int)EquiTypeName.HALFBOOTS].TypeNameJp = "ハーフブーツ";
            EquiData[(int)EquiTypeName.HALFBOOTS].EquiType = EquiTypeName.HALFBOOTS;
            EquiData[(int)EquiTypeName.HALFBOOTS].EquiNum = 装備箇所.靴;
            // Empties 下半身 when set, provided it is a main slot; SetEqui enforces the reverse when
            // something is set into 下半身.
            EquiData[(int)EquiTypeName.HALFBOOTS].EquiNumExc = new 装備箇所[] { 装備箇所.下半身 };
            EquiData[(int)EquiTypeName.HALFBOOTS].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.HAMMER].TypeName = "HAMMER";
            EquiData[(int)EquiTypeName.HAMMER].TypeNameJp = "ハンマー";
            EquiData[(int)EquiTypeName.HAMMER].EquiType = EquiTypeName.HAMMER;
            EquiData[(int)EquiTypeName.HAMMER].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.HAMMER].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.HANDBAG].TypeName = "HANDBAG";
            EquiData[(int)EquiTypeName.HANDBAG].TypeNameJp = "ハンドバッグ";
            EquiData[(int)EquiTypeName.HANDBAG].EquiType = EquiTypeName.HANDBAG;
            EquiData[(int)EquiTypeName.HANDBAG].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.HANDBAG].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.HELM].TypeName = "HELM";
            EquiData[(int)EquiTypeName.HELM].TypeNameJp = "頭部防具";
            EquiData[(int)EquiTypeName.HELM].EquiType = EquiTypeName.HELM;
            EquiData[(int)EquiTypeName.HELM].EquiNum = 装備箇所.頭;
            EquiData[(int)EquiTypeName.HELM].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.JOINT_SYMBOL].TypeName = "JOINT_SYMBOL";
            EquiData[(int)EquiTypeName.JOINT_SYMBOL].TypeNameJp = "シンボル";
            EquiData[(int)EquiTypeName.JOINT_SYMBOL].EquiType = EquiTypeName.JOINT_SYMBOL;
            EquiData[(int)EquiTypeName.JOINT_SYMBOL].EquiNum = 装備箇所.胸;
            EquiData[(int)EquiTypeName.JOINT_SYMBOL].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.LEFT_HANDBAG].TypeName = "LEFT_HANDBAG";
            EquiData[(int)EquiTypeName.LEFT_HANDBAG].TypeNameJp = "左手用ハンドバッグ";
            EquiData[(int)EquiTypeName.LEFT_HANDBAG].EquiType = EquiTypeName.LEFT_HANDBAG;
            EquiData[(int)EquiTypeName.LEFT_HANDBAG].EquiNum = 装備箇所.左手;
            EquiData[(int)EquiTypeName.LEFT_HANDBAG].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.LONGBOOTS].TypeName = "LONGBOOTS";
            EquiData[(int)EquiTypeName.LONGBOOTS].TypeNameJp = "ロングブーツ";
            EquiData[(int)EquiTypeName.LONGBOOTS].EquiType = EquiTypeName.LONGBOOTS;
            EquiData[(int)EquiTypeName.LONGBOOTS].EquiNum = 装備箇所.靴;
            // Takes 下半身 as an extra slot, so the lower-body item is replaced instead of excluded.
            EquiData[(int)EquiTypeName.LONGBOOTS].EquiNumSub = new 装備箇所[] { 装備箇所.下半身 };
            EquiData[(int)EquiTypeName.LONGBOOTS].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.ONEPIECE].TypeName = "ONEPIECE";
            EquiData[(int)EquiTypeName.ONEPIECE].TypeNameJp = "ワンピース";
            EquiData[(int)EquiTypeName.ONEPIECE].EquiType = EquiTypeName.ONEPIECE;
            EquiData[(int)EquiTypeName.ONEPIECE].EquiNum = 装備箇所.上半身;
            EquiData[(int)EquiTypeName.ONEPIECE].EquiNumSub = new 装備箇所[] { 装備箇所.下半身 };
            EquiData[(int)EquiTypeName.ONEPIECE].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.OVERALLS].TypeName = "OVERALLS";
            EquiData[(int)EquiTypeName.OVERALLS].TypeNameJp = "つなぎ";
            EquiData[(int)EquiTypeName.OVERALLS].EquiType = EquiTypeName.OVERALLS;
            EquiData[(int)EquiTypeName.OVERALLS].EquiNum = 装備箇所.上半身;
            EquiData[(int)EquiTypeName.OVERALLS].EquiNumSub = new 装備箇所[] { 装備箇所.下半身 };
            // Fills 下半身 as an extra slot and empties 靴 through the exclusion list.
            EquiData[(int)EquiTypeName.OVERALLS].EquiNumExc = new 装備箇所[] { 装備箇所.靴 };
            EquiData[(int)EquiTypeName.OVERALLS].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.RAPIER].TypeName = "RAPIER";
            EquiData[(int)EquiTypeName.RAPIER].TypeNameJp = "レイピア";
            EquiData[(int)EquiTypeName.RAPIER].EquiType = EquiTypeName.RAPIER;
            EquiData[(int)EquiTypeName.RAPIER].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.RAPIER].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.RIDE_PET_ROBOT].TypeName = "RIDE_PET_ROBOT";
            EquiData[(int)EquiTypeName.RIDE_PET_ROBOT].TypeNameJp = "パートナー";
            EquiData[(int)EquiTypeName.RIDE_PET_ROBOT].EquiType = EquiTypeName.RIDE_PET_ROBOT;
            EquiData[(int)EquiTypeName.RIDE_PET_ROBOT].EquiNum = 装備箇所.パートナー;
            EquiData[(int)EquiTypeName.RIDE_PET_ROBOT].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.RIFLE].TypeName = "RIFLE";
            EquiData[(int)EquiTypeName.RIFLE].TypeNameJp = "ライフル";
            EquiData[(int)EquiTypeName.RIFLE].EquiType = EquiTypeName.RIFLE;
            EquiData[(int)EquiTypeName.RIFLE].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.RIFLE].EquiNumSub = new 装備箇所[] { 装備箇所.左手 };
            EquiData[(int)EquiTypeName.RIFLE].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.ROPE].TypeName = "ROPE";
            EquiData[(int)EquiTypeName.ROPE].TypeNameJp = "鞭";
            EquiData[(int)EquiTypeName.ROPE].EquiType = EquiTypeName.ROPE;
            EquiData[(int)EquiTypeName.ROPE].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.ROPE].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.SHIELD].TypeName = "SHIELD";
            EquiData[(int)EquiTypeName.SHIELD].TypeNameJp = "盾";
            EquiData[(int)EquiTypeName.SHIELD].EquiType = EquiTypeName.SHIELD;
            EquiData[(int)EquiTypeName.SHIELD].EquiNum = 装備箇所.左手;
            EquiData[(int)EquiTypeName.SHIELD].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.SHOES].TypeName = "SHOES";
            EquiData[(int)EquiTypeName.SHOES].TypeNameJp = "シューズ";
            EquiData[(int)EquiTypeName.SHOES].EquiType = EquiTypeName.SHOES;
            EquiData[(int)EquiTypeName.SHOES].EquiNum = 装備箇所.靴;
            EquiData[(int)EquiTypeName.SHOES].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.SHORT_SWORD].TypeName = "SHORT_SWORD";
            EquiData[(int)EquiTypeName.SHORT_SWORD].TypeNameJp = "短剣";
            EquiData[(int)EquiTypeName.SHORT_SWORD].EquiType = EquiTypeName.SHORT_SWORD;
            EquiData[(int)EquiTypeName.SHORT_SWORD].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.SHORT_SWORD].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.SLACKS].TypeName = "SLACKS";
            EquiData[(int)EquiTypeName.SLACKS].TypeNameJp = "スラックス";
            EquiData[(int)EquiTypeName.SLACKS].EquiType = EquiTypeName.SLACKS;
            EquiData[(int)EquiTypeName.SLACKS].EquiNum = 装備箇所.下半身;
            EquiData[(int)EquiTypeName.SLACKS].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.SOCKS].TypeName = "SOCKS";
            EquiData[(int)EquiTypeName.SOCKS].TypeNameJp = "靴下";
            EquiData[(int)EquiTypeName.SOCKS].EquiType = EquiTypeName.SOCKS;
            EquiData[(int)EquiTypeName.SOCKS].EquiNum = 装備箇所.靴下;
            EquiData[(int)EquiTypeName.SOCKS].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.SPEAR].TypeName = "SPEAR";
            EquiData[(int)EquiTypeName.SPEAR].TypeNameJp = "槍";
            EquiData[(int)EquiTypeName.SPEAR].EquiType = EquiTypeName.SPEAR;
            EquiData[(int)EquiTypeName.SPEAR].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.SPEAR].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.STAFF].TypeName = "STAFF";
            EquiData[(int)EquiTypeName.STAFF].TypeNameJp = "杖";
            EquiData[(int)EquiTypeName.STAFF].EquiType = EquiTypeName.STAFF;
            EquiData[(int)EquiTypeName.STAFF].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.STAFF].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.STRINGS].TypeName = "STRINGS";
            EquiData[(int)EquiTypeName.STRINGS].TypeNameJp = "弦楽器";
            EquiData[(int)EquiTypeName.STRINGS].EquiType = EquiTypeName.STRINGS;
            EquiData[(int)EquiTypeName.STRINGS].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.STRINGS].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.SWORD].TypeName = "SWORD";
            EquiData[(int)EquiTypeName.SWORD].TypeNameJp = "剣";
            EquiData[(int)EquiTypeName.SWORD].EquiType = EquiTypeName.SWORD;
            EquiData[(int)EquiTypeName.SWORD].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.SWORD].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.THROW].TypeName = "THROW";
            EquiData[(int)EquiTypeName.THROW].TypeNameJp = "投擲";
            EquiData[(int)EquiTypeName.THROW].EquiType = EquiTypeName.THROW;
            EquiData[(int)EquiTypeName.THROW].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.THROW].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.WEDDING].TypeName = "WEDDING";
            EquiData[(int)EquiTypeName.WEDDING].TypeNameJp = "ウェディング";
            EquiData[(int)EquiTypeName.WEDDING].EquiType = EquiTypeName.WEDDING;
            EquiData[(int)EquiTypeName.WEDDING].EquiNum = 装備箇所.上半身;
            // Also fills both hands, so weapons held in 右手 or 左手 are removed when this is set.
            EquiData[(int)EquiTypeName.WEDDING].EquiNumSub = new 装備箇所[] { 装備箇所.右手, 装備箇所.左手, 装備箇所.下半身, 装備箇所.靴, 装備箇所.靴下 };
            EquiData[(int)EquiTypeName.WEDDING].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.RIDE_PARTNER].TypeName = "RIDE_PARTNER";
            EquiData[(int)EquiTypeName.RIDE_PARTNER].TypeNameJp = "騎乗パートナー";
            EquiData[(int)EquiTypeName.RIDE_PARTNER].EquiType = EquiTypeName.RIDE_PARTNER;
            EquiData[(int)EquiTypeName.RIDE_PARTNER].EquiNum = 装備箇所.パートナー;
            EquiData[(int)EquiTypeName.RIDE_PARTNER].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.PARTNER].TypeName = "PARTNER";
            EquiData[(int)EquiTypeName.PARTNER].TypeNameJp = "パートナー";
            EquiData[(int)EquiTypeName.PARTNER].EquiType = EquiTypeName.PARTNER;
            EquiData[(int)EquiTypeName.PARTNER].EquiNum = 装備箇所.パートナー;
            EquiData[(int)EquiTypeName.PARTNER].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.EFFECT].TypeName = "EFFECT";
            EquiData[(int)EquiTypeName.EFFECT].TypeNameJp = "エフェクト";
            EquiData[(int)EquiTypeName.EFFECT].EquiType = EquiTypeName.EFFECT;
            EquiData[(int)EquiTypeName.EFFECT].EquiNum = 装備箇所.エフェクト;
            EquiData[(int)EquiTypeName.EFFECT].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.HEARSTYLE].TypeName = "HEARSTYLE";
            EquiData[(int)EquiTypeName.HEARSTYLE].TypeNameJp = "紹介状";
            EquiData[(int)EquiTypeName.HEARSTYLE].EquiType = EquiTypeName.HEARSTYLE;
            EquiData[(int)EquiTypeName.HEARSTYLE].EquiNum = 装備箇所.髪型;
            EquiData[(int)EquiTypeName.HEARSTYLE].Type = new TypeIndexName[] { TypeIndexName.chara };

            EquiData[(int)EquiTypeName.PARTS_HEAD].TypeName = "PARTS_HEAD";
            EquiData[(int)EquiTypeName.PARTS_HEAD].TypeNameJp = "ＤＥＭヘッドパーツ";
            EquiData[(int)EquiTypeName.PARTS_HEAD].EquiType = EquiTypeName.PARTS_HEAD;
            EquiData[(int)EquiTypeName.PARTS_HEAD].EquiNum = 装備箇所.頭;
            // With DemPartsFlag set, GetEquiNum("PARTS_HEAD") returns 頭 only when dem is true and
            // 該当なし otherwise.
            EquiData[(int)EquiTypeName.PARTS_HEAD].DemPartsFlag = true;
            EquiData[(int)EquiTypeName.PARTS_HEAD].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[(int)EquiTypeName.PARTS_BODY].TypeName = "PARTS_BODY";
            EquiData[(int)EquiTypeName.PARTS_BODY].TypeNameJp = "ＤＥＭボディパーツ";
            EquiData[(int)EquiTypeName.PARTS_BODY].EquiType = EquiTypeName.PARTS_BODY;
            EquiData[(int)EquiTypeName.PARTS_BODY].EquiNum = 装備箇所.上半身;
            EquiData[(int)EquiTypeName.PARTS_BODY].DemPartsFlag = true;
            EquiData[(int)EquiTypeName.PARTS_BODY].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[(int)EquiTypeName.PARTS_LEG].TypeName = "PARTS_LEG";
            EquiData[(int)EquiTypeName.PARTS_LEG].TypeNameJp = "ＤＥＭレッグパーツ";
            EquiData[(int)EquiTypeName.PARTS_LEG].EquiType = EquiTypeName.PARTS_LEG;
            EquiData[(int)EquiTypeName.PARTS_LEG].EquiNum = 装備箇所.下半身;
            EquiData[(int)EquiTypeName.PARTS_LEG].DemPartsFlag = true;
            EquiData[(int)EquiTypeName.PARTS_LEG].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[(int)EquiTypeName.PARTS_BLOW].TypeName = "PARTS_BLOW";
            EquiData[(int)EquiTypeName.PARTS_BLOW].TypeNameJp = "ＤＥＭアームパーツ（叩）";
            EquiData[(int)EquiTypeName.PARTS_BLOW].EquiType = EquiTypeName.PARTS_BLOW;
            EquiData[(int)EquiTypeName.PARTS_BLOW].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.PARTS_BLOW].DemPartsFlag = true;
            EquiData[(int)EquiTypeName.PARTS_BLOW].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[(int)EquiTypeName.PARTS_SLASH].TypeName = "PARTS_SLASH";
            EquiData[(int)EquiTypeName.PARTS_SLASH].TypeNameJp = "ＤＥＭアームパーツ（斬）";
            EquiData[(int)EquiTypeName.PARTS_SLASH].EquiType = EquiTypeName.PARTS_SLASH;
            EquiData[(int)EquiTypeName.PARTS_SLASH].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.PARTS_SLASH].DemPartsFlag = true;
            EquiData[(int)EquiTypeName.PARTS_SLASH].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[(int)EquiTypeName.PARTS_STAB].TypeName = "PARTS_STAB";
            EquiData[(int)EquiTypeName.PARTS_STAB].TypeNameJp = "ＤＥＭアームパーツ（突）";
            EquiData[(int)EquiTypeName.PARTS_STAB].EquiType = EquiTypeName.PARTS_STAB;
            EquiData[(int)EquiTypeName.PARTS_STAB].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.PARTS_STAB].DemPartsFlag = true;
            EquiData[(int)EquiTypeName.PARTS_STAB].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[(int)EquiTypeName.PARTS_LONGRANGE].TypeName = "PARTS_LONGRANGE";
            EquiData[(int)EquiTypeName.PARTS_LONGRANGE].TypeNameJp = "ＤＥＭアームパーツ（遠距離）";
            EquiData[(int)EquiTypeName.PARTS_LONGRANGE].EquiType = EquiTypeName.PARTS_LONGRANGE;
            EquiData[(int)EquiTypeName.PARTS_LONGRANGE].EquiNum = 装備箇所.右手;
            EquiData[(int)EquiTypeName.PARTS_LONGRANGE].DemPartsFlag = true;
            EquiData[(int)EquiTypeName.PARTS_LONGRANGE].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[(int)EquiTypeName.PARTS_BACK].TypeName = "PARTS_BACK";
            EquiData[(int)EquiTypeName.PARTS_BACK].TypeNameJp = "ＤＥＭバックパーツ";
            EquiData[(int)EquiTypeName.PARTS_BACK].EquiType = EquiTypeName.PARTS_BACK;
            EquiData[(int)EquiTypeName.PARTS_BACK].EquiNum = 装備箇所.背中;
            EquiData[(int)EquiTypeName.PARTS_BACK].DemPartsFlag = true;
            EquiData[(int)EquiTypeName.PARTS_BACK].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[(int)EquiTypeName.SETPARTS_BLOW].TypeName = "SETPARTS_BLOW";
            EquiData[(int)EquiTypeName.SETPARTS_BLOW].TypeNameJp = "ＤＥＭセットパーツ（叩）";
            EquiData[(int)EquiTypeName.SETPARTS_BLOW].EquiType = EquiTypeName.SETPARTS_BLOW;
            EquiData[(int)EquiTypeName.SETPARTS_BLOW].EquiNum = 装備箇所.上半身;
            EquiData[(int)EquiTypeName.SETPARTS_BLOW].DemPartsFlag = true;
            // Each set-part row fills 上半身 plus 頭, 下半身, 背中 and 右手, replacing the separate DEM parts
            // in those slots.
            EquiData[(int)EquiTypeName.SETPARTS_BLOW].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.下半身, 装備箇所.背中, 装備箇所.右手 };
            EquiData[(int)EquiTypeName.SETPARTS_BLOW].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[(int)EquiTypeName.SETPARTS_STAB].TypeName = "SETPARTS_STAB";
            EquiData[(int)EquiTypeName.SETPARTS_STAB].TypeNameJp = "ＤＥＭセットパーツ（突）";
            EquiData[(int)EquiTypeName.SETPARTS_STAB].EquiType = EquiTypeName.SETPARTS_STAB;
            EquiData[(int)EquiTypeName.SETPARTS_STAB].EquiNum = 装備箇所.上半身;
            EquiData[(int)EquiTypeName.SETPARTS_STAB].DemPartsFlag = true;
            EquiData[(int)EquiTypeName.SETPARTS_STAB].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.下半身, 装備箇所.背中, 装備箇所.右手 };
            EquiData[(int)EquiTypeName.SETPARTS_STAB].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[(int)EquiTypeName.SETPARTS_SLASH].TypeName = "SETPARTS_SLASH";
            EquiData[(int)EquiTypeName.SETPARTS_SLASH].TypeNameJp = "ＤＥＭセットパーツ（斬）";
            EquiData[(int)EquiTypeName.SETPARTS_SLASH].EquiType = EquiTypeName.SETPARTS_SLASH;
            EquiData[(int)EquiTypeName.SETPARTS_SLASH].EquiNum = 装備箇所.上半身;
            EquiData[(int)EquiTypeName.SETPARTS_SLASH].DemPartsFlag = true;
            EquiData[(int)EquiTypeName.SETPARTS_SLASH].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.下半身, 装備箇所.背中, 装備箇所.右手 };
            EquiData[(int)EquiTypeName.SETPARTS_SLASH].Type = new TypeIndexName[] { TypeIndexName.dem };

            EquiData[(int)EquiTypeName.SETPARTS_LONGRANGE].TypeName = "SETPARTS_LONGRANGE";
            EquiData[(int)EquiTypeName.SETPARTS_LONGRANGE].TypeNameJp = "ＤＥＭセットパーツ（遠距離）";
            EquiData[(int)EquiTypeName.SETPARTS_LONGRANGE].EquiType = EquiTypeName.SETPARTS_LONGRANGE;
            EquiData[(int)EquiTypeName.SETPARTS_LONGRANGE].EquiNum = 装備箇所.上半身;
            EquiData[(int)EquiTypeName.SETPARTS_LONGRANGE].DemPartsFlag = true;
            EquiData[(int)EquiTypeName.SETPARTS_LONGRANGE].EquiNumSub = new 装備箇所[] { 装備箇所.頭, 装備箇所.下半身, 装備箇所.背中, 装備箇所.右手 };
            EquiData[(int)EquiTypeName.SETPARTS_LONGRANGE].Type = new TypeIndexName[] { TypeIndexName.dem };


            // Name lookup keyed by TypeName; a later row with the same name would replace an
            // earlier one in the dictionary.
            EquiNum = new Dictionary<string, EquiData>();
            for (int i = 0; i < EquiData.Length; i++)
            {
                EquiNum[EquiData[i].TypeName] = EquiData[i];
            }

            // One list per TypeIndexName member, indexed by the member's value; rows are collected
            // in EquiData array order.
            int atariMax = Enum.GetNames(typeof(TypeIndexName)).Length;
            ClassComboBoxItemData = new ClassComboBoxItem[atariMax];

            for (int i = 0; i < atariMax; i++)
            {
                ClassComboBoxItemData[i] = new ClassComboBoxItem();

                List<string> typeName = new List<string>();
                List<string> typeNameJp = new List<string>();

                // E.g. for TypeIndexName.dem the list gets the ALL row and the PARTS_ and
                // SETPARTS_ rows; for monster it gets only the ALL row.
                for (int j = 0; j < EquiData.Length; j++)
                {
                    for (int k = 0; k < EquiData[j].Type.Length; k++)
                    {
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

        /// <summary>
        /// Filled by SetEquiData; indexed by TypeIndexName value.
        /// </summary>
        private ClassComboBoxItem[] ClassComboBoxItemData;

        /// <summary>
        /// num is a position in the array returned by GetTypeNameJps for the same category, so a
        /// selected display index maps straight to the internal name; indexes outside the lists
        /// throw.
        /// </summary>
        public string GetTypeName(int typeIndex, int num)
        {
            return ClassComboBoxItemData[typeIndex].TypeName[num];
        }

        /// <summary>
        /// Returns the stored array itself, so a caller that changes its elements changes the list.
        /// </summary>
        public string[] GetTypeNameJps(int typeIndex)
        {
            return ClassComboBoxItemData[typeIndex].TypeNameJp;
        }

        /// <summary>
        /// TypeName to row, built by SetEquiData.
        /// </summary>
        private Dictionary<string ,EquiData> EquiNum;

        /// <summary>
        /// Gives "" for a name not in the table.
        /// </summary>
        public string GetTypeNameJp(string name)
        {
            EquiData data;
            if (EquiNum.TryGetValue(name, out data))
            {
                return data.TypeNameJp;
            }
            return "";
        }

        /// <summary>
        /// Main slot for a type name, only when dem matches the row's DemPartsFlag: "SWORD" gives
        /// 右手 with dem false but 該当なし with dem true, and unknown names also give 該当なし.
        /// </summary>
        public 装備箇所 GetEquiNum(string name ,bool dem = false)
        {
            EquiData data;
            if (EquiNum.TryGetValue(name, out data))
            {
                if (dem == data.DemPartsFlag)
                {
                    return data.EquiNum;
                }
                return 装備箇所.該当なし;
            }
            return 装備箇所.該当なし;
        }

        /// <summary>
        /// Reads the stored type, so an extra slot reports its owner's type.
        /// </summary>
        public EquiTypeName GetEquiType(装備箇所 equiNum)
        {
            return ed.EquiType[(int)equiNum];
        }

        /// <summary>
        /// Occupied extra slots come back in parentheses, e.g. 下半身 under ONEPIECE gives
        /// "(ONEPIECE)"; an empty slot gives "NOTHING".
        /// </summary>
        public string GetEquiTypeName(装備箇所 equiNum)
        {
            if (ed.Root[(int)equiNum] != 装備箇所.該当なし)
            {
                if (ed.ItemId[(int)equiNum] != "")
                {
                    return "(" + ed.EquiType[(int)equiNum].ToString() + ")";
                }
            }
            return ed.EquiType[(int)equiNum].ToString();
        }

        /// <summary>
        /// Unknown names give NOTHING, which SetEqui treats as "no type": no clearing and no
        /// snapshot.
        /// </summary>
        public EquiTypeName GetEquiType(string name)
        {
            EquiData data;
            if (EquiNum.TryGetValue(name, out data))
            {
                return data.EquiType;
            }
            return EquiTypeName.NOTHING;
        }
    }
}
