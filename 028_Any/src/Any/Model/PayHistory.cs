/*
 * Describes one row of the pay_history table, keyed on id, for the DbBase mapping: DbTable names
 * the table, each property's DbField names its column, and ToCreateString returns the SQLite
 * statement that makes the table. The class holds values only and runs no payment step itself.
 * OrderNumber is a single number, while OrderNumberAll can list several order numbers joined by
 * commas, so one payment row can stand for many Orders rows. The full constructor takes the ten
 * columns in table order.
 */
using System;
using Any.Attribute;

namespace Any.Model
{
    /// <summary>
    /// 支付记录: one payment request and its outcome.
    /// </summary>
    [Serializable]
    [DbTable(@"[
		{'Version':'1.0.0.0','Name':'pay_history','Key':'id','ForeignKey':''}
		]")]
    public class PayHistory : DbBase
    {
        /// <summary>
        /// Leaves TradeNo, TradeStatus and the other strings null and every number at 0.
        /// </summary>
        public PayHistory()
        {
        }

        /// <summary>
        /// Every column, in table order.
        /// </summary>
        public PayHistory(int id, int userId, string orderNumber, string orderNumberAll, int payType, string tradeNo, string tradeStatus, double payMoney, long createTime, long payTime)
        {
            // Arguments are stored unchanged; orderNumberAll is neither split nor checked here, so
            // "A1,A2" stays one string, up to 999 characters by its column.
            Id = id;
            UserId = userId;
            OrderNumber = orderNumber;
            OrderNumberAll = orderNumberAll;
            PayType = payType;
            TradeNo = tradeNo;
            TradeStatus = tradeStatus;
            // PayMoney is a double, so an amount such as 0.1 + 0.2 is held as 0.30000000000000004,
            // not exactly 0.3.
            PayMoney = payMoney;
            CreateTime = createTime;
            PayTime = payTime;
        }

        /// <summary>
        /// Id
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual int Id { get; set; }
        /// <summary>
        /// 付款用户Id
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'userid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int UserId { get; set; }
        /// <summary>
        /// 商户订单号 (out_trade_no)
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'ordernumber','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OrderNumber { get; set; }
        /// <summary>
        /// 所付订单号, comma separated; empty for a top-up
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'ordernumberall','Type':'varchar','Lenght':999,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OrderNumberAll { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'paytype','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int PayType { get; set; }
        /// <summary>
        /// 支付流水号, set when the payment is confirmed
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'tradeno','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string TradeNo { get; set; }
        /// <summary>
        /// 交易状态
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'tradestatus','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string TradeStatus { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'paymoney','Type':'numeric','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual double PayMoney { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'createtime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual long CreateTime { get; set; }
        /// <summary>
        /// 付款时间
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'paytime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual long PayTime { get; set; }

        /// <summary>
        /// The SQLite statement that creates the table.
        /// </summary>
        public override string ToCreateString()
        {
            // ordernumberall is varchar(999), the widest text column in these tables, though
            // SQLite does not enforce that length; userid, paytype, paymoney and both times are
            // NOT NULL DEFAULT(0), and the text columns default to ''.
            return "CREATE TABLE pay_history (id integer PRIMARY KEY AUTOINCREMENT NOT NULL, userid integer NOT NULL DEFAULT(0), ordernumber varchar(50) DEFAULT(''), ordernumberall varchar(999) DEFAULT(''), paytype integer NOT NULL DEFAULT(0), tradeno varchar(100) DEFAULT(''), tradestatus varchar(50) DEFAULT(''), paymoney numeric(18, 4) NOT NULL DEFAULT(0), createtime bigint NOT NULL DEFAULT(0), paytime bigint NOT NULL DEFAULT(0))";
        }
    }
}
