/*
 * Builds, once at construction, a table of character-model entries keyed by id strings from three
 * sources in turn: the item table in MainForm.ItemData, the backpack list read by
 * ReadItempictaddBackCsv, and the hair styles returned by HairStyle. Four helper dictionaries
 * built first from partner_info.csv, itempict.csv, monsterpict.csv and item_spec_open.csv map each
 * file's first-column key to its row index. Each item row uses them to pick up its attribute
 * array, scale, partner type and the spec-open flag. Every record goes into DataDictionary, where
 * a later record with the same id replaces the earlier one, and every id is appended to AllId in
 * the order added. The accessors then read one field for an id and return a fixed fallback when
 * the id is unknown, and CheckId filters ids by sex and tribe.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MRB2PMX
{
    /// <summary>
    /// One entry's fields, filled by CharaDataClass from whichever source produced it; fields a
    /// source leaves unset keep the constructor or language defaults (null, false, 0).
    /// </summary>
    class CharaData
    {
        public string Name;
        public string TypeName;
        public string TypeNameJp;
        public bool Trans;
        public bool Male;
        public bool Female;
        public bool Emil;
        public bool Tytania;
        public bool Dominion;
        public bool Dem;
        public int Level;
        public bool[] Job;
        public bool[] JointJob;
        public string Motion;
        public string TwoHand;
        public float Scale { get; set; }
        /// <summary>
        /// Always 40 slots once set. Item and monster rows leave 0 and 1 blank and copy 2 to 39
        /// from the matching pict CSV row, backpack rows copy all 40, and hair entries fill only 6
        /// and 23.
        /// </summary>
        public string[] Attr;
        public string Memo;
        public string Payload;
        public string Capacity;
        public string EquipCapacity;
        public string RepairItem;
        /// <summary>
        /// Item-table entries hold the full row, with index 180 overwritten by the item_spec_open
        /// flag; hair entries build a 181-slot array and unmatched backpack rows an empty one.
        /// </summary>
        public string[] ItemPropertyData;
        public int PartnerType;

        /// <summary>
        /// Name and Memo start empty rather than null, and Scale and PartnerType start at 1 so
        /// entries without partner_info data still get a usable value.
        /// </summary>
        public CharaData()
        {
            this.Name = "";
            this.Memo = "";
            this.Scale = 1.0f;
            this.PartnerType = 1;
        }
    }

    class CharaDataClass
    {
        /// <summary>
        /// Last write wins for a repeated id, so a backpack or hair record can replace an item
        /// record with the same key.
        /// </summary>
        Dictionary<string, CharaData> DataDictionary = new Dictionary<string, CharaData>();
        /// <summary>
        /// Filled only at the end of the constructor, in insertion order, with one element per Add
        /// call.
        /// </summary>
        string[] AllId;

        /// <summary>
        /// Its Length sets the size of every Job array and how many item-table columns are read for
        /// it: with the 50 names here, columns 102 through 151.
        /// </summary>
        public static string[] JobName =
		{
			"ノービス",

			"ソードマン",
			"ブレイドマスター",
			"バウンティハンター",
			"フェンサー",
			"ナイト",
			"ダークストーカー",

			"スカウト",
			"アサシン",
			"コマンド",
			"アーチャ",
			"ストライカー",
			"ガンナー",

			"ウィザード",
			"ソーサラー",
			"セージ",
			"シャーマン",
			"エレメンタラー",
			"エンチャンター",

			"ウァテス",
			"ドルイド",
			"バード",
			"ウォーロック",
			"カバリスト",
			"ネクロマンサー",

			"タタラベ",
			"ブラスミス",
			"マシンナリー",
			"ファーマー",
			"アルケミスト",
			"マリオネスト",

			"レンジャー",
			"エクスプローラー",
			"トレジャーハンター",
			"マーチャント",
			"トレーダー",
			"ギャンブラー",

			"グラディエイター",
			"ガーディアン",
			"イレイザー",
			"ホークアイ",
			"フォースマスター",
			"アストラリスト",
			"カーディナル",
			"ソウルテイカー",
			"マエストロ",
			"ハーヴェスト",
			"ストライダー",
			"ロイヤルディーラー",
			"ジョーカー",
		};

        /// <summary>
        /// Every CSV and lookup it needs is local, so nothing outside DataDictionary and AllId
        /// survives the constructor.
        /// </summary>
        public CharaDataClass(EcoSearch Es, EcoChara Ec)
        {
            List<string> idList = new List<string>();

            // Maps column 0 of each partner_info row to its row index; if a key repeats, the later
            // row's index replaces the earlier one. The three maps below are built the same way.
            Csv TmpPartnerInfoCsv = new Csv(Es);
            TmpPartnerInfoCsv.ReadEcoCsv("partner_info.csv");
            Dictionary<string, int> PartnerInfoDic = new Dictionary<string,int>();
            {
                int listCount = TmpPartnerInfoCsv.row;
                for (int i = 0; i < listCount; i++)
                {
                    PartnerInfoDic[TmpPartnerInfoCsv.matrix[i, 0]] = i;
                }
            }

            Csv TmpItemPictInfoCsv = new Csv(Es);
            TmpItemPictInfoCsv.ReadEcoCsv("itempict.csv");
            Dictionary<string, int> ItemPictInfoDic = new Dictionary<string, int>();
            {
                int listCount = TmpItemPictInfoCsv.row;
                for (int i = 0; i < listCount; i++)
                {
                    ItemPictInfoDic[TmpItemPictInfoCsv.matrix[i, 0]] = i;
                }
            }

            Csv TmpMonsterPictInfoCsv = new Csv(Es);
            TmpMonsterPictInfoCsv.ReadEcoCsv("monsterpict.csv");
            Dictionary<string, int> MonsterPictInfoDic = new Dictionary<string, int>();
            // Declared outside the block because it is reused as the row count for each later
            // loop.
            int ListCount;
            {
                ListCount = TmpMonsterPictInfoCsv.row;
                for (int i = 0; i < ListCount; i++)
                {
                    MonsterPictInfoDic[TmpMonsterPictInfoCsv.matrix[i, 0]] = i;
                }
            }


            Csv TmpItemspecopenInfoCsv = new Csv(Es);
            TmpItemspecopenInfoCsv.ReadEcoCsv("item_spec_open.csv");
            Dictionary<string, int> ItemspecopenInfoDic = new Dictionary<string, int>();
            {
                int listCount = TmpItemspecopenInfoCsv.row;
                for (int i = 0; i < listCount; i++)
                {
                    ItemspecopenInfoDic[TmpItemspecopenInfoCsv.matrix[i, 0]] = i;
                }
            }

            // Walks every row of the item table; a row is kept only if it has an equip slot and a
            // picture row.
            ListCount = MainForm.ItemData.GetItemDataCount();
            //アイテム情報から作成
            for (int i = 0; i < ListCount; i++)
            {
                CharaData Cd = new CharaData();

                string type = MainForm.ItemData.GetItemDataToRow(i, 5); // TYPE
                // Rows for which GetEquiNum returns 該当なし for both flag values are skipped and get
                // no entry.
                if (Ec.GetEquiNum(type, false) != 装備箇所.該当なし ||
                    Ec.GetEquiNum(type, true) != 装備箇所.該当なし)
                {
                    //モデルは何か？
                    if (type == "PARTNER" ||
                        type == "RIDE_PET_ROBOT" ||
                        type == "RIDE_PARTNER")
                    {
                        // Partner-type items find their picture by the column-168 value; an item
                        // with no monsterpict row for it is dropped by the continue below.
                        string model = MainForm.ItemData.GetItemDataToRow(i, 168); // DISPLAYID
                        int row;
                        if (!MonsterPictInfoDic.TryGetValue(model, out row))
                        {
                            continue;
                        }

                        Cd.Attr = new string[40];
                        Cd.Attr[0] = "";
                        Cd.Attr[1] = "";
                        for (int j = 2; j < Cd.Attr.Length; j++)
                        {
                            Cd.Attr[j] = TmpMonsterPictInfoCsv.matrix[row, j];
                        }

                        // Reuses row for the partner_info index. When the model has no
                        // partner_info row, Scale and PartnerType keep the constructor's 1.
                        if (PartnerInfoDic.TryGetValue(model, out row))
                        {
                            float val;
                            // Column 3 is read with the invariant culture, so "1.5" gives 1.5
                            // whatever the system locale; text that does not parse falls back to
                            // 1.0.
                            if (!Single.TryParse(TmpPartnerInfoCsv.matrix[row, 3], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands,
                                System.Globalization.CultureInfo.InvariantCulture, out val))
                            {
                                val = 1.0f;
                            }
                            Cd.Scale = val;

                            int pt;
                            // Column 16 equal to 40 marks a robot; any other number, or text that
                            // does not parse (treated as 0), gives Normal.
                            if (!Int32.TryParse(TmpPartnerInfoCsv.matrix[row, 16], out pt))
                            {
                                pt = 0;
                            }

                            if (pt == 40)
                            {
                                Cd.PartnerType = (int)PartnerType.Robot;
                            }
                            else
                            {
                                Cd.PartnerType = (int)PartnerType.Normal;
                            }
                        }
                    }
                    else
                    {
                        // Other items look up column 1 in itempict first and fall back to
                        // monsterpict; with neither match the item is skipped.
                        string model = MainForm.ItemData.GetItemDataToRow(i, 1); // MODELID
                        int row;
                        if (ItemPictInfoDic.TryGetValue(model, out row))
                        {
                            Cd.Attr = new string[40];
                            Cd.Attr[0] = "";
                            Cd.Attr[1] = "";
                            for (int j = 2; j < Cd.Attr.Length; j++)
                            {
                                Cd.Attr[j] = TmpItemPictInfoCsv.matrix[row, j];
                            }
                        }
                        else
                        {
                            if (!MonsterPictInfoDic.TryGetValue(model, out row))
                            {
                                continue;
                            }
                            Cd.Attr = new string[40];
                            Cd.Attr[0] = "";
                            Cd.Attr[1] = "";
                            for (int j = 2; j < Cd.Attr.Length; j++)
                            {
                                Cd.Attr[j] = TmpMonsterPictInfoCsv.matrix[row, j];
                            }
                        }
                    }

                    string id = MainForm.ItemData.GetItemDataToRow(i, 0); // ID
                    Cd.Name = MainForm.ItemData.GetItemDataToRow(i, 3); // NAME
                    Cd.Payload = MainForm.ItemData.GetItemDataToRow(i, 7); // PAYLOAD
                    Cd.Capacity = MainForm.ItemData.GetItemDataToRow(i, 8); // CAPACITY
                    Cd.EquipCapacity = MainForm.ItemData.GetItemDataToRow(i, 9); // EQUIP_CAPACITY
                    Cd.TypeName = type;
                    Cd.TypeNameJp = Ec.GetTypeNameJp(Cd.TypeName);
                    Cd.RepairItem = MainForm.ItemData.GetItemDataToRow(i, 11); // ITEM_REPAIR_CODE
                    // Only the exact string "1" counts as true here and in the CheckString calls
                    // that follow.
                    Cd.Trans = (MainForm.ItemData.GetItemDataToRow(i, 93) == "1") ? true : false; // TRANS
                    Cd.Male = CheckString(MainForm.ItemData.GetItemDataToRow(i, 90)); // MALE
                    Cd.Female = CheckString(MainForm.ItemData.GetItemDataToRow(i, 91)); // FEMALE
                    Cd.Emil = CheckString(MainForm.ItemData.GetItemDataToRow(i, 86)); // EMIL
                    Cd.Tytania = CheckString(MainForm.ItemData.GetItemDataToRow(i, 87)); // TYTANIA
                    Cd.Dominion = CheckString(MainForm.ItemData.GetItemDataToRow(i, 88)); // DOMINION
                    Cd.Dem = CheckString(MainForm.ItemData.GetItemDataToRow(i, 89)); // DEM
                    // int.Parse throws on a non-integer LEVEL cell, which ends the whole
                    // constructor rather than skipping the row.
                    Cd.Level = int.Parse(MainForm.ItemData.GetItemDataToRow(i, 92)); // LEVEL

                    Cd.Job = new bool[JobName.Length];
                    for (int j = 0; j < JobName.Length; j++)
                    {
                        // Unlike CheckString, any value other than "0" counts as allowed,
                        // including an empty cell.
                        Cd.Job[j] = (MainForm.ItemData.GetItemDataToRow(i, 102 + j) == "0") ? false : true;
                    }
                    Cd.JointJob = new bool[2];
                    for (int j = 0; j < Cd.JointJob.Length; j++)
                    {
                        // Reads the two columns 160 and 161.
                        Cd.JointJob[j] = (MainForm.ItemData.GetItemDataToRow(i, 160 + j) == "0") ? false : true;
                    }

                    Cd.Motion = MainForm.ItemData.GetItemDataToRow(i, 169); //DISPLAYID
                    Cd.TwoHand = MainForm.ItemData.GetItemDataToRow(i, 18); // TWOHAND
                    Cd.Memo = MainForm.ItemData.GetItemDataToRow(i, 175); // ICON_CAPTION
                    // The spec-open flag below is written into index 180 of this row array, so the
                    // row must have at least 181 cells.
                    Cd.ItemPropertyData = MainForm.ItemData.GetItemDataToRow(i);

                    {
                        int row;
                        // Looked up by the item id (column 0), not by model, so the flag reflects
                        // whether the item itself is listed in item_spec_open.csv.
                        if (ItemspecopenInfoDic.TryGetValue(id, out row))
                        {
                            Cd.ItemPropertyData[180] = "1";
                        }
                        else
                        {
                            Cd.ItemPropertyData[180] = "0";
                        }
                    }

                    // Only rows that passed the slot check and found a picture reach this point.
                    DataDictionary[id] = Cd;
                    idList.Add(id);
                }
            }

            //背負袋情報から作成
            {
                Csv TmpItempictInfoCsv = new Csv(Es);
                // Backpack rows whose item code also appears in itempict and the item table take
                // their fields from the item table; all others become plain BACKPACK entries.
                TmpItempictInfoCsv.ReadItempictaddBackCsv();
                ListCount = TmpItempictInfoCsv.row;
                for (int i = 0; i < ListCount; i++)
                {
                    CharaData Cd = new CharaData();
                    Cd.Attr = new string[40];
                    for (int j = 0; j < Cd.Attr.Length; j++)
                    {
                        // Cells the CSV leaves null become empty strings, so all 40 Attr slots are
                        // non-null for backpack entries.
                        Cd.Attr[j] = TmpItempictInfoCsv.matrix[i, j];
                        if (Cd.Attr[j] == null)
                        {
                            Cd.Attr[j] = "";
                        }
                    }

                    // Column 0 of the backpack row is both the itempict key and the fallback
                    // dictionary id.
                    string itemCode = Cd.Attr[0];

                    int row;
                    // The second assignment runs only when the itempict lookup succeeds, so inside
                    // the branch row holds the item-table row from GetIdToRow, not the itempict
                    // index.
                    if (ItemPictInfoDic.TryGetValue(itemCode, out row) && (row = MainForm.ItemData.GetIdToRow(itemCode)) != -1)
                    {
                        // The item table's row of itemCode.
                        string id = MainForm.ItemData.GetItemDataToRow(row, 0); // ID
                        Cd.Name = MainForm.ItemData.GetItemDataToRow(row, 3); // NAME
                        Cd.TypeName = MainForm.ItemData.GetItemDataToRow(row, 5); // TYPE
                        Cd.TypeNameJp = Ec.GetTypeNameJp(Cd.TypeName);
                        Cd.Male = CheckString(MainForm.ItemData.GetItemDataToRow(row, 90)); // MALE
                        Cd.Female = CheckString(MainForm.ItemData.GetItemDataToRow(row, 91)); // FEMALE
                        Cd.Emil = CheckString(MainForm.ItemData.GetItemDataToRow(row, 86)); // EMIL
                        Cd.Tytania = CheckString(MainForm.ItemData.GetItemDataToRow(row, 87)); // TYTANIA
                        Cd.Dominion = CheckString(MainForm.ItemData.GetItemDataToRow(row, 88)); // DOMINION
                        Cd.Dem = CheckString(MainForm.ItemData.GetItemDataToRow(row, 89)); // DEM
                        Cd.Level = int.Parse(MainForm.ItemData.GetItemDataToRow(row, 92)); // LEVEL

                        Cd.Job = new bool[JobName.Length];
                        for (int j = 0; j < JobName.Length; j++)
                        {
                            // Every job and both joint-job flags are set to true regardless of the
                            // item table's job columns. Trans, Payload, Capacity and Memo are not
                            // copied and keep their defaults.
                            Cd.Job[j] = true;
                        }
                        Cd.JointJob = new bool[2];
                        for (int j = 0; j < Cd.JointJob.Length; j++)
                        {
                            Cd.JointJob[j] = true;
                        }
                        Cd.Motion = MainForm.ItemData.GetItemDataToRow(row, 169); //DISPLAYID
                        Cd.TwoHand = MainForm.ItemData.GetItemDataToRow(row, 18); // TWOHAND
                        Cd.ItemPropertyData = MainForm.ItemData.GetItemDataToRow(row);

                        // If the item loop already stored this id, this record replaces it,
                        // keeping the backpack row's Attr instead of the item-picture copy.
                        DataDictionary[id] = Cd;
                        idList.Add(id); 
                    }
                    else
                    {
                        // Unmatched backpack rows become generic entries open to every sex, tribe
                        // and job, at level 1, named from CSV column 1.
                        Cd.TypeName = "BACKPACK";
                        Cd.TypeNameJp = Ec.GetTypeNameJp(Cd.TypeName);
                        Cd.Name = TmpItempictInfoCsv.matrix[i, 1];
                        Cd.Male = true;
                        Cd.Female = true;
                        Cd.Emil = true;
                        Cd.Tytania = true;
                        Cd.Dominion = true;
                        Cd.Dem = true;
                        Cd.Level = 1;

                        Cd.Job = new bool[JobName.Length];
                        for (int j = 0; j < JobName.Length; j++)
                        {
                            Cd.Job[j] = true;
                        }

                        Cd.JointJob = new bool[2];
                        for (int j = 0; j < Cd.JointJob.Length; j++)
                        {
                            Cd.JointJob[j] = true;
                        }

                        Cd.Motion = "0";
                        Cd.TwoHand = "0";
                        // Empty rather than null, so GetItemProperty callers get a zero-length
                        // array for these ids.
                        Cd.ItemPropertyData = new string[0];

                        DataDictionary[itemCode] = Cd;
                        idList.Add(itemCode);
                    }
                }
            }


            //ヘアスタイル情報から作成
            {
                // Hair entries come last, so a hair id equal to an earlier id replaces that
                // record.
                HairStyle Hs = new HairStyle(Es);
                HairData[] hairInfo = Hs.GetHairStyle();
                ListCount = hairInfo.Length;

                for (int i = 0; i < ListCount; i++)
                {
                    CharaData Cd = new CharaData();
                    Cd.Attr = new string[40];
                    for (int j = 0; j < Cd.Attr.Length; j++)
                    {
                        Cd.Attr[j] = "";
                    }

                    string id = hairInfo[i].Id;

                    Cd.Name = hairInfo[i].Name;
                    // The type string "HEARSTYLE" is stored as written and passed to GetTypeNameJp
                    // like the other type names.
                    Cd.TypeName = "HEARSTYLE";
                    Cd.TypeNameJp = Ec.GetTypeNameJp(Cd.TypeName);

                    Cd.Attr[6] = hairInfo[i].HairStyle;
                    Cd.Attr[23] = hairInfo[i].Option;
                    {
                        int SexNumber = hairInfo[i].Sex;
                        // Sex code 1 allows male only and 2 female only; 3 and any other value
                        // allow both. These are the same codes GetSex returns.
                        switch (SexNumber)
                        {
                            case 1: //男
                                Cd.Male = true;
                                Cd.Female = false;
                                break;
                            case 2: //女
                                Cd.Male = false;
                                Cd.Female = true;
                                break;
                            case 3: //両
                            default:
                                Cd.Male = true;
                                Cd.Female = true;
                                break;
                        }
                    }
                    Cd.Emil = true;
                    Cd.Tytania = true;
                    Cd.Dominion = true;
                    Cd.Dem = true;
                    Cd.Level = 1;

                    Cd.Job = new bool[JobName.Length];
                    for (int j = 0; j < JobName.Length; j++)
                    {
                        Cd.Job[j] = true;
                    }

                    Cd.JointJob = new bool[2];
                    for (int j = 0; j < Cd.JointJob.Length; j++)
                    {
                        Cd.JointJob[j] = true;
                    }

                    Cd.Motion = "0";
                    Cd.TwoHand = "0";
                    Cd.Memo = hairInfo[i].Propety;
                    // 181 cells all "0", so index 180 exists as it does for item rows. Indexes 3,
                    // 5 and 175 take the name, type and property text, matching the NAME, TYPE and
                    // ICON_CAPTION columns read for items.
                    Cd.ItemPropertyData = new string[181];
                    for (int j = 0; j < Cd.ItemPropertyData.Length; j++)
                    {
                        Cd.ItemPropertyData[j] = "0";
                    }
                    Cd.ItemPropertyData[3] = hairInfo[i].Name;
                    Cd.ItemPropertyData[5] = Cd.TypeName;
                    Cd.ItemPropertyData[17] = "1";
                    Cd.ItemPropertyData[175] = hairInfo[i].Propety;

                    DataDictionary[id] = Cd;
                    idList.Add(id);
                }
            }

            // Holds every id added, in order. An id added by more than one source appears more
            // than once, although the dictionary keeps only the last record.
            AllId = idList.ToArray();
        }

        /// <summary>
        /// Unknown ids count as Normal.
        /// </summary>
        public int GetPartnerType(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.PartnerType;
            }
            return (int)PartnerType.Normal;
        }

        /// <summary>
        /// Only the exact string "1" is true; null, empty, "0" and "2" are all false.
        /// </summary>
        bool CheckString(string s)
        {
            if (s == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// "0" for an unknown id is the same value backpack and hair entries store.
        /// </summary>
        public string GetMotion(string id)  //主template
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.Motion;
            }
            return "0";
        }

        /// <summary>
        /// Returns empty both for an unknown id and for a record whose Name is null.
        /// </summary>
        public string GetName(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                if (Cd.Name == null)
                {
                    return "";
                }
                return Cd.Name;
            }
            return "";
        }

        /// <summary>
        /// Unknown ids give null here, while GetTypeNameJp gives an empty string.
        /// </summary>
        public string GetTypeName(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.TypeName;
            }
            return null;
        }
        public string GetTypeNameJp(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.TypeNameJp;
            }
            return "";
        }

        public bool IsTrans(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.Trans;
            }
            return false;
        }

        /// <summary>
        /// Returns the record's own array, so a caller that writes into it changes the stored
        /// entry; an unknown id gets a new all-false pair.
        /// </summary>
        public bool[] GetJointJob(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.JointJob;
            }
            return new bool[2];
        }

        /// <summary>
        /// True only when the stored TWOHAND text is exactly "1"; backpack and hair entries store
        /// "0".
        /// </summary>
        public bool IsTwoHand(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return CheckString(Cd.TwoHand);
            }
            return false;
        }

        public bool IsEmil(string id)  
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.Emil;
            }
            return false;
        }

        public bool IsTytania(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.Tytania;
            }
            return false;
        }

        public bool IsDominion(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.Dominion;
            }
            return false;
        }

        public bool IsDem(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.Dem;
            }
            return false;
        }

        /// <summary>
        /// A stored level of 0, and an unknown id, both report 1, so the result is never below 1
        /// unless a negative level was parsed.
        /// </summary>
        public int GetLevel(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                if (Cd.Level == 0)
                {
                    return 1;
                }
                return Cd.Level;
            }
            return 1;
        }

        /// <summary>
        /// Returns the stored array itself; an unknown id gets a new all-false array of
        /// JobName.Length entries.
        /// </summary>
        public bool[] Getjob(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.Job;
            }
            return new bool[JobName.Length];
        }

        public string GetItemCaption(string id)  
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.Memo;
            }
            return "";
        }

        /// <summary>
        /// May be the full item row, a 181-cell hair array or an empty array, so callers must check
        /// the length before indexing.
        /// </summary>
        public string[] GetItemProperty(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.ItemPropertyData;
            }
            return new string[0];
        }

        /// <summary>
        /// Encodes the flags as 3 for both, 1 for male only, 2 for female only and 0 for neither or
        /// an unknown id.
        /// </summary>
        public int GetSex(string id)   
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                if (Cd.Male && Cd.Female)
                {
                    return 3;
                }
                if (Cd.Male)
                {
                    return 1;
                }
                if (Cd.Female)
                {
                    return 2;
                }
            }
            return 0;
        }

        /// <summary>
        /// Only partner items with a parsable partner_info value differ from 1.0.
        /// </summary>
        public float GetScale(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.Scale;
            }
            return 1.0f;
        }

        /// <summary>
        /// Unknown ids give null, not an empty array.
        /// </summary>
        public string[] GetAttr(string id)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                return Cd.Attr;
            }
            return null;
        }
        /// <summary>
        /// Returns the internal array itself, not a copy.
        /// </summary>
        public string[] GetAllId()
        {
            return AllId;
        }

        /// <summary>
        /// Here sex uses 0 for male and 1 for female, unlike GetSex's 1/2/3, and any other sex
        /// value skips the sex test. Tribe -1 accepts any tribe, 0 to 3 test Emil, Tytania,
        /// Dominion and Dem, and any other tribe or an unknown id gives false. For example, sex 1
        /// and tribe 2 pass only when both Female and Dominion are true.
        /// </summary>
        public bool CheckId(string id, int sex, int tribe)
        {
            CharaData Cd;
            if (DataDictionary.TryGetValue(id, out Cd))
            {
                //性別チェック
                if (sex == 0 && Cd.Male == false) // 男性
                {
                    return false;
                }
                if (sex == 1 && Cd.Female == false) // 女性
                {
                    return false;
                }
                //種族チェック
                switch (tribe)
                {
                    case -1:
                        {
                            return true;
                        }
                    case 0:
                        {
                            if (Cd.Emil == false)
                            {
                                return false;
                            }
                        }
                        break;

                    case 1:
                        {
                            if (Cd.Tytania == false)
                            {
                                return false;
                            }
                        }
                        break;

                    case 2:
                        {
                            if (Cd.Dominion == false)
                            {
                                return false;
                            }
                        }
                        break;

                    case 3:
                        {
                            if (Cd.Dem == false)
                            {
                                return false;
                            }
                        }
                        break;

                    default:
                        return false;
                }
                return true;
            }
            return false;
        }
    };
}
