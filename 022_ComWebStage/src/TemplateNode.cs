/*
 * Describes one row of the system_template table as a serializable object, with attribute metadata
 * on the class and on each property giving the table name, key column, and each column's name,
 * type and length. Each private field backs one virtual property, and the full constructor fills
 * them in column order. ToString then writes every column name and value as a one-element
 * JSON-style array. When a column is added or renamed, the field list, the constructor parameters,
 * the attributes and the output string must all be changed together.
 */
using System;
using Any;
using Any.Attribute;

namespace Com_WebStage
{

    //模板表【ID:1506】
    [DbTable(@"[
			{'Version':'1.0.0.0','Name':'system_template','Key':'id','ForeignKey':''}
			]")]
    [Serializable]
    public class TemplateNode
    {
        //变量定义
        private int	_Id;
        private int	_Number;	//模板编号
        private string	_Title;	//模板名称
        private int	_IndustryType;	//行业类型
        private int	_StyleType;	//样式类型 对应[系统/字典中的分类]表的样式类型 [手机端适用类型] 格式：1:简约大方，2:色彩靓丽，3:文艺小清新
        private string	_ColorType;	//色调类型 对应[系统/数据字典-专业版配色-颜色表中的coloridx] 格式：1.3
        private int	_QualityType;	//模板品质 对应[系统/字典中的分类]表的珍稀珍藏类型 [登录页管理字段]
        private int	_LibraryType;	//库 对应系统/数据字典-专业版配色-主题库表的libraryidx
        private string	_Pwd;	//密码
        private string	_Version;	//版本号
        private string	_EngineVersion;	//引擎版本
        /// <summary>
        /// DownCount and PayCount are plain ints with public setters, so any counting up happens
        /// outside this class.
        /// </summary>
        private int	_DownCount;	//下载量
        private int	_PayCount;	//购买量
        private string	_Link;	//链接
        private int	_Score;	//积分
        private int	_CreateId;	//创建人
        private long	_CreateTime;	//创建时间
        private int	_EditId;	//编辑人
        private long	_EditTime;	//编辑时间

        /// <summary>
        /// Leaves every int and long at zero and every string null; ToString prints those nulls as
        /// empty quoted strings, since string.Format writes a null argument as empty text.
        /// </summary>
        public TemplateNode()
        { }

        /// <summary>
        /// Parameters follow the same order as the table columns and the ToString field list. Each
        /// value goes through its property rather than the backing field, so a subclass that
        /// overrides a virtual setter sees every assignment made here, even before the subclass
        /// constructor body has run.
        /// </summary>
        public TemplateNode(int id, int number, string title, int industryType, int styleType, string colorType, int qualityType, int libraryType, string pwd, string version, string engineVersion, int downCount, int payCount, string link, int score, int createId, long createTime, int editId, long editTime)
        {
            this.Id = id;
            this.Number = number;
            this.Title = title;
            this.IndustryType = industryType;
            this.StyleType = styleType;
            this.ColorType = colorType;
            this.QualityType = qualityType;
            this.LibraryType = libraryType;
            this.Pwd = pwd;
            this.Version = version;
            this.EngineVersion = engineVersion;
            this.DownCount = downCount;
            this.PayCount = payCount;
            this.Link = link;
            this.Score = score;
            this.CreateId = createId;
            this.CreateTime = createTime;
            this.EditId = editId;
            this.EditTime = editTime;
        }

        //属性定义
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual int Id
        {
            // Id is the only column whose metadata marks it as identity and unique, and it is the
            // key named in the class-level table attribute.
            get { return _Id; }
            set { _Id = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'number','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        /// <summary>
        /// Text columns declare explicit lengths in their metadata: 30 here, 12 for pwd and 100 for
        /// link. The setter stores whatever string it is given.
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'title','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'industrytype','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int IndustryType
        {
            get { return _IndustryType; }
            set { _IndustryType = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'styletype','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int StyleType
        {
            get { return _StyleType; }
            set { _StyleType = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'colortype','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string ColorType
        {
            // Kept as text rather than an integer, so a value in the dotted form noted on its
            // field is stored unchanged.
            get { return _ColorType; }
            set { _ColorType = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'qualitytype','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int QualityType
        {
            get { return _QualityType; }
            set { _QualityType = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'librarytype','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int LibraryType
        {
            get { return _LibraryType; }
            set { _LibraryType = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'pwd','Type':'varchar','Lenght':12,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Pwd
        {
            get { return _Pwd; }
            set { _Pwd = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'version','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'engineversion','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string EngineVersion
        {
            get { return _EngineVersion; }
            set { _EngineVersion = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'downcount','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int DownCount
        {
            get { return _DownCount; }
            set { _DownCount = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'paycount','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int PayCount
        {
            get { return _PayCount; }
            set { _PayCount = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'link','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Link
        {
            get { return _Link; }
            set { _Link = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'score','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int Score
        {
            get { return _Score; }
            set { _Score = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'createid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int CreateId
        {
            get { return _CreateId; }
            set { _CreateId = value; }
        }

        /// <summary>
        /// CreateTime and EditTime are the only columns typed long, both in C# and in their
        /// metadata; every other number is an int.
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'createtime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual long CreateTime
        {
            get { return _CreateTime; }
            set { _CreateTime = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'editid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int EditId
        {
            get { return _EditId; }
            set { _EditId = value; }
        }

        [DbField(@"[
			{'Version':'1.0.0.0','Name':'edittime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual long EditTime
        {
            get { return _EditTime; }
            set { _EditTime = value; }
        }

        public override string ToString()
        {
            // The doubled braces {{ and }} are escapes that string.Format turns into literal
            // braces, and each single-brace {n} slot is filled by argument n. Numeric columns are
            // left bare and text columns sit inside quotes, so with Id 5, Number 0 and Title A,
            // the VALUES array begins [5,0,"A",.
            var json = "[{{\"VERSION\":\"1.0.0.0\", \"FIELDS\":[\"id\",\"number\",\"title\",\"industrytype\",\"styletype\",\"colortype\",\"qualitytype\",\"librarytype\",\"pwd\",\"version\",\"engineversion\",\"downcount\",\"paycount\",\"link\",\"score\",\"createid\",\"createtime\",\"editid\",\"edittime\"], \"VALUES\":[{0},{1},\"{2}\",{3},{4},\"{5}\",{6},{7},\"{8}\",\"{9}\",\"{10}\",{11},{12},\"{13}\",{14},{15},{16},{17},{18}]}}]";
            // Argument order must match both the placeholder indexes and the FIELDS names; moving
            // one argument puts a value under the wrong column name without any error.
            return string.Format(json, Id, Number, Title, IndustryType, StyleType, ColorType, QualityType, LibraryType, Pwd, Version, EngineVersion, DownCount, PayCount, Link, Score, CreateId, CreateTime, EditId, EditTime);
        }

    }

}
