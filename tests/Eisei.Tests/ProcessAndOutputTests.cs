using System;
using System.IO;
using System.Runtime.InteropServices;
using OSGeo.GDAL;
using Xunit;

namespace Eisei.Tests
{
	/// <summary>
	/// Elevation analysis, band and image arithmetic, 3D output, colour-code
	/// test, filters, accuracy validation, catalog, relief and
	/// anaglyph tiles and classification smoothing, each called as its menu
	/// handler calls it or from its menu item.
	/// </summary>
	public class ProcessAndOutputTests
	{
		static readonly string Utm54 = new InfoMap.ProjectionParameter { Coordinate = InfoMap.Coordinate.utm, Datum = InfoMap.Datum.wgs84, Zone = 54 }.ToWktString();

		/// <summary> Runs a test with the main window and a new folder, and closes the window. </summary>
		static void Run(Action<MainForm, string> test)
		{
			MainForm main = TestSupport.MainWindow();
			try { test(main, TestSupport.NewFolder()); }
			finally { main.Close(); }
		}

		/// <summary> Writes and opens an image; geo: UTM zone 54 with 10 m pixels, else none. </summary>
		static Image Open(MainForm main, string path, int w, int h, int bands, DataType type, Func<int, int, int, double> v, bool geo = true)
		{
			return TestSupport.Open(main, TestSupport.WriteGeoTiff(path, w, h, bands, type, v,
				geo ? new double[] { 500000, 10, 0, 4000000, 0, -10 } : null, geo ? Utm54 : null)).Image;
		}

		static int Pixel(MainForm main, string path, int ch, int x, int y)
		{
			return TestSupport.Open(main, path).Image.GetPixel(ch, x, y);
		}

		[Fact]
		public void SlopeAspectAndShadeOfAValley()
		{
			Run((main, dir) =>
			{
				// Falls 10 m per 10 m pixel eastward up to x = 10, then rises as steeply.
				Image dem = Open(main, Path.Combine(dir, "dem.tif"), 20, 10, 1, DataType.GDT_Int16, (b, x, y) => 10 * Math.Abs(x - 10));
				string slope = Path.Combine(dir, "slope.tif"), aspect = Path.Combine(dir, "aspect.tif"), shade = Path.Combine(dir, "shade.tif");
				Assert.True(dem.Filter(slope, Image.FilterType.CalcSlope, 0, dem.MapInfo.CoarseSpacingInMeters));
				Assert.True(dem.Filter(aspect, Image.FilterType.CalcAspect, 0, dem.MapInfo.CoarseSpacingInMeters));
				Assert.True(dem.ToRelief(shade));
				Assert.Equal(32767, Pixel(main, slope, 0, 15, 5));      // 45 degrees
				Assert.Equal(16383, Pixel(main, aspect, 0, 5, 5));      // facing east
				Assert.Equal(49151, Pixel(main, aspect, 0, 15, 5));     // facing west
				// Same grey t on both sides: the east face goes to t + 0.6 (255 - t), the west to 0.4 t.
				Image s = TestSupport.Open(main, shade).Image;
				Assert.InRange(s.GetPixel(0, 15, 5) - s.GetPixel(0, 5, 5), 152, 154);
				// A byte DEM gets the same 16-bit slope, down to its last rows.
				Image dem8 = Open(main, Path.Combine(dir, "dem8.tif"), 400, 400, 1, DataType.GDT_Byte, (b, x, y) => 10 * Math.Abs(x % 20 - 10));
				string slope8 = Path.Combine(dir, "slope8.tif");
				Assert.True(dem8.Filter(slope8, Image.FilterType.CalcSlope, 0, dem8.MapInfo.CoarseSpacingInMeters));
				Assert.Equal(32767, Pixel(main, slope8, 0, 15, 395));
			});
		}

		[Fact]
		public void VegetationIndexOfBandsThreeAndOne()
		{
			Run((main, dir) =>
			{
				Image rgb = Open(main, Path.Combine(dir, "rgb.tif"), 20, 10, 3, DataType.GDT_Byte, (b, x, y) => b == 2 ? 140 : 20, false);
				string output = Path.Combine(dir, "ndvi.tif");
				// The dialog's defaults: formula (A-B)/(A+B) over 0 to 1; A = band 3, B = band 1 chosen.
				Assert.True(rgb.BandsCalculate(output, 2, 0, 2, 0, 1, true));
				Assert.Equal(192, Pixel(main, output, 0, 5, 5));        // 0.75 of 256
			});
		}

