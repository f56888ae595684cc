/*
 * Supplies this plugin's language text. SetCulture hands a language code to CultureLangService.
 * GetNodeName looks up one language node by key in the list that CultureLangService returns.
 * GetNodeList returns that whole list. NodeKeyHolder carries the key being searched for, so the
 * lookup can match against it.
 */
using System;
using Any;
using Any.Com;
using Any.Engine;

namespace Com_MemberOrder
{
    /// <summary>
    /// 会员订单管理器 --语言包
    /// </summary>
    public partial class MemberOrderManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        /// <summary>
        /// 设置当前语言
        /// </summary>
        /// <param name="lang"></param>
        public void SetCulture(string lang)
        {
            // Only the constructor runs here. The instance is discarded, so any effect of setting
            // the language comes from constructing it.
            new CultureLangService(lang);
        }

        /// <summary>
        /// 获取节点名
        /// </summary>
        /// <param name="nodeKey"></param>
        /// <returns></returns>
        public string GetNodeName(string nodeKey)
        {
            NodeKeyHolder holder = new NodeKeyHolder();
            // The key is stored on the holder because List.Find below takes holder.IsKey as its
            // match and gets no key argument.
            holder.nodeKey = nodeKey;
            try
            {
                CultureLangService langService = new CultureLangService();
                // An empty list skips Find and gives null. Null, whether from an empty list or
                // from no match, becomes an empty string.
                LangNode node = langService.GetList().Count != 0 ? langService.GetList().Find(holder.IsKey) : null;

                return node == null ? string.Empty : node.Name;
            }
            catch
            {
                // Any failure in the lookup becomes a new Exception whose message is a
                // StringTable.al format filled with the key.
                throw new Exception(string.Format(StringTable.al(-2081714190), holder.nodeKey));
            }
        }

        /// <summary>
        /// 获取节点集合
        /// </summary>
        /// <returns>节点集合</returns>
        public LangList GetNodeList()
        {
            CultureLangService langService = new CultureLangService();
            return langService.GetList();
        }

        private sealed partial class NodeKeyHolder
        {
            public string nodeKey;
        }
    }
}
