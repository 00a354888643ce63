/*
 * Decodes image files read as bytes through EcoSearch into 32-bit bitmaps, then either saves them
 * as PNG or BMP files or returns them encoded in a memory stream. ReadTga parses a header listing
 * rectangular parts and paints each part's pixel block onto a blank canvas. It paints through
 * BitmapPlus, which writes straight into locked bitmap memory between BeginAccess and EndAccess.
 * OpenTga and OpenTgaToMem both go through ReadTga and dispose the bitmap once it has been saved
 * or converted.
 */
using System;
using System.Drawing;
using System.IO;
using MRB2PMX;

namespace TgaClass
{
    /// <summary>
    /// One header entry: a rectangle on the canvas in pixels, plus size, the distance the read
    /// position moves past this part's pixel block; each entry takes twelve bytes in ReadTga.
    /// </summary>
    struct Parts
    {
        public int left;
        public int top;
        public int width;
        public int height;
        public int size;
    }

    /// <summary>
    /// Bitmapのデータにすばやくアクセスするクラス
    /// </summary>
    class BitmapPlus
    {
        /// <summary>
        /// BitmapデータにすばやくアクセスするためのBitmapData
        /// </summary>
        private System.Drawing.Imaging.BitmapData _img = null;

        /// <summary>
        /// アクセス対象のビットマップ
        /// </summary>
        private Bitmap _bmp;

        /// <summary>
        /// アクセス対象のBitmapをセットしてインスタンスを生成する
        /// </summary>
        /// <param name="original">アクセスするビットマップ</param>
        public BitmapPlus(Bitmap original)
        {
            _bmp = original;
        }

        /// <summary>
        /// ピクセルデータへのアクセスを開始する
        /// </summary>
        public void BeginAccess()
        {
            //ビットマップ全体をロックする
            System.Drawing.Point point = new System.Drawing.Point(0, 0);
            System.Drawing.Size size = new System.Drawing.Size(_bmp.Width, _bmp.Height);
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(point, size);

            //ReadWriteで、フォーマットは32bppArgb
            _img = _bmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// ピクセルデータへのアクセスを終了する
        /// </summary>
        public void EndAccess()
        {
            // The null check makes a second EndAccess, or one without BeginAccess, do nothing.
            if (_img != null)
            {
                //ロックを解除する
                _bmp.UnlockBits(_img);
                _img = null;
            }
        }

        /// <summary>
        /// 指定した位置のピクセルの色を取得する
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <returns>指定した位置の色情報</returns>
        unsafe public System.Drawing.Color GetPixel(int x, int y)

        {
            //ロックされていない時は、遅いけど通常の処理をする
            if (_img == null)
            {
                // Outside BeginAccess and EndAccess the slower Bitmap.GetPixel is used, and
                // coordinate checks are left to it.
                return _bmp.GetPixel(x, y);
            }

            // With the bits locked, coordinates are checked here because the pointer read below
            // has no bounds check of its own.
            if (x < 0 || x >= _img.Width)
            {
                throw new ArgumentOutOfRangeException("x");
            }
            if (y < 0 || y >= _img.Height)
            {
                throw new ArgumentOutOfRangeException("y");
            }

            //先頭のピクセルのアドレスを取得する
            byte* p = (byte*)_img.Scan0;
            //1行のbyte数を取得する
            int stride = _img.Stride;
            //1ピクセルのbyte数
            int size = 4;

            //指定された場所の色情報のアドレスを求める
            int addr = x * size + stride * y;

            //色情報を取得する
            byte b = p[addr];
            // Each row spans stride bytes and each pixel four, stored B, G, R, A; e.g. with stride
            // 400, pixel (3, 2) sits at bytes 812 to 815.
            byte g = p[addr + 1];
            byte r = p[addr + 2];
            //32bppフォーマットなので透明色情報も取得する
            byte alpha = p[addr + 3];

            return System.Drawing.Color.FromArgb(alpha, r, g, b);
        }

        /// <summary>
        /// 指定した位置のピクセルの色を設定する
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <param name="col">設定する色</param>
        unsafe public void SetPixel(int x, int y, System.Drawing.Color col)
        {
            //ロックされていない時は、遅いけど通常の処理をする
            if (_img == null)
            {
                _bmp.SetPixel(x, y, col);
                return;
            }

            if (x < 0 || x >= _img.Width)
            {
                throw new ArgumentOutOfRangeException("x");
            }
            if (y < 0 || y >= _img.Height)
            {
                throw new ArgumentOutOfRangeException("y");
            }

            //先頭のピクセルのアドレスを取得する
            byte* p = (byte*)_img.Scan0;
            //1行のbyte数を取得する
            int stride = _img.Stride;
            //1ピクセルのbyte数
            int size = 4;

            //指定された場所の色情報のアドレスを求める
            int addr = x * size + stride * y;

            //色情報を設定する
            p[addr] = col.B;
            // Written in the same B, G, R, A byte order that GetPixel reads.
            p[addr + 1] = col.G;
            p[addr + 2] = col.R;
            //32bppフォーマットなので透明色情報も設定する
            p[addr + 3] = col.A;
            return;
        }
    }

