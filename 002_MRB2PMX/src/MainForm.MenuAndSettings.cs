/*
 * Handles the main form's menu commands and setting controls. The open and save commands share
 * openFileName, so each dialog proposes the file last used. Loading a file fills the form's combo
 * boxes from the values Ec returns, with IsView off, and then calls ViewUpdate once. Most setting
 * handlers copy a control's state into a field or into Es and then call ViewUpdate. The view-list
 * buttons rename or clear the first selected entry.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.VisualBasic;
using SharpDX;
using SharpDX.Direct3D9;

namespace MRB2PMX
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Proposes the current file name, and stores the chosen path back into openFileName only
        /// on OK; a cancelled dialog changes nothing.
        /// </summary>
        private void 名前を付けて保存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveFileDialog1.InitialDirectory = Directory.GetCurrentDirectory();
            saveFileDialog1.Filter = "xmlファイル|*.xml";
            saveFileDialog1.FileName = Path.GetFileName(openFileName);

            if (saveFileDialog1.ShowDialog() != DialogResult.OK) return;

            openFileName = saveFileDialog1.FileName;
            Ec.SaveEqui(openFileName);

        }
        /// <summary>
        /// Stops silently when the file is missing or Ec.LoadEqui returns false. The values are
        /// read into locals before any combo box is set.
        /// </summary>
        void OpenEcoCharaFile(string fileName)
        {
            if (!File.Exists(fileName)) return;

            if (!Ec.LoadEqui(fileName)) { return; }

            string FaceType = Ec.GetEqui2(装備箇所2.顔面).ToString();
            // "00" pads to two digits, so a value of 3 becomes "03" before GetEyeName looks up the
            // name.
            string EyeColor = Ec.GetEqui2(装備箇所2.目の色).ToString("00");
            int HairColor = Ec.GetEqui2(装備箇所2.髪の色);
            int  Type = Ec.GetEqui2(装備箇所2.種族);
            int   表情 = Ec.GetEqui2(装備箇所2.表情);
            IsView = false;
            // Switching to the chara list clears the equipment, so the file is loaded again after it.
            if (TypeComboBox.SelectedIndex != ModelTypeName.PC) { TypeComboBox.SelectedIndex = ModelTypeName.PC; Ec.LoadEqui(fileName); }
            SexComboBox.SelectedIndex = Ec.GetEqui2(装備箇所2.性別);
            // Selects the first row whose column 1 equals the value's text, so a value of 12
            // matches "12". If no row matches, the combo box keeps its old selection.
            for (int i = 0;i < Face.row;i++)
            {
                if (Face.matrix[i, 1] == FaceType)
                {
                    FaceTypeComboBox.SelectedIndex = i;
                    break;
                }
            }
            EyeColorComboBox.SelectedItem = GetEyeName(EyeColor);
            HairColorComboBox.SelectedIndex = HairColor;
            種族ComboBox.SelectedIndex = Type;
            表情comboBox.SelectedIndex = 表情;

            HaloComboBox.SelectedIndex = Ec.GetEqui2(装備箇所2.上位転生の輪);
            WingComboBox.SelectedIndex = Ec.GetEqui2(装備箇所2.上位転生の羽);
            WingColorComboBox.SelectedIndex = Ec.GetEqui2(装備箇所2.上位転生の羽の色);
            TailComboBox.SelectedIndex = Ec.GetEqui2(装備箇所2.上位転生の尻尾);
            // IsView is turned back on before the single redraw that follows all the selections
            // above.
            IsView = true;
            ViewUpdate();
        }
        private void 開くToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog1.InitialDirectory = Directory.GetCurrentDirectory();
            OpenFileDialog1.Filter = "xmlファイル|*.xml";
            OpenFileDialog1.FileName = Path.GetFileName(openFileName);
            if (OpenFileDialog1.ShowDialog() != DialogResult.OK) return;

            openFileName = OpenFileDialog1.FileName;
            OpenEcoCharaFile(openFileName);
        }
        private void バージョン情報ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closes any version form opened earlier, so repeated clicks leave one open.
            // Show(this) makes the form modeless and owned by the main form.
            if (Vf != null) Vf.Close();
            Vf = new VerForm();
            Vf.Show(this);           
        }

        private void 装備全解除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // AddSavedEquiData runs before ClearEquiAll, so it is called while the equipment is
            // still in place.
            Ec.AddSavedEquiData();
            //保存されているパーツを取り外し
            Ec.ClearEquiAll();
            ViewUpdate();
        }

        private void Label_MouseClick(object sender, MouseEventArgs e)
        {
            // The label's Tag holds the 装備箇所 slot it shows, and the path for that slot goes to
            // ViewPropety.
            String itemPath = Ec.GetEqui((装備箇所)((Label)sender).Tag);
            ViewPropety(sender, e, itemPath);
        }

        private void listView1_MouseClick(object sender, MouseEventArgs e)
        {
            String itemPath = listView1.FocusedItem.Text;
            ViewPropety(sender, e, itemPath);
        }

        private void WallComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // Builds a 40-entry array of empty strings in which only index 2 holds the chosen
            // wall, because WallList shares the combo box's indexes. If the model fails to open,
            // its error is appended to OutputBox and the view is not redrawn.
            String[] EquiStr = new String[40];
            for (int iE = 0; iE < EquiStr.Length; iE++) EquiStr[iE] = "";
            EquiStr[2] = WallList[WallComboBox.SelectedIndex];
            EmWall = new EcoModel(Es);
            if (!EmWall.OpenEcoModel(EquiStr, 1.0f,""))
            {
                OutputBox.Text += EmWall.errMessage;
                return;
            }
            ViewUpdate();
        }

        private void UnpackCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Es.SetUnpck(UnpackCheckBox.Checked);
            ViewUpdate();
        }

        private void PriFileCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Es.SetPri(PriFileCheckBox.Checked);
            ViewUpdate();
        }

        private void ZoomModeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            //ズームモード切り替え
            Ev.SetZoomMode(ZoomModeCheckBox.Checked);
        }

        private void WeponCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Wepon = WeponCheckBox.Checked;
            ViewUpdate();
        }

        private void CacheCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the same value to Es and to the form's field so that the two agree.
            Es.IsNotCache = CacheCheckBox.Checked;
            IsNotCache = Es.IsNotCache;
            ViewUpdate();
        }
        private void TribeLimitCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            IsNotTribeLimit = TribeLimitCheckBox.Checked;
            // Reruns the type-change logic instead of only redrawing, because the limit depends on
            // the model type.
            TypeComboBoxIndexChanged();
        }
        private void SingleClickCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            IsSingleClickChangeEqui = SingleClickCheckBox.Checked;
        }
        private void AutoSaveCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            IsAutoSave = AutoSaveCheckBox.Checked;
        }
        private void MotionChangeButton_Click(object sender, EventArgs e)
        {
            // Takes the raw text as the motion and sets IsSetMotion before the redraw. MotionBox
            // then returns to its first entry.
            motionSp = MotionNumberTextBox.Text;
            IsSetMotion = true;
            ViewUpdate();
            MotionBox.SelectedIndex = 0;
        }

        private void MotionNumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter repeats the steps of MotionChangeButton_Click.
            if ( e.KeyCode == Keys.Return)
            {
                motionSp = MotionNumberTextBox.Text;
                IsSetMotion = true;
                ViewUpdate();
                MotionBox.SelectedIndex = 0;
            }
        }

        private void EcoViewRenameButton_Click(object sender, EventArgs e)
        {
            //ビューのリネーム
            if (EcoViewListView.SelectedItems.Count > 0)
            {
                // Uses only the first selected entry. An unregistered entry gets a default name
                // from its 1-based index, so index 4 becomes "PC05".
                int Index = EcoViewListView.SelectedItems[0].Index;
                string HeadText;
                string TailText = EcoViewData[Index].Attr[1];
                if (TailText == "未登録")
                {
                    TailText = "PC" + (Index + 1).ToString("00");
                }
                HeadText = Microsoft.VisualBasic.Interaction.InputBox("名前", "", TailText);
                // InputBox returns an empty string on Cancel, so both Cancel and an empty name
                // leave the entry unchanged.
                if (HeadText != "")
                {
                    SetEcoView(Index, HeadText);
                }
            }


        }

        private void EcoViewClearButton_Click(object sender, EventArgs e)
        {
            //ビューのクリア
            if (EcoViewListView.SelectedItems.Count > 0)
            {
                // Only the first selected entry is cleared, even when several are selected.
                int Index = EcoViewListView.SelectedItems[0].Index;
                ClearEcoView(Index);
            }

        }

        protected override void Dispose(bool disposing)
        {
            // The form's components are disposed only on an explicit dispose. The base class
            // always runs last.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
