/*
 * Holds a text label in map units: position X, vertical span YMIN–YMAX, font size, style, colour
 * and a start angle. It draws the label with GDI+ either as one string or as a run of single
 * characters stepped along the angle, and answers bounds and hit tests. The plain Draw saves the
 * pixel box of its latest drawing in m_Bounds; GetBounds returns that box, and BeCaptured uses it
 * for right-angle labels, so both reflect the last Draw. Rotate, Transform and the transforming
 * Clone move the label in map space and keep YMIN no larger than YMAX. Serialize and Deserialize
 * handle the fields in one fixed order.
 */
using System;
using System.IO;
using System.Drawing;

namespace LineViewLib
{
    /// <summary>
    /// 文字类
    /// </summary>
    public class CText : MapObject
    {
        public string Text;      //文字串
        public int StartAngle = 0; //开始绘制的角度，逆时针旋转起始角度为0，90，180，270
        public double X;                //文字串在图上X轴位置
        public double YMIN, YMAX;       //文字串在图上Y轴范围,YMIN,YMAX都以EZ为单位，YMIN为起点
        public double FONT_SIZE;        //字号大小
        public FontStyle FONT_STYLE = FontStyle.Regular;    //字体类型(0－常规，1－粗体，2－斜体，4－下横线，8－中横线)可以组合
        public int StrokeColor = 0x00010101;     //线颜色
        Font m_Font = null;                 //内部用变量
        /// <summary>
        /// Written only by the first Draw overload and read by GetBounds and BeCaptured; it stays
        /// empty until that Draw has run, and is emptied again when the label is culled.
        /// </summary>
        Rectangle m_Bounds = Rectangle.Empty;           //边界框,内部用变量,减少重复计算,用于捕获文字简便些

        public CText()
        {
        }

        /// <summary>
        /// Copies the arguments as given with no checks, so Text may be null and YMIN need not be
        /// below YMAX.
        /// </summary>
        public CText(string text, double x, double ymin, double ymax, double fontsize, FontStyle fontstyle,
            int strokecolor, int startangle)
        {
            this.Text = text;
            this.X = x;
            this.YMIN = ymin;
            this.YMAX = ymax;
            this.FONT_SIZE = fontsize;
            this.FONT_STYLE = fontstyle;
            this.StrokeColor = strokecolor;
            this.StartAngle = startangle;
        }

        /// <summary>
        /// Each of these flag properties reads or sets one bit of FONT_STYLE and leaves the others
        /// alone; e.g. setting IsBold on Italic gives Bold|Italic, and clearing it gives Italic
        /// back.
        /// </summary>
        public bool IsBold
        {
            get { return (FONT_STYLE & FontStyle.Bold) == FontStyle.Bold; }
            set { if (value) FONT_STYLE |= FontStyle.Bold; else FONT_STYLE &= ~FontStyle.Bold; }
        }
        public bool IsItalic
        {
            get { return (FONT_STYLE & FontStyle.Italic) == FontStyle.Italic; }
            set { if (value) FONT_STYLE |= FontStyle.Italic; else FONT_STYLE &= ~FontStyle.Italic; }
        }
        public bool IsStrikeout
        {
            get { return (FONT_STYLE & FontStyle.Strikeout) == FontStyle.Strikeout; }
            set { if (value) FONT_STYLE |= FontStyle.Strikeout; else FONT_STYLE &= ~FontStyle.Strikeout; }
        }
        public bool IsUnderline
        {
            get { return (FONT_STYLE & FontStyle.Underline) == FontStyle.Underline; }
            set { if (value) FONT_STYLE |= FontStyle.Underline; else FONT_STYLE &= ~FontStyle.Underline; }
        }

    #region Derived From LineViewLib.MapObject

