/*
 * Shows a pannable, zoomable map of layered vector objects in a Windows Forms control. Each redraw
 * goes into an off-screen bitmap, which is then copied to the screen. The view is an offset plus a
 * zoom: the offset is the map coordinate at the left and bottom edges, and the zoom is in pixels
 * per map unit. The static conversion methods turn map coordinates into pixels and back, flipping
 * Y against a static control height. Mouse handlers act on CurrentTool (pan, rubber-band zoom,
 * recentre or object capture) and push the resulting view onto the stack used for back and forward
 * navigation. Init must run after the control is sized and before any other member, because the
 * constructor creates nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LineViewLib
{
    /// <summary>
    /// 曲线视图控制控件
    /// </summary>
    public class LineViewCtl : Control
    {
        #region 事件声明
        //单击捕获地物
        public event MapObjectEventHandler MapObjectUp;
        //双击捕获地物
        public event MapObjectEventHandler MapObjectDbClk;
        //没有捕获到地物
        public event NothingCapturedEventHandler NothingCaptured;
        //地图已重绘
        public event MapRedrawedHandler MapRedrawed;
        //预览地图已经变化
        public event PreviewMapChangedHandler PreviewMapChanged;
        #endregion

        #region 字段
        private LayerSet m_LayerSet;
        /// <summary>
        /// Graphics over m_MemBitmap. Every full, partial or per-object redraw is drawn here first
        /// and then copied to the screen through m_CtlGraphics.
        /// </summary>
        private Graphics m_MemGraphics;
        /// <summary>
        /// m_PanGraphics and m_PanBitmap exist only during a pan drag. They are created on mouse
        /// down and disposed on mouse up, and are left null when creation fails, so MouseMove then
        /// draws straight onto the control.
        /// </summary>
        private Graphics m_PanGraphics;
        /// <summary>
        /// Graphics for the control surface. OnResize disposes it and creates it again after the
        /// memory buffer is replaced.
        /// </summary>
        private Graphics m_CtlGraphics;
        private Bitmap m_MemBitmap;
        private Bitmap m_PanBitmap;
        private Pen m_Pen;
        private SolidBrush m_Brush;
        private MapViewStack m_ViewStack;
        /// <summary>
        /// Current offset and zoom. PushCurrentView stores it on the view stack, and every
        /// conversion and redraw reads it.
        /// </summary>
        private MapView m_View;
        /// <summary>
        /// Position of the last press. MouseDown reads it to test the double-click distance before
        /// overwriting it.
        /// </summary>
        private Point m_PtDown;
        private Point m_PtLast;
        /// <summary>
        /// Last rubber-band rectangle drawn with DrawFocusRect. It is kept so that the next move or
        /// the release can erase it by drawing it again.
        /// </summary>
        private RECT m_FocusRect;
        /// <summary>
        /// Interior of the memory bitmap without its 1-pixel border, used as the pan source.
        /// OnResize updates its size, and its origin stays at (1,1).
        /// </summary>
        private Rectangle m_SrcRect;
        /// <summary>
        /// Object currently marked SELECTED, or null when nothing is selected.
        /// </summary>
        private IMapObject m_CapturedMapObj;

        /// <summary>
        /// Window handle read on the first press while layers exist. It stays zero until then, and
        /// the rubber-band drawing passes it to GetDC.
        /// </summary>
        private IntPtr m_CtlHandle = IntPtr.Zero;
        private bool m_bMouseDown = false;
        private bool m_bDbClick = false;
        private bool m_bInitialized = false;
        /// <summary>
        /// -1 means no earlier press, so the first press is measured against a time far in the
        /// past.
        /// </summary>
        private int m_MouseDownTime = -1;
        /// <summary>
        /// Map extent that ZoomToViewbox fits into the control. Loading a file or the demo sets it,
        /// and when it is empty the layers' border rectangle is used.
        /// </summary>
        private RectangleD m_ViewBox = RectangleD.Empty;
        private double m_Zoomfactor = LVDef.ZOOMFACTOR_MEDIUM;
        /// <summary>
        /// Step passed to UpdateMapByStep by every view change. Zero or below selects a single full
        /// redraw.
        /// </summary>
        private int m_Drawstep = LVDef.DRAWSTEP_MEDIUM;
        /// <summary>
        /// Capture tolerance in pixels. GetMapObject divides it by the zoom to get map units.
        /// </summary>
        private int m_CaptureError = LVDef.CAPTURE_ERROR_SMALL;
        /// <summary>
        /// Longest gap between two presses that counts as a double click, in milliseconds, because
        /// it is compared with differences of Environment.TickCount.
        /// </summary>
        private int m_DbClkInterval = LVDef.DBCLK_INTERVAL_MEDIUM;

        //当前工具
        public LVTool CurrentTool = LVTool.DoNothing;

        //默认地物元库
        public static MetaLib METALIB = null;
        //客户区矩形
        public static Rectangle CLIENTRECT = Rectangle.Empty;
        #endregion

        #region 属性    
        //获取图层组
        public LayerSet LAYERSET
        {
            get { return m_LayerSet; }
        }
        //查看框
        public RectangleD ViewBox
        {
            get { return m_ViewBox; }
            set { m_ViewBox = value; }
        }
        //当前视图
        public MapView CurrentView
        {
            get { return m_View; }
            set { m_View = value; }
        }
        //偏移量X
        public double OffsetX
        {
            // Map X shown at pixel column 0. Setting it does not redraw.
            get { return m_View.OffsetX; }
            set { m_View.OffsetX = value; }
        }
        //偏移量Y
        public double OffsetY
        {
            get { return m_View.OffsetY; }
            set { m_View.OffsetY = value; }
        }
        //缩放
        public double Zoom
        {
            get { return m_View.Zoom; }
            set { m_View.Zoom = value; }
        }
        //最小缩放
        public double MinZoom
        {
            get
            {
                // Returns 0 when there are no layers or the border is empty, so any zoom passes
                // the SetCenter check. Otherwise the result is the zoom at which the whole extent
                // spans one eighth of the control width. Example: Width 805 gives 805 / 8 = 100 in
                // integer division, and a border 50 units wide gives MinZoom 2.0.
                if (this.LayersCount <= 0)
                    return 0;

                RectangleD rcD = GetBorderRectD();
                if (rcD.IsEmpty)
                    return 0;

                return base.Width / 8 / rcD.Width;
            }
        }
        //后退视图数
        public int PreviousViewCount
        {
            get { return m_ViewStack.PreviousViewsCount; }
        }
        //前进视图数
        public int NextViewCount
        {
            get { return m_ViewStack.NextViewsCount; }
        }
        //视图栈最大长度
        public int ViewStackLength
        {
            // Reads and sets the same stack length as StackLength.
            get { return m_ViewStack.Lenth; }
            set { m_ViewStack.SetLength(value); }
        }
        //视图内存位图
        public Bitmap MemoryBitmap
        {
            get { return m_MemBitmap; }
        }
        //当前捕获地物
        public IMapObject CapturedMapObject
        {
            get { return m_CapturedMapObj; }
        }
        //控件句柄
        public IntPtr Handle
        {
            // Returns the handle captured in the mouse-down handler, or IntPtr.Zero before the
            // first press.
            get { return m_CtlHandle; }
        }
        //缩放因子
        public double ZoomFactor
        {
            get { return m_Zoomfactor; }
            set { m_Zoomfactor = value; }
        }
        //视图栈数
        public int StackLength
        {
            get { return m_ViewStack.Lenth; }
            set { m_ViewStack.SetLength(value); }
        }
        //绘制步长
        public int DrawStep
        {
            get { return m_Drawstep; }
            set { m_Drawstep = value; }
        }
        //几何捕获误差
        public int CaptureError
        {
            get { return m_CaptureError; }
            set { m_CaptureError = value; }
        }
        //双击事件间隔时间
        public int DbClkInterval
        {
            get { return m_DbClkInterval; }
            set { m_DbClkInterval = value; }
        }

        //地物数量
        public int MapObjectsCount
        {
            get { return m_LayerSet.MapObjectsCount; }
        }

        //图层数量
        public int LayersCount
        {
            get { return m_LayerSet.LayersCount; }
        }

        //客户区对应的实际坐标范围
        public RectangleD ClientRectD
        {
            // Maps the client rectangle through the current view. The bottom pixel edge gives YMIN
            // because Y is flipped. The setter ignores an empty rectangle and otherwise zooms to
            // fit it.
            get { return RectToCRectD(base.ClientRectangle, m_View.OffsetX, m_View.OffsetY, m_View.Zoom); }
            set
            {
                if (!value.IsEmpty)
                    ZoomToRectD(value);
            }
        }
        #endregion

        #region 地图绘制    
        //绘制地图
        private void DrawMap(Graphics g, MapView view, Canvas canvas)
        {
            //绘制地图背景
            int color = this.LayersCount > 0 ? LVDef.COLOR_BKGROUND_WHITE : LVDef.COLOR_BKGROUND_GRAY;
            // The background is white when layers exist and gray for an empty map, and it covers
            // the full width and height before the layers are drawn over it.
            m_Brush.Color = Color.FromArgb(255, Color.FromArgb(color));
            g.FillRectangle(m_Brush, 0, 0, base.Width, base.Height);

            //绘制地物
            m_LayerSet.Draw(g, m_Pen, m_Brush, view, canvas);

            //绘制边框
            m_Pen.Color = Color.FromArgb(255, Color.FromArgb(LVDef.COLOR_COMMON_LINE));
            // The frame follows canvas.rc, reduced by one so the right and bottom lines fall
            // inside the rectangle.
            g.DrawRectangle(m_Pen, canvas.rc.X, canvas.rc.Y, canvas.rc.Width - 1, canvas.rc.Height - 1);

        }//::~

        //绘制边框
        private void DrawBorder(Graphics g)
        {
            //绘制边框
            m_Pen.Color = Color.FromArgb(255, Color.FromArgb(LVDef.COLOR_COMMON_LINE));
            // Frames the outermost pixel ring of the whole control.
            g.DrawRectangle(m_Pen, 0, 0, base.Width - 1, base.Height - 1);
        }//::~

        //绘制控件背景
        private void DrawBkGround(Graphics g)
        {
            int color = this.LayersCount > 0 ? LVDef.COLOR_BKGROUND_WHITE : LVDef.COLOR_BKGROUND_GRAY;
            m_Brush.Color = Color.FromArgb(255, Color.FromArgb(color));
            // Fills only inside the 1-pixel frame, so a border drawn before or after this call is
            // left intact.
            g.FillRectangle(m_Brush, 1, 1, base.Width - 2, base.Height - 2);
        }//::~
        #endregion

        #region 地物元数据获取    
        //从默认地物元库获取元数据
        public static CMeta GetMeta(int metaId)
        {
            // Returns null when no default library has been set.
            if (METALIB == null)
                return null;
            return METALIB.GetMeta(metaId);
        }//::~
        #endregion

        #region 坐标系转换    
        /// <summary>
        /// Control height used to flip every Y conversion. It is static, so all LineViewCtl
        /// instances share it; Init and OnResize set it, and the last control to do so wins.
        /// Example: height 300, offsetY 10, zoom 2 and cy 60 give 300 - (60 - 10) * 2 = 200.
        /// </summary>
        static int CONTROLHEIGHT = 0;
        //实地
        public static int CXToX(double cx, double offsetx, double zoom)
        {
            // The int cast truncates toward zero. For example, cx 10.7 with offset 0 and zoom 1
            // gives pixel 10.
            return (int)((cx - offsetx) * zoom);
        }

        public static int CYToY(double cy, double offsety, double zoom)
        {
            return CONTROLHEIGHT - (int)((cy - offsety) * zoom);
        }

        public static double XToCX(int x, double offsetx, double zoom)
        {
            // Inverse of CXToX. For example, pixel 200 at zoom 2 with offset 5 gives 105.
            return x / zoom + offsetx;
        }

        public static double YToCY(int y, double offsety, double zoom)
        {
            // Inverse of CYToY. For example, y 200 with height 300, zoom 2 and offset 10 gives
            // (300 - 200) / 2 + 10 = 60.
            return (CONTROLHEIGHT - y) / zoom + offsety;
        }

        public static Point CPointToPoint(double cx, double cy, MapView view)
        {
            return new Point((int)((cx - view.OffsetX) * view.Zoom), CONTROLHEIGHT - (int)((cy - view.OffsetY) * view.Zoom));
        }

        public static Point[] CPointsToPoints(double[] coords, MapView view)
        {
            // coords holds interleaved x,y pairs. The integer halving ignores a trailing odd
            // value.
            Point[] ptArray = ArrayFactory.GetPoints(coords.Length / 2);
            for (int i = 0; i < ptArray.Length; i++)
            {
                ptArray[i].X = (int)((coords[2 * i] - view.OffsetX) * view.Zoom);
                ptArray[i].Y = CONTROLHEIGHT - (int)((coords[2 * i + 1] - view.OffsetY) * view.Zoom);
            }
            return ptArray;
        }

        //带坐标转换参数
        public static Point[] CPointsToPoints(double[] coords, MapView view, TransParams tran)
        {
            // Each pair is first passed through MapHelper.Transform with tran, then goes through
            // the same pixel formula as the overload above.
            Point[] ptArray = ArrayFactory.GetPoints(coords.Length / 2);
            {
                double[] pos;
                for (int i = 0; i < ptArray.Length; i++)
                {
                    //坐标转换
                    pos = MapHelper.Transform(coords[2 * i], coords[2 * i + 1], tran);

                    ptArray[i].X = (int)((pos[0] - view.OffsetX) * view.Zoom);
                    ptArray[i].Y = CONTROLHEIGHT - (int)((pos[1] - view.OffsetY) * view.Zoom);

                }//::for
            }

            return ptArray;
        }//::~

        public static Rectangle CRectDToRect(RectangleD rectd, MapView view)
        {
            // YMAX maps to the top pixel because Y is flipped. Width and height count both end
            // pixels. For example, XMIN 0 and XMAX 10 at zoom 2 give x 0 to 20 and width 21.
            int xmin = CXToX(rectd.XMIN, view.OffsetX, view.Zoom);
            int ymax = CYToY(rectd.YMAX, view.OffsetY, view.Zoom);

            int xmax = CXToX(rectd.XMAX, view.OffsetX, view.Zoom);
            int ymin = CYToY(rectd.YMIN, view.OffsetY, view.Zoom);
            return new Rectangle(xmin, ymax, xmax - xmin + 1, ymin - ymax + 1);
        }

        public static RectangleD RectToCRectD(Rectangle rc, double offsetx, double offsety, double zoom)
        {
            // rc.Bottom gives YMIN and rc.Top gives YMAX. Right and Bottom are one past the last
            // pixel of rc.
            double xmin = XToCX(rc.Left, offsetx, zoom);
            double ymin = YToCY(rc.Bottom, offsety, zoom);
            double xmax = XToCX(rc.Right, offsetx, zoom);
            double ymax = YToCY(rc.Top, offsety, zoom);
            return new RectangleD(xmin, ymin, xmax, ymax);
        }

        //获取边界矩形
        public RectangleD GetBorderRectD()
        {
            return m_LayerSet.GetBorderRectD();
        }

        //获取图层，用户自己调用
        public ILayer GetLayer(string name)
        {
            return m_LayerSet[name];
        }

        //通过空间对象的逻辑标识获取地物，获取地物所在图层
        public IDevObject GetDevObject(int logid, out Layer atLayer)
        {
            return m_LayerSet.GetDevObject(logid, out atLayer);
        }

        //捕获测量地物
        public IMapObject GetMapObject(int x, int y, double cx, double cy, out Layer atLayer)
        {
            // Turns the pixel tolerance into map units at the current zoom. For example, 5 pixels
            // at zoom 2 become 2.5 units.
            double captureError = m_CaptureError / m_View.Zoom;
            return m_LayerSet.GetMapObject(x, y, cx, cy, captureError, m_View, out atLayer);
        }
        #endregion

        #region 地物的增加、删除、修改    
        //绘制示例地图
        public void DisplayDemoMap()
        {
            //以下构造只是一个例子
            m_LayerSet.Clear();

            //创建地物类A
            CPolygon polygon = new CPolygon(5, 50, 50, 40, -90);
            CText text = new CText("这是示例文字o(∩_∩)--Calrarel", 20, 200, 220, 20, 0, 0, 0);
            CEllipse ellipse = new CEllipse(300, 300, 120, 50, 30, 0x010101, 0xFF4FFF);
            CCircle circle = new CCircle(200, 200, 50, 0x010101, 0x558899);
            double[] cps = new double[] { 0, 0, 300, 200, 100, 300, 400, 200, 200, 250, 0, 0 };
            CPolyline polyline = new CPolyline(cps, 0x010101);

            //将地物类A加入地物元库
            CMeta meta = new CMeta();
            // The link objects below are built from this id, and GetMeta resolves ids through
            // METALIB.
            meta.MetaID = 0x0101;
            meta.Add(polygon);
            //为了方便演示，这里直接创建默认地物元库METALIB
            METALIB = new MetaLib();
            METALIB.Add(meta);

            //创建转换参数
            TransParams tran = new TransParams(20, 1.3, 200, 280);

            //创建普通链接地物和坐标转换地物
            CLinkObject linkedObject1 = new CLinkObject(meta.MetaID, tran);
            // The second link object takes its transform as separate arguments rather than as a
            // TransParams.
            CLinkObject linkedObject2 = new CLinkObject(meta.MetaID, 0, 2.0, 400, 100);

            //创建一个图层(Layer)，将地物添加至这个图层
            Layer layer = new Layer();
            layer.Add(polygon);
            layer.Add(text);
            layer.Add(ellipse);
            layer.Add(circle);
            layer.Add(polyline);
            layer.Add(linkedObject1);
            layer.Add(linkedObject2);
            layer.Name = "图层001";

            //创建一个图层组(LayerSet)，将图层添加至该图层组
            LayerSet subLayerSet = new LayerSet();
            subLayerSet.Name = "图层组A";
            subLayerSet.Add(layer);

            LayerSet rootLayerSet = new LayerSet();
            rootLayerSet.Name = "子文件夹";
            rootLayerSet.Add(subLayerSet);

            // The nesting is root set, then sub set, then layer, all under the control's own layer
            // set.
            m_LayerSet.Add(rootLayerSet);

            // The view box comes from the extent and the view is fitted to it. The stack is
            // cleared only afterwards, and this view is pushed, so the history starts at the
            // fitted view.
            m_ViewBox = GetBorderRectD();
            ZoomToViewbox();
            m_ViewStack.Clear();
            PushCurrentView();

            //预览地图已经变化
            BroadcastPreviewMapChanged();
        }//::~

        //载入文件
        public bool LoadFile(string filename, out string errorMsg)
        {
            // GetExtension returns an empty string for a name without an extension, which falls to
            // the default case.
            string extension = System.IO.Path.GetExtension(filename);
            bool ret = false;
            switch (extension.ToLower())
            {
                case ".lvf":
                    {
                        // The loader fills m_LayerSet and m_ViewBox directly through its
                        // parameters.
                        ret = LVFileIO.LoadFile(filename, m_LayerSet, out m_ViewBox, out errorMsg);
                        break;
                    }
                case ".mif":
                    {
                        ret = MIFileIO.LoadFile(filename, m_LayerSet, out m_ViewBox, out errorMsg);
                        break;
                    }
                default:
                    {
                        // The result stays false, and m_LayerSet and m_ViewBox are not passed to
                        // any loader.
                        errorMsg = "不支持的文件扩展名：" + extension;
                        break;
                    }
            }//::switch

            if (ret)
            {
                // On success the history is cleared and the view fitted to the loaded view box,
                // but no view is pushed here.
                m_ViewStack.Clear();
                ZoomToViewbox();
                //预览地图已经变化
                BroadcastPreviewMapChanged();
            }

            return ret;
        }//::~

        //保存到文件
        //不支持的扩展名将另存为lvf文件并返回false
        public bool SaveFile(string filename, out string errorMsg)
        {
            errorMsg = null;
            string extension = System.IO.Path.GetExtension(filename);
            bool ret = true;
            // A file that cannot be written returns false with the reason instead of throwing.
            try
            {
                switch (extension.ToLower())
                {
                    case ".lvf":
                        LVFileIO.SaveFile(filename, m_LayerSet, m_ViewBox);
                        ret = true;

                        break;
                    case ".mif":
                        MIFileIO.SaveFile(filename, m_LayerSet, m_ViewBox);
                        ret = true;

                        break;
                    default:
                        // An unsupported extension still writes the map, beside the given name
                        // with a .lvf extension, so a false result does not always mean nothing
                        // was written.
                        string filenamelvf = System.IO.Path.ChangeExtension(filename, ".lvf");
                        errorMsg = string.Format("不支持的扩展名:{0}，将保存为lvf地图类型:{1}", extension, filenamelvf);
                        LVFileIO.SaveFile(filenamelvf, m_LayerSet, m_ViewBox);
                        ret = false;

                        break;

                }//::.switch
            }
            catch (Exception e)
            {
                // An exception from any branch, including the .lvf fallback, replaces errorMsg
                // with the exception's message.
                errorMsg = e.Message;
                ret = false;
            }

            return ret;

        }//::~

        //关闭地图
        public void CloseMap()
        {
            // With no layers this does nothing and raises no PreviewMapChanged.
            if (this.LayersCount <= 0)
                return;

            m_LayerSet.Clear();
            // Redrawn after Clear, so the buffer shows the gray empty background because
            // LayersCount is now zero.
            UpdateMap();
            m_ViewStack.Clear();

            //预览地图已经变化
            BroadcastPreviewMapChanged();

        }//::~

        //广播预览地图已经变化
        public void BroadcastPreviewMapChanged()
        {
            // Raised only when a handler is attached.
            if (PreviewMapChanged != null)
                PreviewMapChanged();

        }//::~
        #endregion

        #region 地图显示控制    
        //调整到给定LogID
        public bool ZoomToDev(int logid)
        {
            if (m_LayerSet.LayersCount <= 0)
                return false;

            Layer atLayer;
            IDevObject dev = GetDevObject(logid, out atLayer);
            // The previous selection flag is cleared before the lookup result is applied.
            if (m_CapturedMapObj != null)
                m_CapturedMapObj.SELECTED = false;

            if (dev != null)
            {
                RectangleD rcD = dev.GetBorderRectD();
                dev.SELECTED = true;
                // SetCenter redraws the whole map, which shows both the new selection and the
                // cleared old one.
                SetCenter(rcD.CenterX, rcD.CenterY);
            }
            else
                UpdateMapObject(m_CapturedMapObj);

            // The captured object becomes the found one, or null when the lookup failed.
            m_CapturedMapObj = dev;

            return dev != null;

        }//::~

        //调整到指定视图
        public void ZoomToView(double offsetx, double offsety, double zoom)
        {
            if (this.LayersCount <= 0)
                return;

            m_View.OffsetX = offsetx;
            m_View.OffsetY = offsety;
            // Zoom is clamped up to MinZoom here, whereas the SetCenter overloads that take a zoom
            // reject a zoom below it and leave the view unchanged.
            m_View.Zoom = Math.Max(zoom, this.MinZoom);

            UpdateMapByStep(m_Drawstep);
        }

        //调整到矩形框内
        public bool ZoomToRect(int x1, int y1, int x2, int y2)
        {
            if (this.LayersCount <= 0)
                return false;

            // Drags shorter than 25 pixels on both axes are ignored. For example, from (10,10) to
            // (30,20) returns false.
            if (Math.Abs(x1 - x2) < 25 && Math.Abs(y1 - y2) < 25)
                return false;

            double factor = 1;
            // Dragging right-to-left and downward goes back in history. Dragging left-to-right and
            // upward goes forward. Both of these return false, so the caller pushes nothing.
            if (x2 < x1)
            {
                if (y2 >= y1)
                {
                    this.GotoPreviousView();
                    return false;
                }
                // Zooms out by the drag size relative to the control, with a floor of 0.4. For
                // example, dragging 199 pixels leftwards on a 400-pixel-wide control gives about
                // 0.5, halving the zoom.
                factor = Math.Max((x1 - x2 + 1.0) / base.Width, (y1 - y2 + 1.0) / base.Height);
                factor = Math.Max(factor, 0.4);
            }
            else if (x2 > x1)
            {
                if (y2 <= y1)
                {
                    this.GotoNextView();
                    return false;
                }
                // Zooms in so the dragged box fills the control, with the smaller axis ratio
                // winning. For example, (100,100) to (300,250) on 400×300 gives min(400/201,
                // 300/151) ≈ 1.99.
                factor = Math.Min(base.Width * 1.0 / (x2 - x1 + 1), base.Height * 1.0 / (y2 - y1 + 1));
                factor = Math.Min(factor, 2.5);//视图至多是需要的5/2
            }

            // When x1 equals x2 the factor stays 1 and the view only recentres on the drag
            // midpoint, which integer division truncates.
            SetCenter((x1 + x2) / 2, (y1 + y2) / 2, m_View.Zoom * factor);
            return true;
        }//::~

        //使指定的矩形框充满整个视图
        public void ZoomToRectD(RectangleD rcD)
        {
            if (this.LayersCount <= 0)
                return;

            if (rcD.IsEmpty)
            {
                // An empty rectangle falls back to origin (0,0) at zoom 1, which ZoomToView may
                // raise to MinZoom.
                ZoomToView(0, 0, 1);
            }
            else
            {
                // Fits both axes. For example, a 100×50 rectangle in a 400×300 control gives
                // min(4, 6) = 4. The rectangle's centre becomes the view centre.
                double zoom = Math.Min(base.Width / rcD.Width, base.Height / rcD.Height);
                double cx = (rcD.XMIN + rcD.XMAX) / 2;
                double cy = (rcD.YMIN + rcD.YMAX) / 2;
                SetCenter(cx, cy, zoom);
            }
        }//::~

        //使地物充满整个视图
        public void ZoomToViewbox()
        {
            if (this.LayersCount <= 0)
                return;

            // Replaces an empty view box with the layers' border and keeps it for later calls.
            if (m_ViewBox.IsEmpty)
                m_ViewBox = GetBorderRectD();

            ZoomToRectD(m_ViewBox);

        }//::~

        //放大
        public void ZoomIn()
        {
            if (this.LayersCount <= 0)
                return;

            // The control's centre pixel is converted at the old zoom, so the same map point stays
            // in the middle.
            SetCenter(base.Width / 2, base.Height / 2, m_View.Zoom * m_Zoomfactor);
        }//::~

        //缩小
        public void ZoomOut()
        {
            if (this.LayersCount <= 0)
                return;

            //无需缩放
            if (MapHelper.IsEqual(m_View.Zoom, this.MinZoom))
                return;

            // Divides by the zoom factor but does not clamp. For example, zoom 3 with factor 2 and
            // MinZoom 2 gives 1.5, so the call returns and the zoom stays at 3.
            double factor = m_View.Zoom / m_Zoomfactor;

            if (factor < this.MinZoom)
                return;

            SetCenter(base.Width / 2, base.Height / 2, factor);
        }//::~

        //调整中心点和缩放系数
        public void SetCenter(int x, int y, double zoom)
        {
            if (this.LayersCount <= 0)
                return;

            // The pixel is converted with the current view, before the zoom changes, so it names
            // the map point currently under it.
            double cx = XToCX(x, m_View.OffsetX, m_View.Zoom);
            double cy = YToCY(y, m_View.OffsetY, m_View.Zoom);

            SetCenter(cx, cy, zoom);
        }//::~

        //调整中心点和缩放系数
        public void SetCenter(double cx, double cy, double zoom)
        {
            // A zoom below MinZoom is ignored entirely, with no view change and no redraw.
            if (this.LayersCount <= 0 || zoom < this.MinZoom)
                return;

            m_View.Zoom = zoom;
            // Places (cx,cy) at the control's centre. Width / 2 uses integer division, so a width
            // of 401 gives 200.
            m_View.OffsetX = cx - (base.Width / 2) / zoom;
            m_View.OffsetY = cy - (base.Height / 2) / zoom;

            UpdateMapByStep(m_Drawstep);
        }//::~

        //调整中心点
        public void SetCenter(double cx, double cy)
        {
            if (this.LayersCount <= 0)
                return;

            // Same centring as above, keeping the current zoom.
            m_View.OffsetX = cx - (base.Width / 2) / m_View.Zoom;
            m_View.OffsetY = cy - (base.Height / 2) / m_View.Zoom;

            UpdateMapByStep(m_Drawstep);
        }//::~

        //视图中心点平移
        public void PanMoveMap(int x1, int y1, int x2, int y2)
        {
            if (this.LayersCount <= 0)
                return;

            // Moves of 2 pixels or less on both axes are ignored.
            if (Math.Abs(x1 - x2) > 2 || Math.Abs(y1 - y2) > 2)
            {
                // Pixel movement becomes map units. X is negated because the map follows the
                // cursor, and Y is not negated because screen Y grows downward. For example, at
                // zoom 2 a drag from (100,100) to (140,80) changes OffsetX by -20 and OffsetY by
                // -10.
                m_View.OffsetX += (x1 - x2) / m_View.Zoom;
                m_View.OffsetY += (y2 - y1) / m_View.Zoom;
                UpdateMapByStep(m_Drawstep);
            }
        }//::~

        //视图中心点平移
        public void PanMoveMap(double dx, double dy)
        {
            if (this.LayersCount <= 0)
                return;

            // dx and dy are in map units, with no threshold.
            m_View.OffsetX += dx;
            m_View.OffsetY += dy;
            UpdateMapByStep(m_Drawstep);
        }//::~

        //清空视图栈
        public void ClearViewStack()
        {
            m_ViewStack.Clear();
        }//::~

        //压入当前视图
        public void PushCurrentView()
        {
            if (this.LayersCount <= 0)
                return;

            m_ViewStack.Push(m_View);
        }//::~

        //转到上一视图
        public bool GotoPreviousView()
        {
            if (this.LayersCount <= 0)
                return false;

            double offsetx, offsety, zoom;
            // The stack hands back offset and zoom, and ZoomToView clamps the zoom again and
            // redraws. Navigating does not push a view.
            if (m_ViewStack.GetPreviousView(out offsetx, out offsety, out zoom))
            {
                this.ZoomToView(offsetx, offsety, zoom);
                return true;
            }
            return false;
        }//::~

        //转到下一视图
        public bool GotoNextView()
        {
            if (this.LayersCount <= 0)
                return false;

            double offsetx, offsety, zoom;
            if (m_ViewStack.GetNextView(out offsetx, out offsety, out zoom))
            {
                this.ZoomToView(offsetx, offsety, zoom);
                return true;
            }
            return false;
        }//::~
        #endregion

        #region 导航图绘制    
        //绘制预览地图
        public Bitmap DrawPreviewMap(Rectangle destRect, out MapView naviView)
        {
            //创建预览地图                        
            RectangleD rcD = m_LayerSet.GetBorderRectD();
            Canvas canvas = new Canvas(destRect, rcD);

            naviView = MapView.Default;
            // When the extent has zero width or height, the zoom from MapView.Default is kept.
            if (rcD.Width > 0 && rcD.Height > 0)
                naviView.Zoom = Math.Min(destRect.Width / rcD.Width, destRect.Height / rcD.Height);
            naviView.OffsetX = rcD.CenterX - (destRect.Width / 2 - 2) / naviView.Zoom;
            // The conversions flip against the static control height rather than the destination
            // height, so the offset is chosen to put the extent's top edge at pixel row 2 and its
            // centre at column destRect.Width / 2 - 2.
            naviView.OffsetY = rcD.YMAX - (CONTROLHEIGHT - 2) / naviView.Zoom;

            // The returned bitmap belongs to the caller, while the graphics object used to draw it
            // is disposed here.
            Bitmap bitmap = new Bitmap(destRect.Width, destRect.Height);
            Graphics naviGraphics = Graphics.FromImage(bitmap);
            DrawMap(naviGraphics, naviView, canvas);
            naviGraphics.Dispose();
            return bitmap;
        }//::~
        #endregion

        #region 地图视图更新    
        //更新地图
        public void UpdateMap()
        {
            // The canvas spans the whole client area in both pixels and map coordinates.
            Canvas canvas = new Canvas(this.ClientRectangle, this.ClientRectD);
            DrawMap(m_MemGraphics, m_View, canvas);
            m_CtlGraphics.DrawImage(m_MemBitmap, 0, 0);

            if (MapRedrawed != null)
                MapRedrawed();
        }

        //更新地图指定区域
        public void UpdateMap(Rectangle rc)
        {
            RectangleD rcD = RectToCRectD(rc, this.OffsetX, this.OffsetY, this.Zoom);
            // The canvas keeps the whole control, so the frame lands on the control's edge, and the
            // memory bitmap is clipped to rc, so the map outside it stays as drawn.
            Canvas canvas = new Canvas(this.ClientRectangle, rcD);
            m_MemGraphics.SetClip(rc);
            DrawMap(m_MemGraphics, m_View, canvas);
            m_MemGraphics.ResetClip();
            // Only the area rc is copied to the screen.
            m_CtlGraphics.DrawImage(m_MemBitmap, rc, rc, GraphicsUnit.Pixel);

            // MapRedrawed fires for partial redraws as well as full ones.
            if (MapRedrawed != null)
                MapRedrawed();
        }//::~

        //更新指定地物
        public void UpdateMapObject(IMapObject obj)
        {
            if (obj == null)
                return;

            // The object is drawn over the current buffer without clearing the area first.
            Canvas canvas = new Canvas(base.ClientRectangle, this.ClientRectD);
            obj.Draw(m_MemGraphics, m_Pen, m_Brush, m_View, canvas);
            Rectangle rc = obj.GetBounds(m_View);
            // Clipping to the interior leaves the 1-pixel border untouched. An object fully
            // off-screen gives an empty rectangle.
            rc.Intersect(new Rectangle(1, 1, base.Width - 2, base.Height - 2));
            this.Repaint(rc);
        }//::~

        //刷新指定区域
        public void Repaint(Rectangle rc)
        {
            // Copies the same rectangle from the memory bitmap to the same place on the control.
            m_CtlGraphics.DrawImage(m_MemBitmap, rc, rc, GraphicsUnit.Pixel);
        }//::~

        //刷新指定区域
        public void Repaint(int x, int y, int width, int height)
        {
            Rectangle rc = new Rectangle(x, y, width, height);
            m_CtlGraphics.DrawImage(m_MemBitmap, rc, rc, GraphicsUnit.Pixel);
        }//::~

        //以指定步长重新绘制地图
        public void UpdateMapByStep(int step)
        {
            // A step of zero or less takes the single full redraw path.
            if (step <= 0)
            {
                UpdateMap();
                return;
            }

            //绘制地图背景
            int color = this.LayersCount > 0 ? LVDef.COLOR_BKGROUND_WHITE : LVDef.COLOR_BKGROUND_GRAY;
            m_Brush.Color = Color.FromArgb(255, Color.FromArgb(color));
            m_MemGraphics.FillRectangle(m_Brush, 0, 0, base.Width, base.Height);

            //设置绘图画布
            Canvas canvas = new Canvas(base.ClientRectangle, this.ClientRectD);
            // The stepped drawing receives both the memory and control graphics plus the memory
            // bitmap, along with m_Drawstep.
            m_LayerSet.DrawByStep(m_MemGraphics, m_CtlGraphics, m_Pen, m_Brush, m_View, canvas, m_MemBitmap, m_Drawstep);

            m_Pen.Color = Color.FromArgb(255, Color.FromArgb(LVDef.COLOR_COMMON_LINE));

            //绘制边框
            m_MemGraphics.DrawRectangle(m_Pen, 0, 0, base.Width - 1, base.Height - 1);
            // After stepped drawing and the border, the whole buffer is copied to the control once
            // more.
            m_CtlGraphics.DrawImage(m_MemBitmap, 0, 0);

            if (MapRedrawed != null)
                MapRedrawed();
        }//::~
        #endregion

        #region 事件

        #region 控件内部处理

        //鼠标Down事件
        private void LineViewCtl_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.LayersCount <= 0)
                return;

            IntPtr oldFocus;
            // The handle is read only once. The control takes focus briefly so GetFocus returns
            // its handle, and then focus is handed back.
            if (m_CtlHandle == IntPtr.Zero)
            {
                //无法获得控件句柄
                //先获取焦点，使控件获取句柄
                oldFocus = WinceApi.GetFocus();
                base.Focus();
                m_CtlHandle = WinceApi.GetFocus();
                WinceApi.SetFocus(oldFocus);
            }

            IntPtr hCursor = IntPtr.Zero;

            int preMouseDownTime = m_MouseDownTime;
            m_MouseDownTime = System.Environment.TickCount;
            // This must run before m_PtDown is overwritten. For example, presses at ticks 1000 and
            // 1250 with a 300 ms interval and a small move count as a double click.
            m_bDbClick = (m_MouseDownTime - preMouseDownTime) <= m_DbClkInterval && Math.Abs(e.X - m_PtDown.X) <= LVDef.DBCLK_DISTANCE_X && Math.Abs(e.Y - m_PtDown.Y) <= LVDef.DBCLK_DISTANCE_X;


            m_bMouseDown = true;
            m_PtDown.X = e.X;
            m_PtDown.Y = e.Y;

            switch (this.CurrentTool)
            {
                case LVTool.DoNothing:
                    hCursor = WinceApi.LoadCursor(System.IntPtr.Zero, WinceApi.IDC_NO);
                    break;
                case LVTool.Pan:
                    //平移视图
                    try
                    {
                        // The buffer matches the control interior without its 1-pixel border, the
                        // same size as m_SrcRect.
                        m_PanBitmap = new Bitmap(base.Width - 2, base.Height - 2);
                        m_PanGraphics = Graphics.FromImage(m_PanBitmap);
                    }
                    catch (Exception)
                    {
                        m_PanBitmap = null;
                        m_PanGraphics = null;
                    }//::.. end try
                    m_Pen.Color = Color.FromArgb(255, Color.FromArgb(LVDef.COLOR_COMMON_LINE));
                    // MouseMove uses this white brush to fill the area the shifted image uncovers.
                    m_Brush.Color = Color.FromArgb(255, Color.FromArgb(LVDef.COLOR_BKGROUND_WHITE));
                    m_PtLast.X = e.X;
                    m_PtLast.Y = e.Y;
                    hCursor = WinceApi.LoadCursor(IntPtr.Zero, WinceApi.IDC_HAND);
                    break;
                case LVTool.ZoomToRect:
                    // An empty rectangle, so the first XOR redraw in MouseMove has no earlier box
                    // to erase.
                    m_FocusRect.Left = -1;
                    m_FocusRect.Top = -1;
                    m_FocusRect.Right = -1;
                    m_FocusRect.Bottom = -1;
                    hCursor = WinceApi.LoadCursor(IntPtr.Zero, WinceApi.IDC_CROSS);
                    break;
            }//::..

            if (hCursor != System.IntPtr.Zero)
                WinceApi.SetCursor(hCursor);

            return;
        }//::~

        //鼠标移动事件
        private void LineViewCtl_MouseMove(object sender, MouseEventArgs e)
        {//主要处理平移图像和放大缩小图幅过程中的特殊效果

            // Only drags matter here. Moves without a pressed button return at once.
            if (!m_bMouseDown)
                return;

            if (this.LayersCount <= 0)
                return;

            switch (this.CurrentTool)
            {
                case LVTool.DoNothing:
                    break;

                case LVTool.ZoomToRect:
                    //使用焦点矩形
                    IntPtr DC = WinceApi.GetDC(m_CtlHandle);
                    WinceApi.DrawFocusRect(DC, ref m_FocusRect);
                    // Min and Max normalise the box, so dragging in any direction gives a positive
                    // rectangle.
                    m_FocusRect.Left = Math.Min(m_PtDown.X, e.X);
                    m_FocusRect.Top = Math.Min(m_PtDown.Y, e.Y);
                    m_FocusRect.Right = Math.Max(m_PtDown.X, e.X);
                    m_FocusRect.Bottom = Math.Max(m_PtDown.Y, e.Y);
                    WinceApi.DrawFocusRect(DC, ref m_FocusRect);
                    //焦点矩形画两次才对
                    //也就是需要先抹掉上一次MouseMove绘制的区域 再重绘当前位置的新焦点矩形 
                    WinceApi.ReleaseDC(m_CtlHandle, DC);
                    break;

                case LVTool.Pan:
                    {
                        // Falls back to drawing straight onto the control when the pan buffer
                        // could not be created.
                        Graphics g = (m_PanGraphics == null) ? m_CtlGraphics : m_PanGraphics; //缓冲区不为空时使用缓冲区

                        //填充背景
                        g.FillRectangle(m_Brush, 0, 0, base.Width - 2, base.Height - 2);
                        // The interior is drawn shifted by the distance from the press point. For
                        // example, dragging 30 pixels right draws it at x = 30.
                        g.DrawImage(m_MemBitmap, e.X - m_PtDown.X, e.Y - m_PtDown.Y, m_SrcRect, GraphicsUnit.Pixel);
                        if (m_PanGraphics != null)
                            m_CtlGraphics.DrawImage(m_PanBitmap, 1, 1);
                    }
                    break;
            }//::..

            m_PtLast.X = e.X;
            m_PtLast.Y = e.Y;
        }//::~

        //鼠标抬起事件
        private void LineViewCtl_MouseUp(object sender, MouseEventArgs e)
        {
            // Cleared before the layer check, so a release always ends the drag state.
            m_bMouseDown = false;

            if (this.LayersCount <= 0)
                return;

            switch (this.CurrentTool)
            {
                case LVTool.DoNothing:
                    break;
                case LVTool.Pan:
                    if (m_PanGraphics != null)
                        m_PanGraphics.Dispose();
                    if (m_PanBitmap != null)
                        m_PanBitmap.Dispose();

                    // Only the press and release points decide the pan. The view is pushed after
                    // every pan release.
                    PanMoveMap(m_PtDown.X, m_PtDown.Y, e.X, e.Y);
                    PushCurrentView();
                    break;

                case LVTool.ZoomToRect:
                    IntPtr DC = WinceApi.GetDC(m_CtlHandle);
                    // Drawing the last box again erases it before the zoom redraws the map.
                    WinceApi.DrawFocusRect(DC, ref m_FocusRect);
                    WinceApi.ReleaseDC(m_CtlHandle, DC);

                    // Only a zoom or recentre adds a view; a move through the history or a
                    // drag too short to act pushes nothing.
                    if (ZoomToRect(m_PtDown.X, m_PtDown.Y, e.X, e.Y))
                        PushCurrentView();
                    break;

                case LVTool.SetCenter:
                    // The click point becomes the new centre at the unchanged zoom.
                    SetCenter(e.X, e.Y, m_View.Zoom);
                    PushCurrentView();
                    break;

                case LVTool.CaptureObject:
                    // The click is converted to map coordinates for the hit test and for the event
                    // arguments.
                    double cx = XToCX(e.X, m_View.OffsetX, m_View.Zoom);//实际地理坐标
                    double cy = YToCY(e.Y, m_View.OffsetY, m_View.Zoom);
                    Layer atLayer = null;
                    IMapObject obj = GetMapObject(e.X, e.Y, cx, cy, out atLayer);
                    if (obj != null)
                    {
                        // A double click raises MapObjectDbClk only when a handler exists.
                        // Otherwise it is reported as a single click.
                        if (m_bDbClick && MapObjectDbClk != null)
                            MapObjectDbClk(obj, atLayer, e.X, e.Y, cx, cy);//双击
                        else if (MapObjectUp != null)
                            MapObjectUp(obj, atLayer, e.X, e.Y, cx, cy);//单击
                    }
                    else if (NothingCaptured != null)
                        NothingCaptured(e.X, e.Y, cx, cy);

                    break;
            }

            // Restores the default cursor after any tool.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }//::~

        //捕获空间对象
        private void LineViewCtl_MapObjectUp(IMapObject obj, Layer atlayer, int x, int y, double cx, double cy)
        {
            // Clicking the already selected object changes nothing.
            if (obj == m_CapturedMapObj)
                return;

            if (m_CapturedMapObj != null)
            {
                m_CapturedMapObj.SELECTED = false;
                // The old object is redrawn unselected before the new one is drawn selected.
                UpdateMapObject(m_CapturedMapObj);
            }

            obj.SELECTED = true;
            UpdateMapObject(obj);
            m_CapturedMapObj = obj;
        }//::~

        //双击捕获空间对象
        private void LineViewCtl_MapObjectDbClk(IMapObject obj, Layer atlayer, int x, int y, double cx, double cy)
        {
            // Handles double-click selection in the same way as a single click.
            if (obj == m_CapturedMapObj)
                return;

            if (m_CapturedMapObj != null)
            {
                m_CapturedMapObj.SELECTED = false;
                UpdateMapObject(m_CapturedMapObj);
            }

            obj.SELECTED = true;
            UpdateMapObject(obj);
            m_CapturedMapObj = obj;
        }//::~

        //没有捕获到空间对象
        private void LineViewCtl_NothingCaptured(int x, int y, double cx, double cy)
        {
            // Clicking empty space clears and redraws the current selection, if there is one.
            if (m_CapturedMapObj != null)
            {
                m_CapturedMapObj.SELECTED = false;
                UpdateMapObject(m_CapturedMapObj);
                m_CapturedMapObj = null;
            }
        }//::~

        #endregion

        //控件的Paint事件
        protected override void OnPaint(PaintEventArgs e)
        {
            // explicitly draw bitmap on screen
            e.Graphics.DrawImage(m_MemBitmap, 0, 0);
        }//::~

        //控件的PaintBackground事件
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }//::~

        //控件的Resize事件
        protected override void OnResize(System.EventArgs e)
        {
            // Before Init the buffers do not exist, and a zero size cannot back a bitmap.
            if (!m_bInitialized || this.Width <= 0 || this.Height <= 0)
                return;

            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bitmap);

            //绘制背景
            DrawBkGround(g);

            //将原地图居中绘制到新缓冲区
            Rectangle rectSrc = new Rectangle(1, 1, this.m_MemBitmap.Width - 2, this.m_MemBitmap.Height - 2);
            // The old image is centred in the new buffer. For example, an old width of 400 and a
            // new width of 500 give posX = 50. The map is not redrawn at the new size here.
            int posX = (this.Width - this.m_MemBitmap.Width) / 2;
            int posY = (this.Height - this.m_MemBitmap.Height) / 2;
           
            // The source rectangle skips the old 1-pixel border.
            g.DrawImage(m_MemBitmap, posX, posY, rectSrc, GraphicsUnit.Pixel);

            //绘制边框
            DrawBorder(g);

            //重设地图缓冲区
            m_MemGraphics.Dispose();
            // The old buffer and its graphics are disposed only after their content has been
            // copied.
            m_MemBitmap.Dispose();
            m_MemBitmap = bitmap;
            m_MemGraphics = g;
            //重建控件绘图对象
            m_CtlGraphics.Dispose();
            m_CtlGraphics = this.CreateGraphics();

            //平移时使用的源矩形
            m_SrcRect.Width = this.Width - 2;
            m_SrcRect.Height = this.Height - 2;

            // Both statics update, so every later conversion flips against the new height.
            CONTROLHEIGHT = this.Height;
            CLIENTRECT = this.ClientRectangle;

            // The whole control shows the new buffer, not only the part a larger size uncovers.
            this.Invalidate();
            base.OnResize(e);
        }//::~
        #endregion

        #region 构造函数
        /// <summary>
        /// Creates nothing. Init builds the layer set, view, buffers, pens and handlers.
        /// </summary>
        public LineViewCtl()
        {
        }//::~

        //初始化控件，应在设置控件大小之后调用
        public void Init()
        {
            // Starts with an empty layer set and stack and the default view.
            m_LayerSet = new LayerSet();
            m_ViewStack = new MapViewStack();
            m_View = MapView.Default;
            m_Pen = new Pen(Color.Black);
            m_Brush = new SolidBrush(Color.Gray);

            //地图缓冲区和控件绘图对象
            m_MemBitmap = new Bitmap(this.Width, this.Height);
            // The buffer takes the control's current size, which is why Init must follow sizing.
            m_MemGraphics = Graphics.FromImage(m_MemBitmap);
            m_CtlGraphics = this.CreateGraphics();

            //平移时使用的源矩形
            m_SrcRect = new Rectangle(1, 1, this.Width - 2, this.Height - 2);

            // Sets the shared statics from this control's size.
            CONTROLHEIGHT = this.Height;
            CLIENTRECT = this.ClientRectangle;

            //绘制空白地图
            DrawBkGround(m_MemGraphics);
            DrawBorder(m_MemGraphics);

            // Subscribes the control's own mouse and selection handlers, so they run before any
            // handler added after Init.
            this.MouseDown += new MouseEventHandler(LineViewCtl_MouseDown);
            this.MouseMove += new MouseEventHandler(LineViewCtl_MouseMove);
            this.MouseUp += new MouseEventHandler(LineViewCtl_MouseUp);
            this.MapObjectUp += new MapObjectEventHandler(LineViewCtl_MapObjectUp);
            this.MapObjectDbClk += new MapObjectEventHandler(LineViewCtl_MapObjectDbClk);
            this.NothingCaptured += new NothingCapturedEventHandler(LineViewCtl_NothingCaptured);

            // Allows OnResize to rebuild buffers from now on.
            m_bInitialized = true;
        }//::~
        #endregion
    }//::class LineViewCtl
}//::namespace LineViewLib
