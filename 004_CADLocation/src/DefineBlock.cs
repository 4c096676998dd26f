/*
 * A block reference as the searches read it: its id, name, height mark, handle and layer, and its
 * footprint as four corners in order round the outline, the box around them, the centre and Up,
 * the middle of its upper edge. An unrotated block (or one turned by a right angle) takes its own
 * bounds; a rotated one takes the bounds of the unrotated reference block of the same name and
 * scale (RefBlock), turned by its rotation about its insertion point. DefineBlockCollection groups
 * the blocks of one name.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace CADLocation
{
    /// <summary>
    /// 参照块：同名同比例的未旋转块
    /// </summary>
    public class RefBlock
    {
        public string Name { get; set; }
        public double[] Position { get; set; }
        public double[] Min { get; set; }
        public double[] Max { get; set; }
        public double Xscale { get; set; }
        public double Yscale { get; set; }
        public double Scale { get; set; }
        public double Precision { get; set; }

        public RefBlock(string name, double[] position, double[] min, double[] max, double xscale, double yscale, double scale, double precision)
        {
            Name = name;
            Position = position;
            Min = min;
            Max = max;
            Xscale = xscale;
            Yscale = yscale;
            Scale = scale;
            Precision = precision;
        }
    }

    public class DefineBlock
    {
        public ObjectId ID { get; set; }
        public string name { get; set; }
        /// <summary>
        /// 高度标记
        /// </summary>
        public string height { get; set; }
        public string handle { get; set; }
        public string layer { get; set; }
        public double[] position { get; set; }
        public double[] center { get; set; }
        public double[] min { get; set; }
        public double[] max { get; set; }
        /// <summary>
        /// 上边中点
        /// </summary>
        public double[] Up { get; set; }
        /// <summary>
        /// 四角，依次绕外框
        /// </summary>
        public double[][] corners { get; set; }

        /// <summary>
        /// An axis-aligned block: its footprint is min to max.
        /// </summary>
        public DefineBlock(ObjectId id, string name, string height, string handle, string layer, double[] position, double[] min, double[] max, double scale, double precision)
        {
            Set(id, name, height, handle, layer, position);
            SetCorners(new double[] { 0, 0 }, min[0], max[0], min[1], max[1], 1, 0);
        }

        /// <summary>
        /// A rotated block: the reference's footprint, taken relative to its insertion point, turned
        /// by (sin, cos) and moved to position.
        /// </summary>
        public DefineBlock(ObjectId id, string name, string height, string handle, string layer, double sin, double cos, double[] position, RefBlock re)
        {
            Set(id, name, height, handle, layer, position);
            SetCorners(position, re.Min[0] - re.Position[0], re.Max[0] - re.Position[0], re.Min[1] - re.Position[1], re.Max[1] - re.Position[1], cos, sin);
        }

        private void Set(ObjectId id, string name, string height, string handle, string layer, double[] position)
        {
            ID = id;
            this.name = name;
            this.height = height;
            this.handle = handle;
            this.layer = layer;
            this.position = position;
        }

        /// <summary>
        /// x0, x1, y0, y1 bound the footprint as offsets from origin before turning by (sin, cos).
        /// </summary>
        private void SetCorners(double[] origin, double x0, double x1, double y0, double y1, double cos, double sin)
        {
            Func<double, double, double[]> turn = (x, y) => new double[] { origin[0] + x * cos - y * sin, origin[1] + x * sin + y * cos, 0 };
            corners = new double[][] { turn(x0, y0), turn(x1, y0), turn(x1, y1), turn(x0, y1) };
            center = turn((x0 + x1) / 2, (y0 + y1) / 2);
            Up = turn((x0 + x1) / 2, y1);
            min = new double[] { double.MaxValue, double.MaxValue, 0 };
            max = new double[] { double.MinValue, double.MinValue, 0 };
            foreach (double[] c in corners)
            {
                min[0] = Math.Min(min[0], c[0]);
                min[1] = Math.Min(min[1], c[1]);
                max[0] = Math.Max(max[0], c[0]);
                max[1] = Math.Max(max[1], c[1]);
            }
        }

        /// <summary>
        /// 点是否在块的外框内（含边上）
        /// </summary>
        public bool IsContainer(DefinePoint p)
        {
            return WMMath.IsContainer(p, corners[0], corners[1], corners[2], corners[3]);
        }

        /// <summary>
        /// Whether p lies in the box widened on every side by the product of the three factors;
        /// the callers pass them in different orders.
        /// </summary>
        public bool Container(DefinePoint p, double a, double b, double c)
        {
            double margin = a * b * c;
            return p.X >= min[0] - margin && p.X <= max[0] + margin && p.Y >= min[1] - margin && p.Y <= max[1] + margin;
        }
    }

    /// <summary>
    /// 同名块集合
    /// </summary>
    public class DefineBlockCollection
    {
        public string Name { get; set; }
        public string Layer { get; set; }
        public List<DefineBlock> DefineBlocks { get; set; }

        public DefineBlockCollection(string name, string layer)
        {
            Name = name;
            Layer = layer;
            DefineBlocks = new List<DefineBlock>();
        }
    }
}
