/*
 * Finds tie points between a source image and a destination image and keeps them in a list. For
 * each call to SearchTiePointAndAddIfValid, a source window and a larger destination search window
 * are converted to float, optionally upsampled by nearest, bilinear or cubic convolution
 * interpolation. The source window is then slid over the search window, and the position with the
 * highest distance-penalized correlation gives the point's offset Dx, Dy. Points whose score
 * reaches corrThresh are appended to the ArrayList, which every other member reads or changes.
 * Validation then flags points whose offset falls outside the range of nearby points' offsets,
 * Modify adds a bilinear correction to every offset, and the text methods write or reload one
 * point per line.
 */
using System;
using System.IO;
using System.Collections;

namespace Eisei
{
	/// <summary>
	/// 対応点情報管理クラス
	/// </summary>
	public class TiePoints
	{
        /// <summary>
        /// 対応点情報
        /// </summary>
        public class TiePoint
        {
            /// <summary>
            /// Source サンプル座標
            /// </summary>
            public float Sx;
            /// <summary>
            /// Source ライン座標
            /// </summary>
            public float Sy;
            /// <summary>
            /// Destination サンプルオフセット
            /// </summary>
            public float Dx;
            /// <summary>
            /// Destination ラインオフセット
            /// </summary>
            public float Dy;
            /// <summary>
            /// 相関係数
            /// </summary>
            public float Corr;
            /// <summary>
            /// 範囲指定
            /// </summary>
            /// <param name="target">比較対象</param>
            /// <param name="range">比較距離</param>
            /// <returns>比較距離内ならtrue</returns>
            public bool InRange(TiePoint target, float range)
            {
                // Compares only the source coordinates Sx, Sy, not the offsets. Squared distances
                // avoid a square root, and the test is inclusive, so a point exactly range away
                // counts: (0,0) and (3,4) with range 5 give 25 <= 25, true.
                float dx = target.Sx - Sx;
                float dy = target.Sy - Sy;

                return (dx * dx + dy * dy) <= (range * range);
            }
            /// <summary>
            /// 移動ベクトルの大きさ
            /// </summary>
            public float Norm
            {
                // Length of the offset vector (Dx, Dy) in source pixels; offsets 3 and 4 give 5.
                // The sum of squares is computed in float before it is widened to double for the
                // root.
                get
                {
                    return (float)Math.Sqrt((double)(Dx * Dx + Dy * Dy));
                }
            }
            /// <summary> 有効な対応点 </summary>
            public bool Valid = true;
        }

        /// <summary>
        /// Element type of the destination search buffer passed as dataM; it picks which pointer
        /// cast dataToFloatValue uses for that buffer.
        /// </summary>
        private Type typeM;
        /// <summary>
        /// Element type of the source window buffer passed as dataS.
        /// </summary>
        private Type typeS;
        /// <summary>
        /// Minimum penalized score a match needs to be added to the list; the test uses &lt;, so a
        /// score equal to it is kept.
        /// </summary>
        private float corrThresh;

