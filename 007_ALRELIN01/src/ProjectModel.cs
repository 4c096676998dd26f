/*
 * Describes one engineering project record as a serializable BaseModel subclass. It adds a parent
 * ID, a type, a name, multi-version text, a unit, type and order IDs, a byte array and an old
 * number. systemtypeid and oldID have setters only, so their values cannot be read back through
 * this class.
 */
using ALRELIN._0._1;
using System;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 工程
    /// </summary>
    [Serializable]
    public class ProjectModel : BaseModel
    {
        /// <summary>
        /// 上级ID
        /// </summary>
        private string esp;
        /// <summary>
        /// 上级ID
        /// </summary>
        public string SystemID
        {
            get { return esp; }
            set { esp = value; }
        }

        /// <summary>
        /// 工程类型
        /// </summary>
        private string esq;

        /// <summary>
        /// 工程类型
        /// </summary>
        public string systemType
        {
            get { return esq; }
            set { esq = value; }
        }

        /// <summary>
        /// 工程名
        /// </summary>
        private string esr;

        /// <summary>
        /// 工程名
        /// </summary>
        public string SystemName
        {
            get { return esr; }
            set { esr = value; }
        }

        /// <summary>
        /// 工程多版本
        /// </summary>
        private string ess;

        /// <summary>
        /// 工程多版本
        /// </summary>
        public string Multiple
        {
            get { return ess; }
            set { ess = value; }
        }

        /// <summary>
        /// 工程单位
        /// </summary>
        private string est;

        /// <summary>
        /// 工程单位
        /// </summary>
        public string Unit
        {
            get { return est; }
            set { est = value; }
        }

        /// <summary>
        /// 工程类型ID（所有部分类型 多版本 工程单位）
        /// </summary>
        private int esu;
        /// <summary>
        /// 工程类型ID（所有部分类型 多版本 工程单位）
        /// </summary>
        public int systemtypeid
        {
            // Held as an int, unlike the string systemType above, so this is the numeric type ID
            // and stays 0 until it is set.
            set { esu = value; }
        }

        /// <summary>
        /// 独立性显示顺序
        /// </summary>
        private int esv;

        /// <summary>
        /// 独立性显示顺序
        /// </summary>
        public int systemorderid
        {
            get { return esv; }
            set { esv = value; }
        }


        /// <summary>
        /// 子工程11版本日期位置
        /// </summary>
        private byte[] esw;

        /// <summary>
        /// 子工程11版本日期位置
        /// </summary>
        public byte[] Multiplelocation
        {
            // Returns the stored array reference itself, not a copy, so changes a caller makes
            // through it also change this object's bytes.
            get { return esw; }
            set { esw = value; }
        }

        /// <summary>
        /// 老工程编号
        /// </summary>
        private string esx;
        /// <summary>
        /// 老工程编号
        /// </summary>
        public string oldID
        {
            set { esx = value; }
        }

        public ProjectModel()
        {
        }

        public ProjectModel(string id, string name, int? orderID, string systemID, string systemType, string unit, string multiple) : base(id, name, orderID)
        {
            SystemID = systemID;
            this.systemType = systemType;
            Unit = unit;
            Multiple = multiple;
        }

        /// <summary>
        /// multiplelocation 为倍数输入框的位置信息，按字节保存
        /// </summary>
        public ProjectModel(string id, string name, int? orderID, string systemID, string systemType, string unit, string multiple, object multiplelocation)
            : this(id, name, orderID, systemID, systemType, unit, multiple)
        {
            Multiplelocation = ByteReFormatte.Object2Bytes(multiplelocation);
        }

        /// <summary>
        /// 上级ID 与工程名的另一组名字
        /// </summary>
        public string Type { get { return SystemID; } }
        public string projectTypeID { get { return SystemID; } }
        public string patternSystemID { get { return SystemID; } }
        public string projectname
        {
            get { return name; }
            set { name = value; }
        }
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// 复制一个工程
        /// </summary>
        public ProjectModel DeepClone()
        {
            var model = (ProjectModel)MemberwiseClone();
            if (Multiplelocation != null) model.Multiplelocation = (byte[])Multiplelocation.Clone();
            return model;
        }
    }
}
