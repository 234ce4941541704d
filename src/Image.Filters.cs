/*
 * Window-based raster filters run over each band of the image and write their results through the
 * shared saveHandler field. Phase, ClassDemixel and Filter follow one sequence: create a
 * FileSaveHandler, return false if it comes back disposed, allocate unmanaged CoTaskMem buffers,
 * run a pointer kernel, write each band, free the buffers and call CloseAndDispose. When
 * Interleaved is false the kernel reads the in-memory data array in one pass. Otherwise Phase and
 * Filter read padded line blocks through getPartialImage and write every block at an offset so
 * that neighbouring blocks overlap. Filter passes through filter_route, which picks the kernel by
 * FilterType, and each kernel then branches on DataType.
 */
using System;

using OSGeo.GDAL;

namespace Eisei
{
    public partial class Image
    {
        /// <summary>位相相関を求める。windowSizeは位相相関を求める窓の大きさ。</summary>
        public bool Phase(string tmpFileName, int windowSize, int phaseShift)
        {
            // ファイルセーブの用意
            saveHandler = new FileSaveHandler(this, tmpFileName, 0, false);
            // The return comes before any unmanaged buffer is allocated, so a failed handler
            // leaves nothing to free.
            if (saveHandler.IsDisposed) return false;

            // One pointer per band. tgt always receives the filtered output. src is used only by
            // the block path, because the whole-image path passes the data array directly.
            IntPtr[] tgt = new IntPtr[Channel];
            // Unused slots stay IntPtr.Zero when the whole-image path is taken.
            IntPtr[] src = new IntPtr[Channel];

            // When the whole image is already in data, it is filtered in one pass. Otherwise it is
            // read from the file block by block.
            if (!Interleaved)
            {
                // バッファの確保
                for (int i = 0; i < Channel; i++)
                    tgt[i] = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * Height * DataTypeSize);

                // 方位相関の計算はここで行う
                phase_core(data, tgt, Width, Height, windowSize, phaseShift);

                // ファイルに書き込む
                for (int i = 0; i < Channel; i++)
                {
                    // Each band is written as one full Width x Height region at the origin. Its
                    // buffer is freed straight after the write, so tgt[i] must not be used once
                    // this loop has passed it.
                    saveHandler.WriteImage(i, 0, 0, Width, Height, tgt[i], 0);
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(tgt[i]);
                }
            }
            else
            {
                // Each block covers ceil(Height / processBlockNumber) output lines; e.g. Height
                // 1000 with 3 blocks gives 334 lines per block, so the last block starts at line
                // 668.
                int blocklineDatal = (int)Math.Ceiling((double)Height / processBlockNumber);
                // windowedge is the same radius that phase_core uses. It must match, because the
                // write offset below skips exactly the rows that phase_core zeroes.
                int windowedge = windowSize / 2;

                // Both buffers stay allocated for the whole loop and are reused by every block.
                // The last, shorter block fills only the front of each buffer.
                for (int i = 0; i < Channel; i++)
                {
                    // Both buffers hold one block plus windowSize - 1 padding lines; e.g. 334
                    // lines with windowSize 5 gives 338 lines of Width pixels per channel.
                    tgt[i] = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * (blocklineDatal + windowSize - 1) * DataTypeSize);
                    // src receives the raw padded lines from getPartialImage. tgt, sized the same,
                    // receives the filtered lines in the same row layout.
                    src[i] = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * (blocklineDatal + windowSize - 1) * DataTypeSize);
                }

                // 部分処理開始
                for (int lineDone = 0; lineDone < Height; lineDone += blocklineDatal)
                {
                    // A block reads windowSize - 1 extra lines so every output line in it has a
                    // full window above and below. Near the bottom of the image the read is cut to
                    // the lines that remain, so lineCount can be smaller than the buffer.
                    int lineCount = (lineDone + windowSize - 1 + blocklineDatal > Height) ? Height - lineDone : blocklineDatal + windowSize - 1;
                    // パディング付き部分データの読み込み
                    for (int i = 0; i < Channel; i++)
                    {
                        getPartialImage(i, src[i], 0, lineDone, Width, lineCount);
                    }
                    // 方位相関の計算はここで行う
                    phase_core(src, tgt, Width, lineCount, windowSize, phaseShift);
                    // ファイルに書き込む
                    for (int i = 0; i < Channel; i++)
                    {
                        // The first windowedge rows of each filtered block hold zeroed edge rows,
                        // so writing starts windowedge lines into both the buffer and the file.
                        // The written row count is lineCount - windowedge, which includes the
                        // zeroed bottom rows; the next block then writes over them with real
                        // values.
                        saveHandler.WriteImage(i, 0, lineDone + windowedge, Width, lineCount - windowedge, new IntPtr(tgt[i].ToInt64() + Width * windowedge * DataTypeSize), 0);
                    }
                }

