namespace MelteRio.Services
{
	public static class StringMethods
	{
		/// <summary>Строка null, пустая или из одних пробелов</summary>
		public static bool IsEmpty(this string value)
		{
			return string.IsNullOrWhiteSpace(value);
		}
	}
}
