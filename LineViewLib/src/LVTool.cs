namespace LineViewLib
{
    /// <summary>
    /// 进度栏功能选取项
    /// </summary>
    public enum LVTool
    {
        /// <summary>
        /// 漫游
        /// </summary>
        Pan,
        /// <summary>
        /// 放大
        /// </summary>
        ZoomOut,
        /// <summary>
        /// 缩小
        /// </summary>
        ZoomIn,
        /// <summary>
        /// 矩形框缩放
        /// </summary>
        ZoomToRect,
        /// <summary>
        /// 捕获地理对象
        /// </summary>
        CaptureObject,
        /// <summary>
        /// 设置视图中心点选项
        /// </summary>
        SetCenter,
        /// <summary>
        /// 什么都不做
        /// </summary>
        DoNothing,
    }

    /// <summary>
    /// 地理对象类型
    /// </summary>
    public enum MapObjectType
    {
        /// <summary>
        /// Each bit from 16 upward marks one family, and the low 16 bits number the kinds within
        /// it.
        /// </summary>
        Flag_UNKNOWN = 1 << 16,
        /// <summary>
        /// Unknown is 0x00010010, formed as the flag 0x00010000 OR'd with the kind 0x0010.
        /// </summary>
        Unknown = Flag_UNKNOWN | 0x0010,//0x00010010
        ComplexObj = Flag_UNKNOWN | 0x0020,//0x00010020

        FLAG_POINT = 1 << 17,
        Point = FLAG_POINT | 0x0010,//0x00020010

        FLAG_LINE = 1 << 18,
        Line = FLAG_LINE | 0x0010,//0x00040010
        Polyline = FLAG_LINE | 0x0020,//0x00040020
        Arc = FLAG_LINE | 0x0030,//0x00040030

        FLAG_REGION = 1 << 19,
        Circle = FLAG_REGION | 0x0010,//0x00080010
        Ellipse = FLAG_REGION | 0x0020,//0x00080020
        Polygon = FLAG_REGION | 0x0030,//0x00080030
        Rect = FLAG_REGION | 0x0040,//0x00080040
        Region = FLAG_REGION | 0x0050,//0x00080050
        Pie = FLAG_REGION | 0x0060,//0x00080060

        FLAG_TEXT = 1 << 20,
        Text = FLAG_TEXT | 0x0010,//0x00100010

        FLAG_DEV = 1 << 21,
        SimpleDev = FLAG_DEV | 0x0010,//0x00200010
        ComplexDev = FLAG_DEV | 0x0020,//0x00200020

        /// <summary>
        /// LinkDev carries both FLAG_DEV and FLAG_LINK, so it matches a test against either family
        /// bit.
        /// </summary>
        LinkDev = FLAG_DEV | FLAG_LINK | 0x0030,//0x01200030

        FLAG_LAYER = 1 << 22,
        Layer = FLAG_LAYER | 0x0010,//0x00400010
        LayerSet = FLAG_LAYER | 0x0020, //0x00400020

        FLAG_META = 1 << 23,
        MetaLib = FLAG_META | 0x0010,//0x00800010
        Meta = FLAG_META | 0x0020,//0x00800020

        /// <summary>
        /// FLAG_LINK is declared after its use in LinkDev, which is allowed because enum members
        /// can refer to each other.
        /// </summary>
        FLAG_LINK = 1 << 24,
        LinkMapObj = FLAG_LINK | 0x0010,
    };
}
