/*
 * Declares how site files are packed into a zip archive and unpacked; ZipManager implements it
 * with System.IO.Compression.
 */
using System.Collections.Generic;

namespace Any.IO
{
    /// <summary>
    /// Zip archives of site files.
    /// </summary>
    public interface IZip
    {
        /// <summary>
        /// In ZipManager a non-empty password throws NotSupportedException, and a level of 0 or
        /// less stores files uncompressed.
        /// </summary>
        void ZipFile(string[] files, string[] folders, string zipFileName, string password, string baseFolder, bool isRecurse, bool isOverWrite, int level);

        /// <summary>
        /// Returns the paths written; in ZipManager, files already there are skipped unless
        /// isOverWrite.
        /// </summary>
        List<string> UnZipFileOverWrite(string zipFileName, string password, string targetFolder, bool isOverWrite);
    }
}
