using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using OSGeo.GDAL;
using Xunit;

namespace Eisei.Tests
{
	/// <summary>
	/// WXtoImg import, thumbnail, file properties, physical-quantity edit,
	/// Google Earth export, supported formats and statistics.
	/// </summary>
	public class PropertyAndExportTests
	{
		/// <summary> 200 x 150 bytes at 139E 36N, 0.001 degree pixels: x in the top half, 255 - x below. </summary>
		static Image OpenGradient(MainForm main, string dir)
		{
			return TestSupport.Open(main, TestSupport.WriteGeoTiff(Path.Combine(dir, "grad.tif"), 200, 150, 1, DataType.GDT_Byte,
				(b, x, y) => y < 75 ? x : 255 - x, new double[] { 139.0, 0.001, 0, 36.0, 0, -0.001 }, TestSupport.LatLonWkt)).Image;
		}

		/// <summary> The object the property editor shows. </summary>
		static object Edited(PropertyEditDialog d) => TestSupport.Find<PropertyGrid>(d, "propertyGrid").SelectedObject;

		/// <summary>
		/// After the notice, the chosen file gets the bounds typed into WXtoImg's projection
		/// options as its lat/lon georeference, unsaved.
		/// </summary>
		[Fact]
		public void WxToImgBoundsGeoreferenceTheImageAndShowInItsProperties()
		{
			string file = TestSupport.WriteGeoTiff(Path.Combine(TestSupport.NewFolder(), "wx.tif"), 700, 550, 3, DataType.GDT_Byte, (b, x, y) => x % 256);
			MainForm main = TestSupport.MainWindow();
			try
			{
				TestSupport.AnswerMessage("OK", "Equidistant Cylindrical");
				TestSupport.AnswerFile(file);
				TestSupport.Answer<PropertyEditDialog>(d =>
				{
					// West 100 and east 170 are kept; north and south typed as 60 and 5.
					var bounds = TypeDescriptor.GetProperties(Edited(d));
					bounds["NorthBoundary"].SetValue(Edited(d), 60f);
					bounds["SouthBoundary"].SetValue(Edited(d), 5f);
					TestSupport.Press(d, "OK");
				});
				TestSupport.Menu(main, "wXtoImgからインポートToolStripMenuItem");
				Image image = ((IForm)main.ActiveMdiChild).Image;
				double lat, lon;
				Assert.True(image.MapInfo.GetLatLon(699, 549, out lat, out lon));
				Assert.Equal(5.05, lat, 4);
				Assert.Equal(169.95, lon, 4);
				Assert.Contains("画像の座標:\r\nX = 100, Y = 60", image.GetInformation());
				Assert.True(image.Changed);
			}
			finally { TestSupport.Close(main); }
		}

		/// <summary>
		/// An unchanged saved image is not saved again; the thumbnail, drawn as shown, and its
		/// source list go beside it.
		/// </summary>
		[Fact]
		public void ThumbnailAndItsSourcesAreWrittenBesideTheImage()
		{
			string dir = TestSupport.NewFolder();
			MainForm main = TestSupport.MainWindow();
			try
			{
				OpenGradient(main, dir);
				TestSupport.AnswerMessage("OK", "サムネイルの作成のみ");
				TestSupport.Answer<ThumbnailDialog>(d =>
				{
					TestSupport.Find<ComboBox>(d, "comboBoxSize").SelectedIndex = 0;   // long side 100
					TestSupport.Press(d, "保存");
				});
				TestSupport.Menu(main, "サムネイルを作成して保存MToolStripMenuItem");
				string thumb = Path.Combine(dir, "grad_thumb");
				using (var png = new Bitmap(thumb + ".png"))
				{
					Assert.Equal(new Size(100, 75), png.Size);
					// Half size: (50, 10) shows DN 100 and (50, 60) shows DN 155, grey as displayed.
					Assert.Equal(Color.FromArgb(100, 100, 100).ToArgb(), png.GetPixel(50, 10).ToArgb());
					Assert.Equal(Color.FromArgb(155, 155, 155).ToArgb(), png.GetPixel(50, 60).ToArgb());
				}
				Assert.Equal("grad.tif", File.ReadAllText(thumb + ".txt"));
			}
			finally { main.Close(); }
		}

