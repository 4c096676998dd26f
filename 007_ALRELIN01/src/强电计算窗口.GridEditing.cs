/*
 * Handles editing and drag-filling in the circuit grid, plus the keys of a floating text box used
 * to compose formulas. After each cell edit the value is normalised and checked, and spare rows
 * are appended. The row's multiplier, mark and model are then kept in step with whether a formula
 * is present. A mouse-down records the start cell, its value, its model type and its tag in shared
 * fields, and a following mouse-up with isControlDown set reads them to copy values down and
 * advance circuit names. Function keys hide the window, pick a value from the drawing, splice it
 * into the text box at the caret and log each pick in the box's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using CADLocation;
using Transfer;
using Jalrelio;
using NPOI.HSSF;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Diagnostics.CodeAnalysis;


namespace ALRELIN._0._1
{
	public partial class 强电计算窗口 : Form, IMessageFilter
	{
		private void dgv_data_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
            // Any edit marks the data as unsaved and flags it on the save button.
            isSave = false;
            bt_Save.BackColor = Color.Red;
            var row = dgv_data.Rows[e.RowIndex];
            var cell = row.Cells;
			if (cell != null)
			{
                var value = cell[e.ColumnIndex].Value;
				//检查计算式是否合法
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
				{
						//中文符号改为英文，避免计算式无法识别
						 var s = value.ToString().Replace("【", "[").Replace("】", "]").Replace("（", "(").Replace("）", ")").Replace("∅", "D").Replace("Φ", "D").Replace("φ", "D").Replace("ф", "D");
                    // The normalised text is written back before validation, so the cell keeps the
                    // form the calculator parsed; e.g. "（Φ20）" is stored as "(D20)".
                    cell[e.ColumnIndex].Value = s;
					bool correct = false;
					// GetCalc runs for whichever column was edited, but its verdict colours the
					// cell only in the formula column: red on failure, Color_Default on success.
					Calculator.Calculator.GetCalc(s,ref correct);
					if (dgv_data.Columns[e.ColumnIndex].HeaderText == "计算式")
					{
						dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = correct ? Color_Default : Color.Red;
					}
				}

				//判断是否需要增加行
				var i = dgv_data.DataSource as DataTable;
				if (i != null)
				{
					//不够10行自动增加10行
					var offset = i.Rows.Count - e.RowIndex;
					// offset counts the rows from the edited one to the end. E.g. 20 rows and an
					// edit on index 15 give offset 5, so 5 rows are added and 10 rows again lie
					// from the edited row on.
					if (offset < 10)
					{
						for(int j = 0; j < 10 - offset; j++)
						{
							i.Rows.Add(i.NewRow());
						}
					}
					var r = i.Rows[e.RowIndex];
					//校正线缆(原始数据)
					MatchCableHead(r, e.RowIndex + 1, false);
					var expression = dgv_data.Rows[e.RowIndex].Cells["计算式"].Value;
					// Null and DBNull both reach CheckedCalc as null, so an emptied formula is
					// handled like one never set.
					CheckedCalc(expression == null || expression == DBNull.Value ? null : expression.ToString(),e.RowIndex);
					if (dgv_data.Columns.Contains("倍数"))
					{
                        var mul = dgv_data.Rows[e.RowIndex].Cells["倍数"].Value;
					#region 计算器
					//若倍数为空,且倍数所在的列存在
					if (expression != null && expression != DBNull.Value && !string.IsNullOrEmpty(expression.ToString().Trim()))
					{
						// A formula with no multiplier gets 1. Clearing the formula also drops the
						// mark and the stored model.
						if (mul == null || mul == DBNull.Value || string.IsNullOrEmpty(mul.ToString().Trim()))
							dgv_data.Rows[e.RowIndex].Cells["倍数"].Value = 1;
					}
					else//计算式为空则清空标注
					{
						dgv_data.Rows[e.RowIndex].Cells["标注"].Value = DBNull.Value;
						dgv_data.Rows[e.RowIndex].Cells["倍数"].Value = DBNull.Value;
						dgv_data.Rows[e.RowIndex].Cells["model"].Value = DBNull.Value;
					}
					}
					var sign = dgv_data.Rows[e.RowIndex].Cells["标注"].Value;

					if (expression != null && expression != DBNull.Value && !string.IsNullOrEmpty(expression.ToString().Trim()))
					{
						// The mark is set to 半开槽 only when it is missing, so a chosen mark
						// survives later edits. This runs even when the grid has no 倍数 column.
						if (sign == null || sign == DBNull.Value)
							dgv_data.Rows[e.RowIndex].Cells["标注"].Value = Sign.半开槽;
					}
					else
					{
						dgv_data.Rows[e.RowIndex].Cells["标注"].Value = DBNull.Value;
					}
					#endregion
				}
			}
		}
		private void dgv_data_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Cancelling the event stops the failing value from being applied instead of letting
			// the grid raise the error.
			e.Cancel = true;
		}

		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			// A read-only box can only be dismissed: Return or Escape removes it and drops the
			// reference, and no other key is processed.
			if ((sender as TextBox).ReadOnly)
			{
				switch (e.KeyCode)
				{
					case Keys.Return:
					case Keys.Escape:
						if (textBox == null) break;
						Controls.Remove(textBox);
						textBox = null;
						break;
				}
				return;
			}
			// Top-row digits are recorded only without Shift; e.g. key code 53 adds "5". Numpad
			// codes 96 to 105 map the same way by subtracting 96.
			if (e.KeyValue >= 48 && e.KeyValue <= 57)
			{
				if (!e.Shift) keydownlist.Add((e.KeyValue - 48).ToString());
			}
			else if (e.KeyValue >= 96 && e.KeyValue <= 105)//右边小键盘
			{
				keydownlist.Add((e.KeyValue - 96).ToString());
			}
			else if (e.KeyValue == 110 || e.KeyValue == 190)
			{
				keydownlist.Add(".");
			}
			else if (e.KeyValue == 8)
			{
				if (keydownlist != null && keydownlist.Count > 0)
				{
					keydownlist.RemoveAt(keydownlist.Count - 1);
				}
			}
			else if (e.KeyValue == 13)
			{
				// Enter is marked handled and the box is removed here; the Return case below then
				// clears the field.
				e.Handled = true;
				Controls.Remove(textBox);
			}
			else
			{
				// Every other key, including the function keys handled below, goes through
				// Add_BlockToCenter first.
				Add_BlockToCenter(sender as TextBox);
			}
			switch (e.KeyCode)
			{
				case Keys.Return:
					if (textBox == null) break;
					Controls.Remove(textBox);
					textBox = null;
					break;
				case Keys.F1:
					// The focus-loss handler is detached while the window is hidden for the pick,
					// and reattached once the window is shown and focused again.
					textBox.LostFocus -= textBox_LostFocus;
					Hide();
					var stextbox1 = textBox.Text;
					var txbox1 = textBox.SelectionStart;
					var stxbox1 = textBox.SelectedText;
					var dbresult = DBFunction.func_MesureLength(this, thisnode.Text, dgv_data.Rows[selectRowIndex].Cells["名称"].Value);
					if (dbresult.state == DBResultState.SUCCESS)
					{
						stextbox1 = stextbox1.Remove(txbox1, stxbox1.Length);
						// c is the length reported by func_InsertResult, used to place the caret
						// just past the inserted text.
						var c = PBFunc.func_InsertResult(dbresult.Result, txbox1, ref stextbox1);
						object[] obj = new object[3];
						// Tag is an object[3]. Slot 2 holds a dictionary keyed "[手动量取]", created
						// on first use, and each successful measurement is appended to it.
						if (textBox.Tag != null) obj = textBox.Tag as object[];
						if (obj[2] == null) obj[2] = new Dictionary<string, List<DBResult>>();
						var savemesuretag = obj[2] as Dictionary<string, List<DBResult>>;
						if (!savemesuretag.ContainsKey("[手动量取]")) savemesuretag.Add("[手动量取]",new List<DBResult>());
						savemesuretag["[手动量取]"].Add(dbresult);
						obj[2] = savemesuretag;
						textBox.Tag = obj;
						textBox.Text = stextbox1;
						textBox.SelectionStart = txbox1 + c;
					}
					Show();
					Focus();
					SetForegroundWindow(Handle);
					textBox.LostFocus += textBox_LostFocus;
					break;
				case Keys.F2:
					textBox.LostFocus -= textBox_LostFocus;
					Hide();
					var stextbox = textBox.Text;
					var txbox = textBox.SelectionStart;
					var stxbox = textBox.SelectedText;
					// Unlike F1, this pick takes the tree's selected node rather than thisnode.
					var dbresult1 = DBFunction.func_Click(this, tree_EleBox.SelectedNode.Text, 
                        dgv_data.Rows[selectRowIndex].Cells["名称"].Value);
					if (dbresult1.state == DBResultState.SUCCESS)
					{
						stextbox = stextbox.Remove(txbox, stxbox.Length);
						var insertstr = PBFunc.func_InsertResult(dbresult1.Result, txbox, ref stextbox);
						// Point-count picks sit one level deeper: slot 1 of Tag holds its own
						// object[3], whose slot 2 is the dictionary keyed "[点个数]".
						object[] obj = new object[3];
						if (textBox.Tag != null) obj = textBox.Tag as object[];
						if (obj[1] == null) obj[1] = new object[3];
						var savemesuretag = obj[1] as object[];
						if (savemesuretag[2] == null) savemesuretag[2] = new Dictionary<string, List<DBResult>>();
						var savemesuretag2 = savemesuretag[2] as Dictionary<string, List<DBResult>>;
						if (!savemesuretag2.ContainsKey("[点个数]")) savemesuretag2.Add("[点个数]", new List<DBResult>());
						savemesuretag2["[点个数]"].Add(dbresult1);
						savemesuretag[2] = savemesuretag2;
						obj[1] = savemesuretag;
						textBox.Tag = obj;
						textBox.Text = stextbox;
						textBox.SelectionStart = txbox + insertstr;
					}
					Show();
					Focus();
					SetForegroundWindow(Handle);
					textBox.LostFocus += textBox_LostFocus;
					break;
				case Keys.F4:
					textBox.LostFocus -= textBox_LostFocus;
					// The handler is not reattached here, and there is no splice; the text arrives
					// through the GetText_Txt callback.
					DBFunction.func_SendCommand(new Action<object>(GetText_Txt), "GetText", this, true, true, true, new object[] { DefineAttribute.colorattr.textColor.GetRGB(), true, 256 });
					break;
				default: break;
			}
		}
		private void GetTextMethod_Txt(object obj)
		{
			// The handler is restored before anything else, so the early returns below still leave
			// it attached.
			textBox.LostFocus -= textBox_LostFocus;
			textBox.LostFocus += textBox_LostFocus;
			if (obj == null) return;
			var list_string = obj as List<string>;
			var stxbox = textBox.Text;
			var txbox = textBox.SelectionStart;
			var stxbox1 = textBox.SelectedText;
			var pram = string.Join("", list_string);
			if (string.IsNullOrEmpty(pram))
			{
				return;
			}
			// The strings are joined with no separator and replace the selected text at the caret
			// position.
			stxbox = stxbox.Remove(txbox, stxbox1.Length);
			int insertpos = txbox;
			string insertstr = pram;
			stxbox = stxbox.Insert(insertpos, insertstr);
			textBox.Text = stxbox;
		}

		private void button3_Click(object sender, EventArgs e)
		{
			DBFunction.func_SendCommand("DD", true, true);
		}

		private void dgv_data_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (isControlDown)
			{
				var tempcol = selectCellIndex;
				var temprow = selectRowIndex;
				if (e.RowIndex == -1 || e.ColumnIndex == -1) return;
				// -1 means the mouse-down selected a single whole row, so every field of that row
				// is copied.
				if (tempcol == -1)
				{
					var templist = dgv_data.Rows[temprow].Cells;
					if (templist == null) return;
					var loop = templist["回路"].Value;
					var name = templist["名称"].Value;
					var pipeSpec = templist["导管规格"].Value;
					var endLoad = templist["末端负荷"].Value;
					var formula = templist["计算式"].Value;
					var multiple = templist["倍数"].Value;
					var mark = templist["标注"].Value;
					var modelValue = templist["model"].Value;
					if (loop == null)
					{
						templist["回路"].Value = "W1";
						loop = "W1";
					}
					// The circuit number is the text left after removing W; e.g. "W3" gives 3.
					// TryParse writes 0 when that text is not a number.
					var sa = loop.ToString().Replace("W", string.Empty);
					var sv = 1;
					int.TryParse(sa, out sv);
					var dragCell = DragValue as DataGridViewCell;
					var loopValue = dragCell.Value;

					// Only the rows strictly between the source row and the release row are
					// filled. Because sv is pre-incremented, a source of "W3" gives the first
					// copied row "W4" and the next "W5".
					for (var i = temprow + 1; i < e.RowIndex; i++)
					{
						// Column 0 chains GetNextLoopStr from the dragged cell's value, each row
						// taking the step after the row before it.
						loopValue = GetNextLoopStr(loopValue);
						dgv_data.Rows[i].Cells[0].Value = loopValue;
						dgv_data.Rows[i].Cells["回路"].Value = "W" + (++sv);
						dgv_data.Rows[i].Cells["名称"].Value = name;
						dgv_data.Rows[i].Cells["导管规格"].Value = pipeSpec;
						dgv_data.Rows[i].Cells["末端负荷"].Value = endLoad;
						dgv_data.Rows[i].Cells["计算式"].Value = formula;

						if (modelValue != null)
						{
							// When StaticHelper.CloneModel yields no model, one is rebuilt from the
							// copied values, with "1" and 半开槽 as defaults for a null multiplier
							// and mark.
							var model = StaticHelper.CloneModel(modelValue as ElectricalModel);
							if (model == null)
							{
								model = new ElectricalModel();
								model.TextureID= (thisnode.Tag as ElectricalBasicModel).ID;
								model.name = name == null ? null : name.ToString();
								model.specifications = pipeSpec == null ? null : pipeSpec.ToString();
								model.endload = endLoad == null ? null : endLoad.ToString();
								model.Multiple = multiple == null || multiple == DBNull.Value ? "1" : multiple.ToString();
								model.ExtCalc = formula == null ? null : formula.ToString();
								var sign = Sign.半开槽;
								if (mark != null && mark != DBNull.Value) sign = (Sign)mark;
								model.sign = sign;
							}
							model.loop = dgv_data.Rows[i].Cells["回路"].Value == null ? null : dgv_data.Rows[i].Cells["回路"].Value.ToString();
							// Each copy gets its own GUID and its own row's circuit name.
							model.ID = Guid.NewGuid().ToString();
							if (model.location != null)
							{
								var arr = StaticHelper.BinaryDeserialize(model.location) as object[];
								if (arr != null)
								{
									// Slot 2 of the unpacked location array is cleared before
									// repacking, so copies don't carry it over from the source.
									arr[2] = null;
									model.location = StaticHelper.BinarySerialize(arr);
								}
							}
							dgv_data.Rows[i].Cells["model"].Value = model;
						}

					}
				}
				else if (tempcol == 0)
				{
					// First-column fill: an empty start value becomes "W1", and one without digits
					// gets "1" appended, e.g. "WL" becomes "WL1".
					var dragCell = DragValue as DataGridViewCell;
					var loopValue = dragCell.Value;
					var str = string.Empty;
					if (loopValue != null) str = loopValue.ToString();
					var reg = new System.Text.RegularExpressions.Regex(@"\d+");
					var ms = reg.Matches(str);
					if (string.IsNullOrEmpty(str))
					{
						dgv_data.Rows[temprow].Cells[0].Value = "W1";
						loopValue = "W1";
					}
					else if (ms.Count == 0)
					{
						dgv_data.Rows[temprow].Cells[0].Value = string.Format("{0}1", str);
						loopValue = string.Format("{0}1", str);
					}
					// Unlike the whole-row case, this loop writes through the release row, each
					// row getting the step after the one above it.
					for (var i = temprow; i < e.RowIndex; i++)
					{
						dgv_data.Rows[i + 1].Cells[0].Value = GetNextLoopStr(loopValue);
						loopValue = GetNextLoopStr(loopValue);
					}
				}
				else if (tempcol >= 1 && tempcol <= 5)
				{
					var value = dgv_data.Rows[startCell.RowIndex].Cells["回路"].Value;
					var tempvalue = string.Empty;
					if (value != null) tempvalue = value.ToString().Trim();

					var dragCell = DragValue as DataGridViewCell;
					var loopValue = dragCell.Value;
					// The start row's 回路 value is used unless the dragged cell is itself in the 回路
					// column.
					if (loopValue != null && dragCell.ColumnIndex == dgv_data.Columns["回路"].Index) tempvalue = loopValue.ToString();

					var reg = new System.Text.RegularExpressions.Regex(@"\d+");
					var ms = reg.Matches(tempvalue);
					var str = tempvalue;
					if (string.IsNullOrEmpty(str))
					{
						dgv_data.Rows[temprow].Cells[0].Value = "W1";
						loopValue = "W1";
					}
					else if (ms.Count == 0)
					{
						dgv_data.Rows[temprow].Cells[0].Value = string.Format("{0}1", str);
						loopValue = string.Format("{0}1", str);
					}
					if (loopValue != null) tempvalue = loopValue.ToString();
					var num = -1;
					// num stays -1 only when tempvalue is empty, because TryParse writes 0 on
					// failure. -1 turns off circuit numbering below.
					if (!string.IsNullOrEmpty(tempvalue))
					{
						var case_reg = tempvalue.Trim().TrimStart('W');
						int.TryParse(case_reg, out num);
					}

					var V = this;
					var yStartValue = V.dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex];
					// The range runs from the upper to the lower row, so a drag upward copies from
					// the release row rather than from the start cell.
					var r = Math.Min(startCell.RowIndex, yStartValue.RowIndex);
					var to = Math.Max(startCell.RowIndex, yStartValue.RowIndex);
					var dt = dgv_data.DataSource as DataTable;
					if (dt == null) return;
					byte[] b = null;
					var model = dt.Rows[r]["model"];
					if (model != null)
					{
						var modelobj = model as ElectricalModel;
						if (modelobj != null)
						{
							modelobj = StaticHelper.CloneModel(modelobj);
							// The template location is row r's location with slot 2 cleared. Every
							// formula row filled below gets this same byte array.
							model = StaticHelper.BinaryDeserialize(modelobj.location);
							if (model != null)
							{
								var arr = model as object[];
								if (arr != null)
								{
									arr[2] = null;
									b = StaticHelper.BinarySerialize(arr);
								}
							}
						}
					}
					var loop = dt.Rows[r]["回路"];
					for (int i = r + 1; i <= to; i++)
					{
						// Grid column indexes are used directly on the DataTable, so the grid and
						// the table must keep the same column order.
						dt.Rows[i][startCell.ColumnIndex] = dt.Rows[r][startCell.ColumnIndex];
						var table = dt.Rows[i];
						MatchCableHead(table, -1, false);
						if (num != -1)
						{
							// The circuit name advances on every row but is written only into
							// empty 回路 cells, so existing names are kept and later rows stay in
							// sequence.
							loop = GetNextLoopStr(loop);
							if (dt.Rows[i]["回路"] == null || string.IsNullOrEmpty(dt.Rows[i]["回路"].ToString().Trim())) dt.Rows[i]["回路"] = loop;
						}
						// Only a formula fill revalidates each row and ensures a model. Rows
						// without one get a new model with a fresh GUID, and all of them get the
						// template location and the type read at mouse-down.
						if (startCell.ColumnIndex == dgv_data.Columns["计算式"].Index)
						{
							var calcstr = dt.Rows[i]["计算式"];
							if (calcstr == null) dgv_data.Rows[i].Cells["计算式"].Style.BackColor = Color_Default;
							var corrct = false;
							Calculator.Calculator.GetCalc(calcstr.ToString(), ref corrct);
							dgv_data.Rows[i].Cells["计算式"].Style.BackColor = !corrct && !string.IsNullOrEmpty(calcstr.ToString()) ? Color.Red : Color_Default;
							dgv_data.Rows[i].Cells["计算式"].Value = calcstr;

							var newmodel = dt.Rows[i]["model"] as ElectricalModel;
							if (newmodel == null)
							{
								newmodel = new ElectricalModel();
								newmodel.TextureID = (thisnode.Tag as ElectricalBasicModel).ID;
								newmodel.ID=Guid.NewGuid().ToString();
								dt.Rows[i]["model"] = newmodel;
							}
							newmodel.location = b;
							newmodel.type = firsttype;
						}
					}
				}
				isControlDown = false;
			}
		}

		private void dgv_data_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (dgv_data.SelectedCells.Count == 0 || e.ColumnIndex == -1 || e.RowIndex == -1) return;
			isScale = false; 
			// A single selected row marks a whole-row drag with -1; otherwise the clicked column
			// is stored.
			selectCellIndex = dgv_data.SelectedRows.Count == 1 ? -1 : e.ColumnIndex;
			selectRowIndex = e.RowIndex;
			lastRowIndex = e.RowIndex;
			startCell = dgv_data.Rows[selectRowIndex].Cells[e.ColumnIndex];
			if (e.ColumnIndex == -1 || e.RowIndex == -1) return;
			// DragValue and startCell hold the cell where the drag begins, for the mouse-up to
			// read.
			DragValue = dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex];
			var table = dgv_data.DataSource as DataTable;
			var r = table.Rows[e.RowIndex];
			var obj = r["model"];
			if (obj != null)
			{
				var model = obj as ElectricalModel;
				// firsttype is kept so that a formula fill can give new models this row's type.
				if(model!=null) firsttype = model.type;
			}
			// When the cell's Tag is an object[], DragTag keeps its first slot, an empty pick
			// dictionary and true.
			if (!(dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag == null
						|| !(dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag is object[])))
			{
				DragTag = new object[] { (dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as object[])[0],
							new Dictionary<string, List<DBResult>>(),
							true
				};
			}
		}
    }
}
