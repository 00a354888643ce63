using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MRB2PMX;
using Xunit;

/// <summary>
/// Running in the MRB2PMX collection keeps these tests serial, since they all use the files beside
/// the exe.
/// </summary>
[Collection("MRB2PMX")]
public class Mrb2PmxJobTests
{
    /// <summary>
    /// Reads the form's field Em as an EcoModel and checks whether any non-null entry of GetMrb has
    /// that MRB name.
    /// </summary>
    static bool Shows(Mrb2PmxApp app, string mrb)
    {
        return app.Get<EcoModel>("Em").GetMrb().Any(m => m != null && m.MrbName == mrb);
    }

    [Fact]
    public void TakeOffUnequipAllUndoAndRedo()
    {
        using (var app = new Mrb2PmxApp())
        {
            app.Equip("10001");
            app.Equip("10002");
            // As the asserts show, calling the handler with button3 as sender takes off only
            // 10002's part.
            app.Call("equiButton_Click", app.Get<Button>("button3"), EventArgs.Empty);
            Assert.False(Shows(app, "00_12_01_00.MRB"));
            Assert.True(Shows(app, "00_10_01_00.MRB"));

            // Back undoes the take-off and Forward redoes it.
            app.Click("BackButton");
            Assert.True(Shows(app, "00_12_01_00.MRB"));
            app.Click("ForwardButton");
            Assert.False(Shows(app, "00_12_01_00.MRB"));

            // Unequipping everything is a single undo step: one Back brings 10001's model back.
            app.Call("装備全解除ToolStripMenuItem_Click", app.Form, EventArgs.Empty);
            Assert.False(Shows(app, "00_10_01_00.MRB"));
            app.Click("BackButton");
            Assert.True(Shows(app, "00_10_01_00.MRB"));
        }
    }

    [Fact]
    public void LookCombosChangeTheCharactersAttrNames()
    {
        using (var app = new Mrb2PmxApp())
        {
            // Reads the form's Attr array at a slot index from ModelAttrClass, read again on each
            // call so later changes are seen.
            Func<int, string> attr = slot => app.Get<string[]>("Attr")[slot];
            Assert.Equal("00_02_00_01", attr(ModelAttrClass.FE));
            // Expression entry 1 changes the third field of the face attr from 00 to 100.
            app.Choose("表情comboBox", 1);
            Assert.Equal("00_02_100_01", attr(ModelAttrClass.FE));
            app.Choose("表情comboBox", 0);
            app.Choose("FaceTypeComboBox", 1);
            Assert.Equal("00_02_00_02", attr(ModelAttrClass.FE));
            // For face type 1, the eye colour list holds only these two entries.
            Assert.Equal(new[] { "黒", "茶" }, app.Get<ComboBox>("EyeColorComboBox").Items.Cast<string>());
            app.Choose("FaceTypeComboBox", 3);
            // With face type 3 and eye colour 1, the model list holds 00_02_0105_04.MRB.
            app.Choose("EyeColorComboBox", 1);
            Assert.True(Shows(app, "00_02_0105_04.MRB"));
            app.Choose("FaceTypeComboBox", 0);
            app.Choose("HairColorComboBox", 1);
            Assert.Equal("00_03_00_01", attr(ModelAttrClass.HM));
            app.Choose("HaloComboBox", 1);
            Assert.Equal("00_05_17_00", attr(ModelAttrClass.TNS_F));
            app.Choose("WingComboBox", 1);
            Assert.Equal("00_18_05_00", attr(ModelAttrClass.W_SET));
            app.Choose("WingColorComboBox", 1);
            Assert.Equal("00_18_05_01", attr(ModelAttrClass.W_SET));
            app.Choose("TailComboBox", 1);
            Assert.Equal("00_21_01_00", attr(ModelAttrClass.TL));
            // Race entry 1, with face type and expression back at 0, gives 00_02_01_01.
            app.Choose("種族ComboBox", 1);
            Assert.Equal("00_02_01_01", attr(ModelAttrClass.FE));

            // Changing sex refills the hair colour list with a different set of names.
            app.Choose("SexComboBox", 1);
            var hair = app.Get<ComboBox>("HairColorComboBox").Items.Cast<string>().ToArray();
            Assert.Contains("ブロンド", hair);
            Assert.DoesNotContain("ブラック", hair);
        }
    }

