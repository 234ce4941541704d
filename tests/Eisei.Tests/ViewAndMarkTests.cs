using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using OSGeo.GDAL;
using Xunit;

namespace Eisei.Tests
{
	/// <summary>
	/// Viewing, marks, printing, screen and QGIS output and the georeference jobs, on lat/lon images
	/// of 0.001 degree pixels whose north-west corner is at 139E 36N.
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

		/// <summary> The scale bar or legend that an image window lays on its image. </summary>
		static T Overlay<T>(IForm form) where T : Control
		{
			return form.panel.Controls.OfType<T>().Single();
		}

		/// <summary> Raises the panel's mouse event (Move, Down, Up) over image pixel p. </summary>
		static void Mouse(IForm form, string e, MouseButtons button, Point p)
		{
			Point at = TestSupport.OnPanel(form, p);
			TestSupport.Raise(form.panel, "OnMouse" + e, new MouseEventArgs(button, e == "Move" ? 0 : 1, at.X, at.Y, 0));
		}

		/// <summary> Moves the pointer to image pixel p and clicks it there. </summary>
		static void Click(IForm form, Point p, MouseButtons button = MouseButtons.Left)
		{
			Mouse(form, "Move", MouseButtons.None, p);
			Mouse(form, "Down", button, p);
			Mouse(form, "Up", button, p);
		}

