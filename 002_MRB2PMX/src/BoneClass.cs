/*
 * Plain bone record: name, parent index and name, two vectors, a quaternion and three matrices.
 */
using SharpDX;

namespace MRB2PMX
{
    internal class BoneClass
    {
        public Vector3 v, s;
        public Quaternion q;
        public string BoneName;
        public int ParentBoneIndex;
        public string ParentBoneName;
        public Matrix OffsetMat, InitMat, BoneMat;
    }
}
