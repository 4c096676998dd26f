/*
 * Serializable records for layer-level search output. ResultLayer keys a block by document tag,
 * name and handle. InteropLayer carries a layer's name, count and owning document, with system ids
 * set afterward. DefineText captures a text entity's string and handle together with its layer.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.Collections.Generic;

namespace CADLocation
{
    [Serializable]
   public class ResultLayer
    {
        public string DocTag { get; set; }//廊号
        public string DocName { get; set; }//文件名
        public string Handle { get; set; }
        public List<string> Handles { get; set; }
        public string BlockName { get; set; }
        /// <summary>
        /// 标记物名称: what the program's column of this layer counts
        /// </summary>
        public string TaggingThingsString { get; set; }
        public ResultLayer(string docname,string doctag,string handle,string blockname)
        {
            DocTag = doctag;
            DocName = docname;
            Handle = handle;
            // Handles starts empty, so callers can add to it at once; Handle remains a separate
            // single value.
            Handles = new List<string>();
            BlockName = blockname;
        }
    }

    [Serializable]
    public class InteropLayer
    {
        public string Name { get; set; }
        public string Count { get; set; }
        public string Handle { get; set; }
        public string DocGuid { get; set; }
        public string DocName { get; set; }
        /// <summary>
        /// Both ids can only change through SetSysId and stay null until it is called.
        /// </summary>
        public string BasicSysId { get; private set; }
        public string SysId { get; private set; }
        /// <summary>
        /// docname defaults to an empty string when left out.
        /// </summary>
        public InteropLayer(string name, string handle, string count, string docguid, string docname = "")
        {
            Name = name;
            Handle = handle;
            Count = count;
            DocGuid = docguid;
            DocName = docname;
        }

        public void SetSysId(string basicsysid, string sysid)
        {
            BasicSysId = basicsysid;
            SysId = sysid;
        }

        /// <summary>
        /// The handle of the layer's outline, which the program hands on as the column's handle.
        /// </summary>
        public override string ToString()
        {
            return Handle;
        }
    }

    [Serializable]
    public class DefineText
    {
        public string LayerName { get; set; }
        public string Text { get; set; }
        public string Handle { get; set; }
        public DefineText(string layername, DBText text)
        {
            LayerName = layername;
            Text = text.TextString;
            // Handle.ToString gives the handle as a hexadecimal string, the same form used for
            // handles elsewhere in these records.
            Handle = text.Handle.ToString();
        }

        public DefineText(string layername, MText text)
        {
            LayerName = layername;
            // MText.Text returns the string without inline formatting codes, unlike Contents.
            Text = text.Text;
            Handle = text.Handle.ToString();
        }
    }
}
