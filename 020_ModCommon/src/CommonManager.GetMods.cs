/*
 * Builds the catalog of configurable modules that GetMods returns: 25 ModuleNode entries, each
 * holding its own list of ModuleProNode property definitions. Combo-box properties take option
 * lists made of two-string rows, a key and a display text. Lists used by several modules are built
 * first, and single-use lists are declared just before the property that takes them. Texts come
 * from StringTable.at, some passed through GetNodeName and some composed with String.Format. The
 * whole build sits in one try block, so a failure at any step reaches the caller as one rethrown
 * Exception, never as a partial list.
 */
using System;
using System.Collections.Generic;

using Any;
using Any.Engine;

namespace Mod_Common
{
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable
    {
        /// <summary>
        /// Rebuilds the entire catalog on every call from locals alone; no field is read or
        /// written, so nothing is cached between calls and each caller gets a new list. Modules are
        /// appended in the order they are built, and that order is the order of the result. On
        /// success the list holds 25 ModuleNode objects. On failure the method throws and returns
        /// nothing.
        /// </summary>
        public List<ModuleNode> GetMods()
        {
            // Declared before the try block because the return statement comes after the catch.
            // The catch always throws, so the return is reached only when every step of the build
            // has succeeded.
            List<ModuleNode> modules = new List<ModuleNode>();
            // Every call inside this block can fail: StringTable.at, GetNodeName, String.Format
            // and the ModuleNode and ModuleProNode constructors. Whichever throws first ends the
            // build, and the catch below turns the failure into one new Exception.
            try
            {
                // Shared option list. Each row is a two-element array: element 0 is the key and
                // element 1 is the display text. The first row pairs String.Empty with the text of
                // entry 1942899216, and most other lists here open with that same row. Here every
                // text goes through GetNodeName. The same list object is passed to properties of
                // module4, module6, module7, module8 and module16, so changing a row here changes
                // what all of them receive.
                List<string[]> relations = new List<string[]>();
                relations.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations.Add(new string[] { StringTable.at(1942886150), GetNodeName(StringTable.at(1942899302)) });
                relations.Add(new string[] { StringTable.at(1942886158), GetNodeName(StringTable.at(1942899313)) });
                relations.Add(new string[] { StringTable.at(1942885063), GetNodeName(StringTable.at(1942899294)) });
                relations.Add(new string[] { StringTable.at(1942884873), GetNodeName(StringTable.at(1942899115)) });
                relations.Add(new string[] { StringTable.at(1942898230), GetNodeName(StringTable.at(1942899121)) });

                // Starts with the same six rows as relations, then adds four rows whose texts are
                // taken straight from StringTable.at without GetNodeName. It is passed under
                // property key 1942887681 in module14, module15, module17, module19, module21 and
                // module22. The modules that pass relations under that same key get only the first
                // six options.
                List<string[]> relations1 = new List<string[]>();
                relations1.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations1.Add(new string[] { StringTable.at(1942886150), GetNodeName(StringTable.at(1942899302)) });
                relations1.Add(new string[] { StringTable.at(1942886158), GetNodeName(StringTable.at(1942899313)) });
                relations1.Add(new string[] { StringTable.at(1942885063), GetNodeName(StringTable.at(1942899294)) });
                relations1.Add(new string[] { StringTable.at(1942884873), GetNodeName(StringTable.at(1942899115)) });
                relations1.Add(new string[] { StringTable.at(1942898230), GetNodeName(StringTable.at(1942899121)) });
                relations1.Add(new string[] { StringTable.at(1942897651), StringTable.at(1942899096) });
                relations1.Add(new string[] { StringTable.at(1942897611), StringTable.at(1942899173) });
                relations1.Add(new string[] { StringTable.at(1942897603), StringTable.at(1942899186) });
                relations1.Add(new string[] { StringTable.at(1942897620), StringTable.at(1942899167) });

                // The first row matches the other shared lists. The three keyed rows use raw
                // StringTable texts, not GetNodeName. It is passed under property key 1942890394
                // in module13, module14 and module15, each time with default key 1942886158 and
                // the same text and integer.
                List<string[]> relations2 = new List<string[]>();
                relations2.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations2.Add(new string[] { StringTable.at(1942886150), StringTable.at(1942898980) });
                relations2.Add(new string[] { StringTable.at(1942886158), StringTable.at(1942898999) });
                relations2.Add(new string[] { StringTable.at(1942885063), StringTable.at(1942898974) });

                // A three-row list with an empty-key row followed by keys 1942886150 and
                // 1942886158. It is used under property key 1942886206 in module1, module2 and
                // module20. Module20 passes 1942886158 as the seventh argument, while module1 and
                // module2 pass String.Empty.
                List<string[]> relations3 = new List<string[]>();
                relations3.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations3.Add(new string[] { StringTable.at(1942886150), GetNodeName(StringTable.at(1942899047)) });
                relations3.Add(new string[] { StringTable.at(1942886158), GetNodeName(StringTable.at(1942899067)) });

                // Holds the same two non-empty keys as relations3, but with 1942886158 listed
                // before 1942886150; relations3, relations5 and relations6 use the opposite order.
                // It is the most reused list here, passed in module6, module9, module16, module20
                // and twice within module22 under two different property keys.
                List<string[]> relations4 = new List<string[]>();
                relations4.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations4.Add(new string[] { StringTable.at(1942886158), GetNodeName(StringTable.at(1942899018)) });
                relations4.Add(new string[] { StringTable.at(1942886150), GetNodeName(StringTable.at(1942899037)) });

                // Passed only under property key 1942895894, in module12 and module18. Both places
                // give the default key 1942886150, which is this list's second row, and the
                // integer 1. They differ only in the text argument.
                List<string[]> relations5 = new List<string[]>();
                relations5.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations5.Add(new string[] { StringTable.at(1942886150), GetNodeName(StringTable.at(1942899026)) });
                relations5.Add(new string[] { StringTable.at(1942886158), GetNodeName(StringTable.at(1942898850)) });

                // Used once, for property key 1942880310 in module8. That property gets
                // String.Empty as its text and 1942886150 as its default key.
                List<string[]> relations6 = new List<string[]>();
                relations6.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations6.Add(new string[] { StringTable.at(1942886150), GetNodeName(StringTable.at(1942898865)) });
                relations6.Add(new string[] { StringTable.at(1942886158), GetNodeName(StringTable.at(1942898818)) });

                // Unlike the three-row lists, its keyed rows are 1942886158, 1942885063 and
                // 1942884873, with no 1942886150 row. It is passed under property key 1942894133
                // in module10 with a text and the integer 3, and in module11 with String.Empty and
                // the integer 2.
                List<string[]> relations7 = new List<string[]>();
                relations7.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations7.Add(new string[] { StringTable.at(1942886158), GetNodeName(StringTable.at(1942898834)) });
                relations7.Add(new string[] { StringTable.at(1942885063), GetNodeName(StringTable.at(1942898918)) });
                relations7.Add(new string[] { StringTable.at(1942884873), GetNodeName(StringTable.at(1942898929)) });

                // One of the two lists whose keys (1942897555, 1942897540, 1942897560, 1942882155)
                // appear in no other list here. It is used only by module17 under property key
                // 1942892389.
                List<string[]> relations8 = new List<string[]>();
                relations8.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations8.Add(new string[] { StringTable.at(1942897555), GetNodeName(StringTable.at(1942898882)) });
                relations8.Add(new string[] { StringTable.at(1942897540), GetNodeName(StringTable.at(1942898897)) });
                relations8.Add(new string[] { StringTable.at(1942897560), GetNodeName(StringTable.at(1942898723)) });
                relations8.Add(new string[] { StringTable.at(1942882155), GetNodeName(StringTable.at(1942898700)) });

                // Used only by module17, under property key 1942892403, next to relations8. Both
                // of those properties take the integer 10.
                List<string[]> relations9 = new List<string[]>();
                relations9.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations9.Add(new string[] { StringTable.at(1942886158), GetNodeName(StringTable.at(1942898717)) });
                relations9.Add(new string[] { StringTable.at(1942885063), GetNodeName(StringTable.at(1942898798)) });

                // Its keyed rows use raw texts. It is passed once, in module3, under property key
                // 1942882535.
                List<string[]> relations10 = new List<string[]>();
                relations10.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations10.Add(new string[] { StringTable.at(1942886158), StringTable.at(1942898809) });
                relations10.Add(new string[] { StringTable.at(1942886150), StringTable.at(1942898802) });

                // Also built from raw texts. It is the option list for the first property of
                // module23, whose default key is 1942886150.
                List<string[]> relations11 = new List<string[]>();
                relations11.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations11.Add(new string[] { StringTable.at(1942886150), StringTable.at(1942898763) });
                relations11.Add(new string[] { StringTable.at(1942886158), StringTable.at(1942910888) });

                // The property list for the first ModuleNode holds a single entry of type
                // SingleLineTextInputNeedCode, made with the six-argument ModuleProNode overload.
                List<ModuleProNode> moduleBase = new List<ModuleProNode>();
                moduleBase.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942888388), ParamsType.SingleLineTextInputNeedCode, String.Empty, 50, false));
                // ModuleNode takes five strings, two integers and a property list. The first
                // string is the same StringTable entry in all 25 calls. The third is the only one
                // passed through GetNodeName. The fourth is 1942910848 for the first fourteen
                // modules and 1942912083 for the eleven after them. Because nodes are added in
                // build order, the returned list holds all of the first group ahead of the second.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942896933), GetNodeName(StringTable.at(1942888411)), StringTable.at(1942910848), StringTable.at(1942910869), 200, 100, moduleBase));
                // The second module is given a new empty ModuleProNode list rather than null. It
                // is the only module built without properties.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942899426), GetNodeName(StringTable.at(1942910951)), StringTable.at(1942910848), StringTable.at(1942910967), 200, 150, new List<ModuleProNode>()));