        /// <summary>
        /// 対応点情報
        /// </summary>
		ArrayList list = new ArrayList();
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeM">Destination データの型</param>
        /// <param name="typeS">Source データの型</param>
        /// <param name="corrThresh">相関係数の閾値</param>
        public TiePoints(Type typeM, Type typeS, float corrThresh = 0.6f)
        {
            // Only stores settings; the list starts empty and is filled only by
            // SearchTiePointAndAddIfValid or InputFromText.
            this.typeM = typeM;
            this.typeS = typeS;
            this.corrThresh = corrThresh;
        }
		/// <summary>
		/// ポインタのデータを float の配列に変換
		/// </summary>
        /// <param name="value">格納する配列</param>
        /// <param name="data">変換元のポインタ</param>
        /// <param name="type">変換元の型</param>
                unsafe void dataToFloatValue(float[] value, IntPtr data, Type type)
		{
			// Reads exactly value.Length elements from data, so the buffer must hold at least that
			// many of the given type. Only byte, ushort and short are handled; for any other type
			// the array is left unchanged.
			int length = value.Length;

			if( type == typeof(byte) )
			{
				byte* p = (byte*)data;
				for( int i=0; i<length; i++ )
				{
					value[i] = p[i];
				}
			}
			else if( type == typeof(ushort) )
			{
				ushort* p = (ushort*)data;
				for( int i=0; i<length; i++ )
				{
					value[i] = p[i];
				}
			}
			else if( type == typeof(short) )
			{
				short* p = (short*)data;
				for( int i=0; i<length; i++ )
				{
					value[i] = p[i];
				}
			}
		}
        /// <summary>
        /// オーバーサンプル付きポインタのデータを float の配列に変換
        /// </summary>
        /// <param name="value">格納する配列</param>
        /// <param name="data">変換元のポインタ</param>
        /// <param name="type">変換元の型</param>
        /// <param name="width">変換元のサンプル幅</param>
        /// <param name="height">変換元のライン幅</param>
        /// <param name="overSample">オーバーサンプル</param>
        /// <param name="interpolation">値を計算する方法(0 = 最近傍, 1 = 双線形, 2 = CC法)</param>
        unsafe void dataToFloatValue(float[] value, IntPtr data, Type type, int width, int height, int overSample, int interpolation = 2 )
        {
            // With no oversampling the buffer is copied element by element through the plain
            // overload, so width and height are ignored and value.Length alone decides how much is
            // read.
            if (overSample <= 1)
            {
                dataToFloatValue(value, data, type);
                return;
            }
            // The output is a width*overSample by height*overSample grid stored row by row, so
            // value must hold at least olWidth*olHeight entries. Example: a 16x16 window with
            // overSample 4 fills 64x64 = 4096 entries.
            int olWidth = width * overSample;
            int olHeight = height * overSample;

            if (type == typeof(byte))
            {
                // Reads the input as unsigned bytes; the ushort and short branches below repeat
                // the same three methods with only the element type changed.
                byte* p = (byte*)data;

                // Output pixel (os, ol) samples the input at (os/overSample, ol/overSample), so
                // every overSample-th output pixel lands exactly on an input pixel. Example:
                // overSample 4 and os 9 give tx 2.25, between input columns 2 and 3.
                float invOS = 1.0f / overSample;

                // オーバーラップ付き画像への拡大
                for (int ol = 0; ol < olHeight; ol++)
                {
                    for (int os = 0; os < olWidth; os++)
                    {
                        float tx = invOS * os;
                        float ty = invOS * ol;

                        switch (interpolation)
                        {
                            case 0:		// 最近傍内挿
                                {
                                    // Rounds to the nearest input pixel; tx and ty are never
                                    // negative here, so the -1 branch is not reached. Positions
                                    // that round past the last column or row, such as tx 7.5 with
                                    // width 8 giving ix 8, are not written and keep whatever value
                                    // already held.
                                    int ix = (tx >= 0.0f) ? (int)(0.5 + tx) : -1;
                                    int iy = (ty >= 0.0f) ? (int)(0.5 + ty) : -1;
                                    if ((ix >= 0) && (ix < width) && (iy >= 0) && (iy < height))
                                    {
                                        value[ol * olWidth + os] = p[iy * width + ix];
                                    }
                                }
                                break;
                            case 1:		// 双線形内挿
                                {
                                    int ix = (tx >= 0.0f) ? (int)tx : -1;
                                    int iy = (ty >= 0.0f) ? (int)ty : -1;
                                    // Needs a right and a lower neighbor, so outputs whose source
                                    // position lies at or beyond the last column or row (tx >=
                                    // width-1 or ty >= height-1) are skipped and keep their prior
                                    // value; in a freshly allocated array that is 0.
                                    if ((ix >= 0) && (ix < width - 1) && (iy >= 0) && (iy < height - 1))
                                    {
                                        tx -= ix; ty -= iy;
                                        float txty = tx * ty;
                                        // The four weights are (1-tx)(1-ty), tx(1-ty), (1-tx)ty
                                        // and tx*ty, which sum to 1. Example: tx 0.25, ty 0.5 give
                                        // c00 0.375, c01 0.125, c10 0.375, c11 0.125.
                                        float c00 = 1 - tx - ty + txty;
                                        float c01 = tx - txty;
                                        float c10 = ty - txty;
                                        float c11 = txty;

                                        float val = 0;

                                        val += c00 * p[iy * width + ix];
                                        val += c01 * p[iy * width + ix + 1];
                                        val += c10 * p[(iy + 1) * width + ix];
                                        val += c11 * p[(iy + 1) * width + ix + 1];

                                        value[ol * olWidth + os] = val;
                                    }
                                }
                                break;
                            case 2:		// CC 法の畳込み内挿
                                {
                                    int ix = (tx >= 0.0f) ? (int)tx : -1;
                                    int iy = (ty >= 0.0f) ? (int)ty : -1;
                                    // tx and ty become the fraction within pixel (ix, iy). Up to
                                    // twelve taps are weighted by cc_polynomial of their x and y
                                    // distance from the sample point: columns ix and ix+1 in rows
                                    // iy-1 and iy+2, and columns ix-1 to ix+2 in rows iy and iy+1.
                                    // Each tap is used only if its row and column lie inside the
                                    // image, so outputs near a border use fewer taps.
                                    tx -= ix; ty -= iy;

                                    float weight = 0;
                                    float val = 0;
                                    float tmp;

                                    // For a tap in the row above, the vertical distance is ty+1.
                                    // Each call's two arguments are the x and y distances from the
                                    // sample point to that tap, which cc_polynomial turns into one
                                    // radial distance.
                                    if (iy >= 1)
                                    {
                                        tmp = cc_polynomial(tx, ty + 1);
                                        weight += tmp;
                                        val += tmp * p[(iy - 1) * width + ix];
                                        if (ix < width - 1)
                                        {
                                            tmp = cc_polynomial(1 - tx, ty + 1);
                                            weight += tmp;
                                            val += tmp * p[(iy - 1) * width + ix + 1];
                                        }
                                    }
                                    if (ix >= 1)
                                    {
                                        tmp = cc_polynomial(tx + 1, ty);
                                        weight += tmp;
                                        val += tmp * p[iy * width + ix - 1];
                                    }
                                    {
                                        // The tap at (ix, iy) is always inside the image, so it is
                                        // added without a bounds check and the weight sum is never
                                        // built from border taps alone.
                                        tmp = cc_polynomial(tx, ty);
                                        weight += tmp;
                                        val += tmp * p[iy * width + ix];
                                    }
                                    if (ix < width - 1)
                                    {
                                        tmp = cc_polynomial(1 - tx, ty);
                                        weight += tmp;
                                        val += tmp * p[iy * width + ix + 1];
                                    }
                                    if (ix < width - 2)
                                    {
                                        tmp = cc_polynomial(2 - tx, ty);
                                        weight += tmp;
                                        val += tmp * p[iy * width + ix + 2];
                                    }
                                    if (iy < height - 1)
                                    {
                                        if (ix >= 1)
                                        {
                                            tmp = cc_polynomial(tx + 1, 1 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 1) * width + ix - 1];
                                        }
                                        {
                                            tmp = cc_polynomial(tx, 1 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 1) * width + ix];
                                        }
                                        if (ix < width - 1)
                                        {
                                            tmp = cc_polynomial(1 - tx, 1 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 1) * width + ix + 1];
                                        }
                                        if (ix < width - 2)
                                        {
                                            tmp = cc_polynomial(2 - tx, 1 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 1) * width + ix + 2];
                                        }
                                    }
                                    if (iy < height - 2)
                                    {
                                        {
                                            tmp = cc_polynomial(tx, 2 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 2) * width + ix];
                                        }
                                        if (ix < width - 1)
                                        {
                                            tmp = cc_polynomial(1 - tx, 2 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 2) * width + ix + 1];
                                        }
                                    }
                                    // Dividing by the summed weights makes the weights of the taps
                                    // actually used add up to 1. A flat area therefore keeps its
                                    // level even when border taps are dropped: all values c give
                                    // c*sum/sum = c.
                                    val /= weight;

