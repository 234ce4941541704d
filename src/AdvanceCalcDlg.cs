/*
 * Collects a formula over a, b and c, an image for each letter, and the output type, value range,
 * window size and conversion choice. OK stays disabled until an image for a is chosen. The OK
 * handler then compiles the formula and checks the b and c images and the range. Only when every
 * check passes does it copy the settings into the public fields and set DialogResult, so the
 * caller should read the fields only after an OK result. Cancel closes the dialog through the
 * button's DialogResult and leaves every field at its default.
 */
namespace Eisei {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using OSGeo.GDAL;

	/// <summary>
	/// Dialog for a formula in a, b and c over image channels (items). On OK the formula is
	/// compiled; the caller reads the public fields after an OK result. B and C are -1 when the
	/// formula does not use b or c.
	/// </summary>
	public class AdvanceCalcDlg : Form {
		/// <summary>
		/// These are indexes into the itemNames array given to the constructor, and each stays -1
		/// until OK succeeds.
		/// </summary>
		public int AIndex = -1;
		public int BIndex = -1;
		public int CIndex = -1;
		/// <summary>
		/// Parsed from the window size list, which holds the odd sizes 1 to 11.
		/// </summary>
		public int WindowSize = 1;
		public System.Type FormulaType;
		/// <summary>
		/// This default matches index 1 of the type list, which the constructor selects.
		/// </summary>
		public DataType OutputDataType = DataType.GDT_UInt16;
		public float OutputMin;
		public float OutputMax;
		public bool CalculationQuant = true;
		/// <summary>
		/// Must stay in the same order as the items of comboBoxDataType: 0 is 8-bit to GDT_Byte, 1
		/// is 16-bit to GDT_UInt16, 2 is signed 16-bit to GDT_Int16.
		/// </summary>
		private static readonly DataType[] dataTypes = new DataType[] { DataType.GDT_Byte, DataType.GDT_UInt16, DataType.GDT_Int16 };
		private Button buttonCxl;
		private Button buttonOK;
		private Panel panelFormula;
		private TextBox textBoxFormula;
		private Label label3;
		private Label labelUsage;
		private Panel panelA;
		private ComboBox comboBoxA;
		private Label label1;
		private Panel panelB;
		private ComboBox comboBoxB;
		private Label label2;
		private Panel panelC;
		private ComboBox comboBoxC;
		private Label label6;
		private Panel panel2;
		private Label labelDataType;
		private ComboBox comboBoxDataType;
		private Label label4;
		private TextBox textBoxOutputMin;
		private Label label5;
		private TextBox textBoxOutputMax;
		private Label labelWindowSize;
		private ComboBox comboBoxWindowSize;
		private CheckBox checkBoxQuant;
		private Label labelExplanation;

		public AdvanceCalcDlg(string titleText, string explanationText, string[] itemNames) {
			this.InitializeComponent();
			this.Text = titleText;
			this.labelExplanation.Text = explanationText;
			this.comboBoxA.Items.AddRange(itemNames);
			this.comboBoxB.Items.AddRange(itemNames);
			this.comboBoxC.Items.AddRange(itemNames);
			// Index 1 picks 16-bit and index 0 picks window size 1, so both lists always have a
			// selection for the OK handler.
			this.comboBoxDataType.SelectedIndex = 1;
			this.comboBoxWindowSize.SelectedIndex = 0;
		}

		/// <summary>
		/// OK is enabled once A is chosen: the A image gives the size and position of the output.
		/// </summary>
		private void comboBoxA_SelectedIndexChanged(object sender, EventArgs e) {
			// SelectedIndex is -1 while nothing is chosen.
			this.buttonOK.Enabled = this.comboBoxA.SelectedIndex >= 0;
		}

