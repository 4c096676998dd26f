/*
 * Lists search results per drawing in a read-only grid and passes the results behind a row to
 * DBFunction.func_Location when the user double-clicks it or uses the menu on the first row.
 * update fills the grid from a dictionary keyed by data source and sets each row's Tag to the
 * List<DBResult> it shows, and the click handlers read only that Tag. The form also registers
 * itself as the thread's COM message filter, so COM calls that are rejected while the form is open
 * are retried.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.Caching;
using CADLocation;
using Microsoft.VisualBasic.Devices;
using Jalrelio;
using System.Data.SqlClient;

namespace ALRELIN._0._1
{
    public partial class 详细数据 : Form, IMessageFilter
    {
        /// <summary>
        /// Registers an IMessageFilter for the calling thread's COM apartment, so the three filter
        /// methods below decide how incoming calls, pending messages and rejected outgoing calls
        /// are handled.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        List<DBResult> list = null;
        object[] obj = null;

        public 详细数据()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            IMessageFilter refFilter;
            CoRegisterMessageFilter(this, out refFilter);
            this.FormClosed += (s, e) => { IMessageFilter f; CoRegisterMessageFilter(refFilter, out f); };
            this.Load += 详细数据_Load;
            TopMost = true;

        }

        /// <summary>
        /// obj is {type, mode, results by data source}.
        /// </summary>
        public 详细数据(object[] obj) : this()
        {
            this.obj = obj;
        }

        /// <summary>
        /// data is either the results by data source or one list of results.
        /// </summary>
        public 详细数据(object type, object mode, object data) : this()
        {
            if (data is List<DBResult>) this.list = data as List<DBResult>;
            else this.obj = new object[] { type, mode, data };
        }

        /// <summary>
        /// Shows other results in the open window, given as the constructor takes them.
        /// </summary>
        internal void update(object type, object mode, object data)
        {
            if (data is List<DBResult>) update(data as List<DBResult>);
            else update(new object[] { type, mode, data });
        }

        /// <summary>
        /// One list of results is shown as a single data source.
        /// </summary>
        internal void update(List<DBResult> list)
        {
            update(new object[] { null, null, new Dictionary<string, List<DBResult>>() { { "数据", list } } });
        }

        /// <summary>
        /// Locates in the drawing the results behind the selected rows.
        /// </summary>
        private void 查询所选ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var results = new List<DBResult>();
            foreach (var row in dataGridView1.SelectedCells.Cast<DataGridViewCell>().Select(cell => dataGridView1.Rows[cell.RowIndex]).Distinct())
                if (row.Tag is List<DBResult>) results.AddRange(row.Tag as List<DBResult>);
            if (results.Count > 0) DBFunction.func_Location(results);
        }

        /// <summary>
        /// Calls the update overload that matches whichever single field is set; if both fields or
        /// neither are set, the grid is left as it is.
        /// </summary>
        private void 详细数据_Load(object sender, EventArgs e)
        {
            if (list != null || obj != null)
            {
                if (list != null && obj == null)
                {
                    update(list);
                }
                else if (list == null && obj != null)
                    update(obj);
            }
        }

        /// <summary>
        /// Acts only on a three-element array whose third element is a Dictionary of data-source
        /// key to results. It adds one summary row per drawing first, then one detail row per
        /// result. The menu handler relies on this order, because it expects row 0 to be a summary
        /// row.
        /// </summary>
        internal void update(object[] obj)
        {
            dataGridView1.Rows.Clear();
            if (obj.Length == 3)
            {
                List<SystemModel> list = BllInstance.Systembll.GetSet();
                List<ProjectModel> plist = BllInstance.Projectbll.GetSet();
                Dictionary<string, List<DBResult>> dic = obj[2] as Dictionary<string, List<DBResult>>;
                Dictionary<string, Dictionary<string, List<DBResult>>> neww = new Dictionary<string, Dictionary<string, List<DBResult>>>();
                Dictionary<string, List<DBResult>> dicc = new Dictionary<string, List<DBResult>>();
                if (dic != null)
                {
                    foreach (KeyValuePair<string, List<DBResult>> kv in dic)
                    {
                        if (kv.Value != null && kv.Value.Count > 0)
                            foreach (DBResult r in kv.Value)
                            {
                                // Results with no drawing name are dropped from both groupings.
                                if (r.DocumentName == null) continue;
                                if (!dicc.ContainsKey(r.DocumentName)) dicc.Add(r.DocumentName, new List<DBResult>());
                                dicc[r.DocumentName].Add(r);
                                if (!neww.ContainsKey(r.DocumentName)) neww.Add(r.DocumentName, new Dictionary<string, List<DBResult>>());
                                if (!neww[r.DocumentName].ContainsKey(kv.Key)) neww[r.DocumentName].Add(kv.Key, new List<DBResult>());
                                neww[r.DocumentName][kv.Key].Add(r);
                            }
                    }
                    // Summary rows: the 数据 cell joins every result for the drawing with commas,
                    // and the Tag holds all of them, so locating a summary row passes the whole
                    // set.
                    foreach (KeyValuePair<string, List<DBResult>> kv in dicc)
                    {
                        int i = dataGridView1.Rows.Add();
                        dataGridView1.Rows[i].Cells["图纸名"].Value = kv.Key;
                        dataGridView1.Rows[i].Cells["数据源"].Value = "所有数据";
                        List<string> list1 = new List<string>();
                        List<DBResult> list2 = new List<DBResult>();
                        foreach (DBResult r in kv.Value)
                        {
                            list1.Add(r.Result);
                            list2.Add(r);
                        }
                        dataGridView1.Rows[i].Cells["数据"].Value = string.Join(",", list1);
                        dataGridView1.Rows[i].Tag = list2;
                    }


                    // Becomes true if any source key has three parts, and only then are the system
                    // and project name columns shown.
                    bool bl = false;
                    foreach (KeyValuePair<string, Dictionary<string, List<DBResult>>> kv in neww)
                    {
                        foreach (KeyValuePair<string, List<DBResult>> dickv in kv.Value)
                        {
                            foreach (DBResult r in dickv.Value)
                            {
                                int i = dataGridView1.Rows.Add();
                                dataGridView1.Rows[i].Cells["图纸名"].Value = kv.Key;
                                string val = dickv.Key;
                                // A key such as "S1,DS,P7" fills the system name for ID S1, the
                                // data source "DS" and the project name for ID P7. A key with any
                                // other number of commas goes into the data source column
                                // unchanged.
                                if (dickv.Key.Split(',').Length == 3)
                                {
                                    string systemid = dickv.Key.Split(',')[0];
                                    string datasource = dickv.Key.Split(',')[1];
                                    string projectid = dickv.Key.Split(',')[2];
                                    string SystemName = list.Where(predicate => predicate.ID == systemid).Select(predicate => predicate.name).FirstOrDefault();
                                    string Projectname = plist.Where(predicate => predicate.ID == projectid).Select(predicate => predicate.name).FirstOrDefault();
                                    dataGridView1.Rows[i].Cells["系统名称"].Value = SystemName;
                                    dataGridView1.Rows[i].Cells["数据源"].Value = datasource;
                                    dataGridView1.Rows[i].Cells["工程名称"].Value = Projectname;
                                    bl = true;
                                }
                                else
                                    dataGridView1.Rows[i].Cells["数据源"].Value = dickv.Key;

                                string StrName = "";
                                StrName = r.Result;
                                // Leading and trailing '+' characters are stripped for display
                                // only; the Tag keeps the DBResult as it is.
                                dataGridView1.Rows[i].Cells["数据"].Value = StrName.Trim('+');
                                dataGridView1.Rows[i].Tag=new List<DBResult>() { r };
                            }
                        }
                    }
                    dataGridView1.Columns["系统名称"].Visible = bl;
                    dataGridView1.Columns["工程名称"].Visible = bl;
                }
            }
        }

        /// <summary>
        /// Draws the 1-based row number in the row header. The x offset moves 3 px left for each
        /// digit after the first, so row 10 starts at left edge + 7.
        /// </summary>
        private void dataGridView1_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView gridView = (DataGridView)sender;
            SolidBrush crBrush = new SolidBrush(gridView.RowHeadersDefaultCellStyle.ForeColor);
            try
            {
                e.Graphics.DrawString(Convert.ToString(e.RowIndex + 1, global::System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? gridView.Font), crBrush, (float)(e.RowBounds.Location.X + 10 - ((e.RowIndex + 1).ToString().Length - 1) * 3), (float)(e.RowBounds.Location.Y + 5));
            }
            finally
            {
                SolidBrush _SolidBrush = crBrush;
                if (crBrush != null)
                    _SolidBrush.Dispose();
            }
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is a header double-click, and the Tag type check skips rows that do not
            // hold results.
            if (e.RowIndex != -1 &&
                dataGridView1.Rows.Count > 0 &&
                dataGridView1.Rows[e.RowIndex].Tag != null &&
                dataGridView1.Rows[e.RowIndex].Tag is List<DBResult>)
            {
                List<DBResult> list = dataGridView1.Rows[e.RowIndex].Tag as List<DBResult>;
                DBFunction.func_Location(list);
            }
        }

        #region 消息过滤器
        /// <summary>
        /// Returning 0 (SERVERCALL_ISHANDLED) accepts every incoming COM call.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            int r = 0;
            return r;
        }

        /// <summary>
        /// Returning 1 (PENDINGMSG_WAITNOPROCESS) keeps waiting for the call to finish without
        /// dispatching the pending message.
        /// </summary>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            int r = 1;

            return r;
        }

        /// <summary>
        /// A value of 100 or more tells COM to retry the rejected call after that many
        /// milliseconds, here about one second, and to keep doing so until it is accepted.
        /// </summary>
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            int r = 1000;
            return r;
        }
        #endregion

        /// <summary>
        /// Uses only row 0 and acts only when its second cell reads "所有数据", which marks it as the
        /// summary row update adds first for the first drawing.
        /// </summary>
        private void 查询所有ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView1.RowCount > 0)
            {
                object dgvcellval_tabname = dataGridView1.Rows[0].Cells[1].Value;
                bool bl = string.IsNullOrEmpty(dgvcellval_tabname != null ? dgvcellval_tabname.ToString().Trim() : "") == false;
                if (bl)
                {
                    string firstSource = dataGridView1.Rows[0].Cells[1].Value.ToString();
                    if (firstSource == "所有数据")
                    {
                        if (dataGridView1.Rows[0].Tag != null && dataGridView1.Rows[0].Tag is List<DBResult>)
                            DBFunction.func_Location(dataGridView1.Rows[0].Tag as List<DBResult>);
                    }
                }
            }
        }
    }
}
