/*
 * Keeps an ordered collection of CMeta records and forwards list operations and an id lookup to
 * it. As a map object it takes part only in saving and cloning: it writes a count followed by each
 * record, reads records back through MapHelper.DeserializeMapObject, and clones by cloning the
 * collection. It draws nothing, reports empty bounds, ignores rotation and transformation, and is
 * never captured.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;

namespace LineViewLib
{
    //MetaLib是CMeta的集合，但不提供公共参数设置和捕获功能＊!

    public class MetaLib : MapObject
    {
        private MetaCollection m_Metas;
        
        public MetaLib()
        {
            m_Metas=new MetaCollection();
        }

        /// <summary>
        /// Keeps the given collection itself rather than a copy, so later changes on either side
        /// are seen by both.
        /// </summary>
        public MetaLib(MetaCollection metas)
        {
            m_Metas = metas;
        }

        /// <summary>
        /// Linear scan by MetaID; the first match wins when ids repeat, and null means there is no
        /// match.
        /// </summary>
        public CMeta GetMeta(int metaId)
        {
            for (int i = 0; i < m_Metas.Count; i++)
            {
                if (m_Metas[i].MetaID == metaId)
                    return m_Metas[i];
            }
            return null;
        }

        public int Count
        {
            get { return m_Metas.Count; }
        }

        public void Clear()
        {
            m_Metas.Clear();
        }

        public int IndexOf(CMeta obj)
        {
            return m_Metas.IndexOf(obj);
        }

        public bool Contains(CMeta obj)
        {
            return m_Metas.Contains(obj);
        }

        public void Add(CMeta obj)
        {
            m_Metas.Add(obj);
        }

        /// <summary>
        ///  在index处插入一个对象obj
        /// </summary>
        /// <param name="index"></param>
        /// <param name="obj"></param>
        public void Insert(int index, CMeta obj)
        {
            m_Metas.Insert(index, obj);
        }

        public void Remove(CMeta obj)
        {
            m_Metas.Remove(obj);
        }

        public void RemoveAt(int index)
        {
            m_Metas.RemoveAt(index);
        }

        /// <summary>
        /// Read-only indexer; records are changed through Insert, Remove and RemoveAt instead.
        /// </summary>
        public CMeta this[int index]
        {
            get { return m_Metas[index]; }
        }

        #region Derived From LineViewLib.MapObject
        public override MapObjectType MAPOBJECT_TYPE
        {
            get { return MapObjectType.MetaLib; }
        }

        /// <summary>
        /// Writes the type tag and count, then lets each record write itself, so the count matches
        /// the records that follow.
        /// </summary>
        public override void Serialize(BinaryWriter bw)
        {
            bw.Write((int)MAPOBJECT_TYPE);
            bw.Write(m_Metas.Count);
            for (int i = 0; i < m_Metas.Count; i++)
                m_Metas[i].Serialize(bw);
        }

        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;
            try
            {
                // Records are appended to whatever the list already holds, with nothing cleared
                // first, so reading twice doubles the list. On failure, the records read so far
                // stay added.
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // The as-cast turns a record of the wrong type into null, and that null is
                    // still added. A message from the inner reader stops the read with false, as
                    // the stream is no longer aligned.
                    CMeta meta = MapHelper.DeserializeMapObject(br, version, out errorMsg) as CMeta;
                    if (errorMsg != null) return false;
                    m_Metas.Add(meta);
                }

                return true;
            }
            catch (Exception e)
            {
                errorMsg = "Exception in Deserializing MetaLib:\r\n" + e.Message;
                return false;
            }
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, MapView view, Canvas canvas)
        {
            //no draw
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, MapView view, Canvas canvas, TransParams tran)
        {
            //no draw
        }

        /// <summary>
        /// Empty bounds in both screen and map space match the empty Draw, Rotate and Transform
        /// overrides, so the library takes no room on the map.
        /// </summary>
        public override Rectangle GetBounds(MapView view)
        {
            return new Rectangle();
        }

        public override RectangleD GetBorderRectD()
        {
            return new RectangleD();
        }

        public override void Rotate(double x0, double y0, int angle)
        {
            //no rotate
        }

        public override void Transform(double dx, double dy, double zoom) 
        {
            //no transform
        }

        //no capture
        public override bool BeCaptured(int x, int y, double Cx, double Cy, double error, MapView view) 
        {
            return false;
        }

        /// <summary>
        /// Clones go through MetaCollection.Clone; the TransParams overload passes tran on to the
        /// collection's Clone.
        /// </summary>
        public override MapObject Clone()
        {
            return new MetaLib(this.m_Metas.Clone());
        }

        public override MapObject Clone(TransParams tran)
        {
            return new MetaLib(this.m_Metas.Clone(tran));
        }

        #endregion
    }
}
