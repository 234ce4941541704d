/*
 * Shows a modal dialog in which the caller's item names fill two pickers, A and B, and a formula
 * is chosen from an owner-drawn list whose rows are painted by the matching calculation parameter.
 * Picking a formula loads that parameter's default output range into the min/max boxes. Leaving
 * either box keeps the typed value only if it parses and keeps min below max. OK stays disabled
 * until a formula, A and B are all chosen. The caller reads the public fields after the dialog
 * closes.
 */
namespace Eisei {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class CalculationDialog : Form {
		/// <summary>
		/// Public results read by the caller after the dialog closes; AIndex and BIndex start at -1
		/// so OK cannot be enabled before the user picks both.
		/// </summary>
		public int FormulaIndex = 0;
		public float OutputMin;
		public float OutputMax;
		public bool CalculationQuant = true;
		public int AIndex = -1;
		public int BIndex = -1;
		/// <summary>
		/// Stays at its default of 0 unless the window-size picker is shown and a selection is
		/// made.
		/// </summary>
		public int WindowSize;
		private bool showOption = false;
		private int WindowSizeDefaultIndex = 1;
		private Image.CalculationParameter[] parameters;
		private Button buttonCxl;
		private Button buttonOK;
		private Panel panelA;
		private ComboBox comboBoxA;
		private Label label1;
		private Panel panelB;
		private ComboBox comboBoxB;
		private Label label2;
		private ComboBox comboBoxFormula;
		private Label label3;
		private Panel panel2;
		private Label label4;
		private TextBox textBoxOutputMin;
		private TextBox textBoxOutputMax;
		private Label label5;
		private Label labelExplanation;
		private GroupBox groupBoxOption;
		private Button buttonOption;
		private CheckBox checkBoxQuant;
		private System.ComponentModel.IContainer components;
		private ToolTip toolTip;
		private Label labelWindowSize;
		private ComboBox comboBoxWindowSize;

		/// <summary>
		/// The parameters array must be stored before SelectedIndex is set, because setting it
		/// raises comboBoxFormula_SelectedIndexChanged, which reads parameters for the default
		/// range. The formula items are only the indices 0..n-1; DrawItem paints the actual
		/// formula. With moreOptions, default index 1 selects "3" and sets WindowSize through its
		/// handler.
		/// </summary>
		public CalculationDialog(string titleText, string explanationText, string[] itemNames, Image.CalculationParameter[] parameters, int formulaDefaultIndex, bool moreOptions = false) {
			this.InitializeComponent();
			this.groupBoxOption.Visible = false;
			// Height 300 hides the option group below the visible area; buttonOption_Click
			// switches between 300 and 400.
			this.Height = 300;
			this.Text = titleText;
			this.labelExplanation.Text = explanationText;
			this.comboBoxA.Items.AddRange(itemNames);
			this.comboBoxB.Items.AddRange(itemNames);
			this.parameters = parameters;
			for (int i = 0; i < parameters.Length; ++i) {
				this.comboBoxFormula.Items.Add(i);
			}
			this.comboBoxFormula.SelectedIndex = formulaDefaultIndex;
			if (moreOptions) {
				this.labelWindowSize.Visible = true;
				this.comboBoxWindowSize.Visible = true;
				this.comboBoxWindowSize.SelectedIndex = this.WindowSizeDefaultIndex;
			}
		}

		private void comboBoxFormula_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e) {
			e.DrawBackground();
			int index = e.Index;
			// Index is -1 when there is no item to draw, such as an empty selection, so only the
			// background and focus are painted.
			if (index >= 0) {
				this.parameters[index].DrawFormulaGraphics(e);
			}
			e.DrawFocusRectangle();
		}

		private void comboBoxFormula_SelectedIndexChanged(object sender, EventArgs e) {
			this.FormulaIndex = this.comboBoxFormula.SelectedIndex;
			this.OutputMin = this.parameters[this.FormulaIndex].MinValueDefault;
			this.OutputMax = this.parameters[this.FormulaIndex].MaxValueDefault;
			this.textBoxOutputMin.Text = this.OutputMin.ToString();
			this.textBoxOutputMax.Text = this.OutputMax.ToString();
			// Rechecks OK because this handler also runs from the constructor.
			this.paramCheck();
		}

