// Stand-in for AutoCAD's entities (Autodesk.AutoCAD.DatabaseServices): curves, polylines with bulges,
// texts, multileaders, block references with attributes and dynamic properties, and hatches, in the
// XY plane, with the members the plug-in reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
	public abstract class Entity : DBObject
	{
		public string Layer { get; set; } = "0";
		public Colors.Color Color { get; set; }
		/// <summary>
		/// Entities that don't override this throw, including lines, arcs, circles, ellipses and
		/// splines, for which AutoCAD returns extents. AutoCAD reports eInvalidExtents as an
		/// Autodesk.AutoCAD.Runtime.Exception, not a NotSupportedException.
		/// </summary>
		public virtual Extents3d GeometricExtents => throw new NotSupportedException("eInvalidExtents");
		/// <summary>
		/// This always gives the XY plane through the origin, whatever the entity; AutoCAD gives
		/// the plane the entity lies in.
		/// </summary>
		public Plane GetPlane() => new Plane(Point3d.Origin, Vector3d.ZAxis);
	}

	/// <summary>Runs through PointAt from StartParam to EndParam; distances along it are summed over 4096 even steps.</summary>
	public abstract class Curve : Entity
	{
		private const int Steps = 4096;
		public virtual double StartParam { get; set; }
		public virtual double EndParam { get; set; }
		public virtual Point3d EndPoint => PointAt(EndParam);
		internal virtual Point3d PointAt(double param) => throw new NotSupportedException();

		/// <summary>The entity for a geometric curve: an ellipse for an elliptical arc.</summary>
		public static Curve CreateFromGeCurve(Curve3d geCurve) => geCurve is EllipticalArc3d e
			? new Ellipse(e.Center, e.MajorAxis.CrossProduct(e.MinorAxis), e.MajorAxis * e.MajorRadius, e.MinorRadius / e.MajorRadius, e.StartAngle, e.EndAngle)
			: throw new NotSupportedException();

		/// <summary>
		/// This adds up 4096 chords, so on a curved piece the result falls a little short of the
		/// exact length AutoCAD gives.
		/// </summary>
		public virtual double GetDistanceAtParameter(double param)
		{
			var step = (param - StartParam) / Steps;
			return Enumerable.Range(0, Steps).Sum(i => PointAt(StartParam + i * step).DistanceTo(PointAt(StartParam + (i + 1) * step)));
		}

		public virtual Point3d GetPointAtDist(double distance)
		{
			var step = (EndParam - StartParam) / Steps;
			for (int i = 0; i < Steps; i++)
			{
				var param = StartParam + i * step;
				var length = PointAt(param).DistanceTo(PointAt(param + step));
				if (distance <= length) return PointAt(param + step * distance / length);
				distance -= length;
			}
			return EndPoint;
		}
	}

	public class Line : Curve
	{
		/// <summary>
		/// Only the end points are kept. StartParam and EndParam stay 0 and PointAt is not
		/// overridden, so GetDistanceAtParameter and GetPointAtDist throw on a line, while AutoCAD
		/// measures a line by its length.
		/// </summary>
		public Line(Point3d start, Point3d end) { StartPoint = start; EndPoint = end; }
		public Point3d StartPoint { get; }
		public override Point3d EndPoint { get; }
	}

	/// <summary>Runs counter-clockwise about its normal from StartAngle to EndAngle.</summary>
	public class Arc : Curve
	{
		private double startAngle, endAngle;

		public Arc(Point3d center, Vector3d normal, double radius, double startAngle, double endAngle)
		{
			Center = center; Normal = normal; Radius = radius; StartAngle = startAngle; EndAngle = endAngle;
		}
		public Point3d Center { get; set; }
		public Vector3d Normal { get; set; }
		public double Radius { get; set; }
		public double StartAngle { get => startAngle; set => startAngle = Normalize(value); }
		public double EndAngle { get => endAngle; set => endAngle = Normalize(value); }
		public double TotalAngle => EndAngle > StartAngle ? EndAngle - StartAngle : EndAngle - StartAngle + 2 * Math.PI;
		public override double StartParam => StartAngle;
		public override double EndParam => StartAngle + TotalAngle;
		public Point3d StartPoint => PointAt(StartAngle);
		public override Point3d EndPoint => PointAt(EndAngle);
		public override double GetDistanceAtParameter(double param) => Radius * (param - StartAngle);
		public override Point3d GetPointAtDist(double distance) => PointAt(StartAngle + distance / Radius);

		internal override Point3d PointAt(double angle)
		{
			using (var plane = new Plane(Center, Normal))
				return new Point3d(plane, new Point2d(Radius * Math.Cos(angle), Radius * Math.Sin(angle)));
		}

		internal static double Normalize(double angle)
		{
			angle %= 2 * Math.PI;
			return angle < 0 ? angle + 2 * Math.PI : angle;
		}
	}

	/// <summary>A whole circle: its parameter is the angle, as on an arc.</summary>
	public class Circle : Curve
	{
		private readonly Arc arc;
		public Circle(Point3d center, Vector3d normal, double radius) { arc = new Arc(center, normal, radius, 0, 0); EndParam = 2 * Math.PI; }
		internal override Point3d PointAt(double angle) => arc.PointAt(angle);
	}

	/// <summary>The point at parameter t is Center + MajorAxis·cos t + (normal × MajorAxis)·ratio·sin t.</summary>
	public class Ellipse : Curve
	{
		internal readonly Point3d Center;
		internal readonly Vector3d MajorAxis, MinorAxis;

		public Ellipse(Point3d center, Vector3d unitNormal, Vector3d majorAxis, double radiusRatio, double startAngle, double endAngle)
		{
			Center = center;
			MajorAxis = majorAxis;
			MinorAxis = unitNormal.GetNormal().CrossProduct(majorAxis) * radiusRatio;
			StartParam = startAngle;
			EndParam = endAngle;
		}

		internal override Point3d PointAt(double param) => Center + MajorAxis * Math.Cos(param) + MinorAxis * Math.Sin(param);

		internal Ellipse TransformedBy(Matrix3d m) =>
			new Ellipse(m.Apply(Center), MajorAxis.CrossProduct(MinorAxis), MajorAxis * m.Scale, MinorAxis.Length / MajorAxis.Length, StartParam, EndParam);
	}

	/// <summary>
	/// A NURBS curve evaluated by de Boor's algorithm. Fit points are joined by cubic pieces, each leaving a point along
	/// the chord between its neighbours (or along the end tangent given, at the ends).
	/// </summary>
	public class Spline : Curve
	{
		private readonly int degree;
		private readonly List<Point3d> controlPoints;
		private readonly List<double> knots, weights;

		/// <summary>
		/// order and fitTolerance are ignored: the degree is fixed at 3 and the curve passes
		/// exactly through every fit point. AutoCAD uses the given order and lets the curve depart
		/// from the fit points by up to the tolerance.
		/// </summary>
		public Spline(Point3dCollection fitPoints, Vector3d startTangent, Vector3d endTangent, int order, double fitTolerance)
		{
			var last = fitPoints.Count - 1;
			Vector3d Along(Vector3d given, Vector3d chord) => given.Length > 0 ? given.GetNormal() * chord.Length : chord;
			var tangents = Enumerable.Range(0, last + 1).Select(i =>
				i == 0 ? Along(startTangent, fitPoints[0].GetVectorTo(fitPoints[1])) :
				i == last ? Along(endTangent, fitPoints[last - 1].GetVectorTo(fitPoints[last])) :
				fitPoints[i - 1].GetVectorTo(fitPoints[i + 1]) * 0.5).ToList();
			degree = 3;
			controlPoints = new List<Point3d> { fitPoints[0] };
			knots = new List<double> { 0, 0, 0, 0 };
			for (int i = 0; i < last; i++)
			{
				controlPoints.AddRange(new[] { fitPoints[i] + tangents[i] * (1.0 / 3), fitPoints[i + 1] + tangents[i + 1] * (-1.0 / 3), fitPoints[i + 1] });
				knots.AddRange(Enumerable.Repeat(i + 1.0, i + 1 < last ? 3 : 4));
			}
			weights = controlPoints.Select(p => 1.0).ToList();
			EndParam = last;
		}

		/// <summary>
		/// closed, periodic and both tolerances are ignored here, while AutoCAD uses them when it
		/// builds the spline.
		/// </summary>
		public Spline(int degree, bool rational, bool closed, bool periodic, Point3dCollection controlPoints, DoubleCollection knots, DoubleCollection weights, double controlPointTolerance, double knotTolerance)
		{
			this.degree = degree;
			this.controlPoints = controlPoints;
			this.knots = knots;
			this.weights = rational ? weights : controlPoints.Select(p => 1.0).ToList();
			StartParam = knots[degree];
			EndParam = knots[controlPoints.Count];
		}

		internal override Point3d PointAt(double param)
		{
			var span = Math.Max(degree, Math.Min(controlPoints.Count - 1, knots.FindLastIndex(k => k <= param)));
			var d = Enumerable.Range(span - degree, degree + 1)
				.Select(i => (Point: new Vector3d(controlPoints[i].X, controlPoints[i].Y, controlPoints[i].Z) * weights[i], Weight: weights[i])).ToArray();
			for (int r = 1; r <= degree; r++)
				for (int j = degree; j >= r; j--)
				{
					var i = span - degree + j;
					var a = (param - knots[i]) / (knots[i + degree - r + 1] - knots[i]);
					d[j] = (d[j - 1].Point * (1 - a) + d[j].Point * a, d[j - 1].Weight * (1 - a) + d[j].Weight * a);
				}
			return Point3d.Origin + d[degree].Point * (1 / d[degree].Weight);
		}
	}

	public enum SegmentType { Line, Arc, Coincident, Point, Empty }

	/// <summary>Vertices with bulges: a bulge b is tan of a quarter of the arc's angle, counter-clockwise when positive.</summary>
	public class Polyline : Curve
	{
		private readonly List<(Point2d Vertex, double Bulge)> vertices = new List<(Point2d, double)>();

		public int NumberOfVertices => vertices.Count;
		public bool Closed { get; set; }

		/// <summary>
		/// The widths are ignored, while AutoCAD stores them with the vertex.
		/// </summary>
		public void AddVertexAt(int index, Point2d point, double bulge, double startWidth, double endWidth) =>
			vertices.Insert(index, (point, bulge));

		public Point3d GetPoint3dAt(int index) => new Point3d(vertices[index].Vertex.X, vertices[index].Vertex.Y, 0);

		public SegmentType GetSegmentType(int index)
		{
			if (vertices.Count == 1) return SegmentType.Point;
			if (index == vertices.Count - 1 && !Closed) return SegmentType.Empty;
			var end = GetPoint3dAt((index + 1) % vertices.Count);
			if (GetPoint3dAt(index).DistanceTo(end) < 1e-10) return SegmentType.Coincident;
			return vertices[index].Bulge == 0 ? SegmentType.Line : SegmentType.Arc;
		}

		public LineSegment3d GetLineSegmentAt(int index) => new LineSegment3d(GetPoint3dAt(index), GetPoint3dAt((index + 1) % vertices.Count));

		/// <summary>The arc of a segment from vertex index to the next, counter-clockwise about +Z, or about −Z when the bulge is negative.</summary>
		public CircularArc3d GetArcSegmentAt(int index)
		{
			Point3d start = GetPoint3dAt(index), end = GetPoint3dAt((index + 1) % vertices.Count);
			var bulge = vertices[index].Bulge;
			var chord = start.GetVectorTo(end);
			var offset = (1 - bulge * bulge) / (4 * bulge);
			var center = new Point3d((start.X + end.X) / 2 - chord.Y * offset, (start.Y + end.Y) / 2 + chord.X * offset, 0);
			using (var plane = new Plane(center, new Vector3d(0, 0, Math.Sign(bulge))))
			{
				var startAngle = center.GetVectorTo(start).AngleOnPlane(plane);
				var sweep = 4 * Math.Atan(Math.Abs(bulge));
				return new CircularArc3d(center, plane.Normal, plane.XAxis, center.DistanceTo(start), startAngle, startAngle + sweep);
			}
		}

		/// <summary>
		/// Only the vertices are measured, so an arc segment that bulges past them lies outside the
		/// box, unlike in AutoCAD.
		/// </summary>
		public override Extents3d GeometricExtents => Extents3d.Of(Enumerable.Range(0, vertices.Count).Select(GetPoint3dAt));
	}

	public enum ColumnType { NoColumns, StaticColumns, DynamicColumns }

	/// <summary>A text box whose top left corner is Location.</summary>
	public class MText : Entity
	{
		public string Contents { get; set; } = "";
		public Point3d Location { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }
		public ColumnType ColumnType { get; set; }
		public override Extents3d GeometricExtents =>
			Extents3d.Of(new[] { Location, Location + new Vector3d(Width, -Height, 0) });
	}

	public class MLeader : Entity
	{
		private readonly List<Point3d> leaderPoints = new List<Point3d>();
		public MText MText { get; set; }
		public int AddLeaderLine(Point3d point)
		{
			leaderPoints.Add(point);
			return leaderPoints.Count - 1;
		}
		public override Extents3d GeometricExtents =>
			Extents3d.Of(leaderPoints.Concat(MText == null ? new Point3d[0] : new[] { MText.GeometricExtents.MinPoint, MText.GeometricExtents.MaxPoint }));
	}

	public class BlockReference : Entity
	{
		/// <summary>
		/// position is ignored, so the reference gets no insertion point, while AutoCAD sets
		/// Position from it.
		/// </summary>
		public BlockReference(Point3d position, ObjectId blockTableRecord)
		{
			BlockTableRecord = blockTableRecord;
			AttributeCollection = new AttributeCollection(this);
		}
		public ObjectId BlockTableRecord { get; internal set; }
		public AttributeCollection AttributeCollection { get; }
		public DynamicBlockReferencePropertyCollection DynamicBlockReferencePropertyCollection { get; } = new DynamicBlockReferencePropertyCollection();
	}

	public class AttributeReference : Entity
	{
		public string Tag { get; set; }
		public string TextString { get; set; }
	}

	public class AttributeCollection : IEnumerable<ObjectId>
	{
		private readonly BlockReference owner;
		private readonly List<ObjectId> ids = new List<ObjectId>();
		internal AttributeCollection(BlockReference owner) { this.owner = owner; }
		public ObjectId AppendAttribute(AttributeReference attribute)
		{
			ids.Add(owner.Database.Add(attribute, owner.ObjectId));
			return ids.Last();
		}
		public IEnumerator<ObjectId> GetEnumerator() => ids.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class DynamicBlockReferenceProperty
	{
		public DynamicBlockReferenceProperty(string propertyName, object value) { PropertyName = propertyName; Value = value; }
		public string PropertyName { get; }
		public object Value { get; set; }
	}

	/// <summary>Add is the stand-in's own: it has no block editor to define a dynamic block's parameters.</summary>
	public class DynamicBlockReferencePropertyCollection : List<DynamicBlockReferenceProperty> { }

	public enum HatchLoopTypes { Default = 0, External = 1, Polyline = 2 }

	public struct BulgeVertex
	{
		public BulgeVertex(Point2d vertex, double bulge) { Vertex = vertex; Bulge = bulge; }
		public Point2d Vertex { get; }
		public double Bulge { get; }
	}

	public class BulgeVertexCollection : List<BulgeVertex> { }

	public class HatchLoop
	{
		internal HatchLoop(BulgeVertexCollection polyline, Curve2dCollection curves) { Polyline = polyline; Curves = curves; }
		public bool IsPolyline => Polyline != null;
		public BulgeVertexCollection Polyline { get; }
		public Curve2dCollection Curves { get; }
	}

	public class Hatch : Entity
	{
		private readonly List<HatchLoop> loops = new List<HatchLoop>();
		public int NumberOfLoops => loops.Count;
		public HatchLoop GetLoopAt(int index) => loops[index];
		/// <summary>
		/// loopType is not kept here, and neither is edgeTypes in the overload below, while AutoCAD
		/// records the loop type.
		/// </summary>
		public void AppendLoop(HatchLoopTypes loopType, BulgeVertexCollection vertices) => loops.Add(new HatchLoop(vertices, null));
		public void AppendLoop(HatchLoopTypes loopType, Curve2dCollection edges, IntegerCollection edgeTypes) => loops.Add(new HatchLoop(null, edges));
	}
}
