/*
 * Serializable records that carry the outcome of a connection search. A FinalResult ties a
 * connection type and drawing name to a BasicResult linking two pipes through a point, gap or
 * well, plus further BasicResults and the search object at the end. DetectedKeyValue pairs a key
 * and value with the handles of the entities behind them. SearchObject holds a search term, its
 * match, handles and extent points for locating it in a drawing.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.Collections.Generic;

namespace CADLocation
{
    /// <summary>
    /// 井点符号与管线连通，连接类型，管线与管线连通，管线与井连通，管线与敞开点连通
    /// </summary>
    [Serializable]
    public class FinalResult
    {
        public SearchObject EndObj { get; set; }
        public BasicResult Basic { get; set; }
        public List<BasicResult> Second { get; set; }
        public ConnectionType Type { get; set; }
        public string Docname { get; set; }
        /// <summary>
        /// Only the type and document name are set here; EndObj, Basic and Second stay null until a
        /// caller assigns them.
        /// </summary>
        public FinalResult(ConnectionType type, string docname)
        {
            Type = type;
            Docname = docname;
        }
    }

    /// <summary>
    /// 两井相连
    /// </summary>
    [Serializable]
    public class BasicResult
    {
        public DetectedKeyValue FirstPipe { get; set; }
        public DetectedKeyValue SecondPipe { get; set; }
        public DetectedKeyValue Pont { get; set; }
        public DetectedKeyValue Gap { get; set; }
        public DetectedKeyValue Well { get; set; }
        public Dictionary<string, List<string>> FirstHeight { get; set; }
        public Dictionary<string, List<string>> SecondHeight { get; set; }
        public string Name { get; set; }
        public string DownHeight { get; set; }
        public string DocGuid { get; set; }
        public string Height { get; set; }

        public BasicResult()
        {
        }

        /// <summary>
        /// The floor the results are drawn on; the runs are set as they are drawn.
        /// </summary>
        public BasicResult(string name, string height, string downHeight, string docGuid)
        {
            Name = name;
            Height = height;
            DownHeight = downHeight;
            DocGuid = docGuid;
        }
    }
    [Serializable]
    public class DetectedKeyValue
    {
        public string Key { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Not created by the class, so it is null until a caller sets it.
        /// </summary>
        public List<string> Handles { get; set; }

        public DetectedKeyValue(string key, string value, List<string> handles)
        {
            Key = key;
            Value = value;
            Handles = handles;
        }
    }

    [Serializable]
    public class AppendResult : BasicResult
    {
        public DetectedKeyValue Pipe { get; set; }
        public Dictionary<string, List<string>> Height { get; set; }
        public string DocGuid { get; set; }
        public string DocName { get; set; }
        public string LayerHeight { get; set; }
    }
    [Serializable]
    public class SearchObject
    {
        public string SearchKeyWord { get; set; }
        public string SearchResultWord { get; set; }
        /// <summary>
        /// Like the other lists here, this one starts null; nothing in the class creates it.
        /// </summary>
        public List<string> handles { get; set; }
        public List<string> BasicBlock { get; set; }
        public string docName { get; set; }
        public double[] CenterPt { get; set; }
        public double[] minPt { get; set; }
        public double[] maxPt { get; set; }
        public string docGuid { get; set; }
        public List<string> PipeLayer { get; set; }
    }
}
