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
			try
			{
				//版本信息标签
				bw.Write(LVDef.SIGN_LVFILE);//Version Label
				bw.Write(LVDef.LVFILE_VERSION);
				//视图区箱Box和VIEWBOX标签

				if(!viewbox.IsEmpty)
				{
					bw.Write(LVDef.SIGN_VIEWBOX);
					bw.Write(viewbox.XMIN);
					bw.Write(viewbox.YMIN);
					bw.Write(viewbox.XMAX);
					bw.Write(viewbox.YMAX); 
				}

				//元数据
				if(LineViewCtl.METALIB != null)
				{
					bw.Write(LVDef.SIGN_METALIB);
					LineViewCtl.METALIB.Serialize(bw);
				}

				bw.Write(LVDef.SIGN_LAYERSET);
				layerset.Serialize(bw);
				bw.Write(LVDef.SIGN_END);
			}
			finally
			{
				bw.Close();
			}
		}

		/// <summary>
		/// Reads what SaveFile writes. The meta library becomes LineViewCtl.METALIB before the
		/// layers are read, since links resolve their linker through it; the layer set is read into
		/// layerset, emptied first. A file without a view box gives RectangleD.Empty.
		/// </summary>
		public static bool LoadFile(string filename, LayerSet layerset, out RectangleD viewbox, out string errorMsg)
		{
			errorMsg = null;
			viewbox = RectangleD.Empty;
			FileStream fs = null;
			try
			{
				fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
				BinaryReader br = new BinaryReader(fs, Encoding.Unicode);
				if(br.ReadInt32() != LVDef.SIGN_LVFILE)
				{
					errorMsg = "不是lvf地图文件：" + filename;
					return false;
				}
				int version = br.ReadInt32();

				int sign;
				while((sign = br.ReadInt32()) != LVDef.SIGN_END)
				{
					switch(sign)
					{
						case LVDef.SIGN_VIEWBOX:
							viewbox = new RectangleD(br.ReadDouble(), br.ReadDouble(), br.ReadDouble(), br.ReadDouble());
							break;
						case LVDef.SIGN_METALIB:
						{
							//每个记录的类型标签由读取者取出
							br.ReadInt32();
							MetaLib metalib = new MetaLib();
							if(!metalib.Deserialize(br, version, out errorMsg) || errorMsg != null)
								return false;
							LineViewCtl.METALIB = metalib;
							break;
						}
						case LVDef.SIGN_LAYERSET:
							br.ReadInt32();
							layerset.Clear();
							if(!layerset.Deserialize(br, version, out errorMsg))
								return false;
							break;
						default:
							errorMsg = string.Format("未知的数据块标签：0x{0:X8}", sign);
							return false;
					}
				}
				return true;
			}
			catch(Exception e)
			{
				errorMsg = e.Message;
				return false;
			}
			finally
			{
				if(fs != null)
					fs.Close();
			}
		}
	}
}
