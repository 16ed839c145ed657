/*
 * Keeps CMeta entries in order and passes rotation, transformation, serialization and cloning to
 * each entry by index. Unlike the other collections it keeps no cached bounds, so its mutators
 * only touch the list. Serialize writes an Int32 count and then each entry, and Deserialize reads
 * the same layout back.
 */
using System;
using System.Collections;
using System.IO;

namespace LineViewLib
{
    public class MetaCollection 
    {
        private ArrayList m_Metas;

        public MetaCollection()
        {
            m_Metas = new ArrayList();
        }
        public int Count { get { return m_Metas.Count; } }
        public void Clear() { m_Metas.Clear(); }
        public int IndexOf(CMeta mt) { return m_Metas.IndexOf(mt); }
        public bool Contains(CMeta mt) {return m_Metas.Contains(mt); }
        public void Add(CMeta mt)
        {
            // A null entry is dropped silently.
            if( mt == null ) return;
            m_Metas.Add(mt);
        }
        public void Insert(int index, CMeta mt) { m_Metas.Insert(index,mt); }
        public void Remove(CMeta mt) { m_Metas.Remove(mt); }
        public void RemoveAt(int index) { m_Metas.RemoveAt(index); }
        public CMeta this[int index]
        {
            get
            {
                // An out-of-range index yields null instead of throwing.
                if(index<0 || index>Count-1)
                    return null;
                else
                    return (CMeta)m_Metas[index];
            }
        }

        public void Rotate(double x0, double y0, int angle)
        {
            for(int i=0; i<Count; i++)
                this[i].Rotate(x0,y0,angle);
        }
        public void Transform(double dx, double dy, double zoom)
        {
            for(int i=0; i<Count; i++)
                this[i].Transform(dx,dy,zoom);
        }

        public void Serialize(BinaryWriter bw)
        {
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
                    // Records that are not CMeta become null through the cast and are skipped. A
                    // non-null errorMsg stops reading with false, and entries read before that
                    // point are kept.
                    CMeta obj = MapHelper.DeserializeMapObject(br, version, out errorMsg) as CMeta;
                    if( errorMsg!=null ) return false;
                
                    if( obj!=null )
                        Add(obj);
                }
            }
            catch(Exception ex)
            {
                errorMsg = "Exception in Deserializing MetaCollection:\r\n" + ex.Message;
                return false;
            }
            return true;
        }
        public MetaCollection Clone()
        {
            MetaCollection ls = new MetaCollection();
            for(int i=0; i<m_Metas.Count; i++)
                ls.Add((CMeta)this[i].Clone());
            return ls;
        }
        public MetaCollection Clone(TransParams tran)
        {
            MetaCollection ls = new MetaCollection();
            for(int i=0; i<Count; i++)
                ls.Add((CMeta)this[i].Clone(tran));
            return ls;
        }
        
    }
}
