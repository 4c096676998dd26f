/*
 * Makes the text of a PasswordBox bindable through attached properties. Setting IsEnabled
 * subscribes to PasswordChanged; each change copies the text of the box into the attached Password
 * and refreshes the read-only IsEmpty. Writing Password from outside, for example through a
 * binding, pushes the text into the box and moves the caret to the end. A private
 * IsUpdatingPassword flag and a temporary unsubscription keep the two directions from feeding each
 * other.
 */
namespace Jalrelio.Windows.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    public static class PasswordBoxService
    {
        /// <summary>
        /// Only PasswordBox targets are hooked; on other elements the value is stored but has no
        /// effect.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled",
            typeof(Boolean),
            typeof(PasswordBoxService),
            new PropertyMetadata(false, IsEnabledChanged));
        public static Boolean GetIsEnabled(DependencyObject obj)
        {
            return (Boolean)obj.GetValue(IsEnabledProperty);
        }
        public static void SetIsEnabled(DependencyObject obj, Boolean value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }
        /// <summary>
        /// Starts true to match a new, empty box. Only SetIsEmpty, inside this class, can change
        /// it.
        /// </summary>
        private static readonly DependencyPropertyKey IsEmptyPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "IsEmpty",
            typeof(Boolean),
            typeof(PasswordBoxService),
            new PropertyMetadata(true));
        public static readonly DependencyProperty IsEmptyProperty = IsEmptyPropertyKey.DependencyProperty;
        public static Boolean GetIsEmpty(DependencyObject obj)
        {
            return (Boolean)obj.GetValue(IsEmptyProperty);
        }
        private static void SetIsEmpty(DependencyObject obj, Boolean value)
        {
            obj.SetValue(IsEmptyPropertyKey, value);
        }
        /// <summary>
        /// Uses default metadata flags, so a binding on Password is one-way unless it sets
        /// Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached(
            "Password",
            typeof(String),
            typeof(PasswordBoxService),
            new FrameworkPropertyMetadata(String.Empty, OnPasswordChanged));
        public static String GetPassword(DependencyObject obj)
        {
            return (String)obj.GetValue(PasswordProperty);
        }
        public static void SetPassword(DependencyObject obj, String value)
        {
            obj.SetValue(PasswordProperty, value);
        }
        private static readonly DependencyProperty IsUpdatingPasswordProperty = DependencyProperty.RegisterAttached(
            "IsUpdatingPassword",
            typeof(Boolean),
            typeof(PasswordBoxService));
        private static Boolean GetIsUpdatingPassword(DependencyObject obj)
        {
            return (Boolean)obj.GetValue(IsUpdatingPasswordProperty);
        }
        private static void SetIsUpdatingPassword(DependencyObject obj, Boolean value)
        {
            obj.SetValue(IsUpdatingPasswordProperty, value);
        }
        private static void PasswordBox_PasswordChanged(Object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            if (passwordBox != null)
            {
                // The flag is raised around SetPassword so that OnPasswordChanged knows the change
                // came from the box and does not write it back. For example, typing "a" stores "a"
                // in Password and leaves the text and caret of the box untouched.
                SetIsEmpty(passwordBox, passwordBox.IsEmpty());
                SetIsUpdatingPassword(passwordBox, true);
                SetPassword(passwordBox, passwordBox.Password);
                SetIsUpdatingPassword(passwordBox, false);
            }
        }
        private static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = d as PasswordBox;
            if (passwordBox == null)
            {
                return;
            }
            // The callback runs only when the value changes, so these branches either detach or
            // attach the handler, never both.
            if ((Boolean)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordBox_PasswordChanged;
            }
            if ((Boolean)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordBox_PasswordChanged;
            }
        }
        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = d as PasswordBox;
            if (passwordBox != null)
            {
                // The handler is detached while the box is written, so setting Password here does
                // not re-enter PasswordBox_PasswordChanged. It is attached again afterwards only
                // when IsEnabled is set.
                passwordBox.PasswordChanged -= PasswordBox_PasswordChanged;
                if (!GetIsUpdatingPassword(passwordBox))
                {
                    String password = e.NewValue as String;
                    passwordBox.Password = e.NewValue as String;
                    // Select(length, 0) places the caret after the last character, with nothing
                    // selected.
                    if (password != null)
                    {
                        passwordBox.Select(passwordBox.Password.Length, 0);
                    }
                }
                if (GetIsEnabled(passwordBox))
                {
                    passwordBox.PasswordChanged += PasswordBox_PasswordChanged;
                }
            }
        }
    }
}
