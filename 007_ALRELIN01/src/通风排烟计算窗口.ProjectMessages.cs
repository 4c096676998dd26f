/*
 * Keeps the project drop-down in step with project Copy, Update and Delete messages, and closes
 * the window when a close message carries this window's path. It also holds the small predicates
 * and selectors that the window's LINQ queries use over textures, specifications, cached results
 * and data rows, most of them tied to the current system, project or texture selection. Every
 * project change clears the cached tables and unbinds the calculation grid, so no rows from the
 * previous project stay on screen. Specifications is a plain holder for one system and project
 * specification row with its calculation value.
 */
using CADLocation;
using Jalrelio;
using Jalrelio.Windows;
using Jalrelio.Windows.Messaging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
public partial class 通风排烟计算窗口 : Form, IMessageFilter
	{
		/// <summary>
		/// Content[0] is the action and Content[1] is the project name; an unknown action changes
		/// no items but still runs the reselect and reset steps at the end.
		/// </summary>
		private void MarkTabelEventAction(Message<string[]> strs)
		{
			string projectName = strs.Content[1];
			string action = strs.Content[0];
			switch (action)
			{
				case "Copy":
					if (!this.com_Enam_Ele.Items.Contains(projectName))
					{
						this.com_Enam_Ele.Items.Add(projectName);
					}
					break;
				case "Update":
					// Update treats the currently shown text as the old name: it is removed before
					// the new name is added, so a rename leaves a single entry.
					this.com_Enam_Ele.Items.Remove(this.com_Enam_Ele.Text);
					if (!this.com_Enam_Ele.Items.Contains(projectName))
					{
						this.com_Enam_Ele.Items.Add(projectName);
					}
					break;
				case "Delete":
					if (this.com_Enam_Ele.Items.Contains(projectName))
					{
						if (this.com_Enam_Ele.Text == projectName)
						{
							this.com_Enam_Ele.Text = string.Empty;
						}
						this.com_Enam_Ele.Items.Remove(projectName);
					}
					break;
			}
			// After any action the last item is selected, so a newly added or renamed project
			// becomes current; an empty list keeps no selection.
			if (this.com_Enam_Ele.Items.Count > 0)
			{
				this.com_Enam_Ele.SelectedIndex = this.com_Enam_Ele.Items.Count - 1;
			}
			// The cached tables and the grid binding belong to the previous project and are
			// dropped so they are rebuilt for the new selection.
			this.tables.Clear();
			if (this.dgv_Calc.DataSource != null)
			{
				this.dgv_Calc.DataSource = null;
			}
		}

		private void SelectMarkTableAction(Message<string> path)
		{
			// Only the window opened for that path reacts; other windows ignore the message.
			if (instancePath != path.Content)
			{
				return;
			}
			// The closing handler is detached first, so this close skips that handler's logic.
			FormClosing -= new FormClosingEventHandler(this.通风排烟计算窗口_FormClosing);
			Close();
		}

		private bool IsCurrentSystemProjectResult(KeyValuePair<string, List<DBResult>> predicate)
		{
			// Cached results are keyed by system text followed by project text, e.g. system "S1"
			// and project "P2" match the key "S1P2".
			return predicate.Key == this.com_St_Ele.Text + this.com_Enam_Ele.Text;
		}

		private static string GetWaterModelID(WaterModel model)
		{
			return model.ID;
		}

		private bool IsSelectedTextureName(string predicate)
		{
			return predicate == this.selectedTexture.name;
		}

		private static DataRow SelectRow(DataRow row)
		{
			return row;
		}

		/// <summary>
		/// 通过材质ID和规格名称判断
		/// </summary>
		private bool IsSelectedSpecification(SpecificationsModel predicate)
		{
			return predicate.TextureID == this.selectedTexture.ID && predicate.name == this.thisselectedSpecificationsname;
		}

		private bool IsSelectedNodeTextureName(string predicate)
		{
			// The selected tree node must exist and carry a TextureModel in its Tag; otherwise
			// this throws.
			return predicate == (this.treeview_texture.SelectedNode.Tag as TextureModel).name;
		}

		private static bool HasCalc(Specifications predicate)
		{
			return !predicate.CalcIsNull();
		}

		private bool EqualsSelectedTextureName(string predicate)
		{
			return predicate == this.selectedTexture.name;
		}

		private bool IsCurrentProjectSpecifications(Specifications predicate)
		{
			// The system drop-down's selected item must be a SystemModel; the match needs both its
			// ID and the project text.
			return predicate.systemid == (this.com_St_Ele.SelectedItem as SystemModel).ID && predicate.projectname == this.com_Enam_Ele.Text;
		}

		private bool IsSelectedTextureSpecifications(SpecificationsModel predicate)
		{
			return predicate.TextureID == this.selectedTexture.ID;
		}

		private bool BelongsToSelectedTexture(SpecificationsModel predicate)
		{
			return predicate.TextureID == this.selectedTexture.ID;
		}

		private static int GetTypeOrderID(TextureModel predicate)
		{
			return predicate.typeorderid;
		}

		private static string GetTextureType(TextureModel predicate)
		{
			return predicate.textureType;
		}

		private static int? GetOrderID(TextureModel predicate)
		{
			return predicate.orderID;
		}

		private static int GetRowCount(KeyValuePair<TextureModel, DataView> predicate)
		{
			return predicate.Value.Table.Rows.Count;
		}

		private static bool HasModel(DataRow predicate)
		{
			// DBNull.Value is not null but gives an empty string, so rows whose model cell is
			// DBNull or blank are excluded.
			return predicate["model"] != null && !string.IsNullOrEmpty(predicate["model"].ToString());
		}

		private void hideProgressBarAction(object sender, EventArgs e)
		{
			// The half-second pause blocks the UI thread before the bar is hidden.
			Thread.Sleep(500);
			this.progressBar1.Visible = false;
		}

		private void DataViewControlPropertySelectedCellValueChanged(object sender, EventArgs e)
		{
			if (this.dgv_Calc.SelectedCells.Count > 0)
			{
				// Only the first selected cell is recorded, as [row index, column index, cell
				// value, value of column 0 in that row].
				this.SelectedCell = new object[]
				{
					this.dgv_Calc.SelectedCells[0].RowIndex,
					this.dgv_Calc.SelectedCells[0].ColumnIndex,
					this.dgv_Calc.SelectedCells[0].Value,
					this.dgv_Calc.Rows[this.dgv_Calc.SelectedCells[0].RowIndex].Cells[0].Value
				};
			}
		}

		public partial class Specifications
		{
			public Specifications(string systemid, string projectname, string specifications, object calc)
			{
				this.m_systemid = systemid;
				this.m_projectname = projectname;
				this.m_specifications = specifications;
				this.m_calc = calc;
			}

			private string m_systemid;

			private string m_projectname;

			private string m_specifications;

			private object m_calc;

			public string systemid
			{
				get
				{
					return this.m_systemid;
				}
				set
				{
					this.m_systemid = value;
				}
			}

			public string projectname
			{
				get
				{
					return this.m_projectname;
				}
				set
				{
					this.m_projectname = value;
				}
			}

			public string specifications
			{
				get
				{
					return this.m_specifications;
				}
				set
				{
					this.m_specifications = value;
				}
			}

			public object calc
			{
				get
				{
					return this.m_calc;
				}
				set
				{
					this.m_calc = value;
				}
			}
		}
	}
}
