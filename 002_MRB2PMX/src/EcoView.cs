/*
 * Renders up to five models in one window with Direct3D9 and an HLSL effect, poses them by
 * keyframe motions, cross-fades between motions, and can save the picture as a PNG. SetPmx builds
 * each slot's vertex buffer, index buffer, textures and bone tables. SetMotion stores motions and
 * InitMotion matches their bone names to those bones, so a slot's model should be set before its
 * motions. Render is called from outside with a timer and an FPS value: it poses every slot,
 * uploads the skinning matrices as bone textures, then draws a shadow-map pass, a normal pass and
 * an effect pass before presenting. SelectMotion, Animation and Render share the motion clock
 * fields, and clearDevice, Reset, InitDevice and resetResource run in that order whenever the
 * device is reset.
 */
using SharpDX.Direct3D9;
using SharpDX;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MRB2PMX
{
    public partial class EcoView : Form
    {
        /// <summary>
        /// Vertex as uploaded to the GPU. The field order and sizes give the byte offsets 0, 12,
        /// 24, 28, 36 and 52 declared in elements, for 68 bytes in all, so any change here must be
        /// matched there.
        /// </summary>
        public struct ViewVertex
        {
            public Vector3 Position;
            public Vector3 Normal;
            public int Color;
            public Vector2 TextureCoordinate;
            /// <summary>
            /// Bone indices are stored as floats so that they fit a Float4 element. CreateVertex
            /// maps an unused slot (-1) to bone 0 with weight 0.
            /// </summary>
            public Vector4 BlendIndices;
            public Vector4 BlendWeight;

            /// <summary>
            /// Used as the vertex stride in SetStreamSource and to size each vertex buffer.
            /// </summary>
            public static int GetSize()
            {
                return Marshal.SizeOf(typeof(ViewVertex));
            }
        }


        #region 定数
        /// <summary>
        /// Length of the cross-fade between two motions, in the same millisecond timer units that
        /// Render receives.
        /// </summary>
        private const int change_time = 250;
        /// <summary>
        /// Size of every per-slot array. A slot is addressed by casting a ModelType value to int.
        /// </summary>
        private const int ModelNumMax = 5;
        #endregion 定数

        #region スイッチ

        /// <summary>
        /// Render returns at once while this is false. The constructor sets it and View_Closed
        /// clears it before releasing the device.
        /// </summary>
        private bool IsInt;

        /// <summary>
        /// Selects the outline technique for ordinary model materials in the normal pass.
        /// </summary>
        private bool IsOutline;

        /// <summary>
        /// When true, Render calls NoAnimation for every slot and slot 3 is no longer attached to
        /// slot 2's partnerRoot bone.
        /// </summary>
        private bool IsAnime;

        /// <summary>
        /// Set by SetMotion. The next Render consumes it by restarting motion_start_time at its
        /// timer value.
        /// </summary>
        private bool IsMotionChange;

        /// <summary>
        /// When true, slot 0 is not drawn in any pass.
        /// </summary>
        private bool IsFloor;

        /// <summary>
        /// True while a cross-fade runs. Animation then blends the pose of OldMotionNum into that
        /// of MotionNum, and the flag is cleared once change_time has passed.
        /// </summary>
        private bool IsMotionChanging;

        /// <summary>
        /// Set by F12 or from outside. Render calls SavePng before Present and then clears it.
        /// </summary>
        public bool IsSave { get; set; }

        /// <summary>
        /// Set by SetShadow. True skips the shadow-map pass and chooses the floor technique without
        /// shadows.
        /// </summary>
        private bool IsNoShadowRender;

        /// <summary>
        /// True hides the FPS text that Render draws.
        /// </summary>
        private bool IsNoFpsDraw;

        /// <summary>
        /// Chooses BlendHLSL.fx or BasicHLSL.fx in InitDevice. When false, Render re-uploads
        /// pmx.vers, filled by AnimationToCpu, before each draw.
        /// </summary>
        private bool IsGpuBlend = true;

        /// <summary>
        /// Chooses how Render places slot 4: values 0 to 6 each pick a placement, and any other
        /// value uses the default case.
        /// </summary>
        private int PartnerMotionPos;
        /// <summary>
        /// Rotation of slot 3 in 45-degree steps when it is not attached to slot 2. A negative
        /// value leaves it unrotated.
        /// </summary>
        private int PcMotionDirection;
        #endregion スイッチ

        #region 各変数

        /// <summary>
        /// Index of the current motion in each Motion[slot]. It is -1 until the first SelectMotion.
        /// </summary>
        private int MotionNum = -1;
        /// <summary>
        /// Motion being faded out during a cross-fade. SelectMotion sets it to 0 when no fade is
        /// started.
        /// </summary>
        private int OldMotionNum = -1;

        /// <summary>
        /// Highest multisample level found in DXInitialize: 0 means none, 1 means two samples and 2
        /// means four samples. SetMultiSample clamps its argument to this.
        /// </summary>
        public int MultiSample
        {
            get { return MultiSample_; }
        }

        private int MultiSample_;

        /// <summary>
        /// 3 when both vertex and pixel shader versions are at least 3.0, otherwise 2. DXInitialize
        /// refuses versions below 2.0.
        /// </summary>
        public int ShaderVersion
        {
            get { return ShaderVersion_; }
        }

        private int ShaderVersion_;

        /// <summary>
        /// Timer value from which playback time is counted. Render sets it on IsMotionChange, and
        /// Animation sets it when a cross-fade ends, so every new motion starts at its first
        /// keyframe.
        /// </summary>
        public long motion_start_time { get; set; }

        /// <summary>
        /// Playback position in keyframe units, wrapped by the last keyframe of the motion.
        /// Animation writes it, and with Speed at or below zero it is reused instead of being
        /// recomputed.
        /// </summary>
        public float motion_count { get; set; }

        /// <summary>
        /// Longest last keyframe over slots 1 and up for the selected motion, with a floor of 1.
        /// SelectMotion computes it.
        /// </summary>
        public long MotionLengthMax { get; set; }

        // 再生速度
        public float Speed { get; set; }
        /// <summary>
        /// Timer value at which the running cross-fade started. -1 means no start time yet:
        /// Animation fills it on the first blended frame, so the fade is measured from the first
        /// rendered frame and not from the SelectMotion call.
        /// </summary>
        private long motion_change_time;

        #region ビュー調整変数
        /// <summary>
        /// Requested client size. SetViewSize updates these fields, while GetViewSize reports the
        /// real ClientSize.
        /// </summary>
        private int clientHeight = 600;
        private int clientWidth = 800;
        /// <summary>
        /// Camera angles in degrees around target. Render turns them into a position on a sphere,
        /// and View_MouseMove keeps _rotate_X between 96 and 264.
        /// </summary>
        private float _rotate_Y = -90;
        private float _rotate_X = 180;

        /// <summary>
        /// Distance from the camera to target. The mouse wheel keeps it within 20 to 50000.
        /// </summary>
        private float _距離 = 300;

        /// <summary>
        /// Point the camera looks at. Left-drag pans it and a right double-click resets it.
        /// </summary>
        private Vector3 target = new Vector3(0.0f, 70.0f, 0.0f);

        /// <summary>
        /// Light angles in degrees and distance, turned into _light by Render in the same way as
        /// the camera.
        /// </summary>
        private float __light_X = 0;
        private float _light_Y = 90;
        private float _light_距離 = 500;

        /// <summary>
        /// Vertical light angle in degrees. The constructor sets it to 150.
        /// </summary>
        public float _light_X
        {
            get
            {
                return __light_X;
            }
            set
            {
                __light_X = value;
            }
        }

        #endregion ビュー調整変数

        /// <summary>
        /// Last mouse position, used to compute drag deltas.
        /// </summary>
        private System.Drawing.Point _oldMousePoint = System.Drawing.Point.Empty;
        #endregion 各変数

        #region ポインタ変数

        /// <summary>
        /// Model data for each slot, null for empty slots. Each Pmx also holds the vers array that
        /// is uploaded to its vertex buffer.
        /// </summary>
        Pmx[] pmx;

        /// <summary>
        /// Indexed as [slot][motion][part]. Each part is an MrbMotion with its own bones, keyframes
        /// and pools of vectors, scalings and quaternions.
        /// </summary>
        MrbMotion[][][] Motion;

        /// <summary>
        /// Passed to Tga2Bmp when textures are loaded.
        /// </summary>
        EcoSearch es;
        #endregion ポインタ変数

        #region Direct3D変数
        Device device_;             //描画デバイスD3Dメインクラス
        Effect effect;               //HLSLコードを使った描画に必要なクラス
        /// <summary>
        /// Kept so that SetMultiSample and deviceReset can reset the device with the same settings.
        /// </summary>
        PresentParameters presentParam_;  //デバイスの動作を特定クラス

        #region デバイス変数

        Color4 DefDiff;
        Color4 DefAmbient;

        /// <summary>
        /// One vertex and one index buffer per slot, rebuilt by CreateVertex and released by
        /// clearDevice.
        /// </summary>
        VertexBuffer[] vertexBuffer_;       //頂点情報バッファ描画デバイスの頂点情報
        IndexBuffer[] indexBuffer_;     //インデックスバッファ
        /// <summary>
        /// Indexed as [slot][Material.TextureIndex]. An entry stays null when its TGA file could
        /// not be opened.
        /// </summary>
        Texture[][] texture_;        //テクスチャ
        /// <summary>
        /// Bound as g_Texture for materials whose TextureIndex is -1.
        /// </summary>
        Texture textureNull;                  //モデル表示テクスチャ(参照先)
        /// <summary>
        /// Loaded from data\toon.bmp and shared by all slots. Each CreateTexture call replaces it.
        /// </summary>
        Texture textureToon;              //テクスチャ(トゥーン)
        /// <summary>
        /// Per slot, a one-row float texture holding CombMat. CreateBoneTexture rebuilds it on
        /// every Render.
        /// </summary>
        Texture[] boneTexture;
        /// <summary>
        /// Shadow-map render target and its depth surface, created by CreateShadowMap at
        /// ShadowMapSize.
        /// </summary>
        Texture targetTexture = null;
        Surface depthStencilSurface = null;
        Surface targetSurface = null;
        /// <summary>
        /// Back buffer and depth surface captured in CreateShadowMap. Render restores them after
        /// the shadow pass, and SavePng reads oldRenderTarget.
        /// </summary>
        Surface oldDepthBuffer = null;
        Surface oldRenderTarget = null;
        /// <summary>
        /// Sprite and font used to draw the FPS and save-message text.
        /// </summary>
        Sprite sp;
        SharpDX.Direct3D9.Font font_;
        #endregion デバイス変数

        #region Boneデータ
        /// <summary>
        /// Bones per slot, built by InitBone from the Pmx bone list.
        /// </summary>
        BoneClass[][] Bone;
        /// <summary>
        /// Index of slot 2's bone named s_chara, or -1. When set and IsAnime is off, slot 3 is
        /// drawn attached to that bone.
        /// </summary>
        int partnerRoot = -1;

        /// <summary>
        /// Bone name to index per slot. With duplicate names the first index wins, and InitMotion
        /// uses this map to resolve motion bones.
        /// </summary>
        Dictionary<string, int>[] BoneNameToIndex;

        Matrix[] ModelMatrix;
        /// <summary>
        /// Final skinning matrix per bone: OffsetMat * BoneMat * Scaling. It is sent to the GPU via
        /// boneTexture or used by AnimationToCpu.
        /// </summary>
        Matrix[][] CombMat;
        /// <summary>
        /// Uniform scale per slot, 1 by default. It is folded into CombMat by Animation and
        /// NoAnimation.
        /// </summary>
        float[] Scaling;

        #endregion Boneデータ

        #region カメラ・ライト変数
        /// <summary>
        /// Camera position, recomputed in every Render from the angles, the distance and target.
        /// </summary>
        Vector3 _camera;            //カメラの位置 
        /// <summary>
        /// Light vector passed as mLightDir. Render rewrites X, Y and Z, while W stays 0.
        /// </summary>
        Vector4 _light;             //光源の向く位置
        #endregion カメラ・ライト変数

        /// <summary>
        /// Offsets match ViewVertex: 12 bytes per Float3, 4 bytes for the packed Color, 8 for
        /// Float2 and 16 per Float4.
        /// </summary>
        VertexElement[] elements = new VertexElement[]
    	{
	    	new VertexElement ( 0,  0, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0),
    		new VertexElement ( 0, 12, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Normal, 0),
		    new VertexElement ( 0, 24, DeclarationType.Color,  DeclarationMethod.Default, DeclarationUsage.Color, 0),
		    new VertexElement ( 0, 28, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0),
		    new VertexElement ( 0, 36, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.BlendIndices, 0),
		    new VertexElement ( 0, 52, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.BlendWeight, 0),
		    VertexElement.VertexDeclarationEnd
	    };

        /// <summary>
        /// Created in InitDevice, set on the device once, and disposed in clearDevice.
        /// </summary>
        VertexDeclaration decl;

        /// <summary>
        /// Multisample type in use. It starts as None and is changed only by SetMultiSample.
        /// </summary>
        MultisampleType nMultiSample;

        /// <summary>
        /// Clear colour of the back buffer at the start of the normal pass.
        /// </summary>
        ColorBGRA nBackColor = new ColorBGRA(0, 0, 255, 255);

        /// <summary>
        /// Side length in texels of the square shadow map. It is also sent to the effect as
        /// ShadowSize.
        /// </summary>
        int ShadowMapSize = 512;

        /// <summary>
        /// Outline weight passed to the effect as g_Weight.
        /// </summary>
        private int nWeight = 10;

        #endregion Direct3D変数

        #region その他変数

        /// <summary>
        /// Folder into which SavePng writes.
        /// </summary>
        private string SsPath;
        /// <summary>
        /// Sign applied to the wheel delta: 1 or -1, set by SetZoomMode.
        /// </summary>
        private int Zoom = -1;

        private bool IsSsDisable;
        /// <summary>
        /// Timer value up to which Render draws the save message.
        /// </summary>
        long SsMessageCount;
        #endregion その他変数

        #region コードー

        /* コンストラクタ */
        public EcoView(EcoSearch _es)
        {
            // Designer settings are applied first so that the lines below override them.
            InitializeComponent();

            MinimumSize = new Size(60,60);
            MaximizeBox = true;
            MinimizeBox = false;

            // If ClientSizeChanged fires here, deviceReset does nothing because device_ is still
            // null.
            ClientSize = new Size(clientWidth, clientHeight);

            // The form paints no background of its own, so GDI does not draw over or flicker the
            // Direct3D output.
            SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);

            es = _es;

            //Direct3D9初期化関数
            if (!DXInitialize())
            {
                MessageBox.Show("初期化に失敗しました");
                Application.Exit();
            }

            // Every per-slot array gets ModelNumMax entries. boneTexture follows further down.
            Bone = new BoneClass[ModelNumMax][];
            CombMat = new Matrix[ModelNumMax][];
            Motion = new MrbMotion[ModelNumMax][][];
            Scaling = new float[ModelNumMax];
            pmx = new Pmx[ModelNumMax];
            texture_ = new Texture[ModelNumMax][];
            vertexBuffer_ = new VertexBuffer[ModelNumMax];
            indexBuffer_ = new IndexBuffer[ModelNumMax];
            BoneNameToIndex = new Dictionary<string, int>[ModelNumMax];
            ModelMatrix = new Matrix[ModelNumMax];

            // Each slot starts with scale 1, an empty bone-name map and an identity model matrix.
            for (int a = 0; a < ModelNumMax; a++)
            {
                Scaling[a] = 1.0f;
                BoneNameToIndex[a] = new Dictionary<string, int>();
                ModelMatrix[a] = Matrix.Identity;

            }

            boneTexture = new Texture[ModelNumMax]; 

            // Lets Render run from now on.
            IsInt = true;

            Speed = 1.0f;

            _light_X = 150;

            IsSave = false;

            DefDiff = new Color4(1.0f, 1.0f, 1.0f, 1.0f);
            DefAmbient = new Color4(0.5f, 0.5f, 0.5f, 1.0f);
        }

        #region パブリックメソッド

        /// <summary>
        /// Takes effect on the next Animation or NoAnimation call, which folds the scale into
        /// CombMat.
        /// </summary>
        public void SetScale(ModelType modelType, float scale)
        {
            Scaling[(int)modelType] = scale;
        }

        public void SetOutline(bool f)
        {
            IsOutline = f;
        }

        public void SetAnime(bool f)
        {
            IsAnime = f;
        }

        public void SetFloor(bool b)
        {
            IsFloor = b;
        }

        /// <summary>
        /// True turns shadows off: the shadow pass is skipped and the no-shadow floor technique is
        /// used.
        /// </summary>
        public void SetShadow(bool b)
        {
            IsNoShadowRender = b;
        }

        public void SetOutlineWeight(int w)
        {
            nWeight = w;
        }

        /// <summary>
        /// The stored angle is the argument plus 90, so 0 gives 90, the initial value of _light_Y.
        /// </summary>
        public void SetLightRotationY(float y)
        {
            _light_Y = y + 90;
        }

        /// <summary>
        /// n is clamped to MultiSample, then 0 maps to None, 1 to two samples, 2 to four samples,
        /// and anything else (negative included) to None. For example, with MultiSample 1 a request
        /// of 2 becomes two samples. The device is reset only when the type actually changes.
        /// </summary>
        public void SetMultiSample(int n)
        {
            if (n > MultiSample)
            {
                n = MultiSample;
            }

            MultisampleType temp = nMultiSample;

            switch (n)
            {
                case 0:
                    nMultiSample = MultisampleType.None;
                    break;
                case 1:
                    nMultiSample = MultisampleType.TwoSamples;
                    break;
                case 2:
                    nMultiSample = MultisampleType.FourSamples;
                    break;
                default:
                    nMultiSample = MultisampleType.None;
                    break;
            }

            if (temp != nMultiSample)
            {
                presentParam_.MultiSampleType = nMultiSample;

                deviceReset();
            }
        }

        /// <summary>
        /// Preset sizes: 0 gives 640x480, 1 gives 800x600, 2 gives 1024x768, and any other value
        /// gives 640x480. Setting ClientSize raises ClientSizeChanged, which resets the device.
        /// </summary>
        public void SetViewSize(int n)
        {
            switch (n)
            {
                case 0:
                    clientWidth = 640;
                    clientHeight = 480;
                    break;
                case 1:
                    clientWidth = 800;
                    clientHeight = 600;
                    break;
                case 2:
                    clientWidth = 1024;
                    clientHeight = 768;
                    break;
                default:
                    clientWidth = 640;
                    clientHeight = 480;
                    break;
            }
            ClientSize = new Size(clientWidth, clientHeight);
        }

        public void SetViewSize(int w, int h)
        {
            clientWidth = w;
            clientHeight = h;
            ClientSize = new Size(w, h);
        }

        /// <summary>
        /// Reports the current client area, which differs from clientWidth and clientHeight after
        /// the user resizes the window.
        /// </summary>
        public void GetViewSize(out int w, out int h)
        {
            w = ClientSize.Width;
            h = ClientSize.Height;
        }


        /// <summary>
        /// true makes the wheel's zoom direction the opposite of false.
        /// </summary>
        public void SetZoomMode(bool b)
        {
            if (b)
            {
                Zoom = 1;
            }
            else
            {
                Zoom = -1;
            }
        }

        public void SetGpuBlend(bool b)
        {
        }

        public void SetSsPath(string p)
        {
            SsPath = p;
        }

        public void SetSsDisable(bool b)
        {
            IsSsDisable = b;
        }

        /// <summary>
        /// A non-null model gets new buffers, textures and bones for its slot while IsInt is set.
        /// Because InitBone rebuilds the bone-name map, motions already set for that slot keep
        /// stale indices until InitMotion runs again, as SetMotion does. Clearing the RidePartner
        /// slot also detaches slot 3 from slot 2.
        /// </summary>
        public void SetPmx(ModelType modelType, Pmx _pmx)
        {
            pmx[(int)modelType] = _pmx;

            if (pmx[(int)modelType] != null)
            {
                if (IsInt)
                {
                    CreateVertex((int)modelType);
                    CreateTexture((int)modelType);
                    InitBone((int)modelType);

                    IsInt = true;
                }
            }
            else if (modelType == ModelType.RidePartner)
            {
                partnerRoot = -1;
            }
        }

        /// <summary>
        /// true draws slot 4 at the origin with no rotation instead of at a PartnerMotionPos
        /// placement.
        /// </summary>
        public void SetPartnerType(bool setOverlap)
        {
            IsOverlap = setOverlap;
        }
        private bool IsOverlap;

        /// <summary>
        /// Stores the motions, re-resolves bone names for all slots, and asks the next Render to
        /// restart the motion clock. It then reselects the current motion and partner position,
        /// with PcMotionDirection reset to 0.
        /// </summary>
        public void SetMotion(ModelType modelType, MrbMotion[][] _motion)
        {
            Motion[(int)modelType] = _motion;

            InitMotion();

            IsMotionChange = true;
            motion_change_time = -1;

            SelectMotion(MotionNum, PartnerMotionPos,0);
        }

        /// <summary>
        /// Starts a cross-fade from the current motion to m unless one is already running. Playback
        /// at Speed 0, or a first selection (OldMotionNum -1), switches at once without a fade. In
        /// every case it recomputes MotionLengthMax for the new motion.
        /// </summary>
        public void SelectMotion(int m,int setPartnerMotionPos,int pcMotionDir)
        {
            if (!IsMotionChanging)
            {
                OldMotionNum = MotionNum;
                MotionNum = m;
                IsMotionChanging = true;
                motion_change_time = -1;

                if (Speed == 0 || OldMotionNum == -1)
                {
                    IsMotionChanging = false;
                    OldMotionNum = 0;
                }
            }
            else
            {
                // A call during a fade only swaps the motion indices. motion_change_time is kept,
                // so the fade still ends on its first schedule.
                OldMotionNum = MotionNum;
                MotionNum = m;
            }

            PartnerMotionPos = setPartnerMotionPos;
            PcMotionDirection = pcMotionDir;

            // Starts at 1 so the length is never zero, even when no motion has keyframes.
            MotionLengthMax = 1;

            // Slot 0 is never measured. The upper bound is the number of ModelType names, so that
            // enum must not have more members than ModelNumMax.
            for (int a = 1; a < Enum.GetNames(typeof(ModelType)).Length; a++)
            {
                if (Motion[a] != null)
                {
                    if (Motion[a][MotionNum] != null)
                    {

                        for (int b = 0; b < Motion[a][MotionNum].Length; b++)
                        {
                            MrbMotion m1 = Motion[a][MotionNum][b];
                            if (m1.keyframeNum != 0)
                            {
                                // The last keyframe of a part is its length. For example, parts
                                // ending at 120 and 90 give MotionLengthMax 120.
                                int nows = m1.keyframe[m1.keyframeNum - 1];

                                if (nows > MotionLengthMax)
                                {
                                    MotionLengthMax = nows;
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// The shadow target and depth surface are recreated at once at the new size.
        /// </summary>
        public void SetSmSize(int size)
        {
            ShadowMapSize = size;

            CreateShadowMap();
        }

        public void SetBackColor(ColorBGRA c)
        {
            nBackColor = c;
        }

        public void SetFpsDraw(bool b)
        {
            IsNoFpsDraw = b;
        }

        /********************** DirectX9初期化 */
        public bool DXInitialize()
        {
            //device初期化
            presentParam_ = new PresentParameters();
            // Windowed mode with a D24S8 depth buffer, one back buffer, and presentation without
            // waiting for vertical sync.
            presentParam_.Windowed = true;                               //ウィンド表示
            presentParam_.SwapEffect = SwapEffect.Discard;                       //Discard=高速化
            presentParam_.AutoDepthStencilFormat = Format.D24S8;               //24bitでZ軸描画
            presentParam_.EnableAutoDepthStencil = true;                       //奥行判定を有効化
            // nMultiSample is still None here, as only SetMultiSample changes it.
            presentParam_.MultiSampleType = nMultiSample;                       //マルチサンプリング無し
            presentParam_.MultiSampleQuality = 0;                                  //マルチサンプルクォリティ(0以上)
            presentParam_.BackBufferCount = 1;                                     //バックバッファ数

            presentParam_.BackBufferWidth = 0;                                      //バックバッファ幅はウィンドウサイズにあわす
            presentParam_.BackBufferHeight = 0;                                     //バックバッファ高はウィンドウサイズにあわす
            presentParam_.PresentationInterval = PresentInterval.Immediate;       //即時実行

            //device作成
            Direct3D direct3D = new Direct3D();

            // ディスプレイフォーマットが32ビットカラーであることを確認
            Format format = direct3D.GetAdapterDisplayMode(0).Format;                               //アダプタ0番のフォーマット情報
            // Only a 32-bit X8R8G8B8 desktop is accepted. Otherwise a message is shown and
            // initialisation fails.
            if (format != Format.X8R8G8B8)
            {
                MessageBox.Show("画面の色をTrue Color(32ビット)にしてください。", "初期化の中止");
                return false;
            }

            // ハードウェアT&L機能とシェーダバージョンをチェック
            Capabilities caps;           //ディスプレイアダプタ能力クラス

            // Shader model 2.0 is the minimum for both vertex and pixel shaders. Versions below
            // that end initialisation with a message.
            caps = direct3D.GetDeviceCaps(0, DeviceType.Hardware);               //ハードウェア描画オブジェクト作成
            if (caps.VertexShaderVersion < new Version(2, 0))
            {
                MessageBox.Show("頂点シェーダのバージョンが2.0未満のため中止します。", "初期化の中止");
                return false;
            }

            if (caps.PixelShaderVersion < new Version(2, 0))
            {
                MessageBox.Show("ピクセルシェーダのバージョンが2.0未満のため中止します。", "初期化の中止");
                return false;
            }

            if (caps.VertexShaderVersion >= new Version(3, 0) && caps.PixelShaderVersion >= new Version(3, 0))
            {
                ShaderVersion_ = 3;
            }
            else
            {
                ShaderVersion_ = 2;
            }

            //SamplesTypeテスト
            MultiSample_ = 0;
            // Four samples are tried before two for an A8R8G8B8 windowed back buffer, and
            // MultiSample_ records the best one supported.
            if (direct3D.CheckDeviceMultisampleType(0, DeviceType.Hardware, Format.A8R8G8B8, true, MultisampleType.FourSamples))
            {
                MultiSample_ = 2;
            }
            else if (direct3D.CheckDeviceMultisampleType(0, DeviceType.Hardware, Format.A8R8G8B8, true, MultisampleType.TwoSamples))
            {
                MultiSample_ = 1;
            }

            //device作成
            try
            {
                // Hardware vertex processing is required. If creation throws, a message is shown
                // and false is returned.
                device_ = new Device(direct3D, 0, DeviceType.Hardware, this.Handle,
                                    CreateFlags.HardwareVertexProcessing,
                                    presentParam_);
            }
            catch (SharpDXException)
            {
                MessageBox.Show("Direct3Dの初期化に失敗しました。", "初期化の失敗");
                return false;
            }

            //パラメータ初期化
            _camera = new Vector3();       //カメラの位置初期化
            // Render overwrites X, Y and Z every frame, so only W = 0 lasts.
            _light = new Vector4(0.0f, -15.0f, 50.0f, 0.0f);

            // Loads the effect and the vertex declaration before anything is drawn.
            InitDevice();

            // Font used by font_ for the FPS and save-message text.
            System.Drawing.Font byDotFont = new System.Drawing.Font("ＭＳゴシック", 16, FontStyle.Regular);

            font_ = new SharpDX.Direct3D9.Font(device_, byDotFont);
            sp = new Sprite(device_);

            // Runs last because it captures the device's current back buffer and depth surface.
            // Render restores these after the shadow pass.
            CreateShadowMap();

            return true;
        }

        private void InitDevice()
        {
            // The effect file is chosen by IsGpuBlend and loaded from the data folder under the
            // startup path. deviceReset calls this again after every Reset.
            string filename;

            if (IsGpuBlend)
            {
                filename = Application.StartupPath + "\\data\\BlendHLSL.fx";
            }
            else
            {
                filename = Application.StartupPath + "\\data\\BasicHLSL.fx";
            }

            effect = Effect.FromFile(device_, filename, ShaderFlags.None);              //HLSLコードを読み込んだEffectクラス作成
            decl = new VertexDeclaration(device_, elements);                           //頂点要素作成
            // Set once for the whole device. Every draw in Render therefore uses the ViewVertex
            // layout.
            device_.VertexDeclaration = decl;                                          //頂点要素を使うように設定
        }

        /// <summary>
        /// Replaces the shadow-map target and depth surface, then captures the device's current
        /// render target and depth surface for Render to restore. Called while the window's own
        /// back buffer is bound, which holds in DXInitialize, SetSmSize and resetResource.
        /// </summary>
        private void CreateShadowMap()
        {
            if (targetTexture != null)
            {
                targetTexture.Dispose();
            }

            if (depthStencilSurface != null)
            {
                depthStencilSurface.Dispose();
            }

            if (targetSurface != null)
            {
                targetSurface.Dispose();
            }

            if (oldDepthBuffer != null)
            {
                oldDepthBuffer.Dispose();
                oldDepthBuffer = null;

            }

            if (oldRenderTarget != null)
            {
                oldRenderTarget.Dispose();
                oldRenderTarget = null;
            }

            // A single-level R32F target, so each shadow-map texel holds one 32-bit float.
            targetTexture = new Texture(device_, ShadowMapSize, ShadowMapSize, 1, Usage.RenderTarget, Format.R32F, Pool.Default);
            targetSurface = targetTexture.GetSurfaceLevel(0);

            // The shadow pass needs its own depth surface of the same size, as a Direct3D9 depth
            // surface may not be smaller than the render target it is used with.
            depthStencilSurface = Surface.CreateDepthStencil(device_, ShadowMapSize, ShadowMapSize, Format.D24S8, MultisampleType.None, 0, true);

            // These getters return new references, which clearDevice or the next call here
            // disposes.
            oldDepthBuffer = device_.DepthStencilSurface;
            oldRenderTarget = device_.GetRenderTarget(0);

        }


        #endregion パブリックメソッド

        #region コードー作成メソッド

        /********************** 頂点作成 */
        private bool CreateVertex(int n)
        {
            // Empty slots and models without materials produce no buffers, and false is returned.
            if (pmx[n] == null)
            {
                return false;
            }

            if (pmx[n].MaterialNum == 0)
            {
                return false;
            }

            // The old buffer is released before a new one is made, so a slot can be rebuilt any
            // number of times.
            if (vertexBuffer_[n] != null)
            {
                vertexBuffer_[n].Dispose();
            }

            //Vertex 作成
            vertexBuffer_[n] = new VertexBuffer(device_, ViewVertex.GetSize() * pmx[n].VertexNum,
                                        Usage.None,
                                        VertexFormat.None,
                                        Pool.Managed);       //モデルの頂点数で作成
                                                             //Vertex に情報を書き込む
            pmx[n].vers = new ViewVertex[pmx[n].VertexNum];

            // Fills pmx.vers from the model vertices. An unused bone slot (-1) becomes bone 0 with
            // weight 0, so the shader reads a valid matrix that adds nothing. For example, bones
            // (5,-1,-1,-1) with weights (1,0,0,0) become indices (5,0,0,0) with weights (1,0,0,0).
            for (int a = 0; a < pmx[n].VertexNum; a++)
            {
                Pmx.PmxVertex v = pmx[n].Vertex[a];
                Vector4 BlendWeight;
                Vector4 BlendIndices;

                BlendWeight = new Vector4();
                BlendIndices = new Vector4();


                BlendWeight[0] = v.BoneWeight.weight0;
                BlendWeight[1] = v.BoneWeight.weight1;
                BlendWeight[2] = v.BoneWeight.weight2;
                BlendWeight[3] = v.BoneWeight.weight3;

                BlendIndices[0] = v.BoneWeight.bone0.index;
                BlendIndices[1] = v.BoneWeight.bone1.index;
                BlendIndices[2] = v.BoneWeight.bone2.index;
                BlendIndices[3] = v.BoneWeight.bone3.index;

                if (BlendIndices[0] == -1)
                {
                    BlendIndices[0] = 0;
                    BlendWeight[0] = 0.0f;
                }

                if (BlendIndices[1] == -1)
                {
                    BlendIndices[1] = 0;
                    BlendWeight[1] = 0.0f;
                }

                if (BlendIndices[2] == -1)
                {
                    BlendIndices[2] = 0;
                    BlendWeight[2] = 0.0f;
                }

                if (BlendIndices[3] == -1)
                {
                    BlendIndices[3] = 0;
                    BlendWeight[3] = 0.0f;
                }

                pmx[n].vers[a].Position = v.v;
                pmx[n].vers[a].Normal = v.n;
                pmx[n].vers[a].Color = v.argb;
                pmx[n].vers[a].TextureCoordinate = v.uv;

                pmx[n].vers[a].BlendIndices = BlendIndices;
                pmx[n].vers[a].BlendWeight = BlendWeight;

            }

            // Offset and size 0 lock the whole buffer. The vers array is then copied in.
            vertexBuffer_[n].Lock(0, 0, LockFlags.None).WriteRange(pmx[n].vers);
            vertexBuffer_[n].Unlock();

            //face作成
            if (indexBuffer_[n] != null)
            {
                indexBuffer_[n].Dispose();
            }

            // FaceNum * 4 bytes with 32-bit indices gives room for FaceNum indices, so FaceNum
            // counts indices rather than triangles.
            indexBuffer_[n] = new IndexBuffer(device_, pmx[n].FaceNum * 4,
                                                Usage.WriteOnly,
                                                Pool.Managed,
                                                false);                  //16ではなく32ビット
            indexBuffer_[n].Lock(0, 0, LockFlags.None).WriteRange(pmx[n].Face);
            indexBuffer_[n].Unlock();

            return true;
        }
        /********************** テクスチャ作成 */
        private void CreateTexture(int n)
        {
            // Empty slots and models without materials keep whatever textures they had.
            if (pmx[n] == null)
            {
                return;
            }

            if (pmx[n].MaterialNum == 0)
            {
                return;
            }


            //テクスチャ作成
            if (texture_[n] != null)
            {
                // All old textures of the slot are released before the array is replaced.
                for (int a = 0, max = texture_[n].Length; a < max; a++)
                {
                    if (texture_[n][a] != null)
                    {
                        texture_[n][a].Dispose();
                        texture_[n][a] = null;
                    }
                }
            }

            texture_[n] = new Texture[pmx[n].TextureNum];
            TgaClass.Tga2Bmp t2b = new TgaClass.Tga2Bmp(es);

            // Only the file name of each texture is used, with its extension changed to .tga. For
            // example, a name ending in body.png is looked up as body.tga. If it is not found, the
            // entry stays null.
            for (int a = 0; a < pmx[n].TextureNum; a++)
            {
                string era = Path.GetFileNameWithoutExtension(pmx[n].TextureName[a]) + ".tga";
                MemoryStream ms = t2b.OpenTgaToMem(era);

                if (ms != null)
                {
                    texture_[n][a] = Texture.FromStream(device_, ms);
                    // The stream is not needed once the texture has been created from it.
                    ms.Dispose();
                    ms = null;
                }
            }

            // The toon texture is shared by all slots, so building any slot reloads it.
            if (textureToon != null)
            {
                textureToon.Dispose();
                textureToon = null;
            }

            textureToon = Texture.FromFile(device_, Application.StartupPath + "\\data\\toon.bmp");
        }

        private void InitBone(int n)
        {
            // Replaces the bone array, skinning matrices and name map of the slot, so any motion
            // of this slot must be resolved again by InitMotion.
            Bone[n] = new BoneClass[pmx[n].BoneNum];
            CombMat[n] = new Matrix[pmx[n].BoneNum];
            BoneNameToIndex[n] = new Dictionary<string, int>();

            for (int a = 0; a < pmx[n].BoneNum; a++)
            {
                string name = pmx[n].Bone[a].boneName;

                Bone[n][a] = new BoneClass();
                Bone[n][a].ParentBoneIndex = pmx[n].Bone[a].ParentBone.index;
                Bone[n][a].ParentBoneName = pmx[n].Bone[a].ParentBone.name;
                Bone[n][a].BoneName = name;

                Bone[n][a].v = pmx[n].Bone[a].V;
                Bone[n][a].s = pmx[n].Bone[a].s;
                Bone[n][a].q = pmx[n].Bone[a].q;
                // InitMat starts as the bone's rest transform in model space, scale then rotation
                // then translation. OffsetMat is its inverse and maps model-space vertices into
                // bone space.
                Bone[n][a].InitMat = Matrix.Scaling(Bone[n][a].s) * Matrix.RotationQuaternion(Bone[n][a].q) * Matrix.Translation(Bone[n][a].v);

                Bone[n][a].OffsetMat = Matrix.Invert(Bone[n][a].InitMat);

                // Slot 2's bone named s_chara is recorded as the attachment point used when
                // placing slot 3 in Render.
                if (n == 2)
                {
                    if (Bone[n][a].BoneName == "s_chara")
                    {
                        partnerRoot = a;
                    }
                }

                // With duplicate names the first bone keeps the name, so motions drive only that
                // one.
                if (!BoneNameToIndex[n].ContainsKey(name))
                {
                    BoneNameToIndex[n][name] = a;
                }
            }

            // A second loop is needed because it reads each parent's OffsetMat, which the first
            // loop must already have set. InitMat becomes the rest transform relative to the
            // parent: the rest world matrix times the inverse of the parent's rest world matrix.
            for (int a = 0; a < Bone[n].Length; a++)
            {
                int parent = Bone[n][a].ParentBoneIndex;
                if (parent != -1)
                {
                    Bone[n][a].InitMat *= Bone[n][parent].OffsetMat;
                }
            }
        }

        #endregion コードー作成メソッド

        #region コードーモーション
        /********************** モーション初期化 */

        public void InitMotion()
        {
            // Sets each motion bone's index to the same-named bone of the same slot, or -1 when
            // there is none. It must run again whenever a slot's bones are rebuilt, and it reaches
            // every part of every non-null motion.
            for (int a = 0; a < Motion.Length; a++)
            {
                if (Motion[a] != null)
                {

                    for (int b = 0; b < Motion[a].Length; b++)
                    {
                        if (Motion[a][b] != null)
                        {
                            for (int c = 0; c < Motion[a][b].Length; c++)
                            {
                                for (int n = 0; n < Motion[a][b][c].boneNum; n++)
                                {
                                    string name = Motion[a][b][c].bone[n].name;

                                    int result;

                                    if (BoneNameToIndex[a].TryGetValue(name, out result))
                                    {
                                        Motion[a][b][c].bone[n].index = result;
                                    }
                                    else
                                    {
                                        Motion[a][b][c].bone[n].index = -1;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /********************** 適用するモーション検索 */
        private int GetBoneNum(MrbMotion m, int index)
        {
            // Linear search from a skeleton bone index to the position of that bone in m.bone, or
            // -1 when the motion does not drive it. The cross-fade calls it twice per bone and
            // part.
            for (int a = 0; a < m.boneNum; a++)
            {
                if (index == m.bone[a].index)
                {
                    return a;
                }
            }
            return -1;
        }

        /********************** 静止 */
        private void NoAnimation(int n)
        {
            // Every skinning matrix becomes the slot's scale alone, so vertices keep their rest
            // pose, only scaled. BoneMat is not touched.
            if (Bone[n] != null)
            {
                for (int a = 0; a < Bone[n].Length; a++)
                {
                    CombMat[n][a] = Matrix.Scaling(Scaling[n]);
                }
            }
        }

        /********************** アニメーション */
        public void Animation(int modelNum, long now_time)
        {
            // Slots without bones are skipped entirely, and their CombMat keeps whatever it last
            // held.
            if (Bone[modelNum] == null)
            {
                return;
            }

            // Each bone starts from its rest transform relative to its parent, so bones no motion
            // drives stay at rest.
            for (int a = 0; a < Bone[modelNum].Length; a++)
            {
                Bone[modelNum][a].BoneMat = Bone[modelNum][a].InitMat;
                CombMat[modelNum][a] = Matrix.Identity;
            }

            // Steady playback: each part of the current motion is sampled at the elapsed time.
            if (!IsMotionChanging)
            {
                if (Motion[modelNum] == null)
                {
                    return;
                }

                // A missing motion entry is replaced by an empty array, so the loop and the checks
                // at the end of this method see zero parts.
                if (Motion[modelNum][MotionNum] == null)
                {
                    Motion[modelNum][MotionNum] = new MrbMotion[0];
                }

                for (int moveNum = 0; moveNum < Motion[modelNum][MotionNum].Length; moveNum++)		//動きの終わりに達していないなら
                {
                    float t;

                    MrbMotion m = Motion[modelNum][MotionNum][moveNum];

                    if (m.keyframeNum != 0)
                    {
                        int finalMotion = m.keyframe[m.keyframeNum - 1];

                        // Elapsed time times Speed, wrapped by the last keyframe. For example,
                        // start 1000, now 1600, Speed 0.5 and last keyframe 200 give (600 * 0.5) %
                        // 200 = 100. At Speed 0 or below, the raw timer is wrapped instead.
                        if (Speed > 0)
                        {
                            motion_count = ((now_time - motion_start_time) * Speed) % finalMotion;
                        }
                        else
                        {
                            motion_count = now_time % finalMotion;
                        }

                        int fi = 0;

                        int si = 0;

                        // fi becomes the first segment whose end keyframe is not below
                        // motion_count. With keyframes 0, 30, 60 and count 45, fi = 1, si = 2 and
                        // t = (45 - 30) / 30 = 0.5.
                        for (int c = 0; c < m.keyframeNum - 1; c++)
                        {
                            if (motion_count <= m.keyframe[c + 1])
                            {
                                fi = c;
                                break;
                            }
                        }

                        // With a single keyframe si stays 0, so fi == si, t = 0 and that key is
                        // used as it is.
                        if (m.keyframeNum > 1)
                        {
                            si = fi + 1;
                        }

                        if (fi == si)
                        {
                            t = 0;
                        }
                        else
                        {
                            t = (float)(motion_count - m.keyframe[fi]) / ((float)m.keyframe[si] - (float)m.keyframe[fi]);
                        }

                        for (int bone_no = 0; bone_no < m.boneNum; bone_no++)
                        {
                            int bonenum = m.bone[bone_no].index;	//モーションボーン番号をスキニングボーン番号に変換

                            if (bonenum != -1)	//スキニングボーンに該当なしなら動かさない
                            {
                                // keyIndex maps a keyframe position to entries in the shared
                                // vector, scaling and quaternion pools. Equal indices on both
                                // sides skip interpolation.
                                int fv = m.keyIndex[bone_no].vectorIndex[fi];
                                int fs = m.keyIndex[bone_no].scalingIndex[fi];
                                int fq = m.keyIndex[bone_no].quaternionIndex[fi];

                                int sv = m.keyIndex[bone_no].vectorIndex[si];
                                int ss = m.keyIndex[bone_no].scalingIndex[si];
                                int sq = m.keyIndex[bone_no].quaternionIndex[si];

                                Quaternion fq2 = m.quaternion[fq];
                                Quaternion sq2 = m.quaternion[sq];

                                // NaN components become 0, so one bad key cannot turn the whole
                                // matrix chain into NaN.
                                fq2 = CheckQuaternionNaN(fq2);
                                sq2 = CheckQuaternionNaN(sq2);

                                Vector3 v;
                                Vector3 s;
                                Quaternion q;

                                if (t == 0)
                                {
                                    v = m.vector[fv];
                                    s = m.scaling[fs];
                                    q = fq2;
                                }
                                else
                                {
                                    if (fv == sv)
                                    {
                                        v = m.vector[fv];
                                    }
                                    else
                                    {
                                        v = Vector3.Lerp(m.vector[fv], m.vector[sv], t);
                                    }

                                    if (fs == ss)
                                    {
                                        s = m.scaling[fs];
                                    }
                                    else
                                    {
                                        s = Vector3.Lerp(m.scaling[fs], m.scaling[ss], t);
                                    }
                                    if (fq2 == sq2)
                                    {
                                        q = fq2;
                                    }
                                    else
                                    {
                                        q = Quaternion.Slerp(fq2, sq2, t);
                                    }
                                }

                                // Replaces the bone's rest transform, relative to its parent, with
                                // the sampled one. The parent chain is applied at the end of the
                                // method.
                                Matrix MS = Matrix.Scaling(s);	//各ボーンの姿勢行列を作成
                                Matrix MQ = Matrix.RotationQuaternion(q);
                                Matrix MV = Matrix.Translation(v);

                                Matrix bloneMat = MS * MQ * MV;

                                Bone[modelNum][bonenum].BoneMat = bloneMat;
                            }
                        }
                    }
                }
            }
            //モーション切り替え
            else
            {
                // The fade clock starts at the first Animation call after SelectMotion, not at the
                // call itself.
                if (motion_change_time == -1)
                {
                    motion_change_time = now_time;
                }

                // The loop runs over the new motion's parts, and a part is blended only if the old
                // motion also has it.
                int loopCount = 0;
                if (Motion[modelNum] != null)
                {
                    if (Motion[modelNum][MotionNum] != null)
                    {
                        loopCount = Motion[modelNum][MotionNum].Length;
                    }
                }
                for (int moveNum = 0; moveNum < loopCount; moveNum++)		//動きの終わりに達していないなら
                {
                    if (Motion[modelNum][OldMotionNum].Length > moveNum)
                    {
                        float t;

                        MrbMotion mOld = Motion[modelNum][OldMotionNum][moveNum];
                        MrbMotion mNew = Motion[modelNum][MotionNum][moveNum];

                        if (mOld.keyframeNum != 0)
                        {
                            int finalMotion = mOld.keyframe[mOld.keyframeNum - 1];

                            if (Speed > 0)
                            {
                                // The old motion is frozen where it stood when the fade began. Its
                                // pose is taken at keyframe fi without interpolation, while the
                                // new motion is taken at its first keyframe.
                                motion_count = ((motion_change_time - motion_start_time) * Speed) % finalMotion;
                            }
                            else
                            {
                                motion_count = motion_count % finalMotion;
                            }

                            int fi = 0;

                            for (int c = 0; c < mOld.keyframeNum - 1; c++)
                            {
                                if (motion_count <= mOld.keyframe[c + 1])
                                {
                                    fi = c;
                                    break;
                                }
                            }

                            // Fade ratio over change_time, clamped to 1. For example, 125 units
                            // after the start gives t = 0.5.
                            t = (now_time - motion_change_time) / (float)change_time;		//アニメーションカウントから補間比率を算出

                            if (t > 1.0f)
                            {
                                t = 1.0f;
                            }

                            // Runs over every skeleton bone. A side that does not drive the bone
                            // uses zero translation, unit scale and identity rotation, and a bone
                            // driven by neither side keeps its rest transform.
                            for (int bone_no = 0; bone_no < Bone[modelNum].Length; bone_no++)
                            {
                                Vector3 ov;
                                Vector3 nv;
                                Quaternion oq;
                                Quaternion nq;
                                Vector3 os;
                                Vector3 ns;
                                int bonenumOld = GetBoneNum(mOld, bone_no);
                                int bonenumNew = GetBoneNum(mNew, bone_no);

                                if (bonenumOld != -1 || bonenumNew != -1)	//スキニングボーンに該当なしなら動かさない
                                {
                                    if (bonenumOld == -1)
                                    {
                                        ov = Vector3.Zero;
                                        os = new Vector3(1, 1, 1);
                                        oq = Quaternion.Identity;
                                    }
                                    else
                                    {
                                        int fv = mOld.keyIndex[bonenumOld].vectorIndex[fi];
                                        int fs = mOld.keyIndex[bonenumOld].scalingIndex[fi];
                                        int fq = mOld.keyIndex[bonenumOld].quaternionIndex[fi];

                                        ov = mOld.vector[fv];
                                        os = mOld.scaling[fs];
                                        oq = mOld.quaternion[fq];
                                    }

                                    if (bonenumNew == -1)
                                    {
                                        nv = Vector3.Zero;
                                        ns = new Vector3(1, 1, 1);
                                        nq = Quaternion.Identity;
                                    }
                                    else
                                    {
                                        int sv = mNew.keyIndex[bonenumNew].vectorIndex[0];
                                        int ss = mNew.keyIndex[bonenumNew].scalingIndex[0];
                                        int sq = mNew.keyIndex[bonenumNew].quaternionIndex[0];

                                        nv = mNew.vector[sv];
                                        ns = mNew.scaling[ss];
                                        nq = mNew.quaternion[sq];
                                    }

                                    ov = CheckVector3NaN(ov);
                                    nv = CheckVector3NaN(nv);
                                    os = CheckVector3NaN(os);
                                    ns = CheckVector3NaN(ns);
                                    oq = CheckQuaternionNaN(oq);
                                    nq = CheckQuaternionNaN(nq);


                                    Vector3 v;
                                    Vector3 s;
                                    Quaternion q;

                                    v = Vector3.Lerp(ov, nv, t);
                                    s = Vector3.Lerp(os, ns, t);
                                    q = Quaternion.Slerp(oq, nq, t);

                                    Matrix MS = Matrix.Scaling(s);	//各ボーンの姿勢行列を作成
                                    Matrix MQ = Matrix.RotationQuaternion(q);
                                    Matrix MV = Matrix.Translation(v);

                                    Matrix bloneMat = MS * MQ * MV;

                                    Bone[modelNum][bone_no].BoneMat = bloneMat;
                                }
                            }
                        }
                    }
                }
                // Ends the fade and restarts the playback clock, so the new motion plays from its
                // start. The flag is shared, so the first slot that passes the deadline in a frame
                // ends the fade for the slots after it.
                if (now_time > motion_change_time + change_time)
                {
                    IsMotionChanging = false;

                    motion_change_time = -1;
                    motion_start_time = now_time;
                }
            }

            // Recomputes motion_count from part 0 of the current motion, truncating the scaled
            // time to a whole number. For example, elapsed 333 at Speed 1.5 gives 499, wrapped by
            // the last keyframe.
            if(Motion[modelNum] != null)
            {
                if (Motion[modelNum][MotionNum] != null)
                {
                    if (Motion[modelNum][MotionNum].Length > 0)
                    {
                        // モーションのフレーム数
                        MrbMotion m = Motion[modelNum][MotionNum][0];

                        if (m.keyframeNum > 0)
                        {
                            int finalMotion = m.keyframe[m.keyframeNum - 1];

                            if (Speed > 0)
                            {
                                motion_count = (long)((now_time - motion_start_time) * Speed) % finalMotion;
                            }
                            else
                            {
                                motion_count = motion_count % finalMotion;
                            }
                        }
                    }
                }
            }



            // Ascending order turns each BoneMat into a model-space matrix only if every parent
            // has a lower index than its children. CombMat then takes a rest-pose vertex into bone
            // space, out to the posed model space, and scales it.
            for (int a = 0; a < Bone[modelNum].Length; a++)
            {
                int parent = Bone[modelNum][a].ParentBoneIndex;
                if (parent != -1)
                {
                    Bone[modelNum][a].BoneMat *= Bone[modelNum][parent].BoneMat;
                }

                // 骨の動きをめelementsに渡す
                CombMat[modelNum][a] = Bone[modelNum][a].OffsetMat * Bone[modelNum][a].BoneMat;

                CombMat[modelNum][a] = Matrix.Multiply(CombMat[modelNum][a], Matrix.Scaling(Scaling[modelNum]));
            }
        }

        /// <summary>
        /// CPU skinning for slot 3. It writes pmx.vers with positions and normals blended from
        /// CombMat, which Render uploads when GPU blending is off. Each parallel iteration writes
        /// only its own vertex, so the loop needs no locking.
        /// </summary>
        public void AnimationToCpu(Pmx pmx)
        {
            // Always reads slot 3's CombMat, so Animation for slot 3 must have run first.
            // versScale records the scale already included in those matrices.
            int modelNum = 3;

            // A new array replaces the one CreateVertex built, so BlendIndices and BlendWeight are
            // left at zero in the uploaded vertices.
            pmx.vers = new ViewVertex[pmx.VertexNum];
            pmx.versScale = Scaling[modelNum];

            ParallelLoopResult result = Parallel.For(0, pmx.VertexNum, (i) =>
            {
                Matrix boneMat = Matrix.Identity;

                Pmx.PmxVertex v = pmx.Vertex[i];
                float[] BlendWeight = new float[4];
                int[] BlendIndices = new int[4];
                Matrix[] mat = new Matrix[4];

                BlendWeight[0] = v.BoneWeight.weight0;
                BlendWeight[1] = v.BoneWeight.weight1;
                BlendWeight[2] = v.BoneWeight.weight2;
                BlendWeight[3] = v.BoneWeight.weight3;

                BlendIndices[0] = v.BoneWeight.bone0.index;
                BlendIndices[1] = v.BoneWeight.bone1.index;
                BlendIndices[2] = v.BoneWeight.bone2.index;
                BlendIndices[3] = v.BoneWeight.bone3.index;

                // Here an unused first slot gets bone 0 with full weight, so a vertex with no bone
                // at all still follows the root. In the vertex buffer built by CreateVertex, the
                // same slot gets weight 0.
                if (BlendIndices[0] == -1)
                {
                    BlendIndices[0] = 0;
                    BlendWeight[0] = 1.0f;
                }

                // Each of the four influences reads its bone's skinning matrix. Unused slots read
                // bone 0, which their zero weight cancels.
                mat[0] = CombMat[modelNum][BlendIndices[0]];

                if (BlendIndices[1] == -1)
                {
                    BlendIndices[1] = 0;
                    BlendWeight[1] = 0.0f;
                }

                mat[1] = CombMat[modelNum][BlendIndices[1]];

                if (BlendIndices[2] == -1)
                {
                    BlendIndices[2] = 0;
                    BlendWeight[2] = 0.0f;
                }

                mat[2] = CombMat[modelNum][BlendIndices[2]];

                if (BlendIndices[3] == -1)
                {
                    BlendIndices[3] = 0;
                    BlendWeight[3] = 0.0f;
                }

                mat[3] = CombMat[modelNum][BlendIndices[3]];

                // Linear blend of the four matrices. For example, weights 0.7 and 0.3 on bones 5
                // and 8 give 0.7 * M5 + 0.3 * M8.
                boneMat = Matrix.Multiply(mat[0], BlendWeight[0]) +
                            Matrix.Multiply(mat[1], BlendWeight[1]) +
                            Matrix.Multiply(mat[2], BlendWeight[2]) +
                            Matrix.Multiply(mat[3], BlendWeight[3]);

                // Positions include translation, and normals do not. The normal is renormalised
                // because blending and scaling change its length.
                pmx.vers[i].Position = Vector3.TransformCoordinate(v.v, boneMat);
                pmx.vers[i].Normal = Vector3.TransformNormal(v.n, boneMat);
                pmx.vers[i].Normal.Normalize();
                pmx.vers[i].Color = v.argb;
                pmx.vers[i].TextureCoordinate = v.uv;
            });
        }

        /// <summary>
        /// Rebuilds the slot's bone texture from CombMat on every call, as Render does each frame.
        /// </summary>
        public void CreateBoneTexture(int n)
        {
            if (boneTexture[n] != null)
            {
                boneTexture[n].Dispose();
            }

            if (Bone[n] != null)
            {
                // A slot whose skeleton has no bones gets no bone texture.
                if (Bone[n].Length == 0)
                {
                    boneTexture[n] = null;
                    return;
                }

                try
                {
                    // Each bone takes four A32B32G32R32F texels of 16 bytes each, one 64-byte
                    // matrix. For example, 50 bones give a 200x1 texture holding 3200 bytes.
                    boneTexture[n] = new Texture(device_, Bone[n].Length * 4, 1, 1, Usage.None, Format.A32B32G32R32F, Pool.Managed);
                    DataStream stream = new DataStream(
                        boneTexture[n].LockRectangle(0, LockFlags.Discard).DataPointer,
                        CombMat[n].Length * 64, true, true);

                    // The matrices are copied straight into the locked single row, so the row
                    // pitch plays no part.
                    stream.WriteRange(CombMat[n]);
                    boneTexture[n].UnlockRectangle(0);
                    stream.Dispose();
                }
                catch (SharpDXException)
                {
                    // If creation or locking throws, the slot draws with a null bone texture.
                    boneTexture[n] = null;
                }
            }
        }
        #endregion コードーモーション
        #region 描画メソッド

        #region 描画
        /********************** 表示 */
        public void Render(long timer,int fps)
        {
            // Nothing is drawn without a device, after View_Closed, or while minimised.
            if (device_ == null)
            {
                return;
            }

            if(!IsInt)
            {
                return;
            }

            if (WindowState == FormWindowState.Minimized)
            {
                return;
            }

            // モーション切り替え
            if (IsMotionChange)
            {
                // The first frame after SetMotion becomes time zero of the motion clock.
                motion_start_time = timer;
                IsMotionChange = false;
            }

            // Camera on a sphere around target. With the defaults -90, 180 and 300, X = 0, Z =
            // sin(-90) * -cos(180) * 300 = -300 and Y = 0, so the camera sits at (0, 70, -300)
            // looking at (0, 70, 0).
            _camera.X = (float)(Math.Cos(_rotate_Y * Math.PI / 180d) * -Math.Cos(_rotate_X * Math.PI / 180d) * _距離) + target.X;
            _camera.Z = (float)(Math.Sin(_rotate_Y * Math.PI / 180d) * -Math.Cos(_rotate_X * Math.PI / 180d) * _距離) + target.Z;
            _camera.Y = (float)(Math.Sin(_rotate_X * Math.PI / 180d) * _距離) + target.Y;

            // Same scheme for the light, shifted down by 500. With _light_X 150, _light_Y 90 and
            // distance 500: X = 0, Z = 1 * 0.866 * 500 ≈ 433 and Y = 250 - 500 = -250.
            _light.X = (float)(Math.Cos(_light_Y * Math.PI / 180d) * -Math.Cos(_light_X * Math.PI / 180d) * _light_距離);
            _light.Z = (float)(Math.Sin(_light_Y * Math.PI / 180d) * -Math.Cos(_light_X * Math.PI / 180d) * _light_距離);
            _light.Y = (float)(Math.Sin(_light_X * Math.PI / 180d) * _light_距離) - 500;

            Matrix matrixCamera = Matrix.LookAtLH(_camera, target, new Vector3(0, 1, 0));
            // The shadow camera sits opposite the light vector and looks at the origin. With the
            // values above it is at (0, 250, -433).
            Matrix matrixShadow = Matrix.LookAtLH(new Vector3(-_light.X, -_light.Y, -_light.Z), new Vector3(0, 0, 0), new Vector3(0, 1, 0));

            Matrix ShadowLight;
            Matrix ShadowLight2;

            // Fixed view from straight above. The small -1 on Z keeps the view direction from
            // being exactly parallel to the up vector, which LookAtLH cannot handle.
            Matrix m2 = Matrix.LookAtLH(new Vector3(0, 500, -1), new Vector3(0, 0, 0), new Vector3(0, 1, 0));


            // 45-degree field of view with the aspect ratio of the client area and a depth range
            // of 1 to 1000000.
            Matrix matrix = Matrix.PerspectiveFovLH((float)(Math.PI / 4),
                                    (float)(ClientSize.Width) / (float)(ClientSize.Height), 1.0f, 1000000.0f);

            ShadowLight = Matrix.PerspectiveFovLH((float)(Math.PI / 4),
                                                    (float)(ClientSize.Width) / (float)(ClientSize.Height), 10f, 500f);
            // The orthographic size follows the client area divided by 1.4. For example, 800x600
            // gives about 571x429 units, with a depth range of 10 to 800.
            ShadowLight2 = Matrix.OrthoLH(ClientSize.Width / 1.4f, ClientSize.Height / 1.4f, 10, 800);

            // Slot 0 is never animated, and IsAnime keeps every slot in rest pose. Bone textures
            // are rebuilt here for every filled slot before any pass reads them.
            for (int a = 0; a < ModelNumMax; a++)
            {
                if (pmx[a] != null)
                {
                    if (Motion != null && !IsAnime &&  a != 0)
                    {
                        Animation(a, timer);
                    }
                    else
                    {
                        NoAnimation(a);
                    }

                    CreateBoneTexture(a);
                }
            }

            // These effect values are the same for every slot and pass, so they are set once per
            // frame.
            effect.SetTexture("g_ToonTexture", textureToon);
            effect.SetTexture("g_ZTexture", targetTexture);
            effect.SetValue<int>("g_Weight", nWeight);

            // Pass 0 renders depth into the shadow map, pass 1 clears the back buffer and draws
            // materials that are not effects, and pass 2 draws effect materials over that result
            // without clearing.
            for (int Num = 0; Num <= 2; Num++)
            {
                if (IsNoShadowRender && Num == 0)
                {
                    continue;
                }

                Matrix mat;
                if (Num == 0)
                {
                    device_.SetRenderTarget(0, targetSurface);
                    device_.DepthStencilSurface = depthStencilSurface;
                    // The shadow target and its depth are cleared before slots 2 to 4 are drawn
                    // into it.
                    device_.Clear(ClearFlags.ZBuffer | ClearFlags.Target, new ColorBGRA(0xFFFFFF), 1f, 0);
                }
                else if (Num == 1)
                {
                    // Restores the back buffer and depth buffer captured in CreateShadowMap. The
                    // later passes, the text drawing and SavePng all rely on this.
                    device_.SetRenderTarget(0, oldRenderTarget);
                    device_.DepthStencilSurface = oldDepthBuffer;
                    // The back buffer is cleared to nBackColor only here, so pass 2 draws on top
                    // of pass 1.
                    device_.Clear(ClearFlags.ZBuffer | ClearFlags.Target, nBackColor, 1f, 0);
                }

                for (int n = 0; n < ModelNumMax; n++)
                {
                    // Slots 0 and 1 cast no shadow. They are still drawn in the later passes.
                    if (Num == 0 && (n == 0 || n == 1))
                    {
                        continue;
                    }

                    // Slot 4 is rotated about Y and then moved 100 units along -Z. Cases 3, 5 and
                    // the default use +Z 100 without rotation. For example, case 2 turns it 90
                    // degrees and then moves it to (0, 0, -100).
                    if (n == 4)
                    {
                        if (IsOverlap)
                        {
                            mat = Matrix.Identity;
                        }
                        else
                        {
                            switch (PartnerMotionPos)
                            {
                                case 0:
                                    mat = Matrix.RotationY(0);
                                    mat *= Matrix.Translation(new Vector3(0.0f, 0, -100f));
                                    break;
                                case 1:
                                    mat = Matrix.RotationY((float)Math.PI * 45 / 180f);
                                    mat *= Matrix.Translation(new Vector3(0.0f, 0, -100f));
                                    break;
                                case 2:
                                    mat = Matrix.RotationY((float)Math.PI * 90 / 180f);
                                    mat *= Matrix.Translation(new Vector3(0.0f, 0, -100f));
                                    break;
                                case 3:
                                    mat = Matrix.Translation(new Vector3(0.0f, 0, 100f));
                                    break;
                                case 4:
                                    mat = Matrix.RotationY((float)Math.PI * 180f / 180f);
                                    mat *= Matrix.Translation(new Vector3(0.0f, 0, -100f));
                                    break;
                                case 5:
                                    mat = Matrix.Translation(new Vector3(0.0f, 0, 100f));
                                    break;
                                case 6:
                                    mat = Matrix.RotationY((float)Math.PI * 270 / 180f);
                                    mat *= Matrix.Translation(new Vector3(0f, 0, -100f));
                                    break;
                                default:
                                    mat = Matrix.Translation(new Vector3(0f, 0, 100f));
                                    break;
                            }
                        }
                    }
                    else if (n == 3 && partnerRoot != -1 && !IsAnime)
                    {
                        // Guards against slot 2 having been rebuilt with fewer bones than
                        // partnerRoot points to. The lines below also need the s_chara bone to
                        // have a parent.
                        if (partnerRoot < CombMat[2].Length)
                        {
                            Matrix parentMat = CombMat[2][partnerRoot];

                            Matrix MV = Matrix.Translation(Bone[2][partnerRoot].v);
                            Matrix MQ = Matrix.RotationQuaternion(Bone[2][partnerRoot].q);
                            Matrix MQ2 = Matrix.RotationQuaternion(Bone[2][Bone[2][partnerRoot].ParentBoneIndex].q);

                            // Slot 3 follows the s_chara bone: its rest rotation, its parent's
                            // rest rotation and its rest offset, then the bone's current skinning
                            // matrix in slot 2.
                            mat = MQ * MQ2 * MV * parentMat;
                        }
                        else
                        {
                            mat = Matrix.Identity;
                        }
                    }
                    else if (n == 3)
                    {
                        mat = Matrix.Identity;

                        // For example, a direction of 2 turns slot 3 by 90 degrees about Y.
                        if (PcMotionDirection >= 0)
                        {
                            mat *= Matrix.RotationY(PcMotionDirection * 45 * (float)Math.PI / 180f);
                        }
                    }
                    else
                    {
                        mat = Matrix.Identity;
                    }

                    // The world matrix is worked out before these checks, but empty slots, slots
                    // without faces and the hidden floor draw nothing.
                    if (pmx[n] == null)
                    {
                        continue;
                    }

                    if (pmx[n].FaceNum == 0)
                    {
                        continue;
                    }

                    if (n == 0 && IsFloor)
                    {
                        continue;
                    }

                    // CPU-blended vertices in pmx.vers are copied into the buffer before each
                    // draw.
                    if (!IsGpuBlend)
                    {
                        vertexBuffer_[n].Lock(0, 0, LockFlags.None).WriteRange(pmx[n].vers);
                        vertexBuffer_[n].Unlock();
                    }

                    device_.Indices = indexBuffer_[n];								//頂点インデックスコンテナ
                    device_.SetStreamSource(0, vertexBuffer_[n], 0, ViewVertex.GetSize());				//頂点コンテナ

                    // mat carries the slot's placement into every view-projection combination the
                    // effect uses: camera, light perspective and the fixed top-down ortho view.
                    effect.SetValue<Matrix>("mWorld", mat);
                    effect.SetValue<Matrix>("mCameraWorldViewProj", mat * matrixCamera * matrix);
                    effect.SetValue<Matrix>("mCameraViewProj", matrixCamera * matrix);
                    effect.SetValue<Matrix>("mLightWorldViewProj", mat * matrixShadow * ShadowLight);
                    effect.SetValue<Matrix>("mShadowWorldViewProj", mat * m2 * ShadowLight2);
                    effect.SetValue<Matrix>("mCameraView", matrixCamera);
                    effect.SetValue<Vector4>("mLightDir", _light);																//ライティング方向
                    effect.SetValue<Vector4>("mCameraDir", new Vector4(_camera.X, _camera.Y, _camera.Z, 1.0f));
                    effect.SetTexture("g_boneTexture", boneTexture[n]);

                    // Width in texels of the bone texture, four per bone, for addressing it in the
                    // shader.
                    effect.SetValue<float>("BoneTextureSize", CombMat[n].Length * 4);
                    effect.SetValue<float>("ShadowSize", ShadowMapSize);

                    device_.BeginScene();													//シーン描画開始
                    {
                        // startIndex counts indices. Each material uses Material.VertexNum
                        // consecutive indices, drawn as VertexNum / 3 triangles. For example,
                        // materials of 300 and 600 indices draw 100 triangles from 0, then 200
                        // from 300.
                        int startVertex = 0;
                        for (int a = 0; a < pmx[n].MaterialNum; a++)
                        {
                            // A material with TextureIndex -1 gets textureNull. Otherwise it gets
                            // the slot's texture, which may be null when loading failed.
                            if (pmx[n].Material[a].TextureIndex != -1)		//使用テクスチャを設定
                            {
                                effect.SetTexture("g_Texture", texture_[n][pmx[n].Material[a].TextureIndex]);		//HLSLのグローバル変数へテクスチャを設定
                            }
                            else
                            {
                                effect.SetTexture("g_Texture", textureNull);		//HLSLのグローバル変数へテクスチャを設定
                            }

                            if (Num == 0)
                            {
                                effect.Technique = "ShadowRander";
                            }
                            else
                            {
                                if (n == 0 || n == 1)
                                {
                                    if (IsNoShadowRender)
                                    {
                                        effect.Technique = "NoShadowFloorRenderScene";
                                    }
                                    else
                                    {
                                        effect.Technique = "FloorRenderScene";
                                    }
                                }
                                else
                                {
                                    // The whole slot is treated as furniture when the first
                                    // material's CtName starts with F, whatever material a is.
                                    if (pmx[n].Material[0].CtName != null
                                        && pmx[n].Material[0].CtName.Length > 0
                                        && pmx[n].Material[0].CtName[0] == 'F')
                                    {
                                        effect.Technique = "BasicFurniture";
                                    }
                                    else
                                    {

                                        if (IsOutline)
                                        {
                                            effect.Technique = "NoShadowRenderSceneOutline";
                                        }
                                        else
                                            effect.Technique = "NoShadowRenderScene";
                                    }
                                }
                            }

                            effect.SetValue<Color4>("Diff", pmx[n].Material[a].material.Diffuse);
                            effect.SetValue<Color4>("Ambient", pmx[n].Material[a].material.Ambient);

                            // The number of passes comes from the chosen technique. Each pass
                            // below may be skipped depending on the material.
                            int passes = effect.Begin(0);

                            for (int i = 0; i < passes; i++)
                            {
                                // Pass 0 uses fixed shadow states. Pass 1 draws only materials
                                // whose Ct is not an effect, and pass 2 only those that are. Both
                                // skip technique passes whose VSEnable entry is false, and
                                // continue leaves out BeginPass for that pass.
                                switch (Num)
                                {
                                    case 0:
                                        SetRenderStateToShadow();
                                        break;
                                    case 1:
                                        if (pmx[n].Material[a].Ct.IsEffect)
                                        {
                                            continue;
                                        }

                                        if (!pmx[n].Material[a].Ct.VSEnable[i])
                                        {
                                            continue;
                                        }

                                        SetRenderState(pmx[n].Material[a].Ct, i);
                                        break;
                                    case 2:
                                        if (!pmx[n].Material[a].Ct.IsEffect)
                                        {
                                            continue;
                                        }

                                        if (!pmx[n].Material[a].Ct.VSEnable[i])
                                        {
                                            continue;
                                        }

                                        SetRenderStateToEffect();

                                        break;
                                }



                                effect.BeginPass(i);											//シェーダ適応中に使う
                                // Base vertex 0 and the whole vertex range are used, because the
                                // indices address the full buffer directly.
                                device_.DrawIndexedPrimitive(PrimitiveType.TriangleList,									//LineListだと線ワイヤーフレーム
                                    0,
                                    0,
                                    pmx[n].VertexNum,
                                    startVertex,
                                    pmx[n].Material[a].VertexNum / 3);//ここをしないと何故かvertexごと表示してしまう。
                                effect.EndPass();
                            }
                            // Advanced once per material, after all of its passes, so every pass
                            // of one material draws the same index range.
                            startVertex += pmx[n].Material[a].VertexNum;
                            effect.End();
                        }
                    }
                    device_.EndScene();
                }
            }

            //FPS、秒数表示

            if (!IsNoFpsDraw)
            {
                // Text is drawn in its own scenes after all model passes, onto the back buffer
                // restored in pass 1.
                device_.BeginScene();

                sp.Begin(SpriteFlags.AlphaBlend);

                font_.DrawText(sp, "FPS:" + fps, 0, 0, new ColorBGRA(0xffffffff));
                sp.End();
                device_.EndScene();
            }

            // The save message shows until the timer reaches SsMessageCount, about 2000 units
            // after a save. It is not drawn on the frame that saves, so it stays out of the
            // picture.
            if (!IsSave && SsMessageCount > timer)
            {
                device_.BeginScene();

                sp.Begin(SpriteFlags.AlphaBlend);

                font_.DrawText(sp, "画面を保存しました", 0, 24, new ColorBGRA(0xffffffff));
                sp.End();
                device_.EndScene();
            }

            // The save happens before Present, as the discarded back buffer is undefined after it.
            // IsSave is cleared even when screenshots are disabled.
            if (IsSave)
            {
                // The FPS text, if enabled, is already on the back buffer and ends up in the saved
                // file.
                SavePng();
                IsSave = false;
                SsMessageCount = timer + 2000;
            }

            try
            {
                // A failed Present goes to resetDevice, which decides from the device state
                // whether to wait or to reset.
                device_.Present();

            }catch(SharpDXException)//ここが反応するのはオフスクリーンの所から飛んで来ている。
            {
                resetDevice();
            }

        }

        /// <summary>
        /// A lost device only waits 10 ms and the next frame tries again. A device that can be
        /// reset goes through deviceReset, and other results are ignored.
        /// </summary>
        private void resetDevice()
        {
            Result hr = device_.TestCooperativeLevel();

            if (hr == SharpDX.Direct3D9.ResultCode.DeviceLost.Result)
            {
                Thread.Sleep(10);
            }
            else if (hr == SharpDX.Direct3D9.ResultCode.DeviceNotReset.Result)
            {
                deviceReset();
            }
        }

        /// <summary>
        /// Recreates per-model buffers and textures from the Pmx data, which is still held in
        /// memory. CreateVertex and CreateTexture return early for empty slots.
        /// </summary>
        private void resetResource(object sender, EventArgs e)
        {
            // The shadow map comes first because it captures the new back buffer that Render
            // restores. Bones are not rebuilt here, and bone textures are rebuilt by Render each
            // frame.
            CreateShadowMap();

            for (int a = 0; a < ModelNumMax; a++)
            {
                CreateVertex(a);
                CreateTexture(a);
            }

            if (sp != null)
            {
                sp.OnResetDevice();
            }

            if (font_ != null)
            {
                font_.OnResetDevice();
            }
        }

        private void clearDevice(object sender, EventArgs e)
        {
            // Frees every texture, buffer, surface, the declaration and the effect, and tells the
            // sprite and font the device is lost. Direct3D9 needs Pool.Default resources released
            // before Reset can succeed, and resetResource rebuilds the rest.
            for (int a = 0; a < ModelNumMax; a++)
            {
                if (texture_[a] != null)
                {
                    for (int b = 0; b < texture_[a].Length; b++)
                    {
                        if (texture_[a][b] != null)
                        {
                            texture_[a][b].Dispose();
                            texture_[a][b] = null;
                        }
                    }
                    texture_[a] = null;
                }

                if (indexBuffer_[a] != null)
                {
                    indexBuffer_[a].Dispose();
                    indexBuffer_[a] = null;
                }

                if (vertexBuffer_[a] != null)
                {
                    vertexBuffer_[a].Dispose();
                    vertexBuffer_[a] = null;
                }

                if (boneTexture[a] != null)
                {
                    boneTexture[a].Dispose();
                    boneTexture[a] = null;
                }
            }

            if (textureToon != null)
            {
                textureToon.Dispose();
                textureToon = null;
            }

            if (targetSurface != null)
            {
                targetSurface.Dispose();
                targetSurface = null;
            }

            if (targetTexture != null)
            {
                targetTexture.Dispose();
                targetTexture = null;
            }

            if (depthStencilSurface != null)
            {
                depthStencilSurface.Dispose();
                depthStencilSurface = null;
            }

            if (oldDepthBuffer != null)
            {
                oldDepthBuffer.Dispose();
                oldDepthBuffer = null;
            }

            if (oldRenderTarget != null)
            {
                oldRenderTarget.Dispose();
                oldRenderTarget = null;
            }

            if (decl != null)
            {
                decl.Dispose();
                decl = null;
            }


            if (effect != null)
            {
                effect.Dispose();
                effect = null;
            }

            if (sp != null)
            {
                sp.OnLostDevice();
            }

            if (font_ != null)
            {
                font_.OnLostDevice();
            }
        }

        private void deviceReset()
        {
            // The order matters: release resources, reset with presentParam_, reload the effect
            // and declaration, then rebuild resources. Without a device nothing happens.
            // ClientSizeChanged, SetMultiSample and resetDevice call this.
            if (device_ != null)
            {
                clearDevice(null, null);
                device_.Reset(presentParam_);
                InitDevice();
                resetResource(null, null);
            }
        }
        #endregion 描画

        #region レンダーステート変更処理

        /// <summary>
        /// Copies the material's render states and texture-stage states for the given pass index
        /// into the device, covering stages 0 to 2.
        /// </summary>
        void SetRenderState(CtData ct, int pass)
        {
            device_.SetRenderState(RenderState.MultisampleAntialias, true);
            device_.SetRenderState(RenderState.AlphaBlendEnable, ct.RenderState[pass].AlphaBlendEnable);
            device_.SetRenderState(RenderState.AlphaFunc, ct.RenderState[pass].AlphaFunc);
            device_.SetRenderState(RenderState.AlphaRef, ct.RenderState[pass].AlphaRef);
            device_.SetRenderState(RenderState.AlphaTestEnable, ct.RenderState[pass].AlphaTestEnable);
            device_.SetRenderState(RenderState.BlendOperation, ct.RenderState[pass].BlendOp);
            device_.SetRenderState(RenderState.DestinationBlend, ct.RenderState[pass].DestBlend);
            device_.SetRenderState(RenderState.CullMode, ct.RenderState[pass].CullMode);
            device_.SetRenderState(RenderState.SpecularEnable, ct.RenderState[pass].SpecularEnable);
            device_.SetRenderState(RenderState.SourceBlend, ct.RenderState[pass].SrcBlend);
            device_.SetRenderState(RenderState.TextureFactor, ct.RenderState[pass].TFactor);
            device_.SetRenderState(RenderState.ZEnable, ct.RenderState[pass].ZEnable);
            device_.SetRenderState(RenderState.ZFunc, ct.RenderState[pass].ZFunc);
            device_.SetRenderState(RenderState.ZWriteEnable, ct.RenderState[pass].ZWriteEnable);
            device_.SetRenderState(RenderState.ColorWriteEnable, ct.RenderState[pass].ColorWriteEnable);

            device_.SetTextureStageState(0, TextureStage.ColorOperation, ct.TextureStage0[pass].ColorOp);
            device_.SetTextureStageState(0, TextureStage.ColorArg1, ct.TextureStage0[pass].ColorArg1);
            device_.SetTextureStageState(0, TextureStage.ColorArg2, ct.TextureStage0[pass].ColorArg2);
            device_.SetTextureStageState(0, TextureStage.AlphaOperation, ct.TextureStage0[pass].AlphaOp);
            device_.SetTextureStageState(0, TextureStage.AlphaArg1, ct.TextureStage0[pass].AlphaArg1);
            device_.SetTextureStageState(0, TextureStage.AlphaArg2, ct.TextureStage0[pass].AlphaArg2);

            device_.SetTextureStageState(1, TextureStage.ColorOperation, ct.TextureStage1[pass].ColorOp);
            device_.SetTextureStageState(1, TextureStage.ColorArg1, ct.TextureStage1[pass].ColorArg1);
            device_.SetTextureStageState(1, TextureStage.ColorArg2, ct.TextureStage1[pass].ColorArg2);
            device_.SetTextureStageState(1, TextureStage.AlphaOperation, ct.TextureStage1[pass].AlphaOp);
            device_.SetTextureStageState(1, TextureStage.AlphaArg1, ct.TextureStage1[pass].AlphaArg1);
            device_.SetTextureStageState(1, TextureStage.AlphaArg2, ct.TextureStage1[pass].AlphaArg2);

            device_.SetTextureStageState(2, TextureStage.ColorOperation, ct.TextureStage2[pass].ColorOp);
            device_.SetTextureStageState(2, TextureStage.ColorArg1, ct.TextureStage2[pass].ColorArg1);
            device_.SetTextureStageState(2, TextureStage.ColorArg2, ct.TextureStage2[pass].ColorArg2);
            device_.SetTextureStageState(2, TextureStage.AlphaOperation, ct.TextureStage2[pass].AlphaOp);
            device_.SetTextureStageState(2, TextureStage.AlphaArg1, ct.TextureStage2[pass].AlphaArg1);
            device_.SetTextureStageState(2, TextureStage.AlphaArg2, ct.TextureStage2[pass].AlphaArg2);
        }

        /// <summary>
        /// Effect materials blend with source One and destination InverseSourceAlpha. Culling is
        /// off and depth is tested but not written, so effects do not hide each other.
        /// ColorWriteEnable 15 writes all four colour channels.
        /// </summary>
        void SetRenderStateToEffect()
        {
            device_.SetRenderState(RenderState.MultisampleAntialias, true);
            device_.SetRenderState(RenderState.AlphaBlendEnable, true);
            device_.SetRenderState(RenderState.AlphaFunc, Compare.GreaterEqual);
            device_.SetRenderState(RenderState.AlphaRef, 0);
            device_.SetRenderState(RenderState.AlphaTestEnable, true);
            device_.SetRenderState(RenderState.BlendOperation, BlendOperation.Add);
            device_.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
            device_.SetRenderState(RenderState.CullMode, Cull.None);
            device_.SetRenderState(RenderState.SpecularEnable, false);
            device_.SetRenderState(RenderState.SourceBlend, Blend.One);
            device_.SetRenderState(RenderState.TextureFactor, false);
            device_.SetRenderState(RenderState.ZEnable, true);
            device_.SetRenderState(RenderState.ZFunc, Compare.LessEqual);
            device_.SetRenderState(RenderState.ZWriteEnable, false);
            device_.SetRenderState(RenderState.ColorWriteEnable, 15);

            device_.SetTextureStageState(0, TextureStage.ColorOperation, TextureOperation.Modulate2X);
            device_.SetTextureStageState(0, TextureStage.ColorArg1, TextureArgument.Texture);
            device_.SetTextureStageState(0, TextureStage.ColorArg2, TextureArgument.Current);
            device_.SetTextureStageState(0, TextureStage.AlphaOperation, TextureOperation.SelectArg1);
            device_.SetTextureStageState(0, TextureStage.AlphaArg1, TextureArgument.Diffuse);
            device_.SetTextureStageState(0, TextureStage.AlphaArg2, TextureArgument.Current);

            device_.SetTextureStageState(1, TextureStage.ColorOperation, TextureOperation.Disable);
            device_.SetTextureStageState(1, TextureStage.ColorArg1, TextureArgument.Texture);
            device_.SetTextureStageState(1, TextureStage.ColorArg2, TextureArgument.Current);
            device_.SetTextureStageState(1, TextureStage.AlphaOperation, TextureOperation.Disable);
            device_.SetTextureStageState(1, TextureStage.AlphaArg1, TextureArgument.Texture);
            device_.SetTextureStageState(1, TextureStage.AlphaArg2, TextureArgument.Current);

            device_.SetTextureStageState(2, TextureStage.ColorOperation, TextureOperation.Disable);
            device_.SetTextureStageState(2, TextureStage.ColorArg1, TextureArgument.Texture);
            device_.SetTextureStageState(2, TextureStage.ColorArg2, TextureArgument.Current);
            device_.SetTextureStageState(2, TextureStage.AlphaOperation, TextureOperation.Disable);
            device_.SetTextureStageState(2, TextureStage.AlphaArg1, TextureArgument.Texture);
            device_.SetTextureStageState(2, TextureStage.AlphaArg2, TextureArgument.Current);
        }

        /// <summary>
        /// Alpha test above 50 keeps mostly transparent texels out of the shadow map. Depth writes
        /// stay on so the nearest surface wins.
        /// </summary>
        void SetRenderStateToShadow()
        {
            device_.SetRenderState(RenderState.AlphaBlendEnable, true);
            device_.SetRenderState(RenderState.AlphaFunc, Compare.Greater);
            device_.SetRenderState(RenderState.AlphaRef, 50);
            device_.SetRenderState(RenderState.AlphaTestEnable, true);
            device_.SetRenderState(RenderState.BlendOperation, BlendOperation.Add);
            device_.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
            device_.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            device_.SetRenderState(RenderState.CullMode, Cull.None);
            device_.SetRenderState(RenderState.ZFunc, Compare.LessEqual);

            device_.SetTextureStageState(0, TextureStage.ColorOperation, TextureOperation.Modulate2X);
            device_.SetTextureStageState(0, TextureStage.ColorArg1, TextureArgument.Texture);
            device_.SetTextureStageState(0, TextureStage.ColorArg2, TextureArgument.Current);
            device_.SetTextureStageState(0, TextureStage.AlphaOperation, TextureOperation.Modulate);
            device_.SetTextureStageState(0, TextureStage.AlphaArg1, TextureArgument.Diffuse);
            device_.SetTextureStageState(0, TextureStage.AlphaArg2, TextureArgument.Current);

            device_.SetRenderState(RenderState.MultisampleAntialias, true);
            device_.SetRenderState(RenderState.ZEnable, true);
            device_.SetRenderState(RenderState.ZWriteEnable, true);
        }
        #endregion レンダーステート変更処理

        #endregion 描画メソッド

        #region スクリーンショット

        /********************** 描画内容をPngにして保存 */
        public void SavePng()
        {
            // Returns without writing when screenshots are disabled.
            if (IsSsDisable)
            { 
                return;
            }

            // Reads the back buffer captured in CreateShadowMap as a BMP stream and decodes it
            // into a Bitmap for PNG encoding.
            Stream surface = SharpDX.Direct3D9.Surface.ToStream(this.oldRenderTarget, SharpDX.Direct3D9.ImageFileFormat.Bmp);
            Bitmap bmp = (Bitmap)Bitmap.FromStream(surface, false, false);

            DateTime n = DateTime.Now;

            // The file is named from the local time to the second, so two saves in the same second
            // overwrite one another.
            string path = SsPath +"\\"+
                n.ToString("yyyyMMddHHmmss") + ".png";

            using (FileStream fs = new FileStream(path, FileMode.Create)) bmp.Save(fs, ImageFormat.Png);
            bmp.Dispose();
            surface.Dispose();

            // Render sets SsMessageCount to timer + 2000 right after this call returns.
            SsMessageCount = 180L;
        }
        #endregion スクリーンショット

        #region コードーイベント处理



        /// <summary>
        /// Rendering is stopped before the resources are released, so a timer-driven Render call
        /// returns early instead of using freed objects.
        /// </summary>
        private void View_Closed(object sender, EventArgs e)
        {
            IsInt = false;
            Hide();

            //リソースの解放
            if (device_ != null)
            {
                //デバイスロスト前に呼ぶ
                clearDevice(null, null);

                // Resources are released before the device that owns them.
                sp.Dispose();
                font_.Dispose();
                device_.Dispose();
                device_ = null;
            }
        }

        private void View_MouseMove(object sender, MouseEventArgs e)
        {
            // Right-drag turns the camera 1 degree per pixel sideways and 0.5 degree per pixel up
            // and down. _rotate_X stays within 96 to 264, clear of 90 and 270, where the view
            // would be parallel to the up vector passed to LookAtLH.
            if (e.Button == MouseButtons.Right)
            {
                _rotate_Y -= (e.Location.X - _oldMousePoint.X) * 1.0f;
                _rotate_X -= (e.Location.Y - _oldMousePoint.Y) * 0.5f;
                if (_rotate_X <= 95)
                {
                    _rotate_X = 96;
                }
                else if (_rotate_X >= 265)
                {
                    _rotate_X = 264;
                }
            }

            // Left-drag pans target along the screen's horizontal and vertical directions at 0.5
            // units per pixel. The camera is not moved here, as Render places it around the new
            // target in the next frame.
            if (e.Button == MouseButtons.Left)
            {
                Vector3 vec;
                float hori, vert;

                // Up crossed with the view offset gives a horizontal vector across the screen.
                vec = Vector3.Cross(new Vector3(0, 1, 0), Vector3.Subtract(_camera, target));
                vec = Vector3.Normalize(vec);

                hori = (e.Location.X - _oldMousePoint.X) * 0.5f;

                target += Vector3.Multiply(vec, hori);

                // Crossing that with the updated offset gives the screen's vertical direction. The
                // Y delta is negated so that dragging moves the view in screen terms.
                vec = Vector3.Cross(vec, Vector3.Subtract(_camera, target));
                vec = Vector3.Normalize(vec);

                vert = (e.Location.Y - _oldMousePoint.Y) * 0.5f;

                target += Vector3.Multiply(vec, -vert);
            }

            // Recorded on every move, with or without a button, so a drag starts without a jump.
            _oldMousePoint = e.Location;
        }

        private void View_MouseWheel(object sender, MouseEventArgs e)
        {
            float d;

            // The step shrinks as the camera comes closer. For example, Delta 120 with Zoom -1 at
            // distance 300 gives d = -10 and a distance of 310. At a distance of 2000 and Zoom 1,
            // d = 1200 and the distance becomes 800.
            float delta = e.Delta * Zoom;

            if (_距離 > 1800)
            {
                d = delta / 0.1f;
            }
            else if (_距離 > 600)
            {
                d = delta / 1.2f;
            }
            else
            {
                d = delta / 12.0f;
            }

            // A step that would leave the range 20 to 50000 is dropped entirely rather than
            // clamped.
            if ((_距離 - d) >= 20 && (_距離 - d) <= 50000)
            {
                _距離 -= d;
            }
        }

        private void EcoView_ClientSizeChanged(object sender, EventArgs e)
        {
            // Resets the device so that the back buffer follows the new client size.
            deviceReset();
        }

        #region アクセラレーター

        private void EcoView_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F12:
                    // Only sets the flag. The next Render saves the frame before Present.
                    IsSave = true;
                    break;
                default:
                    break;

            }
        }
        #endregion アクセラレーター

        #region ダブルクリック
        private void EcoView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Restores the camera angles, distance and target set by the field initialisers.
            if (e.Button == MouseButtons.Right)
            {
                _rotate_Y = -90;
                _rotate_X = 180;
                _距離 = 300;
                target = new Vector3(0.0f, 70.0f, 0.0f);
            }
        }

        #endregion ダブルクリック

        /// <summary>
        /// Returns the vector with each NaN component replaced by 0.
        /// </summary>
        private Vector3 CheckVector3NaN(Vector3 v)
        {
            v.X = CheckNaN(v.X);
            v.Y = CheckNaN(v.Y);
            v.Z = CheckNaN(v.Z);

            return v;
        }

        /// <summary>
        /// Same for all four quaternion components. A quaternion that is all NaN becomes all zeros,
        /// not the identity.
        /// </summary>
        private Quaternion CheckQuaternionNaN(Quaternion q)
        {
            q.X = CheckNaN(q.X);
            q.Y = CheckNaN(q.Y);
            q.Z = CheckNaN(q.Z);
            q.W = CheckNaN(q.W);

            return q;
        }

        private float CheckNaN(float f)
        {
            if (float.IsNaN(f))
            {
                return 0.0f;
            }

            return f;
        }

        #endregion コードーイベント处理

        #endregion コードー
    }
}
