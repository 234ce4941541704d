/*
 * Floating legend panel that lists one color swatch and name per class, titled with the first
 * 物理量の設定 entry's 物理量 and 単位. The control, its list and its title share the same mouse handlers. A
 * drag anywhere moves the panel within its parent, and a drag in the bottom four pixels changes
 * its height between 55 and 280. The close and setting buttons forward to the owning
 * LegendControl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Eisei
{
	public class LegendClass : UserControl
	{
		private System.ComponentModel.IContainer components;
		private ListView listView1;
		private Label labelTitle;
		private Button buttonSetting;
		private Button buttonClose;
		private ImageList imageList1;

		private InfoPalette palette;
		private InfoEnhance enhance;
		private InfoFile file;
		private LegendControl parent;

		/// <summary>
		/// Drag state is set on mouse down and cleared on mouse up; the Org fields hold the offset
		/// between the cursor and the panel at the moment of the press.
		/// </summary>
		private bool moving = false, resizing = false;
		private int movingOrgX, movingOrgY, resizingOrgY;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.listView1 = new System.Windows.Forms.ListView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.labelTitle = new System.Windows.Forms.Label();
			this.buttonSetting = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.listView1.AutoArrange = false;
			this.listView1.BackColor = System.Drawing.SystemColors.Control;
			this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listView1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.listView1.LargeImageList = this.imageList1;
			this.listView1.Location = new System.Drawing.Point(1, 30);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(128, 142);
			this.listView1.TabIndex = 0;
			this.listView1.TabStop = false;
			this.listView1.TileSize = new System.Drawing.Size(108, 20);
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Tile;
			this.listView1.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView1_ItemSelectionChanged);
			this.listView1.MouseDown += new MouseEventHandler(Legend_MouseDown);
			this.listView1.MouseEnter += new EventHandler(Legend_MouseEnter);
			this.listView1.MouseLeave += new EventHandler(Legend_MouseLeave);
			this.listView1.MouseMove += new MouseEventHandler(Legend_MouseMove);
			this.listView1.MouseUp += new MouseEventHandler(Legend_MouseUp);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.labelTitle.Location = new System.Drawing.Point(3, 4);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(125, 20);
			this.labelTitle.TabIndex = 8;
			this.labelTitle.Text = "title";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelTitle.MouseDown += new MouseEventHandler(Legend_MouseDown );
			this.labelTitle.MouseEnter += new EventHandler(Legend_MouseEnter);
			this.labelTitle.MouseLeave += new EventHandler(Legend_MouseLeave);
			this.labelTitle.MouseMove += new MouseEventHandler(Legend_MouseMove);
			this.labelTitle.MouseUp += new MouseEventHandler(Legend_MouseUp);
			// 
			// buttonSetting
			// 
			this.buttonSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSetting.Cursor = System.Windows.Forms.Cursors.Default;
			this.buttonSetting.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonSetting.Location = new System.Drawing.Point(21, 1);
			this.buttonSetting.Name = "buttonSetting";
			this.buttonSetting.Size = new System.Drawing.Size(53, 23);
			this.buttonSetting.TabIndex = 1;
			this.buttonSetting.Text = "設定";
			this.buttonSetting.UseVisualStyleBackColor = true;
			this.buttonSetting.Visible = false;
			this.buttonSetting.Click += new System.EventHandler(this.buttonSetting_Click);
			this.buttonSetting.MouseEnter += new System.EventHandler(Legend_MouseEnter);
			this.buttonSetting.MouseLeave += new System.EventHandler(Legend_MouseLeave);
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.Cursor = System.Windows.Forms.Cursors.Default;
			this.buttonClose.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonClose.Location = new System.Drawing.Point(77, 1);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(53, 23);
			this.buttonClose.TabIndex = 2;
			this.buttonClose.Text = "閉じる";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Visible = false;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			this.buttonClose.MouseEnter += new System.EventHandler(Legend_MouseEnter);
			this.buttonClose.MouseLeave += new System.EventHandler(Legend_MouseLeave);
			// 
			// LegendClass
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add(this.buttonSetting);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.labelTitle);
			this.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.Name = "LegendClass";
			this.Size = new System.Drawing.Size(131, 176);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.LegendClass_Paint);
			this.MouseDown += new MouseEventHandler(Legend_MouseDown);
			this.MouseEnter += new EventHandler(Legend_MouseEnter);
			this.MouseLeave += new EventHandler(Legend_MouseLeave);
			this.MouseMove += new MouseEventHandler(Legend_MouseMove);
			this.MouseUp += new MouseEventHandler(Legend_MouseUp);
			this.ResumeLayout(false);
		}

		public LegendClass(LegendControl parent_, InfoPalette palette_, InfoEnhance enhance_, InfoFile file_)
		{
			InitializeComponent();
			
			parent = parent_;
			Reset(palette_, enhance_, file_);
		}

		/// <summary>
		/// Rebuilds the list and the images together, so item a uses image a; palette.Colors and
		/// ClassNames need at least ClassCount entries.
		/// </summary>
		public void Reset(InfoPalette palette_, InfoEnhance enhance_, InfoFile file_)
		{
			palette = palette_;
			enhance = enhance_;
			file = file_;

			imageList1.Images.Clear();
			listView1.Items.Clear();

			for (int a = 0; a < enhance.ClassCount; a++)
			{
				Bitmap bmp = new Bitmap(imageList1.ImageSize.Width, imageList1.ImageSize.Height);
				Graphics.FromImage(bmp).FillRectangle(new SolidBrush(palette.Colors[a]), 0, 0, imageList1.ImageSize.Width, imageList1.ImageSize.Height);
				Graphics.FromImage(bmp).DrawRectangle(Pens.Black, 0, 0, imageList1.ImageSize.Width - 1, imageList1.ImageSize.Height - 1);

				imageList1.Images.Add(bmp);
				listView1.Items.Add(enhance.ClassNames[a], a);
			}

			labelTitle.Text = file.物理量の設定[0].物理量;
			if (file.物理量の設定[0].単位 != "")
				labelTitle.Text += " (" + file.物理量の設定[0].単位 + ")";
		}

		private void Legend_MouseEnter(object sender, EventArgs e)
		{
		}

		private void Legend_MouseLeave(object sender, EventArgs e)
		{
			// Leave also fires when the pointer moves onto a child control, so the buttons hide
			// only when the cursor is really outside; focus then moves to the title.
			if (!ClientRectangle.Contains(PointToClient(System.Windows.Forms.Cursor.Position)))
			{
				buttonClose.Visible = buttonSetting.Visible = false;
				this.ActiveControl = labelTitle;
			}
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			parent.凡例の表示 = LegendControl.ShowType.表示しない;
		}

		private void buttonSetting_Click(object sender, EventArgs e)
		{
			parent.ShowPropertyDialog( 0 );
		}

		private void LegendClass_Paint(object sender, PaintEventArgs e)
		{
		}

		private void listView1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// Clears each selection at once, so the list only displays.
			e.Item.Selected = false;
		}

		private void Legend_MouseDown ( object sender, MouseEventArgs e )
		{
			if ( mouseIsInResizeArea ( e ) ) {
				resizing = true;
				// Stores e.Y minus Height so MouseMove can add the drag distance: Height 176
				// pressed at 174 gives -2, and dragging to 200 makes h 202.
				resizingOrgY = e.Y - Height ;
			}
			else {
				moving = true;
				// The screen cursor minus Location stays constant while dragging, so MouseMove
				// recovers the new Location from the cursor alone.
				movingOrgX = Cursor.Position.X - Location.X;
				movingOrgY = Cursor.Position.Y - Location.Y;
			}
		}

		private void Legend_MouseMove ( object sender, MouseEventArgs e )
		{
			if(moving) {
				// Clamped so the panel stays inside the parent's area.
				int x = Cursor.Position.X - movingOrgX;
				if ( x < 0 )
					x = 0;
				else if ( x > Parent.Width - Width )
					x = Parent.Width - Width;
				int y = Cursor.Position.Y - movingOrgY;
				if ( y < 0 )
					y = 0;
				else if ( y > Parent.Height - Height )
					y = Parent.Height - Height;
				Location = new Point ( x, y );
			} else if ( resizing ) {
				int h = e.Y - resizingOrgY;
				if ( h < 55 )
					h = 55;
				else if ( h > 280 )
					h = 280;
				Height = h;
			} else {
				// With no drag in progress, the cursor only shows whether a press here would
				// resize.
				if ( mouseIsInResizeArea ( e ) )
					Cursor = Cursors.SizeNS;
				else
					Cursor = Cursors.Default;
			}
		}

		private bool mouseIsInResizeArea ( MouseEventArgs e )
		{
			// The bottom four pixel rows: a Height of 176 accepts e.Y from 172 to 175.
			return Height - 4 <= e.Y && e.Y < Height;
		}

		private void Legend_MouseUp ( object sender, MouseEventArgs e )
		{
			moving = resizing = false;
		}

	}
}
