/*
 * Round-trips maps through the viewer's LVF and MIF load and save paths, and checks that bad input
 * fails with a message. Each test instance gets its own temporary directory. The constructor
 * creates that directory and hosts a viewer on a form, and Dispose disposes the form and deletes
 * the directory with everything in it. Several tests replace the static LineViewCtl.METALIB, so
 * the template library is state shared by every viewer in the process. The LVF round trip shows
 * that the library is written with the map and rebuilt on load, with links pointing at the rebuilt
 * templates.
 */
using System;
using System.IO;
using System.Windows.Forms;
using LineViewLib;
using Xunit;

namespace LineView.Tests
{
	public class FileTests : IDisposable
	{
		/// <summary>
		/// A fresh GUID suffix keeps the files of one test instance apart from those of any other.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "lvtests-" + Guid.NewGuid().ToString("N"));
		readonly Form form = new Form();
		readonly LineViewCtl viewer;

		public FileTests()
		{
			Directory.CreateDirectory(dir);
			viewer = Ui.Host(form);
		}

		public void Dispose()
		{
			form.Dispose();
			Directory.Delete(dir, true);
		}

		string PathOf(string name)
		{
			return Path.Combine(dir, name);
		}

		/// <summary>
		/// Lists the type tag of each object in order, so comparing two arrays checks both the
		/// kinds and their sequence.
		/// </summary>
		static MapObjectType[] Kinds(Layer layer)
		{
			MapObjectType[] kinds = new MapObjectType[layer.Count];
			for (int i = 0; i < layer.Count; i++)
				kinds[i] = layer[i].MAPOBJECT_TYPE;
			return kinds;
		}

		[Fact]
		public void Lvf_RoundTripKeepsEveryKindTheViewBoxAndLinks()
		{
			CMeta meta = new CMeta();
			meta.MetaID = 0x0202;
			meta.Add(new CPolygon(new double[] { 0, 0, 10, 0, 10, 10 }, 0x010101, 0xC6FFC6));
			// The library must hold MetaID 0x0202 before the link and linked device that refer to
			// it are built.
			LineViewCtl.METALIB = new MetaLib();
			LineViewCtl.METALIB.Add(meta);

			CComplexObject complex = new CComplexObject();
			complex.Add(new CLine(0, 0, 5, 5, 0x010101));
			MapObjectCollection parts = new MapObjectCollection();
			parts.Add(new CCircle(50, 50, 5, 0x010101, 0xFFFFFF));
			Layer layer = new Layer();
			layer.Name = "all";
			layer.Add(new CLine(0, 0, 100, 100, 0x010101));
			layer.Add(new CPolyline(new double[] { 0, 0, 20, 30, 40, 0 }, 0x010101));
			layer.Add(new CCircle(10, 10, 3, 0x010101, 0xFFFFFF));
			layer.Add(new CEllipse(60, 60, 10, 5, 30, 0x010101, 0xFF4FFF));
			layer.Add(new CRect(70, 70, 90, 80, 0, 0x010101, 0xD0D0D0));
			layer.Add(new CPolygon(5, 30, 30, 10, 0));
			layer.Add(new CText("文字", 5, 90, 95, 5, System.Drawing.FontStyle.Bold, 0x010101, 0));
			layer.Add(complex);
			layer.Add(new CLinkObject(meta.MetaID, 10, 1.5, 20, 20));
			layer.Add(new CSimpleDev(1, 2, "simple", new CPolygon(3, 80, 20, 5, 0)));
			layer.Add(new CComplexDev(2, 3, "complex", parts));
			layer.Add(new CLinkDev(3, 4, meta.MetaID, new TransParams(0, 1, 50, 0)));
			LayerSet group = new LayerSet();
			group.Name = "group";
			group.Add(layer);
			viewer.LAYERSET.Add(group);
			// Kinds is taken before saving, so the comparison after loading checks the written
			// order.
			MapObjectType[] kinds = Kinds(layer);
			RectangleD box = new RectangleD(-10, -20, 110, 120);
			viewer.ViewBox = box;
			string errorMsg;
			Assert.True(viewer.SaveFile(PathOf("map.lvf"), out errorMsg));

			// Clearing the map and the static library before loading proves that the file itself
			// brings the template library back.
			viewer.CloseMap();
			LineViewCtl.METALIB = null;
			Assert.True(viewer.LoadFile(PathOf("map.lvf"), out errorMsg), errorMsg);

			Layer loaded = (Layer)((LayerSet)viewer.LAYERSET[0])[0];
			Assert.Equal("all", loaded.Name);
			Assert.Equal(kinds, Kinds(loaded));
			// Twelve objects were added at the top of the layer, and the count is 12, so the line
			// inside the complex object is not counted separately.
			Assert.Equal(12, viewer.MapObjectsCount);
			Assert.True(box == viewer.ViewBox);
			Assert.Equal(0x0202, LineViewCtl.METALIB[0].MetaID);
			// Assert.Same checks that the link and the linked device both point at the single
			// rebuilt template in the library.
			Assert.Same(LineViewCtl.METALIB[0], ((CLinkObject)loaded[8]).Linker);
			Assert.Same(LineViewCtl.METALIB[0], ((CLinkDev)loaded[11]).Linker);
			Assert.Equal("文字", ((CText)loaded[6]).Text);
			// The first constructor argument of each device is its id, so id 3 is the CLinkDev;
			// finding it shows that device ids survive the round trip.
			Assert.True(viewer.ZoomToDev(3));
		}

