/*
 * Serializable records that carry one drawing's result together with the handles of the entities
 * it came from; the derived record adds height values, a count for each height, and a coordinate
 * array for point results.
 */
using System;
using System.Collections.Generic;

namespace CADLocation
{
    [Serializable]
    public class DBResult
    {
        public string DocumentName { get; set; }
        public string DocTag { get; set; }
        /// <summary>
        /// Excel结果
        /// </summary>
        public string Result { get; set; }
        /// <summary>
        /// DWG实体句柄
        /// </summary>
        public List<string> Handles { get; set; }

        public DBResultState state { get; set; }

        /// <summary>
        /// 操作ID
        /// </summary>
        public string OperaID { get; set; }

        /// <summary>
        /// CAD中的名称
        /// </summary>
        public string CADName { get; set; }

        /// <summary>
        /// 数量; IsDefaultNumber says it was not counted but left at its default
        /// </summary>
        public int Number { get; set; }

        public bool IsDefaultNumber { get; set; }
    }

    [Serializable]
    public class DBPontResult : DBResult
    {
        public string Height { get; set; }

        public Dictionary<double,int> HeightCount { get; set; }

        public List<string> Height_Handles { get; set; }

        /// <summary>
        /// 点坐标
        /// </summary>
        public double[] FeaturePoint { get; set; }
        
    }
}