		/// <summary>
		/// Compiles the formula and reads the settings. A mistake in the formula, a missing image
		/// for b or c, or a bad value range is reported and the dialog stays open.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e) {
			bool[] used;
			try {
				// Any parse or compile error is shown as a warning and the dialog stays open;
				// used[1] and used[2] tell whether b and c appear.
				Numeric.ParseAndCompileFormula(this.textBoxFormula.Text, out this.FormulaType, out used);
			} catch (Exception ex) {
				MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The b or c image is required only if the formula uses that letter.
			if ((used[1] && this.comboBoxB.SelectedIndex < 0) || (used[2] && this.comboBoxC.SelectedIndex < 0)) {
				MessageBox.Show("式で使っている b, c の画像を選んでください。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			float min, max;
			// Equal bounds are rejected as well, e.g. 1 to 1; the defaults -1 to 1 pass.
			if (!float.TryParse(this.textBoxOutputMin.Text, out min) || !float.TryParse(this.textBoxOutputMax.Text, out max) || min >= max) {
				MessageBox.Show("値の範囲が正しくありません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			this.AIndex = this.comboBoxA.SelectedIndex;
			// A b or c selection is dropped as -1 when the formula does not use it.
			this.BIndex = used[1] ? this.comboBoxB.SelectedIndex : -1;
			this.CIndex = used[2] ? this.comboBoxC.SelectedIndex : -1;
			this.OutputMin = min;
			this.OutputMax = max;
			this.OutputDataType = dataTypes[this.comboBoxDataType.SelectedIndex];
			this.WindowSize = int.Parse(this.comboBoxWindowSize.SelectedItem.ToString());
			this.CalculationQuant = this.checkBoxQuant.Checked;
			// buttonOK has no DialogResult of its own, so the early returns keep the dialog open
			// and only this line closes it.
			this.DialogResult = DialogResult.OK;
		}

		#region Windows フォーム デザイナで生成されたコード

		private void InitializeComponent() {
			this.buttonCxl = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.panelFormula = new System.Windows.Forms.Panel();
			this.textBoxFormula = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.labelUsage = new System.Windows.Forms.Label();
			this.panelA = new System.Windows.Forms.Panel();
			this.comboBoxA = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panelB = new System.Windows.Forms.Panel();
			this.comboBoxB = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panelC = new System.Windows.Forms.Panel();
			this.comboBoxC = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.labelDataType = new System.Windows.Forms.Label();
			this.comboBoxDataType = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxOutputMin = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxOutputMax = new System.Windows.Forms.TextBox();
			this.labelWindowSize = new System.Windows.Forms.Label();
			this.comboBoxWindowSize = new System.Windows.Forms.ComboBox();
			this.checkBoxQuant = new System.Windows.Forms.CheckBox();
			this.labelExplanation = new System.Windows.Forms.Label();
			this.panelFormula.SuspendLayout();
			this.panelA.SuspendLayout();
			this.panelB.SuspendLayout();
			this.panelC.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCxl
			// 
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(372, 388);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(110, 30);
			this.buttonCxl.TabIndex = 12;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.Enabled = false;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(256, 388);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(110, 30);
			this.buttonOK.TabIndex = 11;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// panelFormula
			// 
			this.panelFormula.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(240)))));
			this.panelFormula.Controls.Add(this.textBoxFormula);
			this.panelFormula.Controls.Add(this.label3);
			this.panelFormula.Controls.Add(this.labelUsage);
			this.panelFormula.Location = new System.Drawing.Point(12, 12);
			this.panelFormula.Name = "panelFormula";
			this.panelFormula.Size = new System.Drawing.Size(470, 90);
			this.panelFormula.TabIndex = 0;
			// 
			// textBoxFormula
			// 
			this.textBoxFormula.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxFormula.Location = new System.Drawing.Point(70, 9);
			this.textBoxFormula.MaxLength = 256;
			this.textBoxFormula.Name = "textBoxFormula";
			this.textBoxFormula.Size = new System.Drawing.Size(392, 23);
			this.textBoxFormula.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label3.ForeColor = System.Drawing.Color.Black;
			this.label3.Location = new System.Drawing.Point(3, 6);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 29);
			this.label3.TabIndex = 3;
			this.label3.Text = "計算式";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelUsage
			// 
			this.labelUsage.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelUsage.Location = new System.Drawing.Point(70, 36);
			this.labelUsage.Name = "labelUsage";
			this.labelUsage.Size = new System.Drawing.Size(392, 50);
			this.labelUsage.TabIndex = 4;
			this.labelUsage.Text = "a, b, c と数、+ - * / ( ) と sqrt, pow, log などの関数が使えます。\r\n例: (a-b)/(a+b)　(空白は使えません)";
			// 
			// panelA
			// 
			this.panelA.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.panelA.Controls.Add(this.comboBoxA);
			this.panelA.Controls.Add(this.label1);
			this.panelA.Location = new System.Drawing.Point(12, 110);
			this.panelA.Name = "panelA";
			this.panelA.Padding = new System.Windows.Forms.Padding(2);
			this.panelA.Size = new System.Drawing.Size(470, 42);
			this.panelA.TabIndex = 1;
			// 
			// comboBoxA
			// 
			this.comboBoxA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxA.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxA.FormattingEnabled = true;
			this.comboBoxA.Location = new System.Drawing.Point(60, 9);
			this.comboBoxA.MaxDropDownItems = 10;
			this.comboBoxA.Name = "comboBoxA";
			this.comboBoxA.Size = new System.Drawing.Size(402, 23);
			this.comboBoxA.TabIndex = 1;
			this.comboBoxA.SelectedIndexChanged += new System.EventHandler(this.comboBoxA_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.ForeColor = System.Drawing.Color.Blue;
			this.label1.Location = new System.Drawing.Point(14, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 29);
			this.label1.TabIndex = 3;
			this.label1.Text = "a";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelB
			// 
			this.panelB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.panelB.Controls.Add(this.comboBoxB);
			this.panelB.Controls.Add(this.label2);
			this.panelB.Location = new System.Drawing.Point(12, 158);
			this.panelB.Name = "panelB";
			this.panelB.Padding = new System.Windows.Forms.Padding(2);
			this.panelB.Size = new System.Drawing.Size(470, 42);
			this.panelB.TabIndex = 2;
			// 
			// comboBoxB
			// 
			this.comboBoxB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxB.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxB.FormattingEnabled = true;
			this.comboBoxB.Location = new System.Drawing.Point(60, 9);
			this.comboBoxB.MaxDropDownItems = 10;
			this.comboBoxB.Name = "comboBoxB";
			this.comboBoxB.Size = new System.Drawing.Size(402, 23);
			this.comboBoxB.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label2.ForeColor = System.Drawing.Color.Olive;
			this.label2.Location = new System.Drawing.Point(14, 5);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 29);
			this.label2.TabIndex = 3;
			this.label2.Text = "b";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelC
			// 
			this.panelC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
			this.panelC.Controls.Add(this.comboBoxC);
			this.panelC.Controls.Add(this.label6);
			this.panelC.Location = new System.Drawing.Point(12, 206);
			this.panelC.Name = "panelC";
			this.panelC.Padding = new System.Windows.Forms.Padding(2);
			this.panelC.Size = new System.Drawing.Size(470, 42);
			this.panelC.TabIndex = 3;
			// 
			// comboBoxC
			// 
			this.comboBoxC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxC.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxC.FormattingEnabled = true;
			this.comboBoxC.Location = new System.Drawing.Point(60, 9);
			this.comboBoxC.MaxDropDownItems = 10;
			this.comboBoxC.Name = "comboBoxC";
			this.comboBoxC.Size = new System.Drawing.Size(402, 23);
			this.comboBoxC.TabIndex = 3;
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label6.ForeColor = System.Drawing.Color.Green;
			this.label6.Location = new System.Drawing.Point(14, 5);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(40, 29);
			this.label6.TabIndex = 3;
			this.label6.Text = "c";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.panel2.Controls.Add(this.labelDataType);
			this.panel2.Controls.Add(this.comboBoxDataType);
			this.panel2.Controls.Add(this.label4);
			this.panel2.Controls.Add(this.textBoxOutputMin);
			this.panel2.Controls.Add(this.label5);
			this.panel2.Controls.Add(this.textBoxOutputMax);
			this.panel2.Controls.Add(this.labelWindowSize);
			this.panel2.Controls.Add(this.comboBoxWindowSize);
			this.panel2.Location = new System.Drawing.Point(12, 256);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(470, 64);
			this.panel2.TabIndex = 4;
			// 
			// labelDataType
			// 
			this.labelDataType.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelDataType.Location = new System.Drawing.Point(8, 8);
			this.labelDataType.Name = "labelDataType";
			this.labelDataType.Size = new System.Drawing.Size(80, 21);
			this.labelDataType.TabIndex = 3;
			this.labelDataType.Text = "出力の型";
			this.labelDataType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxDataType
			// 
			this.comboBoxDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDataType.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxDataType.FormattingEnabled = true;
			this.comboBoxDataType.Items.AddRange(new object[] {
            "8ビット",
            "16ビット",
            "符号付き16ビット"});
			this.comboBoxDataType.Location = new System.Drawing.Point(90, 8);
			this.comboBoxDataType.Name = "comboBoxDataType";
			this.comboBoxDataType.Size = new System.Drawing.Size(140, 21);
			this.comboBoxDataType.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label4.Location = new System.Drawing.Point(8, 36);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 20);
			this.label4.TabIndex = 3;
			this.label4.Text = "値の範囲";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxOutputMin
			// 
			this.textBoxOutputMin.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxOutputMin.Location = new System.Drawing.Point(90, 36);
			this.textBoxOutputMin.MaxLength = 256;
			this.textBoxOutputMin.Name = "textBoxOutputMin";
			this.textBoxOutputMin.Size = new System.Drawing.Size(80, 20);
			this.textBoxOutputMin.TabIndex = 6;
			this.textBoxOutputMin.Text = "-1";
			this.textBoxOutputMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.label5.Location = new System.Drawing.Point(172, 34);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(33, 23);
			this.label5.TabIndex = 3;
			this.label5.Text = "から";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxOutputMax
			// 
			this.textBoxOutputMax.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxOutputMax.Location = new System.Drawing.Point(206, 36);
			this.textBoxOutputMax.MaxLength = 256;
			this.textBoxOutputMax.Name = "textBoxOutputMax";
			this.textBoxOutputMax.Size = new System.Drawing.Size(80, 20);
			this.textBoxOutputMax.TabIndex = 7;
			this.textBoxOutputMax.Text = "1";
			this.textBoxOutputMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// labelWindowSize
			// 
			this.labelWindowSize.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelWindowSize.Location = new System.Drawing.Point(296, 8);
			this.labelWindowSize.Name = "labelWindowSize";
			this.labelWindowSize.Size = new System.Drawing.Size(110, 21);
			this.labelWindowSize.TabIndex = 3;
			this.labelWindowSize.Text = "画像処理窓サイズ";
			this.labelWindowSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxWindowSize
			// 
			this.comboBoxWindowSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWindowSize.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxWindowSize.FormattingEnabled = true;
			this.comboBoxWindowSize.Items.AddRange(new object[] {
            "1",
            "3",
            "5",
            "7",
            "9",
            "11"});
			this.comboBoxWindowSize.Location = new System.Drawing.Point(406, 8);
			this.comboBoxWindowSize.Name = "comboBoxWindowSize";
			this.comboBoxWindowSize.Size = new System.Drawing.Size(56, 21);
			this.comboBoxWindowSize.TabIndex = 8;
			// 
			// checkBoxQuant
			// 
			this.checkBoxQuant.AutoSize = true;
			this.checkBoxQuant.Checked = true;
			this.checkBoxQuant.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxQuant.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.checkBoxQuant.Location = new System.Drawing.Point(20, 328);
			this.checkBoxQuant.Name = "checkBoxQuant";
			this.checkBoxQuant.Size = new System.Drawing.Size(236, 17);
			this.checkBoxQuant.TabIndex = 9;
			this.checkBoxQuant.Text = "画素値を物理量に変換してから計算する";
			this.checkBoxQuant.UseVisualStyleBackColor = true;
			// 
			// labelExplanation
			// 
			this.labelExplanation.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelExplanation.Location = new System.Drawing.Point(12, 350);
			this.labelExplanation.Name = "labelExplanation";
			this.labelExplanation.Size = new System.Drawing.Size(470, 30);
			this.labelExplanation.TabIndex = 14;
			this.labelExplanation.Text = "説明";
			this.labelExplanation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// AdvanceCalcDlg
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCxl;
			this.ClientSize = new System.Drawing.Size(494, 430);
			this.Controls.Add(this.labelExplanation);
			this.Controls.Add(this.checkBoxQuant);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panelC);
			this.Controls.Add(this.panelB);
			this.Controls.Add(this.panelA);
			this.Controls.Add(this.panelFormula);
			this.Controls.Add(this.buttonCxl);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdvanceCalcDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.panelFormula.ResumeLayout(false);
			this.panelFormula.PerformLayout();
			this.panelA.ResumeLayout(false);
			this.panelB.ResumeLayout(false);
			this.panelC.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
