/*
 * Builds the main window's menus, toolbar and status bar, and wires items to click handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Net.Sockets;

namespace Eisei
{
	public partial class MainForm : Form
	{
		#region Forms Designer generated code
		/// <summary>
		/// Layout is suspended while items are added and resumed once at the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.menuStrip = new MenuStrip();
			this.toolStripMenuItem1 = new ToolStripMenuItem();
			this.開くToolStripMenuItem = new ToolStripMenuItem();
			this.色合成ToolStripMenuItem = new ToolStripMenuItem();
			this.最近開いたファイルToolStripMenuItem = new ToolStripMenuItem();
			this.recentFile0ToolStripMenuItem = new ToolStripMenuItem();
			this.recentFile1ToolStripMenuItem = new ToolStripMenuItem();
			this.recentFile2ToolStripMenuItem = new ToolStripMenuItem();
			this.recentFile3ToolStripMenuItem = new ToolStripMenuItem();
			this.recentFile4ToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
			this.最近開いたファイル一覧を消去RToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator27 = new System.Windows.Forms.ToolStripSeparator();
			this.連番ファイルをつないで開くToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuChikei = new ToolStripMenuItem();
			this.toolStripMenuItem4 = new ToolStripMenuItem();
			this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
			this.保存ToolStripMenuItem = new ToolStripMenuItem();
			this.画像として保存ToolStripMenuItem = new ToolStripMenuItem();
			this.サムネイルを作成して保存MToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.閉じるToolStripMenuItem = new ToolStripMenuItem();
			this.全て閉じるToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
			this.特殊なファイルの読み込みToolStripMenuItem = new ToolStripMenuItem();
			this.wXtoImgからインポートToolStripMenuItem = new ToolStripMenuItem();
			this.sIGMASARのファイルToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
			this.ファイルの情報ToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.印刷ToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
			this.終了ToolStripMenuItem = new ToolStripMenuItem();
			this.編集ToolStripMenuItem = new ToolStripMenuItem();
			this.調整ToolStripMenuItem = new ToolStripMenuItem();
			this.色分けtoolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.目印ToolStripMenuItem = new ToolStripMenuItem();
			this.線ToolStripMenuItem = new ToolStripMenuItem();
			this.面ToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.マーク表示ToolStripMenuItem = new ToolStripMenuItem();
			this.マークウィンドウToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
			this.画像の物理量の編集ToolStripMenuItem = new ToolStripMenuItem();
			this.画像の位置情報を編集GToolStripMenuItem = new ToolStripMenuItem();
			this.表示ToolStripMenuItem = new ToolStripMenuItem();
			this.拡大ToolStripMenuItem = new ToolStripMenuItem();
			this.縮小ToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.縮尺表示ToolStripMenuItem = new ToolStripMenuItem();
			this.凡例表示ToolStripMenuItem = new ToolStripMenuItem();
			this.縮尺凡例表示の設定ToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
			this.並べて表示ToolStripMenuItem = new ToolStripMenuItem();
			this.表示を連動ToolStripMenuItem = new ToolStripMenuItem();
			this.順番toolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.他の画像とリンクLToolStripMenuItem = new ToolStripMenuItem();
			this.リンクを全て解除ToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator26 = new System.Windows.Forms.ToolStripSeparator();
			this.ツールバーToolStripMenuItem = new ToolStripMenuItem();
			this.ステータスバーToolStripMenuItem = new ToolStripMenuItem();
			this.解析ToolStripMenuItem = new ToolStripMenuItem();
			this.切り出しToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.解像度の変更ToolStripMenuItem = new ToolStripMenuItem();
			this.座標変換ToolStripMenuItem = new ToolStripMenuItem();
			this.他の画像と位置合わせCToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
			this.パンシャープンToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.標高データの解析ToolStripMenuItem = new ToolStripMenuItem();
			this.dEMから傾斜ToolStripMenuItem = new ToolStripMenuItem();
			this.斜面方向ToolStripMenuItem = new ToolStripMenuItem();
			this.陰影図ToolStripMenuItem = new ToolStripMenuItem();
			this.計算ToolStripMenuItem = new ToolStripMenuItem();
			this.植生指数ToolStripMenuItem = new ToolStripMenuItem();
			this.簡単な計算変化抽出DToolStripMenuItem = new ToolStripMenuItem();
			this.高度な計算任意の計算式ToolStripMenuItem = new ToolStripMenuItem();
			this.出力ToolStripMenuItem = new ToolStripMenuItem();
			this.現在の表示をクリップボードにコピーToolStripMenuItem = new ToolStripMenuItem();
			this.表示部分をクリップボードToolStripMenuItem = new ToolStripMenuItem();
			this.今の画面をクリップボードToolStripMenuItem1 = new ToolStripMenuItem();
			this.現在の表示を画像として保存ToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem3 = new ToolStripMenuItem();
			this.今の画面を画像ToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
			this.GoogleToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItemGoogleDetail = new ToolStripMenuItem();
			this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
			this.qGISへ出力QToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem2 = new ToolStripMenuItem();
			this.ヘルプToolStripMenuItem = new ToolStripMenuItem();
			this.サポートする形式ToolStripMenuItem = new ToolStripMenuItem();
			this.使い方ToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
			this.バージョン情報ToolStripMenuItem = new ToolStripMenuItem();
			this.テストTToolStripMenuItem = new ToolStripMenuItem();
			this.高度な読み込みtoolStripMenuItem = new ToolStripMenuItem();
			this.立体出力ToolStripMenuItem = new ToolStripMenuItem();
			this.カラーコードテストToolStripMenuItem = new ToolStripMenuItem();
			this.フィルタToolStripMenuItem = new ToolStripMenuItem();
			this.フィルタ2ToolStripMenuItem = new ToolStripMenuItem();
			this.バイラテラルフィルタToolStripMenuItem = new ToolStripMenuItem();
			this.位相フィルタToolStripMenuItem = new ToolStripMenuItem();
			this.位相低解像度化ToolStripMenuItem = new ToolStripMenuItem();
			this.pixelTrackingToolStripMenuItem = new ToolStripMenuItem();
			this.pixelTrackingWideToolStripMenuItem = new ToolStripMenuItem();
			this.pixelTracking対応点調整ToolStripMenuItem = new ToolStripMenuItem();
			this.最大値ToolStripMenuItem = new ToolStripMenuItem();
			this.statToolStripMenuItem = new ToolStripMenuItem();
			this.classValidationToolStripMenuItem = new ToolStripMenuItem();
			this.classValidationCrToolStripMenuItem = new ToolStripMenuItem();
			this.カタログToolStripMenuItem = new ToolStripMenuItem();
			this.シャープネスToolStripMenuItem = new ToolStripMenuItem();
			this.dEM穴埋めToolStripMenuItem = new ToolStripMenuItem();
			this.レリーフ化ToolStripMenuItem = new ToolStripMenuItem();
			this.アナグリフToolStripMenuItem = new ToolStripMenuItem();
			this.分類図平滑化ToolStripMenuItem = new ToolStripMenuItem();
			this.分類図ミクセル除去ToolStripMenuItem = new ToolStripMenuItem();
			this.画像比較ToolStripMenuItem = new ToolStripMenuItem();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStrip開く = new System.Windows.Forms.ToolStripButton();
			this.toolStrip色合成 = new System.Windows.Forms.ToolStripButton();
			this.toolStrip保存 = new System.Windows.Forms.ToolStripButton();
			this.toolStrip閉じる = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStrip調整 = new System.Windows.Forms.ToolStripButton();
			this.toolStrip色分け = new System.Windows.Forms.ToolStripButton();
			this.toolStrip切り出し = new System.Windows.Forms.ToolStripButton();
			this.toolStripDropCalc = new System.Windows.Forms.ToolStripDropDownButton();
			this.植生指数ToolStripMenuItem1 = new ToolStripMenuItem();
			this.変化抽出ToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripDropマーク = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStrip目印 = new ToolStripMenuItem();
			this.toolStrip線 = new ToolStripMenuItem();
			this.toolStrip面 = new ToolStripMenuItem();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripマーク = new ToolStripMenuItem();
			this.toolStripDrop出力 = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripいまの画面を画像 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripGoogle = new System.Windows.Forms.ToolStripMenuItem();
			this.qGISへ出力ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip印刷 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripScale = new System.Windows.Forms.ToolStripButton();
			this.toolStripLegend = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStrip並べて表示 = new System.Windows.Forms.ToolStripButton();
			this.toolStrip連動 = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStrip縮小 = new System.Windows.Forms.ToolStripButton();
			this.toolStrip拡大 = new System.Windows.Forms.ToolStripButton();
			this.toolStripRatio = new System.Windows.Forms.ToolStripComboBox();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.toolStripXY = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripLat = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripLon = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripColor = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripValue = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripSync = new System.Windows.Forms.ToolStripStatusLabel();
			this.contextMenuModeValue = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.physToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dNToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuLatlon = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.dMSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.degToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.contextMenuModeValue.SuspendLayout();
			this.contextMenuLatlon.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip
			// 
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.編集ToolStripMenuItem,
            this.表示ToolStripMenuItem,
            this.解析ToolStripMenuItem,
            this.出力ToolStripMenuItem,
            this.ヘルプToolStripMenuItem,
            this.テストTToolStripMenuItem});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.menuStrip.Size = new System.Drawing.Size(1094, 26);
			this.menuStrip.TabIndex = 0;
			this.menuStrip.Text = "menuStrip1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.開くToolStripMenuItem,
            this.色合成ToolStripMenuItem,
            this.最近開いたファイルToolStripMenuItem,
            this.toolStripSeparator27,
            this.連番ファイルをつないで開くToolStripMenuItem,
            this.toolStripMenuChikei,
            this.toolStripMenuItem4,
            this.toolStripSeparator24,
            this.保存ToolStripMenuItem,
            this.画像として保存ToolStripMenuItem,
            this.サムネイルを作成して保存MToolStripMenuItem,
            this.toolStripSeparator11,
            this.閉じるToolStripMenuItem,
            this.全て閉じるToolStripMenuItem,
            this.toolStripSeparator25,
            this.特殊なファイルの読み込みToolStripMenuItem,
            this.toolStripSeparator13,
            this.ファイルの情報ToolStripMenuItem,
            this.toolStripSeparator4,
            this.印刷ToolStripMenuItem,
            this.toolStripSeparator17,
            this.終了ToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(85, 22);
            this.toolStripMenuItem1.Text = "ファイル(&F)";
            // 
            // 開くToolStripMenuItem
            // 
            this.開くToolStripMenuItem.Name = "開くToolStripMenuItem";
            this.開くToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.開くToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.開くToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.開くToolStripMenuItem.Text = "画像を開く(&O)...";
            this.開くToolStripMenuItem.Click += new System.EventHandler(this.開くToolStripMenuItem_Click);
            // 
            // 色合成ToolStripMenuItem
            // 
            this.色合成ToolStripMenuItem.Name = "色合成ToolStripMenuItem";
            this.色合成ToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.色合成ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.色合成ToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.色合成ToolStripMenuItem.Text = "色合成して画像を開く(&L)...";
            this.色合成ToolStripMenuItem.Click += new System.EventHandler(this.色合成ToolStripMenuItem_Click);
            // 
            // 最近開いたファイルToolStripMenuItem
            // 
            this.最近開いたファイルToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.recentFile0ToolStripMenuItem,
            this.recentFile1ToolStripMenuItem,
            this.recentFile2ToolStripMenuItem,
            this.recentFile3ToolStripMenuItem,
            this.recentFile4ToolStripMenuItem,
            this.toolStripSeparator18,
            this.最近開いたファイル一覧を消去RToolStripMenuItem});
            this.最近開いたファイルToolStripMenuItem.Enabled = false;
            this.最近開いたファイルToolStripMenuItem.Name = "最近開いたファイルToolStripMenuItem";
            this.最近開いたファイルToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.最近開いたファイルToolStripMenuItem.Text = "最近開いたファイル(&R)";
            // 
            // recentFile0ToolStripMenuItem
            // 
            this.recentFile0ToolStripMenuItem.Name = "recentFile0ToolStripMenuItem";
            this.recentFile0ToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.recentFile0ToolStripMenuItem.Text = "recentFile0";
            this.recentFile0ToolStripMenuItem.Visible = false;
            this.recentFile0ToolStripMenuItem.Click += new System.EventHandler(this.recentFile0ToolStripMenuItem_Click);
            // 
            // recentFile1ToolStripMenuItem
            // 
            this.recentFile1ToolStripMenuItem.Name = "recentFile1ToolStripMenuItem";
            this.recentFile1ToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.recentFile1ToolStripMenuItem.Text = "recentFile1";
            this.recentFile1ToolStripMenuItem.Visible = false;
            this.recentFile1ToolStripMenuItem.Click += new System.EventHandler(this.recentFile1ToolStripMenuItem_Click);
            // 
            // recentFile2ToolStripMenuItem
            // 
            this.recentFile2ToolStripMenuItem.Name = "recentFile2ToolStripMenuItem";
            this.recentFile2ToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.recentFile2ToolStripMenuItem.Text = "recentFile2";
            this.recentFile2ToolStripMenuItem.Visible = false;
            this.recentFile2ToolStripMenuItem.Click += new System.EventHandler(this.recentFile2ToolStripMenuItem_Click);
            // 
            // recentFile3ToolStripMenuItem
            // 
            this.recentFile3ToolStripMenuItem.Name = "recentFile3ToolStripMenuItem";
            this.recentFile3ToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.recentFile3ToolStripMenuItem.Text = "recentFile3";
            this.recentFile3ToolStripMenuItem.Visible = false;
            this.recentFile3ToolStripMenuItem.Click += new System.EventHandler(this.recentFile3ToolStripMenuItem_Click);
            // 
            // recentFile4ToolStripMenuItem
            // 
            this.recentFile4ToolStripMenuItem.Name = "recentFile4ToolStripMenuItem";
            this.recentFile4ToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.recentFile4ToolStripMenuItem.Text = "recentFile4";
            this.recentFile4ToolStripMenuItem.Visible = false;
            this.recentFile4ToolStripMenuItem.Click += new System.EventHandler(this.recentFile4ToolStripMenuItem_Click);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(259, 6);
            // 
            // 最近開いたファイル一覧を消去RToolStripMenuItem
            // 
            this.最近開いたファイル一覧を消去RToolStripMenuItem.Name = "最近開いたファイル一覧を消去RToolStripMenuItem";
            this.最近開いたファイル一覧を消去RToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.最近開いたファイル一覧を消去RToolStripMenuItem.Text = "最近開いたファイル一覧を消去(&R)";
            this.最近開いたファイル一覧を消去RToolStripMenuItem.Click += new System.EventHandler(this.最近開いたファイル一覧を消去RToolStripMenuItem_Click);
            // 
            // toolStripSeparator27
            // 
            this.toolStripSeparator27.Name = "toolStripSeparator27";
            this.toolStripSeparator27.Size = new System.Drawing.Size(332, 6);
            // 
            // 連番ファイルをつないで開くToolStripMenuItem
            // 
            this.連番ファイルをつないで開くToolStripMenuItem.BackColor = System.Drawing.SystemColors.Menu;
            this.連番ファイルをつないで開くToolStripMenuItem.Name = "連番ファイルをつないで開くToolStripMenuItem";
            this.連番ファイルをつないで開くToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.連番ファイルをつないで開くToolStripMenuItem.Text = "連番ファイルをつないで開く(&N)...";
            this.連番ファイルをつないで開くToolStripMenuItem.Click += new System.EventHandler(this.連番ファイルをつないで開くToolStripMenuItem_Click);
            // 
            // toolStripMenuChikei
            // 
            this.toolStripMenuChikei.Enabled = false;
            this.toolStripMenuChikei.Name = "toolStripMenuChikei";
            this.toolStripMenuChikei.Size = new System.Drawing.Size(335, 22);
            this.toolStripMenuChikei.Text = "現在の画像に合わせて連番ファイルを開く(&U)...";
            this.toolStripMenuChikei.Click += new System.EventHandler(this.toolStripMenuChikei_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(335, 22);
            this.toolStripMenuItem4.Text = "モザイク(&M)...";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.toolStripMosaic_Click);
            // 
            // toolStripSeparator24
            // 
            this.toolStripSeparator24.Name = "toolStripSeparator24";
            this.toolStripSeparator24.Size = new System.Drawing.Size(332, 6);
            // 
            // 保存ToolStripMenuItem
            // 
            this.保存ToolStripMenuItem.Enabled = false;
            this.保存ToolStripMenuItem.Name = "保存ToolStripMenuItem";
            this.保存ToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.保存ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.保存ToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.保存ToolStripMenuItem.Text = "保存(&S)...";
            this.保存ToolStripMenuItem.Click += new System.EventHandler(this.保存ToolStripMenuItem_Click);
            // 
            // 画像として保存ToolStripMenuItem
            // 
            this.画像として保存ToolStripMenuItem.Enabled = false;
            this.画像として保存ToolStripMenuItem.Name = "画像として保存ToolStripMenuItem";
            this.画像として保存ToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Alt+S";
            this.画像として保存ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt)
                        | System.Windows.Forms.Keys.S)));
            this.画像として保存ToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.画像として保存ToolStripMenuItem.Text = "画像として保存(&E)...";
            this.画像として保存ToolStripMenuItem.Click += new System.EventHandler(this.他の形式で保存ToolStripMenuItem_Click);
            // 
            // サムネイルを作成して保存MToolStripMenuItem
            // 
            this.サムネイルを作成して保存MToolStripMenuItem.Enabled = false;
            this.サムネイルを作成して保存MToolStripMenuItem.Name = "サムネイルを作成して保存MToolStripMenuItem";
            this.サムネイルを作成して保存MToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.サムネイルを作成して保存MToolStripMenuItem.Text = "サムネイルを作成して保存(M)...";
            this.サムネイルを作成して保存MToolStripMenuItem.Click += new System.EventHandler(this.サムネイルを作成して保存MToolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(332, 6);
            // 
            // 閉じるToolStripMenuItem
            // 
            this.閉じるToolStripMenuItem.Enabled = false;
            this.閉じるToolStripMenuItem.Name = "閉じるToolStripMenuItem";
            this.閉じるToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.閉じるToolStripMenuItem.Text = "閉じる(&C)";
            this.閉じるToolStripMenuItem.Click += new System.EventHandler(this.閉じるToolStripMenuItem_Click);
            // 
            // 全て閉じるToolStripMenuItem
            // 
            this.全て閉じるToolStripMenuItem.Enabled = false;
            this.全て閉じるToolStripMenuItem.Name = "全て閉じるToolStripMenuItem";
            this.全て閉じるToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.全て閉じるToolStripMenuItem.Text = "全て閉じる(&A)";
            this.全て閉じるToolStripMenuItem.Click += new System.EventHandler(this.全て閉じるToolStripMenuItem_Click);
            // 
            // toolStripSeparator25
            // 
            this.toolStripSeparator25.Name = "toolStripSeparator25";
            this.toolStripSeparator25.Size = new System.Drawing.Size(332, 6);
            // 
            // 特殊なファイルの読み込みToolStripMenuItem
            // 
            this.特殊なファイルの読み込みToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.wXtoImgからインポートToolStripMenuItem,
            this.sIGMASARのファイルToolStripMenuItem});
            this.特殊なファイルの読み込みToolStripMenuItem.Name = "特殊なファイルの読み込みToolStripMenuItem";
            this.特殊なファイルの読み込みToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.特殊なファイルの読み込みToolStripMenuItem.Text = "画像の取り込み(&I)";
            // 
            // wXtoImgからインポートToolStripMenuItem
            // 
            this.wXtoImgからインポートToolStripMenuItem.Name = "wXtoImgからインポートToolStripMenuItem";
            this.wXtoImgからインポートToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.wXtoImgからインポートToolStripMenuItem.Text = "WXtoImgから...";
            this.wXtoImgからインポートToolStripMenuItem.Click += new System.EventHandler(this.wXtoImgからインポートToolStripMenuItem_Click);
            // 
            // sIGMASARのファイルToolStripMenuItem
            // 
            this.sIGMASARのファイルToolStripMenuItem.Name = "sIGMASARのファイルToolStripMenuItem";
            this.sIGMASARのファイルToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.sIGMASARのファイルToolStripMenuItem.Text = "SIGMA-SARから...";
            this.sIGMASARのファイルToolStripMenuItem.Click += new System.EventHandler(this.sigmaSARインポートToolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(332, 6);
            // 
            // ファイルの情報ToolStripMenuItem
            // 
            this.ファイルの情報ToolStripMenuItem.Enabled = false;
            this.ファイルの情報ToolStripMenuItem.Name = "ファイルの情報ToolStripMenuItem";
            this.ファイルの情報ToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.ファイルの情報ToolStripMenuItem.Text = "ファイルのプロパティ(&T)...";
            this.ファイルの情報ToolStripMenuItem.Click += new System.EventHandler(this.ファイルの情報ToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(332, 6);
            // 
            // 印刷ToolStripMenuItem
            // 
            this.印刷ToolStripMenuItem.Enabled = false;
            this.印刷ToolStripMenuItem.Name = "印刷ToolStripMenuItem";
            this.印刷ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.印刷ToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.印刷ToolStripMenuItem.Text = "画像を印刷(&P)...";
            this.印刷ToolStripMenuItem.Click += new System.EventHandler(this.印刷ToolStripMenuItem_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(332, 6);
            // 
            // 終了ToolStripMenuItem
            // 
            this.終了ToolStripMenuItem.Name = "終了ToolStripMenuItem";
            this.終了ToolStripMenuItem.ShortcutKeyDisplayString = "Alt+F4";
            this.終了ToolStripMenuItem.Size = new System.Drawing.Size(335, 22);
            this.終了ToolStripMenuItem.Text = "終了(&X)";
            this.終了ToolStripMenuItem.Click += new System.EventHandler(this.終了ToolStripMenuItem_Click);
            // 
            // 編集ToolStripMenuItem
            // 
            this.編集ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.調整ToolStripMenuItem,
            this.色分けtoolStripMenuItem,
            this.toolStripSeparator8,
            this.目印ToolStripMenuItem,
            this.線ToolStripMenuItem,
            this.面ToolStripMenuItem,
            this.toolStripSeparator7,
            this.マーク表示ToolStripMenuItem,
            this.マークウィンドウToolStripMenuItem,
            this.toolStripSeparator21,
            this.画像の物理量の編集ToolStripMenuItem,
            this.画像の位置情報を編集GToolStripMenuItem});
            this.編集ToolStripMenuItem.Enabled = false;
            this.編集ToolStripMenuItem.Name = "編集ToolStripMenuItem";
            this.編集ToolStripMenuItem.Size = new System.Drawing.Size(61, 22);
            this.編集ToolStripMenuItem.Text = "編集(&E)";
            // 
            // 調整ToolStripMenuItem
            // 
            this.調整ToolStripMenuItem.Name = "調整ToolStripMenuItem";
            this.調整ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.調整ToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.調整ToolStripMenuItem.Text = "色・明るさ調整(&E)...";
            this.調整ToolStripMenuItem.Click += new System.EventHandler(this.調整ToolStripMenuItem_Click);
            // 
            // 色分けtoolStripMenuItem
            // 
            this.色分けtoolStripMenuItem.Name = "色分けtoolStripMenuItem";
            this.色分けtoolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.色分けtoolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.色分けtoolStripMenuItem.Text = "色分け(&R)...";
            this.色分けtoolStripMenuItem.Click += new System.EventHandler(this.色分けtoolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(232, 6);
            // 
            // 目印ToolStripMenuItem
            // 
            this.目印ToolStripMenuItem.CheckOnClick = true;
            this.目印ToolStripMenuItem.Name = "目印ToolStripMenuItem";
            this.目印ToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.目印ToolStripMenuItem.Text = "目印をつける(&P)";
            this.目印ToolStripMenuItem.CheckedChanged += new System.EventHandler(this.目印ToolStripMenuItem_CheckedChanged);
            // 
            // 線ToolStripMenuItem
            // 
            this.線ToolStripMenuItem.CheckOnClick = true;
            this.線ToolStripMenuItem.Name = "線ToolStripMenuItem";
            this.線ToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.線ToolStripMenuItem.Text = "線をひく(&L)";
            this.線ToolStripMenuItem.CheckedChanged += new System.EventHandler(this.線ToolStripMenuItem_CheckedChanged);
            // 
            // 面ToolStripMenuItem
            // 
            this.面ToolStripMenuItem.CheckOnClick = true;
            this.面ToolStripMenuItem.Name = "面ToolStripMenuItem";
            this.面ToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.面ToolStripMenuItem.Text = "多角形でかこむ(&Y)";
            this.面ToolStripMenuItem.CheckedChanged += new System.EventHandler(this.面ToolStripMenuItem_CheckedChanged);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(232, 6);
            // 
            // マーク表示ToolStripMenuItem
            // 
            this.マーク表示ToolStripMenuItem.Checked = true;
            this.マーク表示ToolStripMenuItem.CheckOnClick = true;
            this.マーク表示ToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.マーク表示ToolStripMenuItem.Name = "マーク表示ToolStripMenuItem";
            this.マーク表示ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
            this.マーク表示ToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.マーク表示ToolStripMenuItem.Text = "マークの表示(&M)";
            this.マーク表示ToolStripMenuItem.CheckedChanged += new System.EventHandler(this.マーク表示ToolStripMenuItem_CheckedChanged);
            // 
            // マークウィンドウToolStripMenuItem
            // 
            this.マークウィンドウToolStripMenuItem.Name = "マークウィンドウToolStripMenuItem";
            this.マークウィンドウToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.マークウィンドウToolStripMenuItem.Text = "マークの管理(&N)...";
            this.マークウィンドウToolStripMenuItem.Visible = false;
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            this.toolStripSeparator21.Size = new System.Drawing.Size(232, 6);
            // 
            // 画像の物理量の編集ToolStripMenuItem
            // 
            this.画像の物理量の編集ToolStripMenuItem.Name = "画像の物理量の編集ToolStripMenuItem";
            this.画像の物理量の編集ToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.画像の物理量の編集ToolStripMenuItem.Text = "物理量情報の編集(&Q)...";
            this.画像の物理量の編集ToolStripMenuItem.Click += new System.EventHandler(this.画像の物理量を編集ToolStripMenuItem_Click);
            // 
            // 画像の位置情報を編集GToolStripMenuItem
            // 
            this.画像の位置情報を編集GToolStripMenuItem.Name = "画像の位置情報を編集GToolStripMenuItem";
            this.画像の位置情報を編集GToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.画像の位置情報を編集GToolStripMenuItem.Text = "地理情報の編集(&G)...";
            this.画像の位置情報を編集GToolStripMenuItem.Click += new System.EventHandler(this.画像の位置情報を編集GToolStripMenuItem_Click);
            // 
            // 表示ToolStripMenuItem
            // 
            this.表示ToolStripMenuItem.Checked = true;
            this.表示ToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.表示ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.拡大ToolStripMenuItem,
            this.縮小ToolStripMenuItem,
            this.toolStripSeparator3,
            this.縮尺表示ToolStripMenuItem,
            this.凡例表示ToolStripMenuItem,
            this.縮尺凡例表示の設定ToolStripMenuItem,
            this.toolStripSeparator22,
            this.並べて表示ToolStripMenuItem,
            this.表示を連動ToolStripMenuItem,
            this.順番toolStripMenuItem,
            this.toolStripSeparator5,
            this.他の画像とリンクLToolStripMenuItem,
            this.リンクを全て解除ToolStripMenuItem,
            this.toolStripSeparator26,
            this.ツールバーToolStripMenuItem,
            this.ステータスバーToolStripMenuItem});
            this.表示ToolStripMenuItem.Name = "表示ToolStripMenuItem";
            this.表示ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.表示ToolStripMenuItem.Size = new System.Drawing.Size(62, 22);
            this.表示ToolStripMenuItem.Text = "表示(&V)";
            // 
            // 拡大ToolStripMenuItem
            // 
            this.拡大ToolStripMenuItem.Enabled = false;
            this.拡大ToolStripMenuItem.Name = "拡大ToolStripMenuItem";
            this.拡大ToolStripMenuItem.ShortcutKeyDisplayString = "+";
            this.拡大ToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.拡大ToolStripMenuItem.Text = "拡大(&I)";
            this.拡大ToolStripMenuItem.Click += new System.EventHandler(this.拡大ToolStripMenuItem_Click);
            // 
            // 縮小ToolStripMenuItem
            // 
            this.縮小ToolStripMenuItem.Enabled = false;
            this.縮小ToolStripMenuItem.Name = "縮小ToolStripMenuItem";
            this.縮小ToolStripMenuItem.ShortcutKeyDisplayString = "-";
            this.縮小ToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.縮小ToolStripMenuItem.Text = "縮小(&O)";
            this.縮小ToolStripMenuItem.Click += new System.EventHandler(this.縮小ToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(237, 6);
            // 
            // 縮尺表示ToolStripMenuItem
            // 
            this.縮尺表示ToolStripMenuItem.CheckOnClick = true;
            this.縮尺表示ToolStripMenuItem.Enabled = false;
            this.縮尺表示ToolStripMenuItem.Name = "縮尺表示ToolStripMenuItem";
            this.縮尺表示ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F9;
            this.縮尺表示ToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.縮尺表示ToolStripMenuItem.Text = "縮尺の表示(&C)";
            this.縮尺表示ToolStripMenuItem.Click += new System.EventHandler(this.縮尺表示ToolStripMenuItem_Click);
            // 
            // 凡例表示ToolStripMenuItem
            // 
            this.凡例表示ToolStripMenuItem.CheckOnClick = true;
            this.凡例表示ToolStripMenuItem.Enabled = false;
            this.凡例表示ToolStripMenuItem.Name = "凡例表示ToolStripMenuItem";
            this.凡例表示ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.凡例表示ToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.凡例表示ToolStripMenuItem.Text = "凡例(はんれい)の表示(&L)";
            this.凡例表示ToolStripMenuItem.Click += new System.EventHandler(this.凡例表示ToolStripMenuItem_Click);
            // 
            // 縮尺凡例表示の設定ToolStripMenuItem
            // 
            this.縮尺凡例表示の設定ToolStripMenuItem.Enabled = false;
            this.縮尺凡例表示の設定ToolStripMenuItem.Name = "縮尺凡例表示の設定ToolStripMenuItem";
            this.縮尺凡例表示の設定ToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.縮尺凡例表示の設定ToolStripMenuItem.Text = "縮尺・凡例表示の設定(&P)...";
            this.縮尺凡例表示の設定ToolStripMenuItem.Click += new System.EventHandler(this.凡例縮尺表示の設定ToolStripMenuItem_Click);
            // 
            // toolStripSeparator22
            // 
            this.toolStripSeparator22.Name = "toolStripSeparator22";
            this.toolStripSeparator22.Size = new System.Drawing.Size(237, 6);
            // 
            // 並べて表示ToolStripMenuItem
            // 
            this.並べて表示ToolStripMenuItem.Checked = true;
            this.並べて表示ToolStripMenuItem.CheckOnClick = true;
            this.並べて表示ToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.並べて表示ToolStripMenuItem.Name = "並べて表示ToolStripMenuItem";
            this.並べて表示ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.並べて表示ToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.並べて表示ToolStripMenuItem.Text = "画像を並べる(&T)";
            this.並べて表示ToolStripMenuItem.CheckedChanged += new System.EventHandler(this.並べて表示ToolStripMenuItem_CheckedChanged);
            // 
            // 表示を連動ToolStripMenuItem
            // 
            this.表示を連動ToolStripMenuItem.CheckOnClick = true;
            this.表示を連動ToolStripMenuItem.Name = "表示を連動ToolStripMenuItem";
            this.表示を連動ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F12;
            this.表示を連動ToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.表示を連動ToolStripMenuItem.Text = "画像の連動(&S)";
            this.表示を連動ToolStripMenuItem.CheckedChanged += new System.EventHandler(this.表示を連動ToolStripMenuItem_CheckedChanged);
            // 
            // 順番toolStripMenuItem
            // 
            this.順番toolStripMenuItem.Enabled = false;
            this.順番toolStripMenuItem.Name = "順番toolStripMenuItem";
            this.順番toolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.順番toolStripMenuItem.Text = "順番の並べ替え(&R)...";
            this.順番toolStripMenuItem.Click += new System.EventHandler(this.順番toolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(237, 6);
            // 
            // 他の画像とリンクLToolStripMenuItem
            // 
            this.他の画像とリンクLToolStripMenuItem.Enabled = false;
            this.他の画像とリンクLToolStripMenuItem.Name = "他の画像とリンクLToolStripMenuItem";
            this.他の画像とリンクLToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.他の画像とリンクLToolStripMenuItem.Text = "他の画像とリンク(&N)...";
            this.他の画像とリンクLToolStripMenuItem.Click += new System.EventHandler(this.他の画像とリンクToolStripMenuItem_Click);
            // 
            // リンクを全て解除ToolStripMenuItem
            // 
            this.リンクを全て解除ToolStripMenuItem.Enabled = false;
            this.リンクを全て解除ToolStripMenuItem.Name = "リンクを全て解除ToolStripMenuItem";
            this.リンクを全て解除ToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.リンクを全て解除ToolStripMenuItem.Text = "リンクを全て解除(D)";
            this.リンクを全て解除ToolStripMenuItem.Click += new System.EventHandler(this.リンクを全て解除ToolStripMenuItem_Click);
            // 
            // toolStripSeparator26
            // 
            this.toolStripSeparator26.Name = "toolStripSeparator26";
            this.toolStripSeparator26.Size = new System.Drawing.Size(237, 6);
            // 
            // ツールバーToolStripMenuItem
            // 
            this.ツールバーToolStripMenuItem.Checked = true;
            this.ツールバーToolStripMenuItem.CheckOnClick = true;
            this.ツールバーToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ツールバーToolStripMenuItem.Name = "ツールバーToolStripMenuItem";
            this.ツールバーToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.ツールバーToolStripMenuItem.Text = "ツールバーの表示(&B)";
            this.ツールバーToolStripMenuItem.CheckedChanged += new System.EventHandler(this.ツールバーToolStripMenuItem_CheckedChanged);
            // 
            // ステータスバーToolStripMenuItem
            // 
            this.ステータスバーToolStripMenuItem.Checked = true;
            this.ステータスバーToolStripMenuItem.CheckOnClick = true;
            this.ステータスバーToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ステータスバーToolStripMenuItem.Name = "ステータスバーToolStripMenuItem";
            this.ステータスバーToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.ステータスバーToolStripMenuItem.Text = "ステータスバーの表示(&A)";
            this.ステータスバーToolStripMenuItem.CheckedChanged += new System.EventHandler(this.ステータスバーToolStripMenuItem_CheckedChanged);
            // 
            // 解析ToolStripMenuItem
            // 
            this.解析ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.切り出しToolStripMenuItem,
            this.toolStripSeparator9,
            this.解像度の変更ToolStripMenuItem,
            this.座標変換ToolStripMenuItem,
            this.他の画像と位置合わせCToolStripMenuItem,
            this.toolStripSeparator19,
            this.パンシャープンToolStripMenuItem,
            this.toolStripSeparator6,
            this.標高データの解析ToolStripMenuItem,
            this.計算ToolStripMenuItem});
            this.解析ToolStripMenuItem.Enabled = false;
            this.解析ToolStripMenuItem.Name = "解析ToolStripMenuItem";
            this.解析ToolStripMenuItem.Size = new System.Drawing.Size(61, 22);
            this.解析ToolStripMenuItem.Text = "処理(&P)";
            // 
            // 切り出しToolStripMenuItem
            // 
            this.切り出しToolStripMenuItem.CheckOnClick = true;
            this.切り出しToolStripMenuItem.Name = "切り出しToolStripMenuItem";
            this.切り出しToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.切り出しToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.切り出しToolStripMenuItem.Text = "切り出し(&T)";
            this.切り出しToolStripMenuItem.Click += new System.EventHandler(this.切り抜きToolStripMenuItem_CheckedChanged);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(211, 6);
            // 
            // 解像度の変更ToolStripMenuItem
            // 
            this.解像度の変更ToolStripMenuItem.Name = "解像度の変更ToolStripMenuItem";
            this.解像度の変更ToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.解像度の変更ToolStripMenuItem.Text = "解像度の変換(&R)";
            this.解像度の変更ToolStripMenuItem.Click += new System.EventHandler(this.解像度の変更ToolStripMenuItem_Click);
            // 
            // 座標変換ToolStripMenuItem
            // 
            this.座標変換ToolStripMenuItem.Name = "座標変換ToolStripMenuItem";
            this.座標変換ToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.座標変換ToolStripMenuItem.Text = "座標系の変換(&P)";
            this.座標変換ToolStripMenuItem.Click += new System.EventHandler(this.座標変換ToolStripMenuItem_Click);
            // 
            // 他の画像と位置合わせCToolStripMenuItem
            // 
            this.他の画像と位置合わせCToolStripMenuItem.Name = "他の画像と位置合わせCToolStripMenuItem";
            this.他の画像と位置合わせCToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.他の画像と位置合わせCToolStripMenuItem.Text = "他の画像と位置合わせ(&C)";
            this.他の画像と位置合わせCToolStripMenuItem.Click += new System.EventHandler(this.他の画像と位置合わせToolStripMenuItem_Click);
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            this.toolStripSeparator19.Size = new System.Drawing.Size(211, 6);
            // 
            // パンシャープンToolStripMenuItem
            // 
            this.パンシャープンToolStripMenuItem.Name = "パンシャープンToolStripMenuItem";
            this.パンシャープンToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.パンシャープンToolStripMenuItem.Text = "パンシャープン(&S)...";
            this.パンシャープンToolStripMenuItem.Click += new System.EventHandler(this.パンシャープンToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(211, 6);
            // 
            // 標高データの解析ToolStripMenuItem
            // 
            this.標高データの解析ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dEMから傾斜ToolStripMenuItem,
            this.斜面方向ToolStripMenuItem,
            this.陰影図ToolStripMenuItem});
            this.標高データの解析ToolStripMenuItem.Name = "標高データの解析ToolStripMenuItem";
            this.標高データの解析ToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.標高データの解析ToolStripMenuItem.Text = "標高データの解析(&E)";
            // 
            // dEMから傾斜ToolStripMenuItem
            // 
            this.dEMから傾斜ToolStripMenuItem.Name = "dEMから傾斜ToolStripMenuItem";
            this.dEMから傾斜ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.dEMから傾斜ToolStripMenuItem.Text = "傾斜";
            this.dEMから傾斜ToolStripMenuItem.Click += new System.EventHandler(this.傾斜ToolStripMenuItem_Click);
            // 
            // 斜面方向ToolStripMenuItem
            // 
            this.斜面方向ToolStripMenuItem.Name = "斜面方向ToolStripMenuItem";
            this.斜面方向ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.斜面方向ToolStripMenuItem.Text = "斜面方位";
            this.斜面方向ToolStripMenuItem.Click += new System.EventHandler(this.斜面方向ToolStripMenuItem_Click);
            // 
            // 陰影図ToolStripMenuItem
            // 
            this.陰影図ToolStripMenuItem.Name = "陰影図ToolStripMenuItem";
            this.陰影図ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.陰影図ToolStripMenuItem.Text = "陰影図";
            this.陰影図ToolStripMenuItem.Click += new System.EventHandler(this.陰影図ToolStripMenuItem_Click);
            // 
            // 計算ToolStripMenuItem
            // 
            this.計算ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.植生指数ToolStripMenuItem,
            this.簡単な計算変化抽出DToolStripMenuItem,
            this.高度な計算任意の計算式ToolStripMenuItem});
            this.計算ToolStripMenuItem.Name = "計算ToolStripMenuItem";
            this.計算ToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.計算ToolStripMenuItem.Text = "計算(&A)";
            // 
            // 植生指数ToolStripMenuItem
            // 
            this.植生指数ToolStripMenuItem.Name = "植生指数ToolStripMenuItem";
            this.植生指数ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.植生指数ToolStripMenuItem.Size = new System.Drawing.Size(277, 22);
            this.植生指数ToolStripMenuItem.Text = "植生指数(バンド間演算)(&I)...";
            this.植生指数ToolStripMenuItem.Click += new System.EventHandler(this.植生指数ToolStripMenuItem_Click);
            // 
            // 簡単な計算変化抽出DToolStripMenuItem
            // 
            this.簡単な計算変化抽出DToolStripMenuItem.Name = "簡単な計算変化抽出DToolStripMenuItem";
            this.簡単な計算変化抽出DToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.簡単な計算変化抽出DToolStripMenuItem.Size = new System.Drawing.Size(277, 22);
            this.簡単な計算変化抽出DToolStripMenuItem.Text = "変化抽出(画像間演算)(&D)...";
            this.簡単な計算変化抽出DToolStripMenuItem.Click += new System.EventHandler(this.変化抽出DToolStripMenuItem_Click);
            // 
            // 高度な計算任意の計算式ToolStripMenuItem
            // 
            this.高度な計算任意の計算式ToolStripMenuItem.Name = "高度な計算任意の計算式ToolStripMenuItem";
            this.高度な計算任意の計算式ToolStripMenuItem.Size = new System.Drawing.Size(277, 22);
            this.高度な計算任意の計算式ToolStripMenuItem.Text = "任意の式による計算(&A)...";
            this.高度な計算任意の計算式ToolStripMenuItem.Click += new System.EventHandler(this.高度な計算ToolStripMenuItem_Click);
            // 
            // 出力ToolStripMenuItem
            // 
            this.出力ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.現在の表示をクリップボードにコピーToolStripMenuItem,
            this.現在の表示を画像として保存ToolStripMenuItem,
            this.toolStripSeparator12,
            this.GoogleToolStripMenuItem,
            this.toolStripMenuItemGoogleDetail,
            this.toolStripSeparator16,
            this.qGISへ出力QToolStripMenuItem,
            this.toolStripSeparator14,
            this.toolStripMenuItem2});
            this.出力ToolStripMenuItem.Enabled = false;
            this.出力ToolStripMenuItem.Name = "出力ToolStripMenuItem";
            this.出力ToolStripMenuItem.Size = new System.Drawing.Size(63, 22);
            this.出力ToolStripMenuItem.Text = "出力(&O)";
            // 
            // 現在の表示をクリップボードにコピーToolStripMenuItem
            // 
            this.現在の表示をクリップボードにコピーToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.表示部分をクリップボードToolStripMenuItem,
            this.今の画面をクリップボードToolStripMenuItem1});
            this.現在の表示をクリップボードにコピーToolStripMenuItem.Name = "現在の表示をクリップボードにコピーToolStripMenuItem";
            this.現在の表示をクリップボードにコピーToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.現在の表示をクリップボードにコピーToolStripMenuItem.Text = "画面をクリップボードにコピー(&C)";
            // 
            // 表示部分をクリップボードToolStripMenuItem
            // 
            this.表示部分をクリップボードToolStripMenuItem.Name = "表示部分をクリップボードToolStripMenuItem";
            this.表示部分をクリップボードToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.表示部分をクリップボードToolStripMenuItem.Size = new System.Drawing.Size(297, 22);
            this.表示部分をクリップボードToolStripMenuItem.Text = "アクティブなウィンドウのみ(&S)";
            this.表示部分をクリップボードToolStripMenuItem.Click += new System.EventHandler(this.表示部分をクリップボードToolStripMenuItem_Click);
            // 
            // 今の画面をクリップボードToolStripMenuItem1
            // 
            this.今の画面をクリップボードToolStripMenuItem1.Name = "今の画面をクリップボードToolStripMenuItem1";
            this.今の画面をクリップボードToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.C)));
            this.今の画面をクリップボードToolStripMenuItem1.Size = new System.Drawing.Size(297, 22);
            this.今の画面をクリップボードToolStripMenuItem1.Text = "すべてのウィンドウ(&A)";
            this.今の画面をクリップボードToolStripMenuItem1.Click += new System.EventHandler(this.今の画面をクリップボードToolStripMenuItem1_Click);
            // 
            // 現在の表示を画像として保存ToolStripMenuItem
            // 
            this.現在の表示を画像として保存ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem3,
            this.今の画面を画像ToolStripMenuItem});
            this.現在の表示を画像として保存ToolStripMenuItem.Name = "現在の表示を画像として保存ToolStripMenuItem";
            this.現在の表示を画像として保存ToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.現在の表示を画像として保存ToolStripMenuItem.Text = "画面を画像として保存(&I)";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(262, 22);
            this.toolStripMenuItem3.Text = "アクティブなウィンドウのみ(&S)...";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.表示部分を画像ToolStripMenuItem_Click);
            // 
            // 今の画面を画像ToolStripMenuItem
            // 
            this.今の画面を画像ToolStripMenuItem.Name = "今の画面を画像ToolStripMenuItem";
            this.今の画面を画像ToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.今の画面を画像ToolStripMenuItem.Text = "すべてのウィンドウ(&A)...";
            this.今の画面を画像ToolStripMenuItem.Click += new System.EventHandler(this.今の画面を画像ToolStripMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(269, 6);
            // 
            // GoogleToolStripMenuItem
            // 
            this.GoogleToolStripMenuItem.Name = "GoogleToolStripMenuItem";
            this.GoogleToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
            this.GoogleToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.GoogleToolStripMenuItem.Text = "GoogleEarthで表示(&G)...";
            this.GoogleToolStripMenuItem.Click += new System.EventHandler(this.GoogleToolStripMenuItem_Click);
            // 
            // toolStripMenuItemGoogleDetail
            // 
            this.toolStripMenuItemGoogleDetail.Name = "toolStripMenuItemGoogleDetail";
            this.toolStripMenuItemGoogleDetail.Size = new System.Drawing.Size(272, 22);
            this.toolStripMenuItemGoogleDetail.Text = "GoogleEarthで表示(詳細設定)(&H)...";
            this.toolStripMenuItemGoogleDetail.Click += new System.EventHandler(this.toolStripMenuItemGoogleDetail_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(269, 6);
            // 
            // qGISへ出力QToolStripMenuItem
            // 
            this.qGISへ出力QToolStripMenuItem.Name = "qGISへ出力QToolStripMenuItem";
            this.qGISへ出力QToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.qGISへ出力QToolStripMenuItem.Text = "QGISへ出力(&Q)...";
            this.qGISへ出力QToolStripMenuItem.Click += new System.EventHandler(this.qGISへ出力QToolStripMenuItem_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(269, 6);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.ShortcutKeyDisplayString = "Ctrl+P";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(272, 22);
            this.toolStripMenuItem2.Text = "画像を印刷(&P)...";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.印刷ToolStripMenuItem_Click);
            // 
            // ヘルプToolStripMenuItem
            // 
            this.ヘルプToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.サポートする形式ToolStripMenuItem,
            this.使い方ToolStripMenuItem,
            this.toolStripSeparator23,
            this.バージョン情報ToolStripMenuItem});
            this.ヘルプToolStripMenuItem.Name = "ヘルプToolStripMenuItem";
            this.ヘルプToolStripMenuItem.Size = new System.Drawing.Size(75, 22);
            this.ヘルプToolStripMenuItem.Text = "ヘルプ(&H)";
            // 
            // サポートする形式ToolStripMenuItem
            // 
            this.サポートする形式ToolStripMenuItem.Name = "サポートする形式ToolStripMenuItem";
            this.サポートする形式ToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.サポートする形式ToolStripMenuItem.Text = "対応しているファイル形式(&S)...";
            this.サポートする形式ToolStripMenuItem.Click += new System.EventHandler(this.サポートする形式ToolStripMenuItem_Click);
            // 
            // 使い方ToolStripMenuItem
            // 
            this.使い方ToolStripMenuItem.Name = "使い方ToolStripMenuItem";
            this.使い方ToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.使い方ToolStripMenuItem.Text = "使い方(&H)";
            this.使い方ToolStripMenuItem.Click += new System.EventHandler(this.使い方ToolStripMenuItem_Click);
            // 
            // toolStripSeparator23
            // 
            this.toolStripSeparator23.Name = "toolStripSeparator23";
            this.toolStripSeparator23.Size = new System.Drawing.Size(247, 6);
            // 
            // バージョン情報ToolStripMenuItem
            // 
            this.バージョン情報ToolStripMenuItem.Name = "バージョン情報ToolStripMenuItem";
            this.バージョン情報ToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.バージョン情報ToolStripMenuItem.Text = "バージョン情報(&A)";
            this.バージョン情報ToolStripMenuItem.Click += new System.EventHandler(this.バージョン情報ToolStripMenuItem_Click);
            this.バージョン情報ToolStripMenuItem.MouseDown += new System.Windows.Forms.MouseEventHandler(this.バージョン情報ToolStripMenuItem_MouseDown);
            // 
            // テストTToolStripMenuItem
            // 
            this.テストTToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.高度な読み込みtoolStripMenuItem,
            this.立体出力ToolStripMenuItem,
            this.カラーコードテストToolStripMenuItem,
            this.フィルタToolStripMenuItem,
            this.フィルタ2ToolStripMenuItem,
            this.バイラテラルフィルタToolStripMenuItem,
            this.位相フィルタToolStripMenuItem,
            this.位相低解像度化ToolStripMenuItem,
            this.pixelTrackingToolStripMenuItem,
            this.pixelTrackingWideToolStripMenuItem,
            this.pixelTracking対応点調整ToolStripMenuItem,
            this.最大値ToolStripMenuItem,
            this.statToolStripMenuItem,
            this.classValidationToolStripMenuItem,
            this.classValidationCrToolStripMenuItem,
            this.カタログToolStripMenuItem,
            this.シャープネスToolStripMenuItem,
            this.dEM穴埋めToolStripMenuItem,
            this.レリーフ化ToolStripMenuItem,
            this.アナグリフToolStripMenuItem,
            this.分類図平滑化ToolStripMenuItem,
            this.分類図ミクセル除去ToolStripMenuItem,
            this.画像比較ToolStripMenuItem});
            this.テストTToolStripMenuItem.ForeColor = System.Drawing.Color.Red;
            this.テストTToolStripMenuItem.Name = "テストTToolStripMenuItem";
            this.テストTToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.テストTToolStripMenuItem.Text = "デバッグモード(&X)";
            this.テストTToolStripMenuItem.Visible = false;
            // 
            // 高度な読み込みtoolStripMenuItem
            // 
            this.高度な読み込みtoolStripMenuItem.Name = "高度な読み込みtoolStripMenuItem";
            this.高度な読み込みtoolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.Alt)
                        | System.Windows.Forms.Keys.O)));
            this.高度な読み込みtoolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.高度な読み込みtoolStripMenuItem.Text = "高度な読み込み(&V)...";
            this.高度な読み込みtoolStripMenuItem.Click += new System.EventHandler(this.高度な読み込みtoolStripMenuItem_Click);
            // 
            // 立体出力ToolStripMenuItem
            // 
            this.立体出力ToolStripMenuItem.Name = "立体出力ToolStripMenuItem";
            this.立体出力ToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.立体出力ToolStripMenuItem.Text = "3Dで出力";
            this.立体出力ToolStripMenuItem.Click += new System.EventHandler(this.立体出力ToolStripMenuItem_Click);
            // 
            // カラーコードテストToolStripMenuItem
            // 
            this.カラーコードテストToolStripMenuItem.Name = "カラーコードテストToolStripMenuItem";
            this.カラーコードテストToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.カラーコードテストToolStripMenuItem.Text = "カラーコードテスト";
            this.カラーコードテストToolStripMenuItem.Click += new System.EventHandler(this.カラーコードテストToolStripMenuItem_Click);
            // 
            // フィルタToolStripMenuItem
            // 
            this.フィルタToolStripMenuItem.Name = "フィルタToolStripMenuItem";
            this.フィルタToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.フィルタToolStripMenuItem.Text = "ガウシアンフィルタ";
            this.フィルタToolStripMenuItem.Click += new System.EventHandler(this.ガウシアンフィルタToolStripMenuItem_Click);
            // 
            // フィルタ2ToolStripMenuItem
            // 
            this.フィルタ2ToolStripMenuItem.Name = "フィルタ2ToolStripMenuItem";
            this.フィルタ2ToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.フィルタ2ToolStripMenuItem.Text = "テクスチャ";
            this.フィルタ2ToolStripMenuItem.Click += new System.EventHandler(this.テクスチャToolStripMenuItem_Click);
            // 
            // バイラテラルフィルタToolStripMenuItem
            // 
            this.バイラテラルフィルタToolStripMenuItem.Name = "バイラテラルフィルタToolStripMenuItem";
            this.バイラテラルフィルタToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.バイラテラルフィルタToolStripMenuItem.Text = "標準偏差";
            this.バイラテラルフィルタToolStripMenuItem.Click += new System.EventHandler(this.標準偏差ToolStripMenuItem_Click);
            // 
            // 位相フィルタToolStripMenuItem
            // 
            this.位相フィルタToolStripMenuItem.Name = "位相フィルタToolStripMenuItem";
            this.位相フィルタToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.位相フィルタToolStripMenuItem.Text = "位相フィルタ";
            this.位相フィルタToolStripMenuItem.Click += new System.EventHandler(this.位相フィルタToolStripMenuItem_Click);
            // 
            // 位相低解像度化ToolStripMenuItem
            // 
            this.位相低解像度化ToolStripMenuItem.Name = "位相低解像度化ToolStripMenuItem";
            this.位相低解像度化ToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.位相低解像度化ToolStripMenuItem.Text = "位相低解像度化";
            this.位相低解像度化ToolStripMenuItem.Click += new System.EventHandler(this.位相低解像度化ToolStripMenuItem_Click);
            // 
            // pixelTrackingToolStripMenuItem
            // 
            this.pixelTrackingToolStripMenuItem.Name = "pixelTrackingToolStripMenuItem";
            this.pixelTrackingToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.pixelTrackingToolStripMenuItem.Text = "PixelTracking(local)";
            this.pixelTrackingToolStripMenuItem.Click += new System.EventHandler(this.pixelTrackingToolStripMenuItem_Click);
            // 
            // pixelTrackingWideToolStripMenuItem
            // 
            this.pixelTrackingWideToolStripMenuItem.Name = "pixelTrackingWideToolStripMenuItem";
            this.pixelTrackingWideToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.pixelTrackingWideToolStripMenuItem.Text = "PixelTracking(Wide)";
            this.pixelTrackingWideToolStripMenuItem.Click += new System.EventHandler(this.pixelTrackingWideToolStripMenuItem_Click);
            // 
            // pixelTracking対応点調整ToolStripMenuItem
            // 
            this.pixelTracking対応点調整ToolStripMenuItem.Name = "pixelTracking対応点調整ToolStripMenuItem";
            this.pixelTracking対応点調整ToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.pixelTracking対応点調整ToolStripMenuItem.Text = "pixelTracking(対応点調整)";
            this.pixelTracking対応点調整ToolStripMenuItem.Click += new System.EventHandler(this.pixelTracking対応点調整ToolStripMenuItem_Click);
            // 
            // 最大値ToolStripMenuItem
            // 
            this.最大値ToolStripMenuItem.Name = "最大値ToolStripMenuItem";
            this.最大値ToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.最大値ToolStripMenuItem.Text = "最大値フィルタ";
            this.最大値ToolStripMenuItem.Click += new System.EventHandler(this.最大値ToolStripMenuItem_Click);
            // 
            // statToolStripMenuItem
            // 
            this.statToolStripMenuItem.Name = "statToolStripMenuItem";
            this.statToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.statToolStripMenuItem.Text = "統計量算出";
            this.statToolStripMenuItem.Click += new System.EventHandler(this.statToolStripMenuItem_Click);
            // 
            // classValidationToolStripMenuItem
            // 
            this.classValidationToolStripMenuItem.Name = "classValidationToolStripMenuItem";
            this.classValidationToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.classValidationToolStripMenuItem.Text = "精度検証";
            this.classValidationToolStripMenuItem.Click += new System.EventHandler(this.classValidationToolStripMenuItem_Click);
            // 
            // classValidationCrToolStripMenuItem
            // 
            this.classValidationCrToolStripMenuItem.Name = "classValidationCrToolStripMenuItem";
            this.classValidationCrToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.classValidationCrToolStripMenuItem.Text = "精度検証-補助データあり";
            this.classValidationCrToolStripMenuItem.Click += new System.EventHandler(this.classValidationCrToolStripMenuItem_Click);
            // 
            // カタログToolStripMenuItem
            // 
            this.カタログToolStripMenuItem.Name = "カタログToolStripMenuItem";
            this.カタログToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.カタログToolStripMenuItem.Text = "カタログ";
            this.カタログToolStripMenuItem.Click += new System.EventHandler(this.カタログToolStripMenuItem_Click);
            // 
            // シャープネスToolStripMenuItem
            // 
            this.シャープネスToolStripMenuItem.Name = "シャープネスToolStripMenuItem";
            this.シャープネスToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.シャープネスToolStripMenuItem.Text = "シャープネス";
            this.シャープネスToolStripMenuItem.Click += new System.EventHandler(this.シャープネスToolStripMenuItem_Click);
            // 
            // dEM穴埋めToolStripMenuItem
            // 
            this.dEM穴埋めToolStripMenuItem.Name = "dEM穴埋めToolStripMenuItem";
            this.dEM穴埋めToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.dEM穴埋めToolStripMenuItem.Text = "DEM穴埋め";
            this.dEM穴埋めToolStripMenuItem.Click += new System.EventHandler(this.dEM穴埋めToolStripMenuItem_Click);
            // 
            // レリーフ化ToolStripMenuItem
            // 
            this.レリーフ化ToolStripMenuItem.Name = "レリーフ化ToolStripMenuItem";
            this.レリーフ化ToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.レリーフ化ToolStripMenuItem.Text = "レリーフ化";
            this.レリーフ化ToolStripMenuItem.Click += new System.EventHandler(this.レリーフ化ToolStripMenuItem_Click);
            // 
            // アナグリフToolStripMenuItem
            // 
            this.アナグリフToolStripMenuItem.Name = "アナグリフToolStripMenuItem";
            this.アナグリフToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.アナグリフToolStripMenuItem.Text = "アナグリフ";
            this.アナグリフToolStripMenuItem.Click += new System.EventHandler(this.アナグリフToolStripMenuItem_Click);
            // 
            // 分類図平滑化ToolStripMenuItem
            // 
            this.分類図平滑化ToolStripMenuItem.Name = "分類図平滑化ToolStripMenuItem";
            this.分類図平滑化ToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.分類図平滑化ToolStripMenuItem.Text = "分類図平滑化";
            this.分類図平滑化ToolStripMenuItem.Click += new System.EventHandler(this.分類図平滑化ToolStripMenuItem_Click);
            // 
            // 分類図ミクセル除去ToolStripMenuItem
            // 
            this.分類図ミクセル除去ToolStripMenuItem.Name = "分類図ミクセル除去ToolStripMenuItem";
            this.分類図ミクセル除去ToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.分類図ミクセル除去ToolStripMenuItem.Text = "分類図ミクセル除去";
            this.分類図ミクセル除去ToolStripMenuItem.Click += new System.EventHandler(this.分類図ミクセル除去ToolStripMenuItem_Click);
            // 
            // 画像比較ToolStripMenuItem
            // 
            this.画像比較ToolStripMenuItem.Name = "画像比較ToolStripMenuItem";
            this.画像比較ToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.画像比較ToolStripMenuItem.Text = "2画像比較";
            this.画像比較ToolStripMenuItem.Click += new System.EventHandler(this.画像比較ToolStripMenuItem_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStrip開く,
            this.toolStrip色合成,
            this.toolStrip保存,
            this.toolStrip閉じる,
            this.toolStripSeparator15,
            this.toolStrip調整,
            this.toolStrip色分け,
            this.toolStrip切り出し,
            this.toolStripDropCalc,
            this.toolStripDropマーク,
            this.toolStripDrop出力,
            this.toolStripSeparator1,
            this.toolStripScale,
            this.toolStripLegend,
            this.toolStripSeparator2,
            this.toolStrip並べて表示,
            this.toolStrip連動,
            this.toolStripSeparator20,
            this.toolStrip縮小,
            this.toolStrip拡大,
            this.toolStripRatio});
			this.toolStrip.Location = new System.Drawing.Point(0, 26);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip.Size = new System.Drawing.Size(1094, 30);
			this.toolStrip.TabIndex = 1;
			this.toolStrip.Text = "toolStrip1";
			// 
			// toolStrip開く
			// 
			this.toolStrip開く.BackColor = System.Drawing.SystemColors.Control;
			this.toolStrip開く.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStrip開く.Image = global::Eisei.Properties.Resources.Open;
			this.toolStrip開く.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStrip開く.Margin = new System.Windows.Forms.Padding(1);
			this.toolStrip開く.Name = "toolStrip開く";
			this.toolStrip開く.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStrip開く.Size = new System.Drawing.Size(58, 28);
			this.toolStrip開く.Text = "開く";
			this.toolStrip開く.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
			this.toolStrip開く.ToolTipText = "ひらく";
			this.toolStrip開く.Click += new System.EventHandler(this.開くToolStripMenuItem_Click);
			// 
			// toolStrip色合成
			// 
			this.toolStrip色合成.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStrip色合成.Image = ((System.Drawing.Image)(resources.GetObject("toolStrip色合成.Image")));
			this.toolStrip色合成.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStrip色合成.Margin = new System.Windows.Forms.Padding(1);
			this.toolStrip色合成.Name = "toolStrip色合成";
			this.toolStrip色合成.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStrip色合成.Size = new System.Drawing.Size(80, 28);
			this.toolStrip色合成.Text = "色合成";
			this.toolStrip色合成.ToolTipText = "いろごうせい";
			this.toolStrip色合成.Click += new System.EventHandler(this.色合成ToolStripMenuItem_Click);
			// 
			// toolStrip保存
			// 
			this.toolStrip保存.Enabled = false;
			this.toolStrip保存.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStrip保存.Image = global::Eisei.Properties.Resources.Save;
			this.toolStrip保存.Margin = new System.Windows.Forms.Padding(1);
			this.toolStrip保存.Name = "toolStrip保存";
			this.toolStrip保存.Size = new System.Drawing.Size(53, 28);
			this.toolStrip保存.Text = "保存";
			this.toolStrip保存.ToolTipText = "ほぞん";
			this.toolStrip保存.Click += new System.EventHandler(this.保存ToolStripMenuItem_Click);
			// 
			// toolStrip閉じる
			// 
			this.toolStrip閉じる.Enabled = false;
			this.toolStrip閉じる.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStrip閉じる.Image = global::Eisei.Properties.Resources.Close;
			this.toolStrip閉じる.Margin = new System.Windows.Forms.Padding(1);
			this.toolStrip閉じる.Name = "toolStrip閉じる";
			this.toolStrip閉じる.Size = new System.Drawing.Size(59, 28);
			this.toolStrip閉じる.Text = "閉じる";
			this.toolStrip閉じる.ToolTipText = "とじる";
			this.toolStrip閉じる.Click += new System.EventHandler(this.閉じるToolStripMenuItem_Click);
			// 
			// toolStripSeparator15
			// 
			this.toolStripSeparator15.Margin = new System.Windows.Forms.Padding(1);
			this.toolStripSeparator15.Name = "toolStripSeparator15";
			this.toolStripSeparator15.Size = new System.Drawing.Size(6, 28);
			// 
			// toolStrip調整
			// 
			this.toolStrip調整.Enabled = false;
			this.toolStrip調整.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStrip調整.Image = global::Eisei.Properties.Resources.Level;
			this.toolStrip調整.Margin = new System.Windows.Forms.Padding(1);
			this.toolStrip調整.Name = "toolStrip調整";
			this.toolStrip調整.Size = new System.Drawing.Size(86, 28);
			this.toolStrip調整.Text = "色・明るさ";
			this.toolStrip調整.ToolTipText = "いろ・あかるさ";
			this.toolStrip調整.Click += new System.EventHandler(this.調整ToolStripMenuItem_Click);
			// 
			// toolStrip色分け
			// 
			this.toolStrip色分け.Enabled = false;
			this.toolStrip色分け.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStrip色分け.Image = global::Eisei.Properties.Resources.Slice;
			this.toolStrip色分け.Margin = new System.Windows.Forms.Padding(1);
			this.toolStrip色分け.Name = "toolStrip色分け";
			this.toolStrip色分け.Size = new System.Drawing.Size(62, 28);
			this.toolStrip色分け.Text = "色わけ";
			this.toolStrip色分け.ToolTipText = "いろわけ";
			this.toolStrip色分け.Click += new System.EventHandler(this.色分けtoolStripMenuItem_Click);
			// 
			// toolStrip切り出し
			// 
			this.toolStrip切り出し.CheckOnClick = true;
			this.toolStrip切り出し.Enabled = false;
			this.toolStrip切り出し.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStrip切り出し.Image = global::Eisei.Properties.Resources.Trim;
			this.toolStrip切り出し.Margin = new System.Windows.Forms.Padding(1);
			this.toolStrip切り出し.Name = "toolStrip切り出し";
			this.toolStrip切り出し.Size = new System.Drawing.Size(70, 28);
			this.toolStrip切り出し.Text = "切り出し";
			this.toolStrip切り出し.ToolTipText = "きりだし";
			this.toolStrip切り出し.CheckedChanged += new System.EventHandler(this.toolStrip切り抜き_CheckedChanged);
			// 
			// toolStripDropCalc
			// 
			this.toolStripDropCalc.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.植生指数ToolStripMenuItem1,
            this.変化抽出ToolStripMenuItem});
			this.toolStripDropCalc.Enabled = false;
			this.toolStripDropCalc.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStripDropCalc.Image = global::Eisei.Properties.Resources.Ana;
			this.toolStripDropCalc.Margin = new System.Windows.Forms.Padding(1);
			this.toolStripDropCalc.Name = "toolStripDropCalc";
			this.toolStripDropCalc.Size = new System.Drawing.Size(62, 28);
			this.toolStripDropCalc.Text = "計算";
			this.toolStripDropCalc.ToolTipText = "けいさん";
			// 
			// 植生指数ToolStripMenuItem1
			// 
			this.植生指数ToolStripMenuItem1.Name = "植生指数ToolStripMenuItem1";
			this.植生指数ToolStripMenuItem1.Size = new System.Drawing.Size(126, 22);
			this.植生指数ToolStripMenuItem1.Text = "植生指数";
			this.植生指数ToolStripMenuItem1.Click += new System.EventHandler(this.植生指数ToolStripMenuItem_Click);
			// 
			// 変化抽出ToolStripMenuItem
			// 
			this.変化抽出ToolStripMenuItem.Name = "変化抽出ToolStripMenuItem";
			this.変化抽出ToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
			this.変化抽出ToolStripMenuItem.Text = "変化抽出";
			this.変化抽出ToolStripMenuItem.Click += new System.EventHandler(this.変化抽出DToolStripMenuItem_Click);
			// 
			// toolStripDropマーク
			// 
			this.toolStripDropマーク.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStrip目印,
            this.toolStrip線,
            this.toolStrip面,
            this.toolStripSeparator10,
            this.toolStripマーク});
			this.toolStripDropマーク.Enabled = false;
			this.toolStripDropマーク.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStripDropマーク.Image = global::Eisei.Properties.Resources.mark;
			this.toolStripDropマーク.Margin = new System.Windows.Forms.Padding(1);
			this.toolStripDropマーク.Name = "toolStripDropマーク";
			this.toolStripDropマーク.Size = new System.Drawing.Size(66, 28);
			this.toolStripDropマーク.Text = "マーク";
			this.toolStripDropマーク.ToolTipText = "マーク";
			// 
			// toolStrip目印
			// 
			this.toolStrip目印.CheckOnClick = true;
			this.toolStrip目印.Name = "toolStrip目印";
			this.toolStrip目印.Size = new System.Drawing.Size(155, 22);
			this.toolStrip目印.Text = "目印をつける";
			this.toolStrip目印.CheckedChanged += new System.EventHandler(this.toolStrip目印_CheckedChanged);
			// 
			// toolStrip線
			// 
			this.toolStrip線.CheckOnClick = true;
			this.toolStrip線.Name = "toolStrip線";
			this.toolStrip線.Size = new System.Drawing.Size(155, 22);
			this.toolStrip線.Text = "線を引く";
			this.toolStrip線.CheckedChanged += new System.EventHandler(this.toolStrip線_CheckedChanged);
			// 
			// toolStrip面
			// 
			this.toolStrip面.CheckOnClick = true;
			this.toolStrip面.Name = "toolStrip面";
			this.toolStrip面.Size = new System.Drawing.Size(155, 22);
			this.toolStrip面.Text = "多角形でかこむ";
			this.toolStrip面.CheckedChanged += new System.EventHandler(this.toolStrip面_CheckedChanged);
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(152, 6);
			// 
			// toolStripマーク
			// 
			this.toolStripマーク.Checked = true;
			this.toolStripマーク.CheckOnClick = true;
			this.toolStripマーク.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripマーク.Name = "toolStripマーク";
			this.toolStripマーク.Size = new System.Drawing.Size(155, 22);
			this.toolStripマーク.Text = "マークの表示";
			this.toolStripマーク.CheckedChanged += new System.EventHandler(this.toolStripマーク_CheckedChanged);
			// 
			// toolStripDrop出力
			// 
			this.toolStripDrop出力.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripいまの画面を画像,
            this.toolStripGoogle,
            this.qGISへ出力ToolStripMenuItem,
            this.toolStrip印刷});
			this.toolStripDrop出力.Enabled = false;
			this.toolStripDrop出力.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStripDrop出力.Image = global::Eisei.Properties.Resources.Print;
			this.toolStripDrop出力.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDrop出力.Margin = new System.Windows.Forms.Padding(1);
			this.toolStripDrop出力.Name = "toolStripDrop出力";
			this.toolStripDrop出力.Size = new System.Drawing.Size(62, 28);
			this.toolStripDrop出力.Text = "出力";
			this.toolStripDrop出力.ToolTipText = "しゅつりょく";
			// 
			// toolStripいまの画面を画像
			// 
			this.toolStripいまの画面を画像.Name = "toolStripいまの画面を画像";
			this.toolStripいまの画面を画像.Size = new System.Drawing.Size(216, 22);
			this.toolStripいまの画面を画像.Text = "画面をクリップボードにコピー";
			this.toolStripいまの画面を画像.Click += new System.EventHandler(this.今の画面をクリップボードToolStripMenuItem1_Click);
			// 
			// toolStripGoogle
			// 
			this.toolStripGoogle.Name = "toolStripGoogle";
			this.toolStripGoogle.Size = new System.Drawing.Size(216, 22);
			this.toolStripGoogle.Text = "GoogleEarthで表示";
			this.toolStripGoogle.Click += new System.EventHandler(this.GoogleToolStripMenuItem_Click);
			// 
			// qGISへ出力ToolStripMenuItem
			// 
			this.qGISへ出力ToolStripMenuItem.Name = "qGISへ出力ToolStripMenuItem";
			this.qGISへ出力ToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.qGISへ出力ToolStripMenuItem.Text = "QGISへ出力";
			this.qGISへ出力ToolStripMenuItem.Click += new System.EventHandler(this.qGISへ出力QToolStripMenuItem_Click);
			// 
			// toolStrip印刷
			// 
			this.toolStrip印刷.Name = "toolStrip印刷";
			this.toolStrip印刷.Size = new System.Drawing.Size(216, 22);
			this.toolStrip印刷.Text = "画像を印刷";
			this.toolStrip印刷.Click += new System.EventHandler(this.印刷ToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(1);
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 28);
			// 
			// toolStripScale
			// 
			this.toolStripScale.CheckOnClick = true;
			this.toolStripScale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripScale.Enabled = false;
			this.toolStripScale.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStripScale.Image = ((System.Drawing.Image)(resources.GetObject("toolStripScale.Image")));
			this.toolStripScale.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripScale.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
			this.toolStripScale.Name = "toolStripScale";
			this.toolStripScale.Size = new System.Drawing.Size(41, 28);
			this.toolStripScale.Text = "縮尺";
			this.toolStripScale.ToolTipText = "しゅくしゃく";
			this.toolStripScale.Click += new System.EventHandler(this.toolStripScale_Click);
			// 
			// toolStripLegend
			// 
			this.toolStripLegend.CheckOnClick = true;
			this.toolStripLegend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripLegend.Enabled = false;
			this.toolStripLegend.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStripLegend.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLegend.Image")));
			this.toolStripLegend.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripLegend.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
			this.toolStripLegend.Name = "toolStripLegend";
			this.toolStripLegend.Size = new System.Drawing.Size(41, 28);
			this.toolStripLegend.Text = "凡例";
			this.toolStripLegend.ToolTipText = "はんれい";
			this.toolStripLegend.Click += new System.EventHandler(this.toolStripLegend_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Margin = new System.Windows.Forms.Padding(1);
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 28);
			// 
			// toolStrip並べて表示
			// 
			this.toolStrip並べて表示.Checked = true;
			this.toolStrip並べて表示.CheckOnClick = true;
			this.toolStrip並べて表示.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStrip並べて表示.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStrip並べて表示.Enabled = false;
			this.toolStrip並べて表示.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStrip並べて表示.Image = ((System.Drawing.Image)(resources.GetObject("toolStrip並べて表示.Image")));
			this.toolStrip並べて表示.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStrip並べて表示.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
			this.toolStrip並べて表示.Name = "toolStrip並べて表示";
			this.toolStrip並べて表示.Size = new System.Drawing.Size(49, 28);
			this.toolStrip並べて表示.Text = "並べる";
			this.toolStrip並べて表示.ToolTipText = "ならべる";
			this.toolStrip並べて表示.CheckedChanged += new System.EventHandler(this.toolStrip並べて表示_CheckedChanged);
			// 
			// toolStrip連動
			// 
			this.toolStrip連動.CheckOnClick = true;
			this.toolStrip連動.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStrip連動.Enabled = false;
			this.toolStrip連動.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStrip連動.Image = ((System.Drawing.Image)(resources.GetObject("toolStrip連動.Image")));
			this.toolStrip連動.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStrip連動.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
			this.toolStrip連動.Name = "toolStrip連動";
			this.toolStrip連動.Size = new System.Drawing.Size(41, 28);
			this.toolStrip連動.Text = "連動";
			this.toolStrip連動.ToolTipText = "れんどう";
			this.toolStrip連動.CheckedChanged += new System.EventHandler(this.toolStrip連動_CheckedChanged);
			// 
			// toolStripSeparator20
			// 
			this.toolStripSeparator20.Name = "toolStripSeparator20";
			this.toolStripSeparator20.Size = new System.Drawing.Size(6, 30);
			// 
			// toolStrip縮小
			// 
			this.toolStrip縮小.Enabled = false;
			this.toolStrip縮小.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStrip縮小.Image = global::Eisei.Properties.Resources.LoupeN;
			this.toolStrip縮小.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStrip縮小.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
			this.toolStrip縮小.Name = "toolStrip縮小";
			this.toolStrip縮小.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStrip縮小.Size = new System.Drawing.Size(53, 28);
			this.toolStrip縮小.Text = "縮小";
			this.toolStrip縮小.ToolTipText = "しゅくしょう\r\n（ちいさく）";
			this.toolStrip縮小.Click += new System.EventHandler(this.縮小ToolStripMenuItem_Click);
			// 
			// toolStrip拡大
			// 
			this.toolStrip拡大.Enabled = false;
			this.toolStrip拡大.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStrip拡大.Image = global::Eisei.Properties.Resources.LoupeP;
			this.toolStrip拡大.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStrip拡大.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
			this.toolStrip拡大.Name = "toolStrip拡大";
			this.toolStrip拡大.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStrip拡大.Size = new System.Drawing.Size(53, 28);
			this.toolStrip拡大.Text = "拡大";
			this.toolStrip拡大.ToolTipText = "かくだい\r\n（おおきく）";
			this.toolStrip拡大.Click += new System.EventHandler(this.拡大ToolStripMenuItem_Click);
			// 
			// toolStripRatio
			// 
			this.toolStripRatio.AutoSize = false;
			this.toolStripRatio.DropDownWidth = 45;
			this.toolStripRatio.Enabled = false;
			this.toolStripRatio.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.toolStripRatio.Margin = new System.Windows.Forms.Padding(1);
			this.toolStripRatio.MaxDropDownItems = 10;
			this.toolStripRatio.Name = "toolStripRatio";
			this.toolStripRatio.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStripRatio.Size = new System.Drawing.Size(64, 23);
			this.toolStripRatio.ToolTipText = "倍率(ばいりつ)";
			this.toolStripRatio.SelectedIndexChanged += new System.EventHandler(this.toolStripRatio_SelectedIndexChanged);
			this.toolStripRatio.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripRatio_KeyDown);
			// 
			// statusStrip
			// 
			this.statusStrip.AutoSize = false;
			this.statusStrip.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripXY,
            this.toolStripLat,
            this.toolStripLon,
            this.toolStripColor,
            this.toolStripValue,
            this.toolStripSync});
			this.statusStrip.Location = new System.Drawing.Point(0, 647);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.ShowItemToolTips = true;
			this.statusStrip.Size = new System.Drawing.Size(1094, 25);
			this.statusStrip.TabIndex = 2;
			this.statusStrip.Text = "statusStrip1";
			// 
			// toolStripXY
			// 
			this.toolStripXY.AutoSize = false;
			this.toolStripXY.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripXY.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.toolStripXY.Name = "toolStripXY";
			this.toolStripXY.Size = new System.Drawing.Size(140, 20);
			this.toolStripXY.Text = "X,Y";
			this.toolStripXY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolStripXY.ToolTipText = "座標(ざひょう)";
			// 
			// toolStripLat
			// 
			this.toolStripLat.AutoSize = false;
			this.toolStripLat.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripLat.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.toolStripLat.Name = "toolStripLat";
			this.toolStripLat.Size = new System.Drawing.Size(160, 20);
			this.toolStripLat.Text = "緯度";
			this.toolStripLat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolStripLat.ToolTipText = "いど";
			this.toolStripLat.Click += new System.EventHandler(this.toolStripLatLon_Click);
			// 
			// toolStripLon
			// 
			this.toolStripLon.AutoSize = false;
			this.toolStripLon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripLon.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.toolStripLon.Name = "toolStripLon";
			this.toolStripLon.Size = new System.Drawing.Size(160, 20);
			this.toolStripLon.Text = "経度";
			this.toolStripLon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolStripLon.ToolTipText = "けいど";
			this.toolStripLon.Click += new System.EventHandler(this.toolStripLatLon_Click);
			// 
			// toolStripColor
			// 
			this.toolStripColor.AutoSize = false;
			this.toolStripColor.BackColor = System.Drawing.Color.Transparent;
			this.toolStripColor.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.toolStripColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripColor.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.toolStripColor.Name = "toolStripColor";
			this.toolStripColor.Size = new System.Drawing.Size(20, 20);
			this.toolStripColor.ToolTipText = "いろ";
			// 
			// toolStripValue
			// 
			this.toolStripValue.AutoSize = false;
			this.toolStripValue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripValue.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.toolStripValue.Name = "toolStripValue";
			this.toolStripValue.Size = new System.Drawing.Size(320, 20);
			this.toolStripValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolStripValue.Click += new System.EventHandler(this.toolStripValue_Click);
			// 
			// toolStripSync
			// 
			this.toolStripSync.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.toolStripSync.Name = "toolStripSync";
			this.toolStripSync.Size = new System.Drawing.Size(279, 20);
			this.toolStripSync.Spring = true;
			this.toolStripSync.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// contextMenuModeValue
			// 
			this.contextMenuModeValue.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.contextMenuModeValue.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.physToolStripMenuItem,
            this.dNToolStripMenuItem});
			this.contextMenuModeValue.Name = "contextMenuModeValue";
			this.contextMenuModeValue.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.contextMenuModeValue.ShowCheckMargin = true;
			this.contextMenuModeValue.ShowImageMargin = false;
			this.contextMenuModeValue.Size = new System.Drawing.Size(377, 48);
			// 
			// physToolStripMenuItem
			// 
			this.physToolStripMenuItem.Checked = true;
			this.physToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.physToolStripMenuItem.Name = "physToolStripMenuItem";
			this.physToolStripMenuItem.Size = new System.Drawing.Size(376, 22);
			this.physToolStripMenuItem.Text = "画素値を物理量に変換して表示（変換可能な場合のみ）";
			this.physToolStripMenuItem.Click += new System.EventHandler(this.physToolStripMenuItem_Click);
			// 
			// dNToolStripMenuItem
			// 
			this.dNToolStripMenuItem.Name = "dNToolStripMenuItem";
			this.dNToolStripMenuItem.Size = new System.Drawing.Size(376, 22);
			this.dNToolStripMenuItem.Text = "画素値をそのまま表示";
			this.dNToolStripMenuItem.Click += new System.EventHandler(this.dNToolStripMenuItem_Click);
			// 
			// contextMenuLatlon
			// 
			this.contextMenuLatlon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.contextMenuLatlon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dMSToolStripMenuItem,
            this.degToolStripMenuItem});
			this.contextMenuLatlon.Name = "contextMenuLatlon";
			this.contextMenuLatlon.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.contextMenuLatlon.ShowCheckMargin = true;
			this.contextMenuLatlon.ShowImageMargin = false;
			this.contextMenuLatlon.Size = new System.Drawing.Size(225, 48);
			// 
			// dMSToolStripMenuItem
			// 
			this.dMSToolStripMenuItem.Name = "dMSToolStripMenuItem";
			this.dMSToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			this.dMSToolStripMenuItem.Text = "「度°分′秒″」の形式で表示";
			this.dMSToolStripMenuItem.Click += new System.EventHandler(this.dMSToolStripMenuItem_Click);
			// 
			// degToolStripMenuItem
			// 
			this.degToolStripMenuItem.Name = "degToolStripMenuItem";
			this.degToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			this.degToolStripMenuItem.Text = "「度°」(小数)の形式で表示";
			this.degToolStripMenuItem.Click += new System.EventHandler(this.degToolStripMenuItem_Click);
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(1094, 672);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.menuStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.MainMenuStrip = this.menuStrip;
			this.Name = "MainForm";
			this.Text = "EISEI";
			this.WindowState = FormWindowState.Maximized;
			this.FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.DragDrop += new DragEventHandler(Form1_DragDrop);
			this.DragEnter += new DragEventHandler(Form1_DragEnter);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.contextMenuModeValue.ResumeLayout(false);
			this.contextMenuLatlon.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
