/*
 * Loads raster images into an Image through one ChannelLoadHandler per channel, writes cropped
 * copies, joins numbered tile files into one mosaic, and resamples images onto another map grid
 * with GDAL. fileOpen either opens every band of one file or builds a composite from one band per
 * file; in the composite case it first reprojects or trims mismatched inputs into temporary files.
 * It then fills the shared fields (Width, Height, DataType, Palette, Enhance, loadHandler) that
 * Trim, getImage and the Reproject methods read later. CatenateImage streams tiles one after
 * another into a single FileSaveHandler; the two-dimensional variant joins each column into
 * numbered temporary files and then joins those columns side by side.
 */
using System;
using System.Windows.Forms;
using System.IO;
using OSGeo.GDAL;

namespace Eisei
{
    public partial class Image{
        const int InterleaveThresh = 70000000;    // まとめて扱う画素数
        const int InterleaveModeSettingRatio = 5; // InterleaveThresh * InterleaveModeSettingRatio を割るブロック数で処理
        public const float FullResRatioThresh = 0.33f; // 高解像度比
        public const int ProcessBlockSize = 10000000; // 領域指定時の1ブロックの画素数
        public const string MetadataDomein = "EISEI"; // 画像情報データベースのドメイン

        /// <summary>
        /// Set by fileOpen; in single-file mode a two-channel file is reduced to Channel 1.
        /// </summary>
        public int Channel, Width, Height;
        public long ImageSize;
        public DataType DataType;
        /// <summary>
        /// Divisor of the row count in Trim's block path: rows per block are h / processBlockNumber
        /// + 1.
        /// </summary>
        private int processBlockNumber;
        public int ImageSizeInterleaved; // まとめて扱う場合のブロック数 > 1
        private int interleaveMode;
        public int dataFullResX, dataFullResY, dataFullResW, dataFullResH; // data（縮小モデルの場合がある）の座標等をnullを判定せずにアクセスするの為の変数
        public InfoEnhance Enhance;
        public InfoFile FileInfo;
        public InfoMap MapInfo;
        public InfoPalette Palette;
        public InfoMark Marks;
        /// <summary>
        /// Bytes per pixel: 1 for GDT_Byte and 2 for every other type; Trim uses it to turn pixel
        /// offsets into byte offsets.
        /// </summary>
        public int DataTypeSize;
        public byte[,] ViewLUT;
        /// <summary>
        /// 32768 when the data type is GDT_Int16, otherwise 0.
        /// </summary>
        private int MinDNOffset;
        /// <summary>
        /// One unmanaged buffer per channel, row-major with a row stride of Width pixels; Trim
        /// offsets into it, and CatenateImage writes it out whole.
        /// </summary>
        public IntPtr[] data;
        private IntPtr[] dataFullRes; //高解像度参照モード用の変数
        public bool Changed;
        /// <summary>
        /// Holds the same array object that fileOpen received, so later writes to fileNames[i] in
        /// fileOpen also show up here. Reproject reads CurrentFile[0] directly only for an
        /// unchanged single GDAL file.
        /// </summary>
        public string[] CurrentFile;
        public string[] LastSavedFile;
        FileSaveHandler saveHandler;
        /// <summary>
        /// Indexed by channel; getImage, getPartialImage and the metadata steps in fileOpen all go
        /// through it.
        /// </summary>
        ChannelLoadHandler[] loadHandler;
        /// <summary>
        /// True only in single-file mode when the first handler uses the GDAL engine; composite
        /// mode always sets it to false.
        /// </summary>
        public bool IsSingleGdalFile;

        const int processSizeWarningThresh = 10000000;  // 領域指定時に処理が大きいとき確認するブロック数

