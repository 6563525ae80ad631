/*
 * Builds text legends in an AutoCAD drawing from a two-column Excel sheet. OpenExcelFile loads
 * notation and description rows into DataTable, and OpenAutoCADFile lists the active drawing's
 * layer names into Layers. Do then splits each selected layout into ChangeSet regions: in model
 * space there is one region per polyline on PageLayer, and in a paper layout one region covers
 * everything. Multileaders whose text matches a notation add that row to each region enclosing
 * them. Every single-column MText inside a region then gets that region's rows as its new
 * contents, so DataTable, PageLayer, InModel and InLayouts are set before Do runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using System.Data;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using AcadApp = Autodesk.AutoCAD.ApplicationServices;
using Excel = Microsoft.Office.Interop.Excel;
using MelteRio.Services;
using Autodesk.AutoCAD.Geometry;

namespace MelteRio
{
    public sealed class ModelLegendByMultiLeaders
    {
        /// <summary>
        /// Set before the workbook is opened, so it holds the last requested path even if opening
        /// fails.
        /// </summary>
        public string ExcelFileName { get; private set; }
        /// <summary>
        /// Rows in sheet order; Do matches multileader text against Notation and takes the first
        /// matching row.
        /// </summary>
        public List<DataRow> DataTable { get; } = new List<DataRow>();
        public List<string> Layers { get; } = new List<string>();
        /// <summary>
        /// When InModel and InLayouts are both false, Do skips every layout and commits an empty
        /// transaction.
        /// </summary>
        public bool InModel { get; set; }
        /// <summary>
        /// Do calls Equals on this value for each polyline in model space, so it needs a value
        /// whenever InModel is set; the comparison is exact and case-sensitive.
        /// </summary>
        public string PageLayer { get; set; }
        public bool InLayouts { get; set; }

        public void OpenAutoCADFile()
        {
            // Cleared first so a repeated call replaces the list rather than appending to it.
            Layers.Clear();

            var doc = AcadApp.Core.Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            // The transaction is aborted after reading, so opening the table for write leaves the
            // drawing unchanged.
            using (var tr = db.TransactionManager.StartTransaction())
            using (var lt = tr.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable)
            {
                foreach (var id in lt)
                {
                    var ltr = tr.GetObject(id, OpenMode.ForRead) as LayerTableRecord;
                    Layers.Add(ltr.Name);
                }
                tr.Abort();
            }
        }
        public void OpenExcelFile(String filePath)
        {
            Excel.Application excel = null;
            Excel.Workbook book = null;
            DataTable.Clear();
            ExcelFileName = filePath;

            try
            {
                int i = 1;
                // Starts a separate Excel instance through COM from its class id; the finally
                // block closes it even when reading throws.
                excel = (Excel.Application) Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                book = excel.Workbooks.Open(filePath);
                var sheet = (Excel.Worksheet)book.Sheets[1];

                // Scans down from row 1 with no header skip, so row i gets Order i. The scan stops
                // at the first row where both cells are empty, which means a blank row ends the
                // list even if more data follows. A row with only one cell filled is still kept.
                while(true)
                {
                    // An empty cell's Value2 is null, and the ?. operator leaves notation null;
                    // numeric cells become their string form.
                    var notation = ((Excel.Range)sheet.Cells[i, 1]).Value2?.ToString() as string;
                    var description = ((Excel.Range)sheet.Cells[i, 2]).Value2?.ToString() as string;
                    if (StringMethods.IsEmpty(notation) && StringMethods.IsEmpty(description))
                    {
                        break;
                    }
                    DataTable.Add(new DataRow()
                    {
                        Notation = notation,
                        Description = description,
                        Order = i,
                    });
                    i++;
                }
            }
            finally
            {
                // Closes without saving, then quits Excel.
                book?.Close(false);
                excel?.Quit();
            }

        }
        /// <summary>
        /// Everything runs in one transaction committed at the end, so all MText edits are written
        /// together.
        /// </summary>
        public void Do()
        {
            var doc = AcadApp.Core.Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            using (var layouts = tr.GetObject(db.LayoutDictionaryId, OpenMode.ForRead) as DBDictionary)
            {
                foreach (var e in layouts)
                {
                    // Erased layouts are not opened, and the last argument forces the open even
                    // when the layout is on a locked layer.
                    var layout = tr.GetObject(e.Value, OpenMode.ForRead, false, true) as Layout;
                    if (!InModel && layout.ModelType)
                    {
                        // skip model
                        continue;
                    }
                    if (!InLayouts && !layout.ModelType)
                    {
                        // skip layouts
                        continue;
                    }

                    // Regions belong to one layout, so rows found in one layout never fill MText
                    // in another.
                    var changes = new List<ChangeSet>();
                    if (layout.ModelType)
                    {
                        using (var space = tr.GetObject(layout.BlockTableRecordId, OpenMode.ForRead) as BlockTableRecord)
                        {
                            foreach (ObjectId id in space)
                            {
                                using (var entity = tr.GetObject(id, OpenMode.ForRead))
                                {
                                    // Any polyline on PageLayer counts as a page frame, whether it
                                    // is closed or not; only its bounding box is used.
                                    var page = entity as Polyline;
                                    if (page is null) continue;
                                    if (!PageLayer.Equals(page.Layer)) continue;

                                    var min = page.GeometricExtents.MinPoint;
                                    var max = page.GeometricExtents.MaxPoint;
                                    // The bounding box is cast to float; for example, min (0,0)
                                    // and max (420,297) give X 0, Y 0, Width 420 and Height 297.
                                    var rect = new System.Drawing.RectangleF()
                                    {
                                        X = (float)min.X,
                                        Y = (float)min.Y,
                                        Width = (float)max.X - (float)min.X,
                                        Height = (float)max.Y - (float)min.Y,
                                    };
                                    // A frame whose box matches an existing region within 1 unit
                                    // on each field is treated as a duplicate, so (0,0,420,297)
                                    // and (0.5,0.3,420.4,297) give a single region.
                                    if (!changes.Any(ch => ch.Contains(rect)))
                                    {
                                        changes.Add(new ChangeSet(rect));
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // An empty rectangle makes Contains(Extents3d) true for everything, so the
                        // whole paper layout becomes one region.
                        changes.Add(new ChangeSet(System.Drawing.RectangleF.Empty));
                    }

                    // This second pass over the same space is opened for write because the MText
                    // contents are changed later in this block.
                    using (var space = tr.GetObject(layout.BlockTableRecordId, OpenMode.ForWrite) as BlockTableRecord)
                    {
                        foreach (ObjectId id in space)
                        {
                            using (var entity = tr.GetObject(id, OpenMode.ForRead))
                            {
                                var mleader = entity as MLeader;
                                if (!(mleader is null))
                                {
                                    // Contents is the raw MText string, so formatting codes or
                                    // case differences prevent a match; with no match, row is null
                                    // and the leader adds nothing.
                                    var row = DataTable.FirstOrDefault(r => string.Equals(r.Notation, mleader.MText.Contents));
                                    foreach (var change in changes)
                                    {
                                        // A leader inside overlapping regions adds its row to each
                                        // of them, and the Rows check keeps a single copy when
                                        // several leaders share a notation.
                                        if (change.Contains(mleader.GeometricExtents))
                                        {
                                            if (row != null && !change.Rows.Contains(row))
                                            {
                                                change.Rows.Add(row);
                                            }
                                        }
                                    }
                                }
                                // Every single-column MText lying wholly inside a region becomes a
                                // target, whatever its current text.
                                var mtext = entity as MText;
                                if (!(mtext is null))
                                {
                                    if (mtext.ColumnType == ColumnType.NoColumns)
                                    {
                                        foreach (var change in changes)
                                        {
                                            if (change.Contains(mtext.GeometricExtents))
                                            {
                                                change.MTexts.Add(mtext.ObjectId);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Regions are written only after the scan, because rows and targets are
                        // collected in the same loop.
                        foreach (var ch in changes)
                        {
                            // Rows are sorted by sheet row, not by leader position; for example,
                            // rows 3 "B" and 1 "A" produce "A. …\PB. …".
                            var contents = ch.Rows
                                .OrderBy(r => r.Order)
                                .Select(r => $"{r.Notation}. {r.Description}")
                                .ToArray();
                            // \P is the MText paragraph break, so each row goes on its own line. A
                            // region with no matched rows still writes an empty string into its
                            // targets.
                            var s = String.Join("\\P", contents);
                            foreach (ObjectId id in ch.MTexts)
                            {
                                using (var entity = tr.GetObject(id, OpenMode.ForWrite))
                                {
                                    var mtext = entity as MText;
                                    if (!(mtext is null))
                                    {
                                        mtext.Contents = s;
                                    }
                                }
                            }
                        }
                    }
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// One sheet row; Order is its 1-based Excel row number.
        /// </summary>
        public class DataRow
        {
            public string Notation { get; set; }
            public string Description { get; set; }
            public int Order { get; set; }
        }

        /// <summary>
        /// One page region, holding the rows found by leaders inside it and the ids of the MText
        /// objects to overwrite.
        /// </summary>
        public class ChangeSet
        {
            public ChangeSet(System.Drawing.RectangleF page)
            {
                Page = page;
            }

            public List<DataRow> Rows { get; set; } = new List<DataRow>();
            public List<ObjectId> MTexts { get; set; } = new List<ObjectId>();
            public System.Drawing.RectangleF Page { get; }

            /// <summary>
            /// Compares two boxes with a tolerance of 1 drawing unit per field; this is used to
            /// merge duplicate page frames.
            /// </summary>
            public bool Contains(System.Drawing.RectangleF rect)
            {
                if (MathMethods.Abs(rect.X - Page.X) > 1f) return false;
                if (MathMethods.Abs(rect.Y - Page.Y) > 1f) return false;
                if (MathMethods.Abs(rect.Width - Page.Width) > 1f) return false;
                if (MathMethods.Abs(rect.Height - Page.Height) > 1f) return false;
                return true;
            }
            /// <summary>
            /// Both corners must lie inside Page. RectangleF.Contains includes the lower edges but
            /// excludes the upper ones, so an object ending exactly on a frame's right or top edge
            /// fails; Z is ignored.
            /// </summary>
            public bool Contains(Extents3d e)
            {
                // An empty Page marks a paper layout region, which accepts all extents.
                if (Page.IsEmpty) return true;
                var min = new System.Drawing.PointF((float)e.MinPoint.X, (float)e.MinPoint.Y);
                if (!Page.Contains(min)) return false;
                var max = new System.Drawing.PointF((float)e.MaxPoint.X, (float)e.MaxPoint.Y);
                if (!Page.Contains(max)) return false;
                return true;
            }
        }
    }
}
