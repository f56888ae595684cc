using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Any;
using Any.Com;
using Any.Model;
using Any.Helper;
using Any.IO;
using Any.Engine;
using Any.Arithmetic.Tree;
using System.Web;

namespace Com_PageEditor
{
    public partial class PageEditorManager : IWebStageTopbar, IWebStageToolbar, ILang, IPlugin, IRights
    {
        /// <param name="isEdit">是编辑模式还是发布模式</param>
        /// <param name="name">模版名称</param>
        /// <param name="title">标题样式</param>
        /// <param name="tlink">标题链接</param>
        /// <param name="more">查看更多样式</param>
        /// <param name="link">查看更多链接</param>
        /// <param name="skin">更多 标题样式</param>
        /// <param name="ret">列表样式</param>
        /// <param name="modheight">异步模块高度</param>
        /// <param name="catalogBind">要绑定的频道</param>
        public String ExcuteModuleBase(Boolean isEdit, String id, String width, String height, String name, String title, String tlink, String more, String link, String skin, String ret, String modheight, String catalogBind, String catalogPramsTran)
        {
            StringBuilder sb = new StringBuilder();

            width = width.ToLower().Replace("px", String.Empty).Trim();
            height = height.ToLower().Replace("px", String.Empty).Trim();

            //该模块绑定频道
            catalogBind = String.IsNullOrEmpty(catalogBind) ? catalogPramsTran : catalogBind;

            width = (-1 != width.IndexOf(StringDecoder.GetString(-1346402727)) || -1 != width.IndexOf("auto") ? width : width + "px");
            height = (-1 != height.IndexOf(StringDecoder.GetString(-1346402727)) || -1 != height.IndexOf("auto") ? height : height + "px");

            if (isEdit)
            {
                height = ("auto" == height.ToLower() ? "76px" : height);
            }
            else
            {
                modheight = String.IsNullOrEmpty(modheight) ? String.Empty : modheight;

                height = ("return" == modheight.ToLower() ? StringDecoder.GetString(-1346402727) : height);
                height = ("auto" == height.ToLower() ? "76px" : height);
            }

            if (String.IsNullOrEmpty(title) && String.IsNullOrEmpty(skin))
            {
                if ("return" == modheight)
                {
                    sb.Append(isEdit ? String.Format(
                        "<div id=\"{0}\" style=\"width:{1};height:{2};float:left;overflow:hidden;\">"
                        , id, width, height)
                        :
                        String.Format(
                        "<inner id=\"{0}\" style=\"width:{1};height:{2};display:block;float:left;overflow:hidden;\">"
                        , id, width, height)
                        );
                }
                else
                {
                    sb.Append(isEdit ? String.Format(
                        "<ul id=\"{0}\" style=\"width:{1};height:{2};float:left;overflow:hidden;margin:0px;padding:0px;\">"
                        , id, width, height)
                        :
                        String.Format(
                        "<div id=\"{0}\" style=\"width:{1};height:{2};float:left;overflow:hidden;margin:0px;padding:0px;\">"
                        , id, width, height)
                        );
                }

                sb.Append(ret);
                sb.Append("</div>");
            }
            else
            {
                title = title.Replace('，', ',');//修复全角逗号问题
                String[] temp = title.Split(',');
                String[] item = new String[2] { String.Empty, String.Empty };

                name = UrlHelper.GetUrlDecode(name);
                title = UrlHelper.GetUrlDecode(title);
                tlink = UrlHelper.GetUrlDecode(tlink);
                more = UrlHelper.GetUrlDecode(more);
                link = UrlHelper.GetUrlDecode(link);
                skin = UrlHelper.GetUrlDecode(skin);

                if ("return" == modheight)
                {
                    sb.Append(!isEdit ? String.Format(
                        "<div id=\"{0}\" class=\"{1}\" style=\"width:{2};height:{3};float:left;overflow:hidden;\">"
                        , id, String.IsNullOrEmpty(skin) ? String.Empty : "skin_" + skin, width, height)
                        :
                        String.Format(
                        "<inner id=\"{0}\" class=\"{1}\" style=\"width:{2};height:{3};float:left;overflow:hidden;\">"
                        , id, String.IsNullOrEmpty(skin) ? String.Empty : "skin_" + skin, width, height)
                        );
                }
                else
                {
                    sb.Append(!isEdit ? String.Format(
                        "<ul id=\"{0}\" class=\"{1}\" style=\"width:{2};height:{3};float:left;overflow:hidden;margin-top:0px;margin-bottom:0px;margin-right:0px;padding-top:0px;padding-bottom:0px;padding-right:0px;\">"
                        , id, String.IsNullOrEmpty(skin) ? String.Empty : "skin_" + skin, width, height)
                        :
                        String.Format(
                        "<div id=\"{0}\" class=\"{1}\" style=\"width:{2};height:{3};float:left;overflow:hidden;margin:0px;padding:0px;\">"
                        , id, String.IsNullOrEmpty(skin) ? String.Empty : "skin_" + skin, width, height)
                        );
                }

                if (!String.IsNullOrEmpty(more))
                {
                    //模块标题层
                    sb.Append(String.Format("<div class=\"lay_ft {0}\">", String.IsNullOrEmpty(skin) ? String.Empty : String.Format("lay_ft_{0}", skin)));
                    //链接 a:href 标签
                    if (-1 != link.IndexOf("|"))
                    {
                        temp = link.Split('|');
                        item = StringHelper.GetHrefArr(temp[0], temp[1], String.Empty, String.Empty);
                    }
                    else
                    {
                        item = StringHelper.GetHrefArr(link, "_self", String.Empty, String.Empty);
                    }
                    sb.Append(item[0]);//输出href链接标签
                    //重新解释文本
                    if (-1 != more.IndexOf(StringDecoder.GetString(-1346376909)) || -1 != more.IndexOf("$tag:"))
                    {
                        if (-1 != more.IndexOf(StringDecoder.GetString(-1346376936)) && -1 != more.IndexOf(StringDecoder.GetString(-1346389226)))
                        {
                            more = ReplaceCatalogTags(more, catalogBind);
                        }
                    }

                    //输出文本
                    sb.Append(more);
                    //标签结束
                    sb.Append(item[1]);
                    //模块标题层
                    sb.Append("</div>");
                }
                if (!String.IsNullOrEmpty(title))
                {
                    sb.Append(String.Format("<div class=\"lay_h1 {0} {1}\">",
                            String.IsNullOrEmpty(skin) ? String.Empty : String.Format("lay_h1_{0}", skin)
                            , !String.IsNullOrEmpty(more) ? String.Empty : String.Empty
                            ));

                    item = new String[2] { String.Empty, String.Empty };

                    if (!String.IsNullOrEmpty(tlink))
                    {
                        if (-1 != tlink.IndexOf("|"))
                        {
                            String[] t = tlink.Split('|');
                            item = StringHelper.GetHrefArr(t[0], t[1], String.Empty, String.IsNullOrEmpty(catalogPramsTran) ? String.Empty : "?" + catalogPramsTran);
                        }
                        else
                        {
                            item = StringHelper.GetHrefArr(tlink, "_self", String.Empty, String.IsNullOrEmpty(catalogPramsTran) ? String.Empty : "?" + catalogPramsTran);
                        }
                    }
                    sb.Append(item[0]);//输出href链接标签
                    //重新解释文本
                    if (-1 != title.IndexOf(StringDecoder.GetString(-1346376909)) || -1 != title.IndexOf("$tag:"))
                    {
                        if (-1 != title.IndexOf(StringDecoder.GetString(-1346376936)) && -1 != title.IndexOf(StringDecoder.GetString(-1346389226)))
                        {
                            title = ReplaceCatalogTags(title, catalogBind);
                        }
                    }
                    sb.Append(title);
                    sb.Append(item[1]);//输出href链接标签

                    //模块标题区结束
                    sb.Append("</div>");
                }
                sb.Append(String.Format(StringDecoder.GetString(-1346376872),
                        String.IsNullOrEmpty(skin) ? String.Empty : String.Format("lay_f_{0}", skin)
                        ));
                sb.Append(ret);
                sb.Append("</div>");
                sb.Append("</div>");
            }

            return sb.ToString();
        }

