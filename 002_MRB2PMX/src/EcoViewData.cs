/*
 * A plain holder for a string array Attr and two strings, Face and Motion.
 */
using SharpDX;

namespace MRB2PMX
{
    class EcoViewData
    {
        public string[] Attr { get; set; }
        public string Face { get; set; }
        public string Motion { get; set; }
    }
}
