/*
 * Holds serializable drawing-item models for electrical and low-voltage work. The basic models
 * carry layer, height and point data. The full models add system, loop, specification and raw byte
 * payloads such as lines, location and result. Each low-voltage type extends its electrical
 * counterpart, and the ToString overrides produce short labelled summaries.
 */
using System;
using System.Collections.Generic;

namespace ALRELIN._0._1
{
    [Serializable]
    public class ElectricalBasicModel : BaseModel
    {
        private string _layerHeight;
        private string _retain;
        /// <summary>
        /// Point and location data are kept as raw bytes; nothing in these classes reads or
        /// converts them.
        /// </summary>
        private byte[] _startpoint;
        private string[] _layers;
        private string _Multiple;
        private byte[] _Multiplelocation;



        public string layerHeight { get => _layerHeight; set => _layerHeight = value; }
        public string Retain { get => _retain; set => _retain = value; }
        public byte[] startpoint { get => _startpoint; set => _startpoint = value; }
        public string[] layers { get => _layers; set => _layers = value; }
        /// <summary>
        /// No default is set here, so Multiple stays null on basic models until a caller assigns
        /// it.
        /// </summary>
        public string Multiple { get => _Multiple; set => _Multiple = value; }
        public byte[] Multiplelocation { get => _Multiplelocation; set => _Multiplelocation = value; }

        /// <summary>
        /// 配电箱的工程ID：读取时 ID 取自 ProjectID 列
        /// </summary>
        public string ProjectID { get => ID; set => ID = value; }

        /// <summary>
        /// 强电计算窗口AddRows 查找上级回路用的来源与上级编号、名称（不存入文件）
        /// </summary>
        public string SourceID { get; set; }
        public string ParentNumber { get; set; }
        public string ParentName { get; set; }

        /// <summary>
        /// 用另一个配电箱的信息更新本配电箱
        /// </summary>
        public void UpdateModel(ElectricalBasicModel model)
        {
            name = model.name;
            orderID = model.orderID;
            sign = model.sign;
            layerHeight = model.layerHeight;
            Retain = model.Retain;
            startpoint = model.startpoint;
            layers = model.layers;
            Multiple = model.Multiple;
            Multiplelocation = model.Multiplelocation;
        }
    }

    [Serializable]
    public class WeakCurrentBasicModel : ElectricalBasicModel
    {
        private string _TextureID;
        private string _systemid;
        private string _textureType;




        public string TextureID { get => _TextureID; set => _TextureID = value; }
        public string systemid { get => _systemid; set => _systemid = value; }
        public string textureType { get => _textureType; set => _textureType = value; }
        public string SystemID { get => _systemid; set => _systemid = value; }

        /// <summary>
        /// 复制一个弱电图元
        /// </summary>
        public WeakCurrentBasicModel DeepClone()
        {
            var model = (WeakCurrentBasicModel)MemberwiseClone();
            if (layers != null) model.layers = (string[])layers.Clone();
            return model;
        }


        /// <summary>
        /// Formats TextureID, the inherited name and textureType into one labelled line;
        /// string.Format shows any null value as empty text.
        /// </summary>
        public override string ToString()
        {
            string strContext = "材质ID：{0}；材质名称：{1}；材质类型：{2}";
            strContext = string.Format(strContext, TextureID, name, textureType);
            return strContext;
        }
    }

    [Serializable]
    public class ElectricalModel : BaseModel
    {
        private string _TextureID;
        private string _SystemID;
        private string _loop;
        private string _specifications;
        private string _endload;
        private string _Multiple;
        private byte[] _endpoint;
        private byte[] _lines;
        private byte[] _location;
        private string _OrderID;
        private string _type;
        private byte[] _Result;
        private byte[] _CellInfo;



