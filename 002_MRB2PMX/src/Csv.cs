/*
 * Loads comma-separated text into a two-dimensional string table that is exposed through matrix,
 * with row and col giving its extent. ReadEcoCsv decodes bytes fetched through the EcoSearch given
 * to the constructor. ReadCsv reads a file from disk in two passes: the first sizes the table and
 * the second fills it. The four ReadItempictadd methods read data\itempictadd.csv under the
 * startup folder in the same two-pass way, skip its header line, and copy only chosen columns of
 * qualifying rows into a narrow table. Each load that reaches its input replaces _matrix, _row and
 * _col, so the object holds only the latest table and the loaders can be called in any order.
 */
namespace MRB2PMX
{
    using System;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Plain holder of one parsed table. Blank lines and lines whose trimmed text starts with '#'
    /// never become rows in any loader. Fields are split on every comma, so a comma inside quotes
    /// still splits the field.
    /// </summary>
    [Serializable]
    public class Csv
    {
        /// <summary>
        /// Used only by ReadEcoCsv, where lines are split on "\r\n" alone. RemoveEmptyEntries drops
        /// the empty pieces that consecutive line breaks produce.
        /// </summary>
        private string[] delimiter = new string[] { "\r\n" };

        /// <summary>
        /// Indexed as [row, column]. Rows at or beyond _row, and cells beyond each loader's
        /// padding, can be null, so readers should stay inside row and col or check for null.
        /// </summary>
        private string[,] _matrix;

        /// <summary>
        /// _row is the number of filled rows. _col is the reported width, which is not always the
        /// allocated width: ReadEcoCsv allocates 300 columns but reports at least 50.
        /// </summary>
        private int _col,_row;

        /// <summary>
        /// Set only by the one-argument constructor. ReadEcoCsv dereferences it, so calling that
        /// method on an instance built with the parameterless constructor throws
        /// NullReferenceException.
        /// </summary>
        private EcoSearch es;

        //----------------------------------------------------------------
        public int col
        {
            // Width as set by the last loader. After the itempictadd loaders this is the fixed
            // table width (6, 7 or 50), not the width of the source file.
            get
            {
                return _col;
            }
        }
        //----------------------------------------------------------------
        public int row
        {
            get
            {
                // Count of rows actually filled. After the itempictadd loaders it is usually
                // smaller than matrix.GetLength(0), because the table is sized before rows are
                // filtered.
                return _row;
            }
        }
        //----------------------------------------------------------------
        public string[,] matrix
        {
            get
            {
                // Returns the live array, not a copy, so writes by a caller change this object's
                // table. A later load assigns a new array, so a reference obtained earlier keeps
                // the old table.
                return this._matrix;
            }
        }

        /// <summary>
        /// Needed for ReadEcoCsv, which fetches its bytes through _es. The file-based loaders do
        /// not use it.
        /// </summary>
        public Csv(EcoSearch _es)
        {
            es = _es;
        }

        /// <summary>
        /// Leaves es null. Use this constructor only with ReadCsv and the ReadItempictadd loaders.
        /// </summary>
        public Csv()
        {
        }

