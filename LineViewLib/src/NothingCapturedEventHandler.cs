/*
 * Callback taking only MapObjectEventHandler's coordinates, with no object or layer.
 */
namespace LineViewLib
{
	public delegate void NothingCapturedEventHandler(int x,
		int y,
		double cx,
		double cy);
}
