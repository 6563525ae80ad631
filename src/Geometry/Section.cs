namespace MelteRio.Geometry
{
	using System;
	using System.Collections.Generic;

	/// <summary>Сечение</summary>
	[Serializable]
	public class Section
	{
		public string Name { get; set; }
		/// <summary>Центр тяжести</summary>
		public Point Center { get; set; }
		/// <summary>Контуры относительно центра тяжести</summary>
		public List<List<Point>> Contours { get; set; } = new List<List<Point>>();
		public GeometryParameters GeometryParameters { get; set; } = new GeometryParameters();
	}

	/// <summary>Геометрические характеристики сечения</summary>
	[Serializable]
	public class GeometryParameters
	{
		/// <summary>Площадь</summary>
		public double A { get; set; }
		/// <summary>Крайние волокна относительно центра тяжести</summary>
		public double X_left { get; set; }
		public double X_right { get; set; }
		public double Y_top { get; set; }
		public double Y_bottom { get; set; }
		/// <summary>Моменты инерции</summary>
		public double Jx { get; set; }
		public double Jy { get; set; }
		/// <summary>Моменты сопротивления</summary>
		public double WxTop { get; set; }
		public double WxBottom { get; set; }
		public double WyLeft { get; set; }
		public double WyRight { get; set; }
		/// <summary>Центробежный момент инерции</summary>
		public double Jxy { get; set; }
		/// <summary>Главные моменты инерции</summary>
		public double Ju { get; set; }
		public double Jv { get; set; }
		/// <summary>Угол главных осей</summary>
		public double AngleAxes { get; set; }
		public Line LineU { get; set; }
		public Line LineV { get; set; }
	}
}
