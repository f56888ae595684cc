/*
 * Builds the page editor's form data and renders page modules for the page-editing plugin, with
 * supporting work on catalog trees, page history and remote file copies. BuildFormJson reads the
 * page file through FileTextCache and locates a module's stored text with TextManager. It then
 * emits bracketed lists of field entries, each made by BuildFieldHtml, with dropdown values from
 * BuildSelectOptions. The catalog helpers get a TreeList from a catalog plugin through
 * PluginManager and recurse over it to convert nodes, sum counts, resolve a path to an id, or an
 * id back to a path. ExcuteModule builds a cache key from the module code and serves cached output
 * outside edit mode; otherwise it calls the module's plugin with parsed attribute and URL
 * parameters. Both paths finish in ExcuteModuleBase, and the state they share lives in instance
 * fields such as dynaCache, history and currentPagePath.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Web;

using Any;
using Any.Model;
using Any.Helper;
using Any.Arithmetic.Tree;
using Any.Cache;
using Any.Cache.Histroy;
using Any.Com;
using Any.Core;
using Any.Engine;
using Any.IO;

namespace Com_PageEditor
{
    public partial class PageEditorManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        #region PrivateMember
        /// <summary>
        /// Returns three strings. Index 0 is the module's property entries and index 1 is its block
        /// settings entries; each starts with '[' and ends with ']'. Index 2 is the fixed text sb2
        /// starts with. When id is empty, index 0 holds a single entry and index 1 is just "[]".
        /// </summary>
        private string[] BuildFormJson(string pagePath, string id)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sb1 = new StringBuilder();
            // Nothing is appended to sb2 after construction, so the third returned element is
            // always this starting text.
            StringBuilder sb2 = new StringBuilder(StringDecoder.GetString(-1346388618));
            sb.Append('[');
            sb1.Append('[');
            // An empty or null id yields one fixed entry in the first list; nothing is read from
            // the page file.
            if (string.IsNullOrEmpty(id))
            {
                // Passing true as the first argument makes BuildFieldHtml put an empty string in
                // its first template slot; every false call puts a fixed string there instead.
                sb.Append(
                    BuildFieldHtml(
                        true,
                        StringDecoder.GetString(-1346399150),
                        StringDecoder.GetString(-1346399071),
                        StringDecoder.GetString(-1346391508),
                        50,
                        StringDecoder.GetString(-1346399044),
                        StringDecoder.GetString(-1346399101),
                        string.Empty,
                        true,
                        string.Empty
                    )
                );
            }
            else
            {
                TextManager textMng = new TextManager();
                string str = string.Empty;
                // ModuleKey parses the id. A Type() of 2 takes a short branch that reads one value
                // straight from the page text. Any other type takes the branch that builds entries
                // from the module definition's property list.
                ModuleKey moduleKey = new ModuleKey(id);
                if (2 == moduleKey.Type())
                {
                    FileTextCache pagemng = new FileTextCache();
                    string s = pagemng.ReadFileText(pagePath);
                    // Test locates this id's block in the page text; the id is placed into a
                    // format string to form the search pattern.
                    TempClear tempclear = textMng.Test(s, string.Format(StringDecoder.GetString(-1346390449), id));
                    // The value is lowercased, has one fixed fragment removed and is trimmed
                    // before it becomes the default of the third entry below.
                    str = tempclear.Second(StringDecoder.GetString(-1346390445)).ToString();
                    str = str.ToLower().Replace(StringDecoder.GetString(-1346390387), string.Empty).Trim();
                    sb.Append(
                        BuildFieldHtml(
                            true,
                            StringDecoder.GetString(-1346398982),
                            StringDecoder.GetString(-1346391087),
                            StringDecoder.GetString(-1346391508),
                            50,
                            StringDecoder.GetString(-1346399031),
                            StringDecoder.GetString(-1346399400),
                            string.Empty,
                            true,
                            string.Empty
                        )
                    );
                    // The second entry's default text is built only from the key's CName; the
                    // other branch also includes the module title.
                    sb.Append(
                        BuildFieldHtml(
                            false,
                            StringDecoder.GetString(-1346398982),
                            StringDecoder.GetString(-1346399317),
                            StringDecoder.GetString(-1346391508),
                            50,
                            string.Format(StringDecoder.GetString(-1346399322), moduleKey.CName()),
                            StringDecoder.GetString(-1346399349),
                            string.Empty,
                            true,
                            string.Empty
                        )
                    );
                    // This entry is the only one in this branch that carries the extracted value
                    // and a non-empty last argument.
                    sb.Append(
                        BuildFieldHtml(
                            false,
                            StringDecoder.GetString(-1346399340),
                            StringDecoder.GetString(-1346399260),
                            StringDecoder.GetString(-1346399245),
                            50,
                            str,
                            StringDecoder.GetString(-1346399291),
                            string.Empty,
                            true,
                            StringDecoder.GetString(-1346397466)
                        )
                    );
                }
                else
                {
                    // Module definitions are loaded before the dictionary is read. The indexer
                    // below throws KeyNotFoundException when GetKey() returns a code that has no
                    // module.
                    LoadAllMods();
                    Dictionary<string, ModuleNode> dict = ModuleManager.GetModules();
                    FileTextCache pagemng = new FileTextCache();
                    string s = pagemng.ReadFileText(pagePath);
                    TempClear tempclear = textMng.Test(s, string.Format(StringDecoder.GetString(-1346389310), id));
                    ModuleNode moduleNode = dict[moduleKey.GetKey()];
                    PluginManager pluginManager = new PluginManager(moduleNode.PluginName);
                    // Holds each property's description, which the module's own plugin returns for
                    // the property name; it is converted with ToString when each entry is built.
                    object classDescript = string.Empty;
                    sb.Append(
                        BuildFieldHtml(
                            true,
                            StringDecoder.GetString(-1346398982),
                            StringDecoder.GetString(-1346391087),
                            StringDecoder.GetString(-1346391508),
                            50,
                            StringDecoder.GetString(-1346399031),
                            StringDecoder.GetString(-1346399400),
                            string.Empty,
                            true,
                            string.Empty
                        )
                    );
                    sb.Append(
                        BuildFieldHtml(
                            false,
                            StringDecoder.GetString(-1346398982),
                            StringDecoder.GetString(-1346399317),
                            StringDecoder.GetString(-1346391508),
                            50,
                            string.Format(StringDecoder.GetString(-1346399274), moduleNode.Title, moduleKey.CName()),
                            StringDecoder.GetString(-1346399349),
                            string.Empty,
                            true,
                            string.Empty
                        )
                    );

                    // Each property of the module adds one entry to the first list, in ProList
                    // order. Select-type and other properties differ only in how the value is
                    // prepared.
                    foreach (ModuleProNode item in moduleNode.ProList)
                    {
                        classDescript = pluginManager.ExcuteMethod(StringDecoder.GetString(-1346389717), item.Name);
                        // The stored value is read under the property's name. For two particular
                        // property names, an empty result falls back to a second stored name, so
                        // both stored spellings are accepted.
                        str = tempclear.ThirdClear(StringDecoder.GetString(-1346389699), item.Name).ToString();
                        if (StringDecoder.GetString(-1346389752).Equals(item.Name) && string.IsNullOrEmpty(str))
                        {
                            str = tempclear.ThirdClear(StringDecoder.GetString(-1346389699), StringDecoder.GetString(-1346389736)).ToString();
                        }
                        if (StringDecoder.GetString(-1346389739).Equals(item.Name) && string.IsNullOrEmpty(str))
                        {
                            str = tempclear.ThirdClear(StringDecoder.GetString(-1346389699), StringDecoder.GetString(-1346389660)).ToString();
                        }
                        // An empty or null result becomes string.Empty, so the Replace calls below
                        // never run on null.
                        str = string.IsNullOrEmpty(str) ? string.Empty : UrlHelper.GetUrlDecode(str);
                        // Select-type properties turn SelectDefaultValues into an option list with
                        // the current value placed first. The whole list is HTML-encoded as the
                        // entry's default.
                        if (StringDecoder.GetString(-1346391406) == item.Type.ToString().ToLower())
                        {
                            str = BuildSelectOptions(item.SelectDefaultValues, str);

                            sb.Append(
                                BuildFieldHtml(
                                    false,
                                    string.Format(StringDecoder.GetString(-1346399707), item.Name),
                                    classDescript.ToString(),
                                    item.Type.ToString().ToLower(),
                                    item.MaxLength,
                                    HttpUtility.HtmlEncode(str),
                                    item.Help,
                                    string.Empty,
                                    item.IsEnable,
                                    string.Empty
                                )
                            );
                        }
                        else
                        {
                            // Non-select values get two fixed text substitutions before HTML
                            // encoding. The block settings below use the same pair of
                            // substitutions.
                            str = str.Replace(StringDecoder.GetString(-1346399693), StringDecoder.GetString(-1346399733)).Replace(StringDecoder.GetString(-1346399740), StringDecoder.GetString(-1346399716));

                            // The last argument is set only when the lowercased type name contains
                            // a fixed fragment; otherwise it is empty.
                            sb.Append(
                                BuildFieldHtml(
                                    false,
                                    string.Format(StringDecoder.GetString(-1346399707), item.Name),
                                    classDescript.ToString(),
                                    item.Type.ToString().ToLower(),
                                    item.MaxLength,
                                    HttpUtility.HtmlEncode(str),
                                    item.Help,
                                    string.Empty,
                                    item.IsEnable,
                                    -1 != item.Type.ToString().ToLower().IndexOf(StringDecoder.GetString(-1346399723)) ? StringDecoder.GetString(-1346397466) : string.Empty
                                )
                            );
                        }
                    }

                    // The second list holds the block settings read from the same block: two
                    // string fields, two file fields, plugin-made auto-type markup, a description
                    // field and an edit-style select. Each value is URL-decoded through
                    // ReadSecondDecoded.
                    string sWidth = ReadSecondDecoded(tempclear, StringDecoder.GetString(-1346389648));
                    sWidth = sWidth.Replace(StringDecoder.GetString(-1346399693), StringDecoder.GetString(-1346399733)).Replace(StringDecoder.GetString(-1346399740), StringDecoder.GetString(-1346399716));
                    sb1.Append(
                        BuildFieldHtml(
                            true,
                            StringDecoder.GetString(-1346398982),
                            StringDecoder.GetString(-1346391087),
                            StringDecoder.GetString(-1346391508),
                            50,
                            StringDecoder.GetString(-1346399031),
                            StringDecoder.GetString(-1346399400),
                            string.Empty,
                            true,
                            string.Empty
                        )
                    );
                    // Labels in this list come from GetNodeName, and the field types are named
                    // from ParamsType.
                    sb1.Append(
                        BuildFieldHtml(
                            false,
                            StringDecoder.GetString(-1346399644),
                            GetNodeName(StringDecoder.GetString(-1346393609)),
                            ParamsType.String.ToString().ToLower(),
                            50,
                            HttpUtility.HtmlEncode(sWidth),
                            string.Empty,
                            string.Empty,
                            true,
                            string.Empty
                        )
                    );
                    // File-type settings are passed in decoded but not HTML-encoded, unlike the
                    // string settings around them.
                    sb1.Append(
                        BuildFieldHtml(
                            false,
                            StringDecoder.GetString(-1346399627),
                            GetNodeName(StringDecoder.GetString(-1346393634)),
                            ParamsType.File.ToString().ToLower(),
                            50,
                            ReadSecondDecoded(tempclear, StringDecoder.GetString(-1346389617)),
                            string.Empty,
                            string.Empty,
                            true,
                            StringDecoder.GetString(-1346397466)
                        )
                    );
                    string cSkinPath = ReadSecondDecoded(tempclear, StringDecoder.GetString(-1346389525));
                    cSkinPath = cSkinPath.Replace(StringDecoder.GetString(-1346399693), StringDecoder.GetString(-1346399733)).Replace(StringDecoder.GetString(-1346399740), StringDecoder.GetString(-1346399716));

                    sb1.Append(
                        BuildFieldHtml(
                            false,
                            StringDecoder.GetString(-1346399674),
                            GetNodeName(StringDecoder.GetString(-1346394051)),
                            ParamsType.String.ToString().ToLower(),
                            50,
                            HttpUtility.HtmlEncode(cSkinPath),
                            string.Empty,
                            string.Empty,
                            true,
                            string.Empty
                        )
                    );
                    sb1.Append(
                        BuildFieldHtml(
                            false,
                            StringDecoder.GetString(-1346399658),
                            GetNodeName(StringDecoder.GetString(-1346394105)),
                            ParamsType.File.ToString().ToLower(),
                            50,
                            ReadSecondDecoded(tempclear, StringDecoder.GetString(-1346389515)),
                            string.Empty,
                            string.Empty,
                            true,
                            StringDecoder.GetString(-1346397466)
                        )
                    );

                    string sAutoType = ReadSecondDecoded(tempclear, StringDecoder.GetString(-1346389537));

                    // The auto-type markup comes from a separate named plugin. It receives the
                    // stored value and a flag that is true when that value is empty. A null result
                    // adds nothing to the list.
                    PluginManager bizManage = new PluginManager(StringDecoder.GetString(-1346391805));
                    object pageAutoType = bizManage.ExcuteMethod(StringDecoder.GetString(-1346399578), sAutoType, string.IsNullOrEmpty(sAutoType));
                    sb1.Append(pageAutoType == null ? string.Empty : pageAutoType.ToString());

                    string sSkinDescript = ReadSecondDecoded(tempclear, StringDecoder.GetString(-1346389856));
                    sSkinDescript = sSkinDescript.Replace(StringDecoder.GetString(-1346399693), StringDecoder.GetString(-1346399733)).Replace(StringDecoder.GetString(-1346399740), StringDecoder.GetString(-1346399716));

                    sb1.Append(
                        BuildFieldHtml(
                            false,
                            StringDecoder.GetString(-1346399604),
                            GetNodeName(StringDecoder.GetString(-1346394037)),
                            ParamsType.String.ToString().ToLower(),
                            50,
                            HttpUtility.HtmlEncode(sSkinDescript),
                            string.Empty,
                            string.Empty,
                            true,
                            string.Empty
                        )
                    );

                    string sEditStyle = ReadSecondDecoded(tempclear, StringDecoder.GetString(-1346389863));

                    // Three edit-style options as value/label pairs, the first with an empty
                    // value. BuildSelectOptions moves the pair matching sEditStyle to the front.
                    string[][] editStyles = new string[][] {
                        new string[] { string.Empty, GetNodeName(StringDecoder.GetString(-1346394654)) },
                        new string[] { StringDecoder.GetString(-1346389783), GetNodeName(StringDecoder.GetString(-1346393914)) },
                        new string[] { StringDecoder.GetString(-1346388721), GetNodeName(StringDecoder.GetString(-1346393881)) }
                    };

                    string editStyleOptions = BuildSelectOptions(new List<string[]>(editStyles), sEditStyle);
                    sb1.Append(
                        BuildFieldHtml(
                            false,
                            StringDecoder.GetString(-1346399588),
                            GetNodeName(StringDecoder.GetString(-1346394031)),
                            ParamsType.Select.ToString().ToLower(),
                            50,
                            editStyleOptions,
                            string.Empty,
                            string.Empty,
                            true,
                            string.Empty
                        )
                    );
                }
            }

            // Both lists are closed here on every path, including the empty-id one, so each is
            // always bracket-balanced.
            sb.Append(']');
            sb1.Append(']');
            string[] retStr = new string[] {
                sb.ToString(), sb1.ToString(), sb2.ToString()
            };

            return retStr;
        }

        /// <summary>
        /// Chooses v as defaultValue when that is non-empty, otherwise value, and writes v first.
        /// It then writes the formatted labels of matching pairs, then those of all other pairs.
        /// Example: pairs [a,A],[b,B], value "b", empty default gives "b", then B's text, then A's.
        /// Each pair needs at least two elements.
        /// </summary>
        private string JoinOptionsSelectedFirst(List<string[]> item, string value, string defaultValue)
        {
            StringBuilder sb = new StringBuilder();
            string v = string.IsNullOrEmpty(defaultValue) ? value : defaultValue;
            sb.Append(v);
            foreach (string[] sv in item)
            {
                if (v == sv[0])
                {
                    sb.Append(string.Format(StringDecoder.GetString(-1346397750), sv[1]));
                };
            };
            foreach (string[] sv in item)
            {
                if (v != sv[0])
                {
                    sb.Append(string.Format(StringDecoder.GetString(-1346397750), sv[1]));
                };
            };

            return sb.ToString();
        }

        /// <summary>
        /// URL-decodes the text the block returns for key. It is used for every block setting so
        /// they are decoded the same way.
        /// </summary>
        private string ReadSecondDecoded(TempClear tempclear, string key)
        {
            return UrlHelper.GetUrlDecode(tempclear.Second(key).ToString());
        }

        /// <summary>
        /// Fills one ten-slot template. Slot 0 is empty when isEdit and a fixed string otherwise;
        /// slots 1 to 7 take name, desc, type, maxlength, defaultValues, help and istree as given.
        /// Slot 8 is one of two fixed strings chosen by isenable, and slot 9 is param. No encoding
        /// happens here; callers encode defaultValues where they need it.
        /// </summary>
        private string BuildFieldHtml(bool isEdit, string name, string desc, string type, int maxlength, string defaultValues, string help, string istree, bool isenable, string param)
        {
            return string.Format(
                StringDecoder.GetString(-1346399519),
                (isEdit ? string.Empty : StringDecoder.GetString(-1346389173)),
                name,
                desc,
                type,
                maxlength,
                defaultValues,
                help,
                istree,
                isenable ? StringDecoder.GetString(-1346388721) : StringDecoder.GetString(-1346388681),
                param
            );
        }

        /// <summary>
        /// Asks the catalog plugin for its tree. Returns null when the plugin returns null or an
        /// object that is not a TreeList of CatalogTreeNode, since the 'as' cast yields null.
        /// </summary>
        private TreeList<CatalogTreeNode> GetCatalogTree()
        {
            PluginManager catalogPlugin = new PluginManager(StringDecoder.GetString(-1346397795));
            object obj = catalogPlugin.ExcuteMethod(StringDecoder.GetString(-1346399956), string.Empty);

            if (null != obj) return obj as TreeList<CatalogTreeNode>;
            return null;
        }

        /// <summary>
        /// Calls a second method on the same catalog plugin and discards any result.
        /// </summary>
        private void ResetCatalogCache()
        {
            PluginManager catalogPlugin = new PluginManager(StringDecoder.GetString(-1346397795));
            catalogPlugin.ExcuteMethodNone(StringDecoder.GetString(-1346399942), string.Empty);
        }

        /// <summary>
        /// Puts a synthetic root first, with ID 0, depth 0, IsHead 1, IsFoot 0 and a name from
        /// GetNodeName. The converted catalog follows it, so a tree of N top-level nodes gives N+1
        /// top-level entries.
        /// </summary>
        private List<TreeNode> BuildTreeNodes(TreeList<CatalogTreeNode> tree)
        {
            List<TreeNode> nodes = new List<TreeNode>();

            TreeNode treenode = null;

            treenode = new TreeNode();
            treenode.Name = GetNodeName(StringDecoder.GetString(-1346399990));
            treenode.ID = 0;
            treenode.IsHead = 1;
            treenode.IsFoot = 0;
            treenode.Depth = 0;
            treenode.Count = 0;

            nodes.Add(treenode);

            nodes.AddRange(ConvertTreeNodes(tree));

            return nodes;
        }
        /// <summary>
        /// Copies the tree recursively into plain TreeNode objects. Names are URL-decoded, IsHead
        /// and IsFoot become 1 or 0, Count is always 0, and Childs is set only when the source node
        /// has children.
        /// </summary>
        private List<TreeNode> ConvertTreeNodes(TreeList<CatalogTreeNode> tree)
        {
            List<TreeNode> parms = new List<TreeNode>();

            TreeNode treenode = null;

            foreach (TreeNode<CatalogTreeNode> node in (List<TreeNode<CatalogTreeNode>>)tree)
            {
                treenode = new TreeNode();
                treenode.Name = UrlHelper.GetUrlDecode(node.Value.Name);
                treenode.ID = node.ID;
                treenode.IsHead = node.IsHead ? 1 : 0;
                treenode.IsFoot = node.IsFoot ? 1 : 0;
                treenode.Depth = node.Depth;
                treenode.Count = 0;

                if (null != node.Childs)
                {
                    treenode.Childs = ConvertTreeNodes(node.Childs);
                }
                parms.Add(treenode);
            };

            return parms;
        }

        /// <summary>
        /// Sums Value.Count over every node depth-first. Example: a node with count 2 whose
        /// children have counts 3 and 1 contributes 6.
        /// </summary>
        private int CountTreeItems(TreeList<CatalogTreeNode> tree)
        {
            int c = 0;
            foreach (TreeNode<CatalogTreeNode> node in (List<TreeNode<CatalogTreeNode>>)tree)
            {
                c += node.Value.Count;
                if (null != node.Childs)
                {
                    c += CountTreeItems(node.Childs);
                };
            };
            return c;
        }

        /// <summary>
        /// Removes two fixed fragments. When the text is longer than 4 characters and starts,
        /// case-insensitively, with the root name plus a separator, the first four characters are
        /// cut off. A result equal to one fixed name, case-insensitively, becomes empty.
        /// </summary>
        private string NormalizePageName(string t)
        {
            t = t.Replace(StringDecoder.GetString(-1346399996), string.Empty).Replace(StringDecoder.GetString(-1346399970), string.Empty);
            if (
                !string.IsNullOrEmpty(t) &&
                4 < t.Length &&
                0 == t.ToLower().IndexOf(StringDecoder.GetString(-1346399990).ToLower() + StringDecoder.GetString(-1346399896))
               )
            {
                t = t.Substring(4, t.Length - 4);
            }
            if (StringDecoder.GetString(-1346399904) == t.ToLower())
            {
                t = string.Empty;
            }
            return t;
        }

        /// <summary>
        /// A url that parses to a non-zero int is returned as the id directly; "0" or text falls
        /// through to the path search. start must be a valid segment index. The function returns 0
        /// when no name at this level matches.
        /// </summary>
        private long FindNodeIdByPath(TreeList<CatalogTreeNode> tree, string url, int start)
        {
            int uid = 0;
            int.TryParse(url, out uid);
            if (0 != uid) return uid;

            // Segments are matched level by level, case-insensitively, and the first matching node
            // wins. Example: "a/b" matches "a", then recurses with start 1 into a's children to
            // return b's ID. If "a" has no children, a's ID is returned and "b" is ignored.
            string[] urlpart = url.Split('/');
            long r = 0;
            foreach (TreeNode<CatalogTreeNode> node in (List<TreeNode<CatalogTreeNode>>)tree)
            {
                if (node.Value.Name.ToUpper() == urlpart[start].ToUpper())
                {
                    if (urlpart.Length > start + 1 && null != node.Childs && 0 != node.Childs.Count)
                    {
                        r = FindNodeIdByPath(node.Childs, url, start + 1);
                    }//if end 
                    else
                    {
                        r = node.ID;
                    }//else end
                    break;
                }
            };
            return r;
        }

        /// <summary>
        /// Climbs from id through ParentID links, putting each name in front with a fixed
        /// separator. It stops at id 0 or at an id the tree does not know. Example: node 7 "b" with
        /// parent 3 "a" with parent 0 gives "a", separator, "b".
        /// </summary>
        private string GetNodePath(long id)
        {
            TreeList<CatalogTreeNode> root = GetCatalogTree();
            string t = string.Empty;
            TreeNode<CatalogTreeNode> node = null;
            while (0 != id)
            {
                node = root.GetNode(id);
                if (null == node) break;
                t = string.IsNullOrEmpty(t) ? node.Value.Name : node.Value.Name + StringDecoder.GetString(-1346399896) + t;
                id = node.ParentID;
            };//while end  

            return t;
        }

        /// <summary>
        /// Returns at once when the fast-load setting is 1. Otherwise it reads the whole response
        /// at source as UTF-8 text and overwrites target with it as UTF-8. Any exception is caught
        /// and ignored, so target may be left unchanged.
        /// </summary>
        private void DownloadToFile(string source, string target)
        {
            GlobalContext webctx = new GlobalContext();
            LoadSysSetting(webctx.SysSetting);

            if (null != webctx.SysSetting && 1 == webctx.SysSetting.IsFastload)
            {
                return;
            }

            System.IO.Stream stream = null;
            System.IO.StreamWriter sw = null;
            System.IO.StreamReader sr = null;

            try
            {
                //创建WebRequest的实例。
                System.Net.WebRequest wReq = System.Net.WebRequest.Create(source);
                //返回对Internet资源的响应。
                System.Net.WebResponse wResp = wReq.GetResponse();

                //取回对Internet资源的响应的流。
                stream = wResp.GetResponseStream();

                //读取数据。
                sr = new System.IO.StreamReader(stream, Encoding.UTF8);
                string s = sr.ReadToEnd();

                sw = new System.IO.StreamWriter(target, false, Encoding.UTF8);
                sw.Write(s);
                sw.Flush();
                sw.Close();
                sr.Close();
            }
            catch { }
            finally
            {
                // The finally block closes whatever was opened. Closing a reader or writer a
                // second time after the try block has closed it has no further effect.
                if (null != sw) sw.Close();
                if (null != sr) sr.Close();
                if (null != stream) stream.Close();
            }
        } //read end

        /// <summary>
        /// Moving to a different page clears the history. The first entry recorded after that is
        /// the page file text, which goes in before the new page text.
        /// </summary>
        private void TrackPhotoHistory(string pagePath, string pageText)
        {
            // The first call only records the path; later calls compare against it.
            if (string.IsNullOrEmpty(currentPagePath))
            {
                currentPagePath = pagePath;
            }//if end 
            else
            {
                if (currentPagePath != pagePath)
                {
                    history.Clear();
                    currentPagePath = pagePath;
                }//if end
            }//else end
            //如果地址不一样则
            if (currentPhoto != pageText)
            {
                // Only text that differs from the last recorded snapshot is stored, so repeating a
                // call with the same text adds no entry.
                currentPhoto = pageText;
                if (0 == history.Count)
                {
                    FileTextCache fm = new FileTextCache();
                    string s = fm.ReadFileText(pagePath);
                    // The file snapshot and the new text are stored under the same fixed label.
                    history.PhotoHisory(s, StringDecoder.GetString(-1346399878));
                }
                //生成历史记录
                history.PhotoHisory(pageText, StringDecoder.GetString(-1346399878));
            }//if end => 不是最后记录则                       
        }//function end

        /// <summary>
        /// 初始化参数
        /// </summary>
        private void LoadSysSetting(CompanySetting setting)
        {
            // Does nothing when a setting is passed in. Otherwise it loads all CompanySetting rows
            // from DBSource.Attribute and assigns the first row, or null when there are none, to a
            // new GlobalContext's SysSetting. Database errors are ignored.
            if (null == setting)
            {
                GlobalContext webctx = new GlobalContext();
                IORM orm = new ORMManager();
                try
                {
                    List<CompanySetting> all = orm.FindAll<CompanySetting>(DBSource.Attribute);
                    webctx.SysSetting = (null != all && 0 != all.Count) ? all[0] : null;
                }
                catch { }
            }
        }

        /// <summary>
        /// Cuts the segment of name that runs from a fixed prefix plus domKey to a fixed end
        /// marker, then lowercases it. It rewraps the segment into a new text and searches it again
        /// with the same pattern used for module ids. It returns what lies between domKey and next,
        /// so the result is always lowercase.
        /// </summary>
        private string ExtractFormValue(string name, string domKey, string next)
        {
            TextManager ctn = new TextManager();
            string ModuleDetailTemp = ctn.Test(name, StringDecoder.GetString(-1346399926) + domKey, StringDecoder.GetString(-1346399934))
                .FristClear().ToString().ToLower();
            ModuleDetailTemp.Replace(StringDecoder.GetString(-1346399926) + domKey + StringDecoder.GetString(-1346399934), string.Empty)
                .Replace(StringDecoder.GetString(-1346399926) + domKey + StringDecoder.GetString(-1346399910), string.Empty)
                .Replace(StringDecoder.GetString(-1346399917), string.Empty);
            // Rewrapping replaces the prefixed key with the bare domKey, swaps the end marker,
            // turns every '}' into a double quote and adds fixed text at both ends.
            ModuleDetailTemp = StringDecoder.GetString(-1346399829) + ModuleDetailTemp.Replace(StringDecoder.GetString(-1346399926) + domKey, domKey).Replace(StringDecoder.GetString(-1346399934), StringDecoder.GetString(-1346399810)).Replace('}', '\"') + StringDecoder.GetString(-1346399817);

            TempClear temp1 = ctn.Test(ModuleDetailTemp, string.Format(StringDecoder.GetString(-1346390449), StringDecoder.GetString(-1346391797)));
            return temp1.SecondClear(domKey, next).ToString();
        }

        /// <summary>
        /// Does the same as ExtractFormValue, except that domKey is searched and kept without the
        /// fixed prefix.
        /// </summary>
        private string ExtractValueByKey(string name, string domKey, string next)
        {
            TextManager ctn = new TextManager();
            string ModuleDetailTemp = ctn.Test(name, domKey, StringDecoder.GetString(-1346399934))
                .FristClear().ToString().ToLower();
            ModuleDetailTemp.Replace(domKey + StringDecoder.GetString(-1346399934), string.Empty)
                .Replace(domKey + StringDecoder.GetString(-1346399910), string.Empty)
                .Replace(StringDecoder.GetString(-1346399917), string.Empty);
            ModuleDetailTemp = StringDecoder.GetString(-1346399829) + ModuleDetailTemp.Replace(StringDecoder.GetString(-1346399934), StringDecoder.GetString(-1346399810)).Replace('}', '\"') + StringDecoder.GetString(-1346399817);

            TempClear temp1 = ctn.Test(ModuleDetailTemp, string.Format(StringDecoder.GetString(-1346390449), StringDecoder.GetString(-1346391797)));
            return temp1.SecondClear(domKey, next).ToString();
        }

        /// <summary>
        /// 获取下拉菜单绑定的值
        /// </summary>
        /// <param name="item">下拉菜单选项参数</param>
        /// <param name="value">当前值</param>
        private string BuildSelectOptions(List<string[]> item, string value)
        {
            StringBuilder sb = new StringBuilder();
            string cls = string.Empty;
            // Finds the label of the first option whose value equals value; cls stays empty when
            // none matches.
            foreach (string[] item1 in item)
            {
                if (item1[0] == value)
                {
                    cls = item1[1];
                    break;
                }
            }

            // A non-null value opens the list with that value and its label as the first entry,
            // even when no option matches (the label is then empty). A null value opens with a
            // bare '['.
            if (null != value)
            {
                sb.Append(string.Format(StringDecoder.GetString(-1346399867), value, cls));
            }
            else
            {
                sb.Append('[');
            }

            // An empty option list appends one fixed string in place of option entries.
            if (0 == item.Count)
            {
                sb.Append(StringDecoder.GetString(-1346399765));
            }
            else
            {
                foreach (string[] item1 in item)
                {
                    // Skips the option already written first, so the selected one is not listed
                    // twice.
                    if (item1[0] == value) continue;
                    sb.Append(string.Format(StringDecoder.GetString(-1346399750), item1[0], item1[1]));
                }
            }

            // Drops the last character of whatever was written last, then closes the list with
            // ']'.
            sb = sb.Remove(sb.Length - 1, 1);
            sb.Append(']');
            return sb.ToString();
        }

        #endregion
        #region PublicMember 

        /// <summary>
        /// Runs an unconditioned query with four sort names and eleven selected columns. It keeps,
        /// in row order, each row whose value in one column is non-empty and contains a fixed
        /// fragment case-insensitively.
        /// </summary>
        public List<string> GetPageList()
        {
            List<string> page = new List<string>();
            List<string> sortName = new List<string>();
            sortName.Add(StringDecoder.GetString(-1346397125));
            sortName.Add(StringDecoder.GetString(-1346399793));
            sortName.Add(StringDecoder.GetString(-1346399782));
            sortName.Add(StringDecoder.GetString(-1346399787));

            List<string> selectStr = new List<string>();
            selectStr.Add(StringDecoder.GetString(-1346400209));
            selectStr.Add(StringDecoder.GetString(-1346400197));
            selectStr.Add(StringDecoder.GetString(-1346400246));
            selectStr.Add(StringDecoder.GetString(-1346400231));
            selectStr.Add(StringDecoder.GetString(-1346400159));
            selectStr.Add(StringDecoder.GetString(-1346400139));
            selectStr.Add(StringDecoder.GetString(-1346400177));
            selectStr.Add(StringDecoder.GetString(-1346400168));
            selectStr.Add(StringDecoder.GetString(-1346400171));
            selectStr.Add(StringDecoder.GetString(-1346392230));
            selectStr.Add(StringDecoder.GetString(-1346400095));

            DataSet ds = IOHelper.ExecuteQuery(string.Empty, sortName, (List<string>)null, selectStr);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (null != dr[StringDecoder.GetString(-1346389856)] &&
                    !string.IsNullOrEmpty(dr[StringDecoder.GetString(-1346389856)].ToString()) &&
                    -1 != dr[StringDecoder.GetString(-1346389856)].ToString().ToLower().IndexOf(StringDecoder.GetString(-1346391190))
                   )
                {
                    page.Add(dr[StringDecoder.GetString(-1346389856)].ToString());
                }
            }

            return page;
        }

        #endregion        

        #region 编辑权限

        /// <summary>
        /// Empties the output cache. catalogSites is also cleared and then set to null rather than
        /// only emptied.
        /// </summary>
        public void CacheClear()
        {
            if (null != dynaCache) dynaCache.Clear();
            if (null != catalogSites)
            {
                catalogSites.Clear();
                catalogSites = null;
            }
        }

        /// <summary>
        /// Renders one module. It returns cached output when a key exists and isEdit is false;
        /// otherwise it runs the module's plugin and caches the result. Any failure, including the
        /// fixed-message exceptions thrown inside, is rewrapped by the outer catch.
        /// </summary>
        public string ExcuteModule(bool isEdit, string pageName, string pagePath, string id, string width, string height, string name, string title, string tlink, string more, string link, string skin, string attr, string parms, string modHeight)
        {
            try
            {
                LoadAllMods();
                // NormalizePath is applied only to non-empty values, so null and empty pass
                // through unchanged.
                pageName = !string.IsNullOrEmpty(pageName) ? NormalizePath(pageName) : pageName;
                pagePath = !string.IsNullOrEmpty(pagePath) ? NormalizePath(pagePath) : pagePath;

                //返回唯一标识符
                string moduleCode = id.ToUpper().IndexOf(StringDecoder.GetString(-1346389253)) == 0 ? id.Replace(StringDecoder.GetString(-1346389253), string.Empty).Substring(0, 3) : id.Replace(StringDecoder.GetString(-1346400068), string.Empty).Substring(0, 3);
                Dictionary<string, ModuleNode> dict = ModuleManager.GetModules();
                // An unknown code throws KeyNotFoundException, which the outer catch rewraps.
                ModuleNode moduleNode = dict[moduleCode];
                string curKey = string.Empty;

                // The cache key depends on the module group. Six codes are keyed by page name,
                // attr and parms, and four codes by width, height, attr and parms. Other codes are
                // keyed by attr and parms, except one code, which keeps an empty or null key and
                // is never cached.
                if (StringDecoder.GetString(-1346400073) == moduleCode || StringDecoder.GetString(-1346400127) == moduleCode || StringDecoder.GetString(-1346400101) == moduleCode || StringDecoder.GetString(-1346400107) == moduleCode || StringDecoder.GetString(-1346400017) == moduleCode || StringDecoder.GetString(-1346400007) == moduleCode)
                {
                    curKey = string.Format(StringDecoder.GetString(-1346400013), moduleCode, pageName, attr, parms);
                }
                else if (StringDecoder.GetString(-1346400035) == moduleCode || StringDecoder.GetString(-1346400041) == moduleCode || StringDecoder.GetString(-1346375903) == moduleCode || StringDecoder.GetString(-1346375877) == moduleCode)
                {
                    curKey = string.Format(StringDecoder.GetString(-1346375883), moduleCode, width, height, attr, parms);
                }
                else if (StringDecoder.GetString(-1346402737) != moduleCode)
                {
                    curKey = string.Format(StringDecoder.GetString(-1346375917), moduleCode, attr, parms);
                }
                else if (StringDecoder.GetString(-1346375815) == moduleCode || StringDecoder.GetString(-1346375821) == moduleCode || StringDecoder.GetString(-1346375859) == moduleCode)
                {
                    curKey = null;
                }

                // An empty key skips the cache lookup entirely, so that module always runs its
                // plugin.
                string cacheValue = string.IsNullOrEmpty(curKey) ? null : dynaCache.Get(curKey);
                // Edit mode never reads from the cache, and the write after the plugin call below
                // never happens in it, so editors always see fresh output.
                if (null != cacheValue && !isEdit)
                {
                    dynaCache.Add(curKey, cacheValue);
                    // On a cache hit only one named URL parameter is parsed, taking its first
                    // occurrence. It is passed to ExcuteModuleBase in the same position curpage
                    // takes on the uncached path.
                    string parmhtm = string.Empty;
                    try
                    {
                        if (!string.IsNullOrEmpty(parms))
                        {
                            string[] parm = parms.Split('&');
                            string[] parm1 = null;
                            for (int i = 0; i < parm.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(parm[i]))
                                {
                                    // A non-empty pair without '=' has no parm1[1] and throws
                                    // IndexOutOfRangeException, which is rethrown with a fixed
                                    // message.
                                    parm1 = parm[i].Split('=');
                                    if (StringDecoder.GetString(-1346375865) == parm1[0])
                                    {
                                        parmhtm = UrlHelper.GetUrlDecode(parm1[1]);
                                        break;
                                    }
                                }
                            }//for end 
                        }//if end => 解析参数类
                    }
                    catch
                    {
                        throw new Exception(StringDecoder.GetString(-1346375841));
                    }
                    return ExcuteModuleBase(isEdit, id, width, height, name, title, tlink, more, link, skin, cacheValue, modHeight, parmhtm, string.Empty);
                }//if end

                // Each module runs through the plugin named in its definition.
                PluginManager pluginManager = new PluginManager(moduleNode.PluginName);

                //解析属性
                Dictionary<string, string> parmAttr = new Dictionary<string, string>();
                // The id is always added first under a fixed key, so a matching property with the
                // same name would make Add throw.
                parmAttr.Add(StringDecoder.GetString(-1346400588), id);
                try
                {
                    if (!string.IsNullOrEmpty(attr))
                    {
                        string[] parm = attr.Split('&');
                        for (int i = 0; i < parm.Length; i++)
                        {
                            foreach (ModuleProNode mn in moduleNode.ProList)
                            {
                                // A pair matches a property when its lowercased text starts with
                                // the property name plus a one-character separator. The value is
                                // the URL-decoded remainder. Example: for property "Size" (length
                                // 4), a 7-character pair gives Substring(5, 2), its last two
                                // characters; a 5-character pair gives empty. Only the first
                                // matching property is used.
                                if (parm[i].ToLower().IndexOf(mn.Name.ToLower() + StringDecoder.GetString(-1346400925)) == 0)
                                {
                                    parmAttr.Add(mn.Name, (mn.Name.Length + 1) < parm[i].Length ? UrlHelper.GetUrlDecode(parm[i].Substring(mn.Name.Length + 1, parm[i].Length - mn.Name.Length - 1)) : string.Empty);
                                    break;
                                }
                            }
                        }
                    }//if end => 解析属性类
                }
                catch
                {
                    throw new Exception(StringDecoder.GetString(-1346375770));
                }

                //执行URL传参数
                Dictionary<string, string> parmUrl = new Dictionary<string, string>();
                try
                {
                    if (!string.IsNullOrEmpty(parms))
                    {
                        // Each '&'-separated pair is split on '=' and element 1 is URL-decoded. So
                        // "a=b=c" stores "b" under "a". A repeated name or a pair without '='
                        // throws, and both are rethrown with a fixed message.
                        string[] parm = parms.Split('&');
                        string[] parm1 = null;
                        for (int i = 0; i < parm.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(parm[i]))
                            {
                                parm1 = parm[i].Split('=');
                                parmUrl.Add(parm1[0], UrlHelper.GetUrlDecode(parm1[1]));
                            }
                        }
                    }//if end => 解析参数类
                }
                catch
                {
                    throw new Exception(StringDecoder.GetString(-1346375841));
                }

                //当前搜索参数
                string curpage = GetDictionaryValue(parmUrl, StringDecoder.GetString(-1346375865));
                // Output is stored only outside edit mode and only with a non-empty key. The fixed
                // third argument is passed along with every entry.
                object ret = pluginManager.ExcuteMethod(StringDecoder.GetString(-1346402222), isEdit, false, pageName, pagePath, moduleNode.ID, width, height, name, title, skin, parmAttr, parmUrl);
                if (!string.IsNullOrEmpty(curKey) && !isEdit) dynaCache.Add(curKey, ret.ToString(), StringDecoder.GetString(-1346375795));
                return ExcuteModuleBase(isEdit, id, width, height, name, title, tlink, more, link, skin, ret.ToString(), modHeight, curpage, string.Empty);
            }            
            catch (Exception e)
            {
                // Every failure comes out with the same formatted message wrapping the inner
                // message; the original exception is not attached.
                throw new Exception(string.Format(StringDecoder.GetString(-1346375801), e.Message));
            }

        }
        #endregion
    }
}
