/*
 * Turns render-setting text files fetched through EcoSearch into CtData objects and caches them by
 * file name. OpenCtData returns a cached object when caching is enabled. Otherwise it writes the
 * fetched bytes to a temporary INI file beside the executable, reads sections Pass0 and Pass1
 * through IniFile, and maps each text value to a SharpDX Direct3D9 enum with the private
 * converters. It then deletes the temporary file and stores the result in the cache. Each
 * converter shows a message box for an unlisted string and returns a fallback value, so parsing
 * continues instead of throwing.
 */
namespace MRB2PMX
{
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    public class CtClass
    {
        private EcoSearch es;

        /// <summary>
        /// Cache keyed by the exact file name string with the default case-sensitive comparer, so
        /// "A.ct" and "a.ct" are cached separately.
        /// </summary>
        private Dictionary<string, CtData> CtData;

        /// <summary>
        /// Fixed name, so every call writes to the same path and replaces the previous contents.
        /// </summary>
        private const string TmpFileName = "ecoinitemp.ini";

        public CtClass(EcoSearch _es)
        {
            this.es = _es;

            this.CtData = new Dictionary<string, CtData>();
        }

        //----------------------------------------------------------------
        public CtData OpenCtData(string filename)
        {
            //----------------
            // キャッシュを使用する場合
            //----------------
            CtData c;
            // The cache is used only when MainForm.IsNotCache is false. When it is true, the file
            // is re-read and the cache entry overwritten on every call.
            if (!MainForm.IsNotCache && this.CtData.TryGetValue(filename, out c))
            {
                return c;
            }
            //----------------

            byte[] b;
            b = es.ReadEcoFile(filename, "");
            // A missing file yields a fresh default CtData that is not cached, so the next call
            // tries to fetch the file again.
            if (b == null)
            {
                //「ecostatus1.xml」など該当しないケースあり
                return new CtData();
            }
            string s = Path.GetDirectoryName(Application.ExecutablePath);
            string tmpPath = s + "\\" + TmpFileName;

            // FileMode.Create truncates an existing file, so leftover contents from an earlier
            // call cannot mix with these bytes.
            FileStream fs = new FileStream(tmpPath, FileMode.Create, FileAccess.Write);
            fs.Write(b, 0, b.Length);
            fs.Close();

            c = new CtData();
            if (filename.Length>0)
            {
                // A name starting with 'e' or 'E' marks the data as an effect. An empty name skips
                // the test, because the length check guards the index.
                if (filename[0] == 'e' || filename[0] == 'E')
                {
                    c.IsEffect = true;
                }
            }
            IniFile ini = new IniFile(tmpPath);

            // Reads two passes, from sections "Pass0" and "Pass1", into index 0 and index 1 of
            // each per-pass array.
            for (int j = 0; j <= 1; j++)
            {
                string passc = "Pass" + j;
                c.VSEnable[j] = this.GetEnable(ini[passc, "VSEnable"]);
                // All other keys of a pass are read only when VSEnable is exactly "1". Otherwise
                // that pass keeps whatever defaults CtData sets.
                if (c.VSEnable[j])
                {
                    c.VertexShader[j] = this.GetInt(ini[passc, "VertexShader"]);

                    c.RenderState[j].AlphaBlendEnable = this.GetEnable(ini[passc, "RS_AlphaBlendEnable"]);
                    c.RenderState[j].AlphaFunc = GetCompare(ini[passc, "RS_AlphaFunc"]);
                    c.RenderState[j].AlphaRef = this.GetInt(ini[passc, "RS_AlphaRef"]);
                    c.RenderState[j].AlphaTestEnable = this.GetEnable(ini[passc, "RS_AlphaTestEnable"]);

                    c.RenderState[j].BlendOp = GetBlendOperation(ini[passc, "RS_BlendOp"]);

                    c.RenderState[j].CullMode = GetCull(ini[passc, "RS_CullMode"]);
                    c.RenderState[j].DestBlend = GetBlend(ini[passc, "RS_DestBlend"]);
                    c.RenderState[j].Lighting = this.GetEnable(ini[passc, "RS_Lighting"]);

                    c.RenderState[j].SrcBlend = GetBlend(ini[passc, "RS_SrcBlend"]);

                    c.RenderState[j].TFactor = GetEnable(ini[passc, "RS_TFactor"]);
                    c.RenderState[j].ZEnable = this.GetEnable(ini[passc, "RS_ZEnable"]);
                    c.RenderState[j].ZFunc = GetCompare(ini[passc, "RS_ZFunc"]);
                    c.RenderState[j].ZWriteEnable = GetEnable(ini[passc, "RS_ZWriteEnable"]);


                    c.RenderState[j].SpecularEnable = this.GetEnable(ini[passc, "RS_SpecularEnable"]);
                    // A missing or non-numeric value falls back to 15 before the cast to the flags
                    // enum.
                    c.RenderState[j].ColorWriteEnable = (SharpDX.Direct3D9.ColorWriteEnable)this.GetInt(ini[passc, "RS_ColorWriteEnable"], 15);

                    c.TextureStage0[j].ColorOp = this.GetTextureOperation(ini[passc, "TSS0_ColorOp"]);
                    c.TextureStage0[j].ColorArg1 = this.GetTextureArgument(ini[passc, "TSS0_ColorArg1"]);
                    c.TextureStage0[j].ColorArg2 = this.GetTextureArgument(ini[passc, "TSS0_ColorArg2"]);

                    c.TextureStage0[j].AlphaOp = this.GetTextureOperation(ini[passc, "TSS0_AlphaOp"]);
                    c.TextureStage0[j].AlphaArg1 = this.GetTextureArgument(ini[passc, "TSS0_AlphaArg1"]);
                    c.TextureStage0[j].AlphaArg2 = this.GetTextureArgument(ini[passc, "TSS0_AlphaArg2"]);

                    c.SamplerState0[j].MagFilter = this.GetTextureFilter(ini[passc, "TSS0_MagFilter"]);
                    c.SamplerState0[j].MinFilter = this.GetTextureFilter(ini[passc, "TSS0_MinFilter"]);
                    c.SamplerState0[j].MipFilter = this.GetTextureFilter(ini[passc, "TSS0_MipFilter"]);

                    c.TextureStage1[j].ColorOp = this.GetTextureOperation(ini[passc, "TSS1_ColorOp"]);
                    c.TextureStage1[j].ColorArg1 = this.GetTextureArgument(ini[passc, "TSS1_ColorArg1"]);
                    c.TextureStage1[j].ColorArg2 = this.GetTextureArgument(ini[passc, "TSS1_ColorArg2"]);

                    c.TextureStage1[j].AlphaOp = this.GetTextureOperation(ini[passc, "TSS1_AlphaOp"]);
                    c.TextureStage1[j].AlphaArg1 = this.GetTextureArgument(ini[passc, "TSS1_AlphaArg1"]);
                    c.TextureStage1[j].AlphaArg2 = this.GetTextureArgument(ini[passc, "TSS1_AlphaArg2"]);

                    c.SamplerState1[j].MagFilter = this.GetTextureFilter(ini[passc, "TSS1_MagFilter"]);
                    c.SamplerState1[j].MinFilter = this.GetTextureFilter(ini[passc, "TSS1_MinFilter"]);
                    c.SamplerState1[j].MipFilter = this.GetTextureFilter(ini[passc, "TSS1_MipFilter"]);

                    c.TextureStage2[j].ColorOp = this.GetTextureOperation(ini[passc, "TSS2_ColorOp"]);
                    c.TextureStage2[j].ColorArg1 = this.GetTextureArgument(ini[passc, "TSS2_ColorArg1"]);
                    c.TextureStage2[j].ColorArg2 = this.GetTextureArgument(ini[passc, "TSS2_ColorArg2"]);

                    c.TextureStage2[j].AlphaOp = this.GetTextureOperation(ini[passc, "TSS2_AlphaOp"]);
                    c.TextureStage2[j].AlphaArg1 = this.GetTextureArgument(ini[passc, "TSS2_AlphaArg1"]);
                    c.TextureStage2[j].AlphaArg2 = this.GetTextureArgument(ini[passc, "TSS2_AlphaArg2"]);

                    c.SamplerState2[j].MagFilter = this.GetTextureFilter(ini[passc, "TSS2_MagFilter"]);
                    c.SamplerState2[j].MinFilter = this.GetTextureFilter(ini[passc, "TSS2_MinFilter"]);
                    c.SamplerState2[j].MipFilter = this.GetTextureFilter(ini[passc, "TSS2_MipFilter"]);
                }
            }

            // The temporary file is removed only after every key has been read from it through
            // ini.
            File.Delete(tmpPath);

            // The indexer adds or replaces, so a forced re-read updates the existing entry.
            this.CtData[filename] = c;
            return c;
        }

        //----------------------------------------------------------------
        // CTファイル読み込み時に使用する関数
        // それぞれの文字列 を D3DTALE_BLENDTEXTUREALPHA などの値に変換する
        //----------------------------------------------------------------
        private SharpDX.Direct3D9.TextureFilter GetTextureFilter(string str)
        {
            // Maps filter names. Any other string, including null or "", shows a message box and
            // returns None.
            switch (str)
            {
                case "NONE":
                    return SharpDX.Direct3D9.TextureFilter.None;

                case "POINT":
                    return SharpDX.Direct3D9.TextureFilter.Point;

                case "LINEAR":
                    return SharpDX.Direct3D9.TextureFilter.Linear;

                default:
                    System.Windows.Forms.MessageBox.Show("GetTextureFilter Error : Op = " + str);
                    return SharpDX.Direct3D9.TextureFilter.None;
            }
        }
        //----------------------------------------------------------------
        private SharpDX.Direct3D9.TextureArgument GetTextureArgument(string str)
        {
            // Unlisted strings, including null, show a message box and fall back to Current.
            switch (str)
            {
                case "CURRENT":
                    return SharpDX.Direct3D9.TextureArgument.Current;								

                case "DIFFUSE":
                    return SharpDX.Direct3D9.TextureArgument.Diffuse;								

                case "TEXTURE":
                    return SharpDX.Direct3D9.TextureArgument.Texture;								

                case "TFACTOR":
                    return SharpDX.Direct3D9.TextureArgument.TFactor;								

                default:
                    System.Windows.Forms.MessageBox.Show("GetTextureArgument Error : Op = " + str);
                    return SharpDX.Direct3D9.TextureArgument.Current;								
            }
        }
        //----------------------------------------------------------------
        private SharpDX.Direct3D9.TextureOperation GetTextureOperation(string str)
        {
            // Unlisted strings, including null, show a message box and fall back to Modulate.
            switch (str)
            {
                case "ADD":
                    return SharpDX.Direct3D9.TextureOperation.Add;								

                case "DISABLE":
                    return SharpDX.Direct3D9.TextureOperation.Disable;								

                case "SELECTARG1":
                    return SharpDX.Direct3D9.TextureOperation.SelectArg1;								

                case "MODULATE":
                    return SharpDX.Direct3D9.TextureOperation.Modulate;								
    
                case "MODULATE2X":
                    return SharpDX.Direct3D9.TextureOperation.Modulate2X;
    
                case "BLENDDIFFUSEALPHA":
                    return SharpDX.Direct3D9.TextureOperation.BlendDiffuseAlpha;								

                default:
                    System.Windows.Forms.MessageBox.Show("GetTextureOperation Error : Op = " + str);
                    return SharpDX.Direct3D9.TextureOperation.Modulate;								
            }
        }
        //----------------------------------------------------------------
        private bool GetEnable(string str)
        {
            // True only for the exact string "1". A value such as "true" or "01", or null, gives
            // false.
            if (str == "1")
            {
                return true;
            }
            return false;
        }
        //----------------------------------------------------------------
        int GetInt(string str,int num=0)
        {
            // Returns the parsed integer, or num when parsing fails. For example, "abc" with no
            // second argument gives 0, and "" with 15 gives 15.
            if (int.TryParse(str, out int number))
            {
                return number;
            }
            return num;
        }
        //----------------------------------------------------------------
        private SharpDX.Direct3D9.Blend GetBlend(string str)
        {
            // Unlisted strings, including null, show a message box and fall back to
            // InverseSourceAlpha.
            switch (str)
            {
                case "INVSRCALPHA":
                    return SharpDX.Direct3D9.Blend.InverseSourceAlpha;

                case "ONE":
                    return SharpDX.Direct3D9.Blend.One;

                case "SRCALPHA":
                    return SharpDX.Direct3D9.Blend.SourceAlpha;

                case "ZERO":
                    return SharpDX.Direct3D9.Blend.Zero;

                default:
                    System.Windows.Forms.MessageBox.Show("GetBlend Error : Op = " + str);
                    return SharpDX.Direct3D9.Blend.InverseSourceAlpha;
            }
        }
        //----------------------------------------------------------------
        private SharpDX.Direct3D9.Cull GetCull(string str)
        {
            // Unlisted strings, including null, show a message box and fall back to Cull.None.
            switch (str)
            {
                case "NONE":
                    return SharpDX.Direct3D9.Cull.None;

                case "CW":
                    return SharpDX.Direct3D9.Cull.Clockwise;

                case "CCW":
                    return SharpDX.Direct3D9.Cull.Counterclockwise;

                default:
                    System.Windows.Forms.MessageBox.Show("GetCull Error : Op =  " + str);
                    return SharpDX.Direct3D9.Cull.None;
            }
        }
        //----------------------------------------------------------------
        private SharpDX.Direct3D9.BlendOperation GetBlendOperation(string str)
        {
            // Unlisted strings, including null, show a message box and fall back to Add.
            switch (str)
            {
                case "ADD":
                    return SharpDX.Direct3D9.BlendOperation.Add;							

                case "SUBTRACT":
                    return SharpDX.Direct3D9.BlendOperation.Subtract;							

                case "REVERSESUBTRACT":
                    return SharpDX.Direct3D9.BlendOperation.ReverseSubtract;							

                case "MINIMUM":
                    return SharpDX.Direct3D9.BlendOperation.Minimum;							

                case "MAXIMUM":
                    return SharpDX.Direct3D9.BlendOperation.Maximum;							

                default:
                    System.Windows.Forms.MessageBox.Show("GetBlendOperation Error : Op =  " + str);
                    return SharpDX.Direct3D9.BlendOperation.Add;							
            }
        }
        //----------------------------------------------------------------
        private SharpDX.Direct3D9.Compare GetCompare(string str)
        {
            // Unlisted strings, including null, show a message box and fall back to Greater.
            switch (str)
            {
                case "NEVER":
                    return SharpDX.Direct3D9.Compare.Never;								

                case "LESS":
                    return SharpDX.Direct3D9.Compare.Less;								

                case "EQUAL":
                    return SharpDX.Direct3D9.Compare.Equal;								

                case "LESSEQUAL":
                    return SharpDX.Direct3D9.Compare.LessEqual;								

                case "GREATER":
                    return SharpDX.Direct3D9.Compare.Greater;								

                case "NOTEQUAL":
                    return SharpDX.Direct3D9.Compare.NotEqual;								

                case "GREATEREQUAL":
                    return SharpDX.Direct3D9.Compare.GreaterEqual;								

                case "ALWAYS":
                    return SharpDX.Direct3D9.Compare.Always;								

                default:
                    System.Windows.Forms.MessageBox.Show("GetCompare Error : Op =  " + str);
                    return SharpDX.Direct3D9.Compare.Greater;								
            }
        }
        //----------------------------------------------------------------
    }
}
