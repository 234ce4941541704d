/*
 * Holds two kinds of display settings for raster images. InfoPalette keeps 256 colors, one per
 * 8-bit display value. A palette is built by interpolating between control points, copied from a
 * GDAL table or an array, or parsed from its own comma-separated text. It can export to a Bitmap
 * ColorPalette or a GDAL ColorTable, and it draws a cached color bar. A static constructor fills a
 * shared preset table. InfoEnhance keeps low and high stretch limits for three channels, or a
 * class list of values and names, and turns either into a byte lookup table indexed by DN minus
 * the type's minimum.
 */
using System;
using System.Drawing;

namespace Eisei
{
    /// <summary>
    /// カラーパレット情報を保持
    /// </summary>
    public class InfoPalette
    {
        // 静的フィールドへのアクセスは排他制御しない。

        public static readonly InfoPalette[] List;  // 静的な情報
        /// <summary>
        /// These are positions in List, set to 5 and 8 by the static constructor.
        /// </summary>
        public static readonly int PaletteThermalIndex;
        public static readonly int PaletteTerrainIndex;
        /// <summary>
        /// Two-stop ramps from black to one color each. They are kept outside List.
        /// </summary>
        public static readonly InfoPalette GrayScale;
        public static readonly InfoPalette RedScale;
        public static readonly InfoPalette GreenScale;
        public static readonly InfoPalette BlueScale;

        private string name;
        /// <summary>
        /// The color bar is built on the first GetColorBarBmp call. SetColor and Dispose release
        /// it, so the next call draws it again.
        /// </summary>
        private Bitmap colorBarBmp;

        // プロパティ

        public Color[] Colors
        {
            get { return colors; }
        }

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        /// <summary>
        /// The array always has exactly 256 entries. Entries that a constructor does not reach keep
        /// the default Color, which has alpha 0 and is not Color.Black.
        /// </summary>
        private readonly Color[] colors = new Color[256];

        /// <summary>
        /// 値で初期化
        /// </summary>
        /// <param name="init">初期値</param>
        public InfoPalette(InfoPalette init)
        {
            // Copies the name and all 256 colors. The cached bar is not shared, so the copy draws
            // its own.
            name = init.name;
            for (int i = 0; i < 256; ++i)
            {
                colors[i] = init.colors[i];
            }
        }

        public InfoPalette(OSGeo.GDAL.ColorTable ctable)
        {
            name = "";
            OSGeo.GDAL.ColorEntry ce;
            // At most 256 entries are read. A shorter table leaves the remaining entries at the
            // default color. The alpha component c4 is not read, so every color copied in is
            // opaque.
            for (int i = 0; i < ctable.GetCount() && i < 256; ++i)
            {
                ce = ctable.GetColorEntry(i);
                colors[i] = Color.FromArgb(ce.c1, ce.c2, ce.c3);
            }
        }

        /// <summary>
        /// 指定した色を色変化点の値により線形補間して初期化。
        /// </summary>
        /// <param name="index">DNのしきい値位置</param>
        /// <param name="colors_">しきい値位置indexの色</param>
        /// <param name="name_">パレット名</param>
        public InfoPalette(int[] index, Color[] colors_, string name_ = "")
        {
            // index[0] = 0, index[n-1] = 255. 昇順に並んでいなければならない。
            name = name_;
            // segmentPos moves forward at most once per i. The control points must therefore rise
            // by at least 1, start at 0 and end at 255, as the existing comment requires.
            int segmentPos = 0;
            for (int i = 0; i < 256; ++i)
            {
                // A value equal to a control point stays in the lower segment and gets exactly
                // that segment's end color. With points {0, 64, ...} going Blue to Cyan, i = 64
                // gives G = 64 * 255 / 64 = 255, which is Cyan. Then i = 65 moves to the next
                // segment.
                if (i > index[segmentPos + 1])
                {
                    ++segmentPos;
                }
                // Each channel is interpolated with integer division, which truncates. With Blue
                // (0,0,255) to Cyan (0,255,255) over 0 to 64, i = 32 gives G = 32 * 255 / 64 =
                // 127, R = 0 and B = 255.
                colors[i] = Color.FromArgb((i - index[segmentPos]) * (colors_[segmentPos + 1].R - colors_[segmentPos].R) / (index[segmentPos + 1] - index[segmentPos]) + colors_[segmentPos].R,
                    (i - index[segmentPos]) * (colors_[segmentPos + 1].G - colors_[segmentPos].G) / (index[segmentPos + 1] - index[segmentPos]) + colors_[segmentPos].G,
                    (i - index[segmentPos]) * (colors_[segmentPos + 1].B - colors_[segmentPos].B) / (index[segmentPos + 1] - index[segmentPos]) + colors_[segmentPos].B);
            }
        }