        /// <summary>
        /// Returns false without touching the current table when the file cannot be fetched.
        /// Otherwise it splits the decoded text into lines, drops blank and '#' lines, and stores
        /// each remaining line's comma-separated fields as one row, then returns true.
        /// </summary>
        public bool ReadEcoCsv(string csvfile)
        {
            int column = 0;
            int line = 0;            //読取行
            // A null result means the name was not found through EcoSearch. Because the method
            // returns before any field is assigned, the previous _matrix, _row and _col stay
            // valid.
            byte[] b = es.ReadEcoFile(csvfile, "");
            if (b == null)
            {
                //NodeListListに「"downloaditemdata/*" pathtype="root"」  などあるので対応しない
                return false;
            }

            // The bytes are read as Shift_JIS. Text in any other encoding will decode into wrong
            // characters rather than raise an error.
            string s = Encoding.GetEncoding("Shift_JIS").GetString(b);
            // A file that uses bare "\n" line endings is not split by this call, because only the
            // "\r\n" pair is a separator here.
            string[] lines = s.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

            //---------------------------------------------------
            // 最大行数/最小行数
            //---------------------------------------------------
            column = 300;
            // Starts at zero so the loop below can keep the widest row seen.
            _col = 0;

            line = lines.Length;
            // Provisional value only. It is overwritten at the end with the number of rows that
            // survived the blank and '#' filters.
            _row = line;

            // Allocates one row per split line with 300 columns. Lines skipped below leave unused
            // rows at the bottom, which is why _row is recomputed afterwards. For example, 10
            // lines with 2 comment lines give a 10x300 array with _row 8.
            _matrix = new string[line, column];
            column = 0;
            line = 0;

            foreach (string st in lines)
            {
                //------------------------------------
                // １行読取
                //------------------------------------
                string trimmed = st.Trim();

                if (trimmed.Length == 0)
                {
                    continue;
                }

                if (trimmed[0] == '#')
                {
                    continue;
                }

                // Unlike ReadCsv, no quote stripping is done here. A field such as "abc" keeps its
                // quote characters.
                string[] eachLineAry = trimmed.Split(',');
                //-------------------------------------
                // 行の要素分ループ
                //-------------------------------------
                column = 0;
                foreach (string str in eachLineAry)
                {
                    string field = str.Trim();
                    // Both branches store the trimmed field, so an empty or all-space field ends
                    // up as "". The column index advances either way, which keeps later fields at
                    // their positions.
                    if (field.Length == 0)
                    {
                        this._matrix[line, column] = "";
                        column += 1;
                    }
                    else
                    {
                        this._matrix[line, column] = field;
                        column += 1;
                    }
                }

                // Tracks the widest data row. That width becomes _col unless it is below 50.
                if (column > _col)
                {
                    _col = column;
                }

                // Pads the row with "" up to index 99. Cells from 100 to 299 stay null. For
                // example, a row with 3 fields gets "" in cells 3 to 99.
                while (column < 100)
                {
                    this._matrix[line, column] = "";
                    column += 1;
                }
                // Advances only for stored lines, so rows are packed with no gaps left by skipped
                // lines.
                line += 1;
            }

            // Reported width never drops below 50. For example, a file whose widest row has 12
            // fields reports col 50, with cells 12 to 49 already padded to "".
            if (_col < 50)
            {
                _col = 50;
            }
            // Final row count. Rows from here up to lines.Length stay null.
            _row = line;
            return true;
        }
        //----------------------------------------------------------------
        // CSV ファイルを読み込む
        //----------------------------------------------------------------
        public void ReadCsv(string csvfile)
        {
            // Reads the file twice. The first pass counts data rows and the widest row, so the
            // array can be allocated at exactly that size. The second pass fills it, stripping one
            // layer of quotes. Both passes must skip exactly the same lines; otherwise the second
            // pass would write past the allocated rows.
            string text;
            int column = 0;      //拡張列数
            int line = 0;      //行数
            StreamReader r;

            // Only the open is guarded, and only against FileNotFoundException. That case shows a
            // message box and leaves an empty 0x0 table with row and col at zero. Other errors,
            // such as a missing directory, propagate to the caller.
            try
            {
                // "shift-jis" is an accepted alias of the Shift_JIS encoding used by ReadEcoCsv.
                r = new StreamReader(csvfile, Encoding.GetEncoding("shift-jis"));
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("ファイルが見つかりません。(" + csvfile + ")");
                _row = 0;
                _col = 0;
                _matrix = new string[0, 0];
                return;
            }

            //---------------------------------------------------
            // 最大行数/最小行数
            //---------------------------------------------------
            while ((text = r.ReadLine()) != null)           //１行づつ読み込む
            {
                //------------------------------------
                // 読み込んだファイルの 改行("\r") を削除して、先頭と末尾にあるスペースを削除
                //------------------------------------
                text = text.Trim();

                //------------------------------------
                // 入力がない か　文頭に'#'があったら while の条件へ
                //------------------------------------
                if (text.Length == 0)
                {
                    continue;
                }

                if (text[0] == '#')            //'#'は コメントアウト
                {
                    continue;
                }

                // Counts only lines that will be stored, matching the row index the second pass
                // will reach.
                line++;

                //------------------------------------
                // １行読取
                //------------------------------------
                string[] eachLineAry = text.Split(',');

                //-------------------------------------
                // 行の要素分ループ
                //-------------------------------------
                int fieldCount = 0;               //ループの次数
                // The count equals eachLineAry.Length. A line with n commas has n + 1 fields, so
                // "a,b," counts 3.
                foreach (var i in eachLineAry)
                {
                    fieldCount++;
                }

                if (fieldCount > column)
                {
                    column = fieldCount;
                }
            }

            // The reader is closed here because the second pass opens a fresh reader from the
            // start of the file.
            r.Close();

            _col = column;
            _row = line;
            // Exact-size allocation. For example, rows "a,b,c" and "d" give a 2x3 array with col 3
            // and row 2.
            _matrix = new string[line, column];

            column = 0;
            line = 0;

            // Second pass over the same file. Its skip rules must stay identical to the first pass
            // so that line never reaches row.
            r = new StreamReader(csvfile, Encoding.GetEncoding("shift-jis"));

            //---------------------------------------------------
            // 行の連想配列値代入
            //---------------------------------------------------
            while ((text = r.ReadLine()) != null)           //１行づつ読み込む
            {
                //------------------------------------
                // 読み込んだファイルの 改行("\r") を削除して、先頭と末尾にあるスペースを削除
                //------------------------------------
                text = text.Trim();

                //------------------------------------
                // 入力がない か　文頭に'#'があったら while の条件へ
                //------------------------------------
                if (text.Length == 0)
                {
                    continue;
                }

                if (text[0] == '#')            //'#'は コメントアウト
                {
                    continue;
                }
                //------------------------------------

                //------------------------------------
                // １行読取
                //------------------------------------

                string[] eachLineAry = text.Split(',');
                //-------------------------------------
                // 行の要素分ループ
                //-------------------------------------
                column = 0;               //ループの次数
                for (int index = 0; index < eachLineAry.Length; index++)
                {
                    string field = eachLineAry[index];               //取得したカラムの値
                    // Surrounding spaces are removed before the quote test, so ' "x" ' is still
                    // treated as quoted.
                    field = field.Trim();

                    if (field.Length == 0)
                    {
                        this._matrix[line, column] = "";
                    }
                    else
                    {
                        char chr = field[0];
                        // Takes the text between the first and second double quote. For example,
                        // "abc" gives abc, and "a (no closing quote) gives a. Any text after the
                        // second quote is dropped.
                        if (chr == '"')
                        {
                            this._matrix[line, column] = field.Split('"')[1];
                        }
                        else if (chr == '\'')
                        {
                            // The same rule for single quotes. For example, 'x'y gives x.
                            string[] quoted = field.Split('\'');
                            this._matrix[line, column] = quoted[1];
                        }
                        else
                        {
                            this._matrix[line, column] = field;
                        }
                    }
                    column++;
                }

                // Pads short rows with "" up to the widest row. In the "a,b,c" / "d" example, the
                // second row becomes d, "", "".
                while (column < col)
                {
                    this._matrix[line, column] = "";
                    column++;
                }

                // Row index advances once per stored line, in step with the counting pass.
                line++;
            }
            r.Close();
        }

