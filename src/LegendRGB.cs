/*
 * A draggable three-row legend control: each row pairs a colour swatch with a text label, and
 * Reset fills them from a channel count and a description array. Mouse handlers on the control and
 * on every child share the moving flag and offset fields. A press on any swatch or label starts a
 * drag, each move follows the cursor within the parent, and release ends it. Hovering shows the
 * setting and close buttons, which call back into the LegendControl given to the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Eisei
{
    public class LegendRGB : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        #region コンポーネント デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.buttonSetting = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.pictureBoxB = new System.Windows.Forms.PictureBox();
            this.pictureBoxG = new System.Windows.Forms.PictureBox();
            this.pictureBoxR = new System.Windows.Forms.PictureBox();
            this.labelR = new System.Windows.Forms.Label();
            this.labelG = new System.Windows.Forms.Label();
            this.labelB = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxR)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonSetting
            // 
            this.buttonSetting.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonSetting.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.buttonSetting.Location = new System.Drawing.Point(290, 1);
            this.buttonSetting.Name = "buttonSetting";
            this.buttonSetting.Size = new System.Drawing.Size(53, 23);
            this.buttonSetting.TabIndex = 2;
            this.buttonSetting.Text = "設定";
            this.buttonSetting.UseVisualStyleBackColor = true;
            this.buttonSetting.Visible = false;
            this.buttonSetting.Click += new System.EventHandler(this.buttonSetting_Click);
            this.buttonSetting.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
            this.buttonSetting.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
            // 
            // buttonClose
            // 
            this.buttonClose.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonClose.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.buttonClose.Location = new System.Drawing.Point(346, 1);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(53, 23);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "閉じる";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Visible = false;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            this.buttonClose.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
            this.buttonClose.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
            // 
            // pictureBoxB
            // 
            this.pictureBoxB.BackColor = System.Drawing.Color.Blue;
            this.pictureBoxB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxB.Location = new System.Drawing.Point(6, 1);
            this.pictureBoxB.Name = "pictureBoxB";
            this.pictureBoxB.Size = new System.Drawing.Size(20, 15);
            this.pictureBoxB.TabIndex = 4;
            this.pictureBoxB.TabStop = false;
            this.pictureBoxB.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
            this.pictureBoxB.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
            this.pictureBoxB.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
            this.pictureBoxB.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
            this.pictureBoxB.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
            // 
            // pictureBoxG
            // 
            this.pictureBoxG.BackColor = System.Drawing.Color.Lime;
            this.pictureBoxG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxG.Location = new System.Drawing.Point(6, 17);
            this.pictureBoxG.Name = "pictureBoxG";
            this.pictureBoxG.Size = new System.Drawing.Size(20, 15);
            this.pictureBoxG.TabIndex = 4;
            this.pictureBoxG.TabStop = false;
            this.pictureBoxG.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
            this.pictureBoxG.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
            this.pictureBoxG.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
            this.pictureBoxG.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
            this.pictureBoxG.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
            // 
            // pictureBoxR
            // 
            this.pictureBoxR.BackColor = System.Drawing.Color.Red;
            this.pictureBoxR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxR.Location = new System.Drawing.Point(6, 33);
            this.pictureBoxR.Name = "pictureBoxR";
            this.pictureBoxR.Size = new System.Drawing.Size(20, 15);
            this.pictureBoxR.TabIndex = 4;
            this.pictureBoxR.TabStop = false;
            this.pictureBoxR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
            this.pictureBoxR.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
            this.pictureBoxR.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
            this.pictureBoxR.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
            this.pictureBoxR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
            // 
            // labelR
            // 
            this.labelR.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.labelR.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelR.Location = new System.Drawing.Point(26, 33);
            this.labelR.Name = "labelR";
            this.labelR.Size = new System.Drawing.Size(350, 16);
            this.labelR.TabIndex = 5;
            this.labelR.Text = "min";
            this.labelR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
            this.labelR.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
            this.labelR.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
            this.labelR.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
            this.labelR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
            // 
            // labelG
            // 
            this.labelG.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.labelG.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelG.Location = new System.Drawing.Point(26, 17);
            this.labelG.Name = "labelG";
            this.labelG.Size = new System.Drawing.Size(350, 16);
            this.labelG.TabIndex = 5;
            this.labelG.Text = "min";
            this.labelG.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelG.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
            this.labelG.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
            this.labelG.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
            this.labelG.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
            this.labelG.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
            // 
            // labelB
            // 
            this.labelB.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.labelB.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelB.Location = new System.Drawing.Point(26, 1);
            this.labelB.Name = "labelB";
            this.labelB.Size = new System.Drawing.Size(350, 16);
            this.labelB.TabIndex = 5;
            this.labelB.Text = "min";
            this.labelB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelB.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseDown);
            this.labelB.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
            this.labelB.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
            this.labelB.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseMove);
            this.labelB.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Legend_MouseUp);
            // 
            // LegendRGB
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.buttonSetting);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelB);
            this.Controls.Add(this.labelG);
            this.Controls.Add(this.labelR);
            this.Controls.Add(this.pictureBoxR);
            this.Controls.Add(this.pictureBoxG);
            this.Controls.Add(this.pictureBoxB);
            this.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.Name = "LegendRGB";
            this.Size = new System.Drawing.Size(400, 50);
            this.MouseEnter += new System.EventHandler(this.Legend_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.Legend_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxR)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Button buttonSetting;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.PictureBox pictureBoxB;
        private System.Windows.Forms.PictureBox pictureBoxG;
        private System.Windows.Forms.PictureBox pictureBoxR;
        private System.Windows.Forms.Label labelR;
        private System.Windows.Forms.Label labelG;
        private System.Windows.Forms.Label labelB;

        private LegendControl parent;
        private bool moving;
        /// <summary>
        /// Cursor screen position minus Location, captured at press time, so that later moves keep
        /// the grab point under the cursor.
        /// </summary>
        private int movingOrgX, movingOrgY;

        /// <summary>
        /// InitializeComponent must run before Reset, because Reset writes to the child controls it
        /// creates.
        /// </summary>
        public LegendRGB(LegendControl parent_, int channel, string[]desc)
        {
            this.InitializeComponent();

            this.parent = parent_;

            this.Reset(channel, desc);
        }

        public void Reset(int channel, string []desc)
        {
            // Coloured swatches appear only when there are exactly 3 channels and at least 3
            // descriptions. Otherwise, for example with channel 1 and desc {"a"}, all swatches
            // turn white and only labelR becomes "a". Note that labelR sits in the bottom row.
            if (channel == 3 && 3 <= desc.Length)
            {
                this.pictureBoxB.BackColor = Color.Blue;
                this.pictureBoxG.BackColor = Color.Lime;
                this.pictureBoxR.BackColor = Color.Red;

                this.labelR.Text = desc[0];
                this.labelG.Text = desc[1];
                this.labelB.Text = desc[2];
            }
            else
            {
                this.pictureBoxR.BackColor =
                this.pictureBoxG.BackColor =
                this.pictureBoxB.BackColor = Color.White;

                if (1 <= channel && 1 <= desc.Length)
                {
                    this.labelR.Text = desc[0];
                }

                if (2 <= channel && 2 <= desc.Length)
                {
                    this.labelG.Text = desc[1];
                }

                if (3 <= channel && 3 <= desc.Length)
                {
                    this.labelB.Text = desc[2];
                }
            }
        }

        private void Legend_MouseEnter(object sender, EventArgs e)
        {
            this.buttonClose.Visible = this.buttonSetting.Visible = true;
        }

        private void Legend_MouseLeave(object sender, EventArgs e)
        {
            // Leave also fires when the cursor moves from the control onto a child button, so the
            // buttons are hidden only once the cursor is outside the whole client area.
            if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                this.buttonClose.Visible = this.buttonSetting.Visible = false;
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.parent.凡例の表示 = LegendControl.ShowType.表示しない;
        }

        private void buttonSetting_Click(object sender, EventArgs e)
        {
            this.parent.ShowPropertyDialog(0);
        }

        private void Legend_MouseDown(object sender, MouseEventArgs e)
        {
            this.moving = true;
            // Example: cursor at (500,300) with Location (100,50) gives an offset of (400,250). A
            // move to (520,310) then places the control at (120,60).
            this.movingOrgX = Cursor.Position.X - this.Location.X;
            this.movingOrgY = Cursor.Position.Y - this.Location.Y;
        }

        private void Legend_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.moving)
            {
                int X;
                int Y;

                X = Cursor.Position.X - this.movingOrgX;
                if (X < 0)
                {
                    X = 0;
                }
                else
                {
                    // Clamps the control so its right and bottom edges stay within the parent's
                    // size.
                    if (X > this.Parent.Width - this.Width)
                    {
                        X = this.Parent.Width - this.Width;
                    }
                }
                Y = Cursor.Position.Y - this.movingOrgY;
                if (Y < 0)
                {
                    Y = 0;
                }
                else
                {
                    if (Y > this.Parent.Height - this.Height)
                    {
                        Y = this.Parent.Height - this.Height;
                    }
                }
                this.Location = new Point(X, Y);
            }
        }

        private void Legend_MouseUp(object sender, MouseEventArgs e)
        {
            this.moving = false;
        }
    }
}
