using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace LineViewLib
{
	public struct GdiTools
	{
		public Graphics g;
		public Pen pen;
		public SolidBrush brush;
		public GdiTools(Graphics _g,Pen _p,SolidBrush _b)
		{
			g=_g;
			pen=_p;
			brush=_b;
		}
	}

	#region Canvas
	public struct Canvas
	{
		public Rectangle rc;
		public RectangleD rcd;
		public Canvas(Rectangle _rc,RectangleD _rcd)
		{
			rc=_rc;
			rcd=_rcd;
		}
	}
	#endregion

	#region  RECT
	/// <summary>
	/// The sequential layout matches the native RECT used by the imports below.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
		public RECT(int left,int top,int right,int bottom)
		{
			Left=left;
			Top=top;
			Right=right;
			Bottom=bottom;
		}
	}

	#endregion

	#region WinceApi
	public abstract class WinceApi
	{
		/// <summary>
		/// All three names point at the same native library.
		/// </summary>
		public const string DllNAME_USER32="coredll.dll";
		public const string DLLNAME_GDI32="coredll.dll";
		public const string DLLNAME_KERNEL32="coredll.dll";

		/// <summary>
		/// Raster mix modes for SetROP2. R2_NOTXORPEN and R2_XORPEN let a second draw restore the
		/// pixels.
		/// </summary>
		public const int R2_BLACK=1; // 0
		public const int R2_NOTMERGEPEN=2; // DPon
		public const int R2_MASKNOTPEN=3; // DPna
		public const int R2_NOTCOPYPEN=4; // PN
		public const int R2_MASKPENNOT=5; // PDna
		public const int R2_NOT=6; // Dn
		public const int R2_XORPEN=7; // DPx
		public const int R2_NOTMASKPEN=8; // DPan
		public const int R2_MASKPEN=9; // DPa
		public const int R2_NOTXORPEN=10; // DPxn
		public const int R2_NOP=11; // D
		public const int R2_MERGENOTPEN=12; // DPno
		public const int R2_COPYPEN=13; // P
		public const int R2_MERGEPENNOT=14; // PDno
		public const int R2_MERGEPEN=15;  // DPo
		public const int R2_WHITE=16; // 1
		public const int R2_LAST=16;
	
		/// <summary>
		/// Cursor ids passed as an int resource identifier to LoadCursor.
		/// </summary>
		public const int IDC_ARROW=32512;
		public const int IDC_IBEAM=32513;
		public const int IDC_WAIT=32514;
		public const int IDC_CROSS=32515;
		public const int IDC_UPARROW=32516;
		public const int IDC_SIZE=32646;   /* OBSOLETE: use IDC_SIZEALL */
		public const int IDC_ICON=32512;   /* OBSOLETE: use IDC_ARROW */
		public const int IDC_SIZENWSE=32642;
		public const int IDC_SIZENESW=32643;
		public const int IDC_SIZEWE=32644;
		public const int IDC_SIZENS=32645;
		public const int IDC_SIZEALL=32646;
		public const int IDC_NO=32648;   /*not in win3.1 */
		public const int IDC_APPSTARTING=32650; /*not in win3.1 */
		public const int IDC_HELP=32651;
		public const int IDC_HAND=32649;

		#region DLLImport coredll.dll
		#region GetDC
		/// <summary>
		/// Every DC from GetDC must be returned with ReleaseDC.
		/// </summary>
		[DllImport(DllNAME_USER32,EntryPoint="GetDC")]
		public static extern IntPtr GetDC(  
			IntPtr hWnd   // handle of window
			);
		#endregion

		#region ReleaseDC
		[DllImport(DllNAME_USER32,EntryPoint="ReleaseDC")]
		public static extern int ReleaseDC(  
			IntPtr hwnd, // handle of window 
			IntPtr hdc   // handle of device context 
			);
		#endregion

		#region DrawFocusRect
		[DllImport(DllNAME_USER32,EntryPoint="DrawFocusRect")]
		public static extern int DrawFocusRect( 
			IntPtr hdc, // handle of device context  
			ref RECT lprc   // pointer to device coordinates of rectangle  
			);
		#endregion
		#region GetFocus
		[DllImport(DllNAME_USER32,EntryPoint="GetFocus")]
		public static extern IntPtr GetFocus(); 
		#endregion 
		#region SetFocus
		[DllImport(DllNAME_USER32,EntryPoint="SetFocus")]
		public static extern  IntPtr SetFocus(  
			IntPtr hwnd // window handle
			);
		#endregion

		#region LoadCursor
		[DllImport(DllNAME_USER32,EntryPoint="LoadCursor")] 
		public static extern IntPtr LoadCursor(  
			IntPtr hInstance,   // handle of application instance
			int lpCursorName // name or resource identifier of cursor
			);
		#endregion
		#region SetCursor
		[DllImport(DllNAME_USER32,EntryPoint="SetCursor")] 
		public static extern IntPtr SetCursor(  
			IntPtr hCursor   // handle of cursor
			);
		#endregion

		#region SelectObject
		[DllImport(DLLNAME_GDI32,EntryPoint="SelectObject")]
		public static extern IntPtr SelectObject(
			IntPtr hdc, // device context handle
			IntPtr hgdiobj   // GDI object
			);
		#endregion
		#region DeleteObject
		[DllImport(DLLNAME_GDI32,EntryPoint="DeleteObject")]
		public static extern bool DeleteObject(
			IntPtr hobject    // graphic-object handle 
			);
		#endregion

		#region SetROP2
		[DllImport(DLLNAME_GDI32,EntryPoint="SetROP2")]
		public static extern int SetROP2(
			IntPtr hdc,     // handle of device context
			int nDrawMode   // drawing mode
			);
		#endregion
		#region GetROP2
		[DllImport(DLLNAME_GDI32,EntryPoint="GetROP2")]
		public static extern int GetROP2(
			IntPtr hDC    // handle of device context
			);
		#endregion

		#region ExtTextOut
		/// <summary>
		/// cbCount is the number of characters, not bytes.
		/// </summary>
		[DllImport(DLLNAME_GDI32,EntryPoint="ExtTextOut")]
		public static extern bool ExtTextOut(  
			IntPtr hdc,   // handle of device context
			int X,  // x-coordinate of reference point
			int Y,  // y-coordinate of reference point
			uint fuOptions,   // text-output options
			ref RECT lprc,
			string lpString,  // string
			uint cbCount,   // number of characters in string
			int[] lpDx      // array of spacing values
			);
		#endregion
		#endregion
	}
	#endregion
}
