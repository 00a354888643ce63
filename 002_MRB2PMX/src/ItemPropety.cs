using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace MRB2PMX
{
    /// <summary>
    /// The item property window of a right click on the list or a slot label: the item row's
    /// name, type, caption, level, sex, race and job limits and spec-open flag.
    /// </summary>
    public partial class ItemPropety : Form
    {
        private EcoChara Ec;

        public ItemPropety(EcoChara ec)
        {
            InitializeComponent();
            Ec = ec;
        }

        /// <summary>
        /// itemRow is an item.csv row of 181 columns; a shorter one (a backpack of
        /// itempictadd.csv) clears the window.
        /// </summary>
        public void SetProperty(string[] itemRow)
        {
            if (itemRow.Length < 181)
            {
                textBox1.Text = "";
                return;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("名前 : " + itemRow[3] + "\r\n");
            sb.Append("種類 : " + Ec.GetTypeNameJp(itemRow[5]) + " (" + itemRow[5] + ")" + "\r\n");
            sb.Append("レベル : " + itemRow[92] + "\r\n");
            sb.Append("性別 : " + Allowed(itemRow, 90, "男", "女") + "\r\n");
            sb.Append("種族 : " + Allowed(itemRow, 86, "エミル", "タイタニア", "ドミニオン", "DEM") + "\r\n");
            sb.Append("転生 : " + (itemRow[93] == "1" ? "必要" : "不要") + "\r\n");

            List<string> job = new List<string>();
            for (int j = 0; j < CharaDataClass.JobName.Length; j++)
            {
                // Any value other than exactly "0" counts as allowed.
                if (itemRow[102 + j] != "0")
                {
                    job.Add(CharaDataClass.JobName[j]);
                }
            }
            sb.Append("職業 : " + (job.Count == CharaDataClass.JobName.Length ? "すべて" : string.Join(", ", job)) + "\r\n");
            sb.Append("スペック公開 : " + (itemRow[180] == "1" ? "あり" : "なし") + "\r\n");
            sb.Append("\r\n");
            sb.Append((itemRow[175] ?? "").Replace("$R", "\r\n") + "\r\n");
            textBox1.Text = sb.ToString();
        }

        /// <summary>
        /// The names whose column, from first onward, is "1".
        /// </summary>
        private static string Allowed(string[] itemRow, int first, params string[] names)
        {
            List<string> ok = new List<string>();
            for (int i = 0; i < names.Length; i++)
            {
                if (itemRow[first + i] == "1") ok.Add(names[i]);
            }
            return string.Join(", ", ok);
        }
    }
}
