// Isotropic lighting models: per-pixel lighting from one directional and four point lights,
// with the specular term of the reflection model that the define names (PHONG, BLINN_PHONG,
// LYON, TROWBRIDGE_REITZ or TORRANCE_SPARROW). Bound through TrueVision3D's semantics.

float4x4 worldViewProjection : WORLDVIEWPROJECTION;
float4x4 world : WORLD;
float3 viewPosition : VIEWPOSITION;

float3 directionalLightDirection : LIGHTDIR0_DIRECTION;
float3 directionalLightColor : LIGHTDIR0_COLOR;
int pointLightCount : LIGHTPOINT_NUM;
float3 pointLightPosition[4] : LIGHTPOINT_POSITION;
float3 pointLightColor[4] : LIGHTPOINT_COLOR;
float pointLightRange[4] : LIGHTPOINT_RANGE;

float4 materialDiffuse : DIFFUSE;
float4 materialAmbient : AMBIENT;
float4 materialSpecular : SPECULAR;
float4 materialEmissive : EMISSIVE;
float materialPower : POWER;

texture baseTexture : TEXTURE0;     // base texture
texture normalTexture : TEXTURE1;   // normal in rgb, specular in alpha
texture emissiveTexture : TEXTURE3; // emissive
sampler baseSampler = sampler_state { Texture = <baseTexture>; };
sampler normalSampler = sampler_state { Texture = <normalTexture>; };
sampler emissiveSampler = sampler_state { Texture = <emissiveTexture>; };

struct VertexOutput
{
    float4 Position : POSITION;
    float2 TexCoord : TEXCOORD0;
    float3 WorldPosition : TEXCOORD1;
    float3 Normal : TEXCOORD2;
    float3 Tangent : TEXCOORD3;
    float3 Binormal : TEXCOORD4;
};

VertexOutput VS(float4 position : POSITION, float3 normal : NORMAL, float3 tangent : TANGENT,
    float3 binormal : BINORMAL, float2 texCoord : TEXCOORD0)
{
    VertexOutput output;
    output.Position = mul(position, worldViewProjection);
    output.TexCoord = texCoord;
    output.WorldPosition = mul(position, world).xyz;
    output.Normal = mul(normal, (float3x3)world);
    output.Tangent = mul(tangent, (float3x3)world);
    output.Binormal = mul(binormal, (float3x3)world);
    return output;
}

// The specular term of the reflection model, for unit normal, light and view vectors.
float Specular(float3 n, float3 l, float3 v)
{
    float3 h = normalize(l + v);
#if defined(PHONG)
    return pow(saturate(dot(reflect(-l, n), v)), materialPower);
#elif defined(BLINN_PHONG)
    return pow(saturate(dot(n, h)), materialPower);
#elif defined(LYON)
    float3 d = h - n;
    float s = saturate(1 - dot(d, d) * materialPower / 4);
    return s * s;
#elif defined(TROWBRIDGE_REITZ)
    float c2 = 2 / (materialPower + 2);
    float cosine = saturate(dot(n, h));
    float d = c2 / (cosine * cosine * (c2 - 1) + 1);
    return d * d;
#elif defined(TORRANCE_SPARROW)
    float alpha = acos(saturate(dot(n, h)));
    return exp(-alpha * alpha * materialPower / 2);
#endif
}

float3 Light(float3 n, float3 v, float3 l, float3 color, float3 texel, float specularMap)
{
    float diffuse = saturate(dot(n, l));
    return color * (diffuse * materialDiffuse.rgb * texel
        + (diffuse > 0) * Specular(n, l, v) * materialSpecular.rgb * specularMap);
}

float4 PS(VertexOutput input, uniform int pointLights, uniform bool branching) : COLOR
{
    float4 texel = tex2D(baseSampler, input.TexCoord);
    float4 normalSpecular = tex2D(normalSampler, input.TexCoord);
    float3x3 tangentToWorld = float3x3(normalize(input.Tangent), normalize(input.Binormal), normalize(input.Normal));
    float3 n = normalize(mul(normalSpecular.rgb * 2 - 1, tangentToWorld));
    float3 v = normalize(viewPosition - input.WorldPosition);

    float3 color = materialAmbient.rgb * texel.rgb
        + materialEmissive.rgb * tex2D(emissiveSampler, input.TexCoord).rgb
        + Light(n, v, -directionalLightDirection, directionalLightColor, texel.rgb, normalSpecular.a);
    for (int i = 0; i < pointLights; i++)
    {
        float3 toLight = pointLightPosition[i] - input.WorldPosition;
        float on = i < pointLightCount;
        [branch] if (!branching || on)
            color += on * saturate(1 - length(toLight) / pointLightRange[i])
                * Light(n, v, normalize(toLight), pointLightColor[i], texel.rgb, normalSpecular.a);
    }
    return float4(color, materialDiffuse.a * texel.a);
}

technique FiveLightsBranching_SM3
{
    pass P0 { VertexShader = compile vs_3_0 VS(); PixelShader = compile ps_3_0 PS(4, true); }
}

technique FiveLights_SM3
{
    pass P0 { VertexShader = compile vs_3_0 VS(); PixelShader = compile ps_3_0 PS(4, false); }
}

technique ThreeLights_SM3
{
    pass P0 { VertexShader = compile vs_3_0 VS(); PixelShader = compile ps_3_0 PS(2, false); }
}
