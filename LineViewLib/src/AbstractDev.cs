/*
 * Base class for device map objects: it adds a name, a logical id and a device type number to
 * MapObject, all plain settable fields, with the id and type starting at zero.
 */
namespace LineViewLib
{
	#region 接口
	public abstract class AbstractDev:MapObject,IDevObject
	{
		#region Name,LogicId,DevType
		protected string m_Name;
		public int LogicId
		{
			get { return this.m_LogicId; } 
			set { this.m_LogicId=value; } 
		}
		public int DevType
		{
			get { return this.m_Devtype; } 
			set { this.m_Devtype=value; } 
		}
		public string Name
		{
			get { return m_Name; }
			set { m_Name=value; } 
		}
		#endregion

		#region member variables
		protected int m_LogicId=0;
		protected int m_Devtype=0;
		#endregion
	}
	#endregion
}
