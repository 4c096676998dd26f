/*
 * The command half of ReadTable: ReadCADTable lets the user pick a table's two corners, reads the
 * table lines and texts inside them into a DataTable and sends it to the companion.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Transfer;
using DataTable = System.Data.DataTable;

namespace CADLocation
{
    public partial class ReadTable
    {
        /// <summary>
        /// 读取CAD表格,将表格发送到主程序
        /// </summary>
        [CommandMethod("ReadCADTable")]
        public void ReadCADTable()
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            DataTable dt = null;
            Point3d pt1, pt2;
            ObjectId[] idsTexts, idsLines;
            if (SelectPt("\n请选择表格的一个角点:", out pt1) && SelectCorner(pt1, "\n请选择表格的对角点:", out pt2)
                && SelectEnt.TryGetSSetByCWType(doc.Editor, pt1, pt2, "TEXT,MTEXT,ATTDEF", out idsTexts)
                && SelectEnt.TryGetSSetByCWType(doc.Editor, pt1, pt2, "LINE,LWPOLYLINE", out idsLines))
            {
                LstX = new List<int>();
                LstY = new List<int>();
                dt = ReadTablePoints(doc, pt1, pt2, idsTexts, idsLines);
            }
            IPC.GetTransfer().SetData((Transfer.Result)15, dt);
        }
    }
}
