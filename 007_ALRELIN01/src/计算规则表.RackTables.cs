/*
 * Backs the dialog for editing the auxiliary-work rules: radio buttons and height boxes choose
 * which stored rule table is shown, and per-section buttons copy the edited grid back and save.
 * Each selection handler casts the shared keyvalue.rule to the rule class its tab expects, writes
 * the chosen type and parsed height into it, then calls a ReSet method that finds the rack entry
 * of that type and height and binds its table to the grid. Save buttons are routed by control name
 * to UpdateRulesTable, which replaces the matching table's rows with the grid's rows, serializes
 * 附属工程.rules and closes the form. The last three methods answer message-filter callbacks with
 * fixed values.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EnumCollection;

namespace ALRELIN._0._1
{
   /// <summary>
   /// 附属工程计算规则
   /// </summary>
    public partial class 计算规则表 : Form,IMessageFilter
    {
        #region Btn Event
        //刷新
        private void button1_Click(object sender, EventArgs e)
        {
            // Nothing from the grids is copied back before AddDefaultValue runs, so this handler
            // does not keep unsaved grid edits.
            AddDefaultValue();
        }

        /// <summary>
        /// 管道架RadioButton 事件
        /// </summary>
        private void Rd_Pipe_CheckedChanged(object sender, EventArgs e)
        {
            // The unchecked event is ignored, so the work runs once per selection, for the button
            // that became checked.
            var rd_Pipe = sender as RadioButton;
            if (rd_Pipe.Checked)
            {
                // Mutual exclusion is done by hand: every other button in the group is unchecked.
                // The foreach casts each child to RadioButton, so the group must hold only radio
                // buttons or the loop throws InvalidCastException.
                foreach (RadioButton rd in group_PipingRackType.Controls)
                {
                    if (rd == rd_Pipe)
                    {
                        // The shared rule must be a PipingRacks while this tab is active, since as
                        // yields null for any other type. Prefixing "0" to the height text means
                        // an empty box parses as 0 rather than throwing.
                        var pipingRacks= keyvalue.rule as PipingRacks;

                        //2019.04.24 更新当数据发生改变时，高度数据变更，然后重新修改单元格数据
                        pipingRacks.height = double.Parse("0" + tx_PipeHeight.Text);
                        // Captions are turned into the type keys the rule stores: 管道水平 becomes
                        // 水平管道 and 管道垂直 becomes 垂直管道, with the label switching between
                        // distance-to-top and layer height; any other caption is stored unchanged.
                        if (rd.Text == "管道水平")
                        {
                            pipingRacks.type = "水平管道";
                            label2.Text = "距顶高度：";
                        }
                        else if (rd.Text == "管道垂直")
                        {
                            pipingRacks.type = "垂直管道";
                            label2.Text = "层    高：";
                        }
                        else
                            pipingRacks.type = rd.Text;
                        // Type and height must be set before this call, because the table lookup
                        // reads racks.type and racks.height.
                        ReSetPipingRackData(pipingRacks);
                    }
                    else
                        rd.Checked = false;
                }
            }
        }

        /// <summary>
        /// 伴管保温管OR管道架 RadioButton事件
        /// </summary>
        private void Rd_Piping_Warm_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rd = sender as RadioButton;
            if (rd.Checked)
            {
                // Same flow as the pipe-rack handler, applied to the insulated pipe-rack group,
                // label6 and its own height box.
                foreach(RadioButton rd_Contorl in group_KeepWarmPipingRackType.Controls)
                {
                    if(rd_Contorl==rd)
                    {
                        var pipeWarms=keyvalue.rule as PipingRack_Warms;

                        //2019.04.24 更新当数据发生改变时，高度数据变更，然后重新修改单元格数据
                        pipeWarms.height = double.Parse("0" + tx_PipeHeight1.Text);
                        if (rd.Text == "管道水平")
                        {
                            pipeWarms.type = "水平管道";
                            label6.Text = "距顶高度：";
                        }
                        else if (rd.Text == "管道垂直")
                        {
                            pipeWarms.type = "垂直管道";
                            label6.Text = "层    高：";
                        }
                        else
                            pipeWarms.type = rd.Text;
                        ReSetPipingRack_WarmData(pipeWarms);
                        // break ends the loop at the matched button, so buttons after it are not
                        // unchecked by this loop.
                        break;
                    }
                    else
                        rd_Contorl.Checked = false;
                }
            }
        }

        /// <summary>
        /// 桥架OR吊架 RadioButton事件
        /// </summary>
        private void Rd_Pont_CheckedChanged(object sender, EventArgs e)
        {
            var rd = sender as RadioButton;
            // As in the other groups, only the button that became checked reloads, by its caption,
            // and unchecks every other button; an unchecked one would uncheck the chosen one too.
            if (!rd.Checked) return;
            foreach (RadioButton rd_Control in group_PontRackType.Controls)
            {
                if (rd_Control == rd)
                {
                    var pontrack=keyvalue.rule as PontRacks;

                    //2019.04.24 更新当数据发生改变时，高度数据变更，然后重新修改单元格数据
                    pontrack.height = double.Parse("0" + tx_PontHeight.Text);
                    // Bridge and hanger captions are stored as the type without renaming.
                    pontrack.type = rd_Control.Text;
                    ReSetPontData(pontrack);
                }
                else
                    rd_Control.Checked = false;
            }
        }

        public void ReSetPontData(PontRacks racks)
        {
            // Columns are cleared first, so when no entry matches the type and height the grid stays
            // empty instead of showing the previous table.
            dgv_PontRack.Columns.Clear();
            // The entry of the chosen type is taken; heights compare with exact double equality, and
            // LastOrDefault takes the later entry when two share both. Example: an empty box gives
            // height 0, which matches only an entry of that type whose height is 0.
            var dts = racks.racks.LastOrDefault(m => m.height == racks.height && m.Type == racks.type);
            if ((dts != null))
            {
                var dt = dts.dt;
                dt.BandingData(dgv_PontRack, new int[] { 100, 100 });
            }
        }

        public void ReSetPipingRack_WarmData(PipingRack_Warms racks)
        {
            // Same lookup and binding as ReSetPontData, for the insulated pipe-rack grid.
            dgv_KeepWarmPipingRack.Columns.Clear();
            var dts = racks
                .racks.LastOrDefault(m => m.height == racks.height && m.Type == racks.type);
            if (dts != null)
            {
                var dt = dts.dt;
                dt.BandingData(dgv_KeepWarmPipingRack, new int[] { 100, 100 });
            }
        }

        public void ReSetPipingRackData(PipingRacks racks)
        {
            // Same lookup and binding as ReSetPontData, for the pipe-rack grid.
            dgv_PipingRack.Columns.Clear();
            var dts = racks.racks.LastOrDefault(m => m.Height == racks.height && m.Type == racks.type);
            if (dts != null)
            {
                var dt = dts.dt;
                dt.BandingData(dgv_PipingRack, new int[] { 100, 100 });
            }
        }

        /// <summary>
        /// 显示规则对应的面板
        /// </summary>
        /// <param name="rule">附属工程中所选项的计算规则</param>
        private new void Load(object rule)
        {
            // Each rule class has its own panel; a missing rule (风管保温) or the groove rule shows
            // the note that there is no rule table.
            Panel panel = panel8;
            if (rule is Earth) panel = p_Earth;
            else if (rule is PipeBrush) panel = p_Brush;
            else if (rule is PipeKeepwarm) panel = p_KeepWarm;
            else if (rule is PipingRacks) panel = P_PipingRack;
            else if (rule is PipingRack_Warms) panel = p_KeepWarmPipingRack;
            else if (rule is Aczoiling) panel = p_Aczolling;
            else if (rule is PontRacks) panel = p_PontRack;
            else if (rule is SprayerCalc) panel = p_SprayerCalc;
            panel.Location = new System.Drawing.Point(0, 0);
            panel.Visible = true;
            ClientSize = panel.Size;
            AddDefaultValue();
        }

        /// <summary>
        /// 将规则数据填入面板
        /// </summary>
        private void AddDefaultValue()
        {
            if (keyvalue.rule is BasicRule && !(keyvalue.rule is SprayerCalc))
            {
                // Earth, PipeBrush, PipeKeepwarm and Aczoiling keep one table each.
                DataGridView dgv = dgv_Earth;
                if (keyvalue.rule is PipeBrush) dgv = dgv_Brush;
                else if (keyvalue.rule is PipeKeepwarm) dgv = dgv_KeepWarm;
                else if (keyvalue.rule is Aczoiling) dgv = dgv_Aczoiling;
                dgv.Columns.Clear();
                (keyvalue.rule as BasicRule).dt.BandingData(dgv, new int[] { 100, 100 });
            }
            else if (keyvalue.rule is PipingRacks)
            {
                // The box gets the stored height first; checking the button whose caption maps to
                // the stored type then runs Rd_Pipe_CheckedChanged, which binds the table.
                var pipingRacks = keyvalue.rule as PipingRacks;
                tx_PipeHeight.Text = pipingRacks.height.ToString();
                (pipingRacks.type == "垂直管道" ? rd2 : rd1).Checked = true;
            }
            else if (keyvalue.rule is PipingRack_Warms)
            {
                var pipeWarms = keyvalue.rule as PipingRack_Warms;
                tx_PipeHeight1.Text = pipeWarms.height.ToString();
                (pipeWarms.type == "垂直管道" ? rd4 : rd3).Checked = true;
            }
            else if (keyvalue.rule is PontRacks)
            {
                var pontRacks = keyvalue.rule as PontRacks;
                tx_PontHeight.Text = pontRacks.height.ToString();
                (pontRacks.type == rd6.Text ? rd6 : rd5).Checked = true;
            }
            else if (keyvalue.rule is SprayerCalc)
            {
                var sprayer = keyvalue.rule as SprayerCalc;
                tx_Sprayer_Width.Text = sprayer.WindPipeWidth.ToString();
                tx_Sprayer_Count.Text = sprayer.SprayerCount.ToString();
                tx_Pipe_Count.Text = sprayer.PipeCount.ToString();
            }
        }

        /// <summary>
        /// 数字输入框只接受数字、一个小数点和退格
        /// </summary>
        private void tx_KeyPress(object sender, KeyPressEventArgs e)
        {
            var tx = sender as TextBox;
            if (char.IsDigit(e.KeyChar) || e.KeyChar == (char)Keys.Back) return;
            e.Handled = e.KeyChar != '.' || tx.Text.Contains(".");
        }

        /// <summary>
        /// 管道保温特殊情形：管径条件（DN）
        /// </summary>
        private void tx_Condition_TextChanged(object sender, EventArgs e)
        {
            int.TryParse(tx_Condition.Text, out int condition);
            (keyvalue.rule as PipeKeepwarm).condition = condition;
        }

        /// <summary>
        /// 管道保温特殊情形：保温材料厚度（mm）
        /// </summary>
        private void tx_Specification_TextChanged(object sender, EventArgs e)
        {
            double.TryParse(tx_Specification.Text, out double specialCoefficient);
            (keyvalue.rule as PipeKeepwarm).specialCoefficient = specialCoefficient;
        }

        /// <summary>
        /// 管道架高度
        /// </summary>
        private void tx_PipeHeight_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke re-runs the lookup with the caption of the checked button; break
            // stops at the first checked one. If none is checked, nothing changes.
            foreach (RadioButton rd in group_PipingRackType.Controls)
            {
                if (rd.Checked)
                {
                    var pipingRacks=keyvalue.rule as PipingRacks;

                    //2019.04.24 更新当数据发生改变时，高度数据变更，然后重新修改单元格数据
                    pipingRacks.height = double.Parse("0" + tx_PipeHeight.Text);
                    if(rd.Text=="管道水平")
                        pipingRacks.type="水平管道";
                    else if(rd.Text=="管道垂直")
                        pipingRacks.type="垂直管道";
                    else
                        pipingRacks.type = rd.Text;
                    ReSetPipingRackData(pipingRacks);
                    break;
                }
            }
        }

        private void tx_PipeHeight_KeyDown(object sender, KeyEventArgs e)
        {
            //2019.04.17 文本框内容更改时，需要按回车更新计算规则！
            if(e.KeyCode==Keys.Return)
            {
                // Enter repeats the same refresh that TextChanged performs, for the pipe-rack
                // height.
                foreach (RadioButton rd in group_PipingRackType.Controls)
                {
                    if (rd.Checked)
                    {
                        var pipingRacks = keyvalue.rule as PipingRacks;

                        //2019.04.24 更新当数据发生改变时，高度数据变更，然后重新修改单元格数据
                        pipingRacks.height = double.Parse("0" + tx_PipeHeight.Text);
                        if (rd.Text == "管道水平")
                            pipingRacks.type = "水平管道";
                        else if (rd.Text == "管道垂直")
                            pipingRacks.type = "垂直管道";
                        else
                            pipingRacks.type = rd.Text;
                        ReSetPipingRackData(pipingRacks);
                        break;
                    }
                }
            }
        }

        private void tx_PipeHeight1_TextChanged(object sender, EventArgs e)
        {
            // Height refresh for the insulated pipe-rack tab, using the same caption-to-type
            // mapping.
            foreach(RadioButton rd in group_KeepWarmPipingRackType.Controls)
            {
                if (rd.Checked)
                {
                    var pipeWarms = keyvalue.rule as PipingRack_Warms;

                    //2019.04.24 更新当数据发生改变时，高度数据变更，然后重新修改单元格数据
                    pipeWarms.height = double.Parse("0" + tx_PipeHeight1.Text);
                    if (rd.Text == "管道水平")
                        pipeWarms.type = "水平管道";
                    else if (rd.Text == "管道垂直")
                        pipeWarms.type = "垂直管道";
                    else
                        pipeWarms.type = rd.Text;
                    ReSetPipingRack_WarmData(pipeWarms);
                    break;
                }
            }
        }


        private void tx_PipeHeight1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter repeats the TextChanged refresh for the insulated pipe-rack height.
                foreach (RadioButton rd in group_KeepWarmPipingRackType.Controls)
                {
                    if (rd.Checked)
                    {
                        var pipeWarms = keyvalue.rule as PipingRack_Warms;

                        //2019.04.24 更新当数据发生改变时，高度数据变更，然后重新修改单元格数据
                        pipeWarms.height = double.Parse("0" + tx_PipeHeight1.Text);
                        if (rd.Text == "管道水平")
                            pipeWarms.type = "水平管道";
                        else if (rd.Text == "管道垂直")
                            pipeWarms.type = "垂直管道";
                        else
                            pipeWarms.type = rd.Text;
                        ReSetPipingRack_WarmData(pipeWarms);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// 桥架/吊架高度
        /// </summary>
        private void tx_PontHeight_TextChanged(object sender, EventArgs e)
        {
            //2019.04.17 通过查找选中的单选按钮，获取单选按钮的文本信息
            foreach(RadioButton rd in group_PontRackType.Controls)
            {
                // Bridge and hanger heights are refreshed only while some button in the group is
                // checked.
                if(rd.Checked)
                {
                    var pontRacks=keyvalue.rule as PontRacks;

                    //2019.04.21 更新数据改变时，高度数据发生变化，然后重新修改单元格数据
                    pontRacks.height = double.Parse("0" + tx_PontHeight.Text);
                    pontRacks.type = rd.Text;
                    ReSetPontData(pontRacks);
                    break;
                }
            }
        }

        private void tx_PontHeight_KeyDown(object sender, KeyEventArgs e)
        {
            //2019.04.17 文本框内容更改时，需要按回车更新计算规则！
            if(e.KeyCode==Keys.Return)
            {
                // Enter repeats the TextChanged refresh for the bridge and hanger height.
                foreach (RadioButton rd in group_PontRackType.Controls)
                {
                    if (rd.Checked)
                    {
                        var pontRacks = keyvalue.rule as PontRacks;

                        //2019.04.21 更新数据改变时，高度数据发生变化，然后重新修改单元格数据
                        pontRacks.height = double.Parse("0" + tx_PontHeight.Text);
                        pontRacks.type = rd.Text;
                        ReSetPontData(pontRacks);
                        break;
                    }
                }
            }
        }





        /// <summary>
        /// 确认更新计算规则
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            var btn = sender as Button;
            // The button's Name selects the switch case, so a save button whose name matches no
            // case falls to default, which still saves and closes without copying any grid.
            string name = btn.Name;
            UpdateRulesTable(name);
        }

        /// <summary>
        /// 更新施工附属计算规则
        /// </summary>
        /// <param name="operation">操作对象</param>
        private void UpdateRulesTable(string operation)
        {
            // Every case falls out to the save and Close below, so any save button writes all
            // rules, not only its own section.
            switch (operation)
            {
                case "btn_Earth":
                    var earth = keyvalue.rule as Earth;
                    // Rows are cleared then refilled from the grid, so the table ends up holding
                    // exactly the grid's rows in grid order.
                    earth.dt.Rows.Clear();
                    foreach (DataGridViewRow dr in dgv_Earth.Rows)
                    {
                        earth.dt.AddRow(dr);
                    }
                    break;
                case "btn_Brush":
                    var pipeBrush = keyvalue.rule as PipeBrush;
                    pipeBrush.dt.Rows.Clear();
                    foreach (DataGridViewRow dr in dgv_Brush.Rows)
                        pipeBrush.dt.AddRow(dr);
                    break;
                case "btn_KeepWarm":
                    var pipeKeepWarm = keyvalue.rule as PipeKeepwarm;
                    pipeKeepWarm.dt.Rows.Clear();
                    foreach (DataGridViewRow dr in dgv_KeepWarm.Rows)
                        pipeKeepWarm.dt.AddRow(dr);
                    break;
                case "btn_PipingRack":
                    var pipeRacks = keyvalue.rule as PipingRacks;
                    // The target entry is chosen by the current type and height, which the radio and
                    // height handlers set together with the grid shown; with none, the grid is empty
                    // and no table is touched.
                    var ps = pipeRacks.racks.FirstOrDefault(m => m.height == pipeRacks.height && m.Type == pipeRacks.type);
                    ps?.dt.Rows.Clear();
                    foreach (DataGridViewRow dr in dgv_PipingRack.Rows)
                        ps?.dt.AddRow(dr);
                    break;
                case "btn_Acoziling":
                    var aczoiling = keyvalue.rule as Aczoiling;
                    aczoiling.dt.Rows.Clear();
                    foreach (DataGridViewRow dr in dgv_Aczoiling.Rows)
                        aczoiling.dt.AddRow(dr);
                    break;
                case "btn_KeepWarmPipingRack":
                    var pipingWarms = keyvalue.rule as PipingRack_Warms;
                    var pw = pipingWarms.racks
                        .FirstOrDefault(m => m.height == pipingWarms.height && m.Type == pipingWarms.type);
                    pw?.dt.Rows.Clear();
                    foreach (DataGridViewRow dr in dgv_KeepWarmPipingRack.Rows)
                        pw?.dt.AddRow(dr);
                    break;
                case "btn_PontRack":
                    var pontRacks = keyvalue.rule as PontRacks;
                    var pontracks = pontRacks.racks.FirstOrDefault(m => m.height == pontRacks.height && m.Type == pontRacks.type);
                    pontracks?.dt.Rows.Clear();
                    foreach (DataGridViewRow dr in dgv_PontRack.Rows)
                        pontracks?.dt.AddRow(dr);
                    break;
                case "btn_SprayerCount":
                    var sprayer = keyvalue.rule as SprayerCalc;
                    // Trim lets surrounding spaces through; a value that fails to parse throws
                    // FormatException, leaving earlier assignments in place and skipping the save
                    // and Close.
                    sprayer.WindPipeWidth = int.Parse(tx_Sprayer_Width.Text.Trim());
                    sprayer.SprayerCount = double.Parse(tx_Sprayer_Count.Text.Trim());
                    sprayer.PipeCount = double.Parse(tx_Pipe_Count.Text.Trim());
                    break;
                default:
                    break;
            }

            // The whole 附属工程.rules collection is written, to the location StaticHelper.ExtensionFilePath returns
            // for the 附属工程计算规则 enum value.
            SerializableHelp.Write(StaticHelper.ExtensionFilePath(ExtensionEnum.附属工程计算规则), 附属工程.rules);
            // Close runs only when the write returns without throwing.
            Close();
        }
        #endregion

        #region 自定义消息过滤处理


        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            // Always returns 1, whatever the task, tick count or pending type.
            return (1);
        }


        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            // Always 0, so every incoming call receives the same answer.
            const int i = 0;
            return i;
        }


        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // Always 1000, for any reject type or elapsed tick count.
            const int i = 1000;
            return i;
        }
        #endregion
    }



}
