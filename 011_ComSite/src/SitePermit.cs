namespace Com_Site
{

    /// <summary>
    /// Every check returns true once the permit proxy (PermissionProcessor, see SiteManager) lets the
    /// call through, which it does only for a signed-in user whose role holds the right.
    /// </summary>
    public class SitePermit : ISitePermit
    {
        public SitePermit()
        {
        }

        public bool Browse()
        {
            return true;
        }

        public bool Create()
        {
            return true;
        }

        public bool Modify()
        {
            return true;
        }

        public bool Delete()
        {
            return true;
        }
    }
}
