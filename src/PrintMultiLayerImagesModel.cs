/*
 * Collects, from the active drawing's paper layouts, each distinct pair of layout name and
 * non-empty layer description, then plots every pair to a file with only the layers carrying that
 * description visible. Init records the current layer, the current layout and which layers are
 * frozen or off. Print walks AllPrints, skipping entries listed in Data.NoPrints, and for each one
 * switches layout, changes layer visibility, then plots. Restore uses Init's record to put the
 * layout, current layer and layer states back. SaveRecent writes Data to an XML file under local
 * application data.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.PlottingServices;
using MelteRio.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using plot = Autodesk.AutoCAD.PlottingServices;

namespace MelteRio
{
    /// <summary>
    /// すべての図面からレイヤー説明文が空ではないすべてのレイヤーを取り出して、
    /// 図面名とレイヤー名の組み合わせの一覧で、すべて印刷する。
    /// </summary>
    public class PrintMultiLayerImagesModel
    {
        /// <summary>
        /// Several layers may share one description, and together they form one entry, so one plot
        /// shows all of them.
        /// </summary>
        public List<Print> AllPrints { get; set; } = new();

        public PrintMultiLayerImagesData Data { get; set; } = new();

        /// <summary>
        /// Read by Restore to return to the layout and current layer that were active when Init
        /// ran.
        /// </summary>
        private string? selectedLayer;
        private string? selectedLayout;
        /// <summary>
        /// Layer names that were frozen or off at Init. Restore sets each layer's state by testing
        /// whether its name is in these lists.
        /// </summary>
        private List<string>? frozenLayers = new();
        private List<string>? hiddenLayers = new();

        public PrintMultiLayerImagesModel() => Init();

        public static string RecentFilePath => Path.Combine(localAppPath, recentFileName);

        public void Init()
        {
            AllPrints.Clear();
            var doc = Application.DocumentManager.MdiActiveDocument;
            // The system variable comes back as an object, so ToString gives the layer name, or
            // null when nothing is returned.
            selectedLayer = Application.GetSystemVariable("clayer")?.ToString();
            selectedLayout = LayoutManager.Current.CurrentLayout;
            var db = doc.Database;
            // Nothing is changed here even though the dictionary and table are opened for write,
            // and Abort at the end ends the transaction without keeping anything.
            using (var tr = db.TransactionManager.StartTransaction())
            using (var layouts = tr.GetObject(db.LayoutDictionaryId, OpenMode.ForWrite) as DBDictionary)
            using (var layerTable = tr.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable)
            {
                // Frozen and off names are collected inside the layout loop, so each name is
                // added once per paper layout; lookups only test membership, so repeats do not
                // change the result.
                foreach (var entry in layouts!)
                {
                    var layout = tr.GetObject(entry.Value, OpenMode.ForRead, false, true) as Layout;
                    // The model space layout is skipped, so only paper layouts give entries and
                    // feed the frozen and off lists.
                    if (layout!.ModelType) continue;
                    foreach (ObjectId layerId in layerTable!)
                    {
                        var layer = tr.GetObject(layerId, OpenMode.ForRead) as LayerTableRecord;
                        if (layer!.IsFrozen) frozenLayers!.Add(layer.Name);
                        if (layer.IsOff) hiddenLayers!.Add(layer.Name);
                        if (string.IsNullOrEmpty(layer.Description)) continue;
                        // For example, two paper layouts and three described layers using two
                        // distinct descriptions give four entries, because layers sharing a
                        // description on the same layout add only one.
                        if (AllPrints.Any(print => print.LayoutName == layout.LayoutName
                                                && print.LayerDescription == layer.Description)) continue;
                        AllPrints.Add(new Print
                        {
                            LayoutName = layout.LayoutName,
                            LayerDescription = layer.Description
                        });
                    }
                }
                tr.Abort();
            }
        }

        public class PrintMultiLayerImagesData
        {
            /// <summary>
            /// Defaults to the user's Personal folder until a caller sets another directory.
            /// </summary>
            public string PrintDirectory { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            /// <summary>
            /// Entries to skip, matched against AllPrints with Print.Equals.
            /// </summary>
            public List<Print> NoPrints { get; set; } = new();
        }

        public void Print()
        {
            // 印刷先ディレクトリがなければ作る
            if (!Directory.Exists(this.Data.PrintDirectory)) Directory.CreateDirectory(this.Data.PrintDirectory);

            try
            {
                // 一個ずつ印刷する
                foreach (var print in AllPrints)
                {
                    // 対象外のものは飛ばす
                    if (this.Data.NoPrints.Any(noPrint => noPrint.Equals(print))) continue;
                    // The layout is made current first so the plot targets it, and layers are
                    // adjusted before plotting so the file shows only this group.
                    SelectLayout(print);
                    SetFrozen(print);
                    PrintLayout(print);
                }
            }
            finally
            {
                // Runs once after all prints, or after a failed one, so the drawing keeps the last
                // group's visibility until the loop ends.
                Restore();
            }
        }

        /// <summary>
        /// Makes the layout whose name matches current. If no name matches, the current layout
        /// stays as it was.
        /// </summary>
        private static void SelectLayout(Print print)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            using (var layouts = tr.GetObject(db.LayoutDictionaryId, OpenMode.ForWrite) as DBDictionary)
            {
                foreach (var entry in layouts!)
                {
                    var layout = tr.GetObject(entry.Value, OpenMode.ForWrite, false, true) as Layout;
                    if (layout!.LayoutName != print.LayoutName) continue;
                    LayoutManager.Current.SetCurrentLayoutId(entry.Value);
                    break;
                }
                tr.Commit();
            }
        }

        private void PrintLayout(Print print)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                // File name is "<layout> • <description>"; for example layout A1 and group Walls
                // give "A1 • Walls" inside the print folder. Characters not allowed in a file name
                // become "_", so "Walls/Doors" gives "A1 • Walls_Doors".
                var fileName = string.Join("_", $"{print.LayoutName} • {print.LayerDescription}".Split(Path.GetInvalidFileNameChars()));
                var path = Path.Combine(this.Data.PrintDirectory, fileName);
                // Only the layout is set, so the device, media and other plot settings come from
                // the layout itself through the validator.
                PlotInfo plotInfo = new()
                {
                    Layout = LayoutManager.Current.GetLayoutId(print.LayoutName)
                };
                // PlotInfoValidator をインスタンス化
                PlotInfoValidator validator = new();
                // 設定を検証
                validator.Validate(plotInfo);
                // If another plot is already running, this entry is skipped without an error and
                // the transaction still commits.
                if (PlotFactory.ProcessPlotState == ProcessPlotState.NotPlotting)
                {
                    using (PlotEngine plotEngine = PlotFactory.CreatePublishEngine())
                    {
                        plotEngine.BeginPlot(null, null);
                        // One copy is plotted to a file at path.
                        plotEngine.BeginDocument(plotInfo, doc.Name, null, 1, true, path);
                        PlotPageInfo ppi = new();
                        // A single page. The Begin and End calls must nest in this order: plot,
                        // document, page, graphics.
                        plotEngine.BeginPage(ppi, plotInfo, true, null);
                        plotEngine.BeginGenerateGraphics(null);
                        plotEngine.EndGenerateGraphics(null);
                        plotEngine.EndPage(null);
                        plotEngine.EndDocument(null);
                        plotEngine.EndPlot(null);
                    }
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Layers without a description are never touched, so only described layers are switched.
        /// </summary>
        private static void SetFrozen(Print print)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            using (var layerTable = tr.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable)
            {
                // まずは、現在のレイヤーを指定したレイアウトの中にあるレイヤーに変更する
                // そうしないと、非表示レイヤーしかない時に印刷できないなどの問題がある
                SetCurrentLayer(db, tr, layerTable!, layer => layer.Description == print.LayerDescription);

                foreach (ObjectId layerId in layerTable!)
                {
                    var layer = tr.GetObject(layerId, OpenMode.ForWrite) as LayerTableRecord;
                    if (string.IsNullOrEmpty(layer!.Description)) continue;
                    // 現在のレイヤーは除く
                    if (db.Clayer == layerId) continue;
                    if (print.LayerDescription == layer.Description)
                    {
                        layer.IsFrozen = false;
                        layer.IsOff = false;
                    }
                    else
                    {
                        // Other groups are only frozen, not turned off, so Restore can bring back
                        // their earlier on/off state separately.
                        layer.IsFrozen = true;
                    }
                }
                tr.Commit();
            }
        }

        private void Restore()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            using (var layerTable = tr.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable)
            {
                // The layout is set back by the name recorded in Init.
                LayoutManager.Current.CurrentLayout = selectedLayout;

                // まずは、現在のレイヤーを指定したレイアウトの中にあるレイヤーに変更する
                // そうしないと、非表示レイヤーしかない時に印刷できないなどの問題がある
                SetCurrentLayer(db, tr, layerTable!, layer => layer.Name == selectedLayer);

                // レイヤーの状態などを変更前に戻す
                foreach (ObjectId layerId in layerTable!)
                {
                    var layer = tr.GetObject(layerId, OpenMode.ForWrite) as LayerTableRecord;
                    bool frozen = frozenLayers!.Any(l => l == layer!.Name);
                    // A frozen state is written only when it differs from the record, which avoids
                    // opening changes on layers that already match.
                    if (layer!.IsFrozen != frozen)
                    {
                        // 現在のレイヤーは除く
                        if (layer!.Name != selectedLayer)
                        {
                            layer.IsFrozen = frozen;
                        }
                    }
                    bool hidden = hiddenLayers!.Any(l => l == layer!.Name);
                    if (layer!.IsOff != hidden)
                    {
                        // This can turn the recorded current layer off again if it was off at
                        // Init, even though SetCurrentLayer turned it on.
                        layer.IsOff = hidden;
                    }
                }
                tr.Commit();
                // A regeneration redraws the view so the restored visibility is displayed.
                doc.Editor.Regen();
            }
        }

        /// <summary>
        /// Makes the first layer matching the predicate current, after thawing it and turning it
        /// on. If none matches, the current layer is unchanged.
        /// </summary>
        private static void SetCurrentLayer(Database db, Transaction tr, LayerTable layerTable, Func<LayerTableRecord, bool> predicate)
        {
            foreach (ObjectId layerId in layerTable!)
            {
                var layer = tr.GetObject(layerId, OpenMode.ForWrite) as LayerTableRecord;
                if (predicate(layer!))
                {
                    // A frozen or off layer is thawed and turned on first, because it is about to
                    // become current.
                    layer!.IsFrozen = false;
                    layer!.IsOff = false;
                    db.Clayer = layerId;
                    break;
                }
            }
        }

        /// <summary>
        /// Resolves to a MelteRio\AutoCAD folder under the user's local application data. The file
        /// name is the class name plus .xml, giving PrintMultiLayerImagesModel.xml.
        /// </summary>
        private static readonly string localAppPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MelteRio", "AutoCAD");
        private static readonly string recentFileName = $"{nameof(PrintMultiLayerImagesModel)}.xml";

        public void SaveRecent()
        {
            // The folder is created first so saving does not fail on a missing directory.
            if (!Directory.Exists(localAppPath)) Directory.CreateDirectory(localAppPath);
            new XMLSerializer().Save<PrintMultiLayerImagesData>(RecentFilePath, this.Data);
        }
    }
}
