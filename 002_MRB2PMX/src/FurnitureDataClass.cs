/*
 * Builds a per-id record of name, scale, motion and 40 picture-attribute strings for each row of
 * furniture.csv, checking each row against helper tables loaded through the given EcoSearch.
 * partner_info.csv decides scale and motion: an id found there takes its values from the partner
 * row, and others take them from furniture.csv itself. The graphic id in column 2 selects
 * attribute columns from furniturepict.csv, else from monsterpict.csv, else leaves them all blank.
 * Lookups by id throw for unknown ids, except GetScaling, which falls back to 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MRB2PMX
{
    /// <summary>
    /// 
    /// </summary>
    class FurnitureDataClass
    {
        /// <summary>
        /// Width of the attribute array, covering columns 0 to 39 of a picture row.
        /// </summary>
        const int FtpAttrMax = 40;

        /// <summary>
        /// Ids in furniture.csv row order, repeats included, while Data keeps only the last row for
        /// a repeated id.
        /// </summary>
        private string[] AllId;
        private Dictionary<string, FurnitureData> Data = new Dictionary<string, FurnitureData>();

        /// <summary>
        /// 
        /// </summary>
        public FurnitureDataClass(EcoSearch es)
        {
            List<string> EquipItemList = new List<string>();

            // --- FurniturePict読み込み
            Csv pict_csv = new Csv(es);
            pict_csv.ReadEcoCsv("furniturepict.csv");
            // ID→実データ
            Dictionary<string, int> pictdata = new Dictionary<string, int>();
            // Only the first row of a repeated picture id is kept.
            for (int row = pict_csv.row, row_i = 0; row_i < row; ++row_i)
            {
                String id = pict_csv.matrix[row_i, 0];
                if (!pictdata.ContainsKey(id))
                {
                    pictdata[id] = row_i;
                }
            }

            // --- パートナーのモーション情報など読み込み
            Csv monster_pict_csv = new Csv(es);
            monster_pict_csv.ReadEcoCsv("monsterpict.csv");
            // モンスター名と絵ファイル名
            Csv info_csv_2 = new Csv(es);
            info_csv_2.ReadEcoCsv("monster.csv");
            Dictionary<string, int> monsterpictdata = new Dictionary<string, int>();
            // The same first-row rule applies to monster picture ids.
            for (int row = monster_pict_csv.row, row_i = 0; row_i < row; ++row_i)
            {
                String id = monster_pict_csv.matrix[row_i, 0];
                if (!monsterpictdata.ContainsKey(id))
                {
                    monsterpictdata[id] = row_i;
                }
            }

            // --- Npチェック用にpartner_info.csvから読みます
            Csv partner_csv = new Csv(es);
            partner_csv.ReadEcoCsv("partner_info.csv");
            // パートナー名
            Dictionary<string, int> partnerdata = new Dictionary<string, int>();
            // The same first-row rule applies to partner ids.
            for (int row = partner_csv.row, row_i = 0; row_i < row; ++row_i)
            {
                String id = partner_csv.matrix[row_i, 0];
                if (!partnerdata.ContainsKey(id))
                {
                    partnerdata[id] = row_i;
                }
            }

            // --- Furniture読み込み
            Csv csv = new Csv(es);
            csv.ReadEcoCsv("furniture.csv");
            int rowCounts = csv.row;
            for (int row_i = 0; row_i < rowCounts; ++row_i)
            {
                int i;
                FurnitureData value = new FurnitureData();
                String id = csv.matrix[row_i, 0];
                value.Name = csv.matrix[row_i, 1];
                String graph = csv.matrix[row_i, 2];

                // パートナーだったら
                if (partnerdata.TryGetValue(id, out i))
                {
                    // Partner rows get the fixed motion code 111; their scale and motion table
                    // come from columns 3 and 4 of partner_info.csv.
                    value.Motion = "111";
                    value.Scaling = float.Parse(partner_csv.matrix[i, 3], System.Globalization.CultureInfo.InvariantCulture);
                    value.MotionTbl = partner_csv.matrix[i, 4];
                    value.Type = "";
                }
                else
                {
                    // float.Parse reads a point as the decimal separator and throws on an empty
                    // cell. A scale of 0 is treated as 1.
                    value.Scaling = float.Parse(csv.matrix[row_i, 5], System.Globalization.CultureInfo.InvariantCulture);
                    if(value.Scaling == 0.0f) { value.Scaling = 1.0f; }
                    // Non-partner rows take their motion from column 16 and use the fixed motion
                    // table 0.
                    value.Motion = csv.matrix[row_i, 16];
                    value.MotionTbl = "0";
                    value.Type = "";
                }

                // ファイル名取得 
                // FurniturePict
                value.Attr = new string[FtpAttrMax];
                // For a matched picture, slots 0 and 1 stay empty and slots 2 to 39 copy the
                // same-numbered columns of the picture row.
                if (pictdata.TryGetValue(graph, out i))
                {
                    value.Attr[0] = "";
                    value.Attr[1] = "";
                    for (int j = 2; j < FtpAttrMax; j++)
                    {
                        value.Attr[j] = pict_csv.matrix[i, j];
                    }
                }
                // Monster
                else if (monsterpictdata.TryGetValue(graph, out i))
                {
                    value.Attr[0] = "";
                    value.Attr[1] = "";
                    for (int j = 2; j < FtpAttrMax; j++)
                    {
                        value.Attr[j] = monster_pict_csv.matrix[i, j];
                    }
                }
                // Nichijou
                else
                {
                    // An unmatched graphic id leaves all 40 slots as empty strings, not null.
                    for (int j = 0; j < FtpAttrMax; j++)
                    {
                        value.Attr[j] = "";
                    }
                }

                // Memoリストに追加
                Data[id] = value;

                // ID一覧に追加
                EquipItemList.Add(id);

            }
            // ID一覧作成
            this.AllId = EquipItemList.ToArray();
        }

        /// <summary>
        /// 
        /// </summary>
        private void ReadFurnitureCsv()
        {

        }

        /// <summary>
        /// 
        /// </summary>
        private FurnitureData GetData()
        {
            FurnitureData furni;
            furni = new FurnitureData();

            return furni;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetMotionTbl(string id)
        {
            // Indexing throws KeyNotFoundException for an unknown id; the same holds for
            // GetMotion, GetName and GetAttr.
            return Data[id].MotionTbl;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetMotion(string id)
        {
            return Data[id].Motion;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetName(string id)
        {
            return Data[id].Name;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string[] GetAttr(string id)
        {
            // Returns the stored array itself, so a caller's changes alter the record.
            return Data[id].Attr;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public float GetScaling(string id)
        {
            FurnitureData dat;
            if (Data.TryGetValue(id, out dat))
            {
                return dat.Scaling;
            }
            // Unknown ids scale at 1, unlike the other getters, which throw.
            return 1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public string[] GetAllId() 
        {
            return this.AllId;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    class FurnitureData 
    {
        public String Name;
        public String Type;
        public float Scaling;
        public String Motion;
        public String MotionTbl;
        public String[] Attr;
    }
}
