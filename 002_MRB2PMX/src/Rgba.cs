/*
 * Packs four int channels into one ARGB int; for example, alpha 255, red 16, green 32, blue 48
 * give 0xFF102030.
 */
namespace MRB2PMX
{
    /// <summary>
    /// 
    /// </summary>
    public struct Rgba
    {
        public int red; 
        public int green; 
        public int blue;
        public int alpha;

        public int intArgb()
        {
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }
    }
}
