using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;

#pragma warning disable 0162

namespace Eisei
{
	public partial class MainForm : Form
	{
		public static string ProgramName = Application.ProductName;
		public static string VersionText = "バージョン " + Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Build + "\n\r"
										   + "山田 一郎, 佐藤 花子, 鈴木 次郎, 田中 三郎, 伊藤 美咲, 渡辺 健太\n\r"
										   + "本ソフトは、平成21年度文部科学省宇宙利用促進調整委託費の\n\r事業により開発されたソフトウェアをベースに開発されています。\n\r"
										   + ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute))).Copyright;

		/// <summary>
		/// The labels pair by index with ZoomRatioList, so both arrays must keep the same length
		/// and order; for example, index 5 is "100%" and matches 1.00f.
		/// </summary>
		public static string[] ZoomRatioListName = {"2.5%", "5%", "10%", "25%", "50%", "100%", "200%", "300%", "400%", "500%", "800%", "1000%"};
		public static float[] ZoomRatioList = {0.025f, 0.05f, 0.10f, 0.25f, 0.50f, 1.00f, 2.00f, 3.00f, 4.00f, 5.00f, 8.00f, 10.00f};
		/// <summary>
		/// Holds five driver names, with GTiff at both index 0 and index 1, while
		/// SupportedFormatSave has four entries, so the two arrays do not line up by position.
		/// </summary>
		public static string[] FileDriverListSave = new string[]{"GTiff", "GTiff", "JPEG", "PNG", "BMP"};

		/// <summary>
		/// Describes the input products that can be opened, one string per product family.
		/// </summary>
		private static string[] SupportedFormatOpen = new string[]{"ALOS(だいち)/PRISM L1B2R,L1B2G(UTM座標系のみ)",
		                                                           "ALOS(だいち)/AVNIR-2 L1B2R,L1B2G(UTM座標系のみ)",
		                                                           "ALOS(だいち)/PALSAR L1.5(UTM座標系のみ)",
		                                                           "ALOS(だいち)/全球25m分解能PALSARモザイクプロダクト",
		                                                           "ALOS-2(だいち2号)/PALSAR-2 L1.5/2.1データ(UTM座標系のみ)",
		                                                           "ALOS-2(だいち2号)/CIRC L1データ",
		                                                           "ALOS-2(だいち2号)/全球25m分解能PALSAR-2モザイクプロダクト",
		                                                           "だいち/高解像度土地利用土地被覆図",
		                                                           "GOSAT(いぶき)/CAI L1B+データ",
		                                                           "Himawari-8(ひまわり8号)/AHI ひまわり標準データ",
		                                                           "Landsat-1,2,3,4,5/MSS GLS,EarthSat,USGS L1T/L1Gデータ",
		                                                           "Landsat-4,5,7/TM,ETM+ GLS,EarthSat,USGS L1T/L1G/Collection1データ",
		                                                           "Landsat-8/OLI,TIRS USGS L1T/L1G/Collection1データ",
		                                                           "EO-1/ALI USGS L1Tデータ",
		                                                           "ALOS World 3D 30m(AW3D30)データ",
		                                                           "GLSDEM標高データ",
		                                                           "Terra/ASTER GDEM標高データ(Ver.1,2)",
		                                                           "ETOPO1/Ice Surface,Bedrock cell-registered GeoTIFFデータ",
		                                                           "Terra/ASTER ASTER-VA GeoTIFFデータ",
		                                                           "Sentinel-2 L1Cデータ"};

		private static string[] SupportedFormatSave = new string[]{"GeoTIFF", "JPEG", "PNG", "Windows Bitmap"};

		public static bool ModeDebugOutput = false;
		private static bool CONT_SUSPEND = false;

		#region position wx => img

		/// <summary>
		/// A plain holder for four boundary values; nothing here checks that north lies above south
		/// or that west lies left of east.
		/// </summary>
		private class WxToImgProjectionOptions
		{
			public float NorthBoundary { get; set; }
			public float SouthBoundary { get; set; }
			public float WestBoundary { get; set; }
			public float EastBoundary { get; set; }
		}
		#endregion

		#region EditMenu_demixel
		/// <summary>
		/// The temporary name is taken before the active-child check, so a name is produced even
		/// when no window is open. ClassDemixel writes into that file, and only a true result opens
		/// it as a new image window.
		/// </summary>
		private void 分類図平滑化ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			String tmpFileDemixel = TemporaryFile.GetNewTemporaryFileName();

			if(this.ActiveMdiChild != null){
				if(((IForm)this.ActiveMdiChild).Image.ClassDemixel(tmpFileDemixel)){
					this.OpenSingleFile_core(tmpFileDemixel, true, Image.ChannelLoadHandler.Engine.Unknown);
				}
			}
		}

		/// <summary>
		/// Runs the same steps as the handler above: ClassDemixel into a fresh temporary file,
		/// which is opened only if the call succeeds.
		/// </summary>
		private void 分類図ミクセル除去ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			String tmpFileDemixel = TemporaryFile.GetNewTemporaryFileName();

			if(this.ActiveMdiChild != null){
				if(((IForm)this.ActiveMdiChild).Image.ClassDemixel(tmpFileDemixel)){
					this.OpenSingleFile_core(tmpFileDemixel, true, Image.ChannelLoadHandler.Engine.Unknown);
				}
			}
		}

		/// <summary>
		/// Asks for resolution settings for the active image. After OK, a wait message stays up
		/// while the work runs. When Aggregation is chosen, PixelAggregate is called with the AggrX
		/// and AggrY factors and its temporary output is opened if the call returns true.
		/// </summary>
		private void 位相低解像度化ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(this.ActiveMdiChild != null){
				Image img = ((IForm)this.ActiveMdiChild).Image;
				using(ResolutionDialog form = new ResolutionDialog(img)){
					if(form.ShowDialog() == DialogResult.OK){
						string tmpFile = TemporaryFile.GetNewTemporaryFileName();
						WaitMessage.ShowMessage("しばらく お待ちください...");
						if(form.Definition == ResolutionDialog.ResolutionDefinition.Aggregation){
							if(img.PixelAggregate(tmpFile, form.AggrX, form.AggrY, true))
								this.OpenSingleFile_core(tmpFile, true, Image.ChannelLoadHandler.Engine.Unknown);
						} else {
							var map = img.MapInfo;
						}
						// Closed after either branch, so the wait message lasts only as long as
						// the resolution work.
						WaitMessage.CloseMessage();
					}
				}
			}
		}
		#endregion
	}
}
