/*
 * A level-slice dialog for channel 0. Rows are kept in ascending threshold order, and each value
 * takes the class of the last row whose threshold it reaches. Every edit (construction, add,
 * delete, a row change) reruns keepOrder with cs suspended to re-bound each row's numeric limits.
 * It then calls updateClass, which pushes thresholds, names and colours into Enhance and Palette
 * and repaints the histogram in class colours. The histogram bitmap exists only after Shown, so
 * earlier updateClass calls skip drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Eisei {
	/// <summary>
	/// 色分け(レベルスライス)。1チャンネルの画像を、しきい値で区切った範囲(クラス)ごとに
	/// 色と名前を付けて表示する。OKの後、Enhance(クラス分類モード)とPaletteに結果が入る。
	/// </summary>
	public class EnhanceLvDlg : Form {
		//エンハンス情報
		public InfoEnhance Enhance;											//エンハンス情報(クラス分類モード)
		public InfoPalette Palette;											//クラスの色

		//インスタンス
		private Image ownerImage;											//色分けする画像

		//ダイアログ内部
		private int minDN, maxDN;											//しきい値の範囲
		private System.Type type;											//ベースの型
		private List<LevelSliceThresh> rows = new List<LevelSliceThresh>();	//しきい値の行(上から順に昇順)
		private LevelSliceThresh currentRow;								//最後に選ばれた行(削除の対象)
		private Histogram hist = new Histogram();							//ヒストグラム
		private InfoPalette histPalette = new InfoPalette(InfoPalette.GrayScale);//ヒストグラムをクラスの色で塗るためのパレット
		private Bitmap bmpHist;												//ヒストグラム描画用
		private ControlSuspend cs = new ControlSuspend();					//制御停止オブジェクト

		private System.ComponentModel.IContainer components = null;
		private Label labelExplanation;
		private PictureBox pictureHist;
		private FlowLayoutPanel panelRows;
		private Button buttonAdd;
		private Button buttonDelete;
		private Button buttonOK;
		private Button buttonCxl;

		//------------------------------
		// コンストラクタ
		//------------------------------
		public EnhanceLvDlg(Image initImage) {
			InitializeComponent();
			this.ownerImage = initImage;

			//ベースの型
			if (ownerImage.DataType == OSGeo.GDAL.DataType.GDT_Byte) { type = typeof(byte); minDN = 0; maxDN = 255; }
			else if (ownerImage.DataType == OSGeo.GDAL.DataType.GDT_UInt16) { type = typeof(UInt16); minDN = 0; maxDN = 65535; }
			else { type = typeof(Int16); minDN = Int16.MinValue; maxDN = Int16.MaxValue; }

			//エンハンス値・パレット作成(現在の状況のまま)
			this.Enhance = new InfoEnhance(ownerImage.Enhance);
			this.Palette = new InfoPalette(ownerImage.Palette);

			//しきい値の行。色分け済みならその設定を、そうでなければ今の明るさの範囲を3つに分ける
			cs.Suspend();
			if (Enhance.IsClassMode) {
				for (int i = 0; i < Enhance.ClassCount; ++i) {
					addRow(Palette.Colors[i], Enhance.ClassDNs[i], Enhance.ClassNames[i]);
				}
			} else {
				int low = Enhance.Low[0], high = Enhance.High[0];
				// The first row sits at minDN so every value falls into some class. The others
				// split the current range in thirds; for example, low 0 and high 255 give 85 and
				// 170.
				addRow(Color.Blue, minDN, "クラス1");
				addRow(Color.Lime, low + (high - low) / 3, "クラス2");
				addRow(Color.Red, low + (high - low) * 2 / 3, "クラス3");
			}
			keepOrder();
			cs.Resume();
			// Sets class mode now; the histogram is drawn later, once Shown creates the bitmap.
			updateClass();
		}

		//行を末尾に追加
		private void addRow(Color color, int value, string name) {
			// The final flag is true only for the first row created.
			LevelSliceThresh row = new LevelSliceThresh(color, value, maxDN, name, rows.Count == 0);
			row.ParameterChanged += new EventHandler(this.row_ParameterChanged);
			row.Enter += new EventHandler(this.row_Enter);
			rows.Add(row);
			this.panelRows.Controls.Add(row);
		}

		//しきい値が上の行より大きくなるように、各行の最小値を上の行の値+1にする(超えた値は押し上げられる)
		//最大値は下の行の分を残す
		private void keepOrder() {
			for (int i = 1; i < rows.Count; ++i) {
				// Each later row's Maximum leaves one value per following row. For example, with
				// maxDN 255 and three rows, row 1 gets 254 and row 2 gets 255. Row 0 is not
				// bounded here.
				rows[i].numericThresh.Maximum = maxDN - (rows.Count - 1 - i);
				// Raising Minimum above a row's value pushes that value up. Rows are visited in
				// order, so each row reads its predecessor's already-updated value and the push
				// cascades downward.
				rows[i].numericThresh.Minimum = rows[i - 1].Value + 1;
			}
		}

		//クラス分類情報・パレット・ヒストグラムを更新
		private void updateClass() {
			int n = rows.Count;
			int[] classDNs = new int[n];
			string[] classNames = new string[n];
			Color[] colors = new Color[n];
			for (int i = 0; i < n; ++i) {
				classDNs[i] = rows[i].Value;
				// A null description is stored as an empty name.
				classNames[i] = rows[i].Description ?? "";
				colors[i] = rows[i].Color;
			}
			Enhance.EnableClassMode(classDNs, classNames);
			Palette.SetColor(colors);

			if (bmpHist == null) return;
			// Each of the 256 bins takes the colour of the class its value falls in.
			Color[] binColors = new Color[256];
			int k = 0;
			for (int b = 0; b < 256; ++b) {
				while (k + 1 < n && classDNs[k + 1] <= hist.GetActualValue(b)) ++k;
				binColors[b] = colors[k];
			}
			histPalette.SetColor(binColors);
			hist.GetHistogramBmp(minDN, maxDN, histPalette, bmpHist);
			this.pictureHist.Refresh();
		}

		//表示されたとき
		private void EnhanceLvDlg_Shown(object sender, EventArgs e) {
			bmpHist = new Bitmap(256, 100, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			hist.Load(
				ownerImage.data[0],
				ownerImage.Interleaved ? ownerImage.ImageSizeInterleaved : (int)ownerImage.ImageSize,
				type,
				true,
				true);
			this.pictureHist.Image = bmpHist;
			updateClass();
		}

		//閉じられた時
		private void EnhanceLvDlg_FormClosed(object sender, FormClosedEventArgs e) {
			// bmpHist is null if the form closes before Shown.
			if (bmpHist != null) bmpHist.Dispose();
			histPalette.Dispose();
		}

		//行の値・色・説明が変わった
		private void row_ParameterChanged(object sender, EventArgs e) {
			if (cs.CheckAndSuspend) return;
			keepOrder();
			cs.Resume();
			updateClass();
		}

		private void row_Enter(object sender, EventArgs e) {
			currentRow = (LevelSliceThresh)sender;
		}

		//追加(最後の行と最大値の中間に)
		private void buttonAdd_Click(object sender, EventArgs e) {
			// The new threshold goes halfway between the last row and maxDN. For example, last 170
			// with max 255 gives 170 + 86/2 = 213, and last 254 gives 255. Nothing is added once
			// the last row reaches maxDN.
			int last = rows[rows.Count - 1].Value;
			if (last >= maxDN) return;
			cs.Suspend();
			addRow(Color.White, last + (maxDN - last + 1) / 2, "クラス" + (rows.Count + 1).ToString());
			keepOrder();
			cs.Resume();
			updateClass();
		}

		//削除(選んだ行、なければ最後の行。最初の行は消さない)
		private void buttonDelete_Click(object sender, EventArgs e) {
			// With no row focused, the last row is removed. The first row is never removed, so
			// minDN stays covered.
			LevelSliceThresh row = currentRow ?? rows[rows.Count - 1];
			if (rows.IndexOf(row) == 0) return;
			cs.Suspend();
			rows.Remove(row);
			this.panelRows.Controls.Remove(row);
			row.Dispose();
			// Cleared because the row was just disposed.
			currentRow = null;
			keepOrder();
			cs.Resume();
			updateClass();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		private void InitializeComponent() {
			this.labelExplanation = new System.Windows.Forms.Label();
			this.pictureHist = new System.Windows.Forms.PictureBox();
			this.panelRows = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCxl = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureHist)).BeginInit();
			this.SuspendLayout();
			// 
			// labelExplanation
			// 
			this.labelExplanation.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelExplanation.Location = new System.Drawing.Point(284, 36);
			this.labelExplanation.Name = "labelExplanation";
			this.labelExplanation.Size = new System.Drawing.Size(262, 102);
			this.labelExplanation.TabIndex = 5;
			this.labelExplanation.Text = "画像を、しきい値で区切った範囲ごとに色分けします。\r\n\r\n各行のしきい値以上の画素が、その行の色と説明で表示されます。";
			// 
			// pictureHist
			// 
			this.pictureHist.BackColor = System.Drawing.Color.White;
			this.pictureHist.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureHist.Location = new System.Drawing.Point(12, 36);
			this.pictureHist.Name = "pictureHist";
			this.pictureHist.Size = new System.Drawing.Size(258, 102);
			this.pictureHist.TabIndex = 0;
			this.pictureHist.TabStop = false;
			// 
			// panelRows
			// 
			this.panelRows.AutoScroll = true;
			this.panelRows.BackColor = System.Drawing.SystemColors.Window;
			this.panelRows.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelRows.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.panelRows.Location = new System.Drawing.Point(12, 148);
			this.panelRows.Name = "panelRows";
			this.panelRows.Size = new System.Drawing.Size(436, 230);
			this.panelRows.TabIndex = 1;
			this.panelRows.WrapContents = false;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonAdd.Location = new System.Drawing.Point(456, 148);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(90, 28);
			this.buttonAdd.TabIndex = 2;
			this.buttonAdd.Text = "追加";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonDelete.Location = new System.Drawing.Point(456, 182);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(90, 28);
			this.buttonDelete.TabIndex = 3;
			this.buttonDelete.Text = "削除";
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(340, 390);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(100, 30);
			this.buttonOK.TabIndex = 10;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonCxl
			// 
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(446, 390);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(100, 30);
			this.buttonCxl.TabIndex = 11;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// 
			// EnhanceLvDlg
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCxl;
			this.ClientSize = new System.Drawing.Size(558, 432);
			this.Controls.Add(this.labelExplanation);
			this.Controls.Add(this.pictureHist);
			this.Controls.Add(this.panelRows);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCxl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EnhanceLvDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "色分け";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EnhanceLvDlg_FormClosed);
			this.Shown += new System.EventHandler(this.EnhanceLvDlg_Shown);
			((System.ComponentModel.ISupportInitialize)(this.pictureHist)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
