/*
 * Builds one client-side script string for a design editor. It reads a module's column text from a
 * table provider and cuts it into comma lists and brace-wrapped strings for six sections: columns,
 * title, content, image, URL and identification. It then joins fixed script text, f.ba values and
 * the output of GetRulePanel and GetSectionsPanel in a fixed order. tableName and moduleName
 * decide the source: templates read sys.statictemplate, bmd_ modules read sys.businesstable, and
 * any other case leaves every list empty. StripIdEntries removes id entries from each list.
 */
using System;
namespace Com_StyleEditor
{
    public partial class StyleEditorManager : Any.Com.IWebStageToolbar, Any.Com.IWebStageTopbar, Any.Engine.ILang, Any.Engine.IPlugin, Any.Engine.IRights
    {
		/// <summary>
		/// pluginName is a value parameter. It can be overwritten to "shortcut" in the bmd_ branch,
		/// and that changes the choice made when the type script is built further down.
		/// </summary>
		string GetDesignEditorScript(string tableName, string toolbarName, string moduleName, bool withContent, string pluginName)//在工具条上增加代码编辑器
        {
			try {
				// Any tableName other than "sys.xmltable", compared case-insensitively, counts as
				// a template. A null tableName throws here, and the exception reaches the catch
				// below.
				bool isTemplate = "sys.xmltable" != tableName.ToLower();//是否为系统自定义模板编辑器
				bool isCustomModel = false;//是否为自定义模型
				System.Text.StringBuilder script = new System.Text.StringBuilder();
				Any.IO.TextManager textManager = new Any.IO.TextManager();
				// Each section has four values. The Columns value is the comma list with id
				// removed, the Filter value starts as a copy of it, the Json value is the
				// brace-wrapped text, and the Clear value is the TempClear built from that text.
				// All stay empty or null unless a branch below fills them.
				string columns = string.Empty;//所有内容
				string columnJson = string.Empty;//模版列
				string columnFilter = string.Empty;//模版列-过滤
				Any.IO.TempClear columnClear = null;
				string titleColumns = string.Empty;//模版标题列
				// Section names are moduleName plus a suffix, so moduleName "shop" gives
				// "shop_title", "shop_content" and so on. They are used as search prefixes in the
				// column text.
				string titleName = string.Format ("{0}_title", moduleName);//模版标题列-标题
				string titleJson = string.Empty;//模版标题列
				string titleFilter = string.Empty;//模版标题列-过滤
				Any.IO.TempClear titleClear = null;
				string contentColumns = string.Empty;//模版内容列
				string contentName = string.Format ("{0}_content", moduleName);//模版内容列-内容
				string contentJson = string.Empty;//模版内容列
				string contentFilter = string.Empty;//模版内容列-过滤
				Any.IO.TempClear contentClear = null;
				string imageColumns = string.Empty;//模版图片列
				string imageName = string.Format ("{0}_image", moduleName);//模版图片列-图片
				string imageJson = string.Empty;//模版图片列
				string imageFilter = string.Empty;//模版图片列-过滤
				Any.IO.TempClear imageClear = null;
				string urlColumns = string.Empty;//模版网址列
				string urlName = string.Format ("{0}_url", moduleName);//模版网址列-网址
				string urlJson = string.Empty;//模版网址列
				string urlFilter = string.Empty;//模版网址列-过滤
				Any.IO.TempClear urlClear = null;
				string idColumns = string.Empty;//模版标识列
				string idName = string.Format ("{0}_identification", moduleName);//模版标识列-标识
				string idJson = string.Empty;//模版标识列
				string idFilter = string.Empty;//模版标识列-过滤
				Any.IO.TempClear idClear = null;
				if (isTemplate) {
					TableProvider tableProvider = new TableProvider ();
					string tableText = tableProvider.GetColumns ("sys.statictemplate");
					// These four module names build only the main column set, so the title,
					// content, image, URL and id values stay empty. The search here also has no
					// leading comma, unlike the other branch.
					if ("news" == moduleName.ToLower () || "faq" == moduleName.ToLower () || "prob" == moduleName.ToLower () ||"quiz" == moduleName.ToLower ()) {
						columnJson = textManager.Test (tableText,moduleName,"_types").FristClear ().ToString ().ToLower ();
						// The "_types" and "_sysid" markers for the module are removed first, and
						// then StripIdEntries drops id entries. The result is the plain comma list
						// later shown in the column section.
						columns = StripIdEntries (columnJson.Replace (moduleName + "_types", string.Empty).Replace (moduleName + "_sysid", string.Empty));
						columnFilter = columns;//过滤绑定到表格
						// Each ",module" becomes "module", every "_types" becomes a
						// quote-colon-quote separator, and every '}' becomes a quote. The whole
						// result is then wrapped in "{" and "\"}".
						columnJson = "{" + columnJson.Replace ("," + moduleName, moduleName).Replace ("_types", "\":\"").Replace ('}', '"') + "\"}";
					} else {
						// Other template modules search for ",module" followed by "_types", and
						// the same steps are repeated for each section name. Each section
						// therefore gets its own list, filter and brace-wrapped text from the same
						// sys.statictemplate column text.
						columnJson = textManager.Test (tableText,","+moduleName,"_types").FristClear ().ToString ().ToLower ();
						columns = StripIdEntries (columnJson.Replace (","+moduleName + "_types", string.Empty).Replace (","+moduleName + "_sysid", string.Empty));
						columnFilter = columns;//过滤绑定到表格
						columnJson = "{" + columnJson.Replace ("," + moduleName, moduleName).Replace ("_types", "\":\"").Replace ('}', '"') + "\"}";

						titleJson = textManager.Test (tableText, ","+titleName, "_types").FristClear ().ToString ().ToLower ();
						titleColumns = StripIdEntries (titleJson.Replace (","+titleName + "_types", string.Empty).Replace (","+titleName + "_sysid", string.Empty));
						titleFilter = titleColumns;//过滤绑定到表格
						titleJson = "{" + titleJson.Replace ("," + titleName, titleName).Replace ("_types", "\":\"").Replace ('}', '"') + "\"}";

						contentJson = textManager.Test (tableText, ","+contentName, "_types").FristClear ().ToString ().ToLower ();
						contentColumns = StripIdEntries (contentJson.Replace (","+contentName + "_types", string.Empty).Replace (","+contentName + "_sysid", string.Empty));
						contentFilter = contentColumns;//过滤绑定到表格
						contentJson = "{" + contentJson.Replace ("," + contentName, contentName).Replace ("_types", "\":\"").Replace ('}', '"') + "\"}";

						imageJson = textManager.Test (tableText, ","+imageName, "_types").FristClear ().ToString ().ToLower ();
						imageColumns = StripIdEntries (imageJson.Replace (","+imageName + "_types", string.Empty).Replace (","+imageName + "_sysid", string.Empty));
						imageFilter = imageColumns;//过滤绑定到表格
						imageJson = "{" + imageJson.Replace ("," + imageName, imageName).Replace ("_types", "\":\"").Replace ('}', '"') + "\"}";

						urlJson = textManager.Test (tableText, ","+urlName, "_types").FristClear ().ToString ().ToLower ();
						urlColumns = StripIdEntries (urlJson.Replace (","+urlName + "_types", string.Empty).Replace (","+urlName + "_sysid", string.Empty));
						urlFilter = urlColumns;//过滤绑定到表格
						urlJson = "{" + urlJson.Replace (","+urlName, urlName).Replace ("_types", "\":\"").Replace ('}', '"') + "\"}";

						idJson = textManager.Test (tableText,","+idName,"_types").FristClear ().ToString ().ToLower ();
						idColumns = StripIdEntries (idJson.Replace (","+idName + "_types", string.Empty).Replace (","+idName + "_sysid", string.Empty));
						idFilter = idColumns;//过滤绑定到表格
						idJson = "{" + idJson.Replace (","+idName, idName).Replace ("_types", "\":\"").Replace ('}', '"') + "\"}";
					}
					// All six TempClear values are built with the same GetJson argument. In the
					// four-module case, five of them are built from empty text.
					columnClear = textManager.Test (columnJson, string.Format ("GetJson(\"{0}\")", "moduletemplate.templatesystemcodelist"));
					titleClear = textManager.Test (titleJson, string.Format ("GetJson(\"{0}\")", "moduletemplate.templatesystemcodelist"));
					contentClear = textManager.Test (contentJson, string.Format ("GetJson(\"{0}\")", "moduletemplate.templatesystemcodelist"));
					imageClear = textManager.Test (imageJson, string.Format ("GetJson(\"{0}\")", "moduletemplate.templatesystemcodelist"));
					urlClear = textManager.Test (urlJson, string.Format ("GetJson(\"{0}\")", "moduletemplate.templatesystemcodelist"));
					idClear = textManager.Test (idJson, string.Format ("GetJson(\"{0}\")", "moduletemplate.templatesystemcodelist"));
				} else if (!string.IsNullOrEmpty (moduleName) && 0 == moduleName.IndexOf("bmd_")) {
					pluginName = "shortcut";
					isCustomModel = true;

					TableProvider tableProvider = new TableProvider ();
					string tableText = tableProvider.GetColumns ("sys.businesstable");
					columnJson = textManager.Test (tableText, ","+moduleName,"_types").FristClear ().ToString ().ToLower ();
					columns = StripIdEntries (columnJson.Replace ("," + moduleName + "_types", string.Empty).Replace ("," + moduleName + "_sysid", string.Empty));
					columnFilter = columns;//过滤绑定到表格
					columnJson = "{" + columnJson.Replace ("," + moduleName, moduleName).Replace ("_types", "\":\"").Replace ('}', '"') + "\"}";
					columnClear = textManager.Test (columnJson, string.Format ("GetJson(\"{0}\")", "moduletemplate.templatesystemcodelist"));
					// This text is appended before everything else in the builder, so it comes
					// first in the returned script.
					script.Append (Any.Helper.StringHelper.GetJavaScriptCode ("user.addplugin('shortcut');"));
				}
				// The script is plain concatenation, so the order of these appends is the order of
				// the output. The literal "});" closers must stay in step with the text around
				// them.
				script.Append ("$('.design-editor').show();");
				script.Append ("$('.design-editor-item,.center').hide();");
				// withContent decides whether any of these four fragments is added. In both
				// branches GetNodeName and GetRightScript fill the f.ba format values.
				if (withContent) {
					if (isTemplate) {
						int moduleKind = 0;
						// Prefixing a comma and testing for index 0 checks that moduleName starts
						// with the name. This test is case-sensitive, so "news" or "newsletter"
						// gives 1, "faq" gives 3, and "quiz" gives 0.
						if (("," + moduleName).IndexOf (",news") == 0) {
							moduleKind = 1;
						} else if (("," + moduleName).IndexOf (",prob") == 0) {
							moduleKind = 2;
						} else if (("," + moduleName).IndexOf (",faq") == 0) {
							moduleKind = 3;
						}
						// Exactly one of these four fragments gets "+acp.mg.ir(grouplist)": the
						// one at the position given by moduleKind. The other three get
						// "+signle()". For example, moduleKind 2 puts grouplist into the third
						// call.
						script.Append (string.Format (f.ba (-1032524987), GetNodeName (f.ba (-1032542132)), (moduleKind == 0 ? "+acp.mg.ir(grouplist)" : "+signle()"), GetRightScript ()));
						script.Append (string.Format (f.ba (-1032525683), GetNodeName (f.ba (-1032542098)), (1 == moduleKind ? "+acp.mg.ir(grouplist)" : "+signle()"), GetRightScript ()));
						script.Append (string.Format (f.ba (-1032525786), GetNodeName (f.ba (-1032542194)), (2 == moduleKind ? "+acp.mg.ir(grouplist)" : "+signle()"), GetRightScript ()));
						script.Append (string.Format (f.ba (-1032525475), GetNodeName (f.ba (-1032542164)), (3 == moduleKind ? "+acp.mg.ir(grouplist)" : "+signle()"), GetRightScript ()));
					}
					else{
						script.Append (string.Format (f.ba (-1032524041), GetNodeName (f.ba (-1032542132)), GetRightScript ()));
						script.Append (string.Format (f.ba (-1032524227), GetNodeName (f.ba (-1032542098)), GetRightScript ()));
						script.Append (string.Format (f.ba (-1032523912), GetNodeName (f.ba (-1032542194)), GetRightScript ()));
						script.Append (string.Format (f.ba (-1032524615), GetNodeName (f.ba (-1032542164)), GetRightScript ()));
					}
				}
				script.Append ("});");
				script.Append ("");
				// Both branches make the same four calls and differ only in the f.ba format
				// values. Each passes GetRightMarker(false), while the call after this block
				// passes true.
				if (!isTemplate) {
					script.Append (string.Format (f.ba (-1032524412), GetNodeName (f.ba (-1032541579)), GetRightMarker (false)));
					script.Append (string.Format (f.ba (-1032524538), GetNodeName (f.ba (-1032541481)), GetRightMarker (false)));
					script.Append (string.Format (f.ba (-1032527119), GetNodeName (f.ba (-1032541567)), GetRightMarker (false)));
					script.Append (string.Format (f.ba (-1032527242), f.ba (-1032541863), GetRightMarker (false)));
				} else {
					script.Append (string.Format (f.ba (-1032526858), GetNodeName (f.ba (-1032541579)), GetRightMarker (false)));
					script.Append (string.Format (f.ba (-1032526994), GetNodeName (f.ba (-1032541481)), GetRightMarker (false)));
					script.Append (string.Format (f.ba (-1032527645), GetNodeName (f.ba (-1032541567)), GetRightMarker (false)));
					script.Append (string.Format (f.ba (-1032527778), f.ba (-1032541863), GetRightMarker (false)));
				}
				script.Append (string.Format (f.ba (-1032527820), GetNodeName (f.ba (-1032541805)), GetRightMarker (true)));
				script.Append ("});");
				script.Append ("});");
				script.Append (f.ba (-1032527442));
				script.Append (f.ba (-1032527546));
				script.Append (f.ba (-1032527501));
				script.Append (f.ba (-1032526103));
				script.Append (string.Format (f.ba (-1032537286), GetNodeName (f.ba (-1032541765))));
				script.Append ("});");
				script.Append ("$('.design-editor-item,.center').hide();");
				// For templates this writes, for example, "var type='news'.substr(dc.length -
				// 1);". Otherwise it writes "var type='';".
				script.Append (string.Format ("var type='{0}'{1};", isTemplate?moduleName:string.Empty, isTemplate?".substr(dc.length - 1)":string.Empty));
				// The last format value depends on pluginName, which the bmd_ branch may have set
				// to "shortcut".
				script.Append (string.Format (f.ba (-1032526308), "_types", "id,", tableName, "shortcut" == pluginName ? f.ba (-1032543566) : f.ba (-1032526715)));
				script.Append ("});");
				script.Append ("});");
				script.Append (f.ba (-1032526699));
				// columnFilter is passed by ref, so GetRulePanel can change it, and
				// GetSectionsPanel then receives the changed value. That is why this call must
				// stay before the sections panel.
				script.Append (GetRulePanel (isTemplate, moduleName, ref columnFilter, columnClear));
				script.Append ("});");
				script.Append (f.ba (-1032526763));
				script.Append (f.ba (-1032526831));
				script.Append (f.ba (-1032526793));
				script.Append (f.ba (-1032526408));
				script.Append (f.ba (-1032526570));
				script.Append (f.ba (-1032521019));
				script.Append (f.ba (-1032520964));
				script.Append ("});");
				script.Append ("});");
				script.Append ("});");
				script.Append (f.ba (-1032521052));
				// Every section's TempClear, filter and name are passed together. In the
				// non-template case without bmd_, the TempClear values are still null.
				script.Append (GetSectionsPanel (isTemplate, columnFilter, titleClear, titleFilter, titleName, contentClear, contentFilter, contentName, imageClear, imageFilter, imageName, urlClear, urlFilter, urlName, idClear, idFilter, idName));
				script.Append ("});");
				script.Append (f.ba (-1032521093));
				script.Append (f.ba (-1032521167));
				script.Append ("$('.design-editor-item,.center').hide();");
				// The column list is written only for templates or custom models. The five blocks
				// below follow the same pattern for the title, content, image, URL and id lists.
				script.Append (string.Format (f.ba (-1032520776), isTemplate||isCustomModel?columns:string.Empty));
				script.Append ("});");
				script.Append ("});");
				script.Append (f.ba (-1032521540));
				script.Append (f.ba (-1032521720));
				script.Append ("$('.design-editor-item,.center').hide();");
				script.Append (string.Format (f.ba (-1032521231), isTemplate||isCustomModel?titleColumns:string.Empty));
				script.Append ("});");
				script.Append ("});");
				script.Append (f.ba (-1032521355));
				script.Append (f.ba (-1032519995));
				script.Append ("$('.design-editor-item,.center').hide();");
				script.Append (string.Format (f.ba (-1032520124), isTemplate||isCustomModel?contentColumns:string.Empty));
				script.Append ("});");
				script.Append ("});");
				script.Append (f.ba (-1032519716));
				script.Append (f.ba (-1032519775));
				script.Append ("$('.design-editor-item,.center').hide();");
				script.Append (string.Format (f.ba (-1032519878), isTemplate||isCustomModel?imageColumns:string.Empty));
				script.Append ("});");
				script.Append ("});");
				script.Append (f.ba (-1032520521));
				script.Append (f.ba (-1032520698));
				script.Append ("$('.design-editor-item,.center').hide();");
				script.Append (string.Format (f.ba (-1032520293), isTemplate||isCustomModel?urlColumns:string.Empty));
				script.Append ("});");
				script.Append ("});");
				script.Append (f.ba (-1032520430));
				script.Append (f.ba (-1032523040));
				script.Append ("$('.design-editor-item,.center').hide();");
				script.Append (string.Format (f.ba (-1032523141), isTemplate||isCustomModel?idColumns:string.Empty));
				script.Append ("});");
				script.Append ("});");
				script.Append ("});");
				script.Append ("});");
				script.Append ("});");
				// Any exception from the steps above, including a null moduleName in the template
				// branch, is caught and thrown again to the caller.
				return script.ToString ();
			}
			catch (Exception ex) {
				throw ex;
			}
        }

		// Removes whole "id" entries that are followed by a comma, leaving other names intact.
		private static string StripIdEntries (string list)
		{
			// For example, "id,name,id" splits into three parts. The first "id" is skipped, "name"
			// is kept with a comma, and the last "id" is kept because it is last, giving
			// "name,id". An empty string gives one empty part and returns "".
			string[] parts = list.Split (',');
			System.Text.StringBuilder kept = new System.Text.StringBuilder ();
			for (int i = 0; i < parts.Length; i++) {
				// Only an entry exactly equal to "id" is skipped, so "userid" or "ID" is kept. The
				// last part is never skipped.
				if (i < parts.Length - 1 && "id" == parts[i])
					continue;
				kept.Append (parts[i]);
				// A comma is added after every kept part except the last. When a skipped "id" is
				// second to last, the result ends with a trailing comma, so "a,id,b" gives "a,b"
				// but "a,b,id,c" gives "a,b,c" and "a,id,c" gives "a,c".
				if (i < parts.Length - 1)
					kept.Append (',');
			}
			return kept.ToString ();
		}
	}
}
