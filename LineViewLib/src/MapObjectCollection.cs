/*
 * Holds map objects in order and hands drawing, selection, rotation, transformation, hit testing,
 * serialization and cloning to each element in index order. GetBorderRectD builds the union of
 * object bounds lazily into m_BorderRect, and an empty value marks it as not yet computed. Unlike
 * the layer collection, Draw draws every object and BeCaptured tests every object, with no
 * visibility or capture filter. Serialize and Deserialize use a count-prefixed format, with
 * records read through MapHelper.DeserializeMapObject.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;

namespace LineViewLib
{
    /// <summary>
    /// Ordered list of map objects with a cached union of their bounds. Every add, insert or remove
    /// resets the cache, and so do Rotate and Transform.
    /// </summary>
    public class MapObjectCollection 
    {
        #region class members

        private ArrayList m_MapObjects;
        /// <summary>
        /// An empty value is read as "not computed", so GetBorderRectD recomputes whenever it is
        /// empty.
        /// </summary>
        private RectangleD m_BorderRect = RectangleD.Empty;

        #endregion

        #region instructor and destructor

        public MapObjectCollection()
        {
            m_MapObjects = new ArrayList();
        }

        #endregion


        #region class functions

        public int Count { get { return m_MapObjects.Count; } }
        public void Clear()
        {
            m_MapObjects.Clear();
            if(!m_BorderRect.IsEmpty)
                m_BorderRect = RectangleD.Empty;
        }
        public int IndexOf(MapObject mapobj) { return m_MapObjects.IndexOf(mapobj); }
        public bool Contains(MapObject mapobj) {return m_MapObjects.Contains(mapobj); }
        public void Add(MapObject mapobj)
        {
            // A null object is dropped silently and leaves the cache unchanged.
            if( mapobj == null) return;
            m_MapObjects.Add(mapobj);
            if(!m_BorderRect.IsEmpty)
                m_BorderRect = RectangleD.Empty;
        }
        public void AddRange(MapObject[] objects)
        {
            // Only a null array is ignored; its entries are appended as given.
            if (objects == null) return;
            m_MapObjects.AddRange( objects );
            if(!m_BorderRect.IsEmpty)
                m_BorderRect = RectangleD.Empty;
        }

        public void Insert(int index, MapObject mapobj) 
        {
            m_MapObjects.Insert(index,mapobj);
            if(!m_BorderRect.IsEmpty)
                m_BorderRect = RectangleD.Empty;
        }
        public void Remove(MapObject mapobj) 
        {
            m_MapObjects.Remove(mapobj);
            if(!m_BorderRect.IsEmpty)
                m_BorderRect = RectangleD.Empty;
        }
        public void RemoveAt(int index) 
        {
            m_MapObjects.RemoveAt(index);
            if(!m_BorderRect.IsEmpty)
                m_BorderRect = RectangleD.Empty;
        }
        public MapObject this[int index]
        {
            get
            {
                // An out-of-range index yields null instead of throwing.
                if(index<0 || index>Count-1)
                    return null;
                else
                    return (MapObject)m_MapObjects[index];
            }
        }
        /// <summary>
        /// Write-only: assigning pushes the same SELECTED value to every object, and an empty
        /// collection does nothing.
        /// </summary>
        public bool SELECTED
        {
            set 
            {
                for(int i=0; i<Count; i++)
                    this[i].SELECTED = value;
            }
        }
        public void Draw(System.Drawing.Graphics g, System.Drawing.Pen pen, System.Drawing.SolidBrush brush, MapView view, Canvas canvas)
        {
            // Every object is drawn, from index 0 upward, with no visibility check.
            for(int i=0; i<Count; i++)
            {
                MapObject obj = this[i];
                obj.Draw(g,pen,brush,view,canvas);
            }
        }
        public void Draw(System.Drawing.Graphics g, System.Drawing.Pen pen, System.Drawing.SolidBrush brush, MapView view, Canvas canvas, TransParams tran)
        {
            for(int i=0; i<Count; i++)
            {
                MapObject obj = this[i];
                obj.Draw(g,pen,brush,view,canvas,tran);
            }
        }
        public Rectangle GetBounds(MapView view)
        {
            // Converts the cached double border into a Rectangle for the view through
            // LineViewCtl.CRectDToRect.
            return LineViewCtl.CRectDToRect(GetBorderRectD(), view);
        }
        public RectangleD GetBorderRectD()
        {
            if( m_BorderRect.IsEmpty )
            {
                // With Count 0 nothing is assigned and the loop does not run, so Empty is returned
                // and recomputed on the next call.
                if( Count>0 ) m_BorderRect = this[0].GetBorderRectD();
                for(int i=1; i<Count; i++)
                    m_BorderRect.Union( this[i].GetBorderRectD() );
            }
            return m_BorderRect;
        }
        public void Rotate(double x0, double y0, int angle)
        {
            for(int i=0; i<Count; i++)
                this[i].Rotate(x0,y0,angle);
            // Rotation moves every object, so the cached border is always reset here.
            m_BorderRect = RectangleD.Empty;
        }
        public void Transform(double dx, double dy, double zoom)
        {
            for(int i=0; i<Count; i++)
                this[i].Transform(dx,dy,zoom);
            m_BorderRect = RectangleD.Empty;
        }
        public bool BeCaptured(int x, int y, double Cx, double Cy, double error, MapView view)
        {
            // Returns true at the first object that reports a hit, and false for an empty
            // collection.
            for(int i=0; i<Count; i++)
                if(this[i].BeCaptured(x, y, Cx, Cy, error, view) )
                    return true;
            return false;
        }
        public void Serialize(BinaryWriter bw)
        {
            // The count is written first so that Deserialize knows how many records follow.
            bw.Write(Count);
            for(int i=0; i<Count; i++)
                this[i].Serialize(bw);
        }
        public bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;
            try
            {
                int n = br.ReadInt32();
                for(int i=0; i<n; i++)
                {
                    // A non-null errorMsg stops reading with false, and objects added before that
                    // point stay in the collection. Exceptions are caught and their message is
                    // prefixed.
                    MapObject obj = MapHelper.DeserializeMapObject(br, version, out errorMsg);
                    if( errorMsg!=null ) return false;
                
                    if( obj!=null )
                        Add(obj);
                }
            }
            catch(Exception ex)
            {
                errorMsg = "Exception in Deserializing MapObjectCollection:\r\n" + ex.Message;
                return false;
            }
            return true;
        }

        #endregion
    
        public MapObjectCollection Clone()
        {
            MapObjectCollection ls = new MapObjectCollection();
            for(int i=0; i<Count; i++)
            {
                // Each element's Clone result goes through Add, so a null clone is dropped.
                ls.Add( this[i].Clone() );
            }
            return ls;
        }
        public MapObjectCollection Clone(TransParams tran)
        {
            MapObjectCollection ls = new MapObjectCollection();
            for(int i=0; i<Count; i++)
            {
                // Same as Clone(), except that each object is cloned with the TransParams applied.
                ls.Add( this[i].Clone(tran) );
            }
            return ls;
        }
        
    }
}
