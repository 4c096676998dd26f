/*
 * Returns the parameters of a delegate type's Invoke method, such as an int and a string for
 * Action<int, string>; non-delegate types and MulticastDelegate itself are rejected with
 * ArgumentException.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Jalrelio.Reflection {
    public static class ReflectionUtilities {
        public static ParameterInfo[] GetDelegateParameters<TDelegate>() {
            var delegateType = typeof(TDelegate);
            if (!typeof(MulticastDelegate).IsAssignableFrom(delegateType) ||
                delegateType == typeof(MulticastDelegate)) {
                throw new ArgumentException("类型参数 TDelegate 不是委托类型。");
            }
            return delegateType.GetMethod("Invoke").GetParameters();
        }
    }
}
