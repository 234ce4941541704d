/*
 * Shows one borderless wait message at a time, centered on screen with a wait cursor. ShowMessage
 * closes any earlier message before opening the next.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Eisei
{
/// <summary>
/// 処理中に操作させないためのフォーム。
/// ShowDialog()で表示。
/// </summary>
	public class WaitMessage : Form
	{
		/// <summary>
		/// The single open message shared by both static methods; it is null when none is shown.
		/// </summary>
		static WaitMessage _form = null;

		/// <summary>
		/// メッセージを表示する（次のメッセージが来たら消す）
		/// 30msec程度の時間がかかるため応答を繰り返すような短い処理には使わない
		/// </summary>
		public static void ShowMessage(string message)
		{
			CloseMessage();
			_form = new WaitMessage(message);
			_form.Show();
			// Show returns before painting, so Refresh draws the text at once.
			_form.Refresh();
		}

		/// <summary>
		/// メッセージを閉じる
		/// </summary>
		public static void CloseMessage()
		{
			// The IsDisposed check skips a form already closed; the field is cleared either way.
			if (_form != null && !_form.IsDisposed) { _form.Close(); }
			_form = null;
		}

		#region 非公開
		private System.ComponentModel.IContainer components;
		private Label label1;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public WaitMessage(string message)
		{
			InitializeComponent();
			label1.Text = message;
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
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(1, 1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(358, 58);
			this.label1.TabIndex = 0;
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// WaitMessage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.DimGray;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ClientSize = new System.Drawing.Size(360, 60);
			this.Controls.Add(this.label1);
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "WaitMessage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
