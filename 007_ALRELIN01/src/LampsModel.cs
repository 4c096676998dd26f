/*
 * Describes one row or one cell of a lamp table, keyed by SystemID, as a serializable record on
 * top of BaseModel. The constructor used sets modeltype to column, row or cell, and that tag tells which
 * fields carry meaning. ToString uses the same tag to pick the fields it prints. Byte arrays hold
 * the row, cell and column tags and a cell image.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALRELIN._0._1
{
    [Serializable]
    public partial class LampsModel : BaseModel
    {
        private string _SystemID;
        private string _columnName;
        private string _columnType;
        private int _columnIndex;
        private byte[] _columnTag;

        private int _rowindex;
        private byte[] _rowtag;

        private object _cellValue;
        private byte[] _cellImage;
        private byte[] _cellTag;

        /// <summary>
        /// ToString compares this case-sensitively with column, row and cell, and any other value,
        /// null included, falls to the unknown branch.
        /// </summary>
        private string _modeltype;
        public string SystemID { get => _SystemID; set => _SystemID = value; }
        public string columnName { get => _columnName; set => _columnName = value; }
        public string columnType { get => _columnType; set => _columnType = value; }
        public int columnIndex { get => _columnIndex; set => _columnIndex = value; }
        public byte[] columnTag { get => _columnTag; set => _columnTag = value; }
        public int rowindex { get => _rowindex; set => _rowindex = value; }
        public byte[] rowtag { get => _rowtag; set => _rowtag = value; }
        public object cellValue { get => _cellValue; set => _cellValue = value; }
        public byte[] cellImage { get => _cellImage; set => _cellImage = value; }
        public byte[] cellTag { get => _cellTag; set => _cellTag = value; }
        public string modeltype { get => _modeltype; set => _modeltype = value; }

        /// <summary>
        /// 行号与所属工程（即 SystemID）的另一组名字；dataSourceId 即 ID
        /// </summary>
        public int rowIndex { get => _rowindex; set => _rowindex = value; }
        public string ProjectID { get => _SystemID; set => _SystemID = value; }
        public string patternProjectid { get => _SystemID; set => _SystemID = value; }
        public string dataSourceId { get => ID; set => ID = value; }

        public LampsModel()
        {
            this.ID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 列
        /// </summary>
        public LampsModel(string _SystemID, string _columnName, string _columnType, int _columnIndex, byte[] _columnTag) : this()
        {
            this.SystemID = _SystemID;
            this.columnName = _columnName;
            this.columnType = _columnType;
            this.columnIndex = _columnIndex;
            this.columnTag = _columnTag;
            this.modeltype = "column";
        }

        /// <summary>
        /// Runs the parameterless constructor first, then marks the record as a row; the column and
        /// cell fields keep their defaults, such as columnIndex 0.
        /// </summary>
        public LampsModel(string _SystemID, int _rowindex, byte[] _rowtag): this()
        {
            this.SystemID = _SystemID;
            this.rowindex = _rowindex;
            this.rowtag = _rowtag;
            this.modeltype = "row";
        }
        public LampsModel(string _SystemID, int _rowindex, int _columnIndex, object _cellValue, byte[] _cellImage, byte[] _cellTag) : this()
        {
            this.SystemID = _SystemID;
            this.rowindex = _rowindex;
            this.columnIndex = _columnIndex;
            this.cellValue = _cellValue;
            this.cellImage = _cellImage;
            this.cellTag = _cellTag;
            this.modeltype = "cell";
        }

        /// <summary>
        /// Joins the ID with a part chosen by modeltype. A cell with ID 7, row 2, column 3 and
        /// value A gives ID:7,单元格：■columnIndex=3;■rowindex=2;■cellValue=A; and a null cellValue
        /// prints as nothing.
        /// </summary>
        public override string ToString()
        {
            var list = new List<string>();
            list.Add(string.Format("ID:{0}", this.ID));
            switch (this.modeltype)
            {
                case "column":
                    list.Add(string.Format("列：■columnName={0};■columnType={1};■columnIndex={2};", columnName, columnType, columnIndex));
                    break;
                case "row":
                    list.Add(string.Format("行：■rowindex={0};", rowindex));
                    break;
                case "cell":
                    list.Add(string.Format("单元格：■columnIndex={0};■rowindex={1};■cellValue={2};", columnIndex, rowindex, cellValue));
                    break;
                default:
                    list.Add(string.Format("未知Type：{0}", this.modeltype));
                    break;
            }
            return string.Join(",", list);
        }
    }
}
