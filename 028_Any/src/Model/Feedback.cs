/*
 * Models one feedback row. It extends DataBase with catalog, contact, visibility, author, editor,
 * state and pass fields, and overrides the inherited properties so that every setter also calls
 * OnPropertyChanged, raising PropertyChanged and appending the property name to ChangeProperties.
 * The class-level DbTable text lists four version entries for the same table, and each column's
 * DbField text carries its own version string. The Detail property links a FeedbackDetail through
 * a DbFieldTable attribute rather than a column. Two setters reject bad input by throwing, and
 * ToCreateString returns fixed DDL for the feedback table.
 */
using System;
using Any.Model;
using Any.Attribute;

namespace Any.Model
{
    /// <summary>
    /// 留言
    /// </summary>
    [Serializable()]
    [DbTable(@"[
		{'Version':'1.0.0.0','Name':'feedback','Key':'id','ForeignKey':''},
        {'Version':'1.0.0.1016','Name':'feedback','Key':'id','ForeignKey':''},
        {'Version':'1.0.0.1128','Name':'feedback','Key':'id','ForeignKey':''},
        {'Version':'1.0.1.1327','Name':'feedback','Key':'id','ForeignKey':''}
		]"
    )]
    public class Feedback : DataBase
    {
        
        /// <summary>
        /// Sets nothing, so ChangeProperties stays null until the first setter call.
        /// </summary>
        public Feedback()
        {
 
        }

        /// <summary>
        /// Assigns through the tracked setters, so a new instance ends up with all fifteen names in
        /// ChangeProperties. CatalogId is set second and CreateName eleventh; a catalogId of 0 or
        /// less, or a null or empty createName, throws, and no instance is returned. State, IsPass
        /// and Detail are not parameters and stay 0, 0 and null.
        /// </summary>
        public Feedback(int id, int catalogId, string title, string email, string cellphone, string tel, string ip, int sort, int isView, int clickCount, string createName, long createTime, int editId, string editName, long editTime)
        {
            this.Id = id;
            this.CatalogId = catalogId;
            this.Title = title;
            this.Email = email;
            this.Cellphone = cellphone;
            this.Tel = tel;
            this.Ip = ip;
            this.Sort = sort;
            this.IsView = isView;
            this.ClickCount = clickCount;
            this.CreateName = createName;
            this.CreateTime = createTime;
            this.EditId = editId;
            this.EditName = editName;
            this.EditTime = editTime;
        }

        /// <summary>
        /// The overrides read and write only these fields, so DataBase's private fields of the same
        /// names keep their defaults for a Feedback instance.
        /// </summary>
        private int _Id;
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]"
		)]
        public override int Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
                // Records "Id" even when the new value equals the old one, since no comparison is
                // made; the same holds for every setter in this class.
                OnPropertyChanged("Id");
            }
        }

        private int _CatalogId;
        /// <summary>
        /// 栏目编号
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'catalogid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]"
		)]
        public virtual int CatalogId
        {
            get { return _CatalogId; }
            set
            {
                // Zero and negative values are refused with a plain Exception before the field or
                // the change list is touched, so a failed assignment keeps the old value and
                // records nothing.
                if (0 >= value) { throw new Exception("栏目编号不能小于或等于0！"); }
                _CatalogId = value;
                OnPropertyChanged("CatalogId");
            }
        }

        private string _Title;
        /// <summary>
        /// 标题
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'title','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]"
		)]
        public override string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }

            private string _Email;
            /// <summary>
            /// 邮箱
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'email','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]"
            )]
            public virtual string Email
            {
                get { return _Email; }
                set
                {
                    _Email = value;
                    OnPropertyChanged("Email");
                }
            }

            private string _Cellphone;
            /// <summary>
            /// 手机
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.1128','Name':'cellphone','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]"
            )]
            public virtual string Cellphone
            {
                get { return _Cellphone; }
                set
                {
                    _Cellphone = value;
                    OnPropertyChanged("Cellphone");
                }
            }

            private string _Tel;
            /// <summary>
            /// 电话
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'tel','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]"
            )]
            public virtual string Tel
            {
                get { return _Tel; }
                set
                {
                    _Tel = value;
                    OnPropertyChanged("Tel");
                }
            }

            private string _Ip;
            /// <summary>
            /// IP地址
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'ip','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]"
            )]
            public virtual string Ip
            {
                get { return _Ip; }
                set
                {
                    _Ip = value;
                    OnPropertyChanged("Ip");
                }
            }

            private int _Sort;
            /// <summary>
            /// 排序
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'sort','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]"
		)]
            public override int Sort
            {
                get { return _Sort; }
                set
                {
                    _Sort = value;
                    OnPropertyChanged("Sort");
                }
            }

            /// <summary>
            /// Tagged with version 1.0.0.1016; the setter accepts any integer, and the DDL gives
            /// the column no not-null constraint.
            /// </summary>
            private int _IsView;
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.1016','Name':'isview','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]"
            )]
            public int IsView
            {
                get { return _IsView; }
                set
                {
                    _IsView = value;
                    OnPropertyChanged("IsView");
                }
            }

            private int _ClickCount;
            /// <summary>
            /// 点击次数
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'clickcount','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]"
		)]
            public override int ClickCount
            {
                get { return _ClickCount; }
                set
                {
                    _ClickCount = value;
                    OnPropertyChanged("ClickCount");
                }
            }

            private string _CreateName;
            /// <summary>
            /// 创建者
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'createname','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]"
            )]
            public virtual string CreateName
            {
                get { return _CreateName; }
                set
                {
                    // A null or empty name throws before assignment, so CreateName can only change
                    // to a non-empty string; whitespace-only text still passes.
                    if (string.IsNullOrEmpty(value)) { throw new Exception("发布人不能为空！"); }
                    _CreateName = value;
                    OnPropertyChanged("CreateName");
                }
            }

            /// <summary>
            /// Unlike DataBase, whose createtime attribute gives length 0, this one gives 8; both
            /// map to the long column in the DDL.
            /// </summary>
            private long _CreateTime;
            /// <summary>
            /// 创建时间
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'createtime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]"
		)]
            public override long CreateTime
            {
                get { return _CreateTime; }
                set
                {
                    _CreateTime = value;
                    OnPropertyChanged("CreateTime");
                }
            }

            private int _EditId;
            /// <summary>
            /// 更新者
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'editid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]"
            )]
            public virtual int EditId
            {
                get { return _EditId; }
                set
                {
                    _EditId = value;
                    OnPropertyChanged("EditId");
                }
            }

            private string _EditName;
            /// <summary>
            /// 更新者
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'editname','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]"
            )]
            public virtual string EditName
            {
                get { return _EditName; }
                set
                {
                    _EditName = value;
                    OnPropertyChanged("EditName");
                }
            }

            private long _EditTime;
            /// <summary>
            /// 更新时间
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'edittime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]"
		)]
            public override long EditTime
            {
                get { return _EditTime; }
                set
                {
                    _EditTime = value;
                    OnPropertyChanged("EditTime");
                }
            }

            /// <summary>
            /// 状态
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.1.1327','Name':'state','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
            public virtual int State
            {
                get { return _State; }
                set
                {
                    _State = value;
                    OnPropertyChanged("State");
                }
            }
            /// <summary>
            /// Declared after its property, and written only by the State setter. State is tagged
            /// version 1.0.1.1327 along with IsPass, and the DDL gives both columns a default of 0.
            /// </summary>
            private int _State;

            /// <summary>
            /// 是否通过: 0 no, 1 yes
            /// </summary>
            [Any.Attribute.DbField(@"[
			{'Version':'1.0.1.1327','Name':'ispass','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
            public virtual int IsPass
            {
                get { return _IsPass; }
                set
                {
                    _IsPass = value;
                    OnPropertyChanged("IsPass");
                }
            }
            /// <summary>
            /// Any integer is accepted; nothing here limits it to the 0 and 1 named in the summary.
            /// </summary>
            private int _IsPass;

            /// <summary>
            /// Detail's attribute names the FeedbackDetail type and DbFieldType.Object instead of a
            /// column, and the DDL has no column for it; FeedbackDetail's own table names
            /// feedbackid as its foreign key.
            /// </summary>
            private FeedbackDetail _Detail;

            [DbFieldTable("Any.Model,Any.Model.FeedbackDetail", DbFieldType.Object)]
            public virtual FeedbackDetail Detail
            {
                get { return _Detail; }
                set
                {
                    _Detail = value;
                    OnPropertyChanged("Detail");
                }
            }

            /// <summary>
            /// Placeholder numbers do not follow argument order: Cellphone, IsView, EditName and
            /// EditTime are the last four arguments, indices 11 to 14, so the output still lists
            /// fields in the label order shown. State, IsPass and Detail are left out, and labels
            /// have no separator, e.g. "CatalogId7".
            /// </summary>
            public override string ToString()
            {
                return string.Format(@"Id{0}
CatalogId{1}
Title{2}
Email{3}
Cellphone{11}
Tel{4}
Ip{5}
Sort{6}
IsView{12}
ClickCount{7}
CreateName{8}
CreateTime{9}
EditId{10}
EditName{13}
EditTime{14}",
                    Id,
                    CatalogId,
                    Title,
                    Email,
                    Tel,
                    Ip,
                    Sort,
                    ClickCount,
                    CreateName,
                    CreateTime,
                    EditId,
                    Cellphone,
                    IsView,
                    EditName,
                    EditTime
                    );
            }

            /// <summary>
            /// Fixed DDL, not built from the attributes; state and ispass default to 0, cellphone
            /// is explicitly null, and the whole text is lowercased as in DataBase.
            /// </summary>
            public override string ToCreateString()
            {
                return @"create table feedback
(
id int identity (1,1) not null,
catalogid int not null,
title varchar (100),
email varchar (100),
cellphone varchar(50) null,
tel varchar (50),
ip varchar (50),
sort int not null,
isview int,
clickcount int not null,
createname varchar (30) not null,
createtime long not null,
editid int not null,
editname varchar (30),
state int default 0,
ispass int default 0,
edittime long not null
)".ToLower();
            }
        }
}
