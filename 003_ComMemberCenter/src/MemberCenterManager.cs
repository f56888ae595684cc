/*
 * Serves the member-center storefront: it builds the product grid page, the paged product data,
 * the product detail and purchase windows, and it records orders. Each public entry point first
 * asks the permission proxy `_permit` for Browse, and trading calls also ask for Create. It then
 * reads products, orders and pay settings through the ORM and repositories. Prices are scaled by
 * the current user's discount from `GetPermission`, and the result is returned as shortened JSON
 * or HTML. `GetDataPaging` writes the static `dataCount`, which `GetMemberCenter` later passes to
 * the grid shell. Catalog paths resolve against a cached shop tree that `InitShopTree` seeds on
 * first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Any;
using Any.Engine;
using Any.Com;
using Com_User;
using Any.Model;
using Any.Helper;
using Any.IO;
using Any.Core;
using Any.Core.ORM;
using Any.Core.AOPProcessor;
using Any.Arithmetic;
using Any.Arithmetic.Tree;

namespace Com_MemberCenter
{
    /// <summary>
    /// 会员中心插件
    /// </summary>
    public class MemberCenterManager : Any.Engine.ILang, IPlugin, IRights
    {
        /// <summary>
        /// Permission gate shared by every public entry point. Browse is checked first, and trading
        /// calls also need Create; because `&amp;&amp;` short-circuits, Create is only asked when
        /// Browse passed. A false result sends the caller down the no-permission branch. In the
        /// window and order methods that branch has status 2.
        /// </summary>
        private IMemberCenterPermit _permit = AopManager.CreateDynaProxy<IMemberCenterPermit>(new MemberCenterPermit(), new Any.Core.AOPProcessor.PermissionProcessor());

        /// <summary>
        /// Static, so it is shared by all instances and requests in the process. It starts at -1,
        /// is overwritten by each `GetDataPaging` call with the total matching product count, and
        /// is read by `GetMemberCenter` when it builds the grid shell. The value there is whatever
        /// the most recent paging call left.
        /// </summary>
        private static int dataCount = -1;
        /// <summary>
        /// Static cache filled by `ConstInit` from the first pay-setting row. Once it holds a
        /// non-empty value it is never re-read, so later changes to the settings are not picked up
        /// by this process.
        /// </summary>
        private static string _alipayAccount = string.Empty;

        #region 接口实现
        /// <summary>
        /// 获取会员中心
        /// </summary>
        /// <returns></returns>
        public string GetMemberCenter()
        {
            // Builds the grid page shell: head markup, column definitions and script include, all
            // handed to the web stage. On denied browse it returns a resolved prefix followed by
            // the no-permission tip instead.
            string ret = string.Empty;

            try
            {
                bool result = _permit.Browse();

                if (result)
                {
                    // Loads the cached account before rendering. Nothing else in this method
                    // depends on the order of this call.
                    ConstInit();

                    StringBuilder cssHtml = new StringBuilder();
                    StringBuilder scriptHtml = new StringBuilder();
                    StringBuilder hiddenHtml = new StringBuilder();

                    IORM orm = new ORMManager();
                    // Only the first row of the ordered result is used below. A null or empty
                    // result keeps the default first path.
                    List<PaySetting> paySettings = orm.FindBy<PaySetting>(DBSource.Plugin, Expression.WhereEqual(TextResolver.ap(1196909171), TextResolver.ap(1196908635)), Expression.OrderAsc(TextResolver.ap(1196909171)));
                    // Default entry path. It is kept when there are no settings or when
                    // ShopFristPath is outside 0..3.
                    string firstPath = TextResolver.ap(1196908579);
                    if (null == paySettings || 0 == paySettings.Count)
                    {
                        firstPath = TextResolver.ap(1196908579);
                    }
                    else
                    {
                        PaySetting paySetting = paySettings[0];
                        // Maps ShopFristPath onto one of the four root names that `InitShopTree`
                        // seeds: 0 gives node 1, 1 gives node 3, 2 gives node 2 and 3 gives node
                        // 4. For example, a value of 3 selects node 4's name. `GetDataPaging` then
                        // resolves that name to id 4 and applies its order-type filter.
                        if (0 == paySetting.ShopFristPath)
                        {
                            firstPath = TextResolver.ap(1196908579);
                        }
                        else if (1 == paySetting.ShopFristPath)
                        {
                            firstPath = TextResolver.ap(1196908596);
                        }
                        else if (2 == paySetting.ShopFristPath)
                        {
                            firstPath = TextResolver.ap(1196908549);
                        }
                        else if (3 == paySetting.ShopFristPath)
                        {
                            firstPath = TextResolver.ap(1196908554);
                        }
                    }

                    // Paths are resolved relative to the site root so the generated markup works
                    // from any page depth.
                    string RelativeRootPath = IOHelper.GetRelativeRootPath("app/appsystem/");

                    string jsPath = IOHelper.GetRelativeRootPath(string.Format(TextResolver.ap(1196908782), TextResolver.ap(1196909134)));

                    string imagePath = IOHelper.GetRelativeRootPath(string.Format(TextResolver.ap(1196908792)));

                    // Index handed to the head template at the append below. It is fixed at 0
                    // here.
                    int defaultIndex = 0;

                    // Head and style markup is assembled in this exact order. Templates that take
                    // arguments receive paths, counts or nested markup through `string.Format`.
                    cssHtml.Append(TextResolver.ap(1196908766));
                    cssHtml.Append(string.Format(TextResolver.ap(1196908720), 2));
                    cssHtml.Append(string.Format(TextResolver.ap(1196908675), 1));
                    cssHtml.Append(string.Format(TextResolver.ap(1196908700), 1));
                    cssHtml.Append(TextResolver.ap(1196908905));
                    cssHtml.Append(TextResolver.ap(1196908915));
                    cssHtml.Append(string.Format(TextResolver.ap(1196908885), RelativeRootPath));
                    cssHtml.Append(string.Format(TextResolver.ap(1196908833), string.Format(TextResolver.ap(1196908860), jsPath)));
                    cssHtml.Append(string.Format(TextResolver.ap(1196908816), string.Format(TextResolver.ap(1196909026), imagePath)));

                    // Extra head fragments are built separately and then embedded as one argument
                    // of a `cssHtml` template. A template line appears twice, so the output
                    // contains it twice.
                    StringBuilder extendHeadHtml = new StringBuilder();
                    extendHeadHtml.Append(string.Format(TextResolver.ap(1196909049)));
                    extendHeadHtml.Append(string.Format(TextResolver.ap(1196908962)));
                    extendHeadHtml.Append(string.Format(TextResolver.ap(1196910143)));
                    extendHeadHtml.Append(string.Format(TextResolver.ap(1196910082)));
                    extendHeadHtml.Append(TextResolver.ap(1196910274));
                    extendHeadHtml.Append(string.Format(TextResolver.ap(1196910143)));

                    cssHtml.Append(string.Format(TextResolver.ap(1196910301)));
                    cssHtml.Append(string.Format(TextResolver.ap(1196910254)));
                    cssHtml.Append(string.Format(TextResolver.ap(1196910212), extendHeadHtml.ToString()));
                    cssHtml.Append(string.Format(TextResolver.ap(1196910238), defaultIndex));
                    cssHtml.Append(string.Format(TextResolver.ap(1196910442), firstPath));

                    // The three arrays below are parallel: index i of keys, styles and localized
                    // names describes the same grid column. All three are joined with the same
                    // separator, so adding or removing a column means editing all three at the
                    // same position.
                    string titleKey = TextResolver.ap(1196910401);
                    string[] columnKeys = new string[]
                    {
                        TextResolver.ap(1196909460),
                        TextResolver.ap(1196909189),
                        TextResolver.ap(1196909229),
                        TextResolver.ap(1196909202),
                        TextResolver.ap(1196909418),
                        TextResolver.ap(1196909386),
                        TextResolver.ap(1196909347)
                    };
                    string[] columnStyles = new string[]
                    {
                        TextResolver.ap(1196910417),
                        TextResolver.ap(1196910424),
                        TextResolver.ap(1196910370),
                        TextResolver.ap(1196910389),
                        TextResolver.ap(1196910389),
                        TextResolver.ap(1196910370),
                        TextResolver.ap(1196910399)
                    };
                    // Localized column headers. A key with no language entry yields an empty
                    // header because `GetNodeName` returns an empty string for unknown keys.
                    string[] columnNames = new string[columnKeys.Length];
                    for (int i = 0; i < columnKeys.Length; i++)
                    {
                        columnNames[i] = GetNodeName(columnKeys[i]);
                    }

                    // The page title comes from the language store. The following templates set
                    // the default sort field, the grid parameters and the joined column
                    // definitions.
                    cssHtml.Append(string.Format(TextResolver.ap(1196910337), GetNodeName(titleKey)));
                    cssHtml.Append(string.Format(TextResolver.ap(1196910367), TextResolver.ap(1196909347)));
                    cssHtml.Append(string.Format(TextResolver.ap(1196910570), TextResolver.ap(1196910529)));
                    cssHtml.Append(string.Format(TextResolver.ap(1196910549), string.Empty));
                    cssHtml.Append(string.Format(TextResolver.ap(1196910498), string.Join(TextResolver.ap(1196910468), columnKeys)));
                    cssHtml.Append(string.Format(TextResolver.ap(1196910478), string.Join(TextResolver.ap(1196910468), columnNames)));
                    cssHtml.Append(string.Format(TextResolver.ap(1196909667), string.Join(TextResolver.ap(1196910468), columnStyles)));
                    cssHtml.Append(string.Format(TextResolver.ap(1196909633)));
                    cssHtml.Append(TextResolver.ap(1196908905));

                    // Script include for this plugin. The second argument is the plugin key
                    // lowercased, which must match the script file name the template builds.
                    scriptHtml.Append(string.Format(TextResolver.ap(1196909649), jsPath, TextResolver.ap(1196909134).ToLower()));
                    IWebStage webStage = new WebStageManager();
                    // Hands everything to the web stage. The static `dataCount` is passed as-is,
                    // so before any paging call it is -1.
                    ret = webStage.GetHtmlForWebGridInit(TextResolver.ap(1196909134), GetNodeName(TextResolver.ap(1196909134)), false, dataCount, string.Empty, cssHtml.ToString(), scriptHtml.ToString(), hiddenHtml.ToString());
                }
                else
                {
                    // Denied browse: no markup is built, and the result is a resolved prefix plus
                    // the login-aware no-permission tip.
                    ret = TextResolver.ap(1196908618) + GetNoPermissionTipHtml();
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with its message and then rethrown as a new Exception
                // carrying only that formatted text.
                string error_str = string.Format("获取会员中心异常【{0}】", ex.Message);
                ILog log = new LogManager(); log.Append(error_str, LogLevel.Error);
                throw new Exception(error_str);
            }

            return ret;
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="gridMode">视图模式 1:大图视图 2:小图视图 3:列表视图</param>
        /// <param name="catalogPath">目录级</param>
        /// <param name="pageIndex">当前页</param>
        /// <param name="pageSize">每页数</param>
        /// <param name="sortKey">排序字段</param>
        /// <param name="isAsc">是否升序</param>
        /// <param name="where">搜索关键字</param>
        /// <param name="pathTreeKey">指定路径</param>
        /// <returns></returns>
        public string GetDataPaging(int gridMode, string catalogPath, int pageIndex, int pageSize, string sortKey, bool isAsc, string where, string pathTreeKey)
        {
            // Null becomes empty so the Split below cannot fail.
            catalogPath = string.IsNullOrEmpty(catalogPath) ? string.Empty : catalogPath;

            // Only the part before the first '-' is used. For example, "x-3" becomes "x".
            catalogPath = catalogPath.Split('-')[0];
            // The sort key goes through the same stripping filter as search keywords: lowercased,
            // with listed substrings removed. Null or empty passes through unchanged.
            sortKey = GetShopPaging(sortKey);

            // Base condition that every query starts from, before type-specific conditions are
            // added.
            WhereList wheres = WhereList.Begin(Expression.WhereGt(TextResolver.ap(1196909588), TextResolver.ap(1196909796)));
            TreeList<ShopTreeNode> shopTree = this.InitShopTree();
            catalogPath = TreeHelper.GetPathHeadRemove(catalogPath, new string[] { TextResolver.ap(1196909804) });
            // Resolves the path to a shop tree node id after removing the listed head segment. A
            // numeric path returns its number directly, and an unknown name gives 0. The id then
            // selects the product filter below.
            int shopFatherTypeOrder = (int)GetTreeValue(shopTree, catalogPath, 0);

            // The whole tree is serialized and fingerprinted. The client echoes the fingerprint
            // back as `pathTreeKey`, which lets the response omit the tree JSON when the
            // fingerprints match. This requires the digest string to be at least 16 characters
            // long.
            string json = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<List<TreeNode>>(GetTreeValue(shopTree)));
            string keyMd5 = SecurityHelper.GetMD5(json).Substring(6, 10).ToUpper();//取中间10位

            IUser userEngin = new UserManager();
            User user = userEngin.GetUser();
            IORM orm = new ORMManager();
            // The permission array may be null. In that case TryParse receives null, `permitType`
            // stays 0, and every discounted price on this page becomes 0.
            string[] permit = GetPermission(user.Id);
            int permitType = 0;
            int.TryParse(null == permit ? null : permit[1], out permitType);

            // `permit[1]` is read as a whole percentage and turned into a factor. For example,
            // "85" gives 0.85; the formatting round trip then rounds the factor and also yields a
            // double copy for price arithmetic.
            decimal permitDiscount = Convert.ToDecimal((double)permitType / 100);

            string permitDiscountStr = permitDiscount.ToString(TextResolver.ap(1196909814));
            decimal.TryParse(permitDiscountStr, out permitDiscount);

            double permitDiscountDou = 0;
            double.TryParse(permitDiscountStr, out permitDiscountDou);

            // Node id 4 requires the second field to equal the resolved value. Every other id
            // requires it to be greater, and ids 2 and 3 then add a greater-than or an equals test
            // on the base field. Id 1 and unmatched paths (0) get only the greater-than test.
            if (4 == shopFatherTypeOrder)
            {
                wheres = wheres.And(Expression.WhereEqual(TextResolver.ap(1196909418), TextResolver.ap(1196909796)));
            }
            else
            {
                wheres = wheres.And(Expression.WhereGt(TextResolver.ap(1196909418), TextResolver.ap(1196909796)));
                if (2 == shopFatherTypeOrder)
                {
                    wheres = wheres.And(Expression.WhereGt(TextResolver.ap(1196909588), TextResolver.ap(1196908635)));
                }
                else if (3 == shopFatherTypeOrder)
                {
                    wheres = wheres.And(Expression.WhereEqual(TextResolver.ap(1196909588), TextResolver.ap(1196908635)));
                }
            }

            // For the special root path or an empty path, the keyword LIKE is added only when
            // `where` is non-empty. For any other path the LIKE is always added, using the
            // filtered keyword.
            WhereList whereList = null;
            if (null != wheres)
            {
                whereList = ((TextResolver.ap(1196909817) == catalogPath.ToLower() || string.IsNullOrEmpty(catalogPath))
                    ?
                        string.IsNullOrEmpty(where) ? wheres : WhereList.Begin(Expression.WhereLike(TextResolver.ap(1196909763), GetShopPaging(where))).AndChild(wheres)
                    :
                        WhereList.Begin(Expression.WhereLike(TextResolver.ap(1196909763), GetShopPaging(where))).AndChild(wheres));
            }
            else
            {
                whereList = ((TextResolver.ap(1196909817) == catalogPath.ToLower() || string.IsNullOrEmpty(catalogPath))
                    ?
                        string.IsNullOrEmpty(where) ? null : WhereList.Begin(Expression.WhereLike(TextResolver.ap(1196909763), GetShopPaging(where)))
                    :
                        WhereList.Begin(Expression.WhereLike(TextResolver.ap(1196909763), GetShopPaging(where))));
            }

            // This list stays null when `pageSize` is 0, and all per-product loops below then
            // skip.
            List<Product> productList = null;

            // Overwrites the shared static count. A null condition counts every product, and any
            // other condition counts the filtered set.
            dataCount = null == whereList ? orm.FindAllCount<Product>(DBSource.Main) : orm.FindCountBys<Product>(DBSource.Main, whereList);

            if (0 != pageSize)
            {
                // The count just computed is passed so the ORM can page without counting again.
                productList = orm.FindPagingBys<Product>(DBSource.Main, whereList, OrderList.Begin(isAsc ? Expression.OrderAsc(sortKey) : Expression.OrderDesc(sortKey)), pageSize, pageIndex, dataCount);
            }

            // Parallel per-product lists for the grid helper. Entry i of each list belongs to
            // `productList[i]`.
            List<string> ids = new List<string>();
            List<string> titles = new List<string>();
            List<string> images = new List<string>();
            List<List<string>> subTitles = new List<List<string>>();
            TimeSpan timeSpan = new TimeSpan();
            DateTime productDate = DateTime.Now;
            if (null != productList)
            {
                foreach (Product product in productList)
                {
                    ids.Add(product.Id.ToString());
                    titles.Add(product.Title);
                    images.Add(product.Image);

                    List<string> subTitleList = new List<string>();
                    // Subtitle columns, in order: number, price, member price times the discount
                    // factor, stock, creation time.
                    subTitleList.Add(product.Number.ToString());
                    subTitleList.Add(product.Prices.ToString());
                    subTitleList.Add((product.MemberPrices * permitDiscountDou).ToString());
                    subTitleList.Add(product.Stock.ToString());
                    productDate = DateHelper.GetDateFromLong(product.CreateTime);
                    timeSpan = DateTime.Now - productDate;
                    // A product older than one day uses the first format. For example, one created
                    // 30 hours ago has TotalDays 1.25, so it takes the first format; one created 2
                    // hours ago takes the second.
                    subTitleList.Add(productDate.ToString(1 < timeSpan.TotalDays ? TextResolver.ap(1196909787) : TextResolver.ap(1196909783)));

                    subTitles.Add(subTitleList);
                }
            }

            IWebGrid webGridManager = new WebGridManager();

            FileResult<FilePath> listresult = null;

            if (string.IsNullOrEmpty(pathTreeKey))
            {
                // Grid mode 1 sets the boolean flag for the first view style. Without a client
                // key, the tree JSON and its fingerprint are always sent.
                listresult = webGridManager.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(1 == gridMode, ids, titles, images, subTitles, dataCount, pageIndex, pageSize, new FilePath(catalogPath, json, keyMd5.ToUpper()));
            }
            else
            {
                // A matching key (compared upper-case) sends only the path. A mismatch resends the
                // tree and the new key.
                listresult = webGridManager.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(1 == gridMode, ids, titles, images, subTitles, dataCount, pageIndex, pageSize, pathTreeKey.ToUpper() == keyMd5 ? new FilePath(catalogPath) : new FilePath(catalogPath, json, keyMd5.ToUpper()));
            }

            GlobalContext globalContext = new GlobalContext();
            // The culture is built with user overrides off, so machine-level number settings
            // cannot change the formatted prices.
            System.Globalization.NumberFormatInfo num = new System.Globalization.CultureInfo(TextResolver.ap(1196909743), false).NumberFormat;

            // Replaces each row's subtitle with the undiscounted member price, formatted with two
            // resolved substrings stripped and a suffix for order types 2 and 3. This assumes
            // `listresult.Rows` has one row per product in the same order.
            if (null != productList)
            {
                int i = 0;
                foreach (Product product in productList)
                {
                    if (null != product)
                    {
                        listresult.Rows[i].SubTitle = string.Format(TextResolver.ap(1196909747), product.MemberPrices.ToString(TextResolver.ap(1196909919), num).Replace(TextResolver.ap(1196909863), string.Empty).Replace(TextResolver.ap(1196909870), string.Empty));
                        if (2 == product.OrderType)
                        {
                            listresult.Rows[i].SubTitle += TextResolver.ap(1196909878);
                        }
                        else if (3 == product.OrderType)
                        {
                            listresult.Rows[i].SubTitle += TextResolver.ap(1196909883);
                        }
                    }
                    // The counter also advances for null products so row i stays aligned with
                    // `productList[i]`.
                    i++;
                }
            }

            // The result is serialized and shortened before it goes to the client.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<FileResult<FilePath>>(listresult));
        }

        #region 交易
        /// <summary>
        /// 获取生成订单窗口
        /// </summary>
        /// <param name="path"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string GetCreateOrderWin(string path, List<string> ids)
        {
            // Status codes used by the trading methods: 1 means success, 0 means a caught failure
            // and 2 means no permission.
            bool result = _permit.Browse() && _permit.Create();

            WinResult listresult = null;

            if (result)
            {
                try
                {
                    List<Product> pList = new List<Product>();
                    List<ProductDetail> pdList = new List<ProductDetail>();
                    ProductRepository pcontroller = new ProductRepository();
                    // Fills both lists for the requested ids, and only the first entry of each is
                    // used. Empty results throw on indexing, which the catch turns into a status-0
                    // window.
                    pcontroller.FindWithDetails(ids, ref pList, ref pdList);

                    StringBuilder ret = new StringBuilder();
                    // Random 8-digit identifier passed to the window builder.
                    string inputId = StringHelper.GetRandomInt32String(8);

                    // The empty `StringBuilder` supplies the last WinResult argument as an empty
                    // string.
                    listresult = new WinResult(1, string.Empty, TextResolver.ap(1196909836), GetCreateOrderWin(path, pList[0], pdList[0], inputId), ret.ToString());
                }
                catch
                {
                    // Any failure, including in the HTML builder, is reported with one resolved
                    // message and no detail.
                    listresult = new WinResult(0, TextResolver.ap(1196909853));
                }
            }
            else
            {
                listresult = new WinResult(2, GetNoPermissionTipHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(listresult));
        }

        /// <summary>
        /// 获取购买窗口
        /// </summary>
        /// <param name="path"></param>
        /// <param name="pId"></param>
        /// <returns></returns>
        public string GetBuyWin(string path, string pId)
        {
            bool result = _permit.Browse() && _permit.Create();

            WinResult listresult = null;

            if (result)
            {
                try
                {
                    StringBuilder ret = new StringBuilder();
                    IWebStage webStage = new WebStageManager();
                    ProductRepository pcontroller = new ProductRepository();

                    // Loads the single product for the id. A missing product makes the member
                    // reads below throw into the status-0 branch.
                    Product product = pcontroller.FindFirst(new List<string>() { pId });
                    System.Globalization.NumberFormatInfo num = new System.Globalization.CultureInfo(TextResolver.ap(1196909743), false).NumberFormat;

                    List<PannelProNode> infos = new List<PannelProNode>();
                    // Order types 2 and 3 add an extra text field and an info field. With
                    // `OrderInfoUrl` set, the info field becomes a drop-down whose value is the
                    // first comma part and whose extra argument is the second part. For example,
                    // "a,b" gives "a" and "b", and "a" alone gives "a" and an empty string.
                    if (2 == product.OrderType || 3 == product.OrderType)//设置期限
                    {
                        infos.Add(new PannelProNode(TextResolver.ap(1196910050), string.Empty, ParamsType.Text, string.Empty, 20, false, TextResolver.ap(1196910079), null));
                        if (string.IsNullOrEmpty(product.OrderInfoUrl))
                        {
                            infos.Add(new PannelProNode(TextResolver.ap(1196909986), TextResolver.ap(1196910012), ParamsType.TextArea, string.Empty, 200, true, string.Empty, null));
                        }
                        else
                        {
                            string[] infoUrl = (string.IsNullOrEmpty(product.OrderInfoUrl) ? string.Empty : product.OrderInfoUrl).Split(',');
                            infos.Add(new PannelProNode(TextResolver.ap(1196909986), TextResolver.ap(1196910012), ParamsType.DropDownList, infoUrl[0], 200, false, infoUrl.Length > 1 ? infoUrl[1] : string.Empty, null));
                        }
                    }
                    infos.Add(new PannelProNode(TextResolver.ap(1196910050), TextResolver.ap(1196909967), ParamsType.Text, string.Empty, 100, false, string.Format(TextResolver.ap(1196909980), product.Title), null));
                    // The displayed sale price is the undiscounted member price, with the same
                    // suffix rule as the grid: type 2 or 3 gets its own suffix.
                    infos.Add(new PannelProNode(TextResolver.ap(1196911215), TextResolver.ap(1196911224), ParamsType.Text, string.Empty, 20, false, string.Format("销售价：{0}{1}", product.MemberPrices.ToString(TextResolver.ap(1196909919), num).Replace(TextResolver.ap(1196909863), string.Empty).Replace(TextResolver.ap(1196909870), string.Empty), (2 == product.OrderType) ? TextResolver.ap(1196909878) : 3 == product.OrderType ? TextResolver.ap(1196909883) : string.Empty), null));

                    IUser userEngin = new UserManager();
                    User user = userEngin.GetUser();
                    IORM orm = new ORMManager();
                    // Unlike the grid, `permit[1]` is indexed directly here. A null array throws,
                    // and the catch turns that into a status-0 window.
                    string[] permit = GetPermission(user.Id);
                    int permitType = 0;
                    int.TryParse(permit[1], out permitType);

                    decimal permitDiscount = Convert.ToDecimal((double)permitType / 100);

                    string permitDiscountStr = permitDiscount.ToString(TextResolver.ap(1196909814));
                    decimal.TryParse(permitDiscountStr, out permitDiscount);

                    double permitDiscountDou = 0;
                    double.TryParse(permitDiscountStr, out permitDiscountDou);

                    // Displays `permit[2]` and `permit[0]` through a template; the array must have
                    // at least three entries.
                    infos.Add(new PannelProNode(TextResolver.ap(1196911345), TextResolver.ap(1196911302), ParamsType.Text, string.Empty, 6, true, string.Format(TextResolver.ap(1196911319), permit[2], permit[0]), null));
                    // A factor of 1.00 shows a fixed resolved text. Any other factor shows the
                    // factor times ten; for example, 85 becomes 0.85 and displays as 8.5.
                    infos.Add(new PannelProNode(TextResolver.ap(1196911269), TextResolver.ap(1196911286), ParamsType.Text, string.Empty, 6, true, permitDiscount * 10 == 10 ? TextResolver.ap(1196911252) : string.Format(TextResolver.ap(1196911239), permitDiscount * 10), null));
                    // Discounted price equals member price times the double factor. For example,
                    // 200 × 0.85 gives 170, and the type 2 or 3 suffixes differ from the ones in
                    // the line above.
                    infos.Add(new PannelProNode(TextResolver.ap(1196911215), TextResolver.ap(1196911263), ParamsType.Text, string.Empty, 20, false, string.Format(TextResolver.ap(1196911468), (product.MemberPrices * permitDiscountDou).ToString(TextResolver.ap(1196909919), num).Replace(TextResolver.ap(1196909863), string.Empty).Replace(TextResolver.ap(1196909870), string.Empty), (2 == product.OrderType) ? TextResolver.ap(1196911584) : 3 == product.OrderType ? TextResolver.ap(1196911371) : string.Empty), null));
                    // The text chosen depends on order type: 1, 2, and every other value each get
                    // their own resolved text.
                    infos.Add(new PannelProNode(TextResolver.ap(1196911609), 1 == product.OrderType ? TextResolver.ap(1196911531) : (2 == product.OrderType ? TextResolver.ap(1196911578) : TextResolver.ap(1196911573)), ParamsType.TextArea, string.Empty, 6, true, TextResolver.ap(1196908635), null));
                    List<ModelWinPannelNode> impPannels = new List<ModelWinPannelNode>();
                    impPannels.Add(new ModelWinPannelNode(string.Empty, infos));
                    // One panel holding all fields is wrapped in a model window and rendered by
                    // the web stage.
                    ModelWin purchaseOrSellMW = new ModelWin(TextResolver.ap(1196911544), TextResolver.ap(1196911497), TextResolver.ap(1196911515), TextResolver.ap(1196910666), impPannels);
                    ret.Append(webStage.GetModelWin(purchaseOrSellMW));

                    listresult = new WinResult(1, string.Empty, TextResolver.ap(1196910612), ret.ToString());
                }
                catch
                {
                    listresult = new WinResult(0, TextResolver.ap(1196909853));
                }
            }
            else
            {
                listresult = new WinResult(2, GetNoPermissionTipHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(listresult));
        }

        /// <summary>
        /// 再次购买
        /// </summary>
        /// <param name="path"></param>
        /// <param name="pId"></param>
        /// <param name="pNumber"></param>
        /// <param name="pInfo"></param>
        /// <returns></returns>
        public string BuyAgain(string path, string pId, string pNumber, string pInfo)
        {
            // Looks up the earlier order by id and re-enters `Buy` with its product id and
            // `isAgain` set, so the permission check runs again there. A lookup failure, such as a
            // missing order, yields status 0 here. Failures inside `Buy` are reported by `Buy`
            // itself.
            bool result = _permit.Browse() && _permit.Create();

            AjaxResult listresult = null;

            if (result)
            {
                try
                {
                    OrderRepository ocontroller = new OrderRepository();
                    Orders order = ocontroller.FindOrder(pId);
                    return Buy(path, order.ProductId.ToString(), pNumber, pInfo, true);
                }
                catch
                {
                    listresult = new AjaxResult(0, TextResolver.ap(1196910821));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(listresult));
                }
            }
            else
            {
                listresult = new AjaxResult(2, GetNoPermissionTipHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(listresult));
        }

        /// <summary>
        /// 购买商品
        /// </summary>
        /// <param name="path"></param>
        /// <param name="pId"></param>
        /// <param name="pNumber"></param>
        /// <param name="pInfo"></param>
        /// <returns></returns>
        public string Buy(string path, string pId, string pNumber, string pInfo, bool isAgain)
        {
            bool result = _permit.Browse() && _permit.Create();

            AjaxResult listresult = null;

            if (result)
            {
                try
                {
                    // Quantity must parse to 1..999999. An unparsable value leaves 0 and is
                    // rejected with the same message as an out-of-range one.
                    int num = 0;
                    int.TryParse(pNumber, out num);
                    if (0 >= num || 999999 < num)
                    {
                        listresult = new AjaxResult(0, TextResolver.ap(1196910826));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(listresult));
                    }

                    // All three times start at the same instant. Start and end only move for order
                    // types 2 and 3.
                    DateTime nowTime = DateTime.Now, startTime = nowTime, endTime = nowTime;
                    long endTimeL = 0;

                    ProductRepository controller = new ProductRepository();
                    Product product = controller.FindFirst(new List<string>() { pId });
                    OrderRepository orderController = new OrderRepository();
                    // Order type 0 cannot be bought and is rejected before any order data is
                    // built.
                    if (0 == product.OrderType)
                    {
                        listresult = new AjaxResult(0, TextResolver.ap(1196910787));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(listresult));
                    }

                    // Types 2 and 3 are time-limited. They require `pInfo`, and the latest order
                    // with the same info determines both eligibility and where the new period
                    // starts.
                    if (2 == product.OrderType || 3 == product.OrderType)///判断是否购买一年或多个月商品
                    {
                        Orders buyedList = null;

                        if (string.IsNullOrEmpty(pInfo))
                        {
                            listresult = new AjaxResult(0, TextResolver.ap(1196910808));
                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(listresult));
                        }
                        buyedList = orderController.FindLastByInfo(pInfo);

                        // On a first purchase, any earlier order with this info blocks the
                        // purchase: a paid one gives one message and an unpaid one gives another.
                        // On a repurchase, only outstanding unpaid orders block it.
                        if (!isAgain)
                        {
                            if (null != buyedList)
                            {
                                if (1 == buyedList.IsPay)
                                {
                                    listresult = new AjaxResult(0, TextResolver.ap(1196910771));
                                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(listresult));
                                }
                                else
                                {
                                    listresult = new AjaxResult(0, TextResolver.ap(1196910948));
                                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(listresult));
                                }
                            }
                        }
                        else
                        {
                            if (orderController.HasUnpaid(pInfo))
                            {
                                listresult = new AjaxResult(0, TextResolver.ap(1196910931));
                                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(listresult));
                            }
                        }

                        // The new period starts at the previous order's end time when one exists,
                        // otherwise now. Type 2 adds `num` months and type 3 adds `num` years. For
                        // example, a previous period ending in 10 days plus 3 months gives an end
                        // 3 months after that date.
                        if (2 == product.OrderType)
                        {
                            if (null != buyedList)
                            {
                                startTime = DateHelper.GetDateFromLong(buyedList.EndTime);
                            }

                            endTime = startTime.AddMonths(num);

                            endTimeL = DateHelper.GetLongFromDate(endTime);
                        }
                        else if (3 == product.OrderType)
                        {
                            if (null != buyedList)
                            {
                                startTime = DateHelper.GetDateFromLong(buyedList.EndTime);
                            }

                            endTime = startTime.AddYears(num);

                            endTimeL = DateHelper.GetLongFromDate(endTime);
                        }
                    }
                    else if (1 == product.OrderType)
                    {
                        // Types above 3 also reach the code below with `endTimeL` 0, because
                        // neither branch matches them.
                        endTimeL = 0;//一次性的东西没有使用期限
                    }

                    IUser userEngin = new UserManager();
                    User user = userEngin.GetUser();
                    IORM orm = new ORMManager();
                    string[] permit = GetPermission(user.Id);
                    int permitType = 0;
                    // Here an unparsable or missing discount rejects the purchase instead of
                    // pricing it at 0. A null array throws and is caught as status 0.
                    if (!int.TryParse(permit[1], out permitType))
                    {
                        listresult = new AjaxResult(0, TextResolver.ap(1196910821));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(listresult));
                    }

                    decimal permitDiscount = Convert.ToDecimal((double)permitType / 100);

                    string permitDiscountStr = permitDiscount.ToString(TextResolver.ap(1196909814));
                    decimal.TryParse(permitDiscountStr, out permitDiscount);

                    // Total equals member price × discount factor × quantity, rounded by the
                    // format round trip. For example, 100 × 0.85 × 2 gives 170.
                    decimal sum = Convert.ToDecimal(product.MemberPrices) * permitDiscount * Convert.ToDecimal(num);
                    string permitOrderSum = sum.ToString(TextResolver.ap(1196909814));
                    decimal.TryParse(permitOrderSum, out sum);

                    // Order number is the product's prefix (empty if unset), then the current time
                    // in the resolved format, then 3 random digits.
                    string orderNumber = (string.IsNullOrEmpty(product.OrderNumberPre) ? string.Empty : product.OrderNumberPre) + DateTime.Now.ToString(TextResolver.ap(1196910858)) + StringHelper.GetRandomInt32String(3);

                    // The discount is stored as an integer percentage, so 0.85 becomes 85. The
                    // times are stored as longs via DateHelper, and `endTimeL` stays 0 for one-off
                    // items.
                    Orders data = new Orders(
                        1,
                        orderNumber,
                        product.OrderType,
                        0,
                        Convert.ToDouble(sum),
                        product.Id,
                        product.Title,
                        string.IsNullOrEmpty(pInfo) ? string.Empty : pInfo,
                        num,
                        product.MemberPrices,
                        (int)(permitDiscount * 100),
                        0,
                        product.Image,
                        string.Empty,
                        string.Empty,
                        user.Id,
                        user.Name,
                        DateHelper.GetLongFromDate(nowTime),
                        DateHelper.GetLongFromDate(startTime),
                        endTimeL);

                    orderController.Add(data);

                    // After inserting, re-reads this user's orders for the product with the third
                    // field at 0, newest first by the resolved sort field. The first id becomes
                    // the success message, and an empty result returns a fixed resolved text
                    // instead.
                    List<Orders> orders = orm.FindBys<Orders>(DBSource.Plugin, WhereList.Begin(Expression.WhereEqual(TextResolver.ap(1196911085), product.Id)).And(Expression.WhereEqual(TextResolver.ap(1196911101), user.Id)).And(Expression.WhereEqual(TextResolver.ap(1196911042), 0)), OrderList.Begin(Expression.OrderDesc(TextResolver.ap(1196909347))));

                    listresult = new AjaxResult(1, null == orders || 0 == orders.Count ? TextResolver.ap(1196909796) : orders[0].Id.ToString());
                }
                catch
                {
                    // Any failure after validation, including the insert itself, returns status 0
                    // with one generic message.
                    listresult = new AjaxResult(0, TextResolver.ap(1196910821));
                }
            }
            else
            {
                listresult = new AjaxResult(2, GetNoPermissionTipHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(listresult));
        }
        #endregion
        #endregion

        #region Html
        /// <summary>
        /// 生成生成订单窗口
        /// </summary>
        /// <param name="path"></param>
        /// <param name="product"></param>
        /// <param name="productDetail"></param>
        /// <returns></returns>
        private string GetCreateOrderWin(string path, Product product, ProductDetail productDetail, string inputId)
        {
            // Builds the product detail and order-creation HTML. Without a permission array, or
            // with an empty first entry, it returns a fixed resolved text and renders nothing
            // else.
            StringBuilder ret = new StringBuilder();

            IUser userEngin = new UserManager();
            User user = userEngin.GetUser();
            IORM orm = new ORMManager();
            string[] permit = GetPermission(user.Id);

            if (null == permit || string.IsNullOrEmpty(permit[0]))
            {
                return TextResolver.ap(1196911062);
            }

            int permitType = 0;
            // Same percentage-to-factor conversion as elsewhere. An unparsable value gives a
            // factor of 0.
            int.TryParse(permit[1], out permitType);

            decimal permitDiscount = Convert.ToDecimal((double)permitType / 100);

            string permitDiscountStr = permitDiscount.ToString(TextResolver.ap(1196909814));
            decimal.TryParse(permitDiscountStr, out permitDiscount);

            double permitDiscountDou = 0;
            double.TryParse(permitDiscountStr, out permitDiscountDou);

            string RelativeRootPath = IOHelper.GetRelativeRootPath("app/appsystem/");
            string jsPath = IOHelper.GetRelativeRootPath(string.Format(TextResolver.ap(1196908782), TextResolver.ap(1196909134)));

            ret.Append(TextResolver.ap(1196910981));
            ret.Append(TextResolver.ap(1196912252));
            // The two header segments pair localized names with the fixed labels from `GetPath`.
            ret.Append(string.Format(TextResolver.ap(1196912223), GetNodeName(TextResolver.ap(1196909315)), GetPath(false)));
            ret.Append(string.Format(TextResolver.ap(1196912328), GetNodeName(TextResolver.ap(1196909336)), GetPath(true)));
            ret.Append(TextResolver.ap(1196910143));
            ret.Append(HtmlHelper.GetDivEnd());
            ret.Append(TextResolver.ap(1196912504));
            ret.Append(HtmlHelper.GetDivBegin(TextResolver.ap(1196912410), TextResolver.ap(1196912639), string.Empty, TextResolver.ap(1196912579)));
            ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912560), string.Empty, string.Empty));

            ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912512), string.Empty, TextResolver.ap(1196912528)));
            string imageW = string.Empty;
            string temp = string.Empty;
            string imageLink = string.Empty;
            List<string> others = new List<string>();

            // Thumbnails are built only when a main image exists. The thumbnail name joins 6
            // characters of the MD5 of the encoded lowercase path, 4 characters of the MD5 of a
            // fixed formatted string, and the extension. The mode argument matches the second
            // branch of `ImageCompress`, so images are compressed into 80×80 with the view mode.
            if (null != product && !string.IsNullOrEmpty(product.Image))
            {
                try
                {
                    temp = IOHelper.GetFileExtName(product.Image);
                    imageW = string.Format(TextResolver.ap(1196911738), SecurityHelper.GetMD5(UrlHelper.GetUrlEncode(IOHelper.GetCorrectPath(product.Image.ToLower(), false))).Substring(0, 6).ToUpper(), SecurityHelper.GetMD5(string.Format(TextResolver.ap(1196911701), TextResolver.ap(1196911651), TextResolver.ap(1196911651), TextResolver.ap(1196908635), TextResolver.ap(1196911651))).Substring(0, 4).ToUpper(), temp);
                    imageLink = string.Format(TextResolver.ap(1196911658), imageW);
                    ImageCompress(TextResolver.ap(1196908635), product.Image, 80, 80, true, ref imageLink);
                }
                catch
                {
                }

                // The main image is appended even if compression threw. `imageLink` then holds
                // whatever value it had reached before the failure.
                ret.Append(string.Format(TextResolver.ap(1196911617), imageLink));

                try
                {
                    if (null != product && !string.IsNullOrEmpty(product.Images))
                    {
                        // Extra images come from a comma-separated list. A failure stops the
                        // remaining images but keeps the ones already collected.
                        string[] images = product.Images.Split(',');
                        foreach (string image in images)
                        {
                            temp = IOHelper.GetFileExtName(image);
                            imageW = string.Format(TextResolver.ap(1196911738), SecurityHelper.GetMD5(UrlHelper.GetUrlEncode(IOHelper.GetCorrectPath(image.ToLower(), false))).Substring(0, 6).ToUpper(), SecurityHelper.GetMD5(string.Format(TextResolver.ap(1196911701), TextResolver.ap(1196911651), TextResolver.ap(1196911651), TextResolver.ap(1196908635), TextResolver.ap(1196911651))).Substring(0, 4).ToUpper(), temp);
                            imageLink = string.Format(TextResolver.ap(1196911658), imageW);
                            ImageCompress(TextResolver.ap(1196908635), image, 80, 80, true, ref imageLink);

                            others.Add(imageLink);
                        }
                    }
                }
                catch
                {
                }

                foreach (string other in others)
                {
                    ret.Append(string.Format(TextResolver.ap(1196911617), other));
                }
            }

            ret.Append(HtmlHelper.GetDivEnd());
            ret.Append(HtmlHelper.GetDivEnd());

            ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912512), string.Empty, string.Empty));
            ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196911758), GetNodeName(TextResolver.ap(1196909189)) + TextResolver.ap(1196911768), string.Empty));
            // A hidden input carries the product id for the order form. The title gets a resolved
            // prefix when the order type is above 1.
            ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196911968), HtmlHelper.GetInputHidden(TextResolver.ap(1196911996), string.Empty, null == product ? string.Empty : product.Id.ToString(), string.Empty) + HtmlHelper.GetDiv(TextResolver.ap(1196911948), TextResolver.ap(1196911961), (null == product ? string.Empty : (1 < product.OrderType ? TextResolver.ap(1196911885) : string.Empty)) + (null == product ? string.Empty : product.Title), string.Empty), string.Empty));
            ret.Append(HtmlHelper.GetDivEnd());
            ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912512), string.Empty, string.Empty));
            {
                // This block renders the price rows: web price, member price, then member price
                // times the discount. Types 2 and 3 get their suffix on each.
                System.Globalization.NumberFormatInfo num = new System.Globalization.CultureInfo(TextResolver.ap(1196909743), false).NumberFormat;

                ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912086), string.Empty, string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196912033), TextResolver.ap(1196912062), string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196911968), HtmlHelper.GetDiv(TextResolver.ap(1196912013), string.Empty, null == product ? string.Empty : product.Number.ToString(), TextResolver.ap(1196912025)), string.Empty));
                ret.Append(HtmlHelper.GetDivEnd());
                ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912086), string.Empty, string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196912033), TextResolver.ap(1196913272), string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196911968), HtmlHelper.GetDiv(TextResolver.ap(1196913227), string.Empty, string.Format(TextResolver.ap(1196913184), product.WebPrices.ToString(TextResolver.ap(1196909919), num).Replace(TextResolver.ap(1196909863), string.Empty).Replace(TextResolver.ap(1196909870), string.Empty)) + (2 == product.OrderType ? TextResolver.ap(1196909878) : 3 == product.OrderType ? TextResolver.ap(1196909883) : string.Empty), TextResolver.ap(1196912025)), string.Empty));
                ret.Append(HtmlHelper.GetDivEnd());
                ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912086), string.Empty, string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196912033), TextResolver.ap(1196913359), string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196911968), HtmlHelper.GetDiv(TextResolver.ap(1196913227), string.Empty, string.Format(TextResolver.ap(1196913184), product.MemberPrices.ToString(TextResolver.ap(1196909919), num).Replace(TextResolver.ap(1196909863), string.Empty).Replace(TextResolver.ap(1196909870), string.Empty)) + (2 == product.OrderType ? TextResolver.ap(1196909878) : 3 == product.OrderType ? TextResolver.ap(1196909883) : string.Empty), TextResolver.ap(1196912025)), string.Empty));
                ret.Append(HtmlHelper.GetDivEnd());
                ret.Append(HtmlHelper.GetDivEnd());
                ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912512), string.Empty, string.Empty));
                ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912086), string.Empty, string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196912033), TextResolver.ap(1196913374), string.Empty));
                // Same three-entry permission display as in the buy window.
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196911968), HtmlHelper.GetDiv(TextResolver.ap(1196913227), string.Empty, string.Format(TextResolver.ap(1196911319), permit[2], permit[0]), TextResolver.ap(1196912025)), string.Empty));
                ret.Append(HtmlHelper.GetDivEnd());
                ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912086), string.Empty, string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196912033), TextResolver.ap(1196913325), string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196911968), HtmlHelper.GetDiv(TextResolver.ap(1196913227), string.Empty, string.Format(TextResolver.ap(1196913340), (product.MemberPrices * permitDiscountDou).ToString(TextResolver.ap(1196909919), num).Replace(TextResolver.ap(1196909863), string.Empty).Replace(TextResolver.ap(1196909870), string.Empty)) + (2 == product.OrderType ? TextResolver.ap(1196909878) : 3 == product.OrderType ? TextResolver.ap(1196909883) : string.Empty), TextResolver.ap(1196912025)), string.Empty));
                ret.Append(HtmlHelper.GetDivEnd());
                ret.Append(HtmlHelper.GetDivEnd());
                ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912512), string.Empty, string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196912033), TextResolver.ap(1196913502), string.Empty));
                // The catalog cell shows the product's full tree path, built by walking parents
                // from its catalog id.
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196911968), HtmlHelper.GetDiv(TextResolver.ap(1196913453), string.Empty, GetTreeValue((long)product.CatalogId), TextResolver.ap(1196913412)), string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196912033), TextResolver.ap(1196913429), string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196911968), HtmlHelper.GetDiv(TextResolver.ap(1196913432), string.Empty, null == product ? string.Empty : product.Brand.ToString(), TextResolver.ap(1196912025)), string.Empty));
                ret.Append(HtmlHelper.GetDivEnd());
                ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912512), string.Empty, string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196912033), TextResolver.ap(1196913653), string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196911968), HtmlHelper.GetDiv(TextResolver.ap(1196913656), string.Empty, null == product ? string.Empty : product.Stock.ToString(), TextResolver.ap(1196912025)), string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196912033), TextResolver.ap(1196913621), string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196911968), HtmlHelper.GetDiv(TextResolver.ap(1196913624), string.Empty, null == product ? string.Empty : product.Sizes.ToString(), TextResolver.ap(1196912025)), string.Empty));
                ret.Append(HtmlHelper.GetDivEnd());
                ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912512), string.Empty, string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196912033), TextResolver.ap(1196913589), string.Empty));
                ret.Append(HtmlHelper.GetDiv(string.Empty, TextResolver.ap(1196911968), HtmlHelper.GetDiv(TextResolver.ap(1196913592), string.Empty, null == product ? string.Empty : product.Color.ToString(), TextResolver.ap(1196912025)), string.Empty));
                ret.Append(HtmlHelper.GetDivEnd());
                ret.Append(HtmlHelper.GetDivBegin(string.Empty, TextResolver.ap(1196912560), string.Empty, TextResolver.ap(1196913557)));
                // Detail content is HTML-decoded first and then run through the two-argument URL
                // converter in edit mode. That mode replaces the relative prefix with the absolute
                // site URL without lowercasing the content.
                ret.Append(string.Format(TextResolver.ap(1196912763), null == productDetail ? string.Empty : GetGlobalUrlConvertRelative(HttpUtility.HtmlDecode(productDetail.Content), false)));
                ret.Append(HtmlHelper.GetDivEnd());
                ret.Append(HtmlHelper.GetDivEnd());
                ret.Append(HtmlHelper.GetDivEnd());

                return ret.ToString();
            }
        }

        /// <summary>
        /// 获取路径
        /// </summary>
        /// <param name="isCenter"></param>
        /// <returns></returns>
        private string GetPath(bool isCenter)
        {
            // Fixed labels: "我的中心" ("my center") when true and "商铺" ("shop") when false.
            return isCenter ? "我的中心" : "商铺";
        }

        private string GetDefaultText()
        {
            return TextResolver.ap(1196914280);
        }

        /// <summary>
        /// 获取无权限提示
        /// </summary>
        /// <returns></returns>
        private string GetNoPermissionTipHtml()
        {
            // Both variants share the style prefix built from the root path. The trailing text
            // differs depending on whether the user is logged in.
            string RelativeRootPath = IOHelper.GetRelativeRootPath("app/appsystem/");
            IUser userEngin = new UserManager();
            if (!userEngin.IsLogin())
            {
                return StringHelper.GetCssQuoteCode(string.Format(TextResolver.ap(1196914202), RelativeRootPath)) + TextResolver.ap(1196914368);
            }
            return StringHelper.GetCssQuoteCode(string.Format(TextResolver.ap(1196914202), RelativeRootPath)) + TextResolver.ap(1196914671);
        }
        #endregion

        #region 复杂方法
        /// <summary>
        /// 初始化商铺分类
        /// </summary>
        /// <returns></returns>
        private TreeList<ShopTreeNode> InitShopTree()
        {
            // The tree is cached under a lowercased key. When it is absent, four root nodes with
            // ids 1–4 are seeded and stored, so later calls reuse the cached copy until
            // `ClearAllCatalogCache` removes it.
            ITree<List<ShopTreeNode>, ShopTreeNode> treeEngin = new TreeManager<List<ShopTreeNode>, ShopTreeNode>();

            if (!treeEngin.IsExist(TextResolver.ap(1196914570).ToLower()))
            {
                List<ShopTreeNode> value = new List<ShopTreeNode>();
                value.Add(new ShopTreeNode(1, TextResolver.ap(1196908579), 0, 1, 0));
                value.Add(new ShopTreeNode(2, TextResolver.ap(1196908549), 0, 2, 0));
                value.Add(new ShopTreeNode(3, TextResolver.ap(1196908596), 0, 3, 0));
                value.Add(new ShopTreeNode(4, TextResolver.ap(1196908554), 0, 4, 0));

                treeEngin.Add(TextResolver.ap(1196914570).ToLower(), value);
            }

            TreeList<ShopTreeNode> ret = treeEngin.Get(TextResolver.ap(1196914570).ToLower());

            return ret;
        }

        /// <summary>
        /// 清空分类缓存
        /// </summary>
        private void ClearAllCatalogCache()
        {
            // Removes the cached tree. The next `InitShopTree` call sees it missing and seeds the
            // four default roots again.
            ITree<List<ShopTreeNode>, ShopTreeNode> treeEngin = new TreeManager<List<ShopTreeNode>, ShopTreeNode>();
            treeEngin.Remove(TextResolver.ap(1196914570).ToLower());
        }

        /// <summary>
        /// 获取分类树
        /// </summary>
        /// <param name="treeList"></param>
        /// <returns></returns>
        private List<TreeNode> GetTreeValue(TreeList<ShopTreeNode> treeList)
        {
            // Wraps the recursive conversion so callers get a flat list of converted root nodes
            // with their children nested.
            List<TreeNode> ret = new List<TreeNode>();
            ret.AddRange(InitTreeShop(treeList));
            return ret;
        }

        /// <summary>
        /// 获取商铺数据结构树
        /// </summary>
        /// <param name="treeList"></param>
        /// <returns></returns>
        private List<TreeNode> InitTreeShop(TreeList<ShopTreeNode> treeList)
        {
            // Converts cached nodes into serializable `TreeNode` objects, URL-decoding each name
            // before formatting. Booleans become 0 or 1, and children are converted recursively
            // when present.
            List<TreeNode> ret = new List<TreeNode>();
            TreeNode node = null;
            foreach (TreeNode<ShopTreeNode> item in treeList)
            {
                node = new TreeNode();
                node.Name = string.Format(TextResolver.ap(1196913765), UrlHelper.GetUrlDecode(item.Value.Name));
                node.ID = item.ID;
                node.IsHead = item.IsHead ? 1 : 0;
                node.IsFoot = item.IsFoot ? 1 : 0;
                node.Depth = item.Depth;

                node.Count = item.Value.Count;

                if (null != item.Childs)
                {
                    node.Childs = InitTreeShop(item.Childs);
                }

                ret.Add(node);
            }
            return ret;
        }

        /// <summary>
        /// 获取分类数量
        /// </summary>
        /// <param name="treeList"></param>
        /// <returns></returns>
        private int GetTreeValueCount(TreeList<ShopTreeNode> treeList)
        {
            // Sums node counts across all depths. For example, a root with count 2 and children
            // with counts 3 and 1 gives 6.
            int ret = 0;
            foreach (TreeNode<ShopTreeNode> item in treeList)
            {
                ret += item.Value.Count;
                if (null != item.Childs)
                {
                    ret += GetTreeValueCount(item.Childs);
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取树值
        /// </summary>
        /// <param name="treeList"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private long GetTreeValue(TreeList<ShopTreeNode> treeList, string name, int index)
        {
            // A path that parses to a non-zero number is returned as the id without any lookup. A
            // path of "0" or a non-numeric path is walked by name instead.
            int num = 0;
            int.TryParse(name, out num);

            if (0 != num)
            {
                return num;
            }

            long ret = 0;
            // Segments are matched case-insensitively, one tree level per index. It descends while
            // more segments remain and the node has children; otherwise it returns the matched
            // node's id even if segments are left over. For example, "A/B" where A has no children
            // returns A's id. No match at a level returns 0.
            string[] fileNames = name.Split('/');
            foreach (TreeNode<ShopTreeNode> item in treeList)
            {
                if (item.Value.Name.ToUpper() == fileNames[index].ToUpper())
                {
                    if (fileNames.Length > index + 1 && null != item.Childs && 0 != item.Childs.Count)
                    {
                        ret = GetTreeValue(item.Childs, name, index + 1);
                    }
                    else
                    {
                        ret = item.ID;
                    }
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 获取树值节点
        /// </summary>
        /// <param name="catalogId"></param>
        /// <returns></returns>
        private string GetTreeValue(long catalogId)
        {
            // Builds a display path by walking parent ids upward and prepending each decoded name
            // with the resolved separator. For example, id 5 with parent 2, whose parent is 0,
            // gives name2, separator, name5. It stops at id 0 or at a missing node.
            TreeList<ShopTreeNode> list = InitShopTree();

            string path = string.Empty;
            TreeNode<ShopTreeNode> foot = null;
            while (0 != catalogId)
            {
                foot = list.GetNode(catalogId);
                if (null == foot)
                {
                    break;
                }
                path = string.IsNullOrEmpty(path) ? UrlHelper.GetUrlDecode(foot.Value.Name) : UrlHelper.GetUrlDecode(foot.Value.Name) + TextResolver.ap(1196913775) + path;
                catalogId = foot.ParentID;
            }

            return path;
        }

        /// <summary>
        /// 获取分类树
        /// </summary>
        /// <param name="treeLister"></param>
        /// <param name="treePath"></param>
        /// <param name="tN"></param>
        /// <param name="isCenter"></param>
        /// <param name="heads"></param>
        /// <returns></returns>
        private string GetCatalogValue(TreeList<ShopTreeNode> treeLister, string treePath, int tN, bool isCenter, List<bool[]> heads)
        {
            // Renders the shop tree as nested rows. `heads` is a stack holding `[IsHead, IsFoot]`
            // for each ancestor: an entry is pushed before the children are rendered and popped
            // after, so `heads[i]` always describes the ancestor at depth i.
            StringBuilder html = new StringBuilder();

            string treeNamey = treePath;

            foreach (TreeNode<ShopTreeNode> item in treeLister)
            {
                // `treeNamey` keeps the parent path so that every sibling's path is built from the
                // same parent, not from the previous sibling.
                treePath = string.IsNullOrEmpty(treeNamey) ? item.Value.Name : string.Format(TextResolver.ap(1196913783), treeNamey, item.Value.Name);

                html.Append(string.Format(TextResolver.ap(1196913733), item.ID, isCenter ? string.Empty : TextResolver.ap(1196913827)));
                if (item.Depth == 0)
                {
                    // At the root level, a last node (`IsFoot`) gets one connector pair and any
                    // other node gets the second. Within each pair, the choice depends on whether
                    // the node has children.
                    if ((item.IsHead && item.IsFoot) || item.IsFoot)
                    {
                        html.Append(string.Format(TextResolver.ap(1196913835), 0 != item.Childs.Count ? TextResolver.ap(1196914037) : TextResolver.ap(1196914029)));
                    }
                    else
                    {
                        html.Append(string.Format(TextResolver.ap(1196913835), 0 != item.Childs.Count ? TextResolver.ap(1196913989) : TextResolver.ap(1196914045)));
                    }
                }
                else
                {
                    // Each ancestor level adds one indent piece, chosen by whether that ancestor
                    // was the last at its level.
                    for (int i = 0; i < item.Depth; i++)
                    {
                        if (heads[i][1])
                        {
                            html.Append(TextResolver.ap(1196913997));
                        }
                        else
                        {
                            html.Append(TextResolver.ap(1196913969));
                        }
                    }
                    if ((item.IsHead && item.IsFoot) || item.IsFoot)
                    {
                        html.Append(string.Format(TextResolver.ap(1196913835), 0 != item.Childs.Count ? TextResolver.ap(1196914037) : TextResolver.ap(1196914029)));
                    }
                    else if (item.IsHead)
                    {
                        html.Append(string.Format(TextResolver.ap(1196913835), 0 != item.Childs.Count ? TextResolver.ap(1196913989) : TextResolver.ap(1196914045)));
                    }
                    else
                    {
                        html.Append(string.Format(TextResolver.ap(1196913835), 0 != item.Childs.Count ? TextResolver.ap(1196913989) : TextResolver.ap(1196914045)));
                    }
                }
                heads.Add(new bool[] { item.IsHead, item.IsFoot });

                // The selected node is matched by comparing ids as strings and rendered without a
                // link. Other nodes link to their URL-encoded path. A non-zero count is appended
                // in both cases.
                if (tN.ToString() == item.ID.ToString())
                {
                    html.Append(string.Format(TextResolver.ap(1196914153), UrlHelper.GetUrlDecode(item.Value.Name), 0 == item.Value.Count ? string.Empty : TextResolver.ap(1196914112) + item.Value.Count + TextResolver.ap(1196914120)));
                }
                else
                {
                    html.Append(string.Format(TextResolver.ap(1196914128), UrlHelper.GetUrlEncode(treePath), UrlHelper.GetUrlDecode(item.Value.Name), 0 == item.Value.Count ? string.Empty : TextResolver.ap(1196914112) + item.Value.Count + TextResolver.ap(1196914120), isCenter ? string.Empty : TextResolver.ap(1196913827), item.ID));
                }
                html.Append(TextResolver.ap(1196910143));

                if (null != item.Childs && item.Childs.Count > 0)
                {
                    html.Append(GetCatalogValue(item.Childs, treePath, tN, isCenter, heads));
                }

                // Pop must pair with the Add above, otherwise deeper siblings would read the wrong
                // ancestors' flags.
                heads.RemoveAt(heads.Count - 1);
            }

            return html.ToString();
        }

        /// <summary>
        /// 获取分类树
        /// </summary>
        /// <param name="treeLister"></param>
        /// <param name="treePath"></param>
        /// <param name="tN"></param>
        /// <returns></returns>
        private string GetCatalogValue(TreeList<CatalogTreeNode> treeLister, string treePath, string tN)
        {
            // Renders a catalog tree. The selection is compared by full decoded path,
            // case-insensitively, and names are cut to 25 characters.
            StringBuilder html = new StringBuilder();

            string treeName = treePath;

            foreach (TreeNode<CatalogTreeNode> item in treeLister)
            {
                treePath = string.IsNullOrEmpty(treeName) ? UrlHelper.GetUrlDecode(item.Value.Name) : string.Format(TextResolver.ap(1196913783), treeName, UrlHelper.GetUrlDecode(item.Value.Name));
                html.Append(string.Format(TextResolver.ap(1196915254), item.ID));
                if (tN.ToLower() == treePath.ToLower())
                {
                    html.Append(TextResolver.ap(1196915211));
                }
                else
                {
                    html.Append(TextResolver.ap(1196915429));
                }
                // One indent piece per depth level.
                for (int i = 0; i < item.Depth; i++)
                {
                    html.Append(TextResolver.ap(1196915436));
                }
                if (tN.ToLower() == treePath.ToLower())
                {
                    html.Append(string.Format(TextResolver.ap(1196915447), StringHelper.GetStringCut(UrlHelper.GetUrlDecode(item.Value.Name), 25)));
                }
                else
                {
                    html.Append(string.Format(TextResolver.ap(1196915447), StringHelper.GetStringCut(UrlHelper.GetUrlDecode(item.Value.Name), 25)));
                }
                html.Append(TextResolver.ap(1196915399));

                if (null != item.Childs && item.Childs.Count > 0)
                {
                    html.Append(GetCatalogValue(item.Childs, treePath, tN));
                }
            }

            return html.ToString();
        }

        /// <summary>
        /// 过滤函数
        /// </summary>
        /// <param name="keyWhere"></param>
        /// <returns></returns>
        private string GetShopPaging(string keyWhere)
        {
            // Null or empty is returned unchanged. Otherwise the text is lowercased and each
            // listed substring is removed in sequence. Both sort keys and search keywords pass
            // through here.
            if (string.IsNullOrEmpty(keyWhere))
            {
                return keyWhere;
            }

            return keyWhere.ToLower()
                .Replace(TextResolver.ap(1196915415), string.Empty)
                .Replace(TextResolver.ap(1196915364), string.Empty)
                .Replace(TextResolver.ap(1196915371), string.Empty)
                .Replace(TextResolver.ap(1196915388), string.Empty)
                .Replace(TextResolver.ap(1196915341), string.Empty)
                .Replace(TextResolver.ap(1196915351), string.Empty)
                .Replace(TextResolver.ap(1196915358), string.Empty)
                .Replace(TextResolver.ap(1196915552), string.Empty)
                .Replace(TextResolver.ap(1196915563), string.Empty)
                .Replace(TextResolver.ap(1196915580), string.Empty)
                .Replace(TextResolver.ap(1196915522), string.Empty)
                .Replace(TextResolver.ap(1196915542), string.Empty)
                .Replace(TextResolver.ap(1196915492), string.Empty)
                .Replace(TextResolver.ap(1196915498), string.Empty)
                .Replace(TextResolver.ap(1196915518), string.Empty)
                .Replace(TextResolver.ap(1196915468), string.Empty)
                .Replace(TextResolver.ap(1196915479), string.Empty)
                .Replace(TextResolver.ap(1196915685), string.Empty)
                .Replace(TextResolver.ap(1196915690), string.Empty)
                .Replace(TextResolver.ap(1196915711), string.Empty)
                .Replace(TextResolver.ap(1196915655), string.Empty);
        }

        /// <summary>
        /// 商品目录绝对URL置换为相对URL
        /// </summary>
        /// <param name="content"></param>
        /// <param name="isDetailOrEdit"></param>
        /// <param name="isGetOrCreate"></param>
        /// <returns></returns>
        private string GetGlobalUrlConvertRelative(string content, bool isDetailOrEdit, bool isGetOrCreate)
        {
            // Absolute-to-relative URL conversion, with an optional resolved prefix when
            // `isGetOrCreate` is true. Detail mode lowercases the entire content first, so its
            // output is all lower-case. Edit mode keeps case and replaces both lower- and
            // upper-case forms of the site URLs.
            GlobalContext globalMgr = new GlobalContext();
            string globalAbsoluteUrl = UrlHelper.GetDomainAndPortAndVirtual();
            string urlPrefix = (isGetOrCreate ? TextResolver.ap(1196915663) : string.Empty);

            if (isDetailOrEdit)
            {
                content = content.ToLower();

                //详细
                return content.Replace(string.Format(TextResolver.ap(1196915676), globalAbsoluteUrl.ToLower()), string.Format(TextResolver.ap(1196913765), urlPrefix))
                                .Replace(string.Format(TextResolver.ap(1196915630), globalMgr.SysRelativeUrl.ToLower()), string.Format(TextResolver.ap(1196915630), urlPrefix));
            }

            //编辑
            return content.Replace(string.Format(TextResolver.ap(1196915676), globalAbsoluteUrl.ToLower()), string.Format(TextResolver.ap(1196913765), urlPrefix)).Replace(string.Format(TextResolver.ap(1196915676), globalAbsoluteUrl.ToUpper()), string.Format(TextResolver.ap(1196913765), urlPrefix))
                                .Replace(string.Format(TextResolver.ap(1196915646), globalMgr.SysRelativeUrl.ToLower()), string.Format(TextResolver.ap(1196915630), urlPrefix))
                                .Replace(string.Format(TextResolver.ap(1196915598), globalMgr.SysRelativeUrl.ToLower()), string.Format(TextResolver.ap(1196915630), urlPrefix))
                                .Replace(string.Format(TextResolver.ap(1196915630), globalMgr.SysRelativeUrl.ToUpper()), string.Format(TextResolver.ap(1196915630), urlPrefix));
        }

        /// <summary>
        /// 商品目录相对URL置换为绝对URL
        /// </summary>
        /// <param name="content"></param>
        /// <param name="isDetailOrEdit"></param>
        /// <returns></returns>
        private string GetGlobalUrlConvertRelative(string content, bool isDetailOrEdit)
        {
            // Relative-to-absolute URL conversion. Detail mode lowercases the entire content,
            // while edit mode, which this file uses, leaves case unchanged.
            string globalAbsoluteUrl = UrlHelper.GetDomainAndPortAndVirtual();

            if (isDetailOrEdit)
            {
                content = content.ToLower();
                //详细
                return content.Replace(TextResolver.ap(1196915614), string.Format(TextResolver.ap(1196915676), globalAbsoluteUrl.ToLower()));
            }

            //编辑
            return content.Replace(TextResolver.ap(1196915663), string.Format(TextResolver.ap(1196915676), globalAbsoluteUrl.ToLower()));
        }

        /// <summary>
        /// 图片处理
        /// </summary>
        /// <param name="dataSource">压缩方式</param>
        /// <param name="outPutPath">原图</param>
        /// <param name="endWidth">缩略图宽</param>
        /// <param name="endHeight">缩略图高</param>
        /// <param name="isNailMode">是否按宽高设置规定的尺寸输出图像</param>
        /// <param name="nailedImage">缩略图</param>
        private void ImageCompress(string dataSource, string outPutPath, int endWidth, int endHeight, bool isNailMode, ref string nailedImage)
        {
            // `dataSource` chooses a compress mode from pairs of resolved values. One value, and
            // any unrecognized value, skips compression and sets `nailedImage` to the source path.
            // Otherwise `nailedImage` is the output path, quality is 100, and any size adjustment
            // written back to width or height is discarded.
            Any.Drawing.IImage img = new Any.Drawing.ImageManager();
            if (dataSource == TextResolver.ap(1196909796))
            {
                nailedImage = outPutPath;
            }
            else if (dataSource == TextResolver.ap(1196908635) || dataSource == TextResolver.ap(1196914799))
            {
                img.Compress(outPutPath, nailedImage, ref endWidth, ref endHeight, 100, isNailMode, ImageCompressMode.MaxWH_View);
            }
            else if (dataSource == TextResolver.ap(1196914045) || dataSource == TextResolver.ap(1196914807))
            {
                img.Compress(outPutPath, nailedImage, ref endWidth, ref endHeight, 100, isNailMode, ImageCompressMode.Wait_Long);
            }
            else if (dataSource == TextResolver.ap(1196914029) || dataSource == TextResolver.ap(1196914815))
            {
                img.Compress(outPutPath, nailedImage, ref endWidth, ref endHeight, 100, isNailMode, ImageCompressMode.Wait_Wide);
            }
            else if (dataSource == TextResolver.ap(1196913989) || dataSource == TextResolver.ap(1196914758))
            {
                img.Compress(outPutPath, nailedImage, ref endWidth, ref endHeight, 100, isNailMode, ImageCompressMode.Equal);
            }
            else
            {
                nailedImage = outPutPath;
            }
        }

        private string[] GetPermission(int userType)
        {
            // Calls a method of another plugin by name and passes the user id. A null result, or
            // one that is not a `string[]`, yields null. Callers read entries 0, 1 (discount
            // percentage) and 2.
            PluginManager memberCenterPermissionEngin = new PluginManager(TextResolver.ap(1196914761));
            object obj = memberCenterPermissionEngin.ExcuteMethod(TextResolver.ap(1196914782), new object[] { userType });

            if (null != obj)
            {
                return obj as string[];
            }
            return null;
        }

        /// <summary>
        /// 初始化常量
        /// </summary>
        private void ConstInit()
        {
            // Loads the account only while the cache is empty. With no pay-setting rows it stays
            // empty, and the query repeats on every call.
            if (string.IsNullOrEmpty(_alipayAccount))
            {
                IORM orm = new ORMManager();
                List<PaySetting> paySettings = orm.FindAll<PaySetting>(DBSource.Plugin);
                if (null != paySettings && 0 != paySettings.Count)
                {
                    _alipayAccount = paySettings[0].AlipayAccount;
                }
            }
        }
        #endregion

        #region ILang 成员
        /// <summary>
        /// 插件的名字
        /// </summary>
        public string Name
        {
            // The plugin name is the localized name of the plugin key, or empty if the key has no
            // language entry.
            get { return GetNodeName(TextResolver.ap(1196909134)); }
        }

        public void Update(string version)
        { }

        public void Install()
        { }

        public void Uninstall()
        { }

        public void SetCulture(string lang)
        {
            // Constructing the store with a language is the whole effect. Whether that persists
            // depends on `LangStore`.
            new LangStore(lang);
        }

        public string GetNodeName(string nodeKey)
        {
            LangNode node = null;

            try
            {
                LangStore langStore = new LangStore();
                // An empty store or an unknown key gives an empty string. Any exception is
                // replaced by one naming the key, without the original error.
                node = langStore.GetList().Count == 0 ? null : langStore.GetList().Find(n => n.Key == nodeKey);
                return null == node ? string.Empty : node.Name;
            }
            catch
            {
                throw new Exception(string.Format("GetNodeName获取key【{0}】异常", nodeKey));
            }
        }

        public LangList GetNodeList()
        {
            // Returns the current language list from a fresh store instance.
            LangStore langStore = new LangStore();
            return langStore.GetList();
        }
        #endregion

        #region IRights 成员
        /// <summary>
        /// 注册权限
        /// </summary>
        /// <returns></returns>
        public RightsList RegRights()
        {
            // Registers exactly two rights under the plugin key.
            RightsList ret = new RightsList();

            ret.Add(new Rights(TextResolver.ap(1196909134), TextResolver.ap(1196909108), TextResolver.ap(1196914939)));
            ret.Add(new Rights(TextResolver.ap(1196909134), TextResolver.ap(1196909068), TextResolver.ap(1196914898)));

            return ret;
        }
        #endregion

        #region IPlugin 成员

        public ChannelList RegTopbarChannel()
        {
            // No top-bar channels.
            return null;
        }

        public ChannelList RegToolbarChannel()
        {
            ChannelList ret = new ChannelList();

            // One toolbar channel, built from resolved texts with no child list.
            ret.Add(new ChannelNode(TextResolver.ap(1196909335), TextResolver.ap(1196914869), null));

            return ret;
        }
        #endregion
    }
}
