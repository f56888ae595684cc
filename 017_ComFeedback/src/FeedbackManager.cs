/*
 * Holds the plugin-facing side of FeedbackManager. This includes the language lookup used
 * everywhere through GetNodeName, install and version upgrade of the Feedback table, rights and
 * toolbar registration, and helpers shared by the other partial files. It owns the static
 * total_count cache, where -1 means not yet loaded, and the permission proxy that the gated
 * actions call. The paging code serializes the single-node catalog tree built here into the tree
 * key it sends to the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Any;
using Any.Core;
using Any.Core.AOPProcessor;
using Any.Core.ORM;
using Any.Arithmetic.Tree;
using Any.Helper;
using Any.IO;
using Any.Com;
using Com_User;
using Any.Model;
using Any.Engine;

namespace Com_Feedback
{
    public partial class FeedbackManager : ILang, IPlugin,IRights
    {
        /// <summary>
        /// Shared across instances; -1 means not yet read. UpdateFeedbackTotalCount fills it once
        /// from the database, and after that Create and Delete adjust it in memory instead of
        /// counting again.
        /// </summary>
        private static int total_count = -1;
        /// <summary>
        /// Permission calls pass through a dynamic proxy that runs PermissionProcessor around
        /// FeedbackPermit; each FeedbackManager builds its own proxy.
        /// </summary>
        private IFeedbackPermit _IFeedbackPermit = AopManager.CreateDynaProxy<IFeedbackPermit>(new FeedbackPermit(), new PermissionProcessor());
        /// <summary>
        /// 插件名称
        /// </summary>
        public string Name
        {
            get { return GetNodeName(pluginKey); }
        }
        /// <summary>
        /// 升级插件
        /// </summary>
        public void Update(string version)
        {
            // Each case moves the Feedback table one step, from the previous version to the named
            // one, in its own transaction; an unknown version does nothing.
            switch (version)
            {
                case "1.0.1.0.0.0":
                    #region 1.0.1.0.0.0
                    {
                        try
                        {
                            IORMSession session = new ORMSessionManager();
                            session.BeginTransaction();
                            session.UpdateTable<Feedback>("1.0.0.0.0.0", "1.0.1.0.0.0");
                            session.CommitTransaction(DBSource.MAIN);
                        }
                        catch (Exception ex)
                        {
                            // The format puts the localized plugin name in {0} and the version in
                            // {1}; the error is logged at Error level and rethrown, so the caller
                            // sees the upgrade fail.
                            string error = String.Format("Com_Feedback插件的从版本{1}到版本{0}的升级时出现异常，具体为{2}", GetNodeName(pluginKey), version, ex.Message);
                            ILog log = new LogManager();
                            log.Append(error, LogLevel.Error);
                            throw new Exception(error);
                        }
                    }
                    #endregion
         
                    break;
                case "1.0.1.0.0.1":
                    #region 1.0.1.0.0.1
                    {
                        try
                        {
                            IORMSession session = new ORMSessionManager();
                            session.BeginTransaction();
                            session.UpdateTable<Feedback>("1.0.1.0.0.0", "1.0.1.0.0.1");
                            session.CommitTransaction(DBSource.MAIN);
                        }
                        catch (Exception ex)
                        {
                            string error = String.Format("Com_Feedback插件的从版本{1}到版本{0}的升级时出现异常，具体为{2}", GetNodeName(pluginKey), version, ex.Message);
                            ILog log = new LogManager();
                            log.Append(error, LogLevel.Error);
                            throw new Exception(error);
                        } 
                    }
                    #endregion
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 安装插件
        /// </summary>
        public void Install()
        {
            // Install only seeds a FeedbackCount row built from (1, 1, 0) and commits it in one
            // transaction.
            IORMSession session = new ORMSessionManager();
            session.BeginTransaction();
            // The models' create statements are SQL Server's; the ORM makes each table from its model.
            session.Save<FeedbackCount>(new FeedbackCount(1,1,0));
            session.CommitTransaction(DBSource.MAIN);
        }
        /// <summary>
        /// 卸载插件
        /// </summary>
        public void Uninstall()
        {
        }
        /// <summary>
        /// 设置语言
        /// </summary>
        public void SetCulture(string lang)
        {
            // Only the LangManager constructor is run with the language; the instance is not kept.
            new LangManager(lang);
        }
        /// <summary>
        /// 获取节点名称
        /// </summary>
        public string GetNodeName(string nodeKey)
        {
            try
            {
                LangManager lang_manager = new LangManager();
                // Takes the first node whose Key equals nodeKey exactly, and an empty list or no
                // match returns an empty string instead of an error. Any exception during the
                // lookup is replaced by one that names the key.
                LangNode node = lang_manager.GetList().Count == 0 ? null : lang_manager.GetList().Find(delegate(LangNode x) { return x.Key == nodeKey; });
                return node == null ? string.Empty : node.Name;
            }
            catch
            {
                throw new Exception(String.Format("插件名为(分类)的Com_Feedback插件的多语言文件缺少节点{0}或层次混乱", nodeKey));

            }
        
        }
        /// <summary>
        /// 获取节点列表
        /// </summary>
        public LangList GetNodeList()
        {
            LangManager lang_manager = new LangManager();
            return lang_manager.GetList();
        }
        /// <summary>
        /// 权限注册表
        /// </summary>
        public RightsList RegRights()
        {
            RightsList list = new RightsList();
            list.Add(new Rights(pluginKey, parameter_manage, "Com_Feedback/Com_Feedback.Manage"));
            list.Add(new Rights(pluginKey, feedback_manage, "Any.Feedback"));
            list.Add(new Rights(pluginKey, post_feedback_manage, "Any.PostFeedback"));
            list.Add(new Rights(pluginKey, fold_feedback_manage, prompt_is_del));
            return list;
        }
        /// <summary>
        /// 顶栏通道
        /// </summary>
        public ChannelList RegTopbarChannel()
        {
            return null;
        }
        /// <summary>
        /// 工具栏通道
        /// </summary>
        public ChannelList RegToolbarChannel()
        {
            ChannelList list = new ChannelList();
            // Two toolbar entries open the work area, each through a script string on pluginKey +
            // ".OpenWorkArea": Parse for the catalog and ParseFold for the fold. The first caption
            // is the raw feedback_catalog value and the second is localized through GetNodeName.
            ChannelNode node = new ChannelNode(feedback_catalog, pluginKey + ".OpenWorkArea.Parse(channel)");
            list.Add(node);
            
            node = new ChannelNode(GetNodeName(fold_feedback_manage), pluginKey + ".OpenWorkArea.ParseFold(channel)");
            list.Add(node);

            return list;
        }
        #region 相关函数

        /// <summary>
        /// 无权限时的提示
        /// </summary>
        private string GetNoPermitHtml()
        {
            string short_css_url = IOHelper.GetRelativeRootPath(com_feedback_css);
            IUser user = new UserManager();
            // The markup depends on whether a user is logged in; both branches wrap the plugin
            // stylesheet reference through GetCssQuoteCode.
            if (!user.IsLogin(null))
            {
                return StringHelper.GetCssQuoteCode(String.Format("", short_css_url)) + "";
            }
            return StringHelper.GetCssQuoteCode(String.Format("", short_css_url)) + "";
        }

        /// <summary>
        /// 创建分类树
        /// </summary>
        private TreeList<CatalogTreeNode> CreateTreeNode()
        {
            // The tree has exactly one node, named by the localized category text: ID 1, parent 0,
            // both head and foot, and no children. GetDataPaging's catalog_id of 1 refers to it.
            Any.Arithmetic.Tree.TreeNode<CatalogTreeNode> node = new Any.Arithmetic.Tree.TreeNode<CatalogTreeNode>();
            node.ID = 1;
            node.Value = new CatalogTreeNode(1, GetNodeName(Any.Common.NavConfig.category), 0, 1, string.Empty, string.Empty, 0, 0);
            node.IsHead = true;
            node.IsFoot = true;
            node.Sort = 1;
            node.ParentID = 0;
            node.Childs = null;
            TreeList<CatalogTreeNode> list = new TreeList<CatalogTreeNode>();
            list.Add(node);
            return list;
        }

        /// <summary>
        /// 获取无限极分类treejson 带管理
        /// <returns>无限级树</returns>
        /// </summary>
        private List<TreeNode> GetTreeNodeMana(Any.Arithmetic.Tree.TreeList<CatalogTreeNode> list)
        {
            List<TreeNode> result = new List<TreeNode>();

            result.AddRange(_CreateNodes(list));
            return result;
        }
        private List<TreeNode> _CreateNodes(Any.Arithmetic.Tree.TreeList<CatalogTreeNode> nodelist)
        {
            // Copies the tree into TreeNode objects: names are URL-decoded and the head and foot
            // flags become 1 or 0. Children are converted recursively only when Childs is not
            // null, so leaves keep the default Childs.
            List<TreeNode> tree_list = new List<TreeNode>();
            TreeNode last_node = null;
            foreach (Any.Arithmetic.Tree.TreeNode<CatalogTreeNode> memory_node in nodelist)
            {
                last_node = new TreeNode();
                last_node.Name = UrlHelper.GetUrlDecode(memory_node.Value.Name);
                last_node.ID = memory_node.ID;
                last_node.IsHead = memory_node.IsHead ? 1 : 0;
                last_node.IsFoot = memory_node.IsFoot ? 1 : 0;
                last_node.Depth = memory_node.Depth;
                last_node.Count = memory_node.Value.Count;
                if (memory_node.Childs != null)
                {
                    last_node.Childs = _CreateNodes(memory_node.Childs);
                }
                tree_list.Add(last_node);
            }
            return tree_list;
        }

     
        /// <summary>
        /// 内容反关键词过滤
        /// </summary>
        private string GetContentAntiChar(string str)
        {
            // Null or empty input comes back unchanged. Otherwise the text is lowercased first, so
            // tags in any case are caught, and the listed p, br, b, strong, u and em tags are
            // removed. Example: "<B>Hi</B>" becomes "hi".
            if (String.IsNullOrEmpty(str))
            {
                return str;
            }
            return str.ToLower().Replace("<p>", string.Empty).Replace("</p>", string.Empty).Replace("<br>", string.Empty)
                .Replace("<b>", string.Empty).Replace("</b>", string.Empty).Replace("<strong>", string.Empty).Replace("</strong>", string.Empty)
                .Replace("<u>", string.Empty).Replace("</u>", string.Empty).Replace("<em>", string.Empty).Replace("</em>", string.Empty)
         
                ;
        }
        private void UpdateFeedbackTotalCount()
        {
            IORM orm = new ORMManager();
            // Counts all Feedback rows with an empty WhereNode, but only while the cache holds -1;
            // later calls leave the value alone.
            total_count = total_count == -1 ? orm.FindCountBy<Feedback>(DBSource.MAIN, new WhereNode()) : total_count;

        }
        #endregion
    }
}
