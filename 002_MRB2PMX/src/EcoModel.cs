/*
 * Loads a character built from many MRB model parts and their attribute files into MrbData
 * objects, fits the parts together in one space, and can write a PMX model's geometry back into
 * the layout of an MRB file opened earlier. OpenEcoModel reads one attribute record and one MRB
 * per csv slot, plus an optional effect pair per slot, then moves each part onto an anchor bone
 * found through GetBoneData. OpenEcoMotion parses motion MRBs into a parallel jagged array that
 * GetMotion reads back. OpenMrb fills Mrb[0] as a template: CreateMrb and CreateModelData replay
 * its record list, its untouched records and its per-model flags when writing. MrbData does the
 * binary parsing, and every counted read goes through CheckCount, whose exception OpenMrb turns
 * into a false result.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using SharpDX;
using SharpDX.Direct3D9;
using System.Windows.Forms;



namespace MRB2PMX {
	/// <summary>
	/// Holds the loaded parts in Mrb, their attribute records in Attr and the motion parts in
	/// MotionMrb. OpenMrb and OpenEcoModel clear errMessage first and add one line per problem, so
	/// callers read it after a false result.
	/// </summary>
	public class EcoModel {

		/// <summary>
		/// The shared file lookup, handed to every MrbData this class creates; all part, attribute
		/// and motion bytes are read through it.
		/// </summary>
		private EcoSearch		es;

		public float				Scale { get; set; }
		/// <summary>
		/// When false, OpenEcoModel reads no effect attribute or effect MRB files, and each loaded
		/// slot gets an empty MrbData as its effect entry.
		/// </summary>
		public bool					IsEffectOn  = true;
		/// <summary>
		/// Collects messages with a CRLF after each one; CreateMrb overwrites it with a single
		/// message on a mismatch.
		/// </summary>
		public string				errMessage  = "";

		/// <summary>
		/// Attribute records indexed the same way as Mrb.
		/// </summary>
		private AttrData[]			Attr;
		/// <summary>
		/// Part slots. Index i below csv.Length holds the part named by csv[i], and index
		/// csv.Length + i holds that slot's effect part; OpenEcoModel never loads slots 0 and 1.
		/// After OpenMrb the array holds only the single template entry.
		/// </summary>
		public  MrbData[]			Mrb;
		public  MrbData[]			Effect;
		/// <summary>
		/// One row per motion group passed to OpenEcoMotion, with each entry parsed from one motion
		/// file; a row stays null where the input row was null.
		/// </summary>
		private MrbData[][]			MotionMrb;

		public EcoModel (EcoSearch _es) {
			es					= _es;
			Scale				= 1.0f;
		}
//---------------------------------------------------------------------------
		public MrbData[] GetMrb() {
			return Mrb;
		}
//---------------------------------------------------------------------------
		public MrbMotion[][] GetMotion() {
			// Returns null before OpenEcoMotion has run. Otherwise it copies out only the motion
			// field of each entry, keeping null rows null so the indexes match the input of
			// OpenEcoMotion.
			if (MotionMrb == null){
				return null;
			} else {
				MrbMotion[][] mr	= new MrbMotion[MotionMrb.Length][];
				for (int i = 0; i< MotionMrb.Length; i++) {
					if (MotionMrb[i] != null) {
						mr[i]		= new MrbMotion[MotionMrb[i].Length];
						for (int j = 0; j< MotionMrb[i].Length; j++) {
							mr[i][j]	= MotionMrb[i][j].motion;
						}
					}
				}
				return mr;
			}
		}
//---------------------------------------------------------------------------
		public MrbBone GetBoneData(string boneName) {
			// Searches the parts in slot order from index 2, effect slots included, and returns
			// the first bone whose suffixed name matches exactly. With no match it falls back to
			// the first bone of slot 2, and failing that to a new bone with identity rotation; a
			// caller cannot tell the fallback from a real hit.
			for (int i = 2; i < Mrb.Length; i++) {
				if (Mrb[i] != null) {
					for (int j = 0; j < Mrb[i].boneNum; j++) {
						if (Mrb[i].bone[j].mrbBoneName == boneName) {
							return Mrb[i].bone[j];
						}
					}
				}
			}
			if (Mrb[2] != null && Mrb[2].bone.Length > 0) {
				return Mrb[2].bone[0];
			}
			MrbBone	bone	= new MrbBone();
			bone.Q				= Quaternion.Identity;
			return bone;
		}
//---------------------------------------------------------------------------
		public bool CreateMrb(string fileName, Pmx pmx) {
			// Needs OpenMrb to have filled Mrb[0] first. The PMX must have as many materials and
			// bones as that template, in the same order and with equal names, because each type-1
			// record is rebuilt from the PMX material at the same position. The first mismatch
			// sets errMessage and returns false before anything is written.
			if (Mrb[0].modelNum != pmx.Material.Length) {
				errMessage	= "材質の数が違います。";
				return false;
			}
			for (int i = 0; i < Mrb[0].modelNum; i++) {
				if (Mrb[0].Model[i].ObjName != pmx.Material[i].materialName) {
					errMessage	= "材質名が違います (" + pmx.Material[i].materialName + ")";
					return false;
				}
			}
			if (Mrb[0].boneNum != pmx.Bone.Length) {
				errMessage	= "ボーンの数が違います。";
				return false;
			}
			for (int i = 0; i < Mrb[0].boneNum; i++) {
				if (Mrb[0].bone[i].mrbBoneName != pmx.Bone[i].boneName) {
					errMessage	= "ボーン名が違います (" + pmx.Bone[i].boneName + ")";
					return false;
				}
			}

			// The whole file is built in memory, so the output file is not opened until every
			// record is ready.
			MemoryStream		mr		= new MemoryStream();
			byte[]				bBuf;

			// Header: the 4-byte magic ending in NUL, then the template's version and record
			// count; these are the 12 bytes that OpenMrb checks and reads.
			bBuf					= System.Text.Encoding.Default.GetBytes("MRB\0");
			mr.Write(bBuf, 0, bBuf.Length);

			bBuf					= BitConverter.GetBytes(Mrb[0].Version);
			mr.Write(bBuf, 0, bBuf.Length);
			bBuf					= BitConverter.GetBytes(Mrb[0].DataNum);
			mr.Write(bBuf, 0, bBuf.Length);

			int						modelNum	= 0;
			// Replays the template's record order. Type-1 records are rebuilt from the PMX, taking
			// the template models in turn through modelNum. Types 2 to 5 are the raw record bytes
			// OpenMrb copied, header included, so they go back unchanged; any other type becomes
			// 32 zero bytes.
			for (int i = 0; i < Mrb[0].DataNum; i++) {
				switch(Mrb[0].DataType[i]) {
					case 1:
						bBuf		= CreateModelData(pmx, modelNum);
						mr.Write(bBuf, 0, bBuf.Length);
						modelNum++;
						break;
					case 2:
						mr.Write(Mrb[0].Type2Data, 0, Mrb[0].Type2Data.Length);
						break;
					case 3:
						mr.Write(Mrb[0].Type3Data, 0, Mrb[0].Type3Data.Length);
						break;
					case 4:
						mr.Write(Mrb[0].Type4Data, 0, Mrb[0].Type4Data.Length);
						break;
					case 5:
						mr.Write(Mrb[0].Type5Data, 0, Mrb[0].Type5Data.Length);
						break;
					default:
						bBuf		= new byte[32];
						mr.Write(bBuf, 0, bBuf.Length);
						break;
				}
			}

			bBuf					= mr.ToArray();
			mr.Close();

			// Only a refused access is reported, through a message box and a false result; other
			// I/O exceptions reach the caller.
			try {
				using (FileStream	fs	= new FileStream(fileName, FileMode.Create, FileAccess.Write))
					fs.Write(bBuf, 0, bBuf.Length);
			}
			catch (System.UnauthorizedAccessException) {
				MessageBox.Show("ファイルが出力できませんでした。");
				return false;
			}
			return true;
		}
//---------------------------------------------------------------------------
		private byte[] CreateModelData(Pmx pmx, int modelNum) {
			// Builds one complete type-1 record for template model modelNum from the PMX material
			// at the same index, in the section order and under the flag bits that SetModel reads.
			// The 44-byte header is type 1, the object name padded with NUL to 32 bytes, a size
			// placeholder and the template's DataFlag; the placeholder is patched at the end.
			byte[]		bBuf;
			MemoryStream	mr		= new MemoryStream();

			bBuf					= BitConverter.GetBytes(1);
			mr.Write(bBuf, 0, bBuf.Length);

			// The name must fit in 32 encoded bytes; a longer one gives a negative padding length,
			// and allocating that array throws.
			bBuf					= System.Text.Encoding.Default.GetBytes(Mrb[0].Model[modelNum].ObjName);
			mr.Write(bBuf, 0, bBuf.Length);
			bBuf					= new byte[32 - bBuf.Length];
			mr.Write(bBuf, 0, bBuf.Length);
			// The size placeholder sits at offset 0x24 (4 + 32) and is overwritten with the final
			// record length before returning.
			bBuf					= BitConverter.GetBytes(0);
			mr.Write(bBuf, 0, bBuf.Length);

			bBuf					= BitConverter.GetBytes(Mrb[0].Model[modelNum].DataFlag);
			mr.Write(bBuf, 0, bBuf.Length);

			// pmx.Face is read as one flat list of triangle corners, with each material owning
			// VertexNum consecutive entries, so this material starts after the corners of all
			// earlier ones. For example, earlier materials with 30 and 12 corners put modelNum 2
			// at corner 42.
			int				startVertex		= 0;
			for (int i = 0; i < modelNum; i++) {
				startVertex	+= pmx.Material[i].VertexNum;
			}
			// Only the 0x0001 block fills this list, but the 0x0400 block also reads it for
			// weights, so each stored position keeps its bone weights beside it.
			DataList<VectorAndBone>		vectorData	= new DataList<VectorAndBone>();
			var							vectorIndex	= new List<int>();
			int							vertexIndex;

			// Position section. For each corner, the position and its weights go through
			// vectorData.Add, and the returned index is recorded so the triangle list points at
			// the stored entry. The section is written as count, element size 12 and XYZ floats,
			// then triangle count (corners / 3), element size 6 and one 16-bit index per corner.
			if ((Mrb[0].Model[modelNum].DataFlag & 0x0001) != 0) {
				for (int i = 0; i < pmx.Material[modelNum].VertexNum; i++) {
					vertexIndex		= pmx.Face[i + startVertex];
					VectorAndBone	toData;
					toData.V		= pmx.Vertex[vertexIndex].v;
					toData.BoneWeight	= pmx.Vertex[vertexIndex].BoneWeight;
					int				index	= vectorData.Add(toData);
					vectorIndex.Add(index);
				}

				bBuf				= BitConverter.GetBytes(vectorData.Count);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(12);
				mr.Write(bBuf, 0, bBuf.Length);

				for (int i = 0; i < vectorData.Count; i++) {
					Vector3		toData	= vectorData.Get(i).V;
					bBuf			= BitConverter.GetBytes(toData.X);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf			= BitConverter.GetBytes(toData.Y);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf			= BitConverter.GetBytes(toData.Z);
					mr.Write(bBuf, 0, bBuf.Length);
				}

				bBuf				= BitConverter.GetBytes(vectorIndex.Count / 3);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(6);
				mr.Write(bBuf, 0, bBuf.Length);
				for (int i = 0; i < vectorIndex.Count; i++) {
					bBuf			= BitConverter.GetBytes((short)vectorIndex[i]);
					mr.Write(bBuf, 0, bBuf.Length);
				}
				// Pads the 2-byte index list to a 4-byte boundary. With 9 corners the list is 18
				// bytes, 18 % 4 = 2, so f = 2 zero bytes are added; with 12 corners it is 24
				// bytes, f = 4, and no padding is written.
				int					f	= 4 - ((vectorIndex.Count * 2) % 4);
				if (f != 4) {
					bBuf			= new byte[f];
					mr.Write(bBuf, 0, bBuf.Length);
				}
			}

			// Normal section, laid out like the positions, built from each corner's normal through
			// its own list and indices.
			if ((Mrb[0].Model[modelNum].DataFlag & 0x0004) != 0) {
				DataList<Vector3>	vectorData2	= new DataList<Vector3>();
				var					vectorIndex2	= new List<int>();
				for (int i = 0; i < pmx.Material[modelNum].VertexNum; i++) {
					vertexIndex	= pmx.Face[i + startVertex];
					Vector3			toData	= new Vector3();
					toData			= pmx.Vertex[vertexIndex].n;
					int				index	= vectorData2.Add(toData);
					vectorIndex2.Add(index);
				}

				bBuf				= BitConverter.GetBytes(vectorData2.Count);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(12);
				mr.Write(bBuf, 0, bBuf.Length);

				for (int i = 0; i < vectorData2.Count; i++) {
					Vector3	toData	= vectorData2.Get(i);
					bBuf			= BitConverter.GetBytes(toData.X);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf			= BitConverter.GetBytes(toData.Y);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf			= BitConverter.GetBytes(toData.Z);
					mr.Write(bBuf, 0, bBuf.Length);
				}

				bBuf				= BitConverter.GetBytes(vectorIndex2.Count / 3);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(6);
				mr.Write(bBuf, 0, bBuf.Length);
				for (int i = 0; i < vectorIndex2.Count; i++) {
					bBuf			= BitConverter.GetBytes((short)vectorIndex2[i]);
					mr.Write(bBuf, 0, bBuf.Length);
				}
				int					f	= 4 - ((vectorIndex2.Count * 2) % 4);
				if (f != 4) {
					bBuf			= new byte[f];
					mr.Write(bBuf, 0, bBuf.Length);
				}
			}

			// UV section with the same layout, using 8-byte entries of two floats.
			if ((Mrb[0].Model[modelNum].DataFlag & 0x0010) != 0) {
				DataList<Vector2>	vectorData2	= new DataList<Vector2>();
				var					vectorIndex2	= new List<int>();
				for (int i = 0; i < pmx.Material[modelNum].VertexNum; i++) {
					vertexIndex	= pmx.Face[i + startVertex];
					Vector2			toData	= new Vector2();
					toData			= pmx.Vertex[vertexIndex].uv;
					int				index	= vectorData2.Add(toData);
					vectorIndex2.Add(index);
				}

				bBuf				= BitConverter.GetBytes(vectorData2.Count);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(8);
				mr.Write(bBuf, 0, bBuf.Length);

				for (int i = 0; i < vectorData2.Count; i++) {
					Vector2	toData	= vectorData2.Get(i);
					bBuf			= BitConverter.GetBytes(toData.X);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf			= BitConverter.GetBytes(toData.Y);
					mr.Write(bBuf, 0, bBuf.Length);
				}

				bBuf				= BitConverter.GetBytes(vectorIndex2.Count / 3);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(6);
				mr.Write(bBuf, 0, bBuf.Length);
				for (int i = 0; i < vectorIndex2.Count; i++) {
					bBuf			= BitConverter.GetBytes((short)vectorIndex2[i]);
					mr.Write(bBuf, 0, bBuf.Length);
				}
				int					f	= 4 - ((vectorIndex2.Count * 2) % 4);
				if (f != 4) {
					bBuf			= new byte[f];
					mr.Write(bBuf, 0, bBuf.Length);
				}
			}

			// Declared outside the 0x0040 block because the 0x0080 block writes colorIndex when
			// both flags are set.
			var					aaColor		= new DataList<Vector4>();
			var					colorIndex	= new List<int>();
			int					index2;

			// Colour section. Each corner's addUv is stored as four bytes, each component
			// multiplied by 255 and truncated, so 0.5 becomes 127. No padding is needed because
			// every entry is already 4 bytes.
			if ((Mrb[0].Model[modelNum].DataFlag & 0x0040) != 0) {
				for (int i = 0; i < pmx.Material[modelNum].VertexNum; i++) {
					vertexIndex	= pmx.Face[i + startVertex];
					Vector4			toData	= new Vector4();
					toData			= pmx.Vertex[vertexIndex].addUv;
					index2			= aaColor.Add(toData);
					colorIndex.Add(index2);
				}

				bBuf				= BitConverter.GetBytes(aaColor.Count);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(4);
				mr.Write(bBuf, 0, bBuf.Length);

				for (int i = 0; i < aaColor.Count; i++) {
					Vector4	toData	= aaColor.Get(i);
					bBuf			= new byte[1];
					bBuf[0]			= (byte)(toData.X * 255.0f);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf[0]			= (byte)(toData.Y * 255.0f);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf[0]			= (byte)(toData.Z * 255.0f);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf[0]			= (byte)(toData.W * 255.0f);
					mr.Write(bBuf, 0, bBuf.Length);
				}
			}

			int					f2;
			// Colour index section. With 0x0040 set it writes the indices gathered above, padded
			// to 4 bytes as usual.
			if ((Mrb[0].Model[modelNum].DataFlag & 0x0080) != 0) {
				if ((Mrb[0].Model[modelNum].DataFlag & 0x0040) != 0) {
					bBuf			= BitConverter.GetBytes(colorIndex.Count / 3);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf			= BitConverter.GetBytes(6);
					mr.Write(bBuf, 0, bBuf.Length);
					for (int i = 0; i < colorIndex.Count; i++) {
						bBuf			= BitConverter.GetBytes((short)colorIndex[i]);
						mr.Write(bBuf, 0, bBuf.Length);
					}
					f2				= 4 - ((colorIndex.Count * 2) % 4);
					if (f2 != 4) {
						bBuf			= new byte[f2];
						mr.Write(bBuf, 0, bBuf.Length);
					}
				} else {
					// When 0x0080 is set without 0x0040, an all-zero index list is written after its
					// count and size, one entry for each corner of this material.
					bBuf			= BitConverter.GetBytes(pmx.Material[modelNum].VertexNum / 3);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf			= BitConverter.GetBytes(6);
					mr.Write(bBuf, 0, bBuf.Length);
					for (int i = 0; i < pmx.Material[modelNum].VertexNum; i++) {
						bBuf			= BitConverter.GetBytes((short)0);
						mr.Write(bBuf, 0, bBuf.Length);
					}
					f2				= 4 - ((pmx.Material[modelNum].VertexNum * 2) % 4);
					if (f2 != 4) {
						bBuf			= new byte[f2];
						mr.Write(bBuf, 0, bBuf.Length);
					}
				}
			}

			// Writes one 16-byte element holding the template's DNum and three floats unchanged.
			// SetModel reads the 1 and the 16 as element size then count and skips their product,
			// 16 bytes, after the 8-byte header.
			if ((Mrb[0].Model[modelNum].DataFlag & 0x0100) != 0) {
				bBuf				= BitConverter.GetBytes(1);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(16);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(Mrb[0].Model[modelNum].DNum);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(Mrb[0].Model[modelNum].Dx);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(Mrb[0].Model[modelNum].Dy);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(Mrb[0].Model[modelNum].Dz);
				mr.Write(bBuf, 0, bBuf.Length);
			}

			// aaBoneIndex maps each bone name to its position in the written name table. Only the
			// 0x0200 block fills it, and the 0x0400 block looks names up in it.
			DataList<string>		aaBoneName	= new DataList<string>();
			Dictionary<string, int>	aaBoneIndex	= new Dictionary<string, int>();

			// Bone name section. Every valid bone reference of every corner goes through
			// aaBoneName.Add, and the stored names are joined with a NUL after each one. The
			// header is the byte length followed by 1, which SetModel reads as element size then
			// count, and the table is padded to 4 bytes; a 10-byte table, for example, gets 2 zero
			// bytes.
			if ((Mrb[0].Model[modelNum].DataFlag & 0x0200) != 0) {
				for (int i = 0; i < pmx.Material[modelNum].VertexNum; i++) {
					vertexIndex	= pmx.Face[i + startVertex];
					Pmx.PmxBoneWeight				toData	= pmx.Vertex[vertexIndex].BoneWeight;
					index2			= toData.bone0.index;
					if (index2 != -1) {
						string		boneName	= pmx.Bone[index2].boneName;
						aaBoneName.Add(boneName);
					}
					index2			= toData.bone1.index;
					if (index2 != -1) {
						string		boneName1	= pmx.Bone[index2].boneName;
						aaBoneName.Add(boneName1);
					}
					index2			= toData.bone2.index;
					if (index2 != -1) {
						string		boneName2	= pmx.Bone[index2].boneName;
						aaBoneName.Add(boneName2);
					}
					index2			= toData.bone3.index;
					if (index2 != -1) {
						string		boneName3	= pmx.Bone[index2].boneName;
						aaBoneName.Add(boneName3);
					}
				}
				string				str			= "";
				for (int i = 0; i < aaBoneName.Count; i++) {
					string			boneName	= aaBoneName.Get(i);
					str				= str + boneName + "\0";
					aaBoneIndex[boneName]	= i;
				}
				byte[]				str2	= System.Text.Encoding.Default.GetBytes(str);
				int					strF	= 4 - (str2.Length % 4);
				if (strF == 4) strF = 0;

				bBuf				= BitConverter.GetBytes(str2.Length);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(1);
				mr.Write(bBuf, 0, bBuf.Length);
				mr.Write(str2, 0, str2.Length);
				if (strF != 0) {
					bBuf			= new byte[strF];
					mr.Write(bBuf, 0, bBuf.Length);
				}
			}

			int					f3;
			// Weight section, one 20-byte entry per stored position: four float weights, then four
			// one-byte positions in the bone name table, with 255 for an unused slot, which
			// SetModel's GetBoneName turns back into null. It needs 0x0200 set so that aaBoneIndex
			// holds the names; otherwise the dictionary lookup throws KeyNotFoundException.
			if ((Mrb[0].Model[modelNum].DataFlag & 0x0400) != 0) {
				bBuf				= BitConverter.GetBytes(vectorData.Count);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(20);
				mr.Write(bBuf, 0, bBuf.Length);

				for (int i = 0; i < vectorData.Count; i++) {
					Pmx.PmxBoneWeight	toData	= vectorData.Get(i).BoneWeight;
					bBuf			= BitConverter.GetBytes(toData.weight0);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf			= BitConverter.GetBytes(toData.weight1);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf			= BitConverter.GetBytes(toData.weight2);
					mr.Write(bBuf, 0, bBuf.Length);
					bBuf			= BitConverter.GetBytes(toData.weight3);
					mr.Write(bBuf, 0, bBuf.Length);

					index2			= toData.bone0.index;
					if (index2 != -1) {
						string		boneName	= pmx.Bone[index2].boneName;
						bBuf		= new byte[1];
						bBuf[0]		= (byte)aaBoneIndex[boneName];
						mr.Write(bBuf, 0, bBuf.Length);
					} else {
						bBuf		= new byte[1];
						bBuf[0]		= 255;
						mr.Write(bBuf, 0, bBuf.Length);
					}
					index2			= toData.bone1.index;
					if (index2 != -1) {
						string		boneName	= pmx.Bone[index2].boneName;
						bBuf		= new byte[1];
						bBuf[0]		= (byte)aaBoneIndex[boneName];
						mr.Write(bBuf, 0, bBuf.Length);
					} else {
						bBuf		= new byte[1];
						bBuf[0]		= 255;
						mr.Write(bBuf, 0, bBuf.Length);
					}
					index2			= toData.bone2.index;
					if (index2 != -1) {
						string		boneName	= pmx.Bone[index2].boneName;
						bBuf		= new byte[1];
						bBuf[0]		= (byte)aaBoneIndex[boneName];
						mr.Write(bBuf, 0, bBuf.Length);
					} else {
						bBuf		= new byte[1];
						bBuf[0]		= 255;
						mr.Write(bBuf, 0, bBuf.Length);
					}
					index2			= toData.bone3.index;
					if (index2 != -1) {
						string		boneName	= pmx.Bone[index2].boneName;
						bBuf		= new byte[1];
						bBuf[0]		= (byte)aaBoneIndex[boneName];
						mr.Write(bBuf, 0, bBuf.Length);
					} else {
						bBuf		= new byte[1];
						bBuf[0]		= 255;
						mr.Write(bBuf, 0, bBuf.Length);
					}
				}
			}

			DataList<int>			aaAlpha		= new DataList<int>();
			var						alphaIndex	= new List<int>();
			// Alpha section. Each corner's addUv W is multiplied by 255 and truncated, one byte
			// per stored entry, and the bytes are padded to 4; 5 entries, for example, get f3 = 3
			// padding bytes.
			if ((Mrb[0].Model[modelNum].DataFlag & 0x0800) != 0) {
				for (int i = 0; i < pmx.Material[modelNum].VertexNum; i++) {
					vertexIndex	= pmx.Face[i + startVertex];
					int				toData	= (int)(pmx.Vertex[vertexIndex].addUv.W * 255.0f);
					index2			= aaAlpha.Add(toData);
					alphaIndex.Add(index2);
				}

				bBuf				= BitConverter.GetBytes(aaAlpha.Count);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(1);
				mr.Write(bBuf, 0, bBuf.Length);

				for (int i = 0; i < aaAlpha.Count; i++) {
					int		toData	= aaAlpha.Get(i);
					bBuf			= new byte[1];
					bBuf[0]			= (byte)toData;
					mr.Write(bBuf, 0, bBuf.Length);
				}
				f3				= 4 - (aaAlpha.Count % 4);
				if (f3 != 4) {
					bBuf			= new byte[f3];
					mr.Write(bBuf, 0, bBuf.Length);
				}
			}

			// Alpha index section. It reuses alphaIndex from the 0x0800 block, so with 0x0800
			// clear it writes a count of 0 and no indices.
			if ((Mrb[0].Model[modelNum].DataFlag & 0x1000) != 0) {
				bBuf				= BitConverter.GetBytes(alphaIndex.Count / 3);
				mr.Write(bBuf, 0, bBuf.Length);
				bBuf				= BitConverter.GetBytes(6);
				mr.Write(bBuf, 0, bBuf.Length);
				for (int i = 0; i < alphaIndex.Count; i++) {
					bBuf			= BitConverter.GetBytes((short)alphaIndex[i]);
					mr.Write(bBuf, 0, bBuf.Length);
				}
				f3				= 4 - ((alphaIndex.Count * 2) % 4);
				if (f3 != 4) {
					bBuf			= new byte[f3];
					mr.Write(bBuf, 0, bBuf.Length);
				}
			}

			// Patches the placeholder at 0x24 with the record's total length, header included,
			// which OpenMrb uses as the step to the next record. The seek back to the end only
			// restores the position, since ToArray returns the whole stream either way.
			int		f4, size;
			f4				= (int)mr.Length;
			mr.Seek(0x24, SeekOrigin.Begin);
			size			= f4;
			bBuf			= BitConverter.GetBytes(size);
			mr.Write(bBuf, 0, bBuf.Length);

			mr.Seek(0, SeekOrigin.End);
			return mr.ToArray();
		}
		/// <summary>
		/// Pairs a position with its weights, so the 0x0400 block can write weights in the same
		/// order as the stored positions.
		/// </summary>
		struct VectorAndBone {
			public Vector3				V;
			public	Pmx.PmxBoneWeight	BoneWeight;
		}
//---------------------------------------------------------------------------
		public bool OpenMrb(string fileName) {
			// Loads one MRB file as the template that CreateMrb checks the PMX against and
			// replays. The part array is replaced by a single entry and no attributes are applied,
			// so its models get no material data, scaling 1 and no name suffix.
			errMessage	= "";
			Mrb		= new MrbData[1];
			Mrb[0]	= new MrbData(es);
			byte[] buf	= null;
			try {
				// Any exception while reading is reported in the same way as a missing file.
				buf		= File.ReadAllBytes(fileName);
			} catch {
				buf		= null;
			}
			if (buf == null) {
				errMessage	= errMessage + "Mrbrが見つかりません（" + fileName + "）\r\n";
				return false;
			}
			if (Mrb[0].OpenMrb(buf, fileName, "", 1.0f) == false) {
				errMessage	= errMessage + "Mrbrの読み込みに失敗しました（" + fileName + "）\r\n";
				return false;
			}

			return true;
		}
//---------------------------------------------------------------------------
		public bool OpenEcoModel(string[] csv, float scaling, string path = "") {
			// Loads every part listed in csv, where each entry is a base name for an attribute
			// file with .txt appended; null, empty and "null" entries leave the slot null. csv
			// needs at least 33 entries, because the placement pass below indexes slots up to 32
			// in both halves of the arrays.
			errMessage	= "";
			Attr	= new AttrData[csv.Length * 2];
			for (int i = 0; i < (csv.Length * 2); i++) {
				Attr[i]		= new AttrData();
			}
			// An existing Mrb array is reused as it is; a new two-half array is made only when
			// none exists.
			if (Mrb == null) {
				Mrb		= new MrbData[csv.Length * 2];
			}
			for (int i = 2; i < csv.Length; i++) {
				// Clears this slot's effect entry first, so it stays null unless an effect is
				// loaded or an empty placeholder is made below.
				Mrb[csv.Length + i]	= null;
				string		fileName	= csv[i];
				if (fileName == null || fileName == "" || fileName == "null"){
					Mrb[i]		= null;
				} else {
					Mrb[i]		= new MrbData(es);
					// Attribute files are looked up relative to path, while MRB and effect files
					// below are looked up with an empty path. A missing attribute file leaves
					// Mrb[i] as an empty MrbData with no bones.
					byte[]		buf		= es.ReadEcoFile(fileName + ".txt", path);
					// A missing attribute file is only noted in errMessage, and loading continues.
					// A file that is present but unreadable stops the load.
					if (buf == null) {
						errMessage	= errMessage + "Attrが見つかりません（" + fileName + ".txt）\r\n";
					} else { 
						if (Attr[i].OpenAttr(buf) == false) {
							errMessage	= errMessage + "Attrの読み込みに失敗しました（" + fileName + "）\r\n";
							return false;
						}
						// Slots 5 to 32 get Parent numbers counted from 0 and the name suffixes
						// s00 to s31; slot 7, for example, gets Parent 2 and suffix s02.
						if (i >= 5 && i <= 32) {
							Attr[i].Parent	= i - 5;
						} else {
							Attr[i].Parent	= -1;
						}
						Attr[csv.Length + i].Parent	= -1;
						// The effect's attribute file is named by the number in effectName. A
						// missing effect attribute file is skipped without a message, while a
						// missing or unreadable effect MRB stops the whole load.
						if (IsEffectOn == true && Attr[i].effectName != null) {
							byte[]		buf2	= es.ReadEcoFile(Attr[i].effectName + ".txt", "");
							if (buf2 != null) {
								if (i >= 5 && i <= 32) {
									Attr[csv.Length + i].Parent	= i - 5;
								}
								Attr[csv.Length + i].OpenAttr(buf2);
								Mrb[csv.Length + i]		= new MrbData(es);
								Mrb[csv.Length + i].AttrName	= Attr[i].effectName + ".txt";

								string		mrbFileName	  = Attr[csv.Length + i].getMrbName();
								// SetAttr must run before OpenMrb, so that OpenMrb can match each
								// model name to a material, a texture and a CT name.
								Mrb[csv.Length + i].SetAttr(Attr[csv.Length + i].getMaterialName(), Attr[csv.Length + i].getCtName(), Attr[csv.Length + i].getTexName(), Attr[csv.Length + i].getMaterial());
								string	subName	= "";
								// Effect bones and models take the slot suffix in slots 5 to 32
								// and _effect elsewhere, which keeps their names apart from the
								// main part's.
								if (i >= 5 && i <= 32) {
									subName	= "s" + (i - 5).ToString("00");
								} else {
									subName	= "_effect";
								}

								byte[]		bMrBuf		= es.ReadEcoFile(mrbFileName, "");
								if (bMrBuf == null){
									errMessage	= errMessage + "Mrbrが見つかりません（" + mrbFileName + "）\r\n";
									return false;
								}
								if (Mrb[csv.Length + i].OpenMrb(bMrBuf, mrbFileName, subName, 1.0f) == false) {
									errMessage	= errMessage + "Mrbrの読み込みに失敗しました（" + mrbFileName + "）\r\n";
									return false;
								}
							}
						} else {
							Mrb[csv.Length + i]		= new MrbData(es);
						}

						Mrb[i].AttrName	= fileName + ".txt";
						// The MRB file name comes from the attribute record.
						Mrb[i].MrbName	= Attr[i].getMrbName();
						Mrb[i].SetAttr(Attr[i].getMaterialName(), Attr[i].getCtName(), Attr[i].getTexName(), Attr[i].getMaterial());
						string		subName2	= "";
						if (i >= 5 && i <= 32) {
							subName2	= "s" + (i - 5).ToString("00");
						}
						byte[]		bBuf	= es.ReadEcoFile(Mrb[i].MrbName, "");
						if (bBuf == null) {
							errMessage	= errMessage + "Mrbrが見つかりません（" + Mrb[i].MrbName + "）\r\n";
							return false;
						}
						// Only main parts get the caller's scaling; effect parts are read at scale
						// 1.
						if (Mrb[i].OpenMrb(bBuf, Mrb[i].MrbName, subName2, scaling) == false) {
							errMessage	= errMessage + "Mrbrの読み込みに失敗しました（" + Mrb[i].MrbName + "）\r\n";
							return false;
						}
					}
				}
			}
			// Placement pass: main parts in slots 5 to 32, then effects in slots 2 to 32, are
			// moved onto an anchor bone. Empty or boneless slots are left as they are.
			int		loopNum;
			for (int i = 0; i <= 1; i++) {
				if (i == 0) {
					loopNum		= 5;
				} else {
					loopNum		= 2;
				}
				for (int j = loopNum; j <= 32; j++) {
					int		k	= j + (i * csv.Length);
					if (Mrb[k] == null || Mrb[k].boneNum == 0) {

					} else {
						string	name	= "";
						Vector3	addVec	= Vector3.Zero;
						// A main part is anchored on the bone named by its suffix, for example
						// s03. If its own second bone carries the suffix twice, as in s03s03, that
						// bone's position is subtracted so the bone lands on the anchor.
						if (i == 0) {
							name		= "s" + (j - 5).ToString("00");
							if (Mrb[j].bone.Length > 1 && Mrb[j].bone[1].mrbBoneName == (name + name)) {
								addVec	= Vector3.Zero - Mrb[j].bone[1].V;
							} 
						} else {
							// The effect of slot 2 is anchored on osroot and its root bone is
							// given a new parent name: a fixed name for one attribute file,
							// otherwise the main part's second bone, or empty when there is none.
							if (j == 2) {
								name	= "osroot";
								string		attr	= Mrb[k].AttrName;
								if (attr == "7883.txt") {
									Mrb[k].bone[0].ParentName	= "glass_L";
								} else {
									if (Mrb[j].bone.Length > 1) {
										Mrb[k].bone[0].ParentName	= Mrb[j].bone[1].mrbBoneName;
									} else {
										Mrb[k].bone[0].ParentName	= "";
									}
								}
							} else {
								// Other effects anchor on the second bone of their main part; when
								// that part has fewer than two bones the name stays empty.
								if (Mrb[j].bone.Length > 1) {
									name		= Mrb[j].bone[1].mrbBoneName;
								}
							}
						}
						// The anchor's position becomes the offset for every bone and vertex of
						// this part; its scale is used only in the s25 case.
						MrbBone	eBone	= GetBoneData(name);
						Vector3	eV		= eBone.V + addVec;
						Vector3	eS		= eBone.S;
						Matrix	mat		= Matrix.Identity;
						Matrix	mat2	= Matrix.Identity;
						// Anchors s10 and s02s02 turn vertices and normals about Y by 180 and 90
						// degrees. s25 scales vertices by the anchor's scale but leaves normals as
						// they are. Bones are only moved, never rotated or scaled.
						switch (name) {
							case "s10":
								mat		= Matrix.RotationY((float)Math.PI);
								mat2	= mat;
								break;
							case "s02s02":
								mat		= Matrix.RotationY((float)Math.PI / 2.0f);
								mat2	= mat;
								break;
							case "s25":
								mat		= Matrix.Scaling(eS);
								break;
						}
						for (int l	= 0; l < Mrb[k].boneNum; l++) {
							Mrb[k].bone[l].V	= Mrb[k].bone[l].V + eV;
						}
						for (int l = 0; l < Mrb[k].modelNum; l++) {
							for (int m = 0; m < Mrb[k].Model[l].VertexNum; m++) {
								// Each vertex is transformed first and offset afterwards, so the
								// rotation or scale acts about the part's own origin.
								Mrb[k].Model[l].V[m]	= Vector3.TransformCoordinate(Mrb[k].Model[l].V[m], mat) + eV;
							}
							for (int m = 0; m < Mrb[k].Model[l].NormalNum; m++) {
								Mrb[k].Model[l].N[m]	= Vector3.TransformNormal(Mrb[k].Model[l].N[m], mat2);
							}
						}
					}
				}
			}
			return true;
		}
//---------------------------------------------------------------------------
		public bool OpenEcoMotion(Motion[][] m, float scaling) {
			// Builds MotionMrb with the same shape as m. A file that ReadEcoFile cannot find
			// leaves an empty MrbData with a default motion in its place. The first file that
			// fails to parse returns false at once, and later entries are not read.
			MotionMrb			= null;
			MotionMrb			= new MrbData[m.Length][];
			byte[]		buf;
			for (int i = 0; i < m.Length; i++) {
				if (m[i] != null) {
					MotionMrb[i]		= new MrbData[m[i].Length];
					for (int j = 0; j < m[i].Length; j++) {
						MotionMrb[i][j]	= new MrbData(es);
						buf				= es.ReadEcoFile(m[i][j].motion, "");
						if (buf != null) {
							if (MotionMrb[i][j].OpenMrb(buf, m[i][j].motion, m[i][j].subName, scaling) == false) {
								return false;
							}
							// Records the motion file name on the parsed motion.
							MotionMrb[i][j].motion.motionName	= m[i][j].motion;
						}
					}
				}
			}
			return true;
		}
//---------------------------------------------------------------------------
		public String[] GetTexName() {
			// Two passes over the parts from slot 2: the first adds up each part's count of
			// distinct textures to size the array, and the second copies the names in slot order.
			// Names are de-duplicated only within a part, so a texture used by two parts appears
			// twice.
			String[]	names	= null;
			int			len		= 0;
			for (int i = 2; i < Mrb.Length; i++) {
				if (Mrb[i] != null) {
					len	+= Mrb[i].GetTextureNum();
				}
			}
			names	= new String[len];
			len		= 0;
			for (int i = 2; i < Mrb.Length; i++) {
				if (Mrb[i] != null) {
					String[]	texName	= Mrb[i].GetTexName();
					if (texName != null) {
						int			li	= texName.Length;
						for (int j = 0; j < li; j++) {
							names[len]	= texName[j];
							len++;
						}
					}
				}
			}
			return names;
		}
//---------------------------------------------------------------------------
		public class AttrData {
			public string[]				texName;
			public string[]				materialName;
			public string[]				ctName;
			public SharpDX.Direct3D9.Material[]	material;
			public string				mrbName;
			public string				effectName;
			public int					Parent;

			/// <summary>
			/// The defaults are empty arrays, empty names and Parent -1, so an entry whose file was
			/// never read can still be passed around.
			/// </summary>
			public AttrData() {
				texName			= new string[0];
				materialName	= new string[0];
				ctName			= new string[0];
				mrbName			= "";
				effectName		= "";
				material		= new SharpDX.Direct3D9.Material[0];
				Parent			= -1;
			}
			public bool OpenAttr(byte[] aBuf) {
				int		c, strPtr;
				int		ptr;
				byte[]	sBuf	= new byte[200];

				ptr		= 0;
				// The file must hold at least the 18-byte header and start with the int 4. The int
				// at offset 8 gives the position of the NUL-terminated MRB name.
				if (aBuf.Length < 18 || BitConverter.ToInt32(aBuf, 0) != 4) {
					return false;
				}
				// モデル名
				ptr		= BitConverter.ToInt32(aBuf, ptr + 8);
				for  (int i = 0;i < 100;i++) {
					byte	b;
					if ((ptr + i) < 0 || (ptr + i) >= aBuf.Length) {
						b	= 0;
						i--;
					} else {
						b	= aBuf[ptr + i];
					}
					if (b == 0) {
						if (i > 0) {
							mrbName	= System.Text.Encoding.GetEncoding("Shift_JIS").GetString(aBuf, ptr, i);
							break;
						}
						break;
					}
				}
				// A non-zero 16-bit value at offset 16 names the effect attribute file by its
				// decimal text; zero means no effect and leaves effectName null.
				c		= BitConverter.ToUInt16(aBuf, 16);
				if (c != 0) {
					effectName	= c.ToString();
				} else {
					effectName	= null;
				}

				// 材料数
				c		= BitConverter.ToInt32(aBuf, 12);
				// The material count at offset 12 is rejected when it is negative or above (length
				// - 18) / 120, which bounds the arrays allocated next.
				if (c < 0 || c > (aBuf.Length - 18) / 120) {
					return false;
				}
				// Material records start right after the header, at 18. Each one begins with three
				// int offsets to the material name, CT name and texture name strings, which may
				// lie anywhere in the buffer.
				ptr		= 16 + 2;
				materialName	= new string[c];
				ctName			= new string[c];
				texName			= new string[c];
				material		= new SharpDX.Direct3D9.Material[c];
				for (int j = 0;j < c;j++) {
					strPtr		= BitConverter.ToInt32(aBuf, ptr);
					materialName[j]		= null;
					// Reads at most 100 bytes up to a NUL and treats bytes outside the buffer as
					// NUL. An empty string, or no NUL within 100 bytes, leaves the default.
					for  (int i = 0;i < 100;i++) {
						byte	b;
						if ((strPtr + i) < 0 || (strPtr + i) >= aBuf.Length) {
							b	= 0;
						} else {
							b	= aBuf[strPtr + i];
						}
						if (b == 0) {
							if (i == 0) {
								break;
							}
							materialName[j]		= System.Text.Encoding.GetEncoding("Shift_JIS").GetString(aBuf, strPtr, i);
							break;
						}
					}
					strPtr		= BitConverter.ToInt32(aBuf, ptr + 4);
					// The CT name defaults to Alph_Vcolor3.CT when the string is empty or has no
					// NUL within 100 bytes, and double quotes are removed from a name that is
					// read.
					ctName[j]			= "Alph_Vcolor3.CT";
					for  (int i = 0;i < 100;i++) {
						byte	b;
						if ((strPtr + i) < 0 || (strPtr + i) >= aBuf.Length) {
							b	= 0;
						} else {
							b	= aBuf[strPtr + i];
						}
						if (b == 0) {
							if (i == 0) {
								break;
							}
							ctName[j]		= System.Text.Encoding.GetEncoding("Shift_JIS").GetString(aBuf, strPtr, i);
							ctName[j]		= ctName[j].Replace("\"", "");
							break;
						}
					}
					strPtr		= BitConverter.ToInt32(aBuf, ptr + 8);
					texName[j]			= null;
					for  (int i = 0;i < 100;i++) {
						byte	b;
						if ((strPtr + i) < 0 || (strPtr + i) >= aBuf.Length) {
							b	= 0;
						} else {
							b	= aBuf[strPtr + i];
						}
						if (b == 0) {
							if (i == 0) {
								break;
							}
							texName[j]		= System.Text.Encoding.GetEncoding("Shift_JIS").GetString(aBuf, strPtr, i);
							break;
						}
					}
					// The colours sit 56 bytes into the record as four Color4 values of four
					// floats each: diffuse, ambient, specular and emissive. The 69 bytes added
					// afterwards make a stride of 125 bytes per material.
					ptr			= ptr + 56;

					material[j].Diffuse		= new Color4(BitConverter.ToSingle(aBuf, ptr), BitConverter.ToSingle(aBuf, ptr+4), BitConverter.ToSingle(aBuf, ptr+8), BitConverter.ToSingle(aBuf, ptr+12));
					material[j].Ambient		= new Color4(BitConverter.ToSingle(aBuf, ptr+16), BitConverter.ToSingle(aBuf, ptr+20), BitConverter.ToSingle(aBuf, ptr+24), BitConverter.ToSingle(aBuf, ptr+28));
					material[j].Specular	= new Color4(BitConverter.ToSingle(aBuf, ptr+32), BitConverter.ToSingle(aBuf, ptr+36), BitConverter.ToSingle(aBuf, ptr+40), BitConverter.ToSingle(aBuf, ptr+44));
					material[j].Emissive	= new Color4(BitConverter.ToSingle(aBuf, ptr+48), BitConverter.ToSingle(aBuf, ptr+52), BitConverter.ToSingle(aBuf, ptr+56), BitConverter.ToSingle(aBuf, ptr+60));
					ptr			= ptr + 69;
				}
				return true;
			}
			public string getMrbName() {
				return mrbName;
			}
			public string[] getTexName() {
				return texName;
			}
			public string[] getMaterialName() {
				return materialName;
			}
			public string[] getCtName() {
				return ctName;
			}
			public SharpDX.Direct3D9.Material[] getMaterial() {
				return material;
			}
		}
//---------------------------------------------------------------------------
		public class MrbData {
			/// <summary>
			/// Parses one MRB buffer into bones, models and a motion, and keeps untouched copies of
			/// record types 2 to 5; es resolves each model's full path from its file name.
			/// </summary>
			private EcoSearch				es;

			public string					AttrName;
			public string					MrbName;

			public int						Version;
			public int						DataNum;	
			/// <summary>
			/// DataType and DataFlag hold each record's type and flag word in file order; CreateMrb
			/// walks this list when writing.
			/// </summary>
			public int[]					DataType;	
			public int[]					DataFlag;	
			public int						boneNum;
			public MrbBone[]			bone;
			public int					modelNum;
			public MrbModel[]			Model;
			/// <summary>
			/// Replaced by SetMotion when a type-3 record is read; otherwise it stays the default
			/// set in the constructor.
			/// </summary>
			public MrbMotion			motion;
			/// <summary>
			/// Whole records, 44-byte header included, copied so they can be written back verbatim.
			/// </summary>
			public byte[]				Type2Data;
			public byte[]				Type3Data;
			public byte[]				Type4Data;
			public byte[]				Type5Data;

			public	string[]							materialName;
			public	string[]							ctName;
			public	string[]							texName;
			public	SharpDX.Direct3D9.Material[]		material;
			/// <summary>
			/// Distinct texture names built by SetAttr. It stays null until SetAttr runs, and until
			/// then GetTexName and GetTextureNum report none.
			/// </summary>
			public  List<string>						texNameChk;
			/// <summary>
			/// Default material given to models whose name matches no attribute material.
			/// </summary>
			private SharpDX.Direct3D9.Material			materialDummy;

			public MrbData(EcoSearch _es) {
				es					= _es;
				bone				= new MrbBone[0];
				Model				= new MrbModel[0];
				motion				= new MrbMotion();
				materialName		= new string[0];
				ctName				= new string[0];
				texName				= new string[0];
				material			= new SharpDX.Direct3D9.Material[0];
			}

			/// <summary>
			/// Stores the attribute arrays that OpenMrb looks up by model name, and builds
			/// texNameChk with each texture name once, in first-seen order; for example a, b, a
			/// gives a, b.
			/// </summary>
			public void SetAttr(string[] mn, string[] cn, string[] tn, SharpDX.Direct3D9.Material[] mat) {
				materialName	= mn;
				texName			= tn;
				ctName			= cn;
				material		= mat;

				texNameChk		= new List<string>();
				for (int i = 0; i < texName.Length; i++) {
					int		f	= 0;
					if (texNameChk.Count == 0) {
						texNameChk.Add(texName[i]);
					}
					for (int j = 0; j < texNameChk.Count; j++) {
						if (texName[i] != null && texName[i].CompareTo(texNameChk[j]) == 0) {
							f++;
						}
					}
					if (f == 0) {
						texNameChk.Add(texName[i]);
					}
				}
			}
			/// <summary>
			/// Spaces are removed from the query only, then the first exact match by CompareTo is
			/// returned. Returns -1 when nothing matches or when there are no names.
			/// </summary>
			public int returnMaterialxIndex(string mn) {
				if (materialName == null) {
					return -1;
				}

				mn	= mn.Replace(" ", "");
				for (int i = 0; i < materialName.Length; i++) {
					if (mn.CompareTo(materialName[i]) == 0) {
						return i;
					}
				}
				return -1;
			}
			/// <summary>
			/// Finds the material by name and returns its texture as stored in texNameChk, or null
			/// when either the material or its texture is unknown.
			/// </summary>
			public string returnTexName(string mn) {
				int		i = 0;
				for (; i < materialName.Length; i++) {
					if (mn.CompareTo(materialName[i]) == 0) {
						break;
					}
				}
				if (i == materialName.Length) {
					return null;
				}
				string		tn = texName[i];
				for (int j = 0; j < texNameChk.Count; j++) {
					if (tn != null && tn.CompareTo(texNameChk[j]) == 0) {
						return texNameChk[j];
					}
				}
				return null;
			}
			/// <summary>
			/// A plain index into texName, with no range check.
			/// </summary>
			public string returnTexName(int _modelNum) {
				return texName[_modelNum];
			}
			public String[] GetTexName() {
				if (texNameChk == null) {
					return null;
				}
				String[]	ret	= new string[texNameChk.Count];
				for (int i = 0; i < texNameChk.Count; i++) {
					ret[i]		= texNameChk[i];
				}
				return ret;
			}
			/// <summary>
			/// Number of distinct texture names, or 0 when SetAttr never ran.
			/// </summary>
			public int GetTextureNum() {
				if (texNameChk == null) {
					return 0;
				}
				String[]	ret	= new String[texNameChk.Count];
				for (int i = 0; i < texNameChk.Count; i++) {
					ret[i]		= texNameChk[i];
				}
				return ret.Length;
			}
			/// <summary>
			/// 255 in a weight entry marks an unused bone slot; any other value indexes this
			/// model's bone name table.
			/// </summary>
			private string GetBoneName(int modelNum_, int index) {
				if (index == 255) {
					return null;
				}
				return Model[modelNum_].BoneName[index];
			}
			public bool OpenMrb(byte[] mBuf, string thisName, string subName, float scaling = 1.0f) {
				int		size;
				int		ptr;
				int		f;

				// Checks the MRB magic, and checks that DataNum records of at least 4 bytes each
				// could fit after the 12-byte header; a failure returns before any arrays are
				// replaced.
				ptr			= 0;
				if (mBuf.Length < 12 || mBuf[0] != 'M' || mBuf[1] != 'R' || mBuf[2] != 'B' || mBuf[3] != 0) {
					return false;
				}
				Version		= BitConverter.ToInt32(mBuf, 4);
				DataNum		= BitConverter.ToInt32(mBuf, 8);
				if (DataNum < 0 || DataNum > (mBuf.Length - 12) / 4) {
					return false;
				}

				modelNum	= 0;
				boneNum		= 0;
				Model		= new MrbModel[DataNum];
				DataType	= new int[DataNum];
				DataFlag	= new int[DataNum];
				ptr			= 12;
				try {
					// Each record starts with a 44-byte header: type at +0, a NUL-terminated name
					// in the 32 bytes at +4, the total record size at +36 and flags at +40, with
					// the payload at +44. The size, header included, moves ptr to the next record,
					// so every record must report its true length.
					for (int i = 0; i < DataNum; i++) {
						DataType[i]		= BitConverter.ToInt32(mBuf, ptr);
						string	name	= "";
						// A name with no NUL in its 32 bytes stays empty; setting f to 32 ends the
						// loop at the first NUL.
						for (f = 0; f < 32; f++) {
							if (mBuf[ptr + 4 + f] == 0) {
								name	= System.Text.Encoding.GetEncoding("Shift_JIS").GetString(mBuf, ptr + 4, f);
								f	= 32;
							}
						}
						// A zero first byte of the type field also blanks the name.
						if (mBuf[ptr] == 0) {
							name		= "";
						}
						size			= BitConverter.ToInt32(mBuf, ptr + 36);
						DataFlag[i]		= BitConverter.ToInt32(mBuf, ptr + 40);
						// The whole record must lie inside the buffer before any of it is copied
						// or parsed.
						CheckCount(mBuf, ptr, size, 1);

						switch(DataType[i]) {
							case 2:
								Type2Data	= new byte[size];
								Array.Copy(mBuf, ptr, Type2Data, 0, size);
								SetBone(mBuf, ptr + 44, subName, scaling);
								break;
							// Model[modelNum] must exist before SetModel runs, because SetModel
							// fills the entry at the current modelNum. The counter advances
							// afterwards, so models keep file order.
							case 1:
								Model[modelNum]	= new MrbModel();
								Model[modelNum].MrbName	= thisName;
								Model[modelNum].Path	= es.GetFullPath(thisName);
								Model[modelNum].ObjName	= name;
								Model[modelNum].DataType	= DataType[i];
								// Material data comes from SetAttr's arrays, so it is attached
								// only when SetAttr ran before this call.
								int	mn	= returnMaterialxIndex(name);
								if (mn == -1) {
									Model[modelNum].ctName		= "";
									Model[modelNum].texName		= "";
									Model[modelNum].material	= materialDummy;
								} else {
									Model[modelNum].ctName		= ctName[mn];
									Model[modelNum].texName		= texName[mn];
									Model[modelNum].material	= material[mn];
								}
								SetModel(mBuf, ptr + 44, name, DataFlag[i], subName, scaling);
								modelNum++;
								break;
							case 3:
								Type3Data	= new byte[size];
								Array.Copy(mBuf, ptr, Type3Data, 0, size);
								SetMotion(mBuf, ptr + 44, DataFlag[i], subName, scaling);
								break;
							case 4:
								Type4Data	= new byte[size];
								Array.Copy(mBuf, ptr, Type4Data, 0, size);
								break;
							case 5:
								Type5Data	= new byte[size];
								Array.Copy(mBuf, ptr, Type5Data, 0, size);
								break;
						}
						ptr		= ptr + size;
					}
				}
				catch (InvalidDataException) {
					return false;
				}
				catch (ArgumentException) {
					return false;
				}
				catch (IndexOutOfRangeException) {
					return false;
				}
				catch (OverflowException) {
					return false;
				}

				// Every model gets CT data: loaded by name through MainForm.Ct, or an empty CtData
				// when the name is null.
				for (int	i = 0; i < modelNum; i++) {
					if (Model[i].ctName != null) {
						Model[i].Ct	= MainForm.Ct.OpenCtData(Model[i].ctName);
					} else {
						Model[i].Ct	= new CtData();
					}
				}

				return true;
			}
			/// <summary>
			/// Reads one type-1 payload section by section in a fixed order. Each section is an int
			/// count, then an int element size that is skipped because the section fixes its own
			/// size, then the data. Index sections hold triangles of three 16-bit values, and p is
			/// advanced to a multiple of 4 after them. Optional sections missing from dataflag get
			/// defaults, so every model has colour, alpha, bone and weight data.
			/// </summary>
			public void SetModel(byte[] mBuf, int p, string name, int dataflag, string subName, float scaling) {
				int		num, size;
				int		f;

				Model[modelNum].DataFlag	= dataflag;
				Model[modelNum].ObjName		= name;

				num							= BitConverter.ToInt32(mBuf, p);
				Model[modelNum].VertexNum	= num;
				p							= p + 8;
				CheckCount(mBuf, p, num, 12);
				Model[modelNum].V			= new Vector3[num];
				Model[modelNum].uv			= new Uv[num];
				Model[modelNum].N			= new Vector3[num];
				for (int i = 0; i < num; i++) {
					Model[modelNum].V[i].X		= BitConverter.ToSingle(mBuf, p);
					Model[modelNum].V[i].Y		= BitConverter.ToSingle(mBuf, p + 4);
					Model[modelNum].V[i].Z		= BitConverter.ToSingle(mBuf, p + 8);
					p							= p + 12;
				}

				// FaceNum counts triangles of six bytes each. For example, 4 triangles take 24
				// bytes and need no padding, while 3 take 18 bytes and skip 2 more.
				num							= BitConverter.ToInt32(mBuf, p + 0);
				Model[modelNum].FaceNum		= num;
				p							+= 8;
				CheckCount(mBuf, p, num, 6);
				Model[modelNum].FaceIndex	= new int[num,3];
				for (int i = 0; i < num; i++) {
					Model[modelNum].FaceIndex[i,0]	= BitConverter.ToInt16(mBuf, p + 0);
					Model[modelNum].FaceIndex[i,1]	= BitConverter.ToInt16(mBuf, p + 2);
					Model[modelNum].FaceIndex[i,2]	= BitConverter.ToInt16(mBuf, p + 4);
					p							+= 6;
				}
				f						= p % 4;
				if (f != 0) {
					p							+= 4 - f;
				}

				num							= BitConverter.ToInt32(mBuf, p);
				Model[modelNum].NormalNum	= num;
				p							+= 8;
				CheckCount(mBuf, p, num, 12);
				Model[modelNum].N			= new Vector3[num];
				for (int i = 0; i < num; i++) {
					Model[modelNum].N[i].X	= BitConverter.ToSingle(mBuf, p);
					Model[modelNum].N[i].Y	= BitConverter.ToSingle(mBuf, p + 4);
					Model[modelNum].N[i].Z	= BitConverter.ToSingle(mBuf, p + 8);
					p						+= 12;
				}

				num							= BitConverter.ToInt32(mBuf, p);
				Model[modelNum].NormalFaceNum	= num;
				p							+= 8;
				CheckCount(mBuf, p, num, 6);
				Model[modelNum].NormalIndex	= new int[num,3];
				for (int i = 0; i < num; i++) {
					Model[modelNum].NormalIndex[i,0]	= BitConverter.ToInt16(mBuf, p + 0);
					Model[modelNum].NormalIndex[i,1]	= BitConverter.ToInt16(mBuf, p + 2);
					Model[modelNum].NormalIndex[i,2]	= BitConverter.ToInt16(mBuf, p + 4);
					p							+= 6;
				}
				f						= p % 4;
				if (f != 0) {
					p							+= 4 - f;
				}

				num							= BitConverter.ToInt32(mBuf, p);
				Model[modelNum].UvNum		= num;
				p							+= 8;
				CheckCount(mBuf, p, num, 8);
				Model[modelNum].uv			= new Uv[num];
				for (int i = 0; i < num; i++) {
					Model[modelNum].uv[i].u	= BitConverter.ToSingle(mBuf, p);
					Model[modelNum].uv[i].v	= BitConverter.ToSingle(mBuf, p + 4);
					p						+= 8;
				}

				num							= BitConverter.ToInt32(mBuf, p);
				Model[modelNum].UvFaceNum	= num;
				p							+= 8;
				CheckCount(mBuf, p, num, 6);
				Model[modelNum].UvIndex		= new int[num,3];
				for (int i = 0; i < num; i++) {
					Model[modelNum].UvIndex[i,0]	= BitConverter.ToInt16(mBuf, p + 0);
					Model[modelNum].UvIndex[i,1]	= BitConverter.ToInt16(mBuf, p + 2);
					Model[modelNum].UvIndex[i,2]	= BitConverter.ToInt16(mBuf, p + 4);
					p							+= 6;
				}
				f						= p % 4;
				if (f != 0) {
					p							+= 4 - f;
				}

				// Colour entries are four bytes, but only red, green and blue are read; alpha is
				// always set to 255 here.
				if ((dataflag & 0x0040) != 0) {
					num							= BitConverter.ToInt32(mBuf, p);
					size						= BitConverter.ToInt32(mBuf, p + 4);
					p							+= 8;
					CheckCount(mBuf, p, num, 4);
					Model[modelNum].Color		= new Rgba[num];
					for (int i = 0; i < num; i++) {
						Model[modelNum].Color[i].red	= mBuf[p + 0];
						Model[modelNum].Color[i].green	= mBuf[p + 1];
						Model[modelNum].Color[i].blue	= mBuf[p + 2];
						Model[modelNum].Color[i].alpha	= 255;

						p						+= 4;
					}
				} else {
					Model[modelNum].Color		= new Rgba[1];
					Model[modelNum].Color[0].red	= 255;
					Model[modelNum].Color[0].green	= 255;
					Model[modelNum].Color[0].blue	= 255;
					Model[modelNum].Color[0].alpha	= 255;
				}

				if ((dataflag & 0x0080) != 0) {
					num							= BitConverter.ToInt32(mBuf, p);
					size						= BitConverter.ToInt32(mBuf, p + 4);
					p							+= 8;
					CheckCount(mBuf, p, num, 6);
					Model[modelNum].ColorIndex	= new int[num,3];
					for (int i = 0; i < num; i++) {
						// When only the single default colour exists, the stored indices are
						// skipped and zeros are used, so no index points past it.
						if (Model[modelNum].Color.Length == 1) {
							Model[modelNum].ColorIndex[i,0]	= 0;
							Model[modelNum].ColorIndex[i,1]	= 0;
							Model[modelNum].ColorIndex[i,2]	= 0;
						} else {
							Model[modelNum].ColorIndex[i,0]	= BitConverter.ToInt16(mBuf, p + 0);
							Model[modelNum].ColorIndex[i,1]	= BitConverter.ToInt16(mBuf, p + 2);
							Model[modelNum].ColorIndex[i,2]	= BitConverter.ToInt16(mBuf, p + 4);
						}
						p						+= 6;
					}
					f						= p % 4;
					if (f != 0) {
						p							+= 4 - f;
					}
				} else {
					num										= Model[modelNum].FaceNum;
					Model[modelNum].ColorIndex				= new int[num,3];
					for (int i = 0; i < num; i++) {
						Model[modelNum].ColorIndex[i,0]	= 0;
						Model[modelNum].ColorIndex[i,1]	= 0;
						Model[modelNum].ColorIndex[i,2]	= 0;
					}
				}

				// This section's header is element size then count, the reverse of the others.
				// DNum and the three floats sit right after the header, and the section is skipped
				// as size times count bytes.
				if ((dataflag & 0x0100) != 0) {
					size							= BitConverter.ToInt32(mBuf, p);
					num								= BitConverter.ToInt32(mBuf, p + 4);
					Model[modelNum].DNum			= BitConverter.ToInt32(mBuf, p + 8);
					Model[modelNum].Dx				= BitConverter.ToSingle(mBuf, p + 12);
					Model[modelNum].Dy				= BitConverter.ToSingle(mBuf, p + 16);
					Model[modelNum].Dz				= BitConverter.ToSingle(mBuf, p + 20);
					p								+= 8;
					CheckCount(mBuf, p, num, size);
					p								+= size * num;
				}

				// Bone name table: size times count bytes, padded to 4, split at each NUL with
				// empty pieces dropped, and the suffix appended to each name; X in a part with
				// suffix s03 becomes Xs03. Without this section the only bone is osroot plus the
				// suffix.
				if ((dataflag & 0x0200) != 0) {
					size							= BitConverter.ToInt32(mBuf, p + 0);
					num								= BitConverter.ToInt32(mBuf, p + 4);
					p								+= 8;
					CheckCount(mBuf, p, num, size);
					byte[]			strBuf;
					int					total	= size * num;
					List<string>	aaBoneName	= new List<string>();
					f								= total % 4;
					if (f != 0) {
						total						+= 4 - f;
					}
					strBuf						= new byte[total];
					Array.Copy(mBuf, p, strBuf, 0, total);
					string		str;
					int			now		= 0;
					int			markPos	= 0;
					for (int i = 0; i < total; i++) {
						if (strBuf[i] == 0) {
							now		= i - markPos;
							if (now != 0) {
								str				= System.Text.Encoding.GetEncoding("Shift_JIS").GetString(strBuf, markPos, now);
								str				+= subName;
								aaBoneName.Add(str);
							}
							markPos	= i + 1;
						}
					}
					Model[modelNum].BoneName	= aaBoneName.ToArray();
					Model[modelNum].BoneNum		= Model[modelNum].BoneName.Length;
					p						+= total;
				} else {
					Model[modelNum].BoneName	= new String[1];
					Model[modelNum].BoneName[0]	= "osroot" + subName;
					Model[modelNum].BoneNum		= 1;
				}

				// Weight entries are 20 bytes: four floats and four one-byte bone slots. A first
				// weight of exactly 0 is read as 1, and an unused first slot is bound to osroot
				// plus the suffix, while unused later slots stay null.
				if ((dataflag & 0x0400) != 0) {
					num							= BitConverter.ToInt32(mBuf, p);
					size						= BitConverter.ToInt32(mBuf, p + 4);
					p							+= 8;
					CheckCount(mBuf, p, num, 20);
					Model[modelNum].Anc			= new MrbBoneWeight[num];
					for (int i = 0; i < num; i++) {
						int			en;
						float		w0;
						w0		= BitConverter.ToSingle(mBuf, p + 0);
						if (w0 == 0) {
							Model[modelNum].Anc[i].Weight0	= 1.0f;
						} else {
							Model[modelNum].Anc[i].Weight0	= w0;
						}
						Model[modelNum].Anc[i].Weight1	= BitConverter.ToSingle(mBuf, p + 4);
						Model[modelNum].Anc[i].Weight2	= BitConverter.ToSingle(mBuf, p + 8);
						Model[modelNum].Anc[i].Weight3	= BitConverter.ToSingle(mBuf, p + 12);

						en							= mBuf[p + 16];
						string		boneName		= GetBoneName(modelNum, en);
						if (boneName == null) {
							boneName	= "osroot" + subName;
						}
						Model[modelNum].Anc[i].Name0	= boneName;
						en							= mBuf[p + 17];
						boneName	= GetBoneName(modelNum, en);
						Model[modelNum].Anc[i].Name1	= boneName;
						en							= mBuf[p + 18];
						boneName	= GetBoneName(modelNum, en);
						Model[modelNum].Anc[i].Name2	= boneName;
						en							= mBuf[p + 19];
						boneName	= GetBoneName(modelNum, en);
						Model[modelNum].Anc[i].Name3	= boneName;
						p							+= 20;
					}
				} else {
					Model[modelNum].Anc			= new MrbBoneWeight[Model[modelNum].VertexNum];
					for (int i = 0; i < Model[modelNum].VertexNum; i++) {
						Model[modelNum].Anc[i].Weight0	= 1.0f;
						Model[modelNum].Anc[i].Name0	= "osroot" + subName;
						Model[modelNum].Anc[i].Name1	= null;
						Model[modelNum].Anc[i].Name2	= null;
						Model[modelNum].Anc[i].Name3	= null;
					}
				}

				// Alpha values are one byte per entry, followed by padding to 4; without the
				// section a single 255 stands in.
				if ((dataflag & 0x0800) != 0) {
					num							= BitConverter.ToInt32(mBuf, p);
					size						= BitConverter.ToInt32(mBuf, p + 4);
					CheckCount(mBuf, p + 8, num, 1);
					Model[modelNum].Alpha		= new int[num];
					p							+= 8;
					for (int i = 0; i < num; i++) {
						Model[modelNum].Alpha[i]	= mBuf[p + 0];
						p						+= 1;
					}
					f						= p % 4;
					if (f != 0) {
						p							+= 4 - f;
					}
				} else {
					Model[modelNum].Alpha		= new int[1];
					Model[modelNum].Alpha[0]	= 255;
				}

				if ((dataflag & 0x1000) != 0) {
					num							= BitConverter.ToInt32(mBuf, p);
					size						= BitConverter.ToInt32(mBuf, p + 4);
					CheckCount(mBuf, p + 8, num, 6);
					Model[modelNum].AlphaIndex	= new int[num,3];
					p							+= 8;
					for (int i = 0; i < num; i++) {
						if (Model[modelNum].Alpha.Length == 1) {
							Model[modelNum].AlphaIndex[i,0]	= 0;
							Model[modelNum].AlphaIndex[i,1]	= 0;
							Model[modelNum].AlphaIndex[i,2]	= 0;
						} else {
							Model[modelNum].AlphaIndex[i,0]	= BitConverter.ToInt16(mBuf, p + 0);
							Model[modelNum].AlphaIndex[i,1]	= BitConverter.ToInt16(mBuf, p + 2);
							Model[modelNum].AlphaIndex[i,2]	= BitConverter.ToInt16(mBuf, p + 4);
						}
						p						+= 6;
					}
					f						= p % 4;
					if (f != 0) {
						p							+= 4 - f;
					}
				} else {
					num							= Model[modelNum].FaceNum;
					Model[modelNum].AlphaIndex	= new int[num,3];
					for (int i = 0; i < num; i++) {
						Model[modelNum].AlphaIndex[i,0]	= 0;
						Model[modelNum].AlphaIndex[i,1]	= 0;
						Model[modelNum].AlphaIndex[i,2]	= 0;
					}
				}

				// Only positions are scaled; normals and UVs are left as they were read.
				Matrix		mat		= Matrix.Scaling(scaling);
				for (int i = 0; i < Model[modelNum].VertexNum; i++) {
					Model[modelNum].V[i]	= Vector3.TransformCoordinate(Model[modelNum].V[i], mat);
				}
			}
			/// <summary>
			/// Reads a type-2 payload: a bone name table, then boneNum entries of fixed layout
			/// whose stride is the header's element size. All names must be set before the entries
			/// are read, because parent, child and sibling names are looked up by index.
			/// </summary>
			public void SetBone(byte[] mBuf, int p, string subName, float scaling) {
				int			size, num, f, size2;
				byte[]		strBuf;
				int			T;
				int			strPos, strStartPos, strEndPos;

				Matrix		mat		= Matrix.Scaling(scaling);

				T					= BitConverter.ToInt32(mBuf, p);
				size				= BitConverter.ToInt32(mBuf, p + 4);

				// The name table is T entries of size bytes, padded to 4; p then moves past it and
				// its 8-byte header.
				CheckCount(mBuf, p + 8, T, size);
				size2				= T * size;
				f					= size2 % 4;
				if (f != 0) {
					size2			+= 4 - f;
				}

				strBuf				= new byte[size2];
				Array.Copy(mBuf, p + 8, strBuf, 0, size2);

				p					= p + size2 + 8;

				boneNum				= BitConverter.ToInt32(mBuf, p);
				num					= BitConverter.ToInt32(mBuf, p + 4);
				// Each bone entry is read over 48 bytes, so the bounds check uses the stride
				// raised to at least 1 and capped at 48.
				CheckCount(mBuf, p + 8, boneNum, Math.Min(Math.Max(num, 1), 48));
				bone				= new MrbBone[boneNum];
				for (int i = 0; i < boneNum; i++) {
					bone[i]			= new MrbBone();
				}

				// 名前セット
				strPos				= 0;
				strStartPos			= 0;
				strEndPos			= 0;
				// Names are split at each NUL and given the suffix. An empty piece still takes a
				// bone slot, and splitting stops once every bone has a name.
				for (int i = 0; i < size2; i++) {
					if (strBuf[i] == 0) {
						bone[strPos].mrbBoneName = "";
						strEndPos	= i - strStartPos;
						string		strTmp		= System.Text.Encoding.GetEncoding("Shift_JIS").GetString(strBuf, strStartPos, strEndPos);
						strTmp		= strTmp + subName;
						bone[strPos].mrbBoneName	= strTmp;
						strStartPos		= i + 1;
						strPos++;
						if (strPos >= boneNum){
							break;
						}
					}
				}
				p						= p + 8;

				// ボーン各セット
				for (int i = 0; i < boneNum; i++) {
					// Entry layout: a flag int, then four bytes for the bone's own, parent, child
					// and sibling numbers, where 255 means none, then position, rotation
					// quaternion and scale as floats.
					bone[i].Flag			= BitConverter.ToInt32(mBuf, p);
					// 自分のＮo
					bone[i].No				= GetByte(mBuf[p + 4]);
					// 親のＮo
					bone[i].ParentNo		= GetByte(mBuf[p + 5]);
					// 子のＮo
					bone[i].ChildNo			= GetByte(mBuf[p + 6]);
					// 兄弟のＮo
					bone[i].SiblingNo		= GetByte(mBuf[p + 7]);
					string					str;
					int						en;
					en						= bone[i].ParentNo;
					// A root bone's parent name is the part suffix, or empty when there is none. A
					// parent whose name contains osroot becomes osroot plus the suffix when there
					// is one.
					if (en == -1) {
						if (subName != "") {
							str	= subName;
						} else {
							str = "";
						}
					} else {
						str				= bone[en].mrbBoneName;
					}
					if (str.Contains("osroot") && subName != "") {
						str	= "osroot" + subName;
					}
					bone[i].ParentName		= str;
					en						= bone[i].ChildNo;
					if (en == -1) {
						str				= "";
					} else {
						str				= bone[en].mrbBoneName;
					}
					bone[i].ChildName		= str;
					en						= bone[i].SiblingNo;
					if (en == -1) {
						str				= "";
					} else {
						str				= bone[en].mrbBoneName;
					}
					bone[i].SiblingName		= str;

					// これより親ボーン相対で
					bone[i].V.X				= BitConverter.ToSingle(mBuf, p + 8);
					bone[i].V.Y				= BitConverter.ToSingle(mBuf, p + 12);
					bone[i].V.Z				= BitConverter.ToSingle(mBuf, p + 16);
					bone[i].Q.X				= BitConverter.ToSingle(mBuf, p + 20);
					bone[i].Q.Y				= BitConverter.ToSingle(mBuf, p + 24);
					bone[i].Q.Z				= BitConverter.ToSingle(mBuf, p + 28);
					bone[i].Q.W				= BitConverter.ToSingle(mBuf, p + 32);
					bone[i].S.X				= BitConverter.ToSingle(mBuf, p + 36);
					bone[i].S.Y				= BitConverter.ToSingle(mBuf, p + 40);
					bone[i].S.Z				= BitConverter.ToSingle(mBuf, p + 44);
					// The position is scaled, and that scaled parent-relative value is kept in
					// Org_V before the pass below may replace V.
					bone[i].V				= Vector3.TransformCoordinate(bone[i].V, mat);
					bone[i].Org_V.X			= bone[i].V.X;
					bone[i].Org_V.Y			= bone[i].V.Y;
					bone[i].Org_V.Z			= bone[i].V.Z;
					p				= p + num;
				}
				// Bones with flag 1 get a position computed from their parent. With SharpDX's
				// row-vector order, the origin ends at parentV + rotate(parentQ, parentS * V).
				// Bones are handled in array order, so a parent at a lower index has already been
				// converted by the time its child uses it.
				for (int i = 0; i < boneNum; i++) {
					if (bone[i].Flag == 1) {
						Vector3		vec		= bone[i].V;
						Quaternion	q2		= bone[bone[i].ParentNo].Q;
						Vector3		vec2	= bone[bone[i].ParentNo].V;
						Vector3		s2		= bone[bone[i].ParentNo].S;
						Matrix		mat2	= Matrix.Translation(vec) * Matrix.Scaling(s2) * Matrix.RotationQuaternion(q2) * Matrix.Translation(vec2);
						bone[i].V			= Vector3.TransformCoordinate(Vector3.Zero, mat2);
					}
					// Matches only when the suffix is empty, since names carry it; this bone's
					// rotation is cleared.
					if (bone[i].mrbBoneName == "Fbx_Root") {
						bone[i].Q			= Quaternion.Identity;
					}
				}
			}
			/// <summary>
			/// Reads a type-3 payload into a new motion. Sections follow flag order, and each one
			/// is read only when its bit is set. The key index section relies on the boneNum and
			/// keyframeNum set by the bone name and keyframe sections, and its entries index the
			/// vector, quaternion and scale arrays.
			/// </summary>
			public void SetMotion(byte[] mBuf, int p, int dataflag, string subName, float scaling) {
				motion		= new MrbMotion();

				if ((dataflag & 0x0001) != 0) {
					int		size, num;
					int		size2, f;
					size			= BitConverter.ToInt32(mBuf, p + 0);
					num				= BitConverter.ToInt32(mBuf, p + 4);

					CheckCount(mBuf, p + 8, num, size);
					size2			= size * num;
					byte[]	strBuf	= new byte[size2];
					Array.Copy(mBuf, p + 8, strBuf, 0, size2);

					// NULs at both ends are trimmed, the rest is split at NULs, and each name gets
					// the suffix; the table is then padded to 4 bytes before the next section.
					string[]	strData = System.Text.Encoding.GetEncoding("Shift_JIS").GetString(strBuf, 0, size2).Trim('\0').Split('\0');
					motion.boneNum		= strData.Length;
					motion.bone	= new Bone[motion.boneNum];
					for (int i = 0; i < motion.boneNum; i++) {
						motion.bone[i].name		= strData[i] + subName;
					}
					f				= size2 % 4;
					if (f != 0) {
						size2			+= 4 - f;
					}
					p				= p + size2 + 8;
				}
				if ((dataflag & 0x0002) != 0) {
					motion.keyframeNum	= BitConverter.ToInt32(mBuf, p);
					CheckCount(mBuf, p + 8, motion.keyframeNum, 4);
					motion.keyframe		= new int[motion.keyframeNum];
					p				+= 8;
					for (int i = 0; i < motion.keyframeNum; i++) {
						motion.keyframe[i]	= BitConverter.ToInt32(mBuf, p);
						p				+= 4;
					}
				}
				// Sections 0x0004, 0x0008 and 0x0010 are skipped whole, as element size times
				// count bytes.
				if ((dataflag & 0x0004) != 0) {
					int		size, num;
					size			= BitConverter.ToInt32(mBuf, p);
					num				= BitConverter.ToInt32(mBuf, p + 4);
					CheckCount(mBuf, p + 8, num, size);
					p				= p + (size * num) + 8;
				}
				if ((dataflag & 0x0008) != 0) {
					int		size, num;
					size			= BitConverter.ToInt32(mBuf, p);
					num				= BitConverter.ToInt32(mBuf, p + 4);
					CheckCount(mBuf, p + 8, num, size);
					p				= p + (size * num) + 8;
				}
				if ((dataflag & 0x0010) != 0) {
					int		size, num;
					size			= BitConverter.ToInt32(mBuf, p);
					num				= BitConverter.ToInt32(mBuf, p + 4);
					CheckCount(mBuf, p + 8, num, size);
					p				= p + (size * num) + 8;
				}
				if ((dataflag & 0x0020) != 0) {
					// Translation keys are scaled like model positions; quaternion and scale keys
					// are not.
					Matrix	mat		= Matrix.Scaling(scaling);
					motion.vectorNum	= BitConverter.ToInt32(mBuf, p);
					p				+= 8;
					CheckCount(mBuf, p, motion.vectorNum, 12);
					motion.vector		= new Vector3[motion.vectorNum];
					for (int i = 0; i < motion.vectorNum; i++) {
						motion.vector[i].X	= BitConverter.ToSingle(mBuf, p + 0);
						motion.vector[i].Y	= BitConverter.ToSingle(mBuf, p + 4);
						motion.vector[i].Z	= BitConverter.ToSingle(mBuf, p + 8);
						p					+= 12;
						motion.vector[i]	= Vector3.TransformCoordinate(motion.vector[i], mat);
					}
				}
				if ((dataflag & 0x0040) != 0) {
					motion.quaternionNum	= BitConverter.ToInt32(mBuf, p);
					p					+= 8;
					CheckCount(mBuf, p, motion.quaternionNum, 16);
					motion.quaternion	= new Quaternion[motion.quaternionNum];
					for (int i = 0; i < motion.quaternionNum; i++) {
						motion.quaternion[i].X	= BitConverter.ToSingle(mBuf, p + 0);
						motion.quaternion[i].Y	= BitConverter.ToSingle(mBuf, p + 4);
						motion.quaternion[i].Z	= BitConverter.ToSingle(mBuf, p + 8);
						motion.quaternion[i].W	= BitConverter.ToSingle(mBuf, p + 12);
						p					+= 16;
					}
				}
				if ((dataflag & 0x0080) != 0) {
					motion.scalingNum	= BitConverter.ToInt32(mBuf, p);
					p					+= 8;
					CheckCount(mBuf, p, motion.scalingNum, 12);
					motion.scaling	= new Vector3[motion.scalingNum];
					for (int i = 0; i < motion.scalingNum; i++) {
						motion.scaling[i].X	= BitConverter.ToSingle(mBuf, p + 0);
						motion.scaling[i].Y	= BitConverter.ToSingle(mBuf, p + 4);
						motion.scaling[i].Z	= BitConverter.ToSingle(mBuf, p + 8);
						p					+= 12;
					}
				}
				if ((dataflag & 0x0100) != 0) {
					motion.keyIndexNum	= BitConverter.ToInt32(mBuf, p);
					p					+= 8;
					CheckCount(mBuf, p, motion.keyIndexNum, 1);
					// Each bone has keyframeNum entries of three 16-bit indices (vector,
					// quaternion and scale), six bytes each; for example, 2 bones and 10 keyframes
					// read 120 bytes.
					CheckCount(mBuf, p, motion.boneNum, motion.keyframeNum * 6);
					motion.keyIndex		= new KeyIndex[motion.keyIndexNum];
					for (int i = 0; i < motion.boneNum; i++) {
						motion.keyIndex[i].vectorIndex		= new int[motion.keyframeNum];
						motion.keyIndex[i].quaternionIndex	= new int[motion.keyframeNum];
						motion.keyIndex[i].scalingIndex		= new int[motion.keyframeNum];
						for (int j = 0; j < motion.keyframeNum; j++) {
							motion.keyIndex[i].vectorIndex[j]		= BitConverter.ToInt16(mBuf, p + 0);
							motion.keyIndex[i].quaternionIndex[j]	= BitConverter.ToInt16(mBuf, p + 2);
							motion.keyIndex[i].scalingIndex[j]		= BitConverter.ToInt16(mBuf, p + 4);
							p				+= 6;
						}
					}
				}
			}
			/// <summary>
			/// Maps the 255 "none" marker to -1 and returns other byte values unchanged.
			/// </summary>
			public int GetByte(byte b) {
				if (b == 255) {
					return -1;
				} else {
					return b;
				}
			}
			/// <summary>
			/// Throws InvalidDataException, which OpenMrb catches, when num elements of elemSize
			/// bytes would not fit between p and the end of the buffer. The product is taken as a
			/// long so that huge counts cannot wrap; for example, num 1000 and elemSize 12 need
			/// 12000 bytes after p.
			/// </summary>
			private static void CheckCount(byte[] buf, int p, int num, int elemSize) {
				if (num < 0 || elemSize < 0 || p < 0 || p > buf.Length || (long)num * elemSize > buf.Length - p) {
					throw new InvalidDataException();
				}
			}
		}
	}
}
