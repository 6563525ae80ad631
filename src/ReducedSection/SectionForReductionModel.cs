/*
 * Builds a cross-section with reduction zones from objects the user picks in the AutoCAD drawing,
 * and draws computed results back into the drawing. Select turns each picked region into point
 * contours and takes the section name from a nearby text. It reads each matching dynamic block
 * reference into a ReductionZone, then triangulates the contour points together with the corners
 * of every zone rectangle. It stores contours, zones and triangles in the private section that
 * GetSection returns. Draw is static and reads point stresses, moments and axes that Select does
 * not set. It adds the contours, stress-coloured boundary edges, moment vectors and two axis lines
 * to model space in one transaction.
 */
using MelteRio.ReducedSection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices.Core;
using MelteRio.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using MelteRio.Triangulator;
using MelteRio.Triangulator.Models;
using Autodesk.AutoCAD.Colors;
using MelteRio.UI;
using System.Xml.Linq;


namespace MelteRio.ReducedSection
{
    /// <summary>
    /// Модель сечения с редуцированными областями
    /// </summary>
    public class SectionForReductionModel
    {
        /// <summary>
        /// Максимальное расстояние между координатами для установления связи 
        /// </summary>
        public Int32 OverlapSearch { get; set; } = 20;

        /// <summary>
        /// Replaced by a new, empty section only after the selection prompt succeeds, so a
        /// cancelled prompt keeps the previous result.
        /// </summary>
        private ReducedSection section;

        /// <summary>
        /// Returns null until Select has got past its prompt at least once.
        /// </summary>
        public ReducedSection GetSection()
        {
            return section;
        }

