using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OSGeo.GDAL;
using Xunit;

namespace Eisei.Tests
{
	/// <summary> Start, the file menu's recent list and closing, and the help menu. </summary>
	public class StartTests
	{
		const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

		static string Tiff(string dir, string name)
		{
			return TestSupport.WriteGeoTiff(Path.Combine(dir, name), 20, 10, 1, DataType.GDT_Byte, (b, x, y) => x + y);
		}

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

		/// <summary>
		/// An opened file goes into the recent list and the setting, its item reopens it, and the
		/// clear item empties both.
		/// </summary>
		[Fact]
		public void RecentFileReopensAndTheListClears()
		{
			string file = Tiff(TestSupport.NewFolder(), "最近.tif");
			string before = Properties.Settings.Default.RecentlyOpenedFiles;
			Properties.Settings.Default.RecentlyOpenedFiles = "";
			MainForm main = TestSupport.MainWindow();
			try
			{
				TestSupport.Open(main, file).Close();
				Application.DoEvents();
				Assert.Equal(file, Properties.Settings.Default.RecentlyOpenedFiles);
				Assert.Equal(file + "(&1)", TestSupport.Field<ToolStripItem>(main, "recentFile0ToolStripMenuItem").Text);
				Assert.Empty(main.MdiChildren);
				// An error box (the job broken) is answered, so the test fails and restores the setting.
				Assert.Empty(TestSupport.Messages(() => TestSupport.Menu(main, "recentFile0ToolStripMenuItem")));
				Assert.Equal(file, ((IForm)main.MdiChildren.Single()).Image.CurrentFile[0]);
				TestSupport.Menu(main, "最近開いたファイル一覧を消去RToolStripMenuItem");
				Assert.Equal("", Properties.Settings.Default.RecentlyOpenedFiles);
				Assert.False(TestSupport.Field<ToolStripItem>(main, "最近開いたファイルToolStripMenuItem").Enabled);
				Assert.False(TestSupport.Field<ToolStripItem>(main, "recentFile0ToolStripMenuItem").Available);
			}
			finally
			{
				main.Close();
				Properties.Settings.Default.RecentlyOpenedFiles = before;
				Properties.Settings.Default.Save();
			}
		}

		/// <summary>
		/// Closing a changed image asks first. Cancel keeps it (Close), No closes it (Close all),
		/// Yes saves it under the name chosen and lets the program end (Exit).
		/// </summary>
		[Fact]
		public void ClosingAChangedImageAsksToSaveIt()
		{
			string dir = TestSupport.NewFolder(), file = Tiff(dir, "変更.tif"), saved = Path.Combine(dir, "保存.tif");
			MainForm main = TestSupport.MainWindow();
			try
			{
				IForm form = TestSupport.Open(main, file);
				form.Image.Changed = true;
				string asked = null;
				TestSupport.Answer<SaveCheckMessageBox>(box =>
				{
					asked = TestSupport.Find<TextBox>(box, "textBoxFileName").Text;
					TestSupport.Find<Button>(box, "buttonCxl").PerformClick();
				});
				TestSupport.Menu(main, "閉じるToolStripMenuItem");
				Assert.Contains("変更.tif", asked);
				Assert.Same(form, main.MdiChildren.Single());
				TestSupport.Answer<SaveCheckMessageBox>(box => TestSupport.Find<Button>(box, "buttonNo").PerformClick());
				TestSupport.Menu(main, "全て閉じるToolStripMenuItem");
				Assert.Empty(main.MdiChildren);
				Assert.False(File.Exists(saved));

				TestSupport.Open(main, file).Image.Changed = true;
				TestSupport.Answer<SaveCheckMessageBox>(box => TestSupport.Find<Button>(box, "buttonYes").PerformClick());
				TestSupport.AnswerFile(saved);
				TestSupport.Menu(main, "終了ToolStripMenuItem");
				Assert.True(main.IsDisposed && File.Exists(saved));
				var image = new Image();
				Assert.True(image.Load(saved));
				Assert.Equal(19 + 9, image.GetPixel(0, 19, 9));
				image.Dispose();
			}
			finally { TestSupport.Close(main); }
		}

		/// <summary> Help > how to use points to the manual. </summary>
		[Fact]
		public void HowToUsePointsToTheManual()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				Assert.Contains("マニュアル(PDF形式)", Assert.Single(TestSupport.Messages(() => TestSupport.Menu(main, "使い方ToolStripMenuItem"))));
			}
			finally { main.Close(); }
		}

		/// <summary> The About box shows the program's name and version and closes on a click. </summary>
		[Fact]
		public void AboutBoxShowsNameAndVersionAndClosesOnAClick()
		{
			MainForm main = TestSupport.MainWindow();
			try
			{
				TestSupport.Menu(main, "バージョン情報ToolStripMenuItem");
				SplashScreen about = Application.OpenForms.OfType<SplashScreen>().Single();
				Version version = typeof(MainForm).Assembly.GetName().Version;
				Label name = TestSupport.Find<Label>(about, "labelName"), text = TestSupport.Find<Label>(about, "labelVersion");
				Assert.Equal(typeof(MainForm).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product, name.Text);
				Assert.StartsWith("バージョン " + version.Major + "." + version.Minor + "." + version.Build, text.Text);
				Assert.EndsWith("Copyright © Eisei developers", text.Text);
				TestSupport.Raise(text, "OnClick", EventArgs.Empty);
				Assert.True(about.IsDisposed);
			}
			finally { main.Close(); }
		}

		/// <summary>
		/// A middle click with Ctrl held on Help > version information shows the debug menu, and
		/// another hides it; without Ctrl nothing changes. Ctrl is held as Mono's X11 keyboard records
		/// a key press: in its table of keys down, which Control.ModifierKeys reads.
		/// </summary>
		[Fact]
		public void CtrlMiddleClickOnVersionTogglesTheDebugMenu()
		{
			MainForm main = TestSupport.MainWindow();
			object keyboard = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			var keys = (byte[])keyboard.GetType().GetField("key_state_table", Hidden).GetValue(keyboard);
			byte ctrl = keys[(int)Keys.ControlKey];
			try
			{
				ToolStripItem version = TestSupport.Field<ToolStripItem>(main, "バージョン情報ToolStripMenuItem"), debug = TestSupport.Field<ToolStripItem>(main, "テストTToolStripMenuItem");
				var middle = new MouseEventArgs(MouseButtons.Middle, 1, 5, 5, 0);
				TestSupport.Raise(version, "OnMouseDown", middle);
				Assert.False(debug.Available);
				keys[(int)Keys.ControlKey] = 0x80;
				TestSupport.Raise(version, "OnMouseDown", middle);
				Assert.True(debug.Available && MainForm.ModeDebugOutput);
				TestSupport.Raise(version, "OnMouseDown", middle);
				Assert.False(debug.Available || MainForm.ModeDebugOutput);
			}
			finally
			{
				keys[(int)Keys.ControlKey] = ctrl;
				MainForm.ModeDebugOutput = false;
				main.Close();
			}
		}
	}
}
