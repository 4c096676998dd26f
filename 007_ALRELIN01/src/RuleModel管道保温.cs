/*
 * Computes pipe insulation volume and area as coefficients multiplied by the pipe length. Refresh
 * given a dictionary looks the coefficients up in its 管道保温系数list table by 规格 and thickness, and
 * snaps the thickness to a table value when no row matches. Refresh given null reuses the
 * coefficients already held. SetValue appends a picked length to calcs, rebuilds 管道长度 as a
 * "+"-joined expression, records the system and recomputes with null, so the lookup must have run
 * first for the quantities to use coefficients.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace ALRELIN._0._1
{
    class RuleModel管道保温 : RuleModel
    {
        #region "属性"

        private string _材质 = null;
        private string _规格 = null;
        private string _管道长度 = null;
        private string _保温厚度 = null;
        private string _保温体积系数 = null;
        private string _保温面积系数 = null;
        private string _保温体积工程量 = null;
        private string _保温面积工程量 = null;
        private List<string> _calcs = null;
        #endregion
  
        

        #region "公共变量"
        public string 材质
        {
            set { _材质 = value; }
        }

        public string 规格
        {
            get { return _规格; }
            set
            {
                _规格 = value;
            }
        }
        public string 管道长度
        {
            get { return _管道长度; }
            set { _管道长度 = value; }
        }
        public string 保温厚度
        {
            get { return _保温厚度; }
            set { _保温厚度 = value; }
        }
        public string 保温体积系数
        {
            get { return _保温体积系数; }
            set { _保温体积系数 = value; }
        }
        public string 保温面积系数
        {
             
            get { return _保温面积系数; }
            set { _保温面积系数 = value; }
        }
        public string 保温体积工程量
        {
             
            get { return _保温体积工程量; }
            set { _保温体积工程量 = value; }
        }
        public string 保温面积工程量
        {
             
            get { return _保温面积工程量; }
            set { _保温面积工程量 = value; }
        }
        List<string> calcs
        {
            get { return _calcs; }
            set { _calcs = value; }
        }
        #endregion

        #region "公共方法"

        /// <summary>
        /// A non-empty first argument is appended to calcs and the last argument becomes systemid;
        /// with one argument the same string is both. Picks "3.5" then "2" give 管道长度 "3.5+2".
        /// </summary>
        public override void SetValue(params string[] s)  // 公用。该方法的用途：为该文件中的            公共事件“系统编号”赋值。
        {
            string systemobject = s.FirstOrDefault();
            if (!string.IsNullOrEmpty(systemobject))//“窗体中的系统编号”不为空（意味着用户在“Excel中框选时的系统编号”未赋值）时，选择“实 
                //体框”外的对象。
                calcs.Add(s.FirstOrDefault());
            //将“窗体中的系统编号”赋值,表达式”专门用于给变量赋值。
            管道长度 = string.Join("+", calcs);
            systemid = s.LastOrDefault();
            Refresh(null);//直接刷新“该类”，得到输出结果。
        }

        public override void Refresh(object o = null)
        {

            #region "论"

            // Only a dictionary argument triggers the coefficient lookup, and it must hold the key
            // 管道保温系数list.
            if (o != null)
            {
                var dict = o as Dictionary<string, object>;

                var list = dict["管道保温系数list"] as List<RuleModel管道保温系数>;
                var _保温系数 = EvaluateFormula(保温厚度);

                // A thickness that EvaluateFormula reduces to "0" clears both coefficients.
                if (_保温系数 == "0") {
                    保温体积系数 = null;
                    保温面积系数 = null;
                }
                else {
                    var m = list.FirstOrDefault(a => a.规格 == 规格 && a.保温系数 == _保温系数);
                    if (m == null) {
                        // Finds the smallest distance between the thickness and any distinct table
                        // thickness; every table thickness must parse as an integer.
                        var dif_arr = list.GroupBy(ds => ds.保温系数).Select(up => up.Key);
                        var min = double.MaxValue;
                        var nearest = _保温系数;

                        foreach (var dif in dif_arr) {
                            var dif_value = int.Parse(dif);
                            var _value = double.Parse(_保温系数);

                            if (Math.Abs(dif_value - _value) < min)
                            {
                                min = Math.Abs(int.Parse(dif) - double.Parse(_保温系数));
                                nearest = dif;
                            }

                        }

                        // Takes the table thickness at that distance and writes it back to
                        // 保温厚度. For example,
                        // table thicknesses 40 and 50 with a thickness of 52 give distances 12 and
                        // 2, so min is 2 and the thickness becomes 50.
                        保温厚度 = _保温系数 = nearest;
                    }
                    #region "保温系数深化"
                    m = list.FirstOrDefault(a => a.规格 == 规格 && a.保温系数 == _保温系数);
                    if (m == null)
                    {
                        // When the adjusted thickness still has no row, falls back to the largest
                        // thickness listed for this 规格; Max needs at least one row with this 规格.
                        保温厚度 = _保温系数 = list.Where(@add => @add.规格 == 规格).Max(dgv => int.Parse(dgv.保温系数)).ToString();
                        m = list.FirstOrDefault(a => a.规格 == 规格 && a.保温系数 == _保温系数);
                    }
                    #endregion
                    保温体积系数 = m == null ? null : m.体积;
                    保温面积系数 = m == null ? null : m.面积;
                }
            }

            #endregion

            var _管道长度 = EvaluateFormula(管道长度);

            // Quantities are built as "coefficient*length" expressions passed to EvaluateFormula; a length
            // that EvaluateFormula reduces to "0" clears both.
            if (_管道长度 != "0")
            {
                保温体积工程量 = EvaluateFormula(string.Format("{0}*{1}", 保温体积系数, _管道长度));
                保温面积工程量 = EvaluateFormula(string.Format("{0}*{1}", 保温面积系数, _管道长度));
            }
            else
            {
                保温体积工程量 = null;
                保温面积工程量 = null;
            }
          

        }
        #endregion
        
        #region "实体框内生成的构造方法；实体框的type属性所需要的方法"
        public RuleModel管道保温()
        {
            calcs = new List<string>();
        }

        /// <summary>
        /// 规格 is the trimmed spec, while specificationname is the first DN-and-digits match in sp,
        /// so " DN25 " gives DN25 for both.
        /// </summary>
        public RuleModel管道保温(TextureModel th, string sp) :this()
        {
            textureid = th.ID; 
            材质 = th.name;
            规格 = sp.Trim();

            var _regex = new Regex(@"DN\d+");
            var _match = _regex.Match(sp);
            specificationname = _match.Value;
        }
        #endregion
    }
    #region "管道保温系数"
    /// <summary>
    /// One row of the coefficient table: the volume and area coefficients for a 规格 and an
    /// insulation thickness, all kept as strings and matched by exact string equality.
    /// </summary>
    class RuleModel管道保温系数
    {
        private string _规格 = null;
        private string _保温系数 = null;
        private string _体积 = null;
        private string _面积 = null;

        public string 规格
        {
            get { return _规格; }
            set { _规格 = value; }
        }
        public string 保温系数
        {
            get { return _保温系数; }
            set { _保温系数 = value; }
        }
        public string 体积
        {
            get { return _体积; }
            set { _体积 = value; }
        }
        public string 面积
        {
            get { return _面积; }
            set { _面积 = value; }
        }
        public RuleModel管道保温系数(string spec, string coefficient, string volume, string area)
        { 
            规格 = spec;
            保温系数 = coefficient;
            体积 = volume;
            面积 = area;
        }
    }
    #endregion

}
