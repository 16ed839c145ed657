/*
 * Models a rectangle by two opposite corners plus a rotation in whole degrees about its centre,
 * and draws, hit-tests, moves and stores it in map coordinates. When StartAngle is 0 the corners
 * are used directly. Otherwise GetCPoints turns the unrotated box about its centre into four
 * corners, which are drawn and hit-tested as a polygon. Rotate moves the centre and adds to the
 * angle rather than turning the corners, so width and height are kept.
 */
using System;
using System.Drawing;
using System.IO;

namespace LineViewLib
{
    public partial class CRect:MapObject, IMapObject
    {
        public double X1=0;
        public double Y1=0;
        public double X2=0;
        public double Y2=0;
        /// <summary>
        /// Rotation in degrees about the centre; after Rotate it lies between -359 and 359.
        /// </summary>
        public int StartAngle=0;
        public int StrokeColor = 0x010101;
        public int FillColor = 0xD0D0D0;

        private RectangleD m_BorderRect = RectangleD.Empty;

        public CRect()
        {
        }
        
        public CRect(double x1, double y1, double x2, double y2, int startAngle,
            int strokecolor, int fillcolor)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
            StartAngle = startAngle;
            StrokeColor = strokecolor;
            FillColor = fillcolor;
        }

        public double CenterX
        {
            get{return (X1 + X2)/2;}
        }
        
        public double CenterY
        {
            get{return (Y1 + Y2)/2;}
        }
        
        /// <summary>
        /// Width and Height are absolute, so the corners may be stored in either order.
        /// </summary>
        public double Width
        {
            get{return Math.Abs(X2 - X1);}
        }
        
        public double Height
        {
            get{return Math.Abs(Y2 - Y1);}
        }

        /// <summary>
        /// Returns the four corners in drawing order as x,y pairs. sin and cos are halved so that
        /// w*cos and h*sin are half-extents, and the last two corners mirror the first two through
        /// the centre. For corners (0,0) and (4,2) at 0 degrees this gives (4,0), (4,2), (0,2),
        /// (0,0). At 90 degrees it gives (3,3), (1,3), (1,-1), (3,-1).
        /// </summary>
        private double[] GetCPoints(int startAngle)
        {
            double radians = startAngle * Math.PI / 180;
            double sin = Math.Sin(radians) / 2;         
            double cos = Math.Cos(radians) / 2;
            double cx = CenterX, cy = CenterY, w = Width, h = Height;

            double[] points = new double[8];
            points[0] = cx + w * cos + h * sin;
            points[1] = cy + w * sin - h * cos;
            points[2] = cx + w * cos - h * sin;
            points[3] = cy + w * sin + h * cos;
            points[4] = 2 * cx - points[0];
            points[5] = 2 * cy - points[1];
            points[6] = 2 * cx - points[2];
            points[7] = 2 * cy - points[3];
            return points;
        }

        /// <summary>
        /// Same layout, but the centre goes through MapHelper.Transform with tran, both sizes are
        /// multiplied by tran.scale, and tran.angle is added to the rotation. The stored corners
        /// are left as they are.
        /// </summary>
        private double[] GetCPoints(int startAngle, TransParams tran)
        {
            double radians = (startAngle + tran.angle) * Math.PI / 180;
            double sin = Math.Sin(radians) / 2;         
            double cos = Math.Cos(radians) / 2;
            double[] center = MapHelper.Transform(CenterX, CenterY, tran);
            double cx = center[0], cy = center[1];
            double w = Width * tran.scale;
            double h = Height * tran.scale;
            
            double[] points = new double[8];
            points[0] = cx + w * cos + h * sin;
            points[1] = cy + w * sin - h * cos;
            points[2] = cx + w * cos - h * sin;
            points[3] = cy + w * sin + h * cos;
            points[4] = 2 * cx - points[0];
            points[5] = 2 * cy - points[1];
            points[6] = 2 * cx - points[2];
            points[7] = 2 * cy - points[3];
            return points;
        }
        
