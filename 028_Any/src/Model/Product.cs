/*
 * Defines the product record that maps to the product table, with one property per column, each
 * tagged with a DbField entry giving column name, type, length and the table version that
 * introduced it. Every property setter stores into its private field and then calls
 * OnPropertyChanged with the property name. Four setters (CatalogId, Title, EditId, EditName)
 * first reject bad values by throwing. The full constructor routes every argument through those
 * setters, so the same checks and notifications run during construction. ToString renders the 28
 * fields that constructor sets as JSON-like text, and ToCreateString returns a lowercase CREATE
 * TABLE statement that also includes the columns added in later table versions.
 */
using System;
using Any.Attribute;
using Any.Model;

namespace Any.Model
{
	/// <summary>
	/// 产品实体类
	/// </summary>
	[Serializable]
	[DbTable(@"[
		{'Version':'1.0.0.0','Name':'product','Key':'id','ForeignKey':''},
        {'Version':'1.0.0.1016','Name':'product','Key':'id','ForeignKey':''},
        {'Version':'1.0.1.1327','Name':'product','Key':'id','ForeignKey':''},
        {'Version':'1.0.1.1328','Name':'product','Key':'id','ForeignKey':''}
		]")]
	public class Product : DataBase
	{

		#region Model
		/// <summary>
		/// Backing fields; nothing in this class writes them except the setters, so every change
		/// passes through a setter's checks and its OnPropertyChanged call.
		/// </summary>
		private int _Id;
		private int _CatalogId;
		private int _Sort;
		private string _Title;
		private string _ShortTitle;
		/// <summary>
		/// Brand belongs to table version 1.0.0.1016 and is a varchar(50) column with no default in
		/// ToCreateString.
		/// </summary>
		private string _Brand;
		private int _Number;
		/// <summary>
		/// IsAudit is stored as an int; its column arrived with table version 1.0.1.1327 and is NOT
		/// NULL with default 0 in the created table.
		/// </summary>
		private int _IsAudit;
		private string _Sizes;
		/// <summary>
		/// Prices, WebPrices and MemberPrices are doubles here, while ToCreateString declares them
		/// numeric(18, 4) and their DbField entries give length 8.
		/// </summary>
		private double _Prices;
		private double _WebPrices;
		private double _MemberPrices;
		private string _Color;
		private int _Stock;
		private string _TitleUrl;
		private string _Image;
		private string _ImageUrl;
		private string _Images;
		/// <summary>
		/// Per its summary, 0 means reviews are allowed; the created column also defaults to 0.
		/// </summary>
		private int _IsDenyReview;
		private int _ReviewCount;
		private int _ClickCount;
		/// <summary>
		/// Per its summary, 0 means not locked, which matches the column default of 0 in
		/// ToCreateString.
		/// </summary>
		private long _LockTime;
		private int _CreateId;
		private string _CreateName;
		/// <summary>
		/// CreateTime and EditTime are longs stored in bigint NOT NULL columns, so an insert needs
		/// both set.
		/// </summary>
		private long _CreateTime;
		private int _EditId;
		private string _EditName;
		private long _EditTime;
		/// <summary>
		/// Detail has no DbField entry and no column in ToCreateString. The full constructor and
		/// ToString never touch it, so it stays null unless it is assigned directly.
		/// </summary>
		private ProductDetail _Detail;
		/// <summary>
		/// 主键
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
		public override int Id { get { return _Id; } set { _Id = value; OnPropertyChanged("Id"); } }
		/// <summary>
		/// 目录ID
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'catalogid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int CatalogId { get { return _CatalogId; } set { if (0 > value) throw new Exception("目录ID必须大于零"); _CatalogId = value; OnPropertyChanged("CatalogId"); } }
		/// <summary>
		/// 排序
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'sort','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public override int Sort { get { return _Sort; } set { _Sort = value; OnPropertyChanged("Sort"); } }
		/// <summary>
		/// 标题
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'title','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public override string Title
		{
			get { return _Title; }
			set
			{
				// Null and empty are rejected first, so the Length check below never runs on null.
				if (string.IsNullOrEmpty(value))
					throw new Exception("标题不能为空");
				// Length counts UTF-16 chars: "ab" throws, while "abc" or any three-character
				// Chinese title passes. Only this lower bound is checked; the column is declared
				// varchar(100).
				if (3 > value.Length)
					throw new Exception("标题不能少于3个字符");
				// The field is assigned only after both checks pass, so a failed set keeps the
				// previous title and raises no notification.
				_Title = value;
				OnPropertyChanged("Title");
			}
		}
		/// <summary>
		/// 短标题
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'shorttitle','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string ShortTitle { get { return _ShortTitle; } set { _ShortTitle = value; OnPropertyChanged("ShortTitle"); } }
        /// <summary>
        /// 品牌
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.1016','Name':'brand','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Brand { get { return _Brand; } set { _Brand = value; OnPropertyChanged("Brand"); } }
		/// <summary>
		/// 编号
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'number','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int Number { get { return _Number; } set { _Number = value; OnPropertyChanged("Number"); } }

        /// <summary>
		/// 是否审核
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.1.1327','Name':'isaudit','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int IsAudit { get { return _IsAudit; } set { _IsAudit = value; OnPropertyChanged("IsAudit"); } }

		/// <summary>
		/// 订购方式: 1 once, 2 and 3 for a term
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.1.1328','Name':'ordertype','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int OrderType { get { return _OrderType; } set { _OrderType = value; OnPropertyChanged("OrderType"); } }
		/// <summary>
		/// Declared after its property instead of with the other fields. OrderType, OrderInfoUrl
		/// and OrderNumberPre belong to table version 1.0.1.1328. The full constructor does not set
		/// them and ToString leaves them out, but ToCreateString creates their columns with
		/// defaults.
		/// </summary>
		private int _OrderType;

		/// <summary>
		/// 订购信息选项, comma separated
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.1.1328','Name':'orderinfourl','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OrderInfoUrl { get { return _OrderInfoUrl; } set { _OrderInfoUrl = value; OnPropertyChanged("OrderInfoUrl"); } }
		/// <summary>
		/// Holds a comma-separated list, as its summary says; the column is varchar(500) with an
		/// empty-string default.
		/// </summary>
		private string _OrderInfoUrl;

		/// <summary>
		/// 订单号前缀
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.1.1328','Name':'ordernumberpre','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OrderNumberPre { get { return _OrderNumberPre; } set { _OrderNumberPre = value; OnPropertyChanged("OrderNumberPre"); } }
		/// <summary>
		/// Column is varchar(20) with an empty-string default in ToCreateString.
		/// </summary>
		private string _OrderNumberPre;

		/// <summary>
		/// 尺寸(1,2,3,4,5...)
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'sizes','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Sizes { get { return _Sizes; } set { _Sizes = value; OnPropertyChanged("Sizes"); } }
		/// <summary>
		/// 价格
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'prices','Type':'numeric','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual double Prices { get { return _Prices; } set { _Prices = value; OnPropertyChanged("Prices"); } }
		/// <summary>
		/// 网站价格
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'webprices','Type':'numeric','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual double WebPrices { get { return _WebPrices; } set { _WebPrices = value; OnPropertyChanged("WebPrices"); } }
		/// <summary>
		/// 会员价
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.1016','Name':'memberprices','Type':'numeric','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual double MemberPrices { get { return _MemberPrices; } set { _MemberPrices = value; OnPropertyChanged("MemberPrices"); } }
		/// <summary>
		/// 颜色
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'color','Type':'varchar','Lenght':7,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Color { get { return _Color; } set { _Color = value; OnPropertyChanged("Color"); } }
		/// <summary>
		/// 库存
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'stock','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int Stock { get { return _Stock; } set { _Stock = value; OnPropertyChanged("Stock"); } }
		/// <summary>
		/// 标题超链接
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'titleurl','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string TitleUrl { get { return _TitleUrl; } set { _TitleUrl = value; OnPropertyChanged("TitleUrl"); } }
		/// <summary>
		/// 缩略图
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'image','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Image { get { return _Image; } set { _Image = value; OnPropertyChanged("Image"); } }
		/// <summary>
		/// 缩略图网络地址
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'imageurl','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string ImageUrl { get { return _ImageUrl; } set { _ImageUrl = value; OnPropertyChanged("ImageUrl"); } }
		/// <summary>
		/// images
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'images','Type':'varchar','Lenght':999,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string Images { get { return _Images; } set { _Images = value; OnPropertyChanged("Images"); } }
		/// <summary>
		/// 禁止评论(0=允许)
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'isdenyreview','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int IsDenyReview { get { return _IsDenyReview; } set { _IsDenyReview = value; OnPropertyChanged("IsDenyReview"); } }
		/// <summary>
		/// 评论数
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'reviewcount','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int ReviewCount { get { return _ReviewCount; } set { _ReviewCount = value; OnPropertyChanged("ReviewCount"); } }
		/// <summary>
		/// 点击数
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'clickcount','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public override int ClickCount { get { return _ClickCount; } set { _ClickCount = value; OnPropertyChanged("ClickCount"); } }
		/// <summary>
		/// 文档锁定的时间(为0表时不锁定)
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'locktime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual long LockTime { get { return _LockTime; } set { _LockTime = value; OnPropertyChanged("LockTime"); } }
		/// <summary>
		/// 创建者ID
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'createid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int CreateId { get { return _CreateId; } set { _CreateId = value; OnPropertyChanged("CreateId"); } }
		/// <summary>
		/// 创建者名称
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'createname','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string CreateName { get { return _CreateName; } set { _CreateName = value; OnPropertyChanged("CreateName"); } }
		/// <summary>
		/// 创建时间
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'createtime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public override long CreateTime { get { return _CreateTime; } set { _CreateTime = value; OnPropertyChanged("CreateTime"); } }
		/// <summary>
		/// 最后编辑者ID
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'editid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual int EditId { get { return _EditId; } set { if (0 >= value) throw new Exception("最后编辑者ID必须大于零"); _EditId = value; OnPropertyChanged("EditId"); } }
		/// <summary>
		/// 最后编辑者名称
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'editname','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
		public virtual string EditName { get { return _EditName; } set { if (string.IsNullOrEmpty(value)) throw new Exception("最后编辑者名称不能为空"); _EditName = value; OnPropertyChanged("EditName"); } }
		/// <summary>
		/// 最后编辑时间
		/// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'edittime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
		public override long EditTime { get { return _EditTime; } set { _EditTime = value; OnPropertyChanged("EditTime"); } }
		/// <summary>
		/// 产品详细(一对一)
		/// </summary>
        [DbFieldTable("Any.Model,Any.Model.ProductDetail", DbFieldType.Object)]
		public virtual ProductDetail Detail { get { return _Detail; } set { _Detail = value; OnPropertyChanged("Detail"); } }

		#endregion Model
		#region ModelEx

        /// <summary>
        /// Runs no setters, so there is no validation and no OnPropertyChanged. Fields stay at
        /// their defaults: null strings, zeros and a null Detail. An object built this way has a
        /// null Title and an EditId of 0, values the setters would refuse.
        /// </summary>
        public Product() { }
        /// <summary>
        /// Parameter order differs from the field order, for example titleUrl comes right after
        /// title. Each assignment below goes through a setter, so an invalid argument throws
        /// partway through and the caller never receives the object.
        /// </summary>
        public Product(int id, int catalogId, int sort, string title, string titleUrl, string shortTitle, string brand, int number, int isAudit,
            string sizes, double prices, double webPrices, double memberPrices, string color, int stock, string image, string imageUrl,
            string images, int isDenyReview, int reviewCount, int clickCount, long lockTime, int createId, string createName, long createTime,
            int editId, string editName, long editTime)
        {
            // Id is assigned first and has no check.
            Id = id;
            // Throws for a negative catalogId; 0 passes this check.
            CatalogId = catalogId;
            Sort = sort;
            // Throws for a null, empty or under-three-character title before any of the later
            // fields are assigned.
            Title = title;
            TitleUrl = titleUrl;
            ShortTitle = shortTitle;
            Brand = brand;
            Number = number;
            IsAudit = isAudit;
            Sizes = sizes;
            Prices = prices;
            WebPrices = webPrices;
            MemberPrices = memberPrices;
            // Color goes to a varchar(7) column; the setter accepts any string.
            Color = color;
            Stock = stock;
            Image = image;
            ImageUrl = imageUrl;
            Images = images;
            IsDenyReview = isDenyReview;
            ReviewCount = reviewCount;
            // ClickCount and ReviewCount are plain ints with no bounds checked in their setters.
            ClickCount = clickCount;
            LockTime = lockTime;
            CreateId = createId;
            CreateName = createName;
            CreateTime = createTime;
            // Throws when editId is 0 or negative, so callers must pass a positive editId even
            // when creating a product. For example, editId 0 fails here after the 25 earlier
            // assignments have already run and raised their notifications.
            EditId = editId;
            // Throws for a null or empty editName; this is the last check, and EditTime below has
            // none.
            EditName = editName;
            EditTime = editTime;
        }

		/// <summary>
		/// 转为字符串
		/// </summary>
		/// <returns></returns>
		public override string ToString() { return string.Format("Product:{{\"Id\":{0},\"CatalogId\":{1},\"Sort\":{2},\"Title\":\"{3}\",\"TitleUrl\":\"{4}\",\"ShortTitle\":\"{5}\",\"Brand\":\"{6}\",\"Number\":{7},\"IsAudit\":{8},\"Sizes\":\"{9}\",\"Prices\":{10},\"WebPrices\":{11},\"MemberPrices\":{12},\"Color\":\"{13}\",\"Stock\":{14},\"Image\":\"{15}\",\"ImageUrl\":\"{16}\",\"Images\":\"{17}\",\"IsDenyReview\":{18},\"ReviewCount\":{19},\"ClickCount\":{20},\"LockTime\":{21},\"CreateId\":{22},\"CreateName\":\"{23}\",\"CreateTime\":{24},\"EditId\":{25},\"EditName\":\"{26}\",\"EditTime\":{27}}}", Id, CatalogId, Sort, Title, TitleUrl, ShortTitle, Brand, Number, IsAudit, Sizes, Prices, WebPrices, MemberPrices, Color, Stock, Image, ImageUrl, Images, IsDenyReview, ReviewCount, ClickCount, LockTime, CreateId, CreateName, CreateTime, EditId, EditName, EditTime); }
		/// <summary>
		/// 转为创建该表的SQL语句
		/// </summary>
		/// <returns></returns>
		public override string ToCreateString() { return "CREATE TABLE product ( id integer PRIMARY KEY AUTOINCREMENT NOT NULL,catalogid integer NOT NULL DEFAULT(0),sort integer NOT NULL DEFAULT(0),title varchar(100) NOT NULL,titleurl varchar(100) DEFAULT(''),shorttitle varchar(30) DEFAULT(''),brand varchar(50),number integer DEFAULT(0),isaudit integer NOT NULL DEFAULT(0),sizes varchar(100) DEFAULT(''),prices numeric(18, 4) NOT NULL DEFAULT(0),webprices numeric(18, 4) NOT NULL DEFAULT(0),memberprices numeric(18, 4) DEFAULT(0), color varchar(7) DEFAULT(''),stock integer DEFAULT(0),image varchar(100) DEFAULT(''),imageurl varchar(100) DEFAULT(''),images varchar(999),isdenyreview integer DEFAULT(0),reviewcount integer DEFAULT(0),clickcount integer DEFAULT(0),locktime bigint DEFAULT(0),createid integer NOT NULL,createname varchar(30) NOT NULL,createtime bigint NOT NULL,editid integer NOT NULL,editname varchar(30) NOT NULL,edittime bigint NOT NULL,ordertype integer DEFAULT(0),orderinfourl varchar(500) DEFAULT(''),ordernumberpre varchar(20) DEFAULT('') )".ToLower(); }

		#endregion ModelEx
	}
}
