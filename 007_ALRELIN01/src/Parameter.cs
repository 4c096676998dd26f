/*
 * Holds one named parameter value with an optional selection mode. The constructor fills only the
 * name and the value through their setters; SqliteHelper reads them back to build a where clause.
 * selectMode is write-only.
 */
namespace ALRELIN._0._1
{
    public class Parameter
    {
        /// <summary>
        /// 选择模式： 如果从文件中选择则有此值。否则为空。
        /// </summary>
        private SelectMode _selectMode;

        /// <summary>
        /// 选择模式： 如果从文件中选择则有此值。否则为空。
        /// </summary>
        public SelectMode selectMode
        {
            set { _selectMode = value; }
        }

        /// <summary>
        /// 参数名
        /// </summary>
        private string _parameterName;

        /// <summary>
        /// 参数名
        /// </summary>
        public string parameterName
        {
            get { return _parameterName; }
            set { _parameterName = value; }
        }

        /// <summary>
        /// 参数值
        /// </summary>
        private object _parameterValue;

        /// <summary>
        /// 参数值
        /// </summary>
        public object parameterValue
        {
            get { return _parameterValue; }
            set { _parameterValue = value; }
        }

        /// <summary>
        /// selectMode is not set here, so _selectMode keeps its default until the selectMode setter is
        /// called.
        /// </summary>
        public Parameter(string pname, object pvalue)
        {

            parameterName = pname;
            parameterValue = pvalue;
        }
    }
}
