using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using OSGeo.GDAL;
using Xunit;

namespace Eisei.Tests
{
	/// <summary>
	/// Viewing, marks, printing and the georeference jobs, on lat/lon images of 0.001 degree pixels
	/// whose north-west corner is at 139E 36N.
	/// </summary>
	public class ViewAndMarkTests
	{
		static readonly double[] Grid = { 139.0, 0.001, 0, 36.0, 0, -0.001 };
		// The sphere the program measures on: the mean of the WGS 84 axes.
		const double R = (6378137.0 + 6356752.314245) / 2;

		static string Tiff(string name, int width, int height, int bands, Func<int, int, int, double> value, double[] grid)
		{
			return TestSupport.WriteGeoTiff(Path.Combine(TestSupport.NewFolder(), name), width, height, bands, DataType.GDT_Byte,
				value, grid, TestSupport.LatLonWkt);
		}

		static double Rad(double deg) { return deg * Math.PI / 180; }

		[Fact]
		public void MarksMeasureTheGroundAndFollowVertexEdits()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				InfoMap map = TestSupport.Open(main, Tiff("a.tif", 400, 300, 1, (b, x, y) => x, Grid)).Image.MapInfo;
				// A line 100 pixels down a meridian is 0.1 degree of latitude; so is a right-button drag.
				var line = new Mark(MarkType.Pass, "", Color.Yellow);
				line.AppendVertex(150, 100);
				line.AppendVertex(150, 200);
				Assert.Equal(R * Rad(0.1), map.GetLengthOfPass(line), 1);
				line.RemoveVertex(1);
				Assert.Equal(R * Rad(0.1), map.GetLengthOfPass(line, true, 150, 200), 1);
				// A 100 by 100 pixel square between the pixel centres 35.8995N and 35.7995N.
				var square = new Mark(MarkType.Polygon, "", Color.Magenta);
				foreach (var p in new[] { new Point(150, 100), new Point(250, 100), new Point(250, 200), new Point(150, 200) })
					square.AppendVertex(p.X, p.Y);
				double area = R * R * Rad(0.1) * (Math.Sin(Rad(35.8995)) - Math.Sin(Rad(35.7995)));
				Assert.InRange(map.GetAreaOfPolygon(square), area * 0.999, area * 1.001);
				square.RemoveVertex(3);
				Assert.InRange(map.GetAreaOfPolygon(square), area * 0.499, area * 0.501);
			}
			finally { main.Close(); }
		}

		[Fact]
		public void ZoomStepsThroughTheRatioList()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				IForm form = TestSupport.Open(main, Tiff("a.tif", 400, 300, 1, (b, x, y) => x, Grid));
				form.RatioChange(1.5f);
				Assert.Equal(2f, form.RatioChange(+1, true));
				Assert.Equal(1f, form.RatioChange(-1, true));
				Assert.Equal(10f, form.RatioChange(MainForm.ZoomRatioList.Length - 1, false));
				Assert.Equal(10f, form.RatioChange(+1, true));
			}
			finally { main.Close(); }
		}

		[Fact]
		public void StatusBarShowsThePixelCentreInBothFormats()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, Tiff("a.tif", 400, 300, 1, (b, x, y) => (x + y) / 3, Grid)).Image;
				string lon, lat, value;
				image.GetLocationString(200, 146, out lon, out lat, false);
				Assert.Equal("北緯35.853500 東経139.200500", lat + " " + lon);
				image.GetLocationString(200, 146, out lon, out lat, true);
				Assert.Equal("北緯35˚51'12.60\" 東経139˚12'01.80\"", lat + " " + lon);
				image.GetValueString(200, 146, true, out value);
				Assert.Contains("115", value);
			}
			finally { main.Close(); }
		}

		[Fact]
		public void SynchronisedWindowFollowsTheCentreAndGroundScale()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				IForm fine = TestSupport.Open(main, Tiff("fine.tif", 400, 300, 1, (b, x, y) => x, Grid));
				IForm coarse = TestSupport.Open(main, Tiff("coarse.tif", 200, 150, 1, (b, x, y) => x, new[] { 139.0, 0.002, 0, 36.0, 0, -0.002 }));
				fine.Activate();
				fine.RatioChange(2f);
				main.ModeViewSynchronize = true;
				main.Synchronize();
				Assert.Equal(4.0, coarse.Ratio, 3);
				double lat1, lon1, lat2, lon2;
				fine.getCenterLatLon(out lat1, out lon1);
				coarse.getCenterLatLon(out lat2, out lon2);
				Assert.InRange(lat2 - lat1, -0.002, 0.002);
				Assert.InRange(lon2 - lon1, -0.002, 0.002);
			}
			finally { main.Close(); }
		}

		[Fact]
		public void MosaicCoversBothTilesWhicheverComesFirst()
		{
			string west = Tiff("west.tif", 200, 150, 1, (b, x, y) => 60 + x % 20, Grid);
			string east = Tiff("east.tif", 200, 150, 1, (b, x, y) => 180 + y % 20, new[] { 139.2, 0.001, 0, 36.0, 0, -0.001 });
			InfoMap map;
			int width, height;
			Assert.True(Image.MakeMosaicParameter(new[] { east, west }, out map, out width, out height));
			Assert.Equal(new[] { 400, 150 }, new[] { width, height });
			Assert.Equal(139.0, map.GeoTransform[0], 9);
			string output = Path.Combine(TestSupport.NewFolder(), "mosaic.tif");
			Assert.True(Image.ExeMosaic(new[] { east, west }, output, map, width, height, 0));
			var mosaic = new Image();
			Assert.True(mosaic.Load(output));
			Assert.Equal(new[] { 60, 79, 183, 193 }, new[] { mosaic.GetPixel(0, 0, 0), mosaic.GetPixel(0, 199, 3), mosaic.GetPixel(0, 200, 3), mosaic.GetPixel(0, 250, 33) });
			mosaic.Dispose();
		}

		[Fact]
		public void ReprojectToUtmKeepsTheValueAtEachPlace()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, Tiff("a.tif", 400, 300, 1, (b, x, y) => x / 40 * 20 + y / 60, Grid)).Image;
				string utm = new InfoMap.ProjectionParameter { Coordinate = InfoMap.Coordinate.utm, Datum = InfoMap.Datum.wgs84, Zone = 54 }.ToWktString();
				int width, height;
				var target = new InfoMap(utm, image.MapInfo, image.Width, image.Height, out width, out height);
				string output = Path.Combine(TestSupport.NewFolder(), "utm.tif");
				Assert.True(image.Reproject(output, target, width, height, 0));
				var result = new Image();
				Assert.True(result.Load(output));
				Assert.Equal("meter", result.MapInfo.Unit);
				foreach (var p in new[] { new Point(20, 30), new Point(220, 150), new Point(380, 270) })
				{
					double lat, lon;
					int x, y;
					image.MapInfo.GetLatLon(p.X, p.Y, out lat, out lon);
					result.MapInfo.GetXY(lat, lon, out x, out y);
					Assert.Equal(image.GetPixel(0, p.X, p.Y), result.GetPixel(0, x, y));
				}
				result.Dispose();
			}
			finally { main.Close(); }
		}

		[Fact]
		public void PrintFitsTheImageIntoTheMargins()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				// 400 x 300 into 650 x 900 margins: the width limits, so the image prints 650 x 487.
				TestSupport.Open(main, Tiff("a.tif", 400, 300, 3, (b, x, y) => x < 200 ? 0 : 255, Grid));
				var page = new Bitmap(850, 1100);
				using (Graphics g = Graphics.FromImage(page))
				{
					g.Clear(Color.Blue);
					var e = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
					typeof(MainForm).GetMethod("pd_PrintPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, e });
					Assert.False(e.HasMorePages);
				}
				Assert.Equal(Color.Black.ToArgb(), page.GetPixel(105, 580).ToArgb());
				Assert.Equal(Color.White.ToArgb(), page.GetPixel(745, 580).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(745, 592).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(95, 300).ToArgb());
			}
			finally { main.Close(); }
		}
	}
}
