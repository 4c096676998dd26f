/*
 * Holds intermediate records used while pairing pipe ends. Couple ties one end of a Next to a
 * nearby point or polyline. CrosssBorder and ConnectionLine record crossing positions. TempResult
 * bundles the pieces of one trace. When Couple.Update swaps in a new candidate, the displaced Next
 * loses the start or end connection that this Couple referred to.
 */
using System.Collections.Generic;
using DetectedCollection;
using CADLocation;
namespace DetectedCollection
{
    public class Couple
    {
        /// <summary>
        /// True when the pairing concerns the start end of next and false for its end end; Update
        /// reads it to decide which connection to clear on the old Next.
        /// </summary>
        public bool start { get; set; }
        public Next next { get; set;}
        public double length { get; set; }
        public DefinePoint closePoint { get; set; }
        /// <summary>
        /// The second and third constructors and both Update overloads set one of otherPline and
        /// otherPoint and null the other; only the first constructor can set both.
        /// </summary>
        public DefinePoint otherPoint { get; set; }
        public DefinePolyline otherPline { get; set; }
        public Couple(Next next, bool start, double length, DefinePoint closePoint, DefinePolyline otherPline, DefinePoint otherPoint)
        {
            this.start = start;
            this.length = length;
            this.closePoint = closePoint;
            this.next = next;
            this.otherPline = otherPline;
            this.otherPoint = otherPoint; 
        }
        public Couple(Next next, bool start, double length, DefinePoint closePoint, DefinePolyline otherPline)
        {
            this.start = start;
            this.length = length;
            this.closePoint = closePoint;
            this.next = next;
            this.otherPline = otherPline;
            this.otherPoint = null;
        }
        public Couple(Next next, bool start, double length, DefinePoint closePoint, DefinePoint otherPoint)
        {
            this.next = next;
            this.start = start;
            this.length = length;
            this.closePoint = closePoint;
            this.otherPoint = otherPoint;
            this.otherPline = null;
        }
        /// <summary>
        /// Replaces the pairing with a new Next and point target and returns the Next it displaced.
        /// The old Next's connection is cleared using the old start flag before any field is
        /// overwritten; doing it after the assignments would clear the new Next instead. Example:
        /// if the old pairing had start true, the old Next's startPt becomes null and its endPt is
        /// kept.
        /// </summary>
        public Next Update(Next next, bool start, double length, DefinePoint closePoint, DefinePoint otherPoint)
        {
            Next result = this.next;
            if (this.start)
                this.next.ClearStartPt();
            else
                this.next.ClearEndPt();
            this.next = next;
            this.start = start;
            this.length = length;
            this.closePoint = closePoint;
            this.otherPoint = otherPoint;
            this.otherPline = null;
            return result;
        }
        /// <summary>
        /// Same steps as the point overload, but the target is a polyline and otherPoint is nulled.
        /// </summary>
        public Next Update(Next next, bool start, double length, DefinePoint closePoint, DefinePolyline otherPline)
        {
            Next result = this.next;
            if (this.start)
                this.next.ClearStartPt();
            else
                this.next.ClearEndPt();
            this.next = next;
            this.start = start;
            this.length = length;
            this.closePoint = closePoint;
            this.otherPline = otherPline;
            this.otherPoint = null;
            return result;
        }
    }


    /// <summary>
    /// 穿越水源
    /// </summary>
    public class CrosssBorder
    {
        public DefinePoint crossPoint { get; set; }
        public DefinePolyline pline { get; set; }
        /// <summary>
        /// Raw coordinates are stored alongside crossPoint as given; they are not derived from it.
        /// </summary>
        public double[] cross { get; set; }
        public CrosssBorder(DefinePolyline pline, DefinePoint point, double[] cross)
        {
            this.crossPoint = point;
            this.pline = pline;
            this.cross = cross;
        }
    }
    /// <summary>
    /// 连接线
    /// </summary>
    public class ConnectionLine
    {
        public DefinePolyline Pline { get; set; }
        public DefinePoint CrossPoint { get; set; }
        public DefinePoint EntendPoint { get; set; }
        public ConnectionLine(DefinePolyline pline, double[] crosspoint, double[] extendpoint)
        {
            Pline = pline;
            // The cross point carries the polyline's handle, which ties it to that pipe, while the
            // extension point is created with an empty handle.
            CrossPoint = new DefinePoint(crosspoint, pline.Handle);
            EntendPoint = new DefinePoint(extendpoint, "");
        }
    }
    /// <summary>
    /// Plain holder with no logic; Nexts starts empty and every other property is null until a
    /// caller assigns it.
    /// </summary>
    public class TempResult
    {
        public List<Next> Nexts { get; set; }
        public ConnectionLine Gap { get; set; }
        public ConnectionLine Pont { get; set; }
        public DefinePoint StartPoint { get; set; }
        public DefinePoint EndPoint { get; set; }
        public DefinePoint CrossPoint { get; set; }
        public TempResult() { Nexts = new List<Next>(); }
    }
}
