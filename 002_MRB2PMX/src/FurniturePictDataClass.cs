/*
 * Indexes furniturepict.csv by the id in column 0, keeping the first row of each id. GetData
 * returns that row's first 40 columns as a new array, or null for an unknown id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MRB2PMX
{
    class FurniturePictDataClass
    {
        const int FtpAttrMax = 40;

        private readonly Dictionary<String, int> IdToRow;

        private Csv FurniturePictCsv;

        public FurniturePictDataClass(EcoSearch es)
        {
            FurniturePictCsv = new Csv(es);
            FurniturePictCsv.ReadEcoCsv("furniturepict.csv");

            IdToRow = new Dictionary<string, int>();
            for (int row = FurniturePictCsv.row, i = 0; i < row; ++i)
            {
                String id = FurniturePictCsv.matrix[i, 0];
                if (!IdToRow.ContainsKey(id))
                {
                    IdToRow[id] = i;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pictid"></param>
        /// <returns></returns>
        public String[] GetData(String pictid)
        {
            int row;
            if (!IdToRow.TryGetValue(pictid, out row))
            {
                return null;
            }
            // A fresh array is built on each call, so changing it leaves the table untouched.
            String[] data = new String[FtpAttrMax];
            for (int j = 0; j < FtpAttrMax; ++j)
            {
                data[j] = FurniturePictCsv.matrix[row, j];
            }
            return data;
        }
    }
}
