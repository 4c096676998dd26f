/*
 * Holds drainage pipes as a tree of planar points, each child being the far end of a straight
 * segment that starts at its parent, and searches that tree recursively. The caller seeds a
 * running minimum and two node references. Check then walks every segment depth-first and leaves
 * in them the parent and child of the segment nearest a manhole centre. GetSonNodeCount and
 * CollectHandles also walk the whole tree. GetRoot appends a DBLine to a shared list for each
 * segment that ends at a leaf with a handle.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using System.Windows.Forms;

namespace CADLocation
{
    [Serializable]
    public partial class WaterStruct
    {
        public string Guid { get; set; }

        /// <summary>
        /// A null Handle marks a node without a drawing entity: CollectHandles skips it and GetRoot
        /// returns false for it.
        /// </summary>
        public string Handle { get; set; }


        /// <summary>
        /// Only indices 0 and 1 (x, y) are read here.
        /// </summary>
        public double[] Point { get; set; }

        public List<WaterStruct> Sons { get; set; }

        /// <summary>
        /// 管径标记 of the segment that ends at this node, set when the tree is labelled.
        /// </summary>
        public string MarkValue { get; set; }

        /// <summary>
        /// The node's point with its Guid.
        /// </summary>
        public DefinePoint Coord
        {
            get { return new DefinePoint(Point, Guid); }
        }

        /// <summary>
        /// The handles of the drawing entities (blocks) at the node with the Guid and below it;
        /// empty when no node has it.
        /// </summary>
        public List<string> SumBlock(string guid)
        {
            List<string> handles = new List<string>();
            WaterStruct node = Find(guid);
            if (node != null)
                node.CollectHandles(handles);
            return handles;
        }

        private WaterStruct Find(string guid)
        {
            if (Guid == guid)
                return this;
            foreach (WaterStruct son in Sons)
            {
                WaterStruct found = son.Find(guid);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// A node without children and without a drawing entity (Handle null).
        /// </summary>
        public WaterStruct(string guid, double[] point)
        {
            Guid = guid;
            Point = point;
            Sons = new List<WaterStruct>();
        }

        public WaterStruct(string guid, Point3d point) : this(guid, point.ToArray())
        {
        }

        public WaterStruct AddSon(string guid, Point3d point)
        {
            return AddSon(guid, point.ToArray());
        }

        /// <summary>
        /// 管线总长: the planar length of every segment below this node.
        /// </summary>
        public double GetLength()
        {
            double length = 0;
            foreach (WaterStruct son in Sons)
            {
                length += WMMath.Distance(Point, son.Point) + son.GetLength();
            }
            return length;
        }

        /// <summary>
        /// Puts a new node at point into the segment from this node to the child whose segment
        /// passes nearest point, so that child hangs from the new node; without children the new node is
        /// simply a child.
        /// </summary>
        public WaterStruct InsertNode(string guid, double[] point)
        {
            WaterStruct nearest = null;
            double min = double.MaxValue;
            foreach (WaterStruct son in Sons)
            {
                double dist = WMMath.Dist_PointToLine(point, Point, son.Point);
                if (dist < min)
                {
                    min = dist;
                    nearest = son;
                }
            }
            WaterStruct node = AddSon(guid, point);
            if (nearest != null)
            {
                Sons.Remove(nearest);
                node.Sons.Add(nearest);
            }
            return node;
        }

        /// <summary>
        /// Returns the new child so the caller can keep building the tree beneath it.
        /// </summary>
        public WaterStruct AddSon(string guid, double[] point)
        {
            WaterStruct waterStruct = new WaterStruct(guid, point);
            Sons.Add(waterStruct);
            return waterStruct;
        }

        /// <summary>
        /// shortestpipelen must start large, for example double.MaxValue, or no segment can win.
        /// The test uses &lt;=, so on a tie the segment visited later wins.
        /// </summary>
        public void Check(DefineBlock block, ref WaterStruct quicktreenode1, ref WaterStruct quicktreenode2, ref double shortestpipelen)
        {
            foreach (WaterStruct pipestruct in this.Sons)
            {
                double[] vector1 = new double[]
                {
                block.center[0] - this.Point[0],//向量1：井到管起始点
                block.center[1] - this.Point[1]
                };
                double[] vector2 = new double[]
                {
                block.center[0] - pipestruct.Point[0],//向量2：井到管线终止点
                block.center[1] - pipestruct.Point[1]
                };
                // A dot product that is not positive means the centre sees the two ends at 90° or
                // more. The centre then lies inside the circle whose diameter is the segment,
                // which rules out points well beyond either end.
                double dot = vector1[0] * vector2[0] + vector1[1] * vector2[1];
                if (dot <= 0.0)//如果两个向量的夹角>=90°成立（等于0为了防止重复井）
                {
                    // The size of the 2D cross product is twice the triangle's area, which equals
                    // the segment length times the centre's distance from the line, so dividing by
                    // the length leaves that distance. Example:
                    // centre (0,0) with ends (-1,1) and (1,1) gives vectors (1,-1) and (-1,-1),
                    // dot 0, cross -2 and length 2, so 1 is compared.
                    double distance = vector1[0] * vector2[1] - vector1[1] * vector2[0];
                    if (distance < 0.0)
                    {
                        distance = -distance;
                    }
                    double seglen = Math.Sqrt((vector1[0] - vector2[0]) * (vector1[0] - vector2[0]) + (vector1[1] - vector2[1]) * (vector1[1] - vector2[1]));
                    if (seglen > 0.0)
                    {
                        distance /= seglen;
                    }
                    if (distance <= shortestpipelen)
                    {
                        shortestpipelen = distance;
                        quicktreenode1 = this;
                        quicktreenode2 = pipestruct;
                    }
                }
                // Recursion comes after the test, so every deeper segment competes against the
                // same running minimum.
                pipestruct.Check(block, ref quicktreenode1, ref quicktreenode2, ref shortestpipelen);
            }
        }

        /// <summary>
        /// Of the blocks, the one that the tree's nearest segment (by Check) passes closest,
        /// while nearer than shortestpipelen: shortestpipelen then holds that measure, node the
        /// upper node of the segment and bind the block.
        /// </summary>
        public void Check(List<DefineBlock> blocks, ref double shortestpipelen, ref WaterStruct node, ref DefineBlock bind)
        {
            foreach (DefineBlock block in blocks)
            {
                WaterStruct node1 = null, node2 = null;
                double shortest = shortestpipelen;
                Check(block, ref node1, ref node2, ref shortest);
                if (node1 != null && shortest < shortestpipelen)
                {
                    shortestpipelen = shortest;
                    node = node1;
                    bind = block;
                }
            }
        }

        /// <summary>
        /// Hangs an existing node, with its subtree, below this one.
        /// </summary>
        public void AddSon(WaterStruct son)
        {
            Sons.Add(son);
        }

        /// <summary>
        /// Adds the number of all descendants onto whatever count already holds; this node is not
        /// counted.
        /// </summary>
        public void GetSonNodeCount(ref int count)
        {
            List<WaterStruct> list = this.Sons;//当前节点的子节点
            foreach (WaterStruct pipestruct in list)
            {
                count++;
                pipestruct.GetSonNodeCount(ref count);
            }
        }

        /// <summary>
        /// Pre-order: a node's handle is added before those of its descendants.
        /// </summary>
        private void CollectHandles(List<string> str)
        {
            if (this.Handle != null)
            {
                str.Add(this.Handle);
            }
            foreach (WaterStruct pipestruct in this.Sons)
            {

                pipestruct.CollectHandles(str);
            }
        }

        /// <summary>
        /// Returns true only for a leaf with a handle, and an inner node always returns false. A
        /// DBLine is therefore made only for a segment whose end is such a leaf.
        /// </summary>
        public bool GetRoot(List<DBLine> infolist, bool dellong = false)
        {
            bool result;
            if (this.Sons.Count != 0)//雨水管线不为空
            {
                foreach (WaterStruct item in this.Sons)
                {
                    //循环子管线
                    //产生当前管线起始点到子管线结束点的信息
                    if (item.GetRoot(infolist, dellong))
                    {
                        DBLine newline = new DBLine() { pt_st = Point, pt_ed = item };
                        // Length is the planar distance from the parent's point to the leaf's
                        // point.
                        newline.Length = WMMath.Distance(newline.pt_ed.Point, newline.pt_st);
                        //管线容器存入
                        infolist.Add(newline);
                    }
                }
                result = false;
            }
            else
            {
                if (this.Handle != null)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }
    }
}
