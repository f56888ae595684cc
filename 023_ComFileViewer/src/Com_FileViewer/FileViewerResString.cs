namespace Com_FileViewer
{
    /// <summary>
    /// The file viewer's error texts.
    /// </summary>
    internal static class FileViewerResString
    {
        /// <summary>{0}: the host's "invalid request" title, {1}: the reason.</summary>
        public const string ERROR_INVALID_REQUEST = "{0}：{1}";

        /// <summary>{0}: the text key that could not be read.</summary>
        public const string ERROR_LANGUAGE_NODE_KEY_NULL = "文件查看器的文本 {0} 读取出错";
    }
}
