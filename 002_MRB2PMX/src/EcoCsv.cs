/*
 * Loads a CSV file through the EcoSearch reader, decodes its bytes as Shift_JIS, and keeps each
 * non-blank, non-comment line as an array of comma-split tokens. ReadEcoCsv must run before
 * matrix, row or col hold data.
 */
using System;
using System.Text;
using Microsoft.VisualBasic;

namespace MRB2PMX
{
    [Serializable()]
    public class EcoCsv
    {
        private string[][] _matrix; // [CSV_INDEX][TOKEN_INDEX]
        private int _col; // = number of tokens in line with most tokens (max in ArrayTokens)
        private int _row; // = number of lines in .csv

        public int col {
            get
            {
                return _col;
            }
        }
        public int row {
            get
            {
                return _row;
            }
        }
        public string[][] matrix {
            get
            {
                return _matrix;
            }
        }

        private string[] delimiter = { "\r\n" };
        private EcoSearch es;

        public EcoCsv(EcoSearch _es)
        {
            es = _es;
        }

        public bool ReadEcoCsv(string csvfile)
        {
            int cc;
            int rc;
            string[] buf;
            string sml;
            byte[] bn;

            cc = 0; rc = 0;
            bn = es.ReadEcoFile(csvfile, "");
            if (bn is null)
            {
                // A failed read leaves the matrix and counts as they were.
                return false;
            }

            string[] lines = Strings.Split(Encoding.GetEncoding("Shift_JIS").GetString(bn), "\r\n");
            cc = 0; this._col = 0; rc = lines.Length; this._row = rc;
            // One slot is allocated per raw line, so slots at index row and beyond stay null.
            this._matrix = new string[rc][];
            cc = 0; rc = 0;
            foreach (string line in lines)
            {
                sml = line.Trim();
                // Lines that trim to empty or start with '#' are skipped and not counted.
                if (sml.Length > 0 && sml[0] != '#')
                {
                    // For example, "a,b,c" gives three tokens, raising col to 3 if it was lower.
                    buf = sml.Split(',');
                    this._matrix[rc] = buf;
                    cc = buf.Length;
                    if (cc > this._col)
                    {
                        this._col = cc;
                    }
                    rc++;
                }
            }
            this._row = rc;

            return true;
        }
    }
}
