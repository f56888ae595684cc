/*
 * Renders four image-carousel modules as HTML fragments, each followed by a startup script on live
 * pages. Every method reads the "childs" attribute, splits it on '|' into items and each item on
 * ';' into fields, and uses fields 0, 2, 3 and 4. It builds link pieces with BuildHrefParts and
 * sizes images through ParsePageArgs. Three of the methods check that each image file exists and
 * compress it with CompressImage; the banner method passes an encoded path instead. A random
 * suffix ties the container names, element ids and script of one rendering together. Edit mode
 * renders a single item and skips the strip and script, and any exception is logged at FATAL level
 * and replaced by a placeholder.
 */
namespace Mod_Common
{
    using System;
    using System.IO;
    using System.Text;
    using System.Collections.Generic;
    using Any;
    using Any.Helper;
    using Any.Model;
    using AnyDAO.Model;
    using Any.Brand;
    using Any.Activity;
    using Any.IO;
    using Any.Logic;
    using Any.Engine;

    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable
    {
        #region 模块实现

        /// <summary>
        /// 生成图片轮换
        /// </summary>
        /// <param name="isEdit">是否编辑</param>
        /// <param name="isSetting">是否设置</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        /// <param name="name">模块名称</param>
        /// <param name="title">显示名称</param>
        /// <param name="skin">皮肤</param>
        /// <param name="attrDic">属性集</param>
        /// <param name="parmDic">参数集合</param>
        /// <returns>字符串</returns>
        public string DrawModImageTv(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            // sb collects the visible slides; sbc collects the numbered index cells built
            // alongside each slide and is appended after the slide container only when scope is
            // "1".
            StringBuilder sb = new StringBuilder();
            StringBuilder sbc = new StringBuilder();

            // Parsing, file checks and compression all run inside this try, so a bad attribute or
            // failed compression yields a placeholder instead of an exception reaching the page.
            try
            {

            #region 属性
            // Without a "childs" attribute there is nothing to rotate: edit mode gets the
            // bracketed node name so the editor still shows the module, and live pages get an
            // empty string.
            if (!(attrDic.Count > 0 && attrDic.ContainsKey("childs")))
            {
                sb.Append(isEdit ? string.Format("[{0}]", GetNodeName("图片轮换")) : string.Empty);
                return sb.ToString();
            }//if

            string childs = GetValueOrEmpty(attrDic, "childs");
            string[] arr = null;
            string[] imgs = null;
            // strs is reused for every item; all five slots are reassigned on each pass so fields
            // from a longer previous item never carry over into a shorter one.
            string[] strs = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

            GlobalContext context = new GlobalContext();
            // Splitting an empty childs value still yields one empty item, which then goes through
            // the same file check as any other item.
            imgs = childs.Split(new char[] { '|' });
            string dircul = GetValueOrEmpty(attrDic, "dircul");
            string style = GetValueOrEmpty(attrDic, "style");
            string imgSize = GetValueOrEmpty(attrDic, StringTable.at(1942887729));
            string scope = GetValueOrEmpty(attrDic, StringTable.at(1942882178));
            string txtOverActive = GetValueOrEmpty(attrDic, "txtOverActive");
            string txtOverInStyle = GetValueOrEmpty(attrDic, "txtOverInStyle");
            string txtOverStyle = GetValueOrEmpty(attrDic, StringTable.at(1942882291));
            string txtOverInActive = GetValueOrEmpty(attrDic, "txtOverInActive");
            string txtOverClass = GetValueOrEmpty(attrDic, "txtOverClass");

            // dircul and scope get "1" from ValueOrDefault; dircul is passed on to CompressImage,
            // and scope "1" turns on the index strip below.
            dircul = ValueOrDefault(dircul, "1");
            scope = ValueOrDefault(scope, "1");
            txtOverInActive = ValueOrDefault(txtOverInActive, StringTable.at(1942882111));
            txtOverClass = ValueOrDefault(txtOverClass, StringTable.at(1942882048));

            bool txtOverRun = false;
            int intTxtOverPauseMsec = 0;
            int intTxtOverTime = 0;
            string txtOverLocation = "bottom";
            int intOverOpacity = 0;

            // The last four arguments (500, 3500, "bottom", 0) are passed alongside txtOverActive
            // and the two style strings; of the outputs, this method later reads only
            // intTxtOverTime, which goes to the startup script.
            ApplyPagingSettings("txtOverRuleShow", txtOverActive, string.Empty, string.Empty, txtOverInStyle, txtOverStyle, ref intTxtOverPauseMsec, ref intTxtOverTime, ref txtOverLocation, ref intOverOpacity, ref txtOverRun, 500, 3500, "bottom", 0);

            int img_width = 200;
            int img_height = 100;
            bool hasImageWidth = false;
            bool hasImageHeight = false;
            string imageWidthMarkup = string.Empty;
            string imageHeightMarkup = string.Empty;

            // Starts from 200x100 and lets imgSize and the module width and height adjust it; the
            // resulting integers size every compressed image and are passed to the script.
            ParsePageArgs(imgSize, ref img_width, ref img_height, ref imageWidthMarkup, ref imageHeightMarkup, ref hasImageWidth, ref hasImageHeight, width, height);

            // One suffix per call, used in the container name, each image id and the script, so
            // the script can find this instance even when several modules share a page.
            string rand = StringHelper.GetRandomInt32String(6);
            string imgPathCorrect = string.Empty;
            string tmpVirImgPath = string.Empty;

            int area_n = 0;
            // The container name is added only on live pages, because edit mode emits no script
            // that would look it up.
            sb.Append(string.Format("<div{0} class=\"images_imgtv\">", isEdit ? string.Empty : " name=\"divModImageTv_" + rand + "\""));
            for (int i = 0; i < imgs.Length; i++)
            {
                // Field 0 is the image path, 2 the link URL, 3 goes with it to BuildHrefParts, and
                // 4 the title; missing trailing fields become empty, so "a.jpg;;/x" gives strs 0 =
                // "a.jpg", 2 = "/x", and 3 and 4 empty.
                arr = imgs[i].Split(new char[] { ';' });
                strs[0] = arr.Length > 0 ? arr[0] : string.Empty;
                strs[1] = arr.Length > 1 ? arr[1] : string.Empty;
                strs[2] = arr.Length > 2 ? arr[2] : string.Empty;
                strs[3] = arr.Length > 3 ? arr[3] : string.Empty;
                strs[4] = arr.Length > 4 ? arr[4] : string.Empty;

                // The URL is normalised before the link is built; links[0] goes before the image
                // and links[1] after it, so together they wrap the image.
                strs[2] = UrlHelper.GetUrlCorrect(strs[2]);
                string[] links = BuildHrefParts(strs[2], strs[3], string.Empty, string.Empty);

                // area_n is 0 only for the first slide, so only later slides get the extra
                // string-table fragment that sets them apart from the initially shown one.
                sb.Append(string.Format(StringTable.at(1942882047), string.IsNullOrEmpty(style) ? string.Empty : " style=\"" + style + "\"", area_n == 0 ? string.Empty : StringTable.at(1942881984)));
                sb.Append(links[0]);

                imgPathCorrect = strs[0];
                // A missing file still produces a wrapper and counts toward area_n, so the index
                // cell numbers stay aligned with slide positions.
                if (System.IO.File.Exists(IOHelper.GetAbsolutePath(imgPathCorrect)))
                {
                    // tmpVirImgPath is reset to the temp folder before each call because
                    // CompressImage takes it by ref, and the value it leaves behind becomes the
                    // image source.
                    tmpVirImgPath = context.SysImgTempRelPath;
                    //处理图片
                    CompressImage(dircul, imgPathCorrect, img_width, img_height, isSetting, ref tmpVirImgPath);

                    // The image id is the suffix, a string-table fragment and the item index i;
                    // the image is given the compressed width and height.
                    sb.Append(string.Format(StringTable.at(1942881830), IOHelper.GetUrlPath(tmpVirImgPath), string.IsNullOrEmpty(strs[4]) ? string.Empty : " title=\"" + strs[4] + "\"", img_width, img_height, rand + StringTable.at(1942881696) + i));
                }//if
                else
                {
                    // Missing images get a fixed string-table fragment with no arguments.
                    sb.Append(string.Format(StringTable.at(1942887794)));
                }//else

                sb.Append(links[1]);

                sb.Append("</div>");

                //div区间
                if (!isEdit)
                {
                    // The first cell is styled with txtOverClass and later ones with
                    // txtOverInActive, the same pair passed to the script; labels are 1-based, so
                    // three slides give cells 1, 2 and 3.
                    if (area_n == 0)
                        sbc.Append(string.Format(StringTable.at(1942881676), string.IsNullOrEmpty(txtOverClass) ? string.Empty : " style=\"" + txtOverClass + "\""));
                    else
                        sbc.Append(string.Format(StringTable.at(1942881676), string.IsNullOrEmpty(txtOverInActive) ? string.Empty : " style=\"" + txtOverInActive + "\""));
                    sbc.Append((area_n + 1).ToString());
                    sbc.Append("</div>");
                }

                // In edit mode the loop stops after the first item, before area_n is incremented.
                if (isEdit) break;//只显示第一张

                area_n++;
            }//for

            sb.Append("</div>");

            // With scope "1" the strip gets its own container sized by the module width and
            // height; any other scope emits no strip, although scope is still passed to the
            // script.
            if ((!isEdit) && ("1" == scope))
            {
                sb.Append(string.Format(StringTable.at(1942881772), !isEdit ? StringTable.at(1942881596) + rand + "\"" : string.Empty, width, height));
                sb.Append(sbc.ToString());
                sb.Append("</div>");
            }//if

            if (!isEdit)
            {
                // The script receives the suffix, a client-side width expression, the compressed
                // size, the interval from ApplyPagingSettings, scope and both cell styles.
                sb.Append(StringHelper.GetJavaScriptCode(string.Format(StringTable.at(1942881550), rand, "$.Any_defaultPluginOption.divWidth", img_width, img_height, intTxtOverTime, scope, txtOverInActive, txtOverClass)));
            }//if

            #endregion
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; edit mode returns a fixed bracketed label,
                // and live pages drop the module silently.
                string errInfo = string.Format("创建图片轮换发生错误:{0}", ex.Message);

                ILog log = new LogManager();
                log.Append(errInfo, LogLevel.FATAL);
                return isEdit ? "[图片轮换]" : string.Empty;
            }//catch

            return sb.ToString();
        }

        /// <summary>
        /// 生成动态图片轮转
        /// </summary>
        /// <param name="isEdit">是否编辑</param>
        /// <param name="isSetting">是否设置</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        /// <param name="name">模块名称</param>
        /// <param name="title">显示名称</param>
        /// <param name="skin">皮肤</param>
        /// <param name="attrDic">属性集</param>
        /// <param name="parmDic">参数集合</param>
        /// <returns>字符串</returns>
        public string DrawModImageDynaTv(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            // This variant has no index strip, so one builder is enough.
            StringBuilder sb = new StringBuilder();

            try
            {
            #region 属性
            // Same guard as the other methods: no "childs" means edit mode shows the node name and
            // live pages show nothing.
            if (!(attrDic.Count > 0 && attrDic.ContainsKey("childs")))
            {
                sb.Append(isEdit ? string.Format("[{0}]", GetNodeName("图片轮替")) : string.Empty);
                return sb.ToString();
            }//if

            string childs = GetValueOrEmpty(attrDic, "childs");
            string[] arr = null;
            string[] imgs = null;
            string[] strs = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

            GlobalContext context = new GlobalContext();
            imgs = childs.Split(new char[] { '|' });
            // These attribute keys configure the text mask laid over the slides and the play
            // effect and direction passed to the script.
            string maskText = GetValueOrEmpty(attrDic, StringTable.at(1942886382));
            string maskHref = GetValueOrEmpty(attrDic, StringTable.at(1942886363));
            string maskTxtStyle = GetValueOrEmpty(attrDic, StringTable.at(1942886190));
            string maskStyle = GetValueOrEmpty(attrDic, StringTable.at(1942881389));
            string playEffect = GetValueOrEmpty(attrDic, StringTable.at(1942881406));
            string playDirection = GetValueOrEmpty(attrDic, StringTable.at(1942881357));
            string opacity = GetValueOrEmpty(attrDic, "opacity");
            string dircul = GetValueOrEmpty(attrDic, "dircul");
            string style = GetValueOrEmpty(attrDic, "style");
            string imgSize = GetValueOrEmpty(attrDic, StringTable.at(1942887729));

            dircul = ValueOrDefault(dircul, "1");
            maskTxtStyle = ValueOrDefault(maskTxtStyle, StringTable.at(1942881194));
            maskStyle = ValueOrDefault(maskStyle, StringTable.at(1942881165));
            playEffect = ValueOrDefault(playEffect, "1");
            playDirection = ValueOrDefault(playDirection, "1");
            opacity = ValueOrDefault(opacity, StringTable.at(1942881169));
            // Opacity falls back to 70 when it does not parse, then is clamped to 0..100 and
            // turned into a fraction: "85" gives 0.85, "150" gives 1.0 and "-5" gives 0.
            int opacityInt = ParseIntOrDefault(opacity, 70);
            opacityInt = 0 > opacityInt ? 0 : opacityInt;
            opacityInt = 100 < opacityInt ? 100 : opacityInt;
            double opacityDouble = opacityInt * 1d / 100;

            string[] divImgStyleArr = null;
            string divImgStyleScope_p = string.Empty;
            string divImgStyleScope_n = string.Empty;
            string divImgStyleScope_v = string.Empty;
            // SplitPipeFields fills three parts from maskHref, with isEdit as an input; the first
            // two become link pieces that wrap the mask text below.
            SplitPipeFields(isEdit, maskHref, ref divImgStyleScope_p, ref divImgStyleScope_n, ref divImgStyleScope_v);
            divImgStyleArr = BuildHrefParts(divImgStyleScope_p, divImgStyleScope_n, string.Empty, string.Empty);

            int img_width = 200;
            int img_height = 100;
            bool hasImageWidth = false;
            bool hasImageHeight = false;
            string imageWidthMarkup = string.Empty;
            string imageHeightMarkup = string.Empty;

            // Same sizing as the other methods: 200x100 defaults adjusted by imgSize and the
            // module dimensions.
            ParsePageArgs(imgSize, ref img_width, ref img_height, ref imageWidthMarkup, ref imageHeightMarkup, ref hasImageWidth, ref hasImageHeight, width, height);

            string rand = StringHelper.GetRandomInt32String(6);
            string imgPathCorrect = string.Empty;
            string tmpVirImgPath = string.Empty;

            int i = 0;
            // A foreach is used here, so the index i is kept by hand and increments only after a
            // slide is fully written.
            sb.Append(string.Format("<div{0} class=\"dynamic_div\">", isEdit ? string.Empty : " name=\"divModImageDyna_" + rand + "\""));
            foreach (string img in imgs)
            {
                arr = img.Split(new char[] { ';' });
                strs[0] = arr.Length > 0 ? arr[0] : string.Empty;
                strs[1] = arr.Length > 1 ? arr[1] : string.Empty;
                strs[2] = arr.Length > 2 ? arr[2] : string.Empty;
                strs[3] = arr.Length > 3 ? arr[3] : string.Empty;
                strs[4] = arr.Length > 4 ? arr[4] : string.Empty;

                strs[2] = UrlHelper.GetUrlCorrect(strs[2]);
                string[] links = BuildHrefParts(strs[2], strs[3], string.Empty, string.Empty);

                // As in DrawModImageTv, slides after the first get the extra string-table
                // fragment.
                sb.Append(string.Format(StringTable.at(1942882047), string.IsNullOrEmpty(style) ? string.Empty : " style=\"" + style + "\"", i == 0 ? string.Empty : StringTable.at(1942881984)));
                sb.Append(links[0]);
                imgPathCorrect = strs[0];
                if (System.IO.File.Exists(IOHelper.GetAbsolutePath(imgPathCorrect)))
                {
                    tmpVirImgPath = context.SysImgTempRelPath;
                    //处理图片
                    CompressImage(dircul, imgPathCorrect, img_width, img_height, isSetting, ref tmpVirImgPath);

                    // This image format entry differs from the one used in DrawModImageTv, but
                    // takes the same arguments: URL, title attribute, size and id.
                    sb.Append(string.Format(StringTable.at(1942881130), IOHelper.GetUrlPath(tmpVirImgPath), string.IsNullOrEmpty(strs[4]) ? string.Empty : " title=\"" + strs[4] + "\"", img_width, img_height, rand + StringTable.at(1942881696) + i));
                }//if
                else
                {
                    sb.Append(string.Format(StringTable.at(1942887794)));
                }//else
                sb.Append(links[1]);
                sb.Append("</div>");

                // Edit mode shows only the first slide.
                if (isEdit) break;//只显示第一张

                i++;
            }//foreach
            sb.Append("</div>");

            //文字遮罩
            if (!isEdit)
            {
                // The mask is written only on live pages with non-empty maskText: first a
                // background layer that takes maskStyle and the opacity as both a fraction and a
                // percentage, then a fixed fragment, then a text layer.
                if (!string.IsNullOrEmpty(maskText))
                {
                    sb.Append(string.Format(StringTable.at(1942880927), !isEdit ? StringTable.at(1942880868) + rand + "\"" : string.Empty, string.IsNullOrEmpty(maskStyle) ? string.Empty : " style=\"" + maskStyle + "\"", opacityDouble, opacityInt));
                    sb.Append(StringTable.at(1942880887));
                    sb.Append("</div>");
                    sb.Append(string.Format(StringTable.at(1942880836), !isEdit ? StringTable.at(1942880642) + rand + "\"" : string.Empty, string.IsNullOrEmpty(maskTxtStyle) ? string.Empty : " style=\"" + maskTxtStyle + "\""));
                    // The mask text is wrapped in the link pieces built from maskHref; empty
                    // pieces leave the text unlinked.
                    maskText = string.Format(StringTable.at(1942885111), divImgStyleArr[0], maskText, divImgStyleArr[1]);
                    sb.Append(maskText);
                    sb.Append("</div>");
                }//if
            }//if

            if (!isEdit)
            {
                // playEffect and playDirection fall back to "1" through ValueOrDefault before they
                // reach the script here.
                sb.Append(StringHelper.GetJavaScriptCode(string.Format(StringTable.at(1942880749), rand, "$.Any_defaultPluginOption.divWidth", img_width, img_height, playEffect, playDirection)));
            }//if
            #endregion
            }
            catch (Exception ex)
            {
                string errInfo = string.Format("创建动态图片轮转发生错误:{0}", ex.Message);

                ILog log = new LogManager();
                log.Append(errInfo, LogLevel.FATAL);
                return isEdit ? "[动态图片轮转]" : string.Empty;
            }//catch
            
            return sb.ToString();
        }

        /// <summary>
        /// 生成图片广播
        /// </summary>
        /// <param name="isEdit">是否编辑</param>
        /// <param name="isSetting">是否设置</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        /// <param name="name">模块名称</param>
        /// <param name="title">显示名称</param>
        /// <param name="skin">皮肤</param>
        /// <param name="attrDic">属性集</param>
        /// <param name="parmDic">参数集合</param>
        /// <returns>字符串</returns>
        public string DrawModImgBroadcast(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            StringBuilder sb = new StringBuilder();
            // sbc collects the thumbnail cells, each holding a smaller copy of its slide and the
            // slide title.
            StringBuilder sbc = new StringBuilder();

            try
            {
            #region 属性
            // Same "childs" guard as the other methods.
            if (!(attrDic.Count > 0 && attrDic.ContainsKey("childs")))
            {
                sb.Append(isEdit ? string.Format("[{0}]", GetNodeName("图片播送")) : string.Empty);
                return sb.ToString();
            }//if

            string childs = GetValueOrEmpty(attrDic, "childs");
            string[] arr = null;
            string[] imgs = null;
            string[] strs = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

            GlobalContext context = new GlobalContext();
            imgs = childs.Split(new char[] { '|' });
            string dircul = GetValueOrEmpty(attrDic, "dircul");
            string style = GetValueOrEmpty(attrDic, "style");
            string imgSize = GetValueOrEmpty(attrDic, StringTable.at(1942887729));
            string childStyle = GetValueOrEmpty(attrDic, StringTable.at(1942880402));
            string imgSubSize = GetValueOrEmpty(attrDic, StringTable.at(1942880508));
            string txtOverInActive = GetValueOrEmpty(attrDic, StringTable.at(1942880461));
            string txtOverClass = GetValueOrEmpty(attrDic, StringTable.at(1942880472));
            string childTxtStyle = GetValueOrEmpty(attrDic, StringTable.at(1942880293));
            string scope = GetValueOrEmpty(attrDic, StringTable.at(1942880310));
            string scopeUnitStyle = GetValueOrEmpty(attrDic, StringTable.at(1942880256));
            string opacity = GetValueOrEmpty(attrDic, "opacity");
            dircul = ValueOrDefault(dircul, "1");
            // The scope default is the same string-table entry that later switches on strip mode
            // and is passed to the script as scopeOn.
            scope = ValueOrDefault(scope, StringTable.at(1942886150));
            opacity = ValueOrDefault(opacity, StringTable.at(1942880275));
            scopeUnitStyle = ValueOrDefault(scopeUnitStyle, StringTable.at(1942880356));
            txtOverInActive = ValueOrDefault(txtOverInActive, StringTable.at(1942880325));
            txtOverClass = ValueOrDefault(txtOverClass, StringTable.at(1942884262));
            childTxtStyle = ValueOrDefault(childTxtStyle, StringTable.at(1942884225));
            childStyle = ValueOrDefault(childStyle, StringTable.at(1942884320));
            // scopeOn always holds that entry, whatever scope is; whether strip mode is actually
            // on goes to the script as the separate boolean in its last argument.
            string scopeOn = StringTable.at(1942886150);
            string txtOverActive = GetValueOrEmpty(attrDic, "txtOverActive");
            string txtOverInStyle = GetValueOrEmpty(attrDic, "txtOverInStyle");
            string txtOverStyle = GetValueOrEmpty(attrDic, StringTable.at(1942882291));
            // Opacity here falls back to 15, then is clamped to 0..100 and converted to a fraction
            // as in the dynamic rotation.
            int opacityInt = ParseIntOrDefault(opacity, 15);
            opacityInt = 0 > opacityInt ? 0 : opacityInt;
            opacityInt = 100 < opacityInt ? 100 : opacityInt;
            double opacityDouble = opacityInt * 1d / 100;
            bool txtOverRun = false;
            int intTxtOverPauseMsec = 0;
            int intTxtOverTime = 0;
            string txtOverLocation = "bottom";
            int intOverOpacity = 0;

            string rand = StringHelper.GetRandomInt32String(6);

            ApplyPagingSettings("txtOverRuleShow", txtOverActive, string.Empty, string.Empty, txtOverInStyle, txtOverStyle, ref intTxtOverPauseMsec, ref intTxtOverTime, ref txtOverLocation, ref intOverOpacity, ref txtOverRun, 500, 3500, "bottom", 0);

            int img1_width = 200;
            int img1_height = 100;
            bool img1_has_width = false;
            bool img1_has_height = false;
            string img1_width_markup = string.Empty;
            string img1_height_markup = string.Empty;

            // img1 sizes are the main slide size and are what the script receives.
            ParsePageArgs(imgSize, ref img1_width, ref img1_height, ref img1_width_markup, ref img1_height_markup,
                ref img1_has_width, ref img1_has_height, width, height);

            // The module width is lower-cased, stripped of "px" and parsed with default 0; "300px"
            // gives 300, and the containers below use width_num + 1, so 301.
            int width_num = ParseIntOrDefault(width.ToLower().Replace("px", string.Empty).Replace("px", string.Empty).Trim(), 0);

            //子节点
            int img_width_sub_int = 200;
            int img_height_sub_int = 100;
            bool img_has_width_sub = false;
            bool img_has_height_sub = false;
            string img_width_sub_markup = string.Empty, img_height_sub_markup = string.Empty;
            // The thumbnail size comes from imgSubSize, adjusted against two string-table values
            // instead of the module dimensions; the width and height markup strings are what the
            // thumbnail image format uses.
            ParsePageArgs(imgSubSize, ref img_width_sub_int, ref img_height_sub_int, ref img_width_sub_markup, ref img_height_sub_markup,
                ref img_has_width_sub, ref img_has_height_sub, StringTable.at(1942884305), StringTable.at(1942884138));

            string imgPathCorrect = string.Empty;
            string tmpVirImgPath = string.Empty;

            int j = 0;
            // The outer container carries the name (live only), the optional style and the module
            // width and height.
            sb.Append(string.Format(StringTable.at(1942884131), !isEdit ? " name=\"divModImgBct_" + rand + "\"" : string.Empty,
                string.IsNullOrEmpty(style) ? string.Empty : " style=\"" + style + "\"", width, height));
            for (int i = 0; i < imgs.Length; i++)
            {
                arr = imgs[i].Split(new char[] { ';' });
                strs[0] = arr.Length > 0 ? arr[0] : string.Empty;
                strs[1] = arr.Length > 1 ? arr[1] : string.Empty;
                strs[2] = arr.Length > 2 ? arr[2] : string.Empty;
                strs[3] = arr.Length > 3 ? arr[3] : string.Empty;
                strs[4] = arr.Length > 4 ? arr[4] : string.Empty;

                strs[2] = UrlHelper.GetUrlCorrect(strs[2]);
                string[] links = BuildHrefParts(strs[2], strs[3], string.Empty, string.Empty);

                imgPathCorrect = strs[0];
                if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(imgPathCorrect)))
                {
                    sb.Append(string.Format(StringTable.at(1942887794)));
                }//if
                else
                {
                    // Existing images are compressed to the main size; j is 0 only for the first
                    // slide, which gets no extra fragment.
                    tmpVirImgPath = context.SysImgTempRelPath;
                    //处理图片
                    CompressImage(dircul, imgPathCorrect, img1_width, img1_height, isSetting, ref tmpVirImgPath);

                    sb.Append(string.Format(StringTable.at(1942881676), j == 0 ? string.Empty : StringTable.at(1942881984)));
                    sb.Append(links[0]);
                    sb.Append(string.Format(StringTable.at(1942884188), IOHelper.GetUrlPath(tmpVirImgPath), string.IsNullOrEmpty(strs[4]) ? string.Empty : " title=\"" + strs[4] + "\"", img1_width, img1_height, rand + StringTable.at(1942881696) + i));
                }//else

                sb.Append(links[1]);
                sb.Append("</div>");

                //div区间
                if (!isEdit)
                {
                    if (j == 0)
                        sbc.Append(string.Format(StringTable.at(1942881676), string.IsNullOrEmpty(txtOverClass) ? string.Empty : " style=\"" + txtOverClass + "\""));
                    else
                        sbc.Append(string.Format(StringTable.at(1942881676), string.IsNullOrEmpty(txtOverInActive) ? string.Empty : " style=\"" + txtOverInActive + "\""));

                    // The same file is checked again and compressed a second time at thumbnail
                    // size, so each thumbnail cell matches the slide at the same position.
                    if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(imgPathCorrect)))
                    {
                        sbc.Append(string.Format(StringTable.at(1942887794)));
                    }//if
                    else
                    {
                        // Reset again because the previous CompressImage call left the main-size
                        // image path in this variable.
                        tmpVirImgPath = context.SysImgTempRelPath;
                        //处理图片
                        CompressImage(dircul, imgPathCorrect, img_width_sub_int, img_height_sub_int, isSetting, ref tmpVirImgPath);

                        // A cell holds the thumbnail image built from the URL, the suffix and the
                        // thumbnail markup, followed by the item title (field 4) styled with
                        // childTxtStyle.
                        sbc.Append(string.Format(StringTable.at(1942884080),
                            string.IsNullOrEmpty(childStyle) ? string.Empty : " style=\"" + childStyle + "\"",
                            string.Format(StringTable.at(1942883841), IOHelper.GetUrlPath(tmpVirImgPath), rand, img_width_sub_markup, img_height_sub_markup, string.Empty),
                            string.IsNullOrEmpty(childTxtStyle) ? string.Empty : " style=\"" + childTxtStyle + "\"",
                            strs[4]));
                    }//else
                    sbc.Append("</div>");
                }//if

