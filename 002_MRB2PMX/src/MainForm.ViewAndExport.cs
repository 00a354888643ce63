/*
 * Builds the character's look and motion lists from equipment data, pushes the current models to
 * the 3D viewer, and writes the results out as PMX, MQO, VMD or a rebuilt MRB file. The view-data
 * builders fill the shared ViewData table keyed by model type, and SetAttrToDEM later reads that
 * table to fill Attr and motion_csv. ViewUpdate converts each loaded EcoModel to a Pmx and hands
 * it with its motion to Ev. For VMD output, CreateBone must run before InitMotion and SetMotion,
 * because all three share the Bone, CombMat and BoneNameToIndex fields. The saved-look list keeps
 * slots in EcoViewData and mirrors them to a comma-separated file after every change.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using SharpDX;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace MRB2PMX
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// デモセーブの外見アトリビュート作成
		/// </summary>
		private void SetAttrToDEM()
		{
			// Equi starts as 40 empty slots, and each item in EquiNumDem fills slots from its DEM
			// view row. A later item overwrites a slot only with a non-empty value, so when two
			// items both set slot 5, the later one wins.
			Equi = new string[40];
			for( int i = 0; i < 40; i++ )		Equi[i] = "";
			for( int i = 0; i < EquiNumDem.Length; i++ )
			{
				string EquiMB = Ec.GetEqui( EquiNumDem[i] );
				if( EquiMB == "" ) continue;
				for( int j = 0; j < 40; j++ )
				{
					string s = "";
					try
					{
						// An item number with no DEM entry throws KeyNotFoundException, which is
						// caught below and treated as an empty value.
						s = ViewData[ModelTypeName.DEM][EquiMB][j];
					}
					catch  (System.Collections.Generic.KeyNotFoundException){ s = ""; }
					if (s != "" && s != null )	Equi[j] = s;
				}
			}
			for( int i = 0; i < 40; i++ )	Attr[i] = Equi[i];
			// Fixed part names fill slots 5, 2, 3 and 39 when the equipment leaves them empty, so
			// those parts always get a model.
			if( Attr[5] == "" )		Attr[5] = "31_06_01";
			if( Attr[2] == "" )		Attr[2] = "30_06_01";
			if( Attr[3] == "" )		Attr[3] = "33_06_01";
			if( Attr[39] == "" )	Attr[39] = "32_06_01";  //ナプサック
			// Entries that do not already have four underscore-separated parts get the two-digit
			// gender code prefixed. For example, "30_06_01" with gender 1 becomes "01_30_06_01".
			// Slot 32 and the values "" and "null" are left unchanged.
			for (int i = 2; i < Attr.Length; i++)
			{
				if (Attr[i].Split('_').Length != 4 && Attr[i] != "" && Attr[i] != "null" && i != 32 )
				{
					Attr[i] = Ec.GetEqui2(装備箇所2.性別).ToString("00") + "_" + Attr[i];
				}
			}
			// On a load failure the error is appended to the output box and motion_csv keeps its
			// previous contents.
			if (!Em.OpenEcoModel(Attr, 1.0f, ""))
			{
				OutputBox.Text += Em.errMessage;
				return;
			}
			// These MRB pieces are read later by the slot 32 fallback, which uses a piece's first
			// material name.
			EcoModel.MrbData[] mrb = Em.GetMrb();
			string rightHandEquiNum = Ec.GetEqui(装備箇所.右手);
			string motionStyle;
			// The motion style comes from column 44 of the right-hand item's DEM row, and is "0"
			// when no right-hand item is equipped. It selects the row of chr_act_tbl used for
			// every motion slot.
			if (rightHandEquiNum == "") motionStyle = "0";
			else  motionStyle = ViewData[ModelTypeName.DEM][rightHandEquiNum][44];
			motion_csv = new List<Motion>[motion_num];
			for( int i = 0; i < motion_num; i++ )
			{
				motion_csv[i] = new List<Motion>();
				string act = chr_act_tbl[motionStyle][i];
				// motionSp replaces only motion slot 0, and only once, because the flag is cleared
				// here.
				if (i == 0 && IsSetMotion)
				{
					IsSetMotion = false;
					act = motionSp;
				}
				// The base name is race times two plus gender, as two digits. For example, race 1
				// and gender 1 give "03".
				string motionBaseName = (Ec.GetEqui2(装備箇所2.種族) * 2 + Ec.GetEqui2(装備箇所2.性別)).ToString("00");
				string[] ss = Attr[2].Split('_');
				int val;
				// When the first part of slot 2 parses to 1000 or more, that number becomes the
				// body file prefix in place of the race/gender base. A non-numeric part counts as
				// 0.
				if( !int.TryParse( ss[0],out val)) val = 0;
				if( val >=1000 )
				{
					Motion mot;
					mot = new Motion();
					string motion = ss[0] + "_00_" + act + ".MRB";
					motion = Es.SearchEcoFile(motion);
					if (motion != null)
					{
						mot.motion = motion;
						mot.subName = "";
						motion_csv[i].Add(mot);
					}
					else
					{
						// When the action file is missing, sub_act_tbl gives a substitute action,
						// and "111" is used when the table has no entry or an empty one.
						string act2;
						if (!sub_act_tbl.TryGetValue(act, out act2))
						{
							act2 = "111";
						}
						if( act2 == "") act2 = "111";
						motion = ss[0] + "_00_" + act2 + ".MRB";
						motion = Es.SearchEcoFile(motion);
						mot.motion = motion;
						mot.subName = "";
						motion_csv[i].Add(mot);
					}
				}
				else
				{
					Motion mot;
					mot = new Motion();
					string motion = motionBaseName + "_00_" + act + ".MRB";
					motion = Es.SearchEcoFile(motion);
					if (motion != null )
					{
						mot.motion = motion;
						mot.subName = "";
						motion_csv[i].Add(mot);
					}
					else
					{
						string act2;
						if (!sub_act_tbl.TryGetValue(act, out act2))
						{
							act2 = "111";
						}
						if( act2 == "") act2 = "111";
						motion = motionBaseName + "_00_" + act2 + ".MRB";
						motion = Es.SearchEcoFile(motion);
						// The "111" name set here is not used, because the entry is added only
						// when the substitute search finds a file.
						if (motion == null)
						{
							mot.motion = motionBaseName + "_00_" + "111" + ".MRB";
						}
						else
						{
							mot.motion = motion;
						}
						mot.subName = "";
						if (motion != null)
						{
							motion_csv[i].Add(mot);
						}
					}
				}
				//モーション以外の装備
				for (int j = 5; j <= 39; j++)
				{
					if (Attr[j] == "") continue;
					string motion;
					Motion mot;
					mot = new Motion();
					string[] ss2 = Attr[j].Split('_');
					if (j != 32)
					{
						// Slot values with fewer than three parts have no model code to build a
						// file name from, so they are skipped.
						if (ss2.Length < 3) continue;	//装備なし？
						// For "01_30_06_01" with base "03" and action "111", this looks up
						// "03_30_06_111.MRB".
						motion = motionBaseName + "_" + ss2[1] + "_" + ss2[2] + "_" + act + ".MRB";
					}
					else
					{
						// Slot 32 holds a whole file stem, so only the extension is added.
						motion = Attr[j] + ".MRB";
					}
					motion = Es.SearchEcoFile(motion);
					if (motion != null)
					{
						mot.motion = motion;
						mot.subName = "s" + (j - 5).ToString("00");
						motion_csv[i].Add(mot);
					}
					else
					{
						// If the slot 32 file is missing, the first material name of the matching
						// loaded MRB piece is tried as a file name instead.
						if (j == 32)     //背中装備変換
						{
							if (mrb[j].materialName == null)
							{
								motion = null;
							}
							else
							{
								motion = mrb[j].materialName[0] + ".MRB";
								motion = Es.SearchEcoFile(motion);
							}
						}
						else
						{
							string act2;
							if (!sub_act_tbl.TryGetValue(act, out act2))
							{
								act2 = "111";
							}
							if (act2 == "") act2 = "111";
							motion = motionBaseName + "_" + ss2[1] + "_" + ss2[2] + "_" + act2 + ".MRB";
							motion = Es.SearchEcoFile(motion);
						}
						if (motion != null)
						{
							mot.motion = motion;
							mot.subName = "s" + (j - 5).ToString("00");
							motion_csv[i].Add(mot);
						}
						else
						{

							// As a last resort, an unsearched name using action "111" is added
							// anyway. Unlike the body entry above, this equipment entry is never
							// dropped.
							if (ss2.Length > 2)
							{
								mot.motion = motionBaseName + "_" + ss2[1] + "_" + ss2[2] + "_" + "111" + ".MRB";
							}
							else
							{
								mot.motion = motionBaseName + "_" + ss2[0] + "_" + "111" + ".MRB";
							}
							mot.subName = "s" + (j - 5).ToString("00");
							motion_csv[i].Add(mot);
						}
					}
				}
			}
		}

		/// <summary>
		/// デモセーブ外見データベース
		/// </summary>
		private void setviewDataDem()
		{
			// Builds the DEM view table by joining each item6.csv row to the itempict.csv row
			// whose column 0 equals the item's column 1. Only head, right hand, back, upper body
			// and lower body items are kept.
			Csv Icsv;
			Dictionary<string, string[]> EquiMap = new Dictionary<string, string[]>();
			Icsv = new Csv(Es);
			Icsv.ReadEcoCsv("itempict.csv");
			Csv Jcsv = new Csv(Es);
			Jcsv.ReadEcoCsv("item6.csv");
			Dictionary<string, int> EquiPictIndex = new Dictionary<string, int>();
			int max = Icsv.row;
			for (int i = 0; i < max; i++)
			{
					// If a picture id appears twice, the later row wins.
					EquiPictIndex[Icsv.matrix[i, 0]] = i;
			}
			max = Jcsv.row;
			for (int i = 0; i < max; i++)
			{
				string slot = Jcsv.matrix[i, 5];
				装備箇所 s = Ec.GetEquiNum(slot, true);
				switch (s)
				{
					case 装備箇所.頭:
					case 装備箇所.右手:
					case 装備箇所.背中:
					case 装備箇所.上半身:
					case 装備箇所.下半身:
						break;
					default:
						continue;
				}
				// Columns 0 to 49 come from the picture row. Slots 0, 1 and 40 to 47 are then
				// overwritten with item columns, and slot 44 is the motion style read by
				// SetAttrToDEM.
				string[] data = new string[50];
				string Index = Jcsv.matrix[i, 1];
				int pictRow;
				// Items whose picture id is not found are left out of the table.
				if (EquiPictIndex.TryGetValue(Index, out pictRow))
				{
					for (int j = 0; j < data.Length; j++)
					{
						data[j] = Icsv.matrix[pictRow, j];
					}
					data[0] = Jcsv.matrix[i, 0];
					data[1] = Jcsv.matrix[i, 3];
					data[40] = Jcsv.matrix[i, 5];
					data[41] = Jcsv.matrix[i, 90];
					data[42] = Jcsv.matrix[i, 91];
					data[43] = Jcsv.matrix[i, 86];
					data[44] = Jcsv.matrix[i, 169];
					data[45] = Jcsv.matrix[i, 18];
					// "$R" in this column is turned into a real line break.
					data[46] = Jcsv.matrix[i, 175].Replace("$R", "\r\n");
					data[47] = Jcsv.matrix[i, 170];
					EquiMap[data[0]] = data;
				}
			}
			ViewData[ModelTypeName.DEM] = EquiMap;
		}



		/// <summary>
		/// verg682てすと用
		/// マップ(新)
		/// </summary>
		private void SetViewMap()
		{
			// Maps each map id to a 50-slot row. Slot 1 holds column 1, and slot 2 holds column 7,
			// or the id itself when column 7 is "-1".
			Dictionary<string, string[]> MapMap = new Dictionary<string, string[]>();
			EcoCsv mapcsv = new EcoCsv(Es);
			mapcsv.ReadEcoCsv("mapname.csv");
			int max = mapcsv.row;
			for (int i = 0; i < max; i++)
			{
				string[] Map_data = new string[50];
				for (int j = 0; j < 50; j++)		Map_data[j] = "";
				string mapId = mapcsv.matrix[i][0];
				Map_data[0] = mapId;
				Map_data[1] = mapcsv.matrix[i][1];
				Map_data[2] = mapId;
				if (mapcsv.matrix[i][7] != "-1")
				{
					Map_data[2] = mapcsv.matrix[i][7];;
				}
				// Rows whose id is "-1" are not stored.
				if (Map_data[0] != "-1")
				{
					//ディレクトリ名
					MapMap[mapId] = Map_data;
				}
			}
			ViewData[ModelTypeName.NPCMAP] = MapMap;
		}

		/// <summary>
		/// 旧マップ
		/// </summary>
		private void setviewMap_old()
		{
			// Uses the row index as the map id, so ids run "0", "1", and so on in file order. This
			// writes the same NPCMAP key as SetViewMap, so whichever of the two runs last decides
			// the table.
			Dictionary<string, string[]> MapMap = new Dictionary<string, string[]>();
			EcoCsv mapcsv = new EcoCsv(Es);
			mapcsv.ReadEcoCsv("travelmemo_maplist.csv");
			int max = mapcsv.row;
			for (int i = 0; i < max; i++)
			{
				string[] Map_data = new string[50];
				for (int j = 0; j < 50; j++)		Map_data[j] = "";
				string mapId = i.ToString();
				Map_data[0] = mapId;        //ディレクトリ名
				// Slot 1 is column 4 with every "# " removed, and slot 2 is column 0.
				Map_data[1] = mapcsv.matrix[i][4].Replace("# ", "");
				Map_data[2] = mapcsv.matrix[i][0];
				MapMap[mapId] = Map_data;
			}
			ViewData[ModelTypeName.NPCMAP] = MapMap;
		}

		private void setviewMapObj()
		{
			// Each entry from Es.GetMapAttr becomes both the name and the directory of a row keyed
			// by its index. The table is stored under NPCPARTNER.
			Dictionary<string, string[]> MapMap = new Dictionary<string, string[]>();
			string[] MapList = Es.GetMapAttr();
			int max = MapList.Length;
			for (int i = 0; i < max; i++)
			{
				string[] Map_data = new string[50];
				for (int j = 0; j < 50; j++)		Map_data[j] = "";
				string mapId = i.ToString();
				Map_data[0] = mapId;        //ディレクトリ名
				Map_data[1] = MapList[i];
				Map_data[2] = MapList[i];
				MapMap[mapId] = Map_data;
			}
			ViewData[ModelTypeName.NPCPARTNER] = MapMap;
		}

		private void SetPartnerMotion(EcoModel model , string[] attr )
		{
			// Builds one row of 31 motions per motion slot, where attr[2] to attr[32] map to row
			// index j minus 2. Action names always come from style "0".
			Motion[][] partnerMot = new Motion[motion_num][];
			string act;
			for( int i = 0; i < motion_num; i++ )
			{
			Motion motion;
			motion = new Motion();
				partnerMot[i] = new Motion[31];
				act = chr_act_tbl["0"]  [i];
				for( int j = 2; j <= 32; j++ )
				{
					string[] ss = attr[j].Split('_');
					if (j >= 5)
					{
						motion.subName = "s" + (j - 5).ToString("00");
					}
					else
					{
						motion.subName = "";
					}
					// Files are searched in this order: three-part name with the action, two-part
					// name with the action, then two-part name with the substitute action. If none
					// is found, the motion is set to an empty string.
					if (ss.Length >= 3)
					{
						string motion_str = ss[0] + "_" + ss[1] + "_" + ss[2] + "_" + act + ".MRB";
						motion_str = Es.SearchEcoFile(motion_str);
						if (motion_str != null)
						{
							motion.motion = motion_str;
							partnerMot[i][j - 2] = motion;
						}
						else
						{
							motion_str = ss[0] + "_" + ss[1] + "_" + act + ".MRB";
							motion_str = Es.SearchEcoFile(motion_str);
							if (motion_str != null)
							{
								motion.motion = motion_str;
								partnerMot[i][j - 2] = motion;
							}
							else
							{
								string act2;
								if (!sub_act_tbl.TryGetValue(act, out act2))
								{
									act2 = "111";
								}
								if (act2 == "") act2 = "111";
								motion_str = ss[0] + "_" + ss[1] + "_" + act2 + ".MRB";
								motion_str = Es.SearchEcoFile(motion_str);
								if (motion_str != null)
								{
									motion.motion = motion_str;
									partnerMot[i][j - 2] = motion;
								}
								else
								{
									//ダミーのモーション
									motion.motion = "";		//モーション未実装
									partnerMot[i][j - 2] = motion;
							}
						}
						}
					}
					else if (ss.Length >= 2)
					{
						string motion_str = ss[0] + "_" + ss[1] + "_" + act + ".MRB";
						motion_str = Es.SearchEcoFile(motion_str);
						if (motion_str != null)
						{
							motion.motion = motion_str;
							partnerMot[i][j - 2] = motion;
						}
						else
						{
							string act2;
							if (!sub_act_tbl.TryGetValue(act, out act2))
							{
								act2 = "111";
							}
							if (act2 == "") act2 = "111";
							motion_str = ss[0] + "_" + ss[1] + "_" + act2 + ".MRB";
							motion_str = Es.SearchEcoFile(motion_str);
							if (motion_str != null)
							{
								motion.motion = motion_str;
								partnerMot[i][j - 2] = motion;
							}
							else
							{
								//ダミーのモーション
								motion.motion = "";		//モーション未実装
								partnerMot[i][j - 2] = motion;
							}
						}
					}
				}
			}
			if (partnerMot != null)
			{
				model.OpenEcoMotion(partnerMot, 1.0f);
			}
		}

		/// <summary>
		/// PMX表示の更新
		/// </summary>
		public void ViewUpdate()
		{
			if (!IsView)
			{
				return;
			}
			// The back and forward buttons follow the undo state held by Ec.
			BackButton.Enabled =  Ec.IsBacked();
			ForwardButton.Enabled =  Ec.IsForward();
			Pmx pmx;
			int SelectIndex= TypeComboBox.SelectedIndex;
			for (int i = 0; i < EquiLabel.Length; i++)
			{
				EquiLabel[i].Text = Ec.GetEquiName((装備箇所)i);
				EquiToolTip[i].SetToolTip(EquiLabel[i], EquiLabel[i].Text);
			}
			// SetAttr reloads the models for the selected type before each one is converted below.
			SetAttr( SelectIndex);
			pmx = new Pmx();
			pmx.MrbToPmx(EmFloor.GetMrb());
			Ev.SetPmx(ModelType.Floor, pmx);
			Ev.SetMotion(ModelType.Floor, EmFloor.GetMotion());

			pmx = new Pmx();
			pmx.MrbToPmx(EmWall.GetMrb());
			Ev.SetPmx(ModelType.Wall, pmx);
			Ev.SetMotion(ModelType.Wall, EmWall.GetMotion());

			pmx = new Pmx(); 
			pmx.MrbToPmx(Em.GetMrb());
			Ev.SetPmx(ModelType.Main, pmx);
			Ev.SetMotion(ModelType.Main, Em.GetMotion());

			// A missing ride partner or partner clears the viewer slot and resets its scale to 1,
			// so a model from an earlier selection is not left on screen.
			if (EmRidePartner  != null)
			{
				pmx = new Pmx(); 
				pmx.MrbToPmx(EmRidePartner.GetMrb());
				Ev.SetPmx(ModelType.RidePartner, pmx);
				Ev.SetMotion(ModelType.RidePartner, EmRidePartner.GetMotion());
				Ev.SetScale(ModelType.RidePartner, EmRidePartner.Scale);
			}
			else
			{
				Ev.SetPmx(ModelType.RidePartner, null);
				Ev.SetMotion(ModelType.RidePartner, null);
				Ev.SetScale(ModelType.RidePartner, 1.0f);
			}
			if (EmPartner != null)
			{
				Pmx pmx2;
				pmx2 = new Pmx();
				pmx2.MrbToPmx(EmPartner.GetMrb());
				Ev.SetPmx(ModelType.Partner, pmx2);
				Ev.SetMotion(ModelType.Partner, EmPartner.GetMotion());
				Ev.SetScale(ModelType.Partner, EmPartner.Scale);
			}
			else
			{
				Ev.SetPmx(ModelType.Partner, null);
				Ev.SetMotion(ModelType.Partner, null);
				Ev.SetScale(ModelType.Partner, 1.0f);
			}
			// The viewer window is shown only the first time or after it was hidden, and focus
			// then returns to this form.
			if (!Ev.Visible)
			{
				if (Ev != null)
				{
					Ev.Show(this);
				}
			}
			this.Focus();
		}

		/// <summary>
		/// Returns the filter index chosen in the save dialog (1 for PMX, 2 for MQO), or -1 when
		/// the user cancels. PC and DEM types get a fixed default name.
		/// </summary>
		private int GetFileName(out string name, out string folder)
		{
			if (TypeComboBox.SelectedIndex == ModelTypeName.PC || TypeComboBox.SelectedIndex == ModelTypeName.DEM )
			{
				name = "Ecoキャラ";
			}
			else
			{
				name = PmxFileName;
			}
			if (InitFolder == null)
			{
				saveFileDialog1.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
			}
			else
			{
				saveFileDialog1.InitialDirectory = InitFolder;
			}
			saveFileDialog1.Filter = "PMX (*.pmx)|*.pmx|Metasequoia (*.mqo)|*.mqo";
			saveFileDialog1.FileName = name;
			if (saveFileDialog1.ShowDialog() != DialogResult.OK)
			{
				folder = "";
				return -1;
			}
			name = saveFileDialog1.FileName;
			// The folder keeps a trailing backslash and is remembered as the starting folder for
			// the next dialog.
			folder = System.IO.Path.GetDirectoryName(name) + "\\";
			InitFolder = folder;
			return saveFileDialog1.FilterIndex;
		}

		private void WritePmx()
		{
			string name;
			string folder;
			int index = GetFileName(out name, out folder);
			if (index == 1)		//pmx
			{
				Pmx pmx = new Pmx();
				pmx.MrbToPmx(Em.GetMrb());
				// When editing an existing PMX, the file is written with fixed flags and a scale
				// of 1.0, and the checkbox options for vertices, arms and scaling are ignored.
				if (IsEditPmxFile)		//Pmxに直接上書き
				{
					Ev.AnimationToCpu(pmx);        //モーションを取り込み
					if (!pmx.WritePmx(name, true,  false, Png_checkBox.Checked, MotionCheckBox.Checked, 1.0f))
					{
						return;
					}
				}
				else
				{
					//骨置換
					if (!ChangeBonecheckBox.Checked)
					{
						if (TypeComboBox.Text == "monster" || TypeComboBox.Text == "chara" || TypeComboBox.Text == "dem" || TypeComboBox.Text == "furniture")
						{
							pmx.ChangeBoneName("data\\Bone.txt");
							pmx.SetIk("data\\IK.txt");
							pmx.AddBone("data\\AddBone.txt");
							pmx.SetSkin("data\\表示枠.txt");
							pmx.SetRigidBody("data\\剛体.txt");
							pmx.SetJoint("data\\joint.txt");
						}
					}
					// The viewer's animation is copied into the pmx before writing, so motion is
					// exported as well.
					Ev.AnimationToCpu(pmx);        //モーションを取り込み
					if (!pmx.WritePmx(name,  vertex_checkBox.Checked , Arm_checkBox.Checked, 	Png_checkBox.Checked,MotionCheckBox.Checked,  Scaling))
					{
						return;
					}
				}
			}
			else if (index == 2)	//mqo
			{
				Pmx pmx = new Pmx();
				if (!pmx.WriteMqo(Em.GetMrb(), name, vertex_checkBox.Checked, Arm_checkBox.Checked, Png_checkBox.Checked, Scaling))
				{
					return;
				}
			}
			else
			{
				return;
			}
			//textureのコピー
			TgaClass.Tga2Bmp tga2bmp = new TgaClass.Tga2Bmp(Es);
			bool r = tga2bmp.OpenTga(folder, Em.GetTexName(), Png_checkBox.Checked);
			if (!r)
			{
				OutputBox.Text += "TGAファイルの変換に失敗しました\r\n";
			}
			if (Em.errMessage == "" && r)
			{
				OutputBox.Text += "出力が終了しました\r\n";
				return;
			}
			else
			{
				OutputBox.Text += Em.errMessage;
			}
		}

		private void MrbWrite()
		{
			// The local PmxFileName hides the field of the same name, and this method reads the
			// path from the text box.
			string PmxFileName = EditPmxFile_TextBox.Text;
			string MrbFileName = OrgMrbFile_TextBox.Text;
			if (MrbFileName == "") return;
			// The output is written next to the source MRB with a "pri-" prefix. For example,
			// "a\b.MRB" becomes "a\pri-b.MRB".
			string DestFileName = System.IO.Path.GetDirectoryName(MrbFileName) + @"\pri-" + System.IO.Path.GetFileName(MrbFileName);
			EcoModel Ecm = new EcoModel(Es);
			if (!Ecm.OpenMrb(MrbFileName ) )
			{
				System.Windows.Forms.MessageBox.Show("Mrb Error : " + Ecm.errMessage);
				return;
			}
			Pmx pmx = new Pmx();
			// A PMX read failure is reported, but the MRB is still created from whatever the pmx
			// object holds.
			if( !pmx.ReadPmx(PmxFileName))
			{
				System.Windows.Forms.MessageBox.Show("Pmx Error : " + pmx.GetErrorMessage());
				pmx.ClearErrorMessage();
			}
			if (!Ecm.CreateMrb(DestFileName, pmx))
			{
				System.Windows.Forms.MessageBox.Show("Mrb Error : " + Ecm.errMessage);
				return;
			}
			else System.Windows.Forms.MessageBox.Show("pri-" + System.IO.Path.GetFileName(MrbFileName ) + "　を出力しました。");
			return;
		}


		/// <summary>
		/// 瞳ナンバーから瞳色に変更
		/// </summary>
		/// <param name="num"></param>
		/// <returns></returns>
		private string GetEyeName(string num)
		{
			// Maps a two-digit code to a colour name. "90" and "91" map to themselves, and any
			// other code gives "".
			switch (num)
			{
				case "00":		return "黒";
				case "01":		return "灰色";
				case "02":		return "こげ茶";
				case "03":		return "茶";
				case "04":		return "青";
				case "05":		return "青緑";
				case "06":		return "緑";
				case "07":		return "黄";
				case "08":		return "橙";
				case "09":		return "赤";
				case "10":		return "赤紫";
				case "11":		return "紫";
				case "12":		return "緑青オッドアイ";
				case "13":		return "黄緑オッドアイ";
				case "14":		return "赤黄オッドアイ";
				case "90":		return "90";
				case "91":		return "91";
			}
			return "";
		}

		private int GetEyeNumber(string name)
		{
			// This is the reverse of GetEyeName. An unknown name gives 0, which is the same number
			// as "黒".
			switch (name)
			{
				case "黒":				return 0;
				case "灰色":			return 1;
				case "こげ茶":		return 2;
				case "茶":				return 3;
				case "青":				return 4;
				case "青緑":			return 5;
				case "緑":				return 6;
				case "黄":				return 7;
				case "橙":				return 8;
				case "赤":				return 9;
				case "赤紫":			return 10;
				case "紫":				return 11;
				case "緑青オッドアイ":	return 12;
				case "黄緑オッドアイ":	return 13;
				case "赤黄オッドアイ":	return 14;
				case "90":				return 90;
				case "91":				return 91;
			}
			return 0;
		}

		private void WriteVmd(EcoModel em, int motionNum, string fileName)
		{
			//モーションをロードしていないとエラー
			byte[] vmdDefData = new byte[]
			{
				20,  20,  20,  20,  20,  20,  20,  20,
				107, 107, 107, 107, 107, 107, 107, 107,
				20,  20,  20,  20,  20,  20,  20,  107,
				107, 107, 107, 107, 107, 107, 107, 1,
				20,  20,  20,  20,  20,  20,  107, 107,
				107, 107, 107, 107, 107, 107, 1,   0,
				20,  20,  20,  20,  20,  107, 107, 107,
				107, 107, 107, 107, 107, 1,   0,   0
			};
			byte[] data;
			// The whole file is built in memory first, so the bone record count can be patched in
			// before anything is written to disk.
			MemoryStream ms = new MemoryStream();
			// The motion and bone fields are shared with CreateBone, InitMotion and SetMotion, so
			// they are filled in this order before any keyframe is read.
			Motion = em.GetMotion();
			Pmx pmx = new Pmx();
			pmx.MrbToPmx(em.GetMrb());
			CreateBone(pmx);
			InitMotion();
			SetMotion(0);
			// The signature is padded with five zero bytes, which gives 30 bytes.
			data = Encoding.Default.GetBytes("Vocaloid Motion Data 0002" + "\0" + "\0" + "\0" + "\0" + "\0");
			ms.Write(data, 0, data.Length);
			data = Encoding.Default.GetBytes("Ecoキャラクター" + "\0" + "\0" + "\0" + "\0" + "\0");
			ms.Write(data, 0, data.Length);
			// These four zero bytes hold the bone record count, which is patched at offset 50
			// after the loop.
			data = new byte[4];
			ms.Write(data, 0, data.Length);
			int boneMotionNum = 0;
			for( int i = 0; i < Motion[motionNum].Length; i++ )
			{
				if (Motion[motionNum][i].keyIndex != null)
				{
					for (int j = 0; j < Motion[motionNum][i].keyframeNum; j++)
					{
						// Every keyframe starts from the rest pose, so poses from earlier frames
						// do not carry over.
						SetMotion(0);
						for (int k = 0; k < Motion[motionNum][i].boneNum; k++)
						{
							int vectorIndex = Motion[motionNum][i].keyIndex[k].vectorIndex[j];
							int quaternionIndex = Motion[motionNum][i].keyIndex[k].quaternionIndex[j];
							int scalingIndex = Motion[motionNum][i].keyIndex[k].scalingIndex[j];
							Vector3 s = Motion[motionNum][i].scaling[scalingIndex];
							Vector3 v = Motion[motionNum][i].vector[vectorIndex];
							Quaternion q = Motion[motionNum][i].quaternion[quaternionIndex];
							// Lookups use the name with "Bip01" replaced by "E". Bones whose name
							// is not found are neither posed nor written.
							string boneName = Motion[motionNum][i].bone[k].name.Replace("Bip01", "E");
							int index;
							if (BoneNameToIndex.TryGetValue(boneName, out index))
							{
								// The local matrix is scale, then rotation, then translation,
								// matching the order used to build InitMat in CreateBone.
								Matrix BoneMat = Matrix.Scaling(s) * Matrix.RotationQuaternion(q) * Matrix.Translation(v);
								Bone[index].BoneMat = BoneMat;
							}
						}
						//親を考慮し姿勢を計算する
						for (int k = 0; k < Bone.Length; k++)
						{
							int parent = Bone[k].ParentBoneIndex;
							if (parent != -1)
							{
								Bone[k].BoneMat *= Bone[parent].BoneMat;
							}
							// Multiplying by OffsetMat turns a world pose into the change from the
							// rest pose.
							CombMat[k] = Bone[k].OffsetMat * Bone[k].BoneMat;
						}
						for (int k = 0; k < Motion[motionNum][i].boneNum; k++)
						{
							string boneName = Motion[motionNum][i].bone[k].name.Replace("Bip01", "E");
							int index;
							if (BoneNameToIndex.TryGetValue(boneName, out index))
							{
								// The VMD bone name field is 15 bytes. A longer name is cut to its
								// first 15 characters, and shorter names are padded with zeros
								// below.
								if (boneName.Length > 15)
								{
									boneName = boneName.Substring(0, 15);
								}
								data = Encoding.Default.GetBytes(boneName);
								ms.Write(data, 0, data.Length);
								byte[] zeroData = new byte[15 - data.Length];
								ms.Write(zeroData, 0, zeroData.Length);

								//フレーム番号
								data = BitConverter.GetBytes((int)(Motion[motionNum][i].keyframe[j] / 33.3f));
								ms.Write(data, 0, data.Length);
								//位置、回転
								{
									Matrix mat = CombMat[index];
									Quaternion q;
									Vector3 v;
									// The position written is the posed rest position minus the
									// rest position. The rotation written is always identity.
									v = Vector3.TransformCoordinate(Bone[index].v, mat);
									q = Quaternion.Identity;
									data = BitConverter.GetBytes((float)(v.X - Bone[index].v.X));
									ms.Write(data, 0, data.Length);
									data = BitConverter.GetBytes((float)(v.Y - Bone[index].v.Y));
									ms.Write(data, 0, data.Length);
									data = BitConverter.GetBytes((float)(v.Z - Bone[index].v.Z));
									ms.Write(data, 0, data.Length);
									data = BitConverter.GetBytes((float)(q.X));
									ms.Write(data, 0, data.Length);
									data = BitConverter.GetBytes((float)(-q.Y));
									ms.Write(data, 0, data.Length);
									data = BitConverter.GetBytes((float)(q.Z));
									ms.Write(data, 0, data.Length);
									data = BitConverter.GetBytes((float)(q.W));
									ms.Write(data, 0, data.Length);
								}
								//補間パラメータ
								ms.Write(vmdDefData, 0, vmdDefData.Length);
								boneMotionNum++;
							}
						}
					}
				}
			}
			//表情
			data = BitConverter.GetBytes(0); ms.Write(data, 0, data.Length);
			//カメラ
			data = BitConverter.GetBytes(0); ms.Write(data, 0, data.Length);
			//照明
			data = BitConverter.GetBytes(0); ms.Write(data, 0, data.Length);
			//セルフ影
			data = BitConverter.GetBytes(0); ms.Write(data, 0, data.Length);
			ms.Seek(50,SeekOrigin.Begin);
			data = BitConverter.GetBytes(boneMotionNum);
			ms.Write(data, 0, data.Length);
			ms.Seek(0, SeekOrigin.End);
			FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			data = ms.ToArray();
			fs.Write(data, 0, data.Length);
			fs.Close();

		}

		/// <summary>
		/// Resets every bone to its initial matrix and every combined matrix to identity. The
		/// argument is not used, and nothing happens before CreateBone has run.
		/// </summary>
		public void SetMotion(int motionNum)
		{
			if (Bone == null)
			{
				return;
			}
			for (int i = 0; i < Bone.Length; i++)
			{
				Bone[i].BoneMat = Bone[i].InitMat;
				CombMat[i] = Matrix.Identity;
			}
		}


		private void CreateBone(Pmx pmx)
		{
			// Bone, CombMat and BoneNameToIndex are replaced on each call, so earlier motion bone
			// indices become stale until InitMotion runs again.
			Bone = new BoneClass[pmx.BoneNum ];
			CombMat = new Matrix[pmx.BoneNum ];
			BoneNameToIndex = new Dictionary<string, int>();
			for (int i = 0; i < pmx.BoneNum ; i++)
			{
				string name = pmx.Bone [i].boneName ;
				Bone[i] = new BoneClass();
				Bone[i].ParentBoneIndex = pmx.Bone [i].ParentBone.index ;
				Bone[i].ParentBoneName = pmx.Bone [i].ParentBone.name  ;
				Bone[i].BoneName = name;
				Bone[i].v = pmx.Bone [i].V ;
				Bone[i].s = pmx.Bone[i].s ;
				Bone[i].q = pmx.Bone[i].q ;
				Bone[i].InitMat = Matrix.Scaling(Bone[i].s) * Matrix.RotationQuaternion(Bone[i].q) * Matrix.Translation(Bone[i].v);
				Bone[i].OffsetMat = Matrix.Invert(Bone[i].InitMat);
				// When two bones share a name, the first one keeps the name-to-index entry.
				if (!BoneNameToIndex.ContainsKey(name))
				{
					BoneNameToIndex[name] = i;
				}
			}
			// This second pass runs after every OffsetMat is set, so each parent's offset still
			// comes from its unmodified global InitMat. That makes the child's InitMat relative to
			// its parent.
			for (int i = 0; i < Bone.Length; i++)
			{
				int parent = Bone[i].ParentBoneIndex;
				if (parent != -1)
				{
					Bone[i].InitMat *= Bone[parent].OffsetMat;
				}
			}
		}



		/// <summary>
		/// Resolves each motion bone to an index into Bone, or -1 when the name is unknown. It uses
		/// the raw names without the "Bip01" replacement made in WriteVmd.
		/// </summary>
		public void InitMotion()
		{
			if (Motion == null)
			{
				return;
			}
			for (int i = 0; i < Motion.Length; i++)
			{
				if (Motion[i] != null)
				{
					for (int j = 0; j < Motion[i].Length; j++)
					{
						for (int k = 0; k < Motion[i][j].boneNum; k++)
						{
							string name = Motion[i][j].bone[k].name;
							int index;
							if (BoneNameToIndex.TryGetValue(name, out index))
							{
								Motion[i][j].bone[k].index = index;
							}
							else
							{
								Motion[i][j].bone[k].index = -1;
							}
						}
					}
				}
			}
		}


		private string GetRegistry()
		{
			// Returns the LaunchPath value under the current user's key. The result is "" when the
			// key or the value is absent.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\GungHo\Emil chronicle online", false);
			if (key == null)
			{
				return "";
			}
			return (string)key.GetValue("LaunchPath", "");
		}
		private void SetClassComboBox(int typeIndex)
		{
			// The list must contain at least one name, because the first entry is selected.
			string[] classata = Ec.GetTypeNameJps(typeIndex);
			ClassComboBox.Items.Clear();
			ClassComboBox.Items.AddRange( classata);
			ClassComboBox.SelectedIndex = 0;
		}

		#region Evoリスト
		private void LoadEcoView()
		{
			// Each row holds the face, the motion and then 40 attributes, matching the layout
			// written by SaveEcoViewFile.
			Csv Ecsv = new Csv(Es);
			if (System.IO.File.Exists(EcoViewDataFileName))
			{
				Ecsv.ReadCsv(EcoViewDataFileName);
				EcoViewData = new EcoViewData[Ecsv.row];
				int max = Ecsv.row;
				// Only the first 20 rows are read into the array.
				if (max > 20)
				{
					max = 20;
				}
				for (int i = 0; i < max; i++)
				{
					EcoViewData[i] = new EcoViewData();
					EcoViewData[i].Face = Ecsv.matrix[i, 0];
					EcoViewData[i].Motion = Ecsv.matrix[i, 1];
					EcoViewData[i].Attr = new string[40];
					for (int j = 0; j < 40; j++)
					{
						EcoViewData[i].Attr[j] = Ecsv.matrix[i, j + 2];
					}
				}
			}
			else
			{
				// With no file, 20 empty slots are created with ids 20000001 to 20000020 and the
				// name "未登録".
				EcoViewData = new EcoViewData[20];
				for (int i = 0; i < 20; i++)
				{
					EcoViewData[i] = new EcoViewData();
					EcoViewData[i].Motion = "0";
					EcoViewData[i].Face = "00";
					EcoViewData[i].Attr = new string[40];
					EcoViewData[i].Attr[0] = (i + 20000001).ToString();
					EcoViewData[i].Attr[1] = "未登録";
					for (int j = 2; j < 40; j++)
					{
						EcoViewData[i].Attr[j] = "";
					}
				}
			}
			SetEcoViewListView();
		}

		private void SetEcoViewListView()
		{
			EcoViewListView.Items.Clear();
			for (int i = 0; i < EcoViewData.Length; i++)
			{
				ListViewItem item = new ListViewItem(new string[] { EcoViewData[i].Attr[0], EcoViewData[i].Attr[1] });
				EcoViewListView.Items.Add(item);
			}
		}

		private void SetEcoView(int index, string name)
		{
			// Copies the current Attr into the slot, then sets slot 0 to the fixed id and slot 1
			// to the given name, and saves the whole list at once. Attr must not be longer than
			// the slot's 40 entries.
			EcoViewData E = EcoViewData[index];
			for (int i = 0; i < Attr.Length; i++)
			{
				E.Attr[i] = Attr[i];
			}
			E.Attr[0] = (20000001 + index).ToString();
			E.Attr[1] = name;
			E.Motion = GetMotionType(false);
			E.Face = Ec.GetEqui2(装備箇所2.顔面).ToString();
			SetEcoViewListView();
			SaveEcoViewFile();
			System.Media.SystemSounds.Asterisk.Play();
		}

		private void ClearEcoView(int index)
		{
			// Resets the slot to the same state as the defaults built in LoadEcoView and saves
			// straight away.
			EcoViewData E = EcoViewData[index];
			for (int i = 0; i < Attr.Length; i++)
			{
				E.Attr[i] = "";
			}
			E.Attr[0] = (20000001 + index).ToString();
			E.Attr[1] = "未登録";
			E.Motion = "0";
			E.Face = "00";
			SetEcoViewListView();
			SaveEcoViewFile();
			System.Media.SystemSounds.Asterisk.Play();
		}

		private void SaveEcoViewFile()
		{
			// The file is overwritten. Every field, including the last one, is followed by a
			// comma, and each slot ends with "\n".
			System.IO.StreamWriter sw = new System.IO.StreamWriter(EcoViewDataFileName, false, System.Text.Encoding.Default);
			for (int i = 0; i < EcoViewData.Length; i++)
			{
				EcoViewData E = EcoViewData[i];
				sw.Write(E.Face + ",");
				sw.Write(E.Motion + ",");
				for (int j = 0; j < E.Attr.Length; j++)
				{
					sw.Write(E.Attr[j] + ",");
				}
				sw.Write("\n");
			}
			sw.Close();
		}

		#endregion
	}
}
