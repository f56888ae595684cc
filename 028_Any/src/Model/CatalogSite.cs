/*
 * Extends Catalog into a site catalog entry stored in its own catalog_site table. It adds a sort
 * order, a Url, a Bind string, a hidden flag and the last editor's id and time. It overrides Id,
 * ParentId and Name with new backing fields, so values set through either type land here, and only
 * Name checks its input. Both constructors run the parameterless Catalog constructor first. The
 * full one then assigns through the overridden setters, so a missing name throws after Id and
 * ParentId are already set.
 */
using System;
using Any.Attribute;
namespace Any.Model
{
	/// <summary>
	/// 目录站点实体
	/// </summary>
	[Serializable()]
	[DbTable(
		@"[
			{'Version':'1.0.0.0','Name':'catalog_site','Key':'id','ForeignKey':''}
			]")]
	public class CatalogSite : Catalog
	{
		private int _Id;
		/// <summary>
		/// 编号
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
		public override int Id
		{
			get { return _Id; }
			set 
			{
				_Id=value;
			}
		}

		private int _ParentId;
		/// <summary>
		/// 父目录编号
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'parentid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public override int ParentId
		{
			get { return _ParentId; }
			set 
			{
				_ParentId=value;
			}
		}

		private string _Name;
		/// <summary>
		/// 目录名称
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'name','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
		public override string Name
		{
			get { return _Name; }
			set 
			{
				// Stricter than Catalog.Name, which accepts anything: null and "" throw here,
				// while " " passes. Because the property is virtual, code holding a CatalogSite
				// typed as Catalog hits this check too.
				if(string.IsNullOrEmpty(value)){
					throw new Exception("目录名称未输入");
				}
				_Name=value;
			}
		}

		private int _Sort;
		/// <summary>
		/// 排序
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'sort','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int Sort
		{
			get { return _Sort; }
			set 
			{
				_Sort=value;
			}
		}

		private string _Url;
		/// <summary>
		/// 地址
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'url','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Url
		{
			get { return _Url; }
			set 
			{
				_Url=value;
			}
		}

		private string _Bind;
		/// <summary>
		/// 绑定的类名
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'bind','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Bind
		{
			get { return _Bind; }
			set 
			{
				_Bind=value;
			}
		}

		/// <summary>
		/// Stored as an integer column, and the setter accepts any int, not only 0 or 1.
		/// </summary>
		private int _IsHidden;
		/// <summary>
		/// 是否隐藏
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'ishidden','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int IsHidden
		{
			get { return _IsHidden; }
			set
			{
				_IsHidden=value;
			}
		}
		private int _EditId;
		/// <summary>
		/// 编辑者编号
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'editid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int EditId
		{
			get { return _EditId; }
			set 
			{
				_EditId=value;
			}
		}

		private long _EditTime;
		/// <summary>
		/// 修改时间
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'edittime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual long EditTime
		{
			get { return _EditTime; }
			set 
			{
				_EditTime=value;
			}
		}
		/// <summary>
		/// The catalog's id (same as Id).
		/// </summary>
		public int CatalogId { get { return Id; } }

		/// <summary>
		/// The catalog's page path (same as Url).
		/// </summary>
		public string Path { get { return Url; } }

		public CatalogSite() { }
		/// <summary>
		/// Calls the parameterless Catalog constructor implicitly rather than Catalog(id, parentID,
		/// name), and the three shared values are set below through the overrides instead.
		/// </summary>
		public CatalogSite(int id, int parentID, string name, int sort, string url, string bind, int isHidden, int editId, long editTime) {
			this.Id = id;
			this.ParentId = parentID;
			this.Name = name;
			this.Sort = sort;
			this.Url = url;
			this.Bind = bind;
			this.IsHidden = isHidden;
			this.EditId = editId;
			this.EditTime = editTime;
		}
		public override string ToString() {
			// Nine arguments, Id to EditTime, fill the placeholders by position, so their order
			// must match the format.
			return string.Format(a.y(-1483560599),Id,ParentId,Name,Sort,Url,Bind,IsHidden,EditId,EditTime);
		}
		public override string ToCreateString()
		{
			return a.y(-1483560699).ToLower();
		}
	}
}
