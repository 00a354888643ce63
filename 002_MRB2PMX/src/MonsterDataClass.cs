using System;
using System.Collections.Generic;

namespace MRB2PMX
{
    /// <summary>
    /// The monster list, keyed by the picture id in column 0 of monsterpict.csv. The name is
    /// column 1 of monster.csv for that id, else the picture's own column 1; the scale (column 3)
    /// and the motion table key (column 4) come from partner_info.csv, else 1 and "0".
    /// </summary>
    class MonsterDataClass
    {
        const int MonsAttrMax = 40;

        private string[] AllId;
        private Dictionary<string, MonsterData> Data = new Dictionary<string, MonsterData>();

        public MonsterDataClass(EcoSearch es)
        {
            List<string> idList = new List<string>();

            // --- モンスター名
            Csv monster_csv = new Csv(es);
            monster_csv.ReadEcoCsv("monster.csv");
            Dictionary<string, int> monsterdata = FirstRowOfId(monster_csv);

            // --- 大きさとモーション
            Csv partner_csv = new Csv(es);
            partner_csv.ReadEcoCsv("partner_info.csv");
            Dictionary<string, int> partnerdata = FirstRowOfId(partner_csv);

            // --- MonsterPict読み込み
            Csv pict_csv = new Csv(es);
            pict_csv.ReadEcoCsv("monsterpict.csv");
            for (int row = pict_csv.row, row_i = 0; row_i < row; ++row_i)
            {
                string id = pict_csv.matrix[row_i, 0];
                // When a picture id appears more than once, the first row wins.
                if (Data.ContainsKey(id))
                {
                    continue;
                }
                int i;
                MonsterData value = new MonsterData();
                value.Name = monsterdata.TryGetValue(id, out i) ? monster_csv.matrix[i, 1] : pict_csv.matrix[row_i, 1];
                value.Scaling = 1.0f;
                value.Motion = "0";
                if (partnerdata.TryGetValue(id, out i))
                {
                    float val;
                    if (Single.TryParse(partner_csv.matrix[i, 3], out val) && val != 0.0f)
                    {
                        value.Scaling = val;
                    }
                    if (partner_csv.matrix[i, 4] != "")
                    {
                        value.Motion = partner_csv.matrix[i, 4];
                    }
                }

                // Columns 0 and 1 are blanked; only columns 2 to 39 carry file data.
                value.Attr = new string[MonsAttrMax];
                value.Attr[0] = "";
                value.Attr[1] = "";
                for (int j = 2; j < MonsAttrMax; j++)
                {
                    value.Attr[j] = pict_csv.matrix[row_i, j];
                }

                Data[id] = value;
                idList.Add(id);
            }
            this.AllId = idList.ToArray();
        }

        /// <summary>
        /// The row of each id in column 0; when an id appears more than once, the first row wins.
        /// </summary>
        private static Dictionary<string, int> FirstRowOfId(Csv csv)
        {
            Dictionary<string, int> rows = new Dictionary<string, int>();
            for (int row = csv.row, row_i = 0; row_i < row; ++row_i)
            {
                if (!rows.ContainsKey(csv.matrix[row_i, 0]))
                {
                    rows[csv.matrix[row_i, 0]] = row_i;
                }
            }
            return rows;
        }

        /// <summary>
        /// The chr_act_tbl key of the monster's motions.
        /// </summary>
        public string GetMotion(string id)
        {
            return Data[id].Motion;
        }

        public string GetName(string id)
        {
            return Data[id].Name;
        }

        public string[] GetAttr(string id)
        {
            return Data[id].Attr;
        }

        public float GetScaling(string id)
        {
            MonsterData dat;
            if (Data.TryGetValue(id, out dat))
            {
                return dat.Scaling;
            }
            return 1;
        }

        public string[] GetAllId()
        {
            return this.AllId;
        }
    }

    class MonsterData
    {
        public string Name;
        public float Scaling;
        public string Motion;
        public string[] Attr;
    }
}
