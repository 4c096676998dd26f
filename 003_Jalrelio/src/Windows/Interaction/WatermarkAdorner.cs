/*
 * Adorner derived from AdornerBase that shows a TextBlock as its one visual child, clipped to its
 * own bounds.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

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
			this.TextBlock = new TextBlock();
			this.AddVisualChild(this.TextBlock);
		}

		protected override Visual GetVisualChild(int index)
		{
			return this.TextBlock;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			this.TextBlock.Arrange(new Rect(finalSize));
			return finalSize;
		}
	}
}
