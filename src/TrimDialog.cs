/*
 * Asks whether to cut out the selected range and has no logic of its own. The caller reads
 * DialogResult: Yes from the cut button or Enter, No from the reselect button or Esc.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// 切り出し範囲の確認。
	/// Yes で切り出し、No（閉じる・Esc も同じ）で範囲を選択し直す。
	/// </summary>
	public class TrimDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private Label labelMessage;
		private Button buttonYes;
		private Button buttonNo;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TrimDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// デザイナによって使われています。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) { components.Dispose(); }
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.labelMessage = new System.Windows.Forms.Label();
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelMessage.Location = new System.Drawing.Point(12, 12);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(376, 48);
			this.labelMessage.TabIndex = 0;
			this.labelMessage.Text = "選択した範囲を切り出して、新しい画像として開きますか？\r\n「選択し直す」を押すと、範囲を選択し直せます。";
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonYes
			// 
			this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.buttonYes.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonYes.Location = new System.Drawing.Point(162, 70);
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.Size = new System.Drawing.Size(110, 30);
			this.buttonYes.TabIndex = 1;
			this.buttonYes.Text = "切り出す";
			this.buttonYes.UseVisualStyleBackColor = true;
			// 
			// buttonNo
			// 
			this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.buttonNo.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonNo.Location = new System.Drawing.Point(278, 70);
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.Size = new System.Drawing.Size(110, 30);
			this.buttonNo.TabIndex = 2;
			this.buttonNo.Text = "選択し直す";
			this.buttonNo.UseVisualStyleBackColor = true;
			// 
			// TrimDialog
			// 
			this.AcceptButton = this.buttonYes;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonNo;
			this.ClientSize = new System.Drawing.Size(400, 112);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.labelMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TrimDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "切り出し";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
