/*
 * Holds a fan wiring-check item whose quantity is the "+"-joined list of counts the user picks.
 * The constructor creates calcs, which SetValue needs before it can append. Refresh does nothing,
 * so 工程量 keeps the joined expression as it is.
 */
using System.Collections.Generic;
using System.Linq;

namespace ALRELIN._0._1
{
    class RuleModel风机检查接线 : RuleModel
    {
        #region "属性"
        private string _材质;
        private string _规格;
        private string _工程量;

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
            set { _规格 = value; }
        }
        public string 工程量
        {
            get { return _工程量; }
            set { _工程量 = value; }
        }
        
        public List<string> calcs
        {
            get { return _calcs; }
            set { _calcs = value; }
        }

        /// <summary>
        /// 按项目排序用（即 RuleID，项目名称）
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string 版本号
        {
            get { return RuleID; }
        }

        #endregion
        #region "构造方法"

        public RuleModel风机检查接线(string textureid, string 材质, string 规格)
        {
            this.textureid = textureid;

            this.材质 = 材质;
            // The spec also serves as specificationname.
            this.specificationname = this.规格 = 规格;
            this.calcs = new List<string>();
        }
        #endregion

        /// <summary>
        /// A non-empty first argument is appended as a count and the last argument becomes
        /// systemid; picks "1" then "2" give 工程量 "1+2".
        /// </summary>
        public override void SetValue(params string[] s)  // 公用。该方法的用途：为该文件中的            公共事件“系统编号”赋值。
        {
            var systemobject = s.FirstOrDefault();
            if (!string.IsNullOrEmpty(systemobject))//“窗体中的系统编号”不为空（意味着用户在“Excel中框选时的系统编号”未赋值）时，选择“实 
                //体框”外的对象。
                calcs.Add(s.FirstOrDefault());
            //将“窗体中的系统编号”赋值,表达式”专门用于给变量赋值。
            工程量 = string.Join("+", calcs);
            systemid = s.LastOrDefault();
            Refresh(null);//直接刷新“该类”，得到输出结果。
        }

        public override void Refresh(object a = null)
        {
        }
    }
}
