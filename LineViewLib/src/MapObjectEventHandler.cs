/*
 * Callback taking an object, its Layer, and int plus double coordinates, matching
 * ILayer.GetMapObject's inputs and outputs.
 */
namespace LineViewLib
{
	public delegate void MapObjectEventHandler(IMapObject obj,
		Layer atlayer,
		int x,
		int y,
		double cx,
		double cy);
}
