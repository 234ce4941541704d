using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Eisei {
	public partial class IForm : Form {
		/// <summary>
		/// States of the mouse interaction. NotReady is the enum default and lasts until Load
		/// finishes. Each *Select state waits for a click. Each *ScrollGrip state is a held left
		/// button that pans the view, and it counts as a click if the button is released without
		/// moving. TrimEndGrip drags out the trim rectangle, and PassEasyGrip is a right-button
		/// drag that measures a line from the press point.
		/// </summary>
		private enum Status {
			NotReady,
			Idle,
			ScrollGrip,
			TrimStartSelect,
			TrimEndGrip,
			TrimStartReselect,
			Trim2StartSelect,
			Trim2StartScrollGrip,
			Trim2EndSelect,
			Trim2EndScrollGrip,
			PointSelect,
			PointScrollGrip,
			PassSelect,
			PassScrollGrip,
			PassVertexSelect,
			PassVertexScrollGrip,
			PassEasyGrip,
			PolygonSelect,
			PolygonVertexSelect,
			PolygonVertexScrollGrip,
			PolygonScrollGrip,
		}
		/// <summary>
		/// Bitmap of panel size (w by h, created by InitBitmapAndPalette in panel_Resize) that
		/// Image paints the visible region into; null until the first successful resize, and ReDraw
		/// and DrawBitmapAutoInterleave do nothing while it is null.
		/// </summary>
		Bitmap bmp;
		/// <summary>
		/// Graphics from panel.CreateGraphics, recreated on each resize and disposed on close; all
		/// drawing, including Paint, goes straight to it instead of through
		/// PaintEventArgs.Graphics.
		/// </summary>
		Graphics panel_g;
		/// <summary>
		/// X_dontuse and Y_dontuse back the X and Y properties and should only be written through
		/// them so clamping applies; W and H are set by the w and h setters to the panel size times
		/// iRatio.
		/// </summary>
		private int X_dontuse, Y_dontuse, W, H;
		/// <summary>
		/// Limits for the view origin: X runs from X_min = -W/2 up to below X_max = Image.Width -
		/// W/2, so the view can scroll until half of it hangs past either image edge.
		/// </summary>
		private int X_min, Y_min, X_max, Y_max;
		/// <summary>
		/// Trim corners in image pixels as picked, in either order; selectRegion_correct sorts them
		/// into the Min/Max fields.
		/// </summary>
		private int X_trimStart, Y_trimStart, X_trimEnd, Y_trimEnd;
		/// <summary>
		/// Sorted, inclusive trim rectangle used for drawing, the size check and ExecTrim.
		/// </summary>
		private int X_trimMin, Y_trimMin, X_trimMax, Y_trimMax;
		/// <summary>
		/// Image pixel under the mouse, clamped into the image by panel_MouseMove.
		/// </summary>
		private int X_cursor, Y_cursor;
		/// <summary>
		/// View origin at the moment the left button went down; panning adds the scaled mouse
		/// offset from x_grab,y_grab to it.
		/// </summary>
		private int X_grab, Y_grab;
		/// <summary>
		/// Setter clamps into [X_min, X_max - 1], checking the upper limit first. Example:
		/// Image.Width 1000, W 400 gives X_min -200 and X_max 800, so 900 is stored as 799 and -300
		/// as -200.
		/// </summary>
		private int X {
			get {
				return this.X_dontuse;
			}
			set {
				this.X_dontuse = value;
				if (this.X_dontuse >= this.X_max) {
					this.X_dontuse = this.X_max - 1;
				} else if (this.X < this.X_min) {
					this.X_dontuse = this.X_min;
				}
			}
		}
		/// <summary>
		/// Same clamping as X, on Y_min and Y_max.
		/// </summary>
		private int Y {
			get {
				return this.Y_dontuse;
			}
			set {
				this.Y_dontuse = value;
				if (this.Y_dontuse >= this.Y_max) {
					this.Y_dontuse = this.Y_max - 1;
				} else if (this.Y_dontuse < this.Y_min) {
					this.Y_dontuse = this.Y_min;
				}
			}
		}
		/// <summary>
		/// Panel size in screen pixels behind w and h.
		/// </summary>
		private int w_dontuse, h_dontuse;
		/// <summary>
		/// Screen position of the last left or right press; MouseMove returns while the pointer is
		/// still there, and MouseUp compares with it to tell a click from a drag.
		/// </summary>
		private int x_grab, y_grab;
		/// <summary>
		/// Setter stores the panel width and derives W, X_min, X_max and the horizontal scroll
		/// range. It reads Image.Width and iRatio, so it needs a loaded image, and the Ratio setter
		/// reruns it to pick up a new zoom. Example: w 776, Ratio 0.5 (iRatio 2), Image.Width 3000
		/// gives W 1552, X_min -776, X_max 2224.
		/// </summary>
		private int w {
			get {
				return this.w_dontuse;
			}
			set {
				this.w_dontuse = value;
				this.W = (int)(this.w_dontuse * this.iRatio);
				this.X_min = -this.W / 2;
				this.X_max = this.Image.Width - this.W / 2;
				MainForm.CONT_CHECK_AND_SUSPEND();
				this.hScrollBar.Minimum = this.X_min;
				// With Maximum = X_max + W - 1 and LargeChange = W, the largest value the scroll
				// bar can reach (Maximum - LargeChange + 1) is X_max.
				this.hScrollBar.Maximum = this.X_max + this.W - 1;
				this.hScrollBar.LargeChange = this.W;
				MainForm.CONT_RESUME();
			}
		}
		/// <summary>
		/// Vertical twin of w: derives H, Y_min, Y_max and the vertical scroll-bar range from the
		/// panel height and iRatio.
		/// </summary>
		private int h {
			get {
				return this.h_dontuse;
			}
			set {
				this.h_dontuse = value;
				this.H = (int)(this.h_dontuse * this.iRatio);
				this.Y_min = -this.H / 2;
				this.Y_max = this.Image.Height - this.H / 2;
				MainForm.CONT_CHECK_AND_SUSPEND();
				this.vScrollBar.Minimum = this.Y_min;
				this.vScrollBar.Maximum = this.Y_max + this.H - 1;
				this.vScrollBar.LargeChange = this.H;
				MainForm.CONT_RESUME();
			}
		}
		/// <summary>
		/// Line or polygon being built, or the one-vertex line of a right-button drag. ShowMark
		/// draws it after the stored marks, and markPass and markPolygon add this very object to
		/// Image.Marks, so a fresh one is created (ChangeMarkMode, right press in Idle) before the
		/// next mark.
		/// </summary>
		Mark markStub;
		/// <summary>
		/// ratio_dontuse is screen pixels per image pixel; iRatio caches its reciprocal for
		/// screen-to-image conversions.
		/// </summary>
		private float ratio_dontuse, iRatio;
		/// <summary>
		/// Setter updates iRatio, then reassigns w and h to their current values so W, H, the
		/// limits and the scroll bars follow the new zoom. It neither moves X,Y nor redraws;
		/// RatioChange does both. Example: Ratio 2 on a 776-pixel-wide panel gives W 388.
		/// </summary>
		public float Ratio {
			get {
				return this.ratio_dontuse;
			}
			set {
				this.ratio_dontuse = value;
				this.iRatio = 1.0f / value;
				this.w = this.w_dontuse;
				this.h = this.h_dontuse;
			}
		}
		/// <summary>
		/// Current interaction state; NotReady until ImageForm_Load sets Idle at its end.
		/// </summary>
		Status status;
		/// <summary>
		/// Set to null in FormClosed, and panel_Resize checks for that.
		/// </summary>
		public Image Image = new Image();
		public LegendControl LegendControl;
		/// <summary>
		/// Black with alpha 64; drawn one pixel beside white or colored strokes so they stay
		/// visible on light image areas.
		/// </summary>
		Pen penTransBlack = new Pen(Color.FromArgb(64, Color.Black), 1);
		/// <summary>
		/// True only when the last plain mouse move found the pointer inside the image;
		/// statusOutput skips the status bar otherwise.
		/// </summary>
		bool cursorOver;
		/// <summary>
		/// Limits showMessage to one overlay per blit; ReDraw clears it because the blit paints
		/// over the message.
		/// </summary>
		bool messageShown;
		/// <summary>
		/// Other image window whose bitmap displaylink shows and whose pixel value statusOutput
		/// reports; null when not linked.
		/// </summary>
		public IForm LinkTarget;
		/// <summary>
		/// Set by ExecSynchronization only when both scale and position matched; displaylink needs
		/// it on this form and on LinkTarget.
		/// </summary>
		public bool FullySynchronized;

		/// <summary>
		/// Opens one file. timer_Tick is wired here because the designer sets only the interval. If
		/// Image.Load fails the form is closed and disposed inside the constructor, and the caller
		/// still receives that object.
		/// </summary>
		public IForm(Form parent, string filename, bool temporary, Image.ChannelLoadHandler.Engine engine = Image.ChannelLoadHandler.Engine.Unknown) {
			this.InitializeComponent();
			this.MdiParent = parent;
			this.timer.Tick += new EventHandler(this.timer_Tick);
			if (!this.Image.Load(filename, temporary, OSGeo.GDAL.DataType.GDT_Unknown, engine)) {
				base.Close();
				base.Dispose();
			}
		}
		/// <summary>
		/// Builds one image from the given channels of several files, passing the conversion, warp
		/// and scaling options to Image.Load; failure is handled the same way as in the single-file
		/// constructor.
		/// </summary>
		public IForm(Form parent, string[] fileNames, int[] channels, OSGeo.GDAL.DataType dataTypeConvert, string basisFileName, bool warp = false, int interpolation = 1, bool[] autoConvert = null, float[] a = null, float[] b = null) {
			this.InitializeComponent();
			this.MdiParent = parent;
			this.timer.Tick += new EventHandler(this.timer_Tick);
			if (!this.Image.Load(fileNames, channels, basisFileName, dataTypeConvert, warp, interpolation, autoConvert, a, b)) {
				base.Close();
				base.Dispose();
			}
		}

		/// <summary>
		/// panel_g is created first because the rest of the form draws only through it.
		/// </summary>
		private void ImageForm_Load(object sender, EventArgs e) {
			this.panel_g = this.panel.CreateGraphics();

			// In tile view the fixed border and hidden buttons from the designer stay; otherwise
			// the window becomes resizable with minimize and maximize.
			if (!((MainForm)this.MdiParent).ModeViewTile) {
				this.FormBorderStyle = FormBorderStyle.Sizable;
				this.MaximizeBox = true;
				this.MinimizeBox = true;
			}

			this.UpdateTitleText();
			// w and h are set before Ratio; iRatio is still 0 here, so W and H are 0 until the
			// Ratio setter recomputes them.
			this.w = this.panel.Width;
			this.h = this.panel.Height;
			// Tries ZoomRatioList entries 0 to 5 in order and stops at the first where the scaled
			// image is wider than 70% of the parent width or taller than 70% of its height; if
			// none does, entry 5 stays. Example: a 2000-pixel-wide image in a 1000-pixel parent
			// stops at the first entry whose ratio gives more than 700, such as 0.5.
			for (int i = 0; i <= 5; ++i) {
				this.Ratio = MainForm.ZoomRatioList[i];
				if (this.Image.Width * this.Ratio > this.MdiParent.Size.Width * 0.7)
					break;
				if (this.Image.Height * this.Ratio > this.MdiParent.Size.Height * 0.7)
					break;
			}
			// Going through the X and Y setters clamps 0 into the current limits.
			this.X_cursor = this.X = 0;
			this.Y_cursor = this.Y = 0;
			this.cursorOver = false;

			// The legend is built after the zoom is final so it starts with the right scale.
			this.LegendControl = new LegendControl((MainForm)this.MdiParent, this.panel, this.Image, this.Ratio);
			((MainForm)this.MdiParent).AutoDisplayLink();

			// Idle is set last; ImageForm_Activated returns while NotReady, since it reads
			// LegendControl.
			this.status = Status.Idle;
		}
		/// <summary>
		/// Unlinks this form in MainForm, then disposes the image, bitmap and graphics; the null
		/// Image turns later panel_Resize calls into no-ops.
		/// </summary>
		private void ImageForm_FormClosed(object sender, FormClosedEventArgs e) {
			((MainForm)this.MdiParent).DeActivateLink(this);

			this.Image.Dispose();
			this.Image = null;
			if (this.bmp != null) {
				this.bmp.Dispose();
				this.bmp = null;
			}
			if (this.panel_g != null) {
				this.panel_g.Dispose();
				this.panel_g = null;
			}
		}
		/// <summary>
		/// Asks only when Image.Changed. Yes activates this form and calls MainForm.Save(false),
		/// cancelling the close if it returns false; Cancel cancels the close; any other answer
		/// closes without saving.
		/// </summary>
		private void ImageForm_FormClosing(object sender, FormClosingEventArgs e) {
			if (this.Image.Changed) {
				DialogResult result = SaveCheckMessageBox.ShowMessage(this.Text);
				if (result == DialogResult.Yes) {
					this.Activate();
					if (!((MainForm)this.MdiParent).Save(false)) {
						e.Cancel = true;
					}
				} else if (result == DialogResult.Cancel) {
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// In tile view a window message 0x112 whose WParam masked with 0xFFF0 equals 0xF010 gets a
		/// zero result and is not passed to the base class; every other message goes through
		/// normally.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m) {
			if (((MainForm)this.MdiParent).ModeViewTile && m.Msg == 0x112) {
				if ((m.WParam.ToInt32() & 0xFFF0) == 0xF010) {
					m.Result = System.IntPtr.Zero;
					return;
				}
			}

			base.WndProc(ref m);
		}
		/// <summary>
		/// Pushes this form's zoom and its legend, scale and link states to MainForm's menu and
		/// toolbar checks, with the check updates bracketed by the suspend calls. The icon turns
		/// green here and gray in IForm_Deactivate.
		/// </summary>
		private void ImageForm_Activated(object sender, EventArgs e) {
			if (this.status == Status.NotReady)
				return;

			((MainForm)this.MdiParent).DisplayRatio(this.Ratio);
			MainForm.CONT_CHECK_AND_SUSPEND();
			((MainForm)this.MdiParent).toolStripLegend.Checked = ((MainForm)this.MdiParent).凡例表示ToolStripMenuItem.Checked = (this.LegendControl.凡例の表示 == LegendControl.ShowType.表示する);
			((MainForm)this.MdiParent).toolStripScale.Checked = ((MainForm)this.MdiParent).縮尺表示ToolStripMenuItem.Checked = (this.LegendControl.縮尺の表示 == LegendControl.ShowType.表示する);
			((MainForm)this.MdiParent).他の画像とリンクLToolStripMenuItem.Checked = (this.LinkTarget != null);
			MainForm.CONT_RESUME();
			((MainForm)this.MdiParent).UpdateModeButtons_CallFromIForm();

			this.Icon = Properties.Resources.ColorIconGreen;
			this.UpdateTitleText();
		}

		/// <summary>
		/// Recomputes w and h from the new panel size. When the image is smaller than the view in
		/// either direction, both X and Y are centered. Example: Image.Width 400, w 776, iRatio 1
		/// gives X = (400 - 776) / 2 = -188, inside X_min -388. The bitmap is then rebuilt at the
		/// new size, re-rendered and blitted without overlays.
		/// </summary>
		private void panel_Resize(object sender, EventArgs e) {
			if (this.Image == null) {
				return;
			}
			this.w = this.panel.Width;
			this.h = this.panel.Height;
			if (this.Image.Width < this.w*this.iRatio || this.Image.Height < this.h*this.iRatio) {
				this.X = (int)(this.Image.Width - this.w*this.iRatio)/2;
				this.Y = (int)(this.Image.Height - this.h*this.iRatio)/2;
			}
			if (this.bmp != null) {
				this.bmp.Dispose();
			}

			// If the bitmap cannot be built the method returns before rendering, and panel_g keeps
			// its old Graphics.
			if (!this.Image.InitBitmapAndPalette(out this.bmp, this.w, this.h)) {
				return;
			}

			this.DrawBitmapAutoInterleave();
			if (this.panel_g != null) {
				this.panel_g.Dispose();
			}
			this.panel_g = this.panel.CreateGraphics();
			this.ReDraw(false);
		}
		/// <summary>
		/// Ignores e.Graphics and repaints through panel_g with full overlays.
		/// </summary>
		private void panel_Paint(object sender, PaintEventArgs e) {
			this.ReDraw();
		}
		/// <summary>
		/// Clears MainForm's hovered-child reference and hides the tooltip; the redraw removes
		/// overlays that follow the cursor.
		/// </summary>
		private void panel_MouseLeave(object sender, EventArgs e) {
			((MainForm)this.MdiParent).MdiChildMouseOver = null;
			this.toolTipInImage.Hide(this);
			this.ReDraw();
		}

		/// <summary>
		/// Has the Image paint the view at X,Y and Ratio into bmp. The full-resolution path (fourth
		/// argument true) runs only when fullResolution is set, the image is interleaved and Ratio
		/// is at least FullResRatioThresh. Otherwise the other path runs unless reDrawInInterleave
		/// is false. Dragging passes false for a quick render at each step; releasing passes (true,
		/// false), which re-renders only when the full-resolution path applies and keeps the quick
		/// bitmap otherwise.
		/// </summary>
		private void DrawBitmapAutoInterleave(bool fullResolution = true, bool reDrawInInterleave = true) {
			if (bmp == null) {
				return;
			}
			if (fullResolution && this.Image.Interleaved && Ratio >= Image.FullResRatioThresh) {
				this.Image.DrawBitmap(bmp, X, Y, Ratio, true, false);
			} else {
				if (reDrawInInterleave) {
					this.Image.DrawBitmap(bmp, X, Y, Ratio, false, false);
				}
			}
		}

		/// <summary>
		/// On OK, replaces the enhancement and loads its lookup table into Image.ViewLUT, then
		/// replaces the palette, disposing the old one. It applies the palette to bmp, marks the
		/// image changed, re-renders, refreshes the legend, blits and updates the title. The dialog
		/// is disposed whatever the result.
		/// </summary>
		public void LevelSlice() {
			EnhanceLvDlg dlg = new EnhanceLvDlg(this.Image);
			if (dlg.ShowDialog() == DialogResult.OK) {
				this.Image.Enhance = new InfoEnhance(dlg.Enhance);
				this.Image.Enhance.LoadLUT(this.Image.ViewLUT);
				if (this.Image.Palette != null) {
					this.Image.Palette.Dispose();
				}
				this.Image.Palette = new InfoPalette(dlg.Palette);
				this.Image.SetPalette(ref this.bmp, this.Image.Palette);
				this.Image.Changed = true;
				this.DrawBitmapAutoInterleave();
				this.LegendControl.UpdateImageProperty(this.Image.Palette, this.Image.Enhance, this.Image.FileInfo);
				this.ReDraw(false);
				this.UpdateTitleText();
			}
			dlg.Dispose();
		}
		/// <summary>
		/// One-channel images get the level-slice dialog with a palette and legend update; other
		/// channel counts get the multi-channel dialog, which changes only the enhancement and
		/// leaves palette and legend as they are.
		/// </summary>
		public void Enhance() {
			if (this.Image.Channel == 1) {
				Enhance1ChDlg dlg = new Enhance1ChDlg(this.Image);
				if (dlg.ShowDialog() == DialogResult.OK) {
					this.Image.Enhance = new InfoEnhance(dlg.Enhance);
					this.Image.Enhance.LoadLUT(this.Image.ViewLUT);
					if (this.Image.Palette != null) {
						this.Image.Palette.Dispose();
					}
					this.Image.Palette = new InfoPalette(dlg.Palette);
					this.Image.SetPalette(ref this.bmp, this.Image.Palette);
					this.Image.Changed = true;
					this.DrawBitmapAutoInterleave();
					this.LegendControl.UpdateImageProperty(this.Image.Palette, this.Image.Enhance, this.Image.FileInfo);
					this.ReDraw(false);
					this.UpdateTitleText();
				}
				dlg.Dispose();
			} else {
				Enhance3chDlg dlg = new Enhance3chDlg(this.Image);
				if (dlg.ShowDialog() == DialogResult.OK) {
					this.Image.Enhance = new InfoEnhance(dlg.Enhance);
					this.Image.Enhance.LoadLUT(this.Image.ViewLUT);
					this.Image.Changed = true;
					this.DrawBitmapAutoInterleave();
					this.ReDraw(false);
					this.UpdateTitleText();
				}
				dlg.Dispose();
			}
		}
		/// <summary>
		/// Blits bmp at panel origin. A fast redraw skips all overlays and is used during panning.
		/// </summary>
		private void ReDraw(bool fast = false) {
			if (bmp == null) {
				return;
			}
			this.panel_g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
			if (!fast) {
				if (status == Status.TrimEndGrip || status == Status.TrimStartReselect) {
					// Rectangle covers the inclusive trim pixels: width (max - min + 1) * Ratio -
					// 1. Example: columns 10 to 19, X 0, Ratio 2 give x 20 and width 19, so the
					// right edge sits on screen column 39, the last column of pixel 19.
					float x = (X_trimMin - X)*Ratio;
					float y = (Y_trimMin - Y)*Ratio;
					float w = (X_trimMax - X_trimMin+1)*Ratio-1;
					float h = (Y_trimMax - Y_trimMin+1)*Ratio-1;
					this.panel_g.DrawRectangle(Pens.White, x, y, w, h);
					this.panel_g.DrawRectangle(penTransBlack, x - 1, y - 1, w + 2, h + 2);
					this.panel_g.DrawRectangle(penTransBlack, x + 1, y + 1, w - 2, h - 2);
				}
				this.ShowMark();
			}
			this.panel_g.Flush();
			this.messageShown = false;
		}
		/// <summary>
		/// Draws the message at the panel's top-left plus 10 pixels, on a translucent yellow box
		/// sized by MeasureString. Returns false without drawing if a message has been shown since
		/// the last blit.
		/// </summary>
		private bool showMessage(string message) {
			if (this.messageShown) {
				return false;
			}
			SizeF size = this.panel_g.MeasureString(message, this.panel.Font);
			this.panel_g.FillRectangle(new SolidBrush(Color.FromArgb(160, Color.Yellow)), this.panel.Bounds.X + 10, this.panel.Bounds.Y + 10, size.Width, size.Height);
			this.panel_g.DrawString(message, this.panel.Font, Brushes.Black, this.panel.Bounds.X + 10, this.panel.Bounds.Y + 10);
			this.messageShown = true;
			return true;
		}
		/// <summary>
		/// Converts lat/lon to an image pixel through MapInfo, then to screen space with +0.5 for
		/// the pixel center. Example: x 105, X 100, Ratio 2 give tx 11. Each arm runs 5 to 20
		/// pixels from the center, in white flanked by translucent black. It is drawn straight to
		/// the panel, so the next ReDraw erases it.
		/// </summary>
		public void ShowCross(double lat, double lon) {
			int x, y;
			this.Image.MapInfo.GetXY(lat, lon, out x, out y);
			int tx = (int)((x - X + 0.5)*Ratio);
			int ty = (int)((y - Y + 0.5)*Ratio);
			this.panel_g.DrawLine(Pens.White, tx - 20, ty, tx - 5, ty);
			this.panel_g.DrawLine(Pens.White, tx + 5, ty, tx + 20, ty);
			this.panel_g.DrawLine(Pens.White, tx, ty - 20, tx, ty - 5);
			this.panel_g.DrawLine(Pens.White, tx, ty + 5, tx, ty + 20);
			this.panel_g.DrawLine(this.penTransBlack, tx - 20, ty - 1, tx - 5, ty - 1);
			this.panel_g.DrawLine(this.penTransBlack, tx - 20, ty + 1, tx - 5, ty + 1);
			this.panel_g.DrawLine(this.penTransBlack, tx + 5, ty - 1, tx + 20, ty - 1);
			this.panel_g.DrawLine(this.penTransBlack, tx + 5, ty + 1, tx + 20, ty + 1);
			this.panel_g.DrawLine(this.penTransBlack, tx - 1, ty - 20, tx - 1, ty - 5);
			this.panel_g.DrawLine(this.penTransBlack, tx + 1, ty - 20, tx + 1, ty - 5);
			this.panel_g.DrawLine(this.penTransBlack, tx - 1, ty + 5, tx - 1, ty + 20);
			this.panel_g.DrawLine(this.penTransBlack, tx + 1, ty + 5, tx + 1, ty + 20);
		}
		/// <summary>
		/// Does nothing unless MainForm.ModeShowMark. tx,ty is the cursor in screen space, where
		/// lines under construction end.
		/// </summary>
		public void ShowMark() {
			if (!((MainForm)this.MdiParent).ModeShowMark) {
				return;
			}
			Pen pen = new Pen(Color.Empty);
			int tx = (int)((X_cursor - X + 0.5) * Ratio);
			int ty = (int)((Y_cursor - Y + 0.5) * Ratio);
			// Runs Count + 1 times; the extra pass draws markStub, but only in PassEasyGrip,
			// PassScrollGrip, PassSelect, PolygonScrollGrip and PolygonSelect, and otherwise ends
			// the loop.
			for (int i = 0; i <= this.Image.Marks.Count; ++i) {
				bool isStubNow = false;
				if (i == this.Image.Marks.Count) {
					if (status != Status.PassEasyGrip && status != Status.PassScrollGrip && status != Status.PassSelect && status != Status.PolygonScrollGrip && status != Status.PolygonSelect)
						break;
					else {
						isStubNow = true;
					}
				}
				Mark mark = isStubNow ? this.markStub : this.Image.Marks[i];
				int[] tx_ = new int[mark.Size];
				int[] ty_ = new int[mark.Size];
				pen.Color = mark.Color;
				this.Image.Marks.EditVertexStub(this.X_cursor, this.Y_cursor);
				for (int j = 0; j < mark.Size; ++j) {
					// Same image-to-screen mapping as ShowCross, with +0.5 aiming at the pixel
					// center.
					tx_[j] = (int)((mark.X[j] - X + 0.5)*Ratio);
					ty_[j] = (int)((mark.Y[j] - Y + 0.5)*Ratio);
				}
				switch (mark.Type) {
				case MarkType.Point:
					int _tx = tx_[0];
					int _ty = ty_[0];
					// Points are drawn only when their center falls inside the panel. The memo is
					// drawn eight times in black at one-pixel offsets and then in the mark color,
					// which outlines the text.
					if (_tx >= 0 && _tx < w && _ty >= 0 && _ty < h) {
						this.panel_g.DrawLine(pen, _tx, _ty - 5, _tx, _ty - 20);
						this.panel_g.DrawLine(pen, _tx, _ty + 5, _tx, _ty + 20);
						this.panel_g.DrawLine(pen, _tx - 5, _ty, _tx - 20, _ty);
						this.panel_g.DrawLine(pen, _tx + 5, _ty, _tx + 20, _ty);
						this.panel_g.DrawLine(this.penTransBlack, _tx - 1, _ty - 5, _tx - 1, _ty - 20);
						this.panel_g.DrawLine(this.penTransBlack, _tx - 1, _ty + 5, _tx - 1, _ty + 20);
						this.panel_g.DrawLine(this.penTransBlack, _tx - 5, _ty - 1, _tx - 20, _ty - 1);
						this.panel_g.DrawLine(this.penTransBlack, _tx + 5, _ty - 1, _tx + 20, _ty - 1);
						this.panel_g.DrawLine(this.penTransBlack, _tx + 1, _ty - 5, _tx + 1, _ty - 20);
						this.panel_g.DrawLine(this.penTransBlack, _tx + 1, _ty + 5, _tx + 1, _ty + 20);
						this.panel_g.DrawLine(this.penTransBlack, _tx - 5, _ty + 1, _tx - 20, _ty + 1);
						this.panel_g.DrawLine(this.penTransBlack, _tx + 5, _ty + 1, _tx + 20, _ty + 1);
						this.panel_g.DrawString(mark.Memo, this.panel.Font, Brushes.Black, _tx + 5 + 1, _ty + 5 - 1);
						this.panel_g.DrawString(mark.Memo, this.panel.Font, Brushes.Black, _tx + 5 + 1, _ty + 5 + 1);
						this.panel_g.DrawString(mark.Memo, this.panel.Font, Brushes.Black, _tx + 5 - 1, _ty + 5 + 1);
						this.panel_g.DrawString(mark.Memo, this.panel.Font, Brushes.Black, _tx + 5 - 1, _ty + 5 - 1);
						this.panel_g.DrawString(mark.Memo, this.panel.Font, Brushes.Black, _tx + 5 + 1, _ty + 5 + 0);
						this.panel_g.DrawString(mark.Memo, this.panel.Font, Brushes.Black, _tx + 5 + 0, _ty + 5 + 1);
						this.panel_g.DrawString(mark.Memo, this.panel.Font, Brushes.Black, _tx + 5 - 1, _ty + 5 + 0);
						this.panel_g.DrawString(mark.Memo, this.panel.Font, Brushes.Black, _tx + 5 + 0, _ty + 5 - 1);
						this.panel_g.DrawString(mark.Memo, this.panel.Font, pen.Brush, _tx + 5, _ty + 5);
					}
					break;
				case MarkType.Pass:
					// Each vertex gets a ±5-pixel cross and a segment to the next one; for the
					// stub, the last vertex also connects to the cursor.
					for (int j = 0; j < mark.Size; ++j) {
						this.panel_g.DrawLine(pen, tx_[j] - 5, ty_[j], tx_[j] + 5, ty_[j]);
						this.panel_g.DrawLine(pen, tx_[j], ty_[j] - 5, tx_[j], ty_[j] + 5);
						if (j < mark.Size - 1) {
							this.panel_g.DrawLine(pen, tx_[j], ty_[j], tx_[j + 1], ty_[j + 1]);
						} else if (isStubNow) {
							this.panel_g.DrawLine(pen, tx_[j], ty_[j], tx, ty);
						}
					}
					if (!isStubNow) {
						// Stored lines read vertex 1 here, so they need at least two vertices;
						// markPass is only reached with two or more. The memo goes above the first
						// vertex when the first segment heads down-right, below it otherwise.
						if (tx_[1] - tx_[0]>0 && ty_[1] - ty_[0]>0) {
							this.panel_g.DrawString(mark.Memo, this.panel.Font, pen.Brush, tx_[0] + 5, ty_[0] - 5 - this.panel.Font.Height);
						} else {
							this.panel_g.DrawString(mark.Memo, this.panel.Font, pen.Brush, tx_[0] + 5, ty_[0] + 5);
						}
					}
					break;
				case MarkType.Polygon:
					// The stub polygon gets the cursor as an extra point so the fill previews the
					// next vertex; that point has no +0.5 offset.
					Point[] points = new Point[mark.Size + (isStubNow ? 1 : 0)];
					SolidBrush brush = new SolidBrush(Color.FromArgb(26, mark.Color));
					for (int j = 0; j < mark.Size; ++j) {
						points[j].X = tx_[j];
						points[j].Y = ty_[j];
					}
					if (isStubNow) {
						points[mark.Size].X = (int)((X_cursor - X) * Ratio);
						points[mark.Size].Y = (int)((Y_cursor - Y) * Ratio);
					}
					// Fill uses the mark color at alpha 26 with alternate fill, then edges are
					// drawn on top; a stored polygon closes last to first, and a stub closes
					// through the cursor.
					this.panel_g.FillPolygon(brush, points, System.Drawing.Drawing2D.FillMode.Alternate);
					brush.Dispose();
					for (int j = 0; j < mark.Size; ++j) {
						this.panel_g.DrawLine(pen, tx_[j] - 5, ty_[j], tx_[j] + 5, ty_[j]);
						this.panel_g.DrawLine(pen, tx_[j], ty_[j] - 5, tx_[j], ty_[j] + 5);
						if (j < mark.Size - 1) {
							this.panel_g.DrawLine(pen, tx_[j], ty_[j], tx_[j + 1], ty_[j + 1]);
						} else if (isStubNow) {
							this.panel_g.DrawLine(pen, tx_[j], ty_[j], tx, ty);
							this.panel_g.DrawLine(pen, tx_[0], ty_[0], tx, ty);
						} else {
							this.panel_g.DrawLine(pen, tx_[0], ty_[0], tx_[j], ty_[j]);
						}
					}
					if (!isStubNow) {
						// Same memo placement as lines; stored polygons also need a second vertex
						// here.
						if (tx_[1] - tx_[0] > 0 && ty_[1] - ty_[0] > 0) {
							this.panel_g.DrawString(mark.Memo, this.panel.Font, pen.Brush, tx_[0] + 5, ty_[0] - 5 - this.panel.Font.Height);
						} else {
							this.panel_g.DrawString(mark.Memo, this.panel.Font, pen.Brush, tx_[0] + 5, ty_[0] + 5);
						}
					}
					break;
				}
			}
			pen.Dispose();
		}

		/// <summary>
		/// Returns while CONT_CHECK() is true, so values set from code cause no redraw. Otherwise
		/// it moves X to the scroll value, renders the quick way and blits without overlays.
		/// </summary>
		private void hScrollBar_ValueChanged(object sender, EventArgs e) {
			if (MainForm.CONT_CHECK())
				return;
			this.X = this.hScrollBar.Value;
			this.DrawBitmapAutoInterleave(false);
			this.ReDraw(true);
		}
		/// <summary>
		/// Vertical twin of hScrollBar_ValueChanged.
		/// </summary>
		private void vScrollBar_ValueChanged(object sender, EventArgs e) {
			if (MainForm.CONT_CHECK())
				return;
			this.Y = this.vScrollBar.Value;
			this.DrawBitmapAutoInterleave(false);
			this.ReDraw(true);
		}
		/// <summary>
		/// Runs whenever the scroll bar's mouse capture changes. It does the full-resolution render
		/// where it applies, redraws with overlays and asks MainForm to synchronize the other
		/// windows.
		/// </summary>
		private void hScrollBar_MouseCaptureChanged(object sender, EventArgs e) {
			this.DrawBitmapAutoInterleave(true, false);
			this.ReDraw(false);
			((MainForm)this.MdiParent).Synchronize();
		}
		/// <summary>
		/// Vertical twin of hScrollBar_MouseCaptureChanged.
		/// </summary>
		private void vScrollBar_MouseCaptureChanged(object sender, EventArgs e) {
			this.DrawBitmapAutoInterleave(true, false);
			this.ReDraw(false);
			((MainForm)this.MdiParent).Synchronize();
		}

		private void panel_Click(object sender, EventArgs e) {
		}
		private void panel_MouseClick(object sender, MouseEventArgs e) {
		}
		/// <summary>
		/// Any press cancels a pending hover check from the timer.
		/// </summary>
		private void panel_MouseDown(object sender, MouseEventArgs e) {
			if (this.timer.Enabled) {
				this.timer.Enabled = false;
				this.timer.Stop();
			}
			if (e.Button == MouseButtons.Left) {
				if (status == Status.Idle || status == Status.PointSelect || status == Status.PassSelect || status == Status.PassVertexSelect || status == Status.PolygonSelect || status == Status.PolygonVertexSelect) {
					// Maps each waiting state to its grip state; PolygonSelect is the state that
					// falls through to PolygonScrollGrip.
					status = (status == Status.Idle) ? Status.ScrollGrip : (status == Status.PointSelect) ? Status.PointScrollGrip : (status == Status.PassSelect) ? Status.PassScrollGrip : (status == Status.PassVertexSelect) ? Status.PassVertexScrollGrip : (status == Status.PolygonVertexSelect) ? Status.PolygonVertexScrollGrip : Status.PolygonScrollGrip;
					this.panel.Cursor = Cursors.Hand;
					this.x_grab = e.X;
					this.y_grab = e.Y;
					// Press position and origin are saved so panel_MouseMove can pan relative to
					// them and MouseUp can tell a click from a drag.
					this.X_grab = X;
					this.Y_grab = Y;
					if (this.Image.MapInfo != null) {
						double lat, lon;
						// With map info, the cursor's lat/lon goes to MainForm.showCross.
						this.Image.MapInfo.GetLatLon(X_cursor, Y_cursor, out lat, out lon);
						((MainForm)MdiParent).showCross(lat, lon);
					}
					this.toolTipInImage.Hide(this);
				} else if (status == Status.TrimStartSelect || status == Status.TrimStartReselect) {
					status = Status.TrimEndGrip;
					this.X_trimStart = X_cursor;
					this.Y_trimStart = Y_cursor;
				}
			} else if (e.Button == MouseButtons.Right) {
				this.x_grab = e.X;
				this.y_grab = e.Y;
				// A right press in Idle starts a cyan one-vertex line at the cursor for distance
				// measuring during the drag.
				if (status == Status.Idle) {
					status = Status.PassEasyGrip;
					this.markStub = new Mark(Eisei.MarkType.Pass, null, Color.Cyan);
					this.markStub.AppendVertex(X_cursor, Y_cursor);
					this.ReDraw();
				}
			} else if (e.Button == MouseButtons.Middle) {
				// The middle button shows the linked image until it is released.
				this.displaylink(true);
			}

			if (MainForm.ModeDebugOutput) {
				showDebugOutput();
			}
		}
		/// <summary>
		/// While on, it draws LinkTarget's bitmap over this panel at the same screen place, so both
		/// views have to match, which is why tile and synchronize modes and FullySynchronized on
		/// both forms are required; otherwise a message is shown. Turning it off restores this view
		/// with ReDraw.
		/// </summary>
		private void displaylink(bool on) {
			if (on) {
				if (this.LinkTarget != null && status != Status.ScrollGrip && status != Status.PointScrollGrip && status != Status.PassScrollGrip && status != Status.PolygonScrollGrip && status != Status.TrimEndGrip) {
					if (((MainForm)this.MdiParent).ModeViewTile && ((MainForm)this.MdiParent).ModeViewSynchronize) {
						if (this.LinkTarget.FullySynchronized && this.FullySynchronized) {
							this.panel_g.DrawImage(this.LinkTarget.bmp, 0, 0, this.LinkTarget.bmp.Width, this.LinkTarget.bmp.Height);
						} else {
							this.showMessage("位置が合っていないためリンク表示できません");
						}
					} else {
						this.showMessage("「並べる」「連動」がオンでないためリンク表示できません");
					}
				}
			} else {
				this.ReDraw();
			}
		}
		/// <summary>
		/// Moves that leave the pointer at the last press position are ignored.
		/// </summary>
		private void panel_MouseMove(object sender, MouseEventArgs e) {
			if (x_grab - e.X == 0 && y_grab - e.Y == 0)
				return;
			if (status == Status.ScrollGrip || status == Status.PointScrollGrip || status == Status.PassScrollGrip || status == Status.PassVertexScrollGrip || status == Status.PolygonScrollGrip || status == Status.PolygonVertexScrollGrip) {
				// Pans by the mouse offset in image pixels. Example: press at x 300, pointer at
				// 260, iRatio 2 give X = X_grab + 80, so the content follows the hand. The scroll
				// bars are updated only on release.
				this.X = X_grab + (int)((x_grab - e.X) * this.iRatio);
				this.Y = Y_grab + (int)((y_grab - e.Y) * this.iRatio);
				this.DrawBitmapAutoInterleave(false);
				ReDraw(true);
			} else if (status == Status.TrimEndGrip || status == Status.PassEasyGrip) {
				bool drawfull = false;
				if (e.X < 0) {
					// When the captured pointer leaves the panel, each move event scrolls 16 image
					// pixels toward it, and a full render follows.
					this.X -= 16;
					drawfull = true;
				} else if (e.X > this.panel.Width) {
					this.X += 16;
					drawfull = true;
				}
				if (e.Y < 0) {
					this.Y -= 16;
					drawfull = true;
				} else if (e.Y > this.panel.Height) {
					this.Y += 16;
					drawfull = true;
				}
				if (drawfull) {
					this.DrawBitmapAutoInterleave();
				}
				this.X_cursor = this.X + (int)(e.X * this.iRatio);
				this.Y_cursor = this.Y + (int)(e.Y * this.iRatio);
				if (this.X_cursor < 0) {
					this.X_cursor = 0;
				} else if (this.X_cursor >= this.Image.Width) {
					this.X_cursor = this.Image.Width-1;
				}
				if (this.Y_cursor < 0) {
					this.Y_cursor = 0;
				} else if (this.Y_cursor >= this.Image.Height) {
					this.Y_cursor = this.Image.Height-1;
				}
				if (status == Status.TrimEndGrip) {
					this.X_trimEnd = this.X_cursor;
					this.Y_trimEnd = this.Y_cursor;
					// Re-sorts the trim corners so ReDraw's rectangle follows the pointer in any
					// direction.
					this.selectRegion_correct();
				} else if (status == Status.PassEasyGrip) {
					// Without map info no distance can be shown, so the right-drag falls back to
					// Idle.
					if (this.Image.MapInfo == null) {
						status = Status.Idle;
					} else {
						showToolTipPass(e.X, e.Y, true);
					}
				}
				statusOutput();
				this.ReDraw();
			} else {
				// Plain move: tracks the image pixel and sets cursorOver to false when the raw
				// position falls outside the image.
				this.X_cursor = this.X + (int)(e.X * this.iRatio);
				this.Y_cursor = this.Y + (int)(e.Y * this.iRatio);
				this.cursorOver = true;
				if (this.X_cursor < 0) {
					this.X_cursor = 0;
					this.cursorOver = false;
				} else if (this.X_cursor >= this.Image.Width) {
					this.X_cursor = this.Image.Width-1;
					this.cursorOver = false;
				}
				if (this.Y_cursor < 0) {
					this.Y_cursor = 0;
					this.cursorOver = false;
				} else if (this.Y_cursor >= this.Image.Height) {
					this.Y_cursor = this.Image.Height-1;
					this.cursorOver = false;
				}
				// In line and polygon states the redraw moves the segment that ends at the cursor.
				if (status == Status.PassSelect || status == Status.PassVertexSelect || status == Status.PolygonSelect || status == Status.PolygonVertexSelect) {
					this.ReDraw();
				}
				// In Idle the timer (200 ms in the designer) is enabled, and its tick switches the
				// cursor when a mark is near.
				if (status == Status.Idle) {
					this.timer.Enabled = true;
					this.timer.Start();
				}

				statusOutput();
			}
			if (MainForm.ModeDebugOutput) {
				showDebugOutput();
			}
		}
		/// <summary>
		/// The cursor returns to the cross that was swapped for the hand on press.
		/// </summary>
		private void panel_MouseUp(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				this.panel.Cursor = Cursors.Cross;
				if (status == Status.ScrollGrip || status == Status.PointScrollGrip || status == Status.PassScrollGrip || status == Status.PassVertexScrollGrip || status == Status.PolygonScrollGrip || status == Status.PolygonVertexScrollGrip) {
					// Releasing at the press position counts as a click; any other release ends a
					// pan.
					if (e.X == this.x_grab && e.Y == this.y_grab) {
						if (status == Status.ScrollGrip) {
							status = Status.Idle;
							// A click in Idle with marks shown opens the editor for a mark near
							// the cursor.
							if (((MainForm)MdiParent).ModeShowMark) {
								markEditMenu();
							}
						} else if (status == Status.PointScrollGrip) {
							markPoint();
						} else if (status == Status.PassScrollGrip) {
							// Clicking again on the last vertex ends the line, needing two
							// vertices; with only one it just waits for more. Any other pixel adds
							// a vertex until MarkVerticesNumberLimit, and past that the line is
							// recorded.
							if (this.markStub.Size >= 1 && this.markStub.LastX == this.X_cursor && this.markStub.LastY == this.Y_cursor) {
								if (this.markStub.Size >= 2) {
									markPass();
								} else {
									status = Status.PassSelect;
								}
							} else {
								if (this.markStub.Size < MainForm.MarkVerticesNumberLimit) {
									this.markStub.AppendVertex(this.X_cursor, this.Y_cursor);
									status = Status.PassSelect;
									if (this.markStub.Size >= 2) {
										showToolTipPass(e.X, e.Y, false);
									}
								} else {
									MessageBox.Show("これ以上頂点の数を増やすことはできません", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									markPass();
								}
							}
						} else if (status == Status.PassVertexScrollGrip || status == Status.PolygonVertexScrollGrip) {
							// Ends a vertex move or insert started from markEditMenu.
							this.Image.Marks.FinalizeVertexStub();
							status = Status.Idle;
						} else if (status == Status.PolygonScrollGrip) {
							if (this.markStub.Size >= 1 && this.markStub.LastX == this.X_cursor && this.markStub.LastY == this.Y_cursor) {
								if (this.markStub.Size >= 2) {
									markPolygon();
								} else {
									status = Status.PolygonSelect;
								}
							} else {
								if (this.markStub.Size < MainForm.MarkVerticesNumberLimit) {
									this.markStub.AppendVertex(this.X_cursor, this.Y_cursor);
									status = Status.PolygonSelect;
									if (this.markStub.Size >= 2) {
										showToolTipPolygon(e.X, e.Y, false);
									}
								} else {
									MessageBox.Show("これ以上頂点の数を増やすことはできません", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									markPolygon();
								}
							}
						}
						ReDraw();
						((MainForm)MdiParent).Synchronize();
					} else {
						// Pan finished: scroll bars take the new origin while suspended, and the
						// grip state returns to its waiting state.
						MainForm.CONT_CHECK_AND_SUSPEND();
						this.hScrollBar.Value = this.X;
						this.vScrollBar.Value = this.Y;
						MainForm.CONT_RESUME();
						this.toolTipInImage.Hide(this);
						this.DrawBitmapAutoInterleave(true, false);
						ReDraw();
						((MainForm)MdiParent).Synchronize();
						status = (status == Status.ScrollGrip) ? Status.Idle : (status == Status.PointScrollGrip) ? Status.PointSelect : (status == Status.PassScrollGrip) ? Status.PassSelect : (status == Status.PassVertexScrollGrip) ? Status.PassVertexSelect : (status == Status.PolygonScrollGrip) ? Status.PolygonSelect : (status == Status.PolygonVertexScrollGrip) ? Status.PolygonVertexSelect : Status.Idle;
					}
				} else if (status == Status.TrimEndGrip) {
					// Rectangles whose sorted size is under 8 in either direction (max - min < 8)
					// are dropped and trim selection starts over.
					if (X_trimMax - X_trimMin < 8 || Y_trimMax - Y_trimMin < 8) {
						status = Status.TrimStartSelect;
						this.ReDraw();
						return;
					}
					MainForm.CONT_CHECK_AND_SUSPEND();
					this.hScrollBar.Value = this.X;
					this.vScrollBar.Value = this.Y;
					MainForm.CONT_RESUME();
					TrimDialog dlg = new TrimDialog();
					DialogResult result = dlg.ShowDialog();
					switch (result){
					case DialogResult.Yes:
						if (this.Image.MapInfo != null) {
							double lat_s, lon_s, lat_e, lon_e;
							this.Image.MapInfo.GetLatLon(X_trimMin, Y_trimMin, out lat_s, out lon_s);
							this.Image.MapInfo.GetLatLon(X_trimMax, Y_trimMax, out lat_e, out lon_e);
							// With map info, MainForm.trimSync runs first with true; only when
							// that returns true and the user agrees does it run again with false.
							// In every other case only this image is trimmed.
							if (((MainForm)this.MdiParent).trimSync(lat_s, lon_s, lat_e, lon_e, this.Image.MapInfo.Unit, true) && MessageBox.Show("続けて、他の画像も同じ範囲を切り出しますか？\r\n同じ緯度経度の範囲が含まれる画像のみ切り出すことができます。", "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
								((MainForm)this.MdiParent).trimSync(lat_s, lon_s, lat_e, lon_e, this.Image.MapInfo.Unit, false);
							} else {
								this.ExecTrim(X_trimMin, Y_trimMin, X_trimMax, Y_trimMax);
							}
						} else {
							this.ExecTrim(X_trimMin, Y_trimMin, X_trimMax, Y_trimMax);
						}
						// After trimming, the trim menu and toolbar checks are cleared and the
						// form leaves trim mode.
						MainForm.CONT_CHECK_AND_SUSPEND();
						((MainForm)MdiParent).切り出しToolStripMenuItem.Checked = false;
						((MainForm)MdiParent).toolStrip切り出し.Checked = false;
						MainForm.CONT_RESUME();
						this.ChangeTrimMode(false);
						break;
					default:
						// Any other answer keeps the rectangle on screen in TrimStartReselect,
						// where the next press starts a new one.
						status = Status.TrimStartReselect;
						this.ReDraw();
						break;
					}
					dlg.Dispose();
				}
			} else if (e.Button == MouseButtons.Right) {
				// A right click without moving shows the point's location and value; either way
				// the measuring drag ends in Idle.
				if (status == Status.PassEasyGrip) {
					if (e.X == this.x_grab && e.Y == this.y_grab) {
						showToolTipPoint(e.X, e.Y);
					}
					status = Status.Idle;
				} else if ((status == Status.PassSelect || status == Status.PolygonSelect) && (e.X == this.x_grab && e.Y == this.y_grab)) {
					if (this.markStub.Size >= 1) {
						this.markStub.RemoveVertex(this.markStub.Size - 1);
						this.toolTipInImage.Hide(this);
					}
					this.ReDraw();
				}
			} else if (e.Button == MouseButtons.Middle) {
				this.displaylink(false);
			}
			if (MainForm.ModeDebugOutput) {
				showDebugOutput();
			}
		}
		/// <summary>
		/// One-shot: the timer stops itself, then sets the arrow cursor when a mark lies near the
		/// cursor at the current zoom, and the cross otherwise.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e) {
			this.timer.Enabled = false;
			this.timer.Stop();
			if (this.Image.Marks.SearchMarkVicinity(X_cursor, Y_cursor, Ratio)) {
				this.panel.Cursor = Cursors.Arrow;
			} else {
				this.panel.Cursor = Cursors.Cross;
			}
		}
		/// <summary>
		/// Normal WinForms event order puts MouseDoubleClick after the second MouseDown, which in
		/// Idle has just set PassEasyGrip, so a right double-click at one spot records a point
		/// mark.
		/// </summary>
		private void panel_MouseDoubleClick(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Right && status == Status.PassEasyGrip) {
				if (e.X == this.x_grab && e.Y == this.y_grab) {
					markPoint();
				}
				this.ReDraw();
			}
		}
		private void panel_MouseHover(object sender, EventArgs e) {
		}
		private void panel_MouseEnter(object sender, EventArgs e) {
			((MainForm)this.MdiParent).MdiChildMouseOver = this;
		}
		/// <summary>
		/// Plus keys zoom in and minus keys zoom out through MainForm's menu handlers; holding
		/// Space shows the linked image until IForm_KeyUp hides it.
		/// </summary>
		private void ImageForm_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Oemplus) {
				((MainForm)this.MdiParent).拡大ToolStripMenuItem_Click(sender, e);
			} else if (e.KeyCode == Keys.Subtract || e.KeyCode == Keys.OemMinus) {
				((MainForm)this.MdiParent).縮小ToolStripMenuItem_Click(sender, e);
			} else if (e.KeyCode == Keys.Space) {
				this.displaylink(true);
			}
		}
		private void IForm_KeyUp(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Space) {
				this.displaylink(false);
			}
		}

		/// <summary>
		/// Aligns this view to a center lat/lon and to a ground distance per screen pixel
		/// (ratioSpacing). Returns true when scale or position was applied, and false without map
		/// info.
		/// </summary>
		public bool ExecSynchronization(double lat, double lon, float ratioSpacing, string unit) {
			if (this.Image.MapInfo != null) {
				bool spacingSuccess = false;
				bool positionSuccess = false;
				// Raw is the ground distance per screen pixel now; Cor is the Ratio that gives
				// ratioSpacing. Example: SpacingX 30 and ratioSpacing 15 give Ratio 2, inside the
				// allowed 0.01 to 25.
				float ratioSpacingRaw = (float)this.Image.MapInfo.SpacingX/this.Ratio;
				float ratioSpacingCor = (float)(this.Image.MapInfo.SpacingX/ratioSpacing);
				if (ratioSpacing == ratioSpacingRaw) {
					spacingSuccess = true;
				} else if (ratioSpacingCor <= 25.0f && ratioSpacingCor >= 1.0f/100.0f) {
					this.RatioChange(ratioSpacingCor, float.MinValue, float.MinValue, false);
					spacingSuccess = true;
				}

				int tx, ty;
				this.Image.MapInfo.GetXY(lat, lon, out tx, out ty);
				// The zoom is applied first so W and H are current when the target point is
				// centered.
				tx -= W/2;
				ty -= H/2;
				if (X == tx && Y == ty) {
					positionSuccess = true;
				} else if (tx <= X_max+50 && tx >= X_min-50 && ty <= Y_max+50 && ty >= Y_min-50) {
					this.X = tx;
					this.Y = ty;
					MainForm.CONT_CHECK_AND_SUSPEND();
					this.hScrollBar.Value = this.X;
					this.vScrollBar.Value = this.Y;
					MainForm.CONT_RESUME();
					positionSuccess = true;
				}
				if (spacingSuccess || positionSuccess) {
					this.DrawBitmapAutoInterleave();
					this.ReDraw();
				}
				this.FullySynchronized = (spacingSuccess && positionSuccess);
				// The position message takes precedence when both steps failed.
				if (!positionSuccess) {
					showMessage("※範囲外のため位置が連動しません");
				} else if (!spacingSuccess) {
					showMessage("※座標系が異なるため縮尺は連動しません。");
				}
				return (spacingSuccess) ? true : positionSuccess;
			} else {
				return false;
			}
		}
		/// <summary>
		/// With increment, +1 picks the first list entry above the current Ratio and -1 the entry
		/// before the first one at or above it. Example with an ascending list 0.25, 0.5, 1, 2 and
		/// Ratio 1: +1 gives index 3 (2) and -1 gives index 1 (0.5). Without increment, ratioMode
		/// is the index itself. Indexes outside the list change nothing, and the resulting Ratio is
		/// returned.
		/// </summary>
		public float RatioChange(int ratioMode, bool increment, float x_center = float.MinValue, float y_center = float.MinValue, bool reDraw = true) {
			if (increment) {
				if (ratioMode == +1) {
					int j;
					for (j = 0; j < MainForm.ZoomRatioList.Length; ++j) {
						if (this.Ratio < MainForm.ZoomRatioList[j]) {
							break;
						}
					}
					ratioMode = j;
				} else if (ratioMode == -1) {
					int j;
					for (j = 0; j < MainForm.ZoomRatioList.Length; ++j) {
						if (this.Ratio <= MainForm.ZoomRatioList[j]) {
							break;
						}
					}
					ratioMode = j - 1;
				}
			}
			if (ratioMode >= 0 && ratioMode < MainForm.ZoomRatioList.Length) {
				float tRatio = MainForm.ZoomRatioList[ratioMode];
				this.RatioChange(tRatio, x_center, y_center, reDraw);
			}
			return this.Ratio;
		}
		/// <summary>
		/// Zooms around screen point x_center,y_center so the image pixel under it stays put; a
		/// missing center, or one outside the image on screen, falls back to the panel center.
		/// </summary>
		public void RatioChange(float newRatio, float x_center = float.MinValue, float y_center = float.MinValue, bool reDraw = true) {
			float oldRatio = this.Ratio;
			float oldiRatio = 1.0f/oldRatio;
			if (x_center == float.MinValue || x_center < -X*this.Ratio || x_center > (-X+this.Image.Width)*this.Ratio) {
				x_center = w/2;
			}
			if (y_center == float.MinValue || y_center < -Y*this.Ratio || y_center > (-Y+this.Image.Height)*this.Ratio) {
				y_center = h/2;
			}
			this.Ratio = newRatio;
			// When the image no longer fills the view in either direction it is centered, as in
			// panel_Resize.
			if (this.Image.Width < this.w*this.iRatio || this.Image.Height < this.h*this.iRatio) {
				this.X = (int)(this.Image.Width - this.w*this.iRatio)/2;
				this.Y = (int)(this.Image.Height - this.h*this.iRatio)/2;
			} else {
				// Example: X 100, anchor 400, Ratio 1 to 2 gives 100 + 400 * (1 - 0.5) = 300; the
				// anchored pixel is 500 before (100 + 400) and after (300 + 400 * 0.5).
				this.X += (int)(x_center*(oldiRatio-this.iRatio));
				this.Y += (int)(y_center*(oldiRatio-this.iRatio));
			}
			this.DrawBitmapAutoInterleave();
			MainForm.CONT_CHECK_AND_SUSPEND();
			this.hScrollBar.Value = this.X;
			this.vScrollBar.Value = this.Y;
			MainForm.CONT_RESUME();
			this.toolTipInImage.Hide(this);
			
			this.LegendControl.UpdateScaleRatio(this.Ratio);

			// ExecSynchronization passes false and redraws once after positioning.
			if (reDraw) {
				this.ReDraw();
			}
		}
		
		/// <summary>
		/// Opens the mark dialog at the mouse with the cursor's lon,lat. OK adds a point mark
		/// unless MarkNumberLimit is reached. OK and Cancel both return the form to Idle, and other
		/// results keep the current mode.
		/// </summary>
		private void markPoint() {
			this.toolTipInImage.Hide(this);
			string lat, lon;
			this.Image.GetLocationString(X_cursor, Y_cursor, out lat, out lon, ((MainForm)MdiParent).ModeLatLonDMS);
			MarkDialog dlg = new MarkDialog(Cursor.Position, lon + "," + lat, null, Color.Cyan, "記録する", null, null, null, null, null);
			dlg.ShowDialog();
			switch (dlg.DialogResult) {
			case DialogResult.OK:
				if (this.Image.Marks.Count < MainForm.MarkNumberLimit) {
					this.Image.Marks.Add(new MarkPoint(dlg.Memo, dlg.Color, X_cursor, Y_cursor));
				} else {
					MessageBox.Show("これ以上マークを登録することはできません。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				this.ChangeMarkMode(MarkType.None);
				break;
			case DialogResult.Cancel:
				this.ChangeMarkMode(MarkType.None);
				break;
			}
			dlg.Dispose();
		}
		/// <summary>
		/// Records markStub itself with the memo and color from the dialog; the dialog title
		/// carries the line's length.
		/// </summary>
		private void markPass() {
			this.toolTipInImage.Hide(this);
			MarkDialog dlg = new MarkDialog(Cursor.Position, "線 (" + getDistanceOfPassByString(this.markStub) + ")", null, Color.Yellow, "記録する", null, null, null, null, null);
			dlg.ShowDialog();
			switch (dlg.DialogResult) {
			case DialogResult.OK:
				if (this.Image.Marks.Count < MainForm.MarkNumberLimit) {
					this.markStub.UpdateAttribute(dlg.Memo, dlg.Color);
					this.Image.Marks.Add(this.markStub);
				} else {
					MessageBox.Show("これ以上マークを登録することはできません。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				this.ChangeMarkMode(MarkType.None);
				break;
			case DialogResult.Cancel:
				this.ChangeMarkMode(MarkType.None);
				break;
			}
			dlg.Dispose();
		}
		/// <summary>
		/// Polygon version of markPass; the dialog title carries the area.
		/// </summary>
		private void markPolygon() {
			this.toolTipInImage.Hide(this);
			MarkDialog dlg = new MarkDialog(Cursor.Position, "多角形 (" + getAreaOfPolygonByString(this.markStub) + ")", null, Color.Magenta, "記録する", null, null, null, null, null);
			dlg.ShowDialog();
			switch (dlg.DialogResult) {
			case DialogResult.OK:
				if (this.Image.Marks.Count < MainForm.MarkNumberLimit) {
					this.markStub.UpdateAttribute(dlg.Memo, dlg.Color);
					this.Image.Marks.Add(this.markStub);
				} else {
					MessageBox.Show("これ以上マークを登録することはできません。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				this.ChangeMarkMode(MarkType.None);
				break;
			case DialogResult.Cancel:
				this.ChangeMarkMode(MarkType.None);
				break;
			}
			dlg.Dispose();
		}
		/// <summary>
		/// Looks for a vertex near the cursor first and a side second. Vertex hits allow editing,
		/// deleting the whole mark or one vertex, or moving the vertex; side hits allow inserting a
		/// vertex after side i. Moves and inserts turn the vertex into the stub, move the mouse to
		/// the dialog location and enter a vertex-select state, which the next left click ends with
		/// FinalizeVertexStub.
		/// </summary>
		private void markEditMenu() {
			int index, i;
			MarkType type;
			Mark mark;
			if (this.Image.Marks.SearchVertexVicinity(X_cursor, Y_cursor, Ratio, out type, out index, out i)) {
				mark = this.Image.Marks[index];
				switch (type) {
				case MarkType.Point:
					string lat, lon;
					this.Image.GetLocationString(mark.LastX, mark.LastY, out lat, out lon, ((MainForm)MdiParent).ModeLatLonDMS);
					MarkDialog dlg_point = new MarkDialog(Cursor.Position, lon + "," + lat, mark.Memo, mark.Color, "OK", "この目印を消す", null, null, null, null);
					dlg_point.ShowDialog();
					switch (dlg_point.DialogResult) {
					case DialogResult.OK:
						this.Image.Marks[index].UpdateAttribute(dlg_point.Memo, dlg_point.Color);
						break;
					case DialogResult.Yes:
						if (MessageBox.Show("この目印を削除してよろしいですか？", "", MessageBoxButtons.OKCancel) == DialogResult.OK) {
							this.Image.Marks.RemoveAt(index);
						}
						break;
					}
					dlg_point.Dispose();
					break;
				case MarkType.Pass:
					MarkDialog dlg_pass = new MarkDialog(Cursor.Position, "線 (" + getDistanceOfPassByString(mark) + ")", mark.Memo, mark.Color, "OK", "この線(全体)を消す", "この頂点を消す", "この頂点を移動", null, null);
					// Lines with two or fewer vertices and polygons with three or fewer get the
					// second button flag set to false.
					if (mark.Size <= 2) {
						dlg_pass.ChangeButtonEnable(true, false, true, true);
					}
					dlg_pass.ShowDialog();
					switch (dlg_pass.DialogResult) {
					case DialogResult.OK:
						this.Image.Marks[index].UpdateAttribute(dlg_pass.Memo, dlg_pass.Color);
						break;
					case DialogResult.Yes:
						if (MessageBox.Show("この線を削除してよろしいですか？", "", MessageBoxButtons.OKCancel) == DialogResult.OK) {
							this.Image.Marks.RemoveAt(index);
						}
						break;
					case DialogResult.Abort:
						this.Image.Marks[index].RemoveVertex(i);
						break;
					case DialogResult.Retry:
						this.Image.Marks.ChangeToVertexStub(index, i);
						Cursor.Position = dlg_pass.Location;
						this.status = Status.PassVertexSelect;
						break;
					}
					dlg_pass.Dispose();
					break;
				case MarkType.Polygon:
					MarkDialog dlg_polygon = new MarkDialog(Cursor.Position, "多角形 (" + getAreaOfPolygonByString(mark) + ")", mark.Memo, mark.Color, "OK", "この多角形(全体)を消す", "この頂点を消す", "この頂点を移動", null, null);
					if (mark.Size <= 3) {
						dlg_polygon.ChangeButtonEnable(true, false, true, true);
					}
					dlg_polygon.ShowDialog();
					switch (dlg_polygon.DialogResult) {
					case DialogResult.OK:
						this.Image.Marks[index].UpdateAttribute(dlg_polygon.Memo, dlg_polygon.Color);
						break;
					case DialogResult.Yes:
						if (MessageBox.Show("この多角形を削除してよろしいですか？", "", MessageBoxButtons.OKCancel) == DialogResult.OK) {
							this.Image.Marks.RemoveAt(index);
						}
						break;
					case DialogResult.Abort:
						this.Image.Marks[index].RemoveVertex(i);
						break;
					case DialogResult.Retry:
						this.Image.Marks.ChangeToVertexStub(index, i);
						Cursor.Position = dlg_polygon.Location;
						this.status = Status.PolygonVertexSelect;
						break;
					}
					dlg_polygon.Dispose();
					break;
				}
			} else if (this.Image.Marks.SearchSideVicinity(X_cursor, Y_cursor, Ratio, out type, out index, out i)) {
				mark = this.Image.Marks[index];
				switch (type) {
				case MarkType.Pass:
					MarkDialog dlg_pass = new MarkDialog(Cursor.Position, getDistanceOfPassByString(mark), mark.Memo, mark.Color, "OK", "この線(全体)を消す", "頂点を追加", null, null, null);
					dlg_pass.ShowDialog();
					switch (dlg_pass.DialogResult) {
					case DialogResult.OK:
						this.Image.Marks[index].UpdateAttribute(dlg_pass.Memo, dlg_pass.Color);
						break;
					case DialogResult.Yes:
						if (MessageBox.Show("この線を削除してよろしいですか？", "", MessageBoxButtons.OKCancel) == DialogResult.OK) {
							this.Image.Marks.RemoveAt(index);
						}
						break;
					case DialogResult.Abort:
						this.Image.Marks.InsertVertexStub(index, i+1);
						Cursor.Position = dlg_pass.Location;
						this.status = Status.PassVertexSelect;
						break;
					case DialogResult.Cancel:
						break;
					}
					dlg_pass.Dispose();
					break;
				case MarkType.Polygon:
					MarkDialog dlg = new MarkDialog(Cursor.Position, getAreaOfPolygonByString(mark), mark.Memo, mark.Color, "OK", "この多角形(全体)を消す", "頂点を追加", null, null, null);
					dlg.ShowDialog();
					switch (dlg.DialogResult) {
					case DialogResult.OK:
						this.Image.Marks[index].UpdateAttribute(dlg.Memo, dlg.Color);
						break;
					case DialogResult.Yes:
						if (MessageBox.Show("この多角形を削除してよろしいですか？", "", MessageBoxButtons.OKCancel) == DialogResult.OK) {
							this.Image.Marks.RemoveAt(index);
						}
						break;
					case DialogResult.Abort:
						this.Image.Marks.InsertVertexStub(index, i+1);
						Cursor.Position = dlg.Location;
						this.status = Status.PolygonVertexSelect;
						break;
					case DialogResult.Cancel:
						break;
					}
					dlg.Dispose();
					break;
				}
			}
		}
		/// <summary>
		/// Tooltip title is the pixel value and its text the lon,lat, shown 10 pixels right of the
		/// pointer for 20 seconds.
		/// </summary>
		private void showToolTipPoint(int x_show, int y_show) {
			string lat, lon;
			this.Image.GetLocationString(X_cursor, Y_cursor, out lat, out lon, ((MainForm)MdiParent).ModeLatLonDMS);
			string val;
			this.Image.GetValueString(X_cursor, Y_cursor, ((MainForm)MdiParent).ModeValuePhys, out val);
			this.toolTipInImage.ToolTipTitle = val;
			this.toolTipInImage.Show(lon + ", " + lat, this, x_show + 10, y_show, 20000);
		}
		/// <summary>
		/// Re-shows only when the distance text changed. The tooltip goes 30 pixels above the
		/// pointer when the last vertex is down-right of the cursor, and 30 below otherwise.
		/// </summary>
		private void showToolTipPass(int x_show, int y_show, bool toCursor) {
			string dist = getDistanceOfPassByString(this.markStub, toCursor, this.X_cursor, this.Y_cursor);
			if (dist != this.toolTipInImage.ToolTipTitle) {
				string lat, lon;
				this.Image.GetLocationString(X_cursor, Y_cursor, out lat, out lon, ((MainForm)MdiParent).ModeLatLonDMS);
				string position = lon + ", " + lat;
				this.toolTipInImage.ToolTipTitle = dist;
				int patFlag = 30;
				if (toCursor && (this.markStub.LastX > this.X_cursor && this.markStub.LastY > this.Y_cursor)) {
					this.toolTipInImage.Show(position, this, x_show + 10, y_show - patFlag, 20000);
				} else {
					this.toolTipInImage.Show(position, this, x_show + 10, y_show + patFlag, 20000);
				}
			}
		}
		/// <summary>
		/// Polygon twin of showToolTipPass, keyed on the area text.
		/// </summary>
		private void showToolTipPolygon(int x_show, int y_show, bool toCursor) {
			string area = getAreaOfPolygonByString(this.markStub, toCursor, this.X_cursor, this.Y_cursor);
			if (area != this.toolTipInImage.ToolTipTitle) {
				string lat, lon;
				this.Image.GetLocationString(X_cursor, Y_cursor, out lat, out lon, ((MainForm)MdiParent).ModeLatLonDMS);
				string position = lon + ", " + lat;
				this.toolTipInImage.ToolTipTitle = area;
				int patFlag = 30;
				if (toCursor && (this.markStub.LastX > this.X_cursor && this.markStub.LastY > this.Y_cursor)) {
					this.toolTipInImage.Show(position, this, x_show + 10, y_show - patFlag, 20000);
				} else {
					this.toolTipInImage.Show(position, this, x_show + 10, y_show + patFlag, 20000);
				}
			}
		}
		/// <summary>
		/// Values over 1000 are shown in km with up to three decimals and others in m with one.
		/// Example: 2500 gives "2.5km", 850.26 gives "850.3m". Without map info the value is
		/// dashes.
		/// </summary>
		private string getDistanceOfPassByString(Mark mark, bool toCursor = false, int X_c = 0, int Y_c = 0) {
			if (this.Image.MapInfo != null) {
				double dist = this.Image.MapInfo.GetLengthOfPass(mark, toCursor, X_c, Y_c);
				return "きょり:" + ((dist > 1000) ? (dist / 1000).ToString("0.###") + "km" : dist.ToString("0.#") + "m");
			} else {
				return "きょり:---";
			}
		}
		/// <summary>
		/// Same scheme for area, switching to km² above 1,000,000: 2500000 gives "2.5km²".
		/// </summary>
		private string getAreaOfPolygonByString(Mark mark, bool toCursor = false, int X_c = 0, int Y_c = 0) {
			if (this.Image.MapInfo != null) {
				double area = this.Image.MapInfo.GetAreaOfPolygon(mark, toCursor, X_c, Y_c);
				return "面積:" + ((area > 1000000) ? (area / 1000000).ToString("0.###") + "km²" : area.ToString("0.#") + "m²");
			} else {
				return "面積:---";
			}
		}

		/// <summary>
		/// Sorts the picked corners per axis. Example: start (50, 10) and end (20, 40) give X 20 to
		/// 50 and Y 10 to 40.
		/// </summary>
		private void selectRegion_correct() {
			if (X_trimStart < X_trimEnd) {
				this.X_trimMin = X_trimStart;
				this.X_trimMax = X_trimEnd;
			} else {
				this.X_trimMin = X_trimEnd;
				this.X_trimMax = X_trimStart;
			}
			if (Y_trimStart < Y_trimEnd) {
				this.Y_trimMin = Y_trimStart;
				this.Y_trimMax = Y_trimEnd;
			} else {
				this.Y_trimMin = Y_trimEnd;
				this.Y_trimMax = Y_trimStart;
			}
		}
		/// <summary>
		/// Maps the lat/lon corners into this image's pixels, overwriting its trim fields, and
		/// succeeds only when all four sorted coordinates lie inside the image. With testmode it
		/// only reports, and otherwise it also trims. It reads MapInfo without a null check.
		/// </summary>
		public bool ExecTrimSync(double lat_s, double lon_s, double lat_e, double lon_e, string unit, bool testmode) {
			this.Image.MapInfo.GetXY(lat_s, lon_s, out this.X_trimStart, out this.Y_trimStart);
			this.Image.MapInfo.GetXY(lat_e, lon_e, out this.X_trimEnd, out this.Y_trimEnd);
			selectRegion_correct();
			if (this.X_trimMin >= 0 && this.X_trimMin < this.Image.Width && Y_trimMin >= 0 && Y_trimMin < this.Image.Height && 
					X_trimMax >= 0 && X_trimMax < this.Image.Width && Y_trimMax >= 0 && Y_trimMax < this.Image.Height) {
				if (!testmode) {
					this.ExecTrim(X_trimMin, Y_trimMin, X_trimMax, Y_trimMax);
				}
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Leaving trim mode redraws to remove the rectangle; either way MainForm refreshes its
		/// mode buttons.
		/// </summary>
		public void ChangeTrimMode(bool trimMode) {
			if (trimMode) {
				this.status = Status.TrimStartSelect;
			} else {
				this.status = Status.Idle;
				this.ReDraw();
			}
			((MainForm)this.MdiParent).UpdateModeButtons_CallFromIForm();
		}
		/// <summary>
		/// Writes the trimmed region to a new temporary file and opens it through MainForm as a
		/// temporary file; this image stays as it was.
		/// </summary>
		public void ExecTrim(int x_start_sort_, int y_start_sort_, int x_end_sort_, int y_end_sort_) {
			string tempFilePath = Eisei.TemporaryFile.GetNewTemporaryFileName();
			// The end corner is the last pixel inside the rectangle; Image.Trim takes exclusive ends.
			if (this.Image.Trim(tempFilePath, x_start_sort_, y_start_sort_, x_end_sort_ + 1, y_end_sort_ + 1)) {
				((MainForm)MdiParent).OpenSingleFile_core(tempFilePath, true, Image.ChannelLoadHandler.Engine.Unknown);
			}
		}

		/// <summary>
		/// The legend is refreshed whatever the dialog result.
		/// </summary>
		public void EditImageInfo() {
			PropertyEditDialog dlg = new PropertyEditDialog(this.Image.FileInfo, "物理量情報");
			dlg.ShowDialog();
			dlg.Dispose();
			this.LegendControl.UpdateImageProperty(this.Image.Palette, this.Image.Enhance, this.Image.FileInfo);
		}

		/// <summary>
		/// Line and polygon modes get a fresh stub in yellow or magenta, which replaces any
		/// unfinished one.
		/// </summary>
		public void ChangeMarkMode(MarkType type) {
			switch (type) {
			case MarkType.Point:
				status = Status.PointSelect;
				break;
			case MarkType.Pass:
				status = Status.PassSelect;
				markStub = new Mark(MarkType.Pass, null, Color.Yellow);
				break;
			case MarkType.Polygon:
				status = Status.PolygonSelect;
				markStub = new Mark(MarkType.Polygon, null, Color.Magenta);
				break;
			default:
				status = Status.Idle;
				break;
			}
			((MainForm)MdiParent).UpdateModeButtons_CallFromIForm();
		}
		/// <summary>
		/// Vertex-edit states and PassEasyGrip report None.
		/// </summary>
		public MarkType GetMarkMode() {
			if (status == Status.PointScrollGrip || status == Status.PointSelect) {
				return MarkType.Point;
			} else if (status == Status.PassSelect || status == Status.PassScrollGrip) {
				return MarkType.Pass;
			} else if (status == Status.PolygonSelect || status == Status.PolygonScrollGrip) {
				return MarkType.Polygon;
			} else {
				return MarkType.None;
			}
		}
		public bool GetTrimMode() {
			return (status == Status.TrimStartSelect || status == Status.TrimEndGrip || status == Status.TrimStartReselect);
		}
		private void showDebugOutput() {
		}
		/// <summary>
		/// Lat/lon of the view center, the pixel at X + W/2, Y + H/2; needs map info.
		/// </summary>
		public void getCenterLatLon(out double lat, out double lon) {
			this.Image.MapInfo.GetLatLon(X + W / 2, Y + H / 2, out lat, out lon);
		}
		/// <summary>
		/// Fills MainForm's status bar with the cursor pixel, location, value and color, marking
		/// values in red when the over flag is set. With a link, the cursor goes to lat/lon and
		/// then to a pixel of LinkTarget to show its value, which needs map info on both images.
		/// </summary>
		internal void statusOutput() {
			if (!cursorOver) {
				return;
			}
			ToolStripStatusLabel xy = ((MainForm)MdiParent).toolStripXY;
			xy.Text = "X,Y= " + X_cursor + "," + Y_cursor;

			string lat, lon;
			this.Image.GetLocationString(X_cursor, Y_cursor, out lat, out lon, ((MainForm)MdiParent).ModeLatLonDMS, true);
			((MainForm)MdiParent).toolStripLat.Text = lon;
			((MainForm)MdiParent).toolStripLon.Text = lat;

			string val;
			Color color;
			bool over;
			this.Image.GetValueString(X_cursor, Y_cursor, ((MainForm)MdiParent).ModeValuePhys, out val, out color, out over);
			((MainForm)MdiParent).toolStripValue.Text = val;
			((MainForm)MdiParent).toolStripValue.ForeColor = (over) ? Color.Red : SystemColors.ControlText;
			((MainForm)MdiParent).toolStripColor.BackColor = color;
			if (this.LinkTarget != null) {
				double lat_link, lon_link;
				this.Image.MapInfo.GetLatLon(X_cursor, Y_cursor, out lat_link, out lon_link);
				int x_link, y_link;
				this.LinkTarget.Image.MapInfo.GetXY(lat_link, lon_link, out x_link, out y_link);
				this.LinkTarget.Image.GetValueString(x_link, y_link, ((MainForm)MdiParent).ModeValuePhys, out val, out color, out over);
				((MainForm)MdiParent).toolStripSync.Text = "[リンク]" + val;
			} else {
				((MainForm)MdiParent).toolStripSync.Text = "";
			}
		}
		/// <summary>
		/// Puts the image title on this window and on the main window after the program name.
		/// </summary>
		public void UpdateTitleText() {
			this.Text = this.Image.GetGeneralTitle();
			((MainForm)MdiParent).Text = MainForm.ProgramName + " - " + this.Image.GetGeneralTitle();
		}

		/// <summary>
		/// Gray icon for inactive windows; ImageForm_Activated sets it back to green.
		/// </summary>
		private void IForm_Deactivate(object sender, EventArgs e) {
			this.Icon = Properties.Resources.ColorIconGray;
			this.panel.BorderStyle = BorderStyle.None;
		}
	}
}
