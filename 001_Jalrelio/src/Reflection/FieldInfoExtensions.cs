/*
 * Builds compiled delegates that read or write a static or instance field through expression trees
 * rather than FieldInfo.GetValue and SetValue. Each public method checks the field's kind, builds
 * parameter and field-access nodes, and compiles a lambda. The two private helpers add casts when
 * the generic types differ from the field's reflected type or field type, so callers can use
 * object or a base type. Every call compiles a new delegate.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Jalrelio.Reflection {
    public static class FieldInfoExtensions {
        /// <summary>
        /// Readonly and instance fields are refused here, and the field access is built with a null
        /// target because the field is static.
        /// </summary>
        public static Action<TValue> BuildSetValueDelegate<TValue>(this FieldInfo fieldInfo) {
            if (fieldInfo == null) {
                throw new ArgumentNullException("fieldInfo");
            }
            if (fieldInfo.IsInitOnly || !fieldInfo.IsStatic) {
                throw new ArgumentException("必须为静态非只读字段。", "fieldInfo");
            }
            var valueParameter = Expression.Parameter(typeof(TValue), "value");
            var fieldMemberExpression = Expression.Field(null, fieldInfo);
            var assignExpression = GetAssignExpression<TValue>(fieldInfo, fieldMemberExpression, valueParameter);
            var lambda = Expression.Lambda<Action<TValue>>(assignExpression, valueParameter);
            return lambda.Compile();
        }

        /// <summary>
        /// The first delegate argument is the object whose field is written; static and readonly
        /// fields are refused.
        /// </summary>
        public static Action<TInstance, TValue> BuildSetValueDelegate<TInstance, TValue>(this FieldInfo fieldInfo) {
            if (fieldInfo == null) {
                throw new ArgumentNullException("fieldInfo");
            }
            if (fieldInfo.IsInitOnly || fieldInfo.IsStatic) {
                throw new ArgumentException("必须为实例非只读字段。", "fieldInfo");
            }
            var instanceParameter = Expression.Parameter(typeof(TInstance), "instance");
            var valueParameter = Expression.Parameter(typeof(TValue), "value");
            var fieldMemberExpression = GetFieldMemberExpression<TInstance>(fieldInfo, instanceParameter);
            var assignExpression = GetAssignExpression<TValue>(fieldInfo, fieldMemberExpression, valueParameter);
            var lambda = Expression.Lambda<Action<TInstance, TValue>>(assignExpression, instanceParameter, valueParameter);
            return lambda.Compile();
        }

        /// <summary>
        /// When TValue differs from the field type, the value read is converted, so for an int
        /// field and TValue object it is boxed.
        /// </summary>
        public static Func<TValue> BuildGetValueDelegate<TValue>(this FieldInfo fieldInfo) {
            if (fieldInfo == null) {
                throw new ArgumentNullException("fieldInfo");
            }
            if (!fieldInfo.IsStatic) {
                throw new ArgumentException("必须为静态字段。", "fieldInfo");
            }
            var fieldMemberExpression = Expression.Field(null, fieldInfo);
            var lambda = typeof(TValue) == fieldInfo.FieldType
                ? Expression.Lambda<Func<TValue>>(fieldMemberExpression)
                : Expression.Lambda<Func<TValue>>(
                    Expression.Convert(fieldMemberExpression, typeof(TValue)));
            return lambda.Compile();
        }

        public static Func<TInstance, TValue> BuildGetValueDelegate<TInstance, TValue>(this FieldInfo fieldInfo) {
            if (fieldInfo == null) {
                throw new ArgumentNullException("fieldInfo");
            }
            if (fieldInfo.IsStatic) {
                throw new ArgumentException("必须为实例字段。", "fieldInfo");
            }
            var instanceParameter = Expression.Parameter(typeof(TInstance), "instance");
            var fieldMemberExpression = GetFieldMemberExpression<TInstance>(fieldInfo, instanceParameter);
            var lambda = typeof(TValue) == fieldInfo.FieldType
                ? Expression.Lambda<Func<TInstance, TValue>>(fieldMemberExpression, instanceParameter)
                : Expression.Lambda<Func<TInstance, TValue>>(
                    Expression.Convert(fieldMemberExpression, typeof(TValue)), instanceParameter);
            return lambda.Compile();
        }

        /// <summary>
        /// Uses the instance parameter directly when TInstance equals the field's reflected type,
        /// and otherwise casts it first; with TInstance object, passing an unrelated object at call
        /// time throws InvalidCastException.
        /// </summary>
        private static MemberExpression GetFieldMemberExpression<TInstance>(
            FieldInfo fieldInfo, ParameterExpression instanceParameter) {
            return typeof(TInstance) == fieldInfo.ReflectedType
                ? Expression.Field(instanceParameter, fieldInfo)
                : Expression.Field(Expression.Convert(instanceParameter, fieldInfo.ReflectedType), fieldInfo);
        }

        /// <summary>
        /// Assigns the value parameter, converting it to the field type when TValue differs; for
        /// TValue object and an int field the value is unboxed, and a type with no conversion makes
        /// Expression.Convert throw while the delegate is being built.
        /// </summary>
        private static BinaryExpression GetAssignExpression<TValue>(FieldInfo fieldInfo,
            MemberExpression fieldMemberExpression, ParameterExpression valueParameter) {
            return typeof(TValue) == fieldInfo.FieldType
                ? Expression.Assign(fieldMemberExpression, valueParameter)
                : Expression.Assign(fieldMemberExpression,
                    Expression.Convert(valueParameter, fieldInfo.FieldType));
        }
    }
}
