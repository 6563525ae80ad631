/*
 * Lets the user pick an Excel file, previews its notation and description rows in a virtual-mode
 * grid, chooses filling in model space on a frame layer and/or in all layouts, and calls the
 * model's Do once checks pass. The model holds all state: each handler changes it and calls
 * Rebuild, which copies model values back into the controls. Options are restored per AutoCAD
 * drawing from RecentFiles in the constructor and stored again by SaveSettings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

using MelteRio.Services;
using MelteRio.Settings_Basic;
using MelteRio.UI;

namespace MelteRio
{
	/// <summary>Контрол заполнения обозначений кабелей через мультивыноски</summary>
	[MainForm.MainPanel("Заполнение обозначений кабелей через мультивыноски")]
	public partial class ViewLegendByMultiLeaders : UserControl, MainForm.IMainPanel
	{
		private readonly ModelLegendByMultiLeaders model;
        private readonly SettingsLegendByMultiLeaders settings = Settings<SettingsLegendByMultiLeaders>.Instance;
        /// <summary>
        /// True while Rebuild writes to the controls. Setting chbInModel.Checked there raises
        /// CheckedChanged, and without this guard the handler would flip model.InModel back.
        /// </summary>
        private bool updating = false;

        /// <summary>Конструктор</summary>
		public ViewLegendByMultiLeaders()
		{
			InitializeComponent();

			try
			{
                model = new ModelLegendByMultiLeaders();

				// An empty handler stops the grid from showing its default error dialog when a
				// cell value cannot be displayed.
				dgvExcelContent.DataError += (s, e) => { };

                // The drawing is opened before Layers is read, and settings are loaded before
                // Rebuild so the controls show the restored values.
                model.OpenAutoCADFile();

                cbPageLayer.Items.AddRange(model.Layers.ToArray());

                LoadSettings();

                Rebuild();
			}
			catch (Exception exc) { MessageService.Error(exc); }
		}

		/// <summary>Настроить контрол по сохранённым в файле настроек параметрам</summary>
		private void LoadSettings()
		{
            try
            {
                // The first entry whose AutoCAD path matches the active drawing is applied. Its
                // Excel file is reopened only if it still exists, but its options are restored
                // either way.
                foreach (var fi in settings.RecentFiles)
                {
                    if (fi.AutocadFilePath == Application.DocumentManager.MdiActiveDocument.Name)
                    {
                        if (File.Exists(fi.ExcelFilePath)) model.OpenExcelFile(fi.ExcelFilePath);

                        model.InLayouts = fi.InLayouts;
                        model.InModel = fi.InModel;
                        model.PageLayer = fi.PageLayer;

                        break;
                    }
                }
            }
            catch (Exception exc) { MessageService.Error(exc); }
        }

		private void Rebuild()
		{
			updating = true;

			try
			{
				#region Файл EXCEL

				// выбранный файл
				if (File.Exists(model.ExcelFileName))
				{
					lbExcelFileName.Text = Path.GetFileNameWithoutExtension(model.ExcelFileName);
					toolTip.SetToolTip(lbExcelFileName, model.ExcelFileName);

					// если число строк в файле отличается от числа строк в таблице - нужно перестроить таблицу
					if (dgvExcelContent.RowCount != model.DataTable.Count) dgvExcelContent.RowCount = model.DataTable.Count;
		
					// Invalidate makes the virtual-mode grid request the visible cells again
					// through CellValueNeeded, so a new file with the same row count still shows
					// its own content.
					dgvExcelContent.Invalidate();
					dgvExcelContent.Visible = true;

					SetAutoHeight(dgvExcelContent);
				}
				else // или не выбран и не открывается 
				{
					lbExcelFileName.Text = "Не загружен";
					toolTip.SetToolTip(lbExcelFileName, null);

					dgvExcelContent.Visible = false;
				}

				#endregion

				chbInModel.Checked = model.InModel;

				lbPageLayer.Visible = cbPageLayer.Visible = model.InModel;
				cbPageLayer.Text = model.PageLayer;

				chbInLayouts.Checked = model.InLayouts;
			}
			catch (Exception) { }
			finally
			{
				// Any error while rebuilding is ignored, but the flag is always reset so later
				// user edits reach the handlers again.
				updating = false;
			}
		}


		private void btOpenExcel_Click(object sender, EventArgs e)
		{
			OpenExcel();
		}

		private void lbExcelFileName_Click(object sender, EventArgs e)
		{
			OpenExcel();
		}

		private void OpenExcel()
		{
			try
			{
				var fm = new FileManager(new ExcelDocumentInfo());
				var files = fm.GetOpeningFilePathsByDialog();

				if (files != null)
				{
					// Only the first chosen path is used; a null result opens nothing.
					var file = files[0];
					OpenExcelFile(file);
				}
			}
			catch (Exception exc) { MessageService.Error(exc); }
		}

		private void OpenExcelFile(string fileName)
		{
			try
			{
				model.OpenExcelFile(fileName);
				Rebuild();
			}
			catch (Exception exc) { MessageService.Error(exc); }
		}

		private void chbInModel_CheckedChanged(object sender, EventArgs e)
		{
			if (updating) return;

			try
			{
				// The value is toggled instead of read from Checked; this relies on Rebuild
				// keeping the box equal to the model.
				model.InModel = !model.InModel;

				Rebuild();
			}
			catch (Exception exc) { MessageService.Error(exc); }
		}

		private void cbPageLayer_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (updating) return;

			try
			{
				model.PageLayer = cbPageLayer.Text;

				Rebuild();
			}
			catch (Exception exc) { MessageService.Error(exc); }
		}

		private void chbInLayouts_CheckedChanged(object sender, EventArgs e)
		{
			if (updating) return;

			try
			{
				model.InLayouts = !model.InLayouts;

				Rebuild();
			}
			catch (Exception exc) { MessageService.Error(exc); }
		}

		private void btOk_Click(object sender, EventArgs e)
		{
			try
			{
				// Checks run in order: rows are loaded, a frame layer is set when filling in model
				// space, and at least one target is chosen. The first failure shows a message and
				// stops.
				if (!model.DataTable.Any()) { MessageService.Error("Убедитесь, что файл или лист EXCEL выбран и повторите попытку"); return; }
				if (model.InModel && model.PageLayer.IsEmpty()) { MessageService.Error("Убедитесь, что заполнили поле \"Слой рамок\" и повторите попытку"); return; }
				if (!model.InModel && !model.InLayouts) { MessageService.Error("Не выбрано ни заполнение в модели, ни заполнение в листах. Продолжение невозможно"); return; }

				model.Do();
			}
			catch (Exception exc) { MessageService.Error(exc); }
		}

		private void dgvExcelContent_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			try
			{
				if (e.RowIndex > model.DataTable.Count - 1) return;

				var dataRow = model.DataTable[e.RowIndex];
				var column = dgvExcelContent.Columns[e.ColumnIndex];

				if (column == colNotation) e.Value = dataRow.Notation;
				if (column == colDescription) e.Value = dataRow.Description;
			}
			catch (Exception exc) { MessageService.Error(exc); }
		}

		/// <summary>Сделать указанную таблицу такой высоты, чтобы вместить все её строки</summary>
		private void SetAutoHeight(DataGridView dgv)
		{
			// With ten visible rows of 22 pixels and a 25-pixel header, the height is 220 + 25 + 3
			// = 248, which is kept; twelve rows give 292, which is cut to the 250 maximum.
			int height = dgv.Rows.GetRowsHeight(DataGridViewElementStates.Visible) + dgv.ColumnHeadersHeight + 3;

			if (dgv.MaximumSize.Height > 0)
			{
				dgv.Height = Math.Min(height, dgv.MaximumSize.Height);
			}
			else
			{
				dgv.Height = height;
			}
		}

		/// <summary>Сохранить настройки контрола</summary>
		public void SaveSettings()
		{
			try
			{
                // The record is keyed by the active drawing's path, and nothing is stored if that
                // path is not an existing file.
                var file = new LegendByMultiLeadersFile
                {
					AutocadFilePath = Application.DocumentManager.MdiActiveDocument.Name,
					ExcelFilePath = model.ExcelFileName,

					InModel = model.InModel,
					PageLayer = model.PageLayer,

					InLayouts = model.InLayouts
				};

				// если файл автокада был сохранён
				if (!File.Exists(file.AutocadFilePath)) return;

				// то сохранить его в избранные
				if (settings.RecentFiles.Contains(file)) settings.RecentFiles.Remove(file);
				// An equal entry is removed first, so the record appears only once, at the end.
				// The list is then trimmed from index 0 down to 500 entries, which drops the
				// oldest.
				settings.RecentFiles.Add(file);

				// ограничиваем список самых последних файлов определённым числом
				while (settings.RecentFiles.Count > 500) settings.RecentFiles.RemoveAt(0);

				Settings<SettingsLegendByMultiLeaders>.Save();
			}
			catch (Exception exc) { MessageService.Error(exc); }
		}
	}
}
