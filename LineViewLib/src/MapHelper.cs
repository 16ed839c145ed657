/*
 * Static helpers for the map library. A factory maps MapObjectType values to concrete objects and
 * reads them back from a binary stream. Other helpers invert colors, apply a rotate-scale-offset
 * transform and its inverse, and pack four-part versions into one int. The rest hit-test a point
 * against rectangles, segments, polylines and polygons and compute bounding boxes. Coordinate
 * arrays are flat, alternating x and y. The double hit tests take a tolerance, while the Point and
 * Rectangle overloads work in integer pixels.
 */
using System;
using System.Drawing;

namespace LineViewLib
{
	public class MapHelper
	{
		public const double Factor_DegreeToRadian=Math.PI/180;
		public const double Factor_RadianToDegree=180/Math.PI;

		#region 创建地物
		/// <summary>
		/// 创建地物
		/// </summary>
		/// <param name="enumType"></param>
		/// <returns></returns>
		public static MapObject CreateMapObject(MapObjectType enumType)
		{
			// Any type with no matching case leaves mo null, including an unknown tag read from a
			// stream, so callers must check for null.
			MapObject mo=null;
			switch(enumType)
			{
				case MapObjectType.Line:
					mo=new CLine();
					break;
				case MapObjectType.Polyline:
					mo=new CPolyline();
					break;
				case MapObjectType.Circle:
					mo=new CCircle();
					break;
				case MapObjectType.Ellipse:
					mo=new CEllipse();
					break;
				case MapObjectType.Rect:
					mo=new CRect();
					break;
				case MapObjectType.Polygon:
					mo=new CPolygon();
					break;
				case MapObjectType.ComplexObj:
					mo=new CComplexObject();
					break;
				case MapObjectType.Text:
					mo=new CText();
					break;
				case MapObjectType.Layer:
					mo=new Layer();
					break;
				case MapObjectType.LayerSet:
					mo=new LayerSet();
					break;
				case MapObjectType.MetaLib:
					mo=new MetaLib();
					break;
				case MapObjectType.Meta:
					mo=new CMeta();
					break;
				case MapObjectType.LinkMapObj:
					mo=new CLinkObject();
					break;
				case MapObjectType.LinkDev:
					mo=new CLinkDev();
					break;
				case MapObjectType.SimpleDev:
					mo=new CSimpleDev();
					break;
				case MapObjectType.ComplexDev:
					mo=new CComplexDev();
					break;
			}
			return mo;
		}
		#endregion

		#region 反序列化地物
		/// <summary>
		/// 反序列化地物
		/// </summary>
		/// <param name="br"></param>
		/// <param name="version"></param>
		/// <param name="errorMsg"></param>
		/// <returns></returns>
		public static MapObject DeserializeMapObject(System.IO.BinaryReader br,int version,
			out string errorMsg)
		{
			errorMsg=null;
			// Each stored object starts with an int type tag, and the created object then reads
			// its own body. For an unknown tag the method returns null with errorMsg null, and the
			// stream is left just after the tag.
			MapObjectType moType=(MapObjectType)br.ReadInt32();
			MapObject mo=CreateMapObject(moType);
			if(mo!=null)
				mo.Deserialize(br,version,out errorMsg);
			return mo;
		}
		#endregion

		#region 取反色
		/// <summary>
		/// 取反色
		/// </summary>
		/// <param name="color"></param>
		/// <returns></returns>
		public static Color GetInvertColor(Color color)
		{
			// Each RGB channel is mirrored around 255, and FromArgb with three values makes the
			// result opaque, so (10,200,255) becomes (245,55,0).
			return Color.FromArgb(0xff-color.R,0xff-color.G,0xff-color.B);
		}
		/// <summary>
		/// 取反色
		/// </summary>
		/// <param name="argb"></param>
		/// <returns></returns>
		public static int GetInvertColor(int argb)
		{
			// Subtracting from 0xFFFFFF flips each of the low three bytes when argb has no higher
			// bits set, so 0x0000FF gives 0xFFFF00.
			return 0xffffff-argb;
		}
		#endregion

