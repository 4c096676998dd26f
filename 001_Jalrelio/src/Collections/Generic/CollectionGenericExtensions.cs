/*
 * Adds every element of a sequence to a collection in enumeration order and returns the same
 * collection so calls can be chained.
 */
using System.Collections.Generic;
using Jalrelio.Diagnostics.Contracts;
using Jalrelio.Linq.Expressions;

namespace Jalrelio.Collections.Generic {

	/// <summary>
	/// 表示针对一组操作的集合的通用扩展方法。
	/// </summary>
	public static class CollectionGenericExtensions {

		/// <summary>
		/// 将一组项添加到指定的 <see cref="System.Collections.Generic.ICollection&lt;T&gt;"/>。
		/// </summary>
		/// <typeparam name="T">集合中定义的类型。</typeparam>
		/// <param name="collection">一个 <see cref="System.Collections.Generic.ICollection&lt;T&gt;"/>，
		/// 项可被添加到此集合的末尾。
		/// </param>
		/// <param name="items">应插入到 <i>collection</i> 末尾的一组项。</param>
		/// <returns>被加入指定项的 collection。</returns>
		public static ICollection<T> AddRange<T>(this ICollection<T> collection, IEnumerable<T> items) {

			// Both arguments are checked before anything is added, so a null argument leaves the
			// collection untouched; an exception from Add midway keeps the items added so far.
			Contract.Requires(() => collection).NotNull();
			Contract.Requires(() => items).NotNull();

			foreach (var item in items) {
				collection.Add(item);
			}

			return collection;
		}
	}
}
