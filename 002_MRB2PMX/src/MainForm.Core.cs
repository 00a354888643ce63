using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SharpDX;

namespace MRB2PMX
{
    /// <summary>
    /// The main window's core: its state, the constructor that opens the game folder and fills
    /// the tables and lists, the settings on load and close, and the frame loop that Program runs.
    /// </summary>
    public partial class MainForm : Form
    {
        private const string SettingFileName = "Mrb2Pmx.xml";

        #region 共有データ
        /// <summary>
        /// The game's item tables; CharaDataClass and HairStyle read them, so Init runs first.
        /// </summary>
        public static Item ItemData;
        public static CtClass Ct;
        /// <summary>
        /// The CT files are read again each time while it is set.
        /// </summary>
        public static bool IsNotCache;
        #endregion

        #region モデルと一覧
        public EcoView Ev;
        private EcoSearch Es;
        private EcoChara Ec;
        private EcoModel Em, EmFloor, EmWall, EmPartner, EmRidePartner;
        private CharaDataClass CharaData;
        private MonsterDataClass MonsterData;
        private FurnitureDataClass FurnitureData;
        private NpcDataClass NpcData;
        /// <summary>
        /// The rows of each list type, 0 to 7 as TypeComboBox.
        /// </summary>
        private Dictionary<string, string[]>[] ViewData;
        private ListViewItem[] ListViewItem = new ListViewItem[0];
        private int TypeIndex = -1;
        private string[] Attr, RidePartnertAttr, PartnertAttr, EffectAttr, Equi;
        private float Scaling = 1;
        #endregion

        #region 装備
        /// <summary>
        /// The order in which the equipped items are merged: the hairstyle first, so that head gear
        /// moves its hair accessory aside; later items fill what the earlier ones left.
        /// </summary>
        private int[] EquiNum = { 12, 0, 1, 2, 6, 7, 8, 9, 4, 3, 5 };
        private 装備箇所[] EquiNumDem = { 装備箇所.DEM頭, 装備箇所.DEM体, 装備箇所.DEM足, 装備箇所.DEM背中, 装備箇所.DEM腕 };
        private CheckBox[] EquiCheckBox;
        private Label[] EquiLabel;
        private ToolTip[] EquiToolTip;
        #endregion

        #region キャラ設定
        /// <summary>
        /// data\face.csv: the name shown, the face number, then the eye colour numbers.
        /// </summary>
        private Csv Face;
        private Dictionary<string, HairColor> HairColorData;
        /// <summary>
        /// Attr codes by the index of HaloComboBox, WingComboBox, WingColorComboBox and
        /// TailComboBox; a wing's code ends with its colour number.
        /// </summary>
        private string[] Halo = { "", "05_17_00", "05_18_00" };
        private string[] Wing = { "", "18_05_", "18_06_", "18_07_", "18_08_", "18_09_", "18_10_", "18_11_", "18_12_", "18_13_", "18_14_", "18_15_", "18_16_" };
        private string[] WingColor = { "00", "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11" };
        private string[] Tail = { "", "21_01_00", "21_02_00" };
        private string[] FloorList, WallList;
        #endregion

        #region モーション
        private Dictionary<string, string[]> chr_act_tbl, chr_link_act_tbl;
        private Dictionary<string, string> sub_act_tbl;
        /// <summary>
        /// The number of actions of a motion table, one for each MotionBox item.
        /// </summary>
        private int motion_num;
        private MotionList[] MotionListData;
        private List<Motion>[] motion_csv;
        private bool IsSetMotion;
        private string motionSp;
        private MrbMotion[][] Motion;
        private BoneClass[] Bone;
        private Matrix[] CombMat;
        private Dictionary<string, int> BoneNameToIndex;
        #endregion

        #region 設定と窓
        private Mrb2PmxSetting Setting;
        private bool IsView, IsAlpha, IsAutoSave, IsEditPmxFile, IsNotTribeLimit, IsSingleClickChangeEqui, Wepon;
        private string InitFolder, PmxFileName, openFileName = "";
        private string EcoViewDataFileName;
        private EcoViewData[] EcoViewData;
        private PropertyForm pf;
        private VerForm Vf;
        private ItemPropety ItemPropetyForm;
        private double waitTime_;
        private int Fps, FpsCount;
        private long FpsTime;
        #endregion

