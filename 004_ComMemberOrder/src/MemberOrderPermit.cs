/*
 * Grants every permission: each of the four checks returns true unconditionally, so browse,
 * create, delete and modify are always allowed.
 */
namespace Com_MemberOrder
{
    public class MemberOrderPermit : IMemberOrderPermit
    {
        public MemberOrderPermit()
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

        public bool Delete()
        {
            return true;
        }

        public bool Modify()
        {
            return true;
        }
    }
}
