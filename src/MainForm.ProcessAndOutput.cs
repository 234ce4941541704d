/*
 * Menu handlers of the main MDI window that run processing, georeferencing, resizing and export on
 * the image of the active child form. Most handlers follow one sequence: check that a child is
 * active, validate its Image (map information, elevation flag, channel count, size), ask for
 * options in a dialog, take a temporary file name, show the wait message, call an Image method
 * that writes to that file, open the file as a new child through OpenSingleFile_core only if the
 * call returned true, then close the wait message. Two helpers build parallel arrays of display
 * labels and forms (or form/channel pairs), so the index a dialog returns selects the matching
 * form and channel. The export handlers write KML or VRML to a file the user names and open it
 * with Process.Start; the QGIS handler saves unsaved edits first and then passes the saved file
 * path to the associated program.
 */
using OSGeo.GDAL;
using OSGeo.OSR;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace Eisei
{
    #region FormMain

    public partial class MainForm : Form
    {
		    #region PixelTrack対応点調整ToolStripMenuItem_Click
		    /// <summary>
		    /// Hands the chosen text file's path to PixelTrackModify on the active image; nothing
		    /// is opened afterwards, and nothing happens if no child is active or the dialog is
		    /// cancelled.
		    /// </summary>
		    private void pixelTracking対応点調整ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    IForm frm = (IForm)ActiveMdiChild;
				    using (OpenFileDialog dlg = new OpenFileDialog())
				    {
					    dlg.Filter = "テキストファイル(*.txt)|*.txt";
					    if (dlg.ShowDialog() == DialogResult.OK)
					    {
						    frm.Image.PixelTrackModify(dlg.FileName);
					    }
				    }
			    }
		    }


		    #endregion

		    #region 演算

		    #region 変化抽出ToolStripMenuItem_Click
		    /// <summary>
		    /// Builds a new image from two image channels picked in CalculationDialog and opens it.
		    /// The choices come from GetChildrenChannelsList, which lists one entry per channel of
		    /// every open child, not one per image.
		    /// </summary>
		    private void 変化抽出DToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    Form[] children;
				    int[] channel;

				    string[] items = GetChildrenChannelsList(out children, out channel);
				    // Only one list entry means only one single-channel image is open. One image
				    // with 3 channels gives 3 entries, so the dialog still opens and both operands
				    // can come from that one image.
				    if (items.Length == 1)
				    {
					    MessageBox.Show(
						    "画像を1つしかひらいていないため、変化抽出はできません。" +
						    "\r\n変化抽出を行うには、2つ以上の画像を開く必要があります。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }

				    using (CalculationDialog dlg = new CalculationDialog(
					    "変化抽出(画像間演算)",
					    "2つの画像の変化した部分を見つけるための画像を作ります。",
					    items,
					    Image.CalculationParameter.ChangeDetectionList,
					    1,
					    true))
				    {
					    if (dlg.ShowDialog() == DialogResult.OK)
					    {
						    WaitMessage.ShowMessage("しばらく お待ちください...");

						    string output = TemporaryFile.GetNewTemporaryFileName();

						    // AIndex and BIndex index the parallel children and channel arrays, so
						    // each operand is a form plus one of its channels. The third operand
						    // slot gets null and channel 0, and the result is written as 16-bit
						    // unsigned data clipped to the dialog's output range.
						    if (Image.ImageCalculate(
							    output,
							    ((IForm)children[dlg.AIndex]).Image, channel[dlg.AIndex],
							    ((IForm)children[dlg.BIndex]).Image, channel[dlg.BIndex],
							    null, 0, dlg.FormulaIndex, null, dlg.WindowSize, false,
							    DataType.GDT_UInt16, dlg.OutputMin, dlg.OutputMax, dlg.CalculationQuant))
						    {
							    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);

						    }
						    // Reached whether the calculation succeeded or not, so the wait
						    // message closes even when no result is opened.
						    WaitMessage.CloseMessage();
					    }
				    }//using CalculationDialog
			    }
		    }
		    #endregion
		    #region 高度な計算ToolStripMenuItem_Click
		    /// <summary>
		    /// Like the change extraction handler, but the formula comes from AdvanceCalcDlg and up
		    /// to three channels can be used as operands. The guard only stops the case where no
		    /// channel exists at all.
		    /// </summary>
		    private void 高度な計算ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    Form[] children;
				    int[] channel;

				    string[] items = GetChildrenChannelsList(out children, out channel);
				    if (items.Length == 0)
				    {
					    MessageBox.Show(
						    "画像を1つしかひらいていないため、変化抽出はできません。" +
						    "\r\n変化抽出を行うには、2つ以上の画像を開く必要があります。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }

				    using (AdvanceCalcDlg dlg = new AdvanceCalcDlg(
					    "任意の式による計算",
					    "式を入力して画像の計算を行います。",
					    items))
				    {
					    if (dlg.ShowDialog() == DialogResult.OK)
					    {
						    WaitMessage.ShowMessage("しばらく お待ちください...");

						    string output = TemporaryFile.GetNewTemporaryFileName();

						    // A negative BIndex or CIndex means that operand is unused, so null
						    // and channel 0 are passed instead of reading the arrays at -1. The
						    // formula index is -1 here, and the formula type and output data type
						    // come from the dialog.
						    if (Image.ImageCalculate(
							    output,
							    ((IForm)children[dlg.AIndex]).Image, channel[dlg.AIndex],
							    dlg.BIndex >= 0 ? ((IForm)children[dlg.BIndex]).Image : null,
							    dlg.BIndex >= 0 ? channel[dlg.BIndex] : 0,
							    dlg.CIndex >= 0 ? ((IForm)children[dlg.CIndex]).Image : null,
							    dlg.CIndex >= 0 ? channel[dlg.CIndex] : 0,
							    -1, dlg.FormulaType, dlg.WindowSize, false,
							    dlg.OutputDataType, dlg.OutputMin, dlg.OutputMax, dlg.CalculationQuant))
						    {
							    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);

						    }
						    WaitMessage.CloseMessage();
					    }
				    }//using AdvanceCalcDlg
			    }
		    }

		    #endregion

		    #endregion

		    #region フィルタ

		    #region ガウシアンフィルタToolStripMenuItem_Click
		    /// <summary>
		    /// Each filter handler takes a temporary name first and then runs Filter on the active
		    /// image with a fixed filter type and fixed numeric arguments; the result opens only
		    /// when a child is active and Filter returns true. If no child is active, the name is
		    /// taken but nothing is written.
		    /// </summary>
		    private void ガウシアンフィルタToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    string output = TemporaryFile.GetNewTemporaryFileName();
			    if (ActiveMdiChild != null && ((IForm)ActiveMdiChild).Image.Filter(output, Image.FilterType.Gauss, 5, 0))
			    {
				    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);
			    }
		    }
		    #endregion
		    #region テクスチャToolStripMenuItem_Click
		    private void テクスチャToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    string output = TemporaryFile.GetNewTemporaryFileName();
			    if (ActiveMdiChild != null && ((IForm)ActiveMdiChild).Image.Filter(output, Image.FilterType.TextureWeighted, 5, 0))
			    {
				    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);
			    }
		    }
		    #endregion
		    #region 標準偏差ToolStripMenuItem_Click
		    /// <summary>
		    /// Same sequence as the Gaussian handler, using the StandardDev filter type.
		    /// </summary>
		    private void 標準偏差ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    string output = TemporaryFile.GetNewTemporaryFileName();
			    if (ActiveMdiChild != null && ((IForm)ActiveMdiChild).Image.Filter(output, Image.FilterType.StandardDev, 5, 0))
			    {
				    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);
			    }
		    }

		    #endregion
		    #region シャープネスToolStripMenuItem_Click
		    /// <summary>
		    /// Same sequence, but the second numeric argument is 7 instead of the 5 used by the
		    /// other filters above.
		    /// </summary>
		    private void シャープネスToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    string output = TemporaryFile.GetNewTemporaryFileName();
			    if (ActiveMdiChild != null && ((IForm)ActiveMdiChild).Image.Filter(output, Image.FilterType.Sharpness, 7, 0))
			    {
				    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);
			    }
		    }

		    #endregion
		    #region 位相フィルタToolStripMenuItem_Click
		    /// <summary>
		    /// Uses Phase with its own arguments instead of Filter; the result is opened in the
		    /// same way.
		    /// </summary>
		    private void 位相フィルタToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    string output = TemporaryFile.GetNewTemporaryFileName();
			    if (ActiveMdiChild != null && ((IForm)ActiveMdiChild).Image.Phase(output, 3, 0))
			    {
				    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);
			    }
		    }

		    #endregion

		    #endregion

		    #region 地形解析

		    #region 傾斜ToolStripMenuItem_Click

		    /// <summary>
		    /// Computes slope from an elevation image. Map information is required because the last
		    /// Filter argument is the pixel spacing in meters read from MapInfo. If channel 0 is
		    /// not flagged as elevation, the user is only warned and may continue.
		    /// </summary>
		    private void 傾斜ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    if (((IForm)ActiveMdiChild).Image.MapInfo == null)
				    {
					    MessageBox.Show(
						    "地理情報（画像の緯度経度など）を持っていない画像のため、この処理はできません。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }
				    if (((IForm)ActiveMdiChild).Image.FileInfo.IsElevation(0) == false)
				    {
					    if (MessageBox.Show(
						    "この画像は標高データではない可能性があります。" +
						    "標高データに対して行う処理ですが、続行しますか？",
						     "",
						     MessageBoxButtons.YesNo,
						     MessageBoxIcon.Warning) == DialogResult.No)
					    {
						    return;
					    }
				    }
				    string output = TemporaryFile.GetNewTemporaryFileName();

				    WaitMessage.ShowMessage("しばらく お待ちください...");

				    // The slope filter takes 0 as its size argument and passes the spacing in
				    // meters as the last argument, where the window filters pass 0.
				    if (ActiveMdiChild != null && ((IForm)ActiveMdiChild).Image.Filter(output, Image.FilterType.CalcSlope, 0,
						((IForm)ActiveMdiChild).Image.MapInfo.CoarseSpacingInMeters))
				    {
					    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);
				    }
				    WaitMessage.CloseMessage();
			    }


		    }

		    #endregion

		    #region 斜面方向ToolStripMenuItem_Click

		    /// <summary>
		    /// Same checks and sequence as the slope handler, using the CalcAspect filter type with
		    /// the same meter spacing.
		    /// </summary>
		    private void 斜面方向ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    if (((IForm)ActiveMdiChild).Image.MapInfo == null)
				    {
					    MessageBox.Show(
						    "地理情報（画像の緯度経度など）を持っていない画像のため、この処理はできません。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }
				    if (((IForm)ActiveMdiChild).Image.FileInfo.IsElevation(0) == false)
				    {
					    if (MessageBox.Show(
						    "この画像は標高データではない可能性があります。" +
						    "標高データに対して行う処理ですが、続行しますか？",
						     "",
						     MessageBoxButtons.YesNo,
						     MessageBoxIcon.Warning) == DialogResult.No)
					    {
						    return;
					    }
				    }
				    string output = TemporaryFile.GetNewTemporaryFileName();

				    WaitMessage.ShowMessage("しばらく お待ちください...");

				    if (ActiveMdiChild != null && ((IForm)ActiveMdiChild).Image.Filter(output, Image.FilterType.CalcAspect, 0,
						((IForm)ActiveMdiChild).Image.MapInfo.CoarseSpacingInMeters))
				    {
					    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);
				    }
				    WaitMessage.CloseMessage();
			    }
		    }

		    #endregion

		    #region 陰影図ToolStripMenuItem_Click
		    /// <summary>
		    /// The shaded relief needs more than the slope and aspect handlers: MapInfo must exist,
		    /// the data type must be 16-bit signed integer and the image must not be interleaved.
		    /// If any of these fails the handler refuses outright, before the softer elevation
		    /// warning.
		    /// </summary>
		    private void 陰影図ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    if (((IForm)ActiveMdiChild).Image.MapInfo == null ||
					    ((IForm)ActiveMdiChild).Image.DataType != DataType.GDT_Int16 ||
					    ((IForm)ActiveMdiChild).Image.Interleaved != false)
				    {
					    MessageBox.Show(
						    "この画像は正しい標高データでないため、処理できません。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }
				    if (((IForm)ActiveMdiChild).Image.FileInfo.IsElevation(0) == false)
				    {
					    if (MessageBox.Show(
						    "この画像は標高データではない可能性があります。" +
						    "標高データに対して行う処理ですが、続行しますか？",
						     "",
						     MessageBoxButtons.YesNo,
						     MessageBoxIcon.Warning) == DialogResult.No)
					    {
						    return;
					    }
				    }
				    // A purely advisory OK/Cancel prompt; Cancel stops the handler before any file
				    // name is taken or any processing starts.
				    if (MessageBox.Show(
					    "この処理は、あらかじめ「色・明るさ」機能を使って標高データを見やすい色にしてから行うことをおすすめします。\r\n" +
					    "問題なければ、OKを押して続行してください。",
					     "",
					     MessageBoxButtons.OKCancel,
					     MessageBoxIcon.Information) == DialogResult.Cancel)
				    {
					    return;
				    }
				    string output = TemporaryFile.GetNewTemporaryFileName();

				    WaitMessage.ShowMessage("しばらく お待ちください...");

				    // ToRelief gets only the output path; unlike the slope and aspect handlers, no
				    // spacing is passed.
				    if (ActiveMdiChild != null && ((IForm)ActiveMdiChild).Image.ToRelief(output))
				    {
					    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);
				    }
				    WaitMessage.CloseMessage();
			    }
		    }

		    #endregion

		    #region 最大値ToolStripMenuItem_Click

		    /// <summary>
		    /// Maximum filter, using 10 as the first numeric argument; otherwise the same sequence
		    /// as the other filter handlers.
		    /// </summary>
		    private void 最大値ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    string output = TemporaryFile.GetNewTemporaryFileName();
			    if (ActiveMdiChild != null && ((IForm)ActiveMdiChild).Image.Filter(output, Image.FilterType.Maximum, 10, 0))
			    {
				    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);
			    }
		    }
		    #endregion

		    #endregion




		    /// <summary>
		    /// Runs ColorCoding on the active image into a temporary file and opens the result if
		    /// the call succeeds.
		    /// </summary>
		    private void カラーコードテストToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    string output = TemporaryFile.GetNewTemporaryFileName();
			    if (ActiveMdiChild != null && ((IForm)ActiveMdiChild).Image.ColorCoding(output))
			    {
				    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);
			    }
		    }

		    #region 座標変換

		    #region 他の画像と位置合わせToolStripMenuItem_Click
		    /// <summary>
		    /// Opens the active child's image information editor, then refreshes the window title
		    /// so that edits show in the caption.
		    /// </summary>
		    private void 画像の物理量を編集ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    ((IForm)ActiveMdiChild).EditImageInfo();
				    ((IForm)ActiveMdiChild).UpdateTitleText();
			    }
		    }
		    /// <summary>
		    /// Resamples the active image onto the grid of another open image that the user picks.
		    /// Both images must carry map information; the candidate list leaves out the active
		    /// form and every form without MapInfo.
		    /// </summary>
		    private void 他の画像と位置合わせToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    if (((IForm)ActiveMdiChild).Image.MapInfo == null)
				    {
					    MessageBox.Show(
						    "この画像は地理情報（画像の緯度経度など）を持っていないため、位置合わせできません。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }

				    IForm[] forms;
				    string[] items = GetChildrenListFiltered(out forms, true, ActiveMdiChild);
				    if (forms.Length == 0)
				    {
					    MessageBox.Show(
						    "地理情報（画像の緯度経度など）を持っている画像が他にないため、位置合わせできません。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }

				    using (ListBoxDialog lbox = new ListBoxDialog(
					    "他の画像に合うように位置合わせ",
					    "どの画像に位置を合わせますか?",
					    items,
					    false,
					    -1,
					    null, null))
				    {
					    IForm form = ((IForm)ActiveMdiChild);

					    if (lbox.ShowDialog() == DialogResult.OK)
					    {
						    // The list shown in the dialog was built in the same order as forms,
						    // so SelectedIndex picks the matching form.
						    IForm toForm = forms[lbox.SelectedIndex];

						    WaitMessage.ShowMessage("しばらく お待ちください...");
						    string outfile = TemporaryFile.GetNewTemporaryFileName();

						    // Button2 (No) is the default, so pressing Enter skips the automatic
						    // position correction; Yes sets the fourth argument of
						    // ReprojectAndCoregister to true.
						    DialogResult dr = MessageBox.Show(
							    "位置情報の自動修正を行いますか？" +
							    "\r\n位置情報の精度が高い衛星データ（ランドサットなど）では行う必要はなく、" +
							    "かえって画質を悪化させる可能性があります。" +
							    "\r\n通常は「いいえ」を選択してください。",
							    "",
							    MessageBoxButtons.YesNo,
							    MessageBoxIcon.None,
							    MessageBoxDefaultButton.Button2);

						    // Interpolation code 2 is used unless debug output mode is on and the
						    // user asks for nearest neighbour, which selects code 0.
						    int interpType = 2;
						    if (ModeDebugOutput && MessageBox.Show(
							    "内挿法としてニアレストネイバーを使用しますか", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
						    {
							    interpType = 0;
						    }
						    if (form.Image.ReprojectAndCoregister(outfile, toForm.Image,
							    interpType, dr == DialogResult.Yes, 0, 0, true))
						    {
							    OpenSingleFile_core(outfile, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);

						    }
						    WaitMessage.CloseMessage();
					    }
				    }
			    }
		    }

		    /// <summary>
		    /// Returns the captions of the MDI children along with the matching forms in the out
		    /// array, index for index. ignoreChild is compared by reference, so only that exact
		    /// form is skipped. With mapInfoNeeded true, children whose Image has no MapInfo are
		    /// left out. When nothing qualifies, both arrays are empty, and callers test
		    /// forms.Length for that. Every child is cast to IForm, so a child form that does not
		    /// implement it would throw InvalidCastException.
		    /// </summary>
		    private string[] GetChildrenListFiltered(
			    out IForm[] children,
			    bool mapInfoNeeded,
			    Form ignoreChild = null)
		    {
			    ArrayList childForms = new ArrayList(MdiChildren.Length);
			    ArrayList childInfos = new ArrayList(MdiChildren.Length);

			    foreach (Form child in MdiChildren)
			    {
				    IForm frm=(IForm)(child);

				    if (ignoreChild != null)
				    {
					    if ((object)frm == (object)ignoreChild) continue;
				    }
				    if (mapInfoNeeded == false || frm.Image.MapInfo != null)
				    {
					    childForms.Add(frm);
					    childInfos.Add(frm.Text);
				    }
			    }
			    children = (IForm[])childForms.ToArray(typeof(IForm));
			    return (string[])childInfos.ToArray(typeof(string));
		    }

		    /// <summary>
		    /// Flattens all children into one entry per channel and returns three parallel arrays.
		    /// Example: image A with 3 channels and image B with 1 gives children [A, A, A, B],
		    /// channel [0, 1, 2, 0] and four labels from GetChannelTitle. A child with zero
		    /// channels adds nothing.
		    /// </summary>
		    private string[] GetChildrenChannelsList(
			    out Form[] children, out int[] channel)
		    {
			    ArrayList childForms = new ArrayList(MdiChildren.Length);
			    ArrayList childChannel = new ArrayList(MdiChildren.Length);
			    ArrayList childInfos = new ArrayList(MdiChildren.Length);

			    foreach (Form child in MdiChildren)
			    {
				    for (int i = 0; i < ((IForm)child).Image.Channel; i++)
				    {

					    childForms.Add(child);
					    childChannel.Add(i);
					    childInfos.Add(((IForm)child).Image.GetChannelTitle(i));
				    }
			    }
			    children = (Form[])childForms.ToArray(typeof(Form));
			    channel = (int[])childChannel.ToArray(typeof(int));
			    return (string[])childInfos.ToArray(typeof(string));
		    }

		    /// <summary>
		    /// Lists the channel titles of the active image only; it reads ActiveMdiChild without a
		    /// null check, so a child must be active. The capacity taken from MdiChildren.Length is
		    /// only an initial size.
		    /// </summary>
		    private string[] GetActiveChannelsList()
		    {
			    ArrayList childInfos = new ArrayList(MdiChildren.Length);

			    for (int i = 0; i < ((IForm)ActiveMdiChild).Image.Channel; i++)
			    {
				    childInfos.Add(((IForm)ActiveMdiChild).Image.GetChannelTitle(i));
			    }
			    return (string[])childInfos.ToArray(typeof(string));
		    }

		    #endregion
		    #region 画像の位置情報を編集GToolStripMenuItem_Click

		    /// <summary>
		    /// Replaces the active image's map information with the one set in ReprojectDialog. The
		    /// other georeferenced children are passed in as possible references, and the pixels
		    /// are not resampled.
		    /// </summary>
		    private void 画像の位置情報を編集GToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    Image img = ((IForm)ActiveMdiChild).Image;

				    IForm[] forms;
				    string[] items;

				    items = GetChildrenListFiltered(out forms, true, ActiveMdiChild);

				    using (ReprojectDialog dlg = new ReprojectDialog(
					    ((IForm)ActiveMdiChild).Image, false, items, forms))
				    {
					    if (dlg.ShowDialog() == DialogResult.OK)
					    {
						    //メモリ管理
						    if (img.MapInfo != null) img.MapInfo.Dispose();
						    // The old InfoMap was disposed just above, before this new one is
						    // assigned, so the previous object is released rather than only
						    // dropped.
						    img.MapInfo = new InfoMap(dlg.MapInfo, 0, 0, 0, 0, false);
						    ((IForm)ActiveMdiChild).LegendControl.UpdateScaleMapAndRatio(((IForm)ActiveMdiChild).Ratio);

						    // Setting Changed marks the image as having unsaved edits; other
						    // handlers read this flag, for example the QGIS export saves first
						    // when it is set. The title is refreshed afterwards.
						    img.Changed = true;
						    ((IForm)ActiveMdiChild).UpdateTitleText();

					    }
				    }
			    }
		    }

		    #endregion

		    #region 座標変換ToolStripMenuItem_Click

		    /// <summary>
		    /// Reprojects the active image into the coordinate system, output size and
		    /// interpolation chosen in ReprojectDialog (opened with true and without a reference
		    /// list), and opens the result as a new image.
		    /// </summary>
		    private void 座標変換ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    Image img = ((IForm)ActiveMdiChild).Image;

				    if (((IForm)ActiveMdiChild).Image.MapInfo == null)
				    {
					    MessageBox.Show(
						    "この画像は地理情報（画像の緯度経度など）を持っていないため、座標系の変換ができません。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }
				    using (ReprojectDialog dlg = new ReprojectDialog(
					    ((IForm)ActiveMdiChild).Image, true, null, null))
				    {
					    if (dlg.ShowDialog() == DialogResult.OK)
					    {
						    string output = TemporaryFile.GetNewTemporaryFileName();

						    WaitMessage.ShowMessage("しばらく お待ちください...");

						    if (img.Reproject(output, dlg.MapInfo, dlg.PixelsX, dlg.PixelsY, dlg.Interpolation))
						    {
							    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);

						    }
						    WaitMessage.CloseMessage();
					    }
				    }
			    }
		    }

		    #endregion


		    #endregion

		    #region サイズ変更

		    #region 解像度の変更ToolStripMenuItem_Click
		    /// <summary>
		    /// Changes pixel size in one of two ways. Aggregation merges AggrX by AggrY pixel
		    /// blocks and works without map information. Any other choice reprojects onto a copy of
		    /// MapInfo carrying the new ResX/ResY. Without MapInfo that branch writes nothing, and
		    /// only the wait message is shown and closed.
		    /// </summary>
		    private void 解像度の変更ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    Image img = ((IForm)ActiveMdiChild).Image;

				    using (ResolutionDialog dlg = new ResolutionDialog(img))
				    {
					    if (dlg.ShowDialog() == DialogResult.OK)
					    {
						    string output = TemporaryFile.GetNewTemporaryFileName();

						    WaitMessage.ShowMessage("しばらく お待ちください...");

						    if (dlg.Definition == ResolutionDialog.ResolutionDefinition.Aggregation)
						    {
							    if (img.PixelAggregate(output, dlg.AggrX, dlg.AggrY, false))
							    {
								    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);
							    }
						    }
						    else
						    {
							    if (img.MapInfo != null)
							    {
								    if (img.Reproject(output,
									    new InfoMap(img.MapInfo, 0, 0, dlg.ResX, dlg.ResY, false),
									    dlg.PixelsX, dlg.PixelsY, dlg.Interpolation))
								    {
									    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);
								    }
							    }
						    }
						    WaitMessage.CloseMessage();
					    }
				    }
			    }
		    }

		    #endregion


		    #endregion

		    #region パンシャープン

		    #region パンシャープンToolStripMenuItem_Click

		    /// <summary>
		    /// Sharpens a multi-channel image (3 or more channels, with MapInfo) using another
		    /// georeferenced image that the user picks as the high-resolution source. Each refusal
		    /// happens before any dialog that would start work.
		    /// </summary>
		    private void パンシャープンToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    Image img = ((IForm)ActiveMdiChild).Image;
				    if (img.Channel < 3)
				    {
					    MessageBox.Show(
						    "この画像はカラー画像(3つ以上のチャンネルをもつ画像)ではないため、パンシャープンできません。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }
				    if (img.MapInfo == null)
				    {
					    MessageBox.Show(
						    "この画像は地理情報（画像の緯度経度など）を持っていないため、パンシャープンできません。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }

				    IForm[] forms;
				    string[] items = GetChildrenListFiltered(out forms, true, ActiveMdiChild);
				    if (forms.Length == 0)
				    {
					    MessageBox.Show(
						    "地理情報（画像の緯度経度など）を持っている画像が他にないため、パンシャープンできません。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }

				    // ProcessSizeWarning comes from the image itself; answering No cancels the
				    // handler before the image list is shown.
				    if (img.ProcessSizeWarning)
				    {
					    if (MessageBox.Show(
						    "この画像はサイズが大きいため、処理にたいへん時間がかかり、" +
						    "画質も落ちる可能性があります。" +
						    "\r\n「切り出し」機能で画像を小さく切り出してから行うことをおすすめします。" +
						    "このまま続行しますか？",
						     "",
						     MessageBoxButtons.YesNo,
						     MessageBoxIcon.Warning) == DialogResult.No)
					    {
						    return;
					    }
				    }
				    using (ListBoxDialog lbox = new ListBoxDialog(
					    "パンシャープン",
					    "高分解能画像を選択してください",
					    items,
					    false,
					    -1,
					    null, null))
				    {
					    if (lbox.ShowDialog() == DialogResult.OK)
					    {
						    // A high-resolution image with more than one channel is allowed only
						    // after confirmation; the prompt says that only its first channel is
						    // then used.
						    if (forms[lbox.SelectedIndex].Image.Channel > 1)
						    {
							    if (MessageBox.Show(
								    "高分解能画像として、複数のチャンネルをもつ画像が" +
								    "選択されましたが、パンシャープン処理では通常1チャンネルの画像が使用されます。" +
								    "\r\nこのまま続行しますか？「はい」を押すと、強制的に先頭の1チャンネルのみを使用" +
								    "してパンシャープン処理を行います。",
								    "",
								    MessageBoxButtons.YesNo,
								    MessageBoxIcon.Warning) == DialogResult.No)
							    {
								    lbox.Dispose();
								    return;
							    }
						    }

						    // The wait message is already showing while the following Yes/No
						    // question about precise coregistration is asked.
						    WaitMessage.ShowMessage("しばらく お待ちください...");

						    string output = TemporaryFile.GetNewTemporaryFileName();
						    DialogResult res = MessageBox.Show(
							    "精密な位置合わせを行いますか？この処理には時間がかかります。" +
							    "もともと位置情報の精度が高い衛星データ（ランドサットなど）では行う必要はなく、" +
							    "かえって画質が悪化する可能性があります。" +
							    "\r\nだいち/AVNIR-2とPRISMの組み合わせでは「はい」、それ以外では" +
							    "「いいえ」を推奨します。",
							    "",
							    MessageBoxButtons.YesNo);

						    // PanSharpen is called on the selected high-resolution image, with the
						    // active multi-channel image as the argument; Yes to the question
						    // above enables precise coregistration.
						    if (forms[lbox.SelectedIndex].Image.PanSharpen(output,
							    ((IForm)ActiveMdiChild).Image, res == DialogResult.Yes))
						    {
							    OpenSingleFile_core(output, true, Eisei.Image.ChannelLoadHandler.Engine.Unknown);

						    }
						    WaitMessage.CloseMessage();
					    }
				    }
			    }
		    }


		    #endregion

		    #endregion

		    #region KML KMZ出力

		    #region Google
		    #region GoogleToolStripMenuItem_Click

		    /// <summary>
		    /// Plain KML export with default title, description and rendering settings; the detail
		    /// item below shows GoogleEarthDialog first.
		    /// </summary>
		    private void GoogleToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    exportKmlFile(false);
		    }
		    private void toolStripMenuItemGoogleDetail_Click(object sender, EventArgs e)
		    {
			    exportKmlFile(true);
		    }

		    /// <summary>
		    /// Writes a KML file for the active georeferenced image and opens it with
		    /// Process.Start. The image is first saved to a temporary file, and MakeKml builds the
		    /// KML at the path the user chose from that temporary file.
		    /// </summary>
		    private void exportKmlFile(bool detail)
		    {
			    if (ActiveMdiChild != null)
			    {
				    if (((IForm)ActiveMdiChild).Image.MapInfo == null)
				    {
					    MessageBox.Show(
						    "この画像は地理情報（画像の緯度経度など）をもっていないため、GoogleEarthで表示できません。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }
				    // The size threshold is decided by ExportKml from width and height; No cancels
				    // before the save dialog.
				    if (ExportKml.LargeSizeWarningIsNeeded(
					    ((IForm)ActiveMdiChild).Image.Width, ((IForm)ActiveMdiChild).Image.Height))
				    {
					    if (MessageBox.Show(
						    "この画像はサイズが大きいため、出力にたいへん時間がかかる可能性があります。" +
						    "\r\n「切り出し」機能で画像を小さく切り出してから行うことをおすすめします。" +
						    "このまま続行しますか？",
						     "",
						     MessageBoxButtons.YesNo,
						     MessageBoxIcon.Warning) == DialogResult.No)
					    {
						    return;
					    }
				    }
				    string output;

				    int filterIndex = 1;
				    // The suggested file name is derived from the first entry of CurrentFile
				    // through GetSafeFileName; nothing happens if the save dialog is cancelled.
				    if (SelectImageFile.FileForSave(out output, ref filterIndex,
					    "Google Earth用にデータを保存します。ファイル名を入力してください",
					    "GoogleEarth KMLファイル(*.kml)|*.kml",
					    Eisei.Numeric.GetSafeFileName(((IForm)ActiveMdiChild).Image.CurrentFile[0])))
				    {
					    string tmpPath = TemporaryFile.GetNewTemporaryFileName();

					    // The default title is the image's file description, and the default
					    // description is that title with a fixed prefix; the detailed path lets
					    // the user edit both.
					    string title = ((IForm)ActiveMdiChild).Image.FileInfo.FileDescription;
					    string description = "[EISEI] " + title;
					    GoogleEarthDialog gdlg =new GoogleEarthDialog(title, description);

					    if (detail)
					    {
						    if (gdlg.ShowDialog() == DialogResult.Cancel)
						    {
							    gdlg.Dispose();
							    return;
						    }
					    }
					    gdlg.Dispose();

					    WaitMessage.ShowMessage("Google Earthファイルを作成中です...");

					    ((IForm)ActiveMdiChild).Image.SaveImage(tmpPath, 0, true);


					    if (detail)
					    {
						    if (ExportKml.MakeKml(output, tmpPath, gdlg.Title, gdlg.Description,
							    gdlg.ImageFileFormatIsPng, gdlg.Transparent, gdlg.Interpolation))
						    {
							    gdlg.Dispose();
						    }
						    else
						    {
							    gdlg.Dispose();
							    WaitMessage.CloseMessage();
							    return;
						    }
					    }
					    else
					    {
						    // The plain path passes fixed values (true, true, 1) in the positions
						    // that the detailed path fills with ImageFileFormatIsPng, Transparent
						    // and Interpolation.
						    if (ExportKml.MakeKml(output, tmpPath, title, description, true, true, 1) == false)
						    {
							    gdlg.Dispose();
							    WaitMessage.CloseMessage();
							    return;
						    }
						    else
						    {
							    gdlg.Dispose();
						    }
					    }
					    // The wait message is closed before launching, so a launch error dialog is
					    // not hidden behind it.
					    WaitMessage.CloseMessage();
					    try
					    {
						    // Starting the .kml path opens it with whatever program the system
						    // associates with that extension; any failure is shown as error M03
						    // with the exception message.
						    System.Diagnostics.Process.Start(output);
					    }
					    catch (Exception exc)
					    {
						    MessageBox.Show(
							    "GoogleEarthを起動できません。(エラーM03)" +
							    "\r\nGoogleEarthがインストールされていない可能性があります。" +
							    "\r\nエラーの詳細:\r\n" + exc.Message, "エラー",
							    MessageBoxButtons.OK,
							    MessageBoxIcon.Stop);

					    }
				    }
			    }
		    }
		    #endregion
		    #endregion

		    #region qGIS
		    /// <summary>
		    /// Opens the active georeferenced image in the program registered to open .qgs files.
		    /// Because that program reads the file from disk, an image that has unsaved edits or
		    /// that is not backed by a single GDAL file is saved first; if Save returns false the
		    /// launch is abandoned.
		    /// </summary>
		    private void qGISへ出力QToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    Image image = ((IForm)ActiveMdiChild).Image;
				    if (image.MapInfo == null)
				    {
					    MessageBox.Show(
						    "この画像は地理情報（画像の緯度経度など）をもっていないため、QGISへ出力できません。",
						    "",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Warning);
					    return;
				    }
				    string application = FileControl.FindAssociatedCommand(".qgs", "open");

				    if (image.Changed || image.IsSingleGdalFile == false)
				    {
					    MessageBox.Show("このファイルは編集されています。QGISで読み込むために先に保存を行います。");
					    if (Save(false) == false)
					    {
						    return;
					    }
				    }
				    try
				    {
					    // The path is wrapped in double quotes so that a path containing spaces
					    // reaches the program as one argument.
					    System.Diagnostics.Process.Start(
						    application,

						    '"' + ((IForm)ActiveMdiChild).Image.CurrentFile[0] + '"'
						    );
				    }
				    catch (Exception exc)
				    {
					    MessageBox.Show(
						    "QGISを起動できません。(エラーM05)" +
						    "\r\nQGISがインストールされていない可能性があります。" +
						    "\r\nエラーの詳細:\r\n" + exc.Message, "エラー",
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Stop);
				    }
			    }
		    }
		    #endregion

		    #endregion

		    #region スクリーンショット出力

		    /// <summary>
		    /// The four capture handlers differ only in capture's two flags: the first is true for
		    /// the clipboard items, the second is true for the current-screen items.
		    /// </summary>
		    private void 表示部分を画像ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    capture(false, false);
		    }

		    private void 表示部分をクリップボードToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    capture(true, false);
		    }

		    private void 今の画面を画像ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    capture(false, true);
		    }

		    private void 今の画面をクリップボードToolStripMenuItem1_Click(object sender, EventArgs e)
		    {
			    capture(true, true);
		    }

		    #endregion

		    #region 立体出力VRML(Relief3D) VRML Importer

		    #region 立体出力ToolStripMenuItem_Click

		    /// <summary>
		    /// Writes a VRML file from the active image, with a second image file that the user
		    /// picks to paste onto it, and opens the result with the program associated with .wrl.
		    /// The size warning reuses ExportKml's threshold, and cancelling either file dialog
		    /// ends the handler without writing anything.
		    /// </summary>
		    private void 立体出力ToolStripMenuItem_Click(object sender, EventArgs e)
		    {
			    if (ActiveMdiChild != null)
			    {
				    if (ExportKml.LargeSizeWarningIsNeeded(
					    ((IForm)ActiveMdiChild).Image.Width,
					    ((IForm)ActiveMdiChild).Image.Height))
				    {
					    if (MessageBox.Show(
						    "この画像はサイズが大きいため、出力にたいへん時間がかかる可能性があります。" +
						    "\r\n「切り出し」機能で画像を小さく切り出してから行うことをおすすめします。" +
						    "このまま続行しますか？",
						     "",
						     MessageBoxButtons.YesNo,
						     MessageBoxIcon.Warning) == DialogResult.No)
					    {
						    return;
					    }
				    }
				    string output;
				    int filterIndex = 1;

				    if (SelectImageFile.FileForSave(out output, ref filterIndex,
					    "立体表示用にデータを保存します。ファイル名を入力してください",
					    "VRMLファイル(*.wrl)|*.wrl",
					    Eisei.Numeric.GetSafeFileName(((IForm)ActiveMdiChild).Image.CurrentFile[0])))
				    {

					    string satImage;
					    if (SelectImageFile.SingleFileForOpen(out satImage,
						    "貼り付ける衛星画像ファイルを指定してください。"))
					    {
						    WaitMessage.ShowMessage("VRMLファイルを作成中です...");

						    // If OutputVrml returns false, the wait message is closed and nothing
						    // is launched; a launch failure after a successful write is reported
						    // as error M04.
						    if (((IForm)ActiveMdiChild).Image.OutputVrml(output, satImage, true) == false)
						    {
							    WaitMessage.CloseMessage();
							    return;
						    }
						    WaitMessage.CloseMessage();
						    try
						    {
							    System.Diagnostics.Process.Start(output);
						    }
						    catch (Exception exc)
						    {
							    MessageBox.Show(
								    "Webブラウザを起動できません。(エラーM04)" +
								    "\r\nVRML表示プラグインがインストールされていない可能性があります。" +
								    "\r\nエラーの詳細:\r\n" + exc.Message, "エラー",
								    MessageBoxButtons.OK,
								    MessageBoxIcon.Stop);

						    }
					    }
				    }
			    }
		    }
		    #endregion

		    #endregion
    }
    #endregion
}
