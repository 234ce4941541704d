/*
 * Fills a fixed-size form of captions, read-only scrollable text panes and buttons from the
 * constructor's arguments, and leaves the caller to read DialogResult to learn which button closed
 * it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// 情報表示ダイアログ。見出し付きの読み取り専用テキスト欄を1つか2つ表示する。
	/// caption2 が null なら欄は1つ。追加ボタン1は DialogResult.Abort、追加ボタン2は
	/// DialogResult.Retry で閉じる（文字列が null のボタンは表示しない）。
	/// </summary>
	public class PropertyViewDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private Label labelCaption1;
		private TextBox textBox1;
		private Label labelCaption2;
		private TextBox textBox2;
		/// <summary>
		/// Serves as both AcceptButton and CancelButton, so Enter and Esc each close the form with
		/// DialogResult.Cancel.
		/// </summary>
		private Button buttonClose;
		private Button buttonExtra1;
		private Button buttonExtra2;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PropertyViewDialog(string title, string caption1, string text1, string caption2, string text2, string button1Text, string button2Text)
		{
			InitializeComponent();
			this.Text = title;
			this.labelCaption1.Text = caption1;
			this.textBox1.Text = text1;
			// text2 is ignored when caption2 is null.
			if (caption2 == null)
			{
				// One pane: the first pane takes the whole width.
				this.labelCaption2.Visible = false;
				this.textBox2.Visible = false;
				// textBox2 spans 354 to 684, so textBox1 becomes 684 − 12 = 672 wide and ends at
				// the Close button's right edge.
				this.textBox1.Width = this.textBox2.Right - this.textBox1.Left;
			}
			else
			{
				this.labelCaption2.Text = caption2;
				this.textBox2.Text = text2;
			}
			// The extra buttons start hidden in InitializeComponent, and a null text keeps them
			// hidden.
			if (button1Text != null)
			{
				this.buttonExtra1.Text = button1Text;
				this.buttonExtra1.Visible = true;
			}
			if (button2Text != null)
			{
				this.buttonExtra2.Text = button2Text;
				this.buttonExtra2.Visible = true;
			}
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
			this.labelCaption1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.labelCaption2 = new System.Windows.Forms.Label();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonExtra1 = new System.Windows.Forms.Button();
			this.buttonExtra2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelCaption1
			// 
			this.labelCaption1.AutoSize = true;
			this.labelCaption1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelCaption1.Location = new System.Drawing.Point(12, 9);
			this.labelCaption1.Name = "labelCaption1";
			this.labelCaption1.Size = new System.Drawing.Size(0, 13);
			this.labelCaption1.TabIndex = 0;
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.textBox1.BackColor = System.Drawing.SystemColors.Window;
			this.textBox1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBox1.Location = new System.Drawing.Point(12, 28);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.Size = new System.Drawing.Size(330, 420);
			this.textBox1.TabIndex = 1;
			this.textBox1.WordWrap = false;
			// 
			// labelCaption2
			// 
			this.labelCaption2.AutoSize = true;
			this.labelCaption2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelCaption2.Location = new System.Drawing.Point(354, 9);
			this.labelCaption2.Name = "labelCaption2";
			this.labelCaption2.Size = new System.Drawing.Size(0, 13);
			this.labelCaption2.TabIndex = 2;
			// 
			// textBox2
			// 
			this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.textBox2.BackColor = System.Drawing.SystemColors.Window;
			this.textBox2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBox2.Location = new System.Drawing.Point(354, 28);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.ReadOnly = true;
			this.textBox2.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox2.Size = new System.Drawing.Size(330, 420);
			this.textBox2.TabIndex = 3;
			this.textBox2.WordWrap = false;
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonClose.Location = new System.Drawing.Point(574, 458);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(110, 30);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "閉じる";
			this.buttonClose.UseVisualStyleBackColor = true;
			// 
			// buttonExtra1
			// 
			this.buttonExtra1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonExtra1.DialogResult = System.Windows.Forms.DialogResult.Abort;
			this.buttonExtra1.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonExtra1.Location = new System.Drawing.Point(12, 458);
			this.buttonExtra1.Name = "buttonExtra1";
			this.buttonExtra1.Size = new System.Drawing.Size(170, 30);
			this.buttonExtra1.TabIndex = 4;
			this.buttonExtra1.UseVisualStyleBackColor = true;
			this.buttonExtra1.Visible = false;
			// 
			// buttonExtra2
			// 
			this.buttonExtra2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonExtra2.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.buttonExtra2.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonExtra2.Location = new System.Drawing.Point(188, 458);
			this.buttonExtra2.Name = "buttonExtra2";
			this.buttonExtra2.Size = new System.Drawing.Size(170, 30);
			this.buttonExtra2.TabIndex = 5;
			this.buttonExtra2.UseVisualStyleBackColor = true;
			this.buttonExtra2.Visible = false;
			// 
			// PropertyViewDialog
			// 
			this.AcceptButton = this.buttonClose;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(696, 500);
			this.Controls.Add(this.buttonExtra2);
			this.Controls.Add(this.buttonExtra1);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.textBox2);
			this.Controls.Add(this.labelCaption2);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.labelCaption1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PropertyViewDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
