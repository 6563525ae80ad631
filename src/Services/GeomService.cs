namespace MelteRio.Services
{
	using MelteRio.Geometry;

	public static class GeomService
	{
		/// <summary>
		/// Точка пересечения прямых p1p2 и p3p4. result = 1, если точка одна; иначе 0 и точка
		/// с неопределёнными координатами.
		/// </summary>
		public static Point GetIntersectionPoint(Point p1, Point p2, Point p3, Point p4, out int result)
		{
			double dx1 = p2.X - p1.X, dy1 = p2.Y - p1.Y;
			double dx2 = p4.X - p3.X, dy2 = p4.Y - p3.Y;
			double d = dx1 * dy2 - dy1 * dx2;

			if (d.Is(0))
			{
				result = 0;
				return new Point(double.NaN, double.NaN);
			}

			double t = ((p3.X - p1.X) * dy2 - (p3.Y - p1.Y) * dx2) / d;
			result = 1;
			return new Point(p1.X + t * dx1, p1.Y + t * dy1);
		}

		/// <summary>Точка p лежит на отрезке ab</summary>
		public static bool Contains(Point a, Point b, Point p)
		{
			double dx = b.X - a.X, dy = b.Y - a.Y;
			double length = System.Math.Sqrt(dx * dx + dy * dy);
			if (length.Is(0)) return p.Is(a);

			double distance = ((p.X - a.X) * dy - (p.Y - a.Y) * dx) / length;
			double along = ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / length;
			return distance.Is(0) && along > -1e-6 && along < length + 1e-6;
		}
	}
}
