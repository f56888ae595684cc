/// <summary>
/// The file viewer's Chinese texts.
/// </summary>
internal static class FileViewerCn
{
    public const string FILEVIEWER_NAME = "文件查看器";

    /// <summary>{0}: the message of the failure.</summary>
    public const string DEAL_LANGUAGE_ERROR = "文件查看器语言加载出错：{0}";
}

/// <summary>
/// The file viewer's English texts.
/// </summary>
internal static class FileViewerEn
{
    public const string FILEVIEWER_NAME = "File Viewer";
}
