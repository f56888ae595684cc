using System.Collections.Generic;

namespace Any.Com
{
    /// <summary>
    /// The file grid: its page and the rows of one page of files. 014's
    /// Com_WebGrid.WebGridManager implements it.
    /// </summary>
    public interface IWebGrid
    {
        /// <summary>The grid page with its bar.</summary>
        string GetWebGridHtml(string title, bool isControlHide, int sourceTotalCount, string addHeadHtml, string addJs, string addJsSync, string addJsDelay);

        /// <summary>
        /// One page of rows (a FileResult of T) for the files named, with thumbnails of the images;
        /// addParam comes back as given.
        /// </summary>
        TReturn GetWebGridPageHtml<T, TReturn>(bool isImageModeOn, List<string> sourcePageIDs, List<string> sourcePageNames, List<string> sourcePageExts, List<List<string>> sourcePageValues, int sourceTotalCount, int pageIndex, int pageSize, T addParam)
            where TReturn : class
            where T : class;
    }
}
