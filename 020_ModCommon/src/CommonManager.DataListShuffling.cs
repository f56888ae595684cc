/*
 * Renders two module blocks as HTML strings from attribute and parameter dictionaries: a titled
 * data list with optional append loading, and a data shuffling block that mixes images, titles and
 * summaries. Both methods follow the same path: check that the module attribute is present, read
 * attributes with table defaults, pick a title separator from parm, build a query with
 * BuildSqlQuery and load rows with LoadPagedData. When the query type is not 0, Product rows are
 * copied into Article objects so one rendering loop serves both modules. Each row's link comes
 * from SplitPipeFields and BuildHrefParts, with a fallback path made of the menu module name and
 * the row Id. Any exception inside either method is logged as a warning and becomes an edit-mode
 * message or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Web;

using Any;
using Any.Brand;
using Any.Core.ORM;
using Any.Engine;
using Any.Helper;
using Any.IO;
using Any.Model;

namespace Mod_Common
{
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable
    {
        /// <summary>
        /// 绘制数据列表
        /// </summary>
        public string DrawModDataList(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            // All markup is gathered here and returned as one string; each early return hands back
            // only what has been appended so far.
            StringBuilder sb = new StringBuilder();

            try
            {
                // Without the module attribute there is nothing to query, so the method returns a
                // formatted node message. Unlike the shuffling method, it returns this message
                // whether or not isEdit is set.
                if (0 == attrDic.Count || !attrDic.ContainsKey(StringTable.at(1942894632)))
                {
                    sb.Append(string.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942894649))));
                    return sb.ToString();
                }

                // Every attribute is read with GetValueOrEmpty, so a missing key is treated like
                // an empty value rather than throwing.
                string mod = GetValueOrEmpty(attrDic, StringTable.at(1942894632));
                string number = GetValueOrEmpty(attrDic, StringTable.at(1942894596));
                string categoryId = GetValueOrEmpty(attrDic, StringTable.at(1942894133));
                string category = GetValueOrEmpty(attrDic, StringTable.at(1942894614));
                string sortValue = GetValueOrEmpty(attrDic, StringTable.at(1942894695));
                string toolSeparator = GetValueOrEmpty(attrDic, StringTable.at(1942894710));
                string toolPath = GetValueOrEmpty(attrDic, StringTable.at(1942894660));
                string toolTitle = GetValueOrEmpty(attrDic, StringTable.at(1942894676));
                string toolDescription = GetValueOrEmpty(attrDic, StringTable.at(1942890400));
                string disableLinks = GetValueOrEmpty(attrDic, StringTable.at(1942890381));

                // 兼容以前版本参数
                string notFoundResult = GetValueOrEmpty(attrDic, StringTable.at(1942882192));
                // search and section stay empty; they are passed to ApplyPagingSettings only to
                // fill its parameter list.
                string search = string.Empty;
                string section = string.Empty;

                string versesFormat = GetValueOrEmpty(attrDic, StringTable.at(1942882273));
                string titleMaxLength = GetValueOrEmpty(attrDic, StringTable.at(1942882291));
                string parm = GetValueOrEmpty(attrDic, StringTable.at(1942890394));

                // 载入参数
                string id = GetValueOrEmpty(parmDic, StringTable.at(1942886174));
                // The id from the page parameters is normalized before it is used to decide
                // whether the query gets scoped to that id.
                id = NormalizeKey(id, true);

                // 兼容以前版本参数
                parm = ValueOrDefault(parm, StringTable.at(1942886158));

                // 绘制参数替换处理
                categoryId = ValueOrDefault(categoryId, StringTable.at(1942886150));

                // Empty tool attributes fall back to table defaults, so the row formatter always
                // receives non-empty path, title and description values.
                toolPath = ValueOrDefault(toolPath, StringTable.at(1942890468));
                toolTitle = ValueOrDefault(toolTitle, StringTable.at(1942890446));
                toolDescription = ValueOrDefault(toolDescription, StringTable.at(1942890284));
                string toolSeparatorDefaultValue = string.Empty;

                // The separator added after a truncated title depends on parm: each of the two
                // known values selects its own separator, and any other value leaves it empty, so
                // truncated titles get nothing added.
                if (StringTable.at(1942886158) == parm)
                {
                    toolSeparatorDefaultValue = StringTable.at(1942890291);
                }
                else if (StringTable.at(1942885063) == parm)
                {
                    toolSeparatorDefaultValue = StringTable.at(1942890244);
                }

                // 状态
                bool hasData = false;
                // append turns on incremental loading; it is set below from notFoundResult, not
                // from the paging settings.
                bool append = false;

                // 绘制加载数据
                int appendLoadCount = 0;
                int appendMaxCount = 0;

                // These defaults are overwritten by ApplyPagingSettings through ref.
                string appendSort = StringTable.at(1942882155);
                int appendPage = 0;

                // The six-digit random string ties the wrapper's id attribute to the loading
                // script emitted after the list, so several blocks on one page don't collide.
                string rand = StringHelper.GetRandomInt32String(6);

                // ApplyPagingSettings fills the load count, maximum count, sort, page and hasData
                // through ref from the legacy attributes, with 500, 3500, the default sort and 0
                // as its last arguments.
                ApplyPagingSettings(StringTable.at(1942890270), notFoundResult, search, section, versesFormat, titleMaxLength, ref appendLoadCount, ref appendMaxCount, ref appendSort, ref appendPage, ref hasData, 500, 3500, StringTable.at(1942882155), 0);

                // Append mode is on only when notFoundResult equals the same table string that
                // parm falls back to.
                append = StringTable.at(1942886158) == notFoundResult;

                bool append2 = false;

                // 当前页管理标识
                SqlBase sql = null;

                int sqlType = 0;

                // The id is passed to BuildSqlQuery only when mod starts with one table prefix
                // (IndexOf returns 0) and an id is present; otherwise the query is built without
                // it. sqlType comes back by ref and picks the article or product path below.
                if (!string.IsNullOrEmpty(mod) && 0 == mod.IndexOf(StringTable.at(1942890349)) && !string.IsNullOrEmpty(id))
                {
                    sql = BuildSqlQuery(mod, id, pageName, null, ref sqlType);
                }
                else
                {
                    sql = BuildSqlQuery(mod, null, pageName, null, ref sqlType);
                }

                // A null query, or either of two table mod values, ends rendering: editors see a
                // node message and visitors get an empty string.
                if (null == sql || StringTable.at(1942890341) == mod || StringTable.at(1942890356) == mod)
                {
                    sb.Append(isEdit ? string.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942890315))) : string.Empty);
                    return sb.ToString();
                }

                #region 加载参数重新绘制

                int pageIndex = 0;
                int pageSize = 0;
                // The number attribute gives the row count passed to LoadPagedData, defaulting to
                // 5 when it does not parse.
                int toolTitleMaxLength = ParseIntOrDefault(number, 5);

                // vLength2 is the title cut length taken from the category attribute; 0 means
                // titles are shown whole and never get the separator.
                int vLength2 = ParseIntOrDefault(category, 0);

                string[] pageUrl = null;

                string wmlID = string.Empty;
                string wmlUrl = string.Empty;
                string wmlValue = string.Empty;

                // 标题关联地址
                SplitPipeFields(isEdit, sortValue, ref wmlID, ref wmlUrl, ref wmlValue);

                List<Article> dataListATitle = new List<Article>();
                // In the list method the detail list stays null on the article path, because only
                // titles are rendered here.
                List<ArticleDetail> dataListADetail = null;

                // sqlType 0 loads Article rows directly; any other value loads Product rows and
                // maps them.
                if (0 == sqlType)
                {
                    this.LoadPagedData<Article, ArticleDetail>(sql, ref pageSize, pageIndex, toolTitleMaxLength, ref dataListATitle, ref dataListADetail);
                }
                else
                {
                    // 兼容产品模块处理 Article<--Product
                    List<Product> datalist = new List<Product>();
                    List<ProductDetail> datalist2 = new List<ProductDetail>();

                    // Only Id, Title and Image are copied from each product, which is all the list
                    // loop reads besides TitleUrl.
                    this.LoadPagedData<Product, ProductDetail>(sql, ref pageSize, pageIndex, toolTitleMaxLength, ref datalist, ref datalist2);

                    Article article = null;
                    foreach (Product row in datalist)
                    {
                        article = new Article();

                        article.Id = row.Id;
                        article.Title = row.Title;
                        article.Image = row.Image;

                        dataListATitle.Add(article);
                    }
                }

                // rowToStyle counts rows from 1 so the first row can get a different style and be
                // left out of the append flag.
                int rowToStyle = 0;
                string rowToStyle2 = string.Empty;
                string rowCut = string.Empty;

                // 兼容产品模块处理
                string ctrlMenuModName = 0 == sqlType ? StringTable.at(1942890322) : StringTable.at(1942890330);

                // The wrapper gets an id built from rand only when hasData is set, which is the id
                // the loading script refers to.
                sb.Append(string.Format(StringTable.at(1942890154), hasData ? StringTable.at(1942890165) + rand + StringTable.at(1942884938) : string.Empty));

                foreach (Article row in dataListATitle)
                {
                    rowToStyle++;
                    // append2 is reset for each row, so truncation on one row does not carry over
                    // to the next.
                    append2 = false;

                    // A row counts as truncated only when a cut length is set and the title is
                    // longer. For example, with vLength2 = 10 and a title of length 14, append2 is
                    // true and rowCut becomes the first 10 units plus the separator.
                    if (0 != vLength2 && StringHelper.GetStringLength(row.Title) > vLength2)
                    {
                        append2 = true;
                    }

                    rowCut = 0 == vLength2 ? row.Title : StringHelper.GetStringCut(row.Title, vLength2);

                    if (append2)
                    {
                        rowCut += toolSeparatorDefaultValue;
                    }

                    // A row's own TitleUrl is used only when it is non-empty and does not start
                    // with '|'; otherwise the module's sortValue link is split again so stale
                    // fields from the previous row are replaced.
                    if (!string.IsNullOrEmpty(row.TitleUrl) && '|' != row.TitleUrl[0])
                    {
                        SplitPipeFields(isEdit, row.TitleUrl, ref wmlID, ref wmlUrl, ref wmlValue);
                    }
                    else
                    {
                        SplitPipeFields(isEdit, sortValue, ref wmlID, ref wmlUrl, ref wmlValue);
                    }

                    // BuildHrefParts returns the opening and closing link parts; the last argument
                    // is the fallback path built from the menu module name and row.Id.
                    pageUrl = BuildHrefParts(wmlID, wmlUrl, string.Empty, StringTable.at(1942886646) + ctrlMenuModName + StringTable.at(1942886592) + row.Id);

                    if (0 != vLength2)
                    {
                        // An empty opening part means no link, so the title is wrapped without
                        // one; a truncated title also gets the full row.Title in its markup.
                        if (null != pageUrl && string.IsNullOrEmpty(pageUrl[0]))
                        {
                            if (append2)
                            {
                                rowCut = string.Format(StringTable.at(1942890119), row.Title, rowCut);
                            }
                            else
                            {
                                rowCut = string.Format(StringTable.at(1942890210), rowCut);
                            }
                        }
                        else
                        {
                            if (append2)
                            {
                                // For a truncated, linked title, a table token in the lowercased
                                // opening tag is replaced with markup carrying the full title.
                                rowCut = string.Format(StringTable.at(1942885111), pageUrl[0].ToLower().Replace(StringTable.at(1942890228), string.Format(StringTable.at(1942890185), row.Title)), rowCut, pageUrl[1]);
                            }
                            else
                            {
                                rowCut = string.Format(StringTable.at(1942885111), pageUrl[0].ToLower(), rowCut, pageUrl[1]);
                            }
                        }
                    }
                    else
                    {
                        // Without a cut length the opening tag is used as returned, without
                        // lowercasing.
                        rowCut = string.Format(StringTable.at(1942885111), pageUrl[0], rowCut, pageUrl[1]);
                    }

                    // When disableLinks is set, only the first row uses it as its style and the
                    // rest use toolPath; when it is empty, every row uses toolPath.
                    rowToStyle2 = string.IsNullOrEmpty(disableLinks) ? toolPath : 1 == rowToStyle ? disableLinks : toolPath;

                    // The last argument excludes the first row from append formatting even in
                    // append mode.
                    sb.Append(FormatArticleInfo(row, rowCut, toolSeparator, rowToStyle2, toolTitle, toolDescription, append && 1 != rowToStyle));

                    if (append)
                    {
                        // In edit mode with append on, only the first row is rendered so the
                        // editor preview stays short.
                        if (isEdit)
                        {
                            break;
                        }
                    }
                }

                sb.Append(StringTable.at(1942881666));

                // Loading scripts are emitted only outside edit mode: the append script when
                // append is on, otherwise a second script when hasData is set; both take rand and
                // the two counts from ApplyPagingSettings.
                if (!isEdit)
                {
                    if (append)
                    {
                        sb.Append(StringHelper.GetJavaScriptCode(string.Format(StringTable.at(1942890194), rand, appendLoadCount, appendMaxCount)));
                    }
                    else if (hasData)
                    {
                        sb.Append(StringHelper.GetJavaScriptCode(string.Format(StringTable.at(1942890106), rand, appendLoadCount, appendMaxCount)));
                    }
                }

                #endregion

                return sb.ToString();
            }
            catch (Exception ex)
            {
                // The exception message is formatted into the log entry; visitors get an empty
                // string and only editors see a fixed message.
                string scriptCode = string.Format(StringTable.at(1942889961), ex.Message);
                // 记录错误信息
                ILog log = new LogManager();

                log.Append(scriptCode, LogLevel.warn);

                return isEdit ? StringTable.at(1942889931) : string.Empty;
            }
        }

        /// <summary>
        /// 绘制数据滚动模块
        /// </summary>
        public string DrawModDataShuffling(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            // Markup for every row, and for the optional list after the rows, collects here and is
            // returned as one string.
            StringBuilder sb = new StringBuilder();

            try
            {
                // A missing module attribute yields a node message in edit mode and an empty
                // string for visitors.
                if (0 == attrDic.Count || !attrDic.ContainsKey(StringTable.at(1942894632)))
                {
                    sb.Append(isEdit ? string.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942889765))) : string.Empty);
                    return sb.ToString();
                }
                string mod = GetValueOrEmpty(attrDic, StringTable.at(1942894632));
                string number = GetValueOrEmpty(attrDic, StringTable.at(1942894596));

                // Here the cut length comes from the sort attribute and the summary cut from
                // titleMaxLength, not from category as in the list method.
                string sort = GetValueOrEmpty(attrDic, StringTable.at(1942889741));
                string titleMaxLength = GetValueOrEmpty(attrDic, StringTable.at(1942889759));
                // style is read one character at a time below, and those characters decide which
                // parts each row shows and in what order.
                string style = GetValueOrEmpty(attrDic, StringTable.at(1942889835));
                string sortValue = GetValueOrEmpty(attrDic, StringTable.at(1942894695));
                string categoryId = GetValueOrEmpty(attrDic, StringTable.at(1942880293));
                string category = GetValueOrEmpty(attrDic, StringTable.at(1942880461));
                string toolPath = GetValueOrEmpty(attrDic, StringTable.at(1942894660));
                string toolSeparator = GetValueOrEmpty(attrDic, StringTable.at(1942894710));
                string toolTitle = GetValueOrEmpty(attrDic, StringTable.at(1942894676));
                string toolDescription = GetValueOrEmpty(attrDic, StringTable.at(1942890400));
                string toolImg = GetValueOrEmpty(attrDic, StringTable.at(1942886764));
                // disableLinks is used here as the class for the summary block, not as a first-row
                // style.
                string disableLinks = GetValueOrEmpty(attrDic, StringTable.at(1942889844));

                // prev and next are read here but not used later in this method.
                string prev = GetValueOrEmpty(attrDic, StringTable.at(1942889799));
                string next = GetValueOrEmpty(attrDic, StringTable.at(1942889810));
                string imgSize = GetValueOrEmpty(attrDic, StringTable.at(1942887729));
                string imgMode = GetValueOrEmpty(attrDic, StringTable.at(1942887681));

                string parm = GetValueOrEmpty(attrDic, StringTable.at(1942890394));

                // 载入参数
                string id = GetValueOrEmpty(parmDic, StringTable.at(1942886174));
                // The normalized id decides below whether the query is scoped to it.
                id = NormalizeKey(id, true);
                // 兼容以前版本参数
                parm = ValueOrDefault(parm, StringTable.at(1942886158));

                // 绘制参数替换处理
                style = ValueOrDefault(style, StringTable.at(1942889662));
                // The image mode falls back to the same string that parm compares against for the
                // second separator.
                imgMode = ValueOrDefault(imgMode, StringTable.at(1942885063));

                // category is the class for each item wrapper and for the list wrapper after the
                // rows, so it gets a table default here.
                category = ValueOrDefault(category, StringTable.at(1942889648));
                toolPath = ValueOrDefault(toolPath, StringTable.at(1942890468));
                toolTitle = ValueOrDefault(toolTitle, StringTable.at(1942890446));
                toolDescription = ValueOrDefault(toolDescription, StringTable.at(1942890284));

                string toolSeparatorDefaultValue = string.Empty;

                // The separator choice follows the same two parm values as in the list method.
                if (StringTable.at(1942886158) == parm)
                {
                    toolSeparatorDefaultValue = StringTable.at(1942890291);
                }
                else if (StringTable.at(1942885063) == parm)
                {
                    toolSeparatorDefaultValue = StringTable.at(1942890244);
                }

                #region 加载参数

                // 当前页管理标识
                int sqlType = 0;

                SqlBase sql = null;

                // The query is scoped to the page id only when mod starts with the table prefix
                // and an id is present.
                if (!string.IsNullOrEmpty(mod) && 0 == mod.IndexOf(StringTable.at(1942890349)) && !string.IsNullOrEmpty(id))
                {
                    sql = BuildSqlQuery(mod, id, pageName, null, ref sqlType);
                }
                else
                {
                    sql = BuildSqlQuery(mod, null, pageName, null, ref sqlType);
                }

                // A null query or either of the two excluded mod values ends rendering, with a
                // message only in edit mode.
                if (null == sql || StringTable.at(1942890341) == mod || StringTable.at(1942890356) == mod)
                {
                    sb.Append(isEdit ? string.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942890315))) : string.Empty);
                    return sb.ToString();
                }

                #endregion

                #region 设置参数

                int pageIndex = 0;
                int pageSize = 0;
                // The row count defaults to 5; the title and summary cut lengths default to 0,
                // which means no cutting.
                int toolTitleMaxLength = ParseIntOrDefault(number, 5);
                int vLength2 = ParseIntOrDefault(sort, 0);
                int summaryMaxLength = ParseIntOrDefault(titleMaxLength, 0);
                // 200 by 100 is the thumbnail size used when imgSize sets none.
                int imgWidth = 200;
                int imgHeight = 100;

                int imgModeValue = 0;

                bool hasImgWidth = false;
                bool hasImgHeight = false;

                // A non-numeric imgMode leaves imgModeValue at 0, which selects the width and height
                // markup image template below.
                int.TryParse(imgMode, out imgModeValue);

                string imgWidthMarkup = string.Empty;
                string imgHeightMarkup = string.Empty;

                // The imgSize value is parsed into the image size (default 200 by 100), its width
                // and height markup and two flags.
                this.ParsePageArgs(imgSize, ref imgWidth, ref imgHeight, ref imgWidthMarkup, ref imgHeightMarkup, ref hasImgWidth, ref hasImgHeight, StringTable.at(1942889618), StringTable.at(1942889618));

                string image = string.Empty;
                string[] pageUrl = null;
                string[] imageCutUrl = null;

                // 标题关联地址
                string wmlID = string.Empty;
                string wmlUrl = string.Empty;
                string wmlValue = string.Empty;

                // 图片关联地址
                string wmlID2 = string.Empty;
                string wmlUrl2 = string.Empty;
                string wmlValue2 = string.Empty;

                // This first split of sortValue fills the title link fields that the list after
                // the rows uses if the loop does not run.
                SplitPipeFields(isEdit, sortValue, ref wmlID, ref wmlUrl, ref wmlValue);

                List<Article> dataListATitle = new List<Article>();
                // On the product path both lists are filled from the mapped rows; each summary is
                // matched back to its row by Id.
                List<ArticleDetail> dataListADetail = new List<ArticleDetail>();

                if (0 == sqlType)
                {
                    // 兼容以前版本处理
                    this.LoadPagedData<Article, ArticleDetail>(sql, ref pageSize, pageIndex, toolTitleMaxLength, ref dataListATitle, ref dataListADetail);
                }
                else
                {
                    // 兼容产品模块处理 Article<--Product
                    List<Product> datalist = new List<Product>();
                    List<ProductDetail> datalist2 = new List<ProductDetail>();

                    // 兼容以前版本处理
                    this.LoadPagedData<Product, ProductDetail>(sql, ref pageSize, pageIndex, toolTitleMaxLength, ref datalist, ref datalist2);

                    Article article = null;
                    ArticleDetail articleDetail = null;

                    foreach (Product row in datalist)
                    {
                        article = new Article();

                        article.Id = row.Id;
                        article.Title = row.Title;
                        article.Image = row.Image;
                        // Unlike the list method, products also copy ImageUrl, because each image
                        // here gets its own link.
                        article.ImageUrl = row.ImageUrl;

                        dataListATitle.Add(article);
                    }

                    // Product details are reduced to Id and Summary, which is all the summary step
                    // reads.
                    foreach (ProductDetail row in datalist2)
                    {
                        articleDetail = new ArticleDetail();

                        articleDetail.Id = row.Id;
                        articleDetail.Summary = row.Summary;

                        dataListADetail.Add(articleDetail);
                    }
                }

                // The context supplies the temporary image folder that each thumbnail is written
                // to.
                GlobalContext context = new GlobalContext();

                string script = string.Empty;
                string scriptImg = string.Empty;
                string scriptTitle = string.Empty;
                string rowTitle = string.Empty;
                string summary = string.Empty;

                // 兼容产品模块处理
                string ctrlMenuModName = 0 == sqlType ? StringTable.at(1942890322) : StringTable.at(1942890330);

                #endregion

                #region 绘制内容 2
                // articleDetailTemp holds the detail matched to the current row, or null when none
                // has its Id.
                ArticleDetail articleDetailTemp = null;

                foreach (Article row in dataListATitle)
                {
                    // All row parts and link fields are cleared at the start of each row, so a row
                    // without an image or summary renders those parts empty.
                    script = string.Empty;
                    scriptImg = string.Empty;
                    scriptTitle = string.Empty;

                    wmlID = string.Empty;
                    wmlUrl = string.Empty;
                    wmlValue = string.Empty;

                    wmlID2 = string.Empty;
                    wmlUrl2 = string.Empty;
                    wmlValue2 = string.Empty;

                    // 标题关联地址
                    SplitPipeFields(isEdit, row.TitleUrl, ref wmlID, ref wmlUrl, ref wmlValue);
                    SplitPipeFields(isEdit, sortValue, ref wmlID, ref wmlUrl, ref wmlValue);

                    pageUrl = BuildHrefParts(wmlID, wmlUrl, string.Empty, StringTable.at(1942886646) + ctrlMenuModName + StringTable.at(1942886592) + row.Id);

                    // 图片关联地址
                    SplitPipeFields(isEdit, row.ImageUrl, ref wmlID2, ref wmlUrl2, ref wmlValue2);
                    SplitPipeFields(isEdit, sortValue, ref wmlID2, ref wmlUrl2, ref wmlValue2);

                    imageCutUrl = BuildHrefParts(wmlID2, wmlUrl2, string.Empty, StringTable.at(1942886646) + ctrlMenuModName + StringTable.at(1942886592) + row.Id);

                    // 绘制图片
                    if (!string.IsNullOrEmpty(row.Image))
                    {
                        image = row.Image;

                        // 转码
                        image = HttpUtility.UrlDecode(image);

                        // When the file is missing, a placeholder with the optional toolImg class
                        // is shown in place of a thumbnail.
                        if (!File.Exists(IOHelper.GetAbsolutePath(image)))
                        {
                            script = string.Format(StringTable.at(1942889700), string.IsNullOrEmpty(toolImg) ? string.Empty : StringTable.at(1942886732) + toolImg + StringTable.at(1942884938));
                        }
                        else
                        {
                            string tempRelPath = context.SysImgTempRelPath;

                            // 生成缩略图
                            this.CompressImage(imgMode, image, imgWidth, imgHeight, isSetting, ref tempRelPath);

                            // An image mode of 7 or more uses explicit width and height; smaller
                            // values use the width and height markup.
                            if (7 <= imgModeValue)
                            {
                                script = string.Format(StringTable.at(1942889689), IOHelper.GetUrlPath(tempRelPath), string.IsNullOrEmpty(toolImg) ? string.Empty : StringTable.at(1942886732) + toolImg + StringTable.at(1942884938), imgWidth, imgHeight, wmlValue2, imageCutUrl[0], imageCutUrl[1]);
                            }
                            else
                            {
                                script = string.Format(StringTable.at(1942889562), IOHelper.GetUrlPath(tempRelPath), string.IsNullOrEmpty(toolImg) ? string.Empty : StringTable.at(1942886732) + toolImg + StringTable.at(1942884938), imgWidthMarkup, imgHeightMarkup, wmlValue2, imageCutUrl[0], imageCutUrl[1]);
                            }
                        }
                    }

                    // 绘置数据
                    if (-1 != style.IndexOf(StringTable.at(1942889452)) && -1 == style.IndexOf(StringTable.at(1942886174)))
                    {
                        break;
                    }

                    bool append = false;
                    // Truncation follows the list method: a cut length must be set and the title
                    // must be longer than it.
                    if (0 != vLength2 && StringHelper.GetStringLength(row.Title) > vLength2)
                    {
                        append = true;
                    }

                    rowTitle = 0 == vLength2 ? row.Title : StringHelper.GetStringCut(row.Title, vLength2);

                    if (append)
                    {
                        rowTitle += toolSeparatorDefaultValue;
                    }

                    if (0 != vLength2)
                    {
                        if (null != pageUrl && string.IsNullOrEmpty(pageUrl[0]))
                        {
                            if (append)
                            {
                                rowTitle = string.Format(StringTable.at(1942890119), row.Title, rowTitle);
                            }
                            else
                            {
                                rowTitle = string.Format(StringTable.at(1942890210), rowTitle);
                            }
                        }
                        else
                        {
                            if (append)
                            {
                                rowTitle = string.Format(StringTable.at(1942885111), pageUrl[0].ToLower().Replace(StringTable.at(1942890228), string.Format(StringTable.at(1942890185), row.Title)), rowTitle, pageUrl[1]);
                            }
                            else
                            {
                                // Unlike the list method, a linked title that was not truncated
                                // keeps its opening tag as returned, without lowercasing.
                                rowTitle = string.Format(StringTable.at(1942885111), pageUrl[0], rowTitle, pageUrl[1]);
                            }
                        }
                    }
                    else
                    {
                        rowTitle = string.Format(StringTable.at(1942885111), pageUrl[0], rowTitle, pageUrl[1]);
                    }

                    // 绘制标题
                    scriptTitle = string.Format(StringTable.at(1942889444), rowTitle, string.IsNullOrEmpty(categoryId) ? string.Empty : StringTable.at(1942886732) + categoryId + StringTable.at(1942884938));

                    // 绘制摘要
                    if (null != dataListADetail)
                    {
                        // The detail is found by matching Id, so the order of the detail list does
                        // not matter; a row with no match gets no summary.
                        articleDetailTemp = dataListADetail.Find(delegate(ArticleDetail articleDetailTemp1) { return articleDetailTemp1.Id == row.Id; });

                        if (null != articleDetailTemp && !string.IsNullOrEmpty(articleDetailTemp.Summary))
                        {
                            // 检略摘要
                            summary = 0 == summaryMaxLength ? articleDetailTemp.Summary : StringHelper.GetStringCut(articleDetailTemp.Summary, summaryMaxLength);

                            // 绘制内容
                            scriptImg = string.Format(StringTable.at(1942889444), summary, string.IsNullOrEmpty(disableLinks) ? string.Empty : StringTable.at(1942886732) + disableLinks + StringTable.at(1942884938));
                        }
                    }

                    // Each row opens its own item wrapper, with the category class when one is
                    // set.
                    sb.Append(string.Format(StringTable.at(1942886781), string.IsNullOrEmpty(category) ? string.Empty : StringTable.at(1942886732) + category + StringTable.at(1942884938)));

                    // Each character of style, lowercased, picks the title, the image or the
                    // summary, in the order the characters appear. A repeated character writes its
                    // part again, and a character matching none of the three adds nothing.
                    for (int i = 0; i < style.Length; i++)
                    {
                        string key = style[i].ToString().ToLower();

                        if (StringTable.at(1942890322) == key)
                        {
                            sb.Append(scriptTitle);
                        }
                        else if (StringTable.at(1942889420) == key)
                        {
                            sb.Append(script);
                        }
                        else if (StringTable.at(1942886174) == key)
                        {
                            sb.Append(scriptImg);
                        }
                    }

                    // 绘制继续标签
                    sb.Append(string.Format(StringTable.at(1942886932)));

                    // When style has both tokens, only the first row is rendered before the loop
                    // stops.
                    if (-1 != style.IndexOf(StringTable.at(1942889452)) && -1 != style.IndexOf(StringTable.at(1942886174)))
                    {
                        break;
                    }
                }
                #endregion

                #region 绘制内容

                // The trailing title list is written only when style has the first token.
                if (-1 != style.IndexOf(StringTable.at(1942889452)))
                {
                    // This is the image kept from the first row when the loop stopped early; with
                    // no rows, script is still empty here.
                    if (-1 != style.IndexOf(StringTable.at(1942889452)) && -1 == style.IndexOf(StringTable.at(1942886174)))
                    {
                        // 绘制一次图片
                        sb.Append(string.Format(script));
                    }

                    sb.Append(string.Format(StringTable.at(1942890154), string.IsNullOrEmpty(category) ? string.Empty : StringTable.at(1942886732) + category + StringTable.at(1942884938)));

                    foreach (Article row in dataListATitle)
                    {
                        // Titles here are cut without the separator or the full-title markup used
                        // in the row loop.
                        rowTitle = 0 == vLength2 ? row.Title : StringHelper.GetStringCut(row.Title, vLength2);

                        // Links reuse the title link fields left by the last split before this
                        // point, so every row in this list shares them and differs only in the
                        // row.Id fallback path.
                        pageUrl = BuildHrefParts(wmlID, wmlUrl, string.Empty, StringTable.at(1942886646) + ctrlMenuModName + StringTable.at(1942886592) + row.Id);

                        rowTitle = string.Format(StringTable.at(1942885111), pageUrl[0], rowTitle, pageUrl[1]);

                        // ResolveArticleField takes the toolSeparator, toolPath, toolTitle and
                        // toolDescription attributes, which the row loop above does not use.
                        sb.Append(ResolveArticleField(row, rowTitle, toolSeparator, toolPath, toolTitle, toolDescription));
                    }

                    sb.Append(string.Format(StringTable.at(1942881666)));
                }
                #endregion

                return sb.ToString();
            }
            catch (Exception ex)
            {
                // As in the list method, the error is logged as a warning; only edit mode returns
                // a message and visitors get an empty string.
                string scriptCode = string.Format(StringTable.at(1942889412), ex.Message);
                // 记录错误信息
                ILog log = new LogManager();

                log.Append(scriptCode, LogLevel.warn);

                return isEdit ? StringTable.at(1942889254) : string.Empty;
            }
        }
    }
}
