/*
 * Lists the specifications of one chosen material next to a grid of recognition results, with a
 * drop-down of building positions. Both are filled at Load from values the caller passes to the
 * constructor. The material, the positions and the two names in the title are set before Load
 * runs. If no material was passed, the form closes itself during Load. Like the cable form, it
 * implements the COM message filter methods, returning accept, wait and retry-later answers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Rectangle = System.Drawing.Rectangle;

namespace ALRELIN._0._1
{
    public partial class Frm_LevelRecognition : Form, IMessageFilter
    {
        /// <summary>
        /// These fields are set once by the constructor and read only in Load.
        /// </summary>
        private TextureModel texturemodel;
        private string[] positions;
        private string systemName;
        private string projectname;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lb_TextureName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ComboBox com_Position;
        private System.Windows.Forms.Button bt_Commit;
        private System.Windows.Forms.DataGridView dgv_RecognitionMsg;
        private System.Windows.Forms.ListBox listBox_specifications;
        private System.Windows.Forms.Button bt_Recognition;
        private System.Windows.Forms.Button bt_Cut;

        private Frm_LevelRecognition()
        {
            InitializeComponent();
            CoRegisterMessageFilter(this, out IMessageFilter mf);
            FormClosed += (s, e) => CoRegisterMessageFilter(mf, out _);
            this.Load += Frm_LevelRecognition_Load;
        }

        /// <summary>
        /// Chaining to this() runs the parameterless constructor before the fields are stored, and
        /// that constructor is what builds the controls.
        /// </summary>
        public Frm_LevelRecognition(string systemName,string projectname, TextureModel selectedtexture, string[] positions) : this()
        {
            this.systemName = systemName;
            this.projectname = projectname;
            this.texturemodel = selectedtexture;
            this.positions = positions;

        }


        [DllImport("ole32.dll", EntryPoint = "CoRegisterMessageFilter")]
        private static extern int CoRegisterMessageFilter(IMessageFilter newFilter, out IMessageFilter oldFilter);
        private void Frm_LevelRecognition_Load(object sender, EventArgs e)
        {
            this.Text = string.Format("水平识别-{0}-{1}",systemName,projectname) ;
            if (texturemodel == null)
            {
                // Close followed by return stops the rest of Load, which would otherwise
                // dereference the null material.
                NoticeBox.ShowBox("没有选中材质！");
                Close();
                return;
            }

            lb_TextureName.Text = string.Format("材质：{0}", texturemodel.name);
            // The combo shows the caller's positions array directly as its items.
            com_Position.DataSource = this.positions;

            // Specifications are fetched for exactly one material ID, wrapped in a one-element
            // array.
            List<SpecificationsModel> specificationsModels = BllInstance.Specificationsbll.GetSet(new string[] { texturemodel.ID });

            listBox_specifications.DataSource = specificationsModels;
            listBox_specifications.DisplayMember = "name";
            dgv_RecognitionMsg.MultiSelect = false;
            // The handler is attached only after DataSource is set. Binding changes the selection,
            // so it would otherwise run while the list is first filled.
            listBox_specifications.SelectedIndexChanged += listBox_specifications_SelectedIndexChanged;
        }

        /// <summary>
        /// 添加行号
        /// </summary>
        /// <param name="e"></param>
        /// <param name="dataGridView"></param>
        void SetDataGridViewRowXh(DataGridViewRowPostPaintEventArgs e, DataGridView dataGridView)
        {
            SolidBrush solidBrush = new SolidBrush(dataGridView.RowHeadersDefaultCellStyle.ForeColor);
            // The row number is 1-based and drawn 3 px right and 4 px down from the row's
            // top-left. For example, row index 0 prints "1".
            int value = e.RowIndex + 1;
            string rowIdx = (value).ToString(CultureInfo.CurrentUICulture);
            Graphics graphics = e.Graphics;
            Font gridFont = (e.InheritedRowStyle.Font ?? dataGridView.Font);
            int xpos = e.RowBounds.Location.X + 3;
            int ypos = e.RowBounds.Location.Y + 4;
            graphics.DrawString(rowIdx, gridFont, solidBrush, xpos, ypos);
        }

        private void bt_Recognition_Click(object sender, EventArgs e)
        {
            string msg = new NotImplementedException().Message;
            Dictionary <DialogResult, string > keyValues= null;
            DialogResult result = NoticeBox.ShowBox(msg, keyValues);
        }

        /// <summary>
        /// Breaking and committing work on recognised items, and recognition is not implemented,
        /// so they give the same notice as 识别图元.
        /// </summary>
        private void bt_Cut_Click(object sender, EventArgs e)
        {
            bt_Recognition_Click(sender, e);
        }

        private void bt_Commit_Click(object sender, EventArgs e)
        {
            bt_Recognition_Click(sender, e);
        }

        /// <summary>
        /// The chosen specification is what recognised items would take; with recognition not
        /// implemented there are none to give it to.
        /// </summary>
        private void listBox_specifications_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void dgv_RecognitionMsg_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            SetDataGridViewRowXh(e, sender as DataGridView);
        }

        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }

        /// <summary>
        /// 消息过滤器，用于处理OLE调用方特殊处理消息的情况.
        /// </summary>
        /// <param name="dwTickCount">自系统启动以来所经过的时间.</param>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            const int PENDINGMSG_WAITNOPROCESS = 1;
            return PENDINGMSG_WAITNOPROCESS;
        }

        //重试被拒绝调用
        //hTaskCallee 
        //用于接收 HandleInComingCall 返回（已处理的，拒绝执行和重试，）之一的被调用方 ID（线程 ID）.
        //dwTickCount 
        //自系统启动以来所过去的时间.
        //dwRejectType 
        //是否为 RPC_E_SERVERCALL_REJECTED 或 RPC_E_SERVERCALL_RETRYLATER 返回的跟踪 HandleInComingCall 返回的值.
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // Returning 100 or more tells COM to retry the rejected call after that many
            // milliseconds, here one second.
            const int DROP_RESULT = 1000;
            return DROP_RESULT;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a 79 px button strip is docked on top, and a split container fills
        /// the rest. The result grid sits in the left 420 px and the specification list on the
        /// right.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_LevelRecognition));
            this.panel1 = new System.Windows.Forms.Panel();
            this.bt_Recognition = new System.Windows.Forms.Button();
            this.bt_Cut = new System.Windows.Forms.Button();
            this.bt_Commit = new System.Windows.Forms.Button();
            this.com_Position = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lb_TextureName = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dgv_RecognitionMsg = new System.Windows.Forms.DataGridView();
            this.listBox_specifications = new System.Windows.Forms.ListBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_RecognitionMsg)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.bt_Recognition);
            this.panel1.Controls.Add(this.bt_Cut);
            this.panel1.Controls.Add(this.bt_Commit);
            this.panel1.Controls.Add(this.com_Position);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lb_TextureName);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1261, 79);
            this.panel1.TabIndex = 0;
            // 
            // bt_Recognition
            // 
            this.bt_Recognition.Location = new System.Drawing.Point(682, 16);
            this.bt_Recognition.Name = "bt_Recognition";
            this.bt_Recognition.Size = new System.Drawing.Size(102, 23);
            this.bt_Recognition.TabIndex = 5;
            this.bt_Recognition.Text = "识别图元";
            this.bt_Recognition.UseVisualStyleBackColor = true;
            this.bt_Recognition.Click += new System.EventHandler(this.bt_Recognition_Click);
            // 
            // bt_Cut
            // 
            this.bt_Cut.Location = new System.Drawing.Point(805, 16);
            this.bt_Cut.Name = "bt_Cut";
            this.bt_Cut.Size = new System.Drawing.Size(75, 23);
            this.bt_Cut.TabIndex = 4;
            this.bt_Cut.Text = "打断";
            this.bt_Cut.UseVisualStyleBackColor = true;
            this.bt_Cut.Click += new System.EventHandler(this.bt_Cut_Click);
            // 
            // bt_Commit
            // 
            this.bt_Commit.Location = new System.Drawing.Point(886, 15);
            this.bt_Commit.Name = "bt_Commit";
            this.bt_Commit.Size = new System.Drawing.Size(75, 23);
            this.bt_Commit.TabIndex = 3;
            this.bt_Commit.Text = "提交";
            this.bt_Commit.UseVisualStyleBackColor = true;
            this.bt_Commit.Click += new System.EventHandler(this.bt_Commit_Click);
            // 
            // com_Position
            // 
            this.com_Position.FormattingEnabled = true;
            this.com_Position.Location = new System.Drawing.Point(526, 17);
            this.com_Position.Name = "com_Position";
            this.com_Position.Size = new System.Drawing.Size(150, 23);
            this.com_Position.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(468, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "部位：";
            // 
            // lb_TextureName
            // 
            this.lb_TextureName.AutoSize = true;
            this.lb_TextureName.Location = new System.Drawing.Point(30, 20);
            this.lb_TextureName.Name = "lb_TextureName";
            this.lb_TextureName.Size = new System.Drawing.Size(52, 15);
            this.lb_TextureName.TabIndex = 0;
            this.lb_TextureName.Text = "材质：";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 79);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dgv_RecognitionMsg);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listBox_specifications);
            this.splitContainer1.Size = new System.Drawing.Size(1261, 514);
            this.splitContainer1.SplitterDistance = 420;
            this.splitContainer1.TabIndex = 1;
            // 
            // dgv_RecognitionMsg
            // 
            this.dgv_RecognitionMsg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_RecognitionMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_RecognitionMsg.Location = new System.Drawing.Point(0, 0);
            this.dgv_RecognitionMsg.Name = "dgv_RecognitionMsg";
            this.dgv_RecognitionMsg.RowTemplate.Height = 27;
            this.dgv_RecognitionMsg.Size = new System.Drawing.Size(420, 514);
            this.dgv_RecognitionMsg.TabIndex = 0;
            this.dgv_RecognitionMsg.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RecognitionMsg_RowPostPaint);
            // 
            // listBox_specifications
            // 
            this.listBox_specifications.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox_specifications.FormattingEnabled = true;
            this.listBox_specifications.ItemHeight = 15;
            this.listBox_specifications.Location = new System.Drawing.Point(0, 0);
            this.listBox_specifications.Name = "listBox_specifications";
            this.listBox_specifications.Size = new System.Drawing.Size(837, 514);
            this.listBox_specifications.TabIndex = 0;
            // 
            // Frm_LevelRecognition
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1261, 593);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Frm_LevelRecognition";
            this.Text = "水平识别";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_RecognitionMsg)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