    /// <summary>
    /// tgaをBitmapに変換するプログラム
    /// </summary>
    class Tga2Bmp
    {
        private EcoSearch es;
        public Tga2Bmp(EcoSearch _es)
        {
            this.es = _es;
        }

        /// <summary>
        /// Converts every name in fn even after a failure and returns true only if none failed; an
        /// empty fn gives true, and png picks the format for all files.
        /// </summary>
        public bool OpenTga(string path, string[] fn, bool png)
        {
            int error = 0;
            for (int i = 0; i < fn.Length; i++)
            {
                System.Drawing.Imaging.ImageFormat type;
                if (png)
                {
                    type = System.Drawing.Imaging.ImageFormat.Png;
                }
                else
                {
                    type = System.Drawing.Imaging.ImageFormat.Bmp;
                }
                if (!WriteFile(path, fn[i], type))
                {
                    error++;
                }
            }
            if (error != 0)
            {
                return false;
            }

            return true;
        }

        //指定した拡張子に変えて保存
        private bool WriteFile(string path, string filename,System.Drawing.Imaging.ImageFormat type)
        {
            
            
            // A null bitmap means ReadTga could not read or decode the file; nothing is written
            // and false is returned.
            Bitmap bmp = ReadTga(filename);
            string savename;
            if (type == System.Drawing.Imaging.ImageFormat.Png)
            {
                // path is joined by plain concatenation, so it must end with a separator; e.g.
                // path "out\" and filename "x\a.tga" give "out\a.png".
                savename = path + System.IO.Path.GetFileNameWithoutExtension(filename) + ".png"; ;
            }
            else
            {
                savename = path + System.IO.Path.GetFileNameWithoutExtension(filename) + ".bmp";
            }
            if (bmp != null)
            {
                // FileMode.Create overwrites an existing file of the same name, and both the
                // bitmap and the stream are disposed after Save.
                using (bmp) using (FileStream fs = new FileStream(savename, FileMode.Create)) bmp.Save(fs, type);
                return true;
            }
            else
            {
                return false;
            }
        }

        public MemoryStream OpenTgaToMem(string fn)
        {
            Bitmap bmp = ReadTga(fn);
            if (bmp != null)
            {
                // The bitmap is disposed once its bytes are copied into the returned stream; the
                // caller owns that stream and gets null when ReadTga fails.
                using (bmp) return new MemoryStream(BitmapToByteArray(bmp));
            }
            else
            {
                return null;
            }
        }

