/*
 * Builds the output for two page modules of CommonManager: a product detail view and a feedback
 * form. DrawModProductShow reads its settings from attrDic, filling gaps through ValueOrDefault.
 * It then picks one product by configured id, request id, request catalog or the page's catalogs,
 * loads that product's detail rows through one IORM, and appends title, images with generated
 * thumbnails, price fields, content and optional links to neighbouring products in the same
 * catalog. DrawModFeedback appends one of two form layouts whose fields all share a short random
 * key. Both methods catch any exception, log its message at Fatal level, and return a notice in
 * edit mode or an empty string otherwise.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Globalization;
using Any;
using Any.Engine;
using Any.Core;
using Any.Core.ORM;
using Any.Model;
using Any.Helper;
using Any.IO;

namespace Mod_Common
{
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable
    {
        #region 产品模块
        /// <summary>
        /// 产品展示模块
        /// </summary>
        /// <param name="isEdit">是否编辑模式</param>
        /// <param name="isSetting">是否配置模式</param>
        /// <param name="pageName">页面名称</param>
        /// <param name="pagePath">页面路径</param>
        /// <param name="width">模块宽度</param>
        /// <param name="height">模块高度</param>
        /// <param name="name">模块名称</param>
        /// <param name="title">模块标题</param>
        /// <param name="skin">模块皮肤</param>
        /// <param name="attrDic">模块配置</param>
        /// <param name="parmDic">请求参数</param>
        /// <returns></returns>
        public string DrawModProductShow(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            // The whole body sits in this try, so a failure from any ORM query, file check or
            // CompressImage call ends in the catch at the bottom instead of breaking the page.
            try
            {
                StringBuilder mess = new StringBuilder();
                // An empty attrDic stops the method before any database query. Edit mode gets a
                // formatted notice built with GetNodeName; normal mode gets an empty string.
                if (0 == attrDic.Count) { mess.Append(isEdit ? String.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942901532))) : String.Empty); return mess.ToString(); }

                //变量定义
                string vert = GetValueOrEmpty(attrDic, StringTable.at(1942889835));
                string idValue = GetValueOrEmpty(attrDic, StringTable.at(1942901610));
                string imgSize = GetValueOrEmpty(attrDic, StringTable.at(1942887729));
                string imgMode = GetValueOrEmpty(attrDic, StringTable.at(1942887681));
                string itemClass = GetValueOrEmpty(attrDic, StringTable.at(1942880293));
                string imageTitle = GetValueOrEmpty(attrDic, StringTable.at(1942886764));
                string lineStyle = GetValueOrEmpty(attrDic, StringTable.at(1942902468));
                string priceUnit = GetValueOrEmpty(attrDic, StringTable.at(1942889234));
                string contentClass = GetValueOrEmpty(attrDic, StringTable.at(1942902486));
                string showPrice = GetValueOrEmpty(attrDic, StringTable.at(1942901626));
                string subnav = GetValueOrEmpty(attrDic, StringTable.at(1942902305));
                string pointName = GetValueOrEmpty(attrDic, StringTable.at(1942902285));
                string showMore = GetValueOrEmpty(attrDic, StringTable.at(1942902293));

                //临时处理
                vert = ValueOrDefault(vert, StringTable.at(1942886150));
                // ValueOrDefault gives each empty setting its default and turns a setting equal to
                // its clear marker into an empty string, so a maintainer can blank a value on
                // purpose instead of getting the default.
                imgMode = ValueOrDefault(imgMode, StringTable.at(1942885063));
                itemClass = ValueOrDefault(itemClass, StringTable.at(1942901574));
                imageTitle = ValueOrDefault(imageTitle, StringTable.at(1942901412));
                lineStyle = ValueOrDefault(lineStyle, StringTable.at(1942901386));
                priceUnit = ValueOrDefault(priceUnit, StringTable.at(1942901481));
                contentClass = ValueOrDefault(contentClass, StringTable.at(1942901448));
                showPrice = ValueOrDefault(showPrice, StringTable.at(1942886158));
                subnav = ValueOrDefault(subnav, StringTable.at(1942886150));
                pointName = ValueOrDefault(pointName, StringTable.at(1942901288));
                showMore = ValueOrDefault(showMore, StringTable.at(1942901253));

                // These four are used only by the previous/next section. The three strings must
                // start empty because SplitPipeFields fills only fields that are still empty.
                string[] hrefParts = null;
                string urlValue = String.Empty;
                string captionValue = String.Empty;
                string attrValue = String.Empty;

                //接受参数
                string requestId = GetValueOrEmpty(parmDic, StringTable.at(1942890330));
                requestId = NormalizeKey(requestId, true);
                idValue = String.IsNullOrEmpty(idValue) || StringTable.at(1942886150) == idValue ? requestId : idValue;
                string catalogValue = GetValueOrEmpty(parmDic, StringTable.at(1942886174));
                catalogValue = NormalizeKey(catalogValue, true);

                // Both sizes start at 300 and are passed by ref, so ParsePageArgs can replace them
                // from imgSize along with the two attribute strings and the hasWidth and hasHeight
                // flags.
                int imgWidth = 300;
                int imgHeight = 300;
                int imgModeValue = 0;
                bool hasWidth = false;
                bool hasHeight = false;
                // An image mode that does not parse leaves imgModeValue at 0, which selects the branch that
                // uses the width and height attributes.
                int.TryParse(imgMode, out imgModeValue);
                string widthAttr = String.Empty;
                string heightAttr = String.Empty;
                ParsePageArgs(imgSize, ref imgWidth, ref imgHeight, ref widthAttr, ref heightAttr, ref hasWidth, ref hasHeight, StringTable.at(1942901345), StringTable.at(1942901345));
                string imgSourcePath = String.Empty;
                string imgThumbPath = String.Empty;
                // When an image title is set, it is wrapped between two fixed strings. Otherwise
                // imageTip stays empty, so no extra text goes into the image output.
                string imageTip = String.IsNullOrEmpty(imageTitle) ? String.Empty : StringTable.at(1942886732) + imageTitle + StringTable.at(1942884938);

                // This single ORM instance serves every query in the method: the product lookup,
                // the detail rows and the previous/next lookups.
                IORM orm = new ORMManager();
                List<Product> products = null;

                #region 栏目分类
                // Without a usable product id, the product is found through a catalog instead,
                // newest first by the same column that the explicit-id query filters on.
                if (String.IsNullOrEmpty(idValue) || StringTable.at(1942886150) == idValue)
                {
                    //各种条件查询
                    if (!String.IsNullOrEmpty(catalogValue) && StringTable.at(1942886150) != catalogValue)
                    {
                        // A catalog from the request takes priority over the page's own catalogs.
                        // The query passes 1 as its count argument and orders descending, so
                        // products[0] is the top row for that catalog.
                        products = orm.FindBys<Product>(DBSource.Main, 1, WhereList.Begin(Expression.WhereEqual(StringTable.at(1942902060), catalogValue)),
                            OrderList.Begin(Expression.OrderDesc(StringTable.at(1942888284))));
                    }
                    else
                    {
                        // FindCatalogIds must return at least two entries, because vals[1] is read
                        // whenever the first lookup finds nothing. A 0 entry is skipped. Example:
                        // {0, 8} skips the first query, leaves products null, and then queries
                        // catalog 8.
                        int[] vals = FindCatalogIds(pageName);
                        if (0 != vals[0]) products = orm.FindBys<Product>(DBSource.Main, 1, WhereList.Begin(Expression.WhereEqual(StringTable.at(1942902060), vals[0])),
                            OrderList.Begin(Expression.OrderDesc(StringTable.at(1942888284))));
                        if (null == products || 0 == products.Count)
                        {
                            if (0 != vals[1]) products = orm.FindBys<Product>(DBSource.Main, 1, WhereList.Begin(Expression.WhereEqual(StringTable.at(1942902060), vals[1])),
                            OrderList.Begin(Expression.OrderDesc(StringTable.at(1942888284))));
                        }
                    }
                    idValue = (null != products && 0 != products.Count) ? products[0].Id.ToString() : idValue;
                }
                else
                {
                    // With an explicit id, the query filters by equality on that column and passes
                    // no count argument. Only products[0] is used later.
                    products = orm.FindBys<Product>(DBSource.Main, WhereList.Begin(Expression.WhereEqual(StringTable.at(1942888284), idValue)),
                               OrderList.Begin(Expression.OrderAsc(StringTable.at(1942888284))));
                }

                // Whatever path was taken, no product means no module body. Edit mode gets a
                // notice naming the node; normal mode gets an empty string.
                if (null == products || 0 == products.Count)
                {
                    mess.Append(isEdit ? String.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942890315))) : String.Empty);
                    return mess.ToString();
                }
                #endregion

                List<ProductDetail> details = orm.FindBys<ProductDetail>(DBSource.Main, WhereList.Begin(Expression.WhereEqual(StringTable.at(1942901371), idValue)),
                            OrderList.Begin(Expression.OrderAsc(StringTable.at(1942888284))));
                // Unlike the no-product case, missing details return the GetNodeName text in both
                // edit and normal mode.
                if (0 == products.Count || 0 == details.Count)
                {
                    mess.Append(GetNodeName(StringTable.at(1942902030)));
                    return mess.ToString();
                }

                //主体内容
                GlobalContext gc = new GlobalContext();
                Product data = products[0];
                // Split keeps empty entries between commas, and the loops below skip them. The
                // index still counts them, so "a.jpg,,b.jpg" gives the numbers 2 and 4 to its two
                // images.
                string[] extraImages = String.IsNullOrEmpty(data.Images) ? null : data.Images.Split(',');

                mess.Append(StringTable.at(1942893909));
                mess.Append(String.Format(StringTable.at(1942901323), itemClass));
                mess.Append(data.Title);
                mess.Append(StringTable.at(1942881720));
                // Image gallery, thumbnail strip and price block are produced only when vert
                // equals this value. Otherwise the output holds only the title, the content and
                // the optional previous/next links.
                if (StringTable.at(1942886150) == vert)
                {
                    mess.Append(StringTable.at(1942901323));
                    // The outer width is the image width plus 5. Example: the default 300 gives
                    // 305.
                    mess.Append(String.Format(StringTable.at(1942901179), imgWidth + 5));
                    mess.Append(StringTable.at(1942901141));
                    mess.Append(String.Format(StringTable.at(1942901247), imgWidth, imgHeight));

                    // Each image path is URL-decoded and checked on disk through its absolute
                    // path. A missing file produces the placeholder formatted with imageTip. An
                    // existing file is first compressed into a thumbnail.
                    if (!String.IsNullOrEmpty(data.Image))
                    {
                        imgSourcePath = data.Image;
                        imgSourcePath = System.Web.HttpUtility.UrlDecode(imgSourcePath);
                        if (!File.Exists(IOHelper.GetAbsolutePath(imgSourcePath)))
                        {
                            mess.Append(String.Format(StringTable.at(1942889700), imageTip));
                        }
                        else
                        {
                            // imgThumbPath is reset to the temp folder before every CompressImage
                            // call, because the call receives it by ref and the URL that follows
                            // is built from whatever it leaves there.
                            imgThumbPath = gc.SysImgTempRelPath;
                            CompressImage(imgMode, imgSourcePath, imgWidth, imgHeight, isSetting, ref imgThumbPath);
                            // From image mode 7 upward, the numeric width and height are written into
                            // the tag. Below that, the attribute strings from ParsePageArgs are
                            // written.
                            if (7 <= imgModeValue)
                            {
                                mess.Append(String.Format(StringTable.at(1942901005), IOHelper.GetUrlPath(imgThumbPath), imageTip, imgWidth, imgHeight, String.Empty));
                            }
                            else
                            {
                                mess.Append(String.Format(StringTable.at(1942900912), IOHelper.GetUrlPath(imgThumbPath), imageTip, widthAttr, heightAttr, String.Empty));
                            }
                        }
                    }

                    mess.Append(StringTable.at(1942900940));
                    mess.Append(StringTable.at(1942886932));
                    // extraImages is non-null exactly when data.Images is non-empty, so this check
                    // also keeps the loop from reading a null array.
                    if (!String.IsNullOrEmpty(data.Images))
                    {
                        for (int ix = 0; ix < extraImages.Length; ix++)
                        {
                            if (!String.IsNullOrEmpty(extraImages[ix]))
                            {
                                // The block number is ix + 2, so the first extra image is numbered
                                // 2.
                                mess.Append(StringTable.at(1942900949) + (ix + 2) + StringTable.at(1942900796));
                                mess.Append(String.Format(StringTable.at(1942901247), imgWidth, imgHeight));
                                imgSourcePath = extraImages[ix];
                                imgSourcePath = System.Web.HttpUtility.UrlDecode(imgSourcePath);
                                if (!File.Exists(IOHelper.GetAbsolutePath(imgSourcePath)))
                                {
                                    mess.Append(String.Format(StringTable.at(1942889700), imageTip));
                                }
                                else
                                {
                                    imgThumbPath = gc.SysImgTempRelPath;
                                    CompressImage(imgMode, imgSourcePath, imgWidth, imgHeight, isSetting, ref imgThumbPath);
                                    if (7 <= imgModeValue)
                                    {
                                        mess.Append(String.Format(StringTable.at(1942901005), IOHelper.GetUrlPath(imgThumbPath), imageTip, imgWidth, imgHeight, String.Empty));
                                    }
                                    else
                                    {
                                        mess.Append(String.Format(StringTable.at(1942900912), IOHelper.GetUrlPath(imgThumbPath), imageTip, widthAttr, heightAttr, String.Empty));
                                    }
                                }
                                mess.Append(StringTable.at(1942900940));
                                mess.Append(StringTable.at(1942886932));
                            }
                        }
                    }

                    // widthAttr and heightAttr are overwritten here for the thumbnail strip. From
                    // now on each is a fixed string, or empty when its dimension is 0, and no
                    // longer the value from ParsePageArgs.
                    widthAttr = 0 == imgWidth ? String.Empty : StringTable.at(1942900739);
                    heightAttr = 0 == imgHeight ? String.Empty : StringTable.at(1942900846);
                    mess.Append(StringTable.at(1942900858));
                    // The thumbnail strip appears only when there are extra images. It shows the
                    // main image first and then each non-empty extra image, numbered ix + 2 in the
                    // same way as the gallery, so a strip entry lines up with the gallery block of
                    // the same number.
                    if (!String.IsNullOrEmpty(data.Images))
                    {
                        mess.Append(StringTable.at(1942900822));
                        imgSourcePath = data.Image;
                        imgSourcePath = System.Web.HttpUtility.UrlDecode(imgSourcePath);
                        if (!File.Exists(IOHelper.GetAbsolutePath(imgSourcePath)))
                        {
                            mess.Append(String.Format(StringTable.at(1942889700), imageTip));
                        }
                        else
                        {
                            imgThumbPath = gc.SysImgTempRelPath;
                            // Thumbnails are always compressed to 50 by 50, whatever imgSize says.
                            // They are always written with the attribute-string format, whatever
                            // the image mode.
                            CompressImage(imgMode, imgSourcePath, 50, 50, isSetting, ref imgThumbPath);
                            mess.Append(String.Format(StringTable.at(1942900912), IOHelper.GetUrlPath(imgThumbPath), imageTip, widthAttr, heightAttr, String.Empty));
                        }
                        mess.Append(StringTable.at(1942886932));
                        for (int ix = 0; ix < extraImages.Length; ix++)
                        {
                            if (!String.IsNullOrEmpty(extraImages[ix]))
                            {
                                mess.Append(StringTable.at(1942904678) + (ix + 2) + StringTable.at(1942904654) + (ix + 2) + StringTable.at(1942904489));
                                imgSourcePath = extraImages[ix];
                                imgSourcePath = System.Web.HttpUtility.UrlDecode(imgSourcePath);
                                if (!File.Exists(IOHelper.GetAbsolutePath(imgSourcePath)))
                                {
                                    mess.Append(String.Format(StringTable.at(1942889700), imageTip));
                                }
                                else
                                {
                                    imgThumbPath = gc.SysImgTempRelPath;
                                    CompressImage(imgMode, imgSourcePath, 50, 50, isSetting, ref imgThumbPath);
                                    mess.Append(String.Format(StringTable.at(1942900912), IOHelper.GetUrlPath(imgThumbPath), imageTip, widthAttr, heightAttr, String.Empty));
                                }
                                mess.Append(StringTable.at(1942886932));
                            }
                        }
                    }
                    mess.Append(StringTable.at(1942886932));

                    #region 价格区域
                    mess.Append(StringTable.at(1942904330));
                    // When showPrice equals this value, a fixed string replaces the whole price
                    // block.
                    if (StringTable.at(1942886150) == showPrice)
                    {
                        mess.Append(StringTable.at(1942880887));
                    }
                    else
                    {
                        mess.Append(StringTable.at(1942904431));
                        // The false argument turns off user overrides for this culture, so the
                        // output depends only on the culture and the group separator set on the
                        // next line, not on the server's regional settings.
                        NumberFormatInfo nfi = new CultureInfo(StringTable.at(1942889091), false).NumberFormat;
                        nfi.CurrencyGroupSeparator = StringTable.at(1942881992);
                        // A price of 0 is shown as empty, and so are Number and Stock at 0 on the
                        // lines below. Sizes and Color are inserted as stored.
                        mess.Append(String.Format(StringTable.at(1942904399),
                            lineStyle, GetNodeName(StringTable.at(1942904308)), (0d != data.Prices ? data.Prices.ToString(StringTable.at(1942886174), nfi) : String.Empty), priceUnit));
                        mess.Append(String.Format(StringTable.at(1942904399),
                            lineStyle, GetNodeName(StringTable.at(1942904265)), (0d != data.WebPrices ? data.WebPrices.ToString(StringTable.at(1942886174), nfi) : String.Empty), priceUnit));
                        mess.Append(String.Format(StringTable.at(1942904281), lineStyle, GetNodeName(StringTable.at(1942904084)), data.Number == 0 ? String.Empty : data.Number.ToString()));
                        mess.Append(String.Format(StringTable.at(1942904281), lineStyle, GetNodeName(StringTable.at(1942904169)), data.Sizes));
                        mess.Append(String.Format(StringTable.at(1942904281), lineStyle, GetNodeName(StringTable.at(1942904189)), data.Stock == 0 ? String.Empty : data.Stock.ToString()));
                        mess.Append(String.Format(StringTable.at(1942904281), lineStyle, GetNodeName(StringTable.at(1942904177)), data.Color));
                        mess.Append(StringTable.at(1942886932));
                    }
                    mess.Append(StringTable.at(1942900940));
                    mess.Append(StringTable.at(1942881720));
                    #endregion
                }

                #region 内容区域
                // The content area is written for every vert value, inside a block that uses
                // contentClass.
                mess.Append(String.Format(StringTable.at(1942901323), contentClass));
                // Stored content is HTML-decoded before output, and only the first detail row is
                // used.
                string contentVal = HttpUtility.HtmlDecode(details[0].Content);
                // Only edit mode changes the content. Each of the three blocks runs when the
                // lowered content contains both of its two markers. It then applies three patterns
                // through TextManager.Test and FristClear with the same formatted notice. Outside
                // edit mode the decoded content passes through unchanged.
                if (isEdit && !String.IsNullOrEmpty(contentVal))
                {
                    //定义所有的脚本
                    if (contentVal.ToLower().IndexOf(StringTable.at(1942885352)) != -1 && contentVal.ToLower().IndexOf(StringTable.at(1942885374)) != -1)
                    {
                        TextManager tm = new TextManager();
                        contentVal = tm.Test(contentVal, StringTable.at(1942885325)).FristClear(String.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942885314)))).ToString();
                        contentVal = tm.Test(contentVal, StringTable.at(1942885331)).FristClear(String.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942885314)))).ToString();
                        contentVal = tm.Test(contentVal, StringTable.at(1942885152)).FristClear(String.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942885314)))).ToString();
                    }
                    //定义所有的样式
                    if (contentVal.ToLower().IndexOf(StringTable.at(1942885173)) != -1 && contentVal.ToLower().IndexOf(StringTable.at(1942885131)) != -1)
                    {
                        TextManager tm = new TextManager();
                        contentVal = tm.Test(contentVal, StringTable.at(1942885146)).FristClear(String.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942885314)))).ToString();
                        contentVal = tm.Test(contentVal, StringTable.at(1942885231)).FristClear(String.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942885314)))).ToString();
                        contentVal = tm.Test(contentVal, StringTable.at(1942885244)).FristClear(String.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942885314)))).ToString();
                    }
                    //定义所有的窗体
                    if (contentVal.ToLower().IndexOf(StringTable.at(1942885233)) != -1 && contentVal.ToLower().IndexOf(StringTable.at(1942885190)) != -1)
                    {
                        TextManager tm = new TextManager();
                        contentVal = tm.Test(contentVal, StringTable.at(1942885204)).FristClear(String.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942885314)))).ToString();
                        contentVal = tm.Test(contentVal, StringTable.at(1942885032)).FristClear(String.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942885314)))).ToString();
                        contentVal = tm.Test(contentVal, StringTable.at(1942885052)).FristClear(String.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942885314)))).ToString();
                    }
                }
                // The content passes through ResolveDomainUrl with false before it is appended,
                // whether or not the edit-mode replacements ran.
                mess.Append(ResolveDomainUrl(contentVal, false));
                #endregion
                mess.Append(StringTable.at(1942881720));
                mess.Append(StringTable.at(1942881666));

                #region 上一个下一个区域
                // Previous/next links appear only when subnav equals this value. They are limited
                // to the current product's catalog.
                if (StringTable.at(1942886158) == subnav)
                {
                    mess.Append(String.Format(StringTable.at(1942889444),
                            GetNodeName(StringTable.at(1942904133)),
                            String.IsNullOrEmpty(pointName) ? String.Empty : StringTable.at(1942886732) + pointName + StringTable.at(1942884938)));
                    //Left
                    List<Product> prevProducts = orm.FindBys<Product>(DBSource.Main, 1, WhereList.Begin(Expression.WhereEqual(StringTable.at(1942902060), data.CatalogId)).And(Expression.WhereKeyLt(data.Id)),
                                                                                      OrderList.Begin(Expression.OrderDesc(StringTable.at(1942888284))));
                    // The previous product is the first row with the same CatalogId and a key
                    // below data.Id, ordered descending. With a count of 1, this is the nearest
                    // lower one when the order column is the key.
                    if (0 != prevProducts.Count)
                    {
                        // A product's own TitleUrl is used only when it is non-empty and does not
                        // start with '|', since a leading '|' means an empty url part. Otherwise
                        // pageName is split instead. Example: "|Caption" falls back to pageName.
                        if (!String.IsNullOrEmpty(prevProducts[0].TitleUrl) && '|' != prevProducts[0].TitleUrl[0])
                        {
                            // The url, caption and attr refs are shared with the "next" link
                            // below. They are cleared before the "next" link is filled, because
                            // SplitPipeFields fills only empty fields.
                            SplitPipeFields(isEdit, prevProducts[0].TitleUrl, ref urlValue, ref captionValue, ref attrValue);
                        }
                        else
                        {
                            // In edit mode SplitPipeFields returns at once, so the url, caption
                            // and attribute values stay empty for BuildHrefParts.
                            SplitPipeFields(isEdit, pageName, ref urlValue, ref captionValue, ref attrValue);
                        }

                        // The last argument joins a fixed prefix with the neighbour's id. The two
                        // returned parts fill the last two slots of the link format, after the
                        // title and the optional showMore text.
                        hrefParts = BuildHrefParts(urlValue, captionValue, String.Empty, StringTable.at(1942901847) + prevProducts[0].Id);
                        mess.Append(String.Format(
                                StringTable.at(1942902099),
                                 prevProducts[0].Title,
                                 String.IsNullOrEmpty(showMore) ? String.Empty : StringTable.at(1942886732) + showMore + StringTable.at(1942884938),
                                 hrefParts[0], hrefParts[1]));
                    }

                    //Right
                    List<Product> nextProducts = orm.FindBys<Product>(DBSource.Main, 1, WhereList.Begin(Expression.WhereEqual(StringTable.at(1942902060), data.CatalogId)).And(Expression.WhereKeyGt(data.Id)),
                                                                                   OrderList.Begin(Expression.OrderAsc(StringTable.at(1942888284))));
                    // The next product mirrors the previous one: a key above data.Id, ordered
                    // ascending, with a count of 1.
                    if (0 != nextProducts.Count)
                    {
                        urlValue = captionValue = attrValue = String.Empty;
                        if (!String.IsNullOrEmpty(nextProducts[0].TitleUrl) && '|' != nextProducts[0].TitleUrl[0])
                        {
                            SplitPipeFields(isEdit, nextProducts[0].TitleUrl, ref urlValue, ref captionValue, ref attrValue);
                        }
                        else
                        {
                            SplitPipeFields(isEdit, pageName, ref urlValue, ref captionValue, ref attrValue);
                        }

                        hrefParts = BuildHrefParts(urlValue, captionValue, String.Empty, StringTable.at(1942901847) + nextProducts[0].Id);
                        mess.Append(String.Format(
                                StringTable.at(1942902099),
                                 nextProducts[0].Title,
                                 String.IsNullOrEmpty(showMore) ? String.Empty : StringTable.at(1942886732) + showMore + StringTable.at(1942884938),
                                 hrefParts[0], hrefParts[1]));
                    }
                }
                #endregion
                // The result is the concatenation of every section appended above, in the order
                // they were written.
                return mess.ToString();
            }
            catch (Exception ex)
            {
                //写入记录
                string error = String.Format(StringTable.at(1942904146), ex.Message);
                ILog logger = new LogManager();
                logger.Append(error, LogLevel.Fatal);

                // Only ex.Message is logged. Edit mode gets a fixed error text, while visitors get
                // an empty module so the rest of the page still renders.
                return isEdit ? StringTable.at(1942903951) : String.Empty;
            }
        }
        #endregion

        #region 反馈模块
        /// <summary>
        /// 反馈模块
        /// </summary>
        /// <param name="isEdit">是否编辑模式</param>
        /// <param name="isSetting">是否配置模式</param>
        /// <param name="pageName">页面名称</param>
        /// <param name="pagePath">页面路径</param>
        /// <param name="width">模块宽度</param>
        /// <param name="height">模块高度</param>
        /// <param name="name">模块名称</param>
        /// <param name="title">模块标题</param>
        /// <param name="skin">模块皮肤</param>
        /// <param name="attrDic">模块配置</param>
        /// <param name="parmDic">请求参数</param>
        /// <returns></returns>
        public string DrawModFeedback(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            // The same catch-log-return pattern as the product module wraps the whole form build.
            try
            {
                //变量定义
                StringBuilder mess = new StringBuilder();
                #region 参数集合
                string formType = GetValueOrEmpty(attrDic, StringTable.at(1942904036));
                string nameLabel = GetValueOrEmpty(attrDic, StringTable.at(1942904001));
                string contentLabel = GetValueOrEmpty(attrDic, StringTable.at(1942904016));
                string attachLabel = GetValueOrEmpty(attrDic, StringTable.at(1942903840));
                string contactLabel = GetValueOrEmpty(attrDic, StringTable.at(1942903820));
                string otherLabel = GetValueOrEmpty(attrDic, StringTable.at(1942903810));
                string verifyLabel = GetValueOrEmpty(attrDic, StringTable.at(1942903916));
                string submitValue = GetValueOrEmpty(attrDic, StringTable.at(1942903933));
                string rowClass = GetValueOrEmpty(attrDic, StringTable.at(1942894660));
                string labelClass = GetValueOrEmpty(attrDic, StringTable.at(1942894676));
                string inputClass = GetValueOrEmpty(attrDic, StringTable.at(1942890400));
                string noteValue = GetValueOrEmpty(attrDic, StringTable.at(1942903886));
                string inputAttr = GetValueOrEmpty(attrDic, StringTable.at(1942895754));
                string submitClass = GetValueOrEmpty(attrDic, StringTable.at(1942903902));
                // A new key is made on every call by taking the first three characters of the MD5
                // of a random string. Every field and the submit button below are formatted with
                // it, so one form's parts share the same key.
                string key = SecurityHelper.GetMD5(StringHelper.GetRandomInt32String(5)).Substring(0, 3);
                //临时处理
                formType = ValueOrDefault(formType, StringTable.at(1942886150));
                // Label defaults come from GetNodeName, while class and attribute defaults are
                // fixed strings. submitClass gets no default and stays empty when unset.
                nameLabel = ValueOrDefault(nameLabel, GetNodeName(StringTable.at(1942903742)));
                contentLabel = ValueOrDefault(contentLabel, GetNodeName(StringTable.at(1942903729)));
                attachLabel = ValueOrDefault(attachLabel, GetNodeName(StringTable.at(1942903685)));
                contactLabel = ValueOrDefault(contactLabel, GetNodeName(StringTable.at(1942903701)));
                verifyLabel = ValueOrDefault(verifyLabel, GetNodeName(StringTable.at(1942903791)));
                otherLabel = ValueOrDefault(otherLabel, GetNodeName(StringTable.at(1942903804)));
                submitValue = ValueOrDefault(submitValue, GetNodeName(StringTable.at(1942903794)));
                noteValue = ValueOrDefault(noteValue, StringTable.at(1942903751));
                inputAttr = ValueOrDefault(inputAttr, StringTable.at(1942903593));
                rowClass = ValueOrDefault(rowClass, StringTable.at(1942903564));
                labelClass = ValueOrDefault(labelClass, StringTable.at(1942903574));
                inputClass = ValueOrDefault(inputClass, StringTable.at(1942903668));
                #endregion

                // rowOpen, inputOpen and buttonOpen use the same format string with different
                // classes. buttonOpen reuses labelClass rather than a class of its own.
                string rowOpen = String.Format(StringTable.at(1942903643), rowClass);
                string labelOpen = String.Format(StringTable.at(1942903459), labelClass);
                string inputOpen = String.Format(StringTable.at(1942903643), inputClass);
                string buttonOpen = String.Format(StringTable.at(1942903643), labelClass);
                string divClose = StringTable.at(1942886932);

                #region 在线留言
                if (StringTable.at(1942886150) == formType)
                {
                    mess.Append(rowOpen).Append(labelOpen).Append(nameLabel).Append(StringTable.at(1942903425));
                    mess.Append(inputOpen);
                    // The name row holds two formatted parts, both keyed. The second one uses the
                    // same format as the name row of the other layout.
                    mess.Append(String.Format(StringTable.at(1942903447), key));
                    mess.Append(String.Format(StringTable.at(1942903513), key, inputAttr));
                    mess.Append(divClose).Append(divClose);

                    mess.Append(rowOpen).Append(labelOpen).Append(contentLabel).Append(StringTable.at(1942903319));
                    mess.Append(inputOpen);
                    mess.Append(String.Format(StringTable.at(1942903394), key, inputAttr));
                    mess.Append(divClose).Append(divClose);

                    mess.Append(rowOpen).Append(labelOpen).Append(contactLabel).Append(StringTable.at(1942903319));
                    mess.Append(inputOpen);
                    mess.Append(String.Format(StringTable.at(1942903225), key, inputAttr));
                    mess.Append(divClose).Append(divClose);

                    mess.Append(rowOpen).Append(labelOpen).Append(otherLabel).Append(StringTable.at(1942903425));
                    mess.Append(inputOpen);
                    mess.Append(String.Format(StringTable.at(1942903286), key, inputAttr));
                    mess.Append(divClose).Append(divClose);

                    GlobalContext gc = new GlobalContext();
                    // The verify row is added only when the site setting IsOpenVerify is 2 or 3.
                    // Any other value leaves it out.
                    if (2 == gc.SysSetting.IsOpenVerify || 3 == gc.SysSetting.IsOpenVerify)
                    {
                        mess.Append(rowOpen).Append(labelOpen).Append(verifyLabel).Append(StringTable.at(1942903319));
                        mess.Append(inputOpen);
                        mess.Append(String.Format(StringTable.at(1942903044), key, inputAttr));
                        mess.Append(StringTable.at(1942902967));
                        mess.Append(divClose).Append(divClose);
                    }

                    mess.Append(rowOpen);
                    // The note row takes noteValue and the key, and has no label block, unlike the
                    // rows above.
                    mess.Append(String.Format(StringTable.at(1942902879), noteValue, key));
                    mess.Append(StringTable.at(1942903319));
                    mess.Append(divClose);

                    mess.Append(rowOpen).Append(buttonOpen);
                    // The submit format receives submitClass, the button text and the key. The
                    // same format is used by both layouts.
                    mess.Append(String.Format(StringTable.at(1942898568), submitClass, submitValue, key));
                    mess.Append(StringTable.at(1942903319));
                    mess.Append(divClose);
                }
                #endregion
                #region 在线投递
                else if (StringTable.at(1942886158) == formType)
                {
                    mess.Append(rowOpen).Append(labelOpen).Append(nameLabel).Append(StringTable.at(1942903425));
                    mess.Append(inputOpen);
                    mess.Append(String.Format(StringTable.at(1942898481), key));
                    mess.Append(String.Format(StringTable.at(1942903513), key, inputAttr));
                    mess.Append(divClose).Append(divClose);

                    mess.Append(rowOpen).Append(labelOpen).Append(attachLabel).Append(StringTable.at(1942903425));
                    mess.Append(inputOpen);
                    // The attachment field exists only in this layout and is keyed like the
                    // others.
                    mess.Append(String.Format(StringTable.at(1942898555), key, inputAttr));
                    mess.Append(divClose).Append(divClose);

                    mess.Append(rowOpen).Append(labelOpen).Append(contentLabel).Append(StringTable.at(1942903319));
                    mess.Append(inputOpen);
                    mess.Append(String.Format(StringTable.at(1942903394), key, inputAttr));
                    mess.Append(divClose).Append(divClose);

                    mess.Append(rowOpen).Append(buttonOpen);
                    mess.Append(String.Format(StringTable.at(1942898568), submitClass, submitValue, key));
                    mess.Append(StringTable.at(1942903319));
                    mess.Append(divClose);
                }
                #endregion

                // When formType matches neither layout, nothing was appended and this returns an
                // empty string.
                return mess.ToString();
            }
            catch (Exception ex)
            {
                //写入记录
                string error = String.Format(StringTable.at(1942898319), ex.Message);
                ILog logger = new LogManager();
                logger.Append(error, LogLevel.Fatal);

                // As in the product module, visitors get an empty string on failure and edit mode
                // gets a fixed message.
                return isEdit ? StringTable.at(1942898409) : String.Empty;
            }
        }
        #endregion

        #region 细节方法
        //默认显示值
        private string ValueOrDefault(string str, string instead)
        {
            // The default is applied first, so the clear-marker test below also runs on the
            // default. The test lowers the value, so it ignores case. Example: an empty value with
            // default "x" returns "x".
            str = String.IsNullOrEmpty(str) ? instead : str;
            if (!String.IsNullOrEmpty(str) && StringTable.at(1942898379) == str.ToLower())
            {
                str = String.Empty;
            }
            return str;
        }
        //检测参数
        private int ParseIntOrDefault(string str, int instead)
        {
            // A failed parse and a parsed 0 both return the default. Example: "0" and "abc" give
            // instead, while "-3" gives -3.
            int val = 0;
            int.TryParse(str, out val);
            val = (0 == val) ? instead : val;
            return val;
        }
        //网址分段
        private void SplitPipeFields(bool isEdit, string text, ref string urlValue, ref string captionValue, ref string attrValue)
        {
            // In edit mode, or with empty text, the ref values are left exactly as the caller
            // passed them.
            if (isEdit || String.IsNullOrEmpty(text)) { return; }
            // Two fixed substrings are removed before splitting, so they never reach any of the
            // three fields.
            text = text.Replace(StringTable.at(1942898392), String.Empty).Replace(StringTable.at(1942887389), String.Empty);
            // Fields are taken by position after splitting on '|'. Example: "u|c" gives url "u"
            // and caption "c" and leaves attr empty. A field that already holds a value keeps it.
            string[] textCache = text.Split('|');

            if (String.IsNullOrEmpty(urlValue))
            { urlValue = (0 < textCache.Length && !String.IsNullOrEmpty(textCache[0])) ? textCache[0] : String.Empty; }
            if (String.IsNullOrEmpty(captionValue))
            { captionValue = (1 < textCache.Length && !String.IsNullOrEmpty(textCache[1])) ? textCache[1] : String.Empty; }
            if (String.IsNullOrEmpty(attrValue))
            { attrValue = (2 < textCache.Length && !String.IsNullOrEmpty(textCache[2])) ? textCache[2] : String.Empty; }
        }
        /// <summary>
        /// This forwards all arguments to FormatArticleInfo and adds false as the final flag.
        /// </summary>
        private string ResolveArticleField(Article data, string urlValue, string captionValue, string attrValue, string attrKey, string extValue)
        {
            return FormatArticleInfo(data, urlValue, captionValue, attrValue, attrKey, extValue, false);
        }
        #endregion
    }
}
