/*
 * Tests for the EcoSpr viewer's MainForm, which feed it files and check what it shows and saves.
 * Each test writes sprite or game-texture bytes, built by Spr and Tga, into a temporary folder. It
 * calls the form's drop, click and menu handlers by name and reads back the status labels and the
 * pixels of BackgroundImage. Save commands open file dialogs, which Dialogs.Run answers with a
 * path. Test parallelization is turned off for the whole assembly, so only one form is driven at a
 * time and the test that changes the current directory runs alone.
 */
extern alias EcoSpr;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;
using EcoSpr::WindowsFormsApplication1;
using EcoSpr::TgaClass;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EcoSprTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test has its own temporary folder and a
    /// new form, which Dispose releases.
    /// </summary>
    readonly string dir = Reflect.TempDir();
    readonly MainForm form = new MainForm();

    public void Dispose() { form.Dispose(); }

    // A sprite: Int16 frame count at 2, 28-byte entries from 4 (depth +4, w +16, h +18, data offset +24).
    static byte[] Spr(params (short type, short w, short h, byte[] px)[] frames)
    {
        // Header is 4 bytes plus one 28-byte entry per frame, so two frames give 60 bytes and the
        // first frame's pixels start at offset 60.
        byte[] head = new byte[4 + 28 * frames.Length];
        // Bytes 0 and 1 stay zero; only the count at offset 2 is filled.
        BitConverter.GetBytes((short)frames.Length).CopyTo(head, 2);
        int addr = head.Length;
        var px = new List<byte>();
        for (int i = 0; i < frames.Length; i++)
        {
            // The tests pass 3 for 32-bit BGRA, 2 for 16-bit ARGB4444, 1 for 15-bit colour and 9
            // for an unknown depth.
            BitConverter.GetBytes(frames[i].type).CopyTo(head, 4 + 28 * i + 4);
            BitConverter.GetBytes(frames[i].w).CopyTo(head, 4 + 28 * i + 16);
            BitConverter.GetBytes(frames[i].h).CopyTo(head, 4 + 28 * i + 18);
            // Offsets count from the start of the file, and each frame's pixels follow the
            // previous frame's. With two frames where the first is 2x2 at 32 bits, the first
            // offset is 60 and the second is 60 + 16 = 76.
            BitConverter.GetBytes(addr + px.Count).CopyTo(head, 4 + 28 * i + 24);
            px.AddRange(frames[i].px);
        }
        var all = new List<byte>(head);
        all.AddRange(px);
        return all.ToArray();
    }

    // The game's texture: Int32 depth, Int16 w, h, part count, pad; 12-byte part records; pixels.
    static byte[] Tga(int depth, short w, short h, params (short l, short t, short pw, short ph, byte[] px)[] parts)
    {
        var all = new List<byte>();
        all.AddRange(BitConverter.GetBytes(depth));
        all.AddRange(BitConverter.GetBytes(w));
        all.AddRange(BitConverter.GetBytes(h));
        // The part count and two padding bytes finish a 12-byte header.
        all.AddRange(BitConverter.GetBytes((short)parts.Length));
        all.AddRange(new byte[2]);
        foreach (var p in parts)
        {
            all.AddRange(BitConverter.GetBytes(p.l)); all.AddRange(BitConverter.GetBytes(p.t));
            all.AddRange(BitConverter.GetBytes(p.pw)); all.AddRange(BitConverter.GetBytes(p.ph));
            // Each part record is 12 bytes: four Int16 values followed by an Int32 byte length of
            // its pixels.
            all.AddRange(BitConverter.GetBytes(p.px.Length));
        }
        // All pixel blocks come after all part records, in the same order as the records.
        foreach (var p in parts) all.AddRange(p.px);
        return all.ToArray();
    }

    /// <summary>
    /// Returns n copies of px; Repeat(4, 10, 20, 30, 255) is 16 bytes, one 2x2 frame at 4 bytes per
    /// pixel.
    /// </summary>
    static byte[] Repeat(int n, params byte[] px)
    {
        var l = new List<byte>();
        for (int i = 0; i < n; i++) l.AddRange(px);
        return l.ToArray();
    }

    string Write(string name, byte[] data)
    {
        string p = Path.Combine(dir, name);
        File.WriteAllBytes(p, data);
        return p;
    }

    /// <summary>
    /// Drops the file onto the form by calling its drag-drop handler with drag event arguments that
    /// Reflect.Drop builds for the path.
    /// </summary>
    void DropFile(string path) { Reflect.Call(form, "MainForm_DragDrop", form, Reflect.Drop(path)); }
    void Click() { Reflect.Call(form, "MainForm_MouseClick", form, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)); }
    string Status(int n) { return Reflect.Get<ToolStripStatusLabel>(form, "toolStripStatusLabel" + n).Text; }
    /// <summary>
    /// Reads pixels of the shown image, so it needs a Bitmap in BackgroundImage.
    /// </summary>
    Color Shown(int x, int y) { return ((Bitmap)form.BackgroundImage).GetPixel(x, y); }

    [Fact]
    public void DroppedSpriteShowsFirstFrameAndClicksStepAndWrap()
    {
        // Frame 1: 32-bit BGRA 2x2; frame 2: 16-bit ARGB4444 300x4.
        DropFile(Write("a.spr", Spr(((short)3, (short)2, (short)2, Repeat(4, 10, 20, 30, 255)),
                                    ((short)2, (short)300, (short)4, Repeat(1200, 0xC4, 0xF8)))));
        // Pixel bytes are read in the order blue, green, red, alpha, so 10, 20, 30, 255 appear as
        // ARGB(255, 30, 20, 10).
        Assert.Equal(Color.FromArgb(255, 30, 20, 10), Shown(1, 1));
        // For a sprite the first label shows the current frame and the frame count.
        Assert.Equal("枚数 1 : 2", Status(1));
        Assert.Equal("タイプ.spr", Status(2));
        // A 2x2 frame leaves the window at 256 by 256, while the 300-wide frame below widens it to
        // 350.
        Assert.Equal(256, form.Width);
        Assert.Equal(256, form.Height);

        Click();
        Assert.Equal("枚数 2 : 2", Status(1));
        Assert.Equal(350, form.Width);
        // The little-endian bytes C4 F8 form 0xF8C4, whose nibbles A=F, R=8, G=C, B=4 are each
        // multiplied by 16, giving 240, 128, 192, 64.
        Assert.Equal(Color.FromArgb(240, 128, 192, 64), Shown(299, 3));

        // Clicking past the last frame wraps around to frame 1, which is 2 pixels wide.
        Click();
        Assert.Equal("枚数 1 : 2", Status(1));
        Assert.Equal(2, form.BackgroundImage.Width);
    }

    [Fact]
    public void DroppedGameTgaIsDecoded()
    {
        DropFile(Write("t.tga", Tga(2, 3, 2, ((short)0, (short)0, (short)3, (short)2, Repeat(6, 1, 2, 3, 4)))));
        // Depth 2 is 4 bytes per pixel in BGRA order, so 1, 2, 3, 4 becomes ARGB(4, 3, 2, 1).
        Assert.Equal(Color.FromArgb(4, 3, 2, 1), Shown(2, 1));
        // A texture has no frame total, so the label shows only the count.
        Assert.Equal("枚数 1", Status(1));
        Assert.Equal("タイプ.tga", Status(2));

        // The upper-case extension is still accepted, and depth 1 decodes as ARGB4444, as in the
        // sprite test.
        DropFile(Write("u.TGA", Tga(1, 2, 1, ((short)0, (short)0, (short)2, (short)1, Repeat(2, 0xC4, 0xF8)))));
        Assert.Equal(Color.FromArgb(240, 128, 192, 64), Shown(1, 0));
    }

    [Fact]
    public void DroppedPngIsShownAsItIs()
    {
        var bmp = new Bitmap(5, 7);
        bmp.SetPixel(4, 6, Color.FromArgb(255, 9, 99, 199));
        string p = Path.Combine(dir, "p.png");
        bmp.Save(p, System.Drawing.Imaging.ImageFormat.Png);
        DropFile(p);
        // A PNG is shown at its own size, without any conversion.
        Assert.Equal(new Size(5, 7), form.BackgroundImage.Size);
        Assert.Equal(Color.FromArgb(255, 9, 99, 199), Shown(4, 6));
        Assert.Equal("タイプ.png", Status(2));
        string saved = Path.Combine(dir, "p.bmp");
        // Dialogs.Run answers the save dialog with the path, and the saved BMP must keep the
        // pixel.
        Dialogs.Run(() => Reflect.Call(form, "保存ToolStripMenuItem_Click", form, EventArgs.Empty), saved);
        using (var back = new Bitmap(saved)) Assert.Equal(Color.FromArgb(255, 9, 99, 199), back.GetPixel(4, 6));
    }

    [Fact]
    public void SaveTgaWritesWhatReadTgaReadsBack()
    {
        // Alphas of 255, 128, 0 and 64 make the round trip check alpha as well as colour.
        DropFile(Write("a.spr", Spr(((short)3, (short)3, (short)2, new byte[] {
            1, 2, 3, 255, 4, 5, 6, 128, 7, 8, 9, 0, 10, 11, 12, 255, 13, 14, 15, 255, 16, 17, 18, 64 }))));
        string p = Path.Combine(dir, "out.tga");
        Dialogs.Run(() => Reflect.Call(form, "TgaToolStripMenuItem_Click", form, EventArgs.Empty), p);
        // 48 bytes is a 12-byte header, one 12-byte part record and 3x2 pixels at 4 bytes each in
        // the layout Tga builds.
        Assert.Equal(24 + 3 * 2 * 4, new FileInfo(p).Length);
        // The comparison is against the shown pixels, not the input bytes, so the test holds
        // whatever the display conversion did.
        Bitmap back = new Tga2Bmp().ReadTga(p);
        for (int x = 0; x < 3; x++)
            for (int y = 0; y < 2; y++)
                Assert.Equal(Shown(x, y), back.GetPixel(x, y));
    }

    [Fact]
    public void SavedBmpOfShownFrameOpensWithSameSize()
    {
        DropFile(Write("t.tga", Tga(2, 6, 3, ((short)0, (short)0, (short)6, (short)3, Repeat(18, 1, 2, 3, 255)))));
        string p = Path.Combine(dir, "t.bmp");
        Dialogs.Run(() => Reflect.Call(form, "保存ToolStripMenuItem_Click", form, EventArgs.Empty), p);
        Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(p), 0, 2));
        using (Image i = Image.FromFile(p)) Assert.Equal(new Size(6, 3), i.Size);
    }

    [Fact]
    public void HarmlessMistakesChangeNothing()
    {
        string cwd = Directory.GetCurrentDirectory();
        // With the current directory set to the empty temporary folder, any file written under a
        // relative name would land there and fail the check below.
        Directory.SetCurrentDirectory(dir);
        try
        {
            Reflect.Call(form, "保存ToolStripMenuItem_Click", form, EventArgs.Empty);
            Reflect.Call(form, "TgaToolStripMenuItem_Click", form, EventArgs.Empty);
            // With nothing shown, neither save command writes a file.
            Assert.Empty(Directory.GetFiles(dir));
        }
        finally { Directory.SetCurrentDirectory(cwd); }

        DropFile(Write("t.tga", Tga(2, 1, 1, ((short)0, (short)0, (short)1, (short)1, new byte[] { 1, 2, 3, 4 }))));
        Image shown = form.BackgroundImage;
        // A sprite with no frames and a file of an unknown type must both leave the shown image
        // and labels as they were.
        DropFile(Write("empty.spr", Spr()));
        DropFile(Write("x.txt", new byte[] { 1 }));
        Assert.Same(shown, form.BackgroundImage);
        Assert.Equal("タイプ.tga", Status(2));
        // The form's shownKind keeps the value it had after the texture was dropped.
        Assert.Equal(2, Reflect.Get<int>(form, "shownKind"));

        // A two-frame sprite followed by an empty one: clicking still steps the two-frame sprite
        // to its second, 2-pixel-wide frame.
        DropFile(Write("a.spr", Spr(((short)3, (short)1, (short)1, new byte[4]), ((short)3, (short)2, (short)1, new byte[8]))));
        DropFile(Write("empty.spr", Spr()));
        Click();
        Assert.Equal("枚数 2 : 2", Status(1));
        Assert.Equal(2, form.BackgroundImage.Width);
    }

    [Fact]
    public void FifteenBitScalingAndUnknownDepthInTgaAndSpr()
    {
        var t2b = new Tga2Bmp();
        // Depth 0 is 15-bit: 0xFC1F has red bits 11111, green 00000 and blue 11111, and 31 times 8
        // gives 248.
        Bitmap tga15 = t2b.ReadTga(Write("a.tga", Tga(0, 1, 1, ((short)0, (short)0, (short)1, (short)1, new byte[] { 0x1F, 0xFC }))));
        Assert.Equal(Color.FromArgb(255, 248, 0, 248), tga15.GetPixel(0, 0));
        // An unknown depth leaves the pixel transparent black.
        Bitmap tgaX = t2b.ReadTga(Write("b.tga", Tga(7, 1, 1, ((short)0, (short)0, (short)1, (short)1, new byte[] { 9, 9, 9, 9 }))));
        Assert.Equal(Color.FromArgb(0, 0, 0, 0), tgaX.GetPixel(0, 0));

        // ReadSpr returns one bitmap per frame; type 1 is 15-bit and type 9 is unknown.
        Bitmap[] spr = t2b.ReadSpr(Write("c.spr", Spr(((short)1, (short)1, (short)1, new byte[] { 0x1F, 0xFC }),
                                                       ((short)9, (short)1, (short)1, new byte[] { 9, 9, 9, 9 }))));
        Assert.Equal(Color.FromArgb(255, 248, 0, 248), spr[0].GetPixel(0, 0));
        Assert.Equal(Color.FromArgb(0, 0, 0, 0), spr[1].GetPixel(0, 0));
    }

    [Fact]
    public void TgaPartIsDrawnAtItsOffset()
    {
        // A 2x2 part at left 2, top 1 inside a 4x3 image: pixel (1,1) lies outside the part and
        // stays transparent, while (2,1) and (3,2) are the part's corners.
        Bitmap b = new Tga2Bmp().ReadTga(Write("o.tga", Tga(1, 4, 3,
            ((short)2, (short)1, (short)2, (short)2, Repeat(4, 0xC4, 0xF8)))));
        Assert.Equal(Color.FromArgb(0, 0, 0, 0), b.GetPixel(1, 1));
        Assert.Equal(Color.FromArgb(240, 128, 192, 64), b.GetPixel(2, 1));
        Assert.Equal(Color.FromArgb(240, 128, 192, 64), b.GetPixel(3, 2));

        // A 32-bit part narrower than the image steps its rows by its own width.
        b = new Tga2Bmp().ReadTga(Write("p.tga", Tga(2, 4, 3,
            ((short)2, (short)1, (short)2, (short)2, new byte[] { 1, 2, 3, 4, 1, 2, 3, 4, 5, 6, 7, 8, 5, 6, 7, 8 }))));
        Assert.Equal(Color.FromArgb(4, 3, 2, 1), b.GetPixel(3, 1));
        // The second part row starts at byte 8, which is 2 pixels times 4 bytes; stepping by the
        // image width of 4 would start it at byte 16, past the data.
        Assert.Equal(Color.FromArgb(8, 7, 6, 5), b.GetPixel(2, 2));
    }
}
