namespace Mod_Common
{
    /// <summary>
    /// The ids of the content modules this plugin draws (Excute switches on them). A module id is
    /// three characters: ExcuteModule finds a module by the first three characters of the page's
    /// element id, in the registry whose keys are lower case.
    /// </summary>
    public static class ModuleIDContext
    {
        public const string Empty = "emp";
        public const string Text = "txt";
        public const string Texts = "tts";
        public const string Page = "pag";
        public const string Image = "img";
        public const string Images = "ims";
        public const string ImageTv = "itv";
        public const string ImageDynaTv = "idt";
        public const string ImgBroadcast = "ibc";
        public const string ImgMaxBanner = "imb";
        public const string Flash = "fla";
        public const string NavBar = "nav";
        public const string Tree = "tre";
        public const string Login = "log";
        public const string DataList = "dls";
        public const string DataShuffling = "dsh";
        public const string DataTv = "dtv";
        public const string DataImages = "dim";
        public const string DataSearch = "dse";
        public const string ArticlePage = "apg";
        public const string ArticleShow = "ash";
        public const string ProductPage = "ppg";
        public const string ProductShow = "psh";
        public const string ProductShuffling = "psf";
        public const string Feedback = "fbk";
    }
}
