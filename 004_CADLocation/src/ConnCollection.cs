/*
 * Holds one constraint-point match: the query point, the point returned on the nearest line, that
 * line, the group of lines searched with it, the distance and the kind of constraint. The point
 * and gap searches build one of these per hit, so every value is set through this constructor.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Transfer;
using EnumCollection;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices.Filters;

namespace CADLocation
{
    /// <summary>
    /// 约束点集合，记录某一类约束点
    /// </summary>
    public partial class ConnCollection
    {
        /// <summary>
        /// 约束点
        /// </summary>
        public Point3d BasicPoint { get; set; }

        /// <summary>
        /// 最近管线上的点
        /// </summary>
        public Point3d CrossPoint { get; set; }

        /// <summary>
        /// 获取或设置对于管线的夹角
        /// </summary>
        public double Grade { get; set; }

        /// <summary>
        /// 获取或设置离约束点最近的管线
        /// </summary>
        public DPline MinLine { get; set; }

        /// <summary>
        /// 获取或设置最近距离
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// 约束点相连的图层
        /// </summary>
        public string Layer { get; set; }

        /// <summary>
        /// 约束点类型
        /// </summary>
        public ConnectType Type { get; set; }

        /// <summary>
        /// 与管点所连管线
        /// </summary>
        public List<DPline> Plines { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="basicPoint"></param>
        /// <param name="crossPoint"></param>
        /// <param name="minLine"></param>
        /// <param name="plines"></param>
        /// <param name="length"></param>
        /// <param name="type"></param>
        public ConnCollection(Point3d basicPoint, Point3d crossPoint, DPline minLine, List<DPline> plines, double length, ConnectType type)
        {
            // The query point is stored as passed in.
            this.BasicPoint = basicPoint;

            // The point on MinLine returned by the nearest-line search, kept beside BasicPoint so
            // both ends of the connection are known.
            this.CrossPoint = crossPoint;

            this.MinLine = minLine;

            // The list is stored by reference. The per-layer searches pass a fresh list for each
            // layer, while the whole-set point search passes the shared SubClass.Ponts list
            // itself.
            this.Plines = plines;

            // The distance left in the search's ref argument after it ran.
            this.Length = length;

            this.Type = type;
        }
    }
}
