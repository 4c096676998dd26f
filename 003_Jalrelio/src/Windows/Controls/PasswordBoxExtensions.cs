/*
 * Adds selection and an emptiness check to PasswordBox. Selection uses a non-public Select method
 * bound once into a delegate, and the emptiness check tests the length of the secure password.
 */
namespace Jalrelio.Windows.Controls
{
    using System;
    using System.Reflection;
    using System.Security;
    using System.Windows.Controls;
    using Jalrelio.Diagnostics.Contracts;
    using Jalrelio.Reflection;
    
    public static class PasswordBoxExtensions
    {
        private static readonly Action<PasswordBox, Int32, Int32> selectDelegate;
        static PasswordBoxExtensions()
        {
            Type type = typeof(PasswordBox);
            // The non-public instance method Select is looked up once, in the type initializer,
            // and bound to a delegate that takes the box as its first argument. Every call reuses
            // that delegate.
            MethodInfo selectMethodInfo = type.GetMethod("Select", BindingFlags.NonPublic | BindingFlags.Instance);
            selectDelegate = selectMethodInfo.CreateDelegate<Action<PasswordBox, Int32, Int32>>();
        }
        public static void Select(this PasswordBox passwordBox, Int32 start, Int32 length)
        {
            Contract.Requires(() => passwordBox).NotNull();
            selectDelegate(passwordBox, start, length);
        }
        public static Boolean IsEmpty(this PasswordBox passwordBox)
        {
            Contract.Requires(() => passwordBox).NotNull();
            // The SecureString is disposed as soon as its length has been read.
            using (SecureString secureString = passwordBox.SecurePassword)
            {
                return secureString.Length == 0;
            }
        }
    }
}
