namespace Mod_Common
{
    /// <summary>
    /// Keys, defaults and markup of the product list (DrawModProductShuffling) and the data
    /// slideshow (DrawModDataTv). The numbers are the arguments their callers pass, in order.
    /// </summary>
    public static class ConstHelper
    {
        // The parts of a list item, one character each; the fields attribute lists them in the
        // order they are drawn. The title's character is also the link parameter of an article,
        // and the price's the request's catalog id and the numeric format of a price (currency).
        public const string UnityArticle = "a";
        public const string Img = "i";
        public const string PricesField = "c";
        public const string AttributeField = "s";
        public const string DefaultFields = UnityArticle + Img + PricesField;
        /// <summary>The link parameter of a product.</summary>
        public const string UnityProduct = "p";
        /// <summary>An item's link query: LinkPrefix, the kind, LinkSeparator, the id.</summary>
        public const string LinkPrefix = "?";
        public const string LinkSeparator = "=";

        // The attributes the attribute part lists (comma separated).
        public const string BrandFilter = "brand";
        public const string SizeFilter = "size";
        public const string StockFilter = "stock";
        public const string PricesFilter = "prices";
        public const string WebPricesFilter = "webprices";
        public const string MemberPricesFilter = "memberprices";
        public const string Filter = BrandFilter + "," + SizeFilter + "," + StockFilter + "," + PricesFilter;

        /// <summary>The culture prices are written in.</summary>
        public const string PriceCulture = "zh-CN";
        /// <summary>Flags; off is also the image mode that keeps the picture as it is.</summary>
        public const string FlagOn = "1";
        public const string FlagOff = "0";
        /// <summary>Type values that stand for no list.</summary>
        public const string NotFound = "notfound";
        public const string NoOne = "none";
        /// <summary>The default image width and height.</summary>
        public const string Small = "100";
        public const string ItemClass = "cms-product-item";
        public const string TitleSuffix = "...";
        public const string TitleSuffixAlt = "…";

        // Attribute pieces: ClassSpace + name + StyleEnd is a class attribute.
        public const string ClassSpace = " class=\"";
        public const string StyleEnd = "\"";
        public const string DoubleQuotationMarks = "\"";

        /// <summary>{0} class attribute.</summary>
        public const string UlClassItem = "<ul{0}>";
        public const string UlItemEnd = "</ul>";
        /// <summary>{0} the title's link, {1} class attribute.</summary>
        public const string SpanClassProductItem = "<li{1}>{0}</li>";
        /// <summary>{0} the text of a link that goes nowhere.</summary>
        public const string AhrefEmpty = "<a href=\"\">{0}</a>";
        /// <summary>The start of a link's opening tag.</summary>
        public const string AhrefStart = "<a ";
        /// <summary>{0} opening tag, {1} text, {2} closing tag.</summary>
        public const string AhrefTitleEndJs = "{0}{1}{2}";
        /// <summary>An image whose file is missing: {0} class attribute.</summary>
        public const string ImgJs = "<li><img{0} src=\"\" alt=\"\" /></li>";
        /// <summary>{0} URL, {1} class attribute, {2} width, {3} height, {4} target, {5}{6} the link's tags.</summary>
        public const string ImgJSIgnoreMark = "<li>{5}<img{1} src=\"{0}\" width=\"{2}\" height=\"{3}\" border=\"0\" />{6}</li>";
        /// <summary>{0} URL, {1} class attribute, {2} width markup, {3} height markup, {4} target, {5}{6} the link's tags.</summary>
        public const string ImgJSResizeIgnoreMark = "<li>{5}<img{1} src=\"{0}\"{2}{3} border=\"0\" />{6}</li>";
        /// <summary>{0} page-map class attribute, {1} price class attribute, {2} price.</summary>
        public const string PricesItem = "<li{0}>价格：<em{1}>{2}</em></li>";
        public const string Prices = "<li{0}>价格：<em{1}>{2}</em></li>";
        public const string WebPrices = "<li{0}>网上价：<em{1}>{2}</em></li>";
        public const string MemberPrices = "<li{0}>会员价：<em{1}>{2}</em></li>";
        /// <summary>{0} class attribute, {1} value.</summary>
        public const string PriceBrand = "<li{0}>品牌：{1}</li>";
        public const string PriceSize = "<li{0}>规格：{1}</li>";
        public const string PriceStock = "<li{0}>库存：{1}</li>";
        public const string UnityModProductShufflingNodeError = "【产品列表({0})】";
        public const string UnityModProductShufflingErrorTip = "【产品列表模式】";

        // Data slideshow: attribute keys and defaults.
        public const string AutoItem = "mod_common_tv_auto";
        public const string AutoItemSpeedAttr = "mod_common_tv_speed";
        public const string TextHtml = "mod_common_tv_text";
        public const string SmallTextHtml = "mod_common_tv_small_text";
        public const string ItemCss = "mod_common_tv_item_css";
        public const string CurrentCss = "mod_common_tv_current_css";
        public const string ItemCssDefault = "cms-tv-item";
        public const string CurrentCssDefault = "cms-tv-current";
        /// <summary>The paging mode of the slideshow's speed and the default resize rule.</summary>
        public const string AutoItemSpeed = "speed";
        public const string Default = "auto";

        // Data slideshow markup. NPrefix/NavPrefix + number + StyleEnd is an id attribute.
        public const string NPrefix = " id=\"cms_tv_";
        public const string NavPrefix = " id=\"cms_tvnav_";
        /// <summary>{0} id attribute.</summary>
        public const string DivId = "<div{0}>";
        /// <summary>{0} class attribute.</summary>
        public const string DivClassItem = "<div{0}>";
        public const string ClassShItem = " class=\"cms-tv-hide\"";
        public const string ClassItem = " class=\"cms-tv-num\"";
        public const string DivDoubleEnd = "</div>";
        public const string DivEnd = "</div>";
        /// <summary>{0} id attribute, {1} width, {2} height.</summary>
        public const string DivNav = "<div{0} style=\"width:{1};height:{2};\">";
        /// <summary>A slide whose image file is missing.</summary>
        public const string EmptyArticle = "<span class=\"cms-tv-empty\"></span>";
        /// <summary>{0} URL, {1} the show's number, {2} width markup, {3} height markup, {4} title,
        /// {5} target, {6} onload attribute.</summary>
        public const string ImgTag = "<img src=\"{0}\" name=\"cms_tv_{1}\"{2}{3} title=\"{4}\" border=\"0\"{6} />";
        public const string SongAttrStart = " onload=\"";
        public const string DataTvFuncName = "anyJSID.dataTv";
        /// <summary>{0} the show's number, {1} the function, {2} width, {3} height, {4} autoplay,
        /// {5} number bar on, {6} item class, {7} current class.</summary>
        public const string JavascriptTvScrolling = "{1}('{0}',{2},{3},{4},'{5}','{6}','{7}');";
        public const string UnityModDataTvNodeError = "【数据幻灯({0})】";
        public const string UnityModDataTvErrorTip = "【数据幻灯模式】";
    }
}
