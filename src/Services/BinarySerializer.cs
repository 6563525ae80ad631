/*
 * Stores objects in binary files with the fsifl extension through BinaryFormatter, and makes deep
 * copies by a round trip through memory. Load limits what it reads with a binder that accepts only
 * the requested type and the types reachable from it; any other type named in the stream throws
 * SerializationException. DeepCopy uses no binder.
 */
namespace MelteRio.Services
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Runtime.Serialization;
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
				// Serialize leaves the position at the end of the stream, so it is rewound before
				// reading back.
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
				// The allowed set is built once, from typeof(T), when the formatter is created.
				var formatter = new BinaryFormatter { Binder = new KnownTypesBinder(typeof(T)) };
				return (T)formatter.Deserialize(stream);
			}
		}

		/// <summary>Из файла читаются только тип T и типы его сериализуемых полей</summary>
		private sealed class KnownTypesBinder : SerializationBinder
		{
			private readonly HashSet<Type> known = new HashSet<Type>();

			public KnownTypesBinder(Type type) { Add(type); }

			private void Add(Type type)
			{
				// A null type (GetElementType on a non-array) ends the recursion, and a type
				// already in the set returns at once, so self-referencing field types do not loop.
				if (type == null || !known.Add(type)) return;
				Add(type.GetElementType());
				foreach (var argument in type.GetGenericArguments()) Add(argument);
				// DeclaredOnly along the base chain visits each level's own fields, including
				// private ones of base classes; fields marked NonSerialized are skipped.
				for (var t = type; t != null; t = t.BaseType)
					foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!field.IsNotSerialized) Add(field.FieldType);
			}

			/// <summary>
			/// A match needs both the full type name and the full assembly name, version included.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName) =>
				known.FirstOrDefault(t => t.FullName == typeName && t.Assembly.FullName == assemblyName)
				?? throw new SerializationException("Недопустимый тип в файле: " + typeName);
		}
	}
}
