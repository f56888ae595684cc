/*
 * Describes the pay_setting table for the DbBase mapping: the shop's payment text, bank account
 * and payee, the Alipay partner, key, account, integration type and text, and an integer
 * ShopFristPath. With only a parameterless constructor, callers set the properties one by one. The
 * summary speaks of a single row with Id 1, but nothing here enforces that. ToCreateString returns
 * the SQLite statement that makes the table, with the same ten columns that the DbField attributes
 * name.
 */
using System;
using Any.Attribute;

namespace Any.Model
{
    /// <summary>
    /// 支付设置: bank transfer and Alipay details of the shop (one row, Id 1).
    /// </summary>
    [Serializable]
    [DbTable(@"[
		{'Version':'1.0.0.0','Name':'pay_setting','Key':'id','ForeignKey':''}
		]")]
    public class PaySetting : DbBase
    {
        /// <summary>
        /// The only constructor: every property starts at 0 or null, so each one a caller never
        /// sets stays empty.
        /// </summary>
        public PaySetting()
        {
        }

        /// <summary>
        /// Id
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual int Id { get; set; }
        /// <summary>
        /// shop 顺序目录存储级别
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'shopfristpath','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int ShopFristPath { get; set; }
        /// <summary>
        /// 支付说明
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'payinfo','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string PayInfo { get; set; }
        /// <summary>
        /// 开户账号
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'payaccount','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string PayAccount { get; set; }
        /// <summary>
        /// 收款人
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'payperson','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string PayPerson { get; set; }
        /// <summary>
        /// 支付宝合作者身份(Partner)
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'alipaypartner','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string AlipayPartner { get; set; }
        /// <summary>
        /// 支付宝安全校验码(Key)
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'alipaykey','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string AlipayKey { get; set; }
        /// <summary>
        /// 支付宝账户
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'alipayaccount','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string AlipayAccount { get; set; }
        /// <summary>
        /// 网站集成类型
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'alipaytype','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int AlipayType { get; set; }
        /// <summary>
        /// 支付宝信息
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'alipayinfo','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string AlipayInfo { get; set; }

        /// <summary>
        /// The SQLite statement that creates the table.
        /// </summary>
        public override string ToCreateString()
        {
            // shopfristpath and alipaytype are NOT NULL DEFAULT(0), and the seven text columns
            // default to ''. id is AUTOINCREMENT and there is no other constraint, so the table
            // itself does not limit itself to one row.
            return "CREATE TABLE pay_setting (id integer PRIMARY KEY AUTOINCREMENT NOT NULL, shopfristpath integer NOT NULL DEFAULT(0), payinfo varchar(500) DEFAULT(''), payaccount varchar(100) DEFAULT(''), payperson varchar(100) DEFAULT(''), alipaypartner varchar(100) DEFAULT(''), alipaykey varchar(100) DEFAULT(''), alipayaccount varchar(100) DEFAULT(''), alipaytype integer NOT NULL DEFAULT(0), alipayinfo varchar(500) DEFAULT(''))";
        }
    }
}
