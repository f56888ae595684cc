/*
 * Maps the product_count table, which pairs a catalog id with a count, through three plain
 * properties. Unlike Product, its setters do no validation and raise no change notification.
 * ToString and ToCreateString return JSON-like text and the lowercase CREATE TABLE statement.
 */
using System;
using Any.Attribute;

namespace Any.Model
{
	/// <summary>
	/// 产品数量表
	/// </summary>
	[Serializable]
	[DbTable(@"[
			{'Version':'1.0.0.0','Name':'product_count','Key':'id','ForeignKey':''}
			]")]
	public class ProductCount : DbBase
	{

		#region Model
		/// <summary>
		/// Backing fields; Id is the identity key. In the created table, count defaults to 0, while
		/// catalogid is NOT NULL with no default.
		/// </summary>
		private int _Id;
		private int _CatalogId;
		private int _Count;
		/// <summary>
		/// id
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
		public virtual int Id { get { return _Id; } set { _Id = value; } }
		/// <summary>
		/// catalogid
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'catalogid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int CatalogId { get { return _CatalogId; } set { _CatalogId = value; } }
		/// <summary>
		/// count
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'count','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int Count { get { return _Count; } set { _Count = value; } }
		#endregion Model
		#region ModelEx

        public ProductCount() { }
        /// <summary>
        /// Assigns through the setters, which only store each value, so any ints are accepted,
        /// including negative counts.
        /// </summary>
        public ProductCount(int id, int catalogId, int count)
        {
            Id = id;
            CatalogId = catalogId;
            Count = count;
        }

		/// <summary>
		/// 转为字符串
		/// </summary>
		/// <returns></returns>
		public override string ToString() { return string.Format("ProductCount:{{\"Id\":{0},\"CatalogId\":{1},\"Count\":{2}}}", Id, CatalogId, Count); }
		/// <summary>
		/// 转为创建该表的SQL语句
		/// </summary>
		/// <returns></returns>
		public override string ToCreateString() { return "CREATE TABLE product_count ( id integer PRIMARY KEY AUTOINCREMENT NOT NULL,catalogid integer NOT NULL,count integer NOT NULL DEFAULT(0))".ToLower(); }

		#endregion ModelEx
	}
}
