/*
 * Holds the extended fields of an article in the article_detail table, whose DbTable entry names
 * articleid as the foreign key and so ties each row to an Article through the ArticleId property.
 * Setters store values without change notification, and only ArticleId and Content check their
 * input. The full constructor assigns through the setters in parameter order, so an invalid
 * articleId throws before any text field is set. The parameterless constructor skips every check.
 */
using System;
using Any.Attribute;
namespace Any.Model
{
	/// <summary>
	/// 文章属性实体
	/// </summary>
	[Serializable()]
	[DbTable(
		@"[
			{'Version':'1.0.0.0','Name':'article_detail','Key':'id','ForeignKey':'articleid'}
			]")]
	public class ArticleDetail : DbBase
	{
		private int _Id;
		/// <summary>
		/// 编号
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
		public virtual int Id
		{
			get { return _Id; }
			set { _Id=value;}
		}

		private int _ArticleId;
		/// <summary>
		/// 创建者文章编号
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'articleid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int ArticleId
		{
			get { return _ArticleId; }
			set
			{
				// 0 and negatives throw, so 1 is the smallest value accepted. Id, the identity
				// column, takes any value by contrast.
				if(0>=value){
					throw new Exception("文章属性编号未指定");
				}
				_ArticleId=value;
			}
		}

		private string _SubTitle;
		/// <summary>
		/// 副标题
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'subtitle','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string SubTitle
		{
			get { return _SubTitle; }
			set 
			{
				_SubTitle=value;
			}
		}

		private string _Author;
		/// <summary>
		/// 作者
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'author','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Author
		{
			get { return _Author; }
			set 
			{
				_Author=value;
			}
		}

		private string _Source;
		/// <summary>
		/// 来源
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'source','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Source
		{
			get { return _Source; }
			set 
			{
				_Source=value;
			}
		}

		private string _Copyright;
		/// <summary>
		/// 版权信息
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'copyright','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Copyright
		{
			get { return _Copyright; }
			set 
			{
				_Copyright=value;
			}
		}

		private string _Keywords;
		/// <summary>
		/// 关键字
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'keywords','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Keywords
		{
			get { return _Keywords; }
			set 
			{
				_Keywords=value;
			}
		}

		private string _Summary;
		/// <summary>
		/// 内容摘要
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'summary','Type':'varchar','Lenght':200,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Summary
		{
			get { return _Summary; }
			set 
			{
				_Summary=value;
			}
		}

		private string _EditNote;
		/// <summary>
		/// 修改日志
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'editnote','Type':'varchar','Lenght':200,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string EditNote
		{
			get { return _EditNote; }
			set 
			{
				_EditNote=value;
			}
		}

		private string _Content;
		/// <summary>
		/// 内容
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'content','Type':'text','Lenght':2000,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Content
		{
			get { return _Content; }
			set
			{
				// Null and "" are rejected before the length test, which would otherwise throw a
				// NullReferenceException on a null string.
				if(string.IsNullOrEmpty(value)){
					throw new Exception("文章属性内容未输入");
				}
				// The test is 5 >= Length, so five characters are still rejected: "abcde" throws
				// and "abcdef" is the shortest content stored. The DbField length of 2000 is not
				// enforced here.
				if(5>=value.Length){
					throw new Exception("内容字符数最少为5个字符");
				}
				_Content=value;
			}
		}
		/// <summary>
		/// The article this detail belongs to (same as ArticleId).
		/// </summary>
		public int LinkId { get { return ArticleId; } }

		/// <summary>
		/// Runs no setter, so ArticleId stays 0 and Content stays null until assigned, values the
		/// setters themselves would refuse.
		/// </summary>
		public ArticleDetail() { }
		public ArticleDetail(int id, int articleId, string subTitle, string author, string source, string copyright, string keywords, string summary, string editNote, string content) {
			this.Id = id;
			this.ArticleId = articleId;
			this.SubTitle = subTitle;
			this.Author = author;
			this.Source = source;
			this.Copyright = copyright;
			this.Keywords = keywords;
			this.Summary = summary;
			this.EditNote = editNote;
			this.Content = content;
		}
		public override string ToString() {
			// Ten arguments, Id to Content, fill the placeholders by position, so adding a
			// property mid-list shifts every later index.
			return string.Format(a.y(-1483557844),Id,ArticleId,SubTitle,Author,Source,Copyright,Keywords,Summary,EditNote,Content);
		}
		public override string ToCreateString()
		{
			return a.y(-1483557972).ToLower();
		}
	}
}
