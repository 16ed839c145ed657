namespace LineViewLib
{
	/// <summary>
	/// MapView 地图视图
	/// </summary>
	public struct MapView
	{
		/// <summary>
		/// x方向上的偏移量
		/// </summary>
		public double OffsetX;
		/// <summary>
		/// y方向上的偏移量
		/// </summary>
		public double OffsetY;
		/// <summary>
		/// 缩放系数
		/// </summary>
		public double Zoom;
		/// <summary>
		/// 是否为空
		/// </summary>
		private bool b_IsEmpty;

		#region 构造函数
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="offsetx"></param>
		/// <param name="offsety"></param>
		/// <param name="zoom"></param>
		public MapView(double offsetx,double offsety,double zoom)
		{
			OffsetX=offsetx;
			OffsetY=offsety;
			Zoom=zoom;
			b_IsEmpty=false;
		}
		#endregion

		/// <summary>
		/// 是否为空
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return b_IsEmpty;
			}
		}

		#region 构造实例
		/// <summary>
		/// Empty and Default have the same values and differ only in the flag. default(MapView) has
		/// a zoom of 0.
		/// </summary>
		public static MapView Empty
		{
			get
			{
				MapView mv=new MapView(0,0,1);
				mv.b_IsEmpty=true;
				return mv;
			}
		}

		public static MapView Default
		{
			get
			{
				return new MapView(0,0,1);
			}
		}
		#endregion
	}
}
