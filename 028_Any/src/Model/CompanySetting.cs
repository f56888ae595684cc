/*
 * Models one row of the system_company_setting table. Each persisted value lives in a private
 * backing field or an auto-property and is exposed as a virtual property. Each property's DbField
 * attribute gives its column name, SQL type, length and identity or uniqueness flags, and the
 * class-level DbTable attribute names the table and its key column id. Values enter through the
 * property setters, which the long constructor also uses, so the defaults in SoftSizeNow and
 * SoftTimeOut, the range check in ImageCompressQuality and the URL rewriting in Rewrite301 also
 * apply to constructed objects. ToString prints 61 of the properties as single-quoted key/value
 * text, and ToCreateString returns the lower-cased CREATE TABLE statement. Adding a column means
 * keeping the attribute, field, constructor, ToString and DDL in step by hand.
 */
using System;
namespace Any.Model {
    /// <summary>
    /// 公司设置
    /// </summary>
    [Serializable]
    [Any.Attribute.DbTable(@"[
		{'Version':'1.0.0.0','Name':'system_company_setting','Key':'id','ForeignKey':''},
        {'Version':'1.0.0.0828','Name':'system_company_setting','Key':'id','ForeignKey':''},
        {'Version':'1.0.0.1028','Name':'system_company_setting','Key':'id','ForeignKey':''},
        {'Version':'1.0.0.1116','Name':'system_company_setting','Key':'id','ForeignKey':''},
        {'Version':'1.0.0.1128','Name':'system_company_setting','Key':'id','ForeignKey':''},
        {'Version':'1.0.1.1327','Name':'system_company_setting','Key':'id','ForeignKey':''},
        {'Version':'1.0.1.1328','Name':'system_company_setting','Key':'id','ForeignKey':''}
		]")]
    public class CompanySetting : DbBase {
        #region 变量定义
        /// <summary>
        /// Backing fields for the explicit properties. Because the class is [Serializable], binary
        /// serialization writes and restores these fields directly, so a deserialized object skips
        /// the setter rules below and can carry, for example, a SoftSizeNow of 0.
        /// </summary>
        private Int32 _Id;
        private string _SoftTitle;
        private string _SoftDomain;
        private string _SoftIp;
        private string _SoftLan;
        private Int32 _SoftSize;
        /// <summary>
        /// Holds 100 in place of zero or a negative number whenever it is set through its property,
        /// but a default-constructed object still reads 0 until the property is assigned.
        /// </summary>
        private Int32 _SoftSizeNow;
        /// <summary>
        /// Holds 20 in place of zero or a negative number whenever it is set through its property,
        /// but reads 0 on a default-constructed object.
        /// </summary>
        private Int32 _SoftTimeOut;
        private int _CompanyID;
        private string _CompanyTitle;
        private string _CompanyLogo;
        private string _CompanyTel;
        private string _CompanyFax;
        private string _CompanyEmail;
        private string _CompanyAdress;
        private string _CompanyHotline;
        private string _CompanyMobile;
        private string _CompanyZipCode;
        private string _CompanyRecord;
        private Int64 _CompanySiteStartTime;
        private string _MasterName;
        private string _MasterTel;
        private string _MasterEmail;
        private string _FeedbackEmail;
        private Int32 _FeedbackType;
        private string _Province;
        private string _City;
        private string _Town;
        private string _PageTitle;
        private string _PageDescription;
        private string _PageKeywords;
        private Int32 _ImageCompressWidth;
        /// <summary>
        /// Lies between 1 and 100 whenever it is set through its property, but is 0 on a
        /// default-constructed object because no initializer runs the check.
        /// </summary>
        private Int32 _ImageCompressQuality;
        private Int32 _OnlineStyle;
        private Int32 _OnlinePos;
        private string _OnlineMargin;
        private string _OnlineRandom;
        private string _OnlineCode1;
        private string _OnlineCode2;
        private string _OnlineCode3;
        private string _OnlineCode4;
        private string _OnlineCode5;
        private string _OnlineCode6;
        private string _OnlineCode7;
        private string _OnlineCode8;
        private string _OnlineCode9;
        private string _OnlineCode10;
        private string _OnlineCode11;
        private string _OnlineCode12;
        private string _OnlineCode13;
        private string _OnlineCode14;
        private string _OnlineCode15;
        private string _FootCode;
        private string _Rewrite301;
        private Int32 _IsUrlRewrite;
        private Int32 _IsFastload;

        private int _TemplateId;

        private string _FastCssCode;

        private Int32 _OnlineMemory;

        private Int32 _IsOpenAudit;

        private Int32 _IsOpenVerify;
        #endregion

        #region 构造函数
        /// <summary>
        /// Leaves every field at its type default, 0 or null, and calls no setter, so none of the
        /// setter defaults or checks take effect until properties are assigned.
        /// </summary>
        public CompanySetting() { }
        /// <summary>
        /// Takes one argument per explicit property in the order ToString prints them, not the
        /// field order: onlineMemory follows onlinePos, and isOpenAudit and isOpenVerify come
        /// before templateId and fastCssCode. Each argument goes through its property, so an
        /// imageCompressQuality outside 1 to 100 throws from here, and a zero or negative
        /// softSizeNow or softTimeOut becomes 100 or 20. The six Email auto-properties, RegistType
        /// and ForbidRegistWord are not parameters and stay null or 0.
        /// </summary>
        public CompanySetting (Int32 id,string softTitle,string softDomain,string softIp,string softLan,Int32 softSize,Int32 softSizeNow,Int32 softTimeOut,int companyID,string companyTitle,string companyLogo,string companyTel,string companyFax,string companyEmail,string companyAdress,string companyHotline,string companyMobile,string companyZipCode,string companyRecord,Int64 companySiteStartTime,string masterName,string masterTel,string masterEmail,string feedbackEmail,Int32 feedbackType,string province,string city,string town,string pageTitle,string pageDescription,string pageKeywords,Int32 imageCompressWidth,Int32 imageCompressQuality,Int32 onlineStyle,Int32 onlinePos,Int32 onlineMemory,string onlineMargin,string onlineRandom,string onlineCode1,string onlineCode2,string onlineCode3,string onlineCode4,string onlineCode5,string onlineCode6,string onlineCode7,string onlineCode8,string onlineCode9,string onlineCode10,string onlineCode11,string onlineCode12,string onlineCode13,string onlineCode14,string onlineCode15,string footCode,string rewrite301,Int32 isUrlRewrite,Int32 isFastload, int isOpenAudit, int isOpenVerify, int templateId,string fastCssCode)
        {
            // Every assignment calls a virtual property. A subclass that overrides a setter
            // therefore has its override run here, before that subclass's own constructor body has
            // executed.
            this.Id=id;
            this.SoftTitle=softTitle;
            this.SoftDomain=softDomain;
            this.SoftIp=softIp;
            this.SoftLan=softLan;
            this.SoftSize=softSize;
            this.SoftSizeNow=softSizeNow;
            this.SoftTimeOut=softTimeOut;
            this.CompanyID=companyID;
            this.CompanyTitle=companyTitle;
            this.CompanyLogo=companyLogo;
            this.CompanyTel=companyTel;
            this.CompanyFax=companyFax;
            this.CompanyEmail=companyEmail;
            this.CompanyAdress=companyAdress;
            this.CompanyHotline=companyHotline;
            this.CompanyMobile=companyMobile;
            this.CompanyZipCode=companyZipCode;
            this.CompanyRecord=companyRecord;
            this.CompanySiteStartTime=companySiteStartTime;
            this.MasterName=masterName;
            this.MasterTel=masterTel;
            this.MasterEmail=masterEmail;
            this.FeedbackEmail=feedbackEmail;
            this.FeedbackType=feedbackType;
            this.Province=province;
            this.City=city;
            this.Town=town;
            this.PageTitle=pageTitle;
            this.PageDescription=pageDescription;
            this.PageKeywords=pageKeywords;
            this.ImageCompressWidth=imageCompressWidth;
            this.ImageCompressQuality=imageCompressQuality;
            this.OnlineStyle=onlineStyle;
            this.OnlinePos=onlinePos;
            // Placed out of field order to match the parameter list. The order of these
            // assignments has no effect on the result, because no setter reads any other property.
            this.OnlineMemory = onlineMemory;
            this.OnlineMargin=onlineMargin;
            this.OnlineRandom=onlineRandom;
            this.OnlineCode1=onlineCode1;
            this.OnlineCode2=onlineCode2;
            this.OnlineCode3=onlineCode3;
            this.OnlineCode4=onlineCode4;
            this.OnlineCode5=onlineCode5;
            this.OnlineCode6=onlineCode6;
            this.OnlineCode7=onlineCode7;
            this.OnlineCode8=onlineCode8;
            this.OnlineCode9=onlineCode9;
            this.OnlineCode10=onlineCode10;
            this.OnlineCode11=onlineCode11;
            this.OnlineCode12=onlineCode12;
            this.OnlineCode13=onlineCode13;
            this.OnlineCode14=onlineCode14;
            this.OnlineCode15=onlineCode15;
            this.FootCode=footCode;
            this.Rewrite301=rewrite301;
            this.IsUrlRewrite = isUrlRewrite;
            this.IsFastload = isFastload;
            // Stored as given, like the other int switches. Nothing here limits them to 0 and 1.
            this.IsOpenAudit = isOpenAudit;
            this.IsOpenVerify = isOpenVerify;
            this.TemplateId = templateId;
            // FastCssCode is the last parameter, matching placeholder {60} in ToString, so the
            // constructor and ToString cover the same 61 properties in the same sequence.
            this.FastCssCode = fastCssCode;
        }
        #endregion

        #region 公共属性

        /// <summary>
        /// 编号
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual Int32 Id {
            // Maps to the id column, which the DDL declares as identity(1,1), so the database
            // numbers new rows 1, 2, 3 and so on. The setter accepts any value without a check.
            get { return _Id; }
            set { _Id=value;
            }
        }

        /// <summary>
        /// 软件标题
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'softtitle','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string SoftTitle {
            // Like every plain string property here, the setter stores any string, including null
            // or one longer than the 20 characters declared for softtitle. Length limits appear
            // only in the attribute and the DDL.
            get { return _SoftTitle; }
            set { _SoftTitle=value;
            }
        }

        /// <summary>
        /// 域名
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'softdomain','Type':'varchar','Lenght':200,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string SoftDomain {
            // Unlike Rewrite301, the domain is stored exactly as given, with no lower-casing or
            // slash trimming, in a varchar(200) column.
            get { return _SoftDomain; }
            set { _SoftDomain=value;
            }
        }

        /// <summary>
        /// 软件IP
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'softip','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string SoftIp {
            get { return _SoftIp; }
            set { _SoftIp=value;
            }
        }

