//序列化数据
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;
using System;

namespace CADLocation
{
    [Serializable]
    public partial class DataCollection
    {
        public string Layer { get; set; }

        public List<Handle> Handles { get; set; }

        /// <summary>
        /// Starts with an empty handle list so that AddHandles can append right away.
        /// </summary>
        public DataCollection(string layer)
        { 
            Layer = layer;

            List<Handle> handles = new List<Handle>();

            Handles = handles;
        }

        /// <summary>
        /// Stores the given list as passed, which may be null.
        /// </summary>
        public DataCollection(string layer,List<Handle> handles)
        {
            //图层
            Layer = layer;

            Handles = handles;
        }

        public void AddHandles(Handle handle)
        {
            // Creates the list on the first add when the constructor was given a null list.
            if (Handles == null)
                Handles = new List<Handle>();

            List<Handle> list = Handles;

            list.Add(handle);
        }
    }
}
