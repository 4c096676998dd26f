/*
 * Creates a delegate of a given type for a static method, or an open delegate for an instance
 * method whose first delegate parameter takes the instance.
 */
using System;
using System.Reflection;

namespace Jalrelio.Reflection {
    public static class MethodInfoExtensions {
        public static TDelegate CreateDelegate<TDelegate>(this MethodInfo methodInfo) where TDelegate : Delegate {
            return (TDelegate)Delegate.CreateDelegate(typeof(TDelegate), methodInfo);
        }
    }
}
