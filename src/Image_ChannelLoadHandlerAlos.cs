/*
 * Reads ALOS CEOS image files for one sensor band. The constructor reads the image file's
 * descriptor fields: header length, sensor, line count, line stride, per-line prefix and bytes per
 * pixel. It then opens the matching LED leader file beside the image to build UTM map information.
 * GetImage and GetPartialImage fill caller memory through readImage, which seeks line by line into
 * the open stream; with conversion enabled they read into a temporary unmanaged buffer first and
 * pass it to convertFromByte or convertFromUInt16. UpdateFileInfoFromMetadata reads calibration
 * from the leader stream, so after Dispose, or without a leader file, it leaves the file
 * information unchanged.
 */
namespace Eisei
{
    public partial class Image
    {
        /// <summary>
        /// ALOS CEOS形式のイメージファイルの内容をロードするハンドラ
        /// </summary>
        public partial class ChannelLoadHandlerAlos : ChannelLoadHandler
        {
            /// <summary>
            /// Sensor identified from the six-character descriptor field; it selects the prefix
            /// offset, the leader-file offsets for zone, coordinates and calibration, and whether
            /// calibration is linear or logarithmic.
            /// </summary>
            enum SensorType
            {
                prism,
                avnir2,
                palsar,
                palsar2,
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
            public ChannelLoadHandlerAlos(string fileName, int ch, OSGeo.GDAL.DataType dataTypeConvert, bool autoConvert = false, float a = 1.0f, float b = 0.0f)
            {
                this.engine = Engine.AlosCeos;

                //ファイルを開く
                try
                {
                    // Both readers stay open for the life of the handler, because readImage and
                    // the metadata methods seek into them later. Any failure in this block
                    // disposes what was already opened and rethrows with a prefixed message.
                    stm = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    binr = new System.IO.BinaryReader(stm);

                    //ヘッダデータサイズを取得
                    stm.Seek(8, System.IO.SeekOrigin.Begin);
                    // The four bytes at offset 8 are read little-endian by BinaryReader and passed
                    // through Numeric.EndianReverse; readImage uses the result as the byte offset
                    // of the first image line.
                    header = (int)Numeric.EndianReverse(binr.ReadUInt32());

                    //センサーの種類を判定
                    stm.Seek(48, System.IO.SeekOrigin.Begin);
                    string desc = new string(binr.ReadChars(6));
                    // Any identifier other than the four recognized ones throws, and the catch
                    // below turns that into a disposed handler and a prefixed exception.
                    if (desc == "AL PSM")
                        sensor = SensorType.prism;
                    else if (desc == "AL AV2")
                    {
                        sensor = SensorType.avnir2;
                        stm.Seek(63, System.IO.SeekOrigin.Begin);
                        // The band digit at offset 63 becomes a zero-based index, e.g. '3' gives
                        // 2. UpdateFileInfoFromMetadata uses this index to step 16 bytes per band
                        // through the calibration table.
                        band = binr.ReadChar() - '1';
                    }
                    else if (desc == "AL1 PS")
                        sensor = SensorType.palsar;
                    else if (desc == "AL2 SA")
                        sensor = SensorType.palsar2;
                    else
                        throw new System.Exception("Unsupported satellite/sensor");

                    //ラスタ行数、ラスタ画素数
                    stm.Seek(180, System.IO.SeekOrigin.Begin);
                    // Both fields are six ASCII digits, and int.Parse throws on blanks or other
                    // text. readImage uses record as the byte distance from one image line to the
                    // next.
                    lines = int.Parse(new string(binr.ReadChars(6)));
                    record = int.Parse(new string(binr.ReadChars(6)));

                    //１画素辺りのバイト数
                    stm.Seek(224, System.IO.SeekOrigin.Begin);
                    bytePerGroup = int.Parse(new string(binr.ReadChars(4)));
                    // The prefix length sits at offset 276 for PALSAR and PALSAR-2 and at 280 for
                    // the optical sensors.
                    stm.Seek((sensor == SensorType.palsar || sensor == SensorType.palsar2) ? 276 : 280, System.IO.SeekOrigin.Begin);
                    prefix = int.Parse(new string(binr.ReadChars(4)));
                    // The 8-digit field read right after the prefix is a byte count per line, so
                    // dividing by bytePerGroup gives pixels, e.g. 00014000 with 2 bytes per pixel
                    // gives 7000.
                    pixels = int.Parse(new string(binr.ReadChars(8))) / bytePerGroup;
                }
                catch (System.Exception ex)
                {
                    Dispose();
                    throw new System.Exception("ChannelCoreReaderAlos:" + ex.Message);
                }

                // readImage handles only one or two bytes per pixel, and any bytePerGroup other
                // than 1 is treated as unsigned 16-bit. dataType records the requested converted
                // type, kept apart from the stored type.
                this.width = pixels;
                this.height = lines;
                if (bytePerGroup == 1)
                    dataTypeOriginal = OSGeo.GDAL.DataType.GDT_Byte;
                else
                    dataTypeOriginal = OSGeo.GDAL.DataType.GDT_UInt16;
                this.dataType = dataTypeConvert;

                //基本情報ファイルを開く
                string palaFileName = Numeric.GetDirectoryName(fileName) + "LED" + fileName.Substring(fileName.LastIndexOf("-AL"));
                // The leader file name is the image's directory plus "LED" plus everything from
                // the last "-AL" in the path, e.g. IMG-01-ALxxxx becomes LED-ALxxxx; a path
                // without "-AL" makes Substring throw. A missing leader file is not an error: its
                // name is kept in MissingHeaderFile and lstm stays null.
                try
                {
                    lstm = new System.IO.FileStream(palaFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    lbinr = new System.IO.BinaryReader(lstm);
                }
                catch
                {
                    MissingHeaderFile = palaFileName;
                }

                //地図情報を取得
                try
                {
                    // Any failure here, including a null leader stream, leaves mapInfo null
                    // instead of failing construction. Southern scenes add 60 to the zone handed
                    // to ProjectionParameter, e.g. zone 54 south is passed as 114.
                    int utmZone;
                    bool northHemi;
                    double[] gt;
                    getMapInfoUtm(out utmZone, out northHemi, out gt);
                    mapInfo = new InfoMap(new InfoMap.ProjectionParameter()
                    {
                        Coordinate = InfoMap.Coordinate.utm,
                        Zone = utmZone + (northHemi ? 0 : 60),
                        Datum = InfoMap.Datum.wgs84,
                    }.ToWktString(), gt);
                }
                catch
                {
                    mapInfo = null;
                }

                initConvertParameters(autoConvert, a, b);
            }

            /// <summary>
            /// ALOSの基本情報ファイルから座標情報を取得
            /// </summary>
            /// <param name="utmZone">UTM座標系のゾーンNo.を返す変数(EPSGベース)</param>
            /// <param name="northHemi">UTM座標系の北半球か否か（trueで北半球）を返す変数</param>
            /// <param name="geoTransform">UTMの参照座標・スケールの情報を返す変数(geoTransformのみで表現する形式)</param>
            private void getMapInfoUtm(out int utmZone, out bool northHemi, out double[] geoTransform)
            {
                // Zone and hemisphere come from fixed leader-file offsets that differ between SAR
                // and optical sensors. The six geotransform coefficients are filled only for a
                // zone above zero; otherwise all six stay 0.0.
                int value = 0;

                //UTMゾーン、半球の取得
                if (sensor == SensorType.palsar || sensor == SensorType.palsar2)
                {
                    lstm.Seek(5292, System.IO.SeekOrigin.Begin);
                    utmZone = int.Parse(new string(lbinr.ReadChars(4)));
                    lstm.Seek(5312, System.IO.SeekOrigin.Begin);
                    value = int.Parse(new string(lbinr.ReadChars(10)));
                }
                else
                {
                    lstm.Seek(9452, System.IO.SeekOrigin.Begin);
                    value = int.Parse(new string(lbinr.ReadChars(4)));
                    utmZone = int.Parse(new string(lbinr.ReadChars(12)));
                }
                // Only a hemisphere value of 0 counts as northern; any other number selects the
                // south.
                northHemi = (value == 0);

                //参照座標を取得
                geoTransform = new double[6];
                if (utmZone > 0)
                {
                    //全天球中心グリッド座標では正しく求められな場合があったので、隅グリッド座標を使用する
                    if (sensor == SensorType.palsar || sensor == SensorType.palsar2)
                    {
                        // Eight 16-character fields start at 5760. The first, second and last
                        // pairs give three coordinate pairs, and the fifth and sixth fields are
                        // skipped.
                        lstm.Seek(5760, System.IO.SeekOrigin.Begin);
                        var lat0 = double.Parse(new string(lbinr.ReadChars(16)));
                        var lon0 = double.Parse(new string(lbinr.ReadChars(16)));
                        var lat1 = double.Parse(new string(lbinr.ReadChars(16)));
                        var lon1 = double.Parse(new string(lbinr.ReadChars(16)));
                        lbinr.ReadChars(16);
                        lbinr.ReadChars(16);
                        var lat2 = double.Parse(new string(lbinr.ReadChars(16)));
                        var lon2 = double.Parse(new string(lbinr.ReadChars(16)));
                        // Point 0 becomes the origin. The difference to point 1, spread over
                        // pixels, gives the per-column step, and the difference to point 2, spread
                        // over lines, gives the per-row step; all are scaled by 1000. E.g. lon0
                        // 300.0, lon1 370.0 and 7000 pixels give a column step of 70 * 1000 / 7000
                        // = 10.
                        geoTransform[0] = lon0 * 1000.0; //x0
                        geoTransform[3] = lat0 * 1000.0; //y0
                        geoTransform[1] = (lon1 - lon0) * 1000.0 / (double)pixels;  //x1
                        geoTransform[2] = (lon2 - lon0) * 1000.0 / (double)lines;  //x2
                        geoTransform[4] = (lat1 - lat0) * 1000.0 / (double)pixels;  //y1
                        geoTransform[5] = (lat2 - lat0) * 1000.0 / (double)lines;  //y2
                    }
                    else
                    {
                        // Six big-endian doubles from 11276 describe an affine mapping; b1 and b2
                        // are shifted by 0.5 before the mapping is inverted below.
                        lstm.Seek(11276, System.IO.SeekOrigin.Begin);
                        var UTM_CP_A11 = Numeric.EndianReverse(lbinr.ReadDouble());  //"1.0," a11
                        var UTM_CP_A12 = Numeric.EndianReverse(lbinr.ReadDouble());  //"0.0," a12
                        var UTM_CP_A21 = Numeric.EndianReverse(lbinr.ReadDouble());  //"0.0," a21
                        var UTM_CP_A22 = Numeric.EndianReverse(lbinr.ReadDouble());  //"-1.0," a22
                        var UTM_CP_B1 = Numeric.EndianReverse(lbinr.ReadDouble()) - 0.5;  //"0.0," b1
                        var UTM_CP_B2 = Numeric.EndianReverse(lbinr.ReadDouble()) - 0.5;  //"0.0" b2

                        // Inverting the 2x2 matrix and scaling by 1000 gives the geotransform.
                        // E.g. a11 1, a12 0, a21 0, a22 -1 and raw b1 = b2 = 0 (so -0.5 after the
                        // shift) give det -1000, column step 1000, row step -1000, X0 500 + 500000
                        // = 500500 and Y0 -500, plus 10000000 in the south. The added values are
                        // the usual UTM false easting and southern false northing.
                        double det = 1000.0 / (UTM_CP_A11 * UTM_CP_A22 - UTM_CP_A12 * UTM_CP_A21);
                        geoTransform[0] = (UTM_CP_A12 * UTM_CP_B2 - UTM_CP_A22 * UTM_CP_B1) * det + 500000.0;  //X0
                        geoTransform[1] = UTM_CP_A22 * det;  //X1　列への移動
                        geoTransform[2] = -UTM_CP_A12 * det;  //X2　行への移動
                        geoTransform[3] = (UTM_CP_A21 * UTM_CP_B1 - UTM_CP_A11 * UTM_CP_B2) * det + (northHemi ? 0 : 10000000);  //Y0
                        geoTransform[4] = -UTM_CP_A21 * det;  //Y1　列への移動
                        geoTransform[5] = UTM_CP_A11 * det;  //Y2　行への移動
                    }
                }
            }

            /// <summary>
            /// リソースを解放
            /// </summary>
            public override void Dispose()
            {
                // Repeated calls return at once. Readers are closed before their streams and every
                // field is nulled, so later reads throw; GetImage and GetPartialImage turn that
                // into false, and UpdateFileInfoFromMetadata ignores it.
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
            /// <param name="paletteInfo">取得したパレット情報を返す変数(1層のみ)、ALOSはパレット情報がないので、常にnullを返す</param>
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
                    // Calibration is written only when conversion was not enabled. Any read or
                    // parse failure, including a null leader stream, is swallowed and leaves
                    // fileInfo untouched.
                    if (!conv_enabled)
                    {
                        //図表16 真値変換式の分類
                        //図表17 各センサーの変換式と変換係数
                        bool linearTrans;
                        float slope, bias;
                        // Optical sensors get a linear formula from two 8-character fields, with
                        // AVNIR-2 stepping 16 bytes per band, e.g. band index 2 reads from 16774.
                        // SAR sensors get a logarithmic dB formula with slope fixed at 20 and a
                        // 16-character bias at a sensor-specific offset.
                        if (sensor == SensorType.prism)
                        {
                            linearTrans = true;
                            lstm.Seek(16742, System.IO.SeekOrigin.Begin);
                            slope = float.Parse(new string(lbinr.ReadChars(8)));
                            bias = float.Parse(new string(lbinr.ReadChars(8)));
                        }
                        else if (sensor == SensorType.avnir2)
                        {
                            linearTrans = true;
                            lstm.Seek(16742 + band * 16, System.IO.SeekOrigin.Begin);
                            slope = float.Parse(new string(lbinr.ReadChars(8)));
                            bias = float.Parse(new string(lbinr.ReadChars(8)));
                        }
                        else if (sensor == SensorType.palsar)
                        {
                            linearTrans = false;
                            lstm.Seek(19328, System.IO.SeekOrigin.Begin);
                            slope = 20.0f;
                            bias = float.Parse(new string(lbinr.ReadChars(16)));

                        }
                        else if (sensor == SensorType.palsar2)
                        {
                            linearTrans = false;
                            lstm.Seek(27520, System.IO.SeekOrigin.Begin);
                            slope = 20.0f;
                            bias = float.Parse(new string(lbinr.ReadChars(16)));

                        }
                        else
                            return;

                        if (linearTrans)
                            fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("輝度", "", InfoFile.FormulaType.線形, slope, bias, 0f, 0f, 0f, 0f));
                        else
                            fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("強度", "dB", InfoFile.FormulaType.対数, slope, bias, 0f, 0f, 0f, 0f));
                    }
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
                // Negative dimensions or an interleave below 1 return false before any allocation.
                // The output is width / interleave by height / interleave with remainders dropped,
                // e.g. 7000 x 8000 at interleave 3 gives 2333 x 2666. The pixel count times 4 must
                // fit in an int.
                if (interleave < 1 || this.width < 0 || this.height < 0)
                    return false;
                int newWidth = this.width / interleave;
                int newHeight = this.height / interleave;
                if ((long)newWidth * newHeight * (conv_enabled ? 4 : 1) > int.MaxValue)
                    return false;
                int newLength = newWidth * newHeight;

