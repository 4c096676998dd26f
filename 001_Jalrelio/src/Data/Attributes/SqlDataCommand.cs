/*
 * The SQL commands a mapped model property takes part in; SqlDataFieldAttribute defaults to All.
 */
namespace Jalrelio.Data.Attributes {

	/// <summary>
	/// 表示与数据模型属性相关的 SQL 数据库命令。
	/// </summary>
	public enum SqlDataCommand {

		/// <summary>
		/// 所有命令。
		/// </summary>
		All
	}
}
