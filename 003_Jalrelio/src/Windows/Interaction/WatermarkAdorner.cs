/*
 * Adorner derived from AdornerBase that clips whatever it renders to its own bounds.
 */
using System.Windows;
using System.Windows.Controls;

namespace Jalrelio.Windows.Interaction
{
	public sealed class WatermarkAdorner : AdornerBase
	{
		private TextBlock TextBlock;

		protected override int VisualChildrenCount
		{
			get => 1;
		}

		public WatermarkAdorner(UIElement adornedElement) : base(adornedElement)
		{
			this.ClipToBounds = true;
		}
	}
}
