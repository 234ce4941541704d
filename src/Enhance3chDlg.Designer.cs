namespace Eisei {
	partial class Enhance3chDlg {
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
			this.panelB = new System.Windows.Forms.Panel();
			this.textBoxLowB = new System.Windows.Forms.TextBox();
			this.textBoxHighB = new System.Windows.Forms.TextBox();
			this.numericLowB = new System.Windows.Forms.NumericUpDown();
			this.numericHighB = new System.Windows.Forms.NumericUpDown();
			this.labelB = new System.Windows.Forms.Label();
			this.pictureHistB = new System.Windows.Forms.PictureBox();
			this.pictureBarB = new System.Windows.Forms.PictureBox();
			this.buttonAutoInput = new System.Windows.Forms.Button();
			this.buttonCxl = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.panelG = new System.Windows.Forms.Panel();
			this.textBoxLowG = new System.Windows.Forms.TextBox();
			this.textBoxHighG = new System.Windows.Forms.TextBox();
			this.numericLowG = new System.Windows.Forms.NumericUpDown();
			this.numericHighG = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureHistG = new System.Windows.Forms.PictureBox();
			this.pictureBarG = new System.Windows.Forms.PictureBox();
			this.panelR = new System.Windows.Forms.Panel();
			this.textBoxLowR = new System.Windows.Forms.TextBox();
			this.textBoxHighR = new System.Windows.Forms.TextBox();
			this.numericLowR = new System.Windows.Forms.NumericUpDown();
			this.numericHighR = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.pictureHistR = new System.Windows.Forms.PictureBox();
			this.pictureBarR = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.checkBoxPreview = new System.Windows.Forms.CheckBox();
			this.trackBarBright = new System.Windows.Forms.TrackBar();
			this.comboBoxMethod = new System.Windows.Forms.ComboBox();
			this.buttonBrightUp = new System.Windows.Forms.Button();
			this.buttonBrightDown = new System.Windows.Forms.Button();
			this.labelBright = new System.Windows.Forms.Label();
			this.labelMethod = new System.Windows.Forms.Label();
			this.checkBoxCloud = new System.Windows.Forms.CheckBox();
			this.panelB.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericLowB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHighB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureHistB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBarB)).BeginInit();
			this.panelG.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericLowG)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHighG)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureHistG)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBarG)).BeginInit();
			this.panelR.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericLowR)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHighR)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureHistR)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBarR)).BeginInit();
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
			// panelB
			// 
			this.panelB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.panelB.Controls.Add(this.textBoxLowB);
			this.panelB.Controls.Add(this.textBoxHighB);
			this.panelB.Controls.Add(this.numericLowB);
			this.panelB.Controls.Add(this.numericHighB);
			this.panelB.Controls.Add(this.labelB);
			this.panelB.Controls.Add(this.pictureHistB);
			this.panelB.Controls.Add(this.pictureBarB);
			this.panelB.Location = new System.Drawing.Point(12, 10);
			this.panelB.Name = "panelB";
			this.panelB.Size = new System.Drawing.Size(450, 136);
			this.panelB.TabIndex = 1;
			// 
			// textBoxLowB
			// 
			this.textBoxLowB.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxLowB.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxLowB.Location = new System.Drawing.Point(10, 91);
			this.textBoxLowB.Name = "textBoxLowB";
			this.textBoxLowB.ReadOnly = true;
			this.textBoxLowB.Size = new System.Drawing.Size(82, 12);
			this.textBoxLowB.TabIndex = 33;
			// 
			// textBoxHighB
			// 
			this.textBoxHighB.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxHighB.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxHighB.Location = new System.Drawing.Point(356, 92);
			this.textBoxHighB.Name = "textBoxHighB";
			this.textBoxHighB.ReadOnly = true;
			this.textBoxHighB.Size = new System.Drawing.Size(82, 12);
			this.textBoxHighB.TabIndex = 34;
			// 
			// numericLowB
			// 
			this.numericLowB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numericLowB.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.numericLowB.Location = new System.Drawing.Point(10, 108);
			this.numericLowB.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericLowB.Name = "numericLowB";
			this.numericLowB.Size = new System.Drawing.Size(82, 22);
			this.numericLowB.TabIndex = 1;
			this.numericLowB.ValueChanged += new System.EventHandler(this.numericLowB_ValueChanged);
			// 
			// numericHighB
			// 
			this.numericHighB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numericHighB.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.numericHighB.Location = new System.Drawing.Point(356, 108);
			this.numericHighB.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericHighB.Name = "numericHighB";
			this.numericHighB.Size = new System.Drawing.Size(82, 22);
			this.numericHighB.TabIndex = 2;
			// Buttons on the right: with them on the left, Mono shows only the last digits of the value.
			this.numericHighB.Value = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericHighB.ValueChanged += new System.EventHandler(this.numericHighB_ValueChanged);
			// 
			// labelB
			// 
			this.labelB.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.labelB.ForeColor = System.Drawing.Color.Blue;
			this.labelB.Location = new System.Drawing.Point(12, 8);
			this.labelB.Name = "labelB";
			this.labelB.Size = new System.Drawing.Size(71, 51);
			this.labelB.TabIndex = 3;
			this.labelB.Text = "青の\r\n明るさ";
			this.labelB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureHistB
			// 
			this.pictureHistB.BackColor = System.Drawing.Color.White;
			this.pictureHistB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureHistB.Location = new System.Drawing.Point(95, 8);
			this.pictureHistB.Name = "pictureHistB";
			this.pictureHistB.Size = new System.Drawing.Size(258, 102);
			this.pictureHistB.TabIndex = 0;
			this.pictureHistB.TabStop = false;
			// 
			// pictureBarB
			// 
			this.pictureBarB.BackColor = System.Drawing.Color.White;
			this.pictureBarB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBarB.Location = new System.Drawing.Point(95, 111);
			this.pictureBarB.Name = "pictureBarB";
			this.pictureBarB.Size = new System.Drawing.Size(258, 18);
			this.pictureBarB.TabIndex = 0;
			this.pictureBarB.TabStop = false;
			this.pictureBarB.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBarB_Paint);
			this.pictureBarB.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBarB_MouseDown);
			this.pictureBarB.MouseLeave += new System.EventHandler(this.pictureBarB_MouseLeave);
			this.pictureBarB.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBarB_MouseMove);
			this.pictureBarB.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBarB_MouseUp);
			// 
			// buttonAutoInput
			// 
			this.buttonAutoInput.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonAutoInput.Location = new System.Drawing.Point(476, 380);
			this.buttonAutoInput.Name = "buttonAutoInput";
			this.buttonAutoInput.Size = new System.Drawing.Size(110, 30);
			this.buttonAutoInput.TabIndex = 0;
			this.buttonAutoInput.Text = "自動";
			this.buttonAutoInput.UseVisualStyleBackColor = true;
			this.buttonAutoInput.Click += new System.EventHandler(this.buttonAutoInput_Click);
			// 
			// buttonCxl
			// 
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(582, 434);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(100, 30);
			this.buttonCxl.TabIndex = 31;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(476, 434);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(100, 30);
			this.buttonOK.TabIndex = 30;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// panelG
			// 
			this.panelG.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
			this.panelG.Controls.Add(this.textBoxLowG);
			this.panelG.Controls.Add(this.textBoxHighG);
			this.panelG.Controls.Add(this.numericLowG);
			this.panelG.Controls.Add(this.numericHighG);
			this.panelG.Controls.Add(this.label1);
			this.panelG.Controls.Add(this.pictureHistG);
			this.panelG.Controls.Add(this.pictureBarG);
			this.panelG.Location = new System.Drawing.Point(12, 154);
			this.panelG.Name = "panelG";
			this.panelG.Size = new System.Drawing.Size(450, 136);
			this.panelG.TabIndex = 3;
			// 
			// textBoxLowG
			// 
			this.textBoxLowG.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxLowG.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxLowG.Location = new System.Drawing.Point(10, 92);
			this.textBoxLowG.Name = "textBoxLowG";
			this.textBoxLowG.ReadOnly = true;
			this.textBoxLowG.Size = new System.Drawing.Size(82, 12);
			this.textBoxLowG.TabIndex = 33;
			// 
			// textBoxHighG
			// 
			this.textBoxHighG.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxHighG.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxHighG.Location = new System.Drawing.Point(356, 92);
			this.textBoxHighG.Name = "textBoxHighG";
			this.textBoxHighG.ReadOnly = true;
			this.textBoxHighG.Size = new System.Drawing.Size(82, 12);
			this.textBoxHighG.TabIndex = 34;
			// 
			// numericLowG
			// 
			this.numericLowG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numericLowG.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.numericLowG.Location = new System.Drawing.Point(10, 108);
			this.numericLowG.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericLowG.Name = "numericLowG";
			this.numericLowG.Size = new System.Drawing.Size(82, 22);
			this.numericLowG.TabIndex = 3;
			this.numericLowG.ValueChanged += new System.EventHandler(this.numericLowG_ValueChanged);
			// 
			// numericHighG
			// 
			this.numericHighG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numericHighG.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.numericHighG.Location = new System.Drawing.Point(356, 108);
			this.numericHighG.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericHighG.Name = "numericHighG";
			this.numericHighG.Size = new System.Drawing.Size(82, 22);
			this.numericHighG.TabIndex = 4;
			// Buttons on the right: with them on the left, Mono shows only the last digits of the value.
			this.numericHighG.Value = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericHighG.ValueChanged += new System.EventHandler(this.numericHighG_ValueChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			this.label1.Location = new System.Drawing.Point(12, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 51);
			this.label1.TabIndex = 3;
			this.label1.Text = "緑の\r\n明るさ";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureHistG
			// 
			this.pictureHistG.BackColor = System.Drawing.Color.White;
			this.pictureHistG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureHistG.Location = new System.Drawing.Point(94, 8);
			this.pictureHistG.Name = "pictureHistG";
			this.pictureHistG.Size = new System.Drawing.Size(258, 102);
			this.pictureHistG.TabIndex = 0;
			this.pictureHistG.TabStop = false;
			// 
			// pictureBarG
			// 
			this.pictureBarG.BackColor = System.Drawing.Color.White;
			this.pictureBarG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBarG.Location = new System.Drawing.Point(94, 111);
			this.pictureBarG.Name = "pictureBarG";
			this.pictureBarG.Size = new System.Drawing.Size(258, 18);
			this.pictureBarG.TabIndex = 0;
			this.pictureBarG.TabStop = false;
			this.pictureBarG.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBarG_Paint);
			this.pictureBarG.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBarG_MouseDown);
			this.pictureBarG.MouseLeave += new System.EventHandler(this.pictureBarG_MouseLeave);
			this.pictureBarG.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBarG_MouseMove);
			this.pictureBarG.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBarG_MouseUp);
			// 
			// panelR
			// 
			this.panelR.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
			this.panelR.Controls.Add(this.textBoxLowR);
			this.panelR.Controls.Add(this.textBoxHighR);
			this.panelR.Controls.Add(this.numericLowR);
			this.panelR.Controls.Add(this.numericHighR);
			this.panelR.Controls.Add(this.label2);
			this.panelR.Controls.Add(this.pictureHistR);
			this.panelR.Controls.Add(this.pictureBarR);
			this.panelR.Location = new System.Drawing.Point(12, 298);
			this.panelR.Name = "panelR";
			this.panelR.Size = new System.Drawing.Size(450, 136);
			this.panelR.TabIndex = 5;
			// 
			// textBoxLowR
			// 
			this.textBoxLowR.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxLowR.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxLowR.Location = new System.Drawing.Point(10, 92);
			this.textBoxLowR.Name = "textBoxLowR";
			this.textBoxLowR.ReadOnly = true;
			this.textBoxLowR.Size = new System.Drawing.Size(82, 12);
			this.textBoxLowR.TabIndex = 33;
			// 
			// textBoxHighR
			// 
			this.textBoxHighR.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxHighR.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxHighR.Location = new System.Drawing.Point(356, 92);
			this.textBoxHighR.Name = "textBoxHighR";
			this.textBoxHighR.ReadOnly = true;
			this.textBoxHighR.Size = new System.Drawing.Size(82, 12);
			this.textBoxHighR.TabIndex = 34;
			// 
			// numericLowR
			// 
			this.numericLowR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numericLowR.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.numericLowR.Location = new System.Drawing.Point(10, 108);
			this.numericLowR.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericLowR.Name = "numericLowR";
			this.numericLowR.Size = new System.Drawing.Size(82, 22);
			this.numericLowR.TabIndex = 5;
			this.numericLowR.ValueChanged += new System.EventHandler(this.numericLowR_ValueChanged);
			// 
			// numericHighR
			// 
			this.numericHighR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numericHighR.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.numericHighR.Location = new System.Drawing.Point(356, 108);
			this.numericHighR.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericHighR.Name = "numericHighR";
			this.numericHighR.Size = new System.Drawing.Size(82, 22);
			this.numericHighR.TabIndex = 6;
			// Buttons on the right: with them on the left, Mono shows only the last digits of the value.
			this.numericHighR.Value = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericHighR.ValueChanged += new System.EventHandler(this.numericHighR_ValueChanged);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.label2.ForeColor = System.Drawing.Color.Red;
			this.label2.Location = new System.Drawing.Point(12, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(71, 51);
			this.label2.TabIndex = 3;
			this.label2.Text = "赤の\r\n明るさ";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureHistR
			// 
			this.pictureHistR.BackColor = System.Drawing.Color.White;
			this.pictureHistR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureHistR.Location = new System.Drawing.Point(94, 8);
			this.pictureHistR.Name = "pictureHistR";
			this.pictureHistR.Size = new System.Drawing.Size(258, 102);
			this.pictureHistR.TabIndex = 0;
			this.pictureHistR.TabStop = false;
			// 
			// pictureBarR
			// 
			this.pictureBarR.BackColor = System.Drawing.Color.White;
			this.pictureBarR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBarR.Location = new System.Drawing.Point(94, 111);
			this.pictureBarR.Name = "pictureBarR";
			this.pictureBarR.Size = new System.Drawing.Size(258, 18);
			this.pictureBarR.TabIndex = 0;
			this.pictureBarR.TabStop = false;
			this.pictureBarR.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBarR_Paint);
			this.pictureBarR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBarR_MouseDown);
			this.pictureBarR.MouseLeave += new System.EventHandler(this.pictureBarR_MouseLeave);
			this.pictureBarR.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBarR_MouseMove);
			this.pictureBarR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBarR_MouseUp);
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
			// checkBoxPreview
			// 
			this.checkBoxPreview.AutoSize = true;
			this.checkBoxPreview.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.checkBoxPreview.Location = new System.Drawing.Point(497, 350);
			this.checkBoxPreview.Name = "checkBoxPreview";
			this.checkBoxPreview.Size = new System.Drawing.Size(68, 16);
			this.checkBoxPreview.TabIndex = 20;
			this.checkBoxPreview.Text = "プレビュー";
			this.checkBoxPreview.UseVisualStyleBackColor = true;
			this.checkBoxPreview.Visible = false;
			// 
			// trackBarBright
			// 
			this.trackBarBright.AutoSize = false;
			this.trackBarBright.LargeChange = 3;
			this.trackBarBright.Location = new System.Drawing.Point(648, 360);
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
			// comboBoxMethod
			// 
			this.comboBoxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMethod.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxMethod.FormattingEnabled = true;
			this.comboBoxMethod.Location = new System.Drawing.Point(272, 444);
			this.comboBoxMethod.Name = "comboBoxMethod";
			this.comboBoxMethod.Size = new System.Drawing.Size(90, 20);
			this.comboBoxMethod.TabIndex = 21;
			this.comboBoxMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxMethod_SelectedIndexChanged);
			// 
			// buttonBrightUp
			// 
			this.buttonBrightUp.Enabled = false;
			this.buttonBrightUp.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonBrightUp.Location = new System.Drawing.Point(592, 366);
			this.buttonBrightUp.Name = "buttonBrightUp";
			this.buttonBrightUp.Size = new System.Drawing.Size(58, 22);
			this.buttonBrightUp.TabIndex = 10;
			this.buttonBrightUp.Text = "明るく";
			this.buttonBrightUp.UseVisualStyleBackColor = true;
			this.buttonBrightUp.Click += new System.EventHandler(this.buttonBrightUp_Click);
			// 
			// buttonBrightDown
			// 
			this.buttonBrightDown.Enabled = false;
			this.buttonBrightDown.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonBrightDown.Location = new System.Drawing.Point(592, 402);
			this.buttonBrightDown.Name = "buttonBrightDown";
			this.buttonBrightDown.Size = new System.Drawing.Size(58, 22);
			this.buttonBrightDown.TabIndex = 11;
			this.buttonBrightDown.Text = "暗く";
			this.buttonBrightDown.UseVisualStyleBackColor = true;
			this.buttonBrightDown.Click += new System.EventHandler(this.buttonBrightDown_Click);
			// 
			// labelBright
			// 
			this.labelBright.Enabled = false;
			this.labelBright.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelBright.Location = new System.Drawing.Point(596, 388);
			this.labelBright.Name = "labelBright";
			this.labelBright.Size = new System.Drawing.Size(50, 14);
			this.labelBright.TabIndex = 35;
			this.labelBright.Text = "0";
			this.labelBright.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelMethod
			// 
			this.labelMethod.AutoSize = true;
			this.labelMethod.Location = new System.Drawing.Point(180, 448);
			this.labelMethod.Name = "labelMethod";
			this.labelMethod.Size = new System.Drawing.Size(87, 12);
			this.labelMethod.TabIndex = 36;
			this.labelMethod.Text = "自動補正の手法";
			this.labelMethod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// checkBoxCloud
			// 
			this.checkBoxCloud.AutoSize = true;
			this.checkBoxCloud.Enabled = false;
			this.checkBoxCloud.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.checkBoxCloud.Location = new System.Drawing.Point(372, 446);
			this.checkBoxCloud.Name = "checkBoxCloud";
			this.checkBoxCloud.Size = new System.Drawing.Size(81, 16);
			this.checkBoxCloud.TabIndex = 20;
			this.checkBoxCloud.Text = "雲量を考慮";
			this.checkBoxCloud.UseVisualStyleBackColor = true;
			// 
			// Enhance3chDlg
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCxl;
			this.ClientSize = new System.Drawing.Size(694, 476);
			this.Controls.Add(this.labelMethod);
			this.Controls.Add(this.buttonBrightUp);
			this.Controls.Add(this.buttonBrightDown);
			this.Controls.Add(this.comboBoxMethod);
			this.Controls.Add(this.checkBoxCloud);
			this.Controls.Add(this.checkBoxPreview);
			this.Controls.Add(this.pictureBox3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panelR);
			this.Controls.Add(this.panelG);
			this.Controls.Add(this.panelB);
			this.Controls.Add(this.buttonAutoInput);
			this.Controls.Add(this.buttonCxl);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.trackBarBright);
			this.Controls.Add(this.labelBright);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Enhance3chDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "色・明るさ調整";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Enhance3chDlg_FormClosed);
			this.Shown += new System.EventHandler(this.Enhance3chDlg_Shown);
			this.panelB.ResumeLayout(false);
			this.panelB.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericLowB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHighB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureHistB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBarB)).EndInit();
			this.panelG.ResumeLayout(false);
			this.panelG.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericLowG)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHighG)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureHistG)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBarG)).EndInit();
			this.panelR.ResumeLayout(false);
			this.panelR.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericLowR)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHighR)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureHistR)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBarR)).EndInit();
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
		private System.Windows.Forms.Panel panelB;
		private System.Windows.Forms.NumericUpDown numericLowB;
		private System.Windows.Forms.NumericUpDown numericHighB;
		private System.Windows.Forms.Label labelB;
		private System.Windows.Forms.PictureBox pictureHistB;
		private System.Windows.Forms.PictureBox pictureBarB;
		private System.Windows.Forms.Button buttonAutoInput;
		private System.Windows.Forms.Button buttonCxl;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Panel panelG;
		private System.Windows.Forms.NumericUpDown numericLowG;
		private System.Windows.Forms.NumericUpDown numericHighG;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureHistG;
		private System.Windows.Forms.PictureBox pictureBarG;
		private System.Windows.Forms.Panel panelR;
		private System.Windows.Forms.NumericUpDown numericLowR;
		private System.Windows.Forms.NumericUpDown numericHighR;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox pictureHistR;
		private System.Windows.Forms.PictureBox pictureBarR;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.CheckBox checkBoxPreview;
		private System.Windows.Forms.TextBox textBoxLowB;
		private System.Windows.Forms.TextBox textBoxHighB;
		private System.Windows.Forms.TextBox textBoxLowG;
		private System.Windows.Forms.TextBox textBoxHighG;
		private System.Windows.Forms.TextBox textBoxLowR;
		private System.Windows.Forms.TextBox textBoxHighR;
		private System.Windows.Forms.TrackBar trackBarBright;
		private System.Windows.Forms.ComboBox comboBoxMethod;
		private System.Windows.Forms.Button buttonBrightUp;
		private System.Windows.Forms.Button buttonBrightDown;
		private System.Windows.Forms.Label labelBright;
		private System.Windows.Forms.Label labelMethod;
		private System.Windows.Forms.CheckBox checkBoxCloud;
	}
}
