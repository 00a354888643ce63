/*
 * Wraps a Bitmap so its pixels can be read and written directly through a locked 32-bit ARGB
 * buffer between BeginAccess and EndAccess. When no lock is held, it falls back to the Bitmap's
 * own GetPixel and SetPixel. Each BeginAccess must be paired with EndAccess before the bitmap is
 * used elsewhere.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace TgaClass
{
    class BitmapPlus
    {
        private Bitmap _bmp;
        private BitmapData _img;

        public BitmapPlus(Bitmap original)
        {
            _bmp = original;
        }

        public void BeginAccess()
        {
            // The whole image is locked as 32bppArgb whatever its own format, so each pixel is
            // four bytes in B, G, R, A order.
            _img = _bmp.LockBits( new Rectangle( 0, 0, _bmp.Width, _bmp.Height ),
                                   ImageLockMode.ReadWrite,
                                   PixelFormat.Format32bppArgb);
        }

        public void EndAccess()
        {
            if (_img != null)
            {
                _bmp.UnlockBits( _img );
                // Clearing the field sends later calls back to the Bitmap methods and makes a
                // second EndAccess do nothing.
                _img = null;
            }
        }

        public unsafe Color GetPixel(int x, int y)
        {
            if (_img == null) return _bmp.GetPixel( x, y );

            // Raw pointer access has no bounds check of its own, so coordinates are tested here
            // first.
            CheckBounds( x, y );
            byte* ptr = (byte*)_img.Scan0;
            // Stride is the byte length of one locked row, so x=3, y=2 with a stride of 400 gives
            // byte offset 812.
            int pixelpos = (x * 4) + ( _img.Stride * y );
            byte b = ptr[pixelpos];
            byte g = ptr[pixelpos+1];
            byte r = ptr[pixelpos+2];
            byte a = ptr[pixelpos+3];
            return Color.FromArgb( a, r, g, b );
        }

        public unsafe void SetPixel(int x, int y, Color col)
        {
            if (_img == null)
            {
                _bmp.SetPixel( x, y, col );
                return;
            }

            CheckBounds( x, y );
            byte* ptr = (byte*)_img.Scan0;
            int pixelpos = (x * 4) + ( _img.Stride * y );
            ptr[pixelpos] = col.B;
            ptr[pixelpos+1] = col.G;
            ptr[pixelpos+2] = col.R;
            ptr[pixelpos+3] = col.A;

        }

        private void CheckBounds(int x, int y)
        {
            if (x < 0 || x >= _img.Width) throw new ArgumentOutOfRangeException( "x" );
            if (y < 0 || y >= _img.Height) throw new ArgumentOutOfRangeException( "y" );
        }
    }
}