        public override MapObjectType MAPOBJECT_TYPE
        {
            get { return MapObjectType.Text; }
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, MapView view, Canvas canvas)
        {
            // Whole-label cull in map units. It is done before any font is built, so labels far
            // off screen cost no GDI+ objects; the saved box is emptied, as nothing is shown.
            if (!this.GetBorderRectD().IntersectsWith(canvas.rcd))
            {
                m_Bounds = Rectangle.Empty;
                return;
            }

            // The map font size is scaled by zoom into pixels; e.g. FONT_SIZE 4 at Zoom 2.5 gives
            // 10.
            float size = (float)(FONT_SIZE * view.Zoom);
            int x = LineViewCtl.CXToX(X, view.OffsetX, view.Zoom);
            int ypos = LineViewCtl.CYToY(YMIN, view.OffsetY, view.Zoom);
            int y = LineViewCtl.CYToY(YMAX, view.OffsetY, view.Zoom);
            // Both ends of the span are converted and the smaller screen y is used as the top, so
            // the result does not depend on which end maps higher.
            int ymin = System.Math.Min(ypos, y);

            m_Bounds.X = x;
            m_Bounds.Y = ymin;

            // The colour is an RGB int; any alpha byte is ignored, so the default 0x00010101 draws
            // near-black.
            brush.Color = Color.FromArgb(255, Color.FromArgb(SELECTED ? LVDef.COLOR_HIGHLIGHT_LINE : StrokeColor));

            //用于旋转文字的变量
            double angle = StartAngle * Math.PI / 180;
            
            // Sizes under 6 or over 300 pixels are not drawn; only a rough box of one size-unit
            // per character along the angle is stored, e.g. size 4, three characters and angle 0
            // give width 12 and height 0.
            if(size<6 || size>300)
            {
                m_Bounds.Width = (int)(size * Text.Length * Math.Cos(angle));
                m_Bounds.Height = (int)(size * Text.Length * Math.Sin(angle));
                return;
            }

            // A new font is built on each call and disposed at the end, so m_Font holds nothing
            // usable between calls.
            m_Font = new Font("Arial", size, FONT_STYLE);
            //不旋转
            if (StartAngle == 0)
            {
                SizeF stringSize = g.MeasureString(Text, m_Font);
                m_Bounds.Width = (int)stringSize.Width;
                m_Bounds.Height = (int)stringSize.Height;
                // A second cull, in pixels against canvas.rc using the measured box, skips the
                // text call when the box lies outside.
                if (m_Bounds.IntersectsWith(canvas.rc))
                    g.DrawString(Text, m_Font, brush, x, ymin);
            }
            //旋转
            else
            {
                char[] setChar = Text.ToCharArray();

                // One fixed sample glyph is measured, and its size becomes the step between
                // characters, so every character takes the same cell whatever its own width.
                SizeF stringSize = g.MeasureString("例", m_Font);
                //两字符之间的距离
                float dLeft = (float)(stringSize.Width * Math.Cos(angle));  
                //两字符之间的高度
                float dTop = (float)(stringSize.Height * Math.Sin(angle));  
                // Characters start at the top-left point and step by (dLeft, dTop); e.g. a 20 by
                // 24 pixel cell at 90 degrees gives dLeft near 0 and dTop 24, so three characters
                // stack into a box 20 wide and 72 high.
                float xOld = x, yOld = ymin;

                //旋转方式可以为0，90，180，270
                m_Bounds.Width = (int)(stringSize.Width + dLeft * (setChar.Length - 1));
                m_Bounds.Height = (int)(stringSize.Height + dTop * (setChar.Length - 1));
                if (m_Bounds.IntersectsWith(canvas.rc))
                {
                    for (int i = 0; i < setChar.Length; i++)
                        g.DrawString(setChar[i].ToString(), m_Font, brush, xOld + i * dLeft, yOld + i * dTop);
                }
            }
            m_Font.Dispose();
        }

