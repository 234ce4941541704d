/*
 * Lets the user choose between averaging blocks of pixels and resampling to a new pixel size, and
 * stores each input in public fields as its control changes. The constructor reads the image's
 * size and, when map information exists, its pixel spacing. showAggregation and showResolution
 * turn those values into preview pixel counts, and enableControls keeps only the chosen method's
 * inputs enabled.
 */
using System;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// 解像度の変換ダイアログ。
	/// 画素をまとめる（AggrX × AggrY 画素の平均、位置情報がなくてもよい）か、
	/// 解像度を指定して再サンプリングする（ResX × ResY、位置情報のある画像のみ）かを選ぶ。
	/// 呼び出し側は OK のあとで公開フィールドを読む。
	/// </summary>
	public class ResolutionDialog : Form
	{
		public enum ResolutionDefinition
		{
			Aggregation,	//画素をまとめる
			Resolution,		//解像度を指定する
		}

		public ResolutionDefinition Definition = ResolutionDefinition.Aggregation;
		public int AggrX = 2;
		public int AggrY = 2;
		public double ResX;
		public double ResY;
		/// <summary>
		/// These stay 0 unless the image has map information; in that case they hold the resampled
		/// size.
		/// </summary>
		public int PixelsX;
		public int PixelsY;
		/// <summary>
		/// Index into comboBoxInterp's four items; the default of 1 is the second entry.
		/// </summary>
		public int Interpolation = 1;

		private int width, height;
		private double spacingX, spacingY;
		/// <summary>
		/// Shows up to seven decimals and drops trailing zeros, so 2.50 prints as 2.5.
		/// </summary>
		private string digit7 = "0.#######";

		private System.ComponentModel.IContainer components;
		private Label labelCurrent;
		private RadioButton radioButtonAggregation;
		private Label labelAggr;
		private NumericUpDown numericAggrX;
		private Label labelAggrBy;
		private NumericUpDown numericAggrY;
		private Label labelAggrSize;
		private RadioButton radioButtonResolution;
		private Label labelRes;
		private TextBox textBoxResX;
		private Label labelResBy;
		private TextBox textBoxResY;
		private Label labelUnit;
		private Label labelPixels;
		private Label labelPixelsX;
		private Label labelPixelsBy;
		private Label labelPixelsY;
		private Label labelInterp;
		private ComboBox comboBoxInterp;
		private Button buttonOK;
		private Button buttonCxl;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResolutionDialog(Image image)
		{
			InitializeComponent();
			width = image.Width;
			height = image.Height;
			labelCurrent.Text = "現在の画像：" + width.ToString() + " × " + height.ToString() + " 画素";

			// A block can be at most the whole image; a smaller maximum also lowers the value.
			numericAggrX.Maximum = Math.Max(1, width);
			numericAggrY.Maximum = Math.Max(1, height);
			// Called directly because numericAggr_ValueChanged runs only if lowering a Maximum
			// changed a value.
			showAggregation();

			// Resampling keeps the projection and changes only the pixel size, so it needs the
			// image's map information.
			if (image.MapInfo != null)
			{
				spacingX = image.MapInfo.SpacingX;
				spacingY = image.MapInfo.SpacingY;
				labelCurrent.Text += "、解像度 " + spacingX.ToString(digit7) + " × " + spacingY.ToString(digit7) + " " + image.MapInfo.Unit;
				labelUnit.Text = image.MapInfo.Unit;
				// Setting these text boxes raises textBoxRes_TextChanged, which recomputes ResX,
				// ResY and the pixel counts from the rounded text.
				textBoxResX.Text = spacingX.ToString(digit7);
				textBoxResY.Text = spacingY.ToString(digit7);
				// Set after the boxes, whose text is rounded: left alone, the grid stays as it is.
				ResX = spacingX;
				ResY = spacingY;
				// These overwrite the counts that those events derived from the rounded spacing.
				PixelsX = width;
				PixelsY = height;
			}
			else
			{
				// With this radio disabled, Definition stays Aggregation, so the resampling inputs
				// never become enabled.
				radioButtonResolution.Enabled = false;
				radioButtonResolution.Text += "（位置情報なし）";
			}
			comboBoxInterp.SelectedIndex = Interpolation;
			radioButtonAggregation.Checked = true;
			// Called explicitly so the enabled states are right even if setting Checked raised no
			// event.
			enableControls();
		}

		/// <summary>
		/// 選んだ方法の入力欄だけを有効にする
		/// </summary>
		private void enableControls()
		{
			bool aggr = (Definition == ResolutionDefinition.Aggregation);
			numericAggrX.Enabled = numericAggrY.Enabled = aggr;
			textBoxResX.Enabled = textBoxResY.Enabled = comboBoxInterp.Enabled = !aggr;
		}

		/// <summary>
		/// まとめたあとの画素数を表示する（端の余りは捨てられる）
		/// </summary>
		private void showAggregation()
		{
			// AggrX and AggrY are at least 1 because of the controls' Minimum. For 1001 × 600
			// pixels and 2 × 3 blocks, this shows 500 × 200.
			labelAggrSize.Text = "→ " + (width / AggrX).ToString() + " × " + (height / AggrY).ToString() + " 画素";
		}

		/// <summary>
		/// 解像度から画素数を求めて表示する。範囲の大きさは変えない。
		/// </summary>
		private void showResolution()
		{
			// 1000 pixels of 2.0 units resampled to 4.0 units give (int)(0.5 + 1000 * 2.0 / 4.0) = 500.
			PixelsX = (int)(0.5 + width * spacingX / ResX);
			PixelsY = (int)(0.5 + height * spacingY / ResY);
			labelPixelsX.Text = PixelsX.ToString();
			labelPixelsY.Text = PixelsY.ToString();
		}

		private void radioButton_CheckedChanged(object sender, EventArgs e)
		{
			// Both radios share this handler, which also fires on unchecking; reading
			// radioButtonAggregation gives the same answer either way.
			Definition = radioButtonAggregation.Checked ? ResolutionDefinition.Aggregation : ResolutionDefinition.Resolution;
			enableControls();
		}

		private void numericAggr_ValueChanged(object sender, EventArgs e)
		{
			AggrX = (int)numericAggrX.Value;
			AggrY = (int)numericAggrY.Value;
			showAggregation();
		}

		/// <summary>
		/// 読めない値や0以下の値は無視し、直前の解像度のままにする
		/// </summary>
		private void textBoxRes_TextChanged(object sender, EventArgs e)
		{
			double value;
			// Both boxes share this handler, and it re-reads both of them. It parses in the
			// current culture, the same culture ToString used when filling them.
			if (double.TryParse(textBoxResX.Text, out value) && value > 0.0) ResX = value;
			if (double.TryParse(textBoxResY.Text, out value) && value > 0.0) ResY = value;
			showResolution();
		}

		private void comboBoxInterp_SelectedIndexChanged(object sender, EventArgs e)
		{
			// DropDownList allows no typed text, so after the constructor this is one of 0 to 3.
			Interpolation = comboBoxInterp.SelectedIndex;
		}

		/// <summary>
		/// デザイナによって使われています。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) { components.Dispose(); }
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.labelCurrent = new System.Windows.Forms.Label();
			this.radioButtonAggregation = new System.Windows.Forms.RadioButton();
			this.labelAggr = new System.Windows.Forms.Label();
			this.numericAggrX = new System.Windows.Forms.NumericUpDown();
			this.labelAggrBy = new System.Windows.Forms.Label();
			this.numericAggrY = new System.Windows.Forms.NumericUpDown();
			this.labelAggrSize = new System.Windows.Forms.Label();
			this.radioButtonResolution = new System.Windows.Forms.RadioButton();
			this.labelRes = new System.Windows.Forms.Label();
			this.textBoxResX = new System.Windows.Forms.TextBox();
			this.labelResBy = new System.Windows.Forms.Label();
			this.textBoxResY = new System.Windows.Forms.TextBox();
			this.labelUnit = new System.Windows.Forms.Label();
			this.labelPixels = new System.Windows.Forms.Label();
			this.labelPixelsX = new System.Windows.Forms.Label();
			this.labelPixelsBy = new System.Windows.Forms.Label();
			this.labelPixelsY = new System.Windows.Forms.Label();
			this.labelInterp = new System.Windows.Forms.Label();
			this.comboBoxInterp = new System.Windows.Forms.ComboBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCxl = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericAggrX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericAggrY)).BeginInit();
			this.SuspendLayout();
			// 
			// labelCurrent
			// 
			this.labelCurrent.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelCurrent.Location = new System.Drawing.Point(12, 9);
			this.labelCurrent.Name = "labelCurrent";
			this.labelCurrent.Size = new System.Drawing.Size(420, 20);
			this.labelCurrent.TabIndex = 0;
			this.labelCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// radioButtonAggregation
			// 
			this.radioButtonAggregation.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.radioButtonAggregation.Location = new System.Drawing.Point(12, 36);
			this.radioButtonAggregation.Name = "radioButtonAggregation";
			this.radioButtonAggregation.Size = new System.Drawing.Size(420, 20);
			this.radioButtonAggregation.TabIndex = 1;
			this.radioButtonAggregation.Text = "画素をまとめる（まとめた画素の平均値）";
			this.radioButtonAggregation.UseVisualStyleBackColor = true;
			this.radioButtonAggregation.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// labelAggr
			// 
			this.labelAggr.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelAggr.Location = new System.Drawing.Point(30, 62);
			this.labelAggr.Name = "labelAggr";
			this.labelAggr.Size = new System.Drawing.Size(60, 20);
			this.labelAggr.TabIndex = 2;
			this.labelAggr.Text = "横 × 縦";
			this.labelAggr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericAggrX
			// 
			this.numericAggrX.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.numericAggrX.Location = new System.Drawing.Point(90, 62);
			this.numericAggrX.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericAggrX.Name = "numericAggrX";
			this.numericAggrX.Size = new System.Drawing.Size(80, 20);
			this.numericAggrX.TabIndex = 3;
			this.numericAggrX.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.numericAggrX.ValueChanged += new System.EventHandler(this.numericAggr_ValueChanged);
			// 
			// labelAggrBy
			// 
			this.labelAggrBy.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelAggrBy.Location = new System.Drawing.Point(170, 62);
			this.labelAggrBy.Name = "labelAggrBy";
			this.labelAggrBy.Size = new System.Drawing.Size(20, 20);
			this.labelAggrBy.TabIndex = 4;
			this.labelAggrBy.Text = "×";
			this.labelAggrBy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// numericAggrY
			// 
			this.numericAggrY.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.numericAggrY.Location = new System.Drawing.Point(190, 62);
			this.numericAggrY.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericAggrY.Name = "numericAggrY";
			this.numericAggrY.Size = new System.Drawing.Size(80, 20);
			this.numericAggrY.TabIndex = 5;
			this.numericAggrY.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.numericAggrY.ValueChanged += new System.EventHandler(this.numericAggr_ValueChanged);
			// 
			// labelAggrSize
			// 
			this.labelAggrSize.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelAggrSize.Location = new System.Drawing.Point(280, 62);
			this.labelAggrSize.Name = "labelAggrSize";
			this.labelAggrSize.Size = new System.Drawing.Size(152, 20);
			this.labelAggrSize.TabIndex = 6;
			this.labelAggrSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// radioButtonResolution
			// 
			this.radioButtonResolution.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.radioButtonResolution.Location = new System.Drawing.Point(12, 96);
			this.radioButtonResolution.Name = "radioButtonResolution";
			this.radioButtonResolution.Size = new System.Drawing.Size(420, 20);
			this.radioButtonResolution.TabIndex = 7;
			this.radioButtonResolution.Text = "解像度を指定する（再サンプリング）";
			this.radioButtonResolution.UseVisualStyleBackColor = true;
			this.radioButtonResolution.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// labelRes
			// 
			this.labelRes.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelRes.Location = new System.Drawing.Point(30, 122);
			this.labelRes.Name = "labelRes";
			this.labelRes.Size = new System.Drawing.Size(60, 20);
			this.labelRes.TabIndex = 8;
			this.labelRes.Text = "解像度";
			this.labelRes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxResX
			// 
			this.textBoxResX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxResX.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxResX.Location = new System.Drawing.Point(90, 122);
			this.textBoxResX.Name = "textBoxResX";
			this.textBoxResX.Size = new System.Drawing.Size(80, 20);
			this.textBoxResX.TabIndex = 9;
			this.textBoxResX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxResX.TextChanged += new System.EventHandler(this.textBoxRes_TextChanged);
			// 
			// labelResBy
			// 
			this.labelResBy.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelResBy.Location = new System.Drawing.Point(170, 122);
			this.labelResBy.Name = "labelResBy";
			this.labelResBy.Size = new System.Drawing.Size(20, 20);
			this.labelResBy.TabIndex = 10;
			this.labelResBy.Text = "×";
			this.labelResBy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxResY
			// 
			this.textBoxResY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxResY.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxResY.Location = new System.Drawing.Point(190, 122);
			this.textBoxResY.Name = "textBoxResY";
			this.textBoxResY.Size = new System.Drawing.Size(80, 20);
			this.textBoxResY.TabIndex = 11;
			this.textBoxResY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxResY.TextChanged += new System.EventHandler(this.textBoxRes_TextChanged);
			// 
			// labelUnit
			// 
			this.labelUnit.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelUnit.Location = new System.Drawing.Point(280, 122);
			this.labelUnit.Name = "labelUnit";
			this.labelUnit.Size = new System.Drawing.Size(152, 20);
			this.labelUnit.TabIndex = 12;
			this.labelUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelPixels
			// 
			this.labelPixels.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelPixels.Location = new System.Drawing.Point(30, 148);
			this.labelPixels.Name = "labelPixels";
			this.labelPixels.Size = new System.Drawing.Size(60, 20);
			this.labelPixels.TabIndex = 13;
			this.labelPixels.Text = "画素数";
			this.labelPixels.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelPixelsX
			// 
			this.labelPixelsX.BackColor = System.Drawing.SystemColors.Window;
			this.labelPixelsX.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelPixelsX.Location = new System.Drawing.Point(90, 148);
			this.labelPixelsX.Name = "labelPixelsX";
			this.labelPixelsX.Size = new System.Drawing.Size(80, 20);
			this.labelPixelsX.TabIndex = 14;
			this.labelPixelsX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelPixelsBy
			// 
			this.labelPixelsBy.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelPixelsBy.Location = new System.Drawing.Point(170, 148);
			this.labelPixelsBy.Name = "labelPixelsBy";
			this.labelPixelsBy.Size = new System.Drawing.Size(20, 20);
			this.labelPixelsBy.TabIndex = 15;
			this.labelPixelsBy.Text = "×";
			this.labelPixelsBy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelPixelsY
			// 
			this.labelPixelsY.BackColor = System.Drawing.SystemColors.Window;
			this.labelPixelsY.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelPixelsY.Location = new System.Drawing.Point(190, 148);
			this.labelPixelsY.Name = "labelPixelsY";
			this.labelPixelsY.Size = new System.Drawing.Size(80, 20);
			this.labelPixelsY.TabIndex = 16;
			this.labelPixelsY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelInterp
			// 
			this.labelInterp.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelInterp.Location = new System.Drawing.Point(30, 174);
			this.labelInterp.Name = "labelInterp";
			this.labelInterp.Size = new System.Drawing.Size(60, 20);
			this.labelInterp.TabIndex = 17;
			this.labelInterp.Text = "内挿法";
			this.labelInterp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxInterp
			// 
			this.comboBoxInterp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxInterp.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxInterp.FormattingEnabled = true;
			this.comboBoxInterp.Items.AddRange(new object[] {
            "1. ニアレストネイバー",
            "2. バイリニア",
            "3. キュービック",
            "4. スプライン"});
			this.comboBoxInterp.Location = new System.Drawing.Point(90, 174);
			this.comboBoxInterp.Name = "comboBoxInterp";
			this.comboBoxInterp.Size = new System.Drawing.Size(180, 20);
			this.comboBoxInterp.TabIndex = 18;
			this.comboBoxInterp.SelectedIndexChanged += new System.EventHandler(this.comboBoxInterp_SelectedIndexChanged);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(206, 212);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(110, 30);
			this.buttonOK.TabIndex = 19;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonCxl
			// 
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(322, 212);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(110, 30);
			this.buttonCxl.TabIndex = 20;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// 
			// ResolutionDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCxl;
			this.ClientSize = new System.Drawing.Size(444, 254);
			this.Controls.Add(this.buttonCxl);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.comboBoxInterp);
			this.Controls.Add(this.labelInterp);
			this.Controls.Add(this.labelPixelsY);
			this.Controls.Add(this.labelPixelsBy);
			this.Controls.Add(this.labelPixelsX);
			this.Controls.Add(this.labelPixels);
			this.Controls.Add(this.labelUnit);
			this.Controls.Add(this.textBoxResY);
			this.Controls.Add(this.labelResBy);
			this.Controls.Add(this.textBoxResX);
			this.Controls.Add(this.labelRes);
			this.Controls.Add(this.radioButtonResolution);
			this.Controls.Add(this.labelAggrSize);
			this.Controls.Add(this.numericAggrY);
			this.Controls.Add(this.labelAggrBy);
			this.Controls.Add(this.numericAggrX);
			this.Controls.Add(this.labelAggr);
			this.Controls.Add(this.radioButtonAggregation);
			this.Controls.Add(this.labelCurrent);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ResolutionDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "解像度の変換";
			((System.ComponentModel.ISupportInitialize)(this.numericAggrX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericAggrY)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
