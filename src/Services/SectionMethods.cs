/*
 * Turns an AutoCAD region into a Section of area properties and contours, checks whether a point
 * lies near a region, and draws a section's contours to a bitmap. GetSection works on a scaled
 * copy moved so its centroid sits at the origin, so extents, moments and contour points are all
 * measured from the centroid; the copy is disposed and the input region is left as it was.
 * Contains looks only at the region's bounding box widened by 20 units. GetImage uses section
 * coordinates directly as pixels, with Y flipped.
 */
namespace MelteRio.Services
{
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using Autodesk.AutoCAD.DatabaseServices;
	using Autodesk.AutoCAD.Geometry;
	using MelteRio.Geometry;
	using Point = MelteRio.Geometry.Point;
	using Line = MelteRio.Geometry.Line;
	using Section = MelteRio.Geometry.Section;
	using Region = Autodesk.AutoCAD.DatabaseServices.Region;

	public static class SectionMethods
	{
		public static Section GetSection(this Region region, double scale = 1)
		{
			Point3d origin = Point3d.Origin;
			Vector3d xaxis = Vector3d.XAxis, yaxis = Vector3d.YAxis;
			// The unscaled region is measured only to find its centroid, using the world origin
			// and axes.
			Point2d centroid = region.AreaProperties(ref origin, ref xaxis, ref yaxis).Centroid;

			var center = new Point3d(centroid.X, centroid.Y, 0);
			// Scaling about the centroid keeps it in place, then the move takes it to the origin:
			// with centroid (10, 5) and scale 2, point (12, 5) becomes (14, 5), then (4, 0).
			var scaledRegion = (Region)region.GetTransformedCopy(Matrix3d.Scaling(scale, center));
			scaledRegion.TransformBy(Matrix3d.Displacement(center.GetVectorTo(Point3d.Origin)));
			RegionAreaProperties areaProps = scaledRegion.AreaProperties(ref origin, ref xaxis, ref yaxis);

			double x_left = scaledRegion.GeometricExtents.MinPoint.X;
			double x_right = scaledRegion.GeometricExtents.MaxPoint.X;
			double y_top = scaledRegion.GeometricExtents.MaxPoint.Y;
			double y_bottom = scaledRegion.GeometricExtents.MinPoint.Y;

			// Center keeps the centroid in the original drawing coordinates; each modulus divides
			// a moment by the distance to the far edge, so Jx 1000 with y_top 10 gives WxTop 100.
			var section = new Section
			{
				Name = "noname",
				Center = new Geometry.Point(center.X, center.Y),
				GeometryParameters =
				{
					A = areaProps.Area,
					X_left = x_left,
					X_right = x_right,
					Y_top = y_top,
					Y_bottom = y_bottom,
					Jx = areaProps.MomentsOfInertia.X,
					Jy = areaProps.MomentsOfInertia.Y,
					WxTop = areaProps.MomentsOfInertia.X / MathMethods.Abs(y_top),
					WxBottom = areaProps.MomentsOfInertia.X / MathMethods.Abs(y_bottom),
					WyLeft = areaProps.MomentsOfInertia.Y / MathMethods.Abs(x_left),
					WyRight = areaProps.MomentsOfInertia.Y / MathMethods.Abs(x_right),
					Jxy = areaProps.ProductOfInertia,
					Ju = areaProps.PrincipalMoments.X,
					Jv = areaProps.PrincipalMoments.Y
				}
			};

			// PrincipalAxes is read by reflection as an indexed property, index 0 for U and 1 for
			// V; if it is not found, AngleAxes, LineU and LineV keep their defaults.
			System.Reflection.PropertyInfo propertyInfo = areaProps.GetType().GetProperty("PrincipalAxes");
			if (propertyInfo != null)
			{
				var UAxis = (Vector2d)propertyInfo.GetValue(areaProps, new object[] { 0 });
				var VAxis = (Vector2d)propertyInfo.GetValue(areaProps, new object[] { 1 });

				// Radians of the U axis from X: U (0, 1) gives π/2.
				section.GeometryParameters.AngleAxes = System.Math.Atan2(UAxis.Y, UAxis.X);
				// Each axis line runs from minus to plus the axis vector, through the centroid.
				section.GeometryParameters.LineU = new Line { X1 = -UAxis.X, X2 = UAxis.X, Y1 = -UAxis.Y, Y2 = UAxis.Y };
				section.GeometryParameters.LineV = new Line { X1 = -VAxis.X, X2 = VAxis.X, Y1 = -VAxis.Y, Y2 = VAxis.Y };
			}

			double angle = section.GeometryParameters.AngleAxes * 180 / System.Math.PI;

			// Contours are taken from the moved copy before it is disposed, so their points are
			// scaled and centroid-relative.
			List<List<Point3d>> cont = ContourService.GetContour(scaledRegion);
			foreach (var c in cont)
				section.Contours.Add(c.Select(p => new Point(p.X, p.Y)).ToList());
			scaledRegion.Dispose();

			return section;
		}

		/// <summary>
		/// Points exactly on the widened box edge count as outside: with MinPoint.X 0, X −20
		/// returns false and X −19.9 passes.
		/// </summary>
		public static bool Contains(this Region region, Point3d position)
		{
			int overlap = 20;

			if (position.X <= region.GeometricExtents.MinPoint.X - overlap) return false;
			if (position.X >= region.GeometricExtents.MaxPoint.X + overlap) return false;
			if (position.Y <= region.GeometricExtents.MinPoint.Y - overlap) return false;
			if (position.Y >= region.GeometricExtents.MaxPoint.Y + overlap) return false;

			return true;
		}

		public static Image GetImage(this Section section)
		{
			int overlap = 5;

			// With no contour points Min throws InvalidOperationException.
			Point[] points = section.Contours.SelectMany(p => p).ToArray();
			double minX = points.Min(p => p.X);
			double minY = points.Min(p => p.Y);
			double maxX = points.Max(p => p.X);
			double maxY = points.Max(p => p.Y);

			// A 5-unit margin on each side, cut down to whole pixels: a span of 100.7 gives 110.7,
			// so 110 pixels.
			double width = maxX - minX + 2 * overlap;
			double height = maxY - minY + 2 * overlap;
			var bmp = new Bitmap((int)width, (int)height);


			using (Graphics g = Graphics.FromImage(bmp))
			using (var br = new Pen(Color.WhiteSmoke))
			{
				PointF convert(Point p)
				{
					double x = p.X - minX + overlap;
					// Y is flipped so maxY lands at pixel row 5 and minY near the bottom.
					double y = maxY - p.Y + overlap;
					return new PointF((float)x, (float)y);
				}

				foreach (List<Point> cont in section.Contours)
				{
					for (int i = 0; i < cont.Count; i++)
					{
						// At i 0 the last point pairs with the first, so each contour is drawn
						// closed.
						Point p1 = i == 0 ? cont.Last() : cont[i - 1];
						Point p2 = cont[i];

						g.DrawLine(br, convert(p1), convert(p2));
					}
				}
			}

			return bmp;
		}
	}
}
