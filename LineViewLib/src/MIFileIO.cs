/*
 * Reads and writes MapInfo MIF text. LoadFile replaces the layer set with one layer and fills it
 * line by line, dispatching on each line's first word: PLINE, LINE, POINT, REGION and RECTANGLE
 * build objects, COLUMNS skips its definitions, and all other lines are ignored. SaveFile writes a
 * fixed header, then walks the layer set recursively, flattening nested layer sets, complex
 * objects and devices into lines, polylines and regions.
 */
using System;
using System.IO;
using System.Text;

namespace LineViewLib
{
	/// <summary>
	/// MIFileIO - MapInfo的空间数据交换格式文件输入输出操作类.
	/// <para>支持.mif格式的地图文件的存取.Read And Save .mif File.</para>
	/// </summary>
	public abstract class MIFileIO
	{
		/// <summary>
		/// 从.mifile中读入所有支持的几何图形.
		/// </summary>
		public static bool LoadFile(string filename, LayerSet layerset, out RectangleD viewbox, out string errorMsg)
		{
			// Clears the layer set and loads everything into one new layer named after the file.
			// Any exception returns false with its message, but objects parsed before the failure
			// stay in the layer. A file that cannot be opened leaves the layer set as it was.
			errorMsg=null;
			viewbox = RectangleD.Empty;
			StreamReader sr;
			try
			{
				// Encoding.Default is used unless a byte order mark in the file selects another
				// encoding.
				sr = new StreamReader(filename, Encoding.Default, true);
			}
			catch(Exception e)
			{
				errorMsg = e.Message;
				return false;
			}
			// The layer set is cleared only after the file has opened.
			layerset.Clear();
			Layer lyr = new Layer();
			layerset.Add(lyr);
			lyr.Name = Path.GetFileNameWithoutExtension(filename);
			string line;
			// Tokens are split on single spaces only. Repeated spaces give empty tokens, and
			// converting an empty token throws into the catch.
			char[] chars = new char[]{' '};
			string[] strs;
			int n1, i, j, numOfPoints, numOfComObjs;
			try
			{
				while((line = sr.ReadLine())!=null)
				{
					if(line.Length == 0) continue;
					strs = line.Split(chars);
					n1 = strs.Length;
					// Upper-casing makes keywords case-insensitive.
					switch(strs[0].ToUpper())
					{
						case "COLUMNS":
							// The last token is the column count, and that many following
							// definition lines are skipped; the Columns 0 written by SaveFile
							// skips none.
							numOfPoints = Convert.ToInt32(strs[n1-1]);
							for(i=0;i<numOfPoints;i++)
								line = sr.ReadLine();
							break;
						case "PLINE":   //处理Pline
							// Each following line holds x and y, stored flat: point j goes to
							// Points[2j] and Points[2j+1], so point 3 fills indices 6 and 7.
							numOfPoints = Convert.ToInt32(strs[n1-1]);
							CPolyline polyline = new CPolyline(numOfPoints);
							lyr.Add(polyline);
							for(j=0;j<numOfPoints;j++)
							{
								// If the file ends early, ReadLine returns null and Split throws
								// into the catch.
								strs = sr.ReadLine().Split(chars);
								polyline.Points[2*j] = Convert.ToDouble(strs[0]);
								polyline.Points[2*j+1] = Convert.ToDouble(strs[1]);
							}
							break;
						case "LINE":    //处理 LINE 
							CLine line_=new CLine();
							lyr.Add(line_);
							line_.X1 = Convert.ToDouble(strs[1]);
							line_.Y1 = Convert.ToDouble(strs[2]);
							line_.X2 = Convert.ToDouble(strs[3]);
							line_.Y2 = Convert.ToDouble(strs[4]);
							break;
						case "POINT":
							CCircle ptObj = new CCircle();
							lyr.Add(ptObj);
							ptObj.X = Convert.ToDouble(strs[1]);
							ptObj.Y = Convert.ToDouble(strs[2]);
							// Points become circles of radius 2.
							ptObj.R = 2;
							break;
						case "REGION":
							CComplexObject comObj = new CComplexObject();
							lyr.Add(comObj);
							// The last token is the ring count. Each ring starts with a line
							// holding its point count, followed by its x y lines, and all rings go
							// into one complex object. Values pass through float precision.
							numOfComObjs = Convert.ToInt32(strs[n1-1]);
							for(int m=0;m<numOfComObjs;m++)
							{
								numOfPoints = Convert.ToInt32(sr.ReadLine());
								CPolygon glypObj = new CPolygon(numOfPoints);
								comObj.Add(glypObj);
								for(j=0;j<numOfPoints;j++)
								{
									strs = sr.ReadLine().Split(chars);
									glypObj.Points[2*j] = Convert.ToSingle(strs[0]);
									glypObj.Points[2*j+1] = Convert.ToSingle(strs[1]);
								}
							}  
							break;
						case "RECTANGLE":
							CRect rectObj = new CRect();
							lyr.Add(rectObj);
							// Rectangle corners come on the two following lines, not on the
							// keyword line.
							strs = sr.ReadLine().Split(chars);
							rectObj.X1 = Convert.ToSingle(strs[0]);
							rectObj.Y1 = Convert.ToSingle(strs[1]);
							strs = sr.ReadLine().Split(chars);
							rectObj.X2 = Convert.ToSingle(strs[0]);
							rectObj.Y2 = Convert.ToSingle(strs[1]);
							break;
					}

				}
			}
			catch(Exception e)
			{
				// Objects added before the failure stay in the layer.
				sr.Close();
				errorMsg = e.Message;
				return false;
			}
			sr.Close();
			return true;
		}
		