        /// <summary>
        /// 服务器的IP
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'softlan','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string SoftLan {
            get { return _SoftLan; }
            set { _SoftLan=value;
            }
        }

        /// <summary>
        /// 服务器上传文件总大小
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'softsize','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual Int32 SoftSize {
            // Plain storage with no check, unlike the next two properties. A zero or negative
            // total is accepted, and the softsize column has no DEFAULT in the DDL.
            get { return _SoftSize; }
            set { _SoftSize=value;
            }
        }

        /// <summary>
        /// 服务器上传文件总可用大小
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'softsizenow','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual Int32 SoftSizeNow {
            get { return _SoftSizeNow; }
            set {
                // Zero or negative input is replaced by 100. For example, setting -5 or 0 stores
                // 100, while setting 30 stores 30. There is no upper bound and no comparison with
                // SoftSize, so a value above it is kept.
                if ( 0 >=value ) _SoftSizeNow =100;
                else _SoftSizeNow = value;
            }
        }

        /// <summary>
        /// 服务器超时时间
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'softtimeout','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual Int32 SoftTimeOut {
            get { return _SoftTimeOut; }
            set {
                // Same pattern with 20 as the fallback: 0 stores 20 and 45 stores 45. The DDL
                // default for softtimeout is 0, so a value of 0 read from the table becomes 20 if
                // it is assigned through this setter.
                if ( 0 >= value ) _SoftTimeOut = 20;
                else _SoftTimeOut = value;
            }
        }

        /// <summary>
        /// 授权公司ID
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'companyid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual Int32 CompanyID {
            get { return _CompanyID; }
            set { _CompanyID=value;
            }
        }

        /// <summary>
        /// 公司名称
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'companytitle','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string CompanyTitle {
            get { return _CompanyTitle; }
            set { _CompanyTitle=value;
            }
        }

        /// <summary>
        /// 公司Logo
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'companylogo','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string CompanyLogo {
            get { return _CompanyLogo; }
            set { _CompanyLogo=value;
            }
        }

        /// <summary>
        /// 公司电话
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'companytel','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string CompanyTel {
            get { return _CompanyTel; }
            set { _CompanyTel=value;
            }
        }

        /// <summary>
        /// 公司传真
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'companyfax','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string CompanyFax {
            get { return _CompanyFax; }
            set { _CompanyFax=value;
            }
        }

        /// <summary>
        /// 公司Email
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'companyemail','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string CompanyEmail {
            get { return _CompanyEmail; }
            set { _CompanyEmail=value;
            }
        }

        /// <summary>
        /// 公司地址
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'companyadress','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string CompanyAdress {
            get { return _CompanyAdress; }
            set { _CompanyAdress=value;
            }
        }

        /// <summary>
        /// 公司热线
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'companyhotline','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string CompanyHotline {
            get { return _CompanyHotline; }
            set { _CompanyHotline=value;
            }
        }

        /// <summary>
        /// 公司手机
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'companymobile','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string CompanyMobile {
            get { return _CompanyMobile; }
            set { _CompanyMobile=value;
            }
        }

        /// <summary>
        /// 公司邮编
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'companyzipcode','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string CompanyZipCode {
            get { return _CompanyZipCode; }
            set { _CompanyZipCode=value;
            }
        }

        /// <summary>
        /// 公司备案号
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'companyrecord','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string CompanyRecord {
            get { return _CompanyRecord; }
            set { _CompanyRecord=value;
            }
        }

        /// <summary>
        /// 公司开始时间
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'companysitestarttime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual Int64 CompanySiteStartTime {
            // Held as a 64-bit integer with no conversion in either direction, so whatever unit
            // the caller uses goes unchanged into the long column.
            get { return _CompanySiteStartTime; }
            set { _CompanySiteStartTime=value;
            }
        }

        /// <summary>
        /// 联系人姓名
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'mastername','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string MasterName {
            get { return _MasterName; }
            set { _MasterName=value;
            }
        }

        /// <summary>
        /// 联系人电话
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'mastertel','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string MasterTel {
            get { return _MasterTel; }
            set { _MasterTel=value;
            }
        }

        /// <summary>
        /// 联系人Email
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'masteremail','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string MasterEmail {
            get { return _MasterEmail; }
            set { _MasterEmail=value;
            }
        }

        /// <summary>
        /// 留言Email
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'feedbackemail','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string FeedbackEmail {
            // Stored separately from CompanyEmail and MasterEmail, with no format check on any of
            // these addresses.
            get { return _FeedbackEmail; }
            set { _FeedbackEmail=value;
            }
        }

        /// <summary>
        /// 操作类别 0 有邮件 1 有邮件且有数据库 2 只有数据库
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.1128','Name':'feedbacktype','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual Int32 FeedbackType {
            // Any int is stored. Nothing here restricts it to the 0, 1 or 2 listed in the summary,
            // so other values pass through unchanged.
            get { return _FeedbackType; }
            set { _FeedbackType=value;
            }
        }

        /// <summary>
        /// 所在省份
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'province','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Province {
            // Province, City and Town are three independent free-text values, each varchar(100).
            // Nothing here checks that they agree with one another.
            get { return _Province; }
            set { _Province=value;
            }
        }

        /// <summary>
        /// 所在城市
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'city','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string City {
            get { return _City; }
            set { _City=value;
            }
        }

        /// <summary>
        /// 所在城镇
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'town','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Town {
            get { return _Town; }
            set { _Town=value;
            }
        }

        /// <summary>
        /// 网站标题
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.1028','Name':'pagetitle','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string PageTitle {
            // PageTitle, PageDescription and PageKeywords are stored as given. The keyword text is
            // neither trimmed nor split, and the last two columns allow 500 characters.
            get { return _PageTitle; }
            set { _PageTitle=value;
            }
        }

        /// <summary>
        /// 网站描述
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'pagedescription','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string PageDescription {
            get { return _PageDescription; }
            set { _PageDescription=value;
            }
        }

        /// <summary>
        /// 网站关键词
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'pagekeywords','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string PageKeywords {
            get { return _PageKeywords; }
            set { _PageKeywords=value;
            }
        }

        /// <summary>
        /// 编辑器图片压缩到宽度
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'imagecompresswidth','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual Int32 ImageCompressWidth {
            // Accepts any int, including 0 or negatives, with no check like the one on
            // ImageCompressQuality. Its column has no DEFAULT in the DDL.
            get { return _ImageCompressWidth; }
            set { _ImageCompressWidth=value;
            }
        }

        /// <summary>
        /// 编辑器图片压缩品质
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'imagecompressquality','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual Int32 ImageCompressQuality {
            get { return _ImageCompressQuality; }
            set {
                // Rejects values outside 1 to 100 before touching the field, so a failed set
                // leaves the previous quality in place: 0 and 101 throw, while 1 and 100 are
                // stored. The exception is a plain System.Exception whose message asks for 1 to
                // 100, so callers must catch Exception itself.
                if ( 0 >= value  || 100 < value) throw new Exception("请设置1-100的数值");
                _ImageCompressQuality = value;
            }
        }

        /// <summary>
        /// 在线客服展示样式0默认
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinestyle','Type':'integer','Lenght':0,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual Int32 OnlineStyle {
            // Stored as given. The summary names 0 as the default style, which is also the DDL
            // default for onlinestyle.
            get { return _OnlineStyle; }
            set { _OnlineStyle=value;
            }
        }

        /// <summary>
        /// 在线客服展示位置
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinepos','Type':'integer','Lenght':0,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual Int32 OnlinePos {
            get { return _OnlinePos; }
            set { _OnlinePos=value;
            }
        }


        /// <summary>
        /// 在线客服展示边距
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.1028','Name':'onlinemargin','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineMargin {
            // Kept as free text in a varchar(100) column. Nothing here parses or validates the
            // margin value.
            get { return _OnlineMargin; }
            set { _OnlineMargin=value;
            }
        }

        /// <summary>
        /// 在线客展示样式，竖向
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.1028','Name':'onlinerandom','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineRandom {
            // Free text in a varchar(100) column, stored without any check.
            get { return _OnlineRandom; }
            set { _OnlineRandom=value;
            }
        }

        /// <summary>
        /// 客服代码1
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode1','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode1 {
            // First of fifteen separate slots, OnlineCode1 to OnlineCode15, each with its own
            // field, column and varchar(500) limit. With no collection, adding a slot means a new
            // field, property, constructor parameter, ToString placeholder and DDL column.
            get { return _OnlineCode1; }
            set { _OnlineCode1=value;
            }
        }

        /// <summary>
        /// 客服代码2
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode2','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode2 {
            get { return _OnlineCode2; }
            set { _OnlineCode2=value;
            }
        }

        /// <summary>
        /// 客服代码3
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode3','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode3 {
            get { return _OnlineCode3; }
            set { _OnlineCode3=value;
            }
        }

        /// <summary>
        /// 客服代码4
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode4','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode4 {
            get { return _OnlineCode4; }
            set { _OnlineCode4=value;
            }
        }

        /// <summary>
        /// 客服代码5
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode5','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode5 {
            get { return _OnlineCode5; }
            set { _OnlineCode5=value;
            }
        }

        /// <summary>
        /// 客服代码6
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode6','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode6 {
            get { return _OnlineCode6; }
            set { _OnlineCode6=value;
            }
        }

        /// <summary>
        /// 客服代码7
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode7','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode7 {
            get { return _OnlineCode7; }
            set { _OnlineCode7=value;
            }
        }

        /// <summary>
        /// 客服代码8
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode8','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode8 {
            get { return _OnlineCode8; }
            set { _OnlineCode8=value;
            }
        }

        /// <summary>
        /// 客服代码9
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode9','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode9 {
            get { return _OnlineCode9; }
            set { _OnlineCode9=value;
            }
        }

        /// <summary>
        /// 客服代码10
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode10','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode10 {
            get { return _OnlineCode10; }
            set { _OnlineCode10=value;
            }
        }

        /// <summary>
        /// 客服代码11
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode11','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode11 {
            get { return _OnlineCode11; }
            set { _OnlineCode11=value;
            }
        }

        /// <summary>
        /// 客服代码12
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode12','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode12 {
            get { return _OnlineCode12; }
            set { _OnlineCode12=value;
            }
        }

        /// <summary>
        /// 客服代码13
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode13','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode13 {
            get { return _OnlineCode13; }
            set { _OnlineCode13=value;
            }
        }

        /// <summary>
        /// 客服代码14
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode14','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode14 {
            get { return _OnlineCode14; }
            set { _OnlineCode14=value;
            }
        }

        /// <summary>
        /// 客服代码15
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'onlinecode15','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string OnlineCode15 {
            // Last slot. It is argument {52} in ToString, immediately before FootCode at {53}.
            get { return _OnlineCode15; }
            set { _OnlineCode15=value;
            }
        }

        /// <summary>
        /// 底部代码
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.1028','Name':'footcode','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string FootCode {
            // Stored raw in a varchar(500) column, with no trimming or checks.
            get { return _FootCode; }
            set { _FootCode=value;
            }
        }

        /// <summary>
        /// 301跳转
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'rewrite301','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Rewrite301 {
            // Returns the form the setter produced. That is never null after any assignment, but
            // it is null on a default-constructed object.
            get { return _Rewrite301; }
            set {
                if ( string.IsNullOrEmpty(value) ) _Rewrite301 = string.Empty;
                else if ( -1 != value.ToLower ().IndexOf ("http://"))_Rewrite301 = string.Format ("http://{0}/", value.ToLower ().Replace ("http://", string.Empty).TrimEnd('/'));
                else if ( -1 != value.ToLower().IndexOf("https://")) _Rewrite301= string.Format("https://{0}/", value.ToLower().Replace("https://", string.Empty).TrimEnd('/'));
                else _Rewrite301 = string.Format("http://{0}/", value.ToLower().TrimEnd('/'));
            }
        }

        /// <summary>
        /// 是否开启URLrewrite
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'isurlrewrite','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual Int32 IsUrlRewrite {
            // An int used as a switch. Any value is stored, and the DDL default is 0.
            get { return _IsUrlRewrite; }
            set { _IsUrlRewrite=value;
            }
        }

        /// <summary>
        /// 是否开启fastload
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'isfastload','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual Int32 IsFastload {
            // An int switch like IsUrlRewrite, stored without a range check, with DDL default 0.
            get { return _IsFastload; }
            set { _IsFastload=value;
            }
        }

        /// <summary>
        /// 模版展示
        /// </summary>
        [Any.Attribute.DbField(@"[
            {'Version':'1.0.0.0828','Name':'templateid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
        ]")]
        public virtual int TemplateId {
            // Plain storage. Nothing here checks that the id refers to an existing template, and
            // the DDL default is 0.
            get { return _TemplateId; }
            set { _TemplateId = value; }
        }

        /// <summary>
        /// 极速加载CSS样式缓存
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.1116','Name':'fastcsscode','Type':'varchar','Lenght':10,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string FastCssCode {
            // The column allows only 10 characters. The setter neither trims nor checks the
            // length, so any limit is applied only by the database.
            get { return _FastCssCode; }
            set { _FastCssCode=value;
            }
        }

        /// <summary>
        /// 窗口展示方式 0 右下角 1 当前浏览器
        /// </summary>
        [Any.Attribute.DbField(@"[
            {'Version':'1.0.1.1327','Name':'onlinememory','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
        ]")]
        public virtual Int32 OnlineMemory {
            // Any int is stored. The summary names 0 and 1, and no other value is rejected.
            get { return _OnlineMemory; }
            set { _OnlineMemory = value; }
        }

        /// <summary>
        /// 前台投稿需要审核功能
        /// </summary>
        [Any.Attribute.DbField(@"[
            {'Version':'1.0.1.1327','Name':'isopenaudit','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
        ]")]
        public virtual Int32 IsOpenAudit {
            // Stored as given, with DDL default 0. No check limits it to 0 or 1.
            get { return _IsOpenAudit; }
            set { _IsOpenAudit = value; }
        }

        /// <summary>
        /// 投稿需要经过图片验证码
        /// </summary>
        [Any.Attribute.DbField(@"[
            {'Version':'1.0.1.1327','Name':'isopenverify','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
        ]")]
        public virtual Int32 IsOpenVerify {
            // Same as IsOpenAudit: an unchecked int switch with DDL default 0.
            get { return _IsOpenVerify; }
            set { _IsOpenVerify = value; }
        }

        /// <summary>
        /// 邮件服务器(SMTP); empty means the brand's own server is used for mail
        /// </summary>
        [Any.Attribute.DbField(@"[
            {'Version':'1.0.1.1328','Name':'emailserver','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
        ]")]
        public virtual string EmailServer { get; set; }

        /// <summary>
        /// 邮件服务器端口
        /// </summary>
        [Any.Attribute.DbField(@"[
            {'Version':'1.0.1.1328','Name':'emailserverport','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
        ]")]
        public virtual Int32 EmailServerPort { get; set; }

        /// <summary>
        /// 邮件账号
        /// </summary>
        [Any.Attribute.DbField(@"[
            {'Version':'1.0.1.1328','Name':'emailpassport','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
        ]")]
        public virtual string EmailPassport { get; set; }

        /// <summary>
        /// 邮件密码
        /// </summary>
        [Any.Attribute.DbField(@"[
            {'Version':'1.0.1.1328','Name':'emailpassword','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
        ]")]
        public virtual string EmailPassword { get; set; }

        /// <summary>
        /// 发件人地址
        /// </summary>
        [Any.Attribute.DbField(@"[
            {'Version':'1.0.1.1328','Name':'emailadress','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
        ]")]
        public virtual string EmailAdress { get; set; }

        /// <summary>
        /// 邮件使用SSL: 1 yes, 0 no
        /// </summary>
        [Any.Attribute.DbField(@"[
            {'Version':'1.0.1.1328','Name':'emailisssl','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
        ]")]
        public virtual Int32 EmailIsSsl { get; set; }

        /// <summary>
        /// 注册方式: 0 open, 1 checked by the administrator, 2 checked by an activation mail
        /// </summary>
        [Any.Attribute.DbField(@"[
            {'Version':'1.0.1.1328','Name':'registtype','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
        ]")]
        public virtual Int32 RegistType { get; set; }

        /// <summary>
        /// 禁止注册: while not empty, registration is closed
        /// </summary>
        [Any.Attribute.DbField(@"[
            {'Version':'1.0.1.1328','Name':'forbidregistword','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
        ]")]
        public virtual string ForbidRegistWord { get; set; }
        #endregion

        #region 公共方法
        /// <summary>
        /// 返回字符串
        /// </summary>
        public override String ToString () {
            // Doubled braces at both ends print a literal { and }, and placeholders 0 to 60 follow
            // the constructor's parameter order. Null strings print as empty text. The six Email
            // properties, RegistType and ForbidRegistWord are not in the output. A new entry needs
            // a placeholder and an argument at the same index; a placeholder past the last
            // argument throws FormatException at run time.
            return string.Format("{{'Id':'{0}','SoftTitle':'{1}','SoftDomain':'{2}','SoftIp':'{3}','SoftLan':'{4}','SoftSize':'{5}','SoftSizeNow':'{6}','SoftTimeOut':'{7}','CompanyID':'{8}','CompanyTitle':'{9}','CompanyLogo':'{10}','CompanyTel':'{11}','CompanyFax':'{12}','CompanyEmail':'{13}','CompanyAdress':'{14}','CompanyHotline':'{15}','CompanyMobile':'{16}','CompanyZipCode':'{17}','CompanyRecord':'{18}','CompanySiteStartTime':'{19}','MasterName':'{20}','MasterTel':'{21}','MasterEmail':'{22}','FeedbackEmail':'{23}','FeedbackType':'{24}','Province':'{25}','City':'{26}','Town':'{27}','PageTitle':'{28}','PageDescription':'{29}','PageKeywords':'{30}','ImageCompressWidth':'{31}','ImageCompressQuality':'{32}','OnlineStyle':'{33}','OnlinePos':'{34}','OnlineMemory':'{35}','OnlineMargin':'{36}','OnlineRandom':'{37}','OnlineCode1':'{38}','OnlineCode2':'{39}','OnlineCode3':'{40}','OnlineCode4':'{41}','OnlineCode5':'{42}','OnlineCode6':'{43}','OnlineCode7':'{44}','OnlineCode8':'{45}','OnlineCode9':'{46}','OnlineCode10':'{47}','OnlineCode11':'{48}','OnlineCode12':'{49}','OnlineCode13':'{50}','OnlineCode14':'{51}','OnlineCode15':'{52}','FootCode':'{53}','Rewrite301':'{54}','IsUrlRewrite':'{55}','IsFastload':'{56}','IsOpenAudit':'{57}','IsOpenVerify':'{58}','TemplateId':'{59}','FastCssCode':'{60}'}}", 
                Id,SoftTitle,SoftDomain,SoftIp,SoftLan,SoftSize,SoftSizeNow,SoftTimeOut,CompanyID,CompanyTitle,CompanyLogo,CompanyTel,CompanyFax,CompanyEmail,CompanyAdress,CompanyHotline,CompanyMobile,CompanyZipCode,CompanyRecord,CompanySiteStartTime,MasterName,MasterTel,MasterEmail,FeedbackEmail,FeedbackType,Province,City,Town,PageTitle,PageDescription,PageKeywords,ImageCompressWidth,ImageCompressQuality,OnlineStyle,OnlinePos,OnlineMemory,OnlineMargin,OnlineRandom,OnlineCode1,OnlineCode2,OnlineCode3,OnlineCode4,OnlineCode5,OnlineCode6,OnlineCode7,OnlineCode8,OnlineCode9,OnlineCode10,OnlineCode11,OnlineCode12,OnlineCode13,OnlineCode14,OnlineCode15,FootCode,Rewrite301,IsUrlRewrite,IsFastload, IsOpenAudit, IsOpenVerify, TemplateId, FastCssCode);
        }

        /// <summary>
        /// Overrides the DbBase member to return the whole table definition for
        /// system_company_setting as one string.
        /// </summary>
        public override string ToCreateString () {
            // ToLower runs over the whole statement, so keywords and the constraint name pk_Cus
            // come out lower-case. pk_Cus is the only identifier this changes. Columns id,
            // softsize, companyid, companysitestarttime, imagecompresswidth and
            // imagecompressquality have no DEFAULT, so an insert must supply the last five. Every
            // other column is NOT NULL with a '' or numeric default, and emailserverport defaults
            // to 25. Lengths mirror the DbField attributes, so a change to one belongs in both.
            return ("CREATE TABLE [system_company_setting] ([id] integer  identity(1,1) NOT NULL,[softtitle] varchar(20) DEFAULT '' NOT NULL,[softdomain] varchar(200) DEFAULT '' NOT NULL,[softip] varchar(30) DEFAULT '' NOT NULL,[softlan] varchar(100) DEFAULT '' NOT NULL,[softsize] integer NOT NULL,[softsizenow] integer DEFAULT 0 NOT NULL,[softtimeout] integer DEFAULT 0 NOT NULL,[companyid] integer NOT NULL,[companytitle] varchar(100) DEFAULT '' NOT NULL,[companylogo] varchar(100) DEFAULT '' NOT NULL,[companytel] varchar(50) DEFAULT '' NOT NULL,[companyfax] varchar(50) DEFAULT '' NOT NULL,[companyemail] varchar(50) DEFAULT '' NOT NULL,[companyadress] varchar(100) DEFAULT '' NOT NULL,[companyhotline] varchar(50) DEFAULT '' NOT NULL,[companymobile] varchar(50) DEFAULT '' NOT NULL,[companyzipcode] varchar(50) DEFAULT '' NOT NULL,[companyrecord] varchar(30) DEFAULT '' NOT NULL,[companysitestarttime] long NOT NULL,[mastername] varchar(20) DEFAULT '' NOT NULL,[mastertel] varchar(50) DEFAULT '' NOT NULL,[masteremail] varchar(50) DEFAULT '' NOT NULL,[feedbackemail] varchar(100) DEFAULT '' NOT NULL,[feedbacktype] integer DEFAULT 0 NOT NULL,[province] varchar(100) DEFAULT '' NOT NULL,[city] varchar(100) DEFAULT '' NOT NULL,[town] varchar(100) DEFAULT '' NOT NULL,[pagetitle] varchar(100) DEFAULT '' NOT NULL,[pagedescription] varchar(500) DEFAULT '' NOT NULL,[pagekeywords] varchar(500) DEFAULT '' NOT NULL,[imagecompresswidth] integer NOT NULL,[imagecompressquality] integer NOT NULL,[onlinestyle] integer DEFAULT 0 NOT NULL,[onlinepos] integer DEFAULT 0 NOT NULL,[onlinemargin] varchar(100) DEFAULT '' NOT NULL,[onlinerandom] varchar(100) DEFAULT '' NOT NULL,[onlinecode1] varchar(500) DEFAULT '' NOT NULL,[onlinecode2] varchar(500) DEFAULT '' NOT NULL,[onlinecode3] varchar(500) DEFAULT '' NOT NULL,[onlinecode4] varchar(500) DEFAULT '' NOT NULL,[onlinecode5] varchar(500) DEFAULT '' NOT NULL,[onlinecode6] varchar(500) DEFAULT '' NOT NULL,[onlinecode7] varchar(500) DEFAULT '' NOT NULL,[onlinecode8] varchar(500) DEFAULT '' NOT NULL,[onlinecode9] varchar(500) DEFAULT '' NOT NULL,[onlinecode10] varchar(500) DEFAULT '' NOT NULL,[onlinecode11] varchar(500) DEFAULT '' NOT NULL,[onlinecode12] varchar(500) DEFAULT '' NOT NULL,[onlinecode13] varchar(500) DEFAULT '' NOT NULL,[onlinecode14] varchar(500) DEFAULT '' NOT NULL,[onlinecode15] varchar(500) DEFAULT '' NOT NULL,[footcode] varchar(500) DEFAULT '' NOT NULL,[rewrite301] varchar(100) DEFAULT '' NOT NULL,[isurlrewrite] integer DEFAULT 0 NOT NULL,[isfastload] integer DEFAULT 0 NOT NULL,[templateid] integer DEFAULT 0 NOT NULL,[fastcsscode] varchar(10) DEFAULT '' NOT NULL,[onlinememory] integer DEFAULT 0 NOT NULL,[isopenaudit] integer DEFAULT 0 NOT NULL,[isopenverify] integer DEFAULT 0 NOT NULL,[companyqq1] varchar(15) DEFAULT '' NOT NULL,[companyqq2] varchar(15) DEFAULT '' NOT NULL,[companyqq3] varchar(15) DEFAULT '' NOT NULL,[emailserver] varchar(100) DEFAULT '' NOT NULL,[emailserverport] integer DEFAULT 25 NOT NULL,[emailpassport] varchar(100) DEFAULT '' NOT NULL,[emailpassword] varchar(100) DEFAULT '' NOT NULL,[emailadress] varchar(100) DEFAULT '' NOT NULL,[emailisssl] integer DEFAULT 0 NOT NULL,[registtype] integer DEFAULT 0 NOT NULL,[forbidregistword] varchar(500) DEFAULT '' NOT NULL,CONSTRAINT [pk_Cus] Primary key ([id]))").ToLower();
        }
        #endregion


    }
}
