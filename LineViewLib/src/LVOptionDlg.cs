/*
 * Lets the user choose the viewer's zoom factor, history length, draw step, capture tolerance and
 * double-click interval from fixed presets. The constructor fills each combo box from the preset
 * arrays and preselects the entry equal to the viewer's current value. OK copies the preset at
 * each selected index back into the viewer, and Cancel closes without writing anything. Item text
 * is only a label, so the arrays carry the values, not the strings. Both buttons drop the viewer
 * reference before closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LineViewLib
{
	/// <summary>
	/// LineViewCtl控件属性选择对话框，允许设置默认选项。
	/// </summary>
	public class LVOptionDlg : Form
	{
		/// <summary>
		/// Set by the constructor and read by FillComboBoxes and btOk_Click. It is cleared once OK
		/// or Cancel is handled.
		/// </summary>
		private LineViewCtl m_viewer = null;
		/// <summary>
		/// Each array is index-aligned with its combo box items, so a selected index picks the
		/// array value directly.
		/// </summary>
		private double[] ZoomFactors = new double[]{LVDef.ZOOMFACTOR_SMALL,LVDef.ZOOMFACTOR_MEDIUM,LVDef.ZOOMFACTOR_LARGE};
		private int[] StackLengths = new int[]{LVDef.STACK_LENGTH_SMALL,LVDef.STACK_LENGTH_MEDIUM,LVDef.STACK_LENGTH_LARGE};
		/// <summary>
		/// The extra 0 means refresh only when drawing finishes. It pairs with prefix_SmallLarge[3]
		/// and exists only for the draw step.
		/// </summary>
		private int[] DrawSteps = new int[]{LVDef.DRAWSTEP_SMALL, LVDef.DRAWSTEP_MEDIUM, LVDef.DRAWSTEP_LARGE, LVDef.DRAWSTEM_NONE};
		private int[] CaptureErrors = new int[]{LVDef.CAPTURE_ERROR_SMALL, LVDef.CAPTRUE_ERROR_MEDIUM, LVDef.CAPTURE_ERROR_LARGE};
		private int[] DbClkIntervals = new int[]{LVDef.DBCLK_INTERVAL_SMALL, LVDef.DBCLK_INTERVAL_MEDIUM, LVDef.DBCLK_INTERVAL_LARGE};
		private string[] prefix_SmallLarge = new string[]{"小-","中-","大-","无-"};
		/// <summary>
		/// Speed labels are used only for the double-click intervals, in the same three-preset
		/// order.
		/// </summary>
		private string[] prefix_FastSlow = new string[]{"快-","中-","慢-"};

		#region Define Controls
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btOk;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.ComboBox cbZoomfactor;
		private System.Windows.Forms.ComboBox cbDrawstep;
		private System.Windows.Forms.ComboBox cbStacklenth;
		private System.Windows.Forms.ComboBox cbCaptureError;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cbDbClkInterval;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button btHelp;
		private System.Windows.Forms.Label label3;
		#endregion

		/// <summary>
		/// constructor
		/// </summary>
		public LVOptionDlg(LineViewCtl viewer)
		{
			InitializeComponent();
			m_viewer = viewer;
			// The viewer must be assigned before this call, because FillComboBoxes reads its
			// current values to choose the preselected items.
			FillComboBoxes();
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cbZoomfactor = new System.Windows.Forms.ComboBox();
			this.cbDrawstep = new System.Windows.Forms.ComboBox();
			this.cbStacklenth = new System.Windows.Forms.ComboBox();
			this.btOk = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.cbCaptureError = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cbDbClkInterval = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.btHelp = new System.Windows.Forms.Button();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16,16);
			this.label1.Size = new System.Drawing.Size(80, 20);
			this.label1.Text = "缩放倍数";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 48);
			this.label2.Size = new System.Drawing.Size(80,20);
			this.label2.Text = "绘图输出步进";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16,80);
			this.label3.Size = new System.Drawing.Size(80,20);
			this.label3.Text = "历史视图个数";
			// 
			// cbZoomfactor
			// 
			this.cbZoomfactor.Location = new System.Drawing.Point(104, 16);
			this.cbZoomfactor.Size = new System.Drawing.Size(88, 20);
			// 
			// cbDrawstep
			//
			this.cbDrawstep.Location = new System.Drawing.Point(104, 48);
			this.cbDrawstep.Size = new System.Drawing.Size(88, 20);
			// 
			// cbStacklenth
			// 
			this.cbStacklenth.Location = new System.Drawing.Point(104, 80);
			this.cbStacklenth.Size = new System.Drawing.Size(88, 20);
			// 
			// btOk
			// 
			this.btOk.Location = new System.Drawing.Point(200,48);
			this.btOk.Size = new System.Drawing.Size(64, 24);
			this.btOk.Text = "确定";
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// btCancel
			// 
			this.btCancel.Location = new System.Drawing.Point(200,80);
			this.btCancel.Size = new System.Drawing.Size(64, 24);
			this.btCancel.Text = "取消";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			//
			// cbCaptureError
			//
			this.cbCaptureError.Location = new System.Drawing.Point(104, 112);
			this.cbCaptureError.Size = new System.Drawing.Size(88, 20);
			// 
			// label4
			//
			this.label4.Location = new System.Drawing.Point(16, 112);
			this.label4.Size = new System.Drawing.Size(80, 20);
			this.label4.Text = "捕捉误差(pt)";
			//
			// cbDbClkInterval
			//
			this.cbDbClkInterval.Location = new System.Drawing.Point(104, 144);
			this.cbDbClkInterval.Size = new System.Drawing.Size(88, 20);
			// 
			// label5
			//
			this.label5.Location = new System.Drawing.Point(16, 144);
			this.label5.Size = new System.Drawing.Size(88, 20);
			this.label5.Text = "双击间隔(ms)";
			// 
			// btHelp
			//
			this.btHelp.Location = new System.Drawing.Point(200, 16);
			this.btHelp.Size = new System.Drawing.Size(64, 24);
			this.btHelp.Text = "帮助";
			this.btHelp.Click += new System.EventHandler(this.btHelp_Click);
			//
			// LVOptionDlg
			//
			this.ClientSize = new System.Drawing.Size(274, 183);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.btHelp,
																		   this.cbDbClkInterval,
																		   this.label5,
																		   this.cbCaptureError,
																		   this.label4,
																		   this.btCancel,
																		   this.btOk,
																		   this.cbStacklenth,
																		   this.cbDrawstep,
																		   this.cbZoomfactor,
																		   this.label3,
																		   this.label2,
																		   this.label1});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "单线图控件选项";
		}
		#endregion

		/// <summary>
		/// 用选项格式化组合框元素
		/// </summary>
		private void FillComboBoxes()
		{
			// The bound of 3 matches the three presets shared by every box; the fourth draw step
			// is added separately.
			for(int i=0;i<3;i++)
			{
				// Item i is built from preset i, so each item's position equals its array index.
				// The item text is never parsed back.
				cbDrawstep.Items.Add(prefix_SmallLarge[i] + DrawSteps[i]);
				cbStacklenth.Items.Add(prefix_SmallLarge[i] + StackLengths[i]);
				// The "##.##" format keeps at most two decimals: 1.25 shows as 1.25, 2 as 2, and
				// 1.333 as 1.33.
				cbZoomfactor.Items.Add(prefix_SmallLarge[i] + ZoomFactors[i].ToString("##.##"));
				cbCaptureError.Items.Add(prefix_SmallLarge[i] + CaptureErrors[i]);
				cbDbClkInterval.Items.Add(prefix_FastSlow[i] + DbClkIntervals[i]);
			}
			// Added after the loop so it becomes item 3 of cbDrawstep, matching DrawSteps[3].
			cbDrawstep.Items.Add(prefix_SmallLarge[3] + DrawSteps[3]);
			//DrawStep
			int n;
			// If the viewer's current value is not a preset, nothing is selected, and OK then
			// leaves that setting unchanged.
			if((n = Array.IndexOf(DrawSteps, m_viewer.DrawStep, 0, DrawSteps.Length))>=0)
				cbDrawstep.SelectedIndex = n;
			//StackLength
			if((n = Array.IndexOf(StackLengths, m_viewer.StackLength, 0, StackLengths.Length))>=0)
				cbStacklenth.SelectedIndex = n;
			//ZoomFactor
			if((n = Array.IndexOf(ZoomFactors, m_viewer.ZoomFactor, 0, ZoomFactors.Length))>=0)
				cbZoomfactor.SelectedIndex = n;
			//CaptureError
			if((n = Array.IndexOf(CaptureErrors, m_viewer.CaptureError, 0, CaptureErrors.Length))>=0)
				cbCaptureError.SelectedIndex = n;
			//DbClkInterval
			if((n = Array.IndexOf(DbClkIntervals, m_viewer.DbClkInterval, 0, DbClkIntervals.Length))>=0)
				cbDbClkInterval.SelectedIndex = n;

		}

		#region 事件处理函数
		/// <summary>
		/// Nothing is written to the viewer on this path, so its settings stay as they were.
		/// </summary>
		private void btCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel drops the viewer without applying anything.
			m_viewer = null;
			Close();
		}

		private void btOk_Click(object sender, System.EventArgs e)
		{
			int n;
			if(m_viewer == null)
			{
				Close();
			}
			// Only boxes that have a selection are applied.
			if((n=cbZoomfactor.SelectedIndex)>=0)
				m_viewer.ZoomFactor = this.ZoomFactors[n];
			if((n=cbStacklenth.SelectedIndex)>=0)
				m_viewer.StackLength = this.StackLengths[n];
			// Choosing item 3 here writes DrawSteps[3], the value that refreshes only when drawing
			// ends.
			if((n=cbDrawstep.SelectedIndex)>=0)
				m_viewer.DrawStep = this.DrawSteps[n];
			if((n=cbCaptureError.SelectedIndex)>=0)
				m_viewer.CaptureError = this.CaptureErrors[n];
			if((n=cbDbClkInterval.SelectedIndex)>=0)
				m_viewer.DbClkInterval = this.DbClkIntervals[n];
			// Dropping the reference after applying mirrors Cancel, so the closed dialog keeps no
			// viewer.
			m_viewer = null;
			Close();
		}

		private void btHelp_Click(object sender, System.EventArgs e)
		{
			// The help text explains each setting's meaning and units. It is built line by line
			// with CRLF breaks for the message box.
			string s = "◆缩放倍数：大于1的因子，缩放地图时，当前比例将乘或除该因子。面积变化倍数是此因子平方。\r\n";
			s += "◆地图输出步进: 整数，当更新(加载)地图时，每当绘制(加载)的地图对象数量达到该数字整数倍时，刷新显示。0表示完全绘制(加载)完毕时更新显示。\r\n";
			s += "◆历史视图个数: 历史视图个数(包括当前视图)，使用前视图，后视图按钮查看。\r\n";
			s += "◆捕捉误差(pt): 捕捉(选择)点线类对象时的误差，像素单位。多边形类对象没有捕捉误差，必须位于多边形内部才能选中。\r\n";
			s += "◆双击间隔(ms): 毫秒单位，两次点击之间小于等于该值时才能判为双击事件。\r\n";

			MessageBox.Show(s, "LineViewLib");
		}

		#endregion
	}
}
