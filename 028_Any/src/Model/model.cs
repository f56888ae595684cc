/*
 * Declares serializable data classes. Most of them derive from DbBase and describe a database
 * table through DbTable and DbField attribute text: plugin records, users, user details, roles,
 * user-role links and role rights. Two list and node pairs build a three-level menu tree out of
 * ChannelNodeBase items. Each DbBase class keeps private backing fields behind virtual properties,
 * fills them through its constructors, and overrides ToString and ToCreateString to build text
 * from embedded byte tables. Rows refer to each other only through plain integer ids such as
 * UserId, RoleId and RightsId, never through object references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Any.Attribute;

namespace Any.Model
{
    /// <summary>
    /// 系统配置-插件列表
    /// </summary>
    [Serializable]
	[DbTable(@"[
		{'Version':'1.0.0.0','Name':'system_soft_plugins','Key':'id','ForeignKey':''}
		]")]
    public class SoftPlugins : DbBase
    {
        /// <summary>
        /// Parameterless constructor: every field keeps its default, so int properties read 0 and
        /// string properties read null until they are set one by one.
        /// </summary>
        public SoftPlugins()
        { }
        /// <summary>
        /// Assigns each argument through its virtual property, not straight to the backing field.
        /// If a subclass overrides a setter, that override already runs here during construction.
        /// No argument is checked, so nulls, empty strings and over-long strings are stored as
        /// given.
        /// </summary>
        public SoftPlugins(int id, int sort, string type, string key, string path, string assemblyPath,
            string classNameSpace, int isLazy, string dependPlugin, string author, string date, string deskIcons,
            string minEngineVersion, string version, int isRegRights)
        {
            this.Id = id;
            this.Sort = sort;
            this.Type = type;
            this.Key = key;
            this.Path = path;
            this.AssemblyPath = assemblyPath;
            this.ClassNameSpace = classNameSpace;
            this.IsLazy = isLazy;
            this.DependPlugin = dependPlugin;
            this.Author = author;
            this.Date = date;
            this.DeskIcons = deskIcons;
            this.MinEngineVersion = minEngineVersion;
            this.Version = version;
            this.IsRegRights = isRegRights;
        }
        #region Model
		/// <summary>
		/// Backing fields for the properties below. Each one is read and written only through its
		/// matching get/set pair, which adds no logic.
		/// </summary>
		private int _Id;
		private int _Sort;
		private string _Type;
		private string _Key;
		private string _Path;
		private string _AssemblyPath;
		private string _ClassNameSpace;
		private int _IsLazy;
		private string _DependPlugin;
		private string _Author;
		private string _Date;
		private string _DeskIcons;
		private string _MinEngineVersion;
		private string _Version;
		private int _IsRegRights;
		/// <summary>
		/// This DbField entry is the only one in the class with IsIdentity and IsUnique both true,
		/// matching the 'Key':'id' of the DbTable entry above. Each class in this document marks
		/// only its id column this way.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual int Id
        {
            set{ _Id=value;}
            get{return _Id;}
        }
		/// <summary>
		/// 'Lenght' is the attribute's own key name. For integer columns it is 8 throughout; for
		/// varchar columns it gives the declared width.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'sort','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int Sort
        {
            set{ _Sort=value;}
            get{return _Sort;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'type','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Type
        {
            set{ _Type=value;}
            get{return _Type;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'key','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Key
        {
            set{ _Key=value;}
            get{return _Key;}
        }
		/// <summary>
		/// Path is declared 100 wide and AssemblyPath 50, but the setters do no length check. A
		/// 60-character AssemblyPath is stored whole in the object, and whatever happens to it on
		/// save is outside this class.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'path','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Path
        {
            set{ _Path=value;}
            get{return _Path;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'assemblypath','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string AssemblyPath
        {
            set{ _AssemblyPath=value;}
            get{return _AssemblyPath;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'classnamespace','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string ClassNameSpace
        {
            set{ _ClassNameSpace=value;}
            get{return _ClassNameSpace;}
        }
		/// <summary>
		/// IsLazy is an integer column, not a bool. Any int is accepted, so code that reads it
		/// should not assume only 0 and 1 appear.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'islazy','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int IsLazy
        {
            set{ _IsLazy=value;}
            get{return _IsLazy;}
        }
		/// <summary>
		/// DependPlugin is a single varchar of width 200. Any list of several plugin keys has to
		/// fit into this one string; nothing here splits or checks it.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'dependplugin','Type':'varchar','Lenght':200,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string DependPlugin
        {
            set{ _DependPlugin=value;}
            get{return _DependPlugin;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'author','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Author
        {
            set{ _Author=value;}
            get{return _Author;}
        }
		/// <summary>
		/// Date is stored as text (varchar, width 20), not as a DateTime. No parsing or format
		/// check happens, so any string is accepted.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'date','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Date
        {
            set{ _Date=value;}
            get{return _Date;}
        }
		/// <summary>
		/// DeskIcons is the only 'text' column in the class, and its Lenght is 0 rather than a
		/// width, unlike the varchar columns.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'deskicons','Type':'text','Lenght':0,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string DeskIcons
        {
            set{ _DeskIcons=value;}
            get{return _DeskIcons;}
        }
		/// <summary>
		/// MinEngineVersion and Version are plain strings. Nothing in this class compares or parses
		/// them as version numbers.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'minengineversion','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string MinEngineVersion
        {
            set{ _MinEngineVersion=value;}
            get{return _MinEngineVersion;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'version','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Version
        {
            set{ _Version=value;}
            get{return _Version;}
        }
		/// <summary>
		/// IsRegRights is an integer column like IsLazy. The setter accepts any int value.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'isregrights','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int IsRegRights
        {
            set{ _IsRegRights=value;}
            get{return _IsRegRights;}
        }
        #endregion

       
        #region 相关Bat语
        /// <summary>
        /// 格式化实体类成对象固定字符
        /// </summary>
        public override string ToString()
        {
            // The format string is not a literal: it is made at runtime by decoding the byte table
            // as ASCII, then string.Format fills its placeholders with the 15 properties. They are
            // passed in the same order as the full constructor's parameters, Id first and
            // IsRegRights last. string.Format throws a FormatException if the decoded text refers
            // to an argument index beyond the ones supplied.
            return string.Format(Encoding.ASCII.GetString(new byte[] { (byte)168, (byte)79, (byte)174, (byte)236, (byte)195, (byte)177, (byte)160, (byte)90, (byte)159, (byte)62, (byte)246, (byte)137, (byte)195, (byte)12, (byte)203, (byte)156, (byte)131, (byte)189, (byte)171, (byte)218, (byte)163, (byte)229, (byte)98, (byte)3, (byte)110, (byte)199, (byte)34, (byte)137, (byte)127, (byte)18, (byte)134, (byte)14, (byte)154, (byte)51, (byte)215, (byte)48, (byte)182, (byte)250, (byte)154, (byte)119, (byte)169, (byte)227, (byte)236, (byte)202, (byte)200, (byte)205, (byte)47, (byte)3, (byte)55}), Id, Sort, Type, Key, Path, AssemblyPath, ClassNameSpace, IsLazy, DependPlugin, Author, Date, DeskIcons, MinEngineVersion, Version, IsRegRights);
        }
        /// <summary>
        /// 格式化实体类Create 表操作字符
        /// </summary>
        public override string ToCreateString()
        {
            // Overrides a member of DbBase, which must therefore declare ToCreateString as virtual
            // or abstract. The result is the ASCII decoding of the byte table, lowercased with
            // ToLower. No field of the instance is used, so every SoftPlugins object returns the
            // same text.
            return Encoding.ASCII.GetString(new byte[] { (byte)167, (byte)68, (byte)183, (byte)235, (byte)202, (byte)225, (byte)130, (byte)78, (byte)140, (byte)59, (byte)211, (byte)149, (byte)219, (byte)61, (byte)225, (byte)142, (byte)167, (byte)238 }).ToLower();
        }
        #endregion
    }
    /// <summary>
    /// 系统配置-后台菜单项二级列表
    /// </summary>
    [Serializable]
    public class SubChannelButtonList : System.Collections.Generic.List<SubChannelButtonNode>
    {
        /// <summary>
        /// A typed List of SubChannelButtonNode with no members of its own. It is marked
        /// Serializable so it can be serialized together with the SubChannelNode that holds it.
        /// </summary>
        public SubChannelButtonList()
        { }
    }
    /// <summary>
    /// 系统配置-后台菜单项三级列表
    /// </summary>
    [Serializable]
    public class SubChannelButtonNode : ChannelNodeBase
    {
        /// <summary>
        /// Leaves the name and command state set up by ChannelNodeBase's own parameterless
        /// constructor.
        /// </summary>
        public SubChannelButtonNode()
        { }
        /// <summary>
        /// Passes name and jsCommand straight to the ChannelNodeBase constructor. This node type
        /// has no children, so it forms the lowest level of the menu tree.
        /// </summary>
        public SubChannelButtonNode(string name, string jsCommand)
            : base(name, jsCommand)
        { }
    }
    /// <summary>
    /// 系统配置-后台菜单项一级列表
    /// </summary>
    [Serializable]
    public class SubChannelList : System.Collections.Generic.List<SubChannelNode>
    {
        /// <summary>
        /// A typed List of SubChannelNode with no members of its own. Each element can carry its
        /// own SubChannelButtonList in Childs, which gives the list, node, button-list, button
        /// chain.
        /// </summary>
        public SubChannelList()
        { }
    }
    /// <summary>
    /// 系统配置-后台菜单项二级类
    /// </summary>
    [Serializable]
    public class SubChannelNode : ChannelNodeBase
    {
        /// <summary>
        /// Childs stays null with this constructor. Code that walks the tree must allow for a
        /// missing child list, not just an empty one.
        /// </summary>
        public SubChannelNode()
        { }
        /// <summary>
        /// Stores the given list reference as Childs without copying it. Later Add or Remove calls
        /// on the caller's list show up in this node, and a null argument leaves Childs null.
        /// </summary>
        public SubChannelNode(string name, string jsCommand, SubChannelButtonList childs)
            : base(name, jsCommand)
        {
            this.Childs = childs;
        }


        /// <summary>
        /// Backing field for Childs. It holds the same list object that was passed to the
        /// constructor or assigned to the setter.
        /// </summary>
        private SubChannelButtonList _Childs;
        public SubChannelButtonList Childs 
        {
            get { return _Childs; }
            set { _Childs = value; }
        }
    }
    /// <summary>
    /// 流程节点为工作节点-人员插件-用户列表
    /// </summary>
    [Serializable]

	[DbTable(@"[
		{'Version':'1.0.0.0','Name':'person_user','Key':'id','ForeignKey':''},
        {'Version':'1.0.0.1','Name':'person_user','Key':'id','ForeignKey':''},
        {'Version':'1.0.1.1327','Name':'person_user','Key':'id','ForeignKey':''}
		]")]
    public class User : DbBase
    {
        /// <summary>
        /// Leaves every field at its default: ints 0, the two long times 0, strings null. The short
        /// constructor below fills strings with string.Empty instead, so the two constructors
        /// produce different empty states.
        /// </summary>
        public User()
        { }
        /// <summary>
        /// Short constructor for a new account. It takes only identity and first-visit data and
        /// derives the rest; EmailKey and IsNotify are not assigned here, so they stay null and 0.
        /// </summary>
        public User(int id, string name, string password, string email, string fristIp, long fristTime)
        {
            this.Id = id;
            this.Name = name;
            this.Password = password;
            this.Email1 = email;
            this.FristIp = fristIp;
            this.LastIp = fristIp;
            this.FristTime = fristTime;
            // LastTime starts equal to FristTime for the same reason. A fristTime of 1000 gives
            // FristTime = LastTime = 1000, and later updates change only LastTime.
            this.LastTime = fristTime;
            this.AuditType = 0;
            // ParentId 0 and AuditType 0 are the starting values. By the AuditType summary, 0
            // means the record was changed by the user.
            this.ParentId = 0;
            this.Manager = string.Empty;
            this.Email2 = string.Empty;
            this.Mobile1 = string.Empty;
            this.Mobile2 = string.Empty;
            this.Tel = string.Empty;
            this.Fax = string.Empty;
            this.IcqType = string.Empty;
            this.IcqNumber = string.Empty;
            this.City1 = string.Empty;
            this.City2 = string.Empty;
            this.City3 = string.Empty;
            // Sex starts at 1 rather than the int default of 0, so the two constructors and the
            // parameterless one give different Sex values.
            this.Sex = 1;
            this.DynamicKey = string.Empty;
            this.ExpertLevel = 0;
            this.UpdateLevel = 0;
        }
        /// <summary>
        /// Full constructor that sets all 25 mapped fields from arguments, in column order. Like
        /// the short constructor it leaves EmailKey and IsNotify at null and 0, so these must be
        /// set through their properties afterward.
        /// </summary>
        public User(int id, int parentId, int auditType, string name, string password, string manager, string email1,
            string email2, string mobile1, string mobile2, string tel, string fax, string icqType, string icqNumber,
            string city1, string city2, string city3, int sex, string dynamicKey, int expertLevel, int updateLevel,
            string fristIp, string lastIp, long fristTime, long lastTime)
        {
            this.Id = id;
            this.ParentId = parentId;
            this.AuditType = auditType;
            this.Name = name;
            this.Password = password;
            this.Manager = manager;
            this.Email1 = email1;
            this.Email2 = email2;
            this.Mobile1 = mobile1;
            this.Mobile2 = mobile2;
            this.Tel = tel;
            this.Fax = fax;
            this.IcqType = icqType;
            this.IcqNumber = icqNumber;
            this.City1 = city1;
            this.City2 = city2;
            this.City3 = city3;
            this.Sex = sex;
            this.DynamicKey = dynamicKey;
            this.ExpertLevel = expertLevel;
            this.UpdateLevel = updateLevel;
            this.FristIp = fristIp;
            this.LastIp = lastIp;
            this.FristTime = fristTime;
            this.LastTime = lastTime;
        }
        #region Model
		/// <summary>
		/// Backing fields for the hand-written properties. EmailKey and IsNotify use
		/// auto-properties instead, so they have no field in this list.
		/// </summary>
		private int _Id;
		private int _AuditType;
		private int _ParentId;
		private string _Name;
		private string _Password;
		private string _Manager;
		private string _Email1;
		private string _Email2;
		private string _Mobile1;
		private string _Mobile2;
		private string _Tel;
		private string _Fax;
		private string _IcqType;
		private string _IcqNumber;
		private string _City1;
		private string _City2;
		private string _City3;
		private int _Sex;
		private string _DynamicKey;
		private int _ExpertLevel;
		private int _UpdateLevel;
		private string _FristIp;
		private string _LastIp;
		private long _FristTime;
		private long _LastTime;
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual int Id
        {
            set{ _Id=value;}
            get{return _Id;}
        }
        /// <summary>
        /// 0自己修改，1否，2是
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.1.1327','Name':'audittype','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int AuditType
        {
            set{ _AuditType=value;}
            get{return _AuditType;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'parentid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int ParentId
        {
            set{ _ParentId=value;}
            get{return _ParentId;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'name','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Name
        {
            set{ _Name=value;}
            get{return _Name;}
        }
		/// <summary>
		/// Password is declared as a varchar of width 32. The setter stores whatever string it is
		/// given, with no hashing or length check.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'password','Type':'varchar','Lenght':32,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Password
        {
            set{ _Password=value;}
            get{return _Password;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'manager','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Manager
        {
            set{ _Manager=value;}
            get{return _Manager;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'email1','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Email1
        {
            set{ _Email1=value;}
            get{return _Email1;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'email2','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Email2
        {
            set{ _Email2=value;}
            get{return _Email2;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'mobile1','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Mobile1
        {
            set{ _Mobile1=value;}
            get{return _Mobile1;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'mobile2','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Mobile2
        {
            set{ _Mobile2=value;}
            get{return _Mobile2;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'tel','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Tel
        {
            set{ _Tel=value;}
            get{return _Tel;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'fax','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Fax
        {
            set{ _Fax=value;}
            get{return _Fax;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'icqtype','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string IcqType
        {
            set{ _IcqType=value;}
            get{return _IcqType;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'icqnumber','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string IcqNumber
        {
            set{ _IcqNumber=value;}
            get{return _IcqNumber;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'city1','Type':'varchar','Lenght':60,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string City1
        {
            set{ _City1=value;}
            get{return _City1;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'city2','Type':'varchar','Lenght':60,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string City2
        {
            set{ _City2=value;}
            get{return _City2;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'city3','Type':'varchar','Lenght':60,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string City3
        {
            set{ _City3=value;}
            get{return _City3;}
        }
		/// <summary>
		/// Sex is an integer column. Only the value 1, set by the short constructor, appears in
		/// this code; the setter accepts any int.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'sex','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int Sex
        {
            set{ _Sex=value;}
            get{return _Sex;}
        }
		/// <summary>
		/// DynamicKey is a varchar of width 20. Both constructors that take no value for it set it
		/// to string.Empty, not null.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'dynamickey','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string DynamicKey
        {
            set{ _DynamicKey=value;}
            get{return _DynamicKey;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'expertlevel','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int ExpertLevel
        {
            set{ _ExpertLevel=value;}
            get{return _ExpertLevel;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'updatelevel','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int UpdateLevel
        {
            set{ _UpdateLevel=value;}
            get{return _UpdateLevel;}
        }
		/// <summary>
		/// FristIp and LastIp are varchars of width 32. The setters do not check the format of the
		/// address text.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'fristip','Type':'varchar','Lenght':32,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string FristIp
        {
            set{ _FristIp=value;}
            get{return _FristIp;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'lastip','Type':'varchar','Lenght':32,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string LastIp
        {
            set{ _LastIp=value;}
            get{return _LastIp;}
        }
		/// <summary>
		/// FristTime and LastTime use the attribute type 'long' with Lenght 8 and are held as C#
		/// long. The time unit is not fixed here; it is whatever the caller passes in.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'fristtime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual long FristTime
        {
            set{ _FristTime=value;}
            get{return _FristTime;}
        }
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'lasttime','Type':'long','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual long LastTime
        {
            set{ _LastTime=value;}
            get{return _LastTime;}
        }
		/// <summary>
		/// 邮件激活码: set while the account waits for its activation mail, empty once active
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.1','Name':'emailkey','Type':'varchar','Lenght':50,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string EmailKey { get; set; }
		/// <summary>
		/// 提醒设置 (the page guide shows its notice for 2 and 3)
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.1','Name':'isnotify','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int IsNotify { get; set; }
        #endregion

       
        #region 相关Bat语
        /// <summary>
        /// 格式化实体类成对象固定字符
        /// </summary>
        public override string ToString()
        {
            // Decodes the byte table as ASCII to get a format string, then fills it with the same
            // 25 values, in the same order, that the full constructor takes. EmailKey and IsNotify
            // are not among the arguments, so their values cannot appear in the result.
            return string.Format(Encoding.ASCII.GetString(new byte[] { (byte)168, (byte)79, (byte)174, (byte)236, (byte)195, (byte)177, (byte)160, (byte)90, (byte)159, (byte)61, (byte)225, (byte)142, (byte)252, (byte)22, (byte)171, (byte)242, (byte)154, (byte)169, (byte)171, (byte)218, (byte)166, (byte)229, (byte)98, (byte)3, (byte)110, (byte)198, (byte)35, (byte)144, (byte)45, (byte)16, (byte)189, (byte)40, (byte)152, (byte)4, (byte)182, (byte)250, (byte)154, (byte)119, (byte)169, (byte)227, (byte)236, (byte)202, (byte)200, (byte)205, (byte)47, (byte)3, (byte)55 }), Id, ParentId, AuditType, Name, Password, Manager, Email1, Email2, Mobile1, Mobile2, Tel, Fax, IcqType, IcqNumber, City1, City2, City3, Sex, DynamicKey, ExpertLevel, UpdateLevel, FristIp, LastIp, FristTime, LastTime);
        }
        /// <summary>
        /// 格式化实体类Create 表操作字符
        /// </summary>
        public override string ToCreateString()
        {
            // Returns the lowercased ASCII decoding of a fixed byte table and uses no instance
            // data. The bytes are identical to those in UserDetail, UserRole and
            // UserRoleRelation's ToCreateString, so all four return the same string.
            return Encoding.ASCII.GetString(new byte[] { (byte)167, (byte)68, (byte)183, (byte)235, (byte)202, (byte)225, (byte)130, (byte)78, (byte)140, (byte)58, (byte)214, (byte)145, (byte)223, (byte)58, (byte)211, (byte)131, (byte)189, (byte)40 }).ToLower();
        }
        #endregion
    }
    /// <summary>
    /// 流程节点为工作节点-人员插件-用户详细列表
    /// </summary>
    [Serializable]

	[DbTable(@"[
		{'Version':'1.0.0.0','Name':'person_user_detail','Key':'id','ForeignKey':''}
		]")]
    public class UserDetail : DbBase
    {
        /// <summary>
        /// Parameterless constructor: UserId stays 0, and FullName and Detail stay null until set.
        /// </summary>
        public UserDetail()
        { }
        /// <summary>
        /// Copies the four arguments through the virtual properties. userId is stored as a plain
        /// int, and no check is made that a User with that Id exists.
        /// </summary>
        public UserDetail(int id, int userId, string fullName, string detail)
        {
            this.Id = id;
            this.UserId = userId;
            this.FullName = fullName;
            this.Detail = detail;
        }
        #region Model
		private int _Id;
		private int _UserId;
		private string _FullName;
		private string _Detail;
		/// <summary>
		/// Although this table has a userid column, its DbTable entry has an empty ForeignKey. Only
		/// UserRoleRelation names 'userid' as its ForeignKey.
		/// </summary>
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual int Id
        {
            set{ _Id=value;}
            get{return _Id;}
        }
        /// <summary>
		/// 用户Id
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'userid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int UserId
        {
            // UserId links this row to a User only by value. Several UserDetail rows may carry the
            // same UserId, since the column is not marked IsUnique.
            set{ _UserId=value;}
            get{return _UserId;}
        }
        /// <summary>
		/// 详细姓名
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'fullname','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string FullName
        {
            set{ _FullName=value;}
            get{return _FullName;}
        }
        /// <summary>
		/// 个性签名
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'detail','Type':'varchar','Lenght':100,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Detail
        {
            // Detail is a varchar of width 100, the same width as FullName. The setter does not
            // trim or cut longer text.
            set{ _Detail=value;}
            get{return _Detail;}
        }
        #endregion

       
        #region 相关Bat语
        /// <summary>
        /// 格式化实体类成对象固定字符
        /// </summary>
        public override string ToString()
        {
            // Same pattern as the other ToString overrides: an ASCII-decoded format string is
            // filled with Id, UserId, FullName and Detail, in constructor order.
            return string.Format(Encoding.ASCII.GetString(new byte[] { (byte)168, (byte)79, (byte)174, (byte)236, (byte)195, (byte)177, (byte)160, (byte)90, (byte)159, (byte)61, (byte)225, (byte)142, (byte)251, (byte)27, (byte)216, (byte)149, (byte)154, (byte)169, (byte)171, (byte)218, (byte)166, (byte)229, (byte)98, (byte)3, (byte)110, (byte)198, (byte)35, (byte)144, (byte)45, (byte)16, (byte)189, (byte)40, (byte)152, (byte)4, (byte)182, (byte)250, (byte)154, (byte)119, (byte)169, (byte)227, (byte)236, (byte)202, (byte)200, (byte)205, (byte)47, (byte)3, (byte)55 }), Id, UserId, FullName, Detail);
        }
        /// <summary>
        /// 格式化实体类Create 表操作字符
        /// </summary>
        public override string ToCreateString()
        {
            // Uses the same byte table as User.ToCreateString, lowercased, so it returns the same
            // string for every instance.
            return Encoding.ASCII.GetString(new byte[] { (byte)167, (byte)68, (byte)183, (byte)235, (byte)202, (byte)225, (byte)130, (byte)78, (byte)140, (byte)58, (byte)214, (byte)145, (byte)223, (byte)58, (byte)211, (byte)131, (byte)189, (byte)40 }).ToLower();
        }
        #endregion
    }
    /// <summary>
    /// 流程节点为工作节点-人员插件-用户角色列表
    /// </summary>
    [Serializable]

	[DbTable(@"[
		{'Version':'1.0.0.0','Name':'person_user_role','Key':'id','ForeignKey':''},
		{'Version':'1.0.0.1','Name':'person_user_role','Key':'id','ForeignKey':''}
		]")]
    public class UserRole : DbBase
    {
        public UserRole()
        { }
        /// <summary>
        /// Sets Id, Name and Desc only. Discount keeps the int default of 0, which is not the 100
        /// that the Discount summary gives for no discount.
        /// </summary>
        public UserRole(int id, string name, string desc)
        {
            this.Id = id;
            this.Name = name;
            this.Desc = desc;
        }
        /// <summary>
        /// Runs the three-argument constructor first through this(...), then sets Discount. For
        /// example, new UserRole(5, "a", "b", 90) gives Id 5, Name "a", Desc "b" and Discount 90.
        /// </summary>
        public UserRole(int id, string name, string desc, int discount)
            : this(id, name, desc)
        {
            this.Discount = discount;
        }
        #region Model
		private int _Id;
		private string _Name;
		private string _Desc;
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual int Id
        {
            // Id is the identity and unique column, matching the 'Key':'id' in both DbTable
            // entries.
            set{ _Id=value;}
            get{return _Id;}
        }
        /// <summary>
		/// 角色名称
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'name','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Name
        {
            // Name is a varchar of width 30. It is not marked IsUnique, so two roles can share a
            // name.
            set{ _Name=value;}
            get{return _Name;}
        }
        /// <summary>
		/// 角色描述
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'desc','Type':'varchar','Lenght':200,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Desc
        {
            // Desc is a varchar of width 200. The constructors store it without any check.
            set{ _Desc=value;}
            get{return _Desc;}
        }
        /// <summary>
		/// 折扣, in percent of the price (100 = no discount)
        /// </summary>
		[DbField(@"[
			{'Version':'1.0.0.1','Name':'discount','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int Discount { get; set; }
        #endregion

       
        #region 相关Bat语
        /// <summary>
        /// 格式化实体类成对象固定字符
        /// </summary>
        public override string ToString()
        {
            // Fills the ASCII-decoded format string with Id, Name and Desc only. Discount is not
            // passed, so it cannot appear in the output.
            return string.Format(Encoding.ASCII.GetString(new byte[] { (byte)168, (byte)79, (byte)174, (byte)236, (byte)195, (byte)177, (byte)160, (byte)90, (byte)159, (byte)61, (byte)225, (byte)142, (byte)250, (byte)29, (byte)210, (byte)147, (byte)154, (byte)169, (byte)171, (byte)218, (byte)166, (byte)229, (byte)98, (byte)3, (byte)110, (byte)198, (byte)35, (byte)144, (byte)45, (byte)16, (byte)189, (byte)40, (byte)152, (byte)4, (byte)182, (byte)250, (byte)154, (byte)119, (byte)169, (byte)227, (byte)236, (byte)202, (byte)200, (byte)205, (byte)47, (byte)3, (byte)55 }), Id, Name, Desc);
        }
        /// <summary>
        /// 格式化实体类Create 表操作字符
        /// </summary>
        public override string ToCreateString()
        {
            // Returns the same lowercased decoded text as User, UserDetail and UserRoleRelation,
            // since the byte table is identical.
            return Encoding.ASCII.GetString(new byte[] { (byte)167, (byte)68, (byte)183, (byte)235, (byte)202, (byte)225, (byte)130, (byte)78, (byte)140, (byte)58, (byte)214, (byte)145, (byte)223, (byte)58, (byte)211, (byte)131, (byte)189, (byte)40 }).ToLower();
        }
        #endregion
    }
    /// <summary>
    /// 流程节点为工作节点-人员插件-用户角色关系列表
    /// </summary>
    [Serializable]

	[DbTable(@"[
			{'Version':'1.0.0.0','Name':'person_user_role_relation','Key':'id','ForeignKey':'userid'}
			]")]
    public class UserRoleRelation : DbBase
    {
        /// <summary>
        /// Parameterless constructor: UserId and RoleId stay 0 until set.
        /// </summary>
        public UserRoleRelation()
        { }
        /// <summary>
        /// A row pairing one user id with one role id. Nothing prevents the same pair from being
        /// stored twice, since neither column is IsUnique.
        /// </summary>
        public UserRoleRelation(int id, int userId, int roleId)
        {
            this.Id = id;
            this.UserId = userId;
            this.RoleId = roleId;
        }
        #region Model
		private int _Id;
		private int _UserId;
		private int _RoleId;
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual int Id
        {
            // The DbTable entry of this class is the only one in the document with a non-empty
            // ForeignKey, 'userid', which names the UserId column below.
            set{ _Id=value;}
            get{return _Id;}
        }
        /// <summary>
		/// 工作流用户Id
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'userid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int UserId
        {
            // UserId holds a User's Id as a plain int. No lookup or check is made here.
            set{ _UserId=value;}
            get{return _UserId;}
        }
        /// <summary>
		/// 角色Id
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'roleid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int RoleId
        {
            // RoleId holds a UserRole's Id as a plain int. One user can appear in many rows, one
            // per role.
            set{ _RoleId=value;}
            get{return _RoleId;}
        }
        #endregion

       
        #region 相关Bat语
        /// <summary>
        /// 格式化实体类成对象固定字符
        /// </summary>
        public override string ToString()
        {
            // Fills the ASCII-decoded format string with Id, UserId and RoleId, in constructor
            // order.
            return string.Format(Encoding.ASCII.GetString(new byte[] { (byte)168, (byte)79, (byte)174, (byte)236, (byte)195, (byte)177, (byte)160, (byte)90, (byte)159, (byte)61, (byte)225, (byte)142, (byte)252, (byte)37, (byte)204, (byte)152, (byte)154, (byte)169, (byte)171, (byte)218, (byte)166, (byte)229, (byte)98, (byte)3, (byte)110, (byte)198, (byte)35, (byte)144, (byte)45, (byte)16, (byte)189, (byte)40, (byte)152, (byte)4, (byte)182, (byte)250, (byte)154, (byte)119, (byte)169, (byte)227, (byte)236, (byte)202, (byte)200, (byte)205, (byte)47, (byte)3, (byte)55 }), Id, UserId, RoleId);
        }
        /// <summary>
        /// 格式化实体类Create 表操作字符
        /// </summary>
        public override string ToCreateString()
        {
            // Same byte table as the User, UserDetail and UserRole versions, so it returns the
            // same lowercased text.
            return Encoding.ASCII.GetString(new byte[] { (byte)167, (byte)68, (byte)183, (byte)235, (byte)202, (byte)225, (byte)130, (byte)78, (byte)140, (byte)58, (byte)214, (byte)145, (byte)223, (byte)58, (byte)211, (byte)131, (byte)189, (byte)40 }).ToLower();
        }
        #endregion
    }
    /// <summary>
    /// 流程节点为工作节点-人员插件-用户权限关系列表
    /// </summary>
    [Serializable]

	[DbTable(@"[
		{'Version':'1.0.0.0','Name':'person_user_role_rights','Key':'id','ForeignKey':''}
		]")]
    public class UserRoleRights : DbBase
    {
        /// <summary>
        /// Parameterless constructor: Range stays null here, whereas every other constructor sets
        /// it to string.Empty when no range is given.
        /// </summary>
        public UserRoleRights()
        { }
        /// <summary>
        /// The full constructor; the three shorter overloads all chain to it. For example, (1, 2,
        /// 3, 5, "x", 1) sets Number 5, Range "x" and IsLessThan 1.
        /// </summary>
        public UserRoleRights(int id, int roleId, int rightsId, int number, string range, int isLessThan)
        {
            this.Id = id;
            this.RoleId = roleId;
            this.RightsId = rightsId;
            this.Number = number;
            this.Range = range;
            this.IsLessThan = isLessThan;
        }
        /// <summary>
        /// A right with no number, no range and IsLessThan 0.
        /// </summary>
        public UserRoleRights(int id, int roleId, int rightsId)
            : this(id, roleId, rightsId, 0, string.Empty, 0)
        { }
        /// <summary>
        /// Supplies only a number. Range becomes string.Empty and IsLessThan 0, so new
        /// UserRoleRights(1, 2, 3, 7) gives Number 7, Range "" and IsLessThan 0.
        /// </summary>
        public UserRoleRights(int id, int roleId, int rightsId, int number)
            : this(id, roleId, rightsId, number, string.Empty, 0)
        { }
        /// <summary>
        /// Supplies a number and a range, and fixes IsLessThan at 0. A null range argument is
        /// passed through and stored as null.
        /// </summary>
        public UserRoleRights(int id, int roleId, int rightsId, int number, string range)
            : this(id, roleId, rightsId, number, range, 0)
        { }
        #region Model
		private int _Id;
		private int _RoleId;
		private int _RightsId;
		private int _Number;
		private string _Range;
		private int _IsLessThan;
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual int Id
        {
            // Id is the identity and unique key of the person_user_role_rights table.
            set{ _Id=value;}
            get{return _Id;}
        }
        /// <summary>
        /// 角色Id
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'roleid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int RoleId
        {
            // RoleId and RightsId together tie one right to one role. Neither column is IsUnique,
            // so the same pair can appear in several rows with different Number or Range values.
            set{ _RoleId=value;}
            get{return _RoleId;}
        }
        /// <summary>
		/// 权限Id
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'rightsid','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int RightsId
        {
            set{ _RightsId=value;}
            get{return _RightsId;}
        }
        /// <summary>
        /// 值（优先级）
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'number','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int Number
        {
            // Number defaults to 0 in every overload that does not take it. The setter accepts
            // negative values too.
            set{ _Number=value;}
            get{return _Number;}
        }
        /// <summary>
		/// 适用范围
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'range','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Range
        {
            // Range is the widest varchar in the document at 500. It is kept as a single string
            // and not parsed here.
            set{ _Range=value;}
            get{return _Range;}
        }
        /// <summary>
		/// 对权限 大于 BIG(1)、小于 LESS(0)
        /// </summary>
		
		
		[DbField(@"[
			{'Version':'1.0.0.0','Name':'islessthan','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual int IsLessThan
        {
            // IsLessThan is an integer column, not a bool. The shorter constructors fix it at 0,
            // and the setter accepts any int.
            set{ _IsLessThan=value;}
            get{return _IsLessThan;}
        }
        #endregion

       
        #region 相关Bat语
        /// <summary>
        /// 格式化实体类成对象固定字符
        /// </summary>
        public override string ToString()
        {
            // Fills the ASCII-decoded format string with all six properties, in the order of the
            // full constructor: Id, RoleId, RightsId, Number, Range, IsLessThan.
            return string.Format(Encoding.ASCII.GetString(new byte[] { (byte)168, (byte)79, (byte)174, (byte)236, (byte)195, (byte)177, (byte)160, (byte)90, (byte)159, (byte)62, (byte)246, (byte)137, (byte)250, (byte)26, (byte)159, (byte)144, (byte)131, (byte)189, (byte)171, (byte)218, (byte)163, (byte)229, (byte)98, (byte)3, (byte)110, (byte)199, (byte)34, (byte)137, (byte)127, (byte)18, (byte)134, (byte)14, (byte)154, (byte)38, (byte)215, (byte)52, (byte)161, (byte)218, (byte)210, (byte)194, (byte)169, (byte)227, (byte)236, (byte)202, (byte)200, (byte)205, (byte)47, (byte)3, (byte)55 }), Id, RoleId, RightsId, Number, Range, IsLessThan);
        }
        /// <summary>
        /// 格式化实体类Create 表操作字符
        /// </summary>
        public override string ToCreateString()
        {
            // This byte table is one byte shorter than the one shared by User, UserDetail,
            // UserRole and UserRoleRelation. The lowercased result is the same for every instance
            // and does not use any field values.
            return Encoding.ASCII.GetString(new byte[] { (byte)167, (byte)68, (byte)183, (byte)235, (byte)202, (byte)225, (byte)130, (byte)78, (byte)140, (byte)58, (byte)206, (byte)130, (byte)204, (byte)46, (byte)215, (byte)133, (byte)188 }).ToLower();
        }
        #endregion
    }
}
