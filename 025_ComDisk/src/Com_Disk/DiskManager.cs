/*
 * Serves a web disk-management module: it builds the file-grid page, returns file pages and dialog
 * windows as JSON, and creates, moves, deletes, renames, rotates and crops files. Every action
 * first asks the proxied permit object for the right it needs, usually both an action right and
 * UploadFolder on the target folder, then calls DefaultDiskPermit. Results come back as AjaxResult
 * or WinResult with code 1 for success, 0 for a refused name or a failed operation, and 2 for a
 * denied permission, serialized by ConvertHelper and shortened by StringHelper.GetShort.
 * GetDataPaging records each user's folder in the static userPaths map, and GetPageHtml reads it
 * back through GetUploadFolder to reopen that folder. Actions that change folders or files call
 * UncacheCatalogPath, so the next GetCatalogTreeNodes call does not reuse the old catalog tree.
 */
using Any;
using Any.Com;
using Com_User;
using Any.Core;
using Any.Core.AOPProcessor;
using Any.Model;
using Any.Drawing;
using System;
using System.IO;
using Any.Helper;
using System.Data;
using System.Text;
using Any.Engine;
using Any.Arithmetic.Tree;
using System.Collections.Generic;

namespace Com_Disk
{
  /// <summary>
  /// 磁盘管理类
  /// </summary>
  public partial class DiskManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
  {
    #region 属性
    /// <summary>
    /// Every permission question in this class goes through this proxy, which AopManager builds
    /// around a DiskPermitBase with a PermissionProcessor. The Browse, Upload, CreateFolder,
    /// Modify, Delete, UploadFolder and UploadSize calls below all reach DiskPermitBase this way.
    /// </summary>
    IDiskPermit permit = AopManager.CreateDynaProxy<IDiskPermit>(new DiskPermitBase(), new PermissionProcessor());
    /// <summary>
    /// The file count of this manager's listing. The dispatcher makes a new manager for each call,
    /// so the count starts at -1; GetDataPaging overwrites it by reference on each paged query.
    /// </summary>
    int recordCount = -1;
    /// <summary>
    /// Folder used by GetPageHtml when the caller passes no path and no folder is remembered for
    /// the user.
    /// </summary>
    static string defaultPath = CallerVerifier.ai(-1658955631);
    /// <summary>
    /// Module key used as the grid id, the rights owner in RegRights, the lookup key for Name, and
    /// part of the root path in GetPageHtml.
    /// </summary>
    static string moduleName = CallerVerifier.ai(-1658955423);
    #endregion
    #region 字段
    /// <summary>
    /// Static map from lower-cased user name to the folder that user last browsed. It is shared
    /// across requests, written by CacheCatalogPath, and read and written under a lock on itself.
    /// </summary>
    static Dictionary<string, string> userPaths = new Dictionary<string, string>();
    #endregion

