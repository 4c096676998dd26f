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
        /// Sends every id in ids to the top or bottom. It returns before starting a transaction
        /// when ids is null or empty or when db is null, so a call that relies on the default db
        /// does nothing.
        /// </summary>
        public static void MoveObjects(ObjectIdCollection ids, MoveType moveType, Database db=null)
        {
            if (ids == null || ids.Count == 0)
            {
                return;
            }
            if (db == null)
            {
                return;
            }
            using (Transaction transaction = db.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord modelSpace = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                // Opened for write because MoveToTop and MoveToBottom change this table; the block
                // table and model space are only read.
                DrawOrderTable drawOrderTable = transaction.GetObject(modelSpace.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
                switch (moveType)
                {
                    case MoveType.Top:
                        {
                            drawOrderTable.MoveToTop(ids);
                            break;
                        }
                    case MoveType.Button:
                        {

                            drawOrderTable.MoveToBottom(ids);
                            break;
                        }

                    // Above and Below reach this branch, and the transaction still commits without
                    // changing the order.
                    default:
                        {
                            break;
                        }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Wraps the entity's Id in a one-element collection and passes it on, so the same
        /// null-database rule applies.
        /// </summary>
        public static void MoveObjects(Entity entity, MoveType moveType, Database db = null)
        {
            if (entity == null)
            {
                return;
            }
            ObjectIdCollection ids = new ObjectIdCollection();
            ids.Add(entity.Id);
            MoveObjects(ids, moveType, db);
        }

        /// <summary>
        /// Places the ids directly above or below the reference object targetId. It returns early
        /// when ids is empty, db is null or targetId is a null id.
        /// </summary>
        public static void MoveObjects(ObjectIdCollection ids, ObjectId targetId, MoveType moveType, Database db)
        {
            if (ids == null || ids.Count == 0)
            {
                return;
            }
            if (db == null)
            {
                return;
            }
            if (targetId.IsNull)
            {
                return;
            }
            Transaction transaction = db.StartTransaction();
            // The finally block disposes the transaction even if a move throws; in that case
            // Commit is skipped and the change is discarded.
            try
            {
                BlockTable blockTable = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord modelSpace = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                DrawOrderTable drawOrderTable = transaction.GetObject(modelSpace.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
                switch (moveType)
                {
                    case MoveType.Above:
                        {
                            drawOrderTable.MoveAbove(ids, targetId);
                            break;
                        }
                    case MoveType.Below:
                        {
                            drawOrderTable.MoveBelow(ids, targetId);
                            break;
                        }
                }
                transaction.Commit();
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }
        }

        /// <summary>
        /// Single-id form of the relative move. A null id returns at once, and targetId and db are
        /// then checked by the collection form.
        /// </summary>
        public static void MoveObjects(ObjectId id, ObjectId targetId, MoveType moveType, Database db)
        {
            if (id.IsNull)
            {
                return;
            }
            ObjectIdCollection ids = new ObjectIdCollection();
            ids.Add(id);
            MoveObjects(ids, targetId, moveType, db);
        }
    }

}
