// Stand-in for AutoCAD's application, documents, editor, commands, colours and plotting
// (Autodesk.AutoCAD.ApplicationServices, .Core, .EditorInput, .Runtime, .Colors, .PlottingServices).
// A document is an in-memory drawing named by its file's path; the user's pick of objects is every
// entity of the current layout; a plot to file writes a plain-text sheet of what the layout shows.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
	public class Document
	{
		internal Document(string name)
		{
			Name = name;
			Database = new Database();
			Editor = new EditorInput.Editor(Database);
		}
		public string Name { get; }
		public Database Database { get; }
		public EditorInput.Editor Editor { get; }
		public TransactionManager TransactionManager => Database.TransactionManager;
	}

	public class DocumentCollection
	{
		public Document MdiActiveDocument { get; set; }

		/// <summary>Opens a new empty drawing under the file's name and makes it active; the file is not read.</summary>
		public Document Open(string fileName) => MdiActiveDocument = new Document(fileName);
	}

	public static class Application
	{
		public static DialogResult ShowModalDialog(Form formToShow) => formToShow.ShowDialog();
	}
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
	public static class Application
	{
		public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

		/// <summary>Knows "clayer", the name of the active drawing's current layer.</summary>
		public static object GetSystemVariable(string name)
		{
			if (!name.Equals("clayer", StringComparison.OrdinalIgnoreCase)) return null;
			var db = DocumentManager.MdiActiveDocument.Database;
			return ((LayerTableRecord)db.Objects[db.Clayer]).Name;
		}
	}
}

namespace Autodesk.AutoCAD.EditorInput
{
	public enum PromptStatus { None = 5000, Error = -5001, Cancel = -5002, OK = 5100 }

	public class SelectionSet
	{
		private readonly ObjectId[] ids;
		internal SelectionSet(ObjectId[] ids) { this.ids = ids; }
		public int Count => ids.Length;
		public ObjectId[] GetObjectIds() => ids.ToArray();
	}

	public class PromptSelectionResult
	{
		internal PromptSelectionResult(PromptStatus status, SelectionSet value) { Status = status; Value = value; }
		public PromptStatus Status { get; }
		public SelectionSet Value { get; }
	}

	public class Editor
	{
		private readonly Database database;
		internal Editor(Database database) { this.database = database; }

		/// <summary>Stands for the user's pick: every entity of the current layout, or Error when it has none.</summary>
		public PromptSelectionResult GetSelection()
		{
			var layout = (Layout)database.Objects[database.CurrentLayoutId];
			var ids = database.Objects[layout.BlockTableRecordId].Owned.ToArray();
			return ids.Any() ? new PromptSelectionResult(PromptStatus.OK, new SelectionSet(ids)) : new PromptSelectionResult(PromptStatus.Error, null);
		}

		public void Regen() { }
	}
}

namespace Autodesk.AutoCAD.Runtime
{
	[AttributeUsage(AttributeTargets.Method)]
	public class CommandMethodAttribute : Attribute
	{
		public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
		public string GlobalName { get; }
	}
}

namespace Autodesk.AutoCAD.Colors
{
	public class Color
	{
		private Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }
		public static Color FromRgb(byte red, byte green, byte blue) => new Color(red, green, blue);
		public byte Red { get; }
		public byte Green { get; }
		public byte Blue { get; }
	}
}

namespace Autodesk.AutoCAD.PlottingServices
{
	public enum ProcessPlotState { NotPlotting, ForegroundPlotting, BackgroundPlotting }

	public class PlotInfo
	{
		public ObjectId Layout { get; set; }
	}

	public class PlotInfoValidator
	{
		public void Validate(PlotInfo info)
		{
			var db = ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
			if (!(db.Objects.TryGetValue(info.Layout, out var layout) && layout is Layout)) throw new Exception("eInvalidInput");
		}
	}

	public class PlotPageInfo { }

	public static class PlotFactory
	{
		internal static int Plotting;
		public static ProcessPlotState ProcessPlotState => Plotting > 0 ? ProcessPlotState.ForegroundPlotting : ProcessPlotState.NotPlotting;
		public static PlotEngine CreatePublishEngine() => new PlotEngine();
	}

	/// <summary>
	/// Plots to file as the stand-in's driver: a text sheet at the exact file name, with the layout's name
	/// and then one line (type and layer) per entity of the layout whose layer is neither frozen nor off.
	/// </summary>
	public class PlotEngine : IDisposable
	{
		private PlotInfo info;
		private string fileName;

		internal PlotEngine() { }

		public void BeginPlot(object plotProgress, object parameters) => PlotFactory.Plotting++;

		public void BeginDocument(PlotInfo plotInfo, string documentName, object parameters, int copies, bool plotToFile, string fileName)
		{
			info = plotInfo;
			this.fileName = plotToFile ? fileName : null;
		}

		public void BeginPage(PlotPageInfo pageInfo, PlotInfo plotInfo, bool lastPage, object parameters) => info = plotInfo;

		public void BeginGenerateGraphics(object parameters) { }

		public void EndGenerateGraphics(object parameters)
		{
			if (fileName == null) return;
			var db = ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
			var layout = (Layout)db.Objects[info.Layout];
			var hidden = db.Objects[db.LayerTableId].Owned.Select(id => (LayerTableRecord)db.Objects[id]).Where(l => l.IsFrozen || l.IsOff).Select(l => l.Name).ToList();
			var lines = db.Objects[layout.BlockTableRecordId].Owned.Select(id => (Entity)db.Objects[id])
				.Where(e => !hidden.Contains(e.Layer)).Select(e => e.GetType().Name + " " + e.Layer);
			File.WriteAllLines(fileName, new[] { layout.LayoutName }.Concat(lines));
		}

		public void EndPage(object parameters) { }
		public void EndDocument(object parameters) { }
		public void EndPlot(object parameters) => PlotFactory.Plotting--;
		public void Dispose() { }
	}
}
