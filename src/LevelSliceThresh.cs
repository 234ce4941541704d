/*
 * A WinForms row control for editing one level-slice band: a threshold spinner, a colour button
 * that paints a swatch of the chosen colour, and a description box. Each editor's change handler
 * copies the new input into a public field (Value, Color, Description) and then raises
 * ParameterChanged, so listeners read the fields after the event. Entering and leaving the row
 * switches its background so the focused row stands out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// コントロールの使用例：
	/// "LevelSliceThresh thresh = new LevelSliceThresh( Color.FromArgb(255, 255, 0, 0), 0, 255, "説明", true );"
	/// 上記例では、最初はR=255, G=0, B=0で、しきい値が0以上で、説明欄に"説明"と記されており、最初のアイテムであるときは
	/// "以上"の枠が有効にならない。
	/// </summary>
	public class LevelSliceThresh : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.NumericUpDown numericThresh;
		private System.Windows.Forms.Button buttonColor;
		/// <summary>
		/// Set by the constructor and the colour dialog; buttonColor_Paint reads it on every
		/// repaint to draw the swatch.
		/// </summary>
		public System.Drawing.Color Color;
		/// <summary>
		/// Mirror of numericThresh, refreshed in numericThresh_ValueChanged.
		/// </summary>
		public int Value;
		/// <summary>
		/// Mirror of textBoxDesc, refreshed in textBoxDesc_TextChanged, including when the
		/// constructor or InputDescription sets the text.
		/// </summary>
		public string Description;
		private System.Windows.Forms.TextBox textBox1;
		internal System.Windows.Forms.TextBox textBoxDesc;
		private System.Windows.Forms.TextBox textBox2;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.buttonColor = new System.Windows.Forms.Button();
			this.numericThresh = new System.Windows.Forms.NumericUpDown();
			this.textBoxDesc = new System.Windows.Forms.TextBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.numericThresh)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonColor
			// 
			this.buttonColor.BackColor = System.Drawing.SystemColors.Control;
			this.buttonColor.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.buttonColor.Location = new System.Drawing.Point(129, 2);
			this.buttonColor.Margin = new System.Windows.Forms.Padding(2);
			this.buttonColor.Name = "buttonColor";
			this.buttonColor.Size = new System.Drawing.Size(70, 24);
			this.buttonColor.TabIndex = 1;
			this.buttonColor.Text = "色";
			this.buttonColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonColor.UseVisualStyleBackColor = false;
			this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
			this.buttonColor.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonColor_Paint);
			// 
			// numericThresh
			// 
			this.numericThresh.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.numericThresh.Location = new System.Drawing.Point(4, 3);
			this.numericThresh.Margin = new System.Windows.Forms.Padding(2);
			this.numericThresh.Maximum = new System.Decimal(new int[] {
            255,
            0,
            0,
            0});
			this.numericThresh.Name = "numericThresh";
			this.numericThresh.Size = new System.Drawing.Size(80, 22);
			this.numericThresh.TabIndex = 0;
			// Left-aligned: Mono draws the end of a right-aligned NumericUpDown value under its buttons.
			this.numericThresh.ValueChanged += new System.EventHandler(this.numericThresh_ValueChanged);
			// 
			// textBoxDesc
			// 
			this.textBoxDesc.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.textBoxDesc.Location = new System.Drawing.Point(257, 3);
			this.textBoxDesc.MaxLength = 20;
			this.textBoxDesc.Name = "textBoxDesc";
			this.textBoxDesc.Size = new System.Drawing.Size(150, 22);
			this.textBoxDesc.TabIndex = 2;
			this.textBoxDesc.TextChanged += new System.EventHandler(this.textBoxDesc_TextChanged);
			// 
			// textBox1
			// 
			this.textBox1.BackColor = System.Drawing.SystemColors.Window;
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.textBox1.Location = new System.Drawing.Point(87, 8);
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(40, 13);
			this.textBox1.TabIndex = 17;
			this.textBox1.TabStop = false;
			this.textBox1.Text = "以上は";
			this.textBox1.WordWrap = false;
			// 
			// textBox2
			// 
			this.textBox2.BackColor = System.Drawing.SystemColors.Window;
			this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox2.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.textBox2.Location = new System.Drawing.Point(208, 8);
			this.textBox2.Name = "textBox2";
			this.textBox2.ReadOnly = true;
			this.textBox2.Size = new System.Drawing.Size(45, 13);
			this.textBox2.TabIndex = 17;
			this.textBox2.TabStop = false;
			this.textBox2.Text = "説明";
			this.textBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBox2.WordWrap = false;
			// 
			// LevelSliceThresh
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.numericThresh);
			this.Controls.Add(this.textBoxDesc);
			this.Controls.Add(this.buttonColor);
			this.Controls.Add(this.textBox2);
			this.Controls.Add(this.textBox1);
			this.Name = "LevelSliceThresh";
			this.Size = new System.Drawing.Size(410, 28);
			this.Enter += new System.EventHandler(this.LevelSliceThresh_Enter);
			this.Leave += new System.EventHandler(this.LevelSliceThresh_Leave);
			((System.ComponentModel.ISupportInitialize)(this.numericThresh)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// 値が変更されたときに発生するイベント。
		/// </summary>
		public event EventHandler ParameterChanged;

		/// <summary>
		/// クラスコンストラクタ
		/// </summary>
		/// <param name="color">初期値の色</param>
		/// <param name="value">初期値のしきい値</param>
		/// <param name="maximum">入力できるしきい値の最大</param>
		/// <param name="description">説明欄の初期値</param>
		/// <param name="isFirstItem">trueのとき、"以上"の枠を無効にする。main formでアイテムを追加したとき、
		/// 一番下の色アイテムが"以上"の枠を無効にするために用いる。</param>
		public LevelSliceThresh(Color color, int value, int maximum, string description, bool isFirstItem)
		{
			// Windows フォーム デザイナのサポートに必要です。
			InitializeComponent();

			this.Color = color;
			// The spinner was built with Maximum 255, and this replaces it with the caller's
			// maximum.
			numericThresh.Maximum = maximum;
			// Minimum is lowered only when the starting value is below it, so the threshold can be
			// moved down as well as up. Maximum is set first so that Value stays inside the range; a
			// Value outside Minimum..Maximum throws.
			numericThresh.Minimum = Math.Min(numericThresh.Minimum, value);
			numericThresh.Value = value;
			textBoxDesc.Text = description;
			// A disabled spinner keeps its threshold fixed at the constructor's value.
			if(isFirstItem)
			{
				numericThresh.Enabled = false;
			}
		}

		/// <summary>
		/// 説明欄に説明を入力する。
		/// </summary>
		/// <param name="desc">説明欄に入力される文字</param>
		public void InputDescription(string desc)
		{
			// Assigning Text raises TextChanged, so Description is updated and ParameterChanged
			// fires as for typed input.
			this.textBoxDesc.Text = desc;
		}

		/// <summary>
		/// コントロールがフォーカスを得たとき、背景色の変更を行う。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LevelSliceThresh_Enter(object sender, System.EventArgs e)
		{
			// The chained assignment gives the row and both read-only labels the same colour so
			// the labels do not show as separate boxes.
			this.BackColor = textBox1.BackColor = textBox2.BackColor = SystemColors.Control;
		}

		/// <summary>
		/// コントロールがフォーカスを失ったとき、背景色の変更を行う。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LevelSliceThresh_Leave(object sender, System.EventArgs e)
		{
			this.BackColor = textBox1.BackColor = textBox2.BackColor = SystemColors.Window;
		}

		/// <summary>
		/// 区分範囲の色を"色"ボタンに表示させる。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonColor_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Button button = (Button)sender;
			Brush brush = new SolidBrush(this.Color);
			// The swatch is 26 px wide, 32 px in from the right edge and inset 4 px top and
			// bottom; for the 70x24 button this is the rectangle x=38, y=4, 26x16.
			e.Graphics.FillRectangle(brush,
				button.ClientRectangle.Right - 28 - 4,
				button.ClientRectangle.Y + 4,
				26,
				button.ClientRectangle.Height - 8);
		}

		/// <summary>
		/// しきい値が変更されたときの処理。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void numericThresh_ValueChanged(object sender, System.EventArgs e)
		{
			Value = (int)numericThresh.Value;
			// Listeners receive this control as the sender and read Value, Color or Description
			// from it.
			if(this.ParameterChanged != null) this.ParameterChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// 区分範囲の色を変更する。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			if(colorDialog.ShowDialog() == DialogResult.OK)
			{
				this.Color = colorDialog.Color;
				// The repaint runs buttonColor_Paint again so the swatch shows the new colour.
				this.Refresh();
			}
			colorDialog.Dispose();
			// This is raised whether the dialog returned OK or was cancelled.
			if(this.ParameterChanged != null) this.ParameterChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// 説明欄に文字が入力されたときの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textBoxDesc_TextChanged(object sender, System.EventArgs e)
		{
			Description = this.textBoxDesc.Text;
			if(this.ParameterChanged != null) this.ParameterChanged(this, EventArgs.Empty);
		}
	}
}
