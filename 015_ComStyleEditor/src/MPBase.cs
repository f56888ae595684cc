using System;
using System.Collections.Generic;
using System.Linq;
using Any.Helper;

namespace Com_StyleEditor
{
    /// <summary>
    /// A style sheet of the site by its name: the file "name.css" in the style folder, beside the
    /// main sheet (StyleEditorData reads the same files). A catalog path given with a style is only
    /// the path its index row is shown under.
    /// </summary>
    public class MPBase
    {
        /// <summary>
        /// The sheet's text, empty when there is none.
        /// </summary>
        public string GetCss(string name)
        {
            return IOHelper.GetFileText(GetPath(name));
        }

        /// <summary>
        /// Writes the sheet. With isRefresh (a style was added or removed) the rows kept of the
        /// sheets are dropped, so the list shows the change at once.
        /// </summary>
        public void Set(string name, string text, bool isRefresh)
        {
            IOHelper.FileUpdateText(GetPath(name), text, isRefresh);
            if (isRefresh)
            {
                new StyleEditorData().ClearFromCache(Const.DataBaseAlisaName);
            }
        }

        /// <summary>
        /// The style's row as the list shows it (JSON), empty when the sheet has no such style.
        /// </summary>
        public string GetRowToKey(string name, string catalogPath, string styleName)
        {
            string[] row = StyleEditorData.FindRow(GetPath(name), styleName);
            if (null == row)
            {
                return string.Empty;
            }
            Dictionary<string, string> index = new Dictionary<string, string>();
            index.Add("StyleName", row[0]);
            index.Add("PageFileEntity", string.Format(Const.CodeTwoParam, catalogPath, row[0]));
            index.Add("PageFileNo", row[2]);
            index.Add("PageFileSize", row[1].Length.ToString());
            return ConvertHelper.GetJsonFromObject(index);
        }

        /// <summary>
        /// The name of the style with the number or name given, empty when there is none.
        /// </summary>
        public string GetRowToStyleName(string name, string catalogPath, string id)
        {
            string[] row = StyleEditorData.FindRow(GetPath(name), id);
            return null == row ? string.Empty : row[0];
        }

        private static string GetPath(string name)
        {
            return StyleEditorData.GetSheetPath(Const.DataBaseAlisaName, name);
        }
    }

    /// <summary>
    /// The same sheets under the names the selector editor (SaveCss, GetStyleID) gives them:
    /// Finder reads a sheet, Coding writes it, Chase finds a style's name.
    /// </summary>
    public class JsonDocument : MPBase
    {
        public string Finder(string name)
        {
            return GetCss(name);
        }

        public void Coding(string name, string text, bool isRefresh)
        {
            Set(name, text, isRefresh);
        }

        public string Chase(string name, string catalogPath, string styleID)
        {
            return GetRowToStyleName(name, catalogPath, styleID);
        }
    }

    /// <summary>
    /// A sheet read for the property panel: its text, or its rules of one kind.
    /// </summary>
    public class CssManager
    {
        public string GetCss(string name)
        {
            return new MPBase().GetCss(name);
        }

        /// <summary>
        /// [name, body] of each of the sheet's styles whose name holds both the kind and
        /// the style name (case aside; an empty one holds for all).
        /// </summary>
        public List<string[]> GetCss(string name, string cssType, string styleName)
        {
            return StyleEditorData.GetRows(StyleEditorData.GetSheetPath(Const.DataBaseAlisaName, name))
                .Where(r => Holds(r[0], cssType) && Holds(r[0], styleName))
                .Select(r => new string[] { r[0], r[1] }).ToList();
        }

        private static bool Holds(string name, string part)
        {
            return string.IsNullOrEmpty(part) || -1 != name.IndexOf(part, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// The sheets read for the global classes' panel, as CssManager reads them.
    /// </summary>
    public class TempClearManager : CssManager
    {
        public string GetHelpContent(string name)
        {
            return GetCss(name);
        }

        public List<string[]> GetHelpContent(string name, string cssType, string styleName)
        {
            return GetCss(name, cssType, styleName);
        }
    }
}
