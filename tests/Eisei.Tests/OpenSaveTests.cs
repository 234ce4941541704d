/*
 * Tests that build small input files byte by byte in a fresh folder, open them through the main
 * window or straight into an Image, and then check pixel values, physical-quantity conversion and
 * georeferencing. Some tests also save the image and load it again, to show that edits and the
 * chosen format survive the round trip. The last test fills the holes of one DEM from another
 * before saving. Each expected number is worked out from the formula that generated the input.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using OSGeo.GDAL;
using Xunit;

namespace Eisei.Tests
{
	/// <summary> Opening files of each reader, saving and reopening them, and DEM hole filling. </summary>
	public class OpenSaveTests
	{
		/// <summary>
		/// Overwrites bytes in place, starting at offset, with the ASCII text, so fixed-width
		/// header fields can be filled inside a blank buffer.
		/// </summary>
		static void Put(byte[] b, int offset, string text) { Encoding.ASCII.GetBytes(text).CopyTo(b, offset); }

		[Fact]
		public void OpensAnAlosCeosImageWithItsLeaderFile()
		{
			// AVNIR-2 band 2, 20 x 10 pixels, 2-byte line prefix, UTM zone 54 north, 10 m pixels
			string dir = TestSupport.NewFolder(), name = "ALAV2A012345678-O1B2R_U";
			// 720 header bytes, then 10 rows of 22 bytes each: a 2-byte line prefix plus 20
			// one-byte pixels.
			var img = new byte[720 + 22 * 10];
			img[10] = 0x02; img[11] = 0xD0;
			Put(img, 48, "AL AV2"); Put(img, 63, "2"); Put(img, 180, "    10    22"); Put(img, 224, "   1"); Put(img, 280, "   2      20");
			// Pixel i sits at row i / 20 and column i % 20, just after its row's prefix, and holds
			// column + row.
			for (int i = 0; i < 200; i++) img[720 + 22 * (i / 20) + 2 + i % 20] = (byte)(i % 20 + i / 20);
			// Starting from spaces means that any field left unset reads as blank text, not as
			// zero bytes.
			var led = Encoding.ASCII.GetBytes(new string(' ', 17000));
			Put(led, 9452, "   0          54"); Put(led, 16758, " 0.58800  1.5000");
			double[] utm = { 100, 0, 0, -100, 10000.5, 400000.5 };
			// Each double is written with its bytes reversed, which gives big-endian order on a
			// little-endian host.
			for (int i = 0; i < 6; i++) { byte[] d = BitConverter.GetBytes(utm[i]); Array.Reverse(d); d.CopyTo(led, 11276 + 8 * i); }
			File.WriteAllBytes(Path.Combine(dir, "IMG-02-" + name), img);
			File.WriteAllBytes(Path.Combine(dir, "LED-" + name), led);
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, Path.Combine(dir, "IMG-02-" + name)).Image;
				Assert.Equal("だいちAVNIR-2 バンド2 2006/04/18", image.FileInfo.FileDescription);
				// Column 5 of row 7 holds 5 + 7 = 12.
				Assert.Equal(12, image.GetPixel(0, 5, 7));
				// The leader text supplies gain 0.588 and offset 1.5, so DN 12 gives 8.556,
				// checked to 3 decimal places.
				Assert.Equal(0.588f * 12 + 1.5f, image.FileInfo.GetPhysicalQuantFromDN(0, 12), 3);
				// North-up transform with origin (400000, 4000000) and 10 by -10 m pixels; the
				// negative step means rows run southward.
				Assert.Equal(new double[] { 400000, 10, 0, 4000000, 0, -10 }, image.MapInfo.GeoTransform);
			}
			finally { main.Close(); }
		}

		[Fact]
		public void ImportsASigmaSarImageWithItsFactorFile()
		{
			// A geocoded 16-bit image is told by its size (8 x 6 x 2 bytes) from the facter_m.dat sizes.
			string dir = TestSupport.NewFolder();
			var f = Encoding.ASCII.GetBytes(new string(' ', 34000));
			// Right-aligns each number in a 24-character field, so concatenated calls fill
			// adjacent fields.
			Func<double, string> v = x => x.ToString().PadLeft(24);
			Put(f, 1200, v(10) + v(9)); Put(f, 7128, v(8) + v(6)); Put(f, 33096, v(7) + v(5) + v(400) + v(14000) + v(0.01));
			Put(f, 25440, v(0)); Put(f, 6192, v(54)); Put(f, 9048, v(-50));
			File.WriteAllBytes(Path.Combine(dir, "facter_m.dat"), f);
			var img = new byte[96];
			// 48 samples of 2 bytes each, an 8 by 6 image whose sample i holds 1000 + i.
			for (int i = 0; i < 48; i++) BitConverter.GetBytes((ushort)(1000 + i)).CopyTo(img, 2 * i);
			File.WriteAllBytes(Path.Combine(dir, "sar_Q16.dat_HH"), img);
			MainForm main = TestSupport.MainWindow();
			try
			{
				// The reader is named outright instead of being chosen from the file.
				Assert.True(main.OpenSingleFile_core(Path.Combine(dir, "sar_Q16.dat_HH"), false, Image.ChannelLoadHandler.Engine.SigmaSar));
				Image image = ((IForm)main.ActiveMdiChild).Image;
				Assert.Equal("Sigma-SAR 16bit amplitude", image.FileInfo.FileDescription);
				// The data is row-major with width 8, so column 5 of row 3 is sample 29, value
				// 1029.
				Assert.Equal(1000 + 3 * 8 + 5, image.GetPixel(0, 5, 3));
				// 20·log10(1029) − 50 is about 10.25.
				Assert.Equal(20 * Math.Log10(1029) - 50, image.FileInfo.GetPhysicalQuantFromDN(0, 1029), 3);
				Assert.Equal(new double[] { 400000, 10, 0, 4000000, 0, -10 }, image.MapInfo.GeoTransform);
			}
			finally { main.Close(); }
		}

		[Fact]
		public void SavedEiseiGeoTiffBringsBackItsEdits()
		{
			string dir = TestSupport.NewFolder(), saved = Path.Combine(dir, "saved.tif");
			string file = TestSupport.WriteGeoTiff(Path.Combine(dir, "a.tif"), 20, 10, 3, DataType.GDT_Byte, (b, x, y) => b * 50 + x + y);
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, file).Image;
				image.FileInfo.SetBandDescription(0, "編集済み");
				image.FileInfo.SetPhysicalQuant(2, new InfoFile.物理量情報("温度", "℃", InfoFile.FormulaType.線形, 0.5f, -20f));
				image.Enhance.SetValue(1, 10, 200);
				image.Marks.Add(new MarkPoint("目印", Color.Red, 3, 4));
				Assert.True(image.SaveImage(saved, 1, false));

				Image back = TestSupport.Open(main, saved).Image;
				Assert.Equal("編集済み", back.FileInfo.各バンドの説明[0]);
				Assert.Equal("a.tif", back.FileInfo.元データ[1]);
				// Band 2 was given gain 0.5 and offset −20, so DN 100 gives 0.5 × 100 − 20 = 30.
				Assert.Equal(30f, back.FileInfo.GetPhysicalQuantFromDN(2, 100));
				// Only band 2 was given a physical quantity, so band 1 must come back without one.
				Assert.False(back.FileInfo.QuantEnabled(1));
				Assert.Equal(new[] { 10, 200 }, new[] { back.Enhance.Low[1], back.Enhance.High[1] });
				Assert.Equal(3, back.Marks[0].X[0]);
				// Band 2 at x 7, y 5 is 2 × 50 + 7 + 5 = 112.
				Assert.Equal(100 + 7 + 5, back.GetPixel(2, 7, 5));
			}
			finally { main.Close(); }
		}

		[Fact]
		public void SavesAsGeoTiffJpegPngAndBmpAsDisplayed()
		{
			string dir = TestSupport.NewFolder();
			string file = TestSupport.WriteGeoTiff(Path.Combine(dir, "a.tif"), 40, 30, 3, DataType.GDT_Byte, (b, x, y) => b * 50 + 2 * x + y);
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, file).Image;
				// Stretching band 0 over 0..100 and reloading the LUT makes the displayed values
				// differ from the raw DNs.
				image.Enhance.SetValue(0, 0, 100);
				image.Enhance.LoadLUT(image.ViewLUT);
				string[] names = { "o.tif", "o.jpg", "o.png", "o.bmp" };
				// Types 1 to 4 match the names array in order and the GTiff, JPEG, PNG and BMP
				// entries of FileDriverListSave.
				for (int type = 1; type <= 4; type++)
				{
					string path = Path.Combine(dir, names[type - 1]);
					Assert.True(image.SaveImage(path, type, true));
					var back = new Image();
					Assert.True(back.Load(path));
					Assert.Equal(3, back.Channel);
					for (int ch = 0; ch < 3; ch++)
						Assert.InRange(back.GetPixel(ch, 20, 10) - image.ViewLUT[ch, ch * 50 + 50], type == 2 ? -6 : 0, type == 2 ? 6 : 0);
					back.Dispose();
				}
				// A JPEG that cannot be written is reported and not taken as saved.
				string shown = Assert.Single(TestSupport.Messages(() => Assert.False(image.SaveImage(Path.Combine(dir, "gone", "o.jpg"), 2, true))));
				Assert.Contains("エラーS00", shown);
			}
			finally { main.Close(); }
		}

		/// <summary>
		/// The file name tells the product: a Landsat 7 collection file's high-gain thermal band,
		/// and a 100 m mosaic's forest classes, which its amplitude bands do not have.
		/// </summary>
		[Fact]
		public void FileNamesTellTheThermalGainAndTheMosaicLayer()
		{
			string dir = TestSupport.NewFolder();
			File.WriteAllText(Path.Combine(dir, "LE07_L1TP_108035_20200101_20200201_01_T1_MTL.txt"),
				"RADIANCE_MULT_BAND_6_VCID_1 = 0.067\nRADIANCE_ADD_BAND_6_VCID_1 = -0.07\nRADIANCE_MULT_BAND_6_VCID_2 = 0.037\nRADIANCE_ADD_BAND_6_VCID_2 = 3.16\n");
			MainForm main = TestSupport.MainWindow();
			try
			{
				// Every opened image has a single band of constant 1, so only its file name can
				// set the flags being checked.
				Func<string, Image> open = name => TestSupport.Open(main, TestSupport.WriteGeoTiff(Path.Combine(dir, name), 20, 10, 1, DataType.GDT_Byte, (b, x, y) => 1)).Image;
				Assert.True(open("LE07_L1TP_108035_20200101_20200201_01_T1_B6_VCID_2.TIF").FileInfo.IsEtmplusHiThermalOrg(0));
				Assert.True(open("MSC_N35E139_10_C_100m").Enhance.IsClassMode);
				Assert.False(open("MSC_N35E139_10_sl_HH_100m").Enhance.IsClassMode);
			}
			finally { main.Close(); }
		}

		[Fact]
		public void FillsTheHolesOfADemFromAnotherDem()
		{
			// As the debug menu's DEM hole filling: the source tile is named ASTGTM2_N<key>_dem.tif.
			string dir = TestSupport.NewFolder();
			// Columns 0 to 4 are holes marked −9999; the other columns hold 100 + x.
			string dem = TestSupport.WriteGeoTiff(Path.Combine(dir, "XN35E139.tif"), 20, 10, 1, DataType.GDT_Int16, (b, x, y) => x < 5 ? -9999 : 100 + x);
			string src = TestSupport.WriteGeoTiff(Path.Combine(dir, "ASTGTM2_N35E139_dem.tif"), 10, 5, 1, DataType.GDT_Int16, (b, x, y) => 500 + 10 * x + y);
			Image image1 = new Image(), image2 = new Image();
			// The && skips loading the source tile when the DEM fails to load.
			Assert.True(image1.Load(dem) && image2.Load(src));
			Assert.True(image2.FileInfo.IsElevation(0));
			image1.FillDEM_for3D(image2, -9999);
			Assert.True(image1.SaveImage(Path.Combine(dir, "3D_DM_N35E139.tif"), 1, false));
			image1.Dispose(); image2.Dispose();
			var filled = new Image();
			Assert.True(filled.Load(Path.Combine(dir, "3D_DM_N35E139.tif")));
			// The hole at x 3, y 7 gets 513, which is the source formula at source x 1, y 3.
			Assert.Equal(500 + 10 * 1 + 3, filled.GetPixel(0, 3, 7));
			// Column 12 was not a hole, so it keeps 100 + 12.
			Assert.Equal(100 + 12, filled.GetPixel(0, 12, 7));
			filled.Dispose();
		}
	}
}
