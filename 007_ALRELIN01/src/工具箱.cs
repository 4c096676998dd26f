/*
 * The F6 toolbox of the calculation windows. It gathers a quantity in its text box, by measuring a
 * length (F1) or counting points (F2) in the drawing or by typing it by hand, and 提交 hands the
 * text and the drawing items behind it to the window that opened it through action, which appends
 * them to that window's formula. frmname names the window it belongs to, and the windows refuse a
 * toolbox of another window. filename is the project file the values belong to.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class 工具箱 : Form
    {
        /// <summary>
        /// 所属窗口（给排水、电气、外墙保温、弱电智能化、桥架）
        /// </summary>
        public string frmname;
        /// <summary>
        /// 所属项目文件名（不含扩展名）
        /// </summary>
        public string filename;
        /// <summary>
        /// 提交：文本，图元
        /// </summary>
        public Action<string, List<DBResult>> action;
        /// <summary>
        /// Drawing items behind the values in the text box, in the order they were taken.
        /// </summary>
        private List<DBResult> dbresultlist = new List<DBResult>();

        public 工具箱(string frmname, string filename)
        {
            InitializeComponent();
            this.frmname = frmname;
            this.filename = filename;
            this.Text = string.Format("工具箱 - {0} - {1}", frmname, filename);
        }

        /// <summary>
        /// Adds a value taken from the drawing to the text box with "+".
        /// </summary>
        private void AddResult(DBResult res)
        {
            if (res == null || res.state != DBResultState.Success) return;
            dbresultlist.Add(res);
            txt_Value.Text = txt_Value.TextLength > 0 ? txt_Value.Text + "+" + res.Result : res.Result;
        }

        private void bt_Length_Click(object sender, EventArgs e)
        {
            this.Hide();
            AddResult(DBFunction.func_MesureLength(this, frmname, "工具箱", null));
            this.Show();
        }

        private void bt_Count_Click(object sender, EventArgs e)
        {
            this.Hide();
            AddResult(DBFunction.func_Click(this, frmname, "工具箱", null, 1));
            this.Show();
        }

        private void bt_Clear_Click(object sender, EventArgs e)
        {
            txt_Value.Clear();
            dbresultlist = new List<DBResult>();
        }

        private void bt_Commit_Click(object sender, EventArgs e)
        {
            string text = txt_Value.Text.Trim();
            if (string.IsNullOrEmpty(text)) return;
            if (action != null) action(text, dbresultlist);
            bt_Clear_Click(sender, e);
        }

        private void 工具箱_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F1:
                    bt_Length.PerformClick();
                    break;
                case Keys.F2:
                    bt_Count.PerformClick();
                    break;
            }
        }
    }
}
