/*
 * Serves the member order screens. It checks rights through a proxied permit object, then builds
 * the grid page, the paged order JSON, and the pay, buy, view, note and delete windows as
 * serialized results. It also drives Alipay payment and its notifications. Static fields, shared
 * by every instance, carry state between requests: the last record count, the cached pay settings,
 * and a per-user map of pay flags. ToPay and ToTopup save a PayHistory row and reset the user's
 * flag to false. PayNotify and PayReturn call GetPayFinish, which settles that row and sets the
 * flag to true. GetPayState reports the flag and clears it. Pay handles wallet-only payment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Any;
using Any.Core;
using Any.Core.AOPProcessor;
using Any.Core.ORM;
using Any.Com;
using Com_User;
using Any.IO;
using Any.Model;
using Any.Arithmetic;
using Any.Arithmetic.Tree;
using Any.Helper;
using Any.Engine;
using Com.Alipay;

namespace Com_MemberOrder
{
    /// <summary>
    /// 会员订单管理器
    /// </summary>
    public partial class MemberOrderManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        /// <summary>
        /// A dynamic proxy over MemberOrderPermit with a PermissionProcessor, created per instance.
        /// Every Browse, Create, Modify and Delete check in this class calls through it.
        /// </summary>
        private IMemberOrderPermit permit = AopManager.CreateDynaProxy<IMemberOrderPermit>(new MemberOrderPermit(), new PermissionProcessor());

        /// <summary>
        /// 记录行数
        /// </summary>
        private static int recordCount = -1;

        /// <summary>
        /// 支付宝账号
        /// </summary>
        private static string alipayAccount = string.Empty;

        /// <summary>
        /// 支付宝信息
        /// </summary>
        private static string alipayInfo = string.Empty;

        /// <summary>
        /// 返回的提示是否支付成功
        /// </summary>
        private static Dictionary<int, bool> payStates = new Dictionary<int, bool>();

        /// <summary>
        /// 支付结束操作的同步对象
        /// </summary>
        private static readonly object payFinishLock = new object();

        #region IMemberOrderManager 成员

        /// <summary>
        /// 会员订单管理界面
        /// </summary>
        /// <returns>会员订单管理界面</returns>
        public string GetMemberOrder()
        {
            // Any failure in building the page is logged at Error level and rethrown as a new
            // Exception that carries only the formatted message.
            try
            {
                // Without Browse the page is a StringTable.al text followed by the no-rights HTML,
                // and nothing below runs.
                if (!permit.Browse())
                {
                    return StringTable.al(-2081703725) + this.GetNoRightsHtml();
                }

                // Fills the static Alipay fields if the cached account is still empty. Nothing
                // else in this method reads them.
                this.InitPaySetting();

                #region Form & Toolbar & UIHelp

                // sb collects the page script and toolbar markup, sb2 gets the grid url line, and
                // sb3 stays empty. All three are passed to GetHtmlForWebGridInit at the end.
                StringBuilder sb = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                StringBuilder sb3 = new StringBuilder();

                string name = StringTable.al(-2081703742);
                string relativeRootPath = IOHelper.GetRelativeRootPath("Default.aspx");
                // The grid page path is "MemberOrder/IframeGrid.aspx" made relative to the site
                // root. It is used for both sb and sb2.
                string url = IOHelper.GetRelativeRootPath(string.Format("{0}/IframeGrid.aspx", "MemberOrder"));

                // The header height is fixed at 0. The same value is used for the header css and
                // again in a later format slot.
                int tb_h1 = 0;

                // Fixed script lines: they hide form overflow, set the header height, and add
                // StringTable.al fragments filled with 1, the root path and the grid url.
                sb.Append("$('#form1').css('overflow','hidden');");
                sb.Append(string.Format("$('.header').height('{0}px');", tb_h1));
                sb.Append(string.Format(StringTable.al(-2081702063), 1));
                sb.Append(string.Format(StringTable.al(-2081702020), 1));
                sb.Append(StringTable.al(-2081702033));
                sb.Append(StringTable.al(-2081702047));
                sb.Append(string.Format(StringTable.al(-2081702005), relativeRootPath));
                sb.Append(string.Format(StringTable.al(-2081701961), string.Format(StringTable.al(-2081701924), url)));
                sb.Append(string.Format(StringTable.al(-2081701952), string.Format(StringTable.al(-2081701902), url)));

                // Loads the current user, then that user's role relations ordered by Id.
                User user0 = new UserManager().GetUser();
                IORM ORM00 = new ORMManager();

                List<UserRoleRelation> uRList0 = ORM00.FindBy<UserRoleRelation>(DBSource.Master, Expression.WhereEqual(ModelColumn.UserRoleRelation.UserId, user0.Id), Expression.OrderAsc(ModelColumn.UserRoleRelation.Id));
                // With no role relation the role query asks for Id 0. Otherwise it uses the RoleId
                // of the first relation in ascending Id order.
                List<UserRole> role0 = ORM00.FindBy<UserRole>(DBSource.Master, Expression.WhereEqual(ModelColumn.UserRole.Id, (uRList0 == null || uRList0.Count == 0) ? 0 : uRList0[0].RoleId), Expression.OrderAsc(ModelColumn.UserRole.Id));

                // addRight0 is a fixed block of StringTable.al text. It reaches the page through a
                // single format slot below.
                StringBuilder addRight0 = new StringBuilder();
                addRight0.Append(string.Format(StringTable.al(-2081702395)));
                addRight0.Append(string.Format(StringTable.al(-2081702312)));
                addRight0.Append(string.Format(StringTable.al(-2081702197)));
                addRight0.Append(string.Format(StringTable.al(-2081702152)));
                addRight0.Append(StringTable.al(-2081702600));
                addRight0.Append(string.Format(StringTable.al(-2081702197)));

                sb.Append(string.Format(StringTable.al(-2081702615)));
                sb.Append(string.Format(StringTable.al(-2081702572)));
                sb.Append(string.Format(StringTable.al(-2081702590), addRight0.ToString()));
                sb.Append(string.Format(StringTable.al(-2081702556), tb_h1));
                sb.Append(string.Format(StringTable.al(-2081702512), name));

                // keys, values and texts are parallel arrays of eight entries each. keys and
                // values come from StringTable.al, and texts holds GetNodeName for each key (empty
                // where no language node matches). Each array is joined with the same separator
                // into its own format, so a change to one array must keep the same position in the
                // others.
                string searchKey = StringTable.al(-2081702467);
                string[] keys = new string[]
                {
                    StringTable.al(-2081702483),
                    StringTable.al(-2081702490),
                    StringTable.al(-2081702448),
                    StringTable.al(-2081702462),
                    StringTable.al(-2081702419),
                    StringTable.al(-2081702430),
                    StringTable.al(-2081702893),
                    StringTable.al(-2081702852)
                };
                string[] values = new string[]
                {
                    StringTable.al(-2081702862),
                    StringTable.al(-2081702869),
                    StringTable.al(-2081702819),
                    StringTable.al(-2081702825),
                    StringTable.al(-2081702839),
                    StringTable.al(-2081702825),
                    StringTable.al(-2081702846),
                    StringTable.al(-2081702796)
                };
                string[] texts = new string[keys.Length];
                for (int i = 0; i < keys.Length; i++)
                {
                    texts[i] = GetNodeName(keys[i]);
                }

                // The search label is looked up by key through GetNodeName, so a missing language
                // node leaves it empty rather than failing.
                sb.Append(string.Format(StringTable.al(-2081702802), GetNodeName(searchKey)));
                sb.Append(string.Format(StringTable.al(-2081702764), StringTable.al(-2081702893)));
                sb.Append(string.Format(StringTable.al(-2081702783), StringTable.al(-2081702738)));
                sb.Append(string.Format(StringTable.al(-2081702750), string.Empty));
                sb.Append(string.Format(StringTable.al(-2081702711), string.Join(StringTable.al(-2081702669), keys)));
                sb.Append(string.Format(StringTable.al(-2081702683), string.Join(StringTable.al(-2081702669), texts)));
                sb.Append(string.Format(StringTable.al(-2081705208), string.Join(StringTable.al(-2081702669), values)));
                sb.Append(string.Format(StringTable.al(-2081705170)));
                sb.Append(StringTable.al(-2081702033));

                // The grid url and "memberorder" (from ToLower) fill the two slots of sb2's
                // format.
                sb2.Append(string.Format(StringTable.al(-2081705122), url, "MemberOrder".ToLower()));

                #endregion

                #region Content

                // 获取 Web表格 的初始化Html
                IWebStage webStageManager = new WebStageManager();
                // recordCount is the static value most recently written by GetDataPaging on any
                // instance, or -1 before any paging call has run.
                return webStageManager.GetHtmlForWebGridInit("Com_MemberOrder", GetNodeName("MemberOrder"), false, recordCount, string.Empty, sb.ToString(), sb2.ToString(), sb3.ToString());

                #endregion
            }
            catch (Exception ex)
            {
                // The exception message is wrapped in a StringTable.al format, logged, and thrown
                // again as a plain Exception.
                string log = string.Format(StringTable.al(-2081705148), ex.Message);

                ILog iLog = new LogManager();
                iLog.Append(log, LogLevel.Error);

                throw new Exception(log);
            }
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="gridMode">grid 显示方式</param>
        /// <param name="catalogPath">栏目 Name路径（eg：Root/Catalog）</param>
        /// <param name="pageIndex">当前页</param>
        /// <param name="pageSize">每页显示记录数</param>
        /// <param name="sortKey">排序字段</param>
        /// <param name="isAsc">是否升序</param>
        /// <param name="where">查询条件</param>
        /// <param name="pathTreeKey">树显示的 Key</param>
        /// <returns>分页HTML</returns>
        public string GetDataPaging(int gridMode, string catalogPath, int pageIndex, int pageSize, string sortKey, bool isAsc, string where, string pathTreeKey)
        {
            // A null path becomes empty so that the Split on the next line cannot throw.
            catalogPath = string.IsNullOrEmpty(catalogPath) ? string.Empty : catalogPath;

            // Only the part before the first '-' is kept, e.g. "Root/Catalog-3" gives
            // "Root/Catalog".
            catalogPath = catalogPath.Split('-')[0];

            //排序
            sortKey = GetStringDecode(sortKey);
            // The key is lowercased and stripped by GetStringDecode first. Anything left that is
            // not an identifier with optional dots falls back to the Orders Id column, e.g. "id
            // desc" keeps a space and becomes Id. An empty key passes the test unchanged and
            // reaches the ordering as is.
            if (!string.IsNullOrEmpty(sortKey) && !Regex.IsMatch(sortKey, @"^[A-Za-z_][A-Za-z0-9_.]*$"))
            {
                sortKey = ModelColumn.Orders.Id;
            }

            //构建查询条件
            WhereList wl = WhereList.Begin(Expression.WhereGt(ModelColumn.Orders.Id, "0"));

            //获取栏目树
            TreeList<OrdersTreeNode> ordersTree = GetOrdersTree();
            // TreeHelper.GetPathHeadRemove is given "/" as the head marker before the path reaches
            // the name lookup.
            catalogPath = TreeHelper.GetPathHeadRemove(catalogPath, new string[] { "/" });
            // lxindex is the chosen tree node id. A numeric path is taken as is, a name path is
            // matched level by level, and 0 means no match. The ids 1 to 9 are the ones
            // GetOrdersTree creates.
            int lxindex = (int)GetCatalogId(ordersTree, catalogPath, 0);

            //获取栏目树路径
            string sortTree = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<List<TreeNode>>(GetTreeNodes(ordersTree)));
            // A 10-character upper-case key, taken from index 6 to 15 of SecurityHelper.GetMD5
            // over the short tree JSON. The client may send it back as pathTreeKey so the tree is
            // not resent.
            string sortTreeKey = SecurityHelper.GetMD5(sortTree).Substring(6, 10).ToUpper();

            IUser user = new UserManager();
            User userFamily = user.GetUser();
            IORM orm = new ORMManager();
            // shopMode[0] sets the scope of the list and shopMode[1] holds the discount percent.
            string[] shopMode = GetUserGrade(userFamily.Id);
            int score = 0;
            int.TryParse(shopMode[1], out score);
            // The percent becomes a factor rounded to two places through an f2 string: 85 gives
            // 0.85, 100 gives 1.00, and an unparsable value stays 0 and gives 0.
            decimal memberDiscount = Convert.ToDecimal((1.00 * (score / 100.00)));
            string strMemberDiscount = memberDiscount.ToString("f2");
            Decimal.TryParse(strMemberDiscount, out memberDiscount);
            // Any scope other than "0", including the empty fallback from GetUserGrade, limits the
            // list to orders created by the current user.
            if ("0" != shopMode[0].ToLower())
            {
                wl = wl.And(Expression.WhereEqual(ModelColumn.Orders.CreateId, userFamily.Id));
            }

            DateTime now = DateTime.Now;
            // Tree ids 0 and 1 add no filter. Id 2 selects unpaid orders. Every other id selects
            // paid orders and then narrows by OrderType: 3, 6, 7 and 8 take types above 1, 4 takes
            // types 2 to 4, 5 takes type 5, and 9 takes type 1. Any other id gets only the paid
            // filter.
            if (lxindex != 0 && 1 != lxindex)
            {
                if (2 == lxindex)
                {
                    wl = wl.And(Expression.WhereEqual(ModelColumn.Orders.IsPay, "0"));
                }
                else
                {
                    wl = wl.And(Expression.WhereEqual(ModelColumn.Orders.IsPay, "1"));
                    if (3 == lxindex || 6 == lxindex || 7 == lxindex || 8 == lxindex)
                    {
                        wl = wl.And(Expression.WhereGt(ModelColumn.Orders.OrderType, "1"));
                    }
                    else if (4 == lxindex)
                    {
                        wl = wl.And(Expression.WhereGt(ModelColumn.Orders.OrderType, "1")).And(Expression.WhereLt(ModelColumn.Orders.OrderType, "5"));
                    }
                    else if (5 == lxindex)
                    {
                        wl = wl.And(Expression.WhereEqual(ModelColumn.Orders.OrderType, "5"));
                    }
                    else if (9 == lxindex)
                    {
                        wl = wl.And(Expression.WhereEqual(ModelColumn.Orders.OrderType, "1"));
                    }

                    // Ids 6, 7 and 8 also need a non-zero EndTime earlier than one, two or three
                    // months from now, compared as DateHelper longs. Orders whose end has already
                    // passed match as well.
                    if (6 == lxindex)
                    {
                        wl = wl.And(Expression.WhereDefine(ModelColumn.Orders.EndTime + "!=0"));
                        wl = wl.And(Expression.WhereLt(ModelColumn.Orders.EndTime, DateHelper.GetLongFromDate(now.AddMonths(1))));
                    }
                    else if (7 == lxindex)
                    {
                        wl = wl.And(Expression.WhereDefine(ModelColumn.Orders.EndTime + "!=0"));
                        wl = wl.And(Expression.WhereLt(ModelColumn.Orders.EndTime, DateHelper.GetLongFromDate(now.AddMonths(2))));
                    }
                    else if (8 == lxindex)
                    {
                        wl = wl.And(Expression.WhereDefine(ModelColumn.Orders.EndTime + "!=0"));
                        wl = wl.And(Expression.WhereLt(ModelColumn.Orders.EndTime, DateHelper.GetLongFromDate(now.AddMonths(3))));
                    }
                }
            }

            //构建查询条件
            WhereList resWL = null;
            // wl and the optional title search are combined into resWL. Both branches choose the
            // same way; the second one simply has no base conditions.
            if (wl != null)
            {
                // At the root path (a StringTable.al name, compared after ToLower) or an empty
                // path, an empty search leaves wl as the whole condition.
                if (StringTable.al(-2081705447) == catalogPath.ToLower() || string.IsNullOrEmpty(catalogPath))
                {
                    if (string.IsNullOrEmpty(where))
                    {
                        resWL = wl;
                    }
                    else
                    {
                        // The search text goes through the same GetStringDecode as the sort key,
                        // so it is lowercased and stripped before the Title LIKE, with wl joined
                        // as a child group.
                        resWL = WhereList.Begin(Expression.WhereLike(ModelColumn.Orders.Title, GetStringDecode(where))).AndChild(wl);
                    }
                }
                else
                {
                    // Below the root the Title LIKE condition is added whatever where holds,
                    // including empty.
                    resWL = WhereList.Begin(Expression.WhereLike(ModelColumn.Orders.Title, GetStringDecode(where))).AndChild(wl);
                }
            }
            else
            {
                if (StringTable.al(-2081705447) == catalogPath.ToLower() || string.IsNullOrEmpty(catalogPath))
                {
                    if (string.IsNullOrEmpty(where))
                    {
                        // A null resWL makes the count below cover the whole Orders table.
                        resWL = null;
                    }
                    else
                    {
                        resWL = WhereList.Begin(Expression.WhereLike(ModelColumn.Orders.Title, GetStringDecode(where)));
                    }
                }
                else
                {
                    resWL = WhereList.Begin(Expression.WhereLike(ModelColumn.Orders.Title, GetStringDecode(where)));
                }
            }

            List<Orders> tempDatas = null;

            // recordCount is static, so this count is also what the next GetMemberOrder call on
            // any instance passes to the grid.
            recordCount = null == resWL ? orm.FindAllCount<Orders>(DBSource.Master) : orm.FindCountBys<Orders>(DBSource.Master, resWL);

            // With pageSize 0 no rows are read and tempDatas stays null. The grid then gets empty
            // lists together with the full count.
            if (pageSize != 0)
            {
                tempDatas = orm.FindPagingBys<Orders>(DBSource.Master, resWL, OrderList.Begin(isAsc ? Expression.OrderAsc(sortKey) : Expression.OrderDesc(sortKey)), pageSize, pageIndex, recordCount);
            }

            // Id, Title, Images and Properties are parallel lists with one entry per order in
            // query order. The grid matches them by position.
            List<string> Id = new List<string>();
            List<string> Title = new List<string>();
            List<string> Images = new List<string>();
            List<List<string>> Properties = new List<List<string>>();
            DateTime dtCreate = DateTime.Now;
            DateTime dtStart = DateTime.Now;
            // The zh-CN format gives "." as the decimal separator. The ",00" and ".00" Replace
            // calls on the f2 strings below drop a zero fraction under either separator, so 12.00
            // shows as 12 while 12.50 stays 12.50.
            NumberFormatInfo nfi = new System.Globalization.CultureInfo("zh-CN", false).NumberFormat;
            string note = string.Empty;
            decimal total = 0;
            string totalstr = string.Empty;
            TimeSpan ts;

            if (tempDatas != null)
            {
                #region 分页处理

                foreach (Orders temp in tempDatas)
                {
                    Id.Add(temp.Id.ToString());
                    // For the title, type 1 orders show the product title and other types show the
                    // product info with the title in brackets.
                    if (1 == temp.OrderType)
                    {
                        note = temp.ProductTitle;
                    }
                    else
                    {
                        note = temp.ProductInfo + "(" + temp.ProductTitle + ")";
                    }
                    // Orders created by someone else get the creator's name appended. That only
                    // happens when the scope lets other users' orders into the list.
                    if (temp.CreateId != userFamily.Id)
                    {
                        note = note + " " + temp.CreateName;
                    }
                    Title.Add(note);
                    Images.Add(temp.Image);

                    //列表的显示样式
                    List<string> property = new List<string>();
                    property.Add(string.Format(StringTable.al(-2081705388), temp.OrderNumber.ToString()));
                    // At a factor of exactly 1, both price slots show the member price. Otherwise
                    // the second slot shows the price times the factor, rounded to two places,
                    // e.g. 40 × 0.85 = 34.
                    if (memberDiscount == 1)
                    {
                        property.Add(string.Format(StringTable.al(-2081705373), temp.MemberPrices.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty), temp.MemberPrices.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty)));
                    }
                    else
                    {
                        total = Convert.ToDecimal(temp.MemberPrices) * memberDiscount;
                        totalstr = total.ToString("f2");
                        Decimal.TryParse(totalstr, out total);
                        property.Add(string.Format(StringTable.al(-2081705261), temp.MemberPrices.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty), total.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty)));
                    }
                    // A Number of 9999999 shows as ∞ and -9999999 as a colon. Any other value is
                    // printed as is.
                    property.Add((9999999 == temp.Number ? "∞" : -9999999 == temp.Number ? ":" : temp.Number.ToString()));
                    // The order price gets the same zero-fraction trimming as the member price.
                    property.Add(string.Format(StringTable.al(-2081705654), temp.OrderPrice.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty)));
                    dtCreate = DateHelper.GetDateFromLong(temp.CreateTime);

                    ts = DateTime.Now - dtCreate;
                    // Orders created less than a minute ago use a different StringTable.al date
                    // format from older ones.
                    property.Add(dtCreate.ToString(ts.TotalMinutes < 1 ? StringTable.al(-2081705521) : StringTable.al(-2081705566)));
                    // An EndTime of 0 means no period and shows a colon. Otherwise the start and
                    // end dates are joined in one shared format, with dtCreate and dtStart reused
                    // for StartTime and EndTime.
                    if (0L == temp.EndTime)
                    {
                        property.Add(":");
                    }
                    else
                    {
                        dtCreate = DateHelper.GetDateFromLong(temp.StartTime);
                        dtStart = DateHelper.GetDateFromLong(temp.EndTime);
                        property.Add(string.Format("{0}{1}", dtCreate.ToString(StringTable.al(-2081705494)), dtStart.ToString(StringTable.al(-2081705494))));
                    }
                    Properties.Add(property);
                }

                #endregion
            }

            IWebGrid webGridManager = new WebGridManager();
            FileResult<FilePath> fileData = null;

            // Without pathTreeKey the tree and its key are always sent. With one, the tree is sent
            // only when the key differs from sortTreeKey, ignoring case; a match gives a FilePath
            // holding the path alone.
            if (string.IsNullOrEmpty(pathTreeKey))
            {
                fileData = webGridManager.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(1 == gridMode, Id, Title, Images, Properties, recordCount, pageIndex, pageSize, new FilePath(catalogPath, sortTree, sortTreeKey.ToUpper()));
            }
            else
            {
                fileData = webGridManager.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(1 == gridMode, Id, Title, Images, Properties, recordCount, pageIndex, pageSize, (pathTreeKey.ToUpper() == sortTreeKey) ? new FilePath(catalogPath) : new FilePath(catalogPath, sortTree, sortTreeKey.ToUpper()));
            }

            GlobalContext globalContext = new GlobalContext();

            // A second pass over the same orders sets subtitles. It relies on fileData.Rows
            // holding one row per order, in tempDatas order.
            if (tempDatas != null)
            {
                int i = 0;
                string subTitleStr = string.Empty;
                foreach (Orders temp in tempDatas)
                {
                    ts = now - DateHelper.GetDateFromLong(temp.CreateTime);

                    // An unpaid order older than 24 hours gets one fixed text. Otherwise an unpaid
                    // order gets a text chosen by whether its type is 1, a paid type 2 or 3 order
                    // gets another, and every other paid order gets an empty subtitle.
                    if (temp.IsPay == 0 && ts.TotalHours > 24)
                    {
                        subTitleStr = StringTable.al(-2081705959);
                    }
                    else
                    {
                        subTitleStr = string.Empty;
                        if (temp.IsPay == 0)
                        {
                            subTitleStr = 1 == temp.OrderType ? StringTable.al(-2081705835) : StringTable.al(-2081705890);
                        }
                        if (2 == temp.OrderType || 3 == temp.OrderType)
                        {
                            if (1 == temp.IsPay)
                            {
                                subTitleStr = StringTable.al(-2081705780);
                            }
                        }
                    }

                    fileData.Rows[i].SubTitle = subTitleStr;

                    i++;
                }
            }

            // The whole result, rows and optional tree, is returned as short JSON.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<FileResult<FilePath>>(fileData));
        }

        /// <summary>
        /// 支付界面
        /// </summary>
        /// <param name="path">节点路径</param>
        /// <param name="ids">Id 集合</param>
        /// <returns>支付界面</returns>
        public string GetPayWin(string path, List<string> ids, bool isMustPay)
        {
            // Needs both Browse and Create. Without them the result has code 2 and the no-rights
            // HTML. With them, code 1 carries window HTML and code 0 a message.
            bool isCreate = permit.Browse() && permit.Create();
            WinResult winResult = null;
            if (isCreate)
            {
                try
                {
                    // Must run before the alipayAccount test below, which reads the cached static
                    // field.
                    this.InitPaySetting();

                    #region Form & Toolbar & UIHelp

                    string relativeRootPath = IOHelper.GetRelativeRootPath(string.Format("{0}/IframeGrid.aspx", "MemberOrder"));

                    StringBuilder sb = new StringBuilder();

                    IWebStage webStageManager = new WebStageManager();

                    List<PannelProNode> pannelNodes0 = new List<PannelProNode>();

                    NumberFormatInfo nfi = new System.Globalization.CultureInfo("zh-CN", false).NumberFormat;
                    OrderService funcs = new OrderService();
                    // Everything below, including the count checks and the price sum, works only
                    // on the orders OrderService.FindUnpaid returns for these ids.
                    List<Orders> orders = funcs.FindUnpaid(ids);

                    DateTime now = DateTime.Now;
                    // A single order older than 24 hours stops the whole window with code 0,
                    // before any wallet lookup.
                    foreach (Orders entity in orders)
                    {
                        TimeSpan ts = now - DateHelper.GetDateFromLong(entity.CreateTime);
                        if (ts.TotalHours > 24)
                        {
                            winResult = new WinResult(0, StringTable.al(-2081704179));
                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
                        }
                    }

                    IUser user = new UserManager();
                    User userFamily = user.GetUser();
                    IORM orm = new ORMManager();
                    // The balance is UserMoney of the user's first wallet by Id, or 0 when there
                    // is none, rounded to two places through an f2 string.
                    List<Wallet> wallets = orm.FindBy<Wallet>(DBSource.Master, Expression.WhereEqual(ModelColumn.Wallet.UserId, userFamily.Id), Expression.OrderAsc(ModelColumn.Wallet.Id));
                    decimal money = Convert.ToDecimal(wallets == null || wallets.Count == 0 ? 0 : wallets[0].UserMoney);
                    string strMoney = money.ToString("f2");
                    Decimal.TryParse(strMoney, out money);

                    // There are three outcomes: no orders gives a message window, an empty Alipay
                    // account gives another, and otherwise the full pay window is built. The
                    // account test comes before any price is compared.
                    if (orders.Count == 0)
                    {
                        pannelNodes0.Add(new PannelProNode(StringTable.al(-2081704100), string.Empty, ParamsType.Label, string.Empty, 20, false, StringTable.al(-2081704116), null));
                        List<ModelWinPannelNode> modelWinPannelNodes0 = new List<ModelWinPannelNode>();
                        modelWinPannelNodes0.Add(new ModelWinPannelNode(string.Empty, pannelNodes0));
                        ModelWin modelWin0 = new ModelWin(StringTable.al(-2081703943), string.Empty, StringTable.al(-2081703953), StringTable.al(-2081703953), modelWinPannelNodes0);
                        sb.Append(webStageManager.GetModelWin(modelWin0));
                    }
                    //1 提示页面
                    else if (string.IsNullOrEmpty(alipayAccount))
                    {
                        pannelNodes0.Add(new PannelProNode(StringTable.al(-2081704100), string.Empty, ParamsType.Label, string.Empty, 20, false, StringTable.al(-2081704407), null));
                        List<ModelWinPannelNode> modelWinPannelNodes0 = new List<ModelWinPannelNode>();
                        modelWinPannelNodes0.Add(new ModelWinPannelNode(string.Empty, pannelNodes0));
                        ModelWin modelWin0 = new ModelWin(StringTable.al(-2081703943), string.Empty, StringTable.al(-2081703953), StringTable.al(-2081703953), modelWinPannelNodes0);
                        sb.Append(webStageManager.GetModelWin(modelWin0));
                    }
                    else
                    {
                        // The comma-joined ids go into a hidden field, in the same comma form that
                        // Pay and ToPay split.
                        string idStr = string.Join(",", ids.ToArray());

                        pannelNodes0.Add(new PannelProNode(StringTable.al(-2081704200), StringTable.al(-2081704216), ParamsType.Hidden, string.Empty, 100, false, idStr, null));

                        int i0 = 0;
                        decimal price = new decimal(0);
                        foreach (Orders entity in orders)
                        {
                            // Rows are numbered from 1, and only the first row gets a label. The
                            // type text is chosen for type 1, type 2, or anything else.
                            ++i0;

                            // price is the sum of OrderPrice over every listed order. It is
                            // rounded to two places after the loop.
                            price += Convert.ToDecimal(entity.OrderPrice);
                            pannelNodes0.Add(new PannelProNode(StringTable.al(-2081704679) + i0.ToString(), 1 == i0 ? StringTable.al(-2081704690) : string.Empty, ParamsType.Static, string.Empty, 20, false, string.Format(StringTable.al(-2081704641), i0.ToString(), entity.Id.ToString(), entity.ProductTitle, string.IsNullOrEmpty(entity.ProductInfo) ? string.Empty : "(" + entity.ProductInfo + ")", 1 == entity.OrderType ? StringTable.al(-2081704508) : 2 == entity.OrderType ? StringTable.al(-2081704495) : StringTable.al(-2081704482), entity.Number, entity.OrderPrice.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty)), null));
                        }

                        string priceStr = price.ToString("f2");
                        Decimal.TryParse(priceStr, out price);

                        pannelNodes0.Add(new PannelProNode(StringTable.al(-2081704449), StringTable.al(-2081704471), ParamsType.Static, string.Empty, 20, false, string.Format(StringTable.al(-2081704934), price.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty)), null));

                        // The Alipay info row appears only when the stored setting has text.
                        if (!string.IsNullOrEmpty(alipayInfo))
                        {
                            pannelNodes0.Add(new PannelProNode(string.Empty, StringTable.al(-2081704844), ParamsType.Static, string.Empty, 20, false, alipayInfo, null));
                        }

                        // A fixed StringTable.al row always follows the totals, before the balance
                        // rows.
                        pannelNodes0.Add(new PannelProNode(string.Empty, StringTable.al(-2081704853), ParamsType.Static, string.Empty, 20, false, StringTable.al(-2081704812), null));

                        List<string[]> noteNodeMsgs0 = new List<string[]>();

                        //2.1 够支付
                        if (price <= money)
                        {
                            // The wallet covers the total: the row shows the balance and what
                            // remains after paying, e.g. 100 − 80 = 20.
                            decimal price2 = money - price;

                            string price2Str = price2.ToString("f2");
                            Decimal.TryParse(price2Str, out price2);

                            pannelNodes0.Add(new PannelProNode(string.Empty, string.Empty, ParamsType.Static, string.Empty, 20, false, GetLabelRichText(string.Empty, StringTable.al(-2081704767), StringTable.al(-2081707245), string.Format(StringTable.al(-2081707262), money.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty), price2.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty))), null));

                            // A direct link row is added only for a single id with a non-zero
                            // total.
                            if (0 != price && 1 == ids.Count)
                            {
                                pannelNodes0.Add(new PannelProNode(string.Empty, string.Empty, ParamsType.Static, string.Empty, 20, false, GetLabelRichText(string.Format(StringTable.al(-2081707173) + idStr + StringTable.al(-2081707139), relativeRootPath), StringTable.al(-2081707149), StringTable.al(-2081707075), string.Empty), null));
                            }
                        }
                        else
                        {
                            //2.2 不够支付
                            if (0 != money)
                            {
                                // Shortfall with some balance: the row shows the balance and the
                                // gap, e.g. 80 − 50 = 30. With a zero balance this row is skipped.
                                decimal price2 = price - money;

                                string price2Str = price2.ToString("f2");
                                Decimal.TryParse(price2Str, out price2);

                                pannelNodes0.Add(new PannelProNode(string.Empty, string.Empty, ParamsType.Static, string.Empty, 20, false, GetLabelRichText(string.Format(StringTable.al(-2081707173) + idStr + StringTable.al(-2081707090), relativeRootPath), StringTable.al(-2081707044), StringTable.al(-2081707026), string.Format(StringTable.al(-2081707499), money.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty), price2.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty))), null));
                            }

                            //3.1 单选的时候，完全不够支付
                            if (1 == ids.Count)
                            {
                                // A single selection and a multiple selection use different link
                                // suffixes and texts. Both link to relativeRootPath with the id
                                // list in between.
                                pannelNodes0.Add(new PannelProNode(string.Empty, string.Empty, ParamsType.Static, string.Empty, 20, false, GetLabelRichText(string.Format(StringTable.al(-2081707173) + idStr + StringTable.al(-2081707139), relativeRootPath), StringTable.al(-2081707149), StringTable.al(-2081707075), string.Empty), null));
                            }
                            else
                            {
                                //3.2 多选的时候，完全不够支付
                                pannelNodes0.Add(new PannelProNode(string.Empty, string.Empty, ParamsType.Static, string.Empty, 20, false, GetLabelRichText(string.Format(StringTable.al(-2081707173) + idStr + StringTable.al(-2081707482), relativeRootPath), StringTable.al(-2081707436), StringTable.al(-2081707418), string.Empty), null));
                            }
                        }

                        // When payment is optional, one more text row is appended.
                        if (!isMustPay)
                        {
                            pannelNodes0.Add(new PannelProNode(string.Empty, string.Empty, ParamsType.Static, string.Empty, 20, false, StringTable.al(-2081707369), null));
                        }

                        List<ModelWinPannelNode> modelWinPannelNodes0 = new List<ModelWinPannelNode>();
                        modelWinPannelNodes0.Add(new ModelWinPannelNode(string.Empty, pannelNodes0));
                        // This ModelWin overload takes seven arguments, unlike the five used for
                        // the message windows above.
                        ModelWin modelWin0 = new ModelWin(StringTable.al(-2081703943), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, modelWinPannelNodes0);
                        sb.Append(webStageManager.GetModelWin(modelWin0));
                    }

                    #endregion

                    // Code 1 carries the window HTML. Any exception in the block gives code 0 with
                    // the same StringTable.al title text instead.
                    winResult = new WinResult(1, string.Empty, StringTable.al(-2081707638), sb.ToString());
                }
                catch
                {
                    winResult = new WinResult(0, StringTable.al(-2081707638));
                }
            }
            else
            {
                winResult = new WinResult(2, this.GetNoRightsHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
        }

        /// <summary>
        /// 拼凑富文本
        /// </summary>
        /// <param name="href">链接的URL</param>
        /// <param name="value">链接的中文</param>
        /// <param name="value2">链接的中文2</param>
        /// <param name="strong">加粗的中文</param>
        /// <returns>富文本</returns>
        private string GetLabelRichText(string href, string value, string value2, string strong)
        {
            // An empty value falls back to a fixed text. The link prefix and suffix wrap href only
            // when it is set, so an empty href leaves the first of the four format slots empty.
            value = string.IsNullOrEmpty(value) ? StringTable.al(-2081707591) : value;
            string format = StringTable.al(-2081707575);
            string root = string.IsNullOrEmpty(href) ? string.Empty : StringTable.al(-2081707981) + href + StringTable.al(-2081707999);

            return string.Format(format, root, value, value2, strong);
        }

        /// <summary>
        /// 出单界面
        /// </summary>
        /// <param name="path">节点路径</param>
        /// <param name="ids">Id 集合</param>
        /// <returns>出单界面</returns>
        public string GetBuyWin(string path, List<string> ids)
        {
            // Needs Browse and Create, with the same result codes as the pay window.
            bool isCreate = permit.Browse() && permit.Create();
            WinResult winResult = null;
            if (isCreate)
            {
                try
                {
                    #region Form & Toolbar & UIHelp

                    StringBuilder sb = new StringBuilder();
                    IWebStage webStageManager = new WebStageManager();

                    // The checks run in this order, and each returns code 0 with its own text: no
                    // ids, more than one id, no order found, order not yet paid.
                    if (null == ids || 0 == ids.Count)
                    {
                        winResult = new WinResult(0, StringTable.al(-2081707942));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
                    }

                    if (1 != ids.Count)
                    {
                        winResult = new WinResult(0, StringTable.al(-2081707961));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
                    }

                    OrderService funcs = new OrderService();
                    List<Orders> orders = funcs.FindByIds(ids);
                    if (null == orders || 0 == orders.Count)
                    {
                        winResult = new WinResult(0, StringTable.al(-2081707926));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
                    }

                    Orders orders0 = orders[0];
                    // An unpaid order is refused, so the window below is built only from a paid
                    // order.
                    if (0 == orders0.IsPay)
                    {
                        winResult = new WinResult(0, StringTable.al(-2081707881));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
                    }

                    ProductService funcsProduct = new ProductService();
                    // The product is found by the order's ProductId. Its OrderType, not the
                    // order's, chooses the rows below.
                    Product product = funcsProduct.FindFirst(new List<string>() { orders0.ProductId.ToString() });
                    NumberFormatInfo nfi = new System.Globalization.CultureInfo("zh-CN", false).NumberFormat;
                    List<PannelProNode> pannelNodes0 = new List<PannelProNode>();
                    if (2 == product.OrderType || 3 == product.OrderType)
                    {
                        // For types 2 and 3, the last paid order with the same ProductInfo
                        // supplies the EndTime shown, and ProductInfo is carried in a hidden
                        // field.
                        Orders orders1 = funcs.FindLastPaidByInfo(orders0.ProductInfo);

                        pannelNodes0.Add(new PannelProNode(StringTable.al(-2081707858), string.Empty, ParamsType.Static, string.Empty, 20, false, string.Format(StringTable.al(-2081707815), DateHelper.GetDateFromLong(orders1.EndTime).ToString(StringTable.al(-2081706186))), null));
                        pannelNodes0.Add(new PannelProNode(StringTable.al(-2081702490), StringTable.al(-2081706147), ParamsType.Hidden, string.Empty, 100, false, orders0.ProductInfo, null));
                    }
                    pannelNodes0.Add(new PannelProNode(StringTable.al(-2081707858), StringTable.al(-2081706162), ParamsType.Static, string.Empty, 20, false, string.Format(StringTable.al(-2081706115), product.Title), null));
                    // The member price gets zero-fraction trimming, plus a unit text for type 2 or
                    // 3 and none for other types.
                    pannelNodes0.Add(new PannelProNode(StringTable.al(-2081706130), StringTable.al(-2081706087), ParamsType.Static, string.Empty, 20, false, string.Format(StringTable.al(-2081706104), product.MemberPrices.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty), (2 == product.OrderType ? StringTable.al(-2081706469) : 3 == product.OrderType ? StringTable.al(-2081706016) : string.Empty)), null));

                    IUser user = new UserManager();
                    User userFamily = user.GetUser();
                    IORM orm = new ORMManager();
                    string[] shopMode = GetUserGrade(userFamily.Id);
                    int score = 0;
                    int.TryParse(shopMode[1], out score);
                    // The same percent-to-factor step as in GetDataPaging: 85 gives 0.85, 100
                    // gives 1.00.
                    decimal memberDiscount = Convert.ToDecimal((1.00 * (score / 100.00)));
                    string strMemberDiscount = memberDiscount.ToString("f2");
                    Decimal.TryParse(strMemberDiscount, out memberDiscount);
                    // The grade field shows shopMode[2] followed by shopMode[0].
                    pannelNodes0.Add(new PannelProNode(StringTable.al(-2081706482), StringTable.al(-2081706435), ParamsType.Static, string.Empty, 6, true, string.Format("{0}{1}", shopMode[2], shopMode[0]), null));
                    // memberDiscount × 10 is compared as f2 text with 10.00. A factor of 1.00
                    // shows the full-price text, while 0.85 puts 8.5 into the discount format.
                    pannelNodes0.Add(new PannelProNode(StringTable.al(-2081706452), StringTable.al(-2081706401), ParamsType.Static, string.Empty, 6, true, (memberDiscount * 10).ToString("f2") == (10.00).ToString("f2") ? StringTable.al(-2081706371) : string.Format(StringTable.al(-2081706418), (memberDiscount * 10)), null));
                    // The price after discount, e.g. 40 × 0.85 = 34, with the same trimming and
                    // unit text as above.
                    pannelNodes0.Add(new PannelProNode(StringTable.al(-2081706130), StringTable.al(-2081706378), ParamsType.Static, string.Empty, 20, false, string.Format(StringTable.al(-2081706395), (Convert.ToDecimal(product.MemberPrices) * memberDiscount).ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty), (2 == product.OrderType ? StringTable.al(-2081706263) : 3 == product.OrderType ? StringTable.al(-2081706302) : string.Empty)), null));
                    // A hidden field whose value is always "1". Only its name depends on the
                    // product type.
                    pannelNodes0.Add(new PannelProNode(StringTable.al(-2081706736), 1 == product.OrderType ? StringTable.al(-2081706718) : 2 == product.OrderType ? StringTable.al(-2081706701) : StringTable.al(-2081706692), ParamsType.Hidden, string.Empty, 6, true, "1", null));

                    List<ModelWinPannelNode> modelWinPannelNodes0 = new List<ModelWinPannelNode>();
                    modelWinPannelNodes0.Add(new ModelWinPannelNode(string.Empty, pannelNodes0));
                    ModelWin modelWin0 = new ModelWin(StringTable.al(-2081706671), StringTable.al(-2081706688), StringTable.al(-2081706638), StringTable.al(-2081703953), modelWinPannelNodes0);
                    sb.Append(webStageManager.GetModelWin(modelWin0));

                    #endregion

                    // Success carries the window HTML. Any exception, such as a missing last paid
                    // order, becomes code 0 with the same title text.
                    winResult = new WinResult(1, string.Empty, StringTable.al(-2081706568), sb.ToString());
                }
                catch
                {
                    winResult = new WinResult(0, StringTable.al(-2081706568));
                }
            }
            else
            {
                winResult = new WinResult(2, this.GetNoRightsHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
        }

        /// <summary>
        /// 订单信息界面
        /// </summary>
        /// <param name="path">节点路径</param>
        /// <param name="ids">Id 集合</param>
        /// <returns>订单信息界面</returns>
        public string GetViewWin(string path, List<string> ids)
        {
            // Browse alone is enough to view an order.
            bool isCreate = permit.Browse();
            WinResult winResult = null;
            if (isCreate)
            {
                try
                {
                    #region Form & Toolbar & UIHelp

                    NumberFormatInfo nfi = new System.Globalization.CultureInfo("zh-CN", false).NumberFormat;
                    OrderService funcsOrders = new OrderService();
                    List<Orders> orderss = funcsOrders.FindByIds(ids);
                    // Only the first order found is shown, even when several ids are given. An
                    // empty list gives code 0 with a not-found text.
                    if (orderss.Count != 0)
                    {
                        string type0 = string.Empty;

                        // Types outside 1 to 4 leave the type text empty.
                        if (orderss[0].OrderType == 1)
                        {
                            type0 = StringTable.al(-2081706583);
                        }
                        else if (orderss[0].OrderType == 2)
                        {
                            type0 = StringTable.al(-2081706532);
                        }
                        else if (orderss[0].OrderType == 3)
                        {
                            type0 = StringTable.al(-2081706543);
                        }
                        else if (orderss[0].OrderType == 4)
                        {
                            type0 = StringTable.al(-2081706554);
                        }

                        StringBuilder sb1 = new StringBuilder();
                        // The heading uses ProductInfo when it is set, and the product title
                        // otherwise.
                        sb1.Append(string.Format(StringTable.al(-2081706505), string.IsNullOrEmpty(orderss[0].ProductInfo) ? orderss[0].ProductTitle : orderss[0].ProductInfo));
                        sb1.Append(string.Format(StringTable.al(-2081706858), orderss[0].ProductTitle, orderss[0].OrderNumber, type0, orderss[0].OrderPrice.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty)));
                        // The note is free text saved through Note, so it is HTML-encoded before
                        // it goes into the markup. The other fields are inserted as stored.
                        sb1.Append(string.Format(StringTable.al(-2081709090), System.Net.WebUtility.HtmlEncode(orderss[0].Note)));
                        sb1.Append(string.Format(StringTable.al(-2081709083), string.Concat(orderss[0].CreateName, StringTable.al(-2081709518), orderss[0].CreateId, ")")));
                        sb1.Append(string.Format(StringTable.al(-2081709536), DateHelper.GetDateFromLong(orderss[0].CreateTime).ToString(StringTable.al(-2081709457))));
                        sb1.Append(string.Format(StringTable.al(-2081702197)));

                        winResult = new WinResult(1, string.Empty, StringTable.al(-2081709422), sb1.ToString());
                    }
                    else
                    {
                        winResult = new WinResult(0, StringTable.al(-2081709439));
                    }
                    #endregion
                }
                catch
                {
                    // Any exception, including a null list from FindByIds, gives code 0 with a
                    // StringTable.al text.
                    winResult = new WinResult(0, StringTable.al(-2081709400));
                }
            }
            else
            {
                winResult = new WinResult(2, this.GetNoRightsHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
        }

        /// <summary>
        /// 备注信息界面
        /// </summary>
        /// <param name="ids">Id 集合</param>
        /// <returns>备注信息界面</returns>
        public string GetNoteWin(string path, List<string> ids)
        {
            // Only Modify is checked. This method has no try, so a lookup failure reaches the
            // caller instead of becoming code 0.
            bool isCreate = permit.Modify();
            WinResult winResult = null;
            if (isCreate)
            {
                #region Form & Toolbar & UIHelp

                StringBuilder sb = new StringBuilder();
                IWebStage webStageManager = new WebStageManager();

                List<PannelProNode> pannelNodes0 = new List<PannelProNode>();

                NumberFormatInfo nfi = new System.Globalization.CultureInfo("zh-CN", false).NumberFormat;
                OrderService funcsOrders = new OrderService();
                List<Orders> orderss = funcsOrders.FindByIds(ids);
                if (orderss.Count != 0)
                {
                    pannelNodes0.Add(new PannelProNode(StringTable.al(-2081709359), string.Empty, ParamsType.Static, string.Empty, 20, true, StringTable.al(-2081709376), null));

                    // The first order's Id is kept in a hidden field, and the text area below is
                    // filled with its current note.
                    pannelNodes0.Add(new PannelProNode(StringTable.al(-2081709809), StringTable.al(-2081709763), ParamsType.Hidden, string.Empty, 500, false, orderss[0].Id.ToString(), null));

                    pannelNodes0.Add(new PannelProNode(StringTable.al(-2081709780), StringTable.al(-2081709732), ParamsType.TextArea, string.Empty, 500, true, orderss[0].Note, null));

                    List<ModelWinPannelNode> modelWinPannelNodes0 = new List<ModelWinPannelNode>();
                    // The panel title comes from GetNodeName, so it is empty when no language node
                    // matches.
                    modelWinPannelNodes0.Add(new ModelWinPannelNode(this.GetNodeName(StringTable.al(-2081709741)), pannelNodes0));
                    ModelWin modelWin0 = new ModelWin(StringTable.al(-2081709697), StringTable.al(-2081706688), StringTable.al(-2081709713), StringTable.al(-2081703953), modelWinPannelNodes0);
                    sb.Append(webStageManager.GetModelWin(modelWin0));

                    winResult = new WinResult(1, string.Empty, StringTable.al(-2081709639), sb.ToString());
                }
                else
                {
                    winResult = new WinResult(0, StringTable.al(-2081709439));
                }

                #endregion
            }
            else
            {
                winResult = new WinResult(2, this.GetNoRightsHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
        }

        /// <summary>
        /// 删除界面
        /// </summary>
        /// <param name="path">节点路径</param>
        /// <param name="ids">Id 集合</param>
        /// <returns>删除界面</returns>
        public string GetDeleteWin(string path, List<string> ids)
        {
            // Needs Browse and Delete.
            bool isCreate = permit.Browse() && permit.Delete();
            WinResult winResult = null;
            if (isCreate)
            {
                try
                {
                    #region Form & Toolbar & UIHelp

                    StringBuilder sb = new StringBuilder();
                    IWebStage webStageManager = new WebStageManager();

                    List<PannelProNode> pannelNodes0 = new List<PannelProNode>();

                    NumberFormatInfo nfi = new System.Globalization.CultureInfo("zh-CN", false).NumberFormat;
                    OrderService funcs = new OrderService();
                    // Null or empty ids return code 0 before any lookup.
                    if (null == ids || 0 == ids.Count)
                    {
                        winResult = new WinResult(0, StringTable.al(-2081709656));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
                    }

                    // A null result and an empty result are handled differently: null gives code
                    // 0, while empty gives a message window.
                    List<Orders> orders = funcs.FindUnpaid(ids);
                    if (null == orders)
                    {
                        winResult = new WinResult(0, StringTable.al(-2081709609));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
                    }

                    if (0 == orders.Count)
                    {
                        pannelNodes0.Add(new PannelProNode(StringTable.al(-2081704100), string.Empty, ParamsType.Label, string.Empty, 20, false, StringTable.al(-2081709580), null));
                        List<ModelWinPannelNode> modelWinPannelNodes0 = new List<ModelWinPannelNode>();
                        modelWinPannelNodes0.Add(new ModelWinPannelNode(string.Empty, pannelNodes0));
                        ModelWin modelWin0 = new ModelWin(StringTable.al(-2081703943), StringTable.al(-2081706688), StringTable.al(-2081703953), StringTable.al(-2081703953), modelWinPannelNodes0);
                        sb.Append(webStageManager.GetModelWin(modelWin0));
                    }
                    else
                    {
                        int i0 = 0;
                        string idstr = string.Empty;
                        foreach (Orders entity in orders)
                        {
                            // For ids 3 and 7 this builds ",3,7", and the Substring drops the
                            // leading comma to give "3,7". The list is not empty here, so
                            // Substring cannot fail.
                            idstr += string.Format(",{0}", entity.Id);
                        }
                        idstr = idstr.Substring(1, idstr.Length - 1);
                        pannelNodes0.Add(new PannelProNode(StringTable.al(-2081709932), StringTable.al(-2081704216), ParamsType.Hidden, string.Empty, 100, false, idstr, null));

                        foreach (Orders entity in orders)
                        {
                            ++i0;
                            // Rows are numbered from 1 and show title, info, type text, quantity
                            // and the trimmed price.
                            pannelNodes0.Add(new PannelProNode(StringTable.al(-2081704679) + i0.ToString(), string.Empty, ParamsType.Label, string.Empty, 20, false, string.Format(StringTable.al(-2081709947), i0.ToString(), entity.ProductTitle, entity.ProductInfo, 1 == entity.OrderType ? StringTable.al(-2081704508) : 2 == entity.OrderType ? StringTable.al(-2081704495) : StringTable.al(-2081704482), entity.Number, entity.OrderPrice.ToString("f2", nfi).Replace("," + "00", string.Empty).Replace("." + "00", string.Empty)), null));
                        }

                        List<ModelWinPannelNode> modelWinPannelNodes0 = new List<ModelWinPannelNode>();
                        modelWinPannelNodes0.Add(new ModelWinPannelNode(string.Empty, pannelNodes0));
                        ModelWin modelWin0 = new ModelWin(StringTable.al(-2081703943), StringTable.al(-2081706688), StringTable.al(-2081708222), StringTable.al(-2081703953), modelWinPannelNodes0);
                        sb.Append(webStageManager.GetModelWin(modelWin0));
                    }

                    #endregion

                    // Code 1 carries either the message window or the confirm window. Any
                    // exception gives code 0.
                    winResult = new WinResult(1, string.Empty, StringTable.al(-2081708146), sb.ToString());
                }
                catch
                {
                    winResult = new WinResult(0, StringTable.al(-2081708146));
                }
            }
            else
            {
                winResult = new WinResult(2, this.GetNoRightsHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
        }

        /// <summary>
        /// 获取用于支付的状态
        /// </summary>
        /// <returns></returns>
        public string GetPayState()
        {
            // Polled by the pay window. Needs Browse and Create.
            bool isCreate = permit.Browse() && permit.Create();
            AjaxResult ajaxResult = null;
            if (isCreate)
            {
                IUser user = new UserManager();
                User userFamily = user.GetUser();

                // payStates is shared by every instance, and each read or write of it in this
                // class locks on the dictionary itself.
                lock (payStates)
                {
                    // A true flag is removed as it is read, so code 1 is returned only once per
                    // settled payment. A false or missing flag gives code 0.
                    if (payStates != null && payStates.ContainsKey(userFamily.Id))
                    {
                        if (payStates[userFamily.Id])
                        {
                            payStates.Remove(userFamily.Id);
                            ajaxResult = new AjaxResult(1, string.Empty);
                        }
                        else
                        {
                            ajaxResult = new AjaxResult(0, string.Empty);
                        }
                    }
                    else
                    {
                        ajaxResult = new AjaxResult(0, string.Empty);
                    }
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, this.GetNoRightsHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }

        /// <summary>
        /// 支付
        /// </summary>
        /// <param name="path">栏目名称</param>
        /// <param name="ids">Id 集合</param>
        /// <param name="payType">支付方式</param>
        /// <returns>支付执行结果</returns>
        public string Pay(string path, string ids, string payType)
        {
            // Needs Browse and Create.
            bool isDelete = permit.Browse() && permit.Create();
            AjaxResult ajaxResult = null;
            if (isDelete)
            {
                try
                {
                    int pt = 0;
                    int.TryParse(payType, out pt);
                    // Only pay types 1 to 4 pass. An unparsable value becomes 0 and is refused.
                    if (pt != 1 && pt != 2 && pt != 3 && pt != 4)
                    {
                        ajaxResult = new AjaxResult(0, StringTable.al(-2081708099));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                    }

                    OrderService funcs = new OrderService();
                    // Null ids becomes empty, which Split turns into a single empty id.
                    ids = string.IsNullOrEmpty(ids) ? string.Empty : ids;
                    string[] idArray = ids.Split(new char[] { ',' });
                    List<Orders> orders = funcs.FindUnpaid(new List<string>(idArray));

                    //1 使用余额支付
                    decimal p0 = new decimal(0);
                    // p0 is the total price of the unpaid orders found, rounded to two places.
                    foreach (Orders entity in orders)
                    {
                        p0 += Convert.ToDecimal(entity.OrderPrice);
                    }
                    string p0Str = p0.ToString("f2");
                    Decimal.TryParse(p0Str, out p0);

                    // Wallet payment runs for type 1 or a zero total, e.g. a balance of 100 and a
                    // total of 30 passes 70 as the new balance to PayUnpaid. Types 2 to 4 with a
                    // non-zero total return code 1 with no change; ToPay builds the gateway
                    // request for those.
                    if (0 == p0 || 1 == pt)
                    {
                        IUser user = new UserManager();
                        User userFamily = user.GetUser();
                        WalletBase wallet = new WalletBase();
                        // The balance here comes from WalletBase.GetMoney, not from the Wallet row
                        // that GetPayWin reads.
                        decimal money = wallet.GetMoney(userFamily.Id.ToString());
                        if (money >= p0)
                        {
                            funcs.PayUnpaid(userFamily.Id, new List<string>(idArray), money - p0);

                            ajaxResult = new AjaxResult(1, StringTable.al(-2081708124));
                        }
                        else
                        {
                            // A balance below the total changes nothing and returns code 0.
                            ajaxResult = new AjaxResult(0, StringTable.al(-2081708079));
                        }
                    }
                    else
                    {
                        ajaxResult = new AjaxResult(1, StringTable.al(-2081708124));
                    }
                }
                catch (Exception ex)
                {
                    // Any exception gives code 0 with its message in a StringTable.al format.
                    ajaxResult = new AjaxResult(0, string.Format(StringTable.al(-2081708052), ex.Message));
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, this.GetNoRightsHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }

        /// <summary>
        /// 跳转到支付Url
        /// </summary>
        /// <param name="ids">Id 集合</param>
        /// <param name="payType">支付方式</param>
        /// <returns>Html</returns>
        public string ToPay(string ids, string payType)
        {
            // Needs Browse and Create. This method returns an HTML page, not JSON.
            bool isDelete = permit.Browse() && permit.Create();
            string result = string.Empty;
            if (isDelete)
            {
                try
                {
                    // The account is loaded before the test. An empty account ends with an error
                    // page before the user's flag is touched.
                    this.InitPaySetting();
                    if (string.IsNullOrEmpty(alipayAccount))
                    {
                        return HtmlHelper.GetPageHtml(StringTable.al(-2081708533), StringTable.al(-2081708506), string.Format(StringTable.al(-2081708457)));
                    }

                    if (string.IsNullOrEmpty(ids))
                    {
                        return HtmlHelper.GetPageHtml(StringTable.al(-2081708395), StringTable.al(-2081708354), string.Format(StringTable.al(-2081708371)));
                    }

                    int pt = 0;
                    int.TryParse(payType, out pt);
                    // Only types 2, 3 and 4 go to the gateway. Type 1 is wallet-only and handled
                    // by Pay.
                    if (pt != 2 && pt != 3 && pt != 4)
                    {
                        return HtmlHelper.GetPageHtml(StringTable.al(-2081708294), StringTable.al(-2081708769), string.Format(StringTable.al(-2081708790)));
                    }

                    IUser user = new UserManager();
                    User userFamily = user.GetUser();

                    //记录状态
                    lock (payStates)
                    {
                        // The user's flag is set to false before the request, so GetPayState
                        // reports 0 until GetPayFinish sets it to true.
                        if (!payStates.ContainsKey(userFamily.Id))
                        {
                            payStates.Add(userFamily.Id, false);
                        }
                        else
                        {
                            payStates[userFamily.Id] = false;
                        }
                    }

                    ids = string.IsNullOrEmpty(ids) ? string.Empty : ids;
                    OrderService funcs = new OrderService();
                    string[] idArray = ids.Split(new char[] { ',' });
                    List<Orders> orders = funcs.FindUnpaid(new List<string>(idArray));

                    decimal p0 = new decimal(0);
                    string note = string.Empty;
                    // p0 sums the prices and note joins the order numbers with commas, e.g. two
                    // orders give "n1,n2". With no unpaid orders, the orders[0] reads that follow
                    // throw and the catch returns an error page.
                    foreach (Orders entity in orders)
                    {
                        p0 += Convert.ToDecimal(entity.OrderPrice);
                        note += string.IsNullOrEmpty(note) ? entity.OrderNumber : ("," + entity.OrderNumber);
                    }
                    string p0Str = p0.ToString("f2");
                    Decimal.TryParse(p0Str, out p0);

                    //请求信息
                    GlobalContext sys = new GlobalContext();

                    //当前支付钱数
                    decimal p = new decimal(0);

                    //1 商品名称
                    string subject = orders[0].ProductTitle;

                    //2 订单描述
                    string body = orders[0].ProductTitle + "," + orders[0].ProductInfo;

                    //3 商品展示路径
                    string return_url = string.Format(StringTable.al(-2081708717), sys.SysDomain, sys.SysRelativeUrl, orders[0].ProductId);

                    //4 TradeNo
                    string tradeNo = orders[0].OrderNumber;

                    //支付方式
                    if (2 == pt)
                    {
                        // Type 2 charges the full total under the first order's number. note is
                        // cleared when there is only one order, so the saved row then lists no
                        // order numbers.
                        p = p0;
                        body = orders[0].ProductTitle + "," + orders[0].ProductInfo + StringTable.al(-2081708641);
                        note = orders.Count == 1 ? string.Empty : note;
                    }
                    else if (3 == pt)
                    {
                        // Type 3 uses fixed texts and a generated trade number: a StringTable.al
                        // prefix, the current time formatted, and three random digits.
                        // GetPayFinish checks for that prefix to choose its wallet branch.
                        subject = StringTable.al(-2081707418);
                        body = StringTable.al(-2081707418);
                        return_url = string.Format(StringTable.al(-2081708662), sys.SysDomain, sys.SysRelativeUrl);
                        tradeNo = StringTable.al(-2081708629) + System.DateTime.Now.ToString(StringTable.al(-2081708577)) + StringHelper.GetRandomInt32String(3);

                        p = p0;
                    }
                    else if (4 == pt)
                    {
                        //钱包 +支付宝
                        IORM orm = new ORMManager();
                        // Type 4 reads the balance from the user's first Wallet row, or 0 when
                        // there is none.
                        List<Wallet> wallets = orm.FindBy<Wallet>(DBSource.Master, Expression.WhereEqual(ModelColumn.Wallet.UserId, userFamily.Id), Expression.OrderAsc(ModelColumn.Wallet.Id));
                        decimal money = Convert.ToDecimal(wallets == null || wallets.Count == 0 ? 0 : wallets[0].UserMoney);

                        tradeNo = StringTable.al(-2081708629) + System.DateTime.Now.ToString(StringTable.al(-2081708577)) + StringHelper.GetRandomInt32String(3);

                        // Only the part the wallet lacks is charged, e.g. a total of 80 with a
                        // balance of 50 sends 30. The trade number uses the same prefix as type 3.
                        p = p0 - money;
                        subject = StringTable.al(-2081707418);
                        body = StringTable.al(-2081708608) + p0.ToString() + StringTable.al(-2081708561) + p.ToString() + StringTable.al(-2081709032);
                        return_url = string.Format(StringTable.al(-2081708662), sys.SysDomain, sys.SysRelativeUrl);
                    }

                    // The charged amount is rounded to two places before it becomes total_fee and
                    // the saved amount.
                    string pStr = p.ToString("f2");
                    Decimal.TryParse(pStr, out p);

                    //支付类型，必填，不能修改
                    string payment_type = "1";
                    //服务器异步通知页面路径
                    string notify_url = string.Format(StringTable.al(-2081709039), sys.SysDomain, sys.SysRelativeUrl);
                    //页面跳转同步通知页面路径
                    string return_url2 = string.Format(StringTable.al(-2081708971), sys.SysDomain, sys.SysRelativeUrl);
                    //卖家账号
                    string seller_email = alipayAccount;
                    //商户订单号
                    string out_trade_no = tradeNo;
                    //付款金额
                    string total_fee = p.ToString();
                    //商品展示地址
                    string show_url = return_url;

                    //防钓鱼时间戳
                    string anti_phishing_key = "";

                    //客户端的IP地址
                    string exter_invoke_ip = sys.SysPublicIp;

                    //把请求参数打包成数组
                    SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>();
                    // SortedDictionary keeps the parameters ordered by key for
                    // Submit.BuildRequest. Add throws if two keys are equal, so every key must
                    // stay distinct.
                    sParaTemp.Add(StringTable.al(-2081708903), Config.Partner);
                    sParaTemp.Add(StringTable.al(-2081708913), Config.Input_charset.ToLower());
                    sParaTemp.Add(StringTable.al(-2081708876), StringTable.al(-2081708886));
                    sParaTemp.Add(StringTable.al(-2081708854), payment_type);
                    sParaTemp.Add(StringTable.al(-2081708811), notify_url);
                    sParaTemp.Add(StringTable.al(-2081708826), return_url2);
                    sParaTemp.Add(StringTable.al(-2081711337), seller_email);
                    sParaTemp.Add(StringTable.al(-2081711358), out_trade_no);
                    sParaTemp.Add(StringTable.al(-2081711315), subject);
                    sParaTemp.Add(StringTable.al(-2081711325), total_fee);
                    sParaTemp.Add(StringTable.al(-2081711277), body);
                    sParaTemp.Add(StringTable.al(-2081711290), show_url);
                    sParaTemp.Add(StringTable.al(-2081711243), anti_phishing_key);
                    sParaTemp.Add(StringTable.al(-2081711203), exter_invoke_ip);

                    IORM orm0 = new ORMManager();
                    long nowtime = DateHelper.GetLongFromDate(DateTime.Now);
                    // The PayHistory row is saved before the request is built, holding the user,
                    // trade number, order numbers and amount. GetPayFinish looks such rows up by
                    // the out_trade_no it receives.
                    orm0.Save<PayHistory>(DBSource.Master, new PayHistory(1, userFamily.Id, tradeNo, note, 1, string.Empty, string.Empty, Convert.ToDouble(p), nowtime, nowtime));

                    //建立请求
                    result = Submit.BuildRequest(sParaTemp, StringTable.al(-2081711221), StringTable.al(-2081711171));
                }
                catch (Exception ex)
                {
                    // Any failure is logged at Error level and answered with an error page, not
                    // rethrown.
                    ILog iLog = new LogManager();
                    string log = string.Format(StringTable.al(-2081711184), ex.Message);
                    iLog.Append(log, LogLevel.Error);

                    result = HtmlHelper.GetPageHtml(StringTable.al(-2081711153), StringTable.al(-2081711128), string.Format(StringTable.al(-2081711589)));
                }
            }
            else
            {
                result = this.GetNoRightsHtml();
            }

            return result;
        }

        /// <summary>
        /// 跳转到充值Url
        /// </summary>
        /// <param name="money">充值的钱数</param>
        /// <returns>Html</returns>
        public string ToTopup(string money)
        {
            // Needs Browse and Create, and returns HTML like ToPay.
            if (permit.Browse() && permit.Create())
            {
                try
                {
                    this.InitPaySetting();
                    if (string.IsNullOrEmpty(alipayAccount))
                    {
                        return HtmlHelper.GetPageHtml(StringTable.al(-2081708533), StringTable.al(-2081708506), string.Format(StringTable.al(-2081708457)));
                    }

                    if (string.IsNullOrEmpty(money))
                    {
                        return HtmlHelper.GetPageHtml(StringTable.al(-2081708395), StringTable.al(-2081708354), string.Format(StringTable.al(-2081708371)));
                    }

                    double topMoney = 0;
                    double.TryParse(money, out topMoney);
                    // The amount must be above 0 and at most 9999999. An unparsable value stays 0
                    // and is refused.
                    if (topMoney > 9999999 || topMoney <= 0)
                    {
                        return HtmlHelper.GetPageHtml(StringTable.al(-2081711509), StringTable.al(-2081711478), string.Format(StringTable.al(-2081711439)));
                    }

                    IUser user = new UserManager();
                    User userFamily = user.GetUser();

                    //记录状态
                    lock (payStates)
                    {
                        // Resets the user's flag to false, as ToPay does, so the pay window's
                        // polling waits for settlement.
                        if (!payStates.ContainsKey(userFamily.Id))
                        {
                            payStates.Add(userFamily.Id, false);
                        }
                        else
                        {
                            payStates[userFamily.Id] = false;
                        }
                    }

                    GlobalContext sys = new GlobalContext();

                    //充值的钱数
                    decimal p = new decimal(0);
                    string subject = StringTable.al(-2081707418);
                    string body = StringTable.al(-2081707418);
                    string return_url = string.Format(StringTable.al(-2081708662), sys.SysDomain, sys.SysRelativeUrl);
                    // The prefixed trade number sends this top-up into GetPayFinish's wallet
                    // branch.
                    string tradeNo = StringTable.al(-2081708629) + System.DateTime.Now.ToString(StringTable.al(-2081708577)) + StringHelper.GetRandomInt32String(3);

                    p = Convert.ToDecimal(topMoney);
                    // The decimal string must also pass MathHelper.IsRightAmount, or an error page
                    // is returned.
                    if (!MathHelper.IsRightAmount(p.ToString()))
                    {
                        return HtmlHelper.GetPageHtml(StringTable.al(-2081711371), StringTable.al(-2081711858), string.Format(StringTable.al(-2081711819)));
                    }

                    //支付类型，必填，不能修改
                    string payment_type = "1";
                    //服务器异步通知页面路径
                    string notify_url = string.Format(StringTable.al(-2081709039), sys.SysDomain, sys.SysRelativeUrl);
                    //页面跳转同步通知页面路径
                    string return_url2 = string.Format(StringTable.al(-2081708971), sys.SysDomain, sys.SysRelativeUrl);
                    //卖家账号
                    string seller_email = alipayAccount;
                    //商户订单号
                    string out_trade_no = tradeNo;
                    //付款金额
                    string total_fee = p.ToString();
                    //商品展示地址
                    string show_url = return_url;

                    //防钓鱼时间戳
                    string anti_phishing_key = "";

                    //客户端的IP地址
                    string exter_invoke_ip = sys.SysPublicIp;

                    //把请求参数打包成数组
                    SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>();
                    // The same gateway parameters as in ToPay, with top-up texts, the entered
                    // amount and the new trade number.
                    sParaTemp.Add(StringTable.al(-2081708903), Config.Partner);
                    sParaTemp.Add(StringTable.al(-2081708913), Config.Input_charset.ToLower());
                    sParaTemp.Add(StringTable.al(-2081708876), StringTable.al(-2081708886));
                    sParaTemp.Add(StringTable.al(-2081708854), payment_type);
                    sParaTemp.Add(StringTable.al(-2081708811), notify_url);
                    sParaTemp.Add(StringTable.al(-2081708826), return_url2);
                    sParaTemp.Add(StringTable.al(-2081711337), seller_email);
                    sParaTemp.Add(StringTable.al(-2081711358), out_trade_no);
                    sParaTemp.Add(StringTable.al(-2081711315), subject);
                    sParaTemp.Add(StringTable.al(-2081711325), total_fee);
                    sParaTemp.Add(StringTable.al(-2081711277), body);
                    sParaTemp.Add(StringTable.al(-2081711290), show_url);
                    sParaTemp.Add(StringTable.al(-2081711243), anti_phishing_key);
                    sParaTemp.Add(StringTable.al(-2081711203), exter_invoke_ip);

                    IORM orm0 = new ORMManager();
                    long nowtime = DateHelper.GetLongFromDate(DateTime.Now);
                    // The row is saved with an empty order list, so on settlement GetPayFinish
                    // only credits the amount to the wallet.
                    orm0.Save<PayHistory>(DBSource.Master, new PayHistory(1, userFamily.Id, tradeNo, string.Empty, 1, string.Empty, string.Empty, Convert.ToDouble(p), nowtime, nowtime));

                    //建立请求
                    return Submit.BuildRequest(sParaTemp, StringTable.al(-2081711221), StringTable.al(-2081711171));
                }
                catch (Exception ex)
                {
                    ILog iLog = new LogManager();
                    string log = string.Format(StringTable.al(-2081711184), ex.Message);
                    iLog.Append(log, LogLevel.Error);

                    // Any failure is logged at Error level and answered with an error page.
                    return HtmlHelper.GetPageHtml(StringTable.al(-2081711153), StringTable.al(-2081711128), string.Format(StringTable.al(-2081711755)));
                }
            }
            else
            {
                return this.GetNoRightsHtml();
            }
        }

        /// <summary>
        /// 支付的异步通知页面
        /// </summary>
        /// <param name="sPara">请求参数集合</param>
        /// <returns>向支付宝返回的结果</returns>
        public string PayNotify(SortedDictionary<string, string> sPara)
        {
            // Handles the gateway's server notice and returns the plain answer text meant for the
            // gateway, not HTML.
            ILog iLog = new LogManager();
            string callBackHtml = string.Empty;
            try
            {
                iLog.Append(StringTable.al(-2081711618), LogLevel.Debug);

                // An empty parameter set gives one text. A failed check gives the failure text.
                if (sPara.Count > 0)//判断是否有带返回参数
                {
                    Notify aliNotify = new Notify();
                    // sPara["notify_id"] and sPara["sign"] throw KeyNotFoundException when absent,
                    // and the catch turns that into the failure text.
                    bool verifyResult = aliNotify.Verify(sPara, sPara["notify_id"], sPara["sign"]);

                    if (verifyResult)//验证成功
                    {
                        //商户订单号
                        string out_trade_no = sPara[StringTable.al(-2081711358)];

                        //支付宝交易号
                        string trade_no = sPara[StringTable.al(-2081712105)];

                        //交易状态
                        string trade_status = sPara[StringTable.al(-2081712122)];

                        // Only the two StringTable.al statuses settle the trade. A verified notice
                        // with any other status still gets the success answer.
                        if (trade_status == StringTable.al(-2081712079) || trade_status == StringTable.al(-2081712034))
                        {
                            GetPayFinish("1", out_trade_no, trade_status, trade_no);
                        }
                        callBackHtml = StringTable.al(-2081712054);
                    }
                    else
                    {
                        callBackHtml = StringTable.al(-2081712008);
                    }
                }
                else
                {
                    callBackHtml = StringTable.al(-2081712013);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including those rethrown by GetPayFinish, are logged at Debug level
                // only and answered with the failure text.
                iLog.Append(string.Format(StringTable.al(-2081711972), ex.Message), LogLevel.Debug);
                callBackHtml = StringTable.al(-2081712008);
            }

            return callBackHtml;
        }

        /// <summary>
        /// 支付的同步通知页面
        /// </summary>
        /// <param name="sPara">请求参数集合</param>
        /// <returns>Html</returns>
        public string PayReturn(SortedDictionary<string, string> sPara)
        {
            // Handles the browser return with the same checks as PayNotify. Its result is wrapped
            // into a notify page.
            ILog iLog = new LogManager();
            string callBackHtml = string.Empty;
            try
            {
                iLog.Append(StringTable.al(-2081711941), LogLevel.Debug);

                if (sPara.Count > 0)//判断是否有带返回参数
                {
                    Notify aliNotify = new Notify();
                    bool verifyResult = aliNotify.Verify(sPara, sPara["notify_id"], sPara["sign"]);

                    if (verifyResult)//验证成功
                    {
                        //商户订单号
                        string out_trade_no = sPara[StringTable.al(-2081711358)];

                        //支付宝交易号
                        string trade_no = sPara[StringTable.al(-2081712105)];

                        //交易状态
                        string trade_status = sPara[StringTable.al(-2081712122)];

                        // Both this path and PayNotify may settle the same trade. The lock and the
                        // TradeNo test in GetPayFinish make the second call leave the wallet and
                        // orders alone.
                        if (sPara[StringTable.al(-2081712122)] == StringTable.al(-2081712079) || sPara[StringTable.al(-2081712122)] == StringTable.al(-2081712034))
                        {
                            GetPayFinish("1", out_trade_no, trade_status, trade_no);
                        }
                        //先执行数据更新 然后进行跳转
                        callBackHtml = callBackHtml + StringTable.al(-2081711968) + StringHelper.GetJavaScriptCode(StringTable.al(-2081711873));
                    }
                    else
                    {
                        callBackHtml = callBackHtml + StringTable.al(-2081710150);
                    }
                }
                else
                {
                    callBackHtml = callBackHtml + StringTable.al(-2081710165);
                }
            }
            catch (Exception ex)
            {
                iLog.Append(string.Format(StringTable.al(-2081710122), ex.Message), LogLevel.Debug);

                callBackHtml = callBackHtml + StringTable.al(-2081710099);
            }

            // Every outcome, including failure, ends up as the body of the same notify page.
            return HtmlHelper.GetPageNotifyHtml(StringTable.al(-2081710566), callBackHtml);
        }

        /// <summary>
        /// 充值
        /// </summary>
        /// <param name="payMoney">充值的钱</param>
        /// <returns>充值执行结果</returns>
        public string Topup(string payMoney)
        {
            // Validates an amount only and changes no balance.
            bool isDelete = permit.Browse() && permit.Create();
            AjaxResult ajaxResult = null;
            if (isDelete)
            {
                try
                {
                    decimal p = new decimal(0);
                    decimal.TryParse(payMoney, out p);

                    // An unparsable amount stays 0 and is refused the same way as zero or a
                    // negative amount.
                    if (p <= new decimal(0))
                    {
                        ajaxResult = new AjaxResult(0, StringTable.al(-2081710587));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                    }

                    if (p > 9999999)
                    {
                        ajaxResult = new AjaxResult(0, StringTable.al(-2081710556));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                    }

                    // The amount must also pass MathHelper.IsRightAmount on its decimal string.
                    if (!MathHelper.IsRightAmount(p.ToString()))
                    {
                        ajaxResult = new AjaxResult(0, StringTable.al(-2081710511));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                    }

                    // Code 1 means the amount is acceptable. The actual top-up runs through
                    // ToTopup.
                    ajaxResult = new AjaxResult(1, StringTable.al(-2081708124));
                }
                catch
                {
                    ajaxResult = new AjaxResult(0, StringTable.al(-2081710478));
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, this.GetNoRightsHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="catalogPath">栏目名称</param>
        /// <param name="ids">Id 集合</param>
        /// <returns>删除执行结果</returns>
        public string Delete(string catalogPath, string ids)
        {
            // Only Delete is checked, and there is no try, so a null ids string throws on Split
            // and reaches the caller.
            bool isDelete = permit.Delete();
            AjaxResult ajaxResult = null;
            if (isDelete)
            {
                OrderService funcs = new OrderService();
                string[] idArray = ids.Split(new char[] { ',' });
                // OrderService.DeleteUnpaid decides which of the ids are removed. Its boolean
                // result picks code 1 or code 0.
                bool b0 = funcs.DeleteUnpaid(idArray);
                if (b0)
                {
                    ajaxResult = new AjaxResult(1, StringTable.al(-2081710495));
                }
                else
                {
                    ajaxResult = new AjaxResult(0, StringTable.al(-2081710460));
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, this.GetNoRightsHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }

        /// <summary>
        /// 备注
        /// </summary>
        /// <param name="ids">Id 集合</param>
        /// <param name="note">备注内容</param>
        /// <returns>备注执行结果</returns>
        public string Note(string ids, string note)
        {
            // Only Modify is checked.
            bool isModify = permit.Modify();
            AjaxResult ajaxResult = null;
            if (isModify)
            {
                // 解码
                note = string.IsNullOrEmpty(note) ? string.Empty : note;
                // The note arrives URL-encoded and is decoded before it is stored. A null note is
                // stored as empty.
                note = UrlHelper.GetUrlDecode(note);

                OrderService funcs = new OrderService();
                string[] idArray = ids.Split(new char[] { ',' });
                if (idArray.Length != 0)
                {
                    // Only the first id receives the note, matching the single order that
                    // GetNoteWin shows.
                    bool b0 = funcs.SetNote(idArray[0], note);
                    if (b0)
                    {
                        ajaxResult = new AjaxResult(1, StringTable.al(-2081710429));
                    }
                    else
                    {
                        ajaxResult = new AjaxResult(0, StringTable.al(-2081710392));
                    }
                }
                else
                {
                    ajaxResult = new AjaxResult(0, StringTable.al(-2081709439));
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, this.GetNoRightsHtml());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }
        #endregion

        #region 内部方法

        /// <summary>
        /// 输出会员权利
        /// </summary>
        /// <returns></returns>
        private string GetNoRightsHtml()
        {
            string relativeRootPath = IOHelper.GetRelativeRootPath("Default.aspx");

            IUser user = new UserManager();
            // The CSS part is the same in both cases, and only the appended StringTable.al text
            // depends on the login state. The doubled braces in the format are literal braces.
            if (!user.IsLogin())
            {
                return StringHelper.GetCssQuoteCode(string.Format(@".Content-Header{{top:135px !important;}}", relativeRootPath)) + StringTable.al(-2081712398);
            }

            return StringHelper.GetCssQuoteCode(string.Format(@".Content-Header{{top:135px !important;}}", relativeRootPath)) + StringTable.al(-2081712689);
        }

        /// <summary>
        /// 获取顶部栏目树
        /// </summary>
        private TreeList<OrdersTreeNode> GetOrdersTree()
        {
            //1.1 如果目录不存在(及创建目录树)
            ITree<List<OrdersTreeNode>, OrdersTreeNode> Tree = new TreeManager<List<OrdersTreeNode>, OrdersTreeNode>();
            // The tree is created once under a lowercase StringTable.al key, with nine nodes whose
            // ids 1 to 9 are the values GetDataPaging filters on. Nodes 4 to 8 pass 3 where the
            // others pass 0. Later calls read the stored tree.
            if (!Tree.IsExist(StringTable.al(-2081713116).ToLower()))
            {
                List<OrdersTreeNode> list = new List<OrdersTreeNode>();
                list.Add(new OrdersTreeNode(1, StringTable.al(-2081703742), 0, 1, 0));
                list.Add(new OrdersTreeNode(2, StringTable.al(-2081713065), 0, 2, 0));
                list.Add(new OrdersTreeNode(3, StringTable.al(-2081713088), 0, 3, 0));
                list.Add(new OrdersTreeNode(4, StringTable.al(-2081713033), 3, 4, 0));
                list.Add(new OrdersTreeNode(5, StringTable.al(-2081713056), 3, 5, 0));
                list.Add(new OrdersTreeNode(6, StringTable.al(-2081713007), 3, 6, 0));
                list.Add(new OrdersTreeNode(7, StringTable.al(-2081712962), 3, 7, 0));
                list.Add(new OrdersTreeNode(8, StringTable.al(-2081712981), 3, 8, 0));
                list.Add(new OrdersTreeNode(9, StringTable.al(-2081712944), 0, 9, 0));
                Tree.Add(StringTable.al(-2081713116).ToLower(), list);
            }
            TreeList<OrdersTreeNode> res = Tree.Get(StringTable.al(-2081713116).ToLower());

            return res;
        }

        /// <summary>
        /// 获取栏目树的Json
        /// </summary>
        /// <param name="orderss"></param>
        /// <returns></returns>
        private List<TreeNode> GetTreeNodes(TreeList<OrdersTreeNode> orderss)
        {
            List<TreeNode> treeNodes = new List<TreeNode>();
            // Wraps the recursive build in a new list, which GetDataPaging serializes to JSON.
            treeNodes.AddRange(this.BuildTreeNodes(orderss));

            return treeNodes;
        }

        /// <summary>
        /// 获取栏目树的Json
        /// </summary>
        /// <param name="orderss"></param>
        /// <returns></returns>
        private List<TreeNode> BuildTreeNodes(TreeList<OrdersTreeNode> orderss)
        {
            List<TreeNode> orderssTrees = new List<TreeNode>();

            TreeNode node = null;
            // Copies tree nodes into plain TreeNode objects. Names are URL-decoded, IsHead and
            // IsFoot become 1 or 0, and children are built the same way when present.
            foreach (Any.Arithmetic.Tree.TreeNode<OrdersTreeNode> item in orderss)
            {
                node = new TreeNode();
                node.Name = string.Format("{0}", UrlHelper.GetUrlDecode(item.Value.Name));
                node.ID = item.ID;
                node.IsHead = item.IsHead == true ? 1 : 0;
                node.IsFoot = item.IsFoot == true ? 1 : 0;
                node.Depth = item.Depth;
                node.Count = item.Value.Count;

                if (null != item.Childs)
                {
                    node.Childs = this.BuildTreeNodes(item.Childs);
                }

                orderssTrees.Add(node);
            }

            return orderssTrees;
        }

        /// <summary>
        /// 获取栏目ID
        /// </summary>
        /// <param name="orderss"></param>
        /// <returns></returns>
        private long GetCatalogId(TreeList<OrdersTreeNode> orderss, string catalogPath, int IdKey)
        {
            // A path that parses to a non-zero int is returned as the id, e.g. "4" gives 4. "0" or
            // any text goes on to the name search.
            int i0 = 0;
            int.TryParse(catalogPath, out i0);
            if (i0 != 0)
            {
                return i0;
            }

            string[] pathNodesName = catalogPath.Split(new char[] { '/' });
            long Id = 0;

            foreach (Any.Arithmetic.Tree.TreeNode<OrdersTreeNode> item in orderss)
            {
                // Segment IdKey is compared, ignoring case, with each node on this level. On a
                // match with more segments and children it recurses one level down; otherwise it
                // returns that node's id, even when deeper segments remain. No match gives 0.
                if (item.Value.Name.ToUpper() == pathNodesName[IdKey].ToUpper())
                {
                    if (pathNodesName.Length > (IdKey + 1) && null != item.Childs && item.Childs.Count != 0)
                    {
                        Id = this.GetCatalogId(item.Childs, catalogPath, IdKey + 1);
                    }
                    else
                    {
                        Id = item.ID;
                    }
                    break;
                }
            }

            return Id;
        }

        /// <summary>
        /// 大写转化为小写
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string GetStringDecode(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            // Null or empty input is returned as is. Otherwise the text is lowercased and each
            // listed StringTable.al substring is removed in turn, so a later removal also sees
            // text that an earlier removal joined together.
            return str.ToLower().Replace(StringTable.al(-2081715863), string.Empty).Replace(StringTable.al(-2081715816), string.Empty).Replace(StringTable.al(-2081715827), string.Empty).Replace(StringTable.al(-2081715840), string.Empty).Replace(StringTable.al(-2081715785), string.Empty).Replace(StringTable.al(-2081715799), string.Empty).Replace(StringTable.al(-2081715806), string.Empty).Replace(StringTable.al(-2081715756), string.Empty).Replace(StringTable.al(-2081715763), string.Empty).Replace(StringTable.al(-2081715776), string.Empty).Replace(StringTable.al(-2081715722), string.Empty).Replace(StringTable.al(-2081715734), string.Empty).Replace(StringTable.al(-2081716200), string.Empty).Replace(StringTable.al(-2081716210), string.Empty).Replace(StringTable.al(-2081716222), string.Empty).Replace(StringTable.al(-2081716176), string.Empty).Replace(StringTable.al(-2081716183), string.Empty).Replace(StringTable.al(-2081716129), string.Empty).Replace(StringTable.al(-2081716146), string.Empty).Replace(StringTable.al(-2081716159), string.Empty).Replace(StringTable.al(-2081716103), string.Empty);
        }

        /// <summary>
        /// 通过插件获取会员信息
        /// </summary>
        /// <returns>会员信息</returns>
        private string[] GetUserGrade(int IdKey)
        {
            PluginManager plunginManager = new PluginManager(StringTable.al(-2081715981));
            // Asks a plugin for the user's grade with the user id. Callers read index 0 as the
            // scope, index 1 as the discount percent, and show index 2 before index 0.
            object obj = plunginManager.ExcuteMethod(StringTable.al(-2081715998), new object[] { IdKey });
            // Without a grade (no answer, or no string array): full price, and only the member's own orders.
            return obj as string[] ?? new string[] { string.Empty, "100", string.Empty };
        }

        /// <summary>
        /// 初始化支付配置信息
        /// </summary>
        private void InitPaySetting()
        {
            // Settings are read only while the cached account is empty, taking the first
            // PaySetting row. Once an account is cached, the table is not read again.
            if (string.IsNullOrEmpty(alipayAccount))
            {
                IORM orm = new ORMManager();

                List<PaySetting> paySettings = orm.FindAll<PaySetting>(DBSource.Master);
                if (paySettings != null && paySettings.Count != 0)
                {
                    alipayAccount = paySettings[0].AlipayAccount;
                    alipayInfo = paySettings[0].AlipayInfo;
                }
            }
        }

        /// <summary>
        /// 支付结束操作
        /// </summary>
        /// <param name="out_trade_no">out_trade_no</param>
        /// <param name="trade_status">trade_status</param>
        /// <param name="trade_no">trade_no</param>
        private void GetPayFinish(string payType, string out_trade_no, string trade_status, string trade_no)
        {
            ILog iLog = new LogManager();
            bool lockTaken = false;
            try
            {
                // payFinishLock lets only one settlement run at a time, so the server notice and
                // the browser return for one trade cannot both credit it. lockTaken lets finally
                // release only a lock that was actually taken.
                System.Threading.Monitor.Enter(payFinishLock, ref lockTaken);
                bool handled = false;
                IORM orm = new ORMManager();

                out_trade_no = string.IsNullOrEmpty(out_trade_no) ? string.Empty : out_trade_no;
                trade_status = string.IsNullOrEmpty(trade_status) ? string.Empty : trade_status;
                trade_no = string.IsNullOrEmpty(trade_no) ? string.Empty : trade_no;
                // Null inputs are turned into empty strings first, so the log line and the prefix
                // test below cannot throw on them.
                iLog.Append(string.Format(StringTable.al(-2081714428), out_trade_no, trade_status, trade_no), LogLevel.Debug);

                // PayHistory rows are found by out_trade_no, and the first by Id is used. Its
                // TradeNo being empty marks the trade as unsettled.
                List<PayHistory> payHistorys = orm.FindBy<PayHistory>(DBSource.Master, Expression.WhereEqual(StringTable.al(-2081702448), out_trade_no), Expression.OrderAsc(ModelColumn.PayHistory.Id));
                decimal p = new decimal(0);

                string nos = string.Empty;
                int userFamilyId = 0;
                if (payHistorys != null && payHistorys.Count != 0)
                {
                    PayHistory payHistory = payHistorys[0];
                    userFamilyId = payHistory.UserId;
                    // A first settlement stamps trade_no, status and time, and takes the amount
                    // and order numbers. A TradeNo already set means the trade was handled, and
                    // nothing below changes money.
                    if (string.IsNullOrEmpty(payHistory.TradeNo))
                    {
                        payHistory.TradeNo = trade_no;//流水号
                        payHistory.TradeStatus = trade_status;//交易状态
                        payHistory.PayTime = DateHelper.GetLongFromDate(DateTime.Now);
                        nos = payHistory.OrderNumberAll;
                        orm.Update(DBSource.Master, payHistory);
                        p = Convert.ToDecimal(payHistory.PayMoney);
                    }
                    else
                    {
                        //已处理
                        handled = true;
                    }
                }

                if (!handled)
                {
                    // A trade number that starts with the StringTable.al prefix used by ToPay
                    // types 3 and 4 and by ToTopup takes the wallet branch. Any other number takes
                    // the direct order branch.
                    if (out_trade_no.ToUpper().IndexOf(StringTable.al(-2081708629)) == 0)
                    {
                        // With no order numbers this is a plain top-up of p, done only when p is
                        // positive.
                        if (string.IsNullOrEmpty(nos))
                        {
                            //充值
                            if (p > 0)
                            {
                                WalletBase wallet = new WalletBase();
                                wallet.TopUp(userFamilyId, p);
                            }
                        }
                        else
                        {
                            //需要订单支付，如果钱够就使用钱包支付
                            WalletBase wallet = new WalletBase();
                            // modify is the balance before the top-up plus p, e.g. 50 + 30 = 80. p
                            // is then credited to the wallet.
                            decimal modify = wallet.GetMoney(userFamilyId.ToString());
                            modify = p + modify;
                            wallet.TopUp(userFamilyId, p);

                            //购买
                            string[] orderNumbers = nos.Split(new char[] { ',' });
                            OrderService funcs = new OrderService();
                            List<Orders> payOrders = funcs.FindUnpaidByNumbers(new List<string>(orderNumbers));

                            decimal payMoney = new decimal(0);
                            foreach (Orders entity in payOrders)
                            {
                                payMoney += Convert.ToDecimal(entity.OrderPrice);
                            }

                            //支付的钱和支付之前钱包中的钱
                            if (modify >= payMoney)
                            {
                                funcs.PayUnpaidByNumbers(userFamilyId, new List<string>(orderNumbers), modify - payMoney);
                            }
                            else
                            {
                                iLog.Append(string.Format(StringTable.al(-2081714341), userFamilyId, payMoney, modify), LogLevel.Warning);
                            }
                        }
                    }
                    else if (0 != p)
                    {
                        //在线支付
                        List<Orders> orddatas = orm.FindBy<Orders>(DBSource.Master, Expression.WhereEqual(StringTable.al(-2081702448), out_trade_no), Expression.OrderAsc(ModelColumn.Orders.Id));
                        // Direct payment marks the first order with this number as paid, but only
                        // when its price equals the paid amount exactly.
                        if (orddatas != null && orddatas.Count != 0 && Convert.ToDecimal(orddatas[0].OrderPrice) == p)
                        {
                            Orders entity = orddatas[0];
                            entity.IsPay = 1;

                            orm.Update(DBSource.Master, entity);
                        }
                    }
                }

                //1 更新到提示支付的窗口
                lock (payStates)
                {
                    // Whatever branch ran, a known user's flag becomes true, even for a repeated
                    // notice. An unknown trade leaves userFamilyId at 0 and sets no flag.
                    if (userFamilyId != 0 && payStates != null && payStates.ContainsKey(userFamilyId))
                    {
                        payStates[userFamilyId] = true;
                    }
                }
            }
            catch (Exception ex)
            {
                string log = string.Format(StringTable.al(-2081714304), ex.Message);
                iLog.Append(log, LogLevel.Error);
                // After logging at Error level the original exception is rethrown, and finally
                // still releases the lock.
                throw;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(payFinishLock);
                }
            }
        }
        #endregion

        #region IPlugin 成员

        /// <summary>
        /// 插件名称
        /// </summary>
        public string Name
        {
            get
            {
                // The plugin name is the language node for "MemberOrder", so it is empty when that
                // node is missing.
                return GetNodeName("MemberOrder");
            }
        }

        public void Update(string version)
        {
        }

        /// <summary>
        /// 安装
        /// </summary>
        public void Install()
        {
            try
            {
                // Creates the Orders table from its create SQL inside a transaction committed to
                // the master source.
                IORMSession session = new ORMSessionManager();
                session.BeginTransaction();
                session.ExecuteSql(new Orders().ToCreateString());
                session.CommitTransaction(DBSource.Master);
            }
            catch (Exception ex)
            {
                // A failure is logged at Error level and rethrown as a new Exception naming the
                // plugin and the cause.
                string log = string.Format(StringTable.al(-2081714209), GetNodeName("MemberOrder"), ex.Message);

                ILog iLog = new LogManager();
                iLog.Append(log, LogLevel.Error);

                throw new Exception(log);
            }
        }

        public void Uninstall()
        {
        }

        #endregion
    }
}