        //----------------------------------------------------------------
        // itempictadd.csv を読み込む
        //----------------------------------------------------------------
        public void ReadItempictaddColorCsv()
        {
            // Builds a 6-column table from itempictadd.csv. Each kept row holds fields 0 to 4 and
            // field 42, and a row is kept only when field 42 is non-empty. The first pass sizes
            // the buffers; the second pass parses with the same quote rules as ReadCsv.
            string l;

            int maxkakutyou = 0,    // 拡張列数
                max_line = 0,
                note_line = 0;

            string str = "data\\itempictadd.csv";

            // The path is resolved under Application.StartupPath, not the current directory, so
            // the file must sit in a data folder beside the executable.
            str = Application.StartupPath + "\\" + str;

            // The StreamReader constructor throws if the file is missing. This method has no
            // catch, so the exception reaches the caller.
            StreamReader r = new StreamReader(str, Encoding.GetEncoding("shift-jis"));

            if (r == null)   //エラー検索
            {
                return;
            }

            // The first line is a header and is skipped in both passes before any filtering.
            l = r.ReadLine();          //ヘッダ

            //---------------------------------------------------
            // 最大行数/最小行数
            //---------------------------------------------------
            while ((l = r.ReadLine()) != null)           //１行づつ読み込む
            {
                //------------------------------------
                // 読み込んだファイルの 改行("\r") を削除して、先頭と末尾にあるスペースを削除
                //------------------------------------
                l = l.Trim();

                //------------------------------------
                // 入力がない か　文頭に'#'があったら while の条件へ
                //------------------------------------
                if (l.Length == 0)
                {
                    continue;
                }

                if (l[0] == '#')            //'#'は コメントアウト
                {
                    // Counts '#' lines. Data lines are used only while the count is not 1, so
                    // lines between the first and second '#' line are ignored. For example: rows
                    // A, then "#x", then rows B, then "#y", then rows C keeps A and C.
                    note_line++;
                }
                else if (note_line == 1)     //'#single'ならスルー
                {
                }
                else
                {
                    // Counts every candidate row, including those the second pass will drop for an
                    // empty field 42. This value is therefore only an upper bound on rows.
                    max_line++;

                    //------------------------------------
                    // １行読取
                    //------------------------------------
                    string[] tokens = l.Split(',');
                    //-------------------------------------
                    // 行の要素分ループ
                    //-------------------------------------
                    int fieldCount = 0;               //ループの次数
                    foreach (var item in tokens)
                    {
                        fieldCount++;
                    }
                    //-------------------------------------

                    if (fieldCount > maxkakutyou)
                    {
                        maxkakutyou = fieldCount;
                    }
                }
            }
            //---------------------------------------------------

            r.Close();

            // The widest row counted above, at least 44 fields.
            if (maxkakutyou < 44) maxkakutyou = 44;

            // Output width is fixed at six columns no matter how wide the source is.
            _col = 6;
            // Upper bound used for allocation. It is replaced by the kept-row count at the end.
            _row = max_line;

            // One buffer reused for every row, sized to at least 44 so that index 42 is always
            // valid even for short rows.
            string[] fields = new string[maxkakutyou];
            string[,] table = new string[_row, _col];
            // _matrix points at the table before it is filled. Rows are written through table and
            // appear in _matrix directly.
            this._matrix = table;

            // The counters are reused. maxkakutyou becomes the field index within a row, and
            // max_line becomes the next output row.
            maxkakutyou = 0;        //拡張行数
            max_line = 0;           //行数
            note_line = 0;          //コメント行数

            // Second pass with the same header, blank-line and '#' rules as the counting pass.
            r = new StreamReader(str, Encoding.GetEncoding("shift-jis"));

            l = r.ReadLine();          //ヘッダ

            //---------------------------------------------------
            // 行の連想配列値代入
            //---------------------------------------------------
            while ((l = r.ReadLine()) != null)           //１行づつ読み込む
            {
                //------------------------------------
                // 読み込んだファイルの 改行("\r") を削除して、先頭と末尾にあるスペースを削除
                //------------------------------------
                l = l.Trim();

                //------------------------------------
                // 入力がない か　文頭に'#'があったら while の条件へ
                //------------------------------------
                if (l.Length == 0)
                {
                    continue;
                }

                if (l[0] == '#')            //'#'は コメントアウト
                {
                    note_line++;
                }
                else if (note_line == 1)     //'#single'ならスルー
                {
                }
                else
                {
                    //------------------------------------
                    // １行読取
                    //------------------------------------
                    string[] tokens = l.Split(',');
                    //-------------------------------------
                    // 行の要素分ループ
                    //-------------------------------------
                    maxkakutyou = 0;               //ループの次数
                    foreach (string token in tokens)                //foreach(単語 in 配列)
                    {
                        string field = token;               //取得したカラムの値
                        field = field.Trim();

                        if (field.Length == 0)
                        {
                            fields[maxkakutyou] = "";
                        }
                        else
                        {
                            char chr = field[0];
                            // Quote stripping matches ReadCsv: text between the first two quote
                            // characters is kept.
                            if (chr == '"')
                            {
                                string[] quoted = field.Split('"');
                                fields[maxkakutyou] = quoted[1];
                            }
                            else if (chr == '\'')
                            {
                                string[] quoted = field.Split('\'');
                                fields[maxkakutyou] = quoted[1];
                            }
                            else
                            {
                                fields[maxkakutyou] = field;
                            }
                        }

                        maxkakutyou++;
                    }
                    //-------------------------------------
                    // 拡張行数以降 ""挿入
                    //-------------------------------------
                    while (maxkakutyou < fields.Length)
                    {
                        // Clears the rest of the reused buffer so values from a previous, longer
                        // row cannot leak into this one.
                        fields[maxkakutyou] = "";
                        maxkakutyou++;
                    }

                    // Rows with an empty field 42 are dropped. For example, 10 candidate rows of
                    // which 4 have field 42 set give a 10x6 table with row 4.
                    if (fields[42] != "")
                    {
                        table[max_line, 0] = fields[0];    //商品ID(item_id)
                        table[max_line, 1] = fields[1];    //商品タイプ(item_type)
                        table[max_line, 2] = fields[2];    //モデルID(file_id)
                        table[max_line, 3] = fields[3];    //テクスチャID(tex_id)
                        table[max_line, 4] = fields[4];    //サブID(part_id)
                        
                        table[max_line, 5] = fields[42];  // 表示するカラー
                        
                        // Advances only for kept rows, so the output is packed from row 0.
                        max_line++;
                    }
                }
            }
            r.Close();

            // Final count of kept rows. Table rows from here to the allocated size stay null.
            _row = max_line;
        }
        public void ReadItempictaddHearstyleCsv()
        {
            // Same two-pass parsing as ReadItempictaddColorCsv. It builds a 7-column table of
            // fields 0 to 4, field 9 and field 26, keeping a row only when field 9 is non-empty.
            string l;

            int maxkakutyou = 0,    // 拡張列数
                max_line = 0,
                note_line = 0;

            string str = "data\\itempictadd.csv";
            
            str = Application.StartupPath + "\\" + str;

            StreamReader r = new StreamReader(str, Encoding.GetEncoding("shift-jis"));

            if (r == null)   //エラー検索
            {
                return;
            }

            l = r.ReadLine();          //ヘッダ

            //---------------------------------------------------
            // 最大行数/最小行数
            //---------------------------------------------------
            while ((l = r.ReadLine()) != null)           //１行づつ読み込む
            {
                //------------------------------------
                // 読み込んだファイルの 改行("\r") を削除して、先頭と末尾にあるスペースを削除
                //------------------------------------
                l = l.Trim();

                //------------------------------------
                // 入力がない か　文頭に'#'があったら while の条件へ
                //------------------------------------
                if (l.Length == 0)
                {
                    continue;
                }

                if (l[0] == '#')            //'#'は コメントアウト
                {
                    note_line++;
                }
                else if (note_line == 1)     //'#single'ならスルー
                {
                }
                else
                {
                    max_line++;

                    //------------------------------------
                    // １行読取
                    //------------------------------------
                    string[] tokens = l.Split(',');
                    //-------------------------------------
                    // 行の要素分ループ
                    //-------------------------------------
                    int fieldCount = 0;               //ループの次数
                    foreach (var item in tokens)
                    {
                        fieldCount++;
                    }
                    //-------------------------------------

                    if (fieldCount > maxkakutyou)
                    {
                        maxkakutyou = fieldCount;
                    }
                }
            }
            //---------------------------------------------------

            r.Close();

            // At least 44 fields per row here as well, so reading column 26 stays inside the
            // buffer.
            if (maxkakutyou < 44) maxkakutyou = 44;

            // Output width is fixed at seven columns.
            _col = 7;
            _row = max_line;

            // A buffer of at least 44 entries keeps indexes 9 and 26 valid for every row.
            string[] fields = new string[maxkakutyou];
            string[,] table = new string[_row, _col];
            this._matrix = table;

            maxkakutyou = 0;        //拡張行数
            max_line = 0;           //行数
            note_line = 0;          //コメント行数

            r = new StreamReader(str, Encoding.GetEncoding("shift-jis"));

            l = r.ReadLine();          //ヘッダ

            //---------------------------------------------------
            // 行の連想配列値代入
            //---------------------------------------------------
            while ((l = r.ReadLine()) != null)           //１行づつ読み込む
            {
                //------------------------------------
                // 読み込んだファイルの 改行("\r") を削除して、先頭と末尾にあるスペースを削除
                //------------------------------------
                l = l.Trim();

                //------------------------------------
                // 入力がない か　文頭に'#'があったら while の条件へ
                //------------------------------------
                if (l.Length == 0)
                {
                    continue;
                }

                if (l[0] == '#')            //'#'は コメントアウト
                {
                    note_line++;
                }
                else if (note_line == 1)     //'#single'ならスルー
                {
                }
                else
                {
                    //------------------------------------
                    // １行読取
                    //------------------------------------
                    string[] tokens = l.Split(',');
                    //-------------------------------------
                    // 行の要素分ループ
                    //-------------------------------------
                    maxkakutyou = 0;               //ループの次数
                    foreach (string token in tokens)                //foreach(単語 in 配列)
                    {
                        string field = token;               //取得したカラムの値
                        field = field.Trim();

                        if (field.Length == 0)
                        {
                            fields[maxkakutyou] = "";
                        }
                        else
                        {
                            char chr = field[0];
                            if (chr == '"')
                            {
                                string[] quoted = field.Split('"');
                                fields[maxkakutyou] = quoted[1];
                            }
                            else if (chr == '\'')
                            {
                                string[] quoted = field.Split('\'');
                                fields[maxkakutyou] = quoted[1];
                            }
                            else
                            {
                                fields[maxkakutyou] = field;
                            }
                        }

                        maxkakutyou++;
                    }
                    //-------------------------------------
                    // 拡張行数以降 ""挿入
                    //-------------------------------------
                    while (maxkakutyou < fields.Length)
                    {
                        fields[maxkakutyou] = "";
                        maxkakutyou++;
                    }

                    // Only non-empty field 9 decides whether a row is kept. Field 26 is copied as
                    // it is, possibly as "".
                    if (fields[9] != "")       //挿入するメッシュがなければスルー
                    {
                        table[max_line, 0] = fields[0];    //商品ID(item_id)
                        table[max_line, 1] = fields[1];    //商品タイプ(item_type)
                        table[max_line, 2] = fields[2];    //モデルID(file_id)
                        table[max_line, 3] = fields[3];    //テクスチャID(tex_id)
                        table[max_line, 4] = fields[4];    //サブID(part_id)

                        table[max_line, 5] = fields[9];  // 挿入メッシュファイル名
                        table[max_line, 6] = fields[26]; // 髪型時表示メッシュチェック

                        max_line++;
                    }
                }
            }
            r.Close();

            // Final count of kept rows; later table rows stay null.
            _row = max_line;
        }

