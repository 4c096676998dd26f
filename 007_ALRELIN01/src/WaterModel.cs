/*
 * Holds one water supply and drainage entry of a system, plus a flattened row used to show and
 * sort it. WaterModel carries the entry's IDs, display names, ordering numbers and multiplier.
 * WaterViewModel keeps its own copies of many of those values and may reference the WaterModel it
 * came from. It also holds calculation lines as string arrays, which Order sorts by the integer in
 * brackets in each line's first cell, and ToString renders the row as material and specification
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALRELIN._0._1
{
    [Serializable]
    public class WaterModel: BaseModel
    {
        public string SystemID { set; get; }
        public string TextureID { set; get; }//材质ID
        public string SpecificationsID { set; get; }//规格ID
        public string guid { set; get; }

        public string calc { set; get; }

        public int? positionindex { set; get; }//位置索引

        public string OrderID { set; get; }

        /// <summary>
        /// Raw bytes kept as given; nothing in this class reads or interprets them.
        /// </summary>
        public byte[] location { set; get; }

        public string ProjectID { set; get; }

        private string _SystemName;
        public string SystemName
        {
            set { this._SystemName = value; }
            get { return this._SystemName; }
        }
        private string _ProjectName;
        public string ProjectName
        {
            set { this._ProjectName = value; }
            get { return this._ProjectName; }
        }
        private string _TextureName;
        public string TextureName
        {
            set { this._TextureName = value; }
            get { return this._TextureName; }
        }

        private string _TextureType;
        public string TextureType
        {
            set { this._TextureType = value; }
            get { return this._TextureType; }
        }

        private string _SpecificationsName;
        public string SpecificationsName
        {
            set { this._SpecificationsName = value; }
            get { return this._SpecificationsName; }
        }

        /// <summary>
        /// Kept as text rather than a number, so whoever multiplies must parse it; the constructor
        /// sets it to "1" so a new entry counts once.
        /// </summary>
        public string Multiple { set; get; }//乘数

        public int? typeorderid { set; get; }

        private int? _textureorderid;
        public int? textureorderid
        {
            set { this._textureorderid = value; }
            get { return this._textureorderid; }
        }

        private string _systemtype;
        public string systemtype
        {
            set { this._systemtype = value; }
            get { return this._systemtype; }
        }

        private List<string> _datasourceids;
        public List<string> datasourceids 
        {
            set { this._datasourceids = value; }
            get { return this._datasourceids; }
        }    

        /// <summary>
        /// Object-initializer values still override these defaults, because initializers run after
        /// the constructor body.
        /// </summary>
        public WaterModel()
        {
            this.Multiple = "1";
            // Created here so callers can add IDs at once; it stays non-null unless a caller
            // assigns null.
            this.datasourceids = new List<string>();
        }

        /// <summary>
        /// 计算窗口新建的自动配管：新ID，按工程、系统、材质、规格归属
        /// </summary>
        public WaterModel(string projectName, string systemID, string textureID, string specificationsID) : this()
        {
            this.ID = Guid.NewGuid().ToString();
            this.ProjectName = projectName;
            this.SystemID = systemID;
            this.TextureID = textureID;
            this.SpecificationsID = specificationsID;
            this.oprationType = OprationType.AutoMatic.ToString();
        }

        public WaterModel(string projectName, string systemID, string textureID, string specificationsID, string guid, string name, string calc, int? positionindex, string orderID, byte[] location, Sign sign)
            : this(projectName, systemID, textureID, specificationsID)
        {
            this.guid = guid;
            this.name = name;
            this.calc = calc;
            this.positionindex = positionindex;
            this.OrderID = orderID;
            this.location = location;
            this.sign = sign;
        }

        /// <summary>
        /// 系统类型、材质、规格的另一组名字
        /// </summary>
        public string EleWaterType { get { return systemtype; } }
        public string textureid { get { return TextureID; } }
        public string texture_ID { get { return TextureID; } }
        public string textureName { get { return TextureName; } }
        public string texture { get { return TextureName; } }
        public string specificationName { get { return SpecificationsName; } }
        public string specifications { get { return SpecificationsName; } }

        /// <summary>
        /// 导入表中的是否参与（0否 1是 2参与太阳能）与转入的下一子系统
        /// </summary>
        public int? isconsider { set; get; }
        public string outtonextsubsystem { set; get; }

        /// <summary>
        /// Nested, so outside code names it WaterModel.WaterViewModel; it does not inherit from
        /// WaterModel.
        /// </summary>
        [Serializable]       
        public class WaterViewModel:BaseModel
        {          
            /// <summary>
            /// May be null; the view's own properties have separate backing fields and are not kept
            /// in sync with this object.
            /// </summary>
            public WaterModel watermodel { set; get; }

            public WaterModel WaterModel
            {
                set { this.watermodel = value; }
                get { return this.watermodel; }
            }

            public string IsConsider { set; get; }

            public string OutToNextSubsystemidName { set; get; }

            private string _SystemID;
            public string SystemID
            {
                set { this._SystemID = value; }
                get { return this._SystemID; }
            }

            private string _ProjectName;
            public string ProjectName
            {
                set { this._ProjectName = value; }
                get { return this._ProjectName; }
            }

            private string _SystemName;
            public string SystemName
            {
                set { this._SystemName = value; }
                get { return this._SystemName; }
            }

            private string _TextureID;
            public string TextureID
            {
                set { this._TextureID = value; }
                get { return this._TextureID; }
            }

            private string _TextureName;
            public string TextureName
            {
                set { this._TextureName = value; }
                get { return this._TextureName; }
            }

            private int? _texturetypeorderid;
            public int? texturetypeorderid
            {
                set { this._texturetypeorderid = value; }
                get { return this._texturetypeorderid; }
            }

            private int? _textureorderid;
            public int? textureorderid
            {
                set { this._textureorderid = value; }
                get { return this._textureorderid; }
            }

            private int? _specificationsorderid;
            public int? specificationsorderid
            {
                set { this._specificationsorderid = value; }
                get { return this._specificationsorderid; }
            }

            private string _SpecificationsID;
            public string SpecificationsID
            {
                set { this._SpecificationsID = value; }
                get { return this._SpecificationsID; }
            }

            private string _ascriptiontextureID;
            public string ascriptiontextureID
            {
                set { this._ascriptiontextureID = value; }
                get { return this._ascriptiontextureID; }
            }

            private string _ascriptionspecificationsID;
            public string ascriptionspecificationsID
            {
                set { this._ascriptionspecificationsID = value; }
                get { return this._ascriptionspecificationsID; }
            }

            private string _SpecificationsName;
            public string SpecificationsName
            { 
                set{this._SpecificationsName=value;} 
                get {return this._SpecificationsName;}
            }

            /// <summary>
            /// Unlike WaterModel.Multiple, this has no default and stays null until assigned.
            /// </summary>
            private string _multiple;
            public string multiple
            {
                set { this._multiple = value; }
                get { return this._multiple; }
            }

            private string _unit;
            public string unit
            {             
                get { return this._unit; }
                set { this._unit = value; }
            }

            private int? _positionindex;
            public int? positionindex
            {
                set { this._positionindex = value; }
                get { return this._positionindex; }
            }

            private string _orderid;
            public string orderid
            {
                set { this._orderid = value; }
                get { return this._orderid; }
            }

            public string OrderID
            {
                set { this._orderid = value; }
                get { return this._orderid; }
            }

            private string _ProjectID;
            public string ProjectID
            {
                set { this._ProjectID = value; }
                get { return this._ProjectID; }
            }

            private string _systemtype;
            public string systemtype
            {
                set { this._systemtype = value; }
                get { return this._systemtype; }
            }

            /// <summary>
            /// No constructor here creates this list, so it is null until set.
            /// </summary>
            private List<string> _datasourceids;
            public List<string> datasourceids
            {
                set { this._datasourceids = value; }
                get { return this._datasourceids; }
            }

            /// <summary>
            /// Sorts the calcs of the row passed in, not this instance's, then puts the new sorted
            /// list on that row and returns the same row; a.calcs and each array in it must be
            /// non-null.
            /// </summary>
            public WaterViewModel Order(WaterViewModel a)
            {
                // The key is the integer between the first '(' and first ')' of the first cell:
                // for "管径(12)" the brackets are at 2 and 5, so Substring(3, 2) gives "12" and the
                // key is 12. An empty array, or a null or empty first cell, gets key 0. A
                // non-empty cell without both brackets, or without an integer between them,
                // throws. OrderBy is stable, so equal keys keep their earlier order.
                var b = a.calcs.OrderBy(g => string.IsNullOrEmpty(g.FirstOrDefault()) ? 0 : int.Parse(g.FirstOrDefault().ToString().Substring(g.First().IndexOf('(') + 1, g.FirstOrDefault().ToString().IndexOf(')') - g.FirstOrDefault().ToString().IndexOf('(') - 1))).ToList();

                a.calcs = b;
                return a;
            }

            /// <summary>
            /// A public field, not a property, and null until assigned; each array is one
            /// calculation line.
            /// </summary>
            public List<string[]> calcs;

            /// <summary>
            /// A null name prints as empty text, because string.Format treats null arguments that
            /// way.
            /// </summary>
            public override string ToString()
            {
                string empty = TextureName;
                string empty2 = SpecificationsName;
                string empty3 = "材质：{0}，规格：{1}";
                return string.Format(empty3, empty, empty2);
            }
        }

    }
}
