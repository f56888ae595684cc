/*
 * Renders a module's list of article or product images as one HTML string, either for page editing
 * (isEdit) or for the live page. Settings are read from attrDic, a query is built from the source
 * value by BuildSqlQuery, and records are loaded by LoadPagedData; products are copied into
 * Article objects so that one loop draws both kinds. For each record the loop builds title and
 * image links, compresses the image into a temp path, and appends markup whose template depends on
 * the numeric image mode. On the live page a slideshow script is added when turnImages is set, and
 * any exception is logged and turned into fixed text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using Any;
using Any.Engine;
using Any.Brand;
using Any.Model;
using Any.Core.ORM;
using Any.Core.Service;
using Any.Helper;
using Any.IO;
using Any.Core.Controller;
using Any.Core.UI;
using Any.Core.UI.Controller;
using System.Web;

namespace Mod_Common
{
    /// <summary>
    /// 系统模块业务管理器
    /// </summary>
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable
    {
        /// <summary>
        /// 绘制 模块 扩展方法 - 数据列表表格侧的方式显示[图片]
        /// </summary>
        public string DrawModDataImages(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            // Collects all output; each early return hands back whatever has been appended so far.
            StringBuilder sb = new StringBuilder();

            try
            {
                #region 参数设置
                // Unlike the later guards, this message is returned whether or not isEdit is set;
                // a null attrDic throws here and ends in the catch block.
                if (attrDic.Count == 0 || !attrDic.ContainsKey(StringTable.at(1942894632)))
                {
                    sb.Append(string.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942892312))));
                    return sb.ToString();
                }
                string modId = GetValueOrEmpty(attrDic, StringTable.at(1942887741));
                string source = GetValueOrEmpty(attrDic, StringTable.at(1942894632));
                string orderBy = GetValueOrEmpty(attrDic, StringTable.at(1942894596));
                string maxNum = GetValueOrEmpty(attrDic, StringTable.at(1942889741));
                string useLink = GetValueOrEmpty(attrDic, StringTable.at(1942894695));
                string imgSize = GetValueOrEmpty(attrDic, StringTable.at(1942887729));
                string imgMode = GetValueOrEmpty(attrDic, StringTable.at(1942887681));
                string imageCssClass = GetValueOrEmpty(attrDic, StringTable.at(1942886764));
                string linkCssClass = GetValueOrEmpty(attrDic, StringTable.at(1942894660));
                string imageNodeName = GetValueOrEmpty(attrDic, StringTable.at(1942880293));
                GetValueOrEmpty(attrDic, StringTable.at(1942882178));
                string imageHref = GetValueOrEmpty(attrDic, StringTable.at(1942882192));
                string turnMode = GetValueOrEmpty(attrDic, StringTable.at(1942892389));
                string turnImgMode = GetValueOrEmpty(attrDic, StringTable.at(1942892403));
                string turnTips = GetValueOrEmpty(attrDic, StringTable.at(1942882273));
                string turnInterval = GetValueOrEmpty(attrDic, StringTable.at(1942882291));

                linkCssClass = ValueOrDefault(linkCssClass, StringTable.at(1942892380));

                imgMode = ValueOrDefault(imgMode, StringTable.at(1942885063));
                // turnTips gets its default only when turnImgMode equals one particular table
                // value; otherwise it stays as read, possibly empty.
                if (StringTable.at(1942886158) == turnImgMode)
                {
                    turnTips = ValueOrDefault(turnTips, StringTable.at(1942884138));
                }

                // 幻灯片参数
                bool turnImages = false;
                int turnWidth = 0;
                int turnHeight = 0;
                string turnBgColor = StringTable.at(1942882155);
                int turnBorder = 0;
                // The random turnId ties three pieces together: the container markup at the
                // wrapper, the per-image markup and the slideshow script at the end.
                string turnId = StringHelper.GetRandomInt32String(6);
                // ApplyPagingSettings fills the slideshow values by ref; if it leaves turnImages
                // false, neither the container fragments nor the script are emitted.
                ApplyPagingSettings(StringTable.at(1942892192), imageHref, turnMode, turnImgMode, turnTips, turnInterval, ref turnWidth, ref turnHeight, ref turnBgColor, ref turnBorder, ref turnImages, 1, 3500, StringTable.at(1942882155), 0);

                // [Resize] 动态图片大小
                int resizeWidth = 200, resizeHeight = 100;
                int imgModeValue = 0;
                bool hasWidth = false, hasHeight = false;
                // A non-numeric value leaves imgModeValue at 0, which later selects the template
                // without explicit width and height.
                int.TryParse(imgMode, out imgModeValue);
                string widthMarkup = string.Empty, heightMarkup = string.Empty;
                // The 200 by 100 defaults hold only when imgSize carries no size; the has flags
                // decide whether the edit handle is drawn.
                ParsePageArgs(imgSize, ref resizeWidth, ref resizeHeight, ref widthMarkup, ref heightMarkup, ref hasWidth, ref hasHeight, StringTable.at(1942889618), StringTable.at(1942889618));

                // 获取查询来源方式
                int catType = 0;
                // BuildSqlQuery also sets catType by ref: 0 sends loading down the article path,
                // any other value down the product path.
                SqlBase objC = BuildSqlQuery(source, null, pageName, null, ref catType);
                // Stops when no query could be built or source matches either of two table values;
                // the message appears only in edit mode, and the live page gets an empty string.
                if (null == objC || StringTable.at(1942890341) == source || StringTable.at(1942890356) == source)
                {
                    sb.Append(isEdit ? string.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942890315))) : string.Empty);
                    return sb.ToString();
                }

                // articleNumber1 stays 0 and is passed by value, while articleNumber2 is passed by
                // ref and may be changed by LoadPagedData.
                int articleNumber1 = 0;
                int articleNumber2 = 0;
                // orderBy is parsed as an integer with default 5 and handed to LoadPagedData;
                // maxNum defaults to 0, and maxWords 0 means titles are never cut.
                int titleWords = ParseIntOrDefault(orderBy, 5);
                int maxWords = ParseIntOrDefault(maxNum, 0);
                string checkUrl = string.Empty;

                string imageHrefTarget = string.Empty;
                string imageHrefStyle = string.Empty;
                string imgUrl = string.Empty;
                string imgCaption = string.Empty;
                string imgAttr = string.Empty;
                string imgSrc = string.Empty;

                // 设置布局方式
                SplitPipeFields(isEdit, useLink, ref checkUrl, ref imageHrefTarget, ref imageHrefStyle);

                List<Article> artList = new List<Article>();
                List<ArticleDetail> artDetailList = null;
                // 文章列表页
                if (0 == catType)
                {
                    LoadPagedData(objC, ref articleNumber2, articleNumber1, titleWords, ref artList, ref artDetailList);
                }
                // 产品列表页
                else
                {
                    // Only Id, Title, Image and ImageUrl are copied from each product, so TitleUrl
                    // keeps the Article default for product records.
                    List<Product> productList = new List<Product>();
                    List<ProductDetail> productDetailList = new List<ProductDetail>();
                    LoadPagedData(objC, ref articleNumber2, articleNumber1, titleWords, ref productList, ref productDetailList);
                    Article art = null;
                    foreach (Product product in productList)
                    {
                        art = new Article();
                        art.Id = product.Id;
                        art.Title = product.Title;
                        art.Image = product.Image;
                        art.ImageUrl = product.ImageUrl;
                        artList.Add(art);
                    }
                }

                // With no records, edit mode shows a message and the live page gets nothing.
                if (artList.Count == 0)
                {
                    sb.Append(isEdit ? string.Format(StringTable.at(1942890210), GetNodeName(StringTable.at(1942890315))) : string.Empty);
                    return sb.ToString();
                }

                // GlobalContext supplies SysImgTempRelPath, the starting output path for each
                // compressed image.
                GlobalContext g = new GlobalContext();

                // The prefix differs by catType and is joined with article.Id into the fallback
                // href given to BuildHrefParts.
                string _prefix = 0 == catType ? StringTable.at(1942890322) : StringTable.at(1942890330);
                string titleHtml = string.Empty;

                string titleUrl = string.Empty;
                string titleCaption = string.Empty;
                string titleAttr = string.Empty;
                string styleCss = string.Empty;
                string imagePath = string.Empty;
                #endregion

                #region 绘制页面数据至客户端
                // The id and extra fragments are included only on the live page with the slideshow
                // on, matching the condition for the script at the end.
                sb.Append(string.Format(StringTable.at(1942892209), (!isEdit && turnImages != false ? StringTable.at(1942892224) + turnId + StringTable.at(1942884938) : string.Empty), width, height, (!isEdit && turnImages != false ? StringTable.at(1942892242) : string.Empty)));

                foreach (Article article in artList)
                {
                    // Reset per record so values split for the previous record are not carried
                    // into the next SplitPipeFields calls, which write by ref.
                    titleUrl = string.Empty;
                    titleCaption = string.Empty;
                    titleAttr = string.Empty;
                    imgUrl = string.Empty;
                    imgCaption = string.Empty;
                    imgAttr = string.Empty;

                    #region 1、根据显示数量类型拼接数据
                    // The record's own TitleUrl is split first, then useLink into the same ref
                    // variables, so the useLink call is the last to act on them.
                    SplitPipeFields(isEdit, article.TitleUrl, ref titleUrl, ref titleCaption, ref titleAttr);
                    SplitPipeFields(isEdit, useLink, ref titleUrl, ref titleCaption, ref titleAttr);

                    // Index 0 and 1 of the returned array are used as the opening and closing
                    // parts around the title text.
                    string[] titleLink = BuildHrefParts(titleUrl, titleCaption, string.Empty, StringTable.at(1942886646) + _prefix + StringTable.at(1942886592) + article.Id);

                    SplitPipeFields(isEdit, article.ImageUrl, ref imgUrl, ref imgCaption, ref imgAttr);
                    SplitPipeFields(isEdit, useLink,          ref imgUrl, ref imgCaption, ref imgAttr);

                    string[] imageLink = BuildHrefParts(imgUrl, imgCaption, string.Empty, StringTable.at(1942886646) + _prefix + StringTable.at(1942886592) + article.Id);

                    // For example, with maxWords 10 a 30-character title is passed through
                    // GetStringCut with 10, while maxWords 0 keeps the full title.
                    titleHtml = maxWords == 0 ? article.Title : StringHelper.GetStringCut(article.Title, maxWords);

                    if (0 != maxWords)
                    {
                        // An empty opening part gets a separate format that carries the full title
                        // beside the cut one; otherwise ToLower lowercases the whole opening part,
                        // URL included, before a table substring is replaced by a fragment holding
                        // the full title.
                        if (null != titleLink && string.IsNullOrEmpty(titleLink[0]))
                        {
                            titleHtml = string.Format(StringTable.at(1942890119), article.Title, titleHtml);
                        }
                        else
                        {
                            titleHtml = string.Format(StringTable.at(1942885111), titleLink[0].ToLower().Replace(StringTable.at(1942890228), string.Format(StringTable.at(1942890185), article.Title)), titleHtml, titleLink[1]);
                        }
                    }
                    else
                    {
                        // Without cutting, the title sits between the link parts unchanged.
                        titleHtml = string.Format(StringTable.at(1942885111), titleLink[0], titleHtml, titleLink[1]);
                    }
                    #endregion

                    #region 2、遍历图片数据信息
                    sb.Append(string.Format(StringTable.at(1942881676), (string.IsNullOrEmpty(linkCssClass) ? string.Empty : StringTable.at(1942886732) + linkCssClass + StringTable.at(1942884938))));

                    imgSrc = article.Image;
                    // The stored path is URL-decoded before the disk check, so an escape such as
                    // %20 becomes a space and matches the real file name.
                    imgSrc = HttpUtility.UrlDecode(imgSrc);
                    // A missing file draws placeholder markup and skips compression entirely.
                    if (!File.Exists(IOHelper.GetAbsolutePath(imgSrc)))
                    {
                        sb.Append(string.Format(StringTable.at(1942892094), (string.IsNullOrEmpty(imageCssClass) ? string.Empty : StringTable.at(1942886732) + imageCssClass + StringTable.at(1942884938))));
                    }
                    else
                    {
                        // imagePath starts at the temp folder each time and is replaced by ref
                        // with the path CompressImage produces.
                        imagePath = g.SysImgTempRelPath;
                        CompressImage(imgMode, imgSrc, resizeWidth, resizeHeight, isSetting, ref imagePath);

                        // Modes 7 and above use the template that takes resizeWidth and
                        // resizeHeight; smaller modes, including a non-numeric mode parsed as 0,
                        // use the template without them.
                        if (7 <= imgModeValue)
                        {
                            // The edit handle with modId is drawn only when editing and when
                            // imgSize gave neither a width nor a height.
                            sb.Append(string.Format(StringTable.at(1942892063),
                            (string.IsNullOrEmpty(imageCssClass) ? string.Empty : StringTable.at(1942886732) + imageCssClass + StringTable.at(1942884938)),
                            resizeWidth, resizeHeight, imageLink[0], imageLink[1],
                            (isEdit && hasWidth == false && hasHeight == false) ? StringTable.at(1942886885) + modId + StringTable.at(1942886905) : string.Empty,
                            IOHelper.GetUrlPath(imagePath), turnId,
                            string.Empty, string.Empty,
                            styleCss, imgAttr));
                        }
                        else
                        {
                            sb.Append(string.Format(StringTable.at(1942892005),
                            (string.IsNullOrEmpty(imageCssClass) ? string.Empty : StringTable.at(1942886732) + imageCssClass + StringTable.at(1942884938)),
                            imageLink[0], imageLink[1],
                            (isEdit && hasWidth == false && hasHeight == false) ? StringTable.at(1942886885) + modId + StringTable.at(1942886905) : string.Empty,
                            IOHelper.GetUrlPath(imagePath), turnId,
                            string.Empty, string.Empty,
                            styleCss, imgAttr));
                        }
                    }

                    // Caption node with an optional class attribute, followed by the title markup
                    // and two closing strings for the item.
                    sb.Append(string.Format(StringTable.at(1942886781), (string.IsNullOrEmpty(imageNodeName) ? string.Empty : StringTable.at(1942886732) + imageNodeName + StringTable.at(1942884938))));
                    sb.Append(titleHtml);
                    sb.Append(StringTable.at(1942886932));
                    sb.Append(StringTable.at(1942881720));
                    #endregion
                }
                // Closes the outer wrapper opened before the loop.
                sb.Append(StringTable.at(1942881666));


                if (!isEdit)
                {
                    // The script receives the same turnId used in the markup, plus the background
                    // colour and size set by ApplyPagingSettings.
                    if (turnImages)
                    {
                        sb.Append(StringHelper.GetJavaScriptCode(string.Format(StringTable.at(1942891826), turnId, turnBgColor, turnWidth, turnHeight)));
                    }
                }
                #endregion

                return sb.ToString();
            }
            catch (Exception ex)
            {
                // The exception message is logged at Error level through a new LogManager, and
                // only edit mode gets visible error text, so a failing module leaves the live page
                // blank.
                string errorInfo = string.Format(StringTable.at(1942891697), ex.Message);
                ILog log = new LogManager();
                log.Append(errorInfo, LogLevel.Error);

                return isEdit ? StringTable.at(1942891757) : string.Empty;
            }
        }
    }
}
