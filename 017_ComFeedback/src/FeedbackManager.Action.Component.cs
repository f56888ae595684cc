/*
 * Builds the feedback management screens. GetFeedback checks browse permission, refreshes the
 * shared total_count and passes an initial JSON configuration to the web stage grid builder.
 * GetDataPaging serves each page: it queries Feedback records through the ORM, turns them into
 * parallel id, title, subtitle and parameter lists, and renders them with the web grid. It then
 * overwrites each row's subtitle with a read-state label. GetViewWin returns one record's detail
 * window and advances its IsView state as it does so. GetDeleteWin only builds the delete prompt,
 * and both window methods return a WinResult serialized to JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Any;
using Any.Core;
using Any.Core.ORM;
using Any.Arithmetic.Tree;
using Any.Helper;
using Any.IO;
using Any.Com;
using Any.Model;
using System.Web;
using Any.Engine;

namespace Com_Feedback
{
    /// <summary>
    /// 插件组件的类,负责页面请求处理
    /// </summary>
    public partial class FeedbackManager
    {
        /// <summary>
        /// 获取内容界面
        /// </summary>
        /// <param name="catalogPath">当前分类路径</param>
        public string GetFeedback(string catalogPath)
        {
            // Without browse permission the method returns only the no-permission markup and skips
            // all grid setup.
            bool permit = _IFeedbackPermit.Browse();
            if (!permit)
            {
                return "" + GetNoPermitHtml();
            }

            string short_css_url = IOHelper.GetRelativeRootPath(com_feedback_css);
            // pluginKey is inserted into the com_feedback_javascript format string before the
            // result is made root-relative.
            string short_javascript_url = IOHelper.GetRelativeRootPath(String.Format(com_feedback_javascript, pluginKey));

            StringBuilder init_json = new StringBuilder();
            StringBuilder title_json = new StringBuilder();
            StringBuilder convert_json = new StringBuilder();
            // This page size of 1 is written into the initial configuration as page_size.
            int pageSize = 1;
          
            // total_count is refreshed here before it is read as the record total for the grid
            // builder below; GetDataPaging later uses the same field.
            UpdateFeedbackTotalCount();
            init_json.Append(@"{");
            init_json.Append(String.Format(@"""page_index"":{0}", 0));
            init_json.Append(String.Format(@",""page_size"":{0}", pageSize));
            init_json.Append(String.Format(@",""sort_column"":{0}", 1));
            init_json.Append(@",""field"":""title""");
            init_json.Append("");
            init_json.Append(String.Format(@",""css_url"":""{0}""", short_css_url));
            init_json.Append(String.Format(@",""javascript_url"":""{0}""", String.Format("", short_javascript_url)));          
            StringBuilder sb_javascript = new StringBuilder();
            sb_javascript.Append(String.Format(""));
            sb_javascript.Append(String.Format(""));
            sb_javascript.Append(String.Format(@"</div>"));
            sb_javascript.Append(String.Format(""));
            sb_javascript.Append("");
            sb_javascript.Append(String.Format(@"</div>"));

            init_json.Append(String.Format(""));
            init_json.Append(String.Format(""));
            init_json.Append(String.Format("", sb_javascript.ToString()));
            init_json.Append(String.Format("", pageSize));
            init_json.Append(String.Format("", catalogPath));

            // titles, parameters_names and columns are parallel arrays, so index i in each
            // describes the same grid column. Adding a column means adding an entry to all three
            // at the same position. The "false" entries sit at positions 2 and 5, the submit time
            // and read columns.
            string[] titles = { manage, name, submit_time, creator, key, read };
            string[] columns = { "", "", "false", "", "", "false" };
            string[] parameters_names = new string[titles.Length];
            // Each title is mapped through GetNodeName into the slot with the same index.
            for (int i = 0; i < titles.Length; i++)
            {
                parameters_names[i] = GetNodeName(titles[i]);
            }

            init_json.Append(String.Format("", GetNodeName(key)));
            init_json.Append(String.Format("", ""));
            init_json.Append(String.Format("", ""));
            init_json.Append(String.Format("", string.Empty));
            init_json.Append(String.Format("", String.Join(@"';'", titles)));
            init_json.Append(String.Format("", String.Join(@"';'", parameters_names)));
            init_json.Append(String.Format("", String.Join(@"';'", columns)));
            init_json.Append(String.Format(""));
            init_json.Append(@",""field"":""title""");

            title_json.Append(String.Format("", short_javascript_url, pluginKey.ToLower()));

            // The builder receives the plugin key, its node name, the shared total_count and the
            // three JSON strings; nothing is ever appended to convert_json, so it is passed empty.
            IWebStage web_stage = new WebStageManager();
            return web_stage.GetHtmlForWebGridInit
                (
                    pluginKey,
                    GetNodeName(pluginKey),
                    false,
                    total_count,
                    string.Empty,
                    init_json.ToString(),
                    title_json.ToString(),
                    convert_json.ToString()
                );
        

        }
        /// <summary>
        /// 用户鼠标滚动/缩略图模式/树列表模式操作翻页控件
        /// </summary>
        public string GetDataPaging(int gridMode, string catalogPath, int pageIndex, int pageSize, string sortKey, bool isAsc, string where, string pathTreeKey)
        {

            // The catalog tree is built, serialized to JSON and shortened to form cat_key. The MD5
            // fingerprint taken from it is compared with pathTreeKey below to decide whether the
            // tree data is sent again.
            TreeList<CatalogTreeNode> list = CreateTreeNode();
            string cate_path = catalogPath;
        
            string[] temp = { Any.Common.NavConfig.category };
            // The incoming path is passed through GetPathHeadRemove with the category navigation
            // entry, and the result decides below whether the query is filtered by catalog.
            catalogPath = TreeHelper.GetPathHeadRemove(cate_path, temp );
            // catalog_id never changes from 1, so the catalog condition below always compares with
            // "1".
            int catalog_id = 1;
            string cat_key = Any.Helper.StringHelper.GetShort(Any.Helper.ConvertHelper .GetJsonFromObject<List<TreeNode>>(GetTreeNodeMana(list)));

            // Characters 6 through 15 of the MD5 text, upper-cased, form the ten-character tree
            // fingerprint.
            string cat_md5 = Any.Helper.SecurityHelper.GetMD5(cat_key).Substring(6, 10).ToUpper();
            // There are three cases. For an empty path, or "all" in any case, with no search text,
            // where_list is null and every record matches. For "all" or an empty path with search
            // text, only the title LIKE filter applies. For any other path, the title LIKE filter
            // is combined with catalog equality.
            WhereList where_list = ("all"==catalogPath.ToLower() || String.IsNullOrEmpty(catalogPath)) ? string.IsNullOrEmpty(where) ? null : WhereList.Begin(Expression.WhereLike( "title", GetContentAntiChar(where ))) : WhereList.Begin(Expression.WhereLike( "title", GetContentAntiChar(where ))).And(Expression.WhereEqual( catalog, catalog_id.ToString()));
            
            IORM orm = new ORMManager();
            List<Feedback> locals = null;


            // With pageSize 0 no query runs and locals stays null, so every list handed to the
            // grid stays empty.
            if (pageSize != 0)
            {
                locals = orm.FindPagingBys<Feedback>(
                        DBSource.MAIN,
                        where_list,
                        OrderList.Begin(isAsc ? Expression.OrderAsc(sortKey) : Expression.OrderDesc(sortKey)),
                        pageSize,
                        pageIndex,
                        total_count
                    );
            }
           


            List<string> feedbackid_outerlist = new List<string>();
            List<string> title_outerlist = new List<string>();
            List<string> subtitle_outerlist = new List<string>();
            List<List<string>> paras_outerlist = new List<List<string>>();
            TimeSpan sub = new TimeSpan();
            DateTime now = DateTime.Now;

            if (locals != null)
            {
                
                // Each record adds exactly one entry to each of the four lists, in query order, so
                // index i of every list refers to the same feedback. The subtitle starts as a
                // non-breaking space and is replaced after rendering.
                foreach (Feedback local in locals)
                {

                    feedbackid_outerlist.Add(local.Id.ToString());
                    title_outerlist.Add(local.Title);
                    subtitle_outerlist.Add("&nbsp;");
                    List<string> paras = new List<string>();
                    // The contact column joins cellphone and telephone with a slash, e.g.
                    // cellphone A and tel B give "A/B".
                    paras.Add(string.Format(@"{0}/{1}", local.Cellphone, local.Tel));
                    paras.Add(local.CreateName);
                    now = DateHelper.GetDateFromLong(local.CreateTime);
                    sub = DateTime.Now - now;
                    // Records more than one day old show only their date; newer ones show a
                    // 12-hour clock time. For example, an age of 1.25 days gives "yyyy-MM-dd",
                    // while an age of 0.2 days gives "hh:mm:ss".
                    paras.Add(now.ToString(1 < sub.TotalDays ? "yyyy-MM-dd" : "hh:mm:ss"));
                    paras.Add(local.Ip);
           
                    // The raw IsView number goes out as the last parameter; the subtitle pass
                    // below turns it into a label.
                    paras.Add(local.IsView.ToString());
                    paras_outerlist.Add(paras);
                }
            }
            IWebGrid grid = new WebGridManager();
            FileResult<FilePath> fileResult = null;
            // Without pathTreeKey the path, cat_key and fingerprint are always sent. Otherwise
            // only the path is sent when the upper-cased key equals the current fingerprint,
            // meaning the tree text has not changed.
            if (string.IsNullOrEmpty(pathTreeKey))
            {
                fileResult = grid.GetWebGridPageHtml<FilePath,FileResult<FilePath>>(
                   (1 == gridMode),
                   feedbackid_outerlist,
                   title_outerlist,
                   subtitle_outerlist,
                   paras_outerlist,
                   total_count, pageIndex, pageSize,
                   new FilePath(catalogPath, cat_key, cat_md5.ToUpper())
               );
            }
            else
            {

                fileResult = grid.GetWebGridPageHtml<FilePath,FileResult<FilePath>>(
                   (1 == gridMode),
                   feedbackid_outerlist,
                   title_outerlist,
                   subtitle_outerlist,
                   paras_outerlist,
                   total_count, pageIndex, pageSize,
                   pathTreeKey.ToUpper() == cat_md5 ? new FilePath(catalogPath) : new FilePath(catalogPath, cat_key, cat_md5.ToUpper())
               );

            }

            // SysSetting.FeedbackType from this context selects which labelling scheme the loop
            // below applies.
            GlobalContext gc1 = new GlobalContext();


            if (locals != null)
            {
                int cout = 0;
                string see = string.Empty;
                // cout walks fileResult.Rows in the same order the records were passed in, so this
                // relies on the grid returning one row per record in that order.
                foreach (Feedback local in locals)
                {
                    see = string.Empty;
                    // With FeedbackType 0, only states 0 and 2 get see_feedback and all others
                    // stay blank. Otherwise 0 gets read_feedback, 1 gets post_feedback_read, 2
                    // gets see_feedback, and 3 or any other value gets an empty label.
                    if (gc1.SysSetting.FeedbackType == 0)
                    {
                        if (local.IsView == 0 || 2 == local.IsView)
                        {
                            see = see_feedback;
                        }
                    }
                    else if (local.IsView == 0)
                    {
                        see = read_feedback;
                    }
                    else if (1 == local.IsView)
                    {
                        see = post_feedback_read;
                    }
                    else if (2 == local.IsView)
                    {
                        see = see_feedback;
                    }
                    else if (3 == local.IsView)
                    {
                        see = string.Empty;
                    }


                    fileResult.Rows[cout].SubTitle = see;
                    cout++;

                }
            }

            // The whole page result, rows and tree path included, is serialized to JSON and
            // shortened before returning.
            return StringHelper.GetShort(
                                            ConvertHelper.GetJsonFromObject<FileResult<FilePath>>(fileResult)
                                        );
        }
        /// <summary>
        /// 查看界面html的处理
        /// </summary>
        public string GetViewWin(string path, string id)
        {
            bool permit = _IFeedbackPermit.Browse();
            WinResult result = null;
            if (permit)
            {
                try
                {
                    FeedbackAction manager = new FeedbackAction();
                    List<Feedback> items = new List<Feedback>();
                    List<FeedbackDetail> items_detail = new List<FeedbackDetail>();
                    // The single id is wrapped in a list, and the call fills items and
                    // items_detail through their references.
                    manager.Get(new List<string>(new string[] { id }), ref items, ref items_detail);

                    if (items.Count != 0)
                    {
                        Feedback po = items[0];

                        // isImmo keeps the state as it was before the change below, and that
                        // earlier value is what the window result carries.
                        string isImmo = po.IsView.ToString();

                        GlobalContext gc = new GlobalContext();

                        // Opening a record advances its read state. With FeedbackType 0 it becomes
                        // 3 whatever it was; otherwise 0 becomes 1 and 2 becomes 3, while 1 and 3
                        // are kept. Update runs either way.
                        if (gc.SysSetting.FeedbackType == 0)
                        {
                            po.IsView = 3;
                        }
                        else if (po.IsView == 0)
                        {
                            po.IsView = 1;
                        }
                        else if (2 == po.IsView)
                        {
                            po.IsView = 3;
                        }                      

                        manager.Update(po);

                        StringBuilder sb = new StringBuilder();
                        // Values are inserted into the markup as stored; Create HTML-encodes name,
                        // contact fields, title and content before saving. If items_detail is
                        // empty, the index at the content line throws and the catch returns code
                        // 0.
                        sb.Append(String.Format(@"<div class=""public_d"">" + view_detail + @"<br /><span class=""public_d3"">{0} - {1}/{2} - {3}</span></div>", items[0].CreateName, items[0].Cellphone, items[0].Tel, items[0].Email));
                        sb.Append(String.Format(@"<div class=""public_d"">" + title_d + @"<br /><span class=""public_d3"">{0}</span></div>", items[0].Title));
                        // The stored long timestamp is converted back to a DateTime and shown with
                        // the time format field.
                        sb.Append(String.Format(@"<div class=""public_d"">" + submit_time + @"<br /><span class=""public_d3"">{0}</span></div>", DateHelper.GetDateFromLong(items[0].CreateTime).ToString(time)));
                        sb.Append(String.Format(@"<div class=""file_content"">{0}</div>", items_detail[0].Content));
                        sb.Append(String.Format(@"</div>"));

                        // Code 1 carries the earlier state, the view title and the markup; code 0
                        // means the record was not found or any step, Update included, threw.
                        result = new WinResult(1, isImmo, GetNodeName(view), sb.ToString());
                    }
                    else
                    {
                        result = new WinResult(0, GetNodeName(view));
                    }
                }
                catch
                {
                    result = new WinResult(0, GetNodeName(view));
                }
            }
            else
            {
                result = new WinResult(2, GetNoPermitHtml());
            }
           return  StringHelper.GetShort(
                                            ConvertHelper.GetJsonFromObject<WinResult>(result)
                                        );
        }
        /// <summary>
        /// 删除界面html及脚本的处理
        /// <returns>json格式数据</returns>
        /// </summary>
        public string GetDeleteWin(string pagePath, List<string> ids)
        {
            // This window is gated by delete permission, not browse permission.
            bool permit = _IFeedbackPermit.Delete();
            WinResult result = null ;
            if (permit)
            {
                // The prompt offers two radio buttons in one deleteChoice group, with the first
                // checked by default. Nothing is deleted here; Delete in the function file
                // performs the removal.
                StringBuilder sb = new StringBuilder();
                sb.Append(@"<div class=""file_nr"">");
                sb.Append(String.Format(@"<div class=""file_nr1j"">" + del_choice + @"<span class=""file2_n6"">{0}</span></div>", GetNodeName(feedback_manage)));
                sb.Append(@"</div>");
                sb.Append(@"<div class=""file_nr"">");
                sb.Append(@"<div class=""file_nr1j"">");
                sb.Append(String.Format(@"<input type=""radio"" name=""deleteChoice"" checked=""checked"" />{0}", GetNodeName(del_feedbakc_and_file)));
                sb.Append(String.Format(@"<input type=""radio"" name=""deleteChoice"" />{0}", GetNodeName(only_feedback)));
                sb.Append(@"</div>");
                sb.Append(@"</div>");
                result = new WinResult(1, string.Empty, GetNodeName(prompt_is_del), sb.ToString());
            }
            else
            {
                result = new WinResult(2, GetNoPermitHtml());
            }
           return  StringHelper.GetShort(
                                            ConvertHelper.GetJsonFromObject<WinResult>(result)
                                        );
        }      
    }
}
