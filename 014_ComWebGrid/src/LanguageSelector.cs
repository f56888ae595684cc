/*
 * Holds the translated labels for the web grid in a static list shared by every LanguageSelector
 * instance. The constructor that takes a language code rebuilds the Chinese and English lists and
 * points the shared list at one of them, while the parameterless constructor changes nothing.
 * GetLangNodes returns whatever list was set last, which stays empty until a language is chosen.
 */
using System;

using Any.Helper;

using Any.Engine;
using Any;

namespace Com_WebGrid;

/// <summary>
/// 语言包属性 container
/// </summary>
internal sealed class LanguageSelector
{
    //属性
    //将所需语言包属性，采用有序表（类似下标从0开始的数组）存储
    private static LangList langNodes = new LangList();

    //多语言版集合
    private LangList LangNodeCN = new LangList();
    /// <summary>
    /// The per-instance lists live only long enough for the constructor to pick one of them.
    /// </summary>
    private LangList LangNodeEN = new LangList();

    #region 构造函数 new LanguageSelector() new LanguageSelector(lang)

    /// <summary>
    /// 使用当前已选语言包
    /// </summary>
    public LanguageSelector()
    {
    }

    /// <summary>
    /// 构造语言包
    /// </summary>
    /// <param name="lang">CN或EN</param>
    public LanguageSelector(string lang)
    {
        //组织数据
        try
        {
            // Both lists are rebuilt on every construction with a language code and hold the same
            // seven keys.
            this.LangNodeCN.Add(new LangNode("ComName_WebGrid", "WebGrid插件"));
            this.LangNodeCN.Add(new LangNode("Reset", "文件未找到"));
            this.LangNodeCN.Add(new LangNode("Thumbs", "文件未找到"));
            this.LangNodeCN.Add(new LangNode("ImgList", "垃圾代码资源文件"));
            this.LangNodeCN.Add(new LangNode("Infomation", "音频文件"));
            this.LangNodeCN.Add(new LangNode("Upload", "压缩文件"));
            this.LangNodeCN.Add(new LangNode("List", "文件夹"));

            this.LangNodeEN.Add(new LangNode("ComName_WebGrid", "WebGrid Plugin"));
            this.LangNodeEN.Add(new LangNode("Reset", "file not find"));
            this.LangNodeEN.Add(new LangNode("Thumbs", "Thumbs"));
            this.LangNodeEN.Add(new LangNode("ImgList", "rubbish code source file"));
            this.LangNodeEN.Add(new LangNode("Infomation", "Infomation"));
            this.LangNodeEN.Add(new LangNode("Upload", "Upload"));
            this.LangNodeEN.Add(new LangNode("List", "List"));
            // The match ignores case, so 'en' selects English; any other value, including 'CN',
            // selects Chinese.
            switch (lang.ToUpper())
            {
                case "EN":
                    langNodes = this.LangNodeEN;
                    break;
                default:
                    langNodes = this.LangNodeCN;
                    break;
            }
        }
        catch (Exception ex)
        {
            // A null lang fails at ToUpper, and that failure is rethrown here with only its
            // message kept.
            throw new Exception("读取多语言异常：{0}".FormatStr(ex.Message));
        }
    }
    #endregion
    //方法
    #region 获取语言包属性列表 GetLangNodes()
    /// <summary>
    /// 语言节点属性列表
    /// </summary>
    /// <returns></returns>
    public LangList GetLangNodes()
    {
        // The shared list is returned as is, so callers see the language from the most recent
        // SetCulture call.
        return langNodes;
    }
    #endregion

}
