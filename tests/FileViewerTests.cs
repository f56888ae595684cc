/*
 * Drives the file viewer plugin through the dispatcher's Browser.Call against a temp site root
 * built for each test. The constructor creates a Files folder holding a 1520×600 JPEG and a
 * one-character text file, then points GlobalContext at that root. The viewer's code resolves
 * paths from that shared setting, and Dispose clears it again. The tests check that a picture gets
 * a scaled thumbnail and the caller's script, while other files get a type icon. They also check
 * the toolbar registry's first-wins, case-insensitive keys and the node name per culture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace Any.Tests
{
    /// <summary>
    /// 023's file viewer through the dispatcher, on a site root of its own with a picture and a
    /// text file in its file folder.
    /// </summary>
    public class FileViewerTests : IDisposable
    {
        private const string Key = "Com_FileViewer";
        /// <summary>
        /// Ends in a slash, so every later `_root + "Files/..."` concatenation yields a valid path
        /// without a separator of its own.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "any-viewer-" + Guid.NewGuid().ToString("N")) + "/";
        private readonly Site _site = new Site();
        private readonly Browser _browser = new Browser();

        public FileViewerTests()
        {
            Directory.CreateDirectory(_root + "Files");
            // The setting is written through a fresh instance, yet the code under test sees it, so
            // it works as process-wide state and must be set before any call.
            new GlobalContext().SysRootPath = _root;
            using (Bitmap picture = new Bitmap(1520, 600))
            {
                // The upper-case extension checks that the viewer still treats the file as an
                // image.
                picture.Save(_root + "Files/a.JPG", ImageFormat.Jpeg);
            }
            File.WriteAllText(_root + "Files/notes.txt", "n");
        }

        public void Dispose()
        {
            // Reset first so later code does not resolve paths into a folder that is about to be
            // deleted.
            new GlobalContext().SysRootPath = string.Empty;
            _site.Dispose();
            // Failure to delete the temp root is swallowed so cleanup cannot fail the test.
            try { Directory.Delete(_root, true); } catch { }
        }

        [Fact]
        public void ImagePreviewWritesAThumbnailOfTheBoxWidth()
        {
            // The key is taken from the site folder, the file folder or within it alike.
            foreach (string key in new[] { "web/Files/a.JPG", "Files/a.JPG", "a.JPG" })
            {
                string json = _browser.Call(Key, "GetFileViewerHtml", "image", key, "probeJs()");
                Assert.Contains("\"IsSuccess\":1", json);
                // The JSON is lower-cased before the check, so only the resolved path is asserted,
                // not its casing.
                Assert.Contains("value='files/a.jpg/'", json.ToLower());
                Assert.Contains("probeJs()", json);
            }
            // Three calls with three key forms left exactly one file, so each form resolves to the
            // same thumbnail. Its size traces the scale: 1520 wide into a 760 box halves it, so
            // 600 becomes 300.
            string[] thumbs = Directory.GetFiles(_root + "Common/img/temp");
            Assert.Single(thumbs);
            using (Image thumb = Image.FromFile(thumbs[0]))
            {
                Assert.Equal(new Size(760, 300), thumb.Size);
            }
        }

        [Fact]
        public void OtherFilesGetTheTypeIcon()
        {
            // The text file passed as "image" still gets the icon handler URL and no callback
            // script.
            string json = _browser.Call(Key, "GetFileViewerHtml", "image", "Files/notes.txt", "probeJs()");
            Assert.Contains("getimage.ashx?filepath=", json);
            Assert.DoesNotContain("probeJs()", json);
            // No thumbnail folder is created for a non-image.
            Assert.False(Directory.Exists(_root + "Common/img/temp"));
        }

        [Fact]
        public void ToolbarRegistryKeepsTheFirstButtonsOfAKey()
        {
            _browser.Call(Key, "RegistToolbar", "Com_ViewerProbe", "{\"Rotate\":\"rotate()\"}");
            _browser.Call(Key, "RegistToolbar", "com_viewerprobe", "{\"Crop\":\"crop()\"}");
            // Both registrations differ only in case; the lookup in a third casing returns the
            // first buttons, so keys are case-insensitive and a later registration does not
            // replace an earlier one.
            Assert.Equal("{\"Rotate\":\"rotate()\"}", _browser.Call(Key, "GetButtons", "COM_VIEWERPROBE"));
            // A key with no registration yields an empty string rather than null.
            Assert.Equal(string.Empty, _browser.Call(Key, "GetButtons", "Com_NoButtons"));
        }

        [Fact]
        public void NameFollowsTheLanguage()
        {
            // The culture persists on the browser between calls, so each assertion reads the name
            // under the last SetCulture.
            _browser.Call(Key, "SetCulture", "en");
            Assert.Equal("File Viewer", _browser.Call(Key, "GetNodeName", Key));
            _browser.Call(Key, "SetCulture", "cn");
            Assert.Equal("文件查看器", _browser.Call(Key, "GetNodeName", Key));
            // An unknown key gives an empty name in either language.
            Assert.Equal(string.Empty, _browser.Call(Key, "GetNodeName", "unknown"));
        }
    }
}
