/*
 * Holds a 3x3 affine matrix with the translation in its last row. IsInvertible checks only the
 * determinant of the 2x2 linear part.
 */
namespace LineViewLib
{
	public class Matrix
	{
		private double[,] mt;
		public Matrix()
		{ mt=new double[,]{{1,0,0},{0,1,0},{0,0,1}}; }

		#region Invertible
		public bool IsInvertible
		{
			get
			{
				double d=mt[0,0]*mt[1,1]-mt[0,1]*mt[1,0];
				return (d==0)?false:true;
			}
		}
		#endregion

		#region Constructor
		public Matrix(double m11,double m12,double m21,double m22,double dx,double dy)
		{
			this.mt=new double[,]{{m11,m12,0},{m21,m22,0},{dx,dy,1}};
		}
		#endregion
	}

}
