/*
 * Drives the demo main window through its menu items and toolbar buttons. It checks the hosted
 * viewer's zoom, offsets, view history and rendered pixels. Viewer and Press reach the viewer and
 * toolbar by their field names, and Press picks a toolbar button by index. The assertions show the
 * buttons in this order: index 0 is previous view, 1 next view, 2 fit, 3 zoom in and 4 zoom out.
 */
using System.Drawing;
using System.Windows.Forms;
using GisCtlDemo2;
using LineViewLib;
using Xunit;

namespace LineView.Tests
{
	public class MainFrmTests
	{
		static LineViewCtl Viewer(MainFrm frm)
		{
			return Ui.Field<LineViewCtl>(frm, "m_LineViewer");
		}

		static void Press(MainFrm frm, int button)
		{
			ToolBar bar = Ui.Field<ToolBar>(frm, "toolBar1");
			Ui.Call(frm, "toolBar1_ButtonClick", bar, new ToolBarButtonClickEventArgs(bar.Buttons[button]));
		}

		[Fact]
		public void Start_ShowsMenuFiveButtonsAndGrayEmptyMap()
		{
			using (MainFrm frm = new MainFrm())
			{
				ToolBar bar = Ui.Field<ToolBar>(frm, "toolBar1");
				Assert.Equal(5, bar.Buttons.Count);
				Assert.Equal(9, bar.ImageList.Images.Count);
				Assert.Equal("矢量图控件", frm.Menu.MenuItems[0].Text);

				LineViewCtl viewer = Viewer(frm);
				Assert.Same(frm, viewer.Parent);
				Assert.Equal(0, viewer.LayersCount);
				// With no layers loaded, the viewer paints gray.
				Assert.Equal(Color.Gray.ToArgb(), viewer.MemoryBitmap.GetPixel(120, 120).ToArgb());
			}
		}

		[Fact]
		public void About_OkClosesTheBox()
		{
			AboutDlg dlg = new AboutDlg();
			dlg.Show();
			Assert.Equal("关于", dlg.Text);
			Ui.Click(dlg, "btOk");
			// OK disposes the about box instead of only hiding it.
			Assert.True(dlg.IsDisposed);
		}

		[Fact]
		public void Exit_ClosesTheMainWindow()
		{
			MainFrm frm = new MainFrm();
			frm.Show();
			Ui.Click(frm, "mnExit");
			Assert.True(frm.IsDisposed);
		}

		[Fact]
		public void Demo_DrawsSevenObjectsOnWhiteFittedToTheView()
		{
			using (MainFrm frm = new MainFrm())
			{
				LineViewCtl viewer = Viewer(frm);
				Ui.Click(frm, "mnDrawDemo");

				Assert.Equal(7, viewer.MapObjectsCount);
				RectangleD all = viewer.GetBorderRectD();
				RectangleD view = viewer.ClientRectD;
				double px = 1 / viewer.Zoom;
				Assert.True(view.XMIN <= all.XMIN + px && view.XMAX >= all.XMAX - px);
				Assert.True(view.YMIN <= all.YMIN + px && view.YMAX >= all.YMAX - px);
				// At the fitted zoom, the map's extent fills the control in at least one
				// direction, to within 2 pixels.
				Assert.True(all.Width * viewer.Zoom >= viewer.Width - 2 || all.Height * viewer.Zoom >= viewer.Height - 2);

				// The circle's fill and the background come out opaque.
				Bitmap bmp = viewer.MemoryBitmap;
				Point centre = Ui.ScreenOf(viewer, 200, 200);
				Assert.Equal(Color.FromArgb(0x55, 0x88, 0x99).ToArgb(), bmp.GetPixel(centre.X, centre.Y).ToArgb());
				Point empty = Ui.ScreenOf(viewer, 560, 20);
				Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(empty.X, empty.Y).ToArgb());
			}
		}

