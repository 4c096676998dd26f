/*
 * Base message types passed through the messenger: an optional sender and target, and in the
 * generic form a typed content.
 */
namespace Jalrelio.Windows.Messaging {
	/// <summary>
	/// 表示通过消息传递器发送的消息。
	/// </summary>
	public class Message {
		/// <summary>
		/// 获取消息的发送者。
		/// </summary>
		public object Sender { get; private set; }
		/// <summary>
		/// 获取消息的目标。
		/// </summary>
		public object Target { get; private set; }

		public Message() {
		}

		public Message(object sender) {
			this.Sender = sender;
		}

		public Message(object sender, object target)
			: this(sender) {
			this.Target = target;
		}
	}

	/// <summary>
	/// 表示带有内容的消息。
	/// </summary>
	/// <typeparam name="T">消息内容的类型。</typeparam>
	public class Message<T> : Message {
		/// <summary>
		/// 获取消息的内容。
		/// </summary>
		public T Content { get; private set; }

		public Message(T content) {
			this.Content = content;
		}

		public Message(object sender, T content)
			: base(sender) {
			this.Content = content;
		}

		public Message(object sender, object target, T content)
			: base(sender, target) {
			this.Content = content;
		}
	}
}
