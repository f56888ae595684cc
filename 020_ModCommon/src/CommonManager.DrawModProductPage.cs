/*
 * Renders the public product list as HTML, with a page bar below it, for the display settings in
 * attrDic and the request values in parmDic. The settings are read and given defaults, and a query
 * is built from the module key, keyword and tag. The ORM then supplies a total count and one page
 * of Product rows. For each product the code builds a picture block, a title link and a price or
 * details block. pageLinkPath chooses which of these blocks are emitted and in what order. The
 * page bar is appended last, and any exception is logged and turned into an edit-mode notice or
 * empty output.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using Any;
using Any.Core;
using Any.Core.ORM;
using Any.Drawing;
using Any.Engine;
using Any.Helper;
using Any.IO;
using Any.Model;

#endregion

namespace Mod_Common {
    /// <summary>
    /// 管理类：负责重写管理类相应方法
    /// </summary>
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable {
        #region 前台-产品
        /// <summary>
        /// 绘造产品页面
        /// </summary>
        /// <param name="isEdit">是否编辑模式</param>
        /// <param name="isSetting">是否后台设置</param>
        /// <param name="pageName">页面名称</param>
        /// <param name="pagePath">页面路径</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        /// <param name="name">标识名</param>
        /// <param name="title">名称</param>
        /// <param name="skin">模版</param>
        /// <param name="attrDic">属性键值对</param>
        /// <param name="parmDic">参数键值对</param>
        /// <returns>绘造后页面内容</returns>
        /// <example>DrawModProductPage(false, false, string.Empty, string.Empty, string.Empty, string.Empty, "mod_product", "产品", string.Empty, dictionary, dictionaryParm);</example>
        public string DrawModProductPage(
            bool isEdit,
            bool isSetting,
            string pageName,
            string pagePath,
            string width,
            string height,
            string name,
            string title,
            string skin,
            Dictionary<string, string> attrDic,
            Dictionary<string, string> parmDic) {
            try {
                var result = new StringBuilder();
                // With no attributes there is nothing to configure, so the method stops at once:
                // in edit mode it returns a notice naming the node, and on the public page it
                // returns an empty string.
                if (attrDic.Count == 0) {
                    result.Append(isEdit ? string.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942901963))) : string.Empty);
                    return result.ToString();
                }
                // Each display setting is read from attrDic under a fixed key; the ones that come
                // back empty are replaced with table defaults in the next block.
                var moduleKey = GetValueOrEmpty(attrDic, StringTable.at(1942894632));
                var numberInPage = GetValueOrEmpty(attrDic, StringTable.at(1942894596));
                var titleLength = GetValueOrEmpty(attrDic, StringTable.at(1942889741));
                var picWidth = GetValueOrEmpty(attrDic, StringTable.at(1942889759));
                var pageLinkPath = GetValueOrEmpty(attrDic, StringTable.at(1942889835));
                var priceFormat = GetValueOrEmpty(attrDic, StringTable.at(1942889216));
                var pageLinkName = GetValueOrEmpty(attrDic, StringTable.at(1942894695));
                var showStyle = GetValueOrEmpty(attrDic, StringTable.at(1942880461));
                var linkStyle = GetValueOrEmpty(attrDic, StringTable.at(1942880293));
                var fontSelectedStyle = GetValueOrEmpty(attrDic, StringTable.at(1942894660));
                var imageStyle = GetValueOrEmpty(attrDic, StringTable.at(1942886764));
                var messageStyle = GetValueOrEmpty(attrDic, StringTable.at(1942889234));
                var webPriceStyle = GetValueOrEmpty(attrDic, StringTable.at(1942889340));
                var memberPriceStyle = GetValueOrEmpty(attrDic, StringTable.at(1942889289));
                var logoStyle = GetValueOrEmpty(attrDic, StringTable.at(1942889799));
                var linkAttribute = GetValueOrEmpty(attrDic, StringTable.at(1942889810));
                var currentPageStyle = GetValueOrEmpty(attrDic, StringTable.at(1942891007));
                var picSize = GetValueOrEmpty(attrDic, StringTable.at(1942887729));
                var picMode = GetValueOrEmpty(attrDic, StringTable.at(1942887681));

                // Only these settings receive defaults; titleLength, picWidth, pageLinkName,
                // webPriceStyle, memberPriceStyle and picSize stay empty when missing.
                // linkAttribute and currentPageStyle share the same default value.
                pageLinkPath = ValueOrDefault(pageLinkPath, StringTable.at(1942901969));
                picMode = ValueOrDefault(picMode, StringTable.at(1942885063));
                showStyle = ValueOrDefault(showStyle, StringTable.at(1942901802));
                linkStyle = ValueOrDefault(linkStyle, StringTable.at(1942901770));
                fontSelectedStyle = ValueOrDefault(fontSelectedStyle, StringTable.at(1942901864));
                imageStyle = ValueOrDefault(imageStyle, StringTable.at(1942901873));
                messageStyle = ValueOrDefault(messageStyle, StringTable.at(1942889297));
                logoStyle = ValueOrDefault(logoStyle, StringTable.at(1942890819));
                linkAttribute = ValueOrDefault(linkAttribute, StringTable.at(1942890664));
                currentPageStyle = ValueOrDefault(currentPageStyle, StringTable.at(1942890664));
                priceFormat = ValueOrDefault(priceFormat, StringTable.at(1942889136));

                // The module key is pipe-separated, and only its first field is normalized here;
                // the whole key is still passed to BuildSqlQuery.
                var path = moduleKey.Split('|');
                path[0] = NormalizeKey(path[0], true);
                var parasKeywordName = GetValueOrEmpty(parmDic, StringTable.at(1942886174));
                var formatURL = string.Empty;
                // formatURL gathers the raw keyword, and later the tag, before they are
                // normalized, so every page link in the bar carries the same filter as the current
                // request.
                if (!string.IsNullOrEmpty(parasKeywordName)) {
                    formatURL += string.Format(StringTable.at(1942890678) + parasKeywordName);
                }
                parasKeywordName = NormalizeKey(parasKeywordName, true);
                // The keyword from the request is used only when the module key's first field is
                // empty or equals one fixed table value; otherwise the module key's own first
                // field takes over as the keyword.
                parasKeywordName = string.IsNullOrEmpty(path[0]) || StringTable.at(1942886150) == path[0] ? parasKeywordName : path[0];
                var sqlType = 0;
                var parasTag = GetValueOrEmpty(parmDic, StringTable.at(1942890632));
                if (!string.IsNullOrEmpty(parasTag)) {
                    formatURL += string.Format(StringTable.at(1942890624) + parasTag);
                }
                // The tag is normalized and then URL-decoded before it reaches the query builder,
                // so an encoded tag in the address matches stored tags.
                parasTag = NormalizeKey(parasTag, false);
                parasTag = UrlHelper.GetUrlDecode(parasTag);
                var sqlBase = BuildSqlQuery(moduleKey, parasKeywordName, pageName, parasTag, ref sqlType);
                // A null Wheres means no query could be built, and the method stops with the same
                // edit-only notice pattern used for empty attributes.
                if (sqlBase.Wheres == null) {
                    result.Append(isEdit ? string.Format(StringTable.at(1942890210), GetNodeName(StringTable.at(1942890315))) : string.Empty);
                    return result.ToString();
                }
                var parasPage = GetValueOrEmpty(parmDic, StringTable.at(1942890650));
                parasPage = NormalizeKey(parasPage, true);
                // int.Parse throws if the normalized page value is not numeric, and the catch
                // block below handles it. A page value of 0 is treated as page 1.
                var intPasPage = int.Parse(parasPage);
                intPasPage = 0 == intPasPage ? 1 : intPasPage;

                var intNumberPage = 0;
                // TryParse leaves 0 when the setting is missing or not a number, and 0 falls back
                // to 20 items per page.
                int.TryParse(numberInPage, out intNumberPage);
                intNumberPage = 0 == intNumberPage ? 20 : intNumberPage;
                var intPictureFixture = 0;
                int.TryParse(picWidth, out intPictureFixture);
                intPictureFixture = 0 == intPictureFixture ? 0 : intPictureFixture;
                var intMessageFixture = 0;
                int.TryParse(titleLength, out intMessageFixture);
                intMessageFixture = 0 == intMessageFixture ? 0 : intMessageFixture;
                var pageCount = 0;
                // The picture box starts at 200 by 100 and is handed by ref to ParsePageArgs. That
                // call may replace these numbers and also fill the width and height markup and
                // flags from picSize.
                var intPictureWidthFixture = 200;
                var intPictureHeightFixture = 100;
                var intPictureMode = 0;
                var hasPicWidth = false;
                var hasPicHeight = false;
                int.TryParse(picMode, out intPictureMode);
                var picWidthMarkup = string.Empty;
                var picHeightMarkup = string.Empty;
                ParsePageArgs(picSize, ref intPictureWidthFixture, ref intPictureHeightFixture, ref picWidthMarkup, ref picHeightMarkup, ref hasPicWidth, ref hasPicHeight, StringTable.at(1942890642), StringTable.at(1942884138));

                var imagePath = string.Empty;
                string[] selfPageNameAs = null;
                var selfIn = string.Empty;
                var selfOut = string.Empty;
                var selfSpecial = string.Empty;
                string[] selfSpecialAs = null;
                var pnIn = string.Empty;
                var pnOut = string.Empty;
                var pnSpecial = string.Empty;
                SplitPipeFields(isEdit, pageLinkName, ref selfIn, ref selfOut, ref selfSpecial);

                //数据库访问层
                IORM dal = new ORMManager();
                // sPagePagination is reused twice below: first as scratch for page-link text, then
                // for each product's title HTML.
                var sPagePagination = string.Empty;
                string[] sPagePaginationAs;
                List<Product> productList = null;
                //分页每页面
                intPasPage--;
                // intPasPage was decremented just above, so page 1 is passed to FindPagingBys as
                // 0; it is restored right after. The count and the page query share the same
                // Wheres. For example, 45 matching rows at 20 per page gives Ceiling(2.25) = 3
                // pages.
                var totalRecords = dal.FindCountBys<Product>(DBSource.Default, sqlBase.Wheres);
                pageCount = (int)Math.Ceiling(totalRecords / (double)intNumberPage);
                productList = dal.FindPagingBys<Product>(DBSource.Default, sqlBase.Wheres, sqlBase.Orders, intNumberPage, intPasPage, totalRecords);
                intPasPage++;
                //分页条
                var sPagination = string.Empty;
                // The page bar has three cases. With no pages it stays empty. With 8 or fewer
                // pages every page is listed. With more pages a sliding window is shown, with
                // extra entries at the ends.
                if (0 == pageCount) {
                    sPagination = string.Empty;
                }
                else if (pageCount <= 8) {
                    // Every page from 1 to pageCount is rendered. The current page is styled with
                    // currentPageStyle and has no link; every other page links back to pageName
                    // with its number and formatURL.
                    for (var i = 1; i <= pageCount; i++) {
                        //不生成链接
                        if (i == intPasPage) {
                            sPagination += StringTable.at(1942890740) + currentPageStyle + StringTable.at(1942890688) + i + StringTable.at(1942890531);
                            continue;
                        }
                        sPagePaginationAs = BuildHrefParts(pageName, string.Empty, string.Empty, StringTable.at(1942890511) + i + formatURL);
                        sPagination += sPagePaginationAs[0] + StringTable.at(1942890740) + linkAttribute + StringTable.at(1942887223) + i + StringTable.at(1942890531) + sPagePaginationAs[1];
                    }
                }
                else  //分页条
                  {
                    // The window holds up to 5 entries at or before the current page (intFNul) and
                    // 4 after it (intOut). Near the end, the unused slots after the page move to
                    // the front. For example, with 20 pages on page 18, only 2 pages follow, so
                    // intOut becomes 2 and intFNul becomes 7, and pages 12 to 20 are shown.
                    var intFNul = 5;
                    var intOut = 4;
                    if (pageCount - intPasPage < 4) {
                        intOut = pageCount - intPasPage;
                        intFNul += (4 - intOut);
                    }
                    // Pages are prepended while counting down from the current page, so the bar
                    // stays in ascending order. Once the budget is used up, the remaining
                    // iterations add nothing.
                    for (var k = intPasPage; k > 0; k--) {
                        if (intFNul > 0) {
                            if (k == intPasPage) {
                                sPagination = StringTable.at(1942890740) + currentPageStyle + StringTable.at(1942890688) + k + StringTable.at(1942890531) + sPagination;
                            }
                            else {
                                sPagePaginationAs = BuildHrefParts(pageName, string.Empty, string.Empty, StringTable.at(1942890511) + k + formatURL);
                                sPagination = sPagePaginationAs[0] + StringTable.at(1942890740) + linkAttribute + StringTable.at(1942890497) + k + StringTable.at(1942890531) + sPagePaginationAs[1] + sPagination;
                            }
                            intFNul--;
                        }
                    }
                    // Slots left over before the page are moved after it. On page 2 of 20, only
                    // pages 2 and 1 fit before it, so intOut becomes 3 + 4 = 7 and pages 3 to 9
                    // follow.
                    intOut = intFNul + intOut;
                    for (var w = intPasPage + 1; w <= pageCount; w++) {
                        if (intOut > 0) {
                            sPagePaginationAs = BuildHrefParts(pageName, string.Empty, string.Empty, StringTable.at(1942890511) + w + formatURL);
                            sPagination += sPagePaginationAs[0] + StringTable.at(1942890740) + linkAttribute + StringTable.at(1942887223) + w + StringTable.at(1942890531) + sPagePaginationAs[1];
                            intOut--;
                        }
                    }
                    // An extra leading entry appears only when the back budget is used up and the
                    // current page is past 5. On page 6 it is plain text with no link; on later
                    // pages it is a link built from a fixed target plus formatURL.
                    if (intFNul == 0 && intPasPage > 5) {
                        sPagePaginationAs = BuildHrefParts(pageName, string.Empty, string.Empty, string.Concat(StringTable.at(1942890605), formatURL));
                        sPagination = (intPasPage == 6
                                         ? StringTable.at(1942890740) + linkAttribute + StringTable.at(1942890570)
                                         : sPagePaginationAs[0] + StringTable.at(1942890740) + linkAttribute + StringTable.at(1942890592) + sPagePaginationAs[1]) + sPagination;
                    }
                    // A link to the last page is appended only when the forward budget is used up
                    // and more than 4 pages follow the current page. An extra text piece is
                    // inserted unless exactly 5 pages follow. For example, page 10 of 20 shows
                    // pages 6 to 14, then the link to page 20 with that extra piece.
                    if (intOut == 0 && pageCount - intPasPage > 4) {
                        sPagePaginationAs = BuildHrefParts(pageName, string.Empty, string.Empty, StringTable.at(1942890511) + pageCount + formatURL);
                        sPagination += sPagePaginationAs[0] + StringTable.at(1942890740) + linkAttribute + StringTable.at(1942887223) + ((pageCount - intPasPage) == 5 ? string.Empty : StringTable.at(1942890244)) + pageCount + StringTable.at(1942890531) +
                                       sPagePaginationAs[1];
                    }
                }
                // The bar is wrapped in a container styled with logoStyle only when at least one
                // page exists.
                if (0 != pageCount)
                    sPagination = StringTable.at(1942890577) + logoStyle + StringTable.at(1942902716) + sPagination + StringTable.at(1942902706);
                var tempCount = 0;
                var globalCt = new GlobalContext();
                var myImgMgr = new ImageManager();
                //指定显示货币符号
                var numberformatinfo = new CultureInfo(StringTable.at(1942889091), false).NumberFormat;
                var pagingProduct = string.Empty;
                var pictureResult = string.Empty;
                var messagesResult = string.Empty;
                // Each product appends its own item block to result, in the order the paging query
                // returned them.
                foreach (var product in productList) {
                    // These per-item values are cleared at the top of each iteration so that
                    // nothing from the previous product leaks into this one.
                    pictureResult = string.Empty;
                    messagesResult = string.Empty;
                    pagingProduct = string.Empty;
                    selfIn = string.Empty;
                    selfOut = string.Empty;
                    selfSpecial = string.Empty;
                    pnIn = string.Empty;
                    pnOut = string.Empty;
                    pnSpecial = string.Empty;
                    // The title-link parts are filled first from the product's TitleUrl and then
                    // from pageLinkName, using the same three variables. The picture-link parts
                    // are filled the same way from ImageUrl. Each pair of parts then becomes link
                    // open and close pieces whose target carries the product Id.
                    SplitPipeFields(isEdit, product.TitleUrl, ref selfIn, ref selfOut, ref selfSpecial);
                    SplitPipeFields(isEdit, pageLinkName, ref selfIn, ref selfOut, ref selfSpecial);
                    selfPageNameAs = BuildHrefParts(selfIn, selfOut, string.Empty, StringTable.at(1942901847) + product.Id);
                    SplitPipeFields(isEdit, product.ImageUrl, ref pnIn, ref pnOut, ref pnSpecial);
                    SplitPipeFields(isEdit, pageLinkName, ref pnIn, ref pnOut, ref pnSpecial);
                    selfSpecialAs = BuildHrefParts(pnIn, pnOut, string.Empty, StringTable.at(1942901847) + product.Id);
                    // Opens the item, adding a style attribute only when showStyle is not empty.
                    result.Append(string.Format(StringTable.at(1942886781), (string.IsNullOrEmpty(showStyle) ? string.Empty : StringTable.at(1942886732) + showStyle + StringTable.at(1942884938))));
                    // With no title length set, the full title is used; otherwise it is cut to
                    // intMessageFixture characters by StringHelper.GetStringCut.
                    sPagePagination = 0 == intMessageFixture ? product.Title : StringHelper.GetStringCut(product.Title, intMessageFixture);
                    if (0 != intMessageFixture) {
                        // For a cut title, if the opening link part is empty, the full title is
                        // formatted together with the cut text. Otherwise the opening part is
                        // lowercased and a fixed token in it is replaced by a fragment carrying
                        // the full title, so the full text stays available when only part of it is
                        // shown.
                        if (selfPageNameAs != null && string.IsNullOrEmpty(selfPageNameAs[0])) {
                            sPagePagination = string.Format(StringTable.at(1942890119), product.Title, sPagePagination);
                        }
                        else {
                            sPagePagination = string.Format(StringTable.at(1942885111), selfPageNameAs[0].ToLower().Replace(StringTable.at(1942890228), string.Format(StringTable.at(1942890185), product.Title)), sPagePagination, selfPageNameAs[1]);
                        }
                    }
                    else {
                        sPagePagination = string.Format(StringTable.at(1942885111), selfPageNameAs[0], sPagePagination, selfPageNameAs[1]);
                    }
                    // Wraps the title HTML in its block, adding linkStyle only when it is not
                    // empty.
                    pagingProduct = string.Format(StringTable.at(1942889444), sPagePagination, (string.IsNullOrEmpty(linkStyle) ? string.Empty : StringTable.at(1942886732) + linkStyle + StringTable.at(1942884938)));
                    // Products with no Image leave pictureResult empty, so a picture slot in
                    // pageLinkPath emits nothing for them.
                    if (!string.IsNullOrEmpty(product.Image)) {
                        imagePath = product.Image;
                        //后台可能会url编码
                        imagePath = HttpUtility.UrlDecode(imagePath);
                        // The stored path is checked on disk after URL-decoding. If the file is
                        // missing, a placeholder block with imageStyle is rendered and no
                        // compression is attempted.
                        if (!File.Exists(IOHelper.GetAbsolutePath(imagePath))) {
                            pictureResult = string.Format(StringTable.at(1942889700), (string.IsNullOrEmpty(imageStyle) ? string.Empty : StringTable.at(1942886732) + imageStyle + StringTable.at(1942884938)));
                        }
                        else {
                            var sysImgTempRelPath = globalCt.SysImgTempRelPath;
                            //解决出现<a href=""".../Upload..."""> 跳转无指向
                            var sPnpagePaginationAs = selfSpecialAs == null || string.IsNullOrEmpty(selfSpecialAs[0]) ? selfPageNameAs : selfSpecialAs;

                            // CompressImage works from the size mode and the numeric box. It
                            // replaces sysImgTempRelPath by ref with the path of the image to
                            // show, and that path is turned into a URL below.
                            CompressImage(picMode, imagePath, intPictureWidthFixture, intPictureHeightFixture, isSetting, ref sysImgTempRelPath);

                            // picMode picks the image size mode: 7 or more uses the numeric width
                            // and height, lower values use the raw width and height text parsed
                            // from picSize.
                            if (7 <= intPictureMode) {
                                pictureResult = string.Format(StringTable.at(1942901673), IOHelper.GetUrlPath(sysImgTempRelPath), string.IsNullOrEmpty(imageStyle) ? string.Empty : StringTable.at(1942886732) + imageStyle + StringTable.at(1942884938), intPictureWidthFixture, intPictureHeightFixture, string.IsNullOrEmpty(pnSpecial) ? StringTable.at(1942881992) : StringTable.at(1942881882) + pnSpecial + StringTable.at(1942881711), sPnpagePaginationAs[0], sPnpagePaginationAs[1]);
                            }
                            else {
                                pictureResult = string.Format(StringTable.at(1942902553), IOHelper.GetUrlPath(sysImgTempRelPath), string.IsNullOrEmpty(imageStyle) ? string.Empty : StringTable.at(1942886732) + imageStyle + StringTable.at(1942884938), picWidthMarkup, picHeightMarkup, string.IsNullOrEmpty(pnSpecial) ? StringTable.at(1942881992) : StringTable.at(1942881882) + pnSpecial + StringTable.at(1942881711), sPnpagePaginationAs[0], sPnpagePaginationAs[1]);
                            }
                        }
                    }
                    // The group separator is set on the shared NumberFormatInfo before any price
                    // of this item is formatted, so every price below uses it.
                    numberformatinfo.CurrencyGroupSeparator = StringTable.at(1942881992);
                    // pageLinkPath controls which price information is built. If it contains the
                    // first marker, a single price line is produced. Otherwise, if it contains the
                    // second marker, the fields listed in priceFormat are produced. If it contains
                    // neither, messagesResult stays empty.
                    if (-1 != pageLinkPath.IndexOf(StringTable.at(1942886174))) {
                        messagesResult = string.Format(StringTable.at(1942889111), (string.IsNullOrEmpty(fontSelectedStyle) ? string.Empty : StringTable.at(1942886732) + fontSelectedStyle + StringTable.at(1942884938)), (string.IsNullOrEmpty(messageStyle) ? string.Empty : StringTable.at(1942886732) + messageStyle + StringTable.at(1942884938)), product.Prices.ToString(StringTable.at(1942886174), numberformatinfo));
                    }
                    else {
                        if (-1 != pageLinkPath.IndexOf(StringTable.at(1942889452))) {
                            messagesResult = string.Empty;
                            // priceFormat may separate its entries with ASCII or full-width
                            // commas. Each recognised entry appends one field (Brand, Sizes,
                            // Stock, Prices, WebPrices or MemberPrices) in the order listed. A
                            // repeated entry repeats its field, and an unrecognised entry adds
                            // nothing.
                            var priceFormateds = priceFormat.Replace('，', ',').Split(',');
                            foreach (var priceFormated in priceFormateds) {
                                if (priceFormated == StringTable.at(1942888998)) {
                                    messagesResult += string.Format(StringTable.at(1942889084), (string.IsNullOrEmpty(fontSelectedStyle) ? string.Empty : StringTable.at(1942886732) + fontSelectedStyle + StringTable.at(1942884938)), product.Brand);
                                }
                                else if (priceFormated == StringTable.at(1942889017)) {
                                    messagesResult += string.Format(StringTable.at(1942888835), (string.IsNullOrEmpty(fontSelectedStyle) ? string.Empty : StringTable.at(1942886732) + fontSelectedStyle + StringTable.at(1942884938)), product.Sizes);
                                }
                                else if (priceFormated == StringTable.at(1942888972)) {
                                    messagesResult += string.Format(StringTable.at(1942888738), (string.IsNullOrEmpty(fontSelectedStyle) ? string.Empty : StringTable.at(1942886732) + fontSelectedStyle + StringTable.at(1942884938)), product.Stock);
                                }
                                else if (priceFormated == StringTable.at(1942888967)) {
                                    messagesResult += string.Format(StringTable.at(1942888769), (string.IsNullOrEmpty(fontSelectedStyle) ? string.Empty : StringTable.at(1942886732) + fontSelectedStyle + StringTable.at(1942884938)), (string.IsNullOrEmpty(messageStyle) ? string.Empty : StringTable.at(1942886732) + messageStyle + StringTable.at(1942884938)), product.Prices.ToString(StringTable.at(1942886174), numberformatinfo));
                                }
                                else if (priceFormated == StringTable.at(1942888986)) {
                                    messagesResult += string.Format(StringTable.at(1942888693), (string.IsNullOrEmpty(fontSelectedStyle) ? string.Empty : StringTable.at(1942886732) + fontSelectedStyle + StringTable.at(1942884938)), (string.IsNullOrEmpty(webPriceStyle) ? string.Empty : StringTable.at(1942886732) + webPriceStyle + StringTable.at(1942884938)), product.WebPrices.ToString(StringTable.at(1942886174), numberformatinfo));
                                }
                                else if (priceFormated == StringTable.at(1942889071)) {
                                    messagesResult += string.Format(StringTable.at(1942888454), (string.IsNullOrEmpty(fontSelectedStyle) ? string.Empty : StringTable.at(1942886732) + fontSelectedStyle + StringTable.at(1942884938)), (string.IsNullOrEmpty(memberPriceStyle) ? string.Empty : StringTable.at(1942886732) + memberPriceStyle + StringTable.at(1942884938)), product.MemberPrices.ToString(StringTable.at(1942886174), numberformatinfo));
                                }
                            }
                        }
                    }
                    tempCount++;
                    var pass = -1;
                    var len = pageLinkPath.Length;
                    // pageLinkPath is read one character at a time, ignoring case. Each character
                    // that matches emits the picture, title or message block, so its character
                    // order decides the layout. Repeated characters repeat a block, and other
                    // characters are skipped.
                    while (++pass < len) {
                        var part = pageLinkPath[pass].ToString().ToLower();
                        if (part == StringTable.at(1942890322)) {
                            result.Append(pictureResult);
                        }
                        else if (part == StringTable.at(1942889420)) {
                            result.Append(pagingProduct);
                        }
                        else if (part == StringTable.at(1942886174) || part == StringTable.at(1942889452)) {
                            result.Append(messagesResult);
                        }
                    }
                    // Appends the fixed trailer that ends each product item.
                    result.Append(string.Format(StringTable.at(1942886932)));
                }

                // The page bar is placed once, after all items. It is empty when no rows matched.
                result.Append(sPagination);

                return result.ToString();
            }
            catch (Exception ex) {
                // Any failure, including a non-numeric page value, is written to the log at Error
                // level. Edit mode then receives a fixed notice and the public page receives an
                // empty string, so one broken setting does not break the whole page.
                var message = string.Format(StringTable.at(1942901706), ex.Message);
                ILog log = new LogManager();
                log.Append(message, LogLevel.Error);
                return isEdit ? StringTable.at(1942901543) : string.Empty;
            }
        }
        #endregion
    }
}
