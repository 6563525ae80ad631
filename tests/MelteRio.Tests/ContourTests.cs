/*
 * Checks that GetContour and GetContour2 turn regions, hatches and polylines into point outlines.
 * Straight edges give their corners, and arcs, bulges, circles and ellipses are sampled into
 * points. Outlines are compared after rounding, and area is checked with the shoelace formula, so
 * sampled curves need only lie on the right circle or enclose about the right area. Hatch tests
 * open a drawing first because the hatch has to be appended to model space before its loops are
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using MelteRio.Services;
using Xunit;

namespace MelteRio.Tests
{
	public class ContourTests
	{
		internal static Region Region(params Curve[] curves)
		{
			var collection = new DBObjectCollection();
			collection.AddRange(curves);
			return (Region)Autodesk.AutoCAD.DatabaseServices.Region.CreateFromCurves(collection).Single();
		}

		private static Point3d At(double x, double y) => new Point3d(x, y, 0);

		/// <summary>
		/// Rounding to 9 decimals removes floating noise from the trigonometry, so exact coordinate
		/// tuples can be compared.
		/// </summary>
		private static IEnumerable<(double, double)> Round(IEnumerable<Point3d> points) => points.Select(p => (Math.Round(p.X, 9), Math.Round(p.Y, 9)));

		private static void AssertOnCircle(IEnumerable<Point3d> points, Point3d center, double radius) =>
			Assert.All(points, p => Assert.Equal(radius, p.DistanceTo(center), 6));

		[Fact]
		public void RegionOfLinesAndAnArcGivesOneClosedOutlineWithTheArcSampled()
		{
			var region = Region(new Line(At(0, 0), At(10, 0)), new Line(At(10, 0), At(10, 10)),
				new Arc(At(5, 10), Vector3d.ZAxis, 5, 0, Math.PI), new Line(At(0, 10), At(0, 0)));

			var contour = region.GetContour().Single();

			Assert.Equal(new[] { (0.0, 0.0), (10, 0), (10, 10) }, Round(contour.Take(3)));
			Assert.Equal(new[] { (0.0, 10.0), (0, 0) }, Round(contour.Skip(contour.Count - 2)));
			// Dropping the three leading corners and the two trailing points leaves only the
			// interior samples of the arc from (10,10) to (0,10).
			var arc = contour.Skip(3).Take(contour.Count - 5).ToList();
			Assert.InRange(arc.Count, 14, 17);
			AssertOnCircle(arc, At(5, 10), 5);
			// The arc runs from 0 to π about (5,10), so every sample bulges above the square's top
			// edge.
			Assert.All(arc, p => Assert.True(p.Y > 10));
		}

		[Fact]
		public void HatchGivesOneOutlinePerLoopAndLeavesNoTemporaryPolyline()
		{
			Drawing.Open();
			var hatch = new Hatch();
			var square = new BulgeVertexCollection();
			foreach (var (x, y) in new[] { (20, 0), (30, 0), (30, 10), (20, 10) })
				square.Add(new BulgeVertex(new Point2d(x, y), 0));
			hatch.AppendLoop(HatchLoopTypes.Polyline, square);
			var edges = new Curve2dCollection
			{
				new LineSegment2d(new Point2d(0, 10), new Point2d(0, 0)),
				new LineSegment2d(new Point2d(0, 0), new Point2d(10, 0)),
				new CircularArc2d(new Point2d(10, 5), 5, 0, Math.PI, new Vector2d(0, -1), false),
				new LineSegment2d(new Point2d(10, 10), new Point2d(0, 10)),
			};
			// The integers are AutoCAD hatch edge types: 1 is a line and 2 is a circular arc. The
			// arc has reference vector (0,-1) and is counterclockwise, so it runs from (10,0)
			// through (15,5) to (10,10).
			hatch.AppendLoop(HatchLoopTypes.Default, edges, new IntegerCollection { 1, 1, 2, 1 });
			var id = Drawing.Add(hatch);

			var contours = hatch.GetContour();

			Assert.Equal(new[] { (20.0, 0.0), (30, 0), (30, 10), (20, 10), (20, 0) }, Round(contours[0]));
			var loop = contours[1];
			Assert.Equal(new[] { (0.0, 10.0), (0, 0), (10, 0) }, Round(loop.Take(3)));
			Assert.Equal(new[] { (10.0, 10.0), (0, 10) }, Round(loop.Skip(loop.Count - 2)));
			var arc = loop.Skip(3).Take(loop.Count - 5).ToList();
			Assert.True(arc.Count > 10);
			AssertOnCircle(arc, At(10, 5), 5);
			Assert.All(arc, p => Assert.True(p.X > 10));
			// The hatch's owner holds only the hatch, so anything GetContour appends while working
			// must be removed again.
			Assert.Equal(new[] { id }, Drawing.Get<BlockTableRecord>(hatch.OwnerId));
		}

		/// <summary>
		/// Shoelace formula with wrap-around indexing. The absolute value makes the result
		/// independent of direction, and a repeated closing point adds a zero term.
		/// </summary>
		private static double Area(IList<Point3d> points) =>
			Math.Abs(points.Select((p, i) => p.X * points[(i + 1) % points.Count].Y - points[(i + 1) % points.Count].X * p.Y).Sum()) / 2;

		/// <summary>The outline starts at the first corner, meets the others in order, ends at the last and encloses the area given.</summary>
		private static void AssertOutline(List<Point3d> points, double area, params (double, double)[] corners)
		{
			var rounded = Round(points).ToList();
			Assert.Equal(corners[0], rounded[0]);
			var at = 0;
			foreach (var corner in corners.Skip(1))
			{
				// Each search starts after the previous corner's position, so the corners must
				// appear in the given order. A missing corner gives -1 and fails the next assert.
				at = rounded.IndexOf(corner, at + 1);
				Assert.True(at > 0, $"{corner} after the corner before it");
			}
			// The last corner must be the final point, so the outline closes on it rather than
			// continuing past it.
			Assert.Equal(rounded.Count - 1, at);
			// A tolerance of 1.0 allows for arcs being replaced by chords, which slightly shrinks
			// or grows the enclosed area.
			Assert.Equal(area, Area(points), 1.0);
		}

		[Fact]
		public void OutlinesFollowClockwiseArcsClosingBulgesCirclesEllipsesAndRegionEdges()
		{
			var poly = new Polyline { Closed = true };
			foreach (var (x, y, bulge) in new[] { (0, 0, 0), (20, 0, 1), (20, 10, -0.25), (0, 10, 0) })
				poly.AddVertexAt(poly.NumberOfVertices, new Point2d(x, y), bulge, 0, 0);
			// Bulge -0.25 sweeps 4·atan(0.25) ≈ 0.98 rad over the 20-long top edge, which gives
			// radius 21.25. The dent is that circular segment's area, r²/2·(θ − sin θ) ≈ 33.8, cut
			// into the rectangle.
			var dent = 21.25 * 21.25 / 2 * (4 * Math.Atan(0.25) - Math.Sin(4 * Math.Atan(0.25)));
			// Bulge 1 on the right edge is a semicircle of radius 5, adding 12.5π to the 200 of
			// the rectangle.
			AssertOutline(poly.GetContour(), 200 + Math.PI * 12.5 - dent, (0, 0), (20, 0), (20, 10), (0, 10), (0, 0));

			Drawing.Open();
			var hatch = new Hatch();
			var square = new BulgeVertexCollection();
			foreach (var (x, y, bulge) in new[] { (22, 5, 0), (32, 5, 0), (32, 15, 0), (22, 15, 1) })
				square.Add(new BulgeVertex(new Point2d(x, y), bulge));
			hatch.AppendLoop(HatchLoopTypes.Polyline, square);
			hatch.AppendLoop(HatchLoopTypes.Default, new Curve2dCollection { new CircularArc2d(new Point2d(30, 30), 4, 0, 2 * Math.PI, new Vector2d(1, 0), false) }, new IntegerCollection { 2 });
			var half = new EllipticalArc2d { Center = new Point2d(50, 30), MajorAxis = new Vector2d(1, 0), MajorRadius = 6, MinorRadius = 3, StartAngle = 0, EndAngle = Math.PI };
			hatch.AppendLoop(HatchLoopTypes.Default, new Curve2dCollection { half, new LineSegment2d(new Point2d(44, 30), new Point2d(56, 30)) }, new IntegerCollection { 3, 1 });
			Drawing.Add(hatch);
			var loops = hatch.GetContour();
			AssertOutline(loops[0], 100 + Math.PI * 12.5, (22, 5), (32, 5), (32, 15), (22, 15), (22, 5));
			// A full circle of radius 4 about (30,30) starting at angle 0 begins and ends at
			// (34,30), so that point is its only corner. The area is 16π.
			AssertOutline(loops[1], Math.PI * 16, (34, 30), (34, 30));
			// The half ellipse with radii 6 and 3 runs from (56,30) to (44,30), and the line
			// closes it back to (56,30). The area is half of 18π.
			AssertOutline(loops[2], Math.PI * 9, (56, 30), (44, 30), (56, 30));

			var region = Region(new Line(At(0, 0), At(0, 10)), new Line(At(0, 10), At(20, 10)),
				new Arc(At(20, 5), Vector3d.ZAxis, 5, -Math.PI / 2, Math.PI / 2), new Line(At(20, 0), At(0, 0)));
			// The arc is counterclockwise from (20,0) to (20,10), so the outline walks it
			// backwards to join (20,10) to (20,0).
			AssertOutline(region.GetContour2().Single(), 200 + Math.PI * 12.5, (0, 10), (20, 10), (20, 0), (0, 0));
			var oval = Region(new Ellipse(At(5, 5), Vector3d.ZAxis, new Vector3d(4, 0, 0), 0.5, 0, 2 * Math.PI)).GetContour2().Single();
			// The major vector (4,0,0) with ratio 0.5 gives radii 4 and 2 (area 8π). The sampled
			// ellipse ends at its major-axis point (9,5).
			Assert.Equal((9.0, 5.0), Round(oval).Last());
			Assert.Equal(Math.PI * 8, Area(oval), 1.0);
		}
	}
}