        /// <summary>
        /// 获取绑定频道的 对应的页面标题    3.8 增加 补充模版 页面频道连接 和 层级文档显示
        /// </summary>
        private String ReplaceCatalogTags(String source, String catalogBind)
        {
            EnsureCatalogsLoaded();

            Boolean isLevel = !(-1 == source.IndexOf(StringDecoder.GetString(-1346376909)));
            String depth = String.Empty;
            String depthDesc = String.Empty;
            Int32 tagDepth = 8;
            // 设置链接的层次深度 3.9
            if (isLevel)
            {
                depthDesc = (-1 != source.IndexOf(StringDecoder.GetString(-1346389226)) ? source.Substring(5, source.IndexOf(StringDecoder.GetString(-1346389226)) - 5) : "8");
                Int32.TryParse(depthDesc, out tagDepth);
            }

            TextManager textmgr = new TextManager();
            while (-1 != source.IndexOf(StringDecoder.GetString(-1346376936)))
            {
                isLevel = !(-1 == source.IndexOf(StringDecoder.GetString(-1346376909)));
                if (String.IsNullOrEmpty(catalogBind) || "this" == catalogBind)
                {
                    //当频道为本身时
                    depth = textmgr.Test(source, StringDecoder.GetString(-1346399917), 2).Frist().ToString();
                    depth = String.IsNullOrEmpty(depth) ? String.Empty : depth.Replace(StringDecoder.GetString(-1346376909) + depthDesc, String.Empty);
                    depth = String.IsNullOrEmpty(depth) ? String.Empty : depth.Replace("</a>", String.Empty).Replace(StringDecoder.GetString(-1346389226), String.Empty).Replace("$tag/", String.Empty).Replace(StringDecoder.GetString(-1346399917), String.Empty).Replace(">", String.Empty).Trim();

                    //设置未被替换的链接
                    source = isLevel ? textmgr.Test(source, StringDecoder.GetString(-1346399917), 2).Frist(FindCatalogName(catalogSites, depth, true, depth)).ToString()
                        : textmgr.Test(source, StringDecoder.GetString(-1346399917), 2).Frist(depth).ToString();
                }
                else
                {
                    source = isLevel ? textmgr.Test(source, StringDecoder.GetString(-1346399917), 2).Frist(FindCatalogName(catalogSites, catalogBind, true, null)).ToString()
                        : textmgr.Test(source, StringDecoder.GetString(-1346399917), 2).Frist(FindCatalogName(catalogSites, catalogBind, false, null)).ToString();
                }
            }
            //需要截取
            if (8 != tagDepth && 0 != tagDepth)
            {
                String[] result = source.Split('>');
                source = String.Empty;
                Int32 d = 0;
                for (Int32 i = result.Length - 1; i >= 0; i--)
                {
                    if (d == tagDepth) break;

                    source = String.IsNullOrEmpty(source) ? result[i].Trim() : result[i].Trim() + @" > " + source;
                    d++;
                }
            }
            return source;
        }

