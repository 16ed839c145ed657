using System.Drawing;

namespace LineViewLib
{
	/// <summary>
	/// 图层接口类，线路视图通过该类的继承类显示地理数据
	/// </summary>
	public interface ILayer : IMapObject
	{
		/// <summary>
		/// 图层名
		/// </summary>
		string Name
		{
			// Name is settable here, so a layer's name can change after it is created.
			get;
			set;
		}

		/// <summary>
		/// 可见
		/// </summary>
		bool Visible
		{
			// The layer's own code decides whether hidden layers are skipped during drawing and
			// capture.
			set;
			get;
		}

		/// <summary>
		/// 可捕获
		/// </summary>
		bool Capturable
		{
			set;
			get;
		}

		/// <summary>
		/// 代表图层的图形对象个数
		/// </summary>
		int MapObjectsCount
		{
			// MapObjectsCount and LayersCount are separate because a LayerSet holds layers while a
			// Layer holds map objects.
			get;
		}

		/// <summary>
		/// 代表图层的图层个数
		/// </summary>
		int LayersCount
		{
			get;
		}

		/// <summary>
		/// 根据逻辑ID获取设备对象
		///  用于LinkDev对象获取与之相关的Line对象
		/// 当图层为Layer时生成该方法
		/// 当图层为LayerSet时不生成该方法
		/// </summary>
		/// <param name="logid"></param>
		/// <returns></returns>
		IDevObject GetDevObject(int logid, out Layer atLayer);

		/// <summary>
		/// 捕获图形对象
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="cx"></param>
		/// <param name="cy"></param>
		/// <param name="error"></param>
		/// <param name="view"></param>
		/// <returns></returns>
		IMapObject GetMapObject(int x, int y, double cx, double cy, double error, MapView view, out Layer atLayer);

		/// <summary>
		/// 【非常重要】绘图接口
		/// LayerSet重载此方法
		/// 其它图形元素不能重载此方法
		/// </summary>
		/// <param name="gMem"></param>
		/// <param name="gCtl"></param>
		/// <param name="pen"></param>
		/// <param name="brush"></param>
		/// <param name="view"></param>
		/// <param name="canvas"></param>
		/// <param name="memBitmap"></param>
		/// <param name="step"></param>
		void DrawByStep(Graphics gMem,
			Graphics gCtl,
			Pen pen,
			SolidBrush brush,
			MapView view,
			Canvas canvas,
			Bitmap memBitmap,
			int step);
	}
}
