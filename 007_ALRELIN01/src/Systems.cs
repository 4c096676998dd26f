/*
 * Holds one system's identity and data for serialization. The constructor passes its four
 * arguments through the property setters, while Datas and Keys stay null until assigned
 * separately.
 */
using System;
using System.Collections.Generic;

namespace ALRELIN._0._1
{
    /// <summary>
    /// The attribute lets runtime formatters serialize every field.
    /// </summary>
    [Serializable]
    public class Systems
    {
        string systemName;
        string systemType;
        string guid;
        List<DefinedataCollection> collections;
        List<Definedata> datas;
        List<string> keys;
        public string SystemName { get { return this.systemName; } set { systemName = value; } }
        public string SystemType { get { return systemType; } set { systemType = value; } }
        public string Guid { get { return guid; } set { guid = value; } }
        public List<DefinedataCollection> Collection { get { return collections; } set { collections = value; } }
        public List<Definedata> Datas { get { return datas; } set { datas = value; } }
        /// <summary>
        /// Keys is null after construction, so callers must assign a list before adding entries.
        /// </summary>
        public List<string> Keys { get { return keys; } set { keys = value; } }
        public Systems(string systemName, string systemType, string guid, List<DefinedataCollection> Collection)
        {
            this.SystemName = systemName;
            this.SystemType = systemType;
            this.Guid = guid;
            this.Collection = Collection;

        }
    }
}
