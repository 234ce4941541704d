using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using OSGeo.GDAL;
using Xunit;

namespace Eisei.Tests
{
	/// <summary>
	/// Colour/brightness, level slice and the formula calculation, run from their
	/// menu items with their dialogs answered as a user answers them.
	/// </summary>
	public class EnhanceAndFormulaTests
	{
		static string OneBand(string dir) =>
			TestSupport.WriteGeoTiff(Path.Combine(dir, "一バンド.tif"), 200, 150, 1, DataType.GDT_Byte, (b, x, y) => 40 + x * 160 / 199);

		/// <summary> The range and palette chosen in the dialog make the view, and come back after save and reopen. </summary>
		[Fact]
		public void StretchAndPaletteComeBackAfterSaveAndReopen()
		{
			string dir = TestSupport.NewFolder();
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, OneBand(dir)).Image;
				TestSupport.Answer<Enhance1ChDlg>(d =>
				{
					TestSupport.Find<NumericUpDown>(d, "numericLow").Value = 40;
					TestSupport.Find<NumericUpDown>(d, "numericHigh").Value = 200;
					TestSupport.Find<ComboBox>(d, "comboBoxPalette").SelectedIndex = 1;   // 虹色1 = InfoPalette.List[2]
					TestSupport.Press(d, "OK");
				});
				TestSupport.Menu(main, "調整ToolStripMenuItem");
				// DN 120 lies halfway between 40 and 200, so it is shown with palette entry 128.
				Assert.Equal(128, image.ViewLUT[0, 120]);
				Assert.True(image.Palette.ColorEqualTo(InfoPalette.List[2]));

				string saved = Path.Combine(dir, "保存.tif");
				Assert.True(image.SaveImage(saved, 1, false));
				Image reopened = TestSupport.Open(main, saved).Image;
				Assert.Equal(new[] { 40, 200, 128 }, new[] { reopened.Enhance.Low[0], reopened.Enhance.High[0], (int)reopened.ViewLUT[0, 120] });
				Assert.True(reopened.Palette.ColorEqualTo(InfoPalette.List[2]));
			}
			finally { TestSupport.Close(main); }
		}

		/// <summary>
		/// Thresholds, names and a colour (picked in the colour dialog of its row) set in the
		/// dialog's rows show each pixel in its class colour, and the classes are saved.
		/// </summary>
		[Fact]
		public void LevelSliceShowsEachPixelInItsClassColourAndKeepsTheClasses()
		{
			string dir = TestSupport.NewFolder();
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, OneBand(dir)).Image;
				TestSupport.Answer<EnhanceLvDlg>(d =>
				{
					var rows = (List<LevelSliceThresh>)typeof(EnhanceLvDlg).GetField("rows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(d);
					rows[1].numericThresh.Value = 100;
					rows[2].numericThresh.Value = 150;
					string[] names = { "低", "中", "高" };
					for (int i = 0; i < 3; i++) rows[i].textBoxDesc.Text = names[i];
					// Mono's colour dialog: its form's owner is the ColorDialog, whose Color is the colour picked.
					TestSupport.Answer<Form>(c =>
					{
						((ColorDialog)c.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c)).Color = Color.Yellow;
						TestSupport.Press(c, "OK");
					}, c => c.GetType().Name == "DialogForm");
					TestSupport.Press(rows[2], "色");
					TestSupport.Press(d, "OK");
				});
				TestSupport.Menu(main, "色分けtoolStripMenuItem");

				string text; Color color; bool saturated;
				image.GetValueString(100, 10, false, out text, out color, out saturated);   // DN 120
				Assert.StartsWith("中", text);
				Assert.Equal(Color.Lime.ToArgb(), color.ToArgb());
				image.GetValueString(199, 10, false, out text, out color, out saturated);   // DN 200
				Assert.StartsWith("高", text);
				Assert.Equal(Color.Yellow.ToArgb(), color.ToArgb());

				string saved = Path.Combine(dir, "色分け.tif");
				Assert.True(image.SaveImage(saved, 1, false));
				Image reopened = TestSupport.Open(main, saved).Image;
				Assert.Equal(new int[] { 0, 100, 150 }, reopened.Enhance.ClassDNs);
				Assert.Equal(new string[] { "低", "中", "高" }, reopened.Enhance.ClassNames);
				Assert.Equal(2, reopened.ViewLUT[0, 199]);
				Assert.Equal(Color.Yellow.ToArgb(), reopened.Palette.Colors[2].ToArgb());
			}
			finally { TestSupport.Close(main); }
		}

		/// <summary>
		/// The formula over a = band 1 (= x) and b = band 2 (= y) of one image, stored as
		/// (value - min) / (max - min) * 65536 (8-bit: 256), truncated. The commas of pow and max
		/// were refused once.
		/// </summary>
		[Theory]
		[InlineData("(a-b)/(a+b)", 1, "-1", "1", 40960, 13107)]   // (0.25 + 1) * 32768, (-0.6 + 1) * 32768
		[InlineData("pow(a,2)", 1, "0", "32768", 20000, 1800)]     // 2 * a * a
		[InlineData("max(a,b)", 0, "0", "256", 100, 120)]          // 8-bit, the larger band as it is
		public void FormulaOverChannelsWritesTheScaledResult(string formula, int dataType, string min, string max, int at100x60, int at30x120)
		{
			string file = TestSupport.WriteGeoTiff(Path.Combine(TestSupport.NewFolder(), "計算.tif"), 200, 150, 3, DataType.GDT_Byte,
				(b, x, y) => b == 0 ? x : b == 1 ? y : 0);
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = TestSupport.Open(main, file).Image;
				List<string> refusals = null;
				TestSupport.Answer<AdvanceCalcDlg>(d =>
				{
					TestSupport.Find<TextBox>(d, "textBoxFormula").Text = formula;
					TestSupport.Find<ComboBox>(d, "comboBoxA").SelectedIndex = 0;
					TestSupport.Find<ComboBox>(d, "comboBoxB").SelectedIndex = 1;
					TestSupport.Find<ComboBox>(d, "comboBoxDataType").SelectedIndex = dataType;
					TestSupport.Find<TextBox>(d, "textBoxOutputMin").Text = min;
					TestSupport.Find<TextBox>(d, "textBoxOutputMax").Text = max;
					refusals = TestSupport.Messages(() => TestSupport.Press(d, "OK"));
					// A refused formula leaves the dialog open: cancelled, the test fails rather than waits.
					if (refusals.Count > 0) TestSupport.Press(d, "キャンセル");
				});
				TestSupport.Menu(main, "高度な計算任意の計算式ToolStripMenuItem");
				Assert.Empty(refusals);
				Image result = ((IForm)Array.Find(main.MdiChildren, f => ((IForm)f).Image != image)).Image;
				Assert.Equal(new[] { at100x60, at30x120 }, new[] { result.GetPixel(0, 100, 60), result.GetPixel(0, 30, 120) });
			}
			finally { TestSupport.Close(main); }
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