        /// <summary>
        /// Needs an active document. The early returns on a bad zone name, rotation or scale leave
        /// the transaction uncommitted and section holding only what was gathered so far, with no
        /// triangles.
        /// </summary>
        public void Select()
        {
            var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            // DXF group code 0 is the entity type, so only block references, regions and
            // single-line text can be picked; MTEXT is not in the list.
            var selectFilter = new SelectionFilter(new TypedValue[] {
                        new TypedValue(0,"INSERT,REGION,TEXT")
                    });

            PromptSelectionOptions opts = new PromptSelectionOptions();

            opts.MessageForAdding = "Выберите области и блоки для добавления его в набор";
            opts.MessageForRemoval = "Выберите области и блоки, подлежащие удалению из набора";
            opts.SingleOnly = false;
            opts.RejectObjectsFromNonCurrentSpace = true;
            opts.AllowDuplicates = false;

            PromptSelectionResult selRes = ed.GetSelection(opts, selectFilter);

            if (selRes.Status != PromptStatus.OK)
            {
                ed.WriteMessage("Ничего не выбрано. Выполнение команды прервано\n");
                return;
            }

            // Assigned before the transaction starts, so any run that gets past the prompt
            // replaces the old result, even if it stops early.
            section = new ReducedSection();
            // Name of the dynamic block definition that marks a reduction zone; it is also used in
            // the error messages.
            string Name = "-Зона редукции";

            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                if (bt == null) return;

                BlockTableRecord recModelSpace = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                if (recModelSpace == null) return;

                // Stays null when no dynamic block has that name, and then every selected block
                // reference is skipped.
                ObjectIdCollection idCol = null;

                foreach (ObjectId idBtr in bt)
                {
                    var btr = (BlockTableRecord)tr.GetObject(idBtr, OpenMode.ForRead);
                    // Each edited copy of a dynamic block gets an anonymous definition, so
                    // references are matched against all anonymous ids of the named block and
                    // the block itself. If several definitions match, the last one wins.
                    if (btr.IsDynamicBlock && btr.Name == Name) { idCol = btr.GetAnonymousBlockIds(); idCol.Add(idBtr); }
                }


                // Each selected id is tried both as a block reference and as a region. A text
                // entity matches neither and is used only by the region's name search below.
                foreach (ObjectId idSelected in selRes.Value.GetObjectIds())
                {
                    var bref = tr.GetObject(idSelected, OpenMode.ForRead) as BlockReference;
                    if (bref != null)
                    {
                        bool flag = false;
                        if (idCol != null)
                        foreach (ObjectId id in idCol)
                        {
                            // A reference is accepted if its own id is in the set, or if its
                            // definition, anonymous or not, is. References to other blocks are
                            // skipped silently.
                            if (id.Compare(idSelected))
                            {
                                flag = true;
                                break;
                            }
                            if (id.Equals(bref.BlockTableRecord))
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag) continue;
                        // The insertion point becomes the zone's anchor corner; the rectangle
                        // built after the loop extends from it according to Angle.
                        var reductionZone = new ReductionZone() { X = bref.Position.X, Y = bref.Position.Y };


                        // Only the attribute tagged ИМЯ is read; if several carry that tag, the
                        // last one read sets the name.
                        foreach (ObjectId atrref in bref.AttributeCollection)
                        {
                            AttributeReference acRef = tr.GetObject(atrref, OpenMode.ForRead) as AttributeReference;
                            if (acRef != null && acRef.Tag == "ИМЯ")
                            {
                                // A name of any length other than two ends the whole selection
                                // with nothing committed.
                                if (acRef.TextString.Length != 2)
                                {
                                    MessageService.Error($"Недопустимое имя зоны редукции: {acRef.TextString}\n" +
                                                         $"Назовите зону двумя символами, например \"АБ\" и повторите попытку");
                                    return;
                                }
                                reductionZone.Name = acRef.TextString;
                            }
                        }
                        // The rotation and scale checks sit inside the property loop, so they run
                        // only for references with at least one dynamic property. The rectangle
                        // maths below assumes an unrotated, unscaled block.
                        foreach (DynamicBlockReferenceProperty advancedProperty in bref.DynamicBlockReferencePropertyCollection)
                        {
                            var nameError = $"'{Name}({reductionZone.Name})'";
                            if (MathMethods.No(bref.Rotation, 0d))
                            {
                                MessageService.Error($"Блок {nameError} был повёрнут. Продолжение, к сожалению, невозможно.\n" +
                                    $"Назначьте значение свойства 'Поворот' у всех блоков '{Name}' равным нулю " +
                                    $"и выставьте поворот при помощи динамического параметра 'Угол'");
                                return;
                            }
                            if (MathMethods.No(bref.ScaleFactors.X, 1d) || MathMethods.No(bref.ScaleFactors.Y, 1d))
                            {
                                MessageService.Error($"Масштаб блока {nameError} был изменён.\n" +
                                    $"Назначьте значение свойства 'Масштаб.X' и 'Масштаб.Y' у всех блоков '{Name}' равным 1");
                                return;
                            }
                            // Thickness and length are rounded to three decimals. Each value is
                            // cast straight to double, so a property holding another type would
                            // throw.
                            if (advancedProperty.PropertyName == "Толщина") reductionZone.Thickness = MathMethods.Round((double)advancedProperty.Value, 3);
                            if (advancedProperty.PropertyName == "Длина") reductionZone.Width = MathMethods.Round((double)advancedProperty.Value, 3);
                            // The parameter is in radians. Converting it to degrees lets the
                            // rectangle code compare it with 0, 90, 180 and 270; for example, π/2
                            // gives 90.
                            if (advancedProperty.PropertyName == "Угол") reductionZone.Angle = (double)advancedProperty.Value * 180 / Math.PI;
                            if (advancedProperty.PropertyName == "NamePosition X") reductionZone.X_name = (double)advancedProperty.Value;
                            if (advancedProperty.PropertyName == "NamePosition Y") reductionZone.Y_name = (double)advancedProperty.Value;
                            // Only the string value "1" gives one clamped side; any other value,
                            // including a non-string, gives two.
                            if (advancedProperty.PropertyName == "Количество защемлённых сторон") reductionZone.SideCount = Object.Equals(advancedProperty.Value, "1") ? 1 : 2;
                        }
                        section.ReductionZones.Add(reductionZone);
                    }

                    // Contours from every selected region go into the same section, so several
                    // regions form one multi-contour section.
                    var reg = tr.GetObject(idSelected, OpenMode.ForRead) as Region;
                    if (reg != null)
                    {
                        using (reg)
                        {
                            var contours = ContourService.GetContour(reg);

                            foreach (var contour in contours)
                            {
                                section.Contours.Add(contour.Select(p => new Triangulator.Models.Point(p.X, p.Y)).ToList());
                            }

                            // The first selected text whose insertion point lies strictly inside
                            // the region's extents, grown by OverlapSearch on every side, names
                            // the section. Example: with extents 0..100 by 0..50 and a margin of
                            // 20, a text at (110, −10) qualifies and one at (120, 0) does not.
                            // With several regions, the last region that finds a text sets the
                            // name.
                            foreach (ObjectId idText in selRes.Value.GetObjectIds())
                            {
                                if (tr.GetObject(idText, OpenMode.ForRead) is DBText tx)
                                {
                                    if (tx.Position.X > reg.GeometricExtents.MinPoint.X - OverlapSearch &&
                                        tx.Position.X < reg.GeometricExtents.MaxPoint.X + OverlapSearch &&
                                        tx.Position.Y > reg.GeometricExtents.MinPoint.Y - OverlapSearch &&
                                        tx.Position.Y < reg.GeometricExtents.MaxPoint.Y + OverlapSearch)
                                    {
                                        section.Name = tx.TextString;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Four corners per zone, in counter-clockwise order, are collected here and later
                // added as extra triangulation vertices.
                List<Triangulator.Models.Point> Reductions = new List<Triangulator.Models.Point>();

                foreach (var reductionZone in section.ReductionZones)
                {
                    double Xmin, Xmax, Ymin, Ymax;
                    // Only the four right angles are handled. Each gives an axis-aligned rectangle
                    // with the insertion point as one corner, Width along the zone direction and
                    // Thickness to its left. Example with X=10, Y=5, Width=4 and Thickness=1: at
                    // 0° the rectangle spans x 10..14 and y 5..6; at 90° it spans x 9..10 and y
                    // 5..9. Any other angle throws and ends the command with nothing committed.
                    if (reductionZone.Angle.Is(0))
                    {
                        Xmin = reductionZone.X;
                        Xmax = reductionZone.X + reductionZone.Width;

                        Ymin = reductionZone.Y;
                        Ymax = reductionZone.Y + reductionZone.Thickness;
                    }
                    else if (reductionZone.Angle.Is(90))
                    {
                        Xmin = reductionZone.X - reductionZone.Thickness;
                        Xmax = reductionZone.X;

                        Ymin = reductionZone.Y;
                        Ymax = reductionZone.Y + reductionZone.Width;
                    }
                    else if (reductionZone.Angle.Is(180))
                    {
                        Xmin = reductionZone.X - reductionZone.Width;
                        Xmax = reductionZone.X;

                        Ymin = reductionZone.Y - reductionZone.Thickness;
                        Ymax = reductionZone.Y;
                    }
                    else if (reductionZone.Angle.Is(270))
                    {
                        Xmin = reductionZone.X;
                        Xmax = reductionZone.X + reductionZone.Thickness;

                        Ymin = reductionZone.Y - reductionZone.Width;
                        Ymax = reductionZone.Y;
                    }
                    else throw new Exception("Неверный угол наклона зоны: " + reductionZone.Name);

                    Reductions.Add(new Triangulator.Models.Point(Xmin, Ymin));
                    Reductions.Add(new Triangulator.Models.Point(Xmax, Ymin));
                    Reductions.Add(new Triangulator.Models.Point(Xmax, Ymax));
                    Reductions.Add(new Triangulator.Models.Point(Xmin, Ymax));
                }

                // All contour points and zone corners go to the triangulator as one flat point
                // set, with no record of which contour each point came from.
                var triangulator = new Triangulator.Triangulator(section.Contours.SelectMany(p => p).Select(p => new Triangulator.Models.Point(p.X, p.Y)).Concat(Reductions).ToArray());
                // The contours are passed along with the raw triangles; only the triangles in the
                // post-triangulator's Triangles list reach the section.
                var posttriangulator = new PostTriangulator(triangulator.GetTriangles(), section.Contours);

                foreach (var triangle in posttriangulator.Triangles)
                {
                    section.Triangles.Add(triangle);
                }

                tr.Commit();
            }

        }
        /// <summary>
        /// Needs at least one non-empty contour, because the LINQ Max and Min used for the axis
        /// scale throw on empty sequences.
        /// </summary>
        public static void Draw(ReducedSection section)
        {
            // Blends linearly from c1 to c2 by |value|/max and returns c2 once |value| exceeds
            // max. With max zero, only a zero value reaches the blend, and it gets c1. Example: c1
            // white, c2 (0,100,220), value 50 and max 200 give percent 0.25 and RGB (191,216,246)
            // after the byte casts truncate.
            Color GetColor(Color c1, Color c2, double value, double max)
            {
                if (MathMethods.Abs(value) > max)
                    return c2;
                double percent = MathMethods.Is(max, 0d) ? 0 : MathMethods.Abs(value) / max;

                double r = c1.Red + (percent * (c2.Red - c1.Red));
                double g = c1.Green + (percent * (c2.Green - c1.Green));
                double b = c1.Blue + (percent * (c2.Blue - c1.Blue));

                r = Math.Min(255d, r);
                g = Math.Min(255d, g);
                b = Math.Min(255d, b);

                r = Math.Max(0d, r);
                g = Math.Max(0d, g);
                b = Math.Max(0d, b);

                return Color.FromRgb((byte)r, (byte)g, (byte)b);
            }

            var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;

            var ed = doc.Editor;
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                if (bt == null) return;

                var modelSpace = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // Negative stresses blend from white toward red and non-negative ones toward blue;
                // both reach full colour at section.Ry.
                Color colorNull = Color.FromRgb(245, 50, 50);
                Color color0 = Color.FromRgb(255, 255, 255);
                Color color1 = Color.FromRgb(0, 100, 220);

                var btr = modelSpace as BlockTableRecord;
                if (btr == null) return;
                // Each contour becomes a closed dark-grey polyline whose vertices follow the
                // stored point order.
                foreach (var contour in section.Contours)
                {
                    using (var acPoly = new Polyline())
                    {
                        for (int i = 0; i < contour.Count; i++)
                        {
                            var p = contour[i];
                            var point = new Point2d(p.X, p.Y);
                            acPoly.AddVertexAt(i, point, 0, 0, 0);
                        }
                        acPoly.Color = Color.FromRgb(50, 50, 50);
                        acPoly.Closed = true;

                        btr.AppendEntity(acPoly);
                        tr.AddNewlyCreatedDBObject(acPoly, true);
                    }
                }

                // Only boundary edges are drawn. An edge is skipped when any other triangle has
                // points matching both of its ends, that is, when two triangles share it.
                foreach (var triangle in section.Triangles)
                {
                    var other = section.Triangles.Where(t => !Object.Equals(t, triangle)).ToArray();

                    for (int i = 0; i < triangle.Points.Length; i++)
                    {
                        // Index 0 pairs with the last point, so the edges wrap around the
                        // triangle.
                        var p1 = triangle.Points[i == 0 ? triangle.Points.Length - 1 : i - 1];
                        var p2 = triangle.Points[i];

                        if (!other.Any(t => t.Points.Any(p => p.Is(p2)) && t.Points.Any(p => p.Is(p1))))
                        {
                            var distance = Math.Sqrt(MathMethods.Pow(p2.X - p1.X, 2) + MathMethods.Pow(p2.Y - p1.Y, 2));
                            var angle = Math.Atan2(p2.Y - p1.Y, p2.X - p1.X);
                            var Points = new List<Point3d> { new Point3d(p1.X, p1.Y, 0) };
                            var step = 1d;
                            // The edge is cut into 1-unit pieces along its direction, and the
                            // exact end point is appended, so the last piece can be shorter.
                            // Example: a length of 2.5 gives points at 0, 1, 2 and 2.5, which
                            // makes three segments.
                            for (double x = step; x < distance; x += step)
                            {
                                var prev = Points.Last();
                                var point = new Point3d(prev.X + step * Math.Cos(angle), prev.Y + step * Math.Sin(angle), 0);
                                Points.Add(point);
                            }

                            Points.Add(new Point3d(p2.X, p2.Y, 0));

                            for (int x = 1; x < Points.Count; x++)
                            {
                                // Stress is interpolated linearly at each piece's far end. In the
                                // 2.5 example, x=1 and x=2 give p1 plus 0.4 and 0.8 of the
                                // difference, and the last piece takes p2.Stress exactly. That
                                // override also replaces the NaN or infinity a zero-length edge
                                // would produce.
                                var stress = p1.Stress + step * x * (p2.Stress - p1.Stress) / distance;

                                if (x == Points.Count - 1)
                                    stress = p2.Stress;

                                // The sign picks the colour family, and GetColor scales by
                                // magnitude against section.Ry.
                                Color color2 = stress < 0 ? colorNull : color1;

                                var line = new Autodesk.AutoCAD.DatabaseServices.Line(Points[x - 1], Points[x])
                                {
                                    Color = GetColor(color0, color2, stress, section.Ry)
                                };
                                btr.AppendEntity(line);
                                tr.AddNewlyCreatedDBObject(line, true);

                            }
                        }
                    }
                }


                // Draws a moment pair as a vector from the drawing origin, with both components
                // multiplied by 1000.
                void DrawMoment(double moment, double otherMoment)
                {
                    var line = new Autodesk.AutoCAD.DatabaseServices.Line(new Point3d(0, 0, 0), new Point3d(moment * 1000, otherMoment * 1000, 0))
                    {
                        Color = Color.FromRgb(0, 100, 200)
                    };
                    btr.AppendEntity(line);
                    tr.AddNewlyCreatedDBObject(line, true);
                }

                DrawMoment(section.MomentX, section.MomentY);

                // Principal moments are drawn only when the axes are turned by more than 0.001;
                // AngleAxes feeds Math.Cos and Math.Sin, so it is in radians. U is drawn along
                // (cos a, −sin a) and V along (sin a, cos a), two perpendicular directions.
                if (MathMethods.Abs(section.AngleAxes) > 0.001)
                {
                    var x1 = section.MomentU * Math.Cos(-section.AngleAxes);
                    var y1 = section.MomentU * Math.Sin(-section.AngleAxes);
                    DrawMoment(x1, y1);

                    var x2 = section.MomentV * Math.Sin(section.AngleAxes);
                    var y2 = section.MomentV * Math.Cos(-section.AngleAxes);
                    DrawMoment(x2, y2);
                }

                // These are the width and height of the box around all contours together. The
                // larger of the two, divided by 1.8, is the axis scale; for example, 180 wide and
                // 90 tall give a scale of 100.
                var maxWidth = section.Contours.Max(c => c.Max(p => p.X)) - section.Contours.Min(c => c.Min(p => p.X));
                var maxHeight = section.Contours.Max(c => c.Max(p => p.Y)) - section.Contours.Min(c => c.Min(p => p.Y));

                double scale = Math.Max(maxWidth, maxHeight) / 1.8;

                // Both ends of the given line are multiplied by scale, so an end at (1, 0) with a
                // scale of 100 is drawn at (100, 0).
                void DrawAxes(Line line, Color color)
                {
                    var l = new Autodesk.AutoCAD.DatabaseServices.Line(new Point3d(line.X1 * scale, line.Y1 * scale, 0), new Point3d(line.X2 * scale, line.Y2 * scale, 0)) { Color = color };
                    btr.AppendEntity(l);
                    tr.AddNewlyCreatedDBObject(l, true);
                }

                DrawAxes(section.LineU, Color.FromRgb(204, 127, 102));
                DrawAxes(section.LineV, Color.FromRgb(153, 204, 102));

                // The drawing shows none of the added entities unless this commit is reached.
                tr.Commit();
            }
        }
    }
}
