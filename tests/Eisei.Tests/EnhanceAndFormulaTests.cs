using System;
using System.Drawing;
using System.IO;
using OSGeo.GDAL;
using Xunit;

namespace Eisei.Tests
{
	/// <summary>
	/// Colour/brightness (J17), level slice (J18) and the formula calculation (J44), through what
	/// IForm.Enhance, IForm.LevelSlice and the formula menu handler do with their dialogs' results.
	/// </summary>
	public class EnhanceAndFormulaTests
	{
		static string OneBand(string dir) =>
			TestSupport.WriteGeoTiff(Path.Combine(dir, "一バンド.tif"), 200, 150, 1, DataType.GDT_Byte, (b, x, y) => 40 + x * 160 / 199);

		[Fact]
		public void StretchAndPaletteComeBackAfterSaveAndReopen()
		{
			string dir = TestSupport.NewFolder();
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, OneBand(dir)).Image;
				image.Enhance.SetValue(0, 40, 200);
				image.Palette = new InfoPalette(InfoPalette.List[2]);
				string saved = Path.Combine(dir, "保存.tif");
				Assert.True(image.SaveImage(saved, 1, false));

				Image reopened = TestSupport.Open(main, saved).Image;
				Assert.Equal(40, reopened.Enhance.Low[0]);
				Assert.Equal(200, reopened.Enhance.High[0]);
				Assert.True(reopened.Palette.ColorEqualTo(InfoPalette.List[2]));
				// DN 120 lies halfway between 40 and 200, so it is shown with palette entry 128.
				Assert.Equal(128, reopened.ViewLUT[0, 120]);
			}
			finally { main.Close(); }
		}

		[Fact]
		public void LevelSliceShowsEachPixelInItsClassColourAndKeepsTheClasses()
		{
			string dir = TestSupport.NewFolder();
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, OneBand(dir)).Image;
				InfoEnhance classes = new InfoEnhance(image.Enhance);
				classes.EnableClassMode(new int[] { 0, 100, 150 }, new string[] { "低", "中", "高" });
				image.Enhance = new InfoEnhance(classes);
				image.Enhance.LoadLUT(image.ViewLUT);
				image.Palette = new InfoPalette(new Color[] { Color.Blue, Color.Lime, Color.Red });

				string text; Color color; bool saturated;
				image.GetValueString(100, 10, false, out text, out color, out saturated);   // DN 120
				Assert.StartsWith("中", text);
				Assert.Equal(Color.Lime.ToArgb(), color.ToArgb());

				string saved = Path.Combine(dir, "色分け.tif");
				Assert.True(image.SaveImage(saved, 1, false));
				Image reopened = TestSupport.Open(main, saved).Image;
				Assert.Equal(new int[] { 0, 100, 150 }, reopened.Enhance.ClassDNs);
				Assert.Equal(new string[] { "低", "中", "高" }, reopened.Enhance.ClassNames);
				Assert.Equal(2, reopened.ViewLUT[0, 199]);
				Assert.Equal(Color.Red.ToArgb(), reopened.Palette.Colors[2].ToArgb());
			}
			finally { main.Close(); }
		}

		[Fact]
		public void FormulaOverTwoChannelsWritesTheScaledResult()
		{
			string dir = TestSupport.NewFolder();
			string file = TestSupport.WriteGeoTiff(Path.Combine(dir, "計算.tif"), 200, 150, 3, DataType.GDT_Byte,
				(b, x, y) => b == 0 ? 50 + x / 2 : b == 1 ? 20 + y / 3 : 0);
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, file).Image;
				Type formula;
				bool[] used;
				Numeric.ParseAndCompileFormula("(a-b)/(a+b)", out formula, out used);
				Assert.Equal(new bool[] { true, true, false }, used);

				string output = Path.Combine(dir, "結果.tif");
				Assert.True(Image.ImageCalculate(output, image, 0, image, 1, null, 0, -1, formula, 1, false,
					DataType.GDT_UInt16, -1f, 1f, true));
				Image result = TestSupport.Open(main, output).Image;
				// a = 100, b = 40: (60 / 140 + 1) * 32768 = 46811.4, stored as 46811.
				Assert.Equal(46811, result.GetPixel(0, 100, 60));
			}
			finally { main.Close(); }
		}

		[Theory]
		[InlineData("(a-b)/(a+", "式の書き方に誤りがあります。")]
		[InlineData("a+x", "式の中に、使用できない単語が含まれています。")]
		[InlineData("a + b", "式の中に、使用できない文字が含まれています。")]
		public void FormulaMistakesAreReported(string text, string message)
		{
			Type formula;
			bool[] used;
			Exception e = Assert.ThrowsAny<Exception>(() => Numeric.ParseAndCompileFormula(text, out formula, out used));
			Assert.Equal(message, e.Message);
		}

		[Fact]
		public unsafe void HistogramDrawsATallBarOutsideTheSelection()
		{
			// 1000 pixels of 200 and 10 each of 20..119: bin 200 is far taller than the 100-pixel
			// histogram and lies outside the selection 20..150.
			byte[] data = new byte[2000];
			for (int i = 0; i < data.Length; i++) data[i] = (byte)(i < 1000 ? 200 : 20 + (i - 1000) / 10);
			Histogram hist = new Histogram();
			fixed (byte* p = data) hist.Load((IntPtr)p, data.Length, typeof(byte));
			using (Bitmap bmp = new Bitmap(256, 100))
			{
				hist.GetHistogramBmp(20, 150, InfoPalette.GrayScale, bmp);
				Assert.Equal(Color.Gray.ToArgb(), bmp.GetPixel(200, 0).ToArgb());
			}
		}
	}
}
