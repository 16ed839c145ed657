/*
 * Nests layers by holding an ILayerCollection whose children can be plain layers or further sets,
 * and forwards drawing, bounds, capture, rotation, transform, serialization and cloning to that
 * collection. Searches recurse: GetDevObject goes from first child to last regardless of flags,
 * while GetMapObject goes from last to first and skips children that are hidden or not capturable.
 * Through atLayer, both report the plain Layer that actually held the object. Serialization writes
 * the type tag and three header fields, then the collection, and Deserialize reads them back in
 * that order after the caller has taken the tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace LineViewLib
{
    //ILayer的嵌套实现,由多个ILayer组成
    public class LayerSet : AbstractLayer
    {
        /// <summary>
        /// Child layers of any ILayer kind, nested to any depth.
        /// </summary>
        private ILayerCollection m_ILayers;

        /// <summary>
        /// Starts with an empty collection, so lookups, counts and Deserialize have a collection to
        /// use.
        /// </summary>
        public LayerSet()
        {
            m_ILayers = new ILayerCollection();
        }

        /// <summary>
        /// The collection is held by reference and must not be null.
        /// </summary>
        public LayerSet(string name, bool visible, bool capturable, ILayerCollection layers)
        {
            this.m_Name = name;
            this.b_Visible = visible;
            this.b_Capturable = capturable;
            this.m_ILayers = layers;
        }

        /// <summary>
        /// Exposes the live collection, so changes made through it change this set.
        /// </summary>
        public ILayerCollection ILayers
        {
            get { return m_ILayers; }
        }

        public int Count
        {
            get { return m_ILayers.Count; }
        }

        public void Clear()
        {
            m_ILayers.Clear();
        }

        public int IndexOf(ILayer layer)
        {
            return m_ILayers.IndexOf(layer);
        }

        public bool Contains(ILayer layer)
        {
            return m_ILayers.Contains(layer);
        }

        public void Add(ILayer layer)
        {
            m_ILayers.Add(layer);
        }

        /// <summary>
        ///  在index处插入一个图层layer
        /// </summary>
        /// <param name="index"></param>
        /// <param name="layer"></param>
        public void Insert(int index, ILayer layer)
        {
            m_ILayers.Insert(index, layer);
        }

        public void Remove(ILayer layer)
        {
            m_ILayers.Remove(layer);
        }

        public void RemoveAt(int index)
        {
            m_ILayers.RemoveAt(index);
        }

        public ILayer this[int index]
        {
            get { return m_ILayers[index]; }
        }

        /// <summary>
        /// Lookup by name is done by the collection.
        /// </summary>
        public ILayer this[string name]
        {
            get { return m_ILayers[name]; }
        }

        public override int MapObjectsCount
        {
            get
            {
                return m_ILayers.MapObjectsCount;
            }
        }

        /// <summary>
        /// The value comes from the collection, while a plain Layer reports 1 for itself.
        /// </summary>
        public override int LayersCount
        {
            get
            {
                return m_ILayers.LayersCount;
            }
        }

        /// <summary>
        /// The first child in order wins. If ids match in child 0 and child 2, child 0's object is
        /// returned. Unlike picking, hidden or non-capturable children are searched too.
        /// </summary>
        public override IDevObject GetDevObject(int logid, out Layer atLayer)
        {
            atLayer = null;
            IDevObject dev;

            for (int i = 0; i < Count; i++)
            {
                // atLayer is overwritten on each try. It keeps the value from the child that found
                // the object, or the last one tried.
                dev = this[i].GetDevObject(logid, out atLayer);
                if (dev != null)
                    return dev;
            }
            return null;
        }

        /// <summary>
        /// Children are tried in reverse order to match drawing order, so with overlapping children
        /// A at index 0 and B at index 1, B answers first. Each child resets atLayer when called,
        /// so the value passed back is the one from the last child asked.
        /// </summary>
        public override IMapObject GetMapObject(int x, int y, double cx, double cy, double error, MapView view, out Layer atLayer)
        {
            atLayer = null;
            IMapObject obj;
            ILayer layer;

            //在容器中循环寻找被捕获物体
            for (int i = Count - 1; i >= 0; i--)
            {
                layer = this[i];
                // The flags checked are the child's own. This set's own Visible and Capturable
                // flags are left to whoever calls it.
                if (layer.Capturable == false || layer.Visible == false)
                {
                    continue;
                }
                obj = this[i].GetMapObject(x, y, cx, cy, error, view, out atLayer);
                if (obj != null)
                    return obj;
            }
            return null;  //返回被捕获对象
        }

        /// <summary>
        /// Each child Layer starts its own step count at zero. With step 5, a child holding 3
        /// objects draws them but never copies the bitmap to the control.
        /// </summary>
        public override void DrawByStep(Graphics gMem, Graphics gCtl, Pen pen, SolidBrush brush, MapView view, Canvas canvas, Bitmap memBitmap, int step)
        {
            for (int i = 0; i < Count; i++)
            {
                ILayer layer = this[i];
                // Hidden children are skipped, but this set's own Visible flag is left to the
                // caller.
                if (layer.Visible)
                    layer.DrawByStep(gMem, gCtl, pen, brush, view, canvas, memBitmap, step);
            }
        }

        #region Derived From LineViewLib.MapObject

        public override MapObjectType MAPOBJECT_TYPE
        {
            get { return MapObjectType.LayerSet; }
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, MapView view, Canvas canvas)
        {
            m_ILayers.Draw(g, pen, brush, view, canvas);
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, MapView view, Canvas canvas, TransParams tran)
        {
            m_ILayers.Draw(g, pen, brush, view, canvas, tran);
        }

        public override Rectangle GetBounds(MapView view)
        {
            return m_ILayers.GetBounds(view);
        }

        public override bool BeCaptured(int x, int y, double Cx, double Cy, double error, MapView view)
        {
            // The set's own flag takes priority over what any child reports.
            if (!this.b_Capturable)
                return false;

            return m_ILayers.BeCaptured(x, y, Cx, Cy, error, view);
        }

        public override RectangleD GetBorderRectD()
        {
            return m_ILayers.GetBorderRectD();
        }

        public override void Rotate(double x0, double y0, int angle)
        {
            m_ILayers.Rotate(x0, y0, angle);
        }

        public override void Transform(double dx, double dy, double zoom)
        {
            m_ILayers.Transform(dx, dy, zoom);
        }


        public override void Serialize(BinaryWriter bw)
        {
            // Deserialize does not read this tag; the caller reads it to choose LayerSet over
            // Layer.
            bw.Write((int)this.MAPOBJECT_TYPE);
            bw.Write(m_Name);
            bw.Write(b_Visible);
            bw.Write(b_Capturable);
            // Layout matches Layer apart from the type tag, so the reader tells the two apart by
            // the tag alone.
            m_ILayers.Serialize(bw);
        }

        /// <summary>
        /// The name and flags are set before the children are read, so a failure leaves the new
        /// header in place with the children only partly loaded.
        /// </summary>
        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;
            try
            {
                this.m_Name = br.ReadString();
                this.b_Visible = br.ReadBoolean();
                this.b_Capturable = br.ReadBoolean();
                // Children are read into the existing collection, after the three header fields.
                return m_ILayers.Deserialize(br, version, out errorMsg);
            }
            catch (Exception e)
            {
                errorMsg = "Exception in Deserializing LayerSet:\r\n" + e.Message;
                return false;
            }
           
        }

        public override MapObject Clone()
        {
            LayerSet newLayerSet = new LayerSet (m_Name, b_Visible,b_Capturable, m_ILayers.Clone());
            return newLayerSet;
        }

        /// <summary>
        /// The transform is passed to every child's clone through the collection; the name and
        /// flags are copied unchanged.
        /// </summary>
        public override MapObject Clone(TransParams tran)
        {
            LayerSet newLayerSet = new LayerSet(m_Name, this.b_Visible, b_Capturable, this.m_ILayers.Clone(tran));
            return newLayerSet;
        }
        #endregion

    }
}