                // バッファの解放
                for (int i = 0; i < Channel; i++)
                {
                    // Both buffers are released only after every block has been written, since the
                    // write loop hands pointers into tgt to WriteImage.
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(tgt[i]);
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(src[i]);
                }
            }

            // ファイルセーブの後始末
            saveHandler.CloseAndDispose();

            // True means only that the save handler opened. phase_core writes nothing for non-byte
            // data and still returns normally.
            return true;
        }
        /// <summary>
        /// Computes a circular mean for each band: each DN in the window becomes an angle, the
        /// cosines and sines are averaged, and atan2 turns the mean back into a DN. For example,
        /// with shift 0 the DNs 250 and 6 become about 351.6° and 8.4°. Their sines cancel and
        /// their cosines agree, so the result is DN 0, not the arithmetic mean 128. The output
        /// stays in the shifted angle scale. src and tgt must each hold Channel buffers of width x
        /// height bytes.
        /// </summary>
        private unsafe void phase_core(IntPtr[] src, IntPtr[] tgt,
                int width, int height, int windowSize, int phaseDNShift)
        {
            /* Windowedge: iterate/index from WindowEdge
    to remove the edge artifacts*/
            int l, aa;
            // The window is centred on the pixel, so windowSize is expected to be odd; windowedge
            // is the radius, e.g. 2 for a 5x5 window.
            int windowedge = windowSize / 2, windowsquared = windowSize * windowSize;

            // Only byte data is handled here; for any other data type the target buffers are left
            // unwritten.
            if (DataType == DataType.GDT_Byte)
            {
                //変数宣言
                float sp;
                // These lists are allocated once and refilled for every pixel. Index aa runs from
                // 0 to windowsquared - 1 in row-major window order.
                float[] clist = new float[windowsquared], slist = new float[windowsquared];
                // b1 and b2 receive the window averages of the cosine and sine lists. They are the
                // x and y parts passed to atan2.
                float b1, b2;

                // Every band is processed the same way, so src and tgt need at least Channel
                // entries.
                for (l = 0; l < Channel; l++)
                {
                    // The pointers reinterpret the unmanaged buffers as bytes. This matches the
                    // GDT_Byte check above.
                    byte* pSrc = (byte*)(void*)src[l];
                    byte* pTgt = (byte*)(void*)tgt[l];

                    // Rows and columns closer than windowedge to the border have no full window,
                    // so they are set to 0.
                    for (int i = 0; i < windowedge; i++)
                        for (int j = 0; j < width; j++)
                            pTgt[width * i + j] = 0;

                    // Only rows with windowedge full rows above and below get a computed value. If
                    // height is not larger than 2 * windowedge, this loop does not run at all.
                    for (int i = windowedge; i < height - windowedge; i++)
                    {
                        // t1 is the offset of the current output row. It is reused for the left
                        // and right border writes.
                        int t1 = width * i;
                        // The left border columns get 0, because their window would reach past
                        // column 0.
                        for (int j = 0; j < windowedge; j++)
                            pTgt[t1 + j] = 0;

                        // Interior columns, which have a full window on both sides.
                        for (int j = windowedge; j < width - windowedge; j++)
                        {
                            // aa restarts at 0 for each pixel, so the lists hold only this pixel's
                            // window.
                            aa = 0;
                            // wr walks the window rows from windowedge above to windowedge below
                            // the centre row.
                            for (int wr = i - windowedge; wr <= i + windowedge; wr++)
                            {
                                int t2 = width * wr;
                                // wc walks the window columns, and t2 + wc indexes the source
                                // pixel.
                                for (int wc = j - windowedge; wc <= j + windowedge; wc++)
                                {
                                    // A DN of 0..255 maps to an angle of 0..2π (128 DN = π), so
                                    // values near 0 and 255 count as close when averaged.
                                    // phaseDNShift moves this mapping.
                                    clist[aa] = (float)(Math.Cos((pSrc[wc + t2] + phaseDNShift) / 128.0 * Math.PI));
                                    // The sine uses the same shifted angle as the cosine on the
                                    // line above.
                                    slist[aa] = (float)(Math.Sin((pSrc[wc + t2] + phaseDNShift) / 128.0 * Math.PI));
                                    aa++;
                                }
                            }
                            // The lists are averaged over all windowsquared entries. This assumes
                            // every slot was filled, which holds because the window loops always
                            // run windowSize x windowSize times.
                            Numeric.Avr(clist, windowsquared, out b1);
                            Numeric.Avr(slist, windowsquared, out b2);
                            //アークタンジェントによる角度計算
                            sp = (float)(Math.Atan2(b2, b1) * 128 / Math.PI);
                            // Negative results are raised by one turn (256 DN); e.g. -64 becomes 192.
                            sp += sp < 0 ? 256 : 0;
                            // Only the upper bound is clamped, because atan2 scaled by 128/π can
                            // never exceed 128.
                            pTgt[width * i + j] = (byte)(sp > 255 ? 255 : sp);
                        }
                        // The right border columns get 0, like the left border.
                        for (int j = width - windowedge; j < width; j++)
                            pTgt[t1 + j] = 0;
                    }
                    // The bottom windowedge rows get 0. In the block path of Phase, the next
                    // block's write replaces them.
                    for (int i = height - windowedge; i < height; i++)
                        for (int j = 0; j < width; j++)
                            pTgt[width * i + j] = 0;
                }
            }
        }
        /// <summary>
        /// A class pixel is kept only when every pixel in its 3x3 window has the same class,
        /// because the threshold 9 equals the full window. Otherwise it is set to 0, so isolated
        /// and border-touching pixels are cleared. Only band 0 is read, as bytes.
        /// </summary>
        public unsafe bool ClassDemixel(string tmpFileName)
        {
            // ファイルセーブの用意
            saveHandler = new FileSaveHandler(this, tmpFileName, 0, false);
            // Same early return as in Phase: nothing is allocated if the handler could not be
            // opened.
            if (saveHandler.IsDisposed) return false;

            // A single output buffer, because only band 0 is filtered and written.
            IntPtr tgt;
            // DEMixel解除専用
            int windowSize = 3;
            // With windowSize 3 the radius is 1, so only a one-pixel frame is forced to 0.
            int windowedge = windowSize / 2;
            // Lowering this value would let a pixel survive with some differing neighbours. For
            // example, 8 keeps a pixel when at most one of its nine window cells differs.
            int thresold = 9;

            // Work is done only when the whole image is in memory. Otherwise the save handler is
            // closed without any data being written, and the method still returns true.
            if (!Interleaved)
            {
                // バッファの確保
                tgt = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * Height * DataTypeSize);

                // cnt counts the window cells equal to the centre class.
                int cnt;
                byte sumC;
                // Band 0 of the in-memory data is read through a byte pointer.
                byte* pSrc = (byte*)(void*)data[0];
                byte* pTgt = (byte*)(void*)tgt;

                // The top row has no complete 3x3 window, so it is set to 0.
                for (int i = 0; i < windowedge; i++)
                    for (int j = 0; j < Width; j++)
                        pTgt[Width * i + j] = 0;

                // Interior rows, each with one row above and one below.
                for (int i = windowedge; i < Height - windowedge; i++)
                {
                    int t1 = Width * i;
                    // The first column is the left border and is set to 0.
                    for (int j = 0; j < windowedge; j++)
                        pTgt[t1 + j] = 0;

                    // Interior columns, from 1 to Width - 2.
                    for (int j = windowedge; j < Width - windowedge; j++)
                    {
                        // The count restarts for each pixel.
                        cnt = 0;
                        // This holds the centre pixel's class value, not a sum. The centre is
                        // counted as well, so a full match gives cnt = 9.
                        sumC = pSrc[t1 + j];
                        // wr and wc cover the 3x3 window around (i, j), including the centre
                        // itself.
                        for (int wr = i - windowedge; wr <= i + windowedge; wr++)
                        {
                            int t2 = Width * wr;
                            for (int wc = j - windowedge; wc <= j + windowedge; wc++)
                                if (pSrc[wc + t2] == sumC) cnt++;
                        }
                        // A window with eight matching cells gives cnt = 8 < 9, so the pixel
                        // becomes 0. A uniform window keeps its class value.
                        pTgt[t1 + j] = (cnt >= thresold) ? sumC : (byte)0;
                    }
                    // The last column is the right border and is set to 0.
                    for (int j = Width - windowedge; j < Width; j++)
                        pTgt[t1 + j] = 0;
                }
                // The bottom row is set to 0, like the top row.
                for (int i = Height - windowedge; i < Height; i++)
                    for (int j = 0; j < Width; j++)
                        pTgt[Width * i + j] = 0;

                // ファイルに書き込む
                saveHandler.WriteImage(0, 0, 0, Width, Height, tgt, 0);
                // The buffer is freed only after the single write of band 0.
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(tgt);
            }

            // ファイルセーブの後始末
            saveHandler.CloseAndDispose();

            // The method returns true even when the Interleaved branch was skipped and nothing was
            // written.
            return true;
        }

        /// <summary>統一したI/Fだからいろんなフィルタが使える。
        /// param1は傾斜図・斜面方位図作成の場合に分解能を指定。
        /// 指定しない場合はダミーのパラメータでメソッドを呼んでください。
        /// GaussとBoxCarは切り分けているけどどちらも同じように使える。
        /// TextureWeightedは重みづけ平均値を用いる点で、通常のTextureフィルタと異なる。
        /// </summary> 
        public bool Filter(string tmpFileName, FilterType filterType = FilterType.Texture,
                        int windowSize = 5, float param1 = 0)
        {
            // ファイルセーブの用意
            int tgtCh;
            // Slope output is one UInt16 band. The scale factor 0.001373312 converts DN back to
            // degrees, since 90° maps to 65535 (90 / 65535 ≈ 0.0013733).
            if (filterType == FilterType.CalcSlope)  // 傾斜図作成（単band）
            {
                // This handler is built from explicit parameters instead of from this image: one
                // UInt16 band of the same size and MapInfo. Its InfoFile has one physical-quantity
                // entry, linear, in degrees, with the given scale, and takes its source entry from
                // FileInfo.元データ[0].
                saveHandler = new FileSaveHandler(DataType.GDT_UInt16, 1, Width, Height,
                    null, new InfoFile(1, new string[] { "傾斜" }, new string[] { FileInfo.元データ[0] },
                        new InfoFile.物理量情報[] { new InfoFile.物理量情報("傾斜", "°", InfoFile.FormulaType.線形, 0.001373312f, 0, 0, 0, 0, 0) }, null),
                    null, MapInfo, null, null, tmpFileName, 0, false);
                // tgtCh limits the buffers and writes to a single band for slope.
                tgtCh = 1;
            }
            else if (filterType == FilterType.CalcAspect)  // 斜面方位図作成（単band）
            {
                // Aspect output is one UInt16 band. The scale factor 0.005493248 converts DN back
                // to degrees, since 360° maps to 65535.
                saveHandler = new FileSaveHandler(DataType.GDT_UInt16, 1, Width, Height,
                    null, new InfoFile(1, new string[] { "斜面方位" }, new string[] { FileInfo.元データ[0] },
                        new InfoFile.物理量情報[] { new InfoFile.物理量情報("斜面方位", "°", InfoFile.FormulaType.線形, 0.005493248f, 0, 0, 0, 0, 0) }, null),
                    null, MapInfo, null, null, tmpFileName, 0, false);
                // Aspect also gets one output band.
                tgtCh = 1;
            }
            else
            {
                // Every other filter type copies the layout of the source image, so one output
                // band is written per source band.
                saveHandler = new FileSaveHandler(this, tmpFileName, 0, false);
                // The output band count equals the source band count here.
                tgtCh = Channel;
            }

            // This check covers all three handler constructions above, and it comes before any
            // allocation.
            if (saveHandler.IsDisposed) return false;
            // Slope and aspect are written as UInt16 whatever the source type.
            int tgtSize = (filterType == FilterType.CalcSlope || filterType == FilterType.CalcAspect) ? 2 : DataTypeSize;

            // For slope and aspect only the first band is allocated and written. The filter
            // routines still loop over Channel bands, so Channel is expected to be 1 for these
            // types.
            IntPtr[] tgt = new IntPtr[tgtCh];
            // src is filled only in the block path. It has tgtCh entries, so for slope and aspect
            // only band 0 is read from the file.
            IntPtr[] src = new IntPtr[tgtCh];

            // Same two paths as Phase: the whole image from data in one call, or padded blocks
            // read from the file.
            if (!Interleaved)
            {
                // バッファの確保
                for (int i = 0; i < tgtCh; i++)
                    tgt[i] = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * Height * tgtSize);

                // フィルタはここで行う
                filter_route(data, tgt, Width, Height, filterType, windowSize, param1);

                // ファイルに書き込む
                for (int i = 0; i < tgtCh; i++)
                {
                    // Each output band is written over the full extent and freed right away.
                    saveHandler.WriteImage(i, 0, 0, Width, Height, tgt[i], 0);
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(tgt[i]);
                }
            }
            else
            {
                // The block height is rounded up, so the blocks always cover every line. For
                // example, Height 1000 with 4 blocks gives 250 lines per block.
                int blocklineData = (int)Math.Ceiling((double)Height / processBlockNumber);
                // This radius must match the one the kernels use. The write below skips this many
                // rows at the top of each block.
                int windowedge = windowSize / 2;

                for (int i = 0; i < tgtCh; i++)
                {
                    // tgt is sized with tgtSize because slope and aspect write 2-byte values even
                    // from byte input. src uses the source type size.
                    tgt[i] = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * (blocklineData + windowSize - 1) * tgtSize);
                    // The source buffer holds raw source-type pixels for the same padded line
                    // count.
                    src[i] = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * (blocklineData + windowSize - 1) * DataTypeSize);
                }

                // 部分処理開始
                for (int lineDone = 0; lineDone < Height; lineDone += blocklineData)
                {
                    // This uses the same padded block arithmetic as Phase: a full block plus
                    // windowSize - 1 lines, cut at the bottom of the image.
                    int lineCount = (lineDone + windowSize - 1 + blocklineData > Height) ? Height - lineDone : blocklineData + windowSize - 1;
                    // パディング付き部分データの読み込み
                    for (int i = 0; i < tgtCh; i++)
                    {
                        // Lines are read starting at lineDone. Only tgtCh bands are read, which
                        // matches the number of target buffers the kernel will fill.
                        getPartialImage(i, src[i], 0, lineDone, Width, lineCount);
                    }
                    // フィルタはここで行う
                    filter_route(src, tgt, Width, lineCount, filterType, windowSize, param1);
                    // ファイルに書き込む
                    for (int i = 0; i < tgtCh; i++)
                    {
                        // The buffer is offset by windowedge rows so that the unfilterable top
                        // rows of each block are skipped, and later blocks overwrite the bottom
                        // rows of the previous one.
                        saveHandler.WriteImage(i, 0, lineDone + windowedge, Width, lineCount - windowedge, new IntPtr(tgt[i].ToInt64() + Width * windowedge * tgtSize), 0);
                    }
                }

                // バッファの解放
                for (int i = 0; i < tgtCh; i++)
                {
                    // Buffers are freed only after the last block, because every block reuses
                    // them.
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(tgt[i]);
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(src[i]);
                }
            }

            // ファイルセーブの後始末
            saveHandler.CloseAndDispose();

            // The result of filter_route is not checked. An unknown filter type still produces a
            // file and returns true.
            return true;
        }
        /// <summary>
        /// This dispatches a filter type to its routine. An unknown type returns false and leaves
        /// tgt unwritten.
        /// </summary>
        private bool filter_route(IntPtr[] src, IntPtr[] tgt, int width, int height,
                                    FilterType type, int windowSize, float param1)
        {
            // The two boolean arguments to filter_texture tell the variants apart: Texture passes
            // (false, false), TextureWeighted passes (true, false) and StandardDev passes (false,
            // true). Gauss reuses filter_boxcar with weighting on.
            if (type == FilterType.Texture)
                return filter_texture(src, tgt, width, height, windowSize, false, false);
            else if (type == FilterType.TextureWeighted)
                return filter_texture(src, tgt, width, height, windowSize, true, false);
            else if (type == FilterType.Test)
                return filter_testsimplecopy(src, tgt, width, height, windowSize);
            else if (type == FilterType.StandardDev)
                return filter_texture(src, tgt, width, height, windowSize, false, true);
            else if (type == FilterType.BoxCar)
                return filter_boxcar(src, tgt, width, height, windowSize);
            else if (type == FilterType.Gauss)
                return filter_boxcar(src, tgt, width, height, windowSize, true);
            else if (type == FilterType.CalcSlope)
                return filter_calcSlope(src, tgt, width, height, param1);
            else if (type == FilterType.CalcAspect)
                return filter_calcAspect(src, tgt, width, height, param1);
            else if (type == FilterType.Maximum)
                return filter_maximum(src, tgt, width, height, windowSize);
            else if (type == FilterType.Sharpness)
                return filter_sharp(src, tgt, width, height, windowSize);
            else
                return false;
        }
        /// <summary>
        /// This copies each band unchanged and ignores windowSize. It handles only Byte and UInt16.
        /// </summary>
        private unsafe bool filter_testsimplecopy(IntPtr[] src, IntPtr[] tgt,
                        int width, int height, int windowSize)
        {

            // i walks the pixels of one band and j walks the bands.
            int i, j;
            // length is the pixel count of one band. Both buffers must hold at least this many
            // elements of the data type.
            int length = width * height;

            // Byte bands are copied one byte per pixel.
            if (DataType == DataType.GDT_Byte)
            {
                for (j = 0; j < Channel; j++)
                {
                    byte* pSrc = (byte*)(void*)src[j];
                    byte* pTgt = (byte*)(void*)tgt[j];
                    for (i = 0; i < length; i++)
                    {
                        pTgt[i] = pSrc[i];
                    }
                }
            }
            else if (DataType == DataType.GDT_UInt16)
            {
                // UInt16 bands are copied one ushort per pixel, so the byte count is twice length.
                for (j = 0; j < Channel; j++)
                {
                    ushort* pSrc = (ushort*)(void*)src[j];
                    ushort* pTgt = (ushort*)(void*)tgt[j];
                    for (i = 0; i < length; i++)
                    {
                        pTgt[i] = pSrc[i];
                    }
                }

            }
            // Other data types fall through without touching tgt, and the method still returns
            // true.
            return true;
        }
        /// <summary>
        /// Replaces each interior pixel with the plain or Gaussian-weighted mean of its windowSize
        /// x windowSize window. The border pixels are copied unchanged from the source instead of
        /// zeroed. In the whole-image path these copies reach the file. In the block path the
        /// copied top rows are skipped and the copied bottom rows are overwritten by the next
        /// block, except in the last block. Only Byte and UInt16 are handled.
        /// </summary>
        private unsafe bool filter_boxcar(IntPtr[] src, IntPtr[] tgt,
                int width, int height, int windowSize, bool weighted = false)
        {
            // 窓サイズをもとに変数（データ数、窓半径）
            int windowEdge = windowSize / 2;
            // windowsquared is the number of samples averaged per pixel, for example 25 for
            // windowSize 5.
            int windowsquared = windowSize * windowSize;
            // The weights array is laid out in the same row-major order as the window array,
            // because both are passed to Numeric.AvrWeighted with the same length.
            float[] weights = new float[windowsquared];
            // Gaussian weights with a parameter of 2 are computed only when weighted is set.
            // Otherwise the weights stay zero and plain averaging is used.
            if (weighted)
                Numeric.CalcGaussianWeight(weights, windowSize, 2f);
            // win_i and win_j are absolute image coordinates inside the current window.
            int i, j, k, win_i, win_j;
            float pixSum;

            // The Byte branch reads and writes bytes. The window is collected as float so that the
            // averaging does not overflow.
            if (DataType == DataType.GDT_Byte)
            {
                // One window array is shared by all pixels and bands, and every entry is
                // overwritten for each pixel.
                float[] window = new float[windowsquared];	// ひとつひとつ求まった窓半径分の値を格納
                // All Channel bands use the same weights.
                for (k = 0; k < Channel; k++)
                {
                    byte* pSrc = (byte*)(void*)src[k];
                    byte* pTgt = (byte*)(void*)tgt[k];
                    // 中央部分を平均値で埋め，フィルターをかけた画像をoutに格納　（窓サイズ：windowEdge）
                    // ふちの部分はとりあえずそのままにしておく
                    for (i = 0; i < windowEdge; i++)
                        for (j = 0; j < width; j++)
                            pTgt[width * i + j] = pSrc[width * i + j];
                    // Interior rows, with windowEdge full rows of context on both sides.
                    for (i = windowEdge; i < height - windowEdge; i++)
                    {
                        // t1 is the start of the current row. It is also used for the border
                        // copies.
                        int t1 = width * i;
                        // The left border columns keep their source values.
                        for (j = 0; j < windowEdge; j++)
                            pTgt[t1 + j] = pSrc[t1 + j];
                        // Interior columns, each with a complete window.
                        for (j = windowEdge; j < width - windowEdge; j++)
                        {   
                            // kk restarts per pixel and ends at windowsquared.
                            int kk = 0;
                            // The window is gathered row by row so that its order matches the
                            // weight layout.
                            for (win_i = i - windowEdge; win_i <= i + windowEdge; win_i++)
                            {
                                int t2 = width * win_i;
                                for (win_j = j - windowEdge; win_j <= j + windowEdge; win_j++)
                                {
                                    // The byte value is widened to float before averaging.
                                    window[kk] = pSrc[win_j + t2];
                                    kk++;
                                }
                            }

                            // The weighted branch depends on weights having been filled above.
                            // Both branches average all windowsquared entries.
                            if (weighted)
                                Numeric.AvrWeighted(window, weights, windowsquared, out pixSum);
                            else
                                Numeric.Avr(window, windowsquared, out pixSum);
                            // The average is clamped to the byte range before the cast, so that
                            // the float-to-byte conversion cannot wrap around.
                            pTgt[width * i + j] = (byte)(pixSum > 255 ? 255 : pixSum < 0 ? 0 : pixSum);
                        }
                        // The right border columns keep their source values.
                        for (j = width - windowEdge; j < width; j++)
                            pTgt[t1 + j] = pSrc[t1 + j];
                    }
                    // The bottom rows are copied from the source, like the top rows.
                    for (i = height - windowEdge; i < height; i++)
                        for (j = 0; j < width; j++)
                            pTgt[width * i + j] = pSrc[width * i + j];
                }
            }
            else if (DataType == DataType.GDT_UInt16)
            {
                // The UInt16 branch repeats the Byte logic with ushort pointers and a 0..65535
                // clamp.
                float[] window = new float[windowsquared];	// ひとつひとつ求まった窓半径分の値を格納
                for (k = 0; k < Channel; k++)
                {
                    // The pointers reinterpret the buffers as 16-bit pixels, so the buffers must
                    // be 2 bytes per pixel.
                    ushort* pSrc = (ushort*)(void*)src[k];
                    ushort* pTgt = (ushort*)(void*)tgt[k];
                    // 中央部分を平均値で埋め，フィルターをかけた画像をoutに格納　（窓サイズ：windowEdge）
                    // ふちの部分はとりあえずそのままにしておく
                    for (i = 0; i < windowEdge; i++)
                        for (j = 0; j < width; j++)
                            pTgt[width * i + j] = pSrc[width * i + j];
                    // Interior rows get the window average.
                    for (i = windowEdge; i < height - windowEdge; i++)
                    {
                        int t1 = width * i;
                        for (j = 0; j < windowEdge; j++)
                            pTgt[t1 + j] = pSrc[t1 + j];
                        // Interior columns, each with a full window.
                        for (j = windowEdge; j < width - windowEdge; j++)
                        {
                            int kk = 0;
                            for (win_i = i - windowEdge; win_i <= i + windowEdge; win_i++)
                            {
                                int t2 = width * win_i;
                                for (win_j = j - windowEdge; win_j <= j + windowEdge; win_j++)
                                {
                                    // The ushort value is widened to float, which represents it
                                    // exactly.
                                    window[kk] = pSrc[win_j + t2];
                                    kk++;
                                }
                            }
                            
                            // The same choice between weighted and plain average as in the Byte
                            // branch.
                            if (weighted)
                                Numeric.AvrWeighted(window, weights, windowsquared, out pixSum);
                            else
                                Numeric.Avr(window, windowsquared, out pixSum);
                            // The average is clamped to 0..65535 before casting to ushort.
                            pTgt[width * i + j] = (ushort)(pixSum > 65535 ? 65535 : pixSum < 0 ? 0 : pixSum);
                        }
                        // The right border is copied from the source.
                        for (j = width - windowEdge; j < width; j++)
                            pTgt[t1 + j] = pSrc[t1 + j];
                    }
                    // The bottom border is copied from the source.
                    for (i = height - windowEdge; i < height; i++)
                        for (j = 0; j < width; j++)
                            pTgt[width * i + j] = pSrc[width * i + j];
                }
            }

            // Data types other than Byte and UInt16 leave tgt untouched, and the method still
            // returns true.
            return true;
        }
        /// <summary>
        /// Replaces each interior pixel with the largest value in its window. Unlike filter_boxcar,
        /// the border of windowEdge pixels is set to 0. Only Byte and UInt16 are handled, and every
        /// other type leaves tgt unwritten.
        /// </summary>
        private unsafe bool filter_maximum(IntPtr[] src, IntPtr[] tgt, int width, int height, int windowSize)
        {
            // windowEdge is the window radius. For example, 2 for a 5x5 window gives a two-pixel
            // zero frame.
            int windowEdge = windowSize / 2;
            // A float holds every byte and ushort value exactly, so comparing in float loses
            // nothing.
            float maxValue, pixValue;
            int i, j, k, win_i, win_j;

            // In the Byte branch the maximum can only be 0..255.
            if (DataType == DataType.GDT_Byte)
            {
                for (k = 0; k < Channel; k++)
                {
                    byte* pSrc = (byte*)(void*)src[k];
                    byte* pTgt = (byte*)(void*)tgt[k];
                    // 中央部分を窓内の最大値で埋め，フィルターをかけた画像をoutに格納
                    // ふちの部分は0にしておく
                    for (i = 0; i < windowEdge; i++)
                        for (j = 0; j < width; j++)
                            pTgt[width * i + j] = 0;
                    // Interior rows are scanned with a full window around each pixel.
                    for (i = windowEdge; i < height - windowEdge; i++)
                    {
                        int t1 = width * i;
                        for (j = 0; j < windowEdge; j++)
                            pTgt[t1 + j] = 0;
                        // Interior columns, the same range as in filter_boxcar.
                        for (j = windowEdge; j < width - windowEdge; j++)
                        {
                            // Starting from 0 is enough because all source values are unsigned.
                            maxValue = 0;
                            // The window loops visit every cell, including the centre pixel.
                            for (win_i = i - windowEdge; win_i <= i + windowEdge; win_i++)
                            {
                                int t2 = width * win_i;
                                for (win_j = j - windowEdge; win_j <= j + windowEdge; win_j++)
                                {
                                    pixValue = pSrc[win_j + t2];
                                    // The comparison is strict, so equal values never replace the
                                    // current maximum. The result is the same either way.
                                    if (pixValue > maxValue)
                                        maxValue = pixValue;
                                }
                            }
                            // The maximum is written as a byte after clamping.
                            pTgt[width * i + j] = (byte)(maxValue > 255 ? 255 : maxValue < 0 ? 0 : maxValue);
                        }
                        // The right border columns are set to 0.
                        for (j = width - windowEdge; j < width; j++)
                            pTgt[t1 + j] = 0;
                    }
                    // The bottom rows are set to 0.
                    for (i = height - windowEdge; i < height; i++)
                        for (j = 0; j < width; j++)
                            pTgt[width * i + j] = 0;
                }
            }
            else if (DataType == DataType.GDT_UInt16)
            {
                // The UInt16 branch repeats the same logic with 16-bit pointers.
                for (k = 0; k < Channel; k++)
                {
                    ushort* pSrc = (ushort*)(void*)src[k];
                    ushort* pTgt = (ushort*)(void*)tgt[k];
                    // 中央部分を窓内の最大値で埋め，フィルターをかけた画像をoutに格納
                    // ふちの部分は0にしておく
                    for (i = 0; i < windowEdge; i++)
                        for (j = 0; j < width; j++)
                            pTgt[width * i + j] = 0;
                    for (i = windowEdge; i < height - windowEdge; i++)
                    {
                        int t1 = width * i;
                        for (j = 0; j < windowEdge; j++)
                            pTgt[t1 + j] = 0;
                        for (j = windowEdge; j < width - windowEdge; j++)
                        {
                            // The maximum starts at 0, the smallest ushort value.
                            maxValue = 0;
                            for (win_i = i - windowEdge; win_i <= i + windowEdge; win_i++)
                            {
                                int t2 = width * win_i;
                                for (win_j = j - windowEdge; win_j <= j + windowEdge; win_j++)
                                {
                                    pixValue = pSrc[win_j + t2];
                                    if (pixValue > maxValue)
                                        maxValue = pixValue;
                                }
                            }
                            // The maximum is written as a ushort after clamping.
                            pTgt[width * i + j] = (ushort)(maxValue > 65535 ? 65535 : maxValue < 0 ? 0 : maxValue);
                        }
                        for (j = width - windowEdge; j < width; j++)
                            pTgt[t1 + j] = 0;
                    }
                    // The bottom border rows are set to 0.
                    for (i = height - windowEdge; i < height; i++)
                        for (j = 0; j < width; j++)
                            pTgt[width * i + j] = 0;
                }

            }
            // True is returned for every data type, including the ones skipped above.
            return true;
        }
        /// <summary>
        /// Slope uses central differences over a fixed 3x3 neighbourhood, so windowSize has no
        /// effect. The one-pixel border of the target is never written and keeps whatever the
        /// buffer already held.
        /// </summary>
        private unsafe bool filter_calcSlope(IntPtr[] src, IntPtr[] tgt,
                    int width, int height, float res)
        {
            // 傾斜図専用
            // 窓サイズ無関係（3*3 fixed）
            if (DataType == DataType.GDT_Byte)
            {
                // dx and dy are gradients, th9 is the angle in degrees and th16 is the scaled
                // 16-bit output.
                float dx, dy, th9, th16;
                // A central difference spans two pixels, so the DN difference is divided by 2*res;
                // e.g. with res = 10 a rise of 20 across gives dx = 1, which is 45°.
                float resx = 0.5f / res;	// 傾斜角を求めるための半分の空間分解能
                // toDegree converts the radians from atan to degrees.
                float toDegree = (float)(180 / Math.PI);
                // Each band is processed on its own. The target is written as ushort whatever the
                // source type, which matches the 2-byte tgtSize chosen by Filter.
                for (int k = 0; k < Channel; k++)
                {
                    byte* pSrc = (byte*)(void*)src[k];
                    ushort* pTgt = (ushort*)(void*)tgt[k];
                    // Rows and columns start at 1 and stop one before the edge, because each
                    // central difference reads one neighbour on each side.
                    for (int i = 1; i < height - 1; i++)
                    {
                        for (int j = 1; j < width - 1; j++)
                        {
                            // X方向とY方向の傾斜角度を計算する
                            dx = (pSrc[width * i + j + 1] - pSrc[width * i + j - 1]) * resx;
                            // dy subtracts the row above from the row below, using the same
                            // half-resolution factor as dx.
                            dy = (pSrc[width * (i + 1) + j] - pSrc[width * (i - 1) + j]) * resx;
                            // 角度計算して度単位に変換
                            th9 = (float)(Math.Abs(Math.Atan(Math.Sqrt(dx * dx + dy * dy)) * toDegree));
                            // 16bitでは0~90度を0~65535に割り当てる
                            th16 = th9 * 65535 / 90;
                            // For example, dx = 1 and dy = 0 give atan(1) = 45°, so th16 = 45 *
                            // 65535 / 90 = 32767.5, which is stored as 32767.
                            pTgt[width * i + j] = (ushort)(th16 > 65535 ? 65535 : th16 < 0 ? 0 : th16);
                        }
                    }
                }
            }
            else if (DataType == DataType.GDT_UInt16)
            {
                // The UInt16 branch uses the same variables and scale as the Byte branch.
                float dx, dy, th9, th16;
                // resx is recomputed here, with the same value as in the Byte branch.
                float resx = 0.5f / res;
                float toDegree = (float)(180 / Math.PI);
                for (int k = 0; k < Channel; k++)
                {
                    // The ushort operands are promoted to int before subtraction, so a downhill
                    // difference is negative instead of wrapping.
                    ushort* pSrc = (ushort*)(void*)src[k];
                    ushort* pTgt = (ushort*)(void*)tgt[k];
                    for (int i = 1; i < height - 1; i++)
                    {
                        for (int j = 1; j < width - 1; j++)
                        {
                            // X方向とY方向の傾斜角度を計算する
                            dx = (pSrc[width * i + j + 1] - pSrc[width * i + j - 1]) * resx;
                            // The vertical difference uses the same promotion to int.
                            dy = (pSrc[width * (i + 1) + j] - pSrc[width * (i - 1) + j]) * resx;
                            // 角度計算して度単位に変換
                            th9 = (float)(Math.Abs(Math.Atan(Math.Sqrt(dx * dx + dy * dy))) * toDegree);
                            // 16bitでは0~90度を0~65535に割り当てる
                            th16 = th9 * 65535 / 90;
                            // A vertical wall would give 90°, which maps exactly to 65535.
                            pTgt[width * i + j] = (ushort)(th16 > 65535 ? 65535 : th16 < 0 ? 0 : th16);
                        }
                    }
                }
            }
            else if (DataType == DataType.GDT_Int16)
            {
                // The Int16 branch allows signed source values such as elevations below zero.
                float dx, dy, th9, th16;
                float resx = 0.5f / res;
                float toDegree = (float)(180 / Math.PI);
                for (int k = 0; k < Channel; k++)
                {
                    // The source is read as signed 16-bit values. The target stays unsigned,
                    // because the degrees are scaled to 0..65535.
                    short* pSrc = (short*)(void*)src[k];
                    ushort* pTgt = (ushort*)(void*)tgt[k];
                    for (int i = 1; i < height - 1; i++)
                    {
                        for (int j = 1; j < width - 1; j++)
                        {
                            // X方向とY方向の傾斜角度を計算する
                            dx = (pSrc[width * i + j + 1] - pSrc[width * i + j - 1]) * resx;
                            // The difference of two shorts is computed in int, so values near both
                            // ends of the Int16 range do not overflow.
                            dy = (pSrc[width * (i + 1) + j] - pSrc[width * (i - 1) + j]) * resx;
                            // 角度計算して度単位に変換
                            th9 = (float)(Math.Abs(Math.Atan(Math.Sqrt(dx * dx + dy * dy))) * toDegree);
                            // 16bitでは0~90度を0~65535に割り当てる
                            th16 = th9 * 65535 / 90;
                            // The same 0..90° to 0..65535 mapping and clamp as in the other
                            // branches.
                            pTgt[width * i + j] = (ushort)(th16 > 65535 ? 65535 : th16 < 0 ? 0 : th16);
                        }
                    }
                }
            }
            // Other data types leave tgt unwritten, and the method returns true.
            return true;
        }
        /// <summary>
        /// Aspect uses a fixed 3x3 neighbourhood. Output is 0..360° scaled to 0..65535, and the
        /// one-pixel border is left unwritten.
        /// </summary>
        private unsafe bool filter_calcAspect(IntPtr[] src, IntPtr[] tgt,
                    int width, int height, float res)
        {
            // 斜面方位図専用
            // 窓サイズ無関係（3*3 fixed）
            if (DataType == DataType.GDT_Byte)
            {
                // Same gradient setup as in filter_calcSlope. Here the angle comes from atan2,
                // which keeps the direction as well as the size.
                float dx, dy, th9, th16;
                float resx = 0.5f / res;	// 傾斜角を求めるための半分の空間分解能
                float toDegree = (float)(180 / Math.PI);
                for (int k = 0; k < Channel; k++)
                {
                    // Source pixels are bytes. The output is a ushort azimuth.
                    byte* pSrc = (byte*)(void*)src[k];
                    ushort* pTgt = (ushort*)(void*)tgt[k];
                    // The one-pixel frame is skipped because of the central differences.
                    for (int i = 1; i < height - 1; i++)
                    {
                        for (int j = 1; j < width - 1; j++)
                        {
                            // X方向とY方向の傾斜角度を計算する
                            dx = (pSrc[width * i + j + 1] - pSrc[width * i + j - 1]) * resx;
                            // The sign of dy decides between the north and south halves after
                            // conversion.
                            dy = (pSrc[width * (i + 1) + j] - pSrc[width * (i - 1) + j]) * resx;
                            // 角度計算して度単位に変換
                            th9 = (float)Math.Atan2(dy, -dx) * toDegree;
                            // atan2 gives an angle in (-180, 180], which the branches fold into
                            // 0..360. Traced cases: dx = 0 with dy > 0 gives 90, then 0°. dx < 0
                            // with dy = 0 gives 0, then 90°. dy < 0 with dx = 0 gives -90, then
                            // 180°. dx > 0 with dy = 0 gives 180, then 270°.
                            if (th9 < 0)      // 方位角に変換
                                th9 = 90 - th9;
                            else if (th9 > 90)
                                th9 = 450 - th9;
                            else
                                th9 = 90 - th9;
                            // 16bitでは0~360度を0~65535に割り当てる
                            th16 = th9 * 65535 / 360;
                            // For example, 90° becomes 90 * 65535 / 360 = 16383.75, which is
                            // stored as 16383.
                            pTgt[width * i + j] = (ushort)(th16 > 65535 ? 65535 : th16 < 0 ? 0 : th16);
                        }
                    }
                }
            }
            else if (DataType == DataType.GDT_UInt16)
            {
                // The UInt16 branch repeats the Byte logic with 16-bit source pixels.
                float dx, dy, th9, th16;
                float resx = 0.5f / res;	// 傾斜角を求めるための半分の空間分解能
                float toDegree = (float)(180 / Math.PI);
                for (int k = 0; k < Channel; k++)
                {
                    // The ushort differences are promoted to int, so their sign is preserved.
                    ushort* pSrc = (ushort*)(void*)src[k];
                    ushort* pTgt = (ushort*)(void*)tgt[k];
                    for (int i = 1; i < height - 1; i++)
                    {
                        for (int j = 1; j < width - 1; j++)
                        {
                            // X方向とY方向の傾斜角度を計算する
                            dx = (pSrc[width * i + j + 1] - pSrc[width * i + j - 1]) * resx;
                            dy = (pSrc[width * (i + 1) + j] - pSrc[width * (i - 1) + j]) * resx;
                            // 角度計算して度単位に変換
                            th9 = (float)Math.Atan2(dy, -dx) * toDegree;
                            // The same folding of atan2 angles into 0..360 as in the Byte branch.
                            if (th9 < 0)      // 方位角に変換
                                th9 = 90 - th9;
                            else if (th9 > 90)
                                th9 = 450 - th9;
                            else
                                th9 = 90 - th9;
                            // 16bitでは0~360度を0~65535に割り当てる
                            th16 = th9 * 65535 / 360;
                            // The same scale of 0..360° to 0..65535 and clamp.
                            pTgt[width * i + j] = (ushort)(th16 > 65535 ? 65535 : th16 < 0 ? 0 : th16);
                        }
                    }
                }
            }
            else if (DataType == DataType.GDT_Int16)
            {
                // The Int16 branch handles signed elevations and is the only branch that
                // special-cases flat cells.
                float dx, dy, th9, th16;
                float resx = 0.5f / res;	// 傾斜角を求めるための半分の空間分解能
                float toDegree = (float)(180 / Math.PI);
                for (int k = 0; k < Channel; k++)
                {
                    // A signed 16-bit source with an unsigned 16-bit azimuth output.
                    short* pSrc = (short*)(void*)src[k];
                    ushort* pTgt = (ushort*)(void*)tgt[k];
                    for (int i = 1; i < height - 1; i++)
                    {
                        for (int j = 1; j < width - 1; j++)
                        {
                            // X方向とY方向の傾斜角度を計算する
                            dx = (pSrc[width * i + j + 1] - pSrc[width * i + j - 1]) * resx;
                            dy = (pSrc[width * (i + 1) + j] - pSrc[width * (i - 1) + j]) * resx;
                            // 角度計算して度単位に変換
                            if (dx == 0 && dy == 0)
                                th9 = 90;
                            else
                                th9 = (float)Math.Atan2(dy, -dx) * toDegree;
                            // The same folding as in the other branches.
                            if (th9 < 0)      // 方位角に変換
                                th9 = 90 - th9;
                            else if (th9 > 90)
                                th9 = 450 - th9;
                            else
                                th9 = 90 - th9;
                            // 16bitでは0~360度を0~65535に割り当てる
                            th16 = th9 * 65535 / 360;
                            // The scaled azimuth is clamped into the ushort range before it is
                            // stored.
                            pTgt[width * i + j] = (ushort)(th16 > 65535 ? 65535 : th16 < 0 ? 0 : th16);
                        }
                    }
                }
            }
            // Only Byte, UInt16 and Int16 are computed. Other types leave tgt unwritten, and the
            // method still returns true.
            return true;
        }
        /// <summary>
        /// This is a single-band static variant of the box-car or Gaussian filter, with the data
        /// type passed in. Its Gaussian parameter is 0.125 instead of 2, so the weighted result
        /// differs from filter_boxcar.
        /// </summary>
        private static unsafe bool filter_boxcar_minimum(IntPtr src, IntPtr tgt, DataType dataType,
                int width, int height, int windowSize, bool weighted = false)
        {
            // 窓サイズをもとに変数（データ数、窓半径）
            int windowEdge = windowSize / 2;
            // For example, windowSize 3 gives nine samples per pixel and a radius of 1.
            int windowsquared = windowSize * windowSize;
            // The weights stay zero unless weighted is set. Only the weighted average reads them.
            float[] weights = new float[windowsquared];
            // The Gaussian weights use 0.125 as their third argument, where filter_boxcar uses 2.
            if (weighted)
                Numeric.CalcGaussianWeight(weights, windowSize, 0.125f);
            // There is no band loop here, because one source and one target buffer are passed in
            // directly.
            int i, j, win_i, win_j;
            float pixSum;

            // The branch is chosen by the dataType argument, not by the instance DataType, which a
            // static method cannot read.
            if (dataType == DataType.GDT_Byte)
            {
                // One window array is reused for every pixel.
                float[] window = new float[windowsquared];	// ひとつひとつ求まった窓半径分の値を格納
                // Both buffers must hold width x height bytes.
                byte* pSrc = (byte*)(void*)src;
                byte* pTgt = (byte*)(void*)tgt;
                // ふちの部分はそのままにしておく
                for (i = 0; i < windowEdge; i++)
                    for (j = 0; j < width; j++)
                        pTgt[width * i + j] = pSrc[width * i + j];
                // Interior rows get the window average, and the border rows and columns are copied
                // from the source.
                for (i = windowEdge; i < height - windowEdge; i++)
                {
                    int t1 = width * i;
                    for (j = 0; j < windowEdge; j++)
                        pTgt[t1 + j] = pSrc[t1 + j];
                    // Interior columns, each with a complete window.
                    for (j = windowEdge; j < width - windowEdge; j++)
                    {
                        int kk = 0;
                        for (win_i = i - windowEdge; win_i <= i + windowEdge; win_i++)
                        {
                            int t2 = width * win_i;
                            for (win_j = j - windowEdge; win_j <= j + windowEdge; win_j++)
                            {
                                // Values are gathered in row-major order to line up with the
                                // weights.
                                window[kk] = pSrc[win_j + t2];
                                kk++;
                            }
                        }

                        // The same choice between weighted and plain average as in filter_boxcar.
                        if (weighted)
                            Numeric.AvrWeighted(window, weights, windowsquared, out pixSum);
                        else
                            Numeric.Avr(window, windowsquared, out pixSum);
                        // The result is clamped into the byte range before the cast.
                        pTgt[width * i + j] = (byte)(pixSum > 255 ? 255 : pixSum < 0 ? 0 : pixSum);
                    }
                    for (j = width - windowEdge; j < width; j++)
                        pTgt[t1 + j] = pSrc[t1 + j];
                }
                // The bottom rows keep their source values.
                for (i = height - windowEdge; i < height; i++)
                    for (j = 0; j < width; j++)
                        pTgt[width * i + j] = pSrc[width * i + j];
            }
            else if (dataType == DataType.GDT_UInt16)
            {
                // The UInt16 branch mirrors the Byte branch with 16-bit pixels.
                float[] window = new float[windowsquared];	// ひとつひとつ求まった窓半径分の値を格納
                // Both buffers must hold width x height ushort values.
                ushort* pSrc = (ushort*)(void*)src;
                ushort* pTgt = (ushort*)(void*)tgt;
                // ふちの部分はそのままにしておく
                for (i = 0; i < windowEdge; i++)
                    for (j = 0; j < width; j++)
                        pTgt[width * i + j] = pSrc[width * i + j];
                // Interior rows are averaged, and the border is copied.
                for (i = windowEdge; i < height - windowEdge; i++)
                {
                    int t1 = width * i;
                    for (j = 0; j < windowEdge; j++)
                        pTgt[t1 + j] = pSrc[t1 + j];
                    for (j = windowEdge; j < width - windowEdge; j++)
                    {
                        int kk = 0;
                        for (win_i = i - windowEdge; win_i <= i + windowEdge; win_i++)
                        {
                            int t2 = width * win_i;
                            for (win_j = j - windowEdge; win_j <= j + windowEdge; win_j++)
                            {
                                window[kk] = pSrc[win_j + t2];
                                kk++;
                            }
                        }

                        // The same weighted or plain averaging as in the Byte branch.
                        if (weighted)
                            Numeric.AvrWeighted(window, weights, windowsquared, out pixSum);
                        else
                            Numeric.Avr(window, windowsquared, out pixSum);
                        // The result is clamped into 0..65535 before the ushort cast.
                        pTgt[width * i + j] = (ushort)(pixSum > 65535 ? 65535 : pixSum < 0 ? 0 : pixSum);
                    }
                    for (j = width - windowEdge; j < width; j++)
                        pTgt[t1 + j] = pSrc[t1 + j];
                }
                // The bottom rows are copied from the source.
                for (i = height - windowEdge; i < height; i++)
                    for (j = 0; j < width; j++)
                        pTgt[width * i + j] = pSrc[width * i + j];
            }
            // Any other dataType leaves tgt untouched, and the method still returns true.
            return true;
        }
    }
}
