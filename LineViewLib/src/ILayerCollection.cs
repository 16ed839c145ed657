/*
 * Holds layers in insertion order and hands drawing, rotation, transformation, hit testing,
 * serialization and cloning to each layer in index order. GetBorderRectD builds the union of layer
 * borders lazily and keeps it in m_BorderRect. Serialize and Deserialize share one format: an
 * Int32 count followed by one record per layer. Deserialize reads each record through
 * MapHelper.DeserializeMapObject and appends it with Add.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;

namespace LineViewLib
{
    /// <summary>
    /// Ordered list of layers that also caches the union of their border rectangles. Add, Insert,
    /// Remove, RemoveAt, Clear, Rotate and Transform reset the cache, so the next GetBorderRectD
    /// rebuilds it.
    /// </summary>
    public class ILayerCollection
    {
        private ArrayList m_ILayers;
        /// <summary>
        /// An empty value means "not yet computed", so GetBorderRectD rebuilds the union whenever
        /// it finds this empty.
        /// </summary>
        private RectangleD m_BorderRect = RectangleD.Empty;
        public ILayerCollection()
        {
            m_ILayers = new ArrayList();
        }
        public int MapObjectsCount
        {
            get
            {
                // Adds up each layer's own MapObjectsCount rather than counting entries, and
                // returns 0 for an empty collection.
                int n = 0;
                for(int i=0; i<Count; i++)
                    n+= this[i].MapObjectsCount;
                return n;
            }
        }
        public int LayersCount
        {
            get
            {
                // Sums each layer's LayersCount, so the result can differ from Count: two entries
                // reporting 3 and 1 give 4 while Count is 2.
                int n = 0;
                for(int i=0; i<Count; i++)
                    n+= this[i].LayersCount;
                return n;
            }
        }

        public int Count { get { return m_ILayers.Count; } }
        public void Clear()
        {
            m_ILayers.Clear();
            if(!m_BorderRect.IsEmpty)
                m_BorderRect = RectangleD.Empty;
        }
        public int IndexOf(ILayer layer) { return m_ILayers.IndexOf(layer); }
        public bool Contains(ILayer layer) {return m_ILayers.Contains(layer); }
        public void Add(ILayer layer)
        {
            // A null layer is dropped silently, so Count and the cache stay unchanged.
            if( layer==null ) return;
            m_ILayers.Add(layer);
            if(!m_BorderRect.IsEmpty)
                m_BorderRect = RectangleD.Empty;
        }
        public void Insert(int index, ILayer layer) 
        {
            m_ILayers.Insert(index,layer);
            if(!m_BorderRect.IsEmpty)
                m_BorderRect = RectangleD.Empty;
        }
        public void Remove(ILayer layer) 
        {
            m_ILayers.Remove(layer);
            if(!m_BorderRect.IsEmpty)
                m_BorderRect = RectangleD.Empty;
        }
        public void RemoveAt(int index) 
        {
            m_ILayers.RemoveAt(index);
            if(!m_BorderRect.IsEmpty)
                m_BorderRect = RectangleD.Empty;
        }
        public ILayer this[int index]
        {
            get
            {
                // An out-of-range index yields null instead of throwing.
                if(index<0 || index>Count-1)
                    return null;
                else
                    return (ILayer)m_ILayers[index];
            }
        }

        public ILayer this[string name]
        {
            get
            {
                // Linear search over the layers held directly here; on duplicate names the lowest
                // index wins, and null is returned when nothing matches.
                for(int i=0; i<Count; i++)
                {
                    ILayer layer = this[i];
                    if(layer.Name == name)
                        return layer;
                }
                return null;
            }
        }
        
        public void Draw(System.Drawing.Graphics g, System.Drawing.Pen pen, System.Drawing.SolidBrush brush, MapView view, Canvas canvas)
        {
            for(int i=0; i<Count; i++)
            {
                ILayer layer = this[i];
                // Hidden layers are skipped, and layers are drawn from index 0 upward.
                if( layer.Visible )
                    layer.Draw(g,pen,brush,view,canvas);
            }
        }
        public void Draw(System.Drawing.Graphics g, System.Drawing.Pen pen, System.Drawing.SolidBrush brush, MapView view, Canvas canvas, TransParams tran)
        {
            for(int i=0; i<Count; i++)
            {
                ILayer layer = this[i];
                if( layer.Visible )
                    layer.Draw(g,pen,brush,view,canvas,tran);
            }
        }
        public Rectangle GetBounds(MapView view)
        {
            // Converts the cached double-precision border into a Rectangle for the given view
            // through LineViewCtl.CRectDToRect.
            return LineViewCtl.CRectDToRect(GetBorderRectD(), view);
        }
        //主要用于刷新，保存预览图
        public RectangleD GetBorderRectD()
        {
            // An empty collection returns Empty without touching the cache.
            if (Count <= 0)
                return RectangleD.Empty;

            if(m_BorderRect.IsEmpty)
            {
                // The union is seeded with the first layer's border and then grown by each later
                // layer, so it covers only real layer borders.
                m_BorderRect = this[0].GetBorderRectD();
                for(int i=1; i<Count; i++)
                    m_BorderRect.Union(this[i].GetBorderRectD());
            }
            return m_BorderRect;
        }
        public void Rotate(double x0, double y0, int angle)
        {
            for(int i=0; i<Count; i++)
                this[i].Rotate(x0,y0,angle);
            // Rotation moves every layer, so the cached border is always reset here, even when it
            // is already empty.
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
            for(int i=0; i<Count; i++)
            {
                ILayer layer = this[i];
                // Layers that are not capturable are skipped. The first layer that reports a hit
                // ends the scan with true, and an empty collection gives false.
                if( !layer.Capturable ) 
                    continue;
                if(layer.BeCaptured(x, y, Cx, Cy, error, view) )
                    return true;
            }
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
                // A non-null errorMsg stops reading with false, and layers added before that point
                // stay in the collection. Records that are not ILayer become null through the cast
                // and are skipped without an error. Exceptions are caught and their message is
                // prefixed.
                int n = br.ReadInt32();
                for(int i=0; i<n; i++)
                {
                    ILayer obj = MapHelper.DeserializeMapObject(br, version, out errorMsg) as ILayer;
                    if( errorMsg!=null ) return false;
                
                    if( obj!=null )
                        Add(obj);
                }
                return true;
            }
            catch(Exception ex)
            {
                errorMsg = "Exception in Deserializing ILayerCollection:\r\n" + ex.Message;
                return false;
            }
        }

        public ILayerCollection Clone()
        {
            ILayerCollection ls = new ILayerCollection();
            for(int i=0; i<Count; i++)
            {
                // Each clone is cast to Layer, and Add drops a null result, so the copy can hold
                // fewer entries than the source.
                Layer i_layer = this[i].Clone() as Layer;
                ls.Add(i_layer);
            }
            return ls;
        }
        public ILayerCollection Clone(TransParams tran)
        {
            ILayerCollection ls = new ILayerCollection();
            for(int i=0; i<Count; i++)
            {
                // Same as Clone(), except that each layer is cloned with the TransParams applied.
                Layer i_layer = this[i].Clone(tran) as Layer;
                ls.Add(i_layer);
            }
            return ls;
        }
        
    }
}
