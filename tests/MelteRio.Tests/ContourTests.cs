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
			var arc = contour.Skip(3).Take(contour.Count - 5).ToList();
			Assert.InRange(arc.Count, 14, 17);
			AssertOnCircle(arc, At(5, 10), 5);
			Assert.All(arc, p => Assert.True(p.Y > 10));
		}

		[Fact]
		public void PolylineWithABulgeGivesItsVerticesAndTheArcBetween()
		{
			var poly = new Polyline { Closed = true };
			poly.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
			poly.AddVertexAt(1, new Point2d(10, 0), 1, 0, 0);
			poly.AddVertexAt(2, new Point2d(10, 10), 0, 0, 0);
			poly.AddVertexAt(3, new Point2d(0, 10), 0, 0, 0);

			var contour = poly.GetContour();

			Assert.Equal(new[] { (0.0, 0.0), (10, 0) }, Round(contour.Take(2)));
			Assert.Equal(new[] { (10.0, 10.0), (0, 10), (0, 0) }, Round(contour.Skip(contour.Count - 3)));
			var arc = contour.Skip(2).Take(contour.Count - 5).ToList();
			Assert.True(arc.Count > 10);
			AssertOnCircle(arc, At(10, 5), 5);
			Assert.All(arc, p => Assert.True(p.X > 10));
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
			hatch.AppendLoop(HatchLoopTypes.Default, edges, new IntegerCollection { 1, 1, 2, 1 });
			var id = Drawing.Add(hatch);

			var contours = hatch.GetContour();

			Assert.Equal(new[] { (20.0, 0.0), (30, 0), (30, 10), (20, 10) }, Round(contours[0]));
			var loop = contours[1];
			Assert.Equal(new[] { (0.0, 10.0), (0, 0), (10, 0) }, Round(loop.Take(3)));
			Assert.Equal(new[] { (10.0, 10.0), (0, 10) }, Round(loop.Skip(loop.Count - 2)));
			var arc = loop.Skip(3).Take(loop.Count - 5).ToList();
			Assert.True(arc.Count > 10);
			AssertOnCircle(arc, At(10, 5), 5);
			Assert.All(arc, p => Assert.True(p.X > 10));
			Assert.Equal(new[] { id }, Drawing.Get<BlockTableRecord>(hatch.OwnerId));
		}

		[Fact]
		public void RegionBrepGivesEveryEdgeAtBothItsVertices()
		{
			var region = Region(new Line(At(0, 0), At(4, 0)), new Line(At(4, 0), At(4, 2)), new Line(At(4, 2), At(0, 2)), new Line(At(0, 2), At(0, 0)));

			var contour = region.GetContour2().Single();

			Assert.Equal(new[] { (0.0, 0.0), (4, 0), (4, 0), (4, 2), (4, 2), (0, 2), (0, 2), (0, 0) }, Round(contour));
		}
	}
}
