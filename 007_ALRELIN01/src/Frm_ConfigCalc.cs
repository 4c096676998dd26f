/*
 * Builds tabbed grids of quantity rows per system, spreads the gap between a typed target and the
 * current total across rows that are not locked, and saves each row's adjusted formula.
 * GetShowTupleDics_Wind and GetShowTupleDics_Electrical turn the grouped entries in tuplelist into
 * DataTables keyed by joined system IDs. InitUI shows each table in a grid and pairs it with a
 * bound target TextBox that shares its GUID suffix. Editing a difference cell, or clearing it with
 * Backspace or Delete, locks that row; dgv_CellEndEdit then finds the paired DataBindingModel and
 * calls the system's CalcDiffrent_ method, which removes the locked rows' share and divides the
 * rest evenly among unlocked rows. bt_Save_Click finally collects every adjusted formula by model
 * ID.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Calculator;

namespace ALRELIN._0._1
{
    public partial class Frm_ConfigCalc : Form
    {
        #region //实例化
        /// <summary>
        /// Private, so the form can only be created from code within this class; the designer
        /// controls exist once InitializeComponent returns, before StaticHelper.ApplyNightMode receives the
        /// form.
        /// </summary>
        private Frm_ConfigCalc()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
        }
        /// <summary>
        /// tuplelist: per summary row its name, data type, quantity difference, confirmed quantity,
        /// data-source IDs and sum results.
        /// </summary>
        public Frm_ConfigCalc(List<Tuple<string, string, double, double, List<string>, List<SumResultModel>>> tuplelist) : this()
        {
            this.tuplelist = tuplelist;
        }
        /// <summary>
        /// Reads the systems, projects, materials and specifications the builders look up, then
        /// shows the ventilation/water and the electrical tables.
        /// </summary>
        private void Frm_ConfigCalc_Load(object sender, EventArgs e)
        {
            allsystemlist = BllInstance.Systembll.GetSet();
            allprojectlist = BllInstance.Projectbll.GetSet();
            alltexturelist = BllInstance.Texturebll.GetSet(null) as List<TextureModel>;
            allspecificationslist = BllInstance.Specificationsbll.GetSet() as List<SpecificationsModel>;
            InitUI(GetShowTupleDics_Wind());
            InitUI(GetShowTupleDics_Electrical());
            SetCss(dgvs.Select(dgv => dgv.Name).ToArray());
        }
        #endregion
        #region //变量及属性
        /// <summary>
        /// Grouped source entries: Item1 is the tab title, Item2 a type tag the builders filter on
        /// ("WindModel" or "ElectricModel"), Item3 the amount spread over the rows when a table is
        /// first built, Item5 the water-model IDs of a wind group and Item6 the summary results of
        /// an electrical group.
        /// </summary>
        private List<Tuple<string, string, double, double, List<string>, List<SumResultModel>>> tuplelist;
        List<string> datatypelist = new List<string>();
        /// <summary>
        /// Every grid InitUI creates is added here; bt_Save_Click walks only this list, so a grid
        /// missing from it is never saved.
        /// </summary>
        List<DataGridView> dgvs = new List<DataGridView>();
        List<SystemModel> allsystemlist = new List<SystemModel>();
        List<ProjectModel> allprojectlist = new List<ProjectModel>();
        /// <summary>
        /// Texture and specification lists are searched by ID for each wind row; GetWindSquare and
        /// GetWindDiffrentCalc read the texture's fields, so a row whose TextureID has no match
        /// here makes those calls throw.
        /// </summary>
        List<TextureModel> alltexturelist = new List<TextureModel>();
        List<SumResultBaseModel> sumresultbaselist = new List<SumResultBaseModel>();
        List<SpecificationsModel> allspecificationslist = new List<SpecificationsModel>();
        /// <summary>
        /// Per-grid display settings (Hide, Disable and ColumnsWidth lists) keyed by grid name; Add
        /// throws on a repeated name, which the GUID-based grid names avoid.
        /// </summary>
        Dictionary<string, Dictionary<string, object>> configdics = new Dictionary<string, Dictionary<string, object>>();
        private System.ComponentModel.IContainer components = null;
        private Button bt_Save;
        /// <summary>
        /// Host of the outer TabControl; once it exists, InitUI treats Controls[0] as that
        /// TabControl on later calls.
        /// </summary>
        private Panel panel1;
        #endregion
        #region //私有方法
        #region//风管壁厚计算
        /// <summary>
        /// 获取风管平米数
        /// </summary>
        /// <param name="texturemodel"></param>
        /// <param name="specificationsmodel"></param>
        /// <param name="calc"></param>
        /// <returns></returns>
        private double GetWindSquare(TextureModel texturemodel, SpecificationsModel specificationsmodel, string calc)
        {
            // Picks the area rule from the texture: duct textures use the specification's
            // dimensions, a 软接头 under 风口风阀 uses the same result scaled by 0.3, and any other
            // texture evaluates the formula as it is. GetWindDiffrentCalc applies the reverse step
            // for the soft joint, so the two stay inverse for that case.
            double addsquare = 0;
            if (texturemodel.textureType == "风管")
            {
                addsquare = GetWindSquare(specificationsmodel, calc);
            }
            else if (texturemodel.textureType == "风口风阀" && texturemodel.name == "软接头")
            {
                addsquare = GetWindSquare(specificationsmodel, calc);
                addsquare *= 0.3;
            }
            else
            {
                bool flag = false;
                // Other textures: the formula's own value is the quantity; double.Parse is applied
                // to whatever GetCalc returned, so a non-numeric result throws a FormatException.
                string result = Calculator.Calculator.GetCalc(calc, ref flag);
                if (flag && result.ToLower() != "true" && result.ToLower() != "false") addsquare = double.Parse(result);
                else addsquare = double.Parse(result);
            }
            return addsquare;
        }
        /// <summary>
        /// 获取风管平米数
        /// </summary>
        /// <param name="specificationsmodel"></param>
        /// <param name="calc"></param>
        /// <returns></returns>
        private double GetWindSquare(SpecificationsModel specificationsmodel, string calc)
        {
            // Dimensions come from runs of two to five digits in the specification name; single
            // digits are ignored and a run longer than five digits splits into several matches,
            // which changes the count tested below.
            Regex variableregex = new Regex("[0-9]{2,5}");
            bool flag = false;
            string result = string.Empty;
            double singlecalcback = 0;
            MatchCollection matchcollection_variable = variableregex.Matches(specificationsmodel.name);
            // One number d: the result is d*PI/1000 times the formula. Example: a name holding 200
            // and formula 3 give 200*PI/1000*3, about 1.885.
            if (matchcollection_variable.Count == 1)
            {
                result = Calculator.Calculator.GetCalc(string.Format("{0}*PI/1000*({1})", matchcollection_variable[0].Value, calc), ref flag);
                if (flag && result.ToLower() != "true" && result.ToLower() != "false") singlecalcback = double.Parse(result);
            }
            else if (matchcollection_variable.Count == 2)
            {
                // Two numbers a and b: (a+b)*2 times the formula, divided by 1000. Example: 500
                // and 250 with formula 4 give (500+250)*2*4/1000 = 6. Any other match count, or a
                // result that is not a number, leaves the return value at 0.
                string calcstring = string.Format("({0}+{1})*2*({2})/1000", matchcollection_variable[0].Value, matchcollection_variable[1].Value, calc);
                result = Calculator.Calculator.GetCalc(calcstring, ref flag);
                if (flag && result.ToLower() != "true" && result.ToLower() != "false") singlecalcback = double.Parse(result);
            }
            return singlecalcback;
        }
        /// <summary>
        /// 获取风管差量平米数
        /// </summary>
        /// <param name="texturemodel"></param>
        /// <param name="specificationsmodel"></param>
        /// <param name="calc"></param>
        /// <returns></returns>
        private double GetWindDiffrentCalc(TextureModel texturemodel, SpecificationsModel specificationsmodel, string calc)
        {
            // Inverse of the three-argument GetWindSquare: turns a quantity difference back into a
            // difference in the formula's own terms. Ducts go through the two-argument overload,
            // the soft joint divides by 0.3 where GetWindSquare multiplies, and other textures
            // evaluate the text directly and throw on a non-numeric result.
            double addsquare = 0;
            if (texturemodel.textureType == "风管")
            {
                addsquare = GetWindDiffrentCalc(specificationsmodel, calc);
            }
            else if (texturemodel.textureType == "风口风阀" && texturemodel.name == "软接头")
            {
                addsquare = GetWindDiffrentCalc(specificationsmodel, calc);
                addsquare /= 0.3;
            }
            else
            {
                bool flag = false;
                string result = Calculator.Calculator.GetCalc(calc, ref flag);
                if (flag && result.ToLower() != "true" && result.ToLower() != "false") addsquare = double.Parse(result);
                else addsquare = double.Parse(result);
            }
            return addsquare;
        }
        /// <summary>
        /// Inverse of the two-argument GetWindSquare: the formula difference that gives the
        /// quantity difference calc, d*PI/1000 per unit for a round duct of diameter d and
        /// (a+b)*2/1000 for a rectangular a×b one; 0 for other names.
        /// </summary>
        private double GetWindDiffrentCalc(SpecificationsModel specificationsmodel, string calc)
        {
            Regex variableregex = new Regex("[0-9]{2,5}");
            bool flag = false;
            string result = string.Empty;
            MatchCollection matchcollection_variable = variableregex.Matches(specificationsmodel.name);
            if (matchcollection_variable.Count == 1)
                result = Calculator.Calculator.GetCalc(string.Format("({0})/({1}*PI/1000)", calc, matchcollection_variable[0].Value), ref flag);
            else if (matchcollection_variable.Count == 2)
                result = Calculator.Calculator.GetCalc(string.Format("({0})*1000/(({1}+{2})*2)", calc, matchcollection_variable[0].Value, matchcollection_variable[1].Value), ref flag);
            if (flag && result.ToLower() != "true" && result.ToLower() != "false") return double.Parse(result);
            return 0;
        }
        #endregion
        #region//差量计算
        /// <summary>
        /// 电气差量调整: the electrical tables have the same 系数 and 原计算式 columns as the low-voltage
        /// ones and are spread the same way.
        /// </summary>
        private void CalcDiffrent_Electrical(DataBindingModel databindingmodel, DataGridView dgv)
        {
            CalcDiffrent_WeakCurrent(databindingmodel, dgv);
        }
        /// <summary>
        /// A new confirmed quantity typed for a grid spreads the difference over its unlocked rows.
        /// </summary>
        private void databindingmodel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var databindingmodel = sender as DataBindingModel;
            var dgv = dgvs.FirstOrDefault(predicate => predicate.Name == databindingmodel.dgvname);
            if (dgv == null) return;
            switch (databindingmodel.modeltype)
            {
                case "给排水": CalcDiffrent_Water(databindingmodel, dgv); break;
                case "通风排烟": CalcDiffrent_Wind(databindingmodel, dgv); break;
                case "电气": CalcDiffrent_Electrical(databindingmodel, dgv); break;
                case "弱电智能化": CalcDiffrent_WeakCurrent(databindingmodel, dgv); break;
                case "灯具": CalcDiffrent_Lamps(databindingmodel, dgv); break;
            }
        }
        /// <summary>
        /// Applies the display settings of the named grids: Hide columns are hidden, Disable ones
        /// read-only, ColumnsWidth ones get their width.
        /// </summary>
        private void SetCss(string[] dgvnames)
        {
            foreach (var dgv in dgvs.Where(predicate => dgvnames.Contains(predicate.Name)))
            {
                var config = configdics[dgv.Name];
                foreach (DataGridViewColumn column in dgv.Columns)
                {
                    if (config.ContainsKey("Hide") && (config["Hide"] as List<string>).Contains(column.Name)) column.Visible = false;
                    if (config.ContainsKey("Disable") && (config["Disable"] as List<string>).Contains(column.Name)) column.ReadOnly = true;
                    var widths = config.ContainsKey("ColumnsWidth") ? config["ColumnsWidth"] as Dictionary<string, int> : null;
                    if (widths != null && widths.ContainsKey(column.Name)) column.Width = widths[column.Name];
                }
            }
        }
        /// <summary>
        /// 给排水差量调整
        /// </summary>
        /// <param name="dgv"></param>
        private void CalcDiffrent_Water(DataBindingModel databindingmodel, DataGridView dgv)
        {
            // Water rows: the target minus the current sum minus the locked rows' contribution is
            // split evenly over unlocked rows, and each share is divided by that row's 倍数 so that
            // the added term times the multiple lands on the share.
            bool flag = false;
            DataTable dt = dgv.DataSource as DataTable;
            // With every row locked there is nothing to spread; returning here also keeps the
            // division by notLockCount below from dividing by zero.
            int notLockCount = dt.AsEnumerable().Count(predicate => !(bool)predicate["锁定差量"]);//未锁定
            if (notLockCount == 0) return;
            double checksum = 0;
            // Locked rows keep their 差量; their weighted amount 差量*倍数 is summed into checksum,
            // skipping rows where either cell is null, DBNull or empty.
            IEnumerator<DataRow> enumerator1 = dt.AsEnumerable().Where(predicate => (bool)predicate["锁定差量"]).GetEnumerator();
            try
            {
                while (enumerator1.MoveNext())
                {
                    DataRow dtrow = enumerator1.Current;
                    object pool = dtrow["差量"];
                    object magnification = dtrow["倍数"];
                    if (pool == null || pool == DBNull.Value || string.IsNullOrEmpty(pool.ToString())) { continue; }
                    if (magnification == null || magnification == DBNull.Value || string.IsNullOrEmpty(magnification.ToString())) { continue; }
                    string result = Calculator.Calculator.GetCalc(string.Format("({0})*({1})", pool, magnification), ref flag);
                    if (flag && result.ToLower() != "true" && result.ToLower() != "false") checksum += double.Parse(result.Trim());
                }
            }
            finally
            {
                if (enumerator1 != null) enumerator1.Dispose();
            }
            //锁定的总量-合计工程量-锁定后数据,除以没锁定的数据，获得值就是 每行需要增减的数据
            double pool2 = (databindingmodel.Configcalc - databindingmodel.Sum - checksum) / notLockCount;
            IEnumerator<DataRow> enumerator2 = dt.AsEnumerable().Where(predicate => !(bool)predicate["锁定差量"]).GetEnumerator();
            try
            {
                while (enumerator2.MoveNext())
                {
                    DataRow dtrow = enumerator2.Current;
                    object magnification = dtrow["倍数"];
                    // The share is rounded to two decimals before the division; a share of 5.00
                    // with 倍数 2 gives the row a 差量 of 2.5 and a formula ending in '+2.5'.
                    string result = Calculator.Calculator.GetCalc(string.Format("({0})/({1})", pool2.ToString("0.00"), magnification), ref flag);
                    if (flag && result.ToLower() != "true" && result.ToLower() != "false")
                    {
                        double singleCount = double.Parse(result.ToString().Trim());
                        dtrow["差量"] = singleCount;
                        // A zero difference leaves the formula as it is; a negative one is wrapped
                        // in parentheses, e.g. 'calc+(-2.5)', so the appended term stays one
                        // operand.
                        if (singleCount == 0)
                        {
                            dtrow["调整后计算式"] = dtrow["计算式"];
                        }
                        else
                        {
                            if (singleCount > 0)
                            {
                                dtrow["调整后计算式"] = string.Format("{0}+{1}", dtrow["计算式"], singleCount);
                            }
                            else if (singleCount < 0)
                            {
                                dtrow["调整后计算式"] = string.Format("{0}+({1})", dtrow["计算式"], singleCount);
                            }
                        }
                    }
                    else { dtrow["差量"] = 0; }
                    // After a failed evaluation 差量 becomes 0 but 调整后计算式 keeps its earlier value;
                    // the adjusted quantity is then recomputed from that formula times 倍数 and
                    // stored as the calculator's result text.
                    object tempResult = dtrow["调整后计算式"];
                    result = Calculator.Calculator.GetCalc(string.Format("({0})*({1})", tempResult, magnification), ref flag);
                    dtrow["调整后工程量"] = result;
                }
            }
            finally
            {
                if (enumerator2 != null) enumerator2.Dispose();
            }
        }
        /// <summary>
        /// 通风排烟差量调整
        /// </summary>
        /// <param name="dgv"></param>
        private void CalcDiffrent_Wind(DataBindingModel databindingmodel, DataGridView dgv)
        {
            // Same spreading as CalcDiffrent_Water, but on 汇总差量, the difference in quantity units,
            // which GetWindDiffrentCalc then turns into 计算式差量, the term actually appended to the
            // formula.
            bool flag = false;
            DataTable dt = dgv.DataSource as DataTable;
            int count = dt.AsEnumerable().Count(predicate => !(bool)predicate["锁定差量"]);
            if (count == 0) return;
            double checksum = 0;
            IEnumerator<DataRow> enumerator1 = dt.AsEnumerable().Where(predicate => (bool)predicate["锁定差量"]).GetEnumerator();
            try
            {
                while (enumerator1.MoveNext())
                {
                    DataRow dtrow = enumerator1.Current;
                    // Locked rows contribute 汇总差量*倍数; rows where either cell is empty are skipped.
                    object sumcount = dtrow["汇总差量"];
                    object magnification = dtrow["倍数"];
                    if (sumcount == null || sumcount == DBNull.Value || string.IsNullOrEmpty(sumcount.ToString())) { continue; }
                    if (magnification == null || magnification == DBNull.Value || string.IsNullOrEmpty(magnification.ToString())) { continue; }
                    string result = Calculator.Calculator.GetCalc(string.Format("({0})*({1})", sumcount, magnification), ref flag);
                    if (flag && result.ToLower() != "true" && result.ToLower() != "false") checksum += double.Parse(result.Trim());
                }
            }
            finally
            {
                if (enumerator1 != null) enumerator1.Dispose();
            }
            // Share per unlocked row; it is rounded to four decimals below, unlike the water and
            // low-voltage versions, which round to two.
            double calccount2 = (databindingmodel.Configcalc - databindingmodel.Sum - checksum) / count;
            IEnumerator<DataRow> enumerator2 = dt.AsEnumerable().Where(predicate => !(bool)predicate["锁定差量"]).GetEnumerator();
            try
            {
                while (enumerator2.MoveNext())
                {
                    DataRow dtrow = enumerator2.Current;
                    object magnification = dtrow["倍数"];
                    string result = Calculator.Calculator.GetCalc(string.Format("({0})/({1})", calccount2.ToString("0.0000"), magnification), ref flag);
                    // On a failed evaluation the row is reset: both differences become 0 and the
                    // adjusted formula goes back to 计算式.
                    if (flag && result.ToLower() != "true" && result.ToLower() != "false")
                    {
                        // Each row's model cell must hold a WaterModel whose texture and
                        // specification IDs are found in the lookup lists, since the lookups feed
                        // GetWindDiffrentCalc directly.
                        WaterModel watermodel = dtrow["model"] as WaterModel;
                        double singleCount = double.Parse(result.ToString().Trim());
                        dtrow["汇总差量"] = singleCount;
                        dtrow["计算式差量"] = GetWindDiffrentCalc(alltexturelist.FirstOrDefault(predicate => predicate.ID == watermodel.TextureID)
                            , allspecificationslist.FirstOrDefault(predicate => predicate.ID == watermodel.SpecificationsID)
                            , dtrow["汇总差量"].ToString());
                        // The sign test uses the formula difference rather than 汇总差量, because that
                        // is the term appended to the formula.
                        singleCount = double.Parse(dtrow["计算式差量"].ToString());
                        if (singleCount == 0)
                        {
                            dtrow["调整后计算式"] = dtrow["计算式"];
                        }
                        else
                        {
                            if (singleCount > 0)
                            {
                                dtrow["调整后计算式"] = string.Format("{0}+{1}", dtrow["计算式"], singleCount);
                            }
                            else if (singleCount < 0)
                            {
                                dtrow["调整后计算式"] = string.Format("{0}+({1})", dtrow["计算式"], singleCount);
                            }
                        }
                    }
                    else { dtrow["汇总差量"] = 0; dtrow["计算式差量"] = 0; dtrow["调整后计算式"] = dtrow["计算式"]; }
                    object tempResult = dtrow["调整后计算式"];
                    result = Calculator.Calculator.GetCalc(string.Format("({0})*({1})", tempResult, magnification), ref flag);
                    // 调整后工程量 holds the area of the adjusted formula, as GetShowTupleDics_Wind fills it.
                    WaterModel rowmodel = dtrow["model"] as WaterModel;
                    dtrow["调整后工程量"] = GetWindSquare(alltexturelist.FirstOrDefault(predicate => predicate.ID == rowmodel.TextureID)
                        , allspecificationslist.FirstOrDefault(predicate => predicate.ID == rowmodel.SpecificationsID)
                        , tempResult.ToString());
                }
            }
            finally
            {
                if (enumerator2 != null) enumerator2.Dispose();
            }
        }
        /// <summary>
        /// Low-voltage rows: the same spreading, but the weight comes from the 系数 column when the
        /// table has one and is 1 otherwise, and the extra term is spliced into 原计算式 when that
        /// column exists.
        /// </summary>
        private void CalcDiffrent_WeakCurrent(DataBindingModel databindingmodel, DataGridView dgv)
        {
            bool flag = false;
            DataTable dt = dgv.DataSource as DataTable;
            //获取未锁定的
            int count = dt.AsEnumerable().Count(predicate => !(bool)predicate["锁定差量"]);
            if (count == 0) return;
            double checksum = 0;
            IEnumerator<DataRow> enumerator1 = dt.AsEnumerable().Where(predicate => (bool)predicate["锁定差量"]).GetEnumerator();
            try
            {
                while (enumerator1.MoveNext())
                {
                    DataRow dtrow = enumerator1.Current;
                    object calc = dtrow["差量"];
                    // Tables without a 系数 column use the weight "1", so a locked row contributes
                    // its plain 差量.
                    object magnification = dt.Columns.Contains("系数") ? dtrow["系数"] : "1";
                    if (calc == null || calc == DBNull.Value || string.IsNullOrEmpty(calc.ToString())) { continue; }
                    if (magnification == null || magnification == DBNull.Value || string.IsNullOrEmpty(magnification.ToString())) { continue; }
                    string result = Calculator.Calculator.GetCalc(string.Format("({0})*({1})", calc, magnification), ref flag);
                    if (flag && result.ToLower() != "true" && result.ToLower() != "false") checksum += double.Parse(result.Trim());
                }
            }
            finally
            {
                if (enumerator1 != null) enumerator1.Dispose();
            }
            // Only the remainder is computed here; the division by count happens inside the loop,
            // where the result is rounded to two decimals.
            double calccount2 = (databindingmodel.Configcalc - databindingmodel.Sum) - checksum;
            IEnumerator<DataRow> enumerator2 = dt.AsEnumerable().Where(predicate => !(bool)predicate["锁定差量"]).GetEnumerator();
            try
            {
                while (enumerator2.MoveNext())
                {
                    DataRow dtrow = enumerator2.Current;
                    object magnification = dt.Columns.Contains("系数") ? dtrow["系数"] : "1";
                    string result = Calculator.Calculator.GetCalc(string.Format("({0})/({1})", (calccount2 / count).ToString("0.00"), magnification), ref flag);
                    if (flag && result.ToLower() != "true" && result.ToLower() != "false")
                    {
                        // Splice rule: when 原计算式 exists, the adjusted formula is 原计算式 with every
                        // occurrence of 计算式 replaced by '计算式+d'. Example: 原计算式 '(12+3)*2', 计算式
                        // '12+3' and d 1.5 give '(12+3+1.5)*2'. If 计算式 does not occur in it, 原计算式
                        // is kept unchanged.
                        string str = "";
                        if (dt.Columns.Contains("原计算式")) str = "原计算式";
                        else str = "计算式";
                        double singleCount = double.Parse(result.ToString().Trim());
                        dtrow["差量"] = singleCount;
                        // A zero share sets the adjusted formula to 计算式 alone, without the
                        // surrounding 原计算式.
                        if (singleCount == 0)
                        {
                            dtrow["调整后计算式"] = dtrow["计算式"];
                        }
                        else
                        {
                            if (singleCount > 0)
                            {
                                dtrow["调整后计算式"] = dtrow[str].ToString().Replace(dtrow["计算式"].ToString(), string.Format("{0}+{1}", dtrow["计算式"], singleCount));
                            }
                            else if (singleCount < 0)
                            {
                                dtrow["调整后计算式"] = dtrow[str].ToString().Replace(dtrow["计算式"].ToString(), string.Format("{0}+({1})", dtrow["计算式"], singleCount));
                            }
                        }
                    }
                    else { dtrow["差量"] = 0; }
                    object tempResult = dtrow["调整后计算式"];
                    // The adjusted quantity is the adjusted formula times the weight, stored as
                    // the calculator's result text whether or not the evaluation succeeded.
                    string reusltstring = string.Format("({0})*({1})", tempResult, magnification);
                    result = Calculator.Calculator.GetCalc(reusltstring, ref flag);
                    dtrow["调整后工程量"] = result;
                }
            }
            finally
            {
                if (enumerator2 != null) enumerator2.Dispose();
            }
            return;
        }
        /// <summary>
        /// Lamp rows: locked 差量 values are summed without any weight, and every unlocked row gets
        /// the same unrounded share.
        /// </summary>
        private void CalcDiffrent_Lamps(DataBindingModel databindingmodel, DataGridView dgv)
        {
            bool flag = false;
            DataTable dt = dgv.DataSource as DataTable;
            //获取未锁定的
            int count = dt.AsEnumerable().Count(predicate => !(bool)predicate["锁定差量"]);
            if (count == 0) return;
            double checksum = 0;
            IEnumerator<DataRow> enumerator1 = dt.AsEnumerable().Where(predicate => (bool)predicate["锁定差量"]).GetEnumerator();
            try
            {
                while (enumerator1.MoveNext())
                {
                    DataRow dtrow = enumerator1.Current;
                    object calc = dtrow["差量"];
                    if (calc == null || calc == DBNull.Value || string.IsNullOrEmpty(calc.ToString())) continue;
                    // Locked lamp differences bypass the calculator, so double.Parse throws on a
                    // 差量 that is not a plain number.
                    checksum += double.Parse(calc.ToString().Trim());
                }
            }
            finally
            {
                if (enumerator1 != null) enumerator1.Dispose();
            }
            // Example: target 50, sum 44, locked total 2 and 2 unlocked rows give (50-44-2)/2 = 2.
            double difference = (databindingmodel.Configcalc - databindingmodel.Sum - checksum) / count;
            IEnumerator<DataRow> enumerator2 = dt.AsEnumerable().Where(predicate => !(bool)predicate["锁定差量"]).GetEnumerator();
            try
            {
                while (enumerator2.MoveNext())
                {
                    DataRow dtrow = enumerator2.Current;
                    // The row's formula is evaluated and replaced by its value to two decimals, so
                    // the adjusted formula becomes a number plus the share, e.g. '12.50+2'; the
                    // original expression is not kept in it. If the formula cannot be evaluated,
                    // 差量 becomes 0 and the adjusted formula falls back to 计算式.
                    string result = Calculator.Calculator.GetCalc(string.Format("({0})", dtrow["计算式"]), ref flag);
                    if (flag && result.ToLower() != "true" && result.ToLower() != "false")
                    {
                        double singleCount = double.Parse(result);
                        dtrow["差量"] = difference;
                        if (difference == 0)
                        {
                            dtrow["调整后计算式"] = singleCount.ToString("0.00");
                        }
                        else
                        {
                            if (difference > 0)
                            {
                                dtrow["调整后计算式"] = string.Format("{0}+{1}", singleCount.ToString("0.00"), difference);
                            }
                            else if (difference < 0)
                            {
                                dtrow["调整后计算式"] = string.Format("{0}+({1})", singleCount.ToString("0.00"), difference);
                            }
                        }
                    }
                    else { dtrow["差量"] = 0; dtrow["调整后计算式"] = dtrow["计算式"]; }
                }
            }
            finally
            {
                if (enumerator2 != null) enumerator2.Dispose();
            }
            return;
        }
        #endregion
        #region//dataGridView事件
        /// <summary>
        /// Backspace or Delete zeroes every selected 差量 cell and locks its row, so the next spread
        /// treats that row as a fixed zero contribution; selected cells in other columns are left
        /// alone.
        /// </summary>
        private void dgv_KeyDown(Object sender, KeyEventArgs e)
        {
            DataGridView sdgv = sender as DataGridView;
            bool flag = false;
            //判断是不是退格键或者Delete键
            switch (e.KeyCode)
            {
                case Keys.Back:
                case Keys.Delete:
                    //循环当前选中的单元格，当当前选中单元格是差量，赋值为0，当前行的锁定差量设为true
                    foreach (DataGridViewCell cell in sdgv.SelectedCells)
                    {
                        if (sdgv.Columns.Contains("差量") && cell.ColumnIndex == sdgv.Columns["差量"].Index)
                        {
                            cell.Value = 0;
                            // Only rows that were not already locked set flag, so the edit cycle
                            // below is forced only when a lock state actually changes. The cast
                            // requires the lock cell to hold a bool.
                            if (!(bool)sdgv.Rows[cell.RowIndex].Cells["锁定差量"].Value)
                            {
                                flag = true;
                                sdgv.Rows[cell.RowIndex].Cells["锁定差量"].Value = true;
                            }
                        }
                    }
                    // BeginEdit followed by EndEdit puts the current cell through an edit cycle
                    // that commits the pending cell values, so the grid runs its end-edit handling
                    // for that cell.
                    if (flag)
                    {
                        //如果有锁定新单元格，刷新表单
                        sdgv.BeginEdit(true);
                        sdgv.EndEdit();
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Dispatches on the grid's Tag, the system type InitUI assigned. For a difference edit it
        /// locks the row, passes the typed text through the calculator, resets unparseable input to
        /// 0 and rebuilds that row's adjusted formula. It then finds the target TextBox and reruns
        /// the system's spread so that the unlocked rows absorb the change.
        /// </summary>
        private void dgv_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView sdgv = sender as DataGridView;
            switch (sdgv.Tag.ToString())
            {
                case "给排水":
                    int columnindex = sdgv.Columns["差量"].Index;
                    if (e.ColumnIndex == columnindex)
                    {
                        // Locking before the spread means CalcDiffrent_Water counts this row's new
                        // 差量 among the fixed rows.
                        sdgv.Rows[e.RowIndex].Cells["锁定差量"].Value = true;
                        DataTable dt = sdgv.DataSource as DataTable;
                        DataRow dr = dt.Rows[e.RowIndex];
                        Double checkresult = 0;
                        bool flag = false;
                        string result = Calculator.Calculator.GetCalc(string.Format("{0}", dr["差量"]), ref flag);
                        // A failed evaluation writes "0" back to the cell as well as using it as
                        // the difference.
                        if (!flag || result == null) dr["差量"] = result = "0";
                        checkresult += double.Parse(result);
                        if (checkresult == 0)
                        {
                            dr["调整后计算式"] = dr["计算式"];
                        }
                        else
                        {
                            if (checkresult > 0)
                            {
                                dr["调整后计算式"] = string.Format("{0}+{1}", dr["计算式"], checkresult.ToString("0.00"));
                            }
                            else if (checkresult < 0)
                            {
                                dr["调整后计算式"] = string.Format("{0}+({1})", dr["计算式"], checkresult.ToString("0.00"));
                            }
                        }
                        // For water the adjusted quantity here is the formula's own value without
                        // 倍数; CalcDiffrent_Water rewrites only unlocked rows, so this row keeps
                        // it.
                        result = Calculator.Calculator.GetCalc(string.Format("{0}", dr["调整后计算式"]), ref flag);
                        dr["调整后工程量"] = result;
                        // InitUI names the pair dgv_{guid} and txt_{guid}; a GUID holds only hex
                        // digits and dashes, so replacing "dgv" changes only the prefix. Find
                        // searches nested controls, and indexing [0] throws if no TextBox is
                        // found.
                        string txtname = sdgv.Name.Replace("dgv", "txt");
                        TextBox txt = this.Controls.Find(txtname, true)[0] as TextBox;
                        // The TextBox's Text binding source is the DataBindingModel holding the
                        // target and the current sum that the spread reads.
                        DataBindingModel databindingmodel = txt.DataBindings["Text"].DataSource as DataBindingModel;
                        CalcDiffrent_Water(databindingmodel, sdgv);
                    }
                    break;
                case "通风排烟":
                    // Wind rows keep two linked differences: editing 汇总差量 recomputes 计算式差量 through
                    // GetWindDiffrentCalc, editing 计算式差量 recomputes 汇总差量 through GetWindSquare,
                    // and an edit in any other column returns without locking.
                    DataTable dt_wind = sdgv.DataSource as DataTable;
                    DataRow dr_wind = dt_wind.Rows[e.RowIndex];
                    WaterModel watermodel = dr_wind["model"] as WaterModel;
                    if (e.ColumnIndex == sdgv.Columns["汇总差量"].Index)
                    {
                        dr_wind["计算式差量"] = GetWindDiffrentCalc(alltexturelist.FirstOrDefault(predicate => predicate.ID == watermodel.TextureID)
                        , allspecificationslist.FirstOrDefault(predicate => predicate.ID == watermodel.SpecificationsID)
                        , dr_wind["汇总差量"].ToString());
                    }
                    else if (e.ColumnIndex == sdgv.Columns["计算式差量"].Index)
                    {
                        dr_wind["汇总差量"] = GetWindSquare(alltexturelist.FirstOrDefault(predicate => predicate.ID == watermodel.TextureID)
                        , allspecificationslist.FirstOrDefault(predicate => predicate.ID == watermodel.SpecificationsID)
                        , dr_wind["计算式差量"].ToString());
                    }
                    else return;
                    sdgv.Rows[e.RowIndex].Cells["锁定差量"].Value = true;
                    DataTable dt2 = sdgv.DataSource as DataTable;
                    DataRow dr2 = dt2.Rows[e.RowIndex];
                    Double checkresult2 = 0;
                    bool flag2 = false;
                    // The adjusted formula is built from the evaluated 计算式差量 formatted to two
                    // decimals, and an unparseable value is reset to "0"; CalcDiffrent_Wind then
                    // redoes the unlocked rows.
                    string result2 = Calculator.Calculator.GetCalc(string.Format("{0}", dr2["计算式差量"]), ref flag2);
                    if (!flag2 || result2 == null) dr2["汇总差量"] = dr2["计算式差量"] = result2 = "0";
                    checkresult2 += double.Parse(result2);
                    if (checkresult2 == 0)
                    {
                        dr2["调整后计算式"] = dr2["计算式"];
                    }
                    else
                    {
                        if (checkresult2 > 0)
                        {
                            dr2["调整后计算式"] = string.Format("{0}+{1}", dr2["计算式"], checkresult2.ToString("0.00"));
                        }
                        else if (checkresult2 < 0)
                        {
                            dr2["调整后计算式"] = string.Format("{0}+({1})", dr2["计算式"], checkresult2.ToString("0.00"));
                        }
                    }
                    string txtname2 = sdgv.Name.Replace("dgv", "txt");
                    TextBox txt2 = this.Controls.Find(txtname2, true)[0] as TextBox;
                    DataBindingModel databindingmodel2 = txt2.DataBindings["Text"].DataSource as DataBindingModel;
                    CalcDiffrent_Wind(databindingmodel2, sdgv);
                    break;
                case "电气":
                    // Electrical rows splice the difference into 原计算式 in place of 计算式, the same
                    // rule as in GetShowTupleDics_Electrical, so the table must have that column;
                    // the spread is then delegated to CalcDiffrent_Electrical.
                    int columnindex_electrical = sdgv.Columns["差量"].Index;
                    if (e.ColumnIndex == columnindex_electrical)
                    {
                        sdgv.Rows[e.RowIndex].Cells["锁定差量"].Value = true;
                        DataTable dt = sdgv.DataSource as DataTable;
                        DataRow dr = dt.Rows[e.RowIndex];
                        Double checkresult = 0;
                        bool flag = false;
                        string result = Calculator.Calculator.GetCalc(string.Format("{0}", dr["差量"]), ref flag);
                        if (!flag || result == null) dr["差量"] = result = "0";
                        checkresult += double.Parse(result);
                        if (checkresult == 0)
                        {
                            dr["调整后计算式"] = dr["计算式"];
                        }
                        else
                        {
                            if (checkresult > 0)
                            {
                                dr["调整后计算式"] = dr["原计算式"].ToString().Replace(dr["计算式"].ToString(), string.Format("{0}+{1}", dr["计算式"], checkresult.ToString("0.00")));
                            }
                            else if (checkresult < 0)
                            {
                                dr["调整后计算式"] = dr["原计算式"].ToString().Replace(dr["计算式"].ToString(), string.Format("{0}+({1})", dr["计算式"], checkresult.ToString("0.00")));
                            }
                        }
                        result = Calculator.Calculator.GetCalc(string.Format("{0}", dr["调整后计算式"]), ref flag);
                        dr["调整后工程量"] = result;
                        string txtname = sdgv.Name.Replace("dgv", "txt");
                        TextBox txt = this.Controls.Find(txtname, true)[0] as TextBox;
                        DataBindingModel databindingmodel = txt.DataBindings["Text"].DataSource as DataBindingModel;
                        CalcDiffrent_Electrical(databindingmodel, sdgv);
                    }
                    break;
                case "弱电智能化":
                    // Unlike the water case, the parsed number replaces the typed text in 差量, and
                    // the splice into 原计算式 happens only when the table has that column.
                    int columnindex_weakcurrent = sdgv.Columns["差量"].Index;
                    if (e.ColumnIndex == columnindex_weakcurrent)
                    {
                        sdgv.Rows[e.RowIndex].Cells["锁定差量"].Value = true;
                        DataTable dt = sdgv.DataSource as DataTable;
                        DataRow dr = dt.Rows[e.RowIndex];
                        bool flag = false;
                        string result = Calculator.Calculator.GetCalc(string.Format("{0}", dr["差量"]), ref flag);
                        if (!flag || result == null) dr["差量"] = result = "0";
                        string str = "";
                        if (dt.Columns.Contains("原计算式")) str = "原计算式";
                        else str = "计算式";
                        double singleCount = double.Parse(result.ToString().Trim());
                        dr["差量"] = singleCount;
                        if (singleCount == 0)
                        {
                            dr["调整后计算式"] = dr["计算式"];
                        }
                        else
                        {
                            if (singleCount > 0)
                            {
                                dr["调整后计算式"] = dr[str].ToString().Replace(dr["计算式"].ToString(), string.Format("{0}+{1}", dr["计算式"], singleCount));
                            }
                            else if (singleCount < 0)
                            {
                                dr["调整后计算式"] = dr[str].ToString().Replace(dr["计算式"].ToString(), string.Format("{0}+({1})", dr["计算式"], singleCount));
                            }
                        }
                        result = Calculator.Calculator.GetCalc(string.Format("{0}", dr["调整后计算式"]), ref flag);
                        dr["调整后工程量"] = result;
                        string txtname = sdgv.Name.Replace("dgv", "txt");
                        TextBox txt = this.Controls.Find(txtname, true)[0] as TextBox;
                        DataBindingModel databindingmodel = txt.DataBindings["Text"].DataSource as DataBindingModel;
                        CalcDiffrent_WeakCurrent(databindingmodel, sdgv);
                    }
                    break;
                case "灯具":
                    int columnindex_lamps = sdgv.Columns["差量"].Index;
                    // Lamp edits append the typed difference, to two decimals, directly to 计算式
                    // before CalcDiffrent_Lamps redoes the unlocked rows.
                    if (e.ColumnIndex == columnindex_lamps)
                    {
                        sdgv.Rows[e.RowIndex].Cells["锁定差量"].Value = true;
                        DataTable dt = sdgv.DataSource as DataTable;
                        DataRow dr = dt.Rows[e.RowIndex];
                        Double checkresult = 0;
                        bool flag = false;
                        string result = Calculator.Calculator.GetCalc(string.Format("{0}", dr["差量"]), ref flag);
                        if (!flag || result == null) dr["差量"] = result = "0";
                        checkresult += double.Parse(result);

                        if (checkresult == 0)
                        {
                            dr["调整后计算式"] = dr["计算式"];
                        }
                        else
                        {
                            if (checkresult > 0)
                            {
                                dr["调整后计算式"] = string.Format("{0}+{1}", dr["计算式"], checkresult.ToString("0.00"));
                            }
                            else if (checkresult < 0)
                            {
                                dr["调整后计算式"] = string.Format("{0}+({1})", dr["计算式"], checkresult.ToString("0.00"));
                            }
                        }
                        result = Calculator.Calculator.GetCalc(string.Format("{0}", dr["调整后计算式"]), ref flag);
                        string txtname = sdgv.Name.Replace("dgv", "txt");
                        TextBox txt = this.Controls.Find(txtname, true)[0] as TextBox;
                        DataBindingModel databindingmodel = txt.DataBindings["Text"].DataSource as DataBindingModel;
                        CalcDiffrent_Lamps(databindingmodel, sdgv);
                    }
                    break;
                default:
                    break;
            }
            return;
        }
        #endregion
        #region//确认按钮事件
        /// <summary>
        /// Collects a pair of model ID and adjusted formula for every row in every grid, skipping
        /// rows with no adjusted formula, and passes the whole list to BllInstance.Summarybll.UpdateCalcsByIDs
        /// in one call. Each row's model cell must hold a BaseModel. Setting DialogResult to OK
        /// closes the form when it is shown as a modal dialog.
        /// </summary>
        private void bt_Save_Click(object sender, EventArgs e)
        {
            List<Tuple<string, string>> guidcalc = new List<Tuple<string, string>>();
            foreach (DataGridView dgv in dgvs)
            {
                DataTable dt = dgv.DataSource as DataTable;
                foreach (DataRow dr in dt.Rows)
                {
                    object calcobj = dr["调整后计算式"];
                    if (calcobj == null || calcobj == DBNull.Value) continue;
                    BaseModel model = dr["model"] as BaseModel;
                    guidcalc.Add(Tuple.Create(model.ID, calcobj.ToString()));
                }
            }
            BllInstance.Summarybll.UpdateCalcsByIDs(guidcalc);
            this.DialogResult = DialogResult.OK;
        }
        #endregion
        #endregion
        #region //可修改的方法
        /// <summary>
        /// 获取风管的分割后的数据(根据计算式进行判断，是否需要分成成多行)
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, List<Tuple<string, double, double, DataTable, Dictionary<string, object>>>> GetShowTupleDics_Wind()
        {
            // Builds one table per WindModel entry. A first pass adds one row per water-model ID,
            // with its area from GetWindSquare, and sums those areas into addpool; a second pass
            // fills in the even share and the derived formula difference. Tables are grouped under
            // a key made of the sorted, comma-joined system IDs of their rows.
            bool flag = false;
            // All water models are loaded once and searched in memory. Every ID in a tuple's Item5
            // must match a loaded model, and that model must match a project with the same system
            // and name.
            List<WaterModel> watermodels = BllInstance.Waterbll.GetSet();//将给排水的所有数据查询出来
            Dictionary<string, List<Tuple<string, double, double, DataTable, Dictionary<string, object>>>> showwatertupledics = new Dictionary<string, List<Tuple<string, double, double, DataTable, Dictionary<string, object>>>>();
            // Only entries tagged "WindModel" are built here.
            IEnumerator<Tuple<string, string, double, double, List<string>, List<SumResultModel>>> enumerator1 = tuplelist.Where(predicate => predicate.Item2 == "WindModel").GetEnumerator(); //筛选对应类型的数据
            try
            {
                while (enumerator1.MoveNext())
                {
                    var tuple = enumerator1.Current;
                    // The duct thickness table for the current database path must be present; a
                    // null entry stops the whole build with an exception.
                    WindTable windtable = StaticHelper.WindTabledics[SqliteHelper.Instance.path];
                    if (windtable == null) throw new Exception("未获取到风管壁厚表");
                    DataTable tempdatatable = new DataTable();
                    tempdatatable.Columns.Add("项目");
                    tempdatatable.Columns.Add("材质");
                    tempdatatable.Columns.Add("规格");
                    tempdatatable.Columns.Add("步骤");
                    tempdatatable.Columns.Add("计算式");
                    tempdatatable.Columns.Add("倍数");
                    tempdatatable.Columns.Add("调整后工程量");
                    tempdatatable.Columns.Add("汇总差量");
                    tempdatatable.Columns.Add("计算式差量");
                    tempdatatable.Columns.Add("锁定差量", typeof(bool));
                    tempdatatable.Columns.Add("调整后计算式");
                    tempdatatable.Columns.Add("model", typeof(WaterModel));
                    List<string> systemids = new List<string>();//这个数据是用来当有多项目的时候，显示多项目的数据
                    double addpool = 0;
                    // systemids collects the distinct system IDs in first-seen order; they are
                    // sorted before becoming the group key.
                    foreach (var iddata in tuple.Item5)
                    {
                        WaterModel firstwatermodel = watermodels.FirstOrDefault(predicate => predicate.ID == iddata);
                        ProjectModel firstprojectmodel = allprojectlist.FirstOrDefault(predicate => predicate.SystemID == firstwatermodel.SystemID && predicate.name == firstwatermodel.ProjectName);
                        TextureModel texturemodel = alltexturelist.FirstOrDefault(predicate => predicate.ID == firstwatermodel.TextureID);
                        SpecificationsModel specificationsmodel = allspecificationslist.FirstOrDefault(predicate => predicate.ID == firstwatermodel.SpecificationsID);
                        if (!systemids.Exists(predicate => predicate == firstwatermodel.SystemID)) systemids.Add(firstwatermodel.SystemID);
                        DataRow tempdatarow = tempdatatable.NewRow();
                        tempdatarow["项目"] = firstwatermodel.ProjectName;
                        tempdatarow["材质"] = texturemodel.name;
                        tempdatarow["规格"] = specificationsmodel.name;
                        tempdatarow["步骤"] = firstwatermodel.name;
                        tempdatarow["计算式"] = firstwatermodel.calc;
                        tempdatarow["倍数"] = firstprojectmodel.Multiple;
                        //根据材质和规格计算1m平米数
                        double result1m = GetWindSquare(texturemodel, specificationsmodel, firstwatermodel.calc);
                        tempdatarow["调整后工程量"] = result1m;
                        addpool += result1m;
                        // Every row starts unlocked, so the first spread covers all rows.
                        tempdatarow["锁定差量"] = false;
                        tempdatarow["model"] = firstwatermodel;
                        tempdatatable.Rows.Add(tempdatarow);
                    }
                    IEnumerator enumerator2 = tempdatatable.Rows.GetEnumerator();
                    while (enumerator2.MoveNext())
                    {
                        DataRow tempdatarow = (DataRow)enumerator2.Current;
                        WaterModel firstwatermodel = tempdatarow["model"] as WaterModel;
                        ProjectModel project = allprojectlist.FirstOrDefault(predicate => predicate.SystemID == firstwatermodel.SystemID && predicate.name == firstwatermodel.ProjectName);
                        // Share per row: Item3 divided by the number of rows and by the row's
                        // project multiple. Example: Item3 12, four rows and multiple 2 give 1.50,
                        // stored as text with two decimals; a failed evaluation stores 0.
                        string resultstring = Calculator.Calculator.GetCalc(string.Format("({0})/({1})/({2})", tuple.Item3, tuple.Item5.Count, project.Multiple), ref flag);
                        if (flag && resultstring.ToLower() != "true" && resultstring.ToLower() != "false") tempdatarow["汇总差量"] = double.Parse(resultstring).ToString("0.00");
                        else tempdatarow["汇总差量"] = 0;
                        tempdatarow["计算式差量"] = GetWindDiffrentCalc(alltexturelist.FirstOrDefault(predicate => predicate.ID == firstwatermodel.TextureID)
                            , allspecificationslist.FirstOrDefault(predicate => predicate.ID == firstwatermodel.SpecificationsID)
                            , tempdatarow["汇总差量"].ToString());
                        // An empty formula difference is treated as "0", which leaves the adjusted
                        // formula equal to 计算式.
                        object tempResult = tempdatarow["计算式差量"];
                        if (tempResult == null || tempResult == DBNull.Value || string.IsNullOrEmpty(tempResult.ToString())) tempResult = "0";
                        resultstring = Calculator.Calculator.GetCalc(tempResult.ToString(), ref flag);
                        // If the difference does not evaluate to a number, the adjusted formula is
                        // set to "0".
                        if (flag && resultstring.ToLower() != "true" && resultstring.ToString() != "false")
                        {
                            double temppool = double.Parse(resultstring);
                            if (temppool == 0)
                            {
                                tempdatarow["调整后计算式"] = tempdatarow["计算式"];
                            }
                            else
                            {
                                if (temppool > 0)
                                {
                                    tempdatarow["调整后计算式"] = string.Format("{0}+{1}", tempdatarow["计算式"], tempdatarow["计算式差量"]);
                                }
                                else if (temppool < 0)
                                {
                                    tempdatarow["调整后计算式"] = string.Format("{0}+({1})", tempdatarow["计算式"], tempdatarow["计算式差量"]);
                                }
                            }

                        }
                        else { tempdatarow["调整后计算式"] = "0"; }
                    }
                    // Hide, Disable and ColumnsWidth column lists for this table; InitUI stores
                    // them per grid in configdics.
                    Dictionary<string, object> congigdic = new Dictionary<string, object>();
                    congigdic.Add("Hide", new List<string>() { "model" });
                    congigdic.Add("Disable", new List<string>() { "项目", "材质", "规格", "部位", "计算式", "调整后计算式", "倍数", "调整后工程量", "调整后计算式" });
                    congigdic.Add("ColumnsWidth", new Dictionary<string, int>() { { "计算式差量", 100 } });
                    string key = string.Join(",", systemids.OrderBy(predicate => predicate));
                    // Removing and re-adding the key keeps the same list object. A tuple whose
                    // title already exists under that key is not added again, so the first table
                    // with a given title wins.
                    List<Tuple<string, double, double, DataTable, Dictionary<string, object>>> listtemp = showwatertupledics.ContainsKey(key) ? showwatertupledics[key] : new List<Tuple<string, double, double, DataTable, Dictionary<string, object>>>();
                    if (showwatertupledics.ContainsKey(key)) showwatertupledics.Remove(key);
                    Tuple<string, double, double, DataTable, Dictionary<string, object>> tempTuple = listtemp.FirstOrDefault(predicate => predicate.Item1 == tuple.Item1);
                    if (tempTuple == null)
                    {
                        // Output tuple: the title, the source's Item4, the starting total addpool,
                        // the table and its settings; InitUI later passes Item3 and Item2 to the
                        // DataBindingModel constructor.
                        tempTuple = Tuple.Create(tuple.Item1, tuple.Item4, addpool, tempdatatable, congigdic);
                        listtemp.Add(tempTuple);
                    }
                    showwatertupledics.Add(key, listtemp);
                }
            }
            finally
            {
                if (enumerator1 != null) enumerator1.Dispose();
            }
            return showwatertupledics;
        }
        /// <summary>
        /// 获取电气的分割后的数据(根据计算式进行判断，是否需要分成成多行)
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, List<Tuple<string, double, double, DataTable, Dictionary<string, object>>>> GetShowTupleDics_Electrical()
        {
            Regex regex = new Regex("\\d+(\\.\\d+)?", RegexOptions.IgnoreCase);
            bool flag = false;
            // Basic and detail electrical models are each loaded once and searched in memory,
            // instead of being queried per row.
            List<ElectricalBasicModel> electricalbasicmodels = BllInstance.Electricalbasicbll.GetSet();//将电气的所有基础数据查询出来
            List<ElectricalModel> electricalmodels = BllInstance.Electricalbll.GetList(new string[] { });//一次性加载，代替循环查询

            Dictionary<string, List<Tuple<string, double, double, DataTable, Dictionary<string, object>>>> showwatertupledics = new Dictionary<string, List<Tuple<string, double, double, DataTable, Dictionary<string, object>>>>();
            IEnumerator<Tuple<string, string, double, double, List<string>, List<SumResultModel>>> enumerator1 = tuplelist.Where(predicate => predicate.Item2 == "ElectricModel").GetEnumerator(); //筛选对应类型的数据
            try
            {
                while (enumerator1.MoveNext())
                {
                    var tuple = enumerator1.Current;
                    List<string> systemids = new List<string>();//这个数据是用来当有多项目的时候，显示多项目的数据
                    // The key is the system IDs of the entry's summary results in first-seen
                    // order. Unlike the wind builder, they are not sorted, so the same systems
                    // listed in a different order give a different key.
                    foreach (SumResultModel p1 in tuple.Item6)
                    {
                        if (!systemids.Contains(p1.SystemID)) systemids.Add(p1.SystemID);
                    }
                    string key = string.Join(",", systemids);
                    if (!showwatertupledics.ContainsKey(key)) showwatertupledics.Add(key, new List<Tuple<string, double, double, DataTable, Dictionary<string, object>>>());
                    double addpool = 0;
                    DataTable tempdatatable = new DataTable();
                    tempdatatable.Columns.Add("系统");
                    tempdatatable.Columns.Add("配电箱");
                    tempdatatable.Columns.Add("名称");
                    tempdatatable.Columns.Add("计算式");
                    tempdatatable.Columns.Add("原计算式");
                    tempdatatable.Columns.Add("系数");
                    tempdatatable.Columns.Add("差量");
                    tempdatatable.Columns.Add("锁定差量", typeof(bool));
                    tempdatatable.Columns.Add("调整后计算式");
                    tempdatatable.Columns.Add("调整后工程量");
                    tempdatatable.Columns.Add("model", typeof(ElectricalModel));
                    // One row per data ID inside each summary result; IDs with no loaded
                    // ElectricalModel are skipped. The basic-model, project and system lookups
                    // must all succeed, because their fields are read directly.
                    foreach (SumResultModel sumresultmodel in tuple.Item6)
                    {
                        //配电箱有不同step的数据，如果不同，分成多行结果
                        foreach (SumResultBaseModel t1 in sumresultmodel.Results)
                        {
                            //获取汇总项（当step不同时，用这个循环区分成不同的项）
                            foreach (string id in t1.DataIDs)
                            {
                                ElectricalModel electricalmodel = electricalmodels.FirstOrDefault(predicate => predicate.ID == id);
                                if (electricalmodel == null) continue;
                                ElectricalBasicModel electricalbasicmodel = electricalbasicmodels.FirstOrDefault(predicate => predicate.ID == electricalmodel.TextureID);
                                ProjectModel projectmodel = allprojectlist.FirstOrDefault(predicate => predicate.ID == electricalbasicmodel.ID);
                                SystemModel systemmodel = allsystemlist.FirstOrDefault(predicate => predicate.ID == sumresultmodel.SystemID);
                                DataRow tempdatarow = tempdatatable.NewRow();
                                tempdatarow["系统"] = systemmodel.name;
                                tempdatarow["配电箱"] = projectmodel.name;
                                tempdatarow["名称"] = electricalmodel.ExtName;
                                List<string> coefficientteams = new List<string>();
                                coefficientteams.Add(t1.Scale);
                                coefficientteams.Add(t1.Coefficient);
                                tempdatarow["计算式"] = t1.Calc;
                                tempdatarow["原计算式"] = electricalmodel.ExtCalc;
                                // 系数 is the text 'Scale*Coefficient'; if it does not evaluate to a
                                // number, the weight 1 is used.
                                tempdatarow["系数"] = string.Join("*", coefficientteams);
                                string resutstring = Calculator.Calculator.GetCalc(string.Join("*", coefficientteams), ref flag);
                                if (!(flag && resutstring.ToLower() != "true" && resutstring.ToLower() != "false")) resutstring = "1";
                                // Share: Item3 divided by the total number of summary results
                                // across Item6 and then by the weight. Example: Item3 30, results
                                // 2+1 and weight 2 give 30/3/2 = 5. The divisor counts results
                                // rather than rows, so a result with several data IDs gives each
                                // of its rows the full share.
                                double addsquare = tuple.Item3 / tuple.Item6.Sum(p1 => p1.Results.Count) / double.Parse(resutstring);
                                tempdatarow["差量"] = addsquare;
                                if (addsquare == 0)
                                {
                                    tempdatarow["调整后计算式"] = tempdatarow["计算式"];
                                }
                                else
                                {
                                    if (addsquare > 0)
                                    {
                                        // The unrounded share is spliced into 原计算式 at 计算式, as in
                                        // CalcDiffrent_WeakCurrent; with a zero share the adjusted
                                        // formula is 计算式 alone.
                                        tempdatarow["调整后计算式"] = tempdatarow["原计算式"].ToString().Replace(tempdatarow["计算式"].ToString(), string.Format("{0}+{1}", tempdatarow["计算式"], addsquare));
                                    }
                                    else if (addsquare < 0)
                                    {
                                        tempdatarow["调整后计算式"] = tempdatarow["原计算式"].ToString().Replace(tempdatarow["计算式"].ToString(), string.Format("{0}+({1})", tempdatarow["计算式"], addsquare));

                                    }
                                }
                                // 调整后工程量 and addpool use the unadjusted 计算式 times 系数, so addpool
                                // is the table's starting total before any spread.
                                object temp = tempdatarow["计算式"];
                                resutstring = Calculator.Calculator.GetCalc(string.Format("({0})*({1})", temp, tempdatarow["系数"]), ref flag);
                                if (flag && resutstring.ToLower() != "true" && resutstring.ToLower() != "flag") addpool += double.Parse(resutstring);
                                tempdatarow["调整后工程量"] = resutstring;
                                tempdatarow["锁定差量"] = false;
                                tempdatarow["model"] = electricalmodel;
                                tempdatatable.Rows.Add(tempdatarow);
                            }
                        }
                    }
                    Dictionary<string, object> congigdic = new Dictionary<string, object>();
                    congigdic.Add("Hide", new List<string>() { "model" });
                    congigdic.Add("Disable", new List<string>() { "系统", "配电箱", "名称", "计算式", "部位", "计算式", "原计算式", "系数", "调整后计算式" });
                    congigdic.Add("ColumnsWidth", new Dictionary<string, int>() { { "差量", 100 } });
                    // The list for key always exists here, because it was created before the rows
                    // were built.
                    showwatertupledics[key].Add(Tuple.Create(tuple.Item1, tuple.Item4, addpool, tempdatatable, congigdic));
                }
            }
            finally
            {
                if (enumerator1 != null) enumerator1.Dispose();
            }
            return showwatertupledics;
        }
        #region//关联计算规则
        /// <summary>
        /// 获取规格
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private string GetSpecific(string name, ref int index)
        {
            // Normalises a specification text before matching: '*', 'x' or 'X' and '×' all become
            // '*', full-width parentheses become ASCII ones, and spaces beside '*' are dropped.
            // Example: '400 x 200' becomes '400*200', which the fourth pattern in GetRegexs
            // matches, giving '400*200' and index 0.
            Regex regex1 = new Regex("\\*|x|×", RegexOptions.IgnoreCase);
            name = regex1.Replace(name, "*");
            name = name.Replace("（", "(").Replace("）", ")");
            name = name.Replace("* ", "*").Replace(" *", "*");
            // GetRegexs returns at most one string, so the join yields that single match. index is
            // then set to the match's first position in the normalised name, searched from the
            // start rather than from the incoming index.
            string[] regexs = GetRegexs(name, index);
            if (regexs == null) return null;
            string regexstring = string.Join("|", regexs);
            string result = regexstring;
            index = name.IndexOf(result);
            return result;
        }
        /// <summary>
        /// 获取匹配的正则列表
        /// </summary>
        /// <param name="calc"></param>
        /// <returns></returns>
        private string[] GetRegexs(string calc, int startIndex, int patternsindex = 0)
        {
            // Patterns are tried from most to least specific: a number times a parenthesised sum
            // of two products (in either order), a product plus an E-number, a number times a
            // parenthesised product with an optional second such term, a product with an optional
            // second product, and finally a single number.
            string[] patterns = new string[] {
            "(\\d+\\*\\(\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?\\+\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?\\))|(\\(\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?\\+\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?\\)\\*\\d+)",
             "\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?\\+E\\d+(\\.\\d+)?",
              "\\d+\\*?\\(\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?\\)(\\+\\d+\\*?\\(\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?\\))?",
               "\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?(\\+\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?)?",
               "\\d+(\\.\\d+)?"
            };
            // The regexes are rebuilt on every call, including each recursive step.
            Regex[] matchregexs = new Regex[patterns.Length];
            for (int i = 0; i < patterns.Length; i++)
                matchregexs[i] = new Regex(patterns[i]);
            Regex regex = matchregexs[patternsindex];
            // Matching starts at startIndex; an index outside calc makes Regex.Matches throw.
            MatchCollection mathCollection = regex.Matches(calc, startIndex);
            //如果为空开始下一个正则
            if (mathCollection.Count == 0)
            {
                patternsindex++;
                //如果正则索引超过定义的正则数组长度，返回null,不然进行下一个正则判断
                if (matchregexs.Length == patternsindex) return null;
                return GetRegexs(calc, startIndex, patternsindex);
            }
            // With several matches only the first, leftmost one is returned. Example: '2*3 and
            // 4*5' fails the first three patterns and, under the fourth, returns just '2*3'.
            if (mathCollection.Count > 1) return new string[] { mathCollection[0].Value };
            List<string> calcs = new List<string>();
            foreach (Match item in mathCollection)
            {
                string value = item.Value.ToString();
                //如果获取的正则存在空的 跳过异常(异常抛出，用于判断，当前正则不可用)
                if (string.IsNullOrEmpty(value)) { throw new NullReferenceException(); }
                calcs.Add(item.Value);
            }
            return calcs.ToArray();
        }
        #endregion
        /// <summary>
        /// 选项卡、显示数据的样式修改
        /// </summary>
        /// <param name="showwatertupledics"></param>
        private void InitUI(Dictionary<string, List<Tuple<string, double, double, DataTable, Dictionary<string, object>>>> showwatertupledics)
        {
            // Builds a two-level tab layout: an outer tab per system key, titled with system
            // names, and inside it one tab per table, each holding a grid and a panel with the
            // target TextBox. Later calls reuse the outer TabControl and any outer tab with the
            // same title, and add new inner tabs to it.
            List<DataBindingModel> databindingmodels = new List<DataBindingModel>();
            TabControl tempTabControl = null;
            //如果没有选项卡，就创建选项卡
            if (panel1.Controls.Count == 0)
            {
                tempTabControl = new TabControl();
                tempTabControl.Dock = DockStyle.Fill;
                panel1.Controls.Add(tempTabControl);
            }
            else
            {
                tempTabControl = panel1.Controls[0] as TabControl;
            }
            foreach (var showwatertupledic in showwatertupledics)
            {
                // An empty key, from an entry with no system IDs, gets no tab.
                if (string.IsNullOrEmpty(showwatertupledic.Key)) continue;
                List<string> namesystems = new List<string>();
                // The key is split on '|', ',' and '.', and each part is matched to a system whose
                // ID contains it, so a part can match a longer ID; parts with no matching system
                // are left out of the title.
                foreach (string systemid in showwatertupledic.Key.Split(new char[] { '|', ',', '.' }))
                {
                    SystemModel model = allsystemlist.FirstOrDefault(predicate => predicate.ID.Contains(systemid));
                    if (model == null) continue;
                    namesystems.Add(model.name);
                }
                string tabcontrolname = string.Join(",", namesystems);
                TabPage tabpage = null;
                //找到有没有相同名称的单项工程
                foreach (TabPage item in tempTabControl.TabPages)
                {
                    // Outer tabs are matched by their displayed title, so two keys whose systems
                    // have the same names share one tab.
                    if (item.Text == tabcontrolname)
                    {
                        tabpage = item;
                        break;
                    }
                }
                if (tabpage == null)
                {
                    tabpage = new TabPage();
                    tabpage.Text = tabcontrolname;
                    tabpage.Tag = showwatertupledic.Key;
                    tempTabControl.TabPages.Add(tabpage);
                }
                TabControl tabpagecontrol = null;
                if (tabpage.Controls.Count == 0)//如果当前单项工程没有绑定TabControl（遵循扩展规则,单项工程下加入的是TabControl）
                {
                    tabpagecontrol = new TabControl();
                    tabpagecontrol.Dock = DockStyle.Fill;
                    tabpage.Controls.Add(tabpagecontrol);
                    // The handler is attached only when the inner TabControl is created, so
                    // reusing a tab never subscribes it twice.
                    tabpagecontrol.SelectedIndexChanged += tabcontrol_summaryname_SelectedIndexChanged;
                }
                else tabpagecontrol = tabpage.Controls[0] as TabControl;
                foreach (var tuple in showwatertupledic.Value)//对Tuple数据绑定，Tuple的对象里面有已经设置好的DataTable
                {
                    TabPage tempTabpage = new TabPage();
                    tempTabpage.Text = tuple.Item1;
                    DataGridView dgv = new DataGridView();
                    tempTabpage.Tag = dgv;
                    // One GUID names both the grid and its TextBox; dgv_CellEndEdit relies on that
                    // to find the target box.
                    string name = Guid.NewGuid().ToString();
                    dgv.Name = string.Format("dgv_{0}", name);
                    // The system type comes from the system whose ID equals the key's text before
                    // the first ',' or '.'. It becomes the grid's Tag, which dgv_CellEndEdit switches on;
                    // a key with no such system makes this line throw.
                    string systemtype = allsystemlist.FirstOrDefault(predicate => predicate.ID == showwatertupledic.Key.Split(new char[] { ',', '.' }).FirstOrDefault()).systemtype;
                    dgv.Tag = systemtype;
                    dgv.Dock = DockStyle.Fill;
                    dgv.DataSource = tuple.Item4;
                    // Rows can't be added or removed in the grid; dgv_CellEndEdit reads
                    // dt.Rows[e.RowIndex] directly.
                    dgv.AllowUserToAddRows = false;
                    dgv.AllowUserToDeleteRows = false;
                    dgv.KeyDown += dgv_KeyDown;
                    dgv.CellEndEdit += dgv_CellEndEdit;
                    // Settings are stored under the grid name, matching the name that tab
                    // switching passes to SetCss.
                    configdics.Add(dgv.Name, tuple.Item5);
                    dgvs.Add(dgv);
                    //panel放label和textbox
                    Panel panel = new Panel();
                    panel.AutoSize = true;
                    panel.Dock = DockStyle.Top;
                    Label label1 = new Label();
                    label1.Text = "修改确认最终工程量：";
                    label1.Location = new Point(10, 5);
                    label1.AutoSize = true;
                    panel.Controls.Add(label1);
                    TextBox textBox = new TextBox();
                    textBox.Name = string.Format("txt_{0}", name);
                    textBox.Location = new Point(label1.Location.X + label1.Width, 5);
                    // Text is bound to Configcalc with OnValidation, so the model receives the
                    // typed target only when the box validates. Tag is bound to dgvname and is
                    // also set directly below.
                    DataBindingModel databindingmodel = new DataBindingModel(systemtype, dgv.Name, tuple.Item3, tuple.Item2);
                    textBox.DataBindings.Add("Text", databindingmodel, "Configcalc", true, DataSourceUpdateMode.OnValidation);
                    textBox.DataBindings.Add("Tag", databindingmodel, "dgvname", true, DataSourceUpdateMode.OnValidation);
                    databindingmodels.Add(databindingmodel);
                    textBox.Tag = dgv.Name;
                    panel.Controls.Add(textBox);
                    // The Top-docked panel is added after the Fill grid, so it is docked first and
                    // the grid fills the space below it.
                    tempTabpage.Controls.Add(dgv);
                    tempTabpage.Controls.Add(panel);
                    // The page joins the inner TabControl once its grid is set up: Mono selects the first
                    // page as it is added, and the selection handler reads the page's grid.
                    tabpagecontrol.TabPages.Add(tempTabpage);
                }
            }
            // Handlers are attached only after every binding exists, so no change notification
            // raised during setup reaches databindingmodel_PropertyChanged.
            foreach (DataBindingModel databindingmodel in databindingmodels) databindingmodel.PropertyChanged += new PropertyChangedEventHandler(databindingmodel_PropertyChanged);
        }
        private void tabcontrol_summaryname_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabControl tabcontrol = sender as TabControl;
            // Each inner tab's Tag holds its grid, as set in InitUI; the grid's name is passed to
            // SetCss.
            DataGridView dgv = tabcontrol.SelectedTab.Tag as DataGridView;
            SetCss(new string[] { dgv.Name });
        }
        #endregion
        #region //数据绑定模型
        private partial class DataBindingModel : INotifyPropertyChanged
        {
            /// <summary>
            /// Per-grid binding object holding the target and the current sum that the
            /// CalcDiffrent_ methods read, plus the grid name and system type. Sum's setter raises
            /// no PropertyChanged, so changing Sum does not refresh bound controls.
            /// </summary>
            private double configcalc;
            private double sum;
            public DataBindingModel(string modeltype, string dgvname, double sum, double configcalc)
            {
                this.modeltype = modeltype;
                this.dgvname = dgvname;
                this.sum = sum;
                this.configcalc = configcalc;
            }
            /// <summary>
            /// 确认工程量; setting it raises PropertyChanged.
            /// </summary>
            public double Configcalc
            {
                get { return configcalc; }
                set
                {
                    configcalc = value;
                    if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Configcalc"));
                }
            }
            public string modeltype { get; set; }
            public string dgvname { get; set; }
            public double Sum
            {
                get { return sum; }
                set
                {
                    sum = value;
                }
            }
            public event PropertyChangedEventHandler PropertyChanged;
        }
        #endregion
    }
}
