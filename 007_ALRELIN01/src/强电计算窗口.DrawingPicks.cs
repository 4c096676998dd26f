/*
 * Runs the power-wiring estimate form's editing and drawing-pick features. The user can rebuild
 * cable-termination rows, enter a multiplier in a larger editor, and route picked lengths, counts
 * or text into the grid. Before each pick, the target control and the selected SystemModel are
 * registered with BasicCADFunc. Pick results come back as window message 0x0060, handled in
 * DefWndProc. Each pick's DBResult objects accumulate in a control's Tag dictionary. In message
 * case 3 they are merged into the row's ElectricalModel location.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CADLocation;
namespace ALRELIN._0._1
{
public partial class 强电计算窗口 : System.Windows.Forms.Form, IMessageFilter
{
/// <summary>
/// Rebuilds rows at the first selected cell's row. The non-blank column-1 texts and a number regex
/// are passed to GetSum. One blank row is inserted per returned array, and the arrays are written
/// in order. For example, with row 3 selected and two arrays returned, new rows go to 3 and 4, and
/// the old row 3 moves to 5.
/// </summary>
private void 电缆头重新计算ToolStripMenuItem_Click(object sender, EventArgs e)
{
	// Without a selection there is no insert position, so nothing is done.
	if (dgv_data.SelectedCells.Count == 0) return;

	int index = dgv_data.SelectedCells[0].RowIndex;
	List<string> stringList = new List<string>();
	for (int I = 0; I < dgv_data.RowCount; I++)
	{
		if (dgv_data.Rows[I].Cells[1].Value != null && !string.IsNullOrEmpty(dgv_data.Rows[I].Cells[1].Value.ToString().Trim()))
			stringList.Add(dgv_data.Rows[I].Cells[1].Value.ToString());
	}
	string pattern = @"\d+(\.\d+)?";
	System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pattern);

	List<string[]> stringArarList = GetSum(stringList.ToArray(), regex);
	var dt = dgv_data.DataSource as System.Data.DataTable;
	// Rows are inserted into the bound DataTable, not the grid, so an unbound grid is left alone.
	if (dt == null) return;
	for (int I = 0; I < stringArarList.Count; I++)
	{
		dt.Rows.InsertAt(dt.NewRow(), index + I);
	}
	// Arrays are sorted by their first element using the default string comparison. The first
	// element fills 名称 and the last fills 计算式.
	foreach (var x in from x in stringArarList orderby x[0] select x)
	{
		dt.Rows[index]["名称"] = x.FirstOrDefault();
		dt.Rows[index]["计算式"] = x.LastOrDefault();
		index++;
	}
}

/// <summary>
/// Opens a larger multiline editor over txt_Multiple, copying its text and Tag. The edit is
/// committed back when the editor loses focus. F1 and F2 in the editor start drawing picks.
/// </summary>
private void txt_Multiple_MouseDoubleClick(object sender, MouseEventArgs e)
{
	System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox()
	{
		Name = "Text_Multiple",
		Tag = this.txt_Multiple.Tag,
		Multiline = true,
		ScrollBars = ScrollBars.Vertical,
		Font = new Font("宋体", 9),
		BorderStyle = BorderStyle.FixedSingle,
		MinimumSize = new Size(50, 50),
		Size = new Size(this.txt_Multiple.Width * 2, this.txt_Multiple.Height * 3)
	};
	textBox.LostFocus += new EventHandler(this.txt_BigMultiple_LostFocus);
	textBox.KeyDown += new KeyEventHandler(this.txt_BigMultiple_KeyDown);
	this.splitContainer1.Panel2.Controls.Add(textBox);
	textBox.Location = this.txt_Multiple.Location;
	textBox.BringToFront();
	textBox.Focus();
	textBox.Text = this.txt_Multiple.Text;
	// Puts the caret after the existing text so typing or picks continue at the end.
	textBox.SelectionStart = textBox.Text.Length;
}

/// <summary>
/// Copies the editor's text and pick dictionary back to txt_Multiple, saves them through
/// StaticHelper.AddManualInputMarkers, removes the editor and writes the multiple into the current box (valueChange).
/// It only acts while the form is visible, so the hidden state during a pick commits nothing.
/// </summary>
public void txt_BigMultiple_LostFocus(object sender, EventArgs e)
{
	if (tree_EleBox.SelectedNode == null)
	{
		NoticeBox.ShowBox("当前没有选择配电箱，不能设置倍数！");
		return;
	}
	if (this.Visible)
	{
		txt_Multiple.Text = (sender as TextBox).Text;
		txt_Multiple.Tag = (sender as TextBox).Tag;
		StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", com_System.Text, tree_EleBox.SelectedNode.Text, "倍数", step: step);
		this.splitContainer1.Panel2.Controls.Remove((sender as TextBox));
		valueChange(sender, e);
	}
}

/// <summary>
/// F1 measures a length and F2 counts items. Each successful result is appended with "+", so "2"
/// plus a result of "3.5" gives "2+3.5". The DBResult is also stored in the Tag under "量取长度" or
/// "统计个数".
/// </summary>
private void txt_BigMultiple_KeyDown(object sender, KeyEventArgs e)
{
	if (tree_EleBox.SelectedNode == null) return;
	switch (e.KeyCode)
	{
		case Keys.F1:
			(sender as TextBox).LostFocus -= new EventHandler(this.txt_BigMultiple_LostFocus);
			this.Hide();
			var result = DBFunction.func_MesureLength(this, com_System.Text, tree_EleBox.SelectedNode.Text);
			if (result.state == DBResultState.Success)
			{
				TextBox textBox = sender as TextBox;
				if (textBox.Text.Length > 0) textBox.Text = textBox.Text + "+" + result.Result;
				else textBox.Text = result.Result;

				Dictionary<string, List<DBResult>> data = null;
				if (textBox.Tag == null) data = new Dictionary<string, List<DBResult>>();
				else data = textBox.Tag as Dictionary<string, List<DBResult>>;

				if (!data.ContainsKey("量取长度")) data.Add("量取长度", new List<DBResult>());
				data["量取长度"].Add(result);
				textBox.Tag = data;
				textBox.SelectionStart = textBox.Text.Length;
			}
			this.Show();
			(sender as TextBox).LostFocus += new EventHandler(this.txt_BigMultiple_LostFocus);
			// After the drawing interaction, the form is brought back to the foreground so typing
			// can continue.
			SetForegroundWindow(this.Handle);
			break;
		case Keys.F2:
			(sender as TextBox).LostFocus -= new EventHandler(this.txt_BigMultiple_LostFocus);
			this.Hide();
			var result1 = DBFunction.func_Click(this, com_System.Text, tree_EleBox.SelectedNode.Text, "倍数", 1, null);
			if (result1.state == DBResultState.Success)
			{
				TextBox textBox = sender as TextBox;
				if (textBox.Text.Length > 0) textBox.Text = textBox.Text + "+" + result1.Result;
				else textBox.Text = result1.Result;

				Dictionary<string, List<DBResult>> data = null;
				if (textBox.Tag == null) data = new Dictionary<string, List<DBResult>>();
				else data = textBox.Tag as Dictionary<string, List<DBResult>>;

				if (!data.ContainsKey("统计个数")) data.Add("统计个数", new List<DBResult>());
				data["统计个数"].Add(result1);
				textBox.Tag = data;
				textBox.SelectionStart = textBox.Text.Length;
			}
			this.Show();
			(sender as TextBox).LostFocus += new EventHandler(this.txt_BigMultiple_LostFocus);
			SetForegroundWindow(this.Handle);
			break;
		default:
			break;
	}
}

/// <summary>
/// After arrow-key navigation, the new node is cached in thisnode and loaded as if it had been
/// left-clicked. Keyboard and mouse selection therefore load the same way.
/// </summary>
private void tree_EleBox_KeyUp(object sender, KeyEventArgs e)
{
	switch (e.KeyCode)
	{
		case Keys.Left:
		case Keys.Up:
		case Keys.Right:
		case Keys.Down:
			this.thisnode = this.tree_EleBox.SelectedNode;
			this.tree_EleBox_NodeMouseClick(this.thisnode, new TreeNodeMouseClickEventArgs(this.thisnode, MouseButtons.Left, 1, 0, 0));
			break;
		default:
			break;
	}
}

/// <summary>
/// Handles message 0x0060, with WParam choosing the action: 1 length, 2 count, 3 merge pick
/// results, 4 text. Cases 1, 2 and 4 act only when LParam is 1. The base handler always runs
/// afterwards.
/// </summary>
protected override void DefWndProc(ref System.Windows.Forms.Message m)
{
	switch (m.Msg)
	{
		case 0x0060:
			switch ((int)m.WParam)
			{
				case 1:
					if ((int)m.LParam == 1)
					{
						var con2 = BasicCADFunc.con;
						// With no target control registered, IPCServer.isLeisure is set back to
						// true and no command is sent.
						if (con2 == null)
						{
							IPCServer.isLeisure = true;
							break;
						}
						// The target editor's LostFocus handler is detached so that focus leaving
						// during the pick does not commit it.
						if (con2.Name == "TempTextbox") textBox.LostFocus -= new EventHandler(this.textBox_LostFocus);
						else if (con2.Name == "Text_Multiple") con2.LostFocus -= new EventHandler(this.txt_BigMultiple_LostFocus);

						// It sends the node text and the selected row's 名称 text, or an empty
						// string when null or when no cell is selected, with the command.
						var index = dgv_data.SelectedCells.Count > 0 ? dgv_data.SelectedCells[0].RowIndex : -1;
						var data = new object[4];
						data[0] = thisnode.Text;
						data[1] = index < 0 || dgv_data.Rows[index].Cells["名称"].Value == null ? "" : dgv_data.Rows[index].Cells["名称"].Value.ToString();

						DBFunction.func_SendCommand(BasicCADFunc.action, "GetLength", this, true, true, true, data);
					}
					break;
				case 2:
					if ((int)m.LParam == 1)
					{
						var con = BasicCADFunc.con;
						if (con == null)
						{
							IPCServer.isLeisure = true;
							break;
						}
						if (con.Name == "TempTextbox") textBox.LostFocus -= new EventHandler(this.textBox_LostFocus);
						else if (con.Name == "Text_Multiple") con.LostFocus -= new EventHandler(this.txt_BigMultiple_LostFocus);

						var index = dgv_data.SelectedCells.Count > 0 ? dgv_data.SelectedCells[0].RowIndex : -1;
						var data = new object[4];
						data[0] = thisnode.Text;
						data[1] = index < 0 || dgv_data.Rows[index].Cells["名称"].Value == null ? "" : dgv_data.Rows[index].Cells["名称"].Value.ToString();

						DBFunction.func_SendCommand(BasicCADFunc.action, "GetCount", this, true, true, true, data);
					}
					break;
				// Row indices are collected first and then processed. Only rows whose 计算式 cell
				// carries a Tag take part.
				case 3:
					List<int> index1 = new List<int>();
					foreach (DataGridViewRow row in dgv_data.Rows)
					{
						var tag = row.Cells["计算式"].Tag;
						if (tag != null)
							index1.Add(row.Index);
					}
					foreach (var item in index1)
					{
						DataGridViewRow row = dgv_data.Rows[item];
						var model = row.Cells["model"].Value;
						ElectricalModel electricalModel = null;
						// A bound cell with no value holds DBNull. In that case a new model is
						// created with a fresh GUID and the selected node's model ID.
						if (model != null && model != System.DBNull.Value)
						{
							electricalModel = model as ElectricalModel;
						}
						else
						{
							electricalModel = new ElectricalModel();
							electricalModel.ID = Guid.NewGuid().ToString();
							electricalModel.TextureID = (thisnode.Tag as ElectricalBasicModel).ID;
						}
						object location = StaticHelper.BinaryDeserialize(electricalModel.location);
						object[] location1 = null;
						if (location != null) location1 = location as object[];
						// The unpacked location is normalised to three slots, and slot 2 holds the
						// pick dictionary.
						if (location1 == null) location1 = new object[] { null, null, null };
						if (location1[2] == null) location1[2] = new Dictionary<string, List<DBResult>>();
						var storedPicks = location1[2] as Dictionary<string, List<DBResult>>;
						var dictionary = row.Cells["计算式"].Tag as Dictionary<string, List<DBResult>>;
						// Lists are appended key by key. For example, a stored {"量取长度":[b]} plus a
						// row Tag {"量取长度":[a]} gives [b,a].
						foreach (var dic in dictionary)
						{
							if (!storedPicks.ContainsKey(dic.Key)) storedPicks.Add(dic.Key, new List<DBResult>());
							storedPicks[dic.Key].AddRange(dic.Value);
						}
						location1[2] = storedPicks;
						electricalModel.location = StaticHelper.BinarySerialize(location1);
						row.Cells["model"].Value = electricalModel;
					}
					// Edit mode is re-entered on the current cell with its content selected.
					dgv_data.BeginEdit(true);
					break;
				case 4:
					if ((int)m.LParam == 1)
					{
						var con1 = BasicCADFunc.con;
						if (con1 == null)
						{
							IPCServer.isLeisure = true;
							break;
						}
						if (con1.Name == "TempTextbox") textBox.LostFocus -= new EventHandler(this.textBox_LostFocus);
						else if (con1.Name == "Text_Multiple")
						{
							// The multiplier editor is not a target for text picks, so the request
							// is dropped.
							IPCServer.isLeisure = true;
							break;
						}

						var index = dgv_data.SelectedCells.Count > 0 ? dgv_data.SelectedCells[0].RowIndex : -1;
						var data = new object[4];
						data[0] = thisnode.Text;
						data[1] = index < 0 || dgv_data.Rows[index].Cells["名称"].Value == null ? "" : dgv_data.Rows[index].Cells["名称"].Value.ToString();

						DBFunction.func_SendCommand(BasicCADFunc.action, "GetText", this, true, true, true, new object[] { DefineAttribute.colorattr.textColor.GetRGB(), true, 256 });
					}
					break;
				default:
					break;
			}
			break;
		default:
			break;
	}

	base.DefWndProc(ref m);
}

/// <summary>
/// The CAD helper state is reset, then this form, the system model and this textbox are registered
/// as the pick target.
/// </summary>
private void txt_Multiple_MouseClick(object sender, MouseEventArgs e)
{
	BasicCADFunc.CLearData();
	BasicCADFunc.SetForm(this);
	BasicCADFunc.SetData("SystemModel", com_System.SelectedItem as SystemModel);
	SetControl(sender as TextBox);
}

private void 强电计算窗口_Activated(object sender, EventArgs e)
{
	BasicCADFunc.SetForm(this);
	// After reading a distribution box or circuit, focus returns to the loop-name button.
	if (this.lastCADCommandkey == enum_CADCommandKey.READ_POWER_DISTRIBUTION_BOX
		|| this.lastCADCommandkey == enum_CADCommandKey.READ_CIRCUIT)
		this.btn_GetLoopName.Focus();
}

/// <summary>
/// Picks the control that receives drawing results. The order is the given control, then the
/// temporary textBox, then edit, and finally the grid.
/// </summary>
private void SetControl(Control con)
{
	BasicCADFunc.SetData("SystemModel", com_System.SelectedItem as SystemModel);
	if (con != null)
	{
		BasicCADFunc.SetControl(con);
	}
	else if (this.textBox != null)
	{
		BasicCADFunc.SetControl(this.textBox);
	}
	else
	{
		if (this.edit != null)
			BasicCADFunc.SetControl(this.edit);
		else
			BasicCADFunc.SetControl(this.dgv_data);
	}
}

private void tx_Height_MouseClick(object sender, MouseEventArgs e)
{
	BasicCADFunc.SetData("SystemModel", com_System.SelectedItem as SystemModel);
	Control con = null;
	// BasicCADFunc.SetControl is called directly with null, which skips the fallback order in
	// SetControl.
	BasicCADFunc.SetControl(con);
}

private void tx_PreData_TextChanged(object sender, EventArgs e)
{
	BasicCADFunc.SetData("SystemModel", com_System.SelectedItem as SystemModel);
	BasicCADFunc.SetControl(null);
}

private void tx_Search_MouseClick(object sender, MouseEventArgs e)
{
	BasicCADFunc.SetData("SystemModel", com_System.SelectedItem as SystemModel);
	BasicCADFunc.SetControl(null);
}

/// <summary>
/// Disposes designer-created components only on explicit disposal, then releases the form itself.
/// </summary>
protected override void Dispose(bool disposing)
{
	if (disposing && components != null)
	{
		components.Dispose();
	}
	base.Dispose(disposing);
}
}
}
