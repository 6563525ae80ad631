/*
 * Fills MText boxes with the table rows whose codes appear in nearby multileaders, then checks the
 * resulting contents. Model supplies four rows, К1 to К4, with Order 1 to 4. InModel with
 * PageLayer treats closed polylines on that layer as sheets. InLayouts treats each paper layout as
 * one sheet. Every box starts as "старое", so an unchanged box shows that it was skipped. The
 * panel test checks that the chosen options are saved against the drawing's file path.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using MelteRio.Settings_Basic;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace MelteRio.Tests
{
	public class LegendTests
	{
		private static ModelLegendByMultiLeaders Model()
		{
			var model = new ModelLegendByMultiLeaders();
			model.OpenAutoCADFile();
			string[] codes = { "К1", "К2", "К3", "К4" };
			for (int i = 0; i < codes.Length; i++)
				model.DataTable.Add(new ModelLegendByMultiLeaders.DataRow { Notation = codes[i], Description = "Кабель " + (i + 1), Order = i + 1 });
			return model;
		}

		private static MLeader Leader(string code, double x, double y)
		{
			var leader = new MLeader { MText = new MText { Contents = code, Location = new Point3d(x, y, 0), Width = 20, Height = 5 } };
			leader.AddLeaderLine(new Point3d(x - 10, y - 10, 0));
			return leader;
		}

		/// <summary>
		/// Every box starts with the text "старое", so a box that keeps it was not written to.
		/// </summary>
		private static ObjectId Box(double x, double y, string layout = "Model", ColumnType columns = ColumnType.NoColumns) =>
			Drawing.Add(new MText { Location = new Point3d(x, y, 0), Width = 100, Height = 50, Contents = "старое", ColumnType = columns }, layout);

		private static string Text(ObjectId id) => Drawing.Get<MText>(id).Contents;

		[Fact]
		public void FillsEachFrameBoxWithItsLeadersRowsInSheetOrder()
		{
			Drawing.Open();
			Drawing.AddLayer("Рамки");
			Drawing.Add(Drawing.Rectangle(0, 0, 420, 297, "Рамки"));
			// This frame nearly overlaps the first one, and the box lies in both. The expected
			// text still lists each code once.
			Drawing.Add(Drawing.Rectangle(0.5, 0.5, 420, 297, "Рамки"));
			Drawing.Add(Drawing.Rectangle(500, 0, 420, 297, "Рамки"));
			// This frame is on layer "0", not PageLayer, so its box must stay unchanged even
			// though a К2 leader sits inside it.
			Drawing.Add(Drawing.Rectangle(1000, 0, 420, 297));
			foreach (var (code, x) in new[] { ("К3", 50), ("К1", 100), ("К3", 150), ("К9", 200) })
				Drawing.Add(Leader(code, x, 250));
			Drawing.Add(Leader("К2", 1100, 250));
			var box = Box(250, 150);
			var columned = Box(250, 80, columns: ColumnType.StaticColumns);
			var emptyFrameBox = Box(750, 150);
			var outside = Box(2000, 2000);
			var otherLayerFrameBox = Box(1200, 150);

			var model = Model();
			model.InModel = true;
			model.PageLayer = "Рамки";
			model.Do();

			// "\\P" is the MText paragraph break. К9 has no row and is dropped, and К3 appears
			// once despite two leaders. К1 comes first although a К3 leader lies further left,
			// matching the row order.
			Assert.Equal("К1. Кабель 1\\PК3. Кабель 3", Text(box));
			// A frame with no leaders still gets its box written, here to an empty string.
			Assert.Equal("", Text(emptyFrameBox));
			Assert.Equal("старое", Text(columned));
			Assert.Equal("старое", Text(outside));
			Assert.Equal("старое", Text(otherLayerFrameBox));
		}

		[Fact]
		public void FillsEachLayoutBoxWithItsOwnLayoutsRows()
		{
			Drawing.Open();
			Drawing.AddLayer("Рамки");
			Drawing.Add(Drawing.Rectangle(0, 0, 420, 297, "Рамки"));
			Drawing.Add(Leader("К1", 100, 250));
			var modelBox = Box(250, 150);
			Drawing.Add(Leader("К4", 100, 250), "Layout1");
			Drawing.Add(Leader("К2", 100, 200), "Layout1");
			var box1 = Box(250, 150, "Layout1");
			Drawing.Add(Leader("К3", 100, 250), "Лист2");
			var box2 = Box(250, 150, "Лист2");

			var model = Model();
			model.InLayouts = true;
			model.Do();

			// Layout1 has no frame, yet its box is filled with that layout's rows only, in row
			// order (К2 before К4).
			Assert.Equal("К2. Кабель 2\\PК4. Кабель 4", Text(box1));
			Assert.Equal("К3. Кабель 3", Text(box2));
			// Only InLayouts is set, so the model-space box is not touched.
			Assert.Equal("старое", Text(modelBox));
		}

		[Fact]
		public void PanelRestoresTheChoicesSavedForTheSameDrawingOnly()
		{
			var drawing = Drawing.Open();
			Drawing.AddLayer("Рамки");
			using (var panel = new ViewLegendByMultiLeaders())
			{
				((CheckBox)panel.Controls.Find("chbInModel", true)[0]).Checked = true;
				((ComboBox)panel.Controls.Find("cbPageLayer", true)[0]).SelectedItem = "Рамки";
				// SaveSettings stores the choices under the active drawing's file name, which is
				// what the next assertion reads back.
				panel.SaveSettings();
			}
			var saved = Settings<SettingsLegendByMultiLeaders>.Instance.RecentFiles.Last();
			Assert.Equal(drawing.Name, saved.AutocadFilePath);

			using (var panel = new ViewLegendByMultiLeaders())
			{
				Assert.True(((CheckBox)panel.Controls.Find("chbInModel", true)[0]).Checked);
				Assert.Equal("Рамки", panel.Controls.Find("cbPageLayer", true)[0].Text);
			}

			// A new drawing has another path, so the panel must fall back to its default unticked
			// state.
			Drawing.Open();
			using (var panel = new ViewLegendByMultiLeaders())
				Assert.False(((CheckBox)panel.Controls.Find("chbInModel", true)[0]).Checked);
		}
	}
}
