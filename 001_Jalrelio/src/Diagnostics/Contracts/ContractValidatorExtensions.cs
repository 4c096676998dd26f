/*
 * Extension checks on a ContractValidator: each returns the same validator when the value passes,
 * so checks chain, and throws otherwise, with an exception type chosen by the check and the
 * validator's Name as the parameter name. Without a caller message the framework's own text is
 * used, taken from Win32Exception for the file and directory checks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Jalrelio.Reflection;

namespace Jalrelio.Diagnostics.Contracts {

	/// <summary>
	/// 表示一组检测合约的扩展方法。
	/// </summary>
	[DebuggerStepThrough]
	public static class ContractValidatorExtensions {

		/// <summary>
		/// Bound once, when the class is first used, to the non-public static GetErrorMessage of
		/// Win32Exception; it supplies the default message text for an error code.
		/// </summary>
		private static readonly Func<int, string> getErrorMessage =
			typeof(System.ComponentModel.Win32Exception).GetMethod("GetErrorMessage", BindingFlags.Static | BindingFlags.NonPublic)
			.CreateDelegate<Func<int, string>>();
		private const int ERROR_FILE_NOT_FOUND = 0x2;
		private const int ERROR_PATH_NOT_FOUND = 0x3;

		/// <summary>
		/// 检查对象的类型是否为指定的类型或是可分配到指定的类型。
		/// </summary>
		/// <typeparam name="T">被验证的类型。</typeparam>
		/// <typeparam name="K">需要检查的类型。</typeparam>
		/// <param name="validator">合约验证器。</param>
		/// <param name="message">检测失败的错误消息。</param>
		/// <returns>被验证的合约验证器。</returns>
		public static ContractValidator<T> Is<T, K>(this ContractValidator<T> validator
			, string message = null) {

			// The is test yields false for null, so a null value is rejected as well.
			if (validator.Value is K) {
				return validator;
			}

			if (message == null) {
				throw new InvalidCastException();
			}

			throw new InvalidCastException(message);
		}

		/// <summary>
		/// 检查合约验证器的类型是否为指定类型或是可分配到指定类型。
		/// </summary>
		/// <typeparam name="K">需要检查的类型。</typeparam>
		/// <param name="validator">合约验证器。</param>
		/// <param name="message">检测失败的错误消息。</param>
		/// <returns>被验证的合约验证器。</returns>
		public static ContractValidator<Type> IsDerivedFrom<K>(this ContractValidator<Type> validator
			, string message = null) {

			// True when Value is K itself, derives from it or implements it; with K = Stream,
			// typeof(FileStream) passes. A null Value fails.
			if (typeof(K).IsAssignableFrom(validator.Value)) {
				return validator;
			}

			if (message == null) {
				throw new InvalidCastException();
			}

			throw new InvalidCastException(message);
		}

		/// <summary>
		/// 检查指定的属性是否为 null。
		/// </summary>
		/// <typeparam name="T">被验证的类型。</typeparam>
		/// <param name="validator">合约验证器。</param>
		/// <param name="message">检测失败的错误消息。</param>
		/// <returns>被验证的合约验证器。</returns>
		/// <exception cref="ArgumentNullException">如果合约验证器为 <b>null</b>。</exception>
		public static ContractValidator<T> NotNull<T>(this ContractValidator<T> validator
			, string message = null) where T : class {

			// The exception's ParamName is the name taken from the Requires lambda.
			if (validator.Value == null) {
				throw BuildArgumentNullException(validator.Name, message);
			}

			return validator;
		}

		/// <summary>
		/// 检查合约验证器是否为 null 或空字符串。
		/// </summary>
		/// <param name="validator">合约验证器。</param>
		/// <param name="message">检测失败的错误消息。</param>
		/// <returns>被验证的合约验证器。</returns>
		/// <exception cref="ArgumentNullException">如果合约验证器为 <b>null</b>。</exception>
		public static ContractValidator<string> NotNullOrEmpty(this ContractValidator<string> validator
			, string message = null) {

			// An empty string is reported as ArgumentNullException, the same as null.
			if (String.IsNullOrEmpty(validator.Value)) {
				throw BuildArgumentNullException(validator.Name, message);
			}

			return validator;
		}

		/// <summary>
		/// 检查合约验证器是否为 null、空字符串或是空白字符。
		/// </summary>
		/// <param name="validator">合约验证器。</param>
		/// <param name="message">检测失败的错误消息。</param>
		/// <returns>被验证的合约验证器。</returns>
		/// <exception cref="ArgumentNullException">如果合约验证器为 <b>null</b>。</exception>
		public static ContractValidator<string> NotNullOrWhiteSpace(this ContractValidator<string> validator
			, string message = null) {

			// Also rejects strings made only of spaces, tabs or line breaks.
			if (string.IsNullOrWhiteSpace(validator.Value)) {
				throw BuildArgumentNullException(validator.Name, message);
			}

			return validator;
		}

		/// <summary>
		/// 确定文件是否存在。
		/// </summary>
		/// <param name="validator">合约验证器。</param>
		/// <param name="message">检测失败的错误消息。</param>
		/// <returns>被验证的合约验证器。</returns>
		/// <exception cref="FileNotFoundException">如果文件不存在。</exception>
		public static ContractValidator<string> FileExists(this ContractValidator<string> validator
			, string message = null) {

			// File.Exists is false for a directory path, for null or empty input, and when the
			// path cannot be checked, so all of these end in FileNotFoundException carrying the
			// path as FileName.
			if (File.Exists(validator.Value)) {
				return validator;
			}

			throw new FileNotFoundException(message ?? getErrorMessage(ERROR_FILE_NOT_FOUND), validator.Value);
		}

		/// <summary>
		/// 确定目录是否存在。
		/// </summary>
		/// <param name="validator">合约验证器。</param>
		/// <param name="message">检测失败的错误消息。</param>
		/// <returns>被验证的合约验证器。</returns>
		/// <exception cref="DirectoryNotFoundException">如果目录不存在。</exception>
		public static ContractValidator<string> DirectoryExists(this ContractValidator<string> validator
			, string message = null) {

			if (Directory.Exists(validator.Value)) {
				return validator;
			}

			// The default message is the path-not-found system text, a newline, then the path.
			throw new DirectoryNotFoundException(message ?? string.Format("{0}{1}{2}", getErrorMessage(ERROR_PATH_NOT_FOUND), Environment.NewLine, validator.Value));
		}

		/// <summary>
		/// 验证值是否在指定的范围内。
		/// </summary>
		/// <typeparam name="T">值的类型。</typeparam>
		/// <param name="validator">合约验证器。</param>
		/// <param name="beginValue">起始值。</param>
		/// <param name="endValue">终止值。</param>
		/// <param name="message">检测失败的错误消息。</param>
		/// <returns>被验证的合约验证器。</returns>
		/// <exception cref="ArgumentOutOfRangeException">如果验证值超出指定的范围。</exception>
		public static ContractValidator<T> InRange<T>(this ContractValidator<T> validator, T beginValue,
			T endValue, string message = null) where T : IComparable<T> {

			int beginValueCompareResult;
			int endValueCompareResult;

			var value = validator.Value;
			beginValueCompareResult = value.CompareTo(beginValue);
			endValueCompareResult = validator.Value.CompareTo(endValue);

			// The value passes when it lies between the two bounds inclusive, in either order.
			// With bounds 1 and 10: 5 gives compare results 1 and -1, the first clause is false,
			// so it passes; 0 gives -1 and -1, both clauses are true, so it throws. With bounds 10
			// and 1, 5 gives -1 and 1, failing the second clause, so it passes.
			if ((beginValueCompareResult < 0 || endValueCompareResult > 0)
				&& (beginValueCompareResult > 0 || endValueCompareResult < 0)) {
				throw BuildArgumentOutOfRangeException<T>(validator, message);
			}

			return validator;
		}

		private static ArgumentNullException BuildArgumentNullException(string paramName, string message = null) {

			return message != null
				? new ArgumentNullException(paramName, message)
				: new ArgumentNullException(paramName);
		}

		private static ArgumentOutOfRangeException BuildArgumentOutOfRangeException<T>(ContractValidator<T> validator, string message = null) {

			// The exception carries the name and the rejected value; without a message the text
			// comes from a freshly built ArgumentOutOfRangeException's default message.
			return new ArgumentOutOfRangeException(validator.Name, validator.Value, message ?? new ArgumentOutOfRangeException().Message);
		}
	}
}
