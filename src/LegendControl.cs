/*
 * Manages the overlays placed on an image panel: a scale bar that is created once, and a legend
 * whose kind depends on the image. It is RGB when there is no palette, class-based when the
 * enhancement is in class mode, and a bar otherwise. The attributed properties are grouped for
 * PropertyEditDialog. Their setters show, hide or move the overlays and keep the main form's menu
 * and toolbar check states in step. Callers report image changes through the Update methods, which
 * rebuild or reset the legend as needed.
 */
namespace Eisei {
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public class LegendControl {
		[Description("凡例を表示するかどうか選択します。凡例によって画像の意味が分かりやすくなることがあります。")]
		[Category("凡例（はんれい）")]
		public ShowType 凡例の表示 {
			get {
				if (this.legend.Visible) {
					return ShowType.表示する;
				}
				return ShowType.表示しない;
			}
			set {
				MainForm.CONT_CHECK_AND_SUSPEND();
				// A chained assignment makes the legend visibility, menu item check and toolbar
				// check one value.
				this.legend.Visible = mainForm.凡例表示ToolStripMenuItem.Checked = mainForm.toolStripLegend.Checked = value == ShowType.表示する;
				MainForm.CONT_RESUME();
			}
		}

		[Description("目盛りを表示する単位を、画素値（DN）か物理量か選択します。DNから物理量への変換式が未設定の場合は常にDNで表示されます。")]
		[Category("凡例（はんれい）")]
		public TicsType 目盛りの表示 {
			get {
				return this.showPhysIfPossible;
			}
			set {
				this.showPhysIfPossible = value;
				// Only a bar legend draws ticks, so other modes just store the choice until a bar
				// legend is built.
				if (this.legendMode == LegendMode.Bar) ((LegendBar)this.legend).Reset(this.parentImage.Palette, this.parentImage.Enhance, this.parentImage.FileInfo);
			}
		}

		[Description("凡例の表示位置を変更します（上と下のどちらかの定位置に戻すことができます）。")]
		[Category("凡例（はんれい）")]
		public LegendPosition 凡例の表示位置 {
			get {
				// The getter always returns 変更しない, so the property acts as a one-shot command;
				// setting 変更しない does nothing.
				return LegendControl.LegendPosition.変更しない;
			}
			set {
				if (value == LegendPosition.下に変更) {
					// Centred horizontally and placed above the bottom scale bar. For example, a
					// panel 800×600, legend 300×50 and scale bar height 40 give (250, 506).
					this.legend.Location = new Point((this.ParentPanel.Width - this.legend.Width) / 2, this.ParentPanel.Height - this.scaleBar.Height - this.legend.Height - LegendControl.margin);
				} else if (value == LegendPosition.上に変更) {
					// Leaves room for a scale bar moved to the top, which sits at y = margin.
					this.legend.Location = new Point((this.ParentPanel.Width - this.legend.Width) / 2, this.scaleBar.Height + LegendControl.margin);
				}
			}
		}

		[Description("縮尺を表示するかどうか選択します。縮尺を表示すると、実際のものの大きさが分かりやすくなります。")]
		[Category("縮尺")]
		public ShowType 縮尺の表示 {
			get {
				if (this.scaleBar.Visible) {
					return ShowType.表示する;
				}
				return ShowType.表示しない;
			}
			set {
				MainForm.CONT_CHECK_AND_SUSPEND();
				this.scaleBar.Visible = mainForm.縮尺表示ToolStripMenuItem.Checked = mainForm.toolStripScale.Checked = value == ShowType.表示する;
				MainForm.CONT_RESUME();
			}
		}

		[Description("方位（北がどちら向きかを示した矢印）を表示するか選択します。")]
		[Category("縮尺")]
		public ShowType 方位の表示 {
			get {
				if (this.scaleBar.pictureDir.Visible) {
					return LegendControl.ShowType.表示する;
				}
				return LegendControl.ShowType.表示しない;
			}
			set {
				// Unlike the other toggles, this one has no menu or toolbar state to keep in step.
				this.scaleBar.pictureDir.Visible = value == ShowType.表示する;
			}
		}

		[Description("縮尺の表示位置を変更します（上と下のどちらかの定位置に戻すことができます）。")]
		[Category("縮尺")]
		public LegendPosition 縮尺の表示位置 {
			get {
				return LegendControl.LegendPosition.変更しない;
			}
			set {
				if (value == LegendPosition.下に変更) {
					this.scaleBar.Location = new Point((this.ParentPanel.Width - this.scaleBar.Width) / 2, this.ParentPanel.Height - this.scaleBar.Height - LegendControl.margin);
				} else if (value == LegendPosition.上に変更) {
					this.scaleBar.Location = new Point((this.ParentPanel.Width - this.scaleBar.Width) / 2, LegendControl.margin);
				}
			}
		}

		private MainForm mainForm;
		/// <summary>
		/// Pixel gap between an overlay and the panel edge.
		/// </summary>
		private const int margin = 4;
		private LegendMode legendMode = LegendMode.None;
		private Control legend;
		private LegendScale scaleBar;
		private TicsType showPhysIfPossible = TicsType.物理量;
		private Image parentImage;
		public Panel ParentPanel;

		public LegendControl(MainForm mainForm_, Panel panel_, Image image_, float ratio) {
			this.mainForm = mainForm_;
			this.parentImage = image_;
			this.ParentPanel = panel_;
			// The scale bar must exist before changeLegend, which uses its height to place the
			// legend.
			this.scaleBar = new LegendScale(this, this.parentImage.MapInfo, ratio);
			this.scaleBar.Location = new Point((this.ParentPanel.Width - this.scaleBar.Width) / 2, this.ParentPanel.Height - this.scaleBar.Height - LegendControl.margin);
			this.scaleBar.Anchor = AnchorStyles.Bottom;
			this.scaleBar.Visible = false;
			this.ParentPanel.Controls.Add(this.scaleBar);
			// legendMode is still None here, so changeLegend builds a fresh legend starting
			// hidden; the next line hides it again explicitly.
			changeLegend();
			this.legend.Visible = false;
		}

		public void ShowPropertyDialog(int category = 0) {
			// Any category other than 0 opens the dialog on "縮尺".
			PropertyEditDialog dialog = new PropertyEditDialog(this, "縮尺・凡例の設定", true, category == 0 ? "凡例（はんれい）" : "縮尺");
			dialog.ShowDialog();
			dialog.Dispose();
		}

		public void UpdateScaleRatio(float ratio) {
			this.scaleBar.UpdateRatio(ratio);
		}

		public void UpdateScaleMapAndRatio(float ratio) {
			this.scaleBar.UpdateMapAndRatio(this.parentImage.MapInfo, ratio);
		}

		public void UpdateBandDescription() {
			// Only an RGB legend shows band descriptions.
			if (this.legendMode == LegendMode.RGB) ((LegendRGB)this.legend).Reset(this.parentImage.Channel, parentImage.FileInfo.各バンドの説明);
		}

		public void UpdateImageProperty(InfoPalette palette, InfoEnhance enhance, InfoFile file) {
			// changeLegend may replace the legend first, so the Reset below targets the current
			// kind; RGB legends are not reset here.
			this.changeLegend();
			switch (this.legendMode) {
				case LegendMode.Bar:
					((LegendBar)this.legend).Reset(palette, enhance, file);
					break;
				case LegendMode.Class:
					((LegendClass)this.legend).Reset(palette, enhance, file);
					break;
			}
		}

		private void changeLegend() {
			bool visible = false;
			// Captured before any replacement so a new legend inherits the old one's visibility.
			if (this.legendMode != LegendMode.None) visible = this.legend.Visible;

			if (this.parentImage.Palette == null) {
				if (this.legendMode != LegendMode.RGB) {
					removeLegend();
					this.legendMode = LegendMode.RGB;
					this.legend = new LegendRGB(this, this.parentImage.Channel, this.parentImage.FileInfo.各バンドの説明);
				} else {
					// When the kind is unchanged, the existing control is kept as is and its
					// position is not recomputed.
					return;
				}
			} else if (this.parentImage.Enhance.IsClassMode) {
				if (this.legendMode != LegendMode.Class) {
					removeLegend();
					this.legendMode = LegendMode.Class;
					this.legend = new LegendClass(this, this.parentImage.Palette, this.parentImage.Enhance, this.parentImage.FileInfo);
				} else {
					return;
				}
			} else {
				if (this.legendMode != LegendMode.Bar) {
					removeLegend();
					this.legendMode = LegendMode.Bar;
					this.legend = new LegendBar(this, this.parentImage.Palette, this.parentImage.Enhance, this.parentImage.FileInfo);
				} else {
					return;
				}
			}
			this.legend.Visible = visible;
			this.legend.Location = new Point((this.ParentPanel.Width - this.legend.Width) / 2, this.ParentPanel.Height - this.scaleBar.Height - this.legend.Height - LegendControl.margin);
			this.ParentPanel.Controls.Add(this.legend);
			// With a Bottom anchor, the legend keeps its distance from the panel's bottom edge
			// when the panel resizes.
			this.legend.Anchor = AnchorStyles.Bottom;
		}

		private void removeLegend() {
			// Guards against disposing a null legend on the first call from the constructor.
			if (this.legendMode == LegendMode.None) return;
			this.legendMode = LegendMode.None;
			this.ParentPanel.Controls.Remove(this.legend);
			// The legend is removed from the panel before disposal so the panel never holds a
			// disposed control.
			this.legend.Dispose();
			this.legend = null;
		}

		private enum LegendMode {
			None,
			RGB,
			Bar,
			Class
		}

		public enum ShowType {
			表示する,
			表示しない,
		}

		public enum TicsType {
			画素値,
			物理量,
		}

		public enum LegendPosition {
			変更しない,
			上に変更,
			下に変更,
		}
	}
}
