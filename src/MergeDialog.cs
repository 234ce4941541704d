/*
 * Collects how to find a series of numbered files from one sample file: where the vertical and
 * horizontal numbers sit in its name, how many digits each has, and their start and end values.
 * Picking a file sets the public folder and name fields, sizes the position and digit spinners to
 * the name, and enables OK. OK then copies the spinners into the public integer fields, with
 * positions turned into 0-based indices, for the caller to read after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// 連番ファイルをつないで開くダイアログ。
	/// ファイルを1つ選び、ファイル名の中の縦・横の番号の位置と桁数、開始と終了の番号を入力する。
	/// </summary>
	public class MergeDialog : Form
	{
		/// <summary>ファイルのあるフォルダ（最後の区切り文字まで）</summary>
		public string BaseDirectoryName;
		/// <summary>選んだファイルの名前（フォルダなし）</summary>
		public string BaseSafeFileName;
		/// <summary>縦の番号の位置(0から)、桁数、開始番号、終了番号</summary>
		public int VIndex, VLen, VStart, VEnd;
		/// <summary>横の番号の位置(0から)、桁数、開始番号、終了番号</summary>
		public int HIndex, HLen, HStart, HEnd;

		#region 非公開
		private System.ComponentModel.IContainer components = null;
		private Label labelExplanation;
		private TextBox textBoxFile;
		private Button buttonFile;
		private GroupBox groupBoxV;
		private Label labelVIndex;
		private NumericUpDown numericVIndex;
		private Label labelVLen;
		private NumericUpDown numericVLen;
		private Label labelVStart;
		private NumericUpDown numericVStart;
		private Label labelVEnd;
		private NumericUpDown numericVEnd;
		private GroupBox groupBoxH;
		private Label labelHIndex;
		private NumericUpDown numericHIndex;
		private Label labelHLen;
		private NumericUpDown numericHLen;
		private Label labelHStart;
		private NumericUpDown numericHStart;
		private Label labelHEnd;
		private NumericUpDown numericHEnd;
		private Button buttonOK;
		private Button buttonCxl;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MergeDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// デザイナによって使われています。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) { components.Dispose(); }
			base.Dispose(disposing);
		}

		private void buttonFile_Click(object sender, EventArgs e)
		{
			string fileName;
			if (!SelectImageFile.SingleFileForOpen(out fileName, "結合するファイルのうち1つを選択してください")) return;
			BaseDirectoryName = Numeric.GetDirectoryName(fileName);
			BaseSafeFileName = Numeric.GetSafeFileName(fileName);
			textBoxFile.Text = BaseSafeFileName;
			// Positions are 1-based, so the largest start position is the name's last character.
			numericVIndex.Maximum = numericHIndex.Maximum = BaseSafeFileName.Length;
			// These are called directly because the position value may not change when a new file
			// is picked, while the digit limit depends on the new name's length.
			numericVIndex_ValueChanged(sender, e);
			numericHIndex_ValueChanged(sender, e);
			buttonOK.Enabled = true;
		}

		/// <summary>
		/// The digits cannot run past the end of the file name. Positions are shown from 1.
		/// </summary>
		private void numericVIndex_ValueChanged(object sender, EventArgs e)
		{
			// For a 13-character name, position 5 allows min(9, 13-5+1) = 9 digits and position 12
			// allows 2.
			numericVLen.Maximum = Math.Min(9, textBoxFile.TextLength - (int)numericVIndex.Value + 1);
		}

		private void numericHIndex_ValueChanged(object sender, EventArgs e)
		{
			numericHLen.Maximum = Math.Min(9, textBoxFile.TextLength - (int)numericHIndex.Value + 1);
		}

		/// <summary>
		/// The number as typed: after a single typed edit, Mono leaves the old number in Value.
		/// </summary>
		private static int typed(NumericUpDown box)
		{
			decimal value;
			// Parsed text outside the range is clamped to Minimum..Maximum; text that does not
			// parse falls back to Value.
			return (int)(decimal.TryParse(box.Text, out value) ? Math.Max(box.Minimum, Math.Min(box.Maximum, value)) : box.Value);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Subtracting 1 turns the shown 1-based position into a 0-based index.
			VIndex = typed(numericVIndex) - 1;
			VLen = typed(numericVLen);
			VStart = typed(numericVStart);
			VEnd = typed(numericVEnd);
			HIndex = typed(numericHIndex) - 1;
			HLen = typed(numericHLen);
			HStart = typed(numericHStart);
			HEnd = typed(numericHEnd);
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.labelExplanation = new System.Windows.Forms.Label();
			this.textBoxFile = new System.Windows.Forms.TextBox();
			this.buttonFile = new System.Windows.Forms.Button();
			this.groupBoxV = new System.Windows.Forms.GroupBox();
			this.labelVIndex = new System.Windows.Forms.Label();
			this.numericVIndex = new System.Windows.Forms.NumericUpDown();
			this.labelVLen = new System.Windows.Forms.Label();
			this.numericVLen = new System.Windows.Forms.NumericUpDown();
			this.labelVStart = new System.Windows.Forms.Label();
			this.numericVStart = new System.Windows.Forms.NumericUpDown();
			this.labelVEnd = new System.Windows.Forms.Label();
			this.numericVEnd = new System.Windows.Forms.NumericUpDown();
			this.groupBoxH = new System.Windows.Forms.GroupBox();
			this.labelHIndex = new System.Windows.Forms.Label();
			this.numericHIndex = new System.Windows.Forms.NumericUpDown();
			this.labelHLen = new System.Windows.Forms.Label();
			this.numericHLen = new System.Windows.Forms.NumericUpDown();
			this.labelHStart = new System.Windows.Forms.Label();
			this.numericHStart = new System.Windows.Forms.NumericUpDown();
			this.labelHEnd = new System.Windows.Forms.Label();
			this.numericHEnd = new System.Windows.Forms.NumericUpDown();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCxl = new System.Windows.Forms.Button();
			this.groupBoxV.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericVIndex)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericVLen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericVStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericVEnd)).BeginInit();
			this.groupBoxH.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericHIndex)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHLen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHEnd)).BeginInit();
			this.SuspendLayout();
			// 
			// labelExplanation
			// 
			this.labelExplanation.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelExplanation.Location = new System.Drawing.Point(12, 9);
			this.labelExplanation.Name = "labelExplanation";
			this.labelExplanation.Size = new System.Drawing.Size(470, 48);
			this.labelExplanation.TabIndex = 0;
			this.labelExplanation.Text = "結合するファイルのうち1つを選び、ファイル名の中で\r\n縦(上から下へ)と横(左から右へ)の番号が入っている位置と桁数、\r\nつなぐ番号の範囲を指定してください。";
			// 
			// textBoxFile
			// 
			this.textBoxFile.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxFile.Location = new System.Drawing.Point(12, 60);
			this.textBoxFile.Name = "textBoxFile";
			this.textBoxFile.ReadOnly = true;
			this.textBoxFile.Size = new System.Drawing.Size(384, 22);
			this.textBoxFile.TabIndex = 1;
			// 
			// buttonFile
			// 
			this.buttonFile.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonFile.Location = new System.Drawing.Point(402, 58);
			this.buttonFile.Name = "buttonFile";
			this.buttonFile.Size = new System.Drawing.Size(80, 25);
			this.buttonFile.TabIndex = 2;
			this.buttonFile.Text = "ファイル...";
			this.buttonFile.UseVisualStyleBackColor = true;
			this.buttonFile.Click += new System.EventHandler(this.buttonFile_Click);
			// 
			// groupBoxV
			// 
			this.groupBoxV.Controls.Add(this.labelVIndex);
			this.groupBoxV.Controls.Add(this.numericVIndex);
			this.groupBoxV.Controls.Add(this.labelVLen);
			this.groupBoxV.Controls.Add(this.numericVLen);
			this.groupBoxV.Controls.Add(this.labelVStart);
			this.groupBoxV.Controls.Add(this.numericVStart);
			this.groupBoxV.Controls.Add(this.labelVEnd);
			this.groupBoxV.Controls.Add(this.numericVEnd);
			this.groupBoxV.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.groupBoxV.Location = new System.Drawing.Point(12, 90);
			this.groupBoxV.Name = "groupBoxV";
			this.groupBoxV.Size = new System.Drawing.Size(470, 80);
			this.groupBoxV.TabIndex = 4;
			this.groupBoxV.TabStop = false;
			this.groupBoxV.Text = "縦方向の番号（上から下へ）";
			// 
			// labelVIndex
			// 
			this.labelVIndex.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelVIndex.Location = new System.Drawing.Point(10, 20);
			this.labelVIndex.Name = "labelVIndex";
			this.labelVIndex.Size = new System.Drawing.Size(80, 20);
			this.labelVIndex.TabIndex = 0;
			this.labelVIndex.Text = "何文字目から";
			this.labelVIndex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericVIndex
			// 
			this.numericVIndex.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.numericVIndex.Location = new System.Drawing.Point(10, 44);
			this.numericVIndex.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericVIndex.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericVIndex.Name = "numericVIndex";
			this.numericVIndex.Size = new System.Drawing.Size(80, 20);
			this.numericVIndex.TabIndex = 1;
			this.numericVIndex.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericVIndex.ValueChanged += new System.EventHandler(this.numericVIndex_ValueChanged);
			// 
			// labelVLen
			// 
			this.labelVLen.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelVLen.Location = new System.Drawing.Point(96, 20);
			this.labelVLen.Name = "labelVLen";
			this.labelVLen.Size = new System.Drawing.Size(50, 20);
			this.labelVLen.TabIndex = 2;
			this.labelVLen.Text = "桁数";
			this.labelVLen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericVLen
			// 
			this.numericVLen.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.numericVLen.Location = new System.Drawing.Point(96, 44);
			this.numericVLen.Maximum = new decimal(new int[] { 0, 0, 0, 0 });
			this.numericVLen.Name = "numericVLen";
			this.numericVLen.Size = new System.Drawing.Size(50, 20);
			this.numericVLen.TabIndex = 3;
			// 
			// labelVStart
			// 
			this.labelVStart.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelVStart.Location = new System.Drawing.Point(152, 20);
			this.labelVStart.Name = "labelVStart";
			this.labelVStart.Size = new System.Drawing.Size(80, 20);
			this.labelVStart.TabIndex = 4;
			this.labelVStart.Text = "開始番号";
			this.labelVStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericVStart
			// 
			this.numericVStart.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.numericVStart.Location = new System.Drawing.Point(152, 44);
			this.numericVStart.Maximum = new decimal(new int[] { 999999999, 0, 0, 0 });
			this.numericVStart.Name = "numericVStart";
			this.numericVStart.Size = new System.Drawing.Size(80, 20);
			this.numericVStart.TabIndex = 5;
			// 
			// labelVEnd
			// 
			this.labelVEnd.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelVEnd.Location = new System.Drawing.Point(238, 20);
			this.labelVEnd.Name = "labelVEnd";
			this.labelVEnd.Size = new System.Drawing.Size(80, 20);
			this.labelVEnd.TabIndex = 6;
			this.labelVEnd.Text = "終了番号";
			this.labelVEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericVEnd
			// 
			this.numericVEnd.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.numericVEnd.Location = new System.Drawing.Point(238, 44);
			this.numericVEnd.Maximum = new decimal(new int[] { 999999999, 0, 0, 0 });
			this.numericVEnd.Name = "numericVEnd";
			this.numericVEnd.Size = new System.Drawing.Size(80, 20);
			this.numericVEnd.TabIndex = 7;
			// 
			// groupBoxH
			// 
			this.groupBoxH.Controls.Add(this.labelHIndex);
			this.groupBoxH.Controls.Add(this.numericHIndex);
			this.groupBoxH.Controls.Add(this.labelHLen);
			this.groupBoxH.Controls.Add(this.numericHLen);
			this.groupBoxH.Controls.Add(this.labelHStart);
			this.groupBoxH.Controls.Add(this.numericHStart);
			this.groupBoxH.Controls.Add(this.labelHEnd);
			this.groupBoxH.Controls.Add(this.numericHEnd);
			this.groupBoxH.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.groupBoxH.Location = new System.Drawing.Point(12, 176);
			this.groupBoxH.Name = "groupBoxH";
			this.groupBoxH.Size = new System.Drawing.Size(470, 80);
			this.groupBoxH.TabIndex = 5;
			this.groupBoxH.TabStop = false;
			this.groupBoxH.Text = "横方向の番号（左から右へ）";
			// 
			// labelHIndex
			// 
			this.labelHIndex.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelHIndex.Location = new System.Drawing.Point(10, 20);
			this.labelHIndex.Name = "labelHIndex";
			this.labelHIndex.Size = new System.Drawing.Size(80, 20);
			this.labelHIndex.TabIndex = 0;
			this.labelHIndex.Text = "何文字目から";
			this.labelHIndex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericHIndex
			// 
			this.numericHIndex.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.numericHIndex.Location = new System.Drawing.Point(10, 44);
			this.numericHIndex.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericHIndex.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericHIndex.Name = "numericHIndex";
			this.numericHIndex.Size = new System.Drawing.Size(80, 20);
			this.numericHIndex.TabIndex = 1;
			this.numericHIndex.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericHIndex.ValueChanged += new System.EventHandler(this.numericHIndex_ValueChanged);
			// 
			// labelHLen
			// 
			this.labelHLen.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelHLen.Location = new System.Drawing.Point(96, 20);
			this.labelHLen.Name = "labelHLen";
			this.labelHLen.Size = new System.Drawing.Size(50, 20);
			this.labelHLen.TabIndex = 2;
			this.labelHLen.Text = "桁数";
			this.labelHLen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericHLen
			// 
			this.numericHLen.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.numericHLen.Location = new System.Drawing.Point(96, 44);
			this.numericHLen.Maximum = new decimal(new int[] { 0, 0, 0, 0 });
			this.numericHLen.Name = "numericHLen";
			this.numericHLen.Size = new System.Drawing.Size(50, 20);
			this.numericHLen.TabIndex = 3;
			// 
			// labelHStart
			// 
			this.labelHStart.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelHStart.Location = new System.Drawing.Point(152, 20);
			this.labelHStart.Name = "labelHStart";
			this.labelHStart.Size = new System.Drawing.Size(80, 20);
			this.labelHStart.TabIndex = 4;
			this.labelHStart.Text = "開始番号";
			this.labelHStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericHStart
			// 
			this.numericHStart.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.numericHStart.Location = new System.Drawing.Point(152, 44);
			this.numericHStart.Maximum = new decimal(new int[] { 999999999, 0, 0, 0 });
			this.numericHStart.Name = "numericHStart";
			this.numericHStart.Size = new System.Drawing.Size(80, 20);
			this.numericHStart.TabIndex = 5;
			// 
			// labelHEnd
			// 
			this.labelHEnd.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelHEnd.Location = new System.Drawing.Point(238, 20);
			this.labelHEnd.Name = "labelHEnd";
			this.labelHEnd.Size = new System.Drawing.Size(80, 20);
			this.labelHEnd.TabIndex = 6;
			this.labelHEnd.Text = "終了番号";
			this.labelHEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericHEnd
			// 
			this.numericHEnd.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.numericHEnd.Location = new System.Drawing.Point(238, 44);
			this.numericHEnd.Maximum = new decimal(new int[] { 999999999, 0, 0, 0 });
			this.numericHEnd.Name = "numericHEnd";
			this.numericHEnd.Size = new System.Drawing.Size(80, 20);
			this.numericHEnd.TabIndex = 7;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Enabled = false;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(256, 268);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(110, 30);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCxl
			// 
			this.buttonCxl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(372, 268);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(110, 30);
			this.buttonCxl.TabIndex = 7;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// 
			// MergeDialog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCxl;
			this.ClientSize = new System.Drawing.Size(494, 310);
			this.Controls.Add(this.labelExplanation);
			this.Controls.Add(this.textBoxFile);
			this.Controls.Add(this.buttonFile);
			this.Controls.Add(this.groupBoxV);
			this.Controls.Add(this.groupBoxH);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCxl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MergeDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "連番ファイルをつないで開く";
			this.groupBoxV.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericVIndex)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericVLen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericVStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericVEnd)).EndInit();
			this.groupBoxH.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericHIndex)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHLen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHEnd)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion
	}
}
