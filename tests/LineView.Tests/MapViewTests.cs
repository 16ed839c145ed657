/*
 * Checks the viewer's mouse tools, its programmatic zoom commands, the view history stack and the
 * options dialog. Tests use either the demo map or small layers built in the test. The tool tests
 * tap at screen points of known map positions, then read back the selection, raised events, centre
 * and zoom. The ZoomToRect and MapViewStack tests trace the history rules directly.
 */
using System.Drawing;
using System.Windows.Forms;
using LineViewLib;
using Xunit;

namespace LineView.Tests
{
	public class MapViewTests
	{
		[Fact]
		public void Capture_ClickHighlightsAndEmptyClickClears()
		{
			using (Form form = new Form())
			{
				LineViewCtl viewer = Ui.Host(form);
				viewer.DisplayDemoMap();
				viewer.CurrentTool = LVTool.CaptureObject;

				Point circle = Ui.ScreenOf(viewer, 200, 200);
				Ui.Tap(viewer, circle);
				IMapObject hit = viewer.CapturedMapObject;
				Assert.Equal(MapObjectType.Circle, hit.MAPOBJECT_TYPE);
				Assert.True(hit.SELECTED);
				// The captured circle is flagged SELECTED and repainted in blue.
				Assert.Equal(Color.Blue.ToArgb(), viewer.MemoryBitmap.GetPixel(circle.X, circle.Y).ToArgb());

				// A tap on empty map clears both the capture and the object's SELECTED flag.
				Ui.Tap(viewer, Ui.ScreenOf(viewer, 560, 20));
				Assert.Null(viewer.CapturedMapObject);
				Assert.False(hit.SELECTED);
			}
		}

		[Fact]
		public void Capture_DoubleClickReportsTheLinkedCopy()
		{
			using (Form form = new Form())
			{
				LineViewCtl viewer = Ui.Host(form);
				viewer.DisplayDemoMap();
				viewer.CurrentTool = LVTool.CaptureObject;
				IMapObject got = null;
				Layer gotLayer = null;
				double gotX = 0, gotY = 0;
				viewer.MapObjectDbClk += delegate(IMapObject obj, Layer atlayer, int x, int y, double cx, double cy)
				{
					got = obj; gotLayer = atlayer; gotX = cx; gotY = cy;
				};

				// The copy twice as large, moved by (400, 100): the pentagon's centre lands at (500, 200).
				Point copy = Ui.ScreenOf(viewer, 500, 200);
				Ui.Tap(viewer, copy);
				// The first tap alone raises no double-click event; the second tap at the same
				// spot raises it with the map point under the cursor.
				Assert.Null(got);
				Ui.Tap(viewer, copy);

				Assert.Equal(MapObjectType.LinkMapObj, got.MAPOBJECT_TYPE);
				Assert.Equal("图层001", gotLayer.Name);
				Assert.Equal(500, gotX, 1 / viewer.Zoom);
				Assert.Equal(200, gotY, 1 / viewer.Zoom);
				Assert.Same(got, viewer.CapturedMapObject);
			}
		}

		[Fact]
		public void SetCenterTool_ClickedPointBecomesTheCentre()
		{
			using (Form form = new Form())
			{
				LineViewCtl viewer = Ui.Host(form);
				viewer.DisplayDemoMap();
				viewer.CurrentTool = LVTool.SetCenter;
				// The map point under screen (60, 200) is taken before the tap and must then land
				// within a pixel of the control's centre.
				double cx = LineViewCtl.XToCX(60, viewer.OffsetX, viewer.Zoom);
				double cy = LineViewCtl.YToCY(200, viewer.OffsetY, viewer.Zoom);

				Ui.Tap(viewer, new Point(60, 200));

				Point now = Ui.ScreenOf(viewer, cx, cy);
				Assert.InRange(now.X, viewer.Width / 2 - 1, viewer.Width / 2 + 1);
				Assert.InRange(now.Y, viewer.Height / 2 - 1, viewer.Height / 2 + 1);
				Assert.Equal(1, viewer.PreviousViewCount);
			}
		}

		[Fact]
		public void ZoomToRect_DirectionChoosesTheActionAndShortDragsDoNothing()
		{
			using (Form form = new Form())
			{
				LineViewCtl viewer = Ui.Host(form);
				viewer.DisplayDemoMap();
				double fit = viewer.Zoom, ox = viewer.OffsetX;

				// This 24 by 20 pixel box leaves the zoom and offset exactly as they were.
				viewer.ZoomToRect(100, 100, 124, 80);
				Assert.Equal(fit, viewer.Zoom);
				Assert.Equal(ox, viewer.OffsetX);

				// Left to right, downward: zoom in, the box stretched to fill the control.
				viewer.ZoomToRect(40, 40, 200, 200);
				// 40 to 200 inclusive spans 161 pixels, so the zoom scales by the smaller of
				// Width/161 and Height/161.
				double zoomIn = fit * System.Math.Min(viewer.Width / 161.0, viewer.Height / 161.0);
				Assert.Equal(zoomIn, viewer.Zoom, 9);
				// Each result is pushed, so the later direction-based drags have a previous view
				// and a next view to move between.
				viewer.PushCurrentView();

				// Right to left, upward: zoom out by the share of the control the box covers.
				viewer.ZoomToRect(200, 200, 40, 40);
				double zoomOut = zoomIn * System.Math.Max(161.0 / viewer.Width, 161.0 / viewer.Height);
				Assert.Equal(zoomOut, viewer.Zoom, 9);
				viewer.PushCurrentView();

				// Right to left, downward: previous view; left to right, upward: next view.
				viewer.ZoomToRect(200, 40, 40, 200);
				Assert.Equal(zoomIn, viewer.Zoom, 9);
				viewer.ZoomToRect(40, 200, 200, 40);
				Assert.Equal(zoomOut, viewer.Zoom, 9);
			}
		}

