using System.Drawing;

namespace LineViewLib
{
	/// <summary>
	/// 图形元素地图对象接口类
	/// </summary>
	public interface IMapObject
	{

		/// <summary>
		/// 是否选中
		/// </summary>
		bool SELECTED
		{
			// SELECTED is settable on every map object, so code that changes it must also trigger
			// a redraw.
			get;
			set;
		}

		/// <summary>
		/// 类型
		/// </summary>
		MapObjectType MAPOBJECT_TYPE
		{
			// Test the FLAG_ bits of this value to get the family of the object rather than
			// comparing exact codes.
			get;
		}

		/// <summary>
		/// 是属于设备类型(IDevObject)
		/// 需要重载
		/// </summary>
		/// <returns></returns>
		bool IsDev();

		/// <summary>
		/// 绘图接口
		/// </summary>
		/// <param name="g"></param>
		/// <param name="pen"></param>
		/// <param name="brush"></param>
		/// <param name="view"></param>
		/// <param name="canvas"></param>
		void Draw(Graphics g,
			Pen pen,
			SolidBrush brush,
			MapView view,
			Canvas canvas);

		/// <summary>
		/// 绘图接口
		/// </summary>
		/// <param name="g"></param>
		/// <param name="pen"></param>
		/// <param name="brush"></param>
		/// <param name="view"></param>
		/// <param name="canvas"></param>
		/// <param name="tran"></param>
		void Draw(Graphics g,
			Pen pen,
			SolidBrush brush,
			MapView view,
			Canvas canvas,
			TransParams tran);

		/// <summary>
		/// 得到屏幕最小包围矩形 Graphics空间坐标,在绘制时需要扣除边界
		/// </summary>
		/// <param name="view"></param>
		/// <returns></returns>
		Rectangle GetBounds(MapView view);

		/// <summary>
		/// 得到最小包围矩形 (物理坐标系)
		/// </summary>
		/// <returns> 图形的包围矩形，各坐标轴要平行于X,Y轴，左上角取得图元最小横坐标和最小纵坐标点，右下角取得最大横坐标和最大纵坐标点</returns>
		RectangleD GetBorderRectD();

		/// <summary>
		/// 图元绕某点旋转
		/// </summary>
		/// <param name="x0"></param>
		/// <param name="y0"></param>
		/// <param name="angle"></param>
		void Rotate(double x0, double y0, int angle);

		/// <summary>
		/// 图元平移、缩放
		/// </summary>
		/// <param name="dx"></param>
		/// <param name="dy"></param>
		/// <param name="zoom"></param>
		void Transform(double dx,
			double dy,
			double zoom);

		/// <summary>
		/// 判断当前点是否击中图形元素
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="Cx"></param>
		/// <param name="Cy"></param>
		/// <param name="error"></param>
		/// <param name="view"></param>
		/// <returns></returns>
		bool BeCaptured(int x, int y, double Cx, double Cy, double error, MapView view);

		/// <summary>
		/// 序列化函数
		/// </summary>
		/// <param name="bw"></param>
		void Serialize(System.IO.BinaryWriter bw);

		/// <summary>
		/// 反序列化函数
		/// </summary>
		/// <param name="br"></param>
		/// <param name="version"></param>
		/// <param name="errorMsg"></param>
		/// <returns></returns>
		bool Deserialize(System.IO.BinaryReader br, int version, out string errorMsg);

		/// <summary>
		/// 克隆对象
		/// </summary>
		/// <returns></returns>
		MapObject Clone();

		/// <summary>
		/// 克隆对象
		/// </summary>
		/// <returns></returns>
		MapObject Clone(TransParams tran);
	}
}
