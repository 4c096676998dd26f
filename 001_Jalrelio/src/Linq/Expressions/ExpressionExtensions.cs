/*
 * Reads the name of the member that a lambda such as () => items or () => Name refers to, and in
 * the second form also its current value: a captured local or parameter is read straight from its
 * closure field, anything else by compiling and running the lambda.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Jalrelio.Linq.Expressions {

	/// <summary>
	/// 表示针对 <see cref="Expression"/> 的扩展方法。
	/// </summary>
	public static class ExpressionExtensions {

		/// <summary>
		/// 获取表达式所指定的成员的名称。
		/// </summary>
		/// <typeparam name="T">成员的类型。</typeparam>
		/// <param name="expression">用于指定成员的 Lambda 表达式。</param>
		/// <returns>成员的名称。</returns>
		/// <exception cref="ArgumentException"><paramref name="expression"/> 不是成员访问表达式。</exception>
		public static string GetMemberName<T>(this Expression<Func<T>> expression) {
			return GetMemberExpression(expression).Member.Name;
		}

		/// <summary>
		/// 获取表达式所指定的成员的名称与值。
		/// </summary>
		/// <typeparam name="T">成员的类型。</typeparam>
		/// <param name="expression">用于指定成员的 Lambda 表达式。</param>
		/// <param name="value">成员的值。</param>
		/// <returns>成员的名称。</returns>
		/// <exception cref="ArgumentException"><paramref name="expression"/> 不是成员访问表达式。</exception>
		public static string GetMemberName<T>(this Expression<Func<T>> expression, out T value) {
			MemberExpression memberExpression = GetMemberExpression(expression);
			ConstantExpression closure = memberExpression.Expression as ConstantExpression;
			FieldInfo field = memberExpression.Member as FieldInfo;

			// A captured variable is a field of the closure constant and is read directly;
			// properties, statics and converted bodies are evaluated by running the lambda.
			value = expression.Body == memberExpression && closure != null && field != null
				? (T)field.GetValue(closure.Value)
				: expression.Compile().Invoke();

			return memberExpression.Member.Name;
		}

		private static MemberExpression GetMemberExpression(LambdaExpression expression) {
			Expression body = expression.Body;
			// () => (object)x wraps the member access in a conversion.
			if (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked) {
				body = ((UnaryExpression)body).Operand;
			}

			MemberExpression memberExpression = body as MemberExpression;
			if (memberExpression == null) {
				throw new ArgumentException("表达式必须为成员访问表达式。", "expression");
			}

			return memberExpression;
		}
	}
}
