/*
 * Shows the program name and, under it, the version from Application.ProductVersion. OK closes the
 * window.
 */
using System;
using System.Windows.Forms;

namespace MRB2PMX
{
    /// <summary>
    /// The version window of ヘルプ → バージョン情報.
    /// </summary>
    public partial class VerForm : Form
    {
        public VerForm()
        {
            InitializeComponent();
            label2.Text = "Version " + Application.ProductVersion;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
