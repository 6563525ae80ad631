/*
 * Shows a grid of print entries, each a layout and a layer, lets the user tick which of them to
 * print and choose an output folder, then runs the print through the model. The constructor
 * creates the model, loads its saved data if a recent file exists, and fills the view with
 * Rebuild. The grid runs in virtual mode and stores no values. Its cell events read
 * model.AllPrints and model.Data.NoPrints each time a cell is drawn, and a click on the tick
 * column changes NoPrints and repaints. Every handler catches its own exceptions and shows them
 * through Error.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using MelteRio.Controls;
using MelteRio.MainForm;
using MelteRio.Services;
using MelteRio.UI;

namespace MelteRio
{
    /// <summary>
    /// Послойная печать в листах файла
    /// </summary>
    [MainPanel("Послойная печать файла")]
    public partial class ViewPrintMultiLayerImages : UserControl, IMainPanel
    {
        /// <summary>
        /// Shared by all handlers; an entry counts as selected unless an equal entry is in
        /// Data.NoPrints, so the tick state lives only there.
        /// </summary>
        readonly PrintMultiLayerImagesModel model;

        /// <summary>
        /// Послойная печать в листах файла
        /// </summary>
        public ViewPrintMultiLayerImages()
        {
            try
            {
                InitializeComponent();

                model = new PrintMultiLayerImagesModel();
                // Without a recent file the model keeps the data its own constructor set up.
                if (File.Exists(PrintMultiLayerImagesModel.RecentFilePath)) 
                    model.Data = new XMLSerializer().Load<PrintMultiLayerImagesModel.PrintMultiLayerImagesData>(PrintMultiLayerImagesModel.RecentFilePath);

                Rebuild();
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }

        bool updating;
        void Rebuild()
        {
            // Guards against re-entry if a grid event fires while the view is refreshing; the
            // finally block of the call that set the flag clears it, even after an error.
            if (updating) return;
            updating = true;
            try
            {
                tbPrintDirectory.Text = model.Data.PrintDirectory;
                // Publishing is possible only when there is at least one entry.
                btOk.Enabled = model.AllPrints.Any();

                // Resizing only when the count differs; dropping to zero first discards the old
                // virtual rows before the new count is set.
                if (dgvPrints.RowCount != model.AllPrints.Count)
                {
                    dgvPrints.RowCount = 0;
                    dgvPrints.RowCount = model.AllPrints.Count;
                }

                // Repaint forces CellValueNeeded and CellFormatting to read the model again, which
                // is what shows a toggled tick when the row count stays the same.
                dgvPrints.Invalidate();
            }
            catch (Exception ex)
            {
                Error(ex);
            }
            finally
            {
                updating = false;
            }
        }

        void btPrintDirectoryOpen_Click(object sender, EventArgs e)
        {
            try
            {
                var dialog = new OpenFolderDialog();
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Cancelling the dialog leaves the directory and the view unchanged.
                    model.Data.PrintDirectory = dialog.Folder;
                    Rebuild();
                }
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }
        void btOk_Click(object sender, EventArgs e)
        {
            try
            {
                model.Print();

                // Only Yes opens the folder; No and Cancel just close the question.
                if (MessageService.Question("Готово!\n\nОткрыть папку с распечатанными файлами?", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                    Process.Start(model.Data.PrintDirectory);
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }

        void Error(Exception ex)
        {
            ex.HelpLink = null;
            MessageService.Error(ex);
        }

        public void SaveSettings()
        {
            try
            {
                // A failed save is reported to the user rather than rethrown to the caller.
                model.SaveRecent();
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }

        void dgvPrints_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                var index = e.RowIndex;
                // Rows past the end of the list get no value, for example while the row count lags
                // behind a shorter list.
                if (index > model.AllPrints.Count - 1) return;

                var print = model.AllPrints[e.RowIndex];
                var column = ((DataGridView)sender).Columns[e.ColumnIndex];

                // Equality goes through the entry's Equals, so a loaded NoPrints item matches a
                // current entry only if Equals says so.
                if (column == colIsPrint) e.Value = !model.Data.NoPrints.Any(noPrint => noPrint.Equals(print));
                if (column == colLayout) e.Value = print.LayoutName;
                if (column == colLayer) e.Value = print.LayerDescription;
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }
        void dgvPrints_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                var index = e.RowIndex;
                if (index < 0 || index > model.AllPrints.Count - 1) return;

                var print = model.AllPrints[e.RowIndex];
                var column = ((DataGridView)sender).Columns[e.ColumnIndex];

                if (column == colIsPrint)
                {
                    // Toggles exclusion: every equal entry is removed, so duplicates are cleared
                    // together, otherwise exactly one is added.
                    if (model.Data.NoPrints.Any(noPrint => noPrint.Equals(print)))
                        model.Data.NoPrints.RemoveAll(noPrint => noPrint.Equals(print));
                    else
                        model.Data.NoPrints.Add(print);
                }

                // Clicks on the other columns also end here and only refresh the view.
                Rebuild();
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }
        void dgvPrints_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                var index = e.RowIndex;
                // Header cells are formatted with row index -1 and keep their own colours.
                if (index < 0 || index > model.AllPrints.Count - 1) return;

                var print = model.AllPrints[e.RowIndex];
                // Excluded rows are drawn gray and selected rows white, matching the tick column.
                e.CellStyle.ForeColor = model.Data.NoPrints.Any(noPrint => noPrint.Equals(print)) ? Color.Gray : Color.White;
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }
    }
}
