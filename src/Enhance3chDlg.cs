/*
 * Lets the user set a low and a high display limit for each of the R, G and B bands of an image,
 * and previews the result on a before/after pair of thumbnails. The user can type limits into the
 * numeric boxes, drag them on the bar under each histogram, or have them computed per band from a
 * recommended range or an auto-level preset shifted by a brightness step. Each of these user
 * changes ends in the LowX/HighX setters. They clamp the value, keep low below high and call
 * reDraw, which writes the limits into the dialog's own Enhance copy, loads that copy into the
 * image's view LUT and redraws the after-thumbnail. A ControlSuspend guard stops the control
 * events raised inside the setters from running them again. Closing the dialog reloads the image's
 * own enhancement into the view LUT, so the adjusted limits remain only in the public Enhance
 * field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Eisei {
	public partial class Enhance3chDlg : Form {
		private const int thumbW = 160;
		private const int thumbH = 120;
		/// <summary>
		/// Height over width of the thumbnails, 0.75. An image whose own ratio is larger is scaled
		/// to fill the width; otherwise it is scaled to fill the height.
		/// </summary>
		private const float thumbAspect = (float)thumbH / (float)thumbW;

		//インスタンス
		private Image ownerImage;	//エンハンス処理をかける対象の画像

		//ダイアログ内部
		private Bitmap thumbBefore, thumbAfter;								//ビットマップ
		/// <summary>
		/// Extent, in source-image pixels, that fits into one thumbnail at thumbratio. It is
		/// computed in the constructor and capped at the image size.
		/// </summary>
		private int thumbw, thumbh;											//サイズ
		/// <summary>
		/// Scale passed to DrawBitmap for both thumbnails, chosen so the thumbnail is filled and
		/// the side that overflows does not fit.
		/// </summary>
		private float thumbratio;											//元画像に対する、サムネイルのビットマップサイズの比(0,1.0f)
		private Histogram histB = new Histogram();							//ヒストグラム(青)
		private Histogram histG = new Histogram();							//ヒストグラム(緑)
		private Histogram histR = new Histogram();							//ヒストグラム(赤)
		/// <summary>
		/// Created in Shown, redrawn by reDraw and disposed in FormClosed.
		/// </summary>
		private Bitmap bmpHistB, bmpBarB;									//ヒストグラム描画用、一時保存(青)
		private Bitmap bmpHistG, bmpBarG;									//ヒストグラム描画用、一時保存(緑)
		private Bitmap bmpHistR, bmpBarR;									//ヒストグラム描画用、一時保存(赤)
		/// <summary>
		/// Which locator a drag on a colour bar moves: -1/+1 is the low/high of B, -2/+2 of G,
		/// -3/+3 of R, and 0 means no drag. It is set on MouseDown and cleared on MouseUp and
		/// MouseLeave.
		/// </summary>
		private int colorBarStatus;											//ロケータ動かし中？どのロケータ？
		/// <summary>
		/// The property setters return early while this is held. Because of that, the ValueChanged
		/// events fired when a setter changes a numeric box or the track bar do not run the setters
		/// a second time.
		/// </summary>
		private ControlSuspend cs = new ControlSuspend();					//制御停止オブジェクト
		/// <summary>
		/// Read only by the Brightness setter, which passes a band's cloud cover to AutoLevel when
		/// this is checked and 0 otherwise.
		/// </summary>
		private bool cloudCrip { get { return this.checkBoxCloud.Checked; } }//雲量を考慮し、雲の対策をする
		private Histogram.AutoLevelParameter param {
			get {
				int i = this.comboBoxMethod.SelectedIndex;
				// When nothing is selected, or the index lies outside the preset list, the first
				// preset is used. The choice is read only when Brightness is set, so changing the
				// combo box alone leaves the limits as they are.
				return Histogram.AutoLevelParameter.PresetListFor3chView[(i >= 0 && i < Histogram.AutoLevelParameter.PresetListFor3chView.Length) ? i : 0];
			}
		}

		//エンハンス情報
		public InfoEnhance Enhance;											//エンハンス情報
		/// <summary>
		/// byte, UInt16 or Int16, taken from the image's GDAL data type. screenToValue and
		/// valueToScreen use it to convert between the data range and the 0..255 scale of the bars.
		/// </summary>
		private System.Type type;											//ベースの型
		/// <summary>
		/// These stay 0 unless the constructor finds cloud cover for the band. 0 is also the value
		/// passed when the cloud box is unchecked.
		/// </summary>
		private float cloudCoverR, cloudCoverG, cloudCoverB;				//雲量
		/// <summary>
		/// Recommended limits per band. For bands whose flag is set, Brightness uses them in place
		/// of auto-level. They go through screenToValue, so they are on the 0..255 bar scale.
		/// </summary>
		private int enhanceMinR, enhanceMaxR, enhanceMinG, enhanceMaxG, enhanceMinB, enhanceMaxB;//推奨値情報。必要によって読み取る
		private bool recommendedEnhanceR, recommendedEnhanceG, recommendedEnhanceB;//推奨値情報使用
		private int brightness;												//明るさ(-3～+3)

		//------------------------------
		// プロパティ
		//------------------------------
		//明るさ(-3～+3)
		private int Brightness {
			get { return brightness; }
			set {
				// Returns while a setter holds the guard, for example when this setter moves
				// trackBarBright below and its ValueChanged calls back here.
				if (cs.Check) return;
				// Values out of range are dropped without any change. Pressing the darker button
				// at -3 asks for -4, which fails this test, so nothing updates.
				if (value <= +3 && value >= -3) {
					this.brightness = value;
					cs.Suspend();
					this.trackBarBright.Value = this.brightness;
					this.labelBright.Text = this.brightness.ToString();
					this.ActiveControl = this.buttonOK;
					cs.Resume();

					int newLow, newHigh, newLow2, newHigh2, newLow3, newHigh3;
					// The stored range is shifted by the histogram for the brightness step and
					// then converted to data values. Low is set first and clamped to the current
					// High minus one; High is then set and clamped to the new Low plus one.
					if (recommendedEnhanceR) {
						newLow = enhanceMinR; newHigh = enhanceMaxR;
						histR.BrightnessChangeAndCheck(ref newLow, ref newHigh, brightness);
						LowR = screenToValue(newLow); HighR = screenToValue(newHigh);
					} else {
						// Without a recommended range, the limits come from AutoLevel with the
						// selected preset. When AutoLevel returns false, this band keeps its
						// current limits.
						if (histR.AutoLevel(out newLow, out newHigh, param, brightness, 0.0f, cloudCrip ? cloudCoverR : 0.0f)){
							LowR = screenToValue(newLow); HighR = screenToValue(newHigh);
						}
					}
					// Green and then blue repeat the same two cases with their own flags, ranges
					// and cloud cover.
					if (recommendedEnhanceG) {
						newLow2 = enhanceMinG; newHigh2 = enhanceMaxG;
						histG.BrightnessChangeAndCheck(ref newLow2, ref newHigh2, brightness);
						LowG = screenToValue(newLow2); HighG = screenToValue(newHigh2);
					} else {
						if (histG.AutoLevel(out newLow2, out newHigh2, param, brightness, 0.0f, cloudCrip ? cloudCoverG : 0.0f)) {
							LowG = screenToValue(newLow2); HighG = screenToValue(newHigh2);
						}
					}
					if (recommendedEnhanceB) {
						newLow3 = enhanceMinB; newHigh3 = enhanceMaxB;
						histB.BrightnessChangeAndCheck(ref newLow3, ref newHigh3, brightness);
						LowB = screenToValue(newLow3); HighB = screenToValue(newHigh3);
					} else {
						if (histB.AutoLevel(out newLow3, out newHigh3, param, brightness, 0.0f, cloudCrip ? cloudCoverB : 0.0f)) {
							LowB = screenToValue(newLow3); HighB = screenToValue(newHigh3);
						}
					}
				}
			}
		}

		//下限Ｂ
		private int LowB {
			set {
				// Returns at once if the guard is held. Otherwise the guard stays held until
				// Resume, so the ValueChanged fired by setting numericLowB.Value calls this setter
				// and returns immediately.
				if (cs.CheckAndSuspend) return;
				// Clamps to the box's range, because NumericUpDown throws on a value outside
				// Minimum..Maximum. A drag past the left edge gives a negative input: e.X = -5 on
				// UInt16 data gives -1280, which becomes Minimum.
				if (value < this.numericLowB.Minimum) this.numericLowB.Value = this.numericLowB.Minimum;
				else if (value > this.numericLowB.Maximum) this.numericLowB.Value = this.numericLowB.Maximum;
				else this.numericLowB.Value = value;
				// Keeps High at least one above Low. HighB does the mirror step on Low's maximum,
				// so low < high holds after every setter.
				this.numericHighB.Minimum = this.numericLowB.Value + 1;
				cs.Resume();
				// 2 is the blue index used by reDraw and Enhance.SetValue; green is 1 and red is 0
				// in the setters below.
				reDraw(2);
			}
		}

		//上限Ｂ
		private int HighB {
			set {
				if (cs.CheckAndSuspend) return;
				if (value < this.numericHighB.Minimum) this.numericHighB.Value = this.numericHighB.Minimum;
				else if (value > this.numericHighB.Maximum) this.numericHighB.Value = this.numericHighB.Maximum;
				else this.numericHighB.Value = value;
				this.numericLowB.Maximum = this.numericHighB.Value - 1;
				cs.Resume();
				reDraw(2);
			}
		}

		//下限Ｇ
		private int LowG {
			set {
				if (cs.CheckAndSuspend) return;
				if (value < this.numericLowG.Minimum) this.numericLowG.Value = this.numericLowG.Minimum;
				else if (value > this.numericLowG.Maximum) this.numericLowG.Value = this.numericLowG.Maximum;
				else this.numericLowG.Value = value;
				this.numericHighG.Minimum = this.numericLowG.Value + 1;
				cs.Resume();
				reDraw(1);
			}
		}

		//上限Ｇ
		private int HighG {
			set {
				if (cs.CheckAndSuspend) return;
				if (value < this.numericHighG.Minimum) this.numericHighG.Value = this.numericHighG.Minimum;
				else if (value > this.numericHighG.Maximum) this.numericHighG.Value = this.numericHighG.Maximum;
				else this.numericHighG.Value = value;
				this.numericLowG.Maximum = this.numericHighG.Value - 1;
				cs.Resume();
				reDraw(1);
			}
		}

		//下限Ｒ
		private int LowR {
			set {
				if (cs.CheckAndSuspend) return;
				if (value < this.numericLowR.Minimum) this.numericLowR.Value = this.numericLowR.Minimum;
				else if (value > this.numericLowR.Maximum) this.numericLowR.Value = this.numericLowR.Maximum;
				else this.numericLowR.Value = value;
				this.numericHighR.Minimum = this.numericLowR.Value + 1;
				cs.Resume();
				reDraw(0);
			}
		}

		//上限Ｒ
		private int HighR {
			set {
				if (cs.CheckAndSuspend) return;
				if (value < this.numericHighR.Minimum) this.numericHighR.Value = this.numericHighR.Minimum;
				else if (value > this.numericHighR.Maximum) this.numericHighR.Value = this.numericHighR.Maximum;
				else this.numericHighR.Value = value;
				this.numericLowR.Maximum = this.numericHighR.Value - 1;
				cs.Resume();
				reDraw(0);
			}
		}

		//スクリーン値から実際の値を計算
		private int screenToValue(int norm) {
			// Converts the 0..255 bar scale to a data value. byte is unchanged. UInt16 multiplies
			// by 256, so 128 gives 32768, and 255 is mapped to 65535 so the bar's end reaches the
			// full range. Int16 subtracts 128 first, so 0 gives -32768, 128 gives 0 and 255 gives
			// 32767.
			if (this.type == typeof(byte))	return norm;
			else if  (this.type == typeof(UInt16)) return ((norm == 255) ? 65535 : norm * 256);
			else return ((norm == 255) ? 32767 : (norm - 128) * 256);
		}

		//プロット用ビットマップ座標から実際の値を計算
		private int valueToScreen(decimal value) {
			// Inverse of screenToValue, using integer division after truncating the decimal. For
			// UInt16, 65535 gives 255 and 300 gives 1. For Int16, 32768 is added first, so -32768
			// gives 0 and 32767 gives 255.
			int val = (int)value;
			if (this.type == typeof(byte)) return val;
			else if (this.type == typeof(UInt16)) return val / 256;
			else return (val + 32768) / 256;
		}

		//再描画
		private void reDraw(int ch) {	// ch：Ｂ=2, Ｇ=1, Ｒ=0, All=-1
			// For the chosen band, this rebuilds the histogram and bar bitmaps with the current
			// limits. It then repaints the panel, which also repaints the locators, and stores the
			// limits in the dialog's Enhance under the band index.
			if(ch == 0 || ch == -1) {
				histR.GetHistogramBmp((int)this.numericLowR.Value, (int)this.numericHighR.Value, InfoPalette.RedScale, this.bmpHistR, this.bmpBarR);
				this.panelR.Refresh();
				Enhance.SetValue(0, (int)this.numericLowR.Value, (int)this.numericHighR.Value);
			}
			if(ch == 1 || ch == -1) {
				histG.GetHistogramBmp((int)this.numericLowG.Value, (int)this.numericHighG.Value, InfoPalette.GreenScale, this.bmpHistG, this.bmpBarG);
				this.panelG.Refresh();
				Enhance.SetValue(1, (int)this.numericLowG.Value, (int)this.numericHighG.Value);
			}
			if(ch == 2 || ch == -1) {
				histB.GetHistogramBmp((int)this.numericLowB.Value, (int)this.numericHighB.Value, InfoPalette.BlueScale, this.bmpHistB, this.bmpBarB);
				this.panelB.Refresh();
				Enhance.SetValue(2, (int)this.numericLowB.Value, (int)this.numericHighB.Value);
			}

			//エンハンスを有効化
			Enhance.LoadLUT(ownerImage.ViewLUT);

			//変更確認用サムネイル
			ownerImage.DrawBitmap(this.thumbAfter, 0, 0, this.thumbratio, false, false);
			// The after-thumbnail has just been redrawn through the view LUT, which now holds the
			// dialog's limits. The before-thumbnail is left as the constructor drew it.
			this.pictureBox2.Refresh();

			// The physical-value text is refreshed last, once every requested band has changed.
			reDrawValue();
		}

		//再描画(テキストボックスのみ）
		private void reDrawValue() {
			// Shows each limit converted from a raw data number to a physical value. Bands without
			// quantisation information keep their text boxes empty, since the designer sets no
			// text.
			if (ownerImage.FileInfo.QuantEnabled(0)) {
				this.textBoxLowR.Text = ownerImage.FileInfo.GetPhysicalValueFromDnAsString(0, (int)this.numericLowR.Value, true, false, true);
				this.textBoxHighR.Text = ownerImage.FileInfo.GetPhysicalValueFromDnAsString(0, (int)this.numericHighR.Value, true, false, true);
			}
			if (ownerImage.FileInfo.QuantEnabled(1)) {
				this.textBoxLowG.Text = ownerImage.FileInfo.GetPhysicalValueFromDnAsString(1, (int)this.numericLowG.Value, true, false, true);
				this.textBoxHighG.Text = ownerImage.FileInfo.GetPhysicalValueFromDnAsString(1, (int)this.numericHighG.Value, true, false, true);
			}
			if (ownerImage.FileInfo.QuantEnabled(2)) {
				this.textBoxLowB.Text = ownerImage.FileInfo.GetPhysicalValueFromDnAsString(2, (int)this.numericLowB.Value, true, false, true);
				this.textBoxHighB.Text = ownerImage.FileInfo.GetPhysicalValueFromDnAsString(2, (int)this.numericHighB.Value, true, false, true);
			}
		}

		//------------------------------
		// コンストラクタ
		//------------------------------
		public Enhance3chDlg(Image initImage) {
			//インスタンス変数初期化
			InitializeComponent();
			this.ownerImage = initImage;

			//ベースの型
			if (ownerImage.DataType == OSGeo.GDAL.DataType.GDT_Byte) type = typeof(byte);
			else if (ownerImage.DataType == OSGeo.GDAL.DataType.GDT_UInt16) type = typeof(UInt16);
			else type = typeof(Int16);

			//サムネイルサイズ
			if((float)ownerImage.Height / (float)ownerImage.Width > thumbAspect) {
				// Image relatively taller than 4:3: the width fills 160 pixels. For example,
				// 1000×1000 gives 0.16, so the image is 160×160, of which 120 rows fit.
				this.thumbratio = (float)thumbW / (float)ownerImage.Width;
			}
			else {
				// Otherwise the height fills 120 pixels. For example, 2000×1000 gives 0.12, so the
				// image is 240×120, of which 160 columns fit.
				this.thumbratio = (float)thumbH / (float)ownerImage.Height;
			}
			// In the 1000×1000 example this gives 160/0.16 = 1000 columns and 120/0.16 = 750 rows.
			this.thumbw = (int)((float)thumbW / this.thumbratio);
			if(this.thumbw >= ownerImage.Width) this.thumbw = ownerImage.Width;
			this.thumbh = (int)((float)thumbH / this.thumbratio);
			if(this.thumbh >= ownerImage.Height) this.thumbh = ownerImage.Height;

			//変更確認用サムネイル(左：元画像、右：調整画像)
			ownerImage.InitBitmapAndPalette(out this.thumbBefore, thumbW, thumbH, false);
			// Drawn before the dialog changes the view LUT, so it shows the image as currently
			// enhanced.
			ownerImage.DrawBitmap(this.thumbBefore, 0, 0, this.thumbratio, false, false);
			this.pictureBox1.Image = thumbBefore;

			ownerImage.InitBitmapAndPalette(out this.thumbAfter, thumbW, thumbH, false);
			// Starts identical to the before-thumbnail and is redrawn by reDraw after each change.
			ownerImage.DrawBitmap(this.thumbAfter, 0, 0, this.thumbratio, false, false);
			this.pictureBox2.Image = thumbAfter;

			//エンハンス値作成(現在の状況のまま)
			this.Enhance = new InfoEnhance(ownerImage.Enhance);

			////雲量。情報がなければない方向。考慮線に影響するからね。
			if(ownerImage.FileInfo.QuantEnabled(0)) {
				// Cover is halved before use. Negative cover means none is recorded, and such
				// channels stay at 0. Band 0 feeds R here, as channel 0 is R elsewhere.
				if(ownerImage.FileInfo.雲量[0] >= 0.0f && ownerImage.FileInfo.IsRadianceOrReflectance(0)) cloudCoverR = ownerImage.FileInfo.雲量[0] * MainForm.CloudCoverFactor;
				if(ownerImage.FileInfo.雲量[1] >= 0.0f && ownerImage.FileInfo.IsRadianceOrReflectance(1)) cloudCoverG = ownerImage.FileInfo.雲量[1] * MainForm.CloudCoverFactor;
				if(ownerImage.FileInfo.雲量[2] >= 0.0f && ownerImage.FileInfo.IsRadianceOrReflectance(2)) cloudCoverB = ownerImage.FileInfo.雲量[2] * MainForm.CloudCoverFactor;
			}
			// The cloud option is enabled and ticked only when some band has positive cover.
			// Otherwise it stays disabled and unticked from the designer, and Brightness passes 0
			// cover.
			if(cloudCoverB + cloudCoverG + cloudCoverR > 0.0f) this.checkBoxCloud.Enabled = this.checkBoxCloud.Checked = true;

			//推奨エンハンス。これは利用を明示された時だけ有効になる。
			enhanceMinR = ownerImage.FileInfo.EnhanceMin[0];
			enhanceMaxR = ownerImage.FileInfo.EnhanceMax[0];
			enhanceMinG = ownerImage.FileInfo.EnhanceMin[1];
			enhanceMaxG = ownerImage.FileInfo.EnhanceMax[1];
			enhanceMinB = ownerImage.FileInfo.EnhanceMin[2];
			enhanceMaxB = ownerImage.FileInfo.EnhanceMax[2];
			// Brightness reads these flags to choose, band by band, between the stored range and
			// auto-level.
			recommendedEnhanceR = ownerImage.FileInfo.RecommendedEnhance(0);
			recommendedEnhanceG = ownerImage.FileInfo.RecommendedEnhance(1);
			recommendedEnhanceB = ownerImage.FileInfo.RecommendedEnhance(2);

			//オートレベル選択肢
			this.comboBoxMethod.Items.AddRange(Histogram.AutoLevelParameter.PresetListFor3chView);
			// Preselects the recommended preset; param falls back to index 0 if this index is
			// outside the list.
			this.comboBoxMethod.SelectedIndex = Histogram.AutoLevelParameter.RecommendedIndexVisible;

			//イベント解除。コントロール類の設定
			cs.Suspend();
			// Minimum is set before Maximum, and both before Value, because NumericUpDown throws
			// when Value lies outside the range, so the Enhance limits must fit the data range.
			// For Int16 the low boxes span -32768..32766 and the high boxes -32767..32767. The
			// guard is held so these ValueChanged events return before reDraw, which would
			// otherwise run before Shown has created the histogram bitmaps.
			this.numericLowB.Minimum = screenToValue(0);
			this.numericLowB.Maximum = screenToValue(255) - 1;
			this.numericLowB.Value = Enhance.Low[2];
			this.numericHighB.Minimum = screenToValue(0) + 1;
			this.numericHighB.Maximum = screenToValue(255);
			this.numericHighB.Value = Enhance.High[2];
			this.numericLowG.Minimum = screenToValue(0);
			this.numericLowG.Maximum = screenToValue(255) - 1;
			this.numericLowG.Value = Enhance.Low[1];
			this.numericHighG.Minimum = screenToValue(0) + 1;
			this.numericHighG.Maximum = screenToValue(255);
			this.numericHighG.Value = Enhance.High[1];
			this.numericLowR.Minimum = screenToValue(0);
			this.numericLowR.Maximum = screenToValue(255) - 1;
			this.numericLowR.Value = Enhance.Low[0];
			this.numericHighR.Minimum = screenToValue(0) + 1;
			this.numericHighR.Maximum = screenToValue(255);
			this.numericHighR.Value = Enhance.High[0];
			cs.Resume();
		}

		//表示されたとき
		private void Enhance3chDlg_Shown(object sender, EventArgs e) {

			//Ｂ
			bmpHistB = new Bitmap(256, 100, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			// 256 columns, one per bar-scale step. The 258-pixel picture boxes include their
			// single-pixel border.
			bmpBarB = new Bitmap(256, 16, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			// Loads the blue samples from data[2]. The count is ImageSizeInterleaved for
			// interleaved images and ImageSize otherwise.
			histB.Load(
				ownerImage.data[2],
				ownerImage.Interleaved ? ownerImage.ImageSizeInterleaved : (int)ownerImage.ImageSize,
				type,
				true,
				true);
			histB.GetHistogramBmp((int)this.numericLowB.Value, (int)this.numericHighB.Value, InfoPalette.BlueScale, this.bmpHistB, this.bmpBarB);
			this.pictureHistB.Image = this.bmpHistB;
			this.pictureBarB.Image = this.bmpBarB;
			// Repaints the dialog now, so each band's histogram appears before the next band is
			// loaded.
			Refresh();

			//Ｇ
			bmpHistG = new Bitmap(256, 100, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			bmpBarG = new Bitmap(256, 16, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			histG.Load(
				ownerImage.data[1],
				ownerImage.Interleaved ? ownerImage.ImageSizeInterleaved : (int)ownerImage.ImageSize,
				type,
				true,
				true);
			histG.GetHistogramBmp((int)this.numericLowG.Value, (int)this.numericHighG.Value, InfoPalette.GreenScale, this.bmpHistG, this.bmpBarG);
			this.pictureHistG.Image = this.bmpHistG;
			this.pictureBarG.Image = this.bmpBarG;
			Refresh();

			//Ｒ
			bmpHistR = new Bitmap(256, 100, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			bmpBarR = new Bitmap(256, 16, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			histR.Load(
				ownerImage.data[0],
				ownerImage.Interleaved ? ownerImage.ImageSizeInterleaved : (int)ownerImage.ImageSize,
				type,
				true,
				true);
			histR.GetHistogramBmp((int)this.numericLowR.Value, (int)this.numericHighR.Value, InfoPalette.RedScale, this.bmpHistR, this.bmpBarR);
			this.pictureHistR.Image = this.bmpHistR;
			this.pictureBarR.Image = this.bmpBarR;
			Refresh();

			//プロパティー更新
			reDrawValue();
		}

		//閉じられた時
		private void Enhance3chDlg_FormClosed(object sender, FormClosedEventArgs e) {
			//エンハンス値・復帰(View用にしておく)
			ownerImage.Enhance.LoadLUT(ownerImage.ViewLUT);

			//thumb終了破壊
			this.thumbBefore.Dispose();
			// FormClosed runs after both OK and Cancel. The view LUT has just been reloaded from
			// the image's own Enhance, so the dialog's limits survive only in its public Enhance
			// field.
			this.thumbAfter.Dispose();
			//ヒストグラム用
			this.bmpHistR.Dispose();
			this.bmpBarR.Dispose();
			this.bmpHistG.Dispose();
			this.bmpBarG.Dispose();
			this.bmpHistB.Dispose();
			this.bmpBarB.Dispose();
		}

		//各チャネルのロケータの描画イベント
		private void pictureBarB_Paint(object sender, PaintEventArgs e) {
			// Draws the locator image centred on the limit's bar position, with the low one
			// shifted a pixel left and the high one a pixel right. With a 9-pixel locator (half 4)
			// and low at 100, the image starts at x = 95.
			e.Graphics.DrawImage(Properties.Resources.locator, -locatorSizehalf - 1 + valueToScreen(this.numericLowB.Value), 1, locatorWidth, locatorHeight);
			e.Graphics.DrawImage(Properties.Resources.locator, -locatorSizehalf + 1 + valueToScreen(this.numericHighB.Value), 1, locatorWidth, locatorHeight);
		}

		private void pictureBarG_Paint(object sender, PaintEventArgs e) {
			e.Graphics.DrawImage(Properties.Resources.locator, -locatorSizehalf - 1 + valueToScreen(this.numericLowG.Value), 1, locatorWidth, locatorHeight);
			e.Graphics.DrawImage(Properties.Resources.locator, -locatorSizehalf + 1 + valueToScreen(this.numericHighG.Value), 1, locatorWidth, locatorHeight);
		}

		private void pictureBarR_Paint(object sender, PaintEventArgs e) {
			e.Graphics.DrawImage(Properties.Resources.locator, -locatorSizehalf - 1 + valueToScreen(this.numericLowR.Value), 1, locatorWidth, locatorHeight);
			e.Graphics.DrawImage(Properties.Resources.locator, -locatorSizehalf + 1 + valueToScreen(this.numericHighR.Value), 1, locatorWidth, locatorHeight);
		}

		//各チャネルのロケータの操作イベント
		private void pictureBarB_MouseDown(object sender, MouseEventArgs e) {
			int center = (valueToScreen(this.numericLowB.Value) + valueToScreen(this.numericHighB.Value)) / 2;	//境界とロケータを間違えないように、中間を境界に
			// A press grabs the low locator when it is within locatorRange of it and at or left of
			// the midpoint. Otherwise it grabs the high locator when it is within range of it and
			// right of the midpoint. With low 100 and high 104 the midpoint is 102, so a press at
			// 103, though near both, grabs the high one.
			if (valueToScreen(this.numericLowB.Value) - locatorRange <= e.X && e.X <= valueToScreen(this.numericLowB.Value) + locatorRange && e.X <= center) {
				this.colorBarStatus = -1;
			}
			else if (valueToScreen(this.numericHighB.Value) - locatorRange <= e.X && e.X <= valueToScreen(this.numericHighB.Value) + locatorRange && e.X > center) {
				this.colorBarStatus = +1;
			}
		}
		/// <summary>
		/// Same test for green, using -2/+2; a press away from both locators leaves colorBarStatus
		/// unchanged.
		/// </summary>
		private void pictureBarG_MouseDown(object sender, MouseEventArgs e) {
			int center = (valueToScreen(this.numericLowG.Value) + valueToScreen(this.numericHighG.Value)) / 2;	//境界とロケータを間違えないように、中間を境界に
			if (valueToScreen(this.numericLowG.Value) - locatorRange <= e.X && e.X <= valueToScreen(this.numericLowG.Value) + locatorRange && e.X <= center) {
				this.colorBarStatus = -2;
			}
			else if (valueToScreen(this.numericHighG.Value) - locatorRange <= e.X && e.X <= valueToScreen(this.numericHighG.Value) + locatorRange && e.X > center) {
				this.colorBarStatus = +2;
			}
		}
		/// <summary>
		/// Same test for red, using -3/+3.
		/// </summary>
		private void pictureBarR_MouseDown(object sender, MouseEventArgs e) {
			int center = (valueToScreen(this.numericLowR.Value) + valueToScreen(this.numericHighR.Value)) / 2;	//境界とロケータを間違えないように、中間を境界に
			if (valueToScreen(this.numericLowR.Value) - locatorRange <= e.X && e.X <= valueToScreen(this.numericLowR.Value) + locatorRange && e.X <= center) {
				this.colorBarStatus = -3;
			}
			else if (valueToScreen(this.numericHighR.Value) - locatorRange <= e.X && e.X <= valueToScreen(this.numericHighR.Value) + locatorRange && e.X > center) {
				this.colorBarStatus = +3;
			}
		}

		/// <summary>
		/// During a drag, the mouse x is taken as a bar-scale position. The setter clamps it, so
		/// dragging past either end of the bar, or past the other locator, stops at the limit.
		/// </summary>
		private void pictureBarB_MouseMove(object sender, MouseEventArgs e) {
			if (colorBarStatus == -1) {
				LowB = screenToValue(e.X);
			}
			else if (colorBarStatus == +1) {
				HighB = screenToValue(e.X);
			}
		}
		private void pictureBarG_MouseMove(object sender, MouseEventArgs e) {
			if (colorBarStatus == -2) {
				LowG = screenToValue(e.X);
			}
			else if (colorBarStatus == +2) {
				HighG = screenToValue(e.X);
			}
		}
		private void pictureBarR_MouseMove(object sender, MouseEventArgs e) {
			if (colorBarStatus == -3) {
				LowR = screenToValue(e.X);
			}
			else if (colorBarStatus == +3) {
				HighR = screenToValue(e.X);
			}
		}

		/// <summary>
		/// Leaving the bar ends any drag, just as releasing the button does below.
		/// </summary>
		private void pictureBarB_MouseLeave(object sender, EventArgs e) {
			colorBarStatus = 0;
		}
		private void pictureBarG_MouseLeave(object sender, EventArgs e) {
			colorBarStatus = 0;
		}
		private void pictureBarR_MouseLeave(object sender, EventArgs e) {
			colorBarStatus = 0;
		}

		private void pictureBarB_MouseUp(object sender, MouseEventArgs e) {
			colorBarStatus = 0;
		}
		private void pictureBarG_MouseUp(object sender, MouseEventArgs e) {
			colorBarStatus = 0;
		}
		private void pictureBarR_MouseUp(object sender, MouseEventArgs e) {
			colorBarStatus = 0;
		}

		/// <summary>
		/// Typed or spun values go to the setter, which updates the other box's range and redraws.
		/// The setter returns early when the change came from a setter itself.
		/// </summary>
		private void numericLowB_ValueChanged(object sender, EventArgs e) {
			LowB = (int)this.numericLowB.Value;
		}

		private void numericHighB_ValueChanged(object sender, EventArgs e) {
			HighB = (int)this.numericHighB.Value;
		}

		private void numericLowG_ValueChanged(object sender, EventArgs e) {
			LowG = (int)this.numericLowG.Value;
		}

		private void numericHighG_ValueChanged(object sender, EventArgs e) {
			HighG = (int)this.numericHighG.Value;
		}

		private void numericLowR_ValueChanged(object sender, EventArgs e) {
			LowR = (int)this.numericLowR.Value;
		}

		private void numericHighR_ValueChanged(object sender, EventArgs e) {
			HighR = (int)this.numericHighR.Value;
		}

		//自動
		private void buttonAutoInput_Click(object sender, EventArgs e) {
			// Enables the brightness buttons and label, then sets brightness 0. The setter has no
			// equality check, so pressing again recomputes the limits with the current preset and
			// cloud option.
			this.buttonBrightUp.Enabled = this.buttonBrightDown.Enabled = this.labelBright.Enabled = true;
			Brightness = 0;
		}

		private void buttonBrightDown_Click(object sender, EventArgs e) {
			// Reads and then writes Brightness. At -3 this gives -4, which the setter ignores.
			Brightness--;
		}

		private void buttonBrightUp_Click(object sender, EventArgs e) {
			// At +3 this gives +4, which the setter ignores.
			Brightness++;
		}

		private void trackBarBright_ValueChanged(object sender, EventArgs e) {
			// Moves made by the Brightness setter itself return early there; moves by the user
			// apply the new step.
			Brightness = this.trackBarBright.Value;
		}

		//オートレベル選択肢
		private void comboBoxMethod_SelectedIndexChanged(object sender, EventArgs e) {
		}

		//クリックして有効化
		private void trackBarBright_MouseDown(object sender, MouseEventArgs e) {
			// The first click on the track bar, while the buttons are still disabled, turns on
			// brightness control the same way the auto button does.
			if (!this.buttonBrightUp.Enabled) {
				this.buttonBrightUp.Enabled = this.buttonBrightDown.Enabled = this.labelBright.Enabled = true;
				Brightness = 0;
			}
		}

	}
}
