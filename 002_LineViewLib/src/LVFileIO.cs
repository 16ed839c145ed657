using System;
using System.IO;
using System.Text;

namespace LineViewLib
{
	/// <summary>
	/// LVFileIO - 图形文件的二进制存储.
	/// </summary>
	public abstract class LVFileIO
	{
		/// <summary>
		/// Layout is a version tag and version, an optional view box block, an optional metadata
		/// block, a layer set block and an end tag. Each block starts with a 32-bit tag. An empty
		/// view box is omitted entirely, so a reader must check tags. Strings are UTF-16.
		/// </summary>
		public static void SaveFile(string filename, LayerSet layerset, RectangleD viewbox)
		{
			FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
			BinaryWriter bw = new BinaryWriter(fs, Encoding.Unicode);					
			//版本信息标签
			bw.Write(0x4C564600);//Version Label
			bw.Write(LVDef.LVFILE_VERSION);
			//视图区箱Box和VIEWBOX标签

			if(!viewbox.IsEmpty)
			{
				bw.Write(0x56420000);
				bw.Write(viewbox.XMIN);
				bw.Write(viewbox.YMIN);
				bw.Write(viewbox.XMAX);
				bw.Write(viewbox.YMAX); 
			}

			//元数据
			if(LineViewCtl.METALIB != null)
			{
				bw.Write(0x4D4C0000);
				LineViewCtl.METALIB.Serialize(bw);
			}

			bw.Write(0x4C530000);
			layerset.Serialize(bw);
			bw.Write(0x454E4400);
			bw.Close();
		}
	}
}