		[Fact]
		public void Toolbar_WalksHistoryZoomsAndFits()
		{
			using (MainFrm frm = new MainFrm())
			{
				LineViewCtl viewer = Viewer(frm);
				Ui.Click(frm, "mnDrawDemo");
				double fit = viewer.Zoom;

				Press(frm, 3);
				// The zoom factor starts at 1.25, so one zoom-in multiplies the fitted zoom by
				// 1.25.
				Assert.Equal(fit * 1.25, viewer.Zoom, 9);
				Press(frm, 3);
				// After a second zoom-in, previous steps back to fit*1.25 and then to fit. Next
				// moves forward again, zoom out divides by 1.25, and fit restores the fitted zoom
				// after another zoom-in.
				Press(frm, 0);
				Assert.Equal(fit * 1.25, viewer.Zoom, 9);
				Press(frm, 0);
				Assert.Equal(fit, viewer.Zoom, 9);
				Press(frm, 1);
				Assert.Equal(fit * 1.25, viewer.Zoom, 9);
				Press(frm, 4);
				Assert.Equal(fit, viewer.Zoom, 9);
				Press(frm, 3);
				Press(frm, 2);
				Assert.Equal(fit, viewer.Zoom, 9);
			}
		}

		[Fact]
		public void ZoomOut_StopsAtTheSmallestZoom()
		{
			using (MainFrm frm = new MainFrm())
			{
				LineViewCtl viewer = Viewer(frm);
				Ui.Click(frm, "mnDrawDemo");
				// Zoom out stops once one more division by ZoomFactor would fall below MinZoom.
				for (int i = 0; i < 30; i++)
					Press(frm, 4);

				Assert.True(viewer.Zoom >= viewer.MinZoom);
				Assert.True(viewer.Zoom / viewer.ZoomFactor < viewer.MinZoom);
			}
		}

		[Fact]
		public void PanTool_MovesTheMapWithTheDrag()
		{
			using (MainFrm frm = new MainFrm())
			{
				LineViewCtl viewer = Viewer(frm);
				Ui.Click(frm, "mnDrawDemo");
				Ui.Click(frm, "mnToolPan");
				double ox = viewer.OffsetX, oy = viewer.OffsetY, zoom = viewer.Zoom;
				int history = viewer.PreviousViewCount;

				// Dragging 30 pixels right and 20 up lowers OffsetX by 30/zoom and OffsetY by
				// 20/zoom, and adds one history entry.
				Ui.Drag(viewer, new Point(100, 100), new Point(130, 80));

				Assert.Equal(ox - 30 / zoom, viewer.OffsetX, 9);
				Assert.Equal(oy - 20 / zoom, viewer.OffsetY, 9);
				Assert.Equal(history + 1, viewer.PreviousViewCount);
			}
		}

		[Fact]
		public void RectTool_DragDownRightZoomsIntoTheBoxAndHistoryDragsPushNothing()
		{
			using (MainFrm frm = new MainFrm())
			{
				LineViewCtl viewer = Viewer(frm);
				Ui.Click(frm, "mnDrawDemo");
				Ui.Click(frm, "mnToolZoomRect");
				double zoom = viewer.Zoom;
				double cx = LineViewCtl.XToCX(100, viewer.OffsetX, zoom);

				// With the rect tool, this down-and-right drag zooms by 2.5 and centres the view
				// on the map point under screen x 100, the centre of the box.
				Ui.Drag(viewer, new Point(60, 80), new Point(140, 160));

				Assert.Equal(zoom * 2.5, viewer.Zoom, 9);
				Assert.Equal(cx, viewer.ClientRectD.CenterX, 1 / viewer.Zoom);

				// Moves through the history push nothing: previous, next, previous again.
				Ui.Drag(viewer, new Point(140, 80), new Point(60, 160));
				Assert.Equal(zoom, viewer.Zoom, 9);
				Ui.Drag(viewer, new Point(60, 160), new Point(140, 80));
				Assert.Equal(zoom * 2.5, viewer.Zoom, 9);
				Ui.Drag(viewer, new Point(140, 80), new Point(60, 160));
				Assert.Equal(zoom, viewer.Zoom, 9);
			}
		}

		[Fact]
		public void Close_EmptiesTheMapToGrayAndClearsHistory()
		{
			using (MainFrm frm = new MainFrm())
			{
				LineViewCtl viewer = Viewer(frm);
				Ui.Click(frm, "mnDrawDemo");
				Press(frm, 3);
				// Closing after a zoom-in clears the layers and both directions of history, and
				// repaints the empty gray background.
				Ui.Click(frm, "mnClosePic");

				Assert.Equal(0, viewer.LayersCount);
				Assert.Equal(0, viewer.PreviousViewCount);
				Assert.Equal(0, viewer.NextViewCount);
				Assert.Equal(Color.Gray.ToArgb(), viewer.MemoryBitmap.GetPixel(120, 120).ToArgb());
			}
		}
	}
}
