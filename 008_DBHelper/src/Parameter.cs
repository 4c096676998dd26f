/*
 * Describes one column for CreateTable, which writes columnName and columnType, then Length in
 * parentheses unless it is -1, then the nullability. Every constructor starts from the
 * parameterless one's defaults, so an unset length and nullability mean no length and nullable.
 */
using System;

namespace DBHelper
{
    /// <summary>
    /// 数据库操作参数
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// 列名
        /// </summary>
        public string columnName { get; set; }
        /// <summary>
        /// 列类型
        /// </summary>
        public string columnType { get; set; }
        /// <summary>
        /// 列长度
        /// </summary>
        public int Length { get; set; }
        /// <summary>
        /// 是否允许为空
        /// </summary>
        public bool isNull { get; set; }
        /// <summary>
        /// 实例化参数
        /// </summary>
        public Parameter()
        {
            // -1 is the marker CreateTable checks before leaving the length out of the column
            // text.
            Length = -1;
            isNull = true;
        }
        /// <summary>
        /// 实例化参数
        /// </summary>
        /// <param name="strs">列名 列类型 列长度 列是否可以为空（用空格分割）</param>
        public Parameter(string strs) : this()
        {
            // Splits on single spaces, so two spaces in a row give an empty token and shift the
            // later fields. Example: "Name nvarchar (50) false" gives columnName Name, columnType
            // nvarchar, Length 50 and isNull false.
            string[] colMes = strs.Split(' ');
            if (colMes.Length > 0)
                columnName = colMes[0];
            if (colMes.Length > 1)
                columnType = colMes[1];
            // Parentheses are stripped before parsing, so "50" and "(50)" both give 50. A
            // non-numeric token makes int.Parse throw FormatException.
            if (colMes.Length > 2)
                Length = int.Parse(colMes[2].Trim('(', ')'));
            // Any fourth token other than "true", in any letter case, gives false. With only three
            // tokens the default true stays.
            if (colMes.Length > 3)
                isNull = colMes[3].ToLower() == "true" ? true : false;
           
        }
        /// <summary>
        /// 实例化参数
        /// </summary>
        /// <param name="columnname">列名</param>
        /// <param name="columntype">列数据类型</param>
        public Parameter(string columnname, string columntype) : this()
        {
            this.columnName = columnname;
            this.columnType = columntype;
        }
        /// <summary>
        /// 实例化参数
        /// </summary>
        /// <param name="columnname">列名</param>
        /// <param name="columntype">列数据类型</param>
        /// <param name="length">列数据长度</param>
        public Parameter(string columnname, string columntype, int length) : this(columnname, columntype)
        {
            this.Length = length;
        }
        /// <summary>
        /// 实例化参数
        /// </summary>
        /// <param name="columnname">列名</param>
        /// <param name="columntype">列数据类型</param>
        /// <param name="isNull">是否允许为空</param>
        public Parameter(string columnname, string columntype, bool isNull) : this(columnname, columntype)
        {
            this.isNull = isNull;
        }
        /// <summary>
        /// 实例化参数
        /// </summary>
        /// <param name="columnname">列名</param>
        /// <param name="columntype">列数据类型</param>
        /// <param name="length">列数据长度</param>
        /// <param name="isNull">是否允许为空</param>
        public Parameter(string columnname, string columntype, int length, bool isNull) : this(columnname, columntype)
        {
            this.Length = length;
            this.isNull = isNull;
        }
    }
}
