/*
 * Keeps a bounded history of MapView states in a circular array for back and forward navigation.
 * m_bottom marks the oldest view kept, m_current the one shown and m_top the newest reachable by
 * going forward. A value of -1 in m_current means nothing has been pushed. A push drops any
 * forward views and, once the ring is full, overwrites the oldest. SetLength rebuilds the ring
 * with the current view at index 0.
 */
namespace LineViewLib
{
	/// <summary>
	/// 视图堆栈，用于漫游操作
	/// </summary>
	public class MapViewStack
	{
		private MapView[] m_views;
		private int m_current=-1;
		private int m_bottom=0;
		private int m_top=-1;

		/// <summary>
		/// 构造函数
		/// </summary>
		public MapViewStack()
		{
			m_views=ArrayFactory.GetMapViews(LVDef.STACK_LENGTH_MEDIUM);
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="stacklength">容量</param>
		public MapViewStack(int stacklength)
		{
			m_views=ArrayFactory.GetMapViews(stacklength);
		}

		private int MoveRight(int p)
		{
			// Steps one slot forward and wraps past the end to 0. Since -1 also maps to 0, the
			// first push lands in slot 0.
			int i=p+1;
			if(i>m_views.Length-1 || i<0)
				i=0;
			return i;
		}
		
		private int MoveLeft(int p)
		{
			// Steps one slot back and wraps below 0 to the last slot.
			int i=p-1;
			if(i<0 || i>m_views.Length-1)
				i=m_views.Length-1;
			return i;
		}
		#region 清空栈
		public void Clear()
		{
			m_current=-1;
			m_top=-1;
			m_bottom=0;
		}
		#endregion

		#region 入栈
		public void Push(MapView mv)
		{
			// With length 4, five pushes fill slots 0..3, and the fifth lands on slot 0, the
			// bottom. Bottom then moves to slot 1, and the oldest view is lost. The m_top check
			// spares the first push.
			m_current=MoveRight(m_current);
			m_views[m_current]=mv;
			if(m_current==m_bottom && m_top>=0)
				m_bottom=MoveRight(m_bottom);
			// The new view becomes the newest, so any views ahead of the old current can no longer
			// be reached.
			m_top=m_current;
		}
		#endregion

		#region 出栈
		public bool GetPreviousView(out double offsetx,out double offsety,out double zoom)
		{
			offsetx=0;
			offsety=0;
			zoom=1;
			// Back is refused at the oldest view or before any push, and the outputs then stay at
			// offset 0 and zoom 1.
			if(m_current==m_bottom || m_current<0)
				return false;
			else
			{
				m_current=MoveLeft(m_current);
				offsetx=m_views[m_current].OffsetX;
				offsety=m_views[m_current].OffsetY;
				zoom=m_views[m_current].Zoom;
			}
			return true;
		}

		public bool GetPreviousView(out MapView mv)
		{
			// When back is refused, mv holds the current view, or MapView.Empty if nothing has
			// been pushed.
			mv=(m_current<0)?MapView.Empty:m_views[m_current];
			if(m_current==m_bottom || m_current<0)
				return false;
			else
			{
				m_current=MoveLeft(m_current);
				mv=m_views[m_current];
				return true;
			}
		}
		#endregion

		#region 下一视图
		public bool GetNextView(out double offsetx,out double offsety,out double zoom)
		{
			offsetx=0;
			offsety=0;
			zoom=1;
			// Forward is refused at the newest view. Before any push m_current and m_top are both
			// -1, so this also returns false.
			if(m_current==m_top)
				return false;
			else
			{
				m_current=MoveRight(m_current);
				offsetx=m_views[m_current].OffsetX;
				offsety=m_views[m_current].OffsetY;
				zoom=m_views[m_current].Zoom;
			}
			return true;
		}

		public bool GetNextView(out MapView mv)
		{
			mv=(m_current<0)?MapView.Empty:m_views[m_current];
			if(m_current==m_top || mv.IsEmpty) 
				return false;
			else
			{
				m_current=MoveRight(m_current);
				mv=m_views[m_current];
				return true;
			}
		}
		#endregion

		/// <summary>
		/// 栈是否满
		/// </summary>
		public bool IsFull
		{
			get 
			{
				if(m_current<0)
					return false;
				else
					return (MoveRight(m_top)==m_bottom)?true:false;
			}
		}

		#region 栈中元素个数
		public int PreviousViewsCount
		{
			get 
			{
				if(m_current<0)
				{ return 0; }
				else if(m_current>=m_bottom)
				{ return m_current-m_bottom; }
				else
				{ return m_views.Length+m_current-m_bottom; }
			}
		}

		public int NextViewsCount
		{
			get 
			{
				if(m_top>=m_current)
				{ return m_top-m_current; }
				else
				{ return m_views.Length+m_top-m_current; }
			}
		}
		#endregion

		/// <summary>
		/// 栈的长度
		/// </summary>
		public int Lenth
		{
			get { return m_views.Length; }
		}

		/// <summary>
		/// 设置新的栈长度
		/// </summary>
		/// <param name="length"></param>
		public void SetLength(int length)
		{
			if(m_views.Length==length || length<=0) return;

			// With nothing pushed, only the array is replaced.
			if(m_current<0)
				m_views=new MapView[length];
			else
			{
				//原来的个数
				int olpcount=this.PreviousViewsCount;
				int olncount=this.NextViewsCount;
				MapView mv;
				MapView[] views=new MapView[length];
				int current=m_current;
				//top
				views[0]=m_views[m_current];
				int ncount=System.Math.Min(length-1,olncount);
				for(int i=1;i<=ncount;i++)
					if(this.GetNextView(out mv))
						views[i]=mv;

				//bottom
				int lcount=System.Math.Min(length-1-ncount,olpcount);
				// m_current is restored because the forward walk moved it.
				m_current=current;
				for(int j=0;j<lcount;j++)
					if(this.GetPreviousView(out mv))
						views[length-1-j]=mv;

				m_top=(ncount>0)?ncount:0;
				m_bottom=(lcount>0)?(length-lcount):0;
				m_current=0;
				m_views=views;
			}
		}
	}
}
