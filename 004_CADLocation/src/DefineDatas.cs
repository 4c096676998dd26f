/*
 * Picks one reference entity per call from the collected shape lists, taking the first non-null
 * list in a fixed order: blocks, circles, arcs, ellipses, solids, lightweight polylines, 2D
 * polylines, lines, attribute definitions, single-line text, then multiline text. From the chosen
 * entity it sets basic and basicPoint, and for some types rotation, then removes that entity from
 * its list. A list is set to null once it is empty, so repeated calls use up the entities one by
 * one. Among blocks it takes the one with the longest bounding-box side rather than the first, and
 * only a chosen block fills dics with its attribute references.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;
using System;

namespace CADLocation
{
    /// <summary>
    /// 定义的数据
    /// </summary>
    public partial class DefineDatas
    {
        /// <summary>
        /// 创建块
        /// </summary>
        public bool createBlock { get; set; }
        /// <summary>
        /// 旋转角
        /// </summary>
        public double rotation { get; set; }
        /// <summary>
        /// 基本实体
        /// </summary>
        public Autodesk.AutoCAD.DatabaseServices.Entity basic { get; set; }
        /// <summary>
        /// 块
        /// </summary>
        public List<BlockReference> blocks { get; set; }
        /// <summary>
        /// 圆
        /// </summary>
        public List<Circle> cirs { get; set; }
        /// <summary>
        /// 弧
        /// </summary>
        public List<Arc> arcs { get; set; }
        /// <summary>
        /// 线段
        /// </summary>
        public List<Line> lines { get; set; }

        /// <summary>
        /// 多段线
        /// </summary>
        public List<Polyline> plines { get; set; }

        /// <summary>
        /// 多段线
        /// </summary>
        public List<Polyline2d> pline2ds { get; set; }

        /// <summary>
        /// 文字
        /// </summary>
        public List<DBText> texts { get; set; }

        /// <summary>
        /// 属性块
        /// </summary>
        public List<AttributeDefinition> attdefs { get; set; }

        /// <summary>
        /// 文字
        /// </summary>
        public List<MText> mtexts { get; set; }

        /// <summary>
        /// 实心填充
        /// </summary>
        public List<Solid> solids { get; set; }

        /// <summary>
        /// 椭圆
        /// </summary>
        public List<Ellipse> ellipses { get; set; }

        /// <summary>
        /// 属性集合
        /// </summary>
        public List<AttributeReference> dics { get; set; }

        /// <summary>
        /// 基点
        /// </summary>
        public Point3d basicPoint { get; set; }

        /// <summary>
        /// Sorts the picked samples by kind (a kind with none stays null) and takes the basic
        /// entity from them.
        /// </summary>
        public DefineDatas(List<Autodesk.AutoCAD.DatabaseServices.Entity> ents)
        {
            blocks = Of<BlockReference>(ents);
            cirs = Of<Circle>(ents);
            arcs = Of<Arc>(ents);
            ellipses = Of<Ellipse>(ents);
            solids = Of<Solid>(ents);
            plines = Of<Polyline>(ents);
            pline2ds = Of<Polyline2d>(ents);
            lines = Of<Line>(ents);
            attdefs = Of<AttributeDefinition>(ents);
            texts = Of<DBText>(ents.FindAll(e => !(e is AttributeDefinition)));
            mtexts = Of<MText>(ents);
            GetBasicEnt();
        }

        private static List<T> Of<T>(List<Autodesk.AutoCAD.DatabaseServices.Entity> ents)
        {
            List<T> list = new List<T>();
            foreach (var e in ents)
                if (e is T t) list.Add(t);
            return list.Count > 0 ? list : null;
        }

        /// <summary>
        /// 获取基本实体
        /// </summary>
        public void GetBasicEnt()
        {
            //长度最大变量
            double maxL = 0.0;
            // Both per-axis maxima start at zero, so a block only wins when one of its sides is
            // strictly longer than zero and longer than every side seen before.
            double yMaxL = maxL;
            double xMaxL = maxL;

            /*
             * 1.根据以上实体的优先级获取基本实体--EntBasic，
              优先级：块中最长边长>圆>弧>椭圆>实心>多段线>线段>属性>文字
             * 2.获取基点，获取基本实体的插入点（坐标）----BasicPoint
             * 3.移除基本实体
             */
            int i = 0;
            // maxL never drops below xMaxL or yMaxL, so each test reduces to beating maxL, and a
            // tie keeps the earlier block. Example: boxes of 10×4, then 6×12, then 11×3 give i=1,
            // because 12 beats 10 and 11 does not beat 12.
            if (blocks != null)
                for (int j = 0; j < blocks.Count; j++)
                {
                    //获取包围盒的最大值
                    Point3d maxPoint = blocks[j].Bounds.Value.MaxPoint;
                    //获取包围盒的最小值
                    Point3d minPoint = blocks[j].Bounds.Value.MinPoint;

                    //计算包围盒的长度
                    double xL = maxPoint.X - minPoint.X;
                    double yL = maxPoint.Y - minPoint.Y;

                    //结果对比
                    if (xL > xMaxL && xL > maxL)
                    {
                        i = j;
                        maxL = xL;
                        xMaxL = xL;
                    }
                    if (yL > yMaxL && yL > maxL)
                    {
                        i = j;
                        yMaxL = yL;
                        maxL = yL;
                    }
                }

            #region 1

            //获取基本实体
            if (blocks != null)
            {
                // Each branch sets its list to null once it is emptied, so a non-null blocks list
                // is taken to hold at least one block, and i indexes the longest one found above.
                basic = blocks[i];
                //获取属性集合
                //设备参数块的创建,case 1:有属性块---属性集合
                //强制类型转换
                BlockReference block = basic as BlockReference;

                if (block != null)
                    if (block.AttributeCollection != null && block.AttributeCollection.Count > 0)
                    {
                        // dics gets a fresh list only when the chosen block has attributes;
                        // otherwise it keeps whatever an earlier call left in it.
                        dics = new List<AttributeReference>();

                        // Each attribute is opened read-only through ObjectId.GetObject, which
                        // works through the database's current top transaction.
                        foreach (ObjectId id in block.AttributeCollection)
                        {
                            //类型转换
                            AttributeReference reference = id.GetObject(OpenMode.ForRead)
                              as AttributeReference;

                            //添加到集合中
                            dics.Add(reference);
                        }
                    }

                //获取点
                basicPoint = blocks[i].Position;
                //获取旋转角
                rotation = blocks[i].Rotation;

                //移除基本实体--重复利用
                blocks.RemoveAt(i);
                // Setting the emptied list to null, rather than leaving it empty, lets the next
                // call fall through to the next entity type.
                if (blocks.Count == 0)
                    blocks = null;

                // Only one entity is taken per call, and the lower-priority lists stay untouched
                // until every block has been used.
                return;
            }
            #endregion

            #region 2

            //实体----圆
            if (cirs != null)
            {
                //基本实体
                basic = cirs[0];
                //基本点
                basicPoint = cirs[0].Center;

                // Circles, arcs and ellipses give only a center, and rotation is not set, so it
                // keeps the value from an earlier call.
                cirs.RemoveAt(0);

                if (cirs.Count == 0)
                    cirs = null;

                return;
            }
            #endregion

            #region 3

            //实体---弧
            if (arcs != null)
            {
                basic = arcs[0];
                //点
                basicPoint = arcs[0].Center;

                arcs.RemoveAt(0);

                if (arcs.Count == 0)
                    arcs = null;

                return;
            }
            #endregion

            #region 4

            //椭圆
            if (ellipses != null)
            {
                basic = ellipses[0];
                //点
                basicPoint = ellipses[0].Center;

                ellipses.RemoveAt(0);

                if (ellipses.Count == 0)
                    ellipses = null;

                return;
            }
            #endregion

            #region 5

            //实心
            if (solids != null)
            {
                // A solid gives its first corner point as the base point, and rotation is again
                // left unchanged.
                basic = solids[0];

                //获取点
                basicPoint = solids[0].GetPointAt(0);

                solids.RemoveAt(0);

                if (solids.Count == 0)
                    solids = null;

                return;
            }
            #endregion

            #region 6

            //实体---polyline
            if (plines != null)
            {
                // The base point is the first vertex and the angle comes from the segment to the
                // second vertex, so the polyline needs at least two vertices.
                basic = plines[0];
                //获取第一个点
                basicPoint = plines[0].GetPoint3dAt(0);
                //获取第二个点
                Point3d p3 = plines[0].GetPoint3dAt(1);

                plines.RemoveAt(0);

                // Math.Atan2 of the segment from the first to the second vertex keeps its
                // direction. Example: vertices (0,0) and (2,2) give rotation π/4, while (2,2) and
                // (0,0) give -3π/4. Coincident points give 0.
                rotation = Math.Atan2(p3.Y - basicPoint.Y, p3.X - basicPoint.X);

                if (plines.Count == 0)
                    plines = null;

                return;
            }
            #endregion

            #region 7

            //实体----polyline2d
            if (pline2ds != null)
            {
                // Unlike the lightweight polyline branch, this angle comes from the overall start
                // and end points, not from the first segment.
                basic = pline2ds[0];
                //获取第一个点
                basicPoint = pline2ds[0].StartPoint;
                //获取第二个点
                Point3d p3 = pline2ds[0].EndPoint;

                pline2ds.RemoveAt(0);

                rotation = Math.Atan2(p3.Y - basicPoint.Y, p3.X - basicPoint.X);

                if (pline2ds.Count == 0)
                    pline2ds = null;

                return;
            }
            #endregion

            #region 8

            //实体---线
            if (lines != null)
            {
                // The line's start point is the base, and its start-to-end direction gives the
                // rotation by the same two-argument arctangent rule.
                basic = lines[0];

                basicPoint = lines[0].StartPoint;
                //p2基本角度
                Point3d p2 = lines[0].EndPoint;

                lines.RemoveAt(0);

                rotation = Math.Atan2(p2.Y - basicPoint.Y, p2.X - basicPoint.X);

                if (lines.Count == 0)
                    lines = null;

                return;
            }
            #endregion

            #region 9

            //实体----属性块
            if (attdefs != null)
            {
                //获取第一个实体
                basic = attdefs[0];
                //获取坐标
                basicPoint = attdefs[0].Position;
                //获取旋转角
                rotation = attdefs[0].Rotation;

                // Attribute definitions, texts and multiline texts carry their own insertion point
                // and rotation, so both are copied directly.
                attdefs.RemoveAt(0);
                if (attdefs.Count == 0)
                    attdefs = null;

                return;
            }
            #endregion

            #region 10

            //设备参数块的创建---文字
            if (texts != null)
            {
                //获取基本实体
                basic = texts[0];

                //获取基本点
                basicPoint = texts[0].Position;

                //获取旋转角
                rotation = texts[0].Rotation;

                //移除一个
                texts.RemoveAt(0);

                if (texts.Count == 0)
                    texts = null;

                return;
            }
            #endregion

            #region 11

            //设备参数块的创建，文字
            if (mtexts != null)
            {
                //获取基本实体
                basic = mtexts[0];

                //获取基本点
                basicPoint = mtexts[0].Location;

                //获取旋转角
                rotation = mtexts[0].Rotation;

                //移除一个
                mtexts.RemoveAt(0);

                // This last branch has no return. If every list is null, the method changes
                // nothing, and basic, basicPoint and rotation keep their earlier values.
                if (mtexts.Count == 0)
                    mtexts = null;
            }
            #endregion
        }
    }
}
