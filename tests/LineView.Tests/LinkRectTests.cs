/*
 * Checks how linked copies of templates from the static METALIB are bounded and drawn under
 * rotation, scale and offset. It also checks CRect bounds and hit tests when the corners are given
 * out of order.
 */
using System.Windows.Forms;
using LineViewLib;
using Xunit;

namespace LineView.Tests
{
	public class LinkRectTests
	{
		[Fact]
		public void LinkBounds_FollowRotationScaleAndOffset()
		{
			CMeta meta = new CMeta();
			meta.MetaID = 5;
			meta.Add(new CPolygon(new double[] { 0, 0, 10, 0, 10, 10, 0, 10 }, 0x010101, 0xC6FFC6));
			LineViewCtl.METALIB = new MetaLib();
			LineViewCtl.METALIB.Add(meta);

			// The 10 by 10 square turned 90° maps (x, y) to (-y, x), so x runs from -10 to 0.
			// Doubling gives -20 to 0 and 0 to 20, and the move by (100, 50) gives x 80 to 100 and
			// y 50 to 70.
			RectangleD rc = new CLinkObject(5, 90, 2.0, 100, 50).GetBorderRectD();

			Assert.Equal(80, rc.XMIN, 9);
			Assert.Equal(50, rc.YMIN, 9);
			Assert.Equal(100, rc.XMAX, 9);
			Assert.Equal(70, rc.YMAX, 9);
			// MetaID 6 is not in the library, so the link has an empty box.
			Assert.True(new CLinkObject(6, TransParams.Default).GetBorderRectD().IsEmpty);
		}

		[Fact]
		public void Link_DrawsATurnedEllipseWhereItsTransformPlacesIt()
		{
			using (Form form = new Form())
			{
				LineViewCtl viewer = Ui.Host(form);
				CMeta meta = new CMeta();
				meta.MetaID = 9;
				meta.Add(new CEllipse(0, 0, 20, 10, 30, 0x010101, 0xFF4FFF));
				LineViewCtl.METALIB = new MetaLib();
				LineViewCtl.METALIB.Add(meta);
				Layer layer = new Layer();
				layer.Add(new CLinkObject(9, 0, 2.0, 100, 0));
				// The circle at the origin widens the layer's extent beyond the link before the
				// view is fitted.
				layer.Add(new CCircle(0, 0, 1, 0x010101, 0xFFFFFF));
				viewer.LAYERSET.Add(layer);
				viewer.ZoomToViewbox();

				// The template's centre lands at (100, 0), and 30 along its long axis stays inside.
				System.Drawing.Point centre = Ui.ScreenOf(viewer, 100, 0);
				System.Drawing.Point axis = Ui.ScreenOf(viewer, 100 + 30 * System.Math.Cos(System.Math.PI / 6), 30 * System.Math.Sin(System.Math.PI / 6));
				int fill = System.Drawing.Color.FromArgb(0xFF, 0x4F, 0xFF).ToArgb();
				Assert.Equal(fill, viewer.MemoryBitmap.GetPixel(centre.X, centre.Y).ToArgb());
				Assert.Equal(fill, viewer.MemoryBitmap.GetPixel(axis.X, axis.Y).ToArgb());
			}
		}

		[Fact]
		public void DemoBounds_TakeInBothLinkedCopies()
		{
			using (Form form = new Form())
			{
				LineViewCtl viewer = Ui.Host(form);
				viewer.DisplayDemoMap();
				// The demo's first layer sits two LayerSets deep, and the loop reads its two
				// linked copies at indexes 5 and 6.
				Layer layer = (Layer)((LayerSet)((LayerSet)viewer.LAYERSET[0])[0])[0];
				RectangleD all = viewer.GetBorderRectD();

				for (int i = 5; i < 7; i++)
				{
					RectangleD copy = layer[i].GetBorderRectD();
					Assert.False(copy.IsEmpty);
					Assert.True(all.XMIN <= copy.XMIN && all.YMIN <= copy.YMIN && all.XMAX >= copy.XMAX && all.YMAX >= copy.YMAX);
				}
				// The copy twice as large at (400, 100) reaches furthest right: 500 + 80 cos 18°.
				Assert.Equal(500 + 80 * System.Math.Cos(System.Math.PI / 10), all.XMAX, 6);
			}
		}

		[Fact]
		public void RectBounds_AreTheBoxOfItsCornersInEitherOrder()
		{
			// The corners (10, 50) and (0, 20) still give the box (0, 20) to (10, 50). Point (5,
			// 30) lies inside it, while (15, 30) lies beyond XMAX 10.
			CRect rect = new CRect(10, 50, 0, 20, 0, 0x010101, 0xD0D0D0);
			RectangleD rc = rect.GetBorderRectD();

			Assert.True(rc == new RectangleD(0, 20, 10, 50));
			Assert.True(rect.BeCaptured(0, 0, 5, 30, 0, MapView.Default));
			Assert.False(rect.BeCaptured(0, 0, 15, 30, 0, MapView.Default));
		}
	}
}
