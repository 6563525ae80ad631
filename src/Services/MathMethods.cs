namespace MelteRio.Services
{
	public static class MathMethods
	{
		/// <summary>Допуск сравнения чисел</summary>
		private const double Tolerance = 1e-6;

		public static double Abs(double value)
		{
			return System.Math.Abs(value);
		}

		/// <summary>Числа равны с точностью до допуска</summary>
		public static bool Is(this double a, double b)
		{
			return Abs(a - b) <= Tolerance;
		}

		/// <summary>Числа различаются больше чем на допуск</summary>
		public static bool No(this double a, double b)
		{
			return !a.Is(b);
		}
	}
}
