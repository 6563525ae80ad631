/*
 * A serializable segment from point (X1, Y1) to point (X2, Y2).
 */
namespace MelteRio.Geometry
{
	using System;

	/// <summary>Отрезок</summary>
	[Serializable]
	public class Line
	{
		public double X1 { get; set; }
		public double Y1 { get; set; }
		public double X2 { get; set; }
		public double Y2 { get; set; }
	}
}