		/// <summary>
		/// The properties dialog shows the file's information; its two extra buttons open the
		/// physical-quantity editor over the image's file information and the georeference editor.
		/// </summary>
		[Fact]
		public void FilePropertiesShowTheInformationAndLeadToTheEditors()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = OpenGradient(main, TestSupport.NewFolder());
				string shown = null, corner = null;
				object edited = null;
				TestSupport.Answer<PropertyViewDialog>(d =>
				{
					shown = TestSupport.Find<TextBox>(d, "textBox1").Text;
					TestSupport.Press(d, "物理量情報の編集");
				});
				TestSupport.Answer<PropertyEditDialog>(d => { edited = Edited(d); TestSupport.Press(d, "キャンセル"); });
				TestSupport.Menu(main, "ファイルの情報ToolStripMenuItem");
				TestSupport.Answer<PropertyViewDialog>(d => TestSupport.Press(d, "位置情報の編集"));
				TestSupport.Answer<ReprojectDialog>(d =>
				{
					corner = TestSupport.Find<TextBox>(d, "textBoxLatDeg").Text + "N " + TestSupport.Find<TextBox>(d, "textBoxLonDeg").Text + "E";
					TestSupport.Press(d, "キャンセル");
				});
				TestSupport.Menu(main, "ファイルの情報ToolStripMenuItem");

				Assert.Contains("画像のサイズ:\r\nX = 200, Y = 150\r\n", shown);
				Assert.Contains("画像の座標:\r\nX = 139, Y = 36\r\n", shown);
				Assert.Same(image.FileInfo, edited);
				Assert.Equal("36N 139E", corner);
			}
			finally { main.Close(); }
		}

		/// <summary> A physical quantity entered in the editor over the file information gives the shown value. </summary>
		[Fact]
		public void EditedPhysicalQuantityIsTheShownValue()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				Image image = OpenGradient(main, TestSupport.NewFolder());
				TestSupport.Answer<PropertyEditDialog>(d =>
				{
					// The grid writes an edited entry back into the array it shows, as here.
					((InfoFile)Edited(d)).物理量の設定[0] = new InfoFile.物理量情報("温度", "℃", InfoFile.FormulaType.線形, 0.5f, -10f);
					TestSupport.Press(d, "OK");
				});
				TestSupport.Menu(main, "画像の物理量の編集ToolStripMenuItem");
				string value;
				image.GetValueString(101, 20, true, out value);
				Assert.Equal("温度 40.50℃", value);
			}
			finally { main.Close(); }
		}

		/// <summary> The formats it reads include GDAL's drivers; those it saves follow. </summary>
		[Fact]
		public void SupportedFormatsListGdalDrivers()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				string reads = null, saves = null;
				TestSupport.Answer<PropertyViewDialog>(d =>
				{
					reads = TestSupport.Find<TextBox>(d, "textBox1").Text;
					saves = TestSupport.Find<TextBox>(d, "textBox2").Text;
					TestSupport.Press(d, "閉じる");
				});
				TestSupport.Menu(main, "サポートする形式ToolStripMenuItem");
				Assert.Contains("\r\nGeoTIFF\r\n", reads);
				Assert.Contains("\r\nPortable Network Graphics\r\n", reads);
				Assert.Equal("GeoTIFF\r\nJPEG\r\nPNG\r\nWindows Bitmap", saves);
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
				// Bounds are written with a point whatever the culture.
				TestSupport.InCulture("de-DE", () => Assert.True(ExportKml.MakeKml(detail, work, "題名", "説明", false, true, 0)));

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