		[Fact]
		public void ZoomToDev_SelectsAndCentresTheDeviceOrReportsNone()
		{
			using (Form form = new Form())
			{
				LineViewCtl viewer = Ui.Host(form);
				CSimpleDev dev = new CSimpleDev(7, 1, "dev7", new CCircle(100, 100, 10, 0x010101, 0xFFFFFF));
				Layer layer = new Layer();
				layer.Add(new CPolygon(4, 0, 0, 300, 0));
				layer.Add(dev);
				viewer.LAYERSET.Add(layer);
				viewer.ZoomToViewbox();

				Assert.True(viewer.ZoomToDev(7));
				Assert.Same(dev, viewer.CapturedMapObject);
				Assert.True(dev.SELECTED);
				Assert.Equal(100, viewer.ClientRectD.CenterX, 1 / viewer.Zoom);
				Assert.Equal(100, viewer.ClientRectD.CenterY, 1 / viewer.Zoom);

				// An unknown device id returns false and also drops the earlier capture and
				// selection.
				Assert.False(viewer.ZoomToDev(8));
				Assert.Null(viewer.CapturedMapObject);
				Assert.False(dev.SELECTED);
			}
		}

		[Fact]
		public void ViewStack_WrapsDropsForwardViewsAndKeepsViewsOnSetLength()
		{
			// With room for four views, five pushes overwrite the oldest. Zooms 2 to 5 remain, 5
			// is current, and 4, 3 and 2 can be walked back.
			MapViewStack stack = new MapViewStack(4);
			for (int i = 1; i <= 5; i++)
				stack.Push(new MapView(0, 0, i));
			MapView mv;
			Assert.Equal(3, stack.PreviousViewsCount);
			Assert.True(stack.GetPreviousView(out mv)); Assert.Equal(4, mv.Zoom);
			Assert.True(stack.GetPreviousView(out mv)); Assert.Equal(3, mv.Zoom);
			Assert.True(stack.GetPreviousView(out mv)); Assert.Equal(2, mv.Zoom);
			Assert.False(stack.GetPreviousView(out mv));

			// Pushing after stepping back discards the forward views, so 9 sits on top of 2 with
			// nothing ahead.
			stack.Push(new MapView(0, 0, 9));
			Assert.Equal(0, stack.NextViewsCount);
			Assert.True(stack.GetPreviousView(out mv)); Assert.Equal(2, mv.Zoom);

			// Current 2 with 9 ahead and nothing behind: a shorter stack keeps both.
			stack.SetLength(3);
			Assert.Equal(3, stack.Lenth);
			Assert.False(stack.GetPreviousView(out mv));
			Assert.True(stack.GetNextView(out mv)); Assert.Equal(9, mv.Zoom);
			Assert.False(stack.GetNextView(out mv));
		}

		[Fact]
		public void Options_ShowPresetsOkAppliesCancelDoesNot()
		{
			using (Form form = new Form())
			{
				LineViewCtl viewer = Ui.Host(form);
				LVOptionDlg dlg = new LVOptionDlg(viewer);
				ComboBox zoom = Ui.Field<ComboBox>(dlg, "cbZoomfactor");
				ComboBox stack = Ui.Field<ComboBox>(dlg, "cbStacklenth");
				ComboBox step = Ui.Field<ComboBox>(dlg, "cbDrawstep");
				ComboBox error = Ui.Field<ComboBox>(dlg, "cbCaptureError");
				ComboBox dbclk = Ui.Field<ComboBox>(dlg, "cbDbClkInterval");
				Assert.Equal(1, zoom.SelectedIndex);
				Assert.Equal(1, stack.SelectedIndex);
				Assert.Equal(1, step.SelectedIndex);
				Assert.Equal(0, error.SelectedIndex);
				Assert.Equal(1, dbclk.SelectedIndex);

				zoom.SelectedIndex = 2;
				stack.SelectedIndex = 0;
				step.SelectedIndex = 3;
				error.SelectedIndex = 2;
				dbclk.SelectedIndex = 2;
				// OK turns the chosen indexes into values: zoom index 2 gives 2.0, stack index 0
				// gives 4, step index 3 gives 0, error index 2 gives 10 and interval index 2 gives
				// 800.
				Ui.Click(dlg, "btOk");
				Assert.Equal(2.0, viewer.ZoomFactor);
				Assert.Equal(4, viewer.StackLength);
				Assert.Equal(0, viewer.DrawStep);
				Assert.Equal(10, viewer.CaptureError);
				Assert.Equal(800, viewer.DbClkInterval);

				viewer.DisplayDemoMap();
				double fit = viewer.Zoom;
				viewer.ZoomIn();
				// The new factor takes effect at once: one zoom-in doubles the fitted zoom.
				Assert.Equal(fit * 2, viewer.Zoom, 9);

				dlg = new LVOptionDlg(viewer);
				Ui.Field<ComboBox>(dlg, "cbZoomfactor").SelectedIndex = 0;
				// Cancel leaves the factor at 2.0 even though the combo was moved to index 0.
				Ui.Click(dlg, "btCancel");
				Assert.Equal(2.0, viewer.ZoomFactor);
			}
		}
	}
}
