// Source of GrayscaleEffect.ps (compile with: fxc /T ps_2_0 /E main /Fo GrayscaleEffect.ps GrayscaleEffect.fx).
// Sampler s0 is GrayscaleEffect.Input; constant c0 is DesaturationFactor (0 keeps the colours, 1 is grey).
sampler2D Input : register(s0);
float DesaturationFactor : register(c0);

float4 main(float2 uv : TEXCOORD) : COLOR
{
    float4 color = tex2D(Input, uv);
    float gray = dot(color.rgb, float3(0.299, 0.587, 0.114));
    color.rgb = lerp(color.rgb, gray.xxx, DesaturationFactor);
    return color;
}
