/*
 * Hosts a LineViewLib map viewer in a Windows Forms window and turns menu and toolbar commands
 * into calls on it. The constructor builds the viewer after the designer code and subscribes to
 * its object double-click event, which reports the hit object's type, layer and coordinates. File
 * commands take paths from the common dialogs and pass them to LoadFile and SaveFile, which report
 * failure through a bool and an out message. The tool menu items share m_LastCheckedMenuItem to
 * keep one check mark, and the toolbar buttons move through or add to the viewer's view history.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LineViewLib;

namespace GisCtlDemo2
{
	/// <summary>
	/// Main window; it owns one map viewer control and routes every menu and toolbar command to it.
	/// </summary>
	public class MainFrm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Not created in InitializeComponent; every handler below relies on the constructor having
		/// set it.
		/// </summary>
		private LineViewLib.LineViewCtl m_LineViewer;

		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mnDrawDemo;
		private System.Windows.Forms.MenuItem mnOpenPic;
		private System.Windows.Forms.MenuItem mnSavePic;

		private System.Windows.Forms.MenuItem mnLayerMgr;
		private System.Windows.Forms.MenuItem mnNaviDlg;
		private System.Windows.Forms.MenuItem mnClosePic;
		private System.Windows.Forms.MenuItem mnExit;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem mnAbout;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem mnCurTool;
		private System.Windows.Forms.MenuItem mnToolPan;
		private System.Windows.Forms.MenuItem mnToolZoomRect;
		private System.Windows.Forms.MenuItem mnToolSelObj;
		private System.Windows.Forms.MenuItem mnToolSetCenter;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnOptionsDlg;
		private System.Windows.Forms.ToolBarButton toolBarButton0;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// The tool submenu item that is currently checked. It stays null until a tool is first
		/// chosen, so at start no item shows a check.
		/// </summary>
		private System.Windows.Forms.MenuItem m_LastCheckedMenuItem = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		public MainFrm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			// The viewer is built in code after InitializeComponent, sized to the whole form and
			// initialised before it is parented to the form; docked, it then fills the client area
			// and follows the window.
			m_LineViewer = new LineViewCtl();
			m_LineViewer.Bounds = new Rectangle(0,0,this.Width,this.Height);
			m_LineViewer.Dock = DockStyle.Fill;
			m_LineViewer.Init();
			m_LineViewer.Parent = this;
			// Double-clicking a map object raises this event, which shows its details in a message
			// box.
			m_LineViewer.MapObjectDbClk += new LineViewLib.MapObjectEventHandler(this.m_LineViewer_MapObjectDbClk);
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The viewer was parented to the form, so it sits in Controls and is disposed along
			// with the form here.
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainFrm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnExit = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnAbout = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnDrawDemo = new System.Windows.Forms.MenuItem();
			this.mnOpenPic = new System.Windows.Forms.MenuItem();
			this.mnSavePic = new System.Windows.Forms.MenuItem();
			this.mnClosePic = new System.Windows.Forms.MenuItem();
			this.mnNaviDlg = new System.Windows.Forms.MenuItem();
			this.mnLayerMgr = new System.Windows.Forms.MenuItem();
			this.mnOptionsDlg = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnCurTool = new System.Windows.Forms.MenuItem();
			this.mnToolPan = new System.Windows.Forms.MenuItem();
			this.mnToolZoomRect = new System.Windows.Forms.MenuItem();
			this.mnToolSelObj = new System.Windows.Forms.MenuItem();
			this.mnToolSetCenter = new System.Windows.Forms.MenuItem();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton0 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.mnExit);
			this.menuItem1.MenuItems.Add(this.menuItem3);
			this.menuItem1.MenuItems.Add(this.mnAbout);
			this.menuItem1.MenuItems.Add(this.menuItem10);
			this.menuItem1.MenuItems.Add(this.mnDrawDemo);
			this.menuItem1.MenuItems.Add(this.mnOpenPic);
			this.menuItem1.MenuItems.Add(this.mnSavePic);
			this.menuItem1.MenuItems.Add(this.mnClosePic);
			this.menuItem1.MenuItems.Add(this.mnNaviDlg);
			this.menuItem1.MenuItems.Add(this.mnLayerMgr);
			this.menuItem1.MenuItems.Add(this.mnOptionsDlg);
			this.menuItem1.MenuItems.Add(this.menuItem2);
			this.menuItem1.MenuItems.Add(this.mnCurTool);
			this.menuItem1.Text = "矢量图控件";
			// 
			// mnExit
			// 
			this.mnExit.Text = "退出程序 exit";
			this.mnExit.Click += new System.EventHandler(this.mnExit_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// mnAbout
			// 
			this.mnAbout.Text = "关于本程序 about";
			this.mnAbout.Click += new System.EventHandler(this.mnAbout_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Text = "-";
			// 
			// mnDrawDemo
			// 
			this.mnDrawDemo.Text = "绘制样例 demo";
			this.mnDrawDemo.Click += new System.EventHandler(this.mnDrawDemo_Click);
			// 
			// mnOpenPic
			// 
			this.mnOpenPic.Text = "打开图形 open";
			this.mnOpenPic.Click += new System.EventHandler(this.mnOpenPic_Click);
			// 
			// mnSavePic
			// 
			this.mnSavePic.Text = "保存图形 save";
			this.mnSavePic.Click += new System.EventHandler(this.mnSavePic_Click);
			// 
			// mnClosePic
			// 
			this.mnClosePic.Text = "关闭图形 close";
			this.mnClosePic.Click += new System.EventHandler(this.mnClosePic_Click);
			// 
			// mnNaviDlg
			// 
			this.mnNaviDlg.Text = "导航器 navi";
			this.mnNaviDlg.Click += new System.EventHandler(this.mnNaviDlg_Click);
			// 
			// mnLayerMgr
			// 
			this.mnLayerMgr.Text = "图层管理 layer";
			this.mnLayerMgr.Click += new System.EventHandler(this.mnLayerMgr_Click);
			// 
			// mnOptionsDlg
			// 
			this.mnOptionsDlg.Text = "选项设置 option";
			this.mnOptionsDlg.Click += new System.EventHandler(this.mnOptionsDlg_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "-";
			// 
			// mnCurTool
			// 
			this.mnCurTool.MenuItems.Add(this.mnToolPan);
			this.mnCurTool.MenuItems.Add(this.mnToolZoomRect);
			this.mnCurTool.MenuItems.Add(this.mnToolSelObj);
			this.mnCurTool.MenuItems.Add(this.mnToolSetCenter);
			this.mnCurTool.Text = "当前工具 tool";
			// 
			// mnToolPan
			// 
			this.mnToolPan.Text = "平移 pan";
			this.mnToolPan.Click += new System.EventHandler(this.mnToolPan_Click);
			// 
			// mnToolZoomRect
			// 
			this.mnToolZoomRect.Text = "矩形缩放 rect";
			this.mnToolZoomRect.Click += new System.EventHandler(this.mnToolZoomRect_Click);
			// 
			// mnToolSelObj
			// 
			this.mnToolSelObj.Text = "选取对象 capture";
			this.mnToolSelObj.Click += new System.EventHandler(this.mnToolSelObj_Click);
			// 
			// mnToolSetCenter
			// 
			this.mnToolSetCenter.Text = "设置中心点 center";
			this.mnToolSetCenter.Click += new System.EventHandler(this.mnToolSetCenter_Click);
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.Add(this.toolBarButton0);
			this.toolBar1.Buttons.Add(this.toolBarButton1);
			this.toolBar1.Buttons.Add(this.toolBarButton2);
			this.toolBar1.Buttons.Add(this.toolBarButton3);
			this.toolBar1.Buttons.Add(this.toolBarButton4);
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButton0
			// 
			this.toolBarButton0.ImageIndex = 0;
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.ImageIndex = 1;
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.ImageIndex = 8;
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.ImageIndex = 3;
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.ImageIndex = 4;
			// 
			// imageList1
			// 
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// MainFrm
			// 
			this.ClientSize = new System.Drawing.Size(240, 258);
			this.Controls.Add(this.toolBar1);
			this.Menu = this.mainMenu1;
			this.Text = "矢量图控件DEMO";
		}
		#endregion

		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// STAThread above is required for Windows Forms and its common dialogs.
			Application.Run(new MainFrm());
		}
		/// <summary>
		/// x and y are client-area pixels of the mouse, and cx and cy the same point in map
		/// coordinates.
		/// </summary>
		private void m_LineViewer_MapObjectDbClk(IMapObject obj, Layer atlayer,int x,int y,double cx,double cy)
		{
			// Map coordinates are rounded to four decimals, so 116.397128 shows as 116.3971.
			string msg = String.Format("对象类型: {0} 所在图层：{1}\r\n鼠标客户区坐标: ({2},{3})\r\n鼠标地图坐标:({4},{5})",
				obj.MAPOBJECT_TYPE,atlayer.Name,x,y,Math.Round(cx,4),Math.Round(cy,4));
				System.Windows.Forms.MessageBox.Show(msg, "地图对象信息",
					System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Information,
					System.Windows.Forms.MessageBoxDefaultButton.Button1);
		}

		private void mnExit_Click(object sender, System.EventArgs e)
		{
			// Closing the main form ends Application.Run in Main, so the program exits.
			this.Close();
		}

		private void mnAbout_Click(object sender, System.EventArgs e)
		{
			AboutDlg dlg = new AboutDlg();
			dlg.ShowDialog();
			// A form shown with ShowDialog is not disposed on close, so it is disposed here
			// explicitly.
			dlg.Dispose();
		}

		private void mnDrawDemo_Click(object sender, System.EventArgs e)
		{
			m_LineViewer.DisplayDemoMap();
		}

		private void mnOpenPic_Click(object sender, System.EventArgs e)
		{
			//打开文件
			System.Windows.Forms.OpenFileDialog filedlg = new System.Windows.Forms.OpenFileDialog();
			// The third filter lets any file through to LoadFile.
			filedlg.Filter = "*.lvf (矢量图形）|*.lvf|*.mif (MapInfo文件)|*.mif|*.* (所有文件)|*.*";

			string filename;
			// On Cancel the method returns before the viewer is touched, so the open map stays as
			// it was.
			DialogResult ret = filedlg.ShowDialog();
			if(ret==DialogResult.OK)
			{
				filename = filedlg.FileName;
			}
			else
			{
				return;
			}

			string errmsg;
			if(!m_LineViewer.LoadFile(filename,out errmsg))
			{
				// The cursor is put back to the default before the error box appears; this line
				// runs only when loading fails.
				Cursor.Current = Cursors.Default;
				MessageBox.Show("打开文件失败!\r\n" + errmsg);
			}
		}

		private void mnSavePic_Click(object sender, System.EventArgs e)
		{
			//保存文件
			System.Windows.Forms.SaveFileDialog filedlg = new System.Windows.Forms.SaveFileDialog();
			filedlg.Filter = "*.lvf (矢量图形）|*.lvf|*.mif (Mif File)|*.mif";

			string filename;
			// -1 is never used: the cancel path returns before the switch, and OK overwrites it.
			int index = -1;
			DialogResult ret = filedlg.ShowDialog();
			if(ret==DialogResult.OK)
			{
				filename = filedlg.FileName;
				index = filedlg.FilterIndex;
			}
			else
			{
				return;
			}
			//输出文件格式
			switch(index)
			{
				// FilterIndex is one-based and follows the filter order, so 1 is lvf and 2 is mif;
				// choosing mif and typing "roads" saves to "roads.mif".
				case 1: //lvf 矢量地图文件
				{
					if(!filename.EndsWith(".lvf"))
						filename +=".lvf";
					break;
				}

				case 2: //mif 地图交换格式文件
				{
					if(!filename.EndsWith(".mif"))
						filename += ".mif";
					break;
				}
				// No extension is appended here, and the name goes to SaveFile as typed.
				default:
					break;
			}



			string errmsg;
			// On success the message shows the final name, including any extension added above.
			if(!m_LineViewer.SaveFile(filename,out errmsg))
				MessageBox.Show(errmsg);
			else
				MessageBox.Show("地图保存完成！\r\n" + filename);
		}

		private void mnClosePic_Click(object sender, System.EventArgs e)
		{
			// The viewer itself clears the current map; nothing on the form changes.
			m_LineViewer.CloseMap();
		}

		private void mnNaviDlg_Click(object sender, System.EventArgs e)
		{
			// A new navigator is built on every click and is not disposed here, so repeated clicks
			// open several windows.
			LVNaviDlg dlg = new LVNaviDlg(m_LineViewer);
			// Shown modeless, unlike the layer and option dialogs, so the navigator stays open
			// while the map is used.
			dlg.Show();
		}

		private void mnLayerMgr_Click(object sender, System.EventArgs e)
		{
			// The dialog gets the viewer itself, so changes made in it act on the live map; it is
			// disposed once it closes.
			LVLayerDlg dlg = new LVLayerDlg(m_LineViewer);
			dlg.ShowDialog();
			dlg.Dispose();
		}

		private void mnOptionsDlg_Click(object sender, System.EventArgs e)
		{
			LVOptionDlg dlg = new LVOptionDlg(m_LineViewer);
			dlg.ShowDialog();
			dlg.Dispose();
		}

		/// <summary>
		/// Each tool handler unchecks the previous item, checks the sender and records it, so only
		/// one tool item is checked at a time.
		/// </summary>
		private void mnToolPan_Click(object sender, System.EventArgs e)
		{
			if(m_LastCheckedMenuItem != null)
				m_LastCheckedMenuItem.Checked = false;

			// Each handler is wired to its own item only, so sender is always that MenuItem and
			// the cast does not yield null.
			System.Windows.Forms.MenuItem mi = sender as System.Windows.Forms.MenuItem;
			mi.Checked = true;

			m_LastCheckedMenuItem = mi;

			// The viewer's tool changes only after the check marks are updated, so the menu and
			// the active tool match.
			m_LineViewer.CurrentTool = LVTool.Pan;
		}

		private void mnToolZoomRect_Click(object sender, System.EventArgs e)
		{
			if(m_LastCheckedMenuItem != null)
				m_LastCheckedMenuItem.Checked = false;

			System.Windows.Forms.MenuItem mi = sender as System.Windows.Forms.MenuItem;
			mi.Checked = true;

			m_LastCheckedMenuItem = mi;

			m_LineViewer.CurrentTool = LVTool.ZoomToRect;
		}

		private void mnToolSelObj_Click(object sender, System.EventArgs e)
		{
			if(m_LastCheckedMenuItem != null)
				m_LastCheckedMenuItem.Checked = false;

			System.Windows.Forms.MenuItem mi = sender as System.Windows.Forms.MenuItem;
			mi.Checked = true;

			m_LastCheckedMenuItem = mi;

			m_LineViewer.CurrentTool = LVTool.CaptureObject;
		}

		private void mnToolSetCenter_Click(object sender, System.EventArgs e)
		{
			if(m_LastCheckedMenuItem != null)
				m_LastCheckedMenuItem.Checked = false;

			System.Windows.Forms.MenuItem mi = sender as System.Windows.Forms.MenuItem;
			mi.Checked = true;

			m_LastCheckedMenuItem = mi;

			m_LineViewer.CurrentTool = LVTool.SetCenter;
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Actions follow the button's position in the collection, not its ImageIndex; button 2
			// uses image 8. Reordering the buttons changes which action runs.
			switch(toolBar1.Buttons.IndexOf(e.Button))
			{
				// Indexes 0 to 4 match the five buttons added in InitializeComponent; a sixth
				// button would fall through the switch and do nothing.
				case 0:
					// Moving through history pushes nothing. Each zoom below pushes the new view
					// after changing it, so that view can be returned to.
					m_LineViewer.GotoPreviousView();
					break;
				case 1:
					m_LineViewer.GotoNextView();
					break;
				case 2:
					// Zooms to the viewer's view box and then records that view so the back button
					// can return to it.
					m_LineViewer.ZoomToViewbox();
					m_LineViewer.PushCurrentView();
					break;
				case 3:
					m_LineViewer.ZoomIn();
					m_LineViewer.PushCurrentView();
					break;
				case 4:
					m_LineViewer.ZoomOut();
					m_LineViewer.PushCurrentView();
					break;
			}
		}
	}
}
