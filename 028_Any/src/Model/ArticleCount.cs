/*
 * Holds one row of the article_count table: an identity Id, a CatalogId and a Count. Setters only
 * store values, with no checks and no change notification, so any int, including negatives, is
 * accepted. The two constructors differ only in which values they set.
 */
using System;
using Any.Attribute;
namespace Any.Model
{
	/// <summary>
	/// 文章统计实体
	/// </summary>
	[Serializable()]
	[DbTable(
		@"[
			{'Version':'1.0.0.0','Name':'article_count','Key':'id','ForeignKey':''}
			]")]
	public class ArticleCount : DbBase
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
			set 
			{
				_Id=value;
			}
		}

		private int _CatalogId;
		/// <summary>
		/// 目录编号
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'catalogid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int CatalogId
		{
			get { return _CatalogId; }
			set 
			{
				_CatalogId=value;
			}
		}

		private int _Count;
		/// <summary>
		/// 统计数
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'count','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int Count
		{
			get { return _Count; }
			set 
			{
				_Count=value;
			}
		}
		public ArticleCount() { }
		public ArticleCount(int id, int catalogId, int count) {
			this.Id = id;
			this.CatalogId = catalogId;
			this.Count = count;
		}
		public override string ToString() {
			// Id, CatalogId and Count fill the format's placeholders by position, in that order.
			return string.Format(a.y(-1483558919),Id,CatalogId,Count);
		}
		public override string ToCreateString()
		{
			return a.y(-1483557108).ToLower();
		}
	}
}
