/*
 * Library-wide constants. They cover int signatures for the file sections, the file format
 * version, default colors as 24-bit ints and presets in large, medium and small tiers. The presets
 * set the draw step, view stack length, zoom factor, capture error and double-click timing.
 */
namespace LineViewLib
{
	public abstract class LVDef
	{
		// 0x4C564600
		public const int SIGN_LVFILE=0x4C564600;
		// 0x56420000
		public const int SIGN_VIEWBOX=0x56420000;
		// 0x4D4C0000
		public const int SIGN_METALIB=0x4D4C0000;
		// 0x4C530000
		public const int SIGN_LAYERSET=0x4C530000;
		// 0x454E4400
		public const int SIGN_END=0x454E4400;
		public const string MODULE_AUTHOR="privomex";
		public const string MODULE_NAME="LineViewLib";
		public const string MODULE_BIRTH="2007.03";
		public const double FACTOR_FONTSIZE=0.65;

		/// <summary>
		/// These and the fields below are static, not const, so they can be changed at run time and
		/// every later reader sees the new value.
		/// </summary>
		public static int COLOR_HIGHLIGHT_LINE=0xFF00FF;
		public static int COLOR_HIGHLIGHT_REGION=0x0000FF;
		public static int COLOR_COMMON_LINE=0x010101;
		public static int COLOR_COMMON_REGION=0xC6FFC6;
		public static int COLOR_BKGROUND_GRAY=0x808080;
		public static int COLOR_BKGROUND_WHITE=0xFFFFFF;
		
		// 0x01010102
		public static int LVFILE_VERSION=0x01010102;

		public static int DRAWSTEP_LARGE=70;
		public static int DRAWSTEP_MEDIUM=30;
		public static int DRAWSTEP_SMALL=20;
		public static int DRAWSTEM_NONE=0;
		/// <summary>
		/// STACK_LENGTH_MEDIUM is the capacity of a MapViewStack built without an argument.
		/// </summary>
		public static int STACK_LENGTH_LARGE=16;
		public static int STACK_LENGTH_MEDIUM=8;
		public static int STACK_LENGTH_SMALL=4;
		public static double ZOOMFACTOR_LARGE=2.0;
		public static double ZOOMFACTOR_MEDIUM=1.25;
		public static double ZOOMFACTOR_SMALL=1.1;
		public static int CAPTURE_ERROR_LARGE=10;
		public static int CAPTRUE_ERROR_MEDIUM=6;
		public static int CAPTURE_ERROR_SMALL=4;
		public static int DBCLK_INTERVAL_LARGE=800;
		public static int DBCLK_INTERVAL_MEDIUM=250;
		public static int DBCLK_INTERVAL_SMALL=150;
		public static int DBCLK_DISTANCE_X=16;
	}
}
