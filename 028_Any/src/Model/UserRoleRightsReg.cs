/*
 * Describes one row of the person_user_role_rights_reg table and how to emit its text forms. The
 * DbTable and DbField attributes give the table name, the key column and each column's version,
 * type and length. The constructors and virtual properties carry the row's values. ToString
 * renders those values as a quoted text block. ToCreateString returns a fixed statement that
 * passes the whole column list to pr_database_struct_create.
 */
using System;
using Any.Attribute;

namespace Any.Model
{
    /// <summary>
    /// 用户权限组模型
    /// </summary>
    [Serializable]
    [DbTable("[\r\n\t\t{'Version':'1.0.0.0','Name':'person_user_role_rights_reg','Key':'id','ForeignKey':''}\r\n\t\t]")]
    public class UserRoleRightsReg:DbBase
    {
        /// <summary>
        /// 默认构造
        /// </summary>
        public UserRoleRightsReg()
        {
        }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="id"></param>
        /// <param name="pluginKey"></param>
        /// <param name="name"></param>
        /// <param name="desc"></param>
        /// <param name="type"></param>
        /// <param name="defaultValue"></param>
        public UserRoleRightsReg(int id,
            string pluginKey,
            string name,
            string desc,
            int type,
            string defaultValue)
        {
            // Each argument goes straight to its property, with no checks, so null strings and any
            // int for Type are stored as given.
            Id = id;
            PluginKey = pluginKey;
            Name = name;
            Desc = desc;
            Type = type;
            DefaultValue = defaultValue;
        }
        /// <summary>
        /// 数据版本控制及基本操作起始定义
        /// </summary>
        [DbField("[\r\n\t\t\t{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}\r\n\t\t\t]")]
        public virtual int Id { get; set; }
        /// <summary>
        /// 数据版本控制及基本操作起始定义
        /// </summary>
        [DbField("[\r\n\t\t\t{'Version':'1.0.0.0','Name':'pluginkey','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}\r\n\t\t\t]")]
        public virtual string PluginKey { get; set; }
        /// <summary>
        /// 数据版本控制及基本操作起始定义
        /// </summary>
        [DbField("[\r\n\t\t\t{'Version':'1.0.0.0','Name':'name','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}\r\n\t\t\t]")]
        public virtual string Name { get; set; }
        /// <summary>
        /// 数据版本控制及基本操作起始定义
        /// </summary>
        [DbField("[\r\n\t\t\t{'Version':'1.0.0.0','Name':'desc','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}\r\n\t\t\t]")]
        public virtual string Desc { get; set; }
        /// <summary>
        /// 数据版本控制及基本操作起始定义
        /// </summary>
        [DbField("[\r\n\t\t\t{'Version':'1.0.0.0','Name':'type','Type':'integer','Lenght':8,'IsIdentity':false,'IsUnique':false}\r\n\t\t\t]")]
        public virtual int Type { get; set; }
        /// <summary>
        /// 数据版本控制及基本操作起始定义
        /// </summary>
        [DbField("[\r\n\t\t\t{'Version':'1.0.0.0','Name':'defaultvalue','Type':'varchar','Lenght':500,'IsIdentity':false,'IsUnique':false}\r\n\t\t\t]")]
        public virtual string DefaultValue { get; set; }
       
        /// <summary>
        ///重新实现对象输出方法
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Doubled braces become literal braces; for Id 3, PluginKey "p", Name "n", Desc "d",
            // Type 1, DefaultValue "x" the core is {'Db':'3>p','Field':'n>d','Desc':'1,x'},
            // wrapped in CR LF and tab padding.
            return string.Format("\r\n\t\t\t{{'Db':'{0}>{1}','Field':'{2}>{3}','Desc':'{4},{5}'}}\r\n\t\t\t",
                            Id,
                            PluginKey,
                            Name,
                            Desc,
                            Type,
                            DefaultValue);
        }

        /// <summary>
        /// Overrides a member of DbBase and never reads the instance's properties, so every
        /// instance returns the same text.
        /// </summary>
        public override string ToCreateString()
        {
            // The column lengths here (8, 30, 30, 20, 8, 500) match the DbField attributes above,
            // so a change to one must be made in both places; ToLower runs over the whole string,
            // and the Chinese column descriptions have no case to change.
            return ("EXEC pr_database_struct_create \r\n\t\t" +
                "{'Db':'person_user_role_rights_reg','Field':'[{\"name\":\"id\",\"type\":\"int\",\"length\":8,\"key\":\"pri\",\"isnull\":0,\"default\":0,\"extra\":\"auto_increment\",\"desc\":\"自动编号\"},{\"name\":\"pluginkey\",\"type\":\"varchar\",\"length\":30,\"key\":\"\",\"isnull\":1,\"default\":\"\",\"extra\":\"\",\"desc\":\"插件\"},{\"name\":\"name\",\"type\":\"varchar\",\"length\":30,\"key\":\"\",\"isnull\":1,\"default\":\"\",\"extra\":\"\",\"desc\":\"名称\"},{\"name\":\"desc\",\"type\":\"varchar\",\"length\":20,\"key\":\"\",\"isnull\":1,\"default\":\"\",\"extra\":\"\",\"desc\":\"描述\"},{\"name\":\"type\",\"type\":\"int\",\"length\":8,\"key\":\"\",\"isnull\":0,\"default\":0,\"extra\":\"\",\"desc\":\"类型\"},{\"name\":\"defaultvalue\",\"type\":\"varchar\",\"length\":500,\"key\":\"\",\"isnull\":1,\"default\":\"\",\"extra\":\"\",\"desc\":\"值\"}]'}").
                ToLower();
        }
    }
}
