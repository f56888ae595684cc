/*
 * Base directory record for the catalog table, holding an identity Id, a ParentId and a Name, with
 * no checks in any setter. All three properties are virtual, and CatalogSite overrides them with
 * its own backing fields, so a CatalogSite's values live in its fields and not in these. The
 * constructor assigns through the properties, so on a subclass the overridden setters run.
 */
using System;
using Any.Attribute;
namespace Any.Model
{
	/// <summary>
	/// 目录实体
	/// </summary>
	[Serializable()]
	[DbTable(
	@"[
		{'Version':'1.0.0.0','Name':'catalog','Key':'id','ForeignKey':''}
		]")]
	public class Catalog : DbBase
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

		private int _ParentID;
		/// <summary>
		/// 父编号
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'parentid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int ParentId
		{
			get { return _ParentID; }
			set 
			{
				_ParentID = value; }
		}

		private string _Name;
		/// <summary>
		/// 目录名称
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'name','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Name
		{
			get { return _Name; }
			set 
			{
				_Name=value;
			}
		}
		public Catalog() { }
		public Catalog(int id, int parentID, string name) {
			this.Id = id;
			this.ParentId = parentID;
			this.Name = name;
		}
		public override string ToString() {
			return string.Format(a.y(-1483560252),Id,ParentId,Name);
		}
		public override string ToCreateString()
		{
			return a.y(-1483560285).ToLower();
		}
	}
}
