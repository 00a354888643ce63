using System.Drawing;
using System.Windows.Forms;

namespace MRB2PMX
{
    /// <summary>
    /// Shown while the main window loads the game's data.
    /// </summary>
    public class SplashForm : Form
    {
        public SplashForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(240, 60);
            ShowInTaskbar = false;
            Controls.Add(new Label { Text = "MRB2PMX 起動中…", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}
