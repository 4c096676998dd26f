/*
 * Renders a framework element into a Pbgra32 bitmap at 96 DPI, and finds the window that hosts an
 * element by checking the element itself, then Window.GetWindow, then each logical parent in turn.
 */
namespace Jalrelio.Windows
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using Jalrelio.Diagnostics.Contracts;

    using Contract = Jalrelio.Diagnostics.Contracts.Contract;

    public static class FrameworkElementExtensions
    {
        public static RenderTargetBitmap GetSnapshot(this FrameworkElement frameworkElement)
        {
            Contract.Requires(() => frameworkElement).NotNull();

            var presentationSource = PresentationSource.FromVisual(frameworkElement);

            if (presentationSource != null)
            {
                var compositionTarget = presentationSource.CompositionTarget;

                if (compositionTarget != null)
                {
                    var transformToDevice = compositionTarget.TransformToDevice;
                }
            }

            // The pixel size is the layout size truncated; the bitmap is returned unfrozen, so
            // callers can still freeze it, for example with Frozen.
            var bitmap = new RenderTargetBitmap((int)frameworkElement.ActualWidth,
                                                (int)frameworkElement.ActualHeight,
                                                96,
                                                96,
                                                PixelFormats.Pbgra32);

            bitmap.Render(frameworkElement);
            return bitmap;
        }

        public static Window GetOwnerWindow(this FrameworkElement ownerElement)
        {
            Contract.Requires(() => ownerElement).NotNull();

            // Returns null when no element on the logical parent chain resolves to a window.
            FrameworkElement element = ownerElement;

            while (element != null)
            {
                if (element is Window)
                {
                    return element as Window;
                }

                var window = Window.GetWindow(element);
                if (window != null)
                {
                    return window;
                }

                // A parent that is not a FrameworkElement, or no parent at all, ends the loop.
                element = element.Parent as FrameworkElement;
            }

            return null;
        }
    }
}
