/*
 * Lets markup attach a GroupStyle to any ItemsControl through the attached GroupStyle property.
 * The change callback copies the value into the control's own GroupStyle collection.
 */
using System.Windows;
using System.Windows.Controls;

namespace Jalrelio.Windows.Controls
{
	public static class ItemsControlService
	{
		#region GroupStyle

		public static readonly DependencyProperty GroupStyleProperty =
						DependencyProperty.RegisterAttached("GroupStyle", typeof(GroupStyle), typeof(ItemsControlService),
			new PropertyMetadata(null, new PropertyChangedCallback(OnGroupStyleChanged)));

		public static GroupStyle GetGroupStyle(DependencyObject obj)
		{
			return (GroupStyle)obj.GetValue(GroupStyleProperty);
		}

		public static void SetGroupStyle(DependencyObject obj, GroupStyle value)
		{
			obj.SetValue(GroupStyleProperty, value);
		}

		private static void OnGroupStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ItemsControl itemsControl = d as ItemsControl;
			if (null != itemsControl)
			{
				// Clearing the property removes the previously attached style from the collection,
				// while setting a non-null style appends it. Elements that are not ItemsControls
				// are ignored.
				if (null == e.NewValue)
				{
					if (null != e.OldValue)
					{
						itemsControl.GroupStyle.Remove(e.OldValue as GroupStyle);
					}
				}
				else
				{
					if (null != e.OldValue)
					{
						itemsControl.GroupStyle.Remove(e.OldValue as GroupStyle);
					}
					itemsControl.GroupStyle.Add(e.NewValue as GroupStyle);
				}
			}
		}

		#endregion
	}
}
