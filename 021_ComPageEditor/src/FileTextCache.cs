using System;
using System.Web;
using System.Collections.Generic;
using Any;
using Any.Helper;
using Any.IO;
using Any.Model;
using Com_PageEditor;

/// <summary>
/// Caches template file text per lowercased path in one static dictionary shared by every instance,
/// so edits made through any instance are seen by all.
/// </summary>
internal sealed class FileTextCache
{
    private static Dictionary<string, string> UIXmlCache = new Dictionary<string, string>();
    public string ReadFileText(string xmlpath)
    {
        // Keys are lowercased so paths that differ only in case share one cache entry; the file
        // is read under the path as given (Linux paths keep their case).
        string key = xmlpath.ToLower();
        if (UIXmlCache.ContainsKey(key))
        {
            return UIXmlCache[key];
        }
        else
        {
            string _str = IOHelper.GetFileText(xmlpath);
            // Text is read from disk only on the first request for a path; later reads return the
            // cached copy even if the file changes on disk.
            UIXmlCache.Add(key, _str);
            return _str;

        }
    }
    public void WriteFileText(string xmlpath, string xmltext, bool needbackup)
    {
        WriteFileText(xmlpath, xmltext, true, needbackup);
    }
    /// <summary>
    /// The cache entry is replaced before the disk write, so the cache holds the new text even if
    /// FileUpdateText throws.
    /// </summary>
    public void WriteFileText(string xmlpath, string xmltext, bool isRefreshDom, bool needbackup)
    {
        string key = xmlpath.ToLower();
        if (UIXmlCache.ContainsKey(key))
        {
            UIXmlCache[key] = xmltext;
        }
        else
        {
            UIXmlCache.Add(key, xmltext);
        }
        IOHelper.FileUpdateText(xmlpath, xmltext, isRefreshDom);
    }
    /// <summary>
    /// Returns null when no node matches modu, the matching node is not SELECT, or no option's
    /// second element equals pavalue.
    /// </summary>
    public string FindProValue(List<ModuleProNode> childnodes, string modu, string pavalue)
    {
        string url = null;
        foreach (ModuleProNode cNode in childnodes)
        {
            if (cNode.Name.ToUpper() == modu.ToUpper())
            {
                if (cNode.Type == ParamsType.SELECT)
                {
                    foreach (string[] vs in cNode.SelectDefaultValues)
                    {
                        if (vs[1] == pavalue)
                        {
                            url = vs[0];
                            break;
                        }
                    }

                }
                // Stops after the first node whose name matches ignoring case, so later nodes with
                // the same name are never searched.
                break;
            }
        }
        return url;
    }