        /// <summary>
        /// 指定した色変化点の値そのまま使って初期化
        /// </summary>
        /// <param name="colors_">新しい色</param>
        /// <param name="name_">パレット名</param>
        public InfoPalette(Color[] colors_, string name_ = "")
        {
            name = name_;
            // Copies up to 256 colors. Unlike SetColor, entries past colors_.Length keep the
            // default color rather than becoming black.
            for (int i = 0; i < colors_.Length && i < 256; ++i)
            {
                colors[i] = colors_[i];
            }
        }

        /// <summary>
        /// SaveToStringにより保存された文字列により復元
        /// 読めなかったら例外発生
        /// </summary>
        /// <param name="savedString">保存された文字列</param>
        /// <param name="name_">パレット名</param>
        public InfoPalette(string savedString, string name_ = "")
        {
            name = name_;
            // The text is R,G,B triplets in entry order, as SaveToString writes them. The loop
            // stops once i * 3 reaches the item count, so a short string fills only the first
            // entries.
            string[] splitString = savedString.Split(',');

            try
            {
                for (int i = 0; i < colors.Length && i < 256 && i * 3 < splitString.Length; ++i)
                {
                    // An item that fails int.Parse, a value outside 0 to 255, or a final triplet
                    // with missing items raises an exception. The catch turns all of these into
                    // the NX03 exception.
                    colors[i] = Color.FromArgb(int.Parse(splitString[i * 3 + 0]),
                            int.Parse(splitString[i * 3 + 1]),
                            int.Parse(splitString[i * 3 + 2]));
                }
            }
            catch
            {
                Dispose();
                throw new Exception("パレットを保存した文字列を解読できません。(NX03)");
            }
        }

