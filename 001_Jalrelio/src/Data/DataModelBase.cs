/*
 * Supplies ToModelArray with one compiled setter per model property marked [SqlDataField], keyed
 * by property name. Names are matched without regard to case, as DataTable column names are,
 * unless two mapped properties differ only in case; the keys are then upper-invariant. A null
 * value (a DBNull cell) leaves a non-nullable value-type property at its default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Jalrelio.Data.Attributes;

namespace Jalrelio.Data {

	/// <summary>
	/// 表示数据模型的基类，提供数据模型与数据表字段的映射。
	/// </summary>
	public abstract class DataModelBase {

		/// <summary>
		/// 获取数据模型中映射到数据表字段的属性的设置器。
		/// </summary>
		/// <typeparam name="T">数据模型的类型。</typeparam>
		/// <returns>以属性名称为键的设置器词典；忽略大小写时键为大写形式。</returns>
		public static Dictionary<string, Action<T, object>> GetPropertySetterActions<T>() {
			bool ignoreCase = GetIgnoreCase<T>();
			var propertySetterActions = new Dictionary<string, Action<T, object>>();

			foreach (PropertyInfo property in GetSqlDataFields<T>()) {
				ParameterExpression instance = Expression.Parameter(typeof(T), "instance");
				ParameterExpression value = Expression.Parameter(typeof(object), "value");
				Type propertyType = property.PropertyType;
				Expression convertedValue = Expression.Convert(value, propertyType);
				if (propertyType.IsValueType && Nullable.GetUnderlyingType(propertyType) == null) {
					convertedValue = Expression.Condition(Expression.Equal(value, Expression.Constant(null)),
						Expression.Default(propertyType), convertedValue);
				}

				propertySetterActions.Add(ignoreCase ? property.Name.ToUpperInvariant() : property.Name,
					Expression.Lambda<Action<T, object>>(
						Expression.Assign(Expression.Property(instance, property), convertedValue), instance, value).Compile());
			}

			return propertySetterActions;
		}

		/// <summary>
		/// 获取数据表字段与数据模型属性的名称匹配时是否忽略大小写。
		/// </summary>
		/// <typeparam name="T">数据模型的类型。</typeparam>
		/// <returns>映射的属性名称在忽略大小写时仍各不相同则为 true，否则为 false。</returns>
		public static bool GetIgnoreCase<T>() {
			var names = GetSqlDataFields<T>().Select(property => property.Name.ToUpperInvariant()).ToList();
			return names.Distinct().Count() == names.Count;
		}

		private static IEnumerable<PropertyInfo> GetSqlDataFields<T>() {
			return typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(property => property.CanWrite && property.IsDefined(typeof(SqlDataFieldAttribute), true));
		}
	}
}
