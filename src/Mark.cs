/*
 * Describes a mark: a typed, colored and annotated sequence of integer vertices stored in two
 * parallel lists, X and Y. The base class is built empty from a type, memo and color, copied into
 * another coordinate frame, or parsed from the carriage-return-separated text that SaveToString
 * produces. MarkPoint, MarkPass and MarkPolygon fix the type and supply the first vertices.
 * Index-based edits return false on a bad index instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Eisei
{
    public class Mark
    {
        protected MarkType _type;
        protected string _memo;
        protected Color _color;
        /// <summary>
        /// Vertex i is (listX[i], listY[i]). X and Y return these lists themselves, so callers can
        /// change vertices without going through the methods.
        /// </summary>
        protected List<int> listX;
        protected List<int> listY;

        // プロパティ

        public MarkType Type { get { return _type; } }
        public string Memo { get { return _memo; } }
        public Color Color { get { return _color; } }
        public int Size { get { return listX.Count; } }
        /// <summary>
        /// Throws on a mark with no vertices.
        /// </summary>
        public int LastX { get { return listX[listX.Count - 1]; } }
        public int LastY { get { return listY[listY.Count - 1]; } }
        public List<int> X { get { return listX; } }
        public List<int> Y { get { return listY; } }

        // コンストラクタ

        /// <summary>
        /// 通常のコンストラクタ
        /// </summary>
        /// <param name="markType">マークタイプ</param>
        /// <param name="memo">メモ</param>
        /// <param name="color">色</param>
        public Mark(MarkType markType, string memo, Color color)
        {
            _type = markType;
            _color = color;
            _memo = memo;
            listX = new List<int>();
            listY = new List<int>();
        }

        /// <summary>
        /// 移動元をもとにデグレード画像用マーク座標系に変換したものを生成する。マーク名も複製される。
        /// </summary>
        /// <param name="init">移動元のマーク</param>
        /// <param name="originX">移動元のX座標原点</param>
        /// <param name="originY">移動元のY座標原点</param>
        /// <param name="spacingFactorX">移動元のX方向ピッチ</param>
        /// <param name="spacingFactorY">移動元のY方向ピッチ</param>
        public Mark(Mark init, int originX, int originY, double spacingFactorX = 1d, double spacingFactorY = 1d)
        {
            _type = init._type;
            _memo = init._memo;
            _color = init._color;
            // The lists are copied so the new mark can change without affecting init. Each
            // coordinate becomes (v - origin) / spacing plus 0.5, truncated toward zero. With
            // originX 100 and spacingFactorX 4, X 110 becomes (int)(2.5 + 0.5) = 3, and X 96
            // becomes (int)(-1 + 0.5) = 0. If either factor is not positive, the coordinates are
            // copied as they are and the origin is ignored.
            listX = new List<int>(init.X);
            listY = new List<int>(init.Y);
            if (spacingFactorX > 0d && spacingFactorY > 0d)
            {
                for (int i = 0; i < listX.Count; ++i)
                {
                    listX[i] = (int)((listX[i] - originX) / spacingFactorX + 0.5);
                    listY[i] = (int)((listY[i] - originY) / spacingFactorY + 0.5);
                }
            }
        }

        /// <summary>
        /// データを文字列から読み取るコンストラクタ
        /// </summary>
        /// <param name="loadString">読み込みデータ</param>
        public Mark(string loadString)
        {
            // Expects CR-separated fields: a type code, the memo, an R,G,B color, then one x,y
            // pair per field. Fewer than four fields throws, so a loaded mark has at least one
            // vertex.
            string[] splitString = loadString.Split('\r');
            if (splitString.Length < 4)
            {
                throw new Exception("Mark: loaded mark dataset too short (NX11)");
            }
            // Any code other than PN, PS or PL yields None, which throws.
            _type = (splitString[0] == "PN") ? MarkType.Point : (splitString[0] == "PS") ? MarkType.Pass : (splitString[0] == "PL") ? MarkType.Polygon : MarkType.None;
            if (_type == MarkType.None)
            {
                throw new Exception("Mark: Invalid markType loaded (NX12)");
            }
            _memo = splitString[1];
            string[] colorString = splitString[2].Split(',');
            try
            {
                // Parse errors and values outside 0 to 255 are both rethrown as NX13.
                _color = Color.FromArgb(Int32.Parse(colorString[0]), Int32.Parse(colorString[1]), Int32.Parse(colorString[2]));
            }
            catch
            {
                throw new Exception("Mark: Invalid color information loaded (NX13)");
            }
            listX = new List<int>();
            listY = new List<int>();
            try
            {
                // Bad vertex fields are rethrown as NX14. Items after x,y within one field are
                // ignored.
                for (int i = 3; i < splitString.Length; ++i)
                {
                    string[] xyString = splitString[i].Split(',');
                    AppendVertex(Int32.Parse(xyString[0]), Int32.Parse(xyString[1]));
                }
            }
            catch
            {
                throw new Exception("Mark: Invalid vertex position loaded (NX14)");
            }
        }

        /// <summary>
        /// データを文字列に変換する
        /// 文字列から読み取るコンストラクタで復元できる
        /// </summary>
        /// <returns>データの文字列</returns>
        public string SaveToString()
        {
            // Any type other than Point or Pass is written as PL. Alpha is not saved, and the
            // color loads back opaque.
            string result = (_type == MarkType.Point) ? "PN\r" : (_type == MarkType.Pass) ? "PS\r" : "PL\r";
            result += _memo + "\r" + _color.R + "," + _color.G + "," + _color.B;
            for (int i = 0; i < listX.Count; ++i)
            {
                result += "\r" + listX[i] + "," + listY[i];
            }
            return result;
        }

        /// <summary>
        /// 頂点を点列の最後尾に追加
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        public void AppendVertex(int x, int y)
        {
            listX.Add(x);
            listY.Add(y);
        }

        /// <summary>
        /// 指定位置に頂点を挿入
        /// </summary>
        /// <param name="index">挿入位置の点列の場所</param>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        public bool InsertVertex(int index, int x, int y)
        {
            // An index equal to Size appends. The new vertex takes that index, and the vertices
            // after it shift up by one.
            if (index >= 0 && index <= listX.Count)
            {
                listX.Insert(index, x);
                listY.Insert(index, y);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定位置の頂点を編集
        /// </summary>
        /// <param name="index">頂点の点列の場所</param>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        public bool EditVertex(int index, int x, int y)
        {
            if (index >= 0 && index < listX.Count)
            {
                listX[index] = x;
                listY[index] = y;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定位置の頂点を削除
        /// </summary>
        /// <param name="index">削除する頂点の点列の場所</param>
        public bool RemoveVertex(int index)
        {
            // The vertices after the removed one shift down by one, so an index held elsewhere,
            // such as a vertex stub, may then refer to a different vertex.
            if (index >= 0 && index < listX.Count)
            {
                listX.RemoveAt(index);
                listY.RemoveAt(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the memo and color change; the type and the vertices stay.
        /// </summary>
        public void UpdateAttribute(string memo, Color color)
        {
            _memo = memo;
            _color = color;
        }
    }

    /// <summary>
    /// 点データ
    /// </summary>
    public class MarkPoint : Mark
    {
        /// <summary>
        /// 点コンストラクタ
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        public MarkPoint(string memo, Color color, int x, int y) : base(MarkType.Point, memo, color)
        {
            // Starts with exactly one vertex. The vertex methods can still add more later.
            listX.Add(x);
            listY.Add(y);
        }
    }

    /// <summary>
    /// ライン
    /// </summary>
    public class MarkPass : Mark
    {
        /// <summary>
        /// ラインコンストラクタ
        /// </summary>
        /// <param name="memo"></param>
        /// <param name="x_list"></param>
        /// <param name="y_list"></param>
        public MarkPass(string memo, Color color, List<int> x_list, List<int> y_list) : base(MarkType.Pass, memo, color)
        {
            // The given lists become the mark's own lists, so the caller's later changes show up
            // in the mark. Both lists must have the same length.
            listX = x_list;
            listY = y_list;
        }
    }

    /// <summary>
    /// ポリゴン
    /// </summary>
    public class MarkPolygon : Mark
    {
        /// <summary>
        /// ポリゴン
        /// </summary>
        /// <param name="memo"></param>
        /// <param name="x_list"></param>
        /// <param name="y_list"></param>
        public MarkPolygon(string memo, Color color, List<int> x_list, List<int> y_list) : base(MarkType.Polygon, memo, color)
        {
            // As with MarkPass, the lists are taken over rather than copied and must have the same
            // length.
            listX = x_list;
            listY = y_list;
        }
    }
}
