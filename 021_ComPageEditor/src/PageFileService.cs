/*
 * Builds, edits, copies and deletes a site's page files, and rewrites one shared stylesheet whose
 * path is a fixed StringDecoder string; it also loads the site's page list as a DataSet and pages
 * it. Methods that work on an existing page build its path from folder and lower-cased name, and
 * return false or null when that page is missing or any exception is thrown. Page edits chain
 * TextManager.Test calls, each taking the text the previous one produced. Stylesheet edits pass
 * one CSS string through SetStyleProperty, ApplyStyleRule or ApplyAlternateStyleRule and write it
 * once at the end. Some methods save the page text; others save only the stylesheet and return the
 * edited page text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Data;
using Any;
using Any.Model;
using Any.Helper;
using Any.IO;

/// <summary>
/// There are no fields and the constructor is empty, so nothing is kept between calls. Each public
/// method builds its own paths and its own TextManager, and calls affect each other only through
/// the files they read and write.
/// </summary>
internal sealed class PageFileService
{
    public PageFileService()
    {
    }

    /// <summary>
    /// Builds the site's data path by formatting site into a StringDecoder template and passing the
    /// result through IOHelper.GetCorrectPath. It then queries that path with one select field and
    /// one order field. Filtering and ordering for paging are built in GetPagedData and applied to
    /// the set returned here.
    /// </summary>
    public DataSet LoadDataSet(string site, string orderBy, bool descending, string where)
    {
        string path = IOHelper.GetCorrectPath(string.Format(StringDecoder.GetString(-1346396362), site), false);
        // Each list holds a single fixed StringDecoder field name, and ExecuteQuery gets null as
        // its third argument.
        List<string> selectFields = new List<string>();
        selectFields.Add(StringDecoder.GetString(-1346397125));
        List<string> orderFields = new List<string>();
        orderFields.Add(StringDecoder.GetString(-1346379379));
        return IOHelper.ExecuteQuery(path, selectFields, null, orderFields);
    }

    /// <summary>
    /// Loads the whole set and turns where and orderBy into a filter string and a sort string.
    /// ConvertHelper.GetPagingFromDataSet then cuts one page out of the set and writes the total
    /// count of matching rows into recordCount.
    /// </summary>
    public DataSet GetPagedData(string site, int pageSize, int pageIndex, string orderBy, bool descending, string where, ref int recordCount)
    {
        DataSet data = this.LoadDataSet(site, orderBy, descending, where);
        // A null or empty where gives a null filter. Any other text is formatted into a fixed
        // template exactly as given.
        string filter = string.IsNullOrEmpty(where) ? null : string.Format(StringDecoder.GetString(-1346379367), where);
        // An empty orderBy selects a fixed default sort. Otherwise orderBy and one of two fixed
        // direction strings, chosen by descending, are formatted into a template. Example: orderBy
        // "x" with descending false uses "x" and the first of the two direction strings.
        string order = string.IsNullOrEmpty(orderBy) ? StringDecoder.GetString(-1346379324) : string.Format(StringDecoder.GetString(-1346379295), orderBy, ((!descending) ? StringDecoder.GetString(-1346379265) : StringDecoder.GetString(-1346379318)));
        // orderBy is null-coalesced before ToLower, so a null value does not throw. When its
        // lower-cased form differs from one fixed string, a fixed secondary sort clause is
        // appended to the order.
        if (StringDecoder.GetString(-1346379309) != (orderBy ?? string.Empty).ToLower())
        {
            order += StringDecoder.GetString(-1346379740);
        }
        // The argument order differs here: this method takes pageSize before pageIndex, but
        // GetPagingFromDataSet receives pageIndex first.
        return ConvertHelper.GetPagingFromDataSet(data, pageIndex, pageSize, filter, order, ref recordCount);
    }

    /// <summary>
    /// Returns the column names of the first table, in column order. A null set, or a set with no
    /// tables, throws here because nothing is checked first.
    /// </summary>
    public static List<string> GetColumnNames(DataSet dataSet)
    {
        List<string> names = new List<string>();
        foreach (DataColumn column in dataSet.Tables[0].Columns)
        {
            names.Add(column.ColumnName);
        }
        return names;
    }

    /// <summary>
    /// Creates a new page file from fixed StringDecoder fragments. The only variable parts are
    /// title, keywords, description and a prefix that depends on how deep the folder is. It returns
    /// false without writing when the target already exists, and false on any exception, which
    /// includes a null folder.
    /// </summary>
    public bool WritePageFile(string folder, string fileName, string title, string keywords, string description)
    {
        bool written;
        try
        {
            // Backslashes become '/' so that depth is counted the same way for either separator
            // style. Example: a\b/c becomes a/b/c, splits into 3 segments, and the loop adds the
            // prefix fragment 2 times. An empty folder gives one segment and an empty prefix. A
            // trailing '/' adds one more segment and so one more fragment.
            string normalized = folder.Replace('\\', '/');
            char[] separators = new char[1];
            separators[0] = '/';
            string[] segments = normalized.Split(separators);
            string relativePrefix = string.Empty;
            for (int index = 0; index < segments.Length - 1; index++)
            {
                relativePrefix += StringDecoder.GetString(-1346399996);
            }
            // Content appears in the file in the order of these Append calls. One fragment is
            // appended repeatedly between the parts.
            StringBuilder content = new StringBuilder();
            content.Append(string.Format(StringDecoder.GetString(-1346379765), relativePrefix));
            content.Append(StringDecoder.GetString(-1346400989));
            content.Append(StringDecoder.GetString(-1346379689));
            content.Append(StringDecoder.GetString(-1346379561));
            content.Append(StringDecoder.GetString(-1346400989));
            content.Append(StringDecoder.GetString(-1346371815));
            content.Append(StringDecoder.GetString(-1346400989));
            // Apart from the prefix, only title, keywords and description come from the caller.
            // string.Format inserts them as given: braces inside them are copied literally, and a
            // null becomes empty text.
            content.Append(string.Format(StringDecoder.GetString(-1346371728), title));
            content.Append(StringDecoder.GetString(-1346400989));
            content.Append(string.Format(StringDecoder.GetString(-1346371751), keywords));
            content.Append(string.Format(StringDecoder.GetString(-1346371703), description));
            content.Append(StringDecoder.GetString(-1346371610));
            content.Append(StringDecoder.GetString(-1346372059));
            content.Append(StringDecoder.GetString(-1346371999));
            content.Append(StringDecoder.GetString(-1346371931));
            content.Append(StringDecoder.GetString(-1346371856));
            content.Append(StringDecoder.GetString(-1346400989));
            content.Append(StringDecoder.GetString(-1346372298));
            content.Append(StringDecoder.GetString(-1346400989));
            content.Append(StringDecoder.GetString(-1346372348));
            content.Append(StringDecoder.GetString(-1346400989));
            // string.Format still parses a template even with no arguments. Doubled braces in
            // these templates therefore come out single, and any placeholder in them would throw,
            // which the catch turns into false.
            content.Append(string.Format(StringDecoder.GetString(-1346372335)));
            content.Append(string.Format(StringDecoder.GetString(-1346372280)));
            content.Append(StringDecoder.GetString(-1346400989));
            content.Append(StringDecoder.GetString(-1346400843));
            content.Append(StringDecoder.GetString(-1346400843));
            content.Append(StringDecoder.GetString(-1346400989));
            content.Append(StringDecoder.GetString(-1346377573));
            content.Append(StringDecoder.GetString(-1346400989));
            content.Append(StringDecoder.GetString(-1346388068));
            content.Append(StringDecoder.GetString(-1346400989));
            content.Append(StringDecoder.GetString(-1346372190));
            // The target name is folder, a fixed joining string, fileName and a fixed suffix, in
            // that order.
            fileName = folder + StringDecoder.GetString(-1346372176) + fileName + StringDecoder.GetString(-1346391190);
            // Here the whole path is lower-cased, folder included, whereas the edit methods below
            // lower-case only the name. Every occurrence of one fixed string is then replaced by
            // the suffix string.
            fileName = fileName.ToLower().Replace(StringDecoder.GetString(-1346396179), StringDecoder.GetString(-1346391190));
            // An existing page is never overwritten: this returns false before any write happens.
            if (System.IO.File.Exists(IOHelper.GetAbsolutePath(fileName)))
            {
                return false;
            }
            // This write passes the flag false. Every other FileUpdateText call in this class
            // passes true.
            IOHelper.FileUpdateText(fileName, content.ToString(), false);
            written = true;
        }
        catch
        {
            written = false;
        }
        return written;
    }

    /// <summary>
    /// Rewrites an existing page's title, keywords, description and three class attributes, then
    /// saves the page. It then edits the shared stylesheet: three properties of one fixed selector,
    /// and the ApplyStyleRule property for seven fixed selectors, all set to themeValue. The page
    /// is saved before the stylesheet is read, so an exception in the stylesheet part returns false
    /// after the page has already changed. A null backgroundValue throws at the marker test and
    /// ends this way.
    /// </summary>
    public bool UpdatePageFile(string folder, string fileName, string title, string themeValue, string cssClass, string bodyClass, string backgroundValue, string secondStyleValue, string thirdStyleValue, string keywords, string description)
    {
        bool updated;
        try
        {
            // With a null or empty folder, the path is the name alone; otherwise folder and name
            // are joined by the fixed joining string. The name is lower-cased, every occurrence of
            // the suffix is removed, and the suffix is added once, so a name given with or without
            // it resolves to the same file. The folder keeps its case.
            string filePath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + fileName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(filePath)))
            {
                return false;
            }
            TextManager textManager = new TextManager();
            string text = IOHelper.GetFileText(filePath);
            // Each Test chain works on the output of the one before it. Keywords and description
            // use one attribute key on two different targets. cssClass is written to two targets,
            // and bodyClass to a third.
            text = textManager.Test(text, StringDecoder.GetString(-1346389648)).Frist(title).ToString();
            text = textManager.Test(text, StringDecoder.GetString(-1346392014)).Second(StringDecoder.GetString(-1346392047), keywords).ToString();
            text = textManager.Test(text, StringDecoder.GetString(-1346391953)).Second(StringDecoder.GetString(-1346392047), description).ToString();
            text = textManager.Test(text, StringDecoder.GetString(-1346391613)).Second(StringDecoder.GetString(-1346390445), cssClass).ToString();
            text = textManager.Test(text, StringDecoder.GetString(-1346372216)).Second(StringDecoder.GetString(-1346390445), cssClass).ToString();
            text = textManager.Test(text, StringDecoder.GetString(-1346392023)).Second(StringDecoder.GetString(-1346390445), bodyClass).ToString();
            // The page is written with the flag true before any stylesheet work starts.
            IOHelper.FileUpdateText(filePath, text, true);
            // Every stylesheet edit in this class reads and writes this one fixed path, so edits
            // made for any page change the same file.
            string stylePath = StringDecoder.GetString(-1346397106);
            string styleText = IOHelper.GetFileText(stylePath);
            bool found = false;
            string changed = string.Empty;
            // A background value that contains one fixed marker but not a second one is wrapped in
            // a template before it is stored; any other value is stored as given. Both tests
            // lower-case the value first, so the letter case of the value does not matter.
            if (-1 != backgroundValue.ToLower().IndexOf(StringDecoder.GetString(-1346399896)) && -1 == backgroundValue.ToLower().IndexOf(StringDecoder.GetString(-1346372194)))
            {
                changed = this.SetStyleProperty(styleText, StringDecoder.GetString(-1346397014), StringDecoder.GetString(-1346397019), string.Format(StringDecoder.GetString(-1346372202), backgroundValue), ref found);
                // The edited text is kept when the property already existed or the value is
                // non-empty. Example: found false with "" leaves the stylesheet untouched; found
                // true with "" sets the existing property to ""; found false with "v" inserts the
                // property.
                if (found || !string.IsNullOrEmpty(backgroundValue))
                {
                    styleText = changed;
                }
            }
            else
            {
                changed = this.SetStyleProperty(styleText, StringDecoder.GetString(-1346397014), StringDecoder.GetString(-1346397019), backgroundValue, ref found);
                if (found || !string.IsNullOrEmpty(backgroundValue))
                {
                    styleText = changed;
                }
            }
            found = false;
            // The second and third properties of the same selector follow the same keep rule, with
            // found reset to false before each call.
            changed = this.SetStyleProperty(styleText, StringDecoder.GetString(-1346397014), StringDecoder.GetString(-1346397002), secondStyleValue, ref found);
            if (found || !string.IsNullOrEmpty(secondStyleValue))
            {
                styleText = changed;
            }
            found = false;
            changed = this.SetStyleProperty(styleText, StringDecoder.GetString(-1346397014), StringDecoder.GetString(-1346397040), thirdStyleValue, ref found);
            if (found || !string.IsNullOrEmpty(thirdStyleValue))
            {
                styleText = changed;
            }
            // Unlike in SavePageSettings, these seven calls run even when themeValue is empty or
            // null. Each call takes the CSS produced by the previous one.
            styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346396978), themeValue);
            styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346372121), themeValue);
            styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346396936), themeValue);
            styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346372150), themeValue);
            styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346372131), themeValue);
            styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346372571), themeValue);
            styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346372600), themeValue);
            // The stylesheet is written once, after all ten edits.
            IOHelper.FileUpdateText(stylePath, styleText, true);
            updated = true;
        }
        catch
        {
            updated = false;
        }
        return updated;
    }

    /// <summary>
    /// Sets one fixed property inside the rule for selector, to value plus a fixed suffix. It cuts
    /// out the block found by a marker plus selector and lower-cases it. It then reshapes the block
    /// so TextManager can read its declarations as attributes: the selector prefix is unwrapped,
    /// the opening string is swapped, '}' becomes '"', and fixed strings are added around it.
    /// SecondClear sets the property, the wrapper is stripped again, and the rebuilt rule replaces
    /// the old block. Because the block was lower-cased, upper-case text in existing declarations
    /// does not survive.
    /// </summary>
    private string ApplyStyleRule(string css, string selector, string value)
    {
        TextManager textManager = new TextManager();
        string rule = string.Empty;
        string block = textManager.Test(css, StringDecoder.GetString(-1346399926) + selector, StringDecoder.GetString(-1346399934)).FristClear().ToString().ToLower();
        block = StringDecoder.GetString(-1346399829) + block.Replace(StringDecoder.GetString(-1346399926) + selector, selector).Replace(StringDecoder.GetString(-1346399934), StringDecoder.GetString(-1346399810)).Replace('}', '"') + StringDecoder.GetString(-1346399817);
        rule = textManager.Test(block, string.Format(StringDecoder.GetString(-1346390449), StringDecoder.GetString(-1346391797))).SecondClear(selector, StringDecoder.GetString(-1346401961), value + StringDecoder.GetString(-1346403110)).ToString();
        // Removes the formatted selector prefix, and one more fixed string left by the reshaping
        // step, so that only declarations remain.
        rule = rule.Replace(string.Format(StringDecoder.GetString(-1346372592), selector), string.Empty).Replace(StringDecoder.GetString(-1346400649), string.Empty);
        // The rebuilt rule goes through FristClear on a lookup of the bare selector and opening
        // string. That lookup runs on the original css, not on the lower-cased block.
        css = textManager.Test(css, selector, StringDecoder.GetString(-1346399934)).FristClear(selector + StringDecoder.GetString(-1346399934) + rule + StringDecoder.GetString(-1346399917)).ToString();
        return css;
    }

    /// <summary>
    /// Follows the same steps as ApplyStyleRule; only the fixed property key passed to SecondClear
    /// differs. In this class it is called from SavePageSettings, for two selectors, when
    /// alternateValue is non-empty.
    /// </summary>
    private string ApplyAlternateStyleRule(string css, string selector, string value)
    {
        TextManager textManager = new TextManager();
        string rule = string.Empty;
        string block = textManager.Test(css, StringDecoder.GetString(-1346399926) + selector, StringDecoder.GetString(-1346399934)).FristClear().ToString().ToLower();
        block = StringDecoder.GetString(-1346399829) + block.Replace(StringDecoder.GetString(-1346399926) + selector, selector).Replace(StringDecoder.GetString(-1346399934), StringDecoder.GetString(-1346399810)).Replace('}', '"') + StringDecoder.GetString(-1346399817);
        rule = textManager.Test(block, string.Format(StringDecoder.GetString(-1346390449), StringDecoder.GetString(-1346391797))).SecondClear(selector, StringDecoder.GetString(-1346397412), value + StringDecoder.GetString(-1346403110)).ToString();
        rule = rule.Replace(string.Format(StringDecoder.GetString(-1346372592), selector), string.Empty).Replace(StringDecoder.GetString(-1346400649), string.Empty);
        css = textManager.Test(css, selector, StringDecoder.GetString(-1346399934)).FristClear(selector + StringDecoder.GetString(-1346399934) + rule + StringDecoder.GetString(-1346399917)).ToString();
        return css;
    }

    /// <summary>
    /// Inserts or updates property in the block for selector, and reports through found whether the
    /// property text was already present. Unlike ApplyStyleRule, it looks the block up by the bare
    /// selector and stores value without an added suffix.
    /// </summary>
    private string SetStyleProperty(string css, string selector, string property, string value, ref bool found)
    {
        TextManager textManager = new TextManager();
        string rule = string.Empty;
        string block = textManager.Test(css, selector, StringDecoder.GetString(-1346399934)).FristClear().ToString().ToLower();
        // found is a case-insensitive substring test on the whole block. Any occurrence of the
        // property text therefore counts as present, including one inside another property's name
        // or inside a value.
        found = (-1 != block.ToLower().IndexOf(property.ToLower()));
        // body is the block with the selector headings and the closing string removed, leaving the
        // existing declarations for the insert branch.
        string body = block.Replace(selector + StringDecoder.GetString(-1346399934), string.Empty).Replace(selector + StringDecoder.GetString(-1346399910), string.Empty).Replace(StringDecoder.GetString(-1346399917), string.Empty);
        if (!found)
        {
            // When property, lower-cased, equals the third property key, the new declaration goes
            // after the existing ones and ends with its own ending string. Any other missing
            // property goes before them, followed by a fixed terminator, the old declarations and
            // the closing string. Example: with body "b;", the third key gives "b;" then the new
            // declaration; any other key gives the new declaration, then "b;".
            if (StringDecoder.GetString(-1346397040) == property.ToLower())
            {
                css = textManager.Test(css, selector, StringDecoder.GetString(-1346399934)).FristClear(selector + StringDecoder.GetString(-1346399934) + body + property + StringDecoder.GetString(-1346372488) + value + StringDecoder.GetString(-1346372496)).ToString();
            }
            else
            {
                css = textManager.Test(css, selector, StringDecoder.GetString(-1346399934)).FristClear(selector + StringDecoder.GetString(-1346399934) + property + StringDecoder.GetString(-1346372488) + value + StringDecoder.GetString(-1346401009) + body + StringDecoder.GetString(-1346399917)).ToString();
            }
        }
        else
        {
            // Uses the same wrap, set and unwrap steps as ApplyStyleRule, but with the caller's
            // property and the raw value. The rebuilt rule then replaces the old block.
            block = StringDecoder.GetString(-1346399829) + block.Replace(StringDecoder.GetString(-1346399934), StringDecoder.GetString(-1346399810)).Replace('}', '"') + StringDecoder.GetString(-1346399817);
            rule = textManager.Test(block, string.Format(StringDecoder.GetString(-1346390449), StringDecoder.GetString(-1346391797))).SecondClear(selector, property, value).ToString();
            rule = rule.Replace(string.Format(StringDecoder.GetString(-1346372592), selector), string.Empty).Replace(StringDecoder.GetString(-1346400649), string.Empty);
            css = textManager.Test(css, selector, StringDecoder.GetString(-1346399934)).FristClear(selector + StringDecoder.GetString(-1346399934) + rule + StringDecoder.GetString(-1346399917)).ToString();
        }
        return css;
    }

    /// <summary>
    /// Copies a page. It reads sourceName, sets title, keywords and description with the same
    /// lookups UpdatePageFile uses, and writes the result to targetName with the flag true. Only
    /// the source's existence is checked, and equal names edit the page in place. Returns false
    /// when the source is missing or any step throws.
    /// </summary>
    public bool UpdateNamedFields(string folder, string sourceName, string targetName, string title, string keywords, string description)
    {
        try
        {
            // Both paths are built by the same folder, lower-casing and suffix rule as in
            // UpdatePageFile.
            string sourcePath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + sourceName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            string targetPath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + targetName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(sourcePath)))
            {
                return false;
            }
            TextManager textManager = new TextManager();
            string text = IOHelper.GetFileText(sourcePath);
            text = textManager.Test(text, StringDecoder.GetString(-1346389648)).Frist(title).ToString();
            text = textManager.Test(text, StringDecoder.GetString(-1346392014)).Second(StringDecoder.GetString(-1346392047), keywords).ToString();
            text = textManager.Test(text, StringDecoder.GetString(-1346391953)).Second(StringDecoder.GetString(-1346392047), description).ToString();
            IOHelper.FileUpdateText(targetPath, text, true);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Deletes each name under site; every path comes from a StringDecoder template filled with
    /// site and name. Missing files are skipped, so the result is true even when nothing existed,
    /// and an empty list returns true. If a delete throws, the loop stops and false is returned,
    /// while files already deleted stay deleted. A null names list also gives false.
    /// </summary>
    public bool DeletePageFiles(string site, List<string> names)
    {
        bool deleted;
        try
        {
            string path = string.Empty;
            foreach (string name in names)
            {
                path = IOHelper.GetCorrectPath(string.Format(StringDecoder.GetString(-1346391563), site, name), false);
                if (System.IO.File.Exists(IOHelper.GetAbsolutePath(path)))
                {
                    IOHelper.FileDelete(path);
                }
            }
            deleted = true;
        }
        catch
        {
            deleted = false;
        }
        return deleted;
    }

    /// <summary>
    /// Returns the page text with value set through the same lookup and Frist call that
    /// UpdatePageFile uses for title. Nothing is written to disk. A null result means the page is
    /// missing or a step threw.
    /// </summary>
    public string SetFirstValue(string folder, string fileName, string value)
    {
        try
        {
            string filePath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + fileName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(filePath)))
            {
                return null;
            }
            TextManager textManager = new TextManager();
            string text = IOHelper.GetFileText(filePath);
            text = textManager.Test(text, StringDecoder.GetString(-1346389648)).Frist(value).ToString();
            return text;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Works like SetFirstValue but uses the lookup UpdatePageFile uses for description, setting
    /// its attribute to value. The file is left unchanged.
    /// </summary>
    public string SetAttributeValue(string folder, string fileName, string value)
    {
        try
        {
            string filePath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + fileName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(filePath)))
            {
                return null;
            }
            TextManager textManager = new TextManager();
            string text = IOHelper.GetFileText(filePath);
            text = textManager.Test(text, StringDecoder.GetString(-1346391953)).Second(StringDecoder.GetString(-1346392047), value).ToString();
            return text;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Works like SetAttributeValue but uses the lookup UpdatePageFile uses for keywords.
    /// </summary>
    public string SetNestedValue(string folder, string fileName, string value)
    {
        try
        {
            string filePath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + fileName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(filePath)))
            {
                return null;
            }
            TextManager textManager = new TextManager();
            string text = IOHelper.GetFileText(filePath);
            text = textManager.Test(text, StringDecoder.GetString(-1346392014)).Second(StringDecoder.GetString(-1346392047), value).ToString();
            return text;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Saves the theme and alternate values into the shared stylesheet. If mode is given, it then
    /// returns the page text with three class attributes switched to one of two sets of class
    /// names; the page itself is not written. The stylesheet is written even when both values are
    /// empty, and before the page is read.
    /// </summary>
    public string SavePageSettings(string folder, string fileName, string themeValue, string alternateValue, string mode)
    {
        try
        {
            string filePath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + fileName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(filePath)))
            {
                return null;
            }
            TextManager textManager = new TextManager();
            string stylePath = StringDecoder.GetString(-1346397106);
            string styleText = IOHelper.GetFileText(stylePath);
            // themeValue goes to the same seven selectors UpdatePageFile uses, but only when it is
            // non-empty. alternateValue touches only the first two of those selectors.
            if (!string.IsNullOrEmpty(themeValue))
            {
                styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346396978), themeValue);
                styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346372121), themeValue);
                styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346396936), themeValue);
                styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346372150), themeValue);
                styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346372131), themeValue);
                styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346372571), themeValue);
                styleText = this.ApplyStyleRule(styleText, StringDecoder.GetString(-1346372600), themeValue);
            }
            if (!string.IsNullOrEmpty(alternateValue))
            {
                styleText = ApplyAlternateStyleRule(styleText, StringDecoder.GetString(-1346396978), alternateValue);
                styleText = ApplyAlternateStyleRule(styleText, StringDecoder.GetString(-1346372121), alternateValue);
            }
            IOHelper.FileUpdateText(stylePath, styleText, true);
            if (!string.IsNullOrEmpty(mode))
            {
                string text = IOHelper.GetFileText(filePath);
                // A mode equal to one fixed string picks the first, fourth and sixth of those
                // seven selectors as class names. Any other non-empty mode picks the second, fifth
                // and seventh. Either way, the page points at rules that were just rewritten
                // above.
                string firstClass = ((StringDecoder.GetString(-1346388681) == mode) ? StringDecoder.GetString(-1346396978) : StringDecoder.GetString(-1346372121));
                string secondClass = ((StringDecoder.GetString(-1346388681) == mode) ? StringDecoder.GetString(-1346372150) : StringDecoder.GetString(-1346372131));
                string thirdClass = ((StringDecoder.GetString(-1346388681) == mode) ? StringDecoder.GetString(-1346372571) : StringDecoder.GetString(-1346372600));
                // The first two targets are the ones UpdatePageFile sets to cssClass; the third is
                // a different target from its bodyClass target.
                text = textManager.Test(text, StringDecoder.GetString(-1346391613)).Second(StringDecoder.GetString(-1346390445), firstClass).ToString();
                text = textManager.Test(text, StringDecoder.GetString(-1346372216)).Second(StringDecoder.GetString(-1346390445), secondClass).ToString();
                text = textManager.Test(text, StringDecoder.GetString(-1346372535)).Second(StringDecoder.GetString(-1346390445), thirdClass).ToString();
                return text;
            }
            // With no mode, a fixed StringDecoder string is returned. Null is reserved for a
            // missing page or an exception.
            return StringDecoder.GetString(-1346404137);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Rebuilds the three style properties that SetStyleProperty edits, for one fixed element. With
    /// toStyleSheet false, it reads them from the page element, applies the first non-null of the
    /// summary's name, URL and title, and returns the edited page text unsaved. With true, it
    /// clears them from the page element and saves the page. It then reads the rule for the same
    /// key from the stylesheet, applies the first non-null of tag's Text, Value and Group, saves
    /// the stylesheet and returns a fixed string.
    /// </summary>
    public string ApplyStyleToFile(string folder, string fileName, bool toStyleSheet, Tag tag, PageSummary summary)
    {
        try
        {
            // Uses the same path rule as UpdatePageFile.
            string filePath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + fileName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(filePath)))
            {
                return null;
            }
            TextManager textManager = new TextManager();
            TempClear block = new TempClear();
            string stylePath = StringDecoder.GetString(-1346397106);
            string original = string.Empty;
            string text = string.Empty;
            string rest = string.Empty;
            string firstValue = string.Empty;
            string secondValue = string.Empty;
            string thirdValue = string.Empty;
            if (!toStyleSheet)
            {
                // If all three summary getters return null, the fixed success string is returned
                // before any file is read. A null summary throws here and gives null.
                if (null == summary.GetName() && null == summary.GetUrl() && null == summary.GetTitle())
                {
                    return StringDecoder.GetString(-1346404137);
                }
                text = IOHelper.GetFileText(filePath);
                // original keeps the untouched page text, so the rebuilt attribute can be written
                // into it at the end.
                original = text;
                block = textManager.Test(text, StringDecoder.GetString(-1346397014));
            }
            else
            {
                text = IOHelper.GetFileText(filePath);
                block = textManager.Test(text, StringDecoder.GetString(-1346397014));
                // text is reassigned by each clear, and the value after the third clear is saved.
                // The page element is cleared before the stylesheet takes the values over.
                text = block.SecondClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346397019)).ToSimpleString();
                text = block.SecondClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346397002)).ToSimpleString();
                text = block.SecondClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346397040)).ToSimpleString();
                IOHelper.FileUpdateText(filePath, text, true);
                text = IOHelper.GetFileText(stylePath);
                original = text;
                string rule = textManager.Test(text, StringDecoder.GetString(-1346397014), StringDecoder.GetString(-1346399934)).Frist().ToString();
                // The rule is lower-cased, its double quotes become single quotes, and it is
                // placed into a template, so the SecondClear reads below work on it as they do in
                // the other branch.
                text = string.Format(StringDecoder.GetString(-1346372528), rule.ToLower().Replace('"', '\''));
                block = textManager.Test(text, string.Format(StringDecoder.GetString(-1346390449), StringDecoder.GetString(-1346391797)));
            }
            // The three current values are read before the clears below, so they hold the existing
            // settings. The clears then leave text without them, and rest takes the remaining
            // content of the same attribute key from that text.
            firstValue = block.SecondClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346397019)).ToString();
            secondValue = block.SecondClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346397002)).ToString();
            thirdValue = block.SecondClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346397040)).ToString();
            text = block.SecondClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346397019)).ToSimpleString();
            text = block.SecondClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346397002)).ToSimpleString();
            text = block.SecondClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346397040)).ToSimpleString();
            if (!toStyleSheet)
            {
                rest = textManager.Test(text, StringDecoder.GetString(-1346397014)).Second(StringDecoder.GetString(-1346400600)).ToString();
                if (null != summary.GetName())
                {
                    // One fixed string in the name is replaced by another; the Text branch below
                    // applies the same pair in reverse. Only the first non-null of name, URL and
                    // title is applied.
                    firstValue = summary.GetName().Replace(StringDecoder.GetString(-1346399996), StringDecoder.GetString(-1346372427));
                }
                else if (null != summary.GetUrl())
                {
                    secondValue = summary.GetUrl();
                }
                else if (null != summary.GetTitle())
                {
                    thirdValue = summary.GetTitle();
                }
                // The attribute is written into the untouched original. One template has four
                // slots: the three encoded properties and rest. The stylesheet branch uses the
                // same template and order.
                TempClear target = textManager.Test(original, StringDecoder.GetString(-1346397014));
                string key = StringDecoder.GetString(-1346400600);
                string format = StringDecoder.GetString(-1346372478);
                object[] values = new object[4];
                values[0] = StyleHelper.GetProOuterHtmlEncode(StringDecoder.GetString(-1346397019), firstValue);
                values[1] = StyleHelper.GetProOuterHtmlEncode(StringDecoder.GetString(-1346397002), secondValue);
                values[2] = StyleHelper.GetProOuterHtmlEncode(StringDecoder.GetString(-1346397040), thirdValue);
                values[3] = rest;
                original = target.Second(key, string.Format(format, values)).ToString();
                return original;
            }
            else
            {
                rest = textManager.Test(text, string.Format(StringDecoder.GetString(-1346390449), StringDecoder.GetString(-1346391797))).Second(StringDecoder.GetString(-1346400600)).ToString();
                // A null tag throws here and gives null. Only the first non-null of Text, Value
                // and Group is used.
                if (null != tag.Text)
                {
                    firstValue = tag.Text.Replace(StringDecoder.GetString(-1346372427), StringDecoder.GetString(-1346399996));
                }
                else if (null != tag.Value)
                {
                    secondValue = tag.Value;
                }
                else if (null != tag.Group)
                {
                    thirdValue = tag.Group;
                }
                // The rebuilt rule replaces the block found by the key and opening string in the
                // original stylesheet text. The result is saved, and the same fixed string
                // SavePageSettings returns is returned here.
                TempClear target = textManager.Test(original, StringDecoder.GetString(-1346397014), StringDecoder.GetString(-1346399934));
                string format = StringDecoder.GetString(-1346372478);
                object[] values = new object[4];
                values[0] = StyleHelper.GetProOuterHtmlEncode(StringDecoder.GetString(-1346397019), firstValue);
                values[1] = StyleHelper.GetProOuterHtmlEncode(StringDecoder.GetString(-1346397002), secondValue);
                values[2] = StyleHelper.GetProOuterHtmlEncode(StringDecoder.GetString(-1346397040), thirdValue);
                values[3] = rest;
                original = target.Frist(string.Format(format, values)).ToString();
                IOHelper.FileUpdateText(stylePath, original, true);
                return StringDecoder.GetString(-1346404137);
            }
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Adds, updates or removes one page element built from field's text, and styles that element's
    /// class in the shared stylesheet. The page text is returned unsaved; the stylesheet is saved
    /// only when a style value or class name is set. A null field leaves hasStyle false; GetText
    /// then throws, and null is returned.
    /// </summary>
    public string ApplyInputField(string folder, string fileName, bool enabled, InputField field)
    {
        try
        {
            string filePath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + fileName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(filePath)))
            {
                return null;
            }
            TextManager textManager = new TextManager();
            string text = IOHelper.GetFileText(filePath);
            bool hasStyle = null != field && (null != field.GetBackgroundValue() || null != field.GetSecondStyleValue() || null != field.GetThirdStyleValue() || !(null == field.GetClassName()));
            // Removal needs both conditions: the field is disabled or its text is empty, and there
            // is no style. Example: enabled false with text "x" and a class name set skips
            // removal, and the text handling below still processes "x".
            if (!enabled || string.IsNullOrEmpty(field.GetText()))
            {
                if (!hasStyle)
                {
                    text = textManager.Test(text, StringDecoder.GetString(-1346402512)).FristClear(string.Empty, true).ToString();
                    return text;
                }
            }
            // An empty class name is replaced by a fixed default on the caller's own field object,
            // so the caller sees the change.
            field.SetClassName(string.IsNullOrEmpty(field.GetClassName()) ? StringDecoder.GetString(-1346402128) : field.GetClassName());
            string markup = string.Format(StringDecoder.GetString(-1346372459), field.GetText());
            // A null text skips this block and leaves the element alone. An empty text removes an
            // existing element. A non-empty text either wraps new markup with the class and passes
            // it to ZeroClear on the target UpdatePageFile gives cssClass, or replaces the
            // existing content through a second lookup and resets the class.
            if (field.GetText() != null)
            {
                string existing = textManager.Test(text, StringDecoder.GetString(-1346402512)).Frist().ToString();
                if (string.IsNullOrEmpty(existing))
                {
                    if (!string.IsNullOrEmpty(field.GetText()))
                    {
                        markup = string.Format(StringDecoder.GetString(-1346402535), StringDecoder.GetString(-1346400989) + markup + StringDecoder.GetString(-1346400989), field.GetClassName());
                        text = textManager.Test(text, StringDecoder.GetString(-1346391613)).ZeroClear(markup).ToString();
                    }
                }
                else if (string.IsNullOrEmpty(field.GetText()))
                {
                    text = textManager.Test(text, StringDecoder.GetString(-1346402512)).FristClear(string.Empty, true).ToString();
                }
                else
                {
                    text = textManager.Test(text, StringDecoder.GetString(-1346402415)).Frist(StringDecoder.GetString(-1346400989) + markup + StringDecoder.GetString(-1346400989)).ToString();
                    text = textManager.Test(text, StringDecoder.GetString(-1346402512)).Second(StringDecoder.GetString(-1346390445), field.GetClassName()).ToString();
                }
            }
            if (hasStyle)
            {
                string stylePath = StringDecoder.GetString(-1346397106);
                string styleText = IOHelper.GetFileText(stylePath);
                bool found = false;
                string changed = string.Empty;
                // A rule skeleton for the class is appended when the exact text of marker, class
                // name and opening string is absent, so that SetStyleProperty has a block to work
                // on.
                if (-1 == styleText.IndexOf(StringDecoder.GetString(-1346399926) + field.GetClassName() + StringDecoder.GetString(-1346399934)))
                {
                    styleText = styleText + StringDecoder.GetString(-1346372850) + field.GetClassName() + StringDecoder.GetString(-1346372840);
                }
                // Each property is edited only when its value is non-null, so a null keeps the
                // existing declaration; UpdatePageFile, by contrast, edits all three. The
                // background marker rule and the keep rule are the same as there.
                if (null != field.GetBackgroundValue())
                {
                    if (-1 != field.GetBackgroundValue().ToLower().IndexOf(StringDecoder.GetString(-1346399896)) && -1 == field.GetBackgroundValue().ToLower().IndexOf(StringDecoder.GetString(-1346372194)))
                    {
                        changed = this.SetStyleProperty(styleText, field.GetClassName(), StringDecoder.GetString(-1346397019), string.Format(StringDecoder.GetString(-1346372202), field.GetBackgroundValue()), ref found);
                        if (found || !string.IsNullOrEmpty(field.GetBackgroundValue()))
                        {
                            styleText = changed;
                        }
                    }
                    else
                    {
                        changed = this.SetStyleProperty(styleText, field.GetClassName(), StringDecoder.GetString(-1346397019), field.GetBackgroundValue(), ref found);
                        if (found || !string.IsNullOrEmpty(field.GetBackgroundValue()))
                        {
                            styleText = changed;
                        }
                    }
                }
                if (null != field.GetSecondStyleValue())
                {
                    found = false;
                    changed = this.SetStyleProperty(styleText, field.GetClassName(), StringDecoder.GetString(-1346397002), field.GetSecondStyleValue(), ref found);
                    if (found || !string.IsNullOrEmpty(field.GetSecondStyleValue()))
                    {
                        styleText = changed;
                    }
                }
                if (null != field.GetThirdStyleValue())
                {
                    found = false;
                    changed = this.SetStyleProperty(styleText, field.GetClassName(), StringDecoder.GetString(-1346397040), field.GetThirdStyleValue(), ref found);
                    if (found || !string.IsNullOrEmpty(field.GetThirdStyleValue()))
                    {
                        styleText = changed;
                    }
                }
                // The stylesheet is saved here, while the page text is only returned.
                IOHelper.FileUpdateText(stylePath, styleText, true);
            }
            return text;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Follows the same steps as ApplyInputField, for a different element with its own lookup keys,
    /// default class name and templates. New markup goes through Zero rather than ZeroClear. A null
    /// spec also ends in null.
    /// </summary>
    public string ApplyInputSpec(string folder, string fileName, bool enabled, InputSpec spec)
    {
        try
        {
            string filePath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + fileName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(filePath)))
            {
                return null;
            }
            TextManager textManager = new TextManager();
            string text = IOHelper.GetFileText(filePath);
            bool hasStyle = null != spec && (null != spec.GetBackgroundValue() || null != spec.GetSecondStyleValue() || null != spec.GetThirdStyleValue() || !(null == spec.GetClassName()));
            if (!enabled || string.IsNullOrEmpty(spec.GetText()))
            {
                if (!hasStyle)
                {
                    text = textManager.Test(text, StringDecoder.GetString(-1346403055)).FristClear(string.Empty, true).ToString();
                    return text;
                }
            }
            // The default class name differs from ApplyInputField's, and it is also written back
            // onto the caller's spec.
            spec.SetClassName(string.IsNullOrEmpty(spec.GetClassName()) ? StringDecoder.GetString(-1346402670) : spec.GetClassName());
            string markup = string.Format(StringDecoder.GetString(-1346372847), spec.GetText());
            if (spec.GetText() != null)
            {
                string existing = textManager.Test(text, StringDecoder.GetString(-1346403055)).Frist().ToString();
                if (string.IsNullOrEmpty(existing))
                {
                    if (!string.IsNullOrEmpty(spec.GetText()))
                    {
                        markup = string.Format(StringDecoder.GetString(-1346372727), StringDecoder.GetString(-1346400989) + markup + StringDecoder.GetString(-1346400989), spec.GetClassName());
                        text = textManager.Test(text, StringDecoder.GetString(-1346391613)).Zero(markup).ToString();
                    }
                }
                else if (string.IsNullOrEmpty(spec.GetText()))
                {
                    text = textManager.Test(text, StringDecoder.GetString(-1346403055)).FristClear(string.Empty, true).ToString();
                }
                else
                {
                    text = textManager.Test(text, StringDecoder.GetString(-1346402817)).Frist(StringDecoder.GetString(-1346400989) + markup + StringDecoder.GetString(-1346400989)).ToString();
                    text = textManager.Test(text, StringDecoder.GetString(-1346403055)).Second(StringDecoder.GetString(-1346390445), spec.GetClassName()).ToString();
                }
            }
            if (hasStyle)
            {
                string stylePath = StringDecoder.GetString(-1346397106);
                string styleText = IOHelper.GetFileText(stylePath);
                bool found = false;
                string changed = string.Empty;
                if (-1 == styleText.IndexOf(StringDecoder.GetString(-1346399926) + spec.GetClassName() + StringDecoder.GetString(-1346399934)))
                {
                    styleText = styleText + StringDecoder.GetString(-1346372850) + spec.GetClassName() + StringDecoder.GetString(-1346372840);
                }
                if (null != spec.GetBackgroundValue())
                {
                    if (-1 != spec.GetBackgroundValue().ToLower().IndexOf(StringDecoder.GetString(-1346399896)) && -1 == spec.GetBackgroundValue().ToLower().IndexOf(StringDecoder.GetString(-1346372194)))
                    {
                        changed = this.SetStyleProperty(styleText, spec.GetClassName(), StringDecoder.GetString(-1346397019), string.Format(StringDecoder.GetString(-1346372202), spec.GetBackgroundValue()), ref found);
                        if (found || !string.IsNullOrEmpty(spec.GetBackgroundValue()))
                        {
                            styleText = changed;
                        }
                    }
                    else
                    {
                        changed = this.SetStyleProperty(styleText, spec.GetClassName(), StringDecoder.GetString(-1346397019), spec.GetBackgroundValue(), ref found);
                        if (found || !string.IsNullOrEmpty(spec.GetBackgroundValue()))
                        {
                            styleText = changed;
                        }
                    }
                }
                if (null != spec.GetSecondStyleValue())
                {
                    found = false;
                    changed = this.SetStyleProperty(styleText, spec.GetClassName(), StringDecoder.GetString(-1346397002), spec.GetSecondStyleValue(), ref found);
                    if (found || !string.IsNullOrEmpty(spec.GetSecondStyleValue()))
                    {
                        styleText = changed;
                    }
                }
                if (null != spec.GetThirdStyleValue())
                {
                    found = false;
                    changed = this.SetStyleProperty(styleText, spec.GetClassName(), StringDecoder.GetString(-1346397040), spec.GetThirdStyleValue(), ref found);
                    if (found || !string.IsNullOrEmpty(spec.GetThirdStyleValue()))
                    {
                        styleText = changed;
                    }
                }
                IOHelper.FileUpdateText(stylePath, styleText, true);
            }
            return text;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Sets the class of the element ApplyInputField manages to selector, lower-cased; an empty
    /// selector falls back to that method's default class. It then writes three properties for that
    /// class into the shared stylesheet. The stylesheet is saved and the page text is returned
    /// unsaved. A null backgroundValue throws and gives null.
    /// </summary>
    public string SetPageFieldValues(string folder, string fileName, string selector, string backgroundValue, string secondStyleValue, string thirdStyleValue)
    {
        try
        {
            string filePath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + fileName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(filePath)))
            {
                return null;
            }
            TextManager textManager = new TextManager();
            string text = IOHelper.GetFileText(filePath);
            selector = (string.IsNullOrEmpty(selector) ? StringDecoder.GetString(-1346402128) : selector);
            // Lower-casing gives the page attribute and the stylesheet the same spelling, since
            // the skeleton check below is an exact-text search.
            selector = selector.ToLower();
            text = textManager.Test(text, StringDecoder.GetString(-1346402512)).Second(StringDecoder.GetString(-1346390445), selector).ToString();
            string stylePath = StringDecoder.GetString(-1346397106);
            string styleText = IOHelper.GetFileText(stylePath);
            if (-1 == styleText.IndexOf(StringDecoder.GetString(-1346399926) + selector + StringDecoder.GetString(-1346399934)))
            {
                styleText = styleText + StringDecoder.GetString(-1346372850) + selector + StringDecoder.GetString(-1346372840);
            }
            bool found = false;
            string changed = string.Empty;
            // Uses the background marker rule and keep rule from UpdatePageFile. All three
            // properties are edited here; a null second or third value counts as empty under the
            // keep rule.
            if (-1 != backgroundValue.ToLower().IndexOf(StringDecoder.GetString(-1346399896)) && -1 == backgroundValue.ToLower().IndexOf(StringDecoder.GetString(-1346372194)))
            {
                changed = this.SetStyleProperty(styleText, selector, StringDecoder.GetString(-1346397019), string.Format(StringDecoder.GetString(-1346372202), backgroundValue), ref found);
                if (found || !string.IsNullOrEmpty(backgroundValue))
                {
                    styleText = changed;
                }
            }
            else
            {
                changed = this.SetStyleProperty(styleText, selector, StringDecoder.GetString(-1346397019), backgroundValue, ref found);
                if (found || !string.IsNullOrEmpty(backgroundValue))
                {
                    styleText = changed;
                }
            }
            found = false;
            changed = this.SetStyleProperty(styleText, selector, StringDecoder.GetString(-1346397002), secondStyleValue, ref found);
            if (found || !string.IsNullOrEmpty(secondStyleValue))
            {
                styleText = changed;
            }
            found = false;
            changed = this.SetStyleProperty(styleText, selector, StringDecoder.GetString(-1346397040), thirdStyleValue, ref found);
            if (found || !string.IsNullOrEmpty(thirdStyleValue))
            {
                styleText = changed;
            }
            IOHelper.FileUpdateText(stylePath, styleText, true);
            return text;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Works like SetPageFieldValues but for the element ApplyInputSpec manages, with that method's
    /// default class name.
    /// </summary>
    public string ReplacePageFieldValues(string folder, string fileName, string selector, string backgroundValue, string secondStyleValue, string thirdStyleValue)
    {
        try
        {
            string filePath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + fileName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(filePath)))
            {
                return null;
            }
            TextManager textManager = new TextManager();
            string text = IOHelper.GetFileText(filePath);
            selector = (string.IsNullOrEmpty(selector) ? StringDecoder.GetString(-1346402670) : selector);
            selector = selector.ToLower();
            text = textManager.Test(text, StringDecoder.GetString(-1346403055)).Second(StringDecoder.GetString(-1346390445), selector).ToString();
            string stylePath = StringDecoder.GetString(-1346397106);
            string styleText = IOHelper.GetFileText(stylePath);
            // Appends a skeleton rule when the selector's block is missing, as ApplyInputSpec
            // does.
            if (-1 == styleText.IndexOf(StringDecoder.GetString(-1346399926) + selector + StringDecoder.GetString(-1346399934)))
            {
                styleText = styleText + StringDecoder.GetString(-1346372850) + selector + StringDecoder.GetString(-1346372840);
            }
            bool found = false;
            string changed = string.Empty;
            if (-1 != backgroundValue.ToLower().IndexOf(StringDecoder.GetString(-1346399896)) && -1 == backgroundValue.ToLower().IndexOf(StringDecoder.GetString(-1346372194)))
            {
                changed = this.SetStyleProperty(styleText, selector, StringDecoder.GetString(-1346397019), string.Format(StringDecoder.GetString(-1346372202), backgroundValue), ref found);
                if (found || !string.IsNullOrEmpty(backgroundValue))
                {
                    styleText = changed;
                }
            }
            else
            {
                changed = this.SetStyleProperty(styleText, selector, StringDecoder.GetString(-1346397019), backgroundValue, ref found);
                if (found || !string.IsNullOrEmpty(backgroundValue))
                {
                    styleText = changed;
                }
            }
            found = false;
            changed = this.SetStyleProperty(styleText, selector, StringDecoder.GetString(-1346397002), secondStyleValue, ref found);
            if (found || !string.IsNullOrEmpty(secondStyleValue))
            {
                styleText = changed;
            }
            found = false;
            changed = this.SetStyleProperty(styleText, selector, StringDecoder.GetString(-1346397040), thirdStyleValue, ref found);
            if (found || !string.IsNullOrEmpty(thirdStyleValue))
            {
                styleText = changed;
            }
            IOHelper.FileUpdateText(stylePath, styleText, true);
            return text;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Edits only the shared stylesheet: three properties of one fixed selector, using the same
    /// background marker rule and keep rule as UpdatePageFile. The page path is checked for
    /// existence but not read, so a missing page still returns null. Success returns a fixed
    /// string. Unlike SetPageFieldValues, no skeleton rule is appended first.
    /// </summary>
    public string ReplaceFieldValues(string folder, string fileName, string backgroundValue, string secondStyleValue, string thirdStyleValue)
    {
        try
        {
            string filePath = (string.IsNullOrEmpty(folder) ? string.Empty : folder + StringDecoder.GetString(-1346372176)) + fileName.ToLower().Replace(StringDecoder.GetString(-1346391190), string.Empty) + StringDecoder.GetString(-1346391190);
            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(filePath)))
            {
                return null;
            }
            string stylePath = StringDecoder.GetString(-1346397106);
            string styleText = IOHelper.GetFileText(stylePath);
            bool found = false;
            string changed = string.Empty;
            if (-1 != backgroundValue.ToLower().IndexOf(StringDecoder.GetString(-1346399896)) && -1 == backgroundValue.ToLower().IndexOf(StringDecoder.GetString(-1346372194)))
            {
                changed = this.SetStyleProperty(styleText, StringDecoder.GetString(-1346373120), StringDecoder.GetString(-1346397019), string.Format(StringDecoder.GetString(-1346372202), backgroundValue), ref found);
                if (found || !string.IsNullOrEmpty(backgroundValue))
                {
                    styleText = changed;
                }
            }
            else
            {
                changed = this.SetStyleProperty(styleText, StringDecoder.GetString(-1346373120), StringDecoder.GetString(-1346397019), backgroundValue, ref found);
                if (found || !string.IsNullOrEmpty(backgroundValue))
                {
                    styleText = changed;
                }
            }
            found = false;
            changed = this.SetStyleProperty(styleText, StringDecoder.GetString(-1346373120), StringDecoder.GetString(-1346397002), secondStyleValue, ref found);
            if (found || !string.IsNullOrEmpty(secondStyleValue))
            {
                styleText = changed;
            }
            found = false;
            changed = this.SetStyleProperty(styleText, StringDecoder.GetString(-1346373120), StringDecoder.GetString(-1346397040), thirdStyleValue, ref found);
            if (found || !string.IsNullOrEmpty(thirdStyleValue))
            {
                styleText = changed;
            }
            IOHelper.FileUpdateText(stylePath, styleText, true);
            return StringDecoder.GetString(-1346404137);
        }
        catch
        {
            return null;
        }
    }
}