		private void comboBoxA_SelectedIndexChanged(object sender, EventArgs e) {
			this.AIndex = this.comboBoxA.SelectedIndex;
			// The tooltip shows the full selected name, which may be wider than the combo box.
			this.toolTip.SetToolTip(this.comboBoxA, this.comboBoxA.SelectedItem.ToString());
			this.paramCheck();
		}

		private void comboBoxB_SelectedIndexChanged(object sender, EventArgs e) {
			this.BIndex = this.comboBoxB.SelectedIndex;
			this.toolTip.SetToolTip(this.comboBoxB, this.comboBoxB.SelectedItem.ToString());
			this.paramCheck();
		}

		private void paramCheck() {
			// All three indices must be non-negative; A and B may be the same item.
			if (this.FormulaIndex >= 0 && this.AIndex >= 0 && this.BIndex >= 0) {
				this.buttonOK.Enabled = true;
			} else {
				this.buttonOK.Enabled = false;
			}
		}

		private void textBoxOutputMin_Leave(object sender, EventArgs e) {
			// The previous value is restored when parsing fails or the new minimum is not below
			// the current maximum. For example, with max 100, typing 150 reverts to the old
			// minimum. The box is always rewritten with the accepted value.
			float theOriginal = OutputMin;
			try {
				this.OutputMin = float.Parse(this.textBoxOutputMin.Text);
				if (this.OutputMin >= this.OutputMax) {
					this.OutputMin = theOriginal;
				}
			} catch {
				this.OutputMin = theOriginal;
			}
			this.textBoxOutputMin.Text = this.OutputMin.ToString();
		}

		private void textBoxOutputMax_Leave(object sender, EventArgs e) {
			// Mirrors the minimum check: a maximum equal to or below OutputMin, or unparsable
			// text, is rejected and the old value is put back.
			float theOriginal = OutputMax;
			try {
				this.OutputMax = float.Parse(this.textBoxOutputMax.Text);
				if (this.OutputMax <= this.OutputMin) {
					this.OutputMax = theOriginal;
				}
			} catch {
				this.OutputMax = theOriginal;
			}
			this.textBoxOutputMax.Text = this.OutputMax.ToString();
		}

		private void buttonOption_Click(object sender, EventArgs e) {
			if (this.showOption) {
				this.groupBoxOption.Visible = this.showOption = false;
				this.Height = 300;
				this.buttonOption.Text = "オプションを表示";
			} else {
				this.groupBoxOption.Visible = this.showOption = true;
				// The OK and Cancel buttons are anchored Bottom|Right, so they move down with the
				// extra height.
				this.Height = 400;
				this.buttonOption.Text = "オプションを隠す";
			}
		}

		private void checkBoxQuant_CheckedChanged(object sender, EventArgs e) {
			this.CalculationQuant = this.checkBoxQuant.Checked;
		}

		private void comboBoxWindowSize_SelectedIndexChanged(object sender, EventArgs e) {
			try {
				this.WindowSize = int.Parse(this.comboBoxWindowSize.SelectedItem.ToString());
			} catch {
				// Falls back to 1 if the selected item does not parse.
				this.WindowSize = 1;
			}
		}

