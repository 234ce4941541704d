/*
 * Tracks the temp files it creates so they can be deleted one at a time or all at once. The static
 * list is shared by every caller, and only names from GetNewTemporaryFileName are ever deleted.
 */
using System;
using System.Collections;
using System.IO;

namespace Eisei
{
    static class TemporaryFile
    {
        static ArrayList fileList = new ArrayList();

        public static string GetNewTemporaryFileName()
        {
            string file = Path.GetTempFileName();
            fileList.Add(file);
            return file;
        }

        public static void RemoveIfTmpFile(string file)
        {
            if (fileList.Contains(file))
            {
                try
                {
                    File.Delete(file);
                    fileList.Remove(file);
                }
                catch
                {
                    // nop
                }
            }
        }

        public static bool IsTmpFile(string file)
        {
            return fileList.Contains(file);
        }

        public static void RemoveAllTmpFiles()
        {
            try
            {
                // If any delete throws, the loop stops and Clear is skipped, so all names stay
                // tracked.
                foreach (string file in fileList)
                {
                    File.Delete(file);
                }
                fileList.Clear();
            }
            catch
            {
                // nop
            }
        }
    }
}
