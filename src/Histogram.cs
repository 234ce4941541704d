/*
 * Builds a 256-bin histogram of a raw image buffer of bytes, unsigned 16-bit or signed 16-bit
 * samples, and derives mean, standard deviation and a peak from it. It also draws the histogram
 * and a colour bar onto bitmaps the caller supplies. Load fills Data, the sample type and the
 * statistics that AutoLevel, Info, GetHistogramBmp and GetActualValue read, so those see data only
 * after a Load. AutoLevel picks a display range in bin units from a preset, and
 * BrightnessChangeAndCheck shifts and clamps it. GetActualValue maps a bin back to a raw sample
 * value, since 16-bit samples are folded into bins by dividing by 256 after any offset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Eisei
{
    /// <summary>
    /// One instance holds the histogram and statistics of the last buffer passed to Load. Data is
    /// public, so bin counts can be read or changed from outside.
    /// </summary>
    public class Histogram
    {
        /// <summary>
        /// ヒストグラムの横幅．
        /// 256 = 0～255と同じ幅がつくられ，
        /// 65536/X = 256になるように，対応する配列のintが定められている．
        /// </summary>
        private const int X = 256;

        /// <summary>
        /// ヒストグラム画像の解像度
        /// </summary>
        private const int histH = 100;

        /// <summary>
        /// ヒストグラム画像の解像度
        /// </summary>
        private const int barH = 16;

        /// <summary>
        /// ヒストグラムの画像化する際の倍率
        /// </summary>
        private float histNormalize;

        /// <summary>
        /// ヒストグラムデータ
        /// </summary>
        public int[] Data;

        /// <summary>
        /// 画像の平均値
        /// </summary>
        private float avr;
        /// <summary>
        /// Population standard deviation of the counted samples, in bin units like the mean.
        /// </summary>
        private float sigma;

        /// <summary>
        /// 画像の最頻値
        /// </summary>
        private int avrPeak;

        /// <summary>
        /// 画像の数
        /// </summary>
        private int N;
        /// <summary>
        /// Sample type from the last Load. In Load and GetActualValue any type other than byte or
        /// UInt16 is read as signed 16-bit, while GetHistogramBmp converts limits only for ushort
        /// and short.
        /// </summary>
        private Type type;

        /// <summary>
        /// constructor
        /// </summary>
        public Histogram()
        {
            Data = new int[X];
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="imageData"></param>
        /// <param name="imageDataSize"></param>
        /// <param name="type"></param>
        /// <param name="ignoreEdge"></param>
        /// <param name="autoInterleave"></param>
        public Histogram(IntPtr imageData, int imageDataSize, Type type, bool ignoreEdge = true, bool autoInterleave = true) :
            this()
        {
            Load(imageData, imageDataSize, type, ignoreEdge, autoInterleave);
        }

        /// <summary>
        /// 画像を元にヒストグラムを作ります．
        /// </summary>
        /// <param name="imageData">画像</param>
        /// <param name="imageDataSize">画像サイズ</param>
        /// <param name="type">byte, int, short</param>
        /// <param name="ignoreEdge">端の値を除外するかどうか</param>
        /// <param name="autoInterleave">ピクセル数に応じて間引きを行うかどうか</param>
        public unsafe void Load(IntPtr imageData, int imageDataSize, Type type, bool ignoreEdge = true, bool autoInterleave = true)
        {
            // The type is kept so later calls convert raw values the same way the bins were
            // filled.
            this.type = type;

            // ヒストグラムをリセット
            for (int i = 0; i < X; i++) Data[i] = 0;

            // ピクセル数に応じて間引きを行うかどうか
            int interleave;
            // Large buffers are sampled. Under 10 million elements every element is read, under
            // 100 million every second one, otherwise every fourth. imageDataSize counts elements,
            // not bytes, as the pointer steps by the element type.
            if (autoInterleave) interleave = imageDataSize < 1e7 ? 1 : imageDataSize < 1e8 ? 2 : 4;
            else interleave = 1;


            // データを作成
            int value;
            if (type == typeof(byte))
            {
                byte* imageDataP = (byte*)imageData;
                for (int i = 0; i < imageDataSize; i += interleave)
                {
                    value = imageDataP[i];
                    // With ignoreEdge, saturated values at either end of the range are not
                    // counted, so clipped pixels add no spikes to the end bins and no weight to
                    // the statistics.
                    if (ignoreEdge == true && (value == 00 || value == 0xff)) continue;
                    ++Data[value];
                }
            }
            else if (type == typeof(UInt16))
            {
                ushort* imageDataP = (ushort*)imageData;
                for (int i = 0; i < imageDataSize; i += interleave)
                {
                    value = imageDataP[i];
                    if (ignoreEdge == true && (value == 0 || value == 65535)) continue;
                    // 65535 / 256 is 255, so every UInt16 value fits a bin; 1000 lands in bin 3.
                    value /= X;
                    ++Data[value];
                }
            }
            else
            {
                short* imageDataP = (short*)imageData;
                for (int i = 0; i < imageDataSize; i += interleave)
                {
                    value = imageDataP[i];
                    if (ignoreEdge == true && (value == -32768 || value == 32767)) continue;
                    // The offset makes the range non-negative before binning: -32768 goes to bin
                    // 0, 0 to bin 128 and 32766 to bin 255.
                    value = (value + 32768) / X;
                    ++Data[value];
                }
            }


            // 統計的な情報を事前に作ります
            avr = 0;
            N = 0;
            for (int i = 0; i < X; i++)
            {
                avr += (float)i * Data[i];
                N += Data[i];
            }
            // avr is the mean bin index, not a raw value. N excludes skipped edge values and the
            // elements passed over by sampling.
            avr /= N;

            float sigma2 = 0f;
            for (int i = 0; i < X; i++)
            {
                sigma2 += (avr - i) * (avr - i) * Data[i];
            }
            sigma2 /= N;
            // Dividing by N gives the population form, again in bins.
            sigma = (float)Math.Sqrt(sigma2);

            //　ちょっとずつ間引きつつ最頻値を
            int max = 0;
            avrPeak = 0;
            int temp;
            // The peak is sought on sums of eight neighbouring bins. The windows run from bin 4 to
            // the one covering 244 to 251, so bins 0 to 3 and 252 to 255 never count. avrPeak is
            // the first bin of the winning window, ties keep the earlier window, and the max == 0
            // test lets the first window win even when empty.
            for (int i = 4; i < 256 - 4; i += 8)
            {
                temp = 0;
                for (int j = 0; j < 8; j++)
                    temp += Data[i + j];

                if (max == 0 || temp > max)
                {
                    max = temp;
                    avrPeak = i;
                }
            }

            // Scales counts to pixels so that a bin holding one eighth of the largest window sum
            // is drawn 800 / 8 = 100 pixels tall, the full histogram height. With a max of 4000, a
            // bin of 500 gives 0.2 * 500 = 100.
            histNormalize = 800f / max;
        }

        /// <summary>
        /// 統計量に関する情報をStringで返す-
        /// </summary>
        /// <returns></returns>
        public string Info()
        {
            int low, high;
            // Clipping uses preset 1 (0.5% at each end) with no brightness change. The bracketed
            // numbers are low and high multiplied back by the bin width of 256.
            AutoLevel(out low, out high, AutoLevelParameter.PresetListFor1chView[AutoLevelParameter.RecommendedIndexVisible], 0);

            return
                "histogram info:"
                + "\nN=" + N
                + " avr=" + avr
                + " var=" + sigma
                + " peak=" + avrPeak
                + " bnorm=" + histNormalize
                + "\nautoadjust clip=0.005"
                + "\n(w/o cloud detect)"
                + " low=" + low + "(" + X * low + ")"
                + " high=" + high + "(" + X * high + ")"
                + "\navr+5sigma=" + (avr + 5 * sigma)
                + " avr + (avr-low)*5=" + (avr + 5 * (avr - low));
        }

        /// <summary>
        /// ヒストグラムの図と，カラーバーを作ります．
        /// ビットマップにもとづいて，Bitmap形式ですが．（Bitmapがパカパカ開くと重いので．）
        /// 
        /// ヒストグラム作成のためのものです．
        /// なお，このメソッドでは，横幅256の画像になります．（余白部分を含んでいないため）
        /// </summary>
        /// <param name="selectMin">最小値</param>
        /// <param name="selectMax">最大値</param>
        /// <param name="palette">カラーバー</param>
        /// <param name="hist">出力画像（ヒストグラム）</param>
        /// <param name="bar">出力画像（カラーバー）</param>
        public void GetHistogramBmp(int selectMin, int selectMax, InfoPalette palette, Bitmap hist, Bitmap bar = null)
        {
            // Incoming limits are raw sample values and are folded into bins as Load does, so they
            // line up with Data. For byte data they are used as given.
            if (type == typeof(ushort))
            {
                selectMin /= X;
                selectMax /= X;
            }
            else if (type == typeof(short))
            {
                selectMin = (selectMin + 32768) / X;
                selectMax = (selectMax + 32768) / X;
            }

            // An empty or inverted selection is widened to one bin: 40 and 40 become 40 and 41,
            // while 255 and 255 become 254 and 255. This keeps the palette division below from
            // dividing by zero.
            if (selectMax <= selectMin)
            {
                if (selectMax == 255) selectMin = 254;
                else selectMax = selectMin + 1;
            }

            int temp, j;
            Color c;
            for (int i = 0; i < X; i++)
            {
                // Bar height in pixels. It can exceed histH (100) for bins taller than one eighth
                // of the peak window sum.
                temp = (int)(histNormalize * Data[i]);


                // Columns just outside the selection get a full-height black marker, and column
                // 128 a gray midline, both drawn instead of the bar. x runs over the 256 bins and
                // y from the top (0) down, so hist must be at least 256 by histH.
                if (i == selectMin - 1 || i == selectMax + 1)
                {
                    for (j = 0; j < histH; j++)
                        hist.SetPixel(i, j, Color.Black);
                }
                else if (i == 128)
                {
                    for (j = 0; j < histH; j++)
                        hist.SetPixel(i, j, Color.Gray);
                }
                else if (i < selectMin || i > selectMax)
                {
                    // Background above the bar. Every 32nd column except 0 gets a dashed gray grid
                    // line, two pixels on and two off via (j / 2) % 2.
                    for (j = 0; j < histH - temp; j++)
                        hist.SetPixel(i, j, (i % 32 == 0 && (i > 0)) && (j/2) % 2 == 0 ? Color.Gray : Color.Silver);
                    // The bar grows up from the bottom row. A height above histH starts at row 0
                    // and fills the column.
                    for (j = temp > histH ? 0 : histH - temp; j < histH; j++)
                        hist.SetPixel(i, j, Color.Gray);
                }
                else
                {
                    // Selected bins take a palette colour by position in the range, stretched to 0
                    // to 255. With a range of 10 to 60, bin 35 gives (25 * 255) / 50 = 127 and bin
                    // 60 gives 255, so palette.Colors needs at least 256 entries.
                    c = palette.Colors[((i - selectMin) * 255) / (selectMax - selectMin)];
                    for (j = 0; j < histH - temp; j++)
                        hist.SetPixel(i, j, (i % 32 == 0 && (i > 0)) && (j/2) % 2 == 0 ? Color.Gray : Color.White);
                        
                    // After the background loop, j is the first bar row, which gets a silver cap;
                    // the rest of the bar takes the palette colour. When the bar is taller than
                    // histH the loop does not run and the cap sits on row 0.
                    if(j < histH)
                        hist.SetPixel(i, j, Color.Silver);
                    j++;
                    for (; j < histH; j++)
                        hist.SetPixel(i, j, c);
                }
            }


            // The colour bar is optional. It repeats the markers and palette colours over barH
            // (16) rows without bar heights, so it must be at least 256 by 16.
            if (bar == null) return;
            for (int i = 0; i < X; i++)
            {
                temp = (int)(histNormalize * Data[i]);

                if (i == selectMin - 1 || i == selectMax + 1)
                {
                    for (j = 0; j < barH; j++)
                        bar.SetPixel(i, j, Color.Black);
                }
                else if (i < selectMin || i > selectMax)
                {
                    for (j = 0; j < barH; j++)
                        bar.SetPixel(i, j, Color.Silver);
                }
                else
                {
                    c = palette.Colors[((i - selectMin) * 255) / (selectMax - selectMin)];
                    for (j = 0; j < barH; j++)
                        bar.SetPixel(i, j, c);
                }
            }

            return;
        }

        /// <summary>
        /// Describes one way of choosing a display range. LowCrip and HighCrip are fractions of the
        /// counted samples cut at each end, or with SigmaMode multiples of the standard deviation
        /// below and above the mean. AccesptAdditionalCrip lets AutoLevel add caller-supplied extra
        /// clipping, and ZeroCross makes the range symmetric about bin 128.
        /// </summary>
        public class AutoLevelParameter
        {
            /// <summary>
            /// 下位条件，上位条件
            /// </summary>
            /// <param name="name"></param>
            /// <param name="lowCrip"></param>
            /// <param name="highCrip"></param>
            /// <param name="sigmaMode"></param>
            /// <param name="acceptAdditionalCrip">外部クリップを許可する</param>
            /// <param name="zeroCross">ゼロクロスを許可する</param>
            public AutoLevelParameter(string name, float lowCrip, float highCrip, bool acceptAdditionalCrip = true, bool sigmaMode=false, bool zeroCross = false)
            {
                Name = name;
                LowCrip = lowCrip;
                HighCrip = highCrip;
                AccesptAdditionalCrip = acceptAdditionalCrip;
                SigmaMode = sigmaMode;
                ZeroCross = zeroCross;
            }

            public string Name;
            public float LowCrip;
            public float HighCrip;
            public int Brightness;
            public bool SigmaMode;
            public bool ZeroCross;
            public bool AccesptAdditionalCrip;

            /// <summary>
            /// Presets offered for single-channel display; the RecommendedIndex fields point into
            /// this array. The entry with zero clipping yields the lowest and highest occupied
            /// bins.
            /// </summary>
            public static readonly AutoLevelParameter[] PresetListFor1chView = new AutoLevelParameter[]
            {
                new AutoLevelParameter("線形0.25%", 0.0025f, 0.0025f),
                new AutoLevelParameter("線形0.5%", 0.005f, 0.005f),
                new AutoLevelParameter("線形1%", 0.01f, 0.01f),
                new AutoLevelParameter("線形2%", 0.02f, 0.02f),
                new AutoLevelParameter("最大最小", 0f, 0f, false),
                new AutoLevelParameter("線形1σ", 1f, 1f, false, true),
                new AutoLevelParameter("線形2σ", 2f, 2f, false, true),
                new AutoLevelParameter("線形3σ", 3f, 3f, false, true),
                new AutoLevelParameter("温度データ用", 0.001f, 0f, false),
                new AutoLevelParameter("標高データ用", 0.001f, 0.001f, false, false, true)
            };

            /// <summary>
            /// Three-channel display offers only the first seven presets, as the same instances.
            /// </summary>
            public static readonly AutoLevelParameter[] PresetListFor3chView = new AutoLevelParameter[]
            {
                PresetListFor1chView[0],
                PresetListFor1chView[1],
                PresetListFor1chView[2],
                PresetListFor1chView[3],
                PresetListFor1chView[4],
                PresetListFor1chView[5],
                PresetListFor1chView[6]
            };


            /// <summary>
            /// Belongs to neither list. It clips 0.1% at the low end and 0.2% at the high end and
            /// accepts extra clipping.
            /// </summary>
            public static readonly AutoLevelParameter StandardParam = new AutoLevelParameter("", 0.001f, 0.002f, true);
            /// <summary>
            /// Index 1 is the 0.5% linear preset. Indexes 8 and 9 are the last two presets: one
            /// clips only the low end, the other is symmetric about the middle.
            /// </summary>
            public static readonly int RecommendedIndexVisible = 1;
            public static readonly int RecommendedIndexThermal = 8;
            public static readonly int RecommendedIndexTerrain = 9;

            public override string ToString()
            {
                return Name;
            }
        }


        /// <summary>
        /// Computes a display range low to high in bin units from the histogram. With fewer than
        /// 100 counted samples it returns false and the full range 0 to 255.
        /// </summary>
        public bool AutoLevel(out int low, out int high, AutoLevelParameter param, int brightness = 0, float additionalLowCrip = 0f, float additionalHighCrip=0f)
        {
            if (N < 100)
            {
                low = 0;
                high = 255;
                return false;
            }

            // クリップ寸法
            float lowCrip = param.LowCrip;
            float highCrip = param.HighCrip;


            // テンプレートを計算
            if (param.SigmaMode)
            {
                // The clip values are multiples of sigma here: mean 100, sigma 20 and the 2σ
                // preset give 60 and 140. Results outside 0 to 255 are clamped later.
                low = (int)(avr - sigma * lowCrip);
                high = (int)(avr + sigma * highCrip);
            }
            else{
                // 輝度管理値1%とか
                lowCrip += param.AccesptAdditionalCrip && additionalLowCrip > 0f ? additionalLowCrip : 0f;
                highCrip += param.AccesptAdditionalCrip && additionalHighCrip > 0f ? additionalHighCrip : 0f;

                // Extra clipping is added only when the preset allows it and the extra value is
                // positive. The fractions then become sample counts: 0.5% of N = 10000 is 50.
                int lowSumCount = (int)(lowCrip * N);
                int highSumCount = (int)(highCrip * N);


                int added_lower = 0;
                int i = 0;
                // Walks up from bin 0 until the running count passes lowSumCount. If bins 0 to 3
                // hold 40 and bin 4 holds 30, the sum first exceeds 50 at bin 4, so low is 4. If
                // it never passes, low ends at 255.
                for (; i < 255; i++)
                {
                    added_lower += Data[i];
                    if (added_lower > lowSumCount) break;
                }
                low = i;

                added_lower = 0;
                // The same walk runs from bin 255 downward for high. If the sum never passes the
                // limit, i ends at 0 and the clamp below raises it to 1.
                for (i = 255; i >= 1; i--)
                {
                    added_lower += Data[i];
                    if (added_lower > highSumCount) break;
                }
                high = i;

            }

            // In both modes the range is shifted for brightness and clamped to 0 ≤ low < high ≤
            // 255.
            BrightnessChangeAndCheck(ref low, ref high, brightness);

            // low is kept at most 127 and high at least 128. Then the narrower side is widened so
            // that low + high = 256, centring the range on bin 128; low 100 and high 140 give high
            // 156.
            if (param.ZeroCross)
            {
                if (low > 127) low = 127;
                if (high < 128) high = 128;
                if (low < X - high)
                    high = X - low;
                else
                    low = X - high;
            }



            return true;
        }

        /// <summary>
        /// For brightness steps -3 to 3 the range is moved by fractions of its width; other steps
        /// only clamp. With step 1, low 50 and high 150 (width 100): high falls by 20 to 130 and
        /// low by 2, truncated from -2.5, to 48.
        /// </summary>
        public void BrightnessChangeAndCheck(ref int low,ref int high, int brightness)
        {
            if (brightness != 0 && brightness >= -3 && brightness <= 3)
            {
                float[] factor_highOrLow = new float[] { 1.0f, 0.5f, 0.25f, 0f, -0.2f, -0.3333f, -0.5f };
                float[] factor_highMinusLow = new float[] { 0.1f, 0.05f, 0.025f, 0f, -0.025f, -0.05f, -0.1f };
                float ch = factor_highOrLow[brightness + 3];
                float cd = factor_highMinusLow[brightness + 3];
                float diff = high - low;

                high = high + (int)(diff * ch);
                low = low + (int)(diff * cd);
            }
            // Keeps low in 0 to 254 and high in 1 to 255, then forces low below high, so low 200
            // and high 150 become 149 and 150.
            if (low < 0) low = 0; else if (low > 254) low = 254;
            if (high > 255) high = 255; else if (high < 1) high = 1;

            if (low >= high) low = high - 1;
        }

        /// <summary>
        /// Reverses the binning in Load. Byte bins are the values, UInt16 bin x is x * 256, and
        /// signed bin x is (x - 128) * 256, so 128 gives 0. Bin 255 maps to the type's maximum,
        /// 65535 or 32767, instead of 65280 or 32512.
        /// </summary>
        public int GetActualValue(int x)
        {
            if (type == typeof(byte))
            {
                return x;
            }
            else if (type == typeof(UInt16))
            {
                if(x!=255)
                    return x * X;
                else
                    return 65535;
            }
            else
            {
                if(x!=255)
                    return (x - 128) * X;
                else
                    return 32767;
            }
        }

        ~Histogram()
        {
            Data = null;
        }
    }
}
