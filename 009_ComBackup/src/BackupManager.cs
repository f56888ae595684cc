/*
 * Serves a backup plugin page and the script actions behind it: browsing backup options, zipping
 * selected files and folders, restoring from a named archive, resetting from a fixed archive and
 * restarting the engine. Each public action first asks the permission proxy `_permit`, using
 * Browse for read-only pages and Save for changing actions, and on denial answers with getWarn
 * markup. The AJAX actions return an AjaxResult serialized to JSON and shortened by
 * StringHelper.GetShort, with code 1 after the work completes, 0 for throttling or caught errors,
 * and 2 for denied permission. GetBackup embeds four tree nodes with ids 1 to 4, and GetPaging
 * builds form rows for pageId values 1 to 4 through the getComPaging overloads. A static lastTime,
 * shared by every instance, limits Backup to one archive per 15 minutes.
 */
namespace Com_Backup
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using System.Threading;
    using Any;
    using Any.Com;
    using Com_User;
    using Any.Core;
    using Any.Core.AOPProcessor;
    using Any.Engine;
    using Any.Helper;
    using Any.IO;
    using Any.Model;
    using Com_Backup;
    /// <summary>
    /// Implements five host interfaces; all user-visible text and keys come from StringTable.Get,
    /// and the language lookups go through GetNodeName, which also supplies the page title and
    /// plugin Name.
    /// </summary>
    public class BackupManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        /// <summary>
        /// Proxy created by AopManager over IBackupPermit with PermitConfig and
        /// PermissionProcessor; each instance gets its own, and every public action calls Browse or
        /// Save on it before doing any work.
        /// </summary>
        private IBackupPermit _permit = AopManager.CreateDynaProxy<IBackupPermit>(new PermitConfig(), new PermissionProcessor());

        public BackupManager()
        {
        }

        /// <summary>
        /// Static, so the throttle in Backup spans all instances; it starts at DateTime.MinValue,
        /// so the first Backup after startup always passes the 15-minute check.
        /// </summary>
        private static DateTime lastTime = new DateTime();
        /// <summary>
        /// Builds the whole page in three parts: body markup in builder, a style reference in
        /// styleBuilder and script in scriptBuilder, then hands title, style and body to
        /// WebStageManager.GetHtmlWithToolBar.
        /// </summary>
        public string GetBackup()
        {
            bool isRight = this._permit.Browse();
            if (!isRight)
            {
                // Unlike the AJAX actions, denial here returns raw markup rather than a JSON
                // AjaxResult.
                return (StringTable.Get(669990023) + this.getWarn());
            }
            // absoluteRootPath feeds the style reference, and absolutePath is formatted into two
            // script fragments further down.
            string absoluteRootPath = IOHelper.GetRelativeRootPath(StringTable.Get(669990032));
            string absolutePath = IOHelper.GetRelativeRootPath(StringTable.Get(669990051));
            IOHelper.GetRelativeRootPath(StringTable.Get(669990074));
            StringBuilder builder = new StringBuilder(StringTable.Get(669990111));
            builder.Append(StringTable.Get(669989898));
            builder.Append(StringTable.Get(669989924));
            // styleBuilder holds only the style reference and is passed to the stage separately from
            // the body markup.
            StringBuilder styleBuilder = new StringBuilder();
            styleBuilder.Append(StringHelper.GetCssQuoteCode(string.Format(StringTable.Get(669989991), absoluteRootPath)));
            builder.Append(StringTable.Get(669990281));
            builder.Append(StringTable.Get(669990379));
            builder.Append(StringTable.Get(669990390));
            builder.Append(StringTable.Get(669990172));
            builder.Append(StringTable.Get(669990232));
            builder.Append(StringTable.Get(669990564));
            builder.Append(StringTable.Get(669990379));
            builder.Append(StringTable.Get(669990379));
            builder.Append(StringTable.Get(669990582));
            StringBuilder scriptBuilder = new StringBuilder(StringTable.Get(669990592));
            scriptBuilder.Append(StringTable.Get(669990631));
            scriptBuilder.Append(StringTable.Get(669990414));
            scriptBuilder.Append(StringTable.Get(669990429));
            scriptBuilder.Append(StringTable.Get(669990444));
            // Formatting with an empty argument array still collapses doubled braces into single
            // ones, which a plain Append would leave as they are; a looked-up string holding a
            // placeholder here would throw FormatException.
            scriptBuilder.Append(string.Format(StringTable.Get(669990474), new object[0]));
            // GetNodeName returns an empty string when the key has no language node, so the script
            // gets an empty value rather than an error.
            scriptBuilder.Append(string.Format(StringTable.Get(669990523), this.GetNodeName(StringTable.Get(669990797))));
            scriptBuilder.Append(string.Format(StringTable.Get(669990812), new object[0]));
            scriptBuilder.Append(string.Format(StringTable.Get(669990842), new object[0]));
            scriptBuilder.Append(StringTable.Get(669990853));
            scriptBuilder.Append(StringTable.Get(669990867));
            scriptBuilder.Append(string.Format(StringTable.Get(669990889), string.Format(StringTable.Get(669990908), absolutePath)));
            // builder2 is a separate markup fragment that becomes a format argument of the script
            // at the rootNodes step.
            StringBuilder builder2 = new StringBuilder();
            builder2.Append(string.Format(StringTable.Get(669990680), new object[0]));
            builder2.Append(StringTable.Get(669990744));
            builder2.Append(string.Format(StringTable.Get(669990379), new object[0]));
            // Four nodes with ids 1 to 4, the same values GetPaging switches on; the first differs
            // from the rest in its third constructor argument and the fourth in its fourth.
            List<TreeNode> rootNodes = new List<TreeNode>();
            rootNodes.Add(new TreeNode(1L, StringTable.Get(669990767), 1, 0, 0, 0, null));
            rootNodes.Add(new TreeNode(2L, StringTable.Get(669990776), 0, 0, 0, 0, null));
            rootNodes.Add(new TreeNode(3L, StringTable.Get(669989001), 0, 0, 0, 0, null));
            rootNodes.Add(new TreeNode(4L, StringTable.Get(669989018), 0, 1, 0, 0, null));
            // The node list is serialized to JSON and shortened before being formatted into the
            // script.
            string jsonString = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<List<TreeNode>>(rootNodes));
            scriptBuilder.Append(string.Format(StringTable.Get(669989035), new object[0]));
            scriptBuilder.Append(string.Format(StringTable.Get(669989048), jsonString));
            scriptBuilder.Append(string.Format(StringTable.Get(669989079), builder2.ToString()));
            scriptBuilder.Append(string.Format(StringTable.Get(669990842), new object[0]));
            scriptBuilder.Append(StringTable.Get(669990853));
            scriptBuilder.Append(StringTable.Get(669989101));
            scriptBuilder.Append(string.Format(StringTable.Get(669989117), absolutePath));
            scriptBuilder.Append(StringTable.Get(669988902));
            scriptBuilder.Append(StringTable.Get(669988926));
            scriptBuilder.Append(StringTable.Get(669990853));
            // All of scriptBuilder is wrapped as JavaScript and appended to the body only after the
            // body markup is complete.
            builder.Append(StringHelper.GetJavaScriptCode(scriptBuilder.ToString()));
            // The page title key is the same one used by Name and as the group in RegRights.
            IWebStage stage = new WebStageManager();
            return stage.GetHtmlWithToolBar(StringTable.Get(669990797), styleBuilder.ToString(), builder.ToString());
        }

        /// <summary>
        /// Returns JSON whose message is the form markup for one page; a pageId outside 1 to 4 hits
        /// no case and yields code 1 with an empty message.
        /// </summary>
        public string GetPaging(int pageId)
        {
            bool isRight = this._permit.Browse();
            AjaxResult result = null;
            if (isRight)
            {
                StringBuilder builder = new StringBuilder();
                BackupProvider provider = new BackupProvider();
                provider.SetBaseInfo();
                // Default width and row count for rows on page 1 and 3; pages 2 and 4 pass 30 and
                // 20 directly.
                int rsWidth = 350;
                int maxRow = 20;
                switch (pageId)
                {
                    // Page 1 has four groups, each opened by the same looked-up header string
                    // followed by a group-specific one.
                    case 1:
                        builder.Append(StringTable.Get(669988941));
                        builder.Append(StringTable.Get(669988985));
                        builder.Append(this.getComPaging(ParamsType.html, StringTable.Get(669989354), StringTable.Get(669989366), StringTable.Get(669989123), rsWidth, maxRow, true));
                        // The value is the same key that getComPaging's radio branch compares
                        // against, so this row takes the first of that branch's two alternatives;
                        // rows passing a different value key get the second only if the two
                        // strings differ.
                        builder.Append(this.getComPaging(ParamsType.radio, StringTable.Get(669989160), string.Empty, StringTable.Get(669989179), StringTable.Get(669989187), rsWidth, maxRow, true, null));
                        builder.Append(this.getComPaging(ParamsType.radio, StringTable.Get(669989202), string.Empty, StringTable.Get(669989179), StringTable.Get(669989214), rsWidth, maxRow, true, null));
                        builder.Append(StringTable.Get(669988941));
                        builder.Append(StringTable.Get(669989229));
                        builder.Append(this.getComPaging(ParamsType.radio, StringTable.Get(669989592), string.Empty, StringTable.Get(669989179), StringTable.Get(669989610), rsWidth, maxRow, true, null));
                        builder.Append(StringTable.Get(669988941));
                        builder.Append(StringTable.Get(669989391));
                        builder.Append(this.getComPaging(ParamsType.html, StringTable.Get(669989498), StringTable.Get(669989366), StringTable.Get(669989766), rsWidth, maxRow, true));
                        builder.Append(this.getComPaging(ParamsType.radio, StringTable.Get(669989809), string.Empty, StringTable.Get(669989827), StringTable.Get(669989835), rsWidth, maxRow, true, null));
                        builder.Append(StringTable.Get(669988941));
                        builder.Append(StringTable.Get(669989860));
                        // The maxRow of 100 has no effect, because the radio branch of
                        // getComPaging uses neither rsWidth nor maxRow.
                        builder.Append(this.getComPaging(ParamsType.radio, StringTable.Get(669989719), string.Empty, StringTable.Get(669989827), StringTable.Get(669989730), rsWidth, 100, true, null));
                        builder.Append(this.getComPaging(ParamsType.radio, StringTable.Get(669989751), string.Empty, StringTable.Get(669989827), StringTable.Get(669987975), rsWidth, 100, true, null));
                        break;

                    case 2:
                        builder.Append(StringTable.Get(669988941));
                        builder.Append(StringTable.Get(669988008));
                        // The html branch only uses text and value, so 30 and 20 are ignored; this
                        // overload passes an empty selectedKey.
                        builder.Append(this.getComPaging(ParamsType.html, StringTable.Get(669989354), StringTable.Get(669989366), StringTable.Get(669987863), 30, 20, true, null));
                        break;

                    case 3:
                        builder.Append(StringTable.Get(669988941));
                        builder.Append(StringTable.Get(669987890));
                        List<string> datatableSource = new List<string>();
                        datatableSource.Add(StringTable.Get(669988253));
                        // Queries with a single pattern and a null fourth argument, then reads
                        // only the first table of the result.
                        DataSet set = IOHelper.ExecuteQuery(StringTable.Get(669988267), datatableSource, null, null);
                        // The counter is incremented before use, so the first row gets suffix 1,
                        // then 2 and so on, keeping checkbox ids distinct within this page.
                        int num = 0;
                        foreach (DataRow row in set.Tables[0].Rows)
                        {
                            num++;
                            // Each row shows the column value as text and also formats it into the
                            // checkbox value; the checkbox branch compares that value with its
                            // fixed key to pick between two alternatives.
                            builder.Append(this.getComPaging(ParamsType.checkbox, StringTable.Get(669988281) + num, row[StringTable.Get(669988288)].ToString(), string.Format(StringTable.Get(669988301), row[StringTable.Get(669988288)].ToString()), rsWidth, maxRow, true));
                        }
                        break;

                    case 4:
                        builder.Append(StringTable.Get(669988941));
                        builder.Append(StringTable.Get(669988350));
                        builder.Append(this.getComPaging(ParamsType.html, StringTable.Get(669989354), StringTable.Get(669989366), StringTable.Get(669988197), 30, 20, true, null));
                        builder.Append(this.getComPaging(ParamsType.html, StringTable.Get(669989354), StringTable.Get(669989366), StringTable.Get(669988498), 30, 20, true, null));
                        builder.Append(this.getComPaging(ParamsType.radio, StringTable.Get(669988563), string.Empty, StringTable.Get(669989827), StringTable.Get(669988575), 30, 20, true, null));
                        break;
                }
                result = new AjaxResult(1, builder.ToString());
            }
            else
            {
                result = new AjaxResult(2, this.getWarn());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// Each flag is on only when it is non-empty and its lower-cased form equals one fixed
        /// looked-up string; null or empty flags are off. Chosen items go into files and folders
        /// lists that become one zip archive.
        /// </summary>
        public string Backup(string userDb, string sysDb, string pageAll, string fileAll, string cssAll, string webconfig)
        {
            bool isRight = this._permit.Save();
            AjaxResult result = null;
            if (isRight)
            {
                try
                {
                    // Refuses when less than 15 minutes have passed since the last successful
                    // backup and reports the remaining minutes rounded down; for example 3.4
                    // minutes elapsed gives 15 - 3.4 = 11.6, reported as 11, and 14.5 elapsed
                    // reports 0.
                    TimeSpan span = DateTime.Now - BackupManager.lastTime;
                    if (15.0 > span.TotalMinutes)
                    {
                        result = new AjaxResult(0, string.Format(StringTable.Get(669988592), Math.Floor(15.0 - span.TotalMinutes)));
                    }
                    else
                    {
                        List<string> files = new List<string>();
                        List<string> folders = new List<string>();
                        // Only the argument is lower-cased; the looked-up key is compared exactly
                        // as stored.
                        if (!(string.IsNullOrEmpty(userDb) || !(StringTable.Get(669988385) == userDb.ToLower())))
                        {
                            files.Add(StringTable.Get(669988392));
                        }
                        if (!(string.IsNullOrEmpty(sysDb) || !(StringTable.Get(669988385) == sysDb.ToLower())))
                        {
                            files.Add(StringTable.Get(669988418));
                        }
                        if (!(string.IsNullOrEmpty(pageAll) || !(StringTable.Get(669988385) == pageAll.ToLower())))
                        {
                            // Asks another plugin, through PluginManager, for a DataSet with one
                            // empty-string argument and adds each row's path column from the first
                            // table as a file.
                            DataSet set = new PluginManager(StringTable.Get(669988443)).ExcuteMethod(StringTable.Get(669988452), new object[] { string.Empty }) as DataSet;
                            foreach (DataRow row in set.Tables[0].Rows)
                            {
                                files.Add(row[StringTable.Get(669988288)].ToString());
                            }
                        }
                        if (!(string.IsNullOrEmpty(fileAll) || !(StringTable.Get(669988385) == fileAll.ToLower())))
                        {
                            folders.Add(StringTable.Get(669988469));
                        }
                        // The cssAll file is added only when fileAll is off, so selecting both
                        // adds the folder alone.
                        if (!(string.IsNullOrEmpty(cssAll) || !(StringTable.Get(669988385) == cssAll.ToLower())))
                        {
                            if (string.IsNullOrEmpty(fileAll) || !(StringTable.Get(669988385) == fileAll.ToLower()))
                            {
                                files.Add(StringTable.Get(669988737));
                            }
                        }
                        if (!(string.IsNullOrEmpty(webconfig) || !(StringTable.Get(669988385) == webconfig.ToLower())))
                        {
                            files.Add(StringTable.Get(669988765));
                        }
                        IZip zip = new ZipManager();
                        // Timestamp, a three-character slice of an MD5 of a fixed prefix plus that
                        // timestamp, and the engine version are combined into the archive name.
                        string timestamp = DateTime.Now.ToString(StringTable.Get(669988780));
                        EngineManager manager = new EngineManager();
                        // Version text is built from the four EngineManager parts, major through
                        // revision.
                        string version = string.Format(StringTable.Get(669988801), manager.SoftMajor, manager.SoftMinor, manager.SoftBuild, manager.SoftRevision);
                        string fileName = string.Format(StringTable.Get(669988827), timestamp, SecurityHelper.GetMD5(StringTable.Get(669988856) + timestamp).Substring(0, 3), version);
                        // If no flag matched, empty file and folder arrays are passed as they are.
                        zip.ZipFile(files.ToArray(), folders.ToArray(), fileName, string.Empty, null, true, true, 5);
                        // Set only after ZipFile returns; a throw skips it, so a failed backup
                        // does not start the 15-minute wait.
                        BackupManager.lastTime = DateTime.Now;
                        result = new AjaxResult(1, string.Format(StringTable.Get(669988616), fileName));
                    }
                }
                catch (Exception exception)
                {
                    // The inner exception message is preferred when present; the nested try falls
                    // back to a fixed message if building the text fails, for example when
                    // GetNodeName rethrows.
                    try
                    {
                        if ((exception.InnerException != null) && !string.IsNullOrEmpty(exception.InnerException.Message))
                        {
                            // Exception messages go through GetNodeName as keys, so unless a
                            // message equals a language key its slot in the formatted text is an
                            // empty string.
                            result = new AjaxResult(0, string.Format(StringTable.Get(669988649), this.GetNodeName(StringTable.Get(669988668)), this.GetNodeName(exception.InnerException.Message)));
                        }
                        else
                        {
                            result = new AjaxResult(0, string.Format(StringTable.Get(669988649), this.GetNodeName(StringTable.Get(669988668)), this.GetNodeName(exception.Message)));
                        }
                    }
                    catch
                    {
                        result = new AjaxResult(0, this.GetNodeName(StringTable.Get(669988668)));
                    }
                }
            }
            else
            {
                result = new AjaxResult(2, this.getWarn());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// Stops the engine, then creates and deletes one directory with 30 ms pauses after each
        /// step; no exception is caught, so a failure propagates to the caller instead of returning
        /// JSON.
        /// </summary>
        public string Restart()
        {
            bool isRight = this._permit.Save();
            AjaxResult result = null;
            if (isRight)
            {
                EngineManager.Stop();
                IOHelper.DirectoryCreate(StringTable.Get(669988690));
                Thread.Sleep(30);
                IOHelper.DirectoryDelete(StringTable.Get(669988690));
                Thread.Sleep(30);
                result = new AjaxResult(1, StringTable.Get(669988702));
            }
            else
            {
                result = new AjaxResult(2, this.getWarn());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// bkName is formatted as it is into the archive path and extracted with overwrite; any
        /// exception answers code 0 with the same getWarn markup used for denial.
        /// </summary>
        public string RestoreFinish(string bkName)
        {
            bool isRight = this._permit.Save();
            AjaxResult result = null;
            if (isRight)
            {
                try
                {
                    IZip zip = new ZipManager();
                    zip.UnZipFileOverWrite(string.Format(StringTable.Get(669988723), bkName), string.Empty, null, true);
                    result = new AjaxResult(1, string.Format(StringTable.Get(669986949), bkName));
                }
                catch
                {
                    result = new AjaxResult(0, this.getWarn());
                }
            }
            else
            {
                result = new AjaxResult(2, this.getWarn());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// Steps run in a fixed order: stop the engine, remove directories, delete the remaining
        /// listed files, then extract a fixed archive with overwrite; extraction comes last so the
        /// deletion pass cannot remove the restored files.
        /// </summary>
        public string ResetFinish()
        {
            bool isRight = this._permit.Save();
            AjaxResult result = null;
            if (isRight)
            {
                try
                {
                    // Failures while stopping the engine or toggling the directory are swallowed
                    // so the reset carries on.
                    try
                    {
                        EngineManager.Stop();
                        IOHelper.DirectoryCreate(StringTable.Get(669986970));
                        Thread.Sleep(30);
                        IOHelper.DirectoryDelete(StringTable.Get(669986970));
                        Thread.Sleep(30);
                    }
                    catch
                    {
                    }
                    // These two deletions are also guarded, and both directories appear in
                    // excludes below.
                    try
                    {
                        IOHelper.DirectoryDelete(StringTable.Get(669988469));
                        IOHelper.DirectoryDelete(StringTable.Get(669986995));
                    }
                    catch
                    {
                    }
                    // Unlike the deletions above this one is unguarded, so a failure here jumps to
                    // the outer catch and skips the file deletion and the extraction.
                    IOHelper.DirectoryDelete(StringTable.Get(669987000));
                    List<string> patterns = new List<string>();
                    patterns.Add(StringTable.Get(669987017));
                    List<string> excludes = new List<string>();
                    excludes.Add(StringTable.Get(669987030));
                    excludes.Add(StringTable.Get(669987042));
                    excludes.Add(StringTable.Get(669987000));
                    excludes.Add(StringTable.Get(669987059));
                    excludes.Add(StringTable.Get(669986827));
                    excludes.Add(StringTable.Get(669986847));
                    excludes.Add(StringTable.Get(669986853));
                    excludes.Add(StringTable.Get(669986860));
                    excludes.Add(StringTable.Get(669988469));
                    excludes.Add(StringTable.Get(669986879));
                    excludes.Add(StringTable.Get(669986995));
                    // Lists files under the given root, leaving out the directories in excludes.
                    // Only those files are candidates for deletion below.
                    DataSet set = IOHelper.ExecuteQuery(string.Empty, patterns, null, excludes);
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        // A file is deleted only when its path contains no occurrence of one fixed
                        // substring and it still exists, so paths that have already vanished are
                        // skipped.
                        if ((StringHelper.GetCount(row[StringTable.Get(669988288)].ToString(), StringTable.Get(669986890)) == 0) && IOHelper.IsFileExist(row[StringTable.Get(669988288)].ToString()))
                        {
                            IOHelper.FileDelete(row[StringTable.Get(669988288)].ToString());
                        }
                    }
                    IZip zip = new ZipManager();
                    // The archive path comes from a format string with no arguments, so it is the
                    // same on every call.
                    zip.UnZipFileOverWrite(string.Format(StringTable.Get(669986898), new object[0]), string.Empty, null, true);
                    result = new AjaxResult(1, string.Format(StringTable.Get(669986930), new object[0]));
                }
                catch
                {
                    // Any uncaught failure from the unguarded steps returns code 0 with a fixed
                    // message.
                    result = new AjaxResult(0, StringTable.Get(669987207));
                }
            }
            else
            {
                result = new AjaxResult(2, this.getWarn());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// Prefixes the same style reference GetBackup uses, then picks one of two messages
        /// depending on whether UserManager reports a logged-in user.
        /// </summary>
        private string getWarn()
        {
            string absoluteRootPath = IOHelper.GetRelativeRootPath(StringTable.Get(669990032));
            IUser user = new UserManager();
            if (!user.IsLogin(null))
            {
                return (StringHelper.GetCssQuoteCode(string.Format(StringTable.Get(669989991), absoluteRootPath)) + StringTable.Get(669987216));
            }
            return (StringHelper.GetCssQuoteCode(string.Format(StringTable.Get(669989991), absoluteRootPath)) + StringTable.Get(669987195));
        }

        /// <summary>
        /// Forwards with an empty selectedKey and a null ddlOrRadio.
        /// </summary>
        private string getComPaging(ParamsType type, string id, string text, string value, int rsWidth, int maxRow, bool multiple)
        {
            return this.getComPaging(type, id, text, value, string.Empty, rsWidth, maxRow, multiple, null);
        }

        /// <summary>
        /// Forwards with a null ddlOrRadio.
        /// </summary>
        private string getComPaging(ParamsType type, string id, string text, string value, string selectedKey, int rsWidth, int maxRow, bool multiple)
        {
            return this.getComPaging(type, id, text, value, selectedKey, rsWidth, maxRow, multiple, null);
        }

        /// <summary>
        /// Forwards with an empty selectedKey.
        /// </summary>
        private string getComPaging(ParamsType type, string id, string text, string value, int rsWidth, int maxRow, bool multiple, List<string[]> ddlOrRadio)
        {
            return this.getComPaging(type, id, text, value, string.Empty, rsWidth, maxRow, multiple, ddlOrRadio);
        }

        /// <summary>
        /// Builds one form row: each branch opens with the same row-start string and closes with
        /// one or two closing strings. A type matching no branch returns an empty string.
        /// </summary>
        private string getComPaging(ParamsType type, string id, string text, string value, string selectedKey, int rsWidth, int maxRow, bool multiple, List<string[]> ddlOrRadio)
        {
            StringBuilder builder = new StringBuilder();
            // str holds an extra attribute only when multiple is false; every call in GetPaging
            // passes true, so str is empty there.
            string str = !multiple ? StringTable.Get(669987550) : string.Empty;
            if ((type == ParamsType.text) || (type == ParamsType.textarea))
            {
                builder.Append(StringTable.Get(669987565));
                builder.Append(string.Format(StringTable.Get(669987342), text));
                // text and textarea share this branch, and only they and number use rsWidth and
                // maxRow.
                builder.Append(string.Format(StringTable.Get(669987404), new object[] { id, value, rsWidth.ToString(), maxRow.ToString(), str }));
                builder.Append(StringTable.Get(669990379));
                return builder.ToString();
            }
            if (type == ParamsType.html)
            {
                builder.Append(StringTable.Get(669987565));
                builder.Append(string.Format(StringTable.Get(669987342), text));
                builder.Append(string.Format(StringTable.Get(669987809), value));
                builder.Append(StringTable.Get(669990379));
                return builder.ToString();
            }
            if (type == ParamsType.link)
            {
                builder.Append(StringTable.Get(669987565));
                builder.Append(string.Format(StringTable.Get(669987592), new object[0]));
                builder.Append(string.Format(StringTable.Get(669987667), new object[0]));
                builder.Append(string.Format(StringTable.Get(669987699), text, value));
                builder.Append(StringTable.Get(669990379));
                builder.Append(StringTable.Get(669990379));
                return builder.ToString();
            }
            if (type == ParamsType.checkbox)
            {
                builder.Append(StringTable.Get(669987565));
                builder.Append(string.Format(StringTable.Get(669987592), new object[0]));
                // The second argument picks one of two strings depending on whether value equals
                // the fixed key, and text goes last.
                object[] args = new object[] { id, (StringTable.Get(669989179) == value) ? StringTable.Get(669986296) : StringTable.Get(669986289), str, text };
                builder.Append(string.Format(StringTable.Get(669985847), args));
                builder.Append(StringTable.Get(669990379));
                return builder.ToString();
            }
            if (type == ParamsType.radio)
            {
                builder.Append(StringTable.Get(669987565));
                builder.Append(string.Format(StringTable.Get(669987342), text));
                // Same two-way choice as the checkbox branch, but the last slot gets selectedKey,
                // and text is shown in a separate label before it.
                object[] args = new object[] { id, (StringTable.Get(669989179) == value) ? StringTable.Get(669986296) : StringTable.Get(669986289), str, selectedKey };
                builder.Append(string.Format(StringTable.Get(669986056), args));
                builder.Append(StringTable.Get(669990379));
                return builder.ToString();
            }
            if (type == ParamsType.number)
            {
                builder.Append(StringTable.Get(669987565));
                builder.Append(string.Format(StringTable.Get(669987342), text));
                builder.Append(string.Format(StringTable.Get(669987667), new object[0]));
                // maxRow and rsWidth fill the second and fifth slots here, with value in the
                // fourth.
                builder.Append(string.Format(StringTable.Get(669986154), new object[] { id, maxRow.ToString(), str, value, rsWidth.ToString() }));
                builder.Append(StringTable.Get(669990379));
                builder.Append(StringTable.Get(669990379));
                return builder.ToString();
            }
            if (type == ParamsType.ddl)
            {
                builder.Append(StringTable.Get(669987565));
                builder.Append(string.Format(StringTable.Get(669987342), text));
                builder.Append(string.Format(StringTable.Get(669987667), new object[0]));
                builder.Append(string.Format(StringTable.Get(669986312), id, str));
                // ddlOrRadio must be non-null for this branch. Entries whose length is not exactly
                // two are skipped, and an option is marked when the lower-cased value equals its
                // first element exactly; value "Yes" marks an entry {"yes", ...} but not {"Yes",
                // ...}.
                foreach (string[] strArray in ddlOrRadio)
                {
                    if (2 == strArray.Length)
                    {
                        builder.Append(string.Format(StringTable.Get(669986353), strArray[0], strArray[1], (value.ToLower() == strArray[0]) ? StringTable.Get(669986398) : string.Empty));
                    }
                }
                // This branch does not return early; it falls through to the shared return after
                // closing the list and the row.
                builder.Append(StringTable.Get(669986413));
                builder.Append(StringTable.Get(669990379));
                builder.Append(StringTable.Get(669990379));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Localized name for the same key used as page title; empty if the current language has no
        /// such node.
        /// </summary>
        public string Name
        {
            get
            {
                return this.GetNodeName(StringTable.Get(669990797));
            }
        }
        /// <summary>
        /// Update, Install and Uninstall have empty bodies, so these calls perform no work for this
        /// plugin.
        /// </summary>
        public void Update(string version)
        {
        }

        public void Install()
        {
        }

        public void Uninstall()
        {
        }

        /// <summary>
        /// Constructs a Lang with the given culture and discards it; any effect comes from Lang's
        /// constructor.
        /// </summary>
        public void SetCulture(string lang)
        {
            new Lang(lang);
        }

        /// <summary>
        /// Creates a fresh Lang on each call and searches its list for the key; an empty list or a
        /// missing key gives an empty string, and any exception is replaced by a new one naming the
        /// key, without the original as inner exception.
        /// </summary>
        public string GetNodeName(string nodeKey)
        {
            try
            {
                Lang currCulture = new Lang();
                LangNode node = (currCulture.GetLangList().Count != 0) ? currCulture.GetLangList().Find(delegate (LangNode x) {
                    return x.Key == nodeKey;
                }) : null;
                return ((node == null) ? string.Empty : node.Name);
            }
            catch
            {
                throw new Exception(string.Format(StringTable.Get(669986429), nodeKey));
            }
        }

        /// <summary>
        /// Returns the list of a newly created Lang, so each call reads the current culture's nodes
        /// afresh.
        /// </summary>
        public LangList GetNodeList()
        {
            Lang currCulture = new Lang();
            return currCulture.GetLangList();
        }

        /// <summary>
        /// Registers two rights under the page title key; the second uses the same string for both
        /// of its last two arguments.
        /// </summary>
        public RightsList RegRights()
        {
            RightsList list = new RightsList();
            list.Add(new Rights(StringTable.Get(669990797), StringTable.Get(669986756), StringTable.Get(669986775)));
            list.Add(new Rights(StringTable.Get(669990797), StringTable.Get(669986788), StringTable.Get(669986788)));
            return list;
        }

        /// <summary>
        /// Returns null rather than an empty list, so no topbar channel is registered.
        /// </summary>
        public ChannelList RegTopbarChannel()
        {
            return null;
        }

        /// <summary>
        /// Registers four toolbar channels; the first gets 0 as its third argument and the other
        /// three get 1.
        /// </summary>
        public ChannelList RegToolbarChannel()
        {
            ChannelList list = new ChannelList();
            list.Add(new ChannelNode(StringTable.Get(669986801), StringTable.Get(669986566), 0, null));
            list.Add(new ChannelNode(StringTable.Get(669986597), StringTable.Get(669986614), 1, null));
            list.Add(new ChannelNode(StringTable.Get(669986644), StringTable.Get(669986665), 1, null));
            list.Add(new ChannelNode(StringTable.Get(669984911), StringTable.Get(669984924), 1, null));
            return list;
        }
    }
}
