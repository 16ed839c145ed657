/*
 * Base class for map layers. It keeps a name, which starts empty, and visible and capturable
 * flags, which both start true. Subclasses must supply the counts of map objects and layers,
 * device lookup by logical id, hit-testing at a point, and drawing in numbered steps.
 */
using System;
using System.Drawing;

namespace LineViewLib
{
	#region 抽象图层
	public abstract class AbstractLayer:MapObject,ILayer
	{
		#region Name,Visible,Capturable
		protected string m_Name=String.Empty;
		protected bool b_Visible=true;
		protected bool b_Capturable=true;
		public string Name
		{
			get { return m_Name; }
			set { m_Name=value; }
		}
		public bool Visible
		{
			get { return b_Visible; }
			set { b_Visible=value; }
		}
		public bool Capturable
		{
			get { return b_Capturable; }
			set { b_Capturable=value; }
		}
		#endregion

		#region 地物个数
		/// <summary>
		/// 地物个数
		/// </summary>
		public abstract int MapObjectsCount
		{
			get;
		}
		/// <summary>
		/// 图层数
		/// </summary>
		public abstract int LayersCount
		{
			get;
		}
		#endregion

		#region 根据逻辑id获取设备对象
		/// <summary>
		/// 根据逻辑id获取设备对象
		/// </summary>
		/// <param name="logid"></param>
		/// <param name="atLayer"></param>
		/// <returns></returns>
		public abstract IDevObject GetDevObject(int logid,out Layer atLayer);
		#endregion

		#region 获取地物
		/// <summary>
		/// The found object is returned, and implementations report the layer that holds it through
		/// atLayer.
		/// </summary>
		public abstract IMapObject GetMapObject(int x,int y,double cx,double cy,double error,
			MapView view,out Layer atLayer);
		#endregion

		#region DrawByStep
		/// <summary>
		/// Receives both a memory Graphics and a control Graphics along with the memory bitmap,
		/// plus a step number.
		/// </summary>
		public abstract void DrawByStep(Graphics gMem,Graphics gCtl,
			Pen pen,SolidBrush brush,MapView view,Canvas canvas,Bitmap memBitmap,int step);
		#endregion
	}
	#endregion
}
