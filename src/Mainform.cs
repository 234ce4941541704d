/*
 * Holds the main window's shared limits, its file-dialog filter strings, the references to its
 * menu, toolbar, status-bar and context-menu items, and the cleanup that releases its component
 * container. Each filter string is a list of description|pattern pairs separated by pipes, which
 * is the form file dialogs accept. FileFilterLoadDefault of 7 picks the seventh pair, all files
 * (*.*), because a dialog's FilterIndex counts from 1. Fields marked internal can be read and
 * changed by other types in the same assembly, while private fields are reachable only inside
 * MainForm. ModeViewSynchronize and MdiChildMouseOver are plain public fields, so any code holding
 * the form can overwrite them and nothing is notified of the change.
 */
using System.ComponentModel;
using System.Drawing.Text;
using System.Windows.Forms;
using OSGeo.GDAL;

namespace Eisei
{
    /// <summary>
    /// アプリケーションフォーム
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary> マウスで画像を選択しているときに自動スクロールする必要があるか、端の Pixel 数 </summary>
        public const int AutoScrollCountInSelecting = 16;
        /// <summary> 読み込み時のファイルフィルタの既定インデックス </summary>
        public const int FileFilterLoadDefault = 7; // ファイル指定ダイアログで、最初に選択される。
        /// <summary> 同時に開いたときに警告を出す枚数。 </summary>
        public const int FileNumberWarningThresh = 16; 
        /// <summary> マークの最大数 </summary>
        public const int MarkNumberLimit = 99;
        /// <summary> マーク1つあたりの頂点の最大数 </summary>
        public const int MarkVerticesNumberLimit = 99;
        /// <summary> 雲量の係数 </summary>
        public const float CloudCoverFactor = 0.5f;
        /// <summary> 拡大率リストの既定インデックス </summary>
        public const int ZoomRatioListDefault = 5;
        /// <summary> 拡大率の最大値 </summary>
        public const float ZoomRatioMax = 25f;
        /// <summary> 拡大率の最小値 </summary>
        public const float ZoomRatioMin = 0.01f;
        /// <summary> 読み込み可能な拡張子のフィルタと拡張子リスト </summary>
        public const string FileFilterLoad =
            "GeoTIFF/TIFFファイル(*.tif;*.tiff)|*.tif;*.tiff|だいち画像ファイル(IMG*.*)|IMG*.*|" +  // 0,  1
            "いぶき画像ファイル(*.h5)|*.h5|JPEGファイル(*.jpg;*.jpeg;*.jpe)|*.jpg;*.jpeg;*.jpe|" +   // 2,  3
            "PNGファイル(*.png)|*.png|ビットマップファイル(*.bmp)|*.bmp|" +                        // 4,  5
            "すべてのファイル(*.*)|*.*"; // allExtensionIndex                                      // 6
        /// <summary> 書き出し可能な拡張子のフィルタと拡張子リスト </summary>
        public const string FileFilterSaveConvert =
            "GeoTIFF/TIFFファイル(*.tif;*.tiff)|*.tif;*.tiff|" +                           // 0, 1
            "JPEGファイル(*.jpg;*.jpeg;*.jpe)|*.jpg;*.jpeg;*.jpe|" +                      // 2, 3
            "PNGファイル(*.png)|*.png|ビットマップファイル(*.bmp)|*.bmp"; // 4, 5
        /// <summary> 編集書き出しに対応した形式。現在は1つのみ </summary>
        public const string FileFilterSave = // 編集書き出し用。
            "EISEI-GeoTIFFファイル(*.tif)|*.tif";

        /// <summary> 表示を連動させるか </summary>
        public bool ModeViewSynchronize;
        /// <summary>
        /// Typed as IForm, so only the members that IForm declares can be called through it without
        /// a cast. Like every reference field here, it is null until something assigns it.
        /// </summary>
        private IForm imageform;
        /// <summary>
        /// A WinForms MdiClient is the control in which MDI child forms are laid out. The field has
        /// the same name as its type, so the plain name MdiClient inside this class finds this
        /// member first.
        /// </summary>
        private System.Windows.Forms.MdiClient MdiClient;
        /// <summary> マウスが乗っている子ウィンドウ </summary>
        public IForm MdiChildMouseOver;

