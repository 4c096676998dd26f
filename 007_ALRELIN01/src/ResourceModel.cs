/*
 * Defines three templates built on BaseModel. SpecificationsModel is a specification with an
 * owner, a texture ID and a remark. SystemModel is a system type with an order and a list of IDs.
 * TextureModel is a material tied to a system and a project. Only SystemModel is marked
 * Serializable. TextureModel's full constructor passes the system ID, owner and order to the
 * BaseModel constructor, then fills its own type, name and order fields. The ToString overrides
 * give a short text form of a specification and a material.
 */
using ALRELIN._0._1;
using System;
using System.Collections.Generic;

namespace ALRELIN._0._1
{
    #region 规格模板

    public class SpecificationsModel : BaseModel
    {
        /// <summary>
        /// 所属产品
        /// </summary>
        private string _ascriptionID;
        /// <summary>
        /// 所属产品
        /// </summary>
        public string ascriptionID
        {
            get { return _ascriptionID; }
            set { _ascriptionID = value; }
        }

        /// <summary>
        /// 规格材质
        /// </summary>
        private string _textureID;

        /// <summary>
        /// 规格材质
        /// </summary>
        public string TextureID
        {
            get { return _textureID; }
            set { _textureID = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _remark;

        /// <summary>
        /// 备注
        /// </summary>
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// 规格名称（name 的另一名字）
        /// </summary>
        public string SpecificationsName
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 规格材质（TextureID 的另一组名字）
        /// </summary>
        public string textureID { get { return TextureID; } }
        public string textureId { get { return TextureID; } }
        public string textureid { get { return TextureID; } }

        /// <summary>
        /// 材质名称
        /// </summary>
        public string texturename { get; set; }

        public SpecificationsModel()
        {
        }

        public SpecificationsModel(string id, string name, int? orderid, string textureid, string remark) : base(id, name, orderid)
        {
            TextureID = textureid;
            this.remark = remark;
        }

        /// <summary>
        /// 复制一个规格
        /// </summary>
        public SpecificationsModel CopyNew()
        {
            return (SpecificationsModel)MemberwiseClone();
        }

        public override string ToString()
        {
            // Formats only the inherited orderID. An orderID of 3 gives "3", and a null orderID
            // gives an empty string, because string.Format writes null arguments as nothing.
            return string.Format("{0}", orderID);
        }
    } 

    #endregion

    #region 系统类型模板
    /// <summary>
    /// 系统类型模板
    /// </summary>
    [Serializable]
    public class SystemModel : BaseModel
    {
        /// <summary>
        /// 系统类型
        /// </summary>
        private string etb;

        /// <summary>
        /// 系统类型
        /// </summary>
        public string systemtype
        {
            get { return etb; }
            set { etb = value; }
        }

        /// <summary>
        /// 系统类型顺序ID
        /// </summary>
        private int etc;

        /// <summary>
        /// 系统类型顺序ID
        /// </summary>
        public int systemtypeorderid
        {
            get { return etc; }
            set { etc = value; }
        }

        /// <summary>
        /// ''属于这类系统类型的ID列表
        /// </summary>
        private List<string> etd;

        /// <summary>
        /// ''属于这类系统类型的ID列表
        /// </summary>
        public List<string> idlist
        {
            set { etd = value; }
        }

        /// <summary>
        /// Every instance starts with an empty list, assigned through the write-only idlist setter.
        /// This means etd is not null right after construction.
        /// </summary>
        public SystemModel()
        {
            idlist = new List<string>();
        }

        public SystemModel(string id, string name, int orderid, string systemtype, int systemtypeorderid) : this()
        {
            ID = id;
            this.name = name;
            orderID = orderid;
            this.systemtype = systemtype;
            this.systemtypeorderid = systemtypeorderid;
        }

        /// <summary>
        /// 系统ID（ID 的另一组名字）
        /// </summary>
        public string SYSTEMID { get { return ID; } }
        public string attr7 { get { return ID; } }
    } 
    #endregion

    #region 材质

    /// <summary>
    /// 材质模板
    /// </summary>
    public class TextureModel : BaseModel
    {
        /// <summary>
        /// 所属
        /// </summary>
        private string _ascriptionID;

        /// <summary>
        /// 所属
        /// </summary>
        public string ascriptionID
        {
            get { return _ascriptionID; }
            set { _ascriptionID = value; }
        }


        /// <summary>
        /// 类型，系统类型，规格 默认材料类型
        /// </summary>
        private string _textureType;

        /// <summary>
        /// 类型，系统类型，规格 默认材料类型
        /// </summary>
        public string textureType
        {
            get { return _textureType; }
            set { _textureType = value; }
        }


        /// <summary>
        /// 系统名
        /// </summary>
        private string _systemName;
        /// <summary>
        /// 系统名
        /// </summary>
        public string systemName
        {
            get { return _systemName; }
            set { _systemName = value; }
        }


        /// <summary>
        /// 类型顺序
        /// </summary>
        private int _typeorderid;
        /// <summary>
        /// 类型顺序
        /// </summary>
        public int typeorderid
        {
            get { return _typeorderid; }
            set { _typeorderid = value; }
        }

        /// <summary>
        /// 工程名
        /// </summary>
        private string _projectName;

        /// <summary>
        /// 工程名
        /// </summary>
        public string projectName
        {
            get { return _projectName; }
            set { _projectName = value; }
        }

        /// <summary>
        /// 系统ID
        /// </summary>
        private string _systemID;

        /// <summary>
        /// 系统ID
        /// </summary>
        public string systemID
        {
            get { return _systemID; }
            set { _systemID = value; }
        }
        /// <summary>
        /// 旧标识点名称
        /// </summary>
        private string _oldname;
        /// <summary>
        /// 旧标识点名称
        /// </summary>
        public string oldname
        {
            get { return _oldname; }
            set { _oldname = value; }
        }

        /// <summary>
        /// ID 与 systemID 的另一名字
        /// </summary>
        public string id { get { return ID; } }
        public string patternSystemID { get { return systemID; } }

        /// <summary>
        /// 同类材质的编号：tb_Texture 没有此列，每个材质自成一类
        /// </summary>
        public string typecdID { get { return ID; } }
        /// <summary>
        /// 所属、系统名的另一组名字
        /// </summary>
        public string refrence { get { return ascriptionID; } }
        public string textureTypeName { get { return systemName; } }

        /// <summary>
        /// 复制一个材质
        /// </summary>
        public TextureModel DeepCopy()
        {
            return (TextureModel)MemberwiseClone();
        }

        /// <summary>
        /// Leaves every field at its default: null for the strings and 0 for typeorderid.
        /// </summary>
        public TextureModel()
        {
        }

        /// <summary>
        /// Forwards systemid, ascriptionID and orderid to the BaseModel constructor, then sets the
        /// material-specific fields that the base does not take.
        /// </summary>
        public TextureModel(string systemid, string ascriptionID, string type, int? orderid, string systemname, int typeorderid) : base(systemid, ascriptionID, orderid)
        {

            textureType = type;
            // Sets orderID directly from orderid after the base call. orderID therefore ends up
            // equal to orderid, null included, whatever the base constructor did with it.
            orderID = orderid;

            systemName = systemname;
            // The this qualifier is needed because the parameter typeorderid hides the property of
            // the same name. Without it the parameter would be assigned to itself.
            this.typeorderid = typeorderid;
        }

        public override string ToString()
        {
            // Uses this class's systemID and projectName. A material with systemID "S1" and
            // projectName "P" gives "SystemID=S1,ProjectName=P", and null values appear as empty
            // text.
            return string.Format("SystemID={0},ProjectName={1}", systemID, projectName);
        }



        #endregion
    }
}
