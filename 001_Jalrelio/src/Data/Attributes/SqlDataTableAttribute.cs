/*
 * Marks a model class as an entity and holds the names of the stored procedures for its default
 * insert and select; both names start as null and are set through named attribute arguments.
 */
using System;
using System.Globalization;

namespace Jalrelio.Data.Attributes {

	/// <summary>
	/// 表示支持影响实体类型属性的操作的属性。
	/// </summary>
	/// <remarks>
	/// 使用此属性将类用作数据模型的实体。
	/// </remarks>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public sealed class SqlDataTableAttribute : Attribute {

		#region 属性

		private string _InsertStoredProcedureName;

		/// <summary>
		/// 获取或设置与默认插入操作相关的 SQL 数据库存储过程名。
		/// </summary>
		/// <value>一个 <see cref="System.String"/>，表示与默认插入操作相关的 SQL 数据库存储过程名，</value>
		public string InsertStoredProcedureName {
			get { return _InsertStoredProcedureName; }
			set { _InsertStoredProcedureName = value; }
		}

		private string _SelectStoredProcedureName;

		/// <summary>
		/// 获取或设置与默认查询操作相关的 SQL 数据库存储过程名。
		/// </summary>
		/// <value>一个 <see cref="System.String"/>，表示与默认查询操作相关的 SQL 数据库存储过程名，</value>
		public string SelectStoredProcedureName {
			get { return _SelectStoredProcedureName; }
			set { _SelectStoredProcedureName = value; }
		}

		#endregion

		#region 构造函数

		/// <summary>
		/// 初始化 <see cref="SqlDataTableAttribute" /> 类的新实例。
		/// </summary>
		public SqlDataTableAttribute() { }

		#endregion

		#region 方法重写

		/// <summary>
		/// <see cref="SqlDataTableAttribute" /> 的字符串表示形式。
		/// </summary>
		/// <returns><see cref="SqlDataTableAttribute" /> 的字符串表示形式。</returns>
		public override string ToString() {
			// Formats with the current culture; a null name prints as empty, so with only
			// InsertStoredProcedureName set to p1 the result is "InsertStoredProcedureName: p1;
			// SelectStoredProcedureName: . ", trailing space included.
			return String.Format(CultureInfo.CurrentCulture,
				"InsertStoredProcedureName: {0}; SelectStoredProcedureName: {1}. ",
				_InsertStoredProcedureName,
				_SelectStoredProcedureName);
		}
		#endregion

	}

}