        /// <summary>
        /// 色が等しいかどうか
        /// </summary>
        /// <param name="cmp">比較するパレット</param>
        /// <returns>等しければtrue</returns>
        public bool ColorEqualTo(InfoPalette cmp)
        {
            // Compares all 256 colors and ignores the name. Color equality also looks at how a
            // color was created, so Color.Red and Color.FromArgb(255, 0, 0) compare as unequal.
            for (int i = 0; i < 256; ++i)
            {
                if (colors[i] != cmp.colors[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        ///  カラーパレット情報をBitmap用ColorPaletteに移す。
        /// </summary>
        public void ToBmpColorPalette(ref System.Drawing.Imaging.ColorPalette cpal)
        {
            // cpal must have at least 256 entries, as the palette of an 8-bit indexed bitmap does.
            // A Bitmap picks up the change only when its Palette property is set to cpal.
            for (int i = 0; i < 256; ++i)
            {
                cpal.Entries[i] = colors[i];
            }
        }

        /// <summary>
        ///  カラーパレット情報をGdal用ColorTableに移す。
        /// </summary>
        public void ToGdalColorTable(ref OSGeo.GDAL.ColorTable ctable)
        {
            OSGeo.GDAL.ColorEntry ce = new OSGeo.GDAL.ColorEntry();
            // All 256 entries are written with alpha c4 set to 255, so the GDAL table is fully
            // opaque.
            for (int i = 0; i < 256; ++i)
            {
                ce.c1 = colors[i].R;
                ce.c2 = colors[i].G;
                ce.c3 = colors[i].B;
                ce.c4 = 255;
                ctable.SetColorEntry(i, ce);
            }
        }

        /// <summary>
        /// パレット色を横長の縦16ピクセルの横枠に塗り込んだBitmapを返す
        /// 既にキャッシュに残っていたらそれを、初めてだったら作成して返す。
        /// </summary>
        /// <param name="height">生成するビットマップの高さ</param>
        /// <param name="centerPoint">枠内における0の大きさ</param>
        /// <returns>バーのビットマップ</returns>
        public Bitmap GetColorBarBmp(int height = 16, float centerPoint = 0.5f)
        {
            // Pixels 0 to w take the lower half of the palette (entries 0 to 128), and the pixels
            // after w take the upper half. With centerPoint 0.5, w = 128: pixel 64 takes entry 64
            // * 128 / 128 = 64, and pixel 200 takes entry 128 + 72 * 128 / 128 = 200. Once built,
            // the bitmap is returned as it is, so later height and centerPoint values have no
            // effect. It remains owned by the palette, and SetColor or Dispose disposes it.
            if (colorBarBmp == null)
            {
                colorBarBmp = new Bitmap(256, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                int w = (int)(colorBarBmp.Width * centerPoint);
                for (int i = 0; i <= w; ++i)
                {
                    Color col = colors[i * 128 / w];
                    for (int j = 0; j < colorBarBmp.Height; ++j)
                    {
                        colorBarBmp.SetPixel(i, j, col);
                    }
                }
                for (int i = w + 1; i < colorBarBmp.Width; ++i)
                {
                    Color col = colors[128 + (i - w) * 128 / (colorBarBmp.Width - w)];
                    for (int j = 0; j < colorBarBmp.Height; ++j)
                    {
                        colorBarBmp.SetPixel(i, j, col);
                    }
                }
            }
            return colorBarBmp;
        }

        /// <summary>
        /// 指定した色配列でパレットに色を設定
        /// 足りない分は黒となる
        /// </summary>
        /// <param name="colors_">新しい色</param>
        public void SetColor(Color[] colors_)
        {
            int i;
            // The whole palette is rewritten: entries beyond colors_ become opaque black. The
            // cached bar is released so it is drawn again with the new colors.
            for (i = 0; i < colors_.Length && i < 256; ++i)
            {
                colors[i] = colors_[i];
            }
            for (; i < 256; ++i)
            {
                colors[i] = Color.Black;
            }
            if (colorBarBmp != null)
            {
                colorBarBmp.Dispose();
                colorBarBmp = null;
            }
        }

        /// <summary>
        /// パレット情報を文字列化
        /// カンマ区切りのRGB値の羅列で保存
        /// </summary>
        /// <returns>パレット情報の文字列</returns>
        public string SaveToString()
        {
            string colStr = "";

            // Writes 768 numbers, R, G and B for each entry in order, and drops alpha. The string
            // constructor reads them back with FromArgb(r, g, b), so entries whose alpha was 0
            // come back opaque.
            for (int i = 0; i < colors.Length && i < 256; ++i)
            {
                if (i > 0)
                {
                    colStr += ',';
                }
                colStr += colors[i].R.ToString() + ',' + colors[i].G.ToString() + ',' + colors[i].B.ToString();
            }
            return colStr;
        }

        /// <summary>
        /// 色バーのBitmapを解放する。
        /// </summary>
        public void Dispose()
        {
            // The palette stays usable after this call; GetColorBarBmp simply builds a new bar.
            if (colorBarBmp != null)
            {
                colorBarBmp.Dispose();
                colorBarBmp = null;
            }
        }

        static InfoPalette()
        {
            // List has 14 slots. Slot 0 is left null, so any code indexing List must handle that
            // slot. Slots 1 to 13 hold interpolated presets with display names.
            List = new InfoPalette[14] {
                    null,
                    new InfoPalette(new int[] { 0, 255 }, new Color[] { Color.Black, Color.White }, "グレー"),
                    new InfoPalette(new int[] { 0, 64, 128, 192, 255 }, new Color[] { Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red }, "虹色1"),
                    new InfoPalette(new int[] { 0, 64, 128, 192, 255 }, new Color[] { Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue }, "逆向き"),
                    new InfoPalette(new int[] { 0, 51, 102, 154, 205, 255 }, new Color[] { Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red, Color.White }, "虹色2"),
                    new InfoPalette(new int[] { 0, 51, 102, 154, 205, 255 }, new Color[] { Color.Black, Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red }, "虹色3"),
                    new InfoPalette(new int[] { 0, 43, 85, 128, 171, 213, 255 }, new Color[] { Color.Black, Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red, Color.White }, "虹色4"),
                    new InfoPalette(new int[] { 0, 43, 85, 128, 171, 213, 255 }, new Color[] { Color.FromArgb(0, 0, 128), Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red, Color.FromArgb(128, 0, 0) }, "虹色5"),
                    new InfoPalette(new int[] { 0, 127, 128, 160, 192, 224, 255 }, new Color[] { Color.FromArgb(0, 0, 220), Color.FromArgb(80, 140, 200), Color.FromArgb(80, 180, 170), Color.FromArgb(90, 210, 130), Color.FromArgb(220, 240, 100), Color.FromArgb(240, 190, 40), Color.FromArgb(220, 220, 220) }, "高低1"),
                    new InfoPalette(new int[] { 0, 32, 64, 127, 128, 191, 223, 255 }, new Color[] { Color.FromArgb(0, 0, 128), Color.Blue, Color.FromArgb(0, 128, 255), Color.White, Color.White, Color.FromArgb(255, 128, 0), Color.Red, Color.FromArgb(128, 0, 0) }, "高低2"),
                    new InfoPalette(new int[] { 0, 85, 171, 255 }, new Color[] { Color.Black, Color.Red, Color.Yellow, Color.White }, "明暗1"),
                    new InfoPalette(new int[] { 0, 85, 171, 255 }, new Color[] { Color.Black, Color.Blue, Color.Cyan, Color.White }, "明暗2"),
                    new InfoPalette(new int[] { 0, 43, 85, 128, 171, 213, 255 }, new Color[] { Color.Red, Color.Magenta, Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red }, "繰返し1"),
                    new InfoPalette(new int[] { 0, 85, 171, 255 }, new Color[] { Color.Magenta, Color.Cyan, Color.Yellow, Color.Magenta }, "繰返し2"),
            };

            // These indices pick presets by position in List, so reordering List changes which
            // palettes they refer to.
            PaletteThermalIndex = 5;
            PaletteTerrainIndex = 8;

            GrayScale = new InfoPalette(new int[] { 0, 255 }, new Color[] { Color.Black, Color.White });
            RedScale = new InfoPalette(new int[] { 0, 255 }, new Color[] { Color.Black, Color.Red });
            GreenScale = new InfoPalette(new int[] { 0, 255 }, new Color[] { Color.Black, Color.Lime });
            BlueScale = new InfoPalette(new int[] { 0, 255 }, new Color[] { Color.Black, Color.Blue });
        }
    }
    /// <summary>
    /// エンハンス情報を表すクラス
    /// </summary>
    public class InfoEnhance
    {
        /// <summary>
        /// minDN and maxDN set the lookup-table width, maxDN - minDN + 1 columns, and a DN is
        /// stored at column dn - minDN.
        /// </summary>
        int minDN;      // 標準的な最小DN値 8bit:0, 16bit:0, 16bitsigned:-32768
        int maxDN;      // 標準的な最大DN値 8bit:255, 16bit:65535, 16bitsigned:32767
        /// <summary>
        /// One entry per RGB channel. SetValue keeps minDN &lt;= low &lt; high &lt;= maxDN.
        /// </summary>
        int[] low;      // エンハンス最小値
        int[] high;     // エンハンス最大値

        /// <summary>
        /// Parallel arrays, one value and one name per class. Class mode is on only when both are
        /// non-null.
        /// </summary>
        int[] classDNs;
        string[] classNames;

        // プロパティ

        public int[] Low
        {
            get { return low; }
        }
        public int[] High
        {
            get { return high; }
        }

        // IsClassModeがfalseに変わるとき、classDNsにnullを入れておく

        public bool IsClassMode
        {
            get { return classDNs != null && classNames != null; }
        }
        /// <summary>
        /// Uses the same test as IsClassMode, since the general data to save is the class list.
        /// </summary>
        public bool SaveGeneralDataIsNeeded
        {
            get { return classDNs != null && classNames != null; }
        }
        public int ClassCount
        {
            get { if (classDNs != null) { return classDNs.Length; } return 0; }
        }
        public int[] ClassDNs
        {
            get { return classDNs; }
        }
        public string[] ClassNames
        {
            get { return classNames; }
        }

        // コンストラクタ

        /// <summary>
        /// 初期化。DNの標準最小値最大値のみ与える。
        /// </summary>
        /// <param name="dataType">GDALデータタイプ</param>
        public InfoEnhance(OSGeo.GDAL.DataType dataType)
        {
            // Byte and UInt16 get their full ranges. Every other GDAL type falls back to the Int16
            // range, -32768 to 32767.
            if (dataType == OSGeo.GDAL.DataType.GDT_Byte)
            {
                this.minDN = 0;
                this.maxDN = 255;
            }
            else if (dataType == OSGeo.GDAL.DataType.GDT_UInt16)
            {
                this.minDN = 0;
                this.maxDN = 65535;
            }
            else
            {
                this.minDN = Int16.MinValue;
                this.maxDN = Int16.MaxValue;
            }
            // Each channel starts at the full range, which IsInitialstate and
            // SaveChannelDataIsNeeded treat as the default.
            this.low = new int[3] { minDN, minDN, minDN };
            this.high = new int[3] { maxDN, maxDN, maxDN };
        }

        /// <summary>
        /// 初期化。
        /// </summary>
        /// <param name="init">初期値</param>
        public InfoEnhance(InfoEnhance init)
        {
            minDN = init.minDN;
            maxDN = init.maxDN;
            // New arrays are made so the copy's limits can change independently. EnableClassMode
            // copies the class arrays again.
            low = new int[3] { init.Low[0], init.Low[1], init.Low[2] };
            high = new int[3] { init.High[0], init.High[1], init.High[2] };
            if (init.IsClassMode)
            {
                EnableClassMode(init.classDNs, init.classNames);
            }
        }

        // インスタンスメソッド

        /// <summary>
        /// 指定したチャンネルの明るさ調整パラメータ範囲を指定する。
        /// </summary>
        /// <param name="ch">チャンネル番号</param>
        /// <param name="low">明るさ調整最小値</param>
        /// <param name="high">明るさ調整最大値</param>
        public void SetValue(int ch, int low, int high)
        {
            // Rejects an out-of-range channel or limit. high must be strictly above low, because
            // LoadLUT divides by high - low.
            if (ch < 0 || ch >= 3)
            {
                throw new Exception("チャンネルの範囲外のエンハンスパラメータを指定しようとしました。(NX04)");
            }
            if (low < minDN || low > maxDN || high < minDN || high > maxDN || high <= low)
            {
                throw new Exception("エンハンスパラメータの値が範囲外です。(NX05)");
            }
            this.low[ch] = low;
            this.high[ch] = high;
        }

        /// <summary>
        /// クラス分類表示モードに変更。
        /// </summary>
        /// <param name="classDNs_">分類DN値の配列。0, 255を含む。</param>
        /// <param name="classNames_">分類クラス名の配列。classNames.Length == classDNsと一致していなければならない。</param>
        public void EnableClassMode(int[] classDNs_, string[] classNames_)
        {
            // Both arrays are copied, so later changes by the caller do not reach this object. The
            // order of the class values is kept, and LoadLUT depends on it.
            int l = classDNs_.Length;
            if (l > 0 && l != classNames_.Length)
            {
                throw new Exception("エンハンス情報のクラスDN値とクラス名の要素数が矛盾しているか、要素数が0です。(NX06)");
            }
            classDNs = new int[l];
            classNames = new string[l];
            for (int i = 0; i < l; ++i)
            {
                classNames[i] = classNames_[i];
                classDNs[i] = classDNs_[i];
            }
        }

        /// <summary>
        /// クラス分類表示モードを解除。
        /// </summary>
        public void DisableClassMode()
        {
            classDNs = null;
            classNames = null;
        }

        /// <summary>
        /// 明るさ調整を行う計算用ルックアップテーブルを初期化してからロードする。
        /// </summary>
        /// <param name="lut">明るさ調整ルックアップテーブル。要素0-2はRGB。</param>
        public void InitAndLoadLUT(out byte[,] lut)
        {
            // Allocates three rows, one per channel, by maxDN - minDN + 1 columns. That is 256
            // columns for Byte and 65536 for UInt16 and the Int16 range.
            lut = new byte[3, maxDN - minDN + 1];
            LoadLUT(lut);
        }

        /// <summary>
        /// 明るさ調整を行うルックアップテーブルを作成する。
        /// 事前処理は一切しないので実行時はInitAndLoadLUTを使用のこと。
        /// </summary>
        /// <param name="lut">明るさ調整ルックアップテーブル。要素値は変更権限が必要。</param>
        public void LoadLUT(byte[,] lut)
        {
            double conv, converter, sfl;

            if (IsClassMode)
            {
                // Only row 0 is filled: each DN maps to the index of the class it falls in. The
                // index advances only when dn exactly equals the next class value, so the values
                // must rise and lie within minDN to maxDN. With ClassDNs {0, 10, 20}, DNs 0 to 9
                // give 0, 10 to 19 give 1, and 20 and above give 2.
                byte classIndex = 0;
                for (int dn = minDN; dn <= maxDN; ++dn)
                {
                    if (classIndex + 1 < ClassDNs.Length && dn == ClassDNs[classIndex + 1])
                    {
                        ++classIndex;
                    }
                    lut[0, dn - minDN] = classIndex;
                }
            }
            else
            {
                for (int ch = 0; ch < 3; ++ch)
                {
                    if (High[ch] <= Low[ch])
                    {
                        throw new Exception("明るさ調整の選択範囲が重複または逆転しています。(NX07)");
                    }
                    // Each DN is stretched linearly to (dn - low) * 255 / (high - low), clamped to
                    // 0 to 255, then rounded by adding 0.5 before the byte cast. With low 100 and
                    // high 355, DN 228 gives 128 and DN 50 clamps to 0.
                    converter = 255.0 / (High[ch] - Low[ch]);
                    sfl = Low[ch];
                    for (int dn = minDN; dn <= maxDN; ++dn)
                    {
                        conv = (dn - sfl) * converter;
                        if (conv < 0)
                        {
                            conv = 0;
                        }
                        else if (conv > 255.0)
                        {
                            conv = 255.0;
                        }
                        // signed intで0中心に最小-32768最大32767で表される画像の画質劣化の影響を受けないように処理
                        if (dn == 0 && (-Low[ch] == High[ch] || -Low[ch] == High[ch] + 1))
                        {
                            lut[ch, dn - minDN] = 127;
                        }
                        else
                        {
                            lut[ch, dn - minDN] = (byte)(conv + 0.5);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 保存された文字列からクラス分類情報を復元
        /// </summary>
        /// <param name="data">複数行の文字列。CRLFなどは不可</param>
        public void LoadClassDataFromString(string data)
        {
            // Reads the format that SaveClassDataToString writes: all class values, then all
            // names, joined by CR. Four items "0", "10", "Low", "High" give classCount 2, values
            // {0, 10} and names {Low, High}. An odd item count drops the last item.
            if (data == null || data == "")
            {
                DisableClassMode();
                return;
            }
            String[] dataArray = data.Split('\r');
            int classCount = dataArray.Length / 2;
            // Fewer than two items give classCount 0. This, like an empty string or a value that
            // fails Int32.Parse, turns class mode off instead of throwing.
            if (classCount == 0)
            {
                DisableClassMode();
                return;
            }

            string[] classNames_ = new string[classCount];
            // Names are taken from the second half of the items, classCount through 2 * classCount
            // - 1.
            System.Array.Copy(dataArray, classCount, classNames_, 0, classCount);
            int[] classDNs_ = new int[classCount];

            // 値の変換、実施に有効かどうかもチェック
            try
            {
                for (int i = 0; i < classCount; ++i)
                {
                    classDNs_[i] = Int32.Parse(dataArray[i]);
                }
            }
            catch
            {
                DisableClassMode();
                // 何も起こらなかったとみなして終了。
                return;
            }

            // クラス分類モードに設定
            EnableClassMode(classDNs_, classNames_);
        }

        /// <summary>
        /// クラス分類情報を文字列化
        /// </summary>
        /// <returns>複数行の文字列。改行はCRのみ使用。</returns>
        public string SaveClassDataToString()
        {
            // Requires class mode, as SaveGeneralDataIsNeeded reports, because classDNs is read
            // directly.
            int classCount = classDNs.Length;
            string[] dataArray = new string[classCount];
            for (int i = 0; i < classCount; ++i)
            {
                dataArray[i] = classDNs[i].ToString();
            }
            return String.Join("\r", dataArray) + '\r' + String.Join("\r", classNames);
        }

        /// <summary>
        /// 指定チャンネルのエンハンス情報を保存する必要があるかどうかを判定
        /// </summary>
        /// <param name="ch">チャンネル番号</param>
        /// <returns>保存する必要があればtrue</returns>
        public bool SaveChannelDataIsNeeded(int ch)
        {
            if (ch < 0 || ch >= 3)
            {  // 呼び出し元でありえないチャンネル指定がないかを厳密にチェックしているので呼ばれることはないはず。
                return false;
            }
            // A channel needs saving only when its limits differ from the full type range. For
            // example, low 0 and high 255 on a Byte image need nothing.
            return low[ch] > minDN || high[ch] < maxDN;
        }

        /// <summary>
        /// 指定チャンネルのエンハンス情報を文字列化
        /// </summary>
        /// <param name="ch">チャンネル番号</param>
        /// <returns>NX出力用の文字列 最小値,最大値</returns>
        public string SaveChannelDataToString(int ch)
        {
            if (ch < 0 || ch >= 3)
            {
                throw new Exception("チャンネルの範囲外のエンハンスパラメータをセーブしようとしました。(NX08)");
            }
            // Writes "low,high". LoadChannelDataFromString splits on the comma and parses both
            // parts back.
            return low[ch].ToString() + ',' + high[ch].ToString();
        }

        /// <summary>
        /// 全てデフォルト値なら真
        /// </summary>
        public bool IsInitialstate
        {
            // True exactly when SaveChannelDataIsNeeded would return false for all three channels.
            get { return low[0] == minDN && high[0] == maxDN && low[1] == minDN && high[1] == maxDN && low[2] == minDN && high[2] == maxDN; }
        }

        /// <summary>
        /// エンハンス情報を文字列から復元
        /// </summary>
        /// <param name="ch">エンハンスを読み込むチャンネル</param>
        /// <param name="data">エンハンス情報（文字列）</param>
        public void LoadChannelDataFromString(int ch, string data)
        {
            if (ch < 0 || ch >= 3)
            {
                throw new Exception("チャンネルの範囲外のエンハンスパラメータをロードしようとしました。(NX09)");
            }
            if (data == null || data == "")
            {
                throw new Exception("チャンネルのエンハンスパラメータが見つかりませんでした。(NX10)");
            }
            // A parse error or a missing second value throws. The parsed values are stored without
            // comparison to minDN, maxDN or each other.
            String[] dataArray = data.Split(',');
            low[ch] = Int32.Parse(dataArray[0]);
            high[ch] = Int32.Parse(dataArray[1]);
        }

        /// <summary>
        /// 指定したクラス番号の表示名称を返す。
        /// </summary>
        /// <param name="classNo">エンハンス情報のclassDNs[]の添字</param>
        /// <returns>表示名称を返す。</returns>
        public string GetClassDescription(int classNo)
        {
            // Returns a dashed placeholder for an index outside the names or for a null name.
            // classNames.Length is read, so class mode must be on.
            if (classNo >= 0 && classNo < classNames.Length && classNames[classNo] != null)
            {
                return classNames[classNo];     // 指定したクラス番号にクラス名がある場合
            }
            return " -------- ";
        }
    }
}
