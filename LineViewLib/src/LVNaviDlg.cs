/*
 * Shows a small overview of the viewer's map with a blue frame marking the main view's visible
 * area, and lets the user move that view from it. The viewer renders the overview into
 * m_PreviewMap. UpdateView copies it into the m_MemBitmap back buffer and draws the frame, and the
 * panel's Paint only copies that buffer to the screen. When the viewer redraws, only the frame
 * moves; when its map changes, the overview is rendered again. Dragging the frame, clicking
 * elsewhere or pressing the buttons pans or zooms the viewer, and closing the dialog detaches it
 * from the viewer's events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LineViewLib
{
	/// <summary>
	/// 导航器对话框
	/// </summary>
	public partial class LVNaviDlg : Form
	{
		/// <summary>
		/// Overview image rendered at the back buffer's size; parts of it are copied back over the
		/// buffer to erase an old frame.
		/// </summary>
		private Bitmap m_PreviewMap = null;
		private Bitmap m_MemBitmap = null;
		private Graphics m_MemGraphics = null;
		private LineViewCtl m_viewer = null;
		/// <summary>
		/// Main view's visible area in panel pixels, not clipped; drags move it and the pan buttons
		/// take their step from its size.
		/// </summary>
		private Rectangle m_ClientRc = Rectangle.Empty;
		/// <summary>
		/// The drawn part of m_ClientRc, kept 2 pixels inside the panel edges; MouseDown also uses
		/// it as the area where a drag can start.
		/// </summary>
		private Rectangle m_ClippedClientRc = Rectangle.Empty;
		private Color m_ClientRcColor = Color.Blue;
		private Pen m_Pen = null;
		/// <summary>
		/// Offset and zoom that map world coordinates to panel pixels for the current overview,
		/// filled in by DrawPreviewMap.
		/// </summary>
		private MapView m_NaviView = MapView.Default; 
		/// <summary>
		/// True while the frame is being dragged; MapRedrawed is ignored then, so the viewer cannot
		/// move the frame under the mouse.
		/// </summary>
		private bool b_PaningClientRc = false;
		private Point m_PointDown = Point.Empty;
		/// <summary>
		/// Mouse position at the previous move, so each MouseMove offsets the frame by the change
		/// since then.
		/// </summary>
		private Point m_PointLast = Point.Empty;

		#region Define Controls
		private NaviPanel m_NaviPanel;
		private System.Windows.Forms.Button btLeft;
		private System.Windows.Forms.Button btRight;
		private System.Windows.Forms.Button btUp;
		private System.Windows.Forms.Button btDown;
		private System.Windows.Forms.Button btZoomIn;
		private System.Windows.Forms.Button btZoomOut;
		#endregion

		/// <summary>
		/// constructor
		/// </summary>
		public LVNaviDlg(LineViewCtl viewer)
		{
			InitializeComponent();
			m_viewer = viewer;
			// Init subscribes to m_viewer's events and renders from it, so the viewer must be
			// stored first.
			Init();
		}

		/// <summary>
		/// Creates the overview panel and its back buffer, follows the viewer's redraws and map
		/// changes, and draws the first overview.
		/// </summary>
		private void Init()
		{
			m_NaviPanel = new NaviPanel();
			m_NaviPanel.Location = new System.Drawing.Point(0,0);
			m_NaviPanel.Size = new System.Drawing.Size(160,120);
			m_NaviPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.m_NaviPanel_Paint);
			m_NaviPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_NaviPanel_MouseDown);
			m_NaviPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_NaviPanel_MouseMove);
			m_NaviPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_NaviPanel_MouseUp);
			this.Controls.Add(m_NaviPanel);

			// The back buffer matches the panel size, so the panel must be sized before this line.
			m_MemBitmap = new Bitmap(m_NaviPanel.Width, m_NaviPanel.Height);
			m_MemGraphics = Graphics.FromImage(m_MemBitmap);

			m_viewer.MapRedrawed += new MapRedrawedHandler(m_viewer_MapRedrawed);
			m_viewer.PreviewMapChanged += new PreviewMapChangedHandler(m_viewer_PreviewMapChanged);

			// UpdatePreviewMap reads the back buffer's size, so it runs only after the buffer is
			// created.
			UpdatePreviewMap();
			UpdateView();
		}

		/// <summary>
		/// 向图形内容发出"重绘所有图形"请求，并将结果保存到内存图像
		/// <para>应该在map数据发生变化、或layerset->TransformMatrix做了变化后调用</para>
		/// </summary>
		public void UpdatePreviewMap()
		{
			if(m_viewer != null)
			{
				// The preview is drawn at the back buffer's size, so m_MemBitmap must already
				// exist and DrawImage at 0,0 covers it fully. The old preview is released.
				if(m_PreviewMap != null) m_PreviewMap.Dispose();
				m_PreviewMap = m_viewer.DrawPreviewMap(new Rectangle(0,0,m_MemBitmap.Width,m_MemBitmap.Height), out m_NaviView);
				// Setting the old frame area to the whole panel makes the next UpdateView
				// invalidate the entire panel, since it unions with this rectangle.
				m_ClippedClientRc = m_NaviPanel.ClientRectangle;
			}
		}

		/// <summary>
		/// 将内存图像绘制到对话框中
		/// <para>应该在缩放地图、平移地图后调用</para>
		/// </summary>		
		public void UpdateView()
		{
			if(m_viewer == null) return;
			if(m_PreviewMap == null) UpdatePreviewMap();
			// Copying the whole overview erases any frame drawn earlier.
			m_MemGraphics.DrawImage(m_PreviewMap, 0, 0);
			Rectangle oldClippedClientRc = m_ClippedClientRc;
			// A pen left by UpdateClippedClientRc is released before this one replaces it.
			if(m_Pen != null) m_Pen.Dispose();
			m_Pen = new Pen(m_ClientRcColor);
			// With no layers no frame is drawn and m_ClippedClientRc keeps its previous value.
			if(m_viewer.LayersCount > 0)
			{
				//主图中可视区域
				m_ClientRc = LineViewCtl.CRectDToRect(m_viewer.ClientRectD, m_NaviView);
				m_ClippedClientRc = GetClippedClientRc(m_ClientRc);
				m_MemGraphics.DrawRectangle(m_Pen, GetClippedClientRc(m_ClientRc));
			}
			m_Pen.Dispose();
			m_Pen = null;
			// Only the old and new frame areas are repainted, grown by 2 pixels on each side so
			// the outlines on their edges are covered.
			Rectangle rc = Rectangle.Union(oldClippedClientRc, m_ClippedClientRc);
			rc.Inflate(2,2);
			m_NaviPanel.Invalidate(rc);
		}

		/// <summary>
		/// 结束对话框
		/// </summary>
		public void EndDialog()
		{
			this.Close();
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		private void LVNaviDlg_Closing(object sender, CancelEventArgs e)
		{
			if(m_viewer != null)
			{
				m_viewer.MapRedrawed -= new MapRedrawedHandler(m_viewer_MapRedrawed);
				// Detaching stops the viewer from calling back into a closed dialog; removing a
				// newly built delegate works because delegates compare by target and method.
				m_viewer.PreviewMapChanged -= new PreviewMapChangedHandler(m_viewer_PreviewMapChanged);
			}
			m_viewer = null;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.btZoomIn = new System.Windows.Forms.Button();
			this.btZoomOut = new System.Windows.Forms.Button();
			this.btLeft = new System.Windows.Forms.Button();
			this.btRight = new System.Windows.Forms.Button();
			this.btUp = new System.Windows.Forms.Button();
			this.btDown = new System.Windows.Forms.Button();
			this.btZoomIn.Location = new System.Drawing.Point(136,120);
			this.btZoomIn.Size = new System.Drawing.Size(24,20);
			this.btZoomIn.Text = "+";
			this.btZoomIn.Click += new System.EventHandler(this.btZoomIn_Click);
			this.btZoomOut.Location = new System.Drawing.Point(0,120);
			this.btZoomOut.Size = new System.Drawing.Size(24,20);	
			this.btZoomOut.Text = "-";
			this.btZoomOut.Click += new System.EventHandler(this.btZoomOut_Click);
			this.btLeft.Location = new System.Drawing.Point(24,120);
			this.btLeft.Size = new System.Drawing.Size(28,20);
			this.btLeft.Text = "←";
			this.btLeft.Click += new System.EventHandler(this.btLeft_Click);
			this.btRight.Location = new System.Drawing.Point(52,120);
			this.btRight.Size = new System.Drawing.Size(28,20);
			this.btRight.Text = "→";
			this.btRight.Click += new System.EventHandler(this.btRight_Click);
			this.btUp.Location = new System.Drawing.Point(80,120);
			this.btUp.Size = new System.Drawing.Size(28,20);
			this.btUp.Text = "↑";
			this.btUp.Click += new System.EventHandler(this.btUp_Click);
			this.btDown.Location = new System.Drawing.Point(108,120);
			this.btDown.Size = new System.Drawing.Size(28,20);
			this.btDown.Text = "↓";
			this.btDown.Click += new System.EventHandler(this.btDown_Click);

			this.ClientSize = new System.Drawing.Size(160,143);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btZoomOut,
																		  this.btLeft,
																		  this.btRight,
																		  this.btUp,
																		  this.btDown,
																		  this.btZoomIn});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text="导航器";
			this.Closing += new CancelEventHandler(LVNaviDlg_Closing);
		}

		#endregion

		/// <summary>
		/// 导航图的Panel
		/// </summary>
		public class NaviPanel : Panel
		{
			/// <summary>
			/// Left empty so the panel is not cleared before Paint covers it with the full back
			/// buffer.
			/// </summary>
			protected override void OnPaintBackground(PaintEventArgs e)
			{
			}

		}

		private void m_NaviPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.DrawImage(m_MemBitmap, 0, 0);
		}

		private void btZoomOut_Click(object sender, System.EventArgs e)
		{
			if(m_viewer != null)
			{
				m_viewer.ZoomOut();
				m_viewer.PushCurrentView();
			}
		}

		private void btZoomIn_Click(object sender, System.EventArgs e)
		{
			if(m_viewer != null)
			{
				m_viewer.ZoomIn();
				m_viewer.PushCurrentView();
			}
		}

		/// <summary>
		/// 取得在导航器窗口中显示的客户区
		/// </summary>
		/// <param name="rc">客户区窗口</param>
		/// <returns></returns>
		private Rectangle GetClippedClientRc(Rectangle rc)
		{
			if(m_NaviPanel != null)
			{
				int w = m_NaviPanel.Width;
				int h = m_NaviPanel.Height;
				// Clamps the frame to the range 2 to width-3 and 2 to height-3. Example with a
				// 160x120 panel and rc (-10,5,50,200): left 2, top 5, right 40, bottom 117, giving
				// (2,5,38,112).
				int left = Math.Max(rc.X, 2);
				int top = Math.Max(rc.Y, 2);
				int right = Math.Min(rc.Right, w-3);
				int bottom = Math.Min(rc.Bottom, h-3);
				return new Rectangle(left,top,right-left,bottom-top);
			}
			return Rectangle.Empty;
		}

		/// <summary>
		/// 根据系数求缩放后的矩形
		/// </summary>
		/// <param name="rc">原矩形</param>
		/// <param name="factor">缩放系数</param>
		/// <returns>缩放后的矩形</returns>
		private Rectangle GetZoomedRect(Rectangle rc, double factor)
		{
			// Keeps the centre and scales the size, truncating to integers. Example rc
			// (10,10,40,20) with factor 0.5: centre (30,20), size 20x10, result (20,15,20,10).
			int cx = rc.X + rc.Width/2;
			int cy = rc.Y + rc.Height/2;
			int width = (int)(rc.Width * factor);
			int height = (int)(rc.Height * factor);
			return new Rectangle(cx-width/2, cy-height/2, width, height);
		}

		/// <summary>
		/// 由主视图的裁剪镜头(在导航窗口中)绘制导航裁剪镜头
		/// </summary>
		/// <param name="clientRc">导航窗口中窗口裁剪镜头</param>
		private void UpdateClippedClientRc(Rectangle clientRc)
		{
			// The pen stays alive across drag moves and is released in MouseUp or replaced in
			// UpdateView.
			if(m_Pen == null)
				m_Pen = new Pen(m_ClientRcColor);
			else
				m_Pen.Color = m_ClientRcColor;
			Rectangle oldRc = m_ClippedClientRc;
			m_ClippedClientRc = GetClippedClientRc(clientRc);
			Rectangle rc = Rectangle.Union(oldRc, m_ClippedClientRc);
			rc.Inflate(2,2);
			// Redraws the union of the old and new frame areas from the overview, limited to the
			// panel's inner area, which erases the old frame only there before the new one is
			// drawn.
			rc.Intersect(new Rectangle(1,1,m_NaviPanel.Width-2, m_NaviPanel.Height-2));
			m_MemGraphics.DrawImage(m_PreviewMap, rc, rc, GraphicsUnit.Pixel);
			m_MemGraphics.DrawRectangle(m_Pen, m_ClippedClientRc);
			m_NaviPanel.Invalidate(rc);
		}

		#region 事件处理函数
		private void m_viewer_MapRedrawed()
		{
			// While dragging, the frame follows the mouse rather than the viewer.
			if(b_PaningClientRc) return;
			//主视图窗口改变了显示区域,更新导航窗口中的显示
			RectangleD crc = m_viewer.ClientRectD;
			m_ClientRc = LineViewCtl.CRectDToRect(crc, m_NaviView);
			UpdateClippedClientRc(m_ClientRc);
		}

		private void m_viewer_PreviewMapChanged()
		{
			//主视图窗口的地图发生了改变
			UpdatePreviewMap();
			// UpdatePreviewMap resets the frame area to the whole panel, so this UpdateView
			// repaints everything.
			UpdateView();
		}
		#endregion

		private void m_NaviPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A press inside the frame starts dragging it; a press elsewhere is left to MouseUp,
			// which recentres on it.
			if(!m_ClippedClientRc.Contains(e.X, e.Y)) return;
			b_PaningClientRc = true;
			m_PointDown.X = e.X;
			m_PointDown.Y = e.Y;
			m_PointLast = m_PointDown;
		}

		private void m_NaviPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!b_PaningClientRc) return;
			// m_ClientRc is offset unclipped, so it can leave the panel while only its clamped
			// part is drawn.
			m_ClientRc.Offset(e.X-m_PointLast.X, e.Y-m_PointLast.Y);
			UpdateClippedClientRc(m_ClientRc);
			m_PointLast.X = e.X;
			m_PointLast.Y = e.Y;
		}

		private void m_NaviPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(b_PaningClientRc)
			{
				if(m_Pen!=null)	m_Pen.Dispose();
				m_Pen = null;
				// The dragged frame is converted back to world coordinates with the overview's
				// mapping and applied to the main view. Any MapRedrawed raised during the
				// assignment still sees the drag flag set and is ignored.
				RectangleD crc = LineViewCtl.RectToCRectD(m_ClientRc, m_NaviView.OffsetX, m_NaviView.OffsetY, m_NaviView.Zoom);
				m_viewer.ClientRectD = crc;
				m_viewer.PushCurrentView();
				b_PaningClientRc = false;
			}
			else
			{
				// A release without a drag converts the clicked pixel to world coordinates and
				// centres the main view there.
				double cx = LineViewCtl.XToCX(e.X, m_NaviView.OffsetX, m_NaviView.Zoom);
				double cy = LineViewCtl.YToCY(e.Y, m_NaviView.OffsetY, m_NaviView.Zoom);
				m_viewer.SetCenter(cx,cy);
			}
		}

		private void btLeft_Click(object sender, System.EventArgs e)
		{
			// A fifth of the frame width in panel pixels, divided by the overview zoom, gives a
			// step in world units. The division by 5 is integer division: a width of 52 and zoom
			// 0.5 give 10 / 0.5 = 20.
			double deltaX = m_ClientRc.Width/5 / m_NaviView.Zoom;
			m_viewer.PanMoveMap(-deltaX, 0);
			m_viewer.PushCurrentView();
		}

		private void btRight_Click(object sender, System.EventArgs e)
		{
			double deltaX = m_ClientRc.Width/5 / m_NaviView.Zoom;
			m_viewer.PanMoveMap(deltaX, 0);
			m_viewer.PushCurrentView();
		}

		private void btUp_Click(object sender, System.EventArgs e)
		{
			double deltaY = m_ClientRc.Height/5 / m_NaviView.Zoom;
			// Up passes a positive y step and Down a negative one.
			m_viewer.PanMoveMap(0, deltaY);
			m_viewer.PushCurrentView();
		}

		private void btDown_Click(object sender, System.EventArgs e)
		{
			double deltaY = m_ClientRc.Height/5 / m_NaviView.Zoom;
			m_viewer.PanMoveMap(0, -deltaY);
			m_viewer.PushCurrentView();
		}
	}
}
