/*
 * Turns a picked rectangular area of a drawing into a DataTable. The straight lines and polyline
 * segments inside the area become grid coordinates, and each text goes into the cell whose grid
 * interval holds its midpoint. ReadTablePoints drives the work inside one transaction: it decides
 * orientation from the first text and fills the shared static lists lstX, lstY and lstLinePts
 * through ReadTableLines. It then sizes and fills the table in ReadTableTexts. Because the grid
 * lists and the isY flag are static, all these methods read the same state, so two reads must not
 * run at the same time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DataTable = System.Data.DataTable;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
    public partial class ReadTable
    {
        /// <summary>
        /// Holds a cell span as two corner points, a start and end row index, a start and end
        /// column index, and a count in CellSum; nothing in this class checks that the indexes or
        /// corners are in order.
        /// </summary>
        public class CJoinCell
        {
            private Point3d ptLU;
            private Point3d ptRD;
            private int cellSum;
            private int startRowIndex;
            private int endRowIndex;
            private int startColumnIndex;
            private int endColumnIndex;

            public Point3d PtLU
            {
                get { return ptLU; }
                set { ptLU = value; }
            }

            public Point3d PtRD
            {
                get { return ptRD; }
                set { ptRD = value; }
            }

            public int CellSum
            {
                get { return cellSum; }
                set { cellSum = value; }
            }

            public int StartRowIndex
            {
                get { return startRowIndex; }
                set { startRowIndex = value; }
            }

            public int EndRowIndex
            {
                get { return endRowIndex; }
                set { endRowIndex = value; }
            }

            public int StartColumnIndex
            {
                get { return startColumnIndex; }
                set { startColumnIndex = value; }
            }

            public int EndColumnIndex
            {
                get { return endColumnIndex; }
                set { endColumnIndex = value; }
            }
        }

        /// <summary>
        /// Tolerance in drawing units for calling a Line vertical or horizontal: when the
        /// endpoints' X (or Y) values differ by less than this, the line counts as one grid line.
        /// </summary>
        const double _dist = 1;

        /// <summary>
        /// Grid X positions, truncated to int and kept unique; the field has no initializer, so it
        /// must be assigned through LstX before ReadTablePoints runs, and values already in it stay
        /// because nothing here clears it.
        /// </summary>
        static List<int> lstX;

        public static List<int> LstX
        {
            get { return lstX; }
            set { lstX = value; }
        }
        /// <summary>
        /// Grid Y positions, kept under the same rules as lstX; after ReadTableLines the list is
        /// descending for horizontal text, so index 0 is the top line.
        /// </summary>
        static List<int> lstY;

        public static List<int> LstY
        {
            get { return lstY; }
            set { lstY = value; }
        }
        /// <summary>
        /// True when the first text is rotated, in which case the table is read turned: X intervals
        /// become rows and Y intervals become columns.
        /// </summary>
        static bool isY;

        public static bool IsY
        {
            get { return isY; }
            set { isY = value; }
        }
        /// <summary>
        /// Endpoints of every accepted segment, diagonal ones included; entries are only ever
        /// added, never removed.
        /// </summary>
        static List<Point3d[]> lstLinePts = new List<Point3d[]>();

        private static List<Point3d[]> LstLinePts
        {
            get { return lstLinePts; }
            set { lstLinePts = value; }
        }
        static List<CJoinCell> lstJoinCell = new List<CJoinCell>();

        public static List<CJoinCell> LstJoinCell
        {
            get { return lstJoinCell; }
            set { lstJoinCell = value; }
        }
        #region 动态键盘操作

        /// <summary>
        /// 动态键盘操作  得到点
        /// </summary>
        /// <param name="item">操作事件</param>
        /// <param name="pt">点'</param>
        public static bool SelectPt(string item, out Point3d pt)
        {
            // Any status other than OK, including a typed Undo keyword or a cancel, gives false
            // with pt set to the origin, so callers must test the return value rather than pt.
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            PromptPointOptions opt = new PromptPointOptions(item);
            opt.Keywords.Add("Undo", "Undo", "放弃(U)");

            PromptPointResult result = ed.GetPoint(opt);

            if (result.Status == PromptStatus.OK)
            {
                pt = result.Value;
                return true;
            }
            else
            {
                pt = Point3d.Origin;
                return false;
            }
        }

        public static bool SelectCorner(Point3d pt0, string item, out Point3d pt)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            PromptPointOptions opt = new PromptPointOptions(item);
            opt.Keywords.Add("Undo", "Undo", "放弃(U)");

            // GetCorner draws a rectangle from pt0 to the cursor while the user picks; a cancel or
            // any other non-OK status returns false with the origin.
            PromptPointResult result = ed.GetCorner(item, pt0);
            switch (result.Status)
            {
                case PromptStatus.OK:
                    {
                        pt = result.Value;
                        return true;
                    }
                default:
                    {
                        pt = Point3d.Origin;
                        return false;
                    }
            }
        }
        #endregion

        #region ReadTable
        /// <summary>
        /// 复制合并单元格
        /// </summary>
        /// <param name="joinCell"></param>
        /// <returns></returns>
        static CJoinCell MaxInterval(CJoinCell joinCell)
        {
            // Builds a separate CJoinCell with the same corners, count and index range, so later
            // changes to the returned copy leave joinCell unchanged.
            CJoinCell item = new CJoinCell();
            item.CellSum = joinCell.CellSum;
            item.PtRD = joinCell.PtRD;

            CJoinCell itemNext = joinCell;
            Point3d point = itemNext.PtLU; ;

            item.PtLU = point;
            item.StartRowIndex = joinCell.StartRowIndex;
            item.StartColumnIndex = joinCell.StartColumnIndex;
            item.EndRowIndex = joinCell.EndRowIndex;
            item.EndColumnIndex = joinCell.EndColumnIndex;
            return item;
        }

        /// <summary>
        /// 读取表格
        /// </summary>
        /// <param name="idsTexts">表格文字</param>
        /// <param name="idsLines">表格线</param>
        /// <returns></returns>
        static DataTable ReadTablePoints(Document doc, Point3d startPoint, Point3d endSelectPoint, ObjectId[] idsTexts, ObjectId[] idsLines)
        {
            DataTable dt = new DataTable();
            using (Transaction tran = doc.TransactionManager.StartTransaction())
            {
                // When no texts are found, no lines are read and an empty table is returned.
                List<Entity> lstTableTexts = GetEnts(tran, idsTexts);
                if (lstTableTexts.Count > 0)
                {
                    // Orientation comes from the first text alone, so one rotated text at the
                    // front turns the whole table.
                    isY = isTableTextVertical(lstTableTexts[0]);
                    ReadTableLines(tran, startPoint, endSelectPoint, idsLines);
                    // At least two distinct X values and two distinct Y values are needed to form
                    // one cell; otherwise the empty DataTable created above is returned.
                    if (lstX.Count > 1 && lstY.Count > 1)
                    {
                        dt = ReadTableTexts(tran, lstTableTexts);
                    }
                }
            }

            return dt;
        }

        static DataTable ReadTableTexts(Transaction tran, List<Entity> lstTableTexts)
        {
            DataTable dt = new DataTable();
            // Each interval between neighbouring grid lines becomes one column or row, with
            // columns named "1", "2" and so on. For example, vertical lines at X 0, 10, 20 and 30
            // give three columns; with rotated text the roles of X and Y swap.
            if (!isY)
            {
                for (int index = 0; index < lstX.Count - 1; index++)
                {
                    dt.Columns.Add(Convert.ToString(index + 1));
                }
                for (int index = 0; index < lstY.Count - 1; index++)
                {

                    dt.Rows.Add(dt.NewRow());
                }
            }
            else
            {
                for (int index = 0; index < lstY.Count - 1; index++)
                {
                    dt.Columns.Add(Convert.ToString(index + 1));
                }
                for (int index = 0; index < lstX.Count - 1; index++)
                {
                    dt.Rows.Add(dt.NewRow());
                }
            }

            for (int index = 0; index < lstTableTexts.Count; index++)
            {
                Entity itemText = lstTableTexts[index];

                Point3d itemP1;
                Point3d itemP2;
                CADEntEdit.GetMinMaxPt(itemText, out itemP1, out itemP2);
                // The text's reference point is the midpoint of the two corners GetMinMaxPt gives,
                // with Z dropped, so a text lying across a grid line lands in whichever cell holds
                // its middle.
                Point3d pt = new Point3d(itemP1.X + (itemP2.X - itemP1.X) / 2, itemP1.Y + (itemP2.Y - itemP1.Y) / 2, 0);

                // GetIndex gives the row index; GetColumnIndex receives the same grid lists and
                // midpoint.
                int rowIndex = GetIndex(lstX, pt.X, lstY, pt.Y);

                int columnIndex = GetColumnIndex(lstX, pt.X, lstY, pt.Y);
                WriteContent2DataTable(itemText, dt, rowIndex, columnIndex);
            }
            return dt;
        }

        /// <summary>
        /// Finds the interval that holds a point. For rotated text it scans the ascending listFirst
        /// for listFirst[i] &lt;= x1 &lt; listFirst[i+1]; otherwise it scans the descending listSec
        /// for listSec[i] &gt;= x2 &gt; listSec[i+1]. With listSec 100, 50, 0, an x2 of 70 gives 0
        /// and an x2 of 30 gives 1. A point outside every interval also returns 0, so its text is
        /// written into the first row.
        /// </summary>
        static int GetIndex(List<int> listFirst, double x1, List<int> listSec, double x2)
        {
            if (isY)
            {
                for (int i = 0; i < listFirst.Count - 1; i++)
                {
                    if (x1 > listFirst[i] || x1 == listFirst[i])
                    {
                        if (x1 < listFirst[i + 1])
                        {
                            return i;
                        }
                    }

                }
                return 0;
            }
            int index = 0;
            while (index < listSec.Count - 1)
            {
                if (x2 < listSec[index] || x2 == listSec[index])
                {
                    if (x2 > listSec[index + 1])
                    {
                        return index;
                    }
                }
                index++;
            }
            return 0;
        }

        /// <summary>
        /// The column that holds a point: for horizontal text the X interval of the ascending
        /// listFirst, for rotated text the Y interval of listSec; 0 outside every interval, as in
        /// GetIndex.
        /// </summary>
        static int GetColumnIndex(List<int> listFirst, double x1, List<int> listSec, double x2)
        {
            List<int> list = isY ? listSec : listFirst;
            double x = isY ? x2 : x1;
            for (int i = 0; i < list.Count - 1; i++)
            {
                if (x >= list[i] && x < list[i + 1])
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// 读取实体
        /// </summary>
        static List<Entity> GetEnts(Transaction tran, ObjectId[] ids)
        {
            List<Entity> ents = new List<Entity>();
            foreach (ObjectId id in ids)
            {
                ents.Add(tran.GetObject(id, OpenMode.ForRead) as Entity);
            }
            return ents;
        }

        /// <summary>
        /// Whether every vertex of the polyline lies in the picked area.
        /// </summary>
        static bool DetectPolyline(Polyline polyline, Point3d pt1, Point3d pt2)
        {
            for (int i = 0; i < polyline.NumberOfVertices; i++)
            {
                if (!CADDwg.IsPtInPL(polyline.GetPoint3dAt(i), pt1, pt2))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 判断表格文字是否竖直
        /// </summary>
        /// <param name="object"></param>
        /// <returns></returns>
        static bool isTableTextVertical(Entity @object)
        {
            switch (@object)
            {
                case DBText dbText:
                    {
                        // Rotation is in radians, so only texts turned more than about 57 degrees
                        // away from horizontal, either way, count as vertical; a text at 90 degrees
                        // (1.57) does.
                        return Math.Abs(Math.Abs(dbText.Rotation % Math.PI) - Math.PI / 2) < Math.PI / 2 - 1;
                    }
                case MText m:
                    {
                        {
                            double rotation = Math.Abs(Math.Abs(m.Rotation % Math.PI) - Math.PI / 2);
                            double min = 1;
                            return rotation < Math.PI / 2 - min;
                        }

                    }
                default:
                    return false;
            }
        }
        /// <summary>
        /// 向表格中填写内容
        /// </summary>
        /// <param name="itemText"></param>
        /// <param name="dt"></param>
        /// <param name="dtRowIndex"></param>
        /// <param name="dtColumnIndex"></param>
        static void WriteContent2DataTable(Entity itemText, DataTable dt, int dtRowIndex, int dtColumnIndex)
        {
            // AttributeDefinition derives from DBText, so its case must come first; otherwise the
            // DBText case would catch it and write TextString instead of Tag.
            switch (itemText)
            {
                case AttributeDefinition attDef:
                    {
                        if (dt.Rows[dtRowIndex][dtColumnIndex] != DBNull.Value)
                        {
                            // A later text in the same cell is placed in front of what is already
                            // there, with no separator.
                            dt.Rows[dtRowIndex][dtColumnIndex] = attDef.Tag + dt.Rows[dtRowIndex][dtColumnIndex].ToString();
                        }
                        else
                        {
                            dt.Rows[dtRowIndex][dtColumnIndex] = attDef.Tag;
                        }
                    }
                    break;
                case DBText divTextItem:
                    {
                        if (dt.Rows[dtRowIndex][dtColumnIndex] != DBNull.Value)
                        {
                            dt.Rows[dtRowIndex][dtColumnIndex] = divTextItem.TextString + dt.Rows[dtRowIndex][dtColumnIndex].ToString();
                        }
                        else
                        {
                            dt.Rows[dtRowIndex][dtColumnIndex] = divTextItem.TextString;
                        }
                    }
                    break;
                case MText multiTextItem:
                    {
                        DBObjectCollection dbCol = new DBObjectCollection();
                        // Exploding splits the MText into plain pieces held only in dbCol and not
                        // added to the drawing; each DBText piece is appended after a comma, and
                        // other pieces are skipped.
                        multiTextItem.Explode(dbCol);
                        for (int i = 0; i < dbCol.Count; i++)
                        {
                            if (!(dbCol[i] is DBText divTextItemUnit))
                            {
                                continue;
                            }

                            if (dt.Rows[dtRowIndex][dtColumnIndex] != DBNull.Value)
                            {
                                dt.Rows[dtRowIndex][dtColumnIndex] = dt.Rows[dtRowIndex][dtColumnIndex].ToString() + "," + divTextItemUnit.TextString;
                            }
                            else
                            {
                                var row = dt.Rows[dtRowIndex]; ;
                                row[dtColumnIndex] = divTextItemUnit.TextString;
                            }
                        }
                        foreach (DBObject dbObj in dbCol)
                        {
                            dbObj.Dispose();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 读取表格线
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="idsLines"></param>
        static void ReadTableLines(Transaction tran, Point3d pt1, Point3d pt2, ObjectId[] idsLines)
        {
            for (int i = 0; i < idsLines.Length; i++)
            {
                // Objects that are not a Line or a Polyline, or that fail the area test, fall
                // through the switch and are ignored.
                Curve itemCurve = tran.GetObject(idsLines[i], OpenMode.ForRead) as Curve;

                switch (itemCurve)
                {
                    /*Line*/
                    case Line line when CADDwg.IsPtInPL(line.StartPoint, pt1, pt2) && CADDwg.IsPtInPL(line.EndPoint, pt1, pt2):
                        {
                            // Truncating to int merges nearby lines: a line at X 10.4 and another
                            // at 10.9 both store 10.
                            if (Math.Abs(line.StartPoint.X - line.EndPoint.X) < _dist)
                            {
                                if (!(lstX.Contains((int)line.StartPoint.X)))
                                {
                                    lstX.Add((int)line.StartPoint.X);
                                }
                            }
                            else
                            {
                                if (Math.Abs(line.StartPoint.Y - line.EndPoint.Y) < _dist)
                                {
                                    if (!(lstY.Contains((int)line.StartPoint.Y)))
                                    {
                                        lstY.Add((int)line.StartPoint.Y);
                                    }
                                }
                            }
                            // The segment is stored even when it is neither vertical nor
                            // horizontal.
                            lstLinePts.Add(new Point3d[] { line.StartPoint, line.EndPoint });
                            break;
                        }

                    /*Line结束*/

                    case Polyline polyline when DetectPolyline(polyline, pt1, pt2):
                        {
                            /*Polyline*/
                            for (int index = 0; index < polyline.NumberOfVertices - 1; index++)
                            {
                                // Each pair of neighbouring vertices is tested as one segment,
                                // with the same one-unit tolerance as _dist; only segments between
                                // consecutive vertices are read.
                                if (Math.Abs(polyline.GetPoint3dAt(index).X - polyline.GetPoint3dAt(index + 1).X) < 1)
                                {
                                    if (!(lstX.Contains((int)polyline.GetPoint3dAt(index).X)))
                                    {
                                        lstX.Add((int)polyline.GetPoint3dAt(index).X);
                                    }
                                }
                                else
                                {
                                    if (Math.Abs(polyline.GetPoint3dAt(index).Y - polyline.GetPoint3dAt(
                                        index + 1).Y) < 1)
                                    {
                                        if (!(lstY.Contains((int)polyline.GetPoint3dAt(index).Y)))
                                        {
                                            lstY.Add((int)polyline.GetPoint3dAt(index).Y);
                                        }
                                    }
                                }
                                lstLinePts.Add(new Point3d[] { polyline.GetPoint3dAt(index), polyline.GetPoint3dAt(index + 1) });
                            }
                            /*Polyline结束*/

                            break;
                        }
                }
            }

            // Sorting orders grid lines left to right and bottom to top; for horizontal text lstY
            // is then reversed so row 0 is the topmost line, which the descending scan in GetIndex
            // relies on.
            lstX.Sort();
            lstY.Sort();
            if (!isY)
            {
                lstY.Reverse();
            }
        }
        #endregion
    }
}
