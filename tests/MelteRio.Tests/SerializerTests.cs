/*
 * Checks that XMLSerializer and BinarySerializer save and load a Section both to a path and by
 * name in application data. It also checks that a binary file of another type is refused, that
 * DeepCopy gives equal but separate objects, and that Data.Arc converts back to the same AutoCAD
 * arc.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using MelteRio.Geometry;
using MelteRio.Services;
using Xunit;

namespace MelteRio.Tests
{
	public class SerializerTests
	{
		/// <summary>
		/// The values in Sample are fixed, so AssertSame can compare the loaded GeometryParameters
		/// with literal numbers.
		/// </summary>
		private static Section Sample() => new Section
		{
			Name = "сечение",
			Center = new Point(1.5, -2),
			Contours = { new[] { new Point(0, 0), new Point(3, 0), new Point(0, 4) }.ToList() },
			GeometryParameters = { A = 6, Jx = 8, LineU = new Line { X1 = -1, X2 = 1 } },
		};

		private static void AssertSame(Section expected, Section actual)
		{
			Assert.Equal(expected.Name, actual.Name);
			Assert.Equal((expected.Center.X, expected.Center.Y), (actual.Center.X, actual.Center.Y));
			Assert.Equal(expected.Contours.Single().Select(p => (p.X, p.Y)), actual.Contours.Single().Select(p => (p.X, p.Y)));
			Assert.Equal((6.0, 8.0, -1.0, 1.0), (actual.GeometryParameters.A, actual.GeometryParameters.Jx, actual.GeometryParameters.LineU.X1, actual.GeometryParameters.LineU.X2));
		}

		[Theory]
		[InlineData(typeof(XMLSerializer))]
		[InlineData(typeof(BinarySerializer))]
		public void SavedObjectLoadsBackEqualFromAFileAndFromAppData(Type type)
		{
			var serializer = (Serializer)Activator.CreateInstance(type);
			var path = Path.Combine(Drawing.Folder, Guid.NewGuid().ToString());
			Directory.CreateDirectory(Drawing.Folder);
			// Each serializer uses its own app-data name, so the two runs of the theory cannot
			// read each other's files.
			var name = "MelteRio.Tests." + type.Name;

			serializer.Save(path, Sample());
			serializer.SaveToAppData(name, Sample());

			AssertSame(Sample(), serializer.Load<Section>(path));
			Assert.True(serializer.AppDataFileExists(name));
			AssertSame(Sample(), serializer.LoadFromAppData<Section>(name));
			Assert.False(serializer.AppDataFileExists(name + ".нет"));
			// A missing path must throw an IOException (or a subclass such as
			// FileNotFoundException) rather than return null.
			Assert.ThrowsAny<IOException>(() => serializer.Load<Section>(path + ".нет"));
		}

		[Fact]
		public void BinaryFileOfAnotherTypeIsRefusedBeforeItIsRead()
		{
			var path = Path.Combine(Drawing.Folder, Guid.NewGuid().ToString());
			Directory.CreateDirectory(Drawing.Folder);
			new BinarySerializer().Save(path, new List<string> { "не сечение" });

			// A list of strings saved in binary must not load as a Section. A
			// SerializationException is expected.
			Assert.Throws<SerializationException>(() => new BinarySerializer().Load<Section>(path));
		}

		[Fact]
		public void DeepCopyIsEqualButDistinct()
		{
			var original = Sample();

			var copy = new BinarySerializer().DeepCopy(original);

			AssertSame(original, copy);
			// The contour lists must be distinct objects, so changing the copy leaves the original
			// unchanged.
			Assert.NotSame(original.Contours.Single(), copy.Contours.Single());
		}

		[Fact]
		public void DataArcGoesBackToTheSameAutoCADArc()
		{
			var arc = new Autodesk.AutoCAD.DatabaseServices.Arc(new Autodesk.AutoCAD.Geometry.Point3d(3, 4, 0), Autodesk.AutoCAD.Geometry.Vector3d.ZAxis, 5, 0, Math.PI / 2);

			var back = Data.Arc.Factory(arc).ToAutoCAD();

			Assert.Equal((3.0, 4.0, 5.0, 0.0, Math.PI / 2), (back.Center.X, back.Center.Y, back.Radius, back.StartAngle, back.EndAngle));
			// The radius 5 arc about (3,4) from 0 to π/2 starts at (8,4) and ends at (3,9).
			Assert.Equal((8.0, 4.0, 3.0, 9.0), (Math.Round(back.StartPoint.X, 9), Math.Round(back.StartPoint.Y, 9), Math.Round(back.EndPoint.X, 9), Math.Round(back.EndPoint.Y, 9)));
		}
	}
}
