/*
 * Gives each distinct value a stable index in insertion order and keeps a list for reverse lookup
 * by that index.
 */
namespace MRB2PMX {
    using System.Collections.Generic;

    internal class DataList<T> {
        private Dictionary<T, int> DictionaryData;
        private List<T> ListData;
        public int Count { get; set; }

        public DataList() {
            DictionaryData = new Dictionary<T, int>();
            ListData = new List<T>();
            Count = 0;
        }
        /// <summary>
        /// A duplicate returns its first index. For example, adding a, b, a gives 0, 1, 0. Count
        /// must equal the list length for new indexes to stay correct.
        /// </summary>
        public int Add(T data) {
            if (DictionaryData.ContainsKey(data)) {
                return DictionaryData[data];
            }
            ListData.Add(data);
            DictionaryData.Add(data, Count);
            return Count++;
        }
        public T Get(int num) {
            return ListData[num];
        }
    };
}
