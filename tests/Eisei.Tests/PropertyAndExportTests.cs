using System.IO;
using OSGeo.GDAL;
using Xunit;

namespace Eisei.Tests
{
	/// <summary>
	/// What the property, thumbnail and Google Earth dialogs hand on to: WXtoImg import (J09),
	/// file properties (J15), physical-quantity edit (J22), Google Earth export (J48), statistics (J60).
	/// </summary>
	public class PropertyAndExportTests
	{
		/// <summary> 200 x 150 bytes at 139E 36N, 0.001 degree pixels: x in the top half, 255 - x below. </summary>
		static Image OpenGradient(MainForm main, string dir)
		{
			return TestSupport.Open(main, TestSupport.WriteGeoTiff(Path.Combine(dir, "grad.tif"), 200, 150, 1, DataType.GDT_Byte,
				(b, x, y) => y < 75 ? x : 255 - x, new double[] { 139.0, 0.001, 0, 36.0, 0, -0.001 }, TestSupport.LatLonWkt)).Image;
		}

		[Fact]
		public void WxToImgBoundsGeoreferenceTheImageAndShowInItsProperties()
		{
			string file = TestSupport.WriteGeoTiff(Path.Combine(TestSupport.NewFolder(), "wx.tif"), 700, 550, 3, DataType.GDT_Byte, (b, x, y) => x % 256);
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, file).Image;
				Assert.Null(image.MapInfo);
				// As the import handler does after OK, with west 100, east 170, north 60, south 5 typed.
				float west = 100, east = 170, north = 60, south = 5;
				image.MapInfo = new InfoMap(InfoMap.ProjectionBasicLatLon.ToWktString(),
					InfoMap.createGeoTransform(west, north, (east - west) / image.Width, (north - south) / image.Height, 0.0, false));
				double lat, lon;
				Assert.True(image.MapInfo.GetLatLon(699, 549, out lat, out lon));
				Assert.Equal(5.05, lat, 4);
				Assert.Equal(169.95, lon, 4);
				Assert.Contains("画像の座標:\r\nX = 100, Y = 60", image.GetInformation());
			}
			finally { main.Close(); }
		}

		[Fact]
		public void EditedPhysicalQuantityIsTheShownValue()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = OpenGradient(main, TestSupport.NewFolder());
				// The property grid writes the edited entry back into the array, as here.
				image.FileInfo.物理量の設定[0] = new InfoFile.物理量情報("温度", "℃", InfoFile.FormulaType.線形, 0.5f, -10f);
				string value;
				image.GetValueString(101, 20, true, out value);
				Assert.Equal("温度 40.50℃", value);
			}
			finally { main.Close(); }
		}

		[Fact]
		public void StatisticsGiveMeanDeviationAndHistogram()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				string stat = OpenGradient(main, TestSupport.NewFolder()).Statistics(0, true, true);
				Assert.Contains("physical value enabled:False\r\navr:127.5\r\n", stat);
				Assert.Equal(64.166, double.Parse(stat.Split('\n')[3].Substring(4)), 2);
				Assert.Contains("\r\n#0 75\r\n", stat);
				Assert.Contains("\r\n#100 150\r\n", stat);
			}
			finally { main.Close(); }
		}

		[Fact]
		public void KmlExportWritesOverlayBoundsAndTiles()
		{
			string dir = TestSupport.NewFolder();
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = OpenGradient(main, dir);
				// As the export handler does: the image as shown goes to a working file, then MakeKml.
				string work = Path.Combine(dir, "work.tif"), plain = Path.Combine(dir, "plain.kml"), detail = Path.Combine(dir, "detail.kml");
				image.SaveImage(work, 0, true);
				Assert.True(ExportKml.MakeKml(plain, work, "grad", "[EISEI] grad", true, true, 1));
				Assert.True(ExportKml.MakeKml(detail, work, "題名", "説明", false, true, 0));

				string kml = File.ReadAllText(detail);
				Assert.Contains("<name>題名</name>", kml);
				Assert.Contains("<description>説明</description>", kml);
				Assert.Contains("<href>detail.kml00.jpg</href>", kml);
				Assert.Contains("<north>36</north>\n     <south>35.85</south>\n     <east>139.2</east>\n     <west>139</west>", kml);
				// A PNG tile gets an alpha band that hides value 0; a JPEG tile has none.
				using (var png = new System.Drawing.Bitmap(plain + "00.png"))
				{
					Assert.Equal(200, png.Width);
					Assert.Equal(0, png.GetPixel(0, 10).A);
					Assert.Equal(System.Drawing.Color.FromArgb(255, 100, 100, 100), png.GetPixel(100, 20));
				}
				Dataset jpeg = Gdal.Open(detail + "00.jpg", Access.GA_ReadOnly);
				Assert.Equal(1, jpeg.RasterCount);
				jpeg.Dispose();
			}
			finally { main.Close(); }
		}
	}
}
