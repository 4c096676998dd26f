/*
 * Holds one row of the material and system code table as strings, filled from a DataRow whose
 * columns are named in Chinese. Only systemName and specificationsName can be read back; the other
 * properties are write-only.
 */
using System.Data;

namespace ALRELIN._0._1
{
    public class CodeModel
    {
        private string _bigSystemNameCode;
        private string _systemName;
        private string _systemNameCode;
        private string _textureName;
        private string _textureNameCode;
        private string _specificationsName;
        private string _specificationsNameCode;
        private string _Code;

        public string bigSystemNameCode { set => _bigSystemNameCode = value; }
        public string systemName
        {
            get
            {
                return _systemName;
            }
            set => _systemName = value;
        }
        public string systemNameCode { set => _systemNameCode = value; }
        public string textureName { set => _textureName = value; }
        public string textureNameCode { set => _textureNameCode = value; }
        public string specificationsName { get => _specificationsName; set => _specificationsName = value; }
        public string specificationsNameCode { set => _specificationsNameCode = value; }
        public string Code { set => _Code = value; }
        public CodeModel() { }
        /// <summary>
        /// Each lookup by column name throws if the row's table lacks that column, so all eight
        /// columns must exist; a DBNull value becomes an empty string through ToString.
        /// </summary>
        public CodeModel(DataRow row)
        {
            bigSystemNameCode = row["大系统编码"].ToString();
            systemName = row["系统"].ToString();
            systemNameCode = row["系统编码"].ToString();
            var odd = row["材质"];
            textureName = odd.ToString();
            textureNameCode = row["材质编码"].ToString();
            specificationsName = row["规格"].ToString();
            specificationsNameCode = row["规格编码"].ToString();
            Code = row["编码"].ToString();
        }
    }
}
