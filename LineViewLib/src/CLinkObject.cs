/*
 * Places a shared template object on the map by reference, with its own TransParams for angle,
 * scale and shift. Drawing, hit testing and bounds all run the template through that transform.
 * Draw borrows the template's selection flag for the call, BeCaptured maps the click back into
 * template space, and GetBorderRectD caches a transformed clone's box in m_border. Rotate and
 * Transform only change the transform and drop the cache. Storage holds just the meta id and the
 * transform, and loading looks the template up again through LineViewCtl.GetMeta. CLinkDev appends
 * a logic id and a device type after those fields.
 */
using System;
using System.Drawing;
using System.IO;

namespace LineViewLib
{
	public partial class CLinkObject : MapObject,IMapObject
	{
        /// <summary>
        /// The template, which many links may share. When it is null, Draw does nothing, BeCaptured
        /// returns false and the bounds stay Empty.
        /// </summary>
        protected MapObject m_linker = null;
        /// <summary>
        /// This is -1 when the link is built from an object rather than an id, and Serialize writes
        /// it as is.
        /// </summary>
        protected int m_MetaID = -1;
        protected TransParams m_tran = TransParams.Default;
		/// <summary>
		/// Cached world bounds; Empty means they have not been computed yet.
		/// </summary>
		protected RectangleD m_border = RectangleD.Empty;


        public CLinkObject()
        { }

        public CLinkObject(MapObject linker, TransParams tran)
        {
            m_linker = linker;
            // MetaID stays -1 here. Only the id form or the MetaID setter gives the link an id to
            // save.
            m_tran = tran;
        }

		/// <summary>
		/// 具有初始链接信息的对象包。
        /// 初始链接对象信息经反序列化后已经不存在，必须重新初始化。
		/// </summary>
		public CLinkObject(int metaId, TransParams tran)
		{
			m_MetaID = metaId;
			m_linker = LineViewCtl.GetMeta(metaId);
			m_tran = tran;
		}

		/// <summary>
		/// The same link with the transform given by its parts, in TransParams' order.
		/// </summary>
		public CLinkObject(int metaId, int angle, double scale, double dx, double dy)
			: this(metaId, new TransParams(angle, scale, dx, dy))
		{
		}

		public int MetaID
		{
			get { return m_MetaID; }
			set { m_MetaID = value; }
		}

        public MapObject Linker
        {
            set { m_linker = value; }
            get { return m_linker; }
        }

        public double Dx
        {
            // These setters, and Trans below, change the transform without clearing m_border,
            // unlike Rotate and Transform.
            set { m_tran.dx = value; }
            get { return m_tran.dx; }
        }
        public double Dy
        {
            set { m_tran.dy = value; }
            get { return m_tran.dy; }
        }
        public double Scale
        {
            set { m_tran.scale = value; }
            get { return m_tran.scale; }
        }
        public int Angle
        {
            set { m_tran.angle = value; }
            get { return m_tran.angle; }
        }
		
		public TransParams Trans
		{
			get { return m_tran; }
			set { m_tran = value; }
		}

        public override MapObjectType MAPOBJECT_TYPE
        {
            get { return MapObjectType.LinkMapObj; }
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas)
        {
            if (m_linker == null)
                return;
            // Culling uses the transformed bounds of the template.
            if (!this.GetBorderRectD().IntersectsWith(canvas.rcd))
                return;
            // The template's own flag is saved, replaced by this link's flag, and restored after
            // drawing. Links sharing one template therefore each show their own selection.
            bool tmp = m_linker.SELECTED;
            m_linker.SELECTED = this.b_Selected;
            m_linker.Draw(g, pen, brush, view, canvas, m_tran);
            m_linker.SELECTED = tmp;
        }

        public override void Draw(Graphics g, Pen pen, SolidBrush brush, 
            MapView view, Canvas canvas, TransParams tran)
        {
            if (m_linker == null)
                return;
            // The outer transform is combined with this link's own in the same m_tran * tran order
            // that Clone(tran) uses. No culling is done on this path.
            TransParams mergeTran = m_tran * tran;
            bool tmp = m_linker.SELECTED;
            m_linker.SELECTED = this.b_Selected;
            m_linker.Draw(g, pen, brush, view, canvas, mergeTran);
            m_linker.SELECTED = tmp;
        }

        public override Rectangle GetBounds(MapView view)
        {
            return LineViewCtl.CRectDToRect(this.GetBorderRectD(), view);
        }

        public override RectangleD GetBorderRectD()
        {
            // The linker's bounds under this link's transform, computed once and cached like
            // CPolygon's; with no linker they stay Empty.
            if (m_border.IsEmpty && m_linker != null)
                m_border = m_linker.Clone(m_tran).GetBorderRectD();
            return m_border;
        }


        public override void Rotate(double x0, double y0, int angle)
        {
            // Only the stored angle changes, and the sum is not wrapped.
            m_tran.angle += angle;		
            m_border = RectangleD.Empty;
        }

        public override void Transform(double dx, double dy, double zoom)
        {
            // Shifts add up and zooms multiply, so repeated calls accumulate in the transform.
            m_tran.dx += dx;
            m_tran.dy += dy;
            m_tran.scale *= zoom;
            m_border = RectangleD.Empty;
        }

