/*
 * Exercises the layer manager and navigator dialogs against a viewer showing the demo map. The
 * layer test walks the tree down to one layer and checks that the edit fields mirror it. It then
 * shows that Cancel restores the fields, while OK writes the name and visibility back into the
 * Layer held in the node's Tag. The navigator tests tie the frame rectangle in the navigator panel
 * to the viewer's visible rectangle. Dragging or tapping the panel moves the main view, and
 * zooming or panning the main view moves the frame.
 */
using System.Drawing;
using System.Windows.Forms;
using LineViewLib;
using Xunit;

namespace LineView.Tests
{
	public class DialogTests
	{
		static TreeNode Expand(LVLayerDlg dlg, TreeNode node)
		{
			// Returns the first child present after the expand step; a node that is still empty at
			// that point would throw on Nodes[0].
			Ui.Call(dlg, "tvLayers_BeforeExpand", null, new TreeViewCancelEventArgs(node, false, TreeViewAction.Expand));
			return node.Nodes[0];
		}

		[Fact]
		public void LayerManager_ShowsTheTreeRenamesHidesAndCancelRestores()
		{
			using (Form form = new Form())
			{
				LineViewCtl viewer = Ui.Host(form);
				viewer.DisplayDemoMap();
				Point circle = Ui.ScreenOf(viewer, 200, 200);
				LVLayerDlg dlg = new LVLayerDlg(viewer);
				TreeView tree = Ui.Field<TreeView>(dlg, "tvLayers");
				TextBox name = Ui.Field<TextBox>(dlg, "tbName");
				CheckBox visible = Ui.Field<CheckBox>(dlg, "cbVisible");

				Assert.Single(tree.Nodes);
				Assert.Equal("子文件夹", tree.Nodes[0].Text);
				TreeNode group = Expand(dlg, tree.Nodes[0]);
				Assert.Equal("图层组A", group.Text);
				TreeNode node = Expand(dlg, group);
				Assert.Equal("图层001", node.Text);

				tree.SelectedNode = node;
				Ui.Call(dlg, "tvLayers_AfterSelect", tree, new TreeViewEventArgs(node));
				Assert.Equal("图层001", name.Text);
				Assert.True(visible.Checked);
				Assert.Equal("7", Ui.Field<Label>(dlg, "lCountInLayer").Text);

				// Edits made after Modify and then dropped with Cancel must leave the fields
				// showing the layer's stored values again.
				Ui.Click(dlg, "btModify");
				name.Text = "道路";
				visible.Checked = false;
				Ui.Click(dlg, "btCancel");
				Assert.Equal("图层001", name.Text);
				Assert.True(visible.Checked);

				Ui.Click(dlg, "btModify");
				name.Text = "道路";
				visible.Checked = false;
				Ui.Click(dlg, "btOk");
				Layer layer = (Layer)node.Tag;
				Assert.Equal("道路", layer.Name);
				Assert.Equal("道路", node.Text);
				Assert.False(layer.Visible);
				// The demo circle at map (200, 200) belongs to this layer, so hiding the layer
				// leaves that pixel white and no object is found there.
				Assert.Equal(Color.White.ToArgb(), viewer.MemoryBitmap.GetPixel(circle.X, circle.Y).ToArgb());
				Layer atLayer;
				Assert.Null(viewer.GetMapObject(circle.X, circle.Y, 200, 200, out atLayer));
			}
		}

		static LVNaviDlg Navigator(LineViewCtl viewer, out Control panel)
		{
			LVNaviDlg dlg = new LVNaviDlg(viewer);
			panel = Ui.Field<Control>(dlg, "m_NaviPanel");
			return dlg;
		}

		static Rectangle Frame(LVNaviDlg dlg)
		{
			return Ui.Field<Rectangle>(dlg, "m_ClippedClientRc");
		}

		[Fact]
		public void Navigator_FrameDragMovesTheViewAndAClickRecentres()
		{
			using (Form form = new Form())
			{
				LineViewCtl viewer = Ui.Host(form);
				viewer.DisplayDemoMap();
				viewer.ZoomIn();
				viewer.ZoomIn();
				Control panel;
				LVNaviDlg dlg = Navigator(viewer, out panel);
				double navZoom = Ui.Field<MapView>(dlg, "m_NaviView").Zoom;
				Rectangle frame = Frame(dlg);
				Point from = new Point(frame.X + frame.Width / 2, frame.Y + frame.Height / 2);
				RectangleD before = viewer.ClientRectD;

				Ui.Drag(panel, from, new Point(from.X + 10, from.Y + 5));

				RectangleD after = viewer.ClientRectD;
				// A drag of 10 by 5 navigator pixels moves the centre by 10/navZoom and 5/navZoom
				// map units. The Y term is subtracted because a downward drag lowers the map Y,
				// and the tolerance allows two navigator pixels.
				Assert.Equal(before.CenterX + 10 / navZoom, after.CenterX, 2 / navZoom);
				Assert.Equal(before.CenterY - 5 / navZoom, after.CenterY, 2 / navZoom);
				// The whole drag adds exactly one view to the history.
				Assert.Equal(1, viewer.PreviousViewCount);

				MapView nav = Ui.Field<MapView>(dlg, "m_NaviView");
				Ui.Tap(panel, new Point(3, 3));
				// A tap at navigator pixel (3, 3) centres the main view on the map point under
				// that pixel, to within one main-view pixel.
				Assert.Equal(LineViewCtl.XToCX(3, nav.OffsetX, nav.Zoom), viewer.ClientRectD.CenterX, 1 / viewer.Zoom);
				Assert.Equal(LineViewCtl.YToCY(3, nav.OffsetY, nav.Zoom), viewer.ClientRectD.CenterY, 1 / viewer.Zoom);
				dlg.Dispose();
			}
		}

		[Fact]
		public void Navigator_FrameFollowsTheViewAndTheButtonsPan()
		{
			using (Form form = new Form())
			{
				LineViewCtl viewer = Ui.Host(form);
				viewer.DisplayDemoMap();
				Control panel;
				LVNaviDlg dlg = Navigator(viewer, out panel);
				Rectangle whole = Frame(dlg);

				viewer.ZoomIn();
				Rectangle zoomed = Frame(dlg);
				Assert.True(zoomed.Width < whole.Width);

				double ox = viewer.OffsetX;
				// The expected step is one fifth of the navigator client width, turned into map
				// units by the navigator zoom; btLeft lowers OffsetX by that step, and the frame
				// moves left with it.
				double step = Ui.Field<Rectangle>(dlg, "m_ClientRc").Width / 5 / Ui.Field<MapView>(dlg, "m_NaviView").Zoom;
				Ui.Click(dlg, "btLeft");
				Assert.Equal(ox - step, viewer.OffsetX, 9);
				Assert.True(Frame(dlg).X < zoomed.X);
				dlg.Dispose();
			}
		}
	}
}
