using Any.Model;

namespace Any.Drawing
{
    /// <summary>
    /// Makes smaller copies (thumbnails) of pictures of the site.
    /// </summary>
    public interface IImage
    {
        void Compress(string source, string target, ref int width, ref int height, int quality, bool isNailMode, ImageCompressMode mode);

        string CompressAuto(string source, string targetFolder, ref int width, ref int height, int quality, bool watermark, ImageCompressMode mode);
    }
}
