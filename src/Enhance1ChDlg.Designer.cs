namespace Eisei {
	partial class Enhance1ChDlg {
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.textBoxLow = new System.Windows.Forms.TextBox();
			this.textBoxHigh = new System.Windows.Forms.TextBox();
			this.numericLow = new System.Windows.Forms.NumericUpDown();
			this.numericHigh = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureHist = new System.Windows.Forms.PictureBox();
			this.pictureBar = new System.Windows.Forms.PictureBox();
			this.buttonAutoInput = new System.Windows.Forms.Button();
			this.buttonCxl = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.trackBarBright = new System.Windows.Forms.TrackBar();
			this.comboBoxMethod = new System.Windows.Forms.ComboBox();
			this.buttonBrightUp = new System.Windows.Forms.Button();
			this.buttonBrightDown = new System.Windows.Forms.Button();
			this.labelBright = new System.Windows.Forms.Label();
			this.labelMethod = new System.Windows.Forms.Label();
			this.checkBoxCloud = new System.Windows.Forms.CheckBox();
			this.labelPalette = new System.Windows.Forms.Label();
			this.comboBoxPalette = new System.Windows.Forms.ComboBox();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericLow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHigh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureHist)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarBright)).BeginInit();
			this.SuspendLayout();
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label4.Location = new System.Drawing.Point(600, 202);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 20);
			this.label4.TabIndex = 26;
			this.label4.Text = "調整後";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label3.Location = new System.Drawing.Point(600, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 20);
			this.label3.TabIndex = 27;
			this.label3.Text = "調整前";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label5.Location = new System.Drawing.Point(496, 14);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(170, 30);
			this.label5.TabIndex = 28;
			this.label5.Text = "画像の明るさや色合いを、\r\n見やすくなるように調整します。";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.panel1.Controls.Add(this.textBoxLow);
			this.panel1.Controls.Add(this.textBoxHigh);
			this.panel1.Controls.Add(this.numericLow);
			this.panel1.Controls.Add(this.numericHigh);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.pictureHist);
			this.panel1.Controls.Add(this.pictureBar);
			this.panel1.Location = new System.Drawing.Point(12, 10);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(450, 136);
			this.panel1.TabIndex = 1;
			// 
			// textBoxLow
			// 
			this.textBoxLow.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxLow.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxLow.Location = new System.Drawing.Point(10, 92);
			this.textBoxLow.Name = "textBoxLow";
			this.textBoxLow.ReadOnly = true;
			this.textBoxLow.Size = new System.Drawing.Size(82, 12);
			this.textBoxLow.TabIndex = 33;
			// 
			// textBoxHigh
			// 
			this.textBoxHigh.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxHigh.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxHigh.Location = new System.Drawing.Point(356, 92);
			this.textBoxHigh.Name = "textBoxHigh";
			this.textBoxHigh.ReadOnly = true;
			this.textBoxHigh.Size = new System.Drawing.Size(82, 12);
			this.textBoxHigh.TabIndex = 34;
			// 
			// numericLow
			// 
			this.numericLow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numericLow.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.numericLow.Location = new System.Drawing.Point(10, 108);
			this.numericLow.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericLow.Name = "numericLow";
			this.numericLow.Size = new System.Drawing.Size(82, 22);
			this.numericLow.TabIndex = 1;
			this.numericLow.ValueChanged += new System.EventHandler(this.numericLow_ValueChanged);
			// 
			// numericHigh
			// 
			this.numericHigh.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numericHigh.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.numericHigh.Location = new System.Drawing.Point(356, 108);
			this.numericHigh.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericHigh.Name = "numericHigh";
			this.numericHigh.Size = new System.Drawing.Size(82, 22);
			this.numericHigh.TabIndex = 2;
			// Buttons on the right: with them on the left, Mono shows only the last digits of the value.
			this.numericHigh.Value = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericHigh.ValueChanged += new System.EventHandler(this.numericHigh_ValueChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(12, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 51);
			this.label1.TabIndex = 3;
			this.label1.Text = "明るさ";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureHist
			// 
			this.pictureHist.BackColor = System.Drawing.Color.White;
			this.pictureHist.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureHist.Location = new System.Drawing.Point(94, 8);
			this.pictureHist.Name = "pictureHist";
			this.pictureHist.Size = new System.Drawing.Size(258, 102);
			this.pictureHist.TabIndex = 0;
			this.pictureHist.TabStop = false;
			// 
			// pictureBar
			// 
			this.pictureBar.BackColor = System.Drawing.Color.White;
			this.pictureBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBar.Location = new System.Drawing.Point(94, 111);
			this.pictureBar.Name = "pictureBar";
			this.pictureBar.Size = new System.Drawing.Size(258, 18);
			this.pictureBar.TabIndex = 0;
			this.pictureBar.TabStop = false;
			this.pictureBar.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBar_Paint);
			this.pictureBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBar_MouseDown);
			this.pictureBar.MouseLeave += new System.EventHandler(this.pictureBar_MouseLeave);
			this.pictureBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBar_MouseMove);
			this.pictureBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBar_MouseUp);
			// 
			// labelPalette
			// 
			this.labelPalette.AutoSize = true;
			this.labelPalette.Location = new System.Drawing.Point(14, 164);
			this.labelPalette.Name = "labelPalette";
			this.labelPalette.Size = new System.Drawing.Size(53, 12);
			this.labelPalette.TabIndex = 37;
			this.labelPalette.Text = "色の種類";
			// 
			// comboBoxPalette
			// 
			this.comboBoxPalette.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPalette.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxPalette.FormattingEnabled = true;
			this.comboBoxPalette.Location = new System.Drawing.Point(108, 160);
			this.comboBoxPalette.Name = "comboBoxPalette";
			this.comboBoxPalette.Size = new System.Drawing.Size(90, 20);
			this.comboBoxPalette.TabIndex = 22;
			this.comboBoxPalette.SelectedIndexChanged += new System.EventHandler(this.comboBoxPalette_SelectedIndexChanged);
			// 
			// labelMethod
			// 
			this.labelMethod.AutoSize = true;
			this.labelMethod.Location = new System.Drawing.Point(14, 194);
			this.labelMethod.Name = "labelMethod";
			this.labelMethod.Size = new System.Drawing.Size(87, 12);
			this.labelMethod.TabIndex = 36;
			this.labelMethod.Text = "自動補正の手法";
			this.labelMethod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// comboBoxMethod
			// 
			this.comboBoxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMethod.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxMethod.FormattingEnabled = true;
			this.comboBoxMethod.Location = new System.Drawing.Point(108, 190);
			this.comboBoxMethod.Name = "comboBoxMethod";
			this.comboBoxMethod.Size = new System.Drawing.Size(90, 20);
			this.comboBoxMethod.TabIndex = 21;
			// 
			// checkBoxCloud
			// 
			this.checkBoxCloud.AutoSize = true;
			this.checkBoxCloud.Enabled = false;
			this.checkBoxCloud.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.checkBoxCloud.Location = new System.Drawing.Point(210, 192);
			this.checkBoxCloud.Name = "checkBoxCloud";
			this.checkBoxCloud.Size = new System.Drawing.Size(81, 16);
			this.checkBoxCloud.TabIndex = 20;
			this.checkBoxCloud.Text = "雲量を考慮";
			this.checkBoxCloud.UseVisualStyleBackColor = true;
			// 
			// buttonAutoInput
			// 
			this.buttonAutoInput.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonAutoInput.Location = new System.Drawing.Point(12, 236);
			this.buttonAutoInput.Name = "buttonAutoInput";
			this.buttonAutoInput.Size = new System.Drawing.Size(110, 30);
			this.buttonAutoInput.TabIndex = 0;
			this.buttonAutoInput.Text = "自動";
			this.buttonAutoInput.UseVisualStyleBackColor = true;
			this.buttonAutoInput.Click += new System.EventHandler(this.buttonAutoInput_Click);
			// 
			// buttonBrightUp
			// 
			this.buttonBrightUp.Enabled = false;
			this.buttonBrightUp.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonBrightUp.Location = new System.Drawing.Point(136, 226);
			this.buttonBrightUp.Name = "buttonBrightUp";
			this.buttonBrightUp.Size = new System.Drawing.Size(58, 22);
			this.buttonBrightUp.TabIndex = 10;
			this.buttonBrightUp.Text = "明るく";
			this.buttonBrightUp.UseVisualStyleBackColor = true;
			this.buttonBrightUp.Click += new System.EventHandler(this.buttonBrightUp_Click);
			// 
			// labelBright
			// 
			this.labelBright.Enabled = false;
			this.labelBright.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelBright.Location = new System.Drawing.Point(140, 248);
			this.labelBright.Name = "labelBright";
			this.labelBright.Size = new System.Drawing.Size(50, 14);
			this.labelBright.TabIndex = 35;
			this.labelBright.Text = "0";
			this.labelBright.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonBrightDown
			// 
			this.buttonBrightDown.Enabled = false;
			this.buttonBrightDown.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonBrightDown.Location = new System.Drawing.Point(136, 262);
			this.buttonBrightDown.Name = "buttonBrightDown";
			this.buttonBrightDown.Size = new System.Drawing.Size(58, 22);
			this.buttonBrightDown.TabIndex = 11;
			this.buttonBrightDown.Text = "暗く";
			this.buttonBrightDown.UseVisualStyleBackColor = true;
			this.buttonBrightDown.Click += new System.EventHandler(this.buttonBrightDown_Click);
			// 
			// trackBarBright
			// 
			this.trackBarBright.AutoSize = false;
			this.trackBarBright.LargeChange = 3;
			this.trackBarBright.Location = new System.Drawing.Point(194, 220);
			this.trackBarBright.Maximum = 3;
			this.trackBarBright.Minimum = -3;
			this.trackBarBright.Name = "trackBarBright";
			this.trackBarBright.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.trackBarBright.Size = new System.Drawing.Size(30, 72);
			this.trackBarBright.TabIndex = 12;
			this.trackBarBright.TabStop = false;
			this.trackBarBright.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarBright.ValueChanged += new System.EventHandler(this.trackBarBright_ValueChanged);
			this.trackBarBright.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trackBarBright_MouseDown);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Location = new System.Drawing.Point(496, 70);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(162, 122);
			this.pictureBox1.TabIndex = 24;
			this.pictureBox1.TabStop = false;
			// 
			// pictureBox3
			// 
			this.pictureBox3.Image = global::Eisei.Properties.Resources.beforeAfterArrow;
			this.pictureBox3.Location = new System.Drawing.Point(559, 196);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(36, 20);
			this.pictureBox3.TabIndex = 30;
			this.pictureBox3.TabStop = false;
			// 
			// pictureBox2
			// 
			this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox2.Location = new System.Drawing.Point(496, 224);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(162, 122);
			this.pictureBox2.TabIndex = 25;
			this.pictureBox2.TabStop = false;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(476, 358);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(100, 30);
			this.buttonOK.TabIndex = 30;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonCxl
			// 
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(582, 358);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(100, 30);
			this.buttonCxl.TabIndex = 31;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// 
			// Enhance1ChDlg
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCxl;
			this.ClientSize = new System.Drawing.Size(694, 400);
			this.Controls.Add(this.labelPalette);
			this.Controls.Add(this.comboBoxPalette);
			this.Controls.Add(this.labelMethod);
			this.Controls.Add(this.buttonBrightUp);
			this.Controls.Add(this.buttonBrightDown);
			this.Controls.Add(this.comboBoxMethod);
			this.Controls.Add(this.checkBoxCloud);
			this.Controls.Add(this.pictureBox3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.buttonAutoInput);
			this.Controls.Add(this.buttonCxl);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.trackBarBright);
			this.Controls.Add(this.labelBright);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Enhance1ChDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "色・明るさ調整";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Enhance1ChDlg_FormClosed);
			this.Shown += new System.EventHandler(this.Enhance1ChDlg_Shown);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericLow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHigh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureHist)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarBright)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private static int locatorWidth = Eisei.Properties.Resources.locator.Width;
		private static int locatorHeight = Eisei.Properties.Resources.locator.Height;
		private static int locatorSizehalf = (locatorWidth - 1) / 2;
		private static int locatorRange = locatorSizehalf + 3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.NumericUpDown numericLow;
		private System.Windows.Forms.NumericUpDown numericHigh;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureHist;
		private System.Windows.Forms.PictureBox pictureBar;
		private System.Windows.Forms.Button buttonAutoInput;
		private System.Windows.Forms.Button buttonCxl;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.TextBox textBoxLow;
		private System.Windows.Forms.TextBox textBoxHigh;
		private System.Windows.Forms.TrackBar trackBarBright;
		private System.Windows.Forms.ComboBox comboBoxMethod;
		private System.Windows.Forms.Button buttonBrightUp;
		private System.Windows.Forms.Button buttonBrightDown;
		private System.Windows.Forms.Label labelBright;
		private System.Windows.Forms.Label labelMethod;
		private System.Windows.Forms.CheckBox checkBoxCloud;
		private System.Windows.Forms.Label labelPalette;
		private System.Windows.Forms.ComboBox comboBoxPalette;
	}
}
