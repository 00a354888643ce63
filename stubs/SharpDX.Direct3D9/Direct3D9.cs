// Stand-in for SharpDX.Direct3D9 (Direct3D 9 can't run here): a plain renderer that draws nothing.
// It keeps what the program hands it (sizes, buffers, states, effect values) so that the program's
// own code runs; Present does nothing, and a surface reads back as a blank image of its size.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SharpDX.Direct3D9
{
    public struct Material
    {
        public Color4 Diffuse;
        public Color4 Ambient;
        public Color4 Specular;
        public Color4 Emissive;
    }

    public struct VertexElement
    {
        public short Stream, Offset;
        public DeclarationType Type;
        public DeclarationMethod Method;
        public DeclarationUsage Usage;
        public byte UsageIndex;

        public VertexElement(short stream, short offset, DeclarationType type, DeclarationMethod method, DeclarationUsage usage, byte usageIndex)
        {
            Stream = stream; Offset = offset; Type = type; Method = method; Usage = usage; UsageIndex = usageIndex;
        }

        public static readonly VertexElement VertexDeclarationEnd = new VertexElement(255, 0, 0, 0, 0, 0);
    }

    public struct DisplayMode
    {
        public Format Format;
    }

    public static class ResultCode
    {
        public static readonly ResultDescriptor DeviceLost = new ResultDescriptor(unchecked((int)0x88760868), "Direct3D9", "D3DERR_DEVICELOST", "DeviceLost");
        public static readonly ResultDescriptor DeviceNotReset = new ResultDescriptor(unchecked((int)0x88760869), "Direct3D9", "D3DERR_DEVICENOTRESET", "DeviceNotReset");
    }

    public class Capabilities
    {
        public Version VertexShaderVersion = new Version(3, 0);
        public Version PixelShaderVersion = new Version(3, 0);
    }

    public class Direct3D
    {
        /// <summary>
        /// This stub always reports X8R8G8B8, whereas Direct3D reports the adapter's current mode.
        /// </summary>
        public DisplayMode GetAdapterDisplayMode(int adapter) { return new DisplayMode { Format = Format.X8R8G8B8 }; }
        public Capabilities GetDeviceCaps(int adapter, DeviceType type) { return new Capabilities(); }
        /// <summary>
        /// This stub always returns true, whereas Direct3D says whether the adapter supports the
        /// multisample type.
        /// </summary>
        public bool CheckDeviceMultisampleType(int adapter, DeviceType type, Format format, bool windowed, MultisampleType multisample) { return true; }
    }

    public class PresentParameters
    {
        public bool Windowed;
        public SwapEffect SwapEffect;
        public Format AutoDepthStencilFormat;
        public bool EnableAutoDepthStencil;
        public MultisampleType MultiSampleType;
        public int MultiSampleQuality;
        public int BackBufferCount;
        public int BackBufferWidth;
        public int BackBufferHeight;
        public PresentInterval PresentationInterval;
    }

    public class Resource : IDisposable
    {
        public bool IsDisposed { get; private set; }
        public virtual void Dispose() { IsDisposed = true; }
    }

    public class Device : Resource
    {
        readonly IntPtr window;
        Surface backBuffer;
        public PresentParameters PresentParameters;
        public readonly Dictionary<RenderState, object> RenderStates = new Dictionary<RenderState, object>();
        public readonly Dictionary<int, Dictionary<TextureStage, object>> TextureStages = new Dictionary<int, Dictionary<TextureStage, object>>();
        public int DrawCount;

        public Device(Direct3D d3d, int adapter, DeviceType type, IntPtr hwnd, CreateFlags flags, PresentParameters p)
        {
            window = hwnd;
            Reset(p);
        }

        public VertexDeclaration VertexDeclaration { get; set; }
        public Surface DepthStencilSurface { get; set; }
        public IndexBuffer Indices { get; set; }
        public VertexBuffer StreamSource { get; private set; }

        // A width or height of 0 takes the window's client size, as Direct3D does.
        public void Reset(PresentParameters p)
        {
            PresentParameters = p;
            Size s = Control.FromHandle(window).ClientSize;
            backBuffer = new Surface(p.BackBufferWidth > 0 ? p.BackBufferWidth : s.Width, p.BackBufferHeight > 0 ? p.BackBufferHeight : s.Height);
            DepthStencilSurface = new Surface(backBuffer.Width, backBuffer.Height);
        }

        /// <summary>
        /// This stub ignores SetRenderTarget and always returns the back buffer, whereas Direct3D
        /// returns the target set last.
        /// </summary>
        public Surface GetRenderTarget(int index) { return backBuffer; }
        public void SetRenderTarget(int index, Surface target) { }
        public void Clear(ClearFlags flags, ColorBGRA color, float z, int stencil) { }
        public void SetStreamSource(int stream, VertexBuffer buffer, int offset, int stride) { StreamSource = buffer; }
        public void BeginScene() { }
        public void EndScene() { }
        public void DrawIndexedPrimitive(PrimitiveType type, int baseVertex, int minIndex, int numVertices, int startIndex, int primCount) { DrawCount++; }
        public void Present() { }
        /// <summary>
        /// This stub always returns Ok, so the program's lost-device and reset paths never run.
        /// Direct3D can return DeviceLost or DeviceNotReset.
        /// </summary>
        public Result TestCooperativeLevel() { return Result.Ok; }
        public void SetRenderState<T>(RenderState state, T value) where T : struct { RenderStates[state] = value; }

        public void SetTextureStageState<T>(int stage, TextureStage type, T value) where T : struct
        {
            if (!TextureStages.ContainsKey(stage)) TextureStages[stage] = new Dictionary<TextureStage, object>();
            TextureStages[stage][type] = value;
        }
    }

    public class Effect : Resource
    {
        readonly string source;
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        string technique;

        Effect(string text) { source = text; }

        // A missing file fails as the real loader does.
        public static Effect FromFile(Device device, string path, ShaderFlags flags)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("Effect file not found", path);
            return new Effect(File.ReadAllText(path));
        }

        // The technique must be declared in the effect's source.
        public string Technique
        {
            get { return technique; }
            set
            {
                if (!Regex.IsMatch(source, @"\btechnique\s+" + Regex.Escape(value) + @"\b"))
                    throw new SharpDXException("Unknown technique " + value);
                technique = value;
            }
        }

        public void SetTexture(string name, Texture texture) { Values[name] = texture; }
        public void SetValue<T>(string name, T value) where T : struct { Values[name] = value; }

        // The number of passes that the current technique declares.
        public int Begin(int flags)
        {
            Match m = Regex.Match(source, @"\btechnique\s+" + Regex.Escape(technique) + @"\b(.*?)(\btechnique\b|$)", RegexOptions.Singleline);
            return Regex.Matches(m.Groups[1].Value, @"\bpass\b").Count;
        }

        public void BeginPass(int pass) { }
        public void EndPass() { }
        public void End() { }
    }

    public class Surface : Resource
    {
        public readonly int Width, Height;

        internal Surface(int width, int height) { Width = width; Height = height; }

        public static Surface CreateDepthStencil(Device device, int width, int height, Format format, MultisampleType multisample, int quality, bool discard)
        {
            return new Surface(width, height);
        }

        // Nothing is drawn, so the surface reads back as a blank image of its size.
        public static Stream ToStream(Surface surface, ImageFileFormat format)
        {
            MemoryStream ms = new MemoryStream();
            // The requested format is ignored and the image is always written as BMP, unlike
            // Direct3D, which writes the asked format.
            using (Bitmap bmp = new Bitmap(surface.Width, surface.Height)) bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            ms.Position = 0;
            return ms;
        }
    }

    public class Texture : Resource
    {
        public readonly int Width, Height;
        IntPtr bits;

        public Texture(Device device, int width, int height, int levels, Usage usage, Format format, Pool pool)
        {
            Width = width; Height = height;
        }

        public static Texture FromStream(Device device, Stream stream)
        {
            // Decoding goes through GDI+, so files that GDI+ cannot read, such as DDS or TGA,
            // throw here, whereas D3DX loads them.
            using (Bitmap bmp = new Bitmap(stream)) return new Texture(device, bmp.Width, bmp.Height, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
        }

        public static Texture FromFile(Device device, string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("Texture file not found", path);
            using (FileStream fs = File.OpenRead(path)) return FromStream(device, fs);
        }

        /// <summary>
        /// Every level has the full size here. In Direct3D each mip level halves the size.
        /// </summary>
        public Surface GetSurfaceLevel(int level) { return new Surface(Width, Height); }

        // Room for the widest format the program uses, 16 bytes a texel.
        public DataRectangle LockRectangle(int level, LockFlags flags)
        {
            if (bits == IntPtr.Zero) bits = Marshal.AllocHGlobal(Width * Height * 16);
            // The pitch is always Width * 16 and the level is ignored. In Direct3D the pitch
            // follows the format and the driver.
            return new DataRectangle(bits, Width * 16);
        }

        public void UnlockRectangle(int level) { }

        public override void Dispose()
        {
            if (bits != IntPtr.Zero) Marshal.FreeHGlobal(bits);
            bits = IntPtr.Zero;
            base.Dispose();
        }
    }

    /// <summary>
    /// A vertex or index buffer: the bytes written through Lock are kept.
    /// </summary>
    public class LockableBuffer : Resource
    {
        public readonly DataStream Data;

        protected LockableBuffer(int sizeInBytes) { Data = new DataStream(Math.Max(sizeInBytes, 1), true, true); }

        public DataStream Lock(int offset, int size, LockFlags flags) { Data.Position = offset; return Data; }
        public void Unlock() { }
        public override void Dispose() { Data.Dispose(); base.Dispose(); }
    }

    public class VertexBuffer : LockableBuffer
    {
        public VertexBuffer(Device device, int sizeInBytes, Usage usage, VertexFormat format, Pool pool) : base(sizeInBytes) { }
    }

    public class IndexBuffer : LockableBuffer
    {
        public IndexBuffer(Device device, int sizeInBytes, Usage usage, Pool pool, bool sixteenBit) : base(sizeInBytes) { }
    }

    public class VertexDeclaration : Resource
    {
        public readonly VertexElement[] Elements;
        public VertexDeclaration(Device device, VertexElement[] elements) { Elements = elements; }
    }

    public class Sprite : Resource
    {
        public Sprite(Device device) { }
        public void Begin(SpriteFlags flags) { }
        public void End() { }
        public void OnLostDevice() { }
        public void OnResetDevice() { }
    }

    public class Font : Resource
    {
        public Font(Device device, System.Drawing.Font font) { }
        /// <summary>
        /// Draws nothing and returns 0, whereas D3DX returns the height of the drawn text.
        /// </summary>
        public int DrawText(Sprite sprite, string text, int x, int y, ColorBGRA color) { return 0; }
        public void OnLostDevice() { }
        public void OnResetDevice() { }
    }
}
