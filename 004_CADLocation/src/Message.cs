/*
 * Shows DXF codes and their values in a read-only two-column grid that fills the window.
 * updateData replaces the whole content each time it is called.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CADLocation
{
    public class Message : Form
    {
        DataGridView dataGridView1;
        private IContainer components;
        private DataGridViewTextBoxColumn DXFCode;
        private DataGridViewTextBoxColumn DXFValue;

        public Message()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Pairs types[i] with values[i] row by row, so values needs at least as many items as
        /// types or the indexing throws. Clearing first and disallowing user-added rows makes
        /// Rows[i] the row that was just added.
        /// </summary>
        public void updateData(List<short> types, List<Object> values)
        {
            this.dataGridView1.Rows.Clear();
            for (int i = 0; i < types.Count; i++)//表格行
            {
                dataGridView1.Rows.Add();
                DataGridViewCell Code = dataGridView1.Rows[i].Cells[0];
                object sh = types[i];
                Code.Value = sh;
                DataGridViewRow dataGridViewRow = dataGridView1.Rows[i];
                dataGridViewRow.Cells[1].Value = values[i];
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.DXFCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DXFValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DXFCode,
            this.DXFValue});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(354, 362);
            this.dataGridView1.TabIndex = 0;
            // 
            // DXFCode
            // 
            this.DXFCode.HeaderText = "DXFCode";
            this.DXFCode.Name = "DXFCode";
            this.DXFCode.Width = 150;
            // 
            // DXFValue
            // 
            this.DXFValue.HeaderText = "DXFValue";
            this.DXFValue.Name = "DXFValue";
            this.DXFValue.Width = 150;
            // 
            // Message
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 362);
            this.Controls.Add(this.dataGridView1);
            this.Name = "Message";
            this.Text = "Message";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
