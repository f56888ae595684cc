/*
 * Represents one row of the article table, with each property tied to a column by its DbField JSON
 * and the table's schema versions listed in DbTable. Every setter except the auto-property
 * SpecialType stores the value and then calls OnPropertyChanged, so a change event fires only
 * after the value is kept. Four setters (CatalogId, Title, EditId and EditName) throw on bad input
 * before storing anything. The full constructor goes through all the setters, so a bad argument
 * stops construction partway. Detail holds the related ArticleDetail, whose table names articleid
 * as its foreign key.
 */
using System;
using Any.Attribute;
namespace Any.Model
{
	/// <summary>
	/// 文章实体
	/// </summary>
	[Serializable()]
	[DbTable(
	@"[
		{'Version':'1.0.0.0','Name':'article','Key':'id','ForeignKey':''},
        {'Version':'1.0.1.1327','Name':'article','Key':'id','ForeignKey':''},
        {'Version':'1.0.1.1328','Name':'article','Key':'id','ForeignKey':''}
		]")]
	public class Article:DataBase
	{
		/// <summary>
		/// Id, Sort, Title, ClickCount, CreateTime and EditTime override members inherited from
		/// DataBase, and the rest are new virtual members. Id's column is flagged as identity and
		/// unique, yet the setter accepts any int, including 0 and negatives.
		/// </summary>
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
				this.OnPropertyChanged(a.y(-1483568522));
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
				// Only negatives throw: -1 is rejected and 0 is stored. The check comes before the
				// assignment, so a rejected value leaves the old CatalogId in place and fires no
				// change event.
				if(0>value){
					throw new Exception(a.y(-1483568535));
				}
				_CatalogId=value;
				this.OnPropertyChanged(a.y(-1483568551));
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
		public override int Sort
		{
			get { return _Sort; }
			set
			{
				_Sort=value;
				this.OnPropertyChanged(a.y(-1483568567));
			}
		}

		private string _Title;
		/// <summary>
		/// 标题
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'title','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public override string Title
		{
			get { return _Title; }
			set 
			{
				// Null and "" are caught first, which also keeps the Length test below from
				// running on null.
				if(string.IsNullOrEmpty(value)){
					throw new Exception("标题未输入");
				}
				// Lengths 1 and 2 are rejected: "ab" throws and "abc" is the shortest title kept.
				// The 100 in the DbField entry is not checked by this setter.
				if(3>value.Length){
					throw new Exception("标题字符数最小为3个字符");
				}
				_Title=value;
				this.OnPropertyChanged(a.y(-1483568614));
			}
		}

		private string _ShortTitle;
		/// <summary>
		/// 短标题
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'shorttitle','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string ShortTitle
		{
			get { return _ShortTitle; }
			set
			{
				_ShortTitle=value;
				this.OnPropertyChanged(a.y(-1483568626));
			}
		}

		private string _TitleColor;
		/// <summary>
		/// 标题颜色
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'titlecolor','Type':'varchar','Lenght':7,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string TitleColor
		{
			get { return _TitleColor; }
			set 
			{
				_TitleColor=value;
				this.OnPropertyChanged(a.y(-1483570466));
			}
		}

		/// <summary>
		/// IsTitleBold, IsTitleItalic and IsTitleUnderline are integer columns whose setters take
		/// any int, not just 0 or 1, with no range check.
		/// </summary>
		private int _IsTitleBold;
		/// <summary>
		/// 是否加粗标题
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'istitlebold','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int IsTitleBold
		{
			get { return _IsTitleBold; }
			set
			{
				_IsTitleBold=value;
				this.OnPropertyChanged(a.y(-1483570487));
			}
		}

		private int _IsTitleItalic;
		/// <summary>
		/// 是否斜体标题
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'istitleitalic','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int IsTitleItalic
		{
			get { return _IsTitleItalic; }
			set
			{
				_IsTitleItalic=value;
				this.OnPropertyChanged(a.y(-1483570501));
			}
		}

		private int _IsTitleUnderline;
		/// <summary>
		/// 是否下划线标题
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'istitleunderline','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int IsTitleUnderline
		{
			get { return _IsTitleUnderline; }
			set 
			{
				_IsTitleUnderline=value;
				this.OnPropertyChanged(a.y(-1483568672));
			}
		}
		/// <summary>
		/// This column's only DbField entry carries version 1.0.1.1327, which matches the second
		/// DbTable entry, while the columns above carry 1.0.0.0. SpecialType likewise starts at
		/// 1.0.1.1328.
		/// </summary>
		private int _IsAudit;
		/// <summary>
		/// 是否审核
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.1.1327','Name':'isaudit','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int IsAudit
		{
			get { return _IsAudit; }
			set 
			{
				_IsAudit=value;
				this.OnPropertyChanged(a.y(-1483568672));
			}
		}

		private string _TitleUrl;
		/// <summary>
		/// 标题地址
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'titleurl','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string TitleUrl
		{
			get { return _TitleUrl; }
			set
			{
				_TitleUrl=value;
				this.OnPropertyChanged(a.y(-1483568779));
			}
		}

		private string _Image;
		/// <summary>
		/// 标题图片
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'image','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Image
		{
			get { return _Image; }
			set 
			{
				_Image=value;
				this.OnPropertyChanged(a.y(-1483568790));
			}
		}

		private string _ImageUrl;
		/// <summary>
		/// 图片地址
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'imageurl','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string ImageUrl
		{
			get { return _ImageUrl; }
			set 
			{
				_ImageUrl=value;
				this.OnPropertyChanged(a.y(-1483568802));
			}
		}

		private int _IsDenyReview;
		/// <summary>
		/// 是否禁止评论
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'isdenyreview','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int IsDenyReview
		{
			get { return _IsDenyReview; }
			set 
			{
				_IsDenyReview=value;
				this.OnPropertyChanged(a.y(-1483568830));
			}
		}

		private int _ReviewCount;
		/// <summary>
		/// 评论次数
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'reviewcount','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int ReviewCount
		{
			get { return _ReviewCount; }
			set 
			{
				_ReviewCount=value;
				this.OnPropertyChanged(a.y(-1483568849));
			}
		}

		private int _ClickCount;
		/// <summary>
		/// 被点击次数
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'clickcount','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public override int ClickCount
		{
			get { return _ClickCount; }
			set 
			{
				_ClickCount=value;
				this.OnPropertyChanged(a.y(-1483568871));
			}
		}

		/// <summary>
		/// LockTime, CreateTime and EditTime are long columns, and the setters enforce no unit,
		/// range or ordering between them.
		/// </summary>
		private long _LockTime;
		/// <summary>
		/// 文章最后锁定时间
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'locktime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual long LockTime
		{
			get { return _LockTime; }
			set 
			{
				_LockTime=value;
				this.OnPropertyChanged(a.y(-1483568888));
			}
		}
		/// <summary>
		/// CreateId and CreateName are not validated, unlike EditId and EditName below, so an
		/// article can carry 0 and null for its creator.
		/// </summary>
		private int _CreateId;
		/// <summary>
		/// 创建者编号
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'createid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int CreateId
		{
			get { return _CreateId; }
			set 
			{
				_CreateId=value;
				this.OnPropertyChanged(a.y(-1483568903));
			}
		}

		private string _CreateName;
		/// <summary>
		/// 创建者的名称
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'createname','Type':'varchar','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string CreateName
		{
			get { return _CreateName; }
			set 
			{
				_CreateName=value;
				this.OnPropertyChanged(a.y(-1483568914));
			}
		}

		private long _CreateTime;
		/// <summary>
		/// 创建时间
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'createtime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public override long CreateTime
		{
			get { return _CreateTime; }
			set 
			{
				_CreateTime=value;
				this.OnPropertyChanged(a.y(-1483568935));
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
				// Zero is rejected as well as negatives, unlike CatalogId: 0 and -5 throw, and 1
				// is the smallest value accepted. The parameterless constructor never calls this
				// setter, so an instance built that way holds 0 until EditId is assigned.
				if(0>=value){
					throw new Exception("文章编辑者编号未指定");
				}
				_EditId=value;
				this.OnPropertyChanged(a.y(-1483568975));
			}
		}

		private string _EditName;
		/// <summary>
		/// 编辑者的名称
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.0.0','Name':'editname','Type':'varchar','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string EditName
		{
			get { return _EditName; }
			set 
			{
				// Only null and "" throw, so a whitespace name such as " " passes.
				if(string.IsNullOrEmpty(value)){
					throw new Exception("文章编辑者名称未指定");
				}
				_EditName=value;
				this.OnPropertyChanged(a.y(-1483569009));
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
		public override long EditTime
		{
			get { return _EditTime; }
			set 
			{
				_EditTime=value;
				this.OnPropertyChanged(a.y(-1483569028));
			}
		}
		/// <summary>
		/// The attribute names ArticleDetail through a string rather than typeof, so renaming or
		/// moving that class will not update it. The setter accepts null.
		/// </summary>
		private ArticleDetail _Detail;
		/// <summary>
		/// 文章属性
		/// </summary>
		[DbFieldTable("Any.Model,Any.Model.ArticleDetail", DbFieldType.Object)]
		public virtual ArticleDetail Detail
		{
			get { return _Detail; }
			set 
			{
				_Detail=value;
				this.OnPropertyChanged(a.y(-1483570521));
			}
		}
		/// <summary>
		/// 专题类型: 0 for an ordinary article, 1 to 3 for the site's special articles (the page
		/// guide's checks 10 to 12 look for them).
		/// </summary>
		[DbField(
			@"[
			{'Version':'1.0.1.1328','Name':'specialtype','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int SpecialType { get; set; }
		/// <summary>
		/// Runs no setter, so no check fires and no change event is raised: Title and EditName stay
		/// null, and EditId and CatalogId stay 0. SpecialType, the auto-property above, has no
		/// check or event either way.
		/// </summary>
		public Article() { }
		/// <summary>
		/// Assigns through the setters in parameter order, so the checks run in that order. With
		/// catalogId -1, the exception comes after Id has been set and its change event raised, and
		/// before Title is touched. SpecialType and Detail are not parameters and keep 0 and null.
		/// </summary>
		public Article(int id, int catalogId, int sort, string title, string shortTitle, string titleColor, int isTitleBold, int isTitleItalic, int isTitleUnderline, int isAudit, string titleUrl, string image, string imageUrl, int isDenyReview, int reviewCount, int clickCount, long lockTime, int createId, string createName, long createTime, int editId, string editName, long editTime) {
			this.Id = id;
			this.CatalogId = catalogId;
			this.Sort = sort;
			this.Title = title;
			this.ShortTitle = shortTitle;
			this.TitleColor = titleColor;
			this.IsTitleBold = isTitleBold;
			this.IsTitleItalic = isTitleItalic;
			this.IsTitleUnderline = isTitleUnderline;
			this.IsAudit = isAudit;
			this.TitleUrl = titleUrl;
			this.Image = image;
			this.ImageUrl = imageUrl;
			this.IsDenyReview = isDenyReview;
			this.ReviewCount = reviewCount;
			this.ClickCount = clickCount;
			this.LockTime = lockTime;
			this.CreateId = createId;
			this.CreateName = createName;
			this.CreateTime = createTime;
			this.EditId = editId;
			this.EditName = editName;
			this.EditTime = editTime;
		}
		public override string ToString() {
			// The 22 arguments, Id to EditTime, fill the placeholders by position. Inserting one
			// mid-list shifts every later index, and a placeholder past the last argument makes
			// string.Format throw a FormatException. IsAudit and SpecialType are not among them.
			return string.Format(a.y(-1483570561),Id,CatalogId,Sort,Title,ShortTitle,TitleColor,IsTitleBold,IsTitleItalic,IsTitleUnderline,TitleUrl,Image,ImageUrl,IsDenyReview,ReviewCount,ClickCount,LockTime,CreateId,CreateName,CreateTime,EditId,EditName,EditTime);
		}
		public override string ToCreateString()
		{
			// The result goes through ToLower before it is returned, so any capital letters in it
			// come back lower-case.
			return a.y(-1483570887).ToLower();
		}
	}
}
