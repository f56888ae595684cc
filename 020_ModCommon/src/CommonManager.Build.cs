/*
 * Helpers for the content tags of CommonManager: they turn tag parameter text into HTML fragments,
 * ORM query objects, image and paging settings, and link parts. BuildSqlQuery parses a
 * pipe-separated parameter into a category filter. It widens that filter with the catalog tree
 * from LoadCatalogTree or falls back to FindCatalogIds, and returns a SqlBase that LoadPagedData
 * runs as a paged read of articles or products with optional detail rows. BuildChildNodesQuery
 * builds a similar category filter from a node id. The size parsers (ParsePageArgs,
 * ApplyPagingSettings) fill ref arguments from text and fall back to defaults. ResolveDomainUrl
 * and BuildHrefParts read site settings through GlobalContext. FindCatalogIds calls
 * LoadCatalogSites before it reads the shared catalogSites field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Any;
using Any.Model;
using Any.Core;
using Any.Core.ORM;
using Any.Arithmetic;
using Any.Arithmetic.Tree;
using Any.Helper;
using Any.Drawing;
using Any.Engine;

namespace Mod_Common
{
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable
    {
        /// <summary>
        /// 编辑标签标识符
        /// </summary>
        /// <param name="article">数据源</param>
        /// <param name="trackPath">浏览路径</param>
        /// <param name="timeType">时间类型</param>
        /// <param name="headerTags">内置头标签</param>
        /// <param name="timeTags">时间标签</param>
        /// <param name="footerTags">内置尾标签</param>
        /// <param name="icoTrack">是否显示记录图标</param>
        /// <returns></returns>
        private string FormatArticleInfo(Article article, string trackPath, string timeType, string headerTags, string timeTags, string footerTags, bool icoTrack)
        {
            StringBuilder sb = new StringBuilder();// 返回值
            // isCreate is false only for the exact type "time". No branch below matches "time", so
            // in that case timeText stays empty and the plain link item at 64 is built.
            bool isCreate = !("time" == timeType); // 是否添加时间数据
            bool isNew = false; // 是否是新内容
            string timeText = string.Empty; // 时间文本
            // The non-breaking space is the anchor's inner text. It is argument {2} in the plain
            // item and argument {5} in the formatted item; with icoTrack false the anchor text is
            // empty.
            string iconTag = icoTrack ? "&nbsp;" : string.Empty;
            // "new" and "create" read CreateTime, while "up" and the StringTable-matched type read
            // EditTime. "new" and "up" also set isNew, which picks the other format string at 68.
            // Any unmatched timeType leaves timeText empty but still takes the formatted branch.
            if ("new" == timeType)
            {
                isNew = true;
                DateTime date = DateHelper.GetDateFromLong(article.CreateTime);
                timeText = date.ToString(StringTable.at(1942898190)); // 时间文本
            }
            else if ("create" == timeType)
            {
                DateTime date = DateHelper.GetDateFromLong(article.CreateTime);
                timeText = date.ToString(StringTable.at(1942898190)); // 时间文本
            }
            else if ("up" == timeType)
            {
                isNew = true;
                DateTime date = DateHelper.GetDateFromLong(article.EditTime);
                timeText = date.ToString(StringTable.at(1942898190)); // 时间文本
            }
            else if (StringTable.at(1942898230) == timeType)
            {
                DateTime date = DateHelper.GetDateFromLong(article.EditTime);
                timeText = date.ToString(StringTable.at(1942898190)); // 时间文本
            }

            // 构建最终标记
            if (!isCreate) // 添加浏览路径
            {
                // headerTags goes inside the opening anchor tag, preceded by a space and followed
                // by a StringTable suffix. With no headerTags nothing is inserted there.
                sb.Append(string.Format("<li><a href=\"{0}\"{1}>{2}</a></li>", trackPath, string.IsNullOrEmpty(headerTags) ? string.Empty : " " + headerTags + StringTable.at(1942884938), iconTag));
            }
            else
            {
                // The chosen format receives six arguments in a fixed order: path, header tag,
                // time text, time tag, footer tag, icon. Each optional tag piece is empty when its
                // input is empty, so the format must tolerate empty slots.
                string format = isNew ? StringTable.at(1942898090) : StringTable.at(1942898278);
                string headerTag = string.IsNullOrEmpty(headerTags) ? string.Empty : " " + headerTags + StringTable.at(1942884938);
                string timeTag = string.IsNullOrEmpty(timeTags) ? string.Empty : " " + timeTags + StringTable.at(1942884938);
                string footerTag = string.IsNullOrEmpty(footerTags) ? string.Empty : " " + footerTags + StringTable.at(1942884938);
                sb.Append(string.Format(format, trackPath, headerTag, timeText, timeTag, footerTag, iconTag));
            }

            return sb.ToString();
        }

        /// <summary>
        /// 解析宽高参数
        /// </summary>
        /// <param name="param">参数</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="widthMarkup">宽度标记</param>
        /// <param name="heightMarkup">高度标记</param>
        /// <param name="hasWidth">是否给定宽度</param>
        /// <param name="hasHeight">是否给定高度</param>
        /// <param name="defaultWidth">宽度默认</param>
        /// <param name="defaultHeight">高度默认</param>
        private void ParsePageArgs(string param, ref int width, ref int height, ref string widthMarkup, ref string heightMarkup, ref bool hasWidth, ref bool hasHeight, string defaultWidth, string defaultHeight)
        {
            try
            {
                // The first '|' part is width and the second is height; a missing or empty part
                // falls back to its default string. A null param throws here and is turned into
                // the generic exception at 126.
                string[] arrParam = param.Split('|');
                string widthText = 0 < arrParam.Length && !string.IsNullOrEmpty(arrParam[0]) ? arrParam[0] : defaultWidth;
                string heightText = 1 < arrParam.Length && !string.IsNullOrEmpty(arrParam[1]) ? arrParam[1] : defaultHeight;
                // Two StringTable substrings are stripped from both texts before trimming, so a
                // value such as "300" plus one of those substrings still parses as 300.
                widthText = widthText.Replace(StringTable.at(1942884288), string.Empty).Replace(StringTable.at(1942884313), string.Empty).Trim();
                heightText = heightText.Replace(StringTable.at(1942884288), string.Empty).Replace(StringTable.at(1942884313), string.Empty).Trim();
                // These flags record only whether param supplied the part, not whether it parsed,
                // so "abc|" gives hasWidth true with width taken from the default.
                hasWidth = 0 < arrParam.Length && !string.IsNullOrEmpty(arrParam[0]);
                hasHeight = 1 < arrParam.Length && !string.IsNullOrEmpty(arrParam[1]);

                int widthDefault = 0;
                // A non-numeric default string becomes 0, which later yields an empty markup.
                int.TryParse(defaultWidth, out widthDefault);
                int heightDefault = 0;
                int.TryParse(defaultHeight, out heightDefault);

                // An unparsable value or 0 uses the numeric default. Example: param "|300",
                // defaultWidth "120": widthText becomes "120", width 120, height 300, hasWidth
                // false, hasHeight true.
                int.TryParse(widthText, out width);
                width = width == 0 ? widthDefault : width;
                int.TryParse(heightText, out height);
                height = height == 0 ? heightDefault : height;

                // Each markup is a StringTable prefix, the number and a StringTable suffix, or
                // empty when the value is 0.
                widthMarkup = width == 0 ? string.Empty : string.Concat(StringTable.at(1942898158), width, StringTable.at(1942881711));
                heightMarkup = height == 0 ? string.Empty : string.Concat(StringTable.at(1942898173), height, StringTable.at(1942881711));

                // The copy runs after the markups are built. In the "|300" example, width becomes
                // 300 but widthMarkup keeps the value 120.
                if (!hasWidth && hasHeight) // 只给定高度
                {
                    width = height;
                }
                else if (hasWidth && !hasHeight) // 只给定宽度
                {
                    height = width;
                }
            }
            catch
            {
                throw new Exception(StringTable.at(1942898125));
            }
        }

        /// <summary>
        /// 列表查询参数
        /// </summary>
        /// <param name="param">参数</param>
        /// <param name="catalogId">栏目编号</param>
        /// <param name="commonName">类别名称</param>
        /// <param name="search">搜索</param>
        /// <param name="sqlType">记录数</param>
        /// <returns></returns>
        private SqlBase BuildSqlQuery(string param, string catalogId, string commonName, string search, ref int sqlType)
        {
            try
            {
                int cid = 0;// 类别编号
                // Null or non-numeric catalogId becomes "0", which the fallback at 173 treats as
                // absent.
                int.TryParse(catalogId, out cid);
                catalogId = cid.ToString();

                SqlBase sql = new SqlBase(); //返回值
                WhereList where = null; //查询范围
                WhereList subWhere = null; //子级查询范围
                OrderList order = null; //排序
                int catalogType = 0;
                // An empty param is replaced by "nid,desc". The '|' parts are read by position:
                // [0] catalog list, [1] sort field, [2] direction, [3] sqlType, [4] catalog rule.
                param = string.IsNullOrEmpty(param) ? "nid,desc" : param;
                param += ",";
                string[] paramArr = param.Split('|');//{栏目,排序字段,排序方式,记录数,条件}
                // A param that starts with "||" together with a search filters only by name LIKE.
                // Catalog parsing is skipped, and sqlType keeps the caller's value.
                if ( param.IndexOf("||") == 0 && !string.IsNullOrEmpty(search))
                {
                    where = WhereList.Begin(Expression.WhereLike("name", search));
                }
                else
                {
                    string[] arr = paramArr[0].Split(',');
                    if (arr.Length == 0 || paramArr.Length < 0)
                    {
                        return new SqlBase();
                    }
                    // The fourth part is handed back through sqlType. Non-numeric text gives 0.
                    int.TryParse(paramArr[3], out catalogType);
                    sqlType = catalogType;
                    // The rule falls back to "auto" when there is no fifth part or it is empty.
                    string catalogRule = (4 >= paramArr.Length) ? "auto" : string.IsNullOrEmpty(paramArr[4]) ? "auto" : paramArr[4]; // 获取查询类型标识符
                    // Only the first comma-separated value of part [0] is used. If it is empty, a
                    // non-zero catalogId is used next, and then the first id FindCatalogIds finds
                    // for commonName. Example: param "|id|asc|10" with catalogId "12" filters on
                    // category 12.
                    string catarlogFilter = string.IsNullOrEmpty(param) ? string.Empty : arr[0]; // 类别编号筛选值(首值)
                    if (string.IsNullOrEmpty(catarlogFilter))
                    {
                        if (!string.IsNullOrEmpty(catalogId) && "0" != catalogId)
                        {
                            catarlogFilter = catalogId;
                        }
                        else
                        {
                            int[] arrayCategory = FindCatalogIds(commonName);
                            catarlogFilter = arrayCategory == null ? "0" : arrayCategory[0].ToString();
                        }
                    }

                    // 构建查询
                    if ("0" != catarlogFilter && !string.IsNullOrEmpty(catarlogFilter))
                    {
                        bool isSub = false; // 是否我子类关系
                        bool isSubSub = false; // 是否孙子关系
                        TreeList<CatalogTreeNode> totalCatalog = null;
                        TreeNode<CatalogTreeNode> findNodeCatalog = null;
                        // "auto" matches the category plus its visible children and grandchildren;
                        // "only" matches the category alone. "all" and "sub" seed with category_id
                        // = -1 and add visible children or visible grandchildren respectively. Any
                        // other rule sets no condition here.
                        if ("auto" == catalogRule)
                        {
                            if (!string.IsNullOrEmpty(search))
                            {
                                where = WhereList.Begin(Expression.WhereLike("name", search));
                                subWhere = WhereList.Begin(Expression.WhereEqual("category_id", catarlogFilter));
                            }
                            else
                            {
                                where = WhereList.Begin(Expression.WhereEqual("category_id", catarlogFilter));
                            }

                            isSub = true;
                            isSubSub = true;
                        }
                        else if ("only" == catalogRule)
                        {
                            if (!string.IsNullOrEmpty(search))
                            {
                                where = WhereList.Begin(Expression.WhereLike("name", search));
                                subWhere = WhereList.Begin(Expression.WhereEqual("category_id", catarlogFilter));
                            }
                            else
                            {
                                where = WhereList.Begin(Expression.WhereEqual("category_id", catarlogFilter));
                            }
                        }
                        else if ("all" == catalogRule)
                        {
                            if (!string.IsNullOrEmpty(search))
                            {
                                where = WhereList.Begin(Expression.WhereLike("name", search));
                                // The -1 seed gives the Or chain a starting point, so only the
                                // child ids added below widen the match; the category itself is
                                // not included under this rule.
                                subWhere = WhereList.Begin(Expression.WhereEqual("category_id", -1));
                            }
                            else
                            {
                                where = WhereList.Begin(Expression.WhereEqual("category_id", -1));
                            }
                            
                            isSub = true;
                        } else if ("sub"== catalogRule)
                        {
                            if (!string.IsNullOrEmpty(search))
                            {
                                where = WhereList.Begin(Expression.WhereLike("name", search));
                                subWhere = WhereList.Begin(Expression.WhereEqual("category_id", -1));
                            }else
                            {
                                where = WhereList.Begin(Expression.WhereEqual("category_id", -1));
                            }
                            isSubSub = true;
                            isSub = false;
                        }

                        if (isSub)
                        {
                            // Int64.Parse throws for a non-numeric filter taken from param; that
                            // exception and any failed node lookup surface as the wrapped
                            // exception at 330.
                            totalCatalog = LoadCatalogTree();
                            findNodeCatalog = totalCatalog.GetNode(Int64.Parse(catarlogFilter));
                            List<TreeNode<CatalogTreeNode>> childs = findNodeCatalog.Childs;
                            foreach (TreeNode<CatalogTreeNode> item in childs)
                            {
                                // Children with IsHidden equal to 1 are skipped. Each visible
                                // child id is added to subWhere when a search is present,
                                // otherwise to where.
                                if (1 != item.Value.IsHidden)
                                {
                                    if (subWhere == null)
                                    {
                                        where = where.Or(Expression.WhereEqual("category_id", item.Value.ID));
                                    }
                                    else
                                    { 
                                        subWhere = subWhere.Or(Expression.WhereEqual("category_id", item.Value.ID));
                                    }
                                }
                            }
                        }

                        if (isSubSub)
                        {
                            totalCatalog = LoadCatalogTree();
                            findNodeCatalog = totalCatalog.GetNode(Int64.Parse(catarlogFilter));
                            List<TreeNode<CatalogTreeNode>> childs = findNodeCatalog.Childs;
                            foreach (TreeNode<CatalogTreeNode> item in childs)
                            {
                                // This hidden test guards the nested if, so a hidden child's own
                                // children are never added, even when they are visible.
                                if (1 != item.Value.IsHidden)
                                if (item.Childs != null && item.Childs.Count != 0)
                                {
                                    foreach (TreeNode<CatalogTreeNode> subItem in item.Childs)
                                    {
                                        if (1 != subItem.Value.IsHidden)
                                        {
                                            if (subWhere == null)
                                            {
                                                where = where.Or(Expression.WhereEqual("category_id", subItem.Value.ID));
                                            }
                                            else
                                            {
                                                subWhere = subWhere.Or(Expression.WhereEqual("category_id", subItem.Value.ID));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(search))
                    {
                        where = WhereList.Begin(Expression.WhereLike("name", search));
                    }
                    else 
                    {
                        where = WhereList.Begin(Expression.WhereDefine("1=1"));
                    }

                    // subWhere exists only when both a search and a non-zero category filter are
                    // present.
                    if (subWhere != null)
                    {
                        where = where.AndChild(subWhere);
                    }
                }

                where = WhereList.Begin(Expression.WhereEqual("is_hidden", "0")).AndChild(where);

                // Only the exact text "desc" sorts descending. The sort field is limited to name,
                // id or sort, so no other text from param reaches the order clause; anything else
                // sorts by id.
                bool isDesc = "desc" == paramArr[2];
                string sortText = string.Empty;
                switch (paramArr[1])
                {
                    case "name": sortText = "name"; break;
                    case "id": sortText = "id"; break;
                    case "sort": sortText = "sort"; break;
                    case "": sortText = "id"; break;
                    default: sortText = "id"; break;
                }
                order = isDesc ? OrderList.Begin(Expression.OrderDesc(sortText)) : OrderList.Begin(Expression.OrderAsc(sortText));

                sql.Wheres = where;
                sql.Orders = order;

                return sql;
            }
            catch (Exception ex)
            { 
                // The rethrown exception carries the inputs and the original message only; the
                // original exception is not attached as InnerException.
                throw new Exception(string.Format("错误信息：参数{0},分类编号{1},类别名称{2}, 搜索:{3} => {4}", param, catalogId, commonName, search, ex.Message));
            }
        }

        /// <summary>
        /// 搜索参数
        /// </summary>
        /// <param name="catalogId">栏目编号</param>
        /// <param name="order">排序</param>
        /// <param name="record">层级规则</param>
        /// <returns></returns>
        private SqlBase BuildChildNodesQuery(int catalogId, OrderList order, int record)
        {
            TreeList<CatalogTreeNode> catalogs = null; //栏目
            TreeNode<CatalogTreeNode> catalog = null; //栏目

            WhereList where = null; //返回值

            SqlBase sql = new SqlBase();
            sql.Orders = order;

            bool isFind = false;
            // The node is looked up by catalogId, and catalogs starts as that node's direct
            // children.
            TreeList<CatalogTreeNode> totalCatalog = LoadCatalogTree();
            catalog = totalCatalog.GetNode(catalogId);
            catalogs = catalog.Childs;
            // With record 1 and a node that has no children, the node itself becomes the only
            // entry, so the filter matches its own category.
            if (catalogs != null && catalogs.Count == 0 && 1 == record)
            {
                catalogs = new TreeList<CatalogTreeNode>();
                catalogs.Add(catalog);    
                if (catalogs != null && catalogs.Count != 0)
                {
                    isFind = true;
                }
            }
            else
            {
                isFind = true;
            }

            // An empty children list with record other than 1 still sets isFind, but the loops add
            // nothing and Wheres stays null.
            if (isFind)
            {
                int index = 0;
                // Record 2 ORs each direct child id. Other records expand children: a leaf child
                // adds its own id, and a child with children adds those children's ids instead.
                // Example: node 5 with leaf 6 and child 7 holding 8 and 9 gives 6 OR 7 under
                // record 2, otherwise 6 OR 8 OR 9.
                if (2 == record)
                {
                    foreach (TreeNode<CatalogTreeNode> item in catalogs)
                    {
                        // The first id starts the list with Begin and later ids are ORed onto it.
                        // Hidden flags are not checked in this method.
                        if (0 == index)
                        {
                            where = WhereList.Begin(Expression.WhereEqual("category_id", item.Value.ID));
                        }
                        else
                        {
                            where = where.Or(Expression.WhereEqual("category_id", item.Value.ID));
                        }
                        index++;
                    }
                }
                else
                {
                    int subIndex = 0;

                    foreach (TreeNode<CatalogTreeNode> item in catalogs)
                    {
                        if (item.Childs!=null && item.Childs.Count == 0)
                        {
                            if (subIndex == 0)
                            {
                                where = WhereList.Begin(Expression.WhereEqual("category_id", item.Value.ID));
                            }
                            else
                            {
                                where = where.Or(Expression.WhereEqual("category_id", item.Value.ID));
                            }
                            subIndex++;
                        }
                        else
                        {
                            foreach (TreeNode<CatalogTreeNode> subItem in item.Childs)
                            {
                                if (subIndex == 0)
                                {
                                    where = WhereList.Begin(Expression.WhereEqual("category_id", subItem.Value.ID));
                                }
                                else
                                {
                                    where = where.Or(Expression.WhereEqual("category_id", subItem.Value.ID));
                                }
                                subIndex++;
                            }
                        }
                    }
                }
            }

            sql.Wheres = where;
            return sql;
        }

        /// <summary>
        /// 构建父节点编号
        /// </summary>
        /// <param name="url">栏目路径</param>
        /// <returns></returns>
        private int[] FindCatalogIds(string url)
        {
            // Up to three site ids are returned in match order; unused slots stay 0.
            int[] returnValue = new int[3] { 0, 0, 0 };//返回值
            int index = -1;//计数器
            LoadCatalogSites();
            if (catalogSites != null)
            {
                // A leading '/' and any query string are removed. Example: "/news?page=2" becomes
                // "news", which matches sites whose Url starts with "news/" in any casing.
                url = string.IsNullOrEmpty(url) ? string.Empty : '/' == url[0] ? url.Substring(1, url.Length - 1) : url;
                string[] ary = url.Split('?');
                url = ary[0];
                int c = 0;
                foreach (CatalogSite item in catalogSites)
                {
                    if (item.Url.ToLower().IndexOf(url.ToLower() + "/") == 0)
                    {
                        // index holds the ParentId of the last accepted site. A match is skipped
                        // when it shares that ParentId, and the first match is always taken. The
                        // result depends on the order of catalogSites.
                        if (index != item.ParentId || -1 == index)
                        {
                            returnValue[c] = item.Id;
                            index = item.ParentId;
                            c++;
                            if (3 == c)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 分页读取数据
        /// </summary>
        /// <param name="where">查询条件</param>
        /// <param name="skipMaxValue">记录总数</param>
        /// <param name="currIndex">当前页</param>
        /// <param name="pageSize">每页记录</param>
        /// <param name="list">主记录</param>
        /// <param name="listSub">明细记录</param>
        private void LoadPagedData<T,K>(SqlBase where, ref int skipMaxValue, int currIndex, int pageSize, ref List<T> list, ref List<K> listSub)where T:DataBase
        {
            IORM ormLocal = new ORMManager();
            // The branch is chosen by the runtime type of list, so a null list, or a T other than
            // Article or Product, leaves every ref argument unchanged.
            if (list is List<Article>)
            {
                // The count query runs only when skipMaxValue is 0. A caller can pass a known
                // total to skip it, and the total is also handed to the paging read.
                skipMaxValue = (0 == skipMaxValue) ? ormLocal.FindCountBys<Article>(DBSource.Main, where.Wheres) : skipMaxValue;
                List<Article> local = ormLocal.FindPagingBys<Article>(DBSource.Main, where.Wheres, where.Orders, pageSize, currIndex, skipMaxValue);
                list = local as List<T>;
                // Details are read only when the caller passes a non-null listSub. The -1 seed
                // lets each article id be ORed on, and rows are ordered by sort. If K is not
                // ArticleDetail, the as-cast leaves listSub null.
                if (listSub != null)
                {
                    WhereList wholeItems = WhereList.Begin(Expression.WhereEqual("article_id", -1));
                    foreach (Article item in local)
                    {
                        wholeItems = wholeItems.Or(Expression.WhereEqual("article_id", item.Id));
                    }

                    List<ArticleDetail> subDetails = ormLocal.FindBys<ArticleDetail>(DBSource.Main, wholeItems, OrderList.Begin(Expression.OrderAsc("sort")));
                    listSub = subDetails as List<K>;
                   
                    return;
                }
            }
            else if (list is List<Product>)
            {
                // Same steps as the article branch, using product_id and ProductDetail.
                skipMaxValue = (0 == skipMaxValue) ? ormLocal.FindCountBys<Product>(DBSource.Main, where.Wheres) : skipMaxValue;
                List<Product> local = ormLocal.FindPagingBys<Product>(DBSource.Main, where.Wheres, where.Orders, pageSize, currIndex, skipMaxValue);
                list = local as List<T>;
                if (listSub != null)
                {
                    WhereList wholeItems = WhereList.Begin(Expression.WhereEqual("product_id", -1));
                    foreach (Product item in local)
                    {
                        wholeItems = wholeItems.Or(Expression.WhereEqual("product_id", item.Id));
                    }
                    List<ProductDetail> details = ormLocal.FindBys<ProductDetail>(DBSource.Main, wholeItems, OrderList.Begin(Expression.OrderAsc("sort")));
                    listSub = details as List<K>;
                }
            }
        }

        /// <summary>
        /// 编辑链接
        /// </summary>
        /// <param name="innerHtml">块</param>
        /// <param name="need">是否补充域名</param>
        /// <returns></returns>
        private string ResolveDomainUrl(string innerHtml, bool need)
        {
            GlobalContext ctx = new GlobalContext();
            if (need)
            {
                // The placeholder is matched in any casing; the rest of the block keeps its own.
                // The relative path is inserted only when it is longer than one character and the
                // domain plus "/" does not already end with it. Otherwise only the domain and "/"
                // are used.
                if (!string.IsNullOrEmpty(ctx.SysDomain) && !string.IsNullOrEmpty(ctx.SysRelativeUrl) && 1<ctx.SysRelativeUrl.Length && ctx.SysDomain.Length + 1 - ctx.SysRelativeUrl.Length != (ctx.SysDomain.ToLower() + "/").IndexOf(ctx.SysRelativeUrl.ToLower()))
                {
                    return Regex.Replace(innerHtml, Regex.Escape("$siteurl$"), string.Format("{0}{1}/",ctx.SysDomain.ToLower(),ctx.SysRelativeUrl.ToLower()), RegexOptions.IgnoreCase);
                }
                return Regex.Replace(innerHtml, Regex.Escape("$siteurl$"), string.Format("{0}/", ctx.SysDomain.ToLower()), RegexOptions.IgnoreCase);
            }
            else
            {
                // Same test as the branch above. Here the placeholder must appear exactly as
                // "$siteUrl$", because string.Replace is case-sensitive.
                if (!string.IsNullOrEmpty(ctx.SysDomain) && !string.IsNullOrEmpty(ctx.SysRelativeUrl) && 1 < ctx.SysRelativeUrl.Length && ctx.SysDomain.Length + 1 - ctx.SysRelativeUrl.Length != (ctx.SysDomain.ToLower() + "/").IndexOf(ctx.SysRelativeUrl.ToLower()))
                {
                    return innerHtml.Replace("$siteUrl$", string.Format("{0}{1}/", ctx.SysDomain.ToLower(), ctx.SysRelativeUrl.ToLower()));
                }
                return innerHtml.Replace("$siteUrl$", string.Format("{0}/", ctx.SysDomain.ToLower()));  
            }
        }

        /// <summary>
        /// 构建栏目树
        /// </summary>
        /// <param name="sites">栏目数据</param>
        /// <param name="parentId">父级编号</param>
        /// <returns></returns>
        private TreeList<CatalogTreeNode> BuildCatalogTree(List<CatalogSite> sites, int parentId)
        {
            ITree<List<CatalogTreeNode>, CatalogTreeNode> tree = new TreeManager<List<CatalogTreeNode>, CatalogTreeNode>();
            List<CatalogTreeNode> nodes = new List<CatalogTreeNode>();
            // A random key gives each call its own tree entry in the TreeManager. The key is
            // prefixed with a StringTable value both when it is stored and when it is read back.
            string treeKey = StringHelper.GetRandomDoubleString(); // 树型标识符
            foreach (CatalogSite item in sites)
            {
                // Each site becomes a node with the two trailing constructor arguments fixed at 0.
                nodes.Add(new CatalogTreeNode(item.Id, item.Name, item.ParentId, item.Sort, item.Bind, item.Url, 0, 0));
            }
            tree.Add(StringTable.at(1942897882) + treeKey, nodes);
            // parentId 0 returns the whole tree; any other id returns only that node's children.
            if (parentId != 0)
            {
                return tree.GetChilds(StringTable.at(1942897882) + treeKey, parentId);
            }
            return tree.Get(StringTable.at(1942897882) + treeKey);
        }

        /// <summary>
        /// 规范化关键字
        /// </summary>
        /// <param name="value">输入值</param>
        /// <param name="isNumber">是否数字</param>
        /// <returns></returns>
        private string NormalizeKey(string value, bool isNumber)
        {
            // In number mode, text that does not parse gives "0". Surrounding spaces are accepted,
            // so " 7" gives "7" and "12a" gives "0".
            if (isNumber)
            {
                int number = 0;
                int.TryParse(value, out number);
                return number.ToString();
            }
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // The value is lowercased first, and then fourteen StringTable substrings are removed
            // in this order. Because removal can join neighbouring text, reordering the calls can
            // change the result.
            return value.ToLower()
                .Replace(StringTable.at(1942897710), string.Empty)
                .Replace(StringTable.at(1942897703), string.Empty)
                .Replace(StringTable.at(1942897722), string.Empty)
                .Replace(StringTable.at(1942897672), string.Empty)
                .Replace(StringTable.at(1942897692), string.Empty)
                .Replace(StringTable.at(1942897682), string.Empty)
                .Replace(StringTable.at(1942897760), string.Empty)
                .Replace(StringTable.at(1942897780), string.Empty)
                .Replace(StringTable.at(1942897738), string.Empty)
                .Replace(StringTable.at(1942897731), string.Empty)
                .Replace(StringTable.at(1942897745), string.Empty)
                .Replace(StringTable.at(1942897568), string.Empty)
                .Replace(StringTable.at(1942884930), string.Empty)
                .Replace(StringTable.at(1942884313), string.Empty);
        }

        /// <summary>
        /// 构建相关参数
        /// </summary>
        /// <param name="mode">模式</param>
        /// <param name="domainSet">域名规则</param>
        /// <param name="resizeText">缩放规则文本</param>
        /// <param name="pagingText">分页数目文本</param>
        /// <param name="widthText">宽度文本</param>
        /// <param name="heightText">高度文本</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="resizeSet">缩放规则</param>
        /// <param name="pagingCount">分页数目</param>
        /// <param name="needDomain">是否需要域名前缀</param>
        /// <param name="defaultWidth">宽度默认</param>
        /// <param name="defaultHeight">高度默认</param>
        /// <param name="defaultResize">缩放默认</param>
        /// <param name="defaultPaging">分页默认</param>
        private void ApplyPagingSettings(string mode, string domainSet, string resizeText, string pagingText, string widthText, string heightText, ref int width, ref int height, ref string resizeSet, ref int pagingCount, ref bool needDomain, int defaultWidth, int defaultHeight, string defaultResize, int defaultPaging)
        {
            try
            {
                // needDomain is only ever set to true here, so the caller's initial value survives
                // otherwise. A non-empty domainSet must match one of two StringTable values; an
                // empty domainSet with a non-empty resizeText also turns it on.
                if (!string.IsNullOrEmpty(domainSet)) // 域名前缀应用
                {
                    if (StringTable.at(1942886158) == domainSet || StringTable.at(1942885063) == domainSet)
                    {
                        needDomain = true;
                    }
                }
                else if (!string.IsNullOrEmpty(resizeText))
                {
                    needDomain = true;
                }

                // Only the first and last entry of each limit array are read below. A mode
                // matching the StringTable value uses the smaller limits; a null mode throws and
                // is rethrown as the generic exception at 667.
                int[] widthLimits = new int[] { 200, 500, 900 };
                int[] heightLimits = new int[] { 2000, 3000, 5000 };
                if (StringTable.at(1942897595) == mode.ToLower())
                {
                    widthLimits = new int[] { 1, 30, 60 };
                    heightLimits = new int[] { 1, 1000, 2000 };
                }

                // Unparsable or 0 uses the default, a negative value takes the low limit, and a
                // value above 99999 takes the high limit. Example: "-5" gives 200 and "150000"
                // gives 900. "9999999999" overflows int, fails to parse, and falls back to the
                // default.
                int.TryParse(widthText, out width);
                width = width == 0 ? defaultWidth : width;
                width = 0 > width ? widthLimits[0] : width;
                width = 99999 < width ? widthLimits[2] : width;

                int.TryParse(heightText, out height);
                height = height == 0 ? defaultHeight : height;
                height = 0 > height ? heightLimits[0] : height;
                height = 99999 < height ? heightLimits[2] : height;

                // resizeText, lowercased, must equal one of four StringTable values, otherwise
                // defaultResize is used.
                List<string> list = new List<string>(new string[] { StringTable.at(1942882155), StringTable.at(1942897540), StringTable.at(1942897560), StringTable.at(1942897555) });
                resizeSet = resizeText.ToLower();
                resizeSet = !list.Contains(resizeSet) ? defaultResize : resizeSet; // 图片size属性

                // A paging count of exactly 1 forces height to 0, after the height clamping above.
                int.TryParse(pagingText, out pagingCount); // 分页数目
                pagingCount = pagingCount == 0 ? defaultPaging : pagingCount;
                if (1 == pagingCount)
                {
                    height = 0;
                }
            }
            catch
            {
                throw new Exception(StringTable.at(1942897636));
            }
        }

        /// <summary>
        /// 压缩图片
        /// </summary>
        /// <param name="mode">缩略图大小生成模式</param>
        /// <param name="source">源图片</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="watermark">是否添加水印</param>
        /// <param name="target">生成图片</param>
        private void CompressImage(string mode, string source, int width, int height, bool watermark, ref string target)
        {
            IImage image = new ImageManager();
            // mode is compared against pairs of StringTable values. The first match returns source
            // unchanged, and the others pick Cut, Auto, Width or WidthHeight; any unmatched mode
            // also returns source. Some of these values are also compared in ApplyPagingSettings
            // and FormatArticleInfo.
            if (StringTable.at(1942886150) == mode)
            {
                target = source;
                return;
            }
            if (StringTable.at(1942886158) == mode || StringTable.at(1942897651) == mode)
            {
                // The incoming target is passed as the output location, and the returned path
                // replaces it. width and height are passed by ref but are this method's copies, so
                // any sizes adjusted by CompressAuto do not reach the caller.
                target = image.CompressAuto(source, target, ref width, ref height, 100, watermark, ImageCompressMode.Cut);
                return;
            }
            if (StringTable.at(1942885063) == mode || StringTable.at(1942897611) == mode)
            {
                target = image.CompressAuto(source, target, ref width, ref height, 100, watermark, ImageCompressMode.Auto);
                return;
            }
            if (StringTable.at(1942884873) == mode || StringTable.at(1942897603) == mode)
            {
                target = image.CompressAuto(source, target, ref width, ref height, 100, watermark, ImageCompressMode.Width);
                return;
            }
            if (StringTable.at(1942898230) == mode || StringTable.at(1942897620) == mode)
            {
                target = image.CompressAuto(source, target, ref width, ref height, 100, watermark, ImageCompressMode.WidthHeight);
                return;
            }
            target = source;
        }

        /// <summary>
        /// 构建链接
        /// </summary>
        /// <param name="link">链接</param>
        /// <param name="title">标题</param>
        /// <param name="target">打开方式</param>
        /// <param name="query">请求参数</param>
        /// <returns></returns>
        private string[] BuildHrefParts(string link, string title, string target, string query)
        {
            // LoadSettings runs first so that ctx.SysSetting can be read below.
            LoadSettings();
            GlobalContext ctx = new GlobalContext();
            string[] hrefParts = null;
            // Callers get two elements for an empty or special link and three elements otherwise.
            if (string.IsNullOrEmpty(link))
            {
                return new string[2] { string.Empty, string.Empty };
            }
            if (StringTable.at(1942897453) == link)
            {
                return new string[2] { string.Format(StringTable.at(1942897465), link), StringTable.at(1942887632) };
            }
            // When the link contains the StringTable marker, every '?' in query becomes '&' so the
            // query can be appended to an existing one.
            if (-1 != link.IndexOf(StringTable.at(1942886646)))
            {
                query = query.Replace('?', '&');
            }
            // With fast loading on, the link is rewritten: a contained marker is replaced, an
            // exact match is swapped for a fixed link, and a link starting with the marker keeps
            // only the text after its first twelve characters inside a format.
            if (1 == ctx.SysSetting.IsFastload)
            {
                if (-1 != link.IndexOf(StringTable.at(1942897414)))
                {
                    link = link.Replace(StringTable.at(1942897414), StringTable.at(1942897533));
                }
                else if (StringTable.at(1942897426) == link)
                {
                    link = StringTable.at(1942897481);
                }
                else if (link.IndexOf(StringTable.at(1942897426)) == 0)
                {
                    link = string.Format(StringTable.at(1942897492), link.Substring(12, link.Length - 12));
                }
            }
            // With URL rewriting on, link and query are joined and passed through RewriteUrl, so
            // GetHrefArr gets an empty query; otherwise the query is passed separately.
            if (1 == ctx.SysSetting.IsUrlRewrite)
            {
                hrefParts = StringHelper.GetHrefArr(RewriteUrl(link + query), title, target, string.Empty);
            }
            else
            {
                hrefParts = StringHelper.GetHrefArr(link, title, target, query);
            }
            // A null result from GetHrefArr becomes three empty strings. Otherwise the first three
            // elements are copied into a new array.
            if (hrefParts == null)
            {
                return new string[3] { string.Empty, string.Empty, string.Empty };
            }
            return new string[3] { hrefParts[0], hrefParts[1], hrefParts[2] };
        }
    }
}
