namespace Eisei {
	partial class IForm {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IForm));
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.panel = new System.Windows.Forms.Panel();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.toolTipInImage = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// hScrollBar
			// 
			this.hScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.hScrollBar.Cursor = System.Windows.Forms.Cursors.Default;
			this.hScrollBar.Location = new System.Drawing.Point(0, 558);
			this.hScrollBar.Margin = new System.Windows.Forms.Padding(0, 0, 18, 0);
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.Size = new System.Drawing.Size(776, 18);
			this.hScrollBar.SmallChange = 8;
			this.hScrollBar.TabIndex = 0;
			this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
			this.hScrollBar.MouseCaptureChanged += new System.EventHandler(this.hScrollBar_MouseCaptureChanged);
			// 
			// vScrollBar
			// 
			this.vScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
			this.vScrollBar.Cursor = System.Windows.Forms.Cursors.Default;
			this.vScrollBar.Location = new System.Drawing.Point(776, 0);
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.Size = new System.Drawing.Size(18, 558);
			this.vScrollBar.SmallChange = 8;
			this.vScrollBar.TabIndex = 1;
			this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
			this.vScrollBar.MouseCaptureChanged += new System.EventHandler(this.vScrollBar_MouseCaptureChanged);
			// 
			// panel
			// 
			this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.panel.Cursor = System.Windows.Forms.Cursors.Cross;
			this.panel.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.panel.Location = new System.Drawing.Point(0, 0);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(776, 558);
			this.panel.TabIndex = 2;
			this.panel.Click += new System.EventHandler(this.panel_Click);
			this.panel.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Paint);
			this.panel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel_MouseClick);
			this.panel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDoubleClick);
			this.panel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
			this.panel.MouseEnter += new System.EventHandler(this.panel_MouseEnter);
			this.panel.MouseLeave += new System.EventHandler(this.panel_MouseLeave);
			this.panel.MouseHover += new System.EventHandler(this.panel_MouseHover);
			this.panel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_MouseMove);
			this.panel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_MouseUp);
			this.panel.Resize += new System.EventHandler(this.panel_Resize);
			// 
			// timer
			// 
			this.timer.Interval = 200;
			// 
			// IForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(794, 576);
			this.Controls.Add(this.panel);
			this.Controls.Add(this.vScrollBar);
			this.Controls.Add(this.hScrollBar);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "ImageForm";
			this.Activated += new System.EventHandler(this.ImageForm_Activated);
			this.Deactivate += new System.EventHandler(this.IForm_Deactivate);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ImageForm_FormClosed);
			this.Load += new System.EventHandler(this.ImageForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ImageForm_KeyDown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.IForm_KeyUp);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.HScrollBar hScrollBar;
		private System.Windows.Forms.VScrollBar vScrollBar;
		internal System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.ToolTip toolTipInImage;
	}
}
