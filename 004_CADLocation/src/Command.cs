/*
 * Describes one registered command by its global name and metadata, and makes such entries
 * sortable by global name.
 */
using System;

namespace CADLocation
{
    [Serializable]
    public class Command : IComparable<Command>
    {
        public string GlobalName;           //命令全局名
        public string LocalizedName;        //中文名
        public string GroupName;            //分组名
        public string TypeName;             //类型全名
        public string MethodName;           //方法名
        public string Description;          //描述

        public Command()
        {
        }

        public Command(string globalName)
        {
            this.GlobalName = globalName;
        }

        /// <summary>
        /// Sorts by GlobalName using culture-sensitive string comparison. A null GlobalName on this
        /// instance throws.
        /// </summary>
        int IComparable<Command>.CompareTo(Command other)
        {
            return this.GlobalName.CompareTo(other.GlobalName);
        }
    }
}
