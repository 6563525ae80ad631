/*
 * Prints every paper layout once for each non-empty layer description and checks the files and the
 * drawing state afterwards. The printed files, listing the layout name and then the entities
 * printed, show which layers were visible. Layers without a description, here "Рамка", get no file
 * of their own but appear in every print. Layer states, the current layer and the current layout
 * must all be back to their earlier values once printing is done.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace MelteRio.Tests
{
	public class PrintTests
	{
		private static string folder;

		/// <summary>Two paper layouts; "Архитектура" shared by two layers, "Окна" frozen and off and "Кабели" (of "Электрика/Связь") off beforehand.</summary>
		private static Database Sample()
		{
			var db = Drawing.Open().Database;
			Drawing.AddLayer("Стены", "Архитектура");
			Drawing.AddLayer("Окна", "Архитектура", frozen: true, off: true);
			Drawing.AddLayer("Кабели", "Электрика/Связь", off: true);
			db.Clayer = Drawing.AddLayer("Рамка");
			foreach (var layout in new[] { "Layout1", "Лист2" })
				foreach (var layer in new[] { "Стены", "Окна", "Кабели", "Рамка" })
					Drawing.Add(new Line(Point3d.Origin, new Point3d(1, 1, 0)) { Layer = layer }, layout);
			LayoutManager.Current.CurrentLayout = "Лист2";
			folder = Path.Combine(Drawing.Folder, Guid.NewGuid().ToString());
			return db;
		}

		private static LayerTableRecord Layer(Database db, string name)
		{
			using (var tr = db.TransactionManager.StartTransaction())
				return (LayerTableRecord)tr.GetObject(((LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead))[name], OpenMode.ForRead);
		}

		[Fact]
		public void PrintsEachLayoutOncePerDescriptionAndRestoresTheDrawing()
		{
			var db = Sample();
			var model = new PrintMultiLayerImagesModel();
			model.Data.PrintDirectory = folder;

			model.Print();

			// The "/" in "Электрика/Связь" becomes "_" in the file name, since a slash cannot
			// appear in a file name.
			Assert.Equal(new[] { "Layout1 • Архитектура", "Layout1 • Электрика_Связь", "Лист2 • Архитектура", "Лист2 • Электрика_Связь" },
				Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
			// "Окна" was frozen and off beforehand but is printed with "Стены" because both share
			// the description. "Кабели" is absent.
			Assert.Equal(new[] { "Layout1", "Line Стены", "Line Окна", "Line Рамка" }, File.ReadAllLines(Path.Combine(folder, "Layout1 • Архитектура")));
			// "Кабели" is printed although it was off beforehand.
			Assert.Equal(new[] { "Лист2", "Line Кабели", "Line Рамка" }, File.ReadAllLines(Path.Combine(folder, "Лист2 • Электрика_Связь")));

			Assert.Equal("Лист2", LayoutManager.Current.CurrentLayout);
			Assert.Equal("Рамка", Application.GetSystemVariable("clayer"));
			Assert.Equal(new[] { false, true, false }, new[] { "Стены", "Окна", "Кабели" }.Select(n => Layer(db, n).IsFrozen));
			// Only "Окна" ends frozen, and "Окна" and "Кабели" end off, exactly as Sample set
			// them.
			Assert.Equal(new[] { false, true, true }, new[] { "Стены", "Окна", "Кабели" }.Select(n => Layer(db, n).IsOff));
		}

		[Fact]
		public void SkipsUntickedPairsAndPanelGetsFolderAndUntickedPairsBack()
		{
			Sample();
			var model = new PrintMultiLayerImagesModel();
			model.Data.PrintDirectory = folder;
			// One layout–description pair is excluded, so three of the four files remain.
			model.Data.NoPrints.Add(new Print { LayoutName = "Лист2", LayerDescription = "Архитектура" });

			model.Print();
			model.SaveRecent();

			Assert.Equal(3, Directory.GetFiles(folder).Length);
			Assert.False(File.Exists(Path.Combine(folder, "Лист2 • Архитектура")));
			using (var panel = new ViewPrintMultiLayerImages())
			{
				var data = Drawing.Field<PrintMultiLayerImagesModel>(panel, "model").Data;
				Assert.Equal(folder, panel.Controls.Find("tbPrintDirectory", true)[0].Text);
				// SaveRecent persists the folder and the excluded pairs, and a new panel's model
				// reads them back.
				Assert.Equal(model.Data.NoPrints, data.NoPrints);
			}
		}
	}
}
