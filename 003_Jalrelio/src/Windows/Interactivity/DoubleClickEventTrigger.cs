/*
 * Fires attached Interactivity actions on a double click of the chosen mouse button. The trigger
 * listens to MouseLeftButtonDown or MouseRightButtonDown, depending on MouseButton. OnEvent passes
 * an event on only when its ChangedButton matches and its ClickCount is even. Changing MouseButton
 * works out the old and new event names and asks the base class, through reflection, to move the
 * subscription.
 */
namespace Jalrelio.Windows.Interactivity
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interactivity;

    /// <summary>
    /// Represents a trigger fires when the MouseLeftButtonDown or  MouseRightButtonDown and the double click or treble click etc. </summary>
    public sealed class DoubleClickEventTrigger : EventTriggerBase<UIElement>
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value of MouseButton.
        /// </summary>
        public MouseButton MouseButton
        {
            get
            {
                return (MouseButton)GetValue(MouseButtonProperty);
            }
            set
            {
                SetValue(MouseButtonProperty, value);
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Identifies the MouseButton dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the MouseButton dependency property.
        /// </returns>
        public static readonly DependencyProperty MouseButtonProperty =
            DependencyProperty.Register(
                "MouseButton", typeof(MouseButton), typeof(DoubleClickEventTrigger),
                new PropertyMetadata(MouseButton.Left, OnMouseButtonChanged, OnMouseButtonCoerceValue));
        #endregion

        #region Constructors

        public DoubleClickEventTrigger()
        {
        }
        #endregion

        #region Methods
        #region Protected Methods

        /// <summary>
        /// Returns the class name of the specified event in an underlying
        /// <see cref="T:System.Windows.UIElement"/>.
        /// </summary>
        /// <returns>The name of the event.</returns>
        protected override string GetEventName()
        {
            // Read from the current value, which coercion has already limited to Left or Right.
            return GetEventName(MouseButton);
        }

        /// <summary>
        /// Provides a simple way to invoke this trigger programmatically.
        /// </summary>
        /// <param name="eventArgs">
        /// An EventArgs that contains the event data.
        /// </param>
        protected override void OnEvent(EventArgs eventArgs)
        {
            var args = eventArgs as MouseButtonEventArgs;

            // A triple click delivers ClickCount 1, 2 and 3, and only the event with 2 fires; a
            // quadruple click fires at 2 and again at 4.
            if (args != null && args.ChangedButton == MouseButton && args.ClickCount % 2 == 0)
            {
                base.OnEvent(eventArgs);
            }
        }
        #endregion
        #region Private Methods

        private void OnEventNameChanged(string oldEventName, string newEventName)
        {
            // Looks up the base class's non-public OnEventNameChanged by name; if the lookup finds
            // nothing, no rebinding happens and the trigger keeps its old event.
            var method = typeof(EventTriggerBase).GetMethod("OnEventNameChanged",
                                                            BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod);

            if (method != null)
            {
                ((Action<string, string>)method.CreateDelegate(typeof(Action<string, string>), this)).Invoke(oldEventName, newEventName);
            }
        }

        private static string GetEventName(MouseButton mouseButton)
        {
            // Every button other than Right maps to the left-button event.
            return mouseButton == MouseButton.Right ? "MouseRightButtonDown" : "MouseLeftButtonDown";
        }

        /// <summary>
        /// Receives the coerced old and new values and converts both to event names for the
        /// rebinding.
        /// </summary>
        private static void OnMouseButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DoubleClickEventTrigger)d).OnEventNameChanged(
                GetEventName((MouseButton)e.OldValue), GetEventName((MouseButton)e.NewValue));
        }

        private static object OnMouseButtonCoerceValue(DependencyObject d, object baseValue)
        {
            // Folds Middle, XButton1 and XButton2 into Left, so only Left or Right is ever stored;
            // for example, setting Middle reads back as Left.
            return (MouseButton)baseValue == MouseButton.Right ? baseValue : MouseButton.Left;
        }
        #endregion
        #endregion
    }
}
