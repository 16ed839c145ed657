/*
 * Represents a straight segment between two world points with a single stroke colour. Draw maps
 * both ends to pixels through the view, and an overload first passes each end through a
 * TransParams. Bounds come from the minimum and maximum of the two ends. Rotate and Transform move
 * both ends in place, and hit testing asks MapHelper whether the world point lies within the
 * tolerance of the segment. Serialize writes a type tag, the colour and the four coordinates, and
 * Deserialize reads them back without the tag.
 */
using System;
using System.IO;
using System.Drawing;

namespace LineViewLib
{
    /// <summary>
    /// 物理直线
    /// </summary>
    public class CLine : MapObject, IMapObject
    {

        #region 对象属性
        /// <summary>
        /// The two ends are in world units, and their order has no effect on drawing or bounds.
        /// </summary>
        public double X1 = 0, Y1 = 0, X2 = 0, Y2 = 0;
        /// <summary>
        /// Stroke colour as 0xRRGGBB; alpha is forced to 255 when drawing.
        /// </summary>
        public int StrokeColor = 0x010101;
        #endregion

        #region 对象构造函数
        public CLine()
        {

        }
        public CLine(double x1, double y1, double x2, double y2, int strokeColor)
        {
            X1 = x1; Y1 = y1;
            X2 = x2; Y2 = y2;
            StrokeColor = strokeColor;
        }
        #endregion





        /// <summary>
        /// 逻辑坐标对象类型
        /// </summary>
        public override MapObjectType MAPOBJECT_TYPE
        {
            get { return MapObjectType.Line; }
        }


		public override RectangleD GetBorderRectD()
		{
			// Taking the min and max per axis makes the box independent of which end comes first.
			// A horizontal or vertical line gives a box of zero height or width.
			double minx = Math.Min(X1, X2);
			double miny = Math.Min(Y1, Y2);
			double maxx = Math.Max(X1, X2);
			double maxy = Math.Max(Y1, Y2);

			return new RectangleD(minx, miny, maxx, maxy);
		}


        /// <summary>
        /// 绘制对象
        /// </summary>
        /// <param name="view">映射控制器[WorldToDevice]</param>
        /// <param name="canvas">画布[PhysicToWorld]</param>
        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas)
        {
            // Lines whose box misses the visible canvas area are skipped.
            if (!this.GetBorderRectD().IntersectsWith(canvas.rcd))
                return;
            int Px1 = LineViewCtl.CXToX(X1, view.OffsetX, view.Zoom);
            int Py1 = LineViewCtl.CYToY(Y1, view.OffsetY, view.Zoom);
            int Px2 = LineViewCtl.CXToX(X2, view.OffsetX, view.Zoom);
            int Py2 = LineViewCtl.CYToY(Y2, view.OffsetY, view.Zoom);

			// Unlike the circle and ellipse, no negative-colour test is made, so the line is drawn
			// whatever the colour's sign. Selection switches to the highlight line colour.
			pen.Color = Color.FromArgb(255, Color.FromArgb(SELECTED? LVDef.COLOR_HIGHLIGHT_LINE : this.StrokeColor));

			g.DrawLine(pen, Px1, Py1, Px2, Py2);
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas, TransParams tran)
        {
            // This overload does no culling. Each end goes through the transform on its own, and
            // xy1 is reused for the second end.
            double[] xy1 = MapHelper.Transform(X1, Y1, tran);
            int Px1 = LineViewCtl.CXToX(xy1[0], view.OffsetX, view.Zoom);
            int Py1 = LineViewCtl.CYToY(xy1[1], view.OffsetY, view.Zoom);
            xy1 = MapHelper.Transform(X2, Y2, tran);
            int Px2 = LineViewCtl.CXToX(xy1[0], view.OffsetX, view.Zoom);
            int Py2 = LineViewCtl.CYToY(xy1[1], view.OffsetY, view.Zoom);

			pen.Color = Color.FromArgb(255, Color.FromArgb(SELECTED? LVDef.COLOR_HIGHLIGHT_LINE : this.StrokeColor));

			g.DrawLine(pen, Px1, Py1, Px2, Py2);
        }

        public override Rectangle GetBounds(MapView view)
        {
            RectangleD bounds = GetBorderRectD();
            // The world box is converted to pixels in one step through the view.
            return LineViewCtl.CRectDToRect(bounds, view);
        }


        public override void Rotate(double x0, double y0, int angle)
        {
            // Both ends turn about (x0, y0), which turns and moves the segment as one piece.
            double[] new1 = MapHelper.RotateCPoint(X1, Y1, x0, y0, angle);
            X1 = new1[0];
            Y1 = new1[1];
            new1 = MapHelper.RotateCPoint(X2, Y2, x0, y0, angle);
            X2 = new1[0];
            Y2 = new1[1];
        }

        public override void Transform(double dx, double dy, double zoom)
        {
            // Each coordinate goes through MapHelper.Transform with its own axis's shift and the
            // shared zoom. A segment has no separate size to scale.
            X1 = MapHelper.Transform(X1, dx, zoom);
            Y1 = MapHelper.Transform(Y1, dy, zoom);
            X2 = MapHelper.Transform(X2, dx, zoom);
            Y2 = MapHelper.Transform(Y2, dy, zoom);
        }

        public override bool BeCaptured(int x, int y, double Cx, double Cy, double error, MapView view)
        {
            // The test is done in world units, with error as the tolerance.
            return MapHelper.CPointOnCLine(Cx, Cy, X1, Y1, X2, Y2, error);
        }


        public override void Serialize(BinaryWriter bw)
        {
            // The record is the tag, the colour, then the two ends. There is no fill colour, so it
            // is shorter than CCircle's.
            bw.Write((int)this.MAPOBJECT_TYPE);

            bw.Write(StrokeColor);
            bw.Write(X1);
            bw.Write(Y1);
            bw.Write(X2);
            bw.Write(Y2);
        }

        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;
            try
            {
                // The caller has read the tag, and these reads follow Serialize's order.
                StrokeColor = br.ReadInt32();
                X1 = br.ReadDouble();
                Y1 = br.ReadDouble();
                X2 = br.ReadDouble();
                Y2 = br.ReadDouble();
                return true;
            }
            catch (System.Exception ex)
            {
                // Read failures come back as false with a message instead of an exception.
                errorMsg = "Exception in Deserializing CLine:\r\n" + ex.Message;
                return false;
            }


        }
        public override MapObject Clone()
        {
            CLine line = new CLine(X1, Y1, X2, Y2, StrokeColor);
            return line;
        }
        public override MapObject Clone(TransParams tran)
        {
            // Both ends are transformed, so the copy carries tran's rotation, scale and shift in
            // its coordinates.
            double[] newXY1 = MapHelper.Transform(X1, Y1, tran);
            double[] newXY2 = MapHelper.Transform(X2, Y2, tran);
            CLine line = new CLine(newXY1[0], newXY1[1], newXY2[0], newXY2[1], StrokeColor);
            return line;

        }

    }
}
