/*
 * Defines a settings form that also registers itself as the thread's COM message filter. The
 * parameterless constructor builds the controls and registers the filter. The constructor taking a
 * DefaultKeyValue chains to it, keeps the object and hands its rule to Load. A shared RowPostPaint
 * handler paints a 1-based row number into the row header of whichever grid raised it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Jalrelio;
using System.Data.SQLite;

namespace ALRELIN._0._1
{
    public partial class 计算规则表 : Form, IMessageFilter
    {
        /// <summary>
        /// Registers an IMessageFilter with OLE for the calling thread and returns the previously
        /// registered filter through the out parameter.
        /// </summary>
        [DllImport("ole32.dll")]
        static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter,
               out IMessageFilter lplpMessageFilter);
        /// <summary>
        /// Holds the object given to the second constructor, whose rule is passed to Load; it stays
        /// null when the parameterless constructor is used.
        /// </summary>
        private DefaultKeyValue keyvalue;
        private DataGridView dgv_PontRack;
        private GroupBox group_PontRackType;
        private RadioButton rd6;
        private RadioButton rd5;
        private TextBox tx_PontHeight;
        private Label label1;
        private Panel p_PontRack;
        private Panel P_PipingRack;
        private GroupBox group_PipingRackType;
        private RadioButton rd2;
        private RadioButton rd1;
        private Label label2;
        private DataGridView dgv_PipingRack;
        private TextBox tx_PipeHeight;
        private Panel p_Earth;
        private DataGridView dgv_Earth;
        private Label label3;
        private Panel p_Brush;
        private Label label4;
        private DataGridView dgv_Brush;
        private Panel p_KeepWarm;
        private Label label5;
        private DataGridView dgv_KeepWarm;
        private Panel p_KeepWarmPipingRack;
        private GroupBox group_KeepWarmPipingRackType;
        private RadioButton rd4;
        private RadioButton rd3;
        private Label label6;
        private DataGridView dgv_KeepWarmPipingRack;
        private TextBox tx_PipeHeight1;
        private Panel p_Aczolling;
        private Label label7;
        private DataGridView dgv_Aczoiling;
        private Panel panel8;
        private Label label9;
        private Label label8;
        private TextBox tx_Condition;
        private Label label11;
        private TextBox tx_Specification;
        private Label label12;
        private Label label14;
        private Label label13;
        private Button button1;
        private Button btn_PontRack;
        private Button btn_PipingRack;
        private Button btn_Earth;
        private Button btn_Brush;
        private Button btn_KeepWarm;
        private Button btn_KeepWarmPipingRack;
        private Button btn_Acoziling;
        private Panel p_SprayerCalc;
        private Label label10;
        private TextBox tx_Sprayer_Count;
        private Label label18;
        private TextBox tx_Sprayer_Width;
        private Label label17;
        private Label label16;
        private Label label15;
        private Label label21;
        private TextBox tx_Pipe_Count;
        private Label label22;
        private Button btn_SprayerCount;
        private System.ComponentModel.IContainer components = null;
        public 计算规则表()
        {
            InitializeComponent();
            // Registers this form as the OLE message filter; the previous filter comes back in
            // oldFilter, which is put back when the form closes.
            CoRegisterMessageFilter(this, out IMessageFilter oldFilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(oldFilter, out _);
        }

        /// <summary>
        /// Chaining to this() means the controls exist and the filter is registered before Load
        /// receives the rule.
        /// </summary>
        public 计算规则表(DefaultKeyValue keyvalue):this()
        {
            this.keyvalue = keyvalue;
            this.Load(keyvalue.rule);
        }

        private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            using (SolidBrush b = new SolidBrush(dataGridView.RowHeadersDefaultCellStyle.ForeColor))
            {
                // Draws the number in the header's foreground colour, 10 pixels in and 5 down,
                // moving left 3 pixels per extra digit: row index 0 prints "1" at X+10, and row
                // index 9 prints "10" at X+7.
                e.Graphics.DrawString((e.RowIndex + 1).ToString(System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? dataGridView.Font), b, e.RowBounds.Location.X + 10 - (((e.RowIndex + 1).ToString()).Length - 1) * 3, e.RowBounds.Location.Y + 5);
            }
        }
    }
}
