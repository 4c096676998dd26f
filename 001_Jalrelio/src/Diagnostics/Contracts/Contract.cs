/*
 * Starts a fluent argument check: Requires reads a name and a value from a lambda such as () =>
 * items through GetMemberName and wraps both in a ContractValidator, on which extension methods
 * then test the value.
 */
using System;
using System.Linq.Expressions;
using Jalrelio.Linq.Expressions;

namespace Jalrelio.Diagnostics.Contracts {

	/// <summary>
	/// 提供方法检测方法参数或是属性值是否符合某一定义的合约。
	/// </summary>
	/// <remarks>
	/// 注意，验证函数通常会引发异常。
	/// </remarks>
	public static class Contract {

		/// <summary>
		/// 验证指定的值是否符合某一定义的合约。
		/// </summary>
		/// <typeparam name="T">被验证的值的类型。</typeparam>
		/// <param name="expression">包含被验证值的表达式。</param>
		/// <returns>验证器对象。</returns>
		public static ContractValidator<T> Requires<T>(Expression<Func<T>> expression) {

			T value;
			string name = expression.GetMemberName(out value);

			// The value is read once here, so later checks see this captured value even if the
			// underlying variable changes.
			return new ContractValidator<T>(name, value);
		}
	}

	/// <summary>
	/// 表示用于合约验证的辅助对象。
	/// </summary>
	/// <typeparam name="T">被验证的值的类型。</typeparam>
	public sealed class ContractValidator<T> {

		/// <summary>
		/// 获取被验证值的名称。
		/// </summary>
		/// <value>被验证值的名称。</value>
		public string Name { get; private set; }

		/// <summary>
		/// 获取被验证对象。
		/// </summary>
		public T Value { get; private set; }

		internal ContractValidator(string name, T value) {
			Name = name;
			Value = value;
		}
	}
}
