/*
 * Derives a single-band raster from one to three co-registered source bands and writes it to a
 * temporary file through a FileSaveHandler. ImageCalculate checks that the sources share size and
 * map info and creates the output. It then either passes whole band buffers to imageCalculate_core
 * once or, for interleaved images, copies overlapping horizontal strips into unmanaged buffers and
 * calls the core for each strip. imageCalculate_core averages a square window around each pixel
 * and applies a numbered formula or a reflected EVal method. BandsCalculate and
 * bandsCalculate_core do the same per pixel for two bands of one image, and all results are scaled
 * by a gain and offset from CalculationParameter and clamped to the output sample type.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using OSGeo.GDAL;

namespace Eisei
{
    partial class Image
    {
        /// <summary>
        /// 画像演算(近傍領域について)
        /// </summary>
        public static bool ImageCalculate(string tmpFileName, Image imageA, int chA,
            Image imageB, int chB, Image imageC, int chC, int formula, Type formulaType,
            int windowSize, bool weighted, DataType outputDataType, float outputMin, float outputMax,
            bool usePhysical = false)
        {
            // Output dimensions come from imageA; B and C, when given, must match it, as checked
            // below.
            int width = imageA.Width;
            int height = imageA.Height;
            // Output samples are one byte for GDT_Byte and two bytes for any other type, matching
            // the byte, ushort and short writers in imageCalculate_core; every target buffer size
            // below is computed from this.
            int outDataTypeSize = outputDataType == DataType.GDT_Byte? 1 : 2;

            // A null imageB or imageC is allowed and skipped; any non-null one whose map info or
            // size differs from imageA stops the calculation with a warning before any output is
            // created.
            if ((imageB != null && !imageA.SameMapInfoAndSize(imageB, true)) ||
                (imageC != null && !imageA.SameMapInfoAndSize(imageC, true)))
            {
                MessageBox.Show("画像のサイズまたは位置情報が一致していないため変化抽出ができませんでした。\r\n" +
                    "「処理」メニューの「他の画像と位置合わせ」を行うと他の画像とサイズを合わせることができます。", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // 出力用ファイルを作成
            Image a = new Image();
            // The output has one band of outputDataType. Its description and source fields join
            // the chosen bands of A, B and C with ':', and its physical-quantity entry is a linear
            // conversion built from GetGainInv and outputMin.
            a.saveHandler = new FileSaveHandler(
                outputDataType, 1, width, height, null,
                new InfoFile(1, new string[] { imageA.FileInfo.各バンドの説明[chA] + (imageB == null ? "" :
                    ":" + imageB.FileInfo.各バンドの説明[chB]) + (imageC == null ? "" : 
                    ":" + imageC.FileInfo.各バンドの説明[chC]) },
                    new string[] { imageA.FileInfo.元データ[chA] + (imageB == null ? "" : ":"
                         + imageB.FileInfo.元データ[chB]) + (imageC == null ? "" : 
                         ":" + imageC.FileInfo.元データ[chC]) },
                    new InfoFile.物理量情報[] { new InfoFile.物理量情報("計算結果", "", InfoFile.FormulaType.線形,
                    CalculationParameter.GetGainInv(outputDataType, outputMin, outputMax), outputMin, 0, 0, 0, 0) }, null),
                new InfoEnhance(outputDataType), imageA.MapInfo, null, null, tmpFileName);
            // A handler that is already disposed right after construction means the output could
            // not be created, so the empty Image is disposed and false is returned.
            if (a.saveHandler.IsDisposed)
            {
                a.Dispose();
                return false;
            }

            // GAINとOFFSET
            float gain = CalculationParameter.GetGain(outputDataType, outputMin, outputMax);
            // gain and offset are derived from the output type and the outputMin..outputMax range,
            // and the core applies them as value * gain + offset to every formula result.
            float offset = CalculationParameter.GetOffset(outputDataType, outputMin, outputMax);
            // B and C get null delegates when their image is absent; the core only calls a
            // delegate when the matching source pointer is non-zero, so these are never invoked.
            DelegateGetPhysicalQuant getPhysicalA = new DelegateGetPhysicalQuant(imageA.FileInfo.GetPhysicalQuantFromDN);
            DelegateGetPhysicalQuant getPhysicalB = (imageB == null ? null : 
                new DelegateGetPhysicalQuant(imageB.FileInfo.GetPhysicalQuantFromDN));
            DelegateGetPhysicalQuant getPhysicalC = (imageC == null ? null : 
                new DelegateGetPhysicalQuant(imageC.FileInfo.GetPhysicalQuantFromDN));

            //
            // 計算開始
            //
            IntPtr tgt;
            // Non-interleaved images hold each band in a contiguous buffer in data[], so the whole
            // band goes through the core in one call and is written out in one call.
            if (!imageA.Interleaved)
            {
                // バンド非網羅の場合
                tgt = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(width * height * outDataTypeSize);
                // Absent sources are passed as IntPtr.Zero with GDT_Unknown; the core treats a
                // zero pointer as no source and leaves that average at 0.
                imageCalculate_core(imageA.data[chA], imageA.DataType, getPhysicalA, chA,
                    imageB == null ? IntPtr.Zero : imageB.data[chB], imageB == null ? DataType.GDT_Unknown : imageB.DataType,
                     getPhysicalB, chB,
                    imageC == null ? IntPtr.Zero : imageC.data[chC], imageC == null ? DataType.GDT_Unknown : imageC.DataType,
                    getPhysicalC, chC,
                    tgt, outputDataType, width, height, formula, formulaType, windowSize, weighted,
                    gain, offset, usePhysical);
                a.saveHandler.WriteImage(0, 0, 0, width, height, tgt, 0);
            }
            else
            {
                // バンド網羅の場合
                IntPtr srcB = IntPtr.Zero;
                IntPtr srcC = IntPtr.Zero;
                // Strip height is the image height divided by processBlockNumber and rounded up;
                // e.g. height 100 and processBlockNumber 4 give blockSize 25.
                int blockSize = (int)Math.Ceiling((double)height / imageA.processBlockNumber);
                // windowSizeDelta is the window radius; rows closer than this to a strip edge have
                // no full window and are zeroed by the core.
                int windowSizeDelta = windowSize / 2;
                // Each buffer holds blockSize + windowSize - 1 rows, so the window around every
                // row of interest fits inside the strip; with blockSize 25 and windowSize 3 the
                // buffers hold 27 rows of width samples.
                tgt = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(
                    width * (blockSize + windowSize - 1) * outDataTypeSize);
                IntPtr srcA = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(
                    width * (blockSize + windowSize - 1) * imageA.DataTypeSize);
                // B and C source buffers are allocated only when their image exists; otherwise the
                // pointers stay IntPtr.Zero, which is what the core tests.
                if (imageB != null)
                {
                    srcB = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(
                        width * (blockSize + windowSize - 1) * imageB.DataTypeSize);
                }
                if (imageC != null)
                {
                    srcC = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(
                        width * (blockSize + windowSize - 1) * imageC.DataTypeSize);
                }

                // Strips advance by blockSize but each reads blockSize + windowSize - 1 rows, so
                // consecutive strips overlap by windowSize - 1 rows.
                for (int y = 0; y < height; y += blockSize)
                {
                    // The last strip is cut to the rows that remain: with height 100, blockSize 25
                    // and windowSize 3, the strip at y 75 reads 25 rows instead of 27.
                    int tmpHeight = blockSize + windowSize - 1 + y > height ? height - y : blockSize + windowSize - 1;
                    imageA.getPartialImage(chA, srcA, 0, y, width, tmpHeight);
                    if (imageB != null)
                        imageB.getPartialImage(chB, srcB, 0, y, width, tmpHeight);
                    if (imageC != null)
                        imageC.getPartialImage(chC, srcC, 0, y, width, tmpHeight);
                    // The core sees only the strip, so it zeroes the strip's own top and bottom
                    // windowSizeDelta rows as borders.
                    imageCalculate_core(srcA, imageA.DataType, getPhysicalA, chA, 
                        srcB, imageB == null ? DataType.GDT_Unknown : imageB.DataType,
                        getPhysicalB, chB, 
                        srcC, imageC == null ? DataType.GDT_Unknown : imageC.DataType,
                        getPhysicalC, chC,
                        tgt, outputDataType, width, tmpHeight, formula, formulaType, windowSize, weighted, 
                        gain, offset, usePhysical);
                    // The source pointer is advanced by windowSizeDelta rows of output samples to
                    // skip the zeroed top border, and tmpHeight - windowSizeDelta rows are
                    // written, which includes the zeroed bottom border. The next strip overwrites
                    // those border rows with computed values, so strips must be written in
                    // ascending y order. With windowSize 3 and blockSize 25, the strip at y 0
                    // writes rows 1 to 26 and the strip at y 25 rewrites from row 26 on.
                    a.saveHandler.WriteImage(0, 0, y + windowSizeDelta, width, tmpHeight - windowSizeDelta,
                        new IntPtr(tgt.ToInt64() + width * windowSizeDelta * outDataTypeSize), 0);
                }
                // FreeCoTaskMem does nothing for IntPtr.Zero, so srcB and srcC can be freed
                // whether or not they were allocated.
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(srcA);
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(srcB);
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(srcC);
            }
            // tgt is allocated in both branches and freed here once; CloseAndDispose then finishes
            // the output file.
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(tgt);
            a.saveHandler.CloseAndDispose();
            return true;
        }

        /// <summary>
        /// Computes one output sample per pixel of a width by height buffer from window averages of
        /// up to three sources. Pixels closer than windowSizeDelta to any edge are set to 0. Every
        /// other pixel gets its window averages, optionally converted to physical values, combined
        /// by formula, scaled and clamped to dataTypeTgt. tgt and each non-zero source must hold
        /// width * height samples of their types.
        /// </summary>
        unsafe static void imageCalculate_core(IntPtr srcA, DataType dataTypeA, DelegateGetPhysicalQuant getPhysicalA, int chA, 
            IntPtr srcB, DataType dataTypeB, DelegateGetPhysicalQuant getPhysicalB, int chB, 
            IntPtr srcC, DataType dataTypeC, DelegateGetPhysicalQuant getPhysicalC, int chC, 
            IntPtr tgt, DataType dataTypeTgt, int width, int height, 
            int formula, Type formulaType, int windowSize, bool weighted, float gain, float offset, bool usePhysical)
        {
            // With windowSize 3, windowSizeDelta is 1 and windowArea is 9, the number of samples
            // gathered per source for each pixel.
            int windowSizeDelta = windowSize / 2;
            int windowArea = windowSize * windowSize;

            // 窓重み
            float[] weightingFactor = new float[windowArea];
            // Gaussian weights with parameter 0.2 are computed only for windows wider than one
            // pixel; a 1x1 window falls back to the plain average of its single sample.
            if (weighted)
            {
                if (windowSize <= 1)
                    weighted = false;
                else
                    Numeric.CalcGaussianWeight(weightingFactor, windowSize, 0.2f);
            }

            // blockAverageB and blockAverageC start at 0 and keep that value for every pixel when
            // their source is absent, so the formulas then see B = 0 and C = 0.
            float blockAverageA, blockAverageB = 0, blockAverageC = 0, result;
            // The three arrays hold each source's window samples in row-major order; arrayB stays
            // all zero when srcB is absent.
            float[] array = new float[windowArea];
            float[] arrayB = new float[windowArea];
            float[] arrayC = new float[windowArea];
            int c;

            // フィルタリング周辺を黒とする
            for (int y = 0; y < windowSizeDelta; y++)
            {
                // Top border: the first windowSizeDelta rows have no full window above them and
                // are zeroed in the target's sample type.
                int yMultiWidth = width * y;
                if (dataTypeTgt == DataType.GDT_Byte)
                {
                    byte* output = (byte*)tgt;
                    for (int x = 0; x < width; x++)
                        output[yMultiWidth + x] = 0;
                }
                else if (dataTypeTgt == DataType.GDT_UInt16)
                {
                    ushort* output = (ushort*)tgt;
                    for (int x = 0; x < width; x++)
                        output[yMultiWidth + x] = 0;
                }
                else
                {
                    short* output = (short*)tgt;
                    for (int x = 0; x < width; x++)
                        output[yMultiWidth + x] = 0;
                }
            }

            // Each interior row clears its left windowSizeDelta columns, computes the columns from
            // windowSizeDelta to width - windowSizeDelta - 1, then clears its right border.
            for (int y = windowSizeDelta; y < height - windowSizeDelta; y++)
            {
                int yMultiWidth = width * y;
                if (dataTypeTgt == DataType.GDT_Byte)
                {
                    byte* output = (byte*)tgt;
                    for (int x = 0; x < windowSizeDelta; x++)
                        output[yMultiWidth + x] = 0;
                }
                else if (dataTypeTgt == DataType.GDT_UInt16)
                {
                    ushort* output = (ushort*)tgt;
                    for (int x = 0; x < windowSizeDelta; x++)
                        output[yMultiWidth + x] = 0;
                }
                else
                {
                    short* output = (short*)tgt;
                    for (int x = 0; x < windowSizeDelta; x++)
                        output[yMultiWidth + x] = 0;
                }

                for (int x = windowSizeDelta; x < width - windowSizeDelta; x++)
                {
                    c = 0;
                    // The window spans rows y - windowSizeDelta to y + windowSizeDelta and the
                    // same span of columns around x; the indexes stay inside the buffer because x
                    // and y are at least windowSizeDelta from every edge.
                    for (int j = y - windowSizeDelta; j <= y + windowSizeDelta; j++)
                    {
                        int jMultiWidth = width * j;
                        for (int i = x - windowSizeDelta; i <= x + windowSizeDelta; i++)
                        {
                            // Samples are widened to float according to the source type; any type
                            // other than Byte or UInt16 is read as signed 16-bit.
                            array[c] = dataTypeA == DataType.GDT_Byte ? 
                                ((byte*)srcA)[i + jMultiWidth] : dataTypeA == DataType.GDT_UInt16 ? 
                                (float)((ushort*)srcA)[i + jMultiWidth] : ((short*)srcA)[i + jMultiWidth];
                            c++;
                        }
                    }
                    if (weighted)
                        Numeric.AvrWeighted(array, weightingFactor, windowArea, out blockAverageA);
                    else
                        Numeric.Avr(array, windowArea, out blockAverageA);
                    // The average is truncated to int before the DN-to-physical conversion, so an
                    // average of 12.8 is looked up as DN 12.
                    if (usePhysical)
                        blockAverageA = getPhysicalA(chA, (int)blockAverageA, true);

                    // B goes through the same gather, average and conversion steps as A, but only
                    // when its buffer was supplied; C below is handled the same way.
                    if (srcB != IntPtr.Zero)
                    {
                        c = 0;
                        for (int j = y - windowSizeDelta; j <= y + windowSizeDelta; j++)
                        {
                            int jMultiWidth = width * j;
                            for (int i = x - windowSizeDelta; i <= x + windowSizeDelta; i++)
                            {
                                arrayB[c] = dataTypeB == DataType.GDT_Byte ? 
                                    ((byte*)srcB)[i + jMultiWidth] : dataTypeB == DataType.GDT_UInt16 ? 
                                    (float)((ushort*)srcB)[i + jMultiWidth] : ((short*)srcB)[i + jMultiWidth];
                                c++;
                            }
                        }
                        if (weighted)
                            Numeric.AvrWeighted(arrayB, weightingFactor, windowArea, out blockAverageB);
                        else
                            Numeric.Avr(arrayB, windowArea, out blockAverageB);
                        if (usePhysical)
                            blockAverageB = getPhysicalB(chB, (int)blockAverageB, true);
                    }
                    if (srcC != IntPtr.Zero)
                    {
                        c = 0;
                        for (int j = y - windowSizeDelta; j <= y + windowSizeDelta; j++)
                        {
                            int jMultiWidth = width * j;
                            for (int i = x - windowSizeDelta; i <= x + windowSizeDelta; i++)
                            {
                                arrayC[c] = dataTypeC == DataType.GDT_Byte ? 
                                    ((byte*)srcC)[i + jMultiWidth] : dataTypeC == DataType.GDT_UInt16 ? 
                                    (float)((ushort*)srcC)[i + jMultiWidth] : ((short*)srcC)[i + jMultiWidth];
                                c++;
                            }
                        }
                        if (weighted)
                            Numeric.AvrWeighted(arrayC, weightingFactor, windowArea, out blockAverageC);
                        else
                            Numeric.Avr(arrayC, windowArea, out blockAverageC);
                        if (usePhysical)
                            blockAverageC = getPhysicalC(chC, (int)blockAverageC, true);
                    }

                    // 演算
                    if (blockAverageA == float.MinValue || blockAverageB == float.MinValue || blockAverageC == float.MinValue)
                        result = 0;
                    else if (formula == 0)  // 引き算
                        result = (float)((blockAverageA - blockAverageB) * gain + offset);
                    else if (formula == 1)  // 絶対値を取った差分
                        result = (float)(Math.Abs(blockAverageA - blockAverageB) * gain + offset);
                    else if (formula == 2)  // 割り算
                        result = (blockAverageB != 0 ? (float)(blockAverageA / blockAverageB * gain + offset) : 0);
                    else if (formula == 3)  // 相関係数
                        result = (blockAverageA + blockAverageB != 0 ? (float)((blockAverageA - blockAverageB) / (blockAverageA + blockAverageB) * gain + offset) : 0);
                    else if (formula == 4)  // 相互相関
                        result = (float)(Numeric.Correlation(array, arrayB, windowArea) * gain + offset);
                    else
                    {
                        // 任意
                        try
                        {
                            // Any other formula number calls a static method named EVal on
                            // formulaType through reflection, with the three averages boxed as
                            // floats, and unboxes its result as float. Any exception, including a
                            // missing method or a return type other than float, makes the pixel 0.
                            result = (float)formulaType.InvokeMember("EVal", BindingFlags.InvokeMethod,
                                null, null, new object[] { blockAverageA, blockAverageB, blockAverageC }) * gain + offset;
                        }
                        catch{ result = 0; }
                    }

                    // 計算結果を出力
                    if (dataTypeTgt == DataType.GDT_Byte)
                    {
                        ((byte*)tgt)[width * y + x] = (byte)(result > 255 ? 255 : result < 0 ? 0 : result);
                    }
                    else if (dataTypeTgt == DataType.GDT_UInt16)
                    {
                        ((ushort*)tgt)[width * y + x] = (ushort)(result > 65535 ? 65535 : result < 0 ? 0 : result);
                    }
                    else
                    {
                        ((short*)tgt)[width * y + x] = (short)(result > 32767 ? 32767 : result < -32768 ? -32768 : result);
                    }
                }
                // Each result above was clamped to the target type's range and then cast, which
                // truncates toward zero (12.7 is stored as 12 for Byte); the last windowSizeDelta
                // columns of the row are zeroed here.
                if (dataTypeTgt == DataType.GDT_Byte)
                {
                    byte* output = (byte*)tgt;
                    for (int x = width - windowSizeDelta; x < width; x++)
                        output[yMultiWidth + x] = 0;
                }
                else if (dataTypeTgt == DataType.GDT_UInt16)
                {
                    ushort* output = (ushort*)tgt;
                    for (int x = width - windowSizeDelta; x < width; x++)
                        output[yMultiWidth + x] = 0;
                }
                else
                {
                    short* output = (short*)tgt;
                    for (int x = width - windowSizeDelta; x < width; x++)
                        output[yMultiWidth + x] = 0;
                }
            }

            // Bottom border: the last windowSizeDelta rows are zeroed; in strip mode these are the
            // rows that the next strip overwrites.
            for (int y = height - windowSizeDelta; y < height; y++)
            {
                int yMultiWidth = width * y;
                if (dataTypeTgt == DataType.GDT_Byte)
                {
                    byte* output = (byte*)tgt;
                    for (int x = 0; x < width; x++)
                        output[yMultiWidth + x] = 0;
                }
                else if (dataTypeTgt == DataType.GDT_UInt16)
                {
                    ushort* output = (ushort*)tgt;
                    for (int x = 0; x < width; x++)
                        output[yMultiWidth + x] = 0;
                }
                else
                {
                    short* output = (short*)tgt;
                    for (int x = 0; x < width; x++)
                        output[yMultiWidth + x] = 0;
                }
            }

        }


        /// <summary>
        /// 画像演算(1画素間について)
        /// </summary>
        public bool BandsCalculate(string tmpFileName, int bandA, int bandB,
            int bandsFormula, float outputMin, float outputMax, bool usePhysical = false)
        {
            // The output has one band of this image's own data type and size, while its enhance
            // info is always created for GDT_Byte; gain and offset below also use this image's
            // data type.
            saveHandler = new FileSaveHandler(
                this.DataType, 1, this.Width, this.Height, null,
                new InfoFile(1, new string[] { FileInfo.各バンドの説明[bandA] + ":" + FileInfo.各バンドの説明[bandB] },
                    new string[] { FileInfo.元データ[bandA] + ":" + FileInfo.元データ[bandB] },
                    new InfoFile.物理量情報[] { new InfoFile.物理量情報("計算結果", "", InfoFile.FormulaType.線形,
                        CalculationParameter.GetGainInv(DataType, outputMin, outputMax), outputMin, 0, 0, 0, 0) }, null),
                new InfoEnhance(DataType.GDT_Byte), MapInfo, null, null, tmpFileName);
            // If the output could not be created, false is returned without a message.
            if (saveHandler.IsDisposed)
                return false;

            // GAINとOFFSET
            float gain = CalculationParameter.GetGain(DataType, outputMin, outputMax);
            float offset = CalculationParameter.GetOffset(DataType, outputMin, outputMax);

            IntPtr tgt;
            // Non-interleaved bands are computed in one call; interleaved ones are read in strips.
            if (!Interleaved)
            {
                // バンド非網羅の場合
                tgt = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * Height * DataTypeSize);
                bandsCalculate_core(data[bandA], data[bandB], tgt, Width, Height, bandsFormula, gain, offset, usePhysical, bandA, bandB);
                saveHandler.WriteImage(0, 0, 0, Width, Height, tgt, 0);
            }
            else
            {
                // バンド網羅の場合
                int blockSize = (int)Math.Ceiling((double)Height / processBlockNumber);
                // All three buffers use this image's DataTypeSize because both source bands and
                // the output share DataType.
                tgt = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * blockSize * DataTypeSize);
                IntPtr srcA = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * blockSize * DataTypeSize);
                IntPtr srcB = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * blockSize * DataTypeSize);

                // メモリ不足を防ぐため、画像を小さくして処理していきます
                for (int y = 0; y < Height; y += blockSize)
                {
                    // Per-pixel formulas need no neighbours, so strips do not overlap. With Height
                    // 100 and processBlockNumber 3, blockSize is 34 and strips start at 0, 34 and
                    // 68, the last holding 32 rows.
                    int tmpHeight = blockSize + y > Height ? Height - y : blockSize;
                    getPartialImage(bandA, srcA, 0, y, Width, tmpHeight);
                    getPartialImage(bandB, srcB, 0, y, Width, tmpHeight);
                    bandsCalculate_core(srcA, srcB, tgt, Width, tmpHeight, bandsFormula, gain, offset, usePhysical, bandA, bandB);
                    saveHandler.WriteImage(0, 0, y, Width, tmpHeight, tgt, 0);
                }
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(srcA);
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(srcB);

            }
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(tgt);
            saveHandler.CloseAndDispose();
            return true;
        }


        unsafe private void bandsCalculate_core(IntPtr srcA, IntPtr srcB, IntPtr tgt, int width, int height,
            int bandsFormula, float gain, float offset, bool usePhysical, int bandA, int bandB)
        {
            // All num samples are computed with no border, since each output pixel depends only on
            // the same pixel of both bands.
            int num = width * height;

            // Physical conversion is switched off for the whole call if either band lacks a
            // quantity conversion, so both bands are always compared in the same units.
            if (!FileInfo.QuantEnabled(bandA) || !FileInfo.QuantEnabled(bandB))
                usePhysical = false;

            float physicalA, physicalB, temp;

            // The three branches differ only in sample type and clamp limits: Byte, UInt16, and
            // any other type read and written as Int16.
            if (DataType == DataType.GDT_Byte)
            {
                byte* output = (byte*)tgt;
                byte* inputA = (byte*)srcA;
                byte* inputB = (byte*)srcB;
                for (int i = 0; i < num; i++)
                {
                    if (usePhysical)
                    {
                        physicalA = FileInfo.GetPhysicalQuantFromDN(bandA, inputA[i], true);
                        physicalB = FileInfo.GetPhysicalQuantFromDN(bandB, inputB[i], true);
                    }
                    else
                    {
                        physicalA = inputA[i];
                        physicalB = inputB[i];
                    }

                    // Formula 0 is A - B. Formula 1 is A / B, or 0 when B is 0. Any other value
                    // gives (A - B) / (A + B), which is 0 when either band or their sum is 0; e.g.
                    // A 60 and B 20 give 40 / 80 = 0.5 before gain and offset.
                    if (bandsFormula == 0)
                        temp = (float)((physicalA - physicalB) * gain + offset);
                    else if (bandsFormula == 1)
                        temp = (physicalB != 0 ? (float)(physicalA / physicalB * gain + offset) : 0);
                    else
                        temp = (physicalA + physicalB != 0 && physicalA != 0 && physicalB != 0 ?
                            (float)((physicalA - physicalB) / (physicalA + physicalB) * gain + offset) : 0);

                    // Values of 256 and above saturate to 255, negatives become 0, and the rest
                    // are truncated, so 254.9 is stored as 254.
                    if (temp >= 256) output[i] = 255;
                    else if (temp < 0) output[i] = 0;
                    else output[i] = (byte)temp;
                }
            }
            else if (DataType == DataType.GDT_UInt16)
            {
                ushort* output = (ushort*)tgt;
                ushort* inputA = (ushort*)srcA;
                ushort* inputB = (ushort*)srcB;
                for (int i = 0; i < num; i++)
                {
                    if (usePhysical)
                    {
                        physicalA = FileInfo.GetPhysicalQuantFromDN(bandA, inputA[i], true);
                        physicalB = FileInfo.GetPhysicalQuantFromDN(bandB, inputB[i], true);
                    }
                    else
                    {
                        physicalA = inputA[i];
                        physicalB = inputB[i];
                    }

                    if (bandsFormula == 0)
                        temp = (float)((physicalA - physicalB) * gain + offset);
                    else if (bandsFormula == 1)
                        temp = (physicalB != 0 ? (float)(physicalA / physicalB * gain + offset) : 0);
                    else
                        temp = (physicalA + physicalB != 0 && physicalA != 0 && physicalB != 0 ?
                             (float)((physicalA - physicalB) / (physicalA + physicalB) * gain + offset) : 0);

                    // The same clamping applies to unsigned 16-bit: 65536 and above give 65535.
                    if (temp >= 65536) output[i] = 65535;
                    else if (temp < 0) output[i] = 0;
                    else output[i] = (ushort)temp;
                }
            }
            else
            {
                short* output = (short*)tgt;
                short* inputA = (short*)srcA;
                short* inputB = (short*)srcB;
                for (int i = 0; i < num; i++)
                {
                    if (usePhysical)
                    {
                        physicalA = FileInfo.GetPhysicalQuantFromDN(bandA, inputA[i], true);
                        physicalB = FileInfo.GetPhysicalQuantFromDN(bandB, inputB[i], true);
                    }
                    else
                    {
                        physicalA = inputA[i];
                        physicalB = inputB[i];
                    }

                    if (bandsFormula == 0)
                        temp = (float)((physicalA - physicalB) * gain + offset);
                    else if (bandsFormula == 1)
                        temp = (physicalB != 0 ? (float)(physicalA / physicalB * gain + offset) : 0);
                    else
                        temp = (physicalA + physicalB != 0 && physicalA != 0 && physicalB != 0 ?
                             (float)((physicalA - physicalB) / (physicalA + physicalB) * gain + offset) : 0);

                    // The signed 16-bit range is -32768 to 32767; in-range values are truncated
                    // toward zero, so -3.7 becomes -3.
                    if (temp >= 32768) output[i] = 32767;
                    else if (temp < -32768) output[i] = -32768;
                    else output[i] = (short)temp;
                }
            }
        }

    }
}
