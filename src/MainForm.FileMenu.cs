/*
 * Builds the main MDI window and handles its file, display and analysis menus. Every open path
 * (menu, drag and drop, color composite, advanced load, joined serial files, terrain tiles,
 * mosaic, band calculation) ends by building an IForm child, showing it, retiling the children and
 * calling Synchronize(true). Intermediate results are written to a temporary file and opened with
 * the temporary flag, which keeps them out of the recent-files list. Mark and trim toggles exist
 * as paired menu and toolbar items; the static CONT_SUSPEND switch stops one item's CheckedChanged
 * handler from re-entering through its partner or through the child's callback. Save, print,
 * thumbnail and analysis commands act on the active child.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using OSGeo.OSR;

namespace Eisei
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        public MainForm()
        {
            InitializeComponent();
            //MDIコンテナ コントロールを取得する
            foreach (Control c in this.Controls)
            {
                // The MDI client is one of the form's controls, and the loop stops at the first
                // one found. The handlers attached below are registered on whatever this lookup
                // stores.
                if (c is MdiClient)
                {
                    this.MdiClient = (MdiClient)c;
                    break;
                }
            }

            // MdiClientにイベントハンドラを追加
            this.MdiClient.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.mc_ControlAdded);
            // These handlers run whenever a child window is placed in, or removed from, the MDI
            // client area.
            this.MdiClient.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.mc_ControlRemoved);

            // ズーム比率一覧を追加
            for (int i = MainForm.ZoomRatioList.Length - 1; i >= 0; i--)
            {
                // The loop runs from the last index down to 0, so the drop-down lists the names in
                // reverse array order. For example, with three ratios the items are added as index
                // 2, then 1, then 0. ZoomRatioListName must have at least as many entries as
                // ZoomRatioList.
                toolStripRatio.Items.Add(MainForm.ZoomRatioListName[i]);
            }
            // Sizing the drop-down to the ratio count lets every zoom ratio appear without a
            // scroll bar.
            this.toolStripRatio.MaxDropDownItems = MainForm.ZoomRatioList.Length;

            // マウスホイールでズーム機能を付ける
            this.MouseWheel += new MouseEventHandler(this.MainForm_MouseWheel);
        }
        #region フィールド変数

        /// <summary>
        /// タイル表示モードです。（handlerの変数は変更しないでください。）
        /// </summary>
        public bool ModeViewTile = true;
        private int[] tileOrder = new int[0];

        /// <summary>
        /// 緯度経度表記を「DMS」で表記する状態かどうかを返します。「DD」の場合にfalseを返します。
        /// </summary>
        public bool ModeLatLonDMS = true;
        /// <summary>
        /// 値表記を物理数で表記する状態かどうかを返します。「DN値」の場合にfalseを返します。
        /// </summary>
        public bool ModeValuePhys = true;
        /// <summary>
        /// 「マーク」の表示がONになっているかどうかを返します。
        /// </summary>
        public bool ModeShowMark = true;

        #endregion
        #region イベント

        /// <summary>
        /// フォームが読み込まれたあと、準備ができた時点で呼ばれます。
        /// この中でsplashを消しています。
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // 最近開いたファイル
            RecentFiles.Load();
            // Refreshes the five recent-file menu slots from the list that was just loaded.
            this.updateMenuRecentList();

            // 起動時のスプラッシュ画面を消す
            SplashScreen.CloseSplash();

            // AllRegister registers the GDAL drivers, and every later image open depends on it. If
            // it throws, the message box offers only OK, and accepting it closes the main form.
            try
            {
                // GDALのレジスト
                OSGeo.GDAL.Gdal.AllRegister();
            }
            catch (Exception ex) // 非常用
            {
                if (MessageBox.Show("内部プログラム「GDAL」の起動に失敗しました。プログラムが正しくインストールされていない可能性があります。(エラーM00)\r\n" +
                    "正しくインストールしたにもかかわらずこのエラーが出た場合には開発者にご連絡ください。\r\n" +
                    "エラーの詳細: \r\n" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error)
                    == System.Windows.Forms.DialogResult.OK)
                    this.Close();
            }
        }

        /// <summary>
        /// 切り替えで連動する処理でチェック状態を更新する際に、再帰呼び出しさせないようにする目的のスイッチを確認し、有効にします。
        /// </summary>
        public static bool CONT_CHECK_AND_SUSPEND()
        {
            // If the switch is already on, this returns true and the caller should leave at once.
            // Otherwise it turns the switch on and returns false, and the caller must call
            // CONT_RESUME when done. If that call is skipped, every guarded handler stays inert.
            if (MainForm.CONT_SUSPEND)
                return true;
            MainForm.CONT_SUSPEND = true;
            return false;
        }
        /// <summary>
        /// Only reads the switch. Handlers that forward a change to the child use this form,
        /// because the child's callback (UpdateModeButtons_CallFromIForm) takes the switch itself.
        /// </summary>
        public static bool CONT_CHECK()
        {
            return MainForm.CONT_SUSPEND;
        }
        /// <summary>
        /// Must follow each CONT_CHECK_AND_SUSPEND call that returned false.
        /// </summary>
        public static void CONT_RESUME()
        {
            MainForm.CONT_SUSPEND = false;
        }

        private void 開くToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No name is passed, so openSingleFile asks for one with a file dialog.
            openSingleFile();
        }

        private void Form1_DragEnter(object sender, DragEventArgs e)
        {
            // Only a Copy effect lets the DragDrop event fire. None rejects anything that is not a
            // file list.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private void Form1_DragDrop(object sender, DragEventArgs e)
        {
            // Brings the main window forward before any dialog the open paths may show.
            this.Activate();
            string[] FileNames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // The helper may replace the array through ref; a false result cancels the drop.
            if (!SelectImageFile.MultiSubsetFileForOpen(ref FileNames))
                return;
            // Exactly three dropped files are treated as a color composite. Sorting by name puts,
            // for example, b3.tif, b1.tif, b2.tif in the order b1, b2, b3 before they go to the
            // composite dialog.
            if (FileNames.Length == 3)
            {
                Array.Sort(FileNames);
                this.openColorComposite(FileNames);
            }
            else
            {
                // Any other count opens the files one by one, so the count warning and the
                // duplicate check apply to each file.
                foreach (string filename in FileNames)
                    this.openSingleFile(filename);
            }
        }

        private void 色合成ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.openColorComposite();
        }

        private void 高度な読み込みtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.openAdvanced();
        }

        /// <summary>
        /// ファイルを開く
        /// </summary>
        /// <param name="fileName">開くファイルの名前</param>
        /// <returns>処理結果</returns>
        private bool openSingleFile(string fileName = null, Image.ChannelLoadHandler.Engine engine = Image.ChannelLoadHandler.Engine.Unknown)
        {
            // 画像が既に開いているか
            if (this.checkNumberOpened())
                return false;
            // ファイル名を選択
            if (fileName == null && !SelectImageFile.SingleFileForOpen(out fileName))
                return false;
            // When the file is already open, checkChildrenFilename has already activated that
            // window.
            if (this.checkChildrenFilename(fileName))
                return false; // 同じファイルを既に開いている場合は開かない
            // Non-temporary, so a successful open adds the file to the recent list.
            return OpenSingleFile_core(fileName, false, engine);
        }
        /// <summary>
        /// 画像を1つ開くための処理をまとめたものです。openSingleFile以外はこの関数を使用してください。
        /// </summary>
        public bool OpenSingleFile_core(string fileName, bool temporary = false, Image.ChannelLoadHandler.Engine engine = Image.ChannelLoadHandler.Engine.Unknown)
        {
            // The IForm constructor does the loading, and the wait message covers it.
            WaitMessage.ShowMessage("読み込み中です...");
            // imageform is a field shared by all the open paths and holds the most recently built
            // child.
            imageform = new IForm(this, fileName, temporary, engine);
            WaitMessage.CloseMessage();
            // A failed load shows up as a disposed form, not as an exception.
            if (!imageform.IsDisposed)
            {
                imageform.Show();
                // Retiles all children and synchronizes views so the new window joins the layout.
                this.viewTileExecute();
                this.Synchronize(true);
                // Temporary outputs (joined, mosaicked or calculated files) are never recorded as
                // recent files.
                if (!temporary)
                {
                    RecentFiles.AddToList(fileName);
                    updateMenuRecentList();
                }
                return true;
            }
            else
            {
                if (!temporary)
                {
                    // A file that fails to open is dropped from the recent list, so a dead entry
                    // disappears after one failed attempt from the recent menu.
                    RecentFiles.RemoveFromList(fileName);
                    updateMenuRecentList();
                }
                return false;
            }
        }

        /// <summary>
        /// Same checks as openSingleFile, but a file dialog is always shown and the SigmaSar load
        /// engine is forced.
        /// </summary>
        private void sigmaSARインポートToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 画像が既に開いているか
            if (this.checkNumberOpened())
                return;
            // ファイル名を選択
            string filename;
            if (!SelectImageFile.SingleFileForOpen(out filename))
                return;
            if (this.checkChildrenFilename(filename))
                return; // 同じファイルを既に開いている場合は開かない
            // Passing false for temporary lets this path update the recent-file list too.
            this.OpenSingleFile_core(filename, false, Image.ChannelLoadHandler.Engine.SigmaSar);
        }

        /// <summary>
        /// 画像を色合成して開く
        /// </summary>
        private void openColorComposite(string[] FileNames = null)
        {
            // 画像が既に開いているか
            if (this.checkNumberOpened())
                return;
            // ファイル名とチャンネルを入力
            CompositDialog cl = new CompositDialog(FileNames);
            // Nothing is loaded unless the dialog returns OK; the dialog is disposed in either
            // case.
            if (cl.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Repaints the area under the closed dialog before the load blocks the UI.
                this.Refresh();
                WaitMessage.ShowMessage("読み込み中です...");
                // The three file names and channel numbers from the dialog are passed in R, G, B
                // order. The composite never enters the recent list.
                imageform = new IForm(this, new string[] { cl.FileNameR, cl.FileNameG, cl.FileNameB },
                    new int[] { cl.ChannelR, cl.ChannelG, cl.ChannelB }, OSGeo.GDAL.DataType.GDT_Unknown, cl.FileNameB, true, 1, new bool[] { true, true, true });
                WaitMessage.CloseMessage();
                if (!imageform.IsDisposed)
                {
                    imageform.Show();
                    this.viewTileExecute();
                    this.Synchronize(true);
                }
            }
            cl.Dispose();
        }

        /// <summary>
        /// 高度な読み込み
        /// </summary>
        private void openAdvanced()
        {
            // 画像が既に開いているか
            if (this.checkNumberOpened())
                return;
            // 各種入力
            AdvancedDialog ad = new AdvancedDialog(this.MdiClient);
            // Same pattern as the composite path: load only on OK, then dispose the dialog.
            if (ad.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.Refresh();
                WaitMessage.ShowMessage("読み込み中です...");
                // ad.Basis indexes ad.FileNames, so the file chosen as basis is passed separately
                // from the full list.
                imageform = new IForm(this, ad.FileNames, ad.Channels, ad.DataTypeConvert, ad.FileNames[ad.Basis], ad.Warp,
                    ad.InterpolationMethod, ad.AutoConvert, ad.A, ad.B);
                WaitMessage.CloseMessage();
                if (!imageform.IsDisposed)
                {
                    imageform.Show();
                    this.viewTileExecute();
                    this.Synchronize(true);
                }
            }
            ad.Dispose();
        }

        /// <summary>
        /// 連番ファイルを繋いで開く
        /// </summary>
        private void 連番ファイルをつないで開くToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 画像が既に開いているか
            if (this.checkNumberOpened())
                return;
            // 各種入力
            MergeDialog md = new MergeDialog();
            if (md.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.Refresh();
                WaitMessage.ShowMessage("読み込み中です...");
                // The joined image is written to a new temporary file, which is opened only if
                // joining succeeds.
                string outputname = TemporaryFile.GetNewTemporaryFileName();
                // The vertical and horizontal index position, length, start and end come straight
                // from the dialog.
                if (Image.CatenateImageTwoDimensional(outputname, md.BaseDirectoryName, md.BaseSafeFileName, md.VIndex, md.VLen,
                    md.VStart, md.VEnd, md.HIndex, md.HLen, md.HStart, md.HEnd))
                    this.OpenSingleFile_core(outputname, true);
                // This wait message covers the joining; OpenSingleFile_core shows its own message
                // while loading.
                WaitMessage.CloseMessage();
            }
            md.Dispose();
        }

        /// <summary>
        /// 地形データを自動で繋いで開く
        /// </summary>
        private void toolStripMenuChikei_Click(object sender, EventArgs e)
        {
            // Needs an active child, because the terrain tiles are matched to that image's
            // georeferencing.
            if (this.ActiveMdiChild != null)
            {
                Image image = ((Eisei.IForm)this.ActiveMdiChild).Image;
                if (image.MapInfo == null)
                {
                    MessageBox.Show("この画像は地理情報（画像の緯度経度など）を持っていないため、地形データを合わせることができません。",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // どのデータか入力
                ListBoxDialog ld = new ListBoxDialog("現在の画像に合わせて連番ファイルを開く", "開く画像の種類を選んでください。ここにないデータを開く場合は、通常の「開く」機能などを使用してください。",
                    Image.AutoCatProductList, false, 0);
                string dir_name;
                // The folder dialog appears only after the list dialog returns OK, and it starts
                // in the directory of the active image's first file.
                if (ld.ShowDialog() == DialogResult.OK && SelectImageFile.OpenDirectoryDialog(out dir_name, "データのあるフォルダを選んでください。", Numeric.GetDirectoryName(image.CurrentFile[0])))
                {
                    this.Refresh();
                    WaitMessage.ShowMessage("しばらく お待ちください...");
                    string output = TemporaryFile.GetNewTemporaryFileName();
                    // Appends a separator so AutoCatenateImage receives a path that ends in one.
                    dir_name += System.IO.Path.DirectorySeparatorChar;
                    // The product index, the active image's map info and its width and height make
                    // the output cover the same area and size.
                    if (Image.AutoCatenateImage(output, dir_name, ld.SelectedIndex, image.MapInfo, image.Width, image.Height))
                        this.OpenSingleFile_core(output, true);
                    WaitMessage.CloseMessage();
                }
                ld.Dispose();
            }
        }

        /// <summary>
        /// The five recent handlers pass slot indexes 0 to 4. Opening with a name skips the file
        /// dialog but still runs the count warning and duplicate check.
        /// </summary>
        private void recentFile0ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.openSingleFile(RecentFiles.GetFileNameString(0));
        }

        private void recentFile1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.openSingleFile(RecentFiles.GetFileNameString(1));
        }

        private void recentFile2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.openSingleFile(RecentFiles.GetFileNameString(2));
        }

        private void recentFile3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.openSingleFile(RecentFiles.GetFileNameString(3));
        }

        private void recentFile4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.openSingleFile(RecentFiles.GetFileNameString(4));
        }

        private void 最近開いたファイル一覧を消去RToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RecentFiles.RemoveAll();
            this.updateMenuRecentList();
        }

        /// <summary>
        /// The menu has five fixed slots; each slot is visible only while its list entry is
        /// enabled, and the parent item is disabled when the list is unavailable.
        /// </summary>
        private void updateMenuRecentList()
        {
            this.最近開いたファイルToolStripMenuItem.Enabled = RecentFiles.Enabled;
            this.recentFile0ToolStripMenuItem.Visible = RecentFiles.GetItemEnabled(0);
            this.recentFile0ToolStripMenuItem.Text = RecentFiles.GetItemString(0);
            this.recentFile1ToolStripMenuItem.Visible = RecentFiles.GetItemEnabled(1);
            this.recentFile1ToolStripMenuItem.Text = RecentFiles.GetItemString(1);
            this.recentFile2ToolStripMenuItem.Visible = RecentFiles.GetItemEnabled(2);
            this.recentFile2ToolStripMenuItem.Text = RecentFiles.GetItemString(2);
            this.recentFile3ToolStripMenuItem.Visible = RecentFiles.GetItemEnabled(3);
            this.recentFile3ToolStripMenuItem.Text = RecentFiles.GetItemString(3);
            this.recentFile4ToolStripMenuItem.Visible = RecentFiles.GetItemEnabled(4);
            this.recentFile4ToolStripMenuItem.Text = RecentFiles.GetItemString(4);
        }

        /// <summary>
        /// 画像が既に開いているかをチェックします。
        /// </summary>
        /// <returns>続行を止めるか否か</returns>
        private bool checkNumberOpened()
        {
            // The check uses >=, so with a threshold of 10 and 10 windows open, the warning
            // appears before an eleventh opens. Only a No answer stops the caller.
            if (this.MdiChildren.Length >= FileNumberWarningThresh)
            {
                DialogResult dr = MessageBox.Show("これ以上多くの画像を開くとコンピュータに負担がかかり、正常に動作しなくなる可能性があります。\r\n" +
                    "続行しますか？", "", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (dr == System.Windows.Forms.DialogResult.No)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 「開く」系機能で、同じファイルを開いていないかをチェックし、もし既に開いていたらその画像を有効化にします。
        /// </summary>
        /// <returns>同じファイルを既に開いている場合はtrueを、違う場合はfalseを返す</returns>
        private bool checkChildrenFilename(string filename)
        {
            // Every MDI child is cast to IForm.
            foreach (Form child in this.MdiChildren)
            {
                IForm cl = (IForm)child;
                // Only single-file images can match, so a composite built from the same file is
                // never treated as a duplicate. The comparison is exact string equality, so paths
                // that differ in case or form count as different.
                if (cl.Image.CurrentFile.Length == 1 && cl.Image.CurrentFile[0] == filename)
                {
                    cl.Activate();
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region ファイルメニュー

        /// <summary>
        /// Internal so other classes in the assembly can trigger a plain save.
        /// </summary>
        internal void 保存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Save(false);
        }

        private void 他の形式で保存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Save(true);
        }

        /// <summary>
        /// 画像を保存します。
        /// </summary>
        /// <returns>処理が正常に完了したかどうかを返します。</returns>
        public bool Save(bool convert)
        {
            // Without an active child nothing happens and the result is false.
            if (this.ActiveMdiChild != null)
            {
                string filename;
                // Filter index 1 is the starting choice; the dialog writes back the index the user
                // picks, and SaveImage receives it.
                int filetype = 1;
                // The title and filter list depend on convert. The suggested name comes from the
                // active image's first file.
                if (SelectImageFile.FileForSave(out filename, ref filetype,
                    (convert ? "［画像として保存］ファイル名と、変換する形式を入力してください" : "保存するファイル名を入力してください"),
                    (convert ? MainForm.FileFilterSaveConvert : MainForm.FileFilterSave),
                    Numeric.GetSafeFileName(((Eisei.IForm)this.ActiveMdiChild).Image.CurrentFile[0])))
                {
                    this.Refresh();
                    // Saving is refused if any open image has the target file open and is
                    // interleaved, because that file is still in use.
                    if (this.isLockingFile(filename))
                    {
                        MessageBox.Show("保存しようとしているファイル名が、現在開いているファイル名と同じため、保存できません。\r\n" +
                            "（サイズの大きい画像の場合、同じファイル名での上書きはできない場合があります。）\r\n" +
                            "別のファイル名を指定してください。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                    WaitMessage.ShowMessage("保存中です...");
                    ((Eisei.IForm)this.ActiveMdiChild).Image.SaveImage(filename, filetype, convert);
                    WaitMessage.CloseMessage();
                    ((Eisei.IForm)this.ActiveMdiChild).UpdateTitleText();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when some child both has testFileName open and reports Interleaved; a match on
        /// one condition alone does not lock the file.
        /// </summary>
        private bool isLockingFile(string testFileName)
        {
            foreach (Form child in this.MdiChildren)
            {
                IForm cl = (IForm)child;
                if (cl.Image.IsOpeningFile(testFileName) && cl.Image.Interleaved)
                    return true;
            }
            return false;
        }

        private void 閉じるToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null)
                this.ActiveMdiChild.Close();
        }

        /// <summary>
        /// MdiChildren returns an array, so closing children during the loop does not disturb the
        /// iteration.
        /// </summary>
        private void 全て閉じるToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Form child in this.MdiChildren)
            {
                IForm cl = (IForm)child;
                cl.Close();
            }
        }

        private void 終了ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void wXtoImgからインポートToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("WXtoIMGの「Projection」メニューで「Equidistant Cylindrical」を選択して作成した画像のみ、正しく読み込むことができます。\r\n" +
                "また、WXtoIMGの「Option」メニューの「Projection Options」で入力した値が読み込みに必要ですので控えておいてください。\r\n" +
                "問題なければ、次のダイアログで画像を選択してください。", "WXtoIMG画像の読み込み", MessageBoxButtons.OKCancel, MessageBoxIcon.Information)
                == DialogResult.Cancel)
                return;

            // On success the new image is the active child; the georeferencing below is applied to
            // it.
            if (this.openSingleFile())
            {
                Image image = ((Eisei.IForm)this.ActiveMdiChild).Image;
                // Default boundaries 65 N, 10 N, 100 E and 170 E are shown for the user to edit.
                MainForm.WxToImgProjectionOptions values = new MainForm.WxToImgProjectionOptions()
                {
                    NorthBoundary = 65.0f, SouthBoundary = 10.0f, WestBoundary = 100.0f, EastBoundary = 170.0f
                };
                PropertyEditDialog ed = new PropertyEditDialog(values, "WXtoIMGのProjection Optionsで設定した値を入力してください。");
                if (ed.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The old map info is disposed before it is replaced.
                    if (image.MapInfo != null)
                        image.MapInfo.Dispose();
                    // The origin is the west-north corner, and pixel size is the span divided by
                    // the pixel count. For example, a 700 by 550 image gives (170-100)/700 = 0.1
                    // and (65-10)/550 = 0.1 degrees per pixel.
                    image.MapInfo = new InfoMap(InfoMap.ProjectionBasicLatLon.ToWktString(),
                        InfoMap.createGeoTransform(values.WestBoundary, values.NorthBoundary,
                        (values.EastBoundary - values.WestBoundary) / image.Width, (values.NorthBoundary - values.SouthBoundary) / image.Height, 0.0, false));
                    // Marks the image as modified so save and thumbnail treat it as unsaved.
                    image.Changed = true;
                    ((Eisei.IForm)this.ActiveMdiChild).UpdateTitleText();
                }
                ed.Dispose();
            }
        }

        private void 印刷ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.print();
        }

        private void print()
        {
            // Each printed page is drawn by pd_PrintPage through this event.
            System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
            pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.pd_PrintPage);

            PageSetupDialog psd = new PageSetupDialog();
            psd.Document = pd;
            try
            {
                // Printing starts only after page setup returns OK. Exceptions from the dialog or
                // from printing end in the message below.
                if (psd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    pd.Print();
            }
            catch (Exception ex)
            {
                MessageBox.Show("印刷できません。プリンタがインストールされていないか、印刷中に異常が発生した可能性があります。(エラーM01)" +
                    "\r\n詳細情報:\r\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Both objects are disposed after the try, whether printing succeeded or not.
            psd.Dispose();
            pd.Dispose();
        }

        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            System.Drawing.Bitmap bitmap;
            // Prints the active child's image.
            Image image = ((Eisei.IForm)this.ActiveMdiChild).Image;

            int displayWidth, displayHeight;
            float ratio, ratio2, len;
            displayWidth = e.MarginBounds.Width;
            displayHeight = e.MarginBounds.Height;
            // Compares the height/width ratio of the margin box with the image's. An image
            // relatively wider than the page is fitted to the margin width, otherwise to the
            // margin height.
            ratio = (float)displayHeight / (float)displayWidth;
            ratio2 = (float)image.Height / (float)image.Width;
            if (ratio2 < ratio)
            {
                // For example, margins 600 by 800 (ratio 1.33) and an image 1000 by 500 (ratio
                // 0.5) give len 0.6 and a drawing size of 600 by 300.
                len = (float)e.MarginBounds.Width / (float)image.Width;
                displayWidth = e.MarginBounds.Width;
                displayHeight = (int)(image.Height * len);
            }
            else
            {
                len = (float)e.MarginBounds.Height / (float)image.Height;
                displayWidth = (int)(image.Width * len);
                displayHeight = e.MarginBounds.Height;
            }

            // The bitmap is sized to the fitted page area, and the image is drawn into it at scale
            // len from its top-left corner.
            image.InitBitmapAndPalette(out bitmap, displayWidth, displayHeight, false);
            image.DrawBitmap(bitmap, 0, 0, len, false, false);
            e.Graphics.DrawImage(bitmap, new Rectangle(e.MarginBounds.X, e.MarginBounds.Y, displayWidth, displayHeight));
            // The whole image fits on one page.
            e.HasMorePages = false;
            bitmap.Dispose();
        }

        private void toolStripMosaic_Click(object sender, EventArgs e)
        {
            // 画像が既に開いているか
            if (this.checkNumberOpened())
                return;

            string[] filenames;
            if (SelectImageFile.MultiFileForOpen(out filenames))
            {
                InfoMap proj; int width, height;
                // Works out a common projection and pixel size from the chosen files; false stops
                // the command.
                if (!Image.MakeMosaicParameter(filenames, out proj, out width, out height))
                    return;
                // 座標系と解像度を入力
                IForm[] ifs;
                // The list of open children and the matching forms are handed to the dialog.
                string[] list = this.GetChildrenListFiltered(out ifs, true, null);
                ReprojectDialog rd = new ReprojectDialog(proj, width, height, true, list, ifs);
                if (rd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string outputfilename = TemporaryFile.GetNewTemporaryFileName();
                    WaitMessage.ShowMessage("しばらく お待ちください...");
                    // The mosaic goes to a temporary file using the projection, pixel counts and
                    // interpolation chosen in the dialog, and opens only if it succeeds.
                    if (Image.ExeMosaic(filenames, outputfilename, rd.MapInfo, rd.PixelsX, rd.PixelsY, rd.Interpolation, false))
                        this.OpenSingleFile_core(outputfilename, true);
                    WaitMessage.CloseMessage();
                }
                rd.Dispose();
            }
        }
        private void サムネイルを作成して保存MToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Image image = ((Eisei.IForm)this.ActiveMdiChild).Image;
            // A save is required when the image is not a single GDAL file or has unsaved changes.
            // If the save is cancelled or refused, no thumbnail is made.
            if (!image.IsSingleGdalFile || image.Changed)
            {
                if (!this.Save(false))
                    return;
            }
            else
                MessageBox.Show("この画像は保存済みの状態から変更していません。保存する必要がないため、サムネイルの作成のみ行います。");

            // The source files, with duplicates removed, are joined one per line. The default
            // output path is the current file without its extension.
            string[] fn = Numeric.removeDuplicate(image.FileInfo.元データ);

            ThumbnailDialog td = new ThumbnailDialog(image, string.Join("\r\n", fn), Numeric.GetFullPathBeforeExtension(image.CurrentFile[0]));
            td.ShowDialog();
        }
        #endregion
        #region 表示切り替え

        /// <summary>
        /// 切り抜きモードを切り替えます（チェックボックスから）
        /// </summary>
        private void toolStrip切り抜き_CheckedChanged(object sender, EventArgs e)
        {
            // Skips while the switch is held, because UpdateModeButtons_CallFromIForm sets these
            // Checked properties in code and that raises this event.
            if (MainForm.CONT_CHECK()) return;
            if (this.ActiveMdiChild != null)
                ((Eisei.IForm)this.ActiveMdiChild).ChangeTrimMode(this.toolStrip切り出し.Checked);
        }

        /// <summary>
        /// 切り抜きモードを切り替えます（メニューから）
        /// </summary>
        private void 切り抜きToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (MainForm.CONT_CHECK()) return;
            if (this.ActiveMdiChild != null)
                ((Eisei.IForm)this.ActiveMdiChild).ChangeTrimMode(this.切り出しToolStripMenuItem.Checked);
        }

        /// <summary>
        /// In test mode the active child is skipped, and the first other child whose ExecTrimSync
        /// succeeds returns true. Otherwise every georeferenced child is trimmed and the result is
        /// false.
        /// </summary>
        internal bool trimSync(double lat_s, double lon_s, double lat_e, double lon_e, string unit, bool testmode)
        {
            foreach (Form child in this.MdiChildren)
            {
                IForm cl = (IForm)child;
                // Short-circuit evaluation means ExecTrimSync is called only on children that have
                // map info.
                if ((!testmode || cl != this.ActiveMdiChild) && cl.Image.MapInfo != null && cl.ExecTrimSync(lat_s, lon_s, lat_e, lon_e, unit, testmode))
                {
                    if (testmode) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// マークモードを切り替えます（チェックボックスから）
        /// </summary>
        private void toolStrip目印_CheckedChanged(object sender, EventArgs e)
        {
            // Checking selects point marks; unchecking sets the mode to None. The line and polygon
            // handlers below follow the same rule.
            if (MainForm.CONT_CHECK()) return;
            if (this.ActiveMdiChild != null)
                ((Eisei.IForm)this.ActiveMdiChild).ChangeMarkMode(this.toolStrip目印.Checked ? MarkType.Point : MarkType.None);
        }
        private void 目印ToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (MainForm.CONT_CHECK()) return;
            if (this.ActiveMdiChild != null)
                ((Eisei.IForm)this.ActiveMdiChild).ChangeMarkMode(this.目印ToolStripMenuItem.Checked ? MarkType.Point : MarkType.None);
        }

        /// <summary>
        /// マークモードを切り替えます（チェックボックスから）
        /// </summary>
        private void toolStrip線_CheckedChanged(object sender, EventArgs e)
        {
            // Line mode, mapped to MarkType.Pass.
            if (MainForm.CONT_CHECK()) return;
            if (this.ActiveMdiChild != null)
                ((Eisei.IForm)this.ActiveMdiChild).ChangeMarkMode(this.toolStrip線.Checked ? MarkType.Pass : MarkType.None);
        }
        private void 線ToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (MainForm.CONT_CHECK()) return;
            if (this.ActiveMdiChild != null)
                ((Eisei.IForm)this.ActiveMdiChild).ChangeMarkMode(this.線ToolStripMenuItem.Checked ? MarkType.Pass : MarkType.None);
        }

        /// <summary>
        /// マークモードを切り替えます（チェックボックスから）
        /// </summary>
        private void toolStrip面_CheckedChanged(object sender, EventArgs e)
        {
            // Polygon mode.
            if (MainForm.CONT_CHECK()) return;
            if (this.ActiveMdiChild != null)
                ((Eisei.IForm)this.ActiveMdiChild).ChangeMarkMode(this.toolStrip面.Checked ? MarkType.Polygon : MarkType.None);
        }
        private void 面ToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (MainForm.CONT_CHECK()) return;
            if (this.ActiveMdiChild != null)
                ((Eisei.IForm)this.ActiveMdiChild).ChangeMarkMode(this.面ToolStripMenuItem.Checked ? MarkType.Polygon : MarkType.None);
        }

        /// <summary>
        /// 子ウィンドウ（IForm）が切り抜き、モードを変更したときに呼ばれます。チェックボックスをこの画像に合わせて変更します。
        /// </summary>
        public void UpdateModeButtons_CallFromIForm()
        {
            // Takes the switch so that setting Checked below does not re-enter the handlers and
            // call back into the child.
            if (MainForm.CONT_CHECK_AND_SUSPEND()) return;
            MarkType mm = ((Eisei.IForm)this.ActiveMdiChild).GetMarkMode();
            // At most one of the point, line and polygon pairs is checked, and the menu item and
            // toolbar button of each pair get the same state.
            switch (mm)
            {
                case MarkType.Point:
                    this.目印ToolStripMenuItem.Checked = this.toolStrip目印.Checked = true;
                    this.面ToolStripMenuItem.Checked = this.toolStrip面.Checked = this.線ToolStripMenuItem.Checked = this.toolStrip線.Checked = false;
                    break;
                case MarkType.Pass:
                    this.線ToolStripMenuItem.Checked = this.toolStrip線.Checked = true;
                    this.面ToolStripMenuItem.Checked = this.toolStrip面.Checked = this.目印ToolStripMenuItem.Checked = this.toolStrip目印.Checked = false;
                    break;
                case MarkType.Polygon:
                    this.面ToolStripMenuItem.Checked = this.toolStrip面.Checked = true;
                    this.目印ToolStripMenuItem.Checked = this.toolStrip目印.Checked = this.線ToolStripMenuItem.Checked = this.toolStrip線.Checked = false;
                    break;
                default:
                    this.目印ToolStripMenuItem.Checked = this.toolStrip目印.Checked = this.面ToolStripMenuItem.Checked = this.toolStrip面.Checked =
                        this.線ToolStripMenuItem.Checked = this.toolStrip線.Checked = false;
                    break;
            }
            // The trim toolbar button and menu item follow the child's trim state.
            this.toolStrip切り出し.Checked = this.切り出しToolStripMenuItem.Checked = ((Eisei.IForm)this.ActiveMdiChild).GetTrimMode();
            // Releases the switch taken at the top.
            MainForm.CONT_RESUME();
        }

        private void toolStripマーク_CheckedChanged(object sender, EventArgs e)
        {
            // Takes the switch so that setting the menu item's Checked does not run its own
            // handler back into this one.
            if (MainForm.CONT_CHECK_AND_SUSPEND()) return;
            this.ModeShowMark = this.マーク表示ToolStripMenuItem.Checked = this.toolStripマーク.Checked;
            // The mark-type buttons are enabled only while marks are shown.
            this.目印ToolStripMenuItem.Enabled = this.toolStrip目印.Enabled = this.線ToolStripMenuItem.Enabled =
                this.toolStrip線.Enabled = this.面ToolStripMenuItem.Enabled = this.toolStrip面.Enabled = this.ModeShowMark;
            if (this.ActiveMdiChild != null)
            {
                ((Eisei.IForm)this.ActiveMdiChild).Refresh();
                // Redraws the active child, then pushes the display setting to the other views.
                this.Synchronize(false);
            }
            MainForm.CONT_RESUME();
        }

        private void マーク表示ToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Mirror of the toolbar handler, copying the menu item's state to the toolbar button.
            if (MainForm.CONT_CHECK_AND_SUSPEND()) return;
            this.ModeShowMark = this.toolStripマーク.Checked = this.マーク表示ToolStripMenuItem.Checked;
            this.目印ToolStripMenuItem.Enabled = this.toolStrip目印.Enabled = this.線ToolStripMenuItem.Enabled = this.toolStrip線.Enabled =
                this.面ToolStripMenuItem.Enabled = this.toolStrip面.Enabled = this.ModeShowMark;
            if (this.ActiveMdiChild != null)
            {
                ((Eisei.IForm)this.ActiveMdiChild).Refresh();
                this.Synchronize(false);
            }
            MainForm.CONT_RESUME();
        }
        #endregion
        #region 解析メニュー

        private void 調整ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null)
                ((Eisei.IForm)this.ActiveMdiChild).Enhance();
        }

        private void 色分けtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null)
            {
                // Level slicing is allowed only for images with exactly one channel.
                if (((Eisei.IForm)this.ActiveMdiChild).Image.Channel != 1)
                {
                    MessageBox.Show("この画像では色分け表示はできません。\r\n" +
                        "チャンネルの数が1つの画像でのみ行うことができます。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                ((Eisei.IForm)this.ActiveMdiChild).LevelSlice();
            }
        }

        private void 植生指数ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null)
            {
                // Band calculation is refused only when the image has one channel.
                if (((Eisei.IForm)this.ActiveMdiChild).Image.Channel == 1)
                {
                    MessageBox.Show("この画像では植生指数（バンド演算）の解析はできません。\r\n" +
                        "3つ以上のチャンネルをもつカラー画像のみで行うことができます。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // The channel names fill the A and B band selectors.
                string[] chlist = this.GetActiveChannelsList();
                CalculationDialog cd = new CalculationDialog(
                    "植生指数(バンド間演算)",
                    "画像の「A」のバンドと「B」のバンドの値を「計算式」で計算します。植生指数を求める場合は、Aに近赤外、Bに可視域(赤)の" +
                    "バンドを割り当てます。", chlist,
                    Image.CalculationParameter.BandCalculationList, 2);
                if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    WaitMessage.ShowMessage("しばらく お待ちください...");
                    string outputfilename = TemporaryFile.GetNewTemporaryFileName();
                    // The result is written to a temporary file and opened only if the calculation
                    // succeeds.
                    if (((Eisei.IForm)this.ActiveMdiChild).Image.BandsCalculate(outputfilename, cd.AIndex, cd.BIndex, cd.FormulaIndex, cd.OutputMin, cd.OutputMax, cd.CalculationQuant))
                        this.OpenSingleFile_core(outputfilename, true);
                    WaitMessage.CloseMessage();
                }
                cd.Dispose();
            }
        }

        private void pixelTrackingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null)
            {
                IForm[] ifs;
                // ifs matches list entry for entry and leaves out the active child, which is the
                // reference image.
                string[] list = this.GetChildrenListFiltered(out ifs, false, this.ActiveMdiChild);
                // Tracking needs a second open image.
                if (ifs.Length == 0)
                {
                    MessageBox.Show("開いている画像が他にないため、位置合わせできません。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                ListBoxDialog ld = new ListBoxDialog("PT", "どの画像と比較しますか?", list, false, -1);
                IForm this_child = (IForm)this.ActiveMdiChild;
                // Filter index 1 selects the only filter, *.txt.
                string filename; int index = 1;
                if (ld.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The list position picks the partner form, so list and ifs must stay in the
                    // same order.
                    IForm pair_child = ifs[ld.SelectedIndex];
                    if (SelectImageFile.FileForSave(out filename, ref index, "出力ファイル名", "(*.txt)|*.txt",
                        Eisei.Numeric.GetSafeFileName(((Eisei.IForm)this.ActiveMdiChild).Image.CurrentFile[0])))
                    {
                        WaitMessage.ShowMessage("しばらく お待ちください...");
                        // The narrow and wide commands differ only in the numeric arguments passed
                        // to PixelTrack.
                        this_child.Image.PixelTrack(filename, pair_child.Image, 0, 0, 35, 19, 16, 40, 0.55f, 0.0f, 2);
                        WaitMessage.CloseMessage();
                    }
                    ld.Dispose();
                }
            }
        }

        private void pixelTrackingWideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null)
            {
                IForm[] ifs;
                // Same partner selection as the narrow variant.
                string[] list = this.GetChildrenListFiltered(out ifs, false, this.ActiveMdiChild);
                if (ifs.Length == 0)
                {
                    MessageBox.Show("開いている画像が他にないため、位置合わせできません。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // 広い範囲で比較する
                ListBoxDialog ld = new ListBoxDialog("PT", "どの画像と比較しますか?", list, false, -1);
                IForm this_child = (IForm)this.ActiveMdiChild;
                string filename; int index = 1;
                if (ld.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    IForm pair_child = ifs[ld.SelectedIndex];
                    if (SelectImageFile.FileForSave(out filename, ref index, "出力ファイル名", "(*.txt)|*.txt",
                        Eisei.Numeric.GetSafeFileName(((Eisei.IForm)this.ActiveMdiChild).Image.CurrentFile[0])))
                    {
                        WaitMessage.ShowMessage("しばらく お待ちください...");
                        // Same call as the narrow variant, with the wide numeric arguments.
                        this_child.Image.PixelTrack(filename, pair_child.Image, 0, 0, 149, 5, 500, 750, 0.7f, 0.0f, 5);
                        WaitMessage.CloseMessage();
                    }
                    ld.Dispose();
                }
            }
        }
        #endregion
    }
}
