/*
 * Builds the HTML for a file-viewer toolbar, returns it as a JSON AjaxResult, and also provides
 * the plugin and language hooks. GetFileViewerHtml first normalizes the key through DealWord. For
 * the "image" type it either embeds a compressed copy of the image or falls back to a
 * server-generated picture; every other type gets only a hidden current-folder field. A static
 * dictionary shared by all instances holds toolbar button sets per lower-cased plugin key. Name
 * and GetNodeName look up localized text in the LangSelector node list.
 */
using Any;
using Any.Engine;
using Any.Helper;
using Any.IO;
using Any.Drawing;
using Any.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Com_FileViewer
{
    /// <summary>
    /// 文件查看器语言管理器
    /// </summary>
    public class FileViewerManager :ILang,IPlugin
    {
        #region 字段与构造函数
        /// <summary>
        /// Static, so a button set registered through any instance is visible to every instance.
        /// Keys are stored lower-cased, so lookups through RegistToolbar and GetButtons ignore
        /// case.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> dictButtons = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public FileViewerManager()
        { 
        }

        /// <summary>
        /// 获取文件查看器文档
        /// </summary>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetFileViewerHtml(string type, string key,string addJs )
        {
            LogManager log = new LogManager();
            try
            {
                //处理参数问题
                key = DealWord(key);

                key = string.IsNullOrEmpty(key) ? string.Empty : key.Replace("\\", "/");

                GlobalContext globalContext = new GlobalContext();

                //获取图片临时路径
                string relativeTempRoot = globalContext.SysRelativeUrl + "image/";

                //获取插件相关
                string pluginRoot = globalContext.SysRelativeUrl + PluginConfigManager.PluginRootPath;
                StringBuilder strHtmlBuilder = new StringBuilder();
                StringBuilder strToolBuilder = new StringBuilder();
                string showImageUrl = string.Empty;
                // Added before the type switch, so every response carries the HTML-encoded
                // corrected path, whatever the type.
                strToolBuilder.Append(string.Format(@"<input id='currentFolder' type='hidden' value='{0}' />", WebUtility.HtmlEncode(IOHelper.GetCorrectPath(key, true))));

                // Only "image" adds content. Any other value, null included, falls to default and
                // leaves the toolbar with just the hidden input.
                switch (type)
                {
                    case "image":
                        //如果是图片
                        if (DealImage(key))
                        {
                            ImageManager image=new ImageManager();
                            // These limits go to CompressAuto by reference, together with quality
                            // 70 and LockWidth mode.
                            int w = 760;//图片最大宽度
                            int h = 380;//图片最大高度
                            showImageUrl = image.CompressAuto(key, globalContext.SysImgTempRelPath, ref w, ref h, 70, true, ImageCompressMode.LockWidth);

                            // The caller's script is appended unchanged, and only in the image
                            // branch that has a real image.
                            if (!string.IsNullOrEmpty(addJs))
                            {
                                strToolBuilder.Append(addJs);
                            }

                            strToolBuilder.Append("<div class='img_show'>");
                            strToolBuilder.Append(string.Format("<div class='img_show_bg'>{0}</div>", relativeTempRoot));
                            // The v query value is a random string, so a thumbnail that keeps the
                            // same file path still reloads. The whole URL is HTML-encoded before
                            // it goes into the src attribute.
                            strToolBuilder.Append(string.Format("<img class='img_show_content' src='{0}'></img>", WebUtility.HtmlEncode(string.Format("{0}?v={1}", IOHelper.GetRelativeRootPath(showImageUrl), StringHelper.GetRandomDoubleString()))));//必须加上时间戳，否则设置类型为“入满此宽度，略缩图相同的情况下不会刷新图片，始终缓存旧的超过宽度的图片了”
                            strToolBuilder.Append("</div>");
                        }
                        else
                        {
                            strToolBuilder.Append("<div class='img_show'>");
                            // Non-image files show a picture from getimage.ashx with an empty
                            // filepath and a height of 380.
                            strToolBuilder.Append(string.Format("<img class='img_show_content' src='{0}'></img>", "getimage.ashx?filepath=&h=380&ismax=true"));//自动获取文件类型显示图片
                            strToolBuilder.Append("</div>");
                        }
                        break;

                    default:
                        break;
                }

                strHtmlBuilder.Append("<div class=\"containerholder\">");
                strHtmlBuilder.Append("<div class=\"container\">");
                // The wrapper id embeds the plugin root path, so the markup is tied to where the
                // plugin is served from.
                strHtmlBuilder.Append(string.Format("<div id='any_pluginFileView_{0}'>", pluginRoot));
                strHtmlBuilder.Append("<div class='toollbar'>");
                strHtmlBuilder.Append(string.Format("<div class=\"toollbartitlediv\"><img src=\"{0}/image/icon_ops.png\" alt=\"\"><label>文件操作</label></div>", pluginRoot));
                strHtmlBuilder.Append("<div class=\"toollbarcontrol\">" + strToolBuilder.ToString() + "</div>");
                strHtmlBuilder.Append("</div>");
                strHtmlBuilder.Append("</div>");
                strHtmlBuilder.Append("</div>");
                strHtmlBuilder.Append("</div>");

                // Status 1 marks success. The HTML is serialized to JSON and then passed through
                // StringHelper.GetShort before it is returned.
                string returnString=StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(new AjaxResult(1,strHtmlBuilder.ToString())));

                return returnString;
            }
            catch (Exception ex)
            {
               throw ex;
            }
        }

        /// <summary>
        /// 判断文件是否为图片类型
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        private bool DealImage(string FileName)
        {
            // The extension is lower-cased and given a leading dot before the lookup. "a.PNG"
            // therefore matches, while ".tif" or a name with no extension returns false.
            System.Collections.ArrayList imageExtensions = new System.Collections.ArrayList();
            imageExtensions.Add(".bmp");
            imageExtensions.Add(".jpg");
            imageExtensions.Add(".jpeg");
            imageExtensions.Add(".png");
            imageExtensions.Add(".gif");

            string ext = "." + IOHelper.GetFileExtName(FileName).ToLower();
            if (imageExtensions.Contains(ext))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 处理出错请求返回响应
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private AjaxResult DealInvalidRequest(string msg)
        {
            // The localized "invalid_request" title comes from the host plugin through
            // ExcuteMethod. A null title becomes an empty string, and the result carries status 0.
            PluginManager manager = new PluginManager(AnyConstString.PLUGIN_KEY_HOST);
            object title = manager.ExcuteMethod("GetNodeName", new object[] { "invalid_request" });
            string str = string.Format(FileViewerResString.ERROR_INVALID_REQUEST, title == null ? string.Empty : title.ToString(), msg);
            return new AjaxResult(0, str);
        }

        /// <summary>
        /// 处理传入key字符串，将根目录转换为相对路径
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string DealWord(string key)
        {
            // The fixed counts 4 and 6 below are the characters removed once the lower-cased key
            // starts with the parent or current marker followed by the separator. The key must be
            // strictly longer than that count for the prefix to be removed.
            key = key.Replace(AnyConstString.PROTOCOL_BASICAL, "").Replace(AnyConstString.WEBSITE_ROOT, "");
            if (!string.IsNullOrEmpty(key) && 4 < key.Length && key.ToLower().IndexOf(AnyConstString.REL_DIRECTORY_PARENT.ToLower() + AnyConstString.REL_DIRECTORY_SPLITER) == 0)
            {
                key = key.Substring(4, key.Length - 4);
            }
            // A key that is only the parent marker, after the prefix step, stands for the root and
            // becomes empty.
            if (AnyConstString.REL_DIRECTORY_PARENT == key.ToLower())
            {
                key = string.Empty;
            }

            if (!string.IsNullOrEmpty(key) && 6 < key.Length && key.ToLower().IndexOf(AnyConstString.REL_DIRECTORY_CURRENT.ToLower() + AnyConstString.REL_DIRECTORY_SPLITER) == 0)
            {
                key = key.Substring(6, key.Length - 6);
            }
            if (AnyConstString.REL_DIRECTORY_CURRENT == key.ToLower())
            {
                key = string.Empty;
            }

            // The separator is passed only when the key is non-empty, so an empty key fills both
            // format slots with empty strings.
            key = string.Format(AnyConstString.FORMAT_AUTO_ROOT, string.IsNullOrEmpty(key) ? string.Empty : AnyConstString.REL_DIRECTORY_SPLITER, key);

            return key;
        }
        #endregion

        #region IPLUGIN
        /// <summary>
        /// 注册工具条
        /// </summary>
        /// <param name="pluginKey"></param>
        /// <param name="buttons"></param>
        public static void RegistToolbar(string pluginKey, Dictionary<string, string> buttons)
        {
            // A second registration with the same key, in any letter case, is ignored, so the
            // first button set stays in place.
            if (!dictButtons.ContainsKey(pluginKey.ToLower()))
            {
                dictButtons.Add(pluginKey.ToLower(), buttons);
            }
        }

        /// <summary>
        /// 获取按钮
        /// </summary>
        /// <param name="pluginKey"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetButtons(string pluginKey)
        {
            // Returns the stored dictionary itself, so a caller that changes it changes the shared
            // registration. Returns null when the key was never registered.
            if (dictButtons.ContainsKey(pluginKey.ToLower()))
            {
                return dictButtons[pluginKey.ToLower()];
            }
            return null;
        }
        #endregion
        #region LANGUAGE
        /// <summary>
        /// 获取名称
        /// </summary>
        public string Name
        {
            get
            {
                // Name is the localized text for the file-viewer plugin key, or an empty string
                // when no node matches.
                return GetNodeName(AnyConstString.PLUGIN_KEY_FILEVIEWER);
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="version"></param>
        public void Update(string version)
        {
        }
        /// <summary>
        /// 安装
        /// </summary>
        public void Install()
        {
        }

        /// <summary>
        /// 卸载
        /// </summary>
        public void Uninstall()
        {
        }

        /// <summary>
        /// 设置文化信息
        /// </summary>
        /// <param name="lang"></param>
        public void SetCulture(string lang)
        {
            //一般的插件OK 这个FileViewer插件 由于我们不知道会对哪些插件进行文件浏览器的嵌入，所有要额外添加语言包；
            new LangSelector(lang);
        }

        /// <summary>
        /// 获取节点名称
        /// </summary>
        /// <param name="nodeKey"></param>
        /// <returns></returns>
        public string GetNodeName(string nodeKey)
        {
            try
            {
                LangSelector language = new LangSelector();
                // The list is fetched twice. An empty list skips the search, and Find gives null
                // when no node has the key.
                LangNode ln = language.GetNodeList().Count > 0 ? language.GetNodeList().Find(n => n.Key == nodeKey) : null;
                return ln == null ? string.Empty : ln.Name;
            }
            catch
            {
                // Any failure in the lookup surfaces as a new Exception whose message names the
                // requested nodeKey.
                throw new Exception(string.Format(FileViewerResString.ERROR_LANGUAGE_NODE_KEY_NULL, nodeKey));
            }
        }

        /// <summary>
        /// 获取节点集合
        /// </summary>
        /// <returns></returns>
        public LangList GetNodeList()
        {
            // Always returns null; nodes are read through LangSelector in GetNodeName.
            return null;
        }
        #endregion
    }
}
