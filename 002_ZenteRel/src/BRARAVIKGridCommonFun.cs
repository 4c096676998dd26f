/*
 * Helpers shared by the grid and its sub-controls.
 */
using System;

namespace ZenteRel
{
    public static class BRARAVIKGridCommonFun
    {
        /// <summary>
        /// 把单元格的值转成字符串，null 和 DBNull 转成空串
        /// </summary>
        public static string ParseStr(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            return value.ToString();
        }
    }
}