                                    value[ol * olWidth + os] = val;
                                }
                                break;
                        }
                    }
                }
            }
            else if (type == typeof(ushort))
            {
                // Same resampling as the byte branch, reading 16-bit unsigned elements.
                ushort* p = (ushort*)data;

                float invOS = 1.0f / overSample;

                // オーバーラップ付き画像への拡大
                for (int ol = 0; ol < olHeight; ol++)
                {
                    for (int os = 0; os < olWidth; os++)
                    {
                        float tx = invOS * os;
                        float ty = invOS * ol;
    
                        switch (interpolation)
                        {
                            case 0:		// 最近傍内挿
                                {
                                    int ix = (tx >= 0.0f) ? (int)(0.5+tx) : -1;
                                    int iy = (ty >= 0.0f) ? (int)(0.5+ty) : -1;
                                    if ((ix >= 0) && (ix < width) && (iy >= 0) && (iy < height))
                                    {
                                        value[ol * olWidth + os] = p[iy * width + ix];
                                    }
                                }
                                break;
                            case 1:		// 双線形内挿
                                {
                                    int ix = (tx >= 0.0f) ? (int)tx : -1;
                                    int iy = (ty >= 0.0f) ? (int)ty : -1;
                                    if ((ix >= 0) && (ix < width - 1) && (iy >= 0) && (iy < height - 1))
                                    {
                                        tx -= ix; ty -= iy;
                                        float txty = tx * ty;
                                        float c00 = 1 - tx - ty + txty;
                                        float c01 = tx - txty;
                                        float c10 = ty - txty;
                                        float c11 = txty;

                                        float val = 0;

                                        val += c00 * p[iy * width + ix];
                                        val += c01 * p[iy * width + ix + 1];
                                        val += c10 * p[(iy + 1) * width + ix];
                                        val += c11 * p[(iy + 1) * width + ix + 1];

                                        value[ol * olWidth + os] = val;
                                    }
                                }
                                break;
                            case 2:		// CC 法の畳込み内挿
                                {
                                    int ix = (tx >= 0.0f) ? (int)tx : -1;
                                    int iy = (ty >= 0.0f) ? (int)ty : -1;
                                    tx -= ix; ty -= iy;

                                    float weight = 0;
                                    float val = 0;
                                    float tmp;

                                    if (iy >= 1)
                                    {
                                        tmp = cc_polynomial(tx, ty + 1);
                                        weight += tmp;
                                        val += tmp * p[(iy - 1) * width + ix];
                                        if (ix < width - 1)
                                        {
                                            tmp = cc_polynomial(1 - tx, ty + 1);
                                            weight += tmp;
                                            val += tmp * p[(iy - 1) * width + ix + 1];
                                        }
                                    }
                                    if (ix >= 1)
                                    {
                                        tmp = cc_polynomial(tx + 1, ty);
                                        weight += tmp;
                                        val += tmp * p[iy * width + ix - 1];
                                    }
                                    {
                                        tmp = cc_polynomial(tx, ty);
                                        weight += tmp;
                                        val += tmp * p[iy * width + ix];
                                    }
                                    if (ix < width - 1)
                                    {
                                        tmp = cc_polynomial(1 - tx, ty);
                                        weight += tmp;
                                        val += tmp * p[iy * width + ix + 1];
                                    }
                                    if (ix < width - 2)
                                    {
                                        tmp = cc_polynomial(2 - tx, ty);
                                        weight += tmp;
                                        val += tmp * p[iy * width + ix + 2];
                                    }
                                    if (iy < height - 1)
                                    {
                                        if (ix >= 1)
                                        {
                                            tmp = cc_polynomial(tx + 1, 1 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 1) * width + ix - 1];
                                        }
                                        {
                                            tmp = cc_polynomial(tx, 1 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 1) * width + ix];
                                        }
                                        if (ix < width - 1)
                                        {
                                            tmp = cc_polynomial(1 - tx, 1 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 1) * width + ix + 1];
                                        }
                                        if (ix < width - 2)
                                        {
                                            tmp = cc_polynomial(2 - tx, 1 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 1) * width + ix + 2];
                                        }
                                    }
                                    if (iy < height - 2)
                                    {
                                        {
                                            tmp = cc_polynomial(tx, 2 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 2) * width + ix];
                                        }
                                        if (ix < width - 1)
                                        {
                                            tmp = cc_polynomial(1 - tx, 2 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 2) * width + ix + 1];
                                        }
                                    }
                                    val /= weight;

                                    value[ol * olWidth + os] = val;
                                }
                                break;
                        }
                    }
                }
            }
            else if (type == typeof(short))
            {
                // Same resampling as the byte branch, reading 16-bit signed elements, so negative
                // input values stay negative in the output.
                short* p = (short*)data;

                float invOS = 1.0f / overSample;

                // オーバーラップ付き画像への拡大
                for (int ol = 0; ol < olHeight; ol++)
                {
                    for (int os = 0; os < olWidth; os++)
                    {
                        float tx = invOS * os;
                        float ty = invOS * ol;

                        switch (interpolation)
                        {
                            case 0:		// 最近傍内挿
                                {
                                    int ix = (tx >= 0.0f) ? (int)(0.5+tx) : -1;
                                    int iy = (ty >= 0.0f) ? (int)(0.5+ty) : -1;
                                    if ((ix >= 0) && (ix < width) && (iy >= 0) && (iy < height))
                                    {
                                        value[ol * olWidth + os] = p[iy * width + ix];
                                    }
                                }
                                break;
                            case 1:		// 双線形内挿
                                {
                                    int ix = (tx >= 0.0f) ? (int)tx : -1;
                                    int iy = (ty >= 0.0f) ? (int)ty : -1;
                                    if ((ix >= 0) && (ix < width - 1) && (iy >= 0) && (iy < height - 1))
                                    {
                                        tx -= ix; ty -= iy;
                                        float txty = tx * ty;
                                        float c00 = 1 - tx - ty + txty;
                                        float c01 = tx - txty;
                                        float c10 = ty - txty;
                                        float c11 = txty;

                                        float val = 0;

                                        val += c00 * p[iy * width + ix];
                                        val += c01 * p[iy * width + ix + 1];
                                        val += c10 * p[(iy + 1) * width + ix];
                                        val += c11 * p[(iy + 1) * width + ix + 1];

                                        value[ol * olWidth + os] = val;
                                    }
                                }
                                break;
                            case 2:		// CC 法の畳込み内挿
                                {
                                    int ix = (tx >= 0.0f) ? (int)tx : -1;
                                    int iy = (ty >= 0.0f) ? (int)ty : -1;
                                    tx -= ix; ty -= iy;

                                    float weight = 0;
                                    float val = 0;
                                    float tmp;

                                    if (iy >= 1)
                                    {
                                        tmp = cc_polynomial(tx, ty + 1);
                                        weight += tmp;
                                        val += tmp * p[(iy - 1) * width + ix];
                                        if (ix < width - 1)
                                        {
                                            tmp = cc_polynomial(1 - tx, ty + 1);
                                            weight += tmp;
                                            val += tmp * p[(iy - 1) * width + ix + 1];
                                        }
                                    }
                                    if (ix >= 1)
                                    {
                                        tmp = cc_polynomial(tx + 1, ty);
                                        weight += tmp;
                                        val += tmp * p[iy * width + ix - 1];
                                    }
                                    {
                                        tmp = cc_polynomial(tx, ty);
                                        weight += tmp;
                                        val += tmp * p[iy * width + ix];
                                    }
                                    if (ix < width - 1)
                                    {
                                        tmp = cc_polynomial(1 - tx, ty);
                                        weight += tmp;
                                        val += tmp * p[iy * width + ix + 1];
                                    }
                                    if (ix < width - 2)
                                    {
                                        tmp = cc_polynomial(2 - tx, ty);
                                        weight += tmp;
                                        val += tmp * p[iy * width + ix + 2];
                                    }
                                    if (iy < height - 1)
                                    {
                                        if (ix >= 1)
                                        {
                                            tmp = cc_polynomial(tx + 1, 1 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 1) * width + ix - 1];
                                        }
                                        {
                                            tmp = cc_polynomial(tx, 1 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 1) * width + ix];
                                        }
                                        if (ix < width - 1)
                                        {
                                            tmp = cc_polynomial(1 - tx, 1 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 1) * width + ix + 1];
                                        }
                                        if (ix < width - 2)
                                        {
                                            tmp = cc_polynomial(2 - tx, 1 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 1) * width + ix + 2];
                                        }
                                    }
                                    if (iy < height - 2)
                                    {
                                        {
                                            tmp = cc_polynomial(tx, 2 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 2) * width + ix];
                                        }
                                        if (ix < width - 1)
                                        {
                                            tmp = cc_polynomial(1 - tx, 2 - ty);
                                            weight += tmp;
                                            val += tmp * p[(iy + 2) * width + ix + 1];
                                        }
                                    }
                                    val /= weight;

                                    value[ol * olWidth + os] = val;
                                }
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// CC法の畳み込み内挿関数
        /// </summary>
        /// <param name="tx">X</param>
        /// <param name="ty">Y</param>
        /// <returns>出力値</returns>
        float cc_polynomial(float tx, float ty)
        {
            // Evaluates the piecewise cubic convolution kernel with parameter -0.5 at the radial
            // distance r = sqrt(tx²+ty²), not as a product of separate x and y factors. The inner
            // piece is 1.5r³ - 2.5r² + 1 for r < 1, the outer piece is -0.5r³ + 2.5r² - 4r + 2 for
            // 1 <= r < 2, and it is zero beyond. Values: r 0 gives 1, r 0.5 gives 0.5625, r 1
            // gives 0, r 1.5 gives -0.0625, r 2 gives 0.
            float r2sq = tx * tx + ty * ty, r2;
            r2 = (float)System.Math.Sqrt(r2sq);
            if (r2 < 1.0)
            {
                return r2sq * ((1.5f * r2) - 2.5f) + 1.0f;
            }
            else if (r2 < 2.0)
            {
                return r2 * (r2 * ((-0.5f * r2) + 2.5f) - 4.0f) + 2.0f;
            }
            return 0.0f;
        }
        /// <summary>
        /// Matches a wSize x wSize source window read from dataS inside a searchWSize x searchWSize
        /// destination window read from dataM, both stored row by row. It records the offset of the
        /// best match relative to the centered position. sx and sy are stored only as the point's
        /// location; the pixels come solely from the two pointers. weight is the score penalty at a
        /// distance of wOffs, and overSample &gt; 1 yields sub-pixel offsets.
        /// </summary>
        public void SearchTiePointAndAddIfValid(int sx, int sy, IntPtr dataS, IntPtr dataM, int wSize, int searchWSize, float weight = 0, int overSample = 1)
		{
			TiePoint tiePoint = new TiePoint();

			tiePoint.Sx = sx;
			tiePoint.Sy = sy;

            int wSampleS = wSize * overSample;
            int wPixelS = wSampleS * wSampleS;
            int wSampleM = searchWSize * overSample;
            int wPixelM = wSampleM * wSampleM;
            // wOffs is the top-left position at which the source window sits centered in the
            // search window, in oversampled units, and offsets are measured from it. Tried
            // positions run from 0 to wMargin-1. Example: wSize 16, searchWSize 32 and overSample
            // 1 give wOffs 8, wMargin 15, positions 0..14, hence offsets -8..6.
            int wOffs = ( wSampleM - wSampleS ) / 2;
            int wMargin = wSampleM - wSampleS - 1;

			// s and m share the source window size; m is refilled from bigM at each tried position
			// so it can be scored against s.
			float [] s = new float[wPixelS];
			float [] m = new float[wPixelS];
            float[] bigM = new float[wPixelM];

			// When overSample > 1, both windows are upsampled with the default interpolation (2,
			// cubic convolution); with overSample 1 they are copied directly.
			dataToFloatValue(s,dataS,typeS,wSize,wSize,overSample);
            dataToFloatValue(bigM, dataM, typeM, searchWSize, searchWSize, overSample);

            // Rescales weight so that the factor 1 - weight*l reaches 1 - weight at a squared
            // distance of wOffs². Example: with weight 0.2 and wOffs 8, a position 8 units from
            // center along one axis has its score multiplied by 0.8. The default weight 0 applies
            // no penalty.
            weight /= wOffs * wOffs;

			float corr, maxCorr = float.MinValue;
            // The answer starts at the center, so if no position is tried the offset stays zero
            // and maxCorr stays float.MinValue.
            int ansx = wOffs, ansy = wOffs;

            // Coarse pass. It steps by overSample, so with oversampling it tries only positions
            // aligned with whole input pixels; with overSample 1 every position is tried.
            for (int j = 0; j < wMargin; j += overSample)
            {
                for (int i = 0; i < wMargin; i += overSample)
                {
                    int idx = 0;
                    for (int y=0; y<wSampleS; y++)
                    {
                        for (int x=0; x<wSampleS; x++)
                        {
                            // Copies the wSampleS-square block whose top-left corner is (i, j) in
                            // bigM into m, row by row.
                            m[idx] = bigM[(y + j) * wSampleM + x + i];
                            idx++;
                        }
                    }
                    // Numeric.Correlation scores s against m over wPixelS values. The score is
                    // then scaled by the distance penalty before it is compared, so a slightly
                    // lower raw score nearer the center can win.
                    corr = Numeric.Correlation(s, m, wPixelS);

                    float l = (i - wOffs) * (i - wOffs) + (j - wOffs) * (j - wOffs);
                    float weightedW = 1.0f - weight * l;

                    corr *= weightedW;

                    // The strict > keeps the first of equal scores in scan order: smallest j, then
                    // smallest i.
                    if (corr > maxCorr)
                    {
                        maxCorr = corr;
                        ansx = i;
                        ansy = j;
                    }
                }
            }

			// 一回目で極値を見落とさないように、少し余裕を持たせて再探索する
            if (overSample > 1)
            {
                // Fine pass. maxCorr is reset so the refined winner is chosen on its own scores,
                // among positions within 2*overSample of the coarse best at every oversampled
                // step. Example: overSample 4 and a coarse best of 20 try 12..27 on each axis,
                // clamped below at 0 and above by wMargin-1, with the upper bound exclusive.
                maxCorr = float.MinValue;

                int minx = ( ansx - 2 * overSample );
                int miny = ( ansy - 2 * overSample );
                int maxx = ( ansx + 2 * overSample );
                int maxy = ( ansy + 2 * overSample );

                if (minx < 0) minx = 0;
                if (miny < 0) miny = 0;
                // Clamping keeps the copied block inside bigM; note that the loops below treat
                // maxx and maxy as exclusive limits.
                if (maxx >= wMargin) maxx = wMargin - 1;
                if (maxy >= wMargin) maxy = wMargin - 1;

                for (int j = miny; j < maxy; j++)
                {
                    for (int i = minx; i < maxx; i++)
                    {
                        int idx = 0;
                        for (int y = 0; y < wSampleS; y++)
                        {
                            for (int x = 0; x < wSampleS; x++)
                            {
                                m[idx] = bigM[(y + j) * wSampleM + x + i]; 
                                idx++;
                            }
                        }
                        corr = Numeric.Correlation(s, m, wPixelS);

                        float l = (i - wOffs) * (i - wOffs) + (j - wOffs) * (j - wOffs);
                        float weightedW = 1.0f - weight * l;

                        corr *= weightedW;

                        if (corr > maxCorr)
                        {
                            maxCorr = corr;
                            ansx = i;
                            ansy = j;
                        }
                    }
                }
            }

			// Converts the oversampled position back to source pixels relative to the center.
			// Example: overSample 4, wOffs 32 and ansx 37 give Dx (37-32)/4 = 1.25.
			tiePoint.Dx = ( ansx - (float)wOffs)/overSample;
            tiePoint.Dy = ( ansy - (float)wOffs)/overSample;

            // Corr holds the penalized score, not the raw correlation, so both the threshold test
            // and the saved files use the penalized value.
            tiePoint.Corr = maxCorr;

			// A rejected match is dropped without any signal; the caller can see it only because
			// NumTiePoint does not grow.
			if ( tiePoint.Corr < corrThresh )
			{
				return;
			}

			list.Add(tiePoint);
        }
	/// <summary>
	/// 有効点の数
	/// </summary>
	public int NumTiePoint
	{
		// Counts every stored point, including points that Validation marked invalid.
		get
		{
			return list.Count;
		}
	}
	/// <summary>
	/// 移動勾配による検証
	/// </summary>
	/// <param name="searchLength">検索半径</param>
	public void Validation(int searchLength)
	{
		// 移動勾配による検証

		for(int i=0;i<list.Count;i++)
		{
			// The bounds of the neighbors' offsets start at opposite extremes so the first
			// neighbor sets them. With no neighbor they stay there, a case the n <= 1 test below
			// covers.
			float minx = float.MaxValue;
			float maxx = float.MinValue;
			float miny = float.MaxValue;
			float maxy = float.MinValue;

			TiePoint target = (TiePoint)list[i];

			int n=0;
			for(int j=0;j<list.Count;j++)
			{
				// The point itself is excluded. Points already marked invalid still count as
				// neighbors, and Valid is never read here, so the result does not depend on list
				// order.
				if ( i != j )
				{
					TiePoint other = (TiePoint)list[j];

					// A neighbor is any other point whose source position lies within
					// searchLength, inclusive.
					if ( target.InRange(other, searchLength) )
					{
						if ( other.Dx < minx )
						{
							minx = other.Dx;
						}
						if ( other.Dx > maxx )
						{
							maxx = other.Dx;
						}
						if ( other.Dy < miny )
						{
							miny = other.Dy;
						}
						if ( other.Dy > maxy )
						{
							maxy = other.Dy;
						}
						n++;
					}
				}
			}

			// Widens the neighbors' offset range on each side by a quarter of (range + 1 pixel),
			// so even identical neighbor offsets give a band of ±0.25. Example: neighbor Dx from
			// 1.0 to 2.0 gives extent 2.0 and a margin of 0.5, so Dx 0.5..2.5 is accepted.
			float margin = 0.25f;
            float margin2 = 1f;
            float xsize1 = maxx - minx + margin2;
			float xr = xsize1 * margin;
			float minxc = minx - xr;
			float maxxc = maxx + xr;

			float ysize1 = maxy - miny+margin2;
			float yr = ysize1 * margin;
			float minyc = miny - yr;
			float maxyc = maxy + yr;

            // Valid is reassigned on every call, so a point can become valid again. A point with
            // at most one neighbor is always valid; otherwise both Dx and Dy must lie inside the
            // widened ranges.
            target.Valid = (n <= 1 || (target.Dx >= minxc && target.Dx <= (maxxc) && target.Dy >= minyc && target.Dy <= (maxyc)));
        }
	}
	/// <summary>
	/// Adds a correction field interpolated bilinearly across a width x height image, with dx0/dy0
	/// at Sx 0, Sy 0 (p 0, q 0), dx1/dy1 at p 1, q 0, dx2/dy2 at p 0, q 1, and dx3/dy3 at p 1, q 1.
	/// The change is added to the stored offsets of every point, valid or not, so calling twice
	/// applies it twice.
	/// </summary>
	public void Modify( int width, int height, float dx0, float dx1, float dx2, float dx3, float dy0, float dy1, float dy2, float dy3 )
	{
		for(int i=0;i<list.Count;i++)
		{
			TiePoint target = (TiePoint)list[i];

			float p = target.Sx / width;
			float q = target.Sy / height;

			// Example: at p = q = 0.5 the added value is the mean of the four corner values; at p
			// 1, q 0 it is exactly dx1.
			target.Dx += dx0 + (dx1-dx0) * p + (dx2-dx0) * q + (dx3+dx0-dx1-dx2) * p * q;
			target.Dy += dy0 + (dy1-dy0) * p + (dy2-dy0) * q + (dy3+dy0-dy1-dy2) * p * q;
        }
	}
	public string GetVectorInString( int i )
	{
		// Fields are separated by single spaces: Sx, Sy, Dx, Dy and Norm with two decimals, then
		// Corr with four. This is the same layout OutputToText writes, and the formatting follows
		// the current culture.
		TiePoint tp = (TiePoint)list[i];
		return tp.Sx.ToString("0.00")+" "+tp.Sy.ToString("0.00")+" "+tp.Dx.ToString("0.00")+" "+tp.Dy.ToString("0.00")+" "+tp.Norm.ToString("0.00")+" "+tp.Corr.ToString("0.0000");
    }
	public void OutputToText( string fileName, bool validatedOnly )
	{
			// The StreamWriter constructor creates the file, or overwrites an existing one.
			StreamWriter sw = new StreamWriter(fileName);

			for ( int i=0; i<list.Count; i++ )
			{
				TiePoint tp = (TiePoint)list[i];

				// With validatedOnly false every point is written. Valid is true for every point
				// until Validation marks some false, so filtering has no effect before Validation
				// runs.
				if ( validatedOnly == false || tp.Valid == true )
				{
					// The fifth column equals Norm, computed here in double; InputFromText skips
					// this column when reading back.
					sw.WriteLine( tp.Sx.ToString("0.00")+" "+tp.Sy.ToString("0.00")+" "+tp.Dx.ToString("0.00")+" "+tp.Dy.ToString("0.00")+" " + System.Math.Sqrt(tp.Dx*tp.Dx+tp.Dy*tp.Dy).ToString("0.00")+" "+tp.Corr.ToString("0.0000") );
				}
			}                  
			sw.Close();
			sw.Dispose();
	}
	public void InputFromText( string fileName )
	{
		// The list is emptied before the file is opened, so if the StreamReader constructor
		// throws, the previous points are already gone.
		list.Clear();

		StreamReader sr = new StreamReader(fileName);

		// Any parse failure or short line ends reading. Points from earlier lines stay in the
		// list, later lines are dropped, and no error reaches the caller. An empty final line, for
		// example, fails to parse and simply ends the loop.
		try
		{
			while (!sr.EndOfStream)
			{
				TiePoint tp = new TiePoint();

				string line = sr.ReadLine();

				// Fields are split on single spaces, matching the layout OutputToText writes.
				// Column 4, the norm, is not read because Norm recomputes it, and Valid starts
				// true for each loaded point.
				string[] data = line.Split(' ');

				// float.Parse uses the current culture, matching values that were formatted under
				// the same culture.
				tp.Sx = float.Parse( data[0] );
				tp.Sy = float.Parse( data[1] );
				tp.Dx = float.Parse( data[2] );
				tp.Dy = float.Parse( data[3] );
				tp.Corr = float.Parse( data[5] );

				list.Add(tp);
			}
		}
		catch
		{
		}
		finally
		{
			// Closing in finally releases the file whether reading ended normally or through the
			// catch.
			sr.Close();
			sr.Dispose();
		}
    }
	/// <summary>
	/// Returns the stored object itself, so changes to its fields change the list. An index outside
	/// 0..NumTiePoint-1 makes the ArrayList throw.
	/// </summary>
	public TiePoint getTiePointByIndex( int i )
	{
		return (TiePoint)list[i];
	}
	/// <summary>
	/// Mean Dx over all stored points, including invalid ones; with an empty list the float
	/// division 0/0 gives NaN.
	/// </summary>
	public float AvrDx
	{
		get
		{
			float sum = 0;

			for( int i=0; i<list.Count; i++ )
			{
				sum += ((TiePoint)list[i]).Dx;
			}
			return sum/list.Count;
		}
	}
	/// <summary>
	/// Mean Dy, computed the same way as AvrDx, including invalid points and giving NaN for an
	/// empty list.
	/// </summary>
	public float AvrDy
	{
		get
		{
			float sum = 0;

			for( int i=0; i<list.Count; i++ )
			{
				sum += ((TiePoint)list[i]).Dy;
			}
			return sum/list.Count;
		}
	}
	}
}
