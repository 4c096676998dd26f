/*
 * Desaturates whatever it is applied to: the rendered content goes to shader sampler 0 and
 * DesaturationFactor to constant register 0 of the shader the base class loads.
 */
namespace Jalrelio.Windows.Media.Effects
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Effects;

    public sealed class GrayscaleEffect : ShaderEffectBase
    {
        /// <summary>
        /// 入力画像
        /// </summary>
        public static readonly DependencyProperty InputProperty;
        /// <summary>
        /// 彩度を下げる程度（脱色度）
        /// 係数C（0.0～1.0）
        /// 0のとき入力画像、その彩度が維持される
        /// 1のとき完全にグレースケールになる
        /// </summary>
        public static readonly DependencyProperty DesaturationFactorProperty;

        public Brush Input
        {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }
        public double DesaturationFactor
        {
            get { return (double)GetValue(DesaturationFactorProperty); }
            set { SetValue(DesaturationFactorProperty, value); }
        }

        static GrayscaleEffect()
        {
            InputProperty = RegisterPixelShaderSamplerProperty("Input", typeof(GrayscaleEffect), 0);
            // The default of 0 leaves colours unchanged, and coercion runs before the constant
            // callback, so the shader only receives values from 0 to 1.
            DesaturationFactorProperty =
                DependencyProperty.Register(
                    "DesaturationFactor", typeof(double), typeof(GrayscaleEffect),
                    new PropertyMetadata(0.0, PixelShaderConstantCallback(0), CoerceDesaturationFactor));
        }
        public GrayscaleEffect()
        {
            // Pushes the initial values to the shader, because the change callbacks do not fire
            // for unchanged defaults.
            UpdateShaderValue(InputProperty);
            UpdateShaderValue(DesaturationFactorProperty);
        }

        private static object CoerceDesaturationFactor(DependencyObject d, object value)
        {
            var v = (double)value;
            // Out-of-range input becomes the nearest bound, so 1.5 gives full grayscale and -0.2
            // keeps full saturation.
            return (v < 0.0d) ? 0.0d : ((1.0d < v) ? 1.0d : v);
        }
    }
}
