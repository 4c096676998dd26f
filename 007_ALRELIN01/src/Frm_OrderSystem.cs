/*
 * Lets the user reorder systems in a list box and saves the order of their IDs as a dictionary
 * entry. When the reconciliation summary has rows, saving first counts rows that carry an
 * others-quantity value and rows whose datatype is "Manual". If either count is nonzero, it writes
 * a backup .xls under the bak folder and offers to save one more copy. It then clears the summary
 * and deletes two dictionary entries. Cancelling that extra save aborts the whole save.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 窗体(系统调整)
    /// </summary>
    public partial class Frm_OrderSystem : Form
    {
        #region 自定义变量
        List<SystemModel> allsystemlist;
        List<SystemModel> systemlist;
        /// <summary>
        /// 用户选择的系统
        /// </summary>
        public List<SystemModel> getsystemlist;
        public bool isRefresh = false;//是否刷新
        #endregion
        #region 控件
        private System.ComponentModel.IContainer components = null;
        private ListBox listBox1;
        private Panel panel1;
        private Button bt_Canel;
        private Button bt_Save;
        private Button bt_MoveDown;
        private Button bt_MoveUp;
        #endregion
        #region 窗口
        private Frm_OrderSystem()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            TopMost = true;
        }
        /// <summary>
        /// Chains to the private constructor, so InitializeComponent, StaticHelper.ApplyNightMode and TopMost
        /// always run before the list and refresh flag are stored.
        /// </summary>
        public Frm_OrderSystem(List<SystemModel> systemlist, bool isRefresh = false) : this()
        {
            this.systemlist = systemlist;
            this.isRefresh = isRefresh;
        }
        #endregion
        #region 事件
        /// <summary>
        /// 向上移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_MoveUp_Click(object sender, System.EventArgs e)
        {
            // Does nothing with no selection or when the first item is selected, so index - 1 is
            // never negative.
            if (listBox1.SelectedItem != null && listBox1.SelectedIndex != 0)
            {
                int index = listBox1.SelectedIndex;
                object selectedItem = listBox1.SelectedItem;
                // Inserting above shifts the original down by one, so RemoveAt(index + 1) deletes
                // the old copy: with index 2, the item is inserted at 1 and the original moves
                // from 2 to 3. Reselecting keeps the moved item highlighted for repeated clicks.
                listBox1.Items.Insert(index - 1, selectedItem);
                listBox1.Items.RemoveAt(index + 1);
                this.listBox1.SelectedItem = selectedItem;
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_Save_Click(object sender, System.EventArgs e)
        {
            var summarylist = BllInstance.Summarybll.GetList();
            string str = string.Empty;
            if (summarylist != null && summarylist.Count > 0)
            {
                // Counts the two kinds of entries that clearing the summary would discard; only
                // these decide whether a backup and message are produced.
                var countrecordx = summarylist.Count(predicate => !string.IsNullOrEmpty(predicate.reconciliationothersquantity));
                var countmanual = summarylist.Count(predicate => predicate.datatype == "Manual");
                var dt = GetExcelData();
                var newname = new FileInfo(SqliteHelper.Instance.path);
                // The backup name is the database file's name without its extension plus a
                // timestamp, so data.db becomes bak\data_<timestamp>.xls; path_temp is the
                // relative form shown to the user.
                var stamp = System.DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ffff");
                var path = $@"{Application.StartupPath}\bak\{Path.GetFileNameWithoutExtension(newname.Name)}_{stamp}.xls";
                var path_temp = $@"bak\{Path.GetFileNameWithoutExtension(newname.Name)}_{stamp}.xls";
                if (countrecordx > 0 && countmanual > 0) str = "检测到对账分析表中有" + countrecordx + "条B单位工程量的数据和" + countmanual + "个新名称 已被还原，可在以下文件中找回！\n" + path_temp;
                else if (countrecordx > 0) str = "检测到对账分析表中有" + countrecordx + "条B单位工程量的数据已被还原，可在以下文件中找回！\n" + path_temp;
                else if (countmanual > 0) str = "检测到对账分析表中有" + countmanual + "个新名称已被还原，可在以下文件中找回！\n" + path_temp;

                // The backup is written only when something would be lost, which is also exactly
                // when str is non-empty.
                if (countrecordx > 0 || countmanual > 0)
                    ExcelOperation.WriteExcel(path, dt);
                if (!string.IsNullOrEmpty(str))
                {
                    var result = NoticeBox.ShowBox("是否另存为？", str, MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        SaveFileDialog sd = new SaveFileDialog();
                        var file = new FileInfo(SqliteHelper.Instance.path);
                        sd.FileName = $"{"对账分析表数据"}-{file.Name.Replace(file.Extension, null)}";
                        sd.Filter = "excel*.xls|*.xls";
                        // Declining the prompt still continues the save, but cancelling the file
                        // dialog returns before anything is cleared and before the new order is
                        // saved.
                        result = sd.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            var dtresult = GetExcelData();
                            // isRefresh becomes true only when the extra copy is written.
                            isRefresh = true;
                            ExcelOperation.WriteExcel(sd.FileName, dtresult);
                        }
                        else
                            return;
                    }
                }
                // Clearing runs only when the summary had rows.
                BllInstance.Summarybll.Clear();
                BllInstance.Dictionarybll.Delete("汇总", "重命名");
                BllInstance.Dictionarybll.Delete("汇总", "大系统合并");
            }
            var guidlist = new List<string>();
            // Items hold SystemModel objects, so the saved ID list follows the current on-screen
            // order.
            foreach (SystemModel m in listBox1.Items)
                guidlist.Add(m.ID);
            BllInstance.Dictionarybll.Save("系统树", "系统树顺序", StaticHelper.BinarySerialize(guidlist), "调整顺序后的顺序");
            // Setting DialogResult closes the modal form and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 向下移动
        /// </summary>
        private void bt_MoveDown_Click(object sender, System.EventArgs e)
        {
            if (listBox1.SelectedItem != null && listBox1.SelectedIndex < listBox1.Items.Count - 1)
            {
                int index = listBox1.SelectedIndex;
                object selectedItem = listBox1.SelectedItem;
                listBox1.Items.Insert(index + 2, selectedItem);
                listBox1.Items.RemoveAt(index);
                this.listBox1.SelectedItem = selectedItem;
            }
        }
        private void Frm_OrderSystem_Load(object sender, System.EventArgs e)
        {
            listBox1.DisplayMember = "name";
            foreach (var system in systemlist) listBox1.Items.Add(system);
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_Canel_Click(object sender, System.EventArgs e)
        {
            // Closes the form without saving anything.
            DialogResult = DialogResult.Cancel;
        }
        #endregion
        /// <summary>
        /// The reconciliation table (对账分析表) as it stands, for the backup written before the
        /// summary is cleared.
        /// </summary>
        private System.Data.DataTable[] GetExcelData()
        {
            List<SummaryModel> summarylist = BllInstance.Summarybll.GetList();
            var dt = new System.Data.DataTable("对账分析表");
            foreach (var column in "序号,工程名称,工程量,B单位序号,B单位工程名称,B单位工程量,差量,差量百分比,确认工程量,备注,展示信息".Split(','))
                dt.Columns.Add(column);
            foreach (var item in summarylist)
                dt.Rows.Add(item.orderid, item.summaryname, item.summaryquantity, item.reconciliationotherorderid, item.reconciliationothername,
                    item.reconciliationothersquantity, item.differencesquantity, item.differencesquantitypercentage, item.confirmationsquantity, item.remark, item.showmsg);
            return new System.Data.DataTable[] { dt };
        }
    }
}
