/*
 * A draggable color-bar legend for band 0 of an image. Reset stores the palette, enhancement and
 * file, draws the gradient, and computes the end values, tick spacing and end labels into fields
 * that the tick strip's Paint handler then reads. Ticks are in physical units or raw pixel values,
 * as the owning LegendControl selects. Hovering shows Settings and Close buttons that call the
 * owner, and a mouse press, move and release on any part drags the control inside its parent.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Eisei
{
	/// <summary>
	/// カラーバーのコントロール。
	/// </summary>
	public class LegendBar : UserControl
	{
		#region 初期化
		private System.ComponentModel.IContainer components;
		private Button buttonSetting;
		private Button buttonClose;
		private PictureBox pictureBar;
		private PictureBox pictureTics;
		private Label labelLeft;
		private Label labelRight;
		private Label labelTitle;
		private Label labelUnit;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) { components.Dispose(); }
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonSetting = new System.Windows.Forms.Button();
			this.pictureBar = new System.Windows.Forms.PictureBox();
			this.pictureTics = new System.Windows.Forms.PictureBox();
			this.labelLeft = new System.Windows.Forms.Label();
			this.labelRight = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelUnit = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureTics)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.Cursor = System.Windows.Forms.Cursors.Default;
			this.buttonClose.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonClose.Location = new System.Drawing.Point(346, 1);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(53, 23);
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "閉じる";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Visible = false;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			this.buttonClose.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
			this.buttonClose.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
			// 
			// buttonSetting
			// 
			this.buttonSetting.Cursor = System.Windows.Forms.Cursors.Default;
			this.buttonSetting.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonSetting.Location = new System.Drawing.Point(290, 1);
			this.buttonSetting.Name = "buttonSetting";
			this.buttonSetting.Size = new System.Drawing.Size(53, 23);
			this.buttonSetting.TabIndex = 0;
			this.buttonSetting.Text = "設定";
			this.buttonSetting.UseVisualStyleBackColor = true;
			this.buttonSetting.Visible = false;
			this.buttonSetting.Click += new System.EventHandler(this.buttonSetting_Click);
			this.buttonSetting.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
			this.buttonSetting.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
			// 
			// pictureBar
			// 
			this.pictureBar.BackColor = System.Drawing.Color.White;
			this.pictureBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBar.Location = new System.Drawing.Point(70, 15);
			this.pictureBar.Name = "pictureBar";
			this.pictureBar.Size = new System.Drawing.Size(258, 16);
			this.pictureBar.TabIndex = 1;
			this.pictureBar.TabStop = false;
			this.pictureBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
			this.pictureBar.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
			this.pictureBar.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
			this.pictureBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
			this.pictureBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
			// 
			// pictureTics
			// 
			this.pictureTics.Location = new System.Drawing.Point(71, 31);
			this.pictureTics.Name = "pictureTics";
			this.pictureTics.Size = new System.Drawing.Size(257, 7);
			this.pictureTics.TabIndex = 2;
			this.pictureTics.TabStop = false;
			this.pictureTics.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureTics_Paint);
			this.pictureTics.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
			this.pictureTics.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
			this.pictureTics.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
			this.pictureTics.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
			this.pictureTics.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
			// 
			// labelLeft
			// 
			this.labelLeft.BackColor = System.Drawing.Color.Transparent;
			this.labelLeft.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.labelLeft.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.labelLeft.Location = new System.Drawing.Point(20, 36);
			this.labelLeft.Name = "labelLeft";
			this.labelLeft.Size = new System.Drawing.Size(100, 14);
			this.labelLeft.TabIndex = 3;
			this.labelLeft.Text = "min";
			this.labelLeft.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.labelLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
			this.labelLeft.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
			this.labelLeft.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
			this.labelLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
			this.labelLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
			// 
			// labelRight
			// 
			this.labelRight.BackColor = System.Drawing.Color.Transparent;
			this.labelRight.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.labelRight.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.labelRight.Location = new System.Drawing.Point(278, 36);
			this.labelRight.Name = "labelRight";
			this.labelRight.Size = new System.Drawing.Size(100, 14);
			this.labelRight.TabIndex = 3;
			this.labelRight.Text = "max";
			this.labelRight.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.labelRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
			this.labelRight.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
			this.labelRight.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
			this.labelRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
			this.labelRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.labelTitle.Location = new System.Drawing.Point(70, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(258, 14);
			this.labelTitle.TabIndex = 3;
			this.labelTitle.Text = "title";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
			this.labelTitle.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
			this.labelTitle.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
			this.labelTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
			this.labelTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
			// 
			// labelUnit
			// 
			this.labelUnit.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.labelUnit.Location = new System.Drawing.Point(329, 22);
			this.labelUnit.Name = "labelUnit";
			this.labelUnit.Size = new System.Drawing.Size(68, 14);
			this.labelUnit.TabIndex = 3;
			this.labelUnit.Text = "unit";
			this.labelUnit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelUnit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
			this.labelUnit.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
			this.labelUnit.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
			this.labelUnit.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
			this.labelUnit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
			// 
			// LegendBar
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.buttonSetting);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.pictureTics);
			this.Controls.Add(this.pictureBar);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.labelRight);
			this.Controls.Add(this.labelLeft);
			this.Controls.Add(this.labelUnit);
			this.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.Name = "LegendBar";
			this.Size = new System.Drawing.Size(400, 50);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
			this.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
			((System.ComponentModel.ISupportInitialize)(this.pictureBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureTics)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The owner: Reset reads its tick mode, and the two buttons send their requests to it.
		/// </summary>
		LegendControl parent;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LegendBar(LegendControl parent_, InfoPalette palette_, InfoEnhance enhance_, InfoFile file_)
		{
			InitializeComponent();
			parent = parent_;
			// Must follow InitializeComponent, since Reset writes to the child controls.
			Reset(palette_, enhance_, file_);
		}

		InfoPalette palette;
		InfoEnhance enhance;
		InfoFile file;
		float valLeft;
		float valRight;
		float ticLeft;
		float ticInt;
		float subTicLeft;
		float subTicRight;
		float subTicInt;
		/// <summary>
		/// 表示プロパティを再設定する
		/// </summary>
		public void Reset(InfoPalette palette_, InfoEnhance enhance_, InfoFile file_)
		{
			palette = palette_;
			enhance = enhance_;
			file = file_;

			if (palette != null)
			{
				// With a null palette the bar keeps its earlier image.
				pictureBar.Image = palette.GetColorBarBmp(pictureBar.Height, 0.5f);
			}

			// A null file falls through to the pixel-value branch; both branches read enhance, so
			// it must not be null.
			if (file != null && parent.目盛りの表示 == LegendControl.TicsType.物理量)
			{	//--------------------------------------------------------------------------
				// バンドの物理量を表示する
				// バー表示と目盛り
				labelTitle.Text = file.物理量の設定[0].物理量;
				labelUnit.Text = file.物理量の設定[0].単位;

				valLeft = file.GetPhysicalQuantFromDN(0, enhance.Low[0], false);
				valRight = file.GetPhysicalQuantFromDN(0, enhance.High[0], false);

				// 目盛りを計算する
				// 小目盛り間隔 [subTicInt]、目盛り間隔 [ticInt]
				// 通常は小目盛り間隔は2つ、対数の場合は小目盛り間隔は1つ
				// 左端の線 [ticLeft]
				//---------------------
				if (file.IsNonLinear(0))
				{	// 小目盛り間隔
					// The spacing is one power of ten below the range; for 0.5 to 37,
					// log10(36.5)=1.56, floor(0.56)=0 gives 1. The ends become 1 and 37, and the
					// spacing is then widened to 36, so only those two lines are drawn.
					subTicInt = (float)Math.Pow(10.0,
						Math.Floor(Math.Log10(Math.Abs(valRight-valLeft)) - 1.0));
						// 最小目盛り間隔を1ケタ下げて
					if (subTicInt <= 0) { subTicInt = 1f; }
					// 見やすい範囲の線を求める
					if (valRight > valLeft)
					{	subTicLeft  = (float)(Math.Ceiling(valLeft /subTicInt)) * subTicInt;
						subTicRight = (float)(Math.Floor(valRight/subTicInt)) * subTicInt;
						subTicInt = subTicRight - subTicLeft;
					}
					else
					{	subTicLeft  = (float)(Math.Floor(valLeft /subTicInt)) * subTicInt;
						subTicRight = (float)(Math.Ceiling(valRight/subTicInt)) * subTicInt;
						subTicInt = subTicLeft - subTicRight;
					}

					ticInt = subTicInt;	// 小目盛り＝目盛り
					ticLeft = subTicLeft;
				}
				else
				{	// 小目盛り間隔と目盛り
					// The spacing is half a power below the range; for 0 to 250, floor(2.4-0.5)=1
					// puts short lines every 10 and long lines every 100. A zero range gives
					// log10(0) = minus infinity and a spacing of 0, which the next check turns
					// into 1.
					subTicInt = (float)Math.Pow(10.0,
						Math.Floor(Math.Log10(Math.Abs(valRight-valLeft)) - 0.5));
						// 最小目盛り間隔を1/2ケタ下げて
					if (subTicInt <= 0) { subTicInt = 1f; }
					
					ticInt = subTicInt * 10f;	// 小目盛りの10倍

					// 見やすい範囲の線を求める
					if (valRight > valLeft)
					{	subTicLeft  = (float)(Math.Ceiling(valLeft /subTicInt)) * subTicInt;
						subTicRight  = (float)(Math.Floor(valRight/subTicInt)) * subTicInt;
						ticLeft = (float)(Math.Ceiling(valLeft /ticInt)) * ticInt;
					}
					else
					{	subTicLeft  = (float)(Math.Floor(valLeft /subTicInt)) * subTicInt;
						subTicRight = (float)(Math.Ceiling(valRight/subTicInt)) * subTicInt;
						ticLeft = (float)(Math.Floor(valLeft /ticInt)) * ticInt;
					}
				}

				// ラベル文字を設定し0～255の位置を求める
				if (valRight > valLeft)
				{	labelLeft.Text  = (valLeft  == Single.MinValue) ? "---" : subTicLeft.ToString("G4");
					labelRight.Text = (valRight == Single.MaxValue) ? "---" : subTicRight.ToString("G4");

					// Centers each label over its tick by mapping the range onto 0..255 pixels;
					// for 0 to 250 the right tick lands at 250/250*255 = 255.
					labelLeft.Left  = pictureTics.Left - labelLeft.Width/2
										+ (int)((subTicLeft - valLeft )/(valRight-valLeft)*255);
					labelRight.Left = pictureTics.Left - labelLeft.Width/2
										+ (int)((subTicRight- valLeft )/(valRight-valLeft)*255);
				}
				else
				{	labelLeft.Text  = (valLeft  == Single.MaxValue) ? "---" : subTicLeft.ToString("G4");
					labelRight.Text = (valRight == Single.MinValue) ? "---" : subTicRight.ToString("G4");
					labelLeft.Left  = pictureTics.Left - labelLeft.Width/2
										+ (int)((valLeft  - subTicLeft)/(valLeft-valRight)*255);
					labelRight.Left = pictureTics.Left - labelLeft.Width/2
										+ (int)((valLeft  - subTicRight)/(valLeft-valRight)*255);
				}
			}
			else //--------------------------------------------------------------------------
			{	// 画素値を表示する
				labelTitle.Text = "画素値（画像の明るさ）";
				labelUnit.Text = "";

				valLeft = ticLeft = subTicLeft = enhance.Low[0];
				valRight = enhance.High[0];
				ticInt = valRight - valLeft;
				// When the range is one less than a power of two, e.g. 255 (256 & 255 = 0), a
				// short line is added at the midpoint 127.5. A range of 100 gives 101 & 100 = 100,
				// so the short lines fall on the ends.
				subTicInt = (((int)ticInt + 1) & ((int)ticInt)) == 0 ? ticInt/2 : ticInt;

				labelLeft.Text = valLeft.ToString();
				labelRight.Text = valRight.ToString();
				labelLeft.Left  = pictureTics.Left - labelLeft.Width/2;
				labelRight.Left = pictureTics.Right - labelLeft.Width/2;
			}
			// Repaints so that pictureTics_Paint draws from the new fields.
			Refresh();
		}

		/// <summary>
		/// グラデーションバーの目盛りを表示する
		/// </summary>
		private void pictureTics_Paint(object sender, PaintEventArgs e)
		{
			Pen pen = new Pen(SystemColors.ControlText);
			int scrPoint;

			if (valRight > valLeft)
			{	// 小目盛り（短い線）
				// The spacing check stops the loop from running forever when the spacing is zero;
				// each value is mapped to 0..255 the same way as the labels.
				if (subTicLeft >= valLeft && subTicInt > 0)
				{	for (double val = subTicLeft; val <= valRight; val += subTicInt)
					{	scrPoint = (int)((val - valLeft)/(valRight - valLeft) * 255);
						e.Graphics.DrawLine(pen, scrPoint, 0, scrPoint, pictureTics.Height/3);
					}
				}

				// 目盛り（長い線）
				if (ticLeft >= valLeft && ticInt > 0)
				{	for (double val = ticLeft; val <= valRight; val += ticInt)
					{	scrPoint = (int)((val - valLeft)/(valRight - valLeft) * 255);
						e.Graphics.DrawLine(pen, scrPoint, 0, scrPoint, pictureTics.Height);
					}
				}
			}
			else
			{	// 小目盛り（短い線）
				// For a reversed bar the lines step downward from the left value to the right one.
				if (subTicLeft <= valLeft && subTicInt > 0)
				{	for (double val = subTicLeft; val >= valRight; val -= subTicInt)
					{	scrPoint = (int)((valLeft - val)/(valLeft - valRight) * 255);
						e.Graphics.DrawLine(pen, scrPoint, 0, scrPoint, pictureTics.Height/3);
					}
				}

				// 目盛り（長い線）
				if (ticLeft <= valLeft && ticInt > 0)
				{	for (double val = ticLeft; val >= valRight; val -= ticInt)
					{	scrPoint = (int)((valLeft - val)/(valLeft - valRight) * 255);
						e.Graphics.DrawLine(pen, scrPoint, 0, scrPoint, pictureTics.Height);
					}
				}
			}
			pen.Dispose();
		}
		#region マウス
		private void Legend_MouseEnter(object sender, EventArgs e)
		{
			buttonClose.Visible = buttonSetting.Visible = true;
		}
		private void Legend_MouseLeave(object sender, EventArgs e)
		{
			// 子コントロールに行ってLeaveとなるので、座標を取る
			if (!ClientRectangle.Contains(PointToClient(Cursor.Position)))
			{
				buttonClose.Visible = buttonSetting.Visible = false;
			}
		}
		private void buttonClose_Click(object sender, EventArgs e)
		{
			parent.凡例の表示 = LegendControl.ShowType.表示しない;
		}
		private void buttonSetting_Click(object sender, EventArgs e)
		{
			buttonClose.Visible = buttonSetting.Visible = false;
			parent.ShowPropertyDialog(0);
		}

		private bool moving;
		private int movingOrgX;
		private int movingOrgY;
		private void Legend_MouseDown(object sender, MouseEventArgs e)
		{
			moving = true;
			// The offset is the screen cursor position minus Location, so a drag keeps the grab
			// point under the cursor.
			movingOrgX = Cursor.Position.X - Location.X;
			movingOrgY = Cursor.Position.Y - Location.Y;
		}
		private void Legend_MouseMove(object sender, MouseEventArgs e)
		{
			if (moving)
			{
				int x, y;
				Point p = Cursor.Position;
				x = p.X - movingOrgX;
				// Clamps the position to the parent's area; a parent smaller than the legend makes
				// the limit negative.
				if (x < 0)
				{	x = 0; }
				else if (x > Parent.Width - Width)
				{	x = Parent.Width - Width; }

				y = Cursor.Position.Y - movingOrgY;
				if (y < 0)
				{	y = 0; }
				else if (y > Parent.Height - Height)
				{	y = Parent.Height - Height; }

				Location = new Point(x, y);
			}
		}
		private void Legend_MouseUp(object sender, MouseEventArgs e)
		{
			moving = false;
		}
		#endregion
	}
}
