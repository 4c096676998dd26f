/*
 * Handles the reconciliation screen's main actions: a tree of work systems, a calculation-sheet
 * grid for the selected system, and a menu action that pushes confirmed quantities into the
 * calculation sheets. The confirm action collects the distinct selected rows of the reconciliation
 * grid and fills any empty confirmed quantity from the summed quantity. It then works out, per
 * row, the change from the engineering quantity to the confirmed quantity, stops if any row
 * contains a switchbox, passes the prepared tuples to the Frm_ConfigCalc dialog, and refreshes the
 * sums only on OK. AddSystem inserts a tree node ordered by orderID, rebuilds the calculation
 * grid, then calls LoadNode, which highlights the selected node and loads its grids. The Load
 * handler reads the quota type, fills the column-name, read-only and header-colour dictionaries,
 * and stores in each shared menu item's Tag the grid it acts on.
 */
using CADLocation;
using EnumCollection;
using Jalrelio.Windows.Messaging;
using NPOI.SS.Formula;
using NPOI.SS.Formula.Functions;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Caching;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
	public partial class DefineForm : UserControl
	{
		#region 菜单-对账分析-工程量mod-调整到计算式
		/// <summary>
		/// 菜单-对账分析-工程量mod-调整到计算式
		/// </summary>
		private void 确认工程量一键调整到计算式ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Holds each selected row index once, because several selected cells can belong to the
			// same row.
			List<int> selectrowindexlist = new List<int>();

			// Nothing to do when the grid is unbound or has no selected cells.
			if (dgv_对账分析表.DataSource == null || dgv_对账分析表.SelectedCells.Count == 0) return;

			// The `as` cast gives null when the DataSource is not a BindingList<SummaryModel>, and
			// the handler then exits.
			var dgvrelation = dgv_对账分析表.DataSource as BindingList<SummaryModel>;
			if (dgvrelation == null) return;
			//操作1：把选中项的空‘确认工程量’生成为‘汇总工程量’
			bool isupdate = false;
			foreach (DataGridViewCell cell in dgv_对账分析表.SelectedCells)
			{
				// Skips rows already counted, so selecting three cells in one row adds that row
				// only once.
				if (selectrowindexlist.Exists(s => s == cell.RowIndex))
					continue;
				selectrowindexlist.Add(cell.RowIndex);
				// Only empty confirmed quantities are filled; a confirmed quantity already entered
				// is kept as it is.
				if (string.IsNullOrEmpty(dgvrelation[cell.RowIndex].confirmationsquantity))
				{
					isupdate = true;
					dgvrelation[cell.RowIndex].confirmationsquantity = dgvrelation[cell.RowIndex].summaryquantity;
				}
			}
			// After a fill, the grid is redrawn and the previously touched rows are reselected as
			// whole rows, so the selection survives the refresh.
			if (isupdate)
			{
				dgv_对账分析表.Refresh();
				dgv_对账分析表.ClearSelection();
				foreach (var rowindex in selectrowindexlist)
				{
					dgv_对账分析表.Rows[rowindex].Selected = true;
				}
			}
			//操作2：弹出提示框，提示用户确认。
			//获取更改后的对账分析数据，计算出差量
			var updatecalclistall = new List<Tuple<string, double, double>>();
			// These values are shared across iterations. A failed TryParse sets its out value to
			// 0, which is how empty text counts as 0. Example: confirmed "12.5" with engineering
			// "10" gives (ID, 2.5, 12.5). Confirmed "" with engineering "4" gives (ID, -4, 0).
			double confirmationsquantity = 0;
			double engineeringquantity = 0;
			foreach (var rowindex in selectrowindexlist)
			{
				var summarymodel = dgvrelation[rowindex];
				//空 按0计算
				if (double.TryParse(summarymodel.confirmationsquantity, out confirmationsquantity))
				{
					//空 按0计算
					if (double.TryParse(summarymodel.engineeringquantity, out engineeringquantity))
						updatecalclistall.Add(Tuple.Create(summarymodel.ID, confirmationsquantity - engineeringquantity, confirmationsquantity));
					else //空 按0计算
						updatecalclistall.Add(Tuple.Create(summarymodel.ID, confirmationsquantity, confirmationsquantity));
				}
				else
				{
					//空 按0计算
					if (double.TryParse(summarymodel.engineeringquantity, out engineeringquantity))
						updatecalclistall.Add(Tuple.Create(summarymodel.ID, 0 - engineeringquantity, confirmationsquantity));
					else //空 按0计算
						updatecalclistall.Add(Tuple.Create(summarymodel.ID, 0.0, 0.0));
				}
			}
			//数据加载
			var summarymodellistall = new List<Tuple<string, string, double, double, List<string>, List<SumResultModel>>>();
			//操作
			foreach (var updatecalc in updatecalclistall)
			{
				// Finds the row by ID again. If IDs repeat, the first match wins.
				var summarymodel = dgvrelation.FirstOrDefault(s => s.ID == updatecalc.Item1);

				//规则：禁止确认配电箱工程量
				foreach (var resultmodel in summarymodel.sumresultlist)
				{
					// A single switchbox result in any selected row cancels the whole action
					// before the dialog opens. Confirmed quantities filled in the first step
					// remain in the grid.
					if (resultmodel.Type == "配电箱")
					{ NoticeBox.ShowBox("配电箱不能进行确认工程量操作！"); return; }
				}
				// Tuple order is name, data type, change (confirmed minus engineering), confirmed
				// quantity, data-source IDs and sum results. Frm_ConfigCalc receives the data in
				// this order.
				summarymodellistall.Add(Tuple.Create(summarymodel.summaryname, summarymodel.datatype, updatecalc.Item2, updatecalc.Item3, summarymodel.datasourceidlist, summarymodel.sumresultlist));
			}
			//弹窗-操作 - 层级弹框 -准备好的数据作为参数传入
			var form = new Frm_ConfigCalc(summarymodellistall);
			// The dialog is modal, so the refresh below waits until it closes.
			var dialogresult = form.ShowDialog();
			form.Dispose();
			// Cancel or close skips RefreshSum, and the grid keeps the values filled in above.
			if (dialogresult != System.Windows.Forms.DialogResult.OK) return;
			//数据操作2 - 刷新本界面
			RefreshSum();
		}
		#endregion

		#region 菜单事件
		/// <summary>
		/// 菜单-修改名称
		/// </summary>
		private void 修改系统名称ToolStripMenuItem_Click(object sender, EventArgs e)
		{

		}


		#endregion
		/// <summary>
		/// 关联树中的按钮事件点击
		/// </summary>
		private void toolStripItem_Click(object sender, EventArgs e)
		{
			// Each dynamically added menu item carries the SystemModel it adds in its Tag.
			var toolStripItemTemp = sender as ToolStripMenuItem;
			AddSystem(toolStripItemTemp.Tag as SystemModel);
		}

		/// <summary>
		/// 加载关联树
		/// </summary>
		public void LoadNode()
		{
			// Resets every node's colour first, so only the node chosen below ends up yellow.
			treeView1.Nodes[0].BackColor = DefaultBackColor;
			foreach (TreeNode item in treeView1.Nodes[0].Nodes)
			{
				item.BackColor = DefaultBackColor;
			}
			//如果还没有选中过节点，且第一个子节点有内容，默认选中第一个子节点
			if (treeView1.SelectedNode == null)
			{
				// With no selection yet, the first child becomes the default. An empty tree leaves
				// nothing selected, and nothing loads.
				if (treeView1.Nodes[0].Nodes.Count > 0)
					treeView1.SelectedNode = treeView1.Nodes[0].Nodes[0];
			}
			TreeNode nodetemp = treeView1.SelectedNode;
			if (nodetemp != null)
			{
				nodetemp.BackColor = Color.Yellow;
				// Grids load only for nodes tagged with a SystemModel. The grid is loaded, both
				// grids are styled, and then ReadAndResetGuid runs, in that order.
				if (nodetemp.Tag is SystemModel ss)
				{
					LoadDGV(ss);
					SetCss(dgv_计算式表);
					SetCss(dgv_分系统明细表);
					ReadAndResetGuid();
				}
			}
		}
		#region 添加系统(冗余解耦版) 增加大系统  - 增加小系统 - 通用：
		/// <summary>
		/// 增加修改系统-(修改后，冗余参数解耦解读的对账分析中系统名称引用问题-需要直接更改对账分析中名称引用)
		/// </summary>
		/// <param name="model"></param>
		public void AddSystem(SystemModel model, bool isopen = true)
		{
			TreeNode node = new TreeNode();
			node.Name = model.name;
			node.Text = model.name;
			node.Tag = model;
			node.ContextMenuStrip = ContextMenu_系统树子节点;

			// Names are unique in the tree. An existing name adds nothing and only sends the
			// message when isopen is true.
			foreach (TreeNode item in treeView1.Nodes["分部系统"].Nodes)
			{
				if (item.Text == node.Text)
				{
					if (isopen) messenger.Send(new Message<SystemModel>(node.Tag as SystemModel), "AddBigSystem");
					return;
				}
			}
			var have = false;
			foreach (TreeNode item in treeView1.Nodes["分部系统"].Nodes)
			{
				var t = item.Tag as SystemModel;
				var id = t.orderID;
				// Inserts before the first node with a larger orderID. With orders 1, 3, 5, a new
				// 4 goes before 5, and an equal orderID goes after the existing node. If no node
				// is larger, the node is appended.
				if (model.orderID < id)
				{
					treeView1.Nodes["分部系统"].Nodes.Insert(item.Index, node);
					have = true;
					break;
				}
			}
			if (!have)
				treeView1.Nodes["分部系统"].Nodes.Add(node);
			SaveSystemOrder();
			// Unbinding comes first, because WinForms throws InvalidOperationException when rows
			// are cleared on a data-bound grid.
			if (dgv_计算式表.DataSource != null) dgv_计算式表.DataSource = null;
			if (dgv_计算式表.RowCount > 0) dgv_计算式表.Rows.Clear();
			if (dgv_计算式表.ColumnCount > 0) dgv_计算式表.Columns.Clear();
			//增加填充数据
			DataTable dt = new DataTable();
			// The new sheet starts with a row holding the system name, then one blank row.
			AddColumns(dt);

			var dc = dt.NewRow();
			dc["名称"] = model.name;
			dc["type"] = typeof(string);
			dt.Rows.Add(dc);

			dt.Rows.Add(dt.NewRow());
			dgv_计算式表.DataSource = dt;
			// The type and model columns stay in the table but are hidden from the user.
			dgv_计算式表.Columns["type"].Visible = false;
			dgv_计算式表.Columns["model"].Visible = false;
			AddEmpty(dgv_计算式表, model);//需要在这之前

			foreach (TreeNode item in treeView1.Nodes[0].Nodes)
			{
				item.BackColor = DefaultBackColor;
			}
			// Selecting the new node and calling LoadNode highlights it and loads its grids.
			treeView1.SelectedNode = node;
			LoadNode();
			if (isopen) messenger.Send(new Message<SystemModel>(node.Tag as SystemModel), "AddBigSystem");
		}
		#endregion

		private void DefineForm_Load(object sender, EventArgs e)
		{
			// "13" is the fallback when the dictionary entry is missing or its value is null.
			quotatype = "13";
			//读取配置文件 ，获取定额类型
			var dicmodel = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
			if (dicmodel != null)
			{
				var val = dicmodel.value.ToObject();
				if (val != null)
					quotatype = val.ToString();
			}

			// The menu caption includes the quota type read above.
			清空所有手选编码ToolStripMenuItem.Text = string.Format("清空所有{0}定额的手选编码", quotatype);
			//加载展示名称字典
			InitDics();
			InitEvent();
			GetTextureList();
			GetSpecificationsList();

			// Selects every tab page once before returning to the first, so each page has been
			// shown once; so are the bid-section pages while their tab shows.
			foreach (TabPage item in tabControl1.TabPages)
				tabControl1.SelectedTab = item;
			foreach (TabPage item in tabControl_分标段.TabPages)
				tabControl_分标段.SelectedTab = item;
			tabControl_分标段.SelectedIndex = 0;
			tabControl1.SelectedIndex = 0;
			// A tree loaded before the pages were first shown (a file opened at start) loads its
			// grids again, as the first showing makes the grids build their columns anew.
			LoadNode();
			LoadToolStripMenuItem();
			//注册大系统名称关联更改通知
			RegisterMessage();
			// The chained assignment gives the root node and the empty tree area the same menu.
			treeView1.Nodes["分部系统"].ContextMenuStrip = treeView1.ContextMenuStrip = ContextMenu_系统树根节点;
			//设置小系统的右键菜单事件
			foreach (TreeNode node in treeView1.Nodes["分部系统"].Nodes)
			{
				node.ContextMenuStrip = ContextMenu_系统树子节点;
			}

			timer_自动备份.Start();

			// Handlers shared by several menu items read the target grid from Tag, so each item
			// here is bound to its own grid.
			合并汇总ToolStripMenuItem.Tag = dgv_汇总表;
			合并汇总ToolStripMenuItem1.Tag = dgv_对账分析表;

			取消合并汇总ToolStripMenuItem.Tag = dgv_汇总表;
			取消合并汇总ToolStripMenuItem1.Tag = dgv_对账分析表;

			查询数据源ToolStripMenuItem.Tag = dgv_汇总表;
			查询数据源ToolStripMenuItem1.Tag = dgv_对账分析表;
			查询数据源ToolStripMenuItem2.Tag = dgv_未计部分汇总表;


			合并大系统汇总ToolStripMenuItem.Tag = dgv_汇总表;
			合并大系统汇总ToolStripMenuItem1.Tag = dgv_对账分析表;
			调整大系统顺序ToolStripMenuItem.Tag = dgv_汇总表;
			调整大系统顺序1ToolStripMenuItem.Tag = dgv_对账分析表;
			bt_ToUp.Tag = dgv_汇总表;
			bt_ToUp1.Tag = dgv_对账分析表;

			bt_ToDown.Tag = dgv_汇总表;
			bt_ToDown1.Tag = dgv_对账分析表;
			分标段1ToolStripMenuItem.Tag = dgv_汇总表;
			分标段2ToolStripMenuItem.Tag = dgv_汇总表;
			分标段3ToolStripMenuItem.Tag = dgv_汇总表;
			// The segment-3 item gets the same Tag twice; the second assignment changes nothing.
			分标段3ToolStripMenuItem.Tag = dgv_汇总表;
			只计配管强电弱电ToolStripMenuItem.Tag = dgv_计算式表;
			只计配线强电弱电ToolStripMenuItem.Tag = dgv_计算式表;
			取消只计配管配线强电弱电ToolStripMenuItem.Tag = dgv_计算式表;

			//不计工程量
			此项不计ToolStripMenuItem.Tag = dgv_计算式表;
			取消此项不计ToolStripMenuItem.Tag = dgv_计算式表;

			// In debug mode, the manual code-selection items are hidden.
			if (StaticHelper.debug)
			{
				toolStripMenuItem6.Visible = 选择编码ToolStripMenuItem.Visible = 删除选中编码ToolStripMenuItem.Visible = 清空所有手选编码ToolStripMenuItem.Visible = false;
			}
		}
		/// <summary>
		/// 初始化字典
		/// </summary>
		private void InitDics()
		{
			//字段名和展示名称字典
			foreach (var item in new[] { dgv_汇总表, dgv_未计部分汇总表, dgv_分标段1, dgv_分标段2, dgv_分标段3, dgv_分标段汇总表 })
			{
				// The ContainsKey guards keep these entries from being added twice.
				if (!showcolumnnameDics.ContainsKey(item.Name))
				{
					// Field names listed in display order for the summary and segment grids.
					showcolumnnameDics.Add(item.Name, "summaryname,summaryquantity,showmsg,remark".Split(',').ToList());
				}
			}
			if (!showcolumnnameDics.ContainsKey(dgv_对账分析表.Name))
				showcolumnnameDics.Add(dgv_对账分析表.Name, "orderid,summaryname,reconciliationsquantity,reconciliationotherorderid,reconciliationothername,reconciliationothersquantity,differencesquantity,differencesquantitypercentage,confirmationsquantity,showmsg,remark".Split(',').ToList());

			// Maps each field name to the header text shown to the user.
			if (!updatecolumnnameDics.ContainsKey("code")) updatecolumnnameDics.Add("code", "编码");
			if (!updatecolumnnameDics.ContainsKey("summaryname")) updatecolumnnameDics.Add("summaryname", "工程名称");
			if (!updatecolumnnameDics.ContainsKey("summaryquantity")) updatecolumnnameDics.Add("summaryquantity", "汇总工程量");
			if (!updatecolumnnameDics.ContainsKey("price")) updatecolumnnameDics.Add("price", "单价");
			if (!updatecolumnnameDics.ContainsKey("remark")) updatecolumnnameDics.Add("remark", "备注");
			if (!updatecolumnnameDics.ContainsKey("showmsg")) updatecolumnnameDics.Add("showmsg", "展示信息");

			if (!updatecolumnnameDics.ContainsKey("orderid")) updatecolumnnameDics.Add("orderid", "序号");
			if (!updatecolumnnameDics.ContainsKey("reconciliationsquantity")) updatecolumnnameDics.Add("reconciliationsquantity", "工程量");
			if (!updatecolumnnameDics.ContainsKey("reconciliationotherorderid")) updatecolumnnameDics.Add("reconciliationotherorderid", "B单位序号");
			if (!updatecolumnnameDics.ContainsKey("reconciliationothername")) updatecolumnnameDics.Add("reconciliationothername", "B单位工程名称");
			if (!updatecolumnnameDics.ContainsKey("reconciliationothersquantity")) updatecolumnnameDics.Add("reconciliationothersquantity", "B单位工程量");
			if (!updatecolumnnameDics.ContainsKey("differencesquantity")) updatecolumnnameDics.Add("differencesquantity", "差量");
			if (!updatecolumnnameDics.ContainsKey("differencesquantitypercentage")) updatecolumnnameDics.Add("differencesquantitypercentage", "差量百分比");
			if (!updatecolumnnameDics.ContainsKey("confirmationsquantity")) updatecolumnnameDics.Add("confirmationsquantity", "确认工程量");


			//不可修改
			if (!prohibitionofmodificationnameDics.ContainsKey(dgv_汇总表.Name))
			{
				// Fields that cannot be edited in the summary grid; the lists below do the same
				// for the other grids.
				prohibitionofmodificationnameDics.Add(dgv_汇总表.Name, new List<string>());
				prohibitionofmodificationnameDics[dgv_汇总表.Name].AddRange("code,summaryquantity,price,showmsg".Split(',').ToList());
			}
			if (!prohibitionofmodificationnameDics.ContainsKey(dgv_未计部分汇总表.Name))
			{
				prohibitionofmodificationnameDics.Add(dgv_未计部分汇总表.Name, new List<string>());
				prohibitionofmodificationnameDics[dgv_未计部分汇总表.Name].AddRange("code,summaryquantity,price,showmsg".Split(',').ToList());
			}
			foreach (var item in new[] { dgv_分标段1, dgv_分标段2, dgv_分标段3, dgv_分标段汇总表 })
			{
				if (!prohibitionofmodificationnameDics.ContainsKey(item.Name))
				{
					prohibitionofmodificationnameDics.Add(item.Name, new List<string>());
					prohibitionofmodificationnameDics[item.Name].AddRange("code,summaryquantity,price,showmsg".Split(',').ToList());
				}
			}
			//不可修改
			if (!prohibitionofmodificationnameDics.ContainsKey(dgv_对账分析表.Name))
			{
				prohibitionofmodificationnameDics.Add(dgv_对账分析表.Name, new List<string>());
				// In the reconciliation grid, the user may edit the confirmed quantity and the
				// other party's name and quantity, but not the computed differences.
				prohibitionofmodificationnameDics[dgv_对账分析表.Name].AddRange("orderid,summaryquantity,reconciliationotherorderid,differencesquantity,differencesquantitypercentage,showmsg".Split(',').ToList());
			}
			//字段名和颜色字典
			//特殊列不可写 颜色定义-范本是class上有定义可修改属性，再由此进行着色，因此不在方法中，改到事件中
			if (!columnheaderbackcolorDics.ContainsKey(dgv_对账分析表.Name)) columnheaderbackcolorDics.Add(dgv_对账分析表.Name, new Dictionary<string, Color>());
			// Header colours are keyed by grid name, then by field name, and are set only for the
			// reconciliation grid.
			columnheaderbackcolorDics[dgv_对账分析表.Name].Add("orderid", Color.Red);
			columnheaderbackcolorDics[dgv_对账分析表.Name].Add("summaryname", Color.Red);
			columnheaderbackcolorDics[dgv_对账分析表.Name].Add("reconciliationsquantity", Color.Red);

			//特殊列可写
			columnheaderbackcolorDics[dgv_对账分析表.Name].Add("reconciliationotherorderid", Color.Yellow);
			columnheaderbackcolorDics[dgv_对账分析表.Name].Add("reconciliationothername", Color.Yellow);
			columnheaderbackcolorDics[dgv_对账分析表.Name].Add("reconciliationothersquantity", Color.Yellow);

		}
	}
}