		[Fact]
		public void Lvf_SavesUnnamedDevicesAndCopiedLinksWithTheirTemplate()
		{
			CMeta meta = new CMeta();
			meta.MetaID = 7;
			meta.Add(new CPolygon(4, 0, 0, 10, 0));
			LineViewCtl.METALIB = new MetaLib();
			LineViewCtl.METALIB.Add(meta);
			CComplexDev complex = new CComplexDev();
			complex.Add(new CCircle(0, 0, 5, 0x010101, 0xFFFFFF));
			CSimpleDev simple = new CSimpleDev();
			simple.MAPOBJECT = new CLine(0, 0, 5, 5, 0x010101);
			Layer layer = new Layer();
			layer.Add(complex);
			layer.Add(simple);
			// A cloned link and a cloned linked device must still be saved with a reference to
			// template 7, and devices built without names must save and load too.
			layer.Add(new CLinkObject(7, 0, 1, 50, 0).Clone());
			layer.Add(new CLinkDev(1, 1, 7, TransParams.Default).Clone(new TransParams(0, 1, 0, 50)));
			viewer.LAYERSET.Add(layer);
			string errorMsg;

			Assert.True(viewer.SaveFile(PathOf("copies.lvf"), out errorMsg));
			Assert.True(viewer.LoadFile(PathOf("copies.lvf"), out errorMsg), errorMsg);

			Layer loaded = (Layer)viewer.LAYERSET[0];
			Assert.Equal("", ((CComplexDev)loaded[0]).Name);
			Assert.Equal("", ((CSimpleDev)loaded[1]).Name);
			Assert.Same(LineViewCtl.METALIB[0], ((CLinkObject)loaded[2]).Linker);
			Assert.Same(LineViewCtl.METALIB[0], ((CLinkDev)loaded[3]).Linker);
		}

		[Fact]
		public void Collections_SayTheyReadWhatTheyWrote()
		{
			MapObjectCollection objs = new MapObjectCollection();
			objs.Add(new CLine(0, 0, 1, 1, 0x010101));
			CMeta meta = new CMeta();
			meta.MetaID = 3;
			MetaCollection metas = new MetaCollection();
			metas.Add(meta);
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			// Both collections go into one stream and are read back from position 0 in the same
			// order. Each Deserialize must therefore consume exactly what its Serialize wrote, or
			// the second read starts misaligned.
			objs.Serialize(bw);
			metas.Serialize(bw);
			ms.Position = 0;
			BinaryReader br = new BinaryReader(ms);
			MapObjectCollection objsBack = new MapObjectCollection();
			MetaCollection metasBack = new MetaCollection();
			string errorMsg;

			Assert.True(objsBack.Deserialize(br, LVDef.LVFILE_VERSION, out errorMsg));
			Assert.True(metasBack.Deserialize(br, LVDef.LVFILE_VERSION, out errorMsg));
			Assert.Equal(1, objsBack.Count);
			Assert.Equal(3, metasBack[0].MetaID);
		}