                // With conversion on, raw pixels go into a temporary unmanaged buffer of 4 bytes
                // per output pixel, enough for either stored type, and are then converted into
                // data. The buffer is freed on both the success and the failure path.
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
                    // Without conversion, raw pixels go straight to data, so the caller must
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
                // The same overflow check and buffer handling as GetImage apply.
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
                // Each output pixel is the last pixel of its interleave-by-interleave block.
                // Reading starts at row yStart + interleave - 1 and column interleave - 1, then
                // advances interleave rows and columns at a time.
                int newWidth = xSize / interleave;
                int newHeight = ySize / interleave;
                byte[] byteBuf;
                int i, pfile, porg, j, k;

                if (bytePerGroup == 1)
                {
                    //1バイトのとき
                    byteBuf = new byte[xSize];
                    // Image lines start header bytes into the file, each line is record bytes
                    // long, and its pixels begin after prefix bytes. E.g. header 720, prefix 412,
                    // record 10412, yStart 0 and interleave 2 put the first read at 720 + 412 +
                    // 10412 = 11544.
                    pfile = header + prefix + record * (yStart + interleave - 1) + xStart;
                    porg = 0;
                    for (i = 0; i < newHeight; i++)
                    {
                        stm.Seek(pfile, System.IO.SeekOrigin.Begin);
                        binr.Read(byteBuf, 0, xSize);
                        if (interleave > 1)
                        {
                            // Compacting in place works because k is never behind j, e.g.
                            // interleave 3 copies indices 2, 5 and 8 into 0, 1 and 2.
                            k = interleave - 1;
                            for (j = 0; j < newWidth; j++)
                            {
                                byteBuf[j] = byteBuf[k];
                                k += interleave;
                            }
                        }
                        System.Runtime.InteropServices.Marshal.Copy(byteBuf, 0, new System.IntPtr(data.ToInt64() + porg), newWidth);
                        pfile += record * interleave;
                        porg += newWidth;
                    }
                }
                else
                {
                    //2バイトのとき
                    byteBuf = new byte[xSize * 2];
                    int porg2;
                    // Offsets are computed in long, and the column offset counts two bytes per
                    // pixel.
                    long pfile16 = (long)header + (long)prefix + (long)record * (yStart + interleave - 1) + (long)xStart * 2;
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
                                // The two bytes of each kept sample are exchanged while
                                // compacting, the same reordering the interleave-1 branch applies
                                // to every pair, so both paths deliver samples in the same byte
                                // order.
                                byteBuf[j * 2] = byteBuf[k * 2 + 1];
                                byteBuf[j * 2 + 1] = byteBuf[k * 2];
                                k += interleave;
                            }
                        }
                        else
                        {
                            for (j = 0; j < xSize; j++)
                            {
                                byte temp;
                                temp = byteBuf[j * 2];
                                byteBuf[j * 2] = byteBuf[j * 2 + 1];
                                byteBuf[j * 2 + 1] = temp;
                            }
                        }
                        // Only newWidth samples are copied out, and porg16 advances by their byte
                        // count, so output lines are packed without padding.
                        System.Runtime.InteropServices.Marshal.Copy(byteBuf, 0, new System.IntPtr(data.ToInt64() + porg16), newWidth * 2);
                        pfile16 += record * interleave;
                        porg16 += newWidth * 2;
                    }

                }
            }
        }
    }
}
