/*
 * Runs the member and role administration plugin of the admin area. Each public method first asks
 * the proxied _Permit object for one permission, then returns either grid HTML or a
 * WinResult/AjaxResult serialized to JSON for the browser script. GetMember builds the grid shell
 * and its client settings, and GetDataPaging fills one page of users filtered by role. The Get…Win
 * methods build dialog markup, and the action methods change roles, role rights and users through
 * MemberBase or the ORM. Roles are cached in a tree store under the key "_user_role", and a static
 * name-to-id dictionary is built alongside them. Users are cached in a static dictionary per sort
 * order, and write actions clear these caches so the next read reloads from the database.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Any;
using Any.Core.AOPProcessor;
using Any.Arithmetic;
using Any.Arithmetic.Tree;
using Any.Model;
using Any.Engine;
using Any.Helper;
using Any.Core;
using Any.Com;
using Any.IO;

namespace Com_Member
{
    /// <summary>
    /// Plugin entry class whose public string methods are called by the plugin's page and submit
    /// handler. Result objects use status 1 for success, 0 for a failure message and 2 for the
    /// not-permitted markup from GetNotPermit. All cached data lives in static fields, so every
    /// instance shares it.
    /// </summary>
    public class MemberManager : IPlugin, ILang, IRights
    {
        #region 构造

        public MemberManager() { }

        #endregion

        #region IPlugInMemberPage 成员

        /// <summary>
        /// Serves as the plugin folder name, the lowercased script name, the language key for the
        /// title and the first value of every registered right. For example, the script path
        /// becomes "{pluginPath}UI/Js/com_member.js".
        /// </summary>
        private const string _PluginName = "Com_Member";
        /// <summary>
        /// Builds the initial grid page: the permission check, the role tree load, the total count,
        /// then a script of client settings passed with the script file to
        /// WebStageManager.GetHtmlForWebGridInit. Any failure is logged and rethrown with a chained
        /// message.
        /// </summary>
        public string GetMember()
        {
            try
            {
                #region -----生成按钮-----

                // When browsing is not permitted, the page is replaced by the permit message,
                // pushed down by two line breaks.
                bool _Allowed = _Permit.Browse();
                if (!_Allowed) return "<br><br>" + GetNotPermit();

                #endregion

                #region -----生成网页内容-----

                // builder collects the settings script, headBuilder collects the extra script file
                // paths, and testBuilder stays empty.
                StringBuilder builder = new StringBuilder();
                StringBuilder testBuilder = new StringBuilder();
                StringBuilder headBuilder = new StringBuilder();

                // catalogPath is never assigned a real path in this method. GetTreeID therefore
                // receives "", finds no numeric id, and matches only a role whose name is empty,
                // so pathID normally starts at 0.
                string catalogPath = string.Empty;
                // Relative root of the admin folder, sent to the client as adminP and reused by
                // GetNotPermit for the stylesheet path.
                string listName = Any.Helper.IOHelper.GetRelativeRootPath("Admin/");
                string pluginPath = Any.Helper.IOHelper.GetRelativeRootPath(
                            string.Format("Plugin/{0}/", _PluginName));

                // 获取分类树
                long catalogId = 0; // 分类结点ID
                // Loading the tree also rebuilds the static _RoleIdDic whenever the cached tree is
                // missing. GetDataPaging and the role-rights methods later read that dictionary.
                try
                {
                    TreeList<RoleTreeNode> trees = this.GetCatalogTreeList();
                    catalogPath = string.IsNullOrEmpty(catalogPath) ? "" : catalogPath;
                    catalogId = GetTreeID(trees, catalogPath, 0);
                }
                catch (Exception e)
                {
                    // Only the inner message is kept in the new exception, prefixed so the outer
                    // catch can chain it again.
                    string err = string.Format(
                        "获取角色时出错 <= {0}", e.Message);
                    throw new Exception(err);
                }

                // 统计当前数据总数
                try
                {
                    // -1 is the "not yet counted" marker. The count of all User rows is queried
                    // only while _DataCount holds it. Because the field is static, GetDataPaging
                    // later overwrites it with its filtered count, and later GetMember calls reuse
                    // that figure.
                    IORM ormManager = new ORMManager();
                    _DataCount = (-1 == _DataCount)
                            ? ormManager.FindCountBy<User>(DBSource.Master, new Any.Core.ORM.WhereNode())
                            : _DataCount;
                }
                catch (Exception e)
                {
                    string err = string.Format(
                        "获取角色时出错 <= {0}", e.Message);
                    throw new Exception(err);
                }

                #region ***** 初始化属性 *****

                // Extends the client global object _g with fixed mode flags. The values are
                // written as bare numbers.
                builder.Append("jQuery.extend(_g, {");
                builder.Append(string.Format("pageM:{0},", 0));
                builder.Append(string.Format("topbarM:{0},", 1));
                builder.Append(string.Format("sidebarM:{0}", 1));
                builder.Append("});");

                // Extends the client page object _p. submitP points at
                // "{pluginPath}Action/Submit.ashx", the handler that dialogs and toolbar actions
                // post to.
                builder.Append("jQuery.extend(_p, {");
                builder.Append(string.Format("adminP:'{0}',", listName));
                builder.Append(string.Format("submitP:'{0}',", string.Format("{0}Action/Submit.ashx", pluginPath)));
                // The sidebar markup uses only single quotes because it is placed inside a
                // double-quoted script string (pathTreeHtml). A double quote here would end that
                // string early.
                StringBuilder leftTreeBuilder = new StringBuilder();
                leftTreeBuilder.Append(string.Format("<div class='a-grid-left-float-menu'>"));
                leftTreeBuilder.Append(string.Format("<a id='_SIDEBAR_FOLDING' href='javascript:_p.createRole();'>+ 创建角色</a>"));
                leftTreeBuilder.Append(string.Format("&nbsp;&nbsp;<a href='javascript:_p.modifgRole();'>修改权限</a>&nbsp;"));
                leftTreeBuilder.Append(string.Format("&nbsp;&nbsp;<a href='javascript:_p.deleteRole();'>删除</a>&nbsp;"));
                leftTreeBuilder.Append(string.Format("</div>"));
                leftTreeBuilder.Append(string.Format(
                        "<div id='GridSidebarTree' style='float:left;width:100%;'>"));
                // The literal "{LEFTTREE}" token is left in the markup exactly as written.
                leftTreeBuilder.Append("{LEFTTREE}");
                leftTreeBuilder.Append(string.Format("</div>"));
                builder.Append(string.Format("pathTree:[],"));
                builder.Append(string.Format("pathTreeKey:'',"));
                // pathTree starts empty and pathTreeKey is '' here. GetDataPaging sends the tree
                // itself, together with a key the client can send back.
                builder.Append(string.Format("pathTreeHtml:\"{0}\",", leftTreeBuilder.ToString()));
                builder.Append(string.Format("pathID:'{0}',", catalogId));
                builder.Append(string.Format("pathCur:'{0}',", catalogPath));
                // The default order is FristTime descending (sortIsAsc false). GetDeleteUserWin
                // and CreateUser request the same pair, so they reuse the same _MemberDic entry.
                string sortName = "FristTime";
                // sortKeys, sortPercents and the localized sortNames are paired by index. The
                // seven widths add up to 96%.
                string[] sortKeys = new string[] { "ID", "Name", "Manager", "FristIp", "FristTime", "LastIp", "LastTime" };
                string[] sortPercents = new string[] { "5%", "20%", "17%", "15%", "12%", "15%", "12%" };
                string[] sortNames = new string[sortKeys.Length];
                // Each label comes from the language pack; a key with no entry gives an empty
                // label.
                for (int i = 0; i < sortKeys.Length; i++) { sortNames[i] = GetNodeName(sortKeys[i]); }
                builder.Append(string.Format("sortName:'{0}',", GetNodeName(sortName)));
                builder.Append(string.Format("sortKey:'{0}',", "FristTime"));
                builder.Append(string.Format("sortIsAsc:{0},", "false"));
                builder.Append(string.Format("sortWhere:'{0}',", ""));
                // string.Join with "','" between the keys, inside the surrounding quotes, yields a
                // script array such as ['ID','Name',…,'LastTime'].
                builder.Append(string.Format("sortKeyArr:['{0}'],", string.Join("','", sortKeys)));
                builder.Append(string.Format("sortNameArr:['{0}'],", string.Join("','", sortNames)));
                builder.Append(string.Format("sortPercentArr:['{0}'],", string.Join("','", sortPercents)));
                // Written last and without a trailing comma so the object literal ends cleanly.
                builder.Append(string.Format("temp:null", ""));

                builder.Append("});");

                #endregion

                #region ***** 文件 *****

                // Only one extra script file is listed: the plugin's own lowercased script under
                // UI/Js.
                headBuilder.Append(string.Format("{0}UI/Js/{1}.js", pluginPath, _PluginName.ToLower()));

                #endregion

                #region ***** 网页 *****

                // The settings script, head file list and current _DataCount are handed to the web
                // stage, which returns the whole page HTML.
                IWebStage webstageManager = new WebStageManager();
                string html = webstageManager.GetHtmlForWebGridInit(
                            _PluginName, GetNodeName(_PluginName),
                            false, _DataCount, string.Empty,
                            builder.ToString(), headBuilder.ToString(), testBuilder.ToString());

                #endregion

                return html;

                #endregion
            }
            catch (Exception e)
            {
                #region -----报错处理-----

                // Messages from the inner wraps end up chained, e.g. "获取会员页面时出错 <= 获取角色时出错 <= …".
                // They are logged at INFO level before being rethrown.
                string err = string.Format(
                    "获取会员页面时出错 <= {0}", e.Message);
                ILog log = new LogManager();
                log.Append(err, LogLevel.INFO);
                throw new Exception(err);

                #endregion
            }
        }

        #region 数据分页

        /// <summary>
        /// 数据分页
        /// </summary>
        /// <param name="gridMode">Grid模式</param>
        /// <param name="catalogPath">分类路径</param>
        /// <param name="pageIndex">页号</param>
        /// <param name="pageSize">页面数据量</param>
        /// <param name="sortKey">排序字段</param>
        /// <param name="isAsc">是否升序</param>
        /// <param name="where">检索条件</param>
        /// <param name="pathTreeKey">菜单树的左侧菜单树的key，小写MD5码切片</param>
        public string GetDataPaging(int gridMode, string catalogPath, int pageIndex, int pageSize, string sortKey, bool isAsc, string where, string pathTreeKey)
        {
            #region ***** 检索 *****

            // Guards against null so the Split below cannot throw.
            catalogPath = string.IsNullOrEmpty(catalogPath) ? string.Empty : catalogPath;
            // Tree labels sent to the client are "Name-Desc" (see GetTreeListInner), so only the
            // part before the first '-' is kept. For example, "editor-Editors" becomes "editor".
            catalogPath = catalogPath.Split(new char[] { '-' })[0];
            // 获取分类树
            TreeList<RoleTreeNode> catalogTreeList = GetCatalogTreeList();

            // Passes the path to TreeHelper.GetPathHeadRemove with "All" as the head to drop.
            // "All" is the name the move tree uses as its root path.
            catalogPath = TreeHelper.GetPathHeadRemove(catalogPath, new string[] { "All" });
            long catalogId = GetTreeID(catalogTreeList, catalogPath, 0); // 分类结点ID

            // 分类树列表
            string treeData = StringHelper.GetShort(
                ConvertHelper.GetJsonFromObject<List<Any.TreeNode>>(GetTreeList(catalogTreeList)));
            // The key is 10 characters of the MD5 hex of the serialized tree, taken from offset 6
            // and uppercased. The client can send it back to show it already holds this exact
            // tree.
            string treeDataKey = SecurityHelper.GetMD5(treeData).Substring(6, 10).ToUpper();
            IORM ormManager = new ORMManager();
            List<UserRoleRelation> userRoleReltions = null;
            // Lowercased because _RoleIdDic keys are stored lowercase.
            catalogPath = string.IsNullOrEmpty(catalogPath) ? string.Empty : catalogPath.ToLower();
            // An empty path, or a name missing from _RoleIdDic, selects every user-role relation.
            // A known role selects only its relations, newest id first.
            if (string.IsNullOrEmpty(catalogPath) || (!_RoleIdDic.ContainsKey(catalogPath)))
            {
                userRoleReltions = ormManager.FindAll<UserRoleRelation>(DBSource.Master);
            }
            else
            {
                userRoleReltions = ormManager.FindBy<UserRoleRelation>(
                        DBSource.Master, Any.Core.ORM.Expression.WhereEqual("roleid", _RoleIdDic[catalogPath]), Any.Core.ORM.Expression.OrderDesc("id"));
            }
            // userIds is the set of users allowed on this page. _DataCount becomes the number of
            // relation rows, which the grid uses for its page count.
            List<int> userIds = new List<int>();
            foreach (UserRoleRelation relation in userRoleReltions) { userIds.Add(relation.UserId); }
            _DataCount = userIds.Count;

            #endregion

            #region ***** 数据 *****

            // Users come from the per-sort cache. Role filtering and paging happen in memory below
            // rather than in the query.
            List<User> users = this.GetMemberList(sortKey, isAsc);

            List<string> name = new List<string>();
            List<string> icon = new List<string>();
            List<string> data = new List<string>();
            List<List<string>> details = new List<List<string>>();
            DateTime nowTime = DateTime.Now;
            TimeSpan tsSpan = new TimeSpan();

            if (users != null)
            {
                // point counts only users that pass the role filter. The page window is therefore
                // measured in filtered rows.
                int point = 0;
                foreach (User user in users)
                {
                    if (!userIds.Contains(user.Id)) continue;

                    // Keeps filtered rows with pageIndex*pageSize <= point <
                    // (pageIndex+1)*pageSize. For example, pageIndex 2 and pageSize 10 keep points
                    // 20 to 29, and everything else only advances point.
                    if (pageIndex * pageSize > point || point >= (pageIndex + 1) * pageSize)
                    {
                        point++; continue;
                    }
                    // Per row the grid receives the id as name, the user name as icon text, the
                    // fixed type "img" as data, and five detail cells.
                    name.Add(user.Id.ToString());
                    icon.Add(user.Name);
                    string structure = "img";
                    data.Add(structure);
                    List<string> row = new List<string>();
                    row.Add(user.Manager);
                    row.Add(user.FristIp);
                    // A time more than one day old is shown as "MM-dd", otherwise as "HH:mm". A
                    // first visit 30 hours ago shows its month and day; one 3 hours ago shows its
                    // clock time.
                    nowTime = DateHelper.GetDateFromLong(user.FristTime);
                    tsSpan = DateTime.Now - nowTime;
                    row.Add(nowTime.ToString((1 < tsSpan.TotalDays) ? "MM-dd" : "HH:mm"));
                    row.Add(user.LastIp);
                    nowTime = DateHelper.GetDateFromLong(user.LastTime);
                    tsSpan = DateTime.Now - nowTime;
                    row.Add(nowTime.ToString((1 < tsSpan.TotalDays) ? "MM-dd" : "HH:mm"));
                    details.Add(row);
                    point++;
                }
            }
            IWebGrid _WebGridManager = new WebGridManager();
            FileResult<FilePath> response = null;
            // With no key from the client, the full tree and its key are always sent. Otherwise
            // the tree data is left out when the client's key matches the current one, so an
            // unchanged tree is not sent again.
            if (string.IsNullOrEmpty(pathTreeKey))
            {
                response = _WebGridManager.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(
                        (1 == gridMode), name, icon, data, details, _DataCount, pageIndex, pageSize,
                        new FilePath(catalogPath, treeData, treeDataKey.ToUpper()));
            }
            else
            {
                response = _WebGridManager.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(
                        (1 == gridMode), name, icon, data, details, _DataCount, pageIndex, pageSize,
                        (pathTreeKey.ToUpper() == treeDataKey) ? new FilePath(catalogPath) : new FilePath(catalogPath, treeData, treeDataKey.ToUpper()));
            }
            // A second pass over the same users with the same filter and window. Row i of the
            // response therefore belongs to the i-th user kept in the first pass, which lets
            // subtitles be attached by index.
            GlobalContext _Context = new GlobalContext();
            if (users != null)
            {
                int i = 0;
                string subTitle = string.Empty;
                int point = 0;
                foreach (User user in users)
                {
                    if (!userIds.Contains(user.Id)) continue;

                    if (pageIndex * pageSize > point || point >= (pageIndex + 1) * pageSize)
                    {
                        point++; continue;
                    }
                    subTitle = string.Empty;
                    // AuditType 0 shows a red "unaudited" tag and 2 a blue "forbidden" tag. These
                    // are the values MemberBase.Audit receives from AuditUser (1) and ForbidUser
                    // (2); any other value leaves the subtitle empty.
                    if (0 == user.AuditType)
                    {
                        subTitle = "<font color=red>[未审]</font>";
                    }
                    else if (2 == user.AuditType)
                    {
                        subTitle = "<font color=blue>[禁用]</font>";
                    }
                    response.Rows[i].SubTitle = subTitle;
                    i++;
                    point++;
                }
            }
            // The whole grid result is returned as JSON passed through StringHelper.GetShort.
            string html = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<FileResult<FilePath>>(response));

            #endregion

            return html;
        }

        #endregion

        #region 创建角色窗口

        /// <summary>
        /// 创建角色窗口
        /// </summary>
        public string GetCreateRoleWin()
        {
            #region -----生成按钮-----

            // Gated by the CreateRole permission. Without it, status 2 carries the not-permitted
            // markup.
            bool _Allowed = _Permit.CreateRole();
            WinResult result = null;
            if (_Allowed)
            {
                StringBuilder strBuilder = new StringBuilder();
                IWebStage webstageManager = new WebStageManager();
                List<PannelProNode> listName = new List<PannelProNode>();
                // Both fields are required single-line text, limited to 20 and 50 characters.
                // Their labels come from the language pack.
                listName.Add(new PannelProNode("RoleId", GetNodeName("RoleId"), ParamsType.TxtSingleN, "", 20, true, string.Empty, null));
                listName.Add(new PannelProNode("RoleDesc", GetNodeName("RoleDesc"), ParamsType.TxtSingleN, "", 50, true, string.Empty, null));
                List<ModelWinPannelNode> _NodeList = new List<ModelWinPannelNode>();
                _NodeList.Add(new ModelWinPannelNode(GetNodeName("CommonSetting"), listName));
                // The OK script calls submitAction('CreateRole') on the current frame's page
                // object. The cancel script closes the window and resets the plugin window mode to
                // 0.
                ModelWin model = new ModelWin("RoleForm", "Submit.ashx",
                            "Any.stage.frameCur._p.submitAction('CreateRole');",
                            "jQuery.closeWin();window.top.Any.stage.setPluginWinMode(0);", _NodeList);
                strBuilder.Append(webstageManager.GetModelWin(model));
                result = new WinResult(1, string.Empty, GetNodeName("CreateRole"), strBuilder.ToString());
            }
            else
            {
                result = new WinResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(result));

            #endregion

            return responseText;
        }

        #endregion

        #region 修改角色权限窗口

        /// <summary>
        /// 修改角色权限窗口
        /// </summary>
        public string GetModifyRoleRightsWin(string roleName)
        {
            #region -----生成按钮-----

            // Lists every registered right grouped by plugin, with the role's current values
            // filled in. Field names are built the same way ModifyRoleRights reads them back.
            bool _Allowed = _Permit.ModifyRole();
            WinResult result = null;
            if (_Allowed)
            {
                try
                {
                    StringBuilder strBuilder = new StringBuilder();
                    StringBuilder builder = new StringBuilder();
                    IORM ormManager = new ORMManager();
                    int roleId = 0;

                    roleName = string.IsNullOrEmpty(roleName) ? string.Empty : roleName;
                    // Drops the "-Desc" part of a tree label, as GetDataPaging does.
                    roleName = roleName.Split(new char[] { '-' })[0];
                    // The role is looked up in _RoleIdDic by lowercase name. An unknown name
                    // returns status 0 with the localized ModifyRole text and builds no form.
                    if (!_RoleIdDic.ContainsKey(roleName.ToLower()))
                    {
                        result = new WinResult(0, GetNodeName("ModifyRole"));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(result));
                    }

                    roleId = _RoleIdDic[roleName.ToLower()];
                    // 获取所有权限并按集合组织
                    List<UserRoleRightsReg> rights = ormManager.FindAll<UserRoleRightsReg>(DBSource.Master);
                    List<UserRoleRights> roleRights = ormManager.FindBy<UserRoleRights>(
                            DBSource.Master, Any.Core.ORM.Expression.WhereEqual("roleid", roleId), Any.Core.ORM.Expression.OrderAsc("id"));

                    PluginManager plugin = null;
                    UserRoleRights rightsCur = null;
                    List<string> range = null;
                    List<string> nameList = new List<string>();
                    string pluginKeyTemp = string.Empty;
                    object objValue = null;
                    // 构造权限明细
                    string fieldName = string.Empty;
                    // Builds one block per plugin key, on the first registration met for that key.
                    // The inner loop then gathers all of that key's registrations.
                    foreach (UserRoleRightsReg right in rights)
                    {
                        // Rights registered by "com_webstage" are never offered here, and
                        // ModifyRoleRights skips them too.
                        if (right.PluginKey.ToLower() == "com_webstage") continue;
                        // nameList records each handled key in lowercase, so a key whose
                        // registrations are not next to each other still gets only one block.
                        if (nameList.Contains(right.PluginKey.ToLower())) continue;
                        if (right.PluginKey != pluginKeyTemp)
                        {
                            // A PluginManager for the key is used to call that plugin's
                            // GetNodeName, so headings and labels use the owning plugin's language
                            // pack.
                            plugin = new PluginManager(right.PluginKey);

                            // Three plugins get a hint line showing how to enter a comma-separated
                            // range. An empty range means everything is allowed.
                            if (right.PluginKey.ToLower() == "com_article")
                            {
                                builder.Append("<div class=\"a-win-row-line\">&nbsp;文章栏目许可示例：1，2，3，4，5，6  （请使用ID与,号分割，不填写默认全部）");
                                builder.Append("</div>");
                            }
                            else if (right.PluginKey.ToLower() == "com_product")
                            {
                                builder.Append("<div class=\"a-win-row-line\">&nbsp;产品栏目许可示例：1，2，3，4，5，6   （请使用ID与,号分割，不填写默认全部）");
                                builder.Append("</div>");
                            }
                            else if (right.PluginKey.ToLower() == "com_disk")
                            {
                                builder.Append("<div class=\"a-win-row-line\">&nbsp;上传目录许可实例：Image,Document,Js,Flash   （请使用目录名与,号分割，不填写默认全部）");
                                builder.Append("</div>");
                            }

                            builder.Append("<div class='a-tree-row-off' "
                                    + "onmouseover=\"jQuery(this).removeClass('a-tree-row-off').addClass('a-tree-row-on');\" "
                                    + "onmouseout=\"jQuery(this).removeClass('a-tree-row-on').addClass('a-tree-row-off');\">");
                            objValue = plugin.ExcuteMethod("GetNodeName", right.PluginKey);
                            builder.Append("&nbsp;<b>" + objValue.ToString() + "</b>: ");

                            foreach (UserRoleRightsReg pRight in rights)
                            {
                                if (pRight.PluginKey != right.PluginKey) continue;
                                objValue = plugin.ExcuteMethod("GetNodeName", pRight.Name);
                                // The field name is "{pluginkey}_{rightname}" in lowercase. For
                                // example, plugin key "Com_Member" and right "Browse" give
                                // "com_member_browse", which ModifyRoleRights looks for as
                                // "com_member_browse=" in the posted query.
                                fieldName = string.Format("{0}_{1}", right.PluginKey.ToLower(), pRight.Name.ToLower());
                                // 查找出当前权限是否存在
                                rightsCur = roleRights.Find(delegate(UserRoleRights node)
                                {
                                    if (node.RightsId == pRight.Id) return true;
                                    return false;
                                });
                                // bool值类型
                                if (1 == pRight.Type)
                                {
                                    // Type 1 is an on/off right. The checkbox is checked exactly
                                    // when the role already has a row for it.
                                    builder.Append(HtmlHelper.GetInputCheckbox(
                                        fieldName, "", "", "", ((null == rightsCur) ? "" : " checked=true ")));
                                    builder.Append(objValue.ToString() + "&nbsp;&nbsp;");
                                }
                                // 整数类型
                                else if (2 == pRight.Type)
                                {
                                    // Type 2 is a number right, shown as a small text box holding
                                    // the stored Number, or empty when unset.
                                    builder.Append(objValue.ToString() + ":&nbsp;" + HtmlHelper.GetInputText(
                                        fieldName, "a-input", ((null == rightsCur) ? "" : rightsCur.Number.ToString()), 10,
                                        " style=\"width:35px;\" ") + "&nbsp;&nbsp;");
                                }
                                // List<string>类型
                                else if (3 == pRight.Type)
                                {
                                    // Type 3 is a list right stored as a JSON string list. No row,
                                    // an empty list, or a single empty string all render an empty
                                    // box; otherwise the items are joined with ",".
                                    range = ((null == rightsCur) ? null : ConvertHelper.GetObjectFromJson<List<string>>(rightsCur.Range));
                                    if (null == range || 0 == range.Count || (1 == range.Count && string.IsNullOrEmpty(range[0])))
                                    {
                                        builder.Append(objValue.ToString() + ":&nbsp;" + HtmlHelper.GetInputText(
                                            fieldName, "a-input", "", 100, " style=\"width:100px;\" ") + "&nbsp;&nbsp;");
                                    }
                                    else
                                    {
                                        builder.Append(objValue.ToString() + ":&nbsp;" + HtmlHelper.GetInputText(
                                            fieldName, "a-input", string.Join(",", range.ToArray()),
                                            100, " style=\"width:100px;\" ") + "&nbsp;&nbsp;");
                                    }
                                }
                            }

                            builder.Append("</div>");

                            // Stored after the block is built so later registrations of the same
                            // key are skipped.
                            pluginKeyTemp = right.PluginKey;
                            nameList.Add(right.PluginKey.ToLower());
                        }
                    }

                    // The form's OK button calls submitAction('ModifyRoleRights'), and its fields
                    // carry the names built above.
                    strBuilder.Append("<form id=\"myForm\" action=\"Submit.ashx\" method=\"post\">");
                    strBuilder.Append("<div class=\"a-win-row\">");
                    strBuilder.Append(string.Format(
                            "<div style=\"float:left;width:100%;line-height:120%;height:400px;overflow-x:hidden;overflow-y:auto;font-size:10pt;text-align:left;\">{0}</div>", builder.ToString()));
                    strBuilder.Append("</div>");
                    strBuilder.Append("<div class=\"a-win-row\" style=\"text-align:center;\">");
                    strBuilder.Append("<div class=\"a-row-center\">");
                    strBuilder.Append(string.Format(
                            "<input id=\"OK\" type=\"button\" value=\"{0}\" onclick=\"Any.stage.frameCur._p.submitAction('ModifyRoleRights');\" class=\"a-win-button a-ui-click\" />",
                            GetNodeName("OK")));
                    strBuilder.Append(string.Format(
                        "<input id=\"Cancel\" type=\"button\" value=\"{0}\" onclick=\"jQuery.closeWin();window.top.Any.stage.setPluginWinMode(0);\" class=\"a-win-button a-ui-click \" />",
                            GetNodeName("Cancel")));
                    strBuilder.Append("</div>");
                    strBuilder.Append("</div>");
                    strBuilder.Append("</form>");

                    // The title shows the localized ModifyRole text followed by the role name in
                    // parentheses.
                    result = new WinResult(1, string.Empty,
                        string.Format("{0}({1})", GetNodeName("ModifyRole"), roleName), strBuilder.ToString());
                }
                catch
                {
                    // Any exception while reading rights or calling other plugins returns status 0
                    // rather than throwing.
                    result = new WinResult(0, GetNodeName("ModifyRole"));
                }
            }
            else
            {
                result = new WinResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(result));

            #endregion

            return responseText;
        }

        #endregion

        #region 修改角色窗口

        /// <summary>
        /// 修改角色窗口
        /// </summary>
        public string GetChangeRoleWin()
        {
            #region -----生成按钮-----

            // Gated by the Modify permission. Renders the role tree so the user can click a target
            // role for Move.
            bool _Allowed = _Permit.Modify();
            WinResult result = null;
            if (_Allowed)
            {
                try
                {
                    StringBuilder strBuilder = new StringBuilder();
                    StringBuilder builder = new StringBuilder();

                    // 获取分类树
                    TreeList<RoleTreeNode> catalogTreeList = GetCatalogTreeList();

                    // 前台显示
                    builder.Append(this.WrapCatalogTreeForMove(catalogTreeList, "All", 0, true, new List<bool[]>()));

                    // The tree comes from WrapCatalogTreeForMove with root path "All", current id
                    // 0, no quote escaping and an empty head/foot stack. No role has id 0, so
                    // every role is clickable.
                    strBuilder.Append("<div class=\"a-win-row\">");
                    strBuilder.Append(string.Format(
                            "<div style=\"float:left;width:100%;line-height:120%;height:350px;overflow-x:hidden;overflow-y:auto;font-size:10pt;text-align:left;\">{0}</div>", builder.ToString()));
                    strBuilder.Append("</div>");

                    result = new WinResult(1, string.Empty, GetNodeName("ChangeRole"), strBuilder.ToString());
                }
                catch
                {
                    // Any failure during the build returns status 0 with the localized ChangeRole
                    // text.
                    result = new WinResult(0, GetNodeName("ChangeRole"));
                }
            }
            else
            {
                result = new WinResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(result));

            #endregion

            return responseText;
        }

        #endregion

        #region 删除角色窗口

        /// <summary>
        /// 删除角色窗口
        /// </summary>
        public string GetDeleteRoleWin(string roleName, List<string> ids)
        {
            #region -----生成按钮-----

            // Uses the ModifyRole permission even though the later DeleteRole action checks
            // Delete.
            bool _Allowed = _Permit.ModifyRole();
            WinResult result = null;
            if (_Allowed)
            {
                // An empty role name returns status 0 before any markup is built.
                if (string.IsNullOrEmpty(roleName))
                {
                    result = new WinResult(0, "角色ID不得为空！");
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(result));
                }

                StringBuilder strBuilder = new StringBuilder();

                strBuilder.Append("<div class=\"a-win-row\">");
                // The localized ConfirmDeleteRole text is used as a format string with the role
                // name as {0}. The OK button then submits 'DeleteRole'.
                strBuilder.Append(string.Format(
                        "<div style=\"float:left;font-size:10pt;\">&nbsp;&nbsp;{0}</div>",
                        string.Format(GetNodeName("ConfirmDeleteRole"), roleName)));
                strBuilder.Append("</div>");
                strBuilder.Append("<div class=\"a-win-row\" style=\"text-align:center;\">");
                strBuilder.Append("<div class=\"a-row-center\">");
                strBuilder.Append(string.Format(
                        "<input id=\"OK\" type=\"button\" value=\"{0}\" onclick=\"Any.stage.frameCur._p.submitAction('DeleteRole');\" class=\"a-win-button a-ui-click\" />",
                        GetNodeName("OK")));
                strBuilder.Append(string.Format(
                    "<input id=\"Cancel\" type=\"button\" value=\"{0}\" onclick=\"jQuery.closeWin();window.top.Any.stage.setPluginWinMode(0);\" class=\"a-win-button a-ui-click \" />",
                        GetNodeName("Cancel")));
                strBuilder.Append("</div>");
                strBuilder.Append("</div>");

                result = new WinResult(1, string.Empty, GetNodeName("DeleteRole"), strBuilder.ToString());
            }
            else
            {
                result = new WinResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(result));

            #endregion

            return responseText;
        }

        #endregion

        #region 用户

        #region 查看用户窗口

        /// <summary>
        /// 查看用户窗口
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="id">ID</param>
        public string GetViewWin(string path, string id)
        {
            #region -----生成按钮-----

            // Shows one user's details under the Browse permission. path is not read.
            bool _Allowed = _Permit.Browse();
            WinResult result = null;
            if (_Allowed)
            {
                try
                {
                    MemberBase memberBase = new MemberBase();
                    List<User> members = new List<User>();
                    List<UserDetail> details = new List<UserDetail>();
                    // Both lists are filled by reference for the single requested id.
                    memberBase.FindUserAndDetail(
                            new List<string> { id }, ref members, ref details);
                    // No matching user gives status 0. The first user and the first detail entry
                    // are then read as that user's data.
                    if (0 != members.Count)
                    {
                        User member = members[0];
                        StringBuilder stringBuilder = new StringBuilder();
                        stringBuilder.Append(string.Format(
                            "<div style=\"padding:0px 15px 0px 15px;font-size:9pt;font-family:Arial,Verdana;border-top:1px #ddd dotted;;color:#666;\">" +
                            "<br>用户ID：{0}&nbsp;&nbsp;" + "<br>" +
                            "电子邮箱：{1}&nbsp;&nbsp;" + "<br>" +
                            "联系电话：{2}&nbsp;&nbsp;" + "<br>",
                            member.Id, member.Email1, member.Tel));
                        stringBuilder.Append(string.Format("负责人：{0}&nbsp;&nbsp;" + "<br>", member.Manager));
                        // details[0] is read directly. If no detail row came back, this throws and
                        // the catch returns the error status.
                        stringBuilder.Append(string.Format("用户全称：{0}&nbsp;&nbsp;" + "<br>", details[0].FullName));
                        // LastTime is stored as a long and converted with
                        // DateHelper.GetDateFromLong before formatting.
                        stringBuilder.Append(string.Format("最后登录：{0}&nbsp;&nbsp;" + "<br>",
                                DateHelper.GetDateFromLong(member.LastTime).ToString("yyyy-MM-dd  hh:mm:ss")));
                        stringBuilder.Append(string.Format("</div>"));
                        result = new WinResult(1, "", string.Format("用户（{0}）信息", member.Name), stringBuilder.ToString());
                    }
                    else
                    {
                        result = new WinResult(0, "查看用户信息出错！");
                    }
                }
                catch
                {
                    result = new WinResult(0, "查看用户信息时出错！");
                }
            }
            else
            {
                result = new WinResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(result));

            #endregion

            return responseText;
        }

        #endregion

        #region 创建用户窗口

        /// <summary>
        /// 创建用户窗口
        /// </summary>
        public string GetCreateUserWin()
        {
            #region -----生成按钮-----

            // Gated by the CreateRole permission, while the CreateUser action checks Modify.
            bool _Allowed = _Permit.CreateRole();
            WinResult result = null;
            if (_Allowed)
            {
                StringBuilder strBuilder = new StringBuilder();
                IWebStage webstageManager = new WebStageManager();
                List<PannelProNode> listNode = new List<PannelProNode>();
                // Four required text fields: user id (30), email (50) and two password fields (50
                // each). Password inputs use the PwdSingleN type.
                listNode.Add(new PannelProNode("UserId", "用户ID", ParamsType.TxtSingleN, "", 30, true, string.Empty, null));
                listNode.Add(new PannelProNode("UserEmail", "电子邮箱", ParamsType.TxtSingleN, "请填写正确邮箱，用于密码找回", 50, true, string.Empty, null));
                listNode.Add(new PannelProNode("UserPwd", "密码", ParamsType.PwdSingleN, "", 50, true, string.Empty, null));
                listNode.Add(new PannelProNode("UserPwd2", "确认密码", ParamsType.PwdSingleN, "", 50, true, string.Empty, null));
                // The role drop-down is filled from the cached role tree. Each option's value is
                // the role id and its text is "Desc(Name)".
                TreeList<RoleTreeNode> roles = GetCatalogTreeList();
                List<string[]> provider = new List<string[]>();
                foreach (TreeNode<Any.RoleTreeNode> node in roles)
                {
                    provider.Add(new string[] { node.ID.ToString(), string.Format("{0}({1})", node.Value.Desc, node.Value.Name) });
                }
                listNode.Add(new PannelProNode("UserRole", "用户角色", ParamsType.Select, "", 30, true, string.Empty, provider));
                List<ModelWinPannelNode> _NodeList = new List<ModelWinPannelNode>();
                _NodeList.Add(new ModelWinPannelNode(GetNodeName("CommonSetting"), listNode));


                // The OK button submits 'CreateUser'. The CreateUser action then checks the two
                // passwords match, the email and the name.
                ModelWin model = new ModelWin("UserForm", "Submit.ashx",
                        "Any.stage.frameCur._p.submitAction('CreateUser');",
                        "jQuery.closeWin();window.top.Any.stage.setPluginWinMode(0);", _NodeList);
                strBuilder.Append(webstageManager.GetModelWin(model));

                result = new WinResult(1, string.Empty, GetNodeName("CreateUser"), strBuilder.ToString());
            }
            else
            {
                result = new WinResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(result));

            #endregion

            return responseText;
        }

        #endregion

        #region 获取删除用户信息或用户选择框

        public string GetDeleteUserWin(string pagePath, List<string> ids)
        {
            #region -----生成按钮-----

            // Builds a confirmation listing the names of the selected users, under the Delete
            // permission.
            bool _Allowed = _Permit.Delete();
            WinResult result = null;
            if (_Allowed)
            {
                StringBuilder strBuilder = new StringBuilder();

                string userNames = string.Empty;
                User userCur = null;
                // Uses the default FristTime descending cache entry, so a fresh load queries all
                // users only once.
                List<User> users = GetMemberList("FristTime", false);
                // Each id is matched as a string against user.Id. An id with no user adds an empty
                // name, so ids "3" and "99", where only 3 exists, give "name3,".
                foreach (string pId in ids)
                {
                    userCur = users.Find(delegate(User user)
                    {
                        if (user.Id.ToString() == pId)
                            return true;
                        return false;
                    });
                    userNames += (string.IsNullOrEmpty(userNames) ? "" : ",")
                            + ((null == userCur) ? string.Empty : userCur.Name);
                }

                strBuilder.Append("<div class=\"a-win-row\">");
                strBuilder.Append(string.Format(
                        "<div style=\"float:left;font-size:10pt;\">&nbsp;&nbsp;{0}</div>",
                        string.Format(GetNodeName("ConfirmDeleteUser"), userNames)));
                strBuilder.Append("</div>");
                strBuilder.Append("<div class=\"a-win-row\" style=\"text-align:center;\">");
                strBuilder.Append("<div class=\"a-row-center\">");
                strBuilder.Append(string.Format(
                        "<input id=\"OK\" type=\"button\" value=\"{0}\" onclick=\"Any.stage.frameCur._p.submitAction('DeleteUser');\" class=\"a-win-button a-ui-click\" />",
                        GetNodeName("OK")));
                strBuilder.Append(string.Format(
                    "<input id=\"Cancel\" type=\"button\" value=\"{0}\" onclick=\"jQuery.closeWin();window.top.Any.stage.setPluginWinMode(0);\" class=\"a-win-button a-ui-click \" />",
                        GetNodeName("Cancel")));
                strBuilder.Append("</div>");
                strBuilder.Append("</div>");

                result = new WinResult(1, string.Empty, GetNodeName("DeleteUser"), strBuilder.ToString());
            }
            else
            {
                result = new WinResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(result));

            #endregion

            return responseText;
        }

        #endregion
            
        #endregion

        #endregion

        #region IPlugProcessAction 成员

        /// <summary>
        /// Creates a role after URL-decoding the name and running several checks. The name is
        /// stored in lowercase, and the role caches are cleared on success.
        /// </summary>
        public string CreateRole(string roleName, string roleDesc)
        {
            #region -----生成按钮-----

            // CreateRole permission. Denial returns status 2 with the not-permitted markup.
            bool _Allowed = _Permit.CreateRole();
            AjaxResult result = null;
            if (_Allowed)
            {
                if (string.IsNullOrEmpty(roleName))
                {
                    result = new AjaxResult(0, "角色ID不得为空！");
                }
                else
                {
                    // Decoded before any check, so encoded characters are tested in their real
                    // form.
                    roleName = UrlHelper.GetUrlDecode(roleName);
                    
                    // Chinese characters are refused first, then quotes, then the long list of
                    // punctuation, including '-'. Refusing '-' matters because tree labels use '-'
                    // between name and description, and later lookups split on it.
                    if (RegexHelper.IsCNChar(roleName))
                    {
                        result = new AjaxResult(0, "角色ID不得包含中文！");
                    }
                    else if ((-1 != roleName.IndexOf("'")) || (-1 != roleName.IndexOf("\"")))
                    {
                        result = new AjaxResult(0, "角色ID不得包含引号！");
                    }
                    else if ((-1 != roleName.IndexOf("-")) || (-1 != roleName.IndexOf("'")) || (-1 != roleName.IndexOf("!")) || (-1 != roleName.IndexOf("@"))
                            || (-1 != roleName.IndexOf("#")) || (-1 != roleName.IndexOf("$")) || (-1 != roleName.IndexOf("%")) || (-1 != roleName.IndexOf("^"))
                            || (-1 != roleName.IndexOf("&")) || (-1 != roleName.IndexOf("*")) || (-1 != roleName.IndexOf("(")) || (-1 != roleName.IndexOf(")"))
                            || (-1 != roleName.IndexOf(",")) || (-1 != roleName.IndexOf("|")) || (-1 != roleName.IndexOf("?")) || (-1 != roleName.IndexOf("\""))
                            || (-1 != roleName.IndexOf("\\")) || (-1 != roleName.IndexOf("/")) || (-1 != roleName.IndexOf("<")) || (-1 != roleName.IndexOf(">"))
                            || (-1 != roleName.IndexOf("+")) || (-1 != roleName.IndexOf("=")) || (-1 != roleName.IndexOf("。")) || (-1 != roleName.IndexOf("~"))
                            || (-1 != roleName.IndexOf("`")) || (-1 != roleName.IndexOf(":")) || (-1 != roleName.IndexOf(";")))
                    {
                        result = new AjaxResult(0, "角色ID不得包含特殊字符！");
                    }
                    else if (null != _RoleIdDic && _RoleIdDic.ContainsKey(roleName.ToLower()))
                    {
                        // The duplicate test is case-insensitive because dictionary keys are
                        // lowercase. When _RoleIdDic is null (after a cache clear and before the
                        // next tree load), this test is skipped.
                        result = new AjaxResult(0, "角色ID已经存在！");
                    }
                    else
                    {
                        // Lowercased before saving, so later lookups by ToLower() find the role.
                        roleName = roleName.ToLower();
                        MemberBase member = new MemberBase();
                        bool success = member.CreateRole(roleName, roleDesc);
                        if (success)
                        {
                            // _RoleIdDic and the cached tree are cleared together.
                            // GetCatalogTreeList rebuilds the dictionary only when the tree is
                            // missing, so clearing just one would leave them out of step.
                            _RoleIdDic = null; // 必须清空，否则查找不到刚刚添加的节点
                            // 清除路径树
                            ITree<List<Any.RoleTreeNode>, Any.RoleTreeNode> treeManager
                                    = new TreeManager<List<Any.RoleTreeNode>, Any.RoleTreeNode>();
                            treeManager.Remove("_USER_ROLE".ToLower());
                            result = new AjaxResult(1, "创建角色成功！");
                        }
                        else
                        {
                            result = new AjaxResult(0, "角色创建失败！");
                        }
                    }
                }
            }
            else
            {
                result = new AjaxResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));

            #endregion

            return responseText;
        }

        /// <summary>
        /// Deletes a role by name once it has no members. The protected role with id 1 can never be
        /// deleted.
        /// </summary>
        public string DeleteRole(string roleName)
        {
            #region -----生成按钮-----

            // Delete permission, the same one the user-deletion action uses.
            bool _Allowed = _Permit.Delete();
            AjaxResult result = null;
            if (_Allowed)
            {
                if (string.IsNullOrEmpty(roleName))
                {
                    result = new AjaxResult(0, "角色名不得为空");
                }
                else
                {
                    roleName = string.IsNullOrEmpty(roleName) ? string.Empty : roleName;
                    // Removes any "-Desc" suffix, as other role lookups do.
                    roleName = roleName.Split(new char[] { '-' })[0];
                    // 获取分类树
                    TreeList<RoleTreeNode> catalogTreeList = GetCatalogTreeList();

                    roleName = TreeHelper.GetPathHeadRemove(roleName, new string[] { "All" });
                    // GetTreeID returns a numeric path as-is, so both the name of role 1 and the
                    // string "1" hit the protection below.
                    long catalogId = GetTreeID(catalogTreeList, roleName, 0); // 分类结点ID
                    if (1 == catalogId)
                    {
                        result = new AjaxResult(0, "系统管理员角色不得删除！");
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }
                    MemberBase member = new MemberBase();
                    // A role that still has members is refused, and the message names the role.
                    bool has = member.HasRoleMember(roleName);
                    if (has)
                    {
                        result = new AjaxResult(0, string.Format("请先删除角色（{0}）下的会员！", roleName));
                    }
                    else
                    {
                        bool success = member.DeleteRole(roleName);
                        if (success)
                        {
                            // The same paired cache reset as in CreateRole, so the deleted role
                            // leaves the tree and the dictionary.
                            _RoleIdDic = null; // 必须清空，否则查找不到刚刚添加的节点
                            // 清除路径树
                            ITree<List<Any.RoleTreeNode>, Any.RoleTreeNode> treeManager
                                    = new TreeManager<List<Any.RoleTreeNode>, Any.RoleTreeNode>();
                            treeManager.Remove("_USER_ROLE".ToLower());
                            result = new AjaxResult(1, "成功");
                        }
                        else
                        {
                            result = new AjaxResult(0, "删除角色失败！");
                        }
                    }
                }
            }
            else
            {
                result = new AjaxResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));

            #endregion

            return responseText;
        }

        /// <summary>
        /// 变更角色
        /// </summary>
        /// <param name="ids">会员ID组</param>
        /// <param name="catalogPath">角色路径</param>
        public string Move(List<string> ids, string catalogPath)
        {
            #region -----生成按钮-----

            // Moves the listed users into the role chosen in the move tree. The ModifyRole
            // permission gates this.
            bool _Allowed = _Permit.ModifyRole();
            AjaxResult result = null;
            if (_Allowed)
            {
                try
                {
                    // 获取分类树
                    TreeList<RoleTreeNode> catalogTreeList = GetCatalogTreeList();

                    // The client sends the path built in WrapCatalogTreeForMove, which begins with
                    // "All". Stripping that head leaves the role name.
                    catalogPath = TreeHelper.GetPathHeadRemove(catalogPath, new string[] { "All" });
                    // An unknown name resolves to 0, and that id is still passed to ChangeRole.
                    long catalogId = GetTreeID(catalogTreeList, catalogPath, 0); // 分类结点ID
                    MemberBase member = new MemberBase();
                    bool success = member.ChangeRole(ids, catalogId);
                    if (success)
                    {
                        // On success the message is just the number of ids submitted, e.g. "3".
                        result = new AjaxResult(1, string.Format("{0}", ids.Count));
                    }
                    else
                    {
                        result = new AjaxResult(0, "更换角色失败！");
                    }
                }
                catch
                {
                    result = new AjaxResult(0, "更换角色时失败！");
                }
            }
            else
            {
                result = new AjaxResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));

            #endregion

            return responseText;
        }

        /// <summary>
        /// 修改角色权限
        /// </summary>
        /// <param name="roleName">角色名</param>
        /// <param name="queryString">提交的权限参数</param>
        public string ModifyRoleRights(string roleName, string queryString)
        {
            #region -----生成按钮-----

            // Saves one role's rights from the posted form in a single transaction. For each
            // registration it inserts, updates or removes the role's row depending on whether the
            // field was posted and what it holds.
            bool _Allowed = _Permit.ModifyRole();
            AjaxResult result = null;
            if (_Allowed)
            {
                try
                {
                    roleName = string.IsNullOrEmpty(roleName) ? string.Empty : roleName;
                    // Drops any "-Desc" suffix from the role label.
                    roleName = roleName.Split(new char[] { '-' })[0];
                    // The whole query is decoded once here. List values are decoded again below
                    // before splitting.
                    queryString = UrlHelper.GetUrlDecode(queryString);
                    int roleId = 0;

                    // _RoleIdDic is read without loading the tree first, so it must have been
                    // filled earlier in the process. If it is null, the exception lands in the
                    // catch and returns the failure message.
                    if (!_RoleIdDic.ContainsKey(roleName.ToLower()))
                    {
                        result = new WinResult(0, GetNodeName("ModifyRole"));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }

                    roleId = _RoleIdDic[roleName.ToLower()];
 
                    IORM ormManager = new ORMManager();
                    // 获取所有权限并按集合组织
                    List<UserRoleRightsReg> rights = ormManager.FindAll<UserRoleRightsReg>(DBSource.Master);
                    List<UserRoleRights> roleRights = ormManager.FindBy<UserRoleRights>(
                            DBSource.Master, Any.Core.ORM.Expression.WhereEqual("roleid", roleId), Any.Core.ORM.Expression.OrderAsc("id"));

                    UserRoleRights rightsCur = null;
                    string pluginKeyTemp = string.Empty;
                    // 构造权限明细
                    string fieldName = string.Empty;

                    // Every insert, update and removal below goes through this session, and all
                    // are committed together on the master source.
                    IORMSession transactionSession = new ORMSessionManager();
                    transactionSession.BeginTransaction();

                    // Only consecutive registrations with the same key are grouped. The inner loop
                    // still handles every registration of the key.
                    foreach (UserRoleRightsReg right in rights)
                    {
                        // Matches the window, which never shows com_webstage fields.
                        if (right.PluginKey.ToLower() == "com_webstage") continue;
                        if (right.PluginKey != pluginKeyTemp)
                        {
                            foreach (UserRoleRightsReg pRight in rights)
                            {
                                if (pRight.PluginKey != right.PluginKey) continue;
                                // Built exactly as in GetModifyRoleRightsWin, e.g.
                                // "com_member_browse".
                                fieldName = string.Format("{0}_{1}", right.PluginKey.ToLower(), pRight.Name.ToLower());
                                // 查找出当前权限是否存在
                                rightsCur = roleRights.Find(delegate(UserRoleRights node)
                                {
                                    if (node.RightsId == pRight.Id) return true;
                                    return false;
                                });

                                // bool值类型
                                if (1 == pRight.Type)
                                {
                                    // Type 1: a posted checkbox with no stored row adds a row, and
                                    // a stored row whose field was not posted is removed.
                                    // Unchecked boxes are not sent with the form, which is why a
                                    // missing field means off.
                                    if (null == rightsCur)
                                    {
                                        if ((-1 != queryString.IndexOf(string.Format("{0}=", fieldName))))
                                        {
                                            transactionSession.Save<UserRoleRights>(new UserRoleRights(1, roleId, pRight.Id));
                                        }
                                    }
                                    else
                                    {
                                        if ((0 > queryString.IndexOf(string.Format("{0}=", fieldName))))
                                        {
                                            transactionSession.RemoveBys<UserRoleRights>(
                                                Any.Core.ORM.WhereList.Begin(Any.Core.ORM.Expression.WhereEqual("RoleId", roleId)).And(
                                                Any.Core.ORM.Expression.WhereEqual("RightsId", pRight.Id)));
                                        }
                                    }
                                }
                                // 整数类型
                                else if (2 == pRight.Type)
                                {
                                    if (null == rightsCur)
                                    {
                                        if ((-1 != queryString.IndexOf(string.Format("{0}=", fieldName))))
                                        {
                                            // Scans the '&'-separated pairs. The last pair
                                            // containing "field=" wins, and its value is what
                                            // remains after removing that text.
                                            string[] pars = queryString.Split(new char[] { '&' });
                                            string svalue = string.Empty;
                                            int ivalue = 0;
                                            foreach (string val in pars)
                                            {
                                                if ((-1 != val.IndexOf(string.Format("{0}=", fieldName))))
                                                {
                                                    svalue = val.Replace(string.Format("{0}=", fieldName), "");
                                                }
                                            }
                                            if (!string.IsNullOrEmpty(svalue))
                                            {
                                                // An unparsable number leaves ivalue at 0, and that
                                                // 0 is saved.
                                                int.TryParse(svalue, out ivalue);
                                                transactionSession.Save<UserRoleRights>(new UserRoleRights(1, roleId, pRight.Id, ivalue));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Type 2 with a stored row: a missing field or an empty
                                        // value removes the row; otherwise Number is updated.
                                        if ((0 > queryString.IndexOf(string.Format("{0}=", fieldName))))
                                        {
                                            transactionSession.RemoveBys<UserRoleRights>(
                                                Any.Core.ORM.WhereList.Begin(Any.Core.ORM.Expression.WhereEqual("RoleId", roleId)).And(
                                                Any.Core.ORM.Expression.WhereEqual("RightsId", pRight.Id)));
                                        }
                                        else
                                        {
                                            string[] pars = queryString.Split(new char[] { '&' });
                                            string svalue = string.Empty;
                                            int ivalue = 0;
                                            foreach (string val in pars)
                                            {
                                                if ((-1 != val.IndexOf(string.Format("{0}=", fieldName))))
                                                {
                                                    svalue = val.Replace(string.Format("{0}=", fieldName), "");
                                                }
                                            }
                                            if (string.IsNullOrEmpty(svalue))
                                            {
                                                transactionSession.RemoveBys<UserRoleRights>(
                                                    Any.Core.ORM.WhereList.Begin(Any.Core.ORM.Expression.WhereEqual("RoleId", roleId)).And(
                                                    Any.Core.ORM.Expression.WhereEqual("RightsId", pRight.Id)));
                                            }
                                            else
                                            {
                                                int.TryParse(svalue, out ivalue);
                                                transactionSession.UpdateBys<UserRoleRights>(
                                                    Any.Core.ORM.SetList.Begin(Any.Core.ORM.Expression.SetEqual("Number", ivalue)),
                                                    Any.Core.ORM.WhereList.Begin(Any.Core.ORM.Expression.WhereEqual("RoleId", roleId)).And(
                                                    Any.Core.ORM.Expression.WhereEqual("RightsId", pRight.Id)));
                                            }
                                        }
                                    }
                                }
                                // List<string>类型
                                else if (3 == pRight.Type)
                                {
                                    // Type 3 with no stored row saves a row only when a non-empty
                                    // value was posted.
                                    if (null == rightsCur)
                                    {
                                        if ((-1 != queryString.IndexOf(string.Format("{0}=", fieldName))))
                                        {
                                            string[] pars = queryString.Split(new char[] { '&' });
                                            string svalue = string.Empty;
                                            List<string> sValueList;
                                            foreach (string val in pars)
                                            {
                                                if ((-1 != val.IndexOf(string.Format("{0}=", fieldName))))
                                                {
                                                    svalue = val.Replace(string.Format("{0}=", fieldName), "");
                                                }
                                            }
                                            if (!string.IsNullOrEmpty(svalue))
                                            {
                                                // Full-width commas are turned into ASCII commas
                                                // before splitting. For example, "1，2,3" becomes
                                                // ["1","2","3"], stored as a JSON list in Range.
                                                svalue = UrlHelper.GetUrlDecode(svalue).Replace("，", ",");
                                                string[] svalues = svalue.Split(new char[] { ',' });
                                                sValueList = new List<string>(svalues);

                                                transactionSession.Save<UserRoleRights>(
                                                        new UserRoleRights(1, roleId, pRight.Id, 0, ConvertHelper.GetJsonFromObject<List<string>>(sValueList)));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Type 3 with a stored row: a missing field or an empty
                                        // value removes it; otherwise Range is rewritten from the
                                        // new list.
                                        if ((0 > queryString.IndexOf(string.Format("{0}=", fieldName))))
                                        {
                                            transactionSession.RemoveBys<UserRoleRights>(
                                                    Any.Core.ORM.WhereList.Begin(Any.Core.ORM.Expression.WhereEqual("RoleId", roleId)).And(
                                                            Any.Core.ORM.Expression.WhereEqual("RightsId", pRight.Id)));
                                        }
                                        else
                                        {
                                            string[] pars = queryString.Split(new char[] { '&' });
                                            string svalue = string.Empty;
                                            foreach (string val in pars)
                                            {
                                                if ((-1 != val.IndexOf(string.Format("{0}=", fieldName))))
                                                {
                                                    svalue = val.Replace(string.Format("{0}=", fieldName), "");
                                                }
                                            }
                                            if (string.IsNullOrEmpty(svalue))
                                            {
                                                transactionSession.RemoveBys<UserRoleRights>(
                                                        Any.Core.ORM.WhereList.Begin(Any.Core.ORM.Expression.WhereEqual("RoleId", roleId)).And(
                                                                Any.Core.ORM.Expression.WhereEqual("RightsId", pRight.Id)));
                                            }
                                            else
                                            {
                                                svalue = UrlHelper.GetUrlDecode(svalue).Replace("，", ",");
                                                string[] svalues = svalue.Split(new char[] { ',' });
                                                List<string> sValueList = new List<string>(svalues);
                                                transactionSession.UpdateBys<UserRoleRights>(
                                                        Any.Core.ORM.SetList.Begin(Any.Core.ORM.Expression.SetEqual("Range", ConvertHelper.GetJsonFromObject<List<string>>(sValueList))),
                                                        Any.Core.ORM.WhereList.Begin(Any.Core.ORM.Expression.WhereEqual("RoleId", roleId)).And(
                                                        Any.Core.ORM.Expression.WhereEqual("RightsId", pRight.Id)));
                                            }
                                        }
                                    }
                                }
                            }
                            // Remembers the key so its next consecutive registration is not
                            // processed again.
                            pluginKeyTemp = right.PluginKey;
                        }
                    }

                    // Nothing is written until this commit. An exception before it goes to the
                    // catch and returns the failure text.
                    transactionSession.CommitTransaction(DBSource.Master);

                    // 软重启
                    System.Threading.Thread.Sleep(100);
                    // Creates and then deletes a folder under Temp, with 100 ms pauses around each
                    // step. The success text tells the user the site is restarting.
                    IOHelper.DirectoryCreate("Temp\\~UpdateTemp");
                    System.Threading.Thread.Sleep(100);
                    IOHelper.DirectoryDelete("Temp\\~UpdateTemp");
                    System.Threading.Thread.Sleep(100);

                    result = new AjaxResult(1, string.Format("成功修改角色（{0}）的权限，网站正在重启中...！", roleName));
                }
                catch
                {
                    // Any exception gives status 0 naming the role.
                    result = new AjaxResult(0, string.Format("修改角色（{0}）的权限失败！", roleName));
                }
            }
            else
            {
                result = new AjaxResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));

            #endregion

            return responseText;
        }

        #region 创建用户

        /// <summary>
        /// 创建用户
        /// </summary>
        /// <param name="userName">用户名</param>
        public string CreateUser(string userName, string userEmail, string userPwd, string userPwd2, string userRole)
        {
            #region -----生成按钮-----

            // Creates a user under the Modify permission after validating the name, email,
            // password length and role.
            bool _Allowed = _Permit.Modify();
            AjaxResult result = null;
            if (_Allowed)
            {
                if (string.IsNullOrEmpty(userName))
                {
                    result = new AjaxResult(0, "用户名不得为空");
                }
                else
                {
                    // Every field is URL-decoded first. Empty optional fields become "" so the
                    // checks below never see null.
                    userName = UrlHelper.GetUrlDecode(userName);
                    userEmail = string.IsNullOrEmpty(userEmail) ? string.Empty : UrlHelper.GetUrlDecode(userEmail);
                    userPwd = string.IsNullOrEmpty(userPwd) ? string.Empty : UrlHelper.GetUrlDecode(userPwd);
                    userPwd2 = string.IsNullOrEmpty(userPwd2) ? string.Empty : UrlHelper.GetUrlDecode(userPwd2);
                    userRole = string.IsNullOrEmpty(userRole) ? string.Empty : UrlHelper.GetUrlDecode(userRole);
                    // The name rules are the same as for role names: no Chinese characters, no
                    // quotes, no listed punctuation.
                    if (RegexHelper.IsCNChar(userName))
                    {
                        result = new AjaxResult(0, "用户名不得包含中文");
                    }
                    else if ((-1 != userName.IndexOf("'")) || (-1 != userName.IndexOf("\"")))
                    {
                        result = new AjaxResult(0, "用户名不得包含引号");
                    }
                    else if ((-1 != userName.IndexOf("-")) || (-1 != userName.IndexOf("'")) || (-1 != userName.IndexOf("!")) || (-1 != userName.IndexOf("@"))
                         || (-1 != userName.IndexOf("#")) || (-1 != userName.IndexOf("$")) || (-1 != userName.IndexOf("%")) || (-1 != userName.IndexOf("^"))
                         || (-1 != userName.IndexOf("&")) || (-1 != userName.IndexOf("*")) || (-1 != userName.IndexOf("(")) || (-1 != userName.IndexOf(")"))
                         || (-1 != userName.IndexOf(",")) || (-1 != userName.IndexOf("|")) || (-1 != userName.IndexOf("?")) || (-1 != userName.IndexOf("\""))
                         || (-1 != userName.IndexOf("\\")) || (-1 != userName.IndexOf("/")) || (-1 != userName.IndexOf("<")) || (-1 != userName.IndexOf(">"))
                         || (-1 != userName.IndexOf("+")) || (-1 != userName.IndexOf("=")) || (-1 != userName.IndexOf("。")) || (-1 != userName.IndexOf("~"))
                         || (-1 != userName.IndexOf("`")) || (-1 != userName.IndexOf(":")) || (-1 != userName.IndexOf(";")))
                    {
                        result = new AjaxResult(0, "用户名不得包含特殊字符");
                    }
                    else if (string.IsNullOrEmpty(userEmail))
                    {
                        // The email must be present and pass RegexHelper.IsEmail.
                        result = new AjaxResult(0, "电子邮箱不得为空");
                    }
                    else if (!RegexHelper.IsEmail(userEmail))
                    {
                        result = new AjaxResult(0, "电子邮箱格式不正确");
                    }
                    else if (null == userPwd || 20 < userPwd.Length || 6 > userPwd.Length)
                    {
                        // Length must be 6 to 20 characters. "abc12" (5) is refused, while
                        // "abc123" (6) passes.
                        result = new AjaxResult(0, "密码长度在6-20之内");
                    }
                    else if (userPwd != userPwd2)
                    {
                        // Only exact equality with the confirmation is accepted.
                        result = new AjaxResult(0, "两次输入的密码不相同");
                    }
                    else if (null != GetMemberList("FristTime", false))
                    {
                        // GetMemberList guarantees at least one cache entry. Every entry holds all
                        // users (id > 0) in some order, so the first one found is enough for the
                        // name search.
                        List<User> users = null;
                        foreach (KeyValuePair<string, List<User>> pair in _MemberDic)
                        {
                            users = pair.Value;
                            break;
                        }
                        // The name check ignores case, so "Admin" and "admin" count as the same
                        // user.
                        User user = users.Find(delegate(User node)
                        {
                            if (node.Name.ToLower() == userName.ToLower()) return true;
                            return false;
                        });
                        if (null != user)
                        {
                            result = new AjaxResult(0, "用户已经存在！");
                        }
                        else
                        {
                            MemberBase member = new MemberBase();
                            // The stored password is the uppercase MD5 of the first 28 hex
                            // characters of MD5(salt + password). The salt comes from
                            // Com_User.UserManager, so the user login code must hash the same way.
                            string pwd = SecurityHelper.GetMD5(SecurityHelper.GetMD5(_Key + userPwd).Substring(0, 28)).ToUpper();
                            int role = 0;
                            // A non-numeric role value leaves role at 0.
                            int.TryParse(userRole, out role);
                            bool success = member.Create(userName, userEmail, pwd, role);
                            if (success)
                            {
                                // Clears every cached user list so the new user appears on the
                                // next page load.
                                ClearMemberList();
                                result = new AjaxResult(1, "成功创建用户!");
                            }
                            else
                            {
                                result = new AjaxResult(0, "用户创建失败！");
                            }
                        }
                    }
                    else
                    {
                        result = new AjaxResult(0, "用户创建时失败！");
                    }
                }
            }
            else
            {
                result = new AjaxResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));

            #endregion

            return responseText;
        }

        #endregion

        #region 审核用户

        /// <summary>
        /// 审核用户
        /// </summary>
        /// <param name="catalog">分类</param>
        /// <param name="ids">ID组</param>
        public string AuditUser(string catalog, List<string> ids)
        {
            #region -----生成按钮-----

            // Sets audit status 1 for the given ids under the Audit permission. catalog is not
            // read.
            bool _Allowed = _Permit.Audit();
            AjaxResult result = null;
            if (_Allowed)
            {
                MemberBase member = new MemberBase();
                bool success = member.Audit(ids, 1);
                if (success)
                {
                    // The cached lists hold AuditType, so they are cleared to refresh the grid
                    // subtitles.
                    ClearMemberList();
                    result = new AjaxResult(1, "成功!");
                }
                else
                {
                    result = new AjaxResult(0, GetNodeName("AuditUser"));
                }
            }
            else
            {
                result = new AjaxResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));

            #endregion

            return responseText;
        }

        #endregion

        #region 禁止用户

        /// <summary>
        /// 禁止用户
        /// </summary>
        /// <param name="catalog">分类</param>
        /// <param name="ids">ID组</param>
        public string ForbidUser(string catalog, List<string> ids)
        {
            #region -----生成按钮-----

            // Sets audit status 2, shown as the forbidden tag, under the Modify permission.
            bool _Allowed = _Permit.Modify();
            AjaxResult result = null;
            if (_Allowed)
            {
                MemberBase member = new MemberBase();
                bool success = member.Audit(ids, 2);
                if (success)
                {
                    ClearMemberList();
                    result = new AjaxResult(1, "成功禁止用户!");
                }
                else
                {
                    result = new AjaxResult(0, "用户禁止失败！");
                }
            }
            else
            {
                result = new AjaxResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));

            #endregion

            return responseText;
        }

        #endregion

        #region 删除用户

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="catalog">分类</param>
        /// <param name="ids">ID组</param>
        public string DeleteUser(string catalog, List<string> ids)
        {
            #region -----生成按钮-----

            // Deletes the given users through MemberBase under the Delete permission, then clears
            // the user caches.
            bool _Allowed = _Permit.Delete();
            AjaxResult result = null;
            if (_Allowed)
            {
                MemberBase member = new MemberBase();
                bool success = member.Delete(ids);
                if (success)
                {
                    ClearMemberList();
                    result = new AjaxResult(1, "成功!");
                }
                else
                {
                    result = new AjaxResult(0, GetNodeName("DeleteUser"));
                }
            }
            else
            {
                result = new AjaxResult(2, GetNotPermit());
            }
            string responseText = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));

            #endregion

            return responseText;
        }

        #endregion

        #endregion

        #region 内部方法

        /// <summary>
        /// Builds the denial markup: a stylesheet reference plus a message. The message asks for a
        /// fresh login when Com_User reports no login; otherwise it reports missing rights.
        /// </summary>
        private string GetNotPermit()
        {
            string listName = Any.Helper.IOHelper.GetRelativeRootPath("Admin/");
            Any.Com.IUser user = new Com_User.UserManager();
            // IsLogin receives null as its argument.
            if (!user.IsLogin(null))
            {
                return StringHelper.GetCssQuoteCode(string.Format("{0}Source/Css/jquery-any-ui.css", listName))
                    + "<div class=\"a-font-alarm\">登录超时，请<a class=\"a-ui-click\" onclick=\"window.top.location.reload();\">点此重新进行登录</a><div>";
            }
            return StringHelper.GetCssQuoteCode(string.Format("{0}Source/Css/jquery-any-ui.css", listName))
                    + "<div class=\"a-font-alarm\">没有权限，请点击右上\"返回\"按钮<div>";
        }

        #region 栏目树

        #region 栏目树

        /// <summary>
        /// 获取栏目树的树结构
        /// </summary>
        public TreeList<RoleTreeNode> GetCatalogTreeList()
        {
            // 获取 TreeList 数据结构
            ITree<List<RoleTreeNode>, RoleTreeNode> treeManager = new TreeManager<List<RoleTreeNode>, RoleTreeNode>();
            // Builds the role list only when the tree store has no "_user_role" entry. _RoleIdDic
            // is rebuilt in the same pass and only then.
            if (!treeManager.IsExist("_USER_ROLE".ToLower()))
            {
                // 获取角色
                _RoleIdDic = new Dictionary<string, int>();
                IORM ormManager = new ORMManager();
                // All roles are read from the master source and become a flat list of top-level
                // nodes.
                List<UserRole> userRoles = ormManager.FindAll<UserRole>(DBSource.Master);
                List<RoleTreeNode> trees = new List<RoleTreeNode>();
                // Index gives each node its position in read order.
                long Index = 0;
                foreach (UserRole role in userRoles)
                {
                    trees.Add(new RoleTreeNode(role.Id, role.Name, role.Desc, 0, Index, string.Empty, 0));
                    // Maps the lowercase role name to its id. Dictionary.Add throws if two role
                    // names differ only by case.
                    _RoleIdDic.Add(role.Name.ToLower(), role.Id);
                    Index++;
                }
                // Stored in the shared tree store, so later calls and other instances reuse it
                // until CreateRole or DeleteRole removes it.
                treeManager.Add("_USER_ROLE".ToLower(), trees);
            }
            // The stored list is converted to a TreeList, whose nodes expose ID, Depth, IsHead,
            // IsFoot and Childs.
            TreeList<RoleTreeNode> treeList = ((List<RoleTreeNode>)treeManager.Get("_USER_ROLE".ToLower()));
            return treeList;
        }

        #region 树清空

        /// <summary>
        /// 清空分类树数据
        /// </summary>
        private void ClearCatalogTreeList()
        {
            // Removes the cached role tree but leaves _RoleIdDic as it is.
            ITree<List<RoleTreeNode>, RoleTreeNode> treeManager = new TreeManager<List<RoleTreeNode>, RoleTreeNode>();
            treeManager.Remove("_USER_ROLE".ToLower());
        }

        #endregion

        #region 树形接口保留

        #region 获取树形接口

        /// <summary>
        /// 获取简单导航数据结构
        /// </summary>
        private List<TreeNode> GetTreeList(TreeList<RoleTreeNode> treeList)
        {
            // Builds the navigation list sent with each grid page: a root node first, then one
            // node per role.
            List<TreeNode> treeNodes = new List<TreeNode>();

            // The root node has id 0, depth 0, IsHead 1 and the localized "All" name. Its count is
            // the sum over the whole tree.
            TreeNode treeNode = new TreeNode();
            treeNode.Name = GetNodeName("All");
            treeNode.ID = 0;
            treeNode.IsHead = 1;
            treeNode.IsFoot = 0;
            treeNode.Depth = 0;
            treeNode.Count = GetTreeListCount(treeList);
            treeNodes.Add(treeNode);
            treeNodes.AddRange(GetTreeListInner(treeList));

            return treeNodes;
        }

        /// <summary>
        /// 获取简单导航数据结构
        /// </summary>
        private List<TreeNode> GetTreeListInner(TreeList<RoleTreeNode> treeList)
        {
            // Converts each tree node to a plain TreeNode and recurses into children.
            List<TreeNode> treeNodes = new List<TreeNode>();

            TreeNode treeNode = null;
            foreach (TreeNode<RoleTreeNode> item in treeList)
            {
                treeNode = new TreeNode();
                // The label is "Name-Desc" with both parts URL-decoded. This is why incoming role
                // paths are split on '-' before lookup.
                treeNode.Name = string.Format("{0}-{1}", UrlHelper.GetUrlDecode(item.Value.Name), UrlHelper.GetUrlDecode(item.Value.Desc));
                treeNode.ID = item.ID;
                treeNode.IsHead = item.IsHead ? 1 : 0;
                treeNode.IsFoot = item.IsFoot ? 1 : 0;
                treeNode.Depth = item.Depth;
                treeNode.Count = item.Value.Count;
                if (null != item.Childs)
                {
                    treeNode.Childs = GetTreeListInner(item.Childs);
                }
                treeNodes.Add(treeNode);
            }

            return treeNodes;
        }

        /// <summary>
        /// 获取树形数据条数
        /// </summary>
        private int GetTreeListCount(TreeList<RoleTreeNode> treeList)
        {
            // Sums Value.Count over all nodes and their children. Roles counting 3 and 5 give 8.
            int count = 0;
            foreach (TreeNode<RoleTreeNode> item in treeList)
            {
                count += item.Value.Count;
                if (null != item.Childs)
                {
                    count += GetTreeListCount(item.Childs);
                }
            }
            return count;
        }

        #endregion

        #region 获取栏目路径ID

        /// <summary>
        /// 获取栏目路径ID
        /// </summary>
        /// <param name="trees">树</param>
        /// <param name="catalogPath">栏目路径</param>
        /// <param name="depth">深度</param>
        private long GetTreeID(TreeList<RoleTreeNode> trees, string catalogPath, int depth)
        {
            // Resolves a role path to an id. A numeric path is returned as its number without
            // checking the tree, so "7" gives 7.
            int iCatalogId = 0;
            int.TryParse(catalogPath, out iCatalogId);
            if (0 != iCatalogId)
            {
                return iCatalogId;
            }
            // The path is split on '/', and names[depth] is compared case-insensitively with the
            // nodes on this level.
            string[] names = catalogPath.Split(new char[] { '/' });
            long catalogId = 0;
            foreach (TreeNode<RoleTreeNode> item in trees)
            {
                if (item.Value.Name.ToUpper() == names[depth].ToUpper())
                {
                    // It descends only when more path segments remain and the matched node has
                    // children. Otherwise the matched node's id is the answer, even if later
                    // segments are left over.
                    if (names.Length > (depth + 1) && null != item.Childs && 0 != item.Childs.Count)
                    {
                        catalogId = GetTreeID(item.Childs, catalogPath, depth + 1);
                        break;
                    }
                    else
                    {
                        catalogId = item.ID;
                        break;
                    }
                }
            }
            // 0 means no node matched.
            return catalogId;
        }

        /// <summary>
        /// 通过栏目代码获取栏目路径
        /// </summary>
        /// <param name="catalogId">栏目代码</param>
        private string GetTreePath(long catalogId)
        {
            // Builds the '/' path from a node up to the root by following ParentID.
            TreeList<RoleTreeNode> treeList = GetCatalogTreeList();
            string catalogPath = string.Empty;

            #region - 方法一 -

            TreeNode<RoleTreeNode> node = null;
            // Stops at id 0 or when an id is not in the tree. Each step puts the decoded name in
            // front, so leaf c under b under a gives "a/b/c".
            while (0 != catalogId)
            {
                node = treeList.GetNode(catalogId);
                if (null == node)
                    break;
                catalogPath = string.IsNullOrEmpty(catalogPath) ?
                    UrlHelper.GetUrlDecode(node.Value.Name) : UrlHelper.GetUrlDecode(node.Value.Name) + "/" + catalogPath;
                catalogId = node.ParentID;
            }

            #endregion

            return catalogPath;
        }

        #endregion

        #endregion

        #endregion

        #region 移动

        /// <summary>
        /// 处理出移动树
        /// </summary>
        private string WrapCatalogTreeForMove(TreeList<RoleTreeNode> trees,
                string parentPath, int curID, bool isDouble, List<bool[]> isHeadAndFoot)
        {
            // Renders the role tree as clickable rows for the move dialog, recursing into
            // children. parentPath grows by "/name" at each level.
            StringBuilder navigationBuilder = new StringBuilder();
            string oldParentPath = parentPath;
            foreach (TreeNode<RoleTreeNode> item in trees)
            {
                parentPath = string.IsNullOrEmpty(oldParentPath) ? item.Value.Name : string.Format("{0}/{1}", oldParentPath, item.Value.Name);
                // With isDouble false, the handler quotes are written as \" so the markup can sit
                // inside a double-quoted script string.
                navigationBuilder.Append(string.Format(
                        "<div id='Tree{0}' class='a-tree-row' onmouseover={1}\"jQuery(this).addClass('a-tree-row-on');{1}\" "
                        + "onmouseout={1}\"jQuery(this).removeClass('a-tree-row-on');{1}\">", item.ID, (isDouble ? "" : "\\")));

                // button layout
                if (item.Depth == 0)
                {
                    // A node that is last among its siblings gets icon pre5 with children or pre3
                    // without. Any other node gets pre4 or pre2.
                    if ((item.IsHead && item.IsFoot) || item.IsFoot)
                    {
                        navigationBuilder.Append(string.Format(
                                "<div class='a-tree-icon a-tree-pre{0}'>&nbsp;</div>", (0 != item.Childs.Count) ? "5" : "3"));
                    }
                    else
                    {
                        navigationBuilder.Append(string.Format(
                                "<div class='a-tree-icon a-tree-pre{0}'>&nbsp;</div>", (0 != item.Childs.Count) ? "4" : "2"));
                    }
                }
                else
                {
                    // One spacer per ancestor level. isHeadAndFoot[j][1] tells whether the
                    // ancestor at depth j was a last sibling, which picks a blank spacer (pre7) or
                    // a line spacer (pre6).
                    for (int j = 0; j < item.Depth; j++)
                    {
                        if (isHeadAndFoot[j][1])
                        {
                            navigationBuilder.Append(string.Format("<div class='a-tree-pre7'>&nbsp;</div>"));
                        }
                        else
                        {
                            navigationBuilder.Append(string.Format(
                                    "<div class='a-tree-icon a-tree-pre6'>&nbsp;</div>"));
                        }
                    }
                    if ((item.IsHead && item.IsFoot) || item.IsFoot)
                    {
                        navigationBuilder.Append(string.Format(
                                "<div class='a-tree-icon a-tree-pre{0}'>&nbsp;</div>", (0 != item.Childs.Count) ? "5" : "3"));
                    }
                    else if (item.IsHead)
                    {
                        navigationBuilder.Append(string.Format(
                                "<div class='a-tree-icon a-tree-pre{0}'>&nbsp;</div>", (0 != item.Childs.Count) ? "4" : "2"));
                    }
                    else
                    {
                        navigationBuilder.Append(string.Format(
                                "<div class='a-tree-icon a-tree-pre{0}'>&nbsp;</div>", (0 != item.Childs.Count) ? "4" : "2"));
                    }
                }
                // Pushed before the children are rendered and popped after them, so the list
                // always holds exactly this node's ancestors plus itself.
                isHeadAndFoot.Add(new bool[] { item.IsHead, item.IsFoot });

                // node layout
                if ((curID).ToString() == item.ID.ToString())
                {
                    // The row for curID is shown as plain text with its count, not as a link.
                    navigationBuilder.Append(string.Format("&nbsp;{0}&nbsp;{1}",
                            UrlHelper.GetUrlDecode(item.Value.Name), (0 == item.Value.Count) ? "" : string.Format("({0})", item.Value.Count)));
                }
                else
                {
                    // Other rows set _pathMoveCur to the URL-encoded path (e.g. "All/editor") and
                    // submit 'Move', which Move resolves back to a role id.
                    navigationBuilder.Append(string.Format(
                            "&nbsp;<span class='a-ui-click' onclick={3}\"Any.stage.frameCur._p._pathMoveCur='{0}';Any.stage.frameCur._p.submitAction('Move');{3}\">{1}&nbsp;{2}</span>",
                            UrlHelper.GetUrlEncode(parentPath), UrlHelper.GetUrlDecode(item.Value.Name),
                            (0 == item.Value.Count) ? "" : string.Format("({0})", item.Value.Count), (isDouble ? "" : "\\"),
                            item.ID));
                }
                navigationBuilder.Append("</div>");

                if (null != item.Childs && item.Childs.Count > 0)
                {
                    navigationBuilder.Append(WrapCatalogTreeForMove(item.Childs, parentPath, curID, isDouble, isHeadAndFoot));
                }

                // Removes this node's entry so its next sibling sees the same ancestor stack.
                isHeadAndFoot.RemoveAt(isHeadAndFoot.Count - 1);
            }

            return navigationBuilder.ToString();
        }

        #endregion

        #region 下拉菜单

        /// <summary>
        /// 处理出OPTION型的栏目树
        /// </summary>
        private string WrapCatalogTreeForSelect(TreeList<CatalogTreeNode> trees, string parentPath, string curPath)
        {
            // Renders catalog nodes as option elements, with the node id as value and "--" per
            // depth level before the name.
            StringBuilder navigationBuilder = new StringBuilder();
            string oldParentPath = parentPath;
            foreach (TreeNode<CatalogTreeNode> item in trees)
            {
                // option value and type
                parentPath = string.IsNullOrEmpty(oldParentPath) ? UrlHelper.GetUrlDecode(item.Value.Name) : string.Format(
                        "{0}/{1}", oldParentPath, UrlHelper.GetUrlDecode(item.Value.Name));
                navigationBuilder.Append(string.Format("<option value=\"{0}\" ", item.ID));
                // The option is selected when its full decoded path equals curPath, ignoring case.
                if (curPath.ToLower() == parentPath.ToLower())
                {
                    navigationBuilder.Append(" selected >");
                }
                else
                {
                    navigationBuilder.Append(" >");
                }

                // starting tree layout
                for (int j = 0; j < item.Depth; j++)
                {
                    navigationBuilder.Append("--");
                }

                if (curPath.ToLower() == parentPath.ToLower())
                {
                    // Names are decoded and cut to 25 characters by StringHelper.GetStringCut.
                    navigationBuilder.Append(string.Format("&nbsp;{0}",
                            StringHelper.GetStringCut(UrlHelper.GetUrlDecode(item.Value.Name), 25)));
                }
                else
                {
                    navigationBuilder.Append(string.Format("&nbsp;{0}", StringHelper.GetStringCut(UrlHelper.GetUrlDecode(item.Value.Name), 25)));
                }
                navigationBuilder.Append("</option>");

                if (null != item.Childs && item.Childs.Count > 0)
                {
                    navigationBuilder.Append(WrapCatalogTreeForSelect(item.Childs, parentPath, curPath));
                }
            }

            return navigationBuilder.ToString();
        }

        #endregion

        #endregion

        /// <summary>
        /// 获取无SQL关键字等杂质的字符串
        /// </summary>
        /// <param name="str">过滤前的字符串</param>
        /// <returns>过滤后的字符串</returns>
        private string GetUrlParams(string str)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(str)) return str;
            // Lowercases the text, then removes each listed word-plus-space, "()", ">0", single
            // quotes and '%' in that order.
            return str.ToLower().Replace("()", "").Replace("and ", "").Replace("select ", "").Replace("exec ", "").Replace("backup ", "")
                .Replace("create ", "").Replace("bulk ", "").Replace("delete ", "").Replace(">0", "").Replace("insert ", "")
                .Replace("update  ", "").Replace("xp_ ", "").Replace("'", "").Replace("%", "");
        }

        #region 获取会员

        /// <summary>
        /// 获取会员
        /// </summary>
        /// <param name="sortKey">排序字段</param>
        /// <param name="isAsc">升序或降序</param>
        private List<User> GetMemberList(string sortKey, bool isAsc)
        {
            // The cache key is the sort key and direction in uppercase, e.g. ("FristTime", false)
            // gives "FRISTTIMEFALSE".
            string memberKey = (sortKey + isAsc.ToString()).ToUpper();
            // A null dictionary, whether never built or cleared by ClearMemberList, is recreated
            // empty, and the query below always runs in that case.
            if (null == _MemberDic)
            {
                _MemberDic = new Dictionary<string, List<User>>();
            }
            else if (_MemberDic.ContainsKey(memberKey))
            {
                return _MemberDic[memberKey];
            }

            IORM ormManager = new ORMManager();
            // Reads every user with id above 0, ordered by sortKey in the requested direction.
            List<User> users = ormManager.FindBy<User>(DBSource.Master,
                    Any.Core.ORM.Expression.WhereGt("id", 0),
                    isAsc ? Any.Core.ORM.Expression.OrderAsc(sortKey) : Any.Core.ORM.Expression.OrderDesc(sortKey));

            // The cached list is the one returned, so callers share it and should not change it.
            _MemberDic.Add(memberKey, users);

            return users;
        }

        #endregion
        
        #region 清除会员

        /// <summary>
        /// 清除会员
        /// </summary>
        private void ClearMemberList()
        {
            // Dropping the whole dictionary empties every sort entry at once.
            _MemberDic = null;
        }

        #endregion
        
        #endregion

        #region 成员变量

        /// <summary>
        /// Permission calls go through a dynamic proxy with PermissionProcessor around
        /// MemberPermit. Each check in this class runs through that processor.
        /// </summary>
        private IMemberPermit _Permit = AopManager.CreateDynaProxy<IMemberPermit>(
                new MemberPermit(), new PermissionProcessor());

        /// <summary>
        /// Static, so the count is shared by all instances and starts at the -1 "not counted"
        /// marker.
        /// </summary>
        private static int _DataCount = -1; // 总数据量
        /// <summary>
        /// Lowercase role name to role id. It is built only in GetCatalogTreeList and set to null
        /// by CreateRole and DeleteRole.
        /// </summary>
        private static Dictionary<string, int> _RoleIdDic = null;
        /// <summary>
        /// One cached user list per sort key and direction. It is set to null by every user write
        /// action.
        /// </summary>
        private static Dictionary<string, List<User>> _MemberDic = null;
        /// <summary>
        /// Taken once from Com_User.UserManager when the class first loads, and used in the
        /// password hash in CreateUser.
        /// </summary>
        private static string _Key = Com_User.UserManager.PasswordSalt;

        #endregion

        #region IPlugInEngine 成员

        /// <summary>
        /// The plugin's display name, looked up with _PluginName as the language key.
        /// </summary>
        public string Name
        {
            get { return GetNodeName(_PluginName); }
        }

        /// <summary>
        /// Update, Install and Uninstall take no action for this plugin.
        /// </summary>
        public void Update(string version)
        {
        }

        public void Install()
        { }

        public void Uninstall()
        { }

        #endregion

        #region ILang 成员
        
        /// <summary>
        /// The new Lang instance is not kept, so any effect comes from the Lang constructor itself.
        /// </summary>
        public void SetCulture(string lang)
        {
            new Lang(lang);
        }

        /// <summary>
        /// Returns the language entry whose key matches nodeKey ignoring case, or "" when there is
        /// none.
        /// </summary>
        public string GetNodeName(string nodeKey)
        {
            try
            {
                Lang _lang = new Lang();
                // An empty node list skips the search and gives null, and so "".
                LangNode _node = (_lang.NodeList.Count != 0)
                        ? _lang.NodeList.Find(delegate(LangNode node)
                            { if (nodeKey.ToUpper() == node.Key.ToUpper()) return true; return false; })
                        : null;
                return (null == _node) ? string.Empty : _node.Name;
            }
            catch
            {
                // Any error, such as a null nodeKey, is rethrown with the offending key in the
                // message.
                throw new Exception(string.Format("语言包键值错误 ( Language errors at {0})", nodeKey));
            }
        }

        public LangList GetNodeList()
        {
            Lang _lang = new Lang();
            return _lang.NodeList;
        }

        #endregion

        #region IRights 成员
 
        /// <summary>
        /// 注册操作权限
        /// </summary>
        public Any.Engine.RightsList RegRights()
        {
            // Registers six rights under this plugin's key. The second value of each entry matches
            // the name of an IMemberPermit method called in this class (Browse, CreateRole,
            // ModifyRole, Audit, Modify, Delete).
            Any.Engine.RightsList _Rights = new Any.Engine.RightsList();
            _Rights.Add(new Any.Engine.Rights(_PluginName, "Browse", "BrowseMember"));
            _Rights.Add(new Any.Engine.Rights(_PluginName, "CreateRole", "CreateRole"));
            _Rights.Add(new Any.Engine.Rights(_PluginName, "ModifyRole", "ModifyRole"));
            _Rights.Add(new Any.Engine.Rights(_PluginName, "Audit", "AuditUser"));
            _Rights.Add(new Any.Engine.Rights(_PluginName, "Modify", "ModifyUser"));
            _Rights.Add(new Any.Engine.Rights(_PluginName, "Delete", "DeleteUser"));
            return _Rights;
        }

        #endregion

        #region IChannel 成员

        /// <summary>
        /// No top-bar channels are registered.
        /// </summary>
        public ChannelList RegTopbarChannel()
        {
            return null;
        }

        /// <summary>
        /// The toolbar buttons only call _p.submitAction with an action name. The create, delete
        /// and change-role buttons open dialogs first, while audit and forbid act directly. The
        /// "查看" label is fixed text, not a language lookup.
        /// </summary>
        public ChannelList RegToolbarChannel()
        {
            ChannelList _List = new ChannelList();
            _List.Add(new ChannelNode(GetNodeName("Create"), "_p.submitAction('GetCreateUserWin');", null));
            _List.Add(new ChannelNode(GetNodeName("Audit"), "_p.submitAction('AuditUser');", null));
            _List.Add(new ChannelNode("查看", "_p.submitAction('View');", null));
            _List.Add(new ChannelNode(GetNodeName("Forbid"), "_p.submitAction('ForbidUser');", null));
            _List.Add(new ChannelNode(GetNodeName("Delete"), "_p.submitAction('GetDeleteUserWin');", null));
            _List.Add(new ChannelNode(GetNodeName("ChangeRole"), "_p.submitAction('GetChangeRoleWin');", null));
            return _List;
        }
        #endregion
    }
}
