/*
 * Computes the painted surface of a pipe as the 管道底面积 given at construction multiplied by the pipe
 * length. SetValue appends a picked length to calcs, rebuilds 管道长度 as a "+"-joined expression,
 * records the system and calls Refresh. 复制实体框 produces a separate object carrying the current
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ALRELIN._0._1
{
    class RuleModel管道刷油 : RuleModel
    {
        #region "属性"

        private string _材质 = null;
        private string _规格 = null;
        private string _管道长度 = null;
        private string _管道底面积 = null;
        private string _管道表面积 = null;
        private List<string> _calcs = null;
        #endregion

        

        #region "公共变量"
        public string 材质
        {
            get { return _材质; }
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
        public string 管道底面积
        {
            get { return _管道底面积; }
            set { _管道底面积 = value; }
        }
        public string 管道表面积
        {
            get { return _管道表面积; }
            set { _管道表面积 = value; }
        }
        List<string> calcs
        {
            get { return _calcs; }
            set { _calcs = value; }
        }
        #endregion

        #region "公共方法"

        /// <summary>
        /// A non-empty first argument is added as a length and the last argument becomes systemid.
        /// Picks "4" then "6" give 管道长度 "4+6".
        /// </summary>
        public override void SetValue(params string[] s)  // 公用。该方法的用途：为该文件中的            公共事件“系统编号”赋值。
        {
            var systemobject = s.FirstOrDefault();
            if (!string.IsNullOrEmpty(systemobject))//“窗体中的系统编号”不为空（意味着用户在“Excel中框选时的系统编号”未赋值）时，选择“实 
                //体框”外的对象。
                calcs.Add(s.FirstOrDefault());
            //将“窗体中的系统编号”赋值,表达式”专门用于给变量赋值。
            管道长度 = string.Join("+", calcs);
            systemid = s.LastOrDefault();
            Refresh(null);//直接刷新“该类”，得到输出结果。
        }

        /// <summary>
        /// The argument is ignored. A length that EvaluateFormula reduces to "0" clears 管道表面积; otherwise 管道表面积
        /// holds EvaluateFormula of "底面积*长度".
        /// </summary>
        public override void Refresh(object o = null)
        {
            var _管道长度 = EvaluateFormula(管道长度);
            if (_管道长度 != "0")
            {
                var _管道底面积 = 管道底面积;
                var result = EvaluateFormula(string.Format("{0}*{1}", _管道底面积, _管道长度));
                管道表面积 = result;
            }
            else
            {
                管道表面积 = null;
            }



        }
        #endregion

        #region "实体框内生成的构造方法；实体框的type属性所需要的方法"
        public RuleModel管道刷油()
        {
            calcs = new List<string>();
        }

        /// <summary>
        /// bmj is the per-length area stored as 管道底面积; specificationname is the first DN-and-digits
        /// match in sp.
        /// </summary>
        public RuleModel管道刷油(TextureModel th, string sp,string bmj) : this()
        {
            textureid = th.ID;
            材质 = th.name;
            规格 = sp.Trim();
            管道底面积 = bmj;
            var _regex = new Regex(@"DN\d+");
            var _match = _regex.Match(sp);
            specificationname = _match.Value;
        }
        #endregion

        /// <summary>
        /// Copies the inherited fields and every value property but not calcs, so the copy carries
        /// only the joined 管道长度 string.
        /// </summary>
        internal RuleModel管道刷油 复制实体框()
        {
            var n = new RuleModel管道刷油();
            n.项目名称 = 项目名称;
            n.systemid = systemid;
            n.textureid = textureid;
            n.specificationname = specificationname;
            n.multiple = multiple;
            n.材质=材质;
            n.规格 = 规格;
            n.管道长度 = 管道长度;
            n.管道底面积 = 管道底面积;
            n.管道表面积 = 管道表面积;
            return n;
            
        }

        /// <summary>
        /// 复制实体框
        /// </summary>
        internal RuleModel管道刷油 Copy()
        {
            return 复制实体框();
        }

        /// <summary>
        /// 设置项目名称
        /// </summary>
        public void SetProject(string tem)
        {
            SetProjectName(tem);
        }
    }
     
}
