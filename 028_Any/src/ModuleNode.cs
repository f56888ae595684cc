/*
 * Serializable holders for module settings, with no behaviour beyond fields and plain get/set
 * properties. ModuleNode describes a module and carries a list of ModuleProNode entries, one per
 * configurable parameter. ModuleStuctNode keeps every attribute of a parsed module structure as a
 * string. PannelProNode describes a panel parameter and can also carry a spare value. Defaults
 * come from the field initializers and survive only where a constructor does not overwrite them.
 * Lists are kept by reference, so a caller that changes a list after handing it in also changes
 * the node.
 */
using System;
using System.Collections.Generic;

namespace Any
{
    /// <summary>
    /// 自定义类,模块属性类
    /// </summary>
    [Serializable]
    public class ModuleNode
    {
        /// <summary>
        /// Keeps the field initializers: empty strings, a new empty ProList, width 200 and height
        /// 120.
        /// </summary>
        public ModuleNode()
        {
        }

        /// <summary>
        /// Width and height come before the list in the argument order but are assigned after it; a
        /// null modProList replaces the empty default list with null.
        /// </summary>
        public ModuleNode(string pluginName, string modID, string modTitle, string modKind, string modImage, int modDefaultWidth, int modDefaultHeight, List<ModuleProNode> modProList)
        {
            PluginName = pluginName;
            ID = modID;
            Title = modTitle;
            Kind = modKind;
            Image = modImage;
            ProList = modProList;
            DefaultWidth = modDefaultWidth;
            DefaultHeight = modDefaultHeight;
            // Resets DefaultParams to empty, so this constructor never fills it from its
            // arguments.
            DefaultParams = string.Empty;
        }
        /// <summary>
        /// Non-null string defaults mean a default-constructed node returns empty strings, not
        /// null.
        /// </summary>
        string _PluginName = string.Empty;//插件名
        string _ID = string.Empty;//JS对应
        string _Title = string.Empty;//模块标题
        string _Kind = string.Empty;//属于指定模块类型
        string _Image = string.Empty;//模块图片
        /// <summary>
        /// A new list is created for each instance, so two default-constructed nodes never share
        /// one.
        /// </summary>
        List<ModuleProNode> _ProList = new List<ModuleProNode>();//参数列表
        string _DefaultParams = string.Empty;//模块默认参数(将被废弃!)
        /// <summary>
        /// The 200 by 120 size applies only to the parameterless constructor; the full constructor
        /// takes both values from its arguments.
        /// </summary>
        int _DefaultWidth = 200;//模块默认宽度
        int _DefaultHeight = 120;//模块默认高度

        /// <summary>
        /// 插件名
        /// </summary>
        public string PluginName
        {
            get { return _PluginName; }
            set { _PluginName = value; }
        }
        /// <summary>
        /// JS对应
        /// </summary>
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// 模块标题
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        /// <summary>
        /// 属于指定模块类型
        /// </summary>
        public string Kind
        {
            get { return _Kind; }
            set { _Kind = value; }
        }
        /// <summary>
        /// 模块图片
        /// </summary>
        public string Image
        {
            get { return _Image; }
            set { _Image = value; }
        }
        /// <summary>
        /// 参数列表
        /// </summary>
        public List<ModuleProNode> ProList
        {
            // Returns the stored list itself, so adding to it changes this node's parameters.
            get { return _ProList; }
            set { _ProList = value; }
        }
        /// <summary>
        /// 模块默认参数历史的遗留参数,将被废弃!
        /// </summary>
        public string DefaultParams
        {
            get { return _DefaultParams; }
            set { _DefaultParams = value; }
        }
        /// <summary>
        /// 模块默认宽度
        /// </summary>
        public int DefaultWidth
        {
            get { return _DefaultWidth; }
            set { _DefaultWidth = value; }
        }
        /// <summary>
        /// Height counterpart of DefaultWidth, backed by _DefaultHeight.
        /// </summary>
        public int DefaultHeight
        {
            get { return _DefaultHeight; }
            set { _DefaultHeight = value; }
        }
    }
    /// <summary>
    /// 自定义类,模块参数属性类
    /// </summary>
    [Serializable]
    public class ModuleProNode
    {
        /// <summary>
        /// Leaves Sort at its enum default, Name, DefaultValue and Help at null, Type at String,
        /// MaxLength at 999, IsEnable true and SelectDefaultValues null.
        /// </summary>
        public ModuleProNode()
        {

        }
        /// <summary>
        /// Both shorter constructors chain into this one, so it is the single place where all eight
        /// values are assigned.
        /// </summary>
        public ModuleProNode(SettingSort sort, string name, ParamsType type, string help, int maxLength, bool isEnable, string defaultValue, List<string[]> selectDefaultValues)
        {
            Sort = sort;
            Name = name;
            DefaultValue = defaultValue;
            Type = type;
            MaxLength = maxLength;
            Help = help;
            IsEnable = isEnable;
            SelectDefaultValues = selectDefaultValues;
        }
        /// <summary>
        /// A parameter with an empty default value and no select options.
        /// </summary>
        public ModuleProNode(SettingSort sort, string name, ParamsType type, string help, int maxLength, bool isEnable)
            : this(sort, name, type, help, maxLength, isEnable, string.Empty, null)
        {
        }
        /// <summary>
        /// Passes a null option list, so a parameter built this way has no select options.
        /// </summary>
        public ModuleProNode(SettingSort sort, string name, ParamsType type, string help, int maxLength, bool isEnable, string defaultValue)
            : this(sort, name, type, help, maxLength, isEnable, defaultValue, null)
        {
        }
        /// <summary>
        /// Unlike ModuleNode, these string and list fields have no initializers and stay null until
        /// set.
        /// </summary>
        SettingSort _Sort;//设置之种类
        string _Name;//参数名称
        string _DefaultValue;//参数默认值
        string _Help;//参数帮助
        /// <summary>
        /// The String default matters only for the parameterless constructor; every other
        /// constructor overwrites it.
        /// </summary>
        ParamsType _Type = ParamsType.String;
        /// <summary>
        /// 999 is the limit only until a constructor or caller sets another value.
        /// </summary>
        int _MaxLength = 999;//参数所允许最大长度
        bool _IsEnable = true;//参数访问性
        /// <summary>
        /// Each option is a string array; null means the parameter has no options.
        /// </summary>
        List<string[]> _SelectDefaultValues;//Select下拉选项

