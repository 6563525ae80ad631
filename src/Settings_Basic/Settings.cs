using MelteRio.Services;

namespace MelteRio.Settings_Basic
{
	/// <summary>
	/// Настройки, хранимые в XML-файле в папке данных приложения. Save() пишет тот объект, который
	/// панель получила последним (через Instance или CopyInstance).
	/// </summary>
	public abstract class Settings<T> where T : Settings<T>, new()
	{
		private static readonly XMLSerializer serializer = new XMLSerializer();
		private static T instance;

		/// <summary>Общий объект настроек, читается из файла при первом обращении</summary>
		public static T Instance
		{
			get { return instance ?? (instance = Load()); }
		}

		/// <summary>Свежая копия настроек из файла; она и сохраняется при Save()</summary>
		public static T CopyInstance
		{
			get { return instance = Load(); }
		}

		public static void Save()
		{
			serializer.SaveToAppData(typeof(T).Name, Instance);
		}

		private static T Load()
		{
			return serializer.AppDataFileExists(typeof(T).Name) ? serializer.LoadFromAppData<T>(typeof(T).Name) : new T();
		}
	}
}