        public void ReadItempictaddPartnerCsv()
        {
            // Same two-pass parsing, but the table is 50 columns wide. Only three columns are
            // filled: fields 3 and 4, then field 43 in column 2. A row is kept only when field 43
            // is non-empty, and unfilled cells stay null.
            string l;   // csv読み込み用

            int maxkakutyou = 0,    // 拡張列数
                max_line = 0,       // 行読み込み用
                note_line = 0; // コメント行数。'＃'記号をカウント

            // itempictadd.csvの絶対パスを生成
            string str = Application.StartupPath + @"\" + @"data\" + @"itempictadd.csv";
            // 文字コードがShift_JISのStreamReader作成
            StreamReader r = new StreamReader(str, Encoding.GetEncoding("shift-jis"));

            // エラー検索
            if (r == null)
            {
                return;
            }

            // ヘッダーの先頭行を読み飛ばす
            l = r.ReadLine();
            //---------------------------------------------------
            // ★最大行数/最小行数
            //---------------------------------------------------
            while ((l = r.ReadLine()) != null)
            {
                //------------------------------------
                // 読み込んだファイルの 改行("\r") を削除して、先頭と末尾にあるスペースを削除
                //------------------------------------
                l = l.Trim();

                //------------------------------------
                // 入力がない か　文頭に'#'があったら while の条件へ
                //------------------------------------
                if (l.Length == 0)
                {
                    // 空文列、つまりは文字通りなにも格納されていないなら、何もせず読み飛ばす
                }

                else if (l[0] == '#')            //'#'は コメントアウト
                {
                    // Empty lines fall through the branch above without being counted, which has
                    // the same effect as the continue used in the other loaders.
                    note_line++;
                }
                else if (note_line == 1)     //'#single'ならスルー
                {
                }
                else
                {
                    max_line++;

                    //------------------------------------
                    // １行読取
                    //------------------------------------
                    string[] tokens = l.Split(',');
                    //-------------------------------------
                    // 行の要素分ループ
                    //-------------------------------------
                    int fieldCount = 0;               //ループの次数
                    foreach (var item in tokens)
                    {
                        fieldCount++;
                    }
                    //-------------------------------------

                    if (fieldCount > maxkakutyou)
                    {
                        maxkakutyou = fieldCount;
                    }
                }
            }
            //---------------------------------------------------

            r.Close();

            // A buffer of at least 50 entries keeps index 43 valid.
            if (maxkakutyou < 50) maxkakutyou = 50;
            // Reports 50 columns although only columns 0 to 2 receive values.
            _col = 50;
            _row = max_line;

            string[] fields = new string[maxkakutyou];
            string[,] table = new string[_row, _col];
            this._matrix = table;

            maxkakutyou = 0;        //拡張行数
            max_line = 0;           //行数
            note_line = 0;          //コメント行数

            r = new StreamReader(str, Encoding.GetEncoding("shift-jis"));

            l = r.ReadLine();          //ヘッダ

            //---------------------------------------------------
            // 行の連想配列値代入
            //---------------------------------------------------
            while ((l = r.ReadLine()) != null)           //１行づつ読み込む
            {
                //------------------------------------
                // 読み込んだファイルの 改行("\r") を削除して、先頭と末尾にあるスペースを削除
                //------------------------------------
                l = l.Trim();

                //------------------------------------
                // 入力がない か　文頭に'#'があったら while の条件へ
                //------------------------------------
                if (l.Length == 0)
                {
                    continue;
                }

                if (l[0] == '#')            //'#'は コメントアウト
                {
                    note_line++;
                }
                else if (note_line == 1)     //'#single'ならスルー
                {
                }
                else
                {
                    //------------------------------------
                    // １行読取
                    //------------------------------------
                    string[] tokens = l.Split(',');
                    //-------------------------------------
                    // 行の要素分ループ
                    //-------------------------------------
                    maxkakutyou = 0;               //ループの次数
                    foreach (string token in tokens)                //foreach(単語 in 配列)
                    {
                        string field = token;               //取得したカラムの値
                        field = field.Trim();

                        if (field.Length == 0)
                        {
                            fields[maxkakutyou] = "";
                        }
                        else
                        {
                            char chr = field[0];
                            if (chr == '"')
                            {
                                string[] quoted = field.Split('"');
                                fields[maxkakutyou] = quoted[1];
                            }
                            else if (chr == '\'')
                            {
                                string[] quoted = field.Split('\'');
                                fields[maxkakutyou] = quoted[1];
                            }
                            else
                            {
                                fields[maxkakutyou] = field;
                            }
                        }

                        maxkakutyou++;
                    }
                    //-------------------------------------
                    // 拡張行数以降 ""挿入
                    //-------------------------------------
                    while (maxkakutyou < col)
                    {
                        // Padding stops at col (50), not at the buffer length. This is enough for
                        // every index read below.
                        fields[maxkakutyou] = "";
                        maxkakutyou++;
                    }

                    if (fields[43] != "")
                    {
                        // Columns 0 and 1 take source fields 3 and 4, not 0 and 1 as in the color
                        // and hairstyle loaders.
                        table[max_line, 0] = fields[3];
                        table[max_line, 1] = fields[4];

                        table[max_line, 2] = fields[43]; // ファイル名

                        max_line++;
                    }
                }
            }
            r.Close();

            // Final count of kept rows.
            _row = max_line;
        }

