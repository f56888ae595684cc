using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Any.Drawing;
using Any.Helper;
using Com_Disk;

/// <summary>
/// The disk's file operations. A folder is given relative to the site root ("Files/photos"); the
/// disk works only inside its folder Disk.DownloadPath, so a folder outside it is refused (false,
/// or a listing without rows). A file is named by its bare name within the folder.
/// </summary>
sealed partial class DefaultDiskPermit
{
    /// <summary>
    /// The files of the folder (not its sub-folders), one row each with the columns Path (from the
    /// site root), Name, Ext (without its dot), Size (bytes), CreateTime and UpdateTime, sorted by
    /// sortKey (a column; Name when it is none) and kept to the names that hold the where text.
    /// </summary>
    public static DataSet GetFiles(string catalogPath, string sortKey, bool isAsc, string where)
    {
        DataTable table = Files(catalogPath);
        DataSet set = new DataSet();
        set.Tables.Add(new DataView(table, Filter(where), Order(table, sortKey, isAsc), DataViewRowState.CurrentRows).ToTable());
        return set;
    }

    /// <summary>
    /// One page (pageIndex from 0) of the listing above; recordCount gets the number of its rows.
    /// </summary>
    public static DataSet GetFiles(string catalogPath, int pageIndex, int pageSize, string sortKey, bool isAsc, string where, ref int recordCount)
    {
        DataSet set = new DataSet();
        set.Tables.Add(Files(catalogPath));
        return ConvertHelper.GetPagingFromDataSet(set, pageIndex, pageSize, Filter(where), Order(set.Tables[0], sortKey, isAsc), ref recordCount);
    }

    /// <summary>
    /// The names of the listing's columns.
    /// </summary>
    public static List<string> GetColumnNames(DataSet db)
    {
        List<string> names = new List<string>();
        foreach (DataColumn column in db.Tables[0].Columns)
        {
            names.Add(column.ColumnName);
        }
        return names;
    }

    /// <summary>
    /// Makes the sub-folder; false when it is there already.
    /// </summary>
    public static bool MakeFolder(string catalogPath, string name)
    {
        string parent = Folder(catalogPath);
        string folder = Child(parent, name);
        if (null == folder || !Directory.Exists(parent) || Directory.Exists(folder) || File.Exists(folder))
        {
            return false;
        }
        Directory.CreateDirectory(folder);
        return true;
    }

    /// <summary>
    /// The names as the folder's files are written (letter case), a name without a file as given.
    /// </summary>
    public static List<string> MatchFileNames(string catalogPath, List<string> names)
    {
        string folder = Folder(catalogPath);
        string[] files = null == folder || !Directory.Exists(folder) ? new string[0] : Directory.GetFiles(folder);
        List<string> found = new List<string>();
        foreach (string name in names)
        {
            string match = name;
            foreach (string file in files)
            {
                if (string.Equals(Path.GetFileName(file), name, StringComparison.OrdinalIgnoreCase))
                {
                    match = Path.GetFileName(file);
                    break;
                }
            }
            found.Add(match);
        }
        return found;
    }

    /// <summary>
    /// Renames the file; false when it is missing or the new name is taken.
    /// </summary>
    public static bool RenameFile(string catalogPath, string oldName, string newName)
    {
        string folder = Folder(catalogPath);
        string source = Child(folder, oldName);
        string target = Child(folder, newName);
        if (null == source || null == target || !File.Exists(source) || File.Exists(target) || Directory.Exists(target))
        {
            return false;
        }
        File.Move(source, target);
        return true;
    }

    /// <summary>
    /// Moves the files to the other folder; false when one is missing or its name is taken there
    /// (the others are moved).
    /// </summary>
    public static bool MoveFiles(List<string> ids, string catalogPathOld, string catalogPath)
    {
        string from = Folder(catalogPathOld);
        string to = Folder(catalogPath);
        if (null == ids || null == to || !Directory.Exists(to))
        {
            return false;
        }
        bool moved = true;
        foreach (string id in ids)
        {
            string source = Child(from, id);
            string target = Child(to, id);
            if (null == source || null == target || !File.Exists(source) || (File.Exists(target) && source != target))
            {
                moved = false;
            }
            else if (source != target)
            {
                File.Move(source, target);
            }
        }
        return moved;
    }

    /// <summary>
    /// Deletes the files; false when one is missing (the others are deleted).
    /// </summary>
    public static bool DeleteFiles(string catalogPath, List<string> fileNames)
    {
        string folder = Folder(catalogPath);
        bool deleted = null != fileNames && null != folder;
        foreach (string name in fileNames ?? new List<string>())
        {
            string file = Child(folder, name);
            if (null == file || !File.Exists(file))
            {
                deleted = false;
                continue;
            }
            File.Delete(file);
        }
        return deleted;
    }

    /// <summary>
    /// Turns the picture a quarter to the left or right and saves it over itself (JPEG at quality
    /// 70); false when it is missing or no picture.
    /// </summary>
    public static bool RotateImage(string catalogPath, string fileName, bool isLeftRotation)
    {
        return Change(catalogPath, fileName, 70, delegate (Bitmap picture)
        {
            picture.RotateFlip(isLeftRotation ? RotateFlipType.Rotate270FlipNone : RotateFlipType.Rotate90FlipNone);
            return picture;
        });
    }

