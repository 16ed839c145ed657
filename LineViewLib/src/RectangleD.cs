/*
 * An axis-aligned rectangle in double map coordinates, stored as min and max corners. A separate
 * empty flag keeps an empty rectangle distinct from a zero-size one at the origin. The constructor
 * orders the corners, Union grows a rectangle to cover another and ignores empty operands, and
 * equality compares corners through MapHelper.IsEqual.
 */
namespace LineViewLib
{
	public struct RectangleD
	{
		public double XMIN;
		public double YMIN;
		public double XMAX;
		public double YMAX;
		/// <summary>
		/// The flag defaults to false, so new RectangleD() is a zero rectangle rather than Empty.
		/// </summary>
		private bool b_IsEmpty;

		public RectangleD(double xmin,double ymin,double xmax,double ymax)
		{
			XMIN=System.Math.Min(xmin,xmax);
			YMIN=System.Math.Min(ymin,ymax);
			XMAX=System.Math.Max(xmax,xmin);
			YMAX=System.Math.Max(ymax,ymin);
			b_IsEmpty=false;
		}

		public void Union(RectangleD rc)
		{
			if(rc.b_IsEmpty)
				return;
			// A union into an empty rectangle copies the other rectangle outright instead of
			// taking min and max against the placeholder zeros.
			if(this.b_IsEmpty)
			{
				this.XMIN=rc.XMIN;
				this.YMIN=rc.YMIN;
				this.XMAX=rc.XMAX;
				this.YMAX=rc.YMAX;
				this.b_IsEmpty=rc.b_IsEmpty;
			}
			else
			{
				this.XMIN=System.Math.Min(this.XMIN,rc.XMIN);
				this.YMIN=System.Math.Min(this.YMIN,rc.YMIN);
				this.XMAX=System.Math.Max(this.XMAX,rc.XMAX);
				this.YMAX=System.Math.Max(this.YMAX,rc.YMAX);
			}
		}

		public static RectangleD Union(RectangleD rc1,RectangleD rc2)
		{
			if(rc1.IsEmpty)
				return rc2;
			else if(rc2.IsEmpty)
				return rc1;
			else
				return new RectangleD(System.Math.Min(rc1.XMIN,rc2.XMIN), 
					System.Math.Min(rc1.YMIN,rc2.YMIN), System.Math.Max(rc1.XMAX,rc2.XMAX), 
					System.Math.Max(rc1.YMAX,rc2.YMAX));
		}

		public bool IntersectsWith(RectangleD rcd)
		{
			if(rcd.IsEmpty || this.b_IsEmpty) 
				return false;
			else
			{
				// Corners and sizes are cut to int and tested as System.Drawing.Rectangle values,
				// so fractions are dropped: a span of 0.2..0.8 becomes x 0 with width 0.
				System.Drawing.Rectangle rc1=new System.Drawing.Rectangle((int)this.XMIN,(int)this.YMIN,(int)this.Width,(int)this.Height);
				System.Drawing.Rectangle rc2=new System.Drawing.Rectangle((int)rcd.XMIN,(int)rcd.YMIN,(int)rcd.Width,(int)rcd.Height);
				return rc1.IntersectsWith(rc2);
			}
		}

		#region 宽、高、中心点坐标
		public double Width
		{
			get { return XMAX-XMIN; }
		}

		public double Height
		{
			get { return YMAX-YMIN; }
		}

		public double CenterX
		{
			get { return (XMIN+XMAX)/2; }
		}

		public double CenterY
		{
			get { return (YMIN+YMAX)/2; }
		}
		#endregion

		public bool IsEmpty
		{
			get { return b_IsEmpty; }
		}

		#region 构造实例
		public static RectangleD Zero
		{
			get 
			{
				return new RectangleD(0,0,0,0);
			}
		}

		public static RectangleD Empty
		{
			get 
			{
				RectangleD rc=new RectangleD(0,0,0,0);
				rc.b_IsEmpty=true;
				return rc;
			}
		}
		#endregion

		#region 操作符
		public static bool operator == (RectangleD a,RectangleD b)
		{
			// Two empty rectangles are equal whatever their stored corners.
			if(a.b_IsEmpty!=b.b_IsEmpty) return false;
			else if(a.b_IsEmpty) return true;
			if(!MapHelper.IsEqual(a.XMIN,b.XMIN)) return false;
			if(!MapHelper.IsEqual(a.YMIN,b.YMIN)) return false;
			if(!MapHelper.IsEqual(a.XMAX,b.XMAX)) return false;
			if(!MapHelper.IsEqual(a.YMAX,b.YMAX)) return false;
			return true;
		}
		public static bool operator != (RectangleD a,RectangleD b)
		{ return !(a==b); }
		#endregion
	}
}