    public ModuleStuctNode BuildModuleStruct(string xmlpath, string modu, string setType, string json)
    {
        string ss = ReadFileText(xmlpath);
        TextManager _textM = new TextManager();
        Dictionary<string, ModuleNode> _dict = ModuleManager.GetModules();
        ModuleKey _op = new ModuleKey(modu);
        // Throws KeyNotFoundException when the module key is not registered in ModuleManager.
        ModuleNode node = _dict[_op.GetKey()];
        TempClear xs = _textM.Test(ss, String.Format(LangResource.MODULE_CODE_TEMPS, modu));
        // setType is matched against property names; a SELECT option with the given value supplies
        // its first element, which is used as is without encoding.
        string _jsonvalue = FindProValue(node.ProList, setType, json);
        if (_jsonvalue != null)
            json = _jsonvalue;
        else
        {
            // Values that are not SELECT options have these markers replaced and are URL encoded
            // before being written into the template.
            json = json.Replace(LangResource.TXT_YUMING1, LangResource.TXT_JIAHAO2).Replace(LangResource.TXT_SHUXIAN, "&").Replace(LangResource.TXT_BAO1, "&");
            json = UrlHelper.GetUrlEncode(json);
        }
        // ss takes the rewritten text, while the fields below are all read back from xs through
        // Second.
        ss = xs.ThirdClear(LangResource.MODULE_JSON_CONTENTS1, setType, json).ToString();

        string smodule = xs.Second(LangResource.MODULE_JSON_CONTENTS2).ToString();
        string smodulej = xs.Second(LangResource.MODULE_JSON_CONTENTS3).ToString();
        string smods_ = xs.Second(LangResource.MODULE_JSON_CONTENTS7).ToString();
        string sapndheader = xs.Second(LangResource.MODULE_JSON_CONTENTS8).ToString();
        string sname = xs.Second(LangResource.MODULE_JSON_CONTENTS9).ToString();
        string scontents = xs.Second(LangResource.MODULE_JSON_CONTENTS1).ToString();
        string soptions = xs.Second(LangResource.MODULE_JSON_CONTENTS4).ToString();
        string soptext = xs.Second(LangResource.MODULE_JSON_CONTENTS6).ToString();
        string sshowopt = xs.Second(LangResource.MODULE_JSON_CONTENTS5).ToString();
        string sjson = xs.Second(LangResource.MODULE_JSON_CONTENTS10).ToString();

        return new ModuleStuctNode(modu, smodule, smodulej, smods_, sapndheader, soptions, soptext, sshowopt, sname, scontents, sjson, ss);
    }
    public ModuleStuctNode BuildModuleStructByType(string xmlpath, string modu, string setType, string json)
    {
        string ss = ReadFileText(xmlpath);
        TextManager xp = new TextManager();
        Dictionary<string, ModuleNode> _dict = ModuleManager.GetModules();
        ModuleKey _op = new ModuleKey(modu);
        ModuleNode node = _dict[_op.GetKey()];
        TempClear xs = xp.Test(ss, String.Format(LangResource.MODULE_CODE_TEMPS, modu));
        string val = string.Empty;
        // Only the listed point types change the template; any other setType leaves ss as the raw
        // file text.
        switch (setType)
        {
            case LangResource.TXT_POINT:
            case LangResource.TXT_POINT_LOCATION:
            case LangResource.TXT_POINT_CHANGE:
            case LangResource.TXT_POINT_NEW:
            case LangResource.TXT_POINT_CONT:
            case LangResource.TXT_POINT_AD:
                json = json.Replace(LangResource.TXT_YUMING1, LangResource.TXT_JIAHAO2).Replace(LangResource.TXT_SHUXIAN, "&").Replace(LangResource.TXT_BAO1, "&");
                json = UrlHelper.GetUrlEncode(json);
                // The setting name is setType lowercased with the TXT_POINT1 text removed.
                val = setType.ToLower().Replace(LangResource.TXT_POINT1, string.Empty);
                ss = xs.Second(val, json).ToString();
                break;
            // TXT_POINT_TEXT writes json without the replacements or URL encoding used by the
            // other point types.
            case LangResource.TXT_POINT_TEXT:
                val = setType.ToLower().Replace(LangResource.TXT_POINT1, string.Empty);
                ss = xs.Second(val, json).ToString();
                break;

            default:
                break;
        }
        string smodule = xs.Second(LangResource.MODULE_JSON_CONTENTS2).ToString();
        string smodulej = xs.Second(LangResource.MODULE_JSON_CONTENTS3).ToString();
        string smods_ = xs.Second(LangResource.MODULE_JSON_CONTENTS7).ToString();
        string sapndheader = xs.Second(LangResource.MODULE_JSON_CONTENTS8).ToString();
        string sname = xs.Second(LangResource.MODULE_JSON_CONTENTS9).ToString();
        string scontents = xs.Second(LangResource.MODULE_JSON_CONTENTS1).ToString();
        string soptions = xs.Second(LangResource.MODULE_JSON_CONTENTS4).ToString();
        string soptext = xs.Second(LangResource.MODULE_JSON_CONTENTS6).ToString();
        string sshowopt = xs.Second(LangResource.MODULE_JSON_CONTENTS5).ToString();
        string sjson = xs.Second(LangResource.MODULE_JSON_CONTENTS10).ToString();

        return new ModuleStuctNode(modu, smodule, smodulej, smods_, sapndheader, soptions, soptext, sshowopt, sname, scontents, sjson, ss);
    }

    public string UpdateSetting(string xmlpath, string modu, string setType, string temppath)
    {
        string ss = ReadFileText(xmlpath);
        TextManager xp = new TextManager();
        new ModuleKey(modu);
        TempClear xs = xp.Test(ss, String.Format(LangResource.MODULE_CODE_DEL, modu));
        string val = string.Empty;
        switch (setType.ToLower())
        {
            case LangResource.ONLY_JSON:
                // An empty or null temppath writes BR_TEMP instead of a formatted value.
                val = string.IsNullOrEmpty(temppath) ? LangResource.BR_TEMP : string.Format(LangResource.MODULE_CODE_DEL_JSON, temppath);
                ss = xs.Second(setType, val).ToString();
                break;
            default:
                break;
        }
        // The result is written back to disk with isRefreshDom true and needbackup false, even
        // when setType matched no case.
        WriteFileText(xmlpath, ss, false);
        // Returns an empty string when setType is not ONLY_JSON.
        return val;
    }

}
