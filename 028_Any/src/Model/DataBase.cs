/*
 * Defines the shared row model for tables with an id, title, sort, click count and create/edit
 * times. Each property carries a DbField attribute text giving its column name, type, length and
 * flags, and the class-level DbTable text names the table and its key. The setters here only store
 * values. OnPropertyChanged lets subclasses raise PropertyChanged and record the changed name in
 * ChangeProperties. ToCreateString returns fixed DDL for the table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Any.Attribute;

namespace Any.Model
{
    /// <summary>
    /// 相关基本属性
    /// </summary>
    [Serializable()]
    [DbTable(@"[
			{'Version':'1.0.0.0','Name':'database','Key':'id','ForeignKey':''}
			]"
		)]
    public class DataBase : DbBase, System.ComponentModel.INotifyPropertyChanged
    {

        public DataBase()
        {

        }

        /// <summary>
        /// Assigns through the virtual properties, so a subclass that overrides them receives these
        /// values in its own overrides.
        /// </summary>
        public DataBase(int id, string title, int sort, int clickCount, long createTime, long editTime)
        {
            this.Id = id;
            this.Title = title;
            this.Sort = sort;
            this.ClickCount = clickCount;
            this.CreateTime = createTime;
            this.EditTime = editTime;
        }

        /// <summary>
        /// Raised only from OnPropertyChanged, and none of the setters in this class call it, so
        /// changing a plain DataBase instance notifies no one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Its attribute marks the column as identity and unique, matching the identity (1,1)
        /// column in ToCreateString.
        /// </summary>
        private int _Id;
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'id','Type':'integer','Lenght':8,'IsIdentity':true,'IsUnique':true}
			]"
		)]
        public virtual int Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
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
        public virtual string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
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
        public virtual int Sort
        {
            get { return _Sort; }
            set
            {
                _Sort = value;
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
        public virtual int ClickCount
        {
            get { return _ClickCount; }
            set
            {
                _ClickCount = value;
            }
        }

        private long _CreateTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'createtime','Type':'long','Lenght':0,'IsIdentity':false,'IsUnique':false}
			]"
		)]
        public virtual long CreateTime
        {
            get { return _CreateTime; }
            set
            {
                _CreateTime = value;
            }
        }

        private long _EditTime;
        /// <summary>
        /// 更新时间
        /// </summary>
        [Any.Attribute.DbField(@"[
			{'Version':'1.0.0.0','Name':'edittime','Type':'long','Lenght':0,'IsIdentity':false,'IsUnique':false}
			]"
		)]
        public virtual long EditTime
        {
            get { return _EditTime; }
            set
            {
                _EditTime = value;
            }
        }

        /// <summary>
        /// 修改过的字段
        /// </summary>
        public List<string> ChangeProperties { get; set; }

        /// <summary>
        /// Each label is joined to its value with no separator, one per line, so Id 5 and Title "a"
        /// give "Id5" then "Titlea".
        /// </summary>
        public override string ToString()
        {
            return string.Format(@"Id{0}
Title{1}
Sort{2}
ClickCount{3}
CreateTime{4}
EditTime{5}",
                Id,
                Title,
                Sort,
                ClickCount,
                CreateTime,
                EditTime
            );
        }

        /// <summary>
        /// Returns fixed DDL that is not generated from the attributes, with the table name in
        /// brackets. ToLower runs over the whole text, so any uppercase added here would be
        /// lowercased too.
        /// </summary>
        public override string ToCreateString()
        {
            return @"create table [database]
(
id int identity (1,1) not null,
title varchar (100),
sort int not null,
clickcount int not null,
createtime long not null,
edittime long not null
)".ToLower();
        }

        #region//属性更改通知事件
        /// <summary>
        /// Raises PropertyChanged first, then appends the name to ChangeProperties, creating the
        /// list on first use; the list stays null until some setter calls this. Names are appended
        /// without a duplicate check, so setting Title twice records "Title" twice. A handler that
        /// throws stops the name from being recorded.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            if (ChangeProperties == null)
            {
                ChangeProperties = new List<string>();
            }
            ChangeProperties.Add(propertyName);
        }
        #endregion
    }
}
