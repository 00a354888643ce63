/*
 * Checks model conversion end to end. It covers the PMX shown in the view, PMX and MQO files
 * exported through the 出力 tab and read back with Pmx.ReadPmx, and an edited PMX written back into
 * an MRB. PmxRuleTests opens MRBs straight from the game data with EcoSearch, converts them with
 * MrbToPmx and writes them with WritePmx. Those tests pin weight formats, per-material face
 * ranges, scaling, arm bending and index sizes. Expected numbers come from the test game's small
 * models, such as a 4-vertex, two-triangle mesh whose top is at a height of 100.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MRB2PMX;
using SharpDX;
using Xunit;

[Collection("MRB2PMX")]
public class PmxTests
{
    // Equips a model of the given list type and exports it through the 出力 tab.
    static string Export(Mrb2PmxApp app, int type, string id, string name, Action settings = null)
    {
        // Resets the process-wide current directory, which file dialogs may move, so each export
        // starts from the startup folder.
        Directory.SetCurrentDirectory(Mrb2PmxApp.Startup);
        app.Choose("TypeComboBox", type);
        app.Equip(id);
        if (settings != null) settings();
        string file = Path.Combine(app.Out, name);
        // The save dialog gets the output path; a .mqo name adds |2, which makes Dialogs.Run pick
        // the dialog's second file type before saving.
        Dialogs.Run(() => app.Click("PmxOut"), file + (name.EndsWith(".mqo") ? "|2" : ""));
        return file;
    }

    static Pmx Read(string file)
    {
        Pmx pmx = new Pmx();
        // A failed read fails the test with the reader's own error text.
        Assert.True(pmx.ReadPmx(file), pmx.GetErrorMessage());
        return pmx;
    }

    [Fact]
    public void TheViewGetsTheModelsCounts()
    {
        using (var app = new Mrb2PmxApp())
        {
            app.Choose("TypeComboBox", 1);
            app.Equip("30001");
            Pmx pmx = app.ViewPmx(ModelType.Main);
            // 6 is the count of face indices, so two triangles; the view carries every game bone
            // under its game name, such as E Spine.
            Assert.Equal(new[] { 4, 6, 1, GameFolder.BoneName.Length }, new[] { pmx.VertexNum, pmx.FaceNum, pmx.MaterialNum, pmx.BoneNum });
            Assert.Equal("E Spine", pmx.Bone[pmx.Bone[3].ParentBone.index].boneName);
            // The third argument makes the texture-name comparison ignore case.
            Assert.Equal("TEX_40_01_00.tga", pmx.TextureName[pmx.Material[0].TextureIndex], true);
            // Its render states come from the game's .CT file.
            Assert.True(pmx.Material[0].Ct.VSEnable[0]);
            Assert.Equal(SharpDX.Direct3D9.Cull.Counterclockwise, pmx.Material[0].Ct.RenderState[0].CullMode);
        }
    }

    [Fact]
    public void ExportedPmxHasTheModelWithRenamedBonesIkAndTextures()
    {
        using (var app = new Mrb2PmxApp())
        {
            string file = Export(app, 1, "30001", "mons.pmx");
            byte[] b = File.ReadAllBytes(file);
            // The file starts with the four-byte PMX signature, then the version as a float, 2.0,
            // at byte 4.
            Assert.Equal("PMX ", Encoding.ASCII.GetString(b, 0, 4));
            Assert.Equal(2.0f, BitConverter.ToSingle(b, 4));
            Pmx pmx = Read(file);
            Pmx view = app.ViewPmx(ModelType.Main);
            Assert.Equal(new[] { view.VertexNum, view.FaceNum, view.MaterialNum }, new[] { pmx.VertexNum, pmx.FaceNum, pmx.MaterialNum });
            string[] bones = pmx.Bone.Select(x => x.boneName).ToArray();
            Assert.Contains("下半身", bones);
            Assert.Contains("センター", bones);
            Assert.DoesNotContain("E Pelvis", bones);
            // The left-foot IK bone must target the ankle and link the knee and then the leg, in
            // that order.
            Pmx.PmxBone ik = pmx.Bone.Single(x => x.boneName == "左足ＩＫ");
            Assert.Equal("左足首", pmx.Bone[ik.IkTarget].boneName);
            Assert.Equal(new[] { "左ひざ", "左足" }, ik.IkLink.Select(i => pmx.Bone[i].boneName));
            Assert.Equal("センター", pmx.Bone[Array.IndexOf(bones, "下半身")].ParentBone.name);
            // By default the texture is written next to the PMX as a lower-case .bmp; ticking the
            // Png box makes the next export write .png instead.
            Assert.True(File.Exists(Path.Combine(app.Out, "tex_40_01_00.bmp")));
            Assert.Contains("出力が終了しました", app.Output);

            app.Get<CheckBox>("Png_checkBox").Checked = true;
            file = Export(app, 1, "30002", "mons2.pmx");
            Assert.Equal("TEX_40_02_00.png", Read(file).TextureName[0], true);
            // Its texture is the first one's image in two blocks (the BMP keeps no alpha).
            using (var one = new System.Drawing.Bitmap(Path.Combine(app.Out, "tex_40_01_00.bmp")))
            using (var two = new System.Drawing.Bitmap(Path.Combine(app.Out, "tex_40_02_00.png")))
                for (int x = 0; x < 4; x++)
                    for (int y = 0; y < 4; y++) Assert.Equal(one.GetPixel(x, y).ToArgb() & 0xFFFFFF, two.GetPixel(x, y).ToArgb() & 0xFFFFFF);
        }
    }

    [Fact]
    public void PmxForEditingKeepsBoneNamesAndScale()
    {
        using (var app = new Mrb2PmxApp())
        {
            // Monster 30002 is drawn at 1.5; the edit export is at 1.
            string file = Export(app, 1, "30002", "edit.pmx", () => app.Get<CheckBox>("EditPmxFile_CheckBox").Checked = true);
            Pmx pmx = Read(file);
            Assert.Equal(GameFolder.BoneName, pmx.Bone.Select(x => x.boneName));
            // The edit export keeps the model's own height of 100, and the first additional UV
            // peaks at 1.
            Assert.Equal(100f, pmx.Vertex.Max(v => v.v.Y));
            Assert.Equal(1f, pmx.Vertex.Max(v => v.addUv.X));

            string scaled = Export(app, 1, "30002", "scaled.pmx", () => app.Get<CheckBox>("EditPmxFile_CheckBox").Checked = false);
            // Unticked, the same model comes out at its drawing scale, 100 × 1.5 = 150, compared
            // to three decimal places.
            Assert.Equal(150f, Read(scaled).Vertex.Max(v => v.v.Y), 3);

            // Posed at the rest motion's first frame, it is where the plain export puts it.
            Pmx plain = Read(scaled), posed = Read(Export(app, 1, "30002", "posed.pmx", () => {
                app.Get<CheckBox>("MotionCheckBox").Checked = true;
                // mainLoop is called once with 100 while the motion box is ticked, so the export
                // sees the view after that step.
                app.Form.mainLoop(100);
            }));
            // Both files keep the same vertex order, so each pair is compared by index, within
            // 0.01.
            for (int i = 0; i < plain.VertexNum; i++) Assert.True(Vector3.Distance(plain.Vertex[i].v, posed.Vertex[i].v) < 0.01f, posed.Vertex[i].v.ToString());
        }
    }

    [Fact]
    public void ExportedMqoHasTheModelsObjectsAndMaterials()
    {
        using (var app = new Mrb2PmxApp())
        {
            string file = Export(app, 2, "20001", "chair.mqo");
            // The MQO is read as Shift_JIS text; it must open with the Metasequoia header and end
            // with Eof.
            string[] mqo = File.ReadAllLines(file, Encoding.GetEncoding("Shift_JIS"));
            Assert.Equal("Metasequoia Document", mqo[0]);
            Assert.Contains(mqo, l => l.StartsWith("Object \"mat_50_01_00\""));
            Assert.Contains(mqo, l => l.Trim().StartsWith("\"mat_50_01_00\"") && l.Contains("tex(\"tex_50_01_00.bmp\")"));
            Assert.Contains(mqo, l => l.Trim() == "vertex 4 {");
            // The chair has 4 corners and 2 faces, and MQO writes those counts at the head of each
            // block.
            Assert.Contains(mqo, l => l.Trim() == "face 2 {");
            Assert.Equal("Eof", mqo.Last());
        }
    }

    [Fact]
    public void EditedPmxIsWrittenBackIntoTheMrbAndAMismatchIsRefused()
    {
        using (var app = new Mrb2PmxApp())
        {
            // The second monster's mesh has no vertex colours.
            foreach (string id in new[] { "30002", "30001" })
            {
                // 30002 goes first so that the last pass leaves 40_01_00.MRB in the original-MRB
                // box for the mismatch check below.
                string model = id == "30001" ? "40_01_00" : "40_02_00";
                string pmx = Export(app, 1, id, model + ".pmx", () => app.Get<CheckBox>("EditPmxFile_CheckBox").Checked = true);
                string mrb = Path.Combine(app.Out, model + ".MRB");
                // The original MRB is copied from the game data into the output folder so it can
                // be dropped like a user's file.
                File.WriteAllBytes(mrb, app.Get<EcoSearch>("Es").ReadEcoFile(model + ".MRB"));
                // Both files arrive as file drops on their boxes; MrbWrite_Button then writes
                // pri-<model>.MRB and reports it in a message box whose text Dialogs.Run returns.
                app.Call("EditPmxFile_TextBox_DragDrop", app.Form, Reflect.Drop(pmx));
                app.Call("OrgMrbFile_TextBox_DragDrop", app.Form, Reflect.Drop(mrb));
                var written = Dialogs.Run(() => app.Click("MrbWrite_Button"));
                Assert.Equal(new[] { "pri-" + model + ".MRB　を出力しました。" }, written);

                EcoModel before = new EcoModel(app.Get<EcoSearch>("Es")), after = new EcoModel(app.Get<EcoSearch>("Es"));
                Assert.True(before.OpenMrb(mrb));
                Assert.True(after.OpenMrb(Path.Combine(app.Out, "pri-" + model + ".MRB")));
                // The model count, bone count and the first mesh's vertex and face counts must
                // survive being written back.
                Func<EcoModel, int[]> counts = m => new[] { m.GetMrb()[0].modelNum, m.GetMrb()[0].boneNum, m.GetMrb()[0].Model[0].VertexNum, m.GetMrb()[0].Model[0].FaceNum };
                Assert.Equal(counts(before), counts(after));
            }

            // A PMX of another model has other materials.
            string other = Export(app, 0, "10001", "chara.pmx");
            // Deleting the earlier output lets the refusal be checked by absence: no
            // pri-40_01_00.MRB may appear.
            File.Delete(Path.Combine(app.Out, "pri-40_01_00.MRB"));
            app.Call("EditPmxFile_TextBox_DragDrop", app.Form, Reflect.Drop(other));
            var said = Dialogs.Run(() => app.Click("MrbWrite_Button"));
            // The chara PMX has a different material count from 40_01_00, and that mismatch is the
            // error reported.
            Assert.Equal(new[] { "Mrb Error : 材質の数が違います。" }, said);
            Assert.False(File.Exists(Path.Combine(app.Out, "pri-40_01_00.MRB")));
        }
    }
}

[Collection("MRB2PMX")]
public class PmxRuleTests
{
    static Pmx FromGame(params string[] mrbNames)
    {
        EcoSearch es = new EcoSearch(Mrb2PmxApp.Game);
        // MainForm.Ct is static, so it is set for this game folder before any MRB is opened or
        // converted.
        MainForm.Ct = new CtClass(es);
        var mrb = mrbNames.Select(n =>
        {
            var m = new EcoModel.MrbData(es);
            // Each name is read from the game data and opened as its own MrbData; MrbToPmx then
            // merges them in the order given.
            Assert.True(m.OpenMrb(es.ReadEcoFile(n), n, ""));
            return m;
        }).ToArray();
        Pmx pmx = new Pmx();
        pmx.MrbToPmx(mrb);
        return pmx;
    }

    static Pmx RoundTrip(Pmx pmx, float scale = 1)
    {
        // Each round trip writes into a fresh temporary folder, so one run never reads another's
        // a.pmx.
        string file = Path.Combine(Reflect.TempDir(), "a.pmx");
        Assert.True(pmx.WritePmx(file, true, false, false, false, scale));
        Pmx back = new Pmx();
        Assert.True(back.ReadPmx(file));
        return back;
    }

    [Fact]
    public void WeightsAreWrittenAsBdef1Bdef2OrBdef4ByTheirCount()
    {
        Pmx back = RoundTrip(FromGame("40_01_00.MRB"));
        Func<int, int[]> bones = i => new[] { back.Vertex[i].BoneWeight.bone0.index, back.Vertex[i].BoneWeight.bone1.index, back.Vertex[i].BoneWeight.bone2.index, back.Vertex[i].BoneWeight.bone3.index };
        // -1 marks an unused bone slot, so sorted per-vertex counts of 1, 1, 2 and 4 mean the four
        // vertices come back as BDEF1, BDEF1, BDEF2 and BDEF4.
        var used = Enumerable.Range(0, back.VertexNum).Select(i => bones(i).Count(b => b != -1)).OrderBy(n => n).ToArray();
        Assert.Equal(new[] { 1, 1, 2, 4 }, used);
        Pmx.PmxBoneWeight two = back.Vertex.Single(v => v.BoneWeight.bone1.index != -1 && v.BoneWeight.bone2.index == -1).BoneWeight;
        // Weights come back as stored: 0.5 each for two bones, and 0.4, 0.3, 0.2 and 0.1 for four.
        Assert.Equal(new[] { 0.5f, 0.5f }, new[] { two.weight0, two.weight1 });
        Pmx.PmxBoneWeight four = back.Vertex.Single(v => v.BoneWeight.bone3.index != -1).BoneWeight;
        Assert.Equal(new[] { 0.4f, 0.3f, 0.2f, 0.1f }, new[] { four.weight0, four.weight1, four.weight2, four.weight3 });
        Assert.Equal("E R UpperArm", back.Bone[four.bone3.index].boneName);
    }

    [Fact]
    public void EachMaterialOwnsItsRangeOfFacesAndPositionsScale()
    {
        Pmx pmx = FromGame("40_01_00.MRB", "50_01_00.MRB");
        // A material's VertexNum counts its face indices: 6 per model, 12 in all.
        Assert.Equal(new[] { 6, 6 }, pmx.Material.Select(m => m.VertexNum));
        Assert.Equal(12, pmx.FaceNum);
        // The second model's corners are its own vertices.
        Assert.True(pmx.Face.Take(6).All(f => f < 4) && pmx.Face.Skip(6).All(f => f >= 4));
        Assert.Equal(new[] { "mat_40_01_00", "mat_50_01_00" }, pmx.Material.Select(m => m.materialName));
        // Both skeletons are kept.
        Assert.Equal(2 * GameFolder.BoneName.Length, pmx.BoneNum);

        // At scale 0.5 the top at 100 comes back at 50 and bone 3's height halves, while face
        // indices stay as they were.
        Pmx back = RoundTrip(pmx, 0.5f);
        Assert.Equal(pmx.Face, back.Face);
        Assert.Equal(50f, back.Vertex.Max(v => v.v.Y));
        Assert.Equal(pmx.Bone[3].V.Y * 0.5f, back.Bone[3].V.Y);
    }

    [Fact]
    public void ArmsBendDownAboutTheirShoulderWithWhatHangsOnThem()
    {
        Pmx pmx = FromGame("40_01_00.MRB");
        string rules = Path.Combine(Reflect.TempDir(), "Bone.txt");
        // Only the upper arms are renamed, so the forearm is still found under its game name E R
        // Forearm.
        File.WriteAllText(rules, "E L UpperArm,左腕\nE R UpperArm,右腕\n");
        pmx.ChangeBoneName(rules);
        string file = Path.Combine(Reflect.TempDir(), "arm.pmx");
        Assert.True(pmx.WritePmx(file, false, true, false, false, 1));
        Pmx back = new Pmx();
        Assert.True(back.ReadPmx(file));

        // The right forearm, 25 out from the shoulder at (-15, 140), turns 35 degrees down.
        Vector3 elbow = back.Bone.Single(b => b.boneName == "E R Forearm").V;
        // The forearm starts at (-40, 140), 25 left of the shoulder; swung 35° it ends near (-15 -
        // 20.479, 140 - 14.339) = (-35.479, 125.661).
        Assert.Equal(-15 - 25 * Math.Cos(35 * Math.PI / 180), elbow.X, 3);
        Assert.Equal(140 - 25 * Math.Sin(35 * Math.PI / 180), elbow.Y, 3);
        // The other shoulder, now named 左腕, keeps its place at (15, 140).
        Assert.Equal(new Vector3(15, 140, 0), back.Bone.Single(b => b.boneName == "左腕").V);
        // The corner held only by the right arm turns with it; the one held by the hips stays.
        int hips = Array.FindIndex(pmx.Vertex, v => v.v == new Vector3(-10, 0, 0));
        // Indices are found in the unposed model, and because vertex order is kept, the same index
        // is read from the written file.
        int hand = Array.FindIndex(pmx.Vertex, v => v.v == new Vector3(-10, 100, 0));
        Assert.Equal(pmx.Vertex[hips].v, back.Vertex[hips].v);
        double a = 35 * Math.PI / 180;
        // The hand corner sits at (5, -40) from the shoulder; turned 35° it ends near (-15 + 4.096
        // + 22.943, 140 + 2.868 - 32.766) = (12.039, 110.102).
        Assert.Equal(-15 + 5 * Math.Cos(a) + 40 * Math.Sin(a), back.Vertex[hand].v.X, 3);
        Assert.Equal(140 + 5 * Math.Sin(a) - 40 * Math.Cos(a), back.Vertex[hand].v.Y, 3);
    }

    [Fact]
    public void IndexSizesFollowTheCounts()
    {
        Pmx pmx = FromGame("40_01_00.MRB");
        string small = Path.Combine(Reflect.TempDir(), "s.pmx");
        pmx.WritePmx(small, false, false, false, false, 1);
        // Vertex, texture, material, bone, morph and rigid body index sizes.
        Assert.Equal(new byte[] { 1, 1, 1, 1, 1, 1 }, File.ReadAllBytes(small).Skip(11).Take(6));

        // 300 copies of the first vertex push the count past 255, the most a 1-byte vertex index
        // can address, so the size must become 2.
        pmx.Vertex = Enumerable.Repeat(pmx.Vertex[0], 300).ToArray();
        pmx.VertexNum = 300;
        // The face list and the material's VertexNum shrink to 3 to match, and index 299 only
        // reads back correctly if written with 2 bytes.
        pmx.Face = new[] { 0, 1, 299 };
        pmx.FaceNum = 3;
        pmx.Material[0].VertexNum = 3;
        string large = Path.Combine(Reflect.TempDir(), "l.pmx");
        pmx.WritePmx(large, false, false, false, false, 1);
        Assert.Equal(2, File.ReadAllBytes(large)[11]);
        Pmx back = new Pmx();
        Assert.True(back.ReadPmx(large));
        Assert.Equal(new[] { 0, 1, 299 }, back.Face);
    }
}
