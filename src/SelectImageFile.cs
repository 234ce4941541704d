using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using static Eisei.Image;

namespace Eisei
{
	/// <summary>
	/// Providing a dialog for selecting a file to open.
	/// </summary>
	public static class SelectImageFile
	{
		#region single file

		/// <summary>
		/// Select a open file name.
		/// </summary>
		/// <param name="fileName">Selected Filename</param>
		/// <returns>true : Complete the process / false : Cancel (do nothing)</returns>
		public static bool SingleFileForOpen(out string fileName, string dialogTitle = null)
		{
			string[] fileNames;

			if (!openFileDialog(out fileNames, false, dialogTitle))
			{
				fileName = null;
				return false;
			}
			// Only one file can be picked here because multiselect is false, so index 0 is the
			// whole selection.
			fileName = fileNames[0];

			string[] subsetNames;

			if (subdatasetDialog(out subsetNames, fileName, false))
			{
				// The returned name is the chosen subdataset, or the file path itself when the
				// file has none.
				fileName = subsetNames[0];
			}
			else
			{
				fileName = null;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Select a open file name and single channel.
		/// </summary>
		/// <param name="fileName">Selected Filename</param>
		/// <param name="channel">Selected Channel</param>
		/// <returns>true : Complete the process / false : Cancel (do nothing)</returns>
		public static bool SingleChannelForOpen(out string fileName, out int channel)
		{
			string[] fileNames;
			if (!openFileDialog(out fileNames, false))
			{
				fileName = null;
				channel = -1;
				return false;
			}
			fileName = fileNames[0];

			string[] subsetNames;
			if (subdatasetDialog(out subsetNames, fileName, false))
			{
				fileName = subsetNames[0];
			}
			else
			{
				fileName = null;
				channel = -1;
				return false;
			}

			int[] channels;
			if (channelDialog(out channels, fileName, false))
			{
				channel = channels[0];
			}
			else
			{
				channel = -1;
				return false;
			}
				
			return true;
		}
		
		/// <summary>
		/// This overload skips file and subdataset selection and asks only for a channel of an
		/// already chosen subdataset.
		/// </summary>
		public static bool SingleChannelForOpen(string subsetName, out int channel)
		{
			int[] channels;
			if (channelDialog(out channels, subsetName, false))
			{
				channel = channels[0];
			}
			else
			{
				channel = -1;
				return false;
			}
				
			return true;
		}

		#endregion

		/// <summary>
		/// Select a multi open file and channel names.
		/// </summary>
		/// <param name="fileNames">Selected Filenames</param>
		/// <param name="channels">Selected Channels (all files same channel)</param>
		/// <returns>true : Complete the process / false : Cancel (do nothing)</returns>
		public static bool MultiFileChannelForOpen(out string[] fileNames, out int[] channels)
		{
			if (!openFileDialog(out fileNames, true))
			{
				channels = null;
				return false;
			}

			StringCollection fileStringCol = new StringCollection();
			ArrayList channelsArrayList = new ArrayList();

			int i, j, k;
			for (i = 0; i < fileNames.Length; i++)
			{
                string[] subsetNames;
				
				if (subdatasetDialog(out subsetNames, fileNames[i], true))
				{
					// The results are flattened into parallel arrays, one entry per subdataset and
					// channel pair. For example, subdataset A with channels {0, 2} gives fileNames
					// [A, A] and channels [0, 2].
					for (j = 0; j < subsetNames.Length; j++)
					{
						int[] fileChannels;
						if (channelDialog(out fileChannels, subsetNames[j], true))
						{
							for (k = 0; k < fileChannels.Length; k++)
							{
								fileStringCol.Add(subsetNames[j]);
								channelsArrayList.Add(fileChannels[k]);
							}
						}
						else
						{
							// Cancelling any channel or subdataset prompt abandons every earlier
							// choice and returns false.
							channels = null;
							return false;
						}
					}
				}
				else
				{
					channels = null;
					return false;
				}
			}
					
			// fileNames is reused as output and now holds subdataset names, which may differ in
			// count and content from the files picked.
			fileNames = new string[fileStringCol.Count];
			fileStringCol.CopyTo(fileNames, 0);
			channels = new int[channelsArrayList.Count];
			channelsArrayList.CopyTo(channels);
			
			return true;
		}

		/// <summary>
		/// Select a multi open file names.
		/// </summary>
		/// <param name="fileNames">Selected Filenames</param>
		/// <returns>true : Complete the process / false : Cancel (do nothing)</returns>
		public static bool MultiFileForOpen(out string[] fileNames)
		{
			if (!openFileDialog(out fileNames, true))
			{
				return false;
			}
			
			StringCollection subsetCol = new StringCollection();

			int i, j;
			for (i = 0; i < fileNames.Length; i++)
			{
                string[] subsetNames;

				if (subdatasetDialog(out subsetNames, fileNames[i], true))
				{
					for (j = 0; j < subsetNames.Length; j++)
					{
						subsetCol.Add(subsetNames[j]);
					}
				}
				else
				{
					// On cancel, fileNames still holds the paths from the file dialog even though
					// false is returned.
					return false;
				}
			}
					
			fileNames = new string[subsetCol.Count];
			subsetCol.CopyTo(fileNames, 0);
			
			return true;
		}

		/// <summary>
		/// Select a multi subsetfile names.(If it is selected normal file, conversion is done into the subset name.)
		/// </summary>
		/// <param name="fileNames">Selected Subsetnames</param>
		/// <returns>true : Complete the process / false : Cancel (do nothing)</returns>
		public static bool MultiSubsetFileForOpen(ref string[] fileNames)
		{			
			// Unlike the other methods, no file dialog is shown; the passed-in paths are only
			// expanded into subdataset names.
			StringCollection subsetCol = new StringCollection();

			int i, j;
			for (i = 0; i < fileNames.Length; i++)
			{
                string[] subsetNames;

				if (subdatasetDialog(out subsetNames, fileNames[i], true))
				{
					for (j = 0; j < subsetNames.Length; j++)
					{
						subsetCol.Add(subsetNames[j]);
					}
				}
				else
				{
					// On cancel, fileNames is left exactly as passed in.
					return false;
				}
			}

			fileNames = new string[subsetCol.Count];
			subsetCol.CopyTo(fileNames, 0);
			
			return true;
		}

		#region Save

		/// <summary>
		/// Open a select save file name.
		/// </summary>
		/// <param name="fileName">Selected Filename</param>
		/// <returns>true : Complete the process / false : Cancel (do nothing)</returns>
		public static bool FileForSave(out string fileName, ref int filterIndex, string title, string filter, string DefaultSaveDirectory = null)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Title = title;
			sfd.Filter = filter;
			sfd.FilterIndex = filterIndex;
			// Without a default directory, the dialog restores the process's current directory
			// after closing. With one, it starts there instead.
			if (DefaultSaveDirectory == null) {
				sfd.RestoreDirectory = true;
			} else {
				sfd.InitialDirectory = DefaultSaveDirectory;
			}
			
			if (sfd.ShowDialog() == DialogResult.OK)
			{
				fileName = sfd.FileName;
				// The caller's filterIndex is updated only on OK, so the chosen file type can be
				// offered again next time.
				filterIndex = sfd.FilterIndex;
				sfd.Dispose();
			}
			else
			{
				fileName = null;
				sfd.Dispose();
				return false;
			}

			return true;
		}

		#endregion
		
		#region float select dialog

        /// <summary>
		/// Select channels
		/// </summary>
		/// <param name="channelsForOpen">Selected channels</param>
		/// <param name="fileName">File path</param>
		/// <param name="multiselect">Multi select enable</param>
		/// <returns>true : Complete the process / false : Cancel (do nothing)</returns>
		static bool channelDialog(out int[] channelsForOpen, string fileName, bool multiselect)
		{
			int channelCount;

			if (!ChannelLoadHandler.GetChannelCountFromFile(out channelCount, fileName)) {
				channelsForOpen = null;
				return false;
			}

			// A single-channel file returns channel 0 without asking. Channel indices are
			// zero-based, while the labels below count from 1, so "チャンネル1" is index 0.
			if (channelCount == 1) {
				channelsForOpen = new int[]{0};
				return true;
			}

			string[] channels = new string[channelCount];
			int i;
			for (i = 0; i < channelCount; i++) {
				channels[i] = "チャンネル" + (i + 1);
			}
			// Two channels get a grey/palette hint on the first. Any other count above one is
			// labelled as if channels 0 to 2 were red, green and blue.
			if (channelCount == 2)
			{
				channels[0] += "(グレー/パレット)";
			}
			else
			{
				channels[0] += "(Red)";
				channels[1] += "(Green)";
				channels[2] += "(Blue)";
			}

			ListBoxDialog lbd = new ListBoxDialog("チャンネルの選択" + (multiselect ? "(複数選択可)" : ""), "このファイル " + fileName + " には、いくつかのチャンネルが含まれています。開きたいチャンネルを選択してください。", channels, multiselect, -1, null, null);
			if (lbd.ShowDialog() == DialogResult.OK)
			{
				// The selected list positions are returned as the channel indices, which works
				// because the list holds one row per channel in order.
				channelsForOpen = lbd.SelectedIndices;
				lbd.Dispose();
				return true;
			}
			else
			{
				channelsForOpen = null;
				lbd.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Select file subdataset name
		/// </summary>
		/// <param name="subdatasetForOpen">Selected subset file</param>
        /// <param name="fileName">Selected file</param>
        /// <param name="multiselect">Multi select enable</param>
		/// <returns>true : Complete the process / false : Cancel (do nothing)</returns>
		static bool subdatasetDialog(out string[] subdatasetForOpen, string fileName, bool multiselect)
		{
            string[] subsetNames;

			// A false result means the file has no subdatasets. The plain file path is then
			// returned as the one choice, so callers always get at least one name on success.
			if (!ChannelLoadHandler.CheckAndGetSubsetFromFile(out subsetNames, fileName))
			{
                // no subset
				subdatasetForOpen = new string[]{fileName};
				return true;
			}

            string[] subsetNameDescriptions;
            subsetNameDescriptions = new string[subsetNames.Length];

            int index;
            int counter = 0;
            foreach (string subsetName in subsetNames)
			{
                //Only if subsetnames
                index = subsetName.IndexOf("_NAME=");
                if (index > 0) {
                    // Only entries with "_NAME=" after position 0 are listed, and the text after
                    // the 6-character marker becomes both the list label and the returned name.
                    // Other entries are dropped, so the list can shrink, even to zero.
                    subsetNameDescriptions[counter] = subsetName.Substring(subsetName.IndexOf("_NAME=") + 6);
                    counter += 1;
                }
			}
            Array.Resize<string>(ref subsetNameDescriptions, counter);

			// A single named subdataset is returned without showing a dialog, so callers get a
			// subdataset name rather than the file path.
			if (subsetNameDescriptions.Length == 1)
			{
				subdatasetForOpen = subsetNameDescriptions;
				return true;
			}
			else
			{			
				ListBoxDialog lbd = new ListBoxDialog("サブセットの選択" + (multiselect ? "(複数選択可)" : ""), "このファイル\r\n" + fileName + "\r\nには、いくつかのデータ(サブデータ)が含まれています。開きたいデータを選択してください。", subsetNameDescriptions, multiselect, -1, null, null);
				if (lbd.ShowDialog() == DialogResult.OK)
				{
					subdatasetForOpen = lbd.SelectedStrings;
					lbd.Dispose();
					return true;
				}
				else
				{
					subdatasetForOpen = null;
					lbd.Dispose();
					return false;
				}
			}
		}
		
		#endregion

		/// <summary>
		/// Select a open file name or names.
		/// </summary>
		/// <param name="fileForOpen">Selected Filename</param>
        /// <param name="multiselect">Multi select</param>
		/// <returns>true : Complete the process / false : Cancel (do nothing)</returns>
		static bool openFileDialog(out string[] fileForOpen, bool multiselect, string dialogTitle = null)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			// "(複数選択可)" is appended to any title, including a caller-supplied one, whenever
			// multiselect is on.
			ofd.Title = (dialogTitle == null ? "開く画像ファイルを選択してください" : dialogTitle) + (multiselect ? "(複数選択可)" : "");
			ofd.RestoreDirectory = true;
			ofd.Filter = MainForm.FileFilterLoad;
			// FilterIndex is one-based; the default, 7, selects the last entry, "すべてのファイル", so
			// every file is shown initially.
			ofd.FilterIndex = MainForm.FileFilterLoadDefault;
			ofd.Multiselect = multiselect;
			
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				fileForOpen = ofd.FileNames;
				ofd.Dispose();
			}
			else
			{
				fileForOpen = null;
				ofd.Dispose();
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Open Directory Dialog
		/// </summary>
		/// <param name="directory">Selected directory</param>
		/// <returns>true : Complete the process / false : Cancel (do nothing)</returns>
		public static bool OpenDirectoryDialog(out string directory, string description = null, string defaultDirectory = null)
		{
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			if (defaultDirectory != null) {
				fbd.SelectedPath = defaultDirectory;
			}
			fbd.Description = (description == null ? "ディレクトリを選択してください" : description); 
			// Users can pick only existing folders, not create new ones.
			fbd.ShowNewFolderButton = false;
			
			if (fbd.ShowDialog() == DialogResult.OK)
			{
				directory = fbd.SelectedPath;
				fbd.Dispose();
			}
			else
			{
				directory = null;
				fbd.Dispose();
				return false;
			}
			
			return true;
		}
	}
}
