/*
 * Models an ellipse by its centre, two semi-axes and a rotation in whole degrees, and draws,
 * bounds, hit-tests, edits and stores it. When the shape is unrotated or the semi-axes are equal,
 * GDI's ellipse calls draw it directly. Otherwise GetCPoints builds a 24-point polygon
 * approximation, cached in m_points for drawing and hit testing. Rotate, Transform and the Width
 * and Height setters clear that cache, so it is rebuilt from current values on next use. Serialize
 * writes a type tag and the fields; Deserialize reads the fields back in the same order after the
 * caller has taken the tag.
 */
using System;
using System.Drawing;
using System.IO;

namespace LineViewLib
{
    /// <summary>
    /// 椭圆形
    /// </summary>
    public class CEllipse:MapObject,IMapObject
    {
        #region 对象属性
        /// <summary>
        /// Width and Height are stored as semi-axes, so setting Width 30 stores RX 15. Setting
        /// either drops the cached polygon.
        /// </summary>
        public double Width
        {
            set { RX = value / 2; m_points = null; }
            get { return RX * 2; }
        }
        public double Height
        {
            set { RY = value / 2; m_points = null; }
            get { return RY * 2; }
        }
        /// <summary>
        /// RX and RY are half the width and height in world units. Writing them or the centre
        /// fields directly does not clear m_points, so a cached polygon keeps the old shape until
        /// something clears it.
        /// </summary>
        public double RX = 10, RY = 10;
        public double CenterX = 0, CenterY = 0;
        /// <summary>
        /// StartAngle is in whole degrees and turns the shape about its own centre.
        /// </summary>
        public int StartAngle = 0;
        public int StrokeColor = 0x010101, FillColor = 0xffffff;
        #endregion


        /// <summary>
        /// Cached rotated polygon in world coordinates, as 24 x/y pairs, or null when it must be
        /// rebuilt.
        /// </summary>
        private double[] m_points = null;

        #region 对象构造函数
        public CEllipse()
        {
        }

        public CEllipse(double centerx, double centery, double rx, double ry,
            int startAngle,
            int strokecolor, int fillcolor)
        {

            CenterX = centerx;
            CenterY = centery;
            RX = rx;
            RY = ry;
            this.StartAngle = startAngle;
            this.StrokeColor = strokecolor;
            this.FillColor = fillcolor;
        }
        #endregion


        private double[] GetCPoints(int startAngle)
        {
            //初始化近似椭圆坐标点
            double[] cpoints = new double[48];
            // The 24 points sit 15 degrees apart and cover the full turn. Point 0 is at +RX on the
            // x axis, point 6 at +RY on the y axis, and point 23 at 345 degrees. The polygon
            // closes back to the first point.
            double angle1 = Math.PI / 12;
            for (int i = 0; i < cpoints.Length / 2; i++)
            {
                cpoints[i * 2] = CenterX + RX * Math.Cos(angle1 * i);
                cpoints[i * 2 + 1] = CenterY + RY * Math.Sin(angle1 * i);
                // Each point is first placed on the unrotated ellipse and then turned about the
                // centre, so the axes follow startAngle.
                double[] p = MapHelper.RotateCPoint(cpoints[i * 2], cpoints[2 * i + 1],
                    CenterX, CenterY, startAngle);
                cpoints[i * 2] = p[0];
                cpoints[i * 2 + 1] = p[1];
            }
            return cpoints;
        }

        public override MapObjectType MAPOBJECT_TYPE
        {
            get { return MapObjectType.Ellipse; }
        }


		public override RectangleD GetBorderRectD()
		{
			// This is the rotated bounding box. Cos and sin are taken as absolute values, so it
			// holds at any angle, negative ones too; at 0 degrees it reduces to RX by RY.
			double angle = StartAngle * Math.PI / 180;
			double dx = RX * Math.Abs(Math.Cos(angle)) + RY * Math.Abs(Math.Sin(angle));
			double dy = RX * Math.Abs(Math.Sin(angle)) + RY * Math.Abs(Math.Cos(angle));
			return new RectangleD(CenterX - dx, CenterY - dy, CenterX + dx, CenterY + dy);
        }