    [Fact]
    public void MotionsArePickedPlayedAndChosen()
    {
        using (var app = new Mrb2PmxApp())
        {
            // Selecting a row in the motion list sets the view's MotionNum to that index.
            app.Get<ListBox>("MotionBox").SelectedIndex = 1;
            Assert.Equal(1, Reflect.Get<int>(app.Ev, "MotionNum"));

            // The scroll handler divides the bar value by 10, so 5 gives a speed of 0.5.
            app.Get<TrackBar>("MotionSpeedTrackBar").Value = 5;
            app.Call("MotionSpeedTrackBar_Scroll", app.Form, EventArgs.Empty);
            Assert.Equal(0.5f, app.Ev.Speed);
            app.Get<CheckBox>("motionstop_checkBox").Checked = true;
            Assert.Equal(0f, app.Ev.Speed);
            // Scrolling while the stop box is ticked still sets the speed, 2 giving 0.2.
            app.Get<TrackBar>("MotionSpeedTrackBar").Value = 2;
            app.Call("MotionSpeedTrackBar_Scroll", app.Form, EventArgs.Empty);
            Assert.Equal(0.2f, app.Ev.Speed);
            app.Get<CheckBox>("motion_checkBox").Checked = true;
            Assert.True(Reflect.Get<bool>(app.Ev, "IsAnime"));

            // Reads the motion name of the first row in the first group of motion_csv.
            Func<string> body = () => app.Get<System.Collections.Generic.List<Motion>[]>("motion_csv")[0][0].motion;
            Assert.Equal("00_00_111.MRB", body());
            // Tribe motion entry 2 changes the name's leading 00 to 02.
            app.Choose("TribeMotionComboBox", 2);
            Assert.Equal("02_00_111.MRB", body());
            app.Choose("TribeMotionComboBox", 0);
            // The typed number replaces the number part of the name, and the motion list returns
            // to row 0.
            app.Get<TextBox>("MotionNumberTextBox").Text = "121";
            app.Click("MotionChangeButton");
            Assert.Equal("00_00_121.MRB", body());
            Assert.Equal(0, app.Get<ListBox>("MotionBox").SelectedIndex);

            // The frame loop shows where the motion is.
            app.Get<CheckBox>("motion_checkBox").Checked = false;
            app.Get<CheckBox>("motionstop_checkBox").Checked = false;
            // Six loop ticks at times 100 to 600 move the motion's position forward.
            for (int t = 100; t <= 600; t += 100) app.Form.mainLoop(t);
            // The label reads as position:length; with this data the length is 1000 and the
            // position lands strictly between 0 and 1000.
            string[] at = app.Get<Label>("MotionLength").Text.Split(':');
            Assert.Equal("1000", at[1]);
            Assert.InRange(int.Parse(at[0]), 1, 999);
            // The position bar shows the position divided by 10, as an integer.
            Assert.Equal(int.Parse(at[0]) / 10, app.Get<TrackBar>("MotionLengthTrackBar").Value);

            // A part of two segments in slot 32 whose motions are nowhere keeps its place.
            var rows = Reflect.Get<System.Collections.IDictionary>(app.Get<CharaDataClass>("CharaData"), "DataDictionary");
            // Changes the slot-32 attr of row 10001 in the character data, before that item is
            // equipped.
            Reflect.Get<string[]>(rows["10001"], "Attr")[32] = "EF_01";
            app.Equip("10001");
            Assert.Equal("s27", app.Get<System.Collections.Generic.List<Motion>[]>("motion_csv")[0].Last().subName);
        }
    }

    [Fact]
    public void RenderSettingsReachTheView()
    {
        using (var app = new Mrb2PmxApp())
        {
            EcoView ev = app.Ev;
            // An outline weight of 15 reaches the view and turns the outline on.
            app.Get<TrackBar>("outline_trackBar").Value = 15;
            Assert.Equal(15, Reflect.Get<int>(ev, "nWeight"));
            Assert.True(Reflect.Get<bool>(ev, "IsOutline"));
            app.Get<TrackBar>("backcolor_R_trackBar").Value = 10;
            Assert.Equal(10, Reflect.Get<SharpDX.ColorBGRA>(ev, "nBackColor").R);
            app.Get<TrackBar>("lightY_trackBar").Value = 30;
            // A bar value of 30 arrives in the view as 120.
            Assert.Equal(120f, Reflect.Get<float>(ev, "_light_Y"));
            app.Get<CheckBox>("shadowcheckBox").Checked = true;
            Assert.True(Reflect.Get<bool>(ev, "IsNoShadowRender"));
            app.Choose("multiSample_comboBox", 1);
            Assert.Equal(SharpDX.Direct3D9.MultisampleType.TwoSamples, Reflect.Get<SharpDX.Direct3D9.MultisampleType>(ev, "nMultiSample"));
            app.Choose("viewSize_comboBox", 2);
            // The chosen size is applied only when the button is clicked; entry 2 gives a client
            // area of 1024 by 768.
            app.Click("ViewSizeChangeButton");
            Assert.Equal(new Size(1024, 768), ev.ClientSize);
            // FPS entry 1 sets a wait of 16.67, checked to two decimals.
            app.Choose("fps_comboBox", 1);
            Assert.Equal(16.67, app.Form.waitTime, 2);
            app.Get<CheckBox>("fps_checkBox").Checked = true;
            Assert.True(Reflect.Get<bool>(ev, "IsNoFpsDraw"));

            app.Choose("FloorComboBox", 1);
            // The floor and wall models each end up with one material named after the chosen
            // entry.
            Assert.Equal("mat_90_00_01", app.ViewPmx(ModelType.Floor).Material.Single().materialName);
            app.Choose("WallComboBox", 1);
            Assert.Equal("mat_91_00_01", app.ViewPmx(ModelType.Wall).Material.Single().materialName);
        }
    }