		/// <summary>
		/// 保存.mifile
		/// </summary>
		public static void SaveFile(string filename, LayerSet layerset, RectangleD viewbox)
		{
			StreamWriter sw = new StreamWriter(filename, false, Encoding.Default);
			try
			{
				// The view box is not written; the header is fixed.
				sw.WriteLine(@"Version 300");
				sw.WriteLine(@"Charset ""WindowsCyrillic""");
				sw.WriteLine(@"Delimiter "",""");
				sw.WriteLine(@"CoordSys Earth Projection 1, 0");
				// The objects follow an empty column list and the Data line, as the format asks.
				sw.WriteLine(@"Columns 0");
				sw.WriteLine(@"Data");
				SaveLayerSet(sw, layerset);
			}
			finally
			{
				sw.Close();
			}
		}
		private static void SaveLayerSet(StreamWriter sw, LayerSet layerset)
		{
			// Nested layer sets are walked depth first, so all objects come out in order with no
			// layer boundaries.
			for(int i=0; i<layerset.Count; i++)
			{
				ILayer lyr = layerset[i];
				if(layerset[i] is Layer) SaveMapObjectCollection(sw, ((Layer)lyr).MapObjects);
				else if(layerset[i] is LayerSet) SaveLayerSet(sw, (LayerSet)lyr);
			}
		}
		private static void SaveMapObjectCollection(StreamWriter sw, MapObjectCollection objs)
		{
			for(int i=0; i<objs.Count; i++)
				SaveMapObject(sw, objs[i]);
		}
		private static void SaveMapObject(StreamWriter sw, MapObject obj)
		{
			CLine lObj;
			// Object types with no case here write nothing.
			switch(obj.MAPOBJECT_TYPE)
			{
				case MapObjectType.Line:       //写入LineObj
					lObj = (CLine)obj;
					// Matches the single-line form that LoadFile reads for LINE.
					sw.WriteLine("LINE {0} {1} {2} {3}",
						lObj.X1,
						lObj.Y1,
						lObj.X2,
						lObj.Y2);
					break;
				case MapObjectType.Polyline:   //写入PolylineObj
					CPolyline polylineObj = (CPolyline)obj;
					sw.WriteLine("PLINE {0}", polylineObj.NumberOfPoints);
					for(int j=0;j<polylineObj.NumberOfPoints;j++)
						sw.WriteLine("{0} {1}", polylineObj.Points[2*j], polylineObj.Points[2*j+1]);
					break;
				case MapObjectType.Polygon:
					CPolygon glyphObj = (CPolygon)obj;
					// A polygon is written as a one-ring REGION, which LoadFile reads back as a
					// complex object holding that polygon.
					sw.WriteLine("REGION 1");
					sw.WriteLine("{0}", glyphObj.NumberOfPoints);
					for(int j=0;j<glyphObj.NumberOfPoints;j++)
						sw.WriteLine("{0} {1}", glyphObj.Points[2*j], glyphObj.Points[2*j+1]);
					break;

				// Complex objects and devices are written as their members, so grouping is lost. A
				// k-ring REGION read by LoadFile is saved back as k separate one-ring regions.
				case MapObjectType.ComplexObj :	//处理图元练表  
					CComplexObject complexObj = (CComplexObject)obj;
					SaveMapObjectCollection(sw, complexObj.MapObjects);
					break;
				case MapObjectType.ComplexDev:
					CComplexDev complexDev = (CComplexDev)obj;
					SaveMapObjectCollection(sw, complexDev.MapObjects);
					break;
				case MapObjectType.SimpleDev:
					CSimpleDev simpleDev = (CSimpleDev)obj;
					SaveMapObject(sw, simpleDev.MAPOBJECT);
					break;
			}
		}
	}
}
