/*
 * Message types that carry a notification string, with or without a typed payload; each
 * constructor stores the string and passes the sender, target and content to the Message or
 * Message<T> base.
 */
namespace Jalrelio.Windows.Messaging {
	public class NotificationMessage<T> : Message<T> {
		public string Notification { get; private set; }

		public NotificationMessage(T content, string notification)
			: base(content) {
			this.Notification = notification;
		}

		public NotificationMessage(object sender, T content, string notification)
			: base(sender, content) {
			this.Notification = notification;
		}

		public NotificationMessage(object sender, object target, T content, string notification)
			: base(sender, target, content) {
			this.Notification = notification;
		}
	}

	/// <summary>
	/// The non-generic variant carries no content, only the notification string and an optional
	/// sender and target.
	/// </summary>
	public class NotificationMessage : Message {
		public string Notification { get; private set; }

		public NotificationMessage(string notification) {
			this.Notification = notification;
		}

		public NotificationMessage(object sender, string notification)
			: base(sender) {
			this.Notification = notification;
		}

		public NotificationMessage(object sender, object target, string notification)
			: base(sender, target) {
			this.Notification = notification;
		}
	}
}