        public override MapObjectType MAPOBJECT_TYPE
        {get{return MapObjectType.Rect;}}

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas)
        {
            // Uses the cached bounds of the rotated corners to decide visibility.
            if (!GetBorderRectD().IntersectsWith(canvas.rcd)) return;

            pen.Color=Color.FromArgb(255, Color.FromArgb(SELECTED ? 
                LVDef.COLOR_HIGHLIGHT_LINE : StrokeColor ));
            brush.Color=Color.FromArgb(255, Color.FromArgb(SELECTED ? 
                LVDef.COLOR_HIGHLIGHT_REGION : FillColor));
            
            int x1, y1, x2, y2;

            // At 0 degrees the box is axis-aligned, so it is drawn with the rectangle calls
            // instead of a polygon.
            if(StartAngle == 0)
            {
                x1=LineViewCtl.CXToX(X1, view.OffsetX, view.Zoom);
                y1=LineViewCtl.CYToY(Y1, view.OffsetY, view.Zoom);
                x2=LineViewCtl.CXToX(X2, view.OffsetX, view.Zoom);
                y2=LineViewCtl.CYToY(Y2, view.OffsetY, view.Zoom);
            
                // Normalised to a positive width and height, so the corners may come in either
                // order; GDI+ draws nothing for a negative size.
                int left = Math.Min(x1, x2), top = Math.Min(y1, y2), w = Math.Abs(x2 - x1), h = Math.Abs(y2 - y1);
                if(FillColor >= 0) g.FillRectangle(brush, left, top, w, h);
                if(StrokeColor >= 0) g.DrawRectangle(pen, left, top, w, h);
            }
            else
            {
                // Any other angle, including a negative one, goes through the four turned corners.
                double[] points = GetCPoints(StartAngle);
                Point[] cpoints = LineViewCtl.CPointsToPoints(points, view);

                if(FillColor >= 0) g.FillPolygon(brush, cpoints);
                if(StrokeColor >= 0) g.DrawPolygon(pen, cpoints);
            }
        }
        
        
        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas, TransParams tran)
        {
            // Always draws the polygon form, since tran can add a rotation, and makes no
            // visibility test.
            double[] points = GetCPoints(StartAngle, tran);
            Point[] cpoints = LineViewCtl.CPointsToPoints(points, view);

            pen.Color=Color.FromArgb(255, Color.FromArgb(SELECTED ? 
                LVDef.COLOR_HIGHLIGHT_LINE : StrokeColor ));
            brush.Color=Color.FromArgb(255, Color.FromArgb(SELECTED ? 
                LVDef.COLOR_HIGHLIGHT_REGION : FillColor));

            if(FillColor >= 0) g.FillPolygon(brush, cpoints);
            if(StrokeColor >= 0) g.DrawPolygon(pen, cpoints);
        }
        
        public override Rectangle GetBounds(MapView view)
        {
            // Screen bounds come from the cached map box of the turned corners.
            RectangleD rect = GetBorderRectD();
            Rectangle r = LineViewCtl.CRectDToRect(rect, view);
            return r;
        }
        
        public override RectangleD GetBorderRectD()
        {
            // The box of the four corners as turned by StartAngle, so at 0 that of the two stored
            // corners in either order; cached like CPolygon's.
            if(m_BorderRect.IsEmpty)
                m_BorderRect = MapHelper.GetBorderRectD(GetCPoints(StartAngle));
            return m_BorderRect;
        }
        
        /// <summary>
        /// The centre is rotated about (x0, y0) and the box is rebuilt around it with the same
        /// width and height, so afterwards X1 &lt;= X2 and Y1 &lt;= Y2. The turn itself goes into
        /// StartAngle. For example, a box 2 wide and 1 high stays 2 by 1 around its moved centre,
        /// with StartAngle raised by the angle.
        /// </summary>
        public override void Rotate(double x0, double y0, int angle)
        {
            double[] newCenter = MapHelper.RotateCPoint(CenterX, CenterY,
                x0, y0, angle);
            
            double dx = Width / 2;
            double dy = Height / 2;
            
            X1 = newCenter[0] - dx;
            Y1 = newCenter[1] - dy;

            X2 = newCenter[0] + dx;
            Y2 = newCenter[1] + dy;

            // The remainder keeps the size of the angle below 360: 300 plus 90 gives 30, while a
            // negative sum keeps its sign, so -90 stays -90.
            StartAngle = (StartAngle + angle) % 360;
            m_BorderRect = RectangleD.Empty;
        }

        /// <summary>
        /// Both corners go through the same shift and zoom, and the angle is unchanged.
        /// </summary>
        public override void Transform(double dx, double dy, double zoom)
        {
            X1=MapHelper.Transform(X1, dx, zoom);
            Y1=MapHelper.Transform(Y1, dy, zoom);
            X2=MapHelper.Transform(X2, dx, zoom);
            Y2=MapHelper.Transform(Y2, dy, zoom);
            m_BorderRect = RectangleD.Empty;
        }
        
        public override bool BeCaptured(int x, int y, 
            double Cx, double Cy, double error, MapView view)
        {
            // The axis-aligned case tests the stored corners directly. Otherwise the point is
            // tested against the turned corners as a polygon.
            if(StartAngle == 0)
                return MapHelper.CPointInRectD(Cx, Cy, X1, Y1, X2, Y2);
            else
            {
                double[] points = GetCPoints(StartAngle);
                return MapHelper.CPointInCPolygon(Cx, Cy, points);
            }
        }

        public override void Serialize(BinaryWriter bw)
        {
            // Layout: type tag, stroke, fill, angle, then X1, Y1, X2 and Y2 as doubles.
            bw.Write((int)MAPOBJECT_TYPE);
            bw.Write(StrokeColor);
            bw.Write(FillColor);
            bw.Write(StartAngle);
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
                // Reads in the Serialize order, starting after the type tag. A short stream throws
                // and is returned as false with the message.
                StrokeColor=br.ReadInt32();
                FillColor=br.ReadInt32();
                StartAngle=br.ReadInt32();
                X1=br.ReadDouble();
                Y1=br.ReadDouble();
                X2=br.ReadDouble();
                Y2=br.ReadDouble();

                return true;
            }
            catch (System.Exception e)
            {
                errorMsg = "Exception in Deserializing CRect:\r\n" +
                    e.Message;
                return false;
            }
        }

        public override MapObject Clone()
        {
            // Every field is a plain value, so the clone shares nothing with this rectangle.
            CRect clone=new CRect(X1, Y1, X2, Y2, StartAngle,StrokeColor, FillColor);
            return clone;
        }
        
        public override MapObject Clone(TransParams tran)
        {
            // As in the transformed Draw, the centre is transformed, the size scaled and the
            // rotation in tran added to StartAngle; the corners are laid out around the new centre.
            double[] center = MapHelper.Transform(CenterX, CenterY, tran);
            // Half of the scaled size is laid out on each side, so the clone's corners come out in
            // ascending order.
            double dx = Width * tran.scale / 2, dy = Height * tran.scale / 2;
            CRect clone = new CRect(center[0] - dx, center[1] - dy, center[0] + dx, center[1] + dy,
                StartAngle + tran.angle, StrokeColor, FillColor);
            return clone;
        }

    }
}
