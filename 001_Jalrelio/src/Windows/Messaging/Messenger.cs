/*
 * Delivers messages by their exact type and token. Each registration is a WeakAction holding the
 * recipient weakly, so a registered recipient can still be collected; the action's delegate (and
 * with it any closure it captured) is kept alive beside the recipient for as long as the recipient
 * lives. Send works on a copy of the registrations, so handlers may register or unregister while a
 * message is being delivered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Jalrelio.Windows.Messaging {
	/// <summary>
	/// 消息传递器，按消息类型与令牌在对象之间传递消息。
	/// </summary>
	public class Messenger : IMessenger {
		private readonly object registerLock = new object();
		private readonly Dictionary<Type, List<WeakActionAndToken>> recipientsOfType = new Dictionary<Type, List<WeakActionAndToken>>();
		private readonly ConditionalWeakTable<object, List<Delegate>> actionsOfRecipient = new ConditionalWeakTable<object, List<Delegate>>();

		public void Register<TMessage>(object recipient, Action<TMessage> action) {
			Register(recipient, null, action);
		}

		public void Register<TMessage>(object recipient, object token, Action<TMessage> action) {
			lock (registerLock) {
				List<WeakActionAndToken> list;
				if (!recipientsOfType.TryGetValue(typeof(TMessage), out list)) {
					list = new List<WeakActionAndToken>();
					recipientsOfType.Add(typeof(TMessage), list);
				}

				// Registrations whose recipient was collected are dropped here.
				list.RemoveAll(item => !item.Action.IsAlive);
				list.Add(new WeakActionAndToken(new WeakAction<TMessage>(recipient, action), token));

				if (recipient != null) {
					actionsOfRecipient.GetOrCreateValue(recipient).Add(action);
				}
			}
		}

		public void Send<TMessage>(TMessage message, object token) {
			WeakActionAndToken[] registrations;
			lock (registerLock) {
				List<WeakActionAndToken> list;
				if (!recipientsOfType.TryGetValue(typeof(TMessage), out list)) {
					return;
				}
				registrations = list.ToArray();
			}

			foreach (var item in registrations) {
				// An action unregistered by an earlier handler of this message is no longer alive.
				if (item.Action.IsAlive && Equals(item.Token, token)) {
					((IExecuteWithObject)item.Action).ExecuteWithObject(message);
				}
			}
		}

		public void Unregister(object recipient) {
			lock (registerLock) {
				foreach (var list in recipientsOfType.Values) {
					RemoveAll(list, recipient, null);
				}
				if (recipient != null) {
					actionsOfRecipient.Remove(recipient);
				}
			}
		}

		public void Unregister<TMessage>(object recipient, Action<TMessage> action) {
			lock (registerLock) {
				List<WeakActionAndToken> list;
				if (recipientsOfType.TryGetValue(typeof(TMessage), out list)) {
					RemoveAll(list, recipient, action);
				}
			}
		}

		/// <summary>
		/// 移除接收者的注册；<paramref name="action"/> 不为 null 时仅移除以同名方法所作的注册。
		/// </summary>
		private static void RemoveAll(List<WeakActionAndToken> list, object recipient, Delegate action) {
			list.RemoveAll(item => {
				if (item.Action.Target != recipient
					|| (action != null && item.Action.MethodName != action.GetMethodInfo().Name)) {
					return false;
				}
				((IExecuteWithObject)item.Action).MarkForDeletion();
				return true;
			});
		}

		private struct WeakActionAndToken {
			public readonly WeakAction Action;
			public readonly object Token;

			public WeakActionAndToken(WeakAction action, object token) {
				this.Action = action;
				this.Token = token;
			}
		}
	}
}
