// Stand-in for AutoCAD's Autodesk.AutoCAD.Geometry: points, vectors, planes, transforms and the 2D/3D
// curves the plug-in reads. Plane geometry: arcs run counter-clockwise about their normal, angles are
// measured from the plane's X axis found by the arbitrary axis rule.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
	public struct Point2d
	{
		public Point2d(double x, double y) { X = x; Y = y; }
		public double X { get; }
		public double Y { get; }
	}

	public struct Vector2d
	{
		public Vector2d(double x, double y) { X = x; Y = y; }
		public double X { get; }
		public double Y { get; }
	}

	public struct Point3d
	{
		public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
		public Point3d(Plane plane, Point2d point) : this(plane.Origin + plane.XAxis * point.X + plane.YAxis * point.Y) { }
		private Point3d(Point3d p) : this(p.X, p.Y, p.Z) { }
		public static Point3d Origin => new Point3d(0, 0, 0);
		public double X { get; }
		public double Y { get; }
		public double Z { get; }
		public Vector3d GetVectorTo(Point3d p) => new Vector3d(p.X - X, p.Y - Y, p.Z - Z);
		public double DistanceTo(Point3d p) => GetVectorTo(p).Length;
		public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
	}

	public struct Vector3d
	{
		public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
		public Vector3d(Plane plane, Vector2d v) : this(plane.XAxis * v.X + plane.YAxis * v.Y) { }
		private Vector3d(Vector3d v) : this(v.X, v.Y, v.Z) { }
		public static Vector3d XAxis => new Vector3d(1, 0, 0);
		public static Vector3d YAxis => new Vector3d(0, 1, 0);
		public static Vector3d ZAxis => new Vector3d(0, 0, 1);
		public double X { get; }
		public double Y { get; }
		public double Z { get; }
		public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
		public Vector3d GetNormal() => this * (1 / Length);
		public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
		public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
		/// <summary>The X axis that the arbitrary axis rule gives a plane with this normal.</summary>
		public Vector3d GetPerpendicularVector()
		{
			var n = GetNormal();
			var w = Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? YAxis : ZAxis;
			return w.CrossProduct(n).GetNormal();
		}
		/// <summary>Angle of the vector projected on the plane, from the plane's X axis, in [0, 2π).</summary>
		public double AngleOnPlane(Plane plane)
		{
			var a = Math.Atan2(DotProduct(plane.YAxis), DotProduct(plane.XAxis));
			return a < 0 ? a + 2 * Math.PI : a;
		}
		public static Vector3d operator *(Vector3d v, double f) => new Vector3d(v.X * f, v.Y * f, v.Z * f);
		public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
	}

	/// <summary>A uniform scaling followed by a displacement: p → p·Scale + Offset.</summary>
	public struct Matrix3d
	{
		private Matrix3d(double scale, Vector3d offset) { Scale = scale; Offset = offset; }
		internal double Scale { get; }
		internal Vector3d Offset { get; }
		public static Matrix3d Scaling(double factor, Point3d center) =>
			new Matrix3d(factor, new Vector3d(center.X, center.Y, center.Z) * (1 - factor));
		public static Matrix3d Displacement(Vector3d vector) => new Matrix3d(1, vector);
		internal Point3d Apply(Point3d p) => new Point3d(p.X * Scale + Offset.X, p.Y * Scale + Offset.Y, p.Z * Scale + Offset.Z);
	}

	public class Plane : IDisposable
	{
		public Plane(Point3d origin, Vector3d normal)
		{
			Origin = origin;
			Normal = normal.GetNormal();
			XAxis = Normal.GetPerpendicularVector();
			YAxis = Normal.CrossProduct(XAxis);
		}
		public Point3d Origin { get; }
		public Vector3d Normal { get; }
		internal Vector3d XAxis { get; }
		internal Vector3d YAxis { get; }
		/// <summary>
		/// Nothing is released here, while AutoCAD's Plane wraps a native object that Dispose
		/// frees.
		/// </summary>
		public void Dispose() { }
	}

	public class Tolerance
	{
		public double EqualPoint { get; set; } = 1e-10;
	}

	public class Point2dCollection : List<Point2d> { }
	public class Point3dCollection : List<Point3d>, IDisposable { public void Dispose() { } }
	public class DoubleCollection : List<double> { public DoubleCollection() { } public DoubleCollection(int capacity) : base(capacity) { } }
	public class IntegerCollection : List<int> { }
	public class KnotCollection : List<double> { public double Tolerance { get; set; } }
	public class Curve2dCollection : List<Curve2d> { }

	public abstract class Curve2d
	{
		/// <summary>
		/// Any curve that doesn't override this reports open here, including a full EllipticalArc2d
		/// or a closed NurbCurve2d, which AutoCAD reports as closed.
		/// </summary>
		public virtual bool IsClosed() => false;
	}

	public class LineSegment2d : Curve2d
	{
		public LineSegment2d(Point2d start, Point2d end) { StartPoint = start; EndPoint = end; }
		public Point2d StartPoint { get; }
		public Point2d EndPoint { get; }
	}

	/// <summary>
	/// Point at angle a: Center + Radius·(ReferenceVector turned by a), turned clockwise when IsClockWise.
	/// </summary>
	public class CircularArc2d : Curve2d
	{
		public CircularArc2d(Point2d center, double radius, double startAngle, double endAngle, Vector2d referenceVector, bool isClockWise)
		{
			Center = center; Radius = radius; StartAngle = startAngle; EndAngle = endAngle;
			ReferenceVector = referenceVector; IsClockWise = isClockWise;
		}
		public Point2d Center { get; }
		public double Radius { get; }
		public double StartAngle { get; }
		public double EndAngle { get; }
		public Vector2d ReferenceVector { get; }
		public bool IsClockWise { get; }
		public override bool IsClosed() => EndAngle - StartAngle >= 2 * Math.PI;
		/// <summary>The same arc run the other way, as a counter-clockwise arc from the end to the start when clockwise.</summary>
		public Curve2d GetReverseParameterCurve()
		{
			var turn = (IsClockWise ? -1 : 1) * EndAngle;
			var reference = new Vector2d(ReferenceVector.X * Math.Cos(turn) - ReferenceVector.Y * Math.Sin(turn),
				ReferenceVector.X * Math.Sin(turn) + ReferenceVector.Y * Math.Cos(turn));
			return new CircularArc2d(Center, Radius, 0, EndAngle - StartAngle, reference, !IsClockWise);
		}
	}

	public class EllipticalArc2d : Curve2d
	{
		public Point2d Center { get; set; }
		public Vector2d MajorAxis { get; set; }
		public double MajorRadius { get; set; }
		public double MinorRadius { get; set; }
		public double StartAngle { get; set; }
		public double EndAngle { get; set; }
	}

	public class NurbCurve2dFitData
	{
		public Point2dCollection FitPoints { get; set; } = new Point2dCollection();
		public Vector2d StartTangent { get; set; }
		public Vector2d EndTangent { get; set; }
		public int Degree { get; set; }
		public Tolerance FitTolerance { get; set; } = new Tolerance();
	}

	public class NurbCurve2dData
	{
		public int Degree { get; set; }
		public bool Rational { get; set; }
		public Point2dCollection ControlPoints { get; set; } = new Point2dCollection();
		public KnotCollection Knots { get; set; } = new KnotCollection();
		public DoubleCollection Weights { get; set; } = new DoubleCollection();
	}

	public class NurbCurve2d : Curve2d
	{
		public bool HasFitData => FitData != null;
		public NurbCurve2dFitData FitData { get; set; }
		public NurbCurve2dData DefinitionData { get; set; }
		/// <summary>
		/// This always reports a non-periodic curve with period 0, while AutoCAD recognises
		/// periodic curves and gives their period.
		/// </summary>
		public bool IsPeriodic(out double period) { period = 0; return false; }
	}

	public abstract class Curve3d : IDisposable
	{
		public void Dispose() { }
	}

	public class Line3d : Curve3d
	{
		public Point3d StartPoint { get; set; }
		public Point3d EndPoint { get; set; }
	}

	public class LineSegment3d : Curve3d
	{
		public LineSegment3d(Point3d start, Point3d end) { StartPoint = start; EndPoint = end; }
		public Point3d StartPoint { get; }
		public Point3d EndPoint { get; }
	}

	public class CircularArc3d : Curve3d
	{
		public CircularArc3d(Point3d center, Vector3d normal, Vector3d referenceVector, double radius, double startAngle, double endAngle)
		{
			Center = center; Normal = normal; ReferenceVector = referenceVector;
			Radius = radius; StartAngle = startAngle; EndAngle = endAngle;
		}
		public Point3d Center { get; }
		public Vector3d Normal { get; }
		public Vector3d ReferenceVector { get; }
		public double Radius { get; }
		public double StartAngle { get; }
		public double EndAngle { get; }
	}

	public class EllipticalArc3d : Curve3d
	{
		public EllipticalArc3d(Point3d center, Vector3d majorAxis, Vector3d minorAxis, double majorRadius, double minorRadius, double startAngle, double endAngle)
		{
			Center = center; MajorAxis = majorAxis; MinorAxis = minorAxis;
			MajorRadius = majorRadius; MinorRadius = minorRadius; StartAngle = startAngle; EndAngle = endAngle;
		}
		public Point3d Center { get; }
		public Vector3d MajorAxis { get; }
		public Vector3d MinorAxis { get; }
		public double MajorRadius { get; }
		public double MinorRadius { get; }
		public double StartAngle { get; }
		public double EndAngle { get; }
	}

	public class ExternalCurve3d : Curve3d
	{
		public Curve3d NativeCurve { get; set; }
	}
}
