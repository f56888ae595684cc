namespace Any.Com
{
    /// <summary>
    /// The admin stage that frames a plugin's pages: the page with its bars and language map,
    /// the grid page and the modal windows. 022's Com_WebStage.WebStageManager implements it.
    /// </summary>
    public interface IWebStage
    {
        /// <summary>The page with the plugin's language map and its tool bar.</summary>
        string GetHtmlWithToolBar(string pluginName, string htmlHead, string htmlBody);

        /// <summary>The grid page with the plugin's language map and both its bars.</summary>
        string GetHtmlForWebGridInit(string pluginName, string title, bool isControlHide, int sourceTotalCount, string addHeadHtml, string addJs, string addJsSync, string addJsDelay);

        /// <summary>The modal window's markup.</summary>
        string GetModelWin(ModelWin win);

        /// <summary>The modal window's markup; with isRandom its form name and ids get a random number.</summary>
        string GetModelWinRandom(ModelWin win, bool isRandom);
    }
}