		[Fact]
		public void ChangeDetectionOfTwoImages()
		{
			Run((main, dir) =>
			{
				Image a = Open(main, Path.Combine(dir, "a.tif"), 20, 10, 1, DataType.GDT_Byte, (b, x, y) => 100);
				Image b2 = Open(main, Path.Combine(dir, "b.tif"), 20, 10, 1, DataType.GDT_Byte, (b, x, y) => x < 10 ? 70 : 100);
				string output = Path.Combine(dir, "change.tif");
				// The dialog's defaults: |A-B| over 0 to 100, window 3.
				Assert.True(Image.ImageCalculate(output, a, 0, b2, 0, null, 0, 1, null, 3, false, DataType.GDT_UInt16, 0, 100, true));
				Assert.Equal(19660, Pixel(main, output, 0, 4, 5));      // 30 of 100
				Assert.Equal(0, Pixel(main, output, 0, 15, 5));
			});
		}

		[Fact]
		public void VrmlHoldsTheHeightsAndAFlippedTexture()
		{
			Run((main, dir) =>
			{
				Image dem = Open(main, Path.Combine(dir, "dem.tif"), 4, 3, 1, DataType.GDT_Int16, (b, x, y) => 100 + x + 10 * y);
				string sat = TestSupport.WriteGeoTiff(Path.Combine(dir, "sat.tif"), 8, 6, 3, DataType.GDT_Byte, (b, x, y) => y < 3 ? 250 : 0);
				string wrl = Path.Combine(dir, "dem.wrl");
				// Numbers are written with a point whatever the culture.
				TestSupport.InCulture("de-DE", () => Assert.True(dem.OutputVrml(wrl, sat, true)));
				string text = File.ReadAllText(wrl);
				Assert.Contains("scale 0.25 0.5 0.25\r\ntranslation -5 0 -3.75\r\n", text);
				Assert.Contains("xDimension 4\r\nzDimension 3\r\nxSpacing 10\r\n", text);
				Assert.Contains("height [\r\n100\n,101\n,102\n,103\n,110", text);
				Assert.Contains("\n,123]\r\n", text);
				using (var tex = new System.Drawing.Bitmap(wrl + "_tex.jpg"))
					Assert.True(tex.Width == 8 && tex.GetPixel(4, 0).R < 50 && tex.GetPixel(4, 5).R > 200);
			});
		}

		[Fact]
		public void ColourCodingOfAmplitudeAndTwoIndices()
		{
			Run((main, dir) =>
			{
				Image image = Open(main, Path.Combine(dir, "c.tif"), 20, 10, 3, DataType.GDT_UInt16, (b, x, y) => new[] { 13150, 12000 + 550 * x, 45000 }[b]);
				string output = Path.Combine(dir, "coded.tif");
				Assert.True(image.ColorCoding(output));
				Image coded = TestSupport.Open(main, output).Image;
				// Half amplitude; hue 30 at x = 0, hue 105 with saturation 0.75 at x = 10.
				Assert.Equal(new[] { 32767, 16383, 0 }, new[] { coded.GetPixel(0, 0, 5), coded.GetPixel(1, 0, 5), coded.GetPixel(2, 0, 5) });
				Assert.Equal(new[] { 14335, 32767, 8191 }, new[] { coded.GetPixel(0, 10, 5), coded.GetPixel(1, 10, 5), coded.GetPixel(2, 10, 5) });
			});
		}

		[Fact]
		public void StandardDeviationAndMaximumFiltersOfStripes()
		{
			Run((main, dir) =>
			{
				Image image = Open(main, Path.Combine(dir, "stripes.tif"), 20, 12, 1, DataType.GDT_Byte, (b, x, y) => x % 2 * 100);
				string std = Path.Combine(dir, "std.tif"), max = Path.Combine(dir, "max.tif");
				Assert.True(image.Filter(std, Image.FilterType.StandardDev, 5, 0));
				Assert.True(image.Filter(max, Image.FilterType.Maximum, 10, 0));
				Assert.Equal(48, Pixel(main, std, 0, 5, 5));            // 100 x sqrt(0.6 x 0.4)
				Assert.Equal(100, Pixel(main, max, 0, 10, 6));
			});
		}

