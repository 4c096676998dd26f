/*
 * Totals ventilation and smoke-exhaust items into quota result entries and adds a wall-grooving
 * entry for concealed conduit. SumWind first builds the matching patterns through InitWindRegexs,
 * then filters, sorts and groups the drawing items by material plus specification name, summing
 * each group's quantity. Each group is then sent to the valve, duct or other-item routine, chosen
 * in that order by regex match and duct-material lookup. All routines append to one shared results
 * list, and SumResultModel entries already in it are reused, so items with the same code or name
 * pile into one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Data;
using static ALRELIN._0._1.WaterModel;
using Jalrelio;
using Transfer;
using NPOI.XSSF.UserModel;
using EnumCollection;

namespace ALRELIN._0._1
{
    public partial class DefineForm
    {
        /// <summary>
        /// 风管规格正则表达式
        /// </summary>
        public Regex reg_WindPipeSpecific
        {
            // Assigning it stores the regex in windPipeSpecificRegex.
            get { return windPipeSpecificRegex; }
            set { windPipeSpecificRegex = value; }
        }

        /// <summary>
        /// 全水开槽
        /// </summary>
        private void SumKaiCao(List<SumResultModel> results, string pipeName, string calc, string scale, int multiple, Sign sign, string systemID, string projectID, string dataID)
        {
            // Concealed ("暗配") pipes whose sign fails the 半开槽 check get their sign rewritten
            // before the guard below, so only signs that pass that check go on to add a grooving
            // quantity.
            if (pipeName.Contains("暗配") && !sign.HasSign(Sign.半开槽)) sign = Sign.此项不计;
            if (!sign.HasSign(Sign.半开槽)) return;

            // Only the "走配管部分" fragments of the calc text are used, keyed by an int that the
            // removal loop below treats as a character position.
            Dictionary<int, string> dic = calc.GetFormatValue("走配管部分");
            if (dic.Count == 0) return;
            string newcalc = "";
            foreach (KeyValuePair<int, string> item in dic)
            {
                // Fragments are joined with '+', and Trim then drops the stray leading or trailing
                // '+'; e.g. "3.2" and "(1.5+2)" give "3.2+(1.5+2)".
                newcalc += (item.Value + "+");
            }
            newcalc = newcalc.Trim('+');
            //根据计算编号 收集系统集合
            SumResultModel model = results.Find(pre => pre.CalcOrder == "213");
            if (null == model)
            {
                //添加系统
                model = new SumResultModel(systemID, projectID, null, "213", "", "开槽", "电气", "", sign);
                results.Add(model);
            }
            //1取出半开槽的配管水平，只剩立管
            if (sign.HasSign(Sign.半开槽))
            {
                // Removes every "配管水平" (horizontal conduit) fragment one at a time, leaving only
                // the riser terms; the break stops the loop when the label text is present but
                // GetFormatValue no longer returns a match.
                while (newcalc.Contains("配管水平"))
                {
                    Dictionary<int, string> outdic = newcalc.GetFormatValue("配管水平");
                    if (outdic.Count > 0)
                    {
                        newcalc = newcalc.Remove(outdic.FirstOrDefault().Key, outdic.FirstOrDefault().Value.Length);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            string newcalc_temp;
            // Repeats the cleanup until a pass changes nothing, because one removal can expose
            // another; e.g. "2+(+3+)" becomes "2+(3)" on the first pass, and the second pass
            // leaves it unchanged.
            while (true)
            {
                newcalc_temp = newcalc.Replace("+)", ")").Replace("()", "").Replace("-)", ")").Replace("(+", "(").Replace("(-", "(").Replace("++", "+");
                if (newcalc == newcalc_temp)
                {
                    break;
                }
                newcalc = newcalc_temp;
            }


            List<SumResultBaseModel> list = model.Results;
            // Each call adds one term holding this row's single data ID, its scale and its
            // multiple as text.
            SumResultBaseModel baseModel = new SumResultBaseModel(new List<string>() { dataID }, newcalc, scale, multiple.ToString());
            list.Add(baseModel);
        }

        /// <summary>
        /// 初始化暖通部分的正则表达式
        /// </summary>
        private void InitWindRegexs(string province, string fileversion)
        {
            //通风部分匹配阀门的正则表达式
            string[] filterChs = new string[]
            {
                "静压箱","微穿孔板消声器","复合阻抗消声器","消声弯头",
                "70℃防火阀","150℃防火阀","280℃防火阀",
                "70℃电动防火阀","150℃电动防火阀","280℃电动防火阀","风管止回阀","对开式多叶调节阀","排烟防火阀",
                "70℃电动调节阀","280℃电动调节阀","电动双位调节风口风阀","电动多叶调节阀","电动防烟防火阀",
                "手\\(电\\)动密闭阀","定风量阀","插板阀","蝶阀","余压阀",
                 "单层百叶风口", "双层百叶风口", "防雨百叶风口", "垂直百叶风口","多叶排烟口","多叶送风口",
                 "方形散流器","圆形散流器","侧球形喷口","旋流风口","筒形喷口","导流叶片","防虫网"
            };
            // Leftmost match wins, so the first valve or vent name found in an item name picks the
            // valve path in SumWind; the parentheses in "手(电)动密闭阀" are escaped so they match
            // literally.
            reg_WindValve = new Regex(@"(" + string.Join("|", filterChs) + ")");
            //通风部分的风管材质
            windpipelist = new List<string>();

            List<string> list = new List<string>();
            // Collects the names of every "风管" material under the "通风排烟" system, and the loop
            // below copies them into windpipelist without duplicates, in first-seen order.
            foreach (var item in alltexturelist.Where(pre => pre.systemName == "通风排烟" && pre.textureType == "风管"))
            {
                list.Add(item.name);
            }
            foreach (string itemname in list)
            {
                foreach (var item in alltexturelist.Where(pre => pre.systemName == "通风排烟" && pre.textureType == "风管" && pre.name == itemname))
                {
                    if (!windpipelist.Exists(pre => pre == item.name))
                    {
                        windpipelist.Add(item.name);
                    }
                }
            }

            //通风部分阀门的规格正则表达式
            reg_WindValveSpecific = new Regex(@"(\d+)\s*\*\s*(\d+)\s*L\s*=\s*(\d+)|(\d+)\s*×\s*(\d+)\s*L\s*=\s*(\d+)|(\d+)\s*x\s*(\d+)\s*L\s*=\s*(\d+)|(\d+)\s*\*\s*(\d+)|(\d+)\s*x\s*(\d+)|(\d+)\s*×\s*(\d+)|D\s*(\d+)", RegexOptions.IgnoreCase);
            // Matches a duct size written as width, a separator (*, X, x or ×) and height, or as
            // D, φ or ∅ followed by 2–5 digits.
            reg_WindPipeSpecific = new Regex(@"(\d+\s*(\*|X|x|×)\s*\d+)|((D|φ|∅)\s*[0-9]{2,5})");

            // Picks out the first run of 2 to 5 digits, such as 630 in "630×320".
            reg_Num = new Regex(@"[0-9]{2,5}");
        }

        /// <summary>
        /// 能被通风导入表格选中的项；其余通风排烟的项（如附属工程的系统调试）按材质规格合计
        /// </summary>
        internal static bool IsWindImported(WaterModel predicate)
        {
            return predicate.EleWaterType == "通风排烟"
            && (predicate.TextureType.Contains("风管")
           || predicate.TextureType.Contains("风口")
           || predicate.TextureType.Contains("风盘")
           || predicate.TextureType.Contains("风机")
           || predicate.TextureType.Contains("阀") || predicate.TextureType.Contains("导流叶片"));
        }

        /// <summary>
        /// 计算通风部分
        /// </summary>
        public List<SumResultModel> SumWind(WaterModel[] list, SystemModel model)
        {

            #region 确定定额的选择
            // The quota year is "20" followed by the dictionary value; e.g. "18" gives fileversion
            // "2018". Together with the fixed province it picks the width table further down.
            DictionaryModel dict = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            string province = "鄂";
            string fileversion = "20" + dict.value.Decimal().ToString();//默认是20+18=2018年
            #endregion
            // The regexes and windpipelist are rebuilt on every call, before the null check, so
            // they are set even when null is returned.
            InitWindRegexs(province, fileversion);

            // A null input returns null, not an empty list.
            if (list == null) return null;

            List<WaterModel> groupby = new List<WaterModel>();
            //先过滤出能被通风导入表格选中的项,通风并为一个系统 排烟并为一个系统
            var newlist = list.Clone() as WaterModel[];
            newlist = newlist.Where(IsWindImported).ToArray();

            var aftergroupby = newlist.OrderBy(predicate => int.Parse(predicate.OrderID.Split('.')[3]))
                .OrderBy(predicate => int.Parse(predicate.OrderID.Split('.')[2])).OrderBy(predicate => int.Parse(predicate.OrderID.Split('.')[1])).OrderBy(predicate => int.Parse(predicate.OrderID.Split('.')[0])).ToArray();

            #region
            //单纯按照规格名称labelname分组,文本，规格，计算信息也不要管了
            for (int i = 0; i < aftergroupby.Length; i++)
            {
                //判断是否含有&符号
                WaterModel uptextmodel = null;
                List<string> extItems = new List<string>();
                //有的话 就得把材质区分
                if (aftergroupby[i].SpecificationsName.IndexOf('&') > -1)
                {
                    // A specification such as "T:A&B" is split into one group key per material, "T
                    // A" and "T B". Without a ':', t1 and t2 are both the whole name.
                    string t1 = aftergroupby[i].SpecificationsName.Split(':').FirstOrDefault();
                    string t2 = aftergroupby[i].SpecificationsName.Split(':').LastOrDefault();
                    char[] chars = new char[1] { '&' };
                    foreach (string its in t2.Split(chars))
                    {
                        extItems.Add(string.Format("{0} {1}", t1, its));
                    }
                }
                else
                {
                    extItems.Add(string.Format("{0} {1}", aftergroupby[i].TextureName, aftergroupby[i].SpecificationsName));
                }

                foreach (var extItem in extItems)
                {
                    Func<WaterModel, bool> func = null;
                    #region
                    WaterModel summodel = new WaterModel()
                    {
                        ExtName = extItem
                    };

                    string calc = string.Empty;
                    List<string> L_Calc = new List<string>();
                    List<string> dataIDs = new List<string>();
                    // Gathers every filtered item whose trimmed material and specification, joined
                    // by a space, equal the group key, so one key sums all its rows.
                    foreach (WaterModel item in newlist.Where(predicate => (predicate.TextureName.Trim() + " " + predicate.SpecificationsName.Trim()) == summodel.ExtName))
                    {
                        // ExtCalc is preferred over calc. A term is added only when Multiple is
                        // set, but the item's ID is recorded in either case.
                        if (!string.IsNullOrEmpty(item.ExtCalc.Trim()))
                        {
                            if (!string.IsNullOrEmpty(item.Multiple)) L_Calc.Add(string.Format("({0})*({1})", item.ExtCalc, item.Multiple));
                        }
                        else if (!string.IsNullOrEmpty(item.calc.Trim()))
                        {
                            if (!string.IsNullOrEmpty(item.Multiple)) L_Calc.Add(string.Format("({0})*({1})", item.calc, item.Multiple));
                        }
                        dataIDs.Add(item.ID);
                    }
                    bool isSuccess = false;
                    calc = string.Join("+", L_Calc);
                    // The terms are summed as one expression, e.g. "(2+3)*(2)+(4)*(1)" evaluates
                    // to 14. When there are no terms the result is "0"; when evaluation fails it
                    // is "计算错误".
                    string outstr = Calculator.Calculator.GetCalc(calc, ref isSuccess);
                    if (!isSuccess && string.IsNullOrEmpty(string.Join("+", L_Calc))) calc = "0";
                    else if (!isSuccess)
                        calc = "计算错误";
                    else
                        calc = outstr;

                    if (func == null) func = predicate => predicate.ExtName == summodel.ExtName;
                    // Groups are keyed by ExtName. The first occurrence takes its project, system
                    // and IDs from the current sorted item, and Remark keeps the sign's name so
                    // the Calc routines can parse it back.
                    WaterModel temp = groupby.FirstOrDefault(func);
                    if (temp == null)
                    {
                        groupby.Add(new WaterModel
                        {
                            datasourceids = dataIDs,
                            ExtName = summodel.ExtName,//材质名称
                            ExtCalc = calc,
                            ProjectID = aftergroupby[i].ProjectID,
                            SystemID = aftergroupby[i].SystemID,
                            TextureID = aftergroupby[i].TextureID,
                            SpecificationsID = aftergroupby[i].SpecificationsID,
                            oprationType = isSuccess ? "Success" : "Error",
                            Remark = aftergroupby[i].sign.ToString()
                        });
                    }
                    // A later row of the same key gathered the same rows, which its group already
                    // holds.
                    #endregion
                }
            }
            #endregion
            // The thickness table is looked up by the current SQLite database path.
            WindTable table = StaticHelper.WindTabledics[SqliteHelper.Instance.path];
            if (table == null)
                throw new Exception("未获取到风管壁厚表");

            //判断通风管道宽度是否在表里
            WindSystemWidthTable widthTable = table.dt_SystemWidths.FirstOrDefault(predicate => predicate.year.ToString() == fileversion && predicate.area == province);
            List<SumResultModel> results = new List<SumResultModel>();
            // The locals are named the other way round from their contents: dt_widths holds
            // dt_Code rows, and dt_code holds the province/year width rows or, when there are
            // none, the basic width rows. CalcWindPipe takes them in that order, so its dt_width
            // parameter gets the width rows.
            var dt_widths = table.dt_Code.AsEnumerable().ToList();
            List<DataRow> dt_code = null;
            if (widthTable != null)
                dt_code = widthTable.dt_Width.AsEnumerable().ToList();
            else
                dt_code = table.dt_BasicWidth.AsEnumerable().ToList();
            foreach (var summodel in groupby)
            {
                // Valve or vent names are tested first. Next comes the first known duct material
                // contained in the name. Anything else falls to CalcWindOther with a null
                // material.
                string texture_temp = reg_WindValve.Match(summodel.ExtName).Value;
                if (!string.IsNullOrEmpty(texture_temp))
                {
                    #region 计算阀门部分


                    CalcWindValve(results, null, summodel.ExtName, texture_temp, summodel.ExtCalc, "1", summodel.Remark, summodel.SystemID, summodel.ProjectID, summodel.TextureID, summodel.SpecificationsID, summodel.datasourceids);
                    #endregion
                }
                else
                {
                    //判断风管的材质名称
                    string wind = windpipelist.FirstOrDefault(pre => summodel.ExtName.Contains(pre));
                    if (!string.IsNullOrEmpty(wind))
                    {
                        #region 计算风管部分
                        CalcWindPipe(province, fileversion, results, dt_code, dt_widths, summodel.ExtName, wind, summodel.ExtCalc, "1", summodel.Remark, summodel.SystemID, summodel.ProjectID, summodel.TextureID, summodel.SpecificationsID, summodel.datasourceids);
                        #endregion

                    }
                    else
                    {
                        #region 计算其他通用部分
                        CalcWindOther(results, "通风排烟", summodel.ExtName, wind, summodel.ExtCalc, "1", summodel.Remark, summodel.SystemID, summodel.ProjectID, summodel.TextureID, summodel.SpecificationsID, summodel.datasourceids);
                        #endregion
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// GetWindPipeCodeAndName returns a factor and sets the quota code and display name. The
        /// group's quantity becomes "(calc)*factor", e.g. calc 12.5 with factor 1.2 gives
        /// "(12.5)*1.2".
        /// </summary>
        private void CalcWindPipe(string province, string fileversion, List<SumResultModel> results, List<DataRow> dt_width, List<DataRow> dt_code, string name, string texture, string calc, string scale, string mark, string systemID, string projectID, string textureID, string specificID, List<string> dataIDs)
        {
            string code = string.Empty;
            string newname = string.Empty;
            double length = GetWindPipeCodeAndName(province, fileversion, name, texture, dt_width, dt_code, true, ref code, ref newname);

            // A result entry is reused when its CalcOrder equals the quota code, and is otherwise
            // created with "101". The sign comes from Enum.Parse of the Remark text written in
            // SumWind.
            SumResultModel result = results.Find(pre => pre.CalcOrder == code);
            bool isExit = result != null;
            if (!isExit)
            {
                //添加系统
                result = new SumResultModel(systemID, projectID, null, "101", code, newname, "", "", (Sign)Enum.Parse(typeof(Sign), mark));
                results.Add(result);
            }
            List<SumResultBaseModel> baselist = result.Results;
            SumResultBaseModel basemodel = new SumResultBaseModel(dataIDs, string.Format("({0})*{1}", calc, length), scale, "1");
            baselist.Add(basemodel);
        }

        private void CalcWindValve(List<SumResultModel> results, DataTable codeTable, string name, string texture, string calc, string scale, string mark, string systemID, string projectID, string textureID, string specificID, List<string> dataIDs)
        {
            string code = "";
            //取出定额编号
            string ys = "";
            // GetWindValveCode sets the quota code and the ys text and may rewrite calc through
            // its ref parameter. For guide vanes the entry is named by the matched valve text
            // alone.
            GetWindValveCode(name, texture, ref calc, ref code, ref ys);
            if (new string[] { "导流叶片" }.Contains(texture)) name = texture;
            //根据计算编号 收集系统集合
            SumResultModel result = results.Find(pre => pre.CalcOrder == code);
            bool isExit = result != null;
            if (!isExit)
            {
                //添加系统
                result = new SumResultModel(systemID, projectID, null, "102", code, name, "", ys, (Sign)Enum.Parse(typeof(Sign), mark));
                results.Add(result);
            }
            List<SumResultBaseModel> baselist = result.Results;
            SumResultBaseModel basemodel = new SumResultBaseModel(dataIDs, calc, scale, "1");
            baselist.Add(basemodel);
        }

        private void CalcWindOther(List<SumResultModel> results, string systemType, string name, string texture, string calc, string scale, string mark, string systemID, string projectID, string textureID, string specificID, List<string> dataIDs)
        {
            var temp = new { name };
            //取出定额编号
            string code = "";

            // All flexible joints go into one entry named "软接头". GetOtherCode returns a factor
            // (0.3 is passed in) and receives true only when that entry is being created. Each
            // term is "factor*(calc)".
            if (name.Contains("软接头"))
            {
                SumResultModel sumservice = results.Find(pre => pre.Name == "软接头");
                double outlength = 1;
                if (null == sumservice)
                {
                    outlength = GetOtherCode(temp.name, 0.3, true, ref code);
                    //添加系统
                    sumservice = new SumResultModel(systemID, projectID, null, "100", code, "软接头", "通风", "", (Sign)Enum.Parse(typeof(Sign), mark));
                    results.Add(sumservice);
                }
                else
                {
                    outlength = GetOtherCode(temp.name, 0.3, false, ref code);
                }
                sumservice.Results.Add(new SumResultBaseModel(dataIDs, string.Format("{0}*({1})", outlength, calc), scale, "1"));
                return;
            }

            //根据计算编号 收集系统集合
            SumResultModel result = results.Find(predicate => predicate.Name == temp.name);
            if (result == null)
            {
                GetOtherCode(systemType, textureID, specificID, ref code);
                //添加系统
                result = new SumResultModel(systemID, projectID, null, "103", code, temp.name, "通风", "", (Sign)Enum.Parse(typeof(Sign), mark));
                results.Add(result);
            }
            List<SumResultBaseModel> baselist = result.Results;
            SumResultBaseModel basemodel = new SumResultBaseModel(dataIDs, calc, scale, "1");
            baselist.Add(basemodel);
        }
    }
}
