namespace Eisei {
    partial class LegendScale {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.labelUnit = new System.Windows.Forms.Label();
            this.labelMax = new System.Windows.Forms.Label();
            this.labelMin = new System.Windows.Forms.Label();
            this.buttonSetting = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.pictureDir = new System.Windows.Forms.PictureBox();
            this.pictureTics = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureDir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTics)).BeginInit();
            this.SuspendLayout();
            // 
            // labelUnit
            // 
            this.labelUnit.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.labelUnit.Location = new System.Drawing.Point(150, 20);
            this.labelUnit.Name = "labelUnit";
            this.labelUnit.Size = new System.Drawing.Size(100, 20);
            this.labelUnit.TabIndex = 7;
            this.labelUnit.Text = "unit";
            this.labelUnit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelUnit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseDown);
            this.labelUnit.MouseEnter += new System.EventHandler(this.LegendScale_MouseEnter);
            this.labelUnit.MouseLeave += new System.EventHandler(this.LegendScale_MouseLeave);
            this.labelUnit.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseMove);
            this.labelUnit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseUp);
            // 
            // labelMax
            // 
            this.labelMax.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.labelMax.Location = new System.Drawing.Point(300, 20);
            this.labelMax.Name = "labelMax";
            this.labelMax.Size = new System.Drawing.Size(100, 20);
            this.labelMax.TabIndex = 9;
            this.labelMax.Text = "max";
            this.labelMax.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelMax.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseDown);
            this.labelMax.MouseEnter += new System.EventHandler(this.LegendScale_MouseEnter);
            this.labelMax.MouseLeave += new System.EventHandler(this.LegendScale_MouseLeave);
            this.labelMax.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseMove);
            this.labelMax.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseUp);
            // 
            // labelMin
            // 
            this.labelMin.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.labelMin.Location = new System.Drawing.Point(0, 19);
            this.labelMin.Name = "labelMin";
            this.labelMin.Size = new System.Drawing.Size(100, 20);
            this.labelMin.TabIndex = 8;
            this.labelMin.Text = "min";
            this.labelMin.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelMin.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseDown);
            this.labelMin.MouseEnter += new System.EventHandler(this.LegendScale_MouseEnter);
            this.labelMin.MouseLeave += new System.EventHandler(this.LegendScale_MouseLeave);
            this.labelMin.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseMove);
            this.labelMin.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseUp);
            // 
            // buttonSetting
            // 
            this.buttonSetting.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonSetting.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.buttonSetting.Location = new System.Drawing.Point(290, 1);
            this.buttonSetting.Name = "buttonSetting";
            this.buttonSetting.Size = new System.Drawing.Size(53, 23);
            this.buttonSetting.TabIndex = 10;
            this.buttonSetting.Text = "設定";
            this.buttonSetting.UseVisualStyleBackColor = true;
            this.buttonSetting.Visible = false;
            this.buttonSetting.Click += new System.EventHandler(this.buttonSetting_Click);
            this.buttonSetting.MouseEnter += new System.EventHandler(this.LegendScale_MouseEnter);
            this.buttonSetting.MouseLeave += new System.EventHandler(this.LegendScale_MouseLeave);
            // 
            // buttonClose
            // 
            this.buttonClose.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonClose.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.buttonClose.Location = new System.Drawing.Point(346, 1);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(53, 23);
            this.buttonClose.TabIndex = 11;
            this.buttonClose.Text = "閉じる";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Visible = false;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            this.buttonClose.MouseEnter += new System.EventHandler(this.LegendScale_MouseEnter);
            this.buttonClose.MouseLeave += new System.EventHandler(this.LegendScale_MouseLeave);
            // 
            // pictureDir
            // 
            this.pictureDir.Location = new System.Drawing.Point(4, 0);
            this.pictureDir.Name = "pictureDir";
            this.pictureDir.Size = new System.Drawing.Size(40, 40);
            this.pictureDir.TabIndex = 6;
            this.pictureDir.TabStop = false;
            this.pictureDir.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseDown);
            this.pictureDir.MouseEnter += new System.EventHandler(this.LegendScale_MouseEnter);
            this.pictureDir.MouseLeave += new System.EventHandler(this.LegendScale_MouseLeave);
            this.pictureDir.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseMove);
            this.pictureDir.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseUp);
            // 
            // pictureTics
            // 
            this.pictureTics.BackColor = System.Drawing.SystemColors.Control;
            this.pictureTics.Location = new System.Drawing.Point(50, 4);
            this.pictureTics.Name = "pictureTics";
            this.pictureTics.Size = new System.Drawing.Size(301, 16);
            this.pictureTics.TabIndex = 6;
            this.pictureTics.TabStop = false;
            this.pictureTics.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureTics_Paint);
            this.pictureTics.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseDown);
            this.pictureTics.MouseEnter += new System.EventHandler(this.LegendScale_MouseEnter);
            this.pictureTics.MouseLeave += new System.EventHandler(this.LegendScale_MouseLeave);
            this.pictureTics.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseMove);
            this.pictureTics.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseUp);
            // 
            // LegendScale
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pictureDir);
            this.Controls.Add(this.buttonSetting);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelUnit);
            this.Controls.Add(this.labelMax);
            this.Controls.Add(this.labelMin);
            this.Controls.Add(this.pictureTics);
            this.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.Name = "LegendScale";
            this.Size = new System.Drawing.Size(400, 40);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseDown);
            this.MouseEnter += new System.EventHandler(this.LegendScale_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.LegendScale_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LegendScale_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.pictureDir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTics)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelUnit;
        private System.Windows.Forms.Label labelMax;
        private System.Windows.Forms.Label labelMin;
        private System.Windows.Forms.PictureBox pictureTics;
        private System.Windows.Forms.Button buttonSetting;
        private System.Windows.Forms.Button buttonClose;
        internal System.Windows.Forms.PictureBox pictureDir;
    }
}
