/*
 * Adorner that marks the four corners of its element with small translucent green circles outlined
 * in navy.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Jalrelio.Windows.Interaction
{
	public sealed class CornerAdorner : Adorner
	{

		/// <summary>
		/// 获取或设置显示的 Border 背景笔刷。
		/// </summary>
		public Brush CornerBrush
		{
			get => (Brush)GetValue(CornerBrushProperty);
			set => SetValue(CornerBrushProperty, value);
		}

		public static readonly DependencyProperty CornerBrushProperty =
		   DependencyProperty.Register(
		   nameof(CornerBrush),
		   typeof(Brush),
		   typeof(CornerAdorner),
		   new PropertyMetadata(null));

		public CornerAdorner(UIElement adornedElement) : base(adornedElement)
		{
			new Border();
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			// The corners come from DesiredSize, the size from the last measure pass, not from the
			// rendered size; a desired size of 100x40 puts the centers at (0,0), (100,0), (0,40)
			// and (100,40).
			base.OnRender(drawingContext);

			//AdornedElement.DesiredSize 获取由布局系统设置的UIElement的大小，以符合父级指定的约束，例如面板或用户界面（UI）功能部分或窗口。
			Rect r = new Rect(AdornedElement.DesiredSize);
			// The 20% opacity fill lets the element show through, and each radius-5 circle is
			// centered on a corner, so part of it lies outside the element.
			SolidColorBrush skinColor = new SolidColorBrush(Colors.Green);
			skinColor.Opacity = 0.2;

			//设置笔触（定义为带暗蓝色调的纯色）
			Pen p = new Pen(new SolidColorBrush(Colors.Navy), 1.5);

			//声明几何对象的参数
			var rad = 5;
			//绘制四个角
			drawingContext.DrawEllipse(skinColor, p, r.TopLeft, rad, rad);
			drawingContext.DrawEllipse(skinColor, p, r.TopRight, rad, rad);
			drawingContext.DrawEllipse(skinColor, p, r.BottomLeft, rad, rad);
			drawingContext.DrawEllipse(skinColor, p, r.BottomRight, rad, rad);

		}
	}
}