        /// <summary>
        /// Draws the label as placed by tran without changing the stored fields: both ends go
        /// through MapHelper.Transform, the size gains tran.scale and the angle gains tran.angle.
        /// No culling is done and m_Bounds is not updated, so GetBounds and BeCaptured still
        /// reflect the last plain Draw.
        /// </summary>
        public override void Draw(Graphics g, Pen pen, SolidBrush brush, MapView view, Canvas canvas,TransParams tran)
        {
            float size = (float)(FONT_SIZE * tran.scale * view.Zoom);
            double[] ptMin = MapHelper.Transform(X, YMIN, tran);
            double[] ptMax = MapHelper.Transform(X, YMAX, tran);
            int x = LineViewCtl.CXToX(ptMin[0], view.OffsetX, view.Zoom);
            int ypos = LineViewCtl.CYToY(ptMin[1], view.OffsetY, view.Zoom);
            int y = LineViewCtl.CYToY(ptMax[1], view.OffsetY, view.Zoom);
            int ymin = System.Math.Min(ypos, y);

            //用于旋转文字的变量
            double angle = (StartAngle + tran.angle) * Math.PI / 180;

            if (size < 6 || size > 300)
                return;

            m_Font = new Font("Arial", size, FONT_STYLE);
            brush.Color = Color.FromArgb(255, Color.FromArgb(SELECTED ? LVDef.COLOR_HIGHLIGHT_LINE : StrokeColor));
            //不旋转
            if (StartAngle + tran.angle == 0)
            {
                g.DrawString(Text, m_Font, brush, x, ymin);
            }
            //旋转
            else
            {
                char[] setChar = Text.ToCharArray();

                SizeF stringSize = g.MeasureString("例", m_Font);
                //两字符之间的距离
                float dLeft = (float)(stringSize.Width * Math.Cos(angle));
                //两字符之间的高度
                float dTop = (float)(stringSize.Height * Math.Sin(angle));

                for (int i = 0; i < setChar.Length; i++)
                    g.DrawString(setChar[i].ToString(), m_Font, brush, x + i * dLeft, ymin + i * dTop);
            }
            m_Font.Dispose();
        }

        public override Rectangle GetBounds(MapView view)
        {
            return m_Bounds;
        }

        /// <summary>
        /// Estimates the map-space box from the font size alone, at one FONT_SIZE per character;
        /// e.g. X 10, YMIN 5, size 2 and three characters pass 16 and 7 as the second pair of
        /// values. Null or empty text gives RectangleD.Empty, which Draw uses to cull.
        /// </summary>
        public override RectangleD GetBorderRectD()
        {
            if (Text == null || Text.Length == 0)
                return RectangleD.Empty;

            if (this.StartAngle == 0)
                return new RectangleD(X, YMIN, X + FONT_SIZE * Text.Length, YMIN + FONT_SIZE);

            // For other angles the run is stepped by cos and sin; e.g. 90 degrees with size 2 and
            // three characters gives x1 = X + 2 and yoff = 6.
            double alpha = StartAngle * Math.PI / 180;
            //应先旋转再取边框
            double x1 = X + FONT_SIZE * (1 + (Text.Length - 1) * System.Math.Cos(alpha));
            double yoff = FONT_SIZE * (1 + (Text.Length - 1) * System.Math.Sin(alpha));
            return new RectangleD(X, YMIN, x1, YMIN + yoff);
        }

        /// <summary>
        /// Only the two ends at X are rotated about (x0, y0); X comes from the YMIN end and the
        /// span is reordered. The angle wraps with % 360, e.g. 270 plus 180 gives 90.
        /// </summary>
        public override void Rotate(double x0, double y0, int angle)
        {
            double[] newPT1 = MapHelper.RotateCPoint(X, YMIN, x0, y0, angle);
            double[] newPT2 = MapHelper.RotateCPoint(X, YMAX, x0, y0, angle);
            X = newPT1[0];
            YMIN = System.Math.Min(newPT1[1], newPT2[1]);
            YMAX = System.Math.Max(newPT1[1], newPT2[1]);
            StartAngle = (StartAngle + angle) % 360;
        }

        /// <summary>
        /// Maps the position and span with offset and zoom, and scales the font by the same zoom so
        /// the label keeps its size relative to the map; the span is reordered afterwards.
        /// </summary>
        public override void Transform(double dx, double dy, double zoom)
        {
            X = MapHelper.Transform(X, dx, zoom);
            double y1 = MapHelper.Transform(YMIN, dy, zoom);
            double y2 = MapHelper.Transform(YMAX, dy, zoom);

            YMIN = System.Math.Min(y1, y2);
            YMAX = System.Math.Max(y1, y2);
            FONT_SIZE *= zoom;
        }

