/*
 * Handles the power wiring takeoff window: it fills the system picker and electrical-box tree,
 * builds the grid's context menus from the quota type's menu dictionary, and lets the user add
 * drawing measurements into multiplier boxes. F1 measures a length and F2 counts blocks; each
 * result is appended to the box text with "+" and its DBResult is kept in the box's Tag
 * dictionary. Pending edits live in `tables`, and a red `bt_Save` marks them unsaved. Those edits
 * are saved before the system is changed, and again on closing if the user agrees, since changing
 * the system clears the grid and reloads the tree.
 */
using CADLocation;
using EnumCollection;
using Jalrelio.Windows.Messaging;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;
using NPOI.HSSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Transfer;

namespace ALRELIN._0._1
{
	public partial class 强电计算窗口AddRows : Form, IMessageFilter
	{
		private void 电缆头重新计算ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Acts only when a cell is selected; the new rows go in at the row of the first
			// selected cell.
			if (dgv_data.SelectedCells.Count != 0)
			{
				int rowIndex = dgv_data.SelectedCells[0].RowIndex;
				List<string> list = new List<string>();
				for (int i = 0; i < dgv_data.RowCount; i++)
				{
					// Collects every non-blank value of column 1, untrimmed, as the input to
					// GetSum.
					if (dgv_data.Rows[i].Cells[1].Value != null && !string.IsNullOrEmpty(dgv_data.Rows[i].Cells[1].Value.ToString().Trim()))
					{
						list.Add(dgv_data.Rows[i].Cells[1].Value.ToString());
					}
				}
				// Matches integer or decimal numbers such as "25" or "2.5".
				string text = "\\d+(\\.\\d+)?";
				Regex reg = new Regex(text);
				List<string[]> sum_str = GetSum(list.ToArray(), reg);
				DataTable dataTable = dgv_data.DataSource as DataTable;
				// A grid not bound to a DataTable gets no rows.
				if (dataTable == null)
				{
					return;
				}
				// Inserts one blank row per result at the same index, pushing existing rows down;
				// with rowIndex 4 and three results, blanks land at 4, 5 and 6 and the old row 4
				// moves to 7.
				for (int j = 0; j < sum_str.Count; j++)
				{
					dataTable.Rows.InsertAt(dataTable.NewRow(), rowIndex + j);
				}
				// Results are sorted by their first element before they fill the blank rows in
				// order.
				IEnumerator<string[]> enumerator = (from predicate in sum_str
													orderby predicate[0]
													select predicate).GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						string[] current = enumerator.Current;
						// The first element becomes the name and the last the formula; a
						// one-element array puts the same text in both.
						dataTable.Rows[rowIndex]["名称"] = current.FirstOrDefault();
						dataTable.Rows[rowIndex]["计算式"] = current.LastOrDefault();
						rowIndex++;
					}
				}
				finally
				{
					// Disposes the enumerator whether the loop ends normally or throws, as a
					// foreach would.
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// F1 measures a length in the drawing, F2 counts blocks, and F3 does nothing; both active
		/// keys need a selected box in tree_EleBox.
		/// </summary>
		private void txt_BigMultiple_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			case Keys.F1:
			{
				if (tree_EleBox.SelectedNode == null)
				{
					break;
				}
				(sender as TextBox).LostFocus -= txt_BigMultiple_LostFocus;
				// The LostFocus handler is detached just before hiding, so the box losing focus
				// while the form is hidden does not run it.
				Hide();
				DBResult dBResult = DBFunction.func_MesureLength(this, com_System.Text, tree_EleBox.SelectedNode.Text, null);
				if (dBResult.state == DBResultState.Success)
				{
					TextBox textBox = sender as TextBox;
					// Appends with "+", so "2" followed by a measured 3.5 becomes "2+3.5".
					if (textBox.Text.Length > 0)
					{
						textBox.Text = textBox.Text + "+" + dBResult.Result;
					}
					else
					{
						textBox.Text = dBResult.Result;
					}
					Dictionary<string, List<DBResult>> dictionary = null;
					// The Tag dictionary is created on first use and then reused; every
					// measurement's DBResult is kept under its kind key.
					if (textBox.Tag == null)
					{
						dictionary = new Dictionary<string, List<DBResult>>();
					}
					else
					{
						dictionary = (textBox.Tag as Dictionary<string, List<DBResult>>);
					}
					if (!dictionary.ContainsKey("量取长度"))
					{
						dictionary.Add("量取长度", new List<DBResult>());
					}
					dictionary["量取长度"].Add(dBResult);
					textBox.Tag = dictionary;
					// Places the caret after the appended text.
					textBox.SelectionStart = textBox.Text.Length;
				}
				// The handler is reattached only after the form is shown again, and the window is
				// then brought back to the foreground.
				Show();
				(sender as TextBox).LostFocus += txt_BigMultiple_LostFocus;
				强电计算窗口AddRows.SetForegroundWindow(base.Handle);
				break;
			}
			case Keys.F2:
			{
				if (tree_EleBox.SelectedNode == null)
				{
					break;
				}
				(sender as TextBox).LostFocus -= txt_BigMultiple_LostFocus;
				Hide();
				// Counts blocks for the "倍数" kind; its results go under the count key instead of
				// the length key.
				DBResult dBResult = DBFunction.func_Click(this, com_System.Text, tree_EleBox.SelectedNode.Text, "倍数", 1, null);
				if (dBResult.state == DBResultState.Success)
				{
					TextBox textBox = sender as TextBox;
					if (textBox.Text.Length > 0)
					{
						textBox.Text = textBox.Text + "+" + dBResult.Result;
					}
					else
					{
						textBox.Text = dBResult.Result;
					}
					Dictionary<string, List<DBResult>> dictionary = null;
					if (textBox.Tag == null)
					{
						dictionary = new Dictionary<string, List<DBResult>>();
					}
					else
					{
						dictionary = (textBox.Tag as Dictionary<string, List<DBResult>>);
					}
					if (!dictionary.ContainsKey("统计个数"))
					{
						dictionary.Add("统计个数", new List<DBResult>());
					}
					dictionary["统计个数"].Add(dBResult);
					textBox.Tag = dictionary;
					textBox.SelectionStart = textBox.Text.Length;
				}
				Show();
				(sender as TextBox).LostFocus += txt_BigMultiple_LostFocus;
				强电计算窗口AddRows.SetForegroundWindow(base.Handle);
				break;
			}
			case Keys.F3:
				break;
			}
		}

		/// <summary>
		/// Saves pending tables before the system can be changed, because changing it clears the
		/// grid.
		/// </summary>
		private void com_System_GotFocus(object sender, EventArgs e)
		{
			if (tables.Count != 0)
			{
				bt_Save.PerformClick();
				tables.Clear();
			}
		}

		/// <summary>
		/// Binds the systems by name and ID, selects the first one, stores the given model and
		/// moves to it when it is present. Any exception is logged and the form is still created.
		/// </summary>
		public 强电计算窗口AddRows(SystemModel[] systemArray, ElectricalModel model)
			: this()
		{
			try
			{
				com_System.DataSource = systemArray;
				com_System.DisplayMember = "name";
				com_System.ValueMember = "ID";
				if (com_System.Items.Count > 0)
				{
					com_System.SelectedIndex = 0;
				}
				SelectedModel = model;
				if (model != null)
				{
					ToLocationByViewModel();
				}
			}
			catch (Exception ex)
			{
				AppGlobal.logger.Error(ex.StackTrace + "\r\n错误提示：" + ex.Message);
			}
		}

		public 强电计算窗口AddRows(SystemModel[] systemArray, ElectricalBasicModel model)
			: this()
		{
			try
			{
				com_System.DataSource = systemArray;
				com_System.DisplayMember = "name";
				com_System.ValueMember = "ID";
				if (com_System.Items.Count > 0)
				{
					com_System.SelectedIndex = 0;
				}
				List<ElectricalModel> list = BllInstance.Electricalbll.GetList(new string[0]);
				// Looks for the parent row: same SourceID, Number equal to ParentNumber and Name
				// equal to ParentName. If none exists, SelectedModel keeps its value.
				if (list != null && list.Count > 0 && list.Exists(ele => string.Compare(ele.SourceID, model.SourceID) == 0 && ele.Number.Equals(model.ParentNumber) && ele.Name.Equals(model.ParentName)))
				{
					SelectedModel = list.FirstOrDefault(ele => string.Compare(ele.SourceID, model.SourceID) == 0 && ele.Number.Equals(model.ParentNumber) && ele.Name.Equals(model.ParentName));
				}
				if (model != null)
				{
					ToLocationByViewModel();
				}
			}
			catch (Exception ex)
			{
				AppGlobal.logger.Error(ex.StackTrace + "\r\n错误提示：" + ex.Message);
			}
		}

		private void 强电计算窗口AddRows_Load(object sender, EventArgs e)
		{
			try
			{
				// The database path is recorded so that closing can tell whether the open file has
				// changed since loading.
				instancePath = SqliteHelper.Instance.path;
				SqliteHelper.Instance.AgainLoaded += Instance_AgainLoad;
				electmodes = (SerializableHelp.Read(StaticHelper.ExtensionFilePath(ExtensionEnum.强电模板)) as List<ElectricType>);
				dgv_data.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				if (StaticHelper.IsRelease)
				{
					ck_TopMost.Checked = true;
				}
				// "13" is the quota type unless the "文件/定额类型" dictionary entry gives a value
				// through BinaryDeserialize.
				quotatype = "13";
				DictionaryModel model = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
				if (model != null)
				{
					object obj = StaticHelper.BinaryDeserialize(model.value);
					if (obj != null)
					{
						quotatype = obj.ToString();
					}
				}
				List<List<string>> list = new List<List<string>>();
				// Each menu entry is split on spaces and prefixed with its key; key "A" with entry
				// "x y" gives ["A","x","y"].
				foreach (KeyValuePair<string, List<string>> electricalMenuDic in StaticHelper.CommunalTabledics[quotatype].ElectricalMenuDics)
				{
					foreach (string item2 in electricalMenuDic.Value)
					{
						string text = electricalMenuDic.Key;
						string[] array = item2.Split(' ').ToArray();
						List<string> list2 = new List<string>();
						list2.Add(text);
						list2.AddRange(array);
						list.Add(list2);
					}
				}
				// New top-level items go in before toolStripMenuItem4 in dictionary order. An item
				// whose name already exists is reused and gets more sub-items.
				int num = contextMenuStrip_DGV.Items.IndexOf(toolStripMenuItem4);
				foreach (List<string> item3 in list)
				{
					ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
					toolStripMenuItem.Name = item3.FirstOrDefault();
					toolStripMenuItem.Text = item3.FirstOrDefault();
					if (!contextMenuStrip_DGV.Items.ContainsKey(item3.FirstOrDefault()))
					{
						contextMenuStrip_DGV.Items.Insert(num++, toolStripMenuItem);
					}
					toolStripMenuItem = (contextMenuStrip_DGV.Items[item3.FirstOrDefault()] as ToolStripMenuItem);
					List<string> list3 = new List<string>();
					// The flag skips the first element, the key, so only the split parts become
					// sub-items.
					bool flag = true;
					foreach (string item4 in item3)
					{
						if (flag)
						{
							flag = false;
						}
						else
						{
							list3.Add(item4);
						}
					}
					AddToolStripMenuItem(toolStripMenuItem, list3);
				}
				// Every top-level menu item, including ones created above, gets its click wiring.
				foreach (object item5 in (IEnumerable)contextMenuStrip_DGV.Items)
				{
					if (item5 is ToolStripMenuItem)
					{
						toolStripItemAddClick(item5 as ToolStripMenuItem);
					}
				}
				txt_Multiple.LostFocus += txt_Multiple_LostFocus;
				// All second-level items of the insert-line menu share one click handler.
				foreach (ToolStripMenuItem item in (IEnumerable)contextMenuStrip_InsertLine.Items)
				{
					foreach (ToolStripMenuItem item6 in (IEnumerable)item.DropDownItems)
					{
						item6.Click += toolStripMenuItemAddOrInsert_Click;
					}
				}
				ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
				contextMenuStrip.Items.Add("添加到倍数", null, AddToScale);
				contextMenuStrip.Items.Add("选中项定位到CAD", null, 选中项定位到CADToolStripMenuItem_Click);
				contextMenuStrip.Items.Add("全图查询", null, 全图查询ToolStripMenuItem_Click);
				dgv_Result.ContextMenuStrip = contextMenuStrip;
				移入其他系统ToolStripMenuItem.Visible = false;
				// Cleared so that nothing done during loading counts as unsaved.
				tables.Clear();
			}
			catch (Exception ex)
			{
				AppGlobal.logger.Error(ex.StackTrace + "\r\n错误提示：" + ex.Message);
			}
		}

		private void txt_Multiple_LostFocus(object sender, EventArgs e)
		{
			// Requires a child node, a box under a system, to be selected.
			if (tree_EleBox.SelectedNode != null && tree_EleBox.SelectedNode.Parent != null && !string.IsNullOrEmpty(tree_EleBox.SelectedNode.Text))
			{
				if (!txt_Multiple.Visible)
				{
					return;
				}
				isScale = true;
				// An empty multiplier with linked blocks still in Tag asks whether to delete them.
				// Yes deletes them through DeleteTagEntities and resets the text to "1"; No keeps the empty
				// text.
				if (string.IsNullOrEmpty(txt_Multiple.Text) && txt_Multiple.Tag != null)
				{
					string message = null;
					DialogResult dialogResult = NoticeBox.ShowBox(message, "检测到倍数为空，是否删除CAD中关联的图块？", MessageBoxButtons.YesNo, null);
					if (dialogResult == DialogResult.Yes)
					{
						StaticHelper.DeleteTagEntities(txt_Multiple);
						txt_Multiple.Text = "1";
					}
				}
				TextBox textBox = txt_Multiple;
				string text = txt_Multiple.Text;
				string oldValue = "【";
				// Full-width brackets become ASCII, so "【2】*3" becomes "[2]*3".
				textBox.Text = text.Replace(oldValue, "[").Replace("】", "]");
				StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", com_System.Text, tree_EleBox.SelectedNode.Text, "倍数", null, step);
				// Writes the multiplier text and the location taken from Tag into the box's node
				// model.
				ElectricalBasicModel electricalBasicModel = tree_EleBox.SelectedNode.Tag as ElectricalBasicModel;
				electricalBasicModel.Multiple = txt_Multiple.Text;
				electricalBasicModel.Multiplelocation = StaticHelper.BinarySerialize(txt_Multiple.Tag);
			}
			else
			{
				SetStripStatus("当前没有选择配电箱，不能设置倍数！", Color.Red);
			}
		}

		private void EleForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Data counts as unsaved only when the save button is red and tables has entries.
			if (bt_Save.BackColor == Color.Red && tables.Count > 0)
			{
				// A save is offered only when the database path still matches the one recorded at
				// load; otherwise the user can only confirm or cancel the close.
				if (instancePath == SqliteHelper.Instance.path)
				{
					DialogResult dialogResult = NoticeBox.ShowBox("关闭提醒", "您有数据没有保存，是否保存后关闭?", MessageBoxButtons.YesNoCancel, null);
					switch (dialogResult)
					{
					case DialogResult.Yes:
						bt_Save.PerformClick();
						break;
					case DialogResult.No:
						break;
					case DialogResult.Cancel:
						e.Cancel = true;
						return;
					// Dismissing the dialog without a choice cancels the close.
					default:
						e.Cancel = true;
						return;
					}
				}
				else
				{
					DialogResult dialogResult2 = NoticeBox.ShowBox("关闭提醒", "检测到该文件的数据没有保存，关闭可能丢失数据，是否继续退出？", MessageBoxButtons.YesNo, null);
					if (dialogResult2 != DialogResult.Yes)
					{
						e.Cancel = true;
						return;
					}
				}
			}
			// Reached when nothing is pending, after Yes or No for the same file, or after the
			// exit is confirmed for a changed file; the timer and messenger are then unhooked.
			timer.Tick -= timer_Tick;
			messenger.Unregister(this);
			SqliteHelper.Instance.AgainLoaded -= Instance_AgainLoad;
		}

		private void com_System_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Clears the grid and rebuilds the box tree for the newly chosen system.
			if (dgv_data.Rows != null)
			{
				DataGridView dataGridView = dgv_data;
				dataGridView.Rows.Clear();
			}
			LoadTreeView();
		}
	}
}
