/*
 * Builds the page editor's content for one package as two strings: a bracketed list of field rows
 * and a user-rights fragment. It reads the package's text through FileTextCache and a script
 * file's text, pulls values from the package text with TextManager.Test lookups and from the
 * script text with ExtractFormValue and ExtractValueByKey, and turns code/label pairs into select
 * options with BuildSelectOptions. Rows are formatted with a few shared templates and appended in
 * a fixed order. The package kind decides a flag that drives the rights fragment, the catalog
 * label and which catalog block comes first. Whether the user default and operation catalog are
 * empty decides their own label and block order.
 */
namespace Com_PageEditor
{
    public partial class
        PageEditorManager : Any.Com.IWebStageToolbar, Any.Com.IWebStageTopbar, Any.Engine.ILang, Any.Engine.IPlugin, Any.Engine.IRights
    {
        /// <summary>
        /// DefaultPackage is used three ways: as the key for reading the package text, as the
        /// prefix matched inside master URLs, and as a displayed row value. The result is index 0
        /// the field list, index 1 the rights fragment.
        /// </summary>
        private string[] BuildEditorContent(string DefaultPackage)
        {
            // Rows go into the point-map builder. The rights builder receives exactly one
            // formatted entry.
            System.Text.StringBuilder JsonBuilderForPointMap = new System.Text.StringBuilder();
            System.Text.StringBuilder JsonBuilderForUserRights = new System.Text.StringBuilder();

            // One TextManager serves every lookup. Each lookup calls Test afresh with the whole
            // package text and a key, then narrows the result with Frist, Second, SecondClear or
            // ThirdClear.
            Any.IO.TextManager iTextManager = new Any.IO.TextManager();
            FileTextCache iFileTextCache = new FileTextCache();
            // Every TextManager lookup below reads from this package text.
            string TextString = iFileTextCache.ReadFileText(DefaultPackage);
            // The script text is read once from a fixed path. All ExtractFormValue and
            // ExtractValueByKey calls in this method read from it.
            string JavaScriptString = Any.Helper.IOHelper.GetFileText(StringDecoder.GetString(-1346397106));

            // The name is taken with Frist. The show and raw names use Second with the same second
            // key, but each has its own first key.
            string CurrentPackageName = iTextManager.Test(TextString, StringDecoder.GetString(-1346389648)).Frist().ToString();
            string CurrentPackageNameShow = iTextManager.Test(TextString, StringDecoder.GetString(-1346392014)).Second(StringDecoder.GetString(-1346392047)).ToString();
            string CurrentPackageNameRaw = iTextManager.Test(TextString, StringDecoder.GetString(-1346391953)).Second(StringDecoder.GetString(-1346392047)).ToString();
            // The kind is read with the same key that later selects the script section for SPA,
            // SPO and SP. It is lowercased once so the IndexOf tests on the next line work on
            // lowercased text.
            string CurrentPackageKind = iTextManager.Test(TextString, StringDecoder.GetString(-1346397014)).Second(StringDecoder.GetString(-1346400600)).ToString().ToLower();
            // The three markers tested here are the same strings used below as the SPA, SPO and SP
            // keys. The flag is true only when none of them occurs in the kind. For example, a
            // kind containing just the SPO marker gives false.
            bool CurrentPackageIsNoMaster = -1 == CurrentPackageKind.IndexOf(StringDecoder.GetString(-1346397019)) && -1 == CurrentPackageKind.IndexOf(StringDecoder.GetString(-1346397002)) && -1 == CurrentPackageKind.IndexOf(StringDecoder.GetString(-1346397040));

            // The script option comes from the script text, and the same two fixed substrings are
            // then stripped from it, as they are from the info option below.
            string CurrentPackageScriptOpt = ExtractFormValue(JavaScriptString, StringDecoder.GetString(-1346396936), StringDecoder.GetString(-1346401961));
            CurrentPackageScriptOpt = CurrentPackageScriptOpt.Replace(StringDecoder.GetString(-1346403110), string.Empty).Replace(StringDecoder.GetString(-1346396938), string.Empty);

            string CurrentPackageUpdateAtShow = iTextManager.Test(TextString, StringDecoder.GetString(-1346391613)).Second(StringDecoder.GetString(-1346390445)).ToString();
            // The lowercased show value is compared with the same constant that serves as the
            // lookup key for the info option below. The two branches use different templates and
            // swap the two node names. A non-match puts the first node name first; a match puts it
            // second.
            string CurrentPackageUpdateAtPeika = (StringDecoder.GetString(-1346396978) != CurrentPackageUpdateAtShow.ToLower()) ? string.Format(StringDecoder.GetString(-1346397380), GetNodeName(StringDecoder.GetString(-1346393521)), GetNodeName(StringDecoder.GetString(-1346395266))) : string.Format(StringDecoder.GetString(-1346396964), GetNodeName(StringDecoder.GetString(-1346395266)), GetNodeName(StringDecoder.GetString(-1346393521)));

            string CurrentPackageInfoOpt = ExtractFormValue(JavaScriptString, StringDecoder.GetString(-1346396978), StringDecoder.GetString(-1346397412));
            CurrentPackageInfoOpt = CurrentPackageInfoOpt.Replace(StringDecoder.GetString(-1346403110), string.Empty).Replace(StringDecoder.GetString(-1346396938), string.Empty);
            // When nothing is found, the info option falls back to the flag constant that the
            // rights entry uses for the master case.
            CurrentPackageInfoOpt = string.IsNullOrEmpty(CurrentPackageInfoOpt) ? StringDecoder.GetString(-1346388681) : CurrentPackageInfoOpt;

            // When the no-master flag is true, the rights entry takes the constant that most rows
            // pass as their flag. Otherwise it takes the one used for fallbacks and system rows.
            JsonBuilderForUserRights.Append(string.Format(StringDecoder.GetString(-1346397331), (CurrentPackageIsNoMaster) ? StringDecoder.GetString(-1346388721) : StringDecoder.GetString(-1346388681)));

            // This uses the same pair of templates, with swapped node-name order, as the
            // user-default and operation-catalog labels below. A true no-master flag selects the
            // first template.
            string ScriptForCatalog = CurrentPackageIsNoMaster ? string.Format(StringDecoder.GetString(-1346397228), GetNodeName(StringDecoder.GetString(-1346394716)), GetNodeName(StringDecoder.GetString(-1346394749))) : string.Format(StringDecoder.GetString(-1346397196), GetNodeName(StringDecoder.GetString(-1346394749)), GetNodeName(StringDecoder.GetString(-1346394716)));

            string ScriptForSPA
                = string.Empty, ScriptForSPO = string.Empty, ScriptForSP = string.Empty
                , UnitForSPA = string.Empty, UnitForSPO = string.Empty, UnitForSP = string.Empty
                , ScriptForCatePop = string.Empty, UnitForCatePop = string.Empty, ScriptForAllPackage = string.Empty
                ;

            // Each of the three values is looked up under the kind key, with one marker as the
            // subkey.
            ScriptForSPA = ExtractValueByKey(JavaScriptString, StringDecoder.GetString(-1346397014), StringDecoder.GetString(-1346397019));
            ScriptForSPO = ExtractValueByKey(JavaScriptString, StringDecoder.GetString(-1346397014), StringDecoder.GetString(-1346397002));
            ScriptForSP = ExtractValueByKey(JavaScriptString, StringDecoder.GetString(-1346397014), StringDecoder.GetString(-1346397040));

            // Only the SPA value is HTML-decoded. SPO and SP stay as read because they go straight
            // into BuildSelectOptions as its second argument.
            ScriptForSPA = Any.Helper.StyleHelper.GetProHtmlDecode(StringDecoder.GetString(-1346397019), ScriptForSPA);
            // The unit values come from the package text rather than the script, through
            // SecondClear with the kind key, the same second key used for the kind, and one marker
            // each.
            UnitForSPA = iTextManager.Test(TextString, StringDecoder.GetString(-1346397014)).SecondClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346397019)).ToString();
            UnitForSPO = iTextManager.Test(TextString, StringDecoder.GetString(-1346397014)).SecondClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346397002)).ToString();
            UnitForSP = iTextManager.Test(TextString, StringDecoder.GetString(-1346397014)).SecondClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346397040)).ToString();
            // The unit SPA value is decoded with the extra false argument, unlike the script SPA
            // value above, so the two may decode differently.
            UnitForSPA = Any.Helper.StyleHelper.GetProHtmlDecode(StringDecoder.GetString(-1346397019), UnitForSPA, false);

            // Every option list in this method is built from pairs of a code string and a
            // GetNodeName label, and each starts with a pair whose code is empty. The position
            // lists hold two pairs.
            string ScriptForCatePosition = BuildSelectOptions(new System.Collections.Generic.List<string[]>(new string[][]{
                new string[] { string.Empty, GetNodeName(StringDecoder.GetString(-1346394654)) }
                , new string[] { StringDecoder.GetString(-1346397644), GetNodeName(StringDecoder.GetString(-1346394677)) }
                }), ScriptForSPO
                );
            // Point lists hold five pairs. The same five appear for script, unit, enable and user
            // values, so adding an option means changing all four copies.
            string ScriptForCatePoint = BuildSelectOptions(new System.Collections.Generic.List<string[]>(new string[][]{
                new string[] { string.Empty, GetNodeName(StringDecoder.GetString(-1346394654)) }
                , new string[] { StringDecoder.GetString(-1346397691), GetNodeName(StringDecoder.GetString(-1346395094)) }
                , new string[] { StringDecoder.GetString(-1346397675), GetNodeName(StringDecoder.GetString(-1346395082)) }
                , new string[] { StringDecoder.GetString(-1346397598), GetNodeName(StringDecoder.GetString(-1346395106)) }
                , new string[] { StringDecoder.GetString(-1346397583), GetNodeName(StringDecoder.GetString(-1346395013)) }
                }), ScriptForSP
                );
            string UnitForCatePosition = BuildSelectOptions(new System.Collections.Generic.List<string[]>(new string[][]{
                new string[] { string.Empty, GetNodeName(StringDecoder.GetString(-1346394654)) }
                , new string[] { StringDecoder.GetString(-1346397644), GetNodeName(StringDecoder.GetString(-1346394677)) }
                }), UnitForSPO
                );
            string UnitForCatePoint = BuildSelectOptions(new System.Collections.Generic.List<string[]>(new string[][]{
                new string[] { string.Empty, GetNodeName(StringDecoder.GetString(-1346394654)) }
                , new string[] { StringDecoder.GetString(-1346397691), GetNodeName(StringDecoder.GetString(-1346395094)) }
                , new string[] { StringDecoder.GetString(-1346397675), GetNodeName(StringDecoder.GetString(-1346395082)) }
                , new string[] { StringDecoder.GetString(-1346397598), GetNodeName(StringDecoder.GetString(-1346395106)) }
                , new string[] { StringDecoder.GetString(-1346397583), GetNodeName(StringDecoder.GetString(-1346395013)) }
                }), UnitForSP
                );

            // The script pop block gets three rows: a text row with the decoded SPA value and
            // numeric argument 50, a position select at 50, and a point select at 100. The first
            // row uses its own template and the last row uses a closing template.
            ScriptForCatePop += string.Format(StringDecoder.GetString(-1346397632), StringDecoder.GetString(-1346404010), GetNodeName(StringDecoder.GetString(-1346394792)), StringDecoder.GetString(-1346397559), 50, ScriptForSPA, StringDecoder.GetString(-1346397539), string.Empty, StringDecoder.GetString(-1346388721), StringDecoder.GetString(-1346397466));
            ScriptForCatePop += string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346403932), GetNodeName(StringDecoder.GetString(-1346395048)), StringDecoder.GetString(-1346391406), 50, ScriptForCatePosition, StringDecoder.GetString(-1346397924), string.Empty, StringDecoder.GetString(-1346388721), string.Empty);
            ScriptForCatePop += string.Format(StringDecoder.GetString(-1346397853), StringDecoder.GetString(-1346403915), GetNodeName(StringDecoder.GetString(-1346394969)), StringDecoder.GetString(-1346391406), 100, ScriptForCatePoint, StringDecoder.GetString(-1346397779), string.Empty, StringDecoder.GetString(-1346388721), string.Empty);

            // These rows mirror the three script rows, with their own ids and the unit values. The
            // first row's label uses one of the two node names from the catalog label.
            UnitForCatePop += string.Format(StringDecoder.GetString(-1346397632), StringDecoder.GetString(-1346403943), GetNodeName(StringDecoder.GetString(-1346394749)), StringDecoder.GetString(-1346397559), 50, UnitForSPA, StringDecoder.GetString(-1346397816), string.Empty, StringDecoder.GetString(-1346388721), StringDecoder.GetString(-1346397466));
            UnitForCatePop += string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346403862), GetNodeName(StringDecoder.GetString(-1346395048)), StringDecoder.GetString(-1346391406), 50, UnitForCatePosition, StringDecoder.GetString(-1346397924), string.Empty, StringDecoder.GetString(-1346388721), string.Empty);
            UnitForCatePop += string.Format(StringDecoder.GetString(-1346397853), StringDecoder.GetString(-1346403842), GetNodeName(StringDecoder.GetString(-1346394969)), StringDecoder.GetString(-1346391406), 100, UnitForCatePoint, StringDecoder.GetString(-1346397779), string.Empty, StringDecoder.GetString(-1346388721), string.Empty);

            // ScriptForAllPackage is a fixed closing piece. It always fills the third slot of the
            // wrapper format below, after the two pop blocks.
            ScriptForAllPackage = StringDecoder.GetString(-1346388618);
            // This collects the display names of masters whose URL contains the package.
            string ScriptForSubPackage = string.Empty;

            // The plugin is created from a fixed name, and one of its methods is run with null
            // arguments. The result is read as a list of CatalogSite.
            Any.Engine.PluginManager iPluginManager = new Any.Engine.PluginManager(StringDecoder.GetString(-1346397795));
            object iPluginReturen = iPluginManager.ExcuteMethod(StringDecoder.GetString(-1346397723), null);
            System.Collections.Generic.List<Any.Model.CatalogSite> AllMaster = iPluginReturen as System.Collections.Generic.List<Any.Model.CatalogSite>;
            foreach (Any.Model.CatalogSite OneMaster in AllMaster)
            {
                // Both sides are lowercased, so the match ignores case. The URL must contain
                // DefaultPackage followed directly by a fixed suffix.
                if (-1 != OneMaster.Url.ToLower().IndexOf(DefaultPackage.ToLower() + StringDecoder.GetString(-1346401007)))
                {
                    // The first match is added as its bare name, and each later one is wrapped in
                    // a template. Matches A then B give "A" followed by the template filled with
                    // "B".
                    ScriptForSubPackage += string.IsNullOrEmpty(ScriptForSubPackage) ? OneMaster.Name : string.Format(StringDecoder.GetString(-1346397750), OneMaster.Name);
                }
            }

            // An empty operation catalog chooses both the "off" wording on the next line and the
            // hidden-first order at the end, so that emptiness check drives both the label and
            // which block is shown first.
            string CurrentOperationCatalog = iTextManager.Test(TextString, StringDecoder.GetString(-1346390874)).ThirdClear(StringDecoder.GetString(-1346389699), StringDecoder.GetString(-1346390567)).ToString();
            // An empty catalog gives the template with the first node name leading. Otherwise the
            // other template is used with the two names swapped.
            string CurrentOperationCatalogClear = string.IsNullOrEmpty(CurrentOperationCatalog) ? string.Format(StringDecoder.GetString(-1346397196), GetNodeName(StringDecoder.GetString(-1346395542)), GetNodeName(StringDecoder.GetString(-1346395646))) : string.Format(StringDecoder.GetString(-1346397228), GetNodeName(StringDecoder.GetString(-1346395646)), GetNodeName(StringDecoder.GetString(-1346395542)));

            // When the catalog system is empty it falls back to a fixed constant. That value then
            // selects the script section read for the three enable values below.
            string CurrentCatalogSystem = iTextManager.Test(TextString, StringDecoder.GetString(-1346403055)).Second(StringDecoder.GetString(-1346390445)).ToString();
            CurrentCatalogSystem = string.IsNullOrEmpty(CurrentCatalogSystem) ? StringDecoder.GetString(-1346402670) : CurrentCatalogSystem;

            // This follows the same pattern as the script SPA/SPO/SP lookups, but it is keyed by
            // the catalog system instead of the kind key. Only SPA is decoded, using the default
            // form without the false argument.
            string UnitEnableForSPA = ExtractValueByKey(JavaScriptString, CurrentCatalogSystem, StringDecoder.GetString(-1346397019));
            UnitEnableForSPA = Any.Helper.StyleHelper.GetProHtmlDecode(StringDecoder.GetString(-1346397019), UnitEnableForSPA);
            string UnitEnableForSPO = ExtractValueByKey(JavaScriptString, CurrentCatalogSystem, StringDecoder.GetString(-1346397002));
            string UnitEnableForSP = ExtractValueByKey(JavaScriptString, CurrentCatalogSystem, StringDecoder.GetString(-1346397040));

            string UnitEnableCatePosition = BuildSelectOptions(new System.Collections.Generic.List<string[]>(new string[][]{
                new string[] { string.Empty, GetNodeName(StringDecoder.GetString(-1346394654)) }
                , new string[] { StringDecoder.GetString(-1346397644), GetNodeName(StringDecoder.GetString(-1346394677)) }
            }), UnitEnableForSPO);

            string UnitEnableCatePoint = BuildSelectOptions(new System.Collections.Generic.List<string[]>(new string[][]{
                new string[] { string.Empty, GetNodeName(StringDecoder.GetString(-1346394654)) }
                , new string[] { StringDecoder.GetString(-1346397691), GetNodeName(StringDecoder.GetString(-1346395094)) }
                , new string[] { StringDecoder.GetString(-1346397675), GetNodeName(StringDecoder.GetString(-1346395082)) }
                , new string[] { StringDecoder.GetString(-1346397598), GetNodeName(StringDecoder.GetString(-1346395106)) }
                , new string[] { StringDecoder.GetString(-1346397583), GetNodeName(StringDecoder.GetString(-1346395013)) }
            }), UnitEnableForSP);

            // The add-pop block holds five rows. The hidden and end pieces both receive the same
            // fixed closing string that ScriptForAllPackage holds.
            string UnitEnableForAddPop = string.Empty;
            string UnitEnableForHidden = string.Empty;
            string UnitEnableForEnd = string.Empty;

            // This first row shows the raw catalog value, not the label built from it.
            UnitEnableForAddPop += string.Format(StringDecoder.GetString(-1346397632), StringDecoder.GetString(-1346404187), GetNodeName(StringDecoder.GetString(-1346392446)), StringDecoder.GetString(-1346397755), 50, CurrentOperationCatalog, StringDecoder.GetString(-1346398168), string.Empty, StringDecoder.GetString(-1346388721), StringDecoder.GetString(-1346397466));
            // The system row uses the other flag constant, the one given to the master case
            // above. The default, SPA and select rows all use the same flag.
            UnitEnableForAddPop += string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404216), GetNodeName(StringDecoder.GetString(-1346392370)), StringDecoder.GetString(-1346398159), 50, CurrentCatalogSystem, StringDecoder.GetString(-1346398194), string.Empty, StringDecoder.GetString(-1346388681), StringDecoder.GetString(-1346397466));
            // The remaining rows repeat the decoded-SPA, position and point pattern, with numeric
            // arguments 50, 50 and 100.
            UnitEnableForAddPop += string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404193), GetNodeName(StringDecoder.GetString(-1346392339)), StringDecoder.GetString(-1346397559), 50, UnitEnableForSPA, StringDecoder.GetString(-1346398103), string.Empty, StringDecoder.GetString(-1346388721), StringDecoder.GetString(-1346397466));
            UnitEnableForAddPop += string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404124), GetNodeName(StringDecoder.GetString(-1346395048)), StringDecoder.GetString(-1346391406), 50, UnitEnableCatePosition, StringDecoder.GetString(-1346397924), string.Empty, StringDecoder.GetString(-1346388721), string.Empty);
            UnitEnableForAddPop += string.Format(StringDecoder.GetString(-1346397853), StringDecoder.GetString(-1346404148), GetNodeName(StringDecoder.GetString(-1346394969)), StringDecoder.GetString(-1346391406), 100, UnitEnableCatePoint, StringDecoder.GetString(-1346397779), string.Empty, StringDecoder.GetString(-1346388721), string.Empty);
            // The hidden and end pieces hold identical text. Swapping them in the final row
            // therefore only changes whether the add-pop block comes before or after one copy of
            // it.
            UnitEnableForHidden += StringDecoder.GetString(-1346388618);
            UnitEnableForEnd += StringDecoder.GetString(-1346388618);

            // The user-rights section mirrors the operation-catalog section above,
            // using separate keys for the settings and template lookups. Changes to one section
            // usually need the same change in the other.
            string CurrentUserDefault = iTextManager.Test(TextString, StringDecoder.GetString(-1346390534)).ThirdClear(StringDecoder.GetString(-1346389699), StringDecoder.GetString(-1346390567)).ToString();
            string CurrentUserDefaultClear = string.IsNullOrEmpty(CurrentUserDefault) ? string.Format(StringDecoder.GetString(-1346397196), GetNodeName(StringDecoder.GetString(-1346395542)), GetNodeName(StringDecoder.GetString(-1346395646))) : string.Format(StringDecoder.GetString(-1346397228), GetNodeName(StringDecoder.GetString(-1346395646)), GetNodeName(StringDecoder.GetString(-1346395542)));

            // The user system has its own fallback constant, separate from the catalog system's,
            // and it selects the script section for the user values below.
            string CurrentUserSystem = iTextManager.Test(TextString, StringDecoder.GetString(-1346402512)).Second(StringDecoder.GetString(-1346390445)).ToString();
            CurrentUserSystem = string.IsNullOrEmpty(CurrentUserSystem) ? StringDecoder.GetString(-1346402128) : CurrentUserSystem;

            // Only the SPA value is decoded. SPO and SP feed the user select lists as read.
            string UnitUserForSPA = ExtractValueByKey(JavaScriptString, CurrentUserSystem, StringDecoder.GetString(-1346397019));
            UnitUserForSPA = Any.Helper.StyleHelper.GetProHtmlDecode(StringDecoder.GetString(-1346397019), UnitUserForSPA);
            string UnitUserForSPO = ExtractValueByKey(JavaScriptString, CurrentUserSystem, StringDecoder.GetString(-1346397002));
            string UnitUserForSP = ExtractValueByKey(JavaScriptString, CurrentUserSystem, StringDecoder.GetString(-1346397040));

            string UnitUserCatePosition = BuildSelectOptions(new System.Collections.Generic.List<string[]>(new string[][]{
                new string[] { string.Empty, GetNodeName(StringDecoder.GetString(-1346394654)) }
                , new string[] { StringDecoder.GetString(-1346397644), GetNodeName(StringDecoder.GetString(-1346394677)) }
            }), UnitUserForSPO);

            string UnitUserCatePoint = BuildSelectOptions(new System.Collections.Generic.List<string[]>(new string[][]{
                new string[] { string.Empty, GetNodeName(StringDecoder.GetString(-1346394654)) }
                , new string[] { StringDecoder.GetString(-1346397691), GetNodeName(StringDecoder.GetString(-1346395094)) }
                , new string[] { StringDecoder.GetString(-1346397675), GetNodeName(StringDecoder.GetString(-1346395082)) }
                , new string[] { StringDecoder.GetString(-1346397598), GetNodeName(StringDecoder.GetString(-1346395106)) }
                , new string[] { StringDecoder.GetString(-1346397583), GetNodeName(StringDecoder.GetString(-1346395013)) }
            }), UnitUserForSP);

            // These three pieces have the same layout as the enable pieces, and their order is
            // decided in the same way in the user row.
            string UnitUserForAddPop = string.Empty;
            string UnitUserForHidden = string.Empty;
            string UnitUserForEnd = string.Empty;

            // This first row shows the raw user default, while the later row label uses the
            // formatted default.
            UnitUserForAddPop += string.Format(StringDecoder.GetString(-1346397632), StringDecoder.GetString(-1346404308), GetNodeName(StringDecoder.GetString(-1346392476)), StringDecoder.GetString(-1346397755), 50, CurrentUserDefault, StringDecoder.GetString(-1346398168), string.Empty, StringDecoder.GetString(-1346388721), StringDecoder.GetString(-1346397466));
            UnitUserForAddPop += string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404289), GetNodeName(StringDecoder.GetString(-1346392416)), StringDecoder.GetString(-1346398159), 50, CurrentUserSystem, StringDecoder.GetString(-1346398194), string.Empty, StringDecoder.GetString(-1346388681), StringDecoder.GetString(-1346397466));
            UnitUserForAddPop += string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404346), GetNodeName(StringDecoder.GetString(-1346392497)), StringDecoder.GetString(-1346397559), 50, UnitUserForSPA, StringDecoder.GetString(-1346398103), string.Empty, StringDecoder.GetString(-1346388721), StringDecoder.GetString(-1346397466));
            UnitUserForAddPop += string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404245), GetNodeName(StringDecoder.GetString(-1346395048)), StringDecoder.GetString(-1346391406), 50, UnitUserCatePosition, StringDecoder.GetString(-1346397924), string.Empty, StringDecoder.GetString(-1346388721), string.Empty);
            UnitUserForAddPop += string.Format(StringDecoder.GetString(-1346397853), StringDecoder.GetString(-1346404237), GetNodeName(StringDecoder.GetString(-1346394969)), StringDecoder.GetString(-1346391406), 100, UnitUserCatePoint, StringDecoder.GetString(-1346397779), string.Empty, StringDecoder.GetString(-1346388721), string.Empty);
            UnitUserForHidden += StringDecoder.GetString(-1346388618);
            UnitUserForEnd += StringDecoder.GetString(-1346388618);

            // The opening '[' must come before any field and the closing ']' at the end after the
            // last one. The field strings carry their own separators, so nothing is inserted
            // between Appends.
            JsonBuilderForPointMap.Append('[');
            // Only this first BuildFieldHtml call passes true as its first argument, while the two
            // after it pass false. This boolean is tied to the field's position in the array.
            JsonBuilderForPointMap.Append(BuildFieldHtml(true, StringDecoder.GetString(-1346388564), StringDecoder.GetString(-1346388547), StringDecoder.GetString(-1346388596), 50, string.Format(StringDecoder.GetString(-1346398096)), string.Empty, string.Empty, true, string.Empty));
            // All three BuildFieldHtml rows pass true as their ninth argument and empty strings in
            // the other optional slots.
            JsonBuilderForPointMap.Append(BuildFieldHtml(false, StringDecoder.GetString(-1346397985), StringDecoder.GetString(-1346395181), StringDecoder.GetString(-1346388596), 50, StringDecoder.GetString(-1346398417), StringDecoder.GetString(-1346398310), string.Empty, true, string.Empty));
            JsonBuilderForPointMap.Append(BuildFieldHtml(false, StringDecoder.GetString(-1346398225), StringDecoder.GetString(-1346395597), StringDecoder.GetString(-1346388596), 50, StringDecoder.GetString(-1346398223), StringDecoder.GetString(-1346398560), string.Empty, true, string.Empty));

            // From here on, rows are formatted directly with the shared row template. The
            // sub-package and default-package rows pass the same flag constant as the system rows,
            // and every later row passes the other one.
            JsonBuilderForPointMap.Append(string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346398539), StringDecoder.GetString(-1346394916), StringDecoder.GetString(-1346398159), 50, ScriptForSubPackage, StringDecoder.GetString(-1346398587), string.Empty, StringDecoder.GetString(-1346388681), string.Empty));
            JsonBuilderForPointMap.Append(string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346398466), StringDecoder.GetString(-1346392272), StringDecoder.GetString(-1346398159), 50, DefaultPackage, StringDecoder.GetString(-1346398514), string.Empty, StringDecoder.GetString(-1346388681), string.Empty));
            // The name row's numeric argument is 100. The show and raw name rows below use 200,
            // and the option rows use 50.
            JsonBuilderForPointMap.Append(string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404054), StringDecoder.GetString(-1346398499), StringDecoder.GetString(-1346398159), 100, CurrentPackageName, StringDecoder.GetString(-1346398934), string.Empty, StringDecoder.GetString(-1346388721), string.Empty));
            JsonBuilderForPointMap.Append(string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404081), StringDecoder.GetString(-1346398921), StringDecoder.GetString(-1346398159), 200, CurrentPackageNameShow, StringDecoder.GetString(-1346398972), string.Empty, StringDecoder.GetString(-1346388721), string.Empty));
            JsonBuilderForPointMap.Append(string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404037), StringDecoder.GetString(-1346398851), StringDecoder.GetString(-1346398159), 200, CurrentPackageNameRaw, StringDecoder.GetString(-1346398900), string.Empty, StringDecoder.GetString(-1346388721), string.Empty));
            JsonBuilderForPointMap.Append(string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404065), StringDecoder.GetString(-1346398801), StringDecoder.GetString(-1346398788), 50, CurrentPackageScriptOpt, StringDecoder.GetString(-1346398794), string.Empty, StringDecoder.GetString(-1346388721), string.Empty));
            JsonBuilderForPointMap.Append(string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346403969), StringDecoder.GetString(-1346398829), StringDecoder.GetString(-1346398788), 50, CurrentPackageInfoOpt, StringDecoder.GetString(-1346398750), string.Empty, StringDecoder.GetString(-1346388721), string.Empty));
            // The update row carries the label chosen by comparing the show value.
            JsonBuilderForPointMap.Append(string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404000), StringDecoder.GetString(-1346398781), StringDecoder.GetString(-1346391406), 50, CurrentPackageUpdateAtPeika, StringDecoder.GetString(-1346398768), string.Empty, StringDecoder.GetString(-1346388721), string.Empty));

            // The eighth argument fills the wrapper template with both pop blocks. A true
            // no-master flag puts the script pop before the unit pop, and false reverses them. The
            // third slot always gets ScriptForAllPackage.
            JsonBuilderForPointMap.Append(string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404028), StringDecoder.GetString(-1346394166), StringDecoder.GetString(-1346391406), 50, ScriptForCatalog, StringDecoder.GetString(-1346399169), CurrentPackageIsNoMaster ? string.Format(StringDecoder.GetString(-1346399228), ScriptForCatePop, UnitForCatePop, ScriptForAllPackage) : string.Format(StringDecoder.GetString(-1346399228), UnitForCatePop, ScriptForCatePop, ScriptForAllPackage), StringDecoder.GetString(-1346388721), string.Empty));
            // The user row is appended before the operation-catalog row, even though it is built
            // after it. An empty default puts the hidden piece first, for example hidden, add-pop,
            // end; a non-empty default gives add-pop, hidden, end.
            JsonBuilderForPointMap.Append(string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346403899), StringDecoder.GetString(-1346392462), StringDecoder.GetString(-1346391406), 50, CurrentUserDefaultClear, StringDecoder.GetString(-1346399128), string.IsNullOrEmpty(CurrentUserDefault) ? string.Format(StringDecoder.GetString(-1346399228), UnitUserForHidden, UnitUserForAddPop, UnitUserForEnd) : string.Format(StringDecoder.GetString(-1346399228), UnitUserForAddPop, UnitUserForHidden, UnitUserForEnd), StringDecoder.GetString(-1346388721), string.Empty));
            // The order is chosen as in the user row, but it depends on whether the operation
            // catalog is empty.
            JsonBuilderForPointMap.Append(string.Format(StringDecoder.GetString(-1346397485), StringDecoder.GetString(-1346404258), StringDecoder.GetString(-1346392432), StringDecoder.GetString(-1346391406), 50, CurrentOperationCatalogClear, StringDecoder.GetString(-1346399115), string.IsNullOrEmpty(CurrentOperationCatalog) ? string.Format(StringDecoder.GetString(-1346399228), UnitEnableForHidden, UnitEnableForAddPop, UnitEnableForEnd) : string.Format(StringDecoder.GetString(-1346399228), UnitEnableForAddPop, UnitEnableForHidden, UnitEnableForEnd), StringDecoder.GetString(-1346388721), string.Empty));

            JsonBuilderForPointMap.Append(']');
            // Callers rely on this order: the field list first, then the single rights entry.
            return new string[] { JsonBuilderForPointMap.ToString(), JsonBuilderForUserRights.ToString() };
        }
    }
}
