/*
 * Holds three slots, 0 for red, 1 for green and 2 for blue, each with a file name and a zero-based
 * channel. File and channel buttons ask through SelectImageFile.SingleChannelForOpen, and setFile
 * writes the answer both to the arrays and to that slot's controls. updateButtons then enables a
 * slot's channel button only once the slot has a file, and OK only when all three do. The caller
 * reads the public properties after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// 色合成して画像を開くダイアログ。
	/// 赤・緑・青それぞれに、ファイルとチャンネルを選ぶ。
	/// </summary>
	public class CompositDialog : Form
	{
		/// <summary>赤に割り当てるファイル</summary>
		public string FileNameR { get { return fileNames[0]; } }
		/// <summary>緑に割り当てるファイル</summary>
		public string FileNameG { get { return fileNames[1]; } }
		/// <summary>青に割り当てるファイル（位置の基準にもなる）</summary>
		public string FileNameB { get { return fileNames[2]; } }
		/// <summary>赤に割り当てるチャンネル(0から)</summary>
		public int ChannelR { get { return channels[0]; } }
		/// <summary>緑に割り当てるチャンネル(0から)</summary>
		public int ChannelG { get { return channels[1]; } }
		/// <summary>青に割り当てるチャンネル(0から)</summary>
		public int ChannelB { get { return channels[2]; } }

		#region 非公開
		/// <summary>
		/// Index 0, 1 and 2 are red, green and blue.
		/// </summary>
		private string[] fileNames = new string[3];
		/// <summary>
		/// Zero-based; the label shows the value plus one.
		/// </summary>
		private int[] channels = new int[3];
		/// <summary>
		/// Filled in the constructor in the same red, green and blue order as fileNames, and
		/// setFile relies on that order.
		/// </summary>
		private TextBox[] textBoxFiles;
		private Label[] labelChannels;

		private System.ComponentModel.IContainer components = null;
		private Label labelExplanation;
		private Panel panelR;
		private Label labelR;
		private TextBox textBoxFileR;
		private Label labelChannelR;
		private Button buttonFileR;
		private Button buttonChannelR;
		private Panel panelG;
		private Label labelG;
		private TextBox textBoxFileG;
		private Label labelChannelG;
		private Button buttonFileG;
		private Button buttonChannelG;
		private Panel panelB;
		private Label labelB;
		private TextBox textBoxFileB;
		private Label labelChannelB;
		private Button buttonFileB;
		private Button buttonChannelB;
		private Button buttonOK;
		private Button buttonCxl;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="fileNames">最初に入れておく赤・緑・青のファイル(null:なし)。チャンネルは1つ目</param>
		public CompositDialog(string[] fileNames)
		{
			InitializeComponent();
			// These arrays must be built after InitializeComponent, because the controls do not
			// exist before it.
			textBoxFiles = new TextBox[] { textBoxFileR, textBoxFileG, textBoxFileB };
			labelChannels = new Label[] { labelChannelR, labelChannelG, labelChannelB };
			if (fileNames != null)
			{
				// Entries after the third are ignored; a shorter array leaves the remaining slots
				// null.
				for (int i = 0; i < 3 && i < fileNames.Length; i++) setFile(i, fileNames[i], 0);
			}
			// Needed after the preset files, so OK is already enabled when all three are given.
			updateButtons();
		}

		/// <summary>
		/// デザイナによって使われています。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) { components.Dispose(); }
			base.Dispose(disposing);
		}

		/// <summary>
		/// setFile does not refresh the buttons, so callers that can change whether a slot is
		/// filled must call updateButtons.
		/// </summary>
		private void setFile(int i, string fileName, int channel)
		{
			fileNames[i] = fileName;
			channels[i] = channel;
			textBoxFiles[i].Text = fileName;
			// The text box shows the end of a long path, where the file name is.
			textBoxFiles[i].SelectionStart = fileName.Length;
			// For example, channel 0 is shown as チャンネル1.
			labelChannels[i].Text = "チャンネル" + (channel + 1);
		}

		private void updateButtons()
		{
			// selectChannel reads fileNames[i], so a slot's channel button stays off until it has
			// a file.
			buttonChannelR.Enabled = fileNames[0] != null;
			buttonChannelG.Enabled = fileNames[1] != null;
			buttonChannelB.Enabled = fileNames[2] != null;
			buttonOK.Enabled = fileNames[0] != null && fileNames[1] != null && fileNames[2] != null;
		}

		/// <summary>
		/// Asks for a file (and its subdataset), then for the channel when it has several.
		/// </summary>
		private void selectFile(int i)
		{
			string fileName;
			int channel;
			// When this returns false, the slot keeps its earlier file and channel.
			if (!SelectImageFile.SingleChannelForOpen(out fileName, out channel)) return;
			setFile(i, fileName, channel);
			updateButtons();
		}

		/// <summary>
		/// Asks again for the channel of the file already chosen, e.g. a dropped file.
		/// </summary>
		private void selectChannel(int i)
		{
			int channel;
			if (!SelectImageFile.SingleChannelForOpen(fileNames[i], out channel)) return;
			// The file stays the same, so which buttons are enabled cannot change and
			// updateButtons is not called.
			setFile(i, fileNames[i], channel);
		}

		/// <summary>
		/// Each handler passes its slot index: 0 for R, 1 for G, 2 for B.
		/// </summary>
		private void buttonFileR_Click(object sender, EventArgs e) { selectFile(0); }
		private void buttonFileG_Click(object sender, EventArgs e) { selectFile(1); }
		private void buttonFileB_Click(object sender, EventArgs e) { selectFile(2); }
		private void buttonChannelR_Click(object sender, EventArgs e) { selectChannel(0); }
		private void buttonChannelG_Click(object sender, EventArgs e) { selectChannel(1); }
		private void buttonChannelB_Click(object sender, EventArgs e) { selectChannel(2); }

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.labelExplanation = new System.Windows.Forms.Label();
			this.panelR = new System.Windows.Forms.Panel();
			this.labelR = new System.Windows.Forms.Label();
			this.textBoxFileR = new System.Windows.Forms.TextBox();
			this.labelChannelR = new System.Windows.Forms.Label();
			this.buttonFileR = new System.Windows.Forms.Button();
			this.buttonChannelR = new System.Windows.Forms.Button();
			this.panelG = new System.Windows.Forms.Panel();
			this.labelG = new System.Windows.Forms.Label();
			this.textBoxFileG = new System.Windows.Forms.TextBox();
			this.labelChannelG = new System.Windows.Forms.Label();
			this.buttonFileG = new System.Windows.Forms.Button();
			this.buttonChannelG = new System.Windows.Forms.Button();
			this.panelB = new System.Windows.Forms.Panel();
			this.labelB = new System.Windows.Forms.Label();
			this.textBoxFileB = new System.Windows.Forms.TextBox();
			this.labelChannelB = new System.Windows.Forms.Label();
			this.buttonFileB = new System.Windows.Forms.Button();
			this.buttonChannelB = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCxl = new System.Windows.Forms.Button();
			this.panelR.SuspendLayout();
			this.panelG.SuspendLayout();
			this.panelB.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelExplanation
			// 
			this.labelExplanation.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelExplanation.Location = new System.Drawing.Point(12, 9);
			this.labelExplanation.Name = "labelExplanation";
			this.labelExplanation.Size = new System.Drawing.Size(570, 36);
			this.labelExplanation.TabIndex = 0;
			this.labelExplanation.Text = "赤(R)・緑(G)・青(B)に割り当てるファイルとチャンネルを選んでください。\r\n画像の位置とサイズは、青(B)のファイルに合わせます。";
			// 
			// panelR
			// 
			this.panelR.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
			this.panelR.Controls.Add(this.labelR);
			this.panelR.Controls.Add(this.textBoxFileR);
			this.panelR.Controls.Add(this.buttonFileR);
			this.panelR.Controls.Add(this.labelChannelR);
			this.panelR.Controls.Add(this.buttonChannelR);
			this.panelR.Location = new System.Drawing.Point(12, 50);
			this.panelR.Name = "panelR";
			this.panelR.Size = new System.Drawing.Size(570, 42);
			this.panelR.TabIndex = 1;
			// 
			// labelR
			// 
			this.labelR.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelR.ForeColor = System.Drawing.Color.Red;
			this.labelR.Location = new System.Drawing.Point(6, 6);
			this.labelR.Name = "labelR";
			this.labelR.Size = new System.Drawing.Size(30, 29);
			this.labelR.TabIndex = 0;
			this.labelR.Text = "R";
			this.labelR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxFileR
			// 
			this.textBoxFileR.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxFileR.Location = new System.Drawing.Point(40, 11);
			this.textBoxFileR.Name = "textBoxFileR";
			this.textBoxFileR.ReadOnly = true;
			this.textBoxFileR.Size = new System.Drawing.Size(250, 20);
			this.textBoxFileR.TabIndex = 1;
			this.textBoxFileR.TabStop = false;
			// 
			// buttonFileR
			// 
			this.buttonFileR.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonFileR.Location = new System.Drawing.Point(296, 8);
			this.buttonFileR.Name = "buttonFileR";
			this.buttonFileR.Size = new System.Drawing.Size(90, 25);
			this.buttonFileR.TabIndex = 2;
			this.buttonFileR.Text = "ファイル...";
			this.buttonFileR.UseVisualStyleBackColor = true;
			this.buttonFileR.Click += new System.EventHandler(this.buttonFileR_Click);
			// 
			// labelChannelR
			// 
			this.labelChannelR.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelChannelR.Location = new System.Drawing.Point(390, 8);
			this.labelChannelR.Name = "labelChannelR";
			this.labelChannelR.Size = new System.Drawing.Size(80, 25);
			this.labelChannelR.TabIndex = 3;
			this.labelChannelR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonChannelR
			// 
			this.buttonChannelR.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonChannelR.Location = new System.Drawing.Point(474, 8);
			this.buttonChannelR.Name = "buttonChannelR";
			this.buttonChannelR.Size = new System.Drawing.Size(90, 25);
			this.buttonChannelR.TabIndex = 4;
			this.buttonChannelR.Text = "チャンネル...";
			this.buttonChannelR.UseVisualStyleBackColor = true;
			this.buttonChannelR.Click += new System.EventHandler(this.buttonChannelR_Click);
			// 
			// panelG
			// 
			this.panelG.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.panelG.Controls.Add(this.labelG);
			this.panelG.Controls.Add(this.textBoxFileG);
			this.panelG.Controls.Add(this.buttonFileG);
			this.panelG.Controls.Add(this.labelChannelG);
			this.panelG.Controls.Add(this.buttonChannelG);
			this.panelG.Location = new System.Drawing.Point(12, 98);
			this.panelG.Name = "panelG";
			this.panelG.Size = new System.Drawing.Size(570, 42);
			this.panelG.TabIndex = 2;
			// 
			// labelG
			// 
			this.labelG.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelG.ForeColor = System.Drawing.Color.Green;
			this.labelG.Location = new System.Drawing.Point(6, 6);
			this.labelG.Name = "labelG";
			this.labelG.Size = new System.Drawing.Size(30, 29);
			this.labelG.TabIndex = 0;
			this.labelG.Text = "G";
			this.labelG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxFileG
			// 
			this.textBoxFileG.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxFileG.Location = new System.Drawing.Point(40, 11);
			this.textBoxFileG.Name = "textBoxFileG";
			this.textBoxFileG.ReadOnly = true;
			this.textBoxFileG.Size = new System.Drawing.Size(250, 20);
			this.textBoxFileG.TabIndex = 1;
			this.textBoxFileG.TabStop = false;
			// 
			// buttonFileG
			// 
			this.buttonFileG.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonFileG.Location = new System.Drawing.Point(296, 8);
			this.buttonFileG.Name = "buttonFileG";
			this.buttonFileG.Size = new System.Drawing.Size(90, 25);
			this.buttonFileG.TabIndex = 2;
			this.buttonFileG.Text = "ファイル...";
			this.buttonFileG.UseVisualStyleBackColor = true;
			this.buttonFileG.Click += new System.EventHandler(this.buttonFileG_Click);
			// 
			// labelChannelG
			// 
			this.labelChannelG.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelChannelG.Location = new System.Drawing.Point(390, 8);
			this.labelChannelG.Name = "labelChannelG";
			this.labelChannelG.Size = new System.Drawing.Size(80, 25);
			this.labelChannelG.TabIndex = 3;
			this.labelChannelG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonChannelG
			// 
			this.buttonChannelG.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonChannelG.Location = new System.Drawing.Point(474, 8);
			this.buttonChannelG.Name = "buttonChannelG";
			this.buttonChannelG.Size = new System.Drawing.Size(90, 25);
			this.buttonChannelG.TabIndex = 4;
			this.buttonChannelG.Text = "チャンネル...";
			this.buttonChannelG.UseVisualStyleBackColor = true;
			this.buttonChannelG.Click += new System.EventHandler(this.buttonChannelG_Click);
			// 
			// panelB
			// 
			this.panelB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.panelB.Controls.Add(this.labelB);
			this.panelB.Controls.Add(this.textBoxFileB);
			this.panelB.Controls.Add(this.buttonFileB);
			this.panelB.Controls.Add(this.labelChannelB);
			this.panelB.Controls.Add(this.buttonChannelB);
			this.panelB.Location = new System.Drawing.Point(12, 146);
			this.panelB.Name = "panelB";
			this.panelB.Size = new System.Drawing.Size(570, 42);
			this.panelB.TabIndex = 3;
			// 
			// labelB
			// 
			this.labelB.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelB.ForeColor = System.Drawing.Color.Blue;
			this.labelB.Location = new System.Drawing.Point(6, 6);
			this.labelB.Name = "labelB";
			this.labelB.Size = new System.Drawing.Size(30, 29);
			this.labelB.TabIndex = 0;
			this.labelB.Text = "B";
			this.labelB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxFileB
			// 
			this.textBoxFileB.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxFileB.Location = new System.Drawing.Point(40, 11);
			this.textBoxFileB.Name = "textBoxFileB";
			this.textBoxFileB.ReadOnly = true;
			this.textBoxFileB.Size = new System.Drawing.Size(250, 20);
			this.textBoxFileB.TabIndex = 1;
			this.textBoxFileB.TabStop = false;
			// 
			// buttonFileB
			// 
			this.buttonFileB.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonFileB.Location = new System.Drawing.Point(296, 8);
			this.buttonFileB.Name = "buttonFileB";
			this.buttonFileB.Size = new System.Drawing.Size(90, 25);
			this.buttonFileB.TabIndex = 2;
			this.buttonFileB.Text = "ファイル...";
			this.buttonFileB.UseVisualStyleBackColor = true;
			this.buttonFileB.Click += new System.EventHandler(this.buttonFileB_Click);
			// 
			// labelChannelB
			// 
			this.labelChannelB.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelChannelB.Location = new System.Drawing.Point(390, 8);
			this.labelChannelB.Name = "labelChannelB";
			this.labelChannelB.Size = new System.Drawing.Size(80, 25);
			this.labelChannelB.TabIndex = 3;
			this.labelChannelB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonChannelB
			// 
			this.buttonChannelB.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonChannelB.Location = new System.Drawing.Point(474, 8);
			this.buttonChannelB.Name = "buttonChannelB";
			this.buttonChannelB.Size = new System.Drawing.Size(90, 25);
			this.buttonChannelB.TabIndex = 4;
			this.buttonChannelB.Text = "チャンネル...";
			this.buttonChannelB.UseVisualStyleBackColor = true;
			this.buttonChannelB.Click += new System.EventHandler(this.buttonChannelB_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Enabled = false;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(356, 200);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(110, 30);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonCxl
			// 
			this.buttonCxl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(472, 200);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(110, 30);
			this.buttonCxl.TabIndex = 5;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// 
			// CompositDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCxl;
			this.ClientSize = new System.Drawing.Size(594, 242);
			this.Controls.Add(this.labelExplanation);
			this.Controls.Add(this.panelR);
			this.Controls.Add(this.panelG);
			this.Controls.Add(this.panelB);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCxl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CompositDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "色合成して画像を開く";
			this.panelR.ResumeLayout(false);
			this.panelR.PerformLayout();
			this.panelG.ResumeLayout(false);
			this.panelG.PerformLayout();
			this.panelB.ResumeLayout(false);
			this.panelB.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
