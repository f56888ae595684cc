/*
 * Turns two kinds of configured page nodes into HTML strings: a product list
 * (DrawModProductShuffling) and a rotating image strip with numbered navigation (DrawModDataTv).
 * Both methods read their settings from attrDic and fill unset ones with defaults. They resolve a
 * query with BuildSqlQuery, load records with LoadPagedData and build the markup one record at a
 * time. For each record, SplitPipeFields and BuildHrefParts produce the link fragments, and
 * CompressImage prepares images under the context's temp image path. In edit mode an unconfigured
 * or empty node produces a notice; outside edit mode it produces an empty string. Any exception is
 * logged at ERROR level and replaced by an error tip in edit mode or by an empty string otherwise.
 */
namespace Mod_Common {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Web;
    using Any;
    using Any.Core.ORM;
    using Any.Helper;
    using Any.Helper.BrandNode;
    using Any.IO;
    using Any.Brand;
    using Any.MVC;
    using Any.Engine;
    using Any.Model;

    /// <summary>
    /// CommonManager
    /// </summary>
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable {
        #region 产品列表 解析ProductShuffling节点
        /// <summary>
        /// 解析ProductShuffling节点
        /// </summary>
        /// <param name="isEdit"></param>
        /// <param name="isSetting"></param>
        /// <param name="pageName"></param>
        /// <param name="pagePath"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="name"></param>
        /// <param name="title"></param>
        /// <param name="skin"></param>
        /// <param name="attrDic"></param>
        /// <param name="parmDic"></param>
        /// <returns></returns>
        public string DrawModProductShuffling(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic) {
            // The builder collects the whole list and is returned at every exit except the catch
            // block, which discards what was built so far and returns its own tip instead.
            StringBuilder node = new StringBuilder();

            try {
                // Without the type attribute there is nothing to query, so editors see a not-found
                // notice naming the type label and visitors get an empty string.
                if (attrDic.Count == 0 || !attrDic.ContainsKey(ShuffTypeAttr)) {
                    node.Append(isEdit ? string.Format(HashTableNodeNotFound, GetNodeName("product_shuffling_type")) : string.Empty);
                    return node.ToString();
                }

                // Every setting is read through GetValueOrEmpty, and the empty checks and
                // ValueOrDefault calls below treat an unset attribute as an empty string.
                string type = GetValueOrEmpty(attrDic, ShuffTypeAttr),
                    items = GetValueOrEmpty(attrDic, ShuffItemsAttr),
                    titleLen = GetValueOrEmpty(attrDic, ShuffTitleLenAttr),
                    fields = GetValueOrEmpty(attrDic, ShuffFieldsAttr),
                    linkUrl = GetValueOrEmpty(attrDic, ShuffLinkUrlAttr),
                    shuffFit = GetValueOrEmpty(attrDic, ShuffFitAttr),
                    itemClass = GetValueOrEmpty(attrDic, ShuffParaAttr),
                    pageMap = GetValueOrEmpty(attrDic, ShuffPageMapAttr),
                    filters = GetValueOrEmpty(attrDic, ShuffFiltersAttr),
                    brands = GetValueOrEmpty(attrDic, ShuffBrandsAttr),
                    sizes = GetValueOrEmpty(attrDic, ShuffSizesAttr),
                    imgClass = GetValueOrEmpty(attrDic, ShuffImgAttr),
                    prices = GetValueOrEmpty(attrDic, ShuffPricesAttr),
                    webPrices = GetValueOrEmpty(attrDic, ShuffWebPricesAttr),
                    memberPrices = GetValueOrEmpty(attrDic, ShuffMemberPricesAttr);
                GetValueOrEmpty(attrDic, ShuffStocksAttr);
                GetValueOrEmpty(attrDic, ShuffLinkTargetAttr);
                string wh = GetValueOrEmpty(attrDic, ShuffWhAttr),
                    imgEditor = GetValueOrEmpty(attrDic, ShuffImgEditorAttr),
                    wt = GetValueOrEmpty(attrDic, ShuffWtAttr);
                // The page-relative root is taken from parmDic under the PricesField key and
                // passed through NormalizeKey. It only affects the query when the type starts with
                // "@".
                string pageUrlRelRoot = GetValueOrEmpty(parmDic, ConstHelper.PricesField);

                pageUrlRelRoot = NormalizeKey(pageUrlRelRoot, true);

                #region 格式化参数
                // Unset attributes get defaults: the title-suffix switch is on, the field list
                // falls back to DefaultFields, the image mode is off, and the class and filter
                // settings use their constants.
                wt = ValueOrDefault(wt, ConstHelper.FlagOn);
                fields = ValueOrDefault(fields, ConstHelper.DefaultFields);
                imgEditor = ValueOrDefault(imgEditor, ConstHelper.FlagOff);
                itemClass = ValueOrDefault(itemClass, ConstHelper.ItemClass);
                pageMap = ValueOrDefault(pageMap, PageMapAttr);
                brands = ValueOrDefault(brands, BrandsAttr);
                sizes = ValueOrDefault(sizes, SizesAttr);
                prices = ValueOrDefault(prices, PricesAttr);
                filters = ValueOrDefault(filters, ConstHelper.Filter);
                #endregion

                // wt picks the text appended to titles that get cut by titleMaxLen: FlagOn gives
                // TitleSuffix, FlagOff gives TitleSuffixAlt, and any other value leaves cut titles
                // without a suffix.
                string titleSuffix = string.Empty;
                if (ConstHelper.FlagOn == wt) {
                    titleSuffix = ConstHelper.TitleSuffix;
                } else if (ConstHelper.FlagOff == wt) {
                    titleSuffix = ConstHelper.TitleSuffixAlt;
                }

                int pageType = 0;
                SqlBase sql = null;

                // A type beginning with "@" is resolved against the normalized root, but only when
                // that root is non-empty; otherwise the query is built without a root.
                // BuildSqlQuery also reports a page type through the ref argument.
                if (!string.IsNullOrEmpty(type) && type.IndexOf("@") == 0 && !string.IsNullOrEmpty(pageUrlRelRoot)) {
                    sql = BuildSqlQuery(type, pageUrlRelRoot, pageName, null, ref pageType);
                } else {
                    sql = BuildSqlQuery(type, null, pageName, null, ref pageType);
                }

                // pageType is set to 1 after the query is built, so partType below is UnityProduct
                // in this method whatever BuildSqlQuery reported.
                pageType = 1;

                // A missing query, or a type equal to the NotFound or NoOne constants, ends with
                // the search-label notice in edit mode and with empty output otherwise.
                if (sql == null || ConstHelper.NotFound == type || ConstHelper.NoOne == type) {
                    node.Append(isEdit ? string.Format(HashTableNodeNotFound, GetNodeName("product_shuffling_search_label")) : string.Empty);
                    return node.ToString();
                }

                // take is the record count handed to LoadPagedData, with 5 as the fallback. A
                // titleMaxLen of 0 means titles are shown in full, which the title code below
                // checks explicitly.
                int i = 0, j = 0, take = ParseIntOrDefault(items, 5); // 获取默认Top数量
                int titleMaxLen = ParseIntOrDefault(titleLen, 0);
                // w and h start at 200 by 100. ParsePageArgs receives them by reference together
                // with wh, and also fills the widthMarkup/heightMarkup strings and the
                // hasWidth/hasHeight flags.
                int w = 200, h = 100, imgModeValue = 0;
                bool hasWidth = false, hasHeight = false;

                // imgModeValue is used only to choose between the two image templates further
                // down.
                Int32.TryParse(imgEditor, out imgModeValue);

                string widthMarkup = string.Empty, heightMarkup = string.Empty;

                ParsePageArgs(wh, ref w, ref h, ref widthMarkup, ref heightMarkup, ref hasWidth, ref hasHeight, ConstHelper.Small, ConstHelper.Small);

                string imageUrl = string.Empty;

                string s_link_url_start = string.Empty,
                    s_link_url_end = string.Empty,
                    s_link_url_target = string.Empty;

                string s_img_editor_url_start = string.Empty,
                    s_img_editor_url_end = string.Empty,
                    s_img_editor_url_target = string.Empty;

                SplitPipeFields(isEdit, linkUrl, ref s_link_url_start, ref s_link_url_end, ref s_link_url_target);

                // LoadPagedData fills the product and detail lists by reference, starting at index
                // i = 0 and taking up to take records.
                List<Product> products = new List<Product>();
                List<ProductDetail> productDetails = new List<ProductDetail>();
                LoadPagedData<Product, ProductDetail>(sql, ref j, i, take, ref products, ref productDetails);

                GlobalContext ctx = new GlobalContext();
                // Prices are formatted with the NumberFormat of the PriceCulture culture; the
                // false argument makes it ignore user overrides of that culture on the server.
                NumberFormatInfo priceFormat = new CultureInfo(ConstHelper.PriceCulture, false).NumberFormat;
                string partLinkHref = string.Empty, partPrice = string.Empty, partTitleLink = string.Empty, partTitleLinkText = string.Empty;
                string newPath = string.Empty;
                string partType = pageType == 0 ? ConstHelper.UnityArticle : ConstHelper.UnityProduct;
                bool isLimitLength;

                // Each product becomes one item block: its parts are reset, rebuilt and then
                // written in the order given by the fields string.
                foreach (Product model in products) {
                    partLinkHref = string.Empty;
                    partPrice = string.Empty;
                    partTitleLink = string.Empty;

                    // The link and image-link pieces are cleared for every product so that one
                    // product's URL parts cannot carry over into the next.
                    s_link_url_start = string.Empty;
                    s_link_url_end = string.Empty;
                    s_link_url_target = string.Empty;

                    s_img_editor_url_start = string.Empty;
                    s_img_editor_url_end = string.Empty;
                    s_img_editor_url_target = string.Empty;

                    // The product's TitleUrl and then the node's linkUrl are split into the same
                    // three variables. BuildHrefParts then returns an opening and a closing
                    // fragment; its last argument is a fallback link built from LinkPrefix,
                    // partType, LinkSeparator and the product id.
                    SplitPipeFields(isEdit, model.TitleUrl, ref s_link_url_start, ref s_link_url_end, ref s_link_url_target);
                    SplitPipeFields(isEdit, linkUrl, ref s_link_url_start, ref s_link_url_end, ref s_link_url_target);

                    string[] tmpTitleUrl = BuildHrefParts(s_link_url_start, s_link_url_end, string.Empty,
                        ConstHelper.LinkPrefix + partType + ConstHelper.LinkSeparator + model.Id.ToString());

                    // The image link is built the same way but from ImageUrl into separate
                    // variables, so the image and the title can point at different targets.
                    SplitPipeFields(isEdit, model.ImageUrl, ref s_img_editor_url_start, ref s_img_editor_url_end, ref s_img_editor_url_target);
                    SplitPipeFields(isEdit, linkUrl, ref s_img_editor_url_start, ref s_img_editor_url_end, ref s_img_editor_url_target);

                    string[] tmpImageUrl = BuildHrefParts(s_img_editor_url_start, s_img_editor_url_end, string.Empty,
                        ConstHelper.LinkPrefix + partType + ConstHelper.LinkSeparator + model.Id.ToString());

                    // A product without an Image value leaves partLinkHref empty, so the image
                    // field writes nothing for it.
                    if (!string.IsNullOrEmpty(model.Image)) {
                        imageUrl = model.Image;
                        // The stored path is URL-decoded before the file check, so an encoded name
                        // such as "a%20b.jpg" is looked up on disk as "a b.jpg".
                        imageUrl = HttpUtility.UrlDecode(imageUrl);

                        // If the decoded path does not exist on disk, the ImgJs placeholder is
                        // used with only the optional image class, and no image is compressed.
                        if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(imageUrl))) {
                            partLinkHref = string.Format(ConstHelper.ImgJs, (string.IsNullOrEmpty(imgClass) ? string.Empty : ConstHelper.ClassSpace + imgClass + ConstHelper.StyleEnd));
                        } else {
                            // newPath starts as the context's temp image path and is handed to
                            // CompressImage by reference. Whatever value comes back is turned into
                            // the image URL through GetUrlPath.
                            newPath = ctx.SysImgTempRelPath;
                            CompressImage(imgEditor, imageUrl, w, h, isSetting, ref newPath);

                            // imgModeValue comes from imgEditor and stays 0 when imgEditor is not
                            // numeric. At 7 or above the image gets the numeric w and h; below 7
                            // it gets the widthMarkup and heightMarkup strings from ParsePageArgs.
                            if (7 <= imgModeValue) {
                                partLinkHref = string.Format(ConstHelper.ImgJSIgnoreMark, Any.Helper.IOHelper.GetUrlPath(newPath),
                                    (string.IsNullOrEmpty(imgClass) ? string.Empty : ConstHelper.ClassSpace + imgClass + ConstHelper.StyleEnd), w, h, s_img_editor_url_target, tmpImageUrl[0], tmpImageUrl[1]);
                            } else {
                                partLinkHref = string.Format(ConstHelper.ImgJSResizeIgnoreMark, Any.Helper.IOHelper.GetUrlPath(newPath),
                                    (string.IsNullOrEmpty(imgClass) ? string.Empty : ConstHelper.ClassSpace + imgClass + ConstHelper.StyleEnd), widthMarkup, heightMarkup, s_img_editor_url_target, tmpImageUrl[0], tmpImageUrl[1]);
                            }
                        }
                    }

                    // A title counts as cut only when a limit is set and GetStringLength exceeds
                    // it. With a limit of 10 and a title length of 14, GetStringCut shortens the
                    // title and titleSuffix is appended.
                    isLimitLength = false;
                    if (titleMaxLen != 0 && StringHelper.GetStringLength(model.Title) > titleMaxLen) {
                        isLimitLength = true;
                    }
                    // The title is HTML-encoded after cutting and before the suffix is added, so
                    // the suffix text itself is never encoded.
                    partTitleLinkText = HttpUtility.HtmlEncode(titleMaxLen == 0 ? model.Title : StringHelper.GetStringCut(model.Title, titleMaxLen));
                    if (isLimitLength) {
                        partTitleLinkText += titleSuffix;
                    }
                    // With a length limit, an empty opening fragment produces a bare anchor, which
                    // carries the full encoded title as a tooltip when the text was cut. Otherwise
                    // the fragment is lowercased as a whole, including its URL, and for cut titles
                    // its AhrefStart is replaced so that a title attribute is inserted.
                    if (titleMaxLen != 0) {
                        if (tmpTitleUrl != null && string.IsNullOrEmpty(tmpTitleUrl[0])) {
                            if (isLimitLength) {
                                partTitleLinkText = string.Format("<a title=\"{0}\" href=\"\">{1}</a>", HttpUtility.HtmlEncode(model.Title), partTitleLinkText);
                            } else {
                                partTitleLinkText = string.Format(ConstHelper.AhrefEmpty, partTitleLinkText);
                            }
                        } else {
                            if (isLimitLength) {
                                partTitleLinkText = string.Format(ConstHelper.AhrefTitleEndJs, tmpTitleUrl[0].ToLower().Replace(ConstHelper.AhrefStart, string.Format("<a title=\"{0}\" ", HttpUtility.HtmlEncode(model.Title))), partTitleLinkText, tmpTitleUrl[1]);
                            } else {
                                partTitleLinkText = string.Format(ConstHelper.AhrefTitleEndJs, tmpTitleUrl[0].ToLower(), partTitleLinkText, tmpTitleUrl[1]);
                            }
                        }
                    } else {
                        // Without a length limit, the link fragments are used exactly as
                        // BuildHrefParts returned them, with no lowercasing and no tooltip.
                        partTitleLinkText = string.Format(ConstHelper.AhrefTitleEndJs, tmpTitleUrl[0], partTitleLinkText, tmpTitleUrl[1]);
                    }

                    // The title link is wrapped in the SpanClassProductItem template, with a class
                    // attribute added only when shuffFit is set.
                    partTitleLink = string.Format(ConstHelper.SpanClassProductItem, partTitleLinkText, (string.IsNullOrEmpty(shuffFit) ? string.Empty : ConstHelper.ClassSpace + shuffFit + ConstHelper.StyleEnd));

                    // fields is searched as a substring. If it contains PricesField, only the
                    // price is shown. Otherwise, if it contains AttributeField, each name in
                    // filters adds its own piece in the order listed.
                    if (-1 != fields.IndexOf(ConstHelper.PricesField)) {
                        partPrice = string.Format(ConstHelper.PricesItem, (string.IsNullOrEmpty(pageMap) ? string.Empty : ConstHelper.ClassSpace + pageMap + ConstHelper.StyleEnd),
                            (string.IsNullOrEmpty(prices) ? string.Empty : ConstHelper.ClassSpace + prices + ConstHelper.StyleEnd), model.Prices.ToString(ConstHelper.PricesField, priceFormat));
                    } else if (-1 != fields.IndexOf(ConstHelper.AttributeField)) {
                        partPrice = string.Empty;
                        // Full-width commas are turned into ASCII commas before splitting, so
                        // "a，b" splits exactly like "a,b". Names that match no case add nothing.
                        string[] attrs = filters.Replace('，', ',').Split(',');
                        foreach (string attr in attrs) {
                            switch (attr) {
                                case ConstHelper.BrandFilter:
                                    partPrice += string.Format(ConstHelper.PriceBrand, (string.IsNullOrEmpty(pageMap) ? string.Empty : ConstHelper.ClassSpace + pageMap + ConstHelper.StyleEnd), HttpUtility.HtmlEncode(model.Brand));
                                    break;
                                case ConstHelper.SizeFilter:
                                    partPrice += string.Format(ConstHelper.PriceSize, (string.IsNullOrEmpty(pageMap) ? string.Empty : ConstHelper.ClassSpace + pageMap + ConstHelper.StyleEnd), HttpUtility.HtmlEncode(model.Sizes));
                                    break;
                                case ConstHelper.StockFilter:
                                    partPrice += string.Format(ConstHelper.PriceStock, (string.IsNullOrEmpty(pageMap) ? string.Empty : ConstHelper.ClassSpace + pageMap + ConstHelper.StyleEnd), model.Stock);
                                    break;
                                case ConstHelper.PricesFilter:
                                    partPrice += string.Format(ConstHelper.Prices, (string.IsNullOrEmpty(pageMap) ? string.Empty : ConstHelper.ClassSpace + pageMap + ConstHelper.StyleEnd),
                                        (string.IsNullOrEmpty(prices) ? string.Empty : ConstHelper.ClassSpace + prices + ConstHelper.StyleEnd), model.Prices.ToString(ConstHelper.PricesField, priceFormat));
                                    break;
                                case ConstHelper.WebPricesFilter:
                                    partPrice += string.Format(ConstHelper.WebPrices, (string.IsNullOrEmpty(pageMap) ? string.Empty : ConstHelper.ClassSpace + pageMap + ConstHelper.StyleEnd),
                                        (string.IsNullOrEmpty(webPrices) ? string.Empty : ConstHelper.ClassSpace + webPrices + ConstHelper.StyleEnd), model.WebPrices.ToString(ConstHelper.PricesField, priceFormat));
                                    break;
                                case ConstHelper.MemberPricesFilter:
                                    partPrice += string.Format(ConstHelper.MemberPrices, (string.IsNullOrEmpty(pageMap) ? string.Empty : ConstHelper.ClassSpace + pageMap + ConstHelper.StyleEnd),
                                        (string.IsNullOrEmpty(memberPrices) ? string.Empty : ConstHelper.ClassSpace + memberPrices + ConstHelper.StyleEnd), model.MemberPrices.ToString(ConstHelper.PricesField, priceFormat));
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    // Each product is opened with UlClassItem, with a class attribute only when
                    // itemClass is set, and is closed by UlItemEnd after its fields.
                    node.Append(string.Format(ConstHelper.UlClassItem, (string.IsNullOrEmpty(itemClass) ? string.Empty : ConstHelper.ClassSpace + itemClass + ConstHelper.StyleEnd)));
                    // fields is walked one character at a time, and each lowercased character is
                    // compared with the case labels. A character that matches none adds nothing,
                    // and a repeated character writes its part again.
                    for (int ii = 0; ii < fields.Length; ii++) {
                        switch (fields[ii].ToString().ToLower()) {
                            case ConstHelper.UnityArticle:// title
                                node.Append(partTitleLink);
                                break;
                            case ConstHelper.Img:// image
                                node.Append(partLinkHref);
                                break;
                            case ConstHelper.PricesField:
                            case ConstHelper.AttributeField: // prices or attribute
                                node.Append(partPrice);
                                break;
                            default:
                                break;
                        }
                    }
                    node.Append(string.Format(ConstHelper.UlItemEnd));
                }
            } catch (Exception exception) {
                // Any failure in the node is logged at ERROR level through a new LogManager, and
                // the partial markup in node is dropped.
                string tmpStr = string.Format(ConstHelper.UnityModProductShufflingNodeError, exception.Message);
                ILog logManager = new LogManager();
                logManager.Append(tmpStr, LogLevel.ERROR); //ERROR

                return isEdit ? ConstHelper.UnityModProductShufflingErrorTip : string.Empty;
            }

            return node.ToString();
        }
        #endregion

        #region 数据表 解析DataTv节点
        /// <summary>
        /// 解析DataTv节点
        /// </summary>
        /// <param name="isEdit"></param>
        /// <param name="isSetting"></param>
        /// <param name="pageName"></param>
        /// <param name="pagePath"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="name"></param>
        /// <param name="title"></param>
        /// <param name="skin"></param>
        /// <param name="attrDic"></param>
        /// <param name="parmDic"></param>
        /// <returns></returns>
        public string DrawModDataTv(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic) {
            // node holds the slides. setNode holds the numbered navigation entries, which are
            // copied into node only outside edit mode and only when autoItem is on.
            StringBuilder node = new StringBuilder(), setNode = new StringBuilder();

            try {
                // Unlike the product list, a missing type here writes the not-found notice in both
                // edit and view mode.
                if (attrDic.Count == 0 || !attrDic.ContainsKey(ShuffTypeAttr)) {
                    node.Append(string.Format(HashTableNodeNotFound, GetNodeName("data_tv_search_label")));
                    return node.ToString();
                }

                // song reaches the output only in edit mode, as an extra image attribute written
                // when wh set neither a width nor a height.
                string song = GetValueOrEmpty(attrDic, "song"),
                    type = GetValueOrEmpty(attrDic, ShuffTypeAttr),
                    items = GetValueOrEmpty(attrDic, ShuffItemsAttr),
                    linkUrl = GetValueOrEmpty(attrDic, ShuffLinkUrlAttr),
                    wh = GetValueOrEmpty(attrDic, ShuffWhAttr),
                    imgEditor = GetValueOrEmpty(attrDic, ShuffImgEditorAttr);
                GetValueOrEmpty(attrDic, ShuffImgAttr);
                string autoItem = GetValueOrEmpty(attrDic, ConstHelper.AutoItem),
                    speed = GetValueOrEmpty(attrDic, ConstHelper.AutoItemSpeedAttr),
                    dateFormat = string.Empty,
                    dateHtml = string.Empty,
                    textHtml = GetValueOrEmpty(attrDic, ConstHelper.TextHtml),
                    smallTextHtml = GetValueOrEmpty(attrDic, ConstHelper.SmallTextHtml),
                    itemCss = GetValueOrEmpty(attrDic, ConstHelper.ItemCss),
                    currentCss = GetValueOrEmpty(attrDic, ConstHelper.CurrentCss);
                // Defaults: the image mode is off, the automatic navigation bar is on, and the
                // item and current CSS classes fall back to their default constants.
                imgEditor = ValueOrDefault(imgEditor, ConstHelper.FlagOff);
                autoItem = ValueOrDefault(autoItem, ConstHelper.FlagOn);
                itemCss = ValueOrDefault(itemCss, ConstHelper.ItemCssDefault);
                currentCss = ValueOrDefault(currentCss, ConstHelper.CurrentCssDefault);

                bool hasParaDS = false;
                int tmpInt32 = 0, autoplay = 0;
                string @default = ConstHelper.Default;
                int size = 0;
                // domId is a random string from GetRandomInt32String(6). It ties together the
                // container id, the image tags and the script for this node instance.
                string domId = StringHelper.GetRandomInt32String(6);
                // ApplyPagingSettings receives the speed attribute with AutoItemSpeed and the
                // bounds 500 and 3500, and sets autoplay by reference; autoplay is later passed to
                // the script.
                ApplyPagingSettings(ConstHelper.AutoItemSpeed, speed, dateFormat, dateHtml, textHtml, smallTextHtml, ref tmpInt32, ref autoplay, ref @default, ref size, ref hasParaDS, 500, 3500, ConstHelper.Default, 0);

                int w = 200, h = 100;
                string widthMarkup = string.Empty, heightMarkup = string.Empty;
                bool hasWidth = false, hasHeight = false;
                ParsePageArgs(wh, ref w, ref h, ref widthMarkup, ref heightMarkup, ref hasWidth, ref hasHeight, ConstHelper.Small, ConstHelper.Small);

                string tmpImgUrl = string.Empty;
                int pageType = 0;
                // Here the query is always built without a root, and the pageType reported by
                // BuildSqlQuery is kept: 0 loads articles and any other value loads products.
                SqlBase sql = BuildSqlQuery(type, null, pageName, null, ref pageType);
                if (sql == null || ConstHelper.NotFound == type || ConstHelper.NoOne == type) {
                    node.Append(isEdit ? string.Format(HashTableNodeNotFound, GetNodeName("product_shuffling_search_label")) : string.Empty);
                    return node.ToString();
                }

                int i = 0, j = 0, take = ParseIntOrDefault(items, 5);

                string s_link_url_start = string.Empty, s_link_url_end = string.Empty, s_link_url_target = string.Empty;
                string s_img_url_start = string.Empty, s_img_url_end = string.Empty, s_img_url_target = string.Empty;

                SplitPipeFields(isEdit, linkUrl, ref s_link_url_start, ref s_link_url_end, ref s_link_url_target);

                List<Article> list = new List<Article>();
                List<ArticleDetail> detailList = null;

                if (pageType == 0) {
                    LoadPagedData<Article, ArticleDetail>(sql, ref j, i, take, ref list, ref detailList);
                } else {
                    // Products are copied into Article objects with only Id, Title, Image and
                    // ImageUrl set, so the rendering loop handles both sources in the same way.
                    List<Product> lps = new List<Product>();
                    List<ProductDetail> lpss = new List<ProductDetail>();
                    LoadPagedData<Product, ProductDetail>(sql, ref j, i, take, ref lps, ref lpss);

                    Article am = null;
                    foreach (Product m in lps) {
                        am = new Article();
                        am.Id = m.Id;
                        am.Title = m.Title;
                        am.Image = m.Image;
                        am.ImageUrl = m.ImageUrl;
                        list.Add(am);
                    }
                }

                // 如果数量为0
                if (list.Count == 0) {
                    // An empty result writes the search label inside the AhrefEmpty template in
                    // edit mode and nothing otherwise.
                    node.Append(isEdit ? string.Format(ConstHelper.AhrefEmpty, GetNodeName("product_shuffling_search_label")) : string.Empty);
                    return node.ToString();
                }

                GlobalContext ctx = new GlobalContext();
                string partType = pageType == 0 ? ConstHelper.UnityArticle : ConstHelper.UnityProduct;

                string imgTitle = String.Empty, newPath = String.Empty;
                int j1 = 0;
                // Outside edit mode the container gets an id built from NPrefix and domId, the
                // same domId that is passed to the script; in edit mode no id is written.
                node.Append(string.Format(ConstHelper.DivId, (!isEdit ? ConstHelper.NPrefix + domId + ConstHelper.StyleEnd : string.Empty)));

                foreach (Article model in list) {
                    s_link_url_start = string.Empty;
                    s_link_url_end = string.Empty;
                    s_link_url_target = string.Empty;

                    s_img_url_start = string.Empty;
                    s_img_url_end = string.Empty;
                    s_img_url_target = string.Empty;

                    SplitPipeFields(isEdit, model.TitleUrl, ref s_link_url_start, ref s_link_url_end, ref s_link_url_target);
                    SplitPipeFields(isEdit, linkUrl, ref s_link_url_start, ref s_link_url_end, ref s_link_url_target);

                    string[] link = BuildHrefParts(s_link_url_start, s_link_url_end, string.Empty,
                        ConstHelper.LinkPrefix + partType + ConstHelper.LinkSeparator + model.Id.ToString());

                    SplitPipeFields(isEdit, model.ImageUrl, ref s_img_url_start, ref s_img_url_end, ref s_img_url_target);
                    SplitPipeFields(isEdit, linkUrl, ref s_img_url_start, ref s_img_url_end, ref s_img_url_target);

                    string[] imgLink = BuildHrefParts(s_img_url_start, s_img_url_end, string.Empty,
                        ConstHelper.LinkPrefix + partType + ConstHelper.LinkSeparator + model.Id.ToString());

                    // The first slide gets no extra class and every later slide gets ClassShItem.
                    node.Append(string.Format(ConstHelper.DivClassItem, (j1 == 0 ? string.Empty : ConstHelper.ClassShItem)));

                    // The image link wraps the slide when it has a non-empty opening part,
                    // otherwise the title link is used. The closing part below applies the same
                    // test, so the opening and closing fragments always come from the same pair.
                    if (imgLink == null || string.IsNullOrEmpty(imgLink[0])) {
                        node.Append(link[0]);
                    } else {
                        node.Append(imgLink[0]);
                    }

                    // The image path is URL-decoded before the disk check. A file that does not
                    // exist gives the EmptyArticle markup instead of an image tag.
                    tmpImgUrl = model.Image;
                    tmpImgUrl = HttpUtility.UrlDecode(tmpImgUrl);
                    if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(tmpImgUrl))) {
                        node.Append(string.Format(ConstHelper.EmptyArticle, new object[0]));
                    } else {
                        newPath = ctx.SysImgTempRelPath;
                        CompressImage(imgEditor, tmpImgUrl, w, h, isSetting, ref newPath);

                        // ImgTag receives the compressed image URL, domId, the width and height
                        // markup, imgTitle, the image link target, and the song attribute when
                        // that applies.
                        node.Append(string.Format(ConstHelper.ImgTag,
                            Any.Helper.IOHelper.GetUrlPath(newPath), domId, widthMarkup, heightMarkup, imgTitle, s_img_url_target,
                            (isEdit && !hasWidth && !hasHeight ? ConstHelper.SongAttrStart + song + ConstHelper.DoubleQuotationMarks : string.Empty)));
                    }

                    if (imgLink == null || string.IsNullOrEmpty(imgLink[0])) {
                        node.Append(link[1]);
                    } else {
                        node.Append(imgLink[1]);
                    }

                    node.Append(ConstHelper.DivDoubleEnd);

                    // Navigation entries are numbered from 1: the first uses currentCss and the
                    // rest use itemCss, each falling back to ClassItem when its class is empty.
                    // With three slides, setNode holds the entries 1, 2 and 3.
                    if (!isEdit) {
                        if (j1 == 0) {
                            setNode.Append(string.Format(ConstHelper.DivClassItem, (string.IsNullOrEmpty(currentCss) ? ConstHelper.ClassItem : ConstHelper.ClassSpace + currentCss + ConstHelper.StyleEnd)));
                        } else {
                            setNode.Append(string.Format(ConstHelper.DivClassItem, (string.IsNullOrEmpty(itemCss) ? ConstHelper.ClassItem : ConstHelper.ClassSpace + itemCss + ConstHelper.StyleEnd)));
                        }
                        setNode.Append((j1 + 1).ToString());
                        setNode.Append(ConstHelper.DivDoubleEnd);
                    }

                    // In edit mode the loop stops after the first slide, so editors see one static
                    // item with no navigation bar and no script.
                    if (isEdit) {
                        break;
                    }

                    j1++;
                }
                node.Append(ConstHelper.DivEnd);

                // The navigation bar is written only when autoItem equals FlagOn, and it receives
                // this method's width and height arguments.
                if (!isEdit && ConstHelper.FlagOn == autoItem) {
                    node.Append(string.Format(ConstHelper.DivNav, (!isEdit ? ConstHelper.NavPrefix + domId + ConstHelper.StyleEnd : string.Empty), width, height));
                    node.Append(setNode.ToString());
                    node.Append(ConstHelper.DivEnd);
                }

                // The scrolling script is filled from JavascriptTvScrolling with domId,
                // DataTvFuncName, the image size, autoplay and the CSS class names, and is then
                // wrapped by GetJavaScriptCode.
                if (!isEdit) {
                    node.Append(Any.Helper.StringHelper.GetJavaScriptCode(string.Format(ConstHelper.JavascriptTvScrolling,
                        domId, ConstHelper.DataTvFuncName, w, h, autoplay, autoItem, itemCss, currentCss)));
                }
            } catch (Exception exception) {
                // A failure is logged at ERROR level, and the partial slide and navigation markup
                // is discarded in favour of the tip or an empty string.
                string tmpStr = string.Format(ConstHelper.UnityModDataTvNodeError, exception.Message);
                ILog logManager = new LogManager();
                logManager.Append(tmpStr, LogLevel.ERROR);
                return isEdit ? ConstHelper.UnityModDataTvErrorTip : string.Empty;
            }
            return node.ToString();
        }
        #endregion
    }
}
