/*
 * Handles the main window's events for picking a model type, filtering and listing its entries,
 * equipping the chosen entry and passing display settings on to the viewer. Type changes,
 * searches, slot check boxes and the tribe choice all go through TypeComboBoxIndexChanged. It
 * loads each type's data the first time that type is shown, rebuilds the class box only when the
 * type changes, and fills the ListViewItem array that the virtual list view reads through
 * RetrieveVirtualItem. A click or double click on a row passes the row's id to ChangeEqui, which
 * puts it into an Ec equipment slot and then calls ViewUpdate. The appearance boxes write to Ec
 * with SetEqui2, and most display controls forward their values to Ev only when Ev is not null.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace MRB2PMX
{
    public partial class MainForm : Form
    {
        private void OutputBox_TextChanged(object sender, EventArgs e)
        {
            // Moving the caret to the end and scrolling keeps newly appended text in view, such as
            // the floor loading errors added at the end of this file.
            OutputBox.SelectionStart = OutputBox.Text.Length;
            OutputBox.ScrollToCaret();
        }

        private void TypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list is rebuilt for the new type first. Then every slot and the saved equipment
            // history are cleared, and a fresh model plus empty partner models replace the old
            // ones, so nothing from the previous type is drawn.
            this.TypeComboBoxIndexChanged();

            Ec.ClearEquiAll();
            Ec.ClearSavedEquiData();
            this.Em = new EcoModel(Es);
            this.EmRidePartner = null;
            this.EmPartner = null;

            ViewUpdate();
        }

        private void ClassComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the character and DEM lists filter by class, so for other types a class change
            // leaves the list as it is.
            switch (TypeIndex)
            {
                case 0:
                    // キャラクター
                    CreateListViewItemsToChara();
                    break;
                case 4:
                    // DEM
                    CreateListViewItemsToDem();
                    break;
            }
        }

        /// <summary>
        /// Builds the character list by applying, in order, the sex/tribe check, the slot fit, the
        /// checked slot box, the class box and the search text. It then hands the rows to the
        /// virtual list.
        /// </summary>
        private void CreateListViewItemsToChara()
        {
            int select = GetEquiCheckBox();            // 装備箇所
            int Sex = Ec.GetEqui2(装備箇所2.性別);      // 性別
            int tribe;                                  // 種族
            if (IsNotTribeLimit)
            {
                // -1 is passed to CheckId in place of a tribe when tribe limits are off.
                tribe = -1;
            }
            else
            {
                tribe = Ec.GetEqui2(装備箇所2.種族);
            }

            List<ListViewItem> arraylist = new List<ListViewItem>();
            foreach (string key in CharaData.GetAllId())
            {
                if (!CharaData.CheckId(key, Sex, tribe))
                    continue;

                string type_name = CharaData.GetTypeName(key);
                // DEM parts fit no slot of the character's own and stay on the DEM list.
                装備箇所 slot = Ec.GetEquiNum(type_name, false);
                if (slot == 装備箇所.該当なし)
                    continue;
                // select is -1 when no slot box is checked, so every slot passes. Otherwise only
                // items whose slot number equals the checked box's index pass.
                if (select != -1 && (int)slot != select)
                    continue;
                // Class index 0 lets every class through. Any other index must map, through
                // Ec.GetTypeName, to exactly this item's type name.
                if (ClassComboBox.SelectedIndex != 0 && Ec.GetTypeName(TypeIndex, ClassComboBox.SelectedIndex) != type_name)
                    continue;

                string name = CharaData.GetName(key);
                // An empty search box matches all items. Otherwise the name must contain the
                // search text somewhere.
                if (searchBox.Text != "" && name.IndexOf(searchBox.Text) < 0)
                    continue;

                ListViewItem item = new ListViewItem(new string[] { key, name });
                // Both sub-items carry the display name as Tag, and listView1_SelectedIndexChanged
                // reads sub-item 0's Tag into ItemNameTextBox.
                item.SubItems[0].Tag = name;
                item.SubItems[1].Tag = name;
                arraylist.Add(item);
            }
            this.ListViewItem = arraylist.ToArray();

            // 一覧更新
            listView1.VirtualListSize = 0;
            // The size is set to 0 first because setting the same count again would not make the
            // virtual list refresh its rows. Resetting it makes the list ask RetrieveVirtualItem
            // for every row again, even when the new list has the same length.
            listView1.VirtualListSize = this.ListViewItem.Length;
        }

        /// <summary>
        /// Builds the DEM list from the loaded DEM rows. In each row, field 0 is the id, field 1
        /// the name and field 40 the type name. Fields 42 and 43 hold "1" when the item is shown
        /// for sex 1 and sex 0 respectively.
        /// </summary>
        private void CreateListViewItemsToDem()
        {
            int select = GetEquiCheckBox();            // 装備箇所
            int Sex = Ec.GetEqui2(装備箇所2.性別);      // 性別

            List<ListViewItem> arraylist = new List<ListViewItem>();
            foreach (KeyValuePair<string, string[]> pair in ViewData[ModelTypeName.DEM])
            {
                bool flag = false;
                // Only sex 1 reads field 42 and only sex 0 reads field 43. Any other sex value
                // leaves flag false, so the DEM list comes out empty.
                if (Sex == 1 && pair.Value[42] == "1")
                {
                    // The slot test here calls GetEquiNum with true, unlike the character list, so
                    // type names map to DEM slots.
                    if (select == -1)
                        flag = true;
                    else if ((int)Ec.GetEquiNum(pair.Value[40], true) == select)
                        flag = true;
                }
                else if (Sex == 0 && pair.Value[43] == "1")
                {
                    if (select == -1)
                        flag = true;
                    else if ((int)Ec.GetEquiNum(pair.Value[40], true) == select)
                        flag = true;
                }

                // The class filter runs before flag is checked, so a row of the wrong class is
                // skipped whichever sex fields it has.
                if (ClassComboBox.SelectedIndex != 0 && Ec.GetTypeName(TypeIndex, ClassComboBox.SelectedIndex) != pair.Value[40])
                    continue;

                if (flag)
                {
                    if (searchBox.Text != "" && pair.Value[1].IndexOf(searchBox.Text) < 0)
                        continue;

                    string[] columns = new string[2];
                    columns[0] = pair.Value[0];
                    columns[1] = pair.Value[1];
                    ListViewItem item = new ListViewItem(columns);
                    item.SubItems[0].Tag = columns[1];
                    item.SubItems[1].Tag = columns[1];
                    arraylist.Add(item);
                }
            }
            this.ListViewItem = arraylist.ToArray();

            // 一覧更新
            listView1.VirtualListSize = 0;
            listView1.VirtualListSize = this.ListViewItem.Length;
        }

        /// <summary>
        /// コンボボックスセレクト
        /// </summary>
        private void TypeComboBoxIndexChanged()
        {
            // The old index is kept so that the class box is rebuilt only on a real type change.
            // Reruns from the search box, slot boxes or tribe keep the current class choice.
            int old_type = TypeIndex;
            this.TypeIndex = TypeComboBox.SelectedIndex;
            // TypeIndex has already been updated when this returns, so an out-of-range selection
            // leaves the list and buttons as they were but stores the new index.
            if (TypeIndex == -1 || TypeIndex >= ViewData.Length)
                return;

            // Each type's data is built once, the first time the type is shown. Later calls reuse
            // ViewData and the data objects.
            if (ViewData[TypeIndex] == null)
            {
                switch (TypeIndex)
                {
                    case 0:
                        ViewData[TypeIndex] = new Dictionary<string, string[]>();
                        this.CharaData = new CharaDataClass(Es, Ec);
                        break;
                    case 1:
                        ViewData[TypeIndex] = new Dictionary<string, string[]>();
                        this.MonsterData = new MonsterDataClass(Es);
                        break;
                    case 2:
                        ViewData[TypeIndex] = new Dictionary<string, string[]>();
                        this.FurnitureData = new FurnitureDataClass(Es);
                        break;
                    case 3:
                        ViewData[TypeIndex] = new Dictionary<string, string[]>();
                        this.NpcData = new NpcDataClass(Es);
                        break;
                    case 4:
                        setviewDataDem();
                        break;
                    case 5:
                        SetViewMap();
                        break;
                    case 6:
                        setviewMapObj();
                        break;
                }
            }

            if (TypeIndex == ModelTypeName.OTHER)
            {
                // The OTHER table is replaced with an empty one on every call, so its rows exist
                // only after EquiTabPage_DragDrop fills it.
                ViewData[TypeIndex] = new Dictionary<string, string[]>();
            }


            // クラスセレクトボックス
            if (old_type != TypeIndex)
            {
                SetClassComboBox(TypeIndex);
            }

            switch (TypeIndex)
            {
                case 0:
                    // キャラクター
                    CreateListViewItemsToChara();
                    break;
                case 4:
                    // DEM
                    CreateListViewItemsToDem();
                    break;
                case 1:
                    List<ListViewItem> arraylist_monster = new List<ListViewItem>();
                    foreach (string key in MonsterData.GetAllId())
                    {
                        string name = MonsterData.GetName(key);
                        if (searchBox.Text != "" && name.IndexOf(searchBox.Text) < 0)
                            continue;

                        ListViewItem item = new ListViewItem(new string[] { key, name });
                        item.SubItems[0].Tag = name;
                        item.SubItems[1].Tag = name;
                        arraylist_monster.Add(item);
                    }
                    this.ListViewItem = arraylist_monster.ToArray();

                    // 一覧更新
                    listView1.VirtualListSize = 0;
                    listView1.VirtualListSize = this.ListViewItem.Length;

                    break;
                case 2:
                    List<ListViewItem> arraylist_Furniture = new List<ListViewItem>();
                    foreach (string key in FurnitureData.GetAllId())
                    {
                        string name = FurnitureData.GetName(key);
                        if (searchBox.Text != "" && name.IndexOf(searchBox.Text) < 0)
                            continue;

                        ListViewItem item = new ListViewItem(new string[] { key, name });
                        item.SubItems[0].Tag = name;
                        item.SubItems[1].Tag = name;
                        arraylist_Furniture.Add(item);
                    }
                    this.ListViewItem = arraylist_Furniture.ToArray();

                    // 一覧更新
                    listView1.VirtualListSize = 0;
                    listView1.VirtualListSize = this.ListViewItem.Length;

                    break;
                case 3:
                    List<ListViewItem> arraylist_Npc = new List<ListViewItem>();
                    foreach (string key in NpcData.GetAllId())
                    {
                        string name = NpcData.GetName(key);
                        if (searchBox.Text != "" && name.IndexOf(searchBox.Text) < 0)
                            continue;

                        ListViewItem item = new ListViewItem(new string[] { key, name });
                        item.SubItems[0].Tag = name;
                        item.SubItems[1].Tag = name;
                        arraylist_Npc.Add(item);
                    }
                    this.ListViewItem = arraylist_Npc.ToArray();

                    // 一覧更新
                    listView1.VirtualListSize = 0;
                    listView1.VirtualListSize = this.ListViewItem.Length;

                    break;
                // Types with no data class of their own list straight from their ViewData rows,
                // using field 0 as id and field 1 as name.
                default:
                    List<ListViewItem> arraylist = new List<ListViewItem>();
                    foreach (KeyValuePair<string, string[]> pair in ViewData[TypeIndex])
                    {
                        if (searchBox.Text != "" && pair.Value[1].IndexOf(searchBox.Text) < 0)
                            continue;

                        string[] columns = new string[] { "", "" };
                        columns[0] = pair.Value[0];
                        columns[1] = pair.Value[1];
                        ListViewItem item = new ListViewItem(columns);
                        item.SubItems[0].Tag = columns[1];
                        item.SubItems[1].Tag = columns[1];
                        arraylist.Add(item);
                    }
                    this.ListViewItem = arraylist.ToArray();

                    // 一覧更新
                    listView1.VirtualListSize = 0;
                    listView1.VirtualListSize = this.ListViewItem.Length;

                    break;
            }

            // Saving is offered only while the PC type is shown. Every other type disables the
            // menu item.
            if (TypeIndex == ModelTypeName.PC)
            {
                // キャラクター
                保存ToolStripMenuItem.Enabled = true;
            }
            else
            {
                // キャラクター以外
                保存ToolStripMenuItem.Enabled = false;
            }

            MotionBox.Enabled = true;
        }

        private void 情報ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 情報ウィンドウ
            if (Em != null)
            {
                int left;
                int top;
                // If a property window is already open, the new one takes its place at the same
                // position. The first window opens 10 pixels right of and below the main form's
                // corner.
                if (pf != null)
                {
                    top = pf.Top;
                    left = pf.Left;
                    pf.Close();
                }
                else
                {
                    left = this.Left + 10;
                    top = this.Top + 10;
                }

                // 座標を決める
                pf = new PropertyForm(Em, Ec, MotionBox.SelectedIndex);
                pf.StartPosition = FormStartPosition.Manual;
                pf.Location = new Point(left, top);
                // 見せる
                pf.Show();
            }
        }

        private void 終了ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In virtual mode the selection is read as indices into the ListViewItem array, and
            // nothing happens while no row is selected.
            if (listView1.SelectedIndices.Count == 0)
                return;

            int i = listView1.SelectedIndices[0];
            ItemNameTextBox.Text = (string)ListViewItem[i].SubItems[0].Tag;

            // By default a single click only shows the name. The item is equipped on a single
            // click only when IsSingleClickChangeEqui is set, and double click always equips it.
            if (!IsSingleClickChangeEqui)
                return;

            string id = ListViewItem[i].Text;
            int typeIndex = TypeComboBox.SelectedIndex;
            ChangeEqui(id, typeIndex);
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            string id = listView1.FocusedItem.Text;
            // The second column holds the display name, which becomes the file name used when
            // saving.
            PmxFileName = listView1.FocusedItem.SubItems[1].Text;  // 保存時のファイル名

            int typeIndex = TypeComboBox.SelectedIndex;
            ChangeEqui(id, typeIndex);
        }

        /// <summary>
        /// Puts the entry with this id into a slot chosen by the type index and redraws. Monster,
        /// furniture, NPC and unlisted types put the whole model in the head slot with no equipment
        /// type.
        /// </summary>
        private void ChangeEqui(string id, int typeIndex)
        {
            switch (typeIndex)
            {
                case 0:
                    string type_name = CharaData.GetTypeName(id);
                    EquiTypeName eType = Ec.GetEquiType(type_name);
                    装備箇所 eNum = Ec.GetEquiNum(type_name, false);
                    // The two-hand flag comes from the character data and is stored with the slot,
                    // so Ec knows whether the item takes both hands.
                    bool twoHand = CharaData.IsTwoHand(id);
                    Ec.SetEqui(eNum, id, CharaData.GetName(id), eType, twoHand);

                    // パートナーなら
                    if (eNum == 装備箇所.パートナー)
                    {
                        // Partner type 0 is treated as a ground partner. Every other value is
                        // treated as flying, and Ev gets true or false to match.
                        switch (CharaData.GetPartnerType(id))
                        {
                            case 0:
                                // 地上系
                                Ev.SetPartnerType(true);
                                break;
                            default:
                                // 飛行系
                                Ev.SetPartnerType(false);
                                break;
                        }
                    }
                    break;
                case 4:
                    string type_name1;
                    // An id missing from the DEM table returns at once, with no slot change and no
                    // redraw.
                    if (ViewData[ModelTypeName.DEM].ContainsKey(id))
                    {
                        type_name1 = ViewData[ModelTypeName.DEM][id][40];
                    }
                    else
                    {
                        return;
                    }

                    EquiTypeName eType1 = Ec.GetEquiType(type_name1);
                    // true here selects the DEM mapping from type name to slot, matching the
                    // filter in CreateListViewItemsToDem.
                    装備箇所 eNum1 = Ec.GetEquiNum(type_name1, true);
                    Ec.SetEqui(eNum1, ViewData[ModelTypeName.DEM][id][0], ViewData[ModelTypeName.DEM][id][1], eType1, false);
                    break;
                case 7:
                    // その他
                    Ec.SetEqui(装備箇所.その他, id, "", EquiTypeName.NOTHING, false);
                    break;
                case 1:
                    // モンスター
                    Ec.SetEqui(装備箇所.頭, id, MonsterData.GetName(id), EquiTypeName.NOTHING, false);
                    break;
                case 2:
                    // ファニチャ
                    Ec.SetEqui(装備箇所.頭, id, FurnitureData.GetName(id), EquiTypeName.NOTHING, false);
                    break;
                case 3:
                    // NPC
                    Ec.SetEqui(装備箇所.頭, id, NpcData.GetName(id), EquiTypeName.NOTHING, false);
                    break;
                default:
                    Ec.SetEqui(装備箇所.頭, ViewData[typeIndex][id][0], ViewData[typeIndex][id][1], EquiTypeName.NOTHING, false);
                    break;
            }

            ViewUpdate();
        }

        private void equiButton_Click(object sender, EventArgs e)
        {
            // Each slot button's Tag holds its slot number, and it is cast to the slot enum.
            int no = (int)((Button)sender).Tag;

            // The slot is cleared and redrawn only when GetEquiRoot returns true for it. Otherwise
            // the click does nothing.
            if (Ec.GetEquiRoot((装備箇所)no))
            {
                Ec.ClearEquiButton((装備箇所)no);
                ViewUpdate();
            }
        }

        private void equiCheckBox_Click(object sender, EventArgs e)
        {
            int no = (int)((CheckBox)sender).Tag;

            // The check boxes act as one choice that can also be left empty. Checking one unchecks
            // all the others, while unchecking the checked one leaves none checked, which means no
            // slot filter.
            if (EquiCheckBox[no].Checked)
            {
                for (int i = 0; i < EquiCheckBox.Length; ++i)
                {
                    EquiCheckBox[i].Checked = false;
                }
                EquiCheckBox[no].Checked = true;
            }
            // The list is rebuilt at once, since the checked box is read as the slot filter.
            this.TypeComboBoxIndexChanged();
        }

        /// <summary>
        /// コンボボックスセレクト
        /// </summary>
        private int GetEquiCheckBox()
        {
            for (int i = 0; i < EquiCheckBox.Length; ++i)
            {
                if (EquiCheckBox[i].Checked)
                {
                    return i;
                }
            }
            return -1;
        }

        private void 検索_Click(object sender, EventArgs e)
        {
            // Searching just reruns the list build, which reads searchBox.Text for every row.
            this.TypeComboBoxIndexChanged();
        }

        public void MainForm_Close(object sender, FormClosedEventArgs e)
        {
            // スレッドを強制終了
            if (Ev != null)
            {
                Ev.Close();
            }
        }

        private void MotionBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // モーションの変更をViewerに送る
            if (Ev != null)
            {
                // Besides the motion index, the viewer gets that motion's partner position and PC
                // direction from MotionListData at the same index.
                Ev.SelectMotion(
                    MotionBox.SelectedIndex,
                    MotionListData[MotionBox.SelectedIndex].PartnerPos,
                    MotionListData[MotionBox.SelectedIndex].PcDirection
                    );

                // With the speed bar at 0, the motion length bar is set back to 0 as well.
                if (MotionSpeedTrackBar.Value == 0) { MotionLengthTrackBar.Value = 0; }
            }
        }

        private void SexComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 顔面も更新
            bool isv = IsView;
            // IsView is switched off while the face and hair boxes are refilled, because setting
            // their SelectedIndex raises their own handlers. It is then restored to its earlier
            // value.
            IsView = false;

            int sex = SexComboBox.SelectedIndex;
            Ec.SetEqui2(装備箇所2.性別, sex, "");

            FaceTypeComboBox.Items.Clear();

            for (int i = 0; i < Face.row; ++i)
            {
                FaceTypeComboBox.Items.Add(Face.matrix[i, 0]);
            }
            // Selecting face 0 raises 顔面comboBox_SelectedIndexChanged, which refills the eye
            // colours for that face.
            FaceTypeComboBox.SelectedIndex = 0;

            var hairColorIndex = HairColorComboBox.SelectedIndex;
            HairColorComboBox.Items.Clear();
            foreach (var x in HairColorData)
            {
                // A hair colour whose Sex is 3 is offered for both sexes. Sex 2 is offered only
                // when sex is 1, and Sex 1 only when sex is 0.
                if (
                    x.Value.Sex == 3
                    ||
                    (sex == 1 && x.Value.Sex == 2)
                    ||
                    (sex == 0 && x.Value.Sex == 1)
                    )
                {
                    HairColorComboBox.Items.Add(x.Value.Name);
                }
            }
            // The earlier index is reapplied to the refilled list. Because the list is filtered,
            // the same index can name a different colour after a sex change.
            HairColorComboBox.SelectedIndex = hairColorIndex;

            // 身体が読み込み完了していたら
            if (isv)
            {
                // 装備削除
                Ec.ClearEquiAll();
                Ec.ClearSavedEquiData();
            }

            this.Show();
            IsView = isv;

            // 一覧更新
            this.検索.PerformClick();

            // 再描画
            this.ViewUpdate();
        }

        private void 顔面comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isv = IsView;
            IsView = false;

            int index = FaceTypeComboBox.SelectedIndex;
            string typeNum;


            EyeColorComboBox.Items.Clear();
            // Column 1 of the face table is the face type number, and it is parsed to an int for
            // SetEqui2. Columns 2 and up list the eye types for that face, with empty cells
            // skipped.
            typeNum = Face.matrix[index, 1];

            for (int i = 2; i < Face.col; ++i)
            {
                string typeName = Face.matrix[index, i];
                if (typeName == "")
                    continue;
                // Each eye type is shown under the name from GetEyeName, and
                // 目の色comboBox_SelectedIndexChanged turns it back into a number with GetEyeNumber.
                string key = GetEyeName(typeName);
                EyeColorComboBox.Items.Add(key);
            }

            if (EyeColorComboBox.Items.Count == 0)
            {
                // A face with no eye types disables the eye box, so no eye colour is sent for it.
                EyeColorComboBox.Enabled = false;
            }
            else
            {
                // 目の色
                EyeColorComboBox.Enabled = true;
                EyeColorComboBox.SelectedIndex = 0;
            }

            HairColorComboBox.SelectedText = "ハニーベージュ";
            Ec.SetEqui2(装備箇所2.顔面, int.Parse(typeNum), "");

            IsView = isv;
            this.ViewUpdate();
        }

        private void 目の色comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string key = (string)EyeColorComboBox.SelectedItem;
            int iKey = GetEyeNumber(key);
            Ec.SetEqui2(装備箇所2.目の色, iKey, "");

            this.ViewUpdate();
        }

        private void 髪の色comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            HairColor Value = HairColorData[(string)HairColorComboBox.SelectedItem];
            // The index stored is the position in the filtered hair list, not a key into
            // HairColorData.
            Ec.SetEqui2(装備箇所2.髪の色, HairColorComboBox.SelectedIndex, "");

            this.ViewUpdate();
        }

        private void 種族comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Ec.SetEqui2(装備箇所2.種族, 種族ComboBox.SelectedIndex, "");
            // The tribe is also a list filter, so the list is rebuilt before the redraw.
            this.TypeComboBoxIndexChanged();
            this.ViewUpdate();
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F12)
            {
                if (Ev != null)
                {
                    // F12 only raises the viewer's IsSave flag, and the viewer acts on it.
                    Ev.IsSave = true;
                }
            }
        }

        private void listView1_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Serves rows from the ListViewItem array. Each builder resets VirtualListSize to that
            // array's length, so e.ItemIndex stays in range.
            e.Item = ListViewItem[e.ItemIndex];
        }

        private void motion_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Ev != null)
            {
                Ev.SetAnime(this.motion_checkBox.Checked);
            }
        }

        private void smSizecomboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void shadowcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Ev != null)
            {
                Ev.SetShadow(shadowcheckBox.Checked);
            }
        }

        private void outline_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Ev != null)
            {
                Ev.SetOutline(outline_checkBox.Checked);
            }
        }

        private void outline_trackBar_ValueChanged(object sender, EventArgs e)
        {
            // The bar counts tenths. For example, 15 is shown as "1.5", while the raw 15 is what
            // SetOutlineWeight receives.
            outline_label.Text = (outline_trackBar.Value / 10f).ToString("0.0");

            // 0.0だったら無し
            if (outline_trackBar.Value == 0)
            {
                // Changing the check box raises outline_checkBox_CheckedChanged, so a weight of 0
                // also turns the outline off in the viewer, and any other weight turns it on.
                outline_checkBox.Checked = false;
            }
            else
            {
                outline_checkBox.Checked = true;
            }

            if (Ev != null)
            {
                Ev.SetOutlineWeight(outline_trackBar.Value);
            }
        }

        private void backcolor_R_trackBar_ValueChanged(object sender, EventArgs e)
        {
            backcolor_R_label.Text = backcolor_R_trackBar.Value.ToString();

            // ビューワに送る
            if (Ev != null)
            {
                byte x;
                // All three channel bars are sent together from each handler, so moving one bar
                // never loses the other two. Alpha is 0 when the background is meant to be
                // transparent, and 255 otherwise.
                if (IsAlpha) { x = 0; }
                else { x = 255; }

                Ev.SetBackColor(new SharpDX.ColorBGRA((byte)backcolor_R_trackBar.Value, (byte)backcolor_G_trackBar.Value, (byte)backcolor_B_trackBar.Value, x));
            }

        }

        private void backcolor_G_trackBar_ValueChanged(object sender, EventArgs e)
        {
            backcolor_G_label.Text = backcolor_G_trackBar.Value.ToString();

            // ビューワに送る
            if (Ev != null)
            {
                byte x;
                if (IsAlpha) { x = 0; }
                else { x = 255; }

                Ev.SetBackColor(new SharpDX.ColorBGRA((byte)backcolor_R_trackBar.Value, (byte)backcolor_G_trackBar.Value, (byte)backcolor_B_trackBar.Value, x));
            }

        }

        private void backcolor_B_trackBar_ValueChanged(object sender, EventArgs e)
        {
            backcolor_B_label.Text = backcolor_B_trackBar.Value.ToString();

            // ビューワに送る
            if (Ev != null)
            {
                byte x;
                if (IsAlpha) { x = 0; }
                else { x = 255; }

                Ev.SetBackColor(new SharpDX.ColorBGRA((byte)backcolor_R_trackBar.Value, (byte)backcolor_G_trackBar.Value, (byte)backcolor_B_trackBar.Value, x));
            }

        }

        private void lightY_trackBar_ValueChanged(object sender, EventArgs e)
        {
            if (this.Ev != null)
            {
                this.Ev.SetLightRotationY(lightY_trackBar.Value);
            }
        }

        private void multiSample_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.Ev != null)
            {
                this.Ev.SetMultiSample(multiSample_comboBox.SelectedIndex);
            }
        }

        private void viewSize_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.Ev != null)
            {
                this.Ev.SetViewSize(viewSize_comboBox.SelectedIndex);
            }
        }

        private void fps_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Ev != null)
            {
                this.Ev.SetFpsDraw(fps_checkBox.Checked);
            }
        }

        private void fps_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (fps_comboBox.SelectedIndex)
            {
                // The two waits equal 1000/30 and 1000/60 at single precision, 33.333332 and
                // 16.666666. Any other choice uses 1.
                case 0:
                    waitTime_ = 33.333332061767578;
                    break;
                case 1:
                    waitTime_ = 16.666666030883789;
                    break;
                default:
                    waitTime_ = 1;
                    break;
            }
        }

        private void gpu_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (Ev != null)
            {
                Ev.SetGpuBlend(gpu_checkBox.Checked);
            }
        }

        private void folder_button_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.RootFolder = Environment.SpecialFolder.Desktop;
            fbd.SelectedPath = folder_textBox.Text;
            fbd.ShowNewFolderButton = true;

            // A chosen folder goes into the text box, and its TextChanged handler passes the path
            // to the viewer.
            if (fbd.ShowDialog(this) == DialogResult.OK)
            {
                folder_textBox.Text = fbd.SelectedPath;
            }

        }

        private void folder_textBox_TextChanged(object sender, EventArgs e)
        {
            if (this.Ev != null)
            {
                Ev.SetSsPath(folder_textBox.Text);
            }
        }

        private void ss_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (Ev != null)
            {
                Ev.SetSsDisable(ss_checkBox.Checked);
            }
        }

        private void 表情comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var hyouzyou = 表情comboBox.SelectedIndex;

            Ec.SetEqui2(装備箇所2.表情, hyouzyou, "");
            this.ViewUpdate();
        }

        private void MotionSpeedTrackBar_Scroll(object sender, EventArgs e)
        {
            // Setting the stop box calls motionstop_checkBox_CheckedChanged. Unchecking it there
            // resets the speed to 10 (1.0), so the dragged value and speed are put back
            // afterwards. A value of 0 checks the box and stays at 0.
            int old_value = MotionSpeedTrackBar.Value;
            Ev.Speed = MotionSpeedTrackBar.Value / 10f;
            MotionSpeedLabel.Text = (MotionSpeedTrackBar.Value / 10f).ToString("0.0");

            if (MotionSpeedTrackBar.Value == 0)
            {
                // Checking the box raises motionstop_checkBox_CheckedChanged, which sets the bar
                // to 0 again and sends speed 0.
                motionstop_checkBox.Checked = true;
            }
            else
            {
                // If the box is already unchecked, no event fires and the next three lines rewrite
                // the same values. If it was checked, they undo the reset to 10: dragging to 15
                // ends with speed 1.5 and the label reading "1.5".
                motionstop_checkBox.Checked = false;
                MotionSpeedTrackBar.Value = old_value;
                Ev.Speed = old_value / 10f;
                MotionSpeedLabel.Text = (MotionSpeedTrackBar.Value / 10f).ToString("0.0");
            }
        }

        private void lightX_trackBar_Scroll(object sender, EventArgs e)
        {
            Ev._light_X = lightX_trackBar.Value;
        }

        private void MotionLengthTrackBar_Scroll(object sender, EventArgs e)
        {

        }

        private void motionstop_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (motionstop_checkBox.Checked)
            {
                // Setting Value from code does not raise the TrackBar's Scroll event, so this does
                // not loop back into MotionSpeedTrackBar_Scroll. 10 gives speed 1.0.
                MotionSpeedTrackBar.Value = 0;
            }
            else
            {
                MotionSpeedTrackBar.Value = 10;
            }

            MotionSpeedLabel.Text = (MotionSpeedTrackBar.Value / 10f).ToString("0.0");
            Ev.Speed = MotionSpeedTrackBar.Value / 10f;
        }

        private void WingComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both branches store the same index. The only difference is that index 0 disables the
            // wing colour box and any other index enables it.
            if (WingComboBox.SelectedIndex == 0)
            {
                Ec.SetEqui2(装備箇所2.上位転生の羽, WingComboBox.SelectedIndex, "");
                WingColorComboBox.Enabled = false;

            }
            else
            {
                Ec.SetEqui2(装備箇所2.上位転生の羽, WingComboBox.SelectedIndex, "");
                WingColorComboBox.Enabled = true;

            }

            this.ViewUpdate();
        }

        private void WingColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Ec.SetEqui2(装備箇所2.上位転生の羽の色, WingColorComboBox.SelectedIndex, "");
            this.ViewUpdate();
        }

        private void TailComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Ec.SetEqui2(装備箇所2.上位転生の尻尾, TailComboBox.SelectedIndex, "");
            this.ViewUpdate();
        }

        private void HaloComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Ec.SetEqui2(装備箇所2.上位転生の輪, HaloComboBox.SelectedIndex, "");
            this.ViewUpdate();
        }

        private void Alpha_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            IsAlpha = Alpha_checkBox.Checked;

            if (Ev != null)
            {
                // Transparent mode sends fully transparent black and locks the colour bars.
                // Leaving it sends the bars' colour as opaque. The bars are enabled or disabled
                // only while Ev exists.
                if (IsAlpha)
                {
                    Ev.SetBackColor(new SharpDX.ColorBGRA(0, 0, 0, 0));
                    backcolor_R_trackBar.Enabled = false;
                    backcolor_G_trackBar.Enabled = false;
                    backcolor_B_trackBar.Enabled = false;
                }
                else
                {
                    Ev.SetBackColor(new SharpDX.ColorBGRA((byte)backcolor_R_trackBar.Value, (byte)backcolor_G_trackBar.Value, (byte)backcolor_B_trackBar.Value, 255));
                    backcolor_R_trackBar.Enabled = true;
                    backcolor_G_trackBar.Enabled = true;
                    backcolor_B_trackBar.Enabled = true;
                }
            }
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            searchBox.Text = "";
            TypeComboBoxIndexChanged();
        }

        private void EquiTabPage_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] tmpFilePath = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (tmpFilePath.Length <= 0)
                    return;

                // Switching to OTHER raises the type handler when the index actually changes,
                // which clears the equipment and empties the OTHER table before it is filled
                // below.
                TypeComboBox.SelectedIndex = ModelTypeName.OTHER;
                var arraylist = new List<ListViewItem>();

                for (int i = 0; i < tmpFilePath.Length; i++)
                {
                    // The extension test reads only the first dropped path, on every pass. If that
                    // path is not .TXT in any case, the handler returns before the list is
                    // replaced.
                    if (Path.GetExtension(tmpFilePath[0]).ToUpper() != ".TXT")
                    {
                        return;
                    }

                    string[] columns = new string[2];
                    // Keys are the drop positions "0", "1" and so on. Each row is 40 empty fields,
                    // with field 2 the file name without extension and field 39 its folder.
                    columns[0] = i.ToString();
                    columns[1] = Path.GetFileNameWithoutExtension(tmpFilePath[i]);
                    var row = new string[40];
                    for (int j = 0; j < 40; j++) { row[j] = ""; }
                    row[2] = columns[1];
                    row[39] = Path.GetDirectoryName(tmpFilePath[i]);

                    if (ViewData[ModelTypeName.OTHER] == null)
                    {
                        ViewData[ModelTypeName.OTHER] = new Dictionary<string, string[]>();
                        ViewData[ModelTypeName.OTHER][columns[0]] = row;
                    }
                    else
                    {
                        ViewData[ModelTypeName.OTHER][columns[0]] = row;
                    }


                    ListViewItem viewitem = new ListViewItem(columns);
                    arraylist.Add(viewitem);
                }
                this.ListViewItem = arraylist.ToArray();

                // 一覧更新
                listView1.VirtualListSize = 0;
                listView1.VirtualListSize = this.ListViewItem.Length;
                // The first dropped file is selected and key "0" is equipped in the その他 slot, so
                // it is drawn right after the drop.
                listView1.Items[0].Selected = true;

                Ec.SetEqui(装備箇所.その他, "0", "", EquiTypeName.NOTHING, false);

                this.ViewUpdate();
            }
        }

        private void EquiTabPage_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void ChangeBonecheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (ChangeBonecheckBox.Checked)
            {
                // Changing bones and the arm option are not allowed together, so the arm box is
                // unchecked and locked while bone changing is on.
                Arm_checkBox.Enabled = false;
                Arm_checkBox.Checked = false;
            }
            else
            {
                Arm_checkBox.Enabled = true;
            }


        }

        private void MotionOutputButton_Click(object sender, EventArgs e)
        {
            // Writes the current model's selected motion to "test.vmd", a relative path resolved
            // against the working folder.
            WriteVmd(Em, MotionBox.SelectedIndex, "test.vmd");
            MessageBox.Show("モーションを出力しました");
        }

        private void ViewSizeChangeButton_Click(object sender, EventArgs e)
        {
            if (Ev != null)
            {
                Ev.SetViewSize(viewSize_comboBox.SelectedIndex);
            }
        }

        private void FloorComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            var tmpArray = new string[40];
            for (int i = 0; i < tmpArray.Length; i++) { tmpArray[i] = ""; }
            // A floor is loaded from a 40-field row whose field 2 holds the chosen FloorList
            // entry, the same layout used for dropped files.
            tmpArray[2] = FloorList[FloorComboBox.SelectedIndex];

            EmFloor = new EcoModel(Es);
            // EmFloor has already been replaced when loading fails, so the error text is appended
            // to the output box and the redraw is skipped.
            if (!EmFloor.OpenEcoModel(tmpArray, 1f, ""))
            {
                OutputBox.Text += EmFloor.errMessage;
                return;
            }

            this.ViewUpdate();
        }

        private void ForwardButton_Click(object sender, EventArgs e)
        {
            // Redraws only when Ec reports that it moved forward in the saved equipment history.
            // The back button does the same.
            if (Ec.ForwardSavedEquiData())
            {
                this.ViewUpdate();
            }
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            if (Ec.BackSavedEquiData())
            {
                this.ViewUpdate();
            }
        }

        private void TribeMotionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewUpdate();
        }

        private void EditPmxFile_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            IsEditPmxFile = EditPmxFile_CheckBox.Checked;

            // Editing an existing PMX file locks the vertex, arm and bone-change options, and
            // switches the model's effects off for as long as editing is on.
            vertex_checkBox.Enabled = !IsEditPmxFile;
            Arm_checkBox.Enabled = !IsEditPmxFile;
            ChangeBonecheckBox.Enabled = !IsEditPmxFile;
            Em.IsEffectOn = !IsEditPmxFile;
            ViewUpdate();
        }

        private void EditPmxFile_TextBox_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] tmpFilePath = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (tmpFilePath.Length <= 0)
                    return;
                // Only the first dropped path is used, and it must end in .pmx in any case. The
                // .mrb drop below follows the same rule.
                if (Path.GetExtension(tmpFilePath[0]).ToLower() != ".pmx")
                    return;

                EditPmxFile_TextBox.Text = tmpFilePath[0];
            }
        }

        private void EditPmxFile_TextBox_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void OrgMrbFile_TextBox_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] tmpFilePath = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (tmpFilePath.Length <= 0)
                    return;
                if (Path.GetExtension(tmpFilePath[0]).ToLower() != ".mrb")
                    return;

                OrgMrbFile_TextBox.Text = tmpFilePath[0];
            }
        }

        private void OrgMrbFile_TextBox_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void MrbWrite_Button_Click(object sender, EventArgs e)
        {
            MrbWrite();
        }
    }
}
