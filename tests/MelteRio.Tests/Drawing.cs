using System;
using System.IO;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

// The active document is one for the whole process, as in AutoCAD.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelteRio.Tests
{
	/// <summary>Builds drawings in the AutoCAD stand-in with the API's own calls.</summary>
	internal static class Drawing
	{
		public static readonly string Folder = Path.Combine(Path.GetTempPath(), "MelteRio.Tests");

		/// <summary>A new active drawing whose file exists, so that panels remember its settings.</summary>
		public static Document Open()
		{
			Directory.CreateDirectory(Folder);
			var path = Path.Combine(Folder, Guid.NewGuid() + ".dwg");
			File.WriteAllBytes(path, new byte[0]);
			return Application.DocumentManager.Open(path);
		}

		private static Database Db => Application.DocumentManager.MdiActiveDocument.Database;

		public static ObjectId AddLayer(string name, string description = "", bool frozen = false, bool off = false)
		{
			using (var tr = Db.TransactionManager.StartTransaction())
			{
				var table = (LayerTable)tr.GetObject(Db.LayerTableId, OpenMode.ForWrite);
				var layer = new LayerTableRecord { Name = name, Description = description, IsFrozen = frozen, IsOff = off };
				var id = table.Add(layer);
				tr.AddNewlyCreatedDBObject(layer, true);
				tr.Commit();
				return id;
			}
		}

		/// <summary>Appends the entity to model space or to the named layout.</summary>
		public static ObjectId Add(Entity entity, string layoutName = "Model")
		{
			using (var tr = Db.TransactionManager.StartTransaction())
			{
				var layoutId = LayoutManager.Current.GetLayoutId(layoutName);
				if (layoutId.IsNull) layoutId = LayoutManager.Current.CreateLayout(layoutName);
				var layout = (Layout)tr.GetObject(layoutId, OpenMode.ForRead);
				var space = (BlockTableRecord)tr.GetObject(layout.BlockTableRecordId, OpenMode.ForWrite);
				var id = space.AppendEntity(entity);
				tr.AddNewlyCreatedDBObject(entity, true);
				tr.Commit();
				return id;
			}
		}

		public static T Get<T>(ObjectId id) where T : DBObject
		{
			using (var tr = Db.TransactionManager.StartTransaction())
				return (T)tr.GetObject(id, OpenMode.ForRead);
		}

		public static Polyline Rectangle(double x, double y, double width, double height, string layer = "0")
		{
			var frame = new Polyline { Layer = layer, Closed = true };
			frame.AddVertexAt(0, new Point2d(x, y), 0, 0, 0);
			frame.AddVertexAt(1, new Point2d(x + width, y), 0, 0, 0);
			frame.AddVertexAt(2, new Point2d(x + width, y + height), 0, 0, 0);
			frame.AddVertexAt(3, new Point2d(x, y + height), 0, 0, 0);
			return frame;
		}

		/// <summary>A private field of a panel, such as its model.</summary>
		public static T Field<T>(object owner, string name) =>
			(T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
	}
}