		#region 坐标变换
		/// <summary>
		/// 单值坐标变换
		/// </summary>
		/// <param name="input">输入值</param>
		/// <param name="dx">偏移量</param>
		/// <param name="scale">缩放系数</param>
		/// <returns></returns>
		public static double Transform(double input,double dx,double scale)
		{
			// The input is scaled first and then offset, so input 3 with dx 10 and scale 2 gives
			// 16.
			return input*scale+dx;
		}
	    
		/// <summary>
		/// 双值坐标变换
		/// </summary>
		/// <param name="x">x输入值</param>
		/// <param name="y">y输入值</param>
		/// <param name="tran">坐标变换系数</param>
		/// <returns>double[2] {x,y}</returns>
		public static double[] Transform(double x,double y,TransParams tran)
		{
			// Rotates about the origin by tran.angle degrees, scales, then adds (dx,dy). With
			// angle 90, scale 2 and no offset, (1,0) maps to about (0,2).
			double d_a=tran.angle*MapHelper.Factor_DegreeToRadian;
			double[] values=new double[2];
			values[0]=x*Math.Cos(d_a)*tran.scale-y*Math.Sin(d_a)*tran.scale+tran.dx;
			values[1]=x*Math.Sin(d_a)*tran.scale+y*Math.Cos(d_a)*tran.scale+tran.dy;
			return values;
		}

		/// <summary>
		/// 逆坐标变换
		/// </summary>
		/// <param name="x">x输入值</param>
		/// <param name="y">y输入值</param>
		/// <param name="tran">坐标变换系数</param>
		/// <returns>double[2] {x,y}</returns>
		public static double[] Detransform(double x,double y,TransParams tran)
		{
			double d_a;
			double sina;
			double cosa;
			double[] values;

			// A zero scale cannot be inverted, so (0,0) is returned instead of dividing by zero.
			if(tran.scale==0)
			{
				return new double[]{0,0};
			}

			d_a=tran.angle*MapHelper.Factor_DegreeToRadian;
			sina=Math.Sin(d_a);
			cosa=Math.Cos(d_a);
			values=new double[2];
			// Removes the offset, rotates by minus the angle and divides by the scale, undoing
			// Transform. With angle 90 and scale 2, (0,2) goes back to about (1,0).
			values[0]=(x*cosa+y*sina-tran.dx*cosa-tran.dy*sina)/tran.scale;
			values[1]=(x*(-sina)+y*cosa+tran.dx*sina-tran.dy*cosa)/tran.scale;
			return values;
		}
		#endregion

		#region 类型与4段整数
		/// <summary>
		/// 将四段整数转换为整型
		/// </summary>
		/// <param name="major"></param>
		/// <param name="minor"></param>
		/// <param name="build"></param>
		/// <param name="revision"></param>
		/// <returns></returns>
		public static int GetInt32FromVersions(int major,int minor,int build,int revision)
		{
			// Each part is expected in 0..255, with major in the top byte, so 1,1,1,2 packs to
			// 0x01010102. A part above 255 spills into the neighbouring byte.
			int result=(major<<24)+(minor<<16)+(build<<8)+revision;
			return result;
		}

		/// <summary>
		/// 获取Int32类型版本信息的4段整型
		/// </summary>
		/// <param name="version"></param>
		/// <returns></returns>
		public static int[] GetVersionsFromInt32(int version)
		{
			int[] vs=new int[4];
			// The shift on int is arithmetic, so a major above 127 comes back negative.
			vs[0]=version>>24;
			vs[1]=(version&0x00ff0000)>>16;
			vs[2]=(version&0x0000ff00)>>8;
			vs[3]=(version&0x000000ff);
			return vs;
		}

		/// <summary>
		/// 获取Int32类型版本信息的4段整型
		/// </summary>
		/// <param name="version"></param>
		/// <param name="major"></param>
		/// <param name="minor"></param>
		/// <param name="build"></param>
		/// <param name="revision"></param>
		public static void GetVersionsFromInt32(
			int version,out int major,out int minor,out int build,out int revision)
		{
			major=(version>>24);
			minor=(version&0x00ff0000)>>16;
			build=(version&0x0000ff00)>>8;
			revision=(version&0x000000ff);
		}
		#endregion

