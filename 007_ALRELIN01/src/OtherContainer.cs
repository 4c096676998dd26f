/*
 * Shows a system's measured items in a grid, lets the user tick keywords and work methods, and for
 * every ticked method adds a column of per-row derived quantities that is also recorded in the
 * shared datas list. Load stores the system, rule settings and list, and UpdateBasicData then
 * rebuilds the grid and replays stored results for the current rule type. Ticks run through
 * UpdateDataByKeyWord, which builds a formula per row with the rule object chosen by
 * keyValue.Type, keeps it in the cell Tag and shows the Calculator result as the Value. Cell edits
 * and deletions flow back through UpdateDataTable, and update_Action announces each change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Globalization;

namespace ALRELIN._0._1
{
    public partial class OtherContainer : UserControl
    {
        #region 变量及属性

        /// <summary>
        /// System currently on screen; its Guid tags the header row and is the key used to find its
        /// stored results in datas.
        /// </summary>
        private Systems system;
        /// <summary>
        /// Shared list of systems handed in by Load. GetOrCreateCollection adds systems and collections to it and
        /// unticking a method removes collections from it, so the caller's list changes as well.
        /// </summary>
        private List<Systems> datas;
        /// <summary>
        /// Type picks the calculation branch in UpdateDataByKeyWord and filters which stored
        /// collections are replayed or edited; rule is cast to the class that matches Type.
        /// </summary>
        private DefaultKeyValue keyValue;

        /// <summary>
        /// Called after a method column is added or removed, with the method name and true for
        /// added or false for removed; not raised when the method name is blank.
        /// </summary>
        public Action<string, bool> update_Action;

        /// <summary>
        /// Background of the system header row, including the header-row cell of every derived
        /// column (set in GetOrCreateCollection); systemFColor colours only the system name text.
        /// </summary>
        private Color systemBColor;
        private Color systemFColor;
        /// <summary>
        /// Texts of the ticked keyword boxes in tick order; that order fixes the order of the terms
        /// joined with '+' in each row's formula.
        /// </summary>
        private List<string> selectKeyWord = new List<string>();
        private List<string> selectOperation = new List<string>();

        /// <summary>
        /// reg_Water's match on an item name gives the specification passed to the rule objects,
        /// reg_Pont the size text of a rack name, reg_Num each number inside a matched text, and
        /// reg_height the thickness text inside a method name.
        /// </summary>
        private Regex reg_Water = null;
        private Regex reg_Pont = null;
        private Regex reg_Num = null;
        private Regex reg_height = null;

        private IContainer components = null;
        private Panel Paner_Parent;
        private Panel Panel_KeyParent;
        private Panel Panel_Key;
        private Panel Panel_KeyOperation;
        private Button button2;
        private DataGridView Dgv_Operation;
        private DataGridView dgv_Data;
        private Panel PanelHead;
        private Label label1;
        private LinkLabel linkLabel2;
        private CheckBox Check_Parent;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private Panel panel1;
        private Button button4;
        private Button button3;
        private Button button1;
        /// <summary>
        /// The two fixed columns: UpdateBasicData keeps only columns with these header texts, and
        /// every calculation branch reads row cells by these names, so both must stay in step.
        /// </summary>
        private DataGridViewTextBoxColumn 工程名称;
        private DataGridViewTextBoxColumn 源数据;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 查看计算式ToolStripMenuItem;
        private DataGridViewCheckBoxColumn 确认;
        private DataGridViewTextBoxColumn 做法;

        #endregion

        #region 控件初始化
        public OtherContainer()
        {
            // Header-row colours used by UpdateBasicData and GetOrCreateCollection.
            systemBColor = Color.FromArgb(255, 236, 139);
            systemFColor = Color.FromArgb(255, 000, 000);

            // Water sizes are written DN100; rack sizes 200*100 (or ×, x); method names carry the
            // insulation thickness as 30mm.
            reg_Water = new Regex(@"DN\d+");
            reg_Pont = new Regex(@"\d+(\.\d+)?\s*[*×xX]\s*\d+(\.\d+)?");
            reg_Num = new Regex(@"\d+(\.\d+)?");
            reg_height = new Regex(@"\d+(\.\d+)?\s*mm", RegexOptions.IgnoreCase);

            InitializeComponent();

            // Row numbers are painted by dgv_RowPostPaint; the row-header cells are padded by the
            // header width on every side.
            this.dgv_Data.RowHeadersDefaultCellStyle.Padding = new Padding(this.dgv_Data.RowHeadersWidth);
        }

        /// <summary>
        /// All three references are stored before the null check, so datas and keyValue are set
        /// even when no system is given; with a null system the keyword area is not built and
        /// AddBasicData later does nothing.
        /// </summary>
        public void Load(Systems system, DefaultKeyValue keyValue, List<Systems> datas)
        {
            this.system = system;
            this.datas = datas;
            this.keyValue = keyValue;

            if (system == null)
                return;

            SetKeyParent();
        }
        #endregion

        #region 行号
        /// <summary>
        /// Paints the 1-based row number in the row header, moving it 3 pixels left for each digit
        /// beyond the first: row index 8 draws "9" at X+10, row index 99 draws "100" at X+4, both 5
        /// pixels below the row top.
        /// </summary>
        private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            var dgv = (DataGridView)sender;
            using (SolidBrush drawbrush = new SolidBrush(dgv.RowHeadersDefaultCellStyle.ForeColor))
            {
                e.Graphics.DrawString(Convert.ToString(e.RowIndex + 1, CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? dgv.Font), drawbrush, e.RowBounds.Location.X + 10 - (((e.RowIndex + 1).ToString().Length - 1) * 3), e.RowBounds.Location.Y + 5);
            }
        }
        #endregion

        #region 添加工程做法
        /// <summary>
        /// One method row per RePreject: Tag keeps the object, which GetOrCreateCollection later attaches to new
        /// collections, and Cells[1] shows its Name, which becomes both the derived column's name
        /// and the collection's NewName.
        /// </summary>
        public void AddOperation(List<RePreject> list)
        {
            foreach (var preject in list)
            {
                var index = this.Dgv_Operation.Rows.Add();
                this.Dgv_Operation.Rows[index].Tag = preject;
                this.Dgv_Operation.Rows[index].Cells[1].Value = preject.Name;
            }
        }
        #endregion

        #region 添加基本数据
        /// <summary>
        /// Rebuilds the grid from the system given to Load; with no system it returns without
        /// touching the grid.
        /// </summary>
        public void AddBasicData()
        {
            if (this.system == null)
                return;
            else
            {
                UpdateBasicData(this.system);
                return;
            }
        }

        /// <summary>
        /// Rebuilds the whole grid for the given system: keyword boxes, the fixed columns only, a
        /// header row followed by one row per data item, then method ticks and derived columns
        /// restored from datas. Columns and values computed earlier are discarded, while
        /// selectKeyWord is left as it was.
        /// </summary>
        public void UpdateBasicData(Systems system)
        {
            this.system = system;

            // Old keyword boxes are removed before AddChildKey fills the panel from system.Keys.
            this.Panel_Key.Controls.Clear();
            AddChildKey(system.Keys);

            // Removes every column except the two fixed ones; i-- re-reads the same position after
            // RemoveAt shifts later columns left. With columns name, source, A, B, removing A at 2
            // moves B to 2, and without i-- B would be skipped.
            for (int i = 0; i < this.dgv_Data.Columns.Count; i++)
            {
                if (this.dgv_Data.Columns[i].HeaderText == "工程名称" || this.dgv_Data.Columns[i].HeaderText == "源数据")
                {
                    continue;
                }

                this.dgv_Data.Columns.RemoveAt(i);
                i--;
            }

            this.dgv_Data.Rows.Clear();

            // Header row: its Tag holds the system Guid, which is how every other method tells it
            // apart from data rows (their Tag stays null), and Cells[0].Tag holds SystemType,
            // which GetOrCreateCollection needs to create a Systems entry.
            int rowIndex = this.dgv_Data.Rows.Add();
            this.dgv_Data.Rows[rowIndex].Tag = this.system.Guid;
            this.dgv_Data.Rows[rowIndex].Cells[0].Tag = this.system.SystemType;
            this.dgv_Data.Rows[rowIndex].Cells[0].Value = this.system.SystemName;
            this.dgv_Data.Rows[rowIndex].Cells[0].Style.BackColor = this.systemBColor;
            this.dgv_Data.Rows[rowIndex].Cells[1].Style.BackColor = this.systemBColor;
            this.dgv_Data.Rows[rowIndex].Cells[0].Style.ForeColor = this.systemFColor;
            this.dgv_Data.Rows[rowIndex].Cells[0].Style.Font = new Font(this.dgv_Data.Font, FontStyle.Bold);

            // Data rows follow in the order of system.Datas, so grid indexes 1..n are what
            // Definedata.RowIndex refers to when stored results are replayed or edited.
            foreach (var item in this.system.Datas)
            {
                rowIndex = this.dgv_Data.Rows.Add();
                this.dgv_Data.Rows[rowIndex].Cells[0].Value = item.Name;
                this.dgv_Data.Rows[rowIndex].Cells[1].Value = item.Calc;
            }

            // All method ticks are cleared first; the replay below re-ticks only methods that have
            // stored data for the current rule type.
            foreach (DataGridViewRow dgvRow in this.Dgv_Operation.Rows)
            {
                dgvRow.Cells[0].Value = false;
            }

            if (this.datas != null && this.datas.Count > 0)
            {
                // Replays the stored system with the same Guid: each collection with data for the
                // current type re-ticks the first method row with the same name and gets its own
                // column; the column is added even when no method row matches.
                var other = this.datas.FirstOrDefault(predicate => predicate.Guid == system.Guid);
                if (other != null && other.Collection.Count > 0)
                {
                    foreach (var item in other.Collection)
                    {
                        // Results stored under another rule type stay in datas but are not shown.
                        if (item.Datas != null && item.Datas.Count > 0 && item.type == this.keyValue.Type)
                        {
                            foreach (DataGridViewRow row in this.Dgv_Operation.Rows)
                            {
                                if (row.Cells[1].Value.ToString() == item.NewName)
                                {
                                    row.Cells[0].Value = true;
                                    break;
                                }
                            }

                            // Name and header are both NewName, so later lookups by header text in
                            // UpdateDataTable and the removal branch find this column.
                            int rowIndex1 = this.dgv_Data.Columns.Add(item.NewName, item.NewName);
                            this.dgv_Data.Columns[rowIndex1].SortMode = DataGridViewColumnSortMode.NotSortable;
                            this.dgv_Data.Columns[rowIndex1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                            bool success = true;
                            // Each stored entry is written back at its RowIndex, which must still
                            // be a row of the rebuilt grid: Tag gets the formula and Value the
                            // Calculator result.
                            foreach (var objData in item.Datas)
                            {
                                this.dgv_Data.Rows[objData.RowIndex].Cells[rowIndex1].Tag = objData.NewCalc;
                                this.dgv_Data.Rows[objData.RowIndex].Cells[rowIndex1].Value = Calculator.Calculator.GetCalc(objData.NewCalc, ref success);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 添加关键字
        /// <summary>
        /// The keyword area shows only for a system that has keywords; the master box starts
        /// unticked for every newly loaded system.
        /// </summary>
        private void SetKeyParent()
        {
            this.Panel_KeyParent.Visible = this.system.Keys != null && this.system.Keys.Count > 0;
            this.Check_Parent.Checked = false;
        }

        /// <summary>
        /// One keyword box per key, laid out in a row; a key already in selectKeyWord starts
        /// ticked, so switching systems keeps the chosen keywords.
        /// </summary>
        private void AddChildKey(List<string> keys)
        {
            if (keys == null)
                return;

            int x = 3;
            foreach (var key in keys)
            {
                CheckBox chk = new CheckBox();
                chk.AutoSize = true;
                chk.Text = key;
                chk.Location = new Point(x, 5);
                chk.Checked = this.selectKeyWord.Exists(predicate => predicate.Trim() == key);
                chk.CheckedChanged += chk_CheckedChanged;
                this.Panel_Key.Controls.Add(chk);
                x += chk.PreferredSize.Width + 6;
            }
        }

        /// <summary>
        /// Keeps selectKeyWord in step with a keyword box: a tick adds its text unless an entry
        /// equal to it after trimming exists, an untick removes that entry, so repeated events
        /// never duplicate or fail. Every change then recomputes all ticked method columns.
        /// </summary>
        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as CheckBox).Checked)
            {
                var word = this.selectKeyWord.FirstOrDefault(predicate => predicate.Trim() == (sender as CheckBox).Text);
                if (word == null)
                    this.selectKeyWord.Add((sender as CheckBox).Text);
            }
            else
            {
                var word = this.selectKeyWord.FirstOrDefault(predicate => predicate.Trim() == (sender as CheckBox).Text);
                if (word != null)
                    this.selectKeyWord.Remove(word);
            }

            UpdateDataByKeyWord();
        }
        #endregion

        #region 全选
        /// <summary>
        /// Sets every keyword box to the master box's state; each box whose state changes raises
        /// its own CheckedChanged, so ticking N boxes can recompute the columns N times, while
        /// boxes already in that state raise nothing. The foreach cast requires Panel_Key to hold
        /// only CheckBox controls.
        /// </summary>
        private void Check_Parent_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Check_Parent.Checked)
            {
                foreach (CheckBox chk in this.Panel_Key.Controls)
                {
                    chk.Checked = true;
                }
            }
            else
            {
                foreach (CheckBox chk in this.Panel_Key.Controls)
                {
                    chk.Checked = false;
                }
            }
        }
        #endregion

        #region 获取度量条件
        /// <summary>
        /// Extracts the size used in a formula from an item name. With water it is the reg_Water
        /// match (empty when nothing matches). Otherwise names containing "风管" give an empty
        /// result; for others the reg_Pont match must hold exactly two numbers and the larger one's
        /// text is returned, e.g. 200 and 100 return "200", equal numbers return the second. Any
        /// other count shows a notice and returns empty.
        /// </summary>
        private string GetSpecific(string str, bool water)
        {
            string result;

            if (water)
                result = this.reg_Water.Match(str).Value;
            else
            {
                int index = str.IndexOf("风管");
                int end = -1;
                if (index > end)
                {
                    result = "";
                    return result;
                }

                var match = this.reg_Pont.Match(str);
                string mstr = match.Value;

                if (string.IsNullOrEmpty(mstr))
                {
                    result = "";
                    return result;
                }

                var regs = reg_Num.Matches(mstr);

                switch (regs.Count)
                {
                    case 2:
                        var num = double.Parse(regs[0].Value);
                        var num1 = double.Parse(regs[1].Value);
                        if (num > num1)
                            result = regs[0].Value;
                        else
                            result = regs[1].Value;
                        break;
                    default:
                        NoticeBox.ShowBox("规格截取有误");
                        result = "";
                        break;
                }
            }

            return result;
        }
        #endregion

        #region 属性修改
        /// <summary>
        /// Only swaps the stored reference; nothing on screen changes until UpdateBasicData or a
        /// recalculation runs.
        /// </summary>
        public void UpdateSystem(Systems selectSyetems)
        {
            this.system = selectSyetems;
        }
        #endregion

        #region 按工艺做法更新数据
        /// <summary>
        /// Recalculates every ticked method: its old column is removed first so the rebuilt one
        /// replaces it instead of standing beside a second column with the same name.
        /// EditedFormattedValue reads the tick as shown, including an uncommitted change. Recreated
        /// columns are appended, so they end up in method-row order.
        /// </summary>
        public void UpdateDataByKeyWord()
        {
            foreach (DataGridViewRow dgvRow in Dgv_Operation.Rows)
            {
                if ((bool)dgvRow.Cells[0].EditedFormattedValue)
                {
                    bool contains = this.dgv_Data.Columns.Contains(dgvRow.Cells[1].Value.ToString());
                    if (contains)
                    {
                        this.dgv_Data.Columns.Remove(dgvRow.Cells[1].Value.ToString());
                    }
                    UpdateDataByKeyWord(dgvRow, true);
                }
            }
        }

        /// <summary>
        /// Performs the same pass over ticked methods as the parameterless overload, working from
        /// this.system and the fields set by Load.
        /// </summary>
        public void UpdateDataByKeyWord(Systems selectsystem)
        {
            foreach (DataGridViewRow dgvRow in Dgv_Operation.Rows)
            {
                if ((bool)dgvRow.Cells[0].EditedFormattedValue)
                {
                    if (this.dgv_Data.Columns.Contains(dgvRow.Cells[1].Value.ToString()))
                        this.dgv_Data.Columns.Remove(dgvRow.Cells[1].Value.ToString());
                    UpdateDataByKeyWord(dgvRow, true);
                }
            }
        }

        /// <summary>
        /// Adds (add true) or removes (add false) one method's derived column. Adding walks all
        /// grid rows: the header row creates or resets the stored collection through GetOrCreateCollection, and each
        /// data row gets a formula from the branch for keyValue.Type, stored as a Definedata plus
        /// cell Tag and Value. Removing drops the column, matching rows and stored collections.
        /// update_Action is told at the end.
        /// </summary>
        public void UpdateDataByKeyWord(DataGridViewRow _operationRow, bool add)
        {
            // A method row with a blank name is ignored completely, including update_Action.
            if ((_operationRow.Cells[1].Value != null) && !string.IsNullOrEmpty(_operationRow.Cells[1].Value.ToString().Trim()))
            {
                string operation = _operationRow.Cells[1].Value.ToString();
                if (add)
                {
                    //创建数据表列头
                    int index = this.dgv_Data.Columns.Add(operation, operation);
                    // The column exists before the switch, so types with no calculation still
                    // leave an empty column. Unlike replayed columns it keeps the default autosize
                    // mode.
                    this.dgv_Data.Columns[index].SortMode = DataGridViewColumnSortMode.NotSortable;
                    bool success = false;
                    // Assigned by GetOrCreateCollection when the header row is visited; data rows rely on that, so
                    // the header row must come first or collection is still null at the first
                    // Datas.Add.
                    List<DefinedataCollection> collections = null;
                    DefinedataCollection collection = null;

                    switch (this.keyValue.Type)
                    {
                        #region 挖土方
                        // Earth: each data row collects every value PBFunc.GetFormatValue finds in
                        // its source text for each ticked keyword, joins them with '+', and hands
                        // that to the Earth rule; values "3.5" and "2" give "3.5+2".
                        case ReCalcType.Earth:
                            var reType = this.keyValue.rule as Earth;

                            foreach (DataGridViewRow row in this.dgv_Data.Rows)
                            {
                                if (row.Tag != null)
                                {
                                    GetOrCreateCollection(_operationRow, operation, index, out collections, out collection, row);

                                    collection.keys = this.selectKeyWord;
                                }
                                else
                                {
                                    //截取数据
                                    string name = row.Cells["工程名称"].Value.ToString().Trim();
                                    string calc = row.Cells["源数据"].Value.ToString().Trim();

                                    List<string> keys = new List<string>();
                                    foreach (var item in this.selectKeyWord)
                                    {
                                        //获取参与运算的数据
                                        var akeys = PBFunc.GetFormatValue(calc, item);

                                        foreach (var key in akeys)
                                            keys.Add(key.Value);
                                    }

                                    // A row with no keyword value gets no cell value and no stored
                                    // entry.
                                    if (keys.Count == 0)
                                        continue;

                                    //拼接源数据
                                    var keyStr = string.Join("+", keys);
                                    // GetSpecific(name, true) supplies the water specification
                                    // that the rule combines with the joined values.
                                    var calcStr = reType.getCalc(GetSpecific(name, true), keyStr);

                                    //若提出掉来的数据无效则不添加
                                    if (string.IsNullOrEmpty(calcStr))
                                        continue;

                                    // RowIndex is the grid row at calculation time;
                                    // UpdateBasicData writes the result back to that index and
                                    // UpdateDataTable finds the entry by it.
                                    collection.Datas.Add(new Definedata(row.Index, name, calc, calcStr));

                                    row.Cells[index].Tag = calcStr;
                                    var value = Calculator.Calculator.GetCalc(calcStr, ref success);
                                    // The formula stays in Tag even when evaluation fails; Value
                                    // is then left empty, but the entry above is already stored.
                                    if (success)
                                        row.Cells[index].Value = value;
                                }
                            }
                            break;
                        #endregion

                        #region 管道刷油
                        // PipeBrush follows the same steps as Earth with the PipeBrush rule.
                        case ReCalcType.PipeBrush:
                            var rePipeBrush = this.keyValue.rule as PipeBrush;
                            foreach (DataGridViewRow row in this.dgv_Data.Rows)
                            {
                                if (row.Tag != null)
                                {
                                    GetOrCreateCollection(_operationRow, operation, index, out collections, out collection, row);

                                    collection.keys = this.selectKeyWord;
                                }
                                else
                                {
                                    //截取数据
                                    string name = row.Cells["工程名称"].Value.ToString().Trim();
                                    string calc = row.Cells["源数据"].Value.ToString().Trim();

                                    List<string> keys = new List<string>();
                                    foreach (var item in this.selectKeyWord)
                                    {
                                        //获取参与运算的数据
                                        var akeys = PBFunc.GetFormatValue(calc, item);

                                        foreach (var key in akeys)
                                            keys.Add(key.Value);
                                    }

                                    if (keys.Count == 0)
                                        continue;
                                    //拼接源数据
                                    var keyStr = string.Join("+", keys);
                                    var calcStr = rePipeBrush.getCalc(GetSpecific(name, true), keyStr);

                                    //若提出掉来的数据无效则不添加
                                    if (string.IsNullOrEmpty(calcStr))
                                        continue;

                                    collection.Datas.Add(new Definedata(row.Index, name, calc, calcStr));

                                    row.Cells[index].Tag = calcStr;
                                    var value = Calculator.Calculator.GetCalc(calcStr, ref success);
                                    if (success)
                                        row.Cells[index].Value = value;
                                }
                            }
                            break;
                        #endregion

                        #region 管道保温
                        case ReCalcType.PipeKeepwarm:
                            var rePipeKeepwarm = this.keyValue.rule as PipeKeepwarm;

                            // Thickness text is taken once from the method name; the first reg_Num
                            // number in it is passed to the rule as a double.
                            var strd = this.reg_height.Match(operation).Value;
                            foreach (DataGridViewRow row in this.dgv_Data.Rows)
                            {
                                if (row.Tag != null)
                                {
                                    GetOrCreateCollection(_operationRow, operation, index, out collections, out collection, row);

                                    collection.keys = this.selectKeyWord;
                                }
                                else
                                {
                                    //截取数据
                                    string name = row.Cells["工程名称"].Value.ToString().Trim();
                                    string calc = row.Cells["源数据"].Value.ToString().Trim();

                                    List<string> keys = new List<string>();
                                    foreach (var item in this.selectKeyWord)
                                    {
                                        //获取参与运算的数据
                                        var akeys = PBFunc.GetFormatValue(calc, item);

                                        foreach (var key in akeys)
                                            keys.Add(key.Value);
                                    }

                                    if (keys.Count == 0)
                                        continue;
                                    //拼接源数据
                                    var keyStr = string.Join("+", keys);
                                    // The notice skips the row, so the parse below only runs with
                                    // a non-empty strd, and the notice repeats for every row that
                                    // has keyword values.
                                    if (string.IsNullOrEmpty(strd))
                                    {
                                        NoticeBox.ShowBox("保温厚度截取有误");
                                        continue;
                                    }

                                    var calcStr = rePipeKeepwarm.getCalc(this.reg_Num, GetSpecific(name, true), double.Parse(this.reg_Num.Match(strd).Value), keyStr);

                                    //若提出掉来的数据无效则不添加
                                    if (string.IsNullOrEmpty(calcStr))
                                        continue;

                                    collection.Datas.Add(new Definedata(row.Index, name, calc, calcStr));

                                    row.Cells[index].Tag = calcStr;
                                    var value = Calculator.Calculator.GetCalc(calcStr, ref success);
                                    if (success)
                                        row.Cells[index].Value = value;
                                }
                            }

                            break;
                        #endregion

                        #region 电气电缆沟
                        case ReCalcType.PipingRacks:
                            var rePipingRacks = this.keyValue.rule as PipingRacks;

                            // Uses the first rack in the rule's list whose Height and Type equal
                            // the rule's selected height and type; with none, no row is visited,
                            // no collection is created and the column stays empty while
                            // update_Action still fires.
                            var turnOutPipingRack = rePipingRacks.racks.FirstOrDefault(predicate => predicate.Height == rePipingRacks.height && predicate.Type == rePipingRacks.type);
                            if (turnOutPipingRack != null)
                            {
                                foreach (DataGridViewRow row in this.dgv_Data.Rows)
                                {
                                    if (row.Tag != null)
                                    {
                                        GetOrCreateCollection(_operationRow, operation, index, out collections, out collection, row);

                                        collection.keys = this.selectKeyWord;
                                    }
                                    else
                                    {
                                        //截取数据
                                        string name = row.Cells["工程名称"].Value.ToString().Trim();
                                        string calc = row.Cells["源数据"].Value.ToString().Trim();

                                        List<string> keys = new List<string>();
                                        foreach (var item in this.selectKeyWord)
                                        {
                                            //获取参与运算的数据
                                            var akeys = PBFunc.GetFormatValue(calc, item);

                                            foreach (var key in akeys)
                                                keys.Add(key.Value);
                                        }

                                        if (keys.Count == 0)
                                            continue;
                                        //拼接源数据
                                        var keyStr = string.Join("+", keys);
                                        var calcStr = turnOutPipingRack.getCalc(GetSpecific(name, true), keyStr);

                                        //若提出掉来的数据无效则不添加
                                        if (string.IsNullOrEmpty(calcStr))
                                            continue;

                                        collection.Datas.Add(new Definedata(row.Index, name, calc, calcStr));

                                        row.Cells[index].Tag = calcStr;
                                        var value = Calculator.Calculator.GetCalc(calcStr, ref success);
                                        if (success)
                                            row.Cells[index].Value = value;
                                    }
                                }
                            }

                            break;
                        #endregion

                        #region 锅炉砖基础
                        // Aczoiling repeats the Earth steps with its own rule object.
                        case ReCalcType.Aczoiling:
                            var reAczoiling = this.keyValue.rule as Aczoiling;

                            foreach (DataGridViewRow row in this.dgv_Data.Rows)
                            {
                                if (row.Tag != null)
                                {
                                    GetOrCreateCollection(_operationRow, operation, index, out collections, out collection, row);

                                    collection.keys = this.selectKeyWord;
                                }
                                else
                                {
                                    //截取数据
                                    string name = row.Cells["工程名称"].Value.ToString().Trim();
                                    string calc = row.Cells["源数据"].Value.ToString().Trim();

                                    List<string> keys = new List<string>();
                                    foreach (var item in this.selectKeyWord)
                                    {
                                        //获取参与运算的数据
                                        var akeys = PBFunc.GetFormatValue(calc, item);

                                        foreach (var key in akeys)
                                            keys.Add(key.Value);
                                    }

                                    if (keys.Count == 0)
                                        continue;
                                    //拼接源数据
                                    var keyStr = string.Join("+", keys);
                                    var calcStr = reAczoiling.getCalc(GetSpecific(name, true), keyStr);

                                    //若提出掉来的数据无效则不添加
                                    if (string.IsNullOrEmpty(calcStr))
                                        continue;

                                    collection.Datas.Add(new Definedata(row.Index, name, calc, calcStr));

                                    row.Cells[index].Tag = calcStr;
                                    var value = Calculator.Calculator.GetCalc(calcStr, ref success);
                                    if (success)
                                        row.Cells[index].Value = value;
                                }
                            }
                            break;
                        #endregion

                        #region 锅炉沟槽
                        // Groove has no rule object: the joined keyword values themselves are the
                        // formula, e.g. "3.5+2" is stored and evaluated as it stands.
                        case ReCalcType.Groove:
                            foreach (DataGridViewRow row in this.dgv_Data.Rows)
                            {
                                if (row.Tag != null)
                                {
                                    GetOrCreateCollection(_operationRow, operation, index, out collections, out collection, row);

                                    collection.keys = this.selectKeyWord;
                                    continue;
                                }

                                //截取数据
                                string name = row.Cells["工程名称"].Value.ToString().Trim();
                                string calc = row.Cells["源数据"].Value.ToString().Trim();

                                List<string> keys = new List<string>();
                                foreach (var item in this.selectKeyWord)
                                {
                                    //获取参与运算的数据
                                    var akeys = PBFunc.GetFormatValue(calc, item);

                                    foreach (var key in akeys)
                                        keys.Add(key.Value);
                                }

                                if (keys.Count == 0)
                                    continue;
                                //拼接源数据
                                var keyStr = string.Join("+", keys);
                                // Catches rows where every extracted value is empty text, since
                                // joining a single empty string gives an empty string.
                                if (string.IsNullOrEmpty(keyStr))
                                    continue;

                                collection.Datas.Add(new Definedata(row.Index, name, calc, keyStr));

                                row.Cells[index].Tag = keyStr;
                                var value = Calculator.Calculator.GetCalc(keyStr, ref success);
                                if (success)
                                    row.Cells[index].Value = value;
                            }
                            break;
                        #endregion

                        #region 锅炉电缆沟
                        // Same rack selection and row steps as PipingRacks, using
                        // PipingRack_Warms.
                        case ReCalcType.PipingRack_Warms:
                            var rePipingRack_Warms = this.keyValue.rule as PipingRack_Warms;

                            var turnOutPipingRack_Warms = rePipingRack_Warms.racks.FirstOrDefault(predicate => predicate.Height == rePipingRack_Warms.height && predicate.Type == rePipingRack_Warms.type);
                            if (turnOutPipingRack_Warms != null)
                            {
                                foreach (DataGridViewRow row in this.dgv_Data.Rows)
                                {
                                    if (row.Tag != null)
                                    {
                                        GetOrCreateCollection(_operationRow, operation, index, out collections, out collection, row);

                                        collection.keys = this.selectKeyWord;
                                    }
                                    else
                                    {
                                        //截取数据
                                        string name = row.Cells["工程名称"].Value.ToString().Trim();
                                        string calc = row.Cells["源数据"].Value.ToString().Trim();

                                        List<string> keys = new List<string>();
                                        foreach (var item in this.selectKeyWord)
                                        {
                                            //获取参与运算的数据
                                            var akeys = PBFunc.GetFormatValue(calc, item);

                                            foreach (var key in akeys)
                                                keys.Add(key.Value);
                                        }

                                        if (keys.Count == 0)
                                            continue;
                                        //拼接源数据
                                        var keyStr = string.Join("+", keys);
                                        var calcStr = turnOutPipingRack_Warms.getCalc(GetSpecific(name, true), keyStr);

                                        //若提出掉来的数据无效则不添加
                                        if (string.IsNullOrEmpty(calcStr))
                                            continue;

                                        collection.Datas.Add(new Definedata(row.Index, name, calc, calcStr));

                                        row.Cells[index].Tag = calcStr;
                                        var value = Calculator.Calculator.GetCalc(calcStr, ref success);
                                        if (success)
                                            row.Cells[index].Value = value;
                                    }
                                }
                            }
                            break;
                        #endregion

                        #region 风管保温
                        case ReCalcType.WindPipeKeepWarm:
                            var strd1 = this.reg_height.Match(operation).Value;
                            // Without a thickness in the method name the method returns before any
                            // row is calculated, leaving the new column empty and skipping
                            // update_Action.
                            if (string.IsNullOrEmpty(strd1))
                                return;
                            // Matches "风管" followed either by two sizes joined by *, x, X or ×, or
                            // by D, d, Φ or φ and one size.
                            Regex reWind = new Regex(@"(?:风管)(\s*\d+\s*(\*|x|X|×)\s*\d+)|(?:风管)\s*(D|d|Φ|φ)\s*\d+");
                            foreach (DataGridViewRow row in this.dgv_Data.Rows)
                            {
                                if (row.Tag != null)
                                {
                                    GetOrCreateCollection(_operationRow, operation, index, out collections, out collection, row);

                                    collection.keys = this.selectKeyWord;
                                    continue;
                                }

                                var name = row.Cells["工程名称"].Value.ToString().Trim();
                                var value = row.Cells["源数据"].Value.ToString().Trim();

                                var str = reWind.Match(name).Value;
                                if (string.IsNullOrEmpty(str))
                                    continue;

                                // Two numbers give (source)*(W/1000+H/1000)*2*(t/1000): source 10,
                                // sizes 400 and 200 and thickness 30 give "(10)*(0.4+0.2)*2*0.03"
                                // = 0.36. One number gives (source)*3.14*(D/1000)*(t/1000); other counts
                                // skip the row.
                                var regs = reg_Num.Matches(str);

                                string result = "";
                                if (regs.Count == 2)
                                {
                                    var num1 = double.Parse(regs[0].Value);
                                    var num2 = double.Parse(regs[1].Value);
                                    result = string.Format("({0})*({1}+{2})*2*{3}", value, num1 / 1000d, num2 / 1000d, double.Parse(this.reg_Num.Match(strd1).Value) / 1000d);
                                }
                                else if (regs.Count == 1)
                                {
                                    var num1 = double.Parse(regs[0].Value);
                                    result = string.Format("({0})*3.14*{1}*{2}", value, num1 / 1000d, double.Parse(this.reg_Num.Match(strd1).Value) / 1000d);
                                }
                                else
                                    continue;

                                if (string.IsNullOrEmpty(result))
                                    continue;

                                // Here the whole source text is used, so keyword ticks do not
                                // affect this type.
                                collection.Datas.Add(new Definedata(row.Index, name, value, result));

                                row.Cells[index].Tag = result;
                                var num = Calculator.Calculator.GetCalc(result, ref success);
                                if (success)
                                    row.Cells[index].Value = num;
                            }
                            break;
                        #endregion

                        #region 风管除锈
                        // No rows are computed for these types; only the empty column and
                        // update_Action remain.
                        case ReCalcType.WindDeBug:
                            break;
                        #endregion

                        #region 风管变径制作安装
                        case ReCalcType.ValveReduce:
                            break;
                        #endregion

                        #region 灭火器统计
                        // Only rectangular duct names ("风管" plus two sizes) where either size is
                        // at least WindPipeWidth count. Method names containing "喷头未端" store a
                        // count, names containing "镀锌钢管" a length; any other method name computes
                        // nothing.
                        case ReCalcType.SprayerCalc:
                            var reSprayerCalc = this.keyValue.rule as SprayerCalc;
                            Regex reg = new Regex(@"风管\s*\d+\s*(\*|x|X|×)\s*\d+");
                            if (operation.Contains("喷头未端"))
                            {
                                foreach (DataGridViewRow row in this.dgv_Data.Rows)
                                {
                                    if (row.Tag != null)
                                    {
                                        GetOrCreateCollection(_operationRow, operation, index, out collections, out collection, row);

                                        collection.keys = this.selectKeyWord;
                                        continue;
                                    }

                                    var name = row.Cells["工程名称"].Value.ToString().Trim();
                                    var value = row.Cells["源数据"].Value.ToString().Trim();

                                    var str = reg.Match(name).Value;
                                    if (string.IsNullOrEmpty(str))
                                        continue;

                                    var regs = reg_Num.Matches(str);
                                    if (regs.Count == 2)
                                    {
                                        var num1 = double.Parse(regs[0].Value);
                                        var num2 = double.Parse(regs[1].Value);
                                        if (num1 >= reSprayerCalc.WindPipeWidth || num2 >= reSprayerCalc.WindPipeWidth)
                                        {
                                            // Count is the ceiling of source / SprayerCount:
                                            // source 25 and SprayerCount 4 give "(25)/4" = 6.25,
                                            // shown as 7. Tag keeps the unrounded formula.
                                            var result = string.Format("({0})/{1}", value, reSprayerCalc.SprayerCount);
                                            if (string.IsNullOrEmpty(result))
                                                continue;

                                            row.Cells[index].Tag = result;
                                            var num = Calculator.Calculator.GetCalc(result, ref success);
                                            if (success)
                                            {
                                                row.Cells[index].Value = Math.Ceiling(double.Parse(num));

                                                // The stored entry takes the rounded Value text set
                                                // just above, not the formula.
                                                collection.Datas.Add(new Definedata(row.Index, name, value, row.Cells[index].Value.ToString()));
                                            }
                                        }
                                    }
                                }
                            }
                            else if (operation.Contains("镀锌钢管"))
                            {
                                foreach (DataGridViewRow row in this.dgv_Data.Rows)
                                {
                                    if (row.Tag != null)
                                    {
                                        GetOrCreateCollection(_operationRow, operation, index, out collections, out collection, row);

                                        collection.keys = this.selectKeyWord;
                                        continue;
                                    }

                                    var name = row.Cells["工程名称"].Value.ToString().Trim();
                                    var value = row.Cells["源数据"].Value.ToString().Trim();

                                    var str = reg.Match(name).Value;
                                    if (string.IsNullOrEmpty(str))
                                        continue;

                                    var regs = reg_Num.Matches(str);
                                    if (regs.Count == 2)
                                    {
                                        var num1 = double.Parse(regs[0].Value);
                                        var num2 = double.Parse(regs[1].Value);
                                        if (num1 >= reSprayerCalc.WindPipeWidth || num2 >= reSprayerCalc.WindPipeWidth)
                                        {
                                            var result = string.Format("({0})/{1}", value, reSprayerCalc.SprayerCount);
                                            if (string.IsNullOrEmpty(result))
                                                continue;

                                            var num = Calculator.Calculator.GetCalc(result, ref success);
                                            if (success)
                                            {
                                                // Length = rounded count * larger size/1000 *
                                                // PipeCount: count 7, sizes 800 and 400 and
                                                // PipeCount 2 give "7*0.8*2" = 11.2; this formula
                                                // goes in Tag and the result in Value.
                                                var str2 = $"{Math.Ceiling(double.Parse(num))}*{(num1 > num2 ? num1 : num2) / 1000d}*{reSprayerCalc.PipeCount}";
                                                row.Cells[index].Tag = str2;
                                                row.Cells[index].Value = Calculator.Calculator.GetCalc(str2, ref success);

                                                collection.Datas.Add(new Definedata(row.Index, name, value, row.Cells[index].Value.ToString()));
                                            }
                                        }
                                    }
                                }
                            }

                            break;
                        #endregion

                        #region 桥架
                        // Cable racks use the same rack selection as PipingRacks but pass the
                        // whole source text, not keyword values, with the larger size from
                        // GetSpecific(name, false), which is empty for names containing "风管".
                        case ReCalcType.PontRacks:
                            var rePontRacks = this.keyValue.rule as PontRacks;

                            var turnOutPontRack = rePontRacks.racks.FirstOrDefault(predicate => predicate.Height == rePontRacks.height && predicate.Type == rePontRacks.type);
                            if (turnOutPontRack != null)
                            {
                                foreach (DataGridViewRow row in this.dgv_Data.Rows)
                                {
                                    if (row.Tag != null)
                                    {
                                        GetOrCreateCollection(_operationRow, operation, index, out collections, out collection, row);

                                        collection.keys = this.selectKeyWord;

                                        continue;
                                    }

                                    var name = row.Cells["工程名称"].Value.ToString().Trim();
                                    var value = row.Cells["源数据"].Value.ToString().Trim();

                                    var str = turnOutPontRack.getCalc(GetSpecific(name, false), value);

                                    if (string.IsNullOrEmpty(str))
                                        continue;

                                    collection.Datas.Add(new Definedata(row.Index, name, value, str));

                                    row.Cells[index].Tag = str;
                                    var num = Calculator.Calculator.GetCalc(str, ref success);
                                    if (success)
                                        row.Cells[index].Value = num;
                                }
                            }
                            break;
                        #endregion

                        #region 人行道
                        case ReCalcType.ReElectric:
                            break;
                        #endregion
                        default:
                            break;
                    }
                }
                else
                {
                    // Deletes every column headed with the method name, with i-- for the same
                    // index shift as in UpdateBasicData.
                    for (int i = 0; i < this.dgv_Data.Columns.Count; i++)
                    {
                        if (this.dgv_Data.Columns[i].HeaderText == operation)
                        {
                            this.dgv_Data.Columns.RemoveAt(i);
                            i--;
                        }
                    }

                    // Also deletes any grid row whose first cell text equals the method name.
                    for (int i = 0; i < this.dgv_Data.Rows.Count; i++)
                    {
                        if (this.dgv_Data.Rows[i].Cells[0].Value != null && this.dgv_Data.Rows[i].Cells[0].Value.ToString() == operation)
                        {
                            this.dgv_Data.Rows.RemoveAt(i);
                            i--;
                        }
                    }
                    
                    // From each stored system the first collection with this NewName and the
                    // current type is removed; datas must not be null here.
                    foreach (var _system in this.datas)
                    {
                        var value = _system.Collection.FirstOrDefault(predicate => predicate.NewName == operation && predicate.type == this.keyValue.Type);
                        if (value != null)
                        {
                            _system.Collection.Remove(value);
                        }
                    }
                }

                // Runs only after the grid and datas are updated, so a subscriber sees the new
                // state.
                this.update_Action?.Invoke(operation, add);
            }
        }

        /// <summary>
        /// Gets or creates the stored collection for the header row's system and this method,
        /// returned through collection (collections is that system's whole list). A missing system
        /// is built from the header row's name, type Tag and Guid and added to datas. An existing
        /// collection with the same NewName and type has its Datas cleared so a
        /// recalculation replaces earlier entries instead of appending.
        /// </summary>
        void GetOrCreateCollection(DataGridViewRow _operationRow, string operation, int columnIndex, out List<DefinedataCollection> collections, out DefinedataCollection collection, DataGridViewRow row)
        {
            row.Cells[columnIndex].Style.BackColor = this.systemBColor;

            // row.Tag is the header row's Guid; datas must be non-null.
            var _system = this.datas.FirstOrDefault(predicate => predicate.Guid == row.Tag.ToString());
            if (_system == null)
            {
                collections = new List<DefinedataCollection>();
                collection = new DefinedataCollection(operation, this.keyValue.Type, _operationRow.Tag as RePreject);
                _system = new Systems(row.Cells[0].Value.ToString(), row.Cells[0].Tag.ToString(), row.Tag.ToString(), collections);
                this.datas.Add(_system);
                collections.Add(collection);
                return;
            }
            else
            {
                collections = _system.Collection;
            }

            collection = collections.FirstOrDefault(predicate => predicate.NewName == operation && predicate.type == this.keyValue.Type);
            if (collection == null)
            {
                collection = new DefinedataCollection(operation, this.keyValue.Type, _operationRow.Tag as RePreject);
                collections.Add(collection);
            }
            else
            {
                collection.Datas.Clear();
            }
        }
        #endregion

        #region 工艺做法中的按钮
        /// <summary>
        /// Only the tick column reacts; EditedFormattedValue gives the state just clicked, before
        /// the grid commits it, so ticking builds the column and unticking removes it and its
        /// stored data.
        /// </summary>
        private void Dgv_Operation_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                bool checkState = (bool)this.Dgv_Operation.Rows[e.RowIndex].Cells[0].EditedFormattedValue;

                if (checkState)
                {
                    this.UpdateDataByKeyWord(this.Dgv_Operation.Rows[e.RowIndex], true);
                }
                else
                {
                    var dgv = this.Dgv_Operation.Rows[e.RowIndex];
                    this.UpdateDataByKeyWord(dgv, false);

                }
            }
        }

        /// <summary>
        /// Derived cells carry their formula in Tag; it is shown in the open form named "数据可视化"
        /// when one exists, otherwise a new one is opened. Nothing happens unless exactly one cell
        /// with a Tag is selected.
        /// </summary>
        private void 查看计算式ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dgv_Data.SelectedCells.Count == 1)
            {
                var dgvCell = this.dgv_Data.SelectedCells[0];

                if (dgvCell.Tag != null)
                {
                    FormCollection fc = Application.OpenForms;

                    foreach (Form form in fc)
                    {
                        if (form.Name == "数据可视化")
                        {
                            (form as 数据可视化).Show(dgvCell.Tag);
                            form.Focus();
                            return;
                        }
                    }
                    数据可视化 por = new 数据可视化(dgvCell.Tag);
                    por.Show();
                }
            }
        }
        #endregion

        #region 计算规则
        /// <summary>
        /// Opens the rule table of the current rule item; the ticked methods are then recomputed
        /// with the rules as saved there.
        /// </summary>
        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            new 计算规则表(this.keyValue).ShowDialog();
            UpdateDataByKeyWord();
        }
        #endregion

        #region 顶部按钮
        private void button4_Click(object sender, EventArgs e)
        {
            List<int> rows = new List<int>();

            foreach (DataGridViewCell cell in this.Dgv_Operation.SelectedCells)
            {
                if (rows.Contains(cell.RowIndex))
                    continue;

                rows.Add(cell.RowIndex);
            }

            rows = rows.OrderBy(pre => pre).ToList();

            for (int i = 0; i < rows.Count; i++)
            {
                while (true)
                {
                    break;
                }
            }

        }
        #endregion

        #region 系统区数据表区右键事件
        /// <summary>
        /// Derived columns on data rows switch the grid to programmatic editing, so typing there
        /// does nothing; other cells, including the header row and the two fixed columns, edit on
        /// keystroke or F2. The mode set on click applies to the following edit.
        /// </summary>
        private void Dgv_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            bool MouseClick = (e.RowIndex > -1) && (e.ColumnIndex > 1) && (this.dgv_Data.Rows[e.RowIndex].Tag == null);
            if (MouseClick)
                this.dgv_Data.EditMode = DataGridViewEditMode.EditProgrammatically;
            else
                this.dgv_Data.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        }
        /// <summary>
        /// Every finished edit is written back to the stored data through UpdateDataTable.
        /// </summary>
        private void dgv_Data_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            UpdateDataTable(e.ColumnIndex, e.RowIndex);
        }

        /// <summary>
        /// Syncs one cell with the stored data: the collection is chosen by rule type and the
        /// column's header text, the entry by row index. A non-blank cell replaces the entry's
        /// NewCalc with the cell text, a blank cell removes the entry, and a non-blank cell with no
        /// entry adds one built from the row's name and source cells. No matching system or
        /// collection means no change.
        /// </summary>
        public void UpdateDataTable(int columnIndex, int rowIndex)
        {
            if (rowIndex > -1)
            {
                if (columnIndex > -1)
                {
                    // The system on screen is used, whatever row was edited.
                    var _system = this.datas.FirstOrDefault(predicate => predicate.Guid == this.system.Guid);
                    if (_system != null)
                    {
                        var collection = _system.Collection.FirstOrDefault(predicate => predicate.type == this.keyValue.Type && predicate.NewName == this.dgv_Data.Columns[columnIndex].HeaderText);
                        if (collection != null)
                        {
                            var data = collection.Datas.FirstOrDefault(predicate => predicate.RowIndex == rowIndex);
                            if (data != null)
                            {
                                if (this.dgv_Data.Rows[rowIndex].Cells[columnIndex].Value != null && !string.IsNullOrEmpty(this.dgv_Data.Rows[rowIndex].Cells[columnIndex].Value.ToString().Trim()))
                                    data.NewCalc = this.dgv_Data.Rows[rowIndex].Cells[columnIndex].Value.ToString();
                                else
                                    collection.Datas.Remove(data);
                            }
                            else
                            {
                                if (this.dgv_Data.Rows[rowIndex].Cells[columnIndex].Value != null && !string.IsNullOrEmpty(this.dgv_Data.Rows[rowIndex].Cells[columnIndex].Value.ToString().Trim()))
                                    collection.Datas.Add(new Definedata(rowIndex, this.dgv_Data.Rows[rowIndex].Cells[0].Value.ToString(), this.dgv_Data.Rows[rowIndex].Cells[1].Value.ToString(), this.dgv_Data.Rows[rowIndex].Cells[columnIndex].Value.ToString()));
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 系统区按键按下处理
        private void dgv_Data_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Backspace and Delete are handled.
            if (e.KeyCode != Keys.Back && e.KeyCode != Keys.Delete)
                return;

            foreach (DataGridViewCell cell in this.dgv_Data.SelectedCells)
            {
                // 系统标题行禁止修改数据
                if (this.dgv_Data.Rows[cell.RowIndex].Tag != null)
                    continue;

                // 跳过前两列数据
                if (cell.ColumnIndex <= 1)
                    continue;

                // The cell is cleared first, so UpdateDataTable removes its stored entry.
                cell.Value = null;
                this.UpdateDataTable(cell.ColumnIndex, cell.RowIndex);
            }
        }
        #endregion
    }
}
