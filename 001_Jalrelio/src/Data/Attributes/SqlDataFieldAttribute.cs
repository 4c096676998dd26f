/*
 * Marks a model property as mapped to a table field and records which SqlDataCommand value applies
 * to it; only one instance is allowed per property.
 */
using System;

namespace Jalrelio.Data.Attributes {

	/// <summary>
	/// 表示支持影响实体类型属性的操作的属性。
	/// </summary>
	/// <remarks>
	/// 使用此属性将类中的属性用作数据模型与数据表字段的映射。
	/// </remarks>
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public sealed class SqlDataFieldAttribute : Attribute {

		#region 属性

		private readonly SqlDataCommand _SqlDataCommand;

		/// <summary>
		/// 获取与属性相关的 SQL 数据库命令。
		/// </summary>
		/// <value><see cref="SqlDataCommand"/>。</value>
		public SqlDataCommand SqlDataCommand {
			get { return _SqlDataCommand; }
		}

		#endregion

		#region 构造函数

		/// <summary>
		/// 初始化 <see cref="SqlDataFieldAttribute" /> 类的新实例。
		/// </summary>
		public SqlDataFieldAttribute()
			: this(SqlDataCommand.All) {
		}

		/// <summary>
		/// 初始化 <see cref="SqlDataFieldAttribute" /> 类的新实例。
		/// </summary>
		/// <param name="sqlDataCommand">相关的 SQL 数据库命令。</param>
		public SqlDataFieldAttribute(SqlDataCommand sqlDataCommand) {
			// The parameterless constructor passes SqlDataCommand.All here, so a bare attribute
			// carries that value.
			_SqlDataCommand = sqlDataCommand;
		}

		#endregion
	}
}