    [Fact]
    public void SettingsTabChangesHowModelsAreFoundAndShown()
    {
        using (var app = new Mrb2PmxApp())
        {
            // Type entry 2 lists the items that include 20002.
            app.Choose("TypeComboBox", 2);
            app.Equip("20002");
            Assert.True(Shows(app, "50_01_00.MRB"));
            // Ticking either of these boxes makes the model list hold 50_02_00.MRB in place of
            // 50_01_00.MRB.
            app.Get<CheckBox>("PriFileCheckBox").Checked = true;
            Assert.True(Shows(app, "50_02_00.MRB"));
            app.Get<CheckBox>("PriFileCheckBox").Checked = false;
            app.Get<CheckBox>("UnpackCheckBox").Checked = true;
            Assert.True(Shows(app, "50_02_00.MRB"));
            // A name that is nowhere and does not start with two digits is not found.
            Assert.Null(app.Get<EcoSearch>("Es").SearchEcoFile("TREE_01_111.MRB"));

            app.Get<CheckBox>("ZoomModeCheckBox").Checked = true;
            Assert.Equal(1, Reflect.Get<int>(app.Ev, "Zoom"));
            app.Get<CheckBox>("CacheCheckBox").Checked = true;
            // IsNotCache is static, so it is read from the class rather than from the window.
            Assert.True(MainForm.IsNotCache);

            app.Choose("TypeComboBox", 0);
            app.Equip("10002");
            Assert.True(Shows(app, "00_12_01_00.MRB"));
            // With this box ticked, 10002's model is no longer in the model list.
            app.Get<CheckBox>("WeponCheckBox").Checked = true;
            Assert.False(Shows(app, "00_12_01_00.MRB"));

            // Race entry 1 hides 10001 from the list, and the tribe limit box brings it back.
            app.Choose("種族ComboBox", 1);
            Assert.DoesNotContain("10001", app.ListedIds());
            app.Get<CheckBox>("TribeLimitCheckBox").Checked = true;
            Assert.Contains("10001", app.ListedIds());

            // Auto-save is on when the window closes, so the equipment is written beside the exe.
            app.Get<CheckBox>("AutoSaveCheckBox").Checked = true;
            app.Form.Close();
        }
        // What was worn is put on again at the next start.
        using (var app = new Mrb2PmxApp(fresh: false))
        {
            // fresh: false skips deleting the files the first window wrote; only the settings file
            // is rewritten, so the right hand is still holding 10002.
            Assert.Equal("10002", app.Get<EcoChara>("Ec").GetEqui(装備箇所.右手));
        }
    }

