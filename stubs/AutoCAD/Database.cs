// Stand-in for AutoCAD's drawing database (Autodesk.AutoCAD.DatabaseServices), kept in memory: object
// ids, transactions that keep changes on Commit and undo them otherwise, the layer and block tables, and
// the layout dictionary with the layout manager. A drawing starts with layer "0", model space, one paper
// space, and the layouts "Model" and "Layout1".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
	public struct ObjectId : IEquatable<ObjectId>
	{
		private static long next = 1;
		private readonly long value;
		private ObjectId(long value) { this.value = value; }
		internal static ObjectId New() => new ObjectId(next++);
		public bool IsNull => value == 0;
		public bool Equals(ObjectId other) => value == other.value;
		public override bool Equals(object obj) => obj is ObjectId id && Equals(id);
		public override int GetHashCode() => value.GetHashCode();
		public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);
		public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
	}

	public enum OpenMode { ForRead, ForWrite }

	public class ObjectIdCollection : IEnumerable<ObjectId>, IDisposable
	{
		private readonly List<ObjectId> ids = new List<ObjectId>();
		public int Count => ids.Count;
		public int Add(ObjectId id) { ids.Add(id); return ids.Count - 1; }
		public IEnumerator<ObjectId> GetEnumerator() => ids.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		public void Dispose() { }
	}

	public class DBObjectCollection : List<DBObject>, IDisposable
	{
		public void Dispose() { }
	}

	public struct Extents3d
	{
		public Extents3d(Point3d min, Point3d max) { MinPoint = min; MaxPoint = max; }
		public Point3d MinPoint { get; }
		public Point3d MaxPoint { get; }
		internal static Extents3d Of(IEnumerable<Point3d> points) => new Extents3d(
			new Point3d(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
			new Point3d(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)));
	}

	public class Database : IDisposable
	{
		internal readonly Dictionary<ObjectId, DBObject> Objects = new Dictionary<ObjectId, DBObject>();
		internal ObjectId CurrentLayoutId;

		internal Database()
		{
			TransactionManager = new TransactionManager(this);
			LayerTableId = Add(new LayerTable(), default);
			BlockTableId = Add(new BlockTable(), default);
			LayoutDictionaryId = Add(new DBDictionary(), default);
			Clayer = ((LayerTable)Objects[LayerTableId]).Add(new LayerTableRecord { Name = "0" });
			CurrentLayoutId = AddLayout("Model", BlockTableRecord.ModelSpace);
			AddLayout("Layout1", BlockTableRecord.PaperSpace);
		}

		public ObjectId LayerTableId { get; }
		public ObjectId BlockTableId { get; }
		public ObjectId LayoutDictionaryId { get; }
		public ObjectId Clayer { get; set; }
		public TransactionManager TransactionManager { get; }

		internal ObjectId Add(DBObject obj, ObjectId ownerId)
		{
			obj.ObjectId = ObjectId.New();
			obj.OwnerId = ownerId;
			obj.Database = this;
			Objects[obj.ObjectId] = obj;
			if (Objects.TryGetValue(ownerId, out var owner)) owner.Owned.Add(obj.ObjectId);
			return obj.ObjectId;
		}

		internal void Erase(DBObject obj)
		{
			Objects.Remove(obj.ObjectId);
			if (Objects.TryGetValue(obj.OwnerId, out var owner)) owner.Owned.Remove(obj.ObjectId);
		}

		internal ObjectId AddLayout(string name, string spaceName)
		{
			var spaceId = ((BlockTable)Objects[BlockTableId]).Add(new BlockTableRecord { Name = spaceName });
			var layout = new Layout { LayoutName = name, ModelType = spaceName == BlockTableRecord.ModelSpace, BlockTableRecordId = spaceId };
			return Add(layout, LayoutDictionaryId);
		}

		internal IEnumerable<Layout> Layouts => Objects[LayoutDictionaryId].Owned.Select(id => (Layout)Objects[id]);

		/// <summary>Destroys the drawing; its document can no longer start a transaction on it.</summary>
		public void Dispose() => IsDisposed = true;
		public bool IsDisposed { get; private set; }
	}

	public class TransactionManager
	{
		private readonly Database database;
		internal TransactionManager(Database database) { this.database = database; }
		public Transaction StartTransaction() => database.IsDisposed ? throw new ObjectDisposedException(nameof(Database)) : new Transaction(database);
	}

	/// <summary>Objects opened for write are copied first and write-enabled until the end; without Commit they get their copies back and new objects go.</summary>
	public class Transaction : IDisposable
	{
		private readonly Database database;
		private readonly Dictionary<DBObject, object> saved = new Dictionary<DBObject, object>();
		private readonly List<DBObject> created = new List<DBObject>();
		private bool ended;

		internal Transaction(Database database) { this.database = database; }

		public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);

		public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
		{
			// A missing id throws a plain System.Exception whose message is the error name;
			// AutoCAD throws its Runtime.Exception carrying an ErrorStatus, so catches for that
			// type miss it here.
			if (!database.Objects.TryGetValue(id, out var obj)) throw new Exception("eWasErased");
			if (mode == OpenMode.ForWrite && !saved.ContainsKey(obj) && !created.Contains(obj)) saved[obj] = obj.Copy();
			// openErased and forceOpenOnLockedLayer are ignored and layers have no lock, while
			// AutoCAD refuses to open an entity on a locked layer for write unless the last flag
			// is true.
			if (mode == OpenMode.ForWrite) obj.IsWriteEnabled = true;
			return obj;
		}

		public void AddNewlyCreatedDBObject(DBObject obj, bool add)
		{
			if (add) created.Add(obj);
		}

		public void Commit()
		{
			foreach (var obj in saved.Keys.Concat(created)) obj.IsWriteEnabled = false;
			ended = true;
		}

		public void Abort()
		{
			if (ended) return;
			foreach (var pair in saved) DBObject.Restore(pair.Key, pair.Value);
			foreach (var obj in created) database.Erase(obj);
			ended = true;
		}

		public void Dispose() => Abort();
	}

	public abstract class DBObject : IDisposable
	{
		internal readonly List<ObjectId> Owned = new List<ObjectId>();
		public ObjectId ObjectId { get; internal set; }
		public ObjectId OwnerId { get; internal set; }
		public Database Database { get; internal set; }
		public bool IsWriteEnabled { get; internal set; }

		internal object Copy() => MemberwiseClone();

		internal static void Restore(DBObject obj, object copy)
		{
			for (var type = obj.GetType(); type != null; type = type.BaseType)
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsInitOnly) field.SetValue(obj, field.GetValue(copy));
		}

		/// <summary>Ends the use of the object; it stays in its drawing.</summary>
		public void Dispose() { }
	}

	public abstract class SymbolTableRecord : DBObject
	{
		public string Name { get; set; }
	}

	public abstract class SymbolTable : DBObject, IEnumerable<ObjectId>
	{
		/// <summary>
		/// Adds with no write-open check and no name check; AutoCAD needs the table open for write
		/// and rejects a duplicate record name.
		/// </summary>
		public ObjectId Add(SymbolTableRecord record) => Database.Add(record, ObjectId);
		public bool Has(string name) => Owned.Any(id => ((SymbolTableRecord)Database.Objects[id]).Name == name);
		/// <summary>
		/// An unknown name throws InvalidOperationException from First, not AutoCAD's eKeyNotFound
		/// runtime exception.
		/// </summary>
		public ObjectId this[string name] => Owned.First(id => ((SymbolTableRecord)Database.Objects[id]).Name == name);
		public IEnumerator<ObjectId> GetEnumerator() => Owned.ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class LayerTable : SymbolTable { }

	public class LayerTableRecord : SymbolTableRecord
	{
		public string Description { get; set; } = "";
		public bool IsFrozen { get; set; }
		public bool IsOff { get; set; }
	}

	public class BlockTable : SymbolTable { }

	public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
	{
		public const string ModelSpace = "*Model_Space";
		public const string PaperSpace = "*Paper_Space";
		private static int anonymousCount;
		private readonly List<ObjectId> anonymousBlocks = new List<ObjectId>();

		/// <summary>Settable here only: the stand-in has no block editor to give a block dynamic parameters.</summary>
		public bool IsDynamicBlock { get; set; }
		public bool IsAnonymous { get; private set; }

		/// <summary>
		/// Appends the entity to the drawing in this block, which must be open for write. A reference to a
		/// dynamic block is pointed at a new anonymous copy of its definition, as AutoCAD does once a dynamic
		/// property is set.
		/// </summary>
		public ObjectId AppendEntity(Entity entity)
		{
			if (!IsWriteEnabled) throw new Exception("eNotOpenForWrite");
			if (entity is BlockReference reference && Database.Objects[reference.BlockTableRecord] is BlockTableRecord block && block.IsDynamicBlock)
			{
				var blockTable = (BlockTable)Database.Objects[Database.BlockTableId];
				reference.BlockTableRecord = blockTable.Add(new BlockTableRecord { Name = "*U" + ++anonymousCount, IsAnonymous = true });
				block.anonymousBlocks.Add(reference.BlockTableRecord);
			}
			return Database.Add(entity, ObjectId);
		}

		public ObjectIdCollection GetAnonymousBlockIds() => Collect(anonymousBlocks);

		/// <summary>
		/// Both flags are ignored: only references pointing straight at this definition come back,
		/// whereas AutoCAD with directOnly false also lists references nested in other blocks.
		/// </summary>
		public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity) =>
			Collect(Database.Objects.Values.OfType<BlockReference>().Where(r => r.BlockTableRecord == ObjectId).Select(r => r.ObjectId));

		private static ObjectIdCollection Collect(IEnumerable<ObjectId> ids)
		{
			var collection = new ObjectIdCollection();
			foreach (var id in ids) collection.Add(id);
			return collection;
		}

		public IEnumerator<ObjectId> GetEnumerator() => Owned.ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public struct DBDictionaryEntry
	{
		public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
		public string Key { get; }
		public ObjectId Value { get; }
	}

	/// <summary>The layout dictionary: its entries are the layouts by name.</summary>
	public class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>
	{
		public IEnumerator<DBDictionaryEntry> GetEnumerator() =>
			Owned.Select(id => new DBDictionaryEntry(((Layout)Database.Objects[id]).LayoutName, id)).ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class Layout : DBObject
	{
		public string LayoutName { get; set; }
		public bool ModelType { get; internal set; }
		public ObjectId BlockTableRecordId { get; internal set; }
	}

	/// <summary>Works on the active document's drawing, like AutoCAD's.</summary>
	public class LayoutManager
	{
		private LayoutManager() { }
		public static LayoutManager Current { get; } = new LayoutManager();
		private static Database Database => ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

		public string CurrentLayout
		{
			get => ((Layout)Database.Objects[Database.CurrentLayoutId]).LayoutName;
			set => SetCurrentLayoutId(GetLayoutId(value));
		}

		public void SetCurrentLayoutId(ObjectId layoutId)
		{
			if (!(Database.Objects.TryGetValue(layoutId, out var obj) && obj is Layout)) throw new Exception("eInvalidInput");
			Database.CurrentLayoutId = layoutId;
		}

		public ObjectId GetLayoutId(string name) => Database.Layouts.FirstOrDefault(l => l.LayoutName == name)?.ObjectId ?? default;

		public ObjectId CreateLayout(string newName) => Database.AddLayout(newName, BlockTableRecord.PaperSpace + Database.Layouts.Count());
	}
}
