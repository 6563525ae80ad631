/*
 * Checks ModelSetRandomColors and its panel. Selection counts the drawing's objects, SetColors
 * splits them among the colours by percent, and the panel saves the colours and percents both for
 * the drawing and to a scheme file. Colours are compared as RGB or ARGB integers.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using MelteRio.Services;
using Xunit;
using Line = Autodesk.AutoCAD.DatabaseServices.Line;

namespace MelteRio.Tests
{
	public class RandomColorsTests
	{
		[Fact]
		public void ColoursEachColoursShareOfTheSelectedObjects()
		{
			Drawing.Open();
			var ids = Enumerable.Range(0, 10).Select(i => Drawing.Add(new Line(new Point3d(i, 0, 0), new Point3d(i, 1, 0)))).ToList();
			var model = new ModelSetRandomColors();
			model.Colors.AddRange(new[] { Color.FromArgb(255, 10, 20), Color.FromArgb(0, 40, 200) });
			model.Percents.AddRange(new[] { 30.0, 70.0 });

			Assert.Equal("Выбрано объектов: 10", model.SelectObjects());
			Assert.Equal(10, model.AllCount);
			model.SetColors();

			var colors = ids.Select(id => Drawing.Get<Entity>(id).Color).Select(c => (c.Red, c.Green, c.Blue)).ToList();
			// 30% of 10 objects gives 3, and 70% gives 7.
			Assert.Equal(3, colors.Count(c => c == (255, 10, 20)));
			Assert.Equal(7, colors.Count(c => c == (0, 40, 200)));
		}

		[Fact]
		public void AnEmptySelectionKeepsNoObjects()
		{
			Drawing.Open();
			Drawing.Add(new Line(Point3d.Origin, new Point3d(1, 1, 0)));
			var model = new ModelSetRandomColors();
			model.SelectObjects();

			// In a new, empty drawing the earlier selection from the first drawing is not kept, so
			// the count drops to 0.
			Drawing.Open();
			Assert.Equal("Объекты не выбраны", model.SelectObjects());
			Assert.Equal(0, model.AllCount);
		}

		[Fact]
		public void PanelGetsItsDrawingsColoursBackAndWritesASchemeFile()
		{
			Drawing.Open();
			var colors = new[] { Color.FromArgb(1, 2, 3).ToArgb(), Color.FromArgb(200, 100, 50).ToArgb(), Color.FromArgb(9, 9, 9).ToArgb() };
			var scheme = Path.Combine(Drawing.Folder, "scheme.xml");
			using (var panel = new ViewSetRandomColors())
			{
				var model = Drawing.Field<ModelSetRandomColors>(panel, "model");
				model.Colors.Clear();
				model.Colors.AddRange(colors.Select(Color.FromArgb));
				model.Percents.Clear();
				model.Percents.AddRange(new[] { 10.0, 20.0, 70.0 });
				panel.SaveSettings();
				panel.SaveFile(scheme);
			}

			using (var panel = new ViewSetRandomColors())
			{
				var model = Drawing.Field<ModelSetRandomColors>(panel, "model");
				Assert.Equal(colors, model.Colors.Select(c => c.ToArgb()));
				Assert.Equal(new[] { 10.0, 20.0, 70.0 }, model.Percents);
			}
			var file = new XMLSerializer().Load<SetRandomColorsFile>(scheme);
			Assert.Equal(colors, file.Colors);
			// The file keeps colours as ARGB integers, and its percent list is named Persents.
			Assert.Equal(new[] { 10.0, 20.0, 70.0 }, file.Persents);
		}
	}
}
