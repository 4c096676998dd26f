/*
 * Reorders objects in the model space draw order table. Each overload turns its input into an
 * ObjectIdCollection. The single-entity and single-id forms wrap one id and call a collection
 * form. The collection forms check their arguments, open the block table and model space for read
 * and the draw order table for write inside one transaction, apply the move, and commit. Top and
 * Button work only in the form without a reference id, and Above and Below only in the forms that
 * take one; any other value commits with no change.
 */
using System;
using System.Windows.Forms;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using Autodesk.AutoCAD.GraphicsInterface;

namespace CADLocation
{
    public static class DrawOrder
    {
        /// <summary>
        /// Selects the kind of move; Button is the value that sends objects to the bottom of the
        /// order.
        /// </summary>
        public enum MoveType
        {

            Top,

            Button,

            Above,

            Below
        }
        /// <summary>
        /// Sends every id in e to the top or bottom. It returns before starting a transaction when
        /// e is null or empty or when j is null, so a call that relies on the default j does
        /// nothing.
        /// </summary>
        public static void MoveObjects(ObjectIdCollection e, MoveType i, Database j=null)
        {
            if (e == null || e.Count == 0)
            {
                return;
            }
            bool IsNulll = (j == null);
            if (IsNulll)
            {
                return;
            }
            using (Transaction o = j.StartTransaction())
            {
                BlockTable m = o.GetObject(j.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord l = o.GetObject(m[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                // Opened for write because MoveToTop and MoveToBottom change this table; the block
                // table and model space are only read.
                DrawOrderTable k = o.GetObject(l.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
                switch (i)
                {
                    case MoveType.Top:
                        {
                            k.MoveToTop(e);
                            break;
                        }
                    case MoveType.Button:
                        {

                            k.MoveToBottom(e);
                            break;
                        }

                    // Above and Below reach this branch, and the transaction still commits without
                    // changing the order.
                    default:
                        {
                            break;
                        }
                }
                o.Commit();
            }
        }

        /// <summary>
        /// Wraps the entity's Id in a one-element collection and passes it on, so the same
        /// null-database rule applies.
        /// </summary>
        public static void MoveObjects(Entity e, MoveType i, Database j = null)
        {
            Entity n = e;
            if (n == null)
            {
                return;
            }
            ObjectIdCollection k = new ObjectIdCollection();
            k.Add(e.Id);
            ObjectIdCollection m = k;
            MoveType j2 = i;
            Database l = j;
            MoveObjects(m, j2, l);
        }

        /// <summary>
        /// Places the ids in e directly above or below the reference object i. It returns early
        /// when e is empty, m is null or i is a null id.
        /// </summary>
        public static void MoveObjects(ObjectIdCollection e, ObjectId i, MoveType j, Database m)
        {
            if (e == null || e.Count == 0)
            {
                return;
            }
            if (m == null)
            {
                return;
            }
            if (i.IsNull)
            {
                return;
            }
            Transaction o = m.StartTransaction();
            Transaction transaction = o;
            // The finally block disposes the transaction even if a move throws; in that case
            // Commit is skipped and the change is discarded.
            try
            {
                BlockTable l = transaction.GetObject(m.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord n = transaction.GetObject(l[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                Transaction k = transaction;
                DrawOrderTable drawOrderTable = k.GetObject(n.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
                switch (j)
                {
                    case MoveType.Above:
                        {
                            drawOrderTable.MoveAbove(e, i);
                            break;
                        }
                    case MoveType.Below:
                        {
                            drawOrderTable.MoveBelow(e, i);
                            break;
                        }
                }
                transaction.Commit();
            }
            finally
            {
                if (transaction != null)
                {
                    ((IDisposable)transaction).Dispose();
                }
            }
        }

        /// <summary>
        /// Single-id form of the relative move. A null e returns at once, and i and m are then
        /// checked by the collection form.
        /// </summary>
        public static void MoveObjects(ObjectId e, ObjectId i, MoveType j, Database m)
        {
            if (e.IsNull)
            {
                return;
            }
            ObjectIdCollection k = new ObjectIdCollection();
            k.Add(e);
            ObjectIdCollection l = k;
            MoveObjects(l, i, j, m);
        }
    }

}
