/*
 * Checks the geometry of single shapes: ellipse bounds under rotation and resizing, and polygon
 * hit tests on a vertex row. It also covers bounds after a layer set is transformed and rotated,
 * clones made through a TransParams, and matrix invertibility.
 */
using System;
using LineViewLib;
using Xunit;

namespace LineView.Tests
{
	public class ShapeTests
	{
		/// <summary>
		/// Inclusive on all four sides, so a point on the box edge counts as inside.
		/// </summary>
		static bool Inside(RectangleD rc, double x, double y)
		{
			return rc.XMIN <= x && x <= rc.XMAX && rc.YMIN <= y && y <= rc.YMAX;
		}

		[Fact]
		public void Ellipse_TurnedPast90OrResizedKeepsItsOutline()
		{
			// The tip of the long axis, 10 from the centre at 120° and at -30°.
			CEllipse ellipse = new CEllipse(0, 0, 10, 5, 120, 0x010101, 0xFFFFFF);
			Assert.True(Inside(ellipse.GetBorderRectD(), 10 * Math.Cos(Math.PI * 2 / 3), 10 * Math.Sin(Math.PI * 2 / 3)));
			ellipse = new CEllipse(0, 0, 10, 5, -30, 0x010101, 0xFFFFFF);
			Assert.True(Inside(ellipse.GetBorderRectD(), 10 * Math.Cos(-Math.PI / 6), 10 * Math.Sin(-Math.PI / 6)));

			// A hit test builds the outline; widening the ellipse afterwards moves it.
			Assert.False(ellipse.BeCaptured(0, 0, 20 * Math.Cos(-Math.PI / 6), 20 * Math.Sin(-Math.PI / 6), 0, MapView.Default));
			ellipse.Width = 60;
			// The point 20 along the -30° axis lies beyond the 10-long axis, and it is captured
			// only once Width is raised to 60.
			Assert.True(ellipse.BeCaptured(0, 0, 20 * Math.Cos(-Math.PI / 6), 20 * Math.Sin(-Math.PI / 6), 0, MapView.Default));
		}

		[Fact]
		public void Polygon_PointLevelWithAVertexIsInsideOnlyBetweenItsEdges()
		{
			CPolygon diamond = new CPolygon(new double[] { 0, 5, 10, 0, 20, 5, 10, 10 }, 0x010101, 0xC6FFC6);

			// (10, 5) is level with the vertices (0, 5) and (20, 5) and lies between the edges;
			// (-5, 5) and (25, 5) on the same row lie outside them.
			Assert.True(diamond.BeCaptured(0, 0, 10, 5, 0, MapView.Default));
			Assert.False(diamond.BeCaptured(0, 0, -5, 5, 0, MapView.Default));
			Assert.False(diamond.BeCaptured(0, 0, 25, 5, 0, MapView.Default));
		}

		[Fact]
		public void Bounds_FollowTransformAndRotateThroughTheLayers()
		{
			CPolygon polygon = new CPolygon(new double[] { 0, 0, 10, 0, 10, 10 }, 0x010101, 0xC6FFC6);
			CPolyline polyline = new CPolyline(new double[] { 0, 0, 20, 0 }, 0x010101);
			CRect rect = new CRect(0, 0, 30, 10, 0, 0x010101, 0xD0D0D0);
			CLinkObject link = new CLinkObject(new CPolygon(new double[] { 0, 0, 5, 0, 5, 5 }, 0x010101, 0xC6FFC6), TransParams.Default);
			Layer layer = new Layer();
			layer.Add(polygon);
			layer.Add(polyline);
			layer.Add(rect);
			layer.Add(link);
			LayerSet set = new LayerSet();
			set.Add(layer);
			Assert.True(set.GetBorderRectD() == new RectangleD(0, 0, 30, 10));

			// Transform(100, 0, 1) shifts x by 100 at scale 1, and each checked member's box
			// follows, including the box of the link's template.
			set.Transform(100, 0, 1);
			Assert.True(set.GetBorderRectD() == new RectangleD(100, 0, 130, 10));
			Assert.True(polygon.GetBorderRectD() == new RectangleD(100, 0, 110, 10));
			Assert.True(polyline.GetBorderRectD() == new RectangleD(100, 0, 120, 0));
			Assert.True(link.GetBorderRectD() == new RectangleD(100, 0, 105, 5));

			// A quarter turn about the origin: the rectangle turns about its own centre (115, 5).
			set.Rotate(0, 0, 90);
			RectangleD all = set.GetBorderRectD();
			// The polygon corner (110, 10) turns to (-10, 110), giving XMIN -10; the rect's 30 by
			// 10 box becomes 10 by 30 and reaches y 130.
			Assert.Equal(-10, all.XMIN, 9);
			Assert.Equal(130, all.YMAX, 9);
			RectangleD turned = rect.GetBorderRectD();
			Assert.Equal(10, turned.Width, 9);
			Assert.Equal(30, turned.Height, 9);
		}

		[Fact]
		public void Clones_TakeTheTransformsTurnAsTheTransformedDrawDoes()
		{
			TransParams tran = new TransParams(90, 2, 10, 0);

			// The centre (10, 5) turns to (-5, 10), doubles to (-10, 20) and moves to (0, 20).
			CRect rect = (CRect)new CRect(0, 0, 20, 10, 0, 0x010101, 0xD0D0D0).Clone(tran);
			Assert.Equal(90, rect.StartAngle);
			Assert.Equal(0, rect.CenterX, 9);
			Assert.Equal(20, rect.CenterY, 9);
			Assert.Equal(40, rect.Width, 9);
			Assert.Equal(20, rect.Height, 9);

			CText text = (CText)new CText("ab", 0, 0, 10, 10, System.Drawing.FontStyle.Regular, 0x010101, 30).Clone(tran);
			// The text's angle of 30 gains the transform's 90 to give 120, and its font size
			// doubles to 20 with the scale of 2.
			Assert.Equal(120, text.StartAngle);
			Assert.Equal(20, text.FONT_SIZE);
		}

		[Fact]
		public void Matrix_InvertibleByItsDeterminant()
		{
			// The determinant 0*0 - 1*(-1) = 1 is non-zero, while 1*4 - 2*2 = 0 makes the second
			// matrix singular.
			Assert.True(new Matrix(0, 1, -1, 0, 5, 5).IsInvertible);
			Assert.False(new Matrix(1, 2, 2, 4, 0, 0).IsInvertible);
		}
	}
}
