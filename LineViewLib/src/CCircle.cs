/*
 * Holds a filled and outlined circle in world coordinates and carries it through drawing, hit
 * testing, geometric edits and binary storage. Draw maps the centre and radius to pixels through
 * the view's offset and zoom. The overload taking TransParams first moves the centre and scales
 * the radius by that transform. Rotate and Transform change the stored centre and radius in place,
 * while the Clone overloads return new circles instead. Serialize writes a type tag before the
 * fields; Deserialize expects the caller to have consumed that tag and reads the rest in the same
 * order.
 */
using System;
using System.Drawing;
using System.IO;

namespace LineViewLib
{
    /// <summary>
    /// 物理圆形
    /// </summary>
    public class CCircle : MapObject,IMapObject
    {
        #region 对象属性
        public double X = 0, Y = 0;
        public double R = 10;
        /// <summary>
        /// Colours are 0xRRGGBB values, and a negative value turns off that pass in Draw. Both Draw
        /// overloads force alpha to 255, so the default fill 0xffffff paints opaque white although
        /// its top byte is zero.
        /// </summary>
        public int StrokeColor = 0x010101, FillColor = 0xffffff;
        #endregion

        #region 对象构造函数
        public CCircle()
        {
        }

        public CCircle(double cx, double cy, double r,
            int strokeColor, int fillColor)
        {
            X = cx;
            Y = cy;
            R = r;
            StrokeColor = strokeColor;
            FillColor = fillColor;
        }
        #endregion

        public override MapObjectType MAPOBJECT_TYPE
        {
            get { return MapObjectType.Circle; }
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas)
        {
            // Circles whose world box misses the visible canvas area are skipped before any pixel
            // work.
            if (!this.GetBorderRectD().IntersectsWith(canvas.rcd))
                return;
            int left = LineViewCtl.CXToX(X, view.OffsetX, view.Zoom); 
            int top = LineViewCtl.CYToY(Y, view.OffsetY, view.Zoom);
            // The pixel radius is truncated: R 10 at zoom 1.5 gives 15, while R 3 at zoom 0.25
            // gives 0.
            int r = (int)(R * view.Zoom);

            // Fill goes before stroke so the outline stays on top. Selection swaps in the
            // highlight colours, but the negative tests still use the object's own colours.
            if (FillColor >= 0)
            {
				brush.Color = Color.FromArgb(255, Color.FromArgb(SELECTED? LVDef.COLOR_HIGHLIGHT_REGION : FillColor));
				g.FillEllipse(brush, left - r, top - r, r * 2, r * 2);
			}

			if (StrokeColor >= 0)
			{
				pen.Color = Color.FromArgb(255, Color.FromArgb(SELECTED? LVDef.COLOR_HIGHLIGHT_LINE : StrokeColor));
				g.DrawEllipse(pen, left - r, top - r, r * 2, r * 2);
            }
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas, TransParams tran)
        {
            // This overload does no culling. Rotation in the transform has no visible effect on a
            // circle, so only the moved centre and tran.scale matter.
            double[] xy = MapHelper.Transform(X, Y, tran);
            int left = LineViewCtl.CXToX(xy[0], view.OffsetX, view.Zoom); 
            int top = LineViewCtl.CYToY(xy[1], view.OffsetY, view.Zoom);
            int r = (int)(R * tran.scale * view.Zoom);

            if (FillColor >= 0)
            {
				brush.Color = Color.FromArgb(255, Color.FromArgb(SELECTED ? LVDef.COLOR_HIGHLIGHT_REGION : FillColor));
				g.FillEllipse(brush, left - r, top - r, r * 2, r * 2);
			}

			if (StrokeColor >= 0)
			{
				pen.Color = Color.FromArgb(255, Color.FromArgb(SELECTED ? LVDef.COLOR_HIGHLIGHT_LINE : StrokeColor));
				g.DrawEllipse(pen, left - r, top - r, r * 2, r * 2);
            }
        }

        public override Rectangle GetBounds(MapView view)
        {
            int left = LineViewCtl.CXToX(X - R, view.OffsetX, view.Zoom); 
            int bottom = LineViewCtl.CYToY(Y + R, view.OffsetY, view.Zoom);
            int right = LineViewCtl.CXToX(X + R, view.OffsetX, view.Zoom); 
            int top = LineViewCtl.CYToY(Y - R, view.OffsetY, view.Zoom);

            // The screen y of Y + R becomes the rectangle's Y, and the height runs from there to
            // the screen y of Y - R. The +1 on both sizes keeps the edge pixels inside.
            return new Rectangle(left, bottom, right - left + 1, top - bottom + 1);
        }


        public override RectangleD GetBorderRectD()
        {
            // RectangleD takes the two corners, minimum then maximum, not a width and height.
            return new RectangleD(X - R, Y - R, X + R, Y + R);
        }


        public override void Rotate(double x0, double y0, int angle)
        {
            // Only the centre orbits (x0, y0), since a circle has no orientation to store.
            double[] centerxy = MapHelper.RotateCPoint(X, Y, x0, y0, angle);
            X = centerxy[0];
            Y = centerxy[1];
        }

        public override void Transform(double dx, double dy, double zoom)
        {
            X = MapHelper.Transform(X, dx, zoom);
            Y = MapHelper.Transform(Y, dy, zoom);
            // The radius scales with the same zoom as the coordinates, so the circle keeps its
            // shape.
            R *= zoom;
        }

        public override bool BeCaptured(int x, int y, double Cx, double Cy, double error, MapView view)
        {
            // The test works in world coordinates and compares squared distances, so no square
            // root is needed. With centre (0, 0), R 10 and point (6, 8), the sum is 100, equal to
            // R squared. The edge therefore counts as a hit, as does the whole interior.
            double dif = (Cx - X) * (Cx - X) + (Cy - Y) * (Cy - Y);
            return dif <= R * R;
        }


        public override void Serialize(BinaryWriter bw)
        {
            bw.Write((int)this.MAPOBJECT_TYPE);
            bw.Write(StrokeColor);
            bw.Write(FillColor);
            bw.Write(X);
            bw.Write(Y);
            bw.Write(R);
        }

        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;
            try
            {
                // The type tag written first by Serialize is not read here, so reading starts at
                // the stroke colour. The fields follow Serialize's order.
                StrokeColor = br.ReadInt32();
                FillColor = br.ReadInt32();
                X = br.ReadDouble();
                Y = br.ReadDouble();
                R = br.ReadDouble();
                return true;

            }
            catch (System.Exception ex)
            {
                // Any read failure, such as the stream ending early, becomes false plus a message
                // instead of an exception. Fields read before the failure keep their new values.
                errorMsg = "Exception in Deserializing CCircle:\r\n" + ex.Message;
                return false;
            }
        }
        public override MapObject Clone()
        {
            // The copy gets geometry and colours only; the selection state is not passed to it.
            CCircle crcl = new CCircle(X, Y, R, StrokeColor, FillColor);
            return crcl;
        }

        public override MapObject Clone(TransParams tran)
        {
            double[] newXY = MapHelper.Transform(X, Y, tran);
            // The transform is baked into the copy: the centre is moved and the radius is
            // multiplied by tran.scale.
            CCircle crcl = new CCircle(newXY[0], newXY[1], R * tran.scale, StrokeColor, FillColor);
            return crcl;
        }
    }
}
