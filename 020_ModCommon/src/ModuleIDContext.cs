namespace Mod_Common
{
    /// <summary>
    /// The ids of the content modules this plugin draws (Excute switches on them). A module id is
    /// three characters: ExcuteModule finds a module by the first three characters of the page's
    /// element id, in the registry whose keys are lower case, while a page's module reference is
    /// upper-cased (DrawModPage); digits read the same in both.
    /// </summary>
    public static class ModuleIDContext
    {
        public const string Empty = "100";
        public const string Text = "101";
        public const string Texts = "102";
        public const string Page = "103";
        public const string Image = "104";
        public const string Images = "105";
        public const string ImageTv = "106";
        public const string ImageDynaTv = "107";
        public const string ImgBroadcast = "108";
        public const string ImgMaxBanner = "109";
        public const string Flash = "110";
        public const string NavBar = "111";
        public const string Tree = "112";
        public const string Login = "113";
        public const string DataList = "114";
        public const string DataShuffling = "115";
        public const string DataTv = "116";
        public const string DataImages = "117";
        public const string DataSearch = "118";
        public const string ArticlePage = "119";
        public const string ArticleShow = "120";
        public const string ProductPage = "121";
        public const string ProductShow = "122";
        public const string ProductShuffling = "123";
        public const string Feedback = "124";
    }
}
