/*
 * Drives the main window through Mrb2PmxApp and checks what a user sees. It covers the first
 * start, where the file dialog is answered with the game's eco.exe or cancelled. It also covers
 * the item list for each type, with its class, search and equipment-slot filters, and equipping,
 * which adds the model to the view's PMX. Each test builds its own app in a using block and
 * reaches private controls and handlers by name. Dialogs.Run answers any dialog while the call
 * that opened it is blocked.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MRB2PMX;
using Xunit;

/// <summary>
/// Tests in the MRB2PMX collection run one at a time under xUnit, since they share the settings
/// file, the data folder, the current directory and static state.
/// </summary>
[Collection("MRB2PMX")]
public class Mrb2PmxMainTests
{
    static string Eco { get { return Path.Combine(Mrb2PmxApp.Game, "eco.exe"); } }
    static string SettingFile { get { return Path.Combine(Mrb2PmxApp.Startup, "Mrb2Pmx.xml"); } }

    [Fact]
    public void StartsOnTheChosenGameFolderWithDefaultsAndSavesSettingsOnClose()
    {
        Mrb2PmxApp app = null;
        // The only answer, eco.exe's path, goes to the first file dialog the constructor opens.
        Dialogs.Run(() => app = new Mrb2PmxApp(settings: false), Eco);
        using (app)
        {
            Assert.False(app.Form.IsDisposed);
            Assert.True(app.Ev.Visible);
            Assert.Equal(FormWindowState.Normal, app.Form.WindowState);
            Assert.Equal(new[] { "chara", "monster", "furniture", "npc", "dem", "map", "mapobj", "その他" }, app.Get<ComboBox>("TypeComboBox").Items.Cast<string>());
            Assert.Equal(new[] { "10001", "10002", "90001" }, app.ListedIds());
            Assert.Equal(255, app.Get<TrackBar>("backcolor_B_trackBar").Value);
            Assert.Contains("変更が終了しました", app.Output);

            app.Get<CheckBox>("shadowcheckBox").Checked = true;
            // Closing the form writes the settings file, so the shadow box ticked just before must
            // appear in it as <Shadow>true</Shadow>.
            app.Form.Close();
            string saved = File.ReadAllText(SettingFile);
            Assert.Contains("<EcoAppPath>" + Mrb2PmxApp.Game + "</EcoAppPath>", saved);
            Assert.Contains("<Shadow>true</Shadow>", saved);
        }
    }

    [Fact]
    public void CancellingTheGameFolderDialogDisposesTheWindow()
    {
        MainForm form = null;
        // With no settings file the form asks for the game folder; Dialogs.Run gets no answers, so
        // that file dialog is cancelled.
        File.Delete(SettingFile);
        Dialogs.Run(() => form = new MainForm());
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void EachTypeIsListedAndFilteredByClassAndSearch()
    {
        using (var app = new Mrb2PmxApp())
        {
            var expected = new[] {
                new[] { "10001", "10002", "90001" }, new[] { "30001", "30002" }, new[] { "20001", "20002" },
                new[] { "11001", "11002" }, new[] { "80001", "80002" }, new[] { "10001", "10003" }, new[] { "0", "1" } };
            // Indices follow the type names checked in the first test, chara at 0 to その他 at 6, and
            // each must list exactly its ids in order.
            for (int type = 0; type < expected.Length; type++)
            {
                app.Choose("TypeComboBox", type);
                Assert.Equal(expected[type], app.ListedIds());
            }

            app.Choose("TypeComboBox", 0);
            ComboBox classes = app.Get<ComboBox>("ClassComboBox");
            classes.SelectedIndex = classes.Items.IndexOf("剣");
            Assert.Equal(new[] { "10002" }, app.ListedIds());
            // Going back to index 0 lifts the class filter before the search is tried.
            classes.SelectedIndex = 0;

            app.Get<TextBox>("searchBox").Text = "服";
            app.Click("検索");
            Assert.Equal(new[] { "10001" }, app.ListedIds());
            app.Get<TextBox>("searchBox").Text = "袋";
            app.Call("searchBox_KeyDown", app.Form, new KeyEventArgs(Keys.Return));
            Assert.Equal(new[] { "90001" }, app.ListedIds());
            app.Click("clearButton");
            Assert.Equal(3, app.ListedIds().Length);
        }

        // A backpack whose item code is a picture id and no item's stands on its own, on a row wider
        // than 50 fields.
        string add = Path.Combine(Mrb2PmxApp.Startup, "data", "itempictadd.csv");
        byte[] given = File.ReadAllBytes(add);
        // The row has 52 fields: 50002 is field 3, bag field 4 and 11_01_00 field 22, so the
        // reader must go past the 50th column.
        File.AppendAllText(add, ",,,50002,bag" + new string(',', 18) + "11_01_00" + new string(',', 29) + "\r\n");
        // The original bytes are written back even if the assertion fails, so later tests read the
        // unchanged CSV.
        try
        {
            using (var app = new Mrb2PmxApp()) Assert.Equal(new[] { "10001", "10002", "90001", "50002" }, app.ListedIds());
        }
        finally { File.WriteAllBytes(add, given); }
    }

    [Fact]
    public void SlotBoxesFilterTheListOneAtATime()
    {
        using (var app = new Mrb2PmxApp())
        {
            CheckBox[] box = app.Get<CheckBox[]>("EquiCheckBox");
            box[(int)装備箇所.右手].Checked = true;
            app.Call("equiCheckBox_Click", box[(int)装備箇所.右手], EventArgs.Empty);
            Assert.Equal(new[] { "10002" }, app.ListedIds());
            box[(int)装備箇所.上半身].Checked = true;
            app.Call("equiCheckBox_Click", box[(int)装備箇所.上半身], EventArgs.Empty);
            // Ticking a second slot clears the first, so only the upper-body item 10001 is left.
            Assert.False(box[(int)装備箇所.右手].Checked);
            Assert.Equal(new[] { "10001" }, app.ListedIds());
        }
    }

    [Fact]
    public void EquippingShowsTheModelInTheView()
    {
        using (var app = new Mrb2PmxApp())
        {
            int before = app.ViewPmx(ModelType.Main).MaterialNum;
            app.Equip("10001");
            EcoModel em = app.Get<EcoModel>("Em");
            Assert.Contains(em.GetMrb(), m => m != null && m.MrbName == "00_10_01_00.MRB");
            Assert.Equal("旅人の服", app.Get<Label[]>("EquiLabel")[(int)装備箇所.上半身].Text);
            Pmx pmx = app.ViewPmx(ModelType.Main);
            Assert.Equal(before + 1, pmx.MaterialNum);
            Assert.Contains(pmx.Material, m => m.materialName == "mat_00_10_01_00");

            // A single click equips only when that is set.
            app.Get<CheckBox>("SingleClickCheckBox").Checked = true;
            ListView list = app.Get<ListView>("listView1");
            // Selecting a row adds 10002's 00_12_01_00.MRB next to the outfit without any double
            // click.
            list.SelectedIndices.Add(Array.IndexOf(app.ListedIds(), "10002"));
            Assert.Contains(app.Get<EcoModel>("Em").GetMrb(), m => m != null && m.MrbName == "00_12_01_00.MRB");
        }
    }
}
