/*
 * The rest of PontJig: the state the jig keeps between samples (the current point, the centre path,
 * the route's width and height, the marker block and its settings, the drawing and the result it
 * fills) and the update that moves the path's last point to the sampled one.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
    public partial class PontJig
    {
        /// <summary>当前点</summary>
        private Point3d currentPoint;
        /// <summary>中心路径</summary>
        private Point2dCollection centerPath;
        /// <summary>路线宽度</summary>
        private double lineWidth;
        /// <summary>路线高度: the half size of the box searched around currentPoint for distribution boxes</summary>
        private double lineHeight;
        /// <summary>已确定的步数</summary>
        private int stepCount;
        /// <summary>标记块比例</summary>
        private Scale3d markScale;
        /// <summary>标记块定义</summary>
        private ObjectId markBlockId;
        /// <summary>标记颜色</summary>
        private Color markColor;
        /// <summary>标记类型</summary>
        private string markType;
        private Database db;
        private Editor ed;
        /// <summary>结果</summary>
        private DBPontResult pontResult;
        /// <summary>标记块属性</summary>
        private Dictionary<string, string> dics;

        /// <summary>
        /// The last centre point follows the sampled point, and the outline is rebuilt from the
        /// path.
        /// </summary>
        protected override bool Update()
        {
            centerPath[centerPath.Count - 1] = new Point2d(currentPoint.X, currentPoint.Y);
            return UpdateLine();
        }

        /// <summary>
        /// 点到图块的距离
        /// </summary>
        private double GetBlockDistance(BlockReference block, Point3d point)
        {
            return WMMath.GetDistance(block, point);
        }
    }
}
