/*
 * Shows circuits found in a CAD drawing in a grid that is rebuilt from scratch on each AddData
 * call, one row per result with the result object kept in the row's Tag. The right-click menu's
 * clear command deletes the polylines held in oldlines from the drawing and empties that list. The
 * form also answers COM message-filter callbacks, so calls that AutoCAD's COM interface rejects or
 * delays are retried instead of failing at once.
 */
using AutoCAD;
using CADLocation;
using Jalrelio;
using Jalrelio.Windows;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
public class 识别结果 : Form, IMessageFilter
	{
		private DataGridView dgv;

		private List<AcadLWPolyline> oldlines;

		private System.ComponentModel.IContainer components;

		private ContextMenuStrip contextMenuStrip1;

		private ToolStripMenuItem 清除ToolStripMenuItem;

		[DllImport("ole32.dll")]
		private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

		/// <summary>
		/// Builds the context menu and registers the form as the thread's COM message filter; the
		/// grid comes with the first AddData.
		/// </summary>
		public 识别结果()
		{
			InitializeComponent();
			CoRegisterMessageFilter(this, out IMessageFilter oldFilter);
			FormClosed += (s, e) => CoRegisterMessageFilter(oldFilter, out _);
		}

		/// <summary>
		/// Fills only the 回路编号, 回路名称 and 序号 cells, the first two blank and 序号 counting from 0, e.g.
		/// three results give rows numbered 0, 1 and 2; length, route and formula stay empty.
		/// </summary>
		public void AddData(List<DetectedResult> results)
		{
			if (this.dgv != null)
			{
				this.dgv.CellMouseDoubleClick -= new DataGridViewCellMouseEventHandler(this.dgv_CellMouseDoubleClick);
				Controls.Remove(this.dgv);
				this.dgv.Dispose();
				this.dgv = null;
			}
			AddDataGridView();
			int index = 0;
			using (List<DetectedResult>.Enumerator enumerator = results.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					DetectedResult result = enumerator.Current;
					// Rows.Add returns the new row's index, which is used to attach the
					// DetectedResult to that row.
					int rowIndex = this.dgv.Rows.Add(new object[]
					{
						"",
						"",
						index++
					});
					this.dgv.Rows[rowIndex].Tag = result;
				}
			}
		}

		private void AddDataGridView()
		{
			if (this.dgv != null)
			{
				// The handler is detached before removal, so the discarded grid can no longer call
				// into this form.
				this.dgv.CellMouseDoubleClick -= new DataGridViewCellMouseEventHandler(this.dgv_CellMouseDoubleClick);
				Controls.Remove(this.dgv);
				this.dgv = null;
			}
			this.dgv = new DataGridView();
			// Column order matters: AddData fills cells by position, so its three values land in
			// the first three columns.
			var dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			var dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
			var dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
			var dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
			var dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
			var dataGridViewTextBoxColumn6 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn.HeaderText = "回路编号";
            dataGridViewTextBoxColumn.Name = "回路编号";
            dataGridViewTextBoxColumn2.HeaderText = "回路名称";
            dataGridViewTextBoxColumn2.Name = "回路名称";
            dataGridViewTextBoxColumn3.HeaderText = "序号";
            dataGridViewTextBoxColumn3.Name = "序号";
            dataGridViewTextBoxColumn3.Width = 50;
            dataGridViewTextBoxColumn4.HeaderText = "长度";
            dataGridViewTextBoxColumn4.Name = "长度";
            dataGridViewTextBoxColumn4.Width = 50;
            dataGridViewTextBoxColumn5.HeaderText = "线路走向";
            dataGridViewTextBoxColumn5.Name = "线路走向";
            dataGridViewTextBoxColumn5.Width = 150;
            dataGridViewTextBoxColumn6.HeaderText = "计算式";
            dataGridViewTextBoxColumn6.Name = "计算式";
            dataGridViewTextBoxColumn6.Width = 280;
            dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToDeleteRows = false;
            this.dgv.AllowUserToResizeColumns = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.BackgroundColor = SystemColors.ButtonHighlight;
            this.dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv.Columns.AddRange(new DataGridViewColumn[]
			{
				dataGridViewTextBoxColumn,
				dataGridViewTextBoxColumn2,
				dataGridViewTextBoxColumn3,
				dataGridViewTextBoxColumn4,
				dataGridViewTextBoxColumn5,
				dataGridViewTextBoxColumn6
			});
            // With Fill docking the grid takes the whole client area; the Location and Size below
            // are overridden by docking.
            dgv.Dock = DockStyle.Fill;
            this.dgv.Location = new Point(0, 0);
            this.dgv.Name = "DefineDgv";
            this.dgv.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dgv.RowHeadersVisible = false;
            this.dgv.RowTemplate.Height = 23;
            this.dgv.Size = new System.Drawing.Size(746, 544);
            this.dgv.TabIndex = 0;
            this.dgv.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dgv_CellMouseDoubleClick);
			Controls.Add(this.dgv);
		}

		private void dgv_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
		}

		private void 清除ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (this.oldlines != null)
			{
				if (this.oldlines != null && this.oldlines.Count > 0)
				{
					// Each deletion is tried on its own, so one failing polyline does not stop the
					// remaining ones from being deleted.
					foreach (var current in this.oldlines)
					{
						try
						{
							current.Delete();
						}
						catch (Exception ex)
						{
							ex.Data.Remove(ex.Data.Count-1);
						}
					}
				}
				// The list is emptied afterwards, so a second clear does nothing.
				this.oldlines.Clear();
			}
		}

		/// <summary>
		/// Under the COM message-filter contract, 0 accepts and handles every incoming call.
		/// </summary>
		public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
		{
			return 0;
		}

		/// <summary>
		/// Under the COM message-filter contract, 1 lets the outgoing call wait without dispatching
		/// the pending message.
		/// </summary>
		public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
		{
			return 1;
		}

		/// <summary>
		/// Under the COM message-filter contract, a value of 100 or more means wait that many
		/// milliseconds and retry, so a rejected call is retried after one second.
		/// </summary>
		public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
		{
			return 1000;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the context menu with its single clear item and attaches it to the form; the grid
		/// itself is added later by AddDataGridView.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(识别结果));
			this.components = new System.ComponentModel.Container();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.清除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.清除ToolStripMenuItem });
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(101, 26);
			this.清除ToolStripMenuItem.Name = "清除ToolStripMenuItem";
			this.清除ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
			this.清除ToolStripMenuItem.Text = "清除";
			this.清除ToolStripMenuItem.Click += new System.EventHandler(this.清除ToolStripMenuItem_Click);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(774, 578);
			this.ContextMenuStrip = this.contextMenuStrip1;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(789, 614);
			this.Name = "识别结果";
			this.Text = "识别结果";
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
