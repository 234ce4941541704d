using OSGeo.GDAL;
using Xunit;

namespace Eisei.Tests
{
	public class StartTests
	{
		[Fact]
		public void OpensAGeoTiffInAnImageWindow()
		{
			string file = TestSupport.WriteGeoTiff(System.IO.Path.Combine(TestSupport.NewFolder(), "三バンド.tif"), 40, 30, 3, DataType.GDT_Byte,
				(b, x, y) => b * 50 + x + y, new double[] { 139.0, 0.001, 0, 36.0, 0, -0.001 }, TestSupport.LatLonWkt);
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, file).Image;
				Assert.Equal(3, image.Channel);
				Assert.Equal(40, image.Width);
				Assert.Equal(30, image.Height);
				Assert.Equal(2 * 50 + 7 + 5, image.GetPixel(2, 7, 5));
				Assert.NotNull(image.MapInfo);
			}
			finally { main.Close(); }
		}
	}
}
