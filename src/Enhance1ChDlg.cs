/*
 * A single-channel contrast dialog. It works on the dialog's own Enhance and Palette objects,
 * built from the image's settings. The user sets a low/high display range with two numeric boxes,
 * a draggable locator bar, auto-level presets or a brightness step, and sees the result on a
 * before/after thumbnail pair. Every range change goes through the Low and High setters, which
 * clamp each value, tie each box's limit to the other and call reDraw. reDraw repaints the
 * histogram, writes the range into Enhance, loads its LUT into the image's view LUT and redraws
 * the after-thumbnail. The histogram and its bitmaps exist only after Shown, so the constructor
 * seeds the controls while cs is suspended, and on close the image's own Enhance LUT is reloaded
 * into the view LUT.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Eisei {
	public partial class Enhance1ChDlg : Form {
		private const int thumbW = 160;
		private const int thumbH = 120;
		/// <summary>
		/// Thumbnail height over width, 120/160 = 0.75, used to decide which side sets the
		/// thumbnail scale.
		/// </summary>
		private const float thumbAspect = (float)thumbH / (float)thumbW;

		//インスタンス
		private Image ownerImage;	//エンハンス処理をかける対象の画像

		//ダイアログ内部
		private Bitmap thumbBefore, thumbAfter;								//ビットマップ
		private float thumbratio;											//元画像に対する、サムネイルのビットマップサイズの比(0,1.0f)
		private Histogram hist = new Histogram();							//ヒストグラム
		private Bitmap bmpHist, bmpBar;										//ヒストグラム描画用、一時保存
		/// <summary>
		/// 0 means no locator is being dragged; mouse up or leaving the bar resets it to 0.
		/// </summary>
		private int colorBarStatus;											//ロケータ動かし中？どのロケータ？(-1:下限, +1:上限)
		private ControlSuspend cs = new ControlSuspend();					//制御停止オブジェクト
		/// <summary>
		/// When checked, the Brightness setter passes cloudCover to AutoLevel; otherwise it passes
		/// 0.
		/// </summary>
		private bool cloudCrip { get { return this.checkBoxCloud.Checked; } }//雲量を考慮し、雲の対策をする
		private Histogram.AutoLevelParameter param {
			get {
				int i = this.comboBoxMethod.SelectedIndex;
				// An index outside the preset list, such as -1 when nothing is selected, falls
				// back to preset 0.
				return Histogram.AutoLevelParameter.PresetListFor1chView[(i >= 0 && i < Histogram.AutoLevelParameter.PresetListFor1chView.Length) ? i : 0];
			}
		}

		//エンハンス情報
		public InfoEnhance Enhance;											//エンハンス情報
		public InfoPalette Palette;											//パレット
		/// <summary>
		/// Selects the scaling used by screenToValue and valueToScreen; any data type other than
		/// byte and UInt16 is treated as Int16.
		/// </summary>
		private System.Type type;											//ベースの型
		private float cloudCover;											//雲量
		private int enhanceMin, enhanceMax;									//推奨値情報。必要によって読み取る
		/// <summary>
		/// When true, the Brightness setter shifts the stored recommended range instead of running
		/// auto-level.
		/// </summary>
		private bool recommendedEnhance;									//推奨値情報使用
		private int brightness;												//明るさ(-3～+3)

		//------------------------------
		// プロパティ
		//------------------------------
		//明るさ(-3～+3)
		private int Brightness {
			get { return brightness; }
			set {
				// Setting trackBarBright.Value below raises trackBarBright_ValueChanged, which
				// re-enters this setter; while suspended it returns at once.
				if (cs.Check) return;
				// Out-of-range values are dropped entirely, so Brightness++ at +3 changes nothing
				// and triggers no recalculation.
				if (value <= +3 && value >= -3) {
					this.brightness = value;
					cs.Suspend();
					this.trackBarBright.Value = this.brightness;
					this.labelBright.Text = this.brightness.ToString();
					this.ActiveControl = this.buttonOK;
					cs.Resume();

					int newLow, newHigh;
					if (recommendedEnhance) {
						newLow = enhanceMin; newHigh = enhanceMax;
						// The shifted results are treated as 0–255 screen positions and scaled to
						// data values. Low is applied first and is clamped to the current High
						// minus 1; High is then held to at least the new Low plus 1.
						hist.BrightnessChangeAndCheck(ref newLow, ref newHigh, brightness);
						Low = screenToValue(newLow); High = screenToValue(newHigh);
					} else {
						// The range changes only when AutoLevel reports success; otherwise the
						// previous Low and High stay.
						if (hist.AutoLevel(out newLow, out newHigh, param, brightness, 0.0f, cloudCrip ? cloudCover : 0.0f)) {
							Low = screenToValue(newLow); High = screenToValue(newHigh);
						}
					}
				}
			}
		}

		//下限
		private int Low {
			set {
				// Writing numericLow.Value below fires numericLow_ValueChanged, which calls this
				// setter again; the guard stops that nested call, so reDraw runs once per change.
				if (cs.CheckAndSuspend) return;
				if (value < this.numericLow.Minimum) this.numericLow.Value = this.numericLow.Minimum;
				else if (value > this.numericLow.Maximum) this.numericLow.Value = this.numericLow.Maximum;
				else this.numericLow.Value = value;
				// Keeps High at least one above Low. High's setter does the mirror at its Maximum,
				// so the two boxes can never meet.
				this.numericHigh.Minimum = this.numericLow.Value + 1;
				cs.Resume();
				reDraw();
			}
		}

		//上限
		private int High {
			set {
				if (cs.CheckAndSuspend) return;
				if (value < this.numericHigh.Minimum) this.numericHigh.Value = this.numericHigh.Minimum;
				else if (value > this.numericHigh.Maximum) this.numericHigh.Value = this.numericHigh.Maximum;
				else this.numericHigh.Value = value;
				this.numericLow.Maximum = this.numericHigh.Value - 1;
				cs.Resume();
				reDraw();
			}
		}

		//スクリーン値から実際の値を計算
		private int screenToValue(int norm) {
			// Maps a 0–255 bar position to a data value. For UInt16, 255 goes to 65535 rather than
			// 65280 so the top end is reachable. For Int16, 0→-32768, 128→0 and 255→32767.
			if (this.type == typeof(byte))	return norm;
			else if  (this.type == typeof(UInt16)) return ((norm == 255) ? 65535 : norm * 256);
			else return ((norm == 255) ? 32767 : (norm - 128) * 256);
		}

		//プロット用ビットマップ座標から実際の値を計算
		private int valueToScreen(decimal value) {
			// Inverse of screenToValue, giving a 0–255 bar position. For example, UInt16 65535/256
			// = 255, and Int16 -32768 → 0, 32767 → 65535/256 = 255.
			int val = (int)value;
			if (this.type == typeof(byte)) return val;
			else if (this.type == typeof(UInt16)) return val / 256;
			else return (val + 32768) / 256;
		}

		//再描画
		private void reDraw() {
			// Redraws the histogram and colour bar bitmaps for the current range and palette;
			// these bitmaps are created only in Shown.
			hist.GetHistogramBmp((int)this.numericLow.Value, (int)this.numericHigh.Value, this.Palette, this.bmpHist, this.bmpBar);
			this.panel1.Refresh();
			Enhance.SetValue(0, (int)this.numericLow.Value, (int)this.numericHigh.Value);

			//エンハンスを有効化
			Enhance.LoadLUT(ownerImage.ViewLUT);

			//変更確認用サムネイル
			ownerImage.DrawBitmap(this.thumbAfter, 0, 0, this.thumbratio, false, false);
			// The after-thumbnail is drawn after LoadLUT, so it is rendered with the range just
			// written to Enhance.
			this.pictureBox2.Refresh();

			reDrawValue();
		}

		//再描画(テキストボックスのみ）
		private void reDrawValue() {
			// Physical values are shown only when channel 0 has quantization enabled; otherwise
			// the text boxes keep their previous text.
			if (ownerImage.FileInfo.QuantEnabled(0)) {
				this.textBoxLow.Text = ownerImage.FileInfo.GetPhysicalValueFromDnAsString(0, (int)this.numericLow.Value, true, false, true);
				this.textBoxHigh.Text = ownerImage.FileInfo.GetPhysicalValueFromDnAsString(0, (int)this.numericHigh.Value, true, false, true);
			}
		}

		//------------------------------
		// コンストラクタ
		//------------------------------
		public Enhance1ChDlg(Image initImage) {
			//インスタンス変数初期化
			InitializeComponent();
			this.ownerImage = initImage;

			//ベースの型
			if (ownerImage.DataType == OSGeo.GDAL.DataType.GDT_Byte) type = typeof(byte);
			else if (ownerImage.DataType == OSGeo.GDAL.DataType.GDT_UInt16) type = typeof(UInt16);
			else type = typeof(Int16);

			//サムネイルサイズ
			if((float)ownerImage.Height / (float)ownerImage.Width > thumbAspect) {
				// If the image is taller than 0.75 relative to its width, width sets the scale.
				// For example, 1000×1000 gives 160/1000 = 0.16, which draws 160×160 into the
				// 160×120 bitmap. A 2000×1000 image takes the else branch: 120/1000 = 0.12, giving
				// 240×120.
				this.thumbratio = (float)thumbW / (float)ownerImage.Width;
			}
			else {
				this.thumbratio = (float)thumbH / (float)ownerImage.Height;
			}

			//変更確認用サムネイル(左：元画像、右：調整画像)
			ownerImage.InitBitmapAndPalette(out this.thumbBefore, thumbW, thumbH, false);
			// The before-thumbnail is drawn once here and never redrawn; only thumbAfter follows
			// later changes.
			ownerImage.DrawBitmap(this.thumbBefore, 0, 0, this.thumbratio, false, false);
			this.pictureBox1.Image = thumbBefore;

			ownerImage.InitBitmapAndPalette(out this.thumbAfter, thumbW, thumbH, false);
			ownerImage.DrawBitmap(this.thumbAfter, 0, 0, this.thumbratio, false, false);
			this.pictureBox2.Image = thumbAfter;

			//エンハンス値・パレット作成(現在の状況のまま)。色分けされていたら明るさ調整・グレーに戻す
			this.Palette = new InfoPalette(ownerImage.Enhance.IsClassMode ? InfoPalette.GrayScale : ownerImage.Palette);
			// In class mode the palette falls back to grayscale and class mode is disabled on this
			// dialog's Enhance, because this dialog shows only a continuous range.
			this.Enhance = new InfoEnhance(ownerImage.Enhance);
			this.Enhance.DisableClassMode();

			//雲量
			if(ownerImage.FileInfo.QuantEnabled(0)) {
				// cloudCover stays 0 unless channel 0 is quantized, its cloud value is
				// non-negative and it holds radiance or reflectance; the value is then scaled by
				// MainForm.CloudCoverFactor.
				if(ownerImage.FileInfo.雲量[0] >= 0.0f && ownerImage.FileInfo.IsRadianceOrReflectance(0)) cloudCover = ownerImage.FileInfo.雲量[0] * MainForm.CloudCoverFactor;
			}
			// The cloud checkbox is enabled and checked only when some cloud cover was found.
			if(cloudCover > 0.0f) this.checkBoxCloud.Enabled = this.checkBoxCloud.Checked = true;

			//推奨エンハンス。これは利用を明示された時だけ有効になる。
			enhanceMin = ownerImage.FileInfo.EnhanceMin[0];
			enhanceMax = ownerImage.FileInfo.EnhanceMax[0];
			recommendedEnhance = ownerImage.FileInfo.RecommendedEnhance(0);

			//イベント解除。コントロール類の設定
			cs.Suspend();

			//オートレベル選択肢(温度・標高のデータにはそれぞれの手法を勧める)
			this.comboBoxMethod.Items.AddRange(Histogram.AutoLevelParameter.PresetListFor1chView);
			// Thermal and elevation channels get their own default preset; everything else gets
			// the visible preset.
			if (ownerImage.FileInfo.QuantEnabled(0) && ownerImage.FileInfo.IsThermal(0)) this.comboBoxMethod.SelectedIndex = Histogram.AutoLevelParameter.RecommendedIndexThermal;
			else if (ownerImage.FileInfo.QuantEnabled(0) && ownerImage.FileInfo.IsElevation(0)) this.comboBoxMethod.SelectedIndex = Histogram.AutoLevelParameter.RecommendedIndexTerrain;
			else this.comboBoxMethod.SelectedIndex = Histogram.AutoLevelParameter.RecommendedIndexVisible;

			//パレット選択肢(List[0]は空き)。現在のパレットと同じものを選択しておく
			for (int i = 1; i < InfoPalette.List.Length; ++i) {
				this.comboBoxPalette.Items.Add(InfoPalette.List[i].Name);
				if (this.Palette.ColorEqualTo(InfoPalette.List[i])) this.comboBoxPalette.SelectedIndex = i - 1;
			}

			// Limits are set before each Value because NumericUpDown throws if Value lies outside
			// Minimum..Maximum. For byte data, Low spans 0–254 and High spans 1–255.
			this.numericLow.Minimum = screenToValue(0);
			this.numericLow.Maximum = screenToValue(255) - 1;
			this.numericLow.Value = Enhance.Low[0];
			this.numericHigh.Minimum = screenToValue(0) + 1;
			this.numericHigh.Maximum = screenToValue(255);
			this.numericHigh.Value = Enhance.High[0];
			cs.Resume();
		}

		//表示されたとき
		private void Enhance1ChDlg_Shown(object sender, EventArgs e) {
			// Both bitmaps are 256 pixels wide, one column per bar position 0–255, matching
			// valueToScreen's output range.
			bmpHist = new Bitmap(256, 100, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			bmpBar = new Bitmap(256, 16, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			// Only channel 0 is histogrammed; the element count depends on whether the image is
			// interleaved.
			hist.Load(
				ownerImage.data[0],
				ownerImage.Interleaved ? ownerImage.ImageSizeInterleaved : (int)ownerImage.ImageSize,
				type,
				true,
				true);
			this.pictureHist.Image = this.bmpHist;
			this.pictureBar.Image = this.bmpBar;

			//調整後サムネイル・プロパティー更新(色分けを解除した場合はここで変わる)
			ownerImage.SetPalette(ref this.thumbAfter, this.Palette);
			reDraw();
		}

		//閉じられた時
		private void Enhance1ChDlg_FormClosed(object sender, FormClosedEventArgs e) {
			//エンハンス値・復帰(View用にしておく)
			ownerImage.Enhance.LoadLUT(ownerImage.ViewLUT);

			//thumb終了破壊
			this.thumbBefore.Dispose();
			this.thumbAfter.Dispose();
			//ヒストグラム用
			this.bmpHist.Dispose();
			this.bmpBar.Dispose();
		}

		//ロケータの描画イベント
		private void pictureBar_Paint(object sender, PaintEventArgs e) {
			// Each locator is offset by half its size so it centres on its position; the low
			// marker is nudged one pixel left and the high one a pixel right.
			e.Graphics.DrawImage(Properties.Resources.locator, -locatorSizehalf - 1 + valueToScreen(this.numericLow.Value), 1, locatorWidth, locatorHeight);
			e.Graphics.DrawImage(Properties.Resources.locator, -locatorSizehalf + 1 + valueToScreen(this.numericHigh.Value), 1, locatorWidth, locatorHeight);
		}

		//ロケータの操作イベント
		private void pictureBar_MouseDown(object sender, MouseEventArgs e) {
			// When both locators are within locatorRange of the click, the midpoint decides which
			// one is grabbed: low wins at or left of it, high only right of it.
			int center = (valueToScreen(this.numericLow.Value) + valueToScreen(this.numericHigh.Value)) / 2;	//境界とロケータを間違えないように、中間を境界に
			if (valueToScreen(this.numericLow.Value) - locatorRange <= e.X && e.X <= valueToScreen(this.numericLow.Value) + locatorRange && e.X <= center) {
				this.colorBarStatus = -1;
			}
			else if (valueToScreen(this.numericHigh.Value) - locatorRange <= e.X && e.X <= valueToScreen(this.numericHigh.Value) + locatorRange && e.X > center) {
				this.colorBarStatus = +1;
			}
		}

		private void pictureBar_MouseMove(object sender, MouseEventArgs e) {
			if (colorBarStatus == -1) {
				// Positions outside 0–255 are clamped by the setters. For example, with Int16
				// data, X = 300 gives (300-128)*256 = 44032, which is clamped to Low's Maximum.
				Low = screenToValue(e.X);
			}
			else if (colorBarStatus == +1) {
				High = screenToValue(e.X);
			}
		}

		private void pictureBar_MouseLeave(object sender, EventArgs e) {
			colorBarStatus = 0;
		}

		private void pictureBar_MouseUp(object sender, MouseEventArgs e) {
			colorBarStatus = 0;
		}

		private void numericLow_ValueChanged(object sender, EventArgs e) {
			// Typed or spun values go through the same clamp-and-redraw path; when the setter
			// itself changed the box, the guard absorbs this call.
			Low = (int)this.numericLow.Value;
		}

		private void numericHigh_ValueChanged(object sender, EventArgs e) {
			High = (int)this.numericHigh.Value;
		}

		//自動
		private void buttonAutoInput_Click(object sender, EventArgs e) {
			// The thermal and terrain presets bring their own palette with them.
			if (this.comboBoxMethod.SelectedIndex == Histogram.AutoLevelParameter.RecommendedIndexThermal) this.comboBoxPalette.SelectedIndex = InfoPalette.PaletteThermalIndex - 1;
			else if (this.comboBoxMethod.SelectedIndex == Histogram.AutoLevelParameter.RecommendedIndexTerrain) this.comboBoxPalette.SelectedIndex = InfoPalette.PaletteTerrainIndex - 1;
			// The first auto run enables the brightness controls. Brightness = 0 then runs
			// auto-level even if it was already 0, since the setter has no equality check.
			this.buttonBrightUp.Enabled = this.buttonBrightDown.Enabled = this.labelBright.Enabled = true;
			Brightness = 0;
		}

		private void buttonBrightDown_Click(object sender, EventArgs e) {
			Brightness--;
		}

		private void buttonBrightUp_Click(object sender, EventArgs e) {
			Brightness++;
		}

		private void trackBarBright_ValueChanged(object sender, EventArgs e) {
			Brightness = this.trackBarBright.Value;
		}

		//クリックして有効化
		private void trackBarBright_MouseDown(object sender, MouseEventArgs e) {
			// The first click on the track bar enables the brightness buttons and runs auto-level
			// at brightness 0.
			if (!this.buttonBrightUp.Enabled) {
				this.buttonBrightUp.Enabled = this.buttonBrightDown.Enabled = this.labelBright.Enabled = true;
				Brightness = 0;
			}
		}

		//パレット選択肢
		private void comboBoxPalette_SelectedIndexChanged(object sender, EventArgs e) {
			// Skipped while suspended, so the constructor's selection of the current palette does
			// not replace it.
			if (cs.Check) return;
			// The old palette is disposed before its replacement is built from the list entry.
			this.Palette.Dispose();
			this.Palette = new InfoPalette(InfoPalette.List[this.comboBoxPalette.SelectedIndex + 1]);
			ownerImage.SetPalette(ref this.thumbAfter, this.Palette);
			reDraw();
		}

	}
}