        public string TextureID { get => _TextureID; set => _TextureID = value; }
        public string SystemID { get => _SystemID; set => _SystemID = value; }
        public string loop { get => _loop; set => _loop = value; }
        public string specifications { get => _specifications; set => _specifications = value; }
        public string endload { get => _endload; set => _endload = value; }
        public string Multiple { get => _Multiple; set => _Multiple = value; }
        public byte[] endpoint { get => _endpoint; set => _endpoint = value; }
        public byte[] lines { get => _lines; set => _lines = value; }
        public byte[] location { get => _location; set => _location = value; }
        public string OrderID { get => _OrderID; set => _OrderID = value; }
        public string type { get => _type; set => _type = value; }
        public byte[] Result { get => _Result; set => _Result = value; }
        public byte[] CellInfo { get => _CellInfo; set => _CellInfo = value; }

        /// <summary>
        /// 所属配电箱（工程）ID：读取时 TextureID 取自 ProjectID 列
        /// </summary>
        public string ProjectID { get => TextureID; set => TextureID = value; }
        public string basicId { get => TextureID; set => TextureID = value; }

        /// <summary>
        /// 强电计算窗口AddRows 查找上级回路用的来源、编号与名称（不存入文件）
        /// </summary>
        public string SourceID { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// 临时计算的行不进汇总
        /// </summary>
        public bool TemporaryCalculation { get; set; }


        /// <summary>
        /// Every new instance starts with Multiple as the text "1", unlike the basic models.
        /// </summary>
        public ElectricalModel()
        {
            Multiple = "1";
        }

        /// <summary>
        /// Joins SystemID with the inherited ExtName; SystemID "S1" and ExtName "Lamp" give
        /// "SystemID:S1,ExtName:Lamp".
        /// </summary>
        public override string ToString()
        {
            string strContext = "SystemID:{0},ExtName:{1}";
            strContext = string.Format(strContext, SystemID, ExtName);
            return strContext;
        }
    }

    [Serializable]
    public class WeakCurrentModel : ElectricalModel
    {
        private string _basicid;
        /// <summary>
        /// This field and the Multiple property below hide those in ElectricalModel, so code typed
        /// as ElectricalModel sets the base field while code typed as WeakCurrentModel sets this
        /// one.
        /// </summary>
        private string _Multiple;
        private List<string> _ids;
        private List<string> _calcs;
        private string _DataType;



        public string basicid { get => _basicid; set => _basicid = value; }
        public string Multiple { get => _Multiple; set => _Multiple = value; }
        /// <summary>
        /// ids and calcs start null, because no list is created for them, unlike the rack
        /// containers.
        /// </summary>
        public List<string> ids { get => _ids; set => _ids = value; }
        public List<string> calcs { get => _calcs; set => _calcs = value; }
        public string DataType { get => _DataType; set => _DataType = value; }

        /// <summary>
        /// 所属弱电图元（工程）ID，即 basicid
        /// </summary>
        public new string ProjectID { get => _basicid; set => _basicid = value; }
        public string WeakCurrentBasicID { get => _basicid; set => _basicid = value; }
        public string parentname { get => _basicid; set => _basicid = value; }
        public string 材质类型ID { get => _basicid; set => _basicid = value; }

        /// <summary>
        /// 导入表中的设备名称、型号规格、单位、数量、电压、功率、钢管
        /// </summary>
        public string EquipmentName { get; set; }
        public string Specifications { get; set; }
        public string Units { get; set; }
        public string EquipmentNumber { get; set; }
        public string Voltage { get; set; }
        public string Power { get; set; }
        public string MetalTube { get; set; }

        /// <summary>
        /// 文件中保存的这一行；文件中没有时为本身
        /// </summary>
        public WeakCurrentModel GetBaseModel()
        {
            return BllInstance.Weakcurrentbll.GetByDatasourceid(ID) ?? this;
        }


        /// <summary>
        /// The base constructor runs first and sets ElectricalModel's copy of Multiple to "1". This
        /// constructor then sets the hiding copy, so both start as "1".
        /// </summary>
        public WeakCurrentModel()
        {
            Multiple = "1";
        }


    }
}
