/*
 * Finds the pipe lines whose start or end lies within a scale-dependent radius of a chosen point.
 * For each such line it keeps the nearer end and that distance, then sorts the candidates nearest
 * first. It then drops any candidate whose node sits next to the first Son node of an earlier,
 * nearer candidate. One GetPipe works on pipe groups passed in and also returns each survivor's
 * group lines; the other works on the shared SubClass.Pipes list and can remove pipes from it.
 * PipeProcess swaps a farther pipe for a nearer one, and AddPolyLine draws points as a polyline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using System.Data;
using Transfer;
using EnumCollection;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices.Filters;

namespace CADLocation
{
    /// <summary>
    /// 管线管理类，负责管线
    /// </summary>
    public class PipeManager
    {
        /// <summary>
        /// 按关系重构管线节点
        /// </summary>
        /// <param name="pipes"></param>
        /// <param name="point"></param>
        /// <param name="scale"></param>
        /// <param name="enabled"></param>
        /// <param name="closePipes"></param>
        /// <param name="plineGroups"></param>
        public static void GetPipe(List<DPipe> pipes, Point3d point, double scale, bool enabled, out List<ClosePipe> closePipes, out List<List<DPline>> plineGroups)
        {
            // Both outputs are created before the enabled check, so a disabled call still yields
            // empty lists, never null.
            closePipes = new List<ClosePipe>();

            plineGroups = new List<List<DPline>>();

            if (!enabled)
                return;

            //初始化点容器
            List<TempCLosePipe> pPipes = new List<TempCLosePipe>();

            //设定阈值
            double condition = 1300 * scale;

            //遍历距离管线点在指定阈值范围内的点容器
            foreach (var p in pipes)
            {
                //遍历点容器点集
                for (int a = 0; a < p.Pipes.Count; a++)
                {
                    var pipe = p.Pipes[a];

                    // An end counts as close when InClose accepts it against the radius 1300 *
                    // scale, for example 1300 units at scale 1.
                    bool start = WMMath.InClose(pipe.Pline.StartPoint, point, condition);

                    bool end = WMMath.InClose(pipe.Pline.EndPoint, point, condition);

                    // When both ends are in range the nearer one is kept, and equal distances go
                    // to the end point. The bool passed to ClosePipe is true exactly when the
                    // start is the recorded end.
                    if (start && end != false)
                    {
                        double start_distance = pipe.Pline.StartPoint.DistanceTo(point), end_distance = pipe.Pline.EndPoint.DistanceTo(point);

                        //计算起始点与结束点哪个离管点更近
                        if (end_distance > start_distance)
                        {
                            ClosePipe cp = new ClosePipe(pipe, start_distance, true);

                            var cps = new List<DPline>();
                            // A copy of the group's whole line list is stored, so nothing done to
                            // a candidate's list changes p.Pipes. Every candidate from the same
                            // group carries its own copy.
                            cps.AddRange(p.Pipes);

                            TempCLosePipe tcp = new TempCLosePipe(p.Color, p.Layer, cp, cps);

                            //将管线传递给存储容器
                            pPipes.Add(tcp);
                        }
                        else
                        {
                            ClosePipe cp = new ClosePipe(pipe, end_distance, false);

                            var cps = new List<DPline>();
                            //记录于该管线相连的所有管线
                            cps.AddRange(p.Pipes);

                            TempCLosePipe tcp = new TempCLosePipe(p.Color, p.Layer, cp, cps);

                            //将管线传递给存储容器
                            pPipes.Add(tcp);
                        }
                    }
                    else if (!start && end != false)
                    {
                        // Only the end point is in range, so its distance is recorded. A line with
                        // neither end in range adds nothing.
                        double end_distance = pipe.Pline.EndPoint.DistanceTo(point);

                        ClosePipe cp = new ClosePipe(pipe, end_distance, false);

                        var cps = new List<DPline>();
                        cps.AddRange(p.Pipes);

                        TempCLosePipe tcp = new TempCLosePipe(p.Color, p.Layer, cp, cps);

                        pPipes.Add(tcp);
                    }
                    else if (start && !end)
                    {
                        double start_distance = pipe.Pline.StartPoint.DistanceTo(point);

                        ClosePipe cp = new ClosePipe(pipe, start_distance, true);

                        var cps = new List<DPline>();
                        cps.AddRange(p.Pipes);

                        TempCLosePipe tcp = new TempCLosePipe(p.Color, p.Layer, cp, cps);

                        pPipes.Add(tcp);
                    }
                }
            }

            //升序排列距离，可以让距离管点更近的管线优先更改DOM关系
            pPipes = pPipes.OrderBy(f => f.Pipe.Length).ToList();

            //至此，取得了距离管障点最近的管线集合！

            //下面开始依次计算管线集合中距离障碍点最近的管线，并将他们之间进行合并
            for (int a = 0; a < pPipes.Count - 1; a++)
            {
                // The list was sorted ascending by distance, so entry a is never farther than
                // entry k, and the farther duplicate is the one removed.
                for (int k = a + 1; k < pPipes.Count; k++)
                {
                    // Two candidates count as one connection when layer and colour match and the
                    // first Son node of the nearer one lies within condition * 0.052 of the
                    // other's own node. That radius is 67.6 units at scale 1.
                    if (pPipes[a].Layer == pPipes[k].Layer && pPipes[a].Color == pPipes[k].Color && WMMath.InClose(pPipes[a].Pipe.pipestruct.Son.FirstOrDefault().Self, pPipes[k].Pipe.pipestruct.Self, condition * 0.052))
                    {
                        // Decrementing k makes the loop re-test the entry that slid into the
                        // removed slot.
                        pPipes.RemoveAt(k--);
                    }
                }
            }

            //至此，已经确定了管点相连管线以及形成了与管点相连管线间的互相关系，并且考虑了只有一根管线与管线点相连的情况
            foreach (var p in pPipes)
            {
                // plineGroups and closePipes are filled in the same order, so index i in one
                // matches index i in the other.
                plineGroups.Add(p.Plines);

                closePipes.Add(p.Pipe);
            }
        }

        /// <summary>
        /// 按关系重构管段节点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="scale"></param>
        /// <param name="guid"></param>
        /// <param name="remove"></param>
        /// <param name="enabled"></param>
        public static List<ClosePipe> GetPipe(Point3d point, double scale, string guid, bool remove, bool enabled)
        {
            //初始化管点集合
            List<ClosePipe> pipes = new List<ClosePipe>();

            // A disabled call returns the empty list without reading SubClass.Pipes.
            if (!enabled)
                return pipes;

            // The radius here is 1200 * scale, smaller than the group-based overload's 1300 *
            // scale.
            double condition = 1200 * scale;

            //当输入了管线的GUID时
            if (!string.IsNullOrEmpty(guid))
            {
                for (int k = 0; k < SubClass.Pipes.Count; k++)
                {
                    var pp = SubClass.Pipes[k];

                    // A pipe whose Guid equals the given guid is skipped, so it never appears in
                    // the result.
                    if (pp.Guid == guid)
                        continue;

                    bool s = WMMath.InClose(pp.Pline.StartPoint, point, condition);

                    bool t = WMMath.InClose(pp.Pline.EndPoint, point, condition);

                    if (s && t)
                    {
                        double sdistance = pp.Pline.StartPoint.DistanceTo(point), edistance = pp.Pline.EndPoint.DistanceTo(point);

                        if (edistance > sdistance)
                            pipes.Add(new ClosePipe(pp, sdistance, true));
                        else
                            pipes.Add(new ClosePipe(pp, edistance, false));
                    }
                    else if (!s && t)
                    {
                        double edistance = pp.Pline.EndPoint.DistanceTo(point);

                        pipes.Add(new ClosePipe(pp, edistance, false));
                    }
                    else if (s && !t)
                    {
                        double sdistance = pp.Pline.StartPoint.DistanceTo(point);

                        pipes.Add(new ClosePipe(pp, sdistance, true));
                    }
                }
            }
            //反之没有输入GUID
            else
            {
                //遍历距离管线点在指定阈值范围内的点容器
                for (int k = 0; k < SubClass.Pipes.Count; k++)
                {
                    var pp = SubClass.Pipes[k];

                    bool s = WMMath.InClose(pp.Pline.StartPoint, point, condition);

                    bool t = WMMath.InClose(pp.Pline.EndPoint, point, condition);

                    // When both ends are in range, the nearer end and its distance are kept, with
                    // true marking the start. Ties go to the end point.
                    if (s && t)
                    {
                        double sdistance = pp.Pline.StartPoint.DistanceTo(point), edistance = pp.Pline.EndPoint.DistanceTo(point);

                        //计算起始点与结束点哪个离管点更近，记录离管点更近的头部
                        if (edistance > sdistance)
                            pipes.Add(new ClosePipe(pp, sdistance, true));
                        else
                            pipes.Add(new ClosePipe(pp, edistance, false));
                    }
                    else if (!s && t)
                    {
                        double edistance = pp.Pline.EndPoint.DistanceTo(point);

                        pipes.Add(new ClosePipe(pp, edistance, false));
                    }
                    else if (s && !t)
                    {
                        double sdistance = pp.Pline.StartPoint.DistanceTo(point);

                        pipes.Add(new ClosePipe(pp, sdistance, true));
                    }
                }
            }

            //升序排列距离，可以让距离管点更近的管线优先更改DOM关系
            pipes = pipes.OrderBy(f => f.Length).ToList();

            // After the sort, each entry k is compared with every later, farther entry n.
            for (int k = 0; k < pipes.Count - 1; k++)
            {
                for (int n = k + 1; n < pipes.Count; n++)
                {
                    // The pairing radius is condition * 0.13, which is 156 units at scale 1.
                    if (WMMath.InClose(pipes[k].pipestruct.Son.FirstOrDefault().Self, pipes[n].pipestruct.Self, condition * 0.13))
                    {
                        double offset = WMMath.Distance(pipes[k].pipestruct.Self, pipes[n].pipestruct.Self);

                        double dset = WMMath.Distance(pipes[k].pipestruct.Son.FirstOrDefault().Self, pipes[n].pipestruct.Self);

                        // Entry n is dropped only when its node is nearer k's first Son than k's
                        // own node. For example, k.Self at (0,0), Son at (100,0) and n.Self at
                        // (150,0) give dset 50, inside 156, and offset 150, which is greater than
                        // 50, so n goes.
                        if (offset > dset)
                        {
                            // With remove set, the pipe taken out of SubClass.Pipes belongs to
                            // pipes[k], the entry that stays in the returned list. List.Remove
                            // just returns false if that pipe is already gone.
                            if (remove)
                                SubClass.Pipes.Remove(pipes[k].Pipe);

                            // Decrementing n keeps the scan on the entry that shifted into
                            // position n.
                            pipes.RemoveAt(n--);
                        }
                    }
                }
            }

            return pipes;
        }

        /// <summary>
        /// 获取距离障碍物最近的管线段
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="pipespipe"></param>
        /// <param name="rTemp"></param>
        /// <param name="condition"></param>
        /// <param name="flag"></param>
        /// <param name="loopTemp"></param>
        private static void PipeProcess(ClosePipe temp, List<ClosePipe> pipespipe, List<ClosePipe> rTemp, double condition, bool flag, ref int loopTemp)
        {
            // The connection radius is condition * 0.13, the same factor the second GetPipe uses.
            double scaled = condition * 0.13;

            // Accepted entries are searched first by their first Son node and then by their own
            // node, each tested against both ends of temp's line.
            var ps = rTemp.FirstOrDefault(s => WMMath.InClose(s.pipestruct.Son.FirstOrDefault().Self, temp.Pipe.Pline.StartPoint, scaled) || WMMath.InClose(s.pipestruct.Son.FirstOrDefault().Self, temp.Pipe.Pline.EndPoint, scaled));

            if (ps == null)
                ps = rTemp.FirstOrDefault(s => WMMath.InClose(s.pipestruct.Self, temp.Pipe.Pline.StartPoint, scaled) || WMMath.InClose(s.pipestruct.Self, temp.Pipe.Pline.EndPoint, scaled));

            //没有找到相连的管线
            if (ps == null)
            {
                // With no connected entry, temp is accepted into both lists. With flag set, its
                // pipe also leaves SubClass.Pipes, and loopTemp, passed by ref, drops by one to
                // match the shorter list.
                pipespipe.Add(temp);
                rTemp.Add(temp);

                if (flag)
                {
                    SubClass.Pipes.Remove(temp.Pipe);

                    loopTemp--;
                }

                return;
            }

            double distance = temp.Length;

            // temp replaces the connected entry only when it is strictly nearer; otherwise nothing
            // changes.
            if (distance < ps.Length)
            {
                // With flag set, ps's pipe is inserted into SubClass.Pipes at loopTemp - 1, or at
                // 0 when loopTemp is not positive, and only then is temp's pipe removed. That
                // order means loopTemp is applied to the list before it shrinks.
                if (flag)
                {
                    //将较远的管线直接替换较近的管线
                    if (loopTemp > 0)
                        SubClass.Pipes.Insert(loopTemp - 1, ps.Pipe);
                    else
                        SubClass.Pipes.Insert(0, ps.Pipe);

                    SubClass.Pipes.Remove(temp.Pipe);
                }

                //整理较近的管线到管线集合中
                pipespipe.Remove(ps);
                // The farther entry leaves pipespipe but stays in rTemp, so later calls can still
                // match connections against it.
                pipespipe.Add(temp);

                rTemp.Add(temp);
            }
        }

        /// <summary>
        /// 将点集合作为多段线添加到当前空间
        /// </summary>
        /// <param name="pPts"></param>
        /// <param name="database"></param>
        private static void AddPolyLine(Point3dCollection pPts, Database database)
        {
            // A null point collection or database makes the call do nothing.
            if (pPts != null && database != null)
            {
                Polyline pl = new Polyline();

                // Only X and Y are copied, and each vertex gets zero bulge and zero widths, so Z
                // values are dropped and the segments are straight.
                for (int i = 0; i < pPts.Count; i++)
                    pl.AddVertexAt(i, new Point2d(pPts[i].X, pPts[i].Y), 0, 0, 0);

                using (Transaction tr = database.StartTransaction())
                {
                    // The current space is opened for write so it can receive the new entity.
                    BlockTableRecord btr = tr.GetObject(database.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                    btr.AppendEntity(pl);
                    // Registering the new entity with the transaction is what lets Commit add it
                    // to the database.
                    tr.AddNewlyCreatedDBObject(pl, true);
                    // Write access is released before committing because nothing more is changed.
                    btr.DowngradeOpen();
                    tr.Commit();
                }
            }
        }

        /// <summary>
        /// 临时记录离管点最近的管线及其所在图层、颜色
        /// </summary>
        public class TempCLosePipe
        {
            /// <summary>
            /// Colour and layer of the group the candidate came from. Together with the node
            /// distance, they decide whether two candidates are duplicates.
            /// </summary>
            public Color Color { get; set; }

            public string Layer { get; set; }

            public ClosePipe Pipe { get; set; }

            /// <summary>
            /// A copy of all lines of that group, handed back as one entry of plineGroups.
            /// </summary>
            public List<DPline> Plines { get; set; }

            public TempCLosePipe(Color color, string layer, ClosePipe pipe, List<DPline> plines)
            {
                Color = color;

                this.Layer = layer;

                this.Pipe = pipe;

                Plines = plines;
            }
        }
    }
}
