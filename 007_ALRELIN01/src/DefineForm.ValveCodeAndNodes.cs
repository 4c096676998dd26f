/*
 * Turns fitting descriptions and quantity formulas into WindModel rows for guide vanes, flexible
 * joints and general valves, keeps the yellow-highlighted system node in treeView1 in step with a
 * system ID, and gathers location dictionaries for a system's records. GetValveCode and GetResult
 * both rely on Calculator.GetCalc and only use its output when its flag comes back true.
 * GetValveCode adds to the caller's list and merges repeats under one name by appending "+" terms
 * to the count formula. The two node methods use the highlight colour as their only record of the
 * current node, call LoadNode when needed, and then reset selectdgv. GetCADLocation chooses a data
 * source by the system's type and reads each record's stored location through StaticHelper.BinaryDeserialize.
 */
using CADLocation;
using Calculator;
using EnumCollection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static ALRELIN._0._1.WaterModel;

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        /// <summary>
        /// 风口生成
        /// </summary>
        private bool GetValveCode(string name, string calc, string scale, ref List<WindModel> list)
        {
            // The flag from GetCalc decides everything: the name is parsed only when it comes back
            // true; otherwise the method returns false and leaves the list unchanged.
            bool haserror = false;
            string output = Calculator.Calculator.GetCalc(calc, ref haserror);
            if (haserror)
            {
                // Matches the size part of a name, such as "500*320 L=1500", "500×320", "500x320"
                // or "D200"; IgnoreCase means "X" and "d" match as well.
                string result = "(\\d+)\\s*\\*\\s*(\\d+)\\s*L\\s*=\\s*(\\d+)|(\\d+)\\s*×\\s*(\\d+)\\s*L\\s*=\\s*(\\d+)|(\\d+)\\s*x\\s*(\\d+)\\s*L\\s*=\\s*(\\d+)|(\\d+)\\s*\\*\\s*(\\d+)|(\\d+)\\s*x\\s*(\\d+)|(\\d+)\\s*×\\s*(\\d+)|D\\s*(\\d+)";  //匹配(长x宽)L=1500x80
                // Picks out each run of 2 to 5 digits from the matched size, so "500*320 L=1500"
                // gives 500, 320 and 1500, while "D200" gives 200; single digits are ignored.
                string result1 = "[0-9]{2,5}";
                Regex regex = new Regex(result, RegexOptions.IgnoreCase);
                Regex regex1 = new Regex(result1, RegexOptions.IgnoreCase);

                // Only the first size match is used; a name with no match adds nothing, but the
                // method still returns true.
                MatchCollection m = regex.Matches(name);
                if (m.Count > 0)
                {
                    //一级判断
                    //取风管名称
                    string name1 = m[0].Value;
                    //文字信息
                    string textureName = name.Substring(0, name.IndexOf(name1)).Trim();
                    // The text before the first size match is the fitting description, so "导流叶片
                    // 500*320" gives "导流叶片" and sizes 500 and 320; that description chooses the
                    // branch below.
                    MatchCollection m2 = regex1.Matches(name1);
                    WindModel mw;
                    //风管尺寸
                    string A = "", B = "", C = "";
                    if (textureName.IndexOf("导流叶片") > -1)
                    {
                        // Needs exactly two sizes, so a vane written with an L= length yields
                        // three numbers and is skipped.
                        if (m2.Count == 2)
                        {
                            A = m2[0].Value; B = m2[1].Value;
                            // LastOrDefault takes the last row whose column 1 is at most A, so it
                            // finds the step A falls into only when rows are in ascending order;
                            // with steps 0, 400 and 800, A=500 gives the 400 row. A size below
                            // every step finds nothing, and the vane is skipped.
                            var drcount = StaticHelper.CommunalTabledics[quotatype].guidevanetable.dt_Count.AsEnumerable().LastOrDefault(d => double.Parse(d[1].ToString()) <= double.Parse(A));
                            // Looks up the area table the same way, using B.
                            var drarea = StaticHelper.CommunalTabledics[quotatype].guidevanetable.dt_Aera.AsEnumerable().LastOrDefault(d => double.Parse(d[1].ToString()) <= double.Parse(B));
                            if (drcount != null && drarea != null)
                            {
                                // Entries are merged by description, so a second vane with the
                                // same text adds a term to the existing count instead of creating
                                // a new row.
                                mw = list.FirstOrDefault(d => d.name == textureName.Trim(':', ' '));
                                if (mw == null)
                                {
                                    // The vane quota row is found by a fixed key in column 1; if
                                    // that row is missing, nothing is added.
                                    var dr = StaticHelper.CommunalTabledics[quotatype].valvetable.dt.AsEnumerable().FirstOrDefault(d => d[1].ToString() == "20140809130722");
                                    if (dr != null)
                                    {
                                        mw = new WindModel();
                                        mw.name = textureName.Trim(':', ' ');
                                        // The count is a formula, not a number: the count-table
                                        // column 0 times the area-table column 0 times the
                                        // evaluated quantity times the scale.
                                        mw.count = string.Format("{0}*{1}*{2}*{3}", drcount[0].ToString(), drarea[0].ToString(), output, scale);
                                        mw.code = dr[3].ToString().Trim();
                                        list.Add(mw);
                                    }
                                }
                                else
                                {
                                    // Appending "+term" keeps one sum formula for all names that
                                    // share this description.
                                    mw.count += string.Format("+{0}*{1}*{2}*{3}", drcount[0].ToString(), drarea[0].ToString(), output, scale);
                                }
                            }
                        }
                    }
                    else if (textureName.IndexOf("软接头") > -1)
                    {
                        // For a round joint of D200 with quantity 2 the area is
                        // 200*3.14*0.3*2/1000 = 0.3768; for 500x300 with quantity 1 it is
                        // (500+300)*2*0.3*1/1000 = 0.48, the evaluated quantity being part of that
                        // rectangular formula too. More sizes (an L= length adds one) take the first
                        // two; no size leaves 0, which is still written as a term.
                        double count = 0;
                        //圆形只有直径一个数
                        if (m2.Count == 1)
                        {
                            //直径*3.14*0.3*数量
                            count = double.Parse(m2[0].Value) * 3.14 * 0.3 * double.Parse(output) / 1000;
                        }
                        else if (m2.Count >= 2)
                        {
                            //(长+宽)*2*0.3*数量
                            count = (double.Parse(m2[0].Value) + double.Parse(m2[1].Value)) * 2 * 0.3 * double.Parse(output) / 1000;
                        }
                        mw = list.FirstOrDefault(d => d.name == textureName.Trim(':', ' '));
                        if (mw == null)
                        {
                            // The quota row is the first valve row whose column 0 contains 软接头.
                            var dr = StaticHelper.CommunalTabledics[quotatype].valvetable.dt.AsEnumerable().FirstOrDefault(d => d[0].ToString().Contains("软接头"));
                            if (dr != null)
                            {
                                mw = new WindModel();
                                mw.name = textureName.Trim(':', ' ');
                                mw.code = dr[3].ToString().Trim();
                                // Here the count is already a number, so the formula holds only it
                                // and the scale, for example "0.48*1.5".
                                mw.count = string.Format("{0}*{1}", count, scale);
                                list.Add(mw);
                            }
                        }
                        else
                        {
                            mw.count += string.Format("+{0}*{1}", count, scale);
                        }
                    }
                    else
                    {
                        //一般情况阀件
                        string type = "";
                        //获取风管尺寸
                        if (m2.Count == 1)
                        {
                            // One number is a round duct's diameter, two are the sides, and three
                            // add the L= length as C; any other count leaves A, B and C empty.
                            A = m2[0].Value;
                            type = "圆形";
                        }
                        else if (m2.Count == 2)
                        {
                            A = m2[0].Value; B = m2[1].Value;
                            type = "矩形";
                        }
                        else if (m2.Count == 3)
                        {
                            A = m2[0].Value; B = m2[1].Value; C = m2[2].Value;
                            type = "矩形";
                        }
                        // The general valve quota row is found by its own fixed key in column 1;
                        // without it the name adds nothing.
                        var dr = StaticHelper.CommunalTabledics[quotatype].valvetable.dt.AsEnumerable().FirstOrDefault(d => d[1].ToString() == "20140809130542");
                        if (dr != null)
                        {
                            // Unlike the other branches, general valves are merged by the whole
                            // name including sizes, so each size gets its own row.
                            WindModel t = list.FirstOrDefault(d => d.name == name);
                            if (t == null)
                            {
                                t = new WindModel();
                                t.name = name;
                                t.code = dr[3].ToString().Trim();
                                t.count = string.Format("{0}*{1}", output, scale);
                                // The price is column 4 with the letters A, B and C replaced in
                                // that order by the sizes, so a template "A*B" with 500x320
                                // becomes "500*320"; replacement is case-sensitive, letters with
                                // no size become empty text, and the price is set only when the
                                // row is created.
                                t.price = (dr[4].ToString().Replace("A", A).Replace("B", B).Replace("C", C));
                                list.Add(t);
                            }
                            else
                            {
                                t.count += string.Format("+{0}*{1}", output, scale);
                            }
                        }

                    }
                }
                // True only means the formula was accepted, whether or not a row was added or
                // extended.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 填料面积
        /// </summary>
        private float GetResult(string calc, int multiple)
        {
            bool haserror = false;
            // The parentheses apply the multiple to the whole expression: "2+3" with 10 becomes
            // "(2+3)*10" = 50 rather than 2+30.
            var code = string.Format("({0})*{1}", calc, multiple);
            var output = Calculator.Calculator.GetCalc(code, ref haserror);
            // Returns 0 when the flag is false; float.Parse throws if the output is not numeric.
            return haserror ? float.Parse(output) : 0.0f;
        }




        //寻找最后一行不为空的行号
        private int FindEmptyRow(DataGridView dgv, string SystemName, int cellIndex = 2)
        {
            // b holds one past the last row whose cell in the column has a value.
            int b = 0;
            for (int i = 0; i < dgv.Rows.Count; i++)
            {
                // Empty cells are skipped and do not move b.
                if (dgv.Rows[i].Cells[cellIndex].Value == null)
                {
                    continue;
                }
                if (dgv.Rows[i].Cells[cellIndex].Value.ToString() == SystemName)
                {
                    // A match returns the row after it, except that a match in row 0 returns 0.
                    int c = i == 0 ? 0 : i + 1;
                    b = c;
                    return c;
                }
                else
                {
                    b = i + 1;
                }
            }
            // With no match, rows 0 to 3 filled and row 4 empty give b = 4 and a result of 5; an
            // empty grid gives 1.
            return b + 1;
        }


        /// <summary>
        /// 自动选择对应的节点
        /// </summary>
        /// <param name="systemID"></param>
        private void CheckAndLoadNode(string systemID)
        {
            // The yellow background is the only marker of the current node; the first yellow child
            // of the root is taken.
            TreeNode node2 = null;
            foreach (TreeNode item in treeView1.Nodes[0].Nodes)
            {
                if (item.BackColor == System.Drawing.Color.Yellow)
                {
                    node2 = item;
                    break;
                }
            }
            // Repaints only when the highlighted node differs: every child is reset, and the one
            // whose ID matches is selected and turned yellow. Each child's Tag must hold a
            // SystemModel, or the ID read throws. If no ID matches, no node stays yellow.
            if (node2 == null || ((node2.Tag as SystemModel).ID != systemID))
            {
                foreach (TreeNode item in treeView1.Nodes[0].Nodes)
                {
                    item.BackColor = Control.DefaultBackColor;
                    if ((item.Tag as SystemModel).ID == systemID)
                    {
                        //定位的这个节点
                        treeView1.SelectedNode = item;
                        item.BackColor = System.Drawing.Color.Yellow;
                    }
                }
            }
            //树状节点自动定位
            if (!(dgv_计算式表.DataSource != null && node2 != null && ((node2.Tag as SystemModel).ID == systemID)))
            {
                LoadNode();
            }
            // After any reload, selectdgv is reset to SelectDefaultDGV with its selection cleared.
            selectdgv = this.SelectDefaultDGV();
            selectdgv.ClearSelection();
        }

        /// <summary>
        /// Follows the same highlight and reload steps as CheckAndLoadNode, but takes selectdgv
        /// from GetSelectDGV and leaves its selection unchanged.
        /// </summary>
        private void ClickNode(string systemID)
        {
            TreeNode node2 = null;
            foreach (TreeNode item in treeView1.Nodes[0].Nodes)
            {
                if (item.BackColor == System.Drawing.Color.Yellow)
                {
                    node2 = item;
                    break;
                }
            }
            //节点发现变化并重新加载数据
            if (node2 == null || ((node2.Tag as SystemModel).ID != systemID))
            {
                foreach (TreeNode item in treeView1.Nodes[0].Nodes)
                {
                    item.BackColor = Control.DefaultBackColor;
                    if ((item.Tag as SystemModel).ID == systemID)
                    {
                        //定位的这个节点
                        treeView1.SelectedNode = item;
                        item.BackColor = System.Drawing.Color.Yellow;
                    }
                }
            }
            //树状节点自动定位
            if (!(dgv_计算式表.DataSource != null && node2 != null && ((node2.Tag as SystemModel).ID == systemID)))
            {
                LoadNode();
            }
            selectdgv = GetSelectDGV();
        }


        /// <summary>
        /// 找到对应的模型
        /// </summary>
        /// <param name="systemmodel">根据系统ID查询模型坐身</param>
        /// <param name="ids">数据库中表单带坐标的ID</param>
        private List<Dictionary<string, List<DBResult>>> GetCADLocation(SystemModel systemmodel, params string[] ids)
        {
            // A null model gives an empty list, as does a system type that no case matches.
            var list = new List<Dictionary<string, List<DBResult>>>();
            if (systemmodel == null)
            {
                return list;
            }
            switch (systemmodel.systemtype)
            {
                case "给排水":
                case "通风排烟":
                case "桥架":
                case "外墙保温":
                    // These four system types share the water data source, and a location is kept
                    // only when BinaryDeserialize returns a dictionary directly.
                    var waterlist = BllInstance.Waterbll.GetSetByIDs(ids);
                    foreach (var waterm in waterlist)
                    {
                        var location = StaticHelper.BinaryDeserialize(waterm.location);
                        if (location != null)
                        {
                            var dic = location as Dictionary<string, List<DBResult>>;
                            if (dic != null)
                                list.Add(dic);
                        }
                    }
                    break;
                case "电气":
                    // For electrical records the BinaryDeserialize result must be an object array, and its last
                    // element is kept when it is a dictionary.
                    var elelist = BllInstance.Electricalbll.GetSetByDatasourceids(ids);
                    foreach (var ele in elelist)
                    {
                        var location = StaticHelper.BinaryDeserialize(ele.location);
                        if (location != null)
                        {
                            var arrylocation = location as object[];
                            var dic = arrylocation.LastOrDefault() as Dictionary<string, List<DBResult>>;
                            if (dic != null)
                                list.Add(dic);
                        }
                    }
                    break;
                case "弱电智能化":
                    var weaklist = BllInstance.Weakcurrentbll.GetSetByDatasourceids(ids);
                    foreach (var w2 in weaklist)
                    {
                        // Keeps only records whose own ID is also in ids, even though the query
                        // was made by data source IDs.
                        if (!ids.Contains(w2.ID))
                        {
                            continue;
                        }
                        else
                        {
                            var location = StaticHelper.BinaryDeserialize(w2.location);
                            if (location != null)
                            {
                                var arrylocation = location as object[];
                                if (arrylocation.LastOrDefault() is Dictionary<string, List<DBResult>> dic)
                                    list.Add(dic);
                            }
                        }
                    }
                    // Lamp records are read in full and matched to each id by dataSourceId, taking
                    // the first match.
                    var lamplist = BllInstance.Lampsbll.GetSet();

                    var lampnewlist = new List<LampsModel>();
                    for (int i = 0; i < ids.Length; i += 1)
                    {
                        var firstlampsmodel = lamplist.FirstOrDefault(d => d.dataSourceId == ids[i]);
                        //如果取时为空则跳过
                        if (firstlampsmodel == null)
                            continue;
                        // "row" expands to every lamp with the same SystemID and rowindex, "cell"
                        // adds only the match, and any other modeltype adds nothing; two ids in
                        // one row add that row twice.
                        if (firstlampsmodel.modeltype == "row")
                        {
                            foreach (var item in lamplist.Where(d => d.SystemID == firstlampsmodel.SystemID && d.rowindex == firstlampsmodel.rowindex))
                            {
                                lampnewlist.Add(item);
                            }
                        }
                        else if (firstlampsmodel.modeltype == "cell")
                        {
                            lampnewlist.Add(firstlampsmodel);
                        }
                    }

                    foreach (var item in lampnewlist)
                    {
                        // Here the BinaryDeserialize result of cellTag must itself be a dictionary, with no
                        // array around it.
                        if (item.cellTag != null)
                        {
                            var loactiondic = StaticHelper.BinaryDeserialize(item.cellTag);
                            if (loactiondic != null)
                            {
                                if (loactiondic is Dictionary<string, List<DBResult>> dic)
                                {
                                    list.Add(dic);
                                }
                            }
                        }
                    }
                    break;
                case "灯具":
                    // For lamp systems the ids are lamp IDs; each match expands to its whole row,
                    // and rows repeat when several ids fall in the same row.
                    var cablelist = BllInstance.Lampsbll.GetSet();
                    for (int i = 0; i < ids.Length; i += 1)
                    {
                        var rowlist = cablelist.Where(d => d.ID == ids[i]);
                        foreach (var item in rowlist)
                        {
                            var cablelist1 = cablelist.Where(d => d.SystemID == item.SystemID && d.rowindex == item.rowindex).ToList();
                            foreach (var item2 in cablelist1)
                            {
                                var location = item2.cellTag;
                                if (location != null)
                                {
                                    var arrylocation = StaticHelper.BinaryDeserialize(location);
                                    if (arrylocation is Dictionary<string, List<DBResult>> dic)
                                        list.Add(dic);
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            return list;
        }
    }
}
