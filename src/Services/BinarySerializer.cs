namespace MelteRio.Services
{
	using System;
	using System.IO;
	using System.Runtime.Serialization.Formatters.Binary;

	[Serializable]
	public sealed class BinarySerializer : Serializer
	{
		protected override string Ext { get { return "fsifl"; } }

		public T DeepCopy<T>(T serializableObject)
		{
			using (var stream = new MemoryStream())
			{
				var formatter = new BinaryFormatter();
				formatter.Serialize(stream, serializableObject);
				stream.Seek(0, SeekOrigin.Begin);
				return (T)formatter.Deserialize(stream);
			}
		}

		public override void Save<T>(string filePath, T serializableObject)
		{
			using (FileStream stream = File.Create(filePath))
			{
				var formatter = new BinaryFormatter();
				formatter.Serialize(stream, serializableObject);
			}
		}

		public override T Load<T>(string filePath)
		{
			using (FileStream stream = File.Open(filePath, FileMode.Open))
			{
				var formatter = new BinaryFormatter();
				return (T)formatter.Deserialize(stream);
			}
		}
	}
}
