/*
 * Holds an ordered MapObjectCollection as one flat layer and forwards drawing, bounds, rotation,
 * transform, serialization and cloning to it. Picking walks the list from the end, so the object
 * drawn on top wins, while device lookup walks it from the start. Setting SELECTED on the layer
 * also sets it on the collection. Serialize writes the type tag, name, visible flag, capturable
 * flag, then the collection; Deserialize expects the tag to be read already and takes the rest
 * back in that order. No drawing or picking method here checks the visible flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace LineViewLib
{
    //ILayer的基本实现,用于非嵌套
    public class Layer : AbstractLayer
    {
        /// <summary>
        /// Ordered list. Later entries are drawn on top, and picking scans them first.
        /// </summary>
        private MapObjectCollection m_Objects;

        /// <summary>
        /// Starts with an empty collection, so Count, Add and Deserialize have a collection to work
        /// on before anything is added.
        /// </summary>
        public Layer()
        {
            m_Objects = new MapObjectCollection();
        }

        /// <summary>
        /// objs must not be null, because every collection call here uses it without a check.
        /// </summary>
        public Layer(string name, bool visible, bool capturable, MapObjectCollection objs)
        {
            this.m_Name = name;
            this.b_Visible = visible;
            this.b_Capturable = capturable;
            // The collection is held by reference, not copied.
            this.m_Objects = objs;
        }

        public int Count
        {
            get { return m_Objects.Count; }
        }

        public void Clear()
        {
            m_Objects.Clear();
        }

        public int IndexOf(MapObject obj)
        {
            return m_Objects.IndexOf(obj);
        }

        public bool Contains(MapObject obj)
        {
            return m_Objects.Contains(obj);
        }

        public void Add(MapObject obj)
        {
            m_Objects.Add(obj);
        }

        public void AddRange(MapObject[] objects)
        {
            this.m_Objects.AddRange(objects);
        }

        /// <summary>
        ///  在index处插入一个对象obj
        /// </summary>
        /// <param name="index"></param>
        /// <param name="obj"></param>
        public void Insert(int index, MapObject obj)
        {
            m_Objects.Insert(index, obj);
        }

        public void Remove(MapObject obj)
        {
            m_Objects.Remove(obj);
        }

        public void RemoveAt(int index)
        {
            m_Objects.RemoveAt(index);
        }

        /// <summary>
        /// Read-only indexer; to replace an entry, use RemoveAt and then Insert.
        /// </summary>
        public MapObject this[int index]
        {
            get { return m_Objects[index]; }
        }

        /// <summary>
        /// LineMapObject 集合
        /// </summary>
        public MapObjectCollection MapObjects
        {
            // Returns the live collection, so adding or removing through it changes this layer
            // directly.
            get { return m_Objects; }
        }

        public override bool SELECTED
        {
            get
            {
                return base.SELECTED;
            }
            set
            {
                // Selection is pushed down to every child as well as this layer.
                m_Objects.SELECTED = value;
                base.SELECTED = value;
            }
        }

        public override int MapObjectsCount
        {
            get
            {
                return this.m_Objects.Count;
            }
        }

        public override int LayersCount
        {
            get
            {
                // A plain layer counts as one layer, with no nesting.
                return 1;
            }
        }

        /// <summary>
        /// atLayer stays null when nothing matches. Any object whose IsDev is true must also
        /// implement IDevObject, or devObj is null when LogicId is read.
        /// </summary>
        public override IDevObject GetDevObject(int logid,out Layer atLayer)
        {
            atLayer = null;
            IDevObject devObj = null;
            
            // Returns the first device object whose logical id matches. Non-device objects are
            // skipped before the cast.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].IsDev() == false)
                {
                    continue;
                }
                devObj = this[i] as IDevObject;
                if (devObj.LogicId == logid)
                {
                    atLayer = this;
                    return devObj;
                }
            }
            return null;
                
        }

        /// <summary>
        /// Tests from the last index down. If objects at indices 0, 1 and 2 all overlap the point,
        /// index 2 is returned, because it was drawn last and sits on top. This layer's own
        /// Capturable flag is not checked here; LayerSet checks it before calling.
        /// </summary>
        public override IMapObject GetMapObject(int x, int y, double cx, double cy, double error, MapView view,out Layer atLayer)
        {
            atLayer = null;
            int i;
            MapObject obj;
            
            //在容器中循环寻找被捕获物体
            for (i = Count - 1; i >= 0; i--)
            {
                obj = this[i];
                if (obj.BeCaptured(x,y,cx, cy, error, view))
                {
                    atLayer = this;
                    return obj;
                }
            }
            return null;  //返回被捕获对象
        }

        /// <summary>
        /// Objects are drawn in list order. For example, step 3 with 7 objects copies the bitmap
        /// after objects 3 and 6; object 7 is drawn, but this method does not copy it to the
        /// control.
        /// </summary>
        public override void DrawByStep(Graphics gMem, Graphics gCtl, Pen pen, SolidBrush brush, MapView view, Canvas canvas, Bitmap memBitmap, int step)
        {
            int i = 0;
            while (i < this.Count)
            {
                this[i].Draw(gMem, pen, brush, view, canvas);
                // Every step objects, the partly drawn bitmap is copied to the control so the user
                // sees progress. A step of 0 makes the modulo throw.
                if ((i + 1) % step == 0)
                {
                    // The shared pen keeps this colour after the call, so later drawing with the
                    // same pen must set its own colour.
                    pen.Color = Color.FromArgb(255, Color.FromArgb(LVDef.COLOR_COMMON_LINE));
                    //绘制边框
                    gMem.DrawRectangle(pen, 0, 0, memBitmap.Width - 1, memBitmap.Height - 1);
                    gCtl.DrawImage(memBitmap, 0, 0);
                }
                i++;
            }
        }

#region Derived From LineViewLib.MapObject
        public override MapObjectType MAPOBJECT_TYPE
        {
            get { return MapObjectType.Layer; }
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, MapView view, Canvas canvas)
        {
            m_Objects.Draw(g, pen, brush, view, canvas);
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, MapView view, Canvas canvas, TransParams tran)
        {
            m_Objects.Draw(g,pen, brush,view, canvas, tran);
        }

        public override Rectangle GetBounds(MapView view)
        {
            return m_Objects.GetBounds(view);
        }

        /// <summary>
        /// Only the map-unit point is compared against the collection's box. A point anywhere
        /// inside the box counts as a hit, even where no child lies under it.
        /// </summary>
        public override bool BeCaptured(int x, int y, double Cx, double Cy, double error, MapView view)
        {
            // At this level the whole layer is hit whenever the point falls inside its map-unit
            // box.
            if (!this.b_Capturable)
                return false;

            RectangleD mapRect = m_Objects.GetBorderRectD();
            return MapHelper.CPointInRectD(Cx, Cy, mapRect);
        }

        public override RectangleD GetBorderRectD()
        {
            return m_Objects.GetBorderRectD();
        }

        public override void Rotate(double x0, double y0, int angle)
        {
            m_Objects.Rotate(x0, y0, angle);
        }

        public override void Transform(double dx, double dy, double zoom)
        {
            m_Objects.Transform(dx, dy, zoom);
        }

        public override void Serialize(BinaryWriter bw)
        {
            // Deserialize does not read this tag; the reader that picks the type consumes it
            // first.
            bw.Write((int)this.MAPOBJECT_TYPE);
            bw.Write(m_Name);
            bw.Write(b_Visible);
            bw.Write(b_Capturable);
            // Header fields come first, then the objects. Deserialize reads them back in this
            // order.
            m_Objects.Serialize(bw);
        }

        /// <summary>
        /// The header fields are assigned before the collection is read, so if the read fails the
        /// layer keeps the new name and flags.
        /// </summary>
        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;
            try
            {
                this.m_Name = br.ReadString();
                this.b_Visible = br.ReadBoolean();
                this.b_Capturable = br.ReadBoolean();
                // The result of the collection sets the overall success, and its message passes
                // through.
                return m_Objects.Deserialize(br, version, out errorMsg);
            }
            catch (Exception e)
            {
                errorMsg = "Exception in Deserializing Layer:\r\n" + e.Message;
                return false;
            }

        }

        public override MapObject Clone()
        {
            Layer newLayer = new Layer(m_Name, b_Visible, b_Capturable, this.m_Objects.Clone());
            return newLayer;
        }

        /// <summary>
        /// The transform goes to the collection, so the children are cloned already moved; the name
        /// and flags are copied as they are.
        /// </summary>
        public override MapObject Clone(TransParams tran)
        {
            Layer newLayer = new Layer(m_Name, b_Visible, b_Capturable, this.m_Objects.Clone(tran));
            return newLayer;
        }
#endregion    
    }
}
