// The application's settings, in the form Visual Studio's SettingsSingleFileGenerator writes.
namespace Eisei.Properties
{
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

		public static Settings Default { get { return defaultInstance; } }

		/// <summary> 最近開いたファイル ('|' 区切り) </summary>
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("")]
		public string RecentlyOpenedFiles
		{
			get { return (string)this["RecentlyOpenedFiles"]; }
			set { this["RecentlyOpenedFiles"] = value; }
		}
	}
}
