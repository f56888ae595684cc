/*
 * Holds the content belonging to one feedback row in the feedback_detail table. Its DbTable text
 * names feedbackid as the foreign key, matching the FeedbackId property, and Feedback reaches it
 * through its Detail property. It extends DbBase directly, so its setters only store values, with
 * no change tracking.
 */
using System;
using Any.Model;
using Any.Attribute;

namespace Any.Model
{
    /// <summary>
    /// 留言明细
    /// </summary>
    [Serializable()]
    [DbTable(@"[
		{'Version':'1.0.0.0','Name':'feedback_detail','Key':'id','ForeignKey':'feedbackid'}
		]"
    )]
    public class FeedbackDetail : DbBase
    {

        public FeedbackDetail()
        {

        }

        /// <summary>
        /// Plain assignments in parameter order; no value is validated, so a feedbackId of 0 is
        /// accepted.
        /// </summary>
        public FeedbackDetail(int id, int feedbackId, string content)
        {
            this.Id = id;
            this.FeedbackId = feedbackId;
            this.Content = content;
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

        private int _FeedbackId;
        /// <summary>
        /// 留言编号
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'feedbackid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]"
		)]
        public virtual int FeedbackId
        {
            get { return _FeedbackId; }
            set
            {
                _FeedbackId = value;
            }
        }

        /// <summary>
        /// Mapped as a text column with length 0 in the attribute, and the DDL allows null.
        /// </summary>
        private string _Content;
        /// <summary>
        /// 内容
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'content','Type':'text','Lenght':0,'IsIdentity':false,'IsUnique':false}
			]"
		)]
        public virtual string Content
        {
            get { return _Content; }
            set
            {
                _Content = value;
            }
        }


        /// <summary>
        /// Joins the id, feedback id and content with commas and no labels: FeedbackDetail(1, 5,
        /// "hi") gives "1,5,hi".
        /// </summary>
        public override string ToString()
        {
            return string.Format(@"{0},{1},{2}"
                , Id
                , FeedbackId
                , Content
                );
        }

        public override string ToCreateString()
        {
            return @"create table feedback_detail
(
id int identity (1,1) not null,
feedbackid int not null,
content text null
)".ToLower();
        }
    }

  
}
