/*
 * Message reporting a change to a property, carrying its old and new values of type T and the
 * property name; only sender and target are passed to the non-generic Message base.
 */
using Jalrelio.Windows.Messaging;

namespace Jalrelio.Messaging {
	public class PropertyChangedMessage<T>: Message {
		public T OldValue { get; private set; }
		public T NewValue { get; private set; }
		/// <summary>
		/// Only PropertyName has a protected setter, so a derived message may change it after
		/// construction.
		/// </summary>
		public string PropertyName { get; protected set; }

		public PropertyChangedMessage(T oldValue, T newValue, string propertyName) {
			this.OldValue = oldValue;
			this.NewValue = newValue;
			this.PropertyName = propertyName;
		}

		public PropertyChangedMessage(object sender, T oldValue, T newValue, string propertyName)
			: base(sender) {
			this.OldValue = oldValue;
			this.NewValue = newValue;
			this.PropertyName = propertyName;
		}

		public PropertyChangedMessage(object sender, object target, T oldValue, T newValue, string propertyName)
			: base(sender, target) {
			this.OldValue = oldValue;
			this.NewValue = newValue;
			this.PropertyName = propertyName;
		}
	}
}
