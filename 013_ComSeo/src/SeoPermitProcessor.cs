namespace Com_Seo
{
    /// <summary>
    /// SEO优化工具 权限: the permit behind SeoManager's proxy. Each right is granted here; the
    /// proxy's PermissionProcessor refuses it first when the user's role does not hold it.
    /// </summary>
    public class SeoPermitProcessor : ISeoPermit
    {
        /// <summary>
        /// 浏览
        /// </summary>
        public bool Browse()
        {
            return true;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public bool Save()
        {
            return true;
        }
    }
}
