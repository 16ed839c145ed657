/*
 * Treats a set of child map objects as one device that also has a logic id, a device type and a
 * name. The drawing, bounds, rotation, transform and hit-test calls are handed straight to the
 * child collection, so the device's geometry is the children's geometry. A change of selection is
 * pushed down to the collection. Serialize writes the identity fields and then lets the collection
 * write its children. Deserialize reads them back in that order after the caller has taken the
 * type tag.
 */
using System;
using System.IO;
using System.Drawing;

namespace LineViewLib
{
    /// <summary>
    /// 复合设备对象
    /// </summary>
    public class CComplexDev: AbstractDev, IDevObject 
	{
		//设备上的物理图形,最初是空的，会逐渐添加图形
        private MapObjectCollection m_Objects;

        public CComplexDev()
        {
            // Deserialize reads the children into this collection, so it must exist before
            // loading; this form starts it empty.
            m_Objects = new MapObjectCollection();
        }

        public CComplexDev(int logid, int devtype, string name, MapObjectCollection objs)
        {
            m_LogicId = logid;
            m_Devtype = devtype;
            m_Name = name;
            m_Objects = objs;
        }

        public MapObjectCollection MapObjects
        {
            set { m_Objects = value; }
            get { return m_Objects; }
        }


        public int Count
        {
            get { return m_Objects.Count; }
        }

        public void Clear() { m_Objects.Clear(); }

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

        public MapObject this[int index]
        {
            get 
            {
                return m_Objects[index];
            }
        }

        public override bool SELECTED
        {
            set
            {
                // Only a real change of the flag walks the children, so setting the same value
                // again costs nothing.
                if (b_Selected != value)
                {
                    b_Selected = value;
                    m_Objects.SELECTED = this.b_Selected;
                }
            }
            get { return b_Selected; }
        }		 

		public override MapObjectType MAPOBJECT_TYPE 
		{
			get {return MapObjectType.ComplexDev;}
		}

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas)
        {
            m_Objects.Draw(g, pen, brush, view, canvas);
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas, TransParams tran)
        {
            m_Objects.Draw(g, pen, brush, view, canvas, tran);
        }

        public override Rectangle GetBounds(MapView view)
        {
            // The pixel box comes from the children's combined world box, converted once through
            // the view.
            return LineViewCtl.CRectDToRect(this.GetBorderRectD(), view);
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

        public override bool BeCaptured(int x, int y, double Cx, double Cy, double error, MapView view)
        {
            // Hit testing is whatever the collection decides for its children, given the same
            // world point and tolerance.
            return m_Objects.BeCaptured(x, y, Cx, Cy, error, view);
        }

        public override void Serialize(BinaryWriter bw)
        {
            // On disk the record is the type tag, the logic id, the device type, a length-prefixed
            // name, then the child objects; Deserialize reads the same order without the tag. A
            // name never set is written empty.
            bw.Write((int)this.MAPOBJECT_TYPE);
            bw.Write(LogicId);
            bw.Write(this.m_Devtype);
            bw.Write(m_Name == null ? string.Empty : m_Name);
			m_Objects.Serialize(bw);
        }

        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;
            try
            {
                // The type tag was already consumed by the caller. These three reads mirror
                // Serialize and must stay in that order.
                this.m_LogicId = br.ReadInt32();
                this.m_Devtype = br.ReadInt32();
                this.m_Name = br.ReadString();
                // The collection's result and message pass straight back, so a failing child
                // reports its own message.
                return m_Objects.Deserialize(br, version, out errorMsg);
            }
            catch (System.Exception ex)
            {
                // Only exceptions from the identity reads, or ones the collection lets through,
                // land here.
                errorMsg = "Exception in Deseializing ComplexDev:\r\n" + ex.Message;
                return false;
            }
        }
        public override MapObject Clone()
        {
            // A copy gets logic id 0 and an empty name, keeping only the device type and the
            // cloned children.
            CComplexDev dev = new CComplexDev(0, m_Devtype, string.Empty, m_Objects.Clone());
            return dev;
        }

        public override MapObject Clone(TransParams tran)
        {
            // The transform is applied while cloning the children, so the copy holds moved
            // geometry rather than a stored transform.
            CComplexDev dev = new CComplexDev(0, this.m_Devtype, string.Empty, m_Objects.Clone(tran));
            return dev;
        
        }
    }

}
