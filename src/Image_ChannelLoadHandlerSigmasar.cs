/*
 * Reads SIGMA-SAR2 images stored as raw 8- or 16-bit pixels with no header, using the facter_m.dat
 * parameter file in the same directory for sizes, map data and calibration. The constructor opens
 * both files and reads the slant-range, geocoded and orthorectified image sizes. It then picks the
 * product and sample size by matching the image file length against each size. Map information is
 * built only for geocoded and orthorectified products. GetImage and GetPartialImage fill caller
 * memory through readImage, optionally through a temporary buffer passed to convertFromByte or
 * convertFromUInt16; both files stay open until Dispose.
 */
namespace Eisei
{
    public partial class Image
    {
        /// <summary>
        /// SIGMA-SAR2形式のイメージファイルの内容をロードするハンドラ
        /// </summary>
        public class ChannelLoadHandlerSigmasar : ChannelLoadHandler
        {
            /// <summary>
            /// Image stream and reader; readImage seeks to pixel offsets counted from byte 0.
            /// </summary>
            System.IO.FileStream stm = null;  //ストリーム
            System.IO.BinaryReader binr = null;  //バイナリストリーム
            /// <summary>
            /// Parameter file stream and reader, read at fixed offsets by the constructor,
            /// getMapInfo and UpdateFileInfoFromMetadata.
            /// </summary>
            System.IO.FileStream lstm = null;  //ストリーム（ヘッダファイル）
            System.IO.BinaryReader lbinr = null;  //バイナリストリーム（ヘッダファイル）
            /// <summary>
            /// Product chosen by the constructor from the file length; slantRange skips map
            /// information.
            /// </summary>
            ImageType imageType;  //画像種別
            enum ImageType
            {
                slantRange,
                geoCode,
                orthorectified,
            }
            /// <summary>
            /// Each image file holds a single channel.
            /// </summary>
            public override int TotalChannelCountOfThisFile
            {
                get
                {
                    return 1;
                }
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="fileName">イメージファイル名</param>
            /// <param name="ch">チャンネル番号</param>
            /// <param name="dataTypeConvert">変換した場合のデータ型</param>
            /// <param name="autoConvert">読み込んだデータを自動で変換するならtrue、しないならfalseを指定</param>
            /// <param name="a">読み込んだデータを変換する場合のスロープ(データベース値を変えないため、表示の時の値の表示で使う)</param>
            /// <param name="b">読み込んだデータを変換する場合のバイアス</param>
            public ChannelLoadHandlerSigmasar(string fileName, int ch, OSGeo.GDAL.DataType dataTypeConvert, bool autoConvert = false, float a = 1.0f, float b = 0.0f)
            {
                this.engine = Engine.SigmaSar;

                //イメージファイル（レンジ画像ファイル）を開く
                try
                {
                    // Failure to open either file disposes whatever is already open and rethrows,
                    // tagged (1) for the image and (2) for the parameter file.
                    stm = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    binr = new System.IO.BinaryReader(stm);
                }
                catch (System.Exception ex)
                {
                    Dispose();
                    throw new System.Exception("ChannelCoreReaderSigmasar:(1)" + ex.Message);
                }

                //ヘッダファイルを開く
                string headerFileName = Numeric.GetDirectoryName(fileName) + "facter_m.dat";
                // The parameter file always comes from the image's directory under the fixed name
                // facter_m.dat, so images in one directory share it.
                try
                {
                    lstm = new System.IO.FileStream(headerFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    lbinr = new System.IO.BinaryReader(lstm);
                }
                catch (System.Exception ex)
                {
                    Dispose();
                    throw new System.Exception("ChannelCoreReaderSigmasar:(2)" + ex.Message);
                }

                //レンジ画像（斜距離平面投影）のサイズを取得
                lstm.Seek(1200, System.IO.SeekOrigin.Begin);
                // Each size is 24 characters of numeric text, parsed as a double and truncated to
                // int; parse failures propagate out of the constructor.
                int slantWidth = (int)System.Convert.ToDouble(new string(lbinr.ReadChars(24)));
                int slantHeight = (int)System.Convert.ToDouble(new string(lbinr.ReadChars(24)));
                // Products are formed in long so that large sizes do not overflow before they are
                // compared with the file length.
                long slantPixel = (long)slantWidth * slantHeight;

                //ジオコードド画像のサイズを取得
                lstm.Seek(7128, System.IO.SeekOrigin.Begin);
                int geoWidth = (int)System.Convert.ToDouble(new string(lbinr.ReadChars(24)));
                int geoHeight = (int)System.Convert.ToDouble(new string(lbinr.ReadChars(24)));
                long geoPixel = (long)geoWidth * geoHeight;

                //オルソ画像のサイズを取得
                lstm.Seek(33096, System.IO.SeekOrigin.Begin);
                int orthoWidth = (int)System.Convert.ToDouble(new string(lbinr.ReadChars(24)));
                int orthoHeight = (int)System.Convert.ToDouble(new string(lbinr.ReadChars(24)));
                long orthoPixel = (long)orthoWidth * orthoHeight;

                // The first match wins, in the order slant 16-bit, slant 8-bit, geocoded 16-bit,
                // geocoded 8-bit, ortho 16-bit, ortho 8-bit. E.g. a 4000 x 3000 slant image in a
                // 24,000,000-byte file is slant 16-bit, and a 12,000,000-byte file is 8-bit unless
                // a 16-bit size matched first. A length that matches none of them disposes and
                // throws.
                long streamLength = stm.Length;
                if (streamLength == slantPixel * 2)
                {
                    //slantが16bit
                    width = slantWidth;
                    height = slantHeight;
                    dataTypeOriginal = OSGeo.GDAL.DataType.GDT_UInt16;
                    imageType = ImageType.slantRange;
                }
                else if (streamLength == slantPixel)
                {
                    //slantが8bit
                    width = slantWidth;
                    height = slantHeight;
                    dataTypeOriginal = OSGeo.GDAL.DataType.GDT_Byte;
                    imageType = ImageType.slantRange;
                }
                else if (streamLength == geoPixel * 2)
                {
                    //geoCodedが16bit
                    width = geoWidth;
                    height = geoHeight;
                    dataTypeOriginal = OSGeo.GDAL.DataType.GDT_UInt16;
                    imageType = ImageType.geoCode;
                }
                else if (streamLength == geoPixel)
                {
                    //geoCodedが8bit
                    width = geoWidth;
                    height = geoHeight;
                    dataTypeOriginal = OSGeo.GDAL.DataType.GDT_Byte;
                    imageType = ImageType.geoCode;
                }
                else if (streamLength == orthoPixel * 2)
                {
                    //orthoが16bit
                    width = orthoWidth;
                    height = orthoHeight;
                    dataTypeOriginal = OSGeo.GDAL.DataType.GDT_UInt16;
                    imageType = ImageType.orthorectified;
                }
                else if (streamLength == orthoPixel)
                {
                    //orthoが8bit
                    width = orthoWidth;
                    height = orthoHeight;
                    dataTypeOriginal = OSGeo.GDAL.DataType.GDT_Byte;
                    imageType = ImageType.orthorectified;
                }
                else
                {
                    Dispose();
                    throw new System.Exception("ChannelCoreReaderSigmasar: undefined filesize");
                }
                // dataType holds the requested converted type, while dataTypeOriginal keeps the
                // stored one chosen above.
                this.dataType = dataTypeConvert;

                //地図情報を取得
                if (imageType != ImageType.slantRange)
                {
                    // Any failure in getMapInfo leaves mapInfo null; slant-range images are not
                    // given map information here.
                    try
                    {
                        getMapInfo();
                    }
                    catch
                    {
                        mapInfo = null;
                    }
                }

                initConvertParameters(autoConvert, a, b);
            }

            /// <summary>
            /// 地図情報を取得（地図座標のみ対応）
            /// </summary>
            private void getMapInfo()
            {
                // Builds a UTM geotransform only when the image mode field at 25440 is 0; any
                // other mode leaves mapInfo as it was.
                double[] gt = new double[6];
                lstm.Seek(25440, System.IO.SeekOrigin.Begin);
                int imageMode = (int)System.Convert.ToDouble(new string(lbinr.ReadChars(24)));
                if (imageMode == 0)
                {
                    //geoCoded image = UTM座標
                    //zone No.
                    lstm.Seek(6192, System.IO.SeekOrigin.Begin);
                    int zone = (int)System.Convert.ToDouble(new string(lbinr.ReadChars(24)));

                    //grid spacing of output geo coded image
                    lstm.Seek(33144 + 0, System.IO.SeekOrigin.Begin);
                    // Three 24-character values from 33144 are multiplied by 1000. The first
                    // becomes the X origin, the second minus 10000 becomes the Y origin, and the
                    // third becomes the pixel size.
                    var gs_a_sar = 1000.0 * System.Convert.ToDouble(new string(lbinr.ReadChars(24)));  //kmで計算されているように見えるため、1000倍してメートルに再変換

                    //UTM絶対座標 coordinates of grid spacing of geo coded image
                    var gp_a_sar = 1000.0 * (System.Convert.ToDouble(new string(lbinr.ReadChars(24))) - 10000.0);  //kmで計算されているように見えるため、1000倍してメートルに再変換
                    // A negative Y origin marks the southern hemisphere, which adds 60 to the
                    // zone. E.g. a second value of 10123.4 gives 123400 and the north, while
                    // 9990.0 gives -10000 and the south.
                    bool northHemi = gp_a_sar >= 0;
                    var gp_r_sar = 1000.0 * System.Convert.ToDouble(new string(lbinr.ReadChars(24)));  //kmで計算されているように見えるため、1000倍してメートルに再変換

                    //地図情報を取得
                    gt[0] = gs_a_sar;
                    gt[3] = gp_a_sar;
                    gt[1] = gp_r_sar;
                    gt[2] = 0;
                    gt[4] = 0;
                    gt[5] = -gp_r_sar;
                    this.mapInfo = new InfoMap(new InfoMap.ProjectionParameter()
                    {
                        Coordinate = InfoMap.Coordinate.utm,
                        Zone = zone + (northHemi ? 0 : 60),
                        Datum = InfoMap.Datum.wgs84,
                    }.ToWktString(), gt);
                }
            }

            /// <summary>
            /// リソースを解放
            /// </summary>
            public override void Dispose()
            {
                // Repeated calls return at once. Readers are closed before their streams and every
                // field is nulled, so later reads throw and the public methods turn that into
                // false or silence.
                if (IsDisposed)
                    return;

                if (binr != null)
                {
                    binr.Close();
                    binr = null;
                }
                if (stm != null)
                {
                    stm.Dispose();
                    stm = null;
                }
                if (lbinr != null)
                {
                    lbinr.Close();
                    lbinr = null;
                }
                if (lstm != null)
                {
                    lstm.Dispose();
                    lstm = null;
                }

                IsDisposed = true;
            }

            /// <summary>
            /// パレット・クラス分け情報を取得
            /// </summary>
            /// <param name="paletteInfo">取得したパレット情報を返す変数(1層のみ)、SIGMA-SARはパレット情報がないので、常にnullを返す</param>
            public override void GetPaletteAndClass(out InfoPalette paletteInfo)
            {
                paletteInfo = null;
            }

            /// <summary>
            /// 取得した画像に対してファイル基本情報を更新
            /// </summary>
            /// <param name="fileInfo">読み込んでいるファイル基本情報</param>
            /// <param name="ch">チャンネル番号</param>
            public override void UpdateFileInfoFromMetadata(InfoFile fileInfo, int ch)
            {
                try
                {
                    // This always writes a logarithmic dB formula, whether or not conversion is
                    // enabled: slope fixed at 20 and bias parsed from 24 characters at 9048.
                    // Failures are swallowed and leave fileInfo untouched.
                    float slope = 20.0f;
                    lstm.Seek(9048, System.IO.SeekOrigin.Begin);
                    float bias = (float)System.Convert.ToDouble(new string(lbinr.ReadChars(24)));
                    fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("強度", "dB", InfoFile.FormulaType.対数, slope, bias, 0f, 0f, 0f, 0f));
                }
                catch
                {
                }
            }

            /// <summary>
            /// 取得した画像に対してチャンネル強調情報を更新
            /// </summary>
            /// <param name="enhanceInfo">読み込んでいるチャンネル強調情報更新</param>
            /// <param name="ch">チャンネル番号</param>
            public override void UpdateChannelEnhanceFromMetadata(ref InfoEnhance enhanceInfo, int ch)
            {
            }

            /// <summary>
            /// 取得した画像に対して共通ファイル情報・領域情報を更新
            /// </summary>
            /// <param name="fileInfo">読み込んでいるファイル基本情報</param>
            /// <param name="enhanceInfo">読み込んでいるチャンネル強調情報</param>
            /// <param name="markInfo">読み込んでいる領域情報</param>
            public override void UpdateGeneralDataFromMetaData(InfoFile fileInfo, ref InfoEnhance enhanceInfo, ref InfoMark markInfo)
            {
            }

            /// <summary>
            /// 画像全体を取得
            /// </summary>
            /// <param name="data">画像データを格納するメモリのポインタ</param>
            /// <param name="interleave">データ取得の塊の大きさ（1で全ピクセルのデータを取得）</param>
            /// <returns>データ取得の成功・失敗（失敗時はエラー発生）</returns>
            public override bool GetImage(System.IntPtr data, int interleave)
            {
                // The output size drops remainders, e.g. 4000 x 3000 at interleave 4 gives 1000 x
                // 750 = 750000 pixels. With conversion on, that needs a 3000000-byte temporary
                // buffer, and the count times 4 must fit in an int.
                if (interleave < 1 || this.width < 0 || this.height < 0)
                    return false;
                int newWidth = this.width / interleave;
                int newHeight = this.height / interleave;
                if ((long)newWidth * newHeight * (conv_enabled ? 4 : 1) > int.MaxValue)
                    return false;
                int newLength = newWidth * newHeight;

                // The temporary buffer holds 4 bytes per output pixel, enough for either stored
                // type, and is freed on both the success and the failure path.
                if (conv_enabled)
                {
                    System.IntPtr dt;
                    try
                    {
                        dt = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(newLength * 4);
                    }
                    catch
                    {
                        return false;
                    }
                    try
                    {
                        readImage(dt, 0, 0, width, height, interleave);
                        if (dataTypeOriginal == OSGeo.GDAL.DataType.GDT_Byte)
                            convertFromByte(data, dt, newLength);
                        else
                            convertFromUInt16(data, dt, newLength);
                    }
                    catch
                    {
                        System.Runtime.InteropServices.Marshal.FreeCoTaskMem(dt);
                        return false;
                    }
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(dt);
                }
                else
                {
                    // Without conversion, raw samples go straight to data, so the caller must
                    // provide room for newLength samples of the stored type.
                    try
                    {
                        readImage(data, 0, 0, width, height, interleave);
                    }
                    catch
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// 画像からイメージの一部を選択して取得
            /// </summary>
            /// <param name="data">画像データを格納するメモリポインタのポインタ</param>
            /// <param name="xstart">x座標の切り出し位置（画像全体を1としたとき0以上1未満の値）</param>
            /// <param name="ystart">y座標の切り出し位置（画像全体を1としたとき0以上1未満の値）</param>
            /// <param name="xsize">x方向切り出しサイズ</param>
            /// <param name="ysize">y方向切り出しサイズ</param>
            /// <returns>データ取得の成功・失敗（失敗時はエラー発生）</returns>
            public override bool GetPartialImage(System.IntPtr data, int xstart, int ystart, int xsize, int ysize)
            {
                // xstart and ystart reach readImage unchanged as pixel offsets, with interleave 1.
                if (xsize < 0 || ysize < 0 || (long)xsize * ysize * (conv_enabled ? 4 : 1) > int.MaxValue)
                    return false;
                int newLength = xsize * ysize;

                if (conv_enabled)
                {
                    System.IntPtr dt;
                    try
                    {
                        dt = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(newLength * 4);
                    }
                    catch
                    {
                        return false;
                    }
                    try
                    {
                        readImage(dt, xstart, ystart, xsize, ysize, 1);
                        if (dataTypeOriginal == OSGeo.GDAL.DataType.GDT_Byte)
                            convertFromByte(data, dt, newLength);
                        else
                            convertFromUInt16(data, dt, newLength);
                    }
                    catch
                    {
                        System.Runtime.InteropServices.Marshal.FreeCoTaskMem(dt);
                        return false;
                    }
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(dt);
                }
                else
                {
                    try
                    {
                        readImage(data, xstart, ystart, xsize, ysize, 1);
                    }
                    catch
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// イメージの内容をストリームから読み込み、ピクセルデータに変換
            /// </summary>
            /// <param name="data">処理データを格納するメモリポインタ（メモリはあらかじめ確保しておくこと）</param>
            /// <param name="xStart">x座標の切り出し位置（切り出す部分の左上の座標）</param>
            /// <param name="yStart">y座標の切り出し位置（切り出す部分の左上の座標）</param>
            /// <param name="xSize">x方向切り出しサイズ</param>
            /// <param name="ySize">y方向切り出しサイズ</param>
            /// <param name="interleave">データ取得の塊の大きさ（1で全ピクセルのデータを取得）</param>
            private void readImage(System.IntPtr data, int xStart, int yStart, int xSize, int ySize, int interleave)
            {
                // With no header or line prefix, a pixel's offset is (row * width + column) times
                // the sample size. The first row read is yStart + interleave - 1, the last row of
                // the first block.
                int newWidth = xSize / interleave;
                int newHeight = ySize / interleave;
                byte[] byteBuf;
                int i, pfile, porg, j, k;

                if (dataTypeOriginal == OSGeo.GDAL.DataType.GDT_Byte)
                {
                    //1バイトのとき
                    byteBuf = new byte[xSize];
                    // E.g. width 4000, yStart 0, xStart 0 and interleave 2 start at byte 4000 and
                    // step 8000 bytes per output line.
                    pfile = width * (yStart + interleave - 1) + xStart;
                    porg = 0;
                    for (i = 0; i < newHeight; i++)
                    {
                        stm.Seek(pfile, System.IO.SeekOrigin.Begin);
                        binr.Read(byteBuf, 0, xSize);
                        if (interleave > 1)
                        {
                            k = interleave - 1;
                            for (j = 0; j < newWidth; j++)
                            {
                                byteBuf[j] = byteBuf[k];
                                k += interleave;
                            }
                        }
                        System.Runtime.InteropServices.Marshal.Copy(byteBuf, 0, new System.IntPtr(data.ToInt64() + porg), newWidth);
                        pfile += width * interleave;
                        porg += newWidth;
                    }
                }
                else
                {
                    //2バイトのとき
                    byteBuf = new byte[xSize * 2];
                    int porg2;
                    // 16-bit samples are copied in file byte order without swapping. E.g. width
                    // 4000 and interleave 2 start at byte 8000 and step 16000 bytes per output
                    // line.
                    long pfile16 = (long)width * (long)(yStart + interleave - 1) * 2 + xStart * 2;
                    long porg16 = 0;
                    for (porg2 = 0; porg2 < newHeight; porg2++)
                    {
                        stm.Seek(pfile16, System.IO.SeekOrigin.Begin);
                        binr.Read(byteBuf, 0, xSize * 2);
                        if (interleave > 1)
                        {
                            k = interleave - 1;
                            for (j = 0; j < newWidth; j++)
                            {
                                // Compacting in place keeps both bytes of sample k, the last in
                                // each block. k never falls behind j, so no sample is overwritten
                                // before it is read.
                                byteBuf[j * 2] = byteBuf[k * 2];
                                byteBuf[j * 2 + 1] = byteBuf[k * 2 + 1];
                                k += interleave;
                            }
                        }
                        // Output lines are packed at newWidth * 2 bytes, with no padding between
                        // them.
                        System.Runtime.InteropServices.Marshal.Copy(byteBuf, 0, new System.IntPtr(data.ToInt64() + porg16), newWidth * 2);
                        pfile16 += width * interleave * 2;
                        porg16 += newWidth * 2;
                    }
                }
            }
        }
    }
}
