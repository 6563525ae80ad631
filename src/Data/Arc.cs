namespace MelteRio.Data
{
	using System;
	using Autodesk.AutoCAD.Geometry;

	/// <summary>
	///     Дуга
	/// </summary>
	[Serializable]
	public class Arc : ICurve
	{
		/// <summary>
		///     Координаты центра
		/// </summary>
		public double CenterX { get; set; }
		public double CenterY { get; set; }

		/// <summary>
		///     Нормали к плоскости
		///     Вектор нормали - это вектор, который направлен перпендикулярно плоскости дуги
		/// </summary>
		public double NormalX { get; set; }
		public double NormalY { get; set; }
		public double NormalZ { get; set; }

		/// <summary>
		///     Радиус
		/// </summary>
		public double Radius { get; set; }

		/// <summary>
		///     Начальный угол
		/// </summary>
		public double StartAngle { get; set; }

		/// <summary>
		///     Конечный угол
		/// </summary>
		public double EndAngle { get; set; }

		public static Arc Factory(Autodesk.AutoCAD.DatabaseServices.Arc arc)
		{
			var _this = new Arc
			{
				CenterX = arc.Center.X,
				CenterY = arc.Center.Y,
				Radius = arc.Radius,
				StartAngle = arc.StartAngle,
				EndAngle = arc.EndAngle,
				NormalX = arc.Normal.X,
				NormalY = arc.Normal.Y,
				NormalZ = arc.Normal.Z
			};
			return _this;
		}

		public Autodesk.AutoCAD.DatabaseServices.Arc ToAutoCAD()
		{
			var center = new Point3d(CenterX, CenterY, 0);
			var plane = new Vector3d(NormalX, NormalY, NormalZ);
			var ac = new Autodesk.AutoCAD.DatabaseServices.Arc(center, plane, Radius, StartAngle, EndAngle);
			return ac;
		}
	}
}
