using Any.Core.ORM;

namespace Mod_Common
{
    /// <summary>
    /// A built query: the conditions and the order the list modules hand to the ORM.
    /// </summary>
    public class SqlBase
    {
        public WhereList Wheres { get; set; }

        public OrderList Orders { get; set; }
    }
}
