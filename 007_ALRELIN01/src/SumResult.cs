/*
 * Holds plain data models for summary rows: each SumResultModel describes one item within a system
 * and carries a list of SumResultBaseModel rows with their counted values. All values, including
 * numbers such as price, count and scale, are kept as strings. The constructors that take values
 * store the caller's DataIDs and start Results empty; the empty constructors leave both null.
 */
using System;
using System.Collections.Generic;

namespace ALRELIN._0._1
{
    /*
     注记统计基类实体
      */
    public class SumResultBaseModel
    {
        //统计行数ID
        private List<string> _dataids;
        /// <summary>
        /// The setter keeps the caller's list reference, so later edits to that list are seen here.
        /// </summary>
        public List<string> DataIDs
        {
            get { return _dataids; }
            set { _dataids = value; }
        }
        //当前行数字统计
        private string _calc;
        /// <summary>
        /// Stored as text, so any arithmetic needs parsing first.
        /// </summary>
        public string Calc
        {
            get { return _calc; }
            set { _calc = value; }
        }
        //当前行规模统计
        private string _scale;
        public string Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        //当前行按系数设定
        private string _coefficient;
        public string Coefficient
        {
            get { return _coefficient; }
            set { _coefficient = value; }
        }

        public SumResultBaseModel()
        {
        }

        public SumResultBaseModel(List<string> dataids, string calc, string scale, string coefficient)
        {
            DataIDs = dataids;
            Calc = calc;
            Scale = scale;
            Coefficient = coefficient;
        }
    }
    /*
      注记统计条目实体
     */
    public class SumResultModel
    {
        //系统ID
        private string _systemid;
        public string SystemID
        {
            get { return _systemid; }
            set { _systemid = value; }
        }
        //工程ID
        private string _projectid;
        public string ProjectID
        {
            set { _projectid = value; }
        }
        //排序ID
        private string _orderid;
        public string OrderID
        {
            set { _orderid = value; }
        }
        //分组类型
        private string _grouptype;
        public string GroupType
        {
            get { return _grouptype; }
            set { _grouptype = value; }
        }
        //编号
        private string _code;
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }
        //名称
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        //单位
        private string _type;
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
        //单价
        private string _price;
        public string Price
        {
            set { _price = value; }
        }
        //排序标记
        private Sign _sign;
        public Sign sign { get { return _sign; } set { _sign = value; } }

        //统计集合
        private List<SumResultBaseModel> _results;
        /// <summary>
        /// Each entry is one counted row for this item, and the setter stores a reference rather
        /// than a copy.
        /// </summary>
        public List<SumResultBaseModel> Results
        {
            get { return _results; }
            set { _results = value; }
        }

        //分组类型、编号、名称、单位、单价、标记的另一组名字
        public string ConstructionSite { get { return _grouptype; } }
        public string CalcOrder { get { return _code; } }
        public string ResourcesCode { get { return _code; } }
        public string ResourcesName { get { return _name; } }
        public string Specificationname { get { return _name; } }
        public string ResoucesType { get { return _type; } }
        public string MaterialPrice { get { return _price; } }
        public Sign Sign { get { return _sign; } }

        public SumResultModel()
        {
        }

        public SumResultModel(string systemid, string projectid, string orderid, string grouptype, string code, string name, string type, string price, Sign sign)
        {
            SystemID = systemid;
            ProjectID = projectid;
            OrderID = orderid;
            GroupType = grouptype;
            Code = code;
            Name = name;
            Type = type;
            Price = price;
            this.sign = sign;
            Results = new List<SumResultBaseModel>();
        }
    }
}
