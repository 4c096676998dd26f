/*
 * Edits the circuit-recognition conditions that the CAD add-in reads at start (Extension file
 * 回路识别的控制条件, a CADLocation.DefineCondition): the distance and direction tolerances and
 * whether colour, line type, line weight and layer must match. Each public field gets a box (a
 * number) or a tick (a yes/no); 保存 writes the file back.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class 回路识别设置 : Form
    {
        private DefineCondition condition;

        public 回路识别设置()
        {
            InitializeComponent();
            condition = SerializableHelp.Read(StaticHelper.ExtensionFilePath(ExtensionEnum.回路识别的控制条件)) as DefineCondition;
            if (condition == null) condition = new DefineCondition(new Transfer.DefineCondition());
            foreach (FieldInfo field in typeof(DefineCondition).GetFields())
            {
                Control box;
                if (field.FieldType == typeof(bool))
                    box = new CheckBox() { Checked = (bool)field.GetValue(condition), Text = field.Name, AutoSize = true };
                else
                {
                    tableLayoutPanel1.Controls.Add(new Label() { Text = field.Name, AutoSize = true, Anchor = AnchorStyles.Left });
                    box = new TextBox() { Text = field.GetValue(condition).ToString(), Width = 120 };
                }
                box.Tag = field;
                tableLayoutPanel1.Controls.Add(box);
                if (box is CheckBox) tableLayoutPanel1.SetColumnSpan(box, 2);
            }
        }

        private void bt_Save_Click(object sender, EventArgs e)
        {
            foreach (Control box in tableLayoutPanel1.Controls)
            {
                var field = box.Tag as FieldInfo;
                if (field == null) continue;
                if (box is CheckBox) field.SetValue(condition, (box as CheckBox).Checked);
                else
                {
                    double value;
                    if (!double.TryParse(box.Text.Trim(), out value))
                    {
                        NoticeBox.ShowBox(string.Format("{0}应为数字！", field.Name));
                        box.Focus();
                        return;
                    }
                    field.SetValue(condition, value);
                }
            }
            SerializableHelp.Write(StaticHelper.ExtensionFilePath(ExtensionEnum.回路识别的控制条件), condition);
            NoticeBox.ShowBox("保存成功！");
        }
    }
}