        //==========================================================================================
        // ReadItempictaddBackCsv - itempictadd.csv を読み込む
        //==========================================================================================
        public void ReadItempictaddBackCsv()
        {
            // Same two-pass parsing with a 50-column table. A row is kept only when field 22 is
            // non-empty. Fields 3 and 4 go to columns 0 and 1 and field 22 goes to column 19; all
            // other cells stay null.
            string l;   // csv読み込み用

            int maxkakutyou = 0,// 拡張列数
                max_line = 0,
                note_line = 0; // コメント行数。'＃'記号をカウント

            // itempictadd.csvの絶対パスを生成
            string str = Application.StartupPath + @"\" + @"data\" + @"itempictadd.csv";
            // 文字コードがShift_JISのStreamReader作成
            StreamReader r = new StreamReader(str, Encoding.GetEncoding("shift-jis"));

            // エラー検索
            if (r == null)
            {
                return;
            }

            // ヘッダーの先頭行を読み飛ばす
            l = r.ReadLine();
            //---------------------------------------------------
            // ★最大行数/最小行数
            //---------------------------------------------------
            while ((l = r.ReadLine()) != null)
            {
                //------------------------------------
                // 読み込んだファイルの 改行("\r") を削除して、先頭と末尾にあるスペースを削除
                //------------------------------------
                l = l.Trim();

                //------------------------------------
                // 入力がない か　文頭に'#'があったら while の条件へ
                //------------------------------------
                if (l.Length == 0)
                {
                    // 空文列、つまりは文字通りなにも格納されていないなら、何もせず読み飛ばす
                }

                else if (l[0] == '#')            //'#'は コメントアウト
                {
                    note_line++;
                }
                else if (note_line == 1)     //'#single'ならスルー
                {
                }
                else
                {
                    max_line++;

                    //------------------------------------
                    // １行読取
                    //------------------------------------
                    string[] tokens = l.Split(',');
                    //-------------------------------------
                    // 行の要素分ループ
                    //-------------------------------------
                    int fieldCount = 0;               //ループの次数
                    foreach (var item in tokens)
                    {
                        fieldCount++;
                    }
                    //-------------------------------------

                    if (fieldCount > maxkakutyou)
                    {
                        maxkakutyou = fieldCount;
                    }
                }
            }
            //---------------------------------------------------

            r.Close();

            // A buffer of at least 50 entries keeps index 22 valid.
            if (maxkakutyou < 50) maxkakutyou = 50;

            // Width of 50 leaves room for column 19 used below.
            _col = 50;

            _row = max_line;

            string[] fields = new string[maxkakutyou];
            string[,] table = new string[_row, _col];
            this._matrix = table;


            maxkakutyou = 0;        //拡張行数
            max_line = 0;           //行数
            note_line = 0;          //コメント行数

            r = new StreamReader(str, Encoding.GetEncoding("shift-jis"));

            l = r.ReadLine();          //ヘッダ

            //---------------------------------------------------
            // 行の連想配列値代入
            //---------------------------------------------------
            while ((l = r.ReadLine()) != null)           //１行づつ読み込む
            {
                //------------------------------------
                // 読み込んだファイルの 改行("\r") を削除して、先頭と末尾にあるスペースを削除
                //------------------------------------
                l = l.Trim();

                //------------------------------------
                // 入力がない か　文頭に'#'があったら while の条件へ
                //------------------------------------
                if (l.Length == 0)
                {
                    continue;
                }

                if (l[0] == '#')            //'#'は コメントアウト
                {
                    note_line++;
                }
                else if (note_line == 1)     //'#single'ならスルー
                {
                }
                else
                {
                    //------------------------------------
                    // １行読取
                    //------------------------------------
                    string[] tokens = l.Split(',');
                    //-------------------------------------
                    // 行の要素分ループ
                    //-------------------------------------
                    maxkakutyou = 0;               //ループの次数
                    foreach (string token in tokens)                //foreach(単語 in 配列)
                    {
                        string field = token;               //取得したカラムの値
                        field = field.Trim();

                        if (field.Length == 0)
                        {
                            fields[maxkakutyou] = "";
                        }
                        else
                        {
                            char chr = field[0];
                            if (chr == '"')
                            {
                                string[] quoted = field.Split('"');
                                fields[maxkakutyou] = quoted[1];
                            }
                            else if (chr == '\'')
                            {
                                string[] quoted = field.Split('\'');
                                fields[maxkakutyou] = quoted[1];
                            }
                            else
                            {
                                fields[maxkakutyou] = field;
                            }
                        }

                        maxkakutyou++;
                    }
                    //-------------------------------------
                    // 拡張行数以降 ""挿入
                    //-------------------------------------
                    while (maxkakutyou < col)
                    {
                        // Clears the buffer up to col so entries from a longer previous row are
                        // reset before the field 22 test.
                        fields[maxkakutyou] = "";
                        maxkakutyou++;
                    }

                    //---------------------------------------
                    if (fields[22] != "")
                    {
                        // Reached only for rows whose field 22 is non-empty.
                        table[max_line, 0] = fields[3];
                        table[max_line, 1] = fields[4];

                        // Column 19 is the only other cell written. Columns 2 to 18 and 20 to 49
                        // stay null in kept rows.
                        table[max_line, 19] = fields[22];    // ファイル名

                        max_line++;
                    }
                }
            }
            r.Close();

            // Final count of kept rows.
            _row = max_line;
        }
    }
}