		protected override void Dispose(bool disposing) {
			// components owns the tooltip, so disposing it releases that.
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// OK starts disabled and both buttons set DialogResult, so clicking either closes the
		/// modal dialog; Cancel is also the form's CancelButton.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.buttonCxl = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.panelA = new System.Windows.Forms.Panel();
			this.comboBoxA = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panelB = new System.Windows.Forms.Panel();
			this.comboBoxB = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxFormula = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.textBoxOutputMax = new System.Windows.Forms.TextBox();
			this.textBoxOutputMin = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.labelExplanation = new System.Windows.Forms.Label();
			this.groupBoxOption = new System.Windows.Forms.GroupBox();
			this.labelWindowSize = new System.Windows.Forms.Label();
			this.comboBoxWindowSize = new System.Windows.Forms.ComboBox();
			this.checkBoxQuant = new System.Windows.Forms.CheckBox();
			this.buttonOption = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.panelA.SuspendLayout();
			this.panelB.SuspendLayout();
			this.panel2.SuspendLayout();
			this.groupBoxOption.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCxl
			// 
			this.buttonCxl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(372, 330);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(110, 30);
			this.buttonCxl.TabIndex = 12;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Enabled = false;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(256, 330);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(110, 30);
			this.buttonOK.TabIndex = 11;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// panelA
			// 
			this.panelA.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.panelA.Controls.Add(this.comboBoxA);
			this.panelA.Controls.Add(this.label1);
			this.panelA.Location = new System.Drawing.Point(12, 12);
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
			this.label1.Text = "A";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelB
			// 
			this.panelB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.panelB.Controls.Add(this.comboBoxB);
			this.panelB.Controls.Add(this.label2);
			this.panelB.Location = new System.Drawing.Point(12, 64);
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
			this.comboBoxB.MaxDropDownItems = 4;
			this.comboBoxB.Name = "comboBoxB";
			this.comboBoxB.Size = new System.Drawing.Size(402, 23);
			this.comboBoxB.TabIndex = 2;
			this.comboBoxB.SelectedIndexChanged += new System.EventHandler(this.comboBoxB_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label2.ForeColor = System.Drawing.Color.Olive;
			this.label2.Location = new System.Drawing.Point(14, 5);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 29);
			this.label2.TabIndex = 3;
			this.label2.Text = "B";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// comboBoxFormula
			// 
			this.comboBoxFormula.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxFormula.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFormula.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxFormula.FormattingEnabled = true;
			this.comboBoxFormula.ItemHeight = 40;
			this.comboBoxFormula.Location = new System.Drawing.Point(60, 9);
			this.comboBoxFormula.MaxDropDownItems = 4;
			this.comboBoxFormula.Name = "comboBoxFormula";
			this.comboBoxFormula.Size = new System.Drawing.Size(175, 46);
			this.comboBoxFormula.TabIndex = 3;
			this.comboBoxFormula.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxFormula_DrawItem);
			this.comboBoxFormula.SelectedIndexChanged += new System.EventHandler(this.comboBoxFormula_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label3.ForeColor = System.Drawing.Color.Black;
			this.label3.Location = new System.Drawing.Point(3, 14);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 34);
			this.label3.TabIndex = 3;
			this.label3.Text = "計算式";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(240)))));
			this.panel2.Controls.Add(this.textBoxOutputMax);
			this.panel2.Controls.Add(this.textBoxOutputMin);
			this.panel2.Controls.Add(this.comboBoxFormula);
			this.panel2.Controls.Add(this.label5);
			this.panel2.Controls.Add(this.label4);
			this.panel2.Controls.Add(this.label3);
			this.panel2.Location = new System.Drawing.Point(12, 116);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(470, 64);
			this.panel2.TabIndex = 3;
			// 
			// textBoxOutputMax
			// 
			this.textBoxOutputMax.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxOutputMax.Location = new System.Drawing.Point(375, 33);
			this.textBoxOutputMax.MaxLength = 256;
			this.textBoxOutputMax.Name = "textBoxOutputMax";
			this.textBoxOutputMax.Size = new System.Drawing.Size(80, 20);
			this.textBoxOutputMax.TabIndex = 5;
			this.textBoxOutputMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxOutputMax.Leave += new System.EventHandler(this.textBoxOutputMax_Leave);
			// 
			// textBoxOutputMin
			// 
			this.textBoxOutputMin.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBoxOutputMin.Location = new System.Drawing.Point(261, 33);
			this.textBoxOutputMin.MaxLength = 256;
			this.textBoxOutputMin.Name = "textBoxOutputMin";
			this.textBoxOutputMin.Size = new System.Drawing.Size(80, 20);
			this.textBoxOutputMin.TabIndex = 4;
			this.textBoxOutputMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxOutputMin.Leave += new System.EventHandler(this.textBoxOutputMin_Leave);
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.label5.ForeColor = System.Drawing.Color.Black;
			this.label5.Location = new System.Drawing.Point(342, 31);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(33, 23);
			this.label5.TabIndex = 3;
			this.label5.Text = "から";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.label4.ForeColor = System.Drawing.Color.Black;
			this.label4.Location = new System.Drawing.Point(322, 9);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 23);
			this.label4.TabIndex = 3;
			this.label4.Text = "値の範囲";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelExplanation
			// 
			this.labelExplanation.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelExplanation.Location = new System.Drawing.Point(12, 182);
			this.labelExplanation.Name = "labelExplanation";
			this.labelExplanation.Size = new System.Drawing.Size(350, 48);
			this.labelExplanation.TabIndex = 14;
			this.labelExplanation.Text = "説明";
			this.labelExplanation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// groupBoxOption
			// 
			this.groupBoxOption.Controls.Add(this.labelWindowSize);
			this.groupBoxOption.Controls.Add(this.comboBoxWindowSize);
			this.groupBoxOption.Controls.Add(this.checkBoxQuant);
			this.groupBoxOption.Font = new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.groupBoxOption.Location = new System.Drawing.Point(30, 240);
			this.groupBoxOption.Name = "groupBoxOption";
			this.groupBoxOption.Size = new System.Drawing.Size(437, 80);
			this.groupBoxOption.TabIndex = 9;
			this.groupBoxOption.TabStop = false;
			this.groupBoxOption.Text = "オプション";
			// 
			// labelWindowSize
			// 
			this.labelWindowSize.AutoSize = true;
			this.labelWindowSize.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelWindowSize.Location = new System.Drawing.Point(12, 48);
			this.labelWindowSize.Name = "labelWindowSize";
			this.labelWindowSize.Size = new System.Drawing.Size(103, 13);
			this.labelWindowSize.TabIndex = 2;
			this.labelWindowSize.Text = "画像処理窓サイズ";
			this.labelWindowSize.Visible = false;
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
			this.comboBoxWindowSize.Location = new System.Drawing.Point(121, 45);
			this.comboBoxWindowSize.Name = "comboBoxWindowSize";
			this.comboBoxWindowSize.Size = new System.Drawing.Size(68, 21);
			this.comboBoxWindowSize.TabIndex = 10;
			this.comboBoxWindowSize.Visible = false;
			this.comboBoxWindowSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxWindowSize_SelectedIndexChanged);
			// 
			// checkBoxQuant
			// 
			this.checkBoxQuant.AutoSize = true;
			this.checkBoxQuant.Checked = true;
			this.checkBoxQuant.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxQuant.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.checkBoxQuant.Location = new System.Drawing.Point(15, 22);
			this.checkBoxQuant.Name = "checkBoxQuant";
			this.checkBoxQuant.Size = new System.Drawing.Size(236, 17);
			this.checkBoxQuant.TabIndex = 9;
			this.checkBoxQuant.Text = "画素値を物理量に変換してから計算する";
			this.checkBoxQuant.UseVisualStyleBackColor = true;
			this.checkBoxQuant.CheckedChanged += new System.EventHandler(this.checkBoxQuant_CheckedChanged);
			// 
			// buttonOption
			// 
			this.buttonOption.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonOption.Location = new System.Drawing.Point(382, 196);
			this.buttonOption.Name = "buttonOption";
			this.buttonOption.Size = new System.Drawing.Size(100, 25);
			this.buttonOption.TabIndex = 8;
			this.buttonOption.Text = "オプションの表示";
			this.buttonOption.UseVisualStyleBackColor = true;
			this.buttonOption.Click += new System.EventHandler(this.buttonOption_Click);
			// 
			// CalculationDialog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCxl;
			this.ClientSize = new System.Drawing.Size(494, 372);
			this.Controls.Add(this.buttonOption);
			this.Controls.Add(this.groupBoxOption);
			this.Controls.Add(this.labelExplanation);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panelB);
			this.Controls.Add(this.panelA);
			this.Controls.Add(this.buttonCxl);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CalculationDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.panelA.ResumeLayout(false);
			this.panelB.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.groupBoxOption.ResumeLayout(false);
			this.groupBoxOption.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
