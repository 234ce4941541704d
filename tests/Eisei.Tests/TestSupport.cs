using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OSGeo.GDAL;
using Xunit;

// The windows of one program share the message loop, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Eisei.Tests
{
	/// <summary>
	/// Input files made with GDAL, and the program's main window as Program.Main starts it.
	/// </summary>
	public static class TestSupport
	{
		/// <summary> A new empty folder under the system's temporary folder. </summary>
		public static string NewFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "eisei-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// Writes a GeoTIFF whose pixel (x, y) of band b (0-based) is value(b, x, y).
		/// geoTransform and wkt are left out of the file when null.
		/// </summary>
		public static string WriteGeoTiff(string path, int width, int height, int bands, DataType type,
			Func<int, int, int, double> value, double[] geoTransform = null, string wkt = null)
		{
			Gdal.AllRegister();
			Dataset ds = Gdal.GetDriverByName("GTiff").Create(path, width, height, bands, type, null);
			if (geoTransform != null) ds.SetGeoTransform(geoTransform);
			if (wkt != null) ds.SetProjection(wkt);
			var buf = new float[width * height];
			var handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
			try
			{
				for (int b = 0; b < bands; b++)
				{
					for (int y = 0; y < height; y++)
						for (int x = 0; x < width; x++)
							buf[y * width + x] = (float)value(b, x, y);
					ds.GetRasterBand(b + 1).WriteRaster(0, 0, width, height, handle.AddrOfPinnedObject(), width, height, DataType.GDT_Float32, 0, 0);
				}
			}
			finally { handle.Free(); }
			ds.Dispose();
			return path;
		}

		/// <summary> WGS84 longitude/latitude, as the program writes it. </summary>
		public const string LatLonWkt = "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]]";

		/// <summary>
		/// Answers the next modal dialog of type T as a user would, once it is shown: answer sets its
		/// controls and presses its button. A message box is answered with T = Form and a check on its text.
		/// </summary>
		public static void Answer<T>(Action<T> answer, Func<T, bool> match = null) where T : Form
		{
			EventHandler idle = null;
			idle = (sender, e) =>
			{
				foreach (Form form in Application.OpenForms)
					if (form is T && form.Visible && form.Modal && (match == null || match((T)form)))
					{
						Application.Idle -= idle;
						answer((T)form);
						return;
					}
			};
			Application.Idle += idle;
		}

		/// <summary> The control of a dialog by its designer name. </summary>
		public static C Find<C>(Form form, string name) where C : Control
		{
			return (C)form.Controls.Find(name, true)[0];
		}

		/// <summary> Presses the button with this text, as on Mono's message boxes and file dialogs. </summary>
		public static void Press(Control parent, string text)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is Button && c.Text == text) { ((Button)c).PerformClick(); return; }
				Press(c, text);
			}
		}

		/// <summary> Answers the next message box that holds this text with the button named. </summary>
		public static void AnswerMessage(string button, string text = "")
		{
			var message = typeof(Form).Assembly.GetType("System.Windows.Forms.MessageBox+MessageBoxForm").GetField("msgbox_text", Hidden);
			Answer<Form>(box => Press(box, button), box => box.GetType() == message.DeclaringType && ((string)message.GetValue(box)).Contains(text));
		}

		/// <summary>
		/// Answers the next file dialog with this path (typed into its file name) or the next folder
		/// dialog with OK, as Mono draws them.
		/// </summary>
		public static void AnswerFile(string path = null)
		{
			Answer<Form>(dialog =>
			{
				foreach (Control c in dialog.Controls)
					if (c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown) c.Text = path;
				foreach (string button in new[] { "Open", "Save", "OK" }) Press(dialog, button);
			}, dialog => dialog.GetType().Name == "DialogForm");
		}

		/// <summary> Runs act, answering each message box it shows with OK; their texts. </summary>
		public static List<string> Messages(Action act)
		{
			FieldInfo text = typeof(Form).Assembly.GetType("System.Windows.Forms.MessageBox+MessageBoxForm").GetField("msgbox_text", Hidden);
			var texts = new List<string>();
			EventHandler idle = (sender, e) =>
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().ToArray())
					if (box.GetType() == text.DeclaringType && box.Visible && box.DialogResult == DialogResult.None)
					{
						texts.Add((string)text.GetValue(box));
						Press(box, "OK");
					}
			};
			Application.Idle += idle;
			try { act(); }
			finally { Application.Idle -= idle; }
			return texts;
		}

		const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary> Runs act as on a machine set to this culture, such as de-DE with its decimal comma. </summary>
		public static void InCulture(string name, Action act)
		{
			var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(name);
			try { act(); }
			finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
		}

		/// <summary> A menu item or control of the main window by its field name. </summary>
		public static T Field<T>(MainForm main, string name)
		{
			return (T)typeof(MainForm).GetField(name, Hidden).GetValue(main);
		}

		/// <summary> Raises an event of a control or menu item through its protected On... method. </summary>
		public static void Raise(object target, string method, EventArgs e)
		{
			target.GetType().GetMethod(method, Hidden, null, new[] { e.GetType() }, null).Invoke(target, new object[] { e });
		}

		/// <summary> The point of form's image panel over the centre of image pixel p. </summary>
		public static System.Drawing.Point OnPanel(IForm form, System.Drawing.Point p)
		{
			// The panel shows the image from its pixel (X, Y), which is negative while the image is narrower than the panel.
			int left = (int)typeof(IForm).GetProperty("X", Hidden).GetValue(form), top = (int)typeof(IForm).GetProperty("Y", Hidden).GetValue(form);
			return new System.Drawing.Point((int)((p.X - left + 0.5) * form.Ratio), (int)((p.Y - top + 0.5) * form.Ratio));
		}

		/// <summary> Marks every image window saved and closes the main window, which would ask to save unsaved results. </summary>
		public static void Close(MainForm main)
		{
			foreach (IForm f in main.MdiChildren) if (f.Image != null) f.Image.Changed = false;
			main.Close();
		}

		/// <summary> Clicks a menu item or toolbar button of the main window, by its field name. </summary>
		public static void Menu(MainForm main, string item)
		{
			Field<ToolStripItem>(main, item).PerformClick();
			Application.DoEvents();
		}

		/// <summary> The main window, shown, with its start-up (Form1_Load) done. </summary>
		public static MainForm MainWindow()
		{
			var main = new MainForm();
			main.Show();
			Application.DoEvents();
			return main;
		}

		/// <summary> Opens a file as File > Open does after the file is chosen, and returns its window. </summary>
		public static IForm Open(MainForm main, string path)
		{
			Assert.True(main.OpenSingleFile_core(path));
			Application.DoEvents();
			// Picked by its file: with no window manager, the new window is not always active yet.
			return (IForm)Array.FindLast(main.MdiChildren, f => ((IForm)f).Image.CurrentFile[0] == path);
		}
	}
}