    /// <summary>
    /// Cuts the selection out of the picture and saves it over itself at the quality. With isScale
    /// the selection is measured on the picture shown in a box of obImageWidth × obImageHeight, and
    /// is scaled to the picture's own size; the part outside the picture is dropped. False when the
    /// picture is missing, no picture, or the selection holds none of it.
    /// </summary>
    public static bool CropImage(string catalogPath, string fileName, int saveImageLeft, int saveImageTop, int saveImgWidth, int saveImgHeight, int obImageWidth, int obImageHeight, int quality, bool isScale)
    {
        return Change(catalogPath, fileName, quality, delegate (Bitmap picture)
        {
            double sx = isScale && 0 < obImageWidth ? (double)picture.Width / obImageWidth : 1;
            double sy = isScale && 0 < obImageHeight ? (double)picture.Height / obImageHeight : 1;
            Rectangle cut = Rectangle.Intersect(new Rectangle((int)Math.Round(saveImageLeft * sx), (int)Math.Round(saveImageTop * sy),
                (int)Math.Round(saveImgWidth * sx), (int)Math.Round(saveImgHeight * sy)), new Rectangle(Point.Empty, picture.Size));
            if (0 >= cut.Width || 0 >= cut.Height)
            {
                return null;
            }
            Bitmap part = new Bitmap(cut.Width, cut.Height);
            using (Graphics g = Graphics.FromImage(part))
            {
                g.DrawImage(picture, new Rectangle(Point.Empty, cut.Size), cut, GraphicsUnit.Pixel);
            }
            return part;
        });
    }

    /// <summary>
    /// Reads the picture, changes it and writes the result over it in its own format.
    /// </summary>
    private static bool Change(string catalogPath, string fileName, int quality, Func<Bitmap, Bitmap> change)
    {
        string file = Child(Folder(catalogPath), fileName);
        if (null == file || !File.Exists(file))
        {
            return false;
        }
        ImageFormat format;
        Bitmap picture;
        try
        {
            using (Image image = Image.FromFile(file))
            {
                format = image.RawFormat;
                picture = new Bitmap(image);
            }
        }
        catch (OutOfMemoryException)
        {
            // GDI+ reports a file that is no picture this way.
            return false;
        }
        using (picture)
        {
            Bitmap changed = change(picture);
            if (null == changed)
            {
                return false;
            }
            using (changed == picture ? null : changed)
            {
                ImageManager.Save(changed, file, format, quality);
            }
        }
        return true;
    }

    private static DataTable Files(string catalogPath)
    {
        DataTable table = new DataTable("Files");
        table.Columns.Add("Path", typeof(string));
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Ext", typeof(string));
        table.Columns.Add("Size", typeof(long));
        table.Columns.Add("CreateTime", typeof(DateTime));
        table.Columns.Add("UpdateTime", typeof(DateTime));
        string folder = Folder(catalogPath);
        if (null != folder && Directory.Exists(folder))
        {
            string root = IOHelper.GetRootPath();
            foreach (FileInfo file in new DirectoryInfo(folder).GetFiles())
            {
                string path = file.FullName.Replace('\\', '/');
                table.Rows.Add(path.StartsWith(root) ? path.Substring(root.Length) : path, file.Name, IOHelper.GetFileExtName(file.Name),
                    file.Length, file.CreationTime, file.LastWriteTime);
            }
        }
        return table;
    }

    /// <summary>
    /// The row filter for names holding the text (quotes and the LIKE wildcards taken literally).
    /// </summary>
    private static string Filter(string where)
    {
        if (string.IsNullOrEmpty(where))
        {
            return string.Empty;
        }
        StringBuilder text = new StringBuilder();
        foreach (char c in where)
        {
            text.Append('\'' == c ? "''" : (0 <= "[]*%".IndexOf(c) ? "[" + c + "]" : c.ToString()));
        }
        return "Name LIKE '%" + text + "%'";
    }

    private static string Order(DataTable table, string sortKey, bool isAsc)
    {
        string column = !string.IsNullOrEmpty(sortKey) && table.Columns.Contains(sortKey) ? table.Columns[sortKey].ColumnName : "Name";
        return "[" + column + "]" + (isAsc ? " ASC" : " DESC");
    }

    /// <summary>
    /// The folder's full path (ending in '/'), or null when it is not inside Disk.DownloadPath.
    /// </summary>
    private static string Folder(string catalogPath)
    {
        string root = Path.GetFullPath(IOHelper.GetAbsolutePath(IOHelper.GetCorrectPath(Disk.DownloadPath, true))).Replace('\\', '/');
        string folder = Path.GetFullPath(IOHelper.GetAbsolutePath(IOHelper.GetCorrectPath(catalogPath, true))).Replace('\\', '/');
        folder = folder.EndsWith("/") ? folder : folder + "/";
        return folder.StartsWith(root.EndsWith("/") ? root : root + "/", StringComparison.OrdinalIgnoreCase) ? folder : null;
    }

    /// <summary>
    /// The full path of the name within the folder, or null for no folder or a name that is not one
    /// bare name.
    /// </summary>
    private static string Child(string folder, string name)
    {
        if (null == folder || string.IsNullOrEmpty(name) || "." == name || ".." == name || 0 <= name.IndexOfAny(Path.GetInvalidFileNameChars()) || 0 <= name.IndexOf('\\'))
        {
            return null;
        }
        return folder + name;
    }
}
