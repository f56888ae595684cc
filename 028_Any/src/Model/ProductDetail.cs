/*
 * Maps the product_detail table, which holds the long-text part of a product and which Product
 * exposes through its Detail property. Setters store values without change notification, and two
 * of them validate: ProductId must be positive and Content must be longer than five characters.
 * The full constructor assigns through those setters. ToString renders every field including the
 * whole Content, and ToCreateString returns the lowercase CREATE TABLE statement.
 */
using System;
using Any.Attribute;
using Any.Model;

namespace Any.Model
{
	/// <summary>
	/// The DbTable entry names productid as the foreign key, but the CREATE TABLE text declares
	/// productid as a plain NOT NULL integer with no constraint clause.
	/// </summary>
	[Serializable]
	[DbTable(@"[
			{'Version':'1.0.0.0','Name':'product_detail','Key':'id','ForeignKey':'productid'}
			]")]
	public class ProductDetail : DbBase
	{

		#region Model
        private int _Id;
		private int _ProductId;
		private string _Author;
		private string _Source;
		private string _Copyright;
		private string _Keywords;
		private string _Summary;
		private string _EditNote;
		private string _Content;
		/// <summary>
		/// 主键
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
		public virtual int Id { get { return _Id; } set { _Id = value; } }
		/// <summary>
		/// 产品ID
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'productid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int ProductId { get { return _ProductId; } set { if (0 >= value) throw new Exception("产品ID必须大于零"); _ProductId = value; } }
		/// <summary>
		/// 作者
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'author','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Author { get { return _Author; } set { _Author = value; } }
		/// <summary>
		/// 文章来源
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'source','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Source { get { return _Source; } set { _Source = value; } }
		/// <summary>
		/// 版权（文章转自某处）
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'copyright','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Copyright { get { return _Copyright; } set { _Copyright = value; } }
		/// <summary>
		/// 关键字组
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'keywords','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Keywords { get { return _Keywords; } set { _Keywords = value; } }
		/// <summary>
		/// 摘要
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'summary','Type':'varchar','Lenght':200,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Summary { get { return _Summary; } set { _Summary = value; } }
		/// <summary>
		/// 编辑器备忘
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'editnote','Type':'varchar','Lenght':200,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string EditNote { get { return _EditNote; } set { _EditNote = value; } }
		/// <summary>
		/// 内容
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'content','Type':'text','Lenght':2000,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Content { get { return _Content; } set { if (string.IsNullOrEmpty(value)) throw new Exception("内容不能为空"); if (5 >= value.Length) throw new Exception("文章内容不能少于5个字符"); _Content = value; } }
		#endregion Model
		#region ModelEx

        /// <summary>
        /// Runs no setters, so ProductId stays 0 and Content stays null, values the setters would
        /// refuse.
        /// </summary>
        public ProductDetail() { }
        public ProductDetail(int id, int productId, string author, string source, string copyright, string keywords, string summary, string editNote, string content)
        {
            Id = id;
            // Throws for productId 0 or less, before any text field is assigned.
            ProductId = productId;
            Author = author;
            Source = source;
            Copyright = copyright;
            Keywords = keywords;
            Summary = summary;
            EditNote = editNote;
            // Content is assigned last, so null, empty or text of five characters or fewer (for
            // example "hello") throws only after the other eight fields are set; "hello!", with
            // six characters, passes.
            Content = content;
        }
        /// <summary>
		/// 转为字符串
		/// </summary>
		/// <returns></returns>
		public override string ToString() { return string.Format("ProductDetail:{{\"Id\":{0},\"ProductId\":{1},\"Author\":\"{2}\",\"Source\":\"{3}\",\"Copyright\":\"{4}\",\"Keywords\":\"{5}\",\"Summary\":\"{6}\",\"EditNote\":\"{7}\",\"Content\":\"{8}\"}}", Id, ProductId, Author, Source, Copyright, Keywords, Summary, EditNote, Content); }
		/// <summary>
		/// 转为创建该表的SQL语句
		/// </summary>
		/// <returns></returns>
		public override string ToCreateString() { return "CREATE TABLE product_detail ( id integer PRIMARY KEY AUTOINCREMENT NOT NULL,productid integer NOT NULL,author varchar(30) DEFAULT(''),source varchar(100),copyright varchar(50) DEFAULT(''),keywords varchar(50) DEFAULT(''),summary varchar(200),editnote varchar(200),content text NOT NULL )".ToLower(); }

		#endregion ModelEx
	}
}
