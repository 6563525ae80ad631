/*
 * Turns AutoCAD regions, polylines and hatches into lists of 3D points, one list per loop or
 * chained outline. Regions are read in one of two ways: through their boundary representation
 * (GetContour2), or by exploding them and chaining the pieces, where TryConnect reverses point
 * runs so that touching ends meet. Hatches are read loop by loop, and each 2D boundary curve is
 * rebuilt as an entity on the hatch plane. Curves are finally sampled by ToPoints, at evenly
 * spaced distances with at least four steps, and the samples may be reversed by their winding. End
 * matching everywhere goes through IsEquals.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.BoundaryRepresentation;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MelteRio.Services
{
    public static class ContourService
    {
        /// <summary>
        /// Each loop becomes one list. Every edge of the loop, in loop order, adds its points minus
        /// the first, turned to run on from the previous end point.
        /// </summary>
        public static List<List<Point3d>> GetContour2(this Region region)
        {
            var countours = new List<List<Point3d>>();

            // The region's boundary representation gives faces, each face gives its loops, and
            // each loop gives its edges in order, so every loop is walked edge by edge.
            var brep = new Brep(region);
            foreach (var face in brep.Faces)
            {
                foreach (var loop in face.Loops)
                {
                    var points = new List<Point3d>();
                    foreach (var edge in loop.Edges)
                    {
                        // Edge curves are Ge curves, so this uses the Curve3d overload of
                        // GetPoints, which reads external edge curves through their native curve.
                        var pointsEdge = GetPoints(edge.Curve);
                        // Only the new edge's start is compared with the previous end; if it
                        // differs, the edge is taken to run backwards. Example: previous end (5,0)
                        // and edge points (5,5),(5,0) become (5,0),(5,5), and (5,0) is then
                        // dropped.
                        if (points.Any() && !IsEquals(points.Last(), pointsEdge[0]))
                        {
                            pointsEdge.Reverse();
                        }
                        // Dropping index 0 assumes it repeats the previous end point.
                        points.AddRange(pointsEdge.GetRange(1, pointsEdge.Count - 1));
                    }

                    // The first edge has nothing before it, yet its start is dropped too; in a
                    // closed loop the last edge ends at that point, so it still appears once, at
                    // the end of the list.
                    countours.Add(points);
                }
            }
            // Disposed only after every face, loop and edge taken from it has been read.
            brep.Dispose();

            return countours;
        }
        public static List<List<Point3d>> GetContour(this Region region)
        {
            var countours = new List<List<Point3d>>();
            var objs = new DBObjectCollection();
            // Explode gives the region's pieces as new objects, either nested regions or boundary
            // curves, and each kind is handled below.
            region.Explode(objs);
            var curves = new List<Curve>();
            foreach (var item in objs)
            {
                if (item is Region r)
                {
                    // The nested region is disposed after use, the other exploded objects at the end.
                    using (r)
                    {
                        var res = r.GetContour();
                        countours.AddRange(res);
                    }
                }
                if (item is Polyline poly)
                {
                    var res = poly.GetContour();
                    countours.Add(res);
                }
                // Curves are collected in explode order and chained below.
                if (item is Curve cv)
                {
                    curves.Add(cv);
                }
            }

            if (curves.Any())
            {
                var points = new List<Point3d>();
                // q counts processed curves. Only the very first curve keeps its start point;
                // later connected curves skip index 0 because TryConnect has made it equal to the
                // chain's end.
                int q = 0;
                for (int i = 0; i < curves.Count; i++)
                {
                    var cv = curves[i];
                    var pp = GetPoints(cv);
                    // Example: chain (0,0),(1,0) and a line (1,1),(1,0) meet end to end, so
                    // TryConnect reverses the line to (1,0),(1,1) and the chain becomes
                    // (0,0),(1,0),(1,1).
                    if (TryConnect(points, pp))
                    {
                        for (int j = 0; j < pp.Count; j++)
                        {
                            if (j == 0)
                            {
                                if (q == 0)
                                {
                                    points.Add(pp[j]);
                                }
                            }
                            else
                            {
                                points.Add(pp[j]);
                            }
                        }
                    }
                    else
                    {
                        // When no ends meet, the current chain is stored as one contour, and the
                        // new curve's full point list starts the next chain.
                        countours.Add(points);
                        points = pp;
                    }
                    q++;
                }

                // The last chain is still open when the loop ends, so it is added here.
                countours.Add(points);
            }
            // Exploded objects are disposed only now, after their points have been copied into the
            // contour lists.
            foreach (DBObject item in objs) item.Dispose();

            return countours;
        }

        /// <summary>
        /// Tries four end pairings in order: chain end to new start, both starts, both ends, chain
        /// start to new end. It reverses pp1 and/or pp2 in place so that afterwards pp1's last
        /// point equals pp2's first. An empty list on either side connects at once, which lets the
        /// first curve start a chain.
        /// </summary>
        private static bool TryConnect(List<Point3d> pp1, List<Point3d> pp2)
        {
            if (!pp1.Any() || !pp2.Any()) return true;
            if (IsEquals(pp1.Last(), pp2[0])) return true;
            if (IsEquals(pp1[0], pp2[0]))
            {
                pp1.Reverse();
                return true;
            }
            if (IsEquals(pp1.Last(), pp2.Last()))
            {
                pp2.Reverse();
                return true;
            }
            if (IsEquals(pp1[0], pp2.Last()))
            {
                pp1.Reverse();
                pp2.Reverse();
                return true;
            }
            return false;
        }

        public static List<Point3d> GetContour(this Polyline poly)
        {
            var points = new List<Point3d>();
            // Each vertex index names the segment that starts there. Only the first segment adds
            // its start point, and every segment adds its later points, so shared vertices appear
            // once.
            for (int i = 0; i < poly.NumberOfVertices; i++)
            {
                var type = poly.GetSegmentType(i);
                if (type == SegmentType.Point)
                {
                    var point = poly.GetPoint3dAt(i);
                    points.Add(point);
                }

                if (type == SegmentType.Arc)
                {
                    using (var arc = poly.GetArcSegmentAt(i))
                    {
                        var a = arc.ToArc();
                        // Passing false keeps the samples in the arc's own order instead of
                        // reordering them by winding.
                        var pp = a.ToPoints(false);
                        if (i == 0)
                        {
                            points.Add(pp[0]);
                        }

                        for (int j = 1; j < pp.Count; j++)
                        {
                            points.Add(pp[j]);
                        }
                    }
                }
                if (type == SegmentType.Line)
                {
                    using (var l = poly.GetLineSegmentAt(i))
                    {
                        if (i == 0)
                        {
                            points.Add(l.StartPoint);
                        }
                        points.Add(l.EndPoint);
                    }
                }
            }

            return points;
        }

        public static List<Point3d>[] GetContour(this Hatch hatch)
        {
            // One slot per hatch loop; all slots stay null when the owner cannot be opened as a
            // block table record.
            var d = new List<Point3d>[hatch.NumberOfLoops];

            var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // Nothing in this transaction is committed, so disposing it without Commit aborts it,
            // and the temporary polylines appended below do not stay in the drawing.
            using (var tr = doc.TransactionManager.StartTransaction())
            {
                // The hatch owner is opened for write because the temporary polyline must be
                // appended to the database before it is read.
                var blockTable = tr.GetObject(hatch.OwnerId, OpenMode.ForWrite) as BlockTableRecord;
                if (blockTable == null) return d;

                // The hatch plane turns the loops' 2D coordinates into 3D points through the
                // Point3d(Plane, Point2d) constructor.
                var plane = ((Entity)hatch).GetPlane();



                for (int i = 0; i < hatch.NumberOfLoops; i++)
                {
                    var loop = hatch.GetLoopAt(i);

                    if (loop.IsPolyline)
                    {

                        // A bulge-based loop is copied vertex by vertex into a closed Polyline, so
                        // that GetContour(Polyline) can sample its lines and arcs.
                        using (var poly = new Polyline { Closed = true })
                        {

                            for (int j = 0; j < loop.Polyline.Count; j++)
                            {
                                var vertex = loop.Polyline[j];
                                poly.AddVertexAt(j, vertex.Vertex, vertex.Bulge, 0, 0);
                            }
                            blockTable.AppendEntity(poly);
                            tr.AddNewlyCreatedDBObject(poly, true);
                            d[i] = GetContour(poly);
                        }
                    }
                    else
                    {
                       
                        d[i] = new List<Point3d>();
                        var l = d[i];

                        for (int j = 0; j < loop.Curves.Count; j++)
                        {
                            Curve2d cv = loop.Curves[j];
                            // Every curve after the first drops its first point, which is taken to
                            // repeat the previous curve's end.
                            var skip = j == 0 ? 0 : 1;
                            if (cv is LineSegment2d line)
                            {

                                if (j == 0)
                                {
                                    l.Add(new Point3d(plane, line.StartPoint));
                                }
                                l.Add(new Point3d(plane, line.EndPoint));
                            }
                            else if (cv is CircularArc2d circle)
                            {
                                // Full circles and near-zero sweeps (under 1e-5 rad) add the whole
                                // circle.
                                if (circle.IsClosed() || Math.Abs(circle.EndAngle - circle.StartAngle) < 1e-5)
                                {
                                    using (var cr = new Circle(new Point3d(plane, circle.Center), plane.Normal, circle.Radius))
                                    {
                                        l.AddRange(cr.GetPoints().Skip(skip));
                                    }
                                }
                                else
                                {
                                    // Arc entities run counterclockwise about their normal, so a
                                    // clockwise 2D arc is reversed first. The flag is later passed
                                    // to ToPoints, which flips the samples back into loop order.
                                    var dindow = circle.IsClockWise;
                                    if (dindow)
                                    {
                                        circle = circle.GetReverseParameterCurve() as CircularArc2d;
                                    }
                                    // Arc angles count from the plane's X axis, while the 2D arc
                                    // counts from its reference vector, so the reference vector's
                                    // angle on the plane is added. Example: a reference vector at
                                    // 90° and angles 0 to π/2 give an Arc from π/2 to π.
                                    var refVec = new Vector3d(plane, circle.ReferenceVector).AngleOnPlane(plane);
                                    var sa = circle.StartAngle + refVec;
                                    var ea = circle.EndAngle + refVec;
                                    using (var arc = new Arc(new Point3d(plane, circle.Center), plane.Normal, circle.Radius, sa, ea))
                                    {
                                        var ddd = arc.ToPoints(dindow);
                                        if (j == 0)
                                        {
                                            l.Add(ddd[0]);
                                        }
                                        for (int k = 1; k < ddd.Count; k++)
                                        {
                                            l.Add(ddd[k]);
                                        }
                                    }

                                }
                            }
                            else if (cv is EllipticalArc2d elips)
                            {
                                // The ellipse gets the major axis scaled to the major radius and
                                // the ratio of minor to major radius. The 2D start and end angles
                                // are then also written to StartParam and EndParam by name through
                                // reflection.
                                using (var el = new Ellipse(new Point3d(plane, elips.Center), plane.Normal, new Vector3d(plane, elips.MajorAxis) * elips.MajorRadius, elips.MinorRadius / elips.MajorRadius, elips.StartAngle, elips.EndAngle))
                                {
                                    el.GetType().InvokeMember("StartParam", BindingFlags.SetProperty, null, el, new object[] { elips.StartAngle });
                                    el.GetType().InvokeMember("EndParam", BindingFlags.SetProperty, null, el, new object[] {elips.EndAngle });
                                    l.AddRange(el.GetPoints().Skip(skip));
                                }

                            }
                            else if (cv is NurbCurve2d nc2)
                            {
                                // With fit data, the spline is rebuilt through its fit points and
                                // end tangents; otherwise it is rebuilt from degree, control
                                // points, knots and weights.
                                if (nc2.HasFitData)
                                {
                                    var fitData = nc2.FitData;

                                    using (var fitPoints = new Point3dCollection())
                                    {
                                        foreach (var fpt in fitData.FitPoints)
                                        {
                                            fitPoints.Add(new Point3d(plane, fpt));
                                        }

                                        using (var nurbs = new Spline(fitPoints,
                                          new Vector3d(plane, fitData.StartTangent),
                                          new Vector3d(plane, fitData.EndTangent),
                                          fitData.Degree,
                                          fitData.FitTolerance.EqualPoint))
                                        {
                                            l.AddRange(nurbs.GetPoints().Skip(skip));
                                        }
                                    }
                                }
                                else
                                {
                                    var data = nc2.DefinitionData;
                                    using (var controlPoints = new Point3dCollection())
                                    {
                                        // The knots are copied into a DoubleCollection, the type
                                        // the Spline constructor takes.
                                        var knots = new DoubleCollection(data.Knots.Count);

                                        foreach (var cpt in data.ControlPoints)
                                        {
                                            controlPoints.Add(new Point3d(plane, cpt));
                                        }

                                        foreach (var knot in data.Knots)
                                        {
                                            knots.Add(knot);
                                        }

                                        var periodicStart = 0.0;
                                        using (var nurbs = new Spline(
                                            data.Degree,
                                            data.Rational,
                                            nc2.IsClosed(),
                                            nc2.IsPeriodic(out periodicStart),
                                            controlPoints,
                                            knots,
                                            data.Weights,
                                            data.Knots.Tolerance,
                                            data.Knots.Tolerance
                                            ))
                                        {
                                            l.AddRange(nurbs.GetPoints().Skip(skip));
                                        }
                                    }
                                }
                            }
                        }

                    }

                }


            }
            return d;
        }
        /// <summary>
        /// Measures the angles from the direction of the start point, so the sweep runs from 0 to
        /// the arc's total angle.
        /// </summary>
        public static CircularArc3d ToArc3d(this Arc arc)
        {
            var a = new CircularArc3d(arc.Center, arc.Normal, arc.Center.GetVectorTo(arc.StartPoint), arc.Radius, 0, arc.TotalAngle);
            return a;
        }
        public static Arc ToArc(this CircularArc3d arc3d)
        {
            Arc arc = null;
            var c = arc3d.Center;
            var n = arc3d.Normal;
            var rV = arc3d.ReferenceVector;
            using (var pp = new Plane(c, n))
            {
                // Arc angles count from the plane's X axis and CircularArc3d angles from its
                // reference vector. Adding the reference vector's angle, taken on a plane through
                // the centre with the same normal, converts one to the other.
                var angle = rV.AngleOnPlane(pp);
                arc = new Arc(c, n, arc3d.Radius, arc3d.StartAngle + angle, arc3d.EndAngle + angle);
            }

            return arc;
        }

        /// <summary>
        /// A Line gives its two end points, any other curve is sampled by ToPoints.
        /// </summary>
        public static List<Point3d> GetPoints(this Autodesk.AutoCAD.DatabaseServices.Curve cv)
        {
            var points = new List<Point3d>();
            if (cv is Autodesk.AutoCAD.DatabaseServices.Line l)
            {
                points.Add(l.StartPoint);
                points.Add(l.EndPoint);
            }
            else if (cv != null)
            {
                // Passing false keeps the curve's own start-to-end order, which the end matching
                // in GetContour depends on.
                var pp = cv.ToPoints(false);
                points.AddRange(pp);
            }
            return points;
        }

        /// <summary>
        /// Lines, segments and circular arcs are read directly, external curves through their native
        /// curve, and any other curve, such as an ellipse or a spline, through the entity made from it.
        /// </summary>
        public static List<Point3d> GetPoints(this Curve3d cv)
        {
            var points = new List<Point3d>();
            if (cv is Autodesk.AutoCAD.Geometry.Line3d l)
            {
                points.Add(l.StartPoint);
                points.Add(l.EndPoint);
            }
            else if (cv is Autodesk.AutoCAD.Geometry.LineSegment3d ls)
            {
                points.Add(ls.StartPoint);
                points.Add(ls.EndPoint);
            }
            else if (cv is Autodesk.AutoCAD.Geometry.CircularArc3d arc)
            {
                // ToPoints gets no direction here, so DirectionIsClockwise decides, and samples
                // that wind clockwise come back reversed.
                var pp = arc.ToArc().ToPoints();
                points.AddRange(pp);
            }
            else if (cv is ExternalCurve3d ext)
            {
                var gg = ext.NativeCurve.GetPoints();
                points.AddRange(gg);
            }
            else if (cv != null)
            {
                // The entity made from the Ge curve exists only for sampling and is disposed
                // afterwards.
                using (var curve = Curve.CreateFromGeCurve(cv))
                {
                    points.AddRange(curve.GetPoints());
                }
            }
            return points;
        }

        /// <summary>
        /// Samples at evenly spaced distances: maxCount is the length but at least 4, i runs while
        /// i &lt; maxCount, and the end point is appended. Example: length 10 gives distances 0 to
        /// 9 plus the end (11 points). Length 2.5 gives 0, 0.625, 1.25 and 1.875 plus the end (5
        /// points). Length 10.5 gives 0 to 10 plus the end at 10.5.
        /// </summary>
        public static List<Point3d> ToPoints(this Autodesk.AutoCAD.DatabaseServices.Curve arc, bool? isClockWise = null)
        {
            var points = new List<Point3d>();
            var length = arc.GetDistanceAtParameter(arc.EndParam);
            var maxCount = Math.Max(length, 4);
            for (int i = 0; i < maxCount; i++)
            {
                var len = i * length / maxCount;
                var pp = arc.GetPointAtDist(len);
                points.Add(pp);
            }
            points.Add(arc.EndPoint);
            // An explicit flag decides the reversal; null falls back to the winding of the sampled
            // points.
            if (isClockWise ?? DirectionIsClockwise(points))
            {
                points.Reverse();
            }
            return points;
        }

        /// <summary>
        /// Sums (x2 − x1)(y2 + y1) over every edge, wrapping the last point back to the first, and
        /// ignores Z. A positive sum means clockwise with Y pointing up. Example: the square
        /// (0,0),(1,0),(1,1),(0,1) sums to −2, so it is counterclockwise. Empty lists and lists of
        /// one or two points sum to 0 and give false.
        /// </summary>
        public static bool DirectionIsClockwise(IList<Point3d> poligon)
        {
            var sum = 0.0;
            var coordinatesCount = poligon.Count();

            for (var i = 0; i < coordinatesCount; i++)
            {
                var p1 = poligon[i];
                var p2 = i < coordinatesCount - 1 ? poligon[i + 1] : poligon[0];
                sum += (p2.X - p1.X) * (p2.Y + p1.Y);
            }

            return sum > 0;
        }
        /// <summary>
        /// Every end match in TryConnect, GetContour and GetContour2 goes through this
        /// per-coordinate comparison.
        /// </summary>
        public static bool IsEquals(Point3d p1, Point3d p2) => MathMethods.Is(p1.X, p2.X) && MathMethods.Is(p1.Y, p2.Y) && MathMethods.Is(p1.Z, p2.Z);
    }
}
