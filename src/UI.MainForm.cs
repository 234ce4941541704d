/*
 * Hosts a set of image child windows inside one main window, each treated as an IForm, and turns
 * menu, toolbar, status-bar and mouse-wheel events into calls on those children. Handlers that
 * copy a Checked state to a twin control run between CONT_CHECK_AND_SUSPEND and CONT_RESUME, and
 * return at once when the first reports true. Three pieces of state are shared across handlers:
 * ModeViewTile, ModeViewSynchronize, and tileOrder, which maps grid slots to child indexes and
 * grows or shrinks as controls are added or removed. Synchronize sends one child's map centre and
 * scale to every other child. The later handlers run batch jobs that read and write image files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
namespace Eisei
{
    #region ボタン処理
    public partial class MainForm : Form
    {

        /// <summary>
        /// fileOrClipboard true puts the picture on the clipboard and false asks for a file;
        /// allPanels true grabs the whole child area and false grabs only the active child's panel.
        /// The pixels come from the screen, so anything drawn over that area at that moment is
        /// captured too. The save path reads ActiveMdiChild for the default file name even when
        /// allPanels is true, so an active child is needed in both modes.
        /// </summary>
        private void capture(bool fileOrClipboard, bool allPanels)
        {
            Bitmap bmp;
            Graphics g;
            Point p00 = new Point(0, 0);
            // Lets the menu that chose this command leave the screen before the screen is read.
            Application.DoEvents();
            
            // PointToScreen(0,0) gives the screen position of the area's top-left corner.
            // CopyFromScreen copies a block of that size into the bitmap at its own origin.
            if (allPanels) { 
                Size size = MdiClient.Size;
                bmp = new Bitmap(size.Width, MdiClient.Size.Height);
                g = Graphics.FromImage(bmp);
                g.CopyFromScreen(MdiClient.PointToScreen(p00), p00, MdiClient.Size);
            }
            else
            {
                Size size = ((IForm)ActiveMdiChild).panel.Size;
                bmp = new Bitmap(size.Width, ((IForm)ActiveMdiChild).panel.Size.Height);
                g = Graphics.FromImage(bmp);
                g.CopyFromScreen(((IForm)ActiveMdiChild).panel.PointToScreen(p00), p00, ((IForm)ActiveMdiChild).panel.Size);
            }
            // Only the Graphics is released here, because the bitmap still holds the copied pixels
            // that are saved or handed to the clipboard below.
            g.Dispose();

            if (fileOrClipboard)
            {
                // The clipboard keeps the bitmap and reads it when another program pastes, so it
                // is not disposed here.
                Clipboard.SetImage(bmp);
            }
            else
            {
                string path;
                // Starts at 1 so the first filter, JPEG, is preselected. FileForSave writes back
                // the filter the user picked through the ref argument.
                int filter = 1;
                if (SelectImageFile.FileForSave(out path, ref filter, "保存先のファイルを入力してください", "JPEGファイル(*.jpg;*.jpeg;*.jpe)|*.jpg;*.jpeg;*.jpe|PNGファイル(*.png)|*.png|ビットマップファイル(*.bmp)|*.bmp", Numeric.GetSafeFileName(((IForm)ActiveMdiChild).Image.CurrentFile[0])))
                {
                    Refresh(); WaitMessage.ShowMessage("保存中です...");
                    try
                    { 
                        // Maps the filter index to a format in the same order as the filter
                        // string: 2 gives PNG, 1 gives JPEG, and any other value gives BMP.
                        bmp.Save(path, (filter == 2) ? System.Drawing.Imaging.ImageFormat.Png
                                                        : (filter == 1) ? System.Drawing.Imaging.ImageFormat.Jpeg
                                                                        : System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("画像の保存中にエラーが発生しました。(エラーM02)\r\n" +
                                        "ディスクがいっぱいか、ファイルが書込み禁止の可能性があります。\r\n" + 
                                        "エラーの詳細:\r\n" + ex.Message,
                                        "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // The return below skips the normal clean-up, so the wait message is
                        // closed and the bitmap released here.
                        WaitMessage.CloseMessage();
                        bmp.Dispose();
                        return;
                    }
                    WaitMessage.CloseMessage();

                    // Choosing Yes opens the saved file as a new child window, with the loader
                    // engine left as Unknown.
                    if (MessageBox.Show("画面を画像として保存しました。この画像を開きますか？", "", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    {
                        openSingleFile(path, Image.ChannelLoadHandler.Engine.Unknown);
                    }
                    bmp.Dispose();
                }
            }
        }
        #endregion
        #region 表示メニュー
        #region 拡大・縮小ボタン
        /// <summary>
        /// RatioChange returns the new zoom, and that value goes into the toolbar ratio box.
        /// Synchronize then makes the other map views follow the new scale.
        /// </summary>
        internal void 拡大ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild != null)
            {
                DisplayRatio(((IForm)ActiveMdiChild).RatioChange(1, true));
                Synchronize();
            }
        }

        /// <summary>
        /// Same as the zoom-in handler, but steps one level the other way.
        /// </summary>
        internal void 縮小ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild != null)
            {
                DisplayRatio(((IForm)ActiveMdiChild).RatioChange(-1, true));
                Synchronize();
            }
        }
        /// <summary>
        /// The drop-down lists ZoomRatioList in reverse order. With 10 entries, picking index 0
        /// passes step 9, the last element. DisplayRatio is not called here because the box already
        /// shows the picked entry.
        /// </summary>
        private void toolStripRatio_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CONT_CHECK_AND_SUSPEND()) return;
            if (ActiveMdiChild != null) { ((IForm)ActiveMdiChild).RatioChange(ZoomRatioList.Length - 1 - toolStripRatio.SelectedIndex, false); Synchronize(); }
            CONT_RESUME();
        }

        /// <summary>
        /// On Enter the typed text is parsed as a percentage and clamped. For example, "250%"
        /// becomes 250 and then 2.5, and anything above ZoomRatioMax is cut to ZoomRatioMax. Text
        /// that does not parse, or empty text (indexing the last character throws), falls into the
        /// catch, which rewrites the box with the child's current ratio.
        /// </summary>
        private void toolStripRatio_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (ActiveMdiChild != null)
                {
                    string newRatioStr = (string)toolStripRatio.Text.Clone();
                    try
                    {
                        if (newRatioStr[newRatioStr.Length - 1] == '%') newRatioStr = newRatioStr.Remove(newRatioStr.Length - 1, 1);
                        float newRatio = float.Parse(newRatioStr);
                        newRatio /= 100;
                        if (newRatio > ZoomRatioMax) newRatio = ZoomRatioMax;
                        else if (newRatio < ZoomRatioMin) newRatio = ZoomRatioMin;
                        ((IForm)ActiveMdiChild).RatioChange(newRatio, float.MinValue, float.MinValue, true);
                        DisplayRatio(newRatio);
                        Synchronize();
                    }
                    catch { DisplayRatio(((IForm)ActiveMdiChild).Ratio); }
                }
                // Focus goes back to the child area so later key presses reach the images and not
                // the ratio box.
                ActiveControl = MdiClient;
            }
        }
        #endregion
        #region 並べて表示・連動
        /// <summary>
        /// The toolbar button and the menu item show the same tile mode. Each handler copies its
        /// state to the other and to ModeViewTile, then re-applies the layout.
        /// </summary>
        private void toolStrip並べて表示_CheckedChanged(object sender, EventArgs e)
        {
            if (CONT_CHECK_AND_SUSPEND()) return;
            ModeViewTile = 並べて表示ToolStripMenuItem.Checked = toolStrip並べて表示.Checked;
            viewTileModeChanged();
            CONT_RESUME();
        }

        /// <summary>
        /// Mirror of the toolbar tile handler, with the menu item as the source of the state.
        /// </summary>
        private void 並べて表示ToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (CONT_CHECK_AND_SUSPEND()) return;
            ModeViewTile = toolStrip並べて表示.Checked = 並べて表示ToolStripMenuItem.Checked;
            viewTileModeChanged();
            CONT_RESUME();
        }

        /// <summary>
        /// Sync mode is mirrored between button and menu in the same way. Turning it on re-aligns
        /// the children at once when there is an active one.
        /// </summary>
        private void toolStrip連動_CheckedChanged(object sender, EventArgs e)
        {
            if (CONT_CHECK_AND_SUSPEND()) return;
            ModeViewSynchronize = 表示を連動ToolStripMenuItem.Checked = toolStrip連動.Checked;
            if (ActiveMdiChild != null) Synchronize();
            CONT_RESUME();
        }

        /// <summary>
        /// Mirror of the toolbar sync handler, with the menu item as the source.
        /// </summary>
        private void 表示を連動ToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (CONT_CHECK_AND_SUSPEND()) return;
            ModeViewSynchronize = toolStrip連動.Checked = 表示を連動ToolStripMenuItem.Checked;
            if (ActiveMdiChild != null) Synchronize();
            CONT_RESUME();
        }

        #endregion
        #region ステータスバー・ツールバー
        /// <summary>
        /// Showing or hiding a strip changes the room left for the children, so the tiles are
        /// recomputed. viewTileExecute does nothing while tile mode is off.
        /// </summary>
        private void ステータスバーToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (ステータスバーToolStripMenuItem.Checked) statusStrip.Show();
            else statusStrip.Hide();
            viewTileExecute();
        }

        /// <summary>
        /// Same as the status-bar toggle, for the toolbar.
        /// </summary>
        private void ツールバーToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (ツールバーToolStripMenuItem.Checked) toolStrip.Show();
            else toolStrip.Hide();
            viewTileExecute();
        }
        #endregion
        #region 凡例・縮尺の表示・非表示
        /// <summary>
        /// A checked item sets ShowType 0 and an unchecked one sets ShowType 1. This needs an
        /// active child; changeButtonEnablement disables the item when no children are open.
        /// </summary>
        private void 凡例表示ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CONT_CHECK_AND_SUSPEND()) return;
            toolStripLegend.Checked = 凡例表示ToolStripMenuItem.Checked;
            ((IForm)ActiveMdiChild).LegendControl.凡例の表示 = (LegendControl.ShowType)(凡例表示ToolStripMenuItem.Checked ? 0 : 1);
            CONT_RESUME();
        }

        /// <summary>
        /// Toolbar twin of the legend menu item, with the same 0/1 mapping.
        /// </summary>
        private void toolStripLegend_Click(object sender, EventArgs e)
        {
            if (CONT_CHECK_AND_SUSPEND()) return;
            凡例表示ToolStripMenuItem.Checked = toolStripLegend.Checked;
            ((IForm)ActiveMdiChild).LegendControl.凡例の表示 = (LegendControl.ShowType)(凡例表示ToolStripMenuItem.Checked ? 0 : 1);
            CONT_RESUME();
        }

        /// <summary>
        /// Scale-bar counterpart of the legend toggle, with the same 0/1 mapping.
        /// </summary>
        private void 縮尺表示ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CONT_CHECK_AND_SUSPEND()) return;
            toolStripScale.Checked = 縮尺表示ToolStripMenuItem.Checked;
            ((IForm)ActiveMdiChild).LegendControl.縮尺の表示 = (LegendControl.ShowType)(縮尺表示ToolStripMenuItem.Checked ? 0 : 1);
            CONT_RESUME();
        }

        /// <summary>
        /// Toolbar twin of the scale menu item.
        /// </summary>
        private void toolStripScale_Click(object sender, EventArgs e)
        {
            if (CONT_CHECK_AND_SUSPEND()) return;
            縮尺表示ToolStripMenuItem.Checked = toolStripScale.Checked;
            ((IForm)ActiveMdiChild).LegendControl.縮尺の表示 = (LegendControl.ShowType)(縮尺表示ToolStripMenuItem.Checked ? 0 : 1);
            CONT_RESUME();
        }

        /// <summary>
        /// Opens the legend/scale settings dialog of the active child, passing 0 as its argument.
        /// </summary>
        private void 凡例縮尺表示の設定ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild != null) ((IForm)ActiveMdiChild).LegendControl.ShowPropertyDialog(0);
        }
        #endregion
        #region リンクメニュー
        /// <summary>
        /// Only children with MapInfo can be linked. The candidate list holds every other child
        /// that has MapInfo, and the arrays are sized for all children and then cut down to the
        /// number found. For example, with 4 children and 2 suitable others, both arrays are
        /// resized to 2 and the current target's position is preselected, or -1 when there is none.
        /// Unlike AutoDisplayLink, the link set here goes one way only, from the active child to
        /// the chosen one.
        /// </summary>
        private void 他の画像とリンクToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild != null && (((IForm)ActiveMdiChild).Image.MapInfo != null))
            {
                string[] filenames = new string[MdiChildren.Length];
                IForm[] children = new IForm[MdiChildren.Length];
                int current = -1;
                int count = 0;
                foreach (Form f in MdiChildren)
                {
                    if (f != ActiveMdiChild && ((IForm)f).Image.MapInfo != null)
                    {
                        filenames[count] = f.Text;
                        children[count] = (IForm)f;
                        // Casting both sides to object makes this a reference comparison between
                        // the form and the stored link target.
                        if ((object)f == (object)((IForm)ActiveMdiChild).LinkTarget) current = count;
                        count++;
                    }
                }
                if (count == 0) { MessageBox.Show("地理情報の含まれている画像を他に開いていないため、リンクできません。\r\n地理情報の含まれている他の画像を開くと、その画像とリンクできます。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return; }
                // Only a warning: the dialog still opens, and the link is stored even while tile
                // or sync mode is off.
                if (!ModeViewTile || !ModeViewSynchronize)
                {
                    MessageBox.Show("ここで設定した画像のリンクは、「並べる」「連動」をオンにしたとき有効になります。");
                }
                Array.Resize<string>(ref filenames, count);
                Array.Resize<IForm>(ref children, count);
                ListBoxDialog dialog = new ListBoxDialog("他の画像とリンク", "リンクしたい画像を選んでください。(リンクを解除したい場合は「リンク解除」)\r\nリンクすると、画像上でマウスの中央ボタンまたはスペースキーを押している間、リンク先の画像が表示されます。また、ステータスバーにリンク先の画像の情報が表示されます。", filenames,false, current, "(現在のリンク設定)", "＜リンク解除＞");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Deselected means the unlink entry was chosen. Otherwise SelectedIndex
                    // indexes the compacted children array, which lines up one-to-one with
                    // filenames.
                    if (dialog.Deselected) { ((IForm)ActiveMdiChild).LinkTarget = null; 他の画像とリンクLToolStripMenuItem.Checked = false; }
                    else { ((IForm)ActiveMdiChild).LinkTarget = children[dialog.SelectedIndex]; 他の画像とリンクLToolStripMenuItem.Checked = true; }
                }
                dialog.Dispose();
            }
            else MessageBox.Show("この画像には地理情報が含まれていないため、リンクできません。\r\n地理情報の含まれている画像同士でのみリンクできます。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Passing null makes DeActivateLink clear the link of every child.
        /// </summary>
        private void リンクを全て解除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeActivateLink(null);
        }
        #endregion
        #region 表示メニュー下の「グラフの順番」
        /// <summary>
        /// The warning does not stop the command. The order dialog works on tileOrder, and on OK
        /// the layout is recomputed from tileOrder.
        /// </summary>
        private void 順番toolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!ModeViewTile)
            {
                MessageBox.Show("画像を「並べる」モードがオフになっています。\r\nここで設定した順番の並べ替えは、「並べる」モードがオンのときに有効になります。");
            }
            if (ActiveMdiChild != null)
            {
                ChildrenOrder dialog = new ChildrenOrder(MdiClient, this.tileOrder);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    viewTileExecute();
                }
                dialog.Dispose();
            }
        }
        #endregion
        #endregion
    }
    #region 処理
    public partial class MainForm : Form
    {
        #region 表示
        /// <summary>
        /// 表示返信：並べて表示のモードが変更されたか？、または一部のメンバ変数 -> メニューの状態
        /// </summary>
        private void viewTileModeChanged()
        {
            // In tile mode a maximized child would cover the grid, so it is first set back to
            // Normal. Borders are then fixed and the maximize and minimize boxes removed, so the
            // user cannot resize a tile. Each child's layout is suspended while its properties
            // change.
            if (ModeViewTile)
            {//この場合、子画面が独立したウインドウではなく、あたかも一つのウインドウ内のGUIのように表示される
                foreach (Form fc in MdiChildren) 
                { 
                    fc.SuspendLayout(); 
                    if (fc.WindowState == FormWindowState.Maximized) fc.WindowState = FormWindowState.Normal;
                    fc.FormBorderStyle = FormBorderStyle.FixedSingle;
                    fc.MaximizeBox = false; 
                    fc.MinimizeBox = false;
                    fc.ResumeLayout(); 
                }
                viewTileExecute();
            }
            else
            {//独立したウインドウ
                // Leaving tile mode gives back resizable borders and both boxes, then cascades the
                // windows.
                foreach (Form fc in MdiChildren) 
                { 
                    fc.SuspendLayout();
                    fc.FormBorderStyle = FormBorderStyle.Sizable;
                    fc.MaximizeBox = true;
                    fc.MinimizeBox = true;
                    fc.ResumeLayout(); 
                }
                LayoutMdi(MdiLayout.Cascade);
            }
        }

        /// <summary>
        /// 表示返信：タイル表示時の子画面の位置を決める
        /// </summary>
        private void viewTileExecute()
        {
            // Picks the smallest grid that fits count children, adding a column when the grid is
            // square and a row otherwise. For 5 children: i=2 gives col=2; i=3 gives row=2; i=4
            // fits in 2×2; i=5 gives col=3, for a 3×2 grid. Cells use integer division, so
            // neighbouring edges meet without gaps. With width 1000 and 3 columns, the x positions
            // are 0, 333 and 666, and the widths are 333, 333 and 334.
            int count = MdiChildren.Length;
            if (count > 0 && ModeViewTile)
            {//縦横で枚数の差ができるだけ小さくなる組み合わせを探す
               int MdiW, MdiH, col, row;                 //クライアント領域の大きさ, col:横方向の枚数，row:縦方向の枚数
                MdiW = MdiClient.ClientRectangle.Width;
                MdiH = MdiClient.ClientRectangle.Height;

                col = 1;
                row = 1;
                for (int i = 2; i <= count; i++) { 
                    if (col*row < i) {
                        if (col == row) col += 1; else row += 1;
                    }
                }
                // Slots fill row by row: slot i sits at column i % col and row i / col. It holds
                // the child whose index is tileOrder[i], so tileOrder must have at least count
                // entries.
                for (int i = 0; i < count; i++) 
                {
                    int WorkCol, WorkRow;
                    WorkCol = i % col;
                    WorkRow = i / col;
                    //子画面の配置を行う
                    MdiChildren[tileOrder[i]].SetBounds(
                        MdiW*WorkCol/col , MdiH*WorkRow/row,
                        MdiW*(WorkCol+1)/col - MdiW*WorkCol/col, MdiH*(WorkRow+1)/row - MdiH*WorkRow/row );
                
                }
            }   
        }
        #endregion
        #region 返信処理
        /// <summary>
        /// メニューの表示状態の反映
        /// </summary>
        private void changeButtonEnablement()
        {
            // Turns every command that needs an open image on or off in one pass. With no children
            // the window title falls back to ProgramName.
            int count = MdiChildren.Length;
            if (count == 0)
            {
                Text = ProgramName;
            }
            SuspendLayout();
            {
                // One chained assignment gives all of these items the same value: true when at
                // least one child is open.
                保存ToolStripMenuItem.Enabled
                             = 画像として保存ToolStripMenuItem.Enabled = サムネイルを作成して保存MToolStripMenuItem.Enabled
                             = 閉じるToolStripMenuItem.Enabled = 全て閉じるToolStripMenuItem.Enabled
                             = 印刷ToolStripMenuItem.Enabled 
                             = ファイルの情報ToolStripMenuItem.Enabled
                             = 編集ToolStripMenuItem.Enabled
                             = 解析ToolStripMenuItem.Enabled
                             = 拡大ToolStripMenuItem.Enabled = 縮小ToolStripMenuItem.Enabled
                             = toolStripRatio.Enabled = count > 0;
            }
            #region 上ブロックでまとめられない処理
            {
                // Linking and ordering need a second image, so these need two or more children.
                他の画像とリンクLToolStripMenuItem.Enabled = count >= 2;
                リンクを全て解除ToolStripMenuItem.Enabled = count >= 2;
                順番toolStripMenuItem.Enabled = count >= 2;
                凡例表示ToolStripMenuItem.Enabled = (count > 0);
                縮尺表示ToolStripMenuItem.Enabled = (count > 0);
                縮尺凡例表示の設定ToolStripMenuItem.Enabled = count > 0;
                出力ToolStripMenuItem.Enabled = count > 0;
            }
            #endregion
            #region ツールバー
            {
                // Toolbar buttons follow the same single-child rule as the menus.
                toolStripMenuChikei.Enabled
                 = toolStrip保存.Enabled = toolStrip閉じる.Enabled
                 = toolStrip調整.Enabled
                 = toolStrip色分け.Enabled
                 = toolStrip切り出し.Enabled
                 = toolStripDropCalc.Enabled
                 = toolStripDropマーク.Enabled
                 = toolStrip印刷.Enabled
                 = toolStripDrop出力.Enabled = count > 0;

                toolStrip並べて表示.Enabled = toolStrip連動.Enabled = toolStripLegend.Enabled = toolStripScale.Enabled =
                           toolStrip拡大.Enabled = toolStrip縮小.Enabled =
                           toolStripRatio.Enabled = count > 0;
            }
            #endregion
            ResumeLayout();

        }
        #endregion
        #region 表示用
        /// <summary>
        /// 表示放送：倍率を表示
        /// </summary>
        public void DisplayRatio(float ratio)
        {
            // The "#.##" format drops trailing zeros. A ratio of 1.5 shows as "150%" and 0.125
            // shows as "12.5%". The update runs inside the same guard as the ratio box's own
            // handler.
            if (CONT_CHECK_AND_SUSPEND()) return;
            toolStripRatio.Text = (ratio * 100).ToString("#.##") + "%";
            CONT_RESUME();
        }

        /// <summary>
        /// 表示放送：ステータスバー初期化
        /// </summary>
        private void clearStatusBar()
        {
            // Puts the placeholder labels back and clears the colour swatch, for when the image
            // the bar described is gone.
            toolStripXY.Text = "X,Y";
            toolStripValue.Text = "値";
            toolStripLat.Text = "緯度";
            toolStripLon.Text = "経度";
            toolStripSync.Text = "";
            toolStripColor.BackColor = System.Drawing.Color.Transparent;
        }
        #endregion
        #region リンク
        /// <summary>
        /// リンク放送：リンク利用を解除する。targetがnullの場合、関連づけられているもの全て解除
        /// </summary>
        public void DeActivateLink(IForm target = null)
        {
            // With target null every link is cleared. Otherwise only the links that point at
            // target are cleared, and links to other images stay. The menu check mark is then set
            // again from the active child's remaining link.
            IForm child;
            foreach (Form f in MdiChildren)
            {
                child = (IForm)f; if (target == null || child.LinkTarget == target) child.LinkTarget = null;
            }
            if (ActiveMdiChild != null)
            {
                他の画像とリンクLToolStripMenuItem.Checked = (((IForm)ActiveMdiChild).LinkTarget != null);
            }
        }
        /// <summary>
        /// リンク放送：地理情報のある画像が２つ重なったとき、自動的にリンクさせる
        /// </summary>
        public void AutoDisplayLink()
        {
            // Runs only when the active child has MapInfo and no link yet. If exactly one other
            // child has MapInfo, the two are linked to each other both ways. With zero, or with
            // two or more candidates, nothing changes.
            if (ActiveMdiChild != null && ((IForm)ActiveMdiChild).Image.MapInfo != null
                && ((IForm)ActiveMdiChild).LinkTarget == null)
            {
                IForm other = null;
                int count = 0;
                foreach (Form f in MdiChildren)
                {
                    if (f != ActiveMdiChild && ((IForm)f).Image.MapInfo != null)
                    {
                        other = (IForm)(f);
                        count++;
                    }
                }
                if (count == 1)
                {
                    other.LinkTarget = (IForm)ActiveMdiChild;
                    ((IForm)ActiveMdiChild).LinkTarget = other;
                    他の画像とリンクLToolStripMenuItem.Checked = true;
                }
            }
        }
        /// <summary>
        /// リンク放送：表示の位置を調整
        /// </summary>
        public void Synchronize(bool otherSource = false)
        {
            // The source is normally the active child. With otherSource true it is the last child
            // in MdiChildren order whose FullySynchronized flag is set, and null if none is.
            // Nothing happens without MapInfo on the source or with sync mode off.
            IForm main;
            double lat, lon;
            float scale;
            string unit;
            if (otherSource)
            {
                main = null;
                foreach (Form f in MdiChildren)
                {
                    IForm child = (IForm)f;
                    if (child.FullySynchronized) main = child;
                }
            }else main = (IForm)ActiveMdiChild;
            if (main != null && main.Image.MapInfo != null && ModeViewSynchronize)
            {
                main.getCenterLatLon(out lat, out lon);
                // Divides the X pixel spacing by the zoom. A spacing of 30 at ratio 2 sends 15,
                // along with the unit string, so the other views can match the source's scale.
                scale = (float)main.Image.MapInfo.SpacingX / main.Ratio;
                unit = main.Image.MapInfo.Unit;

                foreach (Form f in MdiChildren)
                {
                    IForm child = (IForm)f;
                    if (child != main)
                        child.ExecSynchronization(lat, lon, scale, unit);
                }
                // The source is marked only after every other child has received the centre and
                // scale.
                main.FullySynchronized = true;
            }
        }
        /// <summary>
        /// クロス放送：
        /// </summary>
        public void showCross(double lat, double lon)
        {
            // In sync mode the cross goes to every child with MapInfo, the calling child included.
            // In other modes nothing is drawn.
            if (ModeViewSynchronize)
            {
                IForm child;
                foreach (Form f in MdiChildren)
                {
                    child = (IForm)f;
                    if (child.Image.MapInfo != null) child.ShowCross(lat,lon);
                }
            }
        }
        #endregion
        /// <summary>
        /// Zooms the child under the mouse, not the active one, by one step in the direction of the
        /// wheel. The mouse position is converted into child coordinates by subtracting the child
        /// area's offset and then the child's offset. The child is activated before Synchronize
        /// because Synchronize uses the active child as its source.
        /// </summary>
        private void MainForm_MouseWheel(object sender, MouseEventArgs e)
        {
            if (MdiChildMouseOver != null)
            {
                DisplayRatio(MdiChildMouseOver.RatioChange(e.Delta > 0 ? 1 : -1, true,
                    e.X - MdiClient.Location.X - MdiChildMouseOver.Location.X,
                    e.Y - MdiClient.Location.Y - MdiChildMouseOver.Location.Y,true));
                MdiChildMouseOver.Activate();
                Synchronize();
            }
        }
        #region ステータスバーまわり
        /// <summary>
        /// The check marks are set from the current mode before the menu opens, so the menu shows
        /// the setting now in force.
        /// </summary>
        private void toolStripLatLon_Click(object sender, EventArgs e)
        {
            dMSToolStripMenuItem.Checked = ModeLatLonDMS;
            degToolStripMenuItem.Checked = !ModeLatLonDMS;
            contextMenuLatlon.Show(Cursor.Position);

        }

        private void dMSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ModeLatLonDMS = true;
        }

        private void degToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ModeLatLonDMS = false;
        }



        /// <summary>
        /// Same pattern as the latitude/longitude menu, for the value display mode.
        /// </summary>
        private void toolStripValue_Click(object sender, EventArgs e)
        {
            physToolStripMenuItem.Checked = ModeValuePhys;
            dNToolStripMenuItem.Checked = !ModeValuePhys;
            contextMenuModeValue.Show(Cursor.Position);
        }

        private void physToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ModeValuePhys = true;
        }

        private void dNToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ModeValuePhys = false;
        }
        #endregion
        #region ヘルプ・バージョン情報
        /// <summary>
        /// The dialog's two extra buttons end it with Abort or Retry. Abort leads to the
        /// physical-quantity edit handler and Retry to the position edit handler. The same sender
        /// and event args are passed on.
        /// </summary>
        private void ファイルの情報ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild != null)
            {
                PropertyViewDialog dialog = new PropertyViewDialog("プロパティ", "ファイルのプロパティ",
                    ((IForm)ActiveMdiChild).Image.GetInformation(),null,null, "物理量情報の編集", "位置情報の編集");
                dialog.ShowDialog();
                if (dialog.DialogResult == System.Windows.Forms.DialogResult.Abort) 
                    画像の物理量を編集ToolStripMenuItem_Click(sender, e);
                else if (dialog.DialogResult == System.Windows.Forms.DialogResult.Retry)
                    画像の位置情報を編集GToolStripMenuItem_Click(sender, e);
                dialog.Dispose();

            }
        }

        private void サポートする形式ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The save list comes straight from SupportedFormatSave. The open list adds one line
            // for each driver GDAL has registered, after the satellite formats.
            string str3 = string.Join("\r\n", SupportedFormatSave);
            string str2 = "地球観測衛星データ: \r\n" + string.Join("\r\n", SupportedFormatOpen)
                + "\r\n\r\nまた、以下の一般的な画像形式も対応しています（GDALによるサポート）。ただしファイルによっては画像や画像に付随する情報が正しく読み込まれない場合があります: \r\n";
            for (int i = 0; i < OSGeo.GDAL.Gdal.GetDriverCount(); i++)
            {
                str2 += OSGeo.GDAL.Gdal.GetDriver(i).LongName + "\r\n";
            }
            PropertyViewDialog dialog = new PropertyViewDialog("本ソフトで対応しているファイル形式","読み込める形式",str2,"保存できる形式", str3, null, null);
            dialog.ShowDialog();
            dialog.Dispose();
        }

        /// <summary>
        /// Shows the splash screen again, which serves as the version window.
        /// </summary>
        private void バージョン情報ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SplashScreen.ShowSplash();
        }
        #endregion
        #region バックグラウンド処理
        /// <summary>
        /// A resize changes the child area, so the tile grid is rebuilt.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            viewTileExecute();
        }

        /// <summary>
        /// Appends the next index, so the newest child takes the last grid slot. For example, [1,0]
        /// becomes [1,0,2].
        /// </summary>
        private void mc_ControlAdded(object sender, ControlEventArgs e)
        {
            changeButtonEnablement();
            //tileOrderの調整
            Array.Resize<int>(ref this.tileOrder, this.tileOrder.Length + 1);
            this.tileOrder[this.tileOrder.Length - 1] = this.tileOrder.Length - 1;
        }

        /// <summary>
        /// Clears the status bar and refreshes the commands, then removes one entry from tileOrder:
        /// it shifts the later entries left over it and shrinks the array by one. After that it
        /// re-tiles and tries the automatic link again, which may pair the two map images that are
        /// left.
        /// </summary>
        private void mc_ControlRemoved(object sender, ControlEventArgs e)
        {
            clearStatusBar();
            changeButtonEnablement();
            //tileOrderの調整
            int k;
            foreach (int i in this.tileOrder)
            {
                if (this.tileOrder[i] >= MdiChildren.Length)
                {
                    for (k = i; k < this.tileOrder.Length - 1; k++) this.tileOrder[k] = this.tileOrder[k + 1];
                    break;
                }
            }
            Array.Resize<int>(ref this.tileOrder, this.tileOrder.Length - 1);
            viewTileExecute();
            AutoDisplayLink();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) { }

        /// <summary>
        /// Deletes the temporary files once the main window has closed.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            TemporaryFile.RemoveAllTmpFiles();
        }
        #endregion

        private void 使い方ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("本ソフトの詳細な使い方については、本ソフトのインストーラに同梱されているマニュアル(PDF形式)をご覧ください。\r\n" +
                                "また、より初心者向けの簡易的なマニュアルや教材が本ソフトと一緒に提供されている場合があります。");
        }

        private void バージョン情報ToolStripMenuItem_MouseDown(object sender, MouseEventArgs e)
        {
            // Control plus a middle double-click toggles debug output and shows or hides the test
            // menu together with it. The first click of it toggles: under Mono the menu closes
            // when that click is released, so the second never reaches this item.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control && e.Button == MouseButtons.Middle && e.Clicks == 1)
                テストTToolStripMenuItem.Visible = ModeDebugOutput = !ModeDebugOutput;
        }
        /// <summary>
        /// Shows statistics for band 0 of the active child; this needs an active child.
        /// </summary>
        private void statToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PropertyViewDialog dialog = new PropertyViewDialog("stat", "ch0", ((IForm)ActiveMdiChild).Image.Statistics(0, true, true),null,null,null,null);
            dialog.ShowDialog();
            dialog.Dispose();
        }

        private void 画像比較ToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Works on children by their position in MdiChildren, so at least two must be open; the
        /// other arguments are fixed.
        /// </summary>
        private void classValidationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ((IForm)MdiChildren[1]).Image.ThresholdingAndSmoothing(((IForm)MdiChildren[0]).Image, 2
                                              , 3, 1000, 10000, 1000, false, 2, true);
        }

        /// <summary>
        /// Reads children 0 to 4 by position, so at least five must be open.
        /// </summary>
        private void classValidationCrToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ((IForm)MdiChildren[0]).Image.ThresholdingAndSmoothingWithAdditionalData(((IForm)MdiChildren[1]).Image, ((IForm)MdiChildren[2]).Image, ((IForm)MdiChildren[3]).Image
                                                    , ((IForm)MdiChildren[4]).Image
                                                    , -8000, 1998, 100, 3000, 100, 2);
        }

        /// <summary>
        /// Builds a fixed-size, single-band UInt16 image from the chosen file and writes it next to
        /// that file. The last four characters of the name are replaced by "_image.tif", so
        /// "list.txt" becomes "list_image.tif". The length check keeps the Substring within range.
        /// </summary>
        private void カタログToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() != DialogResult.OK || dialog.FileName.Length < 4) { dialog.Dispose(); return; }
            Image image = new Image(1, 10800, 5400, OSGeo.GDAL.DataType.GDT_UInt16, null);
            image.catalog(dialog.FileName);
            dialog.Dispose();
            image.SaveImage(dialog.FileName.Substring(0, dialog.FileName.Length - 4) + "_image.tif", 1, false);
        }

        /// <summary>
        /// Batch job over the chosen files. Six characters starting at index 2 of each file name
        /// form a key that names both a partner file and the output file, with a fixed prefix and
        /// suffix around the key. Names shorter than 8 characters make Substring throw. A file
        /// whose partner does not load is skipped after both images are released.
        /// </summary>
        private void dEM穴埋めToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string[] fn;
            if (!SelectImageFile.MultiFileForOpen(out fn)) return;
            Image image1 = new Image();   
            Image image2 = new Image();

            string path, filename, filename_original, path_new;
            foreach (string fn_original in fn)
            {
                path = Numeric.GetDirectoryName(fn_original);
                // For example, a name starting "abcdefgh" gives the key "cdefgh".
                filename = Numeric.GetSafeFileName(fn_original).Substring(2, 6);   // N画像が大きいものの場合
                filename_original = path + "ASTGTM2_N" + filename + "_dem.tif";
                path_new = path + "3D_DM_N" + filename + ".tif";
                image1.Load(fn_original);
                if (!image2.Load(filename_original)) { image1.Dispose(); image2.Dispose(); continue; }
                image1.FillDEM_for3D(image2, -9999);
                image1.SaveImage(path_new, 1, false);
                image1.Dispose(); image2.Dispose();
            }
        }
        /// <summary>
        /// Batch job over the chosen files. Seven characters starting at index 6 of each name form
        /// a key; the key gives the land image LC_key.tif to load and the relief output
        /// 3D_RL_key.tif. A file whose land image does not load is skipped.
        /// </summary>
        private void レリーフ化ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string[] fn;
            if (!SelectImageFile.MultiFileForOpen(out fn)) return;
            Image image1 = new Image();
            Image image2 = new Image();

            string path, filename_sei, filename_land, path_new;
            foreach (string fn_sei in fn)
            {
                path = Numeric.GetDirectoryName(fn_sei);
                filename_sei = Numeric.GetSafeFileName(fn_sei).Substring(6, 7); 
                path_new = path + "3D_RL_" + filename_sei + ".tif";
                filename_land = path + "LC_" + filename_sei + ".tif";
                image1.Load(fn_sei, false);
                if (!image2.Load(filename_land)) { image1.Dispose(); image2.Dispose(); continue; }
                image2.ToRelief_for3D(path_new, null, image1, null, 30, 60);
                image2.Dispose(); image1.Dispose();
            }
        }
        /// <summary>
        /// For each chosen file it loads the file itself, its own relief 3D_RL_key.tif, and the
        /// height and relief tiles of the previous and next keys. From these it writes a left and a
        /// right output, AN_keyL.tif and AN_keyR.tif. Neighbour tiles are optional, but the own
        /// relief is loaded with no check.
        /// </summary>
        private void アナグリフToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string[] fn;
            string path, filename_sei, filename_low, filename_high;
            string path_relief_low, path_dem_low, path_dem_high, path_ana_l, path_ana_r;
            if (!SelectImageFile.MultiFileForOpen(out fn)) return;
            Image image1, image2, image3, image4, image5, image6;

            foreach (string fn_sei in fn)
            {
                path = Numeric.GetDirectoryName(fn_sei);
                filename_sei = Numeric.GetSafeFileName(fn_sei).Substring(6, 7);
                // The key's last three digits are taken as a number, and one below and one above
                // it name the neighbouring tiles. Example: key ABCD123 gives ABCD122 and ABCD124.
                // The number is padded with zeros to three digits, so 100 gives ABCD099.
                filename_low = Numeric.GetSafeFileName(fn_sei).Substring(6, 4) + (int.Parse(filename_sei.Substring(4, 3)) - 1).ToString("D3");
                filename_high = Numeric.GetSafeFileName(fn_sei).Substring(6, 4) + (int.Parse(filename_sei.Substring(4, 3)) + 1).ToString("D3");

                path_relief_low = path + "3D_RL_" + filename_low + ".tif";
                path_dem_high = path + "3D_DM_" + filename_high + ".tif";
                path_dem_low = path + "3D_DM_" +filename_low + ".tif";
                path_ana_l = path + "AN_" + filename_sei + "L.tif";
                path_ana_r = path + "AN_" + filename_sei + "R.tif";

                image1 = new Image();
                image2 = new Image();
                image3 = new Image();
                image4 = new Image();
                image5 = new Image();
                image6 = new Image();
                // A neighbour that is missing or fails to load becomes null. Anaglyph_for3D then
                // receives null in its place, and the disposal below skips it.
                if (!File.Exists(path_dem_low) || !image3.Load(path_dem_low)) image3 = null;

                image1.Load(fn_sei, false);
                if (!File.Exists(path_dem_high) || !image4.Load(path_dem_high)) image4 = null;
                image2.Load(path + "3D_RL_" + filename_sei + ".tif");
                if (!File.Exists(path_relief_low) || !image5.Load(path_relief_low)) image5 = null;
                if (!File.Exists(path + "3D_RL_" + filename_high + ".tif") || !image6.Load(path + "3D_RL_" + filename_high + ".tif")) image6 = null;

                // The argument order is: previous, own and next height tiles, then previous, own
                // and next relief tiles, with fixed numeric settings after them.
                Image.Anaglyph_for3D(path_ana_l, path_ana_r, image3, image1, image4, image5, image2,image6, 0.0065f, 0f, false);
                if (image3 != null) image3.Dispose();
                image1.Dispose();
                if (image4 != null) image4.Dispose();
                if (image5 != null) image5.Dispose();
                image2.Dispose();
                if (image6 != null) image6.Dispose();
                
            }
        }
        #endregion
    }
}
