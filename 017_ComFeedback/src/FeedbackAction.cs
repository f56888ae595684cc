using System;
using System.Collections.Generic;
using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_Feedback
{
    /// <summary>
    /// Reads and writes the feedback rows and their contents (feedback, feedback_detail).
    /// </summary>
    public class FeedbackAction
    {
        /// <summary>
        /// The rows of the given ids that exist, in the order given, each with its content at
        /// the same place in items_detail.
        /// </summary>
        public void Get(List<string> ids, ref List<Feedback> items, ref List<FeedbackDetail> items_detail)
        {
            IORM orm = new ORMManager();
            foreach (string id in ids)
            {
                int feedbackId;
                List<Feedback> found = int.TryParse(id, out feedbackId)
                    ? orm.FindBy<Feedback>(DBSource.MAIN, Expression.WhereKeyEqual(feedbackId), null)
                    : new List<Feedback>();
                if (0 != found.Count)
                {
                    List<FeedbackDetail> details = orm.FindBy<FeedbackDetail>(DBSource.MAIN, Expression.WhereEqual("feedbackid", feedbackId), null);
                    items.Add(found[0]);
                    items_detail.Add(0 == details.Count ? new FeedbackDetail(0, feedbackId, string.Empty) : details[0]);
                }
            }
        }

        /// <summary>
        /// Saves the feedback, then its content under the feedback's new id.
        /// </summary>
        public bool Save(Feedback po, FeedbackDetail detail, ref int feedbackId)
        {
            IORM orm = new ORMManager();
            feedbackId = orm.Save<Feedback>(DBSource.MAIN, po);
            detail.FeedbackId = feedbackId;
            orm.Save<FeedbackDetail>(DBSource.MAIN, detail);
            return 0 < feedbackId;
        }

        /// <summary>
        /// Writes every field of the feedback to its row.
        /// </summary>
        public void Update(Feedback po)
        {
            new ORMManager().Update<Feedback>(DBSource.MAIN, po);
        }

        /// <summary>
        /// Marks every feedback read, as viewing each one would: new (0) becomes read (1), and
        /// 2 becomes 3.
        /// </summary>
        public bool SetViewAll()
        {
            try
            {
                IORMSession session = new ORMSessionManager();
                session.BeginTransaction();
                session.UpdateBy<Feedback>(Expression.SetEqual("isview", 3), Expression.WhereEqual("isview", 2));
                session.UpdateBy<Feedback>(Expression.SetEqual("isview", 1), Expression.WhereEqual("isview", 0));
                session.CommitTransaction(DBSource.MAIN);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the feedback of the given ids with their contents; false when none was there.
        /// </summary>
        public bool Delete(List<string> ids)
        {
            try
            {
                IORMSession session = new ORMSessionManager();
                session.BeginTransaction();
                foreach (string id in ids)
                {
                    int feedbackId = int.Parse(id);
                    session.RemoveBy<Feedback>(Expression.WhereKeyEqual(feedbackId));
                    session.RemoveBy<FeedbackDetail>(Expression.WhereEqual("feedbackid", feedbackId));
                }
                return 0 < session.CommitTransaction(DBSource.MAIN);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
