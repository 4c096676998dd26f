/*
 * Holds the data shapes used when electrical and related quantities are totalled and exported.
 * CableType is a set of shared category names. ElectSumType is one total row that gathers
 * ElectSingleCalc entries through AddCalc. DefineCodeModel and WindModel carry code, name, count
 * and price values. CommunalTable groups the loaded tables and lookup dictionaries. ByteReFormatte
 * turns objects into bytes and back with BinaryFormatter, which accepts only object graphs whose
 * types are marked [Serializable], as CableType, ElectSumType, ElectSingleCalc and WindModel are.
 * Counts, prices and areas are kept as strings, so nothing in these classes checks that they hold
 * numbers.
 */
using System;
using System.Collections.Generic;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 变动后回路进行分类（电气部分同步设置）
    /// </summary>
    [Serializable]
    public class CableType
    {
        /// <summary>
        /// 电线单回路统称电线
        /// </summary>
        public static string Electric_Wire="电线";
        /// <summary>
        /// 铜芯电力电缆
        /// </summary>
        public static string Copper_Cable="铜芯电力电缆";
        /// <summary>
        /// 铝芯电力电缆
        /// </summary>
        public static string Aluminium_Cable="铝芯电力电缆";
        /// <summary>
        /// 分支电缆
        /// </summary>
        public static string Branch_Cable="分支电缆";
        /// <summary>
        /// 垂直电缆
        /// </summary>
        public static string Vertical_Cable="垂直电缆";
        /// <summary>
        /// 矿物绝缘电缆
        /// </summary>
        public static string Mineral_Insulated_Cable="矿物绝缘电缆";
        /// <summary>
        /// 控制电缆
        /// </summary>
        public static string Control_Cable="控制电缆";
        /// <summary>
        /// 电力电缆(按缆平方数统称)
        /// </summary>
        public static string Cabtyre_Cable="电力电缆";
        /// <summary>
        /// 电线多回路统称电线
        /// </summary>
        public static string Electric_MultiWire="电线多回路";
        /// <summary>
        /// 穿线管明细类型
        /// </summary>
        public static string PipeCodes="穿线管明细";
        /// <summary>
        /// 线槽明细类型
        /// </summary>
        public static string LoopCodes="线槽明细";
        /// <summary>
        /// 明配管
        /// </summary>
        public static string Pipe_Bright="明配管";
        /// <summary>
        /// 吊顶内配管
        /// </summary>
        public static string Pipe_Layingceiling="吊顶内配管";
        /// <summary>
        /// 暗配管
        /// </summary>
        public static string Pipe_Burying="暗配管";
        /// <summary>
        /// 钢结构配管
        /// </summary>
        public static string Pipe_Steelstructurepiping="钢结构配管";
        /// <summary>
        /// 埋地及墙内敷设热镀锌钢管
        /// </summary>
        public static string Pipe_Dark="埋地及线内敷设热镀锌钢管";
        /// <summary>
        /// 总电缆类
        /// </summary>
        public static string Cable = "总电缆类";

        /// <summary>
        /// 通过系数统计的总电气类
        /// </summary>
        public static string CalcByOre = "系数";

        /// <summary>
        /// 通过系数中VH统计的总电气类
        /// </summary>
        public static string CalcByOre_VH = "系数VH";
    }
    /// <summary>
    /// 每行的总计和名称，用于表格的总计
    /// </summary>
    [Serializable]
    public class ElectSumType
    {
        /// <summary>
        /// 类型名
        /// </summary>
        private string aName;

        /// <summary>
        /// 当时对应为施工还是监理
        /// </summary>
        private string aType;

        /// <summary>
        /// 当前根据工程量和用量得到的总用量
        /// </summary>
        private string aCount;

        /// <summary>
        /// 当前工程量的总数
        /// </summary>
        private string aAera;

        /// <summary>
        /// 表格中数量那一列当时统计使用的表达式
        /// </summary>
        private string aSpecific;

        /// <summary>
        /// 当时调用那张表进行的统计,该是对应代码的数据库表名
        /// </summary>
        private string aTableName;

        /// <summary>
        /// 当前调用ID对应的代码
        /// </summary>
        private string aCode;

        /// <summary>
        /// 当前对应的价格
        /// </summary>
        private string aPrice;

        /// <summary>
        /// 计算所的工程量和回路
        /// </summary>
        private List<ElectSingleCalc> aCalcs;
        /// <summary>
        /// 统计当时选择的数据源
        /// </summary>
        private List<string> adatasourceids;
        /// <summary>
        /// 类型名
        /// </summary>
        public string Name
        {
            // Like every property in this class, Name only reads or writes its backing field; no
            // value is checked for null or empty text.
            get { return this.aName; }
            set { this.aName= value; }
        }

        /// <summary>
        /// 当时对应为施工还是监理
        /// </summary>
        public string Type
        {
            // Type and the lower-case read-only property type both use the field aType, so
            // whatever is set here is what type returns.
            get { return this.aType; }
            set { this.aType = value; }
        }

        /// <summary>
        /// 当前根据工程量和用量得到的总用量
        /// </summary>
        public string Count
        {
            // The total is stored as text, so a value such as "12.5" stays a string and no
            // rounding or parsing happens here.
            get { return aCount; }
            set { this.aCount = value; }
        }

        /// <summary>
        /// 当前工程量的总数
        /// </summary>
        public string Aera
        {
            // Aera has only a setter; the constructor fills it from its aera argument, and the
            // value cannot be read back through this property.
            set { this.aAera = value; }
        }

        /// <summary>
        /// 表格中数量那一列当时统计使用的表达式
        /// </summary>
        public string Specific
        {
            get { return aSpecific; }
            set { this.aSpecific = value; }
        }

        /// <summary>
        /// 当时调用那张表进行的统计,该是对应代码的数据库表名
        /// </summary>
        public string TableName
        {
            // The constructor does not take a table name, so the field stays null until this
            // setter is called.
            set { this.aTableName = value; }
        }

        /// <summary>
        /// 当前调用ID对应的代码
        /// </summary>
        public string Code
        {
            // SetCode writes through this property, so both routes store to the same field.
            get { return aCode; }
            set { this.aCode = value; }
        }

        /// <summary>
        /// 当前对应的价格
        /// </summary>
        public string Price
        {
            // Price is write-only and is not set by the constructor; it stays null until SetPrice
            // or this setter is used.
            set { this.aPrice = value; }
        }

        /// <summary>
        /// 计算所的工程量和回路
        /// </summary>
        public List<ElectSingleCalc> Calcs
        {
            // The constructor creates an empty list; if a caller sets Calcs to null, the next
            // AddCalc throws NullReferenceException.
            get {return aCalcs; }
            set { this.aCalcs= value; }
        }
        /// <summary>
        /// 统计当时选择的数据源
        /// </summary>
        public List<string> datasourceids
        {
            // The setter stores the given list itself, not a copy, so later changes by the caller
            // show up here.
            get { return adatasourceids; }
            set { this.adatasourceids = value; }
        }
        /// <summary>
        /// 将少量代码设置一下增加可以读性
        /// </summary>
        public void SetCode(string a)
        {
            // Same effect as assigning Code directly.
            Code = a;
        }

        /// <summary>
        /// 类型名、施工或监理、总用量、统计表达式、工程量总数；统计集合从空开始
        /// </summary>
        public ElectSumType(string name, string type, string count, string specific, string aera)
        {
            // Name, Type, Count, Specific and Aera come straight from the arguments; nothing is
            // trimmed or validated.
            Name = name;
            Type = type;
            Count = count;
            Specific = specific;
            Aera = aera;
            // Both collections are created here, so a newly built row has empty, non-null Calcs
            // and datasourceids.
            Calcs = new List<ElectSingleCalc>();
            datasourceids = new List<string>();
        }

        /// <summary>
        /// Type 的另一名字
        /// </summary>
        public string type
        {
            // Read-only second name for Type, backed by the same field.
            get { return this.aType; }
        }
        
        /// <summary>
        /// 将少量代码设置一下增加可以读性
        /// </summary>
        public void SetPrice(string a)
        {
            // Same effect as assigning Price directly.
            Price = a;
        }
        /// <summary>
        /// 存储工程量和对应回路值
        /// </summary>
        /// <param name="s">改类的统计方法</param>
        /// <param name="o">系统只对其中的电压等级做统计</param>
        /// <param name="p">这次的统计是施工还是监理的工程量</param>
        /// <param name="a">工程量</param>
        /// <param name="b">统计工程量</param>
        /// <param name="c">统计工程量问题回路所在的总单相层数</param>
        /// <param name="v">这次统计时所被选择的对象回路数</param>
        public void AddCalc(string s,string o,string p,string a,int b,int c,string v=null)
        {
            // The arguments are passed on in a different order from AddCalc's own: s becomes id, v
            // becomes SystemID, o becomes calc, p becomes ExtMessage, a becomes EleName, b becomes
            // scale and c becomes count. For example AddCalc("t1","f","p","L1",2,5) stores id
            // "t1", SystemID null, calc "f", ExtMessage "p", EleName "L1", scale 2 and count 5.
            Calcs.Add(new ElectSingleCalc(s,v,o,p,a,b,c));
        }
    }

    /// <summary>
    /// 进行某种类型工程量的和使用的回路，主要是方便统计的类型，比如计算电线
    /// 这种类型是由铜芯电力电缆加铝芯电力电缆加电力电缆
    /// 是三张表的共用，所以单独建一个类用于工作
    /// </summary>
    [Serializable]
    public class ElectSingleCalc
    {
        /// <summary>
        /// 用于记录是那张表的ID
        /// </summary>
        private string aid;
        /// <summary>
        /// 当前统计其的回路的名称
        /// </summary>
        private string asystemid;
        /// <summary>
        /// 最后统计使用的公式
        /// </summary>
        private string acalc;
        /// <summary>
        /// 额外的信息（或者先考虑其中的提示信息）
        /// </summary>
        private string aExtMessage;
        /// <summary>
        ///通过了解当前回路名第一个英文字符是不是L判断是那种类型的统计
        /// </summary>
        private string aEleName;
        /// <summary>
        /// 该方案的系数，由于在新的变动中发现只有结构首L层中的数据会出现类似 (a-b)*k的计算.我只做除法计算
        /// 如果不对是我的的问题
        /// </summary>
        private int ascale;
        /// <summary>
        /// 记录统计当前的数量
        /// </summary>
        private int acount;

        /// <summary>
        /// Each argument is stored through its property in the order given here; this order differs
        /// from AddCalc's parameter order.
        /// </summary>
        public ElectSingleCalc(string id, string systemid, string calc, string extmessage, string elename, int scale, int count)
        {
            this.id = id;
            SystemID = systemid;
            this.calc = calc;
            ExtMessage = extmessage;
            EleName = elename;
            this.scale = scale;
            this.count = count;
        }

        /// <summary>
        /// 用于记录是那张表的ID
        /// </summary>
        public string id
        {
            // id has only a setter, so the stored table ID cannot be read back through this class.
            set { this.aid = value; }
        }

        /// <summary>
        /// 当前统计其的回路的名称
        /// </summary>
        public string SystemID
        {
            // SystemID is null when the entry was added through AddCalc without its optional v
            // argument.
            get
            {
                return asystemid;
            }
            set { this.asystemid = value; }
        }

        /// <summary>
        /// 最后统计使用的公式
        /// </summary>
        public string calc
        {
            // The formula is write-only; no getter exposes it.
            set { this.acalc = value; }
        }

        /// <summary>
        /// 额外的信息（或者先考虑其中的提示信息）
        /// </summary>
        public string ExtMessage
        {
            // The extra message is write-only as well.
            set { this.aExtMessage = value; }
        }

        /// <summary>
        ///通过了解当前回路名第一个英文字符是不是L判断是那种类型的统计
        /// </summary>
        public string EleName
        {
            // EleName is one of the few readable values on this class, along with SystemID and
            // count.
            get
            {
                return aEleName;
            }
            set
            {
                this.aEleName = value;
            }
        }

        /// <summary>
        /// 该方案的系数，由于在新的变动中发现只有结构首L层中的数据会出现类似 (a-b)*k的计算.我只做除法计算
        /// 如果不对是我的的问题
        /// </summary>
        public int scale
        {
            // scale is an int, so any coefficient passed in is a whole number; it has no getter.
            set { this.ascale = value; }
        }

        /// <summary>
        /// 记录统计当前的数量
        /// </summary>
        public int count
        {
           
            // Unlike scale, count can be read back.
            set { this.acount = value; }
            get { return acount; }
        }
    }
    /// <summary>
    /// 代码
    /// </summary>
    public class DefineCodeModel
    {
        /// <summary>
        /// 代码编码
        /// </summary>
        private string acode;
        private string aname;
        private string acount;
        private string aprice;
        /// <summary>
        /// Row position, stored as given with no range check.
        /// </summary>
        private int arowIndex;
        /// <summary>
        /// 重构潜在问题：老程序中数据量的单位决定了做计算时使用了电拖统计,所以重构时在增加几个如果全是用t做统计会不用在额外的处理
        /// </summary>
        private bool aisSystem;

        /// <summary>
        /// The constructor does not create this list; it stays null until list is set, so the
        /// indexer throws NullReferenceException before then.
        /// </summary>
        private List<DefineCodeModel> alist;
        public string code
        {
            get { return acode; }
            set { this.acode = value; }
        }

        public string name
        {
            get
            {
                return aname;
            }
            set { this.aname = value; }
        }

        public string count
        {
           
            get 
            {
                return this.acount;
            }
            set 
            {
                this.acount = value;
            }
        }
        
        public string price
        {
            get { return this.aprice; }
            set { this.aprice = value; }
        }

        /// <summary>
        /// 行数
        /// </summary>
        public int rowIndex
        {
            get { return this.arowIndex; }
            set { this.arowIndex = value; }
        }

        public bool isSystem
        {
            get { return this.aisSystem; }
            set { this.aisSystem = value; }
        }

        /// <summary>
        /// 主要重构的数据电力电缆的数据存储在另外三张表的数据后做统计.剩余的计算都存在一张表
        /// </summary>
        public List<DefineCodeModel> list
        {
            get { return alist; }
            set { this.alist = value; }
        }

        /// <summary>
        /// Every field except the nested list is filled from the arguments; list is left null.
        /// </summary>
        public DefineCodeModel(string code, string name, string count, string price, int rowIndex, bool isSystem)
        {
            this.code = code;
            this.name = name;
            this.count = count;
            this.price = price;
            this.rowIndex = rowIndex;
            this.isSystem = isSystem;
        }

        /// <summary>
        /// Set-only indexer: model[i] = x replaces element i of list, so i must be between 0 and
        /// list.Count - 1 or the List indexer throws ArgumentOutOfRangeException; model[i] cannot
        /// be read.
        /// </summary>
        public DefineCodeModel this[int i]
        {
            set
            {
                list[i] = value;
            }
        }
       
    }

    /// <summary>
    /// 字节和对象间的转换
    /// </summary>
    public class ByteReFormatte
    {
        /// <summary>
        /// 将对象转成字节
        /// </summary>
        /// <param name="obj">要转成的对象</param>
        public static byte[] Object2Bytes(object obj)
        {
            // A null object gives a null array instead of a serialised empty value.
            if (obj == null)
                return null;
            byte[] arr;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // BinaryFormatter walks the whole object graph; any reached type without
                // [Serializable], such as DefineCodeModel, ExtendText or CommunalTable, makes
                // Serialize throw SerializationException.
                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(ms, obj);
                // ToArray copies the written bytes, so the array stays valid after the using block
                // disposes the stream.
                arr = ms.ToArray();
            }
            return arr;
        }
        /// <summary>
        /// 将字节转成对象
        /// </summary>
        /// <param name="arr">要传的对象的字节数组</param>
        public static object Bytes2Object(byte[] arr)
        {
            object obj;
            // Null maps back to null, so Bytes2Object(Object2Bytes(null)) is null.
            if (arr == null)
                obj = null;
            else
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(arr))
                {
                    System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    // Deserialize rebuilds the graph from the start of the stream; the caller must
                    // cast the result, and bytes that are not a complete serialised graph make it
                    // throw.
                    obj = formatter.Deserialize(ms);
                }
            return obj;
        }
    }

    /// <summary>
    /// Only minPoint can be read back; maxPoint and text have setters only.
    /// </summary>
    public class ExtendText
    {
        private Location minPoint1;
        private Location maxPoint1;
        private string text1;

        public Location minPoint { get { return minPoint1; } set { minPoint1 = value; } }
        public Location maxPoint { set { this.maxPoint1 = value; } }
        public string text { set { this.text1 = value; } }
    }

    /// <summary>
    /// 将信息导出到excel时使用的实体类，用于封装数据
    /// </summary>
    [Serializable]
    public class WindModel
    {
        /// <summary>
        /// 导出数据的编码
        /// </summary>
        private string[] aids;
        private string acode;
        private string aname;
        private string acount;
        private string aprice;
                
        /// <summary>
        /// Not created by any constructor here, so it stays null until set, unlike the list in
        /// ElectSumType.
        /// </summary>
        private List<string> adatasourceids;
            
        
            /// <summary>
            /// 导出数据的编码
            /// </summary>
            public string[] ids
            {
                // The array is stored by reference; changes made by the caller after setting are
                // visible through ids.
                get { return this.aids; }
                set { this.aids = value; }
            }
        
            public string code
            {
                get
                {
                    return acode;
                }
                set { this.acode = value; }
            }
        
            public string name
            {
                get 
                {
                    return aname;
                }
                set { this.aname = value; }
            }
        
            public string count
            {
                get { return this.acount; }
                set { this.acount = value; }
            }
        
            /// <summary>
            /// price is write-only on this model.
            /// </summary>
            public string price
            {
                set { this.aprice = value; }
            }

            /// <summary>
            /// Returns null until a list has been assigned.
            /// </summary>
            public List<string> datasourceids
            {
                get { return adatasourceids; }
                set { adatasourceids = value; }
            }
      
    }

    /// <summary>
    /// 用于定义一些代码相关的关键字
    /// </summary>
    public class CutKeyValue
    {
        /// <summary>
        /// 土方工程相关类
        /// </summary>
        public static List<string> earthwork = new List<string>() { "出外墙", "埋地水平", "水平埋地" };

        /// <summary>
        /// 刷油工程
        /// </summary>
        public static List<string> brushwork = new List<string>() { "屋面层水平", "屋面层垂直" };

        /// <summary>
        /// 管道防腐根据外壁防腐定义做扩展
        /// </summary>
        public static List<string> anticorrosivework = new List<string>() { "出外墙", "埋地水平", "水平埋地" };

        /// <summary>
        /// 绝热工程
        /// </summary>
        public static List<string> keepwarmwork = new List<string>() { "埋地水平", "屋面层水平", "屋面层垂直" };

        /// <summary>
        /// 非标准管件安装
        /// </summary>
        public static List<string> gougework = new List<string>() { "压槽水平管" };

        /// <summary>
        /// 垂直立管管卡
        /// </summary>
        public static List<string> pipeholder_Vertical =new List<string>() { "垂直立管"};

        /// <summary>
        /// 平面管卡
        /// </summary>
        public static List<string> pipeholder_Plane = new List<string>() { "楼层水平" };

        /// <summary>
        /// 室内管道支吊架
        /// </summary>
        public static List<string> pontholder = new List<string>() { "楼层水平"};
    }

    /// <summary>
    /// 通用表格(主要整合了阀门，风道配件，风阀,也是扩展时用于计算的地方)
    /// </summary>
    public class CommunalTable
    {
        /// <summary>
        ///信息文件的构造是由文件构成的，文件构成的缺点就是不好操作，所以有得到的数据，我就先放到内存中方便扩展
        /// </summary>
        private WindTable awindtable;

        /// <summary>
        ///-同样是风阀
        /// </summary>
        private ValveTable avalvetable;

        /// <summary>
        /// -同样是风阀阀阀
        /// </summary>
        private GuideVaneTable aguidevanetable;

        /// <summary>
        /// -电气的表格(认为电气在实际工程中的价值是不太大的,所以重构中放弃了电气相关的统计)
        /// </summary>
        private ElectricTable aelectricTable;

        /// <summary>
        /// 现在根据数据库得到数据表，将表设置到.datatable 是后面做扩展使用
        /// </summary>
        private System.Data.DataTable aAlltable;

        /// <summary>
        /// 扩展在一套数据下做统计时由于要根绝不同名选择统计.所以将当前类型对一个的五个数字做切割.判断是不是可以统计
        ///电气得到的数据表不一样的类型不一样的算法最后行成一个数据也是考虑使用字典进行存储.
        /// </summary>
        private Dictionary<string, string> acodeMsgdics;

        /// <summary>
        /// 储存当前功能区统计的类型
        /// </summary>
        private Dictionary<string, List<string>> aElectricalMenuDics;

        /// <summary>
        ///信息文件的构造是由文件构成的，文件构成的缺点就是不好操作，所以有得到的数据，我就先放到内存中方便扩展
        /// </summary>
        public WindTable windtable
        {
            // No field in CommunalTable is created by the class itself; each property returns null
            // until a caller assigns it.
            get { return awindtable; }
            set { this.awindtable = value; }
        }

        /// <summary>
        ///-同样是风阀阀
        /// </summary>
        public ValveTable valvetable
        {
            get { return this.avalvetable; }
            set { this.avalvetable = value; }
        }

        /// <summary>
        /// -同样是风阀阀阀
        /// </summary>
        public GuideVaneTable guidevanetable
        {
            get { return this.aguidevanetable; }
            set { this.aguidevanetable = value; }
        }

        /// <summary>
        /// -电气的表格(认为电气在实际工程中的价值是不太大的,所以重构中放弃了电气相关的统计)
        /// </summary>
        public ElectricTable electricTable
        {
            get { return aelectricTable; }
            set { this.aelectricTable = value; }
        }

        /// <summary>
        /// 现在根据数据库得到数据表，将表设置到.datatable 是后面做扩展使用
        /// </summary>
        public System.Data.DataTable Alltable
        {
            // The DataTable is stored by reference, not copied.
            get { return this.aAlltable; }
            set { this.aAlltable = value; }
        }

        /// <summary>
        /// 扩展在一套数据下做统计时由于要根绝不同名选择统计.所以将当前类型对一个的五个数字做切割.判断是不是可以统计
        ///电气得到的数据表不一样的类型不一样的算法最后行成一个数据也是考虑使用字典进行存储.
        /// </summary>
        public Dictionary<string, string> CodeMsgDics
        {
            // Keys and values are strings; looking up a key on this dictionary before it is
            // assigned throws NullReferenceException, and a missing key throws
            // KeyNotFoundException.
            get { return this.acodeMsgdics; }
            set { this.acodeMsgdics = value; }
        }

        /// <summary>
        /// 储存当前功能区统计的类型
        /// </summary>
        public Dictionary<string, List<string>> ElectricalMenuDics
        {
            // Maps a key to a list of type names; the setter stores the caller's dictionary
            // itself.
            get { return this.aElectricalMenuDics; }
            set { this.aElectricalMenuDics = value; }
        }
    }
}
