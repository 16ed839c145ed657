/*
 * Attaches a logic ID, a device type code and a name to one map object, and forwards drawing,
 * bounds, selection, movement and hit-testing to that object. Serialize writes the type tag and
 * these three values, then lets the object write itself, tag included. Deserialize reads the three
 * values and rebuilds the object through MapHelper.DeserializeMapObject. The wrapped object must
 * be set before any forwarded member is used, because the parameterless constructor leaves it
 * null.
 */
using System;
using System.IO;
using System.Drawing;

namespace LineViewLib
{
    public class CSimpleDev:AbstractDev, IDevObject, IMapObject
    {
        private MapObject m_object = null;

        public CSimpleDev()
        {
        }

        public CSimpleDev(int logid, int devtype, string name, MapObject obj)
        {
            m_LogicId = logid;
            m_Devtype = devtype;
            m_Name = name;
            m_object = obj;
        }

        public MapObject MAPOBJECT
        {get{return m_object;} set{m_object=value;}}

        /// <summary>
        /// Selection belongs to the wrapped object, and this wrapper keeps no flag of its own.
        /// </summary>
        public override bool SELECTED
        {
            set {m_object.SELECTED = value;}
            get {return m_object.SELECTED;}
        }

        public override MapObjectType MAPOBJECT_TYPE
        {get{return MapObjectType.SimpleDev;}}

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas)
        {
            m_object.Draw(g, pen, brush, view, canvas);
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas, TransParams tran)
        {
            m_object.Draw(g, pen, brush, view, canvas, tran);
        }

        public override Rectangle GetBounds(MapView view)
        {
            return m_object.GetBounds(view);
        }
        
        public override RectangleD GetBorderRectD()
        {
            return m_object.GetBorderRectD();
        }

        public override void Rotate(double x0, double y0, int angle)
        {
            m_object.Rotate(x0, y0, angle);
        }

        public override void Transform(double dx, double dy, double zoom)
        {
            m_object.Transform(dx, dy, zoom);
        }

        public override bool BeCaptured(int x, int y, 
            double Cx, double Cy, double error, MapView view)
        {
            return m_object.BeCaptured(x, y, Cx, Cy, error, view);
        }

        public override void Serialize(BinaryWriter bw)
        {
            bw.Write((int)MAPOBJECT_TYPE);
            bw.Write(LogicId);
            bw.Write(m_Devtype);
            // BinaryWriter writes the string with a length prefix, which ReadString reads back; a
            // name never set is written empty.
            bw.Write(m_Name == null ? string.Empty : m_Name);
            m_object.Serialize(bw);
        }

        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)
        {
            errorMsg = null;

            try
            {
                // Reads in the order Serialize writes, starting after this wrapper's type tag.
                m_LogicId = br.ReadInt32();
                m_Devtype = br.ReadInt32();
                m_Name = br.ReadString();
                
                // Success is judged by errorMsg staying null after the call. A failure message
                // from the nested read is passed out unchanged.
                m_object = MapHelper.DeserializeMapObject(br, version, out errorMsg);
                if(errorMsg != null) return false;

                return true;
            }
            catch (System.Exception e)
            {
                errorMsg = "Exception in Deserializing SimpleDev:\r\n" +
                    e.Message;
                return false;
            }      
        }

        public override MapObject Clone()
        {
            // Copies the device type and clones the object, but resets the logic ID to 0 and the
            // name to empty.
            CSimpleDev clone = new CSimpleDev(0, m_Devtype, string.Empty, m_object.Clone());
            return clone;
        }
        
        public override MapObject Clone(TransParams tran)
        {
            // Like Clone, but the inner object is cloned through tran.
            CSimpleDev clone = new CSimpleDev(0, m_Devtype, string.Empty, m_object.Clone(tran));
            return clone;
        }
    }
}
