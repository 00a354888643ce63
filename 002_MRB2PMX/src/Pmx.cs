/*
 * Builds one PMX-shaped model in memory and writes it out. MrbToPmx fills it from the game's MRB
 * data and ReadPmx fills it from a PMX file; both replace the vertex, face, material and bone
 * arrays and their counts together through SetModel. The rule-file methods then work on that bone
 * array by name: they rename bones, append bones and IK bones, and collect display frames, rigid
 * bodies and joints, which only WritePmx writes out. Bones are matched by their current names, so
 * a rule file that uses renamed bones has to come after ChangeBoneName, and SetJoint only finds
 * bodies that SetRigidBody has already added. The read and write methods report failure by
 * returning false and leaving the text in ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SharpDX;

namespace MRB2PMX
{
    /// <summary>
    /// The game's MRB models as one PMX model: what the view draws, what is exported as PMX 2.0 or
    /// MQO, and what an edited PMX is read back into before it is written as an MRB.
    /// </summary>
    public class Pmx
    {
        /// <summary>
        /// Up to four bone and weight pairs of one vertex; a slot whose bone index is -1 is empty.
        /// </summary>
        public struct PmxBoneWeight
        {
            /// <summary>
            /// Raw weights as read or converted; the writers drop zero weights and renormalise
            /// BDEF2 themselves.
            /// </summary>
            public float weight0, weight1, weight2, weight3;
            /// <summary>
            /// Only index is used for export; name is filled when the weight came from an MRB bone
            /// name.
            /// </summary>
            public Bone bone0, bone1, bone2, bone3;
        }

        /// <summary>
        /// One exported vertex: each distinct MRB corner becomes one of these.
        /// </summary>
        public struct PmxVertex
        {
            public Vector3 v;
            public Vector3 n;
            public Vector2 uv;
            /// <summary>
            /// The vertex colour, RGBA from 0 to 1; W is the alpha.
            /// </summary>
            public Vector4 addUv;
            /// <summary>
            /// The same colour packed as 8-bit alpha, red, green and blue from high byte to low;
            /// WriteMqo turns it into COL values.
            /// </summary>
            public int argb;
            public PmxBoneWeight BoneWeight;
        }

        /// <summary>
        /// The faces of a material are its VertexNum consecutive entries of Face, in material
        /// order.
        /// </summary>
        public struct PmxMaterial
        {
            public string materialName;
            /// <summary>
            /// The number of face indices of this material.
            /// </summary>
            public int VertexNum;
            /// <summary>
            /// Index into TextureName, or -1 for an untextured material.
            /// </summary>
            public int TextureIndex;
            /// <summary>
            /// Written as the PMX material memo and read back from it, so the name survives a PMX
            /// round trip.
            /// </summary>
            public string CtName;
            public SharpDX.Direct3D9.Material material;
            public CtData Ct;
        }

        /// <summary>
        /// A class rather than a struct, so the rule methods can change a bone in the array in
        /// place.
        /// </summary>
        public class PmxBone
        {
            public string boneName;
            public Bone ParentBone;
            /// <summary>
            /// Absolute position in model space; AddBone and SetIk copy it straight from other
            /// bones.
            /// </summary>
            public Vector3 V;
            /// <summary>
            /// Scale and rotation from the MRB skeleton; WritePmx does not write them.
            /// </summary>
            public Vector3 s = new Vector3(1, 1, 1);
            public Quaternion q = Quaternion.Identity;
            /// <summary>
            /// Index of the bone that this IK bone moves, or -1 for an ordinary bone.
            /// </summary>
            public int IkTarget = -1;
            /// <summary>
            /// Bone indices of the IK chain, written in this order.
            /// </summary>
            public int[] IkLink;
        }

        /// <summary>
        /// A named display frame and the bone indices it lists.
        /// </summary>
        struct Frame
        {
            public string Name;
            public int[] Bones;
        }

        /// <summary>
        /// Bone is an index into Bone; Shape and Mode are written to PMX unchanged.
        /// </summary>
        struct RigidBody
        {
            public int Bone;
            /// <summary>
            /// Parsed as bytes, so values above 255 in a rule file throw while parsing.
            /// </summary>
            public byte Shape, Mode;
            public Vector3 Size;
        }

        /// <summary>
        /// Indices into RigidBodies, not into Bone.
        /// </summary>
        struct Joint
        {
            public int RigidA, RigidB;
        }

        /// <summary>
        /// Each array has a count field beside it; SetModel and AppendBone keep the two in step.
        /// </summary>
        public PmxVertex[] Vertex = new PmxVertex[0];
        public int VertexNum;
        public int[] Face = new int[0];
        public int FaceNum;
        public PmxMaterial[] Material = new PmxMaterial[0];
        public int MaterialNum;
        /// <summary>
        /// Parent links are held as indices in ParentBone.index; names follow from them through
        /// RefreshParentNames.
        /// </summary>
        public PmxBone[] Bone = new PmxBone[0];
        public int BoneNum;
        /// <summary>
        /// Texture file names as the MRB holds them; the writers swap their extension for .png or
        /// .bmp.
        /// </summary>
        public List<string> TextureName = new List<string>();
        public int TextureNum;
        /// <summary>
        /// The posed vertices that EcoView.AnimationToCpu writes.
        /// </summary>
        public EcoView.ViewVertex[] vers;
        /// <summary>
        /// The model scale that AnimationToCpu has applied to vers; the export takes it out again.
        /// </summary>
        public float versScale = 1.0f;

        /// <summary>
        /// Frames, rigid bodies and joints are only added to by the rule methods; neither MrbToPmx
        /// nor ReadPmx clears them.
        /// </summary>
        private List<Frame> Frames = new List<Frame>();
        private List<RigidBody> RigidBodies = new List<RigidBody>();
        private List<Joint> Joints = new List<Joint>();
        /// <summary>
        /// Holds the last failure until ClearErrorMessage; a later success does not reset it.
        /// </summary>
        private string ErrorMessage = "";

        /// <summary>
        /// How far the arms are bent down when exporting with arm set, in degrees.
        /// </summary>
        private const float ArmAngle = 35.0f;

        public string GetErrorMessage()
        {
            return ErrorMessage;
        }

        public void ClearErrorMessage()
        {
            ErrorMessage = "";
        }

        #region MRBから変換

        /// <summary>
        /// Every skeleton of the array first, then every mesh; each mesh is one material. A corner
        /// becomes one vertex for each distinct mix of position, normal, uv, colour and alpha.
        /// </summary>
        public void MrbToPmx(EcoModel.MrbData[] mrb)
        {
            var vertex = new List<PmxVertex>();
            var face = new List<int>();
            var material = new List<PmxMaterial>();
            var bone = new List<PmxBone>();
            // Each bone name maps to the first bone that carried it, so a name that appears in
            // several skeletons resolves to that first bone.
            var boneIndex = new Dictionary<string, int>();
            // Parallel to bone: the parent name of each bone, resolved to an index only once every
            // bone is known.
            var parentName = new List<string>();
            TextureName = new List<string>();

            if (mrb != null)
            {
                // All skeletons are read before any mesh, so a weight can name a bone from a later
                // entry of the array.
                foreach (EcoModel.MrbData m in mrb)
                {
                    if (m == null) continue;
                    for (int i = 0; i < m.boneNum; i++)
                    {
                        MrbBone b = m.bone[i];
                        if (b.mrbBoneName == null) continue;
                        if (!boneIndex.ContainsKey(b.mrbBoneName)) boneIndex[b.mrbBoneName] = bone.Count;
                        // A repeated name still adds a bone, which no weight or parent lookup can
                        // reach.
                        bone.Add(new PmxBone { boneName = b.mrbBoneName, V = b.V, s = b.S, q = b.Q });
                        parentName.Add(b.ParentName);
                    }
                }
                // Meshes go in array order, and within an entry in model order; each becomes one
                // material whose faces follow the previous one's in Face.
                foreach (EcoModel.MrbData m in mrb)
                {
                    if (m == null) continue;
                    for (int j = 0; j < m.modelNum; j++)
                    {
                        MrbModel model = m.Model[j];
                        // Kept per mesh, so two meshes never share a vertex even when their
                        // corners match.
                        var corner = new Dictionary<(int, int, int, int, int), int>();
                        for (int f = 0; f < model.FaceNum; f++)
                        {
                            for (int k = 0; k < 3; k++)
                            {
                                int p = model.FaceIndex[f, k];
                                // The key is position, normal, uv, colour and alpha index; a mesh
                                // without a normal or uv table reuses the position index, one
                                // without colour or alpha uses entry 0. Two triangles that meet at
                                // position 5 with the same uv share one vertex; with different uv
                                // they get two.
                                var key = (p, Index(model.NormalIndex, f, k, p), Index(model.UvIndex, f, k, p),
                                           Index(model.ColorIndex, f, k, 0), Index(model.AlphaIndex, f, k, 0));
                                int index;
                                if (!corner.TryGetValue(key, out index))
                                {
                                    index = vertex.Count;
                                    corner[key] = index;
                                    // CreateVertex may append bones for weight names that no
                                    // skeleton held, which is why bone and parentName are passed
                                    // in.
                                    vertex.Add(CreateVertex(model, key, bone, boneIndex, parentName));
                                }
                                face.Add(index);
                            }
                        }

                        PmxMaterial mat = new PmxMaterial();
                        mat.materialName = model.ObjName;
                        // Every MRB face is a triangle, so a mesh of 12 faces owns the next 36
                        // entries of Face.
                        mat.VertexNum = model.FaceNum * 3;
                        mat.CtName = model.ctName;
                        mat.material = model.material;
                        mat.Ct = model.Ct;
                        mat.TextureIndex = -1;
                        if (!string.IsNullOrEmpty(model.texName))
                        {
                            // Textures are shared by name: the second mesh that uses the same file
                            // gets the index of the first.
                            mat.TextureIndex = TextureName.IndexOf(model.texName);
                            if (mat.TextureIndex == -1)
                            {
                                mat.TextureIndex = TextureName.Count;
                                TextureName.Add(model.texName);
                            }
                        }
                        material.Add(mat);
                    }
                }
            }

            // Runs after the meshes, so the bones that FindBone appended also get parents.
            for (int i = 0; i < bone.Count; i++)
            {
                int parent;
                string name = parentName[i];
                // A parent that is missing, unnamed or the bone itself makes the bone a root, with
                // index -1.
                if (name == null || !boneIndex.TryGetValue(name, out parent) || parent == i)
                {
                    parent = -1;
                }
                bone[i].ParentBone = new Bone { name = parent == -1 ? null : bone[parent].boneName, index = parent };
            }
            // Replaces the previous model in one step; rule-file results already held are kept.
            SetModel(vertex, face, material, bone);
        }

        /// <summary>
        /// TextureName is not passed: the caller has already replaced it, and only its count is
        /// taken here.
        /// </summary>
        private void SetModel(List<PmxVertex> vertex, List<int> face, List<PmxMaterial> material, List<PmxBone> bone)
        {
            Vertex = vertex.ToArray();
            VertexNum = Vertex.Length;
            Face = face.ToArray();
            FaceNum = Face.Length;
            Material = material.ToArray();
            MaterialNum = Material.Length;
            Bone = bone.ToArray();
            BoneNum = Bone.Length;
            TextureNum = TextureName.Count;
        }

        /// <summary>
        /// Gives def when the mesh has no such table or the table has fewer rows than faces, for
        /// example when a mesh has no separate normal index.
        /// </summary>
        private static int Index(int[,] table, int f, int k, int def)
        {
            if (table == null || f >= table.GetLength(0))
            {
                return def;
            }
            return table[f, k];
        }

        /// <summary>
        /// Builds one vertex from the indices of the corner key.
        /// </summary>
        private static PmxVertex CreateVertex(MrbModel model, (int p, int n, int uv, int c, int a) key, List<PmxBone> bone, Dictionary<string, int> boneIndex, List<string> parentName)
        {
            PmxVertex v = new PmxVertex();
            v.v = model.V[key.p];
            // Normal and uv stay zero when their index is out of range.
            if (key.n >= 0 && key.n < model.N.Length) v.n = model.N[key.n];
            if (key.uv >= 0 && key.uv < model.uv.Length) v.uv = new Vector2(model.uv[key.uv].u, model.uv[key.uv].v);
            // Colour and alpha indices past the end fall back to entry 0.
            Rgba c = model.Color[key.c < model.Color.Length ? key.c : 0];
            int a = model.Alpha[key.a < model.Alpha.Length ? key.a : 0];
            v.addUv = new Vector4(c.red / 255.0f, c.green / 255.0f, c.blue / 255.0f, a / 255.0f);
            // For alpha 255 and colour (16, 32, 48) this gives 0xFF102030, while addUv holds
            // (0.063, 0.125, 0.188, 1).
            v.argb = (a << 24) | (c.red << 16) | (c.green << 8) | c.blue;

            // Weights are stored per position; a position without an entry is bound wholly to the
            // mesh's first bone name.
            MrbBoneWeight w = key.p < model.Anc.Length ? model.Anc[key.p] : new MrbBoneWeight { Weight0 = 1.0f, Name0 = model.BoneName[0] };
            v.BoneWeight.weight0 = w.Weight0;
            v.BoneWeight.weight1 = w.Weight1;
            v.BoneWeight.weight2 = w.Weight2;
            v.BoneWeight.weight3 = w.Weight3;
            v.BoneWeight.bone0 = FindBone(w.Name0, bone, boneIndex, parentName);
            v.BoneWeight.bone1 = FindBone(w.Name1, bone, boneIndex, parentName);
            v.BoneWeight.bone2 = FindBone(w.Name2, bone, boneIndex, parentName);
            v.BoneWeight.bone3 = FindBone(w.Name3, bone, boneIndex, parentName);
            return v;
        }

        /// <summary>
        /// A weight on a bone that no skeleton holds gets a root bone of that name at the origin.
        /// </summary>
        private static Bone FindBone(string name, List<PmxBone> bone, Dictionary<string, int> boneIndex, List<string> parentName)
        {
            // An empty weight slot: index -1 and no name.
            if (name == null)
            {
                return new Bone { index = -1 };
            }
            int index;
            if (!boneIndex.TryGetValue(name, out index))
            {
                // A new root bone at the origin; its null parent name makes the parent pass leave
                // it a root.
                index = bone.Count;
                boneIndex[name] = index;
                bone.Add(new PmxBone { boneName = name });
                parentName.Add(null);
            }
            return new Bone { name = name, index = index };
        }

        #endregion

        #region 骨置換

        /// <summary>
        /// The rows of a rule file: comma-separated, trimmed; blank and # lines skipped. A missing
        /// file gives none.
        /// </summary>
        private static IEnumerable<string[]> ReadRule(string path)
        {
            // Relative to the current directory; made full, as Mono maps a backslashed path only then.
            path = Path.GetFullPath(path);
            // A missing file is no error: the rule step then changes nothing.
            if (!File.Exists(path))
            {
                return new string[0][];
            }
            // Fields are split on every comma, so "a,b," gives three fields, the last one empty.
            return File.ReadAllLines(path, Encoding.UTF8)
                .Select(l => l.Trim())
                .Where(l => l != "" && !l.StartsWith("#"))
                .Select(l => l.Split(',').Select(s => s.Trim()).ToArray());
        }

        /// <summary>
        /// The first bone carrying the name, or -1; ParentBone and rule lookups go by this.
        /// </summary>
        private int BoneIndex(string name)
        {
            return Array.FindIndex(Bone, b => b.boneName == name);
        }

        /// <summary>
        /// Indices are what is exported; this only copies the current names onto the parent links
        /// after a rename or append.
        /// </summary>
        private void RefreshParentNames()
        {
            foreach (PmxBone b in Bone)
            {
                b.ParentBone.name = b.ParentBone.index == -1 ? null : Bone[b.ParentBone.index].boneName;
            }
        }

        /// <summary>
        /// Rows "game name,new name".
        /// </summary>
        public void ChangeBoneName(string path)
        {
            // Rows run in file order against the current names, so "A,B" followed by "B,C" ends
            // with A named C.
            foreach (string[] row in ReadRule(path))
            {
                int i = BoneIndex(row[0]);
                // A row with only one field, or naming no bone, changes nothing.
                if (row.Length >= 2 && i != -1)
                {
                    Bone[i].boneName = row[1];
                }
            }
            RefreshParentNames();
        }

        /// <summary>
        /// Rows "new bone,parent,x,y,z[,child…]": a bone at x,y,z (the parent's position when left
        /// empty) under the parent (none when it is not there); the listed children move under it.
        /// </summary>
        public void AddBone(string path)
        {
            foreach (string[] row in ReadRule(path))
            {
                // A row with fewer than five fields, or naming a bone that is already there, is
                // skipped.
                if (row.Length < 5 || BoneIndex(row[0]) != -1)
                {
                    continue;
                }
                int parent = BoneIndex(row[1]);
                PmxBone b = new PmxBone { boneName = row[0], ParentBone = new Bone { index = parent } };
                // An empty x with a parent puts the bone on the parent; y and z are then not read.
                if (row[2] == "" && parent != -1)
                {
                    b.V = Bone[parent].V;
                }
                else
                {
                    b.V = new Vector3(ParseFloat(row[2]), ParseFloat(row[3]), ParseFloat(row[4]));
                }
                // Appended at the end, so every index held by weights, parents and other rules
                // stays valid.
                AppendBone(b);
                for (int c = 5; c < row.Length; c++)
                {
                    int child = BoneIndex(row[c]);
                    if (child != -1)
                    {
                        // BoneNum - 1 is the bone just appended.
                        Bone[child].ParentBone.index = BoneNum - 1;
                    }
                }
            }
            RefreshParentNames();
        }

        /// <summary>
        /// Rows "IK bone,parent,target,link…": an IK bone at the target's position, moving the
        /// target through the links; skipped unless the target and every link are there.
        /// </summary>
        public void SetIk(string path)
        {
            foreach (string[] row in ReadRule(path))
            {
                // Needs the IK name, parent, target and at least one link, and the IK name must be
                // new.
                if (row.Length < 4 || BoneIndex(row[0]) != -1)
                {
                    continue;
                }
                int target = BoneIndex(row[2]);
                // Each link name becomes its bone index, -1 when absent, and the check below then
                // skips the row.
                int[] link = row.Skip(3).Select(BoneIndex).ToArray();
                if (target == -1 || link.Contains(-1))
                {
                    continue;
                }
                // The parent may be missing; it then becomes -1 and the IK bone is a root.
                AppendBone(new PmxBone
                {
                    boneName = row[0],
                    ParentBone = new Bone { index = BoneIndex(row[1]) },
                    V = Bone[target].V,
                    IkTarget = target,
                    IkLink = link
                });
            }
            RefreshParentNames();
        }

        /// <summary>
        /// Grows the array by one and keeps BoneNum in step; every existing index keeps its bone.
        /// </summary>
        private void AppendBone(PmxBone b)
        {
            Array.Resize(ref Bone, Bone.Length + 1);
            Bone[Bone.Length - 1] = b;
            BoneNum = Bone.Length;
        }

        /// <summary>
        /// Rows "frame name,bone…": a display frame of the bones that are there.
        /// </summary>
        public void SetSkin(string path)
        {
            foreach (string[] row in ReadRule(path))
            {
                // Missing bones are dropped; a frame left with no bone is not added.
                int[] bones = row.Skip(1).Select(BoneIndex).Where(i => i != -1).ToArray();
                if (bones.Length > 0)
                {
                    Frames.Add(new Frame { Name = row[0], Bones = bones });
                }
            }
        }

        /// <summary>
        /// Rows "bone,shape,width,height,depth,mode": shape 0 sphere, 1 box, 2 capsule; mode 0
        /// follows the bone, 1 physics, 2 physics with the bone's position.
        /// </summary>
        public void SetRigidBody(string path)
        {
            foreach (string[] row in ReadRule(path))
            {
                // The bone must exist and the row must carry all six fields.
                int bone = BoneIndex(row[0]);
                if (row.Length < 6 || bone == -1)
                {
                    continue;
                }
                RigidBodies.Add(new RigidBody
                {
                    Bone = bone,
                    Shape = byte.Parse(row[1]),
                    Size = new Vector3(ParseFloat(row[2]), ParseFloat(row[3]), ParseFloat(row[4])),
                    Mode = byte.Parse(row[5])
                });
            }
        }

        /// <summary>
        /// Rows "bone A,bone B": a joint between the rigid bodies of the two bones, at bone B.
        /// </summary>
        public void SetJoint(string path)
        {
            foreach (string[] row in ReadRule(path))
            {
                if (row.Length < 2) continue;
                // The first rigid body on each named bone; when either bone has none the row is
                // skipped.
                int a = RigidBodies.FindIndex(r => Bone[r.Bone].boneName == row[0]);
                int b = RigidBodies.FindIndex(r => Bone[r.Bone].boneName == row[1]);
                if (a != -1 && b != -1)
                {
                    Joints.Add(new Joint { RigidA = a, RigidB = b });
                }
            }
        }

        /// <summary>
        /// Invariant culture, so "1.5" reads the same on a system that writes decimals with a
        /// comma.
        /// </summary>
        private static float ParseFloat(string s)
        {
            return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion

        #region PMX出力

        /// <summary>
        /// The positions that are exported: the pose that AnimationToCpu made when motion is set,
        /// with the arms bent down when arm is set.
        /// </summary>
        private void GetPose(bool arm, bool motion, out Vector3[] pos, out Vector3[] normal, out Vector3[] bonePos)
        {
            pos = new Vector3[VertexNum];
            normal = new Vector3[VertexNum];
            // vers is only taken when motion is set and it holds one entry per vertex.
            bool posed = motion && vers != null && vers.Length == VertexNum;
            for (int i = 0; i < VertexNum; i++)
            {
                // Dividing by versScale takes out the model scale that AnimationToCpu applied, so
                // scale in the writers counts from the unscaled model.
                pos[i] = posed ? vers[i].Position / versScale : Vertex[i].v;
                normal[i] = posed ? vers[i].Normal : Vertex[i].n;
            }
            // Bone positions stay in bind pose even when vertices are posed.
            bonePos = Bone.Select(b => b.V).ToArray();
            if (!arm)
            {
                return;
            }

            // Each bone under an arm turns with it about the arm's root, so the arms hang down.
            Matrix[] mat = Enumerable.Repeat(Matrix.Identity, BoneNum).ToArray();
            foreach (string name in new[] { "左腕", "右腕" })
            {
                // The bone under the arm tells which way is down: when it sits at larger X the arm
                // turns by -35 degrees about Z, else by +35.
                int root = BoneIndex(name);
                // The first bone whose parent is the arm root; a root without children is not
                // turned.
                int child = Array.FindIndex(Bone, b => b.ParentBone.index == root);
                if (root == -1 || child == -1) continue;
                float angle = (Bone[child].V.X > Bone[root].V.X ? -ArmAngle : ArmAngle) * (float)Math.PI / 180.0f;
                // Row-vector order as SharpDX uses it: move the root to the origin, turn about Z,
                // move back, so the root itself stays where it is.
                Matrix turn = Matrix.Translation(-Bone[root].V) * Matrix.RotationZ(angle) * Matrix.Translation(Bone[root].V);
                for (int i = 0; i < BoneNum; i++)
                {
                    // Walks from each bone up its parents; a bone with the arm root anywhere on
                    // that chain, the root included, gets the turn.
                    for (int p = i; p != -1; p = Bone[p].ParentBone.index)
                    {
                        if (p == root) { mat[i] = turn; break; }
                        // A bone that names itself as parent ends the walk, which would otherwise
                        // never stop.
                        if (Bone[p].ParentBone.index == p) break;
                    }
                }
            }
            // Bones outside both arms keep the identity matrix and do not move.
            for (int i = 0; i < BoneNum; i++)
            {
                bonePos[i] = Vector3.TransformCoordinate(bonePos[i], mat[i]);
            }
            for (int i = 0; i < VertexNum; i++)
            {
                PmxBoneWeight w = Vertex[i].BoneWeight;
                // A zero matrix, so the sum below holds only the weighted bone matrices.
                Matrix m = new Matrix();
                float total = 0;
                foreach (var (b, weight) in Weights(w))
                {
                    if (b == -1 || weight == 0) continue;
                    m += mat[b] * weight;
                    total += weight;
                }
                if (total == 0) continue;
                // Linear blend of the bone matrices: a vertex weighted 0.5 on a turned arm bone
                // and 0.5 on an unturned chest bone gets the average of turn and identity.
                m /= total;
                pos[i] = Vector3.TransformCoordinate(pos[i], m);
                normal[i] = Vector3.Normalize(Vector3.TransformNormal(normal[i], m));
            }
        }

        /// <summary>
        /// Signed index sizes: 1, 2 or 4 bytes by the count; -1 means none.
        /// </summary>
        private static byte IndexSize(int count)
        {
            // Signed ranges: 127 materials fit in one byte, 128 need two, 32768 need four; 0 gives
            // one byte.
            return (byte)(count <= 127 ? 1 : count <= 32767 ? 2 : 4);
        }

        /// <summary>
        /// Vertex indices are unsigned for 1 and 2 bytes.
        /// </summary>
        private static byte VertexIndexSize(int count)
        {
            // Unsigned ranges: 255 vertices fit in one byte, 300 need two.
            return (byte)(count <= 255 ? 1 : count <= 65535 ? 2 : 4);
        }

        private static void WriteIndex(BinaryWriter w, int index, byte size)
        {
            // -1 written at any size gives all bits set, which PMX reads as no index.
            if (size == 1) w.Write((sbyte)index);
            else if (size == 2) w.Write((short)index);
            else w.Write(index);
        }

        private static void WriteText(BinaryWriter w, string s)
        {
            // A byte count and then UTF-16 bytes; null is written as an empty string.
            byte[] b = Encoding.Unicode.GetBytes(s ?? "");
            w.Write(b.Length);
            w.Write(b);
        }

        private static void Write(BinaryWriter w, params float[] f)
        {
            foreach (float x in f) w.Write(x);
        }

        /// <summary>
        /// PMX 2.0, UTF-16 text. vertex adds the vertex colour as one additional UV; png names the
        /// textures .png, else .bmp, as Tga2Bmp.OpenTga writes them beside the file.
        /// </summary>
        public bool WritePmx(string fileName, bool vertex, bool arm, bool png, bool motion, float scale)
        {
            Vector3[] pos, normal, bonePos;
            GetPose(arm, motion, out pos, out normal, out bonePos);
            // The sizes are fixed here and used in the header below and for every index written
            // after it.
            byte vSize = VertexIndexSize(VertexNum), tSize = IndexSize(TextureNum), mSize = IndexSize(MaterialNum);
            byte bSize = IndexSize(BoneNum), rSize = IndexSize(RigidBodies.Count);

            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // Header: magic, version 2.0, then 8 globals: UTF-16 text, the number of additional
            // UVs, then vertex, texture, material, bone, morph and rigid body index sizes.
            w.Write(Encoding.ASCII.GetBytes("PMX "));
            w.Write(2.0f);
            w.Write((byte)8);
            w.Write(new byte[] { 0, (byte)(vertex ? 1 : 0), vSize, tSize, mSize, bSize, 1, rSize });
            // Model name from the file name, then empty English name and both comments.
            WriteText(w, Path.GetFileNameWithoutExtension(fileName));
            WriteText(w, "");
            WriteText(w, "");
            WriteText(w, "");

            w.Write(VertexNum);
            for (int i = 0; i < VertexNum; i++)
            {
                PmxVertex v = Vertex[i];
                // Position and normal of the pose; only the position is scaled.
                Write(w, pos[i].X * scale, pos[i].Y * scale, pos[i].Z * scale, normal[i].X, normal[i].Y, normal[i].Z, v.uv.X, v.uv.Y);
                if (vertex)
                {
                    Write(w, v.addUv.X, v.addUv.Y, v.addUv.Z, v.addUv.W);
                }
                WriteWeight(w, v.BoneWeight, bSize);
                // Edge scale 1 for every vertex.
                w.Write(1.0f);
            }

            w.Write(FaceNum);
            foreach (int f in Face)
            {
                // Vertex indices are written unsigned at 1 and 2 bytes, unlike the other indices.
                if (vSize == 1) w.Write((byte)f);
                else if (vSize == 2) w.Write((ushort)f);
                else w.Write(f);
            }

            w.Write(TextureNum);
            foreach (string t in TextureName)
            {
                // Only the base name is kept: "hair.tga" becomes "hair.png" or "hair.bmp".
                WriteText(w, Path.GetFileNameWithoutExtension(t) + (png ? ".png" : ".bmp"));
            }

            w.Write(MaterialNum);
            foreach (PmxMaterial m in Material)
            {
                WriteText(w, m.materialName);
                WriteText(w, "");
                // Diffuse RGBA, then specular RGB with a fixed power of 5.
                Write(w, m.material.Diffuse.Red, m.material.Diffuse.Green, m.material.Diffuse.Blue, m.material.Diffuse.Alpha);
                Write(w, m.material.Specular.Red, m.material.Specular.Green, m.material.Specular.Blue, 5.0f);
                Write(w, m.material.Ambient.Red, m.material.Ambient.Green, m.material.Ambient.Blue);
                // Draw flags: both sides, ground shadow, self-shadow map and self-shadow.
                w.Write((byte)0x0F);
                // Black edge colour with full alpha and edge size 1.
                Write(w, 0, 0, 0, 1, 1.0f);
                WriteIndex(w, m.TextureIndex, tSize);
                // No sphere texture, sphere mode off, shared toon 0.
                WriteIndex(w, -1, tSize);
                w.Write((byte)0);
                w.Write((byte)1);
                w.Write((byte)0);
                // The CT name goes into the memo, where ReadPmx finds it again.
                WriteText(w, m.CtName);
                w.Write(m.VertexNum);
            }

            w.Write(BoneNum);
            for (int i = 0; i < BoneNum; i++)
            {
                PmxBone b = Bone[i];
                WriteText(w, b.boneName);
                WriteText(w, "");
                Write(w, bonePos[i].X * scale, bonePos[i].Y * scale, bonePos[i].Z * scale);
                WriteIndex(w, b.ParentBone.index, bSize);
                // Deform layer 0.
                w.Write(0);
                // Rotatable, visible and operable; IK bones also move and carry the IK.
                w.Write((short)(b.IkTarget == -1 ? 0x001A : 0x003E));
                // The tail is an offset of zero, since flag bit 0x0001 is clear.
                Write(w, 0, 0, 0);
                if (b.IkTarget != -1)
                {
                    WriteIndex(w, b.IkTarget, bSize);
                    // IK loop count 40 and a limit angle of 2 radians; each link is written
                    // without an angle limit.
                    w.Write(40);
                    w.Write(2.0f);
                    w.Write(b.IkLink.Length);
                    foreach (int l in b.IkLink)
                    {
                        WriteIndex(w, l, bSize);
                        w.Write((byte)0);
                    }
                }
            }

            // No morphs.
            w.Write(0);

            // The two frames that every model has, then those of 表示枠.txt.
            w.Write(2 + Frames.Count);
            // Root frame: special, holding bone 0 when there is one.
            WriteText(w, "Root");
            WriteText(w, "Root");
            // The first two frames carry the special flag; those from the rule file do not.
            w.Write((byte)1);
            w.Write(BoneNum > 0 ? 1 : 0);
            if (BoneNum > 0)
            {
                w.Write((byte)0);
                WriteIndex(w, 0, bSize);
            }
            WriteText(w, "表情");
            WriteText(w, "Exp");
            w.Write((byte)1);
            w.Write(0);
            // Each element is a bone (type 0) by index.
            foreach (Frame f in Frames)
            {
                WriteText(w, f.Name);
                WriteText(w, "");
                w.Write((byte)0);
                w.Write(f.Bones.Length);
                foreach (int b in f.Bones)
                {
                    w.Write((byte)0);
                    WriteIndex(w, b, bSize);
                }
            }

            w.Write(RigidBodies.Count);
            foreach (RigidBody r in RigidBodies)
            {
                WriteText(w, Bone[r.Bone].boneName);
                WriteText(w, "");
                // Related bone, collision group 0, and a mask of 0xFFFF.
                WriteIndex(w, r.Bone, bSize);
                w.Write((byte)0);
                w.Write((ushort)0xFFFF);
                w.Write(r.Shape);
                Write(w, r.Size.X * scale, r.Size.Y * scale, r.Size.Z * scale);
                Vector3 p = bonePos[r.Bone] * scale;
                Write(w, p.X, p.Y, p.Z, 0, 0, 0);
                // Mass 1, move and rotation damping 0.5, repulsion 0 and friction 0.5 for every
                // body.
                Write(w, 1.0f, 0.5f, 0.5f, 0.0f, 0.5f);
                w.Write(r.Mode);
            }

            w.Write(Joints.Count);
            foreach (Joint j in Joints)
            {
                RigidBody b = RigidBodies[j.RigidB];
                WriteText(w, Bone[RigidBodies[j.RigidA].Bone].boneName + "-" + Bone[b.Bone].boneName);
                WriteText(w, "");
                // Joint type 0, spring 6DOF, between the two body indices.
                w.Write((byte)0);
                WriteIndex(w, j.RigidA, rSize);
                WriteIndex(w, j.RigidB, rSize);
                Vector3 p = bonePos[b.Bone] * scale;
                Write(w, p.X, p.Y, p.Z);
                // Rotation, move and rotation limits and both springs, 21 floats, all zero.
                Write(w, new float[21]);
            }

            try
            {
                // The file is written in one call from the finished buffer, so no partial PMX is
                // left by a failure while building it.
                File.WriteAllBytes(fileName, ms.ToArray());
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                ErrorMessage = e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The four bone index and weight pairs of a vertex.
        /// </summary>
        private static (int, float)[] Weights(PmxBoneWeight w)
        {
            // Slots in order 0 to 3, whether empty or not.
            return new[] { (w.bone0.index, w.weight0), (w.bone1.index, w.weight1), (w.bone2.index, w.weight2), (w.bone3.index, w.weight3) };
        }

        /// <summary>
        /// BDEF1, BDEF2 or BDEF4 by the number of bones that carry weight.
        /// </summary>
        private static void WriteWeight(BinaryWriter w, PmxBoneWeight bw, byte bSize)
        {
            // Only slots with a bone and a non-zero weight count.
            var used = Weights(bw).Where(x => x.Item1 != -1 && x.Item2 != 0).ToArray();
            if (used.Length <= 1)
            {
                w.Write((byte)0);
                // With no weighted bone the vertex is bound wholly to bone 0.
                WriteIndex(w, used.Length == 1 ? used[0].Item1 : 0, bSize);
            }
            else if (used.Length == 2)
            {
                w.Write((byte)1);
                WriteIndex(w, used[0].Item1, bSize);
                WriteIndex(w, used[1].Item1, bSize);
                // BDEF2 stores one weight: weights 0.3 and 0.1 give 0.75 for the first bone.
                w.Write(used[0].Item2 / (used[0].Item2 + used[1].Item2));
            }
            else
            {
                w.Write((byte)2);
                // BDEF4 pads the unused slots with index -1 and weight 0; the weights are written
                // as they are.
                for (int i = 0; i < 4; i++) WriteIndex(w, i < used.Length ? used[i].Item1 : -1, bSize);
                for (int i = 0; i < 4; i++) w.Write(i < used.Length ? used[i].Item2 : 0.0f);
            }
        }

        #endregion

        #region MQO出力

        /// <summary>
        /// A Metasequoia text file: one object and one material for each mesh. Metasequoia's Z
        /// runs the other way, so Z is negated and each face's corners are reversed. The arms are
        /// not bent here.
        /// </summary>
        public bool WriteMqo(EcoModel.MrbData[] mrb, string fileName, bool vertex, bool arm, bool png, float scale)
        {
            // Rebuilds this model from mrb first, so a PMX read earlier is replaced.
            MrbToPmx(mrb);
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            StringBuilder sb = new StringBuilder();
            // A fixed scene header with camera and ambient light.
            sb.Append("Metasequoia Document\r\nFormat Text Ver 1.0\r\n\r\nScene {\r\n\tpos 0 0 1500\r\n\tlookat 0 0 0\r\n\thead -0.5236\r\n\tpich 0.5236\r\n\tortho 0\r\n\tzoom2 5.0\r\n\tamb 0.250 0.250 0.250\r\n}\r\n");
            sb.AppendFormat("Material {0} {{\r\n", MaterialNum);
            foreach (PmxMaterial m in Material)
            {
                SharpDX.Direct3D9.Material d = m.material;
                // col is the diffuse colour; amb, emi and spc take only the red channel of their
                // colours.
                sb.AppendFormat(inv, "\t\"{0}\" col({1:0.000} {2:0.000} {3:0.000} {4:0.000}) dif(1.000) amb({5:0.000}) emi({6:0.000}) spc({7:0.000}) power(5.00)",
                    m.materialName, d.Diffuse.Red, d.Diffuse.Green, d.Diffuse.Blue, d.Diffuse.Alpha, d.Ambient.Red, d.Emissive.Red, d.Specular.Red);
                if (m.TextureIndex != -1)
                {
                    sb.AppendFormat(" tex(\"{0}\")", Path.GetFileNameWithoutExtension(TextureName[m.TextureIndex]) + (png ? ".png" : ".bmp"));
                }
                sb.Append("\r\n");
            }
            sb.Append("}\r\n");

            // Material i owns Face from start for its VertexNum entries, as MrbToPmx laid them
            // out.
            int start = 0;
            for (int i = 0; i < MaterialNum; i++)
            {
                var used = new List<int>();
                var local = new Dictionary<int, int>();
                // Each object renumbers its vertices from 0: faces using 10, 12, 10, 11 give 10 to
                // 0, 12 to 1 and 11 to 2.
                for (int k = start; k < start + Material[i].VertexNum; k++)
                {
                    if (!local.ContainsKey(Face[k]))
                    {
                        local[Face[k]] = used.Count;
                        used.Add(Face[k]);
                    }
                }
                sb.AppendFormat("Object \"{0}\" {{\r\n\tvisible 15\r\n\tlocking 0\r\n\tshading 1\r\n\tfacet 59.5\r\n\tcolor 0.898 0.498 0.698\r\n\tcolor_type 0\r\n", Material[i].materialName);
                sb.AppendFormat("\tvertex {0} {{\r\n", used.Count);
                foreach (int v in used)
                {
                    Vector3 p = Vertex[v].v * scale;
                    sb.AppendFormat(inv, "\t\t{0:0.0000} {1:0.0000} {2:0.0000}\r\n", p.X, p.Y, -p.Z);
                }
                sb.Append("\t}\r\n");
                // One MQO face for every three indices.
                sb.AppendFormat("\tface {0} {{\r\n", Material[i].VertexNum / 3);
                for (int k = start; k < start + Material[i].VertexNum; k += 3)
                {
                    // Reversed corner order to go with the negated Z.
                    int[] c = { Face[k + 2], Face[k + 1], Face[k] };
                    sb.AppendFormat(inv, "\t\t3 V({0} {1} {2}) M({3}) UV({4:0.00000} {5:0.00000} {6:0.00000} {7:0.00000} {8:0.00000} {9:0.00000})",
                        local[c[0]], local[c[1]], local[c[2]], i,
                        Vertex[c[0]].uv.X, Vertex[c[0]].uv.Y, Vertex[c[1]].uv.X, Vertex[c[1]].uv.Y, Vertex[c[2]].uv.X, Vertex[c[2]].uv.Y);
                    // Swaps the red and blue bytes and keeps alpha and green: 0xFF102030 becomes
                    // 0xFF302010.
                    if (vertex)
                    {
                        // COL is ABGR, one 32-bit number a corner.
                        sb.Append(" COL(" + string.Join(" ", c.Select(x => ((uint)(Vertex[x].argb & unchecked((int)0xFF00FF00)) | (uint)((Vertex[x].argb >> 16) & 0xFF) | (uint)((Vertex[x].argb & 0xFF) << 16)).ToString())) + ")");
                    }
                    sb.Append("\r\n");
                }
                sb.Append("\t}\r\n}\r\n");
                // Moves on to the next material's faces.
                start += Material[i].VertexNum;
            }
            sb.Append("Eof\r\n");

            try
            {
                // Written as Shift_JIS text.
                File.WriteAllText(fileName, sb.ToString(), Encoding.GetEncoding("Shift_JIS"));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                ErrorMessage = e.Message;
                return false;
            }
            return true;
        }

        #endregion

        #region PMX読み込み

        private static int ReadIndex(BinaryReader r, byte size)
        {
            // Signed at 1 and 2 bytes, so an all-bits index reads as -1.
            if (size == 1) return r.ReadSByte();
            if (size == 2) return r.ReadInt16();
            return r.ReadInt32();
        }

        private static Vector3 ReadVector3(BinaryReader r)
        {
            return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        }

        /// <summary>
        /// Reads a PMX 2.0 or 2.1 file up to its bones, which is all that an MRB is rebuilt from.
        /// </summary>
        public bool ReadPmx(string path)
        {
            try
            {
                using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
                {
                    // A file that does not start with "PMX " is refused before anything is
                    // replaced.
                    if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "PMX ")
                    {
                        ErrorMessage = "PMXファイルではありません (" + path + ")";
                        return false;
                    }
                    r.ReadSingle();
                    // The globals, read by their count; the morph and rigid index sizes are not
                    // needed, as reading stops after the bones.
                    byte[] g = r.ReadBytes(r.ReadByte());
                    // Globals byte 0 is the text encoding: 0 UTF-16, otherwise UTF-8.
                    Encoding enc = g[0] == 0 ? Encoding.Unicode : Encoding.UTF8;
                    int addUv = g[1];
                    byte vSize = g[2], tSize = g[3], bSize = g[5];
                    Func<string> text = () => enc.GetString(r.ReadBytes(r.ReadInt32()));
                    // Model name, English name and both comments are skipped.
                    for (int i = 0; i < 4; i++) text();

                    var vertex = new List<PmxVertex>();
                    int count = r.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        PmxVertex v = new PmxVertex();
                        v.v = ReadVector3(r);
                        v.n = ReadVector3(r);
                        v.uv = new Vector2(r.ReadSingle(), r.ReadSingle());
                        // Every additional UV is read; only the first is kept, as the vertex
                        // colour that WritePmx puts there.
                        for (int a = 0; a < addUv; a++)
                        {
                            Vector4 uv = new Vector4(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                            if (a == 0) v.addUv = uv;
                        }
                        v.BoneWeight = ReadWeight(r, bSize);
                        // Edge scale.
                        r.ReadSingle();
                        vertex.Add(v);
                    }

                    var face = new List<int>();
                    count = r.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        // Vertex indices are unsigned at 1 and 2 bytes.
                        face.Add(vSize == 1 ? r.ReadByte() : vSize == 2 ? r.ReadUInt16() : r.ReadInt32());
                    }

                    TextureName = new List<string>();
                    count = r.ReadInt32();
                    for (int i = 0; i < count; i++) TextureName.Add(text());

                    var material = new List<PmxMaterial>();
                    count = r.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        PmxMaterial m = new PmxMaterial();
                        m.materialName = text();
                        text();
                        m.material.Diffuse = new Color4(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                        m.material.Specular = new Color4(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), 1);
                        // Specular power.
                        r.ReadSingle();
                        m.material.Ambient = new Color4(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), 1);
                        // Draw flags, edge colour and edge size.
                        r.ReadBytes(1 + 16 + 4);
                        m.TextureIndex = ReadIndex(r, tSize);
                        ReadIndex(r, tSize);
                        r.ReadByte();
                        // The toon flag: 0 means a texture index follows, otherwise one shared
                        // toon byte.
                        if (r.ReadByte() == 0) ReadIndex(r, tSize); else r.ReadByte();
                        // The memo, which WritePmx fills with the CT name.
                        m.CtName = text();
                        m.VertexNum = r.ReadInt32();
                        material.Add(m);
                    }

                    var bone = new List<PmxBone>();
                    count = r.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        PmxBone b = new PmxBone();
                        b.boneName = text();
                        text();
                        b.V = ReadVector3(r);
                        b.ParentBone = new Bone { index = ReadIndex(r, bSize) };
                        // Deform layer.
                        r.ReadInt32();
                        // Each flag below adds a block that has to be read to reach the next bone.
                        int flag = r.ReadUInt16();
                        // Tail as a bone index, else as an offset vector.
                        if ((flag & 0x0001) != 0) ReadIndex(r, bSize); else ReadVector3(r);
                        // Inherited rotation or move: the source bone and its ratio.
                        if ((flag & 0x0300) != 0) { ReadIndex(r, bSize); r.ReadSingle(); }
                        // Fixed axis.
                        if ((flag & 0x0400) != 0) ReadVector3(r);
                        // Local X and Z axes.
                        if ((flag & 0x0800) != 0) { ReadVector3(r); ReadVector3(r); }
                        // External parent key.
                        if ((flag & 0x2000) != 0) r.ReadInt32();
                        // IK: target, loop count and limit angle, then the links.
                        if ((flag & 0x0020) != 0)
                        {
                            b.IkTarget = ReadIndex(r, bSize);
                            r.ReadInt32();
                            r.ReadSingle();
                            b.IkLink = new int[r.ReadInt32()];
                            for (int l = 0; l < b.IkLink.Length; l++)
                            {
                                b.IkLink[l] = ReadIndex(r, bSize);
                                // A link with angle limits carries its lower and upper vectors.
                                if (r.ReadByte() != 0) { ReadVector3(r); ReadVector3(r); }
                            }
                        }
                        bone.Add(b);
                    }
                    // Replaces the whole model only once every bone was read, so a failed read
                    // leaves the old arrays.
                    SetModel(vertex, face, material, bone);
                    RefreshParentNames();
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                // A file that ends early raises EndOfStreamException, an IOException, so a
                // truncated file gives false here too.
                ErrorMessage = e.Message + " (" + path + ")";
                return false;
            }
            return true;
        }

        private static PmxBoneWeight ReadWeight(BinaryReader r, byte bSize)
        {
            PmxBoneWeight w = new PmxBoneWeight();
            // Slots 1 to 3 start empty; BDEF1 and BDEF2 leave the unused ones so.
            w.bone1.index = w.bone2.index = w.bone3.index = -1;
            byte type = r.ReadByte();
            switch (type)
            {
                // BDEF1: one bone with full weight.
                case 0:
                    w.bone0.index = ReadIndex(r, bSize);
                    w.weight0 = 1.0f;
                    break;
                // BDEF2 and SDEF: the second weight is one minus the first, so 0.75 gives 0.25.
                case 1:
                case 3:
                    w.bone0.index = ReadIndex(r, bSize);
                    w.bone1.index = ReadIndex(r, bSize);
                    w.weight0 = r.ReadSingle();
                    w.weight1 = 1.0f - w.weight0;
                    // SDEF adds its centre and two reference points.
                    if (type == 3) r.ReadBytes(36);
                    break;
                // BDEF4 and QDEF share the same layout of four bones and four weights.
                default:
                    w.bone0.index = ReadIndex(r, bSize);
                    w.bone1.index = ReadIndex(r, bSize);
                    w.bone2.index = ReadIndex(r, bSize);
                    w.bone3.index = ReadIndex(r, bSize);
                    w.weight0 = r.ReadSingle();
                    w.weight1 = r.ReadSingle();
                    w.weight2 = r.ReadSingle();
                    w.weight3 = r.ReadSingle();
                    break;
            }
            return w;
        }

        #endregion
    }
}
