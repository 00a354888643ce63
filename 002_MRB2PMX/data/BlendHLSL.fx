// MRB2PMX's effect: skins each vertex on the GPU from the bone texture (four float4 texels a
// matrix), draws the shadow map, the floor and the models, with an outline pass when asked.

float4x4 mWorld;
float4x4 mCameraWorldViewProj;
float4x4 mCameraViewProj;
float4x4 mLightWorldViewProj;
float4x4 mShadowWorldViewProj;
float4x4 mCameraView;
float4 mLightDir;
float4 mCameraDir;
float4 Diff;
float4 Ambient;
float BoneTextureSize;
float ShadowSize;
int g_Weight;

texture g_Texture;
texture g_ToonTexture;
texture g_ZTexture;
texture g_boneTexture;

sampler TextureSampler = sampler_state { Texture = <g_Texture>; MinFilter = LINEAR; MagFilter = LINEAR; MipFilter = LINEAR; };
sampler ToonSampler = sampler_state { Texture = <g_ToonTexture>; MinFilter = LINEAR; MagFilter = LINEAR; AddressU = CLAMP; AddressV = CLAMP; };
sampler ZSampler = sampler_state { Texture = <g_ZTexture>; MinFilter = POINT; MagFilter = POINT; AddressU = CLAMP; AddressV = CLAMP; };
sampler BoneSampler = sampler_state { Texture = <g_boneTexture>; MinFilter = POINT; MagFilter = POINT; MipFilter = NONE; };

struct VS_IN
{
    float3 Pos : POSITION;
    float3 Normal : NORMAL;
    float4 Color : COLOR0;
    float2 Tex : TEXCOORD0;
    float4 Index : BLENDINDICES;
    float4 Weight : BLENDWEIGHT;
};

struct VS_OUT
{
    float4 Pos : POSITION;
    float4 Color : COLOR0;
    float2 Tex : TEXCOORD0;
    float3 Normal : TEXCOORD1;
    float4 Shadow : TEXCOORD2;
};

float4x4 BoneMatrix(float index)
{
    float u = (index * 4.0 + 0.5) / BoneTextureSize;
    float d = 1.0 / BoneTextureSize;
    return float4x4(tex2Dlod(BoneSampler, float4(u, 0.5, 0, 0)),
                    tex2Dlod(BoneSampler, float4(u + d, 0.5, 0, 0)),
                    tex2Dlod(BoneSampler, float4(u + d * 2, 0.5, 0, 0)),
                    tex2Dlod(BoneSampler, float4(u + d * 3, 0.5, 0, 0)));
}

float4x4 Skin(VS_IN i)
{
    return BoneMatrix(i.Index.x) * i.Weight.x + BoneMatrix(i.Index.y) * i.Weight.y
         + BoneMatrix(i.Index.z) * i.Weight.z + BoneMatrix(i.Index.w) * i.Weight.w;
}

VS_OUT ModelVS(VS_IN i, uniform bool skin, uniform float outline)
{
    VS_OUT o;
    float4x4 m = skin ? Skin(i) : float4x4(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);
    float4 pos = mul(float4(i.Pos, 1), m);
    float3 n = normalize(mul(i.Normal, (float3x3)m));
    pos.xyz += n * outline * g_Weight * 0.1;
    o.Pos = mul(pos, mCameraWorldViewProj);
    o.Normal = normalize(mul(n, (float3x3)mWorld));
    o.Color = i.Color;
    o.Tex = i.Tex;
    o.Shadow = mul(pos, mShadowWorldViewProj);
    return o;
}

float4 ModelPS(VS_OUT i, uniform bool shadow) : COLOR0
{
    float light = saturate(dot(i.Normal, -normalize(mLightDir.xyz)) * 0.5 + 0.5);
    float4 color = tex2D(TextureSampler, i.Tex) * i.Color * Diff;
    color.rgb *= tex2D(ToonSampler, float2(light, 0.5)).rgb + Ambient.rgb * 0.5;
    if (shadow)
    {
        float2 uv = i.Shadow.xy / i.Shadow.w * float2(0.5, -0.5) + 0.5 + 0.5 / ShadowSize;
        if (tex2D(ZSampler, uv).r < i.Shadow.z / i.Shadow.w - 0.005) color.rgb *= 0.6;
    }
    return color;
}

float4 OutlinePS(VS_OUT i) : COLOR0
{
    return float4(0, 0, 0, 1);
}

struct SHADOW_OUT
{
    float4 Pos : POSITION;
    float2 Tex : TEXCOORD0;
    float Depth : TEXCOORD1;
};

SHADOW_OUT ShadowVS(VS_IN i)
{
    SHADOW_OUT o;
    o.Pos = mul(mul(float4(i.Pos, 1), Skin(i)), mLightWorldViewProj);
    o.Tex = i.Tex;
    o.Depth = o.Pos.z / o.Pos.w;
    return o;
}

float4 ShadowPS(SHADOW_OUT i) : COLOR0
{
    return float4(i.Depth, 0, 0, tex2D(TextureSampler, i.Tex).a);
}

technique ShadowRander
{
    pass P0 { VertexShader = compile vs_3_0 ShadowVS(); PixelShader = compile ps_3_0 ShadowPS(); }
}

technique FloorRenderScene
{
    pass P0 { VertexShader = compile vs_3_0 ModelVS(false, 0); PixelShader = compile ps_3_0 ModelPS(true); }
}

technique NoShadowFloorRenderScene
{
    pass P0 { VertexShader = compile vs_3_0 ModelVS(false, 0); PixelShader = compile ps_3_0 ModelPS(false); }
}

technique BasicFurniture
{
    pass P0 { VertexShader = compile vs_3_0 ModelVS(true, 0); PixelShader = compile ps_3_0 ModelPS(false); }
}

technique NoShadowRenderScene
{
    pass P0 { VertexShader = compile vs_3_0 ModelVS(true, 0); PixelShader = compile ps_3_0 ModelPS(false); }
}

technique NoShadowRenderSceneOutline
{
    pass P0 { VertexShader = compile vs_3_0 ModelVS(true, 1); PixelShader = compile ps_3_0 OutlinePS(); CullMode = CW; }
    pass P1 { VertexShader = compile vs_3_0 ModelVS(true, 0); PixelShader = compile ps_3_0 ModelPS(false); }
}