		#region 浮点数是否相等
		/// <summary>
		/// 精度为1E-25
		/// </summary>
		/// <param name="x1"></param>
		/// <param name="x2"></param>
		/// <returns></returns>
		public static bool IsEqual(double x1,double x2)
		{
			// The 1E-25 margin is absolute and far below the spacing of doubles of ordinary size,
			// so for such values this acts as exact equality.
			if(Math.Abs(x1-x2)<1E-25)
				return true;
			else
				return false;
		}
		#endregion

		#region cPoint in Rect
		//坐标点是否在矩形中
		public static bool PointInRect(int x,int y,int left,int top,int width,int height)
		{
			// Edges count as inside, so with left 0 and width 10, x 10 is inside.
			if(x<left || x>left+width || y<top || y>top+height)
				return false;
			else
				return true;
		}

		//坐标点是否在矩形中
		public static bool PointInRect(int x,int y,Rectangle rc)
		{
			// The test is done by a Region built from rc, which is disposed after the check.
			using(Region rgn=new Region(rc))
				return rgn.IsVisible(x,y);
		}

		//cPoint is in cRectD
		public static bool CPointInRectD(double cx,double cy,double x1,double y1,double x2,double y2)
		{
			// The corners may come in any order because min and max normalise them, and edges
			// count as inside.
			double xmin=Math.Min(x1,x2);
			double xmax=Math.Max(x1,x2);
			double ymin=Math.Min(y1,y2);
			double ymax=Math.Max(y1,y2);
			if(cx<xmin || cx>xmax || cy<ymin || cy>ymax)
				return false;
			else
				return true;
		}

		public static bool CPointInRectD(double cx,double cy,RectangleD rc)
		{
			// An empty rectangle contains no point, even at its stored coordinates.
			if(rc.IsEmpty || cx<rc.XMIN || cx>rc.XMAX || cy<rc.YMIN || cy>rc.YMAX)
				return false;
			else
				return true;
		}
		#endregion

		#region cPoint on cLine
		public static bool CPointOnCLine(double Cx,double Cy,
			double x1,double y1,double x2,double y2,double error)
		{
			// Quick rejection: the point must lie inside the segment's bounding box grown by error
			// on every side.
			if(Cx>x1+error && Cx>x2+error)
				return false;
			if(Cx<x1-error && Cx<x2-error)
				return false;
			if(Cy>y1+error && Cy>y2+error)
				return false;
			if(Cy<y1-error && Cy<y2-error)
				return false;

			// For a vertical segment only the horizontal distance matters, and the y range is
			// checked with either endpoint on top.
			if(MapHelper.IsEqual(x1,x2))
			{
				if(Math.Abs(Cx-x1)>error) return false;
				if(Cy<y1+error && Cy>y2-error) return true;
				if(Cy<y2+error && Cy>y1-error) return true;
			}

			// The vertical gap to the line through the segment times sin(atan(dx/dy)) gives the
			// perpendicular distance. For (0,0)-(2,2) and point (1,0), the gap 1 times 0.707 gives
			// 0.707. A horizontal segment makes dx/dy infinite, atan gives pi/2, and the factor is
			// plus or minus 1.
			double d_sinatan=Math.Sin(Math.Atan((x2-x1)/(y2-y1)));
			if(Math.Abs((y1+(Cx-x1)*(y2-y1)/(x2-x1)-Cy)*d_sinatan)<error)
				return true;
			else
				return false;
		}
		#endregion

		#region cPoint on cPolyLine
		public static bool CPointOnCPolyline(double Cx,double Cy,double[] points,double error)
		{
			double x1;
			double y1;
			double x2;
			double y2;
			// Each pair of consecutive points forms one segment. The loop stops at the second-last
			// point so that i+3 stays in range, and an array with one point has no segments and
			// returns false.
			for(int i=0;i<points.Length-2;i+=2)
			{
				x1=points[i];
				y1=points[i+1];
				x2=points[i+2];
				y2=points[i+3];
				if(CPointOnCLine(Cx,Cy,x1,y1,x2,y2,error))
					return true;
			}
			return false;
		}
		#endregion