        /// <summary>
        /// Milliseconds from one frame to the next, as fps_comboBox sets it.
        /// </summary>
        public double waitTime
        {
            get { return waitTime_; }
        }

        private static string InitCharaFileName
        {
            get { return Application.StartupPath + "\\Ecoキャラ初期.xml"; }
        }

        public MainForm()
        {
            InitializeComponent();

            Setting = new Mrb2PmxSetting();
            Setting.LoadSetting(SettingFileName);
            string path = GetEcoAppPath();
            // Without the game folder there is nothing to show; Program sees the form disposed.
            if (path == null)
            {
                Dispose();
                return;
            }
            Setting.data.EcoAppPath = path;

            Es = new EcoSearch(path);
            Es.SetUnpck(Setting.data.Unpack);
            Es.SetPri(Setting.data.Pri);
            Es.IsNotCache = Setting.data.Cache;
            IsNotCache = Es.IsNotCache;
            Ct = new CtClass(Es);
            ItemData = new Item(Es);
            ItemData.Init();
            Ec = new EcoChara();
            Em = new EcoModel(Es);
            EmFloor = new EcoModel(Es);
            EmWall = new EcoModel(Es);
            ViewData = new Dictionary<string, string[]>[8];
            LoadTables();

            Ev = new EcoView(Es);
            ItemPropetyForm = new ItemPropety(Ec);
            CreateEquiControls();
            OutputBox.TextChanged += OutputBox_TextChanged;

            TypeComboBox.Items.AddRange(Enum.GetNames(typeof(TypeIndexName)));
            TypeComboBox.SelectedIndex = ModelTypeName.PC;
            SexComboBox.SelectedIndex = 0;
            HairColorComboBox.SelectedIndex = 0;
            種族ComboBox.SelectedIndex = 0;
            表情comboBox.SelectedIndex = 0;
            HaloComboBox.SelectedIndex = 0;
            WingComboBox.SelectedIndex = 0;
            WingColorComboBox.SelectedIndex = 0;
            TailComboBox.SelectedIndex = 0;
            TribeMotionComboBox.SelectedIndex = 0;
            MotionBox.SelectedIndex = 0;

            EcoViewDataFileName = Application.StartupPath + "\\EcoView.csv";
            LoadEcoView();

            OpenEcoCharaFile(InitCharaFileName);
            IsView = true;
            ViewUpdate();
        }

        /// <summary>
        /// The folder holding the game's data folder: from the settings, else the registry, else
        /// asked for by its eco.exe; null when the dialog is cancelled.
        /// </summary>
        private string GetEcoAppPath()
        {
            string path = Setting.data.EcoAppPath;
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path + "\\data"))
            {
                path = GetRegistry();
            }
            while (string.IsNullOrEmpty(path) || !Directory.Exists(path + "\\data"))
            {
                if (OpenFileDialog1.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                path = Path.GetDirectoryName(OpenFileDialog1.FileName);
            }
            return path;
        }

        /// <summary>
        /// The game's motion tables, read from its data folder, and the tool's own lists of its
        /// data folder: faces, hair colours, motions, floors and walls.
        /// </summary>
        private void LoadTables()
        {
            chr_act_tbl = ReadTable("chr_act_tbl.csv");
            chr_link_act_tbl = ReadTable("chr_link_act_tbl.csv");
            sub_act_tbl = ReadTable("sub_act_tbl.csv").ToDictionary(x => x.Key, x => x.Value.Length > 0 ? x.Value[0] : "");

            Face = ReadToolCsv("face.csv");

            Csv hair = ReadToolCsv("haircolor.csv");
            HairColorData = new Dictionary<string, HairColor>();
            for (int i = 0; i < hair.row; i++)
            {
                HairColorData[hair.matrix[i, 0]] = new HairColor { Name = hair.matrix[i, 0], Num = hair.matrix[i, 1], Sex = int.Parse(hair.matrix[i, 2]) };
            }

            Csv motion = ReadToolCsv("motion.csv");
            motion_num = motion.row;
            MotionListData = new MotionList[motion.row];
            for (int i = 0; i < motion.row; i++)
            {
                MotionBox.Items.Add(motion.matrix[i, 0]);
                MotionListData[i] = new MotionList { PartnerPos = int.Parse(motion.matrix[i, 1]), PcDirection = int.Parse(motion.matrix[i, 2]) };
            }

            FloorList = ReadChoice("floor.csv", FloorComboBox);
            WallList = ReadChoice("wall.csv", WallComboBox);
        }

