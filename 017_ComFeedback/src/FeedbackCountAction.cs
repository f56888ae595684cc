using System.Collections.Generic;
using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_Feedback
{
    /// <summary>
    /// The number of feedback kept for each catalog (feedback_count).
    /// </summary>
    public class FeedbackCountAction
    {
        /// <summary>
        /// The number kept for the catalog; 0 when none is kept.
        /// </summary>
        public int Get(int catalogId)
        {
            List<FeedbackCount> rows = new ORMManager().FindBy<FeedbackCount>(DBSource.MAIN, Expression.WhereEqual("catalogid", catalogId), null);
            return 0 == rows.Count ? 0 : rows[0].Count;
        }

        /// <summary>
        /// Counts the catalog's feedback and keeps the number.
        /// </summary>
        public void Save(int catalogId)
        {
            IORM orm = new ORMManager();
            int count = orm.FindCountBy<Feedback>(DBSource.MAIN, Expression.WhereEqual("catalogid", catalogId));
            if (0 == orm.UpdateBy<FeedbackCount>(DBSource.MAIN, Expression.SetEqual("count", count), Expression.WhereEqual("catalogid", catalogId)))
            {
                orm.Save<FeedbackCount>(DBSource.MAIN, new FeedbackCount(0, catalogId, count));
            }
        }

        /// <summary>
        /// Drops the number kept for the catalog.
        /// </summary>
        public void Remove(int catalogId)
        {
            new ORMManager().RemoveBy<FeedbackCount>(DBSource.MAIN, Expression.WhereEqual("catalogid", catalogId));
        }
    }
}
