using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Any.Helper;
using Any.Model;

namespace Any.Drawing
{
    /// <summary>
    /// Thumbnails with System.Drawing. Paths are relative to the site root (see IOHelper). The size
    /// is fitted to the width × height box by the mode; a side of 0 is free (taken from the
    /// proportions). The ref width and height come back as the size written.
    /// </summary>
    public class ImageManager : IImage
    {
        /// <summary>
        /// Writes the thumbnail of source to target. With isNailMode a picture smaller than the box
        /// is enlarged to it; otherwise it keeps its size where the mode lets it.
        /// </summary>
        public void Compress(string source, string target, ref int width, ref int height, int quality, bool isNailMode, ImageCompressMode mode)
        {
            using (Image image = Image.FromFile(IOHelper.GetAbsolutePath(source)))
            {
                Write(image, IOHelper.GetAbsolutePath(target), ref width, ref height, quality, isNailMode, mode);
            }
        }

        /// <summary>
        /// Writes the thumbnail of source into targetFolder under a name made of the first 6 hex
        /// digits (upper case) of the MD5 of the URL-encoded, lower-cased source path, then the box
        /// and the mode, and returns its path (targetFolder + name); a thumbnail newer than the
        /// source is reused. A missing or unreadable picture gives an empty string. No watermark
        /// is drawn: the settings hold no mark to draw.
        /// </summary>
        public string CompressAuto(string source, string targetFolder, ref int width, ref int height, int quality, bool watermark, ImageCompressMode mode)
        {
            string sourcePath = IOHelper.GetAbsolutePath(source);
            if (!File.Exists(sourcePath))
            {
                return string.Empty;
            }
            string tag = SecurityHelper.GetMD5(UrlHelper.GetUrlEncode(IOHelper.GetCorrectPath((source ?? string.Empty).ToLower(), false))).Substring(0, 6).ToUpper();
            string ext = IOHelper.GetFileExtName(source).ToLower();
            string name = string.Format("{0}_{1}_{2}_{3}.{4}", tag, width, height, (int)mode, string.IsNullOrEmpty(ext) ? "jpg" : ext);
            string target = IOHelper.GetCorrectPath(targetFolder, true) + name;
            string targetPath = IOHelper.GetAbsolutePath(target);
            try
            {
                if (File.Exists(targetPath) && File.GetLastWriteTimeUtc(targetPath) >= File.GetLastWriteTimeUtc(sourcePath))
                {
                    using (Image done = Image.FromFile(targetPath))
                    {
                        width = done.Width;
                        height = done.Height;
                    }
                    return target;
                }
                using (Image image = Image.FromFile(sourcePath))
                {
                    Write(image, targetPath, ref width, ref height, quality, false, mode);
                }
                return target;
            }
            catch (OutOfMemoryException)
            {
                // GDI+ reports a file that is no picture this way.
                return string.Empty;
            }
        }

        private static void Write(Image image, string targetPath, ref int width, ref int height, int quality, bool isEnlarge, ImageCompressMode mode)
        {
            Rectangle draw;
            Size canvas = Fit(image.Size, width, height, isEnlarge, mode, out draw);
            using (Bitmap bitmap = new Bitmap(canvas.Width, canvas.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.DrawImage(image, draw);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
                Save(bitmap, targetPath, image.RawFormat, quality);
            }
            width = canvas.Width;
            height = canvas.Height;
        }

        /// <summary>
        /// The canvas size for the mode, and where on it the picture is drawn.
        /// </summary>
        internal static Size Fit(Size source, int width, int height, bool isEnlarge, ImageCompressMode mode, out Rectangle draw)
        {
            double sw = source.Width;
            double sh = source.Height;
            int w = 0 < width ? width : (0 < height ? (int)Math.Round(sw * height / sh) : source.Width);
            int h = 0 < height ? height : (int)Math.Round(sh * w / sw);
            switch (mode)
            {
                case ImageCompressMode.SizeForce:
                case ImageCompressMode.WidthHeight:
                case ImageCompressMode.Equal:
                    draw = new Rectangle(0, 0, w, h);
                    return new Size(w, h);
                case ImageCompressMode.Cut:
                    {
                        double scale = Math.Max(w / sw, h / sh);
                        int dw = (int)Math.Round(sw * scale);
                        int dh = (int)Math.Round(sh * scale);
                        draw = new Rectangle((w - dw) / 2, (h - dh) / 2, dw, dh);
                        return new Size(w, h);
                    }
                case ImageCompressMode.Width:
                case ImageCompressMode.LockWidth:
                case ImageCompressMode.Wait_Wide:
                    h = Math.Max(1, (int)Math.Round(sh * w / sw));
                    draw = new Rectangle(0, 0, w, h);
                    return new Size(w, h);
                case ImageCompressMode.Wait_Long:
                    w = Math.Max(1, (int)Math.Round(sw * h / sh));
                    draw = new Rectangle(0, 0, w, h);
                    return new Size(w, h);
                default:
                    {
                        double scale = Math.Min(w / sw, h / sh);
                        if (!isEnlarge)
                        {
                            scale = Math.Min(1, scale);
                        }
                        int dw = Math.Max(1, (int)Math.Round(sw * scale));
                        int dh = Math.Max(1, (int)Math.Round(sh * scale));
                        if (ImageCompressMode.Fill == mode || ImageCompressMode.AutoCompareOriFillBlank == mode)
                        {
                            draw = new Rectangle((w - dw) / 2, (h - dh) / 2, dw, dh);
                            return new Size(w, h);
                        }
                        draw = new Rectangle(0, 0, dw, dh);
                        return new Size(dw, dh);
                    }
            }
        }

        internal static void Save(Bitmap bitmap, string path, ImageFormat format, int quality)
        {
            if (format.Guid == ImageFormat.Png.Guid || format.Guid == ImageFormat.Gif.Guid || format.Guid == ImageFormat.Bmp.Guid)
            {
                bitmap.Save(path, format);
                return;
            }
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
            {
                if (codec.FormatID == ImageFormat.Jpeg.Guid)
                {
                    using (EncoderParameters parameters = new EncoderParameters(1))
                    {
                        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(1, Math.Min(100, quality)));
                        bitmap.Save(path, codec, parameters);
                    }
                    return;
                }
            }
            bitmap.Save(path, ImageFormat.Jpeg);
        }
    }
}