        public override bool BeCaptured(int x, int y, double Cx, double Cy,double error, MapView view)
        {

            if (m_linker == null)
                return false;

            // The world click is mapped back into template coordinates and its pixel position is
            // recomputed there, so the template tests in its own space.
            double[] xy = MapHelper.Detransform(Cx, Cy, m_tran);
                
            int px = LineViewCtl.CXToX(xy[0], view.OffsetX, view.Zoom);
            int py = LineViewCtl.CYToY(xy[1], view.OffsetY, view.Zoom);

            // The tolerance shrinks with the scale. For example, error 4 at scale 2 becomes 2
            // template units, matching geometry that is drawn twice as large.
            double errD = error / m_tran.scale;

            return m_linker.BeCaptured(px, py, xy[0], xy[1],  errD, view);
        }





        public override void Serialize(BinaryWriter bw)
        {
            bw.Write((int)this.MAPOBJECT_TYPE);
            // Only the id and the transform are written, not the template's geometry, so loading
            // depends on finding the template again by id. The field order is id, angle, scale,
            // dx, dy.
            bw.Write(m_MetaID);
            bw.Write(m_tran.angle);
            bw.Write(m_tran.scale);
            bw.Write(m_tran.dx);
            bw.Write(m_tran.dy);

        }

        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)	
		{
            errorMsg = null;
            try
            {

				m_MetaID = br.ReadInt32();
                m_tran.angle  = br.ReadInt32();
                m_tran.scale  = br.ReadDouble();
                m_tran.dx     = br.ReadDouble();
                m_tran.dy     = br.ReadDouble();
				// The template is looked up after all fields are read, so the link uses whatever
				// GetMeta returns at load time.
				m_linker = LineViewCtl.GetMeta(m_MetaID);
                return true;

            }
			catch (System.Exception ex)
            {
                errorMsg = "Exception in Deserializing LinkObject:\r\n" + ex.Message;
                return false;
            }
        }

		public override MapObject Clone()
		{
			// The copy shares the same template and meta id, so it is saved and reloaded with its
			// template, but copies the transform.
			CLinkObject link = new CLinkObject(m_linker, m_tran);
			link.m_MetaID = m_MetaID;
			return link;
		}
		public override MapObject Clone(TransParams tran)
		{
			CLinkObject link = new CLinkObject(m_linker, m_tran * tran);
			link.m_MetaID = m_MetaID;
			return link;
		}
	}




	/// <summary>
	/// 设备类
	/// </summary>
	public class CLinkDev : CLinkObject,IDevObject
	{
		/// <summary>
		/// Device identity, appended after the link fields when stored.
		/// </summary>
		protected int m_LogicId = 0;
		protected int m_Devtype = 0;

		public CLinkDev()
		{}

		public CLinkDev(int logid, int devtype, MapObject linker, TransParams tran)
		{
			m_LogicId = logid;
			m_Devtype = devtype;
			// When built from an object, MetaID keeps its default of -1.
			m_linker = linker;
			m_tran = tran;
		}

        /// <summary>
        /// 具有初始链接信息的对象包。
        /// 初始链接对象信息经反序列化后已经不存在，必须重新初始化。
        /// </summary>
		public CLinkDev(int logid, int devtype, int metaid, TransParams tran)
		{
			m_LogicId = logid;
			m_Devtype = devtype;
			m_MetaID = metaid;
            // The template is resolved at construction. If GetMeta gives null, the link draws
            // nothing and cannot be hit.
            m_linker = LineViewCtl.GetMeta(m_MetaID);
			m_tran = tran;
		}

		public int LogicId
		{
			get { return m_LogicId; }
			set { m_LogicId = value; }
		}

		public int DevType
		{
			get { return m_Devtype; }
			set { m_Devtype = value; }
		}

		public override MapObjectType MAPOBJECT_TYPE
		{
			get { return MapObjectType.LinkDev; }
		}

		public override void Serialize(BinaryWriter bw)
        {
            // The same leading fields as CLinkObject come first, then the logic id and the device
            // type. Deserialize reads all seven in this order.
            bw.Write((int)this.MAPOBJECT_TYPE);
			bw.Write(m_MetaID);
			bw.Write(m_tran.angle);
			bw.Write(m_tran.scale);
			bw.Write(m_tran.dx);
			bw.Write(m_tran.dy);
			bw.Write(m_LogicId);
			bw.Write(m_Devtype);
        }

        public override bool Deserialize(BinaryReader br, int version, out string errorMsg)	
		{
            errorMsg = null;
            try
            {
				m_MetaID = br.ReadInt32();
                m_tran.angle  = br.ReadInt32();
                m_tran.scale  = br.ReadDouble();
                m_tran.dx     = br.ReadDouble();
                m_tran.dy     = br.ReadDouble();
                m_LogicId  = br.ReadInt32();
                m_Devtype  = br.ReadInt32();
				// The template is looked up only after all fields have been read.
				m_linker = LineViewCtl.GetMeta(m_MetaID);
                return true;

            }
			catch (System.Exception ex)
            {
                errorMsg = "Exception in Deserializing LinkDev:\r\n" + ex.Message;
                return false;
            }
        }

		public override MapObject Clone()
		{
			// Like the complex device, a copy gets logic id 0; it keeps the meta id.
			CLinkDev dev = new CLinkDev(0, m_Devtype, m_linker, m_tran);
			dev.m_MetaID = m_MetaID;
			return dev;
		}
		public override MapObject Clone(TransParams tran)
		{
			// The combined transform is stored in the copy rather than applied to the shared
			// template.
			CLinkDev dev = new CLinkDev(0, m_Devtype, m_linker, m_tran * tran);
			dev.m_MetaID = m_MetaID;
			return dev;
		}
	}
}
