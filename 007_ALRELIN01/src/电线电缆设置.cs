/*
 * Shows a grid of cable types and lets the user pick 是 or 否 in the data columns of the two
 * mineral-insulated-cable rows. It does this by placing a single ComboBox over the clicked cell.
 * The fields cell and cmb hold the one open combo, and scrolling, key presses and clicks elsewhere
 * all hand off to cmb_LostFocus. The form also registers itself as the thread's COM message
 * filter. Its answers decide how busy or rejected COM calls are handled while the window is open.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ALRELIN._0._1
{
    public partial class 电线电缆设置 : Form, IMessageFilter
    {
        /// <summary>
        /// cell is the grid cell the open combo edits. While cmb is non-null, every path that meets
        /// it calls cmb_LostFocus instead of opening a second combo.
        /// </summary>
        private DataGridViewCell cell = null;
        private ComboBox cmb = null;

        private System.ComponentModel.IContainer components = null;
        private Button button1;
        private Button button2;
        private DataGridView dataGridView1;
        private Button button3;
        private Panel panel1;
        private DataGridViewTextBoxColumn 名称;
        private DataGridViewTextBoxColumn 型号;
        private IMessageFilter oldMessageFilter = null;

        public 电线电缆设置()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);

            IMessageFilter imf;
            // Makes this form the thread's COM message filter, so COM calls the three filter
            // methods below. The previous filter returned in imf is put back when the form closes.
            CoRegisterMessageFilter(this, out imf);
            oldMessageFilter = imf;

            this.Load += new EventHandler(电线电缆设置_Load);
            this.FormClosed += new FormClosedEventHandler(电线电缆设置_FormClosed);
        }

        private void 电线电缆设置_FormClosed(object sender, FormClosedEventArgs e)
        {
            IMessageFilter imf;
            CoRegisterMessageFilter(oldMessageFilter, out imf);
        }

        private void 电线电缆设置_Load(object sender, EventArgs e)
        {
            // AddType runs in Load, after InitializeComponent has created the grid and its
            // columns.
            AddType();
        }

        /// <summary>
        /// 每行的名称，顺序即"电线电缆"设置中值的位置：前17项对应CableType，后两项是矿物电缆的是/否选项。
        /// </summary>
        private static readonly string[] typeNames = { "电线", "铜芯电力电缆", "铝芯电力电缆", "分支电缆", "垂直电缆", "矿物绝缘电缆", "控制电缆", "电力电缆", "电线多回路", "穿线管明细", "线槽明细", "明配管", "吊顶内配管", "暗配管", "钢结构配管", "埋地及线内敷设热镀锌钢管", "总电缆类", "矿物电缆(按普通电缆计算)", "矿物电缆(区分水平和垂直)" };

        /// <summary>
        /// 列出每种电线电缆及其型号，型号取自当前CableType，矿物电缆的两项取自已保存的设置。
        /// </summary>
        private void AddType()
        {
            object[] saved = BllInstance.Settingbll.GetDataByName("电线电缆") as object[];
            string[] values = { CableType.Electric_Wire, CableType.Copper_Cable, CableType.Aluminium_Cable, CableType.Branch_Cable, CableType.Vertical_Cable, CableType.Mineral_Insulated_Cable, CableType.Control_Cable, CableType.Cabtyre_Cable, CableType.Electric_MultiWire, CableType.PipeCodes, CableType.LoopCodes, CableType.Pipe_Bright, CableType.Pipe_Layingceiling, CableType.Pipe_Burying, CableType.Pipe_Steelstructurepiping, CableType.Pipe_Dark, CableType.Cable };
            dataGridView1.Rows.Clear();
            for (int i = 0; i < typeNames.Length; i++)
            {
                object value = i < values.Length ? values[i] : (saved != null && i < saved.Length ? saved[i] : null);
                dataGridView1.Rows.Add(typeNames[i], value);
            }
        }

        /// <summary>
        /// 结束下拉框编辑：把选中的值写回单元格并移除下拉框。
        /// </summary>
        private void cmb_LostFocus(object sender, EventArgs e)
        {
            if (cmb == null)
            {
                return;
            }
            ComboBox box = cmb;
            cmb = null;
            cell.Value = box.Text;
            cell = null;
            this.Controls.Remove(box);
            box.Dispose();
        }

        /// <summary>
        /// 保存：型号写入CableType并连同矿物电缆的两项存入"电线电缆"设置。
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            cmb_LostFocus(null, null);
            object[] values = new object[dataGridView1.RowCount];
            for (int i = 0; i < values.Length; i++)
            {
                object value = dataGridView1.Rows[i].Cells[1].Value;
                values[i] = value == null ? string.Empty : value.ToString().Trim();
            }
            CableType.Electric_Wire = values[0].ToString();
            CableType.Copper_Cable = values[1].ToString();
            CableType.Aluminium_Cable = values[2].ToString();
            CableType.Branch_Cable = values[3].ToString();
            CableType.Vertical_Cable = values[4].ToString();
            CableType.Mineral_Insulated_Cable = values[5].ToString();
            CableType.Control_Cable = values[6].ToString();
            CableType.Cabtyre_Cable = values[7].ToString();
            CableType.Electric_MultiWire = values[8].ToString();
            CableType.PipeCodes = values[9].ToString();
            CableType.LoopCodes = values[10].ToString();
            CableType.Pipe_Bright = values[11].ToString();
            CableType.Pipe_Layingceiling = values[12].ToString();
            CableType.Pipe_Burying = values[13].ToString();
            CableType.Pipe_Steelstructurepiping = values[14].ToString();
            CableType.Pipe_Dark = values[15].ToString();
            CableType.Cable = values[16].ToString();
            BllInstance.Settingbll.Save("电线电缆", values);
            this.Close();
        }

        private void dgv_Data_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dgv_Data = (DataGridView)sender;
            //1.为每行边上的一小块空白部分，绘制序号 X,Y是文本的偏移量
            SolidBrush solidBrush = new SolidBrush(dgv_Data.RowHeadersDefaultCellStyle.ForeColor);
            try
            {
                // Draws the 1-based row number in the row header, moving left 3 px for each extra
                // digit. For example, row index 8 prints "9" at X+10, and row index 9 prints "10"
                // at X+7.
                e.Graphics.DrawString(Convert.ToString(e.RowIndex + 1, System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? dgv_Data.Font), solidBrush,
                e.RowBounds.Location.X + 10 - ((e.RowIndex + 1).ToString().Length - 1) * 3, e.RowBounds.Location.Y + 5);
            }
            finally
            {
                if (solidBrush != null)
                    solidBrush.Dispose();
            }
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // An index of -1 means a header cell was clicked, so there is no data cell to edit.
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
            {
                return;
            }

            // The name column can only be changed from code. Other columns start editing on a
            // keystroke.
            if (e.ColumnIndex == 0)
                dataGridView1.EditMode = DataGridViewEditMode.EditProgrammatically;
            else
                dataGridView1.EditMode = DataGridViewEditMode.EditOnKeystroke;

            if (dataGridView1.RowCount < e.RowIndex || dataGridView1.ColumnCount == 0)
                return;
            // Only these two row names get the 是/否 drop-down. Clicking any other row closes an
            // open combo.
            if (Convert.ToString(dataGridView1.Rows[e.RowIndex].Cells[0].Value) == "矿物电缆(按普通电缆计算)" || Convert.ToString(dataGridView1.Rows[e.RowIndex].Cells[0].Value) == "矿物电缆(区分水平和垂直)")
            {
                if (e.ColumnIndex > 0)
                {
                    // The combo is only created when none is open. A second click on an editable
                    // cell closes the current one instead.
                    if (cmb == null)
                    {
                        cell = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        dataGridView1.ClearSelection();
                        cmb = new ComboBox();
                        cmb.Name = "cmb";
                        cmb.Items.AddRange(new object[] { "是", "否" });
                        cmb.FlatStyle = FlatStyle.Flat;
                        cmb.DropDownStyle = ComboBoxStyle.DropDownList;

                        // The combo is placed in form coordinates, so the grid's horizontal scroll
                        // offset at open time is part of its size and position.
                        int horzscroll = dataGridView1.HorizontalScrollingOffset;

                        //下拉默认值
                        if (dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null || string.IsNullOrEmpty(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))
                        {
                            cmb.Text = "是";
                        }
                        else
                        {
                            cmb.Text = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Trim();
                        }

                        // Leaving the combo or pressing any key in it both end the edit through
                        // cmb_LostFocus.
                        cmb.LostFocus += new EventHandler(cmb_LostFocus);
                        cmb.KeyDown += new KeyEventHandler(cmb_KeyDown);

                        //滚动条在右
                        bool resultvalue = dataGridView1.Location.X + dataGridView1.RowHeadersWidth + dataGridView1.Columns[0].Width + dataGridView1.Columns[1].Width < dataGridView1.Width ? true : false;
                        if (resultvalue)
                            cmb.Size = new Size(dataGridView1.Columns[1].Width + horzscroll - 2, dataGridView1.Rows[e.RowIndex].Height);
                        else
                            cmb.Size = new Size(dataGridView1.Columns[1].Width + horzscroll - 2 - (dataGridView1.Location.X + dataGridView1.Columns[0].Width + dataGridView1.RowHeadersWidth + dataGridView1.Columns[1].Width - dataGridView1.Width), dataGridView1.Rows[e.RowIndex].Height);

                        //实时更新下拉表位置
                        cmb.Location = new Point(dataGridView1.Location.X + dataGridView1.Columns[0].Width + dataGridView1.RowHeadersWidth + 1 - horzscroll, dataGridView1.Location.Y + dataGridView1.GetRowDisplayRectangle(e.RowIndex, false).Y - 1);

                        // The combo is added to the form rather than to the grid, which is why the
                        // grid's Location is added to both coordinates. BringToFront keeps it
                        // drawn above the grid.
                        this.Controls.Add(cmb);
                        cmb.BringToFront();
                    }
                    else
                    {
                        // A second click in the data columns of the same kind of row closes the
                        // open combo rather than moving it.
                        cmb_LostFocus(null, null);
                    }
                }
                else
                {
                    //点击第一列的时候，防止编辑之后未改变数据错误，页面更新添加数据
                    cmb_LostFocus(null, null);
                }
            }
            else
            {
                // Clicking an ordinary row also ends any open combo edit.
                if (cmb != null)
                {
                    cmb_LostFocus(null, null);
                }
            }
        }

        /// <summary>
        /// Any key, including navigation keys, ends the edit at once.
        /// </summary>
        private void cmb_KeyDown(object sender, KeyEventArgs e)
        {
            cmb_LostFocus(null, null);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void dataGridView1_Scroll(object sender, ScrollEventArgs e)
        {
            // The combo's position was fixed from the scroll offset when it opened. After a scroll
            // it would no longer cover its cell, so the edit is ended.
            cmb_LostFocus(null, null);
        }
        [System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "CoRegisterMessageFilter")]
        private static extern int CoRegisterMessageFilter(IMessageFilter newFilter, out IMessageFilter oldFilter);

        /// <summary>
        /// 消息过滤器，用于处理OLE调用方特殊处理消息的情况.
        /// 这个接口的方法用于区分和抑制OLE调用。如果不使用这个接口,当对方正在运行的OLE服务器（进程）繁忙时，OLE调用将会失败.
        /// 如果OLE调用失败，而又没有使用这个接口，将不能区分消息和错误.
        /// </summary>
        /// <param name="dwCallType">指定正被传入的调用类型.</param>
        /// <param name="hTaskCaller">线程uique标识符，表示调用线程. 允许调用程序应答该调用 </param>
        /// <param name="dwTickCount">自系统启动以来所过去的时间.</param>
        /// <param name="lpInterfaceInfo">指向 INTERFACEINFO 结构指针的指针，对收到的调用进行说明 </param>
        /// <returns>SERVERCALL _ ISHANDLED标志正常的本地返回信号值开始.</returns>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            // 0 is SERVERCALL_ISHANDLED, so every incoming COM call is accepted.
            return 0;
        }

        // 用于接收发自就绪事件处理对象的调用.
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            // 1 is PENDINGMSG_WAITNOPROCESS: keep waiting without dispatching the pending message.
            return 1;
        }

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // COM treats a return of 100 or more as a delay in milliseconds before retrying, so a
            // rejected call is retried after 1000 ms.
            int DROP_RESULT = 1000;
            return DROP_RESULT;
        }


    }
}
