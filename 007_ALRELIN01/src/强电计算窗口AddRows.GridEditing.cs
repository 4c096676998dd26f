/*
 * Handles the power take-off grid's events, reading and writing the DataTable behind dgv_data
 * together with an ElectricalModel kept in each row's "model" cell. Leaving the grid stores the
 * current tree node's models in tables, and entering it records a Step from DBFunction.GetCenter.
 * Ending an edit normalizes the text, checks the expression with the calculator, adds spare rows
 * and fills in default multiplier and mark values. Picked text reaches the grid through
 * GetText_Dgv, or reaches the floating textBox through GetTextMethod_Txt, which then commits
 * through textBox_LostFocus. Ctrl-drag reads selectCellIndex, selectRowIndex, startCell, DragValue
 * and isControlDown, which are set elsewhere, to fill a series or copy values.
 */
using Calculator;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
	public partial class 强电计算窗口AddRows : Form, IMessageFilter
	{
		#region WinForm

		/// <summary>
		/// Replaces the stored rows for lastnode and skips the "系统图分部" node. The old entry is
		/// removed first, and a grid with zero rows is not re-added, so that node then has no entry
		/// in tables.
		/// </summary>
		private void dgv_data_LostFocus(object sender, EventArgs e)
		{
			if (lastnode != null && dgv_data.DataSource != null)
			{
				if (lastnode.Tag.ToString() != "系统图分部")
				{
					//根据节点取出对应数据源
					var pair = tables.FirstOrDefault(predicate => predicate.Key.ID == (lastnode.Tag as ElectricalBasicModel).ID);
					//删除数据
					if (pair.Key != null) tables.Remove(pair.Key);
					if (dgv_data.Rows.Count > 0)
					{
						List<ElectricalModel> tempModelList = new List<ElectricalModel>();
						//遍历数据格
						foreach (DataGridViewRow row in dgv_data.Rows)
						{
							var obj = row.Cells["model"].Value;
							// Rows with no model are left out, so the stored array can be shorter
							// than the grid.
							if (obj != null && obj != DBNull.Value)
							{
								var model = obj as ElectricalModel;
								tempModelList.Add(model);
							}
						}

						tables.Add(lastnode.Tag as ElectricalBasicModel, tempModelList.ToArray());
					}
				}
			}
		}

		private void dgv_data_GotFocus(object sender, EventArgs e)
		{
			// If getting the center fails, the error is logged as a warning and step keeps its
			// previous value.
			try
			{
				var location = DBFunction.GetCenter();
				if (location != null) step = new Step(location);
			}
			catch (Exception ex)
			{
				StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
			}
		}

		private void dgv_data_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// The mark column cannot be typed into. Its value is set only in code, for example by
			// the defaults in CellEndEdit.
			if (dgv_data.Columns[e.ColumnIndex].HeaderText == "标注")
				e.Cancel = true;
		}

		private void dgv_data_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// Any edit marks the form unsaved and turns the save button red, even when the value
			// did not change.
			isSave = false;
			bt_Save.BackColor = Color.Red;
			var obj = dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
			if (!(obj == null || string.IsNullOrEmpty(obj.ToString())))
			{
				//有效输入
				string calculateExpression = obj.ToString().Replace("【", "[").Replace("】", "]").Replace("（", "(").Replace("）", ")").Replace("∅", "D").Replace("Φ", "D").Replace("φ", "D").Replace("ф", "D");
				int beginIndex = calculateExpression.IndexOf('(');
				int endIndex = calculateExpression.LastIndexOf(')');

				// When one bracket pair encloses the whole text, that pair is dropped, so "(3+2)"
				// becomes "3+2".
				if (beginIndex == 0 && endIndex == calculateExpression.Length - 1)
					calculateExpression = calculateExpression.Substring(1, calculateExpression.Length - 2);
				else
				{
					if (beginIndex == 0)//)*2或)+3,不为空11-24修正
					{
						var suffixStr = calculateExpression.Substring(endIndex + 1, calculateExpression.Length - endIndex - 1);
						// A suffix containing "(", "+" or "-" stays in the expression. Only a
						// plain factor is moved into 倍数: for "(3+2)*2", endIndex is 4 and the
						// suffix is "*2", so an empty 倍数 becomes "2" (or "3*2" if it held 3), and
						// the expression becomes "3+2".
						if (!suffixStr.Contains('(') && !suffixStr.Contains('+') && !suffixStr.Contains('-'))
						{
							var obj2 = dgv_data.Rows[e.RowIndex].Cells["倍数"].Value;

							if (obj2 == DBNull.Value)
								obj2 = suffixStr.Trim('*');
							else
								obj2 = string.Format("{0}*{1}", obj2, suffixStr.Trim('*'));

							dgv_data.Rows[e.RowIndex].Cells["倍数"].Value = obj2;
							calculateExpression = calculateExpression.Substring(1, endIndex - 1);
						}
					}
				}

				// The normalized text is written back whatever column was edited. The calculator
				// result only recolors the cell when that column is 计算式.
				dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = calculateExpression;
				var res = false;
				Calculator.Calculator.GetCalc(calculateExpression, ref res);

				if (dgv_data.Columns[e.ColumnIndex].HeaderText == "计算式")
				{
					dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = res ? Color_Default : Color.Red;
				}
			}
			var dt = dgv_data.DataSource as DataTable;

			if (dt != null)
			{
				// At least ten rows are kept from the edited row downward. With 20 rows and row 15
				// edited, surplusCount is 5, so 5 rows are added and rows 15 to 24 exist.
				var surplusCount = dt.Rows.Count - e.RowIndex;

				if (surplusCount < 10)
				{//自动补行，保证当前行起至少有10行
					for (int i = 0; i < 10 - surplusCount; i++)
					{
						dt.Rows.Add(dt.NewRow());
					}
				}

				var row = dt.Rows[e.RowIndex];
				// Here MatchCableHead receives a one-based row number; the other callers pass -1.
				MatchCableHead(row, e.RowIndex + 1);

				var cell = dgv_data.Rows[e.RowIndex].Cells["计算式"];
				var obj2 = cell.Value;
				// The row's expression is rechecked whichever column was edited.
				CheckedCalc(obj2 == null || obj2 == DBNull.Value ? null : obj2.ToString(), e.RowIndex);

				if (dgv_data.Columns.Contains("倍数"))
				{
					var obj3 = dgv_data.Rows[e.RowIndex].Cells["倍数"].Value;

					// A non-empty expression gets a default multiplier of 1. An empty one clears
					// both the multiplier and the mark, so a row without a quantity carries
					// neither.
					if (obj2 != null && obj2 != DBNull.Value && !string.IsNullOrEmpty(obj2.ToString().Trim()))
					{
						if (obj3 == null || obj3 == DBNull.Value || string.IsNullOrEmpty(obj3.ToString().Trim()))
							dgv_data.Rows[e.RowIndex].Cells["倍数"].Value = 1;
					}
					else
					{
						dgv_data.Rows[e.RowIndex].Cells["标注"].Value = DBNull.Value;
						dgv_data.Rows[e.RowIndex].Cells["倍数"].Value = DBNull.Value;
					}
				}

				var obj4 = dgv_data.Rows[e.RowIndex].Cells["标注"].Value;

				// This mark default also applies to grids without a 倍数 column: 分标段1 when an
				// expression exists, otherwise DBNull.
				if (obj2 != null && obj2 != DBNull.Value && !string.IsNullOrEmpty(obj2.ToString().Trim()))
				{
					if (obj4 == null || obj4 == DBNull.Value)
						dgv_data.Rows[e.RowIndex].Cells["标注"].Value = Sign.分标段1;
				}
				else
					dgv_data.Rows[e.RowIndex].Cells["标注"].Value = DBNull.Value;
			}
		}

		private void dgv_data_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
			// Cancelling suppresses the grid's default error dialog for values that cannot be
			// converted.
			e.Cancel = true;
        }

		private void textBox_LostFocus(object sender, EventArgs e)
		{
			Add_BlockToCenter(sender as TextBox);
			// The Tag is an object[] whose first item is int[] {row, column} and whose second
			// item, when it is an object[], is handed to StaticHelper.BinarySerialize as location data.
			var obj = (sender as TextBox).Tag as object[];
			var info = obj[0] as int[];
			var locationData = obj[1];
			var tem = locationData as object[];

			// Column index 4 is treated as the expression column here.
			if (info[1] == 4)//计算式，根据CALC重新划分
			{
				var str = StaticHelper.NormalizeExpression((sender as TextBox).Text);
				dgv_data.Rows[info[0]].Cells[info[1]].Value = str;
				CheckedCalc(str, info[0]);
			}

			if (tem != null)
			{
				var model = (dgv_data.DataSource as DataTable).Rows[info[0]];
				var eModel = model["model"] as ElectricalModel;

				// A model is built from the row's DataRow values only when the row has none; an
				// existing model keeps its fields and only its location is replaced.
				if (eModel == null)
				{
					eModel = new ElectricalModel()
					{
						ID = Guid.NewGuid().ToString(),
						loop = model["回路"] == null || string.IsNullOrEmpty(model["回路"].ToString().Trim()) ? string.Empty : model["回路"].ToString(),
						ExtName = model["名称"] == null || string.IsNullOrEmpty(model["名称"].ToString().Trim()) ? string.Empty : model["名称"].ToString(),
						specifications = model["导管规格"] == null || string.IsNullOrEmpty(model["导管规格"].ToString().Trim()) ? string.Empty : model["导管规格"].ToString(),
						endload = model["末端负荷"] == null || string.IsNullOrEmpty(model["末端负荷"].ToString().Trim()) ? string.Empty : model["末端负荷"].ToString(),
						ExtCalc = model["计算式"] == null || string.IsNullOrEmpty(model["计算式"].ToString().Trim()) ? string.Empty : model["计算式"].ToString(),
						sign = model["标注"] == null || string.IsNullOrEmpty(model["标注"].ToString().Trim()) ? Sign.分标段1 : (Sign)model["标注"],
						oprationType = OprationType.AutoMatic.ToString()
					};

					DataGridViewCell cell = dgv_data.Rows[info[0]].Cells["model"];

					cell.Value = eModel;
				}

				eModel.location = StaticHelper.BinarySerialize(tem);
			}

			// The box is removed before its text is written back. Calling CellEndEdit by hand then
			// runs the same normalization, row padding and defaults as a typed edit.
			this.Controls.Remove(sender as TextBox);
			textBox = null;
			dgv_data.Rows[info[0]].Cells[info[1]].Value = (sender as TextBox).Text;//更新datagreindview的值
			dgv_data_CellEndEdit(dgv_data, new DataGridViewCellEventArgs(info[1], info[0]));//更新datatable
			this.BeginInvoke(new Action((sender as TextBox).Dispose));
		}

		private void GetText_Dgv(object obj)
		{
			GetTextDelegate_Dgv gTD = new GetTextDelegate_Dgv(GetTextMethod_Dgv);
			object[] parms = { obj };
			// BeginInvoke runs GetTextMethod_Dgv later on the thread that owns the form, so the
			// caller does not wait and the grid is touched only on that thread.
			this.BeginInvoke(gTD, parms);
		}

		private void GetTextMethod_Dgv(object obj)
		{
			if (obj == null)
				return;

			string str = "";

			// Only a List<string> is accepted, and its pieces are joined with no separator.
			if (!(obj is List<string> temp))
				return;

			str = string.Join("", temp);

			if (dgv_data.SelectedCells.Count > 0)
			{
				try
				{
					// Empty text leaves the cell as it is, but the selection still moves down one
					// row, so the next pick lands in the next cell.
					if (!string.IsNullOrEmpty(str))
					{
						dgv_data.SelectedCells[0].Value = str;
					}

					var dt = dgv_data.DataSource as DataTable;
					var tempRowIndex = dgv_data.SelectedCells[0].RowIndex;
					var tempColumIndex = dgv_data.SelectedCells[0].ColumnIndex;
					var dataRow = dt.Rows[dgv_data.SelectedCells[0].RowIndex];
					MatchCableHead(dataRow, -1);
					dgv_data.ClearSelection();

					if (dt.Rows.Count <= tempRowIndex + 1) dt.Rows.Add(dt.NewRow());

					dgv_data.Rows[tempRowIndex + 1].Cells[tempColumIndex].Selected = true;//dgv格没有预留空行时会闪退
					dgv_data.CurrentCell = dgv_data.Rows[tempRowIndex + 1].Cells[tempColumIndex];
				}
				catch (Exception ex)
				{
					StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
					var td = ex.Data;
					td.Remove(td.Count - 1);
				}
			}
		}

		private void GetTextMethod_Txt(object obj)
		{
			// The LostFocus handler is attached here so that leaving the box commits its text to
			// the grid.
			textBox.LostFocus -= textBox_LostFocus;
			textBox.LostFocus += textBox_LostFocus;

			if (obj != null && obj is List<string> lovs)
			{
				var str = textBox.Text;
				var index = textBox.SelectionStart;
				var selectStr = textBox.SelectedText;
				var replaceStr = string.Join("", lovs);
				string ss;
				if ((ss = replaceStr.Trim()) != null)
				{
					// The picked text replaces the current selection at the caret. For "1+3" with
					// "3" selected at index 2, a pick of "5" gives "1+5", and the caret then moves
					// to the end.
					str = str.Remove(index, selectStr.Length);
					str = str.Insert(index, ss);
				}

				textBox.Text = str;

				textBox.SelectionStart = textBox.Text.Length;
				textBox.SelectionLength = 0;
			}
		}

		private void button3_Click(object sender, EventArgs e)
		{
			string code = "DD";
			DBFunction.func_SendCommand(code, true, true);
		}

		private void dgv_data_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
		{
			// This acts only while the Ctrl flag is set and the release is over a real cell. Cases
			// -1 and 0 fill a series, and the other cases copy.
			if (isControlDown)
			{
				int tempSelectCellIndex = selectCellIndex, tempRowIndex = selectRowIndex;

				if (e.RowIndex != -1 && e.ColumnIndex != -1)
				{
					switch (tempSelectCellIndex)
					{
						case -1://按住Ctrl向下拖动，触发填充事件
							{
								var info = dgv_data.Rows[tempRowIndex].Cells;

								if (info == null) return;

								var lineObj = info["回路"].Value;
								var nameObj = info["名称"].Value;
								var specificationsObj = info["导管规格"].Value;
								var endloadObj = info["末端负荷"].Value;
								var calctObj = info["计算式"].Value;
								var multipleObj = info["倍数"].Value;
								var signObj = info["标注"].Value;
								var modelObj = info["model"].Value;

								// An empty source circuit becomes "W1". The number after removing
								// "W" seeds the counter, so "W3" gives W4, W5 and so on in the
								// filled rows; a non-numeric value makes TryParse set loop to 0.
								if (lineObj == null || lineObj == DBNull.Value) info["回路"].Value = lineObj = "W1";

								string loopStr = lineObj.ToString().Replace("W", string.Empty);

								int loop = 1;

								int.TryParse(loopStr, out loop);

								var dataGridViewCell = DragValue as DataGridViewCell;
								var tempValue = dataGridViewCell.Value;

								// Only rows strictly between the source row and the release row
								// are filled. Column 0 gets successive GetNextLoopStr values
								// starting from the dragged cell's value.
								for (int i = tempRowIndex + 1; i < e.RowIndex; i++)
								{
									tempValue = GetNextLoopStr(tempValue);//回路自动序列
									dgv_data.Rows[i].Cells[0].Value = tempValue;
									dgv_data.Rows[i].Cells["回路"].Value = "W" + (++loop);
									dgv_data.Rows[i].Cells["名称"].Value = nameObj;
									dgv_data.Rows[i].Cells["导管规格"].Value = specificationsObj;
									dgv_data.Rows[i].Cells["末端负荷"].Value = endloadObj;
									dgv_data.Rows[i].Cells["计算式"].Value = calctObj;

									if (modelObj != null)
									{
										// Each filled row gets its own model with a new ID and its
										// own circuit. It uses what StaticHelper.CloneModel returns for
										// the source model, or a model built from the source row's
										// values if that is null.
										var eModel = StaticHelper.CloneModel(modelObj as ElectricalModel);

										if (eModel == null)
										{
											eModel = new ElectricalModel()
											{
												name = nameObj == null ? null : nameObj.ToString(),
												specifications = specificationsObj == null ? null : specificationsObj.ToString(),
												endload = endloadObj == null ? null : endloadObj.ToString(),
												Multiple = multipleObj == null || multipleObj == DBNull.Value ? "1" : multipleObj.ToString(),
												ExtCalc = calctObj == null ? null : calctObj.ToString(),
												sign = signObj == null || signObj == DBNull.Value ? Sign.分标段1 : (Sign)signObj
											};
										}

										eModel.loop = dgv_data.Rows[i].Cells["回路"].Value == null ? null : dgv_data.Rows[i].Cells["回路"].Value.ToString();
										eModel.ID = Guid.NewGuid().ToString();

										var location = eModel.location;

										if (location != null)
										{
											var temObj = StaticHelper.BinaryDeserialize(location);

											if (temObj != null)
											{
												if (temObj is object[] temTem)
												{
													// Item 2 of the unpacked location array is set to
													// null before it is packed again into the new row's
													// location.
													temTem[2] = null;
													eModel.location = StaticHelper.BinarySerialize(temObj);
												}
											}
										}
										dgv_data.Rows[i].Cells["model"].Value = eModel;
									}
								}
							}
							break;
						case 0://按住Ctrl向上拖动，触发填充事件
							{
								var dataGridViewCell = DragValue as DataGridViewCell;
								var tempValue = dataGridViewCell.Value;

								// Rows tempRowIndex+1 through e.RowIndex get the series, so with
								// tempRowIndex 2 and a release at row 5, rows 3, 4 and 5 are
								// filled.
								for (int i = tempRowIndex; i < e.RowIndex; i++)
								{
									dgv_data.Rows[i + 1].Cells[0].Value = tempValue = GetNextLoopStr(tempValue);
								}
							}
							break;
						case 1://否则，触发复制事件
						case 2://按住Ctrl向左拖动，触发复制事件
						case 3://按住Ctrl向右拖动，触发复制事件
						case 4://按住Ctrl向下拖动，触发复制事件(c#似乎决定这不能单独操作一个cell)
						case 5://按住Ctrl向上拖动，触发复制事件
							{
								var cell = dgv_data.Rows[startCell.RowIndex].Cells["回路"].Value;
								int tag = -1;
								// tag stays -1 only when the start row's circuit is blank. Any
								// other text makes TryParse set it, to 0 if the text is not
								// numeric.
								if (cell != null && !string.IsNullOrEmpty(cell.ToString()))
								{
									var str0 = cell.ToString().Trim().TrimStart('W');
									int.TryParse(str0, out tag);
								}
								var selfCell = dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex];
								// The upper row's value is copied down through the lower row, so
								// dragging upward copies from the release row.
								int minRowIndex = Math.Min(startCell.RowIndex, selfCell.RowIndex), maxRowIndex = Math.Max(startCell.RowIndex, selfCell.RowIndex);
								byte[] tempLocation = null;
								var model = dgv_data.Rows[minRowIndex].Cells["model"].Value;

								if (model != null)
								{
									if (model is ElectricalModel temp0)
									{
										temp0 = StaticHelper.CloneModel(temp0);
										model = StaticHelper.BinaryDeserialize(temp0.location);

										if (model != null)
										{
											if (model is object[] temTem)
											{
												temTem[2] = null;
												tempLocation = StaticHelper.BinarySerialize(temTem);
											}
										}
									}
								}

								var temObj = dgv_data.Rows[minRowIndex].Cells["回路"].Value;

								for (int i = minRowIndex + 1; i <= maxRowIndex; i++)//4.26：修复连带复制的Location数据
								{
									dgv_data.Rows[i].Cells[startCell.ColumnIndex].Value = dgv_data.Rows[minRowIndex].Cells[startCell.ColumnIndex].Value;
									var tempDataRow = dgv_data.Rows[i];
									MatchCableHead(tempDataRow, -1);

									if (tag != -1)
									{
										// The series advances for every row, but only blank
										// circuit cells receive the new value; circuits already
										// filled are kept.
										temObj = GetNextLoopStr(temObj);

										if (dgv_data.Rows[i].Cells["回路"].Value == null || string.IsNullOrEmpty(dgv_data.Rows[i].Cells["回路"].Value.ToString().Trim()))
											dgv_data.Rows[i].Cells["回路"].Value = temObj;
									}

									// When expressions are copied, each row is recolored by its
									// validity, and its model, created if missing, gets firsttype
									// and the same tempLocation array instance.
									if (startCell.ColumnIndex == dgv_data.Columns["计算式"].Index)//如果拖动的是计算式
									{//2016/8/23 修复了dgv_data_CellMouseUp的复制行为，现在能够检查计算式的合法性和渲染了
										var calcObj = dgv_data.Rows[i].Cells["计算式"].Value;

										if (calcObj == null)
											dgv_data.Rows[i].Cells["计算式"].Style.BackColor = Color_Default;

										var res = false;
										Calculator.Calculator.GetCalc(calcObj.ToString(), ref res);
										dgv_data.Rows[i].Cells["计算式"].Style.BackColor = (!res && !string.IsNullOrEmpty(calcObj.ToString())) ? Color.Red : Color_Default;
										dgv_data.Rows[i].Cells["计算式"].Value = calcObj;

										var eModel = tempDataRow.Cells["model"].Value as ElectricalModel;

										if (eModel == null)
										{
											eModel = new ElectricalModel()
											{
												ID = Guid.NewGuid().ToString()
											};

											tempDataRow.Cells["model"].Value = eModel;
										}

										eModel.location = tempLocation;
										eModel.type = firsttype;
									}
								}
							}
							break;
						default:
							break;
					}
					// The Ctrl flag is cleared only when the release lands on a cell, so a release
					// elsewhere leaves it set.
					isControlDown = false;
				}
			}

			return;
		}

		#endregion
	}
}
