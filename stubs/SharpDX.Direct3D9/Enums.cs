// Stand-in for the SharpDX.Direct3D9 enums the program names; the numbers follow Direct3D 9 where the code casts.
using System;

namespace SharpDX.Direct3D9
{
    public enum TextureFilter { None, Point, Linear }
    public enum TextureArgument { Current = 1, Diffuse = 0, Texture = 2, TFactor = 3 }
    public enum TextureOperation { Disable = 1, SelectArg1 = 2, Modulate = 4, Modulate2X = 5, Add = 7, BlendDiffuseAlpha = 12 }
    public enum Blend { Zero = 1, One = 2, SourceAlpha = 5, InverseSourceAlpha = 6 }
    public enum Cull { None = 1, Clockwise = 2, Counterclockwise = 3 }
    public enum BlendOperation { Add = 1, Subtract = 2, ReverseSubtract = 3, Minimum = 4, Maximum = 5 }
    public enum Compare { Never = 1, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
    public enum TextureAddress { Wrap = 1, Mirror, Clamp, Border, MirrorOnce }
    public enum MultisampleType { None = 0, TwoSamples = 2, FourSamples = 4 }
    public enum DeclarationType { Float2 = 1, Float3 = 2, Float4 = 3, Color = 4 }
    public enum DeclarationMethod { Default }
    public enum DeclarationUsage { Position, BlendWeight, BlendIndices, Normal, TextureCoordinate = 5, Color = 10 }
    public enum DeviceType { Hardware = 1 }
    public enum Format { X8R8G8B8 = 22, A8R8G8B8 = 21, D24S8 = 75, R32F = 114, A32B32G32R32F = 116 }
    public enum SwapEffect { Discard = 1 }
    public enum PresentInterval { Default = 0, Immediate = unchecked((int)0x80000000) }
    public enum CreateFlags { HardwareVertexProcessing = 0x40 }
    public enum ShaderFlags { None }
    public enum Usage { None = 0, RenderTarget = 1, WriteOnly = 8 }
    public enum Pool { Default, Managed }
    public enum VertexFormat { None }
    public enum LockFlags { None = 0, Discard = 0x2000 }
    public enum PrimitiveType { TriangleList = 4 }
    public enum SpriteFlags { AlphaBlend = 16 }
    public enum RenderState { ZEnable = 7, ZWriteEnable = 14, AlphaTestEnable = 15, SourceBlend = 19, DestinationBlend = 20, CullMode = 22, ZFunc = 23, AlphaRef = 24, AlphaFunc = 25, AlphaBlendEnable = 27, SpecularEnable = 29, TextureFactor = 60, MultisampleAntialias = 161, ColorWriteEnable = 168, BlendOperation = 171 }
    public enum TextureStage { ColorOperation = 1, ColorArg1, ColorArg2, AlphaOperation, AlphaArg1, AlphaArg2 }
    public enum ImageFileFormat { Bmp }
    [Flags] public enum ColorWriteEnable { Red = 1, Green = 2, Blue = 4, Alpha = 8 }
    [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
}
