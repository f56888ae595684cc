/*
 * Holds one row of the catalog_plugins table: an identity Id plus Key, Name and MainIds strings,
 * all stored by setters that neither check nor notify. MainIds is the widest column at 1000
 * characters, though the setter enforces no length, and this class never parses its contents. The
 * full constructor just assigns the four values in order, so null strings are accepted.
 */
using System;
using Any.Attribute;
namespace Any.Model
{
	/// <summary>
	/// 目录插件实体
	/// </summary>
	[Serializable()]
	[DbTable(
		@"[
			{'Version':'1.0.0.0','Name':'catalog_plugins','Key':'id','ForeignKey':''}
			]")]
	public class CatalogPlugins : DbBase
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

		private string _Key;
		/// <summary>
		/// 键码
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'key','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Key
		{
			get { return _Key; }
			set 
			{
				_Key=value;
			}
		}

		private string _Name;
		/// <summary>
		/// 名称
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

		private string _MainIds;
		/// <summary>
		/// MainIds
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'mainids','Type':'varchar','Lenght':1000,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string MainIds
		{
			get { return _MainIds; }
			set 
			{
				_MainIds=value;
			}
		}
		public CatalogPlugins() { }
		public CatalogPlugins(int id, string key, string name, string mainIds) {
			this.Id = id;
			this.Key = key;
			this.Name = name;
			this.MainIds = mainIds;
		}
		public override string ToString() {
			// Id, Key, Name and MainIds fill the format's placeholders by position, in that order,
			// so inserting a property mid-list shifts every later index.
			return string.Format(a.y(-1483555518),Id,Key,Name,MainIds);
		}
		public override string ToCreateString()
		{
			return a.y(-1483555562).ToLower();
		}
	}
}
