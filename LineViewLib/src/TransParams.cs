/*
 * Holds a rotation in whole degrees, a scale and an offset for MapHelper.Transform. The * operator
 * adds angles and offsets and multiplies scales, and / reverses it, so (30,2,1,1)*(60,3,2,0) gives
 * (90,6,3,1).
 */
namespace LineViewLib
{
	public struct TransParams
	{
		public int angle;
		public double scale;
		public double dx;
		public double dy;

		public TransParams(int _angle,double _scale ,  double _dx, double _dy)
		{
			angle=_angle;
			scale=_scale;
			dx=_dx;
			dy=_dy;
		}

		public static TransParams Default
		{
			get { return new TransParams(0,1,0,0); }
		}

		public static TransParams operator * (TransParams a,TransParams b)
		{
			return new TransParams(a.angle+b.angle,a.scale*b.scale,a.dx+b.dx,a.dy+b.dy);
		}
		public static TransParams operator / (TransParams a,TransParams b)
		{
			return new TransParams(a.angle-b.angle,a.scale/b.scale,a.dx-b.dx,a.dy-b.dy);
		}
	}
}
