/*
 * Holds an open line as a flat array of x,y pairs in map coordinates and draws it as consecutive
 * segments, without joining the last point back to the first. The cached bounding box is used both
 * to skip drawing outside the canvas and to give screen bounds. Rotate, Transform and Deserialize
 * clear that box after changing the points. Hit-testing allows a distance tolerance, so a click
 * near the line counts. Clones get their own copy of the points.
 */
using System;
using System.Drawing;
using System.IO;

namespace LineViewLib
{
    public class CPolyline:MapObject, IMapObject
    {
        /// <summary>
        /// Points[2i] is the x and Points[2i+1] the y of vertex i.
        /// </summary>
        public double[] Points;
        /// <summary>
        /// Drawn as a 24-bit RGB value with full alpha, and a selected line uses the highlight
        /// colour instead.
        /// </summary>
        public int StrokeColor = 0x010101;

        private RectangleD m_BorderRect = RectangleD.Empty;

        public CPolyline()
        {
        }

        public CPolyline(int num_of_points)
        {
            Points=ArrayFactory.GetDoubles(num_of_points*2);
        }

        public CPolyline(double[] points, int strokecolor)
        {
            Points = points;
            StrokeColor = strokecolor;
        }

        public int NumberOfPoints
        {
            get
            {
                if(Points == null) return 0;
                return Points.Length / 2;
            }
        }

        public override MapObjectType MAPOBJECT_TYPE
        {get{return MapObjectType.Polyline;}}

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas)
        {
            // Fewer than two points (under four values) leave nothing to draw.
            if(Points.Length < 4) return;
            if(!GetBorderRectD().IntersectsWith(canvas.rcd)) return;

            // The previous screen point is carried through the loop so each vertex is converted
            // only once. Three points give two DrawLine calls, 0 to 1 and 1 to 2.
            int oldXP=LineViewCtl.CXToX(Points[0], view.OffsetX, view.Zoom);
            int oldYP=LineViewCtl.CYToY(Points[1], view.OffsetY, view.Zoom);
            int newXP = 0, newYP = 0;

            pen.Color=Color.FromArgb(255, Color.FromArgb(SELECTED ? 
                LVDef.COLOR_HIGHLIGHT_LINE : StrokeColor ));
        
            // Counts pairs, so an odd trailing value in Points is never read.
            for(int i = 1; i < Points.Length / 2; i++)
            {
                newXP=LineViewCtl.CXToX(Points[i*2],view.OffsetX,view.Zoom);
                newYP=LineViewCtl.CYToY(Points[i*2+1],view.OffsetY,view.Zoom);
                g.DrawLine(pen, oldXP, oldYP, newXP, newYP);
                oldXP=newXP;
                oldYP=newYP;
            }
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas, TransParams tran)
        {
            // Each vertex is mapped by tran only while drawing, and Points are left as they are.
            // No visibility test is made here.
            if(Points.Length < 4) return;

            double[] tmpPoint = MapHelper.Transform(Points[0], Points[1], tran);
            int oldXP=LineViewCtl.CXToX(tmpPoint[0], view.OffsetX, view.Zoom);
            int oldYP=LineViewCtl.CYToY(tmpPoint[1], view.OffsetY, view.Zoom);
            int newXP = 0, newYP = 0;

            pen.Color=Color.FromArgb(255, Color.FromArgb(SELECTED ? 
                LVDef.COLOR_HIGHLIGHT_LINE : StrokeColor ));
        
            for(int i = 1; i < Points.Length / 2; i++)
            {
                tmpPoint = MapHelper.Transform(Points[i*2], Points[i*2+1], tran);
                newXP=LineViewCtl.CXToX(tmpPoint[0], view.OffsetX, view.Zoom);
                newYP=LineViewCtl.CYToY(tmpPoint[1], view.OffsetY, view.Zoom);
                g.DrawLine(pen, oldXP, oldYP, newXP, newYP);
                
                oldXP=newXP;
                oldYP=newYP;
            }
        }
        
        public override Rectangle GetBounds(MapView view)
        {
            // Uses the cached map box rather than the points, so the screen bounds follow the same
            // cache that Rotate and Transform clear.
            return LineViewCtl.CRectDToRect(GetBorderRectD(), view);
        }
        
        public override RectangleD GetBorderRectD()
        {
            // Cached on first use; Rotate, Transform and Deserialize change Points and reset it.
            if(m_BorderRect.IsEmpty)
                m_BorderRect = MapHelper.GetBorderRectD(Points);
            return m_BorderRect;
        }

        public override void Rotate(double x0, double y0, int angle)
        {
            double[] newPoint;
            for(int i = 0; i < Points.Length; i+=2)
            { 
                newPoint = MapHelper.RotateCPoint(Points[i],Points[i+1],
                    x0, y0, angle);
                Points[i]=newPoint[0];
                Points[i+1]=newPoint[1];
            }
            m_BorderRect = RectangleD.Empty;
        }

        public override void Transform(double dx, double dy, double zoom)
        {
            for(int i = 0; i < Points.Length; i+=2)
            { 
                Points[i]=MapHelper.Transform(Points[i], dx, zoom);
                Points[i+1]=MapHelper.Transform(Points[i+1], dy, zoom);
            }
            m_BorderRect = RectangleD.Empty;
        }

        public override bool BeCaptured(int x, int y, 
            double Cx, double Cy, double error, MapView view)
        {
            // Passes the tolerance error to the on-line test for the map point (Cx, Cy).
            return MapHelper.CPointOnCPolyline(Cx, Cy, Points, error);
        }
        
        public override void Serialize(BinaryWriter bw)
        {
            // Layout: type tag, stroke colour, point count, then each coordinate as a double.
            bw.Write((int)MAPOBJECT_TYPE);
            bw.Write(StrokeColor);
            bw.Write(NumberOfPoints);

            for(int i = 0; i < Points.Length; i++)
                bw.Write(Points[i]);
        }
        
        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;

            try
            {
                // Starts after the type tag, reads the count and then exactly that many x,y pairs.
                // Any read failure is caught and returned as false with the message.
                StrokeColor=br.ReadInt32();
                int num=br.ReadInt32();
                Points=ArrayFactory.GetDoubles(num*2);
                for(int i=0; i<num*2; i++) Points[i]=br.ReadDouble();
                
                m_BorderRect = RectangleD.Empty;
                return true;
            }
            catch (System.Exception e)
            {
                errorMsg = "Exception in Desializing CPolyline:\r\n" +
                    e.Message;
                return false;
            }       
        }

        public override MapObject Clone()
        {
            double[] newPoints=ArrayFactory.GetDoubles(Points.Length);
            // A fresh copy, so the clone and this line never share points.
            Array.Copy(Points, 0, newPoints, 0, newPoints.Length);
            CPolyline clone = new CPolyline(newPoints, StrokeColor);
            return clone;
        }

        /// <summary>
        /// Builds the clone from points mapped by tran, leaving this line unchanged.
        /// </summary>
        public override MapObject Clone(TransParams tran)
        {
            double[] newPoints = ArrayFactory.GetDoubles(Points.Length);
            double[] point;
            for(int i = 0; i < newPoints.Length; i+=2)
            {
                point = MapHelper.Transform(Points[i], Points[i+1], tran);
                newPoints[i] = point[0];
                newPoints[i+1] = point[1];
            }
            CPolyline clone = new CPolyline(newPoints, StrokeColor);
            return clone;
        }
    }
}
