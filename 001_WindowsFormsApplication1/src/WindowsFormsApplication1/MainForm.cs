/*
 * Lets the user drop a .spr, .tga, .bmp or .png file on the window, shows it as the form's
 * background, and saves what is shown as BMP or in the TGA-named layout. shownKind records which
 * field holds the current picture, and the save and click handlers branch on it. A sprite file can
 * hold several frames, and each click on the form shows the next one. On every change the window
 * is resized to the image size plus 50, never below 256 in either direction.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TgaClass;

namespace WindowsFormsApplication1
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// 0 until a file has been shown, then 1, 2 or 3 for a picture in spr, tga or img.
        /// </summary>
        int shownKind;
        /// <summary>
        /// Base name of the last dropped file without its extension, used as the default save name.
        /// </summary>
        string FileName = "";
        /// <summary>
        /// Index into spr of the frame on screen.
        /// </summary>
        int sprNum;
        Bitmap[] spr;
        Bitmap tga;
        Bitmap img;

        public MainForm()
        {
            InitializeComponent();
        }

        //ファイルドラッグ＆ドロップ
        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            //ドロップされたファイル取得
            string[] fileName = (string[])e.Data.GetData(DataFormats.FileDrop);
            //デフォルトファイル名
            Tga2Bmp t2b = new Tga2Bmp();

            // Only the first dropped file is used, and the extension is lower-cased so ".SPR" and
            // ".spr" match.
            FileName = Path.GetFileNameWithoutExtension( fileName[0] );
            string ext = Path.GetExtension( fileName[0] );
            ext = ext.ToLower();

            // Extensions other than these four fall through every branch and change nothing.
            if (ext == ".spr")
            {
                Bitmap[] read = t2b.ReadSpr( fileName[0] );
                // A sprite file with no entries leaves the previous picture and state untouched.
                if (read[0] == null) return;
                spr = read;
                shownKind = 1;
                sprNum = 0;
                toolStripStatusLabel1.Text = "枚数 " + (sprNum + 1) + " : " + spr.Length;
                toolStripStatusLabel2.Text = "タイプ" + ext;

                // For example, a 300×100 frame gives a 350×256 window.
                int w = spr[sprNum].Width + 50;
                if (w < 256) w = 256;
                this.Width = w;
                int h = spr[sprNum].Height + 50;
                if (h < 256) h = 256;
                this.Height = h;
                this.BackgroundImage = spr[sprNum];
                return;
            }
            else if( ext == ".tga" )
            {
                Bitmap read = t2b.ReadTga( fileName[0] );
                if (read == null) return;
                tga = read;
                shownKind = 2;
                toolStripStatusLabel1.Text = "枚数 1";
                toolStripStatusLabel2.Text = "タイプ" + ext;

                int w = tga.Width + 50;
                if (w < 256) w = 256;
                this.Width = w;
                int h = tga.Height + 50;
                if (h < 256) h = 256;
                this.Height = h;
                this.BackgroundImage = tga;
                return;
            }
            else if( ext == ".bmp" || ext == ".png" )
            {
                // A copy, as an image read from a stream needs that stream open.
                using (FileStream fs = new FileStream( fileName[0], FileMode.Open, FileAccess.Read ))
                using (Image read = Bitmap.FromStream( fs )) img = new Bitmap( read );
                shownKind = 3;
                toolStripStatusLabel1.Text = "枚数 1";
                toolStripStatusLabel2.Text = "タイプ" + ext;

                int w = img.Width + 50;
                if (w < 256) w = 256;
                this.Width = w;
                int h = img.Height + 50;
                if (h < 256) h = 256;
                this.Height = h;
                this.BackgroundImage = img;
            }
        }

        //ドラッグ＆ドロップ中にカーソルを合わせた段階
        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            //ファイルがFileDropの場合Copy
            if (e.Data.GetDataPresent( DataFormats.FileDrop ))
            {
                // Without an effect set here, the drop is refused and MainForm_DragDrop never
                // runs.
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
        }

        private void MainForm_MouseClick(object sender, MouseEventArgs e)
        {
            if (shownKind == 1)
            {
                sprNum++;
                // Wraps back to the first frame after the last one.
                if (sprNum == spr.Length) sprNum = 0;
                toolStripStatusLabel1.Text = "枚数 " + (sprNum + 1) + " : " + spr.Length;

                int w = spr[sprNum].Width + 50;
                if (w < 256) w = 256;
                this.Width = w;
                int h = spr[sprNum].Height + 50;
                if (h < 256) h = 256;
                this.Height = h;
                this.BackgroundImage = spr[sprNum];
            }
        }

        //保存ダイアログを開く
        private void 保存ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // There is nothing to save until a file has been shown.
            if (shownKind == 0) return;
            string defName = FileName;
            if (defName == "") defName = "eco";
            // カレントディレクトリを取得し、ダイアログの初期ディレクトリとして設定する
            saveFileDialog1.InitialDirectory = Directory.GetCurrentDirectory();
            saveFileDialog1.Filter =  "bmpファイル|*.bmp";
            saveFileDialog1.FileName = defName;
            if (saveFileDialog1.ShowDialog() != DialogResult.OK) return;
            defName = saveFileDialog1.FileName;

            // For sprite files, only the frame on screen is saved.
            if (shownKind == 2) tga.Save(defName, System.Drawing.Imaging.ImageFormat.Bmp);
            else if( shownKind == 1 ) spr[sprNum].Save(defName, System.Drawing.Imaging.ImageFormat.Bmp);
            else if( shownKind == 3 ) img.Save(defName, System.Drawing.Imaging.ImageFormat.Bmp);
        }

        //アプリケーション強制終了
        private void 終了ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            //現在のウィンドウを閉じる
            Close();
        }

        private void TgaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (shownKind == 0) return;
            string defName = FileName;
            if (defName == "") defName = "eco";
            // カレントディレクトリを取得し、ダイアログの初期ディレクトリとして設定する
            saveFileDialog1.InitialDirectory = Directory.GetCurrentDirectory();
            saveFileDialog1.Filter = "tgaファイル|*.tga";
            saveFileDialog1.FileName = defName;
            if (saveFileDialog1.ShowDialog() != DialogResult.OK) return;
            defName = saveFileDialog1.FileName;

            Tga2Bmp t2b = new Tga2Bmp();
            // BackgroundImage is whichever picture was last shown, so all three kinds go through
            // the same 32-bit TGA writer.
            t2b.SaveTga( BackgroundImage, defName );
        }
    }
}
