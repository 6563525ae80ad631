/*
 * A serializable 2D point; Is treats two points as equal when each coordinate differs by at most
 * 1e-6.
 */
namespace MelteRio.Geometry
{
	using System;
	using MelteRio.Services;

	/// <summary>Точка</summary>
	[Serializable]
	public class Point
	{
		public Point()
		{
		}

		public Point(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double X { get; set; }
		public double Y { get; set; }

		/// <summary>Точки совпадают с точностью до допуска</summary>
		public bool Is(Point p)
		{
			return X.Is(p.X) && Y.Is(p.Y);
		}
	}
}
