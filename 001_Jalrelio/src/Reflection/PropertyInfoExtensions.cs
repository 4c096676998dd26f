/*
 * Builds a compiled delegate that reads an instance property, public or not, through an expression
 * tree. As in FieldInfoExtensions, the instance is cast to the property's reflected type and the
 * value to TValue when the generic types differ.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Jalrelio.Reflection {
    public static class PropertyInfoExtensions {
        public static Func<TInstance, TValue> BuildGetValueDelegate<TInstance, TValue>(this PropertyInfo propertyInfo) {
            if (propertyInfo == null) {
                throw new ArgumentNullException("propertyInfo");
            }
            var instanceParameter = Expression.Parameter(typeof(TInstance), "instance");
            var propertyMemberExpression = typeof(TInstance) == propertyInfo.ReflectedType
                ? Expression.Property(instanceParameter, propertyInfo)
                : Expression.Property(Expression.Convert(instanceParameter, propertyInfo.ReflectedType), propertyInfo);
            var lambda = typeof(TValue) == propertyInfo.PropertyType
                ? Expression.Lambda<Func<TInstance, TValue>>(propertyMemberExpression, instanceParameter)
                : Expression.Lambda<Func<TInstance, TValue>>(
                    Expression.Convert(propertyMemberExpression, typeof(TValue)), instanceParameter);
            return lambda.Compile();
        }
    }
}
