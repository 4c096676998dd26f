/*
 * Holds one handwritten calculation item as plain strings on top of BaseModel; only code and
 * BeforeID can be read back, and every other property is write-only.
 */
namespace ALRELIN._0._1
{
    public class HandWritingModel : BaseModel
    {
        private string _type;
        private string _code;
        private string _item;
        private string _calc;
        private string _unit;
        private string _remark;
        private string _BeforeType;
        private string _BeforeID;
        public string type { set => _type = value; }
        public string code { get => _code; set => _code = value; }
        public string item { set => _item = value; }
        public string calc { set => _calc = value; }
        public string unit { set => _unit = value; }
        public string remark { set => _remark = value; }
        public string BeforeType { set => _BeforeType = value; }
        public string BeforeID { get => _BeforeID; set => _BeforeID = value; }

        /// <summary>
        /// Leaves every field null until its setter is called.
        /// </summary>
        public HandWritingModel()
        {

        }
    }
}
