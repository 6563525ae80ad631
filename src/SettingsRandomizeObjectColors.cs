using System;
using System.Collections.Generic;

using MelteRio.Settings_Basic;
using MelteRio.UI;

namespace MelteRio
{
	/// <summary>Файл с набором цветов и процентом их использования</summary>
	public class SetRandomColorsFile : IEquatable<SetRandomColorsFile>
	{
		/// <summary>
		/// Both lists start empty rather than null.
		/// </summary>
		public SetRandomColorsFile()
		{
			Colors =		new List<int>();
			Persents =	new List<double>();
		}

		/// <summary>Путь к файлу автокада</summary>
		public string AutocadFilePath { get; set; }

		/// <summary>Набор цветов</summary>
		public List<int> Colors { get; set; }

		/// <summary>Список процентов для использования цветов</summary>
		public List<double> Persents { get; set; }

		/// <summary>
		/// Two sets are equal when their drawing paths match, whatever their colours and
		/// percentages, so List Contains and Remove find a drawing's entry by path alone.
		/// </summary>
		public bool Equals(SetRandomColorsFile other)
		{
			return AutocadFilePath == other.AutocadFilePath;
		}
	}
	
	/// <summary>Настройки Модуля случайного распределения цветов</summary>
	public class SettingsSetRandomColors: Settings<SettingsSetRandomColors>
	{
		public SettingsSetRandomColors()
		{
			RecentFiles = new List<SetRandomColorsFile>();
		}

		/// <summary>Последние загруженные наборы цветов</summary>
		public List<SetRandomColorsFile> RecentFiles { get; set; }
	}
}
