/*
 * Reads a single-channel image file whose header fields sit at fixed byte offsets and whose pixels
 * are stored as 16-bit unsigned values. The constructor opens the file once, reads the image size,
 * and walks three length-prefixed blocks to find where pixel data starts. It then builds a map
 * transform and sets the conversion parameters. The FileStream and BinaryReader stay open and are
 * shared by every later read until Dispose closes them. When conversion is enabled, GetImage and
 * GetPartialImage read into a temporary buffer of 4 bytes per pixel and convert it into the
 * caller's buffer; otherwise they read straight into the caller's buffer.
 */
namespace Eisei
{
    public partial class Image
    {
        /// <summary>
        /// Himawari横取り配信形式のイメージファイルの内容をロードするハンドラ
        /// </summary>
        public partial class ChannelLoadHandlerHimawari : ChannelLoadHandler
        {
            /// <summary>
            /// Opened in the constructor and kept open for the handler's lifetime. Every read seeks
            /// to an absolute offset first, so results do not depend on the order of earlier reads.
            /// </summary>
            System.IO.FileStream stm = null;  //ストリーム
            System.IO.BinaryReader binr = null;  //バイナリストリーム
            /// <summary>
            /// Byte offset computed once in the constructor from the three block lengths.
            /// </summary>
            int imageDataLoc;  //画像データの位置
            public override int TotalChannelCountOfThisFile
            {
                get
                {
                    // The format carries exactly one channel, so this is fixed at 1.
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
            public ChannelLoadHandlerHimawari(string fileName, int ch, OSGeo.GDAL.DataType dataTypeConvert, bool autoConvert = false, float a = 1.0f, float b = 0.0f)
            {
                this.engine = Engine.Himawari;

                //イメージファイルを開く
                try
                {
                    stm = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    binr = new System.IO.BinaryReader(stm);
                }
                catch (System.Exception ex)
                {
                    // Dispose runs before rethrowing so a partly opened stream is released. The
                    // "(1)" and "(2)" prefixes tell the open stage apart from the header-parsing
                    // stage.
                    Dispose();
                    throw new System.Exception("ChannelCoreReaderHimawari:(1)" + ex.Message);
                }

                try
                {
                    //レンジ画像のサイズを取得
                    stm.Seek(287, System.IO.SeekOrigin.Begin);
                    // Width and height are consecutive UInt16 values starting at offset 287, so
                    // each is at most 65535. Raw pixels are always UInt16; dataType holds the type
                    // that conversion produces.
                    width = binr.ReadUInt16();
                    height = binr.ReadUInt16();
                    dataTypeOriginal = OSGeo.GDAL.DataType.GDT_UInt16;
                    this.dataType = dataTypeConvert;

                    //画像データの始まりの位置を取得
                    stm.Seek(1052, System.IO.SeekOrigin.Begin);
                    // Each block length is read from 1052 plus the sum of the lengths before it.
                    // For example, lengths of 100, 200 and 300 are read at offsets 1052, 1152 and
                    // 1352.
                    var headerBlockLen = binr.ReadUInt16();
                    stm.Seek(1052 + headerBlockLen, System.IO.SeekOrigin.Begin);
                    var observationBlockLen = binr.ReadUInt16();
                    stm.Seek(1052 + headerBlockLen + observationBlockLen, System.IO.SeekOrigin.Begin);
                    var navigationBlockLen = binr.ReadUInt16();
                    // Continuing the example: 1051 + 100 + 200 + 300 + 259 = 1910.
                    imageDataLoc = 1051 + headerBlockLen + observationBlockLen + navigationBlockLen + 259;
                }
                catch (System.Exception ex)
                {
                    Dispose();
                    throw new System.Exception("ChannelCoreReaderHimawari:(2)" + ex.Message);
                }

                //地図情報を取得
                try
                {
                    double[] gt;
                    getMapInfo(out gt);
                    mapInfo = new InfoMap(new InfoMap.ProjectionParameter()
                    {
                        Coordinate = InfoMap.Coordinate.geos,
                        Datum = InfoMap.Datum.wgs84,
                    }.ToWktString(), gt);
                }
                catch
                {
                    // Any failure while reading map fields leaves the image loadable without
                    // georeferencing rather than aborting construction.
                    mapInfo = null;
                }

                // Runs last, after dataType, width and height are set.
                initConvertParameters(autoConvert, a, b);
            }

            /// <summary>
            /// 地図情報を取得
            /// </summary>
            /// <param name="geoTransform">取得した地図情報を返す変数</param>
            private void getMapInfo(out double[] geoTransform)
            {
                // Reads two UInt32 values, each shifted by +1, and two floats, each shifted by
                // -0.5, from consecutive 4-byte slots at offsets 343 through 355.
                stm.Seek(343, System.IO.SeekOrigin.Begin);
                double COFF = (double)binr.ReadUInt32() + 1;
                stm.Seek(347, System.IO.SeekOrigin.Begin);
                double LFOR = (double)binr.ReadUInt32() + 1;
                stm.Seek(351, System.IO.SeekOrigin.Begin);
                double CFAC = binr.ReadSingle() - 0.5;
                stm.Seek(355, System.IO.SeekOrigin.Begin);
                double LFAC = binr.ReadSingle() - 0.5;

                stm.Seek(1009, System.IO.SeekOrigin.Begin);
                // Signed Int16 at offset 1009; it feeds only the Y origin below.
                int subsatlongitude = binr.ReadInt16() - 1;  //なぜか0を指定したときに0となるため、-1(計算上は可逆だから気にする必要ない)

                //参照座標などを元に座標を取得する
                geoTransform = new double[6];
                // Fills a GDAL-style geotransform: [0] and [3] are the origin, [1] is the pixel
                // width, [5] is the negative pixel height so rows run downward, and the rotation
                // terms are 0. Every term goes through DegreeToRadian and the same multiplier.
                geoTransform[0] = -Numeric.DegreeToRadian(CFAC * 65536.0 / COFF) * 35785863.0;  //X0
                // Example: a stored value of 65535 gives COFF 65536, so this becomes
                // DegreeToRadian(1) × 35785863 ≈ 624581.
                geoTransform[1] = Numeric.DegreeToRadian(65536.0 / COFF) * 35785863.0;  //X1
                geoTransform[2] = 0;  //X2
                // The Y origin offsets LFAC by the value read at 1009, and its scale uses LFOR in
                // the same way the X terms use COFF.
                geoTransform[3] = Numeric.DegreeToRadian((LFAC - subsatlongitude) * 65536.0 / LFOR) * 35785863.0;  //Y0
                geoTransform[4] = 0;  //Y1
                geoTransform[5] = -Numeric.DegreeToRadian(65536.0 / LFOR) * 35785863.0;  //Y2
            }

            /// <summary>
            /// リソースを解放
            /// </summary>
            public override void Dispose()
            {
                // Repeated calls do nothing. The constructor's failure paths call this while binr
                // may still be null, hence the null checks.
                if (IsDisposed)
                    return;

                if (binr != null)
                {
                    // The reader is closed before the stream, and each is nulled so a later pass
                    // skips it.
                    binr.Close();
                    binr = null;
                }
                if (stm != null)
                {
                    stm.Dispose();
                    stm = null;
                }

                IsDisposed = true;
            }

            /// <summary>
            /// パレット・クラス分け情報を取得
            /// </summary>
            /// <param name="paletteInfo">取得したパレット情報を返す変数(1層のみ)、ひまわりはパレット情報がないので、常にnullを返す</param>
            public override void GetPaletteAndClass(out InfoPalette paletteInfo)
            {
                // The format carries no palette, so this is always null.
                paletteInfo = null;
            }

            /// <summary>
            /// 取得した画像に対してファイル基本情報を更新
            /// </summary>
            /// <param name="fileInfo">読み込んでいるファイル基本情報</param>
            /// <param name="ch">チャンネル番号</param>
            public override void UpdateFileInfoFromMetadata(InfoFile fileInfo, int ch)
            {
                // Any read failure is swallowed and leaves fileInfo unchanged, because
                // SetPhysicalQuant is the last call on each branch.
                try
                {
                    // Calibration metadata is recorded only when conversion is off.
                    if (!conv_enabled)
                    {
                        stm.Seek(601, System.IO.SeekOrigin.Begin);
                        // The channel number is read from offset 601. The two doubles a and b
                        // follow consecutively from offset 617, ending at 633.
                        int channel_number = binr.ReadUInt16();
                        stm.Seek(617, System.IO.SeekOrigin.Begin);
                        double a = binr.ReadDouble();
                        double b = binr.ReadDouble();
                        // Channel numbers up to 6 read one more double at 633 and record a
                        // reflectance formula. Higher channels read three doubles at 633, 641 and
                        // 649, then seek back to 603 for f and record a brightness-temperature
                        // formula.
                        if (channel_number <= 6)
                        {
                            double c = binr.ReadDouble();  //ベース
                            fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("反射率", "%", InfoFile.FormulaType.AHI反射率, (float)a, (float)b, (float)c, 0f, 0f, 0f));
                        }
                        else
                        {
                            double c = binr.ReadDouble();  //L*
                            double d = binr.ReadDouble();  //波長補正
                            double e = binr.ReadDouble();  //放射補正
                            stm.Seek(603, System.IO.SeekOrigin.Begin);
                            double f = binr.ReadDouble();

                            fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("温度(雲)", "℃", InfoFile.FormulaType.AHI輝度温度, (float)a, (float)b, (float)f, (float)c, (float)d, 0f));
                        }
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
                // An interleave below 1 would divide by zero or give a negative size, so it is
                // rejected.
                if (interleave < 1 || this.width < 0 || this.height < 0)
                    return false;
                // Integer division drops partial blocks. For example, width 5501 with interleave 4
                // gives 1375 columns.
                int newWidth = this.width / interleave;
                int newHeight = this.height / interleave;
                // Conversion allocates 4 bytes per pixel, so newLength × 4 must fit in an int;
                // without conversion only the pixel count is checked.
                if ((long)newWidth * newHeight * (conv_enabled ? 4 : 1) > int.MaxValue)
                    return false;
                int newLength = newWidth * newHeight;

                if (conv_enabled)
                {
                    System.IntPtr dt;
                    try
                    {
                        // An allocation failure returns false instead of throwing.
                        dt = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(newLength * 4);
                    }
                    catch
                    {
                        return false;
                    }
                    try
                    {
                        // Reads the whole image, subsampled by interleave, into the temporary
                        // buffer, then converts newLength values into the caller's buffer.
                        readImage(dt, 0, 0, width, height, interleave);
                        convertFromUInt16(data, dt, newLength);
                    }
                    catch
                    {
                        // The temporary buffer is freed on both the failure and the success path.
                        System.Runtime.InteropServices.Marshal.FreeCoTaskMem(dt);
                        return false;
                    }
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(dt);
                }
                else
                {
                    try
                    {
                        // Without conversion, the caller's buffer receives the raw values
                        // directly.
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
                // Only the sizes are checked here; xstart and ystart go to readImage as given.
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
                        // Interleave is 1, so the output holds exactly xsize × ysize values.
                        readImage(dt, xstart, ystart, xsize, ysize, 1);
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
                        // Without conversion, the requested region is read straight into the
                        // caller's buffer, and any read failure returns false.
                        readImage(data, xstart, ystart, xsize, ysize, 1);
                    }
                    catch
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }
}
