/*
 * Lets the user fill in and check material and specification IDs across a two-level set of tabs,
 * each inner page holding one grid bound to a DataTable whose Tag is a string array of system name
 * and material type. The ID button matches every table's rows against the catalogue lists
 * texturelist and specificationslist. CreateID fills the selected rows from the catalogue, from
 * other rows or with new GUIDs. The test button copies all tables and stops at the first row that
 * names a material or specification without an ID, bringing that table's tab forward. The form
 * also registers itself as the thread's COM message filter, so rejected COM calls are retried.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_ComputationalCoding : Form, IMessageFilter
    {
        /// <summary>
        /// Registers the form as the thread's OLE message filter and hooks the Load handler after
        /// the controls exist. The previous filter returned in oldFilter is not kept or restored.
        /// </summary>
        public Frm_ComputationalCoding()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            IMessageFilter oldFilter;
            CoRegisterMessageFilter(this, out oldFilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(oldFilter, out _);
            this.Load += new EventHandler(this.Frm_ComputationalCoding_Load);
        }

        /// <summary>
        /// Inserts ten blank rows into the current grid's DataTable at the row of the first
        /// selected cell. Each insert goes in at the same index, so the selected row and everything
        /// below it move down by ten. Nothing happens when no cell is selected.
        /// </summary>
        /// <summary>
        /// One outer tab per trade and one inner tab per sheet of that trade's code workbook
        /// (Code\编码\&lt;quota type&gt;\&lt;trade&gt;&lt;quota type&gt;.et); each grid's Tag is {trade, sheet}, and the
        /// 材质ID and 规格ID columns are added where a sheet lacks them. The material and
        /// specification catalogue of the open file is read for matching.
        /// </summary>
        private void Frm_ComputationalCoding_Load(object sender, EventArgs e)
        {
            texturelist = BllInstance.Texturebll.GetSet(null) as List<TextureModel>;
            specificationslist = BllInstance.Specificationsbll.GetSet() as List<SpecificationsModel>;
            string quotatype = "13";
            var dictionary = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            if (dictionary != null)
            {
                var value = StaticHelper.BinaryDeserialize(dictionary.value);
                if (value != null) quotatype = value.ToString();
            }
            var menu = new ContextMenuStrip();
            menu.Items.Add("插入10行", null, AddTenLine);
            menu.Items.Add("生成ID", null, CreateID);
            foreach (var trade in new string[] { "给排水", "电气", "桥架", "弱电智能化", "通风排烟", "外墙保温", "灯具" })
            {
                string file = string.Format(@"{0}\Code\编码\{1}\{2}{1}.et", Application.StartupPath, quotatype, trade);
                if (!System.IO.File.Exists(file)) continue;
                var tradepage = new TabPage(trade);
                var sheets = new TabControl() { Dock = DockStyle.Fill };
                tradepage.Controls.Add(sheets);
                tabControl1.TabPages.Add(tradepage);
                foreach (DataTable table in ExcelOperation.ReadExcel(file).Tables)
                {
                    foreach (var column in new[] { "材质ID", "规格ID" })
                        if (!table.Columns.Contains(column)) table.Columns.Add(column);
                    string sheet = table.TableName.Trim('[', ']');
                    var page = new TabPage(sheet) { Name = sheet };
                    var dgv = new DataGridView() { Dock = DockStyle.Fill, DataSource = table, Tag = new string[] { trade, table.TableName }, ContextMenuStrip = menu };
                    dgv.RowPostPaint += dgv_RowPostPaint;
                    dgv.KeyDown += dgv_KeyDown;
                    dgv.CellEndEdit += dgv_CellEndEdit;
                    page.Controls.Add(dgv);
                    sheets.TabPages.Add(page);
                }
            }
        }

        /// <summary>
        /// A changed material drops the row's material and specification IDs, a changed
        /// specification its specification ID, so they are matched again.
        /// </summary>
        private void dgv_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            DataTable table = dgv.DataSource as DataTable;
            if (e.RowIndex < 0 || e.RowIndex >= table.Rows.Count) return;
            string column = dgv.Columns[e.ColumnIndex].Name;
            if (column == "材质") table.Rows[e.RowIndex]["材质ID"] = string.Empty;
            if (column == "材质" || column == "规格") table.Rows[e.RowIndex]["规格ID"] = string.Empty;
        }

        private void SetDataGridViewRowXh(DataGridViewRowPostPaintEventArgs e, DataGridView dataGridView)
        {
            using (var b = new System.Drawing.SolidBrush(dataGridView.RowHeadersDefaultCellStyle.ForeColor))
            {
                e.Graphics.DrawString((e.RowIndex + 1).ToString(System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? dataGridView.Font), b, e.RowBounds.Location.X + 3, e.RowBounds.Location.Y + 4);
            }
        }

        /// <summary>
        /// One checked row: its material, its specification and the specification's ID.
        /// </summary>
        private class TExtureAndSpecifications
        {
            public TextureModel texturemodel;
            public SpecificationsModel specificationsmodel;
            public string specificationsID;
        }

        private void AddTenLine(object sender, EventArgs e)
        {
            DataGridView dgv = GetCurrentDGV();
            if (dgv.SelectedCells.Count == 0)
            {
                return;
            }
            DataTable table = dgv.DataSource as DataTable;
            int rowIndex = dgv.SelectedCells[0].RowIndex;
            for (int i = 0; i < 10; i++)
            {
                table.Rows.InsertAt(table.NewRow(), rowIndex);
            }
        }

        /// <summary>
        /// Hands each painted row and its grid to SetDataGridViewRowXh, so one handler can serve
        /// every grid.
        /// </summary>
        private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView tempdgv = sender as DataGridView;
            SetDataGridViewRowXh(e, tempdgv);
        }

        /// <summary>
        /// Backspace clears every selected cell, Ctrl+C puts the selected cells on the clipboard,
        /// and Ctrl+V pastes tab-separated text. Every changed cell is passed to dgv_CellEndEdit,
        /// so it gets the same follow-up as a cell edited by hand.
        /// </summary>
        private void dgv_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Back:
                    DataGridView dgvd = sender as DataGridView;
                    foreach (DataGridViewCell celld in dgvd.SelectedCells)
                    {
                        celld.Value = string.Empty;
                        // Calling the end-edit handler for each cleared cell applies the same
                        // after-edit logic to every cell that was cleared.
                        dgv_CellEndEdit(sender, new DataGridViewCellEventArgs(celld.ColumnIndex, celld.RowIndex));
                    }
                    break;
                case Keys.C:
                    {
                        if (e.Control)
                        {
                            if ((sender as DataGridView).SelectedCells.Count == 0)
                            {
                                return;
                            }
                            Clipboard.SetDataObject((sender as DataGridView).SelectedCells);
                        }
                    }
                    break;
                case Keys.V:
                    {
                        if (e.Control)
                        {
                            DataGridView dgv = sender as DataGridView;
                            // Pasting starts at the first selected cell. Lines split on '\n' fill
                            // successive rows, and '\t' fields fill successive columns to the
                            // right.
                            object o = Clipboard.GetDataObject().GetData(typeof(string));
                            if (o == null)
                                return;
                            int curRowIndex = dgv.SelectedCells[0].RowIndex;//行
                            DataGridViewSelectedCellCollection column = dgv.SelectedCells;
                            int curColIndex = column[0].ColumnIndex;//列
                            int tempRowIndex = curRowIndex;
                            int tempColIndex = curColIndex;
                            string s = o.ToString();
                            char[] spli = new char[] { '\n' };
                            string[] lines = s.Split(spli);
                            for (int line = 0; line < lines.Length; line++)
                            {
                                // Lines past the last grid row are dropped, so a paste never adds
                                // rows.
                                if (tempRowIndex >= dgv.Rows.Count)
                                    break;
                                if (line == lines.Length - 1 && lines[line].Length == 0)
                                    break;
                                string subline = lines[line];
                                tempColIndex = curColIndex;
                                char[] splits = new char[] { '\t' };
                                string[] subcells = subline.Split(splits);
                                for (int j = 0; j < subcells.Length; j++)
                                {
                                    string subcell = subcells[j];
                                    // Only columns 0 to 4 take pasted values. Extra fields on a
                                    // line are skipped, while the rest of the line is still read.
                                    if (tempColIndex >= 5)
                                        continue;
                                    // Trim also strips the '\r' left behind by CRLF line ends. For
                                    // example, "a\tb\r\nc\td" pasted at row 2, column 1 puts a and
                                    // b in row 2 and c and d in row 3.
                                    dgv.Rows[tempRowIndex].Cells[tempColIndex].Value = subcell.Trim();
                                    dgv_CellEndEdit(dgv, new DataGridViewCellEventArgs(tempColIndex, tempRowIndex));
                                    tempColIndex++;
                                }
                                tempRowIndex++;

                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fills empty 材质ID and 规格ID cells in the rows of the current grid that hold a selected
        /// cell. Grid row indexes are used directly as DataTable row indexes, so the two orders
        /// must match.
        /// </summary>
        private void CreateID(object sender, EventArgs e)
        {
            DataGridView dgv = GetCurrentDGV();
            DataTable table = dgv.DataSource as DataTable;
            var celllist = dgv.SelectedCells;
            List<int> rowIndexlist = new List<int>();
            // A row with several selected cells is handled only once.
            foreach (DataGridViewCell c in celllist)
            {
                if (!rowIndexlist.Contains(c.RowIndex))
                {
                    rowIndexlist.Add(c.RowIndex);
                }
            }
            // Caches one material ID per name for this call, so selected rows that share a new
            // material name get the same ID.
            Dictionary<string, string> dicstexture = new Dictionary<string, string>();
            foreach (int rowindex in rowIndexlist)
            {
                object id = dgv.Rows[rowindex].Cells["材质ID"].Value;
                object specid = dgv.Rows[rowindex].Cells["规格ID"].Value;
                if (string.IsNullOrEmpty(id == null ? null : id.ToString().Trim())) //材质ID
                {
                    if (dgv.Columns.Contains("材质"))//赋值
                    {
                        object texturename = dgv.Rows[rowindex].Cells["材质"].Value;
                        if (!string.IsNullOrEmpty(texturename == null ? null : texturename.ToString().Trim()))
                        {
                            // Looks first in the catalogue for a material with that name and the
                            // grid's material type (Tag[1]). Both names are trimmed before
                            // they are compared.
                            var texture = texturelist.FirstOrDefault(predicate => predicate.name.Trim() == texturename.ToString().Trim() && predicate.textureType == (dgv.Tag as string[])[1]);//先去系统材质库里面找
                            if (texture == null)
                            {
                                // With no catalogue entry, it reuses the ID of the first table row
                                // with the same trimmed material name. If that row's ID is empty,
                                // possibly because it is this very row, a new GUID is made. For
                                // example, two selected rows named Q235 with no ID anywhere both
                                // get the same new GUID G.
                                DataRow row = table.AsEnumerable().FirstOrDefault(predicate => predicate["材质"].ToString().Trim() == texturename.ToString().Trim());//已赋值信息里面找
                                if (!dicstexture.ContainsKey(texturename.ToString()))//都找不到就新建材质ID
                                {
                                    dicstexture.Add(texturename.ToString(), (string.IsNullOrEmpty(row["材质ID"].ToString()) ? Guid.NewGuid().ToString() : row["材质ID"].ToString().Trim()));
                                }
                                table.Rows[rowindex]["材质ID"] = dicstexture[texturename.ToString()];//赋值材质ID
                            }
                            else
                                table.Rows[rowindex]["材质ID"] = texture.ID.ToString();
                        }
                    }
                }
                if (string.IsNullOrEmpty(specid == null ? null : specid.ToString().Trim())) //规格ID
                {
                    if (dgv.Columns.Contains("规格"))//赋值
                    {
                        object specificationsname = dgv.Rows[rowindex].Cells["规格"].Value;
                        if (!string.IsNullOrEmpty(specificationsname == null ? null : specificationsname.ToString().Trim()))
                        {
                            // The material ID is set above before this lookup, so a specification
                            // is looked up under the material this pass has just assigned. If the
                            // catalogue has no specification with that name under that material, a
                            // new GUID is used.
                            var spec = specificationslist.FirstOrDefault(predicate => predicate.name.Trim() == specificationsname.ToString().Trim() && predicate.TextureID == table.Rows[rowindex]["材质ID"].ToString().Trim());//先去系统规格库里面找
                            if (spec == null)
                                table.Rows[rowindex]["规格ID"] = Guid.NewGuid();
                            else
                                table.Rows[rowindex]["规格ID"] = spec.ID.ToString();
                        }
                    }
                }
            }
            //重置所有列宽
            foreach (DataGridViewColumn item in dgv.Columns)
            {
                // Columns are resized to fit the new ID text.
                item.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
        }

        /// <summary>
        /// Runs GetID on every grid in every inner tab page, then disables itself and enables the
        /// test button, so the catalogue pass runs once before testing.
        /// </summary>
        private void bt_GetID_Click(object sender, EventArgs e)
        {
            foreach (Control item in tabControl1.TabPages)
            {
                foreach (Control item1 in item.Controls)
                {
                    foreach (TabPage page in (item1 as TabControl).TabPages)
                    {
                        foreach (DataGridView dgv in page.Controls)
                        {
                            string[] tag = dgv.Tag as string[];
                            // Strips brackets from Tag[1] in place. The cleaned material type then
                            // stays in the Tag for CreateID and ToSqlite_Click.
                            tag[1] = tag[1].Trim(new char[] { '[', ']' });
                            DataTable table = dgv.DataSource as DataTable;
                            GetID(table, tag[0], tag[1].ToString());
                        }
                    }
                }
            }
            this.bt_GetID.Enabled = false;
            this.ToSqlite.Enabled = true;
        }

        /// <summary>
        /// For tables with a 材质 column, it writes catalogue IDs into rows whose material name,
        /// system name and material type match exactly (names not trimmed). It then writes the ID
        /// of the specification under that material whose trimmed name matches. Rows with no match
        /// keep their current IDs. Matched rows are overwritten even if they already had IDs.
        /// </summary>
        private void GetID(DataTable table, string systemName, string texturetype)
        {
            string texturecolname = "";
            string speccolname = "";
            if (table.Columns.Contains("材质"))
                texturecolname = "材质";
            if (!string.IsNullOrEmpty(texturecolname))
            {
                if (table.Columns.Contains("规格"))
                    speccolname = "规格";
                foreach (DataRow row in table.Rows)
                {
                    //收集材质ID
                    string texturename = row[texturecolname].ToString();
                    var firsttexture = texturelist.FirstOrDefault(predicate => predicate.systemName == systemName && predicate.textureType == texturetype && predicate.name == texturename);
                    if (firsttexture != null)
                    {
                        row["材质ID"] = firsttexture.ID;
                        //收集规格ID
                        if (!string.IsNullOrEmpty(speccolname))
                        {
                            string specificationsname = row[speccolname].ToString();
                            var firstspec = specificationslist.FirstOrDefault(predicate => predicate.TextureID == firsttexture.ID && predicate.name.Trim() == specificationsname.Trim());
                            if (firstspec != null)
                            {
                                row["规格ID"] = firstspec.ID;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 获取当前DGV
        /// </summary>
        /// <returns></returns>
        private DataGridView GetCurrentDGV()
        {
            // Assumes that the first control of the selected outer page is a TabControl and that
            // the first control of its selected page is the grid.
            Control ctl1 = tabControl1.SelectedTab.Controls[0];
            TabControl tabControl = ctl1 as TabControl;
            Control.ControlCollection tabpages = tabControl.SelectedTab.Controls;
            DataGridView dgv = tabpages[0] as DataGridView;
            return dgv;
        }

        /// <summary>
        /// Copies every grid's table with its Tag values into Model objects, then walks each row in
        /// tab order. It stops at the first row with a name but an empty ID. Otherwise it builds
        /// material and specification models with display orders and reports success.
        /// </summary>
        private void ToSqlite_Click(object sender, EventArgs e)
        {
            List<Model> modellist = new List<Model>();
            //获取所有信息
            foreach (Control item in tabControl1.TabPages)
            {
                TabControl tabControl = item.Controls[0] as TabControl;
                foreach (Control subitem in tabControl.Controls)
                {
                    foreach (DataGridView dgv in subitem.Controls)
                    {
                        Model m = new Model();
                        m.systemname = (dgv.Tag as string[])[0];
                        m.systemtype = (dgv.Tag as string[])[1];
                        // Copy takes a snapshot, so the checks run on fixed data rather than on
                        // the bound grid tables.
                        m.table = (dgv.DataSource as DataTable).Copy();
                        modellist.Add(m);
                    }
                }

            }
            //测试重复
            List<TextureModel> testtexturelist = new List<TextureModel>();
            List<SpecificationsModel> testspecificationslist = new List<SpecificationsModel>();
            int i = 1;
            //输出所有不全或者没通过测试的信息
            int count = modellist.Sum(predicate => predicate.GetRowCount()) + 2;//总表数
            progressBar1.Maximum = count;
            progressBar1.Value = 0;
            foreach (Model m in modellist)
            {
                DataTable table = m.table;
                // rowt counts processed rows of this table and is used to scroll to the faulty
                // row. sOrder and tOrder restart at 1 for each table.
                int rowt = 0;
                int tOrder = 1;
                int sOrder = 1;
                foreach (DataRow row in table.Rows)
                {

                    TExtureAndSpecifications info = new TExtureAndSpecifications();
                    string texturename = null;
                    if (table.Columns.Contains("材质"))
                        texturename = row["材质"].ToString().Trim();
                    string specificationsname = null;
                    if (table.Columns.Contains("规格"))
                        specificationsname = row["规格"].ToString().Trim();
                    string texturedID = row["材质ID"].ToString().Trim();
                    info.specificationsID = row["规格ID"].ToString().Trim();
                    if (!string.IsNullOrEmpty(texturename) && string.IsNullOrEmpty(texturedID))
                    {
                        //有错误的是那个Name
                        List<Control> result = new List<Control>();
                        // Finds the control whose Name equals the table name without brackets. It
                        // then walks up its parents and selects each TabPage in its TabControl, so
                        // the faulty table becomes the current grid.
                        result.AddRange(this.Controls.Find(table.TableName.Replace("[", string.Empty).Replace("]", string.Empty), true));
                        Control control = result.FirstOrDefault();
                        while (control != null)
                        {
                            //获取根结点
                            if (control is TabPage && (control.Parent as TabControl) != null)
                                (control.Parent as TabControl).SelectedTab = control as TabPage;
                            control = control.Parent;
                        }
                        //风口风阀 材质可所有用
                        if (m.systemtype == "风口风阀") //跳过
                            continue;
                        DataGridView dgv1 = GetCurrentDGV();
                        // rowt is the row's position in this table, so the grid scrolls to it
                        // before the message. The return ends the whole test.
                        dgv1.FirstDisplayedScrollingRowIndex = rowt;
                        MessageBox.Show("请补齐材质ID！");
                        return;
                    }
                    if (!string.IsNullOrEmpty(specificationsname) && string.IsNullOrEmpty(info.specificationsID))
                    {
                        //有错误的是那个Name
                        List<Control> result = new List<Control>();
                        result.AddRange(this.Controls.Find(table.TableName.Replace("[", string.Empty).Replace("]", string.Empty), true));
                        Control control = result.FirstOrDefault();
                        while (control != null)
                        {
                            //获取根结点
                            if (control is TabPage && (control.Parent as TabControl) != null)
                                (control.Parent as TabControl).SelectedTab = control as TabPage;
                            control = control.Parent;
                        }
                        //风口风阀 规格可所有用
                        if (m.systemtype == "风口风阀")
                            continue;
                        DataGridView dgv1 = GetCurrentDGV();
                        dgv1.FirstDisplayedScrollingRowIndex = rowt;
                        MessageBox.Show("请补齐规格ID！");
                        return;
                    }
                    //赋值到材料材料集合中 如果已经被赋值就不再赋值（用控件重铸材质中的信息）
                    //材质
                    {
                        info.texturemodel = new TextureModel();
                        info.texturemodel.ID = texturedID;
                        info.texturemodel.name = texturename;
                        // typeorderid is the 1-based position of the table in the walk, so every
                        // material from one table shares it.
                        info.texturemodel.typeorderid = i;
                        info.texturemodel.systemName = m.systemname;
                        info.texturemodel.textureType = m.systemtype;
                        info.specificationsmodel = new SpecificationsModel();
                        info.specificationsmodel.ID = info.specificationsID;
                        info.specificationsmodel.TextureID = texturedID;
                        info.specificationsmodel.name = specificationsname;
                        info.specificationsmodel.remark = string.Format("重新导入规格-{0}-{1}-{2}", info.texturemodel.systemName, info.texturemodel.textureType, info.texturemodel.name);
                        //重复校验
                        if (testtexturelist.FirstOrDefault(predicate => predicate.ID == info.texturemodel.ID) == null)
                        {
                            if (!string.IsNullOrEmpty(info.texturemodel.ID))
                            {
                                info.texturemodel.orderID = sOrder++;
                                testtexturelist.Add(info.texturemodel);
                            }
                        }
                        //规格
                        if (testspecificationslist.FirstOrDefault(predicate => predicate.ID == info.specificationsID) == null)
                        {
                            if (!string.IsNullOrEmpty(info.specificationsmodel.ID))
                            {
                                // tOrder restarts at 1 when no specification for this material has
                                // been recorded yet. For rows (T1,S1), (T1,S2), (T2,S3) the orders
                                // are 1, 2, 1.
                                if (testspecificationslist.FirstOrDefault(predicate => predicate.TextureID == info.specificationsmodel.TextureID) == null)
                                    tOrder = 1;
                                if (testspecificationslist.FirstOrDefault(predicate => predicate.ID == info.specificationsmodel.ID) == null)
                                {
                                    info.specificationsmodel.orderID = tOrder;
                                    //风口风阀 规格可所有用
                                    if (m.systemtype == "风口风阀")
                                        continue;
                                    testspecificationslist.Add(info.specificationsmodel);
                                    tOrder++;
                                }
                            }
                        }
                    }
                    rowt++;
                    progressBar1.Value += 1;
                }
                i++;
            }

            MessageBox.Show("全部数据测试通过！");
        }

        /// <summary>
        /// Holds one table's system name, material type and snapshot copy for the test pass.
        /// </summary>
        public class Model
        {
            private string _systemname;
            /// <summary>
            /// 系统名称
            /// </summary>
            public string systemname
            {
                get { return _systemname; }
                set { _systemname = value; }
            }

            private string _systemtype;
            /// <summary>
            /// 系统类型
            /// </summary>
            public string systemtype
            {
                get { return _systemtype; }
                set { _systemtype = value; }
            }
            private DataTable _table;
            /// <summary>
            /// 表信息
            /// </summary>
            public DataTable table
            {
                get { return _table; }
                set { _table = value; }
            }

            /// <summary>
            /// 获取表行数
            /// </summary>
            /// <returns></returns>
            public int GetRowCount()
            {
                // Throws if table was never assigned. ToSqlite_Click always sets it before
                // counting.
                return table.Rows.Count;
            }
        }   //封装表的类
        /// <summary>
        /// Catalogue lists that start as null. CreateID and GetID dereference them, so they must be
        /// filled before either runs.
        /// </summary>
        List<TextureModel> texturelist = null;
        List<SpecificationsModel> specificationslist = null;

        private IContainer components = null;
        private Panel panel1;
        private Panel panel2;
        private TabControl tabControl1;
        private ProgressBar progressBar1;
        private Button bt_GetID;
        private Button ToSqlite;
        private Button bt_SetOrder;

        // 用于注册和撤消进程范围内的消息筛选器   
        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        /// <summary>
        /// 消除系统“拒绝接收命令”故障 添加 IMessageFilter 接口实现
        /// </summary>
        /// <param name="dwCallType">一个值，指示调用的类型。</param>
        /// <param name="hTaskCaller">标识发出原始调用的任务的句柄。</param>
        /// <param name="dwTickCount">自系统启动起已经过去的时间（毫秒数）。</param>
        /// <param name="lpInterfaceInfo">指向包含标识接口信息的 INTERFACEINFO 结构的指针。</param>
        /// <returns></returns>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            // Returning 0 accepts every incoming COM call.
            int result = 0;
            return result;
        }

        /// <summary>
        /// 实现接收消息指示COM在阻塞调用时要执行什么操作
        /// </summary>
        /// <param name="hTaskCallee">标识应答任务的句柄。</param>
        /// <param name="dwTickCount">自系统启动起已经过去的时间（毫秒数）。</param>
        /// <param name="dwPendingType">指示调用时间的标志，是在它发出之前还是之后</param>
        /// <returns></returns>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            // Returning 1 tells COM to keep waiting without dispatching the pending message.
            int result = 1;
            return result;
        }

        /// <summary>
        /// 出现异常时，以毫秒为单位重试,返回值小于 0，则为取消调用
        /// </summary>
        /// <param name="hTaskCallee">标识应答任务的句柄。</param>
        /// <param name="dwTickCount">自系统启动起已经过去的时间（毫秒数）。</param>
        /// <param name="dwRejectType"></param>
        /// <returns></returns>
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // A value of 100 or more asks COM to retry a rejected call after that many
            // milliseconds. Here that is every 1000 ms, with no point at which it gives up.
            int result = 1000;
            return result;
        }
    }
}