        /// <summary>
        /// 设置之种类
        /// </summary>
        public SettingSort Sort
        {
            get { return _Sort; }
            set { _Sort = value; }
        }
        /// <summary>
        /// 参数名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// 参数默认值
        /// </summary>
        public string DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }
        /// <summary>
        /// 参数类型
        /// </summary>
        public ParamsType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        /// <summary>
        /// 参数所允许最大长度
        /// </summary>
        public int MaxLength
        {
            get { return _MaxLength; }
            set { _MaxLength = value; }
        }
        /// <summary>
        /// 参数访问性
        /// </summary>
        public bool IsEnable
        {
            get { return _IsEnable; }
            set { _IsEnable = value; }
        }
        /// <summary>
        /// 参数帮助
        /// </summary>
        public string Help
        {
            get { return _Help; }
            set { _Help = value; }
        }
        /// <summary>
        /// Select下拉选项
        /// </summary>
        public List<string[]> SelectDefaultValues
        {
            // Can return null, so callers should check it before enumerating.
            get { return _SelectDefaultValues; }
            set { _SelectDefaultValues = value; }
        }
    }
    /// <summary>
    /// 自定义类,模块解析后的结构属性类
    /// </summary>
    [Serializable]
    public class ModuleStuctNode
    {
        /// <summary>
        /// All twelve values stay empty strings, never null, until assigned.
        /// </summary>
        public ModuleStuctNode()
        { 
        }
        /// <summary>
        /// The argument order (tlink, more, link before skin, attr) differs from the field order,
        /// so positional calls must follow this signature; width and height stay text, with no
        /// numeric conversion.
        /// </summary>
        public ModuleStuctNode(string id, string width, string height, string name, string title, string tlink, string more, string link, string skin, string attr, string modHeight, string other)
        {
            Id = id;
            Width = width;
            Height = height;
            Name = name;
            Title = title;
            Tlink = tlink;
            More = more;
            Link = link;
            Skin = skin;
            Attr = attr;
            ModHeight = modHeight;
            Other = other;
        }

        /// <summary>
        /// Empty-string defaults let callers concatenate these values without null checks.
        /// </summary>
        string _Id = string.Empty;
        string _Width = string.Empty;
        string _Height = string.Empty;
        string _Name = string.Empty;
        string _Title = string.Empty;
        string _Skin = string.Empty;
        string _Attr = string.Empty;
        string _Tlink = string.Empty;
        string _More = string.Empty;
        string _Link = string.Empty;
        string _ModHeight = string.Empty;
        string _Other = string.Empty;

        /// <summary>
        /// Id属性
        /// </summary>
        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        /// <summary>
        /// 模块宽度
        /// </summary>
        public string Width
        {
            get { return _Width; }
            set { _Width = value; }
        }
        /// <summary>
        /// 模块高度
        /// </summary>
        public string Height
        {
            get { return _Height; }
            set { _Height = value; }
        }
        /// <summary>
        /// 参数名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// 模块标题
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        /// <summary>
        /// 模块标题样式
        /// </summary>
        public string Skin
        {
            get { return _Skin; }
            set { _Skin = value; }
        }
        /// <summary>
        /// 默认属性
        /// </summary>
        public string Attr
        {
            get { return _Attr; }
            set { _Attr = value; }
        }
        /// <summary>
        /// 模块标题的超链接,一般配置中间的_Title一起启用,互相补充。
        /// </summary>
        public string Tlink
        {
            get { return _Tlink; }
            set { _Tlink = value; }
        }
        /// <summary>
        /// 模块“更多”链接
        /// </summary>
        public string More
        {
            get { return _More; }
            set { _More = value; }
        }
        /// <summary>
        /// 模块右上角链接
        /// </summary>
        public string Link
        {
            get { return _Link; }
            set { _Link = value; }
        }
        /// <summary>
        /// Kept apart from Height, and nothing here ties the two values together.
        /// </summary>
        public string ModHeight
        {
            get { return _ModHeight; }
            set { _ModHeight = value; }
        }
        /// <summary>
        /// 当以上标准参数不能满足模块自定义属性时，使用该参数，该参数类似于JQuery的“attr”属性
        /// </summary>
        public string Other
        {
            get { return _Other; }
            set { _Other = value; }
        }
    }
    /// <summary>
    /// WinPannelPro类
    /// </summary>
    [Serializable]
    public class PannelProNode
    {
        /// <summary>
        /// _Type has no initializer, so Type starts at ParamsType's zero value, Info, and not at
        /// String as in ModuleProNode.
        /// </summary>
        public PannelProNode()
        {

        }
        /// <summary>
        /// A parameter without select options.
        /// </summary>
        public PannelProNode(string id, string name, ParamsType type, string help, int maxLength, bool isEnable, string defaultValue)
            : this(id, name, type, help, maxLength, isEnable, defaultValue, null)
        {
        }
        /// <summary>
        /// Sets every value except SpareValue, which keeps its empty-string default.
        /// </summary>
        public PannelProNode(string id, string name, ParamsType type, string help,int maxLength, bool isEnable, string defaultValue, List<string[]> selectDefaultValues)
        {
            ID = id;
            Name = name;
            Type = type;
            Help = help;
            MaxLength = maxLength;
            IsEnable = isEnable;
            DefaultValue = defaultValue;
            SelectDefaultValues = selectDefaultValues;
        }
        /// <summary>
        /// Assigns all nine values itself rather than chaining, so any new field must be set in
        /// both the eight-argument and the nine-argument constructors.
        /// </summary>
        public PannelProNode(string id, string name, ParamsType type, string help, int maxLength, bool isEnable, string defaultValue, string spareValue, List<string[]> selectDefaultValues)
        {
            ID = id;
            Name = name;
            Type = type;
            Help = help;
            MaxLength = maxLength;
            IsEnable = isEnable;
            DefaultValue = defaultValue;
            SpareValue = spareValue;
            SelectDefaultValues = selectDefaultValues;
        }

        /// <summary>
        /// ID, Name and Help stay null until set; DefaultValue and SpareValue start as empty
        /// strings.
        /// </summary>
        string _ID;
        string _Name;
        ParamsType _Type;
        string _Help;
        int _MaxLength = 999;
        bool _IsEnable = true;
        string _DefaultValue = string.Empty;
        /// <summary>
        /// Stays empty unless the nine-argument constructor or a caller sets it.
        /// </summary>
        string _SpareValue = string.Empty;
        List<string[]> _SelectDefaultValues;

        /// <summary>
        /// 参数ID
        /// </summary>
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// 参数名
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// 参数类型
        /// </summary>
        public ParamsType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        /// <summary>
        /// 参数帮助
        /// </summary>
        public string Help
        {
            get { return _Help; }
            set { _Help = value; }
        }

        /// <summary>
        /// 参数所允许最大长度
        /// </summary>
        public int MaxLength
        {
            get { return _MaxLength; }
            set { _MaxLength = value; }
        }
        /// <summary>
        /// 参数访问性
        /// </summary>
        public bool IsEnable
        {
            get { return _IsEnable; }
            set { _IsEnable = value; }
        }

        /// <summary>
        /// 参数默认值
        /// </summary>
        public string DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }
        /// <summary>
        /// 参数备用值
        /// </summary>
        public string SpareValue
        {
            get { return _SpareValue; }
            set { _SpareValue = value; }
        }
        /// <summary>
        /// Select下拉选项
        /// </summary>
        public List<string[]> SelectDefaultValues
        {
            // Null unless options were supplied, so check before enumerating.
            get { return _SelectDefaultValues; }
            set { _SelectDefaultValues = value; }
        }
    }
}
