/*
 * Builds the page editor's toolbar pop-up windows and returns each one as a WinResult serialized
 * to JSON and shortened. The copy and delete windows first check a right from pageEditorPermit and
 * whether the page file exists. They then fill lists of PannelProNode fields, which
 * WebStageManager renders into the window body. The edit window skips those checks and picks a
 * single field from the edited element's id. Each window's ModelWin carries an action name and a
 * manager name, and the result codes are 0 for a missing file, 1 for a built window and 2 for a
 * login notice.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using System.Collections.Generic;
using System.IO;
namespace Com_PageEditor
{
    public partial class PageEditorManager : Any.Engine.IPlugin, Any.Com.IWebStageToolbar, Any.Com.IWebStageTopbar, Any.Engine.ILang, Any.Engine.IRights
    {
        #region IWebStageToolbar
        /// <summary>
        /// Returns the copy window as shortened JSON: code 2 with a login notice when the create
        /// right is missing, code 0 when the page's file is not there, otherwise a form prefilled
        /// from the page's own markup.
        /// </summary>
        public string GetPageCopyWin(string pagePathRoot, string pagePath)
        {
            // The create right gates the whole window; without it only the login notice with code
            // 2 is returned, and the file system is never touched.
            bool canCreate = pageEditorPermit.Create();
            Any.WinResult win = null;
            if (canCreate)
            {
                StringBuilder builder = new StringBuilder();
                // Root and page path are joined by plain concatenation, so pagePathRoot must
                // already end with any separator the joined path needs; existence is tested on the
                // absolute form, while the text is read through the relative one.
                string path = Any.Helper.IOHelper.GetCorrectPath(String.Format("{0}{1}", pagePathRoot, pagePath), false);
                if (!File.Exists(Any.Helper.IOHelper.GetAbsolutePath(path)))
                {
                    // A missing file yields code 0 with an empty body, because the builder is
                    // still empty at this point; setting win here also keeps the code 1 result
                    // below from replacing it.
                    win = new Any.WinResult(0, String.Empty, GetNodeName("App.Directive.Error"), builder.ToString());
                }
                else
                {
                    Any.IO.TextManager textManager = new Any.IO.TextManager();
                    FileTextCache cfg = new FileTextCache();
                    string site = cfg.ReadFileText(path);
                    string title = textManager.Test(site, "title").Frist().ToString();
                    string destcription = textManager.Test(site, "description").Second("content").ToString();
                    textManager.Test(site, "author").Second("content").ToString();
                    string keyword = textManager.Test(site, "keyword").Second(StringDecoder.GetString(-1346392047)).ToString();
                    string copyright = textManager.Test(site, "copyright").Second(StringDecoder.GetString(-1346392047)).ToString();
                    // 1 创建工具条
                    Any.Com.IWebStage iStage = new Com_WebStage.WebStageManager();

                    // 2 新建pannel：栏目，内容
                    // 2.1 栏目
                    List<Any.PannelProNode> listCate = new List<Any.PannelProNode>();
                    // The first category field holds the page path with a fixed substring removed
                    // and is built with false where the other fields pass true; the third field is
                    // prefilled with the page's current title.
                    listCate.Add(new Any.PannelProNode(StringDecoder.GetString(-1346394387), GetNodeName(StringDecoder.GetString(-1346394387)), Any.ParamsType.CheckBox, string.Empty, 50, false,
                        pagePath.Replace(StringDecoder.GetString(-1346391190), string.Empty)));
                    listCate.Add(new Any.PannelProNode(StringDecoder.GetString(-1346394421), GetNodeName(StringDecoder.GetString(-1346394421)), Any.ParamsType.CheckBox, string.Empty, 50, true, string.Empty));
                    listCate.Add(new Any.PannelProNode(StringDecoder.GetString(-1346394835), GetNodeName(StringDecoder.GetString(-1346394835)), Any.ParamsType.CheckBox, string.Empty, 150, true, title));
                    List<Any.PannelProNode> listContent = new List<Any.PannelProNode>();
                    // 2.2 内容
                    listContent.Add(new Any.PannelProNode(StringDecoder.GetString(-1346394819), GetNodeName(StringDecoder.GetString(-1346394819)), Any.ParamsType.Txt, string.Empty, 200, true, keyword));
                    listContent.Add(new Any.PannelProNode(StringDecoder.GetString(-1346394862), GetNodeName(StringDecoder.GetString(-1346394862)), Any.ParamsType.Txt, string.Empty, 200, true, copyright));

                    List<Any.ModelWinPannelNode> listWinNode = new List<Any.ModelWinPannelNode>();
                    listWinNode.Add(new Any.ModelWinPannelNode(GetNodeName("WebStage.Params.PannelCate"), listCate));
                    listWinNode.Add(new Any.ModelWinPannelNode(GetNodeName("WebStage.Params.PannelContent"), listContent));
                    // The form is bound to the PageCopyTo action of PageManager; WebStageManager
                    // turns it into markup that is appended to the builder.
                    Any.ModelWin modelWin = new Any.ModelWin("form", StringDecoder.GetString(-1346390255), "PageCopyTo", "PageManager", listWinNode);
                    builder.Append(iStage.GetModelWin(modelWin));
                }
                // The null-coalescing assignment keeps an already set code 0 result and otherwise
                // wraps the rendered form as code 1.
                win = win ?? new Any.WinResult(1, string.Empty, GetNodeName("App.Directive.Error"), builder.ToString());
            }
            else
                win = new Any.WinResult(2, BuildLoginNotice());
            // The result object is converted to JSON and passed through GetShort, the same ending
            // that all three windows share.
            return Any.Helper.StringHelper.GetShort(Any.Helper.ConvertHelper.GetJsonFromObject<Any.WinResult>(win));
        }
        public string GetPageDeleteWin(string pagePath, string pageName)
        {
            // Despite its name, this variable holds the delete right, not the create right.
            bool canCreate = pageEditorPermit.Delete();
            Any.WinResult win = null;
            if (canCreate)
            {
                StringBuilder builder = new StringBuilder();
                // Directory and file name are concatenated exactly as in the copy window, so
                // pagePath must end with any separator the path needs.
                string path = Any.Helper.IOHelper.GetCorrectPath(String.Format("{0}{1}", pagePath, pageName), false);
                if (!File.Exists(Any.Helper.IOHelper.GetAbsolutePath(path)))
                {
                    win = new Any.WinResult(0, string.Empty, GetNodeName("App.Directive.Error"), builder.ToString());
                }
                else
                {
                    // 1 创建工具条
                    Any.Com.IWebStage iStage = new Com_WebStage.WebStageManager();
                    // 2 新建pannel：confirm
                    List<Any.PannelProNode> listCfm = new List<Any.PannelProNode>();
                    // The confirm panel has one checkbox field holding the page name with the same
                    // fixed substring removed as in the copy window.
                    listCfm.Add(new Any.PannelProNode(StringDecoder.GetString(-1346394387), GetNodeName(StringDecoder.GetString(-1346394387)), Any.ParamsType.CheckBox, string.Empty, 50, false,
                        pageName.Replace(StringDecoder.GetString(-1346391190), string.Empty)));
                    List<Any.ModelWinPannelNode> listWinNode = new List<Any.ModelWinPannelNode>();
                    listWinNode.Add(new Any.ModelWinPannelNode(GetNodeName("WebStage.Params.PannelCate"), listCfm));
                    Any.ModelWin modelWin = new Any.ModelWin("form", StringDecoder.GetString(-1346390255), "PageDeleteCfm", "PageManager", listWinNode);
                    builder.Append(iStage.GetModelWin(modelWin));
                }
                // The title of the window of a file that is there is the confirmation tip rather
                // than the error text the copy window uses.
                win = win ?? new Any.WinResult(1, string.Empty, GetNodeName("WebStage.Tip.Cfm"), builder.ToString());
            }
            else
                win = new Any.WinResult(2, BuildLoginNotice());
            return Any.Helper.StringHelper.GetShort(Any.Helper.ConvertHelper.GetJsonFromObject<Any.WinResult>(win));
        }
        /// <summary>
        /// Builds its window from the two arguments alone, with no rights check and no file lookup,
        /// and is bound to PageEditor rather than PageManager.
        /// </summary>
        public string GetWinEdit(string id, string proVal)
        {
            Any.WinResult win = null;
            Any.Com.IWebStage iStage = new Com_WebStage.WebStageManager();
            List<Any.PannelProNode> listCfm = new List<Any.PannelProNode>();
            // Each known id adds one field of a matching input type prefilled with proVal:
            // one-line text, text area, rich editor, link or image. An unknown id leaves the list
            // empty and still produces a window with an empty panel.
            switch (id)
            { 
                case "PageTitle":
                    listCfm.Add(new Any.PannelProNode(StringDecoder.GetString(-1346400427), StringDecoder.GetString(-1346400352), Any.ParamsType.TxtLine, string.Empty, 99, true, proVal));
                    break;
                case "PageContent":
                    listCfm.Add(new Any.PannelProNode(StringDecoder.GetString(-1346389739), StringDecoder.GetString(-1346400325), Any.ParamsType.TxtArea, string.Empty, 99, true, proVal));
                    break;
                case "PageLang":
                    listCfm.Add(new Any.PannelProNode(StringDecoder.GetString(-1346389752), StringDecoder.GetString(-1346400376), Any.ParamsType.CkEditor, string.Empty, 99, true, proVal));
                    break;
                case "PageLink":
                    listCfm.Add(new Any.PannelProNode(StringDecoder.GetString(-1346400379), StringDecoder.GetString(-1346400362), Any.ParamsType.Link, string.Empty, 99, true, proVal));
                    break;
                // PageImg reuses the name and label of PageLink and differs only in the Img input
                // type.
                case "PageImg":
                    listCfm.Add(new Any.PannelProNode(StringDecoder.GetString(-1346400379), StringDecoder.GetString(-1346400362), Any.ParamsType.Img, string.Empty, 99, true, proVal));
                    break;
            }
            List<Any.ModelWinPannelNode> listWinNode = new List<Any.ModelWinPannelNode>();
            listWinNode.Add(new Any.ModelWinPannelNode(StringDecoder.GetString(-1346392241), listCfm));
            // The action name is the id with Cfm appended, so PageTitle gives PageTitleCfm, and
            // PageImg gives PageImgCfm.
            Any.ModelWin modelWin = new Any.ModelWin(StringDecoder.GetString(-1346390270), StringDecoder.GetString(-1346390255), string.Format("{0}Cfm", id), "PageEditor", listWinNode);
            // This window always carries code 1, since none of the steps here can lead to the
            // missing-file or login results.
            win = new Any.WinResult(1, string.Empty, StringDecoder.GetString(-1346400742), iStage.GetModelWin(modelWin));
            return Any.Helper.StringHelper.GetShort(Any.Helper.ConvertHelper.GetJsonFromObject<Any.WinResult>(win));
        }
        #endregion
    }
}
