using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OSGeo.GDAL;
using Xunit;

namespace Eisei.Tests
{
	public class TrimAndResolutionTests
	{
		static IForm Active(MainForm main) { return (IForm)main.ActiveMdiChild; }

		/// <summary> The drawn rectangle (edge pixels included), then the same lat/lon area in another window. </summary>
		[Fact]
		public void CropsTheRectangleAndTheSameAreaInAnotherImage()
		{
			string dir = TestSupport.NewFolder();
			string a = TestSupport.WriteGeoTiff(Path.Combine(dir, "a.tif"), 200, 150, 3, DataType.GDT_Byte,
				(b, x, y) => b == 0 ? x : y, new double[] { 139.0, 0.001, 0, 36.0, 0, -0.001 }, TestSupport.LatLonWkt);
			string other = TestSupport.WriteGeoTiff(Path.Combine(dir, "b.tif"), 1000, 750, 3, DataType.GDT_UInt16,
				(b, x, y) => b == 0 ? x : y, new double[] { 138.9, 0.0004, 0, 36.1, 0, -0.0004 }, TestSupport.LatLonWkt);
			MainForm main = TestSupport.MainWindow();
			try
			{
				IForm formB = TestSupport.Open(main, other);
				IForm formA = TestSupport.Open(main, a);
				// As panel_MouseUp does after TrimDialog answers Yes on the rectangle (10,20)-(49,59).
				double latS, lonS, latE, lonE;
				formA.Image.MapInfo.GetLatLon(10, 20, out latS, out lonS);
				formA.Image.MapInfo.GetLatLon(49, 59, out latE, out lonE);
				formA.ExecTrim(10, 20, 49, 59);
				Image crop = Active(main).Image;
				Assert.Equal(new[] { 40, 40, 10, 20, 49, 59 }, new[] { crop.Width, crop.Height,
					crop.GetPixel(0, 0, 0), crop.GetPixel(1, 0, 0), crop.GetPixel(0, 39, 39), crop.GetPixel(1, 39, 39) });
				// Pixel centres (139.0105, 35.9795) and (139.0495, 35.9405) fall in pixels (276,301) and (373,398) of b.
				Assert.True(formB.ExecTrimSync(latS, lonS, latE, lonE, formA.Image.MapInfo.Unit, false));
				crop = Active(main).Image;
				Assert.Equal(new[] { 98, 98, 276, 301 }, new[] { crop.Width, crop.Height, crop.GetPixel(0, 0, 0), crop.GetPixel(1, 0, 0) });
			}
			finally { TestSupport.Close(main); }
		}

		/// <summary> 解像度の変更 by block means over typed AggrX x AggrY pixels, and by resampling to a typed pixel size. </summary>
		[Fact]
		public void ChangesResolutionByBlockMeansAndByResampling()
		{
			string dir = TestSupport.NewFolder();
			string a = TestSupport.WriteGeoTiff(Path.Combine(dir, "a.tif"), 40, 30, 1, DataType.GDT_Byte,
				(b, x, y) => x + y, new double[] { 139.0, 0.001, 0, 36.0, 0, -0.001 }, TestSupport.LatLonWkt);
			MainForm main = TestSupport.MainWindow();
			try
			{
				IForm form = TestSupport.Open(main, a);
				Image out1 = Resolution(main, form, d =>
				{
					TestSupport.Find<NumericUpDown>(d, "numericAggrX").Text = "2";
					TestSupport.Find<NumericUpDown>(d, "numericAggrY").Text = "3";
				});
				// Block (k, j) holds x = 2k, 2k+1 and y = 3j..3j+2: mean 2k + 3j + 1.5, stored as a byte.
				Assert.Equal(new[] { 20, 10, 1, 2 * 7 + 3 * 4 + 1 }, new[] { out1.Width, out1.Height, out1.GetPixel(0, 0, 0), out1.GetPixel(0, 7, 4) });
				Assert.Equal(0.003, out1.MapInfo.SpacingY, 9);
				Image out2 = Resolution(main, form, d =>
				{
					TestSupport.Find<RadioButton>(d, "radioButtonResolution").Checked = true;
					TestSupport.Find<TextBox>(d, "textBoxResX").Text = "0.003";
					TestSupport.Find<TextBox>(d, "textBoxResY").Text = "0.005";
					TestSupport.Find<ComboBox>(d, "comboBoxInterp").SelectedIndex = 0;
				});
				// 0.003 x 0.005 degrees keep the 0.040 x 0.030 extent in (int)(0.5 + 13.3) x (int)(0.5 + 6) pixels.
				// Nearest neighbour: output pixel (k, j) takes source pixel (3k+1, 5j+2).
				Assert.Equal(new[] { 13, 6, 3, 3 * 12 + 5 * 5 + 3 }, new[] { out2.Width, out2.Height, out2.GetPixel(0, 0, 0), out2.GetPixel(0, 12, 5) });
				Assert.Equal(0.005, out2.MapInfo.SpacingY, 9);
			}
			finally { TestSupport.Close(main); }
		}

		/// <summary> Runs 解像度の変更 on form with ResolutionDialog set by answer; the opened result. </summary>
		static Image Resolution(MainForm main, IForm form, Action<ResolutionDialog> answer)
		{
			Form[] before = main.MdiChildren;
			form.Activate();
			TestSupport.Answer<ResolutionDialog>(d => { answer(d); TestSupport.Press(d, "OK"); });
			TestSupport.Menu(main, "解像度の変更ToolStripMenuItem");
			return ((IForm)main.MdiChildren.Except(before).Single()).Image;
		}

		/// <summary> Phases average as angles, so 65000 and 500 (both near 0) give about 0, not their mean. </summary>
		[Fact]
		public void DownSamplesPhaseAsAngles()
		{
			string p = TestSupport.WriteGeoTiff(Path.Combine(TestSupport.NewFolder(), "phase.tif"), 4, 4, 1, DataType.GDT_UInt16,
				(b, x, y) => (x + y) % 2 == 0 ? 65000 : 500);
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image img = TestSupport.Open(main, p).Image;
				string output = Path.Combine(Path.GetDirectoryName(p), "out.tif");
				Assert.True(img.PixelAggregate(output, 2, 2, true));
				Image result = TestSupport.Open(main, output).Image;
				// (-536 + 500) / 2 = -18 counts, wrapped to 65518.
				Assert.Equal(2, result.Width);
				Assert.InRange(result.GetPixel(0, 1, 1), 65517, 65518);
			}
			finally { main.Close(); }
		}
	}
}
