/*
 * Tests that PostTriangulator and PostTriangulator2 trim a triangulation to given contours,
 * judging each result by the summed triangle area and by where triangle centers fall. Contour and
 * T build points and triangles from coordinate tuples, while PostTriangulator2 takes its outlines
 * as Point3d lists with zero Z.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using MelteRio.Geometry;
using MelteRio.Triangulator;
using MelteRio.Triangulator.Models;
using Xunit;

namespace MelteRio.Tests
{
	public class TriangulatorTests
	{
		private static List<Point> Contour(params (double X, double Y)[] points) => points.Select(p => new Point(p.X, p.Y)).ToList();

		private static Triangle T(params (double X, double Y)[] points) => new Triangle(0, Contour(points));

		[Fact]
		public void PostTriangulatorDropsTheHullTrianglesOutsideAnLShape()
		{
			var l = Contour((0, 0), (10, 0), (10, 4), (4, 4), (4, 10), (0, 10));
			// The fan around (4, 4) covers the L's hull, area 82; the triangle (4, 4), (10, 4),
			// (4, 10) of area 18 lies in the notch, so 64 remains.
			var hull = new[] { T((4, 4), (0, 0), (10, 0)), T((4, 4), (10, 0), (10, 4)), T((4, 4), (10, 4), (4, 10)), T((4, 4), (4, 10), (0, 10)), T((4, 4), (0, 10), (0, 0)) };

			var result = new PostTriangulator(hull, new List<List<Point>> { l });

			Assert.Equal(64, result.Triangles.Sum(t => t.Area), 6);

			// The ray from (2, 5) touches the notch's tip (6, 5) and turns back: the triangle stays.
			var notched = Contour((0, 0), (10, 0), (10, 10), (7, 10), (6, 5), (5, 10), (0, 10));
			// The triangle has base 2 and height 3, so area 3 means it was kept whole.
			Assert.Equal(3, new PostTriangulator(new[] { T((1, 4), (3, 4), (2, 7)) }, new List<List<Point>> { notched }).Triangles.Sum(t => t.Area), 6);
		}

		[Fact]
		public void PostTriangulatorCutsTrianglesAlongTheContour()
		{
			var square = new[] { T((0, 0), (10, 0), (10, 10)), T((0, 0), (10, 10), (0, 10)) };

			// Each half-square triangle of area 50 straddles y = 5, so both must be cut to leave
			// the lower half's area of 50.
			var result = new PostTriangulator(square, new List<List<Point>> { Contour((0, 0), (10, 0), (10, 5), (0, 5)) });

			Assert.Equal(50, result.Triangles.Sum(t => t.Area), 6);
			Assert.All(result.Triangles, t => Assert.True(t.Center.Y < 5));
		}

		[Fact]
		public void PostTriangulator2KeepsTheTrianglesBetweenTheOuterContourAndTheHole()
		{
			(double, double) o0 = (0, 0), o1 = (10, 0), o2 = (10, 10), o3 = (0, 10), i0 = (4, 4), i1 = (6, 4), i2 = (6, 6), i3 = (4, 6);
			var mesh = new[]
			{
				T(o0, o1, i1), T(o0, i1, i0), T(o1, o2, i2), T(o1, i2, i1), T(o2, o3, i3), T(o2, i3, i2), T(o3, o0, i0), T(o3, i0, i3),
				T(i0, i1, i2), T(i0, i2, i3),
			};
			List<Point3d> Outline(params (double X, double Y)[] points) => points.Select(p => new Point3d(p.X, p.Y, 0)).ToList();

			var result = new PostTriangulator2(mesh, new[] { Outline(o0, o1, o2, o3), Outline(i0, i1, i2, i3) });

			// The outer square's 100 minus the 2 by 2 hole gives 96, so both triangles inside the
			// hole are dropped.
			Assert.Equal(96, result.Triangles.Sum(t => t.Area), 6);
			Assert.DoesNotContain(result.Triangles, t => t.Center.X > 4 && t.Center.X < 6 && t.Center.Y > 4 && t.Center.Y < 6);

			// A triangle across the bottom and right edges is split once, then its parts: none overlap.
			var crossing = new PostTriangulator2(new[] { T((7, 1), (12, -4), (12, 6)) }, new[] { Outline(o0, o1, o2, o3), Outline(i0, i1, i2, i3) }).Triangles;
			Assert.NotEmpty(crossing);
			// One triangle holding another's center counts as overlap, and Equals skips comparing
			// a triangle with itself.
			Assert.DoesNotContain(crossing, a => crossing.Any(b => !Equals(a, b) && b.Contains(a.Center)));
		}
	}
}
