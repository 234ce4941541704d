/*
 * Builds mosaics and performs registration, pixel tracking, shifting and block averaging on
 * satellite images. ExeMosaic reprojects every input into a temporary file on one common grid. It
 * then merges them 64 rows at a time into a GeoTIFF, and MakeMosaicParameter derives that grid
 * from the union of the inputs' extents. coregister and PixelTrack match small windows between
 * this image and a target of equal size to collect tie points. coregister applies their rounded
 * mean offset through shift, while PixelTrack writes them to text. PixelTrackModify and
 * TiePointsToImage turn such a text file into byte images, and PixelAggregate reduces resolution
 * by averaging blocks, optionally treating values as phase.
 */
using System;
using System.Runtime.InteropServices;
using OSGeo.GDAL;
using System.Windows.Forms;
using System.Drawing;

namespace Eisei {
  /// <summary>
  /// Imageクラスに、レジストレーションやモザイクなどの処理をするメソッドを定義しています。
  /// </summary>
  public partial class Image {

    #region モザイク

    /// <summary>
    /// モザイクを作成します。
    /// </summary>
    /// <param name="inputFileList">入力ファイルの文字列配列</param>
    /// <param name="targetFilename">出力ファイル名</param>
    /// <param name="targetMapInfo">出力画像の地理情報</param>
    /// <param name="width">出力幅</param>
    /// <param name="height">出力高さ</param>
    /// <param name="interpolation">補間方法</param>
    /// <param name="method">true=先の画像の非ゼロ値を優先,false=最大値</param>
    /// <returns></returns>
    public unsafe static bool ExeMosaic(
      string[] inputFileList, string targetFilename, InfoMap targetMapInfo,
      int width, int height, int interpolation, bool method = false) {

      // Index k in ds, tmps and srcData always refers to inputFileList[k], so the order of inputs
      // is also the priority order used when method is true.
      int n = inputFileList.Length;
      Dataset[] ds = new Dataset[n];
      Dataset dstmp;
      int h, d, bpc;
      DataType dt;
      int band;
      string[] tmps = new string[n];
      IntPtr[] srcData = new IntPtr[n];

      // Above this total pixel count the user is asked before anything is written, and answering
      // No leaves no temporary files behind.
      if (width * height > 280000000) {
        if (System.Windows.Forms.MessageBox.Show("" +
        "モザイク画像のサイズが大きいため、出力にたいへん時間がかかり、" +
        "正常に処理されない可能性があります。\r\n" +
        "モザイクする画像の数を減らすか、解像度を下げてモザイクすることを" +
        "おすすめします。このまま続行しますか？",
          "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) ==
          System.Windows.Forms.DialogResult.No) {
            return false;
        }
      }

      // Every input is resampled onto the same width × height grid of targetMapInfo before
      // merging, so afterwards element k of one strip buffer corresponds to element k of every
      // other.
      tmps[0] = TemporaryFile.GetNewTemporaryFileName();
      if (!Reproject(inputFileList[0], tmps[0], targetMapInfo, width, height,
        interpolation, true)) {
        return false;
      }

      ds[0] = Gdal.Open(tmps[0], Access.GA_ReadOnly);
      dt = ds[0].GetRasterBand(1).DataType;
      // Only the first input's first band decides the accepted type; later inputs must match it
      // exactly (checked below), so 8-bit and 16-bit inputs cannot be mixed.
      if (dt != DataType.GDT_Byte && dt != DataType.GDT_UInt16 &&
        dt != DataType.GDT_Int16) {
        System.Windows.Forms.MessageBox.Show(""
          + "この画像のデータ型は未対応のためモザイクできません。\r\n"
          + "モザイクは8bit,16bit整数のデータでのみ可能です。(エラーP06)",
          "エラー", System.Windows.Forms.MessageBoxButtons.OK,
          System.Windows.Forms.MessageBoxIcon.Error);
        ds[0].Dispose();
        return false;
      }

      // Bytes per sample: 1 for GDT_Byte, 2 for both 16-bit types.
      bpc = dt == DataType.GDT_Byte ? 1 : 2;
      band = ds[0].RasterCount;
      // Each buffer holds one strip of at most 64 full-width rows for all bands, e.g. width 1000,
      // 3 bands, UInt16 gives 1000·64·3·2 = 384000 bytes.
      srcData[0] = Marshal.AllocCoTaskMem(width * 64 * band * bpc);

      IntPtr tmpData;
      int wp, wk;
      try {
        // The first input was already prepared above; any failure from here on throws so the catch
        // block can release every dataset, buffer and temporary file opened so far.
        for (wp = 1; wp < n; wp++) {
          tmps[wp] = TemporaryFile.GetNewTemporaryFileName();
          if (!Reproject(inputFileList[wp], tmps[wp], targetMapInfo,
            width, height, interpolation, true)) {
            throw new Exception();
          }
          ds[wp] = Gdal.Open(tmps[wp], Access.GA_ReadOnly);
          if (ds[wp].GetRasterBand(1).DataType != dt) {
            System.Windows.Forms.MessageBox.Show(""
              + "モザイクする画像のデータ型が一致していません。\r\n"
              + "モザイクは同じ種類のデータで行ってください。(エラーP04)",
              "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            throw new Exception();
          }
          if (ds[wp].RasterCount != band) {
            System.Windows.Forms.MessageBox.Show(""
              + "モザイクする画像のチャンネル数が一致していません。\r\n"
              + "モザイクは同じ種類のデータで行ってください。(エラーP05)",
              "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            throw new Exception();
          }
          srcData[wp] = Marshal.AllocCoTaskMem(width * 64 * band * bpc);
        }
      } catch {
        // 異常終了時はメモリ解放処理、一時ファイル削除をして戻る
        for (wk = 0; wk < n; wk++) {
          if (ds[wk] != null) {
            ds[wk].Dispose();
          }
          if (srcData[wk] != null) {
            Marshal.FreeCoTaskMem(srcData[wk]);
          }
          TemporaryFile.RemoveIfTmpFile(tmps[wk]);
        }
        return false;
      }

      tmpData = Marshal.AllocCoTaskMem(width * 64 * band * bpc);
      Driver drvGTiff = Gdal.GetDriverByName("GTiff");
      // The output takes the band count and data type of the first input and the geotransform and
      // projection of the target grid.
      dstmp = drvGTiff.Create(targetFilename, width, height, band, dt, null);
      dstmp.SetGeoTransform(targetMapInfo.GeoTransform);
      dstmp.SetProjection(targetMapInfo.Projection);

      int ww, wb, wa;
      byte varbyte;
      int ps, vi;
      ushort varus;
      int jt, ji;
      short vars;
      int wv;

      // Works in 64-row strips to bound memory; d is the strip height, e.g. height 150 gives
      // strips at rows 0, 64 and 128 with d = 64, 64 and 22.
      for (h = 0; h < height; h += 64) {
        d = Math.Min(64, height - h);
        for (ww = 0; ww < n; ww++) {
          // All inputs are read with the same call shape, so their buffers share one layout and
          // can be combined element by element as flat arrays of width·d·band samples.
          ds[ww].ReadRaster(0, h, width, d, srcData[ww],
            width, d, dt, band, null, 0, 0, 0);
        }

        if (dt == DataType.GDT_Byte) {
          byte* resdat = (byte*)tmpData.ToPointer();
          // Each output sample starts at 0 and is filled by scanning the inputs in list order.
          for (wb = 0; wb < width * d * band; wb++) {
            resdat[wb] = 0;
            for (wp = 0; wp < n; wp++) {
              // サイズが2GBを超える場合はポインタ演算におのおの(int)
              varbyte = (((byte*)srcData[wp].ToPointer())[wb]);
              // Overwrite mode: the first input with a non-zero value wins and the rest are
              // skipped; if every input is 0, the output stays 0.
              if (method) {
                // 上書き処理
                if (varbyte > 0) {
                  // ゼロはNoDataとみなす。
                  resdat[wb] = varbyte;
                  break;
                }
              } else {
                // max処理
                if (resdat[wb] < varbyte) {
                  resdat[wb] = varbyte;
                }
              }
            }
          }
        } else if (dt == DataType.GDT_UInt16) {
          ushort* resdat = (ushort*)tmpData.ToPointer();
          for (wa = 0; wa < width * d * band; wa++) {
            resdat[wa] = 0;
            for (wv = 0; wv < n; wv++) {
              varus = *((ushort*)srcData[wv].ToPointer() + wa);
              if (method) {
                if (varus > 0) {
                  *((ushort*)tmpData.ToPointer() + wa) = varus;
                  break;
                }
              } else {
                if (*((ushort*)tmpData.ToPointer() + wa) < varus) {
                  *((ushort*)tmpData.ToPointer() + wa) = varus;
                }
              }
            }
          }
        } else {
          // Signed branch: because each result starts at 0, in max mode a value below zero never
          // replaces it, and in overwrite mode only positive values count as data.
          short* resdat = (short*)tmpData.ToPointer(); ;
          for (ps = 0; ps < width * d * band; ps++) {
            resdat[ps] = 0;
            for (vi = 0; vi < n; vi++) {
              vars = ((short*)srcData[vi].ToPointer())[ps];
              if (method) {
                if (vars > 0) {
                  ((short*)tmpData.ToPointer())[ps] = vars;
                  break;
                }
              } else {
                if (resdat[ps] < vars) {
                  resdat[ps] = vars;
                }
              }
            }
          }
        }
        // Writes the merged strip to the same rows it was read from.
        dstmp.WriteRaster(0, h, width, d, tmpData, width, d, dt, band,
          null, 0, 0, 0);
      }

      // Metadata is copied from the first reprojected input only.
      FileSaveHandler.CopyMetaData(ds[0], dstmp, true, "[モザイク]");

      // Normal exit: every temporary reprojection is removed once the output has been written.
      for (wk = 0; wk < n; wk++) {
        ds[wk].Dispose();
        Marshal.FreeCoTaskMem(srcData[wk]);
        TemporaryFile.RemoveIfTmpFile(tmps[wk]);
      }
      dstmp.Dispose();
      Marshal.FreeCoTaskMem(tmpData);
      tmpData = IntPtr.Zero;
      return true;
    }

    /// <summary>
    /// モザイク出力のパラメーターを求めます。
    /// </summary>
    /// <param name="inputFileList">入力ファイルの文字列配列</param>
    /// <param name="targetMapInfo">モザイク出力の幾何情報</param>
    /// <param name="targetWidth">モザイク画像の幅</param>
    /// <param name="targetHeight">モザイク画像の高さ</param>
    /// <returns>成功すればtrue</returns>
    public static bool MakeMosaicParameter(
      string[] inputFileList, out InfoMap targetMapInfo,
      out int targetWidth, out int targetHeight) {

      // Returns false with null map info and zero size on every failure or cancellation, after
      // telling the user why.
      int inputFileNum = inputFileList.Length;

      // 2つ以上の入力ファイルのみを受け付ける。
      if (inputFileNum < 2) {
        targetMapInfo = null;
        targetWidth = targetHeight = 0;
        System.Windows.Forms.MessageBox.Show(
          "モザイク処理では2つ以上のファイルを指定してください。", "",
          System.Windows.Forms.MessageBoxButtons.OK,
          System.Windows.Forms.MessageBoxIcon.Warning);
        return false;
      }
      if (inputFileNum > 8) {
        if (System.Windows.Forms.MessageBox.Show(""
        + "モザイクするファイルの数が多いため、出力にたいへん時間がかかる"
        + "可能性があります。\r\n"
        + "モザイクは必要最小限の数の画像で行うことをおすすめします。"
        + "このまま続行しますか？",
        "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
        == DialogResult.No) {
          targetMapInfo = null;
          targetWidth = targetHeight = 0;
          return false;
        }
      }

      ChannelLoadHandler handler;

      // パラメーター取得のため、まずは最初のファイルを開く
      try {
        // Only the size and map info are needed here, so each handler is disposed right after
        // GetBasicInformation.
        handler = ChannelLoadHandler.AutoCreateNewHandler(inputFileList[0], 0,
          DataType.GDT_Unknown, ChannelLoadHandler.Engine.Unknown, false, 1f, 0f);
      } catch {
        targetMapInfo = null;
        targetWidth = targetHeight = 0;
        System.Windows.Forms.MessageBox.Show(inputFileList[0]
          + "\r\nこのファイルを開けません。"
          + "ファイルが見つからないか、対応していないファイル形式です。"
          + "(エラーP00)",
          "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      int width, height, l, t, r, b;
      int ll, tt, rr, bb;
      int ff;
      DataType dt;
      InfoMap mapInfo1;
      InfoMap mapInfo2;

      handler.GetBasicInformation(out width, out height, out dt, out mapInfo1);
      handler.Dispose();
      // The running union starts as the first image's own pixel rectangle, (0, 0) to (width,
      // height), in that image's pixel frame.
      ll = tt = 0;
      rr = width;
      bb = height;

      // 地理情報が含まれていない場合
      if (mapInfo1 == null) {
        targetMapInfo = null;
        targetWidth = targetHeight = 0;
        System.Windows.Forms.MessageBox.Show(""
          + "地理情報が含まれていないファイルが含まれているため、"
          + "モザイク処理できません。\r\n"
          + "必ず地理情報の含まれているファイルだけを指定してください。",
          "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
      }

      // Every further input must also carry map info; its extent is expressed in the first image's
      // frame and merged into the union.
      for (ff = 1; ff < inputFileNum; ff++) {
        try {
          handler = ChannelLoadHandler.AutoCreateNewHandler(inputFileList[ff], 0,
            DataType.GDT_Unknown, ChannelLoadHandler.Engine.Unknown, false, 1f, 0f);
        } catch {
          targetMapInfo = null;
          targetWidth = targetHeight = 0;
          System.Windows.Forms.MessageBox.Show(inputFileList[ff]
            + "\r\nこのファイルを開けません。"
            + "ファイルが見つからないか、対応していないファイル形式です。"
            + "(エラーP01)",
            "エラー", System.Windows.Forms.MessageBoxButtons.OK,
            System.Windows.Forms.MessageBoxIcon.Error);
          return false;
        }
        handler.GetBasicInformation(out width, out height, out dt,
          out mapInfo2);
        handler.Dispose();
        // 地理情報が含まれていない場合
        if (mapInfo2 == null) {
          targetMapInfo = null;
          targetWidth = targetHeight = 0;
          System.Windows.Forms.MessageBox.Show(""
          + "地理情報が含まれていないファイルが含まれているため、"
          + "モザイク処理できません。" +
            "\r\n必ず地理情報の含まれているファイルだけを指定してください。",
            "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          mapInfo1.Dispose();
          return false;
        }

        mapInfo1.GetExtentFrom(mapInfo2, width, height, out l, out t, out r,
          out b);
        // Union rule: the minimum is kept for left and top, the maximum for right and bottom. E.g.
        // first image 1000×800 gives (0,0,1000,800); another at (-200,100,900,1200) widens it to
        // (-200,0,1000,1200).
        ll = l < ll ? l : ll;
        tt = t < tt ? t : tt;
        rr = rr < r ? r : rr;
        bb = bb < b ? b : bb;
        mapInfo2.Dispose();
      }

      // The target grid is the first image's geometry moved to the union's top-left corner, which
      // may be negative, keeping its pixel size.
      targetMapInfo = new InfoMap(mapInfo1,
        ll, tt, 0.0, 0.0, false);
      // Continuing the example above, the result is 1200 × 1200 pixels.
      targetWidth = rr - ll;
      targetHeight = bb - tt;
      mapInfo1.Dispose();

      return true;

    }

    #endregion

    #region レジストレーション
    /// <summary>
    /// Estimates one global integer offset between this image and targetImage on a coarse grid of
    /// sample points, then writes a copy of this image shifted by that offset.
    /// </summary>
    private bool coregister(string outputFileName, Image targetImage, int channel, int targetChannel) {
      if (Width != targetImage.Width || Height != targetImage.Height) {
        return false;
      }

      // 625 equals 25 × 25, the size of the source patch read below; the target patch is 89 × 89,
      // and 89 / 2 = 44 centres it.
      int searchWidthOrg = 625;
      int correlationWindowWidth = 12;
      int imgBlockSize = 89;
      int imgBlockPixelNum = imgBlockSize * imgBlockSize;
      int imgBlockOffset = imgBlockSize / 2;

      // Both images must match in size and exceed one target patch in each direction.
      if (Width <= imgBlockSize || Height <= imgBlockSize) {
        return false;
      }

      // 対応点探索開始間隔
      int intervalX = Math.Max(imgBlockSize, Width / 4);
      // Sample points start half an interval in from the edge. E.g. Width 1000 gives intervalX =
      // 250 and columns 125, 375 and 625, since 875 is not below 1000 − 125; a 1000 × 1000 image
      // therefore yields 9 points.
      int intervalY = Math.Max(imgBlockSize, Height / 4);

      int j, i;

      IntPtr srcData = Marshal.AllocCoTaskMem(searchWidthOrg * DataTypeSize);
      IntPtr srcSearch;
      IntPtr tgtData = Marshal.AllocCoTaskMem(imgBlockPixelNum * targetImage.DataTypeSize);
      srcSearch = Marshal.AllocCoTaskMem(searchWidthOrg * DataTypeSize);
      IntPtr tgtFilter = Marshal.AllocCoTaskMem(imgBlockPixelNum * targetImage.DataTypeSize);
      TiePoints match = new TiePoints(DataTypeInCType,
        targetImage.DataTypeInCType, .6f);

      for (i = intervalY / 2; i < Height - intervalY / 2; i += intervalY) {
        for (j = intervalX / 2; j < Width - intervalX / 2; j += intervalX) {
          // The 25 × 25 source patch starts 12 pixels up and left of (j, i), so it is centred on
          // the sample point inside the larger target patch.
          getPartialImage(channel, srcData, j - correlationWindowWidth, i - correlationWindowWidth,
            25, 25);
          targetImage.getPartialImage(targetChannel, tgtData, j - imgBlockOffset, i - imgBlockOffset,
            imgBlockSize, imgBlockSize);

          // Both patches pass through the same 5-pixel boxcar-minimum filter before matching, so
          // the two sides are compared on equal terms.
          filter_boxcar_minimum(srcData, srcSearch, DataType, 25, 25, 5, true);
          filter_boxcar_minimum(tgtData, tgtFilter, targetImage.DataType,
            imgBlockSize, imgBlockSize, 5, true);

          // The 25-pixel template is searched within the 89-pixel target patch; TiePoints keeps
          // the match only if it passes the 0.6 threshold given at construction.
          match.SearchTiePointAndAddIfValid(j, i, srcSearch, tgtFilter, 25, imgBlockSize, 0f, 4);
        }
      }

      Marshal.FreeCoTaskMem(srcData);
      Marshal.FreeCoTaskMem(tgtData);
      Marshal.FreeCoTaskMem(srcSearch);
      Marshal.FreeCoTaskMem(tgtFilter);

      int dx, dy;

      // The mean shift is used only when more than 4 tie points were accepted; otherwise the image
      // is written unshifted. Rounding is done by adding 0.5 and flooring, so negative shifts
      // round the same way as positive ones.
      if (match.NumTiePoint > 4) {
        // E.g. AvrDx 2.4 gives 2 and AvrDx −2.6 gives floor(−2.1) = −3.
        dx = (int)Math.Floor(match.AvrDx + .5);
        dy = (int)Math.Floor(match.AvrDy + .5);
      } else {
        dx = dy = 0;
      }

      if (MainForm.ModeDebugOutput) {
        MessageBox.Show("final dx,dy=" + match.AvrDx + ", " + match.AvrDy
          + " num=" + match.NumTiePoint);
      }
      // The result depends on shift succeeding, even when both offsets are 0.
      return shift(outputFileName, dx, dy);
    }
    /// <summary>
    /// Dense tie-point search on a regular grid. It writes every candidate point to outputFileName
    /// as text instead of changing any image.
    /// </summary>
    public bool PixelTrack(string outputFileName, Image targetImage,
      int channel, int targetChannel,
      int wSize = 37, int searchLength = 18, int interval = 20, int margin = 50,
      float thresh = 0.6f, float weight = 0, int overSample = 5) {

      if (Width != targetImage.Width || Height != targetImage.Height) {
        return false;
      }

      #region 対応点探索
      // マッチング窓サイズ(奇数が望ましい。遷移後の窓サイズはこれにする。)
      int orgWindowPixelNum = wSize * wSize;
      int orgWindowOffset = wSize / 2;

      // 探索窓サイズ
      int searchWindowSize = wSize + searchLength * 2;
      // The search window adds searchLength on every side of the matching window; with the
      // defaults 37 + 2·18 = 73 pixels, centred by offset 36.
      int searchWindowPixelNum = searchWindowSize * searchWindowSize;
      int searchWindowOffset = searchWindowSize / 2;

      // Both images must be the same size and larger than one search window.
      if (Width <= searchWindowSize || Height <= searchWindowSize) {
        return false;
      }

      // 対応点探索開始間隔
      int intervalX = interval;
      int intervalY = interval;

      int j, i;

      IntPtr srcData = Marshal.AllocCoTaskMem(orgWindowPixelNum * DataTypeSize);
      IntPtr tgtData = Marshal.AllocCoTaskMem(searchWindowPixelNum * targetImage.DataTypeSize);

      TiePoints match = new TiePoints(DataTypeInCType,
        targetImage.DataTypeInCType, thresh);

      // Grid points run from margin to size − margin in steps of interval, e.g. the defaults on a
      // 1000-pixel width give columns 50, 70, …, 930.
      for (i = margin; i < Height - margin; i += intervalY) {
        for (j = margin; j < Width - margin; j += intervalX) {
          getPartialImage(channel, srcData, j - orgWindowOffset, i - orgWindowOffset,
            wSize, wSize);
          targetImage.getPartialImage(targetChannel, tgtData, j - searchWindowOffset, i - searchWindowOffset,
            searchWindowSize, searchWindowSize);

          // weight and overSample are passed straight to the matcher along with the window sizes.
          match.SearchTiePointAndAddIfValid(j, i, srcData, tgtData,
            wSize, searchWindowSize, weight, overSample);

        }
      }

      Marshal.FreeCoTaskMem(srcData);
      Marshal.FreeCoTaskMem(tgtData);
      #endregion

      // The tie points are written to text only; no image file is produced by this method.
      match.OutputToText(outputFileName, true);

      return true;
    }

    /// <summary>
    /// Reloads tie points from a text file, runs Modify and Validation on them, then saves the
    /// result next to the input as text and as four byte images.
    /// </summary>
    public void PixelTrackModify(string fileName="F:\\PALSAR-2\\nepal0503\\540\\2.txt") {

      TiePoints match = new TiePoints(DataTypeInCType,
        DataTypeInCType, 0f);
      match.InputFromText(fileName);
      match.Modify(Width, Height, .5f, -.5f, .5f, -.5f, -1f,-1f,-1f,-1f);
      // 再び外れ値を除去
      int mov_avr_size_pix = 501;
      // Validation is given a 501-pixel moving-average size, and the same size is used as the
      // square drawn for each point in the images below.
      match.Validation(mov_avr_size_pix);

      match.OutputToText(fileName + "_mod.txt", true);

      // Types 0–3 select the x offset, y offset, norm and correlation respectively, as decoded in
      // tiePointsToImage_core.
      TiePointsToImage(match, fileName + "rg.tif", Width, Height, mov_avr_size_pix, 0);
      TiePointsToImage(match, fileName + "az.tif", Width, Height, mov_avr_size_pix, 1);
      TiePointsToImage(match, fileName + "nm.tif", Width, Height, mov_avr_size_pix, 2);
      TiePointsToImage(match, fileName + "corr.tif", Width, Height, mov_avr_size_pix, 3);


    }
    /// <summary>
    /// Renders one tie-point property as a single-band 8-bit image of width × height; returns false
    /// only if the output file cannot be created.
    /// </summary>
    public bool TiePointsToImage(TiePoints tp, string fileName, int width, int height, int grid, int type) {
      // For type 3 (correlation) the stored scale is 1/256, the inverse of the ×256 used when
      // drawing correlation; the other types get 0.2 and −25.6.
      InfoFile.物理量情報 info = new InfoFile.物理量情報("PT", "m",
        InfoFile.FormulaType.線形 , (type == 3) ? (1f / 256f) : (0.2f), (type == 3) ? 0f : (-25.6f), 0f, 0f, 0f, 0f);
      saveHandler = new FileSaveHandler(DataType.GDT_Byte, 1, width, height,
        null, new InfoFile(1, new string[] { "PT" }, null,
          new InfoFile.物理量情報[] { info }, null),
        new InfoEnhance(DataType.GDT_Byte), null, null, null, fileName, 0, false);
      if (saveHandler.IsDisposed) {
        return false;
      }
      // One byte per pixel matches the single GDT_Byte band; the buffer is not cleared first, so
      // only pixels drawn by the core are set.
      IntPtr tmp = Marshal.AllocCoTaskMem(width * height);
      tiePointsToImage_core(tp, tmp, width, height, grid, type);
      saveHandler.WriteImage(0, 0, 0, width, height, tmp);
      Marshal.FreeCoTaskMem(tmp);
      saveHandler.CloseAndDispose();
      return true;
    }
    /// <summary>
    /// Paints a square around each tie point's source position with a byte value encoding the
    /// chosen property; later points overwrite earlier ones where squares overlap.
    /// </summary>
    unsafe void tiePointsToImage_core(TiePoints tps, IntPtr tgt, int width, int height, int grid, int type) {
      int px, py;
      // The square spans px − half to px + half − 1, so grid 501 gives half 250 and a 500 × 500
      // square, clipped to the image.
      int half = grid / 2;
      TiePoints.TiePoint tp;

      for (int i = 0; i < tps.NumTiePoint; i++) {
        byte* resdat = (byte*)tgt.ToPointer();
        tp = tps.getTiePointByIndex(i);
        px = (int)tp.Sx;
        py = (int)tp.Sy;
        for (int horz = px - half; horz < px + half; horz++) {
          for (int vert = py - half; vert < py + half; vert++) {
            if (horz < 0 || horz >= width || vert < 0 || vert >= height) {
              continue;
            }
            int loc = width * vert + horz;
            // Points that failed validation paint their whole square with 0.
            if (tp.Valid) {
              byte* cp;
              cp = resdat + loc;
              float cv;
              switch (type) {
                case 0:
                  // Offsets are scaled by 30 around 128, e.g. Dx = 1.5 gives 173 and Dx = −2 gives
                  // 68.
                  cv = tp.Dx * 30 + 128;
                  break;
                case 1:
                  cv = tp.Dy * 30 + 128;
                  break;
                case 2:
                  cv = tp.Norm * 30 + 16;
                  break;
                default:
                  // Correlation is scaled by 256, e.g. 0.75 gives 192.
                  cv = tp.Corr * 256;
                  break;
              }
              *cp = (byte)(cv);
            } else {
              resdat[loc] = 0;
            }
          }
        }
      }
    }
    /// <summary>
    /// Writes this image into tmpFileName moved by (dx, dy) pixels; the part moved past an edge is
    /// dropped and the uncovered strip is not written here.
    /// </summary>
    private bool shift(string tmpFileName, int dx, int dy) {
      #region 処理部分
      saveHandler = new FileSaveHandler(this, tmpFileName, 0, false);
      if (saveHandler.IsDisposed) {
        return false;
      }

      // xはshift後画像における、処理を始めるピクセルのX座標、
      // x2はshift前画像においてもっとも複写開始地点となるピクセルのX座標
      int x, x2, y, y2, width, height;
      // E.g. Width 100: dx = 3 copies source columns 0–96 to output columns 3–99, and dx = −3
      // copies source columns 3–99 to output columns 0–96.
      if (dx > 0) {
        x = dx;
        width = Width - dx;
        x2 = 0;
      } else {
        x = 0;
        width = Width + dx;
        x2 = -dx;
      }
      if (dy > 0) {
        y = dy;
        height = Height - dy;
        y2 = 0;
      } else {
        y = 0;
        height = Height + dy;
        y2 = -dy;
      }

      // Non-interleaved channels sit contiguously in data, so each channel is written in one call:
      // it starts at source pixel (x2, y2), with Width passed as the source row stride.
      if (!Interleaved) {
        for (int wk = 0; wk < Channel; wk++) {
          if (!saveHandler.WriteImage(wk, x, y, width, height,
            new IntPtr(data[wk].ToInt64() + (y2 * Width + x2) * DataTypeSize),
            Width)) {
            saveHandler.Dispose();
            return false;
          }
        }
      } else {
        IntPtr tmp;
        for (int wk = 0; wk < Channel; wk++) {
          // Interleaved data is copied in row blocks of Height / processBlockNumber + 1 rows,
          // reusing one buffer per channel.
          int yy2 = Height / processBlockNumber + 1;
          tmp = Marshal.AllocCoTaskMem(Width * yy2 * DataTypeSize);
          for (int yy = y; yy < Height; yy += yy2) {
            // The block is cut short so the source rows read stay below Height.
            int wHeight = yy2 + yy + y2 > Height ? Height - yy - y2 : yy2;
            if (!getPartialImage(wk, tmp, x2, yy - y + y2, width, wHeight)
              || !saveHandler.WriteImage(wk, x, yy, width, wHeight, tmp)) {
              saveHandler.Dispose();
              return false;
            }
          }
          Marshal.FreeCoTaskMem(tmp);
        }
      }
      #endregion

      saveHandler.CloseAndDispose();
      return true;
    }
    #endregion

    #region 画素平均
    /// <summary>
    /// 画素平均を行います。
    /// </summary>
    /// <param name="tmpFileName">出力ファイル名</param>
    /// <param name="wSize">ｘ方向窓範囲(最低２)</param>
    /// <param name="hSize">ｙ方向</param>
    /// <returns>成功/失敗</returns>
    public bool PixelAggregate(string tmpFileName, int wSize,
      int hSize = 0, bool phase = false) {
      // hSize 0 means a square window; a 1 × 1 window would copy the image unchanged, so it is
      // rejected.
      if (hSize == 0) {
        hSize = wSize;
      }
      if (wSize == 1 && hSize == 1) {
        return false;
      }

      // Output size is rounded down, so leftover columns and rows that do not fill a whole window
      // are discarded, e.g. 1001 / 2 = 500.
      int wWidth = Width / wSize;
      int wHeight = Height / hSize;

      // Map info and marks are rescaled by the same window factors so the reduced image stays
      // geolocated.
      saveHandler = new FileSaveHandler(DataType, Channel,
        wWidth, wHeight, Palette, new InfoFile(FileInfo, ""), Enhance,
        MapInfo == null ? null : new InfoMap(this.MapInfo, 0, 0,
        wSize, hSize, true),
        new InfoMark(this.Marks, 0, 0,
        wSize, hSize), null, tmpFileName, 0, false);
      if (saveHandler.IsDisposed) {
        return false;
      }

      IntPtr[] resultBufferPoint = new IntPtr[Channel];
      IntPtr[] onceReadDataPoint = new IntPtr[Channel];

      // Non-interleaved data is averaged in one pass over the whole image.
      if (!Interleaved) {
        for (int wk = 0; wk < Channel; wk++) {
          resultBufferPoint[wk] = Marshal.AllocCoTaskMem(wWidth * wHeight
            * DataTypeSize);
        }

        pixelAggregate_core(data, resultBufferPoint,
          Width, Height, wSize, hSize, phase);

        for (int wk = 0; wk < Channel; wk++) {
          saveHandler.WriteImage(wk, 0, 0, wWidth, wHeight,
            resultBufferPoint[wk]);
          Marshal.FreeCoTaskMem(resultBufferPoint[wk]);
        }
      } else {
        // Interleaved data is processed in row blocks whose height is rounded down to a multiple
        // of hSize, so no window straddles two blocks. E.g. 1000 rows in 8 blocks gives 125, and
        // with hSize 3 that becomes 123.
        int yHeight = (int)Math.Ceiling((double)Height / processBlockNumber);
        yHeight -= yHeight % hSize;

        for (int wk = 0; wk < Channel; wk++) {
          resultBufferPoint[wk] = Marshal.AllocCoTaskMem(wWidth * yHeight / hSize
            * DataTypeSize);
          onceReadDataPoint[wk] = Marshal.AllocCoTaskMem(Width * yHeight
            * DataTypeSize);
        }

        for (int wyy = 0; wyy < Height; wyy += yHeight) {
          // The last block is clipped to the remaining rows and again trimmed to whole windows.
          int wyHeight = yHeight + wyy > Height ? Height - wyy : yHeight;
          wyHeight -= wyHeight % hSize;

          for (int wk = 0; wk < Channel; wk++) {
            getPartialImage(wk, onceReadDataPoint[wk], 0, wyy, Width, wyHeight);
          }

          pixelAggregate_core(onceReadDataPoint, resultBufferPoint,
           Width, wyHeight, wSize, hSize, phase);

          for (int wk = 0; wk < Channel; wk++) {
            // wyy is always a multiple of hSize here, so wyy / hSize is the exact first output row
            // of this block.
            saveHandler.WriteImage(wk, 0, wyy / hSize, wWidth, wyHeight / hSize,
              resultBufferPoint[wk]);
          }
        }

        for (int wk = 0; wk < Channel; wk++) {
          Marshal.FreeCoTaskMem(resultBufferPoint[wk]);
          Marshal.FreeCoTaskMem(onceReadDataPoint[wk]);
        }
      }

      saveHandler.CloseAndDispose();
      return true;
    }

    /// <summary>
    /// Averages each wSize × hSize block of every channel into one output pixel; src rows are width
    /// samples long and tgt rows are width / wSize samples.
    /// </summary>
    unsafe void pixelAggregate_core(IntPtr[] src, IntPtr[] tgt,
      int width, int height, int wSize, int hSize, bool phase = false) {
      int wWidth = width / wSize;
      int wHeight = height / hSize;
      int realImageWidth = wWidth * wSize;
      int realImageHeight = wHeight * hSize;
      float tmpf, tmpsin, tmpcos;
      // Reciprocal of the window pixel count, e.g. 2 × 2 gives 0.25, so each sum is multiplied
      // rather than divided.
      float pixelNum = 1f / (wSize * hSize);

      if (DataType == DataType.GDT_Byte) {
        for (int wk = 0; wk < Channel; wk++) {
          // 画像一枚あたりの処理
          byte* insar = (byte*)src[wk].ToPointer();
          byte* resdat = (byte*)tgt[wk].ToPointer();

          // 画素平均処理
          for (int wy = 0; wy < realImageHeight; wy += hSize) {
            for (int wx = 0; wx < realImageWidth; wx += wSize) {
              tmpf = 0;
              for (int wby = wy; wby < wy + hSize; wby++) {
                int wheight = width * wby;
                for (int wbx = wx; wbx < wx + wSize; wbx++) {
                  tmpf += insar[wbx + wheight];
                }
              }
              tmpf *= pixelNum;
              // The float mean is clamped to the type's range and then truncated by the cast, e.g.
              // 127.75 becomes 127.
              resdat[wWidth * (wy / hSize) + wx / wSize] = tmpf > 255 ? (byte)255 : (byte)tmpf;
            }
          }
        }
      } else if (DataType == DataType.GDT_UInt16 && !phase) {
        for (int wk = 0; wk < Channel; wk++) {
          // 画像一枚あたりの処理
          ushort* insar = (ushort*)src[wk].ToPointer();
          ushort* resdat = (ushort*)tgt[wk].ToPointer();

          // 画素平均処理
          for (int wy = 0; wy < realImageHeight; wy += hSize) {
            for (int wx = 0; wx < realImageWidth; wx += wSize) {
              tmpf = 0;
              for (int wby = wy; wby < wy + hSize; wby++) {
                int wheight = width * wby;
                for (int wbx = wx; wbx < wx + wSize; wbx++) {
                  tmpf += insar[wbx + wheight];
                }
              }
              tmpf *= pixelNum;
              resdat[wWidth * (wy / hSize) + wx / wSize] =
                tmpf > 65535 ? (ushort)65535 : (ushort)tmpf;
            }
          }
        }
      } else if (DataType == DataType.GDT_UInt16 && phase) {
        // Phase mode applies only to UInt16: values are treated as angles, and a circular mean
        // replaces the arithmetic one.
        for (int wk = 0; wk < Channel; wk++) {
          // 画像一枚あたりの処理
          ushort* insar = (ushort*)src[wk].ToPointer();
          ushort* resdat = (ushort*)tgt[wk].ToPointer();

          // 画素平均処理
          for (int wy = 0; wy < realImageHeight; wy += hSize) {
            for (int wx = 0; wx < realImageWidth; wx += wSize) {
              tmpsin = tmpcos = 0;
              for (int wby = wy; wby < wy + hSize; wby++) {
                int wheight = width * wby;
                for (int wbx = wx; wbx < wx + wSize; wbx++) {
                  // 0–65535 maps to 0–2π, since 32768 corresponds to π.
                  tmpf = ((float)insar[wbx + wheight] /
                    32768f) * (float)Math.PI;
                  tmpcos += (float)Math.Cos(tmpf);
                  tmpsin += (float)Math.Sin(tmpf);
                }
              }
              tmpsin *= pixelNum;
              tmpcos *= pixelNum;
              // Angle of the mean vector, mapped back to the 16-bit scale with negatives wrapped
              // by +65536. E.g. 65000 and 500 average to about 65518 rather than the arithmetic
              // 32750.
              tmpf = (float)(Math.Atan2(tmpsin, tmpcos) / Math.PI) * 32768;
              if (tmpf < 0) {
                tmpf += 65536;
              }
              resdat[wWidth * (wy / hSize) + wx / wSize] =
                tmpf > 65535 ? (ushort)65535 : tmpf < 0 ? (ushort)0 : (ushort)tmpf;
            }
          }
        }
      } else {
        // Every remaining type, including Int16, is read as signed 16-bit here, and phase is
        // ignored.
        for (int wk = 0; wk < Channel; wk++) {
          // 画像一枚あたりの処理
          short* insar = (short*)src[wk].ToPointer();
          short* resdat = (short*)tgt[wk].ToPointer();

          // 画素平均処理
          for (int wy = 0; wy < realImageHeight; wy += hSize) {
            for (int wx = 0; wx < realImageWidth; wx += wSize) {
              tmpf = 0;
              for (int wby = wy; wby < wy + hSize; wby++) {
                int wheight = width * wby;
                for (int wbx = wx; wbx < wx + wSize; wbx++) {
                  tmpf += insar[wbx + wheight];
                }
              }
              tmpf *= pixelNum;
              resdat[wWidth * (wy / hSize) + wx / wSize] =
                tmpf > 32767 ? (short)32767 : tmpf < -32768 ? (short)-32768 : (short)tmpf;
            }
          }
        }
      }
    }
    #endregion
  }
}
