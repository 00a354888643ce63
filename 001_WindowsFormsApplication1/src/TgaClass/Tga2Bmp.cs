/*
 * Converts between bitmaps and two binary image layouts: one written and read under the TGA name,
 * and one sprite layout that is only read. Each layout has a header, then fixed-size records for
 * its parts, then raw pixel blocks stored row by row with the part width as row length, and all
 * numbers are in BitConverter byte order. SaveTga writes one 32-bit part covering the whole image.
 * ReadTga and ReadSpr decode 32-bit, 16-bit (4 bits per channel) and 15-bit (1-bit alpha, 5 bits
 * per colour) pixels. All pixel access goes through BitmapPlus, locked for the length of each
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace TgaClass
{
    class Tga2Bmp
    {
        public Tga2Bmp()
        {
        }

        /// <summary>
        /// Writes a 12-byte header (pixel format code at 0, width at 4, height at 6, part count at
        /// 8), then one 12-byte part record, then width × height × 4 bytes of B, G, R, A pixels.
        /// img must be a Bitmap, since it is cast directly, and width and height are truncated to
        /// 16 bits in the headers.
        /// </summary>
        public void SaveTga(Image img, string fn)
        {
            byte[] _data;
            int _pos = 0;
            int _w, _h;
            int _bitPixel = (int)TgaBitPixel._32bit;
            Int16 _numParts = 1;
            Bitmap bmp = (Bitmap)img;
            _w = bmp.Width;
            _h = bmp.Height;
            BitmapPlus _bmp = new BitmapPlus( bmp );
            // The 24 bytes cover the file header and the single part record, so a 10×5 image gives
            // 24 + 200 = 224 bytes.
            _data = new byte[24 + _w * _h * 4];

            // Bytes 10 and 11 are never written and stay zero from the array allocation.
            BitConverter.GetBytes( _bitPixel ).CopyTo( _data, _pos );
            BitConverter.GetBytes( (Int16)_w ).CopyTo( _data, _pos + 4 );
            BitConverter.GetBytes( (Int16)_h ).CopyTo( _data, _pos + 6 );
            BitConverter.GetBytes( _numParts ).CopyTo( _data, _pos + 8 );
            _pos += 12;

            TgaParts[] _tgaparts = new TgaParts[_numParts];
            _tgaparts[0] = new TgaParts();
            _tgaparts[0].left = 0 ;
            _tgaparts[0].top = 0 ;
            _tgaparts[0].width = _w;
            _tgaparts[0].height = _h;
            _tgaparts[0].size = _w * _h * 4;

            for (int i = 0; i < _numParts; i++)
            {
                BitConverter.GetBytes( (Int16)_tgaparts[0].left ).CopyTo( _data, _pos );
                BitConverter.GetBytes( (Int16)_tgaparts[0].top ).CopyTo( _data, _pos + 2 );
                BitConverter.GetBytes( (Int16)_tgaparts[0].width ).CopyTo( _data, _pos + 4 );
                BitConverter.GetBytes( (Int16)_tgaparts[0].height ).CopyTo( _data, _pos + 6 );
                BitConverter.GetBytes( _tgaparts[0].size ).CopyTo( _data, _pos + 8 );
                _pos += 12;
            }

            _bmp.BeginAccess();
            // Columns are walked in the outer loop, but each pixel is placed row by row at (x + y
            // * width) * 4 after the headers, which is the order ReadTga reads them back in.
            for (int x = 0; x < _tgaparts[0].width; x++)
            {
                for( int y = 0; y < _tgaparts[0].height; y++ )
                {
                    Color _col = _bmp.GetPixel( x, y );
                    byte _a = _col.A;
                    byte _r = _col.R;
                    byte _g = _col.G;
                    byte _b = _col.B;

                    if (_bitPixel == (int)TgaBitPixel._32bit)
                    {
                        _data[_pos + (x + y * _w) * 4] = _b;
                        _data[_pos + (x + y * _w) * 4 + 1] = _g;
                        _data[_pos + (x + y * _w) * 4 + 2] = _r;
                        _data[_pos + (x + y * _w) * 4 + 3] = _a;
                    }
                }
            }
            _bmp.EndAccess();

            FileStream _fs = new FileStream( fn, FileMode.Create, FileAccess.Write );
            // _pos is 24 here, so exactly the headers and the single part's pixel bytes are
            // written.
            _fs.Write( _data, 0, _pos + _tgaparts[0].size );
            _fs.Close();
        }

        /// <summary>
        /// Reads the whole file into memory and parses the header and one 12-byte record per part.
        /// It then copies each part's pixels into a new 32bppArgb bitmap of the header's size, at
        /// the part's left and top offsets. A part that reaches past the bitmap's edges makes
        /// SetPixel throw ArgumentOutOfRangeException.
        /// </summary>
        public Bitmap ReadTga( string fn )
        {
            byte[] _data;
            int _pos = 0;
            int _w, _h;
            int _bitPixel;

            FileStream _fs = new FileStream( fn, FileMode.Open, FileAccess.Read );
            _data = new byte[_fs.Length];
            _fs.Read( _data, 0, _data.Length );
            _fs.Close();
            if( _data == null ) return null;

            _bitPixel = BitConverter.ToInt32( _data, 0 );
            _w = BitConverter.ToInt16( _data, 4 );
            _h = BitConverter.ToInt16( _data, 6 );
            Int16 _numParts = BitConverter.ToInt16( _data, 8 );
            Int16 _comp = BitConverter.ToInt16( _data, 10 );
            // TgaParts is a struct, so the array elements already exist and are filled in place.
            TgaParts[] _tgaparts = new TgaParts[_numParts];
            _pos += 12;
            for (int i = 0; i < _numParts; i++)
            {
                _tgaparts[i].left = BitConverter.ToInt16( _data, _pos );
                _tgaparts[i].top = BitConverter.ToInt16( _data, _pos + 2 );
                _tgaparts[i].width = BitConverter.ToInt16( _data, _pos + 4 );
                _tgaparts[i].height = BitConverter.ToInt16( _data, _pos + 6 );
                _tgaparts[i].size = BitConverter.ToInt32( _data, _pos + 8 );
                _pos += 12;
            }

            Bitmap bmp = new Bitmap( _w, _h, PixelFormat.Format32bppArgb );
            BitmapPlus _bmp = new BitmapPlus( bmp );
            _bmp.BeginAccess();

            // Each part's pixel block starts where the previous one ended: _pos begins right after
            // the last part record and advances by that part's stored size.
            for (int i = 0; i < _numParts; i++)
            {
                int _x = _tgaparts[i].left;
                for (int x = 0; x < _tgaparts[i].width; x++)
                {
                    int _y = _tgaparts[i].top;
                    for( int y = 0; y < _tgaparts[i].height; y++ )
                    {
                        int a, r, g, b;
                        // The format code from the file header applies to every part; its values
                        // follow TgaBitPixel.
                        if (_bitPixel == (int)TgaBitPixel._32bit)
                        {
                            // Rows are addressed with the part width, as for 16 and 15 bits.
                            b = _data[_pos + (x + y * _tgaparts[i].width) * 4];
                            g = _data[_pos + (x + y * _tgaparts[i].width) * 4 + 1];
                            r = _data[_pos + (x + y * _tgaparts[i].width) * 4 + 2];
                            a = _data[_pos + (x + y * _tgaparts[i].width) * 4 + 3];
                        }
                        else if (_bitPixel == (int)TgaBitPixel._16bit)
                        {
                            Int16 _pixel = BitConverter.ToInt16( _data, _pos + (x + y * _tgaparts[i].width) * 2 );
                            a = (_pixel & 0xF000) >> 12;
                            r = (_pixel & 0x0F00) >> 8;
                            g = (_pixel & 0x00F0) >> 4;
                            b = (_pixel & 0x000F);
                            // Each 4-bit channel is scaled by 16, so a nibble of 15 becomes 240
                            // and an all-ones pixel reads as (240, 240, 240, 240).
                            a *= 16; r *= 16; g *= 16; b *= 16;
                        }
                        else if (_bitPixel == (int)TgaBitPixel._15bit)
                        {
                            Int16 _pixel = BitConverter.ToInt16( _data, _pos + (x + y * _tgaparts[i].width) * 2 );
                            a = (_pixel & 0x8000) >> 15;
                            r = (_pixel & 0x7C00) >> 10;
                            g = (_pixel & 0x03E0) >> 5;
                            b = (_pixel & 0x001F);
                            // The single alpha bit becomes 0 or 255, and each 5-bit channel is
                            // scaled by 8, so 31 becomes 248.
                            a *= 255; r *= 8; g *= 8; b *= 8;
                        }
                        else
                        {
                            // An unknown format code yields fully transparent black pixels rather
                            // than an error.
                            a = r = g = b = 0;
                        }
                        _bmp.SetPixel( _x + x, _y + y, Color.FromArgb( a, r, g, b ) );
                    }
                }
                // The advance uses the stored size, not width × height × bytes per pixel, so the
                // two must agree for later parts to line up.
                _pos += _tgaparts[i].size;
            }
            _bmp.EndAccess();
            return bmp;
        }

        /// <summary>
        /// Reads a sprite file into one bitmap per entry. The entry count is an Int16 at offset 2,
        /// followed from offset 4 by 28-byte entries. Each entry holds the pixel type at +4, width
        /// at +16, height at +18 and the absolute file offset of its pixel data at +24; its other
        /// bytes are skipped.
        /// </summary>
        public Bitmap[] ReadSpr( string fn )
        {
            byte[] _data;
            int _pos = 0;

            FileStream _fs = new FileStream( fn, FileMode.Open, FileAccess.Read );
            _data = new byte[_fs.Length];
            _fs.Read( _data, 0, _data.Length );
            _fs.Close();
            if( _data == null ) return null;

            Int16 _numParts = BitConverter.ToInt16( _data, 2 );
            SprParts[] _sprparts = new SprParts[_numParts];
            _pos += 4;
            for (int i = 0; i < _numParts; i++)
            {
                _sprparts[i].type = BitConverter.ToInt16( _data, _pos + 4 );
                _sprparts[i].width = BitConverter.ToInt16( _data, _pos + 16 );
                _sprparts[i].height = BitConverter.ToInt16( _data, _pos + 18 );
                _sprparts[i].addr = BitConverter.ToInt32( _data, _pos + 24 );
                // Entry i therefore starts at 4 + 28 × i, so the second entry's data offset is
                // read from byte 56.
                _pos += 28;
            }

            // With no entries, a one-element array holding null is returned, and MainForm checks
            // element 0 for null to reject such files.
            if( _numParts == 0 )
            {
                Bitmap[] bmp2 = new Bitmap[1];
                bmp2[0] = null;
                return bmp2;
            }

            Bitmap[] bmp = new Bitmap[_numParts];
            for (int index = 0; index < _numParts; index++)
            {
                bmp[index] = new Bitmap( _sprparts[index].width, _sprparts[index].height, PixelFormat.Format32bppArgb );
                BitmapPlus _bmp = new BitmapPlus( bmp[index] );
                _bmp.BeginAccess();
                // Pixel data is found through the entry's own offset, so blocks can sit anywhere
                // in the file and need not follow entry order.
                _pos = _sprparts[index].addr;
                for (int x = 0; x < _sprparts[index].width; x++)
                {
                    for (int y = 0; y < _sprparts[index].height; y++)
                    {
                        int a, r, g, b;
                        // Type codes follow SprBitPixel, which numbers the same three formats one
                        // higher than TgaBitPixel.
                        if (_sprparts[index].type == (int)SprBitPixel._32bit)
                        {
                            b = _data[_pos + (x + y * _sprparts[index].width) * 4];
                            g = _data[_pos + (x + y * _sprparts[index].width) * 4 + 1];
                            r = _data[_pos + (x + y * _sprparts[index].width) * 4 + 2];
                            a = _data[_pos + (x + y * _sprparts[index].width) * 4 + 3];
                        }
                        else if (_sprparts[index].type == (int)SprBitPixel._16bit)
                        {
                            Int16 _pixel = BitConverter.ToInt16( _data, _pos + (x + y * _sprparts[index].width) * 2 );
                            a = (_pixel & 0xF000) >> 12;
                            r = (_pixel & 0x0F00) >> 8;
                            g = (_pixel & 0x00F0) >> 4;
                            b = (_pixel & 0x000F);
                            a *= 16; r *= 16; g *= 16; b *= 16;
                        }
                        else if( _sprparts[index].type == (int)SprBitPixel._15bit )
                        {
                            Int16 _pixel = BitConverter.ToInt16( _data, _pos + (x + y * _sprparts[index].width) * 2 );
                            a = (_pixel & 0x8000) >> 15;
                            r = (_pixel & 0x7C00) >> 10;
                            g = (_pixel & 0x03E0) >> 5;
                            b = (_pixel & 0x001F);
                            a *= 255; r *= 8; g *= 8; b *= 8;
                        }
                        else
                        {
                            a = r = g = b = 0;
                        }
                        _bmp.SetPixel( x, y, Color.FromArgb( a, r, g, b ) );
                    }
                }
                _bmp.EndAccess();
            }
            return bmp;
        }

        /// <summary>
        /// Encodes the bitmap to bytes through ImageConverter, which yields an encoded image file
        /// rather than raw pixels.
        /// </summary>
        static public byte[] BitmapToByteArray( Bitmap img)
        {
            ImageConverter converter = new ImageConverter();
            return (byte[])converter.ConvertTo( img, typeof( byte[] ) );
        }
    }

    /// <summary>
    /// Pixel format codes stored in the first four bytes of the TGA-named layout.
    /// </summary>
    enum TgaBitPixel
    {
        _32bit = 2,
        _16bit = 1,
        _15bit = 0
    }

    /// <summary>
    /// Pixel type codes stored in each sprite entry.
    /// </summary>
    enum SprBitPixel
    {
        _32bit = 3,
        _16bit = 2,
        _15bit = 1
    }

    /// <summary>
    /// One part record: placement in the output bitmap, size in pixels, and the byte length of its
    /// pixel block.
    /// </summary>
    struct TgaParts
    {
        public int left;
        public int top;
        public int width;
        public int height;
        public int size;
    }
    /// <summary>
    /// One sprite entry: pixel size, pixel type code, and absolute file offset of its pixel data.
    /// </summary>
    struct SprParts
    {
        public int width;
        public int height;
        public int type;
        public int addr;
    }
}