                // Edit mode shows only the first slide and builds no thumbnails.
                if (isEdit) break;//只显示第一张

                j++;
            }//for
            sb.Append("</div>");

            if (!isEdit)
            {
                // In strip mode the thumbnails sit in a container followed by a translucent layer
                // using scopeUnitStyle and the clamped opacity, then a fixed closing fragment;
                // otherwise a different container format holds the thumbnails with no layer.
                if (StringTable.at(1942886150) == scope)
                {
                    sb.Append(string.Format(StringTable.at(1942883917), !isEdit ? StringTable.at(1942883814) + rand + "\"" : string.Empty, width_num + 1, height));
                    sb.Append(sbc.ToString());
                    sb.Append("</div>");
                    sb.Append(string.Format(StringTable.at(1942883824), !isEdit ? StringTable.at(1942883679) + rand + "\"" : string.Empty, width_num + 1, height,
                        string.IsNullOrEmpty(scopeUnitStyle) ? string.Empty : " style=\"" + scopeUnitStyle + "\"", opacityDouble, opacityInt));
                    sb.Append(StringTable.at(1942883497));
                }//if
                else
                {
                    sb.Append(string.Format(StringTable.at(1942883466), !isEdit ? StringTable.at(1942883814) + rand + "\"" : string.Empty, width_num + 1, height));
                    sb.Append(sbc.ToString());
                    sb.Append("</div>");
                }//else
            }//if

            if (!isEdit)
            {
                // Besides the sizes and interval, the script gets scopeOn, both cell styles and a
                // boolean telling whether scope matches the strip-mode entry.
                sb.Append(StringHelper.GetJavaScriptCode(string.Format(StringTable.at(1942883529), rand, "$.Any_defaultPluginOption.divWidth", img1_width, img1_height, intTxtOverTime, scopeOn, txtOverInActive, txtOverClass, StringTable.at(1942886150) == scope)));
            }//if
            #endregion
            }
            catch (Exception ex)
            {
                string errInfo = string.Format("创建图片广播发生错误:{0}", ex.Message);

                ILog log = new LogManager();
                log.Append(errInfo, LogLevel.FATAL);
                return isEdit ? "[图片广播]" : string.Empty;
            }//catch

            return sb.ToString();
        }

        /// <summary>
        /// 生成图片最大化广告条
        /// </summary>
        /// <param name="isEdit">是否编辑</param>
        /// <param name="isSetting">是否设置</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        /// <param name="name">模块名称</param>
        /// <param name="title">显示名称</param>
        /// <param name="skin">皮肤</param>
        /// <param name="attrDic">属性集</param>
        /// <param name="parmDic">参数集合</param>
        /// <returns>字符串</returns>
        public string DrawModImgMaxBanner(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            // sbc collects one strip cell per slide and is emitted only when scope is "1".
            StringBuilder sb = new StringBuilder();
            StringBuilder sbc = new StringBuilder();

            try
            {
            #region 属性
            // Same "childs" guard as the other methods.
            if (!(attrDic.Count > 0 && attrDic.ContainsKey("childs")))
            {
                sb.Append(isEdit ? string.Format("[{0}]", GetNodeName("图片极速广告条")) : string.Empty);
                return sb.ToString();
            }//if

            string childs = GetValueOrEmpty(attrDic, "childs");
            string[] arr = null;
            string[] imgs = null;
            string[] strs = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

            GlobalContext context = new GlobalContext();
            imgs = childs.Split(new char[] { '|' });
            string style = GetValueOrEmpty(attrDic, "style");
            string imgSize = GetValueOrEmpty(attrDic, StringTable.at(1942887729));
            string txtOverActive = GetValueOrEmpty(attrDic, "txtOverActive");
            string txtOverInStyle = GetValueOrEmpty(attrDic, "txtOverInStyle");
            string txtOverStyle = GetValueOrEmpty(attrDic, StringTable.at(1942882291));
            string scope = GetValueOrEmpty(attrDic, StringTable.at(1942882178));
            string txtOverInActive = GetValueOrEmpty(attrDic, "txtOverInActive");
            string txtOverClass = GetValueOrEmpty(attrDic, "txtOverClass");
            // Only scope and the two cell styles get defaults here; this method does not read
            // dircul and never calls CompressImage.
            scope = ValueOrDefault(scope, "1");
            txtOverInActive = ValueOrDefault(txtOverInActive, StringTable.at(1942883133));
            txtOverClass = ValueOrDefault(txtOverClass, StringTable.at(1942883072));
            bool txtOverRun = false;
            int intTxtOverPauseMsec = 0;
            int intTxtOverTime = 0;
            string txtOverLocation = "bottom";
            int intOverOpacity = 0;

            string rand = StringHelper.GetRandomInt32String(6);

            // As elsewhere, only intTxtOverTime of these outputs is read later, when the script is
            // built.
            ApplyPagingSettings("txtOverRuleShow", txtOverActive, string.Empty, string.Empty, txtOverInStyle, txtOverStyle, ref intTxtOverPauseMsec, ref intTxtOverTime, ref txtOverLocation, ref intOverOpacity, ref txtOverRun, 500, 3500, "bottom", 0);

            int img_width = 200;
            int img_height = 100;
            bool hasImageWidth = false;
            bool hasImageHeight = false;
            string imageWidthMarkup = string.Empty;
            string imageHeightMarkup = string.Empty;

            ParsePageArgs(imgSize, ref img_width, ref img_height, ref imageWidthMarkup, ref imageHeightMarkup, ref hasImageWidth, ref hasImageHeight, width, height);

            int j = 0;
            string divNoImgName = string.Empty;

            // Items are written from last to first: with three items the order is 2, 1, 0. Ids
            // keep the original index i, while j counts output position, so the first cell (j = 0,
            // styled with txtOverClass) belongs to item 2. In edit mode the break keeps only the
            // last item.
            for (int i = imgs.Length - 1; i >= 0; i--)
            {
                arr = imgs[i].Split(new char[] { ';' });
                strs[0] = arr.Length > 0 ? arr[0] : string.Empty;
                strs[1] = arr.Length > 1 ? arr[1] : string.Empty;
                strs[2] = arr.Length > 2 ? arr[2] : string.Empty;
                strs[3] = arr.Length > 3 ? arr[3] : string.Empty;
                strs[4] = arr.Length > 4 ? arr[4] : string.Empty;

                strs[2] = UrlHelper.GetUrlCorrect(strs[2]);
                // A link is built only when the normalised URL is non-empty; FormatModuleLink gets
                // a string-table format applied to field 3, field 3 itself and the URL.
                string divNoImg = !string.IsNullOrEmpty(strs[2]) ? FormatModuleLink(new string[] { string.Format(StringTable.at(1942883173), strs[3]), strs[3], strs[2] }) : string.Empty;
                divNoImgName = divNoImg;

                // No file check or compression here; the raw path is URL-encoded, and any \, /, ?,
                // = or & left after GetUrlEncode is replaced by its percent escape, so the path
                // goes into the markup as one encoded value. The module height and, on live pages,
                // an id built from the suffix and i are also filled in.
                sb.Append(string.Format(StringTable.at(1942883184),
                    string.IsNullOrEmpty(style) ? string.Empty : " style=\"" + style + "\"",
                    string.Empty,
                    UrlHelper.GetUrlEncode(strs[0]).Replace("\\", "%5C").Replace("/", "%2F").Replace("?", "%3F").Replace("=", "%3D").Replace("&", "%26"),
                    divNoImgName,
                    height,
                    isEdit ? string.Empty : StringTable.at(1942882828) + rand + StringTable.at(1942881696) + i + "\"",
                    string.IsNullOrEmpty(strs[4]) ? string.Empty : " title=\"" + strs[4] + "\""));
                sb.Append("</div>");

                if (!isEdit)
                {
                    if (j == 0)
                        sbc.Append(string.Format(StringTable.at(1942881676), string.IsNullOrEmpty(txtOverClass) ? string.Empty : " style=\"" + txtOverClass + "\""));
                    else
                        sbc.Append(string.Format(StringTable.at(1942881676), string.IsNullOrEmpty(txtOverInActive) ? string.Empty : " style=\"" + txtOverInActive + "\""));
                    // Strip cells get a fixed string-table fragment instead of a number.
                    sbc.Append(StringTable.at(1942882844));
                }//if

                if (isEdit) break;//只显示最后一张

                j++;
            }//for

            // scope "1" wraps the strip cells in a container sized by the module width and height;
            // any other value emits no strip.
            if ((!isEdit) && ("1" == scope))
            {
                sb.Append(string.Format(StringTable.at(1942882926), !isEdit ? StringTable.at(1942882750) + rand + "\"" : string.Empty, width, height));
                sb.Append(sbc.ToString());
                sb.Append("</div>");
            }//if

            if (!isEdit)
            {
                // The script gets the same argument list as the image rotation: suffix, width
                // expression, size, interval, scope and both cell styles.
                sb.Append(StringHelper.GetJavaScriptCode(string.Format(StringTable.at(1942882696), rand, "$.Any_defaultPluginOption.divWidth", img_width, img_height, intTxtOverTime, scope, txtOverInActive, txtOverClass)));
            }//if

            #endregion
            }
            catch (Exception ex)
            {
                // As in the other methods, only the message is logged and edit mode gets a
                // bracketed label.
                string errInfo = string.Format("创建图片极速广告条发生错误:{0}", ex.Message);

                ILog log = new LogManager();
                log.Append(errInfo, LogLevel.FATAL);
                return isEdit ? "[图片极速广告条]" : string.Empty;
            }//catch

            return sb.ToString();
        }
        #endregion
    }
}