        /// <summary>
        /// Labels under 5 pixels high are never hit. Right-angle labels are tested against the
        /// pixel box saved by the last Draw, so they cannot be hit before one. Other angles test,
        /// in map units, whether (Cx, Cy) lies within half a font size of the line through the
        /// first and last character centres.
        /// </summary>
        public override bool BeCaptured(int x, int y, double Cx, double Cy, double error, MapView view)
        {
            if (Text == null || FONT_SIZE * view.Zoom < 5)                                    //太小了不响应
                return false;

            if (StartAngle % 90 == 0)
            {
                return MapHelper.PointInRect(x, y, m_Bounds);
            }
            else
            {
                double angle = StartAngle * Math.PI / 180;
                // Character centres sit half a font size in from X and YMIN; e.g. at 45 degrees,
                // size 2, three characters, the line runs from (X+1, YMIN+1) about 2.83 further
                // along each axis.
                double x1 = X + FONT_SIZE / 2;
                double y1 = YMIN + FONT_SIZE / 2;
                //应先旋转再取边框
                double x2 = x1 + FONT_SIZE * (Text.Length - 1) * System.Math.Cos(angle);
                double y2 = y1 + FONT_SIZE * (Text.Length - 1) * System.Math.Sin(angle);
                return MapHelper.CPointOnCLine(Cx, Cy, x1, y1, x2, y2, FONT_SIZE / 2);
            }
        }

        /// <summary>
        /// Writes the type tag first, then the fields. Deserialize starts at StrokeColor, so the
        /// caller must already have read the tag, and both methods must keep the same field order
        /// and types.
        /// </summary>
        public override void Serialize(BinaryWriter bw)
        {
            bw.Write((int) this.MAPOBJECT_TYPE);
            bw.Write(this.StrokeColor);
            bw.Write(this.StartAngle);
            bw.Write((int)this.FONT_STYLE);
            bw.Write(X);
            bw.Write(YMIN);
            bw.Write(YMAX);
            bw.Write(FONT_SIZE);
            bw.Write(Text);
        }

        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            // Any read error, such as a short stream, is caught and returned as false with a
            // message; fields read before the error keep their new values.
            errorMsg = null;
            try
            {
                StrokeColor = br.ReadInt32();
                StartAngle = br.ReadInt32();
                FONT_STYLE = (FontStyle)br.ReadInt32();
                X = br.ReadDouble();
                YMIN = br.ReadDouble();
                YMAX = br.ReadDouble();
                FONT_SIZE = br.ReadDouble();
                Text = br.ReadString();
                return true;
            }
            catch (Exception e)
            {
                errorMsg = "Exception in Deserializing CText:\r\n" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// The copy starts with a fresh empty pixel box, and the constructor used sets no selection
        /// state.
        /// </summary>
        public override MapObject Clone()
        {
            CText ct = new CText(Text,X,YMIN,YMAX,FONT_SIZE,FONT_STYLE,StrokeColor,StartAngle);

            return ct;
        }

        /// <summary>
        /// Builds a new label already placed by tran, matching what the transforming Draw shows:
        /// the ends are transformed and reordered, and the size is scaled by tran.scale.
        /// </summary>
        public override MapObject Clone(TransParams tran)
        {
            double[] ctPoint;
            ctPoint = MapHelper.Transform(X, YMIN, tran);
            double x = ctPoint[0];
            double y1 = ctPoint[1];

            ctPoint = MapHelper.Transform(X, YMAX, tran);
            double y2 = ctPoint[1];

            double ymin = System.Math.Min(y1, y2);
            double ymax = System.Math.Max(y1, y2);

            // The angle is combined with tran.angle, so the clone reads as the transformed draw.
            double size = FONT_SIZE * tran.scale;

            CText ct = new CText(Text, x, ymin, ymax, size, FONT_STYLE, StrokeColor, StartAngle + tran.angle);
            return ct;
        }
        #endregion
    }
}
