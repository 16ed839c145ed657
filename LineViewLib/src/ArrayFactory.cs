/*
 * Static helpers that allocate a new zero-filled array of the requested length for points,
 * doubles, floats, ints or map views. A negative length throws.
 */
using System.Drawing;

namespace LineViewLib
{
	/// <summary>
	/// 动态分配所有静态数组
	/// </summary>
	public abstract class ArrayFactory
	{
		public static Point[] GetPoints(int length)
		{
			return new Point[length];
		}

		public static double[] GetDoubles(int length)
		{
			return new double[length];
		}

		public static float[] GetFloats(int length)
		{
			return new float[length];
		}

		public static int[] GetInts(int length)
		{
			return new int[length];
		}

		public static MapView[] GetMapViews(int length)
		{
			return new MapView[length];
		}
	}
}
