/*
 * Lets the user drag the selected item of a Selector and shows where it would land. A left-button
 * press, handled or not, records the selected container, shows its drag preview and captures the
 * mouse. Mouse moves then move the preview and put an insertion marker on the other item under the
 * pointer. Releasing the button drops capture, and the lost-capture handler hides both adorners
 * and unhooks the drag handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Jalrelio.ComponentModel;
using Jalrelio.Windows.Interaction;

namespace Jalrelio.Windows.Interactivity
{
	public class DropSortingBehavior : Behavior<Selector>
	{
		public Orientation Orientation
		{
			get => (Orientation)GetValue(OrientationProperty);
			set => SetValue(OrientationProperty, value);
		}

		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register(
				nameof(Orientation),
				typeof(Orientation),
				typeof(DropSortingBehavior),
				new PropertyMetadata(Orientation.Vertical));

		private sealed class Info
		{
			public int Index { get; private set; }
			public FrameworkElement Item { get; private set; }

			public Info(int index, FrameworkElement item)
			{
				Index = index;
				Item = item;
			}
		}

		/// <summary>
		/// Holds the state of one drag; it is set on press and cleared in EndDrag.
		/// </summary>
		private Info currentInfo;
		/// <summary>
		/// The item now showing the insertion marker, so that only one marker is visible at a time.
		/// </summary>
		private FrameworkElement previousHitItem;
		private Popup preview = new Popup();
		private Selector selector;
		private DragDropAdorner dragDropAdorner;


		public DropSortingBehavior()
		{
			//预览尺寸
			preview.Width = 104;
			preview.Height = 104;

			//预览显示在鼠标位置
			preview.Placement = PlacementMode.MousePoint;
		}

		protected override void OnAttached()
		{
			selector = this.AssociatedObject;

			//在选择器上通过MouseLeftButtonDown事件开始捕获鼠标
			AssociatedObject.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown), true);
        }

		protected override void OnDetaching()
		{
			selector = null;

			// This removes the handler added in OnAttached, because delegates for the same method
			// and target compare equal.
			AssociatedObject.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown));
		}


		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Uses SelectedIndex at the moment of the press; when it has no container, for example
			// at index -1, no drag starts.
			var selectedItem = selector.ItemContainerGenerator.ContainerFromIndex(selector.SelectedIndex) as FrameworkElement;
			if (selectedItem == null)
				return;

			currentInfo = new Info(selector.SelectedIndex, selectedItem);
			dragDropAdorner = DragDropAdorner.Show(currentInfo.Item);
			StartDrag();
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			//返回当前点相对于AssociatedObject（用户对象)的位置。
			Console.WriteLine(e.GetPosition(this.selector));

			//返回当前点相对于Screen（整个屏幕）的位置。
			Console.WriteLine(this.selector.PointToScreen(e.GetPosition(this.selector)));
			Console.WriteLine();

			// The Location setter invalidates the adorner, so each move redraws the preview at the
			// new offset.
			dragDropAdorner.Location = e.GetPosition(currentInfo.Item);

			//执行从指定 Visual 及集合中的所有子项开始的命中测试。
			var result = VisualTreeHelper.HitTest(this.selector, e.GetPosition(this.selector));

			if (result == null)
				return;

			//命中测试结果
			var item = GetItem(result.VisualHit) as FrameworkElement;

			// Stops when the pointer is not over an item container or is still over the item
			// already marked.
			if (item == null || previousHitItem == item)
				return;

			//命中的是正在拖动的项
			if (item == currentInfo.Item)
			{
				// No marker is shown over the dragged item itself, so the marker on the last
				// hovered item is hidden.
				if (previousHitItem != null)
				{
					DragDropListItemAdorner.Hide(previousHitItem);
					previousHitItem = null;
				}
				return;
			}

			//current item show adorner
			DragDropListItemAdorner.Show(item);

			if (previousHitItem != null)
				DragDropListItemAdorner.Hide(previousHitItem);

			//pre current hit item
			previousHitItem = item;
		}

		/// <summary>
		/// Releasing capture on button-up raises this event, so every drag ends here, including
		/// when capture is lost some other way.
		/// </summary>
		private void OnLostMouseCapture(object sender, MouseEventArgs e)
		{
			EndDrag();
		}

		private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			//释放鼠标
			AssociatedObject.ReleaseMouseCapture();
		}

		/// <summary>
		/// These handlers are live only while a drag lasts; EndDrag removes the same three.
		/// </summary>
		internal void StartDrag()
		{
			//捕获鼠标
			AssociatedObject.CaptureMouse();

			//将鼠标移动事件、丢失鼠标捕获事件与指定事件处理程序关联
			AssociatedObject.MouseMove += new MouseEventHandler(OnMouseMove);
			AssociatedObject.LostMouseCapture += new MouseEventHandler(OnLostMouseCapture);

			//handledEventsToo：已处理的事件也会调用处理程序。
			AssociatedObject.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnMouseLeftButtonUp), true);
		}

		internal void EndDrag()
		{
			if (previousHitItem != null)
				DragDropListItemAdorner.Hide(previousHitItem);

			// This reads currentInfo.Item, so it must run before currentInfo is cleared below.
			DragDropAdorner.Hide(currentInfo.Item);

			currentInfo = null;
			previousHitItem = null;

			AssociatedObject.MouseMove -= new MouseEventHandler(OnMouseMove);
			AssociatedObject.LostMouseCapture -= new MouseEventHandler(OnLostMouseCapture);
			AssociatedObject.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnMouseLeftButtonUp));
		}

		/// <summary>
		/// Walks up the visual tree from the hit element to the first element the selector accepts
		/// as its own item container, and returns null once it passes the root.
		/// </summary>
		private DependencyObject GetItem(DependencyObject reference)
		{
			if (reference == null)
				return null;

			if (!selector.IsItemItsOwnContainer(reference))
				return GetItem(VisualTreeHelper.GetParent(reference));

			return reference;
		}
	}
}
