/*
 * Base for file serializers: subclasses supply Load, Save and the extension, and the shared
 * helpers build paths in the local application data folder as folder + fileName + "." + Ext, for
 * example ...\MelteRio\AutoCAD\settings.xml for the XML serializer.
 */
namespace MelteRio.Services
{
	using System;
	using System.IO;
	using System.Xml.Serialization;

	public abstract class Serializer
	{
		private static readonly string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\MelteRio\\AutoCAD\\";
		protected abstract string Ext { get; }

		public abstract T Load<T>(string filePath);
		public abstract void Save<T>(string filePath, T serializableObject);

		public void SaveToAppData<T>(string fileName, T serializableObject)
		{
			CreateAppPath();
			string filePath = appDataPath + fileName + "." + Ext;

			Save(filePath, serializableObject);
		}
		/// <summary>
		/// This does not create the folder; a missing file surfaces as whatever Load throws.
		/// </summary>
		public T LoadFromAppData<T>(string fileName)
		{
			string filePath = appDataPath + fileName + "." + Ext;

			return Load<T>(filePath);
		}

		public bool AppDataFileExists(string fileName)
		{
			string filePath = appDataPath + fileName + "." + Ext;
			return File.Exists(filePath);
		}

		public void CreateAppPath()
		{
			// The path ends in a backslash, so GetDirectoryName returns the folder itself; Create
			// also makes missing parent folders.
			var directorInfo = new DirectoryInfo(Path.GetDirectoryName(appDataPath));
			if (!directorInfo.Exists) directorInfo.Create();
		}
	}
}
