/*
 * Holds the file viewer's language choice: the culture constructor builds one-node English and
 * Chinese lists carrying the plugin's name and stores the chosen one in a static field, so the
 * choice outlives the instance and is shared by all of them.
 */
using System;
using Any;
using Any.Helper;
using Any.Engine;
using Com_FileViewer;

/// <summary>
/// 文件查看器 语言管理器
/// </summary>
internal sealed partial class LangSelector
{
    /// <summary>
    /// 语言集合
    /// </summary>
    private static LangList m_List = new LangList();
    /// <summary>
    /// Instance fields rebuilt on each construction, so each list holds exactly one node.
    /// </summary>
    private LangList m_ListEn = new LangList();
    private LangList m_ListCn = new LangList();
    /// <summary>
    /// 构造函数
    /// </summary>
    public LangSelector()
    {
        
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="lang"></param>
    public LangSelector(string lang)
    {
        try
        {
            m_ListEn.Add(new LangNode(AnyConstString.PLUGIN_KEY_FILEVIEWER, FileViewerEn.FILEVIEWER_NAME));
            m_ListCn.Add(new LangNode(AnyConstString.PLUGIN_KEY_FILEVIEWER, FileViewerCn.FILEVIEWER_NAME));

            // Matching ignores case through ToUpper; any other culture falls back to English, and
            // a null lang throws inside the try.
            switch (lang.ToUpper())
            {
                case AnyConstString.CULTURE_EN:
                    m_List = m_ListEn;
                    break;
                case AnyConstString.CULTURE_ZH_CN:
                    m_List = m_ListCn;
                    break;
                default:
                    m_List = m_ListEn;
                    break;
            }
        }
        catch (Exception ex)
        {
            // Any failure is rethrown with the Chinese error template filled with the original
            // message.
            throw new Exception(string.Format(FileViewerCn.DEAL_LANGUAGE_ERROR, ex.Message));
        }
    }

}
