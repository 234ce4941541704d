/*
 * Shows a borderless popup at a caller-given screen point for editing a short memo and a color,
 * then closes with a DialogResult the caller reads. The constructor sets the label, the OK text
 * and up to five optional menu entries, and picks the starting memo and color. An empty memo shows
 * grey placeholder text until the first key press clears it. OK copies the memo into Memo, and the
 * color picker updates Color, which the color button paints as a swatch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Eisei
{
	public class MarkDialog : Form
	{
		/// <summary>
		/// Written only by the OK click; Cancel or a menu choice leaves it as it was, null unless
		/// the caller set it.
		/// </summary>
		public string Memo;
		public Color Color;

		/// <summary>
		/// True while the box shows the placeholder, so OK returns "" rather than the placeholder.
		/// </summary>
		bool sampleTextFilled;

		IContainer components;
		Label labelData;
		TextBox textBoxMemo;
		Button buttonOthers;
		Button buttonOK;
		Button buttonCancel;
		Button buttonColor;
		ContextMenuStrip contextMenuOthers;
		ToolStripMenuItem toolStripMenuItemYes;
		ToolStripMenuItem toolStripMenuItemAbort;
		ToolStripMenuItem toolStripMenuItemRetry;
		ToolStripMenuItem toolStripMenuItemIgnore;
		ToolStripMenuItem toolStripMenuItemNo;

		string sampleText = "メモを入力";
		Color sampleColor = Color.LightPink;

		public MarkDialog
			(
			Point screenLocation,
			string labelText,
			string initMemo,
			Color initColor,
			string buttonTextOK,
			string buttonTextYes = null,
			string buttonTextAbort = null,
			string buttonTextRetry = null,
			string buttonTextIgnore = null,
			string buttonTextNo = null
			)
		{
			InitializeComponent();

			Location = screenLocation;
			labelData.Text = labelText;
			buttonOK.Text = buttonTextOK;
			if (buttonTextYes != null)
			{
				toolStripMenuItemYes.Text = buttonTextYes;
				toolStripMenuItemYes.Visible = true;
			}
			else
			{
				// Only the Yes text decides whether the others button shows, and the other menu
				// items can be reached only through that button.
				buttonOthers.Visible = false;
			}
			if (buttonTextAbort != null)
			{
				toolStripMenuItemAbort.Text = buttonTextAbort;
				toolStripMenuItemAbort.Visible = true;
			}
			if (buttonTextRetry != null)
			{
				toolStripMenuItemRetry.Text = buttonTextRetry;
				toolStripMenuItemRetry.Visible = true;
			}
			if (buttonTextIgnore != null)
			{
				toolStripMenuItemIgnore.Text = buttonTextIgnore;
				toolStripMenuItemIgnore.Visible = true;
			}
			if (buttonTextNo != null)
			{
				toolStripMenuItemNo.Text = buttonTextNo;
				toolStripMenuItemNo.Visible = true;
			}

			//メモ欄の初期化
			if (initMemo == null || initMemo == "")	//サンプルテキストを表示
			{
				// Attached only for the placeholder case; any key, even Shift or an arrow, clears
				// the text once.
				textBoxMemo.KeyDown += textBoxMemo_KeyDown;
				textBoxMemo.ForeColor = SystemColors.GrayText;
				textBoxMemo.Text = sampleText;
				sampleTextFilled = true;
			}
			else
			{
				textBoxMemo.ForeColor = SystemColors.WindowText;
				textBoxMemo.Text = initMemo;
				sampleTextFilled = false;
			}

			//色の初期化
			if (initColor == Color.Empty)	//サンプルカラー
			{
				// Only Color.Empty selects the default; any other initColor, transparent included,
				// is kept.
				Color = sampleColor;
			}
			else
			{
				Color = initColor;
			}
		}

		//終了ボタンの有効無効を切り替える
		public void ChangeButtonEnable(bool yes, bool abort = true, bool retry = true, bool no = true)
		{
			// The Ignore item has no parameter here and keeps its current Enabled state.
			toolStripMenuItemYes.Enabled = yes;
			toolStripMenuItemAbort.Enabled = abort;
			toolStripMenuItemRetry.Enabled = retry;
			toolStripMenuItemNo.Enabled = no;
		}

		void textBoxMemo_KeyDown(object sender, KeyEventArgs e)
		{
			//サンプルテキストデータを削除する
			textBoxMemo.ForeColor = SystemColors.WindowText;
			textBoxMemo.Text = "";
			sampleTextFilled = false;

			// Detaching keeps later key presses from wiping what the user typed.
			textBoxMemo.KeyDown -= textBoxMemo_KeyDown;
		}

		void MarkDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
		}

		void buttonColor_Paint(object sender, PaintEventArgs e)
		{
			Button b = (Button)sender;
			using (Brush brush = new SolidBrush(Color))
			{
				// For the 94x22 button the swatch spans x 66 to 86 and y 4 to 18: 20 px wide, 8 px
				// from the right, inset 4 px top and bottom.
				e.Graphics.FillRectangle(brush, b.ClientRectangle.Right - 20 - 8, b.ClientRectangle.Y + 4, 20, b.ClientRectangle.Height - 8);
			}
		}

		void buttonColor_Click(object sender, EventArgs e)
		{
			ColorDialog dialog = new ColorDialog();
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				Color = dialog.Color;
				// Repaints the form and its children so the swatch shows the new Color.
				Refresh();
			}
			dialog.Dispose();
		}

		void buttonOthers_Click(object sender, EventArgs e)
		{
			// The form has no border, so its Location plus the button offsets gives screen
			// coordinates: the menu opens at Location + (196, 42), beside the button.
			contextMenuOthers.Show(Location.X + buttonOthers.Right, Location.Y + buttonOthers.Location.Y);
		}

		void buttonOK_Click(object sender, EventArgs e)
		{
			// buttonOK carries DialogResult.OK, so the form closes after this handler with Memo
			// already set.
			Memo = (sampleTextFilled ? "" : textBoxMemo.Text);
		}

		void toolStripMenuItemYes_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Yes;
			Close();
		}
		void toolStripMenuItemAbort_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Abort;
			Close();
		}
		void toolStripMenuItemRetry_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Retry;
			Close();
		}
		void toolStripMenuItemIgnore_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Ignore;
			Close();
		}
		void toolStripMenuItemNo_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.No;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			components = new Container();
			labelData = new Label();
			textBoxMemo = new TextBox();
			buttonOthers = new Button();
			buttonOK = new Button();
			buttonCancel = new Button();
			buttonColor = new Button();
			contextMenuOthers = new ContextMenuStrip(components);
			toolStripMenuItemYes = new ToolStripMenuItem();
			toolStripMenuItemAbort = new ToolStripMenuItem();
			toolStripMenuItemRetry = new ToolStripMenuItem();
			toolStripMenuItemIgnore = new ToolStripMenuItem();
			toolStripMenuItemNo = new ToolStripMenuItem();
			contextMenuOthers.SuspendLayout();
			SuspendLayout();

			//labelData
			labelData.BackColor = SystemColors.ControlDark;
			labelData.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			labelData.Location = new Point(0, 0);
			labelData.Margin = new Padding(0);
			labelData.Name = "labelData";
			labelData.Size = new Size(200, 14);
			labelData.TabIndex = 0;
			labelData.TextAlign = ContentAlignment.MiddleCenter;

			//textBoxMemo
			textBoxMemo.BorderStyle = BorderStyle.FixedSingle;
			textBoxMemo.Font = new Font("MS UI Gothic", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			textBoxMemo.Location = new Point(4, 16);
			textBoxMemo.Margin = new Padding(0);
			textBoxMemo.MaxLength = 50;
			textBoxMemo.Name = "textBoxMemo";
			textBoxMemo.Size = new Size(192, 20);
			textBoxMemo.TabIndex = 0;

			//buttonOthers
			buttonOthers.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			buttonOthers.Font = new Font("MS UI Gothic", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			buttonOthers.Image = Properties.Resources.buttonRight;
			buttonOthers.ImageAlign = ContentAlignment.MiddleRight;
			buttonOthers.Location = new Point(112, 42);
			buttonOthers.Name = "buttonOthers";
			buttonOthers.Size = new Size(84, 22);
			buttonOthers.TabIndex = 2;
			buttonOthers.Text = "その他";
			buttonOthers.UseVisualStyleBackColor = true;
			buttonOthers.Click += buttonOthers_Click;

			//buttonOK
			buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Font = new Font("MS UI Gothic", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			buttonOK.Location = new Point(4, 66);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new Size(104, 22);
			buttonOK.TabIndex = 3;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += buttonOK_Click;

			//buttonCancel
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Font = new Font("MS UI Gothic", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			buttonCancel.Location = new Point(112, 66);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(84, 22);
			buttonCancel.TabIndex = 4;
			buttonCancel.Text = "キャンセル";
			buttonCancel.UseVisualStyleBackColor = true;

			//buttonColor
			buttonColor.FlatAppearance.BorderColor = SystemColors.ControlDark;
			buttonColor.FlatStyle = FlatStyle.Flat;
			buttonColor.Font = new Font("MS UI Gothic", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			buttonColor.Location = new Point(4, 38);
			buttonColor.Name = "buttonColor";
			buttonColor.Size = new Size(94, 22);
			buttonColor.TabIndex = 1;
			buttonColor.Text = "色の変更";
			buttonColor.TextAlign = ContentAlignment.MiddleLeft;
			buttonColor.UseVisualStyleBackColor = true;
			buttonColor.Click += buttonColor_Click;
			buttonColor.Paint += buttonColor_Paint;

			//contextMenuOthers
			contextMenuOthers.Items.AddRange(new ToolStripItem[] {
				toolStripMenuItemYes,
				toolStripMenuItemAbort,
				toolStripMenuItemRetry,
				toolStripMenuItemIgnore,
				toolStripMenuItemNo});
			contextMenuOthers.Name = "contextMenuOthers";
			contextMenuOthers.ShowImageMargin = false;
			contextMenuOthers.Size = new Size(44, 114);

			//toolStripMenuItemYes
			toolStripMenuItemYes.Name = "toolStripMenuItemYes";
			toolStripMenuItemYes.Size = new Size(43, 22);
			toolStripMenuItemYes.Visible = false;
			toolStripMenuItemYes.Click += toolStripMenuItemYes_Click;

			//toolStripMenuItemAbort
			toolStripMenuItemAbort.Name = "toolStripMenuItemAbort";
			toolStripMenuItemAbort.Size = new Size(43, 22);
			toolStripMenuItemAbort.Visible = false;
			toolStripMenuItemAbort.Click += toolStripMenuItemAbort_Click;

			//toolStripMenuItemRetry
			toolStripMenuItemRetry.Name = "toolStripMenuItemRetry";
			toolStripMenuItemRetry.Size = new Size(43, 22);
			toolStripMenuItemRetry.Visible = false;
			toolStripMenuItemRetry.Click += toolStripMenuItemRetry_Click;

			//toolStripMenuItemIgnore
			toolStripMenuItemIgnore.Name = "toolStripMenuItemIgnore";
			toolStripMenuItemIgnore.Size = new Size(43, 22);
			toolStripMenuItemIgnore.Visible = false;
			toolStripMenuItemIgnore.Click += toolStripMenuItemIgnore_Click;

			//toolStripMenuItemNo
			toolStripMenuItemNo.Name = "toolStripMenuItemNo";
			toolStripMenuItemNo.Size = new Size(43, 22);
			toolStripMenuItemNo.Visible = false;
			toolStripMenuItemNo.Click += toolStripMenuItemNo_Click;

			//MarkDialog
			AcceptButton = buttonOK;
			AutoScaleMode = AutoScaleMode.None;
			CancelButton = buttonCancel;
			ClientSize = new Size(200, 90);
			Controls.Add(buttonOK);
			Controls.Add(buttonOthers);
			Controls.Add(buttonColor);
			Controls.Add(buttonCancel);
			Controls.Add(textBoxMemo);
			Controls.Add(labelData);
			FormBorderStyle = FormBorderStyle.None;
			Name = "MarkDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = "MarkDialog";
			FormClosed += MarkDialog_FormClosed;
			contextMenuOthers.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
