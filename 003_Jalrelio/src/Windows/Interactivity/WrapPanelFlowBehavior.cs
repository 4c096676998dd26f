/*
 * Splits a WrapPanel into FlowCount equal columns, or rows when the panel is vertical, by setting
 * ItemWidth or ItemHeight to the panel's actual size divided by the count. It recomputes when the
 * count changes and when the panel's size changes along its orientation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Jalrelio.Windows.Interactivity
{
	public sealed class WrapPanelFlowBehavior : Behavior<WrapPanel>
	{
		public static readonly DependencyProperty FlowCountProperty =
			DependencyProperty.Register(
				nameof(FlowCount),
				typeof(int),
				typeof(WrapPanelFlowBehavior),
				new PropertyMetadata(0, OnFlowCountChanged));

		private WrapPanel associatedObject;

		public int FlowCount
		{
			get => (int)GetValue(FlowCountProperty);
			set => SetValue(FlowCountProperty, value);
		}

		protected override void OnAttached()
		{
			associatedObject = AssociatedObject;
			associatedObject.SizeChanged += WrapPanel_SizeChanged;
		}

		protected override void OnDetaching()
		{
			associatedObject.SizeChanged -= WrapPanel_SizeChanged;
			associatedObject = null;
		}

		private void WrapPanel_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if ((associatedObject.Orientation == Orientation.Horizontal && e.WidthChanged)
				||
				(associatedObject.Orientation == Orientation.Vertical && e.HeightChanged))
			{
				ApplyFlow();
			}
		}

		private void ApplyFlow()
		{
			// A count of zero or less, the default, leaves item sizes alone, and so does a change
			// made before the behavior is attached. With a width of 300 and FlowCount 3, each item
			// gets width 100.
			if (associatedObject == null || FlowCount <= 0)
				return;

			if (associatedObject.Orientation == Orientation.Horizontal)
			{
				// SetCurrentValue changes the effective ItemWidth and keeps any binding or local
				// value that sets it.
				associatedObject.SetCurrentValue(WrapPanel.ItemWidthProperty, associatedObject.ActualWidth / FlowCount);
			}
			else
			{
				associatedObject.SetCurrentValue(WrapPanel.ItemHeightProperty, associatedObject.ActualHeight / FlowCount);
			}
		}

		private static void OnFlowCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as WrapPanelFlowBehavior).ApplyFlow();
		}
	}
}
