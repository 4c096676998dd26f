/*
 * Holds a pipe network as a tree of PipeStruct nodes. Each node has a point, an optional
 * connection point, child nodes and an optional height label. Trees are built top-down with
 * AddSon, which gives each child a depth one more than its parent. A tree can later be split with
 * InsertNode, or reversed by ReRoot so that a chosen node becomes the root. Combine2Line walks the
 * tree depth-first and emits one RealPipe per parent-child edge, skipping edges inside one block.
 * During that walk it fills a height-keyed dictionary of block handles, inserting label blocks
 * through the shared SubClass settings when asked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
    /// <summary>
    /// 管道结构体
    /// </summary>
    [Serializable]
    public partial class PipeStruct
    {
        /// <summary>
        /// depth
        /// </summary>
        public int Deep { get; set; }

        /// <summary>
        /// Point and handle of this node; the handle is what Search, ReRoot, Container and
        /// GetHandles compare against.
        /// </summary>
        public DefinePoint Self { get; set; }

        /// <summary>
        /// Stays null until the first child is added, so leaves keep a null list and every walk
        /// checks for null before iterating.
        /// </summary>
        public List<PipeStruct> Son { get; set; }

        /// <summary>
        /// When set, its point is written before this node's coordinates (as parent) or after them
        /// (as child) in an emitted segment.
        /// </summary>
        public PointConn Conn { get; set; }

        public bool Connected { get; set; }

        /// <summary>
        /// Two linked nodes with the same non-null value emit no segment between them; it is also
        /// what gets recorded in blockAddr when no new block is created.
        /// </summary>
        public string BlockHandle { get; set; }

        public bool IsStart { get; set; }

        /// <summary>
        /// A non-empty value makes the node be recorded in blockAddr under this text as key, and
        /// labelled "距地" plus this text when blocks are created.
        /// </summary>
        public string Height { get; set; }

        public int Count { get; set; }

        /// <summary>
        /// Every constructor sets this to false; Search uses it to prefer a block node on the path
        /// over the exact match.
        /// </summary>
        public bool IsBlockNode { get; set; }

        /// <summary>
        /// Every constructor takes the depth explicitly; AddSon passes the parent's Deep + 1, so a
        /// root started at 0 gives children 1, grandchildren 2, and so on.
        /// </summary>
        /// <summary>
        /// An empty root at depth 0, without a point.
        /// </summary>
        public PipeStruct()
        {
            IsBlockNode = false;
        }

        public PipeStruct(DefinePoint define, bool isStart, int depth)
        {
            Self = define;
            IsStart = isStart;
            IsBlockNode = false;
            Deep = depth;
        }

        public PipeStruct(double[] points, bool isStart, string handle, int depth)
        {
            var define = new DefinePoint(points, handle);
            Self = define;
            IsStart = isStart;
            IsBlockNode = false;
            Deep = depth;
        }

        public PipeStruct(Point3d point, bool isStart, string handle, int depth)
        {
            var define = new DefinePoint(point, handle);
            Self = define;
            IsStart = isStart;
            IsBlockNode = false;
            Deep = depth;
        }

        /// <summary>
        /// 设置连接点
        /// </summary>
        public void SetConn(DefinePoint define, double weight, ConnectType type)
        {
            // Replaces any earlier connection point; a node holds at most one.
            var conn = new PointConn(define, weight, type);
            Conn = conn;
        }

        /// <summary>
        /// 设置连接点
        /// </summary>
        public void SetConn(Point3d point, string handle, double weight, ConnectType type)
        {
            var conn = new PointConn(point, handle, weight, type);
            Conn = conn;
        }

        /// <summary>
        /// 设置连接点
        /// </summary>
        public void SetConn(double[] point, double weight, ConnectType type)
        {
            var conn = new PointConn(point, weight, type);
            Conn = conn;
        }

        /// <summary>
        /// [兼容性API]将传入的节点合并到原有的连接节点中
        /// </summary>
        public void UpdateConn(DefinePoint define, double weight, ConnectType type)
        {
            // Only calls SetConn, so the old connection is overwritten, not merged.
            this.SetConn(define, weight, type);
        }


        /// <summary>
        /// 添加子节点
        /// </summary>
        /// <returns>子节点</returns>
        public PipeStruct AddSon(DefinePoint define, bool isStart)
        {
            // Created on first use, which keeps leaves at a null Son.
            if (Son == null)
                Son = new List<PipeStruct>();
            var item = new PipeStruct(define, isStart, Deep + 1);
            Son.Add(item);
            return item;
        }

        public PipeStruct AddSon(double[] define, bool isStart, string handle)
        {
            if (Son == null)
                Son = new List<PipeStruct>();
            var item = new PipeStruct(define, isStart, handle, Deep + 1);
            Son.Add(item);
            return item;
        }

        public PipeStruct AddSon(Point3d define, bool isStart, string handle)
        {
            if (Son == null)
                Son = new List<PipeStruct>();
            var item = new PipeStruct(define, isStart, handle, Deep + 1);
            Son.Add(item);
            return item;
        }

        /// <summary>
        /// 添加子节点
        /// </summary>
        public void AddSon(PipeStruct define)
        {
            // Attaches the node as it is: its Deep and its subtree are left unchanged, which is
            // how ReRoot and InsertNode move existing branches.
            if (Son == null)
                Son = new List<PipeStruct>();
            Son.Add(define);
        }

        /// <summary>
        /// 合并线
        /// </summary>
        public List<RealPipe> Combine2Line(Dictionary<string, List<string>> blockAddr, bool createBlock)
        {
            var buff = new List<RealPipe>();
            Combine2Line(this, buff, blockAddr, createBlock);
            return buff;
        }

        public List<RealPipe> Combine2RealLine(Dictionary<string, List<string>> blockAddr, bool createBlock)
        {
            var buff = new List<RealPipe>();
            Combine2Line(this, buff, blockAddr, createBlock);
            // Returns a separate list holding the same RealPipe objects as the walk produced.
            var rets = new List<RealPipe>();
            foreach (var item in buff)
            {
                rets.Add(item);
            }
            return rets;
        }

        /// <summary>
        /// 以指定节点为根重组管道树后合并线
        /// </summary>
        public List<RealPipe> Combine2RealLine(PipeStruct pipeStruct, string lineHandle, Dictionary<string, List<string>> blockAddr, bool createBlock)
        {
            PipeStruct node = null;
            // ReRoot changes this tree in place; afterwards this node hangs below the found node
            // instead of being the root.
            this.ReRoot(ref node, pipeStruct.Self.Handle);
            if (node != null)
            {
                // The segment walk then starts from the handle lineHandle within the re-rooted
                // tree.
                return node.Combine2RealLine(lineHandle, blockAddr, createBlock);
            }
            // Null, not an empty list, when the handle is not in the tree.
            return null;
        }

        /// <summary>
        /// 从指定句柄的节点开始合并线
        /// </summary>
        public List<RealPipe> Combine2RealLine(string lineHandle, Dictionary<string, List<string>> blockAddr, bool createBlock)
        {
            // Search can return a block-node ancestor of the exact match, so the walk may start
            // above it.
            var node = Search(lineHandle);
            var rets = new List<RealPipe>();
            if (node != null)
            {
                rets = node.Combine2RealLine(blockAddr, createBlock);
                var parentLines = new List<RealPipe>();
                // GetParentPipes receives the whole tree and the found node; its results are appended after
                // the segments of the found node's subtree.
                GetParentPipes(this, node, parentLines, null, blockAddr, createBlock);
                rets.AddRange(parentLines);
            }
            return rets;
        }

        /// <summary>
        /// 将指定句柄的节点调整为根节点
        /// </summary>
        /// <param name="root">找到的节点</param>
        /// <param name="handle">节点句柄</param>
        private PipeStruct ReRoot(ref PipeStruct root, string handle)
        {
            // Once the target is found, later siblings return at once without searching.
            if (root != null)
                return null;
            if (Self.Handle == handle)
            {
                root = this;
                return this;
            }
            if (Son == null)
                return null;
            PipeStruct parent = null;
            for (int index = 0; index < Son.Count; index++)
            {
                // A non-null return means the target lies in this child's branch; that child is
                // detached from this node's list.
                parent = Son[index].ReRoot(ref root, handle);
                if (parent != null)
                {
                    Son.RemoveAt(index);
                    break;
                }
            }
            if (parent != null)
            {
                // Reverses the edge: this node becomes a child of the node that was its child. For
                // A→B→C re-rooted at C, B goes under C, then A under B, giving C→B→A.
                parent.AddSon(this);
                return this;
            }
            return null;
        }

        /// <summary>
        /// 合并线
        /// </summary>
        public void Combine2Line(PipeStruct node, List<RealPipe> list, Dictionary<string, List<string>> blockAddr, bool createBlock)
        {
            // Leaves emit nothing; segments come only from nodes with children.
            if (node.Son != null)
            {
                var connCoor = new List<double>();
                var nodeLabelled = false;
                if (node.Conn != null)
                {
                    connCoor.Add(node.Conn.point.X);
                    connCoor.Add(node.Conn.point.Y);
                }
                foreach (var item in node.Son)
                {
                    // Both nodes lie in the same block, so no segment is emitted and the walk just
                    // continues into the child.
                    if (node.BlockHandle != null && item.BlockHandle != null &&
                        node.BlockHandle == item.BlockHandle)
                    {
                        Combine2Line(item, list, blockAddr, createBlock);
                    }
                    else
                    {
                        // Layout is [parent conn, parent, child, child conn], each conn optional.
                        // With parent conn (0,0), parent (1,0), child (5,0) and no child conn,
                        // Coor is [0,0,1,0,5,0].
                        var coor = new List<double>();
                        coor.AddRange(connCoor);
                        coor.Add(node.Self.X);
                        coor.Add(node.Self.Y);
                        coor.Add(item.Self.X);
                        coor.Add(item.Self.Y);
                        var temp = new List<double>();
                        if (item.Conn != null && item.Conn.point != null)
                        {
                            temp.Add(item.Conn.point.X);
                            temp.Add(item.Conn.point.Y);
                            coor.AddRange(temp);
                        }
                        var dc = new RealPipe();
                        // The segment takes the text before the first underscore of the parent's
                        // handle, so "2A3F_1" gives LineHandle "2A3F".
                        var _handles = node.Self.Handle.Split(new[] { '_' });
                        if (_handles.Length > 0)
                        {
                            var _handle = _handles[0];
                            dc.LineHandle = _handle;
                        }
                        // A node ending several segments is labelled or recorded only once.
                        if (!string.IsNullOrEmpty(node.Height) && !nodeLabelled)
                        {
                            nodeLabelled = true;
                            if (!blockAddr.ContainsKey(node.Height))
                                blockAddr.Add(node.Height, new List<string>());
                            if (createBlock)
                            {
                                // The shared attribute dictionary is set right before each insert,
                                // so the value must be written before InsertBlock reads it.
                                SubClass.BlockAttdef["垂直"] = "距地" + node.Height;
                                var blockReference = BlockManager.InsertBlock(SubClass.Tran, HostApplicationServices.WorkingDatabase, SubClass.BlockID, node.Self.ToP3d(), SubClass.BlockScale,
                SubClass.BlockAttdef, SubClass.BlockLayer, SubClass.BlcokColor);
                                blockAddr[node.Height].Add(blockReference.Handle.ToString());
                            }
                            else blockAddr[node.Height].Add(node.BlockHandle);
                        }
                        if (!string.IsNullOrEmpty(item.Height) && !EmitsSegment(item))
                        {
                            if (!blockAddr.ContainsKey(item.Height))
                                blockAddr.Add(item.Height, new List<string>());
                            if (createBlock)
                            {
                                SubClass.BlockAttdef["垂直"] = "距地" + item.Height;
                                var blockReference = BlockManager.InsertBlock(SubClass.Tran, HostApplicationServices.WorkingDatabase, SubClass.BlockID, item.Self.ToP3d(), SubClass.BlockScale,
                SubClass.BlockAttdef, SubClass.BlockLayer, SubClass.BlcokColor);
                                blockAddr[item.Height].Add(blockReference.Handle.ToString());
                            }
                            else blockAddr[item.Height].Add(item.BlockHandle);
                        }
                        dc.Coor = coor;
                        list.Add(dc);
                        // The segment is added before recursing, so the list comes out in
                        // depth-first pre-order.
                        Combine2Line(item, list, blockAddr, createBlock);
                    }
                }
            }
        }

        private static bool EmitsSegment(PipeStruct p)
        {
            return p.Son != null && p.Son.Any(s => p.BlockHandle == null || s.BlockHandle == null || p.BlockHandle != s.BlockHandle);
        }

        /// <summary>
        ///  查找
        /// </summary>
        public PipeStruct Search(string handle)
        {
            // A direct match returns this node at once, whatever its IsBlockNode flag.
            var code = Self.Handle;
            var codeSub = handle;
            var flag = code == codeSub;
            if (flag)
                return this;
            if (Son != null)
            {
                PipeStruct temp = null;
                foreach (var item in Son)
                {
                    var result = item.Search(handle);
                    if (result != null)
                    {
                        temp = result;
                        break;
                    }
                }
                if (temp == null)
                    return null;
                // While unwinding, a block-node ancestor replaces the result and a plain ancestor
                // keeps it. For root(plain)→X(block)→Y(plain)→Z(match), Z is found, kept by Y,
                // replaced by X and kept by root, so X is returned.
                if (temp.IsBlockNode && this.IsBlockNode)
                {
                    return this;
                }
                //配向管块节点优先级大于扩展线结点
                if (temp.IsBlockNode && !this.IsBlockNode)
                {
                    return temp;
                }
                else if (!temp.IsBlockNode && this.IsBlockNode)
                {
                    return this;
                }
                return temp;
            }
            return null;
        }

        /// <summary>
        /// Plain depth-first search returning the first exact match, with no block-node preference;
        /// a non-null result passed in is returned unchanged.
        /// </summary>
        public PipeStruct Search(string handle, PipeStruct result)
        {
            if (result != null)
                return result;
            if (Self.Handle == handle)
                return this;
            if (Son != null)
            {
                foreach (var item in Son)
                {
                    result = item.Search(handle, result);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        /// <summary>
        /// 判断包含
        /// </summary>
        public bool Container(string code, bool isExist)
        {
            // A true isExist is returned unchanged; otherwise the result is true when this node or
            // any descendant has the handle code.
            if (!isExist)
            {
                var a = Self.Handle;
                if (a == code)
                    isExist = true;
                else if (Son != null)
                {
                    foreach (var item in Son)
                    {
                        var flag = item.Container(code, isExist);
                        if (flag)
                        {
                            isExist = flag;
                            break;
                        }
                    }
                }
            }
            return isExist;
        }

        /// <summary>
        /// 插入结点
        /// </summary>
        /// <param name="point">插入坐标</param>
        /// <param name="isStart">是否起点</param>
        /// <param name="strut">活动结构</param>
        /// <param name="handle">继承线的handle</param>
        public PipeStruct InsertNode(double[] point, bool isStart, PipeStruct strut, string handle)
        {
            // Requires a non-null Son. It splits the edge this→strut by putting a new node between
            // them, at depth Deep + 1, with strut moved under it.
            this.Son.Remove(strut);
            PipeStruct result = this.AddSon(point, isStart, handle);
            result.AddSon(strut);
            return result;
        }

        public PipeStruct InsertNode(double[] points, PipeStruct p, bool isStart, string handle)
        {
            // With no children there is no edge to split, so the point is just appended as a
            // child.
            if (Son == null || Son.Count == 0)
                return this.AddSon(points, isStart, handle);
            PipeStruct p2 = null, p3 = null;
            // GetParentNode fills p2 and p3 for the edge to split; if either stays null, nothing
            // is inserted and null is returned.
            this.GetParentNode(points, ref p2, ref p3);
            if (p2 != null && p3 != null)
                return p2.InsertNode(points, isStart, p3, handle);
            return null;
        }

        /// <summary>
        /// 复制: a copy of the tree's nodes, sharing their points and connections, so that ReRoot
        /// and InsertNode on the copy leave this tree as it is.
        /// </summary>
        public PipeStruct Copy()
        {
            var copy = new PipeStruct(Self, IsStart, Deep)
            {
                Conn = Conn,
                Connected = Connected,
                BlockHandle = BlockHandle,
                Height = Height,
                Count = Count,
                IsBlockNode = IsBlockNode
            };
            if (Son != null)
            {
                copy.Son = new List<PipeStruct>();
                foreach (var item in Son)
                    copy.Son.Add(item.Copy());
            }
            return copy;
        }

        /// <summary>
        /// The edge (p2 to its child p3) of this tree nearest to point; both stay null in a tree
        /// without edges.
        /// </summary>
        public void GetParentNode(double[] point, ref PipeStruct p2, ref PipeStruct p3)
        {
            double min = double.MaxValue;
            GetParentNode(point, ref p2, ref p3, ref min);
        }

        private void GetParentNode(double[] point, ref PipeStruct p2, ref PipeStruct p3, ref double min)
        {
            if (Son == null)
                return;
            foreach (var item in Son)
            {
                double dist = WMMath.Dist_PointToLine(point, (double[])Self, (double[])item.Self);
                if (dist < min)
                {
                    min = dist;
                    p2 = this;
                    p3 = item;
                }
                item.GetParentNode(point, ref p2, ref p3, ref min);
            }
        }

        /// <summary>
        /// The edges from the root down to node, each given from the node end upwards: the pipe
        /// that leads back from node to the start of the tree. Returns whether node lies below
        /// current.
        /// </summary>
        private static bool GetParentPipes(PipeStruct current, PipeStruct node, List<RealPipe> lines, PipeStruct parent, Dictionary<string, List<string>> blockAddr, bool createBlock)
        {
            if (current == node)
                return true;
            if (current.Son == null)
                return false;
            foreach (var item in current.Son)
            {
                if (GetParentPipes(item, node, lines, current, blockAddr, createBlock))
                {
                    var dc = new RealPipe();
                    dc.LineHandle = current.Self.Handle.Split(new[] { '_' })[0];
                    dc.Coor = new List<double> { item.Self.X, item.Self.Y, current.Self.X, current.Self.Y };
                    lines.Add(dc);
                    return true;
                }
            }
            return false;
        }

        public void GetHandles(PipeStruct node, List<string> list)
        {
            // The node with the given handle and its whole subtree are left out of the collection.
            if (this.Self.Handle == node.Self.Handle)
                return;
            var _handles = this.Self.Handle.Split(new[] { '_' });
            if (_handles.Length > 0 && !string.IsNullOrEmpty(_handles[0]))
            {
                // Keeps each handle prefix once, in the order first met.
                var _item = list.FirstOrDefault(e => e == _handles[0]);
                if (_item == null)
                    list.Add(_handles[0]);
            }
            if (Son != null)
            {
                foreach (var item in Son)
                {
                    item.GetHandles(node, list);
                }
            }
        }
    }
}