    #region  方法1-磁盘管理
    /// <summary>
    /// 获取磁盘管理页面Html
    /// </summary>
    /// <param name="catalogPath">相对路径</param>
    /// <returns></returns>
    public string GetPageHtml(string catalogPath)
    {
      // The Browse check comes before any disk or tree access, so a refused caller gets only the
      // notice text and nothing from the folder.
      bool pms = permit.Browse();
      if (!pms)
        return CallerVerifier.ai(-1658955408) + GetUnPermission();

      // Relative root path built from the module name; the header URLs and the path menu below are
      // formatted with it.
      string rootPath = IOHelper.GetRelativeRootPath(string.Format(CallerVerifier.ai(-1658955428), moduleName));

      StringBuilder sb_header = new StringBuilder();
      StringBuilder sb_pathmenu = new StringBuilder();
      StringBuilder sb_tools = new StringBuilder();

      //是不是给此用户分配了上传文件夹
      string path = GetUploadFolder();
      // A folder remembered for this user replaces the requested one. It was stored already
      // normalized by CacheCatalogPath, so it skips GetCorrectPath here.
      if (!string.IsNullOrEmpty(path))
      {
        catalogPath = path;
      }
      else
      {
        // An empty request falls back to defaultPath, and the result is then normalized like every
        // other incoming path.
        catalogPath = string.IsNullOrEmpty(catalogPath) ? defaultPath : catalogPath;
        catalogPath = GetCorrectPath(catalogPath);
      }
      // When the lower-cased path starts with the looked-up prefix, its first six characters are
      // dropped. GetDataPaging, CreateFolder, Move, Delete, ImageRotation, ImageClipping and
      // GetTreeNodeID make the same cut, so all of them compare and re-format the same bare form.
      catalogPath = catalogPath.ToLower().IndexOf(CallerVerifier.ai(-1658955486)) == 0 ? catalogPath.Substring(6, catalogPath.Length - 6) : catalogPath;

      // The tree is read before the permission loop because the fallback folder is chosen from its
      // nodes.
      TreeList<CatalogTreeNode> tree = GetCatalogTreeNodes();//目录树
      // If the user may not use the chosen folder, the loop switches to the first enumerated tree
      // node that passes UploadFolder. When no node passes, catalogPath stays as it was and the
      // listing below still reads it.
      bool allowed = permit.UploadFolder(string.Format(CallerVerifier.ai(-1658955457), catalogPath));
      if (!allowed)
      {
        foreach (TreeNode<CatalogTreeNode> node in tree)
        {
          bool nodeAllowed = permit.UploadFolder(string.Format(CallerVerifier.ai(-1658955457), node.Value.Name));
          if (nodeAllowed)
          {
            catalogPath = node.Value.Name;
            break;
          }
        }
      }

      //文件路径菜单树
      int depth = (int)GetTreeNodeID(tree, string.Format(CallerVerifier.ai(-1658955457), catalogPath), 0);
      //文件列表
      DataSet db = DefaultDiskPermit.GetFiles(string.Format(CallerVerifier.ai(-1658955457), catalogPath), null, true, null);

      // The count is set from this folder's full listing, unless this manager has set it already.
      recordCount = -1 == recordCount ? db.Tables[0].Rows.Count : recordCount;
      //文件列表头部
      sb_header.Append(CallerVerifier.ai(-1658955505));
      // The header text is appended piece by piece from looked-up format strings, and it is later
      // handed unchanged to GetHtmlForWebGridInit as one argument.
      sb_header.Append(string.Format(CallerVerifier.ai(-1658955499), 1));
      sb_header.Append(string.Format(CallerVerifier.ai(-1658955270), 1));
      sb_header.Append(string.Format(CallerVerifier.ai(-1658955319), 1));
      sb_header.Append(CallerVerifier.ai(-1658955300));
      sb_header.Append(CallerVerifier.ai(-1658955350));
      sb_header.Append(string.Format(CallerVerifier.ai(-1658955344), string.Format(CallerVerifier.ai(-1658955387), rootPath)));
      sb_header.Append(string.Format(CallerVerifier.ai(-1658955167), string.Format(CallerVerifier.ai(-1658955187), rootPath)));
      // iterString is built on its own and then inserted as a single argument of a header format
      // string.
      StringBuilder iterString = new StringBuilder();
      iterString.Append(string.Format(CallerVerifier.ai(-1658955226)));
      iterString.Append(string.Format(CallerVerifier.ai(-1658955235)));
      iterString.Append(string.Format(CallerVerifier.ai(-1658955128)));
      iterString.Append(string.Format(CallerVerifier.ai(-1658955131)));
      iterString.Append(CallerVerifier.ai(-1658954939));
      iterString.Append(string.Format(CallerVerifier.ai(-1658955128)));

      sb_header.Append(string.Format(CallerVerifier.ai(-1658954966)));
      sb_header.Append(string.Format(CallerVerifier.ai(-1658954951)));
      sb_header.Append(string.Format(CallerVerifier.ai(-1658955005), iterString.ToString()));
      // depth here is the tree node ID found by GetTreeNodeID, not a nesting level; it is 0 when
      // no node matches the path.
      sb_header.Append(string.Format(CallerVerifier.ai(-1658954775), depth));
      sb_header.Append(string.Format(CallerVerifier.ai(-1658954755), catalogPath));
      // pathKey names the column that GetDataPaging also reads as the second entry of each file's
      // info list, and it becomes the first header column here.
      string pathKey = CallerVerifier.ai(-1658955542);
      List<string> columns = DefaultDiskPermit.GetColumnNames(db);
      {
        // The loop skips columns whose lower-cased names equal either of two looked-up names, and
        // this array holds the rest: two fewer slots than there are columns.
        string[] keyNames = new string[columns.Count - 2];
        int index = 0;
        foreach (string cl_c in columns)
        {
          if (CallerVerifier.ai(-1658954810) == cl_c.ToLower() || CallerVerifier.ai(-1658955551) == cl_c.ToLower())
            continue;
          keyNames[index] = cl_c;
          index++;
        }
        // Four alignment values, the first different from the three that share a value, are joined
        // into the header in the same way as the keys and labels.
        string[] aligns = new string[] { CallerVerifier.ai(-1658954793), CallerVerifier.ai(-1658954835), CallerVerifier.ai(-1658954835), CallerVerifier.ai(-1658954835) };
        string[] colNames = new string[keyNames.Length];
        for (int i = 0; i < keyNames.Length; i++)
        {
          // Labels come from GetNodeName, which gives an empty string for any key without a
          // language node.
          colNames[i] = GetNodeName(keyNames[i]);
        }
        sb_header.Append(string.Format(CallerVerifier.ai(-1658954821), GetNodeName(pathKey)));
        sb_header.Append(string.Format(CallerVerifier.ai(-1658954867), pathKey));
        sb_header.Append(string.Format(CallerVerifier.ai(-1658954858), CallerVerifier.ai(-1658954629)));
        sb_header.Append(string.Format(CallerVerifier.ai(-1658954634), string.Empty));
        // Keys, labels and alignments are joined with the same separator, so each position in the
        // three lists describes the same column.
        sb_header.Append(string.Format(CallerVerifier.ai(-1658954663), string.Join(CallerVerifier.ai(-1658954713), keyNames)));
        sb_header.Append(string.Format(CallerVerifier.ai(-1658954691), string.Join(CallerVerifier.ai(-1658954713), colNames)));
        sb_header.Append(string.Format(CallerVerifier.ai(-1658954728), string.Join(CallerVerifier.ai(-1658954713), aligns)));
        sb_header.Append(string.Format(CallerVerifier.ai(-1658954502)));
        sb_header.Append(CallerVerifier.ai(-1658955300));

        // The path menu links to the module root, using the lower-cased module name.
        sb_pathmenu.Append(string.Format(CallerVerifier.ai(-1658954550), rootPath, moduleName.ToLower()));
      }

      // sb_tools is never written to, so the grid gets an empty tool area. recordCount is either
      // this folder's full row count or a value set earlier on this same manager.
      IWebStage webStage = new WebStageManager();
      return webStage.GetHtmlForWebGridInit(moduleName, GetNodeName(moduleName), false, recordCount, string.Empty, sb_header.ToString(), sb_pathmenu.ToString(), sb_tools.ToString());
    }
    /// <summary>
    /// 请求页面增量数据
    /// </summary>
    /// <param name="gridMode">显示模式</param>
    /// <param name="catalogPath">相对路径</param>
    /// <param name="pageIndex">页码</param>
    /// <param name="pageSize">页大小</param>
    /// <param name="sortKey">排序键</param>
    /// <param name="isAsc">是否升序排序</param>
    /// <param name="where">筛选条件</param>
    /// <param name="pathTreeKey">路径串Key</param>
    /// <returns></returns>
    public string GetDataPaging(int gridMode, string catalogPath, int pageIndex, int pageSize, string sortKey, bool isAsc, string where, string pathTreeKey)
    {
      //文件树
      TreeList<CatalogTreeNode> tree = GetCatalogTreeNodes();
      // newtree keeps only the nodes that pass UploadFolder, so the tree JSON sent to the client
      // holds only folders this user may use.
      TreeList<CatalogTreeNode> newtree = new TreeList<CatalogTreeNode>();
      //数据展示
      catalogPath = GetCorrectPath(catalogPath);
      // The path is normalized and stripped of its prefix before the folder checks, matching the
      // form that GetPageHtml uses.
      catalogPath = catalogPath.ToLower().IndexOf(CallerVerifier.ai(-1658955486)) == 0 ? catalogPath.Substring(6, catalogPath.Length - 6) : catalogPath;
      foreach (TreeNode<CatalogTreeNode> node in tree)
      {
        bool nodeAllowed = permit.UploadFolder(string.Format(CallerVerifier.ai(-1658955457), node.Value.Name));
        if (nodeAllowed)
        {
          newtree.Add(node);
        }
      }
      // The folder is remembered for this user before any folder check runs below, and GetPageHtml
      // later reads it back through GetUploadFolder.
      CacheCatalogPath(string.Format(CallerVerifier.ai(-1658955457), catalogPath));//缓存用户操作路径
      //文件树
      string json_filetree = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<List<TreeNode>>(GetFileTree(newtree)));
      {
        //计算MD5串
        string linkinfo = SecurityHelper.GetMD5(json_filetree).Substring(6, 10).ToUpper();
        //展示数据
        DataSet db_fortable = null;
        // A page size of 0, or a caller without the browse right or the folder's right, skips the
        // query. The grid then gets empty lists, with recordCount left unchanged.
        if (0 != pageSize && permit.Browse() && permit.UploadFolder(string.Format(CallerVerifier.ai(-1658955457), catalogPath)))
        {
          // The where text has two looked-up substrings removed before it goes to GetFiles.
          // recordCount is passed by ref, so this call's total replaces the instance count that
          // the grid below reports.
          db_fortable = DefaultDiskPermit.GetFiles(
                    string.Format(CallerVerifier.ai(-1658955457), catalogPath),
                      pageIndex, pageSize, sortKey, isAsc, where.Replace(CallerVerifier.ai(-1658954532), string.Empty).Replace(CallerVerifier.ai(-1658954540), string.Empty), ref recordCount);
        }

        // These four lists run in parallel: index i in keys, urls, exts and fileinfos describes
        // the same row.
        List<string> keys = new List<string>();//键名_forkey_in_files

        List<string> urls = new List<string>();//文件_Url
        List<string> exts = new List<string>();//文件_Ext

        List<List<string>> fileinfos = new List<List<string>>();//fileinfos文件大小,路径,更新时间

        {
          // Both values are overwritten for each row; the starting values matter only when there
          // are no rows.
          DateTime dt = DateTime.Now;
          TimeSpan ts = new TimeSpan();
          if (db_fortable != null)
            foreach (DataRow dr in db_fortable.Tables[0].Rows)
            {
              // The same column supplies the key, the file part of the URL and the extension, so
              // one name drives all three.
              keys.Add(dr[CallerVerifier.ai(-1658955522)].ToString());//添加键名
              urls.Add(string.Format(CallerVerifier.ai(-1658955641), string.Format(CallerVerifier.ai(-1658955457), catalogPath), dr[CallerVerifier.ai(-1658955522)].ToString()));//添加url
              exts.Add(IOHelper.GetFileExtName(dr[CallerVerifier.ai(-1658955522)].ToString()));//添加文件后缀名
              List<string> fileinfo = new List<string>();
              // fileinfo holds two columns as text, in this order, followed by the formatted
              // update time.
              fileinfo.Add(dr[CallerVerifier.ai(-1658954580)].ToString());
              fileinfo.Add(dr[CallerVerifier.ai(-1658955542)].ToString());

              // The time column is parsed with DateTime.Parse. A value that does not parse throws
              // FormatException and ends the whole response.
              dt = DateTime.Parse(dr[CallerVerifier.ai(-1658955726)].ToString());
              ts = DateTime.Now - dt;
              // The format depends on the file's age. A file changed 30 hours ago has TotalDays
              // 1.25, which is greater than 1, so it gets the first format; a file changed 5 hours
              // ago has TotalDays of about 0.21, so it gets the second.
              fileinfo.Add(dt.ToString(1d < ts.TotalDays ? CallerVerifier.ai(-1658954571) : CallerVerifier.ai(-1658954567)));
              fileinfos.Add(fileinfo);
            }
          // linkinfo is ten upper-case hex digits, taken from the seventh position of the MD5 of
          // the tree JSON, so it changes whenever the allowed tree changes.
          IWebGrid webGrid = new WebGridManager();
          FileResult<FilePath> resultModel = null;
          // Without a pathTreeKey, the response always carries the full tree JSON and its
          // linkinfo.
          if (string.IsNullOrEmpty(pathTreeKey))
          {
            resultModel = webGrid.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(
                1 == gridMode,
                keys,
                urls,
                exts,
                fileinfos,
                recordCount, pageIndex, pageSize,
                new FilePath(
                    catalogPath,
                    json_filetree,
                    linkinfo.ToUpper()));
          }
          else
          {
            // If the caller's key, upper-cased, equals the current linkinfo, only the path is sent
            // and the tree JSON is left out. Any other key gets the full tree and the new
            // linkinfo.
            resultModel = webGrid.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(
                1 == gridMode,
                keys,
                urls,
                exts,
                fileinfos,
                recordCount, pageIndex, pageSize,
                pathTreeKey.ToUpper() == linkinfo ? new FilePath(catalogPath) : new FilePath(catalogPath, json_filetree, linkinfo.ToUpper()));
          }
          // The grid result with its FilePath payload is serialized and shortened in the same way
          // as every other JSON reply here.
          return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<FileResult<FilePath>>(resultModel));
        }
      }
    }
    /// <summary>
    /// 创建文件夹的Win
    /// </summary>
    /// <param name="folderRelativePath">相对路径</param>
    /// <returns></returns>
    public string GetCreateFolderWin(string folderRelativePath)
    {
      // CreateFolder gates only this form; the CreateFolder action checks the same right again
      // together with the folder right.
      bool pms = permit.CreateFolder();
      if (pms)
      {
        // The form shows the target folder, which the caller passes in unchanged and unnormalized.
        StringBuilder sb = new StringBuilder(CallerVerifier.ai(-1658954623));
        sb.Append(string.Format(CallerVerifier.ai(-1658954397), GetNodeName(CallerVerifier.ai(-1658954460))));
        sb.Append(string.Format(CallerVerifier.ai(-1658954444), GetNodeName(CallerVerifier.ai(-1658954460)), folderRelativePath));
        sb.Append(CallerVerifier.ai(-1658955128));
        sb.Append(CallerVerifier.ai(-1658954623));
        sb.Append(string.Format(CallerVerifier.ai(-1658954397), GetNodeName(CallerVerifier.ai(-1658954345))));
        // The suggested name combines the current time, formatted with a looked-up pattern, and
        // StringHelper.GetRandomInt32String(3).
        sb.Append(string.Format(CallerVerifier.ai(-1658954140), GetNodeName(CallerVerifier.ai(-1658954019)), DateTime.Now.ToString(CallerVerifier.ai(-1658954074)), StringHelper.GetRandomInt32String(3)));
        sb.Append(CallerVerifier.ai(-1658955128));
        sb.Append(CallerVerifier.ai(-1658954051));
        sb.Append(CallerVerifier.ai(-1658953862));
        sb.Append(string.Format(CallerVerifier.ai(-1658953893), GetNodeName(CallerVerifier.ai(-1658953813))));
        sb.Append(string.Format(CallerVerifier.ai(-1658953824), GetNodeName(CallerVerifier.ai(-1658957811))));
        sb.Append(CallerVerifier.ai(-1658955128));
        sb.Append(CallerVerifier.ai(-1658955128));

        // Code 1 carries a title and the form body; code 2 at the denial branch carries only the
        // notice text.
        WinResult ret = new WinResult(1, string.Empty, GetNodeName(CallerVerifier.ai(-1658957794)), sb.ToString());
        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(ret));
      }
      else
      {
        // On denial the window holds GetUnPermission text, which differs depending on whether the
        // user is logged in.
        WinResult ret = new WinResult(2, GetUnPermission());
        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(ret));
      }
    }
    /// <summary>
    /// 获取上传文件的Win
    /// </summary>
    /// <param name="folderRelativePath">相对路径</param>
    /// <returns></returns>
    public string GetUploadWin(string folderRelativePath)
    {
      // Only the Upload right is checked here; the target folder itself is checked later by
      // IsAllowSize.
      bool pms = permit.Upload();
      if (pms)
      {
        // The folder is normalized, then URL-encoded into the upload window's address next to the
        // site root.
        folderRelativePath = GetCorrectPath(folderRelativePath);
        StringBuilder sb = new StringBuilder();
        // IOHelper.GetRelativeRootPath with an empty argument supplies the root part of that
        // address.
        sb.Append(string.Format(CallerVerifier.ai(-1658957587), IOHelper.GetRelativeRootPath(string.Empty), UrlHelper.GetUrlEncode(folderRelativePath)));
        WinResult ret = new WinResult(1, string.Empty, GetNodeName(CallerVerifier.ai(-1658957526)), sb.ToString());
        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(ret));
      }
      else
      {
        WinResult ret = new WinResult(2, GetUnPermission());
        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(ret));
      }
    }
    /// <summary>
    /// 剪切粘贴的Win
    /// </summary>
    /// <param name="path">相对路径</param>
    /// <returns></returns>
    public string GetMoveWin(string path)
    {
      // The move window needs the Modify right; Move checks the same right again together with
      // both folders.
      bool pms = permit.Modify();
      if (pms)
      {
        StringBuilder sb = new StringBuilder();
        StringBuilder sb_content = new StringBuilder();
        TreeList<CatalogTreeNode> tree = GetCatalogTreeNodes();
        // The whole catalog tree is rendered with isMove true. Because depth is 0, a node is shown
        // as the current one only if its ID is 0.
        sb_content.Append(GetFileTree(tree, CallerVerifier.ai(-1658957509), 0, true, new List<bool[]>()));
        sb.Append(CallerVerifier.ai(-1658954623));
        sb.Append(string.Format(CallerVerifier.ai(-1658957519), sb_content.ToString()));
        sb.Append(CallerVerifier.ai(-1658955128));
        WinResult ret = new WinResult(1, string.Empty, GetNodeName(CallerVerifier.ai(-1658957436)), sb.ToString());
        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(ret));
      }
      else
      {
        WinResult ret = new WinResult(2, GetUnPermission());
        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(ret));
      }
    }
    /// <summary>
    /// 删除文件的Win
    /// </summary>
    /// <param name="pagePath">当前文件夹</param>
    /// <param name="ids">所选文件</param>
    /// <returns></returns>
    public string GetDeleteWin(string pagePath, List<string> ids)
    {
      // The confirmation body is fixed text; the selected folder and file names are not placed
      // into it.
      bool pms = permit.Delete();
      if (pms)
      {
        StringBuilder sb = new StringBuilder(CallerVerifier.ai(-1658954623));
        sb.Append(string.Format(CallerVerifier.ai(-1658957417), GetNodeName(CallerVerifier.ai(-1658957269))));
        sb.Append(CallerVerifier.ai(-1658955128));
        sb.Append(CallerVerifier.ai(-1658954051));
        sb.Append(CallerVerifier.ai(-1658953862));
        sb.Append(string.Format(CallerVerifier.ai(-1658957249), GetNodeName(CallerVerifier.ai(-1658953813))));
        sb.Append(string.Format(CallerVerifier.ai(-1658953824), GetNodeName(CallerVerifier.ai(-1658957811))));
        sb.Append(CallerVerifier.ai(-1658955128));
        sb.Append(CallerVerifier.ai(-1658955128));

        // The window title reuses the label that Delete shows on failure.
        WinResult ret = new WinResult(1, string.Empty, GetNodeName(CallerVerifier.ai(-1658957131)), sb.ToString());
        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(ret));
      }
      else
      {
        WinResult ret = new WinResult(2, GetUnPermission());
        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(ret));
      }

    }
    /// <summary>
    /// 获取操作按钮列表
    /// </summary>
    /// <returns></returns>
    public string GetButtonArr()
    {
      // Labels are dictionary keys, so if two lookups give the same text, for example two empty
      // strings for missing language nodes, Add throws ArgumentException.
      Dictionary<string, string> buttons = new Dictionary<string, string>();
      buttons.Add(GetNodeName(CallerVerifier.ai(-1658957158)), CallerVerifier.ai(-1658956951));
      buttons.Add(GetNodeName(CallerVerifier.ai(-1658956991)), CallerVerifier.ai(-1658956971));
      buttons.Add(GetNodeName(CallerVerifier.ai(-1658957054)), CallerVerifier.ai(-1658957027));
      buttons.Add(GetNodeName(CallerVerifier.ai(-1658956815)), CallerVerifier.ai(-1658956851));

      StringBuilder sb = new StringBuilder();
      StringBuilder bufferMenu = new StringBuilder();
      foreach (KeyValuePair<string, string> kv in buttons)
      {
        // Each button adds its label and its action, wrapped between two looked-up strings, to the
        // menu text.
        bufferMenu.Append(string.Format(CallerVerifier.ai(-1658956847), kv.Key));
        bufferMenu.Append(string.Format(CallerVerifier.ai(-1658956893), CallerVerifier.ai(-1658956875) + kv.Value + CallerVerifier.ai(-1658956915)));
      }
      // The final character of the menu text is dropped; an empty menu is left unchanged.
      bufferMenu = bufferMenu.Length == 0 ? bufferMenu : bufferMenu.Remove(bufferMenu.Length - 1, 1);
      sb.Append(CallerVerifier.ai(-1658956923));
      sb.Append(string.Format(CallerVerifier.ai(-1658956733), bufferMenu.ToString()));
      sb.Append(CallerVerifier.ai(-1658955300));
      return sb.ToString();
    }
    /// <summary>
    /// 缩略图批量重建
    /// </summary>
    /// <returns></returns>
    public string ImgTempClear()
    {
      // Emptying the thumbnail folder needs the Delete right.
      bool pms = permit.Delete();
      if (pms)
      {
        // The directory is deleted and then created again at the same path, which leaves it empty.
        IOHelper.DirectoryDelete(CallerVerifier.ai(-1658956758));
        IOHelper.DirectoryCreate(CallerVerifier.ai(-1658956758));
        AjaxResult ret = new AjaxResult(1, CallerVerifier.ai(-1658956741));
        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ret));
      }
      else
      {
        AjaxResult ret = new AjaxResult(2, GetUnPermission());
        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ret));
      }
    }
    #endregion
    #region 方法2-文件管理
    /// <summary>
    /// 创建文件夹
    /// </summary>
    /// <param name="catalogPath">相对路径</param>
    /// <param name="name">名称</param>
    /// <returns></returns>
    public string CreateFolder(string catalogPath, string name)
    {
      // The CreateFolder right is read first, but the path is still normalized and checked before
      // both results are combined.
      bool pms_create = permit.CreateFolder();
      catalogPath = GetCorrectPath(catalogPath);
      catalogPath = catalogPath.ToLower().IndexOf(CallerVerifier.ai(-1658955486)) == 0 ? catalogPath.Substring(6, catalogPath.Length - 6) : catalogPath;
      // The folder check uses the stripped path put back into the shared format; catalogPath then
      // keeps that formatted form for MakeFolder.
      bool pms_cache = permit.UploadFolder(string.Format(CallerVerifier.ai(-1658955457), catalogPath));
      catalogPath = string.Format(CallerVerifier.ai(-1658955457), catalogPath);
      AjaxResult ret = null;
      if (pms_create && false != pms_cache)
      {
        // An empty name is refused with code 0 before any other rule is applied.
        if (string.IsNullOrEmpty(name))
        {
          ret = new AjaxResult(0, GetNodeName(CallerVerifier.ai(-1658956798)));
        }
        else
        {
          // Split on a space gives more than one part whenever the name holds a space; for example
          // "a b" gives two parts and is refused below.
          string[] names = name.Split(' ');
          // Four reserved names are refused, compared in lower case. Two of them are the names
          // that GetCorrectPath collapses to the root.
          if (CallerVerifier.ai(-1658956783) == name.ToLower() || CallerVerifier.ai(-1658956563) == name.ToLower() || CallerVerifier.ai(-1658956549) == name.ToLower() || CallerVerifier.ai(-1658956597) == name.ToLower())
          {
            ret = new AjaxResult(0, GetNodeName(CallerVerifier.ai(-1658956582)));
          }
          else if (-1 != name.ToLower().IndexOf(CallerVerifier.ai(-1658956638)))
          {
            ret = new AjaxResult(0, CallerVerifier.ai(-1658956614));
          }
          else if (1 < names.Length)
          {
            ret = new AjaxResult(0, CallerVerifier.ai(-1658956647));
          }
          else if (RegexHelper.IsCNChar(name))
          {
            ret = new AjaxResult(0, CallerVerifier.ai(-1658956422));
          }
          else if (RegexHelper.IsContainSpecialChar(name))
          {
            ret = new AjaxResult(0, CallerVerifier.ai(-1658956473));
          }
          else
          {
            // Only a name that passed every rule reaches MakeFolder. On success the tree cache is
            // cleared so the next tree read shows the new folder.
            bool isCreated = DefaultDiskPermit.MakeFolder(catalogPath, name);
            if (isCreated)
            {
              UncacheCatalogPath();
              ret = new AjaxResult(1, string.Format(CallerVerifier.ai(-1658955666), name));
            }
            else
            {
              ret = new AjaxResult(0, GetNodeName(CallerVerifier.ai(-1658957794)));
            }
          }
        }
      }
      else
      {
        ret = new AjaxResult(2, GetUnPermission());
      }
      return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ret));
    }
    /// <summary>
    /// 剪切粘贴
    /// </summary>
    /// <param name="ids">主键列表</param>
    /// <param name="catalogPathOld">旧相对路径</param>
    /// <param name="catalogPath">新相对路径</param>
    /// <returns></returns>
    public string Move(List<string> ids, string catalogPathOld, string catalogPath)
    {
      // Modify alone is not enough: both the source folder and the target folder must also pass
      // UploadFolder.
      bool pms_modify = permit.Modify();
      catalogPathOld = GetCorrectPath(catalogPathOld);
      catalogPath = GetCorrectPath(catalogPath);
      catalogPath = catalogPath.ToLower().IndexOf(CallerVerifier.ai(-1658955486)) == 0 ? catalogPath.Substring(6, catalogPath.Length - 6) : catalogPath;
      catalogPathOld = catalogPathOld.ToLower().IndexOf(CallerVerifier.ai(-1658955486)) == 0 ? catalogPathOld.Substring(6, catalogPathOld.Length - 6) : catalogPathOld;
      bool pms_cache = permit.UploadFolder(string.Format(CallerVerifier.ai(-1658955457), catalogPath));
      bool pms_cache_old = permit.UploadFolder(string.Format(CallerVerifier.ai(-1658955457), catalogPathOld));
      catalogPath = string.Format(CallerVerifier.ai(-1658955457), catalogPath);
      catalogPathOld = string.Format(CallerVerifier.ai(-1658955457), catalogPathOld);
      AjaxResult ret = null;
      if (pms_modify && false != pms_cache && false != pms_cache_old)
      {
        // Each id must pass IsPlainFileName, so no name can carry a separator or point to a parent
        // folder. A single refused id fails the whole move without touching the disk; an empty
        // list passes TrueForAll.
        bool isMoved = (null == ids || ids.TrueForAll(IsPlainFileName)) && DefaultDiskPermit.MoveFiles(ids, catalogPathOld, catalogPath);
        if (isMoved)
        {
          UncacheCatalogPath();
          // The success message is formatted with the target folder.
          ret = new AjaxResult(1, string.Format(CallerVerifier.ai(-1658955666), catalogPath));
        }
        else
        {
          ret = new AjaxResult(0, GetNodeName(CallerVerifier.ai(-1658957436)));
        }
      }
      else
      {
        ret = new AjaxResult(2, GetUnPermission());
      }
      return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ret));
    }
    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="fileNames">文件主键列表</param>
    /// <param name="catalogPath">相对路径</param>
    /// <returns></returns>
    public string Delete(List<string> fileNames, string catalogPath)
    {
      // Delete needs the Delete right and UploadFolder on the folder.
      bool pms_delete = permit.Delete();
      catalogPath = GetCorrectPath(catalogPath);
      catalogPath = catalogPath.ToLower().IndexOf(CallerVerifier.ai(-1658955486)) == 0 ? catalogPath.Substring(6, catalogPath.Length - 6) : catalogPath;
      bool pms_cache = permit.UploadFolder(string.Format(CallerVerifier.ai(-1658955457), catalogPath));
      catalogPath = string.Format(CallerVerifier.ai(-1658955457), catalogPath);
      AjaxResult ret = null;
      if (pms_delete && false != pms_cache)
      {
        // As in Move, every name must pass IsPlainFileName before DeleteFiles is called; otherwise
        // the result is false and nothing is deleted.
        bool isDeleted = (null == fileNames || fileNames.TrueForAll(IsPlainFileName)) && DefaultDiskPermit.DeleteFiles(catalogPath, fileNames);
        if (isDeleted)
        {
          // Each deleted name is passed to ImageTempClear with isLarger false, which only removes
          // thumbnails; it returns early for any file that no longer exists.
          foreach (string name in fileNames)
          {
            ImageTempClear(catalogPath, name, false);
          }
          UncacheCatalogPath();
          // The success message reports how many names were in the request.
          ret = new AjaxResult(1, string.Format(CallerVerifier.ai(-1658955666), fileNames.Count));
        }
        else
        {
          ret = new AjaxResult(0, GetNodeName(CallerVerifier.ai(-1658957131)));
        }
      }
      else
      {
        ret = new AjaxResult(2, GetUnPermission());
      }
      return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ret));
    }
    /// <summary>
    /// 文件快速改名
    /// </summary>
    /// <param name="catalogPath">目录</param>
    /// <param name="old">旧文件名</param>
    /// <param name="newname">新名称</param>
    /// <returns></returns>
    private string DiskRename(string catalogPath, string old, string newname)
    {
      // Only the Modify right is checked here; the folder is normalized but not checked with
      // UploadFolder.
      bool pms_modify = permit.Modify();
      AjaxResult ret = null;
      if (pms_modify)
      {
        catalogPath = GetCorrectPath(catalogPath);
        if (string.IsNullOrEmpty(newname))
        {
          ret = new AjaxResult(0, GetNodeName(CallerVerifier.ai(-1658956798)));
        }
        else
        {
          List<string> olds = new List<string>();
          olds.Add(old);
          // MatchFileNames turns the requested name into its name on disk, and the first match is
          // used for both the existence check and the rename.
          List<string> diskNames = DefaultDiskPermit.MatchFileNames(catalogPath, olds);
          string oldpath = IOHelper.GetCorrectPath(string.Format(CallerVerifier.ai(-1658955531), catalogPath, diskNames[0]), false);
          // A missing source file gives code 0 with a looked-up message, before either name is
          // checked.
          if (!File.Exists(IOHelper.GetAbsolutePath(oldpath)))
          {
            ret = new AjaxResult(0, string.Format(CallerVerifier.ai(-1658955666), GetNodeName(CallerVerifier.ai(-1658956508))));
          }
          else
          {
            // Both the old and the new name must pass IsPlainFileName before RenameFile runs.
            bool isRenamed = IsPlainFileName(old) && IsPlainFileName(newname) && DefaultDiskPermit.RenameFile(catalogPath, diskNames[0], newname);
            if (isRenamed)
            {
              ret = new AjaxResult(1, string.Format(CallerVerifier.ai(-1658955666), newname));
            }
            else
            {
              ret = new AjaxResult(0, GetNodeName(CallerVerifier.ai(-1658956532)));
            }
          }
        }
      }
      else
      {
        ret = new AjaxResult(2, GetUnPermission());
      }
      return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ret));
    }
    /// <summary>
    /// 图片旋转
    /// </summary>
    /// <param name="catalogPath">相对路径</param>
    /// <param name="fileName">文件名</param>
    /// <param name="isLeftRotation">是否左旋转</param>
    /// <returns></returns>
    public string ImageRotation(string catalogPath, string fileName, bool isLeftRotation)
    {
      bool pms_modify = permit.Modify();
      AjaxResult ret = null;
      if (pms_modify)
      {
        // Unlike CreateFolder, this path is not passed through GetCorrectPath; only the prefix is
        // cut before the folder check.
        catalogPath = catalogPath.ToLower().IndexOf(CallerVerifier.ai(-1658955486)) == 0 ? catalogPath.Substring(6, catalogPath.Length - 6) : catalogPath;
        bool pms_cache = permit.UploadFolder(string.Format(CallerVerifier.ai(-1658955457), catalogPath));
        catalogPath = string.Format(CallerVerifier.ai(-1658955457), catalogPath);
        if (pms_cache)
        {
          // The rotation runs only for a plain file name. Afterwards ImageTempClear with true
          // removes the file's thumbnails and builds two new ones.
          bool isSave = IsPlainFileName(fileName) && DefaultDiskPermit.RotateImage(catalogPath, fileName, isLeftRotation);
          if (isSave)
          {
            ImageTempClear(catalogPath, fileName, true);
            ret = new AjaxResult(1, string.Format(CallerVerifier.ai(-1658955666), fileName));
          }
          else
          {
            // The failure message reuses the label of the rotate-left or rotate-right button that
            // matches the direction.
            ret = new AjaxResult(0, GetNodeName(isLeftRotation ? CallerVerifier.ai(-1658957158) : CallerVerifier.ai(-1658956991)));
          }
        }
        else
        {
          ret = new AjaxResult(2, GetUnPermission());
        }
      }
      else
      {
        ret = new AjaxResult(2, GetUnPermission());
      }
      return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ret));
    }
    /// <summary>
    /// 图片截图
    /// </summary>
    /// <param name="catalogPath">相对路径</param>
    /// <param name="fileName">文件名</param>
    /// <param name="saveImageLeft">原图截图的左边距</param>
    /// <param name="saveImageTop">原图截图的上边距</param>
    /// <param name="saveImgWidth">原图截图的宽度</param>
    /// <param name="saveImgHeight">原图截图的高度</param>
    /// <param name="obImageWidth">所在容器的宽度</param>
    /// <param name="obImageHeight">所在容器的高度</param>
    /// <returns></returns>
    public string ImageClipping(string catalogPath, string fileName, int saveImageLeft, int saveImageTop, int saveImgWidth, int saveImgHeight, int obImageWidth, int obImageHeight)
    {
      bool pms_modify = permit.Modify();
      AjaxResult ret = null;
      if (pms_modify)
      {
        catalogPath = catalogPath.ToLower().IndexOf(CallerVerifier.ai(-1658955486)) == 0 ? catalogPath.Substring(6, catalogPath.Length - 6) : catalogPath;
        bool pms_cache = permit.UploadFolder(string.Format(CallerVerifier.ai(-1658955457), catalogPath));
        catalogPath = string.Format(CallerVerifier.ai(-1658955457), catalogPath);
        if (pms_cache)
        {
          // The crop passes the selection rectangle, the container size, and 70 and true, the same
          // last two values that ImageTempClear passes to CompressAuto.
          bool isSave = IsPlainFileName(fileName) && DefaultDiskPermit.CropImage(catalogPath, fileName, saveImageLeft, saveImageTop, saveImgWidth, saveImgHeight, obImageWidth, obImageHeight, 70, true);
          if (isSave)
          {
            // As after a rotation, the old thumbnails are removed and rebuilt from the changed
            // image.
            ImageTempClear(catalogPath, fileName, true);
            ret = new AjaxResult(1, string.Format(CallerVerifier.ai(-1658955666), fileName));
          }
          else
          {
            ret = new AjaxResult(0, GetNodeName(CallerVerifier.ai(-1658957054)));
          }
        }
        else
        {
          ret = new AjaxResult(2, GetUnPermission());
        }
      }
      else
      {
        ret = new AjaxResult(2, GetUnPermission());
      }

      return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ret));
    }
    /// <summary>
    /// 提示所允许的文件数量或大小
    /// </summary>
    /// <param name="folderRelativePath">相对路径</param>
    /// <param name="fileSize">单文件大小，(这里存储的是文件字节大小)</param>
    /// <returns></returns>
    public bool IsAllowSize(string folderRelativePath, int fileSize)
    {
      // A null path becomes empty, so GetCorrectPath, which calls Replace on its argument, does
      // not get null.
      folderRelativePath = folderRelativePath == null ? string.Empty : folderRelativePath;
      folderRelativePath = GetCorrectPath(folderRelativePath);
      // A path equal to the root name is replaced by the looked-up prefix before the folder check.
      folderRelativePath = CallerVerifier.ai(-1658956783) == folderRelativePath.ToLower() ? CallerVerifier.ai(-1658955486) : folderRelativePath;//默认允许
      // Both checks always run, and the result is true only when the folder check and the size
      // check both pass.
      bool p1 = permit.UploadFolder(folderRelativePath);
      bool p2 = permit.UploadSize(fileSize);
      if (p1)
        return p2;
      return false;
    }
    #endregion
    #region 辅助方法
    /// <summary>
    /// 是否为当前目录下的单个文件名
    /// </summary>
    /// <param name="name">文件名</param>
    /// <returns></returns>
    private static bool IsPlainFileName(string name)
    {
      // Refuses null or empty names, "." and "..", and any character from
      // Path.GetInvalidFileNameChars, which always includes '/'. For example, "photo.jpg" passes,
      // while "a/b.jpg" and ".." fail.
      return !string.IsNullOrEmpty(name) && name != "." && name != ".." && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
    }
    /// <summary>
    /// 获取无权限提示串
    /// </summary>
    /// <returns></returns>
    private string GetUnPermission()
    {
      // Both notices start with the same quoted link to a root-relative page and differ only in
      // the text appended after it, chosen by whether the user is logged in.
      string relpath = IOHelper.GetRelativeRootPath(CallerVerifier.ai(-1658955453));
      IUser user = new UserManager();
      if (!user.IsLogin(null))
        return StringHelper.GetCssQuoteCode(string.Format(CallerVerifier.ai(-1658956515), relpath)) + CallerVerifier.ai(-1658956297);
      return StringHelper.GetCssQuoteCode(string.Format(CallerVerifier.ai(-1658956515), relpath)) + CallerVerifier.ai(-1658956056);
    }
    /// <summary>
    /// 获取文件树
    /// </summary>
    /// <returns></returns>
    private TreeList<CatalogTreeNode> GetCatalogTreeNodes()
    {
      // A new DiskCatalogTreer is created on each call; the empty key is the same one that
      // UncacheCatalogPath clears.
      DiskCatalogTreer diskTree = new DiskCatalogTreer();
      return diskTree.GetTree(string.Empty);
    }
    /// <summary>
    /// 清除缓存
    /// </summary>
    private void UncacheCatalogPath()
    {
      DiskCatalogTreer diskTree = new DiskCatalogTreer();
      diskTree.Clear(string.Empty);
    }
    /// <summary>
    /// 缓存文件树
    /// </summary>
    /// <param name="tree">树</param>
    /// <returns></returns>
    private List<TreeNode> GetFileTree(TreeList<CatalogTreeNode> tree)
    {
      // Wraps the recursive conversion so callers get a list that can be serialized to JSON.
      List<TreeNode> value = new List<TreeNode>();
      value.AddRange(GetFileTreeNodes(tree));
      return value;
    }
    /// <summary>
    /// 缓存文件树
    /// </summary>
    /// <param name="tree">树</param>
    /// <returns></returns>
    private List<TreeNode> GetFileTreeNodes(TreeList<CatalogTreeNode> tree)
    {
      // Copies each catalog node into a plain TreeNode: names are URL-decoded, the head and foot
      // flags become 1 or 0, and children are converted recursively.
      List<TreeNode> value = new List<TreeNode>();
      TreeNode node = null;
      foreach (TreeNode<CatalogTreeNode> item in tree)
      {
        node = new TreeNode();
        node.Name = UrlHelper.GetUrlDecode(item.Value.Name);
        node.ID = item.ID;
        node.IsHead = item.IsHead ? 1 : 0;
        node.IsFoot = item.IsFoot ? 1 : 0;
        node.Depth = item.Depth;
        node.Count = item.Value.Count;

        if (item.Childs != null)
        {
          node.Childs = GetFileTreeNodes(item.Childs);
        }
        value.Add(node);
      }
      return value;
    }
    /// <summary>
    /// 获取文件数
    /// </summary>
    /// <param name="tree">树</param>
    /// <returns></returns>
    private int GetCataglogFilesCount(TreeList<CatalogTreeNode> tree)
    {
      // Adds up Count over all nodes at every depth. For example, two top folders with counts 3
      // and 2, where the second has a child with 4, give 9.
      int result = 0;
      foreach (TreeNode<CatalogTreeNode> item in tree)
      {
        result += item.Value.Count;
        if (item.Childs != null)
        {
          result += GetCataglogFilesCount(item.Childs);
        }
      }
      return result;
    }


    /// <summary>
    /// 长路径名默认为主目录
    /// </summary>
    /// <param name="path">目录</param>
    /// <returns></returns>
    private string GetCorrectPath(string path)
    {
      // Two looked-up substrings are removed first, so the prefix tests below see the path without
      // them. A null path throws here.
      path = path.Replace(CallerVerifier.ai(-1658956147), string.Empty).Replace(CallerVerifier.ai(-1658956133), string.Empty);
      // A path that starts with the first root name plus the separator loses its first four
      // characters, and the exact root name becomes empty.
      if (!string.IsNullOrEmpty(path) && 4 < path.Length && path.ToLower().IndexOf(CallerVerifier.ai(-1658956563).ToLower() + CallerVerifier.ai(-1658955633)) == 0)
      {
        path = path.Substring(4, path.Length - 4);
      }
      if (CallerVerifier.ai(-1658956563) == path.ToLower())
      {
        path = string.Empty;
      }
      // The second root name is handled in the same way, cutting six characters or emptying the
      // path.
      if (!string.IsNullOrEmpty(path) && 6 < path.Length && path.ToLower().IndexOf(CallerVerifier.ai(-1658956783).ToLower() + CallerVerifier.ai(-1658955633)) == 0)
      {
        path = path.Substring(6, path.Length - 6);
      }
      if (CallerVerifier.ai(-1658956783) == path.ToLower())
      {
        path = string.Empty;
      }
      // The final format adds the separator only for a non-empty path, so a root path and a
      // subfolder get different shapes.
      path = string.Format(CallerVerifier.ai(-1658956143), string.IsNullOrEmpty(path) ? string.Empty : CallerVerifier.ai(-1658955633), path);
      return path;
    }

    /// <summary>
    /// 获取主键
    /// </summary>
    /// <param name="tree">树</param>
    /// <param name="path">路径</param>
    /// <param name="depth">深度</param>
    /// <returns></returns>
    private long GetTreeNodeID(TreeList<CatalogTreeNode> tree, string path, int depth)
    {
      // A path that parses as a non-zero integer is taken as the node ID itself and returned
      // without searching the tree.
      int id = 0;
      int.TryParse(path, out id);
      if (0 != id)
      {
        return id;
      }
      // Backslashes become slashes and the six-character prefix is cut, so the split gives one
      // tree level per segment.
      path = string.IsNullOrEmpty(path) ? string.Empty : path.Replace('\\', '/');
      path = path.ToLower().IndexOf(CallerVerifier.ai(-1658955486)) == 0 ? path.Substring(6, path.Length - 6) : path;
      string[] paths = path.Split(new char[] { '/' });
      long lastID = 0;
      foreach (TreeNode<CatalogTreeNode> item in tree)
      {
        // Segments are compared case-insensitively. For "a/b", the top node "a" is matched, then
        // the search descends to find "b" among its children.
        if (item.Value.Name.ToUpper() == paths[depth].ToUpper())
        {
          // The search descends only when more segments remain and the node has children. "a/b"
          // returns the ID of "b", or 0 if "b" is not found; when "a" has no children, it returns
          // the ID of "a".
          if (paths.Length > depth + 1 && item.Childs != null && item.Childs.Count != 0)
          {
            lastID = GetTreeNodeID(item.Childs, path, depth + 1);
            break;
          }

          lastID = item.ID;
          break;
        }
      }
      return lastID;
    }
    /// <summary>
    /// 菜单树
    /// </summary>
    /// <param name="id">主键</param>
    /// <returns></returns>
    private string GetCataglogPath(long id)
    {
      // Climbs from the node through ParentID, putting each decoded name in front, until the ID is
      // 0 or a node is missing. For example, "b" under "a" gives "a", the separator, then "b".
      TreeList<CatalogTreeNode> tree = GetCatalogTreeNodes();
      string path = string.Empty;
      TreeNode<CatalogTreeNode> node = null;
      while (0L != id)
      {
        node = tree.GetNode(id);
        if (null == node)
        {
          break;
        }
        path = string.IsNullOrEmpty(path) ? UrlHelper.GetUrlDecode(node.Value.Name) : (UrlHelper.GetUrlDecode(node.Value.Name) + CallerVerifier.ai(-1658955633) + path);
        id = node.ParentID;
      }
      return path;
    }
    /// <summary>
    /// 菜单树HTML
    /// </summary>
    /// <param name="tree">树</param>
    /// <param name="path">路径</param>
    /// <param name="depth">深度</param>
    /// <param name="isMove">是否迁移</param>
    /// <param name="parents">父级列表</param>
    /// <returns></returns>
    private string GetFileTree(TreeList<CatalogTreeNode> tree, string path, int depth, bool isMove, List<bool[]> parents)
    {
      // _path holds the parent's path, so each sibling's path is built from the same prefix rather
      // than from the previous sibling.
      StringBuilder sb = new StringBuilder();
      string _path = path;
      foreach (TreeNode<CatalogTreeNode> item in tree)
      {
        path = string.IsNullOrEmpty(_path) ? item.Value.Name : string.Format(CallerVerifier.ai(-1658955641), _path, item.Value.Name);
        // Each row opens with the node ID; a looked-up extra is added only when isMove is false.
        sb.Append(string.Format(CallerVerifier.ai(-1658955929), item.ID, isMove ? string.Empty : CallerVerifier.ai(-1658955815)));
        //*****************↓拼接树间的空白格
        //1.深度为0时,
        if (item.Depth == 0)
        {
          // This condition is true exactly when IsFoot is set; a last node at the top level gets a
          // different connector from the others, and the choice also depends on whether it has
          // children.
          if (item.IsHead && item.IsFoot || item.IsFoot)
          {
            sb.Append(string.Format(CallerVerifier.ai(-1658955823), item.Childs.Count != 0 ? CallerVerifier.ai(-1658955881) : CallerVerifier.ai(-1658955873)));
          }
          else
          {
            sb.Append(string.Format(CallerVerifier.ai(-1658955823), item.Childs.Count != 0 ? CallerVerifier.ai(-1658959769) : CallerVerifier.ai(-1658959761)));
          }
        }
        else
        {
          //2.不等于0时,
          for (int i = 0; i < item.Depth; i++)
          {
            if (parents[i][1])
            {
              sb.Append(CallerVerifier.ai(-1658959745));
            }
            else
            {
              sb.Append(CallerVerifier.ai(-1658959829));
            }
          }
          if (item.IsHead && item.IsFoot || item.IsFoot)
          {
            sb.Append(string.Format(CallerVerifier.ai(-1658955823), item.Childs.Count != 0 ? CallerVerifier.ai(-1658955881) : CallerVerifier.ai(-1658955873)));
          }
          else if (item.IsHead)
          {
            // Head nodes and middle nodes get the same connector markup; only last nodes differ.
            sb.Append(string.Format(CallerVerifier.ai(-1658955823), item.Childs.Count != 0 ? CallerVerifier.ai(-1658959769) : CallerVerifier.ai(-1658959761)));
          }
          else
          {
            sb.Append(string.Format(CallerVerifier.ai(-1658955823), item.Childs.Count != 0 ? CallerVerifier.ai(-1658959769) : CallerVerifier.ai(-1658959761)));
          }
        }
        //*****************↑
        parents.Add(new bool[] { item.IsHead, item.IsFoot });
        // The depth argument is compared with node IDs. The matching node is shown as plain text,
        // and all others become links that carry their URL-encoded path and ID.
        if (depth.ToString() == item.ID.ToString())
        {
          // A file count is appended only when it is not zero.
          sb.Append(string.Format(CallerVerifier.ai(-1658959853), UrlHelper.GetUrlDecode(item.Value.Name), item.Value.Count == 0 ? string.Empty : string.Concat(CallerVerifier.ai(-1658959624), item.Value.Count, CallerVerifier.ai(-1658959632))));
        }
        else
        {
          sb.Append(string.Format(CallerVerifier.ai(-1658959672), UrlHelper.GetUrlEncode(path), UrlHelper.GetUrlDecode(item.Value.Name), item.Value.Count == 0 ? string.Empty : string.Concat(CallerVerifier.ai(-1658959624), item.Value.Count, CallerVerifier.ai(-1658959632)), isMove ? string.Empty : CallerVerifier.ai(-1658955815), item.ID));
        }
        sb.Append(CallerVerifier.ai(-1658955128));
        if (item.Childs != null && item.Childs.Count > 0)
        {
          // depth passes down unchanged, so the same ID marks the current node at any level.
          sb.Append(GetFileTree(item.Childs, path, depth, isMove, parents));
        }
        // The entry pushed for this node is removed after its children are done, so siblings see
        // only their own ancestors.
        parents.RemoveAt(parents.Count - 1);
      }
      return sb.ToString();
    }

    /// <summary>
    /// 文件过滤器，过滤注入型字符
    /// </summary>
    /// <param name="value">文件名</param>
    /// <returns></returns>
    private string GetFileFilter(string value)
    {
      // Null or empty input is returned as it is; any other value is lower-cased before the
      // removals.
      if (string.IsNullOrEmpty(value))
      {
        return value;
      }
      // Fourteen looked-up substrings are removed in a fixed order, and the last two are the same
      // ones that GetDataPaging strips from the where text.
      return value.ToLower().Replace(CallerVerifier.ai(-1658959574), string.Empty).Replace(CallerVerifier.ai(-1658959581), string.Empty).Replace(CallerVerifier.ai(-1658959554), string.Empty).Replace(CallerVerifier.ai(-1658959608), string.Empty).Replace(CallerVerifier.ai(-1658959612), string.Empty).Replace(CallerVerifier.ai(-1658959594), string.Empty).Replace(CallerVerifier.ai(-1658959392), string.Empty).Replace(CallerVerifier.ai(-1658959364), string.Empty).Replace(CallerVerifier.ai(-1658959410), string.Empty).Replace(CallerVerifier.ai(-1658959417), string.Empty).Replace(CallerVerifier.ai(-1658959407), string.Empty).Replace(CallerVerifier.ai(-1658959456), string.Empty).Replace(CallerVerifier.ai(-1658954532), string.Empty).Replace(CallerVerifier.ai(-1658954540), string.Empty);
    }
    /// <summary>
    /// 缓存当前操作路径
    /// </summary>
    /// <param name="value">用户操作路径</param>
    private void CacheCatalogPath(string value)
    {
      try
      {
        // The path is normalized again, so the stored value is in the form that GetPageHtml uses
        // directly.
        value = GetCorrectPath(value);
        IUser user = new UserManager();
        User o = user.GetUser(null);
        if (null == o || userPaths == null)
          return;
        // The lock on the shared map keeps concurrent requests from writing it at the same time;
        // the key is the lower-cased user name, so names that differ only in case share one entry.
        lock (userPaths)
        {
          userPaths[o.Name.ToLower()] = value;
        }
      }
      catch
      {
        // Any failure, including a missing user name, is replaced by a new Exception with a fixed
        // message, and the original exception is not attached to it.
        throw new Exception(string.Format(CallerVerifier.ai(-1658959425)));
      }
    }
    /// <summary>
    /// 获取用户对应的上传路径
    /// </summary>
    /// <returns></returns>
    public string GetUploadFolder()
    {
      try
      {
        IUser user = new UserManager();
        User o = user.GetUser(null);
        if (null == o || userPaths == null)
          return null;

        // A remembered folder is returned only to users with the Upload right; everyone else gets
        // null and GetPageHtml uses the requested path.
        bool pms_f = permit.Upload();
        if (false == pms_f)
          return null;
        // The lookup and the read happen under the same lock that CacheCatalogPath writes under,
        // so they see one consistent entry.
        lock (userPaths)
        {
          if (userPaths.ContainsKey(o.Name.ToLower()))
            return userPaths[o.Name.ToLower()];
        }
        return null;
      }
      catch
      {
        throw new Exception(string.Format(CallerVerifier.ai(-1658959482)));
      }
    }


    /// <summary>
    /// 文件删除则图片临时文件夹一并清理
    /// </summary>
    /// <param name="catalogPath">目录</param>
    /// <param name="fileName">文件名</param>
    /// <param name="isLarger">是否重建缩略图</param>
    private void ImageTempClear(string catalogPath, string fileName, bool isLarger)
    {
      // Nothing happens for a file that does not exist at the combined path.
      string path = IOHelper.GetCorrectPath(string.Format(CallerVerifier.ai(-1658955531), catalogPath, fileName), false);
      if (!IOHelper.IsFileExist(path))
        return;
      // Thumbnail names are matched by their first six upper-case MD5 hex digits, taken from the
      // URL-encoded, lower-cased, normalized path, so every thumbnail of this one file shares that
      // prefix.
      string guid = SecurityHelper.GetMD5(UrlHelper.GetUrlEncode(IOHelper.GetCorrectPath(path.ToLower(), false))).Substring(0, 6).ToUpper();
      DataSet db = IOHelper.ExecuteQuery(CallerVerifier.ai(-1658959255), null, null, null);
      foreach (DataRow row in db.Tables[0].Rows)
      {
        // Rows whose name starts with those six digits are deleted; other thumbnails are kept.
        if (0 == row[CallerVerifier.ai(-1658955522)].ToString().ToUpper().IndexOf(guid.ToUpper()))
        {
          IOHelper.FileDelete(string.Format(CallerVerifier.ai(-1658959234), row[CallerVerifier.ai(-1658955522)].ToString()));
        }
      }
      // With isLarger, two new thumbnails are written to the system image temp folder, from the
      // height and width pairs 80 by 100 and 760 by 380, passed by reference, with 70, true and
      // proportional mode.
      if (isLarger)
      {
        IImage image = new ImageManager();
        GlobalContext gl = new GlobalContext();
        int h = 80;
        int w = 100;

        int h1 = 760;
        int w1 = 380;
        image.CompressAuto(path, gl.SysImgTempRelPath, ref h, ref w, 70, true, ImageCompressMode.ProPortion);
        image.CompressAuto(path, gl.SysImgTempRelPath, ref h1, ref w1, 70, true, ImageCompressMode.ProPortion);
      }
    }

    #endregion
    #region string ILang.Name { get; }
    /// <summary>
    /// 模块名称
    /// </summary>
    public string Name
    {
      get
      {
        // The module name as given by the current language list, or empty when it has no node.
        return GetNodeName(moduleName);
      }
    }
    #endregion

    #region void IPlugin.Update(string version)>
    /// <summary>
    /// 更新处理
    /// </summary>
    public void Update(string version)
    {
    }
    #endregion

    #region void IPlugin.Install()>
    /// <summary>
    /// 安装处理
    /// </summary>
    public void Install()
    {
    }
    #endregion

    #region void IPlugin.Uninstall()
    /// <summary>
    /// 卸载处理
    /// </summary>
    public void Uninstall()
    {
    }
    #endregion

    #region 接口实现:void IXX.SetCulture()
    /// <summary>
    /// 文本语言事务处理
    /// </summary>
    /// <param name="lang"></param>
    public void SetCulture(string lang)
    {
      // Only the LanguageLoader constructor is run with the language; the new object is not kept.
      new LanguageLoader(lang);
    }
    #endregion

    #region 接口实现:string ILang.GetNodeName()
    /// <summary>
    /// 获取相关文本
    /// </summary>
    /// <param name="nodeKey">键名</param>
    /// <returns></returns>
    public string GetNodeName(string nodeKey)
    {
      // The holder carries the key so that its Matches method can serve as the Find predicate.
      NodeKeyHolder holder = new NodeKeyHolder();
      holder.NodeKey = nodeKey;
      try
      {
        LanguageLoader lr = new LanguageLoader();
        // An empty list or a key with no match gives an empty string. Any exception is replaced by
        // one whose message includes the key.
        LangNode langNode = (0 == lr.GetList().Count) ? null : lr.GetList().Find(holder.Matches);
        return null == langNode ? string.Empty : langNode.Name;
      }
      catch
      {
        throw new Exception(string.Format(CallerVerifier.ai(-1658959293), holder.NodeKey));
      }
    }
    #endregion
    #region 接口实现:LangList ILang.GetNodeList()>
    /// <summary>
    /// 获取Node列表
    /// </summary>
    public LangList GetNodeList()
    {
      // Returns the LanguageLoader's list as it stands; GetNodeName searches the same list.
      LanguageLoader lr = new LanguageLoader();
      return lr.GetList();
    }
    #endregion

    #region 接口实现:RightsList IRights.RegRights()
    /// <summary>
    /// 注册权限列表
    /// </summary>
    /// <returns>权限列表</returns>
    public RightsList RegRights()
    {
      // Registers seven rights for the module: five plain Rights, one RightsNumber with 50 and
      // true, and one RightsRange with an empty suffix list. The second plain right uses the same
      // lookup for both of its texts.
      RightsList rights = new RightsList();
      rights.Add(new Rights(moduleName, CallerVerifier.ai(-1658959336), CallerVerifier.ai(-1658959339)));
      rights.Add(new Rights(moduleName, CallerVerifier.ai(-1658957794), CallerVerifier.ai(-1658957794)));
      rights.Add(new Rights(moduleName, CallerVerifier.ai(-1658959110), CallerVerifier.ai(-1658957526)));
      rights.Add(new Rights(moduleName, CallerVerifier.ai(-1658959113), CallerVerifier.ai(-1658956532)));
      rights.Add(new Rights(moduleName, CallerVerifier.ai(-1658959168), CallerVerifier.ai(-1658957131)));
      rights.Add(new RightsNumber(moduleName, CallerVerifier.ai(-1658959139), CallerVerifier.ai(-1658959198), 50, true));
      List<string> suffixlist = new List<string>();
      rights.Add(new RightsRange(moduleName, CallerVerifier.ai(-1658959178), CallerVerifier.ai(-1658959227), suffixlist));
      return rights;
    }
    #endregion

    #region 接口实现:ChannelList IWebStageTopbar.RegTopbarChannel()
    /// <summary>
    /// Returns null, so this module adds no topbar channels.
    /// </summary>
    public ChannelList RegTopbarChannel()
    {
      return null;
    }
    #endregion
    #region 接口实现:ChannelList IWebStageToolbar.RegToolbarChannel()
    public ChannelList RegToolbarChannel()
    {
      // Four toolbar channels are added. The first two labels start with the same looked-up
      // prefix, every label is localized through GetNodeName, and each node gets null as its third
      // argument.
      ChannelList channelList = new ChannelList();
      channelList.Add(new ChannelNode(CallerVerifier.ai(-1658958995) + GetNodeName(CallerVerifier.ai(-1658957794)), CallerVerifier.ai(-1658958982), null));
      channelList.Add(new ChannelNode(CallerVerifier.ai(-1658958995) + GetNodeName(CallerVerifier.ai(-1658959110)) + CallerVerifier.ai(-1658959017), CallerVerifier.ai(-1658959070), null));
      channelList.Add(new ChannelNode(GetNodeName(CallerVerifier.ai(-1658959099)), CallerVerifier.ai(-1658959088), null));
      channelList.Add(new ChannelNode(GetNodeName(CallerVerifier.ai(-1658959168)), CallerVerifier.ai(-1658958859), null));
      return channelList;
    }
    #endregion

    private sealed partial class NodeKeyHolder
    {
      /// <summary>
      /// Set by GetNodeName just before the holder's Matches method is passed to Find.
      /// </summary>
      public string NodeKey;
    }
  }
}