		[Fact]
		public void PhaseFilterKeepsPhasesPastHalfATurn()
		{
			Run((main, dir) =>
			{
				Image image = Open(main, Path.Combine(dir, "phase.tif"), 10, 5, 1, DataType.GDT_Byte, (b, x, y) => 160);
				string output = Path.Combine(dir, "filtered.tif");
				Assert.True(image.Phase(output, 3, 0));
				Assert.InRange(Pixel(main, output, 0, 5, 2), 159, 160);
			});
		}

		[Fact]
		public void AccuracyValidationFindsAThresholdAndSavesItsClasses()
		{
			Run((main, dir) =>
			{
				Image truth = Open(main, Path.Combine(dir, "truth.tif"), 40, 30, 1, DataType.GDT_Byte, (b, x, y) => x < 20 ? 2 : 3);
				Image data = Open(main, Path.Combine(dir, "sar.tif"), 40, 30, 1, DataType.GDT_UInt16, (b, x, y) => x < 20 ? 500 : 5000);
				Assert.True(data.ThresholdingAndSmoothing(truth, 2, 3, 1000, 10000, 1000, false, 2, true));
				Assert.StartsWith("th,0,1,2,3,", File.ReadAllText(data.CurrentFile[0] + ".csv"));
				string[] saved = Directory.GetFiles(dir, "sar.tif*.tif");
				Assert.Single(saved);
				Assert.Equal(2, Pixel(main, saved[0], 0, 10, 15));
				Assert.Equal(3, Pixel(main, saved[0], 0, 30, 15));
				// Kappa still rising at the last threshold of the range: the search goes on past it and
				// saves the best threshold, 9510.
				Image late = Open(main, Path.Combine(dir, "late.tif"), 40, 30, 1, DataType.GDT_UInt16, (b, x, y) => x < 20 ? 9500 : 20000);
				Assert.True(late.ThresholdingAndSmoothing(truth, 2, 3, 1000, 10000, 1000, false, 2, true));
				Assert.Equal(new[] { late.CurrentFile[0] + "9510.tif" }, Directory.GetFiles(dir, "late.tif*.tif"));
			});
		}

		[Fact]
		public void AccuracyValidationWithAuxiliaryDataThresholdsEachStep()
		{
			Run((main, dir) =>
			{
				Func<string, DataType, Func<int, int, int, double>, Image> open = (name, type, v) => Open(main, Path.Combine(dir, name), 40, 30, 1, type, v);
				Image echo = open("echo.tif", DataType.GDT_Int16, (b, x, y) => x < 20 ? -10000 : 0);
				Image ad1 = open("ad1.tif", DataType.GDT_UInt16, (b, x, y) => 50);
				Image ad2 = open("ad2.tif", DataType.GDT_UInt16, (b, x, y) => 1500);
				Image water = open("water.tif", DataType.GDT_Byte, (b, x, y) => x < 20 ? 1 : 0);
				Image land = open("land.tif", DataType.GDT_Byte, (b, x, y) => x < 20 ? 0 : 1);
				Assert.True(echo.ThresholdingAndSmoothingWithAdditionalData(ad1, ad2, water, land, -8000, 1998, 100, 3000, 100, 2));
				string baseName = echo.CurrentFile[0] + "_-8000_1998";
				Assert.Equal(31, File.ReadAllLines(baseName + ".csv").Length);
				// Low echo is water; elsewhere water where ad1 < th < ad2.
				Assert.Equal(1, Pixel(main, baseName + "_2000.tif", 0, 10, 15));
				Assert.Equal(1, Pixel(main, baseName + "_1000.tif", 0, 30, 15));
				Assert.Equal(0, Pixel(main, baseName + "_2000.tif", 0, 30, 15));
			});
		}

