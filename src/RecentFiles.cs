/*
 * Keeps an in-memory list of up to five recently opened file paths and stores it in the
 * application settings as one '|'-separated string. Load fills the list from that string, and
 * AddToList, RemoveFromList and RemoveAll change the list and write it back at once. The Get
 * methods let menu code build entries by index, returning "" or false for slots past the end.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// 最近のファイルのリストの作成などを行うクラス。
	/// </summary>
	internal static class RecentFiles
	{
		/// <summary>
		/// 最近のファイルに入力できる次数。
		/// </summary>
		private static int maxSize = 5;

		/// <summary>
		/// 最近のファイルのリストを保存しておくArrayList。
		/// </summary>
		static ArrayList recentFiles = new ArrayList();

		/// <summary>
		/// Set to true once a path is loaded or added; RemoveFromList and RemoveAll set it back to
		/// false when the list empties.
		/// </summary>
		static bool enabled = false;

		/// <summary>
		/// 何らかファイルが登録されているかどうか。
		/// </summary>
		public static bool Enabled
		{
			get
			{
				return enabled;
			}
		}

		public static void Load()
		{
			//最近使用したファイルの取得
			string str = Properties.Settings.Default.RecentlyOpenedFiles;
			// An empty setting splits into a single "" element, which the check below treats as no
			// files.
			string[] strs = str.Split('|');
			recentFiles.Clear();

			//最近のファイルの読み込み
			if(strs[0] != null && strs[0] != "")
			{
				foreach(string file in strs)
				{
					recentFiles.Add(file);
					// Entries beyond maxSize in the stored string are ignored.
					if(recentFiles.Count >= maxSize) break;
				}
				if(recentFiles.Count > 0)
				{
					enabled = true;
				}
			}
		}

		/// <summary>
		/// ファイル選択の際、選択可能かどうかを返す。
		/// </summary>
		/// <param name="i">最近のファイルのインデックス</param>
		/// <returns></returns>
		public static bool GetItemEnabled(int i)
		{
			return recentFiles.Count > i;
		}

		/// <summary>
		/// 最近のファイルを選択するときに必要な数字とファイル名を合体させた文字列を返す。
		/// </summary>
		/// <param name="i">最近のファイルのインデックス</param>
		/// <returns></returns>
		public static string GetItemString(int i)
		{
			// The "&" marks the following digit as the menu mnemonic: index 0 with path "a.txt"
			// gives "a.txt(&1)".
			if(recentFiles.Count > i) return (string)recentFiles[i] + "(&" + ( i + 1 ).ToString() + ')';
			else return "";
		}

		/// <summary>
		/// ファイルパスをそのまま返す。
		/// </summary>
		/// <param name="i">最近のファイルのインデックス</param>
		/// <returns></returns>
		public static string GetFileNameString(int i)
		{
			if(recentFiles.Count > i) return (string)recentFiles[i];
			else return "";
		}

		/// <summary>
		/// 最近使ったファイルリストにファイル名を追加するメソッド。
		/// </summary>
		/// <param name="file">最近使ったファイルのファイルパス</param>
		public static void AddToList(string file)
		{
			// A path already in the list keeps its position and nothing is saved.
			if(recentFiles.Contains(file))
			{ //指定されたファイルがすでにリスト内にあるとき。
				return;
			}
			
			//リストが最大数を超えないようにする。
			if(recentFiles.Count >= maxSize) recentFiles.RemoveAt(0);
			
			recentFiles.Add(file);
			save();
			enabled = true;
		}

		/// <summary>
		/// 最近使ったファイルリストからファイル名を削除するメソッド。(開けなかったファイルに呼び出す。)
		/// </summary>
		/// <param name="file">最近使ったファイルのファイルパス</param>
		public static void RemoveFromList(string file)
		{
			if(recentFiles.Contains(file))
			{
				recentFiles.Remove(file);
			}
			// The settings are rewritten even when the path was not in the list.
			save();
			if(recentFiles.Count == 0)
			{
				enabled = false;
			}
		}

		/// <summary>
		/// 全ての値を消去する。
		/// </summary>
		public static void RemoveAll()
		{
			recentFiles.Clear();
			Properties.Settings.Default.RecentlyOpenedFiles = "";
			Properties.Settings.Default.Save();
			enabled = false;
		}

		/// <summary>
		/// 設定に最近開いたファイルのパスを保存する。
		/// </summary>
		private static void save()
		{
			//設定に保存する文字列を作る。
			string filesString="";
			// The list ["a", "b", "c"] becomes "a|b|c", which Load splits back into the same
			// entries.
			for(int i=0; i<recentFiles.Count; i++)
			{
				if(i==0)
				{
					filesString = (string)recentFiles[0];
				}
				else
				{
					filesString += '|' + (string)recentFiles[i];
				}
			}
			
			Properties.Settings.Default.RecentlyOpenedFiles = filesString;
			Properties.Settings.Default.Save();
		}
	}
}
