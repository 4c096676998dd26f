/*
 * Lists the drawing texts that a search in a calculation window found (text and layer); a double
 * click on a row, or 定位, locates that text in the drawing by its handle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AutoCAD;

namespace ALRELIN._0._1
{
    public partial class Frm_SearchToCAD : Form
    {
        private List<AcadEntity> entities;

        public Frm_SearchToCAD(List<AcadEntity> entities)
        {
            InitializeComponent();
            this.entities = entities;
            foreach (AcadEntity entity in entities)
            {
                string text = entity is AcadText ? (entity as AcadText).TextString : entity is AcadMText ? (entity as AcadMText).TextString : string.Empty;
                dataGridView1.Rows.Add(text, entity.Layer);
            }
            this.Text = string.Format("查询结果（{0}）", entities.Count);
        }

        private void ToLocation()
        {
            var handles = new List<string>();
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
                handles.Add(entities[row.Index].Handle);
            if (handles.Count > 0) DBFunction.func_Location(handles);
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            ToLocation();
        }

        private void bt_Location_Click(object sender, EventArgs e)
        {
            ToLocation();
        }
    }
}
