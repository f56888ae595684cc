/*
 * Describes the wallet table for the DbBase mapping: one balance row keyed on walletid rather than
 * id, tying a UserId to a UserMoney amount and three times. The class holds values only, and no
 * code here adds to or takes from the balance. Neither the DbField nor the CREATE TABLE text makes
 * userid unique, so one user can have more than one row. ToCreateString returns the matching
 * SQLite statement.
 */
using System;
using Any.Attribute;

namespace Any.Model
{
    /// <summary>
    /// 钱包: a user's balance.
    /// </summary>
    [Serializable]
    [DbTable(@"[
		{'Version':'1.0.0.0','Name':'wallet','Key':'walletid','ForeignKey':''}
		]")]
    public class Wallet : DbBase
    {
        public Wallet()
        {
        }

        /// <summary>
        /// Every column, in table order.
        /// </summary>
        public Wallet(int walletId, int userId, double userMoney, long createTime, long editTime, long lastTime)
        {
            // walletId is stored like the rest; SQLite assigns its own AUTOINCREMENT value only
            // when an insert leaves walletid out or passes NULL.
            WalletId = walletId;
            UserId = userId;
            // The balance is taken as given, with no check against a negative amount.
            UserMoney = userMoney;
            CreateTime = createTime;
            EditTime = editTime;
            LastTime = lastTime;
        }

        /// <summary>
        /// 钱包Id
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'walletid','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual int WalletId { get; set; }
        /// <summary>
        /// 用户Id
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'userid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int UserId { get; set; }
        /// <summary>
        /// 余额
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'usermoney','Type':'numeric','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual double UserMoney { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'createtime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual long CreateTime { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'edittime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual long EditTime { get; set; }
        /// <summary>
        /// 最后使用时间
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'lasttime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual long LastTime { get; set; }

        /// <summary>
        /// The SQLite statement that creates the table.
        /// </summary>
        public override string ToCreateString()
        {
            // usermoney is NOT NULL DEFAULT(0), so a row inserted without it starts with a balance
            // of 0.
            return "CREATE TABLE wallet (walletid integer PRIMARY KEY AUTOINCREMENT NOT NULL, userid integer NOT NULL DEFAULT(0), usermoney numeric(18, 4) NOT NULL DEFAULT(0), createtime bigint NOT NULL DEFAULT(0), edittime bigint NOT NULL DEFAULT(0), lasttime bigint NOT NULL DEFAULT(0))";
        }
    }
}