        /// <summary>
        /// 绘制对象
        /// </summary>
        /// <param name="view">映射控制器[WorldToDevice]</param>
        /// <param name="canvas">画布[PhysicToWorld]</param>
        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas)
        {
			// Ellipses whose rotated world box misses the visible canvas are skipped.
			if (!this.GetBorderRectD().IntersectsWith(canvas.rcd))
				return;

			int left = LineViewCtl.CXToX(CenterX, view.OffsetX, view.Zoom); 
			int top = LineViewCtl.CYToY(CenterY, view.OffsetY, view.Zoom);
			// Pixel radii are truncated toward zero, as in CCircle.
			int radw = (int)(RX * view.Zoom);
			int radh = (int)(RY * view.Zoom);

			// Selection swaps in the highlight colours, but the skip tests below still check the
			// object's own colours. A shape without fill therefore stays unfilled when selected.
			int linecolor = SELECTED ? LVDef.COLOR_HIGHLIGHT_LINE : this.StrokeColor;
			int regioncolor = SELECTED ? LVDef.COLOR_HIGHLIGHT_REGION : this.FillColor;

			pen.Color = Color.FromArgb(255, Color.FromArgb(linecolor));
			brush.Color = Color.FromArgb(255, Color.FromArgb(regioncolor));

            // An unrotated ellipse, or a circle at any angle, matches GDI's axis-aligned ellipse,
            // so the polygon is needed only otherwise. RX and RY are compared exactly.
            if (this.RX == this.RY || StartAngle == 0)
            {
				if (FillColor >= 0)
					g.FillEllipse(brush, left - radw, top - radh, radw * 2, radh * 2);
				if (StrokeColor >= 0)
					g.DrawEllipse(pen, left - radw, top - radh, radw * 2, radh * 2);
            }
            else
            {
                // The polygon is built once and reused until a change clears it.
                if (m_points == null)
                    m_points = GetCPoints(StartAngle);
                Point[] ps = LineViewCtl.CPointsToPoints(m_points, view);
				if (FillColor >= 0)
					g.FillPolygon(brush, ps);
				if (StrokeColor >= 0)
                	g.DrawPolygon(pen, ps);
            }
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas, TransParams tran)
        {
			double[] xy = MapHelper.Transform(CenterX, CenterY, tran);

			int left = LineViewCtl.CXToX(xy[0], view.OffsetX, view.Zoom); 
			int top = LineViewCtl.CYToY(xy[1], view.OffsetY, view.Zoom);
			int radw = (int)(RX * tran.scale * view.Zoom);
			int radh = (int)(RY * tran.scale * view.Zoom);

			int linecolor = SELECTED ? LVDef.COLOR_HIGHLIGHT_LINE : this.StrokeColor;
			int regioncolor = SELECTED ? LVDef.COLOR_HIGHLIGHT_REGION : this.FillColor;

			pen.Color = Color.FromArgb(255, Color.FromArgb(linecolor));
			brush.Color = Color.FromArgb(255, Color.FromArgb(regioncolor));

            // What counts here is the sum of the own angle and the transform's angle. For example,
            // 30 plus -30 is 0 and takes the exact ellipse path, but a sum of 360 does not.
            if (this.RX == this.RY || StartAngle + tran.angle == 0)
            {
				if (FillColor >= 0)
					g.FillEllipse(brush, left - radw, top - radh, radw * 2, radh * 2);
				if (StrokeColor >= 0)
					g.DrawEllipse(pen, left - radw, top - radh, radw * 2, radh * 2);
            }
            else
            {
				// The polygon is rebuilt on each call and not stored, because the cache holds only
				// untransformed points.
				double[] points = GetCPoints(StartAngle);
                // The points turn with StartAngle about the own centre; tran then rotates, scales
                // and moves them, as the circle branch moves the centre.
                Point[] ps = LineViewCtl.CPointsToPoints(points, view, tran);
				if (FillColor >= 0)
					g.FillPolygon(brush, ps);
				if (StrokeColor >= 0)
                	g.DrawPolygon(pen, ps);
            }
        }

