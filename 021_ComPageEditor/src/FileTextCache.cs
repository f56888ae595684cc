/*
 * Keeps one in-memory copy of each page file's text, shared by every instance and keyed by
 * lowercased path, so a path is read from disk once and later reads come from memory.
 * WriteFileText updates both the cache and the file. The two Build methods read a page through the
 * cache, find one module's template by item id and apply a single setting change. They return a
 * ModuleStuctNode with the module's layout fields and the changed page text, but neither cache nor
 * file is changed by them. UpdateSetting edits a page and saves it back through WriteFileText.
 */
using System;
using System.Web;
using System.Collections.Generic;
using Any;
using Any.Helper;
using Any.IO;
using Any.Model;
using Com_PageEditor;

internal sealed class FileTextCache
{
    /// <summary>
    /// Entries are never removed here, so a file changed by other means keeps returning its cached
    /// text.
    /// </summary>
    private static Dictionary<string, string> UIXmlCache = new Dictionary<string, string>();
    // Requests may run at once, so every look-up and change of UIXmlCache is made under this lock.
    private static readonly object UIXmlCacheLock = new object();
    public string ReadFileText(string xmlpath)
    {
        // Keys are lowercased so paths that differ only in case share one cache entry; the file
        // is read under the path as given (Linux paths keep their case).
        string key = xmlpath.ToLower();
        lock (UIXmlCacheLock)
        {
            if (UIXmlCache.ContainsKey(key))
            {
                return UIXmlCache[key];
            }
            else
            {
                // The disk read happens while the lock is held, so readers of other paths wait for
                // it; if GetFileText throws, nothing is added and the next call reads again.
                string _str = IOHelper.GetFileText(xmlpath);
                UIXmlCache.Add(key, _str);
                return _str;

            }
        }
    }
    public void WriteFileText(string xmlpath, string xmltext, bool needbackup)
    {
        // Always passes isRefreshDom as true.
        WriteFileText(xmlpath, xmltext, true, needbackup);
    }
    public void WriteFileText(string xmlpath, string xmltext, bool isRefreshDom, bool needbackup)
    {
        string key = xmlpath.ToLower();
        // The cache is updated before the file write, so if FileUpdateText throws, the cache
        // already holds the new text.
        lock (UIXmlCacheLock)
        {
            if (UIXmlCache.ContainsKey(key))
            {
                UIXmlCache[key] = xmltext;
            }
            else
            {
                UIXmlCache.Add(key, xmltext);
            }
        }
        IOHelper.FileUpdateText(xmlpath, xmltext, isRefreshDom);
    }
    /// <summary>
    /// Returns null when no node matches proName, the matching node is not SELECT, or no option's
    /// second element equals optionText.
    /// </summary>
    public string FindProValue(List<ModuleProNode> proList, string proName, string optionText)
    {
        string optionValue = null;
        foreach (ModuleProNode cNode in proList)
        {
            // Names match regardless of case: "Size" matches "SIZE". The first matching name ends
            // the search at the outer break, whether or not an option matched.
            if (cNode.Name.ToUpper() == proName.ToUpper())
            {
                if (cNode.Type == ParamsType.SELECT)
                {
                    foreach (string[] vs in cNode.SelectDefaultValues)
                    {
                        // Element 1 is compared exactly, case included, and element 0 is returned.
                        // For options ["1","Left"] and ["2","Right"], optionText "Right" gives
                        // "2".
                        if (vs[1] == optionText)
                        {
                            optionValue = vs[0];
                            break;
                        }
                    }

                }
                break;
            }
        }
        return optionValue;
    }