		[Fact]
		public void Lvf_WithoutViewBoxFitsTheLayers()
		{
			LayerSet ls = new LayerSet();
			Layer layer = new Layer();
			layer.Add(new CCircle(10, 10, 5, 0x010101, 0xFFFFFF));
			ls.Add(layer);
			// An empty view box is written. The low-level load hands it back empty, and the viewer
			// then fits the layers instead: the circle at (10, 10) with radius 5 gives the box (5,
			// 5) to (15, 15).
			LVFileIO.SaveFile(PathOf("nobox.lvf"), ls, RectangleD.Empty);

			string errorMsg;
			RectangleD box;
			Assert.True(LVFileIO.LoadFile(PathOf("nobox.lvf"), new LayerSet(), out box, out errorMsg));
			Assert.True(box.IsEmpty);

			Assert.True(viewer.LoadFile(PathOf("nobox.lvf"), out errorMsg));
			Assert.True(viewer.ViewBox == new RectangleD(5, 5, 15, 15));
		}

		[Fact]
		public void Lvf_WrongHeaderUnknownTagOrCutFileFailsWithAReason()
		{
			File.WriteAllText(PathOf("text.lvf"), "not a map at all");
			using (BinaryWriter bw = new BinaryWriter(File.Create(PathOf("tag.lvf"))))
			{
				// A correct signature and version are followed by the unknown tag 0x12345678,
				// which the error message must name.
				bw.Write(LVDef.SIGN_LVFILE);
				bw.Write(LVDef.LVFILE_VERSION);
				bw.Write(0x12345678);
			}
			// The first meta's polygon has a negative point count; the second meta reads well.
			using (BinaryWriter bw = new BinaryWriter(File.Create(PathOf("meta.lvf"))))
			{
				bw.Write(LVDef.SIGN_LVFILE);
				bw.Write(LVDef.LVFILE_VERSION);
				bw.Write(LVDef.SIGN_METALIB);
				bw.Write((int)MapObjectType.MetaLib);
				bw.Write(2);
				foreach (int v in new int[] { (int)MapObjectType.Meta, 1, 1, (int)MapObjectType.Polygon, 0, 0, -1,
					(int)MapObjectType.Meta, 2, 0, LVDef.SIGN_END })
					bw.Write(v);
			}
			viewer.DisplayDemoMap();
			string errorMsg;
			viewer.SaveFile(PathOf("demo.lvf"), out errorMsg);
			byte[] whole = File.ReadAllBytes(PathOf("demo.lvf"));
			// Dropping the last 20 bytes of a valid save gives a file that ends early.
			byte[] cut = new byte[whole.Length - 20];
			Array.Copy(whole, cut, cut.Length);
			File.WriteAllBytes(PathOf("cut.lvf"), cut);

			Assert.False(viewer.LoadFile(PathOf("text.lvf"), out errorMsg));
			Assert.False(string.IsNullOrEmpty(errorMsg));
			// The failed load of text.lvf left the demo map's seven objects in place.
			Assert.Equal(7, viewer.MapObjectsCount);
			Assert.False(viewer.LoadFile(PathOf("tag.lvf"), out errorMsg));
			Assert.Contains("12345678", errorMsg);
			Assert.False(viewer.LoadFile(PathOf("meta.lvf"), out errorMsg));
			Assert.Contains("CPolygon", errorMsg);
			Assert.False(viewer.LoadFile(PathOf("cut.lvf"), out errorMsg));
			Assert.False(string.IsNullOrEmpty(errorMsg));
		}

