/*
 * A fixed-size dialog, centered on its owner, for the settings that warp one image to fit another.
 * It holds a read-only box for the image to transform, a drop-down list of images to match, a
 * registration checkbox and a four-entry interpolation list. Enter and Esc act as OK and Cancel,
 * which close it with DialogResult.OK or DialogResult.Cancel.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// 衛星画像間の歪補正設定ダイアログ
	/// </summary>
	public class CoregisterDialog : System.Windows.Forms.Form
	{
		#region 非公開
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonCxl;
		/// <summary>
		/// Starts disabled, so Enter does nothing until the button is enabled.
		/// </summary>
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TextBox textBoxSlaveFile;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxMasterFile;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox comboBoxInterp;

		public CoregisterDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonCxl = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.textBoxSlaveFile = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxMasterFile = new System.Windows.Forms.ComboBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.comboBoxInterp = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// buttonCxl
			// 
			this.buttonCxl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(339, 189);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(110, 30);
			this.buttonCxl.TabIndex = 11;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Enabled = false;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(223, 189);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(110, 30);
			this.buttonOK.TabIndex = 10;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// textBoxSlaveFile
			// 
			this.textBoxSlaveFile.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.textBoxSlaveFile.Location = new System.Drawing.Point(21, 41);
			this.textBoxSlaveFile.Name = "textBoxSlaveFile";
			this.textBoxSlaveFile.ReadOnly = true;
			this.textBoxSlaveFile.Size = new System.Drawing.Size(334, 22);
			this.textBoxSlaveFile.TabIndex = 12;
			this.textBoxSlaveFile.TabStop = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label2.Location = new System.Drawing.Point(21, 69);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(130, 12);
			this.label2.TabIndex = 14;
			this.label2.Text = "どの画像に合わせますか？";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(21, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(268, 12);
			this.label1.TabIndex = 13;
			this.label1.Text = "この画像を、他の画像に合うように自動的に変形します。";
			// 
			// comboBoxMasterFile
			// 
			this.comboBoxMasterFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMasterFile.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxMasterFile.FormattingEnabled = true;
			this.comboBoxMasterFile.Location = new System.Drawing.Point(21, 90);
			this.comboBoxMasterFile.MaxDropDownItems = 4;
			this.comboBoxMasterFile.Name = "comboBoxMasterFile";
			this.comboBoxMasterFile.Size = new System.Drawing.Size(344, 24);
			this.comboBoxMasterFile.TabIndex = 15;
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new System.Drawing.Point(23, 131);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(156, 16);
			this.checkBox1.TabIndex = 16;
			this.checkBox1.Text = "画像レジストレーションを行う";
			this.checkBox1.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label3.Location = new System.Drawing.Point(36, 150);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(314, 12);
			this.label3.TabIndex = 14;
			this.label3.Text = "位置ずれが改善する場合がありますが、処理に時間がかかります。";
			// 
			// label11
			// 
			this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(21, 178);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(41, 12);
			this.label11.TabIndex = 17;
			this.label11.Text = "内挿法";
			// 
			// comboBoxInterp
			// 
			this.comboBoxInterp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.comboBoxInterp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxInterp.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.comboBoxInterp.FormattingEnabled = true;
			this.comboBoxInterp.Items.AddRange(new object[] {
            "1. ニアレストネイバー",
            "2. バイリニア",
            "3. キュービック",
            "4. スプライン"});
			this.comboBoxInterp.Location = new System.Drawing.Point(83, 174);
			this.comboBoxInterp.Name = "comboBoxInterp";
			this.comboBoxInterp.Size = new System.Drawing.Size(99, 19);
			this.comboBoxInterp.TabIndex = 18;
			// 
			// CoregisterDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCxl;
			this.ClientSize = new System.Drawing.Size(461, 231);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.comboBoxInterp);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.comboBoxMasterFile);
			this.Controls.Add(this.textBoxSlaveFile);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonCxl);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CoregisterDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "位置合わせ";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion
	}
}
