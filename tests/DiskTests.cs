/*
 * Builds a temporary site root with Files/photos/2024 and Files/docs, points the site at it,
 * clears the disk's folder-tree cache, and signs up an administrator and a Guest. Dispose reverses
 * each step. Most tests call the disk plugin through the dispatcher and compare the two accounts'
 * answers. The last test calls DefaultDiskPermit's static file operations directly, with folder
 * paths relative to the root.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Com_Disk;
using Xunit;

namespace Any.Tests
{
    /// <summary>
    /// 025's disk through the dispatcher, as the administrator and as a user whose role holds none
    /// of its rights, on a site root of its own with folders and a picture in its file folder.
    /// Most of the disk's texts, and the folder its file operations are given, are hidden text
    /// (CallerVerifier stand-in): the tests check what does not rest on them.
    /// </summary>
    public class DiskTests : IDisposable
    {
        private const string Key = "Com_Disk";
        private static int _Users;
        /// <summary>
        /// Ends with "/" so folder names are appended directly.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "any-disk-" + Guid.NewGuid().ToString("N")) + "/";
        private readonly Site _site = new Site();
        private readonly Browser _admin;
        private readonly Browser _guest;

        /// <summary>
        /// The folders exist before the root is switched and the tree is cleared, so the first
        /// listing builds its tree from them.
        /// </summary>
        public DiskTests()
        {
            Directory.CreateDirectory(_root + "Files/photos/2024");
            Directory.CreateDirectory(_root + "Files/docs");
            new GlobalContext().SysRootPath = _root;
            new DiskCatalogTreer().Clear(string.Empty);
            string name = "disk" + (++_Users);
            Site.SignUp(name, "Admin");
            Site.SignUp(name + "g", "Guest");
            _admin = Site.SignIn(name);
            _guest = Site.SignIn(name + "g");
        }

        public void Dispose()
        {
            new DiskCatalogTreer().Clear(string.Empty);
            new GlobalContext().SysRootPath = string.Empty;
            _site.Dispose();
            try { Directory.Delete(_root, true); } catch { }
        }

        /// <summary>
        /// Lists "photos" as page 0 of 20 sorted by Name ascending; the last argument is the tree
        /// key the client holds, and an empty key means it holds none.
        /// </summary>
        private string Paging(Browser browser, string treeKey)
        {
            return browser.Call(Key, "GetDataPaging", "0", "photos", "0", "20", "Name", "true", "", treeKey);
        }

        [Fact]
        public void FileGridCarriesTheFolderTreeUntilTheClientHoldsIt()
        {
            string json = Paging(_admin, string.Empty);
            Assert.Contains("\\\"Name\\\":\\\"docs\\\"", json);
            // The tree JSON is a string inside the answer, hence the escaped quotes; photos lists
            // 2024 as a child one level deeper.
            Assert.Contains("\\\"Name\\\":\\\"photos\\\",\\\"Count\\\":0,\\\"Depth\\\":0,\\\"Childs\\\":[{", json);
            Assert.Contains("\\\"Name\\\":\\\"2024\\\",\\\"Count\\\":0,\\\"Depth\\\":1", json);
            string treeKey = Newtonsoft.Json.Linq.JObject.Parse(json)["addParam"]["PathTreeKey"].ToString();
            // Sending the returned key back makes the answer leave the tree out (null).
            Assert.Contains("\"PathTreeJson\":null", Paging(_admin, treeKey));
            // A role without the disk's rights sees no folder.
            Assert.Contains("\"PathTreeJson\":\"[]\"", Paging(_guest, string.Empty));
        }

        [Fact]
        public void NewFolderNamesWithSpacesChineseOrSpecialCharactersAreRefused()
        {
            foreach (string name in new[] { "", "a b", "照片", "a$b" })
            {
                // Empty names, spaces, Chinese characters and "$" are each refused with 0.
                Assert.Contains("\"IsSuccess\":0", _admin.Call(Key, "CreateFolder", "photos", name));
            }
            Assert.Contains("\"IsSuccess\":2", _guest.Call(Key, "CreateFolder", "photos", "new"));
            // Neither refused nor unauthorised calls made a folder, so Files still holds only its
            // two folders.
            Assert.Equal(2, Directory.GetDirectories(_root + "Files").Length);
        }

        [Fact]
        public void WindowsOpenForTheRightsHolderOnly()
        {
            foreach (string method in new[] { "GetUploadWin", "GetCreateFolderWin", "GetMoveWin" })
            {
                Assert.Contains("\"IsSuccess\":1", _admin.Call(Key, method, "photos"));
                Assert.Contains("\"IsSuccess\":2", _guest.Call(Key, method, "photos"));
            }
            Assert.Contains("\"IsSuccess\":1", _admin.Call(Key, "GetDeleteWin", "photos", "[\"a.jpg\"]"));
        }

        [Fact]
        public void UploadSizeIsAllowedOnlyWithTheFolderRight()
        {
            // 1048576 bytes (1 MiB) is allowed for the administrator; the Guest and a browser that
            // is not signed in get "false" even for one byte.
            Assert.Equal("true", _admin.Call(Key, "IsAllowSize", "photos", "1048576"));
            Assert.Equal("false", _guest.Call(Key, "IsAllowSize", "photos", "1"));
            Assert.Equal("false", new Browser().Call(Key, "IsAllowSize", "photos", "1"));
        }

        [Fact]
        public void FailedDeleteAnswersFailure()
        {
            File.WriteAllText(_root + "Files/photos/x.txt", "x");
            // A name that climbs out of the folder fails with 0, and the file is left in place.
            Assert.Contains("\"IsSuccess\":0", _admin.Call(Key, "Delete", "[\"../x.txt\"]", "photos"));
            Assert.Contains("\"IsSuccess\":2", _guest.Call(Key, "Delete", "[\"x.txt\"]", "photos"));
            Assert.True(File.Exists(_root + "Files/photos/x.txt"));
        }

        /// <summary>
        /// The file operations DiskManager calls; the dispatcher reaches them only with the hidden
        /// folder, so they are called here with a readable one.
        /// </summary>
        [Fact]
        public void FileOperationsWorkInsideTheFileFolderOnly()
        {
            using (Bitmap picture = new Bitmap(300, 200))
            {
                picture.Save(_root + "Files/photos/a.jpg", ImageFormat.Jpeg);
            }
            File.WriteAllText(_root + "Files/photos/b'1.txt", "bb");
            int count = 0;
            // Page 0 of size 1, sorted by Size not ascending, filtered by "'1": the quote in the
            // search text still matches, and count gets the total of one match.
            DataSet page = DefaultDiskPermit.GetFiles("Files/photos", 0, 1, "Size", false, "'1", ref count);
            Assert.Equal(new object[] { 1, "b'1.txt" }, new[] { count, page.Tables[0].Rows[0]["Name"] });
            Assert.True(DefaultDiskPermit.MakeFolder("Files/photos", "new"));
            // A second make of the same folder fails because it exists, and a folder outside Files
            // is refused.
            Assert.False(DefaultDiskPermit.MakeFolder("Files/photos", "new"));
            Assert.False(DefaultDiskPermit.MakeFolder("Other", "new"));
            // The move reports failure because "none" does not exist, yet b'1.txt is moved, as the
            // delete from docs shows.
            Assert.False(DefaultDiskPermit.MoveFiles(new List<string> { "b'1.txt", "none" }, "Files/photos", "Files/docs"));
            Assert.True(DefaultDiskPermit.DeleteFiles("Files/docs", new List<string> { "b'1.txt" }));
            Assert.Empty(Directory.GetFiles(_root + "Files/docs"));
            // Rotating turns the 300×200 picture into 200×300, which the crop below relies on.
            Assert.True(DefaultDiskPermit.RotateImage("Files/photos", "a.jpg", true));
            // A 50×50 selection of a picture shown in a 100×150 box is 100×100 of the turned 200×300.
            Assert.True(DefaultDiskPermit.CropImage("Files/photos", "a.jpg", 10, 10, 50, 50, 100, 150, 70, true));
            using (Image cut = Image.FromFile(_root + "Files/photos/a.jpg"))
            {
                Assert.Equal(new Size(100, 100), cut.Size);
            }
        }
    }
}
