/*
 * Holds one low-voltage start module from a drawing takeoff as string fields behind properties;
 * posistion3, textureid and specificationid can be set but not read back. The count1 setter ties
 * the quantity to the name: it drops the quantity when no name is set and sets the presence flag
 * from whether a quantity remains. Because of this, name1 must be assigned before count1. SetID
 * fills the text-label and legend IDs in one call.
 */
using System;

namespace ALRELIN._0._1
{
    /// <summary>
    /// Serialization copies the private fields, so renaming them changes the serialized form.
    /// </summary>
    [Serializable]
    public class WeakCurrentSwitchModel
    {
        /// <summary>
        /// 构件ID
        /// </summary>
        private string numberid;

        public string id
        {
            get { return numberid; }
            set { numberid = value; }
        }

        /// <summary>
        /// 图纸基建ID
        /// </summary>
        private string basicid1;

        public string basicid
        {
            get { return basicid1; }
            set { basicid1 = value; }
        }

        /// <summary>
        /// 名称1
        /// </summary>
        private string name;

        /// <summary>
        /// The count1 setter is the only code that reads this value, so it must be assigned before
        /// count1.
        /// </summary>
        public string name1 { get { return name; } set { name = value; } }

        /// <summary>
        /// 是否存在
        /// </summary>
        private bool flag1;

        /// <summary>
        /// Any later assignment to count1 overwrites the value set here.
        /// </summary>
        public bool flag { get { return flag1; } set { flag1 = value; } }
        /// <summary>
        /// 数量
        /// </summary>
        private string count;

        public string count1
        {
            get { return count; }
            set
            {
                count = value;
                // With name "A", setting "3" keeps "3" and sets flag1 true. With no name, the
                // count becomes null and flag1 becomes false.
                if (string.IsNullOrEmpty(name))
                {
                    count = null;
                };
                // An empty quantity string also counts as absent.
                if (string.IsNullOrEmpty(count)) { flag1 = false; return; };
                flag1 = true;
            }

        }

        /// <summary>
        /// 名称2
        /// </summary>
        private string name22;

        public string name2 { get { return name22; } set { name22 = value; } }

        /// <summary>
        /// 位置2
        /// </summary>
        private string posistion22;
        public string posistion2
        {
            get {
                 return posistion22; 
            }
            set { posistion22 = value; }
        }

        /// <summary>
        /// 数量2
        /// </summary>
        private string count22;
        public string count2 { get { return count22; } set { count22 = value; } }


        /// <summary>
        /// 位置3
        /// </summary>
        private string posistion32;

        public string posistion3 { set { posistion32 = value; } }


        /// <summary>
        /// 数量3
        /// </summary>
        private string count32;
        public string count3 { get { return count32; } set { count32 = value; } }


        /// <summary>
        /// 文字标记构件id
        /// </summary>
        private string textureid1;
        public string textureid { set { textureid1 = value; } }
        /// <summary>
        /// 图例id
        /// </summary>
        private string specificationid1;
        public string specificationid { set { specificationid1 = value; } }


        /// <summary>
        /// 设置id
        /// </summary>
        /// <param name="textureid">文字标记构件id</param>
        /// <param name="specificationid">图例id</param>
        /// <summary>
        /// 名称1、名称2
        /// </summary>
        public WeakCurrentSwitchModel(string name1, string name2)
        {
            this.name1 = name1;
            this.name2 = name2;
        }

        public void SetID(string textureid, string specificationid)
        {
            // The parameters share the property names, so this. is needed to reach the properties.
            this.textureid = textureid;
            this.specificationid = specificationid;
        }
    }
}
