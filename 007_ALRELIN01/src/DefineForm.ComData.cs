/*
 * Builds one DataTable of quantities for a low-voltage system, laid out either as the formula
 * table (Calc, Asc, Desc) or as the subsystem detail table (Detail). It loads the system's
 * projects, basic models, components and schedule cells, reorders the basic models by texture type
 * and name, then walks the projects in orderID order. A project without a basic model is rendered
 * from its schedule cells as floor formulas. Wire-stock projects get per-texture summary blocks,
 * and other projects get their automatic components. Every row keeps its source in "type" and
 * "model", which are dropped for export or hidden in the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Calculator;
using Jalrelio;

namespace ALRELIN._0._1
{
    public partial class DefineForm
    {
        /// <summary>
        /// 弱电基本与构件一起展示(材质类型排序) 组合数据结构用于展示
        /// </summary>
        DataTable ReadWeakCurrent(SystemModel systemmodel, SortType sorttype, bool isExcel = false)
        {
            // Target grid, picked in the sort switch: dgv_计算式表 for Calc, Asc and Desc, dgv_分系统明细表
            // for Detail; it is cleared before the table is rebuilt and receives the finished
            // table unless exporting.
            DataGridView dgv = null;
            // Projects drive the main loop; each project's first basic model decides whether it is
            // rendered from schedule cells, as a wire-stock summary or as a component list. Each
            // table of the lamp panel (stored under 系统ID.材质ID) joins them as a project of that key.
            var projectlist = BllInstance.Projectbll.GetSet(systemmodel.ID).Concat(BllInstance.Lampsbll.GetSet().Select(predicate => predicate.SystemID).Distinct().Where(predicate => predicate.StartsWith(systemmodel.ID + ".")).Select(predicate => new ProjectModel { ID = predicate })).ToList();
            var weakcurrentbasicmodelslist = BllInstance.Weakcurrentbasicbll.GetSet(systemmodel.ID);
            // Components are matched to basic models through WeakCurrentBasicID, and in the
            // component branch also through ProjectID.
            var weakcurrentmodelslist = BllInstance.Weakcurrentbll.GetWeakCurrentSetBySystemID(systemmodel.ID);
            //获取系统下所有灯
            var lightlist = new List<LampsModel>();

            //Check Init Texture List
            if (alltexturelist == null) alltexturelist = BllInstance.Texturebll.GetSet("弱电智能化");

            //获取系统下所有构件
            #region 获取系统下所有构件
            foreach (var item in projectlist)
            {
                // Schedule cells are fetched per project and merged into one list; every later use
                // filters them back with ProjectID == project.ID.
                var lamps = BllInstance.Lampsbll.GetSetBySystemID(item.ID);
                if (lamps != null)
                    lightlist.AddRange(lamps);
            }
            #endregion


            #region 创建基础table结构、添加系统类型行
            DataTable tb = new DataTable();
            // AddColumns defines the column set; the positional row added for spec subtotals
            // further down assumes it yields eleven columns in a fixed order.
            AddColumns(tb);
            // The first row always describes the system itself; later "tb.Rows.Count > 1" checks
            // treat a table holding only this row as empty, so no blank separator goes before the
            // first header.
            var newrow = tb.NewRow();
            newrow["名称"] = systemmodel.name;
            // "type" holds a runtime Type and "model" the source object, so an edited row can be
            // traced back; both columns are removed for export and hidden in the grid.
            newrow["type"] = typeof(SystemModel);
            newrow["model"] = systemmodel;
            tb.Rows.Add(newrow);
            #endregion

            //根据材质类型排序|||| 存储当前系统材质类型排序后的材质信息
            texturelist = BllInstance.Texturebll.GetSet();

            // Receives the reordered basic models, which replace the loaded list right after the
            // switch; Detail copies the loaded order unchanged.
            var weaklist = new List<WeakCurrentBasicModel>();

            #region switch(排序)
            switch (sorttype)
            {
                // Calc shares the Asc ordering and the formula grid.
                case SortType.Calc:
                case SortType.Asc:
                    dgv = this.dgv_计算式表;
                    {
                        #region group materialtype order by desc list weakcurrentbasicmodel
                        // Distinct textures used by this system's basic models, in order of the
                        // first appearance of each TextureID; IDs with no match in texturelist are
                        // left out.
                        var wctextorderby = new List<TextureModel>();
                        //对弱电的材质进行分组
                        foreach (var item_groupbytextureid in weakcurrentbasicmodelslist.GroupBy(predicate => predicate.TextureID))
                        {
                            //获取分组材质的材质属性并添加入集合
                            var addtexture = texturelist.FirstOrDefault(predicate =>
                                predicate.ID == item_groupbytextureid.Key);
                            if (addtexture != null)
                                wctextorderby.Add(addtexture);
                        }
                        #endregion

                        // Three passes set the group order: textures typed "报警" first, then "弱电",
                        // then every other type. Within a pass, basic models are visited by
                        // ascending name and kept when their texture's type equals the pass
                        // texture's type. Example: A(弱电), B(报警), C(other type) come out as B, A,
                        // C.
                        foreach (var textureorderby in wctextorderby.Where(predicate => predicate.textureType == "报警"))
                        {
                            foreach (var item_weakcurrentbasisc in weakcurrentbasicmodelslist.OrderBy(predicate => predicate.name))
                            {
                                if (texturelist.FirstOrDefault(predicate => predicate.ID == item_weakcurrentbasisc.TextureID).textureType == textureorderby.textureType)
                                {
                                    // Several textures can share one type, so a basic model would
                                    // match once per such texture; the ID check keeps it only at
                                    // its first match.
                                    if (!weaklist.Exists(t => t.ID == item_weakcurrentbasisc.ID))
                                        weaklist.Add(item_weakcurrentbasisc);
                                }
                            }
                        }

                        // Second pass, for "弱电" types, with the same name ordering.
                        foreach (var textureorderby in wctextorderby.Where(predicate => predicate.textureType == "弱电"))
                        {
                            foreach (var item_weakcurrentbasisc in weakcurrentbasicmodelslist.OrderBy(predicate => predicate.name))
                            {
                                if (texturelist.FirstOrDefault(predicate => predicate.ID == item_weakcurrentbasisc.TextureID).textureType == textureorderby.textureType)
                                {
                                    if (!weaklist.Exists(t => t.ID == item_weakcurrentbasisc.ID))
                                        weaklist.Add(item_weakcurrentbasisc);
                                }
                            }
                        }

                        // Last pass: every remaining type, taken in the order its first texture
                        // appeared in the grouping above.
                        foreach (var textureorderby in wctextorderby.Where(predicate => (predicate.textureType != "报警" && predicate.textureType != "弱电")))
                        {
                            foreach (var item_weakcurrentbasisc in weakcurrentbasicmodelslist.OrderBy(predicate => predicate.name))
                            {
                                if (texturelist.FirstOrDefault(predicate => predicate.ID == item_weakcurrentbasisc.TextureID).textureType == textureorderby.textureType)
                                {
                                    if (!weaklist.Exists(t => t.ID == item_weakcurrentbasisc.ID))
                                        weaklist.Add(item_weakcurrentbasisc);
                                }
                            }
                        }
                        // The same assignment is repeated after the switch for every case.
                        weakcurrentbasicmodelslist = weaklist;
                    }
                    break;
                case SortType.Desc:
                    dgv = this.dgv_计算式表;
                    {
                        #region group materialtype order by desc list weakcurrentbasicmodel
                        var wctextorderby = new List<TextureModel>();
                        //对弱电的材质进行分组
                        foreach (var item_groupbytextureid in weakcurrentbasicmodelslist.GroupBy(predicate => predicate.TextureID))
                        {
                            //获取分组材质的材质属性并添加入集合
                            var addtexture = texturelist.FirstOrDefault(predicate =>
                                                                        predicate.ID == item_groupbytextureid.Key);
                            if (addtexture != null)
                                wctextorderby.Add(addtexture);
                        }
                        #endregion
                        // Same three passes as Asc, but names run descending within each type; the
                        // type order (报警, 弱电, others) is unchanged.
                        foreach (var textureorderby in wctextorderby.Where(predicate => predicate.textureType == "报警"))
                        {
                            foreach (var item_weakcurrentbasisc in weakcurrentbasicmodelslist.OrderByDescending(predicate => predicate.name))
                            {
                                if (texturelist.FirstOrDefault(predicate => predicate.ID == item_weakcurrentbasisc.TextureID).textureType == textureorderby.textureType)
                                {
                                    if (!weaklist.Exists(t => t.ID == item_weakcurrentbasisc.ID))
                                        weaklist.Add(item_weakcurrentbasisc);
                                }
                            }
                        }

                        foreach (var textureorderby in wctextorderby.Where(predicate => predicate.textureType == "弱电"))
                        {
                            foreach (var item_weakcurrentbasisc in weakcurrentbasicmodelslist.OrderByDescending(predicate => predicate.name))
                            {
                                if (texturelist.FirstOrDefault(predicate => predicate.ID == item_weakcurrentbasisc.TextureID).textureType == textureorderby.textureType)
                                {
                                    if (!weaklist.Exists(t => t.ID == item_weakcurrentbasisc.ID))
                                        weaklist.Add(item_weakcurrentbasisc);
                                }
                            }
                        }

                        foreach (var textureorderby in wctextorderby.Where(predicate => (predicate.textureType != "报警" && predicate.textureType != "弱电")))
                        {
                            foreach (var item_weakcurrentbasisc in weakcurrentbasicmodelslist.OrderByDescending(predicate => predicate.name))
                            {
                                if (texturelist.FirstOrDefault(predicate => predicate.ID == item_weakcurrentbasisc.TextureID).textureType == textureorderby.textureType)
                                {
                                    if (!weaklist.Exists(t => t.ID == item_weakcurrentbasisc.ID))
                                        weaklist.Add(item_weakcurrentbasisc);
                                }
                            }
                        }
                        weakcurrentbasicmodelslist = weaklist;
                    }
                    break;

                case SortType.None:
                    break;
                // Detail keeps the order in which the basic models were loaded and only switches
                // the target to the subsystem detail grid.
                case SortType.Detail:
                    {
                        dgv = dgv_分系统明细表;
                        weaklist = weakcurrentbasicmodelslist;
                    }
                    break;
                default:
                    {
                        weaklist = weakcurrentbasicmodelslist;
                    }
                    break;
            }
            #endregion

            // Detaches the previous table from the grid before a new one is built.
            dgv.DataSource = null;
            // From here on only the reordered list is used, so the project loop finds each
            // project's basic model in sorted order.
            weakcurrentbasicmodelslist = weaklist;

            #region 生成材质类型列表 划分数据
            // Maps each texture type to the distinct textures used by the basic models; headers
            // take their model list from here, and the wire-stock summary writes one block per
            // basic model of each texture in the type.
            Dictionary<string, List<TextureModel>> thumb_texture_typedic = new Dictionary<string, List<TextureModel>>();
            //按照材质类型对基础图元进行遍历
            foreach (var item_groupbyTextureID in weakcurrentbasicmodelslist.GroupBy(predicate => predicate.TextureID))
            {
                //获取单一材质
                TextureModel textureModel = texturelist.FirstOrDefault(predicate => predicate.ID == item_groupbyTextureID.Key) ??
                    throw new KeyNotFoundException("未知材质!");


                // Grouping by TextureID puts each texture in its type's list once; a TextureID
                // with no texture has already thrown KeyNotFoundException, which aborts the whole
                // table.
                if (!thumb_texture_typedic.ContainsKey(textureModel.textureType))
                    thumb_texture_typedic.Add(textureModel.textureType, new List<TextureModel>());


                //Add Grop By Index
                thumb_texture_typedic[textureModel.textureType].Add(textureModel);
            }

            // Texture types whose header row has been written, so a header is never repeated and a
            // wire-stock type is summarized only once.
            var addtextures = new List<string>();

            #endregion

            #region 遍历工程
            #region 遍历工程 FreestyleMethod
            //加载计算表
            foreach (var project in projectlist.OrderBy(predicate => predicate.orderID))
            {
                //step 1 : 获得弱电基本图元
                var weakcurrentbasicmodel = weakcurrentbasicmodelslist.FirstOrDefault(predicate => predicate.ProjectID == project.ID);

                //step 2 : 判断基本图元是否为空
                if (weakcurrentbasicmodel == null)
                {
                    #region 加载构成计算表
                    // Reached when the project has no basic model; its quantities then come from
                    // schedule entries stored as column, row and cell records.
                    if (lightlist != null)
                    {
                        IEnumerable<LampsModel> lamps;
                        // Only Detail has its own layout and ends with continue; every other sort
                        // type leaves the switch and uses the combined one-row-per-device layout
                        // below.
                        switch (sorttype)
                        {
                            case SortType.Calc:
                                break;
                            case SortType.Asc:
                                break;
                            case SortType.Desc:
                                break;
                            case SortType.None:
                                break;
                            case SortType.Detail:
                                {
                                    // Detail layout: one block per floor column, one row per
                                    // device with a non-empty quantity in that column, and a blank
                                    // row after each block that produced rows.
                                    lamps = lightlist.Where(predicate => predicate.ProjectID == project.ID);

                                    //定义需要读取的列
                                    //Type类型集合
                                    var namedic = new Dictionary<int, string>();

                                    LampsModel firstlampsmodel = null;
                                    //kv[0] = 索引 kv[1] = 值

                                    foreach (var _column in lamps.Where(predicate => predicate.modeltype == CULAMPSMODELTYPE.column))
                                        if (_column.columnName.Contains("层") || StaticHelper.convertor_tag(_column.columnTag) != null)
                                        {
                                            // A column is recorded only if some cell of this
                                            // project holds a value with a character other than 0,
                                            // . or spaces; the search is not limited to the
                                            // current column. Example: "0.00" counts as empty,
                                            // "10" does not.
                                            firstlampsmodel = lamps.FirstOrDefault(predicate => predicate.modeltype == CULAMPSMODELTYPE.cell &&
                                            predicate.cellValue != null &&
                                            !string.IsNullOrEmpty(predicate.cellValue.ToString().Trim()) &&
                                            predicate.cellValue.ToString().Replace("0", string.Empty).Replace(".", string.Empty).Trim() != string.Empty);

                                            //如果 该列下的单元格中值 (如果这一列为空) 则不算
                                            if (firstlampsmodel == null)
                                                continue;
                                            // Key is the column index; the value is the header
                                            // text used as the bracketed label in each formula.
                                            namedic.Add(_column.columnIndex, _column.columnName);

                                        }


                                    firstlampsmodel = lamps.FirstOrDefault(predicate => predicate.columnName == "设备名称" && predicate.modeltype == CULAMPSMODELTYPE.column);    //name
                                    // -1 marks a missing name or spec column; the row name then
                                    // uses an empty string for that part.
                                    var index1 = firstlampsmodel == null ? -1 : firstlampsmodel.columnIndex;
                                    firstlampsmodel = lamps.FirstOrDefault(predicate => predicate.columnName == "型号规格" && predicate.modeltype == CULAMPSMODELTYPE.column);    //sign
                                    var index2 = firstlampsmodel == null ? -1 : firstlampsmodel.columnIndex;




                                    //记录位置
                                    foreach (var namedickeyandvalue in namedic)
                                    {
                                        //namedickeyandvalue [Columns-index] [Columns-value]

                                        bool iscalcing = false;

                                        // Row entries only supply row indexes; the quantity is the
                                        // cell at this row and the current column, and a missing
                                        // or null cell adds no row.
                                        foreach (var lampsmodel in lamps.Where(predicate => predicate.modeltype == CULAMPSMODELTYPE.row))
                                        {
                                            //查找行记录同一设备的部位是否存在
                                            firstlampsmodel = lamps.FirstOrDefault(predicate => predicate.rowIndex == lampsmodel.rowIndex &&
                                            predicate.modeltype == CULAMPSMODELTYPE.cell && predicate.columnIndex == namedickeyandvalue.Key);


                                            //如果 该列下的值 (如果这一列不存在) 则不算
                                            if (firstlampsmodel == null) continue;


                                            //如果 该列单元格中值 (如果这一列为空) 则不算
                                            if (firstlampsmodel.cellValue == null) continue;
                                            // Removing every 0 and . leaves nothing for "0", "00"
                                            // or "0.0", so these are skipped; "10" becomes "1" and
                                            // is kept.
                                            if (string.IsNullOrEmpty(firstlampsmodel.cellValue.ToString()
                                                .Replace("0", null).Replace(".", null).Trim())) continue;

                                            //新行
                                            var newrow3 = tb.NewRow();
                                            // Name is "<设备名称 value> <型号规格 value>" trimmed, so a
                                            // missing part leaves no stray space.
                                            newrow3["名称"] = string.Format("{0} {1}", index1 >= 0 ?
                                                lamps.FirstOrDefault(predicate => predicate.rowIndex == lampsmodel.rowIndex && predicate.modeltype == CULAMPSMODELTYPE.cell &&
                                                predicate.columnIndex == index1)?.cellValue : string.Empty, index2 >= 0 ?
                                                lamps.FirstOrDefault(predicate => predicate.rowIndex == lampsmodel.rowIndex && predicate.modeltype == CULAMPSMODELTYPE.cell && predicate.columnIndex == index2)?.cellValue : string.Empty).Trim();

                                            newrow3["type"] = typeof(LampsModel);

                                            //获得该列的类型
                                            var column = lamps.FirstOrDefault(predicate => predicate.modeltype == CULAMPSMODELTYPE.column &&
                                            predicate.columnIndex == firstlampsmodel.columnIndex);

                                            //计算出该列的Ucos值
                                            var ucos = 1d;
                                            //ucos 如果列存在 并且列中Tag不为空
                                            if (column.columnTag != null)
                                            {
                                                //获得转换器
                                                var objtag = StaticHelper.convertor_tag(column.columnTag);

                                                //objtag不为空
                                                if (objtag != null)
                                                {
                                                    //cast转换器
                                                    var layer = objtag as CADLocation.InteropLayer;
                                                    //尝试解析转换器中的值,如果解析成功则<ucos>为获取到的值(还需要把 <lampsmodel.ucos> 赋给 <ucos>),否则 <ucos> 赋值 1
                                                    if (!double.TryParse(layer.Count, out ucos)) ucos = 1d;
                                                }
                                            }

                                            //获得公式 (设备损耗)

                                            var unit = lamps.FirstOrDefault(predicate => predicate.modeltype == CULAMPSMODELTYPE.cell && predicate.columnIndex == column.columnIndex &&
                                                predicate.rowIndex == lampsmodel.rowIndex);

                                            //Handle Null
                                            if (unit.cellValue == null || unit.cellValue.ToString() == "0") continue;

                                            // ucos comes from the column tag: when
                                            // StaticHelper.convertor_tag returns an object, its
                                            // CADLocation.InteropLayer Count is parsed, and a
                                            // failed parse keeps 1. Only a factor above 1 enters
                                            // the formula, after the bracketed value: 3+2 with
                                            // factor 2 in column "三层" gives "[三层](3+2)*2", and
                                            // factor 1 gives "[三层]3+2".
                                            if (ucos > 1d)
                                                newrow3["计算式"] = string.Format("[{0}]({1})*{2}",
                                                    namedickeyandvalue.Value, unit.cellValue, ucos);
                                            else
                                                newrow3["计算式"] = string.Format("[{0}]{1}",//首先需要判断列类型是否存在结果
                                                    namedickeyandvalue.Value, unit.cellValue);

                                            //计算
                                            bool iscalc = false;
                                            // GetCalc receives the whole formula, labels included,
                                            // and reports success through iscalc. The result is
                                            // null for an empty formula and "计算错误！" on failure. On
                                            // success it is the returned text, or "0" when that
                                            // text parses to zero, so "0.00" shows as "0".
                                            var completestr = Calculator.Calculator.GetCalc(string.Format("{0}", newrow3["计算式"]), ref iscalc);

                                            //根据是否计算成功 成功就拿计算好的 失败就拼接式子 计算方式为 公式都存在情况下 该列的cell值 * ucos  --> (列单元格值 * 弱电基图类型ucos)
                                            newrow3["结果"] = string.IsNullOrEmpty(string.Format("{0}", newrow3["计算式"])) ? null : iscalc == true ? float.Parse(completestr) == 0 ? "0" : completestr : "计算错误！";

                                            //记录model 用于编辑计算式查询
                                            newrow3["model"] = firstlampsmodel;

                                            //入驻tb
                                            tb.Rows.Add(newrow3);
                                            //已被计算
                                            iscalcing = true;
                                        }


                                        //换行
                                        if (iscalcing)
                                            tb.Rows.Add(tb.NewRow());
                                    }
                                    // Detail rendering of this project is finished; both the
                                    // combined layout and the basic-model handling are skipped.
                                    continue;
                                }
                        }

                        //数量
                        var dic = new Dictionary<string, int>();
                        dic.Add("六十", 60);
                        dic.Add("五十", 50);
                        dic.Add("四十", 40);
                        dic.Add("三十", 30);
                        dic.Add("二十", 20);
                        dic.Add("一十", 10);
                        dic.Add("十", 10);
                        dic.Add("九", 9);
                        dic.Add("八", 8);
                        dic.Add("七", 7);
                        dic.Add("六", 6);
                        dic.Add("五", 5);
                        dic.Add("四", 4);
                        dic.Add("三", 3);
                        dic.Add("二", 2);
                        dic.Add("一", 1);
                        dic.Add("首层", 1);

                        //分割符
                        var separatorChar = new List<string>();
                        separatorChar.Add("至");
                        separatorChar.Add("到");
                        separatorChar.Add("-");
                        separatorChar.Add("~");
                        separatorChar.Add("—");

                        //step 3-1 : 拿到所有行的信息
                        lamps = lightlist.Where(predicate => predicate.ProjectID == project.ID);

                        //定义需要读取的列
                        //Type类型集合
                        var namedic2 = new Dictionary<int, string>();

                        // Combined layout: every floor column or column with a convertible tag is
                        // read, with no emptiness test; duplicate indexes are ignored and names
                        // are trimmed before use as labels.
                        foreach (var _column in lamps.Where(predicate => predicate.modeltype == CULAMPSMODELTYPE.column))
                        {
                            if (_column.columnName.Contains("层") || StaticHelper.convertor_tag(_column.columnTag) != null)
                                if (!namedic2.ContainsKey(_column.columnIndex))
                                    namedic2.Add(_column.columnIndex, _column.columnName.Trim());
                            //kv[0] = 索引 kv[1] = 值
                        }



                        //kv[0] = 索引 kv[1] = 值 将需要读取的列保存后 保存在这个 namelist 中

                        //step 3-1.5 : 定义用于接收换算后值的集合 以临时存储 以防止中间计算出错
                        //Type类型集合

                        foreach (var lampsrowmodel in lamps.Where(predicate => predicate.modeltype == CULAMPSMODELTYPE.row))
                        {
                            // One table row per device row, holding the sum of its floor
                            // quantities.
                            var lampsrow = tb.NewRow();

                            //step 3-1.6.1 : 定义列序列集合
                            var namelist = new List<int>();

                            // 设备名称 is inserted first and 型号规格 appended last, whatever their column
                            // order.
                            foreach (var _lampsmodel in lamps.Where(predicate => predicate.modeltype == CULAMPSMODELTYPE.column &&
                                (predicate.columnName == "设备名称" || predicate.columnName == "型号规格")))
                                switch (_lampsmodel.columnName)
                                {
                                    //设备名称放第一个
                                    case "设备名称":
                                        namelist.Insert(0, _lampsmodel.columnIndex);
                                        break;
                                    //型号规格放最后一个
                                    case "型号规格":
                                        namelist.Add(_lampsmodel.columnIndex);
                                        break;
                                }

                            // Cell values are joined with ":", so name "A" and spec "B" give
                            // "A:B"; a null cell is left out of the join.
                            var linshibiao = new List<string>();
                            //设备类型放第一个，型号规格放最后一个
                            foreach (var equipmentindex in namelist)
                            {
                                var lampsmodel = lamps.FirstOrDefault(predicate =>
                                predicate.rowIndex == lampsrowmodel.rowIndex && predicate.modeltype ==
                                CULAMPSMODELTYPE.cell && predicate.columnIndex == equipmentindex);

                                if (lampsmodel?.cellValue != null)
                                    linshibiao.Add(lampsmodel.cellValue.ToString());
                            }

                            //将列插入该行
                            lampsrow["名称"] = string.Join(":", linshibiao);


                            // One formula term per floor column that holds a quantity.
                            List<string> calcAdd = new List<string>();

                            //拿到需要换算的列
                            foreach (var namesColumn in namedic2)
                            {
                                //假装列单元格类型不存在

                                var lampsmodelname = PBFunc.Trim_Brackets(namesColumn.Value,
                                    "[", "]");
                                //取需要读取的列
                                var column = lamps.FirstOrDefault(predicate => predicate.modeltype == CULAMPSMODELTYPE.column &&
                                    predicate.columnIndex == namesColumn.Key);

                                //计算出该列的Ucos值
                                var ucos = 1d;
                                //ucos 如果列存在 并且列中Tag不为空
                                if (column.columnTag != null)
                                {
                                    //获得转换器
                                    var objtag = StaticHelper.convertor_tag(column.columnTag);

                                    //objtag不为空
                                    if (objtag != null)
                                    {
                                        //cast转换器
                                        var layer = objtag as CADLocation.InteropLayer;
                                        //尝试解析转换器中的值,如果解析成功则<ucos>为获取到的值(还需要把 <lampsmodel.ucos> 赋给 <ucos>),否则 <ucos> 赋值 1
                                        if (!double.TryParse(layer.Count, out ucos)) ucos = 1d;
                                    }
                                }

                                //Get The Value
                                var lamp = lamps.FirstOrDefault(predicate => predicate.modeltype == CULAMPSMODELTYPE.cell && predicate.columnIndex == column.columnIndex && predicate.rowIndex == lampsrowmodel.rowIndex);
                                // Empty cells (null, or empty as read from the drawing) and exactly "0"
                                // are skipped here; unlike the Detail layout, "0.0" is kept.
                                if (string.IsNullOrEmpty(lamp?.cellValue?.ToString().Trim()) || lamp.cellValue.ToString() == "0") continue;


                                // Same term format as the Detail layout, so "[一层]2" and
                                // "[二层](3)*1.5" join into "[一层]2+[二层](3)*1.5".
                                if (ucos > 1d)
                                    calcAdd.Add(string.Format("[{0}]({1})*{2}", namesColumn.Value, lamp.cellValue, ucos));
                                else
                                    calcAdd.Add(string.Format("[{0}]{1}", namesColumn.Value, lamp.cellValue));
                            }

                            lampsrow["计算式"] = string.Join("+", calcAdd);

                            //计算
                            bool iscalc = false;
                            // Evaluated under the same result rules as the Detail rows.
                            var completestr = Calculator.Calculator.GetCalc(string.Join("+", calcAdd), ref iscalc);

                            //根据是否计算成功 成功就拿计算好的 失败就拼接式子 计算方式为 公式都存在情况下 该列的cell值 * ucos  --> (列单元格值 * 弱电基图类型ucos)
                            lampsrow["结果"] = string.IsNullOrEmpty(string.Join("+", calcAdd)) ? null : iscalc == true ? float.Parse(completestr) == 0 ? "0" : completestr : "计算错误！";
                            lampsrow["type"] = lampsrowmodel.GetType();
                            // The model is the row entry itself, not one of its cells.
                            lampsrow["model"] = lampsrowmodel;

                            // A device with no non-zero floor quantity is left out of the table.
                            if (calcAdd.Count != 0)
                                tb.Rows.Add(lampsrow);

                        }


                        //换行
                        if (lamps.Count() != 0)
                            tb.Rows.Add(tb.NewRow());
                    }
                    #endregion
                    // Schedule projects never reach the basic-model handling below.
                    continue;
                }
                #endregion

                #region 找到弱电类型
                // Texture of this project's first basic model; _dic is every texture of the same
                // type used in the system, taken from the map built earlier.
                var textureModel = texturelist.FirstOrDefault(predicate => predicate.ID == weakcurrentbasicmodel.TextureID);
                var _dic = thumb_texture_typedic[textureModel.textureType];

                //des-cont
                //创建行 记录描述 和 类型       
                //class-named
                //类型名称 创建行
                var tpstr = weakcurrentbasicmodel.textureType;
                // tpstr is the basic model's own textureType field, not the looked-up texture's
                // type; wire-stock types take the summary branch, all others the component branch.
                if (StaticHelper.WeakCurrentWireStockTextures.Contains(tpstr))
                {
                    #region 电线类型

                    #region 该工程是否已加载
                    // A wire-stock type is summarized once across all its textures and their basic
                    // models, so any later project of the same type, already shown, is skipped.
                    if (addtextures.Contains(weakcurrentbasicmodel.textureType))
                        continue;
                    addtextures.Add(tpstr);
                    #endregion

                    #region 加载头行
                    // Header row named after the type; its model is a new list holding the type's
                    // textures, separate from _dic.
                    var rrowxx = tb.NewRow();
                    rrowxx["名称"] = tpstr;
                    rrowxx["type"] = typeof(List<TextureModel>);
                    //创建行 记录描述 和 类型
                    var textures = new List<TextureModel>();
                    foreach (var item in _dic)
                        textures.Add(item);
                    rrowxx["model"] = textures;
                    #endregion

                    #region 加载 list 计算 value 注入rows
                    // A blank row separates this header from earlier content, except when only the
                    // system row exists.
                    if (tb.Rows.Count > 1) tb.Rows.Add(tb.NewRow());
                    //两个类型相同的工程换行
                    tb.Rows.Add(rrowxx);

                    #region  汇总相同材质 不同型号的电线总和
                    //计算各类线型的和
                    foreach (var texture in _dic.OrderBy(predicate => predicate.orderID))
                    foreach (var weakcurrentbasic in weakcurrentbasicmodelslist.Where(predicate => predicate.TextureID == texture.ID))
                    {
                        // Textures are visited in orderID order, and every basic model using each
                        // texture is summarized in its own block.

                        #region  获取工程信息
                        // A basic model that points to a project outside this system is skipped.
                        var firstProject = projectlist.FirstOrDefault(predicate => predicate.ID == weakcurrentbasic.ProjectID);
                        if (firstProject == null) continue;
                        #endregion

                        #region 把当前工程的名称加入tb
                        //加工程
                        var newrow2 = tb.NewRow();
                        // Each block starts with a project row, followed by its components, its
                        // spec subtotal rows and a blank row.
                        newrow2["名称"] = firstProject.name;
                        newrow2["type"] = typeof(ProjectModel);
                        //need dgv_计算式表 column names
                        newrow2["model"] = firstProject;
                        tb.Rows.Add(newrow2);
                        #endregion
                        #region
                        //规格名称计算所用计算式
                        var dictypemodel = new Dictionary<string, TypeModel>();
                        #endregion
                        #region 创建行 记录描述 和 类型
                        //Names-Calcs 在当前的规则列表中获得厂家给名称和表达式
                        //kv[Key] = Names kv[Value] = Calcs
                        #endregion

                        foreach (var level5model in weakcurrentmodelslist.Where(predicate => predicate.WeakCurrentBasicID == weakcurrentbasic.ID))
                        {
                            //na
                            if (!(dgv.Name == dgv_分系统明细表.Name && level5model.oprationType == OprationType.Manual.ToString()))
                            {
                                // Manual components are left out of the detail grid but shown in
                                // the formula grid; all others appear in both.
                                var newrow3 = tb.NewRow();
                                newrow3["项"] = level5model.itemName;
                                newrow3["名称"] = level5model.ExtName;
                                newrow3["部位"] = level5model.position;
                                newrow3["代号"] = level5model.codename;
                                //Machine
                                if (level5model.oprationType == OprationType.AutoMatic.ToString() &&
                                    (!string.IsNullOrEmpty(level5model.loop) ||
                                    !string.IsNullOrEmpty(level5model.endload)))
                                {
                                    #region 机器自动规则
                                    // Entered for automatic components with a loop or an
                                    // endload. Multiples other than "1" are appended: loop "L1",
                                    // endload "F3", ExtCalc "5+2", basic Multiple "2" and
                                    // component Multiple "3" give "([L1→F3]5+2)*2*3".
                                    if (weakcurrentbasic.Multiple == "1")
                                    {
                                        // An empty component Multiple is written back as "1" on
                                        // the component object itself.
                                        if (string.IsNullOrEmpty(level5model.Multiple))
                                            level5model.Multiple = "1";
                                        if (level5model.Multiple == "1")
                                            newrow3["计算式"] = string.Format("[{0}→{1}]{2}", level5model.loop, level5model.endload, level5model.ExtCalc);
                                        else
                                            newrow3["计算式"] = string.Format("([{0}→{1}]{2})*{3}", level5model.loop, level5model.endload, level5model.ExtCalc, level5model.Multiple);
                                    }
                                    else
                                    {
                                        if (string.IsNullOrEmpty(level5model.Multiple))
                                            level5model.Multiple = "1";
                                        if (level5model.Multiple == "1")
                                            newrow3["计算式"] = string.Format("([{0}→{1}]{2})*{3}", level5model.loop, level5model.endload, level5model.ExtCalc, weakcurrentbasic.Multiple);
                                        else
                                            newrow3["计算式"] = string.Format("([{0}→{1}]{2})*{3}*{4}", level5model.loop, level5model.endload, level5model.ExtCalc, weakcurrentbasic.Multiple, level5model.Multiple);
                                    }
                                    #endregion
                                }
                                else if (level5model.oprationType == OprationType.AutoMatic.ToString())
                                {
                                    // An automatic component without loop or endload gets its bare
                                    // ExtCalc, wrapped and multiplied only when the basic Multiple
                                    // is not "1"; manual components keep ExtCalc as entered.
                                    if (weakcurrentbasic.Multiple == "1")
                                        newrow3["计算式"] = level5model.ExtCalc;
                                    else
                                        newrow3["计算式"] = string.Format("({0})*{1}", level5model.ExtCalc, weakcurrentbasic.Multiple);
                                }
                                else
                                    newrow3["计算式"] = level5model.ExtCalc;

                                //Handle Catch Unknow Dic
                                if (!string.IsNullOrEmpty(level5model.specifications))
                                {
                                    // thread is the trailing factor of ExtCalc and defaults to
                                    // "1". The regex finds ")*n" or ")*n*m" runs, and a run counts
                                    // only when its last occurrence ends the string: "(a+b)*2*3"
                                    // gives "2*3", "(a)*4" gives "4", and "(a)*4+1" keeps "1".
                                    var thread = "1";
                                    foreach (System.Text.RegularExpressions.Match item in
                                    new System.Text.RegularExpressions.Regex(@"\)\*\d+\*\d+|\)\*\d+", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Matches(level5model.ExtCalc))
                                    {
                                        #region 进行套管条数和单条路数的提取
                                        var start = level5model.ExtCalc.LastIndexOf(item.Value);
                                        if (start + item.Value.Length == level5model.ExtCalc.Length)
                                        {
                                            thread = item.Value.Replace(")*", string.Empty);
                                            break;
                                        }
                                        #endregion
                                    }

                                    #region 定义newrow3["结果"]中用于取用的规格类型值
                                    // PBFunc.GetFormatValue supplies the "走配管部分" values of
                                    // ExtCalc; each becomes a loop-labelled term, and all terms
                                    // for one specifications key collect in one TypeModel.
                                    var keyandserialDict = PBFunc.GetFormatValue(level5model.ExtCalc, "走配管部分");

                                    if (keyandserialDict != null && keyandserialDict.Count > 0)
                                    {
                                        foreach (var item in keyandserialDict)
                                        {
                                            if (dictypemodel.ContainsKey(level5model.specifications))
                                            {
                                                if (weakcurrentbasic.Multiple == "1")
                                                {
                                                    // With basic Multiple "1", the term is
                                                    // "[loop]value", or "[loop](value)*thread" when
                                                    // thread is not "1".
                                                    if (thread == "1")
                                                        dictypemodel[level5model.specifications].Add(string.Format("[{0}]{1}", level5model.loop, item.Value));
                                                    else
                                                        dictypemodel[level5model.specifications].Add(string.Format("[{0}]({1})*{2}", level5model.loop, item.Value, thread));
                                                }
                                                else
                                                {
                                                    // With another basic Multiple, the factors follow
                                                    // without parentheses: "[loop]value*m", or
                                                    // "[loop]value*thread*m".
                                                    if (thread == "1")
                                                        dictypemodel[level5model.specifications].Add(string.Format("[{0}]{1}*{2}", level5model.loop, item.Value, weakcurrentbasic.Multiple));
                                                    else
                                                        dictypemodel[level5model.specifications].Add(string.Format("[{0}]{1}*{2}*{3}", level5model.loop, item.Value, thread, weakcurrentbasic.Multiple));
                                                }
                                            }
                                            else
                                            {
                                                // The first term for a specifications key creates
                                                // its TypeModel named "走配管部分", carrying the basic
                                                // model's sign and this component's loop; later
                                                // components with that key only append terms.
                                                if (weakcurrentbasic.Multiple == "1")
                                                {
                                                    if (thread == "1")
                                                        dictypemodel.Add(level5model.specifications, new TypeModel("走配管部分", string.Format("[{0}]{1}", level5model.loop, item.Value), weakcurrentbasic.sign) { loop = level5model.loop });
                                                    else
                                                        dictypemodel.Add(level5model.specifications, new TypeModel("走配管部分", string.Format("[{0}]({1})*{2}", level5model.loop, item.Value, thread), weakcurrentbasic.sign) { loop = level5model.loop });
                                                }
                                                else
                                                {
                                                    if (thread == "1")
                                                        dictypemodel.Add(level5model.specifications, new TypeModel("走配管部分", string.Format("[{0}]{1}*{2}", level5model.loop, item.Value, weakcurrentbasic.Multiple), weakcurrentbasic.sign) { loop = level5model.loop });
                                                    else
                                                        dictypemodel.Add(level5model.specifications, new TypeModel("走配管部分", string.Format("[{0}]{1}*{2}*{3}", level5model.loop, item.Value, thread, weakcurrentbasic.Multiple), weakcurrentbasic.sign) { loop = level5model.loop });
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                                #region
                                //[开槽]
                                if (level5model.ExtCalc.IndexOf("[开槽]") > -1)
                                {
                                    // Terms marked "[开槽]" are gathered the same way under the
                                    // single key "开槽", so all chasing terms of this basic model
                                    // form one subtotal, scaled only by the basic Multiple, e.g.
                                    // "[L1](value)*2".
                                    var keyandserialDict = PBFunc.GetFormatValue(level5model.ExtCalc, "开槽");
                                    if (keyandserialDict != null && keyandserialDict.Count > 0)
                                    {
                                        foreach (var item in keyandserialDict)
                                        {
                                            if (dictypemodel.ContainsKey("开槽"))
                                            {
                                                if (weakcurrentbasic.Multiple == "1")
                                                    dictypemodel["开槽"].Add(string.Format("[{0}]{1}", level5model.loop, item.Value));
                                                else
                                                    dictypemodel["开槽"].Add(string.Format("[{0}]({1})*{2}", level5model.loop, item.Value, weakcurrentbasic.Multiple));
                                            }
                                            else
                                            {
                                                if (weakcurrentbasic.Multiple == "1")
                                                    dictypemodel.Add("开槽", new TypeModel("开槽", string.Format("[{0}]{1}", level5model.loop, item.Value), weakcurrentbasic.sign) { loop = level5model.loop });
                                                else
                                                    dictypemodel.Add("开槽", new TypeModel("开槽", string.Format("[{0}]({1})*{2}", level5model.loop, item.Value, weakcurrentbasic.Multiple), weakcurrentbasic.sign) { loop = level5model.loop });
                                            }
                                        }
                                    }
                                }
                                #endregion

                                var iscalc = false;
                                var weakb = weakcurrentbasic.DeepClone();
                                if (level5model.oprationType == OprationType.Manual.ToString()) weakb.Multiple = "1";

                                // The component result follows the shared rules, except that it is
                                // null only when ExtCalc is empty.
                                var counter = Calculator.Calculator.GetCalc(string.Format("{0}", newrow3["计算式"]), ref iscalc);

                                newrow3["结果"] = string.IsNullOrEmpty(level5model.ExtCalc) ? null : iscalc == true ? float.Parse(counter) == 0 ? "0" : counter : "计算错误！";
                                newrow3["单位"] = level5model.ExtUnit;
                                newrow3["展示信息"] = level5model.sign;
                                // Rows typed WeakCurrentModel keep the component as their model
                                // for later lookups.
                                newrow3["type"] = typeof(WeakCurrentModel);
                                //记录用于检索
                                newrow3["model"] = level5model;

                                //入驻tb 进行行添加
                                tb.Rows.Add(newrow3);
                            }
                        }
                        #region  加载规格计算子项
                        // One subtotal row per collected key, ordered by TypeModel name
                        // descending; dictypemodel is created anew for each basic model, so
                        // subtotals never mix basic models.
                        foreach (var kv in dictypemodel.OrderByDescending(predicate => predicate.Value.name))
                        {
                            var newrow3 = tb.NewRow();
                            //计算好规格
                            var cfstr = string.Join("+", kv.Value.calcs);
                            var iscalc = false;
                            // The subtotal joins the terms with "+" and stores the raw calculator
                            // output, without the zero or failure mapping used for other rows.
                            var res = Calculator.Calculator.GetCalc(cfstr, ref iscalc);
                            //添加项目信息
                            var firstProject11 = projectlist.FirstOrDefault(predicate => predicate.ID == weakcurrentbasic.ProjectID);
                            if (firstProject11 == null) continue;

                            // System fields come from the basic model's project, while projectid
                            // and projectname take the basic model's own ID and name.
                            kv.Value.systemid = firstProject11.SystemID;
                            kv.Value.systemname = firstProject11.SystemName;

                            kv.Value.projectid = weakcurrentbasic.ID;
                            kv.Value.projectname = weakcurrentbasic.name;

                            // Positional row: the third slot holds the key, the sixth the joined
                            // formula, the seventh the result, and the last two the type and
                            // model, matching the eleven columns from AddColumns.
                            tb.Rows.Add(new object[11] { "", "", kv.Key, "", "", cfstr, res, "", "", typeof(TypeModel), kv.Value });
                        }
                        #endregion
                        #region 换行
                        // A blank row closes each basic model's block.
                        tb.Rows.Add(tb.NewRow());
                        #endregion
                    }
                    #endregion
                    #endregion

                    #endregion
                }
                else
                {
                    #region 汇总相同材质 不同型号的电线总和 构件
                    //创建电线
                    if (sorttype == SortType.Detail)
                    {
                        // Component branch: in the detail grid a header row is written once per
                        // texture type, in the same form as the wire-stock header.
                        if (!addtextures.Contains(weakcurrentbasicmodel.textureType))
                        {
                            addtextures.Add(tpstr);
                            var rrowxx = tb.NewRow();
                            rrowxx["名称"] = tpstr;
                            rrowxx["type"] = typeof(List<TextureModel>);
                            //创建行 记录描述 和 类型
                            var textures = new List<TextureModel>();
                            foreach (var item in _dic)
                                textures.Add(item);
                            rrowxx["model"] = textures;
                            if (tb.Rows.Count > 1) tb.Rows.Add(tb.NewRow());
                            //两个类型相同的工程换行
                            tb.Rows.Add(rrowxx);
                        }
                    }
                    // Only the texture matching this basic model passes, so the loop body runs at
                    // most once.
                    foreach (var texture in _dic)
                    {
                        //材质表数据表
                        #region for循环
                        if (texture.ID != weakcurrentbasicmodel.TextureID)
                        {
                            continue;
                        }
                        //假装你的构建都在这一类型下(还没有进行分离)

                        var basicid = weakcurrentbasicmodel.ID;

                        // Components of this project attached to this basic model; only the
                        // automatic ones are listed below.
                        var closelayers = weakcurrentmodelslist.Where(predicate => predicate.ProjectID == project.ID &&
                        predicate.WeakCurrentBasicID == basicid);

                        // Set once a component row is written, so the blank separator appears only
                        // after a non-empty group.
                        bool iscalcing = false;


                        var regex = new System.Text.RegularExpressions.Regex(@"\(\d+\)");


                        // Sorted numerically by the first "(n)" in ExtName, with unnumbered names
                        // last: "线(3)", "线(12)", "线" come out in that order, where a text sort
                        // would put (12) before (3).
                        foreach (var weakcurrentmodel in closelayers.Where(predicate => predicate.oprationType == OprationType.AutoMatic.ToString()).OrderBy(predicate => (regex.IsMatch(predicate.ExtName) ? System.Convert.ToInt32(regex.Match(predicate.ExtName).Value.Replace("(", string.Empty).Replace(")", string.Empty)) : System.Int32.MaxValue)))
                        {
                            //had-calced
                            iscalcing = true;

                            //add
                            var newrow3 = tb.NewRow();
                            newrow3["项"] = weakcurrentmodel.itemName;

                            // The name column shows specifications, not ExtName.
                            newrow3["名称"] = string.Format("{0}", weakcurrentmodel.specifications);
                            newrow3["代号"] = weakcurrentmodel.codename;


                            // The displayed formula adds the endload label and any basic Multiple
                            // other than "1": ExtCalc "3+4", endload "F1" and Multiple "2" show
                            // "[F1](3+4)*2".
                            if (weakcurrentbasicmodel.Multiple == "1") //1
                            {
                                //规格名称转变
                                //[L-2/3→1-2/3]{{BV-3*0.75}}  ◆0.01*8  --> L-1-3层弱电1 
                                //分两半 规格名加计算式
                                if (string.IsNullOrEmpty(weakcurrentmodel.endload))
                                    newrow3["计算式"] = string.Format("{0}", weakcurrentmodel.ExtCalc);
                                else
                                    newrow3["计算式"] = string.Format("[{0}]{1}", weakcurrentmodel.endload, weakcurrentmodel.ExtCalc);
                            }
                            else //0
                            {
                                if (string.IsNullOrEmpty(weakcurrentmodel.endload))
                                    newrow3["计算式"] = string.Format("({0})*{1}", weakcurrentmodel.ExtCalc, weakcurrentbasicmodel.Multiple);
                                else
                                    newrow3["计算式"] = string.Format("[{0}]({1})*{2}", weakcurrentmodel.endload, weakcurrentmodel.ExtCalc, weakcurrentbasicmodel.Multiple);
                            }

                            //Calcing -计算结果
                            var iscalc = false;
                            // The evaluated text is always "(ExtCalc)*Multiple" without the
                            // endload label, so Multiple "1" gives "(3+4)*1"; the shared result
                            // rules then apply.
                            var completestr = Calculator.Calculator.GetCalc(string.Format("({0})*{1}", weakcurrentmodel.ExtCalc,
                                                                                               weakcurrentbasicmodel.Multiple), ref iscalc);
                            //计算方式 构件表达式*弱电基图类型换算

                            newrow3["结果"] = string.IsNullOrEmpty(weakcurrentmodel.ExtCalc) ? null : iscalc == true ? float.Parse(completestr) == 0 ? "0" : completestr : "计算错误！";

                            newrow3["单位"] = weakcurrentmodel.ExtUnit;
                            newrow3["展示信息"] = weakcurrentmodel.sign;
                            // "type" takes the component's runtime type.
                            newrow3["type"] = weakcurrentmodel.GetType();
                            newrow3["model"] = weakcurrentmodel;

                            //入驻tb
                            tb.Rows.Add(newrow3);
                        }

                        //换行
                        if (iscalcing)
                            tb.Rows.Add(tb.NewRow());
                        #endregion
                    }
                    #endregion
                }


                //新增加
                //材质条数 相应张数 用于术变表名 电 线 桥架 等作为条目
                #endregion
            }
            #endregion

            #region 导出Excel时处理一下数据源
            // For export the table is named "<system name>-计算式和分系统表" and the object columns are
            // removed, leaving only printable values.
            if (isExcel)
            {
                tb.TableName = systemmodel.name + "-计算式和分系统表";
                tb.Columns.Remove("type");
                tb.Columns.Remove("model");
            }

            #endregion
            else
            {
                // Hiding comes after binding because the grid columns exist only once DataSource
                // is set.
                dgv.DataSource = tb;
                #region Set Columns Header Grid
                dgv.Columns["type"].Visible = false;
                //设定ToString(OBJ.)
                dgv.Columns["model"].Visible = false;
                #endregion
            }

            //返回给委托中的 foreach 添加上溯
            return tb;
        }
    }
}
