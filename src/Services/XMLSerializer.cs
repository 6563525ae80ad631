/*
 * Reads and writes objects of type T as XML with XmlSerializer, giving the xml extension to the
 * app-data helpers; Save replaces any existing file.
 */
namespace MelteRio.Services
{
	using System;
	using System.IO;
	using System.Xml.Serialization;

	[Serializable]
	public sealed class XMLSerializer : Serializer
	{
		protected override string Ext { get { return "xml"; } }

		public override void Save<T>(string filePath, T serializableObject)
		{
			var serializer = new XmlSerializer(typeof(T));
			using (TextWriter textWriter = new StreamWriter(filePath))
			{
				serializer.Serialize(textWriter, serializableObject);
			}
		}

		public override T Load<T>(string filePath)
		{
			// The catch only rethrows with throw;, so callers get the original exception and stack
			// trace.
			try
			{
				var serializer = new XmlSerializer(typeof(T));
				using (TextReader textReader = new StreamReader(filePath))
				{
					return (T)serializer.Deserialize(textReader);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
