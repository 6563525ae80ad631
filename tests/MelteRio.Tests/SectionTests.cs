/*
 * Checks the section properties that GetSection computes from a closed outline. These are the
 * area, the moments of inertia and product about the centroid, the principal axes and their angle,
 * the fibre distances and section moduli, and the contour moved to the centroid. An optional
 * argument scales the outline before the computation.
 */
using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using MelteRio.Services;
using Xunit;

namespace MelteRio.Tests
{
	public class SectionTests
	{
		private static Region Outline(params (double X, double Y)[] points)
		{
			var poly = new Polyline { Closed = true };
			foreach (var (x, y) in points) poly.AddVertexAt(poly.NumberOfVertices, new Point2d(x, y), 0, 0, 0);
			return ContourTests.Region(poly);
		}

		[Fact]
		public void RectangleAwayFromOriginGivesItsCentralProperties()
		{
			var section = Outline((1000, 500), (1100, 500), (1100, 700), (1000, 700)).GetSection();
			var g = section.GeometryParameters;

			Assert.Equal(20000, g.A, 6);
			// For a 100 × 200 rectangle, b·h³/12 gives Jx, and h·b³/12 gives Jy.
			Assert.Equal(100 * Math.Pow(200, 3) / 12, g.Jx, 3);
			Assert.Equal(200 * Math.Pow(100, 3) / 12, g.Jy, 3);
			Assert.Equal(0, g.Jxy, 3);
			// The fibre distances are measured from the centroid (1050,600), so they do not depend
			// on where the outline lies.
			Assert.Equal(new[] { -50.0, 50, 100, -100 }, new[] { g.X_left, g.X_right, g.Y_top, g.Y_bottom }.Select(v => Math.Round(v, 9)));
			Assert.Equal((1050.0, 600.0), (Math.Round(section.Center.X, 9), Math.Round(section.Center.Y, 9)));
			Assert.Equal(0, g.AngleAxes, 6);
			Assert.Equal(new[] { (-50.0, -100.0), (50, -100), (50, 100), (-50, 100), (-50, -100) },
				section.Contours.Single().Select(p => (Math.Round(p.X, 9), Math.Round(p.Y, 9))));

			// Scale 2 doubles every coordinate, so the area grows fourfold to 80000.
			var doubled = Outline((1000, 500), (1100, 500), (1100, 700), (1000, 700)).GetSection(2);
			Assert.Equal(80000, doubled.GeometryParameters.A, 6);
			Assert.Equal(new[] { (-100.0, -200.0), (100, -200), (100, 200), (-100, 200), (-100, -200) },
				doubled.Contours.Single().Select(p => (Math.Round(p.X, 9), Math.Round(p.Y, 9))));
		}

		[Fact]
		public void LShapeGivesProductOfInertiaTurnedAxesAndEachFibresModulus()
		{
			// A 60 × 10 foot and a 10 × 90 leg: centroid (15, 35).
			var g = Outline((0, 0), (60, 0), (60, 10), (10, 10), (10, 100), (0, 100)).GetSection().GeometryParameters;
			// Foot (area 600, centre (30,5)) and leg (900, (5,55)) about the centroid (15,35). Jx
			// = 545000 + 967500, and Jxy = 600·15·(−30) + 900·(−10)·20 = −450000.
			double jx = 1512500, jy = 412500, jxy = -450000;
			double r = Math.Sqrt(Math.Pow((jx - jy) / 2, 2) + jxy * jxy);

			Assert.Equal(1500, g.A, 6);
			Assert.Equal(jx, g.Jx, 3);
			Assert.Equal(jy, g.Jy, 3);
			Assert.Equal(jxy, g.Jxy, 3);
			Assert.Equal((jx + jy) / 2 + r, g.Ju, 3);
			Assert.Equal((jx + jy) / 2 - r, g.Jv, 3);
			Assert.Equal(Math.Atan2(-2 * jxy, jx - jy) / 2, g.AngleAxes, 6);
			Assert.Equal(new[] { 65.0, -35 }, new[] { g.Y_top, g.Y_bottom }.Select(v => Math.Round(v, 9)));
			Assert.Equal(jx / 65, g.WxTop, 3);
			Assert.Equal(jx / 35, g.WxBottom, 3);
			// 15 is the distance from the centroid to the left edge at x = 0.
			Assert.Equal(jy / 15, g.WyLeft, 3);

			var mirrored = Outline((0, 0), (0, 100), (-10, 100), (-10, 10), (-60, 10), (-60, 0)).GetSection().GeometryParameters;
			// Mirroring in the y axis flips the sign of Jxy and so of the angle. LineU's end point
			// lies along the principal axis at that angle.
			Assert.Equal(-g.AngleAxes, mirrored.AngleAxes, 6);
			Assert.Equal(Math.Atan2(mirrored.LineU.Y2, mirrored.LineU.X2), mirrored.AngleAxes, 6);
		}
	}
}