		/// <summary>
		/// Places a mark with this Edit menu item or toolbar button by clicks on these pixels (the last
		/// one clicked again ends a line or polygon) and records it from the mark dialog with this memo
		/// and, unless empty, the colour of this swatch of the colour dialog; the text the dialog showed.
		/// </summary>
		static string Place(MainForm main, IForm form, string item, string memo, Color swatch, params Point[] vertices)
		{
			string shown = null;
			TestSupport.Answer<MarkDialog>(dialog =>
			{
				shown = TestSupport.Find<Label>(dialog, "labelData").Text;
				TextBox box = TestSupport.Find<TextBox>(dialog, "textBoxMemo");
				TestSupport.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.A));
				box.Text = memo;
				if (!swatch.IsEmpty)
				{
					TestSupport.Answer<Form>(colours =>
					{
						Control pick = All(colours).First(c => c.GetType().Name == "SmallColorControl" && ((Color)c.GetType().GetProperty("InternalColor").GetValue(c)).ToArgb() == swatch.ToArgb());
						TestSupport.Raise(pick, "OnClick", EventArgs.Empty);
						TestSupport.Press(colours, "OK");
					}, colours => colours.GetType().Name == "DialogForm");
					TestSupport.Press(dialog, "色の変更");
				}
				TestSupport.Press(dialog, "記録する");
			});
			TestSupport.Menu(main, item);
			foreach (Point p in vertices) Click(form, p);
			if (vertices.Length > 1) Click(form, vertices.Last());
			return shown;
		}

		/// <summary> The controls in parent, at any depth. </summary>
		static System.Collections.Generic.IEnumerable<Control> All(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
		}

		/// <summary> Clicks pixel p of a mark and picks this item of the その他 menu of its dialog; the text the dialog showed. </summary>
		static string Edit(IForm form, Point p, string item)
		{
			string shown = null;
			TestSupport.Answer<MarkDialog>(dialog =>
			{
				shown = TestSupport.Find<Label>(dialog, "labelData").Text;
				TestSupport.Press(dialog, "その他");
				var menu = (ContextMenuStrip)typeof(MarkDialog).GetField("contextMenuOthers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
				menu.Items.Cast<ToolStripItem>().Single(i => i.Text == item && i.Enabled).PerformClick();
			});
			Click(form, p);
			return shown;
		}

		/// <summary>
		/// A point, a line and a polygon placed from the Edit menu and the toolbar by clicks on
		/// the image are recorded from the mark dialog with their memo and colour, and the dialog shows
		/// the place, the length and the area on the sphere. A click on the line's end opens its dialog,
		/// whose その他 menu deletes that vertex, and then the whole line.
		/// </summary>
		[Fact]
		public void MarksPlacedByClicksMeasureTheGroundAndEditFromTheirDialog()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				IForm form = TestSupport.Open(main, Tiff("a.tif", 400, 300, 1, (b, x, y) => x, Grid));
				form.RatioChange(1f);
				Func<double, string> km = m => (m / 1000).ToString("0.###") + "km";
				Assert.Equal("北緯35˚51'12.60\",東経139˚12'01.80\"", Place(main, form, "目印ToolStripMenuItem", "点", Color.Empty, new Point(200, 146)));
				// A line 150 pixels down a meridian is 0.15 degree of latitude.
				Point[] line = { new Point(150, 100), new Point(150, 200), new Point(150, 250) };
				Assert.Equal("線 (きょり:" + km(R * Rad(0.15)) + ")", Place(main, form, "toolStrip線", "線", Color.Red, line));
				// A 100 by 100 pixel square between the pixel centres 35.8995N and 35.7995N.
				Point[] square = { new Point(200, 100), new Point(300, 100), new Point(300, 200), new Point(200, 200) };
				string polygon = Place(main, form, "面ToolStripMenuItem", "", Color.Empty, square);
				double area = R * R * Rad(0.1) * (Math.Sin(Rad(35.8995)) - Math.Sin(Rad(35.7995)));
				Assert.StartsWith("多角形 (面積:", polygon);
				Assert.InRange(double.Parse(polygon.Substring(8, polygon.Length - 12)) * 1e6, area * 0.999, area * 1.001);
				InfoMark marks = form.Image.Marks;
				Assert.Equal(new[] { "Point 点 00ffff 200,146", "Pass 線 ff0000 150,100 150,200 150,250", "Polygon  ff00ff 200,100 300,100 300,200 200,200" }, marks.Select(Text));

				Assert.Equal("線 (きょり:" + km(R * Rad(0.15)) + ")", Edit(form, line[2], "この頂点を消す"));
				Assert.Equal("Pass 線 ff0000 150,100 150,200", Text(marks[1]));
				TestSupport.AnswerMessage("OK", "この線を削除してよろしいですか");
				Assert.Equal("線 (きょり:" + km(R * Rad(0.1)) + ")", Edit(form, line[1], "この線(全体)を消す"));
				Assert.Equal("Point Polygon", string.Join(" ", marks.Select(m => m.Type)));
			}
			finally { TestSupport.Close(main); }
		}

		/// <summary> A mark as type, memo, colour and vertices. </summary>
		static string Text(Mark m)
		{
			return string.Join(" ", new[] { m.Type.ToString(), m.Memo, (m.Color.ToArgb() & 0xffffff).ToString("x6") }.Concat(m.X.Zip(m.Y, (x, y) => x + "," + y)));
		}

		/// <summary>
		/// Ctrl+M hides the marks (not drawn, drawing tools off) and the toolbar button shows them again.
		/// </summary>
		[Fact]
		public void MarksHideAndShow()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				// The screen is read: the window goes where all of it is on the screen.
				main.Location = Point.Empty;
				IForm form = TestSupport.Open(main, Tiff("a.tif", 400, 300, 1, (b, x, y) => 0, Grid));
				form.RatioChange(1f);
				form.Image.Marks.Add(new MarkPoint("", Color.Yellow, 200, 150));
				// As on the screen: the pixel 12 above the point, on the upper arm of its cross.
				Func<Color> arm = () =>
				{
					Application.DoEvents();
					using (var shot = new Bitmap(1, 1))
					using (Graphics g = Graphics.FromImage(shot))
					{
						g.CopyFromScreen(form.panel.PointToScreen(TestSupport.OnPanel(form, new Point(200, 138))), Point.Empty, shot.Size);
						return shot.GetPixel(0, 0);
					}
				};
				// Ctrl+M as the main window takes a shortcut key from a key press.
				var key = Message.Create(main.Handle, 0x100, (IntPtr)(int)Keys.M, IntPtr.Zero);
				object[] args = { key, Keys.Control | Keys.M };
				Assert.True((bool)typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, args));
				Assert.False(main.ModeShowMark || TestSupport.Field<ToolStripMenuItem>(main, "toolStripマーク").Checked || main.目印ToolStripMenuItem.Enabled);
				Assert.Equal(Color.Black.ToArgb(), arm().ToArgb());
				TestSupport.Menu(main, "toolStripマーク");
				Assert.True(main.ModeShowMark && TestSupport.Field<ToolStripMenuItem>(main, "マーク表示ToolStripMenuItem").Checked && main.toolStrip面.Enabled);
				Assert.Equal(Color.Yellow.ToArgb(), arm().ToArgb());
			}
			finally { main.Close(); }
		}

		/// <summary>
		/// A right click shows the pixel's place and value in a tooltip; a drag with the right
		/// button shows the distance dragged.
		/// </summary>
		[Fact]
		public void RightButtonShowsThePixelAndMeasuresADrag()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				IForm form = TestSupport.Open(main, Tiff("a.tif", 400, 300, 1, (b, x, y) => (x + y) / 3, Grid));
				form.RatioChange(1f);
				var tip = (ToolTip)typeof(IForm).GetField("toolTipInImage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				Func<string> text = () => ((Control)typeof(ToolTip).GetField("tooltip_window", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tip)).Text;
				Click(form, new Point(200, 146), MouseButtons.Right);
				Assert.Equal("画素値 115", tip.ToolTipTitle);
				Assert.Equal("北緯35˚51'12.60\", 東経139˚12'01.80\"", text());
				// 100 pixels down a meridian: 0.1 degree of latitude.
				Mouse(form, "Move", MouseButtons.None, new Point(150, 100));
				Mouse(form, "Down", MouseButtons.Right, new Point(150, 100));
				Mouse(form, "Move", MouseButtons.Right, new Point(150, 200));
				Assert.Equal("きょり:" + (R * Rad(0.1) / 1000).ToString("0.###") + "km", tip.ToolTipTitle);
				Assert.Equal("北緯35˚47'58.20\", 東経139˚09'01.80\"", text());
				Mouse(form, "Up", MouseButtons.Right, new Point(150, 200));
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
				// The pixel centre at 35.05N is 35 degrees 3 minutes, not 2 minutes 60 seconds.
				Image south = TestSupport.Open(main, Tiff("b.tif", 10, 10, 1, (b, x, y) => x, new[] { 139.0, 0.001, 0, 35.0505, 0, -0.001 })).Image;
				south.GetLocationString(0, 0, out lon, out lat, true);
				Assert.Equal("北緯35˚03'00.00\"", lat);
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

		/// <summary> A plain image gets the lat/lon grid typed into the georeference dialog. </summary>
		[Fact]
		public void GeoreferenceEditGivesAPlainImageItsLatLon()
		{
			string file = TestSupport.WriteGeoTiff(Path.Combine(TestSupport.NewFolder(), "plain.tif"), 200, 100, 1, DataType.GDT_Byte, (b, x, y) => x);
			MainForm main = TestSupport.MainWindow();
			try
			{
				IForm form = TestSupport.Open(main, file);
				Assert.Null(form.Image.MapInfo);
				TestSupport.Answer<ReprojectDialog>(dialog =>
				{
					// The projection left at 変更しない (basic lat/lon for a plain image), the corner in
					// decimal degrees; each box is read when the user leaves it.
					TestSupport.Find<ComboBox>(dialog, "comboBoxLocFormat").SelectedIndex = 1;
					foreach (var typed in new[] { new[] { "textBoxResX", "0.01" }, new[] { "textBoxResY", "0.02" }, new[] { "textBoxLatDecimal", "36" }, new[] { "textBoxLonDecimal", "139" } })
					{
						TextBox box = TestSupport.Find<TextBox>(dialog, typed[0]);
						box.Text = typed[1];
						TestSupport.Raise(box, "OnLeave", EventArgs.Empty);
					}
					TestSupport.Press(dialog, "OK");
				});
				TestSupport.Menu(main, "画像の位置情報を編集GToolStripMenuItem");
				double lat, lon;
				Assert.True(form.Image.MapInfo.GetLatLon(150, 40, out lat, out lon));
				Assert.Equal(36 - 0.02 * 40.5, lat, 6);
				Assert.Equal(139 + 0.01 * 150.5, lon, 6);
				Assert.True(form.Image.Changed);
			}
			finally { TestSupport.Close(main); }
		}

		/// <summary> A plain image takes another open image's georeference; UTM's automatic zone then follows that place. </summary>
		[Fact]
		public void GeoreferenceLoadedFromAnotherImageSetsTheAutomaticZone()
		{
			string dir = TestSupport.NewFolder();
			string geo = TestSupport.WriteGeoTiff(Path.Combine(dir, "geo.tif"), 200, 100, 1, DataType.GDT_Byte, (b, x, y) => x, new double[] { 139.0, 0.01, 0, 36.0, 0, -0.01 }, TestSupport.LatLonWkt);
			string plain = TestSupport.WriteGeoTiff(Path.Combine(dir, "plain.tif"), 200, 100, 1, DataType.GDT_Byte, (b, x, y) => x);
			MainForm main = TestSupport.MainWindow();
			try
			{
				TestSupport.Open(main, geo);
				IForm form = TestSupport.Open(main, plain);
				form.Activate();
				TestSupport.Answer<ListBoxDialog>(list =>
				{
					TestSupport.Find<ListBox>(list, "listBox").SelectedIndex = 0;
					TestSupport.Press(list, "OK");
				});
				TestSupport.Answer<ReprojectDialog>(dialog =>
				{
					TestSupport.Press(dialog, "他の画像から読み込み");
					TestSupport.Find<ListBox>(dialog, "listBoxProjection").SelectedIndex = 4;    // UTM/WGS84, Auto zone
					TestSupport.Press(dialog, "OK");
				});
				TestSupport.Menu(main, "画像の位置情報を編集GToolStripMenuItem");
				Assert.Contains("PARAMETER[\"central_meridian\",141]", form.Image.MapInfo.Projection);    // zone 54
			}
			finally { TestSupport.Close(main); }
		}

		/// <summary> Dragging the image and moving the scroll bars move the view under the pointer. </summary>
		[Fact]
		public void DragAndScrollBarsMoveTheView()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				IForm form = TestSupport.Open(main, Tiff("a.tif", 1500, 1200, 1, (b, x, y) => x % 256, Grid));
				form.RatioChange(1f);
				Func<int, int, string> under = (x, y) =>
				{
					TestSupport.Raise(form.panel, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
					return main.toolStripXY.Text;
				};
				string before = under(150, 120);
				// Grab at (150, 120), drag 60 left and 30 up: the same pixel is now under (90, 90).
				TestSupport.Raise(form.panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 150, 120, 0));
				TestSupport.Raise(form.panel, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 90, 90, 0));
				TestSupport.Raise(form.panel, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 90, 90, 0));
				Assert.Equal(before, under(90, 90));
				int[] xy = before.Substring(5).Split(',').Select(int.Parse).ToArray();
				TestSupport.Find<HScrollBar>(form, "hScrollBar").Value += 200;
				TestSupport.Find<VScrollBar>(form, "vScrollBar").Value += 100;
				Assert.Equal("X,Y= " + (xy[0] + 200) + "," + (xy[1] + 100), under(90, 90));
			}
			finally { main.Close(); }
		}

		/// <summary> The scale bar and the legend show and hide from the View menu (F9, F10) and the toolbar. </summary>
		[Fact]
		public void ScaleBarAndLegendShowAndHide()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				IForm form = TestSupport.Open(main, Tiff("a.tif", 400, 300, 3, (b, x, y) => x, Grid));
				Control scale = Overlay<LegendScale>(form), legend = Overlay<LegendRGB>(form);
				Assert.False(scale.Visible || legend.Visible);
				TestSupport.Menu(main, "縮尺表示ToolStripMenuItem");
				Assert.True(scale.Visible && main.toolStripScale.Checked);
				Assert.False(legend.Visible);
				TestSupport.Menu(main, "toolStripLegend");
				Assert.True(legend.Visible && main.凡例表示ToolStripMenuItem.Checked);
				TestSupport.Menu(main, "toolStripScale");
				Assert.False(scale.Visible || main.縮尺表示ToolStripMenuItem.Checked);
				TestSupport.Menu(main, "凡例表示ToolStripMenuItem");
				Assert.False(legend.Visible || main.toolStripLegend.Checked);
			}
			finally { main.Close(); }
		}

		/// <summary>
		/// The settings dialog, from the View menu and from the scale bar's gear button, shows
		/// and moves the legend and the scale bar and hides the north arrow.
		/// </summary>
		[Fact]
		public void LegendSettingsShowAndMoveTheLegendAndScaleBar()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				IForm form = TestSupport.Open(main, Tiff("a.tif", 400, 300, 3, (b, x, y) => x, Grid));
				LegendScale scale = Overlay<LegendScale>(form);
				Control legend = Overlay<LegendRGB>(form);
				string category = null;
				Action<Action<LegendControl>> answer = set => TestSupport.Answer<PropertyEditDialog>(dialog =>
				{
					PropertyGrid grid = TestSupport.Find<PropertyGrid>(dialog, "propertyGrid");
					category = grid.SelectedGridItem.Parent.Label;
					set((LegendControl)grid.SelectedObject);
					TestSupport.Press(dialog, "OK");
				});
				answer(settings =>
				{
					settings.凡例の表示 = LegendControl.ShowType.表示する;
					settings.凡例の表示位置 = LegendControl.LegendPosition.上に変更;
					settings.縮尺の表示 = LegendControl.ShowType.表示する;
				});
				TestSupport.Menu(main, "縮尺凡例表示の設定ToolStripMenuItem");
				Assert.Equal("凡例（はんれい）", category);
				Assert.True(legend.Visible && scale.Visible && main.凡例表示ToolStripMenuItem.Checked && main.toolStripScale.Checked);
				Assert.Equal(scale.Height + 4, legend.Top);

				answer(settings =>
				{
					settings.方位の表示 = LegendControl.ShowType.表示しない;
					settings.縮尺の表示位置 = LegendControl.LegendPosition.上に変更;
				});
				TestSupport.Raise(scale, "OnMouseEnter", EventArgs.Empty);
				((Button)scale.Controls.Find("buttonSetting", false).Single()).PerformClick();
				Application.DoEvents();
				Assert.Equal("縮尺", category);
				Assert.Equal(4, scale.Top);
				Assert.False(scale.pictureDir.Visible);
			}
			finally { main.Close(); }
		}

		/// <summary> The toolbar and the status bar hide and show again from the View menu. </summary>
		[Fact]
		public void ToolbarAndStatusBarHideAndShow()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				Control toolbar = TestSupport.Field<Control>(main, "toolStrip"), status = main.statusStrip;
				TestSupport.Menu(main, "ツールバーToolStripMenuItem");
				Assert.False(toolbar.Visible);
				Assert.True(status.Visible);
				TestSupport.Menu(main, "ステータスバーToolStripMenuItem");
				Assert.False(status.Visible);
				TestSupport.Menu(main, "ツールバーToolStripMenuItem");
				TestSupport.Menu(main, "ステータスバーToolStripMenuItem");
				Assert.True(toolbar.Visible && status.Visible);
			}
			finally { main.Close(); }
		}

		/// <summary>
		/// QGIS is started, through the open command registered for .qgs files, with the
		/// georeferenced image's file. The stand-in QGIS writes the file it was handed to its log.
		/// </summary>
		[Fact]
		public void QgisExportHandsTheImageFileToQgis()
		{
			string dir = TestSupport.NewFolder(), log = Path.Combine(dir, "qgis.log"), file = Tiff("a.tif", 40, 30, 1, (b, x, y) => x, Grid);
			string qgis = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/qgis/qgis"));
			bool registered = Registry.ClassesRoot.OpenSubKey(".qgs") != null;
			RegistryKey command = Registry.ClassesRoot.CreateSubKey(@".qgs\shell\open\command");
			object before = command.GetValue("");
			command.SetValue("", "\"" + qgis + "\" \"%1\"");
			string logBefore = Environment.GetEnvironmentVariable("QGIS_STUB_LOG");
			Environment.SetEnvironmentVariable("QGIS_STUB_LOG", log);
			MainForm main = TestSupport.MainWindow();
			try
			{
				TestSupport.Open(main, file);
				// An error box (QGIS not started) is answered, so the test fails and restores the registry.
				Assert.Empty(TestSupport.Messages(() => TestSupport.Menu(main, "qGISへ出力QToolStripMenuItem")));
				for (int wait = 0; wait < 100 && !File.Exists(log); wait++) System.Threading.Thread.Sleep(100);
				Assert.Equal(new[] { file }, File.ReadAllLines(log));
			}
			finally
			{
				main.Close();
				Environment.SetEnvironmentVariable("QGIS_STUB_LOG", logBefore);
				if (!registered) Registry.ClassesRoot.DeleteSubKeyTree(".qgs");
				else if (before == null) command.DeleteValue("", false);
				else command.SetValue("", before);
				command.Close();
			}
		}

		/// <summary>
		/// The active window's view saved as JPEG and the whole window area saved as PNG (chosen
		/// in the save dialog) have the captured sizes and show the image's black and white halves.
		/// </summary>
		[Fact]
		public void ScreenSavedAsImageHasTheCapturedSizeAndPicture()
		{
			string dir = TestSupport.NewFolder(), jpeg = Path.Combine(dir, "view.jpg"), png = Path.Combine(dir, "all.png");
			MainForm main = TestSupport.MainWindow();
			try
			{
				// The screen is read: the window goes where all of it is on the screen (new windows step down and right).
				main.Location = Point.Empty;
				IForm form = TestSupport.Open(main, Tiff("a.tif", 400, 300, 3, (b, x, y) => x < 200 ? 0 : 255, Grid));
				TestSupport.AnswerFile(jpeg);
				TestSupport.AnswerMessage("No", "画面を画像として保存しました");
				TestSupport.Menu(main, "toolStripMenuItem3");
				AssertCapture(jpeg, form.panel.Size, ImageFormat.Jpeg);

				TestSupport.Answer<Form>(dialog =>
				{
					foreach (Control c in dialog.Controls)
						if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDownList) ((ComboBox)c).SelectedIndex = 1;
						else if (c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown) c.Text = png;
					TestSupport.Press(dialog, "Save");
				}, dialog => dialog.GetType().Name == "DialogForm");
				TestSupport.AnswerMessage("No", "画面を画像として保存しました");
				TestSupport.Menu(main, "今の画面を画像ToolStripMenuItem");
				AssertCapture(png, TestSupport.Field<Control>(main, "MdiClient").Size, ImageFormat.Png);
			}
			finally { main.Close(); }
		}

		/// <summary> The saved screen has this size and format, and both black and white in it. </summary>
		static void AssertCapture(string path, Size size, ImageFormat format)
		{
			using (var saved = new Bitmap(path))
			{
				Assert.Equal(size, saved.Size);
				Assert.Equal(format.Guid, saved.RawFormat.Guid);
				var brightness = new System.Collections.Generic.List<float>();
				for (int y = 0; y < size.Height; y += 4)
					for (int x = 0; x < size.Width; x += 4)
						brightness.Add(saved.GetPixel(x, y).GetBrightness());
				Assert.Contains(brightness, v => v < 0.1f);
				Assert.Contains(brightness, v => v > 0.9f);
			}
		}
	}
}