        /// <summary>
        /// Holds components registered with it rather than added as child controls. Dispose below
        /// frees everything in it, and the field stays null if it is never created, which is why
        /// Dispose checks for null before using it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Main menu bar. Like every control field below, it is null until created and assigned, so
        /// code that runs before then must not touch it.
        /// </summary>
        private System.Windows.Forms.MenuStrip menuStrip;
        /// <summary>
        /// Used under its generic name as it stands; nothing about its role can be read from the
        /// name.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 解析ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 表示ToolStripMenuItem;
        /// <summary>
        /// Toolbar control. The ToolStripButton fields declared near it raise Click when pressed,
        /// while the ToolStripDropDownButton fields, such as toolStripDrop出力 and toolStripDropマーク,
        /// open a list of further items.
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStrip開く;
        private System.Windows.Forms.ToolStripButton toolStrip色合成;
        private System.Windows.Forms.ToolStripButton toolStrip保存;
        private System.Windows.Forms.ToolStripButton toolStrip閉じる;
        private System.Windows.Forms.ToolStripButton toolStrip調整;
        private System.Windows.Forms.ToolStripButton toolStrip拡大;
        private System.Windows.Forms.ToolStripButton toolStrip縮小;
        private System.Windows.Forms.ToolStripMenuItem 開くToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 保存ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 閉じるToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 拡大ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 縮小ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem 並べて表示ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 表示を連動ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 終了ToolStripMenuItem;
        /// <summary>
        /// Internal, unlike most toolbar buttons here, so other types in the assembly can set its
        /// Enabled or Checked state directly. 切り出しToolStripMenuItem is also internal, and the two
        /// must be updated separately if they are meant to agree.
        /// </summary>
        internal System.Windows.Forms.ToolStripButton toolStrip切り出し;
        /// <summary>
        /// Internal status-bar labels. Writing a label's Text replaces what it shows at once. Other
        /// types can set them, so this form cannot tell which code wrote the current value.
        /// </summary>
        internal System.Windows.Forms.ToolStripStatusLabel toolStripValue;
        internal System.Windows.Forms.ToolStripStatusLabel toolStripXY;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Internal labels for longitude and latitude. Which text format they show is not set here;
        /// the contextMenuLatlon items declared further down are named DMS and deg.
        /// </summary>
        internal System.Windows.Forms.ToolStripStatusLabel toolStripLon;
        internal System.Windows.Forms.ToolStripStatusLabel toolStripLat;
        /// <summary>
        /// Internal so its Checked or Enabled state can be set from outside the form.
        /// </summary>
        internal System.Windows.Forms.ToolStripButton toolStrip並べて表示;
        private System.Windows.Forms.ToolStripButton toolStrip連動;
        internal System.Windows.Forms.ToolStripStatusLabel toolStripColor;
        private System.Windows.Forms.ToolStripMenuItem 色合成ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ヘルプToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem ツールバーToolStripMenuItem;
        /// <summary>
        /// Internal, so other types can reach the whole bar, for example to change its Visible
        /// state, as well as the individual labels.
        /// </summary>
        internal System.Windows.Forms.StatusStrip statusStrip;
        /// <summary>
        /// Internal label, named after synchronisation. Nothing here ties it to
        /// ModeViewSynchronize, so it must be kept in step with that field by whoever changes
        /// either one.
        /// </summary>
        internal System.Windows.Forms.ToolStripStatusLabel toolStripSync;
        private System.Windows.Forms.ToolStripMenuItem 印刷ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem 全て閉じるToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem バージョン情報ToolStripMenuItem;
        /// <summary>
        /// Drop-down button. Its items show only when the button is opened, and toolStripGoogle on
        /// the next line is one of the ToolStripMenuItem fields of that kind.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton toolStripDrop出力;
        private System.Windows.Forms.ToolStripMenuItem toolStripGoogle;
        private System.Windows.Forms.ToolStripMenuItem ステータスバーToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 出力ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem GoogleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 使い方ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripMenuItem toolStrip印刷;
        private System.Windows.Forms.ToolStripMenuItem テストTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem フィルタToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 画像として保存ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripいまの画面を画像;
        private System.Windows.Forms.ToolStripMenuItem 編集ToolStripMenuItem;
        /// <summary>
        /// ContextMenuStrip, shown only on demand, such as when the control it is assigned to is
        /// right-clicked. The two items declared after it are named phys and dN.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuModeValue;
        private System.Windows.Forms.ToolStripMenuItem physToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dNToolStripMenuItem;
        /// <summary>
        /// A second context menu. The next two items are named for degree-minute-second and
        /// decimal-degree notation, so checking one of them is expected to leave the other
        /// unchecked.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuLatlon;
        private System.Windows.Forms.ToolStripMenuItem dMSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem degToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem 最近開いたファイルToolStripMenuItem;
        /// <summary>
        /// Five internal recent-file slots, numbered 0 to 4. Code outside the form can set each
        /// entry's Text, Visible or Tag. A sixth file has no slot here, so any list longer than
        /// five must be cut to fit.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem recentFile0ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem recentFile1ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem recentFile2ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem recentFile3ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem recentFile4ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
        private System.Windows.Forms.ToolStripMenuItem 最近開いたファイル一覧を消去RToolStripMenuItem;
        /// <summary>
        /// Internal menu items for legend and scale display. Other types can read or set their
        /// Checked state. The toolbar buttons toolStripLegend and toolStripScale below are separate
        /// controls, so matching states must be set on both.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem 凡例表示ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 縮尺表示ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 縮尺凡例表示の設定ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        /// <summary>
        /// Internal so that link state can be reflected from outside the form.
        /// リンクを全て解除ToolStripMenuItem, declared further down, is private.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem 他の画像とリンクLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 調整ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 画像の位置情報を編集GToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 画像の物理量の編集ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator20;
        /// <summary>
        /// Internal toolbar buttons. Each holds its own Checked state, independent of the menu
        /// items with similar names.
        /// </summary>
        internal System.Windows.Forms.ToolStripButton toolStripLegend;
        internal System.Windows.Forms.ToolStripButton toolStripScale;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
        /// <summary>
        /// Combo box whose Items list is indexed from 0. Its SelectedIndex is -1 while nothing is
        /// chosen, so code must handle that case before indexing Items.
        /// </summary>
        internal System.Windows.Forms.ToolStripComboBox toolStripRatio;
        private System.Windows.Forms.ToolStripMenuItem リンクを全て解除ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator22;
        private System.Windows.Forms.ToolStripMenuItem 順番toolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator24;
        private System.Windows.Forms.ToolStripMenuItem 色分けtoolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStrip色分け;
        private System.Windows.Forms.ToolStripMenuItem 高度な読み込みtoolStripMenuItem;
        /// <summary>
        /// Drop-down button for marks. Nothing in these declarations enforces MarkNumberLimit of 99
        /// or MarkVerticesNumberLimit of 99, so those limits are only applied where code checks
        /// them.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropマーク;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem toolStripマーク;
        private System.Windows.Forms.ToolStripMenuItem マークウィンドウToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem マーク表示ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator26;
        private System.Windows.Forms.ToolStripMenuItem 立体出力ToolStripMenuItem;
        /// <summary>
        /// Internal toolbar items for 目印, 線 and 面. Each has an internal menu-item counterpart at
        /// 目印ToolStripMenuItem, 線ToolStripMenuItem and 面ToolStripMenuItem, so a mode chosen in one
        /// place must be mirrored in the other by code that sets both.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem toolStrip目印;
        internal System.Windows.Forms.ToolStripMenuItem toolStrip線;
        internal System.Windows.Forms.ToolStripMenuItem toolStrip面;
        internal System.Windows.Forms.ToolStripMenuItem 目印ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 線ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 面ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem フィルタ2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem カラーコードテストToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem バイラテラルフィルタToolStripMenuItem;
        /// <summary>
        /// Internal menu counterpart of toolStrip切り出し. The two are separate objects with separate
        /// Enabled and Checked states.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem 切り出しToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem サポートする形式ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem 座標変換ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 計算ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 植生指数ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 簡単な計算変化抽出DToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 高度な計算任意の計算式ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem 現在の表示をクリップボードにコピーToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 表示部分をクリップボードToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 今の画面をクリップボードToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 現在の表示を画像として保存ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem 今の画面を画像ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 他の画像と位置合わせCToolStripMenuItem;
        /// <summary>
        /// Drop-down button. Its items, such as 植生指数ToolStripMenuItem1, are distinct objects from
        /// the 計算 menu items with similar names, so each needs its own Click handler or a shared
        /// one attached to both.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropCalc;
        private System.Windows.Forms.ToolStripMenuItem 植生指数ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 変化抽出ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 解像度の変更ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
        private System.Windows.Forms.ToolStripMenuItem パンシャープンToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator23;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem 位相フィルタToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator25;
        private System.Windows.Forms.ToolStripMenuItem ファイルの情報ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pixelTrackingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pixelTrackingWideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pixelTracking対応点調整ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator27;
        private System.Windows.Forms.ToolStripMenuItem 最大値ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuChikei;
        private System.Windows.Forms.ToolStripMenuItem statToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        /// <summary>
        /// Private menu item. Only code inside MainForm can attach handlers to it or change it.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem 連番ファイルをつないで開くToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemGoogleDetail;
        private System.Windows.Forms.ToolStripMenuItem classValidationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem classValidationCrToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 特殊なファイルの読み込みToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wXtoImgからインポートToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem sIGMASARのファイルToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem カタログToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem シャープネスToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dEM穴埋めToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem アナグリフToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem レリーフ化ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 標高データの解析ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dEMから傾斜ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 斜面方向ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 陰影図ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 分類図平滑化ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 分類図ミクセル除去ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 位相低解像度化ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem qGISへ出力QToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem qGISへ出力ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem サムネイルを作成して保存MToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripMenuItem 画像比較ToolStripMenuItem;

        /// <summary> フォームの閉じる処理 </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true only for an explicit Dispose call. On the finalizer path it is
            // false, and managed objects such as the container must not be touched then, since
            // they may already have been finalized.
            if (disposing && components != null)
            {
                // Disposes each component held in the container. Anything registered with it is
                // released here, and nothing else in this method releases those components.
                components.Dispose();
            }
            // Runs in every case, letting Form dispose its child controls and release its window
            // handle. Leaving it out would leak those resources even when disposing is false.
            base.Dispose(disposing);
        }
    }
}
