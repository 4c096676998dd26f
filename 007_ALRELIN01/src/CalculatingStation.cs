/*
 * Checks on the specification rows of the ventilation window; the window's files reach them through
 * using Jalrelio / using static Jalrelio.CalculatingStation.
 */
using ALRELIN._0._1;

namespace Jalrelio
{
    static class CalculatingStation
    {
        /// <summary>
        /// 规格没有计算式（null、DBNull 或空白）
        /// </summary>
        public static bool CalcIsNull(this 通风排烟计算窗口.Specifications a)
        {
            return a.calc == null || a.calc == System.DBNull.Value || string.IsNullOrWhiteSpace(a.calc.ToString());
        }
    }
}
