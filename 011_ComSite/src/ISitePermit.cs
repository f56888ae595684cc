/*
 * Declares four yes-or-no permission checks: browse, create, delete and modify.
 */
namespace Com_Site
{

    public interface ISitePermit
    {
        bool Browse();
        bool Create();
        bool Delete();
        bool Modify();
    }
}
