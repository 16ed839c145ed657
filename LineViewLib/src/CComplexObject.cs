/*
 * Groups several map objects into one drawable shape that has no identity fields of its own.
 * Drawing, bounds, rotation, transform and hit testing all go to the child collection. A selection
 * change is passed down through the collection. Storage is the type tag followed by whatever the
 * collection writes, so a reader that has consumed the tag hands the rest back to the collection.
 */
using System;
using System.IO;
using System.Drawing;

namespace LineViewLib
{
    /// <summary>
    /// 复合物理图形
    /// </summary>
    public class CComplexObject: MapObject,IMapObject 
	{
        private MapObjectCollection m_Objects;

        public CComplexObject()
		{
            // Deserialize reads into this collection, so an instance meant for loading needs it to
            // exist; this form starts it empty.
            m_Objects = new MapObjectCollection();
		}

        public CComplexObject(MapObjectCollection objs)
        {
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
                // The children are updated only when the flag actually changes.
                if (b_Selected != value)
                {
                    b_Selected = value;
                    m_Objects.SELECTED = this.b_Selected;
                }
			}
			get { return b_Selected;}
		}


		public override MapObjectType MAPOBJECT_TYPE 
		{
			get {return MapObjectType.ComplexObj;}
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
            // The pixel box is the children's joined world box, converted once through the view.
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

        public override bool BeCaptured(int x, int y, double Cx, double Cy,double error, MapView view)
        {
                return m_Objects.BeCaptured(x, y, Cx, Cy, error, view);
        }

        public override void Serialize(BinaryWriter bw)
        {
            bw.Write((int)this.MAPOBJECT_TYPE);
            // No fields of its own follow the tag; the record holds only the children.
            m_Objects.Serialize(bw);
        }

        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;
            try
            {
                // The type tag was read by the caller. The collection reads the children and
                // supplies its own message on failure.
                return m_Objects.Deserialize(br, version, out errorMsg);
            }
            catch (System.Exception ex)
            {
                errorMsg = "Exception in Deseializing ComplexDev:\r\n" + ex.Message;
                return false;
            }
        }

        public override MapObject Clone()
        {
            // The copy wraps a cloned collection, and selection is not carried over.
            CComplexObject obj = new CComplexObject(m_Objects.Clone());
            return obj;
        }

        public override MapObject Clone(TransParams tran)
        {
            // The transform goes into the cloned children's coordinates instead of being kept as a
            // separate value.
            CComplexObject obj = new CComplexObject(m_Objects.Clone(tran));
            return obj;
        }
    }
}
