/*
 * The messenger contract: recipients register an action for one message type, optionally under a
 * token, and receive every message of that exact type sent with an equal token.
 */
using System;

namespace Jalrelio.Windows.Messaging {
	/// <summary>
	/// 定义消息传递器，用于在对象之间传递消息。
	/// </summary>
	public interface IMessenger {
		/// <summary>
		/// 为接收者注册类型为 <typeparamref name="TMessage"/> 的消息。
		/// </summary>
		void Register<TMessage>(object recipient, Action<TMessage> action);

		/// <summary>
		/// 为接收者注册类型为 <typeparamref name="TMessage"/> 且令牌相等的消息。
		/// </summary>
		void Register<TMessage>(object recipient, object token, Action<TMessage> action);

		/// <summary>
		/// 将消息发送给已注册该消息类型与相等令牌的接收者。
		/// </summary>
		void Send<TMessage>(TMessage message, object token);

		/// <summary>
		/// 注销接收者的所有注册。
		/// </summary>
		void Unregister(object recipient);

		/// <summary>
		/// 注销接收者对类型为 <typeparamref name="TMessage"/> 的消息以指定方法所作的注册。
		/// </summary>
		void Unregister<TMessage>(object recipient, Action<TMessage> action);
	}
}
