/*
 * Designer part of the water supply and drainage window: the system, project and multiplier boxes
 * with the action buttons on top, the material tree on the left, the size grid beside it and the
 * formula rows (panel4) on the right, over a status strip. The control fields are declared in
 * 给排水计算窗口.cs.
 */
namespace ALRELIN._0._1
{
    public partial class 给排水计算窗口
    {
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnl_Ele = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.com_St_Ele = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.com_Enam_Ele = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txt_Multiple = new System.Windows.Forms.TextBox();
            this.contextMenuStrip_Multiple = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.倍数量长度F1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数点个数F2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数工具箱F6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ck_fixed = new System.Windows.Forms.CheckBox();
            this.btn_Frh = new System.Windows.Forms.Button();
            this.btn_Cop_Del = new System.Windows.Forms.Button();
            this.btn_Location = new System.Windows.Forms.Button();
            this.bt_Level_Recognition = new System.Windows.Forms.Button();
            this.bt_CommonTexture = new System.Windows.Forms.Button();
            this.bt_tools = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.treeview_texture = new System.Windows.Forms.TreeView();
            this.imageList_Color = new System.Windows.Forms.ImageList(this.components);
            this.panel6 = new System.Windows.Forms.Panel();
            this.dgv_Specific = new System.Windows.Forms.DataGridView();
            this.规格 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.重命名ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.pic_AddRow = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnl_Ele.SuspendLayout();
            this.contextMenuStrip_Multiple.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Specific)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_AddRow)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl_Ele
            // 
            this.pnl_Ele.Controls.Add(this.label2);
            this.pnl_Ele.Controls.Add(this.com_St_Ele);
            this.pnl_Ele.Controls.Add(this.label5);
            this.pnl_Ele.Controls.Add(this.com_Enam_Ele);
            this.pnl_Ele.Controls.Add(this.label6);
            this.pnl_Ele.Controls.Add(this.txt_Multiple);
            this.pnl_Ele.Controls.Add(this.ck_fixed);
            this.pnl_Ele.Controls.Add(this.btn_Frh);
            this.pnl_Ele.Controls.Add(this.btn_Cop_Del);
            this.pnl_Ele.Controls.Add(this.btn_Location);
            this.pnl_Ele.Controls.Add(this.bt_Level_Recognition);
            this.pnl_Ele.Controls.Add(this.bt_CommonTexture);
            this.pnl_Ele.Controls.Add(this.bt_tools);
            this.pnl_Ele.Controls.Add(this.button1);
            this.pnl_Ele.Controls.Add(this.button2);
            this.pnl_Ele.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_Ele.Name = "pnl_Ele";
            this.pnl_Ele.Size = new System.Drawing.Size(784, 64);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 10);
            this.label2.Name = "label2";
            this.label2.Text = "系统";
            // 
            // com_St_Ele
            // 
            this.com_St_Ele.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.com_St_Ele.Location = new System.Drawing.Point(42, 6);
            this.com_St_Ele.Name = "com_St_Ele";
            this.com_St_Ele.Size = new System.Drawing.Size(150, 20);
            this.com_St_Ele.SelectedIndexChanged += new System.EventHandler(this.com_St_Ele_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(202, 10);
            this.label5.Name = "label5";
            this.label5.Text = "工程名称";
            // 
            // com_Enam_Ele
            // 
            this.com_Enam_Ele.Location = new System.Drawing.Point(262, 6);
            this.com_Enam_Ele.Name = "com_Enam_Ele";
            this.com_Enam_Ele.Size = new System.Drawing.Size(200, 20);
            this.com_Enam_Ele.Click += new System.EventHandler(this.com_Enam_Ele_Click);
            this.com_Enam_Ele.KeyDown += new System.Windows.Forms.KeyEventHandler(this.com_Enam_Ele_KeyDown);
            this.com_Enam_Ele.SelectedIndexChanged += new System.EventHandler(this.com_Enam_Ele_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(472, 10);
            this.label6.Name = "label6";
            this.label6.Text = "倍数";
            // 
            // txt_Multiple
            // 
            this.txt_Multiple.ContextMenuStrip = this.contextMenuStrip_Multiple;
            this.txt_Multiple.Location = new System.Drawing.Point(508, 6);
            this.txt_Multiple.Name = "txt_Multiple";
            this.txt_Multiple.Size = new System.Drawing.Size(150, 21);
            this.txt_Multiple.Text = "1";
            this.txt_Multiple.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txt_Multiple_MouseClick);
            this.txt_Multiple.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txt_Multiple_MouseDoubleClick);
            // 
            // contextMenuStrip_Multiple
            // 
            this.contextMenuStrip_Multiple.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.倍数量长度F1ToolStripMenuItem,
            this.倍数点个数F2ToolStripMenuItem,
            this.倍数工具箱F6ToolStripMenuItem});
            this.contextMenuStrip_Multiple.Name = "contextMenuStrip_Multiple";
            // 
            // 倍数量长度F1ToolStripMenuItem
            // 
            this.倍数量长度F1ToolStripMenuItem.Name = "倍数量长度F1ToolStripMenuItem";
            this.倍数量长度F1ToolStripMenuItem.Text = "量长度(F1)";
            this.倍数量长度F1ToolStripMenuItem.Click += new System.EventHandler(this.倍数量长度F1ToolStripMenuItem_Click);
            // 
            // 倍数点个数F2ToolStripMenuItem
            // 
            this.倍数点个数F2ToolStripMenuItem.Name = "倍数点个数F2ToolStripMenuItem";
            this.倍数点个数F2ToolStripMenuItem.Text = "点个数(F2)";
            this.倍数点个数F2ToolStripMenuItem.Click += new System.EventHandler(this.倍数点个数F2ToolStripMenuItem_Click);
            // 
            // 倍数工具箱F6ToolStripMenuItem
            // 
            this.倍数工具箱F6ToolStripMenuItem.Name = "倍数工具箱F6ToolStripMenuItem";
            this.倍数工具箱F6ToolStripMenuItem.Text = "工具箱(F6)";
            this.倍数工具箱F6ToolStripMenuItem.Click += new System.EventHandler(this.倍数工具箱F6ToolStripMenuItem_Click);
            // 
            // ck_fixed
            // 
            this.ck_fixed.AutoSize = true;
            this.ck_fixed.Location = new System.Drawing.Point(668, 8);
            this.ck_fixed.Name = "ck_fixed";
            this.ck_fixed.Text = "固定";
            // 
            // btn_Frh
            // 
            this.btn_Frh.Location = new System.Drawing.Point(6, 34);
            this.btn_Frh.Name = "btn_Frh";
            this.btn_Frh.Size = new System.Drawing.Size(75, 24);
            this.btn_Frh.Text = "数据同步";
            this.btn_Frh.Click += new System.EventHandler(this.btn_Frh_Click);
            // 
            // btn_Cop_Del
            // 
            this.btn_Cop_Del.Location = new System.Drawing.Point(86, 34);
            this.btn_Cop_Del.Name = "btn_Cop_Del";
            this.btn_Cop_Del.Size = new System.Drawing.Size(75, 24);
            this.btn_Cop_Del.Text = "复制/删除";
            this.btn_Cop_Del.Click += new System.EventHandler(this.btn_Cop_Del_Click);
            // 
            // btn_Location
            // 
            this.btn_Location.Location = new System.Drawing.Point(166, 34);
            this.btn_Location.Name = "btn_Location";
            this.btn_Location.Size = new System.Drawing.Size(75, 24);
            this.btn_Location.Text = "反查";
            this.btn_Location.Click += new System.EventHandler(this.btn_Location_Click);
            // 
            // bt_Level_Recognition
            // 
            this.bt_Level_Recognition.Location = new System.Drawing.Point(246, 34);
            this.bt_Level_Recognition.Name = "bt_Level_Recognition";
            this.bt_Level_Recognition.Size = new System.Drawing.Size(75, 24);
            this.bt_Level_Recognition.Text = "水平识别";
            this.bt_Level_Recognition.Click += new System.EventHandler(this.bt_Level_Recognition_Click);
            // 
            // bt_CommonTexture
            // 
            this.bt_CommonTexture.Location = new System.Drawing.Point(326, 34);
            this.bt_CommonTexture.Name = "bt_CommonTexture";
            this.bt_CommonTexture.Size = new System.Drawing.Size(75, 24);
            this.bt_CommonTexture.Text = "常用材质";
            this.bt_CommonTexture.Click += new System.EventHandler(this.bt_CommonTexture_Click);
            // 
            // bt_tools
            // 
            this.bt_tools.Location = new System.Drawing.Point(406, 34);
            this.bt_tools.Name = "bt_tools";
            this.bt_tools.Size = new System.Drawing.Size(75, 24);
            this.bt_tools.Text = "工具箱";
            this.bt_tools.Click += new System.EventHandler(this.bt_tools_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(486, 34);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 24);
            this.button1.Text = "水管识别";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(566, 34);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 24);
            this.button2.Text = "DD";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // treeview_texture
            // 
            this.treeview_texture.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeview_texture.HideSelection = false;
            this.treeview_texture.ImageList = this.imageList_Color;
            this.treeview_texture.LabelEdit = true;
            this.treeview_texture.Name = "treeview_texture";
            this.treeview_texture.Size = new System.Drawing.Size(200, 475);
            this.treeview_texture.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeview_texture_AfterLabelEdit);
            this.treeview_texture.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_texture_NodeMouseClick);
            this.treeview_texture.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_texture_NodeMouseDoubleClick);
            this.treeview_texture.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeview_texture_KeyDown);
            this.treeview_texture.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.treeview_texture_KeyPress);
            this.treeview_texture.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeview_texture_KeyUp);
            // 
            // imageList_Color
            // 
            this.imageList_Color.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList_Color.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.dgv_Specific);
            this.panel6.Controls.Add(this.label1);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(160, 475);
            // 
            // dgv_Specific
            // 
            this.dgv_Specific.AllowUserToAddRows = false;
            this.dgv_Specific.AllowUserToDeleteRows = false;
            this.dgv_Specific.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv_Specific.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.规格});
            this.dgv_Specific.ContextMenuStrip = this.contextMenuStrip1;
            this.dgv_Specific.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Specific.MultiSelect = false;
            this.dgv_Specific.Name = "dgv_Specific";
            this.dgv_Specific.RowHeadersVisible = false;
            this.dgv_Specific.RowTemplate.Height = 23;
            this.dgv_Specific.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Specific_CellDoubleClick);
            this.dgv_Specific.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Specific_CellEndEdit);
            this.dgv_Specific.Click += new System.EventHandler(this.dgv_Specific_Click);
            this.dgv_Specific.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_Specific_KeyDown);
            // 
            // 规格
            // 
            this.规格.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.规格.HeaderText = "规格";
            this.规格.Name = "规格";
            this.规格.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.重命名ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // 重命名ToolStripMenuItem
            // 
            this.重命名ToolStripMenuItem.Name = "重命名ToolStripMenuItem";
            this.重命名ToolStripMenuItem.Text = "重命名";
            this.重命名ToolStripMenuItem.Click += new System.EventHandler(this.重命名ToolStripMenuItem_Click);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(160, 20);
            this.label1.Text = "规格";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.panel4);
            this.panel5.Controls.Add(this.panel2);
            this.panel5.Controls.Add(this.panel7);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Name = "panel5";
            // 
            // panel4
            // 
            this.panel4.AutoScroll = true;
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Name = "panel4";
            this.panel4.SizeChanged += new System.EventHandler(this.panel4_SizeChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(424, 24);
            // 
            // label4
            // 
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Name = "label4";
            this.label4.Text = "部位 / 计算式";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.pic_AddRow);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(424, 28);
            // 
            // pic_AddRow
            // 
            this.pic_AddRow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pic_AddRow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic_AddRow.Location = new System.Drawing.Point(4, 4);
            this.pic_AddRow.Name = "pic_AddRow";
            this.pic_AddRow.Size = new System.Drawing.Size(20, 20);
            this.pic_AddRow.Click += new System.EventHandler(this.pic_AddRow_Click);
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(784, 20);
            this.label3.Text = "材质 / 规格 / 计算式";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // 给排水计算窗口
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.treeview_texture);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pnl_Ele);
            this.Controls.Add(this.statusStrip1);
            this.Name = "给排水计算窗口";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "给排水计算窗口";
            this.Activated += new System.EventHandler(this.给排水计算窗口_Activated);
            this.Click += new System.EventHandler(this.给排水计算窗口_Click);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.给排水计算窗口_FormClosing);
            this.Load += new System.EventHandler(this.给排水计算窗口_Load);
            this.pnl_Ele.ResumeLayout(false);
            this.pnl_Ele.PerformLayout();
            this.contextMenuStrip_Multiple.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Specific)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pic_AddRow)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
