/*
 * Turns a CAD text label into a serializable record of its string, entity handle, insert point,
 * orientation and bounding box. Four constructors fill it from different sources: raw values when
 * redrawing, values plus extents when placing text, and a DBText or an MText read from the
 * drawing. Every constructor stores the absolute tangent of the rotation rather than the angle.
 * Wherever a box is given, the centre is the midpoint of its X and Y corners.
 */
using System;
using Acaddb = Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
    /// <summary>
    /// 字符CAD解析
    /// </summary>
    [Serializable]
    public class WaterText
    {
        public string Text { get; set; }//字符内容
        public string Handle { get; set; }//实体句柄

        public double[] Insert { get; set; }//插入点
        public double Roatation { get; set; }//角度
        public double[] Max { get; set; }//边界框xy最大值
        public double[] Min { get; set; }//边界框xy最小值
        public double[] Center { get; set; }//边界框中点

        /// <summary>
        /// 重画的构造函数
        /// </summary>
        public WaterText(string Text, double[] Insert, string handle, double rotation)
        {
            this.Text = Text;
            this.Insert = Insert;
            Handle = handle;
            // Stores |tan(angle)|, so π/4 and 3π/4 both give 1, and 0 and π both give 0; Max, Min
            // and Center stay null on this path.
            Roatation = Math.Abs(Math.Tan(rotation));
        }
        /// <summary>
        /// 画字体得到字体的点
        /// </summary>
        public WaterText(string Text, Point3d pt, string handle, double rotation, Point3d max, Point3d min)
        {
            this.Text = Text;
            Insert = new double[2] { pt.X, pt.Y };
            Handle = handle;
            Roatation = Math.Abs(Math.Tan(rotation));
            Max = new double[] { max.X, max.Y };
            Min = new double[] { min.X, min.Y };
            Center = new double[2] { (Max[0] + Min[0]) / 2, (Max[1] + Min[1]) / 2 };
        }
        /// <summary>
        /// DBText转化
        /// </summary>
        public WaterText(DBText text)
        {
            this.Text = text.TextString;
            Point3d pt = text.Position;
            // Point3d.ToArray gives X, Y and Z, so Insert, Max and Min hold three values here,
            // against two in the second constructor.
            Insert = pt.ToArray();
            Handle = text.Handle.ToString();
            double rotation = text.Rotation;
            double tan = Math.Tan(rotation);
            double absTan=Math.Abs(tan);
            Roatation = absTan;
            Extents3d? ext = text.Bounds;

            // Casting the nullable Bounds throws InvalidOperationException when the entity has no
            // extents.
            Extents3d ext3 = (Extents3d)ext;
            Point3d temp = ext3.MaxPoint;
            Max = temp.ToArray();


            Extents3d? exy = text.Bounds;
            Extents3d ext4 = (Extents3d)exy;
            Point3d temp1 = ext4.MinPoint;
            double[] min = temp1.ToArray();
            Min = min; 
           
             double[] cen=new double[2];
            // For Max (10, 4) and Min (2, 0) the centre is (6, 2); any Z value is ignored.
            cen[0] = ((Max[0] + Min[0]) / 2);
            cen[1] = ((Max[1] + Min[1]) / 2);
            Center =cen;
        }
        /// <summary>
        /// MText转换
        /// </summary>
        public WaterText(Autodesk.AutoCAD.DatabaseServices.MText text)
        {
            this.Text = text.Contents;
            Point3d pt = text.Location;
            Insert = pt.ToArray();

            Handle = text.Handle.ToString();

            Roatation = Math.Abs(Math.Tan(text.Rotation));

            Extents3d? ext = text.Bounds;

            Extents3d ext1 = (Extents3d)ext;
            Point3d temp1 = ext1.MaxPoint;
            Max = temp1.ToArray();

            Extents3d? ext2 = text.Bounds;
            Extents3d ext3 = (Extents3d)ext2;
            Point3d temp2 = ext3.MinPoint;
            Min = temp2.ToArray();

            double[] cen = new double[2];
            cen[0] = ((Max[0] + Min[0]) / 2);
            cen[1] = ((Max[1] + Min[1]) / 2);
            Center = cen;
        }



    }
}
