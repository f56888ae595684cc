using System;
using Any.Engine;

namespace Com_MemberOrder
{
    /// <summary>
    /// The member orders' texts. A culture once chosen holds for every later instance; until one
    /// is chosen the texts are Chinese.
    /// </summary>
    public class CultureLangService
    {
        private static LangList _List = null;

        public CultureLangService()
        {
            if (null == _List)
            {
                _List = GetList(string.Empty);
            }
        }

        /// <summary>
        /// Chooses the culture: English for "en" or "en-US", Chinese for any other.
        /// </summary>
        public CultureLangService(string lang)
        {
            _List = GetList(lang);
        }

        /// <summary>
        /// The texts of the chosen culture.
        /// </summary>
        public LangList GetList()
        {
            return _List;
        }

        private static LangList GetList(string lang)
        {
            bool en = null != lang && lang.StartsWith("en", StringComparison.OrdinalIgnoreCase);
            LangList list = new LangList();
            list.Add(new LangNode("MemberOrder", en ? "Member orders" : "会员订单"));
            return list;
        }
    }
}
