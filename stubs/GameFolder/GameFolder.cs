// Stand-in for the game's installed folder (the game is a host program and is not rebuilt here):
// writes a small game folder in the layout MRB2PMX reads, with made-up models and tables.
//   GameFolder.exe <game folder> [<settings file>]
// The game folder is made when absent; the settings file (MRB2PMX's Mrb2Pmx.xml), when named and
// absent, is written with the default settings pointing at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

public static class GameFolder
{
    static readonly Encoding Sjis = Encoding.GetEncoding("Shift_JIS");

    /// <summary>
    /// The skeleton of every model that has one; bone i hangs from Parent[i].
    /// </summary>
    public static readonly string[] BoneName = { "osroot", "E Pelvis", "E Spine", "E Head", "E L UpperArm", "E L Forearm", "E R UpperArm", "E R Forearm",
        "E L Thigh", "E L Calf", "E L Foot", "E R Thigh", "E R Calf", "E R Foot" };
    static readonly int[] Parent = { -1, 0, 1, 2, 2, 4, 2, 6, 1, 8, 9, 1, 11, 12 };
    static readonly float[][] BonePos = { new[] { 0f, 0, 0 }, new[] { 0f, 90, 0 }, new[] { 0f, 110, 0 }, new[] { 0f, 150, 0 },
        new[] { 15f, 140, 0 }, new[] { 40f, 140, 0 }, new[] { -15f, 140, 0 }, new[] { -40f, 140, 0 },
        new[] { 10f, 85, 0 }, new[] { 10f, 45, 0 }, new[] { 10f, 5, 0 }, new[] { -10f, 85, 0 }, new[] { -10f, 45, 0 }, new[] { -10f, 5, 0 } };

