/*
 * Collects stateless helpers: path splitting with quote stripping, means and standard deviations
 * with or without weights, Pearson correlation, and Gaussian and bilateral filter weights. It also
 * covers byte-order reversal, angle conversion, and a run-time compiler that turns a formula in a,
 * b and c into a float method. CSV line output and accuracy and kappa scores from a confusion
 * matrix complete it. The methods share no state; Correlation reuses Avr, and the path splitters
 * rely on the private quote stripper.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;

namespace Eisei
{
    /// <summary>
    /// 各種演算クラスです．
    /// </summary>
    public class Numeric
    {
        //角度変換の係数（degreeに掛けるとradianになる）
        private const double degreeToRadianFactor = Math.PI / 180;

        //角度変換の係数（radianに掛けるとdegreeになる）
        private const double radianToDegreeFactor = 180 / Math.PI;

        /// <summary>
        /// 二乗和のルート
        /// </summary>
        public static double Norm(double x, double y)
        {
            // Euclidean length of (x, y), so 3 and 4 give 5.
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// 相対テキスト型のファイル名からフォルダー部分を除去（返り値はファイル名）．かなり．Exif.NETから引用
        /// </summary>
        /// <param name="path">相対パスまたは絶対パス</param>
        /// <returns>削除結果</returns>
        public static string GetSafeFileName(string path)
        {
            // The later of \ or / wins. A path without a separator is returned whole, and one
            // ending in a separator comes back unchanged.
            eliminateByDoubleQuotation(ref path);

            int slash1 = path.LastIndexOf('\\');
            int slash2 = path.LastIndexOf('/');
            int maxSlash = Math.Max(slash1, slash2) + 1;

            if (maxSlash >= path.Length) return path;
            else return path.Substring(maxSlash);
        }

        /// <summary>
        /// 相対テキスト型のファイル名からフォルダー部分だけを抜き取り（返り値はフォルダー名）．かなり．Exif.NETから引用
        /// </summary>
        /// <param name="path">相対パスまたは絶対パス</param>
        /// <returns>削除結果</returns>
        public static string GetDirectoryName(string path)
        {
            // Returns the folder with its trailing separator, or the empty string when there is no
            // separator or the path ends in one.
            eliminateByDoubleQuotation(ref path);

            int slash1 = path.LastIndexOf('\\');
            int slash2 = path.LastIndexOf('/');
            int maxSlash = Math.Max(slash1, slash2) + 1;

            if (maxSlash >= path.Length) return "";
            else return path.Substring(0, maxSlash);
        }

        /// <summary>
        /// 法線部をダブルクォーテーションで囲まれた範囲に制限する
        /// </summary>
        /// <param name="path"></param>
        private static void eliminateByDoubleQuotation(ref string path)
        {
            // Keeps the text between the first and the last double quote. With two quoted parts,
            // everything between the outer quotes is kept, inner quotes included.
            int dq1 = path.IndexOf('\"');
            int dq2 = path.LastIndexOf('\"');

            if (dq1 >= 0 && dq2 >= 0) path = path.Substring(dq1 + 1, dq2 - dq1 - 1);
        }

        /// <summary>
        /// 相対テキスト型のファイル名から拡張子だけ抜き取り（返り値はファイル名）
        /// </summary>
        /// <param name="path">相対パスまたは絶対パス</param>
        /// <returns>削除結果</returns>
        public static string GetExtension(string path)
        {
            int pIndex = path.LastIndexOf('.');
            // The last dot counts and the extension is returned without it. No dot or a trailing
            // dot gives the empty string.
            if (pIndex < 0 || pIndex >= path.Length) return "";
            else return path.Substring(pIndex + 1);
        }

        /// <summary>
        /// 相対テキスト型のファイル名から拡張子を抜いて，その前のファイル名を返す
        /// </summary>
        /// <param name="path">相対パスまたは絶対パス</param>
        /// <returns>削除結果</returns>
        public static string GetFullPathBeforeExtension(string path)
        {
            int pIndex = path.LastIndexOf('.');
            // Cuts before the last dot; a path without a dot is returned unchanged.
            if (pIndex < 0 || pIndex >= path.Length) return path;
            else return path.Substring(0, pIndex);
        }

        /// <summary>
        /// 相対テキスト型のファイル名から，それが圧縮ファイルのファイル名であるかを判別する．
        /// 非常に簡易的です．
        /// </summary>
        /// <param name="path">相対パスまたは絶対パス</param>
        /// <returns>圧縮ファイルならtrue</returns>
        public static bool IsCompressedFileName(string path)
        {
            string extName = GetExtension(path);
            // Only all-lower-case or all-upper-case zip, gz, bz2 and bz match.
            return (extName == "zip" || extName == "ZIP" || extName == "gz" || extName == "GZ" || extName == "bz2" || extName == "BZ2" || extName == "bz" || extName == "BZ");
        }

        /// <summary>
        /// 文字列配列の重複を排除します．
        /// 
        /// 元列の順番は保持されます．
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static string[] removeDuplicate(string[] x)
        {
            // Each item is checked against the list built so far, so the first occurrence keeps
            // its place. Each check is linear, so the work grows with the square of the array
            // length.
            System.Collections.Generic.List<string> y = new System.Collections.Generic.List<string>();

            foreach (string xstr in x)
                if (y.Contains(xstr) == false) y.Add(xstr);

            return y.ToArray();
        }

        /// <summary>
        /// 平均を求める
        /// </summary>
        /// <param name="values">元の配列</param>
        /// <param name="N">値の数</param>
        public static void Avr(float[] values, int N, out float avr)
        {
            // Sums only the first N entries, so the array may be longer. An N of zero divides 0 by
            // 0 and gives NaN.
            avr = 0f;
            for (int i = 0; i < N; i++) avr += values[i];
            avr /= N;
        }
        public static void Avr(double[] values, int N, out double avr)
        {
            avr = 0d;
            for (int i = 0; i < N; i++) avr += values[i];
            avr /= N;
        }


        /// <summary>
        /// 平均を求める
        /// </summary>
        /// <param name="values">元の配列</param>
        /// <param name="weight">ウエイト</param>
        /// <param name="N">値の数</param>
        public static void AvrWeighted(float[] values, float[] weight, int N, out float avr)
        {
            // Sum of value times weight over the sum of weights, so values 1 and 3 with weights 3
            // and 1 give 6 / 4 = 1.5. The weights need not add up to 1.
            avr = 0f;
            float denom = 0f;
            for (int i = 0; i < N; i++)
            {
                avr += values[i] * weight[i];
                denom += weight[i];
            }
            avr /= denom;
        }
        public static void AvrWeighted(double[] values, float[] weight, int N, out double avr)
        {
            // The weight sum is still accumulated in float even though the values are double.
            avr = 0d;
            float denom = 0f;
            for (int i = 0; i < N; i++)
            {
                avr += values[i] * weight[i];
                denom += weight[i];
            }
            avr /= denom;
        }

        /// <summary>
        /// 標準偏差を求める
        /// </summary>
        /// <param name="values">元の配列</param>
        /// <param name="N">値の数</param>
        public static void AvrStd(double[] values, int N, out double avr, out double std)
        {
            // Population standard deviation, dividing by N rather than N - 1. Values 2, 4, 4, 4,
            // 5, 5, 7, 9 give mean 5 and std 2.
            avr = 0d;
            std = 0d;
            for (int i = 0; i < N; i++) avr += values[i];
            avr /= N;

            double diff;
            for (int i = 0; i < N; i++)
            {
                diff = values[i] - avr;
                std += diff * diff;
            }
            std = Math.Sqrt(std / N);
        }
        public static void AvrStd(float[] values, int N, out float avr, out float std)
        {
            avr = 0f;
            std = 0f;
            for (int i = 0; i < N; i++) avr += values[i];
            avr /= N;

            float diff;
            for (int i = 0; i < N; i++)
            {
                diff = values[i] - avr;
                std += diff * diff;
            }
            std = (float)Math.Sqrt(std / N);
        }

        /// <summary>
        /// ウエイトをつけて標準偏差を求める
        /// </summary>
        /// <param name="values">元の配列</param>
        /// <param name="N">値の数</param>
        public static void AvrStdWeighted(double[] values, float[] weight, int N, out double avr, out double std)
        {
            // Both the mean and the squared deviations are divided by the sum of weights. With
            // equal weights the results match AvrStd.
            avr = 0d;
            std = 0d;
            float denom = 0f;
            for (int i = 0; i < N; i++)
            {
                avr += values[i] * weight[i];
                denom += weight[i];
            }
            avr /= denom;

            double diff;
            for (int i = 0; i < N; i++)
            {
                diff = values[i] - avr;
                std += diff * diff * weight[i];
            }
            std = Math.Sqrt(std / denom);
        }
        public static void AvrStdWeighted(float[] values, float[] weight, int N, out float avr, out float std)
        {
            avr = 0f;
            std = 0f;
            float denom = 0f;
            for (int i = 0; i < N; i++)
            {
                avr += values[i] * weight[i];
                denom += weight[i];
            }
            avr /= denom;

            float diff;
            for (int i = 0; i < N; i++)
            {
                diff = values[i] - avr;
                std += diff * diff * weight[i];
            }
            std = (float)Math.Sqrt(std / denom);
        }

        /// <summary>
        /// 相関係数を求める
        /// </summary>
        /// <param name="x">元の配列</param>
        /// <param name="y">元の配列</param>
        /// <param name="N">値の数</param>
        public static float Correlation(float[] x, float[] y, int N)
        {
            // Pearson coefficient from centred sums. x 1, 2, 3 with y 2, 4, 6 gives 1, and
            // reversed y gives -1. A constant series makes every sum 0 and the result NaN.
            float avr_x, avr_y;
            float crl_xy = 0f, crl_xx = 0f, crl_yy = 0f;
            int j;

            Avr(x, N, out avr_x);
            Avr(y, N, out avr_y);

            for (j = 0; j < N; j++)
            {
                crl_xy += (x[j] - avr_x) * (y[j] - avr_y);
                crl_xx += (x[j] - avr_x) * (x[j] - avr_x);
                crl_yy += (y[j] - avr_y) * (y[j] - avr_y);
            }

            return (float)(crl_xy / Math.Sqrt(crl_xx * crl_yy));
        }

        /// <summary>
        /// Gaussianカーネルを算出．
        /// </summary>
        /// <param name="weight"></param>
        /// <param name="wSize"></param>
        /// <param name="sigma"></param>
        public static void CalcGaussianWeight(float[] weight, int wSize, float sigma)
        {
            // Fills wSize * wSize weights row by row, so weight must hold at least that many.
            // Distance is measured in half widths of (wSize - 1) / 2, so a larger sigma narrows
            // the kernel. For wSize 3 and sigma 1: centre 1, edge middles exp(-0.5) ≈ 0.607,
            // corners exp(-1) ≈ 0.368. The weights are not normalised to sum to 1.
            int p1 = 0;
            double d2, x;
            x = ((double)wSize - 1) / 2.0;
            for (int y = 0; y < wSize; y++)
            {
                for (int xx = 0; xx < wSize; xx++)
                {
                    // Squared distance over the squared half width, which puts the middle of each
                    // edge at 1.
                    d2 = ((xx - x) * (xx - x) + (y - x) * (y - x)) / (x * x);
                    weight[p1] = (float)Math.Exp(-d2 * sigma * sigma / 2d);
                    p1++;
                }
            }
        }

        /// <summary>
        /// バイラテラルフィルタのウエイトを作成．
        /// </summary>
        /// <param name="initWeight">出所のウエイト</param>
        /// <param name="weight">作成されたウエイト</param>
        /// <param name="values">値列</param>
        /// <param name="N">値列の数</param>
        /// <param name="bilateralCenterValue">バイラテラルフィルタの中心値．これに近いものほど似ている，と判断します．</param>
        /// <param name="bilateralFactor">バイラテラルフィルタのσ．</param>
        public static void CalcBilateralWeight(float[] initWeight, float[] weight, float[] values, int N, float bilateralCenterValue, float bilateralFactor)
        {
            float diff;
            for (int i = 0; i < N; i++)
            {
                // Each weight is the initial weight times a normal density of the value's distance
                // from the centre value, exp(-d² / (2f)) / sqrt(2πf). bilateralFactor serves as
                // the variance and is not squared, so values equal to the centre keep the largest
                // share.
                diff = (bilateralCenterValue - values[i]) * (bilateralCenterValue - values[i]);
                weight[i] = initWeight[i] * (float)(Math.Exp(-diff / (2.0 * bilateralFactor)) / Math.Sqrt(2.0 * Math.PI * bilateralFactor));
            }
        }

        /// <summary>
        /// 2バイトのエンディアンを逆転させる
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static UInt16 EndianReverse(UInt16 value)
        {
            // Reversing the bytes from GetBytes swaps the byte order whatever the machine order
            // is, so 0x1234 becomes 0x3412.
            byte[] b = BitConverter.GetBytes(value);
            Array.Reverse(b);
            return BitConverter.ToUInt16(b, 0);
        }

        /// <summary>
        /// 4バイトのエンディアンを逆転させる
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static UInt32 EndianReverse(UInt32 value)
        {
            // 0x12345678 becomes 0x78563412.
            byte[] b = BitConverter.GetBytes(value);
            Array.Reverse(b);
            return BitConverter.ToUInt32(b, 0);
        }

        /// <summary>
        /// doubleのエンディアンを逆転させる
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double EndianReverse(double value)
        {
            // All eight bytes of the IEEE 754 double are reversed, as for a value stored in the
            // other byte order.
            byte[] b = BitConverter.GetBytes(value);
            Array.Reverse(b);
            return BitConverter.ToDouble(b, 0);
        }

        /// <summary>
        /// 度をラジアンに変換
        /// </summary>
        /// <param name="angle_deg">度</param>
        /// <returns>ラジアン</returns>
        public static double DegreeToRadian(double angle_deg)
        {
            // Multiplies by π / 180, so 180 degrees gives π.
            return degreeToRadianFactor * angle_deg;
        }

        /// <summary>
        /// ラジアンを度に変換
        /// </summary>
        /// <param name="angle_rad">ラジアン</param>
        /// <returns>度</returns>
        public static double RadianToDegree(double angle_rad)
        {
            return angle_rad * radianToDegreeFactor;
        }

        /// <summary>
        /// 三変数の数式を構文解析し，C#のコードとしてコンパイルします．
        /// 数学関数も解析できます．
        /// </summary>
        /// <param name="formula">元の式（たとえば，sqrt(pow(a,2)+pow(b,2))など）</param>
        /// <param name="formulaType">コンパイルされた式を持つ型（FormulaClass）</param>
        /// <param name="variableUsed">a,b,cが使われたかどうかチェック</param>
        public static void ParseAndCompileFormula(string formula, out Type formulaType, out bool[] variableUsed)
        {
            // Translates the formula one token at a time into a C# expression, then compiles it.
            // Any character other than digits, dot, the listed operators and lower-case letters
            // throws before compiling, spaces and capitals included.
            int len = formula.Length;
            string factor = "";
            string buff;

            // Flags for a, b and c in that order, set as each variable is met.
            variableUsed = new bool[3];


            int j;
            for (int i = j = 0; i < len; i++, j++)
            {
                char c1 = formula[i];
                // A run of digits and dots becomes a float literal by appending f, so 2 becomes 2f
                // and 0.5 becomes 0.5f. i then moves to the run's last character, and the loop's
                // own i++ steps past it.
                if (c1 >= '0' && c1 <= '9' || c1 == '.')
                {
                    int count = 1;
                    for (; count + i < len; count++)
                    {
                        char c2 = formula[count + i];
                        if ((c2 >= '0' && c2 <= '9') || c2 == '.') continue;
                        else break;
                    }
                    buff = formula.Substring(i, count);
                    factor += buff + 'f';
                    i += --count;
                    j += count;
                }
                else if (c1 == '+' ||
                    c1 == '-' ||
                    c1 == '*' ||
                    c1 == '/' ||
                    c1 == '(' ||
                    c1 == ')' ||
                    c1 == '!' ||
                    c1 == '%' ||
                    c1 == ':' ||
                    c1 == '?' ||
                    c1 == '<' ||
                    c1 == '>' ||
                    c1 == '=' ||
                    c1 == '&' ||
                    c1 == '|' ||
                    c1 == ',')
                {
                    // Operator and punctuation characters are copied unchanged, so comparisons,
                    // logic and ?: can be written directly.
                    factor += c1;
                }
                else if (c1 >= 'a' && c1 <= 'z')
                {
                    // A word spans lower-case letters and digits. log10 and atan2 therefore stay
                    // whole, while a2 is one unknown word and throws.
                    int count = 1;
                    for (; count + i < len; count++)
                    {
                        char c2 = formula[count + i];
                        if ((c2 >= 'a' && c2 <= 'z') || (c2 >= '0' && c2 <= '9')) continue;
                        else break;
                    }
                    buff = formula.Substring(i, count);
                    if (buff == "abs" || buff == "acos" || buff == "asin" || buff == "atan" || buff == "atan2" || buff == "cos" ||
                        buff == "exp" || buff == "log" || buff == "log10" ||
                        buff == "max" || buff == "min" || buff == "pow" ||
                        buff == "sin" || buff == "sqrt" || buff == "tan")
                    {
                        // Function names are capitalised and cast to float, turning
                        // sqrt(pow(a,2)+pow(b,2)) into
                        // (float)Math.Sqrt((float)Math.Pow(a,2f)+(float)Math.Pow(b,2f)). The cast
                        // brings Math's double results back to float.
                        factor += "(float)Math." + buff.Substring(0, 1).ToUpper() + buff.Substring(1, buff.Length - 1);
                    }
                    else if (buff == "a")
                    {
                        factor += buff;
                        variableUsed[0] = true;
                    }
                    else if (buff == "b")
                    {
                        factor += buff;
                        variableUsed[1] = true;
                    }
                    else if (buff == "c")
                    {
                        factor += buff;
                        variableUsed[2] = true;
                    }
                    else
                    {
                        throw new Exception("式の中に、使用できない単語が含まれています。");
                    }
                    i += --count;
                    j += count;
                }
                else
                {
                    throw new Exception("式の中に、使用できない文字が含まれています。");
                }
            }

            // The translated expression becomes the return value of a static method. formulaType
            // is this generated class, whose only declared method is EVal.
            string HereDocString = @"
using System;
public class FormulaClass
{
    public static float EVal(float a, float b, float c)
    {
        return " + factor + @";
    }
}";
            System.CodeDom.Compiler.CodeDomProvider cp = new Microsoft.CSharp.CSharpCodeProvider();
            System.CodeDom.Compiler.CompilerParameters cpar = new System.CodeDom.Compiler.CompilerParameters();
            // The assembly is produced in memory and loaded directly, with no output file.
            cpar.GenerateInMemory = true;

            try
            {
                // Any exception while compiling, loading or finding the type is replaced by one
                // generic message, so the compiler's own error text is not passed on.
                formulaType = cp.CompileAssemblyFromSource(cpar, HereDocString).CompiledAssembly.GetType("FormulaClass");
            }
            catch
            {
                throw new Exception("式の書き方に誤りがあります。");
            }


        }

        /// <summary>
        /// CSVに出力
        /// </summary>
        /// <param name="fileName">出力ファイル名（絶対パスであること）</param>
        /// <param name="lineValues">一列分の値配列（この要素数が，CSVの1行のカラム数になる）</param>
        /// <param name="append">追記するかどうか</param>
        /// <returns>成功したらtrue</returns>
        public static bool OutputCsv(string fileName, float[] lineValues, bool append)
        {
            // The writer opens before the length check. With append false, an empty array still
            // creates or empties the file, and false is returned with nothing written.
            StreamWriter sw = new StreamWriter(fileName, append);
            if (lineValues.Length < 1)
            {
                sw.Close();
                return false;
            }

            // Each float is written with its default ToString, and the values are joined with
            // commas into a single line.
            string textLine = lineValues[0].ToString();
            for (int i = 1; i < lineValues.Length; i++) textLine += "," + lineValues[i].ToString();
            sw.WriteLine(textLine);

            sw.Close();
            sw.Dispose();
            return true;
        }
        public static bool OutputCsv(string fileName, string[] lineValues, bool append)
        {
            // An empty array is written as an empty line, and the result is true in every case.
            StreamWriter sw = new StreamWriter(fileName, append);
            sw.WriteLine(String.Join(",", lineValues));

            sw.Close();
            sw.Dispose();
            return true;
        }

        /// <summary>
        /// 分類を検証する．
        /// 基本的に，横が正解，縦が分類結果．
        /// </summary>
        /// <param name="count">分類カウント（横が正解，縦が分類結果）</param>
        /// <param name="show">CSV出力用</param>
        /// <param name="size">サイズ</param>
        /// <param name="factor">CSV出力に際しての倍率（使ってないかも）</param>
        /// <param name="prefixSize">CSV出力の前行数</param>
        /// <returns></returns>
        public static float ClassValidation(int[,] count, int size, out float[] show, Single factor = 1f, int prefixSize = 1)
        {
            int sizeSq = size * size;
            int totalPixels = 0;
            int correctTotal = 0;
            int[] rowCount = new int[size];
            int[] colCount = new int[size];
            float totalProb;
            float[] colProb = new float[size];
            float[] rowProb = new float[size];
            float kappa;
            float pe = 0f;
            // One pass builds the row sums, column sums, the diagonal total and the grand total.
            // Column i's sum is complete before the second inner loop reads it.
            for (int i = 0; i < size; i++)
            {
                correctTotal += count[i, i];
                for (int j = 0; j < size; j++)
                {
                    rowCount[i] += count[i, j];
                    colCount[i] += count[j, i];
                    totalPixels += count[i, j];
                }
                for (int j = 0; j < size; j++)
                {
                    // colProb[i] is the share of column i on the diagonal and rowProb[i] the share
                    // of row i. An empty row or column gives 0 instead of a division by zero.
                    colProb[i] = colCount[i] == 0 ? 0f : (float)count[i, i] / colCount[i];
                    rowProb[i] = rowCount[i] == 0 ? 0f : (float)count[i, i] / rowCount[i];
                }
            }


            // totalProb is the observed agreement po, pe the chance agreement Σ rowCount·colCount
            // / total², and kappa = (po - pe) / (1 - pe). For [[40,10],[5,45]]: po = 0.85, rows 50
            // and 50, columns 45 and 55, pe = 5000 / 10000 = 0.5, kappa = 0.7.
            totalProb = totalPixels == 0 ? 0f : (float)correctTotal / totalPixels;
            for (int i = 0; i < size; i++)
            {
                pe += (float)colCount[i] * rowCount[i];
            }

            // An empty matrix gives kappa 0 rather than dividing by zero.
            if (totalPixels != 0)
            {
                pe /= (float)totalPixels * totalPixels;
                kappa = (totalProb - pe) / (1.0f - pe);
            }
            else
            {
                kappa = 0f;
            }


            // The first prefixSize slots stay 0. Then come the raw matrix row by row, the matrix
            // times factor, colProb, rowProb, po and kappa, so size 2 with one prefix slot needs 1
            // + 8 + 4 + 2 = 15 entries.
            show = new float[prefixSize + sizeSq * 2 + size * 2 + 2];


            int p1 = prefixSize;
            for (int k = 0; k < size; k++)
            {
                for (int l = 0; l < size; l++)
                {
                    show[p1++] = count[k, l];
                }
            }

            for (int k = 0; k < size; k++)
            {
                for (int l = 0; l < size; l++)
                {
                    show[p1++] = factor * count[k, l];
                }
            }

            for (int k = 0; k < size; k++)
                show[p1++] = colProb[k];
            for (int k = 0; k < size; k++)
                show[p1++] = rowProb[k];

            show[p1++] = totalProb;
            show[p1++] = kappa;

            // Kappa is returned and also stored as the last entry of show.
            return kappa;
        }
    }
}
