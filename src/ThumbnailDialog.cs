/*
 * Previews the given image shrunk so its longer side is 100, 200 or 400 pixels, drawn by the
 * image's own InitBitmapAndPalette and DrawBitmap. On save it writes that bitmap as PNG, and the
 * editable text as a text file, beside the base file name. The constructor's size selection
 * renders the first thumbnail, so a bitmap exists before Save can be clicked.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// サムネイルの作成と保存。保存した画像の横に、基本ファイル名 + "_thumb.png"（表示と同じ色の縮小画像）と
	/// 基本ファイル名 + "_thumb.txt"（元データの一覧）を書き出す。
	/// </summary>
	public class ThumbnailDialog : Form
	{
		private Image image;
		private string baseFileName;
		private Bitmap thumbnail;

		private System.ComponentModel.IContainer components;
		private PictureBox pictureBoxPreview;
		private Label labelSize;
		private ComboBox comboBoxSize;
		private Label labelSource;
		private TextBox textBoxSource;
		private Label labelFileName;
		private Button buttonSave;
		private Button buttonCancel;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="image">サムネイルにする画像</param>
		/// <param name="sourceText">テキストファイルに書く元データ</param>
		/// <param name="baseFileName">拡張子を除いた保存先のファイル名</param>
		public ThumbnailDialog(Image image, string sourceText, string baseFileName)
		{
			InitializeComponent();
			this.image = image;
			this.baseFileName = baseFileName;
			this.textBoxSource.Text = sourceText;
			this.labelFileName.Text = "保存先:\r\n" + baseFileName + "_thumb.png\r\n" + baseFileName + "_thumb.txt";
			// Selecting the size draws the preview through comboBoxSize_SelectedIndexChanged.
			this.comboBoxSize.SelectedIndex = 1;
		}

		/// <summary>
		/// 長辺が選んだ画素数になるように、画面表示と同じ方法で縮小画像を描く。
		/// </summary>
		private void comboBoxSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			int size = int.Parse((string)this.comboBoxSize.SelectedItem);
			// The ratio maps the longer side to the chosen size: 1000×600 at 200 gives 0.2 and a
			// 200×120 bitmap. Math.Max keeps a thin side from rounding to 0, so 3000×2 at 100
			// gives 100×1.
			float ratio = (float)size / Math.Max(this.image.Width, this.image.Height);
			// Each size change makes a new bitmap, so the previous one is freed first.
			if (this.thumbnail != null) this.thumbnail.Dispose();
			this.image.InitBitmapAndPalette(out this.thumbnail, Math.Max(1, (int)Math.Round(this.image.Width * ratio)), Math.Max(1, (int)Math.Round(this.image.Height * ratio)), false);
			this.image.DrawBitmap(this.thumbnail, 0, 0, ratio, false, false);
			this.pictureBoxPreview.Image = this.thumbnail;
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			// On failure the message is shown and the dialog stays open; the PNG may already exist
			// if only the text file failed.
			try
			{
				this.thumbnail.Save(this.baseFileName + "_thumb.png", ImageFormat.Png);
				File.WriteAllText(this.baseFileName + "_thumb.txt", this.textBoxSource.Text);
			}
			catch (Exception exc)
			{
				MessageBox.Show("サムネイルを保存できませんでした。\r\nエラーの詳細:\r\n" + exc.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// デザイナによって使われています。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) { components.Dispose(); }
			// The thumbnail is not in components, so it is freed here; the PictureBox only
			// displays it.
			if (disposing && this.thumbnail != null) { this.thumbnail.Dispose(); }
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
			this.labelSize = new System.Windows.Forms.Label();
			this.comboBoxSize = new System.Windows.Forms.ComboBox();
			this.labelSource = new System.Windows.Forms.Label();
			this.textBoxSource = new System.Windows.Forms.TextBox();
			this.labelFileName = new System.Windows.Forms.Label();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxPreview
			// 
			this.pictureBoxPreview.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pictureBoxPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxPreview.Location = new System.Drawing.Point(12, 12);
			this.pictureBoxPreview.Name = "pictureBoxPreview";
			this.pictureBoxPreview.Size = new System.Drawing.Size(260, 260);
			this.pictureBoxPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBoxPreview.TabIndex = 0;
			this.pictureBoxPreview.TabStop = false;
			// 
			// labelSize
			// 
			this.labelSize.AutoSize = true;
			this.labelSize.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelSize.Location = new System.Drawing.Point(284, 12);
			this.labelSize.Name = "labelSize";
			this.labelSize.Size = new System.Drawing.Size(190, 13);
			this.labelSize.TabIndex = 1;
			this.labelSize.Text = "サムネイルの大きさ（長辺の画素数）";
			// 
			// comboBoxSize
			// 
			this.comboBoxSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSize.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxSize.FormattingEnabled = true;
			this.comboBoxSize.Items.AddRange(new object[] {
			"100",
			"200",
			"400"});
			this.comboBoxSize.Location = new System.Drawing.Point(284, 30);
			this.comboBoxSize.Name = "comboBoxSize";
			this.comboBoxSize.Size = new System.Drawing.Size(100, 21);
			this.comboBoxSize.TabIndex = 2;
			this.comboBoxSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxSize_SelectedIndexChanged);
			// 
			// labelSource
			// 
			this.labelSource.AutoSize = true;
			this.labelSource.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelSource.Location = new System.Drawing.Point(284, 64);
			this.labelSource.Name = "labelSource";
			this.labelSource.Size = new System.Drawing.Size(60, 13);
			this.labelSource.TabIndex = 3;
			this.labelSource.Text = "元データ";
			// 
			// textBoxSource
			// 
			this.textBoxSource.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxSource.Location = new System.Drawing.Point(284, 82);
			this.textBoxSource.Multiline = true;
			this.textBoxSource.Name = "textBoxSource";
			this.textBoxSource.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxSource.Size = new System.Drawing.Size(300, 190);
			this.textBoxSource.TabIndex = 4;
			this.textBoxSource.WordWrap = false;
			// 
			// labelFileName
			// 
			this.labelFileName.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelFileName.Location = new System.Drawing.Point(12, 282);
			this.labelFileName.Name = "labelFileName";
			this.labelFileName.Size = new System.Drawing.Size(572, 48);
			this.labelFileName.TabIndex = 5;
			// 
			// buttonSave
			// 
			this.buttonSave.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonSave.Location = new System.Drawing.Point(358, 336);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(110, 30);
			this.buttonSave.TabIndex = 6;
			this.buttonSave.Text = "保存";
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCancel.Location = new System.Drawing.Point(474, 336);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(110, 30);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "キャンセル";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// ThumbnailDialog
			// 
			this.AcceptButton = this.buttonSave;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(596, 378);
			this.Controls.Add(this.pictureBoxPreview);
			this.Controls.Add(this.labelSize);
			this.Controls.Add(this.comboBoxSize);
			this.Controls.Add(this.labelSource);
			this.Controls.Add(this.textBoxSource);
			this.Controls.Add(this.labelFileName);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ThumbnailDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "サムネイルの作成";
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
