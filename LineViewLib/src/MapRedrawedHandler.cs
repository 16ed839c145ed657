namespace LineViewLib
{
	/// <summary>
	/// 需要由用户处理是指去除地图闪烁
	/// </summary>
	public delegate void MapRedrawedHandler();
}
