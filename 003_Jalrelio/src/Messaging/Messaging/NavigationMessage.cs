/*
 * Carries a navigation request as a message by wrapping either a Uri or a content object, plus
 * optional extra data, in the NavigationMetadata exposed through Metadata. The constructors differ
 * only in the sender and target they pass to the base Message. The FromViewModel helpers create
 * the view model with ActivatorExtended.CreateInstance and use it as the content.
 */
using System;
using Jalrelio.Windows.Messaging;
using Jalrelio.Windows.Navigation;

namespace Jalrelio.Messaging.Messaging
{
	public sealed class NavigationMessage : Jalrelio.Windows.Messaging.Message
	{
		public NavigationMetadata Metadata { get; private set; }

		public NavigationMessage(Uri source, object extraData = null)
		{
			this.Metadata = new NavigationMetadata(source, extraData);
		}

		public NavigationMessage(object sender, Uri source, object extraData = null)
			: base(sender)
		{
			this.Metadata = new NavigationMetadata(source, extraData);
		}

		public NavigationMessage(object sender, object target, Uri source, object extraData = null)
			: base(sender, target)
		{
			this.Metadata = new NavigationMetadata(source, extraData);
		}

		/// <summary>
		/// C# overload resolution chooses by compile-time type: a Uri-typed argument picks the Uri
		/// constructor. A two-argument call with plain objects lands here as content plus extra
		/// data, not as sender plus content, because this overload needs no default value filled
		/// in.
		/// </summary>
		public NavigationMessage(object content, object extraData = null)
		{
			this.Metadata = new NavigationMetadata(content, extraData);
		}

		public NavigationMessage(object sender, object content, object extraData = null)
			: base(sender)
		{
			this.Metadata = new NavigationMetadata(content, extraData);
		}

		public NavigationMessage(object sender, object target, object content, object extraData = null)
			: base(sender, target)
		{
			this.Metadata = new NavigationMetadata(content, extraData);
		}

		/// <summary>
		/// For the same reason, a single argument given to FromViewModel binds to this overload as
		/// extraData, not as a sender.
		/// </summary>
		public static NavigationMessage FromViewModel<TViewModel>(object extraData = null) where TViewModel : INavigationViewModel
		{
			return new NavigationMessage(ActivatorExtended.CreateInstance<TViewModel>(), extraData);
		}

		public static NavigationMessage FromViewModel<TViewModel>(object sender, object extraData = null)
						where TViewModel : INavigationViewModel
		{
			return new NavigationMessage(sender, ActivatorExtended.CreateInstance<TViewModel>(), extraData);
		}

		public static NavigationMessage FromViewModel<TViewModel>(object sender, object target, object extraData = null)
						where TViewModel : INavigationViewModel
		{
			return new NavigationMessage(sender, target, ActivatorExtended.CreateInstance<TViewModel>(), extraData);
		}
	}
}
