/*
 * Builds a pack URI for a compiled .ps shader embedded in this assembly and assigns it as the
 * pixel shader whenever a derived effect is constructed; subclasses choose the file by overriding
 * ShaderName or fall back to their type name.
 */
namespace Jalrelio.Windows.Media.Effects
{
    using System;
    using System.Reflection;
    using System.Windows.Media.Effects;

    public abstract class ShaderEffectBase : ShaderEffect
    {
        private static readonly string assemblyShortName;

        protected virtual string ShaderName
        {
            get { return null; }
        }

        static ShaderEffectBase()
        {
            assemblyShortName = typeof(ShaderEffectBase).Assembly.GetName(false).Name;
        }

        public ShaderEffectBase()
        {
            // ShaderName is virtual and read here, so an override must not depend on state set in
            // a derived constructor.
            InitializePixelShader();
        }

        private void InitializePixelShader()
        {
            var pixelShader = new PixelShader { UriSource = MakeUriSource() };
            PixelShader = pixelShader;
        }

        private Uri MakeUriSource()
        {
            // GrayscaleEffect does not override ShaderName, so it loads
            // Resources/Shaders/GrayscaleEffect.ps.
            var fileName = ShaderName ?? GetType().Name;
            return new Uri(string.Format("pack://application:,,,/{0};component/Resources/Shaders/{1}.ps", assemblyShortName, fileName));
        }
    }
}
