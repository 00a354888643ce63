/*
 * Plain data holders for Direct3D 9 pipeline settings expressed with SharpDX enums: render states,
 * texture stage operations and sampler states. CtData bundles two slots of each, together with
 * vertex shader flags and numbers, for one item.
 */
using Microsoft.VisualBasic;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D9;

namespace MRB2PMX
{
	public class RenderStateData
	{
		public bool AlphaBlendEnable { get; set;}
		public Compare AlphaFunc { get; set; }
		public int AlphaRef { get; set; }
		public bool AlphaTestEnable { get; set; }
		public BlendOperation BlendOp { get; set; }
		public Cull CullMode { get; set; }
		public Blend DestBlend { get; set; }
		public bool Lighting { get; set; }
		public bool SpecularEnable { get; set; }
		public Blend SrcBlend { get; set; }
		public bool TFactor { get; set; }
		public bool ZEnable { get; set; }
		public Compare ZFunc { get; set; }
		public bool ZWriteEnable { get; set; }
		public ColorWriteEnable ColorWriteEnable { get; set; }

        /// <summary>
        /// Culling is off and all four colour channels are writable. Every other property keeps its
        /// type's default: false for bools, 0 for AlphaRef and the zero member for each enum.
        /// </summary>
        public RenderStateData()
        {
            CullMode = Cull.None;
            ColorWriteEnable = ColorWriteEnable.Red | ColorWriteEnable.Green | ColorWriteEnable.Blue | ColorWriteEnable.Alpha;
        }
	}

    public class TextureStageData
    {
        public TextureOperation ColorOp { get; set; }
        public TextureArgument ColorArg1 { get; set; }
        public TextureArgument ColorArg2 { get; set; }
        public TextureOperation AlphaOp { get; set; }
        public TextureArgument AlphaArg1 { get; set; }
        public TextureArgument AlphaArg2 { get; set; }
    }

    public class SamplerStateData
    {
        public TextureFilter MagFilter { get; set; }
        public TextureFilter MinFilter { get; set; }
        public TextureFilter MipFilter { get; set; }
        public TextureAddress AddressU { get; set; }
        public TextureAddress AddressV { get; set; }
    }

    /// <summary>
    /// Every array has exactly two slots.
    /// </summary>
    public class CtData
    {
        public bool IsEffect { get; set; }
        public bool[] VSEnable { get; set; }
        public int[] VertexShader { get; set; }

        public RenderStateData[] RenderState { get; set; }
        public TextureStageData[] TextureStage0 { get; set; }
        public TextureStageData[] TextureStage1 { get; set; }
        public TextureStageData[] TextureStage2 { get; set; }
        public SamplerStateData[] SamplerState0 { get; set; }
        public SamplerStateData[] SamplerState1 { get; set; }
        public SamplerStateData[] SamplerState2 { get; set; }

        /// <summary>
        /// Both slots of every array are filled with new objects, so no element is null.
        /// VertexShader entries start at 0 and VSEnable at false.
        /// </summary>
        public CtData()
        {
            IsEffect = false;
            VSEnable = new bool[2];
            VertexShader = new int[2];
            RenderState = new RenderStateData[2];
            TextureStage0 = new TextureStageData[2];
            TextureStage1 = new TextureStageData[2];
            TextureStage2 = new TextureStageData[2];
            SamplerState0 = new SamplerStateData[2];
            SamplerState1 = new SamplerStateData[2];
            SamplerState2 = new SamplerStateData[2];
            for (int i = 0; i < 2; i++ )
            {
                VSEnable[i] = false;
                RenderState[i] = new RenderStateData();
                TextureStage0[i] = new TextureStageData();
                TextureStage1[i] = new TextureStageData();
                TextureStage2[i] = new TextureStageData();
                SamplerState0[i] = new SamplerStateData();
                SamplerState1[i] = new SamplerStateData();
                SamplerState2[i] = new SamplerStateData();
            }
        }
    }
}
