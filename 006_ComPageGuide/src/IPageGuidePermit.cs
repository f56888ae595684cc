namespace Com_PageGuide
{
    /// <summary>
    /// 后台向导 权限: the rights PageGuideManager asks for through its permit proxy.
    /// </summary>
    public interface IPageGuidePermit
    {
        /// <summary>
        /// 浏览: may open the wizard page.
        /// </summary>
        bool Browse();

        /// <summary>
        /// 保存: may run the checks.
        /// </summary>
        bool Save();
    }
}
