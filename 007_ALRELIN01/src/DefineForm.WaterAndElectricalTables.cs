/*
 * Builds the DataTables behind the calculation-formula grid and the subsystem detail grid, for
 * either water items or electrical items of one system. Each builder clears its target grid, then
 * writes a header row for the system. It turns each item's stored expression into a display
 * formula, evaluates it with Calculator.GetCalc, and separates groups with blank rows. For export
 * it names the table and drops the hidden "type" and "model" columns. Otherwise it binds the table
 * to the grid and hides those two columns, which keep each row's row kind and the model object it
 * came from.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
 
using System.Windows.Forms;
using EnumCollection;
using Jalrelio;
using System.Text.RegularExpressions;
 
using static ALRELIN._0._1.WaterModel;
using CADLocation;
using Calculator;

namespace ALRELIN._0._1
{
    public partial class DefineForm
    {

        /// <summary>
        /// Reads the system's water items in the order given by sorttype. Calc, Asc and Desc fill
        /// dgv_计算式表, and Detail fills dgv_分系统明细表. Returns null when the item source gives null or
        /// no rows, and throws for SortType.None.
        /// </summary>
        private DataTable ReadWaters(SystemModel model, SortType sorttype, bool isExcel = false)
        {
            // dgv and proper_all are both set by the first switch; the second switch and the
            // binding code below rely on that.
            DataGridView dgv = null; List<WaterModel.WaterViewModel> proper_all = null;
            // GetList is run with the system ID before any water view is read.
            GetList(model.ID);
            switch (sorttype)
            {
                case SortType.None: throw new KeyNotFoundException("未知排序方式！");
                case SortType.Calc:
                    dgv = this.dgv_计算式表;
                    // A null view returns at once, before the grid is cleared, so the grid keeps
                    // its previous contents.
                    if ((proper_all = BllInstance.Waterbll.GetView(model.ID)) == null) return null;
                    proper_all = (from predicate in proper_all where true select predicate).OrderBy(predicate => int.Parse(predicate.orderid.Split('.')[3])).OrderBy(predicate => int.Parse(predicate.orderid.Split('.')[2])).OrderBy(predicate => int.Parse(predicate.orderid.Split('.')[1])).OrderBy(predicate => int.Parse(predicate.orderid.Split('.')[0])).ToList();
                    break;
                case SortType.Asc:
                    dgv = this.dgv_计算式表;
                    if ((proper_all = BllInstance.Waterbll.GetView(model.ID)) == null) return null;
                    // Sorts by the text "Texture.Specification" as an ordinal-free string sort, so
                    // items of the same material and specification end up next to each other.
                    proper_all = (from predicate in proper_all where true select predicate).OrderBy(predicate => string.Format("{0}.{1}", predicate.TextureName, predicate.SpecificationsName)).ToList();
                    break;
                case SortType.Desc:
                    dgv = this.dgv_计算式表;
                    if ((proper_all = BllInstance.Waterbll.GetView(model.ID)) == null) return null;
                    proper_all = (from predicate in proper_all where true select predicate).OrderByDescending(predicate => string.Format("{0}.{1}", predicate.TextureName, predicate.SpecificationsName)).ToList();
                    break;
                case SortType.Detail:
                    dgv = this.dgv_分系统明细表;
                    // The detail set is used in the order it is returned; rows are grouped below
                    // by name only.
                    if ((proper_all = BllInstance.Waterbll.GetDetailSet(model.ID)) == null) return null;
                    break;
            }
            // The grid is unbound and emptied before the empty-list check, so an empty result
            // still leaves a blank grid.
            dgv.DataSource = null;
            if (dgv.ColumnCount > 0) dgv.Columns.Clear();
            if (dgv.RowCount > 0) dgv.Rows.Clear();
            if (proper_all == null || proper_all.Count == 0) return null;
            DataTable table = new DataTable();
            AddColumns(table);
            // The first row is the header row for the system itself, tagged with SystemModel so
            // consumers can tell it from item rows.
            DataRow row = table.NewRow();
            row["名称"] = model.name;
            row["type"] = typeof(SystemModel);
            row["model"] = model;
            table.Rows.Add(row);
            // pre holds the previous item so a blank separator row can be inserted when a group
            // boundary is crossed.
            WaterModel.WaterViewModel pre = null;
            switch (sorttype)
            {
                case SortType.None: throw new KeyNotFoundException("未知排序方式！");
                case SortType.Calc:
                case SortType.Asc:
                case SortType.Desc:
                    foreach (var item in proper_all)
                    {
                        DataRow rows_item = table.NewRow();
                        rows_item["项"] = item.itemName;
                        rows_item["名称"] = item.ExtName;
                        rows_item["部位"] = item.position;
                        rows_item["代号"] = item.codename;
                        rows_item["计算式"] = item.ExtCalc;
                        bool ok = false;
                        string value = Calculator.Calculator.GetCalc(item.ExtCalc.Trim(), ref ok);
                        // A zero result is shown as "0", and any other result is rounded to two
                        // places, e.g. "3.456" shows as "3.46". A failed evaluation shows the
                        // error text instead, and an empty expression leaves the cell null.
                        rows_item["结果"] = string.IsNullOrEmpty(item.ExtCalc) ? null : ok ? (float.Parse(value) == 0 ? "0" : double.Parse(value).ToString("0.00")) : "计算错误！";
                        rows_item["单位"] = item.ExtUnit;
                        rows_item["展示信息"] = item.sign;
                        rows_item["type"] = item.GetType();
                        rows_item["model"] = item;
                        switch (sorttype)
                        {
                            case SortType.None: break;
                            case SortType.Calc:
                                // In calculation order, a blank row is inserted whenever the
                                // material or specification ID differs from the previous item. The
                                // first item has no pre, so no row is inserted before it.
                                if (pre != null && (pre.TextureID != item.TextureID || pre.SpecificationsID != item.SpecificationsID)) table.Rows.Add(table.NewRow());
                                break;
                            case SortType.Asc:
                            case SortType.Desc:
                            case SortType.Detail:
                                // In material order, blank rows separate runs of different
                                // ProjectName.
                                if (pre != null && pre.ProjectName != item.ProjectName) table.Rows.Add(table.NewRow()); break;
                            default: break;
                        }
                        table.Rows.Add(rows_item);
                        pre = item;
                    }
                    // A trailing blank row closes the last group.
                    table.Rows.Add(table.NewRow());
                    break;
                case SortType.Detail:
                    // GroupBy keeps the order in which each name first appears, and items in each
                    // group stay in list order.
                    foreach (var set in from predicate in proper_all group predicate by predicate.name 
                        into pre1 select pre1)
                    {
                        foreach (WaterModel.WaterViewModel item in set)
                        {
                            var item_row = table.NewRow();
                            item_row["名称"] = string.Format("{0} {1}", item.TextureName, item.SpecificationsName);
                            // Deduction items are negated by wrapping their expression, e.g.
                            // "2*1.5" becomes "-(2*1.5)". This changes ExtCalc on the item object
                            // itself, so the model stored in the row carries the negated form.
                            if (item.name.Contains("扣减窗") || item.name.Contains("扣减门") || item.name.Contains("扣减交界面"))
                                item.ExtCalc = string.Format("-({0})", item.ExtCalc);
                            // The formula carries the project and item name as bracketed labels,
                            // and a multiple other than "1" wraps the whole thing. For example,
                            // multiple "3" gives "[P]([N]2+1)*3".
                            if (item.multiple == "1")
                                item_row["计算式"] = string.Format("[{0}][{1}]{2}", item.ProjectName, item.name, item.ExtCalc);
                            else
                                item_row["计算式"] = string.Format("[{0}]([{1}]{2})*{3}", item.ProjectName, item.name, item.ExtCalc, item.multiple);
                            bool ok = false;
                            string value = Calculator.Calculator.GetCalc(item_row["计算式"].ToString().Trim(), ref ok);
                            // Unlike the other sort types, a non-zero detail result is shown as
                            // GetCalc returned it, without rounding.
                            item_row["结果"] = string.IsNullOrEmpty(item_row["计算式"].ToString()) ? null : ok ? (float.Parse(value) == 0 ? "0" : value) : "计算错误！";
                            // The display column is only filled when the sign differs from
                            // Sign.Default.
                            if (item.sign != Sign.Default) item_row["展示信息"] = item.sign;
                            item_row["type"] = typeof(WaterViewModel);
                            item_row["model"] = item;
                            table.Rows.Add(item_row);
                        }
                        // A blank row follows every name group, including the last.
                        table.Rows.Add(table.NewRow());
                    }
                    break;
            }
            // For export, the helper columns are removed so they do not reach the sheet. For
            // display, they stay in the table but are hidden in the grid.
            if (isExcel)
            {
                table.TableName = string.Concat(model.name, "-材质分类计算式");
                table.Columns.Remove("type"); table.Columns.Remove("model");
            }
            else
            {
                dgv.DataSource = table;
                dgv.Columns["type"].Visible = dgv.Columns["model"].Visible = false;
            }
            return table;
        }

        /// <summary>
        /// Builds the electrical subsystem table, always shown in dgv_分系统明细表. Each project of the
        /// system that has a matching basic record gets one project row, followed by its item rows.
        /// After those come summary rows that add up the conduit part of each specification and the
        /// slotting part.
        /// </summary>
        private DataTable ReadElectricalsSubsystem(SystemModel model, bool isExcel = false)
        {
            DataGridView dgv = this.dgv_分系统明细表;
            List<ProjectModel> proper_all = BllInstance.Projectbll.GetSet(model.ID);
            List<ElectricalBasicModel> electricalbasic_all = BllInstance.Electricalbasicbll.GetSet();
            List<ElectricalModel> electrical_all = BllInstance.Electricalbll.GetList();
            DataTable table = new DataTable();
            AddColumns(table);
            DataRow row = table.NewRow();
            row["名称"] = model.name;
            row["type"] = typeof(SystemModel);
            row["model"] = model;
            table.Rows.Add(row);
            // Projects are listed by orderID.
            proper_all = (from predicate in proper_all select predicate).OrderBy(predicate => predicate.orderID).ToList();
            foreach (var proper in proper_all)
            {
                ElectricalBasicModel electricalbasic_item = electricalbasic_all.FirstOrDefault(dat => dat.ProjectID == proper.ID);
                // A project with no ElectricalBasicModel entry is skipped entirely, together with
                // all its items.
                if (electricalbasic_item == null) continue;
                var project_row = table.NewRow();
                // The prefix "配电箱：" is added only when the name has no character in the matched
                // CJK range, e.g. "AL1" becomes "配电箱：AL1".
                project_row["名称"] = string.Format("{0}{1}", Regex.IsMatch(proper.name, @"[\u4e00-\u9fbb]") ? string.Empty : "配电箱：", proper.name);
                // For the project row, the formula column shows the project multiple followed by
                // its unit in brackets.
                project_row["计算式"] = string.Format("{0}[{1}]", proper.Multiple, proper.Unit);
                project_row["type"] = typeof(ProjectModel);
                project_row["model"] = proper;
                project_row["展示信息"] = StaticHelper.GetSign(string.Empty, electricalbasic_item.sign).ToString();
                // A separator row goes before every project except the first; the system header
                // row is already in the table, so the count is greater than 1 from the second
                // project on.
                if (table.Rows.Count > 1) table.Rows.Add(table.NewRow());
                table.Rows.Add(project_row);
                // Collects, per key, the partial expressions to be summed for this project only.
                // It is created anew for each project.
                Dictionary<string, TypeModel> diccalcs = new Dictionary<string, TypeModel>();
                // The items taken are those of this project.
                foreach (var item in from predicate in electrical_all
                                     where predicate.ProjectID == proper.ID
                                     select predicate)
                {
                    TypeModel typeModel;
                    // dgv is always dgv_分系统明细表 here, so manual items are always skipped in this
                    // table.
                    if (dgv.Name == dgv_分系统明细表.Name && item.oprationType == OprationType.Manual.ToString()) continue;
                    var item_row = table.NewRow();
                    item_row["项"] = item.itemName;
                    item_row["名称"] = item.ExtName;
                    item_row["部位"] = item.position;
                    item_row["代号"] = item.codename;
                    // Automatic items with a loop or end load get a "[loop→endload]" label, and
                    // each multiple other than "1" is appended as "*n[倍]". For example, loop "N1",
                    // end load "L1", ExtCalc "12.5" and project multiple "2" with item multiple
                    // "1" give "([N1→L1]12.5)*2[倍]".
                    if (item.oprationType == OprationType.AutoMatic.ToString() && (!string.IsNullOrEmpty(item.loop) || !string.IsNullOrEmpty(item.endload)))
                    {
                        if (proper.Multiple == "1")
                        {
                            if (item.Multiple == "1") item_row["计算式"] = string.Format("[{0}→{1}]{2}", item.loop, item.endload, item.ExtCalc);
                            else item_row["计算式"] = string.Format("([{0}→{1}]{2})*{3}[倍]", item.loop, item.endload, item.ExtCalc, item.Multiple);
                        }
                        else
                        {
                            if (item.Multiple == "1") item_row["计算式"] = string.Format("([{0}→{1}]{2})*{3}[倍]", item.loop, item.endload, item.ExtCalc, proper.Multiple);
                            else item_row["计算式"] = string.Format("([{0}→{1}]{2})*{3}[倍]*{4}[倍]", item.loop, item.endload, item.ExtCalc, proper.Multiple, item.Multiple);
                        }
                    }
                    else if (item.oprationType == OprationType.AutoMatic.ToString())
                    {
                        // Automatic items without loop or end load use the same multiple wrapping,
                        // with no label.
                        if (proper.Multiple == "1")
                        {
                            if (item.Multiple == "1") item_row["计算式"] = item.ExtCalc;
                            else item_row["计算式"] = string.Format("({0})*{1}[倍]", item.ExtCalc, item.Multiple);
                        }
                        else
                        {
                            if (item.Multiple == "1") item_row["计算式"] = string.Format("({0})*{1}[倍]", item.ExtCalc, proper.Multiple);
                            else item_row["计算式"] = string.Format("({0})*{1}[倍]*{2}[倍]", item.ExtCalc, proper.Multiple, item.Multiple);
                        }
                    }
                    else item_row["计算式"] = item.ExtCalc;
                    // Items with a specification add their conduit parts to the summary entry
                    // keyed by that specification. Each part gets the loop label and the
                    // multiples. The first part creates the TypeModel, and later parts are added
                    // to its list.
                    if (!string.IsNullOrEmpty(item.specifications))
                    {
                        Dictionary<int, string> Formatcals = PBFunc.GetFormatValue(item.ExtCalc, "走配管部分");
                        string MultipleTemp = item.Multiple;
                        if (Formatcals != null && Formatcals.Count > 0)
                        {
                            foreach (KeyValuePair<int, string> calcitem in Formatcals)
                            {
                                if (diccalcs.ContainsKey(item.specifications))//如果已经有了，加入到 现有字典对象里面
                                {
                                    if (proper.Multiple == "1")
                                    {
                                        if (MultipleTemp == "1") diccalcs[item.specifications].Add(string.Format("[{0}]{1}", item.loop, calcitem.Value));
                                        else diccalcs[item.specifications].Add(string.Format("[{0}]({1})*{2}[倍]", item.loop, calcitem.Value, MultipleTemp));
                                    }
                                    else
                                    {
                                        if (MultipleTemp == "1") diccalcs[item.specifications].Add(string.Format("[{0}]({1})*{2}[倍]", item.loop, calcitem.Value, proper.Multiple));
                                        else diccalcs[item.specifications].Add(string.Format("[{0}]({1})*{2}*{3}[倍]", item.loop, calcitem.Value, MultipleTemp, proper.Multiple));
                                    }
                                }
                                else//没有就要创建新的 对象来 加入到字典对象里面
                                {
                                    if (proper.Multiple == "1")
                                    {
                                        if (MultipleTemp == "1") diccalcs.Add(item.specifications, typeModel = new TypeModel("走配管部分", string.Format("[{0}]{1}", item.loop, calcitem.Value), proper.sign  ) { loop = item.loop });
                                        else diccalcs.Add(item.specifications, typeModel = new TypeModel("走配管部分", string.Format("[{0}]({1})*{2}[倍]", item.loop, calcitem.Value, MultipleTemp), proper.sign) { loop = item.loop });
                                    }
                                    else
                                    {
                                        if (MultipleTemp == "1") diccalcs.Add(item.specifications, typeModel = new TypeModel("走配管部分", string.Format("[{0}]({1})*{2}[倍]", item.loop, calcitem.Value, proper.Multiple), proper.sign) { loop = item.loop });
                                        else diccalcs.Add(item.specifications, typeModel = new TypeModel("走配管部分", string.Format("[{0}]({1})*{2}[倍]*{3}[倍]", item.loop, calcitem.Value, MultipleTemp, proper.Multiple), proper.sign) { loop = item.loop });
                                    }
                                }
                            }
                        }
                    }
                    // Items whose expression contains "[开槽]" add their slotting parts under the
                    // single key "开槽". Here only the project multiple is applied, not the item
                    // multiple.
                    if (item.ExtCalc.IndexOf("[开槽]") > -1)
                    {
                       
                        //计算式类型：开槽
                        Dictionary<int, string> Formatcals = PBFunc.GetFormatValue(item.ExtCalc, "开槽");
                        if (Formatcals != null && Formatcals.Count > 0)
                        {
                            foreach (KeyValuePair<int, string> calcitem in Formatcals)
                            {
                                if (diccalcs.ContainsKey("开槽"))
                                {
                                    if (proper.Multiple == "1")
                                        diccalcs["开槽"].Add(string.Format("[{0}]{1}", item.loop, calcitem.Value));
                                    else
                                        diccalcs["开槽"].Add(string.Format("[{0}]({1})*{2}", item.loop, calcitem.Value, proper.Multiple));

                                }
                                else
                                {
                                    if (proper.Multiple == "1")
                                        diccalcs.Add("开槽", typeModel = new TypeModel("开槽", string.Format("[{0}]{1}", item.loop, calcitem.Value), proper.sign  ) { loop = item.loop });
                                    else
                                        diccalcs.Add("开槽", typeModel = new TypeModel("开槽", string.Format("[{0}]({1})*{2}", item.loop, calcitem.Value, proper.Multiple), proper.sign) { loop = item.loop });

                                }
                            }
                        }
                    }
                    // The result is computed from the raw expression times both multiples, not
                    // from the labelled display formula. For example, "12.5" with item 1 and
                    // project 2 is evaluated as "(12.5)*(1)*(2)", which gives 25.
                    bool is_ok = false; string result = string.Empty;
                    if (string.IsNullOrEmpty(item.ExtCalc.Trim()))
                        result = "0";
                    else
                        result = Calculator.Calculator.GetCalc(string.Format("({0})*({1})*({2})", item.ExtCalc.Trim(), item.Multiple, proper.Multiple), ref is_ok);
                    item_row["结果"] = string.IsNullOrEmpty(item.ExtCalc) ? null : is_ok ? (float.Parse(result) == 0 ? "0" : result) : "计算错误！";
                    item_row["单位"] = item.ExtUnit;
                    item_row["展示信息"] = item.sign;
                    item_row["type"] = typeof(ElectricalModel);
                    item_row["model"] = item;
                    table.Rows.Add(item_row);
                }
                // Summary rows are ordered by TypeModel name in descending order, so conduit
                // entries and slotting entries each stay together after the project's items.
                foreach (var item in diccalcs.OrderByDescending(predicate => predicate.Value.name))
                {
                    var dicrow = table.NewRow();
                    // All parts collected under one key are joined with "+" and evaluated as a
                    // single sum.
                    string calc = string.Join("+", item.Value.calcs);
                    bool is_ok = false; string result = string.Empty;
                    result = Calculator.Calculator.GetCalc(calc, ref is_ok);

                    // The TypeModel is stamped with the project's system and project identity, so
                    // the row's model can be traced back to its project.
                    item.Value.systemid = proper.SystemID;
                    item.Value.systemname = proper.SystemName;
                    item.Value.projectid = proper.ID;
                    item.Value.projectname = proper.name;

                    // Values are given by position, so their order must match the column order
                    // that AddColumns creates. The key goes in the third column, and the formula
                    // and result go in the sixth and seventh.
                    table.Rows.Add(
                        "",
                        "",
                        item.Key,
                        "",
                        "",
                        calc,
                        result,
                        "",
                        StaticHelper.GetSign(string.Empty, proper.sign),
                        typeof(TypeModel), item.Value
                        );
                }
            }
            // As in ReadWaters, the helper columns are dropped for export or hidden for display.
            if (isExcel)
            {
                table.TableName = string.Concat(model.name, "-计算式和分系统表");
                table.Columns.Remove("type"); table.Columns.Remove("model");
            }
            else
            {
                dgv.DataSource = table;
                dgv.Columns["type"].Visible = dgv.Columns["model"].Visible = false;
            }
            // The closing blank row is added after binding, and it also appears in the bound grid.
            table.Rows.Add(table.NewRow());
            return table;
        }
    }
}
