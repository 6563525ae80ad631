// Stand-in for AutoCAD's regions (Autodesk.AutoCAD.DatabaseServices.Region) and their boundary
// representation (Autodesk.AutoCAD.BoundaryRepresentation): a region is one closed loop of line, arc and
// ellipse edges in the XY plane; its area properties are integrated over that boundary.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.BoundaryRepresentation;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
	/// <summary>
	/// One edge of a loop from Start to End: a piece of Ellipse when set (along its parameter when CounterClockwise),
	/// else straight when Radius is 0, else an arc about Center.
	/// </summary>
	internal struct RegionEdge
	{
		public Point3d Start, End, Center;
		public double Radius;
		public bool CounterClockwise;
		public Ellipse Ellipse;

		public RegionEdge Reversed() => new RegionEdge { Start = End, End = Start, Center = Center, Radius = Radius, CounterClockwise = !CounterClockwise, Ellipse = Ellipse };

		public RegionEdge Transformed(Matrix3d m) =>
			new RegionEdge { Start = m.Apply(Start), End = m.Apply(End), Center = m.Apply(Center), Radius = Radius * m.Scale, CounterClockwise = CounterClockwise, Ellipse = Ellipse?.TransformedBy(m) };

		/// <summary>The edge as a counter-clockwise arc (start, end angle), whichever way the loop runs.</summary>
		public Arc ToArc() => CounterClockwise
			? new Arc(Center, Vector3d.ZAxis, Radius, AngleOf(Start), AngleOf(End))
			: new Arc(Center, Vector3d.ZAxis, Radius, AngleOf(End), AngleOf(Start));

		private double AngleOf(Point3d p) => Math.Atan2(p.Y - Center.Y, p.X - Center.X);

		/// <summary>Points from Start to End: ellipses every half degree of their parameter, arcs every half degree and at each quarter of the circle.</summary>
		public IEnumerable<Point3d> Points()
		{
			if (Ellipse is Ellipse ellipse)
			{
				var (from, sweep) = (ellipse.StartParam, ellipse.EndParam - ellipse.StartParam);
				var steps = (int)Math.Ceiling(sweep / (Math.PI / 360));
				var points = Enumerable.Range(0, steps + 1).Select(i => ellipse.PointAt(from + sweep * i / steps));
				return CounterClockwise ? points : points.Reverse();
			}
			if (Radius == 0) return new[] { Start, End };
			var arc = ToArc();
			var radius = Radius;
			var angles = Enumerable.Range(0, (int)Math.Ceiling(arc.TotalAngle / (Math.PI / 360)))
				.Select(i => i * Math.PI / 360)
				.Concat(Enumerable.Range(1, 4).Select(k => Arc.Normalize(k * Math.PI / 2 - arc.StartAngle)))
				.Where(a => a < arc.TotalAngle).Append(arc.TotalAngle).Distinct().OrderBy(a => a)
				.Select(a => arc.GetPointAtDist(a * radius));
			return CounterClockwise ? angles : angles.Reverse();
		}
	}

	public struct RegionAreaProperties
	{
		private readonly Vector2d[] principalAxes;
		internal RegionAreaProperties(double area, Point2d centroid, Vector2d moments, double product, Vector2d principalMoments, Vector2d[] principalAxes)
		{
			Area = area; Centroid = centroid; MomentsOfInertia = moments; ProductOfInertia = product;
			PrincipalMoments = principalMoments; this.principalAxes = principalAxes;
		}
		public double Area { get; }
		public Point2d Centroid { get; }
		/// <summary>X = ∫y²dA, Y = ∫x²dA about the origin and axes given.</summary>
		public Vector2d MomentsOfInertia { get; }
		public double ProductOfInertia { get; }
		/// <summary>About the centroid, along the principal axes.</summary>
		public Vector2d PrincipalMoments { get; }
		[IndexerName("PrincipalAxes")]
		public Vector2d this[int index] => principalAxes[index];
	}

	public class Region : Entity
	{
		internal List<RegionEdge> Edges = new List<RegionEdge>();

		/// <summary>One region for each closed loop that the lines, arcs, ellipses and closed polylines make.</summary>
		public static DBObjectCollection CreateFromCurves(DBObjectCollection curves)
		{
			var regions = new DBObjectCollection();
			var free = new List<RegionEdge>();
			// Circles, splines and open polylines are passed over here. AutoCAD makes a region
			// from a circle or a closed spline, and it can join open polylines with other curves
			// into a loop.
			foreach (var curve in curves)
			{
				if (curve is Line line) free.Add(new RegionEdge { Start = line.StartPoint, End = line.EndPoint });
				else if (curve is Arc arc) free.Add(new RegionEdge { Start = arc.StartPoint, End = arc.EndPoint, Center = arc.Center, Radius = arc.Radius, CounterClockwise = true });
				else if (curve is Ellipse ellipse) free.Add(new RegionEdge { Start = ellipse.PointAt(ellipse.StartParam), End = ellipse.EndPoint, CounterClockwise = true, Ellipse = ellipse });
				else if (curve is Polyline poly && poly.Closed) regions.Add(new Region { Edges = Enumerable.Range(0, poly.NumberOfVertices).Select(i => EdgeOf(poly, i)).ToList() });
			}
			while (free.Any())
			{
				var loop = new List<RegionEdge> { free[0] };
				free.RemoveAt(0);
				while (loop.Last().End.DistanceTo(loop[0].Start) > 1e-8)
				{
					var end = loop.Last().End;
					var next = free.FindIndex(e => e.Start.DistanceTo(end) < 1e-8 || e.End.DistanceTo(end) < 1e-8);
					if (next < 0) break;
					loop.Add(free[next].Start.DistanceTo(end) < 1e-8 ? free[next] : free[next].Reversed());
					free.RemoveAt(next);
				}
				if (loop.Last().End.DistanceTo(loop[0].Start) < 1e-8) regions.Add(new Region { Edges = loop });
			}
			return regions;
		}

		private static RegionEdge EdgeOf(Polyline poly, int i)
		{
			if (poly.GetSegmentType(i) != SegmentType.Arc)
			{
				var line = poly.GetLineSegmentAt(i);
				return new RegionEdge { Start = line.StartPoint, End = line.EndPoint };
			}
			var segment = poly.GetArcSegmentAt(i);
			var arc = segment.ToArcEntity();
			return new RegionEdge { Start = arc.StartPoint, End = arc.EndPoint, Center = arc.Center, Radius = arc.Radius, CounterClockwise = segment.Normal.Z > 0 };
		}

		/// <summary>The edges as lines, arcs and ellipses, in loop order.</summary>
		public void Explode(DBObjectCollection entitySet)
		{
			foreach (var e in Edges) entitySet.Add(e.Ellipse ?? (e.Radius == 0 ? new Line(e.Start, e.End) : (Entity)e.ToArc()));
		}

		internal List<Point3d> Outline() => Edges.SelectMany(e => e.Points().Skip(1)).ToList();

		public override Extents3d GeometricExtents => Extents3d.Of(Outline());

		public Entity GetTransformedCopy(Matrix3d transform) => new Region { Edges = Edges.Select(e => e.Transformed(transform)).ToList() };

		public void TransformBy(Matrix3d transform) => Edges = Edges.Select(e => e.Transformed(transform)).ToList();

		/// <summary>
		/// Curved edges are integrated over their sampled outline, so for arcs and ellipses the
		/// results differ slightly from AutoCAD's exact values.
		/// </summary>
		public RegionAreaProperties AreaProperties(ref Point3d origin, ref Vector3d xAxis, ref Vector3d yAxis)
		{
			var o = origin;
			Vector3d ux = xAxis.GetNormal(), uy = yAxis.GetNormal();
			var points = Outline().Select(p => o.GetVectorTo(p)).Select(v => (X: v.DotProduct(ux), Y: v.DotProduct(uy))).ToList();
			double a = 0, cx = 0, cy = 0, jx = 0, jy = 0, jxy = 0;
			for (int i = 0; i < points.Count; i++)
			{
				var (x0, y0) = points[i];
				var (x1, y1) = points[(i + 1) % points.Count];
				var cross = x0 * y1 - x1 * y0;
				a += cross / 2;
				cx += (x0 + x1) * cross / 6;
				cy += (y0 + y1) * cross / 6;
				jx += (y0 * y0 + y0 * y1 + y1 * y1) * cross / 12;
				jy += (x0 * x0 + x0 * x1 + x1 * x1) * cross / 12;
				jxy += (x0 * y1 + 2 * x0 * y0 + 2 * x1 * y1 + x1 * y0) * cross / 24;
			}
			var sign = Math.Sign(a);
			a *= sign; cx *= sign; cy *= sign; jx *= sign; jy *= sign; jxy *= sign;
			cx /= a; cy /= a;
			double ix = jx - a * cy * cy, iy = jy - a * cx * cx, ixy = jxy - a * cx * cy;
			var angle = Math.Atan2(-2 * ixy, ix - iy) / 2;
			double cos = Math.Cos(angle), sin = Math.Sin(angle);
			var ju = ix * cos * cos + iy * sin * sin - 2 * ixy * sin * cos;
			return new RegionAreaProperties(a, new Point2d(cx, cy), new Vector2d(jx, jy), jxy, new Vector2d(ju, ix + iy - ju),
				new[] { new Vector2d(cos, sin), new Vector2d(-sin, cos) });
		}
	}

	internal static class CircularArc3dExtensions
	{
		internal static Arc ToArcEntity(this CircularArc3d a)
		{
			using (var plane = new Plane(a.Center, a.Normal))
			{
				var turn = a.ReferenceVector.AngleOnPlane(plane);
				return new Arc(a.Center, a.Normal, a.Radius, a.StartAngle + turn, a.EndAngle + turn);
			}
		}
	}
}

