using System.IO;
using System.Drawing;

namespace LineViewLib
{
	#region 地物接口
	/// <summary>
	/// 地物接口
	/// </summary>
	public abstract class MapObject:IMapObject 
	{
		#region member variables
		protected bool b_Selected=false;
		#endregion
		public virtual bool SELECTED
		{
			get { return b_Selected; }
			set { b_Selected=value; }
		}

		#region 是否为设备
		/// <summary>
		/// Device types carry the FLAG_DEV bit in their type value.
		/// </summary>
		public bool IsDev()
		{
			if((MAPOBJECT_TYPE & MapObjectType.FLAG_DEV)==0)
				return false;
			else
				return true;
		}
		#endregion

		public abstract MapObjectType MAPOBJECT_TYPE{get;}
		/// <summary>
		/// 普通绘制
		/// </summary>
		/// <param name="g"></param>
		/// <param name="pen"></param>
		/// <param name="brush"></param>
		/// <param name="view"></param>
		/// <param name="canvas"></param>
		public abstract void Draw(Graphics g,Pen pen,SolidBrush brush,MapView view,Canvas canvas);
		/// <summary>
		/// 粘贴绘制
		/// </summary>
		/// <param name="g"></param>
		/// <param name="pen"></param>
		/// <param name="brush"></param>
		/// <param name="view"></param>
		/// <param name="canvas"></param>
		/// <param name="tran"></param>
		public abstract void Draw(Graphics g,Pen pen,SolidBrush brush,MapView view,Canvas canvas,TransParams tran);
		/// <summary>
		/// 获取地物在像素坐标系统的边界矩形
		/// </summary>
		/// <param name="view"></param>
		/// <returns></returns>
		public abstract Rectangle GetBounds(MapView view);
		/// <summary>
		/// 获取地物的边界矩形
		/// </summary>
		/// <returns></returns>
		public abstract RectangleD GetBorderRectD();
		/// <summary>
		/// 绕(x0,y0)旋转angle度
		/// </summary>
		/// <param name="x0"></param>
		/// <param name="y0"></param>
		/// <param name="angle"></param>
		public abstract void Rotate(double x0,double y0,int angle);

		/// <summary>
		/// 坐标变换
		/// </summary>
		/// <param name="dx"></param>
		/// <param name="dy"></param>
		/// <param name="zoom"></param>
		public abstract void Transform(double dx,double dy,double zoom);

		/// <summary>
		/// Receives both the pixel point (x,y) and the map point (Cx,Cy), with error as the
		/// tolerance.
		/// </summary>
		public abstract bool BeCaptured(int x,int y,double Cx,double Cy,
			double error,MapView view);

		#region 序列化/反序列化
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="bw"></param>
		public abstract void Serialize(BinaryWriter bw);

		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="br"></param>
		/// <param name="version"></param>
		/// <param name="errorMsg"></param>
		/// <returns></returns>
		/// <exception cref="EndOfStreamException"></exception> 
		public abstract bool Deserialize(BinaryReader br,int version,out string errorMsg);
		#endregion
		#region 克隆
		/// <summary>
		/// 克隆
		/// </summary>
		/// <returns></returns>
		public abstract MapObject Clone();
		/// <summary>
		/// 克隆，对MapObject对象进行坐标变换
		/// </summary>
		/// <param name="tran"></param>
		/// <returns></returns>
		public abstract MapObject Clone(TransParams tran);
		#endregion
	}
	#endregion
}
