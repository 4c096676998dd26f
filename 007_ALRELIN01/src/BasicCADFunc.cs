/*
 * Moves values picked in the drawing into whichever control of the registered calculation window
 * is current, always on that window's UI thread. Callers first register the window and the target
 * control with SetForm and SetControl. GetText then inserts plain joined text. GetDBResult inserts
 * a query result and records its source, keyed by Guid, in the control's Tag, in a grid cell's Tag
 * or in a row model's serialized location. Each dispatched call first runs PrintTest, which logs
 * names and attaches the window's LostFocus handler to certain controls. SetData and GetData keep
 * a shared key-value store.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data;
using System.Collections.Generic;
using CADLocation;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 基础CAD功能
    /// </summary>
    public static class BasicCADFunc
    {
        public const int KEY = 0x60;
        /// <summary>
        /// Compared only in GetDBResult. When it equals "弱电灯具计算窗口" while a 弱电智能化计算窗口 window is
        /// registered, a TextBox's Tag holds a plain Guid-to-results dictionary instead of the
        /// object[] layouts.
        /// </summary>
        public static string TempForm = string.Empty;
        /// <summary>
        /// Target window for every dispatch. GetText and GetDBResult dereference it without a null
        /// check, so SetForm must run before either. It must also run again after they find the
        /// window disposed and clear this to null.
        /// </summary>
        public static Form frm { get; private set; }
        /// <summary>
        /// Control that receives the inserted value. Its runtime type (grid editing control,
        /// TextBox, DataGridView, ComboBox, RichTextBox) picks the branch in GetText and
        /// GetDBResult. A null or any other type makes both do nothing after PrintTest.
        /// </summary>
        public static Control con { get; private set; }
        /// <summary>
        /// Store behind SetData and GetData. Being static, it lives for the whole process and is
        /// shared by every caller; each key holds one value.
        /// </summary>
        private static Dictionary<string, object> datadics = new Dictionary<string, object>();
        //------存储临时数据------
        private static string formKey = "frm";
        private static string controlKey = "control";
        private static string infoModelKey = "信息表模型数据";
        private static string hiddenWorkModelKey = "隐蔽工程模型数据-Key是计算表名-Valus是回调位置集合";
        /// <summary>
        /// 主体窗口获取对象数据索引
        /// </summary>
        /// <param name="form"></param>
        public static void SetForm(Form form)
        {
            // Only stores the reference. Disposal is not tested until GetText or GetDBResult
            // checks IsDisposed.
            frm = form;
        }
        public static void SetControl(Control control)
        {
            // The control kept here is what the next dispatch writes into, so it must be set to
            // the focused field before GetText or GetDBResult. The queued delegate reads this
            // field only when it runs on the UI thread, so a later SetControl made before then
            // takes effect.
            con = control;
        }
        /// <summary>
        /// 设置对象值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void SetData(string key, object value)
        {
            // Remove then Add gives overwrite semantics. For example, SetData("a", 1) then
            // SetData("a", 2) leaves one entry holding 2.
            if (datadics.ContainsKey(key))
            { datadics.Remove(key); }
            datadics.Add(key, value);
        }
        /// <summary>
        /// 设置对象值，多个值以数组存入该键
        /// </summary>
        /// <param name="key"></param>
        /// <param name="values"></param>
        public static void SetData(string key, params object[] values)
        {
            SetData(key, (object)values);
        }
        /// <summary>
        /// 清空所有存储的对象值
        /// </summary>
        public static void CLearData()
        {
            datadics.Clear();
        }
        /// <summary>
        /// 获取传递对象值
        /// 没有参数获取全部
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static object GetData(string key = null)
        {
            if (key == null)
            {
                // With no key, the list of known key names comes back instead of any stored value,
                // and the caller must cast the returned object to object[].
                return new object[] { formKey, controlKey, infoModelKey, hiddenWorkModelKey };
            }
            // A missing key yields string.Empty, not null, so a missing key and a stored empty
            // string look the same to the caller.
            return datadics.ContainsKey(key) ? datadics[key] : string.Empty;
        }
        /// <summary>
        /// 输出调试文本
        /// </summary>
        private static void PrintTest()
        {
            // Besides writing the form and control names to the console, this attaches the
            // window's focus-loss handler, chosen by control name and window name. It runs at the
            // start of every dispatched GetText and GetDBResult call; the handler is detached
            // before it is attached, so it stays attached once.
            Console.WriteLine(string.Format("FormName:{0}", frm.Name));
            Console.WriteLine(con == null ? null : con.Name);
            if (con != null)
            {
                // Only TextBox and RichTextBox get handlers. A grid editing control also passes
                // this test because it derives from TextBox, and it is then matched only by its
                // Name.
                if (con is TextBox)
                {
                    // The window type is picked by a substring of frm.Name and frm is then cast
                    // with as. The handler named in each branch must exist on that window class.
                    if (con.Name != null && con.Name == "TempTextbox")
                    {
                        if (frm.Name.Contains("强电计算窗口"))
                        {
                            con.LostFocus -= new EventHandler((frm as 强电计算窗口).textBox_LostFocus);
                            con.LostFocus += new EventHandler((frm as 强电计算窗口).textBox_LostFocus);
                        }
                        else if (frm.Name.Contains("弱电智能化计算窗口"))
                        {
                            con.LostFocus -= new EventHandler((frm as 弱电智能化计算窗口).textBox_LostFocus);
                            con.LostFocus += new EventHandler((frm as 弱电智能化计算窗口).textBox_LostFocus);
                        }
                        else if (frm.Name.Contains("通风排烟计算窗口"))
                        {
                            con.LostFocus -= new EventHandler((frm as 通风排烟计算窗口).textBox_LostFocus);
                            con.LostFocus += new EventHandler((frm as 通风排烟计算窗口).textBox_LostFocus);
                        }
                        else if (frm.Name.Contains("给排水计算窗口"))
                        {
                            con.LostFocus -= new EventHandler((frm as 给排水计算窗口).txt_LostFocus);
                            con.LostFocus += new EventHandler((frm as 给排水计算窗口).txt_LostFocus);
                        }
                    }
                    else if (con.Name == "Text_Multiple")
                    {
                        // A control named Text_Multiple gets the window's
                        // txt_BigMultiple_LostFocus handler, except in the 弱电智能化计算窗口 window, which
                        // gets none.
                        if (frm.Name.Contains("强电计算窗口"))
                        {
                            con.LostFocus -= new EventHandler((frm as 强电计算窗口).txt_BigMultiple_LostFocus);
                            con.LostFocus += new EventHandler((frm as 强电计算窗口).txt_BigMultiple_LostFocus);
                        }
                        else if (frm.Name.Contains("弱电智能化计算窗口"))
                        {
                        }
                        else if (frm.Name.Contains("通风排烟计算窗口"))
                        {
                            (con).LostFocus -= new EventHandler((frm as 通风排烟计算窗口).txt_BigMultiple_LostFocus);
                            (con).LostFocus += new EventHandler((frm as 通风排烟计算窗口).txt_BigMultiple_LostFocus);
                        }
                        else if (frm.Name.Contains("给排水计算窗口"))
                        {
                            con.LostFocus -= new EventHandler((frm as 给排水计算窗口).txt_BigMultiple_LostFocus);
                            con.LostFocus += new EventHandler((frm as 给排水计算窗口).txt_BigMultiple_LostFocus);
                        }
                    }
                }
                else if (con is RichTextBox)
                {
                    // RichTextBox fields get a focus-loss handler only in the 给排水计算窗口 window.
                    if (frm.Name.Contains("给排水计算窗口"))
                    {
                        (con as RichTextBox).LostFocus -= new EventHandler((frm as 给排水计算窗口).richTextBox_LostFocus);
                        (con as RichTextBox).LostFocus += new EventHandler((frm as 给排水计算窗口).richTextBox_LostFocus);
                    }
                }
            }
        }
        /// <summary>
        /// 获取对象文本
        /// </summary>
        /// <param name="data"></param>
        public static void GetText(object data)
        {
            // BeginInvoke on a disposed form throws, so in that case the call is dropped and frm
            // cleared. Nothing is inserted, and SetForm is needed before the next call.
            if (frm.IsDisposed != true)
            {
                // Runs later on the window's UI thread, with value being the data passed to
                // BeginInvoke. Only a List<string> payload is handled; anything else is ignored
                // after PrintTest.
                GetTextDelegate t = delegate (object value)
                {
                    PrintTest();
                    if (value != null)
                    {
                        List<string> list_handle = value as List<string>;
                        if (list_handle != null)
                        {
                            // Tested before TextBox because the grid's editing control derives
                            // from TextBox. Both branches insert the same way.
                            if (con is DataGridViewTextBoxEditingControl)
                            {
                                DataGridViewTextBoxEditingControl t1 = con as DataGridViewTextBoxEditingControl;
                                if (list_handle.Count > 0)
                                {
                                    // Items are joined with no separator, so ["1.5", "*", "3"]
                                    // gives "1.5*3". An empty list skips the whole branch.
                                    string t2 = string.Join("", list_handle.ToArray());
                                    try
                                    {
                                        // The joined text is also put on the clipboard. A
                                        // clipboard failure is logged as a warning, and insertion
                                        // still goes ahead.
                                        Clipboard.SetDataObject(t2);
                                    }
                                    catch (Exception ex) //发生异常将错误信息记录到日志）
                                    {
                                        StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                                    }

                                    //光标位置 
                                    if (t1.SelectionLength > 0)
                                    {
                                        // A selection is replaced by the new text; otherwise the
                                        // text is inserted at the caret and the caret moved past
                                        // it. For example, text "A+B" with caret 2 and joined "L1"
                                        // gives "A+L1B" with caret 4.
                                        t1.SelectedText = t2;
                                    }
                                    else
                                    {
                                        int t_textpos = t1.SelectionStart;
                                        string t_value = t1.Text.Insert(t_textpos, t2);
                                        t1.Text = t_value;
                                        t1.SelectionStart = t_textpos + t2.Length;
                                    }
                                    // Clearing the selection length leaves a plain caret after the
                                    // inserted text in both cases.
                                    t1.SelectionLength = 0;
                                }
                            }
                            else if (con is TextBox)
                            {
                                // Same selection-or-caret insertion as the grid editing control,
                                // for ordinary text boxes.
                                TextBox t1 = con as TextBox;
                                if (list_handle.Count > 0)
                                {
                                    string t2 = string.Join("", list_handle.ToArray());
                                    try
                                    {
                                        Clipboard.SetDataObject(t2);
                                    }
                                    catch (Exception ex) //发生异常将错误信息记录到日志）
                                    {
                                        StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                                    }

                                    //光标位置 
                                    if (t1.SelectionLength > 0)
                                    {
                                        t1.SelectedText = t2;
                                    }
                                    else
                                    {
                                        int t_textpos = t1.SelectionStart;
                                        string t_value = t1.Text.Insert(t_textpos, t2);
                                        t1.Text = t_value;
                                        t1.SelectionStart = t_textpos + t2.Length;
                                    }
                                    t1.SelectionLength = 0;
                                }
                            }
                            else if (con is DataGridView)
                            {
                                DataGridView t1 = con as DataGridView;
                                // Grid input goes through SelectedCells; with none selected
                                // nothing happens. Grids in the 强电计算窗口 and 弱电智能化计算窗口 windows are
                                // left unchanged by plain text.
                                if (t1.SelectedCells.Count > 0)
                                {
                                    if (frm.Name.Contains("通风排烟计算窗口"))//合并单元格
                                    {
                                        通风排烟计算窗口 dic = frm as 通风排烟计算窗口;
                                        // In merged-table sort mode each picked string becomes its
                                        // own row key in column 0, instead of being appended to a
                                        // cell.
                                        if (dic.GetDBSortMode(con) == EnumCollection.DBSortMode.合并表格)
                                        {
                                            if (list_handle.Count > 0)
                                            {
                                                // Runs only when exactly one cell is selected and it
                                                // is in the first column. Any other selection in
                                                // merged mode does nothing.
                                                if (t1.SelectedCells.Count == 1 && t1.SelectedCells[0].ColumnIndex == 0)
                                                {
                                                    // i_start walks down from the selected row and is
                                                    // the row written next. i_select remembers the
                                                    // starting row so the selection can return there.
                                                    int i_start = t1.SelectedCells[0].RowIndex;
                                                    int i_select = i_start;
                                                    // New rows are added to the DataTable behind the
                                                    // grid's DataView, so this branch requires the grid
                                                    // to be bound to a DataView.
                                                    DataTable dt = (t1.DataSource as DataView).Table;
                                                    // Existing non-null column-0 values, trimmed, are
                                                    // the keys already present, and a picked item equal
                                                    // to one of them is skipped. The list is not updated
                                                    // inside the loop, so two equal new items both get
                                                    // rows.
                                                    List<string> keys = new List<string>();
                                                    foreach (DataGridViewRow item in t1.Rows)
                                                    {
                                                        if (item.Cells[0].Value != null)
                                                        {
                                                            keys.Add(item.Cells[0].Value.ToString().Trim());
                                                        }
                                                    }
                                                    foreach (var item in list_handle)
                                                    {
                                                        // Find returns the matching key or null, so a
                                                        // non-empty result means the item already has a row.
                                                        string str = keys.Find(t => t == item);
                                                        if (!string.IsNullOrEmpty(str))
                                                        {
                                                            continue;
                                                        }
                                                        // When the write position reaches RowCount - 1, a
                                                        // blank row is first appended to the bound table.
                                                        // For example, with 3 grid rows and a start at row
                                                        // 2, a row is added before row 2 is written.
                                                        if (i_start >= t1.RowCount - 1)
                                                        {
                                                            dt.Rows.Add(dt.NewRow());
                                                        }
                                                        // Before a non-empty key is overwritten, its old
                                                        // value is passed to the window's SetSelectSpecific.
                                                        if (t1.Rows[i_start].Cells[0].Value != null && !string.IsNullOrEmpty(t1.Rows[i_start].Cells[0].Value.ToString()))
                                                            dic.SetSelectSpecific(t1.Rows[i_start].Cells[0].Value.ToString());
                                                        // The multiplication signs ×, X and x are all turned
                                                        // into *, so "2X3" is stored as "2*3". Every capital
                                                        // or lower-case x in the item is replaced, not only
                                                        // those between numbers.
                                                        t1.Rows[i_start].Cells[0].Value = item.Replace("×", "*").Replace("X", "*").Replace("x", "*");
                                                        i_start++;

                                                    }

                                                    // After all rows are written, EditToSaveValue is
                                                    // called once, for the starting row and column 0.
                                                    // The selection then moves to that row's 计算式 cell.
                                                    dic.EditToSaveValue(t1.SelectedCells[0].RowIndex, 0);
                                                    t1.ClearSelection();
                                                    if (i_start >= t1.Rows.Count)
                                                        i_start = t1.Rows.Count - 1;
                                                    t1.Rows[i_select].Cells["计算式"].Selected = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Outside merged mode the joined text is appended to
                                            // the first selected cell. The old value is trimmed,
                                            // the text added and the result trimmed, so " 2*3 "
                                            // plus "+4" gives "2*3+4". EditToSaveValue is then
                                            // called for that cell.
                                            string t2 = string.Join("", list_handle.ToArray());
                                            if (!string.IsNullOrEmpty(t2))
                                            {
                                                try
                                                {
                                                    Clipboard.SetDataObject(t2);
                                                }
                                                catch (Exception ex) //发生异常将错误信息记录到日志）
                                                {
                                                    StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                                                }
                                                t1.SelectedCells[0].Value = (t1.SelectedCells[0].Value == null ? t2 : (t1.SelectedCells[0].Value.ToString().Trim() + t2).Trim());
                                                dic.EditToSaveValue(t1.SelectedCells[0].RowIndex, t1.SelectedCells[0].ColumnIndex);
                                            }
                                        }
                                    }
                                    else if (frm.Name.Contains("强电计算窗口"))
                                    {

                                    }
                                    else if (frm.Name.Contains("弱电智能化计算窗口"))
                                    {

                                    }
                                    else
                                    {
                                        // Other windows append to the first selected cell the same
                                        // way, but no save call follows.
                                        string t2 = string.Join("", list_handle.ToArray());
                                        if (!string.IsNullOrEmpty(t2))
                                        {
                                            try
                                            {
                                                Clipboard.SetDataObject(t2);
                                            }
                                            catch (Exception ex) //发生异常将错误信息记录到日志）
                                            {
                                                StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                                            }
                                            t1.SelectedCells[0].Value = (t1.SelectedCells[0].Value == null ? t2 : (t1.SelectedCells[0].Value.ToString().Trim() + t2).Trim());
                                        }
                                    }
                                }
                            }
                            else if (con is ComboBox)
                            {
                                // A ComboBox gets its whole text replaced rather than an
                                // insertion, with the caret placed at the end.
                                ComboBox t1 = con as ComboBox;
                                if (list_handle.Count > 0)
                                {
                                    string t2 = string.Join("", list_handle.ToArray());
                                    if (!string.IsNullOrEmpty(t2))
                                    {
                                        try
                                        {
                                            Clipboard.SetDataObject(t2);
                                        }
                                        catch (Exception ex) //发生异常将错误信息记录到日志）
                                        {
                                            StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                                        }
                                        t1.Text = t2;

                                        t1.SelectionLength = 0;
                                        t1.SelectionStart = t1.Text.Length;

                                        // The 给排水计算窗口 window's ComboBox focus-loss handler is
                                        // called directly, with null sender and args, so the new
                                        // text is processed without waiting for focus to leave.
                                        if (frm.Name.Contains("给排水计算窗口"))
                                        {
                                            (frm as 给排水计算窗口).com_Enam_Ele_LostFocus(null, null);
                                        }
                                    }
                                }
                            }
                            else if (con is RichTextBox)
                            {
                                // Uses the same selection-or-caret insertion as TextBox.
                                RichTextBox t1 = con as RichTextBox;

                                if (list_handle.Count > 0)
                                {
                                    string t2 = string.Join("", list_handle.ToArray());
                                    if (!string.IsNullOrEmpty(t2))
                                    {
                                        try
                                        {
                                            Clipboard.SetDataObject(t2);
                                        }
                                        catch (Exception ex) //发生异常将错误信息记录到日志）
                                        {
                                            StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                                        }
                                        //光标位置 
                                        if (t1.SelectionLength > 0)
                                        {
                                            t1.SelectedText = t2;
                                        }
                                        else
                                        {
                                            int t_textpos = t1.SelectionStart;
                                            string t_value = t1.Text.Insert(t_textpos, t2);
                                            t1.Text = t_value;
                                            t1.SelectionStart = t_textpos + t2.Length;
                                        }
                                        t1.SelectionLength = 0;

                                    }
                                }
                            }
                        }
                    }
                };
                // BeginInvoke returns at once, and the insertion happens later on the window's
                // thread, so exceptions inside the delegate surface there, not to the caller.
                frm.BeginInvoke(t, data);
            }
            else
            {
                frm = null;
            }
        }
        /// <summary>
        /// 数据库查询结果，调用 
        /// </summary>
        /// <param name="data"></param>
        public static void GetDBResult(object data)
        {
            // Same disposal guard as GetText: a disposed window clears frm and the result is
            // dropped.
            if (frm.IsDisposed != true)
            {
                // Expects value as an object[] of at least five items: Guid string, document name,
                // document tag, result string, and a List<string> of handles. The first four are
                // cast directly, so a non-string there throws on the UI thread.
                GetDBResultDelegate t = delegate (object value)
                    {
                        PrintTest();
                        if (value != null)
                        {
                            if (value is object[])
                            {
                                object[] t_temp = value as object[];

                                string Guid = (string)t_temp[0];
                                string DocumentName = (string)t_temp[1];
                                string DocTag = (string)t_temp[2];
                                string result = (string)t_temp[3];
                                List<string> t_par = t_temp[4] as List<string>;
                                // An empty result or "0" is dropped entirely: no text is inserted
                                // and no source is recorded.
                                if (!string.IsNullOrEmpty(result) && result != "0")
                                {
                                    // Each accepted result becomes one DBResult with state 计算式,
                                    // carrying its document name, tag, handles and result. This
                                    // object is what gets stored under its Guid.
                                    DBResult dbResult = new DBResult();
                                    dbResult.state = DBResultState.计算式;
                                    dbResult.DocTag = DocTag;
                                    dbResult.DocumentName = DocumentName;
                                    dbResult.Handles = t_par;
                                    dbResult.Result = result;
                                    DBResult t_Result = dbResult;
                                    //计算文本
                                    if (con is DataGridViewTextBoxEditingControl || con is TextBox)
                                    {
                                        TextBox t1 = con as TextBox;
                                        string val = t1.Text;
                                        int pos = t1.SelectionStart;

                                        string selectext = t1.SelectedText;
                                        int i_add = 0;
                                        // Normal case, where the selection is not the whole text
                                        // or the text is empty: the selection is cut out and
                                        // PBFunc.func_InsertResult inserts the result at the
                                        // caret, returning how far the caret must move. When the
                                        // whole non-empty text is selected, it is kept and
                                        // "+result" appended. For example, "5" fully selected with
                                        // result "12" gives "5+12" and caret 4.
                                        if (selectext != t1.Text || string.IsNullOrEmpty(val))
                                        {
                                            val = val.Remove(pos, selectext.Length);
                                            i_add = PBFunc.func_InsertResult(t_Result.Result, pos, ref val);
                                        }
                                        else
                                        {
                                            val += "+" + t_Result.Result;
                                            pos = val.Length;
                                            i_add = 0;
                                        }

                                        // Receives the updated source record, whose shape depends
                                        // on window and field name. It replaces the TextBox's Tag
                                        // after the branches below.
                                        object t_formtag = null;
                                        if (frm.Name.Contains("强电计算窗口"))
                                        {
                                            强电计算窗口 teml = frm as 强电计算窗口;
                                            //主要区分旧版基础数据
                                            if (t1.Name == "TempTextbox")
                                            {
                                                object[] t_tag = new object[3];
                                                if (t1.Tag != null)
                                                    t_tag = t1.Tag as object[];
                                                if (t_tag == null || t_tag[1] == null)
                                                    t_tag[1] = new object[3];
                                                object[] ptag = t_tag[1] as object[];
                                                if (ptag == null)
                                                    ptag = new object[3];
                                                if (ptag[2] == null)
                                                    ptag[2] = new Dictionary<string, List<DBResult>>();
                                                Dictionary<string, List<DBResult>> dic_ole = ptag[2] as Dictionary<string, List<DBResult>>;
                                                if (!dic_ole.ContainsKey(Guid))
                                                    dic_ole.Add(Guid, new List<DBResult>());
                                                dic_ole[Guid].Add(t_Result);
                                                ptag[2] = dic_ole;
                                                t_tag[1] = ptag;
                                                t_formtag = t_tag;
                                            }
                                            else if (t1.Name == "txt_Multiple")
                                            {
                                                // A txt_Multiple field keeps the Guid dictionary
                                                // directly in Tag. A Tag of any other type is
                                                // replaced by a new dictionary.
                                                Dictionary<string, List<DBResult>> dic_ole = t1.Tag as Dictionary<string, List<DBResult>>;
                                                if (dic_ole == null)
                                                    dic_ole = new Dictionary<string, List<DBResult>>();
                                                if (!dic_ole.ContainsKey(Guid))
                                                    dic_ole.Add(Guid, new List<DBResult>());
                                                dic_ole[Guid].Add(t_Result);
                                                t_formtag = dic_ole;
                                            }
                                            else
                                            {
                                                // Any other TextBox keeps an object[3] Tag with the
                                                // Guid dictionary in slot [2]. A Tag that is not an
                                                // object[] is replaced, and its old content is lost.
                                                object[] t_tag = t1.Tag as object[];
                                                if (t_tag == null)
                                                    t_tag = new object[3];
                                                if (t_tag[2] == null)
                                                    t_tag[2] = new Dictionary<string, List<DBResult>>();
                                                Dictionary<string, List<DBResult>> dic_ole = t_tag[2] as Dictionary<string, List<DBResult>>;
                                                if (!dic_ole.ContainsKey(Guid))
                                                    dic_ole.Add(Guid, new List<DBResult>());
                                                dic_ole[Guid].Add(t_Result);
                                                t_tag[2] = dic_ole;
                                                t_formtag = t_tag;
                                            }
                                        }
                                        else if (frm.Name.Contains("弱电智能化计算窗口"))
                                        {
                                            // This TempForm value selects the flat layout, with
                                            // the Guid dictionary stored directly in Tag.
                                            if (TempForm == "弱电灯具计算窗口")
                                            {
                                                Dictionary<string, List<DBResult>> dic_ole = t1.Tag as Dictionary<string, List<DBResult>>;
                                                if (dic_ole == null)
                                                    dic_ole = new Dictionary<string, List<DBResult>>();
                                                if (!dic_ole.ContainsKey(Guid))
                                                    dic_ole.Add(Guid, new List<DBResult>());
                                                dic_ole[Guid].Add(t_Result);
                                                t_formtag = dic_ole;
                                            }
                                            else
                                            {
                                                // Otherwise this window uses the same three Tag
                                                // layouts as 强电计算窗口, chosen by field name.
                                                弱电智能化计算窗口 teml = frm as 弱电智能化计算窗口;
                                                //主要区分旧版基础数据
                                                if (t1.Name == "TempTextbox")
                                                {
                                                    object[] t_tag = new object[3];
                                                    if (t1.Tag != null)
                                                        t_tag = t1.Tag as object[];
                                                    if (t_tag == null || t_tag[1] == null)
                                                        t_tag[1] = new object[3];
                                                    object[] ptag = t_tag[1] as object[];
                                                    if (ptag == null)
                                                        ptag = new object[3];
                                                    if (ptag[2] == null)
                                                        ptag[2] = new Dictionary<string, List<DBResult>>();
                                                    Dictionary<string, List<DBResult>> dic_ole = ptag[2] as Dictionary<string, List<DBResult>>;
                                                    if (!dic_ole.ContainsKey(Guid))
                                                        dic_ole.Add(Guid, new List<DBResult>());
                                                    dic_ole[Guid].Add(t_Result);
                                                    ptag[2] = dic_ole;
                                                    t_tag[1] = ptag;
                                                    t_formtag = t_tag;
                                                }
                                                else if (t1.Name == "txt_Multiple")
                                                {
                                                    Dictionary<string, List<DBResult>> dic_ole = t1.Tag as Dictionary<string, List<DBResult>>;
                                                    if (dic_ole == null)
                                                        dic_ole = new Dictionary<string, List<DBResult>>();
                                                    if (!dic_ole.ContainsKey(Guid))
                                                        dic_ole.Add(Guid, new List<DBResult>());
                                                    dic_ole[Guid].Add(t_Result);
                                                    t_formtag = dic_ole;
                                                }
                                                else
                                                {
                                                    object[] t_tag = t1.Tag as object[];
                                                    if (t_tag == null)
                                                        t_tag = new object[3];
                                                    if (t_tag[2] == null)
                                                        t_tag[2] = new Dictionary<string, List<DBResult>>();
                                                    Dictionary<string, List<DBResult>> dic_ole = t_tag[2] as Dictionary<string, List<DBResult>>;
                                                    if (!dic_ole.ContainsKey(Guid))
                                                        dic_ole.Add(Guid, new List<DBResult>());
                                                    dic_ole[Guid].Add(t_Result);
                                                    t_tag[2] = dic_ole;
                                                    t_formtag = t_tag;
                                                }
                                            }
                                        }
                                        else if (frm.Name.Contains("通风排烟计算窗口"))
                                        {
                                            // The 通风排烟计算窗口 window always keeps the Guid dictionary
                                            // directly in Tag.
                                            Dictionary<string, List<DBResult>> dic_ole = t1.Tag as Dictionary<string, List<DBResult>>;
                                            if (dic_ole == null)
                                                dic_ole = new Dictionary<string, List<DBResult>>();
                                            if (!dic_ole.ContainsKey(Guid))
                                                dic_ole.Add(Guid, new List<DBResult>());
                                            dic_ole[Guid].Add(t_Result);
                                            t_formtag = dic_ole;
                                        }
                                        else//添加位置
                                        {
                                            // Any other window uses the same flat dictionary
                                            // layout.
                                            Dictionary<string, List<DBResult>> dic_ole = t1.Tag as Dictionary<string, List<DBResult>>;
                                            if (dic_ole == null)
                                                dic_ole = new Dictionary<string, List<DBResult>>();
                                            if (!dic_ole.ContainsKey(Guid))
                                                dic_ole.Add(Guid, new List<DBResult>());
                                            dic_ole[Guid].Add(t_Result);
                                            t_formtag = dic_ole;
                                        }

                                        t1.Tag = t_formtag;
                                        t1.Text = val;
                                        // The caret ends after the inserted result: at pos + i_add
                                        // when inserted, or at the text's end when appended.
                                        t1.SelectionStart = pos + i_add;
                                        t1.SelectionLength = 0;
                                    }
                                    else if (con is DataGridView)
                                    {
                                        // The first selected cell decides the row. With no
                                        // selection, or a header position (index below zero), the
                                        // result is dropped.
                                        DataGridView dgv = con as DataGridView;
                                        if (dgv.SelectedCells.Count == 0)
                                            return;
                                        int row = dgv.SelectedCells[0].RowIndex;
                                        int col = dgv.SelectedCells[0].ColumnIndex;
                                        if (row < 0 || col < 0)
                                            return;
                                        // The 通风排烟计算窗口 window takes the row's trimmed 计算式 text and
                                        // appends the result at its end through func_InsertResult.
                                        // The outcome is written into the selected cell.
                                        if (frm.Name.Contains("通风排烟计算窗口"))
                                        {
                                            try
                                            {
                                                通风排烟计算窗口 teml = frm as 通风排烟计算窗口;
                                                DataGridViewCell t_cell = dgv.SelectedCells[0];
                                                string val = string.Empty;
                                                if (dgv.Rows[t_cell.RowIndex].Cells["计算式"].Value != null)
                                                    val = dgv.Rows[t_cell.RowIndex].Cells["计算式"].Value.ToString().Trim();

                                                DBResult t_r = t_Result;
                                                int i_add = 0;
                                                i_add = PBFunc.func_InsertResult(t_r.Result, val.Length, ref val);
                                                t_cell.Value = val;

                                                // When the row's Model cell holds a value, the
                                                // source is recorded in a WaterModel's location, a
                                                // serialized Guid dictionary: deserialize, add the
                                                // DBResult, serialize back. A value that is not a
                                                // WaterModel is replaced by teml.CreateModel(row).
                                                if (dgv.Rows[t_cell.RowIndex].Cells["Model"].Value != null)
                                                {
                                                    WaterModel model = dgv.Rows[t_cell.RowIndex].Cells["Model"].Value as WaterModel;
                                                    if (model == null)
                                                    {
                                                        model = teml.CreateModel(t_cell.RowIndex);

                                                        dgv.Rows[t_cell.RowIndex].Cells["model"].Value = model;
                                                    }

                                                    // A null location starts as an empty serialized
                                                    // dictionary, so Deserialize always gets input.
                                                    if (model.location == null)
                                                        model.location = StaticHelper.Serialize(new Dictionary<string, List<DBResult>>());
                                                    Dictionary<string, List<DBResult>> dic_ole = StaticHelper.Deserialize(model.location) as Dictionary<string, List<DBResult>>;
                                                    if (dic_ole == null)
                                                        dic_ole = new Dictionary<string, List<DBResult>>();
                                                    if (!dic_ole.ContainsKey(Guid))
                                                        dic_ole.Add(Guid, new List<DBResult>());
                                                    dic_ole[Guid].Add(t_Result);
                                                    model.location = StaticHelper.Serialize(dic_ole);
                                                }

                                                // BeginEdit(false) puts the current cell into edit
                                                // mode without selecting all its text. Any exception
                                                // in this branch is shown through DebugPrint and logged as
                                                // a warning.
                                                dgv.BeginEdit(false);
                                            }
                                            catch (Exception ex)
                                            {
                                                StaticHelper.DebugPrint("There is a error in this application");
                                                StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                                            }
                                        }
                                        else if (frm.Name.Contains("强电计算窗口"))
                                        {

                                            DataGridViewCell t_cell; ;
                                            t_cell = dgv.SelectedCells[0];
                                            // In the 强电计算窗口 window only the 计算式 column accepts
                                            // results; any other column returns unchanged.
                                            if (dgv.Columns[t_cell.ColumnIndex].HeaderText != "计算式")
                                                return;
                                            try
                                            {
                                                强电计算窗口 teml = frm as 强电计算窗口;

                                                string val = string.Empty;
                                                if (dgv.Rows[t_cell.RowIndex].Cells["计算式"].Value != null)
                                                    val = dgv.Rows[t_cell.RowIndex].Cells["计算式"].Value.ToString().Trim();

                                                DBResult t_r = t_Result;
                                                int i_add = 0;
                                                i_add = PBFunc.func_InsertResult(t_r.Result, val.Length, ref val);


                                                // A model is built for the row on each call by
                                                // teml.CreateModel. Its location is an object[3]
                                                // whose slot [2] holds the Guid dictionary, created
                                                // when absent. The extended expression goes into the
                                                // row's 计算式 cell, and location is serialized back
                                                // into the model.
                                                WeakCurrentModel model = teml.CreateModel(t_cell.RowIndex);
                                                object[] location = new object[3] { null, null, new Dictionary<string, List<DBResult>>() };
                                                if (model.location != null)
                                                    location = StaticHelper.Deserialize(model.location) as object[];
                                                Dictionary<string, List<DBResult>> dic_ole = location[2] as Dictionary<string, List<DBResult>>;
                                                if (dic_ole == null)
                                                {
                                                    dic_ole = new Dictionary<string, List<DBResult>>();
                                                    location[2] = dic_ole;
                                                }
                                                if (!dic_ole.ContainsKey(Guid))
                                                    dic_ole.Add(Guid, new List<DBResult>());
                                                dic_ole[Guid].Add(t_Result);
                                                dgv.Rows[t_cell.RowIndex].Cells["计算式"].Value = val;
                                                model.location = StaticHelper.Serialize(location);

                                            }
                                            catch (Exception ex)
                                            {
                                                StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                                            }

                                        }
                                        else if (frm.Name.Contains("弱电智能化计算窗口"))//模型回调
                                        {
                                            弱电智能化计算窗口 teml = frm as 弱电智能化计算窗口;
                                            // The 弱电智能化计算窗口 window needs GetEleBoxID() to return
                                            // non-null; otherwise the result is dropped.
                                            string eleboxid = teml.GetEleBoxID();
                                            if (eleboxid != null)
                                            {//实现按照当前窗口回调功能
                                                // The grid's parent picks where sources go: inside a
                                                // Panel the row model stores them, inside a
                                                // UserControl the cell's own Tag does.
                                                if (con.Parent is System.Windows.Forms.Panel)
                                                {
                                                    DataGridViewCell t_cell = dgv.SelectedCells[0];
                                                    if (dgv.Columns[t_cell.ColumnIndex].HeaderText != "计算式")
                                                        return;
                                                    string val = string.Empty;
                                                    if (dgv.Rows[t_cell.RowIndex].Cells["计算式"].Value != null)
                                                        val = dgv.Rows[t_cell.RowIndex].Cells["计算式"].Value.ToString().Trim();

                                                    DBResult t_r = t_Result;

                                                    // state was set to 计算式 when the DBResult was built,
                                                    // so this branch runs for every accepted result.
                                                    if (t_r.state == DBResultState.计算式)
                                                    {
                                                        int i_add = PBFunc.func_InsertResult(t_r.Result, val.Length, ref val);

                                                        if (t_r.Result != "0")
                                                        {
                                                            // A row with no WeakCurrentModel gets a new one,
                                                            // with a fresh Guid ID and TextureID from
                                                            // GetEleBoxID, stored in the row's model cell. Later
                                                            // results for that row reuse it.
                                                            WeakCurrentModel model = dgv.Rows[t_cell.RowIndex].Cells["model"].Value as WeakCurrentModel;
                                                            if (model == null)
                                                            {
                                                                model = new WeakCurrentModel();
                                                                model.ID = System.Guid.NewGuid().ToString();
                                                                model.TextureID = teml.GetEleBoxID();
                                                                dgv.Rows[t_cell.RowIndex].Cells["model"].Value = model;
                                                            }

                                                            // Location follows the object[3] layout, with the
                                                            // Guid dictionary at slot [2], and the model keeps
                                                            // it as a serialized string.
                                                            object[] location = new object[3] { null, null, new Dictionary<string, List<DBResult>>() };
                                                            if (model.location != null)
                                                                location = StaticHelper.Deserialize(model.location) as object[];
                                                            Dictionary<string, List<DBResult>> dic_ole = location[2] as Dictionary<string, List<DBResult>>;
                                                            if (dic_ole == null)
                                                            {
                                                                dic_ole = new Dictionary<string, List<DBResult>>();
                                                                location[2] = dic_ole;
                                                            }
                                                            if (!dic_ole.ContainsKey(Guid))
                                                                dic_ole.Add(Guid, new List<DBResult>());
                                                            dic_ole[Guid].Add(t_Result);
                                                            dgv.Rows[t_cell.RowIndex].Cells["计算式"].Value = val;
                                                            model.location = StaticHelper.Serialize(location);

                                                            // Enters edit mode on the current cell without
                                                            // selecting all its text.
                                                            dgv.BeginEdit(false);
                                                        }
                                                    }
                                                }
                                                else if (con.Parent is UserControl)
                                                {
                                                    DataGridViewCell t_cell = dgv.SelectedCells[0];
                                                    // Inside a UserControl any selected column is
                                                    // accepted. The result is appended to the cell's
                                                    // text, and its source added to a Guid dictionary
                                                    // kept in the cell's Tag.
                                                    string val = t_cell.Value == null ? "" : t_cell.Value.ToString();
                                                    int i_add = PBFunc.func_InsertResult(t_Result.Result, val.Length, ref val);
                                                    t_cell.Value = val;
                                                    Dictionary<string, List<DBResult>> dic_tag = t_cell.Tag as Dictionary<string, List<DBResult>>;
                                                    if (dic_tag == null)
                                                        dic_tag = new Dictionary<string, List<DBResult>>();
                                                    if (!dic_tag.ContainsKey(Guid))
                                                        dic_tag.Add(Guid, new List<DBResult>());
                                                    dic_tag[Guid].Add(t_Result);
                                                    t_cell.Tag = dic_tag;
                                                }
                                            }
                                        }
                                        else//frmJDQ frmLDM
                                        {
                                            // Remaining windows record sources on the cell Tag the
                                            // same way, with no column restriction and no edit
                                            // mode.
                                            DataGridViewCell t_cell = dgv.SelectedCells[0];
                                            string val = t_cell.Value == null ? "" : t_cell.Value.ToString();
                                            int i_add = PBFunc.func_InsertResult(t_Result.Result, val.Length, ref val);
                                            t_cell.Value = val;
                                            Dictionary<string, List<DBResult>> dic_tag = t_cell.Tag as Dictionary<string, List<DBResult>>;
                                            if (dic_tag == null)
                                                dic_tag = new Dictionary<string, List<DBResult>>();
                                            if (!dic_tag.ContainsKey(Guid))
                                                dic_tag.Add(Guid, new List<DBResult>());
                                            dic_tag[Guid].Add(t_Result);
                                            t_cell.Tag = dic_tag;
                                        }
                                    }
                                }
                            }
                        }
                    };
                // Queued like GetText, so text and results posted from the same thread are applied
                // in the order they were posted.
                frm.BeginInvoke(t, data);
            }
            else
            {
                frm = null;
            }
        }
        /// <summary>
        /// BeginInvoke takes a Delegate, so each anonymous method needs a named delegate type to
        /// convert to. Both types take the single payload object.
        /// </summary>
        private delegate void GetTextDelegate(object value);

        public static System.Action<object> action;
        private delegate void GetDBResultDelegate(object value);
    }
}