        /// <summary>
        /// A game table: column 0 is the key, the rest its values.
        /// </summary>
        private Dictionary<string, string[]> ReadTable(string name)
        {
            EcoCsv csv = new EcoCsv(Es);
            var table = new Dictionary<string, string[]>();
            if (csv.ReadEcoCsv(name))
            {
                for (int i = 0; i < csv.row; i++)
                {
                    table[csv.matrix[i][0].Trim()] = csv.matrix[i].Skip(1).Select(x => x.Trim()).ToArray();
                }
            }
            return table;
        }

        private static Csv ReadToolCsv(string name)
        {
            Csv csv = new Csv();
            csv.ReadCsv(Application.StartupPath + "\\data\\" + name);
            return csv;
        }

        /// <summary>
        /// A list of the tool's data folder: the names go into the combo box, the attr names are
        /// returned in the same order.
        /// </summary>
        private static string[] ReadChoice(string name, ComboBox box)
        {
            Csv csv = ReadToolCsv(name);
            string[] list = new string[csv.row];
            for (int i = 0; i < csv.row; i++)
            {
                box.Items.Add(csv.matrix[i, 0]);
                list[i] = csv.matrix[i, 1];
            }
            return list;
        }

        /// <summary>
        /// The slot boxes, the take-off buttons and a label of the equipped item for each slot,
        /// each tagged with its slot.
        /// </summary>
        private void CreateEquiControls()
        {
            EquiCheckBox = new CheckBox[] { equi_checkBox0, equi_checkBox1, equi_checkBox2, equi_checkBox3, equi_checkBox4, equi_checkBox5, equi_checkBox6, equi_checkBox7, equi_checkBox8, equi_checkBox9, equi_checkBox10, equi_checkBox11, equi_checkBox12 };
            Button[] button = { button0, button1, button2, button3, button4, button5, button6, button7, button8, button9, button10, button11, button12 };
            EquiLabel = new Label[button.Length];
            EquiToolTip = new ToolTip[button.Length];
            for (int i = 0; i < button.Length; i++)
            {
                EquiCheckBox[i].Tag = i;
                EquiCheckBox[i].Click += equiCheckBox_Click;
                button[i].Tag = i;
                button[i].Click += equiButton_Click;

                EquiLabel[i] = new Label();
                EquiLabel[i].Tag = (装備箇所)i;
                // Under the slot's button, in the gap before the next slot.
                EquiLabel[i].Location = new System.Drawing.Point(button[i].Left, button[i].Bottom + 1);
                EquiLabel[i].AutoSize = true;
                EquiLabel[i].MouseClick += Label_MouseClick;
                EquiTabPage.Controls.Add(EquiLabel[i]);
                EquiToolTip[i] = new ToolTip();
            }
        }