    [Fact]
    public void SavedCharacterOpensAgainAndAWrongFileIsRefused()
    {
        using (var app = new Mrb2PmxApp())
        {
            string file = Path.Combine(app.Out, "chara.xml");
            app.Equip("10001");
            app.Choose("HairColorComboBox", 1);
            // Saves 10001 and hair colour 1 to chara.xml; the next steps clear both and change the
            // type so that opening the file has to restore them.
            Dialogs.Run(() => app.Call("名前を付けて保存ToolStripMenuItem_Click", app.Form, EventArgs.Empty), file);
            app.Call("装備全解除ToolStripMenuItem_Click", app.Form, EventArgs.Empty);
            app.Choose("HairColorComboBox", 0);
            app.Choose("TypeComboBox", 2);
            Assert.False(Shows(app, "00_10_01_00.MRB"));

            Dialogs.Run(() => app.Call("開くToolStripMenuItem_Click", app.Form, EventArgs.Empty), file);
            Assert.True(Shows(app, "00_10_01_00.MRB"));
            Assert.Equal(1, app.Get<ComboBox>("HairColorComboBox").SelectedIndex);

            string wrong = Path.Combine(app.Out, "wrong.xml");
            File.WriteAllText(wrong, "<other/>");
            // A file of the wrong kind is refused with this single message, and the shown models
            // stay as they were.
            var said = Dialogs.Run(() => app.Call("開くToolStripMenuItem_Click", app.Form, EventArgs.Empty), wrong);
            Assert.Equal(new[] { "ファイルが違います wrong.xml" }, said);
            Assert.True(Shows(app, "00_10_01_00.MRB"));

            // An effect that the list does not have leaves the effect attr empty.
            app.Get<EcoChara>("Ec").SetEqui(装備箇所.エフェクト, "99999", "x", EquiTypeName.EFFECT, false);
            app.Get<EcoChara>("Ec").SaveEqui(file);
            Dialogs.Run(() => app.Call("開くToolStripMenuItem_Click", app.Form, EventArgs.Empty), file);
            Assert.Equal("", app.Get<string[]>("Attr")[ModelAttrClass.EAT]);
            Assert.True(Shows(app, "00_10_01_00.MRB"));
        }
    }

    [Fact]
    public void F12SavesAPictureOfTheViewIntoTheChosenFolder()
    {
        using (var app = new Mrb2PmxApp())
        {
            // The key handler alone writes nothing checked here; one loop tick follows before
            // exactly one PNG is looked for in the output folder, which the settings point at Out.
            app.Call("MainForm_KeyDown", app.Form, new KeyEventArgs(Keys.F12));
            app.Form.mainLoop(100);
            string png = Directory.GetFiles(app.Out, "*.png").Single();
            using (Image i = Image.FromFile(png)) Assert.Equal(app.Ev.ClientSize, i.Size);
        }
    }

    [Fact]
    public void ViewPresetsAreRegisteredAndDeleted()
    {
        using (var app = new Mrb2PmxApp())
        {
            ListView presets = app.Get<ListView>("EcoViewListView");
            // The preset list starts with 20 rows.
            Assert.Equal(20, presets.Items.Count);
            app.Equip("10001");
            app.Get<TabControl>("TabControl").SelectedTab = app.Get<TabPage>("tabPage1");
            // The third row is selected and renamed, and Dialogs.Run types the new name.
            presets.Items[2].Selected = true;
            Dialogs.Run(() => app.Click("EcoViewRenameButton"), "おでかけ");
            Assert.Equal("おでかけ", presets.Items[2].SubItems[1].Text);
            // EcoView.csv is read with the system default encoding; its third line holds id
            // 20000003, the new name and 10001's attr.
            string saved = File.ReadAllLines(Path.Combine(Mrb2PmxApp.Startup, "EcoView.csv"), System.Text.Encoding.Default)[2];
            Assert.Contains("20000003,おでかけ,", saved);
            Assert.Contains("00_10_01_00", saved);

            presets.Items[2].Selected = true;
            // Clearing the row puts the unregistered label back.
            app.Click("EcoViewClearButton");
            Assert.Equal("未登録", presets.Items[2].SubItems[1].Text);
        }
    }

    [Fact]
    public void DroppedAttrFilesAreListedAndShown()
    {
        using (var app = new Mrb2PmxApp())
        {
            string dir = Reflect.TempDir();
            // Writes an attr file naming a model, a material and a texture, under a file name not
            // found in the game folder.
            File.WriteAllBytes(Path.Combine(dir, "MYPART.TXT"), GameFolder.Attr("40_01_00.MRB", "mat_40_01_00", "", "tex_40_01_00.tga"));
            app.Call("EquiTabPage_DragDrop", app.Form, Reflect.Drop(Path.Combine(dir, "MYPART.TXT")));
            // The drop switches the type list to entry 7 and lists one row named after the file
            // without its extension.
            Assert.Equal(7, app.Get<ComboBox>("TypeComboBox").SelectedIndex);
            Assert.Equal(new[] { "MYPART" }, app.Get<ListViewItem[]>("ListViewItem").Select(i => i.SubItems[1].Text));
            Assert.True(Shows(app, "40_01_00.MRB"));
            // The weapon-hide box does not hide a part that was dropped.
            app.Get<CheckBox>("WeponCheckBox").Checked = true;
            Assert.True(Shows(app, "40_01_00.MRB"));
        }
    }
}
