/*
 * A settings dialog for title, description, PNG or JPEG, transparency and interpolation. The
 * constructor seeds the controls from the public fields, and only the OK click copies control
 * values back, so Cancel keeps the constructor-time values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// GoogleEarth出力の詳細設定。OK を押した時点で入力値を公開フィールドに移すので、
	/// Dispose の後でも読める。表示しなければ既定値（PNG、透過あり、バイリニア）のまま。
	/// </summary>
	public class GoogleEarthDialog : Form
	{
		public string Title;
		public string Description;
		public bool ImageFileFormatIsPng = true;
		public bool Transparent = true;
		/// <summary>
		/// 0 ニアレストネイバー、1 バイリニア、2 キュービック、3 スプライン
		/// </summary>
		public int Interpolation = 1;

		private System.ComponentModel.IContainer components;
		private Label labelTitle;
		private TextBox textBoxTitle;
		private Label labelDescription;
		private TextBox textBoxDescription;
		private GroupBox groupBoxFormat;
		private RadioButton radioButtonPng;
		private RadioButton radioButtonJpeg;
		private CheckBox checkBoxTransparent;
		private Label labelInterp;
		private ComboBox comboBoxInterp;
		private Button buttonOK;
		private Button buttonCancel;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public GoogleEarthDialog(string title, string description)
		{
			InitializeComponent();
			this.Title = title;
			this.Description = description;
			this.textBoxTitle.Text = title;
			this.textBoxDescription.Text = description;
			this.radioButtonPng.Checked = this.ImageFileFormatIsPng;
			this.radioButtonJpeg.Checked = !this.ImageFileFormatIsPng;
			this.checkBoxTransparent.Checked = this.Transparent;
			// Interpolation indexes straight into the four combo entries, so values 0–3 follow
			// their order.
			this.comboBoxInterp.SelectedIndex = this.Interpolation;
		}

		/// <summary>
		/// Only PNG's handler is wired, but the two radios share a group, so it fires whichever one
		/// is picked.
		/// </summary>
		private void radioButtonPng_CheckedChanged(object sender, EventArgs e)
		{
			// JPEG has no transparency.
			this.checkBoxTransparent.Enabled = this.radioButtonPng.Checked;
		}

		/// <summary>
		/// Runs before the OK button's DialogResult closes the form.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			this.Title = this.textBoxTitle.Text;
			this.Description = this.textBoxDescription.Text;
			this.ImageFileFormatIsPng = this.radioButtonPng.Checked;
			// Copied even while the box is disabled, so Transparent can be true with JPEG chosen.
			this.Transparent = this.checkBoxTransparent.Checked;
			this.Interpolation = this.comboBoxInterp.SelectedIndex;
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
			this.labelTitle = new System.Windows.Forms.Label();
			this.textBoxTitle = new System.Windows.Forms.TextBox();
			this.labelDescription = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.groupBoxFormat = new System.Windows.Forms.GroupBox();
			this.radioButtonPng = new System.Windows.Forms.RadioButton();
			this.radioButtonJpeg = new System.Windows.Forms.RadioButton();
			this.checkBoxTransparent = new System.Windows.Forms.CheckBox();
			this.labelInterp = new System.Windows.Forms.Label();
			this.comboBoxInterp = new System.Windows.Forms.ComboBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxFormat.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.AutoSize = true;
			this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelTitle.Location = new System.Drawing.Point(12, 12);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(46, 13);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "タイトル";
			// 
			// textBoxTitle
			// 
			this.textBoxTitle.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxTitle.Location = new System.Drawing.Point(12, 30);
			this.textBoxTitle.Name = "textBoxTitle";
			this.textBoxTitle.Size = new System.Drawing.Size(376, 20);
			this.textBoxTitle.TabIndex = 1;
			// 
			// labelDescription
			// 
			this.labelDescription.AutoSize = true;
			this.labelDescription.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelDescription.Location = new System.Drawing.Point(12, 60);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(33, 13);
			this.labelDescription.TabIndex = 2;
			this.labelDescription.Text = "説明";
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxDescription.Location = new System.Drawing.Point(12, 78);
			this.textBoxDescription.Multiline = true;
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxDescription.Size = new System.Drawing.Size(376, 60);
			this.textBoxDescription.TabIndex = 3;
			// 
			// groupBoxFormat
			// 
			this.groupBoxFormat.Controls.Add(this.radioButtonPng);
			this.groupBoxFormat.Controls.Add(this.radioButtonJpeg);
			this.groupBoxFormat.Controls.Add(this.checkBoxTransparent);
			this.groupBoxFormat.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.groupBoxFormat.Location = new System.Drawing.Point(12, 148);
			this.groupBoxFormat.Name = "groupBoxFormat";
			this.groupBoxFormat.Size = new System.Drawing.Size(376, 74);
			this.groupBoxFormat.TabIndex = 4;
			this.groupBoxFormat.TabStop = false;
			this.groupBoxFormat.Text = "画像の形式";
			// 
			// radioButtonPng
			// 
			this.radioButtonPng.AutoSize = true;
			this.radioButtonPng.Location = new System.Drawing.Point(12, 22);
			this.radioButtonPng.Name = "radioButtonPng";
			this.radioButtonPng.Size = new System.Drawing.Size(110, 17);
			this.radioButtonPng.TabIndex = 0;
			this.radioButtonPng.Text = "PNG（劣化なし）";
			this.radioButtonPng.UseVisualStyleBackColor = true;
			this.radioButtonPng.CheckedChanged += new System.EventHandler(this.radioButtonPng_CheckedChanged);
			// 
			// radioButtonJpeg
			// 
			this.radioButtonJpeg.AutoSize = true;
			this.radioButtonJpeg.Location = new System.Drawing.Point(180, 22);
			this.radioButtonJpeg.Name = "radioButtonJpeg";
			this.radioButtonJpeg.Size = new System.Drawing.Size(130, 17);
			this.radioButtonJpeg.TabIndex = 1;
			this.radioButtonJpeg.Text = "JPEG（容量が小さい）";
			this.radioButtonJpeg.UseVisualStyleBackColor = true;
			// 
			// checkBoxTransparent
			// 
			this.checkBoxTransparent.AutoSize = true;
			this.checkBoxTransparent.Location = new System.Drawing.Point(12, 48);
			this.checkBoxTransparent.Name = "checkBoxTransparent";
			this.checkBoxTransparent.Size = new System.Drawing.Size(230, 17);
			this.checkBoxTransparent.TabIndex = 2;
			this.checkBoxTransparent.Text = "値が0（黒）の部分を透明にする（PNGのみ）";
			this.checkBoxTransparent.UseVisualStyleBackColor = true;
			// 
			// labelInterp
			// 
			this.labelInterp.AutoSize = true;
			this.labelInterp.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelInterp.Location = new System.Drawing.Point(12, 236);
			this.labelInterp.Name = "labelInterp";
			this.labelInterp.Size = new System.Drawing.Size(46, 13);
			this.labelInterp.TabIndex = 5;
			this.labelInterp.Text = "内挿法";
			// 
			// comboBoxInterp
			// 
			this.comboBoxInterp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxInterp.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxInterp.FormattingEnabled = true;
			this.comboBoxInterp.Items.AddRange(new object[] {
			"1. ニアレストネイバー",
			"2. バイリニア",
			"3. キュービック",
			"4. スプライン"});
			this.comboBoxInterp.Location = new System.Drawing.Point(80, 232);
			this.comboBoxInterp.Name = "comboBoxInterp";
			this.comboBoxInterp.Size = new System.Drawing.Size(180, 21);
			this.comboBoxInterp.TabIndex = 6;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(162, 268);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(110, 30);
			this.buttonOK.TabIndex = 7;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCancel.Location = new System.Drawing.Point(278, 268);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(110, 30);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = "キャンセル";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// GoogleEarthDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(400, 310);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.textBoxTitle);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.groupBoxFormat);
			this.Controls.Add(this.labelInterp);
			this.Controls.Add(this.comboBoxInterp);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GoogleEarthDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "GoogleEarthで表示(詳細設定)";
			this.groupBoxFormat.ResumeLayout(false);
			this.groupBoxFormat.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