        /// <summary>
        /// Returns false after showing a message box when any input cannot be opened, aligned or
        /// trimmed, and throws only when the parameter arrays disagree in length. Width, Height,
        /// DataType and MapInfo come from the first file, or from basisFileName in composite mode.
        /// </summary>
        private bool fileOpen(string[] fileNames, int[] fileChannels, DataType dataTypeConvert, ChannelLoadHandler.Engine engine = ChannelLoadHandler.Engine.Unknown,
            string basisFileName = null, bool warp = false, int interpolation = 1, bool[] autoConvert = null, float[] a = null, float[] b = null){

            int n = fileNames.Length;
            int i;

            // A missing autoConvert array means no conversion for any file.
            if (autoConvert == null){
                autoConvert = new bool[n];
                for (i = 0; i < n; i++) autoConvert[i] = false;
            }

            // If either array is null, both are replaced, giving every file a = 1 and b = 0; the
            // values are passed unchanged to each handler.
            if (a == null || b == null){
                a = new float[n];
                b = new float[n];
                for (i = 0; i < n; i++){
                    a[i] = 1.0f;
                    b[i] = 0.0f;
                }
            }

            // && binds tighter than ||, so the first test is (n >= 2 && fileChannels == null). One
            // file with null channels passes. Two files with null channels throws, and so do three
            // files with a two-element fileChannels array.
            if (n >= 2 && fileChannels == null || (fileChannels != null && fileChannels.Length != n) || autoConvert.Length != n || a.Length != n || b.Length != n) {
                throw new Exception("FileOpen: image load parameters are not consistent");
            }

            // ファイル読み込み
            if (n == 1 && fileChannels == null){

                // ファイル名のみにおいて、自動選択モードを想定
                ChannelLoadHandler firstHandler;
                // The handler for channel 0 is opened first because it reports how many channels
                // the file holds, and loadHandler is sized from that count.
                try{
                    firstHandler = ChannelLoadHandler.AutoCreateNewHandler(fileNames[0], 0, dataTypeConvert, engine, autoConvert[0], a[0], b[0]);
                } catch(Exception ex){
                    // A name that looks like a compressed archive gets its own message; any other
                    // failure shows the exception text.
                    if (Numeric.IsCompressedFileName(fileNames[0])){
                        MessageBox.Show(fileNames[0] + "\r\n" + "このファイルを開けません。これは圧縮されているファイルの可能性があります。" +
                            "開く前に圧縮ファイルを解凍してください。(エラーR08)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    } else{
                        MessageBox.Show(fileNames[0] + "\r\n" + "このファイルを開けません。ファイルが見つからないか、対応していないファイル形式です。(エラーR00)" +
                            "\r\nエラーの詳細:\r\n" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
                Channel = firstHandler.TotalChannelCountOfThisFile;
                CurrentFile = fileNames;

                // Because Channel drops to 1, loadHandler gets a single slot and the loop below
                // opens nothing more.
                if (Channel == 2){
                    MessageBox.Show("この画像には2つのチャンネルが含まれていますが、最初のチャンネルのみグレースケール（白黒）画像として読み込みます。");
                    Channel = 1;
                }

                loadHandler = new ChannelLoadHandler[Channel];
                loadHandler[0] = firstHandler;
                // Every further channel reopens the same file with band index i, using the first
                // file's autoConvert, a and b settings.
                for (i = 1; i < Channel; i++){
                    try{
                        loadHandler[i] = ChannelLoadHandler.AutoCreateNewHandler(fileNames[0], i, dataTypeConvert, engine, autoConvert[0], a[0], b[0]);
                    } catch{
                        MessageBox.Show(fileNames[0] + "\r\n" + "このファイルを開けません。ファイルが見つからないか、対応していないファイル形式です。(エラーR01)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }

                // Geometry, type and map info come from channel 0; a palette is read only for a
                // single-channel image.
                loadHandler[0].GetBasicInformation(out Width, out Height, out DataType, out MapInfo);
                if (Channel == 1) loadHandler[0].GetPaletteAndClass(out Palette);
                FileInfo = new InfoFile(Channel);
                FileInfo.InitFileInfoFromFileName(0, fileNames[0], true);
                IsSingleGdalFile = loadHandler[0].EngineIsGdal;

            } else{ // チャンネルが指定された / ファイルが複数存在する場合 → 合成モードとみなす

                // A composite never counts as a single GDAL file, so Reproject always saves a
                // temporary copy of it first.
                IsSingleGdalFile = false;

                // The basis file is opened without conversion only to take its size, type and map
                // info, then disposed at once; the channels are opened separately below.
                if (basisFileName == null) basisFileName = fileNames[0];
                ChannelLoadHandler basisHandler;
                try{
                    basisHandler = ChannelLoadHandler.AutoCreateNewHandler(basisFileName, 0, dataTypeConvert, ChannelLoadHandler.Engine.Unknown, false, 1f, 0f);
                } catch{
                    if (Numeric.IsCompressedFileName(basisFileName)){
                        MessageBox.Show(basisFileName + "\r\n" + "このファイルを開けません。これは圧縮されているファイルの可能性があります。" +
                            "開く前に圧縮ファイルを解凍してください。(エラーR09)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    } else {
                        MessageBox.Show(basisFileName + "\r\n" + "このファイルを開けません。ファイルが見つからないか、対応していないファイル形式です。(エラーR02)",
                            "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
                basisHandler.GetBasicInformation(out Width, out Height, out DataType, out MapInfo);
                basisHandler.Dispose();

                // One channel per file name, with fileChannels[i] choosing the band within file i.
                Channel = fileNames.Length;
                CurrentFile = fileNames;
                loadHandler = new ChannelLoadHandler[Channel];
                FileInfo = new InfoFile(Channel);

                int h1, w1;
                DataType dataType1;
                InfoMap mapInfo1;
                Image newImage;
                string newFileName;

                for (i = 0; i < Channel; i++){
                    try{
                        // Each channel is requested with DataType as just read from the basis
                        // handler, not with the caller's dataTypeConvert.
                        loadHandler[i] = ChannelLoadHandler.AutoCreateNewHandler(fileNames[i], fileChannels[i], DataType, engine, autoConvert[i], a[i], b[i]);
                    } catch{
                        if (Numeric.IsCompressedFileName(fileNames[i])){
                            MessageBox.Show(fileNames[i] + "\r\n" + "このファイルを開けません。これは圧縮されているファイルの可能性があります。" +
                                "開く前に圧縮ファイルを解凍してください。(エラーR10)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        } else {
                            MessageBox.Show(fileNames[i] + "\r\n" + "このファイルを開けません。ファイルが見つからないか、対応していないファイル形式です。(エラーR03)",
                                "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                    // Each input's own size and map info decide its path: reproject onto this
                    // image's grid when warp is set and the map info differs, otherwise trim when
                    // only the size differs, otherwise use it as is.
                    loadHandler[i].GetBasicInformation(out w1, out h1, out dataType1, out mapInfo1);
                    
                    // 地理参照情報が異なる場合は位置合わせ
                    if (warp && mapInfo1 != null && !mapInfo1.EqualsTo(MapInfo, true)){
                        MessageBox.Show(fileNames[i] + "\r\n" + "このファイルは位置情報が異なるため、自動で位置あわせを行います。");
                        // The input is loaded on its own, resampled against this object (Width,
                        // Height and MapInfo are already set from the basis), and written to a
                        // temporary file. The channel's handler is then reopened on that file.
                        newImage = new Image();
                        newFileName = TemporaryFile.GetNewTemporaryFileName();
                        if (!newImage.Load(fileNames[i], false, 0, ChannelLoadHandler.Engine.Unknown) || 
                              !newImage.ReprojectAndCoregister(newFileName, this, interpolation, false)){
                            newImage.Dispose();
                            TemporaryFile.RemoveIfTmpFile(newFileName);
                            MessageBox.Show("ファイルの位置合わせができませんでした。(エラーR04)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        newImage.Dispose();
                        loadHandler[i].Dispose();
                        try{
                            loadHandler[i] = ChannelLoadHandler.AutoCreateNewHandler(newFileName, fileChannels[i], DataType, engine, autoConvert[i], a[i], b[i]);
                        } catch (Exception ex){
                            MessageBox.Show("ファイルの位置合わせができませんでした。(エラーR05)" + "\r\nエラーの詳細:\r\n" + ex.Message,
                                "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        // Because CurrentFile points at this same array (assigned above), it also
                        // ends up listing the temporary file.
                        fileNames[i] = newFileName;

                    // 同じ位置で開くが縦横が異なる場合はサイズを合わせる
                    } else if (w1 != Width || h1 != Height) {
                        // Trim from (0,0) to the basis Width and Height gives an output of exactly
                        // the basis size. A larger input is cropped. For a smaller input, Trim
                        // clamps only what it copies, so part of the output is left unwritten.
                        MessageBox.Show(fileNames[i] + "\r\n" + "この画像はサイズが異なるため、色合成した場合、画像の位置が合わない可能性があります。");
                        newImage = new Image();
                        newFileName = TemporaryFile.GetNewTemporaryFileName();
                        if (!newImage.Load(fileNames[i], false, 0, ChannelLoadHandler.Engine.Unknown) || 
                               !newImage.Trim(newFileName, 0, 0, Width, Height)){
                            newImage.Dispose();
                            TemporaryFile.RemoveIfTmpFile(newFileName);
                            MessageBox.Show("ファイルのサイズ変更ができませんでした。(エラーR06)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        newImage.Dispose();
                        loadHandler[i].Dispose();
                        try{
                            loadHandler[i] = ChannelLoadHandler.AutoCreateNewHandler(newFileName, fileChannels[i], DataType, engine, autoConvert[i], a[i], b[i]);
                        } catch (Exception ex){
                            MessageBox.Show("ファイルのサイズ変更ができませんでした。(エラーR07)" + "\r\nエラーの詳細:\r\n" + ex.Message,
                                "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        fileNames[i] = newFileName;
                    }

                    // FileInfo is filled from the possibly replaced file name, so it refers to the
                    // temporary file when one was made.
                    FileInfo.InitFileInfoFromFileName(i, fileNames[i], false);
                }
            }

            // Byte data uses 1 byte per pixel; every other type is treated as 2 bytes.
            DataTypeSize = DataType == DataType.GDT_Byte ? 1 : 2;

            Enhance = new InfoEnhance(DataType);
            Marks = new InfoMark();
            MinDNOffset = DataType == DataType.GDT_Int16 ? 32768 : 0;

            int j;

            // 各チャンネルから強調表示の情報やファイル情報を取得
            for (i = 0; i < Channel; i++){
                // File info is read for every channel, but enhancement settings only for channel
                // indices 0 to 3.
                loadHandler[i].UpdateFileInfoFromMetadata(FileInfo, i);
                if (i <= 3) loadHandler[i].UpdateChannelEnhanceFromMetadata(ref Enhance, i);
            }

            // 単一ファイルの場合は、画像全体にかかる情報を取得
            if (fileNames.Length == 1 && fileChannels == null){
                // Settings that apply to the whole image, such as marks, are read only when one
                // file was opened without a channel list.
                loadHandler[0].UpdateGeneralDataFromMetaData(FileInfo, ref Enhance, ref Marks);
            }

            // パレットがなければグレースケール
            if (Channel == 1 && Palette == null){
                // A single-channel image with no palette from the file gets a grayscale one;
                // composite mode never reads a palette, so single-channel composites always land
                // here.
                Palette = new InfoPalette(InfoPalette.GrayScale);
            }

            // Missing header names are collected without duplicates; three channels from one file
            // that lacks the same header produce one entry.
            var projFileNotFound = new System.Collections.Generic.List<string>();
            string projFileName;
            for (j = 0; j < Channel; j++){
                projFileName = loadHandler[j].MissingHeaderFile;
                if (projFileName != null && projFileNotFound.IndexOf(projFileName) < 0){
                    projFileNotFound.Add(projFileName);
                }
            }
            if (projFileNotFound.Count > 0){
                MessageBox.Show("画像の補助ファイルが開けないため、画像の地理情報（画像の緯度経度など）や物理量の情報が正しく読み込まれない可能性があります。" +
                    "\r\nこれらの情報を正しく読み込む場合には、以下のファイルが必要です。\r\n" + String.Join(",\n\r", projFileNotFound.ToArray()));
            }
            return true;
        }

        /// <summary>
        /// Fills the caller's per-channel buffers in channel order and stops at the first failure,
        /// leaving later buffers unfilled.
        /// </summary>
        private bool getImage(IntPtr[] data, int interleave){
            for (int i = 0; i < Channel; i++){
                if (!loadHandler[i].GetImage(data[i], interleave)) return false;
            }
            return true;
        }

        /// <summary>
        /// The buffer must hold at least xsize * ysize * DataTypeSize bytes.
        /// </summary>
        private bool getPartialImage(int ch, IntPtr data, int xstart, int ystart, int xsize, int ysize){
            if (!loadHandler[ch].GetPartialImage(data, xstart, ystart, xsize, ysize)) return false;
            return true;
        }

        /// <summary>
        /// Writes the region from (x_start, y_start) up to but not including (x_end, y_end) to
        /// tmpFileName. Map info and marks are shifted by the start offset. The output size is
        /// fixed from the requested bounds before any clamping.
        /// </summary>
        public bool Trim(string tmpFileName, int x_start, int y_start, int x_end, int y_end){
            int i, j;

            int w = x_end - x_start;
            int h = y_end - y_start;
            saveHandler = new FileSaveHandler(DataType, Channel, w, h, Palette,
                new InfoFile(FileInfo, "[切り出し]"), Enhance, (MapInfo == null) ? null : new InfoMap(MapInfo, x_start, y_start, 0, 0, false),
                new InfoMark(Marks, x_start, y_start), null, tmpFileName);

            // A FileSaveHandler that failed in its constructor reports it through IsDisposed.
            if(saveHandler.IsDisposed) return false;

            // Clamping happens only for a region starting at 0. With Width 800 and x range 0 to
            // 1000, the file is 1000 wide but only 800 columns are copied.
            if (x_start == 0 && w > Width) w = Width;
            if (y_start == 0 && h > Height) h = Height;

            // すでにch1, ch2, ch3の順に配置されている
            if (!Interleaved){
                for (i = 0; i < Channel; i++){
                    if (!saveHandler.WriteImage(i, 0, 0, w, h, new IntPtr(data[i].ToInt64() + ((y_start * Width + x_start) * DataTypeSize)), Width)){
                        saveHandler.Dispose();
                        return false;
                    }
                }

            // ブロックごとに読み込んで出力
            } else {
                // Otherwise the rows are read from the file in blocks through getPartialImage and
                // written at the matching output row j.
                int hh;
                IntPtr cache;
                for (i = 0; i < Channel; i++){
                    // With h = 1000 and processBlockNumber = 4, hh is 251, giving blocks of 251,
                    // 251, 251 and a final 247 rows once the next line shrinks it.
                    hh = h / processBlockNumber + 1;
                    cache = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(w * hh * DataTypeSize);
                    for (j = 0; j < h;  ){
                        if (hh + j > h){ hh = h - j; }
                        if (!getPartialImage(i, cache, x_start, y_start + j, w, hh) || !saveHandler.WriteImage(i, 0, j, w, hh, cache, 0)){
                            saveHandler.Dispose();
                            return false;
                        }
                        j += hh;
                    }
                    // The block buffer is allocated and freed once per channel.
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(cache);
                }
            }
            // The output file is complete only after CloseAndDispose; the early returns above
            // dispose the writer without this step.
            saveHandler.CloseAndDispose();

            return true;
        }

        // 画像を結合する
        // 戻り値が 正 → 成功、0 → エラー、負 → 一部が欠損していました（破損的だが一応は成功していする）
        public static int CatenateImage(string outputFileName, string baseDirectoryName, string baseSafeFileName, int index, int len, 
            int start, int end, bool vertical, bool autoHemi = false, Image firstImageAlt = null, bool isPreProcess = false){

            // File names are formed as directory + prefix before index + i zero-padded to len
            // digits + the text after index + len. For example "tile_012.tif" with index 5, len 3
            // and i = 7 gives "tile_007.tif".
            string inputFileName = baseDirectoryName + baseSafeFileName.Substring(0, index);
            string foot = baseSafeFileName.Substring(index + len);
            string format = "{0:D" + len + "}";

            string fileName;

            bool horizontal = !vertical;
            Image image;
            DataType dataType = 0;
            int width = 0, height = 0, channel = 0;
            FileSaveHandler fileSaver = null;

            // fileErrorCount goes up for every position, including successful ones, so it is the
            // slot where the next tile goes; missingFileCount counts only failures.
            int fileErrorCount = 0;
            int missingFileCount = 0;

            int numberOfFiles, sign;
            // 逆方向の場合
            if (end - start > 0){
                // Start 5 and end 2 give 4 files counted down with sign -1. Start equal to end
                // falls into the else branch and gives 1 file.
                numberOfFiles = end - start + 1;
                sign = +1;
            } else{
                numberOfFiles = start - end + 1;
                sign = -1;
            }

            for (int i = start; sign > 0 ? i <= end : i >= end; i += sign){

                // With autoHemi, a negative number after a prefix ending in 'N' or 'E' switches
                // that letter to 'S' or 'W' and uses the absolute value. For example, prefix
                // ending "N", i = -3 and len 3 give "...S003".
                if (autoHemi && i < 0 && (inputFileName[inputFileName.Length - 1] == 'N' || inputFileName[inputFileName.Length - 1] == 'E')) {
                    fileName = inputFileName.Substring(0, inputFileName.Length - 1) + (inputFileName[inputFileName.Length - 1] == 'N' ? 'S' : 'W') + String.Format(format, -i) + foot;
                } else {
                    fileName = inputFileName + String.Format(format, i) + foot;
                }

                image = new Image();
                if (!image.Load(fileName, false, 0, ChannelLoadHandler.Engine.Unknown)){
                    image.Dispose();
                    // Only a failure at the first position is fatal, because that tile defines the
                    // output. It is replaced by a copy of firstImageAlt when one is given and
                    // autoHemi is on. A missing later tile just leaves its slot unwritten.
                    if (fileErrorCount == 0){
                        if (firstImageAlt != null && autoHemi != false){
                            image = new Image(firstImageAlt);
                        } else {
                            MessageBox.Show("結合する最初のファイルが開けないため、結合処理を開始できませんでした。(エラーP07)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return 0;
                        }
                    } else {
                        fileErrorCount++;
                        missingFileCount++;
                        continue;
                    }
                }

                // The first tile fixes type, size and channel count, and the output is
                // numberOfFiles tiles long in the join direction. Four vertical 3600 x 3600 tiles
                // give a 3600 x 14400 output.
                if (fileErrorCount == 0){
                    // Tiles must be fully in memory, because image.data[ch] is written whole.
                    if (image.Interleaved){
                        MessageBox.Show("画像サイズが大きいため結合処理ができませんでした。(エラーP08)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        image.Dispose();
                        return 0;
                    }

                    dataType = image.DataType;
                    width = image.Width;
                    height = image.Height;
                    channel = image.Channel;
                    fileSaver = new FileSaveHandler(dataType, channel, 
                        horizontal ? width * numberOfFiles : width, vertical ? height * numberOfFiles : height, 
                        image.Palette, new InfoFile(image.FileInfo, isPreProcess ? "" : "[結合]"), image.Enhance, image.MapInfo, image.Marks, null, outputFileName);
                    if (fileSaver.IsDisposed == true){
                        image.Dispose();
                        return 0;
                    }

                } else if (dataType != image.DataType || width != image.Width || height != image.Height || channel != image.Channel){
                    if(fileSaver != null) fileSaver.Dispose();
                    image.Dispose();
                    MessageBox.Show("画像のサイズ、チャンネル数、またはデータ型が異なる画像が含まれているため結合処理ができませんでした。(エラーP09)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }

                for (int ch = 0; ch < channel; ch++){
                    // Tile k goes at x = k * width when joining horizontally, or at y = k * height
                    // when joining vertically.
                    if (fileSaver.WriteImage(ch, horizontal ? width * fileErrorCount : 0, vertical ? height * fileErrorCount : 0, width, height, image.data[ch], 0) == false){
                        if(fileSaver != null) fileSaver.Dispose();
                        image.Dispose();
                        return 0;
                    }
                }

                image.Dispose();
                fileErrorCount++;
            }
            // fileSaver is set here, because the first position either created it or returned.
            fileSaver.CloseAndDispose();

            if (missingFileCount > 0){
                if (!isPreProcess){
                    MessageBox.Show("結合すべき画像のうち" + missingFileCount + "つが開けませんでした。" +
                        "開けなかった部分は空白にして結合されています。\r\n全ての画像ファイルを揃えてからやり直すことをおすすめします。");
                }
                // A negative result reports how many tiles were missing while still counting as
                // done.
                return -missingFileCount;
            }
            return 1;
        }

        /// <summary>
        /// Joins a grid of tiles whose names carry a vertical number and a horizontal number. A
        /// single row or column goes straight to CatenateImage; otherwise each column is joined
        /// vertically and the columns are then joined left to right. Returns false if any join
        /// returns 0.
        /// </summary>
        public static bool CatenateImageTwoDimensional(string outputFileName, string baseDirectoryName, string baseSafeFileName, int vIndex, int vLen, int vStart, int vEnd, int hIndex, int hLen, int hStart, int hEnd, bool autoHemi = false, Image initAlt = null){

            MessageBox.Show("この処理では多数のファイルを結合した画像を作成します。非常に大きなファイルになる場合がありますのでご注意ください。");

            // 縦一列である場合（横の始点終点が等しく縦に複数のファイルが存在する）
            if (hStart == hEnd){
                // For a single column, the horizontal number is fixed at hStart, for example "139"
                // with hLen 3, and only the vertical number varies.
                if (hLen != 0) baseSafeFileName = baseSafeFileName.Substring(0, hIndex) + String.Format("{0:D" + hLen + "}", hStart) + baseSafeFileName.Substring(hIndex + hLen);
                return (CatenateImage(outputFileName, baseDirectoryName, baseSafeFileName, vIndex, vLen, vStart, vEnd, true, autoHemi, initAlt) != 0);
            }
            // 横一列である場合（縦の始点終点が等しく横に複数のファイルが存在する）
            if (vStart == vEnd){
                if (vLen != 0) baseSafeFileName = baseSafeFileName.Substring(0, vIndex) + String.Format("{0:D" + vLen + "}", vStart) + baseSafeFileName.Substring(vIndex + vLen);
                return (CatenateImage(outputFileName, baseDirectoryName, baseSafeFileName, hIndex, hLen, hStart, hEnd, false, autoHemi, initAlt) != 0);
            }
            // 二次元である場合
            string foot = baseSafeFileName.Substring(hIndex + hLen);
            string format = "{0:D" + hLen + "}";
            int numberOfVFiles = 0;
            int numberOfHFiles, sign;
            // 逆方向の場合
            if (hEnd - hStart > 0){
                numberOfHFiles = hEnd - hStart + 1;
                sign = +1;
            } else{
                numberOfHFiles = hStart - hEnd + 1;
                sign = -1;
            }

            string fileName;
            // Column k is written to this base name plus k as four digits (base0000, base0001,
            // ...). The final horizontal join finds them again with index equal to the base name's
            // length and len 4.
            string tmpBaseFileName = TemporaryFile.GetNewTemporaryFileName();

            string tmpFile = null;

            int r;
            int missingFileCount = 0;


            // complete turns false when a column join or the final horizontal join returns 0.
            bool complete = true;
            for (int i = hStart; sign > 0 ? i <= hEnd : i >= hEnd; i += sign){

                fileName = baseSafeFileName.Substring(0, hIndex) + String.Format(format, i) + foot;
                tmpFile = tmpBaseFileName + numberOfVFiles.ToString("0000");
                // isPreProcess suppresses the per-column missing-tile message and the "[結合]"
                // label. The total is reported once at the end, and initAlt stands in for any
                // column whose first tile is missing.
                r = CatenateImage(tmpFile, baseDirectoryName, fileName, vIndex, vLen, vStart, vEnd, true, autoHemi, initAlt, true);

                if (r == 0) {
                    complete = false;
                    break;
                }
                // A negative r is a missing-tile count, added to the running total.
                if (r < 0) missingFileCount -= r;

                numberOfVFiles++;
            }

            // 横に結合する
            if (complete == true && CatenateImage(outputFileName, Numeric.GetDirectoryName(tmpBaseFileName), Numeric.GetSafeFileName(tmpBaseFileName) + "0000", 
                Numeric.GetSafeFileName(tmpBaseFileName).Length, 4, 0, numberOfHFiles - 1, false) == 0) complete = false;

            // Deletion runs over every expected column name even after an early break; File.Delete
            // does not throw for a file that does not exist, and other errors are ignored.
            for (int i = 0; i < numberOfHFiles; i++){
                tmpFile = tmpBaseFileName + i.ToString("0000");
                try{
                    File.Delete(tmpFile);
                } catch{
                }
            }

            if (missingFileCount > 0){
                MessageBox.Show("指定された範囲の画像のうち" + missingFileCount + "つが開けませんでした。" +
                    "開けなかった部分は空白にして結合されています。\r\n全ての画像ファイルを揃えてからやり直すことをおすすめします。" +
                    "海の領域の地形データなど、もともとデータがない場合には問題ありません。");
            }

            return complete;
        }

        public static bool AutoCatenateImage(string outputFileName, string baseDirectoryName, int productType, InfoMap mapInfo, int width, int height){
            
            double top, left, bottom, right;
            // The bounds of the requested area are rounded out to whole degrees. Top 36.4, left
            // 139.2, bottom 35.1 and right 140.6 give i1 = 36, j1 = 139, i2 = 35 and j2 = 140.
            mapInfo.GetBoundingLatLon(0, 0, width, height, out top, out left, out bottom, out right);

            int i1 = (int)Math.Floor(top), j1 = (int)Math.Floor(left), i2 = (int)Math.Ceiling(bottom) - 1, j2 = (int)Math.Ceiling(right) - 1;
            string tmpFile =  TemporaryFile.GetNewTemporaryFileName();

            Image dest;
            bool result;

            if(productType == 0 || productType == 1){
                // GSIのDEM（標高）タイル
                dest = new Image(1, 3600, 3600, DataType.GDT_Int16, autoCatProjection1,
                    360.0 / 3600 / 360, -360.0 / 3600 / 360, j1, i2 + 1);
                // Vertical numbers (i2 to i1) sit at name index 1 with 3 digits, and horizontal
                // numbers (j1 to j2) at index 5 with 3 digits; autoHemi handles negative values.
                result = CatenateImageTwoDimensional(tmpFile, baseDirectoryName, autoCatBaseFilenameList[productType], 1, 3, i2, i1, 5, 3, j1, j2, true, dest);

            } else if(productType == 2 || productType == 3){

                // ALOSのPALSAR DEMタイル
                dest = new Image(1, 3000, 3600, DataType.GDT_Byte, autoCatProjection1,
                    1.0 / 3000, -1.0 / 3600, j1, i2 + 1);
                // This product's names carry 2 vertical digits at index 4 and 3 horizontal digits
                // at index 7.
                result = CatenateImageTwoDimensional(tmpFile, baseDirectoryName, autoCatBaseFilenameList[productType], 4, 2, i2, i1, 7, 3, j1, j2, true, dest);
            } else {
                return false;
            }        

            // The mosaic is resampled onto the caller's map grid with interpolation 0, which maps
            // to nearest neighbour, and without the load-and-convert step.
            if (result) result = Reproject(tmpFile, outputFileName, mapInfo, width, height, 0, false);
            TemporaryFile.RemoveIfTmpFile(tmpFile);
            return result;
        }


        /// <summary>
        /// Reprojects this image onto targetImage's grid and writes outputFileName. With
        /// coregistration, the result is then matched to targetImage by coregister, resampling
        /// through a temporary file only when the grids differ. Without it, a matching grid is
        /// simply saved.
        /// </summary>
        public bool ReprojectAndCoregister(string outputFileName, Image targetImage, int interpolation, bool coregistration = false, int channel = 0, int targetChannel = 0, bool fineTuning = true){

            // 位置合わせを行う場合
            if (coregistration){
                // When the map info and size already match, coregistration runs on this image
                // directly, with no resampling.
                if (SameMapInfoAndSize(targetImage, false)) {
                    return coregister(outputFileName, targetImage, channel, targetChannel);
                }

                // The resampled copy is loaded into a separate Image so that coregister runs on
                // data already on the target grid.
                string tmpFile = TemporaryFile.GetNewTemporaryFileName();
                if (!Reproject(tmpFile, targetImage.MapInfo, targetImage.Width, targetImage.Height, interpolation)) return false;
                Image refImage = new Image();
                if (!refImage.Load(tmpFile, true)){ refImage.Dispose(); return false; }
                bool result = refImage.coregister(outputFileName, targetImage, channel, targetChannel);
                refImage.Dispose();
                return result;
            }

            // 座標（地図または経緯度）と大きさがあっている場合
            if (SameMapInfoAndSize(targetImage, false)){
                // Same grid and size, so the image is saved unchanged without resampling.
                return SaveImage(outputFileName, 0, false);
            }

            // 再投影を行う
            return Reproject(outputFileName, targetImage.MapInfo, targetImage.Width, targetImage.Height, interpolation);
        }

        /// <summary>
        /// Creates a GeoTIFF of the given size on targetMapInfo's grid and resamples every band
        /// into it. The band count and type come from the source, with the type taken from band 1.
        /// </summary>
        public bool Reproject(string outputFileName, InfoMap targetMapInfo, int width, int height, int interpolation){

            string sourceFile;
            // GDAL can read the original file only when it is a single GDAL file and nothing has
            // been edited; otherwise the current data is first saved to a temporary file.
            if (!this.IsSingleGdalFile || Changed){
                sourceFile = TemporaryFile.GetNewTemporaryFileName();
                this.SaveImage(sourceFile, 0, false);
            } else {
                sourceFile = CurrentFile[0];
            }

            Dataset inputDS = Gdal.Open(sourceFile, Access.GA_ReadOnly);
            Dataset outputDS = Gdal.GetDriverByName("GTiff").Create(outputFileName, width, height, inputDS.RasterCount, inputDS.GetRasterBand(1).DataType, null);
            outputDS.SetGeoTransform(targetMapInfo.GeoTransform);
            outputDS.SetProjection(targetMapInfo.Projection);

            // interpolation 0 is nearest neighbour, 1 bilinear and 2 cubic; any other value gives
            // cubic spline.
            Gdal.ReprojectImage(inputDS, outputDS, inputDS.GetProjection(), targetMapInfo.Projection,
                interpolation == 2 ? ResampleAlg.GRA_Cubic : (interpolation == 1 ? ResampleAlg.GRA_Bilinear : (interpolation == 0 ? ResampleAlg.GRA_NearestNeighbour : ResampleAlg.GRA_CubicSpline)),
                0, 1, null, null, null);

            FileSaveHandler.CopyMetaData(inputDS, outputDS);
            outputDS.FlushCache();
            inputDS.Dispose();
            outputDS.Dispose();
            // This call runs for both branches, so when sourceFile is CurrentFile[0] it must leave
            // the user's file in place.
            TemporaryFile.RemoveIfTmpFile(sourceFile);

            return true;
        }

        /// <summary>
        /// Same resampling as the instance version, but from a file on disk. With gdalConvert, a
        /// file that the loader opens with a non-GDAL engine is first saved to a temporary file
        /// that GDAL can read.
        /// </summary>
        public static bool Reproject(string inputFilename, string outputFilename, InfoMap targetMapInfo, int width, int height, int interpolation, bool gdalConvert = true){
            // ファイルのコンバートを行う
            if (gdalConvert){
                Image inputImage = new Image();
                if (!inputImage.Load(inputFilename)){
                    inputImage.Dispose();
                    MessageBox.Show(inputFilename + "\r\n" + "このファイルを開けません。ファイルが見つからないか、対応していないファイル形式です。(エラーP02)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Only the first channel's engine is checked to decide whether a conversion is
                // needed.
                if (!inputImage.loadHandler[0].EngineIsGdal){
                    string tmpFile = TemporaryFile.GetNewTemporaryFileName();
                    inputImage.SaveImage(tmpFile);
                    inputImage.Dispose();
                    TemporaryFile.RemoveIfTmpFile(inputFilename); // もし一時ファイル予定であれば削除する
                    inputFilename = tmpFile;
                } else {
                    inputImage.Dispose();
                }
            }

            Dataset inputDS;
            // An open failure is reported and gives false; later GDAL calls are not wrapped.
            try{
                inputDS = Gdal.Open(inputFilename, Access.GA_ReadOnly);
            } catch {
                MessageBox.Show(inputFilename + "\r\n" + "このファイルを開けません。ファイルが見つからないか、対応していないファイル形式です。(エラーP03)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // The output takes its band count from the input and its data type from band 1.
            Dataset outputDS = Gdal.GetDriverByName("GTiff").Create(outputFilename, width, height, inputDS.RasterCount, inputDS.GetRasterBand(1).DataType, null);
            outputDS.SetGeoTransform(targetMapInfo.GeoTransform);
            outputDS.SetProjection(targetMapInfo.Projection);

            Gdal.ReprojectImage(inputDS, outputDS, inputDS.GetProjection(), targetMapInfo.Projection,
                interpolation == 2 ? ResampleAlg.GRA_Cubic : (interpolation == 1 ? ResampleAlg.GRA_Bilinear : (interpolation == 0 ? ResampleAlg.GRA_NearestNeighbour : ResampleAlg.GRA_CubicSpline)),
                0, 1, null, null, null);

            FileSaveHandler.CopyMetaData(inputDS, outputDS);
            outputDS.FlushCache();
            inputDS.Dispose();
            outputDS.Dispose();

            return true;
        }
    }
}
