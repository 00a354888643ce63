/*
 * Checks the main window's side windows and list details: monster names with their view scale and
 * motion, the information window, the item-properties window opened by a right click, and the
 * version window. Each test equips or selects items through Mrb2PmxApp and reads the opened
 * window's private controls with Reflect.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MRB2PMX;
using Xunit;

[Collection("MRB2PMX")]
public class WindowTests
{
    [Fact]
    public void MonstersAreListedByNameAndShownWithTheirScaleAndMotion()
    {
        using (var app = new Mrb2PmxApp())
        {
            app.Choose("TypeComboBox", 1);
            // SubItems[1] holds each row's name.
            Assert.Equal(new[] { "スライム", "ボール" }, app.Get<ListViewItem[]>("ListViewItem").Select(i => i.SubItems[1].Text));
            app.Equip("30002");
            // The view keeps one scale per model slot, and monster 30002 is drawn at 1.5.
            Assert.Equal(1.5f, Reflect.Get<float[]>(app.Ev, "Scaling")[(int)ModelType.Main]);
            Assert.Equal("40_02_111.MRB", app.Get<EcoModel>("Em").GetMotion()[0][0].motionName);
            Assert.Equal("mat_40_02_00", app.ViewPmx(ModelType.Main).Material.Single().materialName);
        }
    }

    [Fact]
    public void InformationWindowShowsTheModelAndReplacesItself()
    {
        using (var app = new Mrb2PmxApp())
        {
            app.Equip("10001");
            app.Call("情報ToolStripMenuItem_Click", app.Form, EventArgs.Empty);
            PropertyForm first = app.Get<PropertyForm>("pf");
            // The first information window opens 10 pixels right of and below the main form's
            // corner.
            Assert.Equal(new Point(app.Form.Left + 10, app.Form.Top + 10), first.Location);
            string text = Reflect.Get<TextBox>(first, "textBox1").Text;
            Assert.Contains("[00_10_01_00.txt] 00_10_01_00.MRB", text);
            Assert.Contains("材質 mat_00_10_01_00 / テクスチャ tex_00_10_01_00.tga / CT Alph_Vcolor3.CT", text);
            Assert.Contains("上半身 : 旅人の服", text);
            Assert.Contains("E Pelvis", text);

            first.Location = new Point(200, 150);
            // Opening it again disposes the old window and places the new one where the old one
            // had been moved.
            app.Call("情報ToolStripMenuItem_Click", app.Form, EventArgs.Empty);
            PropertyForm second = app.Get<PropertyForm>("pf");
            Assert.True(first.IsDisposed);
            Assert.Equal(new Point(200, 150), second.Location);
        }
    }

    [Fact]
    public void RightClickShowsTheItemsProperties()
    {
        using (var app = new Mrb2PmxApp())
        {
            ListView list = app.Get<ListView>("listView1");
            // The item is focused before the right click is simulated, since the click alone
            // carries no item.
            list.FocusedItem = list.Items[Array.IndexOf(app.ListedIds(), "10001")];
            app.Call("listView1_MouseClick", list, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
            ItemPropety window = app.Get<ItemPropety>("ItemPropetyForm");
            Assert.True(window.Visible);
            string text = Reflect.Get<TextBox>(window, "textBox1").Text;
            Assert.Contains("名前 : 旅人の服", text);
            Assert.Contains("種類 : 上半身防具 (ARMOR_UPPER)", text);
            Assert.Contains("種族 : エミル\r\n", text);
            Assert.Contains("スペック公開 : あり", text);
            Assert.Contains("丈夫な服\r\n旅のお供に", text);

            app.Equip("10002");
            Label hand = app.Get<Label[]>("EquiLabel")[(int)装備箇所.右手];
            // A right click on an equipment label reuses the same properties window, which now
            // shows the sword.
            app.Call("Label_MouseClick", hand, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
            Assert.Contains("種類 : 剣 (SWORD)", Reflect.Get<TextBox>(window, "textBox1").Text);
        }
    }

    [Fact]
    public void VersionWindowShowsTheVersion()
    {
        using (var app = new Mrb2PmxApp())
        {
            app.Call("バージョン情報ToolStripMenuItem_Click", app.Form, EventArgs.Empty);
            VerForm ver = app.Get<VerForm>("Vf");
            Assert.True(ver.Visible);
            Assert.Equal("Version " + Application.ProductVersion, Reflect.Get<Label>(ver, "label2").Text);
            // Keeping Right between 0 and the client width means the version text is not cut off.
            Assert.InRange(Reflect.Get<Label>(ver, "label2").Right, 0, ver.ClientSize.Width);
        }
    }
}
