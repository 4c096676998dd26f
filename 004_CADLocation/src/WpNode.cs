/*
 * Represents one node of a parsed pipe network tree: an ID, a point, an Ordinary flag, a list of
 * block strings and its child nodes in Son.
 */
using System;
using System.Collections.Generic;

namespace CADLocation
{
    /// <summary>
    /// 解析一颗树的节点
    /// </summary>
    [Serializable]
    public class WpNode
    {
        public List<WpNode> Son { get; set; }
        public double[] Point { get; set; }
        public string ID { get; set; }
        public bool Ordinary { get; set; }
        public List<string> blocks { get; set; }
        public WpNode(string ID, bool Ordinary, double[] Point)
        {
            this.ID = ID;
            this.Ordinary = Ordinary;
            // Son and blocks start empty, so a tree is built by adding children to a parent's Son.
            Son = new List<WpNode>();
            this.Point = Point;
            List<string> temp = new List<string>();
            blocks = temp;
        }

    }
}
