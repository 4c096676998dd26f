/*
 * Extension method that reports whether an element is being hosted by a designer, by asking
 * DesignerProperties.
 */
using System.ComponentModel;
using System.Windows;

namespace Jalrelio.ComponentModel
{
    public static class DependencyObjectExtensions
    {
        public static bool IsInDesignMode(this DependencyObject element) =>
            DesignerProperties.GetIsInDesignMode(element);
    }
}
