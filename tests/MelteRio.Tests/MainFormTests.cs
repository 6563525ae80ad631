/*
 * Opens the main form, checks that its list holds the three panel titles, shows the print panel
 * and checks that closing the form saves that panel's recent file.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MelteRio.Tests
{
	public class MainFormTests
	{
		[Fact]
		public void ListsThePanelsByTitleShowsTheChosenOneAndSavesItsSettingsOnClose()
		{
			Drawing.Open();
			// The file is deleted first so that the final File.Exists proves that closing the form
			// wrote it.
			File.Delete(PrintMultiLayerImagesModel.RecentFilePath);
			using (var form = new MainForm.MainForm())
			{
				var list = form.Controls.OfType<ListBox>().Single();
				Assert.Equal(new[] { "Заполнение обозначений кабелей через мультивыноски", "Послойная печать файла", "Случайная раскраска" },
					list.Items.Cast<string>().OrderBy(t => t));

				form.Show();
				list.SelectedItem = "Послойная печать файла";
				Assert.IsType<ViewPrintMultiLayerImages>(form.Controls.OfType<Panel>().Single().Controls[0]);
				form.Close();
			}
			Assert.True(File.Exists(PrintMultiLayerImagesModel.RecentFilePath));
		}
	}
}
