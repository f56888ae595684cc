using System;
using System.Collections.Generic;
using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_Article
{
    /// <summary>
    /// Reads and writes the articles and their details (one detail row per article, found by its
    /// articleid). A write that changes how many articles a catalog holds refreshes that
    /// catalog's count.
    /// </summary>
    public class ArticleResult
    {
        private readonly IORM _Orm = new ORMManager();

        /// <summary>
        /// Saves the article and its detail; refId gets the article's new id.
        /// </summary>
        public bool Create(Article article, ArticleDetail articleDetail, ref int refId)
        {
            int id = _Orm.Save(DBSource.Main, article);
            try
            {
                articleDetail.ArticleId = id;
                _Orm.Save(DBSource.Main, articleDetail);
            }
            catch
            {
                _Orm.RemoveBy<Article>(DBSource.Main, Expression.WhereKeyEqual(id));
                throw;
            }
            refId = id;
            new ArticleCountResult().RefreshCount(article.CatalogId);
            return true;
        }

        /// <summary>
        /// Writes what the edit window changes: the article's catalog, title and its style, links,
        /// images, order, comment switch, editor and the creation time when one is given, and the
        /// whole detail. Who created it, its counters and its audit stay.
        /// </summary>
        public bool Modify(Article article, ArticleDetail articleDetail)
        {
            Article model = Find(article.Id);
            if (null == model)
            {
                return false;
            }
            int oldCatalogId = model.CatalogId;
            model.CatalogId = article.CatalogId;
            model.Title = article.Title;
            model.ShortTitle = article.ShortTitle;
            model.TitleColor = article.TitleColor;
            model.IsTitleBold = article.IsTitleBold;
            model.IsTitleItalic = article.IsTitleItalic;
            model.IsTitleUnderline = article.IsTitleUnderline;
            model.TitleUrl = article.TitleUrl;
            model.Image = article.Image;
            model.ImageUrl = article.ImageUrl;
            model.Sort = article.Sort;
            model.IsDenyReview = article.IsDenyReview;
            model.EditId = article.EditId;
            model.EditName = article.EditName;
            model.EditTime = article.EditTime;
            if (0 != article.CreateTime)
            {
                model.CreateTime = article.CreateTime;
            }
            _Orm.Update(DBSource.Main, model);
            ArticleDetail detail = FindDetail(article.Id);
            articleDetail.ArticleId = article.Id;
            if (null == detail)
            {
                _Orm.Save(DBSource.Main, articleDetail);
            }
            else
            {
                articleDetail.Id = detail.Id;
                _Orm.Update(DBSource.Main, articleDetail);
            }
            RefreshCounts(oldCatalogId, model.CatalogId);
            return true;
        }

        /// <summary>
        /// The articles of the ids that are there, and the detail of each (an empty one where it
        /// is missing), in the same order.
        /// </summary>
        public void GetList(List<string> ids, ref List<Article> lists, ref List<ArticleDetail> listResults)
        {
            foreach (string id in ids)
            {
                Article model = Find(int.Parse(id));
                if (null != model)
                {
                    lists.Add(model);
                    listResults.Add(FindDetail(model.Id) ?? new ArticleDetail());
                }
            }
        }

        /// <summary>
        /// The article of the first id, or null.
        /// </summary>
        public Article GetModel(List<string> ids)
        {
            return 0 == ids.Count ? null : Find(int.Parse(ids[0]));
        }

        public bool UpdateModel(Article article)
        {
            return 0 < _Orm.Update(DBSource.Main, article);
        }

        /// <summary>
        /// Moves the articles to the catalog.
        /// </summary>
        public bool UpdateModel(List<string> ids, long catalogID)
        {
            List<int> catalogs = GetCatalogIds(ids);
            int rows = _Orm.UpdateBy<Article>(DBSource.Main, Expression.SetEqual("catalogid", (int)catalogID), WhereIds("id", ids));
            catalogs.Add((int)catalogID);
            RefreshCounts(catalogs.ToArray());
            return 0 < rows;
        }

        public bool UpdateModelAudit(List<string> ids)
        {
            return 0 < _Orm.UpdateBy<Article>(DBSource.Main, Expression.SetEqual("isaudit", 1), WhereIds("id", ids));
        }

        /// <summary>
        /// Deletes the articles with their details, together.
        /// </summary>
        public bool DeleteModel(List<string> ids)
        {
            List<int> catalogs = GetCatalogIds(ids);
            IORMSession session = new ORMSessionManager();
            session.BeginTransaction();
            session.RemoveBys<ArticleDetail>(WhereIds("articleid", ids));
            session.RemoveBys<Article>(WhereIds("id", ids));
            int rows = session.CommitTransaction(DBSource.Main);
            RefreshCounts(catalogs.ToArray());
            return 0 < rows;
        }

        /// <summary>
        /// Saves a copy of the article and its detail; its title is the name with the article's
        /// title put in for {0}.
        /// </summary>
        public void Copy(int articleID, string name)
        {
            Article model = Find(articleID);
            if (null == model)
            {
                throw new KeyNotFoundException(articleID.ToString());
            }
            ArticleDetail detail = FindDetail(articleID);
            model.Title = string.Format(name, model.Title);
            int refId = 0;
            Create(model, detail ?? new ArticleDetail(), ref refId);
        }

        private Article Find(int id)
        {
            return _Orm.FindBy<Article>(DBSource.Main, Expression.WhereKeyEqual(id), null).Find(a => true);
        }

        private ArticleDetail FindDetail(int articleId)
        {
            return _Orm.FindBy<ArticleDetail>(DBSource.Main, Expression.WhereEqual("articleid", articleId), null).Find(d => true);
        }

        private List<int> GetCatalogIds(List<string> ids)
        {
            return _Orm.FindBys<Article>(DBSource.Main, WhereIds("id", ids), null).ConvertAll(a => a.CatalogId);
        }

        private static void RefreshCounts(params int[] catalogIds)
        {
            ArticleCountResult counts = new ArticleCountResult();
            foreach (int catalogId in new HashSet<int>(catalogIds))
            {
                counts.RefreshCount(catalogId);
            }
        }

        /// <summary>
        /// Rows whose field is one of the ids (numbers).
        /// </summary>
        private static WhereList WhereIds(string field, List<string> ids)
        {
            if (0 == ids.Count)
            {
                return WhereList.Begin(Expression.WhereDefine("1=0"));
            }
            WhereList where = WhereList.Begin(Expression.WhereEqual(field, int.Parse(ids[0])));
            for (int i = 1; i < ids.Count; i++)
            {
                where.Or(Expression.WhereEqual(field, int.Parse(ids[i])));
            }
            return where;
        }
    }
}
