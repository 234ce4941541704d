/*
 * Reads Himawari image rows into unmanaged memory, optionally keeping only every n-th pixel and
 * line, and writes image bands to a file through GDAL. FileSaveHandler is used in a fixed order:
 * the constructor creates the dataset and writes palette, per-band metadata and georeferencing;
 * WriteImage is then called per channel and block; CloseAndDispose finishes the file. Output types
 * 2 and 3 are first built in a GDAL MEM dataset and copied to the real file at close. A failure
 * shows a message box and disposes the handler, so a later CloseAndDispose returns false.
 * CalculationParameter pairs band-calculation formulas with default value ranges and gain/offset
 * helpers.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using OSGeo.GDAL;
using OSGeo.OSR;

namespace Eisei {
	partial class Image {
        public partial class ChannelLoadHandlerHimawari : ChannelLoadHandler {
			/// <summary>
			/// Fills data with ySize/interleave rows of xSize/interleave 16-bit pixels, packed back
			/// to back. Within each block of interleave pixels and lines it keeps the last one. The
			/// file row length is taken to be xSize pixels.
			/// </summary>
			private void readImage (IntPtr data, int xStart, int yStart, int xSize, int ySize, int interleave) { //<=== offsetはどちらでも
				int xSize_out=xSize / interleave;
				int ySize_out=ySize / interleave;
				byte [] destbuf=new byte[xSize * 2]; //現状4バイトの場合は未対応。4バイトの場合はresampleモードで。
				int yy;
				long filePtr = imageDataLoc + ((long)xSize) * (yStart + interleave - 1) * 2L + xStart * 2L;
				long memPtr = 0L;
				for (yy=0;yy < ySize_out; yy++) { //CPUを使って2バイトづつコピー。ちょっと重いかな
					//yy行目について
					stm.Seek(filePtr, System.IO.SeekOrigin.Begin);
					binr.Read(destbuf, 0, xSize * 2);
					
					if (interleave > 1) {
						int xofs;
						byte lo, hi;
						xofs=interleave - 1;
						for (int xx=0;xx < xSize_out; xx++) { 
							// The write index xx*2 never passes the read index xofs*2, because
							// xofs = interleave-1 + xx*interleave is at least xx. Compacting in
							// place inside destbuf therefore never overwrites a pair that has not
							// been read yet. Example: interleave 3 keeps pairs 2, 5, 8 and stores
							// them in slots 0, 1, 2.
							hi=destbuf[xofs * 2];
							lo=destbuf[xofs * 2 + 1];
							// Here a pixel is zeroed when the first byte of its pair is 255. In
							// the interleave 1 branch below, the second byte is tested.
							if (hi == 255) lo=hi=0;
							destbuf[xx * 2]=hi;
							destbuf[xx * 2 + 1]=lo;
							xofs += interleave;
						}
					} else { //interleave==1
						for (int xx=0;xx < xSize; xx++) {
							if (destbuf[xx * 2 + 1] == 255) {
								destbuf[xx * 2]=0;
								destbuf[xx * 2 + 1]=0;
							}
						}
					}
					filePtr += xSize*interleave*2;
					// Copies only the xSize_out pixels kept for this row; the rest of destbuf is
					// left over from the read.
					Marshal.Copy(destbuf, 0, new IntPtr(data.ToInt64() + memPtr), xSize_out*2);
					memPtr += xSize_out*2; //コピー先
				}
			}
		}
		#region 保存ファイル書き込みオブジェクト
		/// <summary>
		/// Handles one save: a GDAL dataset created in the constructor, filled by WriteImage and
		/// finished by CloseAndDispose. Each instance is used once.
		/// </summary>
		class FileSaveHandler {
			//画像を指定ファイルに保存するクラス。
			//閉じた後、使い捨てられる
			public bool IsDisposed;
			Dataset ds; //出力画像
			Driver drv; //出力ドライブ
			/// <summary>
			/// Indexes MainForm.FileDriverListSave. 0 selects the working-file wording in error
			/// messages, 0 and 1 get EISEI metadata, and 2 and 3 are written through a MEM dataset.
			/// </summary>
			int fileTypeIndex; 
			string filename; //出力ファイル名
			int dataTypeSize; //出力画素ビット長
			DataType dataType; //出力画素型
			DataType saveDataType; //保存に使う画素型
			/// <summary>
			/// Indexed [channel, pixel value]. Int16 pixel values are shifted by 32768 to form the
			/// column.
			/// </summary>
			byte [,] viewLUT;
			InfoPalette palette;
			/// <summary>
			/// Number of bands created. WriteImage ignores channels at or above this count.
			/// </summary>
			int saveChannel;
			bool applyEnhance; //LUTを使う必要ある？
			bool applyPalette; //パレットを使う必要ある？
			public FileSaveHandler(Image image, string fileName, int fileType, bool convert=false)
				: this(image.DataType, image.Channel, image.Width, image.Height, image.Palette, image.FileInfo, image.Enhance, image.MapInfo, image.Marks, image.ViewLUT, fileName, fileType, convert) {
			}
			public FileSaveHandler(DataType imageDataType, int imageChannel, 
				int imageWidth, int imageHeight, InfoPalette imagePalette, InfoFile imageFileInfo, InfoEnhance imageEnhance, InfoMap imageMapInfo, InfoMark imageMark, byte [,] imageViewLUT, 
				string file, int fileType = 0, bool convert=false) {
				//変換情報は読み込み時とほぼ同じ
				//コンストラクタと同時に出力ファイルは閉じられる。
				filename=file;
				fileTypeIndex=fileType;
				dataType=imageDataType;
				//全チャンネル同一型だと仮定します。
				dataTypeSize=(dataType == DataType.GDT_Byte ? 1 : 2); //Int16, UInt16はどちらでも
				saveChannel=imageChannel;
				saveDataType=dataType; 
				palette=imagePalette;
				viewLUT=imageViewLUT;
				// Types 2 and 3 are built in memory first, and CloseAndDispose copies them with
				// the target driver's CreateCopy.
				if (fileTypeIndex == 2 || fileTypeIndex == 3) { //メモリ経由でjpgかbmpで保存したい時
					drv=Gdal.GetDriverByName("MEM");
				} else {
					drv=Gdal.GetDriverByName(MainForm.FileDriverListSave[fileTypeIndex]); //目的のドライブを取得
				}
				// Conversion sends every pixel through viewLUT, so the output is 8-bit. This
				// applies to convert and to every file type of 2 and above.
				if (convert || fileTypeIndex >= 2) { //変換の必要あり.画素をビンに詰め替えるので、明るさ・コントラスト情報を強制的に無視する。倍精度実数は現範囲内で整数化
					applyEnhance=true;
					saveDataType=DataType.GDT_Byte;
					// Example: 4 channels become 3, 2 become 1, and 1 or 3 stay as they are.
					saveChannel=(saveChannel > 3 ? 3 : (saveChannel == 2 ? 1 : saveChannel)); //2チャンネルはそのまま1チャンネルにコピーする。
					// A single-channel image saved as type 2 is expanded through the palette into
					// three RGB bands. Because of this, enableSavePalette below ends up false.
					if (fileTypeIndex == 2 && imageChannel == 1) { //bmpに保存する色数チャンネル数は3。パレットを持っていたらRGB・３チャンネルとして保存する。
						applyPalette=true;
						saveChannel=3;
					} else {
						applyPalette=false;
					}
				} else {
					applyEnhance=false;
					applyPalette=false;
				}
				// A palette is only written when one exists, differs from grayscale and has not
				// already been expanded into RGB.
				bool enableSavePalette=(palette != null && !palette.ColorEqualTo(InfoPalette.GrayScale) && !applyPalette);
				
				try {
					// A color table needs Byte bands, so PHOTOMETRIC=PALETTE is only requested in
					// that case.
					if (enableSavePalette && saveDataType == DataType.GDT_Byte) { //パレットを保存したい
						ds=drv.Create(filename, imageWidth, imageHeight, saveChannel, saveDataType
							, new string[] {//出力がbmpやjpgの時は下記が正しくなければ保存ウィンドウで止まる。要注意
								"PHOTOMETRIC=PALETTE"
							}
						);
					} else {//そうでない場合。２バイト変数を持つものと、パレットを使うものは
						ds=drv.Create(filename, imageWidth, imageHeight, saveChannel, saveDataType
							, new string[] {
								"PHOTOMETRIC=RGB"
							}
						);
					}

				} catch (Exception ex) { //出力ドライバにもよるが
					if (fileTypeIndex > 0) {
						MessageBox.Show("このファイルには保存できません。(エラーS00)\r\nファイルが書込み禁止になっている可能性があります。\r\nエラーの詳細:\r\n" + ex.Message
							, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
					} else {
						MessageBox.Show("作業用ファイルに書き込みできません。(エラーS01)\r\nファイルが書込み禁止になっている可能性があります。\r\nエラーの詳細:\r\n" + ex.Message
							, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					Dispose();
					return;
				}
				if (enableSavePalette) { //パレット・グレースケールカラーテーブルを保存するかどうか
					if (saveDataType == DataType.GDT_Byte) { //ディスク保存のときはColorEntryを使う 
						ColorTable ctable=new ColorTable(PaletteInterp.GPI_RGB);
						palette.ToGdalColorTable(ref ctable);
						ds.GetRasterBand(1).SetColorTable(ctable);
					} else { //メモリ上で２バイトを扱う時にcolortableが使えない時はメタデータを使う。
						ds.GetRasterBand(1).SetMetadataItem("EISEIPalette", palette.SaveToString(), MetadataDomein);
					}
				}
				if (fileTypeIndex <= 1) { //メモリに保存するときはメタデータの保存を省略する(ファイル変換のとき速度向上を図る)
					try {
						for (int c=1;c <= saveChannel;c++) {
							Band band=ds.GetRasterBand(c);
							// imageFileInfo arrays are indexed c-1, so they need at least
							// saveChannel entries.
							band.SetMetadataItem("EISEIBandDescription", imageFileInfo.各バンドの説明[c - 1], MetadataDomein);
							band.SetMetadataItem("EISEISourceData", imageFileInfo.元データ[c - 1], MetadataDomein);
							// Enhancement and physical-quantity data describe the original pixel
							// values, so they are left out once pixels have been converted through
							// the LUT.
							if (!applyEnhance && imageEnhance != null && imageEnhance.SaveChannelDataIsNeeded(c - 1)) {
								band.SetMetadataItem("EISEIEnhanceChannel", imageEnhance.SaveChannelDataToString(c - 1), MetadataDomein);
							}
							if (imageFileInfo.SaveQuantDataIsNeeded(c - 1) && !applyEnhance) {
								band.SetMetadataItem("EISEIPhysicalQuantity", imageFileInfo.SaveQuantDataToString(c - 1), MetadataDomein);
							}
							band.FlushCache();
							band.Dispose();
						}
					} catch (Exception ex) {
						if (fileTypeIndex > 0) {
							MessageBox.Show("保存中にエラーが発生しました。(エラーS02)\r\nディスクがいっぱいか、内部エラーの可能性があります。\r\nエラーの詳細:\r\n" + ex.Message
								, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						} else {
							MessageBox.Show("作業用ファイルに書き込み中にエラーが発生しました。(エラーS03)\r\nディスクがいっぱいか、内部エラーの可能性があります。\r\nエラーの詳細:\r\n" + ex.Message
								, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						Dispose();
						return;
					}
					try {
						if (imageMapInfo != null) {
							ds.SetProjection(imageMapInfo.Projection);
							ds.SetGeoTransform(imageMapInfo.GeoTransform);
						}
						if (imageEnhance != null && imageEnhance.SaveGeneralDataIsNeeded) {
							ds.SetMetadataItem("EISEIEnhanceGeneral", imageEnhance.SaveClassDataToString(), MetadataDomein);
						}
						if (imageMark != null && imageMark.SaveDataIsNeeded) {
							ds.SetMetadataItem("EISEIMark", imageMark.SaveClassDataToString(), MetadataDomein);
						}
						// Stored as Major.Minor.Build of the executing assembly.
						ds.SetMetadataItem("EISEIVersion", 
							System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString()
							+ '.' + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor
							+ '.' + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build
							, MetadataDomein);
					} catch (Exception ex) {
						if (fileTypeIndex > 0) {
							MessageBox.Show("保存中にエラーが発生しました。(エラーS04)\r\n内部エラーの可能性があります。\r\nエラーの詳細:\r\nmetadatasets for file\r\n" + ex.Message
								, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						} else {
							MessageBox.Show("作業用ファイルに書き込み中にエラーが発生しました。(エラーS05)\r\n内部エラーの可能性があります。\r\nエラーの詳細:\r\nmetadatasets for file\r\n" + ex.Message
								, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						Dispose();
					}
				}
			}
			/// <summary>
			/// Writes an xsize by ysize block of channel ch at (xstart, ystart). Rows in data are
			/// xsize_source pixels apart, so a window of a wider buffer can be passed. Returns
			/// false after showing an error and disposing. Returns true without writing when ch is
			/// not below saveChannel.
			/// </summary>
			public unsafe bool WriteImage (int ch, int xstart, int ystart, int xsize, int ysize, IntPtr data, int xsize_source=0) {
				//問答無用で書き込む。
				if (xsize_source == 0) xsize_source=xsize;
				if (ch >= saveChannel) return true;
				if (applyEnhance) {
					if (viewLUT == null) {
						MessageBox.Show("内部エラーが発生したため保存できませんでした。(エラーS06)\r\nエラーの詳細:\r\nlook up table is null(EISEI)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					try {
						// The output uses one byte per pixel, packed xsize to a line. The input
						// lines are xsize_source pixels apart.
						int imageSizeByte=(xsize * ysize);
						IntPtr dataAdjust=Marshal.AllocCoTaskMem(imageSizeByte); //初期化されない。メモリ確保
						if (dataType == DataType.GDT_Byte) {
							byte* indata=(byte*)data.ToPointer(); //とりあえずByte型で出力用メモリ空間を作る
							byte* outdata=(byte*)dataAdjust.ToPointer();
							for (int p=0;p < imageSizeByte;p++) {
								// Maps output index p to its source pixel. Example: xsize 100,
								// xsize_source 300, p 250 gives row 2, column 50, which is source
								// index 650.
								outdata[p]=viewLUT[ch, indata[p / xsize * xsize_source + p % xsize]];
							}
						} else if (dataType == DataType.GDT_UInt16) {
							ushort* indata=(ushort*)data.ToPointer();
							byte* outdata=(byte*)dataAdjust.ToPointer();
							for (int p=0;p < imageSizeByte;p++) {
								outdata[p]=viewLUT[ch, indata[p / xsize * xsize_source + p % xsize]];
							}
						} else {//sint16
							short* indata=(short*)data.ToPointer();
							byte* outdata=(byte*)dataAdjust.ToPointer();
							for (int p=0;p < imageSizeByte;p++) {
								// Moves the Int16 range -32768..32767 to LUT columns 0..65535.
								outdata[p]=viewLUT[ch, 32768 + indata[p / xsize * xsize_source + p % xsize]];
							}
						}
						// With the palette applied, one call for channel 0 writes all three RGB
						// bands. Each byte from the LUT indexes palette.Colors.
						if (applyPalette) {
							IntPtr [] pRPal=new IntPtr [3];
							for (int i=0;i < 3;i++) {
								pRPal[i]=Marshal.AllocCoTaskMem(imageSizeByte);
							}
							byte* outdata_R=(byte*)pRPal[0].ToPointer();
							byte* outdata_G=(byte*)pRPal[1].ToPointer();
							byte* outdata_B=(byte*)pRPal[2].ToPointer();
							byte* dataAdjust_tmp=(byte*)dataAdjust.ToPointer();
							for (int p=0;p < imageSizeByte;p++) {
								outdata_R[p]=palette.Colors[dataAdjust_tmp[p]].R; //とりあえずByte型で出力用メモリ空間を作る
								outdata_G[p]=palette.Colors[dataAdjust_tmp[p]].G;
								outdata_B[p]=palette.Colors[dataAdjust_tmp[p]].B;
							}
							for (int ch2=0;ch2 < 3;ch2++) {
								ds.GetRasterBand(ch2 + 1).WriteRaster(xstart, ystart, xsize, ysize, pRPal[ch2], xsize, ysize, DataType.GDT_Byte, 1, xsize);
								Marshal.FreeCoTaskMem(pRPal[ch2]);
							}
						} else {//通常
							ds.GetRasterBand(ch + 1).WriteRaster(xstart, ystart, xsize, ysize, dataAdjust, xsize, ysize, DataType.GDT_Byte, 1, xsize);
						}
						Marshal.FreeCoTaskMem(dataAdjust); //メモリ解放
					} catch (Exception ex) {
						MessageBox.Show("ディスクへの書き込み中にエラーが発生しました。(エラーS07)\r\nディスクがいっぱいか、作業に必要なメモリが足りない可能性があります。\r\nエラーの詳細:\r\n" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						Dispose();
						return false;
					}
				} else {
					try {
						// Written without a copy: pixel spacing is dataTypeSize and line spacing
						// is xsize_source*dataTypeSize bytes, so GDAL reads the window straight
						// from the source buffer.
						ds.GetRasterBand(ch + 1).WriteRaster(xstart, ystart, xsize, ysize, data, xsize, ysize, dataType, dataTypeSize, xsize_source * dataTypeSize);
					} catch (Exception ex) {
						if (fileTypeIndex > 0) {
							MessageBox.Show("ディスクへの書き込み中にエラーが発生しました。(エラーS08)\r\nディスクがいっぱいか、作業に必要なメモリが足りない可能性があります。\r\nエラーの詳細:\r\n" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						} else {
							MessageBox.Show("作業用ファイルに書き込みできません。(エラーS09)\r\n                        " +
											"ディスクがいっぱいか、作業に必要なメモリが足りない可能性があります。\r\nエラーの詳細:\r\n" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						Dispose();
						return false;
					}
				}
				return true;
			}
			/// <summary>
			/// Returns false if the constructor or a write already failed. For types 2 and 3, the
			/// MEM dataset is copied to filename with QUALITY=90 before it is released, and a
			/// failed copy also returns false.
			/// </summary>
			public bool CloseAndDispose () {
				if (ds == null) {
					Dispose();
					return false;
				}
				if (fileTypeIndex == 2 || fileTypeIndex == 3) { //jpg,bmpの時。メモリ経由で保存しているので本ファイルに保存する
					// Uses the real driver for this type. The MEM dataset built so far is the
					// source of the copy.
					Driver drv2=Gdal.GetDriverByName(MainForm.FileDriverListSave[fileTypeIndex]); //目的のドライブを取得
					try {
						Dataset ds2=drv2.CreateCopy(filename, ds, 0,
							new string [] { //<===http://gdal.sourceforge.net/gdal/gdaldrivercxx_jpeg.html
								"QUALITY=90"
							},
						null,null);
						ds2.FlushCache();
						ds2.Dispose();
					} catch (Exception ex) {
						MessageBox.Show("このファイルには保存できません。(エラーS00)\r\nファイルが書込み禁止になっている可能性があります。\r\nエラーの詳細:\r\n" + ex.Message
							, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						Dispose();
						return false;
					}
				}
				// Flushes pending writes to the dataset before Dispose releases it.
				ds.FlushCache();
				Dispose();
				return true;
			}
			/// <summary>
			/// Safe to call more than once: both handles are nulled after release, and IsDisposed
			/// marks the handler as finished.
			/// </summary>
			public void Dispose() {
				if (ds != null) {
					ds.Dispose(); ds=null;
				}
				if (drv != null) {
					drv.Dispose(); drv=null;
				}
				IsDisposed=true;

			}
			/// <summary>
			/// Copies EISEI metadata items from one dataset to another. Each item has its own try,
			/// so a missing item does not stop the rest. Marks are copied only when removeMark is
			/// false. addString is prefixed to each band description.
			/// </summary>
			public static void CopyMetaData(Dataset ds_source, Dataset ds_target, bool removeMark=true, string addString="") { //removeMark-マークを保存する?, 
				try {
					ds_target.SetMetadataItem("EISEIEnhanceGeneral", ds_source.GetMetadataItem("EISEIEnhanceGeneral", MetadataDomein), MetadataDomein);
				} catch {
				}
				if (!removeMark) {
					try {
						ds_target.SetMetadataItem("EISEIMark", ds_source.GetMetadataItem("EISEIMark", MetadataDomein), MetadataDomein);
					} catch {
					}
				}
				// Iterates over the source's bands, so the target is expected to have the same
				// band numbers.
				for (int c=0;c < ds_source.RasterCount;c++) {
					Band band=ds_source.GetRasterBand(c + 1);
					Band band2=ds_target.GetRasterBand(c + 1);
					try {
						band2.SetMetadataItem("EISEIPalette", band.GetMetadataItem("EISEIPalette", MetadataDomein), MetadataDomein);
					} catch {
					}
					try {
						band2.SetMetadataItem("EISEIBandDescription", addString + band.GetMetadataItem("EISEIBandDescription", MetadataDomein), MetadataDomein);
					} catch {
					}
					try {
						band2.SetMetadataItem("EISEIEnhanceChannel", band.GetMetadataItem("EISEIEnhanceChannel", MetadataDomein), MetadataDomein);
					} catch {
					}
					try {
						band2.SetMetadataItem("EISEIPhysicalQuantity", band.GetMetadataItem("EISEIPhysicalQuantity", MetadataDomein), MetadataDomein);
					} catch {
					}
				}
			}
		}
		#endregion
		#region 演算用パラメータ
		/// <summary>
		/// One band-calculation formula with the default range of its result, drawn into
		/// owner-drawn list items. The static helpers map a value range onto the pixel range.
		/// </summary>
		public class CalculationParameter {
			float minValueDefault; //そもそも論で結果のレンジがvisibleと食い違う
			float maxValueDefault;
			int id;
			string formula;
			string formulaFractional; //分数で書かれていたら
			/// <summary>
			/// Private, so instances come only from the static lists below.
			/// </summary>
			CalculationParameter (float minValueDefault, float maxValueDefault, int id, string formula, string formulaFractional=null) {
				this.minValueDefault=minValueDefault;
				this.maxValueDefault=maxValueDefault;
				this.id=id;
				this.formula=formula;
				this.formulaFractional=formulaFractional;
			}
			public float MinValueDefault { get { return minValueDefault; } }
			public float MaxValueDefault { get { return maxValueDefault; } }
			/// <summary>
			/// Draws "式N" on the left and the formula centred around x offset 80. A fraction is
			/// drawn as numerator and denominator around a line at cy+20, as wide as the wider of
			/// the two texts.
			/// </summary>
			public void DrawFormulaGraphics(DrawItemEventArgs e) {
				TextFormatFlags format=TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
				int ofsx;
				int cy;
				int xx;
				int w1;
				Size sz1;
				Size sz2;
				int w2, x1, x2;
				Rectangle r=e.Bounds;
				ofsx=r.X;
				cy=e.Bounds.Y;
				xx=20;
				w1=80;
                TextRenderer.DrawText(e.Graphics, id.ToString("式#0"), e.Font, new Rectangle(ofsx + xx - 20, cy + 10, 40, 20), e.ForeColor, format);
				if (formulaFractional == null) {
					TextRenderer.DrawText(e.Graphics, formula, e.Font, new Rectangle(ofsx + w1 - 50, cy + 10, 100, 20), e.ForeColor, format);
				} else {
					sz1=TextRenderer.MeasureText(formula, e.Font);
					sz2=TextRenderer.MeasureText(formulaFractional, e.Font);
					w2=Math.Max(sz1.Width, sz2.Width);
					x1=ofsx + w1 - w2/2;
					x2=ofsx + w1 + w2/2;
					e.Graphics.DrawLine(new Pen(e.ForeColor), x1, cy + 20, x2, cy + 20);
					TextRenderer.DrawText(e.Graphics, formula, e.Font, new Rectangle(x1, cy, w2, 20), e.ForeColor, format);
					TextRenderer.DrawText(e.Graphics, formulaFractional, e.Font, new Rectangle(x1, cy + 20, w2, 20), e.ForeColor, format);
				}
			}
			/// <summary>
			/// Example: Byte with min 0 and max 100 gives 256/100 = 2.56. Because this is float
			/// division, max equal to min gives infinity rather than an exception.
			/// </summary>
			public static float GetGain (DataType imageDataType, float min, float max) { //を乗じるだけ
				//gainとoffsetは直流成分を混ぜ合わせる前に適用する?
				return (imageDataType != DataType.GDT_Byte ? (65536f) : (256f)) / (max - min);
			}
			public static float GetOffset (DataType imageDataType, float min, float max) { //を足すだけ
				// Example: Int16 with min -100 and max 100 gives gain 327.68 and offset 100*327.68
				// - 32768 = 0, so -100 maps to -32768.
				return -min * GetGain(imageDataType, min, max) - (imageDataType == DataType.GDT_Int16 ? 32768 : 0);
			}
			public static float GetGainInv (DataType imageDataType, float min, float max) { //GetGainの逆数をゼロ除算を避けてから返す
				float res=GetGain(imageDataType, min, max);
				if (res != 0) {
					return 1 / res;
				} else {
					return 0;
				}
			}
			/// <summary>
			/// Entries with a second string are ratios, with the second string as the denominator.
			/// </summary>
			public readonly static CalculationParameter[] BandCalculationList=new CalculationParameter[] {
				new CalculationParameter(-100f,100f,1,"A-B"),
				new CalculationParameter(0,100f,2,"A","B"),
				new CalculationParameter(0f,1f,3,"A-B","A+B"),
			};
			public readonly static CalculationParameter[] ChangeDetectionList=new CalculationParameter[] {
				new CalculationParameter(-100f,100f,1,"A-B"),
				new CalculationParameter(0f,100f,2,"|A-B|"),

				new CalculationParameter(0f,100f,3,"A","B"),
				new CalculationParameter(-1f,1f,4,"A-B","A+B"),
				new CalculationParameter(0f,1f,5,"相関係数"),
			};
		}
		#endregion
		delegate float DelegateGetPhysicalQuant(int ch, int DN, bool ignoreZero=true);
		#region フィルタ演算
		public enum FilterType {
			Test,BoxCar,Gauss,StandardDev,Texture,TextureWeighted,CalcSlope,CalcAspect,Maximum,Sharpness
		}



	#endregion
	}

}
