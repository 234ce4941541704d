/*
 * Shows a topmost window with the program name and version text. One static instance is kept: each
 * ShowSplash replaces it, and CloseSplash or a click on the form or its labels closes it.
 */
using System;
using System.Windows.Forms;

namespace Eisei
{
/// <summary>
/// 起動時とバージョン情報で表示するフォーム。
/// クリックで閉じる。
/// </summary>
	public class SplashScreen : Form
	{
		static SplashScreen _form = null;

		/// <summary>
		/// プログラム名とバージョンを表示する
		/// </summary>
		public static void ShowSplash()
		{
			CloseSplash();
			_form = new SplashScreen();
			_form.Show();
			_form.Refresh();
		}

		/// <summary>
		/// 表示を閉じる
		/// </summary>
		public static void CloseSplash()
		{
			// A splash closed by a click is already disposed, so only a live one is closed; the
			// field is cleared either way.
			if (_form != null && !_form.IsDisposed) { _form.Close(); }
			_form = null;
		}

		#region 非公開
		private Label labelName;
		private Label labelVersion;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SplashScreen()
		{
			InitializeComponent();
			labelName.Text = MainForm.ProgramName;
			labelVersion.Text = MainForm.VersionText;
		}

		private void SplashScreen_Click(object sender, EventArgs e)
		{
			Close();
		}

		#region Windows フォーム デザイナで生成されたコード 
		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Font = new System.Drawing.Font("MS UI Gothic", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.labelName.Location = new System.Drawing.Point(12, 12);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(456, 36);
			this.labelName.TabIndex = 0;
			this.labelName.Click += new System.EventHandler(this.SplashScreen_Click);
			// 
			// labelVersion
			// 
			this.labelVersion.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.labelVersion.Location = new System.Drawing.Point(12, 56);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(456, 132);
			this.labelVersion.TabIndex = 1;
			this.labelVersion.Click += new System.EventHandler(this.SplashScreen_Click);
			// 
			// SplashScreen
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(480, 200);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.labelVersion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "SplashScreen";
			this.Text = "バージョン情報";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.Click += new System.EventHandler(this.SplashScreen_Click);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