                // Declared right before its only use, in module1. A local must be assigned before
                // it is read, so a new option list has to come ahead of the property that takes
                // it.
                List<string[]> relations12 = new List<string[]>();
                relations12.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations12.Add(new string[] { StringTable.at(1942886158), StringTable.at(1942910914) });
                relations12.Add(new string[] { StringTable.at(1942885063), StringTable.at(1942910753) });
                relations12.Add(new string[] { StringTable.at(1942884873), StringTable.at(1942910744) });
                List<ModuleProNode> module1 = new List<ModuleProNode>();
                // The eight-argument overload used for combo-box properties. After the sort, key,
                // type, text, integer and bool come a default-key string and the option list. Here
                // the default is String.Empty.
                module1.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942886340), ParamsType.ComboBoxSelfHold, StringTable.at(1942910835), 100, true, String.Empty, relations12));
                // The six-argument overload has no default-key string and no option list. This
                // exact key, type, text and integer recur in module7, but under
                // SettingSort.Extension instead of Normal.
                module1.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942886382), ParamsType.HiddenNum, StringTable.at(1942910790), 999, true));
                module1.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942886363), ParamsType.TextGridView, StringTable.at(1942910655), 200, true));
                // The same key, type, text, integer and relations3 list as the second property of
                // module2, so the two modules offer identical choices for this setting.
                module1.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886206), ParamsType.ComboBoxSelfHold, StringTable.at(1942910504), 100, true, String.Empty, relations3));
                module1.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886190), ParamsType.EditWindow, StringTable.at(1942910527), 100, true));
                // Module1 mixes Normal and Extension settings. The sort value is passed per
                // property, so the order of entries within the list does not group them.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942899444), GetNodeName(StringTable.at(1942886389)), StringTable.at(1942910848), StringTable.at(1942910572), 200, 100, module1));

                List<ModuleProNode> module2 = new List<ModuleProNode>();
                // Module2's first property is HiddenText with the bool set to false. Its other two
                // properties repeat keys from module1 with a different text and integer on the
                // EditWindow entry.
                module2.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942884621), ParamsType.HiddenText, StringTable.at(1942910590), 999, false));
                module2.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886206), ParamsType.ComboBoxSelfHold, StringTable.at(1942910504), 100, true, String.Empty, relations3));
                module2.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886190), ParamsType.EditWindow, StringTable.at(1942910395), 999, true));
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942899406), GetNodeName(StringTable.at(1942884636)), StringTable.at(1942910848), StringTable.at(1942910336), 200, 100, module2));

                List<ModuleProNode> module3 = new List<ModuleProNode>();
                module3.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942887778), ParamsType.MultiLineTextInput, StringTable.at(1942910355), 200, false));
                // Passes 1942885063 as the seventh argument alongside relations10, whose keyed
                // rows are 1942886158 and 1942886150.
                module3.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942882535), ParamsType.ComboBoxSelfHold, StringTable.at(1942910454), 50, true, StringTable.at(1942885063), relations10));
                module3.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882547), ParamsType.BoolSelect, StringTable.at(1942910401), 50, true));
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942897121), GetNodeName(StringTable.at(1942882439)), StringTable.at(1942910848), StringTable.at(1942910332), 200, 100, module3));

                List<ModuleProNode> module4 = new List<ModuleProNode>();
                module4.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942887901), ParamsType.MultiLineTextInput, StringTable.at(1942910287), 50, false));
                module4.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942887698), ParamsType.TextGridView, StringTable.at(1942910292), 200, true));
                module4.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887729), ParamsType.BoolSelect, StringTable.at(1942910091), 50, true));
                // Uses the shared relations list with default key 1942885063. Module6, module7 and
                // module8 pass the same property key and list with default 1942886158, and
                // module16 uses 1942885063 again.
                module4.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887681), ParamsType.ComboBoxSelfHold, StringTable.at(1942909992), 50, true, StringTable.at(1942885063), relations));
                module4.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887778), ParamsType.MultiLineTextInput, StringTable.at(1942910005), 200, false));
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942897135), GetNodeName(StringTable.at(1942887725)), StringTable.at(1942910848), StringTable.at(1942910064), 200, 100, module4));

                List<ModuleProNode> module5 = new List<ModuleProNode>();
                // The same key, type, text and integer are repeated as the first property of
                // module6, module7, module8 and module9. Only this occurrence passes false for the
                // final bool; the later ones pass true.
                module5.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942886707), ParamsType.ComboBoxNoNull, StringTable.at(1942910019), 999, false));
                module5.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886764), ParamsType.EditWindow, StringTable.at(1942909848), 999, true));
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942899392), GetNodeName(StringTable.at(1942886659)), StringTable.at(1942910848), StringTable.at(1942909925), 200, 100, module5));

                List<ModuleProNode> module6 = new List<ModuleProNode>();
                module6.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942886707), ParamsType.ComboBoxNoNull, StringTable.at(1942910019), 999, true));
                module6.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887681), ParamsType.ComboBoxSelfHold, StringTable.at(1942909992), 50, true, StringTable.at(1942886158), relations));
                module6.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887729), ParamsType.BoolSelect, StringTable.at(1942910091), 50, true));
                // Property key 1942882291 recurs across modules with different values: text
                // 1942909937 with 5 here and in module9, the same text with 10 in module8, and
                // text 1942912281 with 10 in module13, module16 and module17.
                module6.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882291), ParamsType.SingleLineTextInputB, StringTable.at(1942909937), 5, true));
                module6.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886764), ParamsType.EditWindow, String.Empty, 100, true));
                module6.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882178), ParamsType.ComboBoxSelfHold, StringTable.at(1942909910), 50, true, String.Empty, relations4));
                // The seven-argument overload adds one string after the bool and takes no option
                // list. The pair of properties keyed 1942882269 and 1942882093 recurs in module9
                // and module16 with the same texts. Module16 also repeats these extra strings,
                // while module9 passes different ones.
                module6.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882269), ParamsType.EditWindow, StringTable.at(1942909759), 100, true, StringTable.at(1942882111)));
                module6.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882093), ParamsType.EditWindow, StringTable.at(1942909704), 100, true, StringTable.at(1942882048)));
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942896927), GetNodeName(StringTable.at(1942882224)), StringTable.at(1942910848), StringTable.at(1942909717), 200, 100, module6));

                List<ModuleProNode> module7 = new List<ModuleProNode>();
                module7.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942886707), ParamsType.ComboBoxNoNull, StringTable.at(1942910019), 999, true));
                // Module7 repeats three property definitions from module1 (HiddenNum, TextGridView
                // and the 1942886190 EditWindow) but marks them Extension. The EditWindow also
                // gains an extra string through the seven-argument overload.
                module7.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886382), ParamsType.HiddenNum, StringTable.at(1942910790), 999, true));
                module7.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886363), ParamsType.TextGridView, StringTable.at(1942910655), 200, true));
                module7.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886190), ParamsType.EditWindow, StringTable.at(1942910527), 100, true, StringTable.at(1942881194)));
                module7.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942881389), ParamsType.EditWindow, StringTable.at(1942909794), 100, true, StringTable.at(1942881165)));
                // Built partway through module7 because only the property added right after it
                // uses it. Its texts are raw StringTable values.
                List<string[]> relations13 = new List<string[]>();
                relations13.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations13.Add(new string[] { StringTable.at(1942886158), StringTable.at(1942909779) });
                relations13.Add(new string[] { StringTable.at(1942885063), StringTable.at(1942909606) });
                relations13.Add(new string[] { StringTable.at(1942884873), StringTable.at(1942909625) });
                module7.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942881406), ParamsType.ComboBoxSelfHold, StringTable.at(1942909580), 100, true, StringTable.at(1942886158), relations13));
                // A two-keyed companion to relations13, also used only by module7. Both lists are
                // paired with default key 1942886158, which each of them contains.
                List<string[]> relations14 = new List<string[]>();
                relations14.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations14.Add(new string[] { StringTable.at(1942886158), StringTable.at(1942909597) });
                relations14.Add(new string[] { StringTable.at(1942885063), StringTable.at(1942909676) });
                module7.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942881357), ParamsType.ComboBoxSelfHold, StringTable.at(1942909695), 100, true, StringTable.at(1942886158), relations14));
                module7.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942881373), ParamsType.SingleLineTextInputB, StringTable.at(1942909640), 100, true, StringTable.at(1942881169)));
                module7.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887681), ParamsType.ComboBoxSelfHold, StringTable.at(1942909992), 50, true, StringTable.at(1942886158), relations));
                module7.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887729), ParamsType.BoolSelect, StringTable.at(1942910091), 50, true));
                // Module7 is finished here with ten properties, and all but the first are
                // Extension settings.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942896913), GetNodeName(StringTable.at(1942881287)), StringTable.at(1942910848), StringTable.at(1942909487), 200, 100, module7));

                List<ModuleProNode> module8 = new List<ModuleProNode>();
                module8.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942886707), ParamsType.ComboBoxNoNull, StringTable.at(1942910019), 999, true));
                module8.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887681), ParamsType.ComboBoxSelfHold, StringTable.at(1942909992), 50, true, StringTable.at(1942886158), relations));
                module8.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887729), ParamsType.BoolSelect, StringTable.at(1942910091), 50, true));
                // Property key 1942880508 appears only in module8, so this BoolSelect setting is
                // not shared with any other module.
                module8.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880508), ParamsType.BoolSelect, StringTable.at(1942909488), 50, true));
                module8.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882291), ParamsType.SingleLineTextInputB, StringTable.at(1942909937), 10, true));
                // The only property that passes relations6. Its text is String.Empty while the
                // default key is 1942886150, one of the list's rows.
                module8.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880310), ParamsType.ComboBoxSelfHold, String.Empty, 100, true, StringTable.at(1942886150), relations6));
                module8.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942881373), ParamsType.SingleLineTextInputB, StringTable.at(1942909640), 100, true, StringTable.at(1942880275)));
                module8.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886764), ParamsType.EditWindow, String.Empty, 100, true));
                module8.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880256), ParamsType.EditWindow, StringTable.at(1942909525), 100, true, StringTable.at(1942880356)));
                // This and the next property share text 1942909350 but differ in key and extra
                // string. Their keys are 1942880461 and 1942880472, and only 1942880461 is reused
                // by later modules.
                module8.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880461), ParamsType.EditWindow, StringTable.at(1942909350), 100, true, StringTable.at(1942880325)));
                module8.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880472), ParamsType.EditWindow, StringTable.at(1942909350), 100, true, StringTable.at(1942884262)));
                module8.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880293), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942884225)));
                module8.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880402), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942884320)));
                // Module8 is the first module whose two integers are both 200; the earlier modules
                // pass 200 and 100.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942896901), GetNodeName(StringTable.at(1942880395)), StringTable.at(1942910848), StringTable.at(1942909421), 200, 200, module8));

                List<ModuleProNode> module9 = new List<ModuleProNode>();
                module9.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942886707), ParamsType.ComboBoxNoNull, StringTable.at(1942910019), 999, true));
                module9.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887729), ParamsType.BoolSelect, StringTable.at(1942910091), 50, true));
                module9.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882291), ParamsType.SingleLineTextInputB, StringTable.at(1942909937), 5, true));
                module9.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886764), ParamsType.EditWindow, String.Empty, 100, true));
                // Same key and list as the relations4 property of module6, with a different text
                // (1942909425 rather than 1942909910).
                module9.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882178), ParamsType.ComboBoxSelfHold, StringTable.at(1942909425), 50, true, String.Empty, relations4));
                module9.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882269), ParamsType.EditWindow, StringTable.at(1942909759), 100, true, StringTable.at(1942883133)));
                module9.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882093), ParamsType.EditWindow, StringTable.at(1942909704), 100, true, StringTable.at(1942883072)));
                // Module9 passes 500 and 200, and module10 later passes 500 and 70; these are the
                // only modules whose first integer is not 200 or 120.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942897147), GetNodeName(StringTable.at(1942883286)), StringTable.at(1942910848), StringTable.at(1942909402), 500, 200, module9));

                List<ModuleProNode> module10 = new List<ModuleProNode>();
                // A FromString property with false for the bool. The same key opens module11 with
                // a different text.
                module10.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894279), ParamsType.FromString, StringTable.at(1942909246), 999, false));
                // Declared inline for module10. Its first three rows are repeated as the first
                // three rows of relations17 for module11, so the two modules start with the same
                // options for property key 1942894118.
                List<string[]> relations15 = new List<string[]>();
                relations15.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations15.Add(new string[] { StringTable.at(1942886158), StringTable.at(1942909185) });
                relations15.Add(new string[] { StringTable.at(1942885063), StringTable.at(1942909204) });
                module10.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894118), ParamsType.ComboBoxSelfHold, StringTable.at(1942909295), 3, true, String.Empty, relations15));
                // Lists key 1942884873 before 1942886158, the reverse of the other lists that hold
                // both. Its texts go through GetNodeName, unlike relations15.
                List<string[]> relations16 = new List<string[]>();
                relations16.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations16.Add(new string[] { StringTable.at(1942884873), GetNodeName(StringTable.at(1942909298)) });
                relations16.Add(new string[] { StringTable.at(1942886158), GetNodeName(StringTable.at(1942909253)) });
                module10.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942893969), ParamsType.ComboBoxSelfHold, StringTable.at(1942909278), 3, true, String.Empty, relations16));
                // The third ComboBoxSelfHold in module10. This one uses the shared relations7
                // list, while the two before it use inline lists.
                module10.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894133), ParamsType.ComboBoxSelfHold, StringTable.at(1942909089), 3, true, String.Empty, relations7));
                module10.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894091), ParamsType.EditWindow, String.Empty, 100, true));
                module10.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894106), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942894054)));
                module10.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894180), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942894029)));
                module10.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894199), ParamsType.EditWindow, String.Empty, 100, true));
                module10.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894144), ParamsType.EditWindow, String.Empty, 100, true));
                module10.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942893996), ParamsType.EditWindow, StringTable.at(1942908962), 100, true, StringTable.at(1942894037)));
                module10.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894014), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942893884)));
                module10.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942893963), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942893830)));
                // Module10 groups its four Normal properties first and follows them with nine
                // Extension EditWindow entries, some taking an extra string through the
                // seven-argument overload.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942897217), GetNodeName(StringTable.at(1942894293)), StringTable.at(1942910848), StringTable.at(1942908933), 500, 70, module10));

                List<ModuleProNode> module11 = new List<ModuleProNode>();
                module11.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894279), ParamsType.FromString, StringTable.at(1942908945), 999, false));
                // The same first three rows as relations15 plus a fourth row keyed 1942886150. For
                // example, module11's property key 1942894118 therefore offers keys 1942886158,
                // 1942885063 and 1942886150 besides the empty row, one more than module10's.
                List<string[]> relations17 = new List<string[]>();
                relations17.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations17.Add(new string[] { StringTable.at(1942886158), StringTable.at(1942909185) });
                relations17.Add(new string[] { StringTable.at(1942885063), StringTable.at(1942909204) });
                relations17.Add(new string[] { StringTable.at(1942886150), StringTable.at(1942909040) });
                module11.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894118), ParamsType.ComboBoxSelfHold, StringTable.at(1942909003), 3, true, String.Empty, relations17));
                // Three keyed rows pass through GetNodeName, but the 1942884873 row uses its
                // StringTable text as is.
                List<string[]> relations18 = new List<string[]>();
                relations18.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations18.Add(new string[] { StringTable.at(1942886158), GetNodeName(StringTable.at(1942912938)) });
                relations18.Add(new string[] { StringTable.at(1942885063), GetNodeName(StringTable.at(1942912959)) });
                relations18.Add(new string[] { StringTable.at(1942884873), StringTable.at(1942912908) });
                module11.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942892879), ParamsType.ComboBoxSelfHold, StringTable.at(1942912899), 3, true, String.Empty, relations18));
                // The same property key and relations7 list as in module10, but with String.Empty
                // for the text and 2 instead of 3 for the integer.
                module11.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894133), ParamsType.ComboBoxSelfHold, String.Empty, 2, true, String.Empty, relations7));
                module11.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894106), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942892895)));
                module11.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894180), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942892708)));
                module11.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894199), ParamsType.EditWindow, String.Empty, 100, true));
                module11.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942893996), ParamsType.EditWindow, StringTable.at(1942913010), 100, true, StringTable.at(1942892722)));
                module11.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894014), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942892703)));
                module11.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942893963), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942892775)));
                module11.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942892899), ParamsType.EditWindow, String.Empty, 100, true));
                // Module11 passes 120 and 300, a pair no other module uses.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942897243), GetNodeName(StringTable.at(1942892908)), StringTable.at(1942910848), StringTable.at(1942912985), 120, 300, module11));

                List<ModuleProNode> module12 = new List<ModuleProNode>();
                // Opens module12 with the relations5 property. Three SingleLineTextInput entries
                // follow, each taking an extra string through the seven-argument overload.
                module12.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942895894), ParamsType.ComboBoxSelfHold, StringTable.at(1942912811), 1, true, StringTable.at(1942886150), relations5));
                module12.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942895974), ParamsType.SingleLineTextInput, StringTable.at(1942912872), 50, true, StringTable.at(1942895859)));
                module12.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942895989), ParamsType.SingleLineTextInput, StringTable.at(1942912885), 50, true, StringTable.at(1942895834)));
                module12.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942895936), ParamsType.SingleLineTextInput, StringTable.at(1942912834), 50, true, StringTable.at(1942895649)));
                module12.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942895952), ParamsType.EditWindow, String.Empty, 100, true));
                module12.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942895779), ParamsType.EditWindow, String.Empty, 100, true));
                module12.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942895754), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942895668)));
                module12.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942895771), ParamsType.EditWindow, String.Empty, 100, true));
                module12.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942895844), ParamsType.EditWindow, String.Empty, 100, true));
                // The last module whose fourth argument is 1942910848; every module built after
                // this one passes 1942912083 instead.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942899418), GetNodeName(StringTable.at(1942912687)), StringTable.at(1942910848), StringTable.at(1942912703), 200, 50, module12));

                List<ModuleProNode> module13 = new List<ModuleProNode>();
                // CodeSetting with false for the bool. Module14, module16 and module17 reuse
                // property key 1942894632 with CodeSetting, and module15, module19 and module21
                // use CodeSettingEx.
                module13.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894632), ParamsType.CodeSetting, StringTable.at(1942912650), 500, false));
                module13.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894596), ParamsType.SingleLineTextInputB, String.Empty, 50, true));
                module13.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894614), ParamsType.SingleLineTextInputB, StringTable.at(1942912659), 50, true));
                module13.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894695), ParamsType.TextGridView, StringTable.at(1942912726), 200, true));
                // An inline list used only for property key 1942912431 below. Its texts are raw
                // StringTable values.
                List<string[]> relations19 = new List<string[]>();
                relations19.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations19.Add(new string[] { StringTable.at(1942886150), StringTable.at(1942912577) });
                relations19.Add(new string[] { StringTable.at(1942886158), StringTable.at(1942912596) });
                module13.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942912431), ParamsType.ComboBoxSelfHold, StringTable.at(1942912447), 2, true, String.Empty, relations19));
                // Built before the relations2 property is added but consumed one property later,
                // under key 1942882192. All its rows go through GetNodeName.
                List<string[]> relations20 = new List<string[]>();
                relations20.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations20.Add(new string[] { StringTable.at(1942886150), GetNodeName(StringTable.at(1942912490)) });
                relations20.Add(new string[] { StringTable.at(1942885063), GetNodeName(StringTable.at(1942912506)) });
                relations20.Add(new string[] { StringTable.at(1942886158), GetNodeName(StringTable.at(1942912463)) });
                module13.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942890394), ParamsType.ComboBoxSelfHold, StringTable.at(1942912474), 50, true, StringTable.at(1942886158), relations2));
                module13.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882192), ParamsType.ComboBoxSelfHold, StringTable.at(1942912293), 10, true, String.Empty, relations20));
                module13.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882273), ParamsType.SingleLineTextInputB, StringTable.at(1942912308), 10, true));
                module13.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882291), ParamsType.SingleLineTextInputB, StringTable.at(1942912281), 10, true));
                module13.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942890381), ParamsType.EditWindow, StringTable.at(1942912382), 100, true));
                module13.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894660), ParamsType.EditWindow, StringTable.at(1942912325), 100, true, StringTable.at(1942890468)));
                // Unlike the lists before it, relations21 has no String.Empty row, so no empty-key
                // option is passed with it. It is used under property key 1942894710 in module13
                // and again in module14.
                List<string[]> relations21 = new List<string[]>();
                relations21.Add(new string[] { StringTable.at(1942886150), GetNodeName(StringTable.at(1942912174)) });
                relations21.Add(new string[] { StringTable.at(1942886158), GetNodeName(StringTable.at(1942912188)) });
                relations21.Add(new string[] { StringTable.at(1942885063), GetNodeName(StringTable.at(1942912136)) });
                relations21.Add(new string[] { StringTable.at(1942884873), GetNodeName(StringTable.at(1942912148)) });
                relations21.Add(new string[] { StringTable.at(1942898230), GetNodeName(StringTable.at(1942912225)) });
                module13.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894710), ParamsType.ComboBoxSelfHold, StringTable.at(1942912206), 100, true, String.Empty, relations21));
                module13.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894676), ParamsType.EditWindow, StringTable.at(1942912221), 100, true, StringTable.at(1942890446)));
                module13.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942890400), ParamsType.EditWindow, StringTable.at(1942912020), 100, true, StringTable.at(1942890284)));
                // The first module built with fourth argument 1942912083, which starts the second
                // group of the returned list.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942899244), GetNodeName(StringTable.at(1942894649)), StringTable.at(1942912083), StringTable.at(1942911910), 200, 150, module13));

                List<ModuleProNode> module14 = new List<ModuleProNode>();
                // Each display text here comes from String.Format with a StringTable template and
                // one to four GetNodeName results. If a template refers to a placeholder index
                // with no matching argument, String.Format throws FormatException, which the catch
                // below rewraps like any other failure.
                List<string[]> relations22 = new List<string[]>();
                // The first three rows use template 1942911884 with the same three names in
                // different orders: 1942911976, 1942911996, 1942911984 here, then 1942911996 first
                // with the other two swapped, then 1942911996, 1942911984, 1942911976. Every
                // placeholder in the template receives a name for each of the three keys.
                relations22.Add(new string[] { StringTable.at(1942889662), String.Format(StringTable.at(1942911884), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911984))) });
                relations22.Add(new string[] { StringTable.at(1942890949), String.Format(StringTable.at(1942911884), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911984))) });
                relations22.Add(new string[] { StringTable.at(1942911942), String.Format(StringTable.at(1942911884), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911984)), GetNodeName(StringTable.at(1942911976))) });
                // Template 1942911960 gets a single name. The next row reuses it with 1942911984
                // in place of 1942911996.
                relations22.Add(new string[] { StringTable.at(1942890322), String.Format(StringTable.at(1942911960), GetNodeName(StringTable.at(1942911996))) });
                relations22.Add(new string[] { StringTable.at(1942886174), String.Format(StringTable.at(1942911960), GetNodeName(StringTable.at(1942911984))) });
                relations22.Add(new string[] { StringTable.at(1942911780), String.Format(StringTable.at(1942911805), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911984))) });
                relations22.Add(new string[] { StringTable.at(1942901969), String.Format(StringTable.at(1942911805), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911976))) });
                relations22.Add(new string[] { StringTable.at(1942911745), String.Format(StringTable.at(1942911805), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911996))) });
                relations22.Add(new string[] { StringTable.at(1942911770), String.Format(StringTable.at(1942911805), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911984))) });
                relations22.Add(new string[] { StringTable.at(1942911763), String.Format(StringTable.at(1942911805), GetNodeName(StringTable.at(1942911984)), GetNodeName(StringTable.at(1942911976))) });
                // Name 1942911859 appears only in these rows and the two that pass four arguments
                // after them. Template 1942911869 takes it together with 1942911976, in both
                // orders.
                relations22.Add(new string[] { StringTable.at(1942911844), String.Format(StringTable.at(1942911869), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911859))) });
                relations22.Add(new string[] { StringTable.at(1942911814), String.Format(StringTable.at(1942911869), GetNodeName(StringTable.at(1942911859)), GetNodeName(StringTable.at(1942911976))) });
                relations22.Add(new string[] { StringTable.at(1942911839), String.Format(StringTable.at(1942911826), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911984)), GetNodeName(StringTable.at(1942911859))) });
                relations22.Add(new string[] { StringTable.at(1942911672), String.Format(StringTable.at(1942911826), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911984)), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911859))) });
                // The seventh argument, 1942889662, is the key of the first row in relations22.
                // The first property of module14 therefore names a key that its own list contains.
                module14.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889835), ParamsType.ComboBoxSelfHold, StringTable.at(1942911667), 50, true, StringTable.at(1942889662), relations22));
                // From here the property list repeats the CodeSetting, TextGridView and
                // SingleLineTextInputB entries of module13 in a different order, adding two
                // SingleLineTextInputB entries and a BoolSelect.
                module14.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894632), ParamsType.CodeSetting, StringTable.at(1942912650), 500, false));
                module14.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894695), ParamsType.TextGridView, StringTable.at(1942912726), 200, true));
                module14.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894596), ParamsType.SingleLineTextInputB, String.Empty, 50, true));
                module14.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889741), ParamsType.SingleLineTextInputB, StringTable.at(1942911738), 50, true));
                module14.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889759), ParamsType.SingleLineTextInputB, StringTable.at(1942911549), 50, true));
                module14.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942887729), ParamsType.BoolSelect, StringTable.at(1942910091), 50, true));
                module14.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942890394), ParamsType.ComboBoxSelfHold, StringTable.at(1942912474), 50, true, StringTable.at(1942886158), relations2));
                // Passes relations1, so this module gets the four extra options that module4 and
                // module16 lack for property key 1942887681.
                module14.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887681), ParamsType.ComboBoxSelfHold, StringTable.at(1942909992), 50, true, StringTable.at(1942885063), relations1));
                module14.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880461), ParamsType.EditWindow, StringTable.at(1942911584), 100, true, StringTable.at(1942889648)));
                module14.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886764), ParamsType.EditWindow, String.Empty, 100, true));
                module14.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880293), ParamsType.EditWindow, String.Empty, 100, true));
                module14.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889844), ParamsType.EditWindow, String.Empty, 100, true));
                module14.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894660), ParamsType.EditWindow, StringTable.at(1942912325), 100, true, StringTable.at(1942890468)));
                module14.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894710), ParamsType.ComboBoxSelfHold, StringTable.at(1942912206), 100, true, String.Empty, relations21));
                module14.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894676), ParamsType.EditWindow, StringTable.at(1942912221), 100, true, StringTable.at(1942890446)));
                module14.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942890400), ParamsType.EditWindow, StringTable.at(1942912020), 100, true, StringTable.at(1942890284)));
                // Module14 passes 200 and 200, the same pair as module15 through module18.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942899238), GetNodeName(StringTable.at(1942889765)), StringTable.at(1942912083), StringTable.at(1942911405), 200, 200, module14));

                List<ModuleProNode> module15 = new List<ModuleProNode>();
                // It shares keys with relations22, but the rows for 1942890949 and 1942889662
                // format 1942911408 as the third name where relations22 uses 1942911984. The last
                // two rows add name 1942889216.
                List<string[]> relations23 = new List<string[]>();
                relations23.Add(new string[] { StringTable.at(1942890322), String.Format(StringTable.at(1942911960), GetNodeName(StringTable.at(1942911996))) });
                relations23.Add(new string[] { StringTable.at(1942889420), String.Format(StringTable.at(1942911960), GetNodeName(StringTable.at(1942911976))) });
                relations23.Add(new string[] { StringTable.at(1942901969), String.Format(StringTable.at(1942911805), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911976))) });
                relations23.Add(new string[] { StringTable.at(1942911745), String.Format(StringTable.at(1942911805), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911996))) });
                relations23.Add(new string[] { StringTable.at(1942890949), String.Format(StringTable.at(1942911884), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911408))) });
                relations23.Add(new string[] { StringTable.at(1942889662), String.Format(StringTable.at(1942911884), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911408))) });
                // Name 1942889216 is also the property key of a SingleLineTextInput in module15
                // and module21. The same StringTable entry is used there as a key and here as a
                // GetNodeName argument.
                relations23.Add(new string[] { StringTable.at(1942902396), String.Format(StringTable.at(1942911884), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942889216))) });
                relations23.Add(new string[] { StringTable.at(1942911363), String.Format(StringTable.at(1942911884), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942889216))) });
                module15.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889835), ParamsType.ComboBoxSelfHold, StringTable.at(1942911667), 50, true, StringTable.at(1942889662), relations23));
                // Module15 uses CodeSettingEx where module14 uses CodeSetting for the same
                // property key, text, integer and bool.
                module15.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894632), ParamsType.CodeSettingEx, StringTable.at(1942912650), 500, false));
                module15.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894695), ParamsType.TextGridView, StringTable.at(1942912726), 200, true));
                module15.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894596), ParamsType.SingleLineTextInputB, String.Empty, 50, true));
                module15.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889741), ParamsType.SingleLineTextInputB, StringTable.at(1942911738), 50, true));
                module15.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942887729), ParamsType.BoolSelect, StringTable.at(1942910091), 50, true));
                module15.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889216), ParamsType.SingleLineTextInput, StringTable.at(1942911381), 300, true));
                module15.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942890394), ParamsType.ComboBoxSelfHold, StringTable.at(1942912474), 50, true, StringTable.at(1942886158), relations2));
                module15.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887681), ParamsType.ComboBoxSelfHold, StringTable.at(1942909992), 50, true, StringTable.at(1942885063), relations1));
                module15.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880461), ParamsType.EditWindow, StringTable.at(1942911584), 100, true, StringTable.at(1942889648)));
                module15.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886764), ParamsType.EditWindow, String.Empty, 100, true));
                module15.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880293), ParamsType.EditWindow, String.Empty, 100, true));
                // The same property key and extra string as an entry in module21, so those two
                // modules carry a matching EditWindow definition.
                module15.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894660), ParamsType.EditWindow, StringTable.at(1942911270), 100, true, StringTable.at(1942901864)));
                module15.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889234), ParamsType.EditWindow, StringTable.at(1942911245), 100, true, StringTable.at(1942889297)));
                module15.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889340), ParamsType.EditWindow, StringTable.at(1942911260), 100, true));
                module15.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889289), ParamsType.EditWindow, StringTable.at(1942911341), 100, true));
                // Module15 ends with three Extension EditWindow entries (keys 1942889234,
                // 1942889340, 1942889289) that module21 repeats with the same texts.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942899204), GetNodeName(StringTable.at(1942911358)), StringTable.at(1942912083), StringTable.at(1942911405), 200, 200, module15));

                List<ModuleProNode> module16 = new List<ModuleProNode>();
                // Module16's CodeSetting and TextGridView pass String.Empty for the text, while
                // module13 and module14 give these keys a StringTable text.
                module16.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894632), ParamsType.CodeSetting, String.Empty, 500, false));
                module16.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894695), ParamsType.TextGridView, String.Empty, 200, true));
                module16.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894596), ParamsType.SingleLineTextInputB, String.Empty, 50, true));
                module16.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942887729), ParamsType.BoolSelect, StringTable.at(1942910091), 50, true));
                module16.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882291), ParamsType.SingleLineTextInputB, StringTable.at(1942912281), 10, true));
                module16.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887681), ParamsType.ComboBoxSelfHold, StringTable.at(1942909992), 50, true, StringTable.at(1942885063), relations));
                module16.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886764), ParamsType.EditWindow, String.Empty, 100, true));
                // Uses SettingSort.Normal for property key 1942882178, whereas module6 and module9
                // add the same key and relations4 list as Extension.
                module16.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942882178), ParamsType.ComboBoxSelfHold, StringTable.at(1942909910), 50, true, String.Empty, relations4));
                module16.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882269), ParamsType.EditWindow, StringTable.at(1942909759), 100, true, StringTable.at(1942882111)));
                module16.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882093), ParamsType.EditWindow, StringTable.at(1942909704), 100, true, StringTable.at(1942882048)));
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942899256), GetNodeName(StringTable.at(1942888535)), StringTable.at(1942912083), StringTable.at(1942911297), 200, 200, module16));

                // Module17 has no CodeSettingEx and no inline option list. Its two module-specific
                // combo boxes take the pre-built relations8 and relations9.
                List<ModuleProNode> module17 = new List<ModuleProNode>();
                module17.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894632), ParamsType.CodeSetting, String.Empty, 500, false));
                module17.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894596), ParamsType.SingleLineTextInputB, String.Empty, 50, true));
                module17.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889741), ParamsType.SingleLineTextInputB, StringTable.at(1942911149), 50, true));
                module17.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894695), ParamsType.TextGridView, String.Empty, 200, true));
                module17.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942887729), ParamsType.BoolSelect, StringTable.at(1942910091), 50, true));
                module17.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942892389), ParamsType.ComboBoxSelfHold, StringTable.at(1942911134), 10, true, String.Empty, relations8));
                module17.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942892403), ParamsType.ComboBoxSelfHold, StringTable.at(1942911213), 10, true, String.Empty, relations9));
                module17.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882273), ParamsType.SingleLineTextInputB, StringTable.at(1942912308), 10, true));
                module17.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942882291), ParamsType.SingleLineTextInputB, StringTable.at(1942912281), 10, true));
                module17.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887681), ParamsType.ComboBoxSelfHold, StringTable.at(1942909992), 50, true, StringTable.at(1942885063), relations1));
                module17.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894660), ParamsType.EditWindow, StringTable.at(1942912325), 100, true, StringTable.at(1942892380)));
                module17.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886764), ParamsType.EditWindow, String.Empty, 100, true));
                module17.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880293), ParamsType.EditWindow, String.Empty, 100, true));
                // Module17's fifth ModuleNode string is 1942911228; modules 14 to 18 each pass a
                // different one.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942897101), GetNodeName(StringTable.at(1942892312)), StringTable.at(1942912083), StringTable.at(1942911228), 200, 200, module17));

                List<ModuleProNode> module18 = new List<ModuleProNode>();
                // The same relations5 property as module12 but with text 1942911172 in place of
                // 1942912811.
                module18.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942895894), ParamsType.ComboBoxSelfHold, StringTable.at(1942911172), 1, true, StringTable.at(1942886150), relations5));
                module18.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894695), ParamsType.TextGridView, StringTable.at(1942910985), 200, true));
                // Both SingleLineTextInput entries here take an extra string through the
                // seven-argument overload, while the two Extension ones that follow use the
                // six-argument form.
                module18.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942891734), ParamsType.SingleLineTextInput, StringTable.at(1942906804), 50, true, StringTable.at(1942891430)));
                module18.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942891559), ParamsType.SingleLineTextInput, StringTable.at(1942906859), 50, true, StringTable.at(1942891405)));
                module18.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942891548), ParamsType.SingleLineTextInput, StringTable.at(1942906836), 10, true));
                module18.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942891625), ParamsType.SingleLineTextInput, StringTable.at(1942906629), 10, true));
                module18.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942891568), ParamsType.EditWindow, StringTable.at(1942906746), 100, true));
                module18.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942895754), ParamsType.EditWindow, StringTable.at(1942906695), 100, true, StringTable.at(1942891392)));
                module18.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942906706), ParamsType.EditWindow, StringTable.at(1942906559), 100, true));
                module18.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942891587), ParamsType.EditWindow, StringTable.at(1942906502), 100, true));
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942899250), GetNodeName(StringTable.at(1942891721)), StringTable.at(1942912083), StringTable.at(1942906515), 200, 200, module18));

                List<ModuleProNode> module19 = new List<ModuleProNode>();
                // Each of its four rows also appears in relations22 with the same key, template
                // and name order; only the row order differs, with 1942890949 listed first.
                List<string[]> relations24 = new List<string[]>();
                relations24.Add(new string[] { StringTable.at(1942890949), String.Format(StringTable.at(1942911884), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911984))) });
                relations24.Add(new string[] { StringTable.at(1942911780), String.Format(StringTable.at(1942911805), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911984))) });
                relations24.Add(new string[] { StringTable.at(1942890322), String.Format(StringTable.at(1942911960), GetNodeName(StringTable.at(1942911996))) });
                relations24.Add(new string[] { StringTable.at(1942911745), String.Format(StringTable.at(1942911805), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911996))) });
                // The default key, 1942890949, is relations24's first row, and the text 1942906619
                // is shared with module21's first property.
                module19.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889835), ParamsType.ComboBoxSelfHold, StringTable.at(1942906619), 50, true, StringTable.at(1942890949), relations24));
                module19.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894632), ParamsType.CodeSettingEx, StringTable.at(1942912650), 500, false));
                module19.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894596), ParamsType.SingleLineTextInputB, String.Empty, 50, true));
                module19.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889741), ParamsType.SingleLineTextInputB, StringTable.at(1942911738), 50, true));
                module19.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889759), ParamsType.SingleLineTextInputB, StringTable.at(1942911549), 50, true));
                module19.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894695), ParamsType.TextGridView, StringTable.at(1942912726), 200, true));
                module19.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942887729), ParamsType.BoolSelect, StringTable.at(1942910091), 50, true));
                module19.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887681), ParamsType.ComboBoxSelfHold, StringTable.at(1942909992), 50, true, StringTable.at(1942885063), relations1));
                module19.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880461), ParamsType.EditWindow, StringTable.at(1942911584), 100, true, StringTable.at(1942890975)));
                module19.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880293), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942890815)));
                module19.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886764), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942890781)));
                module19.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889844), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942890851)));
                module19.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889799), ParamsType.EditWindow, StringTable.at(1942906400), 100, true, StringTable.at(1942890819)));
                // This and the next property pass the same extra string, 1942890664. Module21
                // repeats both entries with identical arguments.
                module19.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889810), ParamsType.EditWindow, StringTable.at(1942906419), 100, true, StringTable.at(1942890664)));
                module19.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942891007), ParamsType.EditWindow, StringTable.at(1942906392), 100, true, StringTable.at(1942890664)));
                // Module19 and the four modules after it pass 200 and 0 as their integers.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942897069), GetNodeName(StringTable.at(1942890897)), StringTable.at(1942912083), StringTable.at(1942906465), 200, 0, module19));

                List<ModuleProNode> module20 = new List<ModuleProNode>();
                // Templates 1942906442 and 1942890210 are used only in this list, and name
                // 1942903804 appears here as a formatting argument and again in module23 as a
                // GetNodeName extra string.
                List<string[]> relations25 = new List<string[]>();
                relations25.Add(new string[] { StringTable.at(1942902396), String.Format(StringTable.at(1942906442), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942906452)), GetNodeName(StringTable.at(1942903804))) });
                relations25.Add(new string[] { StringTable.at(1942906281), String.Format(StringTable.at(1942911869), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942903804))) });
                relations25.Add(new string[] { StringTable.at(1942911780), String.Format(StringTable.at(1942911869), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911984))) });
                relations25.Add(new string[] { StringTable.at(1942886174), String.Format(StringTable.at(1942890210), GetNodeName(StringTable.at(1942911984))) });
                relations25.Add(new string[] { StringTable.at(1942889452), String.Format(StringTable.at(1942890210), GetNodeName(StringTable.at(1942903804))) });
                // Passes String.Empty as the text and 1942902396, the first row's key, as the
                // default.
                module20.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889835), ParamsType.ComboBoxSelfHold, String.Empty, 50, true, StringTable.at(1942902396), relations25));
                // The only FormulaSetting property in the catalog, with false for the bool like
                // the other 500-valued code or script entries.
                module20.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942902516), ParamsType.FormulaSetting, StringTable.at(1942906274), 500, false));
                module20.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942902305), ParamsType.ComboBoxSelfHold, String.Empty, 2, true, String.Empty, relations4));
                module20.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886206), ParamsType.ComboBoxSelfHold, StringTable.at(1942906361), 100, true, StringTable.at(1942886158), relations3));
                // SingleLineTextInputNeedCode with false for the bool. The same key, text, integer
                // and bool recur in module22, and the first module's sole property uses this type
                // too.
                module20.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942896872), ParamsType.SingleLineTextInputNeedCode, StringTable.at(1942906308), 50, false));
                module20.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880293), ParamsType.EditWindow, String.Empty, 200, true, StringTable.at(1942902390)));
                module20.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942902468), ParamsType.EditWindow, String.Empty, 50, true, StringTable.at(1942902356)));
                module20.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942902486), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942902203)));
                module20.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942902285), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942902171)));
                module20.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942902293), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942902256)));
                // Module20 shares its Extension EditWindow keys 1942880293, 1942902468,
                // 1942902486, 1942902285 and 1942902293 with module22, but each pairs them with
                // different extra strings.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942897063), GetNodeName(StringTable.at(1942902510)), StringTable.at(1942912083), StringTable.at(1942906171), 200, 0, module20));

                List<ModuleProNode> module21 = new List<ModuleProNode>();
                List<string[]> relations26 = new List<string[]>();
                // relations26 has the same keys and option texts as relations23 (lines 324 to 331),
                // so each key shows the same text on this panel as on module15.
                relations26.Add(new string[] { StringTable.at(1942890322), String.Format(StringTable.at(1942911960), GetNodeName(StringTable.at(1942911996))) });
                relations26.Add(new string[] { StringTable.at(1942889420), String.Format(StringTable.at(1942911960), GetNodeName(StringTable.at(1942911976))) });
                relations26.Add(new string[] { StringTable.at(1942901969), String.Format(StringTable.at(1942911805), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911976))) });
                relations26.Add(new string[] { StringTable.at(1942911745), String.Format(StringTable.at(1942911805), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911996))) });
                relations26.Add(new string[] { StringTable.at(1942890949), String.Format(StringTable.at(1942911884), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911408))) });
                relations26.Add(new string[] { StringTable.at(1942889662), String.Format(StringTable.at(1942911884), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911408))) });
                relations26.Add(new string[] { StringTable.at(1942902396), String.Format(StringTable.at(1942911884), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942889216))) });
                relations26.Add(new string[] { StringTable.at(1942911363), String.Format(StringTable.at(1942911884), GetNodeName(StringTable.at(1942911976)), GetNodeName(StringTable.at(1942911996)), GetNodeName(StringTable.at(1942889216))) });
                // Same key, type, text and integer as module19's first property, but the list is
                // relations26. The default 1942901969 is that list's third row, whereas module15
                // passes 1942889662 with its matching list.
                module21.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889835), ParamsType.ComboBoxSelfHold, StringTable.at(1942906619), 50, true, StringTable.at(1942901969), relations26));
                module21.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894632), ParamsType.CodeSettingEx, StringTable.at(1942912650), 500, false));
                module21.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894596), ParamsType.SingleLineTextInputB, String.Empty, 50, true));
                module21.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889741), ParamsType.SingleLineTextInputB, StringTable.at(1942911738), 50, true));
                module21.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942894695), ParamsType.TextGridView, StringTable.at(1942912726), 200, true));
                module21.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942887729), ParamsType.BoolSelect, StringTable.at(1942910091), 50, true));
                module21.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889216), ParamsType.SingleLineTextInput, StringTable.at(1942911381), 300, true));
                module21.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887681), ParamsType.ComboBoxSelfHold, StringTable.at(1942909992), 50, true, StringTable.at(1942885063), relations1));
                // This and the next two EditWindow entries repeat keys from module15 but add extra
                // strings that module15 does not pass for 1942886764 or 1942880293.
                module21.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880461), ParamsType.EditWindow, StringTable.at(1942911584), 100, true, StringTable.at(1942901802)));
                module21.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886764), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942901873)));
                module21.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880293), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942901770)));
                module21.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894660), ParamsType.EditWindow, StringTable.at(1942911270), 100, true, StringTable.at(1942901864)));
                module21.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889234), ParamsType.EditWindow, StringTable.at(1942911245), 100, true, StringTable.at(1942889297)));
                module21.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889340), ParamsType.EditWindow, StringTable.at(1942911260), 100, true));
                module21.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889289), ParamsType.EditWindow, StringTable.at(1942911341), 100, true));
                module21.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889799), ParamsType.EditWindow, StringTable.at(1942906400), 100, true, StringTable.at(1942890819)));
                module21.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889810), ParamsType.EditWindow, StringTable.at(1942906419), 100, true, StringTable.at(1942890664)));
                module21.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942891007), ParamsType.EditWindow, StringTable.at(1942906392), 100, true, StringTable.at(1942890664)));
                // Module21 holds eighteen properties. Its last three match module19's final
                // entries argument for argument.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942897081), GetNodeName(StringTable.at(1942901963)), StringTable.at(1942912083), StringTable.at(1942906140), 200, 0, module21));

                List<ModuleProNode> module22 = new List<ModuleProNode>();
                // An inline list with raw texts, passed only as the first property of module22
                // with String.Empty as both text and default.
                List<string[]> relations27 = new List<string[]>();
                relations27.Add(new string[] { String.Empty, GetNodeName(StringTable.at(1942899216)) });
                relations27.Add(new string[] { StringTable.at(1942886150), StringTable.at(1942906213) });
                relations27.Add(new string[] { StringTable.at(1942886158), StringTable.at(1942906224) });
                module22.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942889835), ParamsType.ComboBoxSelfHold, StringTable.at(1942906179), 50, true, String.Empty, relations27));
                // The only ScriptSetting property, also passed false for the bool.
                module22.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942901610), ParamsType.ScriptSetting, StringTable.at(1942906020), 500, false));
                // Module22 passes relations4 under two property keys, 1942901626 and 1942902305.
                // Both get String.Empty for the text and 2 for the integer, and the second matches
                // module20's use.
                module22.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942901626), ParamsType.ComboBoxSelfHold, String.Empty, 2, true, String.Empty, relations4));
                module22.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942902305), ParamsType.ComboBoxSelfHold, String.Empty, 2, true, String.Empty, relations4));
                module22.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887729), ParamsType.BoolSelect, StringTable.at(1942906083), 50, true));
                module22.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942887681), ParamsType.ComboBoxSelfHold, StringTable.at(1942909992), 50, true, StringTable.at(1942885063), relations1));
                module22.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942896872), ParamsType.SingleLineTextInputNeedCode, StringTable.at(1942906308), 50, false));
                module22.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942880293), ParamsType.EditWindow, String.Empty, 200, true, StringTable.at(1942901574)));
                module22.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942886764), ParamsType.EditWindow, String.Empty, 200, true, StringTable.at(1942901412)));
                module22.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942902468), ParamsType.EditWindow, String.Empty, 50, true, StringTable.at(1942901386)));
                module22.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942889234), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942901481)));
                module22.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942902486), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942901448)));
                module22.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942902285), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942901288)));
                module22.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942902293), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942901253)));
                // Module22's Extension section mirrors module20's EditWindow keys and adds
                // 1942886764 and 1942889234.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942897075), GetNodeName(StringTable.at(1942901532)), StringTable.at(1942912083), StringTable.at(1942905884), 200, 0, module22));

                List<ModuleProNode> module23 = new List<ModuleProNode>();
                // The only use of relations11, with default key 1942886150, one of its rows.
                module23.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942904036), ParamsType.ComboBoxSelfHold, StringTable.at(1942905957), 50, true, StringTable.at(1942886150), relations11));
                // Unlike the other seven-argument calls, which pass a raw StringTable value, the
                // seven SingleLineTextInput entries here pass their extra string through
                // GetNodeName.
                module23.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942904001), ParamsType.SingleLineTextInput, String.Empty, 50, true, GetNodeName(StringTable.at(1942903742))));
                module23.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942904016), ParamsType.SingleLineTextInput, String.Empty, 50, true, GetNodeName(StringTable.at(1942903729))));
                module23.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942903840), ParamsType.SingleLineTextInput, String.Empty, 50, true, GetNodeName(StringTable.at(1942903685))));
                module23.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942903820), ParamsType.SingleLineTextInput, String.Empty, 50, true, GetNodeName(StringTable.at(1942903701))));
                module23.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942903810), ParamsType.SingleLineTextInput, String.Empty, 50, true, GetNodeName(StringTable.at(1942903804))));
                module23.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942903916), ParamsType.SingleLineTextInput, String.Empty, 50, true, GetNodeName(StringTable.at(1942903791))));
                module23.Add(new ModuleProNode(SettingSort.Normal, StringTable.at(1942903933), ParamsType.SingleLineTextInput, String.Empty, 50, true, GetNodeName(StringTable.at(1942903794))));
                // Reuses the property keys 1942894660, 1942894676 and 1942890400 that module13 and
                // module14 define, but with extra strings specific to this module.
                module23.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894660), ParamsType.EditWindow, String.Empty, 100, true, StringTable.at(1942903564)));
                module23.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942894676), ParamsType.EditWindow, StringTable.at(1942905970), 100, true, StringTable.at(1942903574)));
                module23.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942890400), ParamsType.EditWindow, StringTable.at(1942905945), 100, true, StringTable.at(1942903668)));
                module23.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942903886), ParamsType.EditWindow, StringTable.at(1942905760), 100, true, StringTable.at(1942903751)));
                module23.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942895754), ParamsType.EditWindow, String.Empty, 100, true));
                module23.Add(new ModuleProNode(SettingSort.Extension, StringTable.at(1942903902), ParamsType.EditWindow, StringTable.at(1942905783), 100, true));
                // The twenty-fifth and last module, ending the second group.
                modules.Add(new ModuleNode(StringTable.at(1942910903), StringTable.at(1942899230), GetNodeName(StringTable.at(1942905734)), StringTable.at(1942912083), StringTable.at(1942905745), 200, 0, module23));
            }
            catch (Exception ex)
            {
                // Any exception from the block is replaced by a new Exception whose message is
                // template 1942905855 formatted with ex.Message. The new exception is built from
                // that message alone, so callers see this wrapper type. If StringTable.at or
                // String.Format fails at this point, that error propagates instead.
                throw new Exception(String.Format(StringTable.at(1942905855), ex.Message));
            }
            // Reached only when the try block finished without throwing, so the returned list
            // always holds the full set of modules built above.
            return modules;
        }
    }
}
