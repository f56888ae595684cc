/*
 * Describes one row of the orders table, keyed on id, for the DbBase mapping: DbTable names the
 * table and key, each property's DbField gives its column name, type and length, and
 * ToCreateString returns the statement that makes the table. The class holds values only, and
 * nothing here reads, writes or checks a row. Properties and columns pair one to one, twenty in
 * all, and the full constructor takes them in the table's column order. A column added or renamed
 * has to change alike in its property's DbField, in the constructor and in the CREATE TABLE text,
 * or the three no longer agree.
 */
using System;
using Any.Attribute;

namespace Any.Model
{
    /// <summary>
    /// 订单: a member's order of a product.
    /// </summary>
    [Serializable]
    [DbTable(@"[
		{'Version':'1.0.0.0','Name':'orders','Key':'id','ForeignKey':''}
		]")]
    public class Orders : DbBase
    {
        /// <summary>
        /// Leaves every number at 0 and every string null, so the string properties hold null, not
        /// the empty strings that the table's DEFAULT('') gives a column an INSERT leaves out.
        /// </summary>
        public Orders()
        {
        }

        /// <summary>
        /// Every column, in table order.
        /// </summary>
        public Orders(int id, string orderNumber, int orderType, int isPay, double orderPrice, int productId, string productTitle, string productInfo, int number, double memberPrices, int discount, int state, string image, string note, string remark, int createId, string createName, long createTime, long startTime, long endTime)
        {
            // Each argument is stored as given, with no checks: a negative number, a Discount over
            // 100, an IsPay of 2 or a null string are all kept.
            Id = id;
            // The order number is not built here; the caller passes the finished text, which its
            // DbField and column allow up to 50 characters.
            OrderNumber = orderNumber;
            OrderType = orderType;
            IsPay = isPay;
            OrderPrice = orderPrice;
            ProductId = productId;
            ProductTitle = productTitle;
            ProductInfo = productInfo;
            Number = number;
            MemberPrices = memberPrices;
            Discount = discount;
            State = state;
            Image = image;
            Note = note;
            Remark = remark;
            CreateId = createId;
            CreateName = createName;
            // The three times are plain long values: nothing here fixes their unit or checks that
            // StartTime comes before EndTime, and an order without a term passes 0 as EndTime.
            CreateTime = createTime;
            StartTime = startTime;
            EndTime = endTime;
        }

        /// <summary>
        /// 订单Id
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual int Id { get; set; }
        /// <summary>
        /// 订单号: the product's prefix, the time and 3 random digits
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'ordernumber','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OrderNumber { get; set; }
        /// <summary>
        /// 订购方式, from the product: 1 once, 2 and 3 for a term
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'ordertype','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int OrderType { get; set; }
        /// <summary>
        /// 是否已付款: 0 no, 1 yes
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'ispay','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int IsPay { get; set; }
        /// <summary>
        /// 订单金额
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'orderprice','Type':'numeric','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual double OrderPrice { get; set; }
        /// <summary>
        /// 产品Id
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'productid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int ProductId { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'producttitle','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string ProductTitle { get; set; }
        /// <summary>
        /// 订购信息
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'productinfo','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string ProductInfo { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'number','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int Number { get; set; }
        /// <summary>
        /// 会员价
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'memberprices','Type':'numeric','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual double MemberPrices { get; set; }
        /// <summary>
        /// 折扣, in percent
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'discount','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int Discount { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'state','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int State { get; set; }
        /// <summary>
        /// 产品图片
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'image','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Image { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'note','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Note { get; set; }
        /// <summary>
        /// 附加说明
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'remark','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Remark { get; set; }
        /// <summary>
        /// 下单用户Id
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'createid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int CreateId { get; set; }
        /// <summary>
        /// 下单用户名
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'createname','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string CreateName { get; set; }
        /// <summary>
        /// 下单时间
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'createtime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual long CreateTime { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'starttime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual long StartTime { get; set; }
        /// <summary>
        /// 结束时间: 0 for an order without a term
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'endtime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual long EndTime { get; set; }

        /// <summary>
        /// The SQLite statement that creates the table.
        /// </summary>
        public override string ToCreateString()
        {
            // The double columns are written as numeric(18, 4) and the long ones as bigint, which
            // SQLite stores by type affinity, and SQLite does not enforce the varchar lengths.
            // Because id is an AUTOINCREMENT primary key, SQLite gives each new row a fresh id and
            // never reuses the id of a deleted row. Number columns are NOT NULL DEFAULT(0); text
            // columns default to '' but still accept NULL. Column names here must stay equal to
            // the DbField names.
            return "CREATE TABLE orders (id integer PRIMARY KEY AUTOINCREMENT NOT NULL, ordernumber varchar(50) DEFAULT(''), ordertype integer NOT NULL DEFAULT(0), ispay integer NOT NULL DEFAULT(0), orderprice numeric(18, 4) NOT NULL DEFAULT(0), productid integer NOT NULL DEFAULT(0), producttitle varchar(100) DEFAULT(''), productinfo varchar(500) DEFAULT(''), number integer NOT NULL DEFAULT(0), memberprices numeric(18, 4) NOT NULL DEFAULT(0), discount integer NOT NULL DEFAULT(0), state integer NOT NULL DEFAULT(0), image varchar(100) DEFAULT(''), note varchar(500) DEFAULT(''), remark varchar(500) DEFAULT(''), createid integer NOT NULL DEFAULT(0), createname varchar(30) DEFAULT(''), createtime bigint NOT NULL DEFAULT(0), starttime bigint NOT NULL DEFAULT(0), endtime bigint NOT NULL DEFAULT(0))";
        }
    }
}
