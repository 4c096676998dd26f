/*
 * Builds formula tables for one system's lamp settings, read as a flat list of column, row and
 * cell entries from BllInstance.Lampsbll. ReadLampsCalc writes one row per equipment row, summing
 * terms from every quantity column into a single formula. ReadLampsSubsystem writes one row per
 * non-empty cell instead, grouped by quantity column with a blank row between groups. Both methods
 * start the table with a row holding the system itself. Each formula is evaluated by
 * Calculator.GetCalc. Each method then either binds its grid or strips the hidden columns and
 * names the table for Excel export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using Calculator;
using EnumCollection;
using CADLocation;

namespace ALRELIN._0._1 {
	public partial class DefineForm {
		/// <summary>
		/// 读取数据到计算式表
		/// </summary>
		/// <param name="model">系统柜的设置数据</param>
		/// <param name="isExcel">是否用作Excel导出</param>
		private DataTable ReadLampsCalc(SystemModel model, bool isExcel = false) {
			DataGridView dgv = dgv_计算式表;
			var SetList = BllInstance.Lampsbll.GetSetBySystemID(model.ID);
			// The grid is cleared before the null check, so a system without settings leaves it
			// empty.
			dgv.DataSource = null;
			if(SetList == null) { return null; }
			DataTable ot = new DataTable();
			AddColumns(ot);
			// Maps column index to trimmed header for quantity columns, meaning headers containing
			// "层" or columns whose tag gives a non-null result from StaticHelper.BinaryDeserialize. If two
			// entries share an index, the first header wins.
			Dictionary<int, string> EquipmentsID = new Dictionary<int, string>();
			foreach(LampsModel lampsmodel in SetList.Where(predicate => predicate.modeltype == "column")) {
				if(lampsmodel.columnName.Contains("层") || StaticHelper.BinaryDeserialize(lampsmodel.columnTag) != null) {
					if(!EquipmentsID.ContainsKey(lampsmodel.columnIndex)) EquipmentsID.Add(lampsmodel.columnIndex, lampsmodel.columnName.Trim());
				}
			}
			// The first row always carries the system, so callers can tell which system the rows
			// below belong to.
			DataRow systemrow = ot.NewRow();
			systemrow["名称"] = model.name;
			systemrow["type"] = typeof(SystemModel);
			systemrow["model"] = model;
			ot.Rows.Add(systemrow);
			foreach (LampsModel lampsrowmodel in from predicate in SetList
			                                     where predicate.modeltype == "row"
			                                     select predicate) {
				DataRow dr = ot.NewRow();
				// The 设备名称 index is inserted at the front, so the name precedes the model whatever
				// order the columns were stored in.
				List<int> equipidlist = new List<int>();
				foreach (LampsModel lampsmodel in from predicate in SetList
				                                  where predicate.modeltype == "column" && (predicate.columnName == "设备名称" || predicate.columnName == "型号规格")
				                                  select predicate) {
					switch(lampsmodel.columnName) {
						case "设备名称":
							equipidlist.Insert(0,lampsmodel.columnIndex);
							break;
						case "型号规格":
							equipidlist.Add(lampsmodel.columnIndex);
							break;
					}
				}
				List<string> names = new List<string>();
				foreach(int equipmentindex in equipidlist) {
					// The row's cell in the name column (the column and row entries carry indexes too).
					LampsModel namemodel = SetList.FirstOrDefault((predicate) => predicate.modeltype == "cell" && predicate.columnIndex == equipmentindex && predicate.rowIndex == lampsrowmodel.rowIndex);
					if(namemodel == null || namemodel.cellValue == null) { continue; }
					names.Add(namemodel.cellValue.ToString());
				}
				// Rows with neither a name nor a model are skipped entirely. For example, "LED"
				// and "10W" become "LED:10W".
				if (names.Count == 0) { continue; }
				dr["名称"] = string.Join(":", names);
				var calclist = new List<string>();
				foreach(KeyValuePair<int,string> namesColumn in EquipmentsID) {
					var column = SetList.FirstOrDefault(predicate => predicate.columnIndex == namesColumn.Key && predicate.modeltype == "column");
					// The multiplier stays 1 unless the column's tag yields an object whose Count
					// parses as a double.
					double count = 1;
					if(column.columnTag!=null) {
						object objecttag = StaticHelper.BinaryDeserialize(column.columnTag);
						if(objecttag != null) {
							InteropLayer layertag = objecttag as InteropLayer;
							if(!double.TryParse(layertag.Count,out count)) count = 1;
						}
					}
					LampsModel lampsmodel = SetList.FirstOrDefault(predicate => (predicate.modeltype == "cell" && predicate.columnIndex == namesColumn.Key && predicate.rowIndex == lampsrowmodel.rowIndex));
					// Missing or null cells and cells reading exactly "0" add no term.
					if(lampsmodel != null && lampsmodel.cellValue != null && lampsmodel.cellValue.ToString() != "0") {
						if(count > 1) {
							double cellvalue = 0d;
							if(lampsmodel.cellValue != null && lampsmodel.cellValue != DBNull.Value) {
								// Brackets in the header become parentheses so they cannot clash
								// with the term's own [label]. For example, header "[A]层" with
								// value 2 and count 3 gives "[(A)层]2*3". A non-numeric value is
								// wrapped, as in "[(A)层](x)*3".
								if(double.TryParse(lampsmodel.cellValue.ToString(), out cellvalue)) calclist.Add(string.Format("[{0}]{1}*{2}", namesColumn.Value.Replace('[', '(').Replace(']', ')'), lampsmodel.cellValue, count));
								else calclist.Add(string.Format("[{0}]({1})*{2}", namesColumn.Value.Replace('[', '(').Replace(']', ')'), lampsmodel.cellValue, count));
							}
						} else if(lampsmodel.cellValue != null && lampsmodel.cellValue != DBNull.Value) calclist.Add(string.Format("[{0}]{1}", namesColumn.Value.Replace('[', '(').Replace(']', ')'), lampsmodel.cellValue));
					}
				}
				dr["计算式"] = string.Join("+", calclist);
				bool isNumber = false;
				string result = Calculator.Calculator.GetCalc(string.Join("+", calclist), ref isNumber);
				// An empty formula gives null. An evaluable formula gives its result, with any
				// value parsing to zero shown as "0". Anything else gives "计算错误！".
				dr["结果"] = string.IsNullOrEmpty(string.Join("+", calclist)) ? null : isNumber ? float.Parse(result) == 0 ? "0" : result : "计算错误！";
				dr["type"] = lampsrowmodel.GetType();
				dr["model"] = lampsrowmodel;
				// A row that named equipment but had no non-zero quantities is dropped here.
				if(calclist.Count != 0) ot.Rows.Add(dr);
			}
			// A trailing blank row is always appended after the equipment rows.
			ot.Rows.Add(ot.NewRow());
			// For export, the type and model columns are removed, so the returned table has only
			// displayable data and the grid stays unbound.
			if(isExcel) {
				ot.TableName = model.name + "-计算式";
				ot.Columns.Remove("type");
				ot.Columns.Remove("model");
				return ot;
			}
			dgv.DataSource = ot;
			dgv.Columns["type"].Visible = false;
			dgv.Columns["model"].Visible = false;
			return ot;
		}

		/// <summary>
		/// 读取数据到亮灯线柜分系统明细表
		/// </summary>
		/// <param name="model">系统柜的设置数据</param>
		/// <param name="isExcel">是否用作Excel导出</param>
		private DataTable ReadLampsSubsystem(SystemModel model, bool isExcel = false) {
			DataGridView dgv = dgv_分系统明细表;
			var SetList = BllInstance.Lampsbll.GetSetBySystemID(model.ID);
			dgv.DataSource = null;
			if(SetList == null) { return null; }
			DataTable ot = new DataTable();
			AddColumns(ot);
			Dictionary<int, string> EquipmentsID = new Dictionary<int, string>();
			// Quantity columns as in ReadLampsCalc: headers containing "层" or columns whose tag passes
			// the BinaryDeserialize check.
			foreach(LampsModel lampsmodel in from predicate in SetList
			         where predicate.modeltype == "column"
			         select predicate) {
				if(!lampsmodel.columnName.Contains("层") && StaticHelper.BinaryDeserialize(lampsmodel.columnTag) == null) { continue; }
				var oldlampsmodel = SetList.FirstOrDefault((predicate) => (predicate.columnIndex == lampsmodel.columnIndex && predicate.modeltype == "column"));
				if(oldlampsmodel == null) { continue; }
				EquipmentsID.Add(lampsmodel.columnIndex, lampsmodel.columnName);
			}
			var firstlampsmodel = SetList.FirstOrDefault(predicate => predicate.columnName == "设备名称" && predicate.modeltype == "column");
			// -1 marks a missing 设备名称 column. In that case the name part is left empty.
			int index1 = firstlampsmodel == null ? -1 : firstlampsmodel.columnIndex;
			firstlampsmodel = SetList.FirstOrDefault(predicate => predicate.columnName == "型号规格" && predicate.modeltype == "column");
			int index2 = firstlampsmodel == null ? -1 : firstlampsmodel.columnIndex;
			DataRow systemrow = ot.NewRow();
			systemrow["名称"] = model.name;
			systemrow["type"] = typeof(SystemModel);
			systemrow["model"] = model;
			ot.Rows.Add(systemrow);
			// Rows are grouped by quantity column first, then by equipment row, so each column
			// forms one block.
			foreach (KeyValuePair<int, string> namedic in EquipmentsID) {
				foreach (LampsModel lampsmodel in from predicate in SetList
				                                  where predicate.modeltype == "row"
				                                  select predicate) {
					LampsModel lampstagmodel = SetList.FirstOrDefault(predicate => (predicate.columnIndex == namedic.Key && predicate.rowIndex == lampsmodel.rowIndex && predicate.modeltype == "cell"));
					if(lampstagmodel == null) { continue; }
					if(lampstagmodel.cellValue == null) { continue; }
					// Skips cells that are only zeros, dots and spaces. For example, "0.00" and
					// "0" are skipped, while "10" is kept.
					if(string.IsNullOrEmpty(lampstagmodel.cellValue.ToString().Replace("0","").Replace(".","").Trim())) { continue; }
					DataRow dr = ot.NewRow();
					// Joins name and model with a space and trims the result, so a missing part
					// leaves only the other one.
					dr["名称"] = string.Format("{0} {1}", index1 >= 0 ? SetList.FirstOrDefault((predicate) => predicate.modeltype == "cell" && predicate.columnIndex == index1 && predicate.rowIndex == lampsmodel.rowIndex)?.cellValue : string.Empty, index2 >= 0 ? SetList.FirstOrDefault((predicate) => (predicate.modeltype == "cell" && predicate.columnIndex == index2 && predicate.rowIndex == lampsmodel.rowIndex))?.cellValue: string.Empty).Trim();
					dr["type"] = typeof(LampsModel);
                    var column= SetList.FirstOrDefault(predicate => predicate.columnIndex == namedic.Key && predicate.modeltype=="column");
					// The same layer-count multiplier as ReadLampsCalc applies, with a default of
					// 1.
					double count = 1;
					if (column.columnTag != null) {
						object objecttag = StaticHelper.BinaryDeserialize(column.columnTag);
						if (objecttag != null) {
							InteropLayer layertag = objecttag as InteropLayer;
							if (!double.TryParse(layertag.Count, out count)) count = 1;
						}
					}
					if(count > 1) {
						double cellvalue = 0d;
						if (lampstagmodel.cellValue != null) {
							if (double.TryParse(lampstagmodel.cellValue.ToString(), out cellvalue)) dr["计算式"] = string.Format("[{0}]{1}*{2}", namedic.Value.Replace('[','(').Replace(']',')'), lampstagmodel.cellValue, count);
							else dr["计算式"] = string.Format("[{0}]({1})*{2}", namedic.Value.Replace('[', '(').Replace(']', ')'), lampstagmodel.cellValue, count);
						}
                    } else {

                        // With a count of 1 or less, the term has no multiplier, as in "[(A)层]2".
                        dr["计算式"] = string.Format("[{0}]{1}", namedic.Value.Replace('[', '(').Replace(']', ')'), lampstagmodel.cellValue);
                    }
					bool isNumber = false;
					string result= Calculator.Calculator.GetCalc(string.Format("{0}", dr["计算式"]), ref isNumber);
					// The formula is read back from the row itself, so the result always matches
					// what is displayed.
					dr["结果"] = string.IsNullOrEmpty(string.Format("{0}", dr["计算式"]))? null : isNumber ? float.Parse(result) == 0 ? "0" : result : "计算错误！";
					dr["model"] = lampstagmodel;
					ot.Rows.Add(dr);
				}
				// A blank separator row closes each column's group, even when no cells were added
				// for it.
				ot.Rows.Add(ot.NewRow());
			}
			if(isExcel) {
				ot.TableName = model.name + "-系统分类计算式";
				ot.Columns.Remove("type");
				ot.Columns.Remove("model");
				return ot;
			}
			dgv.DataSource = ot;
			dgv.Columns["type"].Visible = false;
			dgv.Columns["model"].Visible = false;
			return ot;
		}
    }
}