		#region cPoint in CPolygon
		public static bool CPointInCPolygon(double x,double y,double[] points)
		{
			// Ray casting counts the edges crossed by a ray running right from (x,y), and an odd
			// count means inside. The last vertex joins back to the first, closing the polygon.
			int RayCount=0;
			double vx1;
			double vy1;
			double vx2;
			double vy2;
			int pcount=points.Length/2;
			for(int i=0;i<pcount;i++)
			{
				vx1=points[2*i];
				vy1=points[2*i+1];
				if(i==points.Length/2-1)
				{
					vx2=points[0];
					vy2=points[1];
				}
				else
				{
					vx2=points[2*i+2];
					vy2=points[2*i+3];
				}

				// An edge lying wholly above or wholly below the ray cannot cross it.
				if(vy1>y && vy2>y)
				{ continue; }
				if(vy1<y && vy2<y)
				{ continue; }
				// A horizontal edge on the ray counts once if it lies wholly right of the point
				// and is otherwise ignored.
				if(vy1==y && vy2==y && vx1>x && vx2>x)
					RayCount++;
				else if(vy1==y && vy2==y)
				{ continue; }
				else
				{
					// Taking one back at the end vertex stops a vertex shared by two edges from
					// being counted twice; only a counted crossing is taken back.
					if(vx1+(y-vy1)*(vx2-vx1)/(vy2-vy1)>x)
					{
						RayCount++;
						if(vy2==y)
							RayCount--;
					}
				}
			}

			// For the square (0,0),(2,0),(2,2),(0,2) and point (1,1), only the right edge is
			// counted, which gives 1, so the result is true.
			if((RayCount & 1)==0)
				return false;
			else
				return true;
		}
		#endregion

		#region 获取边界矩形
		public static RectangleD GetBorderRectD(double[] points)
		{
			// Fewer than two numbers gives a zero-size rectangle at the origin that is not marked
			// empty.
			if(points.Length<2) return new RectangleD(0,0,0,0);
			double x1=points[0];
			double y1=points[1];
			double x2=points[0];
			double y2=points[1];
			for(int i=2;i<points.Length;i+=2)
			{
				// The else if is enough because a value below the running minimum cannot also
				// exceed the maximum.
				if(points[i]<x1) x1=points[i];
				else if(points[i]>x2) x2=points[i];
				if(points[i+1]<y1) y1=points[i+1];
				else if(points[i+1]>y2) y2=points[i+1];
			}
			return new RectangleD(x1,y1,x2,y2);
		}

		/// <summary>
		/// 获取边界矩形
		/// </summary>
		/// <param name="points">经纬度数组</param>
		/// <param name="view">MapView对象</param>
		/// <returns></returns>
		public static Rectangle GetBounds(double[] points,MapView view)
		{
			RectangleD rcd=GetBorderRectD(points);
			return LineViewCtl.CRectDToRect(rcd,view);
		}

		public static Rectangle GetBounds(Point[] pts)
		{
			// Fewer than two points returns Rectangle.Empty. Otherwise points (1,2) and (4,8) give
			// a 3 by 6 box at (1,2).
			if(pts.Length<2)
				return System.Drawing.Rectangle.Empty;
			int xmin,ymin,xmax,ymax;
			xmin=xmax=pts[0].X;
			ymin=ymax=pts[0].Y;
			for(int i=1;i<pts.Length;i++)
			{
				if(pts[i].X<xmin)
					xmin=pts[i].X;
				else if(pts[i].X>xmax)
					xmax=pts[i].X;
				if(pts[i].Y<ymin)
					ymin=pts[i].Y;
				else if(pts[i].Y>ymax)
					ymax=pts[i].Y;
			}
			return new Rectangle(xmin,ymin,xmax-xmin,ymax-ymin);
		}
		#endregion

		#region 按指定角度度旋转坐标点
		/// <summary>
		/// 按指定角度度旋转坐标点
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="x0"></param>
		/// <param name="y0"></param>
		/// <param name="angle"></param>
		/// <returns></returns>
		public static double[] RotateCPoint(double x,double y,double x0,double y0,int angle)
		{
			// Uses the same rotation as Transform but about (x0,y0) and without scale or offset,
			// so (1,0) turned 90 about the origin gives about (0,1).
			double d_a=angle*Math.PI/180;
			double[] values=new double[2];
			values[0]=x0+(x-x0)*Math.Cos(d_a)-(y-y0)*Math.Sin(d_a);
			values[1]=y0+(x-x0)*Math.Sin(d_a)+(y-y0)*Math.Cos(d_a);
			return values;
		}
		#endregion
	}
}
