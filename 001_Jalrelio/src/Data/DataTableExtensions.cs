/*
 * Turns each DataTable row into a new TDataModel by matching column names against the property
 * setters that DataModelBase supplies for the model type.
 */
using System.Collections.Generic;
using System.Data;
using Jalrelio.Diagnostics.Contracts;
using Jalrelio.Linq.Expressions;

namespace Jalrelio.Data {

	/// <summary>
	/// 表示针对 <see cref="DataTable"/> 的扩展方法。
	/// </summary>
	public static class DataTableExtensions {

		/// <summary>
		/// 从 <see cref="DataTable"/> 映射出一个集合。
		/// </summary>
		/// <typeparam name="TDataModel">集合元素的类型。</typeparam>
		/// <param name="dataTable">用于映射的 <see cref="DataTable"/>。</param>
		/// <returns>集合中指定数据表内容的数组。</returns>
		public static TDataModel[] ToModelArray<TDataModel>(this DataTable dataTable)
			where TDataModel : new() {

			Contract.Requires(() => dataTable).NotNull();

			DataRowCollection rows = dataTable.Rows;
			int rowCount = rows.Count;
			TDataModel[] dataModelArray = new TDataModel[rowCount];

			if (rowCount != 0) {
				// Fetched only when there is at least one row; an empty table returns a
				// zero-length array without consulting DataModelBase.
				Dictionary<string, System.Action<TDataModel, object>> propertySetterActions = DataModelBase.GetPropertySetterActions<TDataModel>();
				bool ignoreCase = DataModelBase.GetIgnoreCase<TDataModel>();
				DataColumnCollection columns = dataTable.Columns;

				for (int rowIndex = 0; rowIndex < rowCount; rowIndex++) {
					TDataModel dataModel = default(TDataModel) == null ? new TDataModel() : default(TDataModel);
					DataRow row = rows[rowIndex];
					foreach (DataColumn column in columns) {
						string name = column.ColumnName;
						// With case folding on, column UserName is looked up as USERNAME, so the
						// setter keys must be in that form; columns with no matching setter are
						// skipped, and properties with no column keep their initial values.
						string key = ignoreCase ? name.ToUpperInvariant() : name;
						if (propertySetterActions.ContainsKey(key)) {
							object value = row[name];
							// DBNull cells reach the setter as null.
							propertySetterActions[key](dataModel, value == System.DBNull.Value ? null : value);
						}
					}
					dataModelArray[rowIndex] = dataModel;
				}
			}

			return dataModelArray;
		}
	}
}
