/*
 * Lets the user keep a grid of devices against per-floor and per-layer quantity columns, and fill
 * it by editing, pasting, or picking and measuring entities in the running AutoCAD session. Cell
 * values are "+"-joined expressions, and cell Tags hold the picked entities as DBResult lists,
 * either bare or keyed in a Dictionary by how they were gathered; column Tags hold InteropLayer
 * objects that are also appended to the shared layers list. Every editing path sets the change
 * flags and paints btn_update red, and IsSave reads that colour back. Synchronous CAD calls
 * (func_Click, func_MesureLength) run with the parent form hidden and then restore focus through
 * user32. Commands sent with func_SendCommand return through callbacks such as GetLayers and
 * GetText, which marshal back to the UI thread with BeginInvoke before they touch the grid.
 */
namespace ALRELIN._0._1
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Text;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Windows.Forms;
	using AutoCAD;
	using Jalrelio.Windows.Messaging;
	using Message = Jalrelio.Windows.Messaging.Message;
	using CADLocation;
	using System.Data.SQLite;
	using System.Runtime.Remoting.Channels;

	/// <summary>
	/// 弱电的灯具部分
	/// </summary>
	public partial class 弱电的灯具部分 : UserControl
	{

		#region Members

		/// <summary>
		/// Looked up against SystemModel.ID in SetControl to choose the system record that is
		/// handed to BasicCADFunc.
		/// </summary>
		private string systemid;
		/// <summary>
		/// Loaded once by the constructor and only searched afterwards, so systems added later are
		/// not seen until a new panel is built.
		/// </summary>
		private List<SystemModel> allsystemlist;
		private string textureid;
		/// <summary>
		/// 这两个值用来判断数据是否需要香兰
		/// </summary>
		private bool isChange;
		/// <summary>
		/// Set to true together with isChange on most edits; public so that the hosting window can
		/// read it.
		/// </summary>
		public bool isexists = false;
		/// <summary>
		/// Shared counter for generated column names ("column" + index), used by both
		/// AddOrInsert_RowOrColumn and AddColumn; it only ever grows, and both paths step past
		/// names already in the grid.
		/// </summary>
		private int index = 1;
		/// <summary>
		/// Compared with the edited cell's text in dataGridView1_CellEndEdit to decide whether the
		/// edit counts as a change.
		/// </summary>
		private string value;
		/// <summary>
		/// Overlay combo for the height presets; it is non-null only while shown, and
		/// AddComBobox(int, int, object) refuses to create a second one until removeCombobox_Height
		/// resets it.
		/// </summary>
		private ComboBox cmb_height;
		/// <summary>
		/// Overlay combo for header names; while it is non-null the string overload of AddComBobox
		/// does nothing.
		/// </summary>
		private ComboBox cmb;
		/// <summary>
		/// The text box last handed out by EditingControlShowing; Func_Click() writes pick results
		/// into it, and SetControl passes it to BasicCADFunc in preference to the grid.
		/// </summary>
		private DataGridViewTextBoxEditingControl editControl;
		/// <summary>
		/// Incremented once for every edit that CellEndEdit treats as a change.
		/// </summary>
		private int command = 0;
		private LampsModel selectedmodel;
		/// <summary>
		/// Per-instance identity; OnGuidChanged ignores messages whose content equals it and saves
		/// on any other guid.
		/// </summary>
		private Guid guid = Guid.NewGuid();
		/// <summary>
		/// 图层
		/// </summary>
		public List<InteropLayer> layers = new List<InteropLayer>();
		private readonly IMessenger messenger;

		private System.ComponentModel.IContainer components;
		private Panel panel1;
		private DataGridView dataGridView1;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem 读取表单ToolStripMenuItem;
		private ToolStripMenuItem 追加读取ToolStripMenuItem;
		private ToolStripMenuItem 查看列范围ToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem 添加行ToolStripMenuItem;
		private ToolStripMenuItem 插入行ToolStripMenuItem;
		private ToolStripMenuItem 删除行ToolStripMenuItem;
		private ToolStripMenuItem 合并行ToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem 添加列ToolStripMenuItem;
		private ToolStripMenuItem 插入列ToolStripMenuItem;
		private ToolStripMenuItem 删除列ToolStripMenuItem;
		private ToolStripMenuItem 合并列ToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripMenuItem 生成开关盒ToolStripMenuItem;
		private ToolStripMenuItem 生成接线盒ToolStripMenuItem;
		private Button btn_GetBasicBlock;
		private Button btn_Location;
		private Button btn_AddLayer;
		private Button btn_Show;
		private Button btn_SetAera;
		private Button btn_Hide;
		private Button btn_update;
		private Button btn_ReadAera;
		private Button button2;
		private Button button3;
		private ToolStripMenuItem toolStripMenuItem4;
		private ToolStripMenuItem toolStripMenuItem6;
		private ToolStripMenuItem toolStripMenuItem7;
		private ToolStripMenuItem toolStripMenuItem8;
		private ToolStripTextBox toolStripTextBox1;
		private ToolStripMenuItem toolStripMenuItem5;
		private ToolStripMenuItem toolStripMenuItem10;
		private ToolStripMenuItem toolStripMenuItem11;
		private ToolStripMenuItem toolStripMenuItem12;
		private ToolStripTextBox toolStripTextBox2;
		private ToolStripMenuItem toolStripMenuItem9;
		private ToolStripMenuItem toolStripMenuItem14;
		private ToolStripMenuItem toolStripMenuItem15;
		private ToolStripMenuItem toolStripMenuItem16;
		private ToolStripTextBox toolStripTextBox3;
		private ToolStripMenuItem toolStripMenuItem13;
		private ToolStripMenuItem toolStripMenuItem18;
		private ToolStripMenuItem toolStripMenuItem19;
		private ToolStripMenuItem toolStripMenuItem20;
		private ToolStripTextBox toolStripTextBox4;
		private Button btn_RefreshCAD;
		private Button button1;
		private Button btn_AddRow;
		private ToolStripMenuItem 设置倍数ToolStripMenuItem;

		#endregion

		#region Constructors

		public 弱电的灯具部分()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs the parameterless constructor first, so the designer-built controls exist before
		/// the ids are stored and the system list is loaded.
		/// </summary>
		public 弱电的灯具部分(string systemid, string textureid, LampsModel selectedmodel = null) : this()
		{
			this.selectedmodel = selectedmodel;
			this.systemid = systemid;
			this.allsystemlist = BllInstance.Systembll.GetSet();
			this.textureid = textureid;
		}
		#endregion

		#region Methods

		#region FormMethod

		#region Grid

			
			#region 右键菜单



			#region 左上角右键菜单

			/// <summary>
			/// Imported together with SetForegroundWindow and SetActiveWindow, which are called
			/// after the parent form is shown again so that focus comes back from CAD to this
			/// panel.
			/// </summary>
			[System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "GetForegroundWindow", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern IntPtr GetForegroundWindow();

            [System.Runtime.InteropServices.DllImport("user32.dll")]
            public static extern bool SetForegroundWindow(IntPtr hWnd);

            // 声明SetActiveWindow函数
            [DllImport("user32.dll")]
            private static extern IntPtr SetActiveWindow(IntPtr hWnd);
            private delegate void GetTableDelegate(object obj);



            /// <summary>
            /// Sends the column's Tag text to CAD through SerializableHelp as a one-item handle
            /// list, then runs the "LocationMethod" command and zooms to extents; nothing happens
            /// for columns without a Tag.
            /// </summary>
            private void 查看列范围ToolStripMenuItem_Click(object sender, EventArgs e)
            {
                int columnindex = dataGridView1.CurrentCell == null ? -1 : dataGridView1.CurrentCell.ColumnIndex;
                if (columnindex <= -1)
                {
                    return;
                }
                if (dataGridView1.Columns[columnindex].Tag == null)
                {
                    return;
                }

                List<string> handles = new List<string>();
                handles.Add(dataGridView1.Columns[columnindex].Tag.ToString());
                // The handle list is written before any command is sent, because the CAD command
                // runs later and looks for it there.
                SerializableHelp.Write(handles);
                try
                {
                    // Any pending CAD command is cancelled first; "LocationMethod" is only sent
                    // when the cancel reports success. The trailing space in the command string
                    // acts as Enter in AutoCAD's SendCommand.
                    var r = DBFunction.CancleCommand();
                    if (r)
                    {
                        DBFunction.app.ActiveDocument.SendCommand("LocationMethod ");
                        DBFunction.app.ZoomExtents();
                    }
                }
                catch (Exception ee)
                {
                    // The COM message text tells the two failures apart: a busy CAD that rejected
                    // the call asks the user to check the command queue, and any other error
                    // points to CAD not running.
                    if (ee.Message.IndexOf("被呼叫方拒绝接收呼叫") > -1)
                        NoticeBox.ShowBox("提示", "CAD连接失败，请检查命令队列！");
                    else
                        NoticeBox.ShowBox("提示", "CAD连接失败，请检查CAD程序是否启动！");
                    ee.Data.Remove(ee.Data.Count - 1);

                }
            }
			#endregion

			#region 插行菜单
			/// <summary>
			/// A numeric submenu item: its Text is the count and its OwnerItem is the parent menu
			/// whose Tag selects the mode, so an item "3" under a parent whose Tag contains "Add"
			/// and "Row" appends three rows.
			/// </summary>
			private void toolStripMenuItemOne_Click(object sender, EventArgs e)
			{
				ToolStripMenuItem toolitme = sender as ToolStripMenuItem;
				ToolStripItem operateitem = toolitme.OwnerItem;
				string numstr = toolitme.Text;
				this.AddOrInsert_RowOrColumn(operateitem, numstr);
			}

			/// <summary>
			/// Same routing as toolStripMenuItemOne_Click; only the parent item's Tag decides
			/// whether rows or columns are added or inserted.
			/// </summary>
			private void toolStripMenuItemFive_Click(object sender, EventArgs e)
			{
				ToolStripMenuItem toolitme = sender as ToolStripMenuItem;
				ToolStripItem operateitem = toolitme.OwnerItem;
				string numstr = toolitme.Text;
				this.AddOrInsert_RowOrColumn(operateitem, numstr);
			}
			/// <summary>
			/// 插入或追加行列
			/// </summary>
			/// <param name="toolstripitem"></param>
			/// <param name="numstr"></param>
			private void AddOrInsert_RowOrColumn(ToolStripItem toolstripitem, string numstr)
			{
				// Text that is not a number, or a count below 1, leaves the grid unchanged.
				int num = -1;
				if (int.TryParse(numstr, out num))
				{
					if (num >= 1)
					{
						//行列
						DataGridViewCell cell = null;

						// With nothing selected the top-left cell, if there is one, is selected as
						// the anchor; an empty grid has none, and only the adds run.
						if (dataGridView1.SelectedCells == null || dataGridView1.SelectedCells.Count == 0)
						{
							if (dataGridView1.RowCount > 0) dataGridView1.Rows[0].Cells[0].Selected = true;
							cell = dataGridView1.CurrentCell;
						}


						// Only the first enumerated selected cell is used as the anchor, because
						// the loop always ends at the break below after one pass; with no cell it
						// runs once with none.
						foreach (DataGridViewCell cell1 in dataGridView1.SelectedCells.Cast<DataGridViewCell>().DefaultIfEmpty())
						{
							cell = cell1;

							// The parent item's Tag is searched for substrings: "Add" appends at
							// the end and otherwise the rows or columns go in at the anchor; "Row"
							// picks rows and otherwise columns.
							bool isadd = toolstripitem.Tag.ToString().Contains("Add");
							bool isrow = toolstripitem.Tag.ToString().Contains("Row");

							if (isadd)
							{
								if (isrow)
								{
									// Rows.Add(int) appends that many empty rows after the last
									// row.
									dataGridView1.Rows.Add(num);
								}

								else
									for (int i = 0; i < num; i++)
									{
										// A taken name does not count toward num, because i is
										// stepped back: with index 4 and "column4" present, the
										// loop tries "column5" next and still adds the full count.
										string str = "column" + (index++);
										if (!dataGridView1.Columns.Contains(str))
										{
											// The "[1层]" suffix puts "层" into the header, so
											// dataGridView1_SelectionChanged includes the new
											// column in its totals.
											dataGridView1.Columns.Add(str, str + "[1层]");
											dataGridView1.Columns[str].SortMode = DataGridViewColumnSortMode.NotSortable;



											// The layer is created with the column's name and a
											// fresh Guid and is stored both on the column and in
											// layers, so that later passes that read column Tags
											// can find it.
											var layer = new InteropLayer(str, Guid.NewGuid().ToString(), "1", "", "");

											dataGridView1.Columns[str].Tag = layer;

											layers.Add(layer);
										}
										else
											i--;
									}
							}
							else if (isrow)
							{
								// A null anchor occurs when the grid has no cell to select; the
								// operation is then abandoned.
								if (cell == null) break;
								int rowindex = cell.RowIndex;

								for (int i = 0; i < num; i++)
								{
									// Inserting into an empty grid is refused, and the method
									// returns without touching the change flags.
									if (dataGridView1.RowCount == 0) return;
									// Each insert goes in at the same index and pushes the anchor
									// row down, so num new rows end up stacked directly above it.
									dataGridView1.Rows.Insert(rowindex, new object[] { });
								}

							}
							else
							{
								if (cell == null) break;
								int cellindex = cell.ColumnIndex;
								for (int i = 0; i < num; i++)
								{
									// Columns go in left to right starting at the anchor: with the
									// anchor in column 2 and num 2, new columns take 2 and 3 and
									// the anchor column moves to 4.
									AddColumn(cellindex++, "column", null);
								}
							}
							
							// Marks the table unsaved; IsSave only looks at the red colour set
							// here.
							isChange = true;
							btn_update.BackColor = Color.Red;


							// Ends the loop after the first selected cell, so a multi-cell
							// selection does not repeat the operation.
							break;
						}





					}

				}


			}

			#endregion

			#region 追加菜单
			/// <summary>
			/// Append submenu items take the same route; the parent item's Tag supplies "Add".
			/// </summary>
			private void toolStripMenuItemFour_Click(object sender, EventArgs e)
			{
				ToolStripMenuItem toolitme = sender as ToolStripMenuItem;
				ToolStripItem operateitem = toolitme.OwnerItem;
				string numstr = toolitme.Text;
				this.AddOrInsert_RowOrColumn(operateitem, numstr);
			}
			#endregion

			#endregion

            #region 行菜单
            /// <summary>
            /// Collects each selected row index once and removes them from the highest index down,
            /// so earlier removals do not shift the indices still waiting; rows {1, 3} go as 3 and
            /// then 1.
            /// </summary>
            private void 删除行ToolStripMenuItem_Click(object sender, EventArgs e)
            {



                //删除行
                List<int> rows = new List<int>();
                foreach (DataGridViewCell cell in this.dataGridView1.SelectedCells)
                {
                    if (rows.Contains(cell.RowIndex))
                    {
                        continue;
                    }
                    rows.Add(cell.RowIndex);

                }
                rows.Sort();
                for (int i = rows.Count - 1; i >= 0; i--)
                {
                    dataGridView1.Rows.RemoveAt(rows[i]);
                }
                isexists = isChange = true;
                btn_update.BackColor = Color.Red;



            }
            /// <summary>
            /// Merges the selected rows into the topmost one. For every column, the non-blank
            /// values are joined in row order with two spaces, so "2" and "3" become "2  3"; the
            /// other rows are then removed bottom-up.
            /// </summary>
            private void 合并行ToolStripMenuItem_Click(object sender, EventArgs e)
            {
                List<int> rows = new List<int>();
                foreach (DataGridViewCell cell in this.dataGridView1.SelectedCells)
                {
                    if (!rows.Contains(cell.RowIndex))
                        rows.Add(cell.RowIndex);
                }

                if (rows.Count == 0) return;
                rows = rows.OrderBy(s => s).ToList();

                foreach (DataGridViewColumn column in dataGridView1.Columns)
                {
                    string merge = "";
                    foreach (var row in rows)
                    {
                        merge += dataGridView1.Rows[row].Cells[column.Index].Value == null || string.IsNullOrEmpty(dataGridView1.Rows[row].Cells[column.Index].Value.ToString().Trim()) ? "" : "  " + dataGridView1.Rows[row].Cells[column.Index].Value.ToString();
                    }

                    // Only spaces are trimmed, so the separator added before the first piece
                    // disappears while tabs or newlines inside values stay.
                    dataGridView1.Rows[rows[0]].Cells[column.Index].Value = merge.Trim(' ');
                }

                // The loop stops above 0 on purpose: rows[0] is the merged row that is kept.
                for (int i = rows.Count - 1; i > 0; i--)
                {
                    dataGridView1.Rows.RemoveAt(rows[i]);
                }
                this.dataGridView1.ClearSelection();
                dataGridView1.Rows[rows[0]].Selected = true;
                isexists = isChange = true;
                btn_update.BackColor = Color.Red;

            }
            #endregion

            #region 列
            /// <summary>
            /// Removes every column that has a selected cell, going in descending index order so
            /// the remaining indices stay valid.
            /// </summary>
            private void 删除列ToolStripMenuItem_Click(object sender, EventArgs e)
            {
                List<int> cells = new List<int>();
                foreach (DataGridViewCell cell in this.dataGridView1.SelectedCells)
                {
                    if (!cells.Contains(cell.ColumnIndex))
                        cells.Add(cell.ColumnIndex);
                }
                using (var p = cells.OrderByDescending(s => s).ToList().GetEnumerator())
                {
                    while (p.MoveNext())
                    {
                        this.dataGridView1.Columns.RemoveAt(p.Current);
                    }
                }
                


                isexists = isChange = true;
                btn_update.BackColor = Color.Red;

            }
            private void 合并列ToolStripMenuItem_Click(object sender, EventArgs e)
            {
                // Keyed by DisplayIndex, so the merge follows the on-screen column order even if
                // the user has reordered columns; a column is counted once however many of its
                // cells are selected.
                Dictionary<int, DataGridViewColumn> cells = new Dictionary<int, DataGridViewColumn>();
                if (dataGridView1.SelectedCells.Count > 0)
                {

                    foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                    {

                        if (!cells.ContainsKey(dataGridView1.Columns[cell.ColumnIndex].DisplayIndex))
                        {
                            cells.Add(dataGridView1.Columns[cell.ColumnIndex].DisplayIndex, dataGridView1.Columns[cell.ColumnIndex]);
                        }
                    }

                    // With a single distinct column there is nothing to merge, and the change
                    // flags stay as they are.
                    if (cells.Count > 1)
                    {
                        List<KeyValuePair<int, DataGridViewColumn>> list = cells.OrderBy(s => s.Key).ToList();
                        foreach (DataGridViewRow row in this.dataGridView1.Rows)
                        {
                            StringBuilder sb = new StringBuilder();
                            foreach (var column in list)
                            {
                                sb.Append(dataGridView1.Rows[row.Index].Cells[column.Value.Index].Value == null || string.IsNullOrEmpty(dataGridView1.Rows[row.Index].Cells[column.Value.Index].Value.ToString().Trim()) ? "" : "  " + dataGridView1.Rows[row.Index].Cells[column.Value.Index].Value.ToString());
                            }

                            // The leftmost displayed column receives the two-space-joined text,
                            // the same format as row merging.
                            dataGridView1.Rows[row.Index].Cells[list[0].Value.Index].Value = sb.ToString().Trim(' ');
                        }

                        // Removes the merged-away columns from the last displayed back to the
                        // second; list[0] keeps the combined values.
                        int count = list.Count - 1;
                        while (count > 0)
                        {
                            this.dataGridView1.Columns.Remove(list[count].Value);
                            count--;
                        }
                        this.dataGridView1.ClearSelection();
                        isChange = true;
                        btn_update.BackColor = Color.Red;
                    }


                }
            }

            #endregion
            #region 灯具
            private void 生成开关盒ToolStripMenuItem_Click(object sender, EventArgs e)
            {
                // true builds a switch-box row; see ExtendData for how the row is filled.
                ExtendData(true);
            }

            private void 生成接线盒ToolStripMenuItem_Click(object sender, EventArgs e)
            {
                // false builds a junction-box row from the rows not selected.
                ExtendData(false);
            }
			#endregion

			#endregion

			#region ContextMenuStrip_Opening
			#endregion

			#endregion

			#region SumHandle
			/// <summary>
			/// Receives the summary text built by dataGridView1_SelectionChanged.
			/// </summary>
			public delegate void SumHandle(string sumstr);
			public event SumHandle SumChange;
			#endregion

			#region Dispose
			/// <summary>
			/// Designer pattern: components owns the non-control components and is released only
			/// when disposing is true.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing && (components != null))
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}
			#endregion

		#endregion

		#region Events
		#region btn
		/// <summary>
		/// Button version of F2: picks entities in CAD for the current cell.
		/// </summary>
		private void btn_click_Click(object sender, EventArgs e)
		{
			Func_Click(dataGridView1.CurrentCell);
		}

		private void btn_clear_Click(object sender, EventArgs e)
		{
			ClearTextOfSelectCell();
		}
		/// <summary>
		/// Groups the entity handles of every row by that row's trimmed "距地高度" text and sends them
		/// to CAD as one "ChangeBlockHeight" request. Rows that share a height merge under one key,
		/// so two rows with "2.5" give a single "2.5" list.
		/// </summary>
		private void btn_AddLayer_Click(object sender, EventArgs e)
		{



			//移高
			int heightindex = -1;
			foreach (DataGridViewColumn column in dataGridView1.Columns)
			{
				if (column.HeaderText.Trim() == "距地高度")
				{
					heightindex = column.Index;
					break;
				}
			}
			// Without a column whose header is exactly "距地高度" (after trimming), or without a CAD
			// connection, nothing is sent.
			if (heightindex > -1)
			{
				if (DBFunction.app != null)
				{
					var heightHandles = new Dictionary<string, List<string>>();
					List<string> handles = new List<string>();
					foreach (DataGridViewRow row in dataGridView1.Rows)
					{
						// Reset for each row so that a row's handles go only under that row's own
						// height.
						handles = new List<string>();
						try
						{
							var heigthobj = row.Cells[heightindex].Value;
							if (heigthobj != null)
							{
								string heigth = heigthobj.ToString().Trim();



								if (!heightHandles.ContainsKey(heigth))
								{
									heightHandles.Add(heigth, new List<string>());
								}


								foreach (DataGridViewColumn col in dataGridView1.Columns)
								{
									// Cell Tags come in two shapes, a bare DBResult list or a
									// Dictionary of DBResult lists keyed by how they were
									// gathered, and both are flattened into handles.
									if (row.Cells[col.Index].Tag != null)
									{
										//修改高度
										if (row.Cells[col.Index].Tag is List<DBResult>)
										{
											var list = row.Cells[col.Index].Tag as List<DBResult>;
											if (list != null)
											{
												foreach (var result in list)
												{
													if (result != null && result.Handles != null)
													{
														handles.AddRange(result.Handles);
													}
												}
											}
										}
										else if (row.Cells[col.Index].Tag is Dictionary<string, List<DBResult>>)
										{
											var dic = row.Cells[col.Index].Tag as Dictionary<string, List<DBResult>>;
											if (dic != null)
											{
												foreach (var d in dic)
												{
													if (d.Value != null)
													{
														foreach (var result in d.Value)
														{
															if (result != null && result.Handles != null)
															{
																handles.AddRange(result.Handles);
															}
														}
													}
												}
											}
										}
									}
								}
								heightHandles[heigth].AddRange(handles);
							}
						}
						catch (Exception ee)
						{
							ee.Data.Remove(ee.Data.Count - 1);
						}


					}
					// Only sent when at least one row had a height value; the ChangeBlockHeight
					// callback that is passed does no work.
					if (heightHandles.Count > 0)
					{
						var res = DBFunction.func_SendCommand(ChangeBlockHeight, "ChangeBlockHeight", this.ParentForm, false, false, true, heightHandles);
					}
				}
			}
		}


		private void ChangeBlockHeight(object obj)
		{

		}

		/// <summary>
		/// Merges the keyed DBResult lists of all selected cells, so the same key from several
		/// cells becomes one combined list, and shows them in the 详细数据 window.
		/// </summary>
		private void btn_Location_Click(object sender, EventArgs e)
		{

			if (dataGridView1.SelectedCells != null)
			{
				if (dataGridView1.SelectedCells.Count > 0)
				{
					var chosedLayersBydicTable = new Dictionary<string, List<DBResult>>();
					foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
					{
						if (cell.Tag == null)
						{
							continue;
						}
						var dicTable = cell.Tag as Dictionary<string, List<DBResult>>;
						if (dicTable == null)
							continue;

						foreach (var obj in dicTable)
						{
							if (!chosedLayersBydicTable.ContainsKey(obj.Key))
							{
								chosedLayersBydicTable.Add(obj.Key, new List<DBResult>());
							}
							chosedLayersBydicTable[obj.Key].AddRange(obj.Value);
						}
					}

					// An open form named "详细数据" is reused and focused instead of opening another;
					// otherwise a new one is shown modally.
					foreach (Form form in Application.OpenForms)
					{
						if (form.Name == "详细数据")
						{
							(form as 详细数据).update(OpenType.定位, OpenType.定位, chosedLayersBydicTable);
							form.Focus();
							return;
						}
					}
					详细数据 detail = new 详细数据(OpenType.定位, OpenType.定位, chosedLayersBydicTable);
					detail.ShowDialog();
				}
			}
		}

		/// <summary>
		/// Gathers the entity handles of the selected cells, clears those cells' values and Tags,
		/// and sends the handles to CAD with "DeleteBlock".
		/// </summary>
		private void btn_ReadAera_Click(object sender, EventArgs e)
		{
			if (DBFunction.app == null)
			{
				return;
			}
			try
			{
				AcadDocument doc = DBFunction.app.ActiveDocument;
				if (dataGridView1.SelectedCells.Count > 0)
				{
					List<string> handles = new List<string>();

					//读取选中单元格
					foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
					{
						if (cell.Tag != null)
						{
							var dicTable = cell.Tag as Dictionary<string, List<DBResult>>;

							if (dicTable != null)
							{
								//汇总所有图元
								foreach (var obj in dicTable)
								{
									// Null lists are skipped; a result whose Handles is null
									// leaves the cell as it is.
									if (obj.Value == null)
										continue;
									foreach (var v in obj.Value)
									{
										if (v.Handles != null)
										{
											handles.AddRange(v.Handles);
											//清除图元
											cell.Tag = null;
											cell.Value = null;
										}
									}


								}
							}
						}
					}

					DBFunction.func_SendCommand(null, "DeleteBlock", this.ParentForm, false, true, true, handles);
				}
			}
			catch (Exception ex)
			{
				StaticHelper.LogException(ex);
			}
		}


		private void button3_Click(object sender, EventArgs e)
		{
			if (DBFunction.app != null)
			{
				try
				{
					// Sends "ClearAll" straight to the active CAD document; exceptions are handed
					// to StaticHelper.LogException.
					DBFunction.app.ActiveDocument.SendCommand("ClearAll ");
				}
				catch (Exception ex)
				{
					StaticHelper.LogException(ex);
				}
			}
		}

		private void button1_Click_1(object sender, EventArgs e)
		{
			MessageBox.Show(new System.NotImplementedException().Message);
		}

		/// <summary>
		/// Hides the parent window while DBFunction.func_HideLayer runs, then shows it and pulls
		/// focus back to the panel and the window.
		/// </summary>
		private void btn_Hide_Click(object sender, EventArgs e)
		{
			this.ParentForm.Hide();
			DBFunction.func_HideLayer();

			this.ParentForm.Show();
			this.Focus();
			SetActiveWindow(this.Handle);

			SetForegroundWindow(this.Handle);
			(this.ParentForm as 弱电智能化计算窗口).BringToFront();
		}

		/// <summary>
		/// Runs the same path as the menus, with 插入行ToolStripMenuItem as the owner item, so that
		/// item's Tag decides the mode and a count of one is used.
		/// </summary>
		private void btn_AddRow_Click(object sender, EventArgs e)
		{
			this.AddOrInsert_RowOrColumn(this.插入行ToolStripMenuItem, "1");
		}
		private void btn_Show_Click(object sender, EventArgs e)
		{
			DBFunction.func_ShowLayer();
		}

		/// <summary>
		/// The GetLayers callback may fire on a non-UI thread; GetLayers checks InvokeRequired
		/// before it changes any columns.
		/// </summary>
		private void btn_SetAera_Click(object sender, EventArgs e)
		{
			DBFunction.func_SendCommand(new Action<object>(this.GetLayers), "GetSelectLayer", this.ParentForm, false, false, true, null);
		}

		private void btn_GetBasicBlock_Click(object sender, EventArgs e)
		{
			SetSelectMessage();
		}

		#endregion

		#region dataGridView1

		/// <summary>
		/// Editing a cell in the "距地高度" column sends "ChangeBlockHeight" when that row holds any
		/// entity handles, then returns early, so height edits do not set the change flags or paint
		/// the button.
		/// </summary>
		private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			if (dataGridView1.Columns[e.ColumnIndex].HeaderText == "距地高度")
			{
				try
				{
					//修改标高
					if (DBFunction.app != null)
					{

						var value = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
						if (value != null)
						{
							List<string> handles = new List<string>();

							foreach (DataGridViewColumn column in dataGridView1.Columns)
							{
								if (dataGridView1.Rows[e.RowIndex].Cells[column.Index].Tag != null)
								{
									var row = dataGridView1.Rows[e.RowIndex];
									//修改高度
									if (row.Cells[column.Index].Tag is List<DBResult>)
									{
										var list = row.Cells[column.Index].Tag as List<DBResult>;
										if (list == null)
											continue;
										foreach (var result in list)
										{
											if (result != null && result.Handles != null)
											{
												handles.AddRange(result.Handles);
											}
										}
									}
									else if (row.Cells[column.Index].Tag is Dictionary<string, List<DBResult>>)
									{
										var dic = row.Cells[column.Index].Tag as Dictionary<string, List<DBResult>>;
										if (dic == null)
											continue;
										foreach (var d in dic)
										{
											if (d.Value != null)
											{
												foreach (var result in d.Value)
												{
													if (result != null && result.Handles != null)
													{
														handles.AddRange(result.Handles);
													}
												}
											}
										}
									}
								}
							}
							// The command is only sent when at least one handle was found in the
							// row.
							if (handles.Count > 0)
							{
								string heigth = value.ToString();
								DBFunction.func_SendCommand(ChangeBlockHeight, "ChangeBlockHeight", this.ParentForm, false, false, true, new Dictionary<string, List<string>> { { heigth, handles } });
							}

						}

					}

				}
				catch (Exception ex)
				{
					StaticHelper.LogException(ex);
					NoticeBox.ShowBox("距地高度未能同步到图纸");
				}
				return;

			}
			var dgv = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;


			// Counts as a change when the cell is now empty or its text differs from the stored
			// value.
			if ((dgv == null || string.IsNullOrEmpty(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString())) || (dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() != value))
			{
				isChange = isexists = true;
				btn_update.BackColor = Color.Red;

				command++;
				//对计数部分进行修改
				object eqname = dataGridView1.Columns.Contains("设备名称") ? dataGridView1.Rows[e.RowIndex].Cells["设备名称"].Value : null;

				// Tests the column Name, not the header, so columns named "columnN" by AddColumn
				// skip the StaticHelper.NormalizeExpression rewrite even when their header contains "层".
				if ((dataGridView1.Columns[e.ColumnIndex].Name.Contains("层")))
				{
					var level = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
					if (level != null && !string.IsNullOrEmpty(level.ToString()))
						dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = StaticHelper.NormalizeExpression(level.ToString());
				}

			}



		}

		private void dataGridView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Delete and Backspace mark the table changed and then clear the selected cells, with
			// the confirmation that ClearTextOfSelectCell may ask for.
			if (e.KeyCode == System.Windows.Forms.Keys.Delete || e.KeyCode == Keys.Back)
			{
				isexists = isChange = true;
				btn_update.BackColor = Color.Red;
				ClearTextOfSelectCell();
			}
			else if (e.Control && e.KeyCode == Keys.C)
			{
				if (dataGridView1.GetClipboardContent() == null) return;
				StaticHelper.PutOnClipboard(this.dataGridView1.GetClipboardContent(), false);
			}
			else if (e.Control && e.KeyCode == Keys.X)
			{
				// Cut only works when whole rows are selected: the cell count must be a multiple
				// of the column count and match the selected rows, for example 3 columns, 6 cells
				// and 2 selected rows.
				if (dataGridView1.SelectedCells.Count % dataGridView1.ColumnCount == 0 && dataGridView1.SelectedRows.Count == dataGridView1.SelectedCells.Count / dataGridView1.ColumnCount)
				{
					StaticHelper.PutOnClipboard(this.dataGridView1.GetClipboardContent(), false);
					// The i-- and i++ cancel out, so the loop always removes SelectedRows[0] until
					// no selected rows remain.
					for (var i = 0; i < dataGridView1.SelectedRows.Count; dataGridView1.Rows.Remove(dataGridView1.SelectedRows[i]), i--, i++)
					{
					}
					//剪切
				}
			}
			else if (e.Control && e.KeyCode == Keys.V)
			{
				try
				{
					// Clipboard text is read as tab-separated columns and newline-separated rows
					// and laid into the grid starting at the current cell.
					Application.DoEvents();
					var clipText = Clipboard.GetText();
					if (string.IsNullOrEmpty(clipText)) return;
					var cols = 0;
					var rows = 0;
					// Counts every tab and newline in the whole text; a single trailing newline is
					// then not counted as an extra row.
					for (var index = 0; index < clipText.Length; index++)
					{
						if (clipText.Substring(index, 1) == "\t") cols++;
						if (clipText.Substring(index, 1) == "\n") rows++;
					}

					if (clipText.Substring(clipText.Length - 1, 1) == "\n")
					{
						rows--;
					}

					// Turns the total tab count into tabs per row, assuming every row has the same
					// number of tabs. "a\tb\r\nc\td\r\n" has 2 tabs and 1 row after the trailing
					// newline is dropped, so cols = 2 / 2 = 1 and a 2×2 array is built.
					cols /= rows + 1;
					var str = new object[rows + 1, cols + 1];
					var temp = string.Empty;
					for (var indexx = 0; indexx < rows + 1; indexx++)
					{
						for (var indexy = 0; indexy < cols + 1; indexy++)
						{
							// The last column of a row runs up to the first "\r", or to the end of
							// the remaining text when none is left.
							if (indexy == cols && clipText.IndexOf("\r") != -1) temp = clipText.Substring(0, clipText.IndexOf("\r"));
							if (indexy == cols && clipText.IndexOf("\r") == -1) temp = clipText.Substring(0);
							if (indexy != cols)
							{
								// The other columns are cut at the next tab, and the remaining
								// text moves past it.
								temp = clipText.Substring(0, clipText.IndexOf("\t"));
								clipText = clipText.Substring(clipText.IndexOf("\t") + 1);
							}

							str[indexx, indexy] = temp;
						}

						// Moves past the newline ending this row, so the next row starts parsing
						// at its first field.
						clipText = clipText.Substring(clipText.IndexOf("\n") + 1);
					}

					// The paste target is the current cell; rows are appended and columns added as
					// needed so the whole block fits.
					var colIndex = dataGridView1.CurrentRow.Cells.IndexOf(dataGridView1.CurrentCell);
					var rowIndex = dataGridView1.CurrentRow.Index;
					var currentColum = dataGridView1.ColumnCount;
					// Adds GUID-named text columns only while the grid has fewer columns than the
					// pasted width; columns past the right edge of the paste target are added
					// later by AddColumn.
					for (var i = dataGridView1.ColumnCount; i < cols + 1; i++)
					{
						var aa = new DataGridViewTextBoxColumn();
						aa.Name = Guid.NewGuid().ToString();
						aa.HeaderText = $"Column{currentColum}";
						dataGridView1.Columns.Add(aa);
						currentColum++;
					}

					for (var indexx = 0; indexx < rows + 1; indexx++)
					{
						if (dataGridView1.RowCount <= indexx + rowIndex) dataGridView1.Rows.Add();
						for (var indexy = 0; indexy < cols + 1; indexy++)
						{
							if (indexy + colIndex >= dataGridView1.ColumnCount) AddColumn(dataGridView1.ColumnCount, "column", null);
							// Blank pasted fields leave the existing cell value in place instead
							// of clearing it.
							if ((str[indexx, indexy] == null || string.IsNullOrEmpty(str[indexx, indexy].ToString())))
							{
								continue;
							}

							dataGridView1.Rows[indexx + rowIndex].Cells[indexy + colIndex].Value = str[indexx, indexy];
						}
					}
					this.isexists = isChange = true;
					btn_update.BackColor = Color.Red;

				}
				catch
				{
					// Any exception while parsing or placing the block, such as rows with
					// different tab counts, ends in this single notice.
					NoticeBox.ShowBox("粘贴区域大小不一致", (Dictionary<DialogResult, string>)null);
				}



			}
			else if (e.KeyCode == Keys.F1)
			{
				// F1 measures a length and F2 picks entities; both are synchronous CAD calls that
				// hide the parent form until they return.
				e.Handled = true;
				Func_Length(dataGridView1.CurrentCell);
			}
			else if (e.KeyCode == Keys.F2)
			{
				e.Handled = true;
				Func_Click(dataGridView1.CurrentCell);
			}
			else if (e.KeyCode == Keys.F4)
			{
				//获取文本
				if (dataGridView1.SelectedCells.Count > 0)
					DBFunction.func_SendCommand(GetText, "GetText", this.ParentForm, true, true, true, new object[] { DefineAttribute.colorattr.textColor.GetRGB(), true, 256 });
			}
		}


        /// <summary>
        /// The text comes back from CAD on a callback, so it is marshalled to the UI thread with
        /// BeginInvoke before the grid is changed.
        /// </summary>
        private void GetText(object obj)
        {
            this.BeginInvoke(new GetTextDelegate(GetTextMethod), new object[] { obj });
        }
        delegate void GetTextDelegate(object obj);

        /// <summary>
        /// Joins the returned strings with no separator and appends them to the trimmed text of the
        /// first selected cell, then selects the cell below so that repeated F4 fills one row after
        /// another.
        /// </summary>
        private void GetTextMethod(object obj)
        {
            if (obj != null)
            {
                var strlist = obj as List<string>;

                var strsadd = string.Join("", strlist);
                if (string.IsNullOrEmpty(strsadd)) return;
                var rowindex = dataGridView1.SelectedCells[0].RowIndex;
                DataGridViewCell dgvcell = dataGridView1.SelectedCells[0];
                int colindex = dgvcell.ColumnIndex;
                if (rowindex <= -1 || colindex <= -1)
                {
                    return;
                }
                DataGridViewCell cell = dataGridView1.Rows[rowindex].Cells[colindex];

                cell.Value = dataGridView1.Rows[rowindex].Cells[colindex].Value != null ? dataGridView1.Rows[rowindex].Cells[colindex].Value.ToString().Trim() + strsadd : strsadd;

                if (!(dataGridView1.RowCount > rowindex))
                    dataGridView1.Rows.Add();
                dataGridView1.ClearSelection();
                // On the last row the selection is cleared and no cell is selected afterwards.
                if (rowindex < dataGridView1.Rows.Count - 1)
                {
                    dataGridView1.Rows[rowindex + 1].Cells[colindex].Selected = true;
                }
                this.isexists = 1 != 0;
                this.isChange = 1 != 0;
                btn_update.BackColor = Color.Red;

            }
        }

        /// <summary>
        /// 当前所选单元格数据集合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
		{
			// Does no work when nothing subscribes to SumChange.
			if (SumChange == null) return;

			
			var selectCells = dataGridView1.SelectedCells;
			List<string> datas = new List<string>();


			foreach (var _selectCell in selectCells)
			{
				DataGridViewCell selectCell = _selectCell as DataGridViewCell;
				// Only cells in columns whose header contains "层" are summed; names, models and
				// heights are ignored.
				if (!this.dataGridView1.Columns[selectCell.ColumnIndex].HeaderText.Contains("层")) continue;
				var val = selectCell.Value == null ? false : !string.IsNullOrEmpty(selectCell.Value.ToString().Trim());
				if (val)
				{
					datas.Add(selectCell.Value.ToString().Trim());
				}

			}
			if (datas.Count == 0) return;
			bool isError = false;
			// Cells are joined with "+" into one expression, so cells "2+1" and "3" become
			// "2+1+3". The average divides by the number of non-blank cells, not by the number of
			// terms: a sum of 6 gives 6 / 2 = 3.
			var sum = Calculator.Calculator.GetCalc(string.Join("+", datas), ref isError);
			if (isError)
				SumChange($"合计：{sum}，平均值：{double.Parse(sum) / datas.Count}，数据有效行数：{datas.Count}");
		}

		private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (this.dataGridView1.CurrentCell.ColumnIndex > -1)
			{
				// Copies the cell's Tag onto the editing box so that Func_Click() extends the same
				// dictionary of picked entities while the cell is in edit mode.
				editControl = e.Control as DataGridViewTextBoxEditingControl;
				editControl.Tag = dataGridView1.CurrentCell.Tag;
				this.editControl.KeyPress += new KeyPressEventHandler(this.editControl_KeyPress);
				this.editControl.KeyDown += new KeyEventHandler(this.editControl_KeyDown);
				this.editControl.VisibleChanged += new EventHandler(this.editControl_VisibleChanged);
			}
		}
        /// <summary>
        /// Rebuilds the grid from a DataTable that has at least one row: columns get GUID names
        /// with the table's column names as headers, and values are copied by position. An empty or
        /// null table leaves the grid as it is.
        /// </summary>
        private void GetTableMethod(object obj)
        {
            var dt = obj as DataTable;
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    if (dataGridView1.ColumnCount > 0) dataGridView1.Columns.Clear();
                    if (dataGridView1.RowCount > 0) dataGridView1.Rows.Clear();

                    foreach (DataColumn column in dt.Columns)
                    {
                        var col = new DataGridViewTextBoxColumn();
                        col.Name = Guid.NewGuid().ToString();
                        col.HeaderText = column.ColumnName;
                        dataGridView1.Columns.Add(col);
                    }

                    foreach (DataRow row in dt.Rows)
                    {
                        dataGridView1.Rows.Add();
                        for (var index = 0; index < dt.Columns.Count; index++)
                        {
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[index].Value = row[index];
                        }
                    }
                }
            }
				// Set even when the table was null or empty, so a call of any kind marks the panel
				// unsaved.
				isChange = this.isexists = 1 != 0;
				btn_update.BackColor = Color.Red;

            // Sorting is switched off for every column, matching the columns created elsewhere in
            // the panel.
            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                dataGridView1.Columns[column.Name].SortMode = DataGridViewColumnSortMode.NotSortable;

            }
            
        }
		private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// e.RowIndex is -1 for a header click, so the combo is placed over the header cell.
			// Because reqname is a string, the string overload of AddComBobox is the one called,
			// not the height one.
			var reqname = dataGridView1.Columns[e.ColumnIndex].HeaderText;

			AddComBobox(e.RowIndex, e.ColumnIndex, reqname);


		}

		#endregion dataGridView1

		#region dgv_RowPostPaint
		private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			DataGridView dgv = (DataGridView)sender;
			SolidBrush acBrush = new SolidBrush(dgv.RowHeadersDefaultCellStyle.ForeColor);
			try
			{
				// Draws the 1-based row number in the row header, moving it left 3 pixels for each
				// extra digit: row 9 at X+10, row 10 at X+7, row 100 at X+4.
				e.Graphics.DrawString((e.RowIndex + 1).ToString(System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? dgv.Font), acBrush, e.RowBounds.Location.X + 10 - (((e.RowIndex + 1).ToString()).Length - 1) * 3, e.RowBounds.Location.Y + 5);
			}
			finally
			{
				// The brush is created on every row paint, so it is disposed in finally even if
				// DrawString throws.
				if (acBrush != null)
					((IDisposable)acBrush).Dispose();
			}
		}
		#endregion dgv_RowPostPaint

		#region ContextMenuStrip_CheckedChanged

		#endregion

		#region cmb
		private void cmb_LostFocus(object sender, EventArgs e)
		{
			this.RemoveComBoBox(true);
		}
		private void cmb_KeyDown(object sender, KeyEventArgs e)
		{
			var keycode = e.KeyCode;
			if (keycode == Keys.Enter)
			{
				this.RemoveComBoBox(true);
			}
			else if (e.KeyCode == Keys.Escape)
			{
				// Escape puts the column's current header back into the combo and passes false to
				// RemoveComBoBox; Enter and losing focus pass true.
				int columnItemIndex = (int)cmb.Tag;
				cmb.Text = dataGridView1.Columns[columnItemIndex].HeaderText;
				this.RemoveComBoBox(false);
			}
		}

		private void AddComBobox(int rowIndex, int columnIndex, string name)
		{
			if (cmb == null)
			{
				cmb = new ComboBox
				{
					Name = "cmb",
					Tag = columnIndex
				};
				// Offers the preset header names, including the floor headers that contain "层",
				// which SelectionChanged totals.
				cmb.Items.AddRange(("设备名称,型号规格,距地高度,地下二层,地下一层,一层,二层,三层,2~18层,2~32层,十八层").Split(','));
				cmb.Size = new Size(dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).Width, dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).Height);
				// The combo is added to this panel's Controls, not to the grid, so the cell
				// rectangle is offset by the grid's location.
				cmb.Location = new Point(dataGridView1.Location.X + dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).X, dataGridView1.Location.Y + dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).Y);
				cmb.Text = name;
				cmb.KeyDown += new KeyEventHandler(this.cmb_KeyDown);
				cmb.LostFocus += new EventHandler(this.cmb_LostFocus);
				this.Controls.Add(this.cmb);
				cmb.BringToFront();
				cmb.Focus();
			}
		}


		#endregion

		#region cmb_height

		private void AddComBobox(int rowIndex, int columnIndex, object text)
		{
			if (cmb_height == null)
			{
				cmb_height = new ComboBox
				{
					FlatStyle = FlatStyle.Popup,
					Font = new Font("宋体", 11F, FontStyle.Regular),
					Name = "cmb_height",
					Tag = new int[] { rowIndex, columnIndex }
				};
				// Offers preset height texts; an empty cell selects the first preset, and any
				// other value is shown as it is.
				cmb_height.Items.AddRange(("层顶标高2.2m,层顶标高2.0m,层顶标高1.8m,层顶标高1.5m,层顶标高1.3m,层底标高1.3m,层底标高1.5m,层底标高1.8m").Split(','));
				cmb_height.Size = new Size(dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).Width, dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).Height);
				cmb_height.Location = new Point(dataGridView1.Location.X + dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).X, dataGridView1.Location.Y + dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).Y);
				if (text == null || string.IsNullOrEmpty(text.ToString().Trim()))
					cmb_height.SelectedIndex = 0;
				else
					cmb_height.Text = text.ToString();
				cmb_height.KeyDown += new KeyEventHandler(this.cmb_height_KeyDown);
				cmb_height.LostFocus += new EventHandler(this.cmb_height_LostFocus);
				this.Controls.Add(this.cmb_height);
				cmb_height.BringToFront();
				cmb_height.Focus();
			}
		}

		private void cmb_height_LostFocus(object sender, EventArgs e)
		{
			this.removeCombobox_Height();
		}
		#endregion
		#endregion

		#region Methods

		/// <summary>
		/// 生成开关盒、接线盒
		/// </summary>
		/// <param name="kaiguan"></param>
		public void ExtendData(bool kaiguan)
		{
			//1.找到设备名称列
			List<int> removecols = new List<int>();
			// Columns whose header contains "名称" provide the device name (the last one found
			// wins). Columns whose header contains "设备", "规格" or "高度" are left out, and every
			// other column goes into removecols and is added up into the new row. Without a name
			// column nothing happens.
			int eqnamecol = -1;
			foreach (DataGridViewColumn col in this.dataGridView1.Columns)
			{
				if (col.HeaderText.Contains("名称"))
				{
					eqnamecol = col.Index;
				}
				else if (col.HeaderText.Contains("设备") || col.HeaderText.Contains("规格") || col.HeaderText.Contains("高度"))
				{
					continue;
				}
				else
					removecols.Add(col.Index);
			}
			if (eqnamecol == -1) return;

			List<int> selectedrows = new List<int>();


			List<int> otherrows = new List<int>();
			//2.移除相应的行
			for (int i = dataGridView1.Rows.Count - 1; i >= 0; i--)
			{
				var name = dataGridView1.Rows[i].Cells[eqnamecol].Value;
				if (name == null)
				{
					continue;
				}
				var namestr = name.ToString().Trim();
				if (string.IsNullOrEmpty(namestr))
				{
					continue;
				}

				// Scanning bottom-up, building junction boxes removes existing rows whose name
				// contains "开关盒", and building switch boxes removes rows containing "接线盒";
				// removing from the end keeps the lower indices valid.
				if (namestr.Contains("开关盒") && kaiguan == false)
				{
					dataGridView1.Rows.RemoveAt(i);
				}
				else
				{
					if (namestr.Contains("接线盒"))
						if (kaiguan == true)
							dataGridView1.Rows.RemoveAt(i);
				}
			}

			// The selection is read after those removals, so only selected rows that survived
			// count as sources.
			foreach (DataGridViewCell cell in this.dataGridView1.SelectedCells)
			{
				if (!selectedrows.Contains(cell.RowIndex))
					selectedrows.Add(cell.RowIndex);
			}
			foreach (DataGridViewRow row in dataGridView1.Rows)
			{
				if (!selectedrows.Contains(row.Index))
					otherrows.Add(row.Index);
			}

			selectedrows = selectedrows.OrderBy(pre => pre).ToList();


			Dictionary<int, List<string>> rowmessages = new Dictionary<int, List<string>>();

			Dictionary<int, List<string>> rowothermessages = new Dictionary<int, List<string>>();

			//过滤选中行
			foreach (var col in removecols)
			{
				List<string> messages = new List<string>();
				foreach (var row in selectedrows)
				{
					var name = dataGridView1.Rows[row].Cells[col].Value;
					if (name == null)
					{
						continue;
					}
					var namestr = name.ToString().Trim();
					if (string.IsNullOrEmpty(namestr))
					{
						continue;
					}
					// Non-blank values of each summed column are collected from the selected rows
					// in index order.
					messages.Add(namestr);
				}
				rowmessages.Add(col, messages);
				List<string> othermessages = new List<string>();
				foreach (var row in otherrows)
				{
					var name = dataGridView1.Rows[row].Cells[col].Value;
					if (name == null)
					{
						continue;
					}
					var namestr = name.ToString().Trim();
					if (string.IsNullOrEmpty(namestr))
					{
						continue;
					}
					othermessages.Add(namestr);
				}
				rowothermessages.Add(col, othermessages);
			}



			//3.新增相应的行
			int lastrow = GetLastRowIndex();
			// The row goes in at GetLastRowIndex(); a result of -1 means no row is added, although
			// matching rows may already have been removed above.
			if (lastrow == -1) return;
			if (kaiguan == true)
			{
				dataGridView1.Rows.Insert(lastrow);
				dataGridView1.Rows[lastrow].Cells[eqnamecol].Value = "开关盒";
				foreach (var obj in rowmessages)
				{
					if (obj.Value != null && obj.Value.Count > 0)
					{
						// Values are joined with "+" so the new row holds an expression: selected
						// values "3" and "2+1" in the same floor column give "3+2+1".
						dataGridView1.Rows[lastrow].Cells[obj.Key].Value = String.Join("+", obj.Value);
					}
				}
			}
			else
			{
				dataGridView1.Rows.Insert(lastrow);
				dataGridView1.Rows[lastrow].Cells[eqnamecol].Value = "接线盒";
				foreach (var obj in rowothermessages)
				{
					if (obj.Value != null && obj.Value.Count > 0)
					{
						dataGridView1.Rows[lastrow].Cells[obj.Key].Value = String.Join("+", obj.Value);
					}

				}
			}


			// Only the button colour changes here, which is enough for IsSave to report unsaved.
			btn_update.BackColor = Color.Red;


		}
		#region Function

		#region AddColumn



		/// <summary>
		/// Builds a text column named handle + index, raising index until the name is free: with
		/// index 3 and "column3" taken, it becomes "column4". The header defaults to that name when
		/// none is given.
		/// </summary>
		private DataGridViewColumn AddColumn(int columnindex, string handle, string headertext)
		{
			DataGridViewColumn dataGridViewColumn = new DataGridViewTextBoxColumn();
			var _handle = handle + index;
			while (dataGridView1.Columns.Contains(_handle))
			{
				index++;
				_handle = handle + index;
			}

			dataGridViewColumn.Name = _handle;
			dataGridViewColumn.HeaderText = !string.IsNullOrEmpty(headertext) ? headertext : _handle;
			dataGridViewColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			// In a grid with no columns the new column is returned without being inserted, and no
			// layer is created.
			if (dataGridView1.ColumnCount == 0) return dataGridViewColumn;
			dataGridView1.Columns.Insert(columnindex, dataGridViewColumn);
			dataGridView1.Columns[dataGridViewColumn.Name].SortMode = DataGridViewColumnSortMode.NotSortable;
			// Inserted columns get an InteropLayer Tag that is also appended to layers, the same
			// as appended columns.
			InteropLayer layer = new InteropLayer(dataGridViewColumn.Name, Guid.NewGuid().ToString(), "1", "", "");
			dataGridViewColumn.Tag = layer;
			layers.Add(layer);
			return dataGridViewColumn;
		}

		#endregion

		#region func_clearData
		/// <summary>
		/// Clears the selected cells. If a selected cell lies in a column named "图例" or "设备名称" and
		/// its row has data in any other column, the user is first asked to confirm with that row's
		/// name listed.
		/// </summary>
		private void ClearTextOfSelectCell()
		{
			if (dataGridView1.SelectedCells.Count == 0) return;

			List<int> removeRows = new List<int>();
			//选中行所有单元格
			foreach (DataGridViewCell c in dataGridView1.SelectedCells)
			{
				if (new string[] { "图例", "设备名称", }.Contains(dataGridView1.Columns[c.ColumnIndex].Name))
				{
					if (removeRows.Contains(c.RowIndex)) continue;
					removeRows.Add(c.RowIndex);
					continue;
				}
			}
			List<string> removeNames = new List<string>();
			foreach (var index in removeRows)
			{
				string temp = string.Empty;
				for (var i = 0; i < dataGridView1.ColumnCount; i++)
				{
					// The search stops at the first other column with a value; that row's name is
					// the "图例" text, or the "设备名称" text when the first one is empty.
					if (new string[] { "图例", "设备名称", }.Contains(dataGridView1.Columns[i].Name)) continue;
					if (dataGridView1.Rows[index].Cells[i].Value == null || string.IsNullOrEmpty(dataGridView1.Rows[index].Cells[i].Value.ToString())) continue;
					foreach (var s in new string[] { "图例", "设备名称", })
					{
						if (!dataGridView1.Columns.Contains(s)) continue;
						if (dataGridView1.Rows[index].Cells[s].Value == null || string.IsNullOrEmpty(dataGridView1.Rows[index].Cells[s].Value.ToString())) continue;
						temp = dataGridView1.Rows[index].Cells[s].Value.ToString();
						break;
					}

					break;
				}
				if (!string.IsNullOrEmpty(temp)) removeNames.Add(temp);
			}
			if (removeNames.Count > 0)
			{
				var dialogresult = NoticeBox.ShowBox("以下名称有数据，是否继续删除？", string.Join(",\n", removeNames), MessageBoxButtons.YesNo);
				// Answering No leaves every selected cell untouched.
				if (dialogresult == DialogResult.No)
				{
					return;
				}
			}
			if (dataGridView1.SelectedCells.Count > 0)
			{
				foreach (DataGridViewCell item in dataGridView1.SelectedCells)
				{
					// Values become DBNull and Tags are dropped, so the picked-entity records of
					// those cells are lost along with the text.
					item.Value = DBNull.Value;
					item.Tag = null;
				}
			}
		}
		#endregion

		#region Func_Length
		/// <summary>
		/// The argument only guards against null; the target is the first selected cell. The parent
		/// form is hidden while CAD measures and is shown again whether or not the measurement
		/// succeeds.
		/// </summary>
		private void Func_Length(DataGridViewCell cell)
		{
			if (cell == null)
			{
				return;
			}
			int rowindex = dataGridView1.SelectedCells[0].RowIndex;
			int colindex = dataGridView1.SelectedCells[0].ColumnIndex;
			if (rowindex <= -1 || colindex <= -1)
			{
				return;
			}
			ParentForm.Hide();
			string heightstr = "";
			int colobj = -1;
			foreach (DataGridViewColumn col in dataGridView1.Columns)
			{
				if (col.HeaderText.Contains("距地高度"))
				{
					colobj = col.Index;
					break;
				}
			}
			if (colobj > -1)
			{
				heightstr = dataGridView1.Rows[rowindex].Cells[colobj].Value != null ? dataGridView1.Rows[rowindex].Cells[colobj].Value.ToString() : "";
			}
			var result = DBFunction.func_MesureLength(this.ParentForm, "弱电智能化-灯具");

			if (result.state == DBResultState.成功)
			{
				DataGridViewCell current_cell = dataGridView1.Rows[rowindex].Cells[colindex];

				// A successful length is appended with "+", so an existing "12.5" and a new "3"
				// give "12.5+3".
				current_cell.Value = dataGridView1.Rows[rowindex].Cells[colindex].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[rowindex].Cells[colindex].Value.ToString()) ? (dataGridView1.Rows[rowindex].Cells[colindex].Value.ToString() + "+" + result.Result) : result.Result;
				if (dataGridView1.Rows[rowindex].Cells[colindex].Tag == null)
				{
					var dic = new Dictionary<string, List<DBResult>>();
					if (dic == null)
						dic = new Dictionary<string, List<DBResult>>();
					// Each measurement result is filed under the "量长度" key, separate from picked
					// entities under "点个数", and a Tag that is not a dictionary is replaced.
					dic.Add("量长度", new List<DBResult> { result });
					dataGridView1.Rows[rowindex].Cells[colindex].Tag = dic;
				}
				else
				{
					var dic = dataGridView1.Rows[rowindex].Cells[colindex].Tag as Dictionary<string, List<DBResult>>;
					if (dic == null)
						dic = new Dictionary<string, List<DBResult>>();
					if (!dic.ContainsKey("量长度")) dic.Add("量长度", new List<DBResult>());
					dic["量长度"].Add(result);

					dataGridView1.Rows[rowindex].Cells[colindex].Tag = dic;

				}
				isChange = isexists = true;
				btn_update.BackColor = Color.Red;
			}
			ParentForm.Show();
			SetActiveWindow(this.Handle);

			var foreground = SetForegroundWindow(this.Handle);
			(this.ParentForm as 弱电智能化计算窗口).BringToFront();
		}
		#endregion

		#region Func_Click
		/// <summary>
		/// Pick variant that targets the active editing text box instead of a cell: the result is
		/// appended with "+" to the box's text and its DBResult is added under "选择图元" in the box's
		/// Tag.
		/// </summary>
		private void Func_Click()
		{
			if (this.editControl != null)
			{
				int rowindex = dataGridView1.CurrentCell.RowIndex;
				this.ParentForm.Hide();
				string heightstr = "";
				int colobj = -1;
				foreach (DataGridViewColumn col in this.dataGridView1.Columns)
				{
					if (col.HeaderText.Contains("距地高度"))
					{
						colobj = col.Index;
						break;
					}
				}
				if (colobj > -1)
				{
					heightstr = dataGridView1.Rows[rowindex].Cells[colobj].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[rowindex].Cells[colobj].Value.ToString()) ? dataGridView1.Rows[rowindex].Cells[colobj].Value.ToString() : "";
				}
				// The row's "距地高度" text, or an empty string, goes to the pick call together with
				// the category "弱电智能化-灯具".
				var result = DBFunction.func_Click(this.ParentForm, "弱电智能化-灯具", null, null, 1, heightstr);
				if (result.state == DBResultState.成功)
				{
					editControl.Text = string.IsNullOrEmpty(this.editControl.Text.Trim()) ? result.Result : (this.editControl.Text.Trim() + "+" + result.Result);
					if (editControl.Tag == null)
					{
						var dic = new Dictionary<string, List<DBResult>>();
						dic.Add("选择图元", new List<DBResult> { result });
						editControl.Tag = dic;
					}
					else
					{
						var dic = editControl.Tag as Dictionary<string, List<DBResult>>;
						if (!dic.ContainsKey("选择图元"))
						{
							dic.Add("选择图元", new List<DBResult>());
						}
						dic["选择图元"].Add(result);
						editControl.Tag = dic;

					}
					isChange = isexists = true;
					btn_update.BackColor = Color.Red;
				}
				this.ParentForm.Show();
				SetActiveWindow(this.Handle);
				SetForegroundWindow(this.Handle);
				(this.ParentForm as 弱电智能化计算窗口).BringToFront();
			}
		}
		/// <summary>
		/// Picks entities in CAD for the given cell, appends the returned count with "+", for
		/// example "2" then "3" gives "2+3", and files the DBResult under "点个数" in the cell Tag.
		/// </summary>
		private void Func_Click(DataGridViewCell cell)
		{
			if (cell == null)
			{
				return;
			}
			int rowindex = cell.RowIndex;
			int colindex = cell.ColumnIndex;
			if (rowindex <= -1 || colindex <= -1)
			{
				return;
			}
			this.ParentForm.Hide();
			string heightstr = "";
			int colobj = -1;
			foreach (DataGridViewColumn col in this.dataGridView1.Columns)
			{
				if (col.HeaderText.Contains("距地高度"))
				{
					colobj = col.Index;
					break;
				}
			}
			if (colobj > -1)
			{
				// A blank height cell is passed as an empty string rather than null.
				heightstr = dataGridView1.Rows[rowindex].Cells[colobj].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[rowindex].Cells[colobj].Value.ToString()) ? dataGridView1.Rows[rowindex].Cells[colobj].Value.ToString() : "";
			}
			var result = DBFunction.func_Click(this.ParentForm, "弱电智能化-灯具", null, null, 1, heightstr);
			if (result.state == DBResultState.成功)
			{
				DataGridViewCell current_cell = dataGridView1.Rows[rowindex].Cells[colindex];

				current_cell.Value = dataGridView1.Rows[rowindex].Cells[colindex].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[rowindex].Cells[colindex].Value.ToString()) ? (dataGridView1.Rows[rowindex].Cells[colindex].Value.ToString() + "+" + result.Result) : result.Result;
				if (dataGridView1.Rows[rowindex].Cells[colindex].Tag == null)
				{
					var dic = new Dictionary<string, List<DBResult>>();
					if (dic == null)
						dic = new Dictionary<string, List<DBResult>>();
					dic.Add("点个数", new List<DBResult> { result });
					dataGridView1.Rows[rowindex].Cells[colindex].Tag = dic;
				}
				else
				{
					var dic = dataGridView1.Rows[rowindex].Cells[colindex].Tag as Dictionary<string, List<DBResult>>;
					if (dic == null)
						dic = new Dictionary<string, List<DBResult>>();
					if (!dic.ContainsKey("点个数")) dic.Add("点个数", new List<DBResult>());
					dic["点个数"].Add(result);

					dataGridView1.Rows[rowindex].Cells[colindex].Tag = dic;

				}
				isChange = isexists = true;
				btn_update.BackColor = Color.Red;
			}
			// The window is shown and activated again whether or not the pick succeeded, so a
			// cancelled pick still returns focus here.
			this.ParentForm.Show();
			SetActiveWindow(this.Handle);
			SetForegroundWindow(this.Handle);
			(this.ParentForm as 弱电智能化计算窗口).BringToFront();
		}

		#endregion
		#region komobox_height
		private void removeCombobox_Height()
		{
			if (cmb_height != null)
			{
				// Reads back the row and column stored in the Tag when the combo was created; a -1
				// index, such as a header, writes nothing.
				int[] tabelindex = (cmb_height.Tag as int[]);
				int rowindex = tabelindex[0];
				int colindex = tabelindex[1];

				if (rowindex != -1 && colindex != -1)
				{
					dataGridView1.Rows[rowindex].Cells[colindex].Value = cmb_height.Text;
				}


				this.Controls.Remove(this.cmb_height);
				Font font = this.cmb_height.Font;
				this.cmb_height.Dispose();
				font.Dispose();
				// Resetting to null lets AddComBobox(int, int, object) create a new combo next
				// time.
				cmb_height = null;
			}
		}



		#endregion
		#endregion
		#endregion

		#region 转换数据库
		/// <summary>
		/// 转换数据表格
		/// </summary>
		/// <returns></returns>
		private DefineGridTable Change()
		{
			// Copies the grid into a DefineGridTable by position, one DefineCell per grid cell,
			// carrying both the value and the Tag of picked entities; column names and headers are
			// not copied.
			DefineGridTable grid = new DefineGridTable();
			for (var c = 0; c < this.dataGridView1.Columns.Count; c++)
			{
				grid.AddColumn(c);
			}
			for (var r = 0; r < dataGridView1.Rows.Count; r++)
			{
				DefineGridTable.DefineRow row = grid.AddRow(r);
				for (var c = 0; c < dataGridView1.Columns.Count; c++)
				{
					DefineGridTable.DefineCell cell = new DefineGridTable.DefineCell();
					cell.Value = dataGridView1.Rows[r].Cells[c].Value;
					DataGridViewCell dgvcell = dataGridView1.Rows[r].Cells[c];
					cell.Tag = dgvcell.Tag;
					row.Cells.Add(cell);
				}

			}
			return grid;
		}
		#endregion

		#region 定位一藏品

		/// <summary>
		/// 定位一个灯具模型
		/// </summary>
		/// <param name="selectedmodel"></param>
		public void GoToLocation(LampsModel selectedmodel)
		{
			// Clears the selection and selects the first row whose Tag is a LampsModel with the
			// same ID; rows with other Tags are skipped.
			if (this.dataGridView1.Rows == null) return;
			//选中rows
			this.dataGridView1.ClearSelection();

			foreach (DataGridViewRow row in this.dataGridView1.Rows)
			{
				var obj = row.Tag;
				if (obj != null)
				{
					var model = obj as LampsModel;
					if (model != null)
					{
						if (model.ID == selectedmodel.ID)
						{
							row.Selected = true;
							break;
						}
					}
				}
			}
		}

		public bool IsSave()
		{
			// Saved means the update button is not red, so every edit path must paint it red and
			// the save path must reset the colour.
			var bc = btn_update.BackColor;

			var returnvalue = !(bc == Color.Red);
			return returnvalue;


		}
		#endregion

		#region 变更图层组过滤互层

		private void OnGuidChanged(Jalrelio.Windows.Messaging.Message<Guid> _guid)
		{
			// Messages carrying this panel's own guid are ignored; any other guid makes the panel
			// save.
			if (guid == _guid.Content) return;
			Save();

		}
		#endregion


		#region setLayerValue变更图层组

		delegate void UpdateLayer(object obj);
        public void setLayerValue(object obj)
		{
			// Adds one column for each incoming layer that has no column yet, matching on both
			// Handle and DocGuid; the nested lock on the same object does not deadlock because
			// Monitor locks can be re-entered by the same thread.
			lock (this)
			{
				
				List<InteropLayer> tablelayers = new List<InteropLayer>();
				foreach (DataGridViewColumn column in dataGridView1.Columns)
				{
					if (column.Tag != null)
					{
						if (column.Tag is InteropLayer)
						{
							tablelayers.Add(column.Tag as InteropLayer);
						}
					}
				}


				var layerslist = obj as List<InteropLayer>;
				if (layerslist != null)
				{
					foreach (var layer in layerslist)
					{
						var checkLayer = tablelayers.Find(pre => pre.Handle == layer.Handle & pre.DocGuid == layer.DocGuid);

                        lock (this)
                        {
							if (checkLayer == null)
							{
								// The header shows the layer's Count as a multiplier, repeated in
								// the tooltip, and a green header cell marks columns that came
								// from CAD.
								var columnname = layer.Name + $"[{layer.Count}倍]";
								var columnindex = this.dataGridView1.Columns.Add(columnname, columnname);
								this.dataGridView1.Columns[columnindex].Tag = layer;
								this.dataGridView1.Columns[columnindex].ToolTipText = $"{layer.Count}倍";
								this.dataGridView1.Columns[columnindex].HeaderCell.Style.BackColor = Color.Green;

								this.dataGridView1.Columns[columnindex].SortMode = DataGridViewColumnSortMode.NotSortable;
								layers.Add(layer);
							}
						}

					}
				}
			}
			Thread.CurrentThread.IsBackground = false;
		}


        /// <summary>
        /// Null results are ignored. Off the UI thread the update is queued with BeginInvoke and
        /// the method returns before the columns exist.
        /// </summary>
        public void GetLayers(object obj)
		{
			if (obj != null)
			{
                if (this.InvokeRequired)
                {
                    UpdateLayer up = new UpdateLayer(setLayerValue);
                    this.BeginInvoke(up, new object[] { obj });
                    return;
                }
                else
                {
                    setLayerValue(obj);
                }
                    
			}
			
			
		}
        #endregion

        /// <summary>
        /// Key under which this panel's table is stored, as the host window looks it up.
        /// </summary>
        private string LampsKey
        {
            get { return string.Format("{0}.{1}", systemid, textureid); }
        }

        private void 弱电的灯具部分_Load(object sender, EventArgs e)
        {
            ShowLamps();
            if (selectedmodel != null) GoToLocation(selectedmodel);
        }

        /// <summary>
        /// Rebuilds the grid from the stored table: columns in columnIndex order, named and headed
        /// by columnName, then the rows, then each cell by its row and column. Tags and 图例 images
        /// come back through StaticHelper.BinaryDeserialize.
        /// </summary>
        private void ShowLamps()
        {
            dataGridView1.Columns.Clear();
            var lamps = BllInstance.Lampsbll.GetSetBySystemID(LampsKey);
            if (lamps != null)
            {
                foreach (var column in lamps.Where(p => p.modeltype == CULAMPSMODELTYPE.column).OrderBy(p => p.columnIndex))
                {
                    DataGridViewColumn col = column.columnType == "image" ? (DataGridViewColumn)new DataGridViewImageColumn() : new DataGridViewTextBoxColumn();
                    col.Name = column.columnName;
                    col.HeaderText = column.columnName;
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    col.Tag = StaticHelper.BinaryDeserialize(column.columnTag);
                    if (col.Tag is InteropLayer) layers.Add(col.Tag as InteropLayer);
                    dataGridView1.Columns.Add(col);
                }
                if (dataGridView1.ColumnCount > 0)
                {
                    foreach (var row in lamps.Where(p => p.modeltype == CULAMPSMODELTYPE.row).OrderBy(p => p.rowindex))
                        dataGridView1.Rows[dataGridView1.Rows.Add()].Tag = StaticHelper.BinaryDeserialize(row.rowtag);
                    foreach (var cell in lamps.Where(p => p.modeltype == CULAMPSMODELTYPE.cell))
                    {
                        var c = dataGridView1.Rows[cell.rowindex].Cells[cell.columnIndex];
                        c.Value = dataGridView1.Columns[cell.columnIndex].HeaderText == "图例" ? StaticHelper.BinaryDeserialize(cell.cellImage) : cell.cellValue;
                        c.Tag = StaticHelper.BinaryDeserialize(cell.cellTag);
                    }
                }
            }
            isChange = isexists = false;
            btn_update.BackColor = this.BackColor;
        }

        /// <summary>
        /// Stores the grid under LampsKey: one LampsModel per column (header, "image" for 图例 and
        /// "string" otherwise, index, tag), one per row and one per cell, the 图例 value going into
        /// cellImage. IsSave reports saved afterwards.
        /// </summary>
        private void Save()
        {
            var list = new List<LampsModel>();
            foreach (DataGridViewColumn column in dataGridView1.Columns)
                list.Add(new LampsModel(LampsKey, column.HeaderText, column.HeaderText == "图例" ? "image" : "string", column.Index, StaticHelper.BinarySerialize(column.Tag)));
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                list.Add(new LampsModel(LampsKey, row.Index, StaticHelper.BinarySerialize(row.Tag)));
                foreach (DataGridViewColumn column in dataGridView1.Columns)
                {
                    var model = new LampsModel(LampsKey, row.Index, column.Index, null, null, StaticHelper.BinarySerialize(row.Cells[column.Index].Tag));
                    if (column.HeaderText == "图例")
                        model.cellImage = StaticHelper.BinarySerialize(row.Cells[column.Index].Value);
                    else
                        model.cellValue = row.Cells[column.Index].Value;
                    list.Add(model);
                }
            }
            BllInstance.Lampsbll.Fill(list);
            isChange = isexists = false;
            btn_update.BackColor = this.BackColor;
        }

        private void btn_update_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void 读取表单ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DBFunction.func_SendCommand(GetTable, "ReadCADTable", this.ParentForm, true, true, true, null);
        }

        /// <summary>
        /// The table read from the drawing comes back off the UI thread; GetTableMethod fills the
        /// grid on it.
        /// </summary>
        private void GetTable(object obj)
        {
            this.BeginInvoke(new GetTableDelegate(GetTableMethod), new object[] { obj });
        }

        /// <summary>
        /// Makes this panel's grid the target of the drawing's picks and gives it the focus.
        /// </summary>
        public void FocusDGV()
        {
            BasicCADFunc.SetForm(this.ParentForm);
            SetControl();
            dataGridView1.Focus();
        }

        /// <summary>
        /// Asks the drawing for a count pick into this panel, passing the selected row's 距地高度 as
        /// the height. TempForm tells BasicCADFunc that the editing box keeps its results as a
        /// plain dictionary, as this panel's cells do.
        /// </summary>
        private void SetSelectMessage()
        {
            string heightstr = "";
            if (dataGridView1.SelectedCells.Count > 0 && dataGridView1.Columns.Contains("距地高度"))
            {
                var height = dataGridView1.Rows[dataGridView1.SelectedCells[0].RowIndex].Cells["距地高度"].Value;
                heightstr = height == null ? "" : height.ToString().Trim();
            }
            BasicCADFunc.TempForm = "弱电灯具计算窗口";
            BasicCADFunc.SetForm(this.ParentForm);
            SetControl();
            DBFunction.func_SendCommand(BasicCADFunc.action, "GetCount", this.ParentForm, true, true, true, new object[] { null, null, null, heightstr });
        }

        /// <summary>
        /// When the cell editor hides, its handlers are detached and its Tag goes back to the
        /// current cell.
        /// </summary>
        private void editControl_VisibleChanged(object sender, EventArgs e)
        {
            if (editControl != null && !editControl.Visible)
            {
                editControl.KeyPress -= new KeyPressEventHandler(editControl_KeyPress);
                editControl.KeyDown -= new KeyEventHandler(editControl_KeyDown);
                editControl.VisibleChanged -= new EventHandler(editControl_VisibleChanged);
                dataGridView1.CurrentCell.Tag = editControl.Tag;
                editControl.Tag = null;
                editControl = null;
            }
        }

        /// <summary>
        /// Attached and detached with the other editor handlers; it takes no action.
        /// </summary>
        private void editControl_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// While a cell is edited, F2 picks entities into the editor.
        /// </summary>
        private void editControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                e.Handled = true;
                Func_Click();
            }
        }

        /// <summary>
        /// Writes the combo box text into the header of the column kept in its Tag (full-width
        /// brackets made ASCII) when flag is true, then removes the box.
        /// </summary>
        private void RemoveComBoBox(bool flag)
        {
            if (cmb != null)
            {
                var columnIndex = (int)cmb.Tag;
                if (flag)
                    dataGridView1.Columns[columnIndex].HeaderText = cmb.Text.Replace("【", "[").Replace("】", "]").Replace("（", "(").Replace("）", ")");
                // A column renamed to a header without 层 (设备名称, 型号规格, 距地高度) is no floor: the
                // layer 添加列 gave it goes, as the tables count a column with a layer as a floor.
                if (flag && !cmb.Text.Contains("层")) dataGridView1.Columns[columnIndex].Tag = null;
                // Under Mono a removed box keeps the focus, its keys and a later focus loss, which
                // removed the next header's box: the handlers go, and the keyboard goes back to the grid.
                cmb.LostFocus -= cmb_LostFocus;
                cmb.KeyDown -= cmb_KeyDown;
                if (cmb.Focused) dataGridView1.Focus();
                this.Controls.Remove(cmb);
                cmb.Dispose();
                cmb = null;
            }
        }

        /// <summary>
        /// Enter writes the chosen height into the cell, as losing focus does.
        /// </summary>
        private void cmb_height_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) removeCombobox_Height();
        }

        /// <summary>
        /// Index of the first row of the block of empty rows at the bottom of the grid: rows 0-4
        /// with only rows 0-2 filled give 3, all rows empty give 0, no rows give -1.
        /// </summary>
        private int GetLastRowIndex()
        {
            int last = dataGridView1.Rows.Count == 0 ? -1 : dataGridView1.Rows.Count;
            for (int row = dataGridView1.Rows.Count - 1; row >= 0; row--)
            {
                foreach (DataGridViewColumn col in dataGridView1.Columns)
                {
                    var value = dataGridView1.Rows[row].Cells[col.Index].Value;
                    if (value != null && !string.IsNullOrEmpty(value.ToString().Trim())) return last;
                }
                last = row;
            }
            return last;
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            SetControl();
        }
        private void SetControl()
        {
            // Passes the SystemModel whose ID equals systemid, or null when none matches, under
            // the key "SystemModel", then gives BasicCADFunc the editing box if one has been shown
            // and the grid otherwise.
            string classname = "SystemModel";
            BasicCADFunc.SetData(classname, allsystemlist.FirstOrDefault(predicate => predicate.ID == systemid));
            if (editControl != null)
            {
                BasicCADFunc.SetControl(editControl);
            }
            else
            {
                BasicCADFunc.SetControl(dataGridView1);
            }
        }
    }
}