        private Bitmap ReadTga(string fn)
        {
            byte[] vBuffer;
            int vPointer = 0;

            // A null buffer ends here with null, but a buffer too short for the header or part
            // data makes BitConverter or array indexing throw instead.
            vBuffer = es.ReadEcoFile(fn, "");
            if (vBuffer == null) return null;
            // Header layout: bytes 0 to 3 hold the pixel type (2 for four bytes per pixel, 1 for
            // two, anything else gives null), 4 and 6 the width and height, and 8 the part count.
            // Bytes 10 and 11 are skipped.
            int vType = BitConverter.ToInt32(vBuffer, 0);
            
            if (vType != 2 && vType != 1) { return null; }
            int vWidth = BitConverter.ToInt16(vBuffer, 4);
            int vHeight = BitConverter.ToInt16(vBuffer, 6);
            Int16 vN = BitConverter.ToInt16(vBuffer, 8);

            Parts[] vParts = new Parts[vN];
            // After the entries vPointer sits at the first pixel block; e.g. 3 parts put it at 12
            // + 3 * 12 = 48.
            vPointer = vPointer + 12;
            for (int i = 0; i < vN; i++)
            {
                vParts[i].left = BitConverter.ToInt16(vBuffer, vPointer);
                vParts[i].top = BitConverter.ToInt16(vBuffer, vPointer + 2);
                vParts[i].width = BitConverter.ToInt16(vBuffer, vPointer + 4);
                vParts[i].height = BitConverter.ToInt16(vBuffer, vPointer + 6);
                vParts[i].size = BitConverter.ToInt32(vBuffer, vPointer + 8);
                vPointer = vPointer + 12;
            }

            Bitmap TgaBitmap = new Bitmap(vWidth, vHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            BitmapPlus d32 = new BitmapPlus(TgaBitmap);
            d32.BeginAccess();

            int x; int y;
            for (int i = 0; i < vN; i++)
            {
                for (int j = 0; j < vParts[i].width; j++)
                {
                    x = vParts[i].left + j;
                    for (int k = 0; k < vParts[i].height; k++)
                    {
                        y = vParts[i].top + k;
                        // Pixels outside the canvas are skipped, but their bytes are still passed
                        // over, since the offset depends only on j and k.
                        if (x < 0 || x >= vWidth || y < 0 || y >= vHeight)
                        {
                            continue;
                        }

                        int r, g, b, a;
                        if (vType == 2)
                        {
                            // Blocks are stored row by row: pixel (j, k) of a part starts (j + k *
                            // width) * 4 bytes into its block.
                            b = vBuffer[vPointer + (j + k * vParts[i].width) * 4];
                            g = vBuffer[vPointer + (j + k * vParts[i].width) * 4 + 1];
                            r = vBuffer[vPointer + (j + k * vParts[i].width) * 4 + 2];
                            a = vBuffer[vPointer + (j + k * vParts[i].width) * 4 + 3];
                        }
                        else
                        {
                            // A 16-bit pixel holds 4 bits each of alpha, red, green and blue from
                            // high to low, each multiplied by 16. E.g. 0xF8A3 gives a 240, r 128,
                            // g 160, b 48, so full intensity becomes 240, not 255. The masks yield
                            // the same nibbles even when c is negative.
                            Int16 c = BitConverter.ToInt16(vBuffer, vPointer + (j + k * vParts[i].width) * 2);
                            a = (c & 0xf000) >> 12;
                            r = (c & 0x0f00) >> 8;
                            g = (c & 0x00f0) >> 4;
                            b = (c & 0x000f);
                            a *= 16;
                            g *= 16;
                            b *= 16;
                            r *= 16;
                        }
                         d32.SetPixel(x, y, System.Drawing.Color.FromArgb(a, r, g, b));
                    }
                }
                // The read position advances by the part's recorded size, not by width * height *
                // bytes per pixel.
                vPointer = vPointer + vParts[i].size;
            }
            d32.EndAccess();
           
            return TgaBitmap;
        }
        /// <summary>
        /// ImageConverter encodes the whole image into one byte array, which OpenTgaToMem wraps in
        /// a MemoryStream.
        /// </summary>
        public static byte[] BitmapToByteArray(Bitmap img)
        {
            ImageConverter converter = new ImageConverter();
            return (byte[])converter.ConvertTo(img, typeof(byte[]));
        }
    }
}
