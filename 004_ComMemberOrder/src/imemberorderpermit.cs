/*
 * Declares four yes-or-no checks: browse, create, delete and modify.
 */
namespace Com_MemberOrder
{
    using System.Runtime.CompilerServices;

    public interface IMemberOrderPermit
    {
        bool Browse();
        bool Create();
        bool Delete();
        bool Modify();
    }
}