		/// <summary>
		/// The catalog (debug menu) marks each listed place of a 30-pixels-a-degree world image,
		/// counted from longitude 360 westward and latitude 90 down, with 65535 / 1.6^level; a place
		/// off the image goes to its edge and an unreadable line is counted.
		/// </summary>
		[Fact]
		public void CatalogMarksEachPlaceByItsLevel()
		{
			Run((main, dir) =>
			{
				string catalog = Path.Combine(dir, "catalog.txt");
				File.WriteAllLines(catalog, new[] { "a|b|c|d|e|0|g|h|139.5|35.5", "a|b|c|d|e|2|g|h|10|-20", "a|b|c|d|e|1|g|h|0|90", "no|place" });
				TestSupport.AnswerFile(catalog);
				Assert.Equal(new[] { "ERRORCOUNT=1" }, TestSupport.Messages(() => TestSupport.Menu(main, "カタログToolStripMenuItem")));
				using (Dataset saved = Gdal.Open(Path.Combine(dir, "catalog_image.tif"), Access.GA_ReadOnly))
				{
					Assert.Equal(new[] { 10800, 5400 }, new[] { saved.RasterXSize, saved.RasterYSize });
					Func<int, int, int> at = (x, y) =>
					{
						var value = new ushort[1];
						GCHandle pin = GCHandle.Alloc(value, GCHandleType.Pinned);
						try { saved.GetRasterBand(1).ReadRaster(x, y, 1, 1, pin.AddrOfPinnedObject(), 1, 1, DataType.GDT_UInt16, 0, 0); }
						finally { pin.Free(); }
						return value[0];
					};
					Assert.Equal(new[] { 65535, 25599, 40959, 0 }, new[] { at(6615, 1635), at(10500, 3300), at(10799, 0), at(6616, 1635) });
				}
			});
		}

		[Fact]
		public void ReliefTileThenAnaglyphOfAPlateau()
		{
			Run((main, dir) =>
			{
				string demFile = TestSupport.WriteGeoTiff(Path.Combine(dir, "3D_DM_N35E139.tif"), 40, 20, 1, DataType.GDT_Int16, (b, x, y) => x >= 10 && x < 30 ? 1000 : 0);
				string lcFile = TestSupport.WriteGeoTiff(Path.Combine(dir, "LC_N35E139.tif"), 40, 20, 3, DataType.GDT_Byte, (b, x, y) => 100);
				string relief = Path.Combine(dir, "3D_RL_N35E139.tif"), right = Path.Combine(dir, "AN_N35E139R.tif");
				// As the relief and anaglyph handlers load and join the tiles, with no neighbours.
				Image dem = new Image(), land = new Image(), shaded = new Image();
				Assert.True(dem.Load(demFile, false) && land.Load(lcFile));
				Assert.True(land.ToRelief_for3D(relief, null, dem, null, 30, 60));
				Assert.True(shaded.Load(relief));
				Assert.True(Image.Anaglyph_for3D(Path.Combine(dir, "AN_N35E139L.tif"), right, null, dem, null, null, shaded, null, 0.0065f, 0f, false));
				Assert.Equal(new[] { 255, 0, 100 }, new[] { shaded.GetPixel(0, 9, 5), shaded.GetPixel(0, 30, 5), shaded.GetPixel(0, 20, 5) });
				// Seen from the right, the plateau's lit west edge moves 6.5 pixels west.
				Assert.Equal(255, Pixel(main, right, 0, 4, 5));
				dem.Dispose(); land.Dispose(); shaded.Dispose();
			});
		}

		[Fact]
		public void ClassSmoothingClearsMixedPixels()
		{
			Run((main, dir) =>
			{
				Image map = Open(main, Path.Combine(dir, "classes.tif"), 20, 10, 1, DataType.GDT_Byte, (b, x, y) => x == 5 && y == 5 ? 3 : x < 10 ? 1 : 2);
				string output = Path.Combine(dir, "smooth.tif");
				Assert.True(map.ClassDemixel(output));
				Image smooth = TestSupport.Open(main, output).Image;
				Assert.Equal(new[] { 1, 0, 0, 0, 0, 2 }, new[] { smooth.GetPixel(0, 2, 2), smooth.GetPixel(0, 5, 5), smooth.GetPixel(0, 6, 6),
					smooth.GetPixel(0, 9, 5), smooth.GetPixel(0, 10, 5), smooth.GetPixel(0, 15, 5) });
			});
		}
	}
}
