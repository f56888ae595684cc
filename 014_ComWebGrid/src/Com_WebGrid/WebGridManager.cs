/*
 * Builds a complete HTML page for a file grid and the paged row data that the grid shows.
 * GetWebGridHtml writes a jQuery document.ready script. That script prepends a navigation bar with
 * toolbar buttons, injects caller-supplied JavaScript, and passes web-service URLs to the webGrid
 * plugin. GetHtmlWithBar then wraps the script and caller head markup into a full document.
 * GetWebGridPageHtml walks parallel lists of IDs, paths, extensions and values, picks either a
 * compressed thumbnail or a type icon for each entry, and returns a FileResult with a running row
 * cursor. Visible text such as titles and row captions comes from GetNodeName, which searches a
 * fresh LanguageSelector's node list by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Any.Helper;

using Any;
using Any.Drawing;
using Any.Model;

using Any.Engine;
//请不要用双引号，而用单引号

namespace Com_WebGrid
{
    /// <summary>
    /// WebGrid 相关
    /// </summary>
    public class WebGridBase
    {
        #region Constructors

        /// <summary>
        /// WebGrid 相关
        /// </summary>
        public WebGridBase() { }
        #endregion
    }
    /// <summary>
    /// WebGrid 管理类
    /// </summary>
    public class WebGridManager : ILang, IPlugin, Any.Com.IWebGrid
    {
        #region Constructors

        /// <summary>
        /// WebGrid 管理类
        /// </summary>
        public WebGridManager() { }
        #endregion Constructors

        #region GetWebGridHtml GetHtmlWithBar

        #region GetWebGridHtml 获取WebGrid HTML
        /// <summary>
        /// 获取WebGrid HTML
        /// </summary>
        /// <param name="title"></param>
        /// <param name="isControlHide">是否隐藏为"控制"</param>
        /// <param name="sourceTotalCount">数据源总数量</param>
        /// <param name="addHeadHtml">Head用HTML代码</param>
        /// <param name="addJs">追加JS代码</param>
        /// <param name="addJsSync">同步加载的JS代码</param>
        /// <param name="addJsDelay">延迟加载的JS代码</param>
        /// <returns></returns>
        public string GetWebGridHtml(string title, bool isControlHide, int sourceTotalCount, string addHeadHtml, string addJs, string addJsSync, string addJsDelay)
        {

            // GlobalContext supplies the system-relative URL that prefixes both .asmx endpoints
            // handed to the client script, plus the icon and temp paths used further down.
            var gContext = new GlobalContext();
            string sWsRelUrl = gContext.SysRelativeUrl + "WS_FileManage.asmx";
            string sWsFileMultipleRelUrl = gContext.SysRelativeUrl + "WS_File.asmx";
            string jqWebGridRelPath = IOHelper.GetRelativeRootPath("~/Lib/jquery_webgrid/");
            string jQueryRelPath = IOHelper.GetRelativeRootPath("~/Lib/jquery/");
            // Despite its name, htmlHead ends up inside the body: GetHtmlWithBar receives
            // addHeadHtml as the head and this builder's text as the body.
            var htmlHead = new StringBuilder();
            var htmlBarHead = new StringBuilder();


            // All bar markup is concatenated into the JavaScript variable barHtmlSource as
            // single-quoted literals, so HTML attributes inside them use double quotes, which do
            // not close the JS string.
            htmlBarHead.Append("$(document).ready(function () { ");

            htmlBarHead.Append(" var barHtml=''; ");

            htmlBarHead.Append(" var controlHtml=''; ");
            htmlBarHead.Append(" var barHtmlSource = '';");

            htmlBarHead.Append(" barHtmlSource += '<div class=\"navbar navbar-default navbar-fixed-top webGrid\">';");
            htmlBarHead.Append(" barHtmlSource += '    <div class=\"container-fluid\">';");
            htmlBarHead.Append(" barHtmlSource += '        <div class=\"\">';");

            // The title goes inside a single-quoted JavaScript string, so backslashes and single
            // quotes in the title are escaped first.
            htmlBarHead.Append(" barHtmlSource += ' <a class=\"navbar-brand\" href=\"#\">{0}</a> '; ".FormatStr((title ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'")));
            // bool.ToString() gives "True" or "False", and lowering it yields a valid JavaScript
            // literal, e.g. true emits "var isControlHide = true;".
            htmlBarHead.Append(" var isControlHide = {0}; ".FormatStr(isControlHide.ToString().ToLower()));
            //刷新
            htmlBarHead.Append(" barHtmlSource += ' <button class=\"navbar-btn btn btn-default\" id=\"btnShowReset\"title=\"{0}\">  <i class=\"fa fa-refresh\"></i></button>';".FormatStr(this.GetNodeName("Reset"))); 
            htmlBarHead.Append(" barHtmlSource += ' <button class=\"navbar-btn btn btn-default\" id=\"btnShowList\"title=\"{0}\">  <i class=\"fa fa-th-list\"></i></button>'; ".FormatStr(this.GetNodeName("List")));
            htmlBarHead.Append(" barHtmlSource += ' <button class=\"navbar-btn btn btn-default\" id=\"btnShowThumbs\"title=\"{0}\">	<i class=\"fa fa-th-large\"></i></button>'; ".FormatStr(this.GetNodeName("Thumbs")));
            // Only the image-list button starts with the active class, so it is the view marked as
            // selected when the page loads.
            htmlBarHead.Append(" barHtmlSource += ' <button class=\"navbar-btn btn btn-default active\" id=\"btnShowImgList\"title=\"{0}\">	<i class=\"fa fa-picture-o\"></i></button>'; ".FormatStr(this.GetNodeName("ImgList")));
            htmlBarHead.Append(" barHtmlSource += ' <button class=\"navbar-btn btn btn-default\" id=\"btnShowArea\"title=\"{0}\"> <i class=\"fa fa-sliders\"></i></button>'; ".FormatStr(this.GetNodeName("Infomation")));
            htmlBarHead.Append(" barHtmlSource += ' <button class=\"navbar-btn btn btn-default\" id=\"btnShowUpload\"title=\"{0}\"> <i class=\"fa fa-upload\"></i></button>'; ".FormatStr(this.GetNodeName("Upload")));
            // The jQuery script tag goes straight into htmlHead before the generated script
            // appended at the end, so $ already exists when document.ready is called.
            htmlHead.Append("<script src='{0}jquery.js'></script> ".FormatStr(jQueryRelPath));
            // The grid stylesheet link is part of the bar markup string, so it reaches the page
            // through the body prepend rather than through the head.
            htmlBarHead.Append(" barHtmlSource += ' <link href=\"{0}jq_webgrid.css\"rel=\"stylesheet\" type=\"text/css\" />';".FormatStr(jqWebGridRelPath)); 
            htmlBarHead.Append(" barHtmlSource += '        </div>';");
            htmlBarHead.Append(" barHtmlSource += '    </div>';");
            htmlBarHead.Append(" barHtmlSource += '</div>';");
            // prepend makes the bar the first child of body, ahead of anything the page body
            // already contains when the ready handler runs.
            htmlBarHead.Append(" $('body').prepend(barHtmlSource); ");
            // The count is emitted as a bare integer literal, e.g. 42 gives "var sourceTotalCount
            // = 42;".
            htmlBarHead.Append(" var sourceTotalCount = {0}; ".FormatStr(sourceTotalCount));

            // addJs is inserted raw between brackets, so it must form valid JavaScript array
            // elements. The outer array has one element, so join converts the inner array with the
            // default comma separator: ['<x>','<y>'] becomes '<x>,<y>' before jQuery parses it and
            // appends it to head.
            htmlBarHead.Append(" var addHtml=[");
            htmlBarHead.Append(addJs);
            htmlBarHead.Append("]; $([addHtml].join(\"\")).appendTo($(\"head\")); ");

            // These variables are locals of the ready callback, so only code inside this generated
            // function can see them.
            htmlBarHead.Append(" var wsRelUrl = '{0}'; ".FormatStr(sWsRelUrl));
            htmlBarHead.Append(" var wsMultipleFileRelUrl = '{0}'; ".FormatStr(sWsFileMultipleRelUrl));
            // The plugin is called only when jQuery has a webGrid method, so a page without the
            // plugin script skips initialisation instead of throwing. The file-manage URL is
            // passed through the variable and the multi-file URL as a literal.
            htmlBarHead.Append(string.Format(" if($('.webGrid').webGrid) {{$('.webGrid').webGrid(wsRelUrl,'{0}');}} ", sWsFileMultipleRelUrl));

            //JS同步
            htmlBarHead.Append(string.IsNullOrEmpty(addJsSync) ? string.Empty : "   $(\"head\").append('<script>{0}<\\/script>');  ".FormatStr(addJsSync));

            //JS异步
            htmlBarHead.Append(string.Format("  $(\"head\").append('{0}{2}{1}');  ", "<script>", "<\\/script>", addJsDelay));
            htmlBarHead.Append(" }); ");
            // Everything built in htmlBarHead, from the document.ready opener to its close, goes
            // through GetJavaScriptCode and is appended to htmlHead.
            htmlHead.Append(Any.Helper.StringHelper.GetJavaScriptCode(htmlBarHead.ToString()));
            // The returned page therefore has addHeadHtml in its head and the jQuery tag plus
            // generated script in its body.
            return GetHtmlWithBar(addHeadHtml, htmlHead.ToString());
        }
        #endregion
        #region GetHtmlWithBar
        /// <summary>
        /// 把html和Bar整合在一起
        /// </summary>
        /// <returns></returns>
        /// <param name="htmlHead">htmlHead用HTML CSS JS代码</param>
        /// <param name="htmlBody">放到BODY中的HTML代码</param>
        /// 
        public string GetHtmlWithBar(string htmlHead, string htmlBody)
        {
            // Both arguments are appended verbatim with no escaping; a null argument appends
            // nothing.
            var htmlHeadAll = new StringBuilder(@"<!DOCTYPE html>");
            htmlHeadAll.Append("<html> <head> ");
            // FormatStr with the constant yields <meta charset = "UTF-8">.
            htmlHeadAll.Append(" <meta charset = \"{0}\">".FormatStr("UTF-8"));//meta
            htmlHeadAll.Append(" <meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\"> ");
            htmlHeadAll.Append(" <meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"> ");
            htmlHeadAll.Append(" <title></title> ");
            htmlHeadAll.Append(htmlHead);
            htmlHeadAll.Append("</head> <body> ");
            htmlHeadAll.Append(htmlBody);
            htmlHeadAll.Append("</body> </html> ");

            return htmlHeadAll.ToString();

        }        
        #endregion

        #endregion
        #region GetWebGridFileHtml
        /// <summary>
        /// 获取WebGrid FileHtml
        /// </summary>
        /// <param name="isImageModeOn">固定true 以图片模式加载文件</param>
        /// <param name="sourcePageIDs">数据源，文件列表ID列表</param>
        /// <param name="sourcePageNames">数据源，文件列表路径(绝对路径，绝对网址)</param>
        /// <param name="sourcePageExts">数据源，文件扩展名(带".")</param>
        /// <param name="sourcePageValues">数据源，文件列表值</param>
        /// <param name="sourceTotalCount">数据源总数量</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">分页显示数量</param>
        /// <param name="addParam">追加参数原样输出。</param>
        /// <returns></returns>
        public TReturn GetWebGridPageHtml<T, TReturn>(bool isImageModeOn, List<string> sourcePageIDs, List<string> sourcePageNames, List<string> sourcePageExts, List<List<string>> sourcePageValues, int sourceTotalCount, int pageIndex, int pageSize, T addParam)
            where TReturn : class
            where T : class
        {
            // FileResult carries addParam back unchanged, so the caller can match a reply to its
            // request.
            FileResult<T> result = new FileResult<T>();
            // The result is the zero-based number of the first row on this page: pageSize 20 and
            // pageIndex 2 give 40, and rows are numbered 40, 41 and so on.
            int currentPageStartCount = pageSize * pageIndex;
           
            //参数原样返回
            result.addParam = addParam;
            // IsSuccess is set to 1 before any processing, and nothing later in this method
            // changes it.
            result.IsSuccess = 1;

            // When sourcePageIDs is null, Rows, FileCount and Cursor are left at their defaults.
            // Only addParam, IsSuccess and, for pageSize 0, a cursor of -1 are set.
            if (sourcePageIDs != null) //  数据源不为NULL
            {
                List<FileRow> rows = new List<FileRow>();
                IImage img = new ImageManager();
                GlobalContext gContext = new GlobalContext();
                string imgThumbPath = string.Empty;
                string imgAddClass = string.Empty;
                // These sizes are reset to 80x100 for each item because CompressAuto takes them by
                // ref and may rewrite them.
                int imgWidthThumb = 80;
                int imgHeightThumb = 100;
                string pageExt = string.Empty;
                int i = 0;
                // The loop runs over sourcePageNames and uses i to index the ID, extension and
                // value lists in parallel. Each of those lists therefore needs at least as many
                // entries as sourcePageNames, or indexing throws ArgumentOutOfRangeException.
                foreach (var pageName in sourcePageNames)
                {
                    imgWidthThumb = 80;
                    imgHeightThumb = 100;
                    pageExt = sourcePageExts[i];
                    // Branch order matters. Codes and Texts are tested before Text, and the folder
                    // test runs only after every known type fails, so a path with a recognised
                    // extension is never treated as a folder.
                    if (IOHelper.IsTheType(pageExt, FileExt.Images))
                    {
                        // The thumbnail is written under SysImgTempRelPath. An empty returned path
                        // counts as failure, and the row then shows SysImgErrorAbsPath with the
                        // not-found captions.
                        imgThumbPath = img.CompressAuto(pageName, gContext.SysImgTempRelPath, ref imgWidthThumb, ref imgHeightThumb, 70, false, ImageCompressMode.AutoCompareOriFillBlank);
                        if (string.IsNullOrEmpty(imgThumbPath))
                        {
                            //返回文件列表时如果没有图片缩略图 
                            rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysImgErrorAbsPath, this.GetNodeName("WebGridFileNotFind"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                        }
                        else
                        {
                            imgThumbPath = IOHelper.GetFileFullName(imgThumbPath);
                            rows.Add(new FileRow(currentPageStartCount.ToString(), imgThumbPath, this.GetNodeName("WebGridCompressed"), this.GetNodeName("WebGridImage"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                        }
                    }
                    else if (IOHelper.IsTheType(pageExt, FileExt.Audios))//音频
                    {
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysAudioAbsPath, this.GetNodeName("WebGridElectronicMusicalInstruments"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                    }
                    else if(IOHelper.IsTheType(pageExt, FileExt.Videos)) //视频
                    {
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysVideoAbsPath, this.GetNodeName("WebGridElectronicMemo"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                    }
                    else if(IOHelper.IsTheType(pageExt,FileExt.Codes) || IOHelper.IsTheType(pageExt,FileExt.Texts))//代码文件
                    {
                        // Only this branch passes pageName unchanged as the file field; every
                        // other branch passes IOHelper.GetFileFullName(pageName).
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysCodeAbsPath, this.GetNodeName("WebGridRubbish"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], pageName, sourcePageValues[i]));
                    }
                    else if(IOHelper.IsTheType(pageExt, FileExt.Text))//txt文件
                    {
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysTxtAbsPath, this.GetNodeName("WebGridBrokenLink"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                    }
                    else if(IOHelper.IsTheType(pageExt, FileExt.Zip))//压缩文件
                    {
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysZipAbsPath, this.GetNodeName("WebGridBrokenLink"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                    }
                    else if(IOHelper.IsTheType(pageExt, FileExt.AdobeAcrobat))//pdf文件
                    {
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysPdfAbsPath, this.GetNodeName("WebGridGooccinia"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                    }
                    else if( IOHelper.IsTheType(pageExt, FileExt.MicrosoftWord) )//word文件
                    {
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysWordAbsPath, this.GetNodeName("WebGridGodzilla"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                    }
                    else if(IOHelper.IsTheType(pageExt, FileExt.MicrosoftExcel))//excel文件
                    {
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysExclAbsPath, this.GetNodeName("WebGridHowToMakeComputerMouse"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                    }
                    else if(IOHelper.IsTheType(pageExt, FileExt.MicrosoftPowerPoint))//powerpoint文件
                    {
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysPotAbsPath, this.GetNodeName("WebGridHowToBeASuccessfulPoliceman"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                    }
                    else if(IOHelper.IsTheType(pageExt,FileExt.MicrosoftVisioDrawing))//visio文件
                    {
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysVsdAbsPath, this.GetNodeName("WebGridHowToAdjustCarAttentiveness"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                    }
                    else if(IOHelper.IsTheType(pageExt, FileExt.UnknownBinary))//exe文件
                    {
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysExeAbsPath, this.GetNodeName("WebGridHowToWriteEffectivePaper"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                    }
                    else if (this.IsFoldPath(pageName))//文件夹
                    {
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysFoldAbsPath, this.GetNodeName("WebGridHowBlackWork"), this.GetNodeName("WebGridFold"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                    }
                    else //未知格式
                    {
                        //返回文件列表时如果没有图片缩略图 
                        rows.Add(new FileRow(currentPageStartCount.ToString(), gContext.SysErrorAbsPath, this.GetNodeName("WebGridBrokenLink"), this.GetNodeName("WebGridBrokenLink"), sourcePageIDs[i], IOHelper.GetFileFullName(pageName), sourcePageValues[i]));
                    }

                    //序号加一
                    currentPageStartCount++;
                    // currentPageStartCount advances once per row, so after the loop it equals the
                    // start number plus the number of rows built.
                    i = i + 1;
                }
                // Rows follow the order of sourcePageNames, with one row for each name.
                result.Rows = rows;
                // FileCount is the caller's total across all pages, not rows.Count.
                result.FileCount = sourceTotalCount;
                // Cursor is where the next page would begin: a start of 40 with 15 rows gives 55.
                result.Cursor = currentPageStartCount;
            }

            // This check runs after the loop, so pageSize 0 overrides any cursor just computed,
            // even when rows were built.
            if (pageSize == 0)
            {
                //页大小为0时游标置为-1
                result.Cursor = -1;
            }
            // The as cast returns null unless TReturn is FileResult<T>, one of its base types or
            // an interface it implements.
            return result as TReturn;
        }
        #endregion

        #region IsFoldPath
        /// <summary>
        /// 判断路径是否没有扩展名（视为文件夹）
        /// </summary>
        /// <returns>没有扩展名返回true,否则返回false</returns>
        /// <param name="path">路径</param>
        private bool IsFoldPath(string path)
        {
            // A path counts as a folder only when it has no extension. A file without an extension
            // is therefore classed as a folder, and a folder whose name contains a dot is not.
            var ext = IOHelper.GetFileExtName(path).ToLower();
            if (string.IsNullOrEmpty(ext))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region ILang 成员
        /// <summary>
        /// 当前语言名称标识
        /// </summary>
        public string Name
        {
            get
            {
                // The component name is itself a localised node, so it is empty when
                // ComName_WebGrid is missing from the language list.
                return this.GetNodeName("ComName_WebGrid");
            }
        }
        /// <summary>
        /// 更新语言版
        /// </summary>
        /// <param name="version">版本号</param>
        public void Update(string version)
        {
        }
        /// <summary>
        /// 安装语言版
        /// </summary>
        public void Install()
        {
        }
        /// <summary>
        /// 删除语言版
        /// </summary>
        public void Uninstall()
        {

        }
        /// <summary>
        /// 切换语言版
        /// </summary>
        /// <param name="lang">CN或EN</param>
        public void SetCulture(string lang)
        {
            LanguageSelector langInfo = new LanguageSelector(lang);
        }
        /// <summary>
        /// 获取节点值
        /// </summary>
        /// <param name="nodeKey">当前命名空间下的索引值</param>
        /// <returns>节点值，未找到时返回空字符串</returns>
        public string GetNodeName(string nodeKey)
        {
            // A new LanguageSelector is created on every call, and GetLangNodes is called twice:
            // once for the count and once for the search.
            LanguageSelector langInfo;
            try
            {
                langInfo = new LanguageSelector();
                // Find returns the first node whose Index equals nodeKey exactly. An empty list or
                // no match yields null, which the next line turns into an empty string.
                var node = langInfo.GetLangNodes().Count != 0 ? langInfo.GetLangNodes().Find(c => c.Index == nodeKey) : null;
                return node == null ? string.Empty : node.Name;
            }
            catch 
            {
               // Any exception during the lookup is replaced by a new Exception naming the key,
               // and the original exception is not attached. A key that is simply absent never
               // reaches this point; it returns an empty string.
               throw new Exception("语言版节点[{0}]未找到".FormatStr(nodeKey));
            }
        }
        /// <summary>
        /// 获取当前语言类的属性节点 语言节点列表
        /// </summary>
        /// <returns></returns>
        public LangList GetNodeList()
        {
            return null;
        }
        #endregion
    }
}