        /// <summary>
        /// 根据键取值 2.4
        /// </summary>
        private String GetDictionaryValue(Dictionary<String, String> list, String key)
        {
            if (null == list) return String.Empty;

            if (!list.ContainsKey(key))
            {
                return String.Empty;
            }
            return list[key];
        }

        /// <summary>
        /// 当 $tag/ 不存在时 默认取名称
        /// </summary>
        /// <param name="isLevel">是否显示层级路径</param>
        private String FindCatalogName(List<CatalogSite> list, String key, Boolean isLevel, String name)
        {
            int catalogId = 0;
            if (String.IsNullOrEmpty(key)) return "这里需要绑定一个频道";
            int.TryParse(key, out catalogId);

            CatalogSite catalog = null;
            if (0 == catalogId)
            {
                catalog = list.Find(delegate(CatalogSite m) { return m.Path == key; });
            }
            else
            {
                catalog = list.Find(delegate(CatalogSite m) { return m.CatalogId == catalogId; });
            }
            
            String t = String.IsNullOrEmpty(name) ? catalog == null ? key : catalog.Name : name;

            if (!isLevel) return t;
            if (catalog != null)
            {
                if (catalog.ParentId != 0)
                {
                    return FindCatalogName(list, catalog.ParentId.ToString(), isLevel, null) + " > " + t;
                }
                return t;
            }

            return t;
        }

