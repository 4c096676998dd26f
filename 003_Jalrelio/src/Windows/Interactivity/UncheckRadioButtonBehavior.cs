/*
 * Lets a click on a RadioButton that is already checked uncheck it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Jalrelio.Windows.Interactivity
{
	public sealed class UncheckRadioButtonBehavior : Behavior<RadioButton>
	{

		//通过鼠标点击切换选择
		private bool justChecked = false;

		private RadioButton radioButton;

		public UncheckRadioButtonBehavior()
		{
		}

		protected override void OnAttached()
		{
			radioButton = AssociatedObject;
			radioButton.Checked += RadioButton_Checked;
			radioButton.Click += RadioButton_Click;
		}

		protected override void OnDetaching()
		{
			//解除 RadioButton Checked 事件处理程序。
			radioButton.Checked -= RadioButton_Checked;

			//解除鼠标单机事件。
			radioButton.Click -= RadioButton_Click;

			radioButton = null;
		}

		private void RadioButton_Checked(object sender, RoutedEventArgs e)
		{
			// Checked fires before Click when a click checks the button, so justChecked tells Click
			// that this same click has just checked it.
			justChecked = true;
			Dispatcher.BeginInvoke(new Action(() => justChecked = false));
		}

		private void RadioButton_Click(object sender, RoutedEventArgs e)
		{
			// When justChecked is not set, the button was already checked before the click, so the
			// click clears it; justChecked is reset in either case.
			if (!justChecked)
			{
				if (radioButton.IsChecked == true)
				{
					radioButton.IsChecked = false;
				}
			}

			justChecked = false;
		}
	}
}
