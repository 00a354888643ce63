namespace MRB2PMX
{
    partial class MainForm
    {
        private void InitializeComponent()
        {
            System.Windows.Forms.ColumnHeader columnHeader5;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.ファイルToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.読み込みToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.保存ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.終了ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.装備全解除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.情報ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.終了ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.バージョン情報ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.FaceTypeComboBox = new System.Windows.Forms.ComboBox();
            this.EyeColorComboBox = new System.Windows.Forms.ComboBox();
            this.HairColorComboBox = new System.Windows.Forms.ComboBox();
            this.SexComboBox = new System.Windows.Forms.ComboBox();
            this.種族ComboBox = new System.Windows.Forms.ComboBox();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.EditPmxFile_CheckBox = new System.Windows.Forms.CheckBox();
            this.ChangeBonecheckBox = new System.Windows.Forms.CheckBox();
            this.Png_checkBox = new System.Windows.Forms.CheckBox();
            this.Arm_checkBox = new System.Windows.Forms.CheckBox();
            this.vertex_checkBox = new System.Windows.Forms.CheckBox();
            this.PmxOut = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.WallComboBox = new System.Windows.Forms.ComboBox();
            this.label27 = new System.Windows.Forms.Label();
            this.button13 = new System.Windows.Forms.Button();
            this.FloorComboBox = new System.Windows.Forms.ComboBox();
            this.Alpha_checkBox = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.gpu_checkBox = new System.Windows.Forms.CheckBox();
            this.multiSample_comboBox = new System.Windows.Forms.ComboBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.lightX_trackBar = new System.Windows.Forms.TrackBar();
            this.lightY_trackBar = new System.Windows.Forms.TrackBar();
            this.fps_checkBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.backcolor_B_label = new System.Windows.Forms.Label();
            this.backcolor_G_label = new System.Windows.Forms.Label();
            this.backcolor_R_label = new System.Windows.Forms.Label();
            this.backcolor_B_trackBar = new System.Windows.Forms.TrackBar();
            this.backcolor_G_trackBar = new System.Windows.Forms.TrackBar();
            this.backcolor_R_trackBar = new System.Windows.Forms.TrackBar();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.viewSize_comboBox = new System.Windows.Forms.ComboBox();
            this.outline_label = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.fps_comboBox = new System.Windows.Forms.ComboBox();
            this.outline_trackBar = new System.Windows.Forms.TrackBar();
            this.outline_checkBox = new System.Windows.Forms.CheckBox();
            this.shadowcheckBox = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.MotionChangeButton = new System.Windows.Forms.Button();
            this.label29 = new System.Windows.Forms.Label();
            this.TribeMotionComboBox = new System.Windows.Forms.ComboBox();
            this.MotionNumberTextBox = new System.Windows.Forms.TextBox();
            this.MotionOutputButton = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.motionstop_checkBox = new System.Windows.Forms.CheckBox();
            this.MotionLengthTrackBar = new System.Windows.Forms.TrackBar();
            this.MotionLength = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.MotionSpeedLabel = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.MotionSpeedTrackBar = new System.Windows.Forms.TrackBar();
            this.motion_checkBox = new System.Windows.Forms.CheckBox();
            this.MotionBox = new System.Windows.Forms.ListBox();
            this.EquiTabPage = new System.Windows.Forms.TabPage();
            this.label31 = new System.Windows.Forms.Label();
            this.ClassComboBox = new System.Windows.Forms.ComboBox();
            this.label30 = new System.Windows.Forms.Label();
            this.ItemNameTextBox = new System.Windows.Forms.TextBox();
            this.ForwardButton = new System.Windows.Forms.Button();
            this.BackButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.button12 = new System.Windows.Forms.Button();
            this.equi_checkBox12 = new System.Windows.Forms.CheckBox();
            this.equi_checkBox11 = new System.Windows.Forms.CheckBox();
            this.equi_checkBox10 = new System.Windows.Forms.CheckBox();
            this.equi_checkBox9 = new System.Windows.Forms.CheckBox();
            this.equi_checkBox8 = new System.Windows.Forms.CheckBox();
            this.equi_checkBox7 = new System.Windows.Forms.CheckBox();
            this.equi_checkBox6 = new System.Windows.Forms.CheckBox();
            this.equi_checkBox5 = new System.Windows.Forms.CheckBox();
            this.equi_checkBox4 = new System.Windows.Forms.CheckBox();
            this.equi_checkBox3 = new System.Windows.Forms.CheckBox();
            this.equi_checkBox2 = new System.Windows.Forms.CheckBox();
            this.equi_checkBox1 = new System.Windows.Forms.CheckBox();
            this.equi_checkBox0 = new System.Windows.Forms.CheckBox();
            this.button11 = new System.Windows.Forms.Button();
            this.searchBox = new System.Windows.Forms.TextBox();
            this.button10 = new System.Windows.Forms.Button();
            this.TypeComboBox = new System.Windows.Forms.ComboBox();
            this.button0 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.button8 = new System.Windows.Forms.Button();
            this.button9 = new System.Windows.Forms.Button();
            this.検索 = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.TabControl = new System.Windows.Forms.TabControl();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.HaloComboBox = new System.Windows.Forms.ComboBox();
            this.label25 = new System.Windows.Forms.Label();
            this.TailComboBox = new System.Windows.Forms.ComboBox();
            this.label24 = new System.Windows.Forms.Label();
            this.WingColorComboBox = new System.Windows.Forms.ComboBox();
            this.WingComboBox = new System.Windows.Forms.ComboBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.表情comboBox = new System.Windows.Forms.ComboBox();
            this.tabPage8 = new System.Windows.Forms.TabPage();
            this.OutputBox = new System.Windows.Forms.TextBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.AutoSaveCheckBox = new System.Windows.Forms.CheckBox();
            this.SingleClickCheckBox = new System.Windows.Forms.CheckBox();
            this.TribeLimitCheckBox = new System.Windows.Forms.CheckBox();
            this.CacheCheckBox = new System.Windows.Forms.CheckBox();
            this.WeponCheckBox = new System.Windows.Forms.CheckBox();
            this.ZoomModeCheckBox = new System.Windows.Forms.CheckBox();
            this.PriFileCheckBox = new System.Windows.Forms.CheckBox();
            this.UnpackCheckBox = new System.Windows.Forms.CheckBox();
            this.tabPage9 = new System.Windows.Forms.TabPage();
            this.MrbWrite_Button = new System.Windows.Forms.Button();
            this.OrgMrbFile_TextBox = new System.Windows.Forms.TextBox();
            this.EditPmxFile_TextBox = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.ss_checkBox = new System.Windows.Forms.CheckBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.folder_button = new System.Windows.Forms.Button();
            this.folder_textBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.button16 = new System.Windows.Forms.Button();
            this.button17 = new System.Windows.Forms.Button();
            this.EcoViewListView = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.MotionCheckBox = new System.Windows.Forms.CheckBox();
            columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.menuStrip1.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lightX_trackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lightY_trackBar)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.backcolor_B_trackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.backcolor_G_trackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.backcolor_R_trackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.outline_trackBar)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MotionLengthTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MotionSpeedTrackBar)).BeginInit();
            this.EquiTabPage.SuspendLayout();
            this.TabControl.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.tabPage8.SuspendLayout();
            this.tabPage9.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // OpenFileDialog1
            // 
            this.OpenFileDialog1.FileName = "eco.exe";
            this.OpenFileDialog1.Filter = "ECOファイル|eco.exe";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ファイルToolStripMenuItem,
            this.toolStripMenuItem1,
            this.情報ToolStripMenuItem,
            this.終了ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(514, 24);
            this.menuStrip1.TabIndex = 16;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // ファイルToolStripMenuItem
            // 
            this.ファイルToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.読み込みToolStripMenuItem,
            this.保存ToolStripMenuItem,
            this.toolStripSeparator1,
            this.終了ToolStripMenuItem1});
            this.ファイルToolStripMenuItem.Name = "ファイルToolStripMenuItem";
            this.ファイルToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
            this.ファイルToolStripMenuItem.Text = "ファイル";
            // 
            // 読み込みToolStripMenuItem
            // 
            this.読み込みToolStripMenuItem.Name = "読み込みToolStripMenuItem";
            this.読み込みToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.読み込みToolStripMenuItem.Text = "開く";
            this.読み込みToolStripMenuItem.Click += new System.EventHandler(this.開くToolStripMenuItem_Click);
            // 
            // 保存ToolStripMenuItem
            // 
            this.保存ToolStripMenuItem.Name = "保存ToolStripMenuItem";
            this.保存ToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.保存ToolStripMenuItem.Text = "名前を付けて保存";
            this.保存ToolStripMenuItem.Click += new System.EventHandler(this.名前を付けて保存ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(158, 6);
            // 
            // 終了ToolStripMenuItem1
            // 
            this.終了ToolStripMenuItem1.Name = "終了ToolStripMenuItem1";
            this.終了ToolStripMenuItem1.Size = new System.Drawing.Size(161, 22);
            this.終了ToolStripMenuItem1.Text = "終了";
            this.終了ToolStripMenuItem1.Click += new System.EventHandler(this.終了ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.装備全解除ToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(43, 20);
            this.toolStripMenuItem1.Text = "編集";
            // 
            // 装備全解除ToolStripMenuItem
            // 
            this.装備全解除ToolStripMenuItem.Name = "装備全解除ToolStripMenuItem";
            this.装備全解除ToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.装備全解除ToolStripMenuItem.Text = "装備全解除";
            this.装備全解除ToolStripMenuItem.Click += new System.EventHandler(this.装備全解除ToolStripMenuItem_Click);
            // 
            // 情報ToolStripMenuItem
            // 
            this.情報ToolStripMenuItem.Name = "情報ToolStripMenuItem";
            this.情報ToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.情報ToolStripMenuItem.Text = "情報";
            this.情報ToolStripMenuItem.Click += new System.EventHandler(this.情報ToolStripMenuItem_Click);
            // 
            // 終了ToolStripMenuItem
            // 
            this.終了ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.バージョン情報ToolStripMenuItem});
            this.終了ToolStripMenuItem.Name = "終了ToolStripMenuItem";
            this.終了ToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.終了ToolStripMenuItem.Text = "ヘルプ";
            // 
            // バージョン情報ToolStripMenuItem
            // 
            this.バージョン情報ToolStripMenuItem.Name = "バージョン情報ToolStripMenuItem";
            this.バージョン情報ToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.バージョン情報ToolStripMenuItem.Text = "バージョン情報";
            this.バージョン情報ToolStripMenuItem.Click += new System.EventHandler(this.バージョン情報ToolStripMenuItem_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(357, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 52;
            this.label2.Text = "性別";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new System.Drawing.Point(357, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 13);
            this.label3.TabIndex = 53;
            this.label3.Text = "種族";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.Location = new System.Drawing.Point(6, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(20, 13);
            this.label4.TabIndex = 54;
            this.label4.Text = "顔";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label5.Location = new System.Drawing.Point(184, 3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(44, 13);
            this.label5.TabIndex = 55;
            this.label5.Text = "目の色";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label6.Location = new System.Drawing.Point(7, 40);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(44, 13);
            this.label6.TabIndex = 56;
            this.label6.Text = "髪の色";
            // 
            // FaceTypeComboBox
            // 
            this.FaceTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FaceTypeComboBox.FormattingEnabled = true;
            this.FaceTypeComboBox.Location = new System.Drawing.Point(6, 17);
            this.FaceTypeComboBox.Name = "FaceTypeComboBox";
            this.FaceTypeComboBox.Size = new System.Drawing.Size(171, 20);
            this.FaceTypeComboBox.TabIndex = 58;
            this.FaceTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.顔面comboBox_SelectedIndexChanged);
            // 
            // EyeColorComboBox
            // 
            this.EyeColorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EyeColorComboBox.FormattingEnabled = true;
            this.EyeColorComboBox.Location = new System.Drawing.Point(183, 17);
            this.EyeColorComboBox.Name = "EyeColorComboBox";
            this.EyeColorComboBox.Size = new System.Drawing.Size(168, 20);
            this.EyeColorComboBox.TabIndex = 59;
            this.EyeColorComboBox.SelectedIndexChanged += new System.EventHandler(this.目の色comboBox_SelectedIndexChanged);
            // 
            // HairColorComboBox
            // 
            this.HairColorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.HairColorComboBox.FormattingEnabled = true;
            this.HairColorComboBox.Location = new System.Drawing.Point(6, 56);
            this.HairColorComboBox.Name = "HairColorComboBox";
            this.HairColorComboBox.Size = new System.Drawing.Size(171, 20);
            this.HairColorComboBox.TabIndex = 60;
            this.HairColorComboBox.SelectedIndexChanged += new System.EventHandler(this.髪の色comboBox_SelectedIndexChanged);
            // 
            // SexComboBox
            // 
            this.SexComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SexComboBox.FormattingEnabled = true;
            this.SexComboBox.Items.AddRange(new object[] {
            "男",
            "女"});
            this.SexComboBox.Location = new System.Drawing.Point(357, 17);
            this.SexComboBox.Name = "SexComboBox";
            this.SexComboBox.Size = new System.Drawing.Size(116, 20);
            this.SexComboBox.TabIndex = 62;
            this.SexComboBox.SelectedIndexChanged += new System.EventHandler(this.SexComboBox_SelectedIndexChanged);
            // 
            // 種族ComboBox
            // 
            this.種族ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.種族ComboBox.FormattingEnabled = true;
            this.種族ComboBox.Items.AddRange(new object[] {
            "エミル",
            "タイタニア",
            "ドミニオン",
            "DEM"});
            this.種族ComboBox.Location = new System.Drawing.Point(357, 56);
            this.種族ComboBox.Name = "種族ComboBox";
            this.種族ComboBox.Size = new System.Drawing.Size(116, 20);
            this.種族ComboBox.TabIndex = 63;
            this.種族ComboBox.SelectedIndexChanged += new System.EventHandler(this.種族comboBox_SelectedIndexChanged);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.MotionCheckBox);
            this.tabPage4.Controls.Add(this.EditPmxFile_CheckBox);
            this.tabPage4.Controls.Add(this.ChangeBonecheckBox);
            this.tabPage4.Controls.Add(this.Png_checkBox);
            this.tabPage4.Controls.Add(this.Arm_checkBox);
            this.tabPage4.Controls.Add(this.vertex_checkBox);
            this.tabPage4.Controls.Add(this.PmxOut);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(484, 585);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "出力";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // EditPmxFile_CheckBox
            // 
            this.EditPmxFile_CheckBox.Location = new System.Drawing.Point(6, 78);
            this.EditPmxFile_CheckBox.Name = "EditPmxFile_CheckBox";
            this.EditPmxFile_CheckBox.Size = new System.Drawing.Size(140, 16);
            this.EditPmxFile_CheckBox.TabIndex = 15;
            this.EditPmxFile_CheckBox.Text = "編集用PMX(mqo)";
            this.EditPmxFile_CheckBox.UseVisualStyleBackColor = true;
            this.EditPmxFile_CheckBox.CheckedChanged += new System.EventHandler(this.EditPmxFile_CheckBox_CheckedChanged);
            // 
            // ChangeBonecheckBox
            // 
            this.ChangeBonecheckBox.Location = new System.Drawing.Point(6, 56);
            this.ChangeBonecheckBox.Name = "ChangeBonecheckBox";
            this.ChangeBonecheckBox.Size = new System.Drawing.Size(140, 16);
            this.ChangeBonecheckBox.TabIndex = 14;
            this.ChangeBonecheckBox.Text = "ボーン名を変更しない";
            this.ChangeBonecheckBox.UseVisualStyleBackColor = true;
            this.ChangeBonecheckBox.CheckedChanged += new System.EventHandler(this.ChangeBonecheckBox_CheckedChanged);
            // 
            // Png_checkBox
            // 
            this.Png_checkBox.Location = new System.Drawing.Point(6, 100);
            this.Png_checkBox.Name = "Png_checkBox";
            this.Png_checkBox.Size = new System.Drawing.Size(140, 16);
            this.Png_checkBox.TabIndex = 13;
            this.Png_checkBox.Text = "画像をpngで出力する";
            this.Png_checkBox.UseVisualStyleBackColor = true;
            // 
            // Arm_checkBox
            // 
            this.Arm_checkBox.Location = new System.Drawing.Point(6, 34);
            this.Arm_checkBox.Name = "Arm_checkBox";
            this.Arm_checkBox.Size = new System.Drawing.Size(184, 16);
            this.Arm_checkBox.TabIndex = 1;
            this.Arm_checkBox.Text = "腕を曲げる （mqoの時は無効）";
            this.Arm_checkBox.UseVisualStyleBackColor = true;
            // 
            // vertex_checkBox
            // 
            this.vertex_checkBox.AutoSize = true;
            this.vertex_checkBox.Location = new System.Drawing.Point(6, 12);
            this.vertex_checkBox.Name = "vertex_checkBox";
            this.vertex_checkBox.Size = new System.Drawing.Size(127, 16);
            this.vertex_checkBox.TabIndex = 0;
            this.vertex_checkBox.Text = "頂点カラーを出力する";
            this.vertex_checkBox.UseVisualStyleBackColor = true;
            // 
            // PmxOut
            // 
            this.PmxOut.Location = new System.Drawing.Point(6, 177);
            this.PmxOut.Name = "PmxOut";
            this.PmxOut.Size = new System.Drawing.Size(75, 23);
            this.PmxOut.TabIndex = 12;
            this.PmxOut.Text = "出力";
            this.PmxOut.UseVisualStyleBackColor = true;
            this.PmxOut.Click += new System.EventHandler(this.PmxOut_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.WallComboBox);
            this.tabPage3.Controls.Add(this.label27);
            this.tabPage3.Controls.Add(this.button13);
            this.tabPage3.Controls.Add(this.FloorComboBox);
            this.tabPage3.Controls.Add(this.Alpha_checkBox);
            this.tabPage3.Controls.Add(this.label13);
            this.tabPage3.Controls.Add(this.gpu_checkBox);
            this.tabPage3.Controls.Add(this.multiSample_comboBox);
            this.tabPage3.Controls.Add(this.label26);
            this.tabPage3.Controls.Add(this.label14);
            this.tabPage3.Controls.Add(this.groupBox2);
            this.tabPage3.Controls.Add(this.fps_checkBox);
            this.tabPage3.Controls.Add(this.groupBox1);
            this.tabPage3.Controls.Add(this.viewSize_comboBox);
            this.tabPage3.Controls.Add(this.outline_label);
            this.tabPage3.Controls.Add(this.label15);
            this.tabPage3.Controls.Add(this.label9);
            this.tabPage3.Controls.Add(this.fps_comboBox);
            this.tabPage3.Controls.Add(this.outline_trackBar);
            this.tabPage3.Controls.Add(this.outline_checkBox);
            this.tabPage3.Controls.Add(this.shadowcheckBox);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(484, 585);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "描画";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // WallComboBox
            // 
            this.WallComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.WallComboBox.FormattingEnabled = true;
            this.WallComboBox.Location = new System.Drawing.Point(45, 383);
            this.WallComboBox.Name = "WallComboBox";
            this.WallComboBox.Size = new System.Drawing.Size(171, 20);
            this.WallComboBox.TabIndex = 3;
            this.WallComboBox.SelectedValueChanged += new System.EventHandler(this.WallComboBox_SelectedValueChanged);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(6, 386);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(17, 12);
            this.label27.TabIndex = 2;
            this.label27.Text = "壁";
            // 
            // button13
            // 
            this.button13.Location = new System.Drawing.Point(209, 490);
            this.button13.Name = "button13";
            this.button13.Size = new System.Drawing.Size(61, 23);
            this.button13.TabIndex = 21;
            this.button13.Text = "変更";
            this.button13.UseVisualStyleBackColor = true;
            this.button13.Click += new System.EventHandler(this.ViewSizeChangeButton_Click);
            // 
            // FloorComboBox
            // 
            this.FloorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FloorComboBox.FormattingEnabled = true;
            this.FloorComboBox.Location = new System.Drawing.Point(45, 357);
            this.FloorComboBox.Name = "FloorComboBox";
            this.FloorComboBox.Size = new System.Drawing.Size(171, 20);
            this.FloorComboBox.TabIndex = 1;
            this.FloorComboBox.SelectedValueChanged += new System.EventHandler(this.FloorComboBox_SelectedValueChanged);
            // 
            // Alpha_checkBox
            // 
            this.Alpha_checkBox.AutoSize = true;
            this.Alpha_checkBox.Enabled = false;
            this.Alpha_checkBox.Location = new System.Drawing.Point(3, 434);
            this.Alpha_checkBox.Name = "Alpha_checkBox";
            this.Alpha_checkBox.Size = new System.Drawing.Size(121, 16);
            this.Alpha_checkBox.TabIndex = 20;
            this.Alpha_checkBox.Text = "背景色を透明にする";
            this.Alpha_checkBox.UseVisualStyleBackColor = true;
            this.Alpha_checkBox.Visible = false;
            this.Alpha_checkBox.CheckedChanged += new System.EventHandler(this.Alpha_checkBox_CheckedChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(5, 459);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(75, 12);
            this.label13.TabIndex = 10;
            this.label13.Text = "アンチエイリアス";
            // 
            // gpu_checkBox
            // 
            this.gpu_checkBox.AutoSize = true;
            this.gpu_checkBox.Enabled = false;
            this.gpu_checkBox.Location = new System.Drawing.Point(6, 28);
            this.gpu_checkBox.Name = "gpu_checkBox";
            this.gpu_checkBox.Size = new System.Drawing.Size(133, 16);
            this.gpu_checkBox.TabIndex = 18;
            this.gpu_checkBox.Text = "頂点をGPUで計算する";
            this.gpu_checkBox.UseVisualStyleBackColor = true;
            this.gpu_checkBox.Visible = false;
            this.gpu_checkBox.CheckedChanged += new System.EventHandler(this.gpu_checkBox_CheckedChanged);
            // 
            // multiSample_comboBox
            // 
            this.multiSample_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.multiSample_comboBox.FormattingEnabled = true;
            this.multiSample_comboBox.Items.AddRange(new object[] {
            "無し",
            "適用",
            "最適"});
            this.multiSample_comboBox.Location = new System.Drawing.Point(82, 456);
            this.multiSample_comboBox.Name = "multiSample_comboBox";
            this.multiSample_comboBox.Size = new System.Drawing.Size(121, 20);
            this.multiSample_comboBox.TabIndex = 11;
            this.multiSample_comboBox.SelectedIndexChanged += new System.EventHandler(this.multiSample_comboBox_SelectedIndexChanged);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(6, 360);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(17, 12);
            this.label26.TabIndex = 0;
            this.label26.Text = "床";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(5, 495);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(58, 12);
            this.label14.TabIndex = 12;
            this.label14.Text = "画面サイズ";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.lightX_trackBar);
            this.groupBox2.Controls.Add(this.lightY_trackBar);
            this.groupBox2.Location = new System.Drawing.Point(8, 237);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(472, 106);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "ライトの位置";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(14, 74);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(29, 12);
            this.label20.TabIndex = 15;
            this.label20.Text = "上下";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(14, 33);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(29, 12);
            this.label19.TabIndex = 14;
            this.label19.Text = "左右";
            // 
            // lightX_trackBar
            // 
            this.lightX_trackBar.AutoSize = false;
            this.lightX_trackBar.BackColor = System.Drawing.SystemColors.Window;
            this.lightX_trackBar.LargeChange = 40;
            this.lightX_trackBar.Location = new System.Drawing.Point(44, 60);
            this.lightX_trackBar.Maximum = 270;
            this.lightX_trackBar.Minimum = 90;
            this.lightX_trackBar.Name = "lightX_trackBar";
            this.lightX_trackBar.Size = new System.Drawing.Size(415, 36);
            this.lightX_trackBar.SmallChange = 10;
            this.lightX_trackBar.TabIndex = 1;
            this.lightX_trackBar.TickFrequency = 10;
            this.lightX_trackBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.lightX_trackBar.Value = 150;
            this.lightX_trackBar.Scroll += new System.EventHandler(this.lightX_trackBar_Scroll);
            // 
            // lightY_trackBar
            // 
            this.lightY_trackBar.AutoSize = false;
            this.lightY_trackBar.BackColor = System.Drawing.SystemColors.Window;
            this.lightY_trackBar.LargeChange = 45;
            this.lightY_trackBar.Location = new System.Drawing.Point(44, 18);
            this.lightY_trackBar.Maximum = 360;
            this.lightY_trackBar.Name = "lightY_trackBar";
            this.lightY_trackBar.Size = new System.Drawing.Size(415, 36);
            this.lightY_trackBar.TabIndex = 0;
            this.lightY_trackBar.TickFrequency = 45;
            this.lightY_trackBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.lightY_trackBar.ValueChanged += new System.EventHandler(this.lightY_trackBar_ValueChanged);
            // 
            // fps_checkBox
            // 
            this.fps_checkBox.AutoSize = true;
            this.fps_checkBox.Location = new System.Drawing.Point(209, 530);
            this.fps_checkBox.Name = "fps_checkBox";
            this.fps_checkBox.Size = new System.Drawing.Size(107, 16);
            this.fps_checkBox.TabIndex = 17;
            this.fps_checkBox.Text = "FPSを表示しない";
            this.fps_checkBox.UseVisualStyleBackColor = true;
            this.fps_checkBox.CheckedChanged += new System.EventHandler(this.fps_checkBox_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.backcolor_B_label);
            this.groupBox1.Controls.Add(this.backcolor_G_label);
            this.groupBox1.Controls.Add(this.backcolor_R_label);
            this.groupBox1.Controls.Add(this.backcolor_B_trackBar);
            this.groupBox1.Controls.Add(this.backcolor_G_trackBar);
            this.groupBox1.Controls.Add(this.backcolor_R_trackBar);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Location = new System.Drawing.Point(8, 114);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(472, 117);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "背景色";
            // 
            // backcolor_B_label
            // 
            this.backcolor_B_label.AutoSize = true;
            this.backcolor_B_label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.backcolor_B_label.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.backcolor_B_label.Location = new System.Drawing.Point(33, 81);
            this.backcolor_B_label.MinimumSize = new System.Drawing.Size(40, 19);
            this.backcolor_B_label.Name = "backcolor_B_label";
            this.backcolor_B_label.Size = new System.Drawing.Size(40, 19);
            this.backcolor_B_label.TabIndex = 13;
            this.backcolor_B_label.Text = "255";
            this.backcolor_B_label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // backcolor_G_label
            // 
            this.backcolor_G_label.AutoSize = true;
            this.backcolor_G_label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.backcolor_G_label.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.backcolor_G_label.Location = new System.Drawing.Point(33, 51);
            this.backcolor_G_label.MinimumSize = new System.Drawing.Size(40, 19);
            this.backcolor_G_label.Name = "backcolor_G_label";
            this.backcolor_G_label.Size = new System.Drawing.Size(40, 19);
            this.backcolor_G_label.TabIndex = 12;
            this.backcolor_G_label.Text = "0";
            this.backcolor_G_label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // backcolor_R_label
            // 
            this.backcolor_R_label.AutoSize = true;
            this.backcolor_R_label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.backcolor_R_label.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.backcolor_R_label.Location = new System.Drawing.Point(33, 21);
            this.backcolor_R_label.MinimumSize = new System.Drawing.Size(40, 19);
            this.backcolor_R_label.Name = "backcolor_R_label";
            this.backcolor_R_label.Size = new System.Drawing.Size(40, 19);
            this.backcolor_R_label.TabIndex = 11;
            this.backcolor_R_label.Text = "0";
            this.backcolor_R_label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // backcolor_B_trackBar
            // 
            this.backcolor_B_trackBar.AutoSize = false;
            this.backcolor_B_trackBar.BackColor = System.Drawing.SystemColors.Window;
            this.backcolor_B_trackBar.Location = new System.Drawing.Point(79, 69);
            this.backcolor_B_trackBar.Maximum = 255;
            this.backcolor_B_trackBar.Name = "backcolor_B_trackBar";
            this.backcolor_B_trackBar.Size = new System.Drawing.Size(385, 31);
            this.backcolor_B_trackBar.TabIndex = 10;
            this.backcolor_B_trackBar.TickFrequency = 0;
            this.backcolor_B_trackBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.backcolor_B_trackBar.Value = 255;
            this.backcolor_B_trackBar.ValueChanged += new System.EventHandler(this.backcolor_B_trackBar_ValueChanged);
            // 
            // backcolor_G_trackBar
            // 
            this.backcolor_G_trackBar.AutoSize = false;
            this.backcolor_G_trackBar.BackColor = System.Drawing.SystemColors.Window;
            this.backcolor_G_trackBar.Location = new System.Drawing.Point(79, 39);
            this.backcolor_G_trackBar.Maximum = 255;
            this.backcolor_G_trackBar.Name = "backcolor_G_trackBar";
            this.backcolor_G_trackBar.Size = new System.Drawing.Size(385, 31);
            this.backcolor_G_trackBar.TabIndex = 9;
            this.backcolor_G_trackBar.TickFrequency = 0;
            this.backcolor_G_trackBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.backcolor_G_trackBar.ValueChanged += new System.EventHandler(this.backcolor_G_trackBar_ValueChanged);
            // 
            // backcolor_R_trackBar
            // 
            this.backcolor_R_trackBar.AutoSize = false;
            this.backcolor_R_trackBar.BackColor = System.Drawing.SystemColors.Window;
            this.backcolor_R_trackBar.Location = new System.Drawing.Point(79, 9);
            this.backcolor_R_trackBar.Maximum = 255;
            this.backcolor_R_trackBar.Name = "backcolor_R_trackBar";
            this.backcolor_R_trackBar.Size = new System.Drawing.Size(385, 31);
            this.backcolor_R_trackBar.TabIndex = 8;
            this.backcolor_R_trackBar.TickFrequency = 0;
            this.backcolor_R_trackBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.backcolor_R_trackBar.ValueChanged += new System.EventHandler(this.backcolor_R_trackBar_ValueChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(14, 84);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(13, 12);
            this.label12.TabIndex = 2;
            this.label12.Text = "B";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(14, 54);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(13, 12);
            this.label11.TabIndex = 1;
            this.label11.Text = "G";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(14, 24);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(13, 12);
            this.label10.TabIndex = 0;
            this.label10.Text = "R";
            // 
            // viewSize_comboBox
            // 
            this.viewSize_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.viewSize_comboBox.FormattingEnabled = true;
            this.viewSize_comboBox.Items.AddRange(new object[] {
            "640×480",
            "800×600",
            "1024×768"});
            this.viewSize_comboBox.Location = new System.Drawing.Point(82, 492);
            this.viewSize_comboBox.Name = "viewSize_comboBox";
            this.viewSize_comboBox.Size = new System.Drawing.Size(121, 20);
            this.viewSize_comboBox.TabIndex = 13;
            // 
            // outline_label
            // 
            this.outline_label.AutoSize = true;
            this.outline_label.Location = new System.Drawing.Point(73, 96);
            this.outline_label.Name = "outline_label";
            this.outline_label.Size = new System.Drawing.Size(19, 12);
            this.outline_label.TabIndex = 6;
            this.outline_label.Text = "1.0";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(5, 531);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(26, 12);
            this.label15.TabIndex = 14;
            this.label15.Text = "FPS";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(5, 78);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(87, 12);
            this.label9.TabIndex = 5;
            this.label9.Text = "アウトラインの太さ";
            // 
            // fps_comboBox
            // 
            this.fps_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fps_comboBox.FormattingEnabled = true;
            this.fps_comboBox.Items.AddRange(new object[] {
            "30",
            "60",
            "無制限"});
            this.fps_comboBox.Location = new System.Drawing.Point(82, 528);
            this.fps_comboBox.Name = "fps_comboBox";
            this.fps_comboBox.Size = new System.Drawing.Size(121, 20);
            this.fps_comboBox.TabIndex = 15;
            this.fps_comboBox.SelectedIndexChanged += new System.EventHandler(this.fps_comboBox_SelectedIndexChanged);
            // 
            // outline_trackBar
            // 
            this.outline_trackBar.AutoSize = false;
            this.outline_trackBar.BackColor = System.Drawing.SystemColors.Window;
            this.outline_trackBar.LargeChange = 2;
            this.outline_trackBar.Location = new System.Drawing.Point(98, 63);
            this.outline_trackBar.Maximum = 20;
            this.outline_trackBar.Name = "outline_trackBar";
            this.outline_trackBar.Size = new System.Drawing.Size(203, 45);
            this.outline_trackBar.TabIndex = 4;
            this.outline_trackBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.outline_trackBar.Value = 10;
            this.outline_trackBar.ValueChanged += new System.EventHandler(this.outline_trackBar_ValueChanged);
            // 
            // outline_checkBox
            // 
            this.outline_checkBox.AutoSize = true;
            this.outline_checkBox.Location = new System.Drawing.Point(311, 74);
            this.outline_checkBox.Name = "outline_checkBox";
            this.outline_checkBox.Size = new System.Drawing.Size(128, 16);
            this.outline_checkBox.TabIndex = 3;
            this.outline_checkBox.Text = "アウトラインを描画する";
            this.outline_checkBox.UseVisualStyleBackColor = true;
            this.outline_checkBox.CheckedChanged += new System.EventHandler(this.outline_checkBox_CheckedChanged);
            // 
            // shadowcheckBox
            // 
            this.shadowcheckBox.AutoSize = true;
            this.shadowcheckBox.Location = new System.Drawing.Point(7, 6);
            this.shadowcheckBox.Name = "shadowcheckBox";
            this.shadowcheckBox.Size = new System.Drawing.Size(98, 16);
            this.shadowcheckBox.TabIndex = 2;
            this.shadowcheckBox.Text = "影を描画しない";
            this.shadowcheckBox.UseVisualStyleBackColor = true;
            this.shadowcheckBox.CheckedChanged += new System.EventHandler(this.shadowcheckBox_CheckedChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.MotionChangeButton);
            this.tabPage2.Controls.Add(this.label29);
            this.tabPage2.Controls.Add(this.TribeMotionComboBox);
            this.tabPage2.Controls.Add(this.MotionNumberTextBox);
            this.tabPage2.Controls.Add(this.MotionOutputButton);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.motionstop_checkBox);
            this.tabPage2.Controls.Add(this.MotionLengthTrackBar);
            this.tabPage2.Controls.Add(this.MotionLength);
            this.tabPage2.Controls.Add(this.label21);
            this.tabPage2.Controls.Add(this.MotionSpeedLabel);
            this.tabPage2.Controls.Add(this.label18);
            this.tabPage2.Controls.Add(this.MotionSpeedTrackBar);
            this.tabPage2.Controls.Add(this.motion_checkBox);
            this.tabPage2.Controls.Add(this.MotionBox);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(484, 585);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "モーション";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // MotionChangeButton
            // 
            this.MotionChangeButton.Location = new System.Drawing.Point(318, 361);
            this.MotionChangeButton.Name = "MotionChangeButton";
            this.MotionChangeButton.Size = new System.Drawing.Size(47, 23);
            this.MotionChangeButton.TabIndex = 9;
            this.MotionChangeButton.Text = "変更";
            this.MotionChangeButton.UseVisualStyleBackColor = true;
            this.MotionChangeButton.Click += new System.EventHandler(this.MotionChangeButton_Click);
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(210, 348);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(119, 12);
            this.label29.TabIndex = 10;
            this.label29.Text = "待機時のモーション番号";
            // 
            // TribeMotionComboBox
            // 
            this.TribeMotionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TribeMotionComboBox.FormattingEnabled = true;
            this.TribeMotionComboBox.Items.AddRange(new object[] {
            "既定",
            "エミル",
            "タイタニア",
            "ドミニオン",
            "DEM"});
            this.TribeMotionComboBox.Location = new System.Drawing.Point(211, 305);
            this.TribeMotionComboBox.Name = "TribeMotionComboBox";
            this.TribeMotionComboBox.Size = new System.Drawing.Size(121, 20);
            this.TribeMotionComboBox.TabIndex = 63;
            this.TribeMotionComboBox.SelectedIndexChanged += new System.EventHandler(this.TribeMotionComboBox_SelectedIndexChanged);
            // 
            // MotionNumberTextBox
            // 
            this.MotionNumberTextBox.Location = new System.Drawing.Point(212, 363);
            this.MotionNumberTextBox.Name = "MotionNumberTextBox";
            this.MotionNumberTextBox.Size = new System.Drawing.Size(100, 19);
            this.MotionNumberTextBox.TabIndex = 8;
            this.MotionNumberTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.MotionNumberTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MotionNumberTextBox_KeyDown);
            // 
            // MotionOutputButton
            // 
            this.MotionOutputButton.Enabled = false;
            this.MotionOutputButton.Location = new System.Drawing.Point(210, 436);
            this.MotionOutputButton.Name = "MotionOutputButton";
            this.MotionOutputButton.Size = new System.Drawing.Size(120, 23);
            this.MotionOutputButton.TabIndex = 62;
            this.MotionOutputButton.Text = "モーションを出力する";
            this.MotionOutputButton.UseVisualStyleBackColor = true;
            this.MotionOutputButton.Visible = false;
            this.MotionOutputButton.Click += new System.EventHandler(this.MotionOutputButton_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(210, 289);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(73, 12);
            this.label7.TabIndex = 60;
            this.label7.Text = "種族モーション";
            // 
            // motionstop_checkBox
            // 
            this.motionstop_checkBox.AutoSize = true;
            this.motionstop_checkBox.Location = new System.Drawing.Point(212, 129);
            this.motionstop_checkBox.Name = "motionstop_checkBox";
            this.motionstop_checkBox.Size = new System.Drawing.Size(120, 16);
            this.motionstop_checkBox.TabIndex = 59;
            this.motionstop_checkBox.Text = "モーションを停止する";
            this.motionstop_checkBox.UseVisualStyleBackColor = true;
            this.motionstop_checkBox.CheckedChanged += new System.EventHandler(this.motionstop_checkBox_CheckedChanged);
            // 
            // MotionLengthTrackBar
            // 
            this.MotionLengthTrackBar.AutoSize = false;
            this.MotionLengthTrackBar.BackColor = System.Drawing.SystemColors.Window;
            this.MotionLengthTrackBar.LargeChange = 2;
            this.MotionLengthTrackBar.Location = new System.Drawing.Point(210, 222);
            this.MotionLengthTrackBar.Maximum = 100;
            this.MotionLengthTrackBar.Name = "MotionLengthTrackBar";
            this.MotionLengthTrackBar.Size = new System.Drawing.Size(266, 36);
            this.MotionLengthTrackBar.SmallChange = 2;
            this.MotionLengthTrackBar.TabIndex = 58;
            this.MotionLengthTrackBar.TickFrequency = 25;
            this.MotionLengthTrackBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.MotionLengthTrackBar.Scroll += new System.EventHandler(this.MotionLengthTrackBar_Scroll);
            // 
            // MotionLength
            // 
            this.MotionLength.AutoSize = true;
            this.MotionLength.Location = new System.Drawing.Point(265, 207);
            this.MotionLength.Name = "MotionLength";
            this.MotionLength.Size = new System.Drawing.Size(55, 12);
            this.MotionLength.TabIndex = 57;
            this.MotionLength.Text = "0000:0000";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(210, 207);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(49, 12);
            this.label21.TabIndex = 56;
            this.label21.Text = "モーション";
            // 
            // MotionSpeedLabel
            // 
            this.MotionSpeedLabel.AutoSize = true;
            this.MotionSpeedLabel.Location = new System.Drawing.Point(313, 71);
            this.MotionSpeedLabel.Name = "MotionSpeedLabel";
            this.MotionSpeedLabel.Size = new System.Drawing.Size(19, 12);
            this.MotionSpeedLabel.TabIndex = 55;
            this.MotionSpeedLabel.Text = "1.0";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(210, 71);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(97, 12);
            this.label18.TabIndex = 54;
            this.label18.Text = "モーション再生速度";
            // 
            // MotionSpeedTrackBar
            // 
            this.MotionSpeedTrackBar.AutoSize = false;
            this.MotionSpeedTrackBar.BackColor = System.Drawing.SystemColors.Window;
            this.MotionSpeedTrackBar.LargeChange = 2;
            this.MotionSpeedTrackBar.Location = new System.Drawing.Point(212, 86);
            this.MotionSpeedTrackBar.Maximum = 20;
            this.MotionSpeedTrackBar.Name = "MotionSpeedTrackBar";
            this.MotionSpeedTrackBar.Size = new System.Drawing.Size(266, 36);
            this.MotionSpeedTrackBar.SmallChange = 2;
            this.MotionSpeedTrackBar.TabIndex = 53;
            this.MotionSpeedTrackBar.TickFrequency = 2;
            this.MotionSpeedTrackBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.MotionSpeedTrackBar.Value = 10;
            this.MotionSpeedTrackBar.Scroll += new System.EventHandler(this.MotionSpeedTrackBar_Scroll);
            // 
            // motion_checkBox
            // 
            this.motion_checkBox.AutoSize = true;
            this.motion_checkBox.Location = new System.Drawing.Point(210, 6);
            this.motion_checkBox.Name = "motion_checkBox";
            this.motion_checkBox.Size = new System.Drawing.Size(129, 16);
            this.motion_checkBox.TabIndex = 52;
            this.motion_checkBox.Text = "モーションを無効にする";
            this.motion_checkBox.UseVisualStyleBackColor = true;
            this.motion_checkBox.CheckedChanged += new System.EventHandler(this.motion_checkBox_CheckedChanged);
            // 
            // MotionBox
            // 
            this.MotionBox.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MotionBox.FormattingEnabled = true;
            this.MotionBox.Location = new System.Drawing.Point(6, 6);
            this.MotionBox.Name = "MotionBox";
            this.MotionBox.ScrollAlwaysVisible = true;
            this.MotionBox.Size = new System.Drawing.Size(198, 511);
            this.MotionBox.TabIndex = 51;
            this.MotionBox.SelectedIndexChanged += new System.EventHandler(this.MotionBox_SelectedIndexChanged);
            // 
            // EquiTabPage
            // 
            this.EquiTabPage.AllowDrop = true;
            this.EquiTabPage.Controls.Add(this.label31);
            this.EquiTabPage.Controls.Add(this.ClassComboBox);
            this.EquiTabPage.Controls.Add(this.label30);
            this.EquiTabPage.Controls.Add(this.ItemNameTextBox);
            this.EquiTabPage.Controls.Add(this.ForwardButton);
            this.EquiTabPage.Controls.Add(this.BackButton);
            this.EquiTabPage.Controls.Add(this.clearButton);
            this.EquiTabPage.Controls.Add(this.button12);
            this.EquiTabPage.Controls.Add(this.equi_checkBox12);
            this.EquiTabPage.Controls.Add(this.equi_checkBox11);
            this.EquiTabPage.Controls.Add(this.equi_checkBox10);
            this.EquiTabPage.Controls.Add(this.equi_checkBox9);
            this.EquiTabPage.Controls.Add(this.equi_checkBox8);
            this.EquiTabPage.Controls.Add(this.equi_checkBox7);
            this.EquiTabPage.Controls.Add(this.equi_checkBox6);
            this.EquiTabPage.Controls.Add(this.equi_checkBox5);
            this.EquiTabPage.Controls.Add(this.equi_checkBox4);
            this.EquiTabPage.Controls.Add(this.equi_checkBox3);
            this.EquiTabPage.Controls.Add(this.equi_checkBox2);
            this.EquiTabPage.Controls.Add(this.equi_checkBox1);
            this.EquiTabPage.Controls.Add(this.equi_checkBox0);
            this.EquiTabPage.Controls.Add(this.button11);
            this.EquiTabPage.Controls.Add(this.searchBox);
            this.EquiTabPage.Controls.Add(this.button10);
            this.EquiTabPage.Controls.Add(this.TypeComboBox);
            this.EquiTabPage.Controls.Add(this.button0);
            this.EquiTabPage.Controls.Add(this.button1);
            this.EquiTabPage.Controls.Add(this.button2);
            this.EquiTabPage.Controls.Add(this.button3);
            this.EquiTabPage.Controls.Add(this.button4);
            this.EquiTabPage.Controls.Add(this.button5);
            this.EquiTabPage.Controls.Add(this.button6);
            this.EquiTabPage.Controls.Add(this.button7);
            this.EquiTabPage.Controls.Add(this.button8);
            this.EquiTabPage.Controls.Add(this.button9);
            this.EquiTabPage.Controls.Add(this.検索);
            this.EquiTabPage.Controls.Add(this.listView1);
            this.EquiTabPage.Location = new System.Drawing.Point(4, 22);
            this.EquiTabPage.Name = "EquiTabPage";
            this.EquiTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.EquiTabPage.Size = new System.Drawing.Size(484, 585);
            this.EquiTabPage.TabIndex = 0;
            this.EquiTabPage.Text = "装備";
            this.EquiTabPage.UseVisualStyleBackColor = true;
            this.EquiTabPage.DragDrop += new System.Windows.Forms.DragEventHandler(this.EquiTabPage_DragDrop);
            this.EquiTabPage.DragEnter += new System.Windows.Forms.DragEventHandler(this.EquiTabPage_DragEnter);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label31.Location = new System.Drawing.Point(6, 61);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(29, 12);
            this.label31.TabIndex = 102;
            this.label31.Text = "分類";
            // 
            // ClassComboBox
            // 
            this.ClassComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ClassComboBox.FormattingEnabled = true;
            this.ClassComboBox.Items.AddRange(new object[] {
            "(すべて)"});
            this.ClassComboBox.Location = new System.Drawing.Point(45, 84);
            this.ClassComboBox.Name = "ClassComboBox";
            this.ClassComboBox.Size = new System.Drawing.Size(267, 20);
            this.ClassComboBox.TabIndex = 101;
            this.ClassComboBox.SelectedIndexChanged += new System.EventHandler(this.ClassComboBox_SelectedIndexChanged);
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label30.Location = new System.Drawing.Point(6, 87);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(29, 12);
            this.label30.TabIndex = 100;
            this.label30.Text = "種別";
            // 
            // ItemNameTextBox
            // 
            this.ItemNameTextBox.ImeMode = System.Windows.Forms.ImeMode.On;
            this.ItemNameTextBox.Location = new System.Drawing.Point(6, 33);
            this.ItemNameTextBox.Name = "ItemNameTextBox";
            this.ItemNameTextBox.ReadOnly = true;
            this.ItemNameTextBox.Size = new System.Drawing.Size(472, 19);
            this.ItemNameTextBox.TabIndex = 99;
            // 
            // ForwardButton
            // 
            this.ForwardButton.Enabled = false;
            this.ForwardButton.Location = new System.Drawing.Point(384, 56);
            this.ForwardButton.Name = "ForwardButton";
            this.ForwardButton.Size = new System.Drawing.Size(60, 23);
            this.ForwardButton.TabIndex = 98;
            this.ForwardButton.Text = "進む";
            this.ForwardButton.UseVisualStyleBackColor = true;
            this.ForwardButton.Click += new System.EventHandler(this.ForwardButton_Click);
            // 
            // BackButton
            // 
            this.BackButton.Enabled = false;
            this.BackButton.Location = new System.Drawing.Point(318, 56);
            this.BackButton.Name = "BackButton";
            this.BackButton.Size = new System.Drawing.Size(60, 23);
            this.BackButton.TabIndex = 97;
            this.BackButton.Text = "戻る";
            this.BackButton.UseVisualStyleBackColor = true;
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
            // 
            // clearButton
            // 
            this.clearButton.Location = new System.Drawing.Point(384, 6);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(60, 23);
            this.clearButton.TabIndex = 95;
            this.clearButton.Text = "クリア";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // button12
            // 
            this.button12.Location = new System.Drawing.Point(318, 538);
            this.button12.Name = "button12";
            this.button12.Size = new System.Drawing.Size(27, 23);
            this.button12.TabIndex = 94;
            this.button12.Tag = "11";
            this.button12.Text = "脱";
            this.button12.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox12
            // 
            this.equi_checkBox12.AutoSize = true;
            this.equi_checkBox12.Location = new System.Drawing.Point(351, 542);
            this.equi_checkBox12.Name = "equi_checkBox12";
            this.equi_checkBox12.Size = new System.Drawing.Size(48, 16);
            this.equi_checkBox12.TabIndex = 93;
            this.equi_checkBox12.Tag = "0";
            this.equi_checkBox12.Text = "髪型";
            this.equi_checkBox12.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox11
            // 
            this.equi_checkBox11.AutoSize = true;
            this.equi_checkBox11.Location = new System.Drawing.Point(351, 504);
            this.equi_checkBox11.Name = "equi_checkBox11";
            this.equi_checkBox11.Size = new System.Drawing.Size(64, 16);
            this.equi_checkBox11.TabIndex = 91;
            this.equi_checkBox11.Tag = "0";
            this.equi_checkBox11.Text = "エフェクト";
            this.equi_checkBox11.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox10
            // 
            this.equi_checkBox10.AutoSize = true;
            this.equi_checkBox10.Location = new System.Drawing.Point(351, 466);
            this.equi_checkBox10.Name = "equi_checkBox10";
            this.equi_checkBox10.Size = new System.Drawing.Size(72, 16);
            this.equi_checkBox10.TabIndex = 90;
            this.equi_checkBox10.Tag = "0";
            this.equi_checkBox10.Text = "パートナー";
            this.equi_checkBox10.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox9
            // 
            this.equi_checkBox9.AutoSize = true;
            this.equi_checkBox9.Location = new System.Drawing.Point(351, 428);
            this.equi_checkBox9.Name = "equi_checkBox9";
            this.equi_checkBox9.Size = new System.Drawing.Size(48, 16);
            this.equi_checkBox9.TabIndex = 89;
            this.equi_checkBox9.Tag = "0";
            this.equi_checkBox9.Text = "靴下";
            this.equi_checkBox9.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox8
            // 
            this.equi_checkBox8.AutoSize = true;
            this.equi_checkBox8.Location = new System.Drawing.Point(351, 390);
            this.equi_checkBox8.Name = "equi_checkBox8";
            this.equi_checkBox8.Size = new System.Drawing.Size(36, 16);
            this.equi_checkBox8.TabIndex = 88;
            this.equi_checkBox8.Tag = "0";
            this.equi_checkBox8.Text = "靴";
            this.equi_checkBox8.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox7
            // 
            this.equi_checkBox7.AutoSize = true;
            this.equi_checkBox7.Location = new System.Drawing.Point(351, 352);
            this.equi_checkBox7.Name = "equi_checkBox7";
            this.equi_checkBox7.Size = new System.Drawing.Size(60, 16);
            this.equi_checkBox7.TabIndex = 87;
            this.equi_checkBox7.Tag = "0";
            this.equi_checkBox7.Text = "下半身";
            this.equi_checkBox7.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox6
            // 
            this.equi_checkBox6.AutoSize = true;
            this.equi_checkBox6.Location = new System.Drawing.Point(351, 314);
            this.equi_checkBox6.Name = "equi_checkBox6";
            this.equi_checkBox6.Size = new System.Drawing.Size(60, 16);
            this.equi_checkBox6.TabIndex = 86;
            this.equi_checkBox6.Tag = "0";
            this.equi_checkBox6.Text = "上半身";
            this.equi_checkBox6.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox5
            // 
            this.equi_checkBox5.AutoSize = true;
            this.equi_checkBox5.Location = new System.Drawing.Point(351, 276);
            this.equi_checkBox5.Name = "equi_checkBox5";
            this.equi_checkBox5.Size = new System.Drawing.Size(48, 16);
            this.equi_checkBox5.TabIndex = 85;
            this.equi_checkBox5.Tag = "0";
            this.equi_checkBox5.Text = "左手";
            this.equi_checkBox5.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox4
            // 
            this.equi_checkBox4.AutoSize = true;
            this.equi_checkBox4.Location = new System.Drawing.Point(351, 238);
            this.equi_checkBox4.Name = "equi_checkBox4";
            this.equi_checkBox4.Size = new System.Drawing.Size(48, 16);
            this.equi_checkBox4.TabIndex = 84;
            this.equi_checkBox4.Tag = "0";
            this.equi_checkBox4.Text = "背中";
            this.equi_checkBox4.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox3
            // 
            this.equi_checkBox3.AutoSize = true;
            this.equi_checkBox3.Location = new System.Drawing.Point(351, 200);
            this.equi_checkBox3.Name = "equi_checkBox3";
            this.equi_checkBox3.Size = new System.Drawing.Size(48, 16);
            this.equi_checkBox3.TabIndex = 83;
            this.equi_checkBox3.Tag = "0";
            this.equi_checkBox3.Text = "右手";
            this.equi_checkBox3.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox2
            // 
            this.equi_checkBox2.AutoSize = true;
            this.equi_checkBox2.Location = new System.Drawing.Point(351, 162);
            this.equi_checkBox2.Name = "equi_checkBox2";
            this.equi_checkBox2.Size = new System.Drawing.Size(36, 16);
            this.equi_checkBox2.TabIndex = 82;
            this.equi_checkBox2.Tag = "0";
            this.equi_checkBox2.Text = "胸";
            this.equi_checkBox2.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox1
            // 
            this.equi_checkBox1.AutoSize = true;
            this.equi_checkBox1.Location = new System.Drawing.Point(351, 124);
            this.equi_checkBox1.Name = "equi_checkBox1";
            this.equi_checkBox1.Size = new System.Drawing.Size(36, 16);
            this.equi_checkBox1.TabIndex = 81;
            this.equi_checkBox1.Tag = "0";
            this.equi_checkBox1.Text = "顔";
            this.equi_checkBox1.UseVisualStyleBackColor = true;
            // 
            // equi_checkBox0
            // 
            this.equi_checkBox0.AutoSize = true;
            this.equi_checkBox0.Location = new System.Drawing.Point(351, 86);
            this.equi_checkBox0.Name = "equi_checkBox0";
            this.equi_checkBox0.Size = new System.Drawing.Size(36, 16);
            this.equi_checkBox0.TabIndex = 80;
            this.equi_checkBox0.Tag = "0";
            this.equi_checkBox0.Text = "頭";
            this.equi_checkBox0.UseVisualStyleBackColor = true;
            // 
            // button11
            // 
            this.button11.Location = new System.Drawing.Point(318, 500);
            this.button11.Name = "button11";
            this.button11.Size = new System.Drawing.Size(27, 23);
            this.button11.TabIndex = 66;
            this.button11.Tag = "11";
            this.button11.Text = "脱";
            this.button11.UseVisualStyleBackColor = true;
            // 
            // searchBox
            // 
            this.searchBox.ImeMode = System.Windows.Forms.ImeMode.On;
            this.searchBox.Location = new System.Drawing.Point(6, 8);
            this.searchBox.Name = "searchBox";
            this.searchBox.Size = new System.Drawing.Size(306, 19);
            this.searchBox.TabIndex = 14;
            this.searchBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchBox_KeyDown);
            // 
            // button10
            // 
            this.button10.Location = new System.Drawing.Point(318, 462);
            this.button10.Name = "button10";
            this.button10.Size = new System.Drawing.Size(27, 23);
            this.button10.TabIndex = 64;
            this.button10.Tag = "10";
            this.button10.Text = "脱";
            this.button10.UseVisualStyleBackColor = true;
            // 
            // TypeComboBox
            // 
            this.TypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TypeComboBox.FormattingEnabled = true;
            this.TypeComboBox.Location = new System.Drawing.Point(45, 58);
            this.TypeComboBox.Name = "TypeComboBox";
            this.TypeComboBox.Size = new System.Drawing.Size(267, 20);
            this.TypeComboBox.TabIndex = 15;
            this.TypeComboBox.SelectedIndexChanged += new System.EventHandler(this.TypeComboBox_SelectedIndexChanged);
            // 
            // button0
            // 
            this.button0.Location = new System.Drawing.Point(318, 82);
            this.button0.Name = "button0";
            this.button0.Size = new System.Drawing.Size(27, 23);
            this.button0.TabIndex = 27;
            this.button0.Tag = "0";
            this.button0.Text = "脱";
            this.button0.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(318, 120);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(27, 23);
            this.button1.TabIndex = 28;
            this.button1.Tag = "1";
            this.button1.Text = "脱";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(318, 158);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(27, 23);
            this.button2.TabIndex = 29;
            this.button2.Tag = "2";
            this.button2.Text = "脱";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(318, 196);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(27, 23);
            this.button3.TabIndex = 31;
            this.button3.Tag = "3";
            this.button3.Text = "脱";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(318, 234);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(27, 23);
            this.button4.TabIndex = 32;
            this.button4.Tag = "4";
            this.button4.Text = "脱";
            this.button4.UseVisualStyleBackColor = true;
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(318, 272);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(27, 23);
            this.button5.TabIndex = 33;
            this.button5.Tag = "5";
            this.button5.Text = "脱";
            this.button5.UseVisualStyleBackColor = true;
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(318, 310);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(27, 23);
            this.button6.TabIndex = 34;
            this.button6.Tag = "6";
            this.button6.Text = "脱";
            this.button6.UseVisualStyleBackColor = true;
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(318, 348);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(27, 23);
            this.button7.TabIndex = 35;
            this.button7.Tag = "7";
            this.button7.Text = "脱";
            this.button7.UseVisualStyleBackColor = true;
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(318, 386);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(27, 23);
            this.button8.TabIndex = 36;
            this.button8.Tag = "8";
            this.button8.Text = "脱";
            this.button8.UseVisualStyleBackColor = true;
            // 
            // button9
            // 
            this.button9.Location = new System.Drawing.Point(318, 424);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(27, 23);
            this.button9.TabIndex = 37;
            this.button9.Tag = "9";
            this.button9.Text = "脱";
            this.button9.UseVisualStyleBackColor = true;
            // 
            // 検索
            // 
            this.検索.Location = new System.Drawing.Point(318, 6);
            this.検索.Name = "検索";
            this.検索.Size = new System.Drawing.Size(60, 23);
            this.検索.TabIndex = 49;
            this.検索.Text = "検索";
            this.検索.UseVisualStyleBackColor = true;
            this.検索.Click += new System.EventHandler(this.検索_Click);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader5,
            this.columnHeader2});
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(8, 110);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(306, 469);
            this.listView1.TabIndex = 30;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.VirtualMode = true;
            this.listView1.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.listView1_RetrieveVirtualItem);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseClick);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "名前";
            this.columnHeader2.Width = 196;
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.EquiTabPage);
            this.TabControl.Controls.Add(this.tabPage6);
            this.TabControl.Controls.Add(this.tabPage2);
            this.TabControl.Controls.Add(this.tabPage3);
            this.TabControl.Controls.Add(this.tabPage8);
            this.TabControl.Controls.Add(this.tabPage4);
            this.TabControl.Controls.Add(this.tabPage9);
            this.TabControl.Controls.Add(this.tabPage5);
            this.TabControl.Controls.Add(this.tabPage1);
            this.TabControl.Location = new System.Drawing.Point(12, 27);
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            this.TabControl.Size = new System.Drawing.Size(492, 611);
            this.TabControl.TabIndex = 66;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.HaloComboBox);
            this.tabPage6.Controls.Add(this.label25);
            this.tabPage6.Controls.Add(this.TailComboBox);
            this.tabPage6.Controls.Add(this.label24);
            this.tabPage6.Controls.Add(this.WingColorComboBox);
            this.tabPage6.Controls.Add(this.WingComboBox);
            this.tabPage6.Controls.Add(this.label23);
            this.tabPage6.Controls.Add(this.label22);
            this.tabPage6.Controls.Add(this.label17);
            this.tabPage6.Controls.Add(this.表情comboBox);
            this.tabPage6.Controls.Add(this.FaceTypeComboBox);
            this.tabPage6.Controls.Add(this.label2);
            this.tabPage6.Controls.Add(this.label3);
            this.tabPage6.Controls.Add(this.種族ComboBox);
            this.tabPage6.Controls.Add(this.label4);
            this.tabPage6.Controls.Add(this.label5);
            this.tabPage6.Controls.Add(this.SexComboBox);
            this.tabPage6.Controls.Add(this.label6);
            this.tabPage6.Controls.Add(this.HairColorComboBox);
            this.tabPage6.Controls.Add(this.EyeColorComboBox);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(484, 585);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "キャラ設定";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // HaloComboBox
            // 
            this.HaloComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.HaloComboBox.FormattingEnabled = true;
            this.HaloComboBox.Items.AddRange(new object[] {
            "変更なし",
            "パワーズ",
            "セラフィム"});
            this.HaloComboBox.Location = new System.Drawing.Point(6, 116);
            this.HaloComboBox.MaxDropDownItems = 10;
            this.HaloComboBox.Name = "HaloComboBox";
            this.HaloComboBox.Size = new System.Drawing.Size(171, 20);
            this.HaloComboBox.TabIndex = 73;
            this.HaloComboBox.SelectedIndexChanged += new System.EventHandler(this.HaloComboBox_SelectedIndexChanged);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label25.Location = new System.Drawing.Point(3, 100);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(83, 13);
            this.label25.TabIndex = 72;
            this.label25.Text = "上位転生の輪";
            // 
            // TailComboBox
            // 
            this.TailComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TailComboBox.FormattingEnabled = true;
            this.TailComboBox.Items.AddRange(new object[] {
            "変更なし",
            "三叉",
            "スリム"});
            this.TailComboBox.Location = new System.Drawing.Point(6, 194);
            this.TailComboBox.MaxDropDownItems = 10;
            this.TailComboBox.Name = "TailComboBox";
            this.TailComboBox.Size = new System.Drawing.Size(171, 20);
            this.TailComboBox.TabIndex = 71;
            this.TailComboBox.SelectedIndexChanged += new System.EventHandler(this.TailComboBox_SelectedIndexChanged);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label24.Location = new System.Drawing.Point(7, 178);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(96, 13);
            this.label24.TabIndex = 70;
            this.label24.Text = "上位転生の尻尾";
            // 
            // WingColorComboBox
            // 
            this.WingColorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.WingColorComboBox.FormattingEnabled = true;
            this.WingColorComboBox.Items.AddRange(new object[] {
            "標準",
            "赤",
            "紫",
            "青",
            "水色",
            "緑",
            "黄緑",
            "黄色",
            "橙",
            "黒",
            "灰色",
            "白"});
            this.WingColorComboBox.Location = new System.Drawing.Point(183, 155);
            this.WingColorComboBox.Name = "WingColorComboBox";
            this.WingColorComboBox.Size = new System.Drawing.Size(168, 20);
            this.WingColorComboBox.TabIndex = 69;
            this.WingColorComboBox.SelectedIndexChanged += new System.EventHandler(this.WingColorComboBox_SelectedIndexChanged);
            // 
            // WingComboBox
            // 
            this.WingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.WingComboBox.FormattingEnabled = true;
            this.WingComboBox.Items.AddRange(new object[] {
            "変更なし",
            "天使の１枚羽",
            "天使の２枚羽",
            "天使の３枚羽",
            "天使のＥｘ羽",
            "天使のＥｘ２枚羽",
            "天使のＥｘ３枚羽",
            "悪魔の１枚羽",
            "悪魔の２枚羽",
            "悪魔の３枚羽",
            "悪魔のＥｘ羽",
            "悪魔のＥｘ２枚羽",
            "悪魔のＥｘ３枚羽"});
            this.WingComboBox.Location = new System.Drawing.Point(6, 155);
            this.WingComboBox.MaxDropDownItems = 10;
            this.WingComboBox.Name = "WingComboBox";
            this.WingComboBox.Size = new System.Drawing.Size(171, 20);
            this.WingComboBox.TabIndex = 68;
            this.WingComboBox.SelectedIndexChanged += new System.EventHandler(this.WingComboBox_SelectedIndexChanged);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label23.Location = new System.Drawing.Point(184, 139);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(44, 13);
            this.label23.TabIndex = 67;
            this.label23.Text = "羽の色";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label22.Location = new System.Drawing.Point(6, 139);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(83, 13);
            this.label22.TabIndex = 66;
            this.label22.Text = "上位転生の羽";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label17.Location = new System.Drawing.Point(184, 40);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(33, 13);
            this.label17.TabIndex = 65;
            this.label17.Text = "表情";
            // 
            // 表情comboBox
            // 
            this.表情comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.表情comboBox.FormattingEnabled = true;
            this.表情comboBox.Items.AddRange(new object[] {
            "通常",
            "嬉しい",
            "怒り3",
            "涙目",
            "楽しい"});
            this.表情comboBox.Location = new System.Drawing.Point(183, 56);
            this.表情comboBox.Name = "表情comboBox";
            this.表情comboBox.Size = new System.Drawing.Size(168, 20);
            this.表情comboBox.TabIndex = 64;
            this.表情comboBox.SelectedIndexChanged += new System.EventHandler(this.表情comboBox_SelectedIndexChanged);
            // 
            // tabPage8
            // 
            this.tabPage8.Controls.Add(this.OutputBox);
            this.tabPage8.Controls.Add(this.checkBox1);
            this.tabPage8.Controls.Add(this.AutoSaveCheckBox);
            this.tabPage8.Controls.Add(this.SingleClickCheckBox);
            this.tabPage8.Controls.Add(this.TribeLimitCheckBox);
            this.tabPage8.Controls.Add(this.CacheCheckBox);
            this.tabPage8.Controls.Add(this.WeponCheckBox);
            this.tabPage8.Controls.Add(this.ZoomModeCheckBox);
            this.tabPage8.Controls.Add(this.PriFileCheckBox);
            this.tabPage8.Controls.Add(this.UnpackCheckBox);
            this.tabPage8.Location = new System.Drawing.Point(4, 22);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Size = new System.Drawing.Size(484, 585);
            this.tabPage8.TabIndex = 7;
            this.tabPage8.Text = "設定";
            this.tabPage8.UseVisualStyleBackColor = true;
            // 
            // OutputBox
            // 
            this.OutputBox.Location = new System.Drawing.Point(3, 288);
            this.OutputBox.Multiline = true;
            this.OutputBox.Name = "OutputBox";
            this.OutputBox.Size = new System.Drawing.Size(288, 128);
            this.OutputBox.TabIndex = 75;
            this.OutputBox.Text = "非表示";
            this.OutputBox.Visible = false;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.Enabled = false;
            this.checkBox1.Location = new System.Drawing.Point(7, 182);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(212, 16);
            this.checkBox1.TabIndex = 74;
            this.checkBox1.Text = "起動時にEcoキャラ初期.xmlを読み込む";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // AutoSaveCheckBox
            // 
            this.AutoSaveCheckBox.AutoSize = true;
            this.AutoSaveCheckBox.Location = new System.Drawing.Point(7, 160);
            this.AutoSaveCheckBox.Name = "AutoSaveCheckBox";
            this.AutoSaveCheckBox.Size = new System.Drawing.Size(145, 16);
            this.AutoSaveCheckBox.TabIndex = 7;
            this.AutoSaveCheckBox.Text = "終了時に装備を保存する";
            this.AutoSaveCheckBox.UseVisualStyleBackColor = true;
            this.AutoSaveCheckBox.CheckedChanged += new System.EventHandler(this.AutoSaveCheckBox_CheckedChanged);
            // 
            // SingleClickCheckBox
            // 
            this.SingleClickCheckBox.AutoSize = true;
            this.SingleClickCheckBox.Location = new System.Drawing.Point(7, 138);
            this.SingleClickCheckBox.Name = "SingleClickCheckBox";
            this.SingleClickCheckBox.Size = new System.Drawing.Size(169, 16);
            this.SingleClickCheckBox.TabIndex = 6;
            this.SingleClickCheckBox.Text = "シングルクリックで装備変更する";
            this.SingleClickCheckBox.UseVisualStyleBackColor = true;
            this.SingleClickCheckBox.CheckedChanged += new System.EventHandler(this.SingleClickCheckBox_CheckedChanged);
            // 
            // TribeLimitCheckBox
            // 
            this.TribeLimitCheckBox.AutoSize = true;
            this.TribeLimitCheckBox.Location = new System.Drawing.Point(7, 116);
            this.TribeLimitCheckBox.Name = "TribeLimitCheckBox";
            this.TribeLimitCheckBox.Size = new System.Drawing.Size(167, 16);
            this.TribeLimitCheckBox.TabIndex = 5;
            this.TribeLimitCheckBox.Text = "種族の装備制限を無効にする";
            this.TribeLimitCheckBox.UseVisualStyleBackColor = true;
            this.TribeLimitCheckBox.CheckedChanged += new System.EventHandler(this.TribeLimitCheckBox_CheckedChanged);
            // 
            // CacheCheckBox
            // 
            this.CacheCheckBox.AutoSize = true;
            this.CacheCheckBox.Location = new System.Drawing.Point(7, 94);
            this.CacheCheckBox.Name = "CacheCheckBox";
            this.CacheCheckBox.Size = new System.Drawing.Size(128, 16);
            this.CacheCheckBox.TabIndex = 4;
            this.CacheCheckBox.Text = "キャッシュを無効にする";
            this.CacheCheckBox.UseVisualStyleBackColor = true;
            this.CacheCheckBox.CheckedChanged += new System.EventHandler(this.CacheCheckBox_CheckedChanged);
            // 
            // WeponCheckBox
            // 
            this.WeponCheckBox.AutoSize = true;
            this.WeponCheckBox.Location = new System.Drawing.Point(7, 72);
            this.WeponCheckBox.Name = "WeponCheckBox";
            this.WeponCheckBox.Size = new System.Drawing.Size(110, 16);
            this.WeponCheckBox.TabIndex = 3;
            this.WeponCheckBox.Text = "武器を表示しない";
            this.WeponCheckBox.UseVisualStyleBackColor = true;
            this.WeponCheckBox.CheckedChanged += new System.EventHandler(this.WeponCheckBox_CheckedChanged);
            // 
            // ZoomModeCheckBox
            // 
            this.ZoomModeCheckBox.AutoSize = true;
            this.ZoomModeCheckBox.Location = new System.Drawing.Point(7, 50);
            this.ZoomModeCheckBox.Name = "ZoomModeCheckBox";
            this.ZoomModeCheckBox.Size = new System.Drawing.Size(149, 16);
            this.ZoomModeCheckBox.TabIndex = 2;
            this.ZoomModeCheckBox.Text = "ホイールの動作を反転する";
            this.ZoomModeCheckBox.UseVisualStyleBackColor = true;
            this.ZoomModeCheckBox.CheckedChanged += new System.EventHandler(this.ZoomModeCheckBox_CheckedChanged);
            // 
            // PriFileCheckBox
            // 
            this.PriFileCheckBox.AutoSize = true;
            this.PriFileCheckBox.Location = new System.Drawing.Point(7, 28);
            this.PriFileCheckBox.Name = "PriFileCheckBox";
            this.PriFileCheckBox.Size = new System.Drawing.Size(138, 16);
            this.PriFileCheckBox.TabIndex = 1;
            this.PriFileCheckBox.Text = "pri-ファイルを無効にする";
            this.PriFileCheckBox.UseVisualStyleBackColor = true;
            this.PriFileCheckBox.CheckedChanged += new System.EventHandler(this.PriFileCheckBox_CheckedChanged);
            // 
            // UnpackCheckBox
            // 
            this.UnpackCheckBox.AutoSize = true;
            this.UnpackCheckBox.Location = new System.Drawing.Point(7, 6);
            this.UnpackCheckBox.Name = "UnpackCheckBox";
            this.UnpackCheckBox.Size = new System.Drawing.Size(156, 16);
            this.UnpackCheckBox.TabIndex = 0;
            this.UnpackCheckBox.Text = "unpackフォルダを無効にする";
            this.UnpackCheckBox.UseVisualStyleBackColor = true;
            this.UnpackCheckBox.CheckedChanged += new System.EventHandler(this.UnpackCheckBox_CheckedChanged);
            // 
            // tabPage9
            // 
            this.tabPage9.Controls.Add(this.MrbWrite_Button);
            this.tabPage9.Controls.Add(this.OrgMrbFile_TextBox);
            this.tabPage9.Controls.Add(this.EditPmxFile_TextBox);
            this.tabPage9.Controls.Add(this.label28);
            this.tabPage9.Controls.Add(this.label8);
            this.tabPage9.Location = new System.Drawing.Point(4, 22);
            this.tabPage9.Name = "tabPage9";
            this.tabPage9.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage9.Size = new System.Drawing.Size(484, 585);
            this.tabPage9.TabIndex = 8;
            this.tabPage9.Text = "MRB書き換え";
            this.tabPage9.UseVisualStyleBackColor = true;
            // 
            // MrbWrite_Button
            // 
            this.MrbWrite_Button.Location = new System.Drawing.Point(89, 120);
            this.MrbWrite_Button.Name = "MrbWrite_Button";
            this.MrbWrite_Button.Size = new System.Drawing.Size(75, 23);
            this.MrbWrite_Button.TabIndex = 4;
            this.MrbWrite_Button.Text = "書き換える";
            this.MrbWrite_Button.UseVisualStyleBackColor = true;
            this.MrbWrite_Button.Click += new System.EventHandler(this.MrbWrite_Button_Click);
            // 
            // OrgMrbFile_TextBox
            // 
            this.OrgMrbFile_TextBox.AllowDrop = true;
            this.OrgMrbFile_TextBox.Location = new System.Drawing.Point(89, 65);
            this.OrgMrbFile_TextBox.Multiline = true;
            this.OrgMrbFile_TextBox.Name = "OrgMrbFile_TextBox";
            this.OrgMrbFile_TextBox.ReadOnly = true;
            this.OrgMrbFile_TextBox.Size = new System.Drawing.Size(360, 49);
            this.OrgMrbFile_TextBox.TabIndex = 3;
            this.OrgMrbFile_TextBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.OrgMrbFile_TextBox_DragDrop);
            this.OrgMrbFile_TextBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.OrgMrbFile_TextBox_DragEnter);
            // 
            // EditPmxFile_TextBox
            // 
            this.EditPmxFile_TextBox.AllowDrop = true;
            this.EditPmxFile_TextBox.Location = new System.Drawing.Point(89, 10);
            this.EditPmxFile_TextBox.Multiline = true;
            this.EditPmxFile_TextBox.Name = "EditPmxFile_TextBox";
            this.EditPmxFile_TextBox.ReadOnly = true;
            this.EditPmxFile_TextBox.Size = new System.Drawing.Size(360, 49);
            this.EditPmxFile_TextBox.TabIndex = 2;
            this.EditPmxFile_TextBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.EditPmxFile_TextBox_DragDrop);
            this.EditPmxFile_TextBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.EditPmxFile_TextBox_DragEnter);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(6, 68);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(76, 12);
            this.label28.TabIndex = 1;
            this.label28.Text = "編集前のMRB";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 13);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(70, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "編集したPMX";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.ss_checkBox);
            this.tabPage5.Controls.Add(this.textBox1);
            this.tabPage5.Controls.Add(this.label16);
            this.tabPage5.Controls.Add(this.folder_button);
            this.tabPage5.Controls.Add(this.folder_textBox);
            this.tabPage5.Controls.Add(this.label1);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(484, 585);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "SS";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // ss_checkBox
            // 
            this.ss_checkBox.AutoSize = true;
            this.ss_checkBox.Location = new System.Drawing.Point(211, 129);
            this.ss_checkBox.Name = "ss_checkBox";
            this.ss_checkBox.Size = new System.Drawing.Size(76, 16);
            this.ss_checkBox.TabIndex = 5;
            this.ss_checkBox.Text = "無効にする";
            this.ss_checkBox.UseVisualStyleBackColor = true;
            this.ss_checkBox.CheckedChanged += new System.EventHandler(this.ss_checkBox_CheckedChanged);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(92, 127);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(100, 19);
            this.textBox1.TabIndex = 4;
            this.textBox1.Text = "F12";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(6, 130);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(25, 12);
            this.label16.TabIndex = 3;
            this.label16.Text = "キー";
            // 
            // folder_button
            // 
            this.folder_button.Location = new System.Drawing.Point(92, 78);
            this.folder_button.Name = "folder_button";
            this.folder_button.Size = new System.Drawing.Size(75, 23);
            this.folder_button.TabIndex = 2;
            this.folder_button.Text = "フォルダ";
            this.folder_button.UseVisualStyleBackColor = true;
            this.folder_button.Click += new System.EventHandler(this.folder_button_Click);
            // 
            // folder_textBox
            // 
            this.folder_textBox.Location = new System.Drawing.Point(92, 20);
            this.folder_textBox.Multiline = true;
            this.folder_textBox.Name = "folder_textBox";
            this.folder_textBox.ReadOnly = true;
            this.folder_textBox.Size = new System.Drawing.Size(386, 52);
            this.folder_textBox.TabIndex = 1;
            this.folder_textBox.TextChanged += new System.EventHandler(this.folder_textBox_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "保存するフォルダ";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.button16);
            this.tabPage1.Controls.Add(this.button17);
            this.tabPage1.Controls.Add(this.EcoViewListView);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(484, 585);
            this.tabPage1.TabIndex = 9;
            this.tabPage1.Text = "EcoView";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // button16
            // 
            this.button16.Location = new System.Drawing.Point(344, 35);
            this.button16.Name = "button16";
            this.button16.Size = new System.Drawing.Size(75, 23);
            this.button16.TabIndex = 8;
            this.button16.Text = "削除";
            this.button16.UseVisualStyleBackColor = true;
            this.button16.Click += new System.EventHandler(this.EcoViewClearButton_Click);
            // 
            // button17
            // 
            this.button17.Location = new System.Drawing.Point(344, 6);
            this.button17.Name = "button17";
            this.button17.Size = new System.Drawing.Size(75, 23);
            this.button17.TabIndex = 7;
            this.button17.Text = "登録";
            this.button17.UseVisualStyleBackColor = true;
            this.button17.Click += new System.EventHandler(this.EcoViewRenameButton_Click);
            // 
            // EcoViewListView
            // 
            this.EcoViewListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.EcoViewListView.FullRowSelect = true;
            this.EcoViewListView.GridLines = true;
            this.EcoViewListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.EcoViewListView.HideSelection = false;
            this.EcoViewListView.Location = new System.Drawing.Point(6, 6);
            this.EcoViewListView.Name = "EcoViewListView";
            this.EcoViewListView.Size = new System.Drawing.Size(332, 418);
            this.EcoViewListView.TabIndex = 6;
            this.EcoViewListView.UseCompatibleStateImageBehavior = false;
            this.EcoViewListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "ID";
            this.columnHeader3.Width = 76;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "名前";
            this.columnHeader4.Width = 220;
            // 
            // MotionCheckBox
            // 
            this.MotionCheckBox.Location = new System.Drawing.Point(6, 122);
            this.MotionCheckBox.Name = "MotionCheckBox";
            this.MotionCheckBox.Size = new System.Drawing.Size(184, 16);
            this.MotionCheckBox.TabIndex = 16;
            this.MotionCheckBox.Text = "モーションを反映した状態で出力";
            this.MotionCheckBox.UseVisualStyleBackColor = true;
            // 
            // columnHeader5
            // 
            columnHeader5.Text = "ItemIＤ";
            columnHeader5.Width = 102;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(514, 644);
            this.Controls.Add(this.TabControl);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "MRB2PMX";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_Close);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lightX_trackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lightY_trackBar)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.backcolor_B_trackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.backcolor_G_trackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.backcolor_R_trackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.outline_trackBar)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MotionLengthTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MotionSpeedTrackBar)).EndInit();
            this.EquiTabPage.ResumeLayout(false);
            this.EquiTabPage.PerformLayout();
            this.TabControl.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            this.tabPage8.ResumeLayout(false);
            this.tabPage8.PerformLayout();
            this.tabPage9.ResumeLayout(false);
            this.tabPage9.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.OpenFileDialog OpenFileDialog1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ファイルToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 読み込みToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 保存ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem 終了ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 装備全解除ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 情報ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 終了ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem バージョン情報ToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox FaceTypeComboBox;
        private System.Windows.Forms.ComboBox EyeColorComboBox;
        private System.Windows.Forms.ComboBox HairColorComboBox;
        private System.Windows.Forms.ComboBox SexComboBox;
        private System.Windows.Forms.ComboBox 種族ComboBox;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.CheckBox EditPmxFile_CheckBox;
        private System.Windows.Forms.CheckBox ChangeBonecheckBox;
        private System.Windows.Forms.CheckBox Png_checkBox;
        private System.Windows.Forms.CheckBox Arm_checkBox;
        private System.Windows.Forms.CheckBox vertex_checkBox;
        private System.Windows.Forms.Button PmxOut;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.ComboBox WallComboBox;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Button button13;
        private System.Windows.Forms.ComboBox FloorComboBox;
        private System.Windows.Forms.CheckBox Alpha_checkBox;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox gpu_checkBox;
        private System.Windows.Forms.ComboBox multiSample_comboBox;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TrackBar lightX_trackBar;
        private System.Windows.Forms.TrackBar lightY_trackBar;
        private System.Windows.Forms.CheckBox fps_checkBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label backcolor_B_label;
        private System.Windows.Forms.Label backcolor_G_label;
        private System.Windows.Forms.Label backcolor_R_label;
        private System.Windows.Forms.TrackBar backcolor_B_trackBar;
        private System.Windows.Forms.TrackBar backcolor_G_trackBar;
        private System.Windows.Forms.TrackBar backcolor_R_trackBar;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox viewSize_comboBox;
        private System.Windows.Forms.Label outline_label;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox fps_comboBox;
        private System.Windows.Forms.TrackBar outline_trackBar;
        private System.Windows.Forms.CheckBox outline_checkBox;
        private System.Windows.Forms.CheckBox shadowcheckBox;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button MotionChangeButton;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.ComboBox TribeMotionComboBox;
        private System.Windows.Forms.TextBox MotionNumberTextBox;
        private System.Windows.Forms.Button MotionOutputButton;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox motionstop_checkBox;
        private System.Windows.Forms.TrackBar MotionLengthTrackBar;
        private System.Windows.Forms.Label MotionLength;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label MotionSpeedLabel;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TrackBar MotionSpeedTrackBar;
        private System.Windows.Forms.CheckBox motion_checkBox;
        private System.Windows.Forms.ListBox MotionBox;
        private System.Windows.Forms.TabPage EquiTabPage;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.ComboBox ClassComboBox;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox ItemNameTextBox;
        private System.Windows.Forms.Button ForwardButton;
        private System.Windows.Forms.Button BackButton;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Button button12;
        private System.Windows.Forms.CheckBox equi_checkBox12;
        private System.Windows.Forms.CheckBox equi_checkBox11;
        private System.Windows.Forms.CheckBox equi_checkBox10;
        private System.Windows.Forms.CheckBox equi_checkBox9;
        private System.Windows.Forms.CheckBox equi_checkBox8;
        private System.Windows.Forms.CheckBox equi_checkBox7;
        private System.Windows.Forms.CheckBox equi_checkBox6;
        private System.Windows.Forms.CheckBox equi_checkBox5;
        private System.Windows.Forms.CheckBox equi_checkBox4;
        private System.Windows.Forms.CheckBox equi_checkBox3;
        private System.Windows.Forms.CheckBox equi_checkBox2;
        private System.Windows.Forms.CheckBox equi_checkBox1;
        private System.Windows.Forms.CheckBox equi_checkBox0;
        private System.Windows.Forms.Button button11;
        private System.Windows.Forms.TextBox searchBox;
        private System.Windows.Forms.Button button10;
        private System.Windows.Forms.ComboBox TypeComboBox;
        private System.Windows.Forms.Button button0;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button 検索;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.TabControl TabControl;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.ComboBox HaloComboBox;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.ComboBox TailComboBox;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.ComboBox WingColorComboBox;
        private System.Windows.Forms.ComboBox WingComboBox;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox 表情comboBox;
        private System.Windows.Forms.TabPage tabPage8;
        private System.Windows.Forms.TextBox OutputBox;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox AutoSaveCheckBox;
        private System.Windows.Forms.CheckBox SingleClickCheckBox;
        private System.Windows.Forms.CheckBox TribeLimitCheckBox;
        private System.Windows.Forms.CheckBox CacheCheckBox;
        private System.Windows.Forms.CheckBox WeponCheckBox;
        private System.Windows.Forms.CheckBox ZoomModeCheckBox;
        private System.Windows.Forms.CheckBox PriFileCheckBox;
        private System.Windows.Forms.CheckBox UnpackCheckBox;
        private System.Windows.Forms.TabPage tabPage9;
        private System.Windows.Forms.Button MrbWrite_Button;
        private System.Windows.Forms.TextBox OrgMrbFile_TextBox;
        private System.Windows.Forms.TextBox EditPmxFile_TextBox;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.CheckBox ss_checkBox;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button folder_button;
        private System.Windows.Forms.TextBox folder_textBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button button16;
        private System.Windows.Forms.Button button17;
        private System.Windows.Forms.ListView EcoViewListView;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.CheckBox MotionCheckBox;
    }
}
