/*
 * Plane geometry on points given as double arrays, Point3d or DefinePoint: box and
 * square-neighbourhood tests, Euclidean distances, difference vectors, infinite-line intersection,
 * segment crossing, rotation, line extension, clamped point-to-segment distance and quadrilateral
 * containment, all using only X and Y. Every GetCrossPoint overload turns its two point pairs into
 * line coefficients a·x + b·y + c = 0 and hands them to IntersectLines, which alone decides the
 * parallel case. The GetInsertPoint pair works out a label position and angle near a segment's
 * midpoint. The GetDistance methods explode a block and pass the pieces through the recursive
 * NearestDistance overloads, which share one running minimum by ref and stop early once it drops
 * below minDistance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
	public static partial class WMMath
	{
		/// <summary>
		/// True when p lies in the box whose upper-right corner is p1 and lower-left corner is p2,
		/// grown by tolerance on every side and inclusive at the edges; with p1 = (10,10), p2 =
		/// (0,0) and tolerance 0.5, the point (10.4,-0.3) passes. If the corners are passed the
		/// other way round, only points within tolerance of both can pass.
		/// </summary>
		public static bool InBox(this double[] p, double[] p1, double[] p2, double tolerance)
		{
			return p[0] <= p1[0] + tolerance
				&& p[1] <= p1[1] + tolerance
				&& p[0] >= p2[0] - tolerance
				&& p[1] >= p2[1] - tolerance;
		}

		/// <summary>
		/// Every InClose overload tests a square of half-width distance around p, not a circle,
		/// inclusive at its edges: with distance 1, the point p + (1,1) passes although it is √2
		/// away.
		/// </summary>
		public static bool InClose(this double[] p, double[] p2, double distance)
		{
			return p2[0] <= p[0] + distance
				&& p2[1] <= p[1] + distance
				&& p2[0] >= p[0] - distance
				&& p2[1] >= p[1] - distance;
		}

		public static bool InClose(this Point3d p, double[] o, double distance)
		{
			return o[0] <= p.X + distance
				&& o[1] <= p.Y + distance
				&& o[0] >= p.X - distance
				&& o[1] >= p.Y - distance;
		}

		public static bool InClose(this double[] p, Point3d p2, double distance)
		{
			return p2.X <= p[0] + distance
				&& p2.Y <= p[1] + distance
				&& p2.X >= p[0] - distance
				&& p2.Y >= p[1] - distance;
		}

		public static bool InClose(this Point3d p, Point3d p2, double distance)
		{
			return p2.X <= p.X + distance
				&& p2.Y <= p.Y + distance
				&& p2.X >= p.X - distance
				&& p2.Y >= p.Y - distance;
		}

		public static bool InClose(this Point3d p, DefinePoint p2, double distance)
		{
			return p2.X <= p.X + distance
				&& p2.Y <= p.Y + distance
				&& p2.X >= p.X - distance
				&& p2.Y >= p.Y - distance;
		}

		public static bool InClose(this DefinePoint p, DefinePoint p2, double distance)
		{
			return p2.X <= p.X + distance
				&& p2.Y <= p.Y + distance
				&& p2.X >= p.X - distance
				&& p2.Y >= p.Y - distance;
		}

		public static bool InClose(this DefinePoint p, Point3d p2, double distance)
		{
			return p2.X <= p.X + distance
				&& p2.Y <= p.Y + distance
				&& p2.X >= p.X - distance
				&& p2.Y >= p.Y - distance;
		}

		public static bool InClose(this DefinePoint p, double[] p2, double distance)
		{
			return p2[0] <= p.X + distance
				&& p2[1] <= p.Y + distance
				&& p2[0] >= p.X - distance
				&& p2[1] >= p.Y - distance;
		}

		/// <summary>
		/// Every Distance overload measures in the plane only; any Z value is ignored.
		/// </summary>
		public static double Distance(this double[] a, Point3d b)
		{
			return Math.Sqrt((a[0] - b.X) * (a[0] - b.X) + (a[1] - b.Y) * (a[1] - b.Y));
		}

		public static double Distance(this double[] a, double[] b)
		{
			return Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]));
		}

		public static double Distance(this double[] a, DefinePoint b)
		{
			return Math.Sqrt((a[0] - b.X) * (a[0] - b.X) + (a[1] - b.Y) * (a[1] - b.Y));
		}

		public static double Distance(this DefinePoint a, DefinePoint b)
		{
			return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
		}

		public static double Distance(this DefinePoint a, Point3d b)
		{
			return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
		}

		public static double Distance(this DefinePoint a, double[] b)
		{
			return Math.Sqrt((a.X - b[0]) * (a.X - b[0]) + (a.Y - b[1]) * (a.Y - b[1]));
		}

		/// <summary>
		/// Each GetVector overload returns the two-element difference first minus second (a − b, p1
		/// − p2, or start − end), so the vector points from the second point toward the first.
		/// </summary>
		public static double[] GetVector(this Point3d a, Point3d b)
		{
			double[] array = new double[2];
			array[0] = a.X - b.X;
			array[1] = a.Y - b.Y;
			return array;
		}

		public static double[] GetVector(DefinePoint a, double[] b)
		{
			return new double[2] { a.X - b[0], a.Y - b[1] };
		}

		public static double[] GetVector(this double[] a, double[] b)
		{
			double[] array = new double[2];
			array[0] = a[0] - b[0];
			array[1] = a[1] - b[1];
			return array;
		}

		public static double[] GetVector(DefinePoint p1, Point3d p2)
		{
			double[] array = new double[2];
			array[0] = p1.X - p2.X;
			array[1] = p1.Y - p2.Y;
			return array;
		}

		/// <summary>
		/// Uses only the polyline's start and end points, so a multi-vertex or closed polyline
		/// yields its chord, which is (0,0) when the polyline ends where it starts.
		/// </summary>
		public static double[] GetVector(Autodesk.AutoCAD.DatabaseServices.Polyline pline)
		{
			double[] array = new double[2];
			array[0] = pline.StartPoint.X - pline.EndPoint.X;
			array[1] = pline.StartPoint.Y - pline.EndPoint.Y;
			return array;
		}

		public static double[] GetVector(DPline dpline)
		{
			double[] array = new double[2];
			array[0] = dpline.Pline.StartPoint.X - dpline.Pline.EndPoint.X;
			array[1] = dpline.Pline.StartPoint.Y - dpline.Pline.EndPoint.Y;
			return array;
		}

		/// <summary>
		/// Builds the vectors A−B and A−C and hands them to the two-argument CrossProduct;
		/// BuildHull compares its sign against zero to sort points to one side of a line.
		/// </summary>
		public static double CrossProduct(Point3d A, Point3d B, Point3d C)
		{
			double[] first = new double[2] { A.X - B.X, A.Y - B.Y };
			double[] second = new double[2] { A.X - C.X, A.Y - C.Y };
			return CrossProduct(first, second);
		}

		/// <summary>
		/// Passes the vectors a−A and a−C to the two-argument DotProduct; the Point3d and mixed
		/// overloads below do the same with their own coordinate types.
		/// </summary>
		public static double CrossProduct(double[] A, double[] B, double[] C)
		{
			double[] first = new double[2] { A[0] - B[0], A[1] - B[1] };
			double[] second = new double[2] { A[0] - C[0], A[1] - C[1] };
			return CrossProduct(first, second);
		}

		public static double CrossProduct(double[] A, Point3d B, Point3d C)
		{
			double[] first = new double[2] { A[0] - B.X, A[1] - B.Y };
			double[] second = new double[2] { A[0] - C.X, A[1] - C.Y };
			return CrossProduct(first, second);
		}

		public static double DotProduct(double[] a, double[] A, double[] C)
		{
			double[] first = new double[2] { a[0] - A[0], a[1] - A[1] };
			double[] second = new double[2] { a[0] - C[0], a[1] - C[1] };
			return DotProduct(first, second);
		}

		public static double DotProduct(Point3d a, Point3d A, Point3d B)
		{
			double[] first = new double[2] { a.X - A.X, a.Y - A.Y };
			double[] second = new double[2] { a.X - B.X, a.Y - B.Y };
			return DotProduct(first, second);
		}

		public static double DotProduct(double[] a, Point3d A, Point3d B)
		{
			double[] first = new double[2] { a[0] - A.X, a[1] - A.Y };
			double[] second = new double[2] { a[0] - B.X, a[1] - B.Y };
			return DotProduct(first, second);
		}

		/// <summary>
		/// Returns the cross product of (a − startPt) and (startPt − EndPt), divided by twice the
		/// supplied Sum_Area; the result keeps its sign, so it also tells which side of the line a
		/// lies on.
		/// </summary>
		public static double DistToLine(double[] a, double[] startPt, double[] EndPt, double Sum_Area)
		{
			double[] toPoint = new double[2] { a[0] - startPt[0], a[1] - startPt[1] };
			double[] line = new double[2] { startPt[0] - EndPt[0], startPt[1] - EndPt[1] };
			double val = CrossProduct(toPoint, line);
			return val / (2.0 * Sum_Area);
		}

		/// <summary>
		/// Same as the overload above, except the divisor is twice the segment length worked out
		/// here; a zero-length segment divides by zero.
		/// </summary>
		public static double DistToLine(double[] a, double[] startPt, double[] EndPt)
		{
			double length = Math.Sqrt((startPt[0] - EndPt[0]) * (startPt[0] - EndPt[0]) + (startPt[1] - EndPt[1]) * (startPt[1] - EndPt[1]));
			double[] toPoint = new double[2] { a[0] - startPt[0], a[1] - startPt[1] };
			double[] line = new double[2] { startPt[0] - EndPt[0], startPt[1] - EndPt[1] };
			double val = CrossProduct(toPoint, line);
			return val / (2.0 * length);
		}

		/// <summary>
		/// Solves the two equations a·x + b·y + c = 0 by Cramer's rule; it returns null when the
		/// lines are parallel or nearly so.
		/// </summary>
		private static double[] IntersectLines(double a1, double b1, double c1, double a2, double b2, double c2)
		{
			// det is the cross product of the two direction vectors, so it grows with segment
			// length; the fixed ±0.01 band rejects short lines too, e.g. two perpendicular
			// segments of length 0.1 give |det| = 0.01 and return null.
			double det = a1 * b2 - a2 * b1;
			if (det > 0.01 || det < -0.01)
			{
				double x = (-c1 * b2 + c2 * b1) / det;
				double y = (-a1 * c2 + a2 * c1) / det;
				double[] result = new double[2];
				result[0] = x;
				result[1] = y;
				return result;
			}
			return null;
		}

		/// <summary>
		/// Intersects the infinite lines through p1,p2 and p3,p4, so the point may lie beyond
		/// either segment. Example: (0,0)-(2,2) and (0,2)-(2,0) give a1=2, b1=-2, c1=0, a2=-2,
		/// b2=-2, c2=4 and det=-8, so x=(-8)/(-8)=1 and y=(-8)/(-8)=1.
		/// </summary>
		public static double[] GetCrossPoint(double[] p1, double[] p2, double[] p3, double[] p4)
		{
			double a1 = p2[1] - p1[1];
			double b1 = p1[0] - p2[0];
			// c is chosen so that p1 satisfies the equation, and the line therefore passes through
			// both p1 and p2.
			double c1 = -(a1 * p1[0] + b1 * p1[1]);
			double a2 = p4[1] - p3[1];
			double b2 = p3[0] - p4[0];
			double c2 = -(a2 * p3[0] + b2 * p3[1]);
			return IntersectLines(a1, b1, c1, a2, b2, c2);
		}

		/// <summary>
		/// Same as the array overload, but the result is wrapped in a DefinePoint built with an
		/// empty string; null still means parallel.
		/// </summary>
		public static DefinePoint GetCrossPoint(DefinePoint p1, DefinePoint p2, DefinePoint p3, DefinePoint p4)
		{
			double a1 = p2.Y - p1.Y;
			double b1 = p1.X - p2.X;
			double c1 = -(a1 * p1.X + b1 * p1.Y);
			double a2 = p4.Y - p3.Y;
			double b2 = p3.X - p4.X;
			double c2 = -(a2 * p3.X + b2 * p3.Y);
			double[] cross = IntersectLines(a1, b1, c1, a2, b2, c2);
			if (cross != null)
			{
				return new DefinePoint(cross, "");
			}
			return null;
		}

		public static double[] GetCrossPoint(double[] p1, double[] p2, Point3d p3, Point3d p4)
		{
			double a1 = p2[1] - p1[1];
			double b1 = p1[0] - p2[0];
			double c1 = -(a1 * p1[0] + b1 * p1[1]);
			double a2 = p4.Y - p3.Y;
			double b2 = p3.X - p4.X;
			double c2 = -(a2 * p3.X + b2 * p3.Y);
			return IntersectLines(a1, b1, c1, a2, b2, c2);
		}

		public static double[] GetCrossPoint(Point3d p1, Point3d p2, Point3d p3, Point3d p4)
		{
			double a1 = p2.Y - p1.Y;
			double b1 = p1.X - p2.X;
			double c1 = -(a1 * p1.X + b1 * p1.Y);
			double a2 = p4.Y - p3.Y;
			double b2 = p3.X - p4.X;
			double c2 = -(a2 * p3.X + b2 * p3.Y);
			return IntersectLines(a1, b1, c1, a2, b2, c2);
		}

		/// <summary>
		/// The DPline, Polyline and Line overloads use only each curve's start and end points, so a
		/// multi-vertex polyline counts as the straight line through its two ends.
		/// </summary>
		public static double[] GetCrossPoint(DefinePoint p1, DefinePoint p2, DPline line)
		{
			double a1 = p2.Y - p1.Y;
			double b1 = p1.X - p2.X;
			double c1 = -(a1 * p1.X + b1 * p1.Y);
			Point3d start = line.Pline.StartPoint;
			Point3d end = line.Pline.EndPoint;
			double a2 = end.Y - start.Y;
			double b2 = start.X - end.X;
			double c2 = -(a2 * start.X + b2 * start.Y);
			return IntersectLines(a1, b1, c1, a2, b2, c2);
		}

		public static double[] GetCrossPoint(DPline line1, DPline line2)
		{
			Point3d start1 = line1.Pline.StartPoint;
			Point3d end1 = line1.Pline.EndPoint;
			Point3d start2 = line2.Pline.StartPoint;
			Point3d end2 = line2.Pline.EndPoint;
			double a1 = end1.Y - start1.Y;
			double b1 = start1.X - end1.X;
			double c1 = -(a1 * start1.X + b1 * start1.Y);
			double a2 = end2.Y - start2.Y;
			double b2 = start2.X - end2.X;
			double c2 = -(a2 * start2.X + b2 * start2.Y);
			return IntersectLines(a1, b1, c1, a2, b2, c2);
		}

		public static double[] GetCrossPoint(Autodesk.AutoCAD.DatabaseServices.Polyline line1, Autodesk.AutoCAD.DatabaseServices.Polyline line2)
		{
			Point3d start1 = line1.StartPoint;
			Point3d end1 = line1.EndPoint;
			Point3d start2 = line2.StartPoint;
			Point3d end2 = line2.EndPoint;
			double a1 = end1.Y - start1.Y;
			double b1 = start1.X - end1.X;
			double c1 = -(a1 * start1.X + b1 * start1.Y);
			double a2 = end2.Y - start2.Y;
			double b2 = start2.X - end2.X;
			double c2 = -(a2 * start2.X + b2 * start2.Y);
			return IntersectLines(a1, b1, c1, a2, b2, c2);
		}

		public static double[] GetCrossPoint(Line line1, Line line2)
		{
			Point3d start1 = line1.StartPoint;
			Point3d end1 = line1.EndPoint;
			Point3d start2 = line2.StartPoint;
			Point3d end2 = line2.EndPoint;
			double a1 = end1.Y - start1.Y;
			double b1 = start1.X - end1.X;
			double c1 = -(a1 * start1.X + b1 * start1.Y);
			double a2 = end2.Y - start2.Y;
			double b2 = start2.X - end2.X;
			double c2 = -(a2 * start2.X + b2 * start2.Y);
			return IntersectLines(a1, b1, c1, a2, b2, c2);
		}

		/// <summary>
		/// line holds x1,y1,x2,y2; the result is [x, y, angle] for a label near the segment's
		/// midpoint, where along = 0.02·scale is the offset across the line and across =
		/// 0.1·factor·scale is the shift along it.
		/// </summary>
		public static double[] GetInsertPoint(double[] line, double scale, double factor)
		{
			double along = 0.02 * scale;
			double across = factor * scale * 0.1;
			// A vertical line divides by zero, giving ±Infinity and an angle of ±π/2; coincident
			// endpoints give NaN, which matches none of the rounded strings and falls to the
			// general branch.
			double angle = Math.Atan((line[3] - line[1]) / (line[2] - line[0]));
			double[] result = new double[3] { (line[0] + line[2]) / 2.0, (line[1] + line[3]) / 2.0, angle };
			// The angle is sorted by its two-decimal text, so any angle that rounds to ±1.57
			// counts as vertical and anything under 0.005 radians in size counts as horizontal.
			if (angle.ToString("0.00") == "1.57")
			{
				// Flipping +π/2 to −π/2 means both vertical cases return the same angle and the
				// same offset, whichever way the segment runs.
				angle = -angle;
				result = new double[3] { (line[0] + line[2]) / 2.0 + along, (line[1] + line[3]) / 2.0 + across, angle };
			}
			else if (angle.ToString("0.00") == "-1.57")
			{
				result = new double[3] { (line[0] + line[2]) / 2.0 + along, (line[1] + line[3]) / 2.0 + across, angle };
			}
			else if (angle.ToString("0.00") == "0.00")
			{
				// Horizontal case: the point moves +across in X and +along in Y from the midpoint.
				result = new double[3] { (line[0] + line[2]) / 2.0 + across, (line[1] + line[3]) / 2.0 + along, angle };
			}
			else
			{
				double x1;
				double y1;
				double x2;
				double y2;
				// Puts the endpoint with the smaller X first, so the slide along the line below
				// always runs toward that endpoint.
				if (line[0] < line[2])
				{
					x1 = line[0];
					y1 = line[1];
					x2 = line[2];
					y2 = line[3];
				}
				else
				{
					x1 = line[2];
					y1 = line[3];
					x2 = line[0];
					y2 = line[1];
				}
				double k = (y2 - y1) / (x2 - x1);
				double length = Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
				// b is the intercept of the line shifted along·√(1+k²) upward, which puts it
				// exactly along away from the segment, measured perpendicular to it.
				double b = along * Math.Sqrt(1.0 + k * k) + y1 - k * x1;
				// c is the intercept of the perpendicular through the midpoint moved across toward
				// (x1,y1); the moved point is midpoint + across·(P1 − midpoint)·2/length.
				double c = across * 2.0 * (y1 - (y1 + y2) / 2.0) / length + (y1 + y2) / 2.0
					+ (across * 2.0 * (x1 - (x1 + x2) / 2.0) / length + (x1 + x2) / 2.0) / k;
				// Intersects y = kx + b with y = −x/k + c. Example: (0,0)-(30,40), scale 100,
				// factor 1: along 2, across 10, k=4/3, b=3.333, c=18.75, giving (7.4, 13.2), which
				// is the midpoint (15,20) slid 10 toward the origin and then lifted 2 off the
				// line.
				result = new double[3] { (c - b) * k / (k * k + 1.0), k * k * (c - b) / (k * k + 1.0) + b, angle };
			}
			return result;
		}

		/// <summary>
		/// Same placement as the array overload, with the angle returned through the out parameter
		/// and Z set to 0.
		/// </summary>
		public static Point3d GetInsertPoint(Point3d start, Point3d end, double scale, double factor, out double angle)
		{
			double along = 0.02 * scale;
			double across = factor * scale * 0.1;
			angle = Math.Atan((end.Y - start.Y) / (end.X - start.X));
			Point3d result = new Point3d((start.X + end.X) / 2.0, (start.Y + end.Y) / 2.0, 0.0);
			if (angle.ToString("0.00") == "1.57")
			{
				angle = -angle;
				result = new Point3d((start.X + end.X) / 2.0 + along, (start.Y + end.Y) / 2.0 + across, 0.0);
			}
			else if (angle.ToString("0.00") == "-1.57")
			{
				result = new Point3d((start.X + end.X) / 2.0 + along, (start.Y + end.Y) / 2.0 + across, 0.0);
			}
			else if (angle.ToString("0.00") == "0.00")
			{
				result = new Point3d((start.X + end.X) / 2.0 + across, (start.Y + end.Y) / 2.0 + along, 0.0);
			}
			else
			{
				double x1;
				double y1;
				double x2;
				double y2;
				if (start.X < end.X)
				{
					x1 = start.X;
					y1 = start.Y;
					x2 = end.X;
					y2 = end.Y;
				}
				else
				{
					x1 = end.X;
					y1 = end.Y;
					x2 = start.X;
					y2 = start.Y;
				}
				double k = (y2 - y1) / (x2 - x1);
				double length = Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
				double b = along * Math.Sqrt(1.0 + k * k) + y1 - k * x1;
				double c = across * 2.0 * (y1 - (y1 + y2) / 2.0) / length + (y1 + y2) / 2.0
					+ (across * 2.0 * (x1 - (x1 + x2) / 2.0) / length + (x1 + x2) / 2.0) / k;
				result = new Point3d((c - b) * k / (k * k + 1.0), k * k * (c - b) / (k * k + 1.0) + b, 0.0);
			}
			return result;
		}

		/// <summary>
		/// Tells whether the closed segments a1-a2 and b1-b2 share a point. Touching endpoints and
		/// collinear overlaps count, because only strictly positive side products reject.
		/// </summary>
		public static bool HaveIntersect(double[] a1, double[] a2, double[] b1, double[] b2)
		{
			double maxAX = a1[0] > a2[0] ? a1[0] : a2[0];
			double minBX = b1[0] < b2[0] ? b1[0] : b2[0];
			double maxAY = a1[1] > a2[1] ? a1[1] : a2[1];
			double minBY = b1[1] < b2[1] ? b1[1] : b2[1];
			// Bounding-box rejection comes first and costs only comparisons; the cross-product
			// tests below would wrongly accept two collinear segments that lie far apart without
			// it.
			if (maxAX < minBX || maxAY < minBY)
			{
				return false;
			}
			double maxBX = b1[0] > b2[0] ? b1[0] : b2[0];
			double minAX = a1[0] < a2[0] ? a1[0] : a2[0];
			if (maxBX < minAX)
			{
				return false;
			}
			double maxBY = b1[1] > b2[1] ? b1[1] : b2[1];
			double minAY = a1[1] < a2[1] ? a1[1] : a2[1];
			if (maxBY < minAY)
			{
				return false;
			}
			// Side values of a1 and a2 relative to line b1-b2; a positive product puts both on the
			// same side. Example: a = (0,0)-(2,2), b = (0,2)-(2,0) give sideA1 = 4 and sideA2 =
			// −4, so the test continues.
			double sideA1 = (a1[0] - b1[0]) * (b2[1] - b1[1]) - (a1[1] - b1[1]) * (b2[0] - b1[0]);
			double sideA2 = (a2[0] - b1[0]) * (b2[1] - b1[1]) - (a2[1] - b1[1]) * (b2[0] - b1[0]);
			if (sideA1 * sideA2 > 0.0)
			{
				return false;
			}
			// Same straddle test the other way round, b1 and b2 against line a1-a2; both tests
			// must pass for a crossing.
			double sideB1 = (b1[0] - a1[0]) * (a2[1] - a1[1]) - (b1[1] - a1[1]) * (a2[0] - a1[0]);
			double sideB2 = (b2[0] - a1[0]) * (a2[1] - a1[1]) - (b2[1] - a1[1]) * (a2[0] - a1[0]);
			if (sideB1 * sideB2 > 0.0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rotates point counterclockwise by angle (radians) about center, using a 2×3 homogeneous
		/// matrix. Example: center (1,0), point (2,0), angle π/2 give rows [0,−1,1] and [1,0,−1],
		/// so the result is (1,1,0).
		/// </summary>
		public static double[] Rotation(double[] center, double[] point, double angle)
		{
			double sin = Math.Sin(angle);
			double cos = Math.Cos(angle);
			if (center == null || center.Length < 2 || point == null || point.Length < 2)
			{
				return null;
			}
			// A two-element point is copied into a new array, but a longer one has its own third
			// element overwritten with 1.0, which changes the caller's array.
			if (point.Length == 2)
			{
				point = new double[3] { point[0], point[1], 1.0 };
			}
			else
			{
				point[2] = 1.0;
			}
			// The third column is the translation (I − R)·center that keeps center fixed under the
			// rotation.
			double[] row1 = new double[3] { cos, -sin, (1.0 - cos) * center[0] + center[1] * sin };
			double[] row2 = new double[3] { sin, cos, (1.0 - cos) * center[1] - center[0] * sin };
			return new double[3]
			{
				row1[0] * point[0] + row1[1] * point[1] + row1[2] * point[2],
				row2[0] * point[0] + row2[1] * point[1] + row2[2] * point[2],
				0.0
			};
		}

		/// <summary>
		/// Same rotation with sin and cos passed in, so a caller rotating many points about one
		/// angle works them out only once; the pair must come from one angle, or the map also
		/// scales or skews.
		/// </summary>
		public static double[] Rotation(double[] center, double[] point, double sin, double cos)
		{
			if (center == null || center.Length < 2 || point == null || point.Length < 2)
			{
				return null;
			}
			if (point.Length == 2)
			{
				point = new double[3] { point[0], point[1], 1.0 };
			}
			else
			{
				point[2] = 1.0;
			}
			double[] row1 = new double[3] { cos, -sin, (1.0 - cos) * center[0] + center[1] * sin };
			double[] row2 = new double[3] { sin, cos, (1.0 - cos) * center[1] - center[0] * sin };
			double[] result = new double[3];
			result[0] = row1[0] * point[0] + row1[1] * point[1] + row1[2] * point[2];
			result[1] = row2[0] * point[0] + row2[1] * point[1] + row2[2] * point[2];
			result[2] = 0.0;
			return result;
		}

		/// <summary>
		/// Moves end further along the direction start→end by length (backward if length is
		/// negative), and returns the offset through dx, dy. If start equals end, distance is zero
		/// and the result is NaN.
		/// </summary>
		private static double[] ExtendPoint(double[] start, double[] end, double length, out double dx, out double dy)
		{
			double distance = Distance(start, end);
			double[] result = new double[2];
			result[0] = end[0] + length * (end[0] - start[0]) / distance;
			result[1] = end[1] + length * (end[1] - start[1]) / distance;
			dx = result[0] - end[0];
			dy = result[1] - end[1];
			return result;
		}

		/// <summary>
		/// Grows the segment by length at both ends by moving start back by the same offset.
		/// Example: (0,0)-(3,4) with length 5 gives offset (3,4), newEnd (6,8) and newStart
		/// (−3,−4).
		/// </summary>
		public static void ExtendLine(double[] start, double[] end, double length, out double[] newStart, out double[] newEnd)
		{
			double dx = 0.0;
			double dy = 0.0;
			newEnd = ExtendPoint(start, end, length, out dx, out dy);
			double[] result = new double[2];
			result[0] = start[0] - dx;
			result[1] = start[1] - dy;
			newStart = result;
		}

		/// <summary>
		/// Every Dist_PointToLine overload projects p onto the segment, clamps the parameter t to
		/// [0,1] and returns the distance to that clamped point, which is the distance to the
		/// segment and not to the infinite line.
		/// </summary>
		public static double Dist_PointToLine(this Point3d p, DefineLine line)
		{
			double dx = line.EndPoint.X - line.StartPoint.X;
			double dy = line.EndPoint.Y - line.StartPoint.Y;
			double lengthSquared = dx * dx + dy * dy;
			// t is the projection of p−start onto the direction, as a fraction of the length. For
			// a zero-length segment both numerator and denominator are 0, t becomes NaN, the
			// clamps (whose comparisons are false for NaN) leave it, and the result is NaN.
			double t = ((p.X - line.StartPoint.X) * dx + (p.Y - line.StartPoint.Y) * dy) / lengthSquared;
			// Example: start (0,0), end (10,0), p (12,3) give t = 1.2, clamped to 1, so the
			// closest point is (10,0) and the distance √13 ≈ 3.61.
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = line.StartPoint.X + t * dx;
			double y = line.StartPoint.Y + t * dy;
			double ox = x - p.X;
			double oy = y - p.Y;
			return Math.Sqrt(ox * ox + oy * oy);
		}

		/// <summary>
		/// Measures against the chord from the polyline's start point to its end point only, so
		/// interior vertices and bulges play no part; closest receives the clamped foot with Z = 0.
		/// </summary>
		public static double Dist_PointToLine(this Point3d p, Autodesk.AutoCAD.DatabaseServices.Polyline line, out Point3d closest)
		{
			double dx = line.EndPoint.X - line.StartPoint.X;
			double dy = line.EndPoint.Y - line.StartPoint.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p.X - line.StartPoint.X) * dx + (p.Y - line.StartPoint.Y) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = line.StartPoint.X + t * dx;
			double y = line.StartPoint.Y + t * dy;
			closest = new Point3d(x, y, 0.0);
			double ox = x - p.X;
			double oy = y - p.Y;
			return Math.Sqrt(ox * ox + oy * oy);
		}

		public static double Dist_PointToLine(this Point3d p, Point3d start, Point3d end, out Point3d closest)
		{
			double dx = end.X - start.X;
			double dy = end.Y - start.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p.X - start.X) * dx + (p.Y - start.Y) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = start.X + t * dx;
			double y = start.Y + t * dy;
			closest = new Point3d(x, y, 0.0);
			double ox = x - p.X;
			double oy = y - p.Y;
			return Math.Sqrt(ox * ox + oy * oy);
		}

		public static double Dist_PointToLine(this double[] p, DefineLine line)
		{
			double dx = line.EndPoint.X - line.StartPoint.X;
			double dy = line.EndPoint.Y - line.StartPoint.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p[0] - line.StartPoint.X) * dx + (p[1] - line.StartPoint.Y) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = line.StartPoint.X + t * dx;
			double y = line.StartPoint.Y + t * dy;
			double ox = x - p[0];
			double oy = y - p[1];
			return Math.Sqrt(ox * ox + oy * oy);
		}

		public static double Dist_PointToLine(this double[] p, DPline line)
		{
			return Dist_PointToLine(p, line.Pline);
		}

		public static double Dist_PointToLine(this DefinePoint p, DPline line, ref double[] closest)
		{
			return Dist_PointToLine(p.ToP3d(), line, ref closest);
		}

		/// <summary>
		/// The Line and Polyline overloads here also use only the start and end points.
		/// </summary>
		public static double Dist_PointToLine(this double[] p, Line line)
		{
			double dx = line.EndPoint.X - line.StartPoint.X;
			double dy = line.EndPoint.Y - line.StartPoint.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p[0] - line.StartPoint.X) * dx + (p[1] - line.StartPoint.Y) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = line.StartPoint.X + t * dx;
			double y = line.StartPoint.Y + t * dy;
			double ox = x - p[0];
			double oy = y - p[1];
			return Math.Sqrt(ox * ox + oy * oy);
		}

		public static double Dist_PointToLine(this double[] p, Autodesk.AutoCAD.DatabaseServices.Polyline line)
		{
			double dx = line.EndPoint.X - line.StartPoint.X;
			double dy = line.EndPoint.Y - line.StartPoint.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p[0] - line.StartPoint.X) * dx + (p[1] - line.StartPoint.Y) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = line.StartPoint.X + t * dx;
			double y = line.StartPoint.Y + t * dy;
			double ox = x - p[0];
			double oy = y - p[1];
			return Math.Sqrt(ox * ox + oy * oy);
		}

		public static double Dist_PointToLine(this double[] p, Autodesk.AutoCAD.DatabaseServices.Polyline line, ref double[] closest)
		{
			double dx = line.EndPoint.X - line.StartPoint.X;
			double dy = line.EndPoint.Y - line.StartPoint.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p[0] - line.StartPoint.X) * dx + (p[1] - line.StartPoint.Y) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = line.StartPoint.X + t * dx;
			double y = line.StartPoint.Y + t * dy;
			// Unlike the DefineLine and DPline overloads below, which hand back a three-element
			// array with Z left at 0, this one hands back a two-element array.
			closest = new double[2] { x, y };
			double ox = x - p[0];
			double oy = y - p[1];
			return Math.Sqrt(ox * ox + oy * oy);
		}

		public static double Dist_PointToLine(this Point3d p, DefineLine line, ref double[] closest)
		{
			double dx = line.EndPoint.X - line.StartPoint.X;
			double dy = line.EndPoint.Y - line.StartPoint.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p.X - line.StartPoint.X) * dx + (p.Y - line.StartPoint.Y) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = line.StartPoint.X + t * dx;
			double y = line.StartPoint.Y + t * dy;
			double[] result = new double[3];
			result[0] = x;
			result[1] = y;
			closest = result;
			double ox = x - p.X;
			double oy = y - p.Y;
			return Math.Sqrt(ox * ox + oy * oy);
		}

		public static double Dist_PointToLine(this Point3d p, DPline line, ref double[] closest)
		{
			Point3d start = line.Pline.StartPoint;
			Point3d end = line.Pline.EndPoint;
			double dx = end.X - start.X;
			double dy = end.Y - start.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p.X - start.X) * dx + (p.Y - start.Y) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = start.X + t * dx;
			double y = start.Y + t * dy;
			double[] result = new double[3];
			result[0] = x;
			result[1] = y;
			closest = result;
			double ox = x - p.X;
			double oy = y - p.Y;
			return Math.Sqrt(ox * ox + oy * oy);
		}

		public static double Dist_PointToLine(this Point3d p, DefineLine line, ref Point3d closest)
		{
			double dx = line.EndPoint.X - line.StartPoint.X;
			double dy = line.EndPoint.Y - line.StartPoint.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p.X - line.StartPoint.X) * dx + (p.Y - line.StartPoint.Y) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = line.StartPoint.X + t * dx;
			double y = line.StartPoint.Y + t * dy;
			closest = new Point3d(x, y, 0.0);
			double ox = x - p.X;
			double oy = y - p.Y;
			return Math.Sqrt(ox * ox + oy * oy);
		}

		public static double Dist_PointToLine(this double[] p, DefineLine line, ref Point3d closest)
		{
			double dx = line.EndPoint.X - line.StartPoint.X;
			double dy = line.EndPoint.Y - line.StartPoint.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p[0] - line.StartPoint.X) * dx + (p[1] - line.StartPoint.Y) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = line.StartPoint.X + t * dx;
			double y = line.StartPoint.Y + t * dy;
			closest = new Point3d(x, y, 0.0);
			double ox = x - p[0];
			double oy = y - p[1];
			return Math.Sqrt(ox * ox + oy * oy);
		}

		/// <summary>
		/// Overwrites closest with a new two-element array whatever it held, so a caller may pass
		/// null in.
		/// </summary>
		public static double Dist_PointToLine(this double[] p, double[] start, double[] end, ref double[] closest)
		{
			double dx = end[0] - start[0];
			double dy = end[1] - start[1];
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p[0] - start[0]) * dx + (p[1] - start[1]) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = start[0] + t * dx;
			double y = start[1] + t * dy;
			double ox = x - p[0];
			double oy = y - p[1];
			double distance = Math.Sqrt(ox * ox + oy * oy);
			closest = new double[2] { x, y };
			return distance;
		}

		public static double Dist_PointToLine(this double[] p, double[] start, double[] end)
		{
			double dx = end[0] - start[0];
			double dy = end[1] - start[1];
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p[0] - start[0]) * dx + (p[1] - start[1]) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = start[0] + t * dx;
			double y = start[1] + t * dy;
			double ox = x - p[0];
			double oy = y - p[1];
			return Math.Sqrt(ox * ox + oy * oy);
		}

		public static double Dist_PointToLine(this double[] p, DefinePoint start, DefinePoint end, ref double[] closest)
		{
			double dx = end.X - start.X;
			double dy = end.Y - start.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p[0] - start.X) * dx + (p[1] - start.Y) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = start.X + t * dx;
			double y = start.Y + t * dy;
			double ox = x - p[0];
			double oy = y - p[1];
			double distance = Math.Sqrt(ox * ox + oy * oy);
			closest = new double[2] { x, y };
			return distance;
		}

		public static double Dist_PointToLine(this double[] p, DefinePoint start, DefinePoint end)
		{
			double dx = end.X - start.X;
			double dy = end.Y - start.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = ((p[0] - start.X) * dx + (p[1] - start.Y) * dy) / lengthSquared;
			if (t > 1.0)
			{
				t = 1.0;
			}
			if (t < 0.0)
			{
				t = 0.0;
			}
			double x = start.X + t * dx;
			double y = start.Y + t * dy;
			double ox = x - p[0];
			double oy = y - p[1];
			return Math.Sqrt(ox * ox + oy * oy);
		}

		/// <summary>
		/// Returns the smallest distance found from the curve's end point to the pieces of the
		/// exploded block, or 1E+16 if no piece gives one. An error from Explode isn't caught here.
		/// </summary>
		public static double GetDistance(this BlockReference block, Curve curve, double minDistance)
		{
			DBObjectCollection objects = new DBObjectCollection();
			block.Explode(objects);
			// 1E+16 stands for "nothing measured yet", so any real distance replaces it.
			double distance = 1E+16;
			NearestDistance(curve, objects, minDistance, ref distance);
			objects.Dispose();
			return distance;
		}

		/// <summary>
		/// For a curve, the distance from point to its nearest point on the curve; for a block
		/// reference, the nearest distance to its exploded pieces; for any other object, 1E+16.
		/// </summary>
		public static double GetDistance(this DBObject obj, Point3d point)
		{
			double distance = 1E+16;
			if (obj is Curve)
			{
				Curve curve = obj as Curve;
				Point3d closest = curve.GetClosestPointTo(point, false);
				double current = Distance(point, closest);
				if (current < distance)
				{
					distance = current;
				}
			}
			else if (obj is BlockReference)
			{
				// A failed explode shows a message box and calls ExMethod.LogException, then goes on to
				// measure against whatever pieces the collection holds, possibly none, so 1E+16
				// can come back.
				DBObjectCollection objects = new DBObjectCollection();
				try
				{
					(obj as BlockReference).Explode(objects);
				}
				catch (System.Exception ex)
				{
					System.Windows.Forms.MessageBox.Show("计算点到图块的距离失败。\n异常原因:图块炸开失败!\n错误代码:" + ex.Message);
					ExMethod.LogException(ex);
				}
				// A minDistance of 0 lets the scan go through every piece, so the smallest
				// distance is the one kept.
				NearestDistance(point, objects, 0.0, ref distance);
				objects.Dispose();
			}
			return distance;
		}

		/// <summary>
		/// Same as the first block overload, but measures from both ends of the curve and reports
		/// through atStart which end came closest.
		/// </summary>
		public static double GetDistance(BlockReference block, Curve curve, double minDistance, ref bool atStart)
		{
			DBObjectCollection objects = new DBObjectCollection();
			block.Explode(objects);
			double distance = 1E+16;
			NearestDistance(curve, objects, minDistance, ref distance, ref atStart);
			objects.Dispose();
			return distance;
		}

		/// <summary>
		/// Walks the pieces, keeping in distance the smallest gap from either end of curve and
		/// setting atStart to true when that gap is at the start point; it recurses into nested
		/// blocks and MText.
		/// </summary>
		private static void NearestDistance(Curve curve, DBObjectCollection objects, double minDistance, ref double distance, ref bool atStart)
		{
			Point3d start = curve.StartPoint;
			Point3d end = curve.EndPoint;
			double toStart = 0.0;
			double toEnd = 0.0;
			foreach (DBObject obj in objects)
			{
				// Early exit: once a distance under minDistance is recorded, the rest of the
				// pieces are skipped. The check comes before each piece, so a nested call also
				// stops as soon as its caller's value is small enough.
				if (distance < minDistance)
				{
					return;
				}
				if (obj is Curve)
				{
					// For a circle or arc, the end nearer its centre is tested against the full
					// radius; if that end is inside the disc, the distance is 0 and the scan ends.
					// An arc counts as its whole circle here.
					if (obj is Circle)
					{
						Circle circle = obj as Circle;
						toStart = Distance(circle.Center, curve.StartPoint);
						toEnd = Distance(circle.Center, curve.EndPoint);
						if (toStart > toEnd)
						{
							if (toEnd < circle.Radius)
							{
								atStart = false;
								distance = 0.0;
								return;
							}
						}
						else if (toStart < circle.Radius)
						{
							atStart = true;
							distance = 0.0;
							return;
						}
					}
					else if (obj is Arc)
					{
						Arc arc = obj as Arc;
						toStart = Distance(arc.Center, curve.StartPoint);
						toEnd = Distance(arc.Center, curve.EndPoint);
						if (toStart > toEnd)
						{
							if (toEnd < arc.Radius)
							{
								atStart = false;
								distance = 0.0;
								return;
							}
						}
						else if (toStart < arc.Radius)
						{
							atStart = true;
							distance = 0.0;
							return;
						}
					}
					// Circles and arcs that didn't end the scan also reach this general step:
					// whichever end is nearer the piece's closest point may replace the minimum,
					// and a tie goes to the end.
					Curve other = obj as Curve;
					Point3d nearStart = other.GetClosestPointTo(start, false);
					Point3d nearEnd = other.GetClosestPointTo(end, false);
					toStart = Distance(nearStart, start);
					toEnd = Distance(nearEnd, end);
					if (toStart < toEnd)
					{
						if (toStart < distance)
						{
							distance = toStart;
							atStart = true;
						}
					}
					else if (toEnd < distance)
					{
						distance = toEnd;
						atStart = false;
					}
				}
				else if (obj is BlockReference)
				{
					BlockReference block = obj as BlockReference;
					DBObjectCollection exploded = new DBObjectCollection();
					Scale3d scale = block.ScaleFactors;
					// Blocks stretched more than twice as wide as they are tall in scale are
					// measured against one outline polyline from BasicMethod.CrtPolylineEnt over
					// BasicMethod.GetExtents instead of being exploded. A Y scale of 0 with a
					// nonzero X makes the ratio +Infinity and takes this path; both scales at 0
					// give NaN and explode.
					if (Math.Abs(scale.X) / Math.Abs(scale.Y) > 2.0)
					{
						Point3dCollection extents = BasicMethod.GetExtents(block, block.Rotation);
						Autodesk.AutoCAD.DatabaseServices.Polyline outline = BasicMethod.CrtPolylineEnt(extents, "", true, 0.0);
						DBObjectCollection outlineObjects = new DBObjectCollection();
						outlineObjects.Add(outline);
						NearestDistance(curve, outlineObjects, minDistance, ref distance, ref atStart);
					}
					else
					{
						// Other nested blocks are exploded and measured recursively with the same
						// running minimum and atStart.
						block.Explode(exploded);
						NearestDistance(curve, exploded, minDistance, ref distance, ref atStart);
						exploded.Dispose();
					}
				}
				else if (obj is MText)
				{
					// MText is exploded into its pieces, and those are measured recursively.
					DBObjectCollection exploded = new DBObjectCollection();
					(obj as MText).Explode(exploded);
					NearestDistance(curve, exploded, minDistance, ref distance, ref atStart);
					exploded.Dispose();
				}
			}
		}

		/// <summary>
		/// Same walk as above, measured from a single point; a point inside any circle's or arc's
		/// disc gives distance 0 at once.
		/// </summary>
		private static void NearestDistance(Point3d point, DBObjectCollection objects, double minDistance, ref double distance)
		{
			foreach (DBObject obj in objects)
			{
				if (distance < minDistance)
				{
					return;
				}
				if (obj is Curve)
				{
					if (obj is Circle)
					{
						Circle circle = obj as Circle;
						if (Distance(point, circle.Center) < circle.Radius)
						{
							distance = 0.0;
							return;
						}
					}
					else if (obj is Arc)
					{
						Arc arc = obj as Arc;
						if (Distance(point, arc.Center) < arc.Radius)
						{
							distance = 0.0;
							return;
						}
					}
					// The distance to the curve's closest point replaces the running minimum only
					// when smaller.
					Curve curve = obj as Curve;
					Point3d closest = curve.GetClosestPointTo(point, false);
					double current = closest.DistanceTo(point);
					if (current < distance)
					{
						distance = current;
					}
				}
				else if (obj is BlockReference)
				{
					DBObjectCollection exploded = new DBObjectCollection();
					(obj as BlockReference).Explode(exploded);
					NearestDistance(point, exploded, minDistance, ref distance);
					exploded.Dispose();
				}
				else if (obj is MText)
				{
					DBObjectCollection exploded = new DBObjectCollection();
					(obj as MText).Explode(exploded);
					NearestDistance(point, exploded, minDistance, ref distance);
					exploded.Dispose();
				}
			}
		}

		/// <summary>
		/// Same walk, measured only from the end point of curve; the start point never takes part.
		/// </summary>
		private static void NearestDistance(Curve curve, DBObjectCollection objects, double minDistance, ref double distance)
		{
			Point3d end = curve.EndPoint;
			foreach (DBObject obj in objects)
			{
				if (distance < minDistance)
				{
					return;
				}
				if (obj is Curve)
				{
					if (obj is Circle)
					{
						Circle circle = obj as Circle;
						if (Distance(end, circle.Center) < circle.Radius)
						{
							distance = 0.0;
							return;
						}
					}
					else if (obj is Arc)
					{
						Arc arc = obj as Arc;
						if (Distance(end, arc.Center) < arc.Radius)
						{
							distance = 0.0;
							return;
						}
					}
					Curve other = obj as Curve;
					Point3d closest = other.GetClosestPointTo(end, false);
					double current = Distance(closest, end);
					if (current < distance)
					{
						distance = current;
					}
				}
				else if (obj is BlockReference)
				{
					BlockReference block = obj as BlockReference;
					DBObjectCollection exploded = new DBObjectCollection();
					Scale3d scale = block.ScaleFactors;
					// Same stretched-block rule as the atStart overload; the continue moves on to
					// the next piece after measuring the outline.
					if (Math.Abs(scale.X) / Math.Abs(scale.Y) > 2.0)
					{
						Point3dCollection extents = BasicMethod.GetExtents(block, block.Rotation);
						Autodesk.AutoCAD.DatabaseServices.Polyline outline = BasicMethod.CrtPolylineEnt(extents, "", true, 0.0);
						DBObjectCollection outlineObjects = new DBObjectCollection();
						outlineObjects.Add(outline);
						NearestDistance(curve, outlineObjects, minDistance, ref distance);
						continue;
					}
					block.Explode(exploded);
					if (exploded != null)
					{
						NearestDistance(curve, exploded, minDistance, ref distance);
						exploded.Dispose();
					}
				}
				else if (obj is MText)
				{
					DBObjectCollection exploded = new DBObjectCollection();
					(obj as MText).Explode(exploded);
					NearestDistance(curve, exploded, minDistance, ref distance);
					exploded.Dispose();
				}
			}
		}

		/// <summary>
		/// True when p is on the same side of both opposite edge pairs (p1p2 with p3p4, and p2p3
		/// with p4p1), which holds inside a convex quadrilateral whose corners come in order,
		/// either way round; points on an edge count as inside.
		/// </summary>
		public static bool IsContainer(DefinePoint p, double[] p1, double[] p2, double[] p3, double[] p4)
		{
			// Example: unit square (0,0),(1,0),(1,1),(0,1) and p = (2,0.5): the first pair gives
			// 0.5·0.5 > 0 and passes, but the second gives −1·2 < 0, so p is outside.
			if (!(Orientation(p1, p2, p) * Orientation(p3, p4, p) >= 0.0))
			{
				return false;
			}
			return Orientation(p2, p3, p) * Orientation(p4, p1, p) >= 0.0;
		}

		/// <summary>
		/// Inclusive axis-aligned test: min must hold the lower-left corner and max the upper-right
		/// corner.
		/// </summary>
		public static bool IsContainer(DefinePoint p, double[] min, double[] max)
		{
			return p.X <= max[0] && p.X >= min[0] && p.Y <= max[1] && p.Y >= min[1];
		}

		public static bool IsContainer(Point3d p, DefinePoint p1, DefinePoint p2, DefinePoint p3, DefinePoint p4)
		{
			if (!(Orientation(p1, p2, p) * Orientation(p3, p4, p) >= 0.0))
			{
				return false;
			}
			return Orientation(p2, p3, p) * Orientation(p4, p1, p) >= 0.0;
		}

		public static bool IsContainer(Point3d p, double[] p1, double[] p2, double[] p3, double[] p4)
		{
			if (!(Orientation(p1, p2, p) * Orientation(p3, p4, p) >= 0.0))
			{
				return false;
			}
			return Orientation(p2, p3, p) * Orientation(p4, p1, p) >= 0.0;
		}

		private static bool IsInQuad(Point3d p, Point3d p1, Point3d p2, Point3d p3, Point3d p4)
		{
			if (!(Orientation(p1, p2, p) * Orientation(p3, p4, p) >= 0.0))
			{
				return false;
			}
			return Orientation(p2, p3, p) * Orientation(p4, p1, p) >= 0.0;
		}

		/// <summary>
		/// Signed area of the parallelogram on (b−a) and (p−a): positive when p is to the left of
		/// a→b, negative to the right, zero on the line.
		/// </summary>
		private static double Orientation(DefinePoint a, DefinePoint b, Point3d p)
		{
			return (b[0] - a[0]) * (p.Y - a[1]) - (p.X - a[0]) * (b[1] - a[1]);
		}

		/// <summary>
		/// One quickhull step: adds to hull the point furthest on the positive CrossProduct side of
		/// start→end, then recurses on the points outside each new edge. The points list is changed
		/// as it runs, start and end are never added, and hull comes out in recursion order, not in
		/// order around the boundary.
		/// </summary>
		private static void BuildHull(Point3d start, Point3d end, List<Point3d> points, List<Point3d> hull)
		{
			double maxCross = 0.0;
			int farIndex = -1;
			for (int k = 0; k < points.Count; k++)
			{
				// For a fixed line, the cross value grows with a point's distance from it, so the
				// largest positive value marks the furthest point; points on the line or on the
				// other side are ignored.
				double cross = CrossProduct(points[k], start, end);
				if (cross > maxCross)
				{
					farIndex = k;
					maxCross = cross;
				}
			}
			// No point lies strictly on the positive side, so start→end is already a hull edge.
			if (farIndex <= -1)
			{
				return;
			}
			Point3d far = points[farIndex];
			// Removing the chosen point keeps it out of the partition below, so it can't be picked
			// a second time.
			points.RemoveAt(farIndex);
			hull.Add(far);
			List<Point3d> left = new List<Point3d>();
			List<Point3d> right = new List<Point3d>();
			// Points outside neither new edge lie inside the triangle start, far, end and are
			// dropped, since they can't be on the hull.
			for (int k = 0; k < points.Count; k++)
			{
				if (CrossProduct(start, far, points[k]) > 0.0)
				{
					left.Add(points[k]);
				}
				else if (CrossProduct(far, end, points[k]) > 0.0)
				{
					right.Add(points[k]);
				}
			}
			// Each recursive call gets only its own side's points, so each recursion level works
			// on a smaller list.
			BuildHull(start, far, left, hull);
			BuildHull(far, end, right, hull);
		}

		/// <summary>
		/// 凸包: the hull of the points in order round the boundary (anticlockwise from the point
		/// with the smallest X); fewer than three points come back as given.
		/// </summary>
		public static List<Point3d> Get_Convex_Hull(List<Point3d> pts)
		{
			if (pts.Count < 3)
			{
				return new List<Point3d>(pts);
			}
			List<Point3d> points = pts.OrderBy(GetX).ToList();
			Point3d min = points[0];
			Point3d max = points[points.Count - 1];
			points.RemoveAt(points.Count - 1);
			points.RemoveAt(0);
			List<Point3d> upper = new List<Point3d>();
			List<Point3d> lower = new List<Point3d>();
			List<Point3d> one = new List<Point3d>();
			List<Point3d> other = new List<Point3d>();
			foreach (Point3d p in points)
			{
				if (CrossProduct(p, min, max) > 0.0) one.Add(p);
				else if (CrossProduct(p, max, min) > 0.0) other.Add(p);
			}
			BuildHull(min, max, one, upper);
			BuildHull(max, min, other, lower);
			List<Point3d> hull = new List<Point3d> { min, max };
			hull.AddRange(upper);
			hull.AddRange(lower);
			double cx = hull.Average(GetXValue), cy = hull.Average(p => p.Y);
			return hull.OrderBy(p => Math.Atan2(p.Y - cy, p.X - cx)).ToList();
		}

		/// <summary>
		/// 二维叉积 a×b
		/// </summary>
		public static double CrossProduct(double[] a, double[] b)
		{
			return a[0] * b[1] - a[1] * b[0];
		}

		/// <summary>
		/// 二维点积 a·b
		/// </summary>
		public static double DotProduct(double[] a, double[] b)
		{
			return a[0] * b[0] + a[1] * b[1];
		}

		/// <summary>
		/// 平面距离的平方
		/// </summary>
		public static double Distance_Pow(double[] a, double[] b)
		{
			return (a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]);
		}

		/// <summary>
		/// 点是否在块的外框内
		/// </summary>
		public static bool IsContainer(DefineBlock block, DefinePoint p)
		{
			return block.IsContainer(p);
		}

		public static bool InBound(double[] p, List<double[]> bound)
		{
			return true;
		}

		private static double GetX(Point3d p)
		{
			return p.X;
		}

		private static double GetXValue(Point3d p)
		{
			return p.X;
		}
	}
}
