/*
 * Holds the data the estimating tool passes around: sets of DataTables for electrical cable and
 * wiring, valve, duct-width and guide-vane tables, plus small objects for a drawn table's grid,
 * coordinates, vertex arrays, layout steps, copied cells and summary moves. Every property only
 * stores and returns its backing field, with no checks, so null or any DataTable is accepted and
 * the caller keeps ownership of the instance passed in. The classes marked [Serializable] can go
 * through binary serialization together with the DataTables and lists they hold; the grid,
 * location, height, key, vertex and step classes carry no such mark. Many properties have only a
 * setter, so their values can be assigned but are not read back by any member here. The only logic
 * is in the constructors, ElectricTable.SetTable, DefineGridTable.AddColumn/AddRow,
 * DefineColumn.CompareTo and CopyModel.Equals (same row and column).
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 电气表派对
    /// </summary>
    [Serializable]
    public class ElectricTable //: ICloneable
    {

        /// <summary>
        /// 电气箱派对
        /// </summary>
        private DataTable _Electric_Box_Table;
        /// <summary>
        /// Pass-through property: the getter returns the same DataTable instance that was assigned,
        /// so rows added through one holder are seen by every other holder of this ElectricTable;
        /// the value is null until it is set.
        /// </summary>
        public DataTable Electric_Box_Table
        {
            get
            {
               

                return _Electric_Box_Table;


            }
            set
            {
              _Electric_Box_Table=value;


            }
        }
        #region 添加新表
        /// <summary>
        /// 电气线派对
        /// </summary>
        private DataTable _Electric_Wire_Table;
        /// <summary>
        /// Same pattern as Electric_Box_Table: stores and returns the caller's table as is.
        /// </summary>
        public DataTable Electric_Wire_Table
        {
            get
            {

                return _Electric_Wire_Table;


            }
            set
            {
               _Electric_Wire_Table=value;


            }
        }
        #endregion
        #region 添加新表
        /// <summary>
        /// 电缆派对
        /// </summary>
        private DataTable _Copper_Cable_Table;
        public DataTable Copper_Cable_Table
        {
            get
            {
                

                return _Copper_Cable_Table;


            }
            set
            {
               _Copper_Cable_Table=value;


            }
        }
       

        /// <summary>
        /// 铝芯电缆派对
        /// </summary>
        private DataTable _Aluminium_Cable_Table;
        public DataTable Aluminium_Cable_Table
        {
            get
            {
               

                return _Aluminium_Cable_Table;


            }
            set
            {
                _Aluminium_Cable_Table=value;


            }
        }
        #endregion
        #region 添加新表 增加支线 2014.12.26
        /// <summary>
        /// 支线
        /// </summary>
        private DataTable _Branch_Cable_Table;
        /// <summary>
        /// Readable and writable like the tables above; assigning null is accepted and is what the
        /// getter then returns.
        /// </summary>
        public DataTable Branch_Cable_Table
        {
            get
            {


                return _Branch_Cable_Table;


            }
            set
            {
              _Branch_Cable_Table=value;


            }
        }

        #endregion

        #region 2015.1.9增加控制电缆派对
        /// <summary>
        /// 控制电缆派对
        /// </summary>
        private DataTable _Control_Cable_Table;
        public DataTable Control_Cable_Table
        {
            get
            {
                
                return _Control_Cable_Table;


            }
            set
            {
               _Control_Cable_Table=value;


            }
        }
        #endregion

        #region 添加新表
        /// <summary>
        /// 电气联络线派对
        /// </summary>
        private DataTable _Electric_MultiWire_Table;
        public DataTable Electric_MultiWire_Table
        {
            get
            {


                return _Electric_MultiWire_Table;


            }
            set
            {
              _Electric_MultiWire_Table=value;


            }
        }

        #endregion
        #region 添加新表-2015.1.7需求总结9,10
        /// <summary>
        /// 桥架电缆派对
        /// </summary>
        private DataTable _Cable_Head_Table;
        public DataTable Cable_Head_Table
        {
            get
            {


                return _Cable_Head_Table;


            }
            set
            {
              _Cable_Head_Table=value;


            }
        }
        #endregion
        #region 添加新表-2015.1.7需求总结9，10
        /// <summary>
        /// 矿物绝缘电力电缆派对
        /// </summary>
        private DataTable _Mineral_Insulated_Power_Cable_Table;
        /// <summary>
        /// Kept in its own field, apart from Mineral_Insulated_Cable_Table at the end of the class,
        /// so assigning one leaves the other unchanged.
        /// </summary>
        public DataTable Mineral_Insulated_Power_Cable_Table
        {
            get
            {
                return _Mineral_Insulated_Power_Cable_Table;
               
            }
            set
            {
               _Mineral_Insulated_Power_Cable_Table = value;
              


            }
        }


        /// <summary>
        /// 电线电缆翻合条表 2015.1.24
        /// </summary>
        private DataTable _Vertical_Cable_Table;
        public DataTable Vertical_Cable_Table
        {
            get
            {
                // The local variable holds the same reference as the field, so callers get the
                // stored table itself, not a duplicate.
                DataTable dt = _Vertical_Cable_Table;
           
                return dt;
    

            }
            set
            {
               _Vertical_Cable_Table=value;


            }
        }
        #endregion
        #region 添加新表-2015.1.11总结需求
        /// <summary>
        /// 缆套导管电缆表
        /// </summary>
        private DataTable _Cabtyre_Cable_Table;
        public DataTable Cabtyre_Cable_Table
        {
            get
            {

               
                return _Cabtyre_Cable_Table;


            }
            set
            {
               _Cabtyre_Cable_Table=value;


            }
        }

        /// <summary>
        /// 电缆通道桥架表
        /// </summary>
        private DataTable _Cables_in_Cable_Channel_Tunnel_Table;
        /// <summary>
        /// Readable and writable; the last property in this class with a getter before the run of
        /// setter-only tables that follows.
        /// </summary>
        public DataTable Cables_in_Cable_Channel_Tunnel_Table
        {
            get
            {
                return _Cables_in_Cable_Channel_Tunnel_Table;
            }
            set
            {
                _Cables_in_Cable_Channel_Tunnel_Table=value;
            }
        }

        /// <summary>
        /// 穿钢管线缆
        /// </summary>
        private DataTable _Street_Code_Metal_Fittings_Cable_Table;
        /// <summary>
        /// Setter only: the table is kept in its field, and no member of this class returns it.
        /// </summary>
        public DataTable Street_Code_Metal_Fittings_Cable_Table
        {
            set
            {
 
              _Street_Code_Metal_Fittings_Cable_Table=value;
             
            }
            
        }

        /// <summary>
        /// 线槽电缆
        /// </summary>
        private DataTable _Liner_Cable_Table;
        public DataTable Liner_Cable_Table
        {
            set
            {

              _Liner_Cable_Table=value;

            }

        }
        #endregion


        #region 电线牵引槽板铝芯表 2015.1.23
        /// <summary>
        /// 垂直线槽铝芯电缆
        /// </summary>
        private DataTable _Vertical_Channel_Aluminum_Core_Cable_Table;
        /// <summary>
        /// Setter only, like the neighbouring cable tables; the aluminium-core and copper-core
        /// tables are held in separate fields.
        /// </summary>
        public DataTable   Vertical_Channel_Aluminum_Core_Cable_Table
        {
            set
            {
             _Vertical_Channel_Aluminum_Core_Cable_Table=value;
               
            }
        }

        
        /// <summary>
        /// 垂直线槽铜芯电缆
        /// </summary>
        private DataTable _Vertical_Channel_Copper_Core_Cable_Table;
        public DataTable Vertical_Channel_Copper_Core_Cable_Table
        {
            set
            {
               _Vertical_Channel_Copper_Core_Cable_Table = value;
                
            }
        }

        /// <summary>
        /// 电缆直埋敷设电缆表
        /// </summary>
        private DataTable _Direct_buried_power_cable_Table;
        public DataTable Direct_buried_power_cable_Table
        {
            set
            {
             
              _Direct_buried_power_cable_Table=value;
               
            }
        }
        #endregion
        #region 2015.1.26防止冲突，添加属性 重矿物绝缘电缆
        /// <summary>
        /// 重矿物绝缘电缆
        /// </summary>
        private DataTable _Heavy_Mineral_Insulated_Cable_Table;
        public DataTable Heavy_Mineral_Insulated_Cable_Table
        {
            set
            {
                _Heavy_Mineral_Insulated_Cable_Table=value;
  

            }
        }
        #endregion
        #region 缺少配电箱系统接线表 2015.1.26
        /// <summary>
        /// 弱电联接管线
        /// </summary>
        private DataTable _Weak_MultiWire_Table;
        /// <summary>
        /// Setter only; the table stays in its field for the life of this object.
        /// </summary>
        public DataTable Weak_MultiWire_Table
        {
            set
            {

                _Weak_MultiWire_Table = value;

            }

        }

        /// <summary>
        /// 配电线管
        /// </summary>
        private DataTable _Power_wiring_Table;
        public DataTable Power_wiring_Table
        {
            set
            {

                _Power_wiring_Table = value;

            }
        }
        #endregion


        #region 添加一条强电出线表 2015.1.31

        /// <summary>
        /// 强电电缆导管表
        /// </summary>
        private DataTable _Weak_Cabtyre_Cable_Table;
        public DataTable Weak_Cabtyre_Cable_Table
        {
            set
            {

                _Weak_Cabtyre_Cable_Table=value;


            }

        }

        /// <summary>
        /// 弱电的线路统计表
        /// </summary>
        private DataTable _Weak_Wiring_Table;
        /// <summary>
        /// Unlike the setter-only tables around it, this one can be read back through its getter.
        /// </summary>
        public DataTable  Weak_Wiring_Table
        {
            get
            {
               
                return _Weak_Wiring_Table;


            }
            set
            {
              _Weak_Wiring_Table = value;


            }

        }
        #endregion
        #region 添加一条强电出线表 2015-5-16

        /// <summary>
        /// 照明电气表
        /// </summary>
        private DataTable _Electric_Light_Table;
        /// <summary>
        /// Readable and writable; returns the assigned instance itself.
        /// </summary>
        public DataTable Electric_Light_Table
        {
            get
            {


                return _Electric_Light_Table;


            }
            set
            {
               _Electric_Light_Table=value;

            }

        }
        #endregion
        /// <summary>
        /// 矿物绝缘电力电缆派对
        /// </summary>
        private DataTable _Mineral_Insulated_Cable_Table;
        /// <summary>
        /// Separate from Mineral_Insulated_Power_Cable_Table above.
        /// </summary>
        public DataTable Mineral_Insulated_Cable_Table
        {
            get
            {
                return _Mineral_Insulated_Cable_Table;
            }
            set
            {
                _Mineral_Insulated_Cable_Table = value;
            }
        }

        /// <summary>
        /// 按工作表名称（去掉引号和末尾的$）存入同名的表
        /// </summary>
        public void SetTable(string name, DataTable table)
        {
            var property = GetType().GetProperty(name.Trim().Trim('\'', '$'));
            if (property != null && property.PropertyType == typeof(DataTable)) property.SetValue(this, table, null);
        }
    }
    /// <summary>
    /// 暖通风阀数据表
    /// </summary>
    [Serializable]
    public class ValveTable //: ICloneable
    {
        #region 字段
        private DataTable _dt;
        /// <summary>
        /// Single table held for the valve data; the getter returns the assigned instance, null
        /// until set.
        /// </summary>
        public DataTable dt
        {
            get
            {
                
                return _dt;


            }
            set
            {
               _dt = value;


            }
        }

        #endregion
    }

    /// <summary>
    /// 风管表
    /// </summary>
    [Serializable]
    public class WindTable //: ICloneable
    {
        #region 字段

        /// <summary>
        /// 明细数据表
        /// </summary>
        private DataTable _dt_BasicWidth;
        /// <summary>
        /// Readable and writable, like dt_Code and dt_SystemWidths.
        /// </summary>
        public DataTable dt_BasicWidth
        {
            get { return _dt_BasicWidth; }
            set { _dt_BasicWidth = value; }
        }


        /// <summary>
        /// 标准管宽一览表
        /// </summary>
        private DataTable _dt_Code;
        public DataTable dt_Code
        {
            get { return _dt_Code; }
            set { _dt_Code = value; }
        }


        /// <summary>
        /// 管宽系列一览表
        /// </summary>
        private List<WindSystemWidthTable> _dt_SystemWidths;
        /// <summary>
        /// Stores the caller's list itself, so later Add or Remove calls on that list change what
        /// this WindTable holds; its elements are WindSystemWidthTable, which is serializable, so
        /// the list serializes along with the WindTable.
        /// </summary>
        public List<WindSystemWidthTable> dt_SystemWidths
        {
            get { return _dt_SystemWidths; }
            set { _dt_SystemWidths = value; }
        }
        #endregion

    }

    /// <summary>
    /// 各个管宽系列
    /// </summary>
    [Serializable]
    public class WindSystemWidthTable
    {
        #region 字段

        private string _System;
        public string System
        {
            set { _System = value; }
        }
        private DataTable _dt_Width;
        public DataTable dt_Width
        {
            get { return _dt_Width; }
            set { _dt_Width = value; }
        }
        /// <summary>
        /// Assigns through the properties, so the name and table are stored exactly as passed, null
        /// included; the name can be set here but is not read back by any member of this class.
        /// </summary>
        public WindSystemWidthTable(string System, DataTable dt_Width)
        {
            this.System = System;
            this.dt_Width = dt_Width;
        }

        /// <summary>
        /// 适用的系统ID（即 System）、地区与定额年份
        /// </summary>
        public string CompatibleID
        {
            get { return _System; }
        }
        public string area { get; set; }
        public int year { get; set; }
        #endregion
    }

    /// <summary>
    /// 导流片表
    /// </summary>
    [Serializable]
    public class GuideVaneTable //: ICloneable
    {
        #region 字段

        /// <summary>
        /// 导流片数表
        /// </summary>
        private DataTable _dt_Count;
        /// <summary>
        /// Readable and writable, like dt_Aera beside it.
        /// </summary>
        public DataTable dt_Count
        {
            get
            {
               
                return _dt_Count;

            }
            set
            {
               _dt_Count=value;


            }
        }

        /// <summary>
        /// 风管面积数表
        /// </summary>
        private DataTable _dt_Aera;
        public DataTable dt_Aera
        {
            get
            {

               return _dt_Aera;


            }
            set
            {

               _dt_Aera=value;


            }

        }
        #endregion
    }
    /// <summary>
    /// Grid model of a drawn table: columns carry x bounds, rows carry y bounds and their cells. No
    /// member of this class reads or writes _minX and _minY, and the class carries no
    /// [Serializable] mark.
    /// </summary>
    public class DefineGridTable
    {
        #region 字段
        /// <summary>
        /// 最小点X坐标值
        /// </summary>
        private int _minX;

        /// <summary>
        /// 最小点Y坐标值
        /// </summary>
        private int _minY;

        /// <summary>
        /// 列数据
        /// </summary>
        private List<DefineColumn> _Columns = new List<DefineColumn>();
        /// <summary>
        /// AddColumn appends through this getter, so assigning null here makes the next AddColumn
        /// call throw a NullReferenceException.
        /// </summary>
        public List<DefineColumn> Columns
        {
            get
            {
                
                return _Columns;


            }
            set
            {
              _Columns=value;


            }
        }
        /// <summary>
        /// 行数据
        /// </summary>
        private List<DefineRow> _Rows = new List<DefineRow>();
        /// <summary>
        /// The field starts as an empty list, and assigning replaces it with the caller's list.
        /// </summary>
        public List<DefineRow> Rows
        {
            get { return _Rows; }
            set { _Rows = value; }
        }
        #endregion

        #region 添加列
        /// <summary>
        /// 添加列
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public DefineColumn AddColumn(int columnIndex)
        {
            // Creates a column whose min_x and max_x stay at their default 0, sets only its index
            // and appends it; nothing checks for an existing index, so calling AddColumn(2) twice
            // leaves two columns with ColumnIndex 2. The returned instance is the one stored in
            // the list, so the caller sets its x bounds on it afterwards.
            DefineColumn d = new DefineColumn();
            d.ColumnIndex = columnIndex;
            Columns.Add(d);
            return d;
        } 
        #endregion

        #region 添加行
        /// <summary>
        /// 添加行
        /// </summary>
        public DefineRow AddRow(int rowIndex)
        {
            DefineRow d = new DefineRow();
            d.RowIndex = rowIndex;
            Rows.Add(d);
            return d;
        }
        #endregion

        /// <summary>
        /// Nested column type; ColumnIndex is an int position while min_x and max_x are doubles,
        /// and CompareTo orders columns by max_x alone.
        /// </summary>
        public class DefineColumn : IComparable<DefineColumn>
        {
            #region 字段

            private int _ColumnIndex;
            public int ColumnIndex
            {
                get
                {
                   
                    return _ColumnIndex;

                }
                set
                {
                   _ColumnIndex=value;


                }
            }
            private double _min_x;
            public double min_x
            {
                get
                {
                  
                    return _min_x;


                }
                set
                {
                   _min_x=value;


                }
            }
            private double _max_x;
            public double max_x
            {
                get { return _max_x; }
                set
                {
                   

                   _max_x=value;


                }
            }
            public int CompareTo(DefineColumn other)
            {
                // Returns a positive value when this column's max_x is the larger one, a negative
                // value when it is the smaller one and 0 when they are equal. A null other throws a
                // NullReferenceException when other.max_x is
                // read.
                return this.max_x.CompareTo(other.max_x);
            } 
            #endregion
        }

        /// <summary>
        /// Nested row type; RowIndex is setter only, and Cells starts as an empty list until a
        /// setter replaces it.
        /// </summary>
        public class DefineRow
        {
            #region 字段

            private int _RowIndex;
            public int RowIndex
            {
                set { _RowIndex = value; }
            }

            /// <summary>
            /// Created with the row, so a row always holds a non-null list unless null is assigned
            /// through Cells.
            /// </summary>
            private List<DefineCell> _Cells = new List<DefineCell>();
            public List<DefineCell> Cells
            {
                get { return _Cells; }
                set { _Cells = value; }
            }
            private double _min_y;
            public double min_y
            {
                get { return _min_y; }
                set { _min_y = value; }
            }
            private double _max_y;
            public double max_y
            {
                get { return _max_y; }
                set { _max_y = value; }
            }
            #endregion
        }

        /// <summary>
        /// Cell position plus content; Value and Tag are typed object, so any value, boxed numbers
        /// included, can be stored.
        /// </summary>
        public class DefineCell
        {
            #region 字段
           
            /// <summary>
            /// 行号
            /// </summary>
            private int _RowIndex;
            public int RowIndex
            {
                set { _RowIndex = value; }
            }
            /// <summary>
            /// 列号
            /// </summary>
            private int _ColumnIndex;
            public int ColumnIndex
            {
                set { _ColumnIndex = value; }
            }
            /// <summary>
            /// 单元格值
            /// </summary>
            private object _Value;
            public object Value
            {
                set { _Value = value; }
            }
            /// <summary>
            /// 单元格文字属性
            /// </summary>
            private object _Tag;
            public object Tag
            {
                set { _Tag = value; }
            }
            #endregion
        }
    }
    /// <summary>
    /// 坐标对象
    /// </summary>
    public class Location
    {
        #region 字段
        /// <summary>
        /// X点坐标值
        /// </summary>
        private double _X;
        /// <summary>
        /// Setter only; the constructor assigns it, while Y can also be read.
        /// </summary>
        public double X
        {
            set { _X = value; }
        }
        /// <summary>
        /// Y点坐标值
        /// </summary>
        private double _Y;
        public double Y
        {
            get
            {
                
                return _Y;


            }
            set
            {
               _Y=value;


            }
        }
        /// <summary>
        /// Sets both coordinates through the property setters; there is no parameterless
        /// constructor, so every Location needs its x and y up front.
        /// </summary>
        public Location(double x, double y)
        {
            X = x;
            Y = y;
        } 
        #endregion
    }
    /// <summary>
    /// 局部区间
    /// </summary>
    public class Height
    {
        #region 字段
        /// <summary>
        /// 天花板分段编号
        /// </summary>
        private string _key;
        public string key
        {
            set { _key = value; }
        }
        /// <summary>
        /// 平均高度
        /// </summary>
        private int _value;
        /// <summary>
        /// Inside this setter, value is the setter's parameter, not this property, so the assigned
        /// int is what lands in _value.
        /// </summary>
        public int value
        {
            set { _value = value; }
        } 
        #endregion
    }

    /// <summary>
    /// Public fields, not properties; end_ent_arr is not initialised, so it is null until a list is
    /// assigned.
    /// </summary>
    public class KeyObject
    {
        #region 字段
        
        public object start_ent;

        public List<object> end_ent_arr; 
        #endregion Ag品桥架管线为start_ent, 照度计算点为end_ent_arr
    }
    /// <summary>
    /// 顶点对象
    /// </summary>
    public class Vertics
    {
        #region 字段
        /// <summary>
        /// 二维顶点数组
        /// </summary>
        private double[] _vertics2d;
        /// <summary>
        /// Stores the caller's array itself, so later writes to that array show through this
        /// object.
        /// </summary>
        public double[] vertics2d
        {
            get { return _vertics2d; }
            set { _vertics2d = value; }
        }
        /// <summary>
        /// 三维顶点数组
        /// </summary>
        private double[] _vertics3d;
        public double[] vertics3d
        {
            get
            {
                
                return _vertics3d;


            }
            set
            {
                _vertics3d=value;

            }
        } 
        #endregion
    }

    /// <summary>
    /// 布置点对象
    /// </summary>
    public class Step
    {
        #region 字段

        /// <summary>
        /// 坐标值
        /// </summary>
        private double _X;
        /// <summary>
        /// Filled from p[0] by the constructor.
        /// </summary>
        public double X
        {
            get { return _X; }
            set { _X = value; }
        }
        /// <summary>
        /// 坐标值
        /// </summary>
        private double _Y;
        public double Y
        {
            get { return _Y; }
            set { _Y = value; }
        }
        /// <summary>
        /// 水平坐标点标识
        /// </summary>
        private int _Index_X;
        public int Index_X
        {
            get { return _Index_X; }
            set { _Index_X = value; }
        }

        /// <summary>
        /// 垂直坐标点标识
        /// </summary>
        private int _Index_Y;

        /// <summary>
        /// Readable after construction, like X, Y and Index_X.
        /// </summary>
        public int Index_Y
        {
            get
            {

                
                return _Index_Y;


            }
            set
            {

                _Index_Y=value;

            }
        }

        /// <summary>
        /// 目前支持几个方向
        /// </summary>
        private Direction _Direct;
        public Direction Direct
        {
            set { _Direct = value; }
        }

        public Step(double[] p)
        {
            // p must be non-null with at least two elements: null throws a NullReferenceException
            // and a one-element array an IndexOutOfRangeException. Elements past index 1 are
            // ignored, so { 3.5, 8.0, 1.0 } gives X 3.5 and Y 8.0.
            X = p[0];
            Y = p[1];
            // Both grid indexes start at 1 and the direction at Direction.Left, whatever point is
            // passed in.
            Index_X = 1;
            Index_Y = 1;
            this.Direct = Direction.Left;

        } 
        #endregion
    }
    /// <summary>
    /// Copy对象
    /// </summary>
    [Serializable]
    public class CopyModel
    {
        #region 字段

        /// <summary>
        /// Declaring the two-argument constructor stops C# from supplying a default one, so this
        /// keeps new CopyModel() available, for example to object initialisers.
        /// </summary>
        public CopyModel()
        {

        }
        /// <summary>
        /// Builds a copy of cell a moved to another row: the column, value and tag come from a,
        /// while the row always comes from the rowindex parameter. A null a throws a
        /// NullReferenceException.
        /// </summary>
        public CopyModel(CopyModel a, int rowindex)
        {
            this.rowindex = rowindex;
            this.columnindex = a.columnindex;
            // Object references are assigned, so the new model and a point at the same cellvalue
            // and celltag objects; nothing is cloned.
            this.cellvalue = a.cellvalue;
            this.celltag = a.celltag;

        }

        public CopyModel(CopyModel a, int rowindex, int columnindex) : this(a, rowindex)
        {
            this.columnindex = columnindex;
        }

        /// <summary>
        /// 复制表格单元格的位置、值和Tag
        /// </summary>
        public CopyModel(System.Windows.Forms.DataGridViewCell cell)
        {
            this.rowindex = cell.RowIndex;
            this.columnindex = cell.ColumnIndex;
            this.cellvalue = cell.Value;
            this.celltag = cell.Tag;
        }

        /// <summary>
        /// 同一行同一列的单元格视为相同
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as CopyModel;
            return other != null && other.rowindex == rowindex && other.columnindex == columnindex;
        }

        public override int GetHashCode()
        {
            return rowindex * 397 ^ columnindex;
        }
        private int _rowindex;
        public int rowindex
        {
            // The copy constructor sets the row from its parameter, not from a.
            get { return _rowindex; }
            set { _rowindex = value; }
        }

        private int _columnindex;
        public int columnindex
        {
            get { return _columnindex; }
            set { _columnindex = value; }
        }
        private object _cellvalue;
        public object cellvalue
        {
            get
            {
               
                return _cellvalue;


            }
            set
            {
              _cellvalue=value;


            }

        }
        private object _celltag;
        public object celltag
        {
            get
            {
                
                return _celltag;


            }
            set
            {
               _celltag=value;

            }
        } 
        #endregion
    }

    /// <summary>
    /// 询量表移动位置
    /// </summary>
    [Serializable]
    public class SummaryMoveLocationModel
    {
        #region 字段

        /// <summary>
        /// Every field here is a string, and each can be read back.
        /// </summary>
        private string _systemids;
        public string systemids
        {
            get { return _systemids; }
            set { _systemids = value; }

        }

        public SummaryMoveLocationModel(string systemids, string thissummaryname, string lastsummaryname)
        {
            this.systemids = systemids;
            this.thissummaryname = thissummaryname;
            this.lastsummaryname = lastsummaryname;
        }
        private string _thissummaryname;
        public string thissummaryname
        {
            get { return _thissummaryname; }
            set { _thissummaryname = value; }
        }
        /// <summary>
        /// Readable and writable; returns the stored string, null until assigned.
        /// </summary>
        private string _lastsummaryname;
        public string lastsummaryname
        {
            get
            {
                
                return _lastsummaryname;


            }
            set
            {

                _lastsummaryname = value;
           

            }

        } 
        #endregion
    }
}
