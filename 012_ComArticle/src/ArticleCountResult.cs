using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_Article
{
    /// <summary>
    /// The number of articles kept for each catalog (one ArticleCount row per catalog), read by
    /// the catalog tree and the other parts.
    /// </summary>
    public class ArticleCountResult
    {
        private readonly IORM _Orm = new ORMManager();

        /// <summary>
        /// The kept number of the catalog's articles; 0 when none is kept.
        /// </summary>
        public int GetModel(int catalogId)
        {
            ArticleCount model = _Orm.FindBy<ArticleCount>(DBSource.Main, Expression.WhereEqual("catalogid", catalogId), null).Find(c => true);
            return null == model ? 0 : model.Count;
        }

        /// <summary>
        /// Counts the catalog's articles again and keeps the number.
        /// </summary>
        public void RefreshCount(int catalogId)
        {
            int count = _Orm.FindCountBy<Article>(DBSource.Main, Expression.WhereEqual("catalogid", catalogId));
            IORMSession session = new ORMSessionManager();
            session.BeginTransaction();
            session.RemoveBy<ArticleCount>(Expression.WhereEqual("catalogid", catalogId));
            session.Save(new ArticleCount(1, catalogId, count));
            session.CommitTransaction(DBSource.Main);
        }

        public void RemoveCount(int catalogId)
        {
            _Orm.RemoveBy<ArticleCount>(DBSource.Main, Expression.WhereEqual("catalogid", catalogId));
        }
    }
}
