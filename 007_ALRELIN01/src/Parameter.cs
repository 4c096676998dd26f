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
        private SelectMode etq;

        /// <summary>
        /// 选择模式： 如果从文件中选择则有此值。否则为空。
        /// </summary>
        public SelectMode selectMode
        {
            set { etq = value; }
        }

        /// <summary>
        /// 参数名
        /// </summary>
        private string etr;

        /// <summary>
        /// 参数名
        /// </summary>
        public string parameterName
        {
            get { return etr; }
            set { etr = value; }
        }

        /// <summary>
        /// 参数值
        /// </summary>
        private object ets;

        /// <summary>
        /// 参数值
        /// </summary>
        public object parameterValue
        {
            get { return ets; }
            set { ets = value; }
        }

        /// <summary>
        /// selectMode is not set here, so etq keeps its default until the selectMode setter is
        /// called.
        /// </summary>
        public Parameter(string pname, object pvalue)
        {

            parameterName = pname;
            parameterValue = pvalue;
        }
    }
}
