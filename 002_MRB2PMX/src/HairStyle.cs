/*
 * Builds the list of hair styles from two tables. For hair_info.csv rows, the id and picture names
 * are composed from numbered columns; rows of the item-picture hairstyle table supply them
 * ready-made. Names and descriptions of the first kind come from MainForm.ItemData, so that item
 * table must be loaded before this constructor runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MRB2PMX
{
    class HairStyle
    {
        private HairData[] Hair;

        public HairStyle(EcoSearch es)
        {
            List<HairData> dataList = new List<HairData>();

            Csv csv = new Csv(es);
            csv.ReadEcoCsv("hair_info.csv");

            for (int row = csv.row, i = 0; i < row; i++)
            {
                //変数用意しておく。
                HairData dat = new HairData();

                //IDは0 + 1 +　ヘアID + オプションID

                int hairId = int.Parse(csv.matrix[i, 2]);
                int optId = int.Parse(csv.matrix[i, 3]);
                // An option of -1 becomes 999 in the id; for example, hair 7 with option -1 gives
                // an id ending in 007999.
                if (optId == -1)
                    optId = 999;

                //ヘアID
                dat.Id = csv.matrix[i, 0] + csv.matrix[i, 1] + hairId.ToString("000") + optId.ToString("000");
                // Sex codes 0, 1 and 2 become 1, 2 and 3, and any other code leaves Sex at its
                // default. In the picture names below, single-digit ids are padded: 7 gives
                // 03_07_00, 12 gives 03_12_00, and option -1 gives no option picture.
                switch (csv.matrix[i, 1])
                {
                    case "0":
                        dat.Sex = 1;
                        break;
                    case "1":
                        dat.Sex = 2;
                        break;
                    case "2":
                        dat.Sex = 3;
                        break;
                }

                //図柄IDは"03_" + ヘアID + "_"
                if (csv.matrix[i, 2].Length < 2)
                    dat.HairStyle = "03_0" + csv.matrix[i, 2] + "_" + "00";
                else
                    dat.HairStyle = "03_" + csv.matrix[i, 2] + "_" + "00";
                //オプション図柄IDは"04_" + オプションID + "_" 
                if (csv.matrix[i, 3] == "-1")
                    dat.Option = "";
                else if (csv.matrix[i, 3].Length < 2)
                    dat.Option = "04_0" + csv.matrix[i, 3] + "_" + "00";
                else
                    dat.Option = "04_" + csv.matrix[i, 3] + "_" + "00";

                //itemdata.csvから名前とプロパティ情報を取得する
                string itemid = csv.matrix[i, 0];
                // An item id missing from ItemData gives -1; the name then starts with a blank
                // position and the description is empty.
                int ret = MainForm.ItemData.GetIdToRow(itemid);

                string position;
                string property;
                if (ret != -1)
                {
                    // Column 3 of the item row gives the position text and column 175 the
                    // description, whose $R markers become line breaks.
                    position = MainForm.ItemData.GetItemDataToRow(ret, 3);
                    property = MainForm.ItemData.GetItemDataToRow(ret, 175);
                }
                else
                {
                    position = "";
                    property = "";
                }

                //名前は パーツ+髪の毛の種族+髪型 + ポジション
                dat.Name = position + " " + csv.matrix[i, 5] + " " + csv.matrix[i, 6];
                //プロパティ情報
                dat.Propety = property.Replace("$R", "\r\n");

                dataList.Add(dat);
            }

            Csv csv2 = new Csv(es);
            // These rows carry ready-made id, picture and option names. Sex codes 1, 2 and 3 keep
            // their value, and the description stays empty.
            csv2.ReadItempictaddHearstyleCsv();
            for (int row = csv2.row, i = 0; i < row; i++)
            {
                HairData dat = new HairData();

                //ヘアスタイルID
                dat.Id = csv2.matrix[i, 3];
                switch (csv2.matrix[i, 1])
                {
                    //男
                    case "1":
                        dat.Sex = 1;
                        break;
                    //女
                    case "2":
                        dat.Sex = 2;
                        break;
                    //共通
                    case "3":
                        dat.Sex = 3;
                        break;
                }
                //ヘアスタイル図柄ID
                dat.HairStyle = csv2.matrix[i, 5];
                //ヘアスタイルオプション図柄ID
                dat.Option = csv2.matrix[i, 6];
                //ヘアスタイル名前
                dat.Name = csv2.matrix[i, 4];
                dat.Propety = "";
                dataList.Add(dat);
            }

            //結果保存
            Hair = dataList.ToArray();

        }
        public HairData[] GetHairStyle()
        {
            return Hair;
        }

    }


}
