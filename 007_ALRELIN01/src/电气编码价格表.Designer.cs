/*
 * Designer part of the electrical code and price tables: one tab per table, each holding a
 * read-only grid that LoadDefaultData binds, with the reload and close buttons below. The control
 * fields are declared in 电气编码价格表.cs.
 */
namespace ALRELIN._0._1
{
    public partial class 电气编码价格表
    {
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.配电箱 = new System.Windows.Forms.TabPage();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.电缆头 = new System.Windows.Forms.TabPage();
            this.dgv1 = new System.Windows.Forms.DataGridView();
            this.电线 = new System.Windows.Forms.TabPage();
            this.dgv2 = new System.Windows.Forms.DataGridView();
            this.铜芯电缆 = new System.Windows.Forms.TabPage();
            this.dgv3 = new System.Windows.Forms.DataGridView();
            this.铝芯电缆 = new System.Windows.Forms.TabPage();
            this.dgv4 = new System.Windows.Forms.DataGridView();
            this.预分支电缆 = new System.Windows.Forms.TabPage();
            this.dgv5 = new System.Windows.Forms.DataGridView();
            this.竖直通道电缆 = new System.Windows.Forms.TabPage();
            this.dgv6 = new System.Windows.Forms.DataGridView();
            this.矿物电缆 = new System.Windows.Forms.TabPage();
            this.dgv7 = new System.Windows.Forms.DataGridView();
            this.控制电缆 = new System.Windows.Forms.TabPage();
            this.dgv8 = new System.Windows.Forms.DataGridView();
            this.橡套电缆 = new System.Windows.Forms.TabPage();
            this.dgv9 = new System.Windows.Forms.DataGridView();
            this.多股软线 = new System.Windows.Forms.TabPage();
            this.dgv10 = new System.Windows.Forms.DataGridView();
            this.灯具 = new System.Windows.Forms.TabPage();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.button1 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.配电箱.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.电缆头.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv1)).BeginInit();
            this.电线.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv2)).BeginInit();
            this.铜芯电缆.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv3)).BeginInit();
            this.铝芯电缆.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv4)).BeginInit();
            this.预分支电缆.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv5)).BeginInit();
            this.竖直通道电缆.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv6)).BeginInit();
            this.矿物电缆.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv7)).BeginInit();
            this.控制电缆.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv8)).BeginInit();
            this.橡套电缆.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv9)).BeginInit();
            this.多股软线.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv10)).BeginInit();
            this.灯具.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.配电箱);
            this.tabControl1.Controls.Add(this.电缆头);
            this.tabControl1.Controls.Add(this.电线);
            this.tabControl1.Controls.Add(this.铜芯电缆);
            this.tabControl1.Controls.Add(this.铝芯电缆);
            this.tabControl1.Controls.Add(this.预分支电缆);
            this.tabControl1.Controls.Add(this.竖直通道电缆);
            this.tabControl1.Controls.Add(this.矿物电缆);
            this.tabControl1.Controls.Add(this.控制电缆);
            this.tabControl1.Controls.Add(this.橡套电缆);
            this.tabControl1.Controls.Add(this.多股软线);
            this.tabControl1.Controls.Add(this.灯具);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // 配电箱
            // 
            this.配电箱.Controls.Add(this.dataGridView1);
            this.配电箱.Name = "配电箱";
            this.配电箱.Text = "配电箱";
            this.配电箱.UseVisualStyleBackColor = true;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 电缆头
            // 
            this.电缆头.Controls.Add(this.dgv1);
            this.电缆头.Name = "电缆头";
            this.电缆头.Text = "电缆头";
            this.电缆头.UseVisualStyleBackColor = true;
            // 
            // dgv1
            // 
            this.dgv1.AllowUserToAddRows = false;
            this.dgv1.AllowUserToDeleteRows = false;
            this.dgv1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv1.Name = "dgv1";
            this.dgv1.ReadOnly = true;
            this.dgv1.RowTemplate.Height = 23;
            this.dgv1.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 电线
            // 
            this.电线.Controls.Add(this.dgv2);
            this.电线.Name = "电线";
            this.电线.Text = "电线";
            this.电线.UseVisualStyleBackColor = true;
            // 
            // dgv2
            // 
            this.dgv2.AllowUserToAddRows = false;
            this.dgv2.AllowUserToDeleteRows = false;
            this.dgv2.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv2.Name = "dgv2";
            this.dgv2.ReadOnly = true;
            this.dgv2.RowTemplate.Height = 23;
            this.dgv2.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 铜芯电缆
            // 
            this.铜芯电缆.Controls.Add(this.dgv3);
            this.铜芯电缆.Name = "铜芯电缆";
            this.铜芯电缆.Text = "铜芯电缆";
            this.铜芯电缆.UseVisualStyleBackColor = true;
            // 
            // dgv3
            // 
            this.dgv3.AllowUserToAddRows = false;
            this.dgv3.AllowUserToDeleteRows = false;
            this.dgv3.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv3.Name = "dgv3";
            this.dgv3.ReadOnly = true;
            this.dgv3.RowTemplate.Height = 23;
            this.dgv3.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 铝芯电缆
            // 
            this.铝芯电缆.Controls.Add(this.dgv4);
            this.铝芯电缆.Name = "铝芯电缆";
            this.铝芯电缆.Text = "铝芯电缆";
            this.铝芯电缆.UseVisualStyleBackColor = true;
            // 
            // dgv4
            // 
            this.dgv4.AllowUserToAddRows = false;
            this.dgv4.AllowUserToDeleteRows = false;
            this.dgv4.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv4.Name = "dgv4";
            this.dgv4.ReadOnly = true;
            this.dgv4.RowTemplate.Height = 23;
            this.dgv4.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 预分支电缆
            // 
            this.预分支电缆.Controls.Add(this.dgv5);
            this.预分支电缆.Name = "预分支电缆";
            this.预分支电缆.Text = "预分支电缆";
            this.预分支电缆.UseVisualStyleBackColor = true;
            // 
            // dgv5
            // 
            this.dgv5.AllowUserToAddRows = false;
            this.dgv5.AllowUserToDeleteRows = false;
            this.dgv5.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv5.Name = "dgv5";
            this.dgv5.ReadOnly = true;
            this.dgv5.RowTemplate.Height = 23;
            this.dgv5.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 竖直通道电缆
            // 
            this.竖直通道电缆.Controls.Add(this.dgv6);
            this.竖直通道电缆.Name = "竖直通道电缆";
            this.竖直通道电缆.Text = "竖直通道电缆";
            this.竖直通道电缆.UseVisualStyleBackColor = true;
            // 
            // dgv6
            // 
            this.dgv6.AllowUserToAddRows = false;
            this.dgv6.AllowUserToDeleteRows = false;
            this.dgv6.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv6.Name = "dgv6";
            this.dgv6.ReadOnly = true;
            this.dgv6.RowTemplate.Height = 23;
            this.dgv6.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 矿物电缆
            // 
            this.矿物电缆.Controls.Add(this.dgv7);
            this.矿物电缆.Name = "矿物电缆";
            this.矿物电缆.Text = "矿物电缆";
            this.矿物电缆.UseVisualStyleBackColor = true;
            // 
            // dgv7
            // 
            this.dgv7.AllowUserToAddRows = false;
            this.dgv7.AllowUserToDeleteRows = false;
            this.dgv7.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv7.Name = "dgv7";
            this.dgv7.ReadOnly = true;
            this.dgv7.RowTemplate.Height = 23;
            this.dgv7.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 控制电缆
            // 
            this.控制电缆.Controls.Add(this.dgv8);
            this.控制电缆.Name = "控制电缆";
            this.控制电缆.Text = "控制电缆";
            this.控制电缆.UseVisualStyleBackColor = true;
            // 
            // dgv8
            // 
            this.dgv8.AllowUserToAddRows = false;
            this.dgv8.AllowUserToDeleteRows = false;
            this.dgv8.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv8.Name = "dgv8";
            this.dgv8.ReadOnly = true;
            this.dgv8.RowTemplate.Height = 23;
            this.dgv8.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 橡套电缆
            // 
            this.橡套电缆.Controls.Add(this.dgv9);
            this.橡套电缆.Name = "橡套电缆";
            this.橡套电缆.Text = "橡套电缆";
            this.橡套电缆.UseVisualStyleBackColor = true;
            // 
            // dgv9
            // 
            this.dgv9.AllowUserToAddRows = false;
            this.dgv9.AllowUserToDeleteRows = false;
            this.dgv9.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv9.Name = "dgv9";
            this.dgv9.ReadOnly = true;
            this.dgv9.RowTemplate.Height = 23;
            this.dgv9.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 多股软线
            // 
            this.多股软线.Controls.Add(this.dgv10);
            this.多股软线.Name = "多股软线";
            this.多股软线.Text = "多股软线";
            this.多股软线.UseVisualStyleBackColor = true;
            // 
            // dgv10
            // 
            this.dgv10.AllowUserToAddRows = false;
            this.dgv10.AllowUserToDeleteRows = false;
            this.dgv10.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv10.Name = "dgv10";
            this.dgv10.ReadOnly = true;
            this.dgv10.RowTemplate.Height = 23;
            this.dgv10.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 灯具
            // 
            this.灯具.Controls.Add(this.dataGridView2);
            this.灯具.Name = "灯具";
            this.灯具.Text = "灯具";
            this.灯具.UseVisualStyleBackColor = true;
            // 
            // dataGridView2
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToDeleteRows = false;
            this.dataGridView2.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.ReadOnly = true;
            this.dataGridView2.RowTemplate.Height = 23;
            this.dataGridView2.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(616, 528);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 25);
            this.button1.Text = "刷新";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button3
            // 
            this.button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button3.Location = new System.Drawing.Point(697, 528);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 25);
            this.button3.Text = "关闭";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // 电气编码价格表
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.tabControl1);
            this.Name = "电气编码价格表";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 40);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "电气编码价格表";
            this.tabControl1.ResumeLayout(false);
            this.配电箱.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.电缆头.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv1)).EndInit();
            this.电线.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv2)).EndInit();
            this.铜芯电缆.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv3)).EndInit();
            this.铝芯电缆.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv4)).EndInit();
            this.预分支电缆.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv5)).EndInit();
            this.竖直通道电缆.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv6)).EndInit();
            this.矿物电缆.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv7)).EndInit();
            this.控制电缆.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv8)).EndInit();
            this.橡套电缆.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv9)).EndInit();
            this.多股软线.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv10)).EndInit();
            this.灯具.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
