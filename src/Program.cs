/*
 * Starts the application by enabling visual styles, showing the splash screen, then running
 * MainForm until it closes.
 */
using System;
using System.Windows.Forms;

namespace Eisei
{
	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			SplashScreen.ShowSplash();
			Application.Run(new MainForm());
		}
	}
}
