namespace LineViewLib
{
	/// <summary>
	/// 设备对象
	/// 用于表示系统中的管孔等传输线路设备对象
	/// 要求派生类重载LogicID和DevType属性
	/// 派生类重载LogicID属性的目的为本系统在选中单个对象或多个对象时支持鹰眼联动。
	///		选中单个对象或多个对象属于SingleObjectInPreview和MultiObjectsInPreview事件。
	///		具体见LVPanel类的说明。
	/// 本类用于将设备对象按一定类别进行归类
	/// </summary>
	public interface IDevObject : IMapObject
	{
		/// <summary>
		/// 逻辑ID
		/// </summary>
		int LogicId
		{
			// LogicId is the key GetDevObject matches against, so it should be unique among device
			// objects of a layer.
			set;
			get;
		}

		/// <summary>
		/// 类别
		/// </summary>
		int DevType
		{
			set;
			get;
		}
	}
}
