/*
 * Groups several map objects under one numeric ID so they are drawn, moved, hit-tested, saved and
 * copied as a single object. Each geometric call is passed straight to the held
 * MapObjectCollection, and selection is both recorded here and pushed to the members through the
 * collection. Serialize writes the type tag, the ID and then the collection. Deserialize starts
 * after the tag and fills the collection already held, so a CMeta to be loaded should come from
 * the parameterless constructor.
 */
using System.IO;
using System.Drawing;

namespace LineViewLib
{
    public class CMeta:MapObject, IMapObject
    {
        /// <summary>
        /// Starts at -1 until an ID is given by the constructor, the setter or Deserialize.
        /// </summary>
        private int m_MetaID=-1;
        private MapObjectCollection m_objects=null;

		public CMeta()
		{
			m_objects=new MapObjectCollection();
		}

        /// <summary>
        /// Keeps the given collection itself rather than a copy, so later changes through either
        /// reference show in both.
        /// </summary>
        public CMeta(int id, MapObjectCollection obj)
        {
            m_MetaID = id;
            m_objects = obj;
        }

        public int MetaID 
        { set {m_MetaID = value;} get {return m_MetaID;}}

        public MapObjectCollection MapObjects
        {set{m_objects = value;} get{return m_objects;}}

        public void Add(MapObject obj)
        {
            m_objects.Add(obj);
        }

        /// <summary>
        /// The setter records the flag here and forwards it to the collection. The getter reports
        /// only the local flag, so members selected one by one do not change it.
        /// </summary>
        public override bool SELECTED
        {
            set 
            {
                b_Selected = value;
                m_objects.SELECTED = value;
            }
            get {return b_Selected;}
        }

        public override MapObjectType MAPOBJECT_TYPE
        {get{return MapObjectType.Meta;}}

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas)
        {
            m_objects.Draw(g, pen, brush, view, canvas);
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush,
            MapView view, Canvas canvas, TransParams tran)
        {
            m_objects.Draw(g, pen, brush, view, canvas, tran);
        }

        public override Rectangle GetBounds(MapView view)
        {
            return m_objects.GetBounds(view);
        }
        
        public override RectangleD GetBorderRectD()
        {
            return m_objects.GetBorderRectD();
        }

        public override void Rotate(double x0, double y0, int angle)
        {
            m_objects.Rotate(x0, y0, angle);
        }

        public override void Transform(double dx, double dy, double zoom)
        {
            m_objects.Transform(dx, dy, zoom);
        }
        
        public override bool BeCaptured(int x, int y, 
            double Cx, double Cy, double error, MapView view)
        {
            return m_objects.BeCaptured(x, y, Cx, Cy, error, view);
        }

        public override void Serialize(BinaryWriter bw)
        {
            bw.Write((int)MAPOBJECT_TYPE);
            bw.Write(m_MetaID);
            m_objects.Serialize(bw);
        }
        
        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;

            try
            {
                // The ID is read before the members, matching the order Serialize writes them. A
                // failure reported by the collection comes back with its own message and false.
                m_MetaID = br.ReadInt32();
                return m_objects.Deserialize(br, version, out errorMsg);
            }
            catch (System.Exception e)
            {
                errorMsg = "Exception in Deserializing Meta:\r\n" +
                    e.Message;
                return false;
            }
        }

        public override MapObject Clone()
        {
            CMeta clone = new CMeta(m_MetaID, m_objects.Clone());
            return clone;
        }

        /// <summary>
        /// The transform goes to the collection's Clone, so the members are transformed while the
        /// group keeps its ID.
        /// </summary>
        public override MapObject Clone(TransParams tran)
        {
            CMeta clone = new CMeta(m_MetaID, m_objects.Clone(tran));
            return clone;
        }
    }
}