		[Fact]
		public void Mif_OpensEveryRecordIntoOneLayerNamedAfterTheFile()
		{
			// The header runs up to Data, followed by five records: PLINE, LINE, POINT, REGION
			// with two rings, and RECTANGLE.
			File.WriteAllLines(PathOf("roads.mif"), new string[] {
				"Version 300", "Columns 2", "Line Char(10)", "Id Integer", "Data",
				"PLINE 3", "0 0", "10 5", "20 0",
				"LINE 1 2 3 4",
				"POINT 5 6",
				"REGION 2", "3", "0 0", "4 0", "4 4", "4", "10 10", "12 10", "12 12", "10 12",
				"RECTANGLE", "30 40", "20 50" });
			string errorMsg;

			Assert.True(viewer.LoadFile(PathOf("roads.mif"), out errorMsg), errorMsg);

			Assert.Equal(1, viewer.LAYERSET.Count);
			Layer layer = (Layer)viewer.LAYERSET[0];
			Assert.Equal("roads", layer.Name);
			// Each record becomes one object: POINT a circle, REGION a complex object, RECTANGLE a
			// rect.
			Assert.Equal(new MapObjectType[] { MapObjectType.Polyline, MapObjectType.Line, MapObjectType.Circle,
				MapObjectType.ComplexObj, MapObjectType.Rect }, Kinds(layer));
			// The POINT record becomes a circle of radius 2.
			Assert.Equal(2, ((CCircle)layer[2]).R);
			// One member for each of the REGION's two rings.
			Assert.Equal(2, ((CComplexObject)layer[3]).Count);
			// The corners (30, 40) and (20, 50) are put in order as min (20, 40) and max (30, 50).
			Assert.True(layer[4].GetBorderRectD() == new RectangleD(20, 40, 30, 50));
			System.Drawing.Point centre = Ui.ScreenOf(viewer, 25, 45);
			// The rect's centre at map (25, 45) shows its fill colour, and a lookup at that map
			// point returns the rect.
			Assert.Equal(System.Drawing.Color.FromArgb(0xD0, 0xD0, 0xD0).ToArgb(), viewer.MemoryBitmap.GetPixel(centre.X, centre.Y).ToArgb());
			Layer atLayer;
			Assert.Same(layer[4], viewer.GetMapObject(0, 0, 25, 45, out atLayer));
		}

		[Fact]
		public void Mif_MissingFileOrBadNumberFailsWithTheReason()
		{
			// The x in place of a coordinate makes the number parse fail.
			File.WriteAllLines(PathOf("bad.mif"), new string[] { "LINE 1 x 3 4" });
			string errorMsg;
			viewer.DisplayDemoMap();

			Assert.False(viewer.LoadFile(PathOf("missing.mif"), out errorMsg));
			Assert.False(string.IsNullOrEmpty(errorMsg));
			// The missing file did not replace the demo map, which still has its seven objects.
			Assert.Equal(7, viewer.MapObjectsCount);

			Assert.False(viewer.LoadFile(PathOf("bad.mif"), out errorMsg));
			Assert.False(string.IsNullOrEmpty(errorMsg));
		}

		[Fact]
		public void SaveMif_WritesLinesPolylinesAndPolygonsAndOpensAgain()
		{
			viewer.DisplayDemoMap();
			CComplexObject complex = new CComplexObject();
			complex.Add(new CLine(1, 2, 3, 4, 0x010101));
			Layer extra = new Layer();
			extra.Add(complex);
			extra.Add(new CSimpleDev(1, 1, "dev", new CPolygon(3, 0, 0, 5, 0)));
			viewer.LAYERSET.Add(extra);
			string errorMsg;

			Assert.True(viewer.SaveFile(PathOf("out.mif"), out errorMsg));
			string text = File.ReadAllText(PathOf("out.mif"));
			// The file declares no attribute columns, and the Data marker sits between the Columns
			// 0 line and the first REGION record.
			Assert.Contains("Columns 0", text);
			Assert.InRange(text.IndexOf("Data"), text.IndexOf("Columns 0"), text.IndexOf("REGION"));
			Assert.Contains("PLINE 6", text);
			Assert.Contains("LINE 1 2 3 4", text);

			Assert.True(viewer.LoadFile(PathOf("out.mif"), out errorMsg), errorMsg);
			// On reopening, one layer comes back whose four objects keep this order.
			Assert.Equal(new MapObjectType[] { MapObjectType.ComplexObj, MapObjectType.Polyline,
				MapObjectType.Line, MapObjectType.ComplexObj }, Kinds((Layer)viewer.LAYERSET[0]));
		}

		[Fact]
		public void Save_OtherExtensionWritesLvfBesideAndUnwritablePathSaysWhy()
		{
			viewer.DisplayDemoMap();
			string errorMsg;

			// The directory named none was never created, so the save fails with a message.
			Assert.False(viewer.SaveFile(Path.Combine(PathOf("none"), "map.lvf"), out errorMsg));
			Assert.False(string.IsNullOrEmpty(errorMsg));

			// A .txt target returns false, but map.lvf is written beside it and named in the
			// message; loading that file brings back the seven demo objects.
			Assert.False(viewer.SaveFile(PathOf("map.txt"), out errorMsg));
			Assert.Contains(PathOf("map.lvf"), errorMsg);
			Assert.True(viewer.LoadFile(PathOf("map.lvf"), out errorMsg));
			Assert.Equal(7, viewer.MapObjectsCount);
		}
	}
}
