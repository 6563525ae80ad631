// Stand-in for the part AutoCAD plays: it opens a drawing in the AutoCAD stand-in (built here in code),
// loads the plug-in assembly as NETLOAD does, finds the [CommandMethod] by the name on the command line
// and runs it. Usage: Host.exe <command> [drawing path, default sample.dwg here].
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

/// <summary>
/// Main returns 2 when no command name is given, 1 when no public method in the plug-in has a
/// CommandMethod attribute with that global name (compared ignoring case), and 0 after the call. An
/// instance method runs on a new object made by Activator. BuildSample writes the sample into the
/// opened drawing on every run, before the plug-in is loaded.
/// </summary>
static class Program
{
	[STAThread]
	static int Main(string[] args)
	{
		if (args.Length == 0) { Console.Error.WriteLine("Usage: Host.exe <command> [drawing]"); return 2; }

		// The panels remember settings only for a drawing saved on disk.
		var drawing = Path.GetFullPath(args.Length > 1 ? args[1] : "sample.dwg");
		if (!File.Exists(drawing)) File.WriteAllBytes(drawing, new byte[0]);
		BuildSample(Application.DocumentManager.Open(drawing).Database);

		var plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelteRio.dll"));
		var command = plugin.GetTypes().SelectMany(t => t.GetMethods())
			.FirstOrDefault(m => m.GetCustomAttribute<CommandMethodAttribute>()?.GlobalName.Equals(args[0], StringComparison.OrdinalIgnoreCase) == true);
		if (command == null) { Console.Error.WriteLine("Unknown command: " + args[0]); return 1; }

		command.Invoke(command.IsStatic ? null : Activator.CreateInstance(command.DeclaringType), null);
		return 0;
	}

	/// <summary>Layers with shared descriptions and a frame layer; frames with leaders and legends; two paper layouts; lines and circles.</summary>
	static void BuildSample(Database db)
	{
		using (var tr = db.TransactionManager.StartTransaction())
		{
			var layers = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
			foreach (var (name, description) in new[] { ("Рамки", ""), ("Кабели", "Электрика"), ("Лотки", "Электрика"), ("Трубы", "Водопровод") })
			{
				var layer = new LayerTableRecord { Name = name, Description = description };
				layers.Add(layer);
				tr.AddNewlyCreatedDBObject(layer, true);
			}

			var blocks = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
			var model = (BlockTableRecord)tr.GetObject(blocks[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
			for (int i = 0; i < 2; i++)
			{
				double x = i * 500;
				var frame = new Polyline { Layer = "Рамки", Closed = true };
				foreach (var (px, py) in new[] { (x, 0.0), (x + 420, 0.0), (x + 420, 297.0), (x, 297.0) })
					frame.AddVertexAt(frame.NumberOfVertices, new Point2d(px, py), 0, 0, 0);
				Add(tr, model, frame);
				Add(tr, model, Leader("К" + (i + 1), x + 50, 200));
				Add(tr, model, Leader("К3", x + 150, 150));
				Add(tr, model, new MText { Location = new Point3d(x + 250, 100, 0), Width = 150, Height = 60 });
			}
			foreach (var (x, y) in new[] { (0.0, -100.0), (100.0, -100.0), (200.0, -100.0) })
			{
				Add(tr, model, new Line(new Point3d(x, y, 0), new Point3d(x + 50, y - 50, 0)) { Layer = "Кабели" });
				Add(tr, model, new Circle(new Point3d(x + 25, y - 100, 0), Vector3d.ZAxis, 20) { Layer = "Трубы" });
			}

			foreach (var name in new[] { "Layout1", "Лист2" })
			{
				var id = LayoutManager.Current.GetLayoutId(name);
				if (id.IsNull) id = LayoutManager.Current.CreateLayout(name);
				var layout = (Layout)tr.GetObject(id, OpenMode.ForRead);
				var space = (BlockTableRecord)tr.GetObject(layout.BlockTableRecordId, OpenMode.ForWrite);
				Add(tr, space, new Line(new Point3d(10, 10, 0), new Point3d(100, 10, 0)) { Layer = "Кабели" });
				Add(tr, space, new Line(new Point3d(10, 20, 0), new Point3d(100, 20, 0)) { Layer = "Лотки" });
				Add(tr, space, new Circle(new Point3d(50, 50, 0), Vector3d.ZAxis, 10) { Layer = "Трубы" });
				Add(tr, space, Leader(name == "Layout1" ? "К1" : "К2", 120, 60));
				Add(tr, space, new MText { Location = new Point3d(200, 100, 0), Width = 150, Height = 60 });
			}
			tr.Commit();
		}
	}

	static void Add(Transaction tr, BlockTableRecord space, Entity entity)
	{
		space.AppendEntity(entity);
		tr.AddNewlyCreatedDBObject(entity, true);
	}

	static MLeader Leader(string code, double x, double y)
	{
		var leader = new MLeader { MText = new MText { Contents = code, Location = new Point3d(x, y, 0), Width = 20, Height = 5 } };
		leader.AddLeaderLine(new Point3d(x - 20, y - 20, 0));
		return leader;
	}
}
