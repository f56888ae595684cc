/*
 * Maps the system_soft_config table: a row of engine version, globalization, initialization state
 * and license text. The class implements INotifyPropertyChanged itself. Each of its six
 * constructor-settable properties stores its value and calls OnPropertyChanged, which raises
 * PropertyChanged for any subscribers and appends the property name to ChangeProperties. That list
 * therefore records every assignment in order. InitMode and NewVersion are auto-properties outside
 * that mechanism and outside both ToString and ToCreateString.
 */
using System;
using System.Collections.Generic;
using Any;
using Any.Attribute;
using Any.Model;
using System.ComponentModel;

namespace Any.Model
{
    /// <summary>
    /// 软件配置表
    /// </summary>
    [Serializable]
    [DbTable(@"[
		{'Version':'1.0.0.0','Name':'system_soft_config','Key':'id','ForeignKey':''}
		]")]
    public class SoftConfig : DbBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves ChangeProperties null until the first property is set.
        /// </summary>
        public SoftConfig() { }
        /// <summary>
        /// Assigns through the setters, so a new instance already holds six ChangeProperties
        /// entries, in the order Id, EngineVersion, EnginePartVersion, Globalization, InitState,
        /// License.
        /// </summary>
        public SoftConfig(int id, string engineVersion, string enginePartVersion, string globalization, string initState, string license) { Id = id; EngineVersion = engineVersion; EnginePartVersion = enginePartVersion; Globalization = globalization; InitState = initState; License = license; }
        #region Model
        private int _Id;
        private string _EngineVersion;
        private string _EnginePartVersion;
        private string _Globalization;
        /// <summary>
        /// InitState is a varchar(1) column that defaults to '0' in ToCreateString, and
        /// globalization defaults to 'cn'.
        /// </summary>
        private string _InitState;
        private string _License;
        /// <summary>
        /// 索引标识
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]")]
        public virtual int Id { get { return _Id; } set { _Id = value; OnPropertyChanged("Id"); } }
        /// <summary>
        /// 引擎版本
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'engineversion','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string EngineVersion { get { return _EngineVersion; } set { _EngineVersion = value; OnPropertyChanged("EngineVersion"); } }
        /// <summary>
        /// 部分版本号
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'enginepartversion','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string EnginePartVersion { get { return _EnginePartVersion; } set { _EnginePartVersion = value; OnPropertyChanged("EnginePartVersion"); } }
        /// <summary>
        /// 国际化
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'globalization','Type':'varchar','Lenght':20,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string Globalization { get { return _Globalization; } set { _Globalization = value; OnPropertyChanged("Globalization"); } }
        /// <summary>
        /// 是否系统初始化
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'initstate','Type':'varchar','Lenght':1,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string InitState { get { return _InitState; } set { _InitState = value; OnPropertyChanged("InitState"); } }
        /// <summary>
        /// 授权信息字符串
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'license','Type':'varchar','Lenght':32,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string License { get { return _License; } set { _License = value; OnPropertyChanged("License"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Has a public setter, so callers can replace or clear the list; OnPropertyChanged
        /// recreates it only when it is null.
        /// </summary>
        public List<string> ChangeProperties { get; set; }
        #endregion Model
        #region ModelEx

        /// <summary>
		/// 转为字符串
		/// </summary>
		/// <returns></returns>
		public override string ToString() { return string.Format("SoftConfig:{{\"Id\":{0},\"EngineVersion\":\"{1}\",\"EnginePartVersion\":\"{2}\",\"Globalization\":\"{3}\",\"InitState\":\"{4}\",\"License\":\"{5}\"}}", Id, EngineVersion, EnginePartVersion, Globalization, InitState, License); }
		/// <summary>
		/// 转为创建该表的SQL语句
		/// </summary>
		/// <returns></returns>
		public override string ToCreateString() { return "CREATE TABLE system_soft_config ( id integer PRIMARY KEY AUTOINCREMENT NOT NULL,engineversion varchar(20) NOT NULL,enginepartversion varchar(20) NOT NULL DEFAULT(''),globalization varchar(20) NOT NULL DEFAULT('cn'),initstate varchar(1) NOT NULL DEFAULT('0') ,license varchar(32) DEFAULT('') )".ToLower(); }
        /// <summary>
        /// 属性改变时通知
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and only the list update below runs.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            // Created lazily on the first notification; an existing list, including one assigned
            // from outside, is kept.
            ChangeProperties = ChangeProperties == null ? new List<string>() : ChangeProperties;
            // Names are appended with no deduplication and no value comparison. Setting
            // EngineVersion, then Globalization, then EngineVersion again yields three entries,
            // and assigning an unchanged value still adds one.
            ChangeProperties.Add(propertyName);
        }
        #endregion ModelEx

        /// <summary>
        /// 初始化模式: "0" once the site's template (or its own home page) is set up
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'initmode','Type':'varchar','Lenght':2,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string InitMode { get; set; }

        /// <summary>
        /// 模板的引擎版本, with "_0" appended when the template is set up
        /// </summary>
        [DbField(@"[
			{'Version':'1.0.0.0','Name':'newversion','Type':'varchar','Lenght':30,'IsIdentity':false,'IsUnique':false}
			]")]
        public virtual string NewVersion { get; set; }
    }
}
