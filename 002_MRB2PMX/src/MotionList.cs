/*
 * A plain holder for two integer fields, PartnerPos and PcDirection, with no behavior.
 */
using SharpDX;

namespace MRB2PMX
{
    class MotionList
    {
        public int PartnerPos;
        public int PcDirection;
    }
}
