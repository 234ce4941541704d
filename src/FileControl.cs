/*
 * Splits path strings into folder, file name and extension parts, and looks up in the Windows
 * registry's HKEY_CLASSES_ROOT the command that opens a given extension. The path helpers first
 * cut the text down to the part between the first two double quotes, if there are two, so a quoted
 * command line reduces to its program path. FindAssociatedCommand either treats the extension key
 * itself as the file type or follows its default value to a file type key. It then reads that
 * type's shell verb command and passes the result through the same quote stripping.
 */
using System;
using Microsoft.Win32;

namespace Eisei
{
    /// <summary>
    /// ファイル操作に特化しているクラス．
    /// Registry用．
    /// </summary>
    public class FileControl
    {
        /// <summary>
        /// 相対テキスト型のファイル名からフォルダー部分を除去（返り値はファイル名）．かなり．Exif.NETから引用
        /// </summary>
        /// <param name="path">相対パスまたは絶対パス</param>
        /// <returns>削除結果</returns>
        public static string GetSafeFileName(string path)
        {
            // Quote stripping runs first, so for a quoted command such as "C:\a\x.exe" "%1" only
            // C:\a\x.exe is split, giving x.exe.
            eliminateByDoubleQuotation(ref path);

            int slash1 = path.LastIndexOf('\\');
            int slash2 = path.LastIndexOf('/');
            // The later of the two separator kinds wins. With neither, -1 + 1 gives 0 and the
            // whole string is returned. A path ending in a separator makes maxSlash equal the
            // length, and the path comes back unchanged.
            int maxSlash = Math.Max(slash1, slash2) + 1;

            if (maxSlash >= path.Length) return path;
            else return path.Substring(maxSlash);
        }

        /// <summary>
        /// 相対テキスト型のファイル名からフォルダー部分だけを抜き取り（返り値はフォルダー名）．かなり．Exif.NETから引用
        /// パス指定がない場合は空文字列（""）を返す．
        /// </summary>
        /// <param name="path">相対パスまたは絶対パス</param>
        /// <returns>削除結果</returns>
        public static string GetDirectoryName(string path)
        {
            eliminateByDoubleQuotation(ref path);

            int slash1 = path.LastIndexOf('\\');
            int slash2 = path.LastIndexOf('/');
            int maxSlash = Math.Max(slash1, slash2) + 1;

            // The result keeps its trailing separator, so C:\a\x.txt gives C:\a\. A path without a
            // separator, or one that ends in a separator, yields the empty string.
            if (maxSlash >= path.Length) return "";
            else return path.Substring(0, maxSlash);
        }

        /// <summary>
        /// 法線部をダブルクォーテーションで囲まれた範囲に制限する
        /// </summary>
        /// <param name="path"></param>
        private static void eliminateByDoubleQuotation(ref string path)
        {
            // The second quote is searched after the first. If either is missing the text is left
            // as it is, so a single unmatched quote changes nothing. Text outside the first pair,
            // such as trailing arguments, is dropped.
            int dq1 = path.IndexOf('\"');
            int dq2 = path.IndexOf('\"', dq1 + 1);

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
            // The last dot counts, so a.tar.gz gives gz, returned without its dot. A trailing dot
            // or no dot at all gives the empty string.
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
            // Cuts at the last dot, so a.tar.gz gives a.tar. Without a dot the path is returned
            // whole.
            if (pIndex < 0 || pIndex >= path.Length) return path;
            else return path.Substring(0, pIndex);
        }

        /// <summary>
        /// 相対テキスト型のファイル名から，それを解凍ソフトなしで開くことができるかどうか．
        /// 非常に簡易的です
        /// </summary>
        /// <param name="path">相対パスまたは絶対パス</param>
        /// <returns>圧縮ファイルならtrue</returns>
        public static bool IsProbablyCompressed(string path)
        {
            string extName = GetExtension(path);
            // Only the all-lower-case and all-upper-case spellings match, so Zip or Gz give false.
            return (extName == "zip" || extName == "ZIP" || extName == "gz" || extName == "GZ" || extName == "bz2" || extName == "BZ2" || extName == "bz" || extName == "BZ");
        }

        /// <summary>
        /// 拡張子を渡すと，関連付けられたアプリケーションを検出して返します．
        /// （たとえば，".img"を渡すとENVIが返ってきます．）
        /// </summary>
        /// <param name="extName">"."をつけた拡張子（.txtのような）</param>
        /// <param name="extra">動詞（空文字列なら既定の動詞）</param>
        /// <returns>アプリケーションへのパス（コマンドの最初のダブルクォーテーションで囲まれた部分）</returns>
        public static string FindAssociatedCommand(string extName, string extra = "open")
        {
            string command;

            // When the extension key has its own shell subkey, the extension is used directly as
            // the file type. Otherwise its default value names the file type key, and an extension
            // without such a value yields the empty string.
            if (existClassesRootKey(extName + @"\shell"))
            {
                command = getShellCommandFromClassesRoot(extName, extra);
            }
            else
            {
                string buf = getDefaultValueFromClassesRoot(extName);

                if (buf.Length == 0)
                {
                    command = string.Empty;
                }
                else
                {
                    command = getShellCommandFromClassesRoot(buf, extra);
                }
            }

            // If the command quotes the program path, only the quoted part is returned. An
            // unquoted command comes back whole, arguments included.
            eliminateByDoubleQuotation(ref command);
            return command;
        }

        private static bool existClassesRootKey(string keyName)
        {
            // The key is opened only to test that it exists and is closed at once.
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName);
            if (key == null) return false;
            key.Close();

            return true;
        }

        private static string getDefaultValueFromClassesRoot(string keyName)
        {
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName);
            if (key == null) return string.Empty;

            // A missing default value yields the empty string through GetValue's fallback. The
            // value is cast, so it is expected to be stored as a string.
            string output = (string)key.GetValue(string.Empty, string.Empty);
            key.Close();

            return output;
        }

        private static string getShellCommandFromClassesRoot(string fileType, string extra)
        {
            // An empty verb means the type's default verb. That is the first comma-separated entry
            // of the shell key's default value, so edit,open gives edit; open is used when that
            // entry is empty.
            if (extra.Length == 0)
            {
                string buf = getDefaultValueFromClassesRoot(fileType + @"\shell");
                extra = buf.Split(',')[0];
                if (extra.Length == 0)
                {
                    extra = "open";
                }
            }

            // Reads the default value of type\shell\verb\command, for example
            // type\shell\open\command. A missing key gives the empty string.
            return getDefaultValueFromClassesRoot(string.Format(@"{0}\shell\{1}\command", fileType, extra));
        }

    }
}
