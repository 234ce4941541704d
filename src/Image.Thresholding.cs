/*
 * Runs pixel-level processing on the image's raw channel buffers. It provides local-window texture
 * and sharpening filters, threshold sweeps that turn channel 0 into binary masks, smooth them with
 * 3x3 morphology and score them against truth images into CSV rows, exports to KML, VRML and a
 * false-colour RGB file, and a plotter that marks catalog points into channel 0. Raster access
 * goes through unmanaged pointers into data[] or caller-supplied IntPtr buffers, laid out
 * row-major with width*height samples per channel, and the element type is chosen by DataType. The
 * threshold sweeps return at once for interleaved images, while OutputVrml reads interleaved data
 * in strips through getPartialImage. Each threshold step creates and disposes its own temporary
 * Images, so only the CSV file and, in auto-search, the best score and its threshold carry over
 * between steps.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Eisei
{
    public partial class Image
    {
        /// <summary>
        /// For each channel, slides a windowSize x windowSize window over src and writes one
        /// texture value to the centre pixel in tgt. The value is the window's standard deviation
        /// when stdmode is set; otherwise it is the ratio std/avr, scaled by 64 for byte data and
        /// 16384 for UInt16 data. Border strips div pixels wide are set to 0. Only GDT_Byte and
        /// GDT_UInt16 are handled: for any other type tgt is left untouched, and the method returns
        /// true in every case.
        /// </summary>
        private unsafe bool filter_texture(IntPtr[] src, IntPtr[] tgt, int width, int height, int windowSize, bool weighted = false, bool stdmode = false)
        {
            // The window spans offsets -div..+div, so windowSize must be odd for the (2*div+1)^2
            // samples gathered below to equal windowTotal. For example, 5 gives div 2 and 25
            // samples.
            var div = windowSize/2;
            var windowTotal = windowSize*windowSize;
            
            // calc weight matrix (ガウス分布)
            var weight = new float[windowTotal];
            // The weights are filled only in weighted mode; otherwise the array is never read.
            if (weighted) Numeric.CalcGaussianWeight(weight, windowSize, 2.0F);
            
            float avr, std, index;
            // tgt buffers are read with the same element type as src, so each must hold
            // width*height samples of that type per channel.
            if (DataType == OSGeo.GDAL.DataType.GDT_Byte)
            {
                // One pixs buffer is reused for every window; each pixel's gather overwrites all
                // windowTotal entries before the statistics are taken.
                var pixs = new float[windowTotal];

                for (int b = 0; b < Channel; b++)
                {
                    var src_byte = (byte*)src[b];
                    var tgt_byte = (byte*)tgt[b];

                    // 処理が行われない周辺部分に0を代入
                    for (int wy = 0; wy < div; wy++)
                        for (int wx = 0; wx < width; wx++)
                            tgt_byte[width*wy + wx] = 0;

                    // Only rows whose full window fits inside the image are filtered, so the
                    // gather never reads above row 0 or below row height-1.
                    for (int wy = div; wy < height - div; wy++)
                    {
                        var img_idx = width*wy;
                        // Left margin of an interior row: the div columns whose window would cross
                        // the left edge.
                        for (int wx = 0; wx < div; wx++) tgt_byte[img_idx + wx] = 0;

                        for (int wx = div; wx < width - div; wx++)
                        {
                            int windowIndex = 0;
                            // Gathers the window row by row, top-left first, into pixs.
                            for (int swy = wy - div; swy <= wy + div; swy++)
                            {
                                var sidx = width*swy;
                                for (int swx = wx - div; swx <= wx + div; swx++)
                                {
                                    pixs[windowIndex] = src_byte[swx + sidx];
                                    windowIndex++;
                                }
                            }

                            if (weighted) // Gaussian weighted
                            {
                                Numeric.AvrStdWeighted(pixs, weight, windowTotal, out avr, out std);
                                // Example: avr 100 and std 10 give 10/100*64 = 6.4, which is
                                // stored as 6.
                                if (stdmode) index = std;
                                else index = std/avr*64;
                                // Clamped to 0..255 before the cast, so large ratios saturate at
                                // 255 instead of wrapping around.
                                tgt_byte[width*wy + wx] = (byte)(index > 255 ? 255 : index < 0 ? 0 : index);
                            }
                            else // simple average
                            {
                                Numeric.AvrStd(pixs, windowTotal, out avr, out std);
                                if (stdmode) index = std;
                                else index = std/avr*64;
                                tgt_byte[width*wy + wx] = (byte)(index > 255 ? 255 : index < 0 ? 0 : index);
                            }
                        }

                        // Right margin, mirroring the left one.
                        for (int wx = width - div; wx < width; wx++) tgt_byte[img_idx + wx] = 0;
                    }

                    // 画像の下の方を黒の領域にする
                    for (int wy = height - div; wy < height; wy++)
                        for (int wx = 0; wx < width; wx++)
                            tgt_byte[width*wy + wx] = 0;
                }
            }
            else if (DataType == OSGeo.GDAL.DataType.GDT_UInt16)
            {
                // The UInt16 branch follows the same flow as the byte branch, with 16-bit pointers
                // and a larger scale.
                var pixs = new float[windowTotal];

                for (var b = 0; b < Channel; b++)
                {
                    var src_word = (UInt16*)src[b];
                    var tgt_word = (UInt16*)tgt[b];

                    // 処理が行われない周辺部分に0を代入
                    for (var wy = 0; wy < div; wy++)
                        for (var wx = 0; wx < width; wx++)
                            tgt_word[width*wy + wx] = 0;

                    for (var wy = div; wy < height - div; wy++)
                    {
                        var img_idx = width*wy;
                        for (var wx = 0; wx < div; wx++) tgt_word[img_idx + wx] = 0;

                        for (var wx = div; wx < width - div; wx++)
                        {
                            var windowIndex = 0;
                            for (var swy = wy - div; swy <= wy + div; swy++)
                            {
                                var sidx = width*swy;
                                for (var swx = wx - div; swx <= wx + div; swx++)
                                {
                                    pixs[windowIndex] = src_word[swx + sidx];
                                    windowIndex++;
                                }
                            }

                            if (weighted) // Gaussian weighted
                            {
                                Numeric.AvrStdWeighted(pixs, weight, windowTotal, out avr, out std);
                                if (stdmode) index = std;
                                else index = std/avr*16384;
                            }
                            else // simple average
                            {
                                Numeric.AvrStd(pixs, windowTotal, out avr, out std);
                                if (stdmode) index = std;
                                else index = std/avr*16384;
                            }

                            // Only the upper bound of 65535 is clamped here, unlike the byte
                            // branch, which clamps both ends.
                            tgt_word[width*wy + wx] = (UInt16)(index > 65535 ? 65535 : index);
                        }

                        for (var wx = width - div; wx < width; wx++) tgt_word[img_idx + wx] = 0;
                    }

                    // 画像の下の方を黒の領域にする
                    for (var wy = height - div; wy < height; wy++)
                        for (var wx = 0; wx < width; wx++)
                            tgt_word[width*wy + wx] = 0;
                }
            }
            return true;
        }

        /// <summary>
        /// Handles UInt16 data only. For each interior pixel it takes a Gaussian-weighted mean of
        /// the window (weight parameter 1.0F) and writes 1.1*(65535 - avr), clamped to 0..65535.
        /// The result is an inverted, slightly stretched local mean. Pixels within div of any edge
        /// copy src unchanged. Other data types leave tgt untouched, and the method always returns
        /// true.
        /// </summary>
        private unsafe bool filter_sharp(IntPtr[] src, IntPtr[] tgt, int width, int height, int windowSize)
        {
            var div = windowSize/2;
            var windowTotal = windowSize*windowSize;

            // calc weight matrix
            var weight = new float[windowTotal];
            // Unlike filter_texture, the weights are always computed here because the mean is
            // always weighted.
            Numeric.CalcGaussianWeight(weight, windowSize, 1.0F);

            if (DataType == OSGeo.GDAL.DataType.GDT_UInt16)
            {
                var pixs = new float[windowTotal];
                float avr;
                float std;
                float index;

                for (int b = 0; b < Channel; b++)
                {
                    var src_word = (UInt16*)src[b];
                    var tgt_word = (UInt16*)tgt[b];

                    // Borders copy the source value instead of being set to zero, so the
                    // unfiltered frame keeps its original values.
                    for (int wy = 0; wy < div; wy++)
                        for (int wx = 0; wx < width; wx++)
                            tgt_word[width*wy + wx] = src_word[width*wy + wx];

                    for (int wy = div; wy < height - div; wy++)
                    {
                        int img_idx = width*wy;
                        for (int wx = 0; wx < div; wx++)
                            tgt_word[img_idx + wx] = src_word[img_idx + wx];

                        for (int wx = div; wx < width - div; wx++)
                        {
                            int windowIndex = 0;
                            for (int swy = wy - div; swy <= wy + div; swy++)
                            {
                                int sidx = width*swy;
                                for (int swx = wx - div; swx <= wx + div; swx++)
                                {
                                    pixs[windowIndex] = src_word[swx + sidx];
                                    windowIndex++;
                                }
                            }

                            Numeric.AvrStdWeighted(pixs, weight, windowTotal, out avr, out std);
                            index = avr - std;
                            // Example: avr 30000 gives 1.1*35535 = 39088.5, stored as 39088. Any
                            // avr below about 5958 gives more than 65535, and is clamped to 65535.
                            index = 65535*(11/10F) - avr*(11/10F);
                            tgt_word[width*wy + wx] = (UInt16)(index > 65535 ? 65535 : index < 0 ? 0 : index); // rev 2014.01.20
                        }

                        for (int wx = width - div; wx < width; wx++)
                            tgt_word[img_idx + wx] = src_word[img_idx + wx];
                    }

                    // 画像の下の方は元の値をそのまま使う
                    for (int wy = height - div; wy < height; wy++)
                        for (int wx = 0; wx < width; wx++)
                            tgt_word[width*wy + wx] = src_word[width*wy + wx];
                }
            }
            return true;
        }
        
        #region 他の形式の画像へのエクスポート
        // ファイルにKML画像を出力する
        // 入力はファイルパス, "True"
        public bool OutputKml(string targetFile)
        {
            // Saves the image to a temporary file with SaveImage. Only if that succeeds is the
            // file passed to ExportKml.MakeKml, together with the file description. The result is
            // false if either step fails.
            var tmpFile = TemporaryFile.GetNewTemporaryFileName();
            var returnValue = false;

            // KMLにはJPEGよりPNGの方がデータ量が小さくて済むことが多いのでPNGで出力する
            if (SaveImage(tmpFile, 0, true)) returnValue = ExportKml.MakeKml(targetFile, tmpFile, FileInfo.FileDescription, null, true, true, 1);
            
            // The temporary file is removed on both the success and the failure return paths.
            TemporaryFile.RemoveIfTmpFile(tmpFile);
            return returnValue;
        }

        /// <summary>
        /// Writes channel 0 as physical quantities into a VRML document sized Width x Height, using
        /// SpacingX as the grid spacing. Non-interleaved data is converted from the whole buffer in
        /// one call. Interleaved data is loaded and converted in horizontal strips through a
        /// temporary unmanaged buffer. Returns true.
        /// </summary>
        public bool OutputVrml(string targetFile, string sourceImageFile, bool forPdfConvert)
        {
            var vrml = new ExportVrml(targetFile);
            vrml.StartDocument(Width, Height, MapInfo.SpacingX, 2, forPdfConvert);

            const int ch = 0;
            if (!Interleaved) pixelToText_core(vrml, "\n,", data[ch], ch, (int)ImageSize);
            else
            {
                // Strip height is Height divided into processBlockNumber parts and rounded up. For
                // example, Height 1000 with 3 blocks gives 334 rows, and the strips then hold 334,
                // 334 and 332 rows.
                int colPixsNumber = (int)Math.Ceiling(Height/(double)processBlockNumber);
                // The buffer is sized for one full-width strip of the largest height, so it is
                // reused for every strip.
                var indexR = Marshal.AllocCoTaskMem(Width*colPixsNumber*DataTypeSize);

                for (int y = 0; y < Height; y += colPixsNumber)
                {
                    // The last strip is shortened so the read never goes past the final row.
                    int readsize = (y + colPixsNumber) > Height ? Height - y : colPixsNumber;
                    getPartialImage(ch, indexR, 0, y, Width, readsize); // 各outputBlock単位でメモリにロードして処理する
                    pixelToText_core(vrml, "\n,", indexR, ch, Width*readsize);
                }

                Marshal.FreeCoTaskMem(indexR);
            }

            // The document is closed only after every strip has been written.
            vrml.EndDocument(sourceImageFile);
            return true;
        }

        // 画素値を物理量に変換し、Vrmlフォーマットで出力する
        private void pixelToText_core(ExportVrml vrml, string splitText, IntPtr srcCh, int ch, int sourceImageSize)
        {
            // Converts sourceImageSize samples from srcCh to physical values with
            // FileInfo.GetPhysicalQuantFromDN for channel ch, and streams them to vrml. The first
            // value is written bare and every later value is prefixed with splitText, so
            // separators appear only between values. Byte and UInt16 data are read as their own
            // types, and every other DataType is read as Int16. The first sample is read
            // unconditionally, so sourceImageSize must be at least 1.
            float val;

            if (DataType == OSGeo.GDAL.DataType.GDT_Byte)
            {
                unsafe
                {
                    var ptr = (byte*)srcCh;

                    val = FileInfo.GetPhysicalQuantFromDN(ch, *ptr, true);
                    // InvariantCulture keeps '.' as the decimal separator on any system locale, so
                    // a number can never contain a comma that would clash with the ',' in
                    // splitText.
                    vrml.OutputStrings(val.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    for (int ptrI = 1; ptrI < sourceImageSize; ptrI++)
                    {
                        val = FileInfo.GetPhysicalQuantFromDN(ch, ptr[ptrI], true);
                        vrml.OutputStrings(splitText + val.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
            else if (DataType == OSGeo.GDAL.DataType.GDT_UInt16)
            {
                unsafe
                {
                    var ptr = (ushort*)srcCh;

                    val = FileInfo.GetPhysicalQuantFromDN(ch, *ptr, true);
                    vrml.OutputStrings(val.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    for (int ptrI = 1; ptrI < sourceImageSize; ptrI++)
                    {
                        val = FileInfo.GetPhysicalQuantFromDN(ch, ptr[ptrI], true);
                        vrml.OutputStrings(splitText + val.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
            else
            {
                unsafe
                {
                    var ptr = (Int16*)srcCh;

                    val = FileInfo.GetPhysicalQuantFromDN(ch, *ptr, true);
                    vrml.OutputStrings(val.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    for (int ptrI = 1; ptrI < sourceImageSize; ptrI++)
                    {
                        val = FileInfo.GetPhysicalQuantFromDN(ch, ptr[ptrI], true);
                        vrml.OutputStrings(splitText + val.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>
        /// For each th from thMin to thMax in steps of thIncr, builds a byte mask from channel 0
        /// (Int16 is expected) combined with ad1 and ad2. It then smooths the mask, compares it
        /// with waterTruth and noWaterTruth, appends one CSV row, and saves the mask as a TIFF. All
        /// images must share this image's dimensions. thIncr must be positive for the loop to end.
        /// </summary>
        public unsafe bool ThresholdingAndSmoothingWithAdditionalData(Image ad1, Image ad2, Image waterTruth, Image noWaterTruth, int param1, int param2,
            int thMin, int thMax, int thIncr, int filter)
        {
            // Interleaved images are skipped, and true is still returned.
            if (Interleaved) return true;

            // Names every output from the first current file plus param1 and param2. For example,
            // "a" with 30 and 5 gives "a_30_5.csv" and "a_30_5_<th>.tif".
            var baseName = CurrentFile[0] + "_" + param1 + "_" + param2;
            var csvFile = baseName + ".csv";
            // The header is written with append false, so each call starts a fresh CSV; later rows
            // are appended.
            Numeric.OutputCsv(csvFile, new[] { "param1", "param2", "th", "0", "1", "2", "3", "0", "1", "2", "3", "PAW", "PANW", "UAW", "UANW", "OvAcc", "Kappa" }, false);
            // Pixel area is SpacingX*SpacingY divided by 1,000,000. For example, a 10 x 10 spacing
            // gives 0.0001.
            var pixResolution = (float)(MapInfo.SpacingX*MapInfo.SpacingY/1000000);

            for (var th = thMin; th <= thMax; th += thIncr)
            {
                //■■■■ 閾値以下のバイトイメージまたはWORDイメージを用いて閾値判定する
                var threshImage = new Image(1, Width, Height, OSGeo.GDAL.DataType.GDT_Byte, MapInfo);
                var threshImageByte = (byte*)threshImage.data[0];
                unsafe
                {
                    if (DataType == OSGeo.GDAL.DataType.GDT_Int16)
                    {
                        var thObj = (Int16*)data[0];

                        // Pixels with a value at or below param1 start at 1, and pixels above it
                        // start at 0.
                        for (var i = 0; i < ImageSize; i++) threshImageByte[i] = (byte)(thObj[i] > param1 ? 0 : 1);
                    }
                }

                // ■■■■ エコー強度、偏波間相関、偏波間位相差の様に３枚の画像を比較して画像を判定する
                if (DataType == OSGeo.GDAL.DataType.GDT_Int16 && ad1.DataType == OSGeo.GDAL.DataType.GDT_UInt16 &&
                    ad2.DataType == OSGeo.GDAL.DataType.GDT_UInt16)
                {
                    unsafe
                    {
                        var thObj = (Int16*)data[0];
                        var idobj1 = (UInt16*)ad1.data[0];
                        var idobj2 = (UInt16*)ad2.data[0];

                        for (int i = 0; i < ImageSize; i++)
                            threshImageByte[i] += (byte)(thObj[i] > param1 && idobj1[i] < th && idobj2[i] > th ? 1 : 0);
                    }
                }
                // ■■■■ エコー強度、PAW、PANWの様に３枚の画像を比較して画像を判定する
                else if (DataType == OSGeo.GDAL.DataType.GDT_Int16 && ad1.DataType == OSGeo.GDAL.DataType.GDT_Byte &&
                         ad2.DataType == OSGeo.GDAL.DataType.GDT_Byte)
                {
                    unsafe
                    {
                        var thObj = (Int16*)data[0];
                        var idobj1 = (byte*)ad1.data[0];
                        var idobj2 = (byte*)ad2.data[0];

                        for (int i = 0; i < ImageSize; i++)
                            threshImageByte[i] += (byte)(thObj[i] > param1 && idobj1[i] > param2 && idobj2[i] < th ? 1 : 0);
                    }
                }

                //■■■■ スムージング
                var smt = new Image(1, Width, Height, OSGeo.GDAL.DataType.GDT_Byte, MapInfo);
                unsafe
                {
                    var s1idobj = (byte*)threshImage.data[0];
                    var s2idobj = (byte*)smt.data[0];

                    // Dilation takes the 3x3 maximum. For example, a single 1 surrounded by 0s
                    // spreads to all nine pixels of its neighbourhood.
                    for (var j = 1; j < Height - 1; j++)
                    {
                        var index = j*Width;
                        for (var i = 1; i < Width - 1; i++)
                        {
                            var pix2 = 0;
                            for (var jj = j - 1; jj <= j + 1; jj++)
                            {
                                var index2 = jj*Width;
                                for (var ii = i - 1; ii <= i + 1; ii++) if (pix2 < s1idobj[index2 + ii]) pix2 = s1idobj[index2 + ii];
                            }
                            s2idobj[index + i] = (byte)pix2;
                        }
                    }
                    if (filter > 1)
                    {
                        for (var j = 1; j < Height - 1; j++)
                        {
                            var index = j*Width;
                            for (var i = 1; i < Width - 1; i++)
                            {
                                var pix2 = 0;
                                for (var jj = j - 1; jj <= j + 1; jj++)
                                {
                                    var index2 = jj*Width;
                                    for (var ii = i - 1; ii <= i + 1; ii++) if (pix2 < s2idobj[index2 + ii]) pix2 = s2idobj[index2 + ii];
                                }
                                s1idobj[index + i] = (byte)pix2;
                            }
                        }

                        for (var j = 1; j < Height - 1; j++)
                        {
                            var index = j*Width;
                            for (var i = 1; i < Width - 1; i++)
                            {
                                // Erosion takes the 3x3 minimum, so it starts from 255, the
                                // largest byte value.
                                var pix2 = 255;
                                for (var jj = j - 1; jj <= j + 1; jj++)
                                {
                                    var index2 = jj*Width;
                                    for (var ii = i - 1; ii <= i + 1; ii++) if (pix2 > s1idobj[index2 + ii]) pix2 = s1idobj[index2 + ii];
                                }
                                s2idobj[index + i] = (byte)pix2;
                            }
                        }
                    }
                    for (var j = 1; j < Height - 1; j++)
                    {
                        var index = j*Width;
                        for (var i = 1; i < Width - 1; i++)
                        {
                            var pix2 = 255;
                            for (var jj = j - 1; jj <= j + 1; jj++)
                            {
                                var index2 = jj*Width;
                                for (var ii = i - 1; ii <= i + 1; ii++) if (pix2 > s2idobj[index2 + ii]) pix2 = s2idobj[index2 + ii];
                            }
                            s1idobj[index + i] = (byte)pix2;
                        }
                    }
                    for (var j = 1; j < Height - 1; j++)
                    {
                        var index = j*Width;
                        for (var i = 1; i < Width - 1; i++)
                        {
                            var pix2 = 255;
                            for (var jj = j - 1; jj <= j + 1; jj++)
                            {
                                var index2 = jj*Width;
                                for (var ii = i - 1; ii <= i + 1; ii++) if (pix2 > s1idobj[index2 + ii]) pix2 = s1idobj[index2 + ii];
                            }
                            s2idobj[index + i] = (byte)pix2;
                        }
                    }
                    for (var j = 1; j < Height - 1; j++)
                    {
                        var index = j*Width;
                        for (var i = 1; i < Width - 1; i++)
                        {
                            var pix2 = 0;
                            for (var jj = j - 1; jj <= j + 1; jj++)
                            {
                                var index2 = jj*Width;
                                for (var ii = i - 1; ii <= i + 1; ii++) if (pix2 < s2idobj[index2 + ii]) pix2 = s2idobj[index2 + ii];
                            }
                            s1idobj[index + i] = (byte)pix2;
                        }
                    }
                }
                // Only the work buffer is released; threshImage now holds the smoothed mask.
                smt.Dispose();

                // ■■■■ 真値判定
                unsafe
                {
                    var t = (byte*)waterTruth.data[0];
                    var t2 = (byte*)noWaterTruth.data[0];
                    var ary = new int[2, 2];
                    // Only pixels marked in either truth image are counted. The matrix row is 0
                    // where the mask is nonzero, and the column is 0 where waterTruth is exactly
                    // 1. For example, mask 1 with waterTruth 1 counts in ary[0,0], and mask 0 with
                    // only noWaterTruth set counts in ary[1,1].
                    for (var i = 0; i < ImageSize; i++)
                        if (t[i] != 0 | t2[i] != 0)
                        {
                            var fillR = threshImageByte[i] != 0 ? 0 : 1;
                            var dist = t[i] == 1 ? 0 : 1;
                            ary[fillR, dist]++;
                        }
                    float[] outData;
                    // ClassValidation derives outData from the 2x2 counts. The first three entries
                    // are then overwritten with param1, param2 and th scaled by 0.01; for example,
                    // th 250 is recorded as 2.5.
                    Numeric.ClassValidation(ary, 2, out outData, pixResolution, 3);
                    outData[0] = 0.01F*param1;
                    outData[1] = 0.01F*param2;
                    outData[2] = 0.01F*th;
                    Numeric.OutputCsv(csvFile, outData, true);
                    // One TIFF is written per threshold, named from baseName and th.
                    threshImage.SaveImage(baseName + "_" + th + ".tif", 1, false);
                    threshImage.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Sweeps thresholds over channel 0 to build a binary mask. With minusPolarity, values at
        /// or below th become 1; without it, values at or above th become 1. The mask is smoothed
        /// with the same morphology as above and scored against the pixels of truth that equal dn0
        /// or dn1, with one CSV row per threshold. With autoSearch, the best score is tracked and
        /// the range and step are narrowed by ten each round until one final pass reruns and saves
        /// the best threshold.
        /// </summary>
        public unsafe bool ThresholdingAndSmoothing(Image truth, int dn0, int dn1, int thMin, int thMax, int thIntv, bool minusPolarity, int filter, bool autoSearch = false)
        {
            if (Interleaved) return true;

            var csvFile = CurrentFile[0] + ".csv";
            var headerString = new[] { "th", "0", "1", "2", "3", "0", "1", "2", "3", "PA safe", "PA dis", "UA safe", "UA dis", "OvAcc", "Kappa" };
            Numeric.OutputCsv(csvFile, headerString, false);
            // Same area factor as in the method above.
            var pixResolution = (float)(MapInfo.SpacingX*MapInfo.SpacingY/1000000);
            var storedKappa = 0F;	// autoSearchモードのとき、前回の実行でのKappa値が入る
            var stch = thMin;	// autoSearchモードのとき、最適な値のときの指標を入れる

            for (var th = thMin; th <= thMax; th += thIntv)
            {
                // ■■■■ 閾値以下のバイトイメージまたはWORDイメージを用いて閾値判定する
                var threshImage = new Image(1, Width, Height, OSGeo.GDAL.DataType.GDT_Byte, MapInfo);
                var threshImageByte = (byte*)threshImage.data[0];
                unsafe
                {
                    if (DataType == OSGeo.GDAL.DataType.GDT_Int16)
                    {
                        var thObj = (Int16*)data[0];
                        if (minusPolarity)
                            for (var i = 0; i < ImageSize; i++) threshImageByte[i] = (byte)(thObj[i] > th ? 0 : 1);
                        else
                            for (var i = 0; i < ImageSize; i++) threshImageByte[i] = (byte)(thObj[i] < th ? 0 : 1);
                    }
                    else if (DataType == OSGeo.GDAL.DataType.GDT_UInt16)
                    {
                        var thObj = (UInt16*)data[0];
                        if (minusPolarity)
                            for (var i = 0; i < ImageSize; i++) threshImageByte[i] = (byte)(thObj[i] > th ? 0 : 1);
                        else
                            for (var i = 0; i < ImageSize; i++) threshImageByte[i] = (byte)(thObj[i] < th ? 0 : 1);
                    }
                    else if (DataType == OSGeo.GDAL.DataType.GDT_Byte)
                    {
                        var thObj = (byte*)data[0];
                        if (minusPolarity)
                            for (var i = 0; i < ImageSize; i++) threshImageByte[i] = (byte)(thObj[i] > th ? 0 : 1);
                        else
                            for (var i = 0; i < ImageSize; i++) threshImageByte[i] = (byte)(thObj[i] < th ? 0 : 1);
                    }
                }

                // ■■■■ スムージング
                var smt = new Image(1, Width, Height, OSGeo.GDAL.DataType.GDT_Byte, MapInfo);   // 作業用バッファ
                unsafe
                {
                    var s1i = (byte*)threshImage.data[0];
                    var s2i = (byte*)smt.data[0];

                    for (var j = 1; j < Height - 1; j++)
                    {
                        var index = j*Width;

                        for (var i = 1; i < Width - 1; i++)
                        {
                            var pix2 = 0;
                            for (var jj = j - 1; jj <= j + 1; jj++)
                            {
                                var index2 = jj*Width;
                                for (var ii = i - 1; ii <= i + 1; ii++) if (pix2 < s1i[index2 + ii]) pix2 = s1i[index2 + ii];
                            }
                            s2i[index + i] = (byte)pix2;
                        }
                    }
                    if (filter > 1)
                    {
                        for (var j = 1; j < Height - 1; j++)
                        {
                            var index = j*Width;

                            for (var i = 1; i < Width - 1; i++)
                            {
                                var pix2 = 0;
                                for (var jj = j - 1; jj <= j + 1; jj++)
                                {
                                    var index2 = jj*Width;
                                    for (var ii = i - 1; ii <= i + 1; ii++) if (pix2 < s2i[index2 + ii]) pix2 = s2i[index2 + ii];
                                }
                                s1i[index + i] = (byte)pix2;
                            }
                        }
                        for (var j = 1; j < Height - 1; j++)
                        {
                            var index = j*Width;

                            for (var i = 1; i < Width - 1; i++)
                            {
                                var pix2 = 255;
                                for (var jj = j - 1; jj <= j + 1; jj++)
                                {
                                    var index2 = jj*Width;
                                    for (var ii = i - 1; ii <= i + 1; ii++) if (pix2 > s1i[index2 + ii]) pix2 = s1i[index2 + ii];
                                }
                                s2i[index + i] = (byte)pix2;
                            }
                        }
                    }
                    for (var j = 1; j < Height - 1; j++)
                    {
                        var index = j*Width;

                        for (var i = 1; i < Width - 1; i++)
                        {
                            var pix2 = 255;
                            for (var jj = j - 1; jj <= j + 1; jj++)
                            {
                                var index2 = jj*Width;
                                for (var ii = i - 1; ii <= i + 1; ii++) if (pix2 > s2i[index2 + ii]) pix2 = s2i[index2 + ii];
                            }
                            s1i[index + i] = (byte)pix2;
                        }
                    }
                    for (var j = 1; j < Height - 1; j++)
                    {
                        var index = j*Width;

                        for (var i = 1; i < Width - 1; i++)
                        {
                            var pix2 = 255;
                            for (var jj = j - 1; jj <= j + 1; jj++)
                            {
                                var index2 = jj*Width;
                                for (var ii = i - 1; ii <= i + 1; ii++) if (pix2 > s1i[index2 + ii]) pix2 = s1i[index2 + ii];
                            }
                            s2i[index + i] = (byte)pix2;
                        }
                    }
                    for (var j = 1; j < Height - 1; j++)
                    {
                        var index = j*Width;

                        for (var i = 1; i < Width - 1; i++)
                        {
                            var pix2 = 0;
                            for (var jj = j - 1; jj <= j + 1; jj++)
                            {
                                var index2 = jj*Width;
                                for (var ii = i - 1; ii <= i + 1; ii++) if (pix2 < s2i[index2 + ii]) pix2 = s2i[index2 + ii];
                            }
                            s1i[index + i] = (byte)pix2;
                        }
                    }
                }
                smt.Dispose();  // 作業用バッファは解放

                // ■■■■ 真値判定
                unsafe
                {
                    var t = (byte*)truth.data[0];	// truthは引数で得た正解を示す入力データ
                    var ary = new int[2,2];
                    for (var i = 0; i < ImageSize; i++)
                    {
                        // Inside the two truth classes the mask is relabelled: 1 becomes dn1 and
                        // anything else becomes dn0. Elsewhere the truth value is copied in, so
                        // the saved TIFF shows the truth labels outside the scored area. The
                        // matrix is indexed by [mask is dn1, truth is dn1].
                        if (t[i] == dn0 || t[i] == dn1)
                        {
                            threshImageByte[i] = (byte)(threshImageByte[i] == 1 ? dn1 : dn0);
                            var fillR = threshImageByte[i] == dn1 ? 1 : 0;
                            var dist = t[i] == dn1 ? 1 : 0;
                            ary[fillR, dist]++;
                        }
                        else threshImageByte[i] = t[i];
                    }
                    float[] outData;
                    // ov is the score compared against storedKappa in the auto-search below.
                    var ov = Numeric.ClassValidation(ary, 2, out outData, pixResolution, 1);	// 集計を行う。解析Excelよりの結果はここに入る
                    outData[0] = th;	// Vbaでは封じられた仕様。CSVファイルには1列目に閾値を記録
                    Numeric.OutputCsv(csvFile, outData, true);	// 上記でもCSVファイルに出力しているが2行列はVbaのインポート用データ

                    // The threshold is appended without a separator. For example, "scene" with th
                    // 120 gives "scene120.tif".
                    if (!autoSearch) threshImage.SaveImage(CurrentFile[0] + th + ".tif", 1, false);	// GuiからのImageEcho解析では閾値タグをつけ、2値画像を保存
                    threshImage.Dispose();

                    // ■■■■ 閾値の自動解析
                    // 前回のスライド量と今回と比較して最適な閾値を探す
                    if (autoSearch)
                    {
                        // In auto-search mode the best Kappa and its threshold are tracked. An
                        // improving step skips the stop test unless it is the last threshold of
                        // the range, so the search otherwise ends after Kappa has started to fall.
                        if (ov > storedKappa)
                        {
                            storedKappa = ov;
                            stch = th;
                            if (th != thMax) continue;
                        }
                        // 前回の半分以下なら終わり。あるいは解析最大まで行った
                        if ((ov < storedKappa/2F && storedKappa > 0.1F) || th == thMax)
                        {
                            if (thIntv <= 10) // ●終了
                            {
                                // Final stage: th is set one step below the best, so the
                                // for-increment lands exactly on stch and thMax ends the loop
                                // after it. With autoSearch now off, that pass also saves its
                                // TIFF. For example, with stch 1200 and step 10, th becomes 1190,
                                // then 1200, and the loop runs once more.
                                th = stch - thIntv;
                                thMax = stch;
                                autoSearch = false;
                                continue;
                            }
                            // The for-increment then uses the reduced step. For example, with stch
                            // 1200 and step 100, th becomes 1000 and thMax 1400; the step becomes
                            // 10 and the next threshold tested is 1010.
                            th = stch - thIntv*2;	// Start from the previous max.
                            thMax = stch + thIntv*2; // 多少未満になっても救いあげる
                            thIntv /= 10;
                            // The score is reset so the refined round tracks its own best value.
                            storedKappa = 0;

                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 色符号化された画像を出力する
        /// </summary>
        public bool ColorCoding(string tmpFileName)
        {
            // Requires three channels: channel 0 feeds the amplitude input and channels 1 and 2
            // the two colour inputs. Returns false with fewer channels or when the save handler
            // could not be opened.
            if (Channel < 3) return false;

            saveHandler = new FileSaveHandler(this, tmpFileName, 0, false);
            if (saveHandler.IsDisposed) return false;

            var tgt = new IntPtr[3];

            if (!Interleaved)
            {
                // Three full-size output buffers are allocated with the source element type;
                // colorCoding_core fills them only for UInt16 data.
                tgt[0] = Marshal.AllocCoTaskMem(Width*Height*DataTypeSize);
                tgt[1] = Marshal.AllocCoTaskMem(Width*Height*DataTypeSize);
                tgt[2] = Marshal.AllocCoTaskMem(Width*Height*DataTypeSize);

                colorCoding_core(data[0], data[1], data[2], tgt, Width, Height);

                // Each output buffer is written as its own band of the file, in the order red,
                // green, blue.
                saveHandler.WriteImage(0, 0, 0, Width, Height, tgt[0], 0);
                saveHandler.WriteImage(1, 0, 0, Width, Height, tgt[1], 0);
                saveHandler.WriteImage(2, 0, 0, Width, Height, tgt[2], 0);

                Marshal.FreeCoTaskMem(tgt[0]);
                Marshal.FreeCoTaskMem(tgt[1]);
                Marshal.FreeCoTaskMem(tgt[2]);
            }

            // The handler is closed once the bands have been written.
            saveHandler.CloseAndDispose();
            return true;
        }

        /// <summary>
        /// For each pixel, maps three UInt16 inputs to hue, saturation and value, and writes the
        /// RGB result scaled to 0..65535. Amplitude, normalised over 300..26000, becomes the value.
        /// colX, normalised over 12000..23000, selects hue and saturation. colY, normalised over
        /// 45000..65000, affects saturation only when colX is in its upper part. Other data types
        /// leave tgt unchanged.
        /// </summary>
        private unsafe void colorCoding_core(IntPtr amp, IntPtr colX, IntPtr colY, IntPtr[] tgt, int width, int height)
        {
            var size = width*height;
            float r, g, b;
            float s, h, lum;

            const float ampLower = 300;
            const float ampUpper = 26000;
            const float colXLower = 12000;
            const float colXUpper = 23000;
            const float colYLower = 45000;
            const float colYUpper = 65000;
            if (DataType == OSGeo.GDAL.DataType.GDT_UInt16)
            {
                var colXWord = (UInt16*)colX;
                var colYWord = (UInt16*)colY;
                var ampWord = (UInt16*)amp;

                var redWord = (UInt16*)tgt[0];
                var greenWord = (UInt16*)tgt[1];
                var blueWord = (UInt16*)tgt[2];

                for (var i = 0; i < size; i++)
                {
                    // The float constants make this float arithmetic. For example, amplitude 13150
                    // gives (13150-300)/25700 = 0.5, and the three results are then clamped to
                    // 0..1.
                    var sat = (ampWord[i] - ampLower)/(ampUpper - ampLower);
                    var svh = (colXWord[i] - colXLower)/(colXUpper - colXLower);
                    var slv = (colYWord[i] - colYLower)/(colYUpper - colYLower);
                    if (sat < 0) sat = 0;
                    else if (sat > 1) sat = 1;
                    if (svh < 0) svh = 0;
                    else if (svh > 1) svh = 1;
                    if (slv < 0) slv = 0;
                    else if (slv > 1) slv = 1;

                    // The hue is piecewise linear in svh. It rises from 30 at 0 to 120 at 0.4,
                    // falls to 90 at 0.6, and falls further to 15 at 1.
                    h = svh < 0.4F ? 30 - (-225)*svh :
                        svh < 0.6F ? 120 - 150*(svh - 0.4F) :
                            90 - 187.5F*(svh - 0.6F);

                    const float centerLum = 0.5F; // CenterluminanceConst
                    const float centerSat = 0.6F; // CenterSaturationConst
                    var maxLum = slv*1.0f;

                    // The saturation is 1 below 0.4 and falls linearly to 0.5 at 0.6. Above 0.6 it
                    // moves away from 0.5 according to slv; at svh 1 it reaches 1.0 for slv 1 and
                    // 0 for slv 0.
                    s = svh < 0.4F ? 1 :
                        svh < 0.6F ? 1 - 2.5F*(svh - 0.4F) :
                            0.5F + ((maxLum) - centerLum)/(1 - centerSat)*(svh - centerSat);

                    lum = sat;
                    HSV2RGB(h, s, lum, out r, out g, out b);

                    // HSV2RGB returns components in 0..1 here, so scaling by 65535 fits the UInt16
                    // range.
                    redWord[i] = (UInt16)(r*65535);
                    greenWord[i] = (UInt16)(g*65535);
                    blueWord[i] = (UInt16)(b*65535);
                }
            }
        }

        // Converts an HSV color value to RGB
        // H is given on [0..360], S and V are given on [0..1].
        // RGB are returned as floats on [0..1]
        public void HSV2RGB(float H, float S, float V, out float R, out float G, out float B)
        {
            // Only one turn is added or removed, so inputs within one turn outside 0..360 are
            // wrapped; the hues produced by colorCoding_core (15..120) need no wrap.
            if (H >= 360) H -= 360;
            else if (H < 0) H += 360;

            int Hi;
            float f, p, q, t;
            // The cast binds before the division, so this is integer division. For example, H 90
            // gives sector 1 and f = 1.5 - 1 = 0.5.
            Hi = (int)H/60;
            f = H/60 - Hi;
            p = V*(1 - S);
            q = V*(1 - f*S);
            t = V*(1 - (1 - f)*S);

            // Sector 5 and any larger value fall through to the final else branch.
            if (Hi == 0) { R = V; G = t; B = p; }
            else if (Hi == 1) { R = q; G = V; B = p; }
            else if (Hi == 2) { R = p; G = V; B = t; }
            else if (Hi == 3) { R = p; G = q; B = V; }
            else if (Hi == 4) { R = t; G = p; B = V; }
            else { R = V; G = p; B = q; }
        }
        #endregion
        /// <summary>
        /// カタログを開いて、指定されたサイズの配列に座標を埋め込む
        /// </summary>
        /// <param name="file">"F:\\calalog_all.txt"などのようなパス</param>
        public unsafe void catalog(string file)
        {
            // Reads up to 120000 '|'-separated lines, taking longitude from field 8, latitude from
            // field 9 and level from field 5. Each point is plotted into channel 0 at a scale of
            // Width/360 pixels per degree. Lines whose fields are missing or fail to parse are
            // counted and skipped, and the count is shown in a message box at the end.
            System.IO.StreamReader sr = new System.IO.StreamReader(file);
            float scale = Width / 360f;
            float attenuation = 1.6f;
            int errorCount = 0;
            // At most 120000 lines are read; reading also stops early at end of file.
            for (int i = 0; i < 120000; i++)
            {
                var line = sr.ReadLine();

                if (line == null) break;

                short* image;
                float lon, lat, level;

                string[] d = line.Split('|');
                try
                {
                    lon = float.Parse(d[8]);
                    lat = float.Parse(d[9]);
                    level = float.Parse(d[5]);
                }
                catch
                {
                    errorCount++;
                    continue;
                }

                // x grows as longitude decreases, and y grows southward from latitude 90. For
                // example, Width 3600 gives scale 10, and lon 100, lat 30 give x 2600, y 600.
                int x = (int)((360 - lon) * scale);
                int y = (int)((90 - lat) * scale);
                // Brightness falls by a factor of 1.6 per level. Level 0 gives 65535, level 1
                // gives 40959, and level 2 gives 25599.
                int value = (int)(65535d / Math.Pow(attenuation, level));

                // Out-of-range coordinates are clamped onto the edge pixels so the write stays
                // inside the buffer.
                if (x < 0) x = 0;
                else if (x >= Width) x = Width - 1;
                if (y < 0) y = 0;
                else if (y >= Height) y = Height - 1;
                if (DataType == OSGeo.GDAL.DataType.GDT_UInt16)
                {
                    if (value < 0) value = 0;
                    else if (value > 65535) value = 65535;

                    // In the default unchecked context, values above 32767 keep their 16-bit
                    // pattern when cast to Int16, so the stored bits equal the UInt16 value. A
                    // later point at the same pixel overwrites an earlier one.
                    image = (Int16*)data[0];
                    image[Width * y + x] = (Int16)value;
                }
            }
            // The reader is closed only after the error count has been shown.
            MessageBox.Show("ERRORCOUNT=" + errorCount);
            sr.Close();
            sr.Dispose();
        }
    }
}
