/*
 * Turns regions the user picks in the drawing into reduction-section models, and draws calculated
 * sections back into model space. Select handles each selected region in turn. It reads the
 * region's section properties and contour loops, and names it from a text inside it. It builds
 * reduction zones from dynamic blocks inside the region, adds the points where zone rectangles
 * cross contour edges, then triangulates. Each result becomes a view model with an image, and the
 * list is sorted by name. Draw is static: it draws contours, triangle boundary edges coloured by
 * stress, moment lines and axis lines in one transaction. Dispose frees the images, and Select
 * calls it before it replaces the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using MelteRio.Geometry;
using MelteRio.Services;
using MelteRio.Triangulator;
using MelteRio.Triangulator.Models;
using MelteRio.UI;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Exception = System.Exception;
using Line = Autodesk.AutoCAD.DatabaseServices.Line;
using Point = MelteRio.Geometry.Point;
using Region = Autodesk.AutoCAD.DatabaseServices.Region;
using Triangle = MelteRio.Geometry.Triangle;
using TriangleCalculation = MelteRio.Geometry.TriangleCalculation;

namespace MelteRio.ReductionSection
{
	/// <summary>
	/// Holds the sections read by the last successful Select and owns their images until Dispose.
	/// </summary>
	public class ReductionSectionModel : IDisposable
	{
		/// <summary>
		/// Rebuilt by Select. It is replaced by a new sorted list, not sorted in place, so
		/// references to the old list go stale.
		/// </summary>
		public List<ReductionSectionViewModel> Sections { get; private set; } = new List<ReductionSectionViewModel>();

		public void Select()
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;
			Database db = doc.Database;
			Editor editor = doc.Editor;

			// Only block references, regions and single-line texts can be selected; only regions
			// become sections, and the others are read while a region is processed.
			var filterlist = new[]
			{
				new TypedValue((int) DxfCode.Start, "INSERT,REGION,TEXT")
			};
			var filter = new SelectionFilter(filterlist);
			var opts = new PromptSelectionOptions
			{
				MessageForAdding = "Выберите области и блоки для добавления его в набор",
				MessageForRemoval = "Выберите области и блоки, подлежащие удалению из набора",
				SingleOnly = false,
				RejectObjectsFromNonCurrentSpace = true,
				AllowDuplicates = false
			};

			var ss = editor.GetSelection(opts, filter);

			// A cancelled or empty selection returns here, so the previous Sections and their
			// images stay untouched.
			if (ss.Status != PromptStatus.OK)
			{
				editor.WriteMessage("Ничего не выбрано. Выполнение команды прервано\n");
				return;
			}

			// Images of the previous run are disposed before the list is cleared, since nothing
			// else releases them.
			Dispose();
			Sections.Clear();

			using (Transaction tr = doc.TransactionManager.StartTransaction())
			{
				// Any early return inside this using leaves the transaction uncommitted; it is
				// rolled back on dispose.
				if (!(tr.GetObject(db.BlockTableId, OpenMode.ForRead) is BlockTable table)) return;
				if (!(tr.GetObject(table[BlockTableRecord.ModelSpace], OpenMode.ForWrite) is BlockTableRecord btr))
					return;

				// Every selected id is visited. Non-region objects are skipped here and read again
				// by the inner loops for each region.
				foreach (var objectId in ss.Value.GetObjectIds())
				{
					if (!(tr.GetObject(objectId, OpenMode.ForRead) is Region region))
					{
						continue;
					}

					var section = new Geometry.ReductionSection();

					using (region)
					{
						section.Section = SectionMethods.GetSection(region, 1);
						var loops = ContourService.GetContour(region);
						foreach (var loop in loops)
						{
							section.Contours.Add(loop.Select(p => new Point(p.X, p.Y)).ToList());
						}

						// The first selected text whose insertion point lies inside the region
						// names the section. If none does, Name keeps its default.
						foreach (var objectId2 in ss.Value.GetObjectIds())
						{
							if (!(tr.GetObject(objectId2, OpenMode.ForRead) is DBText text))
							{
								continue;
							}

							if (!region.Contains(text.Position))
							{
								continue;
							}

							section.Name = text.TextString;
							break;
						}

						// Each reference to the reduction-zone dynamic block inside this region
						// gives one zone. Position, size and angle come from its dynamic
						// properties.
						foreach (var objectId2 in ss.Value.GetObjectIds())
						{
							var block = TryGetBlock(tr, db, region, objectId2, "-Зона редукции");
							if (block == null)
								continue;
							var reductionZone = new ReductionZone
							{
								Position = new Point(block.Position.X, block.Position.Y),
								Contour = new ReductionZoneContour
								{
									Position = new Point(block.Position.X, block.Position.Y)
								}
							};

							// The ИМЯ attribute must be exactly two characters. Otherwise an error
							// is shown and Select returns at once: sections already added stay
							// unsorted, and this section is not added.
							foreach (ObjectId attribute in block.AttributeCollection)
							{
								if (!(tr.GetObject(attribute, OpenMode.ForRead) is AttributeReference attributReference))
									continue;
								if (attributReference.Tag != "ИМЯ") continue;
								if (attributReference.TextString.Length != 2)
								{
									MessageService.Error(
										"Недопустимое имя зоны редукции: " + attributReference.TextString +
										"\nНазовите зону двумя символами, например \"АБ\" и повторите попытку");
									return;
								}

								reductionZone.Name = attributReference.TextString;
							}

							// Thickness and length are rounded to three decimals and written to
							// both the zone and its default contour. The angle property is read as
							// radians and converted to degrees, so 2π gives 360, which is folded
							// to 0.
							foreach (DynamicBlockReferenceProperty p in block.DynamicBlockReferencePropertyCollection)
							{
								if (p.PropertyName == "Толщина")
									reductionZone.Contour.Thickness = reductionZone.Thickness =
										MathMethods.Round((double) p.Value, 3);
								if (p.PropertyName == "Длина")
									reductionZone.Contour.Width = reductionZone.Width = MathMethods.Round((double) p.Value, 3);
								if (p.PropertyName == "Угол")
								{
									var a = (double) p.Value * 180 / Math.PI;
									if (MathMethods.Is(a, 360)) a = 0;
									reductionZone.Contour.Angle = reductionZone.Angle = a;
								}


								if (p.PropertyName == "NamePosition X")
									reductionZone.X_name = (double) p.Value;
								if (p.PropertyName == "NamePosition Y")
									reductionZone.Y_name = (double) p.Value;
								if (p.PropertyName == "Количество защемлённых сторон")
								{
									// Only a value equal to the string "1" gives one clamped side;
									// any other value gives two.
									reductionZone.SideCount = Equals(p.Value, "1") ? 1 : 2;
								}
							}

							// The centre of the zone's default contour rectangle is used to find
							// an additional contour block that covers the zone.
							var zoneCenter = GeomService.GetCenter(reductionZone.Contour.Rectangle);

							// The first additional-contour block inside the region whose rotated
							// rectangle contains the zone centre replaces the default contour, and
							// the search stops.
							foreach (var objectId3 in ss.Value.GetObjectIds())
							{
								var block2 =
									TryGetBlock(tr, db, region, objectId3, "-Дополнительный контур зоны редукции");
								if (block2 == null)
								{
									continue;
								}

								var contour = new ReductionZoneContour
								{
									Position = new Point(block2.Position.X, block2.Position.Y),
								};
								foreach (DynamicBlockReferenceProperty p in block2.DynamicBlockReferencePropertyCollection)
								{
									if (p.PropertyName == "Толщина")
										contour.Thickness = MathMethods.Round((double) p.Value, 3);
									if (p.PropertyName == "Длина")
										contour.Width = MathMethods.Round((double) p.Value, 3);
									if (p.PropertyName == "Угол")
									{
										var a = (double) p.Value * 180 / Math.PI;
										if (MathMethods.Is(a, 360)) a = 0;
										contour.Angle = a;
									}
								}

								// The rectangle starts at the block position with width by
								// thickness, then is turned by the contour angle through the
								// Rotate extension.
								var rect = new System.Drawing.RectangleF((float) contour.Position.X, (float) contour.Position.Y,
									(float) contour.Width, (float) contour.Thickness);
								rect = rect.Rotate(contour.Position.X, contour.Angle, 0);

								if (!rect.Contains(zoneCenter))
								{
									continue;
								}

								// When the angles differ, the contour takes the zone's angle and
								// moves its position to a corner of the rotated rectangle. For
								// example, a zone at 90 uses (Right, Top). Only 0, 90, 180 and 270
								// move the position.
								if (MathMethods.No(contour.Angle, reductionZone.Angle))
								{
									contour.Angle = reductionZone.Angle;
									if (MathMethods.Is(reductionZone.Angle, 0))
										contour.Position = new Point(
											rect.Left, rect.Top);
									if (MathMethods.Is(reductionZone.Angle, 90))
										contour.Position = new Point(
											rect.Right, rect.Top);
									if (MathMethods.Is(reductionZone.Angle, 180))
										contour.Position = new Point(
											rect.Right, rect.Bottom);
									if (MathMethods.Is(reductionZone.Angle, 270))
										contour.Position = new Point(
											rect.Left, rect.Bottom);

								}

								reductionZone.Contour = contour;
								break;
							}

							section.ReductionZones.Add(reductionZone);
						}

						// The vertex set starts with every contour point; intersection points are
						// appended to it below.
						var vertices = section.Contours.SelectMany(p => p).ToList();
						foreach (var reductionZone in section.ReductionZones)
						{
							var contourRect = reductionZone.Contour.Rectangle;
							// The four corners of the zone contour rectangle form a closed cycle.
							// For i = 0 the edge runs from the last corner back to the first.
							var reductionVertices = new[]
							{
								new Point(contourRect.Left, contourRect.Bottom),
								new Point(contourRect.Left, contourRect.Top),
								new Point(contourRect.Right, contourRect.Top),
								new Point(contourRect.Right, contourRect.Bottom),
							};

							for (var i = 0; i < reductionVertices.Length; i++)
							{
								var p0 = i == 0 ? reductionVertices.Last() : reductionVertices[i - 1];
								var p1 = reductionVertices[i];

								foreach (var contour in section.Contours)
								{
									for (var j = 0; j < contour.Count; j++)
									{
										var x0 = j == 0 ? contour.Last() : contour[j - 1];
										var x1 = contour[j];

										// A crossing is kept only when result is 1 and both
										// Contains checks pass for the zone edge and the contour
										// edge.
										var ip = p0.GetIntersectionPoint(p1, x0, x1, out var result);
										if (result != 1) continue;
										if (!p0.Contains(p1, ip)) continue;
										if (!x0.Contains(x1, ip)) continue;
										// Points already among the vertices are skipped so no
										// vertex is added twice.
										if (vertices.Any(p => p.Is(ip))) continue;
										vertices.Add(ip);
									}
								}
							}
						}

						// All vertices are triangulated together; PostTriangulator receives the
						// contours and yields the triangles kept in the section.
						var triangulator = new Triangulator.Triangulator(vertices.ToArray());
						var post = new PostTriangulator(triangulator.GetTriangles(), section.Contours);

						foreach (var triangle in post.Triangles)
						{
							section.Triangles.Add(new Triangle
							{
								Points = triangle.Points
							});
						}
					}


					// The image belongs to the view model and is disposed only through Dispose.
					var model = new ReductionSectionViewModel
					{
						Section = section,
						Image = section.GetImage()
					};
					Sections.Add(model);
				}
				
				if (Sections.Any())
				{
					// Sections sharing a name are all kept; IsDuplicate reports them.
					Sections = Sections.OrderBy(s => s.Section.Name).ToList();
				}

				tr.Commit();
			}
		}

		/// <summary>
		/// True when the section at pos shares its Name with at least one other section. pos must
		/// be a valid index, and two null names count as equal.
		/// </summary>
		public bool IsDuplicate(int pos)
		{
			var current = Sections[pos].Section;
			return Sections.Count(s => s.Section.Name == current.Name) > 1;
		}

		/// <summary>
		/// Returns the reference only when the object is a block reference whose position is inside
		/// the region, that belongs to the named dynamic block, and that has rotation 0 and scale
		/// 1; otherwise returns null.
		/// </summary>
		private BlockReference TryGetBlock(Transaction tr, Database db, Region region, ObjectId objectId,
			string blockName)
		{
			if (!(tr.GetObject(objectId, OpenMode.ForRead) is BlockReference block))
				return null;

			if (!region.Contains(block.Position)) return null;
			if (!(tr.GetObject(db.BlockTableId, OpenMode.ForRead) is BlockTable bt)) return null;
			ObjectIdCollection anonIds = null;
			// The first dynamic block definition with exactly this name is used. Its anonymous
			// records are collected together with its own id.
			foreach (ObjectId btrId in bt)
			{
				var btr = (BlockTableRecord) tr.GetObject(btrId, OpenMode.ForRead);
				if (!btr.IsDynamicBlock) continue;
				if (btr.Name != blockName) continue;
				// References to a dynamic block with changed parameters point to anonymous block
				// records, the others to the block itself, so the reference is matched through all.
				anonIds = btr.GetAnonymousBlockIds();
				anonIds.Add(btrId);
				break;
			}

			// No dynamic definition with this name means no match.
			if (anonIds == null) return null;

			var found = false;
			using (anonIds)
			{
				foreach (ObjectId anonBtrId in anonIds)
				{
					BlockTableRecord anonBtr = (BlockTableRecord) tr.GetObject(anonBtrId, OpenMode.ForRead);
					// The reference matches if its id is among the references of any collected
					// record.
					var blockRefIds = anonBtr.GetBlockReferenceIds(true, true);
					foreach (ObjectId blkId in blockRefIds)
					{
						if (blkId == objectId)
						{
							found = true;
							break;
						}
					}
				}
			}

			if (!found) return null;
			// Orientation is taken from the 'Угол' dynamic property, so a non-zero block rotation
			// is refused. This message, and the scale one, appear on every call that reaches them.
			if (MathMethods.No(block.Rotation, 0))
			{
				MessageService.Error(
					"Блок был повёрнут. Продолжение, к сожалению, невозможно.\n" +
					"Назначьте значение свойства 'Поворот' у всех блоков равным нулю и выставьте поворот при помощи динамического параметра 'Угол'");
				return null;
			}

			if (MathMethods.No(block.ScaleFactors.X, 1) || MathMethods.No(block.ScaleFactors.Y, 1))
			{
				MessageService.Error(
					"Масштаб блока был изменён.\nНазначьте значение свойства 'Масштаб.X' и 'Масштаб.Y' у всех блоков равным 1");
				return null;
			}

			return block;
		}

		/// <summary>
		/// Draws into model space in a single transaction committed at the end; the section must
		/// have at least one contour, or the extent Max/Min calls throw.
		/// </summary>
		public static void Draw(ReductionSectionCalculation section)
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;
			Database db = doc.Database;
			Editor ed = doc.Editor;

			using (var tr = doc.TransactionManager.StartTransaction())
			{
				var table = tr.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
				if (table == null) return;
				if (!(tr.GetObject(table[BlockTableRecord.ModelSpace], OpenMode.ForWrite) is BlockTableRecord btr))
					return;

				// Each contour becomes a closed straight-segment polyline in dark grey; vertices
				// are added in contour order.
				foreach (var contour in section.Contours)
				{
					using (var p = new Polyline())
					{
						for (var i = 0; i < contour.Count; i++)
						{
							var pc = contour[i];
							var pct = new Point2d(pc.X, pc.Y);
							p.AddVertexAt(i, pct, 0, 0, 0);
						}

						p.Color = Color.FromRgb(50, 50, 50);
						p.Closed = true;

						btr.AppendEntity(p);
						tr.AddNewlyCreatedDBObject(p, true);
					}
				}


				var c1 = Color.FromRgb(245, 50, 50);
				var c0 = Color.FromRgb(255, 255, 255);
				var c2 = Color.FromRgb(0, 100, 220);

				var onlyLines = true;
				if (onlyLines)
					foreach (var triangle in section.Triangles)
					{
						// An edge is skipped when another triangle has points matching both its
						// ends, so only edges on the mesh boundary are drawn.
						var otherTriangles = section.Triangles.Where(t => !Equals(t, triangle)).ToArray();
						var pointCalculations = triangle.PointCalculations;
						for (var j = 0; j < pointCalculations.Length; j++)
						{
							// For j = 0 the edge runs from the last point back to the first,
							// closing the triangle.
							var p1 = pointCalculations[j == 0 ? triangle.Points.Length - 1 : j - 1];
							var p2 = pointCalculations[j];

							if (otherTriangles.Any(
								t => t.Points.Any(p => p.Is(p2))
								     && t.Points.Any(p => p.Is(p1))))
								continue;

							var length = Math.Sqrt(
								MathMethods.Pow(p2.X - p1.X, 2) +
								MathMethods.Pow(p2.Y - p1.Y, 2));

							var angle = Math.Atan2(p2.Y - p1.Y, p2.X - p1.X);

							// The edge is cut into steps of one drawing unit. For example, length
							// 2.5 gives points at 0, 1 and 2, plus the end point, so three lines
							// of 1, 1 and 0.5.
							var points = new List<Point3d>
							{
								new Point3d(p1.X, p1.Y, 0)
							};
							const double dStep = 1;
							for (var d = dStep; d < length; d += dStep)
							{
								var lp = points.Last();
								var point2 = new Point3d(lp.X + dStep * Math.Cos(angle), lp.Y + dStep * Math.Sin(angle),
									0);
								points.Add(point2);
							}

							points.Add(new Point3d(p2.X, p2.Y, 0));
							for (var i = 1; i < points.Count; i++)
							{
								// Stress is interpolated linearly to the end of step i, and the
								// last piece uses p2.Stress exactly. With stresses 0 to 10 over
								// length 2.5, the pieces get 4, 8 and 10.
								var val = p1.Stress + dStep * i * (p2.Stress - p1.Stress) / length;
								if (i == points.Count - 1)
								{
									val = p2.Stress;
								}

								// Negative stress blends white toward red, other values toward
								// blue, by |stress| relative to Ry.
								var kColor = val < 0 ? c1 : c2;
								var l = new Line(points[i - 1], points[i])
								{
									Color = getRelationalColor(c0, kColor, val, section.Data.Ry)
								};
								btr.AppendEntity(l);
								tr.AddNewlyCreatedDBObject(l, true);
							}
						}
					}

				var oldMethod = false;
				if (oldMethod)
					foreach (var triangle in section.Triangles)
					{
						var c = new DBObjectCollection();
						for (var i = 0; i < triangle.Points.Length; i++)
						{
							var p = triangle.Points[i];
							var p0 = triangle.Points[i == 0 ? triangle.Points.Length - 1 : i - 1];
							var p1 = new Point3d(p.X, p.Y, 0);
							var p2 = new Point3d(p0.X, p0.Y, 0);
							c.Add(new Line(p2, p1));
						}

						var rCollection = Region.CreateFromCurves(c);
						foreach (var rObj in rCollection)
						{
							if (!(rObj is Region r)) continue;
							var value = triangle.PointCalculations.Average(p => p.Stress);
							var color = value < 0 ? c1 : c2;
							r.Color = getRelationalColor(c0, color, value, section.Data.Ry);
							btr.AppendEntity(r);
							tr.AddNewlyCreatedDBObject(r, true);
						}
					}

				// Moment lines are drawn from the origin, scaled by 1000. When the axes angle
				// exceeds 0.001 rad, the U and V moments are also drawn after projecting by that
				// angle.
				drawLine(section.MomentX, section.MomentY);
				if (MathMethods.Abs(section.GeometryParameters.AngleAxes) > 0.001)
				{
					var    x = section.MomentU*Math.Cos(-section.GeometryParameters.AngleAxes);
					var    y = section.MomentU*Math.Sin(-section.GeometryParameters.AngleAxes);
					drawLine(x, y);
					x = section.MomentV*Math.Sin(section.GeometryParameters.AngleAxes);
					y = section.MomentV*Math.Cos(-section.GeometryParameters.AngleAxes);
					drawLine(x, y);
				}

				var xLength = section.Contours.Max(c => c.Max(p => p.X)) - section.Contours.Min(c => c.Min(p => p.X));
				var yLength = section.Contours.Max(c => c.Max(p => p.Y)) - section.Contours.Min(c => c.Min(p => p.Y));
				// The axis lines are scaled by the larger contour extent divided by 1.8; extents
				// of 360 and 180 give a scale of 200.
				var scale = (Math.Max(xLength, yLength) / 1.8);
				
				drawSLine(((Geometry.Section)section).GeometryParameters.LineU, Color.FromRgb(204, 127, 102));
				drawSLine(((Geometry.Section)section).GeometryParameters.LineV, Color.FromRgb(153, 204, 102));

				// Blends each channel by k = |value| / max. A value of −Ry/2 toward (245,50,50)
				// gives red 250, green and blue 152.5, cast to 152. Any |value| above max returns
				// the target colour.
				Color getRelationalColor(Color baseColor, Color targetColor, double value, double max)
				{
					if (MathMethods.Abs(value) > max) return targetColor;
					var k = MathMethods.Is(max, 0) ? 0 : MathMethods.Abs(value) / max;
					var red = baseColor.Red + k * (targetColor.Red - baseColor.Red);
					var green = baseColor.Green + k * (targetColor.Green - baseColor.Green);
					var blue = baseColor.Blue + k * (targetColor.Blue - baseColor.Blue);
					// Clamping keeps each channel in byte range before the cast.
					red = Math.Max(0, Math.Min(255, red));
					green = Math.Max(0, Math.Min(255, green));
					blue = Math.Max(0, Math.Min(255, blue));
					return Color.FromRgb((byte) red, (byte) green, (byte) blue);
				}
				void drawLine(double x, double y)
				{
					var dLine = new Line(new Point3d(0, 0, 0), new Point3d(x*1000, y*1000, 0))
					{
						Color = Color.FromRgb(0, 100, 200)
					};

					btr.AppendEntity(dLine);
					tr.AddNewlyCreatedDBObject(dLine, true);
				}
				void drawSLine(Geometry.Line line, Color color)
				{
					// Both endpoints of the axis line are multiplied by the extent-based scale so
					// the line matches the drawing size.
					var dLine = new Line(new Point3d(line.X1 * scale, line.Y1 * scale, 0), new Point3d(line.X2 * scale, line.Y2 * scale, 0))
					{
						Color = color
					};

					btr.AppendEntity(dLine);
					tr.AddNewlyCreatedDBObject(dLine, true);
				}
				tr.Commit();
			}
		}

		/// <summary>
		/// Frees the image of every current view model; the list itself is kept.
		/// </summary>
		public void Dispose()
		{
			foreach (var section in Sections)
			{
				section.Image.Dispose();
			}
		}
	}
}
