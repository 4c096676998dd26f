/*
 * Base adorner that can add itself to, or remove itself from, the adorner layer above its adorned
 * element; when the element has no adorner layer, both calls do nothing.
 */
using System.Windows;
using System.Windows.Documents;

namespace Jalrelio.Windows.Interaction
{
    public abstract class AdornerBase : Adorner
    {
        public AdornerBase(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        public virtual void Attach()
        {
            AdornerLayer.GetAdornerLayer(this.AdornedElement)?.Add(this);
        }

        public virtual void Detach()
        {
            AdornerLayer.GetAdornerLayer(this.AdornedElement)?.Remove(this);
        }
    }
}
