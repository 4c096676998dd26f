/*
 * Draws a translucent copy of an element, shifted by Location, as a drag preview in that element's
 * adorner layer. Show reuses the first DragDropAdorner already on the element or else adds a new
 * one. Hide only sets it hidden, so each element keeps one instance that is shown again on the
 * next drag.
 */
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Jalrelio.Windows.Interaction
{
	public sealed class DragDropAdorner : AdornerBase
	{
		private readonly Brush visualBrush;

		private Point empty = new Point(0, 0);

		/// <summary>
		/// 获取或设置拖动预览的位置。
		/// </summary>
		public Point Location
		{
			get => m_location;
			set
			{
				m_location = value;
				//当Location发生变化重绘
				InvalidateVisual();
			}
		}

		private Point m_location;

		public DragDropAdorner(UIElement adornedElement) : base(adornedElement)
		{
			// The VisualBrush paints the adorned element's live appearance, so the preview always
			// matches its current look, and 0.64 opacity keeps it see-through.
			visualBrush = new VisualBrush(adornedElement);
			visualBrush.Opacity = 0.64;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			//渲染变换 
			drawingContext.PushTransform(new TranslateTransform(Location.X, Location.Y));
			//渲染拖动预览
			drawingContext.DrawRectangle(visualBrush, null, new Rect(empty, this.RenderSize));
		}

		public static DragDropAdorner Show(UIElement adornedElement)
		{
			var flyout = AdornerLayer.GetAdornerLayer(adornedElement);
			if (flyout != null)
			{
				var adorner = flyout.GetAdorners(adornedElement)?.FirstOrDefault(predicate => predicate is DragDropAdorner);
				if (adorner == null)
				{
					var created = new DragDropAdorner(adornedElement);
					flyout.Add(created);
					return created;
				}
				adorner.Visibility = Visibility.Visible;
				return adorner as DragDropAdorner;
			}
			// Null when the element has no adorner layer, so callers get no preview and must check
			// the result.
			return null;
		}



		public static void Hide(UIElement adornedElement)
		{
			var flyout = AdornerLayer.GetAdornerLayer(adornedElement);
			if (flyout != null)
			{
				var adorner = flyout.GetAdorners(adornedElement)?.FirstOrDefault(predicate => predicate is DragDropAdorner);
				if (adorner != null)
				{
					adorner.Visibility = Visibility.Hidden;
				}
			}
		}
	}
}
