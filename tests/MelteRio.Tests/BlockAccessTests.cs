/*
 * Builds three block references in a new drawing and checks which ones the accessor delegates from
 * MelteRio.Services hand back, and with what data. Two references use the dynamic block "-Зона
 * редукции" and one uses the plain block "Другой". Each carries a "Толщина" dynamic property and
 * an "ИМЯ" attribute. Each test calls Sample, which opens its own drawing, so one test's
 * references never reach another. The lambdas assigned to ConcreteBlockAccessor and
 * AllBlocksAccessor only record what they receive, and AccessConcreteBlocks, AccessAllBlocks and
 * Access call them back.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using MelteRio.Services;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace MelteRio.Tests
{
	public class BlockAccessTests
	{
		private const string Zone = "-Зона редукции";

		/// <summary>Two references of the dynamic block "-Зона редукции" and one of the static block "Другой".</summary>
		private static List<ObjectId> Sample()
		{
			var db = Drawing.Open().Database;
			var references = new List<ObjectId>();
			using (var tr = db.TransactionManager.StartTransaction())
			{
				var table = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
				var model = (BlockTableRecord)tr.GetObject(table[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
				foreach (var (block, name, thickness) in new[] { (Zone, "З1", 200.0), (Zone, "З2", 300.0), ("Другой", "Д1", 400.0) })
				{
					// The Has check makes the second "-Зона редукции" reference reuse the
					// definition made for the first, so the table ends with two definitions, not
					// three.
					if (!table.Has(block))
					{
						var definition = new BlockTableRecord { Name = block, IsDynamicBlock = block == Zone };
						table.Add(definition);
						tr.AddNewlyCreatedDBObject(definition, true);
					}
					var reference = new BlockReference(Point3d.Origin, table[block]);
					reference.DynamicBlockReferencePropertyCollection.Add(new DynamicBlockReferenceProperty("Толщина", thickness));
					references.Add(model.AppendEntity(reference));
					tr.AddNewlyCreatedDBObject(reference, true);
					var attribute = new AttributeReference { Tag = "ИМЯ", TextString = name };
					reference.AttributeCollection.AppendAttribute(attribute);
					tr.AddNewlyCreatedDBObject(attribute, true);
				}
				tr.Commit();
			}
			return references;
		}

		[Fact]
		public void ConcreteBlocksGiveTheNamedBlocksReferencesAttributesAndProperties()
		{
			var references = Sample();
			var seen = new List<(ObjectId, string, string, object)>();
			ConcreteBlockAccessor action = (reference, attributes, properties) =>
				seen.Add((reference.ObjectId, attributes.Single().Tag, attributes.Single().TextString, properties.Single(p => p.PropertyName == "Толщина").Value));

			action.AccessConcreteBlocks(Zone, attributesAndParametrsMust: true);

			// "Другой" has the same property and attribute but is left out of the expected list,
			// so the name alone must select the references. Sorting by the attribute text (Item3)
			// makes the check independent of visiting order.
			Assert.Equal(new[] { (references[0], "ИМЯ", "З1", (object)200.0), (references[1], "ИМЯ", "З2", (object)300.0) }, seen.OrderBy(s => s.Item3));
		}

		[Fact]
		public void AllBlocksReachEveryReferenceOfEachBlockOnce()
		{
			var references = Sample();
			var byAnonymousCopy = new List<(string, ObjectId)>();
			var byBlock = new List<(string, ObjectId)>();
			AllBlocksAccessor copies = (block, ids) => byAnonymousCopy.AddRange(ids.Select(id => (block.Name, id)));
			AllBlocksAccessor blocks = (block, ids) => byBlock.AddRange(ids.Select(id => (block.Name, id)));

			copies.AccessAllBlocks();
			blocks.Access();

			var expected = new[] { (Zone, references[0]), (Zone, references[1]), ("Другой", references[2]) };
			// ObjectId hash codes serve only as a shared sort key, so both sides line up whatever
			// order the blocks are walked in. A reference reached twice would change the count and
			// fail the check.
			Assert.Equal(expected.OrderBy(e => e.Item2.GetHashCode()), byAnonymousCopy.OrderBy(e => e.Item2.GetHashCode()));
			Assert.Equal(expected.OrderBy(e => e.Item2.GetHashCode()), byBlock.OrderBy(e => e.Item2.GetHashCode()));
		}
	}
}