namespace Autodesk.AutoCAD.BoundaryRepresentation
{
	using Autodesk.AutoCAD.DatabaseServices;

	public class Brep : IDisposable
	{
		/// <summary>
		/// Any entity other than a Region throws InvalidCastException here, and the result always
		/// has one face with one loop. AutoCAD also builds boundary representations of solids and
		/// surfaces.
		/// </summary>
		public Brep(Entity entity) { Faces = new[] { new Face(((Region)entity).Edges) }; }
		public IEnumerable<Face> Faces { get; }
		public void Dispose() { }
	}

	public class Face
	{
		internal Face(List<RegionEdge> edges) { Loops = new[] { new BoundaryLoop(edges) }; }
		public IEnumerable<BoundaryLoop> Loops { get; }
	}

	public class BoundaryLoop
	{
		internal BoundaryLoop(List<RegionEdge> edges)
		{
			Edges = edges.Select(e => new Edge(e)).ToList();
		}
		/// <summary>The loop's edges in loop order; an arc's curve runs counter-clockwise, whichever way the loop runs.</summary>
		public IEnumerable<Edge> Edges { get; }
	}

	public class Edge
	{
		internal Edge(RegionEdge e)
		{
			if (e.Ellipse is Ellipse el)
			{
				Curve = new EllipticalArc3d(el.Center, el.MajorAxis.GetNormal(), el.MinorAxis.GetNormal(), el.MajorAxis.Length, el.MinorAxis.Length, el.StartParam, el.EndParam);
				return;
			}
			if (e.Radius == 0) { Curve = new LineSegment3d(e.Start, e.End); return; }
			var arc = e.ToArc();
			Curve = new CircularArc3d(arc.Center, Vector3d.ZAxis, Vector3d.XAxis, arc.Radius, arc.StartAngle, arc.StartAngle + arc.TotalAngle);
		}
		public Curve3d Curve { get; }
	}
}
