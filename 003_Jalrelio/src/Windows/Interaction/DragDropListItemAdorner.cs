/*
 * Draws a thin bar with notched ends over a list item to mark a drop position. Show and Hide keep
 * at most one such adorner per element: it is added once, and later calls only toggle its
 * visibility.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Jalrelio.Windows.Interaction
{
	public sealed class DragDropListItemAdorner : AdornerBase
	{
		public static readonly DependencyProperty FillProperty =
			DependencyProperty.Register(nameof(Fill), typeof(Brush), typeof(DragDropListItemAdorner),
				new PropertyMetadata(Brushes.Black));

		public Brush Fill
		{
			get => (Brush)GetValue(FillProperty);
			set => SetValue(FillProperty, value);
		}

		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(DragDropListItemAdorner),
				new PropertyMetadata(Orientation.Vertical));

		public Orientation Orientation
		{
			get => (Orientation)GetValue(OrientationProperty);
			set => SetValue(OrientationProperty, value);
		}

		static DragDropListItemAdorner()
		{
			// With hit testing off, hit tests made during a drag pass through the marker and reach
			// the list items below it.
			IsHitTestVisibleProperty.OverrideMetadata(typeof(DragDropListItemAdorner), new UIPropertyMetadata(false));
		}

		public DragDropListItemAdorner(UIElement adornedElement) : base(adornedElement)
		{
			// The bar is drawn unrotated; this transform turns it when it is rendered.
			this.RenderTransform = new RotateTransform(90);
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			drawingContext.DrawGeometry(Fill, null, BuildRenderedGeometry());
		}

		private StreamGeometry BuildRenderedGeometry()
		{
			StreamGeometry geometry = new StreamGeometry();
			// The bar's length follows the adorner's width when vertical and its height otherwise;
			// for a width of 100, x runs from 0 to 100.
			double p = this.Orientation == Orientation.Vertical ? this.ActualWidth : this.ActualHeight;

			//打开流几何上下文，用于绘制图形。
			using (var context = geometry.Open())
			{
				// This is a closed, filled figure: the middle band lies between y 2 and y 4, and
				// each end flares out over a 2-unit slant to span y 0 to 6.
				context.BeginFigure(new Point(0, 0), true, true);
				context.LineTo(new Point(2, 2), true, false);
				context.LineTo(new Point(p - 2, 2), true, false);
				context.LineTo(new Point(p, 0), true, false);
				context.LineTo(new Point(p, 6), true, false);
				context.LineTo(new Point(p - 2, 4), true, false);
				context.LineTo(new Point(2, 4), true, false);
				context.LineTo(new Point(0, 6), true, false);
			}

			// Shifting up by 7 moves the 6-unit-tall shape to y -7 through -1, just above the
			// origin.
			geometry.Transform = new TranslateTransform(0, -(7));

			return geometry.Frozen();
		}

		public static void Show(UIElement adornedElement)
		{
			var flyout = AdornerLayer.GetAdornerLayer(adornedElement);
			if (flyout != null)
			{
				var adorner = flyout.GetAdorners(adornedElement)?.FirstOrDefault(predicate => predicate is DragDropListItemAdorner);
				if (adorner == null)
				{
					flyout.Add(new DragDropListItemAdorner(adornedElement));
				}
				else
				{
					adorner.Visibility = Visibility.Visible;
				}
			}
		}

		public static void Hide(UIElement adornedElement)
		{
			var flyout = AdornerLayer.GetAdornerLayer(adornedElement);
			if (flyout != null)
			{
				var adorner = flyout.GetAdorners(adornedElement)?.FirstOrDefault(predicate => predicate is DragDropListItemAdorner);
				if (adorner != null)
				{
					adorner.Visibility = Visibility.Hidden;
				}
			}
		}
	}
}
