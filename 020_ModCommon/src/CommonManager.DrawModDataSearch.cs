/*
 * Builds the HTML for a search control made of a list part and an input part, both tagged with the
 * same random dropId. Settings come from attrDic and get string-table fallbacks through
 * ValueOrDefault; orderBy and maxNum can also be cleared on purpose. dropType chooses the wrapper
 * template used around buttonSearch and buttonCssClass, and the two inner templates are the same
 * in both branches. Any exception is logged, and only edit mode gets a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Any.Engine;
using Any.Brand;
using Any.Model;
using Any.Core.ORM;
using Any.Core.Service;
using Any.Helper;
using Any.IO;
using Any.Core.Controller;
using Any.Core.UI;
using Any.Core.UI.Controller;

namespace Mod_Common
{
    /// <summary>
    /// 系统模块业务管理器
    /// </summary>
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable
    {
        /// <summary>
        /// 绘制 模块 扩展方法 - 分类搜索
        /// </summary>
        public string DrawModDataSearch(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                #region 参数设置
                // Only an empty dictionary stops rendering here, and the notice is returned in
                // both modes.
                if (attrDic.Count == 0)
                {
                    sb.Append(string.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942891721))));
                    return sb.ToString();
                }
                string dropType = GetValueOrEmpty(attrDic, StringTable.at(1942895894));
                string source = GetValueOrEmpty(attrDic, StringTable.at(1942894695));
                string orderBy = GetValueOrEmpty(attrDic, StringTable.at(1942891734));
                string maxNum = GetValueOrEmpty(attrDic, StringTable.at(1942891559));
                string buttonSearch = GetValueOrEmpty(attrDic, StringTable.at(1942891568));
                string buttonTitle = GetValueOrEmpty(attrDic, StringTable.at(1942895754));
                string linkCssClass = GetValueOrEmpty(attrDic, StringTable.at(1942891548));
                string selectedCssClass = GetValueOrEmpty(attrDic, StringTable.at(1942891625));
                string buttonCssClass = GetValueOrEmpty(attrDic, StringTable.at(1942891638));
                string inputCssClass = GetValueOrEmpty(attrDic, StringTable.at(1942891587));

                // dropId is generated on each call and passed to both templates so that the list
                // and the input refer to the same control.
                string dropId = StringHelper.GetRandomInt32String(6);
                // 用户页面设置参数
                dropType = ValueOrDefault(dropType, StringTable.at(1942886150));
                // A value equal to this table entry is cleared to empty, while an empty value gets
                // the default: orderBy equal to that entry renders as "", and a missing orderBy
                // renders the default.
                orderBy = StringTable.at(1942891437) == orderBy ? string.Empty : ValueOrDefault(orderBy, StringTable.at(1942891430));
                maxNum = StringTable.at(1942891437) == maxNum ? string.Empty : ValueOrDefault(maxNum, StringTable.at(1942891405));
                buttonTitle = ValueOrDefault(buttonTitle, StringTable.at(1942891392));
                linkCssClass = ValueOrDefault(linkCssClass, StringTable.at(1942891493));
                selectedCssClass = ValueOrDefault(selectedCssClass, StringTable.at(1942891515));

                // 获取布局方式
                string divCss = string.Empty, lastDivCss = string.Empty;
                string styleCss = string.Empty;
                // source is split into divCss, lastDivCss and styleCss; only the first two reach
                // the templates.
                SplitPipeFields(isEdit, source, ref divCss, ref lastDivCss, ref styleCss);
                #endregion

                #region 页面生成代码
                // The branches differ only in the wrapper template around buttonSearch and
                // buttonCssClass.
                if (StringTable.at(1942886158) == dropType)
                {
                    sb.Append(string.Format(StringTable.at(1942895712), buttonSearch));
                    // The list part receives dropId, buttonTitle, orderBy, the layout classes and
                    // the link and selected classes.
                    sb.Append(string.Format(StringTable.at(1942891465), dropId, buttonTitle, orderBy, divCss, lastDivCss, linkCssClass, selectedCssClass));
                    sb.Append(StringTable.at(1942886932));
                    sb.Append(string.Format(StringTable.at(1942895712), buttonCssClass));
                    // The input part receives the same dropId together with the input class,
                    // maxNum, the layout classes and orderBy.
                    sb.Append(string.Format(StringTable.at(1942891223), dropId, inputCssClass, maxNum, divCss, lastDivCss, orderBy));
                    sb.Append(StringTable.at(1942886932));
                }
                else
                {
                    sb.Append(string.Format(StringTable.at(1942895187), buttonSearch));
                    sb.Append(string.Format(StringTable.at(1942891465), dropId, buttonTitle, orderBy, divCss, lastDivCss, linkCssClass, selectedCssClass));
                    sb.Append(StringTable.at(1942886932));
                    sb.Append(string.Format(StringTable.at(1942895187), buttonCssClass));
                    sb.Append(string.Format(StringTable.at(1942891223), dropId, inputCssClass, maxNum, divCss, lastDivCss, orderBy));
                    sb.Append(StringTable.at(1942886932));
                }
                #endregion

                return sb.ToString();
            }
            catch (Exception ex)
            {
                // The exception message is logged at error level, and view mode gets an empty
                // string.
                string errorInfo = string.Format(StringTable.at(1942891097), ex.Message);
                ILog log = new LogManager();
                log.Append(errorInfo, LogLevel.Error);

                return isEdit ? StringTable.at(1942890933) : string.Empty;
            }
        }
    }
}