        #region 設定
        private void MainForm_Load(object sender, EventArgs e)
        {
            Mrb2PmxSettingData d = Setting.data;
            WindowState = FormWindowState.Normal;
            if (d.Top != 0 || d.Left != 0)
            {
                Top = d.Top;
                Left = d.Left;
            }
            UnpackCheckBox.Checked = d.Unpack;
            PriFileCheckBox.Checked = d.Pri;
            ZoomModeCheckBox.Checked = d.Zoom;
            WeponCheckBox.Checked = d.Wepon;
            CacheCheckBox.Checked = d.Cache;
            TribeLimitCheckBox.Checked = d.Tribelimit;
            SingleClickCheckBox.Checked = d.IsSingleClickChangeEqui;
            AutoSaveCheckBox.Checked = d.IsAutoSave;
            motion_checkBox.Checked = d.Anime;
            outline_trackBar.Value = Math.Max(outline_trackBar.Minimum, Math.Min(outline_trackBar.Maximum, d.OutLineWeight));
            outline_checkBox.Checked = d.OutLine;
            backcolor_R_trackBar.Value = d.BackColorR;
            backcolor_G_trackBar.Value = d.BackColorG;
            backcolor_B_trackBar.Value = d.BackColorB;
            shadowcheckBox.Checked = d.Shadow;
            multiSample_comboBox.SelectedIndex = d.MultiSample;
            fps_checkBox.Checked = d.FpsDraw;
            fps_comboBox.SelectedIndex = d.Fps;
            gpu_checkBox.Checked = d.Gpu;
            folder_textBox.Text = d.SsPath;
            Ev.SetSsPath(d.SsPath);
            ss_checkBox.Checked = d.SsDisable;
            vertex_checkBox.Checked = d.Vertex;
            Arm_checkBox.Checked = d.Arm;
            Png_checkBox.Checked = d.Png;
            if (d.SmSize > 0)
            {
                Ev.SetSmSize(d.SmSize);
            }
            Ev.SetViewSize(d.ViewWidth, d.ViewHeight);
            FloorComboBox.SelectedIndex = d.Floor < FloorList.Length ? d.Floor : 0;
            WallComboBox.SelectedIndex = d.Wall < WallList.Length ? d.Wall : 0;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Mrb2PmxSettingData d = Setting.data;
            if (WindowState == FormWindowState.Normal)
            {
                d.Top = Top;
                d.Left = Left;
            }
            d.Unpack = UnpackCheckBox.Checked;
            d.Pri = PriFileCheckBox.Checked;
            d.Zoom = ZoomModeCheckBox.Checked;
            d.Wepon = WeponCheckBox.Checked;
            d.Cache = CacheCheckBox.Checked;
            d.Tribelimit = TribeLimitCheckBox.Checked;
            d.IsSingleClickChangeEqui = SingleClickCheckBox.Checked;
            d.IsAutoSave = AutoSaveCheckBox.Checked;
            d.Anime = motion_checkBox.Checked;
            d.OutLine = outline_checkBox.Checked;
            d.OutLineWeight = outline_trackBar.Value;
            d.BackColorR = backcolor_R_trackBar.Value;
            d.BackColorG = backcolor_G_trackBar.Value;
            d.BackColorB = backcolor_B_trackBar.Value;
            d.Shadow = shadowcheckBox.Checked;
            d.MultiSample = multiSample_comboBox.SelectedIndex;
            d.FpsDraw = fps_checkBox.Checked;
            d.Fps = fps_comboBox.SelectedIndex;
            d.Gpu = gpu_checkBox.Checked;
            d.SsPath = folder_textBox.Text;
            d.SsDisable = ss_checkBox.Checked;
            d.Vertex = vertex_checkBox.Checked;
            d.Arm = Arm_checkBox.Checked;
            d.Png = Png_checkBox.Checked;
            d.Floor = FloorComboBox.SelectedIndex;
            d.Wall = WallComboBox.SelectedIndex;
            int w, h;
            Ev.GetViewSize(out w, out h);
            d.ViewWidth = w;
            d.ViewHeight = h;
            Setting.SaveSetting(SettingFileName);

            if (IsAutoSave)
            {
                Ec.SaveEqui(InitCharaFileName);
            }
        }
        #endregion

        private void searchBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                検索.PerformClick();
            }
        }

        private void PmxOut_Click(object sender, EventArgs e)
        {
            WritePmx();
        }

        /// <summary>
        /// One frame: draws the view, counting the frames of each second, and shows where the
        /// motion is.
        /// </summary>
        public void mainLoop(long elapsedMs)
        {
            FpsCount++;
            if (elapsedMs - FpsTime >= 1000)
            {
                Fps = FpsCount;
                FpsCount = 0;
                FpsTime = elapsedMs;
            }
            Ev.Render(elapsedMs, Fps);

            long max = Math.Max(Ev.MotionLengthMax, 1);
            MotionLength.Text = ((long)Ev.motion_count).ToString("0000") + ":" + max.ToString("0000");
            MotionLengthTrackBar.Value = (int)Math.Max(0, Math.Min(MotionLengthTrackBar.Maximum, Ev.motion_count * MotionLengthTrackBar.Maximum / max));
        }
    }
}
