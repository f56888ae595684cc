/*
 * Implements the four permission checks by returning true for every one; nothing is read, so every
 * instance answers the same way.
 */
namespace Com_Site
{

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
