/*
 * Describes how one pipe joins another and gathers the candidate joins found for a single pipe. A
 * Connection links a parent and a child PipeStruct with the polyline, crossing point, extension
 * point and length involved. TempResult keeps one slot for each kind of join. The Set methods fill
 * a slot with a fresh Connection. ClearConn empties a slot and first clears the child's Conn
 * back-reference, so the child no longer points at a discarded join.
 */
using Autodesk.AutoCAD.DatabaseServices;

namespace CADLocation
{
    public class Connection
    {
        public PipeStruct Parent { get; set; }

        public PipeStruct Son { get; set; }
        public DPline Pline { get; set; }

        public DefinePoint CrossPoint { get; set; }
        public DefinePoint EntendPoint { get; set; }
        public double Length { get; set; }

        public ConnectType Type { get; set; }
    }
    public class TempResult
    {
        public PipeResult PipeResult { get; set; }

        public Connection Gap { get; private set; }

        public Connection Pont { get; private set; }

        public Connection StartPoint { get; private set; }

        public Connection EndPoint { get; private set; }

        public Connection CrossPoint { get; private set; }

        public double Length { get; set; }

        public string Type { get; set; }

        public void ChangeType(string type)
        {
            this.Type = type;
        }

        /// <summary>
        /// Replaces any earlier Pont join. The old Connection is dropped without clearing its
        /// child's Conn, unlike in ClearConn.
        /// </summary>
        public void SetPont(
            PipeStruct parent, PipeStruct son, DPline pline, double[] crosspoint, DefinePoint entendpoint, double length
            )
        {
            // crosspoint is a double[] assigned to a DefinePoint property, which relies on an
            // implicit conversion defined on DefinePoint.
            this.Pont = new Connection { Parent = parent, Son = son, Pline = pline, Type = ConnectType.Pont, CrossPoint = crosspoint, EntendPoint = entendpoint, Length = length };
        }

        /// <summary>
        /// Replaces any earlier gap join in the same way, without touching the old child's Conn.
        /// </summary>
        public void SetGap(
            PipeStruct parent, PipeStruct son, DPline pline, double[] crosspoint, DefinePoint entendpoint, double length
            )
        {
            Connection gap = new Connection { Parent = parent, Son = son, Pline = pline, Type = ConnectType.Gap, CrossPoint = crosspoint, EntendPoint = entendpoint, Length = length };
            this.Gap = gap;
        }

        /// <summary>
        /// A start-point join has no polyline, so Pline stays null and the extension point also
        /// serves as the crossing point.
        /// </summary>
        public void SetStPoint(PipeStruct parent, PipeStruct son, DefinePoint entendpoint, double length)
        {
            DPline dpline = null;
            Connection sp = new Connection { Parent = parent, Son = son, Pline = dpline, Type = ConnectType.StartPoint, CrossPoint = entendpoint, EntendPoint = entendpoint, Length = length };
            this.StartPoint = sp;
        }

        /// <summary>
        /// The route reached its end point: son, the node below parent, lies length away from it.
        /// </summary>
        public void SetEdPoint(PipeStruct parent, PipeStruct son, DefinePoint endpoint, double length)
        {
            this.EndPoint = new Connection { Parent = parent, Son = son, Type = ConnectType.EndPoint, CrossPoint = endpoint, EntendPoint = endpoint, Length = length };
        }
        /// <summary>
        /// Each case checks its slot and child for null before dereferencing them. If they are
        /// missing, it only sets the slot to null. An unlisted type does nothing.
        /// </summary>
        public void ClearConn(ConnectType type)
        {
            switch (type)
            {
                case ConnectType.Pont:
                    if (this.Pont != null && this.Pont.Son != null && this.Pont.Son.Conn != null)
                    {
                        this.Pont.Son.Conn = null;
                    }
                    this.Pont = null;
                    break;
                case ConnectType.Gap:
                    if (this.Gap != null)
                    {
                        if (this.Gap.Son != null && Gap.Son.Conn != null)
                        {
                            this.Gap.Son.Conn = null;
                        }
                    }
                    this.Gap = null;
                    break;
                case ConnectType.StartPoint:
                    {
                        if (this.StartPoint != null && this.StartPoint.Son != null)
                        {
                            if(StartPoint.Son.Conn != null)
                            {
                                this.StartPoint.Son.Conn = null;
                            }
                            
                        }
                        Connection startpoint = null;
                        this.StartPoint = startpoint;
                    }
                    break;
                case ConnectType.EndPoint:
                    if (this.EndPoint != null && this.EndPoint.Son != null && this.EndPoint.Son.Conn != null)
                    {
                        this.EndPoint.Son.Conn = null;
                    }
                    this.EndPoint = null;
                    break;
                // A crossing-point slot is dropped without touching any child's Conn.
                case ConnectType.CrossPoint:
                    {
                        this.CrossPoint = null;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