        public void LoadAllMods()
        {
            Dictionary<String, ModuleNode> modDict = ModuleManager.GetModules();

            if (null == modDict || 0 == modDict.Count)
            {
                try
                {
                    Dictionary<String, PluginContext> plugCollection = PluginManager.GetPluginContext();
                    foreach (KeyValuePair<String, PluginContext> pcd in plugCollection)
                    {
                        if ("COM" == pcd.Value.Type.ToUpper())
                        {
                            PluginManager pm = new PluginManager(pcd.Value.Key);
                            List<ModuleNode> listall = pm.ExcuteMethod("RegistModulesAll", (Object[])null) as List<ModuleNode>;

                            foreach (ModuleNode item in listall)
                            {
                                RegistModules(item.ID, item);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("读取模块时发生异常 - " + e.Message);
                }
            }
        }

        public void RegistModules(String pluginKey, ModuleNode moduleNode)
        {
            ModuleManager.RegistModules(pluginKey, moduleNode);
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void EnsureCatalogsLoaded()
        {
            if (null == catalogSites)
            {
                PluginManager plugin = new PluginManager("Content");
                object obj = plugin.ExcuteMethod("GetNodeList", (Object[])null);

                if (null != obj)
                {
                    catalogSites = obj as List<CatalogSite>;
                }
            }
        }

        /// <summary>
        /// 过滤Key
        /// </summary>
        private String NormalizePath(String key)
        {
            if (-1 != key.ToLower().IndexOf(StringDecoder.GetString(-1346377162)))
            {
                key = StringDecoder.GetString(-1346395742);
            }
            key = key.IndexOf("/") == 0 ? key.ToLower().Substring(1, key.Length - 1) : key;
            return key;
        }

        /// <summary>
        /// 过滤
        /// </summary>
        private TreeNode<CatalogTreeNode> FindNodeByUrl(TreeList<CatalogTreeNode> ctree, string key)
        {
            return FindNodeRecursive(ctree, key);
        }

        /// <summary>
        /// 非直接调用
        /// </summary>
        private TreeNode<CatalogTreeNode> FindNodeRecursive(TreeList<CatalogTreeNode> ctree, string key)
        {
            TreeNode<CatalogTreeNode> tn = null;

            foreach (TreeNode<CatalogTreeNode> item in ctree)
            {
                if (-1 != item.Value.Url.ToLower().IndexOf(key.ToLower()))
                {
                    tn = item;
                }
                else if (null != item.Childs && 0 != item.Childs.Count)
                {
                    tn = FindNodeRecursive(item.Childs, key);
                }
                if (null != tn) break;
            }
            return tn;
        }

        public string Name { get { return GetNodeName(StringDecoder.GetString(-1346392993)); } }

        public void Update(string version)
        {
            switch (version)
            {
                case "1.1":
                    #region 由 1.1 => 1.5
                    try
                    {
                        if (IOHelper.IsFileExist(StringDecoder.GetString(-1346377040)))
                        {
                            string ctText = IOHelper.GetFileText(StringDecoder.GetString(-1346377040));
                            ctText = ctText.Replace("<div style=\"margin:0px;padding:0px;float:left;overflow:hidden;\">"
                                , "<div>");
                            ctText = ctText.Replace("<div style=\"visibility:hidden;width:auto;height:5px;float:left;overflow:hidden;\", "
                                , "<div style=\"visibility:hidden;width:auto;height:5px;float:left;overflow:hidden;clear:both;\"");
                            IOHelper.FileUpdateText(StringDecoder.GetString(-1346377040), ctText, true);
                        }
                        if (IOHelper.IsFileExist(StringDecoder.GetString(-1346376961)))
                        {
                            string ctText2 = IOHelper.GetFileText(StringDecoder.GetString(-1346376961));
                            ctText2 = ctText2.Replace("<div style=\"margin:0px;padding:0px;float:left;overflow:hidden;\">"
                                , "<div>");
                            ctText2 = ctText2.Replace("<div style=\"visibility:hidden;width:auto;height:5px;float:left;overflow:hidden;\", "
                                , "<div style=\"visibility:hidden;width:auto;height:5px;float:left;overflow:hidden;clear:both;\"");
                            IOHelper.FileUpdateText(StringDecoder.GetString(-1346376961), ctText2, true);
                        }

                        List<String> dbcolumns = new List<string>();
                        dbcolumns.Add("CatalogKey");
                        DataSet ds = IOHelper.ExecuteQuery(String.Empty, dbcolumns, null, null);
                        String dbvalue = String.Empty;

                        foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                        {
                            if (null != dr["CatalogKey"] && !String.IsNullOrEmpty(dr["CatalogKey"].ToString())
                                && -1 != dr["CatalogKey"].ToString().ToLower().IndexOf(StringDecoder.GetString(-1346391190))
                                && dr["CatalogKey"].ToString().Length - 5 == dr["CatalogKey"].ToString().ToLower().IndexOf(StringDecoder.GetString(-1346391190)))
                            {
                                dbvalue = dr["CatalogKey"].ToString();
                                if (System.IO.File.Exists(IOHelper.GetAbsolutePath(dbvalue)))
                                {
                                    FileTextCache page = new FileTextCache();
                                    String pagevalue = page.ReadFileText(dbvalue);
                                    pagevalue = pagevalue.Replace("<extend content=\"hidden\"/>", "<extend content=\"true\"/>")
                                        .Replace("<extend static=\"hidden\"/>", "<extend static=\"true\"/>");
                                    page.WriteFileText(dbvalue, pagevalue, true);
                                }
                            }
                        }
                    }
                    catch
                    {
                        string msg = string.Format("自动更新{0}下执行失败！", version);
                        LogManager lm = new LogManager();
                        lm.Append(msg, LogLevel.Error);
                        throw new Exception(msg);
                    }
                    #endregion

                    break;
                case "1.5":
                    #region 由 1.5 - 3.2
                    try
                    {
                        String xmlText = IOHelper.GetFileText(StringDecoder.GetString(-1346397106));
                        xmlText = xmlText.Replace("lay_ft skin_page02", "lay_page02_ft").Replace("lay_h1 skin_page02", @"lay_page02_h1");
                        IOHelper.FileUpdateText(StringDecoder.GetString(-1346397106), xmlText, true);

                        List<String> dbcolumns = new List<string>();
                        dbcolumns.Add("CatalogKey");
                        DataSet ds = IOHelper.ExecuteQuery(String.Empty, dbcolumns, null, null);
                        String dbvalue = String.Empty;

                        foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                        {
                            if (null != dr["CatalogKey"] && !String.IsNullOrEmpty(dr["CatalogKey"].ToString())
                                && -1 != dr["CatalogKey"].ToString().ToLower().IndexOf(StringDecoder.GetString(-1346391190))
                                && dr["CatalogKey"].ToString().Length - 5 == dr["CatalogKey"].ToString().ToLower().IndexOf(StringDecoder.GetString(-1346391190)))
                            {
                                dbvalue = dr["CatalogKey"].ToString();
                                if (System.IO.File.Exists(IOHelper.GetAbsolutePath(dbvalue)))
                                {
                                    FileTextCache page = new FileTextCache();
                                    String pagevalue = page.ReadFileText(dbvalue);
                                    if (-1 == pagevalue.IndexOf("<defaultcss"))
                                    {
                                        pagevalue = pagevalue.Replace("</title>", @"</title>
  <defaultvalue></defaultvalue>").Replace("</document>"
                                                     , @"</document>
  <defaultcss><![CDATA[/*如果不想使用默认样式，请删除此内容*/
ul.test_css_404 {
	margin-left:auto;
	margin-right:auto;
	width:100%;
	height:200px;
	display:black;
	border:1px solid #ECECEC;
	background:#FFFFFF;
	background:url(http://image.example/icon/errorimg_01.gif) center 10px no-repeat;
}
ul.test_css_404 li {
	padding-top:100px;
	text-align:center;
	line-height:20px;
	font-size:13px;
	font-weight:300;
	color:#0066FF;
}
ul.test_css_404 li a {
	color:#0066FF;
}]]></defaultcss>");
                                    }
                                    else
                                    {
                                        pagevalue = pagevalue.Replace("</title>", @"</title>
  <defaultvalue></defaultvalue>");
                                    }
                                    page.WriteFileText(dbvalue, pagevalue, true);
                                }
                            }
                        }
                    }
                    catch
                    {
                        string msg = string.Format("自动更新{0}下执行失败！", version);
                        LogManager lm = new LogManager();
                        lm.Append(msg, LogLevel.Error);
                        throw new Exception(msg);
                    }
                    #endregion
                    break;
                case "3.2":
                    #region 由 3.2 - 3.7
                    try
                    {
                        List<String> dbcolumns = new List<string>();
                        dbcolumns.Add("CatalogKey");
                        DataSet ds = IOHelper.ExecuteQuery(String.Empty, dbcolumns, null, null);
                        String dbvalue = String.Empty;

                        foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                        {
                            if (null != dr["CatalogKey"] && !String.IsNullOrEmpty(dr["CatalogKey"].ToString())
                                && -1 != dr["CatalogKey"].ToString().ToLower().IndexOf(StringDecoder.GetString(-1346391190))
                                && dr["CatalogKey"].ToString().Length - 5 == dr["CatalogKey"].ToString().ToLower().IndexOf(StringDecoder.GetString(-1346391190)))
                            {
                                dbvalue = dr["CatalogKey"].ToString();
                                if (System.IO.File.Exists(IOHelper.GetAbsolutePath(dbvalue)))
                                {
                                    FileTextCache page = new FileTextCache();
                                    String pagevalue = page.ReadFileText(dbvalue);
                                    pagevalue = pagevalue.Replace(@"ul.test_css_404 ul.test_css_404", String.Empty)
                                        .Replace(@"ul.test_css_404 li {z-index:100;}", String.Empty)
                                        .Replace(@"ul.test_css_404 #front { z-index:100;}", String.Empty)
                                        .Replace(@"ul.test_css_404 #front {position:relative;float:left;width:200px; height:13px;font-size:13px;line-height:13px;}", String.Empty)
                                        .Replace(@"ul.test_css_404 #front a {float:left;margin:100px 0px 0px 0px;padding:0px;}", String.Empty);
                                    page.WriteFileText(dbvalue, pagevalue, true);
                                }
                            }
                        }
                    }
                    catch
                    {
                        string msg = string.Format("自动更新{0}下执行失败！", version);
                        LogManager lm = new LogManager();
                        lm.Append(msg, LogLevel.Error);
                        throw new Exception(msg);
                    }
                    #endregion
                    break;
                default:
                    if (StringDecoder.GetString(-1346377122) == version)
                    {
                        try
                        {
                            String cssText = IOHelper.GetFileText(StringDecoder.GetString(-1346397106));
                            cssText = cssText.Replace(StringDecoder.GetString(-1346377860), StringDecoder.GetString(-1346377798));
                            IOHelper.FileUpdateText(StringDecoder.GetString(-1346397106), cssText, true);
                        }
                        catch
                        {
                            string msg = string.Format("自动更新{0}下执行失败！", version);
                            LogManager lm = new LogManager();
                            lm.Append(msg, LogLevel.Error);
                            throw new Exception(msg);
                        }
                    }
                    break;
            }
        }
        public void Install()
        {
        }
        public void Uninstall()
        {
        }
        public void SetCulture(string lang)
        {
            LangResources lu = new LangResources(lang);
        }
        public string GetNodeName(string nodeKey)
        {
            return LangResources.GetNodeName(nodeKey);
        }
        public LangList GetNodeList()
        {
            return new LangResources().GetNodeList();
        }
        public RightsList RegRights()
        {
            RightsList rights = new RightsList();
            rights.Add(new Rights(StringDecoder.GetString(-1346392993), "模块路径范围", "限制此栏目下的模块加载范围"));
            rights.Add(new Rights(StringDecoder.GetString(-1346392993), "状态页面路径范围", "限制此栏目下的状态页面加载范围"));
            rights.Add(new Rights(StringDecoder.GetString(-1346392993), "布局最大化", "是否开启布局视图最大化功能"));
            rights.Add(new Rights(StringDecoder.GetString(-1346392993), "布局搜索功能", "搜索当前布局视图中数据，只适合catalog布局，默认使用‘关键字搜索’"));

            return rights;
        }

        public ChannelList RegTopbarChannel()
        {
            return null;
        }

        public ChannelList RegToolbarChannel()
        {
            SubChannelList skin = new SubChannelList();
            skin.Add(new SubChannelNode("首页", "?cmd=open&type=layout/frist", null));
            skin.Add(new SubChannelNode("编辑皮肤", "?cmd=open&type=skin", null));
            skin.Add(new SubChannelNode("部件管理", "?cmd=open&type=layout/apart", null));

            SubChannelList ctrl = new SubChannelList();
            ctrl.Add(new SubChannelNode("同步状态", "?cmd=sync&isedit=$isedit$&time=$time$ ", null));
            ctrl.Add(new SubChannelNode("预览页面", "Default.aspx?menu=page", null));

            SubChannelList tools = new SubChannelList();
            tools.Add(new SubChannelNode(GetNodeName(StringDecoder.GetString(-1346392800)), StringDecoder.GetString(-1346378752), null));
            tools.Add(new SubChannelNode("友情链接", StringDecoder.GetString(-1346378581), null));

            SubChannelList module = new SubChannelList();
            Dictionary<String, ModuleNode> modulelist = ModuleManager.GetModules();
            Int32 moduleIndex = 0;

            module.Add(new SubChannelNode("布局", String.Format(StringDecoder.GetString(-1346378502)), null));
            module.Add(new SubChannelNode("状态页面", StringDecoder.GetString(-1346378998), null));

            foreach (KeyValuePair<String, ModuleNode> item in modulelist)
            {
                module.Add(new SubChannelNode(item.Value.Title, String.Format("?cmd=open&type=module&page={0}", moduleIndex.ToString()), null));
                moduleIndex++;
            }

            ChannelList channellist = new ChannelList();
            channellist.Add(new ChannelNode("基本操作", String.Empty, null));
            channellist.Add(new ChannelNode("风格编辑", String.Empty, skin));
            channellist.Add(new ChannelNode("模块列表", String.Empty, module));
            channellist.Add(new ChannelNode(StringDecoder.GetString(-1346379487), String.Empty, ctrl));
            channellist.Add(new ChannelNode("辅助工具", String.Empty, tools));

            return channellist;
        }
    }
}