    /// <summary>
    /// The actions of each motion table, one for each item of the tool's data\motion.csv.
    /// </summary>
    public static readonly string[] Actions = { "111", "121", "131" };

    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: GameFolder.exe <game folder> [<settings file>]");
            return 2;
        }
        string root = Path.GetFullPath(args[0]);
        if (!Directory.Exists(root))
        {
            Make(root);
        }
        if (args.Length > 1 && !File.Exists(args[1]))
        {
            File.WriteAllText(args[1], Settings(root, Path.GetDirectoryName(Path.GetFullPath(args[1]))));
        }
        return 0;
    }

    /// <summary>
    /// The settings that MRB2PMX starts with when it has none, with the game folder set.
    /// </summary>
    public static string Settings(string root, string exeDir)
    {
        return "<?xml version=\"1.0\"?>\n<Mrb2PmxSettingData>\n  <EcoAppPath>" + root + "</EcoAppPath>\n  <BackColorB>255</BackColorB>\n"
            + "  <ViewWidth>800</ViewWidth>\n  <ViewHeight>600</ViewHeight>\n  <SsPath>" + exeDir + "</SsPath>\n</Mrb2PmxSettingData>\n";
    }

    public static void Make(string root)
    {
        var attr = new Dictionary<string, byte[]>();
        var mrb = new Dictionary<string, byte[]>();
        var tex = new Dictionary<string, byte[]>();
        var anim = new Dictionary<string, byte[]>();
        var table = new Dictionary<string, byte[]>();
        var mapobj = new Dictionary<string, byte[]>();

        // Models: an attr naming its mesh MRB, one material with a texture; bodies have the skeleton.
        // The second monster's mesh has no vertex colours, and its texture is in two blocks.
        Action<Dictionary<string, byte[]>, string, bool> model = (into, code, skeleton) =>
        {
            into[code + ".TXT"] = Attr(code + ".MRB", "mat_" + code, "", "tex_" + code + ".tga");
            mrb[code + ".MRB"] = Mrb(skeleton ? Skeleton() : null, Mesh("mat_" + code, skeleton, code != "40_02_00"));
            tex["TEX_" + code + ".TGA"] = Tga(2, 4, code == "40_02_00" ? 2 : 1);
        };
        Action<string> motion = name => anim[name + ".MRB"] = Mrb(MotionSection());

        // chara: the body, head, hair and face every character wears, an armour, a sword, a
        // backpack; other faces, a hair colour, a halo, wings and a tail.
        foreach (string c in new[] { "00_00_00_00", "00_01_00_00", "00_03_00_00", "00_02_00_01", "00_10_01_00", "00_12_01_00", "00_11_01_00",
            "00_02_100_01", "00_02_00_02", "00_02_01_01", "00_02_0105_00", "00_02_0105_04", "00_03_00_01", "00_05_17_00", "00_18_05_00", "00_18_05_01", "00_21_01_00" })
        {
            model(attr, c, c == "00_00_00_00");
        }
        foreach (string a in Actions) motion("00_00_" + a);
        motion("02_00_111");
        motion("00_10_01_111");
        // dem: its default parts and one head part.
        foreach (string c in new[] { "00_30_06_01", "00_33_06_01", "00_31_06_01", "00_32_06_01", "00_34_01_00" })
        {
            model(attr, c, c == "00_30_06_01");
        }
        // monster, furniture, npc, map, floor and wall models.
        foreach (string c in new[] { "40_01_00", "40_02_00", "50_01_00", "50_02_00", "60_01_00", "60_02_00", "10001", "10002", "90_00_01", "91_00_01" })
        {
            model(attr, c, !c.StartsWith("9"));
        }
        foreach (string c in new[] { "40_01_111", "40_02_111", "50_01_111", "60_01_111" }) motion(c);
        // map objects, listed by the .TXT names of data\mapobj\attr.dat.
        model(mapobj, "TREE01", true);
        model(mapobj, "ROCK01", true);

        var ct = new Dictionary<string, byte[]> { { "ALPH_VCOLOR3.CT", Sjis.GetBytes(Ct()) } };

        table["item.csv"] = Csv(
            Row(181, 0, "10001", 1, "50001", 3, "旅人の服", 5, "ARMOR_UPPER", 86, "1", 87, "0", 88, "0", 89, "0", 90, "1", 91, "1", 92, "5", 169, "0", 175, "丈夫な服$R旅のお供に"),
            Row(181, 0, "10002", 1, "50002", 3, "ショートソード", 5, "SWORD", 18, "0", 86, "1", 87, "1", 88, "1", 89, "1", 90, "1", 91, "0", 92, "10", 169, "1", 175, "短い剣"));
        table["item6.csv"] = Csv(
            Row(181, 0, "80001", 1, "50003", 3, "DEMヘッド", 5, "PARTS_HEAD", 18, "0", 86, "1", 90, "1", 91, "1", 92, "1", 169, "0", 170, "0", 175, "DEMの頭"),
            Row(181, 0, "80002", 1, "50004", 3, "DEMヘッド改", 5, "PARTS_HEAD", 18, "0", 86, "1", 90, "1", 91, "1", 92, "1", 169, "0", 170, "0", 175, "DEMの頭"));
        table["itempict.csv"] = Csv(
            Row(50, 0, "50001", 1, "旅人の服", 15, "10_01_00"),
            Row(50, 0, "50002", 1, "ショートソード", 28, "12_01_00"),
            Row(50, 0, "50003", 1, "DEMヘッド", 5, "34_01_00"),
            Row(50, 0, "50004", 1, "DEMヘッド改", 5, "34_01_00"));
        table["item_spec_open.csv"] = Csv(Row(1, 0, "10001"));
        table["monsterpict.csv"] = Csv(Row(40, 0, "30001", 1, "ぷるぷる", 2, "40_01_00"), Row(40, 0, "30002", 1, "ころころ", 2, "40_02_00"));
        table["monster.csv"] = Csv(Row(2, 0, "30001", 1, "スライム"), Row(2, 0, "30002", 1, "ボール"));
        table["partner_info.csv"] = Csv(Row(17, 0, "30002", 3, "1.5", 4, "0", 16, "0"));
        table["furniturepict.csv"] = Csv(Row(40, 0, "70001", 1, "いす", 2, "50_01_00"), Row(40, 0, "70002", 1, "つくえ", 2, "50_02_00"));
        table["furniture.csv"] = Csv(Row(17, 0, "20001", 1, "木の椅子", 2, "70001", 5, "1", 16, "111"), Row(17, 0, "20002", 1, "木の机", 2, "70002", 5, "2", 16, "111"));
        table["npcpict.csv"] = Csv(Row(40, 0, "75001", 1, "案内人", 2, "60_01_00"), Row(40, 0, "75002", 1, "商人", 2, "60_02_00"));
        table["npc.csv"] = Csv(Row(11, 0, "11001", 1, "案内人", 6, "1", 9, "75001", 10, "111"), Row(11, 0, "11002", 1, "商人", 6, "1", 9, "75002", 10, "111"));
        table["mapname.csv"] = Csv(Row(8, 0, "10001", 1, "はじまりの街", 7, "-1"), Row(8, 0, "10003", 1, "東の平原", 7, "10002"), Row(8, 0, "-1", 1, "なし", 7, "-1"));
        // The motion tables: by motion key, one action for each motion.
        table["chr_act_tbl.csv"] = Csv("0," + string.Join(",", Actions));
        table["chr_link_act_tbl.csv"] = Csv("0," + string.Join(",", Actions), "1," + string.Join(",", Actions.Select(a => a + " | 0")));
        table["sub_act_tbl.csv"] = Csv("121,111", "131,");

        Directory.CreateDirectory(root);
        File.WriteAllText(Path.Combine(root, "eco.exe"), "stand-in of the game's program\n");
        Archive(Path.Combine(root, "data", "chara"), "attr.dat", attr, false);
        Archive(Path.Combine(root, "data", "chara"), "mrb.dat", mrb, false);
        Archive(Path.Combine(root, "data", "chara"), "tex.dat", tex, false);
        Archive(Path.Combine(root, "data", "chara"), "anim.dat", anim, false);
        Archive(Path.Combine(root, "data", "chara"), "ct.dat", ct, false);
        // The tables are compressed, as the game's are, so they go through Unpack.
        Archive(Path.Combine(root, "data", "table"), "table.dat", table, true);
        Archive(Path.Combine(root, "data", "mapobj"), "attr.dat", mapobj, false);
        // A loose file that overrides a packed one: the second furniture in the first one's shape.
        string loose = Path.Combine(root, "unpack", "data", "chara", "attr.dat");
        Directory.CreateDirectory(loose);
        File.WriteAllBytes(Path.Combine(loose, "PRI-50_02_00.TXT"), attr["50_01_00.TXT"]);
    }

    /// <summary>
    /// A row of width cells, "" but for the given column, value pairs.
    /// </summary>
    static string Row(int width, params object[] cells)
    {
        string[] row = Enumerable.Repeat("", width).ToArray();
        for (int i = 0; i < cells.Length; i += 2) row[(int)cells[i]] = (string)cells[i + 1];
        return string.Join(",", row);
    }

    static byte[] Csv(params string[] rows)
    {
        return Sjis.GetBytes(string.Join("\r\n", rows) + "\r\n");
    }

    /// <summary>
    /// A .dat of the name block and the entries, and its .hed of 12-byte records (offset, size,
    /// unpacked size); a compressed part has the size's top bit set.
    /// </summary>
    public static void Archive(string dir, string name, Dictionary<string, byte[]> files, bool compress)
    {
        Directory.CreateDirectory(dir);
        var names = new MemoryStream();
        names.Write(BitConverter.GetBytes(files.Count), 0, 4);
        foreach (string f in files.Keys)
        {
            byte[] b = Sjis.GetBytes(f);
            names.Write(b, 0, b.Length);
            names.WriteByte(0);
        }
        names.WriteByte(0);
        var parts = new[] { names.ToArray() }.Concat(files.Values).ToList();
        var dat = new MemoryStream();
        var hed = new MemoryStream();
        foreach (byte[] part in parts)
        {
            byte[] stored = compress ? Zlib(part) : part;
            hed.Write(BitConverter.GetBytes((int)dat.Length), 0, 4);
            hed.Write(BitConverter.GetBytes(stored.Length | (compress ? int.MinValue : 0)), 0, 4);
            hed.Write(BitConverter.GetBytes(part.Length), 0, 4);
            dat.Write(stored, 0, stored.Length);
        }
        File.WriteAllBytes(Path.Combine(dir, name), dat.ToArray());
        File.WriteAllBytes(Path.Combine(dir, Path.ChangeExtension(name, ".hed")), hed.ToArray());
    }

    /// <summary>
    /// A zlib stream: its header, the deflated data and the Adler-32 of the data.
    /// </summary>
    public static byte[] Zlib(byte[] data)
    {
        var ms = new MemoryStream();
        ms.WriteByte(0x78);
        ms.WriteByte(0x9C);
        using (var d = new DeflateStream(ms, CompressionMode.Compress, true)) d.Write(data, 0, data.Length);
        uint a = 1, b = 0;
        foreach (byte x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
        uint adler = (b << 16) | a;
        ms.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
        return ms.ToArray();
    }

    /// <summary>
    /// An attr: 4, 0, the mesh name's offset, the material count, no effect; one 125-byte
    /// material record (name, CT and texture offsets, then diffuse, ambient, specular and
    /// emissive); the strings after it.
    /// </summary>
    public static byte[] Attr(string mrbName, string material, string ctName, string texName)
    {
        var strings = new MemoryStream();
        Func<string, int> str = s =>
        {
            int at = 18 + 125 + (int)strings.Length;
            byte[] b = Sjis.GetBytes(s);
            strings.Write(b, 0, b.Length);
            strings.WriteByte(0);
            return at;
        };
        byte[] head = new byte[18 + 125];
        BitConverter.GetBytes(4).CopyTo(head, 0);
        BitConverter.GetBytes(str(mrbName)).CopyTo(head, 8);
        BitConverter.GetBytes(1).CopyTo(head, 12);
        BitConverter.GetBytes(str(material)).CopyTo(head, 18);
        BitConverter.GetBytes(str(ctName)).CopyTo(head, 22);
        BitConverter.GetBytes(str(texName)).CopyTo(head, 26);
        float[] colour = { 1, 1, 1, 1, 0.5f, 0.5f, 0.5f, 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        for (int i = 0; i < colour.Length; i++) BitConverter.GetBytes(colour[i]).CopyTo(head, 18 + 56 + i * 4);
        return head.Concat(strings.ToArray()).ToArray();
    }

    /// <summary>
    /// An MRB: "MRB\0", version 1, the section count, then the sections.
    /// </summary>
    public static byte[] Mrb(params byte[][] sections)
    {
        sections = sections.Where(s => s != null).ToArray();
        var ms = new MemoryStream();
        ms.Write(new byte[] { (byte)'M', (byte)'R', (byte)'B', 0 }, 0, 4);
        ms.Write(BitConverter.GetBytes(1), 0, 4);
        ms.Write(BitConverter.GetBytes(sections.Length), 0, 4);
        foreach (byte[] s in sections) ms.Write(s, 0, s.Length);
        return ms.ToArray();
    }

    /// <summary>
    /// A section: type, a 32-byte name, its whole size, its flags, then the payload.
    /// </summary>
    static byte[] Section(int type, string name, int flags, byte[] payload)
    {
        byte[] head = new byte[44];
        BitConverter.GetBytes(type).CopyTo(head, 0);
        Sjis.GetBytes(name).CopyTo(head, 4);
        BitConverter.GetBytes(44 + payload.Length).CopyTo(head, 36);
        BitConverter.GetBytes(flags).CopyTo(head, 40);
        return head.Concat(payload).ToArray();
    }

    class Writer
    {
        public MemoryStream Ms = new MemoryStream();
        public Writer I(params int[] v) { foreach (int x in v) Ms.Write(BitConverter.GetBytes(x), 0, 4); return this; }
        public Writer F(params float[] v) { foreach (float x in v) Ms.Write(BitConverter.GetBytes(x), 0, 4); return this; }
        public Writer S(params int[] v) { foreach (int x in v) Ms.Write(BitConverter.GetBytes((short)x), 0, 2); return this; }
        public Writer B(params byte[] v) { Ms.Write(v, 0, v.Length); return this; }
        public Writer Pad() { while (Ms.Length % 4 != 0) Ms.WriteByte(0); return this; }
        /// <summary>
        /// NUL-separated names after their byte count (size 1, count = bytes), padded to 4.
        /// </summary>
        public Writer Names(IEnumerable<string> names)
        {
            byte[] b = Sjis.GetBytes(string.Concat(names.Select(n => n + "\0")));
            return I(1, b.Length).B(b).Pad();
        }
    }

    static byte[] Skeleton()
    {
        var w = new Writer().Names(BoneName).I(BoneName.Length, 48);
        for (int i = 0; i < BoneName.Length; i++)
        {
            w.I(0).B((byte)i, (byte)(Parent[i] == -1 ? 255 : Parent[i]), 255, 255).F(BonePos[i]).F(0, 0, 0, 1).F(1, 1, 1);
        }
        return Section(2, "skeleton", 0, w.Ms.ToArray());
    }

    /// <summary>
    /// A quad of two triangles, with or without vertex colours. Weighted, its corners carry one,
    /// two, four and one bones; else they all follow the part's root.
    /// </summary>
    static byte[] Mesh(string material, bool weighted, bool colours)
    {
        var w = new Writer();
        w.I(4, 12).F(-10, 0, 0, 10, 0, 0, 10, 100, 0, -10, 100, 0);
        w.I(2, 6).S(0, 1, 2, 0, 2, 3).Pad();
        w.I(1, 12).F(0, 0, -1);
        w.I(2, 6).S(0, 0, 0, 0, 0, 0).Pad();
        w.I(4, 8).F(0, 1, 1, 1, 1, 0, 0, 0);
        w.I(2, 6).S(0, 1, 2, 0, 2, 3).Pad();
        if (colours) w.I(2, 4).B(255, 0, 0, 0, 0, 255, 0, 0);
        w.I(2, 6).S(0, 1, 0, 0, 0, 1).Pad();
        int flags = 0x1 | 0x4 | 0x10 | (colours ? 0x40 : 0) | 0x80;
        if (weighted)
        {
            w.Names(new[] { "E Pelvis", "E Spine", "E L UpperArm", "E R UpperArm" });
            w.I(4, 20);
            w.F(1, 0, 0, 0).B(0, 255, 255, 255);
            w.F(0.5f, 0.5f, 0, 0).B(1, 2, 255, 255);
            w.F(0.4f, 0.3f, 0.2f, 0.1f).B(0, 1, 2, 3);
            w.F(1, 0, 0, 0).B(3, 255, 255, 255);
            flags |= 0x200 | 0x400;
        }
        return Section(1, material, flags, w.Ms.ToArray());
    }

    /// <summary>
    /// Two keys, 0 and 1000 ms, holding every bone where the skeleton puts it. A key is taken
    /// relative to the parent bone's, so each position is the offset from the parent.
    /// </summary>
    static byte[] MotionSection()
    {
        var w = new Writer().Names(BoneName).I(2, 4).I(0, 1000);
        w.I(BoneName.Length, 12);
        for (int i = 0; i < BoneName.Length; i++) w.F(BonePos[i].Select((c, k) => Parent[i] == -1 ? c : c - BonePos[Parent[i]][k]).ToArray());
        w.I(1, 16).F(0, 0, 0, 1);
        w.I(1, 12).F(1, 1, 1);
        w.I(BoneName.Length, 6);
        for (int i = 0; i < BoneName.Length; i++) w.S(i, 0, 0, i, 0, 0);
        return Section(3, "motion", 0x1 | 0x2 | 0x20 | 0x40 | 0x80 | 0x100, w.Ms.ToArray());
    }

    /// <summary>
    /// The game's texture: depth code, width, height, the blocks side by side covering the image,
    /// their pixels (2: 32-bit BGRA, 1: 16-bit ARGB4444). The image is the same however many
    /// blocks hold it.
    /// </summary>
    public static byte[] Tga(int depth, int size, int blocks = 1)
    {
        depth = depth == 1 ? 1 : 2;
        int pixel = depth == 2 ? 4 : 2, width = size / blocks;
        var w = new Writer().I(depth).S(size, size, blocks, 0);
        for (int b = 0; b < blocks; b++) w.S(b * width, 0, width, size).I(width * size * pixel);
        for (int b = 0; b < blocks; b++)
            for (int y = 0; y < size; y++)
                for (int i = 0; i < width * pixel; i++) w.B((byte)(((b * width + y * size) * pixel + i) * 37));
        return w.Ms.ToArray();
    }

    /// <summary>
    /// A render-state file with pass 0 on and every key set, pass 1 off.
    /// </summary>
    static string Ct()
    {
        var sb = new StringBuilder("[Pass0]\r\nVSEnable=1\r\nVertexShader=0\r\nRS_AlphaBlendEnable=1\r\nRS_AlphaFunc=GREATER\r\nRS_AlphaRef=0\r\n"
            + "RS_AlphaTestEnable=1\r\nRS_BlendOp=ADD\r\nRS_CullMode=CCW\r\nRS_DestBlend=INVSRCALPHA\r\nRS_Lighting=1\r\nRS_SrcBlend=SRCALPHA\r\n"
            + "RS_TFactor=0\r\nRS_ZEnable=1\r\nRS_ZFunc=LESSEQUAL\r\nRS_ZWriteEnable=1\r\nRS_SpecularEnable=0\r\nRS_ColorWriteEnable=15\r\n");
        for (int i = 0; i < 3; i++)
        {
            sb.AppendFormat("TSS{0}_ColorOp={1}\r\nTSS{0}_ColorArg1=TEXTURE\r\nTSS{0}_ColorArg2=DIFFUSE\r\nTSS{0}_AlphaOp={1}\r\nTSS{0}_AlphaArg1=TEXTURE\r\n"
                + "TSS{0}_AlphaArg2=CURRENT\r\nTSS{0}_MagFilter=LINEAR\r\nTSS{0}_MinFilter=LINEAR\r\nTSS{0}_MipFilter=POINT\r\n", i, i == 0 ? "MODULATE" : "DISABLE");
        }
        return sb.Append("[Pass1]\r\nVSEnable=0\r\n").ToString();
    }
}
