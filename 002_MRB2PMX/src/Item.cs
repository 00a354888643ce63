/*
 * Loads item.csv, item6.csv and item7.csv, in that order, into one list of 181-column rows, and
 * maps each item id in column 0 to its list index. The constructor only allocates, so Init must
 * run before any lookup. A repeated id points at its last row, while the earlier rows stay in the
 * list.
 */
using System.Collections.Generic;

namespace MRB2PMX
{
    /// <summary>
    /// 
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Columns copied per row; column numbers passed to GetItemDataToRow must be below this.
        /// </summary>
        const int EidMax = 181;

        private EcoSearch Es;
        private Dictionary<string, int> ItemId;
        private List<string[]> ItemData;

        public Item(EcoSearch es_)
        {
            Es = es_;
            ItemId = new Dictionary<string, int>();
            ItemData = new List<string[]>();
        }

        /// <summary>
        /// 
        /// </summary>
        public void Init()
        {
            Csv csv = new Csv(Es);

            // item data
            csv.ReadEcoCsv("item.csv");
            for (int row = csv.row, i = 0; i < row; i++)
            {
                ItemDataAdd(i, csv.matrix);
            }

            csv = new Csv(Es);

            csv.ReadEcoCsv("item6.csv");

            for (int row = csv.row, i = 0; i < row; i++)
            {
                ItemDataAdd(i, csv.matrix);
            }
            csv = new Csv(Es);
            csv.ReadEcoCsv("item7.csv");

            for (int row = csv.row, i = 0; i < row; i++)
            {
                ItemDataAdd(i, csv.matrix);
            }

        }

        private void ItemDataAdd(int row, string[,] matrix)
        {
            // Only the first 181 columns of the source row are kept.
            string[] value = new string[EidMax];
            for (int j = 0; j < EidMax; j++)
            {
                value[j] = matrix[row, j];
            }
            this.ItemData.Add(value);

            int idx = this.ItemData.Count - 1;
            // A later row with the same id overwrites this index, so GetIdToRow returns the last
            // one loaded.
            this.ItemId[value[0]] = idx;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="row"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public string GetItemDataToRow(int row, int num)
        {
            // row is a list index as returned by GetIdToRow, and num is a column below 181.
            return ItemData[row][num];
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public string[] GetItemDataToRow(int row)
        {
            return ItemData[row];
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetIdToRow(string id)
        {
            int r;
            // Returns -1 for an unknown id; callers test for it before indexing rows.
            if (!ItemId.TryGetValue(id, out r))
            {
                return -1;
            }

            return r;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public int GetItemDataCount()
        {
            return ItemData.Count;
        }
    }
}
