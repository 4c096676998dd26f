/*
 * Turns route recognition results into cost-estimating length formulas on a DataGridViewRow and
 * stores them on the row's ElectricalModel or WeakCurrentModel. SetCalc either refills an existing
 * 计算式 cell or builds a route key from which of Gap, Pont, FirstPipe, SecondPipe and Well are
 * present. It then looks up a template with SelectTemplateFormulas and fills it. AppendCalc fills
 * only the 配管水平 segment. The Add* helpers each locate one bracketed segment, replace or extend its
 * value, and log the value, handles and buf into the dbresult dictionary kept in the model's
 * location array. RepalceResult then swaps tokens using the static CH, PH, YLA and YLB.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Calculator;
using CADLocation;
using EnumCollection;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 将计算结果写入DataGridView
    /// </summary>
    public partial class SetDetectedResult
    {
        /// <summary>
        /// 当前操作的文档名称
        /// </summary>
        private static string buf;
        /// <summary>
        /// 配电箱CH的值
        /// </summary>
        public static string CH;
        /// <summary>
        /// 照明配线预留YLA的值
        /// </summary>
        public static string YLA;
        /// <summary>
        /// 配电箱PH的值
        /// </summary>
        public static string PH = "1.5";
        /// <summary>
        /// 动力配线预留YLB的值
        /// </summary>
        public static string YLB;
        /// <summary>
        /// 正则表达式
        /// </summary>
        public static Regex reg;
        /// <summary>
        /// 写入追加管路计算结果 AppendResult
        /// </summary>
        /// <param name="result">识别计算结果,识别失败传NULL</param>
        /// <param name="classType">写入的模型类型</param>
        /// <param name="dgv">写入的表格</param>
        /// <param name="static_">是否固定电井数据,true 固定左边,false 固定右边</param>
        /// <param name="cadName">当前操作的文档名称</param>
        public static void AppendCalc(AppendResult result, string classType, DataGridViewRow dgv, bool static_, string cadName)
        {
            //如果结果不为空
            if (result != null)
            {
                //将当前文档名称记录下来
                buf = cadName;
                // The route's floor height is CH for RepalceResult, as SetCalc takes the floor's.
                CH = result.LayerHeight;
                //获取表格中的model
                object model = dgv.Cells["model"].Value;
                //创建一个空的电气空间模型变量对象
                ElectricalModel emo = null;
                //创建一个空的弱电空间模型变量对象
                WeakCurrentModel wmo = null;
                //如果识别的为电气空间
                if (classType == "ElectricalModel")
                {
                    //判断获取的空间模型变量对象是不是电气空间模型
                    emo = model as ElectricalModel;
                    //如果对象为空,则表示当前末创建电气空间模型或者,表格中原先的模型为弱电模型
                    if (emo == null)
                    {
                        //创建一个电气空间模型
                        emo = new ElectricalModel();
                        //为其生成模型ID
                        emo.ID = Guid.NewGuid().ToString();
                        //将表格中的model数据替换为电气模型
                        dgv.Cells["model"].Value = emo;
                    }
                    //如果为弱电空间
                }
                else
                {
                    //判断获取的空间模型变量对象是不是弱电空间模型
                    wmo = model as WeakCurrentModel;
                    //如果对象为空,则表示当前末创建弱电空间模型或者,表格中原先的模型为电气模型
                    if (wmo == null)
                    {
                        //创建一个弱电空间模型
                        wmo = new WeakCurrentModel();
                        //为其生成模型ID
                        wmo.ID = Guid.NewGuid().ToString();
                        //为其生成识别顺序
                        wmo.orderID = dgv.Index;
                        //将表格中的model数据替换为弱电模型
                        dgv.Cells["model"].Value = wmo;
                    }
                }
                //如果是电气空间
                if (emo != null)
                {
                    //创建一个对象储存之前配置的位置数据
                    object loc = StaticHelper.BinaryDeserialize(emo.location);
                    //转换为一个数组
                    object[] locarr = null;
                    //判断该数组是不是为空
                    if (loc != null)
                    {
                        //不为空则转换之前配置的保存的数据转换为数组
                        locarr = loc as object[];
                    }
                    //如果为空则创建一个
                    if (locarr == null)
                    {
                        // A location that is missing or is not an object[] starts as [-1, result,
                        // null]; slot 2 is given a new dictionary just below, and SetCalc builds
                        // the same three-slot layout.
                        locarr = new object[] { -1, result, null };
                    }
                    //获取电箱模型中记录的文档数据集合
                    Dictionary<string, List<DBResult>> dbresult = locarr[2] as Dictionary<string, List<DBResult>>;
                    //如果当前返回的为空,则创建一个新的
                    if (dbresult == null)
                    {
                        // The new dictionary is put back into slot 2, so everything
                        // AddBetweenLengthArray records below is stored when locarr is written to
                        // emo.location.
                        dbresult = new Dictionary<string, List<DBResult>>();
                        //不为空则转换之前配置的保存的数据中的文档数据集合 重新替换原有的数据
                        locarr[2] = dbresult;
                    }
                    string formula = "";
                    if (null == dgv.Cells["计算式"].Value || string.IsNullOrEmpty(dgv.Cells["计算式"].Value.ToString().Trim()))
                    {
                        // With no formula a fresh template is used, so static_ is forced to false:
                        // the PGSP placeholder is then replaced by the measured value instead of
                        // being extended.
                        static_ = false;
                        string formulaName = "";
                        // A missing 名称 cell counts as an empty name, which cannot contain FC and
                        // so leads to the downward template.
                        if (dgv.Cells["名称"].Value != null)
                        {
                            formulaName = dgv.Cells["名称"].Value.ToString().Trim();
                        }
                        else
                        {
                            formulaName = "";
                        }
                        // A name containing FC picks the template whose vertical part rises
                        // ([垂直引上]); any other name picks the [垂直引下] variant.
                        Regex reg = new Regex("FC");
                        Match match = reg.Match(formulaName);
                        if (!string.IsNullOrEmpty(match.Value))
                        {
                            formula = "[走配管部分]([配管水平]PGSP+[垂直引上]@)";
                        }
                        else
                        {
                            formula = "[走配管部分]([配管水平]PGSP+[垂直引下]@)";
                        }
                    }
                    else
                    {
                        //获取表格中的计算式
                        formula = dgv.Cells["计算式"].Value.ToString().Trim();
                    }
                    //获取管配水平的数据
                    if (result != null)
                    {
                        // Without a recognised pipe nothing is written and the cell keeps its
                        // formula, although a model created above may already be on the row.
                        if (result.Pipe != null)
                        {
                            // The keys of the returned dictionary are used as start positions of
                            // 配管水平 segments; with none present the method returns before writing
                            // anything.
                            Dictionary<int, string> dict = PBFunc.GetFormatValue(formula, "配管水平");
                            if (dict.Count < 1)
                            {
                                return;
                            }
                            // 100000000 is beyond any position in the text, so the last 配管水平
                            // segment is filled. LayerHeight is passed as the layer and Height as
                            // the rise/drop dictionary that Getkey reads.
                            AddBetweenLengthArray(result.Pipe, result.LayerHeight, result.Height, dbresult, 100000000, static_, ref formula);
                            // Tokens are replaced after filling, and a vertical placeholder still
                            // holding @ is then dropped: ...[配管水平]12.5+[垂直引下]@) becomes
                            // ...[配管水平]12.5). A placeholder that setKey already filled no longer
                            // matches and stays.
                            formula = RepalceResult(formula).Replace("+[垂直引下]@", "").Replace("+[垂直引上]@", "");
                            //设置表格中新的计算式
                            dgv.Cells["计算式"].Value = formula;
                            //将计算结果更新到电气模型的计算结果值中
                            emo.ExtCalc = formula;
                            //将计算结果数据和文档数据集合添加至模型数组
                            emo.location = StaticHelper.BinarySerialize(locarr);
                        }
                    }

                }
                //如果是弱电空间
                else
                {
                    //创建一个对象储存之前配置的位置数据
                    object loc = StaticHelper.BinaryDeserialize(wmo.location);
                    //转换为一个数组
                    object[] locarr = null;
                    //判断该数组是不是为空
                    if (loc != null)
                    {
                        //不为空则转换之前配置的保存的数据转换为数组
                        locarr = loc as object[];
                    }
                    //如果为空则创建一个
                    if (locarr == null)
                    {
                        // Same three-slot layout as the electrical branch: a number, the result
                        // object, and the per-key DBResult dictionary.
                        locarr = new object[] { -1, result, null };
                    }
                    //获取电箱模型中记录的文档数据集合
                    Dictionary<string, List<DBResult>> dbresult = locarr[2] as Dictionary<string, List<DBResult>>;
                    //如果当前返回的为空,则创建一个新的
                    if (dbresult == null)
                    {
                        dbresult = new Dictionary<string, List<DBResult>>();
                        //不为空则转换之前配置的保存的数据中的文档数据集合 重新替换原有的数据
                        locarr[2] = dbresult;
                    }
                    string formula = "";
                    //如果没有计算式
                    if (null == dgv.Cells["计算式"].Value || string.IsNullOrEmpty(dgv.Cells["计算式"].Value.ToString().Trim()))
                    {
                        // As in the electrical branch, a blank formula means a fresh template, so
                        // segments are replaced rather than appended, and the FC test on the name
                        // selects the rising or falling variant.
                        static_ = false;
                        string formulaName = dgv.Cells["名称"].Value == null ? "" : dgv.Cells["名称"].Value.ToString().Trim();
                        Regex reg = new Regex("FC");
                        Match match = reg.Match(formulaName);
                        if (!string.IsNullOrEmpty(match.Value))
                        {
                            formula = "[走配管部分]([配管水平]PGSP+[垂直引上]@)";
                        }
                        else
                        {
                            formula = "[走配管部分]([配管水平]PGSP+[垂直引下]@)";
                        }
                    }
                    else
                    {
                        //获取表格中的计算式
                        formula = dgv.Cells["计算式"].Value.ToString().Trim();
                    }
                    //获取管配水平的数据
                    if (result != null)
                    {
                        if (result.Pipe != null)
                        {
                            // The weak-current branch needs a 配管水平 segment just as the electrical
                            // one does; without it nothing is stored on wmo.
                            Dictionary<int, string> dict = PBFunc.GetFormatValue(formula, "配管水平");
                            if (dict.Count < 1)
                            {
                                return;
                            }
                            // The pipe and both height arguments come from the same AppendResult;
                            // from here the steps match the electrical branch.
                            DetectedKeyValue first = result.Pipe;
                            AppendResult second = result;
                            AddBetweenLengthArray(first, second.LayerHeight, second.Height, dbresult, 100000000, static_, ref formula);
                            // Same token replacement and cleanup as the electrical branch, so PH,
                            // YLA and YLB must already hold the values wanted in the cell.
                            formula = RepalceResult(formula).Replace("+[垂直引下]@", "").Replace("+[垂直引上]@", "");
                            //设置表格中新的计算式
                            dgv.Cells["计算式"].Value = formula;
                            //根据之前写入时设置的生成顺序,将计算结果更新到弱电模型的计算结果值中
                            wmo.ExtCalc = formula;
                            //将计算结果数据和文档数据集合添加至模型数组
                            wmo.location = StaticHelper.BinarySerialize(locarr);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 判断检索到的数据是不是为空,若不为空那么向计算式插入检索出来的数据
        /// </summary>
        /// <param name="result"></param>
        /// <param name="dbresult"></param>
        /// <param name="static_"></param>
        /// <param name="formula"></param>
        /// <returns></returns>
        private static bool PartiAddKeyValue(BasicResult result, Dictionary<string, List<DBResult>> dbresult, bool static_, ref string formula)
        {
            // formulaTemp keeps the incoming text so that the whole formula can be restored if any
            // step below fails; index is reused for each keyword lookup.
            int index = 1000000000;
            string formulaTemp = formula;
            bool isSucceed = true;
            //水平电井至垂直电井;垂直电井至水平电井 配管部分结果添加
            //判断是否跨楼层
            if (result.Gap != null)
            {
                //添加电井水平的数据
                index = formula.IndexOf("电缆沟水平");
                // Gap data must have a 电缆沟水平 segment to go into; otherwise the user gets a notice
                // and the formula is rolled back at the end.
                if (index > 0)
                {
                    // Order matters: each later helper searches the text as already edited by the
                    // earlier ones, so the trench is written before the tray and the pipes.
                    AddGap(result.Gap, dbresult, static_, ref formula);

                    if (result.Pont != null)
                    {
                        index = formula.IndexOf("桥架水平");
                        if (index > 0)
                        {
                            // index is the first 桥架水平 position, so AddPont picks the last tray
                            // segment starting at or before it, which is the first tray segment.
                            AddPont(result.Pont, dbresult, index, static_, ref formula);
                            // Pipes are filled after the tray, and AddPipe's result decides
                            // whether this branch counts as a success.
                            isSucceed = AddPipe(result, dbresult, static_, ref formula);
                        }
                        else
                        {
                            // A recognised tray with no 桥架水平 in the formula is a template
                            // mismatch; the user is told and the formula is restored below.
                            DialogResult dr = NoticeBox.ShowBox("模板匹配有误,计算式中缺失桥架数据", null);
                            isSucceed = false;
                        }
                    }
                    else
                    {
                        isSucceed = AddPipe(result, dbresult, static_, ref formula);
                    }
                }
                else
                {
                    NoticeBox.ShowBox("模板匹配有误,计算式中缺失电缆沟数据", null);
                    isSucceed = false;
                }
            }
            else
            {
                // Without gap data, a formula that still expects a cable trench only triggers a
                // notice, and nothing is written into the formula.
                if (formula.IndexOf("电缆沟水平") > -1)
                {
                    string content = "模板匹配有误,识别结果中不包含电缆沟数据";
                    DialogResult dr = NoticeBox.ShowBox(content, null);
                }
                else
                {
                    if (result.Pont != null)
                    {
                        // Same tray handling as in the gap branch: fill the first tray segment,
                        // then the pipes.
                        index = formula.IndexOf("桥架水平");
                        if (index > 0)
                        {
                            AddPont(result.Pont, dbresult, index, static_, ref formula);
                            isSucceed = AddPipe(result, dbresult, static_, ref formula);
                        }
                        else
                        {
                            NoticeBox.ShowBox("模板匹配有误,计算式中缺失桥架数据", null);
                            isSucceed = false;
                        }
                    }
                    else
                    {
                        // The formula expects a tray that was not recognised; again only a notice
                        // is shown and nothing is written.
                        if (formula.IndexOf("桥架水平") > -1)
                        {
                            NoticeBox.ShowBox("模板匹配有误,识别结果中不包含桥架数据", null);
                        }
                        else
                        {
                            // Neither trench nor tray is involved, so only the pipe segments
                            // remain to be filled.
                            isSucceed = AddPipe(result, dbresult, static_, ref formula);
                        }
                    }
                }
            }
            // On failure the formula is restored from formulaTemp, so the caller's ref string
            // comes back exactly as it was passed in.
            if (!isSucceed)
            {
                formula = formulaTemp;
                dbresult.Clear();
            }
            return isSucceed;
        }
        /// <summary>
        /// 写入管路识别计算结果
        /// </summary>
        /// <param name="result">识别计算结果,识别失败传NULL</param>
        /// <param name="classType">写入的模型类型</param>
        /// <param name="dgv">写入的表格</param>
        /// <param name="static_">是否固定电井数据,true 固定左边,false 固定右边</param>
        /// <param name="cadName">当前操作的文档名称</param>
        public static void SetCalc(FinalResult result, string classType, DataGridViewRow dgv, bool static_, string cadName)
        {
            // A null result leaves the row and its model untouched.
            if (result == null)
            {
                return;
            }
            //将当前文档名称记录下来
            buf = cadName;
            // dbresult starts empty on every call and is the instance placed in locarr, so the
            // model's location ends up holding only this call's entries.
            Dictionary<string, List<DBResult>> dbresult = new Dictionary<string, List<DBResult>>();
            //获取表格中的model
            object model = dgv.Cells["model"].Value;
            ElectricalModel emo = null;
            WeakCurrentModel wmo = null;
            // The row's model is reused only when it already has the requested type. Otherwise a
            // new one with a fresh GUID replaces it, and weak-current models also get the row
            // index as orderID.
            if (classType == "ElectricalModel")
            {
                emo = model as ElectricalModel;
                if (emo == null)
                {
                    emo = new ElectricalModel();
                    emo.ID = Guid.NewGuid().ToString();
                    dgv.Cells["model"].Value = emo;
                }
            }
            else
            {
                wmo = model as WeakCurrentModel;
                if (wmo == null)
                {
                    wmo = new WeakCurrentModel();
                    wmo.ID = Guid.NewGuid().ToString();
                    wmo.orderID = dgv.Index;
                    dgv.Cells["model"].Value = wmo;
                }
            }
            if (wmo == null && emo == null)
            {
                return;
            }
            // Slot 0 holds -1, slot 1 the result's EndObj, and slot 2 the same dictionary instance
            // that the Add* helpers fill below.
            object[] locarr = new object[] { -1, result.EndObj, dbresult };
            string formula = "";
            //表格中已有计算式,只替换识别到的数据
            if (dgv.Cells["计算式"].Value != null && !string.IsNullOrEmpty(dgv.Cells["计算式"].Value.ToString().Trim()))
            {
                // An existing formula is kept and only its recognised segments are refilled; the
                // template path below is skipped.
                formula = dgv.Cells["计算式"].Value.ToString().Trim();
                if (result.Basic != null)
                {
                    if (result.Second != null && result.Second.Count > 0)
                    {
                        // Only exactly one other floor is handled; with two or more Second entries
                        // the formula is left as it was.
                        if (result.Second.Count == 1)
                        {
                            // Without an 电井垂直 segment the cross-floor data has nowhere to go, and
                            // the formula stays unchanged.
                            int index = formula.IndexOf("电井垂直");
                            if (index > -1)
                            {
                                BasicResult first = result.Basic;
                                // Height and DownHeight of both floors must parse as doubles here;
                                // GetBuildingLength turns them into the vertical run between the
                                // two shafts.
                                BasicResult second = result.Second[0];
                                //垂直电井之间的长度
                                double length = GetBuildingLength(double.Parse(first.Height), double.Parse(first.DownHeight), double.Parse(second.Height), double.Parse(second.DownHeight));
                                Dictionary<int, string> dict = PBFunc.GetFormatValue(formula, "电井垂直");
                                // Exactly one 电井垂直 segment is required; it is removed and
                                // rewritten at the same start position.
                                if (dict.Count == 1)
                                {
                                    var res = dict.FirstOrDefault();
                                    formula = formula.Remove(res.Key, res.Value.Length);
                                    // With static_ the old text is kept and the length appended,
                                    // so [电井垂直]DJCZ becomes [电井垂直]DJCZ+3.4; otherwise it becomes
                                    // [电井垂直]3.4.
                                    if (static_)
                                    {
                                        formula = formula.Insert(res.Key, res.Value + "+" + length);
                                    }
                                    else
                                    {
                                        formula = formula.Insert(res.Key, "[电井垂直]" + length);
                                    }
                                    //以垂直电井为界分别写入两个楼层的数据
                                    index = formula.IndexOf("电井垂直");
                                    string left = formula.Substring(0, index);
                                    // The first floor is processed before the second; if it fails,
                                    // the second is not tried and formula keeps only the new shaft
                                    // length.
                                    bool isSucceed = PartiAddKeyValue(first, dbresult, static_, ref left);
                                    if (isSucceed)
                                    {
                                        string right = formula.Substring(index);
                                        isSucceed = PartiAddKeyValue(second, dbresult, static_, ref right);
                                        if (isSucceed)
                                        {
                                            // Both halves succeeded, so they are joined back in
                                            // their original order.
                                            formula = left + right;
                                        }
                                        else
                                        {
                                            dbresult.Clear();
                                        }
                                    }
                                }
                                else
                                {
                                    NoticeBox.ShowBox("模板匹配有误,计算式中缺少跨楼层垂直的部分的数据", null);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Single floor: the whole formula goes to PartiAddKeyValue, which restores
                        // it on failure; its return value is not used here.
                        PartiAddKeyValue(result.Basic, dbresult, static_, ref formula);
                    }
                }
            }
            //没有计算式则根据识别结果选择模板
            else
            {
                // Template path: the name sets the default top type, which is CC unless the name
                // contains FC. The single-floor trench branch overrides it, and the cross-floor
                // branch clears it.
                string formulaName = dgv.Cells["名称"].Value == null ? "" : dgv.Cells["名称"].Value.ToString().Trim();
                string topType = "CC";
                Regex reg = new Regex("FC");
                if (!string.IsNullOrEmpty(reg.Match(formulaName).Value))
                {
                    topType = "FC";
                }
                string key = "";
                if (result.Basic != null)
                {
                    BasicResult first = result.Basic;
                    if (result.Second != null && result.Second.Count > 0)
                    {
                        if (result.Second.Count == 1)
                        {
                            //跨楼层
                            BasicResult second = result.Second[0];
                            // Cross-floor template keys carry no CC/FC suffix, so topType is
                            // emptied before it is appended to the key.
                            topType = "";
                            //当前楼层至电井部分
                            string firstKey = null;
                            // The first floor's part is named only when FirstPipe is absent. Each
                            // listed mix of Gap, Pont and SecondPipe maps to one prefix, and any
                            // other mix leaves firstKey null, so no template is chosen.
                            if (first.FirstPipe == null)
                            {
                                if (first.Gap != null && first.Pont != null && first.SecondPipe == null)
                                {
                                    firstKey = "柜↓沟→桥→井";
                                }
                                else if (first.Gap == null && first.Pont != null && first.SecondPipe == null)
                                {
                                    firstKey = "箱↑桥→井";
                                }
                                else if (first.Gap == null && first.Pont == null && first.SecondPipe == null)
                                {
                                    firstKey = "箱↑井";
                                }
                                else if (first.Gap == null && first.Pont == null && first.SecondPipe != null)
                                {
                                    firstKey = "箱↑管→井";
                                }
                                else if (first.Gap == null && first.Pont != null && first.SecondPipe != null)
                                {
                                    firstKey = "箱↑管→桥→井";
                                }
                            }
                            //电井至跨楼层电箱部分
                            string secondKey = null;
                            // The other floor's part needs no Gap and no FirstPipe. For example,
                            // Pont and SecondPipe with first.Gap set give →桥→管↑箱, and 柜↓沟→桥→井 plus
                            // that forms 柜↓沟→桥→井→桥→管↑箱. Without first.Gap the ending is →桥→管↓箱.
                            if (second.Gap == null && second.FirstPipe == null)
                            {
                                if (second.Pont == null && second.SecondPipe == null)
                                {
                                    secondKey = "↑箱";
                                }
                                else if (second.Pont == null)
                                {
                                    secondKey = "→管↑箱";
                                }
                                else if (second.SecondPipe != null)
                                {
                                    secondKey = first.Gap != null ? "→桥→管↑箱" : "→桥→管↓箱";
                                }
                                else
                                {
                                    secondKey = "→桥↓箱";
                                }
                            }
                            if (firstKey != null && secondKey != null)
                            {
                                key = firstKey + secondKey;
                                // An unknown combined key yields an empty string from
                                // SelectTemplateFormulas, and all filling is skipped.
                                formula = SelectTemplateFormulas(key + topType);
                                if (!string.IsNullOrEmpty(formula))
                                {
                                    // Cross-floor templates have [电井水平]@_@ on both sides of
                                    // [电井垂直], and AddWell needs exactly one match. The text is
                                    // therefore split at the [ before 电井垂直: left ends with
                                    // [电井水平]@_@+ and right starts with [电井垂直]DJCZ.
                                    int index = formula.IndexOf("电井垂直");
                                    string left = formula.Substring(0, index - 1);
                                    string right = formula.Substring(index - 1, formula.Length - index + 1);
                                    if (first.Gap != null)
                                    {
                                        // The left half follows the first floor's route in order:
                                        // trench, tray, pipe, then well. 100000000 and 1000000000
                                        // both exceed any position, so the last matching segment
                                        // in the half is used.
                                        AddGap(first.Gap, dbresult, static_, ref left);
                                    }
                                    if (first.Pont != null)
                                    {
                                        AddPont(first.Pont, dbresult, 100000000, static_, ref left);
                                    }
                                    if (first.SecondPipe != null)
                                    {
                                        AddBetweenLengthArray(first.SecondPipe, first.Height, first.SecondHeight, dbresult, 1000000000, static_, ref left);
                                    }
                                    if (first.Well != null)
                                    {
                                        AddWell(first.Well, dbresult, static_, ref left);
                                    }
                                    // The right half takes the other floor's well, tray and pipe.
                                    // Its heights come from second, so Getkey searches for
                                    // rise/drop markers in this half only.
                                    if (second.Well != null)
                                    {
                                        AddWell(second.Well, dbresult, static_, ref right);
                                    }
                                    if (second.Pont != null)
                                    {
                                        AddPont(second.Pont, dbresult, 1000000000, static_, ref right);
                                    }
                                    if (second.SecondPipe != null)
                                    {
                                        AddBetweenLengthArray(second.SecondPipe, second.Height, second.SecondHeight, dbresult, 1000000000, static_, ref right);
                                    }
                                    // The halves are rejoined before the shaft length is inserted,
                                    // because that step searches the whole text for the single
                                    // 电井垂直 segment.
                                    formula = left + right;
                                }
                            }
                            //垂直电井之间的长度
                            double length = -1;
                            // A height that fails to parse is logged as a warning. The formula is
                            // then emptied and the same dbresult instance held in locarr is
                            // cleared, so nothing partial is stored.
                            try
                            {
                                // Example: first Height 4.5 and DownHeight 0, second Height 3 and
                                // DownHeight 4.5 give |(0+4.5-0.8)-(3+4.5-0.4)| = 3.4.
                                length = GetBuildingLength(double.Parse(first.Height), double.Parse(first.DownHeight), double.Parse(second.Height), double.Parse(second.DownHeight));
                            }
                            catch (Exception ex)
                            {
                                StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                                formula = "";
                                dbresult.Clear();
                            }
                            // Math.Abs never yields a negative number, so length stays -1 only
                            // after a parse failure, and then no shaft length is inserted.
                            if (length > -1)
                            {
                                Dictionary<int, string> dict = PBFunc.GetFormatValue(formula, "电井垂直");
                                if (dict.Count == 1)
                                {
                                    var res = dict.FirstOrDefault();
                                    formula = formula.Remove(res.Key, res.Value.Length);
                                    if (static_)
                                    {
                                        formula = formula.Insert(res.Key, res.Value + "+" + length);
                                    }
                                    else
                                    {
                                        formula = formula.Insert(res.Key, "[电井垂直]" + length);
                                    }
                                }
                            }
                            // Well placeholders that no AddWell call filled are removed with their
                            // trailing plus, so [电井水平]@_@+[电井垂直]3.4 becomes [电井垂直]3.4.
                            formula = formula.Replace("[电井水平]@_@+", "");
                        }
                    }
                    else
                    {
                        //不跨楼层
                        CH = first.Height;
                        // CH is assigned from this floor's height only on this single-floor path,
                        // and RepalceResult reads it below. A trench route forces topType FC,
                        // because every trench template key ends in FC.
                        if (first.Gap != null)
                        {
                            topType = "FC";
                            if (first.Pont != null)
                            {
                                // If FirstPipe is present under a trench, no template is chosen
                                // and formula stays empty.
                                if (first.FirstPipe == null)
                                {
                                    if (first.SecondPipe != null)
                                    {
                                        // Trench, tray, then a pipe down into the box. AddPont
                                        // uses 1000000000 to reach the last tray segment before
                                        // the pipe segment is filled.
                                        key = "柜↓沟→桥→管↓箱";
                                        formula = SelectTemplateFormulas(key + topType);
                                        if (!string.IsNullOrEmpty(formula))
                                        {
                                            AddGap(first.Gap, dbresult, static_, ref formula);
                                            AddPont(first.Pont, dbresult, 1000000000, static_, ref formula);
                                            AddBetweenLengthArray(first.SecondPipe, first.Height, first.SecondHeight, dbresult, 100000000, static_, ref formula);
                                        }
                                    }
                                    else
                                    {
                                        key = "柜↓沟→桥↓箱";
                                        formula = SelectTemplateFormulas(key + topType);
                                        if (!string.IsNullOrEmpty(formula))
                                        {
                                            AddGap(first.Gap, dbresult, static_, ref formula);
                                            AddPont(first.Pont, dbresult, 1000000000, static_, ref formula);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (first.FirstPipe == null)
                                {
                                    if (first.SecondPipe != null)
                                    {
                                        // Trench straight to a pipe rising into the box: only the
                                        // trench and the pipe segment are filled.
                                        key = "柜↓沟→管↑箱";
                                        formula = SelectTemplateFormulas(key + topType);
                                        if (!string.IsNullOrEmpty(formula))
                                        {
                                            AddGap(first.Gap, dbresult, static_, ref formula);
                                            AddBetweenLengthArray(first.SecondPipe, first.Height, first.SecondHeight, dbresult, 100000000, static_, ref formula);
                                        }
                                    }
                                    else
                                    {
                                        // Trench only: the template has no 配管水平, so only the
                                        // trench length is written and the rise into the box stays
                                        // as the PH token.
                                        key = "柜↓沟↑箱";
                                        formula = SelectTemplateFormulas(key + topType);
                                        if (!string.IsNullOrEmpty(formula))
                                        {
                                            AddGap(first.Gap, dbresult, static_, ref formula);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //根据连接的设备类型选择结尾
                            string connection = "↑↓箱";
                            // The end of the key depends on the connected device. The default ↑↓箱
                            // keeps both arrows so that TransformConnectionType can pick the
                            // direction, while a light gives →灯, which has no arrow to pick.
                            switch (result.Type)
                            {
                                case ConnectionType.Light:
                                    connection = "→灯";
                                    break;
                                case ConnectionType.Pump:
                                    connection = "↑↓泵";
                                    break;
                                case ConnectionType.Fan:
                                    connection = "↑↓风机";
                                    break;
                                case ConnectionType.RollingDoor:
                                    connection = "↑↓卷帘门";
                                    break;
                            }
                            if (first.Pont != null)
                            {
                                // Both pipes and a tray. The key 箱↑管→桥→管 contains 箱↑, so
                                // TransformConnectionType forces CC and turns ↑↓箱 into ↓箱, giving
                                // 箱↑管→桥→管↓箱CC.
                                if (first.FirstPipe != null && first.SecondPipe != null)
                                {
                                    key = "箱↑管→桥→管";
                                    key = TransformConnectionType(key, topType, connection);
                                    formula = SelectTemplateFormulas(key);
                                    if (!string.IsNullOrEmpty(formula))
                                    {
                                        AddPont(first.Pont, dbresult, 1000000000, static_, ref formula);
                                        // The position is read after AddPont has shifted the text.
                                        // FirstPipe goes into the first 配管水平 segment, and
                                        // SecondPipe, with the large index, into the last one.
                                        int index = formula.IndexOf("配管水平");
                                        if (index > -1)
                                        {
                                            AddBetweenLengthArray(first.FirstPipe, first.Height, first.FirstHeight, dbresult, index, static_, ref formula);
                                            AddBetweenLengthArray(first.SecondPipe, first.Height, first.SecondHeight, dbresult, 100000000, static_, ref formula);
                                        }
                                    }
                                }
                                else if (first.FirstPipe != null)
                                {
                                    // Only the box-side pipe: with the default connection the key
                                    // becomes 箱↑管→桥↓箱CC, and the pipe fills the last 配管水平 segment.
                                    key = "箱↑管→桥";
                                    key = TransformConnectionType(key, topType, connection);
                                    formula = SelectTemplateFormulas(key);
                                    if (!string.IsNullOrEmpty(formula))
                                    {
                                        AddPont(first.Pont, dbresult, 1000000000, static_, ref formula);
                                        AddBetweenLengthArray(first.FirstPipe, first.Height, first.FirstHeight, dbresult, 100000000, static_, ref formula);
                                    }
                                }
                                else if (first.SecondPipe != null)
                                {
                                    // Tray, then a pipe to the device: the key becomes, for
                                    // example, 箱↑桥→管↓箱CC, or 箱↑桥→管↓风机CC for a fan.
                                    key = "箱↑桥→管";
                                    key = TransformConnectionType(key, topType, connection);
                                    formula = SelectTemplateFormulas(key);
                                    if (!string.IsNullOrEmpty(formula))
                                    {
                                        AddPont(first.Pont, dbresult, 1000000000, static_, ref formula);
                                        AddBetweenLengthArray(first.SecondPipe, first.Height, first.SecondHeight, dbresult, 100000000, static_, ref formula);
                                    }
                                }
                                else
                                {
                                    // Tray only: a light gives 箱↑桥→灯CC, whose template has no
                                    // 配管水平, so only the tray length is written.
                                    key = "箱↑桥";
                                    key = TransformConnectionType(key, topType, connection);
                                    formula = SelectTemplateFormulas(key);
                                    if (!string.IsNullOrEmpty(formula))
                                    {
                                        AddPont(first.Pont, dbresult, 1000000000, static_, ref formula);
                                    }
                                }
                            }
                            else
                            {
                                // No tray and a single pipe from the box. The key keeps ↑↓, so the
                                // top type from the name decides: CC gives 箱↑管↓箱CC and FC gives
                                // 箱↓管↑箱FC. With both pipes or with no pipe, no template is chosen.
                                if (first.FirstPipe != null && first.SecondPipe == null)
                                {
                                    key = "箱↑↓管";
                                    key = TransformConnectionType(key, topType, connection);
                                    formula = SelectTemplateFormulas(key);
                                    if (!string.IsNullOrEmpty(formula))
                                    {
                                        AddBetweenLengthArray(first.FirstPipe, first.Height, first.FirstHeight, dbresult, 100000000, static_, ref formula);
                                    }
                                }
                                else if (first.FirstPipe == null && first.SecondPipe != null)
                                {
                                    // Same template as the branch above, but filled from
                                    // SecondPipe and SecondHeight.
                                    key = "箱↑↓管";
                                    key = TransformConnectionType(key, topType, connection);
                                    formula = SelectTemplateFormulas(key);
                                    if (!string.IsNullOrEmpty(formula))
                                    {
                                        AddBetweenLengthArray(first.SecondPipe, first.Height, first.SecondHeight, dbresult, 100000000, static_, ref formula);
                                    }
                                }
                            }
                        }
                    }
                }
                // Only the template path substitutes tokens here; on the existing-formula path the
                // cell's tokens stay as written. RepalceResult parses CH, so CH must hold a number
                // even on the cross-floor path, where this method does not assign it.
                formula = RepalceResult(formula).Replace("+[垂直引下]@", "").Replace("+[垂直引上]@", "");
            }
            // Every ]+ and every +) in the text is collapsed, including those inside template
            // literals: [配管水平]+5 becomes [配管水平]5, and ...PGSP+) becomes ...PGSP).
            formula = formula.Replace("]+", "]").Replace("+)", ")");
            //校验计算式
            bool isCalc = false;
            // GetCalc reports through isCalc whether the text evaluates. Only success resets the
            // cell background to white; otherwise the existing colour is kept.
            Calculator.Calculator.GetCalc(formula, ref isCalc);
            if (isCalc)
            {
                dgv.Cells["计算式"].Style.BackColor = Color.White;
            }
            //设置表格中新的计算式
            dgv.Cells["计算式"].Value = formula;
            // The model type is 照明配线 for lights and 动力配线 for every other connection type. locarr,
            // with its filled dbresult, is stored through StaticHelper.BinarySerialize.
            if (classType == "ElectricalModel")
            {
                emo.type = result.Type == ConnectionType.Light ? "照明配线" : "动力配线";
                emo.ExtCalc = formula;
                emo.location = StaticHelper.BinarySerialize(locarr);
            }
            else
            {
                wmo.type = result.Type == ConnectionType.Light ? "照明配线" : "动力配线";
                wmo.ExtCalc = formula;
                wmo.location = StaticHelper.BinarySerialize(locarr);
            }
        }
        /// <summary>
        /// 添加管线数据
        /// </summary>
        /// <param name="result"></param>
        /// <param name="dbresult"></param>
        /// <param name="static_"></param>
        /// <param name="formula"></param>
        /// <returns></returns>
        private static bool AddPipe(BasicResult result, Dictionary<string, List<DBResult>> dbresult, bool static_, ref string formula)
        {
            // index starts beyond any position. With no pipes at all nothing is written and true
            // is returned.
            bool isSucceed = true;
            int index = 100000000;
            if (result.FirstPipe != null || result.SecondPipe != null)
            {
                //管线处理
                if (result.FirstPipe != null && result.SecondPipe == null)
                {
                    index = formula.IndexOf("配管水平");
                    if (index > -1)
                    {
                        AddBetweenLengthArray(result.FirstPipe, result.Height, result.FirstHeight, dbresult, index, static_, ref formula);
                    }
                    else
                    {
                        //重置识别值
                        NoticeBox.ShowBox("模板匹配有误,计算式中缺失配管数据", null);
                        isSucceed = false;
                    }
                }
                //配电箱引上的配管数据
                else if (result.FirstPipe == null)
                {
                    index = formula.IndexOf("配管水平");
                    if (index > -1)
                    {
                        AddBetweenLengthArray(result.SecondPipe, result.Height, result.SecondHeight, dbresult, index, static_, ref formula);
                    }
                    else
                    {
                        NoticeBox.ShowBox("模板匹配有误,计算式中缺失配管数据", null);
                        isSucceed = false;
                    }
                }
                //添加泵至配电箱的配管数据
                else
                {
                    // Both pipes need at least two 配管水平 segments. FirstPipe takes the one at the
                    // first match and SecondPipe, with 1000000000, the last one; the first match
                    // must be past position 0.
                    MatchCollection mcs = Regex.Matches(formula, "配管水平");
                    if (mcs.Count >= 2)
                    {
                        index = mcs[0].Index;
                        if (index > 0)
                        {
                            AddBetweenLengthArray(result.FirstPipe, result.Height, result.FirstHeight, dbresult, index, static_, ref formula);
                            AddBetweenLengthArray(result.SecondPipe, result.Height, result.SecondHeight, dbresult, 1000000000, static_, ref formula);
                        }
                        else
                        {
                            NoticeBox.ShowBox("模板匹配有误,计算式中缺失配管数据", null);
                            isSucceed = false;
                        }
                    }
                    else
                    {
                        // Fewer than two pipe segments for two recognised pipes is reported as a
                        // mismatch, and the caller rolls the formula back.
                        NoticeBox.ShowBox("模板匹配有误,计算式中配管数据与识别结果不匹配", null);
                        isSucceed = false;
                    }
                }
            }
            return isSucceed;
        }
        /// <summary>
        /// 返回配电箱类型
        /// </summary>
        /// <param name="formula"></param>
        /// <param name="topType"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string TransformConnectionType(string formula, string topType, string str = "")
        {
            // Builds the full template key from the route, the device ending and the top type. For
            // example, 箱↑↓管 with FC and ↑↓箱 gives 箱↓管↑箱FC, and with CC gives 箱↑管↓箱CC.
            string returnStr;
            // 箱↑↓ is tested first because it also contains 箱↑. A fixed 箱↓ or 箱↑ in the route
            // overrides the passed topType, and the device end goes the opposite way.
            if (formula.Contains("箱↑↓"))
            {
                if (topType == "FC")
                {
                    formula = formula.Replace("箱↑↓", "箱↓");
                    str = str.Replace("↑↓", "↑");
                }
                else
                {
                    str = str.Replace("↑↓", "↓");
                    formula = formula.Replace("箱↑↓", "箱↑");
                }
            }
            else if (formula.Contains("箱↓"))
            {
                // A route that leaves the box downward forces FC and a rising device end, so ↑↓泵
                // becomes ↑泵.
                str = str.Replace("↑↓", "↑");
                topType = "FC";
            }
            else if (formula.Contains("箱↑"))
            {
                // A route that leaves the box upward forces CC and a falling device end. →灯 has no
                // ↑↓ and stays unchanged, giving for example 箱↑桥→灯CC.
                str = str.Replace("↑↓", "↓");
                topType = "CC";
            }
            returnStr = formula + str + topType;
            return returnStr;
        }
        /// <summary>
        /// 选择所使用的模板
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string SelectTemplateFormulas(string key)
        {
            //模板列表
            Dictionary<string, string> templateList = new Dictionary<string, string>();
            //水平电井至垂直电井 下出线
            templateList.Add("柜↓沟→桥→井↑箱", "[配电房部分][电柜引下]DGYX+[电缆沟水平]DGSP+[电缆沟垂直]DGYX+CH-TH+[桥架水平]TJSP+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[预留]YLA+1.5");
            // Each key lists the route's runs in order, with arrows for rises, drops and
            // horizontal runs. In the values, @_@ and @ are placeholders that AddWell and setKey
            // fill or that are later removed. DGSP, TJSP, PGSP and DJCZ are overwritten by the
            // Add* helpers and the shaft length. CH, TH, PH, DGYX, YLA and YLB are swapped by
            // RepalceResult.
            templateList.Add("柜↓沟→桥→井→管↑箱", "[配电房部分][电柜引下]DGYX+[电缆沟水平]DGSP+[电缆沟垂直]DGYX+CH-TH+[桥架水平]TJSP+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[走配管部分]([配管水平]PGSP+[引上到电箱]PH)+[预留]YLA+1.5");
            templateList.Add("柜↓沟→桥→井→桥→管↑箱", "[配电房部分][电柜引下]DGYX+[电缆沟水平]DGSP+[电缆沟垂直]DGYX+CH-TH+[桥架水平]TJSP+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[桥架水平]TJSP+[走配管部分]([配管水平]PGSP+[引下到电箱]CH-TH-PH)+[预留]YLA+1.5");
            templateList.Add("柜↓沟→桥→井→桥↓箱", "[配电房部分][电柜引下]DGYX+[电缆沟水平]DGSP+[电缆沟垂直]DGYX+CH-TH+[桥架水平]TJSP+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[桥架水平]TJSP+[引下到电箱]CH-TH-PH+[预留]YLA+1.5");
            //水平电井至垂直电井 上进线
            templateList.Add("箱↑桥→井↑箱", "[电箱引上]CH-TH-PH+[桥架水平]TJSP+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[桥架水平]TJSP+[预留]YLA+1.2");
            templateList.Add("箱↑桥→井→管↑箱", "[电箱引上]CH-TH-PH+[桥架水平]TJSP+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[走配管部分]([配管水平]PGSP+[引上到电箱]PH)+[预留]YLA+1.2");
            templateList.Add("箱↑桥→井→桥→管↓箱", "[电箱引上]CH-TH-PH+[桥架水平]TJSP+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[桥架水平]TJSP+[走配管部分]([配管水平]PGSP+[引下到电箱]CH-TH-PH)+[预留]YLA+1.2");
            templateList.Add("箱↑桥→井→桥↓箱", "[电箱引上]CH-TH-PH+[桥架水平]TJSP+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[桥架水平]TJSP+[引下到电箱]CH-TH-PH+[预留]YLA+1.2");
            //垂直电井至垂直电井
            templateList.Add("箱↑井↑箱", "[电箱引上]CH-PH+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[预留]YLA+1.2");
            templateList.Add("箱↑井→管↑箱", "[电箱引上]CH-PH+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[走配管部分]([配管水平]PGSP+[引上到电箱]PH)+[预留]YLA+1.2");
            templateList.Add("箱↑井→桥→管↓箱", "[电箱引上]CH-PH+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[桥架水平]TJSP+[走配管部分]([配管水平]PGSP+[引下到电箱]CH-TH-PH)+[预留]YLA+1.2");
            templateList.Add("箱↑井→桥↓箱", "[电箱引上]CH-PH+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[桥架水平]TJSP+[引下到电箱]CH-TH-PH+[预留]YLA+1.2");
            //管穿井模板
            templateList.Add("箱↑管→井↑箱", "[走配管部分]([电箱引上]CH-TH-PH+[配管水平]PGSP)+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[预留][YL]+1.2");
            templateList.Add("箱↑管→井→管↑箱", "[走配管部分]([电箱引上]CH-TH-PH+[配管水平]PGSP)+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[走配管部分]([配管水平]PGSP+[引上到电箱]PH)+[预留]YLA+1.2");
            templateList.Add("箱↑管→井→桥→管↓箱", "[走配管部分]([电箱引上]CH-TH-PH+[配管水平]PGSP)+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[桥架水平]TJSP+[走配管部分]([配管水平]PGSP+[引下到电箱]CH-TH-PH)+[预留]YLA+1.2");
            templateList.Add("箱↑管→井→桥↓箱", "[走配管部分]([电箱引上]CH-TH-PH+[配管水平]PGSP)+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[桥架水平]TJSP+[引下到电箱]CH-TH-PH+[预留]YLA+1.2");
            //桥架穿井模板
            templateList.Add("箱↑管→桥→井↑箱", "[走配管部分]([电箱引上]CH-TH-PH+[配管水平]PGSP)+[桥架水平]TJSP+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[预留][YL]+1.2");
            templateList.Add("箱↑管→桥→井→管↑箱", "[走配管部分]([电箱引上]CH-TH-PH+[配管水平]PGSP)+[桥架水平]TJSP+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[走配管部分]([配管水平]PGSP+[引上到电箱]PH)+[预留]YLA+1.2");
            templateList.Add("箱↑管→桥→井→桥→管↓箱", "[走配管部分]([电箱引上]CH-TH-PH+[配管水平]PGSP)+[桥架水平]TJSP+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[桥架水平]TJSP+[走配管部分]([配管水平]PGSP+[引下到电箱]CH-TH-PH)+[预留]YLA+1.2");
            templateList.Add("箱↑管→桥→井→桥↓箱", "[走配管部分]([电箱引上]CH-TH-PH+[配管水平]PGSP)+[桥架水平]TJSP+[电井水平]@_@+[电井垂直]DJCZ+[电井水平]@_@+[桥架水平]TJSP+[引下到电箱]CH-TH-PH+[预留]YLA+1.2");
            //不跨楼层
            templateList.Add("柜↓沟↑箱FC", "[配电房部分][电柜引下]DGYX+[电缆沟水平]DGSP+[电缆沟垂直]DGYX+[走配管部分]([引上到电箱]PH)+[预留]YLA+YLB");
            templateList.Add("柜↓沟→管↑箱FC", "[配电房部分][电柜引下]DGYX+[电缆沟水平]DGSP+[电缆沟垂直]DGYX+[走配管部分]([配管水平]PGSP+[引上到电箱]PH)+[预留]YLA+YLB");
            templateList.Add("柜↓沟→桥↓箱FC", "[配电房部分][电柜引下]DGYX+[电缆沟水平]DGSP+[电缆沟垂直]DGYX+CH-TH+[桥架水平]TJSP+[引下到电箱]CH-TH-PH+[预留]YLA+YLB");
            templateList.Add("柜↓沟→桥→管↓箱FC", "[配电房部分][电柜引下]DGYX+[电缆沟水平]DGSP+[电缆沟垂直]DGYX+CH-TH+[桥架水平]TJSP+[走配管部分]([配管水平]PGSP+[引下到电箱]CH-TH-PH)+[预留]YLA+YLB");
            templateList.Add("箱↓管↑箱FC", "[走配管部分]([电箱引下]PH+[配管水平]PGSP+[引上到电箱]PH)+[预留]YLA+YLB");
            templateList.Add("箱↓管↑泵FC", "[走配管部分]([电箱引下]PH+[配管水平]PGSP+[引上到泵]1)+[预留]YLA+0.5");
            templateList.Add("箱↓管↑设备FC", "[走配管部分]([电箱引下]PH+[配管水平]PGSP+[引上到设备]1)+[预留]YLA+0.5");
            templateList.Add("箱↓管↑风机FC", "[走配管部分]([电箱引下]PH+[配管水平]PGSP+[引上到风机]1)+[预留]YLA+0.5");
            templateList.Add("箱↑管↓箱CC", "[走配管部分]([电箱引上]CH-PH+[配管水平]PGSP+[引下到电箱]CH-PH)+[预留]YLA+YLB");
            templateList.Add("箱↑管↓卷帘门CC", "[走配管部分]([电箱引上]CH-PH+[配管水平]PGSP+[引下到卷帘门]TH)+[预留]YLA+0.5");
            templateList.Add("箱↑管↓风机CC", "[走配管部分]([电箱引上]CH-PH+[配管水平]PGSP+[引下到风机]TH)+[预留]YLA+0.5");
            templateList.Add("箱↑管↓设备CC", "[走配管部分]([电箱引上]CH-PH+[配管水平]PGSP+[引下到设备]TH)+[预留]YLA+0.5");
            templateList.Add("箱↑管→桥↓箱CC", "[走配管部分]([电箱引上]CH-TH-PH+[配管水平]PGSP)+[桥架水平]TJSP+[引下到电箱]CH-TH-PH+[预留]YLA+YLB");
            templateList.Add("箱↑管→桥→管↓箱CC", "[走配管部分]([电箱引上]CH-TH-PH+[配管水平]PGSP)+[桥架水平]TJSP+[走配管部分]([配管水平]PGSP+[引下到电箱]CH-TH-PH)+[预留]YLA+YLB");
            templateList.Add("箱↑桥↓箱CC", "[电箱引上]CH-TH-PH+[桥架水平]TJSP+[引下到电箱]CH-TH-PH+[预留]YLA+YLB");
            templateList.Add("箱↑桥→管↓箱CC", "[电箱引上]CH-TH-PH+[桥架水平]TJSP+[走配管部分]([配管水平]PGSP+[引下到电箱]CH-TH-PH)+[预留]YLA+YLB");
            templateList.Add("箱↑桥→管↓卷帘门CC", "[电箱引上]CH-TH-PH+[桥架水平]TJSP+[走配管部分]([配管水平]PGSP+[引下到卷帘门]TH)+[预留]YLA+YLB");
            templateList.Add("箱↑桥→管↓风机CC", "[电箱引上]CH-TH-PH+[桥架水平]TJSP+[走配管部分]([配管水平]PGSP+[引下到风机]TH)+[预留]YLA+YLB");
            templateList.Add("箱↑桥→管↓设备CC", "[电箱引上]CH-TH-PH+[桥架水平]TJSP+[走配管部分]([配管水平]PGSP+[引下到设备]TH)+[预留]YLA+YLB");
            templateList.Add("箱↓管→灯FC", "[走配管部分]([电箱引下]PH+[配管水平]PGSP+[垂直引上]@)+[预留]YLA");
            templateList.Add("箱↑管→灯CC", "[走配管部分]([电箱引上]CH-PH+[配管水平]PGSP+[垂直引下]@)+[预留]YLA");
            templateList.Add("箱↑管→桥→管→灯CC", "[走配管部分]([电箱引上]CH-TH-PH+[配管水平]PGSP)+[桥架水平]TJSP+[走配管部分]([配管垂直]TH+[配管水平]PGSP+[垂直引下]@)+[预留]YLA");
            templateList.Add("箱↑桥→灯CC", "[电箱引上]CH-TH-PH+[桥架水平]TJSP+[预留]YLA");
            templateList.Add("箱↑桥→管→灯CC", "[电箱引上]CH-TH-PH+[桥架水平]TJSP+[走配管部分]([配管垂直]TH+[配管水平]PGSP+[垂直引下]@)+[预留]YLA");
            templateList.Add("箱↑管→桥→管↓插CC", "[走配管部分]([电箱引上]CH-TH-PH+[配管水平]PGSP)+[桥架水平]TJSP+[走配管部分]([配管垂直]TH+[配管水平]PGSP+[垂直引上]@)+[预留]YLA");
            templateList.Add("箱↑桥→管↓插CC", "[电箱引上]CH-TH-PH+[桥架水平]TJSP+[走配管部分]([配管垂直]TH+[配管水平]PGSP++[垂直引上]@)+[预留]YLA");
            // The dictionary is rebuilt on every call, so each key must be unique, since
            // Dictionary.Add throws on a duplicate. An unknown key gives the default pair with a
            // null Key, so an empty string is returned and callers skip filling.
            var keys = templateList.Where(x => x.Key == key).FirstOrDefault();
            string returnStr;
            if (keys.Key != null && !string.IsNullOrEmpty(keys.Key))
            {
                returnStr = keys.Value;
            }
            else returnStr = "";
            return returnStr;
        }
        /// <summary>
        /// 替换预留等数据
        /// </summary>
        /// <param name="prop"></param>
        /// <returns></returns>
        private static string RepalceResult(string prop)
        {
            // Tokens are replaced as plain substrings, in the order CH, TH, PH, DGYX, YLA, YLB. CH
            // must parse as a double, and TH is picked from the same height bands that
            // GetBuildingHeight uses.
            string returnStr = "";
            var keys = CH;
            // Example: CH 4.5 falls in (4, 5], so TH is 0.8, and with PH 1.5 the text CH-TH-PH
            // becomes 4.5-0.8-1.5. DGYX becomes 0.8 in every band.
            double ch = double.Parse(keys);
            if (ch <= 3.5)
            {
                // The text written for CH is ch.ToString(), which follows the current culture's
                // number format.
                returnStr = prop.Replace("CH", ch.ToString()).Replace("TH", "0.4").Replace("PH", PH).Replace("DGYX", "0.8").Replace("YLA", YLA).Replace("YLB", YLB);
            }
            else if (ch <= 4 && ch > 3.5)
            {
                returnStr = prop.Replace("CH", ch.ToString()).Replace("TH", "0.6").Replace("PH", PH).Replace("DGYX", "0.8").Replace("YLA", YLA).Replace("YLB", YLB);
            }
            else if (ch <= 5 && ch > 4)
            {
                returnStr = prop.Replace("CH", ch.ToString()).Replace("TH", "0.8").Replace("PH", PH).Replace("DGYX", "0.8").Replace("YLA", YLA).Replace("YLB", YLB);
            }
            else if (ch <= 6 && ch > 5)
            {
                returnStr = prop.Replace("CH", ch.ToString()).Replace("TH", "1.1").Replace("PH", PH).Replace("DGYX", "0.8").Replace("YLA", YLA).Replace("YLB", YLB);
            }
            else if (ch > 6 && ch <= 7)
            {
                returnStr = prop.Replace("CH", ch.ToString()).Replace("TH", "1.5").Replace("PH", PH).Replace("DGYX", "0.8").Replace("YLA", YLA).Replace("YLB", YLB);
            }
            else if (ch > 7)
            {
                // Any CH above 7 uses a TH of 2.
                returnStr = prop.Replace("CH", ch.ToString()).Replace("TH", "2").Replace("PH", PH).Replace("DGYX", "0.8").Replace("YLA", YLA).Replace("YLB", YLB);
            }
            return returnStr;
        }
        /// <summary>
        /// 检索到电井跨楼层有数据时,但垂直电井之间的高度数据未检索出
        /// </summary>
        /// <param name="BuildingHeight"></param>
        /// <returns></returns>
        private static double GetBuildingHeight(double BuildingHeight)
        {
            // Maps a height to an allowance: up to 3.5 gives 0.4, (3.5, 4] gives 0.6, (4, 5] gives
            // 0.8, (5, 6] gives 1.1, (6, 7] gives 1.5, and above 7 gives 2. For example, 4.5 gives
            // 0.8; GetBuildingLength subtracts this value for each floor.
            double returnRes = 0.4;
            if (BuildingHeight <= 3.5)
            {
                returnRes = 0.4;
            }
            else if (BuildingHeight <= 4 && BuildingHeight > 3.5)
            {
                returnRes = 0.6;
            }
            else if (BuildingHeight <= 5 && BuildingHeight > 4)
            {
                returnRes = 0.8;
            }
            else if (BuildingHeight <= 6 && BuildingHeight > 5)
            {
                returnRes = 1.1;
            }
            else if (BuildingHeight > 6 && BuildingHeight <= 7)
            {
                returnRes = 1.5;
            }
            else
            {
                returnRes = 2;
            }
            return returnRes;
        }
        /// <summary>
        /// 垂直电井之间的长度
        /// </summary>
        /// <param name="FirstBH"></param>
        /// <param name="FirstH"></param>
        /// <param name="SecondBH"></param>
        /// <param name="SecondH"></param>
        /// <returns></returns>
        private static double GetBuildingLength(double FirstBH, double FirstH, double SecondBH, double SecondH)
        {
            //获取当前楼层方向的出线 小于3.5m算 0.4 3.5-4m算 0.6 4-5m算 0.8 5-6m 1.1  6-7m 为1.5 大于7m 为2
            //定义一个变量来记录当前电井的出线高度
            double FirstH1 = GetBuildingHeight(FirstBH);
            //获取跨楼层电井的出线高度
            double SecondH1 = GetBuildingHeight(SecondBH);
            //返回他们之差的绝对值
            return Math.Abs((FirstH + FirstBH - FirstH1) - (SecondBH + SecondH - SecondH1));
        }
        /// <summary>
        /// 处理管线返回的添加管线数据
        /// </summary>
        /// <param name="between"></param>
        /// <param name="layer"></param>
        /// <param name="height"></param>
        /// <param name="dbresult"></param>
        /// <param name="index"></param>
        /// <param name="static_"></param>
        /// <param name="formula"></param>
        /// <returns></returns>
        private static bool AddBetweenLengthArray(DetectedKeyValue between, string layer, Dictionary<string, List<string>> height, Dictionary<string, List<DBResult>> dbresult, int index, bool static_, ref string formula)
        {
            // The returned keys serve as start positions and the values as segment text. The
            // chosen segment is the last one starting at or before index, so a very large index
            // selects the last segment.
            Dictionary<int, string> dict = PBFunc.GetFormatValue(formula, "配管水平");
            var res = dict.LastOrDefault((a) => a.Key <= index);
            // LastOrDefault returns the default pair when no segment qualifies. Its null Value
            // makes isfind false, and the method returns false without touching formula or
            // dbresult.
            bool isfind = !string.IsNullOrEmpty(res.Value);
            //如果识别到
            if (isfind)
            {
                //将识别到的管线部分清除掉
                formula = formula.Remove(res.Key, res.Value.Length);
                //如果固定左边
                if (static_)
                {
                    //获取识别到的管线部分
                    string currentRes = res.Value;
                    // The old text is kept up to and including the first character of the last reg
                    // match, then +value is appended. If reg finds no match, the whole old segment
                    // is kept, so [配管水平]PGSP becomes [配管水平]PGSP+12.5. reg must be assigned before
                    // this runs.
                    MatchCollection mcs = reg.Matches(res.Value);
                    if (mcs.Count > 0)
                    {
                        Match mh = mcs[mcs.Count - 1];
                        currentRes = currentRes.Remove(mh.Index + 1);
                    }
                    //向左边添加新识别到的数据
                    formula = formula.Insert(res.Key, currentRes + "+" + between.Value);
                }
                //如果不固定左边,也就是固定右边电井
                else
                {
                    //从开始的位置添加新识别到的数据
                    formula = formula.Insert(res.Key, "[配管水平]" + between.Value);
                }
                //判断文件中是不是存储了该文档的数据
                if (!dbresult.ContainsKey(between.Key)) dbresult.Add(between.Key, new List<DBResult>());
                // Each call appends one DBResult under the pipe's key, stamped with buf; calls
                // with the same key add to the same list.
                List<DBResult> result = dbresult[between.Key];
                var ks = new DBResult { DocumentName = buf, state = DBResultState.macthSucceed, Handles = between.Handles, Result = between.Value };
                result.Add(ks);
                //添加引上及引下高度
                if (height != null && height.Count > 0)
                {
                    // The rise/drop height is added only after the pipe value is written, so
                    // Getkey sees the updated text. static_ is passed on as Getkey's hasH.
                    Getkey(static_, height, dbresult, layer, ref formula);
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 跨楼层添加桥架
        /// </summary>
        /// <param name="between"></param>
        /// <param name="dbresult"></param>
        /// <param name="index"></param>
        /// <param name="static_"></param>
        /// <param name="formula"></param>
        /// <returns></returns>
        public static bool AddPont(DetectedKeyValue between, Dictionary<string, List<DBResult>> dbresult, int index, bool static_, ref string formula)
        {
            // Uses the same position rule as AddBetweenLengthArray, applied to the 桥架水平 segment,
            // but with no rise/drop step. Returns false, with nothing changed, when no segment
            // starts at or before index.
            Dictionary<int, string> dict = PBFunc.GetFormatValue(formula, "桥架水平");
            var res = dict.LastOrDefault((a) => a.Key <= index);
            if (string.IsNullOrEmpty(res.Value))
            {
                return false;
            }
            else
            {
                formula = formula.Remove(res.Key, res.Value.Length);
                if (static_)
                {
                    string currentRes = res.Value;
                    MatchCollection mcs = reg.Matches(res.Value);
                    if (mcs.Count > 0)
                    {
                        Match mh = mcs[mcs.Count - 1];
                        currentRes = currentRes.Remove(mh.Index + 1);
                    }
                    formula = formula.Insert(res.Key, currentRes + "+" + between.Value);
                }
                else
                {
                    // Without static_ the segment becomes its name plus the value, so [桥架水平]TJSP
                    // becomes [桥架水平]8.2.
                    formula = formula.Insert(res.Key, "[桥架水平]" + between.Value);
                }
                // The tray value and its handles are logged under its key with the current
                // document name in buf.
                if (!dbresult.ContainsKey(between.Key)) dbresult.Add(between.Key, new List<DBResult>());
                List<DBResult> result = dbresult[between.Key];
                var ks = new DBResult { DocumentName = buf, state = DBResultState.macthSucceed, Handles = between.Handles, Result = between.Value };
                result.Add(ks);
                return true;
            }
        }

        /// <summary>
        /// 跨楼层添加电缆沟,只可能出现一个电缆沟
        /// </summary>
        /// <param name="between"></param>
        /// <param name="dbresult"></param>
        /// <param name="static_"></param>
        /// <param name="formula"></param>
        /// <returns></returns>
        public static bool AddGap(DetectedKeyValue between, Dictionary<string, List<DBResult>> dbresult, bool static_, ref string formula)
        {

            // Unlike AddPont, the segment is chosen by count, not by position. Exactly one 电缆沟水平
            // segment must exist; otherwise false is returned and nothing changes.
            Dictionary<int, string> dict = PBFunc.GetFormatValue(formula, "电缆沟水平");
            int count = dict.Count;
            if (count == 1)
            {
                var res = dict.FirstOrDefault();
                formula = formula.Remove(res.Key, res.Value.Length);
                if (static_)
                {
                    string currentRes = res.Value;
                    MatchCollection mcs = reg.Matches(res.Value);
                    if (mcs.Count > 0)
                    {
                        Match mh = mcs[mcs.Count - 1];
                        currentRes = currentRes.Remove(mh.Index + 1);
                    }
                    formula = formula.Insert(res.Key, currentRes + "+" + between.Value);
                }
                else
                {
                    // Without static_ the segment is replaced outright, so [电缆沟水平]DGSP becomes
                    // [电缆沟水平]15.
                    formula = formula.Insert(res.Key, "[电缆沟水平]" + between.Value);
                }
                if (!dbresult.ContainsKey(between.Key)) dbresult.Add(between.Key, new List<DBResult>());
                List<DBResult> result = dbresult[between.Key];
                var ks = new DBResult { DocumentName = buf, state = DBResultState.macthSucceed, Handles = between.Handles, Result = between.Value };
                result.Add(ks);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 跨楼层添加电井
        /// </summary>
        /// <param name="between"></param>
        /// <param name="dbresult"></param>
        /// <param name="static_"></param>
        /// <param name="formula"></param>
        /// <returns></returns>
        public static bool AddWell(DetectedKeyValue between, Dictionary<string, List<DBResult>> dbresult, bool static_, ref string formula)
        {
            // Exactly one 电井水平 segment is required, which is why SetCalc calls this on each half
            // of a cross-floor formula rather than on the whole text.
            Dictionary<int, string> dict = PBFunc.GetFormatValue(formula, "电井水平");
            if (dict.Count != 1) return false;
            var res = dict.FirstOrDefault();
            formula = formula.Remove(res.Key, res.Value.Length);
            if (static_)
            {
                string currentRes = res.Value;
                MatchCollection mcs = reg.Matches(res.Value);
                if (mcs.Count > 0)
                {
                    //正则匹配数据
                    Match mh = mcs[mcs.Count - 1];
                    currentRes = currentRes.Remove(mh.Index + 1);
                }
                formula = formula.Insert(res.Key, currentRes + "+" + between.Value);
            }
            else
            {
                // The @_@ placeholder is replaced, so [电井水平]@_@ becomes [电井水平]2.5, and the later
                // removal of [电井水平]@_@+ no longer matches it.
                formula = formula.Insert(res.Key, "[电井水平]" + between.Value);
            }
            // As with the other helpers, one DBResult per call is added under the well's key.
            if (!dbresult.ContainsKey(between.Key)) dbresult.Add(between.Key, new List<DBResult>());
            List<DBResult> result = dbresult[between.Key];
            var ks = new DBResult { DocumentName = buf, state = DBResultState.macthSucceed, Handles = between.Handles, Result = between.Value };
            result.Add(ks);
            return true;
        }
        /// <summary>
        /// 根据识别到的引下引上类型返回出对应的数据
        /// </summary>
        /// <param name="hasH"></param>
        /// <param name="dic"></param>
        /// <param name="dbresult"></param>
        /// <param name="pos"></param>
        /// <param name="formula"></param>
        /// <returns></returns>
        public static void Getkey(bool hasH, Dictionary<string, List<string>> dic, Dictionary<string, List<DBResult>> dbresult, string pos, ref string formula)
        {
            // key stays empty when none of the listed markers occurs, and it is still passed on to
            // GetHeightValue and setKey.
            string key = "";
            //判断是否引上(最终)
            string[] arrs = { "[引下到开关]", "[引下到插座]", "[引上到插座]", "[引下到引导灯]", "[引上到弱电箱]", "[引下到弱电箱]", "[引下到设备]", "[引下到电机]", "[引下到风机]", "[引下到泵]", "[引下到卷帘门]", "[引上到电机]", "[引上到设备]", "[引上到风机]", "[引上到泵]", "[引上到卷帘门]", "[引下到按钮]", "[引上到插座]", "[引上到按钮]", "[垂直引下]", "[垂直引上]" };
            //循环选择当前匹配
            for (int i = 0; i < arrs.Length; i++)
            {
                //获取当前索引的结果
                string ar = arrs[i];
                // The first marker in array order that appears wins: a formula containing both
                // [引下到设备] and [垂直引下] uses [引下到设备].
                if (formula.IndexOf(ar) > -1)
                {
                    //记录下来
                    key = ar;
                    break;
                }
            }
            //找到出现的位置
            string height = GetHeightValue(dic, dbresult, pos, key);
            //添加入计算式
            setKey(hasH, height, key, ref formula);
        }
        /// <summary>
        /// 引上/引下的垂直高度：dic以设备距地高度为键、设备图块句柄为值，引下每个设备计(层高pos-距地高度)，引上计距地高度；
        /// 结果连同句柄记入dbresult的key项
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="dbresult"></param>
        /// <param name="pos">层高</param>
        /// <param name="key">引上或引下的标记</param>
        /// <returns>高度计算式,如(3.5-1.3)*2+0.3</returns>
        private static string GetHeightValue(Dictionary<string, List<string>> dic, Dictionary<string, List<DBResult>> dbresult, string pos, string key)
        {
            bool down = key.Contains("引下");
            if (key.Length == 0 || down && string.IsNullOrEmpty(pos)) return "";
            List<string> parts = new List<string>();
            List<string> handles = new List<string>();
            foreach (var item in dic)
            {
                int count = item.Value.Distinct().Count();
                if (count == 0) continue;
                string height = down ? string.Format("({0}-{1})", pos, item.Key) : item.Key;
                parts.Add(count > 1 ? height + "*" + count : height);
                handles.AddRange(item.Value.Distinct());
            }
            string value = string.Join("+", parts);
            if (!dbresult.ContainsKey(key)) dbresult.Add(key, new List<DBResult>());
            dbresult[key].Add(new DBResult { DocumentName = buf, state = DBResultState.macthSucceed, Handles = handles, Result = value });
            return value;
        }
        /// <summary>
        /// 添加总引上及引下高度
        /// </summary>
        /// <param name="vd"></param>
        /// <param name="height"></param>
        /// <param name="end"></param>
        /// <param name="formula"></param>
        private static void setKey(bool vd, string height, string end, ref string formula)
        {
            // Nothing is written when the height text is empty or the marker is absent.
            if (string.IsNullOrEmpty(height) ||
                formula.IndexOf(end) <= -1) return;
            //获取该 引上/引下 的位置
            Dictionary<int, string> dic_k_v = PBFunc.GetFormatValue(formula, end);
            // The marker must occur exactly once; with two or more occurrences the formula is left
            // as it is.
            if (dic_k_v.Count != 1) return;
            // The old segment is removed, and the new text is inserted at the same start position.
            string temp = formula;
            //移除旧值
            formula = temp.Remove(dic_k_v.FirstOrDefault().Key, dic_k_v.FirstOrDefault().Value.Length);
            // With vd the height is appended to the old segment. Without it the whole segment
            // becomes the marker plus the height, so [垂直引下]@ becomes [垂直引下]3.
            if (vd)
            {
                string k_v = dic_k_v.FirstOrDefault().Value;
                bool ish = false;
                //以 ],+,-,*,/ 结尾时直接拼接
                var lastKey = k_v.Substring(k_v.Length - 1, 1);
                // A segment ending in ], +, -, * or / already expects an operand, so the height is
                // joined directly: [垂直引下] gives [垂直引下]3. [引下到设备]TH gives [引下到设备]TH+3.
                if (lastKey == @"]" || lastKey == @"+" || lastKey == @"-" || lastKey == @"*" || lastKey == @"/")
                {
                    ish = true;
                }
                if (ish)
                {
                    formula = formula.Insert(dic_k_v.FirstOrDefault().Key, k_v + height);
                }
                else
                {
                    //添加新值 通过 +
                    formula = formula.Insert(dic_k_v.FirstOrDefault().Key, k_v + "+" + height);
                }
            }
            else
            {
                formula = formula.Insert(dic_k_v.FirstOrDefault().Key, end + height);
            }
        }
    }
}