        public override Rectangle GetBounds(MapView view)
        {
            // Only angle 0 takes the axis-aligned path here, so a rotated circle goes through the
            // polygon, unlike in Draw.
            if (StartAngle == 0)
            {
                int left = LineViewCtl.CXToX(CenterX - RX, view.OffsetX, view.Zoom);
                int bottom = LineViewCtl.CYToY(CenterY + RY, view.OffsetY, view.Zoom);
                int w = (int)(Width * view.Zoom);
                int h = (int)(Height * view.Zoom);
                // The screen y of the top world edge becomes the rectangle's Y, and each size adds
                // 1 pixel to include both edges.
                return new System.Drawing.Rectangle(left, bottom, w + 1, h + 1);
            }
            else
            {
                // The polygon is computed fresh here without touching the cache.
                double[] points = GetCPoints(StartAngle);
                return MapHelper.GetBounds(points, view);
            }
        }


        public override void Rotate(double x0, double y0, int angle)
        {
            double[] centerxy = MapHelper.RotateCPoint(CenterX, CenterY, x0, y0, angle);
            CenterX = centerxy[0];
            CenterY = centerxy[1];
            // The angle wraps with C#'s remainder, which keeps the sign. For example, 350 + 20
            // gives 10 and -30 stays -30, so stored angles lie between -359 and 359.
            StartAngle = (StartAngle + angle) % 360;
            // The cached points used the old centre and angle, so they are dropped.
            m_points = null;

        }

        public override void Transform(double dx, double dy, double zoom)
        {
            CenterX = MapHelper.Transform(CenterX, dx, zoom);
            CenterY = MapHelper.Transform(CenterY, dy, zoom);
            RX *= zoom;
            RY *= zoom;
            // Zoom scales both semi-axes equally, so the rotation and proportions stay the same.
            m_points = null;
        }

        public override bool BeCaptured(int x, int y, double Cx, double Cy, double error, MapView view)
        {
            if (StartAngle == 0)
            {
                // With no rotation, the test is x squared over RX squared plus y squared over RY
                // squared <= 1, multiplied through by RX squared times RY squared to avoid
                // division. For example, RX 4, RY 2 and offset (2, 1) give 16 + 16 = 32 against
                // 64, which is a hit. The boundary counts as inside.
                double rx = RX * RX;
                double ry = RY * RY;
                double temp1 = (Cx - CenterX) * (Cx - CenterX) * ry;
                double temp2 = (Cy - CenterY) * (Cy - CenterY) * rx;
                return (temp1 + temp2) <= rx * ry;            
            }
            else
            {
                // A rotated ellipse is tested against the cached polygon, whose vertices lie on
                // the curve. Points between a chord and the true curve therefore miss.
                if (m_points == null)
                    m_points = GetCPoints(StartAngle);
                return MapHelper.CPointInCPolygon(Cx, Cy, m_points);
            }
        }


        public override void Serialize(BinaryWriter bw)
        {
            bw.Write((int)this.MAPOBJECT_TYPE);
            bw.Write(StrokeColor);
            bw.Write(FillColor);
            // StartAngle is written as an int between the colours and the centre, and Deserialize
            // reads it in the same slot.
            bw.Write(StartAngle);
            bw.Write(CenterX);
            bw.Write(CenterY);
            bw.Write(RX);
            bw.Write(RY);
        }

        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;
            try
            {
                // The tag has been consumed by the caller. m_points is left as it was, which is
                // null on a newly built object.
                StrokeColor = br.ReadInt32();
                FillColor = br.ReadInt32();
                StartAngle = br.ReadInt32();
                CenterX = br.ReadDouble();
                CenterY = br.ReadDouble();
                RX = br.ReadDouble();
                RY = br.ReadDouble();
                return true;
            }
            catch (System.Exception ex)
            {
                // A short stream or other read error becomes false with a message, and fields read
                // before it keep their values.
                errorMsg = "Exception in Deserializing CEllipse:\r\n" + ex.Message;
                return false;
            }
        }

        public override MapObject Clone()
        {
            CEllipse ellipse = new CEllipse(CenterX, CenterY, RX, RY, StartAngle, StrokeColor, FillColor);
            return ellipse;
        }

        public override MapObject Clone(TransParams tran)
        {
            double[] newXY = MapHelper.Transform(CenterX, CenterY, tran);
            // The centre is moved by the transform, both semi-axes scale by tran.scale, and the
            // angles add. The sum is not reduced with % 360 as in Rotate.
            CEllipse ellipse = new CEllipse(newXY[0], newXY[1], RX * tran.scale, RY * tran.scale,this.StartAngle + tran.angle, StrokeColor, FillColor);
            return ellipse;
             
        }
    }
}
