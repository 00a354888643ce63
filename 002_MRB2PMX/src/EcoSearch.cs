/*
 * Finds and reads game files by name from two sources: loose files under unpack\data, and entries
 * packed inside .dat archives described by paired .hed files under data. The constructor indexes
 * both sources once, with OpenHedFile filling AllFileNameHed and AllFileSearch filling
 * AllFileName, so every later lookup is a dictionary check on an upper-cased name. Reads try the
 * loose copy first and the packed entry second, unless SetUnpck(true) turns the loose source off.
 * Unless SetPri(true) is called, a "pri-" prefixed loose file wins over the plain name. Bytes read
 * are kept in two caches of up to 500 entries each, one per source, and the least recently used
 * entry is dropped first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace MRB2PMX
{
    /// <summary>
    /// 
    /// </summary>
    public class EcoSearch
    {
        /// <summary>
        /// Root folder; the data and unpack\data folders are looked up below it, joined with
        /// backslashes.
        /// </summary>
        private string MainPath;
        /// <summary>
        /// Maps an upper-cased entry name to its place in a .dat archive. It is filled once by
        /// _OpenHedFile, and a name met again in a later archive replaces the earlier one.
        /// </summary>
        private Dictionary<string, EcoHeader> AllFileNameHed;       // → ファイル名 / ハッシュ
        /// <summary>
        /// Maps an upper-cased loose file name to the folder holding it; the full path is this
        /// folder, a backslash and the name.
        /// </summary>
        private Dictionary<string, string> AllFileName;              // → パス
        /// <summary>
        /// Names, without extension, of the .TXT entries listed by the mapobj attr.dat archive;
        /// GetMapAttr returns them.
        /// </summary>
        private List<string> MapFileName;
        /// <summary>
        /// Cache of loose-file bytes keyed by upper-cased name. UnpackFileName keeps the same keys
        /// ordered from least to most recently used, and the two must always change together.
        /// </summary>
        private Dictionary<string, byte[]> UnpackFileData;
        private List<string> UnpackFileName;
        /// <summary>
        /// Cache of packed-entry bytes, paired with HedFileName in the same way as the loose-file
        /// cache.
        /// </summary>
        private Dictionary<string, byte[]> HedFileData;
        private List<string> HedFileName;
        /// <summary>
        /// Archive names probed in each data folder; under unpack\data the same names are used as
        /// subfolder names.
        /// </summary>
        private string[] SubPath = { "attr.dat", "mrb.dat", "tex.dat", "anim.dat", "table.dat", "ct.dat" };
        /// <summary>
        /// Prefix tried before the plain name on the loose source while IsNotPri is false.
        /// </summary>
        private string PriStr = "pri-";
        /// <summary>
        /// When true, every lookup and read skips the loose source, leaving only packed entries.
        /// </summary>
        private bool _bUnpack = false;
        private bool IsNotPri = false;
        /// <summary>
        /// Entry limit of each cache. If a list already holds this many names when a new one is
        /// added, its oldest name is dropped first.
        /// </summary>
        const int CacheCountMax = 500;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="src"></param>
        /// <param name="srcSize"></param>
        /// <param name="dest"></param>
        /// <param name="destSize"></param>
        /// <param name="dw"></param>
        /// <returns></returns>
        [DllImport("Unpack.dll", CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "Unpack")]
        public static extern unsafe int Unpack(byte* src, int srcSize, byte** dest, int* destSize, int dw);

        /// <summary>
        /// 
        /// </summary>
        public bool IsNotCache
        {
            // When true, reads skip the cache lookup and go to disk, but what they read is still
            // stored in the cache.
            get;
            set;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="_mainPath"></param>
        public EcoSearch(string _mainPath)
        {
            // アンパック済み -- unpack
            // フォルダはある前提
            MainPath = _mainPath;
            AllFileName = new Dictionary<string, string>();
            AllFileNameHed = new Dictionary<string, EcoHeader>();

            // パックされたもの -- hed
            MapFileName = new List<string>();
            UnpackFileData = new Dictionary<string, byte[]>();
            UnpackFileName = new List<string>();
            HedFileData = new Dictionary<string, byte[]>();
            HedFileName = new List<string>();
            IsNotCache = false;
            // The packed index is built before the loose one. Both must be complete before any
            // read, because reads only consult these dictionaries.
            OpenHedFile();
            LogClass.AddLog("Hed OK");
            AllFileSearch();
            LogClass.AddLog("Unpack OK");
        }

        //-------------------

        /// <summary>
        /// 
        /// </summary>
        /// <param name="src"></param>
        /// <param name="srcIndex"></param>
        /// <param name="srcSize"></param>
        /// <param name="destSize"></param>
        /// <param name="dst"></param>
        /// <returns></returns>
        public unsafe bool EcoUnPack(byte[] src, int srcIndex, int srcSize, int destSize, out byte[] dst)
        {
            // dst is allocated at the expected unpacked size up front, so it holds an array even
            // when the call fails. The native Unpack reports success by returning 1.
            dst = new byte[destSize];
            fixed (byte* psrc = &src[srcIndex])
            {
                fixed (byte* pdst = &dst[0])
                {
                    // Unpack takes the address of a pointer variable, so the pinned pointer is
                    // copied into d and &d is passed.
                    byte* d = pdst;
                    if (Unpack(psrc, srcSize, &d, &destSize, 1) == 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        private void OpenHedFile()
        {
            // assdata\data以下にある全ファイルを列挙
            foreach (string dir in Directory.GetDirectories(MainPath + @"\data\", "*"))
            {
                // dirは日本語もある
                string d = Path.GetFileName(dir) + @"\";
                foreach (string SubFileName in SubPath)
                {
                    bool b;
                    // Only the attr.dat archive in the mapobj folder asks _OpenHedFile to collect
                    // map names. The folder name keeps its trailing backslash here, and the
                    // comparison is exact and case-sensitive.
                    if (d == "mapobj\\" && SubFileName == "attr.dat")
                    {
                        b = true;
                    }
                    else
                    {
                        b = false;
                    }
                    string exPath = MainPath + @"\data\" + d + SubFileName;
                    // A folder may lack some of the six archives; only the archives present on
                    // disk are indexed.
                    if (System.IO.File.Exists(exPath))
                    {
                        _OpenHedFile(exPath, b);
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="datFilename"></param>
        /// <param name="b">true = mapobj.attr.datなら含まれているものをリスト化</param>
        private void _OpenHedFile(string datFilename, bool b)
        {
            byte[] buffer;

            // The .hed file sits next to the .dat with the same base name.
            string hedFilename = System.IO.Path.ChangeExtension(datFilename, ".hed");
            string nowPath = string.Copy(datFilename);

            // .hedファイル読み込み
            try
            {
                buffer = System.IO.File.ReadAllBytes(hedFilename);
            }
            // ファイルが見つからなかった場合
            catch (System.IO.DirectoryNotFoundException)
            {
                LogClass.AddLog("読み込みエラー : " + hedFilename);
                return;
            }
            catch (System.IO.FileNotFoundException)
            {
                LogClass.AddLog("読み込みエラー : " + hedFilename);
                return;
            }

            // The .hed is a table of 12-byte records of three ints each. Record 0 locates the name
            // list inside the .dat, and record n locates the n-th named entry.
            int srcIndex = BitConverter.ToInt32(buffer, 0);     // .hed ファイルとペアの .datファイル内にある、圧縮されたゲームデータの開始位置(バイト単位)
            int srcSize = BitConverter.ToInt32(buffer, 4);      // .hed ファイルとペアの .datファイル内にある圧縮データのサイズ(バイト単位)
            int destSize = BitConverter.ToInt32(buffer, 8);     // .hed ファイルとペアの .datファイル内にある展開後のデータのサイズ(バイト単位)

            // The top bit of the size is the packed flag, and masking with int.MaxValue clears it.
            // For example, 0x80000100 becomes 256 bytes to read and then unpack.
            bool IsPack = (srcSize < 0);
            // P.4の通りだと最上位bitが1だと圧縮、0だと非圧縮とあるが、
            // 実際は最上位bitが1なら.datファイル内から値が得られないので。
            // → byte 7 が0x80で解凍という意味っぽい？
            if (IsPack) { srcSize &= int.MaxValue; }
            // A size of zero or less after masking means there is no name list, so the archive is
            // not indexed.
            if (srcSize <= 0)
            {
                LogClass.AddLog("データエラー(srcSize) : " + hedFilename);
                return;
            }

            // .datファイルを読み込む
            byte[] src = new byte[srcSize];
            FileStream fs;
            try
            {
                fs = new FileStream(datFilename, FileMode.Open, FileAccess.Read);
            }
            catch
            {
                LogClass.AddLog("読み込みエラー(.dat) : " + datFilename);
                return;
            }
            // The name list is read from srcIndex for srcSize bytes, and the stream is closed
            // before any unpacking.
            fs.Seek(srcIndex, System.IO.SeekOrigin.Begin);
            fs.Read(src, 0, srcSize);
            fs.Close();

            // 圧縮されていたら解凍
            byte[] dst;
            if (IsPack)
            {
                // 解凍
                if (!EcoUnPack(src, 0, srcSize, destSize, out dst))
                {
                    LogClass.AddLog("解凍失敗(Unpack.dll) : " + datFilename);
                    return;
                }
            }
            else { dst = src; }

            // 展開後バイナリからファイル名を読み取る
            int number = 1;
            int index = 4;
            int count = 0;
            // Names are NUL-terminated Shift-JIS strings. Example: the bytes 'A.TXT\0B.MRB\0\0'
            // from offset 4 give A.TXT with record 1 (hed bytes 12 to 23) and B.MRB with record 2
            // (bytes 24 to 35); the empty name at the last NUL ends the scan.
            for (int filenameIndex = index; filenameIndex < destSize; filenameIndex++)
            {
                // ファイル名の区切りを '\0' とする
                if (dst[filenameIndex] != '\0')
                {
                    count++;
                    continue;
                }

                // 空要素の時は中止
                if (count == 0)
                {
                    return;
                }

                // ファイル名と各々値を入力
                EcoHeader value = new EcoHeader();
                // Names are stored upper-cased so that every lookup can compare upper-cased keys.
                var headName = System.Text.Encoding.GetEncoding("SHIFT-JIS").GetString(dst, index, count).ToUpper();
                // Each entry records the .dat path, because _ReadEcoFile opens this path to read
                // the entry's bytes.
                value.Path = string.Copy(nowPath);
                value.Index = number;
                // Record number starts at byte number * 12, since each record holds three
                // four-byte ints.
                value.SrcIndex = BitConverter.ToInt32(buffer, number * 12);
                value.SrcSize = BitConverter.ToInt32(buffer, number * 12 + 4);
                value.DstSize = BitConverter.ToInt32(buffer, number * 12 + 8);
                AllFileNameHed[headName] = value;

                number++;
                // The next name starts just after this NUL.
                index = filenameIndex + 1;
                count = 0;

                // mapobj.attr.datファイル時
                if (b == true)
                {
                    // The extension is compared in upper case because headName is already
                    // upper-cased.
                    if (Path.GetExtension(headName) == ".TXT")
                    {
                        MapFileName.Add(Path.GetFileNameWithoutExtension(headName));
                    }
                }

            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void AllFileSearch()
        {
            string[] d;
            try
            {
                // If unpack\data is missing, AllFileName stays empty and only packed entries can
                // be found.
                d = Directory.GetDirectories(MainPath + @"\unpack\data\", "*");
            }
            // ファイルが見つからなかった場合
            catch
            {
                return;
            }
            foreach (string f in d)
            {
                string dir = f + @"\";
                foreach (string SubFileName in SubPath)
                {
                    string p = dir + SubFileName;
                    // Under unpack\data each archive name is a folder; for example,
                    // unpack\data\mapobj\attr.dat\ holds the loose files of that archive.
                    if (Directory.Exists(p))
                    {
                        foreach (string s in Directory.GetFiles(p, "*.*"))
                        {
                            // The key is the upper-cased file name alone, so equal names in
                            // different folders collide and the last one enumerated wins.
                            string str = s.ToUpper();
                            str = Path.GetFileName(str);
                            AllFileName[str] = p;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void SetUnpck(bool b)
        {
            _bUnpack = b;
        }

        /// <summary>
        /// 
        /// </summary>
        public void SetPri(bool b)
        {
            IsNotPri = b;
        }

        /// <summary>
        /// 
        /// </summary>
        public string[] GetMapAttr()
        {
            // Returns a new array, so callers cannot change the stored list through it.
            return MapFileName.ToArray();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetFullPath(string fileName)
        {
            // Tries the loose source (0) and then the packed one (1). A loose hit returns the
            // containing folder, a packed hit returns the .dat archive path, and null means
            // neither source has the name.
            for(int i = 0; i <= 1; i++)
            {
                string r = _GetFullPath(i, fileName);
                if (r != null) { return r; }
            }
            return null;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private string _GetFullPath(int flag, string _fileName)
        {

            switch (flag)
            {
                case 0:
                    var str = "";
                    if (_bUnpack) { return null; }
                    if (!IsNotPri)
                    {
                        str = (PriStr + _fileName).ToUpper();
                        if (AllFileName.ContainsKey(str))
                        {
                            return AllFileName[str];
                        }
                    }
                    str = _fileName.ToUpper();
                    if (AllFileName.ContainsKey(str))
                    {
                        return AllFileName[str];
                    }
                    return null;
                case 1: // --- pack
                    var upperName = _fileName.ToUpper();
                    if (AllFileNameHed.ContainsKey(upperName))
                    {
                        EcoHeader hedInfo = AllFileNameHed[upperName];
                        // For packed entries this is the .dat archive path stored by _OpenHedFile.
                        return hedInfo.Path;
                    }
                    return null;
            }
            return null;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="_filename"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public byte[] ReadEcoFile(string _fileName, string path = "")
        {
            byte[] buffer = null;

            // A null or empty name returns null without touching the disk.
            if (_fileName == null) { return buffer; }
            if(_fileName == "") { return buffer; }

            string str = _fileName.ToUpper();

            // pathは引数
            if (path != "")
            {
                // An explicit folder bypasses both indexes and both caches, and any read failure
                // yields null.
                try
                {
                    buffer = System.IO.File.ReadAllBytes(path + "\\" + str);
                }
                catch
                {
                    buffer = null;
                }
                return buffer;
            }

            // 通常はこっち
            for (int i = 0; i <= 1; i++)
            {
                // Loose and then packed are tried for the exact name before any fallback.
                buffer = _ReadEcoFile(i, str);
                if (buffer != null) { return buffer; }
            }

            // 00ファイルが見つからない時は、01,3,5,7...のファイルから探す
            string tmpstr;
            int number;
            // The fallback replaces the first three characters, so it applies only to names
            // starting with two digits. Example: 05_X.MRB is odd, so 01_X.MRB is tried next and
            // then 00_X.MRB; 04_X.MRB falls back to 00_X.MRB.
            if (!int.TryParse(str.Substring(0, 2), out number))
            {
                return buffer;
            }
            if ((number % 2) == 0)
            {
                tmpstr = "00_" + _fileName.Substring(3, _fileName.Length - 3);
            }
            else
            {
                tmpstr = "01_" + _fileName.Substring(3, _fileName.Length - 3);
            }
            tmpstr = tmpstr.ToUpper();
            for (int i = 0; i <= 1; i++)
            {
                buffer = _ReadEcoFile(i, tmpstr);
                if (buffer != null) { return buffer; }
            }
            // その次は00ファイルから強制的に探す
            tmpstr = "00_" + _fileName.Substring(3, _fileName.Length - 3);
            tmpstr = tmpstr.ToUpper();
            for (int i = 0; i <= 1; i++)
            {
                buffer = _ReadEcoFile(i, tmpstr);
                if (buffer != null) { return buffer; }
            }
            return buffer;
        }

        /// <summary>
        /// ReadEcoFile1
        /// </summary>
        /// <param name="_fileName"></param>
        /// <returns></returns>
        private byte[] _ReadEcoFile(int flag, string _fileName)
        {
            string path;
            byte[] bytes = null;

            // Reads one name from one source: flag 0 means loose files and flag 1 packed entries;
            // any other flag returns null. A cache hit moves the name to the end of its order
            // list; a miss reads from disk and inserts the bytes as most recent.
            switch (flag) {
                // --- unpack
                case 0: 
                    // パック使わないならreturn
                    if (_bUnpack) { return null; }

                    // priが先
                    if (!IsNotPri)
                    {
                        // The pri- variant is checked, in the cache and then on disk, before the
                        // plain name.
                        var priFileName = (PriStr + _fileName).ToUpper();

                        // キャッシュ使うなら、キャッシュ確認。あったら返す
                        if (!IsNotCache)
                        {
                            if (UnpackFileData.ContainsKey(priFileName))
                            {
                                // Moving the name to the end marks it most recently used, which
                                // keeps the list in eviction order.
                                UnpackFileName.Remove(priFileName);
                                UnpackFileName.Add(priFileName);
                                return UnpackFileData[priFileName];
                            }
                        }

                        // キャッシュ使わない or なかったら、pri付きのPath探索
                        // priがあった場合
                        if (AllFileName.ContainsKey(priFileName))
                        {
                            // フルパスにして読み込む
                            path = AllFileName[priFileName];
                            // If the indexed file is gone, ReadAllBytes throws and the exception
                            // reaches the caller.
                            bytes = System.IO.File.ReadAllBytes(path + "\\" + priFileName);
                            // A name read again without the cache is listed once.
                            UnpackFileName.Remove(priFileName);
                            // キャッシュ超過なら先頭を消す
                            if (UnpackFileName.Count == CacheCountMax)
                            {
                                var s = UnpackFileName[0];
                                UnpackFileName.Remove(s);
                                UnpackFileData.Remove(s);
                            }
                            // input unpack list
                            UnpackFileData[priFileName] = bytes;
                            UnpackFileName.Add(priFileName);
                            return bytes;
                        }
                    }

                    // キャッシュ使うなら、キャッシュ確認。あったら返す
                    var str = _fileName.ToUpper();
                    if (!IsNotCache)
                    {
                        if (UnpackFileData.ContainsKey(str))
                        {
                            UnpackFileName.Remove(str);
                            UnpackFileName.Add(str);
                            return UnpackFileData[str];
                        }
                    }

                    // キャッシュ使わない or なかったら、Path探索
                    if (AllFileName.ContainsKey(str))
                    {
                        // フルパスにして読み込む
                        path = AllFileName[str];
                    }
                    else
                    {
                        return null;
                    }
                    bytes = System.IO.File.ReadAllBytes(path + "\\" + str);
                    UnpackFileName.Remove(str);
                    // キャッシュ超過なら先頭を消す
                    if (UnpackFileName.Count == CacheCountMax)
                    {
                        var s = UnpackFileName[0];
                        UnpackFileName.Remove(s);
                        UnpackFileData.Remove(s);
                    }
                    // input unpack list
                    UnpackFileData[str] = bytes;
                    UnpackFileName.Add(str);
                    return bytes;
                // --- pack
                case 1: 
                    // Packed reads use their own cache, so one name may be cached in both sources.
                    var upperName = _fileName.ToUpper();
                    if (!IsNotCache)
                    {
                        if (HedFileData.ContainsKey(upperName))
                        {
                            HedFileName.Remove(upperName);
                            HedFileName.Add(upperName);
                            return HedFileData[upperName];
                        }
                    }
                    if (AllFileNameHed.ContainsKey(upperName))
                    {
                        EcoHeader hedInfo = AllFileNameHed[upperName];
                        int srcIndex = hedInfo.SrcIndex;
                        int srcSize = hedInfo.SrcSize;
                        int destSize = hedInfo.DstSize;
                        // Uses the same sign-bit packed flag as the .hed header record.
                        bool IsPack = (srcSize < 0);
                        if (IsPack) { srcSize &= int.MaxValue; }
                        byte[] src = new byte[srcSize];
                        // The entry's bytes are read straight from the .dat at SrcIndex; the file
                        // is opened for each read and not kept open.
                        System.IO.FileStream fs = new System.IO.FileStream(hedInfo.Path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        fs.Seek(srcIndex, System.IO.SeekOrigin.Begin);
                        fs.Read(src, 0, srcSize);
                        fs.Close();                         // .datファイル読み込み
                        if (IsPack)
                        {
                            // If unpacking fails, bytes becomes null and is cached like any other
                            // result, so ReadEcoFile moves on to its next candidate.
                            if (!EcoUnPack(src, 0, srcSize, destSize, out bytes))
                            {
                                bytes = null;
                            }
                        }
                        else { bytes = src; }
                        HedFileName.Remove(upperName);
                        // キャッシュ超過なら先頭を消す
                        if (HedFileName.Count == CacheCountMax)
                        {
                            var s = HedFileName[0];
                            HedFileName.Remove(s);
                            HedFileData.Remove(s);
                        }
                        // input unpack list
                        HedFileData[upperName] = bytes;
                        HedFileName.Add(upperName);
                        return bytes;
                    }
                    return null;
            }
            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        public bool SearchEcoCharaFile(int sex, string _fileName)
        {
            // Reports whether a file exists under a sex prefix: sex 0 gives 00_ and any other
            // value gives 01_, with 00_ tried last as the fallback. Example: sex 1 and HAIR.MRB
            // checks 01_HAIR.MRB loose, then packed, then 00_HAIR.MRB.
            var ret = false;
            string str;
            if (sex == 0)
            {
                str = "00_" + _fileName;
                for (int i = 0; i < 2; i++)
                {
                    str = str.ToUpper();
                    ret = _SearchEcoCharaFile(i, str);
                    if (ret) { return ret; }
                }
            }
            else
            {
                str = "01_" + _fileName;
                for (int i = 0; i < 2; i++)
                {
                    str = str.ToUpper();
                    ret = _SearchEcoCharaFile(i, str);
                    if (ret) { return ret; }
                }
            }
            str = "00_" + _fileName;
            for (int i = 0; i < 2; i++)
            {
                str = str.ToUpper();
                ret = _SearchEcoCharaFile(i, str);
                if (ret) { return ret; }
            }
            return ret;
        }


        /// <summary>
        /// 
        /// </summary>
        public string SearchEcoFile(string _fileName)
        {
            // Unlike ReadEcoFile, every name variant is tried on the loose source before any is
            // tried on the packed one. The upper-cased name that matched is returned, rather than
            // a path or bytes.
            for (int i = 0; i < 2; i++)
            {
                var str = _fileName.ToUpper();
                if (_SearchEcoCharaFile(i, str))
                {
                    return str;
                }

                // After the exact name has missed, a name that starts with two digits is tried
                // with 00 or 01 in their place; any other name has no such variants.
                int head;
                if (!int.TryParse(_fileName.Substring(0, 2), out head)) continue;
                if ((head & 1) == 0)
                {
                    // Only the first two characters are replaced, so 13_X becomes 01_X and 12_X
                    // becomes 00_X.
                    str = "00" + _fileName.Substring(2, _fileName.Length - 2);
                }
                else
                {
                    str = "01" + _fileName.Substring(2, _fileName.Length - 2);
                }
                str = str.ToUpper();
                if (_SearchEcoCharaFile(i, str))
                {
                    return str;
                }

                str = "00" + _fileName.Substring(2, _fileName.Length - 2);
                str = str.ToUpper();
                if (_SearchEcoCharaFile(i, str))
                {
                    return str;
                }
            }
            return null;
        }



        /// <summary>
        /// 
        /// </summary>
        private bool _SearchEcoCharaFile(int flag, string _fileName)
        {
            // Follows the lookup order of _ReadEcoFile without reading: pri- and then the plain
            // name on the loose source, the exact key on the packed one. The packed check does not
            // convert case, so callers pass upper-cased names.
            switch (flag)
            {
                case 0: // --- unpack
                    var str = "";
                    if (_bUnpack) { return false; }

                    // priがあったら
                    if (!IsNotPri)
                    {
                        str = (PriStr + _fileName).ToUpper();
                        if (AllFileName.ContainsKey(str))
                        {
                            return true;
                        }
                    }

                    
                    str = _fileName.ToUpper();
                    if (AllFileName.ContainsKey(str))
                    {
                        return true;
                    }
                    return false;
                case 1: // --- pack
                    if (AllFileNameHed == null) { return false; }
                    if (AllFileNameHed.ContainsKey(_fileName))
                    {
                        return true;
                    }
                    return false;
            }
            return false;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    class EcoHeader
    {
        /// <summary>
        /// Receives the .dat archive path from _OpenHedFile, and _ReadEcoFile opens it.
        /// </summary>
        public string Path;     // .hedファイルのパス
        /// <summary>
        /// Starts at 1 for the first name, because record 0 of the .hed locates the name list
        /// itself.
        /// </summary>
        public int Index;       // .hedファイル内でのファイル名の並び順
        public int SrcIndex;    // .datファイル内にある、圧縮されたゲームデータの開始位置(バイト単位)
        /// <summary>
        /// The top bit marks the entry as packed, and the lower 31 bits are the byte count.
        /// </summary>
        public int SrcSize;     // .datファイル内にある圧縮データのサイズ(バイト単位)
        public int DstSize;     // .datファイル内にある展開後のデータのサイズ(バイト単位)
    }

}
