/*
 * Lists, for each kind of file the grid draws its own icon for, the extensions of that kind as
 * lowercase names without dots, joined by '|'. No extension appears in two lists, so a file
 * matches at most one kind.
 */
namespace Com_WebGrid
{
    /// <summary>
    /// The file extensions of each kind of file the grid draws its own icon for, separated by '|'
    /// (for IOHelper.IsTheType).
    /// </summary>
    public static class FileExt
    {
        public static string Images { get { return "jpg|jpeg|png|gif|bmp|ico|webp"; } }
        public static string Audios { get { return "mp3|wav|wma|ogg|aac|flac|mid|midi"; } }
        public static string Videos { get { return "mp4|avi|wmv|mov|flv|mkv|mpg|mpeg|webm|swf"; } }
        public static string Codes { get { return "cs|js|css|html|htm|aspx|ascx|ashx|asmx|php|jsp|xml|json|sql|config"; } }
        public static string Texts { get { return "log|ini|csv|md|rtf"; } }
        /// <summary>
        /// Plain "txt" files have their own kind, kept apart from the other text formats in Texts.
        /// </summary>
        public static string Text { get { return "txt"; } }
        public static string Zip { get { return "zip|rar|7z|gz|tar|cab"; } }
        public static string AdobeAcrobat { get { return "pdf"; } }
        public static string MicrosoftWord { get { return "doc|docx|dot|dotx"; } }
        public static string MicrosoftExcel { get { return "xls|xlsx|xlt|xltx"; } }
        public static string MicrosoftPowerPoint { get { return "ppt|pptx|pps|ppsx|pot|potx"; } }
        public static string MicrosoftVisioDrawing { get { return "vsd|vsdx|vss|vst"; } }
        /// <summary>
        /// Executables and other binary formats, grouped as one kind.
        /// </summary>
        public static string UnknownBinary { get { return "exe|dll|bin|msi|dat"; } }
    }
}
