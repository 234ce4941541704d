/*
 * Manages an image's pixel memory and life on disk, and adds 3D helpers that reshade an RGB image
 * by DEM slope and render a left and right stereo pair by moving pixels in proportion to height.
 * Constructors and Load set channel count, size and sample type, then Allocate creates one zeroed
 * unmanaged buffer per channel. When the image is large, each buffer is cut to one fifth of the
 * width and height, and interleaveMode records this. Load runs fileOpen, Allocate and getImage in
 * that order and disposes the object on any failure. SaveImage writes each channel whole, or for a
 * reduced image reads it back from the file in full-width strips through getPartialImage. Dispose
 * frees the metadata objects, the per-channel load handlers and the buffers, then removes the
 * current file if it is temporary.
 */
using OSGeo.GDAL;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

//============================================================
namespace Eisei
//============================================================
{
    public unsafe partial class Image
    {
        //------------------------------------------------------------
        // メンバ
        //------------------------------------------------------------
        #region member

        public System.Type DataTypeInCType // 変数のC#での型
        {
            // Byte maps to byte and UInt16 maps to ushort. Every other GDAL type, including float
            // types, falls through to short.
            get
            {
                if (DataType == DataType.GDT_Byte) return typeof(byte);
                else if (DataType == DataType.GDT_UInt16) return typeof(ushort);
                return typeof(short);
            }
        }

        // 主に画像処理のプログラムでチェック
        public bool Interleaved
        {
            get
            {
                // interleaveMode is only set to 1 or 5 by Allocate, so this is true exactly when
                // the buffers in data hold the reduced size and not the full resolution.
                return interleaveMode > 1;
            }
        }

        // データ量が大きすぎて処理が重い可能性が高い時に警告
        public bool ProcessSizeWarning
        {
            get
            {
                // ImageSize is assigned in Allocate as Width × Height, so the value is only
                // meaningful after allocation.
                return ImageSize > processSizeWarningThresh;
            }
        }

        #endregion //  member

        // 編集クラスのメモリ開放
        public void Dispose()
        {
            // Metadata and load handlers are released first, then the pixel buffers, and the
            // temporary-file check runs last. Each step checks for null, so a partly built object
            // can also be disposed.
            if (MapInfo != null) MapInfo.Dispose();
            if (Palette != null) Palette.Dispose();
            if (loadHandler != null)
            {
                for (int ch = 0; ch < loadHandler.Length; ch++)
                {
                    if (loadHandler[ch] != null) loadHandler[ch].Dispose();
                }
            }
            // Release sets each freed pointer to IntPtr.Zero, so a second call to Dispose does not
            // free the same buffer twice.
            Release();
            // Only the first entry of CurrentFile is checked for removal.
            if (CurrentFile != null) TemporaryFile.RemoveIfTmpFile(CurrentFile[0]);
        }

        // メモリ開放
        private void Release()
        {
            if (data != null)
            {
                // The loop runs to Channel, not to data.Length. Allocate creates both arrays with
                // Channel entries, so Channel must not change between allocation and release.
                for (int ch = 0; ch < Channel; ch++)
                {
                    if (data[ch] != IntPtr.Zero)
                    {
                        // The buffers come from AllocCoTaskMem in Allocate, so they must be
                        // released with the matching FreeCoTaskMem.
                        Marshal.FreeCoTaskMem(data[ch]);
                        data[ch] = IntPtr.Zero;
                    }
                }
            }
            if (dataFullRes != null)
            {
                for (int ch = 0; ch < Channel; ch++)
                {
                    if (dataFullRes[ch] != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(dataFullRes[ch]);
                        dataFullRes[ch] = IntPtr.Zero;
                    }
                }
            }
        }

        // メモリ確保を行う
        public bool Allocate()
        {
            // The Int64 cast keeps the product from overflowing. For example, 50000 × 50000 =
            // 2.5e9 exceeds Int32.MaxValue.
            ImageSize = (Int64)Width * Height;

            // 画像サイズを見て、interleave reduceを行うかどうか判断する
            if (ImageSize > InterleaveThresh && Height > 8)
            {
                interleaveMode = 5;
                processBlockNumber = (int)(ImageSize / ProcessBlockSize); // サイズを小さくしながら分割処理してメモリ節約
                // Each processing block needs at least 8 rows. For example, Height 100 with 20
                // blocks gives 5 rows per block, so the count becomes 100 / 8 = 12 blocks.
                if (Height / processBlockNumber < 8) processBlockNumber = Height / 8; // 8行以上で処理させる
            }
            else
            {
                interleaveMode = 1;
            }

            // interleave後のサイズを比較(notintで比較)
            Int64 tmpSizeInterleaved = (Int64)(Width / interleaveMode) * (Height / interleaveMode);
            // Integer division drops leftover columns and rows. For example, 60000 × 60000 at mode
            // 5 gives 12000 × 12000 = 144,000,000 samples, which fits in an int. The check is
            // needed because the buffer sizes below are computed as int.
            if (tmpSizeInterleaved > Int32.MaxValue)
            {
                MessageBox.Show("この画像はサイズが大きすぎるため開けません。(エラーI02)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Release();
                return false;
            }
            else
            {
                // This is the sample count of each channel buffer, not a byte count. Byte counts
                // multiply it by DataTypeSize.
                ImageSizeInterleaved = (int)tmpSizeInterleaved;
            }

            // 画像メモリ確保
            data = new IntPtr[Channel];
            // This only creates slots, which start as IntPtr.Zero. No full-resolution memory is
            // reserved here, and Release skips zero entries.
            dataFullRes = new IntPtr[Channel]; // 後で、高解像度で戻す用
            try
            {
                for (int ch = 0; ch < Channel; ch++)
                {
                    // The buffer holds the thinned size times 1 or 2 bytes per sample, cleared. A
                    // failure part way through is released by Release() through the catch.
                    data[ch] = Marshal.AllocCoTaskMem(ImageSizeInterleaved * DataTypeSize);
                    for (byte* p = (byte*)data[ch], end = p + ImageSizeInterleaved * DataTypeSize; p < end; p++) *p = 0;
                }
            }
            catch (Exception e)
            {
                // Release frees whatever channels were allocated before the failure. The caller
                // sees false and decides whether to dispose.
                MessageBox.Show("メモリが足りないため、このファイルを開けません。(エラーI00)\r\n他のファイルを閉じるか、切り抜いて小さい画像にするなどの方法で、メモリを空けてください。\r\nエラーの詳細: \r\n" + e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Release();
                return false;
            }
            return true;
        }

        // 空の画像を作るコンストラクタ
        public Image()
        {
        }

        // 画像・地図情報を指定して、空の画像を作るコンストラクタ
        public Image(int ch, int width, int height, DataType dataType,
            string projection, double resX, double resY, double orgX, double orgY)
            : this(ch, width, height, dataType, new InfoMap(projection, new double[] { orgX, resX, 0, orgY, 0, resY }))
        {
        }

        // 画像・地図情報を指定して、空の画像を作るコンストラクタ
        public Image(int ch, int width, int height, DataType dataType, InfoMap mapInfo = null)
        {
            // Channel, Width, Height and DataType must be set before Allocate, because it sizes
            // and counts the buffers from them.
            Channel = ch;
            Width = width;
            Height = height;
            DataType = dataType;

            // Any type other than Byte is stored at 2 bytes per sample, matching the 16-bit types
            // that DataTypeInCType returns.
            DataTypeSize = DataType == DataType.GDT_Byte ? 1 : 2;

            if (Channel == 1)
            {
                // Only single-channel images get a grayscale palette. Multi-channel images leave
                // Palette null, which Dispose accepts.
                Palette = new InfoPalette(InfoPalette.GrayScale);
            }
            FileInfo = new InfoFile(Channel);
            Enhance = new InfoEnhance(DataType);
            // A null mapInfo leaves the image without georeferencing. SameMapInfoAndSize then
            // compares size only when asked to.
            MapInfo = mapInfo == null ? null : new InfoMap(mapInfo, 0, 0, 0, 0, false);
            Marks = new InfoMark();

            try
            {
                // On failure the object disposes itself, but the constructor still returns it,
                // with zeroed data pointers. Callers need to check for this before they use the
                // pixels.
                if (!Allocate()) Dispose();
            }
            catch (Exception e)
            {
                MessageBox.Show("ERR:" + e.Message);
                Dispose();
            }
        }

        // 画像情報のコピーを作るコンストラクタ
        public Image(Image src)
        {
            // Only the shape and metadata of src are taken. The pixel buffers are newly allocated
            // and zeroed, and Marks starts empty, so no pixel values are copied.
            Channel = src.Channel;
            Width = src.Width;
            Height = src.Height;
            DataType = src.DataType;

            DataTypeSize = DataType == DataType.GDT_Byte ? 1 : 2;
            Palette = new InfoPalette(src.Palette);
            FileInfo = new InfoFile(src.FileInfo, "");
            Enhance = new InfoEnhance(src.Enhance);
            MapInfo = new InfoMap(src.MapInfo, 0, 0, 0, 0, false);
            Marks = new InfoMark();

            try
            {
                if (!Allocate()) Dispose();
            }
            catch (Exception e)
            {
                MessageBox.Show("ERR:" + e.Message);
                Dispose();
            }
        }

        // 通常の画像を読み込むメソッド
        public bool Load(string filename, bool isTemporary = false, DataType dataTypeConvert = DataType.GDT_Unknown,
            ChannelLoadHandler.Engine engine = ChannelLoadHandler.Engine.Unknown)
        {
            // A load from a temporary file is marked as changed, so it still counts as unsaved.
            Changed = isTemporary;
            // Allocate reads Width, Height and Channel, which this method does not set itself, so
            // the order fileOpen, Allocate, getImage must be kept. getImage is passed
            // interleaveMode so that it fills the reduced buffers.
            try
            {
                // ファイル読み込み、ハンドラ設置
                if (!fileOpen(new string[] { filename }, null, dataTypeConvert, engine))
                {
                    Dispose();
                    return false;
                }

                // メモリ確保
                if (!Allocate())
                {
                    Dispose();
                    return false;
                }

                // 1行ずつ画像読み込みを行う
                if (!getImage(data, interleaveMode))
                {
                    Dispose();
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("ERR:" + e.Message);
                Dispose();
                return false;
            }

            // LUT作成
            Enhance.InitAndLoadLUT(out ViewLUT);
            // The view LUT is built only after a successful read. Every failure path above has
            // already disposed the object.
            return true;
        }

        // 画像を読み込むメソッド(移動・回転・複数画像と統合)
        // interpolation 0=最近傍法(コントラスト変わる) 1=バイリニア法(ぼやける) 2=3次たたみ込み法
        public bool Load(string[] fileNames, int[] channels, string basisFileName, DataType dataTypeConvert,
            bool warp, int interpolation, bool[] autoConvert, float[] ignoreValue, float[] transparentValue)
        {
            // Unlike the single-file overload, there is no try/catch here, so exceptions from
            // fileOpen, Allocate or getImage reach the caller without Dispose being called.
            Changed = false;

            // ファイル読み込み、ハンドラ設置
            if (!fileOpen(fileNames, channels, dataTypeConvert, ChannelLoadHandler.Engine.Unknown, basisFileName, warp, interpolation,
                autoConvert, ignoreValue, transparentValue))
            {
                Dispose();
                return false;
            }
            // メモリ確保
            if (!Allocate())
            {
                Dispose();
                return false;
            }
            // 1行ずつ画像読み込みを行う
            if (!getImage(data, interleaveMode))
            {
                Dispose();
                return false;
            }

            // LUT作成
            Enhance.InitAndLoadLUT(out ViewLUT);
            return true;
        }

        // 画像を保存する
        public bool SaveImage(string filename, int fileTypeIndex = 0, bool convert = false)
        {
            // Success of the handler's constructor is reported through IsDisposed, which is
            // checked before anything is written.
            saveHandler = new FileSaveHandler(this, filename, fileTypeIndex, convert);

            if (saveHandler.IsDisposed) return false;

            for (int ch = 0; ch < Channel; ch++)
            {
                // 書き込み
                if (!Interleaved)
                {
                    // A full-resolution buffer holds the whole channel, so it is written in one
                    // call starting at row 0.
                    if (!saveHandler.WriteImage(ch, 0, 0, Width, Height, data[ch], 0))
                    {
                        saveHandler.Dispose();
                        return false;
                    }
                }
                else
                {
                    // The reduced buffer cannot supply full-resolution pixels, so the channel is
                    // read again in strips. The +1 makes the strips cover every row. For example,
                    // Height 1000 with 30 blocks gives strips of 34 rows, and 30 × 34 = 1020 ≥
                    // 1000.
                    int tHeight = (Height / processBlockNumber) + 1;

                    IntPtr dataPart;
                    // メモリ確保
                    try
                    {
                        // One buffer is sized for the tallest strip and reused for every strip of
                        // this channel.
                        dataPart = Marshal.AllocCoTaskMem(Width * tHeight * DataTypeSize);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("メモリが足りないため、保存を実行できません。(エラーI01)\r\n開いている他のファイルを閉じるか、他のソフトを終了し、メモリを空けてから実行してください。\r\nエラーの詳細: \r\n" + e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        saveHandler.Dispose();
                        return false;
                    }

                    for (int row = 0; row < Height; row += tHeight)
                    {
                        // The last strip is clipped. In the example above it starts at row 986 and
                        // is 14 rows tall.
                        int rowH = row + tHeight > Height ? Height - row : tHeight;
                        if (!getPartialImage(ch, dataPart, 0, row, Width, rowH) ||
                            !saveHandler.WriteImage(ch, 0, row, Width, rowH, dataPart, 0))
                        {
                            saveHandler.Dispose();
                            return false;
                        }
                    }
                    // The strip buffer is freed once per channel and allocated again for the next
                    // channel.
                    Marshal.FreeCoTaskMem(dataPart);
                }
            }

            // 閉じる
            if (!saveHandler.CloseAndDispose()) return false;

            // 最後に保存したファイル名修正
            if (fileTypeIndex != 0)
            {
                // LastSavedFile is left unchanged when fileTypeIndex is 0.
                LastSavedFile = new string[] { filename };
            }

            // 見かけ上保存
            if (fileTypeIndex == 1 && !convert)
            {
                // Only type index 1 without conversion makes the saved file the image's current
                // file. The previous temporary file is removed first, and the image is marked
                // unchanged.
                if (CurrentFile != null) TemporaryFile.RemoveIfTmpFile(CurrentFile[0]);
                CurrentFile = LastSavedFile;
                Changed = false;
                IsSingleGdalFile = true;
            }
            return true;
        }

        /// <summary>
        /// Each entry of CurrentFile is compared with an exact, case-sensitive string match, so
        /// CurrentFile must not be null.
        /// </summary>
        public bool IsOpeningFile(string testFileName)
        {
            for (int i = 0; i < CurrentFile.Length; i++)
            {
                if (testFileName == CurrentFile[i]) return true;
            }
            return false;
        }

        // 同一地図情報かどうか取得
        public bool SameMapInfoAndSize(Image target, bool checkOnlySizeIfNoMapInfo = false)
        {
            // When both images have map info, they match only if the maps are equal and the pixel
            // sizes match.
            if (this.MapInfo != null && target.MapInfo != null)
            {
                return (this.MapInfo.EqualsTo(target.MapInfo, false)) && (this.Width == target.Width) && (this.Height == target.Height);
            }
            else
            {
                // If either image lacks map info, the result is false unless
                // checkOnlySizeIfNoMapInfo is set, and then only equal Width and Height count.
                return checkOnlySizeIfNoMapInfo && (this.Width == target.Width) && (this.Height == target.Height);
            }
        }

        // パレットを設置してBitmapを作成する(bitmapで使えるフォーマットは8bitか24bitのみ)
        // paletteToRgbがfalseの時は、palette情報を無視して、8bitビットマップを作成する
        public bool InitBitmapAndPalette(out Bitmap bmp, int W, int H, bool paletteToRgb = false)
        {
            try
            {
                // Indexed 8-bit is used only for a single channel with paletteToRgb false. Every
                // other case gets 24-bit RGB, which the caller fills.
                if (Channel == 1 && !paletteToRgb)
                {
                    bmp = new Bitmap(W, H, PixelFormat.Format8bppIndexed);
                    SetPalette(ref bmp, Palette);
                }
                else
                {
                    bmp = new Bitmap(W, H, PixelFormat.Format24bppRgb);
                }
            }
            catch
            {
                bmp = null;
                // If the Bitmap constructor throws, for example on a zero or huge size, bmp is set
                // to null and false is returned.
                return false;
            }

            return true;
        }

        // bmpにパレットを設置する
        public void SetPalette(ref Bitmap bmp, InfoPalette palette)
        {
            // Only indexed bitmaps take a palette. Bitmap.Palette returns a copy, so the edited
            // copy must be assigned back to take effect.
            if (bmp.PixelFormat == PixelFormat.Format8bppIndexed)
            {
                ColorPalette bmpPal = bmp.Palette;
                palette.ToBmpColorPalette(ref bmpPal);
                bmp.Palette = bmpPal;
            }
        }

        #region gdal

        // 3D用に、DEMの欠損値(noDataValue)の画素を別のDEM(source)の値で埋めるメソッド
        public bool FillDEM_for3D(Image source, int noDataValue)
        {
            // Only channel 0 is used, and it is read as 16-bit samples in both images.
            int W = Width;
            int H = Height;

            // Both DEMs are 16-bit signed and cover the same area. source is read at the same
            // relative position, so it may have another size.
            short* pd = (short*)this.data[0].ToPointer();
            short* ps = (short*)source.data[0].ToPointer();
            for (int y = 0; y < H; y++)
            {
                int curPos = y * W;
                // Rows and columns are scaled by integer division. For example, H = 100 and
                // source.Height = 50 map row 51 to source row 51 × 50 / 100 = 25.
                int srcPos = (y * source.Height / H) * source.Width;
                for (int x = 0; x < W; x++)
                {
                    // Only samples exactly equal to noDataValue are replaced. All other samples
                    // are kept.
                    if (pd[curPos + x] == noDataValue) pd[curPos + x] = ps[srcPos + x * source.Width / W];
                }
            }
            return true;
        }

        // 3D用の立体視出力用画像を保存するメソッド
        public bool ToRelief_for3D(string filename, Image demL, Image demC, Image demR, float resolution, float fac)
        {
            // Channels 0 to 2 of this image are read as 8-bit RGB. demC is indexed with the same W
            // and H, so it must be at least this size.
            int W = Width;
            int H = Height;
            float tR, tG, tB;

            // 画素データ用のメモリ確保
            IntPtr dataTemp0 = Marshal.AllocCoTaskMem(W * H); // 変換後のチャンネル0のメモリ
            IntPtr dataTemp1 = Marshal.AllocCoTaskMem(W * H); // 変換後のチャンネル1のメモリ
            IntPtr dataTemp2 = Marshal.AllocCoTaskMem(W * H); // 変換後のチャンネル2のメモリ

            short* pdL = (short*)(demL == null ? null : demL.data[0].ToPointer());
            short* pdC = (short*)demC.data[0].ToPointer();
            short* pdR = (short*)(demR == null ? null : demR.data[0].ToPointer());
            byte* p0 = (byte*)dataTemp0.ToPointer();
            byte* p1 = (byte*)dataTemp1.ToPointer();
            byte* p2 = (byte*)dataTemp2.ToPointer();

            byte* q0 = (byte*)this.data[0].ToPointer();
            byte* q1 = (byte*)this.data[1].ToPointer();
            byte* q2 = (byte*)this.data[2].ToPointer();

            float fCos;	// 傾斜方向のcos
            float cMove;
            int x, y, ipixel0, ipixel1;
            for (y = 0; y < H; y++)
            {
                int curPos = y * W;
                for (x = 0; x < W; x++)
                {
                    // The central difference spans two pixels, so the horizontal run is 2 ×
                    // resolution. At an edge with no neighbouring DEM, the code uses a one-pixel
                    // difference and sets fCos to 1.
                    fCos = 2.0f; // デフォルトを決めておく
                    // その場所の傾斜を求める
                    if (x == 0)
                    {
                        if (demL == null)
                        {
                            ipixel0 = pdC[curPos];
                            ipixel1 = pdC[curPos + 1];
                            fCos = 1.0f;
                        }
                        else
                        {
                            // At x = 0 the left neighbour is the last column of the same row in
                            // demL, so demL must have the same width.
                            ipixel0 = pdL[curPos + W - 1];
                            ipixel1 = pdC[curPos + 1];
                        }
                    }
                    else if (x == W - 1)
                    {
                        if (demR == null)
                        {
                            ipixel0 = pdC[curPos + x - 1];
                            ipixel1 = pdC[curPos + x];
                            fCos = 1.0f;
                        }
                        else
                        {
                            ipixel0 = pdC[curPos + x - 1];
                            // At the last column the right neighbour is the first column of the
                            // same row in demR.
                            ipixel1 = pdR[curPos];
                        }
                    }
                    else
                    {
                        ipixel0 = pdC[curPos + x - 1];
                        ipixel1 = pdC[curPos + x + 1];
                    }
                    // The slope angle in degrees is divided by fac and clamped to [-1, 1]. For
                    // example, a rise of 10 over 2 × 5 gives atan(1) = 45°, and with fac = 90 this
                    // gives cMove = 0.5.
                    cMove = (float)Numeric.RadianToDegree(Math.Atan((ipixel1 - ipixel0) / (fCos * resolution))) / fac;
                    if (cMove < -1f) cMove = -1f;
                    else if (cMove > 1f) cMove = 1f;
                    tR = q0[curPos + x];
                    tG = q1[curPos + x];
                    tB = q2[curPos + x];
                    // A positive cMove moves each channel toward 255 by that fraction. For
                    // example, 100 + 155 × 0.5 = 177.5, which is stored as 177.
                    if (cMove > 0)
                    {
                        // 太陽側へ傾いている場合
                        tR += (255 - tR) * cMove; // 赤チャンネル値を割り増す
                        tG += (255 - tG) * cMove; // 緑チャンネル値を割り増す
                        tB += (255 - tB) * cMove; // 青チャンネル値を割り増す
                    }
                    else if (cMove < 0)
                    {
                        // 太陽と逆側へ傾いている場合
                        tR *= cMove + 1; // 割り増し率分だけ、赤チャンネル値を引く
                        tG *= cMove + 1; // 緑の割り増し分だけ、緑チャンネル値を引く
                        tB *= cMove + 1; // 割り増し率分だけ、青チャンネル値を引く
                    }
                    // After the clamp the values stay within 0 to 255, and the byte cast truncates
                    // the fraction.
                    p0[curPos + x] = (byte)tR;
                    p1[curPos + x] = (byte)tG;
                    p2[curPos + x] = (byte)tB;
                }
            }

            // 各チャンネル値を格納し、ファイルを出力する
            FileSaveHandler handler = new FileSaveHandler(DataType.GDT_Byte, 3, W, H,
                this.Palette, this.FileInfo, this.Enhance, this.MapInfo, null, null, filename);
            // If the output file cannot be opened, the three temporary buffers are freed before
            // returning.
            if (handler.IsDisposed)
            {
                Marshal.FreeCoTaskMem(dataTemp0);
                Marshal.FreeCoTaskMem(dataTemp1);
                Marshal.FreeCoTaskMem(dataTemp2);
                return false;
            }
            handler.WriteImage(0, 0, 0, W, H, dataTemp0);
            handler.WriteImage(1, 0, 0, W, H, dataTemp1);
            handler.WriteImage(2, 0, 0, W, H, dataTemp2);
            handler.CloseAndDispose();

            Marshal.FreeCoTaskMem(dataTemp0);
            Marshal.FreeCoTaskMem(dataTemp1);
            Marshal.FreeCoTaskMem(dataTemp2);
            return true;
        }

        // 3D用の立体視出力用画像を保存するメソッド(アナグリフ)
        public static bool Anaglyph_for3D(string fileL, string fileR, Image demL, Image demC, Image demR,
            Image imageL, Image imageC, Image imageR, float fac, float off, bool sbs)
        {
            // All images are indexed with demC's width and height, so the colour images and
            // neighbouring DEMs must have the same size.
            int W = demC.Width;
            int H = demC.Height;

            // sx is the furthest offset the search tries. For example, fac = 0.01 gives sx = 40
            // pixels.
            int sx = (int)(4000.0f * fac);
            int x, y;

            // 画素データ用のメモリ確保
            IntPtr dataTemp0 = Marshal.AllocCoTaskMem(W * H); // 変換後のチャンネル0のメモリ
            IntPtr dataTemp1 = Marshal.AllocCoTaskMem(W * H); // 変換後のチャンネル1のメモリ
            IntPtr dataTemp2 = Marshal.AllocCoTaskMem(W * H); // 変換後のチャンネル2のメモリ

            short* pdL = (short*)(demL == null ? null : demL.data[0].ToPointer());
            short* pdC = (short*)demC.data[0].ToPointer();
            short* pdR = (short*)(demR == null ? null : demR.data[0].ToPointer());
            byte* tt0 = (byte*)(imageL == null ? null : imageL.data[0].ToPointer());
            byte* ct0 = (byte*)imageC.data[0].ToPointer();
            byte* td0 = (byte*)(imageR == null ? null : imageR.data[0].ToPointer());
            byte* tt1 = (byte*)(imageL == null ? null : imageL.data[1].ToPointer());
            byte* ct1 = (byte*)imageC.data[1].ToPointer();
            byte* td1 = (byte*)(imageR == null ? null : imageR.data[1].ToPointer());
            byte* tt2 = (byte*)(imageL == null ? null : imageL.data[2].ToPointer());
            byte* ct2 = (byte*)imageC.data[2].ToPointer();
            byte* td2 = (byte*)(imageR == null ? null : imageR.data[2].ToPointer());
            byte* p0 = (byte*)dataTemp0.ToPointer();
            byte* p1 = (byte*)dataTemp1.ToPointer();
            byte* p2 = (byte*)dataTemp2.ToPointer();

            int cur, curpos, ipixel;
            for (y = 0; y < H; y++)
            {
                curpos = y * W;
                for (x = 0; x < W; x++)
                {
                    // For the right view, the search scans down from x + sx and takes the first
                    // source column whose shifted position cur − fac × height is ≤ x. For example,
                    // with fac = 0.01 and a flat height of 1000 the shift is 10, so output column
                    // 50 takes column 60.
                    cur = x + sx;
                    for (; cur >= x - 10; cur--)
                    {
                        // Columns beyond the right edge take their height from demR at column cur
                        // − W. Without demR those columns are skipped and the search keeps moving
                        // left.
                        if (cur >= W)
                        {
                            // 右に大きく飛び出している場合
                            if (demR == null) continue;
                            ipixel = pdR[curpos + cur - W];
                        }
                        else if (cur < 0)
                        {
                            // 左に飛び出している場合
                            cur = x;
                            break;
                        }
                        else
                        {
                            ipixel = pdC[curpos + cur];
                        }
                        if (cur - fac * ipixel <= x) break;
                    }
                    // A match beyond the right edge takes its colour from imageR at the same
                    // wrapped column.
                    if (cur >= W)
                    {
                        p0[curpos + x] = td0[curpos + cur - W];
                        p1[curpos + x] = td1[curpos + cur - W];
                        p2[curpos + x] = td2[curpos + cur - W];
                    }
                    else
                    {
                        p0[curpos + x] = ct0[curpos + cur];
                        p1[curpos + x] = ct1[curpos + cur];
                        p2[curpos + x] = ct2[curpos + cur];
                    }
                }
            }

            // 右側用のファイルを作成
            FileSaveHandler handler = new FileSaveHandler(DataType.GDT_Byte, 3, W, H, imageC.Palette,
                                                        imageC.FileInfo, imageC.Enhance, null, null, null, fileR);
            // The right-eye file is written first, so the same three buffers can be refilled for
            // the left view.
            if (handler.IsDisposed)
            {
                Marshal.FreeCoTaskMem(dataTemp0);
                Marshal.FreeCoTaskMem(dataTemp1);
                Marshal.FreeCoTaskMem(dataTemp2);
                return false;
            }
            handler.WriteImage(0, 0, 0, W, H, dataTemp0);
            handler.WriteImage(1, 0, 0, W, H, dataTemp1);
            handler.WriteImage(2, 0, 0, W, H, dataTemp2);
            handler.CloseAndDispose();

            for (y = 0; y < H; y++)
            {
                int curPos = y * W;
                for (x = 0; x < W; x++)
                {
                    // ずらし量を検索
                    cur = x - sx;
                    // This search mirrors the first one. It scans up from x − sx and stops where
                    // cur + fac × height ≥ x, and columns left of 0 read demL at cur + W.
                    for (; cur <= x + 10; cur++)
                    {
                        if (cur < 0)
                        {
                            // 左に大きく飛び出している場合
                            if (demL == null) continue;
                            ipixel = pdL[curPos + cur + W];
                        }
                        else if (cur >= W)
                        {
                            // 右に飛び出している場合
                            cur = x;
                            break;
                        }
                        else
                        {
                            ipixel = pdC[curPos + cur];
                        }
                        if (cur + fac * ipixel >= x) break;
                    }
                    // A match left of the image takes its colour from imageL at column cur + W.
                    if (cur < 0)
                    {
                        p0[curPos + x] = tt0[curPos + cur + W];
                        p1[curPos + x] = tt1[curPos + cur + W];
                        p2[curPos + x] = tt2[curPos + cur + W];
                    }
                    else
                    {
                        p0[curPos + x] = ct0[curPos + cur];
                        p1[curPos + x] = ct1[curPos + cur];
                        p2[curPos + x] = ct2[curPos + cur];
                    }
                }
            }

            // 左側用のファイルを作成
            handler = new FileSaveHandler(DataType.GDT_Byte, 3, W, H, imageC.Palette,
                                        imageC.FileInfo, imageC.Enhance, null, null, null, fileL);
            // If the left file cannot be opened, the buffers are freed and false is returned, but
            // the right-eye file has already been written.
            if (handler.IsDisposed)
            {
                Marshal.FreeCoTaskMem(dataTemp0);
                Marshal.FreeCoTaskMem(dataTemp1);
                Marshal.FreeCoTaskMem(dataTemp2);
                return false;
            }
            handler.WriteImage(0, 0, 0, W, H, dataTemp0);
            handler.WriteImage(1, 0, 0, W, H, dataTemp1);
            handler.WriteImage(2, 0, 0, W, H, dataTemp2);
            handler.CloseAndDispose();

            // The temporary buffers are freed only once both files have been written.
            Marshal.FreeCoTaskMem(dataTemp0);
            Marshal.FreeCoTaskMem(dataTemp1);
            Marshal.FreeCoTaskMem(dataTemp2);
            return true;
        }

        #endregion //  gdal
    }
}
