/*
 * What the list pop-ups and the water export view of DefineForm.ListViewPopups.cs read: the lists and their
 * measures, the import file names, the selected tree node, the form they are shown on, and the
 * sort keys of the list columns (SortListView builds a list view from them). The hot-tracking list,
 * the sheet reader, the view builder and the database link they call are objects of types this
 * program does not hold: they stay null, as nothing in the program opens these views, and the
 * calls end in the catch blocks around them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        ListView listView1;
        ListView listView;
        ListView listView2;
        int columnRowIndex;
        int inside;
        int pointms_x;
        int showmsgtextbox_width;
        int showmsgtextbox_width1;
        TreeNode hbTreeViewNodeSelect;
        string[] fileStrings;
        dynamic listViewColumnStyle;
        dynamic sheetManage;
        dynamic publickKindsofDevices;
        dynamic F_55_DBLink;
        SortListView sortListView1 = new SortListView();

        /// <summary>
        /// 所在的窗体
        /// </summary>
        Control MyParentControl
        {
            get { return FindForm(); }
        }

        /// <summary>
        /// 向上找到第一个给定类型的父控件
        /// </summary>
        Control HBParentControl(Type type)
        {
            Control control = Parent;
            while (control != null && !type.IsInstanceOfType(control)) control = control.Parent;
            return control;
        }

        private enum List_TableType
        {
            WaterData
        }

        /// <summary>
        /// 列表的列及其排序键
        /// </summary>
        private class SortListView
        {
            private readonly Dictionary<string, Func<object, string>> sorttypes = new Dictionary<string, Func<object, string>>();

            public void addColumnNamesSortType<T>(string columnname, Func<T, string> sorttype)
            {
                sorttypes[columnname] = item => sorttype((T)item);
            }

            /// <summary>
            /// 每一项一行，每个列为该项的排序键
            /// </summary>
            public ListView getListView(ArrayList list, List_TableType tabletype)
            {
                ListView view = new ListView { View = View.Details, Tag = tabletype };
                foreach (var column in sorttypes.Keys) view.Columns.Add(column, column);
                foreach (var item in list)
                {
                    ListViewItem row = null;
                    foreach (var sorttype in sorttypes.Values)
                    {
                        if (row == null) row = new ListViewItem(sorttype(item));
                        else row.SubItems.Add(sorttype(item));
                    }
                    if (row != null) view.Items.Add(row);
                }
                return view;
            }
        }
    }
}
