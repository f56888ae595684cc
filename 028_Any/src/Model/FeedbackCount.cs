/*
 * Holds a per-catalog feedback count row for the feedback_count table: an id, a catalog id and a
 * count, each with a DbField attribute text. Unlike Feedback it extends DbBase directly, so it has
 * no change tracking or PropertyChanged event, and its setters store values without checks.
 */
using System;
using Any.Model;
using Any.Attribute;

namespace Any.Model
{
    /// <summary>
    /// 留言分类统计
    /// </summary>
    [Serializable()]
    [DbTable(@"[
			{'Version':'1.0.0.0','Name':'feedback_count','Key':'id','ForeignKey':''}
			]"
		)]
    public class FeedbackCount : DbBase
    {

        public FeedbackCount()
        {

        }

        public FeedbackCount(int id, int catalogId, int count)
        {
            this.Id = id;
            this.CatalogId = catalogId;
            this.Count = count;
        }

        private int _Id;
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]"
		)]
        public virtual int Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
            }
        }

        private int _CatalogId;
        /// <summary>
        /// 栏目编号
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'catalogid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]"
		)]
        public virtual int CatalogId
        {
            get { return _CatalogId; }
            set
            {
                // There is no positive check here, unlike Feedback.CatalogId, so 0 or negative ids
                // are stored as given.
                _CatalogId = value;
            }
        }

        private int _Count;
        /// <summary>
        /// 留言数量
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'count','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]"
		)]
        public virtual int Count
        {
            get { return _Count; }
            set
            {
                _Count = value;
            }
        }

        /// <summary>
        /// Joins the three values with commas and no labels; Id 3, CatalogId 7 and Count 12 give
        /// "3,7,12".
        /// </summary>
        public override string ToString()
        {
            return string.Format(@"{0},{1},{2}"
                , Id
                , CatalogId
                , Count
                );
        }

        /// <summary>
        /// Fixed DDL with all three columns not null and id as the identity column.
        /// </summary>
        public override string ToCreateString()
        {
            return @"create table feedback_count
(
id int identity (1,1) not null,
catalogid int not null,
count int not null
)".ToLower();
        }

    }

   
}
