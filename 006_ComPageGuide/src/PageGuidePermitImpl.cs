namespace Com_PageGuide
{
    /// <summary>
    /// 后台向导 权限: the permit behind PageGuideManager's proxy. Each right is granted here; the
    /// proxy's PermissionProcessor refuses it first when the user's role does not hold it.
    /// </summary>
    public class PageGuidePermitImpl : IPageGuidePermit
    {
        public bool Browse()
        {
            return true;
        }

        public bool Save()
        {
            return true;
        }
    }
}
