/*
 * Recolors the second text box each time it loses focus, based on what Calculator.GetCalc returns
 * for its trimmed text. Disposing the control also releases the designer's component container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EnumCollection;

namespace ALRELIN._0._1
{
    public partial class UC_ReplaceTemplate : UserControl
    {
        private int linenum;
        private string oldvalue;
        private int index; //第几个线路
        private Panel panel1;
        private TextBox textbox1;
        private ComboBox comboBox1;
        private Panel panel2;
        private Panel panel3;
        private TextBox textbox2;
        private ProgressBar progressBar1;
        private IContainer components = null;
        private UC_ReplaceTemplate()
        {
            InitializeComponent();
            // Subscribe only after InitializeComponent, since that is the only earlier step that
            // can assign textbox2; before it, the field is still null.
            this.textbox2.LostFocus += new EventHandler(textbox2_LostFocus);
        }
        private List<ElectricType> electmodes;//交直流集合
        /// <summary>
        /// Turns a template formula into the row's formula (layer height and reserve filled in).
        /// </summary>
        private Func<string, string> fill;
        /// <summary>
        /// Wiring type of the chosen template; null while none is chosen.
        /// </summary>
        private string type;

        /// <summary>
        /// One row of the template replacement: index is the row, linenum the template code stored
        /// with it (-1 for none), oldvalue its formula.
        /// </summary>
        public UC_ReplaceTemplate(int index, int linenum, string oldvalue, List<ElectricType> electmodes, Func<string, string> fill) : this()
        {
            this.index = index;
            this.linenum = linenum;
            this.oldvalue = oldvalue;
            this.electmodes = electmodes;
            this.fill = fill;
            textbox1.Text = string.Format("第{0}行：{1}", index + 1, oldvalue);
            textbox2.Text = oldvalue;
            foreach (ElectricMode mode in GetModes())
                comboBox1.Items.Add(mode.Model);
            comboBox1.SelectedIndexChanged += new EventHandler(comboBox1_SelectedIndexChanged);
        }

        /// <summary>
        /// The template modes in code order, so a mode's code is its index in comboBox1.
        /// </summary>
        private List<ElectricMode> GetModes()
        {
            var modes = new List<ElectricMode>();
            if (electmodes != null)
                foreach (ElectricType d in electmodes) modes.AddRange(d.modes);
            modes.Sort((a, b) => a.code.CompareTo(b.code));
            return modes;
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox1.SelectedIndex < 0) return;
            var mode = GetModes()[comboBox1.SelectedIndex];
            textbox2.Text = fill(mode.Model);
            type = mode.type;
            textbox2_LostFocus(textbox2, e);
        }

        /// <summary>
        /// 行号
        /// </summary>
        public int RowIndex { get { return index; } }

        /// <summary>
        /// 模板编号（未选模板时为原值），计算式，线路类型（未选模板时为null）
        /// </summary>
        public object[] Value
        {
            get { return new object[] { type == null ? (object)(linenum < 0 ? null : linenum.ToString()) : comboBox1.SelectedIndex.ToString(), textbox2.Text.Trim(), type }; }
        }
        private void textbox2_LostFocus(object sender, EventArgs e)
        {
            string text = textbox2.Text.Trim();
            bool flag = false;
            var s = Calculator.Calculator.GetCalc(text, ref flag);
            // A null or empty result gives no verdict, so the box returns to the control's own
            // background. Otherwise the flag chooses between the custom color and red.
            if (!string.IsNullOrEmpty(s))
            {
                if (flag) textbox2.BackColor = System.Drawing.Color.FromArgb(255, 43, 232, 62);
                else textbox2.BackColor = Color.Red;
            }
            else textbox2.BackColor = this.BackColor;
        }
        /// <summary>
        /// 释放所有正在被使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose call, not from a finalizer, and
            // only if a container exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
