/*
 * Shows the electrical price tables for the chosen quota type as read-only grids, one per tab. The
 * constructor builds the controls, calls StaticHelper.ApplyNightMode and registers the form as the thread's
 * COM message filter, then hooks Load. Load reads the quota type from the dictionary and only then
 * calls LoadDefaultData, which binds each grid to one table of
 * StaticHelper.CommunalTabledics[quotatype].electricTable. Every bound grid gets unsortable
 * columns and centered headers. Most grids also get Chinese headers built from the English column
 * names and fixed widths.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 电气编码价格表 : Form, IMessageFilter
    {
        /// <summary>
        /// Key into StaticHelper.CommunalTabledics; it stays "13" unless the dictionary supplies a
        /// non-null value.
        /// </summary>
        string quotatype;
        private IContainer components;
        private Button button1;
        private Button button2;
        private Button button3;
        private TabControl tabControl1;
        private TabPage 电缆头;
        private TabPage 铜芯电缆;
        private TabPage 电线;
        private TabPage 铝芯电缆;
        private TabPage 多股软线;
        private DataGridView dgv10;
        private TabPage 矿物电缆;
        private TabPage 预分支电缆;
        private TabPage 竖直通道电缆;
        private TabPage 控制电缆;
        private TabPage 橡套电缆;
        private DataGridView dgv1;
        private DataGridView dgv2;
        private DataGridView dgv3;
        private DataGridView dgv4;
        private DataGridView dgv5;
        private DataGridView dgv6;
        private DataGridView dgv7;
        private DataGridView dgv8;
        private DataGridView dgv9;
        private TabPage 配电箱;
        private TabPage 灯具;
        private DataGridView dataGridView1;
        private DataGridView dataGridView2;

        [DllImport("ole32.dll", EntryPoint = "CoRegisterMessageFilter")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        public 电气编码价格表()
        {
            this.components = null;
            this.InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            // Passes the form itself as the filter, so HandleInComingCall and MessagePending
            // answer COM calls on this thread; the previous filter returned through the out
            // parameter is put back when the form closes.
            CoRegisterMessageFilter(this, out IMessageFilter previousFilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(previousFilter, out _);
            this.Load += new EventHandler(this.电气编码价格表_Load);
        }

        private void 电气编码价格表_Load(object sender, EventArgs e)
        {
            this.quotatype = "13";
            DictionaryModel model = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            if (model != null)
            {
                // The result of StaticHelper.BinaryDeserialize is used only when it is non-null; otherwise the
                // default set above is kept.
                object obj = StaticHelper.BinaryDeserialize(model.value);
                if (obj != null)
                    this.quotatype = obj.ToString();
            }
            // Must run after quotatype is set, since every table lookup is keyed by it.
            this.LoadDefaultData();
        }

        private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            SolidBrush solidBrush = new SolidBrush(dataGridView.RowHeadersDefaultCellStyle.ForeColor);
            try
            {
                // Draws the 1-based row number, moved 3 px left per extra digit so wider numbers
                // stay roughly in place: row index 0 gives "1" at X+10, row index 9 gives "10" at
                // X+7.
                e.Graphics.DrawString(Convert.ToString(e.RowIndex + 1, System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? dataGridView.Font), solidBrush, e.RowBounds.Location.X + 10 - ((e.RowIndex + 1).ToString().Length - 1) * 3, e.RowBounds.Location.Y + 5);
            }
            finally
            {
                solidBrush?.Dispose();
            }
        }

        private void button1_Click(object sender, EventArgs e) => this.Initial();

        private void LoadDefaultData()
        {
            // With no electric table for this quota type, nothing is bound and every grid stays
            // empty.
            if (StaticHelper.CommunalTabledics[this.quotatype].electricTable == null)
                return;

            // Helper function to setup a DataGridView
            void SetupDataGridView(DataGridView grid, object sourceTable, bool translateHeaders, int columnWidth, bool widenSpecific, bool centerCells)
            {
                // A null table leaves the grid untouched, including its header alignment.
                if (sourceTable != null)
                {
                    grid.DataSource = sourceTable;
                    foreach (DataGridViewColumn column in grid.Columns)
                    {
                        if (translateHeaders)
                        {
                            // Replace works on substrings, so a name such as "CableName" becomes
                            // "Cable名称"; only names containing these fragments change.
                            column.HeaderText = column.Name
                                .Replace("Name", "名称")
                                .Replace("Specific", "规格")
                                .Replace("Aera", "截面积")
                                .Replace("Code", "编码")
                                .Replace("Price", "单价");
                        }

                        // Stops header clicks from reordering the rows.
                        column.SortMode = DataGridViewColumnSortMode.NotSortable;

                        if (columnWidth > 0)
                            column.Width = columnWidth;

                        // Runs after the fixed width so the spec column ends at 100. Because it
                        // tests HeaderText, it matches the translated "规格".
                        if (widenSpecific && column.HeaderText.IndexOf("规格") > -1)
                            column.Width = 100;
                    }

                    // Only data cells depend on centerCells; headers are always centered.
                    if (centerCells)
                        grid.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    grid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
            }

            // Set up each DataGridView
            SetupDataGridView(dataGridView1, StaticHelper.CommunalTabledics[this.quotatype].electricTable.Electric_Box_Table, false, 0, false, false);
            // The box table keeps its original column names and widths; the cable head table is
            // translated but keeps default widths and left-aligned cells.
            SetupDataGridView(dgv1, StaticHelper.CommunalTabledics[this.quotatype].electricTable.Cable_Head_Table, true, 0, false, false);
            SetupDataGridView(dgv2, StaticHelper.CommunalTabledics[this.quotatype].electricTable.Electric_Wire_Table, true, 80, false, true);
            SetupDataGridView(dgv3, StaticHelper.CommunalTabledics[this.quotatype].electricTable.Copper_Cable_Table, true, 80, false, true);
            SetupDataGridView(dgv4, StaticHelper.CommunalTabledics[this.quotatype].electricTable.Aluminium_Cable_Table, true, 80, false, true);
            // Only the branch cable grid widens its spec column.
            SetupDataGridView(dgv5, StaticHelper.CommunalTabledics[this.quotatype].electricTable.Branch_Cable_Table, true, 80, true, true);
            SetupDataGridView(dgv6, StaticHelper.CommunalTabledics[this.quotatype].electricTable.Vertical_Cable_Table, true, 80, false, true);
            SetupDataGridView(dgv7, StaticHelper.CommunalTabledics[this.quotatype].electricTable.Mineral_Insulated_Cable_Table, true, 80, false, true);
            SetupDataGridView(dgv8, StaticHelper.CommunalTabledics[this.quotatype].electricTable.Control_Cable_Table, true, 80, false, true);
            SetupDataGridView(dgv9, StaticHelper.CommunalTabledics[this.quotatype].electricTable.Cabtyre_Cable_Table, true, 80, false, true);
            SetupDataGridView(dgv10, StaticHelper.CommunalTabledics[this.quotatype].electricTable.Electric_MultiWire_Table, true, 80, false, true);
            // The light table keeps its column names, but every column is 120 wide.
            SetupDataGridView(dataGridView2, StaticHelper.CommunalTabledics[this.quotatype].electricTable.Electric_Light_Table, false, 120, false, true);
        }


        private void button3_Click(object sender, EventArgs e) => this.Close();

        /// <summary>
        /// Binds every grid again to the tables of the current quota type, restoring the headers
        /// and widths LoadDefaultData gives them.
        /// </summary>
        private void Initial() => this.LoadDefaultData();

        /// <summary>
        /// Returns 0 for every incoming COM call, so each call is accepted.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo) => 0;

        /// <summary>
        /// Returns 1 whenever a message arrives during an outgoing COM call, so the call continues
        /// and the message is not dispatched.
        /// </summary>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType) => 1;

        /// <summary>
        /// Returns 1000, so COM retries a rejected call after one second.
        /// </summary>
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType) => 1000;
    }
}
