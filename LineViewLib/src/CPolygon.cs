/*
 * Holds a closed, filled shape as a flat array of x,y pairs in map coordinates and handles its
 * drawing, hit-testing, moving and storage. Rotate and Transform edit the points in place and
 * clear the cached bounding box. GetBorderRectD rebuilds that box on demand, and the plain Draw
 * uses it to skip shapes outside the canvas. Each colour is a 24-bit RGB value drawn opaque, and a
 * negative one turns off the fill or the outline.
 */
using System;
using System.IO;
using System.Drawing;

namespace LineViewLib
{
    public class CPolygon:MapObject, IMapObject
    {
        /// <summary>
        /// Interleaved coordinates: Points[2i] is the x and Points[2i+1] the y of vertex i.
        /// </summary>
        public double[] Points;
        public int StrokeColor = 0x010101;
        public int FillColor = 0xC6FFC6;

        private RectangleD m_BorderRect = RectangleD.Empty;

		public CPolygon()
		{
		}

        public CPolygon(int num)
        {
            Points = ArrayFactory.GetDoubles(num * 2);
        }

        /// <summary>
        /// Places num vertices evenly on a circle, starting at startAngle degrees and stepping
        /// 360/num degrees. For num 4, radius 1 and startAngle 0 the vertices are (cx+1, cy), (cx,
        /// cy+1), (cx-1, cy) and (cx, cy-1), up to rounding. With num 0 the loop does not run.
        /// </summary>
        public CPolygon(int num, double cx, double cy, double radius, int startAngle)
        {
            Points = ArrayFactory.GetDoubles(num * 2);
            double startRadians = startAngle * Math.PI / 180;
            double deltaRadians = 2 * Math.PI / num;

            for( int i = 0; i < num; i++)
            {
                Points[i*2]=cx + radius * Math.Cos(deltaRadians * i + startRadians);
                Points[i*2 + 1]= cy + radius * Math.Sin(deltaRadians * i + startRadians);
            }
        }

        public CPolygon(double[] points, int strokecolor, int fillcolor)
        {
            Points = points;
            StrokeColor = strokecolor;
            FillColor = fillcolor;
        }

        public int NumberOfPoints
        {
            get
            {
                if(Points == null) return 0;
                // Integer division, so a trailing odd value is not counted: an array of 7 values
                // gives 3 points.
                return Points.Length / 2;
            }
        }

        public override MapObjectType MAPOBJECT_TYPE
        {get{return MapObjectType.Polygon;}}

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas)
        {
            // The shape is skipped entirely when its cached bounds miss the visible map area, so
            // no pixel conversion is done for it.
            if (!GetBorderRectD().IntersectsWith(canvas.rcd)) return;
            Point[] points=LineViewCtl.CPointsToPoints(Points, view);

            // The stored int goes through Color.FromArgb(int) and then alpha is forced to 255, so
            // only the low 24 bits choose the colour. A selected shape uses the highlight colours
            // instead.
            pen.Color=Color.FromArgb(255, Color.FromArgb(SELECTED ? 
                LVDef.COLOR_HIGHLIGHT_LINE : StrokeColor ));
            brush.Color=Color.FromArgb(255, Color.FromArgb(SELECTED ? 
                LVDef.COLOR_HIGHLIGHT_REGION : FillColor));
            // Fill comes before the outline so the outline stays on top.
            if(FillColor >= 0) g.FillPolygon(brush, points);
            if(StrokeColor >= 0) g.DrawPolygon(pen, points);
        }

        /// <summary>
        /// Draws the points as mapped by tran without changing them, and without the visibility
        /// test of the other overload.
        /// </summary>
        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas, TransParams tran)
        {
            Point[] points=LineViewCtl.CPointsToPoints(Points, view, tran);

            pen.Color=Color.FromArgb(255, Color.FromArgb(SELECTED ? 
                LVDef.COLOR_HIGHLIGHT_LINE : StrokeColor ));
            brush.Color=Color.FromArgb(255, Color.FromArgb(SELECTED ? 
                LVDef.COLOR_HIGHLIGHT_REGION : FillColor));
            if(FillColor >= 0) g.FillPolygon(brush, points);
            if(StrokeColor >= 0) g.DrawPolygon(pen, points);
        }

        public override System.Drawing.Rectangle GetBounds(MapView view)
        {
            return MapHelper.GetBounds(Points, view);
        }
        
        public override RectangleD GetBorderRectD()
        {
            // Bounds are computed once and cached; Rotate, Transform and Deserialize change Points
            // and reset this cache, so the bounds follow them.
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
            double cx, double cy, double error, MapView view)
        {
            // Tests whether the map point (cx, cy) lies inside the polygon's area.
            return MapHelper.CPointInCPolygon(cx, cy, Points);
        }

        public override void Serialize(BinaryWriter bw)
        {
            // Layout: type tag, stroke, fill, point count, then every coordinate as a double in
            // x,y order.
            bw.Write((int)MAPOBJECT_TYPE);
            bw.Write(StrokeColor);
            bw.Write(FillColor);
            bw.Write(NumberOfPoints);

            for(int i = 0; i < Points.Length; i++)
                bw.Write(Points[i]);
        }
        
        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;

            try
            {
                // Reading begins after the type tag, which the caller must already have read. A
                // stream that ends early throws inside the try and is returned as false with the
                // message.
                StrokeColor=br.ReadInt32();
                FillColor=br.ReadInt32();
                int num=br.ReadInt32();
                Points=ArrayFactory.GetDoubles(num*2);
                for(int i=0; i<num*2; i++) Points[i]=br.ReadDouble();

                m_BorderRect = RectangleD.Empty;
                return true;
            }
            catch (System.Exception e)
            {
                errorMsg = "Exception in Desializing CPolygon:\r\n" +
                    e.Message;
                return false;
            }            
        }

        public override MapObject Clone()
        {
            double[] newPoints=ArrayFactory.GetDoubles(Points.Length);
            // The copy keeps the clone's later edits from reaching this polygon's points.
            Array.Copy(Points, 0, newPoints, 0, newPoints.Length);
            CPolygon clone = new CPolygon(newPoints, StrokeColor, FillColor);
            return clone;
        }

        /// <summary>
        /// Each vertex goes through MapHelper.Transform with tran into a new array, and this
        /// polygon stays as it is.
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
            CPolygon clone = new CPolygon(newPoints, StrokeColor, FillColor);
            return clone;
        }
    }
}