    /// <summary>
    /// Stores value as the module attribute named setType. If setType is a SELECT property, the
    /// display text is first turned into its option value; otherwise the text gets the replacements
    /// and URL encoding below.
    /// </summary>
    public ModuleStuctNode BuildModuleStruct(string xmlpath, string itemId, string setType, string value)
    {
        string pageText = ReadFileText(xmlpath);
        TextManager textManager = new TextManager();
        Dictionary<string, ModuleNode> modules = ModuleManager.GetModules();
        ModuleKey moduleKey = new ModuleKey(itemId);
        // Throws KeyNotFoundException when no module has the key built from itemId.
        ModuleNode node = modules[moduleKey.GetKey()];
        TempClear moduleTemp = textManager.Test(pageText, String.Format(LangResource.MODULE_CODE_TEMPS, itemId));
        string optionValue = FindProValue(node.ProList, setType, value);
        // A value found among the SELECT options is stored as is, without the replacements or
        // encoding.
        if (optionValue != null)
            value = optionValue;
        else
        {
            value = value.Replace(LangResource.TXT_YUMING1, LangResource.TXT_JIAHAO2).Replace(LangResource.TXT_SHUXIAN, "&").Replace(LangResource.TXT_BAO1, "&");
            value = UrlHelper.GetUrlEncode(value);
        }
        // pageText takes the rewritten text, while the fields below are all read back from
        // moduleTemp through Second.
        pageText = moduleTemp.ThirdClear(LangResource.MODULE_ATTR, setType, value).ToString();

        string parent = moduleTemp.Second(LangResource.MODULE_PARENT).ToString();
        string parentIndex = moduleTemp.Second(LangResource.MODULE_PARENT_INDEX).ToString();
        string rowspan = moduleTemp.Second(LangResource.MODULE_ROWSPAN).ToString();
        string colspan = moduleTemp.Second(LangResource.MODULE_COLSPAN).ToString();
        string classes = moduleTemp.Second(LangResource.MODULE_CLASSES).ToString();
        string attr = moduleTemp.Second(LangResource.MODULE_ATTR).ToString();
        string width = moduleTemp.Second(LangResource.MODULE_WIDTH).ToString();
        string height = moduleTemp.Second(LangResource.MODULE_HEIGHT).ToString();
        string styles = moduleTemp.Second(LangResource.MODULE_STYLES).ToString();
        string start = moduleTemp.Second(LangResource.MODULE_START).ToString();

        // Neither the cache nor the file is changed here; the new text exists only in the returned
        // node.
        return new ModuleStuctNode(itemId, parent, parentIndex, rowspan, colspan, width, height, styles, classes, attr, start, pageText);
    }
    /// <summary>
    /// Same look-up and field read-out as BuildModuleStruct, but setType chooses which point
    /// setting to rewrite through Second rather than a module attribute.
    /// </summary>
    public ModuleStuctNode BuildModuleStructByType(string xmlpath, string itemId, string setType, string value)
    {
        string pageText = ReadFileText(xmlpath);
        TextManager textManager = new TextManager();
        Dictionary<string, ModuleNode> modules = ModuleManager.GetModules();
        ModuleKey moduleKey = new ModuleKey(itemId);
        ModuleNode node = modules[moduleKey.GetKey()];
        TempClear moduleTemp = textManager.Test(pageText, String.Format(LangResource.MODULE_CODE_TEMPS, itemId));
        string settingName = string.Empty;
        // Only the listed point types change the template; any other setType leaves pageText as
        // the raw file text.
        switch (setType)
        {
            case LangResource.TXT_POINT:
            case LangResource.TXT_POINT_LOCATION:
            case LangResource.TXT_POINT_CHANGE:
            case LangResource.TXT_POINT_NEW:
            case LangResource.TXT_POINT_CONT:
            case LangResource.TXT_POINT_AD:
                value = value.Replace(LangResource.TXT_YUMING1, LangResource.TXT_JIAHAO2).Replace(LangResource.TXT_SHUXIAN, "&").Replace(LangResource.TXT_BAO1, "&");
                value = UrlHelper.GetUrlEncode(value);
                // The key passed to Second is setType lowercased with every TXT_POINT1 occurrence
                // removed.
                settingName = setType.ToLower().Replace(LangResource.TXT_POINT1, string.Empty);
                pageText = moduleTemp.Second(settingName, value).ToString();
                break;
            // TXT_POINT_TEXT writes value without the replacements or URL encoding used by the
            // other point types.
            case LangResource.TXT_POINT_TEXT:
                settingName = setType.ToLower().Replace(LangResource.TXT_POINT1, string.Empty);
                pageText = moduleTemp.Second(settingName, value).ToString();
                break;

            default:
                break;
        }
        string parent = moduleTemp.Second(LangResource.MODULE_PARENT).ToString();
        string parentIndex = moduleTemp.Second(LangResource.MODULE_PARENT_INDEX).ToString();
        string rowspan = moduleTemp.Second(LangResource.MODULE_ROWSPAN).ToString();
        string colspan = moduleTemp.Second(LangResource.MODULE_COLSPAN).ToString();
        string classes = moduleTemp.Second(LangResource.MODULE_CLASSES).ToString();
        string attr = moduleTemp.Second(LangResource.MODULE_ATTR).ToString();
        string width = moduleTemp.Second(LangResource.MODULE_WIDTH).ToString();
        string height = moduleTemp.Second(LangResource.MODULE_HEIGHT).ToString();
        string styles = moduleTemp.Second(LangResource.MODULE_STYLES).ToString();
        string start = moduleTemp.Second(LangResource.MODULE_START).ToString();

        return new ModuleStuctNode(itemId, parent, parentIndex, rowspan, colspan, width, height, styles, classes, attr, start, pageText);
    }

    /// <summary>
    /// Changes the template formatted from MODULE_CODE_DEL with itemId, and only when lowercased
    /// setType equals ONLY_JSON. The page text is written back for every setType, unchanged in the
    /// default case. The method returns the value written, or an empty string when nothing was
    /// changed.
    /// </summary>
    public string UpdateSetting(string xmlpath, string itemId, string setType, string value)
    {
        string pageText = ReadFileText(xmlpath);
        TextManager textManager = new TextManager();
        TempClear itemTemp = textManager.Test(pageText, String.Format(LangResource.MODULE_CODE_DEL, itemId));
        string val = string.Empty;
        // The match uses lowercased setType, but Second receives setType in its original case.
        switch (setType.ToLower())
        {
            case LangResource.ONLY_JSON:
                // An empty or null value writes BR_TEMP instead of a formatted value.
                val = string.IsNullOrEmpty(value) ? LangResource.BR_TEMP : string.Format(LangResource.MODULE_CODE_DEL_JSON, value);
                pageText = itemTemp.Second(setType, val).ToString();
                break;
            default:
                break;
        }
        // The three-argument overload sets isRefreshDom true and needbackup false, and it also
        // replaces the cached text.
        WriteFileText(xmlpath, pageText, false);
        return val;
    }

}
