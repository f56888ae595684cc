using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Any.Helper;

namespace Any.IO
{
    /// <summary>
    /// Zip archives with System.IO.Compression. Paths are relative to the site root (see IOHelper);
    /// entries are named by their path relative to the base folder (none = the site root), so an
    /// archive unpacked over the same folder puts every file back in its place. Passwords are not
    /// supported: a non-empty one throws NotSupportedException.
    /// </summary>
    public class ZipManager : IZip
    {
        /// <summary>
        /// Packs the files and the folders' files (with sub-folders when isRecurse) into a new
        /// archive; an archive already there is replaced only with isOverWrite, else IOException.
        /// level: 0 stores, 1–3 compresses fast, 4–9 compresses best.
        /// </summary>
        public void ZipFile(string[] files, string[] folders, string zipFileName, string password, string baseFolder, bool isRecurse, bool isOverWrite, int level)
        {
            CheckPassword(password);
            string zipPath = IOHelper.GetAbsolutePath(zipFileName);
            if (File.Exists(zipPath) && !isOverWrite)
            {
                throw new IOException(zipFileName + " exists");
            }
            string basePath = IOHelper.GetAbsolutePath(IOHelper.GetCorrectPath(baseFolder, true));
            basePath = basePath.EndsWith("/") ? basePath : basePath + "/";
            List<string> all = new List<string>();
            foreach (string file in files ?? new string[0])
            {
                all.Add(IOHelper.GetAbsolutePath(file));
            }
            foreach (string folder in folders ?? new string[0])
            {
                string dir = IOHelper.GetAbsolutePath(folder);
                if (Directory.Exists(dir))
                {
                    all.AddRange(Directory.GetFiles(dir, "*", isRecurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
                }
            }
            CompressionLevel compression = 0 >= level ? CompressionLevel.NoCompression : (4 > level ? CompressionLevel.Fastest : CompressionLevel.Optimal);
            Directory.CreateDirectory(Path.GetDirectoryName(zipPath));
            string temp = zipPath + ".tmp";
            // A file that can't be read ends the archive; its half-written copy is removed, so it
            // neither stays behind nor blocks the next archive of that name.
            try
            {
                using (ZipArchive archive = System.IO.Compression.ZipFile.Open(temp, ZipArchiveMode.Create))
                {
                    HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (string file in all)
                    {
                        string path = file.Replace('\\', '/');
                        string name = path.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? path.Substring(basePath.Length) : Path.GetFileName(path);
                        if (path != zipPath && names.Add(name))
                        {
                            archive.CreateEntryFromFile(path, name, compression);
                        }
                    }
                }
            }
            catch
            {
                File.Delete(temp);
                throw;
            }
            File.Delete(zipPath);
            File.Move(temp, zipPath);
        }

        /// <summary>
        /// Unpacks the archive into the target folder (none = the site root) and returns the
        /// paths written, relative to the root. A file already there is replaced only with
        /// isOverWrite.
        /// </summary>
        public List<string> UnZipFileOverWrite(string zipFileName, string password, string targetFolder, bool isOverWrite)
        {
            CheckPassword(password);
            string target = IOHelper.GetCorrectPath(targetFolder, true);
            List<string> written = new List<string>();
            using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(IOHelper.GetAbsolutePath(zipFileName)))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string name = target + entry.FullName.Replace('\\', '/');
                    string path = IOHelper.GetAbsolutePath(name);
                    if (name.EndsWith("/"))
                    {
                        Directory.CreateDirectory(path);
                        continue;
                    }
                    if (File.Exists(path) && !isOverWrite)
                    {
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    entry.ExtractToFile(path, true);
                    written.Add(name);
                }
            }
            return written;
        }

        private static void CheckPassword(string password)
        {
            if (!string.IsNullOrEmpty(password))
            {
                throw new NotSupportedException("password-protected zip archives");
            }
        }
    }
}
